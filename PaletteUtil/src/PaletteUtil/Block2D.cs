/*
 * A drawing object that places a nested CDatabase of objects at Point with a uniform Scale. Its
 * bounding box, drawing and hit test are all derived from Point, Scale and the database's own
 * bounding box. Move shifts only Point, and Explode turns the contents back into separate objects
 * offset by Point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PaletteUtil
{
    [Serializable]
    public class Block2D : Object2D
    {
        private float scale = 1;
        private PointF point;
        private CDatabase database = new CDatabase();

        public float Scale
        {
            set { scale = value; }
            get { return scale; }
        }
        public PointF Point
        {
            set { point = value; }
            get { return point; }
        }
        public CDatabase Database
        {
            get
            {
                return database;
            }
        }

        /// <summary>
        /// Maps the block box to window space and builds a FixedInfiniteTransform from that window
        /// rectangle and the database box. It then draws the contents through a temporary Palette
        /// with the graphics origin moved to the rectangle's corner. The translation is undone
        /// afterwards so that later drawing on the same Graphics is not offset.
        /// </summary>
        public override void Draw(Graphics graph, Transform trans)
        {
            RectangleF rect = BoundingBox;
            RectangleF rect1 = trans.DatabaseToWindow(rect);
            FixedInfiniteTransform ft = new FixedInfiniteTransform(
                rect1, database.BoundingBox);
            Palette pal = new Palette();
            pal.Database.AddDatabase(database);
            graph.TranslateTransform(rect1.X, rect1.Y);
            pal.Draw(graph, ft);
            graph.TranslateTransform(-rect1.X, -rect1.Y);
        }

        public override void Move(float x, float y)
        {
            point.X = point.X + x;
            point.Y = point.Y + y;
        }

        /// <summary>
        /// The box starts at Point, not at the database box's own origin, and its size is the
        /// database size times Scale; e.g. a 200x100 database at scale 0.5 gives a 100x50 box.
        /// </summary>
        public override RectangleF BoundingBox
        {
            get
            {
                RectangleF rect = database.BoundingBox;
                return new RectangleF(point.X, point.Y, rect.Width * scale, rect.Height * scale);
            }
        }

        public override bool IntersectWithRect(RectangleF rect)
        {
            return CalveFen.Geometry.IntersectRects(rect, BoundingBox);
        }

        /// <summary>
        /// Point is the only grip offered for selection.
        /// </summary>
        public override PointF[] HitTest()
        {
            PointF[] selectPoints = new PointF[1];
            selectPoints[0] = new PointF(point.X, point.Y);
            return selectPoints;
        }

        // 按位置、缩放比例分解图元集合
        public List<Object2D> Explode()
        {
            // Each object's Clone result is moved by Point before it is added, so the returned
            // objects sit at the block's placed position.
            List<Object2D> objs = new List<Object2D>();
            for(int i=0; i<database.Objects.Count; i++)
            {
                Object2D obj = database.Objects[i].Clone();
                obj.Move(point.X, point.Y);
                objs.Add(obj);
            }
            return objs;
        }

    }
}

/*
 * Lays out a vertical list of steel bar shapes as drawing objects in one Block2D.
 * GetSteelBarShapeBlock walks steelBarShape. For each bar, DrawSingleSteelBarShape draws the shape
 * lines, length texts and a green label into a scratch block, moves that block so its bounding box
 * starts at the current insert point, and merges it into the result. The next row starts below the
 * returned box, with rowSpace between rows. The five size fields are shared by every drawing call,
 * and Scale multiplies them in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PaletteUtil;
using System.Drawing;
using CalveFen.SteelBarDef;

namespace DrawTool
{
    [Serializable]
      [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DrawSteelBarShape
    {
        public float LableOffset
        {
            set { this.lableOffset = value; }
            get { return this.lableOffset; }
        }
        public float LableRadius
        {
            set { this.lableRadius = value; }
            get { return this.lableRadius; }
        }

        public float LineLength
        {
            set { this.lineLength = value; }
            get { return this.lineLength; }
        }

        public float TextHeigth
        {            
            set { this.textHeigth = value; }
            get { return this.textHeigth; }
        }

        public float RowSpace
        {   set { this.rowSpace = value; }
            get { return rowSpace; } 
        }

        /// <summary>
        /// Write-only: each assignment multiplies the current sizes, so repeated sets compound.
        /// Setting Scale to 2 twice turns the default lineLength of 50 into 200, and the factor
        /// cannot be read back.
        /// </summary>
        public float Scale
        {           
            set 
            {
                this.lableOffset *= value;                
                this.lableRadius *= value;
                this.lineLength *= value;
                this.textHeigth *= value;
                this.rowSpace *= value;
            }
        }

        /// <summary>
        /// The sizes are read while drawing, so set them, or Scale, before calling
        /// GetSteelBarShapeBlock.
        /// </summary>
        private float lableRadius = 10f;
        private float lableOffset = 20f;
        private float lineLength = 50f;
        private float textHeigth  = 10f;
        private float rowSpace = 20f;

        public List<SteelBar> steelBarShape = new List<SteelBar>();

        public Block2D GetSteelBarShapeBlock()
        {
            Block2D block = new Block2D();

            PointF startPoint;
            startPoint = new PointF();

            // Null bars and bars without a shape are skipped and take no row space.
            foreach (SteelBar bar in steelBarShape)
            {
                if (bar == null)
                    continue;
                if (bar.Shape == null)
                    continue;

                RectangleF r = DrawSingleSteelBarShape(block, startPoint, bar, bar.Shape);
                // Rows advance in +Y: a row 35 high with rowSpace 20 puts the next insert point 55
                // further on. A bar with Count <= 0 returns a zero-height box but still adds
                // rowSpace.
                startPoint.Y += r.Height + rowSpace;
            }

            return block;            
        }

        /// <summary>
        /// Drawing goes into a scratch block first so the shape can be measured and moved as a
        /// whole, whatever its own coordinates. The returned box is read after the move, so it sits
        /// at insertTopLeft.
        /// </summary>
        public RectangleF DrawSingleSteelBarShape(Block2D block, PointF  insertTopLeft, SteelBar bar, SteelBarShape shape)
        {
            if (bar.Count <= 0)
                return new RectangleF(insertTopLeft.X, insertTopLeft.Y,0, 0);

            Block2D tmpBlock = new Block2D();
            
            DrawFactory draw = new DrawFactory(tmpBlock.Database);

            foreach(SteelBarShapeLine line in shape.ShapeLines)
             {
                 draw.AddSteelLine(line.StartPoint, line.EndPoint);

                 if(line.IsWrithLength)
                 {
                     PointF middle = CalveFen.Geometry.MiddlePoint(line.StartPoint, line.EndPoint);
                     float length = line.Length;
                     String lableText = length.ToString();
                     // A varying bar shows its range as min~max. When both ends are equal, the
                     // single Length is written instead.
                     if (line.IsVariety && line.MinLength != line.MaxLength)
                     {
                         float minlength = line.MinLength;
                         lableText = minlength.ToString() + "~" + line.MaxLength.ToString();
                     }

                     draw.AddText(lableText,middle,textHeigth,TextVertiAlign.Up, TextHoriAlign.Right);
                 }
             }


             // The label is placed at the shape's LablePoint in shape coordinates before the move,
             // so it travels with the lines.
             DrawSteelBarLabel(tmpBlock, bar, shape.LablePoint);

            RectangleF bounds = tmpBlock.Database.BoundingBox;            
            // The offset carries the box's top-left corner onto insertTopLeft. Example: bounds
            // starting at (-5, 12) and insertTopLeft (0, 40) give offset (5, 28).
            PointF offset = new PointF(-bounds.X +  insertTopLeft.X, -bounds.Y + insertTopLeft.Y);
            foreach (Object2D o2d in tmpBlock.Database.Objects)
            {
                o2d.Move(offset.X, offset.Y);
            }
            
            block.Database.AddDatabase(tmpBlock.Database);

            return tmpBlock.Database.BoundingBox;            
        }

        /// <summary>
        /// Draws a leader from labelPosition out by lableOffset on both axes. A horizontal line of
        /// lineLength follows, with count and diameter above it and total length below. The line
        /// ends in a circle that holds the bar name.
        /// </summary>
        public RectangleF DrawSteelBarLabel(Block2D block, SteelBar steelbar, PointF labelPosition)
        {
            // SaveColor and ReStoreColor bracket the switch to green, so objects drawn after the
            // label get the earlier default color back.
            block.Database.SaveColor();
            block.Database.DefaultColor = Color.Green;
            DrawFactory draw = new DrawFactory(block.Database);
             PointF p2d = new PointF(labelPosition.X + lableOffset, 
                 labelPosition.Y + lableOffset);

             draw.AddLine(labelPosition, p2d);

             draw.AddLine(p2d, new PointF(p2d.X + lineLength, p2d.Y));

             // The text reads Count, the letter N, then Diameter, so 4 bars of 12 give 4N12.
             string text1 = steelbar.Count.ToString() + "N" + steelbar.Diameter.ToString();
             draw.AddText(text1, p2d, textHeigth ,TextVertiAlign.Up, TextHoriAlign.Left);

             string text2 = steelbar.TotalLength.ToString();
             draw.AddText(text2, p2d, textHeigth, TextVertiAlign.Down, TextHoriAlign.Left);

             // The center sits one radius past the end of the horizontal line, so the circle
             // touches that end.
             PointF lableCenter = new PointF(p2d.X + lineLength + lableRadius, p2d.Y);
             draw.AddCircle(lableCenter, lableRadius);

             draw.AddText(steelbar.Name, lableCenter, textHeigth, TextVertiAlign.Middle, TextHoriAlign.Middle);
             block.Database.ReStoreColor();

             return new RectangleF(labelPosition.X, labelPosition.Y, lableOffset + lableRadius, lableOffset + lableRadius);
        }

    }

    class ArrangeResult
    {
        public bool fixScale;
        public Block2D block;
    }
}

using System;
using System.Drawing;
namespace CalveFen
{
    public class RectangleD
    {
        private double m_x;
        private double m_y;
        private double m_width;
        private double m_height;
        public RectangleD()
        {

        }
        public RectangleD(double x, double y, double width, double height)
        {
            // The Y axis points up here: Y is the bottom edge and Y + Height is the top edge.
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }
        public RectangleF toF()
        {
            // Values are copied unchanged into RectangleF, whose Y is conventionally its top edge,
            // and rounded to float.
            float x = Convert.ToSingle(m_x);
            float y = Convert.ToSingle(m_y);
            float width = Convert.ToSingle(m_width);
            float height = Convert.ToSingle(m_height);
            return new RectangleF(x, y, width, height);
        }
        /// <summary>
        /// Return the y-coordinate of the bottom edge of this Rectangle
        /// </summary>
        public double Bottom
        {
            get { return m_y; }
        }
        public double Height
        {
            get { return m_height; }
            set { m_height = value; }
        }
        /// <summary>
        /// get the x-coordinate of the left edge of this Rectangle.
        /// </summary>
        public double Left
        {
            get { return m_x; }
        }
        /// <summary>
        /// Return the lower left corner of the Rectangle.
        /// </summary>
        public PointD Location
        {
            get { return new PointD(m_x, m_y); }
        }
        /// <summary>
        /// return the x-coordinate of the right edge of this Rectangle.
        /// </summary>
        public double Right
        {
            get { return Left + Width; }
        }
        /// <summary>
        /// Return the Size of this rectangle
        /// </summary>
        public SizeF Size
        {
            get { return new SizeF(Convert.ToSingle(m_width), Convert.ToSingle(m_height)); }
        }
        /// <summary>
        /// Return the y coordinate of the top edge of this Rectangle
        /// </summary>
        public double Top
        {
            get { return m_y + m_height; }
        }
        public double Width
        {
            get { return m_width; }
            set { m_width = value; }
        }
        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }
        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        /// <summary>
        /// Gets the smallest rectangle that contain both of the given rectangles.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static RectangleD Union(RectangleD a, RectangleD b)
        {
            // Expects non-negative sizes. Example: (0,0,2,2) ∪ (1,1,3,3) gives (0,0,4,4).
            RectangleD u = new RectangleD(0, 0, 0, 0);//unionRect

            u.m_x = Math.Min(a.m_x, b.m_x);
            u.m_y = Math.Min(a.m_y, b.m_y);
            u.m_height = Math.Max(a.Top, b.Top) - u.m_y;
            u.m_width = Math.Max(a.Right, b.Right) - u.m_x;

            return u;
        }
    }
}

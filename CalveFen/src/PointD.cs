namespace CalveFen
{
    /// <summary>
    /// A point with double coordinates, the double twin of System.Drawing.PointF.
    /// </summary>
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}

/*
 * Describes one tendon in elevation and draws it. TendonData is the base: its geometry members all
 * throw, so a subclass must override any member a caller uses; it also holds the name, tensioning
 * end, strand count and two optional anchor blocks. TendonControlDataFUser takes its shape from a
 * user-drawn CircleCurve, and its Y values are the negated curve Y, so depths below y = 0 read as
 * positive. GetTendonCurve throws when no shape is set, so UserTendon must be assigned before
 * drawing or querying.
 */
using System;
using System.Windows.Forms;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;

using CalveFen;
using CircleCurve = CalveFen.GeoObject.CircleCurveF;
using System.Xml;
using System.Xml.XPath;
using System.Windows;

namespace GARMERIO
{
    class TendonData : BaseBlock
    {
        internal string tendonName="X1";
        internal TendonZL enZLType = TendonZL.BothZL;
        internal TendonType tendonType = TendonType.TopTendon;
        internal int CountGuShu = 7;
        internal string GearName1 = "CKX1";
        internal string GearName2 = "CKX2";
        internal GearBlockStruct dataGearBlock1;
        internal GearBlockStruct dataGearBlock2;
        internal virtual string TendonName
        {
            set
            {
                this.tendonName = value;
            }
            get
            {
                return tendonName;
            }
        }
        /// <summary>
        /// 是否存在钢束长度值,x是否在钢束长度以内
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        internal virtual bool IsHavePoint(double x, double delta)
        {
            throw new Exception("HavePoint");
        }
        /// <summary>
        /// 是否在起点处
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        internal virtual bool IsDotPoint1(double x, double delta)
        {
            throw new Exception("IsDotPoint");
        }
        /// <summary>
        /// 是否在终点处
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        internal virtual bool IsDotPoint2(double x, double delta)
        {
            throw new Exception("IsDotPoint");
        }
        /// <summary>
        /// 钢束Y向长度；//当x-delta，x+delta是同时满足当x,x+delta;
        /// 当x，x-delta ,用坐标高度*2,此处高度是负值，之后取绝对值
        /// </summary>
        /// <param name="x"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        internal virtual double GetPointY(double x, double delta)
        {
            throw new Exception("IsDotPoint");
        }
        /// <summary>
        /// 坐标
        /// </summary>
        internal virtual Point3d StartPoint
        {
            get
            {
                throw new Exception("GetDotPoint");
            }
        }
        internal virtual Point3d EndPoint
        {
            get
            {
                throw new Exception("GetDotPoint");
            }
        }
      
        /// <summary>
        /// 构造钢束CAD图的相关属性
        /// </summary>
        public TendonData()
        {

        }

        internal virtual Polyline GetStructCurve()
        {
            throw new Exception("GetStructCurve");
        }
        internal virtual Polyline GetTendonCurve()
        {
            throw new Exception("GetTendonCurve");
        }
        /// <summary>
        /// 钢束的偏移与千棒
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        internal virtual TendonData GetOffsetData(double offset)
        {
            throw new Exception("GetTendonCurve");
        }
        internal virtual TendonData GetMillarData(double millar)
        {
            throw new Exception("GetTendonCurve");
        }
        /// <summary>
        /// Integer view of enZLType; the cast accepts any integer.
        /// </summary>
        internal int zlType
        {
            set
            {
                this.enZLType = (TendonZL)value;
            }
            get
            {
                return (int)enZLType;
            }
        }
        internal string m_zlType
        {
            get
            {
                // Any value other than BothZL or LeftZL is reported as right-end tensioning.
                if (enZLType == TendonZL.BothZL)
                {
                    return "两端张拉"; ;
                }
                else if (enZLType == TendonZL.LeftZL)
                {
                    return "左端张拉";
                }
                else
                {
                    return "右端张拉";
                }
            }
        }
    }
    /// <summary>
    /// 没有使用TX_OPTION的对象，所以不麻烦
    /// </summary>
    class TendonControlDataFUser : TendonData
    {
        /// <summary>
        /// Optional lower structure line; when it is null, GetDownStructCurve substitutes a flat
        /// line.
        /// </summary>
        internal TxPolyline downStuctCurve = null;
        /// <summary>
        /// X1, X2, Y1, Y2 and every geometry override read this shape, so it must be non-null
        /// before any of them is used.
        /// </summary>
        internal CircleCurve UserTendon = null;
        public TendonControlDataFUser()
        {
        }
        internal double X1
        {
            get
            {
                return this.UserTendon.StartPoint.X;
            }
        }
        internal double X2
        {
            get
            {
                return this.UserTendon.EndPoint.X;
            }
        }
        /// <summary>
        /// Negated so that points below y = 0 give positive depths: a start point at y = -300 gives
        /// Y1 = 300.
        /// </summary>
        internal double Y1
        {
            get
            {
                return -this.UserTendon.StartPoint.Y;
            }
        }
        internal double Y2
        {
            get
            {
                return -this.UserTendon.EndPoint.Y;
            }
        }
        /// <summary>
        /// MemberwiseClone copies fields by reference, so the two curves get their own Clone calls;
        /// other reference fields, such as the anchor blocks, stay shared with the source.
        /// </summary>
        public object Clone()
        {
            //结构体浅拷贝，对象深拷贝
            TendonControlDataFUser tcd = (TendonControlDataFUser)this.MemberwiseClone();
            if (this.downStuctCurve != null)
            {
                tcd.downStuctCurve = (TxPolyline)this.downStuctCurve.Clone();
            }
            if (this.UserTendon != null)
            {
                tcd.UserTendon = (CircleCurve)this.UserTendon.Clone();
            }
            return tcd;
        }
        /// <summary>
        /// Without a lower line, this returns a flat line at y = -2000 reaching 500 beyond X1 and
        /// X2. Otherwise the line is turned to run left to right, and where it starts after X1 or
        /// ends before X2 it is extended horizontally to 100 beyond that end at the end height.
        /// Example: a line from x = 2000 with X1 = 1500 gains a first vertex at x = 1400.
        /// </summary>
        internal Polyline GetDownStructCurve()
        {
            Polyline path;
            if (this.downStuctCurve == null)
            {
                path = new Polyline();
                //钢束起点向量x轴向点可左右浮动
                path.AddVertexAt(0, new Point2d(X1 - 500, -2000), 0, 0, 0);
                path.AddVertexAt(1, new Point2d(X2 + 500, -2000), 0, 0, 0);
                return path;
            }

            Polyline curve = downStuctCurve.ConvertToPolyline();
            if (curve.StartPoint.X > curve.EndPoint.X)
            {
                curve = AcadAssist.ReversePolyline(curve);
            }
            if (curve.StartPoint.X > this.X1)
            {
                curve.AddVertexAt(0,
                    new Point2d(X1 - 100, curve.StartPoint.Y), 0, 0, 0);
            }
            if (curve.EndPoint.X < this.X2)
            {
                curve.AddVertexAt(curve.NumberOfVertices
                    , new Point2d(X2 + 100, curve.EndPoint.Y), 0, 0, 0);
            }
            return curve;
        }

        /// <summary>
        /// Depth of the lower line at xPos as a positive value, held at the end heights outside its
        /// X range; the flat default gives 2000 everywhere.
        /// </summary>
        internal double GetBeamH(double xPos)
        {
            Polyline curve = GetDownStructCurve();
            if (xPos <= curve.StartPoint.X)
            {
                return -curve.StartPoint.Y;
            }
            else if (xPos >= curve.EndPoint.X)
            {
                return -curve.EndPoint.Y;
            }
            return -AcadAssist.GetCoordY(curve,xPos, 0.001);
        }


        /// <summary>
        /// 是否存在钢束长度值,x是否在钢束长度以内
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        internal override bool IsHavePoint(double x,double delta)
        {
            // The tendon ends may come in either order, and the range is widened by delta on both
            // sides, inclusive. Example: X1 = 1000, X2 = 5000 and delta = 10 accept 990 and reject
            // 989.
            double LX1 = X1;
            double LX2 = X2;
            if (LX1 > LX2)
            {
                double temp1 = LX1;
                LX1 = LX2;
                LX2 = temp1;
            }
            if (x < LX1 - delta || x > LX2 + delta)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 钢束Y向长度；//当x-delta，x+delta是同时满足当x,x+delta;
        /// 当x，x-delta ,用坐标高度*2,此处高度是负值，之后取绝对值
        /// </summary>
        /// <param name="x"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        internal override double GetPointY(double x, double delta)
        {
            // The reference line lies at y = 0, so the result is the negated tendon Y at x: a
            // tendon point at y = -300 gives 300.
            Polyline curve1 = GetTendonCurve();
            Polyline curve2 = GetStructCurve();
            double y1 = AcadAssist.GetCoordY(curve1, x, delta);
            double y2 = AcadAssist.GetCoordY(curve2, x, delta);
            return y2 - y1;
        }
      

        /// <summary>
        /// The comparison is strict, so a point exactly delta away from X1 does not count as the
        /// start.
        /// </summary>
        internal override bool IsDotPoint1(double x, double delta)
        {
            if (Math.Abs(x - this.X1) < delta)
            {
                return true;
            }
            return false;
        }
        internal override bool IsDotPoint2(double x, double delta)
        {
            if (Math.Abs(x - this.X2) < delta)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each read converts UserTendon again; GetStructCurve reads both ends, so it converts
        /// twice.
        /// </summary>
        internal override Point3d StartPoint
        {
            get
            {
                Polyline curve1 = GetTendonCurve();
                return curve1.StartPoint;
            }
        }
        internal override Point3d EndPoint
        {
            get
            {
                Polyline curve1 = GetTendonCurve();
                return curve1.EndPoint;
            }
        }
        /// <summary>
        /// Shifts every vertex of the copy's tendon horizontally by offset and keeps Y, while the
        /// lower line is not shifted. Example: offset 200 moves (1000, -300) to (1200, -300).
        /// </summary>
        internal override TendonData GetOffsetData(double offset)
        {
            TendonControlDataFUser data = (TendonControlDataFUser)this.Clone();
            for (int i = 0; i < data.UserTendon.NumberOfVertices; i++)
            {
                Point3d pt = data.UserTendon.GetPoint3dAt(i);
                data.UserTendon.SetPointAt(i,new Point2d(pt.X + offset, pt.Y));
            }
            return data;
        }
        internal override TendonData GetMillarData(double millar)
        {
            throw new Exception("millar fuban tendon");
        }

        /// <summary>
        /// Flat reference line at y = 0 reaching 1000 past each tendon end, so GetCoordY can find
        /// it at any x along the tendon.
        /// </summary>
        internal override Polyline GetStructCurve()
        {
            Polyline curve=new Polyline();
            //生成钢束的构造中心线
            //直线，两端比钢束长点
            curve.AddVertexAt(0, new Point2d(StartPoint.X - 1000, 0), 0, 0, 0);
            curve.AddVertexAt(0, new Point2d(EndPoint.X + 1000, 0), 0, 0, 0);
            return curve;
        }
        internal override Polyline GetTendonCurve()
        {
            if (this.UserTendon != null)
            {
                return AcadAssist.ConvertToPolyline(this.UserTendon);
            }
            else
            {
                throw new Exception("没有定义钢束形状");
            }
        }

        /// <summary>
        /// After the tendon is added on the tendon layer, each end gets a label placed half a text
        /// height outward along the tangent and then one text height up or down, toward the side
        /// the outward direction points to. An outward direction with Y exactly 0 puts the label
        /// below.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            Polyline nbiancurve = GetTendonCurve();
            nbiancurve.Layer = CommonLayer.gslayer;
            block.AddCurve(nbiancurve);
            //文字
            Vector3d vectorStart, vectorEnd;
            Point3d PstartText, PendText;
            // The start tangent is reversed so that both end directions point away from the
            // tendon.
            Vector3d start1 = nbiancurve.GetFirstDerivative(nbiancurve.StartPoint);
            vectorStart = -start1.GetNormal();
            Vector3d end1 = nbiancurve.GetFirstDerivative(nbiancurve.EndPoint);
            vectorEnd = end1.GetNormal();
            Point3d Pstart = nbiancurve.StartPoint + vectorStart.MultiplyBy(block.style.RealTextHeigth * 0.5);
            Vector3d startVV = Vector3d.YAxis;
            PstartText = Pstart + startVV.MultiplyBy(block.style.RealTextHeigth * (vectorStart.Y > 0 ? 1 : -1));
            Point3d Pend = nbiancurve.EndPoint + vectorEnd.MultiplyBy(block.style.RealTextHeigth * 0.5);
            Vector3d endVV = Vector3d.YAxis;
            PendText = Pend + endVV.MultiplyBy(block.style.RealTextHeigth * (vectorEnd.Y > 0 ? 1 : -1));
            block.AddText(PstartText, tendonName, true);
            block.AddText(PendText, tendonName, true);
            if ((this.dataGearBlock1 != null))
            {
                // Both anchor blocks get a tangent pointing into the tendon: the start tangent as
                // it is, and the end tangent negated.
                dataGearBlock1.DrawLM(block, nbiancurve.StartPoint, nbiancurve.GetFirstDerivative(nbiancurve.StartPoint));
            }
            if ((this.dataGearBlock2 != null))
            {
                dataGearBlock2.DrawLM(block, nbiancurve.EndPoint, -nbiancurve.GetFirstDerivative(nbiancurve.EndPoint));
            }
        }

        internal void WriteToXml(System.Xml.XmlTextWriter myWriter)
        {
            
        }
        internal void ReadFromXml(System.Xml.XmlElement elementParent)
        {
        }
    }
}

/*
 * Draws a dimensioned elevation of a tendon run against a beam edge curve into a DatabaseToAcad
 * block. The constructor fills tendonCurve and structLine from a TendonControlDataTD. Draw then
 * hands the work to DrawStructPolyline; DrawStructLine goes through the same stages with different
 * filtering. Each drawing method first turns both curves to run left to right, adds copies of them
 * as polylines, and labels the tendon's segments. It then adds vertical gaps to the beam edge and
 * horizontal dimensions on one shared dimension line, marks each end as a working-length extension
 * or an anchor according to enZLType, and labels the beam edge and the total length. Both methods
 * write the reoriented curves back into tendonCurve and structLine, so the fields stay
 * left-to-right after a call.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using static GARMERIO.TendonControlDataTD;

namespace GARMERIO
{
    /// <summary>
    /// Block回放形式，用于控制特殊螺纹钢标注
    /// </summary>
    internal class TendonDimBlock : BaseBlock
    {
        /// <summary>
        /// 张拉区段曲线
        /// </summary>
        public Polyline tendonCurve;
        /// <summary>
        /// 梁缘线
        /// </summary>
        public Curve structLine;
        /// <summary>
        /// 张拉钢筋线型
        /// </summary>
        public TendonZL enZLType;
        /// <summary>
        /// 角度标注错开量
        /// </summary>
        public double angDimensionDimexo;
        /// <summary>
        /// 是否标注总长
        /// </summary>
        public bool isDimSumLen = true;
        /// <summary>
        /// 标注比例
        /// </summary>
        public double tendonDimScale = 100;
        /// <summary>
        /// 角度
        /// </summary>
        public double angDimensionDimasz = 0.3;
        /// <summary>
        /// 钢筋名称
        /// </summary>
        public string tendonName = "";

        /// <summary>
        /// Gives a new block sample geometry, so it can be drawn before callers assign their own
        /// tendonCurve and structLine.
        /// </summary>
        internal TendonDimBlock()
        {
            // The control object takes these fixed values as they stand; the curves built from
            // them are the only output of the constructor.
            TendonControlDataTD c = new TendonControlDataTD();
            c.Y1 = 450;
            c.Y2 = 550;
            c.Ang1360 = 15;
            c.Ang2360 = 10;
            c.X1 = 150;
            c.X2 = 1150;

            // The curves are built once here, so later changes to c would not reach tendonCurve or
            // structLine.
            this.tendonCurve = c.GetTendonCurve();
            this.structLine = c.GetStructCurve();
        }

        /// <summary>
        /// Renders the block by calling DrawStructPolyline with the target block.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            if (AcadAssist.IsCurveLine(structLine))
            {
                this.DrawStructPolyline(block);
            }
            else
            {
                this.DrawStructPolyline(block);
            }
            return;


        }

        /// <summary>
        /// 张拉区段定位标注，结构厚度不等
        /// </summary>
        /// <param name="block"></param>
        internal void DrawStructLine(DatabaseToAcad block)
        {

            // dimOffset2 is a world-Y lift of half a DimScale unit. For example, DimScale 100
            // lifts text by 50 units so it clears the line it labels.
            Vector3d dimOffset3 = new Vector3d(0, 1.0 * DimScale, 0);
            Vector3d dimOffset2 = new Vector3d(0, 0.5 * DimScale, 0);


            // Left-to-right order is needed below: the start gets the left working-length
            // extension and right-aligned text, the end gets the right one, and the anchor marks
            // pass index 3 for the start and 4 for the end.
            if (tendonCurve.StartPoint.X > tendonCurve.EndPoint.X)
            {
                tendonCurve = AcadAssist.ReversePolyline(tendonCurve);
            }
            // The beam edge is turned the same way, so its StartPoint is also its left end for the
            // dimY and label placement further down.
            if (structLine.StartPoint.X > structLine.EndPoint.X)
            {
                structLine = AcadAssist.ReverseCurve(structLine);
            }


            // Both curves are drawn as polylines on separate layers: the edge on gz3layer and the
            // tendon on gslayer.
            var pl1 = AcadAssist.ConvertToPolyline(structLine);
            var pl2 = AcadAssist.ConvertToPolyline(tendonCurve);

            pl1.Layer = CommonLayer.gz3layer;
            pl2.Layer = CommonLayer.gslayer;

            block.AddEntity(pl1);
            block.AddEntity(pl2);
            //张拉区段尺寸标注
            for (int i = 0; i < tendonCurve.NumberOfVertices; i++)
            {

                // Line segments get a length label and, if sloped, an angle dimension. Arc
                // segments get an arc length label, a leader and a radius label. Any other segment
                // type gets nothing.
                if (tendonCurve.GetSegmentType(i) == SegmentType.Line)
                {
                    LineSegment3d tempLine = tendonCurve.GetLineSegmentAt(i);
                    var vec = tempLine.EndPoint.GetAsVector() - tempLine.StartPoint.GetAsVector();
                    // AngleOnPlane gives the segment direction in the polyline's plane, in the
                    // range 0 to 2π, and that angle is used as the text rotation so the label runs
                    // along the segment.
                    double angle = vec.AngleOnPlane(tendonCurve.GetPlane());
                    DBText text1 = new DBText();
                    // The IsHaoMi flag picks the units. If true, the length is rounded to a whole
                    // number; if not, it is divided by 10 and shown with one decimal. For example,
                    // 1234.56 becomes "1235" or "123.5".
                    text1.TextString = CommonSimbel.IsHaoMi ? String.Format("{0:0}", tempLine.Length) : String.Format("{0:0.0}", tempLine.Length / 10);
                    text1.Height = CommonSimbel.dimTextHeight * DimScale;
                    text1.WidthFactor = 0.75;
                    // With centre/base justification, AlignmentPoint decides where the text sits,
                    // so it is set to the segment midpoint along with Position.
                    text1.HorizontalMode = TextHorizontalMode.TextCenter;
                    text1.VerticalMode = TextVerticalMode.TextBase;
                    text1.Rotation = angle;
                    text1.Position = tempLine.MidPoint;
                    text1.AlignmentPoint = tempLine.MidPoint;

                    text1.Layer = CommonLayer.dimlayer;
                    text1.TextStyleId = CommonSimbel.textStyleId;
                    // The lift is along world Y, not perpendicular to the segment, so on steep
                    // segments the label moves vertically away from the line.
                    text1.TransformBy(Matrix3d.Displacement(dimOffset2));
                    block.AddEntity(text1);



                    #region 第二道角度标注
                    // A segment counts as level if its angle is within 0.01 rad of 0 or 2π, and
                    // level segments get no angle dimension. For example, a rise of 1 over 100
                    // gives about 0.0099999 rad, so it is still treated as level.
                    if (Math.Abs(angle) > 0.01 && Math.Abs(angle - 2 * Math.PI) > 0.01)
                    {
                        Point3d p1 = tempLine.StartPoint;
                        Point3d p2 = tempLine.EndPoint;
                        // Swapping makes p1 the lower end, so the angle is always measured at the
                        // low point between the sloped leg and a horizontal leg.
                        if (p1.Y > p2.Y)
                        {
                            Point3d t = p1;
                            p1 = p2;
                            p2 = t;
                        }
                        // p3 is level with p1 and at p2's X, which gives the horizontal reference
                        // leg of the angle.
                        Point3d p3 = new Point3d(p2.X, p1.Y, 0);
                        Vector3d v21 = p1.GetVectorTo(p2).GetNormal();
                        Vector3d v31 = p1.GetVectorTo(p3).GetNormal();
                        // The dimension only needs directions, so both legs are cut to unit length
                        // from p1.
                        p2 = p1 + v21;
                        p3 = p1 + v31;

                        Point3d textPosition1 = p1 + v21 * 3 * DimScale;
                        Point3d textPosition2 = p1 + v31 * 3 * DimScale;
                        Point3d textPosition = new Point3d((textPosition1.X + textPosition2.X) * 0.5, (textPosition1.Y + textPosition2.Y) * 0.5, 0);

                        Point3AngularDimension a3d1 = new Point3AngularDimension(p1, p2, p3, textPosition, "", CommonSimbel.dimStyleId);

                        a3d1.DimensionStyle = CommonSimbel.dimStyleId;
                        a3d1.Dimscale = DimScale;
                        // The final text sits 5·DimScale along the horizontal leg and one DimScale
                        // below it.
                        a3d1.TextPosition = p1 + v31 * 5 * DimScale - Vector3d.YAxis * DimScale;
                        // Arrow size and extension-line offset come from the instance fields, not
                        // from the dimension style.
                        a3d1.Dimasz = angDimensionDimasz;
                        a3d1.Dimexo = angDimensionDimexo;
                        a3d1.Layer = CommonLayer.dimlayer;
                        block.AddEntity(a3d1);

                    }
                    #endregion
                }
                else if (tendonCurve.GetSegmentType(i) == SegmentType.Arc)
                {
                    // vec starts as the vector from the chord midpoint to the centre and is scaled
                    // to the radius. Taking it away from the centre gives cp1, the point on the
                    // circle on the far side from the centre, which is the arc's midpoint for arcs
                    // under a half circle.
                    CircularArc3d tempArc = tendonCurve.GetArcSegmentAt(i);
                    var vec = (tempArc.StartPoint.GetAsVector() + tempArc.EndPoint.GetAsVector()) * 0.5;
                    vec = tempArc.Center.GetAsVector() - vec;
                    vec = vec.GetNormal().MultiplyBy(tempArc.Radius);
                    Point3d cp1 = tempArc.Center - vec;

                    var vec2 = tempArc.EndPoint.GetAsVector() - tempArc.StartPoint.GetAsVector();
                    // The arc label is rotated to follow the chord, from start point to end point.
                    double ang1 = vec2.AngleOnPlane(tendonCurve.GetPlane());

                    // The middle of three sample points is the arc's midpoint. Moving it
                    // 2·DimScale against vec pushes the label to the arc's outer, convex side.
                    Point3d pt0 = tempArc.GetSamplePoints(3)[1].Point;
                    pt0 = pt0 - vec.GetNormal().MultiplyBy(DimScale * 2);

                    DBText text1 = new DBText();
                    // The arc length is measured over the arc's whole parameter range, from start
                    // to end, with a tolerance of 1e-3.
                    double length3 = tempArc.GetLength(tempArc.GetParameterOf(tempArc.StartPoint), tempArc.GetParameterOf(tempArc.EndPoint), 1e-3);
                    text1.TextString = CommonSimbel.IsHaoMi ? String.Format("{0:0}", length3) : String.Format("{0:0.0}", length3 / 10);
                    text1.Height = CommonSimbel.dimTextHeight * DimScale;
                    text1.WidthFactor = 0.75;
                    text1.HorizontalMode = TextHorizontalMode.TextCenter;
                    text1.VerticalMode = TextVerticalMode.TextVerticalMid;
                    text1.Rotation = ang1;
                    text1.Position = pt0;
                    text1.AlignmentPoint = pt0;
                    text1.Layer = CommonLayer.dimlayer;
                    text1.TextStyleId = CommonSimbel.textStyleId;
                    block.AddEntity(text1);



                    //导向线
                    var vec3 = tempArc.Center.GetAsVector() - cp1.GetAsVector();
                    // The leader starts at cp1 and points toward the centre, 11·DimScale long. For
                    // example, DimScale 100 gives a leader 1100 units long inside the curve.
                    vec3 = vec3.GetNormal().MultiplyBy(DimScale * 11);
                    Line l1 = new Line(cp1, cp1 + vec3);
                    l1.Layer = CommonLayer.dimlayer;
                    block.AddEntity(l1);

                    //圆弧半径标注
                    Point3d midPoint = new Point3d((l1.StartPoint.X + l1.EndPoint.X) * 0.5, (l1.StartPoint.Y + l1.EndPoint.Y) * 0.5, 0);

                    DBText text2 = new DBText();
                    // The radius follows the same unit rule as the lengths and gets an "R="
                    // prefix. It is left-aligned at the leader's far end and rotated along the
                    // leader.
                    text2.TextString = CommonSimbel.IsHaoMi ? String.Format("{0:0}", tempArc.Radius) : String.Format("{0:0.0}", tempArc.Radius / 10);
                    text2.TextString = "R=" + text2.TextString;
                    text2.Height = CommonSimbel.dimTextHeight* DimScale;
                    text2.WidthFactor = 0.75;
                    text2.VerticalMode = TextVerticalMode.TextBase;
                    text2.HorizontalMode = TextHorizontalMode.TextLeft;
                    text2.Rotation = vec3.AngleOnPlane(tendonCurve.GetPlane());
                    text2.Position = l1.EndPoint;
                    text2.AlignmentPoint = l1.EndPoint;
                    text2.Layer = CommonLayer.dimlayer;
                    text2.TextStyleId = CommonSimbel.textStyleId;
                    block.AddEntity(text2);
                }

            }





            #region 垂直尺寸标注
            // The dimension line goes DimThirdLayer above the edge's start when the edge starts
            // above the tendon, and DimThirdLayer below it otherwise.
            double dimY = structLine.StartPoint.Y > tendonCurve.StartPoint.Y ? structLine.StartPoint.Y + block.style.DimThirdLayer : structLine.StartPoint.Y - block.style.DimThirdLayer;

            #region 标注垂线
            Point3d dimStart = new Point3d(0, dimY, 0);
            // Because dimY is the edge start Y plus or minus DimThirdLayer, isTop is true when the
            // edge lies above the tendon, as long as DimThirdLayer is positive.
            bool isTop = dimStart.Y > structLine.StartPoint.Y;//是否是顶部标注
            #endregion


            for (int i = 0; i < tendonCurve.NumberOfVertices; i++)
            {
                Point3d pt = tendonCurve.GetPoint3dAt(i);

                //标注圆圈
                if (CommonSimbel.tendenCir != 0)
                {
                    // A circle goes on each vertex except the first vertex when the type is
                    // RightZL and the last vertex when it is LeftZL. No circles are drawn at all
                    // when tendenCir is zero.
                    bool isRight = true;
                    if (i == 0 && enZLType == TendonZL.RightZL)
                    {
                        isRight = false;
                    }
                    if (i == tendonCurve.NumberOfVertices - 1 && enZLType == TendonZL.LeftZL)
                    {
                        isRight = false;
                    }

                    if (isRight)
                    {
                        Circle c1 = new Circle(pt, Vector3d.ZAxis, CommonSimbel.tendenCir * DimScale);
                        c1.Layer = CommonLayer.dimlayer;
                        block.AddEntity(c1);
                    }



                }
                //标注线
                Xline xline = new Xline();
                // A vertical construction line through the vertex X is cut with both curves, and
                // the two hit points give the vertical gap. For example, tendon Y 450 and edge Y 0
                // give 450, shown as "450" or "45.0".
                xline.BasePoint = new Point3d(pt.X, 0, 0);
                xline.UnitDir = new Vector3d(0, 1, 0);
                var spt = AcadAssist.GetIntersectionPoint(tendonCurve, xline);
                var ept = AcadAssist.GetIntersectionPoint(structLine, xline);

                double length1 = Math.Abs(spt.Y - ept.Y);
                //标注文字

                var textPt1 = new Point3d(pt.X, dimY + (isTop ? 3.2 : -3.2) * DimScale, 0);
                string textContent1 = CommonSimbel.IsHaoMi ? String.Format("{0:0}", length1) : String.Format("{0:0.0}", length1 / 10);
                var textMode1 = isTop ? TextHorizontalMode.TextLeft : TextHorizontalMode.TextRight;
                var beMode1 = TextVerticalMode.TextTop;
                // The gap text is rotated 90° and placed 3.2·DimScale beyond the dimension line.
                // Its alignment flips with isTop so the text always runs away from the drawing.
                block.AddText(textPt1, textContent1, block.style.RealTextHeigth, Math.PI * 0.5, CommonLayer.dimlayer, textMode1, beMode1);

                //标注垂直尺寸
                if (i != tendonCurve.NumberOfVertices - 1)
                {
                    // Measures between consecutive tendon vertices. dimStart supplies only the Y
                    // of the dimension line, because its X is 0. Dimtix keeps the text between the
                    // extension lines, and Dimtofl still draws the dimension line when the text
                    // does not fit.
                    Point3d next_Pt = tendonCurve.GetPoint3dAt(i + 1);
                    RotatedDimension h1 = new RotatedDimension();
                    h1.DimensionStyle = CommonSimbel.dimStyleId;
                    h1.Dimscale = DimScale;
                    h1.XLine1Point = pt;
                    h1.XLine2Point = next_Pt;
                    h1.DimLinePoint = dimStart;
                    h1.Dimtix = true;
                    h1.Dimtofl = true;
                    h1.Layer = CommonLayer.dimlayer;
                    block.AddEntity(h1);
                }

            }

            #endregion



            #region 标注工作长度
            // A stressed start gets a straight extension of tendenExt length, going backward along
            // the start tangent, plus a working-length label. For example, tendenExt 600 prints
            // "工作长度600", or "工作长度60" when IsHaoMi is false.
            if (enZLType == TendonZL.BothZL || enZLType == TendonZL.LeftZL)
            {
                Point3d sp = tendonCurve.StartPoint;
                Vector3d vec = tendonCurve.GetFirstDerivative(sp);
                // GetFirstDerivative points along the curve at its start, so taking it away
                // extends the line to the left, past the start.
                Point3d ep = sp - vec.GetNormal().MultiplyBy(CommonSimbel.tendenExt);
                Line l1 = new Line(sp, ep);
                l1.Layer = CommonLayer.gslayer;
                block.AddEntity(l1);
                double temp1 = CommonSimbel.IsHaoMi ? 1 : 10;
                DBText text0 = new DBText();
                text0.TextString = String.Format("工作长度{0}", CommonSimbel.tendenExt / temp1);
                text0.Height = 3 * DimScale;
                text0.WidthFactor = 0.75;
                text0.HorizontalMode = TextHorizontalMode.TextRight;
                text0.VerticalMode = TextVerticalMode.TextBottom;
                // The label is anchored 1.5·DimScale out along the extension and right-aligned, so
                // it grows away from the tendon; it is then lifted by dimOffset2.
                text0.AlignmentPoint = sp - vec.GetNormal().MultiplyBy(1.5 * DimScale);
                text0.Position = sp - vec.GetNormal().MultiplyBy(1.5 * DimScale);
                text0.Rotation = vec.AngleOnPlane(tendonCurve.GetPlane());
                text0.TransformBy(Matrix3d.Displacement(dimOffset2));
                text0.Layer = CommonLayer.dimlayer;
                text0.TextStyleId = CommonSimbel.textStyleId;
                block.AddEntity(text0);
            }
            else
            {
                Point3d sp = tendonCurve.StartPoint;
                Vector3d vec = tendonCurve.GetFirstDerivative(tendonCurve.StartPoint);
                Vector3d vec1 = vec.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                block.AddLineWidth(sp + vec1.GetNormal().MultiplyBy(50), sp - vec1.GetNormal().MultiplyBy(50), CommonLayer.gslayer);
                block.AddTextDim(sp, "P锚", 3, block.style.DimFirstLayer);
            }

            // Mirrors the start-end logic for the right end: the extension goes forward along the
            // end tangent, the text is left-aligned, and the anchor mark uses index 4.
            if (enZLType == TendonZL.BothZL || enZLType == TendonZL.RightZL)
            {
                Point3d sp = tendonCurve.EndPoint;
                Vector3d vec = tendonCurve.GetFirstDerivative(sp);
                Point3d ep = sp + vec.GetNormal().MultiplyBy(CommonSimbel.tendenExt);
                Line l1 = new Line(sp, ep);
                l1.Layer = CommonLayer.gslayer;
                block.AddEntity(l1);
                double temp1 = CommonSimbel.IsHaoMi ? 1 : 10;
                DBText text0 = new DBText();
                text0.TextString = String.Format("工作长度{0}", CommonSimbel.tendenExt / temp1);
                text0.Height = 3 * DimScale;
                text0.WidthFactor = 0.75;
                text0.HorizontalMode = TextHorizontalMode.TextLeft;
                text0.VerticalMode = TextVerticalMode.TextBottom;
                text0.AlignmentPoint = sp + vec.GetNormal().MultiplyBy(1.5 * DimScale);
                text0.Position =sp + vec.GetNormal().MultiplyBy(1.5 * DimScale);
                text0.Rotation = vec.AngleOnPlane(tendonCurve.GetPlane());
                text0.TransformBy(Matrix3d.Displacement(dimOffset2));
                text0.Layer = CommonLayer.dimlayer;
                text0.TextStyleId = CommonSimbel.textStyleId;
                block.AddEntity(text0);
            }
            else
            {
                Point3d sp = tendonCurve.EndPoint;
                Vector3d vec = tendonCurve.GetFirstDerivative(tendonCurve.EndPoint);
                Vector3d vec1 = vec.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                block.AddLineWidth(sp + vec1.GetNormal().MultiplyBy(50), sp - vec1.GetNormal().MultiplyBy(50), CommonLayer.gslayer);

                block.AddTextDim(sp, "P锚", 4, block.style.DimFirstLayer);
            }



            #endregion


            #region 绘制结构线线
            // The edge label sits at the edge's point at its middle X, moved 2.2·DimScale above it
            // when isTop or 3.2·DimScale below it otherwise, and is then lifted by dimOffset2.
            double length = structLine.GetDistAtPoint(structLine.EndPoint);
            Point3d stPt4 = AcadAssist.GetPoint3dAtCurveX(structLine, (structLine.StartPoint.X + structLine.EndPoint.X) * 0.5);
            stPt4 = new Point3d(stPt4.X, stPt4.Y + (isTop ? 2.2 : -3.2) * DimScale, 0);
            DBText text4 = new DBText();
            text4.TextString = isTop ? "梁顶缘线" : "梁底缘线";
            text4.Height = 3 * DimScale;
            text4.WidthFactor = 0.75;
            text4.HorizontalMode = TextHorizontalMode.TextCenter;
            text4.VerticalMode = TextVerticalMode.TextTop;
            text4.Position = stPt4;
            text4.AlignmentPoint = stPt4;
            text4.TransformBy(Matrix3d.Displacement(dimOffset2));
            text4.Layer = CommonLayer.dimlayer;
            text4.TextStyleId = CommonSimbel.textStyleId;
            block.AddEntity(text4);
            #endregion




            #region 张拉区段总长标注

            // This step is controlled by the shared CommonSimbel.isDimSumLen setting.
            if (CommonSimbel.isDimSumLen)
            {
                // Prints the tendon's full arc length with F0 and no unit conversion, at a further
                // 2.2 or 3.2·DimScale beyond the edge label. For example, 2345.6 prints "L=2346".
                var curveLength = tendonCurve.GetDistAtPoint(tendonCurve.EndPoint);
                var midPoint = structLine.GetPointAtDist(curveLength * 0.5);
                midPoint = new Point3d(stPt4.X, stPt4.Y + (isTop ? 2.2 : -3.2) * DimScale, 0);

                block.AddTextDim(midPoint, String.Format("L={0:F0}", curveLength), isTop ? 3 : 1);

            }



            #endregion
        }




        /// <summary>
        /// 张拉区段定位标注，结构厚度不等
        /// </summary>
        /// <param name="block"></param>
        internal void DrawStructPolyline(DatabaseToAcad block)
        {

            // dimOffset2 gives the same half-DimScale vertical lift as in DrawStructLine.
            Vector3d dimOffset3 = new Vector3d(0, 1.0 * DimScale, 0);
            Vector3d dimOffset2 = new Vector3d(0, 0.5 * DimScale, 0);


            // Same left-to-right orientation as in DrawStructLine, for the same reasons, before
            // anything is drawn.
            if (tendonCurve.StartPoint.X > tendonCurve.EndPoint.X)
            {
                tendonCurve = AcadAssist.ReversePolyline(tendonCurve);
            }
            if (structLine.StartPoint.X > structLine.EndPoint.X)
            {
                structLine = AcadAssist.ReverseCurve(structLine);
            }


            var pl1 = AcadAssist.ConvertToPolyline(structLine);
            var pl2 = AcadAssist.ConvertToPolyline(tendonCurve);

            pl1.Layer = CommonLayer.gz3layer;
            pl2.Layer = CommonLayer.gslayer;

            block.AddEntity(pl1);
            block.AddEntity(pl2);






            //张拉区段尺寸标注
            for (int i = 0; i < tendonCurve.NumberOfVertices-1; i++)
            {
                // A straight segment that directly follows another straight segment is skipped, so
                // each run of lines is labelled only at its first segment. For example, with
                // segments Line, Line, Arc, Line, indices 0, 2 and 3 are labelled and index 1 is
                // not. The loop stops at NumberOfVertices-1 so that i always names a real segment.
                if (i == 0 || tendonCurve.GetSegmentType(i) != SegmentType.Line || tendonCurve.GetSegmentType(i-1) != SegmentType.Line)
                {
                   
                    if (tendonCurve.GetSegmentType(i) == SegmentType.Line)
                    {
                        LineSegment3d tempLine = tendonCurve.GetLineSegmentAt(i);
                        var vec = tempLine.EndPoint.GetAsVector() - tempLine.StartPoint.GetAsVector();
                        // Same length-label rules as in DrawStructLine: the rotation follows the
                        // segment, the units depend on IsHaoMi, and the text is lifted by
                        // dimOffset2.
                        double angle = vec.AngleOnPlane(tendonCurve.GetPlane());
                        DBText text1 = new DBText();
                        text1.TextString = CommonSimbel.IsHaoMi ? String.Format("{0:0}", tempLine.Length) : String.Format("{0:0.0}", tempLine.Length / 10);
                        text1.Height = CommonSimbel.dimTextHeight * DimScale;
                        text1.WidthFactor = 0.75;
                        text1.HorizontalMode = TextHorizontalMode.TextCenter;
                        text1.VerticalMode = TextVerticalMode.TextBase;
                        text1.Rotation = angle;
                        text1.Position = tempLine.MidPoint;
                        text1.AlignmentPoint = tempLine.MidPoint;

                        text1.Layer = CommonLayer.dimlayer;
                        text1.TextStyleId = CommonSimbel.textStyleId;
                        text1.TransformBy(Matrix3d.Displacement(dimOffset2));
                        block.AddEntity(text1);



                        #region 第二道角度标注
                        // The same 0.01 rad level test decides whether a sloped segment gets its
                        // angle dimension.
                        if (Math.Abs(angle) > 0.01 && Math.Abs(angle - 2 * Math.PI) > 0.01)
                        {
                            Point3d p1 = tempLine.StartPoint;
                            Point3d p2 = tempLine.EndPoint;
                            if (p1.Y > p2.Y)
                            {
                                Point3d t = p1;
                                p1 = p2;
                                p2 = t;
                            }
                            Point3d p3 = new Point3d(p2.X, p1.Y, 0);
                            Vector3d v21 = p1.GetVectorTo(p2).GetNormal();
                            Vector3d v31 = p1.GetVectorTo(p3).GetNormal();
                            p2 = p1 + v21;
                            p3 = p1 + v31;

                            Point3d textPosition1 = p1 + v21 * 3 * DimScale;
                            Point3d textPosition2 = p1 + v31 * 3 * DimScale;
                            Point3d textPosition = new Point3d((textPosition1.X + textPosition2.X) * 0.5, (textPosition1.Y + textPosition2.Y) * 0.5, 0);

                            Point3AngularDimension a3d1 = new Point3AngularDimension(p1, p2, p3, textPosition, "", CommonSimbel.dimStyleId);

                            a3d1.DimensionStyle = CommonSimbel.dimStyleId;
                            a3d1.Dimscale = DimScale;
                            a3d1.TextPosition = p1 + v31 * 5 * DimScale - Vector3d.YAxis * DimScale;
                            a3d1.Dimasz = angDimensionDimasz;
                            a3d1.Dimexo = angDimensionDimexo;
                            a3d1.Layer = CommonLayer.dimlayer;
                            block.AddEntity(a3d1);

                        }
                        #endregion
                    }
                    else if (tendonCurve.GetSegmentType(i) == SegmentType.Arc)
                    {
                        CircularArc3d tempArc = tendonCurve.GetArcSegmentAt(i);
                        var vec = (tempArc.StartPoint.GetAsVector() + tempArc.EndPoint.GetAsVector()) * 0.5;
                        vec = tempArc.Center.GetAsVector() - vec;
                        vec = vec.GetNormal().MultiplyBy(tempArc.Radius);
                        // cp1 is the arc point on the far side from the centre; the leader starts
                        // there and points toward the centre.
                        Point3d cp1 = tempArc.Center - vec;

                        var vec2 = tempArc.EndPoint.GetAsVector() - tempArc.StartPoint.GetAsVector();
                        double ang1 = vec2.AngleOnPlane(tendonCurve.GetPlane());

                        Point3d pt0 = tempArc.GetSamplePoints(3)[1].Point;
                        pt0 = pt0 - vec.GetNormal().MultiplyBy(DimScale * 2);

                        DBText text1 = new DBText();
                        // The arc length is taken over the full parameter range and follows the
                        // same unit rule as the straight-segment labels.
                        double length3 = tempArc.GetLength(tempArc.GetParameterOf(tempArc.StartPoint), tempArc.GetParameterOf(tempArc.EndPoint), 1e-3);
                        text1.TextString = CommonSimbel.IsHaoMi ? String.Format("{0:0}", length3) : String.Format("{0:0.0}", length3 / 10);
                        text1.Height = CommonSimbel.dimTextHeight * DimScale;
                        text1.WidthFactor = 0.75;
                        text1.HorizontalMode = TextHorizontalMode.TextCenter;
                        text1.VerticalMode = TextVerticalMode.TextVerticalMid;
                        text1.Rotation = ang1;
                        text1.Position = pt0;
                        text1.AlignmentPoint = pt0;
                        text1.Layer = CommonLayer.dimlayer;
                        text1.TextStyleId = CommonSimbel.textStyleId;
                        block.AddEntity(text1);



                        //导向线
                        var vec3 = tempArc.Center.GetAsVector() - cp1.GetAsVector();
                        vec3 = vec3.GetNormal().MultiplyBy(DimScale * 11);
                        Line l1 = new Line(cp1, cp1 + vec3);
                        l1.Layer = CommonLayer.dimlayer;
                        block.AddEntity(l1);

                        //圆弧半径标注
                        Point3d midPoint = new Point3d((l1.StartPoint.X + l1.EndPoint.X) * 0.5, (l1.StartPoint.Y + l1.EndPoint.Y) * 0.5, 0);

                        DBText text2 = new DBText();
                        // The radius label takes the "R=" prefix and sits at the leader's far end,
                        // aligned along the leader.
                        text2.TextString = CommonSimbel.IsHaoMi ? String.Format("{0:0}", tempArc.Radius) : String.Format("{0:0.0}", tempArc.Radius / 10);
                        text2.TextString = "R=" + text2.TextString;
                        text2.Height = CommonSimbel.dimTextHeight * DimScale;
                        text2.WidthFactor = 0.75;
                        text2.VerticalMode = TextVerticalMode.TextBase;
                        text2.HorizontalMode = TextHorizontalMode.TextLeft;
                        text2.Rotation = vec3.AngleOnPlane(tendonCurve.GetPlane());
                        text2.Position = l1.EndPoint;
                        text2.AlignmentPoint = l1.EndPoint;
                        text2.Layer = CommonLayer.dimlayer;
                        text2.TextStyleId = CommonSimbel.textStyleId;
                        block.AddEntity(text2);
                    }
                }
            }








            #region 垂直尺寸标注


            // Samples the tendon and the edge at the tendon's start X and end X. These points set
            // where the dimension line goes and give the gap at the start.
            Point3d pt9 = AcadAssist.GetPoint3dAtCurveX(tendonCurve, tendonCurve.StartPoint.X);
            Point3d spt = AcadAssist.GetPoint3dAtCurveX(structLine, tendonCurve.StartPoint.X);
            Point3d ept = AcadAssist.GetPoint3dAtCurveX(tendonCurve, tendonCurve.EndPoint.X);
            Point3d ept1 = AcadAssist.GetPoint3dAtCurveX(structLine, tendonCurve.EndPoint.X);

            // If the edge is above the tendon at the start, the line goes DimThirdLayer above the
            // higher of the two edge samples; otherwise it goes below the lower one. For example,
            // with spt.Y 0, pt9.Y -450 and ept1.Y 100, dimY is 100 + DimThirdLayer.
            double dimY = spt.Y > pt9.Y ? Math.Max(spt.Y, ept1.Y) + block.style.DimThirdLayer : Math.Min(spt.Y, ept1.Y) - block.style.DimThirdLayer;
            // isTop is judged against the edge's start Y, and it flips the text alignment and the
            // edge-label wording.
            bool isTop = dimY > structLine.StartPoint.Y;//是否是顶部标注

            // preP holds the last vertex that got a horizontal dimension, so the dimensions chain
            // across vertices that are skipped.
            Point3d preP = tendonCurve.StartPoint;

            for (int i = 1; i < tendonCurve.NumberOfVertices; i++)
            {
                Point3d pt = tendonCurve.GetPoint3dAt(i);
                // The vertex is found again on the tendon at its own X, and paired with the edge
                // point at that X, to give the vertical gap length1.
                Point3d pt1 = AcadAssist.GetPoint3dAtCurveX(tendonCurve, pt.X);

                Point3d pt2 = AcadAssist.GetPoint3dAtCurveX(structLine, pt.X);

                double length1 = Math.Abs(pt1.Y - pt2.Y);

                // Vertices between two line segments are skipped. For example, with segments Line,
                // Line, Arc, vertex 1 is skipped, and vertex 2 gets a dimension measured from
                // vertex 0.
                if (!(tendonCurve.GetSegmentType(i) == SegmentType.Line && tendonCurve.GetSegmentType(i - 1) == SegmentType.Line))
                {
                    //标注圆圈
                    if (i != 0 && i != tendonCurve.NumberOfVertices - 1)
                    {
                        // Only interior vertices get circles here; the stressed ends get theirs in
                        // the working-length branches below.
                        block.AddCircle(pt, CommonSimbel.tendenCir * DimScale,CommonLayer.dimlayer);
                    }

                    //标注线


                    var textPt1 = new Point3d(pt.X, dimY + (isTop ? 3.2 : -3.2) * DimScale, 0);
                    string textContent1 = CommonSimbel.IsHaoMi ? String.Format("{0:0}", length1) : String.Format("{0:0.0}", length1 / 10);
                    var textMode1 = isTop ? TextHorizontalMode.TextLeft : TextHorizontalMode.TextRight;
                    TextVerticalMode beMode1 = TextVerticalMode.TextTop;
                    block.AddText(textPt1, textContent1, block.style.RealTextHeigth, Math.PI * 0.5, CommonLayer.dimlayer, textMode1, beMode1);

                    //标注垂直尺寸


                    RotatedDimension h1 = new RotatedDimension();
                    h1.DimensionStyle = CommonSimbel.dimStyleId;

                    h1.Dimtix = true;
                    h1.Dimtofl = true;
                    h1.Dimscale = DimScale;
                    h1.XLine1Point = preP;
                    h1.XLine2Point = pt;
                    // Each dimension line passes through dimY at the current vertex X, so every
                    // chained dimension lies on one horizontal line.
                    h1.DimLinePoint = new Point3d(pt.X, dimY, 0);
                    h1.Layer = CommonLayer.dimlayer;
                    block.AddEntity(h1);

                    // preP moves on only when a dimension was drawn, which keeps each dimension
                    // spanning from the previous drawn vertex.
                    preP = pt;
                }


                // Labels the vertical gap at the tendon start, |pt9.Y - spt.Y|, at the start X,
                // with the same offset, rotation and units as the other gap labels.
                var textPt2 = new Point3d(pt9.X, dimY + (isTop ? 3.2 : -3.2) * DimScale, 0);
                string textContent2 = CommonSimbel.IsHaoMi ? string.Format("{0:0}", Math.Abs(pt9.Y - spt.Y)) : string.Format("{0:0.0}", Math.Abs(pt9.Y - spt.Y) / 10);
                var textMode2 = isTop ? TextHorizontalMode.TextLeft : TextHorizontalMode.TextRight;
                TextVerticalMode beMode2 = TextVerticalMode.TextTop;
                block.AddText(textPt2, textContent2, block.style.RealTextHeigth, Math.PI * 0.5, CommonLayer.dimlayer, textMode2, beMode2);

            }


            // Same start-end rules as in DrawStructLine: a stressed start gets the extension and
            // working-length label, otherwise an anchor mark.
            if (enZLType == TendonZL.BothZL || enZLType == TendonZL.LeftZL)
            {
                Point3d sp = tendonCurve.StartPoint;
                Vector3d vec = tendonCurve.GetFirstDerivative(sp);
                Point3d ep = sp - vec.GetNormal().MultiplyBy(CommonSimbel.tendenExt);
                Line l1 = new Line(sp, ep);
                l1.Layer = CommonLayer.gslayer;
                block.AddEntity(l1);
                double temp1 = CommonSimbel.IsHaoMi ? 1 : 10;
                DBText text0 = new DBText();
                text0.TextString = String.Format("工作长度{0}", CommonSimbel.tendenExt / temp1);
                text0.Height = 3 * DimScale;
                text0.WidthFactor = 0.75;
                text0.HorizontalMode = TextHorizontalMode.TextRight;
                text0.VerticalMode = TextVerticalMode.TextBottom;
                text0.AlignmentPoint = sp - vec.GetNormal().MultiplyBy(1.5 * DimScale);
                text0.Position = sp - vec.GetNormal().MultiplyBy(1.5 * DimScale);
                text0.Rotation = vec.AngleOnPlane(tendonCurve.GetPlane());
                text0.TransformBy(Matrix3d.Displacement(dimOffset2));
                text0.Layer = CommonLayer.dimlayer;
                text0.TextStyleId = CommonSimbel.textStyleId;
                block.AddEntity(text0);
                // The stressed start also gets a tendon circle, because the interior-vertex loop
                // does not draw circles at the ends.
                block.AddCircle(sp, CommonSimbel.tendenCir * DimScale, CommonLayer.dimlayer);

            }
            else
            {
                Point3d sp = tendonCurve.StartPoint;
                Vector3d vec = tendonCurve.GetFirstDerivative(tendonCurve.StartPoint);
                Vector3d vec1 = vec.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                block.AddLineWidth(sp + vec1.GetNormal().MultiplyBy(50), sp - vec1.GetNormal().MultiplyBy(50), CommonLayer.gslayer);
                block.AddTextDim(sp, "P锚", 3, block.style.DimFirstLayer);
            }

            // The right end mirrors the start: it gets the forward extension and a circle when
            // stressed, or an anchor mark with index 4 when not.
            if (enZLType == TendonZL.BothZL || enZLType == TendonZL.RightZL)
            {
                Point3d sp = tendonCurve.EndPoint;
                Vector3d vec = tendonCurve.GetFirstDerivative(sp);
                Point3d ep = sp + vec.GetNormal().MultiplyBy(CommonSimbel.tendenExt);
                Line l1 = new Line(sp, ep);
                l1.Layer = CommonLayer.gslayer;
                block.AddEntity(l1);
                double temp1 = CommonSimbel.IsHaoMi ? 1 : 10;
                DBText text0 = new DBText();
                text0.TextString = String.Format("工作长度{0}", CommonSimbel.tendenExt / temp1);
                text0.Height = 3 * DimScale;
                text0.WidthFactor = 0.75;
                text0.HorizontalMode = TextHorizontalMode.TextLeft;
                text0.VerticalMode = TextVerticalMode.TextBottom;
                text0.AlignmentPoint = sp + vec.GetNormal().MultiplyBy(1.5 * DimScale);
                text0.Position = sp + vec.GetNormal().MultiplyBy(1.5 * DimScale);
                text0.Rotation = vec.AngleOnPlane(tendonCurve.GetPlane());
                text0.TransformBy(Matrix3d.Displacement(dimOffset2));
                text0.Layer = CommonLayer.dimlayer;
                text0.TextStyleId = CommonSimbel.textStyleId;
                block.AddEntity(text0);
                block.AddCircle(sp, CommonSimbel.tendenCir * DimScale, CommonLayer.dimlayer);
            }
            else
            {
                Point3d sp = tendonCurve.EndPoint;
                Vector3d vec = tendonCurve.GetFirstDerivative(tendonCurve.EndPoint);
                Vector3d vec1 = vec.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                block.AddLineWidth(sp + vec1.GetNormal().MultiplyBy(50), sp - vec1.GetNormal().MultiplyBy(50), CommonLayer.gslayer);

                block.AddTextDim(sp, "P锚", 4, block.style.DimFirstLayer);
            }
            #endregion




            #region 绘制结构线线
            // The edge label follows the same placement as in DrawStructLine, at the edge's middle
            // X and moved toward the side given by isTop.
            double length = structLine.GetDistAtPoint(structLine.EndPoint);
            Point3d stPt4 = AcadAssist.GetPoint3dAtCurveX(structLine, (structLine.StartPoint.X + structLine.EndPoint.X) * 0.5);
            stPt4 = new Point3d(stPt4.X, stPt4.Y + (isTop ? 2.2 : -3.2) * DimScale, 0);
            DBText text4 = new DBText();
            text4.TextString = isTop ? "梁顶缘线" : "梁底缘线";
            text4.Height = 3 * DimScale;
            text4.WidthFactor = 0.75;
            text4.HorizontalMode = TextHorizontalMode.TextCenter;
            text4.VerticalMode = TextVerticalMode.TextTop;
            text4.Position = stPt4;
            text4.AlignmentPoint = stPt4;
            text4.TransformBy(Matrix3d.Displacement(dimOffset2));
            text4.Layer = CommonLayer.dimlayer;
            text4.TextStyleId = CommonSimbel.textStyleId;
            block.AddEntity(text4);
            #endregion




            #region 张拉区段总长标注

            // The total-length label is also controlled by the shared setting and is placed beyond
            // the edge label.
            if (CommonSimbel.isDimSumLen)
            {
                var curveLength = tendonCurve.GetDistAtPoint(tendonCurve.EndPoint);
                var midPoint = structLine.GetPointAtDist(curveLength * 0.5);
                midPoint = new Point3d(stPt4.X, stPt4.Y + (isTop ? 2.2 : -3.2) * DimScale, 0);

                block.AddTextDim(midPoint, String.Format("L={0:F0}", curveLength), isTop ? 3 : 1);

            }



            #endregion

            // The title is centred on the tendon's middle X at a fixed Y below the origin:
            // -DimSecondLayer when isTop and -DimForthLayer otherwise, not measured from the
            // curves.
            Point3d pointTitle = new Point3d((tendonCurve.StartPoint.X + tendonCurve.EndPoint.X) * 0.5, isTop ? -block.style.DimSecondLayer : -block.style.DimForthLayer, 0);

            // Writes tendonName as the title, which is empty unless a caller has set the field.
            block.AddTitle(pointTitle, tendonName);
        }


    }
}

/*
 * Draws tendon layout views into a DatabaseToAcad block from the fields of one shared instance.
 * DrawLM draws the section from NormalSect, each tendon with end marks, the spacing dimensions, N
 * labels and a stacked detail copy per tendon. DrawDM1, DrawDM2 and DrawDM3 each measure one depth
 * per tendon and pass the list to DrawDMx. DrawDMx draws a slab detail with a row of holes at each
 * depth, plus dimension chains. DrawLM sorts tendons in place, so any later call sees the sorted
 * order.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using TX_IllustratorNet;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
namespace GARMERIO
{
    /// <summary>
    /// Holds the section object, tendon curves, heights, spacings and anchor sizes that the drawing
    /// methods read; the defaults give a complete layout before a caller changes any of them.
    /// </summary>
    class CrossBeamData : BaseEntity
    {
        #region 单例
        static CrossBeamData crossBeam;
        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards, so
        /// fields set through it are what every later Draw call reads.
        /// </summary>
        internal static CrossBeamData GetCrossBeam()
        {
            if (crossBeam == null)
            {
                crossBeam = new CrossBeamData();
            }   
            return crossBeam; 
        }       
        #endregion
        internal ContinueBeamSect NormalSect = new ContinueBeamSect();
        internal double dimScale = 120;
        /// <summary>
        /// DrawLM sorts this list in place with CompairCurveStartY; DrawDM1 to DrawDM3 build one
        /// depth per tendon in this list's order, and DrawDMx pairs them back by index.
        /// </summary>
        internal List<Curve> tendons = new List<Curve>();
        Point3d tendonDefPoint = new Point3d();
        /// <summary>
        /// Counts gaps, not holes: DrawDMx places tdColumnCount + 1 holes per row, tdColumnDist
        /// apart.
        /// </summary>
        internal double tdColumnCount = 3;
        internal List<double> tdRowDist = new List<double>();
        internal double Ht = 250;
        internal double Hb1 = 250;
        internal double Hb2 = 400;
        internal double HbL = 300;
        /// <summary>
        /// Anchor length used two ways: DrawLM places the end marks CKH/2 to each side of a tendon
        /// end, and DrawDMx offsets the plate lines CKH·cos(angle) from a row.
        /// </summary>
        internal double CKH = 300;
        /// <summary>
        /// Width of the DrawDMx detail, in which the holes are centred; DrawDM uses it as half the
        /// span measured from x = 0.
        /// </summary>
        internal double L = 1200;
        /// <summary>
        /// Used for both legs of the corner under the top slab, so that corner is cut at 45°.
        /// </summary>
        internal double conorX = 200;
        internal double conorY = 150;
        internal double tdColumnDist = 300;
        /// <summary>
        /// When true, DrawDMx mirrors the right inner outline about x = L/2 and leaves out the edge
        /// line at x = 0; when false it draws that edge and only the right side.
        /// </summary>
        internal Boolean IsMidHL=true;
        /// <summary>
        /// 绘制预应力筋大样
        /// </summary>
        /// <param name="block"></param>
        internal void DrawLM(DatabaseToAcad block)
        {
            // The flag is set before Draw so the section is drawn without its own dimensions;
            // GetSectOutPoints then supplies the outline points indexed below.
            NormalSect.isDrawStructNoDim = true;
            NormalSect.Draw(block);
            Point3d[] refPoints = NormalSect.GetSectOutPoints();
            double y1 = NormalSect.H;
            // upperline runs refPoints[8]→[10] and lowline runs refPoints[9]→[11]; start marks are
            // clipped against upperline and end marks against lowline.
            Polyline upperline = new Polyline();
            Polyline lowline = new Polyline();
            upperline.AddVertexAt(0, new Point2d(refPoints[8].X, refPoints[8].Y), 0, 0, 0);
            upperline.AddVertexAt(1, new Point2d(refPoints[10].X, refPoints[10].Y), 0, 0, 0);
            lowline.AddVertexAt(0, new Point2d(refPoints[9].X, refPoints[9].Y), 0, 0, 0);
            lowline.AddVertexAt(1, new Point2d(refPoints[11].X, refPoints[11].Y), 0, 0, 0);
            List<Line> regulars = new List<Line>();
            List<Line> regularsUp = new List<Line>();
            List<Line> regularsDown = new List<Line>();
            List<Line> regularsEnd = new List<Line>();
            List<Line> regularsUpPt = new List<Line>();
            List<Line> regularsDownPt = new List<Line>();
            // The N1, N2… labels and the stacked detail views further down follow this sorted
            // order.
            tendons.Sort(new CompairCurveStartY());
            for (int i = 0; i < tendons.Count; i++)
            {
                // Only the clone is reversed when it runs right to left, so StartPoint becomes its
                // left end while the entry in tendons stays as stored.
                Curve tempcurve = (Curve)tendons[i].Clone();
                double xwjStart = tempcurve.StartPoint.X;
                double xwjEnd = tempcurve.EndPoint.X;
                if (xwjStart > xwjEnd)
                {
                    tempcurve = AcadAssist.ReverseCurve(tempcurve);
                }
                block.AddCurve(tempcurve, CommonLayer.gslayer);
                Vector3d startDir = tempcurve.GetFirstDerivative(tempcurve.StartPoint);
                // Rotating the tangent by −90° about Z gives its right-hand normal. For a tangent
                // along +X that normal is −Y, so with CKH = 300 startPt1 lies 150 below the start
                // and startPt2 lies 150 above.
                Vector3d startPerp = startDir.RotateBy(-Math.PI / 2, Vector3d.ZAxis);
                Vector3d startNorm =startPerp.GetNormal();
                Point3d startPt1 = tempcurve.StartPoint + startNorm.MultiplyBy(CKH / 2);
                Point3d startPt2 = tempcurve.StartPoint - startNorm.MultiplyBy(CKH / 2);
                regulars.Add(new Line(startPt1, startPt2));
                // Both splayed lines start at the mark ends and head back against the tangent,
                // turned +15° and −15°; each end point is then replaced by what
                // GetIntersectionPoint returns against upperline.
                Line tempRegulUp = new Line(startPt1, startPt1 - startDir.RotateBy(15.0 / 180 * Math.PI, Vector3d.ZAxis));
                tempRegulUp.EndPoint = AcadAssist.GetIntersectionPoint(upperline, tempRegulUp);
                Line tempRegulDown = new Line(startPt2, startPt2 - startDir.RotateBy(-15.0 / 180 * Math.PI, Vector3d.ZAxis));
                tempRegulDown.EndPoint = AcadAssist.GetIntersectionPoint(upperline, tempRegulDown);
                regularsUp.Add(tempRegulUp);
                regularsDown.Add(tempRegulDown);

                // The end uses the same construction, but the splayed lines point forward along
                // the tangent (−15° from endPt1, +15° from endPt2) and are clipped against
                // lowline.
                Vector3d endDir = tempcurve.GetFirstDerivative(tempcurve.EndPoint);
                Vector3d endPerp = endDir.RotateBy(-Math.PI / 2, Vector3d.ZAxis);
                Vector3d endNorm = endPerp.GetNormal();
                Point3d endPt1 = tempcurve.EndPoint + endNorm.MultiplyBy(CKH / 2);
                Point3d endPt2 = tempcurve.EndPoint - endNorm.MultiplyBy(CKH / 2);
                regularsEnd.Add(new Line(endPt1, endPt2));
                regularsUpPt.Add(new Line(endPt1, endPt1 + endDir.RotateBy(-15.0 / 180 * Math.PI, Vector3d.ZAxis)));
                // Indexing by i works because each pass adds exactly one line to every list.
                regularsUpPt[i].EndPoint = AcadAssist.GetIntersectionPoint(lowline, regularsUpPt[i]);
                regularsDownPt.Add(new Line(endPt2, endPt2 + endDir.RotateBy(15.0 / 180 * Math.PI, Vector3d.ZAxis)));
                regularsDownPt[i].EndPoint = AcadAssist.GetIntersectionPoint(lowline, regularsDownPt[i]);
                block.AddLine(regularsUp[i], CommonLayer.gz3layer);
                block.AddLine(regularsDown[i], CommonLayer.gz3layer);
                block.AddLine(regularsUpPt[i], CommonLayer.gz3layer);
                block.AddLine(regularsDownPt[i], CommonLayer.gz3layer);
            }
            for (int i = 0; i < regulars.Count; i++)
            {
                block.AddLine(regulars[i], CommonLayer.gz3layer);
                if (i != regulars.Count - 1)
                {
                    block.AddLine(regulars[i].EndPoint, regulars[i].StartPoint, CommonLayer.gz3layer);
                }
            }
            for (int i = 0; i < regularsEnd.Count; i++)
            {

                block.AddLine(regularsEnd[i], CommonLayer.gz3layer);
                if (i != regularsEnd.Count - 1)
                {
                    block.AddLine(regularsEnd[i].EndPoint, regularsEnd[i].StartPoint, CommonLayer.gz3layer);
                }
            }
            //绘制布下边线和中线
            Point3d penG = AcadAssist.ToPoint3D(refPoints[0]);
            // penG and penD are outline points 0 and 1; the centre line overshoots 10 block-scale
            // units above penG and 6 below penD, and its caption sits 8 units above penG.
            Point3d penD = AcadAssist.ToPoint3D(refPoints[1]);
            block.AddLine(penG + Vector3d.YAxis * 10 * block.style.BlockScale, penD - Vector3d.YAxis * 6 * block.style.BlockScale, CommonLayer.cenlayer);
            block.AddTextDim(penG + Vector3d.YAxis * 8 * block.style.BlockScale, "道路设计中心线", 1, 4 * block.style.BlockScale);

            //进入block画顶部标注线
            double maxHeight = Math.Max(Math.Max(refPoints[2].Y, refPoints[3].Y), refPoints[0].Y);
            // The chain starts above refPoints[2], at the highest of points 0, 2 and 3, so it
            // stays above the outline; its two segments are bLl and bLr.
            Point3d dimStart = new Point3d(refPoints[2].X, maxHeight, 0);
            block.AddDimContinueHori(dimStart,6*block.style.BlockScale,NormalSect.bLl, NormalSect.bLr);

            //进入block画立面
            List<Point3d> matrixPoints = new List<Point3d>();
            // The top outline 2 → 0 → 3, drawn again above each stacked tendon detail below.
            Polyline globalLine = new Polyline();
            globalLine.AddVertexAt(0, new Point2d(refPoints[2].X, refPoints[2].Y), 0, 0, 0);
            globalLine.AddVertexAt(1, new Point2d(refPoints[0].X, refPoints[0].Y), 0, 0, 0);
            globalLine.AddVertexAt(2, new Point2d(refPoints[3].X, refPoints[3].Y), 0, 0, 0);
            // The vertical line at x = 0 crosses the stored tendons. Those crossings plus penD and
            // penG, sorted by Y, give the vertical spacing chain; two tendons give four points and
            // three rotated dimensions.
            Line ridingline = new Line(new Point3d(0, 0, 0), new Point3d(0, -NormalSect.H, 0));

            for (int i = 0; i < tendons.Count; i++)
            {
                matrixPoints.Add(AcadAssist.GetIntersectionPoint(tendons[i], ridingline));
            }
            matrixPoints.Add(penD);
            matrixPoints.Add(penG);
            matrixPoints.Sort(new CompairPoint3dY());
            for (int i = 1; i < matrixPoints.Count; i++)
            {
                block.AddDimRotated(matrixPoints[i - 1], matrixPoints[i], 4*block.style.BlockScale, Math.PI / 3);
            }
            for (int i = 0; i < tendons.Count; i++)
            {
                // GetDistAtPoint at the end point is the full curve length, so each label sits one
                // third of the way along from the start point.
                double tenducrveLength = tendons[i].GetDistAtPoint(tendons[i].EndPoint);
                Point3d textPos = tendons[i].GetPointAtDist(tenducrveLength / 3);
                block.AddTextDim(textPos, "N" + (i + 1).ToString(), 4, block.style.DimFirstLayer);

            }
            //绘制纵轴线

            Point3d gzxUpG = new Point3d(refPoints[2].X, maxHeight + 15 * block.style.BlockScale, 0);
            // The two axis lines at the X of refPoints[2] and [3] start 15 block-scale units above
            // the highest outline point and run down H + 25 units.
            Point3d gzxUpD = new Point3d(refPoints[3].X, maxHeight + 15 * block.style.BlockScale, 0);
            block.AddLine(penG + Vector3d.YAxis * 20 * block.style.BlockScale, penD - Vector3d.YAxis * block.style.DimFirstLayer, CommonLayer.dimlayer);
            block.AddLine(gzxUpG, gzxUpG - Vector3d.YAxis * (y1 + 25 * block.style.BlockScale), CommonLayer.dimlayer);
            block.AddLine(gzxUpD, gzxUpD - Vector3d.YAxis * (y1 + 25 * block.style.BlockScale), CommonLayer.dimlayer);

            Point3d labelPoint = new Point3d(penD.X, penD.Y - 12 * block.style.BlockScale, 0);
            block.AddTitle(labelPoint, "立  面");

            for (int i = 0; i < tendons.Count; i++)
            {
                Curve copyboundary = (Curve)globalLine.Clone();
                Curve temptendon = (Curve)tendons[i].Clone();
                // Each detail is shifted down by 20s + (H + 20s)(i + 1), where s is BlockScale.
                // With H = 2000 and s = 100, N1 lands 6000 below and N2 10000 below, each one H +
                // 20s lower than the last.
                double Ydistance = 20 * block.style.BlockScale + NormalSect.H * (i + 1) + 20 * block.style.BlockScale * (i + 1);
                copyboundary.TransformBy(Matrix3d.Displacement(-Vector3d.YAxis * Ydistance));
                temptendon.TransformBy(Matrix3d.Displacement(-Vector3d.YAxis * Ydistance));
                block.AddCurve(copyboundary, CommonLayer.gz3layer);
                block.AddCurve(temptendon, CommonLayer.gslayer);
                block.AddTitle(new Point3d(penD.X, penD.Y - Ydistance, 0), string.Format("N{0}钢束大样", i + 1));


            }




        }

        /// <summary>
        /// 绘制1-1大样
        /// </summary>
        /// <param name="block"></param>
        internal void DrawDM1(DatabaseToAcad block)
        {
            Point3d[] refPoints = NormalSect.GetSectOutPoints();
            List<double> maogu = new List<double>();
            List<double> PerYdist = new List<double>();
            List<double> dowmYdist = new List<double>();
            Polyline globalLine = new Polyline();
            globalLine.AddVertexAt(0, new Point2d(refPoints[2].X, refPoints[2].Y), 0, 0, 0);
            globalLine.AddVertexAt(1, new Point2d(refPoints[0].X, refPoints[0].Y), 0, 0, 0);
            globalLine.AddVertexAt(2, new Point2d(refPoints[3].X, refPoints[3].Y), 0, 0, 0);

            for (int i = 0; i < tendons.Count; i++)
            {
                // A vertical line of length H rises from the tendon start and is cut where it
                // meets the top outline, so its Length is the start's depth below the top; the end
                // point gets the same measurement in dowmYdist.
                Line PerRiding = new Line(tendons[i].StartPoint, tendons[i].StartPoint + Vector3d.YAxis * NormalSect.H);
                PerRiding.EndPoint = AcadAssist.GetIntersectionPoint(globalLine, PerRiding);
                PerYdist.Add(PerRiding.Length);
                Line downRinding = new Line(tendons[i].EndPoint, tendons[i].EndPoint + Vector3d.YAxis * NormalSect.H);
                downRinding.EndPoint = AcadAssist.GetIntersectionPoint(globalLine, downRinding);
                dowmYdist.Add(downRinding.Length);
            }
            // Only the start depths are passed, drawn with anchor symbols; DrawDMx sorts the list
            // in place.
            DrawDMx(block, true, PerYdist, "1 - 2");
        }
        /// <summary>
        /// 绘制2-2大样
        /// </summary>
        /// <param name="block"></param>
        internal void DrawDM2(DatabaseToAcad block)
        {
            Point3d[] refPoints = NormalSect.GetSectOutPoints();
            double height = NormalSect.H;
            List<double> maogu = new List<double>();
            List<double> PerYdist = new List<double>();
            List<double> dowmYdist = new List<double>();
            Polyline globalLine = new Polyline();
            globalLine.AddVertexAt(0, new Point2d(refPoints[2].X, refPoints[2].Y), 0, 0, 0);
            globalLine.AddVertexAt(1, new Point2d(refPoints[0].X, refPoints[0].Y), 0, 0, 0);
            globalLine.AddVertexAt(2, new Point2d(refPoints[3].X, refPoints[3].Y), 0, 0, 0);
            // The depths are measured as in DrawDM1, with H read once into height.
            for (int i = 0; i < tendons.Count; i++)
            {
                Line PerRiding = new Line(tendons[i].StartPoint, tendons[i].StartPoint + Vector3d.YAxis * height);
                PerRiding.EndPoint = AcadAssist.GetIntersectionPoint(globalLine, PerRiding);
                PerYdist.Add(PerRiding.Length);
                Line downRinding = new Line(tendons[i].EndPoint, tendons[i].EndPoint + Vector3d.YAxis * height);
                downRinding.EndPoint = AcadAssist.GetIntersectionPoint(globalLine, downRinding);
                dowmYdist.Add(downRinding.Length);
            }
            // Passes the end-point depths instead, again with anchor symbols.
            DrawDMx(block, true, dowmYdist, "2 - 2");
        }
        /// <summary>
        /// 绘制3-3大样
        /// </summary>
        /// <param name="block"></param>
        internal void DrawDM3(DatabaseToAcad block)
        {
            Point3d[] refPoints = NormalSect.GetSectOutPoints();
            List<double> maogu = new List<double>();
            List<double> centerDist = new List<double>();
            Polyline globalLine = new Polyline();
            // One line from the origin down to −H is reused for every tendon: its end is moved to
            // the crossing with tendon i, and its Length, the depth at x = 0, is recorded.
            Line downRinding = new Line(new Point3d(0, 0, 0), new Point3d(0, -NormalSect.H, 0));
            globalLine.AddVertexAt(0, new Point2d(refPoints[2].X, refPoints[2].Y), 0, 0, 0);
            globalLine.AddVertexAt(1, new Point2d(refPoints[0].X, refPoints[0].Y), 0, 0, 0);
            globalLine.AddVertexAt(2, new Point2d(refPoints[3].X, refPoints[3].Y), 0, 0, 0);
            for (int i = 0; i < tendons.Count; i++)
            {

                downRinding.EndPoint = AcadAssist.GetIntersectionPoint(tendons[i], downRinding);
                centerDist.Add(downRinding.Length);
            }
            // The depths at x = 0 are drawn as plain duct circles without anchor plates.
            DrawDMx(block, false, centerDist, "3 - 3");
        }

        /// <summary>
        /// Draws one cross-section detail: a slab of width L between y = 0 and −H, with a row of
        /// holes at each depth in Ydist, plate lines when IsMaoGu is true, and dimension chains
        /// along the top and the left side.
        /// </summary>
        private void DrawDMx(DatabaseToAcad block, Boolean IsMaoGu, List<double> Ydist, string name)
        {
            double height = NormalSect.H;
            Point3d lefttop = new Point3d(0, 0, 0);
            Point3d leftBottom = new Point3d(0, -height, 0);
            Point3d rightTop = new Point3d(L, 0, 0);
            Point3d rightBottom = new Point3d(L, -height, 0);

            // Top and bottom lines run 1000 past each open side and end at a break line.
            Point3d rightNegtop = new Point3d(rightTop.X + 1000, rightTop.Y, 0);
            Point3d rightNegDowm = new Point3d(rightBottom.X + 1000, rightBottom.Y, 0);
            Point3d leftNegtop = new Point3d(lefttop.X - 1000, lefttop.Y, 0);
            Point3d leftNegDowm = new Point3d(leftBottom.X - 1000, leftBottom.Y, 0);

            // The right inner outline runs in to L + conorX at depth Ht, down the chamfer, down to
            // Hb2 above the bottom, then out 50 lower. With the defaults and H = 2000 it passes
            // (2200,−250), (1400,−250), (1200,−450), (1200,−1600) and (2200,−1650).
            Point3d rightTopCur = new Point3d(rightNegtop.X, rightNegtop.Y - Ht, 0);
            Point3d rightTopbottom = new Point3d(rightTop.X + conorX, rightTop.Y - Ht, 0);
            Point3d rightBottomPt1 = new Point3d(rightTop.X, rightTop.Y - Ht - conorX, 0);
            Point3d rightBottomPt2 = new Point3d(rightBottom.X, rightBottom.Y + Hb2, 0);
            Point3d rightBottomCur = new Point3d(rightNegDowm.X, rightNegDowm.Y + Hb2 - 50, 0);
            //绘制外框
            if (!IsMidHL)
            {
                block.AddLine(lefttop, leftBottom, CommonLayer.gz3layer);
            }
            block.AddLine(lefttop, rightNegtop, CommonLayer.gz3layer);
            block.AddLine(leftBottom, rightNegDowm, CommonLayer.gz3layer);

            block.AddLine(rightTopCur, rightTopbottom, CommonLayer.gz3layer);
            block.AddLine(rightTopbottom, rightBottomPt1, CommonLayer.gz3layer);
            block.AddLine(rightBottomPt1, rightBottomPt2, CommonLayer.gz3layer);
            block.AddLine(rightBottomPt2, rightBottomCur, CommonLayer.gz3layer);
            block.AddBreakLineOne(rightNegtop + Vector3d.YAxis * block.style.BlockScale, rightNegDowm - Vector3d.YAxis * block.style.BlockScale, block.style.BlockScale);
            if (IsMidHL)
            {
                // x' = L − x mirrors about x = L/2; with L = 1200, rightTopCur at 2200 maps to
                // −1000, the same X as leftNegtop.
                Point3d leftTopCur = new Point3d(-rightTopCur.X + L, rightTopCur.Y, 0);
                Point3d leftTopbottom = new Point3d(-rightTopbottom.X + L, rightTopbottom.Y, 0);
                Point3d leftBottomPt1 = new Point3d(-rightBottomPt1.X + L, rightBottomPt1.Y, 0);
                Point3d leftBottomPt2 = new Point3d(-rightBottomPt2.X + L, rightBottomPt2.Y, 0);
                Point3d leftBottomCur = new Point3d(-rightBottomCur.X + L, rightBottomCur.Y, 0);

                block.AddLine(leftTopCur, leftTopbottom, CommonLayer.gz3layer);
                block.AddLine(leftTopbottom, leftBottomPt1, CommonLayer.gz3layer);
                block.AddLine(leftBottomPt1, leftBottomPt2, CommonLayer.gz3layer);
                block.AddLine(leftBottomPt2, leftBottomCur, CommonLayer.gz3layer);
                block.AddLine(lefttop, leftNegtop, CommonLayer.gz3layer);
                block.AddLine(leftBottom, leftNegDowm, CommonLayer.gz3layer);
                block.AddBreakLineOne(leftNegtop + Vector3d.YAxis * block.style.BlockScale, leftNegDowm - Vector3d.YAxis * block.style.BlockScale, block.style.BlockScale);
            }


            // Array.Sort reorders rowTendons by a copy of the depths, then Ydist is sorted
            // ascending the same way, so Ydist[i] and rowTendons[i] stay paired; this needs one
            // depth per tendon in tendons order.
            Curve[] rowTendons = tendons.ToArray();
            Array.Sort(Ydist.ToArray(), rowTendons);
            Ydist.Sort();
            // Centres the holes: with L = 1200, tdColumnCount = 3 and tdColumnDist = 300,
            // FirstDist is 150 and the holes sit at x = 150, 450, 750 and 1050.
            double FirstDist = (L - tdColumnCount * tdColumnDist) / 2;
            //绘制基本图形
            List<double> continueDist = new List<double>();
            List<Point3d> MaoGuPoints = new List<Point3d>();
            // Builds the top chain as FirstDist, then the gaps taken from the first row, then
            // FirstDist again, for example 150, 300, 300, 300, 150, which sums to L; with no rows
            // it is just FirstDist twice.
            continueDist.Add(FirstDist);
            for (int i = 0; i < Ydist.Count; i++)
            {
                double curColumnDist = FirstDist;
                // k runs up to tdColumnCount inclusive, giving one more hole than gaps.
                for (int k = 0; k <= tdColumnCount; k++)
                {
                    Point3d currPoint = new Point3d(lefttop.X + curColumnDist, lefttop.Y - Ydist[i], 0);
                    if (IsMaoGu)
                    {
                        block.AddCircle(currPoint, 100, CommonLayer.gslayer);
                        block.AddLine(currPoint - Vector3d.YAxis * 120 , currPoint + Vector3d.YAxis * 120 , CommonLayer.cenlayer);
                        block.AddLine(currPoint - Vector3d.XAxis * 120 , currPoint + Vector3d.XAxis * 120 , CommonLayer.cenlayer);
                        block.AddCenterSquare(currPoint, 230, 230, CommonLayer.gz3layer);
                    }
                    else
                    {
                        block.AddCircle(currPoint,70, CommonLayer.gslayer);
                        block.AddLine(currPoint - Vector3d.YAxis * 150, currPoint + Vector3d.YAxis * 150, CommonLayer.cenlayer);
                        block.AddLine(currPoint - Vector3d.XAxis * 150, currPoint + Vector3d.XAxis * 150, CommonLayer.cenlayer);
                    }
                    curColumnDist += tdColumnDist;
                    if (i == 0 && k != tdColumnCount)
                    {
                        continueDist.Add(tdColumnDist);
                    }
                    // curColumnDist has already advanced, so the point recorded is the row's
                    // second hole at FirstDist + tdColumnDist; the one point per row feeds the
                    // plate lines and the vertical chain.
                    if (k == 0)
                    {
                        MaoGuPoints.Add(new Point3d(lefttop.X + curColumnDist, lefttop.Y - Ydist[i], 0));
                    }
                }
            }
            if (IsMaoGu)
            {

                for (int i = 0; i < MaoGuPoints.Count; i++)
                {
                    // Row i is paired with rowTendons[i], the tendon its depth came from. CKH·cos
                    // of the start angle gives the offset of the plate lines above and below the row.
                    double angleXD = rowTendons[i].GetFirstDerivative(rowTendons[i].StartPoint).GetAngleTo(Vector3d.XAxis);
                    Point3d maogupt1 = new Point3d(lefttop.X, MaoGuPoints[i].Y + CKH * Math.Cos(angleXD), 0);
                    Point3d maogupt2 = new Point3d(lefttop.X, MaoGuPoints[i].Y - CKH * Math.Cos(angleXD), 0);
                    Point3d maogupt3 = new Point3d(maogupt1.X + L, maogupt1.Y, 0);
                    Point3d maogupt4 = new Point3d(maogupt2.X + L, maogupt2.Y, 0);
                    block.AddLine(maogupt1, maogupt3, CommonLayer.gz3layer);
                    block.AddLine(maogupt2, maogupt4, CommonLayer.gz3layer);

                }
            }

            Point3d dimHoriPos = new Point3d(lefttop.X, lefttop.Y + block.style.BlockScale, 0);
            continueDist.Add(FirstDist);
            block.AddDimContinueHori(dimHoriPos, block.style.DimFirstLayer, continueDist.ToArray());
            Point3d dimVertiPos = new Point3d(leftBottom.X - block.style.BlockScale, leftBottom.Y, 0);
            // The corners are added only after the plate loop, because inserting at index 0
            // earlier would shift MaoGuPoints[i] away from rowTendons[i]; the vertical chain then
            // runs from the top through each row to the bottom.
            MaoGuPoints.Insert(0, lefttop);
            MaoGuPoints.Add(leftBottom);
            block.AddDimToPointsVerti(dimVertiPos, -block.style.DimFirstLayer, MaoGuPoints);
            // The title is centred under the detail, 8 block-scale units below its bottom.
            Point3d titlePos = new Point3d(leftBottom.X + L / 2, leftBottom.Y - 8 * block.style.BlockScale, 0);
            block.AddTitle(titlePos, name);
        }

        /// <summary>
        /// Draws a bare slab outline symmetric about x = 0, where DrawDMx mirrors about x = L/2;
        /// the right inner outline is built as in DrawDMx and copied with X negated, and no holes
        /// or dimensions are drawn.
        /// </summary>
        internal void DrawDM(DatabaseToAcad block)
        {
            Point3d lefttop = new Point3d(0, 0, 0);
            Point3d leftBottom = new Point3d(0, -NormalSect.H, 0);
            Point3d rightTop = new Point3d(L, 0, 0);
            Point3d rightBottom = new Point3d(L, -NormalSect.H, 0);

            Point3d rightNegtop = new Point3d(rightTop.X + 1000, rightTop.Y, 0);
            Point3d rightNegDowm = new Point3d(rightBottom.X + 1000, rightBottom.Y, 0);
            // Negating X mirrors about x = 0, so with L = 1200 the top and bottom lines span −2200
            // to 2200.
            Point3d leftNegtop = new Point3d(-rightNegtop.X, rightNegtop.Y, 0);
            Point3d leftNegDowm = new Point3d(-rightNegDowm.X, rightNegDowm.Y, 0);

            Point3d rightTopCur = new Point3d(rightNegtop.X, rightNegtop.Y - Ht, 0);
            Point3d rightTopbottom = new Point3d(rightTop.X + conorX, rightTop.Y - Ht, 0);
            Point3d rightBottomPt1 = new Point3d(rightTop.X, rightTop.Y - Ht - conorX, 0);
            Point3d rightBottomPt2 = new Point3d(rightBottom.X, rightBottom.Y + Hb2, 0);
            Point3d rightBottomCur = new Point3d(rightNegDowm.X, rightNegDowm.Y + Hb2 - 50, 0);
            //绘制外框
            block.AddLine(leftNegtop, rightNegtop, CommonLayer.gz3layer);
            block.AddLine(leftNegDowm, rightNegDowm, CommonLayer.gz3layer);

            block.AddLine(rightTopCur, rightTopbottom, CommonLayer.gz3layer);
            block.AddLine(rightTopbottom, rightBottomPt1, CommonLayer.gz3layer);
            block.AddLine(rightBottomPt1, rightBottomPt2, CommonLayer.gz3layer);
            block.AddLine(rightBottomPt2, rightBottomCur, CommonLayer.gz3layer);



            block.AddLine(new Point3d(-rightTopCur.X, rightTopCur.Y, 0), new Point3d(-rightTopbottom.X, rightTopbottom.Y, 0), CommonLayer.gz3layer);
            block.AddLine(new Point3d(-rightTopCur.X, rightTopCur.Y, 0), new Point3d(-rightTopbottom.X, rightTopbottom.Y, 0), CommonLayer.gz3layer);
            block.AddLine(new Point3d(-rightTopbottom.X, rightTopbottom.Y, 0), new Point3d(-rightBottomPt1.X, rightBottomPt1.Y, 0), CommonLayer.gz3layer);
            block.AddLine(new Point3d(-rightBottomPt1.X, rightBottomPt1.Y, 0), new Point3d(-rightBottomPt2.X, rightBottomPt2.Y, 0), CommonLayer.gz3layer);
            block.AddLine(new Point3d(-rightBottomPt2.X, rightBottomPt2.Y, 0), new Point3d(-rightBottomCur.X, rightBottomCur.Y, 0), CommonLayer.gz3layer);

            // The break lines extend one BlockScale beyond the top and bottom at both ends.
            block.AddBreakLineOne(rightNegtop + Vector3d.YAxis * block.style.BlockScale, rightNegDowm - Vector3d.YAxis * block.style.BlockScale, block.style.BlockScale);
            block.AddBreakLineOne(leftNegtop + Vector3d.YAxis * block.style.BlockScale, leftNegDowm - Vector3d.YAxis * block.style.BlockScale, block.style.BlockScale);
            block.AddLine(lefttop, rightNegtop, CommonLayer.gz3layer);
        }





    }
}

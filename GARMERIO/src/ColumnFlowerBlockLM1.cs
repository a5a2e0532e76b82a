/*
 * Draws the elevation of a pier column whose cap flares out above the shaft. After normalising the
 * widths, Draw builds the cap and shaft outline in pt1 and the inner groove outline in pt2. It
 * then adds the top edges, a centre line, two small rectangles and the dimensions to the supplied
 * DatabaseToAcad. The flare sides are straight when isKuodaLineX is set and concave arcs of radius
 * dzRW otherwise. The two halves of the top can sit at different levels, joined by a vertical step
 * on the centre line.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
namespace GARMERIO
{
    /// <summary>
    /// Elevation of a pier column with a flared cap. Draw mutates dzX1 and dzRW when the arc radius
    /// or widths are degenerate, before it computes any point.
    /// </summary>
    class ColumnFlowerBlockLM1:BaseBlock
    {
        //横梁间距 
        internal double dzH = 7000;
        //两墩柱间距 
        internal double dzX = 2000;
        //牛腿高度 
        internal double dzH1 = 500;
        //悬臂高度 
        internal double dzH2 { get { return dzH1; } }
        //横梁宽度 
        internal double dzX1 = 3000;
        //横梁圆心间距
        internal double dzRW = 6000;
        //横梁弧线高度 
        internal double dzHarcW { get { return Math.Sqrt(dzRW * dzRW - (dzRW - (dzX1-dzX) * 0.5) * (dzRW - (dzX1 - dzX) * 0.5)); } }
        //肋间距 
        internal double dzRI = 0;
        //肋弧线高度 
        internal double dzHarcI { get { return Math.Sqrt(dzRI * dzRI - (dzRI - (dzX1 - dzX) * 0.5) * (dzRI - (dzX1 - dzX) * 0.5)); } }
        //是否有开槽 
        internal bool isOneColumnHaveCut = true;
        //开槽直径 
        internal double cutX2 = 450;
        //开槽内径 
        internal double cutX1 { get { return cutX2 - cutY * 2; } }
        //开槽高度 
        internal double cutXT = 750;
        //开槽壁厚 
        internal double cutY = 150;
        internal bool isKuodaLineY = true;
        //主柱中线连线高度 
        internal double dzHcx { get { return dzH - dzH1 - dzHarcW - zzH; } }
        //是否画横梁两端线条 
        internal bool isKuodaLineX = true;
        /// <summary>
        /// When set, Draw ends by calling block.RemoveDimLayer and then adding one horizontal
        /// dimension of zzX.
        /// </summary>
        internal bool IsDrawGeneral = false;
        //墩柱宽度 
        internal double zzX = 800;
        //墩柱深度 
        internal double zzD = 600;
        //墩柱高度 
        internal double zzH = 150;

        internal double OffsetToRoad = 0;
        /// <summary>
        /// These are the drops from the origin to the left and right tops; basept sits at the
        /// larger one, and the other side is raised by the difference.
        /// </summary>
        internal double subH1 = 1600;
        internal double subH2 = 1200;

        internal double drawScale = 1;
        public ColumnFlowerBlockLM1()
        {  }

        /// <summary>
        /// Shifts the inherited alignment point down by subH1 + dzH, which is 8600 with the
        /// defaults.
        /// </summary>
        public override Point3d GetAlignPoint()
        {
            Point3d pt = base.GetAlignPoint();
            return new Point3d(pt.X, pt.Y - subH1 - dzH, 0);
        }
        public override void Draw(DatabaseToAcad block)
        {
            base.Draw(block);
            // These corrections run before any point is computed, so the cap, the arcs and the
            // column all use the corrected widths. They also overwrite the fields.
            if (dzX1 < dzX)
                dzX1 = dzX;
            if (dzX1 == dzX)
                dzRW = 0;
            if (dzRW == 0)
                dzX1 = dzX;
            // dzHarcW is the rise of an arc of radius R that moves in by d = (dzX1 - dzX)/2, that
            // is sqrt(d(2R - d)). With the defaults (d = 500, R = 6000) it is about 2398, and it
            // is 0 when the widths are equal.
            double tempH = dzHarcW;
            double tempH1 = dzHcx;
            Point3d basept = new Point3d(0, -Math.Max(subH1, subH2), 0);//基点
            // At most one of these is non-zero, so pt1[0].Y is -subH1 and pt1[1].Y is -subH2. With
            // the defaults, basept.Y is -1600 and the right top is raised 400, to -1200.
            double tempSubH1 = subH1 > subH2 ? 0 : subH2 - subH1;
            double tempSubH2 = subH2 > subH1 ? 0 : subH1 - subH2;
            //横梁
            Point3d[] pt1 = new Point3d[10];
            pt1[0] = new Point3d(basept.X, basept.Y + tempSubH1, 0);
            pt1[1] = new Point3d(basept.X, basept.Y + tempSubH2, 0);
            pt1[2] = new Point3d(basept.X - dzX1 * 0.5, pt1[0].Y, 0);
            pt1[3] = new Point3d(basept.X + dzX1 * 0.5, pt1[1].Y, 0);
            // Subtracting the raise again keeps both cap bottoms level at basept.Y - dzH1.
            pt1[4] = new Point3d(pt1[2].X, pt1[2].Y - dzH1 - tempSubH1, 0);
            pt1[5] = new Point3d(pt1[3].X, pt1[3].Y - dzH1 - tempSubH2, 0);
            pt1[6] = new Point3d(basept.X - dzX * 0.5, basept.Y - dzH1 - dzHarcW, 0);
            pt1[7] = new Point3d(basept.X + dzX * 0.5, basept.Y - dzH1 - dzHarcW, 0);
            // The shaft ends at basept.Y - (dzH - zzH), because dzHcx is 7000 - 500 - 2398 - 150 ≈
            // 3952 with the defaults.
            pt1[8] = new Point3d(pt1[6].X, pt1[6].Y - dzHcx, 0);
            pt1[9] = new Point3d(pt1[7].X, pt1[7].Y - dzHcx, 0);
            block.AddLine(pt1[2], pt1[4], CommonLayer.gz1layer);
            block.AddLine(pt1[3], pt1[5], CommonLayer.gz1layer);
            block.AddLine(pt1[6], pt1[8], CommonLayer.gz1layer);
            block.AddLine(pt1[7], pt1[9], CommonLayer.gz1layer);
            if (isKuodaLineX)
            {
                block.AddLine(pt1[4], pt1[6], CommonLayer.gz1layer);
                block.AddLine(pt1[5], pt1[7], CommonLayer.gz1layer);
            }
            else
            {
                if (dzRW != 0)
                {
                    // The centre lies dzRW left of pt1[6]. Angle 0 is pt1[6] itself, and at
                    // asin(dzHarcW/dzRW) the arc reaches pt1[4], which is dzHarcW higher and d
                    // further left. The right arc mirrors this.
                    Arc arcX1 = new Arc(new Point3d(pt1[6].X - dzRW, pt1[6].Y, 0), dzRW, 0, Math.Asin(dzHarcW / dzRW));
                    Arc arcX2 = new Arc(new Point3d(pt1[7].X + dzRW, pt1[7].Y, 0), dzRW, Math.PI - Math.Asin(dzHarcW / dzRW), Math.PI);
                    block.AddCurve(arcX1, CommonLayer.gz1layer);
                    block.AddCurve(arcX2, CommonLayer.gz1layer);
                    block.AddTextDim(arcX2.GetPointAtDist(arcX2.Length * 0.5), string.Format("R={0}", dzRW));
                }
            }

            if (dzRW == 0)
            {
                tempH = 0;
                tempH1 = dzH - dzH1;
            }


            //墩柱
       
            double tempR2 = dzX1 == dzX ? cutX1 : cutX2;
            // dzH2 returns dzH1, so tempH3 is just the flare rise.
            double tempH3 = dzHarcW + (dzH1-dzH2);
            double tempR1 = cutX1;
            double tempR3 = tempR2;
 
           

          
         
            Point3d[] pt2 = new Point3d[9];
            pt2[0] = new Point3d(basept.X, basept.Y, 0);
            pt2[1] = new Point3d(basept.X - tempR3*0.5, basept.Y + tempSubH1, 0);
            pt2[2] = new Point3d(basept.X + tempR3 * 0.5, basept.Y + tempSubH2, 0);
            pt2[3] = new Point3d(pt2[1].X, basept.Y - dzH2, 0);
            pt2[4] = new Point3d(pt2[2].X, basept.Y - dzH2, 0);
            pt2[5] = new Point3d(basept.X - tempR1 * 0.5, pt2[1].Y - dzH2 - tempH3, 0);
            pt2[6] = new Point3d(basept.X + tempR1 * 0.5, pt2[1].Y - dzH2 - tempH3, 0);
            pt2[7] = new Point3d(pt2[5].X, pt1[8].Y, 0);
            pt2[8] = new Point3d(pt2[6].X, pt1[9].Y, 0);
            block.AddLine(pt2[1], pt2[3], CommonLayer.gz1layer);
            block.AddLine(pt2[2], pt2[4], CommonLayer.gz1layer);
            block.AddLine(pt2[5], pt2[7], CommonLayer.gz1layer);
            block.AddLine(pt2[6], pt2[8], CommonLayer.gz1layer);
            Polyline pl = new Polyline();
            Polyline pl2 = new Polyline();
            pl.AddVertexAt(0, new Point2d(pt2[1].X, pt2[1].Y), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(pt2[3].X, pt2[3].Y), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(pt2[5].X, pt2[5].Y), 0, 0, 0);
            pl.AddVertexAt(3, new Point2d(pt2[7].X, pt2[7].Y), 0, 0, 0);
            pl2.AddVertexAt(0, new Point2d(pt2[2].X, pt2[2].Y), 0, 0, 0);
            pl2.AddVertexAt(1, new Point2d(pt2[4].X, pt2[4].Y), 0, 0, 0);
            pl2.AddVertexAt(2, new Point2d(pt2[6].X, pt2[6].Y), 0, 0, 0);
            pl2.AddVertexAt(3, new Point2d(pt2[8].X, pt2[8].Y), 0, 0, 0);
            // A dzRI under 1 in magnitude, including the default 0, draws the groove transition
            // straight. Otherwise AcadAssist.GetArc2PR builds arcs between the same points, with
            // the boolean flipped for the mirrored side.
            if (Math.Abs(dzRI) < 1)
            {
                block.AddLine(pt2[3], pt2[5], CommonLayer.gz1layer);
                block.AddLine(pt2[4], pt2[6], CommonLayer.gz1layer);
            }
            else
            {
                Polyline arcC = AcadAssist.GetArc2PR(pt2[3], pt2[5], dzRI, false);
                Polyline arcC2 = AcadAssist.GetArc2PR(pt2[4], pt2[6], dzRI, true);
          
                block.AddCurve(arcC, CommonLayer.gz1layer);
                block.AddCurve(arcC2, CommonLayer.gz1layer);
                block.AddTextDim(arcC2.GetPointAtDist(arcC2.Length * 0.5), string.Format("R={0}", dzRI));
                pl.SetBulgeAt(1, arcC.GetBulgeAt(0));
                pl2.SetBulgeAt(1, arcC2.GetBulgeAt(0));
            }



            // The top edge runs from the left corner to the centre, along the step between -subH1
            // and -subH2, and out to the right corner.
            block.AddLine(pt1[2], pt1[0], CommonLayer.gz1layer);
            block.AddLine(pt1[0], pt1[1], CommonLayer.gz1layer);
            block.AddLine(pt1[1], pt1[3], CommonLayer.gz1layer);
            // The centre line extends 2·zzH + 1 (301 with the defaults) below the shaft bottom.
            block.AddLine(basept, new Point3d(basept.X, basept.Y - zzH - dzH - 1, 0), CommonLayer.cenlayer);
            block.AddRectangleWithDirect(pt1[0], pt1[2], new Point3d(pt1[0].X - zzX, pt1[0].Y, 0), zzD, zzH, CommonLayer.gz1layer);
            block.AddRectangleWithDirect(pt1[3], pt1[1], new Point3d(pt1[1].X + zzX, pt1[1].Y, 0), zzD, zzH, CommonLayer.gz1layer);



            Point3d pta = new Point3d(pt1[2].X, Math.Max(pt1[2].Y, pt1[3].Y) + block.style.DimOffset, 0);
            // The chain sums to dzX1: with the defaults, 700 + 800 + 800 + 700 = 3000.
            block.AddDimContinueHori(pta, block.style.DimFirstLayer, dzX1 * 0.5 - zzX, zzX, zzX, dzX1 * 0.5 - zzX);
            block.AddDimContinueHori(pta, block.style.DimSecondLayer, dzX1);

            // With a flare, the first layer starts dzHcx above the shaft bottom and chains 2398
            // and 500. The second layer gives the full 7000 - 150 = 6850.
            Point3d ptb = new Point3d(pt1[2].X - block.style.DimOffset, pt1[8].Y, 0);
            if (dzRW == 0)
            {
                block.AddDimContinueVertiDU(ptb, block.style.DimFirstLayer, dzH - zzH);
            }
            else
            {
                block.AddDimContinueVertiDU(new Point3d(ptb.X,ptb.Y+ tempH1,0), 
                    block.style.DimFirstLayer,tempH,dzH1);
                block.AddDimContinueVertiDU(ptb, block.style.DimSecondLayer,dzH-zzH);
            }


            if (IsDrawGeneral)
            {
                block.RemoveDimLayer();
                block.AddDimContinueHori(pta, -block.style.DimFirstLayer, zzX);
            }
        }
    }
}

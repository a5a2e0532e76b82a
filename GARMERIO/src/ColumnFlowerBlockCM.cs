/*
 * Draws the side elevation of a column-top block. The outline narrows from a top width dzY1 to a
 * shaft width dzY, either through straight tapers or through two arcs of radius dzRY, and can
 * include a cap outline, top rectangles and dimensions. Draw reads the fields, builds ten outline
 * points below an origin p1, and sends lines, arcs and dimensions to the DatabaseToAcad target.
 * Draw also overwrites dzY1 and dzRY when the top is not wider than the shaft, so those fields
 * change after a call. GetAlignPoint places the block by the point subH1 plus dzH below the
 * reference.
 */
using System;
using System.Linq;
using CalveFen;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;


namespace GARMERIO
{
    class ColumnFlowerBlockCM:BaseBlock
    {
        public ColumnFlowerBlockCM()
        {
        }


        //梅花构件的放坡高度
        internal double dzHarcy//圆弧高度
        {
            // Rise of an arc of radius dzRY whose horizontal run is half the width difference.
            // With dzRY 1000, dzY1 2000 and dzY 1500, the run is 250 and the rise is sqrt(1000² −
            // 750²) ≈ 661.4. With dzRY 0 and unequal widths the root argument is negative, so Draw
            // uses its own height in that case.
            get { return Math.Sqrt(dzRY * dzRY - (dzRY - (dzY1 - dzY) * 0.5) * (dzRY - (dzY1 - dzY) * 0.5)); }
        }
        internal double dzHcy//直坡段高度
        {
            // Draw computes the same value locally as Hcy when an arc is present.
            get { return dzH - dzH1 - dzHarcy - zzH; }
        }
        internal void SetHsub(double Hsub1, double Hsub2)
        {
            subH1 = Hsub1;
            subH2 = Hsub2;
        }
        #region 对外接口
        internal Point3d GetDownCenterPoint()
        {
            // Only subH1 counts here, not subH2; X is always 0.
            return new Point3d(0, -subH1 - dzH, 0);
        }

        #endregion
        #region 画块
        public override Point3d GetAlignPoint()
        {
            Point3d refPoint = base.GetAlignPoint();
            Point3d downcenter = GetDownCenterPoint();
            return new Point3d(refPoint.X + downcenter.X, refPoint.Y + downcenter.Y, 0);
        }
        public override void Draw(DatabaseToAcad block)
        {
            double Hsub1 = subH1;
            double Hsub2 = subH2;
            // These assignments write the fields, so a narrower top stays set to the shaft width
            // and the arc is dropped for later calls too.
            if (dzY1 < dzY)
            {
                dzY1 = dzY;
                dzRY = 0;
            }
            if (dzY1 == dzY)
            {
                dzRY = 0;
            }
            // With no arc, a fixed transition height of 2000 is used. With the defaults (dzH 7000,
            // dzH1 500, zzH 150) this gives Hcy = 7000 − 500 − 2000 − 150 = 4350.
            double ArcH = dzRY == 0 ? 2000 : dzHarcy;
            double Hcy = dzH - dzH1 - ArcH - zzH;
           
            

            // p1 sits below the larger side height. With subH1 1600, subH2 1200 and scale 1 it is
            // at Y = −1750.
            Point3d p1 = new Point3d(0, -Math.Max(Hsub1, Hsub2)*drawScale - zzH*drawScale, 0);
            // At most one delta is non-zero. The defaults give deltaH1 0 and deltaH2 400, so
            // list[1] on the right sits 400 above list[0].
            double deltaH1 = Hsub1 > Hsub2 ? 0 : Hsub2 - Hsub1;
            double deltaH2 = Hsub2 > Hsub1 ? 0 : Hsub1 - Hsub2;

            Point3d[] list = new Point3d[10];
            list[0] = new Point3d(p1.X, p1.Y + deltaH1 * drawScale, 0);
            list[1] = new Point3d(p1.X, p1.Y + deltaH2 * drawScale, 0);
            list[2] = new Point3d(p1.X - dzY1 * drawScale * 0.5, list[0].Y, 0);
            list[3] = new Point3d(p1.X + dzY1 * drawScale * 0.5, list[1].Y, 0);
            // Each side drops by dzH1 plus its own delta, which brings points 4 and 5 to the same
            // level p1.Y − dzH1.
            list[4] = new Point3d(list[2].X, list[2].Y - (dzH1 + deltaH1) * drawScale, 0);
            list[5] = new Point3d(list[3].X, list[3].Y - (dzH1 + deltaH2) * drawScale, 0);
            // Points 6 and 7 are the shaft corners at ±dzY/2, ArcH below that level; points 8 and
            // 9 lie Hcy lower.
            list[6] = new Point3d(p1.X - dzY * drawScale * 0.5, p1.Y - dzH1 * drawScale - ArcH * drawScale, 0);
            list[7] = new Point3d(p1.X + dzY * drawScale * 0.5, p1.Y - dzH1 * drawScale - ArcH * drawScale, 0);
            list[8] = new Point3d(list[6].X, list[6].Y - Hcy * drawScale, 0);
            list[9] = new Point3d(list[7].X, list[7].Y - Hcy * drawScale, 0);
            if (dzRY == 0)
            {
                block.AddLine(list[4], list[6], CommonLayer.gz1layer);
                block.AddLine(list[5], list[7], CommonLayer.gz1layer);
            }
            else
            {
                // Angles are in radians. The centre lies dzRY left of point 6, so angle 0 starts
                // at point 6 and the sweep rises by ArcH. Its run R − sqrt(R² − ArcH²) equals
                // (dzY1 − dzY)/2 by the dzHarcy formula, which lands it on point 4. The right arc
                // mirrors this about point 7.
                Arc LeftArc = new Arc(new Point3d(list[6].X - dzRY, list[6].Y, 0), dzRY, 0, Math.Asin(ArcH / dzRY));
                Arc RightArc = new Arc(new Point3d(list[7].X + dzRY, list[7].Y, 0), dzRY, Math.PI - Math.Asin(ArcH / dzRY), Math.PI);

                block.AddCurve(LeftArc, CommonLayer.gz1layer);
                block.AddCurve(RightArc, CommonLayer.gz1layer);
                block.AddTextDim(RightArc.GetPointAtDist(RightArc.Length * 0.5), string.Format("R={0}", dzRY), 4);
            }
            //直坡段
            block.AddLine(list[2], list[0], CommonLayer.gz1layer);
            block.AddLine(list[0], list[1], CommonLayer.gz1layer);
            block.AddLine(list[1], list[3], CommonLayer.gz1layer);
            block.AddLine(list[2], list[4], CommonLayer.gz1layer);
            block.AddLine(list[3], list[5], CommonLayer.gz1layer);
            //1-2
            block.AddLine(list[6], list[8], CommonLayer.gz1layer);
            block.AddLine(list[7], list[9], CommonLayer.gz1layer);


            if (isHaveTopXL)//绘制顶帽
            {
                // Cap lines are centred on list[1].X, which equals p1.X. Horizontal lines lie
                // xlH1, xlH1+xlH2 and xlH1+xlH3 below list[1], with sides from the first line to
                // the last.
                Point3d t1 = new Point3d(list[1].X - xlW * 0.5, list[1].Y - xlH1, 0);
                Point3d t2 = new Point3d(list[1].X + xlW * 0.5, list[1].Y - xlH1, 0);
                Point3d t3 = new Point3d(list[1].X - xlW * 0.5, list[1].Y - xlH1 - xlH2, 0);
                Point3d t4 = new Point3d(list[1].X + xlW * 0.5, list[1].Y - xlH1 - xlH2, 0);
                Point3d t5 = new Point3d(list[1].X - xlW * 0.5, list[1].Y - xlH1 - xlH3, 0);
                Point3d t6 = new Point3d(list[1].X + xlW * 0.5, list[1].Y - xlH1 - xlH3, 0);

                block.AddLine(t1, t2, CommonLayer.gz4layer);
                block.AddLine(t3, t4, CommonLayer.gz4layer);
                block.AddLine(t5, t6, CommonLayer.gz4layer);
                block.AddLine(t1, t5, CommonLayer.gz4layer);
                block.AddLine(t2, t6, CommonLayer.gz4layer);
            }
            if (IsDrawGeneral)
            {
                // General drawings dimension only the shaft width dzY, starting at point 8.
                block.RemoveDimLayer();
                Point3d spoint = list[8];
                block.AddDimContinueHori(spoint, 0.5 * block.style.DimFirstLayer, dzY);
            }
            else
            {
                block.AddLine(p1, new Point3d(p1.X, p1.Y - zzH*drawScale - dzH*drawScale - 1*drawScale, 0), CommonLayer.cenlayer);

                block.AddRectangleWithDirect(list[0], list[2], new Point3d(list[0].X - zzY, list[0].Y, 0), zzD, zzH, CommonLayer.gz1layer);
                block.AddRectangleWithDirect(list[3], list[1], new Point3d(list[1].X + zzY, list[1].Y, 0), zzD, zzH, CommonLayer.gz1layer);
                Point3d tp1 = new Point3d(list[2].X, Math.Max(list[2].Y, list[3].Y) + block.style.DimOffset, 0);
                // The four pieces sum to dzY1; with dzY1 2000 and zzY 500 each is 500. The second
                // layer repeats the total, and tp1 sits DimOffset above the higher top corner.
                block.AddDimContinueHori(tp1, block.style.DimFirstLayer, new double[] { dzY1 * 0.5 - zzY, zzY, zzY, dzY1 * 0.5 - zzY });
                block.AddDimContinueHori(tp1, block.style.DimSecondLayer, dzY1);

                Point3d tp2 = new Point3d(list[2].X - block.style.DimOffset, list[8].Y, 0);
                // Vertical dimensions start at the shaft-bottom level. With an arc, the chain ArcH
                // then dzH1 begins Hcy above that level, and the second layer gives the overall
                // dzH − zzH.
                if (dzRY == 0)
                    block.AddDimContinueVertiDU(tp2, block.style.DimFirstLayer, dzH - zzH);
                else
                {
                    block.AddDimContinueVertiDU(new Point3d(tp2.X, tp2.Y + Hcy, 0), block.style.DimFirstLayer, new double[] { ArcH, dzH1 });
                    block.AddDimContinueVertiDU(tp2, block.style.DimSecondLayer, dzH - zzH);
                }
            }
        }
        #endregion

        #region 数字
        internal double dzRY;

        internal double dzH = 7000;
        internal double dzY = 1500;
        internal double dzH1 = 500;
        internal double dzY1 = 2000;

        internal bool isHaveTopXL;
        internal double xlH1 = 400;
        internal double xlH2 = 1300;
        internal double xlH3 = 1500;
        internal double xlW = 1300;

        internal bool isKuodaLineY = true;
        
        #endregion

        #region 数据
        internal double zzY=500;
        internal double zzD=600;
        internal double zzH=150;

        /// <summary>
        /// Draw raises the left top corner by subH2 − subH1 when positive, and the right corner by
        /// subH1 − subH2 when positive.
        /// </summary>
        internal double subH1 = 1600;
        internal double subH2 = 1200;


        internal double drawScale = 1;//绘制的缩放比例

        internal double OffsetToRoad;

        internal bool IsDrawGeneral;
        #endregion

    }
}

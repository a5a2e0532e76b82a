/*
 * Draws an elevation of a column whose outer and inner outlines widen toward the top through
 * circular flares, with pads on top, horizontal lines cut across the inner outline, a centre line
 * and dimensions. Derived properties turn widths, heights and radii into flare rises and straight
 * lengths. Draw builds two point sets, p for the outer outline and pp for the inner one, both hung
 * from a top centre tP0 below the origin. The inner edges are also copied into undrawn polylines
 * carrying the arc bulges, so horizontal lines can be intersected with the curved outline.
 * GetAlignPoint moves the base point down by subH1 + dzH.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using CalveFen;

namespace GARMERIO
{
    class ColumnFlowerBlockLM2 : BaseBlock
    {
        #region 变量
        internal double dzH = 7000;     //墩柱高
        internal double dzHtw = 500;    //台帽高（墩柱倒梯台高度）
        internal double dzHti = 200;    //墩柱倒梯台高

        internal double ColumnWX = 1200;    //墩柱外侧肢w
        internal double ColumnWI = 2200;    //墩柱内侧肢w
        internal double ColumnWTopX = 1500; //墩柱外侧肢上端
        internal double ColumnWTopI = 2500; //墩柱内侧肢上端

        /// <summary>
        /// Flare radii for the outer and inner outlines; a zero radius drops the arc rise from the
        /// straight-length properties.
        /// </summary>
        internal double dzRXW = 6000;   //半径外
        internal double dzRXI = 8000;   //半径内
        internal bool isKuodaLineW;  //是否外侧线
        internal bool isKuodaLineI = false;  //是否内侧线
        internal bool isHaveTopXL;   //是否绘制系梁帽梁下，通墩梁
        internal bool IsDrawGeneral;
        internal double OffsetToRoad;
        internal double xlH1 = 400;    //帽梁底部至系梁顶
        internal double xlH2 = 1300;   //帽梁底系梁顶向下H1
        internal double xlH3 = 1500;   //帽梁底部系梁顶向下H2
        internal double xlW = 1300;    //系梁宽
        internal double zzX = 800;    //抗震垫石距桥墩中心线距离
        internal double zzD = 600;    //垫石宽度
        internal double zzH = 150;     //垫石高

        internal double subH1 = 1600;   //帽梁截面高
        internal double subH2 = 1200;   //系梁高度
        /// <summary>
        /// The outer width is the inner width plus an outer leg on each side: defaults give 2200 +
        /// 2·1200 = 4600 at the shaft and 2500 + 2·1500 = 5500 at the top.
        /// </summary>
        internal double ColumnWO { get { return ColumnWI + ColumnWX * 2; } }      //墩柱外侧肢o
        internal double ColumnWTopO { get { return ColumnWTopI + ColumnWTopX * 2; } }      //墩柱外侧肢上端

        internal double dzXW { get { return ColumnWO; } }  //系梁外
        internal double dzXTW { get { return ColumnWTopO; } }  //系梁上外侧

        /// <summary>
        /// Rise of a circular flare of radius R that moves outward by d, half the width growth:
        /// sqrt(R² − (R − d)²). Outer defaults d = 450 and R = 6000 give about 2280; inner defaults
        /// d = 150 and R = 8000 give about 1542.
        /// </summary>
        internal double dzHarcW { get { return Math.Sqrt(dzRXW * dzRXW - (dzRXW - (ColumnWTopO - ColumnWO) * 0.5) * (dzRXW - (ColumnWTopO - ColumnWO) * 0.5)); } } //系梁外侧
        internal double dzHarcI { get { return Math.Sqrt(dzRXI * dzRXI - (dzRXI - (ColumnWTopI - ColumnWI) * 0.5) * (dzRXI - (ColumnWTopI - ColumnWI) * 0.5)); } } //系梁内侧
        /// <summary>
        /// Straight shaft length below the flare: total height minus cap, arc and pad heights.
        /// Defaults give 7000 − 500 − 1333 − 150 ≈ 5017; with radius 0 the arc height is left out.
        /// </summary>
        internal double dzHcW { get { return dzRXW != 0 ? dzH - dzHtw - dzHarcW - zzH : dzH - dzHtw - zzH; } } //直段外侧
        /// <summary>
        /// Inner straight length. Unlike dzHcW, it is 0 when the inner radius is 0; defaults give
        /// 7000 − 500 − 1542 − 150 ≈ 4808.
        /// </summary>
        internal double dzHcI { get { return dzRXI != 0 ? dzH - dzHtw - dzHarcI - zzH : 0; } } //直段内侧

        /// <summary>
        /// Multiplies drawn coordinates only; dimension values are passed unscaled.
        /// </summary>
        internal double drawScale = 1;
        #endregion
        public ColumnFlowerBlockLM2() { }
        /// <summary>
        /// 获取底部插入点
        /// </summary>
        /// <returns></returns>
        public override Autodesk.AutoCAD.Geometry.Point3d GetAlignPoint()
        {
            Point3d p = base.GetAlignPoint();
            return new Point3d(p.X, p.Y - subH1 - dzH, 0);
        }
        public override void Draw(DatabaseToAcad block)
        {
            #region 变量
            double columnWO = this.ColumnWO, columnWTopO = this.ColumnWTopO;
            #endregion
            // Local copies leave the fields untouched. A top narrower than the shaft is widened to
            // the shaft width, and equal widths set the local radius to 0. Unless isKuodaLineW is
            // set, that draws no outer flare and gives a single vertical dimension.
            double rXW = dzRXW;
            if (columnWTopO < columnWO) columnWTopO = columnWO;
            if (columnWTopO == columnWO) rXW = 0;

            if (rXW == 0) columnWTopO = columnWO;

            double lzX = zzX;

            // Both heights are subH1, so h1 and h2 are 0 and both tops sit at one level. tP0 is
            // the top centre, subH1 + zzH below the origin (1750 with defaults before scaling).
            double tH1 = subH1, tH2 = subH1;
            Point3d tP0 = new Point3d(0, -Math.Max(tH1, tH2) * drawScale - zzH * drawScale, 0);

            double h1 = tH1 > tH2 ? 0 : tH2 - tH1;
            double h2 = tH2 > tH1 ? 0 : tH1 - tH2;

            #region 点的计算
            Point3d[] p = new Point3d[10];
            p[0] = new Point3d(tP0.X, tP0.Y + h1, 0);
            p[1] = new Point3d(tP0.X, tP0.Y + h2, 0);
            // Outer corners: p[2] and p[3] at the top, p[4] and p[5] dzHtw lower, p[6] and p[7] at
            // shaft width after the flare rise, and p[8] and p[9] at the foot after the straight
            // length.
            p[2] = new Point3d(tP0.X - columnWTopO * drawScale * 0.5, p[0].Y, 0);
            p[3] = new Point3d(tP0.X + columnWTopO * drawScale * 0.5, p[1].Y, 0);
            p[4] = new Point3d(p[2].X, p[2].Y - (dzHtw + h1) * drawScale, 0);
            p[5] = new Point3d(p[3].X, p[3].Y - (dzHtw + h2) * drawScale, 0);
            p[6] = new Point3d(tP0.X - columnWO * drawScale * 0.5, tP0.Y - dzHtw * drawScale - dzHarcW * drawScale, 0);
            p[7] = new Point3d(tP0.X + columnWO * drawScale * 0.5, tP0.Y - dzHtw * drawScale - dzHarcW * drawScale, 0);
            p[8] = new Point3d(p[6].X, p[6].Y - dzHcW * drawScale, 0);
            p[9] = new Point3d(p[7].X, p[7].Y - dzHcW * drawScale, 0);

            #endregion
            //绘制外侧部分
            block.AddLine(p[2], p[4], CommonLayer.gz1layer);
            block.AddLine(p[3], p[5], CommonLayer.gz1layer);
            block.AddLine(p[6], p[8], CommonLayer.gz1layer);
            block.AddLine(p[7], p[9], CommonLayer.gz1layer);
            //绘制不包含柱头处的线
            if (isKuodaLineW)
            {
                block.AddLine(p[4], p[6], CommonLayer.gz1layer);
                block.AddLine(p[5], p[7], CommonLayer.gz1layer);
            }
            else
            {
                if (rXW != 0)
                {
                    // The arc centre lies R outside the shaft corner, so angle 0 is p[6]. At
                    // asin(rise/R) the point is the rise higher and d further out, landing on
                    // p[4]: 2280 up and 450 out with defaults. The second arc mirrors this between
                    // π minus that angle and π.
                    Arc arc1 = new Arc(new Point3d(p[6].X - dzRXW, p[6].Y, 0), dzRXW, 0, Math.Asin(dzHarcW / dzRXW));
                    Arc arc2 = new Arc(new Point3d(p[7].X + dzRXW, p[7].Y, 0), dzRXW, Math.PI - Math.Asin(dzHarcW / dzRXW), Math.PI);
                    block.AddCurve(arc1, CommonLayer.gz1layer);
                    block.AddCurve(arc2, CommonLayer.gz1layer);
                    block.AddTextDim(arc2.GetPointAtDist(arc2.Length * 0.5), String.Format("R={0}", dzRXW), 4);
                }
            }

            //绘制内侧部分
            double columnWI = this.ColumnWI;
            double columnWTopI = this.ColumnWTopI;
            #region 点的计算
            // Inner corners: pp[3] and pp[4] dzHti below the top, pp[5] and pp[6] at inner shaft
            // width after the inner rise, and pp[7] and pp[8] level with the outer foot.
            Point3d[] pp = new Point3d[9];
            pp[0] = new Point3d(tP0.X, tP0.Y, 0);
            pp[1] = new Point3d(tP0.X - columnWTopI * drawScale * 0.5, tP0.Y + h1 * drawScale, 0);
            pp[2] = new Point3d(tP0.X + columnWTopI * drawScale * 0.5, tP0.Y + h2 * drawScale, 0);
            pp[3] = new Point3d(pp[1].X, tP0.Y - dzHti * drawScale, 0);
            pp[4] = new Point3d(pp[2].X, tP0.Y - dzHti * drawScale, 0);
            pp[5] = new Point3d(tP0.X - columnWI * drawScale * 0.5, pp[1].Y - dzHti * drawScale - dzHarcI * drawScale, 0);
            pp[6] = new Point3d(tP0.X + columnWI * drawScale * 0.5, pp[1].Y - dzHti * drawScale - dzHarcI * drawScale, 0);
            pp[7] = new Point3d(pp[5].X, p[8].Y, 0);
            pp[8] = new Point3d(pp[6].X, p[9].Y, 0);
            #endregion
            //绘制线
            block.AddLine(pp[1], pp[3], CommonLayer.gz1layer);
            block.AddLine(pp[2], pp[4], CommonLayer.gz1layer);
            block.AddLine(pp[5], pp[7], CommonLayer.gz1layer);
            block.AddLine(pp[6], pp[8], CommonLayer.gz1layer);
            // These polylines trace the inner edges only to be intersected with the horizontal
            // lines below; they are never added to the block.
            Polyline pl1 = new Polyline(), pl2 = new Polyline();
            pl1.AddVertexAt(0, new Point2d(pp[1].X, pp[1].Y), 0, 0, 0);
            pl1.AddVertexAt(1, new Point2d(pp[3].X, pp[3].Y), 0, 0, 0);
            pl1.AddVertexAt(2, new Point2d(pp[5].X, pp[5].Y), 0, 0, 0);
            pl1.AddVertexAt(3, new Point2d(pp[7].X, pp[7].Y), 0, 0, 0);

            pl2.AddVertexAt(0, new Point2d(pp[2].X, pp[2].Y), 0, 0, 0);
            pl2.AddVertexAt(1, new Point2d(pp[4].X, pp[4].Y), 0, 0, 0);
            pl2.AddVertexAt(2, new Point2d(pp[6].X, pp[6].Y), 0, 0, 0);
            pl2.AddVertexAt(3, new Point2d(pp[8].X, pp[8].Y), 0, 0, 0);

            Polyline arcL1 = AcadAssist.GetArc2PR(pp[3], pp[5], dzRXI, false);
            Polyline arcL2 = AcadAssist.GetArc2PR(pp[4], pp[6], dzRXI, true);
            block.AddCurve(arcL1, CommonLayer.gz1layer);
            block.AddCurve(arcL2, CommonLayer.gz1layer);
            block.AddTextDim(arcL2.GetPointAtDist(arcL2.Length * 0.5), String.Format("R={0}", dzRXI), 4);

            // Copying the arc bulge into the flare segment makes intersections follow the curve
            // rather than the chord from pp[3] to pp[5].
            pl1.SetBulgeAt(1, arcL1.GetBulgeAt(0));
            pl2.SetBulgeAt(1, arcL2.GetBulgeAt(0));
            //绘制系梁停车线
            Xline xLine = new Xline(), xLine1 = new Xline(), xLine2 = new Xline();
            // Horizontal construction lines at xlH1, xlH1 + xlH2 and xlH1 + xlH3 below the top
            // (400, 1700 and 1900 with defaults).
            xLine.BasePoint = new Point3d(0, p[1].Y - xlH1, 0);
            xLine1.BasePoint = new Point3d(0, p[1].Y - xlH1 - xlH2, 0);
            xLine2.BasePoint = new Point3d(0, p[1].Y - xlH1 - xlH3, 0);
            xLine.UnitDir = Vector3d.XAxis;
            xLine1.UnitDir = Vector3d.XAxis;
            xLine2.UnitDir = Vector3d.XAxis;

            Point3d xlpt1 = AcadAssist.GetIntersectionPoint(xLine, pl1);
            Point3d xlpt2 = AcadAssist.GetIntersectionPoint(xLine, pl2);
            Point3d xlpt3 = AcadAssist.GetIntersectionPoint(xLine1, pl1);
            Point3d xlpt4 = AcadAssist.GetIntersectionPoint(xLine1, pl2);
            Point3d xlpt5 = AcadAssist.GetIntersectionPoint(xLine2, pl1);
            Point3d xlpt6 = AcadAssist.GetIntersectionPoint(xLine2, pl2);
            Point3d xlmidPt = AcadAssist.Mid(xlpt3, xlpt4);

            //梁底部的折线
            double budge = (xlH3 - xlH2) / (xlpt5.DistanceTo(xlpt6) * 0.5);
            Polyline plw = AcadAssist.GetArc2PBudge(xlpt5, xlpt6, -budge, true);

            //根据需要绘制下侧面
            block.AddLine(xlpt1, xlpt2, CommonLayer.gz4layer);
            block.AddCurve(plw, CommonLayer.gz4layer);

            //绘制外侧线
            block.AddLine(p[2], pp[1], CommonLayer.gz1layer);
            // Together with the line before it, links each outer top corner to the inner top
            // corner; with h1 and h2 at 0 both are horizontal.
            block.AddLine(p[3], pp[2], CommonLayer.gz1layer);

            //绘制中线
            block.AddLine(tP0, new Point3d(tP0.X, tP0.Y - zzH * drawScale - dzH * drawScale - 1 * drawScale, 0), CommonLayer.cenlayer);

            //左右侧垫石
            block.AddRectangleWithDirect(p[0], p[2], new Point3d(p[0].X - lzX, p[0].Y, 0), zzD, zzH, CommonLayer.gz1layer);
            // Right-hand pad, mirroring the left one just above: lzX from the centre on the top
            // level, zzD wide and zzH high.
            block.AddRectangleWithDirect(p[3], p[1], new Point3d(p[1].X + lzX, p[1].Y, 0), zzD, zzH, CommonLayer.gz1layer);

            #region 标注外侧线

            Point3d dimpt = new Point3d(p[2].X, Math.Max(p[2].Y, p[3].Y) + block.style.DimOffset, 0);
            // The chain sums to the full top width: with defaults 1950 + 800 + 800 + 1950 = 5500,
            // which the second layer repeats as one overall dimension.
            block.AddDimContinueHori(dimpt, block.style.DimFirstLayer,
                columnWTopO * 0.5 - lzX, lzX, lzX, columnWTopO * 0.5 - lzX);
            block.AddDimContinueHori(dimpt, block.style.DimSecondLayer, columnWTopO);

            Point3d Vpt = new Point3d(p[2].X - block.style.DimOffset, p[8].Y, 0);
            // Without a flare, only the total dzH − zzH is dimensioned. Otherwise the flare rise
            // and cap height are chained from the top of the straight length, with the total on
            // the second layer.
            if (rXW == 0)
            {

                block.AddDimContinueVertiDU(Vpt, block.style.DimFirstLayer,
                    dzH - zzH);
            }
            else
            {
                block.AddDimContinueVertiDU(new Point3d(Vpt.X, Vpt.Y + dzHcW, 0), block.style.DimFirstLayer,
                    dzHarcW, dzHtw);
                block.AddDimContinueVertiDU(Vpt, block.style.DimSecondLayer,
                    dzH - zzH);
            }
            #endregion

            // RemoveDimLayer is called, and the overall top width is added again with the
            // first-layer offset negated.
            if (IsDrawGeneral)
            {
                block.RemoveDimLayer();
                block.AddDimContinueHori(dimpt, -block.style.DimFirstLayer, columnWTopO);
            }

            return;
        }

    }
}

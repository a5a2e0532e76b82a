/*
 * Draws the front elevation of a row of columns: one column plus one more per ColumnDist entry,
 * each with a pad rectangle on top and a centre line. It then adds spacing and ground-width
 * dimensions and, when enabled, beams between columns and beam sections at each column. IsRound
 * picks ColumnD or DX as the drawn width. Everything hangs below the origin by Hsub1, and
 * GetAlignPoint places the block by the point Hsub1 plus H below it. Clone returns a copy with its
 * own ColumnDist list.
 */
using System.Collections.Generic;
using CalveFen;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;


namespace GARMERIO
{
    class ColumnLineBlockLM:BaseBlock
    {
        internal ColumnLineBlockLM()
        {
            // One default spacing means Draw produces two columns 4000 apart.
            this.ColumnDist.Add(4000);
        }
        #region 对外接口
        public object Clone()
        {
            // MemberwiseClone would share the list reference, so a new list keeps later spacing
            // edits on one copy from reaching the other.
            ColumnLineBlockLM ret= (ColumnLineBlockLM)this.MemberwiseClone();
            ret.ColumnDist = new List<double>(this.ColumnDist);
            return ret;
        }
     
       
       
        internal double GetColumnDownCenterLMToRoad()//获取立柱地面中心到路线里程距
        {
            Point3d scenterPoint = GetDownCenterPoint();
            return OffsetToRoad+scenterPoint.X;
        }
        #endregion
        #region 绘制
        public override Point3d GetAlignPoint()
        {
            Point3d refPoint = base.GetAlignPoint();
            Point3d downcenter = GetDownCenterPoint();
            return new Point3d(refPoint.X + downcenter.X, refPoint.Y + downcenter.Y, 0);
        }
        internal Point3d GetDownCenterPoint()
        {
            // Only Hsub1 and column height H set this offset.
            return new Point3d(0, -Hsub1 - H, 0);
        }
        public override void Draw(DatabaseToAcad block)
        {
            // The first column sits half of Math2.sum(ColumnDist) left of the origin. Each later
            // one lies ColumnDist[i] right of the previous, so with the single default 4000 and
            // Math2.sum giving a total, columns land at −2000 and 2000.
            Point3d pmid = new Point3d(-Math2.sum(this.ColumnDist) * 0.5, 0, 0);
            this.DrawOneColumn(block, pmid, IsRound ? ColumnD : DX);

            double XXXX = IsRound ? ColumnD : DX;

            Point3d tlp = pmid;
            for (int i = 0; i < ColumnDist.Count; i++)
            {
                tlp = new Point3d(tlp.X + ColumnDist[i], tlp.Y, 0);
                DrawOneColumn(block, tlp, XXXX);
            }

            if (IsDrawGeneral == false)
            {
                // Spacing dimensions sit at pad-top level and are skipped in general drawings.
                Point3d tsp = new Point3d(pmid.X, pmid.Y - this.Hsub1, 0);
                block.AddDimContinueHori(tsp, block.style.DimFirstLayer, this.ColumnDist);
            }
            Point3d pliujingdos =
                new Point3d(pmid.X - XXXX * 0.5, pmid.Y - Hsub1 - H, 0);

            // The chain alternates width and clear gap: width 1000 and spacing 4000 give 1000,
            // 3000, 1000. That spans 5000 from the first column's left face to the last column's
            // right face and is drawn in both modes.
            List<double> dels = new List<double>();
            dels.Add(XXXX);
            for (int i = 0; i < ColumnDist.Count; i++)
            {
                dels.Add(ColumnDist[i] - XXXX);
                dels.Add(XXXX);
            }
            block.AddDimContinueHori(pliujingdos, block.style.DimFirstLayer, dels);

            if (this.IsHaveXL_LM)
            {
                // Beams run face to face in each bay, top xlHtoTop below Hsub1 and bottom xlH
                // lower. Only the first bay is dimensioned, at 30% of its spacing from the left
                // face.
                Point3d spst = new Point3d(pmid.X, pmid.Y - Hsub1 - this.xlHtoTop, 0);
                Point3d lst = spst;
                for (int i = 0; i < ColumnDist.Count; i++)
                {
                    Point3d fnp = new Point3d(lst.X + ColumnDist[i], lst.Y, 0);
                    Point3d p1 = new Point3d(lst.X + (XXXX * 0.5), lst.Y, 0);
                    Point3d p2 = new Point3d(fnp.X - (XXXX * 0.5), fnp.Y, 0);
                    block.AddLine(p1, p2, CommonLayer.gz3layer);
                    block.AddLine(p1 - this.xlH * Vector3d.YAxis, p2 - this.xlH * Vector3d.YAxis, CommonLayer.gz3layer);
                    lst = fnp;
                    if (i == 0)
                    {
                        Point3d lp = new Point3d(p1.X + ColumnDist[i] * 0.3, p1.Y, 0);
                        block.AddDimAligned(lp, lp-this.xlH*Vector3d.YAxis, block.style.DimFirstLayer);
                    }
                }
            }
            if (this.IsHaveXL_CM)
            {
                // Section width uses DY, not DX, for square columns.
                double XXXX1 = IsRound ? ColumnD : DY;
                Point3d spst = new Point3d(pmid.X , pmid.Y , 0);
                Point3d lst = spst;
                // Runs Count + 1 times so every column gets a section; on the last pass fnp equals
                // lst and the position stops.
                for (int i = 0; i <= ColumnDist.Count; i++)
                {
                    Point3d fnp = i < ColumnDist.Count ? new Point3d(lst.X + ColumnDist[i], lst.Y, 0) : lst;
                    // Each section is an xlW by xlH rectangle centred on its column, with its top
                    // Hsub1 + zzH + xlHtoTop below the origin.
                    Point3d p1 = new Point3d(lst.X + (xlW * 0.5), lst.Y - Hsub1 - this.zzH - this.xlHtoTop, 0);
                    Point3d p2 = new Point3d(lst.X - (xlW * 0.5), lst.Y - Hsub1 - this.zzH - this.xlHtoTop, 0);

                    Point3d p3 = new Point3d(p1.X, p1.Y - xlH, 0);
                    Point3d p4 = new Point3d(p2.X, p2.Y - xlH, 0);

                    block.AddLine(p1, p2, CommonLayer.gz2layer);
                    block.AddLine(p1, p3, CommonLayer.gz2layer);
                    block.AddLine(p2, p4, CommonLayer.gz2layer);
                    block.AddLine(p3, p4, CommonLayer.gz2layer);

                    block.AddDimRotated(p3, p4, block.style.DimFirstLayer);
                    // p1.X already includes xlW/2, so this X is the column centre plus XXXX1/2.
                    block.AddDimContinueVertiDU(new Point3d(p1.X + (XXXX1 - xlW) * 0.5, p4.Y, 0), -block.style.DimFirstLayer, xlH);

                    lst = fnp;
                }
            }
        }
        void DrawOneColumn(DatabaseToAcad block, Point3d startPoint, double XXXX)
        {
            Point3d[] list = new Point3d[8];
            // The shaft has a top edge at Hsub1 + zzH and sides down to Hsub1 + H; no bottom edge
            // is drawn.
            list[0] = new Point3d(startPoint.X + XXXX * 0.5, startPoint.Y - Hsub1 - zzH, 0);
            list[1] = new Point3d(startPoint.X - XXXX * 0.5, startPoint.Y - Hsub1 - zzH, 0);
            list[2] = new Point3d(startPoint.X + XXXX * 0.5, startPoint.Y - Hsub1 - H, 0);
            list[3] = new Point3d(startPoint.X - XXXX * 0.5, startPoint.Y - Hsub1 - H, 0);

            // The pad is zzX wide, from Hsub1 down to Hsub1 + zzH, drawn as a top edge and two
            // sides.
            list[4] = new Point3d(startPoint.X - zzX * 0.5,   startPoint.Y - Hsub1 , 0);
            list[5] = new Point3d(startPoint.X + zzX * 0.5, startPoint.Y - Hsub1 , 0);
            list[6] = new Point3d(startPoint.X - zzX * 0.5,   startPoint.Y - Hsub1 - zzH, 0);
            list[7] = new Point3d(startPoint.X + zzX * 0.5, startPoint.Y - Hsub1 - zzH, 0);

            block.AddLine(list[0], list[1], CommonLayer.gz1layer);
            block.AddLine(list[0], list[2], CommonLayer.gz1layer);
            block.AddLine(list[1], list[3], CommonLayer.gz1layer);

            block.AddLine(list[4], list[5], CommonLayer.gz1layer);
            block.AddLine(list[4], list[6], CommonLayer.gz1layer);
            block.AddLine(list[5], list[7], CommonLayer.gz1layer);

            // The centre line extends 5 × BlockScale below the shaft, and zzH plus that amount
            // above the pad top.
            Point3d p1 = new Point3d(startPoint.X, startPoint.Y - Hsub1 + zzH+5* block.style.BlockScale, 0);
            Point3d p2 = new Point3d(startPoint.X, startPoint.Y - Hsub1 - H- 5 * block.style.BlockScale, 0);
           
           
           block.AddLine(p1, p2, CommonLayer.cenlayer);
        }
        #endregion

        internal double Hsub1;//这两个参考和路基填挖高度相关联（可能是改变了路面高程引起的,所以需要修改这个参数）
        
        internal bool IsHaveXL_CM;
        #region 横坡 柱距
        //boundary
        internal double ColumnD=1000;//柱径
        internal double DX = 1000;
        /// <summary>
        /// Read only for the cross-beam sections when IsRound is false.
        /// </summary>
        internal double DY = 1200;
        internal double DR = 100;//倒角
        internal bool IsRound = true;//圆柱 or 方柱
        internal double H = 5000;
        internal List<double> ColumnDist = new List<double>();

        internal bool IsHaveXL_LM=true;
        internal double xlH=800;
        internal double xlW=800;
        internal double xlHtoTop = 500;
        internal double zzX = 600;
        internal double zzY = 600; 
        internal double zzH = 100;
        #endregion

        internal double OffsetToRoad;

        internal bool IsDrawGeneral;
    }
}

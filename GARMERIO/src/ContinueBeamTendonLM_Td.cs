/*
 * Draws the tendon layout of a continuous beam: the beam outline, each top and bottom tendon,
 * section-cut markers at tendon control points, horizontal dimension chains along the top and
 * bottom edges, vertical tendon-height chains at interior positions, and a title. Draw calls
 * GetTendonSectionPosition first to collect the marker positions and labels. It then adds clones
 * of zx2 and of every tendon as managed entities at the origin. Everything depends on zx2, the two
 * tendon lists and dist_fb being filled beforehand.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Jalrimex;
using Point3d = Autodesk.AutoCAD.Geometry.Point3d;
using ApplicationServices = Autodesk.AutoCAD.ApplicationServices;
using BlockReference = Autodesk.AutoCAD.DatabaseServices.BlockReference;
using Polyline = Autodesk.AutoCAD.DatabaseServices.Polyline;
using Exception = System.Exception;
using System.Linq;
namespace GARMERIO
{
    class ContinueBeamTendonLM_Td : BaseBlock
    {
        internal ContinueBeamLM zx2;//中心线
        internal ContinueBeamDataWrap cbDataWrap;
        internal bool isDrawHaveSect = true;//% - 是否绘制处带截面变化 
        internal List<TendenMutilLM> upsideTendon = new List<TendenMutilLM>();
        internal List<TendenMutilLM> downsideTendon = new List<TendenMutilLM>();
        internal List<double> dist_fb = new List<double>();//防崩锚下的钢束的桥墩处的距离
        internal ContinueBeamTendonLM_Td()
        {
        }

        /// <summary>
        /// Fills the ref lists in place. Only names2 and dists2 are appended to: top-tendon
        /// positions come first with labels B1, B2, and so on, then bottom-tendon positions with
        /// labels C1, C2, and so on. The trimming at the end runs over both pairs, so each name
        /// list must stay index-aligned with its distance list.
        /// </summary>
        internal void GetTendonSectionPosition(ref List<string> names1 ,ref List<double> dists1 , ref List<string> names2, ref List<double> dists2   )
        {
            List<double> dists1all = new List<double>();
            for (int i = 0; i < this.upsideTendon.Count; i++)
            {
                dists1all.AddRange(this.upsideTendon[i].GetDotPositionX());
            }
            // The positions are sorted and passed through CalveFen.Array2.Union before dist_fb is
            // removed, so positions under the anti-burst anchors get no marker.
            dists1all.Sort();
            dists1all = CalveFen.Array2.Union<double>(dists1all);
            dists1all = CalveFen.Array2.Remove<double>(dists1all, this.dist_fb);
            for (int i = 0; i < dists1all.Count; ++i)
            {
                dists2.Add(dists1all[i]);
                names2.Add("B" + (i + 1));
            }
           
            List<double> dists2all = new List<double>();
            for( int i=0; i <this.downsideTendon.Count; ++i)
            {
                dists2all.AddRange(this.downsideTendon[i].GetDotPositionX());
            } 
            dists2all.Sort();
            dists2all = CalveFen.Array2.Union<double>(dists2all);
            dists2all = CalveFen.Array2.Remove<double>(dists2all, this.dist_fb);
            // Bottom positions that are also top positions are removed here, so a shared x only
            // carries its B label.
            dists2all = CalveFen.Array2.Remove<double>(dists2all, dists1all);
            for (int i = 0; i < dists2all.Count; ++i)
            {
                dists2.Add(dists2all[i]);
                names2.Add("C" + (i + 1));
            }

            ContinueBeamLM dz = this.zx2;
            double halfL = dz.sumL;
            // Walks backwards so RemoveAt does not shift entries still to be visited, and stops
            // before index 0, so the first entry is always kept. With sumL = 60000 the cut-off is
            // 60000*0.5+100 = 30100, and entries beyond it are dropped only when isDrawHaveSect is
            // true.
            for (int i = names1.Count - 1; i > 0; --i)
            {
                if (this.isDrawHaveSect && dists1[i] > halfL*0.5 + 100)
                {
                    names1.RemoveAt(i);
                    dists1.RemoveAt(i);
                }
            }
            for (int i = names2.Count - 1; i > 0; --i)
            {
                if (this.isDrawHaveSect && dists2[i] > halfL * 0.5 + 100)
                {
                    names2.RemoveAt(i);
                    dists2.RemoveAt(i);
                }
            }
        }
        public override void Draw(DatabaseToAcad block)
        {
            // The beam outline is drawn from a clone, and IsDrawStruct is set on that clone rather
            // than on zx2.
            ContinueBeamLM dz = (ContinueBeamLM)this.zx2.Clone();
            dz.IsDrawStruct = true;
            DotNetEntity ent1 = new DotNetEntity();
            ent1.SetManagedObject(dz);
            ent1.Position = new Point3d(0, 0, 0);

            block.AddEntity(ent1);
            // When the beam height varies, Hmax is used as the depth so that markers, dimensions
            // and the title sit below the deepest point.
            double bottomY = dz.isHChanged ? dz.Hmax : dz.m_H;

            List<string> name1ListUp = new List<string>(),name1ListDn = new List<string>();//截面名称
            List<double> dist1ListUp = new List<double>();//截面位置
            List<double> dist1ListDn = new List<double>();//截面位置
            // Only the second pair of lists is drawn, because GetTendonSectionPosition puts every
            // labelled position there.
            GetTendonSectionPosition(ref name1ListUp, ref dist1ListUp, ref name1ListDn , ref dist1ListDn);
            // Each position gets two markers with the same label, one three dimension layers below
            // bottomY and one three layers above the top edge.
            for (int i = 0; i < dist1ListDn.Count; ++i)
            {
                Point3d tmp = new Point3d(dist1ListDn[i], -bottomY - 3 * block.style.DimFirstLayer, 0);
                block.AddSectionLine(tmp,true,name1ListDn[i]);
                Point3d tmp1 = new Point3d(dist1ListDn[i], 3 * block.style.DimFirstLayer, 0);
                block.AddSectionLine(tmp1, true, name1ListDn[i]);
            }
            
            for (int i = 0; i < this.upsideTendon.Count; i++)
            {
                TendenMutilLM tmp = (TendenMutilLM)(this.upsideTendon[i].Clone());

                DotNetEntity ent = new DotNetEntity();
                ent.SetManagedObject(tmp);
                ent.Position = new Point3d(0, 0, 0);
                block.AddEntity(ent);
            }
            for (int i = 0; i < this.downsideTendon.Count; i++)
            {
                TendenMutilLM tmp1 = (TendenMutilLM)(this.downsideTendon[i].Clone());
                DotNetEntity ent = new DotNetEntity();
                ent.SetManagedObject(tmp1);
                ent.Position = new Point3d(0, 0, 0);
                block.AddEntity(ent);
            }
            Point3d upSidePointDimPos = new Point3d(0, block.style.DimFirstLayer * 0.5, 0);
            Point3d downSidePointDimPos = new Point3d(0, -bottomY - block.style.DimFirstLayer * 0.5, 0);
            List<Point3d> uppoint = new List<Point3d>(), downpoint = new List<Point3d>();
            // Both chains start with the span boundaries, built by summing m_LK. For m_LK =
            // {30000, 40000} the points are x = 0, 30000 and 70000, and the tendon control points
            // are added to these.
            double tx = 0;
            uppoint.Add(new Point3d(tx, 0, 0));
            downpoint.Add(new Point3d(tx, 0, 0));
            for (int i = 0; i < dz.SpanCount; i++)
            {
                tx += dz.m_LK[i];
                uppoint.Add(new Point3d(tx, 0, 0));
                downpoint.Add(new Point3d(tx, 0, 0));
            }
            for (int i = 0; i < this.upsideTendon.Count; ++i)
            {
                uppoint.AddRange(this.upsideTendon[i].GetDotPoints());
            }
            for (int i = 0; i < this.downsideTendon.Count; ++i)
            {
                downpoint.AddRange(this.downsideTendon[i].GetDotPoints());
            }
            // Sorted by the comparer before dimensioning, because the points arrive grouped by
            // source (spans first, then tendon after tendon) and not in x order.
            CompairPoint3dX compairPoint3DX = new CompairPoint3dX();
            uppoint.Sort(compairPoint3DX);
            downpoint.Sort(compairPoint3DX);
            block.AddDimToPointsHori(upSidePointDimPos, block.style.DimFirstLayer, uppoint);
            block.AddDimToPointsHori(downSidePointDimPos, -block.style.DimFirstLayer, downpoint);
            //* - 绘制钢束高度标注
            double halfL = dz.sumL;
            // The left height dimension sits DimOffset to the left of x = 0, and the right one
            // sits the same distance left of x = sumL.
            Point3d upSidePos = new Point3d(-block.style.DimOffset, 0, 0);
            Point3d downSidePos = new Point3d(-block.style.DimOffset + halfL, 0, 0);
            //* - 冒顶线 - '
            block.AddDimContinueVertiUD(upSidePos, -block.style.DimThirdLayer, new double[] { dz.m_H });
            //* - 冒顶线 - '
            block.AddDimContinueVertiUD(downSidePos, block.style.DimThirdLayer, new double[] { dz.m_H });
            //* - 绘制中支点和跨中的钢束标注 - '
            List<double> allPos = dz.GetMidAndTopPosition();//0跨中 1支点
            double dpost = allPos[0];
            // The loop starts at index 1 and ends before the last index, so the first and last
            // entries of GetMidAndTopPosition get no height chain.
            for (int localind = 1; localind < allPos.Count - 1; ++localind)//跳过第一个跨中数据 这个数据加剪切钢束 的情况更加复杂
            {
                dpost = allPos[localind];
                List<double> tmpvec = new List<double>();
                // The beam height at dpost joins the y values of every tendon that has a point
                // there, checked with IsHavePoint and tolerance 1, and the list is then sorted.
                double h = zx2.GetBeamH(dpost);
                tmpvec.Add(h);
                for (int i = 0; i < this.upsideTendon.Count; ++i)
                {
                    if (upsideTendon[i].IsHavePoint(dpost, 1))
                    {
                        double djct = upsideTendon[i].GetPointY(dpost, 1);
                        tmpvec.Add(djct);
                    }
                }
                for (int i = 0; i < this.downsideTendon.Count; ++i)
                {
                    if (downsideTendon[i].IsHavePoint(dpost, 1))
                    {
                        double djct2 = downsideTendon[i].GetPointY(dpost, 1);
                        tmpvec.Add(djct2);
                    }
                }
                tmpvec.Sort();
                // The smallest value is put in front of SubstructPre's result, and the list is
                // reversed before it becomes the vertical chain anchored at (dpost, -h).
                List<double> tmpvecMinu = CalveFen.Array2.SubstructPre(tmpvec);
                tmpvecMinu.Insert(0, tmpvec[0]);
                tmpvecMinu.Reverse();
                block.AddVertiDimToPointsCombine(new Point3d(dpost, -h, 0), block.style.DimFirstLayer, tmpvecMinu, 0);
            }

            // The title is centred on half the total span length and placed five dimension layers
            // below bottomY.
            block.AddTitle(new Point3d(CalveFen.Math2.sum(dz.m_LK) * 0.5, -bottomY - 5 * block.style.DimFirstLayer, 0), "顶底板钢束");           
        }
    }
}

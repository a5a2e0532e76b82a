/*
 * Holds the drawing blocks for tendon layouts. One kind carries only the web positions it stands
 * for. The other collects top and bottom tendons and draws their points as numbered circles over
 * the beam's concrete outline. That drawing block first checks that at least one tendon point lies
 * within half the beam length plus 100 either side of zero, and draws nothing otherwise.
 */
using System.Collections.Generic;
using System.Management;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Jalrimex.DotNetEntity;
using Jalrimex.TGLib;
using CalveFen;


namespace GARMERIO
{
    //底部的钢束定位图
    internal class ContinueBeamTendonLM_Fb : TendonDetailBase
    {
        /// <summary>
        /// Web positions this block stands for, as filled by ContinueBeamTendon.CreateTendonLM_Fb:
        /// 0 is the left edge web, 1 to n are the n middle webs grouped by equal rounded height,
        /// and n + 1 is the right edge web.
        /// </summary>
        internal List<int> fubanIndex = new List<int>();
        internal ContinueBeamTendonLM_Fb()
        {
        }
    }

    //顶部和腹部的钢束定位图
    internal class ContinueBeamTendonLM_Td : TendonDetailBase
    {
        //钢束列表
        internal List<TendenMutilLM> upsideTendon = new List<TendenMutilLM>();
        internal List<TendenMutilLM> downsideTendon = new List<TendenMutilLM>();

        /// <summary>
        /// CheckHave sets this to true as soon as it finds a point inside the window; nothing here
        /// sets it back to false.
        /// </summary>
        bool hasTDTendon = false;
        internal bool isDrawHaveSect;
        internal ContinueBeamTendonLM_Td()
        {
        }

        /// <summary>
        /// Scans upside tendons, then downside tendons, and returns true at the first point whose X
        /// lies inside [-sumL/2 - 100, sumL/2 + 100]. For sumL = 40000 the window is [-20100,
        /// 20100]. Empty lists, or lists with every point outside, give false.
        /// </summary>
        private bool CheckHave()
        {
            int i;
            for (i = 0; i < upsideTendon.Count; i++)
            {
                System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> list = upsideTendon[i].tendonData.GetTendonPoints();
                for (int j = 0; j < list.Count; j++)
                {
                    if (list[j].X > zx2.sumL * 0.5 + 100)
                        continue;
                    else if (list[j].X < -zx2.sumL * 0.5 - 100)
                        continue;
                    else
                    {
                        hasTDTendon = true;
                        return true;
                    }
                }
            }
            for (i = 0; i < downsideTendon.Count; i++)
            {
                System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> list = downsideTendon[i].tendonData.GetTendonPoints();
                for (int j = 0; j < list.Count; j++)
                {
                    if (list[j].X > zx2.sumL * 0.5 + 100)
                        continue;
                    else if (list[j].X < -zx2.sumL * 0.5 - 100)
                        continue;
                    else
                    {
                        hasTDTendon = true;
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 绘制实体列表，内部实现
        /// </summary>
        /// <param name="entList"></param>

        override internal void AddToEntList(RealEntityList entList)
        {
            // With no point in the window the block adds nothing, not even the concrete outline.
            if ( ! CheckHave())
                return;

            //绘制混凝土块
            entList.AddRange(zx2.GetAllConList());

            //绘制顶部钢束
            for (int i = 0; i < upsideTendon.Count; i++)
            {
                System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> list = upsideTendon[i].tendonData.GetTendonPoints();
                for (int j = 0; j < list.Count; j++)
                {
                    // Same window test as CheckHave; points outside it are skipped, but the label
                    // still uses the point's own index j, so the numbers can show gaps.
                    if (list[j].X > zx2.sumL * 0.5 + 100)
                        continue;
                    else if (list[j].X < -zx2.sumL * 0.5 -100)
                        continue;
                    // Circle radius and text height shrink as DimScale grows; with DimScale 100
                    // they are 0.1 and 0.2. The label is the point's index within its own tendon
                    // in two digits, so index 3 reads 03, and the numbering restarts for each
                    // tendon.
                    CirCle cc = new CirCle(list[j], 10/DimScale);
                    cc.SetLayer(BlockLayer.ConBlank);
                    entList.Add(cc);
                    Text text = new Text(j.ToString("00"), list[j], 20 / DimScale,
                        0, StringAlignment.Center, 0.7);
                    text.SetLayer(BlockLayer.ConDimText);
                    entList.Add(text);
                }
            }

            //绘制底部钢束
            for (int i = 0; i < downsideTendon.Count; i++)
            {
                System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> list = downsideTendon[i].tendonData.GetTendonPoints();
                for (int j = 0; j < list.Count; j++)
                {
                    if (list[j].X > zx2.sumL * 0.5 + 100)
                        continue;
                    else if (list[j].X < -zx2.sumL * 0.5 - 100)
                        continue;
                    CirCle cc = new CirCle(list[j], 10/DimScale);
                    cc.SetLayer(BlockLayer.ConBlank);
                    entList.Add(cc);
                    Text text = new Text(j.ToString("00"), list[j], 20 / DimScale,
                        0, StringAlignment.Center, 0.7);
                    text.SetLayer(BlockLayer.ConDimText);
                    entList.Add(text);
                }
            }
        }
    }
}

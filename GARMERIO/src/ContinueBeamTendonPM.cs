/*
 * Draws the plan view of a continuous beam's tendons and dimensions it. Draw first adds a copy of
 * the beam plan with its structure shown, then each tendon plan as its own entity. Next come
 * transverse dimension strings at the mid and top positions along the road centre, and a dimension
 * string along the upper and lower beam edges at each tendon segment end. A title goes last.
 * cbPm2, cbDataWrap and the tendons in tendonPmArray are all read without null checks, so they
 * must be set before Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

using GARMERIO;

using CalveFen;


namespace GARMERIO
{
	/// <summary>
	/// 连续梁钢束图
	/// </summary>
	class ContinueBeamTendonPM:BaseBlock
	{
        /// <summary>
        /// Supplies the structure data that Draw reads: the transverse dimension positions and the
        /// section depth used to place the title.
        /// </summary>
        internal ContinueBeamDataWrap cbDataWrap;
        //历史遗留代码
        internal ContinueBeamPM cbPm2;
        internal string TitleString = "钢束平面";
        //钢束数据
        internal List<TendonDataPM> tendonPmArray = new List<TendonDataPM>();
		internal ContinueBeamTendonPM()
		{
		}
        public override void Draw(DatabaseToAcad block)
        {
            // IsDrawStruct is set on the result of Clone, not on cbPm2, and all later
            // intersections use this copy's roadCenter and edges.
            ContinueBeamPM cbPm= (ContinueBeamPM)cbPm2.Clone();
            cbPm.IsDrawStruct = true;
            Jalrimex.DotNetEntity de = new Jalrimex.DotNetEntity();
            de.SetManagedObject(cbPm);
            block.AddEntity(de);
            //先钢束绘制1
            for (int i = 0; i < tendonPmArray.Count; i++)
            {
                Jalrimex.DotNetEntity de1 = new Jalrimex.DotNetEntity();
                de1.SetManagedObject(tendonPmArray[i]);
                block.AddEntity( de1 );
            }
            
            List<double> Xlinedist = cbDataWrap.cbStructData.zx.GetMidAndTopPosition();
		    // The first and last positions are moved 500 inward. With a single position, both
		    // shifts hit the same entry and cancel out.
		    Xlinedist[0] += 500;
            Xlinedist[Xlinedist.Count - 1] -= 500;
            for (int i = 0; i < Xlinedist.Count; i++)
            {
                List<Point3d> pcset = new List<Point3d>();
                List<Point3d> cell = new List<Point3d>();
                for (int j = 0; j < tendonPmArray.Count; j++)
                {
                    // Each transverse string combines every tendon's crossing points with the two
                    // beam edges, sorted by Y so the dimension runs from edge to edge.
                    List<Point3d> onepset=tendonPmArray[j].GetTendonPointsAtXline(Xlinedist[i]);
                    pcset.AddRange(onepset);
                }
                Xline xl = AcadAssist.GetXlineAtCurveDist(cbPm.roadCenter, Xlinedist[i]);
                pcset.Add(AcadAssist.GetIntersectionPoint(xl, cbPm.beamSideUp));
                pcset.Add(AcadAssist.GetIntersectionPoint(xl, cbPm.beamSideDn));
                pcset.Sort(new CompairPoint3dY());
                //标注
                if (i == 0)
                {
                    // The two end strings sit 700 further out than the default layer, on opposite
                    // sides, while interior strings use the plain negative offset; cell is passed
                    // empty.
                    block.AddDimAlignedToPointsCombine(pcset, 700 + block.style.DimFirstLayer, cell,1);
                }
                else if (i == Xlinedist.Count - 1)
                {
                    block.AddDimAlignedToPointsCombine(pcset, -700 - block.style.DimFirstLayer, cell, 1);
                }
                else
                {
                    block.AddDimAlignedToPointsCombine(pcset,  -block.style.DimFirstLayer, cell, 1);
                }
            }

            //竖直方向
            List<double> DrawDimOffsetHori = new List<double>();
            // Both ends of every tendon segment become stations for the longitudinal dimensions.
            for (int i = 0; i < tendonPmArray.Count; i++)
            {
                List<TendonOnePM> onepm1 = tendonPmArray[i].GetAllTendonCurvePM();
                for (int j = 0; j < onepm1.Count; j++)
                {

                    DrawDimOffsetHori.Add(onepm1[j].PointX1);
                    DrawDimOffsetHori.Add(onepm1[j].PointX2);
                }
            }//先收集点，求点数组并集，之后排序
            DrawDimOffsetHori = Array2.Union(DrawDimOffsetHori);
            DrawDimOffsetHori.Sort();
            //求xline，求交点
            List<Curve> blocktopDimSide2 = new List<Curve>();
            // The string is bounded by lines offset from the first and last pillar by m_Si and
            // m_Sj, with opposite signs at the two ends.
            Line BeamsideLeft1 = AcadAssist.GetOffsetLineToLeft(cbPm.pillar[0], cbPm.m_Si);
            Line BeamsideR = AcadAssist.GetOffsetLineToLeft(cbPm.pillar[cbPm.pillar.Count - 1], -cbPm.m_Sj);
            blocktopDimSide2.Add(BeamsideLeft1);
            blocktopDimSide2.Add(BeamsideR);
            for (int i = 0; i < DrawDimOffsetHori.Count; i++)
            {
                Xline xl = AcadAssist.GetXlineAtCurveDist(cbPm.roadCenter, DrawDimOffsetHori[i]);
                blocktopDimSide2.Add(xl);
            }
            // The two edge strings start where the left bounding line meets each edge.
            Point3d BeamSideUpPoint1 = AcadAssist.GetIntersectionPoint(BeamsideLeft1, cbPm.beamSideUp);
            Point3d BeamSideDnPoint1 = AcadAssist.GetIntersectionPoint(BeamsideLeft1, cbPm.beamSideDn);
            double BeamSideUpDist1 = cbPm.beamSideUp.GetDistAtPoint(BeamSideUpPoint1);
            double BeamSideDnDist1 = cbPm.beamSideDn.GetDistAtPoint(BeamSideDnPoint1);
            List<double> DistUpUnion2 = new List<double>();
            List<double> DistDnUnion2 = new List<double>();
            // Every bounding and station line is turned into a distance along each edge, so the
            // dimensions measure along the edge rather than the road centre.
            for (int i = 0; i < blocktopDimSide2.Count; i++)
            {
                Point3d PointUpOne2 = AcadAssist.GetIntersectionPoint(blocktopDimSide2[i], cbPm.beamSideUp);
                Point3d PointDnOne2 = AcadAssist.GetIntersectionPoint(blocktopDimSide2[i], cbPm.beamSideDn);
                DistUpUnion2.Add(cbPm.beamSideUp.GetDistAtPoint(PointUpOne2));
                DistDnUnion2.Add(cbPm.beamSideDn.GetDistAtPoint(PointDnOne2));
            }
            DistUpUnion2.Sort();
            DistDnUnion2.Sort();
            //去掉记录相同的点，之后得到点数组
            DistUpUnion2 = Array2.SubstructPre(DistUpUnion2);
            DistDnUnion2 = Array2.SubstructPre(DistDnUnion2);
            // Straight edges get a continuous horizontal string and curved edges are dimensioned
            // along the curve; the upper edge uses a positive layer offset and the lower edge a
            // negative one.
            if (AcadAssist.IsCurveLine(cbPm.beamSideUp))
            {
                block.AddDimContinueHori(BeamSideUpPoint1, block.style.DimFirstLayer, DistUpUnion2);
            }
            else
            {
                block.AddDimCurve(cbPm.beamSideUp,BeamSideUpPoint1, block.style.DimFirstLayer, DistUpUnion2);
            }
            if (AcadAssist.IsCurveLine(cbPm.beamSideDn))
            {
                block.AddDimContinueHori(BeamSideDnPoint1, -block.style.DimFirstLayer, DistDnUnion2);
            }
            else
            {
                block.AddDimCurve(cbPm.beamSideDn, BeamSideDnPoint1, -block.style.DimFirstLayer, DistDnUnion2);
            }
           
            //标题
            block.AddTitle(new Point3d(
                CalveFen.Math2.sum(cbPm.GetSpanLWithSlot()) * 0.5, //中点
                -cbDataWrap.cbStructData.NormalSect.bLrdown - 20 * block.style.BlockScale,
                0), TitleString);
        }
	}
}

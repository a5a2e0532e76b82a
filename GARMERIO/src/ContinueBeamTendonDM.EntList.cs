/*
 * Holds the tendon positions found on one beam cross-section and turns them into drawing entities.
 * Each dot becomes a small circle with a two-digit label, dots with a gear also get a gear-point
 * block, and the section's concrete outline is added last. ContinueBeamTendon.GetTendonSection
 * fills the dot lists and sets sect and DimScale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Jalrimex.DotNetEntity;

namespace GARMERIO
{
    //tendon在断面上的信息
    internal class ContinueBeamTendonDM : BaseBlock
    {
        internal ContinueBeamSect sect;

        /// <summary>
        /// One tendon crossing on the section. Clone copies the two position lists into new lists,
        /// so changing a clone's offsets leaves the source dot unchanged.
        /// </summary>
        internal class TendonDotFb : ICloneable
        {
            //tendon上的点
            internal string tendonName;
            /// <summary>
            /// For web tendons this value is rounded to a web number (0 for the left edge, the last
            /// index for the right edge); for top and bottom tendons it holds the negated distance
            /// from the road-centre point.
            /// </summary>
            internal double XtoPeek;
            internal double YtoBeam;
            internal Point3d tendonDot;

            //tendon的类型
            internal TendonType type;
            internal bool isHaveGear;
            internal string GearName;
            //布置钢束的位置    //为了PW的处理，将布置钢束的想定我为数组，一般PW部分是两个定位值
            //  PW
            //     \
            //  |   _______\_______ 
            //     \    |    
            // ---------O---------
            //          |
            //          | 1________3_
            //           \   |  2
            //            -----
            //这是PW的实例，复杂的说，存在多个定位点
            internal List<double> arrPosToFb = new List<double>();
            /// <summary>
            /// Read by the same index k as arrPosToFb in GetTendonSection, so it needs at least as
            /// many entries as arrPosToFb.
            /// </summary>
            internal List<double> arrPWOffset = new List<double>();
            public object Clone()
            {
                TendonDotFb sect1 = new TendonDotFb();
                sect1.tendonName = tendonName;
                sect1.XtoPeek = XtoPeek;
                sect1.YtoBeam = YtoBeam;
                sect1.tendonDot = tendonDot;
                sect1.type = type;
                sect1.arrPosToFb = new List<double>(arrPosToFb.ToArray());
                sect1.arrPWOffset = new List<double>(arrPWOffset.ToArray());
                sect1.isHaveGear = this.isHaveGear;
                sect1.GearName = this.GearName;
                return sect1;
            }
        }

        internal List<TendonDotFb> fubanTendonDot = new List<TendonDotFb>();
        internal List<TendonDotFb> upsideTendonDot = new List<TendonDotFb>();
        internal List<TendonDotFb> downTendonDot = new List<TendonDotFb>();
        internal ContinueBeamTendonDM()
        {
        }

        #region IRealBlock 成员

        override internal void AddToEntList(RealEntityList entList)
        {
            // 底部
            for(int i=0;i<fubanTendonDot.Count;i++)
            {
                // Web dots get a circle and label only when their type is DownTendon or TopTendon;
                // other types draw no circle, though the gear block below is still added.
                switch(fubanTendonDot[i].type)
                {
                    case TendonType.DownTendon:
                    case TendonType.TopTendon:
                        {
                            // Label numbers restart at 00 for each of the three lists, so the same
                            // number can appear on a web dot, a top dot and a bottom dot.
                            CirCle cc = new CirCle(fubanTendonDot[i].tendonDot, 10/DimScale);
                            cc.SetLayer(BlockLayer.ConBlank);
                            entList.Add(cc);
                            Text text = new Text(i.ToString("00"), fubanTendonDot[i].tendonDot,
                                20/DimScale, 0, StringAlignment.Center, 0.7);
                            text.SetLayer(BlockLayer.ConDimText);
                            entList.Add(text);
                            break;
                        }
                }
                if(fubanTendonDot[i].isHaveGear)
                {
                    GearPointBlock gpb = new GearPointBlock();
                    gpb.DimScale = this.sect.DimScale;
                    // Only the names X1 and X2 are shown as gear text; any other gear name draws
                    // the block with an empty string.
                    if(fubanTendonDot[i].GearName == "X1" || fubanTendonDot[i].GearName == "X2")
                        gpb.textStr = fubanTendonDot[i].GearName;
                    else
                        gpb.textStr = "";
                    gpb.AddPoint(new PointEx(fubanTendonDot[i].tendonDot, fubanTendonDot[i].tendonName, true), 0);
                    gpb.AddToEntList(entList);
                }
            }

            //顶部钢束
            for(int i=0;i<upsideTendonDot.Count;i++)
            {
                CirCle c1 = new CirCle(upsideTendonDot[i].tendonDot, 10/DimScale);
                c1.SetLayer(BlockLayer.ConBlank);
                entList.Add(c1);
                Text text2 = new Text(i.ToString("00"), upsideTendonDot[i].tendonDot, 20/DimScale,
                       0, StringAlignment.Center, 0.7);
                text2.SetLayer(BlockLayer.ConDimText);
                entList.Add(text2);
                if (upsideTendonDot[i].isHaveGear)
                {
                    GearPointBlock gpb = new GearPointBlock();
                    gpb.DimScale = this.sect.DimScale;
                    if (upsideTendonDot[i].GearName == "X1" || upsideTendonDot[i].GearName == "X2")
                        gpb.textStr = upsideTendonDot[i].GearName;
                    else
                        gpb.textStr = "";
                    gpb.AddPoint(new PointEx(upsideTendonDot[i].tendonDot, upsideTendonDot[i].tendonName, true), 0);
                    gpb.AddToEntList(entList);
                }
            }

            for(int i=0;i<downTendonDot.Count;i++)
            {
                CirCle c1 = new CirCle(downTendonDot[i].tendonDot, 10/DimScale);
                c1.SetLayer(BlockLayer.ConBlank);
                entList.Add(c1);
                Text text2 = new Text(i.ToString("00"), downTendonDot[i].tendonDot, 20/DimScale,
                       0, StringAlignment.Center, 0.7);
                text2.SetLayer(BlockLayer.ConDimText);
                entList.Add(text2);
                if (downTendonDot[i].isHaveGear)
                {
                    GearPointBlock gpb = new GearPointBlock();
                    gpb.DimScale = this.sect.DimScale;
                    if (downTendonDot[i].GearName == "X1" || downTendonDot[i].GearName == "X2")
                        gpb.textStr = downTendonDot[i].GearName;
                    else
                        gpb.textStr = "";
                    gpb.AddPoint(new PointEx(downTendonDot[i].tendonDot, downTendonDot[i].tendonName, true), 0);
                    gpb.AddToEntList(entList);
                }
            }

            // The outline is added after all dots and uses the section's own DimScale, which
            // GetTendonSection sets to the same value as this block's.
            entList.AddRange(sect.GetAllConList());

        }

        #endregion
    }
}

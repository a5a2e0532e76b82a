/*
 * Draws an elevation of a row of piles into an AutoCAD block through DatabaseToAcad: Draw picks a
 * start point from AlignType, places one pile outline per center with DrawOne, then adds chained
 * spacing dimensions, an optional tie strip or per-pile sections, pile text and level marks.
 * PileDists drives everything: n spacings give n+1 piles, and each drawing loop rebuilds the same
 * running X positions on its own. The fields are settings read during Draw, and Clone copies them
 * so a variant can be edited without changing this instance's spacing list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using CalveFen;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;


namespace GARMERIO
{    
    /// <summary>
    /// 桩基础布置图
    /// </summary>
    internal class PileBaseBlockLM : BaseBlock
    {
        /// <summary>
        /// Center-to-center spacings from left to right; a list of n spacings yields n+1 piles, and
        /// an empty list still draws one pile.
        /// </summary>
        internal List<double> PileDists = new List<double>();

        /// <summary>
        /// When true, Draw adds a three-sided section xlW wide and xlH deep, centered on top of
        /// every pile.
        /// </summary>
        internal bool isHaveXL_CM = false;
        /// <summary>
        /// When true, Draw joins neighbouring piles with a strip xlH deep, and the spacing
        /// dimensions drop by xlH to clear it.
        /// </summary>
        internal bool isHaveXL = true;
        internal double PileL = 30000;
        /// <summary>
        /// Drawn length of each pile below its center point, including the PileD/2 break gap that
        /// DrawOne leaves.
        /// </summary>
        internal double PileDrawL = 5000;
        internal double PileD = 1000;
        internal double xlH = 1000;
        internal double xlW = 800;
        internal double OffsetToRoad;

        internal bool IsDrawGeneral = true;

        internal string TopLevel = "柱底标高";
        internal string DownLevel = "桩底标高";

        /// <summary>
        /// Height of the part drawn above each pile's center point; also the length of the
        /// 45-degree dimension at the first pile.
        /// </summary>
        internal double InSideL = 0;

        /// <summary>
        /// Extra downward gap between the piles and the spacing dimension line.
        /// </summary>
        internal double cursionH = 100;

        /// <summary>
        /// Chooses whether DrawOne draws a box of height InSideL above the pile or only a line
        /// across its top.
        /// </summary>
        internal bool IsInside = true;
        internal bool IsDimPileDist=true;
        internal string PileName = "灌注桩";
        internal bool isDimPileLevel = true;

        /// <summary>
        /// Margins outside the first and last pile; they become the outer links of the spacing
        /// dimension chain.
        /// </summary>
        internal double borderLeft=0;
        internal double borderRight = 0;
        /// <summary>
        /// 0 centers the row on the origin, 1 puts the first pile at the origin, 2 puts it at X =
        /// borderLeft; any other value leaves the start at the origin.
        /// </summary>
        internal int AlignType = 0;

        public object Clone()
        {
            // MemberwiseClone shares reference fields, so the spacing list is copied next to keep
            // edits to the clone's PileDists away from this instance.
            PileBaseBlockLM pileLM = (PileBaseBlockLM)MemberwiseClone();
            pileLM.PileDists = new List<double>(PileDists);
            return pileLM;
        }

        //计算边界距 桩中心的距离
        internal List<double> GetDistanceToBorder()
        {
            // Wraps the spacings with the margins, e.g. spacings [3000, 3000] with borders 1500
            // and 1500 give [1500, 3000, 3000, 1500]; the result always has at least two entries.
            List<double> d = new List<double>(PileDists);
            d.Insert(0, borderLeft);
            d.Add(borderRight);
            return d;
        }

        public override void Draw(DatabaseToAcad block)
        {
            //1。计算起点
            Point3d startp = new Point3d();
            if(AlignType==0)
            {
                // Centers the row: spacings [3000, 3000] sum to 6000, so the piles land at X =
                // -3000, 0 and 3000.
                startp = new Point3d(-CalveFen.Math2.sum(PileDists) * 0.5, 0, 0);
            }
            else if (AlignType == 1)
            {
                startp = new Point3d(0 , 0, 0);
            }
            else if (AlignType == 2)
            {
                startp = new Point3d(borderLeft, 0,0);
            }

            Point3d p1 = startp;
            //2。绘制平面
            for (int i = 0; i <= PileDists.Count; i++)
            {
                // The loop runs Count+1 times and draws before advancing, so the last pile is
                // drawn without reading past the list.
                DrawOne(block, p1, false);
                if (i != PileDists.Count)
                {
                    p1 = new Point3d(p1.X + PileDists[i], p1.Y, 0);
                }
            }

            //3。尺寸标注
            List<double> dists =  GetDistanceToBorder();
            if (IsDimPileDist && dists.Count>0)
            {                
                // The chain starts borderLeft to the left of the first pile and sits cursionH
                // below it, plus xlH when the tie strip is drawn, plus the style offset; cursionH
                // 100 and xlH 1000 put it 1100 plus DimOffset down.
                Point3d dimp = new Point3d(startp.X - dists[0], startp.Y - cursionH-(isHaveXL==true?xlH:0) - block.style.DimOffset, 0);
                block.AddDimContinueHori(dimp, -block.style.DimFirstLayer, dists);
                // The overall total goes on the second layer only when there are at least two
                // spacings.
                if(PileDists.Count>1)
                block.AddDimContinueHori(dimp, -block.style.DimSecondLayer, Math2.sum(dists));
            }

            //左侧标注，该桩柱中心线到内侧面的距离
            {
                Point3d dimp1 = new Point3d(startp.X, startp.Y, 0);
                Point3d dimp2 = new Point3d(dimp1.X, dimp1.Y + InSideL, 0);
                // Measures InSideL upward from the first pile's center, passing an angle of a
                // quarter pi (45 degrees).
                block.AddDimRotatedVerti(dimp1, dimp2, block.style.DimFirstLayer, Math.PI * 0.25);
            }

            {
                block.AddDimPileText(PileD, PileName, startp, PileDists, PileDrawL);
            }

            if (isHaveXL)
            {
                Point3d startp5 = startp;
                Point3d endp5=startp5;
                for (int i = 0; i < PileDists.Count; i ++)
                {
                    endp5 = new Point3d(startp5.X + PileDists[i], startp5.Y, 0);
                    // Each strip runs from the right face of one pile to the left face of the
                    // next, so its length is the spacing minus PileD; spacing 3000 with PileD 1000
                    // gives 2000.
                    Point3d p3 = new Point3d(startp5.X + PileD * 0.5, startp5.Y, 0);
                    Point3d p4 = new Point3d(endp5.X - PileD * 0.5, endp5.Y, 0);

                    block.AddLine(p3, p4, CommonLayer.gz3layer);
                    block.AddLine(p3 - xlH * Vector3d.YAxis, p4 - xlH * Vector3d.YAxis, CommonLayer.gz3layer);
                    startp5 = endp5;

                    if (i ==0) //第一个桩，则标注承台宽度
                    {
                        // The depth dimension is placed once, inside the first strip, 30% of the
                        // spacing to the right of the first pile's face.
                        Point3d basepos =new Point3d(p3.X+ PileDists[i] *0.3 ,p3.Y,0);
                        block.AddDimAligned(basepos, basepos - xlH * Vector3d.YAxis, block.style.DimFirstLayer);
                    }
                }              
            }

            if (isHaveXL_CM)
            {
                Point3d startp1 = startp;
                // The first pile's section is drawn here; the loop below repeats it for each later
                // pile by adding the spacings to startp1.
                Point3d p5 = new Point3d(startp.X - xlW * 0.5, startp.Y, 0);
                Point3d p6 = new Point3d(startp.X + xlW * 0.5, startp.Y, 0);

                block.AddLine(p5, new Point3d(p5.X, p5.Y - xlH, 0), CommonLayer.gz2layer);
                block.AddLine(p6, new Point3d(p6.X, p6.Y - xlH, 0), CommonLayer.gz2layer);
                block.AddLine(new Point3d(p5.X, p5.Y - xlH, 0), new Point3d(p6.X, p6.Y - xlH, 0), CommonLayer.gz2layer);

                block.AddDimContinueHori(p5 - xlH * Vector3d.YAxis, -block.style.DimFirstLayer, xlW);

                // This lands on the pile's right face: p6.X is center + xlW/2, and adding (PileD -
                // xlW)/2 gives center + PileD/2, e.g. xlW 800 and PileD 1000 put the dimension 100
                // right of the section.
                Point3d date1 = new Point3d(p6.X + (PileD - xlW) * 0.5, p6.Y, 0);
                block.AddDimContinueVertiUD(date1, block.style.DimFirstLayer, xlH);

                for (int i = 0; i < PileDists.Count; i ++)
                {
                    startp1 = new Point3d(startp1.X + PileDists[i], startp1.Y, 0);
                    Point3d p7 = new Point3d(startp1.X - xlW * 0.5, startp1.Y, 0);
                    Point3d p2 = new Point3d(startp1.X + xlW * 0.5, startp1.Y, 0);
                    block.AddLine(p7, new Point3d(p7.X, p7.Y - xlH, 0), CommonLayer.gz2layer);
                    block.AddLine(p2, new Point3d(p2.X, p2.Y - xlH, 0), CommonLayer.gz2layer);
                    block.AddLine(new Point3d(p7.X, p7.Y - xlH, 0), new Point3d(p2.X, p2.Y - xlH, 0), CommonLayer.gz2layer);

                    block.AddDimContinueHori(p7 - xlH * Vector3d.YAxis, -block.style.DimFirstLayer, xlW);

                    Point3d date2 = new Point3d(p2.X + (PileD - xlW) * 0.5, p2.Y, 0);
                    block.AddDimContinueVertiUD(date2, block.style.DimFirstLayer, xlH);
                }
            }


            if (IsDrawGeneral)
            {
                // AddDimPileText runs again after RemoveDimLayer, so with IsDrawGeneral true it is
                // called twice per Draw.
                block.RemoveDimLayer();
                block.AddDimPileText(PileD, PileName, startp, PileDists, PileDrawL);
            }
            //绘制桩顶桩底标高
            if (IsDrawGeneral && isDimPileLevel)
            {
                // Level marks sit right of the last pile: its center is startp.X plus the sum of
                // spacings, then half a diameter and one dimension layer outward; the bottom mark
                // is PileDrawL below the top.
                Point3d p11 = new Point3d(startp.X + CalveFen.Math2.sum(PileDists) + PileD * 0.5 + block.style.DimFirstLayer, startp.Y, 0);
                Point3d p22 = new Point3d(p11.X, p11.Y - PileDrawL, 0);

                block.AddLevel(p11, "桩顶标高", true);
                block.AddLevel(p22, "桩底标高", true);
            }           
        }

        /// <summary>
        /// Draws one pile centered at onePoint: a head of height InSideL above it, a shaft down to
        /// PileDrawL with a PileD/2 gap at mid-length marked by break symbols, and a center line.
        /// Draw always passes haveDimText as false.
        /// </summary>
        internal void DrawOne(DatabaseToAcad block, Point3d onePoint, bool haveDimText)
        {
            // Scale factor applied to every size below; at 1 sizes are used as given.
            double bili = 1;
                        
            Point3d topLineLeftTop = new Point3d(onePoint.X - PileD * bili * 0.5, onePoint.Y + InSideL * bili, 0);
            Point3d topLineRightTop = new Point3d(onePoint.X + PileD * bili * 0.5, onePoint.Y + InSideL * bili, 0);

            Point3d topLineLeftBottom = new Point3d(onePoint.X - PileD * bili * 0.5, onePoint.Y + 0, 0);
            Point3d topLineRightBottom = new Point3d(onePoint.X + PileD * bili * 0.5, onePoint.Y + 0, 0);

            Point3d leftLineMidTop = new Point3d(topLineLeftBottom.X, topLineLeftBottom.Y - PileDrawL * bili * 0.5, 0);
            Point3d rightLineMidTop = new Point3d(topLineRightBottom.X, topLineRightBottom.Y - PileDrawL * bili * 0.5, 0);
            Point3d mid = AcadAssist.Mid(leftLineMidTop, rightLineMidTop);

            // The shaft is split at PileDrawL/2 and resumes PileD/2 lower, leaving the gap the
            // break symbols mark.
            Point3d leftLineMidLevelDownPoint = new Point3d(leftLineMidTop.X, leftLineMidTop.Y - PileD * bili * 0.5, 0);
            Point3d rightLineMidLevelDownPoint = new Point3d(rightLineMidTop.X, rightLineMidTop.Y - PileD * bili * 0.5, 0);
            Point3d downmid = AcadAssist.Mid(leftLineMidLevelDownPoint, rightLineMidLevelDownPoint);

            Point3d bottomLineLeftMid = new Point3d(topLineLeftBottom.X, topLineLeftBottom.Y - PileDrawL * bili, 0);
            Point3d bottomLineRightMid = new Point3d(topLineRightBottom.X, topLineRightBottom.Y - PileDrawL * bili, 0);

            //绘制轮廓线
            if (IsInside)
            {
                block.AddLine(topLineLeftTop, topLineRightTop, CommonLayer.gz2layer);
                block.AddLine(topLineLeftTop, topLineLeftBottom, CommonLayer.gz2layer);
                block.AddLine(topLineRightTop, topLineRightBottom, CommonLayer.gz2layer);
            }
            else
                block.AddLine(topLineLeftBottom, topLineRightBottom, CommonLayer.gz1layer);

            block.AddLine(topLineLeftBottom, leftLineMidTop, CommonLayer.gz1layer);
            block.AddLine(topLineRightBottom, rightLineMidTop, CommonLayer.gz1layer);

            Polyline pl1 = new Polyline(4);
            // Four vertices with bulge 0.5 make arc segments from the axis out to each face,
            // forming the upper break mark.
            pl1.AddVertexAt(0, new Point2d(mid.X, mid.Y), 0.5, 0, 0);
            pl1.AddVertexAt(1, new Point2d(leftLineMidTop.X, leftLineMidTop.Y), 0.5, 0, 0);        
            pl1.AddVertexAt(2, new Point2d(mid.X, mid.Y), 0.5, 0, 0);
            pl1.AddVertexAt(3, new Point2d(rightLineMidTop.X, rightLineMidTop.Y), 0.5, 0, 0);
            Polyline pl2 = (Polyline)AcadAssist.CloneCurve(pl1);
            // The copy is dropped by the gap height and turned 180 degrees about the gap's lower
            // midpoint, so the lower mark mirrors the upper one.
            pl2.TransformBy(Matrix3d.Displacement(new Vector3d(0, -PileD * bili * 0.5, 0)));
            pl2.TransformBy(Matrix3d.Rotation(Math.PI, Vector3d.ZAxis, downmid));
            block.AddPolyline(pl1, CommonLayer.gz3layer);
            block.AddPolyline(pl2, CommonLayer.gz3layer);
            
            block.AddLine(leftLineMidLevelDownPoint, bottomLineLeftMid, CommonLayer.gz1layer);
            block.AddLine(rightLineMidLevelDownPoint, bottomLineRightMid, CommonLayer.gz1layer);
            block.AddLine(bottomLineLeftMid, bottomLineRightMid, CommonLayer.gz1layer);

            //绘制中心线
            Point3d p1 = new Point3d(onePoint.X, onePoint.Y + InSideL + 0.5 * bili + block.style.BlockScale, 0);
            Point3d p2 = new Point3d(onePoint.X, onePoint.Y - PileDrawL * bili - block.style.BlockScale, 0);
            block.AddLine(p1, p2, CommonLayer.cenlayer);

            if (haveDimText)
            {
                // Temporarily points the shared dimension layer at the text layer so the label and
                // arrow land there, then restores it; any other code reading CommonLayer.dimlayer
                // in between sees the text layer.
                string lst = CommonLayer.dimlayer;
                CommonLayer.dimlayer = CommonLayer.txtlayer;
                // %%c is AutoCAD's diameter-symbol code, so PileD 1000 gives the diameter symbol,
                // 1000, then PileName.
                string text = string.Format("%%c{0}{1}", PileD, PileName);
                Point3d p5 = new Point3d(onePoint.X, onePoint.Y - PileDrawL + block.style.DimSecondLayer, 0);
                block.AddTextDimAngle(p5, text, 0, PileD * 0.5 + block.style.DimFirstLayer, 0);
                block.AddArrow(p5, Vector3d.XAxis);

                CommonLayer.dimlayer = lst;
            }
        }

    }
}

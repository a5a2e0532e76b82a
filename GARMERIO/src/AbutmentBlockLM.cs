/*
 * Draws an abutment elevation into a DatabaseToAcad block from the dimensions, slopes and pile
 * spacings held in the fields. Draw sets the cap outline around an origin at the top of the centre
 * line. Unless IsDrawGeneral is set, it then adds detail lines, rubber blocks, axis dimensions and
 * level marks. It then draws one of two lower structures, chosen by QtType, and ends each with a
 * pile row from pile.DrawLMArray and a title. The derived slope and height properties feed both
 * point coordinates and dimension values, so isHori and QtType change geometry and annotation
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    class AbutmentBlockLM : BaseBlock
    {
        /// <summary>
        /// Picks the lower structure Draw builds and also drives itl2x, itr2x and ecqB: TongLi
        /// zeroes the second slope and uses eqB, any other value keeps the slope and uses cqB1.
        /// Only TongLi and ZhongLi get a lower structure; other values draw just the cap and the
        /// detail part.
        /// </summary>
        internal AbutmentData.QTType QtType = AbutmentData.QTType.TongLi;
        /// <summary>
        /// When false, Draw adds detail lines, rubber blocks, axis and length dimensions and level
        /// marks; when true it skips those and, after RemoveDimLayer, adds overall pile-spacing,
        /// total-length and height dimensions instead.
        /// </summary>
        internal bool IsDrawGeneral = false;/////读取区分大图和小图
        /// <summary>
        /// Horizontal distances from the centre line to the left and right ends; every point of the
        /// elevation is placed from them.
        /// </summary>
        internal double DL = 8000;
        internal double DR = 8000;
        internal double MileStone = 0.0;
        internal double Level = 0.0;
        internal double CombineSlopL;
        internal double CombineSlopR;
        /// <summary>
        /// True zeroes itlx and itrx, so the cap outline is drawn level while textHightPoints still
        /// follow itl and itr.
        /// </summary>
        internal bool isHori = false;
        internal double rotateAngle=0.0;

        internal double LL => DL + DR;
        /// <summary>
        /// Vertical offset of textHightPoints 7 to 9 below points 0, 3 and 4.
        /// </summary>
        internal double dbH = 400;
        /// <summary>
        /// 桩帽高
        /// </summary>
        internal double Hm => HmZL + HmTM;
        /// <summary>
        /// With defaults 800 + 42 = 842; Hm is then 842 + 1500 = 2342.
        /// </summary>
        internal double HmZL => zlH + zzH;
        internal double HmTM => tmH;
        /// <summary>
        /// Slopes as drop per unit of horizontal length: 0.02 over DL = 8000 gives a drop of 160.
        /// </summary>
        internal double itl = 0.02;
        internal double itr = 0.02;
        /// <summary>
        /// Slope actually used for the cap outline: the given slope, or 0 when isHori.
        /// </summary>
        internal double itlx => isHori ? 0 : itl;
        internal double itrx => isHori ? 0 : itr;

        /// <summary>
        /// Slope of the lower edge through drawPoints 12 and 13: 0 for TongLi, otherwise equal to
        /// itlx or itrx.
        /// </summary>
        internal double itl2x => QtType != AbutmentData.QTType.TongLi ? itlx : 0;
        internal double itr2x => QtType != AbutmentData.QTType.TongLi ? itrx : 0;
        /// <summary>
        /// Default case (not isHori) cancels to HmZL = 842; with isHori it is 842 - 8000 * 0.02 =
        /// 682.
        /// </summary>
        internal double HLZL => HmZL - DL * itl + DL * itlx;
        /// <summary>
        /// TongLi, not isHori: 1500 - 160 + 0 = 1340; ZhongLi, not isHori: 1500 - 160 + 160 = 1500.
        /// Added to HLZL, this gives the left chain total used in the layer-height dimension.
        /// </summary>
        internal double HLTM => HmTM - DL * itlx + DL * itl2x;
        internal double HRZL => HmZL - DR * itr + DR * itrx;
        internal double HRTM => HmTM - DR * itrx + DR * itr2x;
        internal double blockH = 300;
        /// <summary>
        /// Horizontal length of the raised step at the left (blockL1) and right (blockL2) ends of
        /// the cap, each of height blockH.
        /// </summary>
        internal double blockL1 = 425;
        internal double blockL2 = 825;
        internal double blockLx = 25;
        /// <summary>
        /// Size of the rubber blocks; all three values also go into their text label.
        /// </summary>
        internal double xjdkH = 150;
        internal double xjdkL = 200;
        internal double xjdkW = 21;
        /// <summary>
        /// Vertical drop from the origin to drawPoints[1], and the value of HmTM.
        /// </summary>
        internal double tmH = 1500;
        internal double zzH = 42;
        internal double zlH = 800;

        internal double PvH = 160;
        internal bool IsChaoKou = true;

        internal double eqB = 400;
        /// <summary>
        /// Width of the end strip in the axis dimension chain and the X offset of textHightPoints 3
        /// and 4: eqB for TongLi, cqB1 otherwise.
        /// </summary>
        internal double ecqB => QtType != AbutmentData.QTType.TongLi ? cqB1 : eqB;
        /// <summary>
        /// No initializer, so it is 0 until set; ZhongLi uses it as the inset of the wall top from
        /// drawPoints 12 and 13.
        /// </summary>
        internal double tsB1;
        internal double tsH = 3000;
        internal double ctH = 1500;
        internal double ctB1 = 200;
        internal double ctLcqx = 200;
        internal double ctBcqx = 2000;
        internal double cqH = 1000;
        internal double cqB1 = 400;
        internal double cqB2 = 1200;
        /// <summary>
        /// Draws the pile row; Draw writes its StartPoint before DrawLMArray, and the general view
        /// reads its PileDrawL and D.
        /// </summary>
        internal Pile pile = new Pile();
        /// <summary>
        /// Pile spacings from the left start; Draw copies it and appends the remaining length so
        /// the list spans the full width.
        /// </summary>
        internal List<double> wDist=new List<double>();
        /// <summary>
        /// Depth and side overhang of the blinding layer drawn under the TongLi cap and the ZhongLi
        /// footing.
        /// </summary>
        internal double cursionH = 100;
        internal double cursionW = 100;
        /// <summary>
        /// Default spacings 2000 + 4000 * 3 = 14000, leaving 2000 to the right end when LL is
        /// 16000.
        /// </summary>
        public AbutmentBlockLM()
        {            
            wDist.Add(2000);
            wDist.Add(4000);
            wDist.Add(4000);
            wDist.Add(4000);
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so pile and wDist are replaced by their own
        /// copies; otherwise the clone and the original would share and mutate one pile and one
        /// spacing list.
        /// </summary>
        public object Clone()
        {
            var o = (AbutmentBlockLM)this.MemberwiseClone();
            o.pile = (Pile)pile.Clone();
            o.wDist = new List<double>(wDist);
            return o;
        }
        /// <summary>
        /// Appends all elevation entities to block; the origin (0,0) is the top of the structure
        /// centre line and X grows to the right.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            var drawPoints = new List<Point3d>();
            // The indexed assignments below need the list to already hold 18 entries.
            CalveFen.Array2.SetArray(drawPoints, 18);
            drawPoints[0] = new Point3d(0, 0, 0);//坐标原始点
            drawPoints[1] = new Point3d(0, -tmH, 0);
            // Left step: 2 is blockL1 in from the left end on the itlx slope, 4 is blockH above
            // it, and 5 goes back blockL1 to X = -DL.
            drawPoints[2] = new Point3d(drawPoints[0].X - (DL - blockL1), drawPoints[0].Y - (DL - blockL1) * itlx, 0);//1#桩帽左角
            drawPoints[3] = new Point3d(drawPoints[0].X - DL, drawPoints[0].Y - DL * itlx, 0);//1#地梁左角
            drawPoints[4] = new Point3d(drawPoints[2].X, drawPoints[2].Y + blockH, 0);//1#地梁右角
            drawPoints[5] = new Point3d(drawPoints[4].X - blockL1, drawPoints[4].Y, 0);//1#地梁轮廓线最右角
            // Right step mirrors the left one with blockL2; point 7 drops by itr, not itrx, so
            // with isHori it sits below 11.
            drawPoints[6] = new Point3d(drawPoints[0].X + (DR - blockL2), drawPoints[0].Y - (DR - blockL2) * itrx, 0);//2#桩帽左角
            drawPoints[7] = new Point3d(drawPoints[0].X + DR, drawPoints[0].Y - DR * itr, 0);//2#地梁左角
            drawPoints[8] = new Point3d(drawPoints[6].X, drawPoints[6].Y + blockH, 0);//2#地梁右角
            drawPoints[9] = new Point3d(drawPoints[8].X + blockL2, drawPoints[8].Y, 0);//2#地梁轮廓线最右角
            drawPoints[10] = new Point3d(drawPoints[0].X - DL, drawPoints[0].Y - DL * itlx, 0);//桩帽支座左轮廓线
            drawPoints[11] = new Point3d(drawPoints[0].X + DR, drawPoints[0].Y - DR * itrx, 0);//桩帽支座右轮廓线
            // Lower edge ends: below drawPoints[1] by DL * itl2x, so for TongLi they lie level
            // with drawPoints[1].
            drawPoints[12] = new Point3d(drawPoints[1].X - DL, drawPoints[1].Y - DL * itl2x, 0);//台背左边轮廓线
            drawPoints[13] = new Point3d(drawPoints[1].X + DR, drawPoints[1].Y - DR * itr2x, 0);//台背右边轮廓线
            // Taken at drawPoints[1].Y, so the blinding top is level even where 12 and 13 are
            // lower.
            drawPoints[14] = new Point3d(drawPoints[12].X - cursionW, drawPoints[1].Y, 0);//桩帽左边顶面线
            drawPoints[15] = new Point3d(drawPoints[13].X + cursionW, drawPoints[1].Y, 0);//桩帽右边顶面线
            drawPoints[16] = new Point3d(drawPoints[14].X, drawPoints[14].Y - cursionH, 0);//垫层左上角
            drawPoints[17] = new Point3d(drawPoints[15].X, drawPoints[15].Y - cursionH, 0);//垫层右上角

            //桩帽轮廓线
            block.AddLine(drawPoints[0], drawPoints[2], CommonLayer.gz1layer);
            block.AddLine(drawPoints[2], drawPoints[4], CommonLayer.gz1layer);
            block.AddLine(drawPoints[4], drawPoints[5], CommonLayer.gz1layer);
            block.AddLine(drawPoints[5], drawPoints[3], CommonLayer.gz1layer);
            block.AddLine(drawPoints[3], drawPoints[10], CommonLayer.gz1layer);
            block.AddLine(drawPoints[0], drawPoints[6], CommonLayer.gz1layer);
            block.AddLine(drawPoints[6], drawPoints[8], CommonLayer.gz1layer);
            block.AddLine(drawPoints[8], drawPoints[9], CommonLayer.gz1layer);
            block.AddLine(drawPoints[9], drawPoints[7], CommonLayer.gz1layer);
            block.AddLine(drawPoints[7], drawPoints[11], CommonLayer.gz1layer);
            block.AddLine(drawPoints[10], drawPoints[12], CommonLayer.gz1layer);
            block.AddLine(drawPoints[11], drawPoints[13], CommonLayer.gz1layer);
            block.AddLine(drawPoints[1], drawPoints[12], CommonLayer.gz1layer);
            block.AddLine(drawPoints[1], drawPoints[13], CommonLayer.gz1layer);
            // Reference points for level marks and dimensions; they always use the true slopes itl
            // and itr.
            var textHightPoints = new List<Point3d>();
            CalveFen.Array2.SetArray(textHightPoints, 10);
            // Sits HmZL above the Y already held by entry 0; the others are placed relative to it.
            textHightPoints[0] = new Point3d(drawPoints[0].X, textHightPoints[0].Y + HmZL, 0);//桩帽左角对应一号蓝色点
            textHightPoints[1] = new Point3d(textHightPoints[0].X - DL, textHightPoints[0].Y - DL * itl, 0);//桩帽左角对应二号蓝色点
            textHightPoints[2] = new Point3d(textHightPoints[0].X + DR, textHightPoints[0].Y - DR * itr, 0);//桩帽左角对应3号蓝色点
            // With defaults (TongLi, eqB 400): X = -(8000 - 400) = -7600, dropping 7600 * 0.02 =
            // 152 from point 0.
            textHightPoints[3] = new Point3d(textHightPoints[0].X - (DL - ecqB), textHightPoints[0].Y -
                                (DL - ecqB) * itl, 0);//桩帽左角支撑垫石左角1点（4）//支撑线和底边的交战点
            textHightPoints[4] = new Point3d(textHightPoints[0].X + (DR - ecqB), textHightPoints[0].Y -
                                (DR - ecqB) * itr, 0);//桩帽左角支撑垫石右角2点（5）
            // Vertical projections of points 3 and 4 down to the lower edge level; only TongLi
            // draws these lines.
            textHightPoints[5] = new Point3d(textHightPoints[3].X, drawPoints[1].Y, 0);//桩帽左角支撑垫石下部左角3点（6）
            textHightPoints[6] = new Point3d(textHightPoints[4].X, drawPoints[1].Y, 0);//桩帽左角支撑垫石下部右角4点（7）
            textHightPoints[7] = new Point3d(textHightPoints[0].X, textHightPoints[0].Y - dbH, 0);//地梁桩帽对应蓝点
            textHightPoints[8] = new Point3d(textHightPoints[3].X, textHightPoints[3].Y - dbH, 0);//地梁左标注对应点
            textHightPoints[9] = new Point3d(textHightPoints[4].X, textHightPoints[4].Y - dbH, 0);//地梁右标注对应点
            // Detail view only.
            if (IsDrawGeneral == false)
            {
                ////地梁和桩帽标高轮廓线
                block.AddLine(textHightPoints[1], drawPoints[10], CommonLayer.gz1layer);
                block.AddLine(textHightPoints[2], drawPoints[11], CommonLayer.gz1layer);
                block.AddLine(textHightPoints[0], textHightPoints[1], CommonLayer.gz1layer);
                block.AddLine(textHightPoints[0], textHightPoints[2], CommonLayer.gz1layer);
                ////标高标注的轮廓线
                block.AddLine(textHightPoints[7], textHightPoints[8], CommonLayer.gz2layer);
                block.AddLine(textHightPoints[7], textHightPoints[9], CommonLayer.gz2layer);
                // Only TongLi joins points 3 and 4 down to the lower edge.
                switch (QtType)
                {
                    case AbutmentData.QTType.TongLi:
                        block.AddLine(textHightPoints[3], textHightPoints[5], CommonLayer.gz2layer);
                        block.AddLine(textHightPoints[4], textHightPoints[6], CommonLayer.gz2layer);
                        break;
                    default:
                        break;
                }
                var xjdkPoints = new List<Point3d>();
                CalveFen.Array2.SetArray(xjdkPoints, 8);
                // Rubber block centred in the step height: with blockH 300 and xjdkH 150 it spans
                // 75 to 225 above drawPoints[2] and extends xjdkW to the right.
                xjdkPoints[0] = new Point3d(drawPoints[2].X, drawPoints[2].Y + blockH * 0.5 - xjdkH * 0.5, 0);//纵向挡块左上角
                xjdkPoints[1] = new Point3d(drawPoints[2].X, drawPoints[2].Y + blockH * 0.5 + xjdkH * 0.5, 0);//纵向挡块左下角
                xjdkPoints[2] = new Point3d(xjdkPoints[0].X + xjdkW, xjdkPoints[0].Y, 0);//纵向挡块右上角
                xjdkPoints[3] = new Point3d(xjdkPoints[1].X + xjdkW, xjdkPoints[1].Y, 0);//纵向挡块右下角
                xjdkPoints[4] = new Point3d(drawPoints[6].X, drawPoints[6].Y + blockH * 0.5 - xjdkH * 0.5, 0);//纵向挡块左上角
                xjdkPoints[5] = new Point3d(drawPoints[6].X, drawPoints[6].Y + blockH * 0.5 + xjdkH * 0.5, 0);//纵向挡块左下角
                // The right block extends xjdkW to the left from drawPoints[6], towards the
                // centre.
                xjdkPoints[6] = new Point3d(xjdkPoints[4].X - xjdkW, xjdkPoints[4].Y, 0);//纵向挡块右上角
                xjdkPoints[7] = new Point3d(xjdkPoints[5].X - xjdkW, xjdkPoints[5].Y, 0);//纵向挡块右下角
                block.AddLine(xjdkPoints[0], xjdkPoints[2], CommonLayer.gz1layer);//纵向挡块上边
                block.AddLine(xjdkPoints[1], xjdkPoints[3], CommonLayer.gz1layer);//下边
                block.AddLine(xjdkPoints[2], xjdkPoints[3], CommonLayer.gz1layer);//右边
                block.AddLine(xjdkPoints[4], xjdkPoints[6], CommonLayer.gz1layer);//纵向挡块上边
                block.AddLine(xjdkPoints[5], xjdkPoints[7], CommonLayer.gz1layer);//下边
                block.AddLine(xjdkPoints[6], xjdkPoints[7], CommonLayer.gz1layer);//右边
                // With defaults the label reads 150x200x21 followed by the block name.
                block.AddTextDim(AcadAssist.Mid(xjdkPoints[2], xjdkPoints[3]), $"{xjdkH}x{xjdkL}x{xjdkW}橡胶挡块", 4, 8 * block.style.BlockScale);
                //立面图尺寸标注
                var dimBasePoint = new Point3d(textHightPoints[1].X, Math.Max(
                    Math.Max(textHightPoints[1].Y, textHightPoints[2].Y), textHightPoints[0].Y), 0);//标高基点
                // The four parts add up to LL: 400 + 7600 + 7600 + 400 = 16000 with defaults.
                block.AddDimContinueHori(dimBasePoint, 8 * block.style.BlockScale, ecqB, DL - ecqB, DR - ecqB, ecqB);//轴线标注
                block.AddDimContinueHori(dimBasePoint, 12 * block.style.BlockScale, LL);//总长标注
                block.AddLevel(textHightPoints[0], "标高A1");
                block.AddLevel(textHightPoints[1], "标高A2");
                block.AddLevel(textHightPoints[2], "标高A3");
                block.AddLevel(drawPoints[1], "标高B");
            }
            // Lower structure and pile row, drawn in both views.
            switch (QtType)
            {
                case AbutmentData.QTType.TongLi:
                    block.AddLine(drawPoints[14], drawPoints[15], CommonLayer.gz1layer);//垫层顶面
                    block.AddLine(drawPoints[14], drawPoints[16], CommonLayer.gz1layer);//垫层左边
                    block.AddLine(drawPoints[15], drawPoints[17], CommonLayer.gz1layer);//垫层右边
                    block.AddLine(drawPoints[16], drawPoints[17], CommonLayer.gz1layer);//垫层底面
                    // One BlockScale left of the blinding bottom-left corner; the first chain
                    // starts cursionH higher, at the blinding top.
                    Point3d p2 = new Point3d(drawPoints[16].X - block.style.BlockScale, drawPoints[16].Y, 0);
                    block.AddDimContinueVertiDU(new Point3d(p2.X, p2.Y + cursionH, 0), block.style.DimFirstLayer, HLTM, HLZL);//左标高
                    block.AddDimContinueVertiDU(p2, block.style.DimSecondLayer, cursionH, HLTM + HLZL);//左层高
                    block.AddTextDim(AcadAssist.Mid(drawPoints[13], drawPoints[17]), "C15砼垫层", 4, 8 * block.style.BlockScale);//垫层标注
                    Point3d p3 = new Point3d(drawPoints[17].X + block.style.BlockScale, drawPoints[17].Y, 0);
                    // Negative layer offsets put the right-hand chains on the opposite side from
                    // the left ones.
                    block.AddDimContinueVertiDU(new Point3d(p3.X, p3.Y + cursionH, 0), -block.style.DimFirstLayer, HRTM, HRZL);//右标高
                    block.AddDimContinueVertiDU(p3, -block.style.DimSecondLayer, cursionH, HRTM + HRZL);//右层高

                    var dimBasePoints = new List<double>();
                    dimBasePoints.Add(HmTM);
                    dimBasePoints.Add(HmZL);
                    // Centre-line chain from drawPoints[1] upward: cap height HmTM, then HmZL.
                    block.AddDimContinueVertiDU(drawPoints[1], block.style.DimFirstLayer, dimBasePoints, 45);
                    // Centre line runs from 20 BlockScale above the top reference point to 10
                    // BlockScale below the lower edge.
                    var p4 = new Point3d(textHightPoints[0].X, textHightPoints[0].Y + 20 * block.style.BlockScale, 0);//轴线绘制顶部点
                    var p5 = new Point3d(drawPoints[0].X, drawPoints[1].Y - 10 * block.style.BlockScale, 0);//轴线绘制底部点
                    block.AddLine(p4, p5, CommonLayer.cenlayer);
                    block.AddTextDim(new Point3d(p4.X, p4.Y - 3 * block.style.BlockScale, 0), "结构中心线", 1);


                    var currPoint = drawPoints[12];//立面图桩帽左边起点
                    pile.StartPoint = currPoint;//传递桩帽左起点给钻孔桩
                    // A copy keeps wDist unchanged; the appended remainder makes the list sum to
                    // LL, e.g. 16000 - 14000 = 2000 gives 2000, 4000, 4000, 4000, 2000.
                    var allLength = new List<double>(wDist);//把桩间距传给allLength
                    allLength.Add(LL - CalveFen.Math2.sum(wDist));//获取总长度
                    pile.DrawLMArray(block, currPoint, allLength, cursionH, true);//绘制立面图
                    Point3d base_p = AcadAssist.Mid(drawPoints[12], drawPoints[13]);
                    // Title sits below the piles by PileDrawL plus the second dimension layer, so
                    // it must follow DrawLMArray.
                    block.AddTitle(new Point3d(base_p.X, base_p.Y - pile.PileDrawL - block.style.DimSecondLayer, 0), "立  面");//标注图名
                    if (IsDrawGeneral == true)
                    {
                        // Runs after the dimensions above were added and before the general-view
                        // ones below.
                        block.RemoveDimLayer();
                        var baseDimPoint = new Point3d(currPoint.X, currPoint.Y - cursionH - block.style.DimOffset, 0);
                        block.AddDimContinueHori(baseDimPoint, -block.style.DimFirstLayer, allLength.ToArray());
                        block.AddDimContinueHori(baseDimPoint, -block.style.DimSecondLayer, LL);
                        // Dimension between drawPoints[1] and the origin, i.e. the tmH drop on the
                        // centre line.
                        block.AddDimRotated(drawPoints[1], drawPoints[0], block.style.DimFirstLayer, -30);
                        // X is sum(wDist) from the pile start plus half of pile.D and one
                        // dimension layer; Y is PileDrawL below the start.
                        var pilePoint = new Point3d(currPoint.X + CalveFen.Math2.sum(wDist) + pile.D * 0.5 + block.style.DimFirstLayer,
                                                    currPoint.Y - pile.PileDrawL, 0);
                        block.AddLevel(pilePoint, "桩底标高", true);
                    }
                    break;
                // Here itl2x equals itlx, so the lower edge through 12 and 13 follows the cap
                // slope.
                case AbutmentData.QTType.ZhongLi:
                    // Defaults with tsB1 = 0: 3000 - 8000 * 0.02 = 2840.
                    double leftWallH = tsH - (DL - tsB1) * itl2x;//左侧台身高
                    double rightWallH = tsH - (DR - tsB1) * itr2x;//右侧台身高
                    var wallBottomCenter = new Point3d(drawPoints[1].X, drawPoints[1].Y - tsH, 0);//台身底面中心点
                    // Moves tsB1 inward and back up the slope, so the wall bottom ends at -tmH -
                    // tsH on both sides: -1660 - 2840 = -4500 with defaults, level with
                    // wallBottomCenter.
                    var wallLeftTop = new Point3d(drawPoints[12].X + tsB1, drawPoints[12].Y + tsB1 * itlx, 0);//台身左上角
                    var wallRightTop = new Point3d(drawPoints[13].X - tsB1, drawPoints[13].Y + tsB1 * itrx, 0);//台身右上角
                    var wallLeftBottom = new Point3d(wallLeftTop.X, wallLeftTop.Y - leftWallH, 0);//台身左下角
                    var wallRightBottom = new Point3d(wallRightTop.X, wallRightTop.Y - rightWallH, 0);//台身右下角
                    // Footing overhangs the wall by ctB1 on each side and is ctH deep.
                    var footLeftTop = new Point3d(wallLeftBottom.X - ctB1, wallLeftBottom.Y, 0);//承台左上角
                    var footRightTop = new Point3d(wallRightBottom.X + ctB1, wallRightBottom.Y, 0);//承台右上角
                    var footLeftBottom = new Point3d(footLeftTop.X, footLeftTop.Y - ctH, 0);//承台左下角
                    var footRightBottom = new Point3d(footRightTop.X, footRightTop.Y - ctH, 0);//承台右下角
                    // Blinding under the footing, cursionW wider on each side and cursionH deep.
                    var cushionLeftTop = new Point3d(footLeftBottom.X - cursionW, footLeftBottom.Y, 0);//垫层左上角
                    var cushionRightTop = new Point3d(footRightBottom.X + cursionW, footRightBottom.Y, 0);//垫层右上角
                    var cushionLeftBottom = new Point3d(cushionLeftTop.X, cushionLeftTop.Y - cursionH, 0);//垫层左下角
                    var cushionRightBottom = new Point3d(cushionRightTop.X, cushionRightTop.Y - cursionH, 0);//垫层右下角
                    block.AddLine(drawPoints[1], wallBottomCenter, CommonLayer.gz1layer);
                    block.AddLine(wallLeftTop, wallLeftBottom, CommonLayer.gz1layer);//台身左边
                    block.AddLine(wallRightTop, wallRightBottom, CommonLayer.gz1layer);//台身右边
                    block.AddLine(footLeftTop, footRightTop, CommonLayer.gz1layer);//承台顶面
                    block.AddLine(footLeftTop, footLeftBottom, CommonLayer.gz1layer);//承台左边
                    block.AddLine(footRightTop, footRightBottom, CommonLayer.gz1layer);//承台右边
                    block.AddLine(cushionLeftTop, cushionRightTop, CommonLayer.gz1layer);//垫层顶面
                    block.AddLine(cushionLeftBottom, cushionRightBottom, CommonLayer.gz1layer);//垫层底面
                    block.AddLine(cushionLeftTop, cushionLeftBottom, CommonLayer.gz1layer);//垫层左边
                    block.AddLine(cushionRightTop, cushionRightBottom, CommonLayer.gz1layer);//垫层右边
                    // Lines from reference points 3 and 4 down cqH, then joined to a point cqB2
                    // inward along the wall bottom.
                    var seatLeftBottom = new Point3d(textHightPoints[3].X, textHightPoints[3].Y - cqH, 0);
                    var seatRightBottom = new Point3d(textHightPoints[4].X, textHightPoints[4].Y - cqH, 0);
                    var seatLeftEnd = new Point3d(wallLeftBottom.X + cqB2, wallLeftBottom.Y, 0);
                    var seatRightEnd = new Point3d(wallRightBottom.X - cqB2, wallRightBottom.Y, 0);
                    // Vertical mark through the footing, ctBcqx in from its outer edge.
                    var footLeftMark = new Point3d(wallLeftBottom.X - ctB1 + ctBcqx, wallLeftBottom.Y, 0);
                    var footRightMark = new Point3d(wallRightBottom.X + ctB1 - ctBcqx, wallRightBottom.Y, 0);
                    block.AddLine(textHightPoints[3], seatLeftBottom, CommonLayer.gz2layer);
                    block.AddLine(textHightPoints[4], seatRightBottom, CommonLayer.gz2layer);
                    block.AddLine(seatLeftBottom, seatLeftEnd, CommonLayer.gz2layer);
                    block.AddLine(seatRightBottom, seatRightEnd, CommonLayer.gz2layer);
                    block.AddLine(footLeftMark, new Point3d(footLeftMark.X, footLeftMark.Y - ctH, 0), CommonLayer.gz2layer);
                    block.AddLine(footRightMark, new Point3d(footRightMark.X, footRightMark.Y - ctH, 0), CommonLayer.gz2layer);
                    // Left chains sit outside the footing by ctB1 + cursionH + DimOffset; the top
                    // chain starts at the wall top, the bottom one at the footing bottom.
                    var leftDimTop = new Point3d(wallLeftBottom.X - ctB1 - cursionH - block.style.DimOffset, wallLeftBottom.Y + leftWallH, 0);
                    var leftDimBottom = new Point3d(wallLeftBottom.X - ctB1 - cursionH - block.style.DimOffset, wallLeftBottom.Y - ctH, 0);
                    block.AddDimContinueVertiDU(leftDimTop, block.style.DimFirstLayer, HLTM, HLZL);//左标高
                    // Bottom chain: footing, wall, then the cap total HLTM + HLZL.
                    block.AddDimContinueVertiDU(leftDimBottom, block.style.DimSecondLayer, ctH, leftWallH, HLTM + HLZL);//左层高
                    var rightDimTop = new Point3d(wallRightBottom.X + ctB1 + cursionH + block.style.DimOffset, wallRightBottom.Y + rightWallH, 0);
                    var rightDimBottom = new Point3d(wallRightBottom.X + ctB1 + cursionH + block.style.DimOffset, wallRightBottom.Y - ctH, 0);
                    block.AddDimContinueVertiDU(rightDimTop, -block.style.DimFirstLayer, HRTM, HRZL);//右标高
                    block.AddDimContinueVertiDU(rightDimBottom, -block.style.DimSecondLayer, ctH, rightWallH, HRTM + HRZL);//右层高
                    var wallHeights = new List<double>();
                    wallHeights.Add(ctH);
                    wallHeights.Add(tsH);
                    wallHeights.Add(HmTM);
                    wallHeights.Add(HmZL);
                    // Centre-line chain from the footing bottom: ctH, tsH, HmTM, HmZL.
                    block.AddDimContinueVertiDU(new Point3d(wallBottomCenter.X, wallBottomCenter.Y - ctH, 0), block.style.DimFirstLayer, wallHeights, 45);
                    block.AddDimContinueHori(footLeftTop, block.style.DimFirstLayer, ctB1);
                    // The negative offset and length mirror the left footing overhang dimension.
                    block.AddDimContinueHori(footRightTop, -block.style.DimFirstLayer, -ctB1);
                    var axisTop = new Point3d(textHightPoints[0].X, textHightPoints[0].Y + 20 * block.style.BlockScale, 0);//轴线绘制顶部点
                    var axisBottom = new Point3d(wallBottomCenter.X, wallBottomCenter.Y - ctH - block.style.DimSecondLayer, 0);//轴线绘制底部点
                    block.AddLine(axisTop, axisBottom, CommonLayer.cenlayer);
                    block.AddTextDim(new Point3d(axisTop.X, axisTop.Y - 3 * block.style.BlockScale, 0), "结构中心线", 1);
                    // Piles start at the footing bottom-left instead of drawPoints[12].
                    pile.StartPoint = footLeftBottom;
                    var pileDist = new List<double>(wDist);
                    // Remainder fills out to the footing width: 16000 + 400 - 14000 = 2400 with
                    // defaults.
                    pileDist.Add(LL + ctB1 * 2 - CalveFen.Math2.sum(wDist));//获取总长度
                    pile.DrawLMArray(block, footLeftBottom, pileDist, cursionH, true);//绘制立面图
                    Point3d titleBase = AcadAssist.Mid(footLeftBottom, footRightBottom);
                    block.AddTitle(new Point3d(titleBase.X, titleBase.Y - pile.PileDrawL - block.style.DimSecondLayer, 0), "立  面");//标注图名
                    if (IsDrawGeneral == true)
                    {
                        block.RemoveDimLayer();
                        // General view: pile spacing and total footing width below the footing,
                        // plus ctH on both sides.
                        block.AddDimContinueHori(footLeftBottom, -block.style.DimFirstLayer, pileDist.ToArray());
                        block.AddDimContinueHori(footLeftBottom, -block.style.DimSecondLayer, LL + ctB1 * 2);
                        block.AddDimContinueVertiDU(leftDimBottom, block.style.DimSecondLayer, ctH);
                        block.AddDimContinueVertiDU(rightDimBottom, -block.style.DimSecondLayer, ctH);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}

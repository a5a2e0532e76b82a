/*
 * Draws an abutment elevation into a DatabaseToAcad drawing: the stem and cap outline with its
 * dimensions, a pile (ZhuangZhu) or gravity-wall (ZhongLi) foundation, and optionally a box part
 * behind the abutment. Draw picks the mode from isDrawCQ. It draws the main outline with isDrawMid
 * set to the opposite of isDrawCQ, draws the box into a separate container of the same scale and
 * appends it, then shifts the result so the point (zlW, Hm) becomes the origin. All geometry comes
 * from the fields and from computed widths such as tmW, tsWs, ctWx1 and ctWx2, so the fields must
 * be set before Draw. Clone gives the copy its own sDist list and pile.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;


namespace GARMERIO
{
    internal class AbutmentBlockDM : BaseBlock
    {
        #region --定义值---
        /// <summary>
        /// Selects the foundation branch in PartDrawTM and PartDrawEQ, and which of the eq* or cq*
        /// values the ecq* properties return; a value other than ZhuangZhu or ZhongLi draws no
        /// foundation in PartDrawTM but takes the non-ZhuangZhu path in PartDrawEQ.
        /// </summary>
        internal AbutmentData.QTType QtType;

        #region --公共项
        /// <summary>
        /// When true, the mid view skips the bearing rectangle and centreline, and PartDrawTM adds
        /// the overall width, pile text and pile-bottom level; both drawing methods then call
        /// RemoveDimLayer.
        /// </summary>
        internal bool IsDrawGeneral;
        #endregion

        #region --总体参数
        internal double MileStone;
        internal double Level;
        #endregion

        #region --桥台通用参数
        /// <summary>
        /// Height of the bearing rectangle drawn on the seat; it is the first term of Hm and of the
        /// left vertical dimension zzH + zlH.
        /// </summary>
        internal double zzH = 42;

        /// <summary>
        /// Distance from the seat corner pts[3] back to the bearing centreline; also the width of
        /// the bearing rectangle and of its dimension.
        /// </summary>
        internal double zzW = 290;

        /// <summary>
        /// Height of the line raised above the stem's top-left corner in the non-mid view, which is
        /// then closed over to above the seat corner.
        /// </summary>
        internal double blockH = 300;

        /// <summary>
        /// 台帽，台身的分界线
        /// </summary>
        internal double zlH = 800;

        /// <summary>
        /// 台身顶部宽度，只有顶部宽度变化时才有意义
        /// </summary>
        internal double zlW = 1000;

        /// <summary>
        /// 变坡折线宽度,只有变坡绘制时才用有意义
        /// </summary>
        internal double bqW = 800;

        /// <summary>
        /// 台身总高
        /// </summary>
        internal double tmH = 1500;

        /// <summary>
        /// 如果绘制侧坡，则为侧坡顶部的位置
        /// </summary>
        internal double dbH = 400;

        /// <summary>
        /// 顶部坡角处的H高度
        /// </summary>
        internal double dbW = 400;

        /// <summary>
        /// Thickness of the paving strip drawn above the top edge pts[4]–pts[5] in the mid view.
        /// </summary>
        internal double PvH = 160;

        /// <summary>
        /// When true, the back face drops straight to the base at x = tmW, Wtop loses dbW and the
        /// box top starts dbW left of tmW; when false, the outline steps out dbW past tmW and
        /// returns on a sloped edge.
        /// </summary>
        internal bool IsChaoKou = true;
        #endregion

        #region --桥台设置参数，型钢桥台，重力式桥台的步数，
        /// <summary>
        /// Top length of the box for ZhuangZhu, read through ecqL1; eqH and eqL2 are read through
        /// ecqH and ecqL2 in the same way.
        /// </summary>
        internal double eqL1 = 2000;
        /// <summary>
        /// 台背部分到基础的宽度
        /// </summary>
        internal double eqL2 = 500;
        /// <summary>
        /// Extra width at the back of the wall foot, 0 unless set; it widens tsWx and ctWx1 and
        /// moves the back foot pd4.
        /// </summary>
        internal double tsW4;
        /// <summary>
        /// 就是台帽的埋入宽度
        /// </summary>
        internal double tsB1;
        /// <summary>
        /// 矮箱靠台背面宽度
        /// </summary>
        internal double cqLx;

        /// <summary>
        /// With defaults Hm − eqH = 2342 − 800 = 1542 is the height dimensioned below the box's
        /// back face.
        /// </summary>
        internal double eqH = 800;

        internal double eqB = 400;

        /// <summary>
        /// Depth of the gravity wall below the base line; the cap top sits at y = −tsH, and the
        /// non-ZhuangZhu box slope runs down to that level.
        /// </summary>
        internal double tsH = 3000;

        /// <summary>
        /// Inset of the wall top from x = 0; tsW2 is the inset from x = tmW, so tsWs = tmW − tsW1 −
        /// tsW2.
        /// </summary>
        internal double tsW1 = 100;

        internal double tsW2 = 100;

        /// <summary>
        /// How far the wall's front foot reaches toward negative x at depth tsH: pd3.X = tsW1 −
        /// tsW3 = −500 by default.
        /// </summary>
        internal double tsW3 = 600;

        /// <summary>
        /// Height of the front-face kink pd5 above the wall bottom; equal to tsH by default, which
        /// puts pd5 on pd1 and makes the front face one straight slope.
        /// </summary>
        internal double tsHx = 3000;

        /// <summary>
        /// Depth of the pile cap; piles and cushion start at its underside pd8.
        /// </summary>
        internal double ctH = 1500;

        /// <summary>
        /// Cap overhang in front of the wall foot pd3; with ctL2 behind, pd6.X + ctWx1 lands
        /// exactly ctL2 past pd4.
        /// </summary>
        internal double ctL1 = 400;

        internal double ctL2 = 200;

        /// <summary>
        /// Extra cap length beyond the box, counted in ctWx2 and in the dimension segment cqLx +
        /// ctLcqx.
        /// </summary>
        internal double ctLcqx = 200;

        /// <summary>
        /// Last entry of the pile spacing list in the box layout; the entry before it takes
        /// whatever remains of ctWx2.
        /// </summary>
        internal double ctPileX = 1500;

        /// <summary>
        /// Box depth and top length for non-ZhuangZhu types, read through ecqH and ecqL1.
        /// </summary>
        internal double cqH = 1000;

        internal double cqL1 = 2500;

        /// <summary>
        /// 与台帽相交的宽度
        /// </summary>
        internal double cqB1 = 400;

        /// <summary>
        /// 与台身相交的宽度
        /// </summary>
        internal double cqB2 = 1200;

        internal bool isPileSingleLine = true;

        /// <summary>
        /// Shared by both foundation branches; its PileDrawL, D, PileName and StartPoint position
        /// the title, pile text and level mark.
        /// </summary>
        internal Pile pile = new Pile();

        /// <summary>
        /// Pile spacings from the foundation's left reference point; drawing appends a remainder so
        /// the list spans the full width. The mid-view dimensions read element 0, so they need at
        /// least one entry.
        /// </summary>
        internal List<double> sDist = new List<double>();

        /// <summary>
        /// Thickness of the cushion drawn under the base or cap; cursionW is how far it reaches
        /// past each side.
        /// </summary>
        internal double cursionH = 100;

        internal double cursionW = 100;
        #endregion

        #region --矮箱相关的
        internal bool isDrawCQ = true;
        #endregion
        #endregion



        #region --构造函数
        public AbutmentBlockDM()
        {
            // By default the layout is 800 plus the remainder, e.g. [800, 1000] across tmW = 1800.
            sDist.Add(800);
        }

        #endregion
        #region --计算属性
        internal double Hm
        {
            // 42 + 800 + 1500 = 2342 with defaults; Draw shifts the drawing down by this amount.
            get { return zzH + zlH + tmH; }
        }

        internal double tmW
        {
            // 1000 + 800 = 1800 by default; the setter discards its value, so tmW changes only
            // through zlW and bqW.
            get { return zlW + bqW; }
            set { }
        }

        internal double Wtop
        {
            // Top edge from pts[3] to pts[5]: bqW = 800 without ChaoKou, bqW − dbW = 400 with it,
            // which keeps zlW + Wtop + dbW equal to tmW in the ChaoKou case.
            get
            {
                if (!IsChaoKou)
                    return tmW - zlW;
                return tmW - zlW - dbW;
            }
        }
        internal double Wsum { get { return zlW + bqW; } }

        internal double tsWs
        {
            get
            {
                // 1800 − 100 − 100 = 1600 with defaults.
                return tmW - tsW1 - tsW2;
            }
        }

        internal double tsWx
        {
            get
            {
                // 1600 + 600 + 0 = 2200 with defaults.
                return tsWs + tsW3 + tsW4;
            }
        }

        /// <summary>
        /// 承台底面的宽度，有挡土墙时的值
        /// </summary>
        internal double ctWx1
        {
            // 400 + 2200 + 200 = 2800 with defaults.
            get { return ctL1 + tsWx + ctL2; }
        }

        /// <summary>
        /// 承台底面的宽度，有矮箱时的值
        /// </summary>
        internal double ctWx2
        {
            // 400 + 600 + 1600 + 100 + 2500 + 200 = 5400 with defaults; tsW4 is not included.
            get { return ctL1 + tsW3 + tsWs + tsW2 + cqL1 + ctLcqx; }
        }

        /// <summary>
        /// Every non-ZhuangZhu type gets the cq* values; ecqL2 then becomes cqLx, 0 unless set.
        /// </summary>
        internal double ecqB { get { return QtType == AbutmentData.QTType.ZhuangZhu ? eqB : cqB1; } }

        internal double ecqH { get { return QtType == AbutmentData.QTType.ZhuangZhu ? eqH : cqH; } }

        internal double ecqL1 { get { return QtType == AbutmentData.QTType.ZhuangZhu ? eqL1 : cqL1; } }

        internal double ecqL2 { get { return QtType == AbutmentData.QTType.ZhuangZhu ? eqL2 : cqLx; } }
        #endregion

        public object Clone()
        {
            // MemberwiseClone copies the value fields; sDist and pile are then replaced so the
            // copy can change them without touching this instance.
            AbutmentBlockDM castBlock = (AbutmentBlockDM)this.MemberwiseClone();
            castBlock.sDist = new List<double>(this.sDist);
            castBlock.pile = (Pile)this.pile.Clone();
            return castBlock;
        }

        #region --绘图函数
        public override void Draw(DatabaseToAcad block)
        {
            // With the box, the outline uses the non-mid form (seat line, cap width ctWx2);
            // without it, the mid form (paving, bearing, ctWx1).
            if (isDrawCQ)
            {
                PartDrawTM(block, false);
            }
            else
            {
                PartDrawTM(block, true);
            }
            if (isDrawCQ)
            {
                DatabaseToAcad dc = new DatabaseToAcad(block.style.BlockScale);
                PartDrawEQ(dc);

                block.Append(dc);
            }
            // Moves (zlW, Hm), the top of the seat face pts[4], to the origin; it runs after the
            // append so it is issued once for the combined content.
            block.MoveBlock(new Vector3d(-zlW, -Hm, 0));
        }

        /// <summary>
        /// 绘制桥台台身和基础
        /// </summary>
        /// <param name="block"></param>
        private void PartDrawTM(DatabaseToAcad block, bool isDrawMid)
        {
            List<Point3d> pts = new List<Point3d>();
            // Ten slots hold corners pts[0]–pts[9]; pts[8] and pts[9] are filled only in the
            // non-ChaoKou outline.
            CalveFen.Array2.Resize(ref pts, 10);
            //台身起始高
            double zzbh = zlW;
            double wsd = Wtop;
            double wdb = dbW;
            // Sum of the top dimension chain: tmW with ChaoKou, tmW + dbW without, where it is the
            // x of pts[7].
            double wd = zzbh + wsd + wdb;
            double htop = tmH + zzH + zlH;

            //绘制台身外形图
            #region 绘制台身
            double HZ = dbW;
            // Both equal dbW and set the two drops of the non-ChaoKou outline below pts[7].
            double HS = dbW;
            double JX = block.style.DimOffset;
            Point3d pZeroLeft = new Point3d(0, 0, 0);
            Point3d pZeroRight = new Point3d(tmW, 0, 0);
            block.AddLine(pZeroLeft, pZeroRight, CommonLayer.gz1layer);

            #region 绘制外形尺寸
            pts[0] = new Point3d(tmW, 0, 0);//台身右下角
            pts[1] = new Point3d(0, 0, 0);//台身左下角
            pts[2] = new Point3d(0, tmH, 0);//台身左上角
            pts[3] = new Point3d(zzbh, tmH, 0);//台帽顶面左下角
            pts[4] = new Point3d(zzbh, tmH + zzH + zlH, 0);//台帽顶部左下角
            pts[5] = new Point3d(zzbh + wsd, tmH + zzH + zlH, 0);//台帽侧面凸出的下角
            pts[6] = new Point3d(zzbh + wsd, tmH + zzH + zlH - dbH, 0);//船帽底面的右下角
            block.AddLine(pts[1], pts[2], CommonLayer.gz1layer);
            block.AddLine(pts[2], pts[3], CommonLayer.gz1layer);
            block.AddLine(pts[3], pts[4], CommonLayer.gz1layer);
            block.AddLine(pts[4], pts[5], CommonLayer.gz1layer);
            block.AddLine(pts[5], pts[6], CommonLayer.gz1layer);
            if (IsChaoKou)
            {
                // With defaults pts[6] = (1400, 1942) and pts[7] = (1800, 1942), then straight
                // down at x = tmW.
                pts[7] = new Point3d(wd, tmH + zzH + zlH - dbH, 0);//台帽底面的右下角
                block.AddLine(pts[6], pts[7], CommonLayer.gz1layer);
                block.AddLine(pts[7], pts[0], CommonLayer.gz1layer);
            }
            else
            {
                // The edge runs out to (tmW + dbW, tmH − dbH), drops dbW, slopes back to x = tmW
                // and falls to pts[0]; defaults give (2200, 1100), (2200, 700), (1800, 300).
                pts[7] = new Point3d(wd, tmH - dbH, 0);//台帽底面的右下角
                pts[8] = new Point3d(wd, tmH - dbH - HS, 0);//台帽第二个角
                pts[9] = new Point3d(zzbh + wsd, tmH - dbH - HS - HZ, 0);//台帽第二个角
                block.AddLine(pts[6], pts[7], CommonLayer.gz1layer);
                block.AddLine(pts[7], pts[8], CommonLayer.gz1layer);
                block.AddLine(pts[8], pts[9], CommonLayer.gz1layer);
                block.AddLine(pts[9], pts[0], CommonLayer.gz1layer);
            }
            #endregion
            #endregion
            #region --绘制水平尺寸线
            if (!isDrawMid)
            {
                Point3d pts1 = new Point3d(pts[2].X, pts[2].Y + blockH, 0);
                Point3d pts2 = new Point3d(pts[3].X, pts[3].Y + blockH, 0);
                block.AddLine(pts[2], pts1, CommonLayer.gz1layer);
                block.AddLine(pts1, pts2, CommonLayer.gz1layer);
            }
            if (isDrawMid)
            {
                Point3d pp1 = new Point3d(pts[4].X, pts[4].Y + PvH, 0);
                Point3d pp2 = new Point3d(pts[5].X, pts[5].Y + PvH, 0);
                block.AddLine(pp1, pp2, CommonLayer.gz2layer);
                block.AddLine(pp1, pts[4], CommonLayer.gz2layer);
                block.AddLine(pp2, pts[5], CommonLayer.gz2layer);
                block.AddTextDim(new Point3d((pp1.X + pp2.X) * 0.5, pp1.Y - PvH * 0.5, 0), "后浇铺装", 1);
                if (!this.IsDrawGeneral)
                {
                    block.AddCenterSquare(new Point3d(pts[3].X - zzW, pts[3].Y + zzH * 0.5, 0), zzW, zzH, CommonLayer.gz1layer);
                    Point3d ptl1 = new Point3d(pts[3].X - zzW, pts[3].Y + zlH, 0);
                    // Ends DimFirstLayer above y = tmH − htop = −(zzH + zlH), below the base line.
                    Point3d ptl2 = new Point3d(pts[3].X - zzW, pts[3].Y - htop + block.style.DimFirstLayer, 0);
                    block.AddLine(ptl1, ptl2, CommonLayer.cenlayer);
                    block.AddTextDim(new Point3d(ptl1.X, ptl1.Y - block.style.BlockScale, 0), "支座中心线", 2);

                    block.AddDimContinueHori(new Point3d(pts[3].X - zzW, pts[3].Y, 0), block.style.DimFirstLayer, zzW);
                }
            }
            block.AddMileStone(pts[5] - Vector3d.YAxis * dbH, pts[5] + Vector3d.YAxis * 20 * block.style.BlockScale, "桥台桩号");
            Point3d pH1 = new Point3d(pts[1].X, pts[4].Y + block.style.DimSecondLayer, 0);
            // Top chain zlW, Wtop, dbW placed DimSecondLayer above the top edge.
            block.AddDimContinueHori(pH1, block.style.DimFirstLayer, zzbh, wsd, wdb);
            Point3d pV2 = new Point3d(pts[1].X - JX, pts[1].Y, 0);
            block.AddDimContinueVertiDU(pV2, block.style.DimFirstLayer, tmH, zzH + zlH);
            if (isDrawMid)
                block.AddDimContinueVertiDU(new Point3d(pts[1].X + tmW + block.style.BlockScale, pts[1].Y, 0), -block.style.DimFirstLayer, htop - dbH, dbH);

            // Left reference for piles and general dimensions: the origin for ZhuangZhu and types
            // without a foundation branch, the cap's underside corner pd8 for ZhongLi.
            Point3d vs1 = new Point3d(0, 0, 0);

            if (QtType == AbutmentData.QTType.ZhuangZhu)
            {
                #region --绘制桩基

                Point3d vs3, vs4;
                vs3 = new Point3d(-cursionW, 0, 0);
                vs4 = new Point3d(tmW + cursionW, 0, 0);

                Point3d vs5, vs6;
                vs5 = new Point3d(-cursionW, -cursionH, 0);
                vs6 = new Point3d(tmW + cursionW, -cursionH, 0);

                block.AddLine(vs3, vs5, CommonLayer.gz1layer);
                block.AddLine(vs4, vs6, CommonLayer.gz1layer);
                block.AddLine(vs5, vs6, CommonLayer.gz1layer);
                block.AddLine(vs3, new Point3d(vs3.X + cursionW, vs3.Y, 0), CommonLayer.gz1layer);
                block.AddLine(vs4, new Point3d(vs4.X - cursionW, vs4.Y, 0), CommonLayer.gz1layer);
                block.AddDimContinueVertiDU(new Point3d(pV2.X, pV2.Y - cursionH, 0), block.style.DimFirstLayer, cursionH);

                List<double> HorDist = new List<double>(sDist);
                // The last spacing is the rest of tmW, e.g. [800] becomes [800, 1000]; spacings
                // summing past tmW give a negative remainder.
                HorDist.Add(tmW - CalveFen.Math2.sum(HorDist));

                this.pile.DrawLMArray(block, vs1, HorDist, cursionH, true);

                if (isDrawMid)
                {
                    List<double> HorDist2 = new List<double>(sDist);
                    // Starts the rotated dimension at the first pile position on the base and ends
                    // it below the bearing centreline.
                    Point3d pr1 = new Point3d(pts[1].X + HorDist2[0], pts[1].Y, 0);
                    Point3d pr2 = new Point3d(pts[3].X - zzW, pts[3].Y - block.style.DimSecondLayer, 0);
                    block.AddDimRotatedHori(pr1, pr2, -ctH * 0.5, 0, "");
                }
                block.AddTitle(new Point3d(tmW * 0.5, -pile.PileDrawL - block.style.DimSecondLayer, 0), "1-1");
                #endregion
            }
            else if (QtType == AbutmentData.QTType.ZhongLi)
            {
                #region --绘制重力式挡土墙
                // Defaults give pd1 (100, 0), pd2 (1700, 0), pd3 (−500, −3000), pd4 (1700, −3000).
                Point3d pd1 = new Point3d(tsW1, 0, 0);
                Point3d pd2 = new Point3d(tmW - tsW2, 0, 0);
                Point3d pd3 = new Point3d(tsW1 - tsW3, -tsH, 0);
                Point3d pd4 = new Point3d(tmW - tsW2 + tsW4, -tsH, 0);
                Point3d pd5 = new Point3d(pd1.X, pd3.Y + tsHx, 0); ;


                // Both widths start at pd6 = (pd3.X − ctL1, −tsH) = (−900, −3000).
                double ctWidth = isDrawMid ? ctWx1 : ctWx2;
                Point3d pd6 = new Point3d(pd3.X - ctL1, pd3.Y, 0);
                Point3d pd7 = new Point3d(pd6.X + ctWidth, pd6.Y, 0);
                Point3d pd8 = new Point3d(pd6.X, pd6.Y - ctH, 0);
                Point3d pd9 = new Point3d(pd7.X, pd7.Y - ctH, 0);

                Point3d pda = new Point3d(pd8.X - cursionW, pd8.Y, 0);
                Point3d pdb = new Point3d(pd9.X + cursionW, pd9.Y, 0);
                Point3d pdc = new Point3d(pda.X, pda.Y - cursionH, 0);
                Point3d pdd = new Point3d(pdb.X, pdb.Y - cursionH, 0);


                block.AddLine(pd1, pd5, CommonLayer.gz1layer);
                block.AddLine(pd5, pd3, CommonLayer.gz1layer);
                // Only the two faces are drawn; the wall bottom lies on the cap top pd6–pd7.
                block.AddLine(pd2, pd4, CommonLayer.gz1layer);

                block.AddLine(pd6, pd7, CommonLayer.gz1layer);
                block.AddLine(pd6, pd8, CommonLayer.gz1layer);
                block.AddLine(pd7, pd9, CommonLayer.gz1layer);

                block.AddLine(pda, pdb, CommonLayer.gz1layer);
                block.AddLine(pdc, pdd, CommonLayer.gz1layer);
                block.AddLine(pda, pdc, CommonLayer.gz1layer);
                block.AddLine(pdb, pdd, CommonLayer.gz1layer);

                vs1 = pd8;

                Point3d pv1 = pd8;
                if (isDrawMid)
                {
                    List<double> HorDist = new List<double>(sDist);
                    HorDist.Add(ctWx1 - CalveFen.Math2.sum(HorDist));
                    this.pile.DrawLMArray(block, vs1, HorDist, cursionH, true);
                }
                else
                {
                    List<double> HorDist = new List<double>(sDist);
                    // Keeps ctPileX last and fills the middle: 5400 − 800 − 1500 = 3100, giving
                    // [800, 3100, 1500].
                    HorDist.Add(ctWx2 - CalveFen.Math2.sum(sDist) - ctPileX);
                    HorDist.Add(ctPileX);
                    this.pile.DrawLMArray(block, vs1, HorDist, cursionH, true);

                    // A line at ctWx1 marks where the wall-only cap would end; the dimension
                    // splits the rest into 5400 − 2800 − 0 − 200 = 2400 and cqLx + ctLcqx = 200.
                    Point3d pv2 = new Point3d(pv1.X + ctWx1, pv1.Y, 0);
                    Point3d pv3 = new Point3d(pv1.X + ctWx1, pv1.Y + ctH, 0);
                    block.AddLine(pv2, pv3, CommonLayer.gz2layer);
                    block.AddDimContinueHori(pv3, block.style.DimFirstLayer, ctWx2 - ctWx1 - cqLx - ctLcqx, cqLx + ctLcqx);
                }

                Point3d hs1 = new Point3d(0, -block.style.DimOffset, 0);
                block.AddDimContinueHori(hs1, -block.style.DimFirstLayer, tsW1, tsWs, tsW2);
                // This chain sums to ctWx1, not ctWx2, even with the box.
                block.AddDimContinueHori(pd6, block.style.DimFirstLayer, ctL1, tsW3, tsWs, tsW4, ctL2);

                Point3d vx = new Point3d(pv1.X - block.style.DimFirstLayer, pv1.Y, 0);
                block.AddDimContinueVertiDU(vx, block.style.DimFirstLayer, ctH, tsH);
                if (isDrawMid)
                {
                    List<double> HorDist = new List<double>(sDist);
                    Point3d p1 = new Point3d(pv1.X + HorDist[0], pv1.Y, 0);
                    Point3d p2 = new Point3d(pts[3].X - zzW, pts[3].Y - block.style.DimSecondLayer, 0);
                    block.AddDimRotatedHori(p1, p2, -ctH * 0.5, 0, "");
                }

                Point3d mid = AcadAssist.Mid(pd8, pd9);
                block.AddTitle(new Point3d(mid.X, mid.Y - pile.PileDrawL - block.style.DimSecondLayer, 0), "1-1");

                #endregion
            }

            #region -绘制基础附加信息--桩基尺寸,桩孔标高
            if (IsDrawGeneral)
            {
                block.RemoveDimLayer();
                block.AddDimContinueHori(pZeroLeft, -cursionH - block.style.DimFirstLayer, tmW);
                if (sDist.Count > 0)
                {
                    // The remaining spacings, plus the box layout's middle remainder for ZhongLi,
                    // go to the pile text; ctPileX is not added.
                    Point3d pt1 = new Point3d(vs1.X + sDist[0], pile.StartPoint.Y, 0);
                    List<double> lDis = new List<double>(sDist);
                    lDis.RemoveAt(0);
                    if (isDrawCQ && (QtType == AbutmentData.QTType.ZhongLi))
                    {
                        lDis.Add(ctWx2 - CalveFen.Math2.sum(sDist) - ctPileX);
                    }
                    block.AddDimPileText(pile.D, pile.PileName, pt1, lDis, pile.PileDrawL);
                    // Placed half a pile diameter plus DimFirstLayer right of the position
                    // sum(sDist), PileDrawL below vs1.
                    Point3d pt2 = new Point3d(vs1.X + CalveFen.Math2.sum(sDist) + pile.D * 0.5 + block.style.DimFirstLayer, vs1.Y - pile.PileDrawL, 0);
                    block.AddLevel(pt2, "桩底标高", true);
                }
            }
            #endregion
            #endregion
        }

        internal void PartDrawEQ(DatabaseToAcad block)
        {
            double ts1 = zzH + zlH;
            double ts2 = tmH;
            // ts1 + ts2 equals Hm, so pt1 is the top back corner (tmW, Hm) from which both box
            // shapes extend right.
            Point3d pt1 = new Point3d(tmW, ts1 + ts2, 0);
            if (QtType == AbutmentData.QTType.ZhuangZhu)
            {
                #region 绘制型钢墩座
                Point3d vs1 = new Point3d(pt1.X + (IsChaoKou ? -dbW : 0), pt1.Y, 0);
                Point3d vs2 = new Point3d(pt1.X, pt1.Y - ts1 - ts2, 0);

                // Closed shape of top, back face, slope to vs5 at ecqL2 on the base, and base;
                // defaults give vs3 (3800, 2342), vs4 (3800, 1542), vs5 (2300, 0).
                Point3d vs3 = new Point3d(pt1.X + ecqL1, pt1.Y, 0);
                Point3d vs4 = new Point3d(pt1.X + ecqL1, vs3.Y - ecqH, 0);
                Point3d vs5 = new Point3d(vs2.X + ecqL2, vs2.Y, 0);

                block.AddLine(vs1, vs3, CommonLayer.gz1layer);
                block.AddLine(vs3, vs4, CommonLayer.gz1layer);
                block.AddLine(vs4, vs5, CommonLayer.gz1layer);
                block.AddLine(vs2, vs5, CommonLayer.gz1layer);

                block.AddSlopToLeft(new Point3d(vs1.X + ecqL1 * 0.5, vs1.Y + block.style.BlockScale * 0.5, 0), "iR%", 0);

                Point3d pe1 = new Point3d(vs3.X - ecqL1, vs1.Y + block.style.DimSecondLayer, 0);
                block.AddDimContinueHori(pe1, block.style.DimFirstLayer, ecqL1);
                Point3d pe2 = new Point3d(vs2.X, vs2.Y - cursionH - block.style.DimOffset, 0);
                block.AddDimContinueHori(pe2, -block.style.DimFirstLayer, vs5.X - vs2.X);

                // This is the height from the underside of the slab down to the foundation line.
                // The bearing pad zzH is included, as the slab top at pt1 stands zzH + zlH + tmH high.
                double HeiRemain = tmH + zlH + zzH - ecqH;
                block.AddDimContinueVertiDU(new Point3d(vs3.X + block.style.DimOffset, vs3.Y, 0), block.style.DimFirstLayer, -ecqH, -HeiRemain);
                #endregion
            }
            else
            {
                #region 绘制型钢重力式
                Point3d vs1 = new Point3d(pt1.X + (IsChaoKou ? -dbW : 0), pt1.Y, 0);
                Point3d vs2 = new Point3d(pt1.X, pt1.Y - ts1 - ts2, 0);

                Point3d vs3 = new Point3d(pt1.X + ecqL1, pt1.Y, 0);
                Point3d vs4 = new Point3d(pt1.X + ecqL1, vs3.Y - ecqH, 0);
                // The slope ends at the wall bottom −tsH, ecqL1 − ecqL2 past tmW, (4300, −3000)
                // with defaults; the shape is left open there.
                Point3d vs5 = new Point3d(vs2.X + ecqL1 - ecqL2, vs2.Y - tsH, 0);

                block.AddLine(vs1, vs3, CommonLayer.gz1layer);
                block.AddLine(vs3, vs4, CommonLayer.gz1layer);
                block.AddLine(vs4, vs5, CommonLayer.gz1layer);

                block.AddSlopToLeft(new Point3d(vs1.X + ecqL1 * 0.5, vs1.Y + block.style.BlockScale * 0.5, 0), "iR%", 0);

                Point3d pe1 = new Point3d(vs3.X - ecqL1, vs1.Y + block.style.DimSecondLayer, 0);
                block.AddDimContinueHori(pe1, block.style.DimFirstLayer, ecqL1);

                // 2342 + 3000 − 1000 = 4342 with defaults, so the vertical chain ends at the cap
                // top −tsH.
                double HeiRemain = ts1 + ts2 + tsH - ecqH;
                block.AddDimContinueVertiDU(new Point3d(vs3.X + block.style.DimOffset, vs3.Y, 0), block.style.DimFirstLayer, -ecqH, -HeiRemain);
                #endregion
            }
            if (IsDrawGeneral)
            {
                block.RemoveDimLayer();
            }
        }
        #endregion

        internal enum QTType
        {
            ZhuangZhu = 0,
            ZhongLi = 1,
            Leban = 2,
        }
    }
}

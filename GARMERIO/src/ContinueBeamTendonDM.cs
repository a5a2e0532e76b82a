/*
 * Draws a beam cross-section with its prestressing tendon points, their name labels, anchor
 * details and dimension chains. Draw first renders the section outline on temporarily swapped
 * layers, then walks the webs one band at a time. For each band it collects the web, top-slab and
 * bottom-slab dots that fall inside it, writes a label position into each dot's textDot, draws
 * circles, gear details and labels, and adds vertical and anchor dimensions. After the bands it
 * adds horizontal dimension chains along the top and bottom, a centre line and a title. The nested
 * comparers supply the sort orders that the label layout depends on.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    #region 参数类

    /// <summary>
    /// 钢束块
    /// </summary>
    internal class ContinueBeamTendonDM : BaseBlock
    {
        /// <summary>
        /// 钢束的类中有绘制中线。但是这只是草图，所以不绘
        /// </summary>
        public bool isDrawTendonCenterLine = false;

        /// <summary>
        /// 梁截面
        /// </summary>
        internal ContinueBeamSect sect = new ContinueBeamSect();
        /// <summary>
        /// 有腹板钢束标准大点半径
        /// </summary>
        public double tendonSectDotRadiuFb = 80;
        /// <summary>
        /// 无腹板钢束标准大点半径
        /// </summary>
        public double tendonSectDotRadiuTD = 50;

        /// <summary>
        /// 有腹板钢束在腹板里边偏移量
        /// </summary>
        public double tendonFubanMbL = 150;
        /// <summary>
        /// 无腹板钢束在板里边偏移量
        /// </summary>
        public double tendonTDbanMbL = 150;
        /// <summary>
        /// 文字实际高度,尺寸距过场是此高度的随倍数关系(建议值3)
        /// </summary>
        public double tendonTextHeightReal = 3;

        /// <summary>
        /// 圆心是否有中心线
        /// </summary>
        public bool isTendonDotHaveCL = true;

        /// <summary>
        /// 有腹板钢束的文字在梁顶和梁外的书间距离（距离板边）
        /// </summary>
        public double upTextPos = 28;
        /// <summary>
        /// 有腹板钢束的文字在梁顶和梁外的书间距离（距离板边）
        /// </summary>        
        public double downTextPos = 24;

        /// <summary>
        /// Only the first entry is read. When the list is empty, 200 is used for the web offset
        /// lines and the aligned side-web dimensions are skipped.
        /// </summary>
        public List<double> dimSideFubanOffset = new List<double>();

        [Serializable]
        /// <summary>
        /// 张拉点：客户可能会把多个张拉点设置到同一位置
        /// </summary>
        internal class TendonDotFb : ICloneable
        {
            /// <summary>
            /// MemberwiseClone copies the value fields and the Point3d structs. The two double
            /// lists are then replaced by new lists, so adding to or removing from one copy's lists
            /// leaves the other copy unchanged.
            /// </summary>
            public object Clone()
            {
                TendonDotFb tdfb = (TendonDotFb)this.MemberwiseClone();
                tdfb.arrPosToFb = new List<double>(this.arrPosToFb);
                tdfb.arrPWOffset = new List<double>(this.arrPWOffset);
                return tdfb;
            }
            #region 张拉点基本信息

            /// <summary>
            /// Draw uses XtoPeek to bin top- and bottom-slab dots into web bands and to order their
            /// labels. It uses YtoBeam to order web dots and as the length of anchor dimensions.
            /// </summary>
            public double XtoPeek;
            public double YtoBeam;
            public Point3d tendonDot;
            public Point3d textDot;
            public string tendonName = "FX";//FX1
            public string GearName = "C1";

            public bool isHaveGear;
            public TendonType type;
            public GearBlockStruct.GearType GearType = GearBlockStruct.GearType.CaoKou;
            public GearBlockStruct GearBlock;

            public List<double> arrPosToFb = new List<double>();
            public List<double> arrPWOffset = new List<double>();

            #endregion

            /// <summary>
            /// 获取有钢束名的钢束信息集
            /// </summary>
            /// <param name="tendonName"></param>
            /// <returns></returns>
            public static List<TendonDotFb> GetTendonDots(List<TendonDotFb> arrDots, string tendonName)
            {
                // Returns a new list of the dots whose tendonName equals the given name exactly
                // (ordinal, case-sensitive), in input order; it is empty when nothing matches. The
                // entries are the same instances as in arrDots, so Draw's writes to textDot
                // through this list reach the originals.
                List<TendonDotFb> arrBackDots = new List<TendonDotFb>();
                for (int i = 0; i < arrDots.Count; i++)
                {
                    if (arrDots[i].tendonName == tendonName)
                    {
                        arrBackDots.Add(arrDots[i]);
                    }
                }
                return arrBackDots;
            }
        }

        /// <summary>
        /// Draw bins web dots by tendonDot.X and top- and bottom-slab dots by XtoPeek. A dot that
        /// falls in no band is never drawn by the band loop.
        /// </summary>
        public List<TendonDotFb> fubanTendonDot = new List<TendonDotFb>();
        public List<TendonDotFb> upsideTendonDot = new List<TendonDotFb>();
        public List<TendonDotFb> downTendonDot = new List<TendonDotFb>();

        /// <summary>
        /// 实际钢束文字高度
        /// </summary>
        public double tendonTextHeight
        {
            // Scales the paper text height to drawing units; for example, 3 with a DimScale of 100
            // gives 300. Draw also uses this value as the label spacing step and as the row
            // height.
            get { return this.tendonTextHeightReal * this.DimScale; }
        }

        public object Clone()
        {
            // MemberwiseClone shares every reference. sect is then cloned and the three dot lists
            // are rebuilt, but the new lists hold the same TendonDotFb instances, so a later Draw
            // on either copy rewrites textDot on dots shared by both; dimSideFubanOffset also
            // stays shared.
            ContinueBeamTendonDM btd = (ContinueBeamTendonDM)this.MemberwiseClone();
            btd.sect = (ContinueBeamSect)this.sect.Clone();
            btd.fubanTendonDot = new List<TendonDotFb>();
            for (int i = 0; i < this.fubanTendonDot.Count; i++)
                btd.fubanTendonDot.Add(this.fubanTendonDot[i]);
            btd.upsideTendonDot = new List<TendonDotFb>();
            for (int i = 0; i < this.upsideTendonDot.Count; i++)
                btd.upsideTendonDot.Add(this.upsideTendonDot[i]);
            btd.downTendonDot = new List<TendonDotFb>();
            for (int i = 0; i < this.downTendonDot.Count; i++)
                btd.downTendonDot.Add(this.downTendonDot[i]);
            return btd;
        }

        #region 绘制
        /// <summary>
        /// 橘红色线绘制,只能绘制在Model空间
        /// </summary>
        /// <param name="block"></param>
        public override void Draw(DatabaseToAcad block)
        {
            // The CommonLayer layer names are static and shared. They are saved, pointed at the
            // gz3/gz4 layers so the section outline draws there, and restored right after the
            // section is drawn, before any other drawing reads them.
            string tempgz1 = CommonLayer.gz1layer;
            string tempgz2 = CommonLayer.gz2layer;

            CommonLayer.gz1layer = CommonLayer.gz3layer;
            CommonLayer.gz2layer = CommonLayer.gz4layer;
            this.sect.isDrawStructNoDim = true;
            this.sect.Draw(block);
            CommonLayer.gz1layer = tempgz1;
            CommonLayer.gz2layer = tempgz2;

            // 腹板处与顶板、底板距离集
            List<double> arrFubanDistTop = this.sect.GetFubanDistToSideTop();
            // Draw treats entry i as the step from the previous web (or from the left edge at
            // -bLl) to the next one. The bottom list must have at least as many entries as the top
            // list, because both are indexed with i and i + 1.
            List<double> arrFubanDistDown = this.sect.GetFubanDistToSideDown();

            //定义顶板、底板X轴范围
            double LtopX = -this.sect.bLl, RtopX = -this.sect.bLl + arrFubanDistTop[0],
            LdwonX = -this.sect.bLl, RdwonX = -this.sect.bLl + arrFubanDistDown[0];
            // sLeft tracks the x position of the web in the current band.
            double sLeft = -this.sect.bLl;

            // Band i contains the web at sLeft and reaches from the previous band's right edge to
            // midway toward the next web; the first band starts at -bLl and the last ends at the
            // far edge. The i == 0 case is tested before the last-band case. Example: bLl 5000 and
            // spacings 1000, 4000, 4000, 1000 give webs at -4000, 0 and 4000, with right edges at
            // -2000, 2000 and 5000.
            for (int i = 0; i < arrFubanDistTop.Count - 1; i++)
            {
                sLeft += arrFubanDistTop[i];
                if (i == 0)
                {
                    RtopX += arrFubanDistTop[i + 1] * 0.5;
                    RdwonX += arrFubanDistDown[i + 1] * 0.5;
                }
                else if (i == arrFubanDistTop.Count - 2)
                {
                    RtopX += arrFubanDistTop[i] * 0.5 + arrFubanDistTop[i + 1];
                    RdwonX += arrFubanDistDown[i] * 0.5 + arrFubanDistDown[i + 1];
                }
                else
                {
                    RtopX += arrFubanDistTop[i] * 0.5 + arrFubanDistTop[i + 1] * 0.5;
                    RdwonX += arrFubanDistDown[i] * 0.5 + arrFubanDistDown[i + 1] * 0.5;
                }

                List<TendonDotFb> arrFubanTDB = new List<TendonDotFb>();
                List<TendonDotFb> arrUPTDB = new List<TendonDotFb>();
                List<TendonDotFb> arrUP1 = new List<TendonDotFb>();
                List<TendonDotFb> arrDownTDB = new List<TendonDotFb>();
                List<TendonDotFb> arrDown1 = new List<TendonDotFb>();

                for (int j = 0; j < this.fubanTendonDot.Count; j++)
                {
                    // Web dots are binned with the bottom-slab range over the half-open interval
                    // (left, right], so a dot exactly on a band edge belongs to the band on its
                    // left.
                    if (this.fubanTendonDot[j].tendonDot.X > LdwonX && this.fubanTendonDot[j].tendonDot.X <= RdwonX)
                    {
                        arrFubanTDB.Add(this.fubanTendonDot[j]);
                    }
                }
                for (int j = 0; j < this.upsideTendonDot.Count; j++)
                {
                    // Slab dots left of the web go to the first list; the rest, including a dot
                    // exactly at sLeft, go to the second. Labels on each side are then placed
                    // outward from the web.
                    if (this.upsideTendonDot[j].XtoPeek > LtopX && this.upsideTendonDot[j].XtoPeek <= RtopX)
                    {
                        if (this.upsideTendonDot[j].XtoPeek < sLeft)
                        {
                            arrUPTDB.Add(this.upsideTendonDot[j]);
                        }
                        else
                        {
                            arrUP1.Add(this.upsideTendonDot[j]);
                        }

                    }
                }
                for (int j = 0; j < this.downTendonDot.Count; j++)
                {
                    if (this.downTendonDot[j].XtoPeek > LdwonX && this.downTendonDot[j].XtoPeek <= RdwonX)
                    {
                        if (this.downTendonDot[j].XtoPeek < sLeft)
                        {
                            arrDownTDB.Add(this.downTendonDot[j]);
                        }
                        else
                        {
                            arrDown1.Add(this.downTendonDot[j]);
                        }
                    }
                }

                //绘制钢束张拉点
                //按钢束名分类，使相同的钢束名水平居中显示
                List<string> arrLastFbName = new List<string>();
                // Sorting by YtoBeam first fixes the order in which names are met, and so which
                // label row m each name gets. Dots with equal YtoBeam have no guaranteed order,
                // because List.Sort is unstable.
                arrFubanTDB.Sort(new CompairTendonDotFbY());
                for (int j = 0; j < arrFubanTDB.Count; j++)
                {
                    if (!arrLastFbName.Contains(arrFubanTDB[j].tendonName))
                    {
                        arrLastFbName.Add(arrFubanTDB[j].tendonName);
                    }
                }
                // 钢束种类中钢束最大值
                int maxTendioNum = 0;
                // Each name gets its own row, offset by m text heights down from the top label
                // line or up from the bottom one. maxTendioNum records the widest row so that the
                // slab labels can be pushed clear of it.
                for (int m = 0; m < arrLastFbName.Count; m++)
                {
                    List<TendonDotFb> arrTendonist = TendonDotFb.GetTendonDots(arrFubanTDB, arrLastFbName[m]);
                    maxTendioNum = Math.Max(maxTendioNum, arrTendonist.Count);
                    arrTendonist.Sort(new CompairTendonDotX());
                    // The centring term is meant to place a name's labels symmetrically about the
                    // web. Note that startPointX grows by h at each step after the first. For
                    // example, with 3 labels the positions are sLeft−h, sLeft, and sLeft+h.
                    double startPointX = sLeft - tendonTextHeight * (arrTendonist.Count - 1) * .5;
                    for (int z = 0; z < arrTendonist.Count; z++)
                    {
                        if (z > 0) startPointX += tendonTextHeight;
                        Point3d PTop = new Point3d(startPointX,
                            this.upTextPos * block.style.BlockScale - m * tendonTextHeight, 0);
                        Point3d PDown = new Point3d(startPointX,
                            -this.sect.H - this.downTextPos * block.style.BlockScale + m * tendonTextHeight, 0);
                        // Web labels go below the beam only when there are no top-slab dots at all
                        // but some bottom-slab dots; otherwise they go above.
                        if (this.upsideTendonDot.Count == 0 && this.downTendonDot.Count != 0)
                        {
                            arrTendonist[z].textDot = PDown;
                        }
                        else
                        {
                            arrTendonist[z].textDot = PTop;
                        }
                    }
                }

                // Shifts slab labels sideways by half the widest web-label row plus one text
                // height. Example: a text height of 300 and three labels in the widest row give
                // 0.5·300·3 + 300 = 750.
                Vector3d vo = new Vector3d(this.tendonTextHeight * .5 * maxTendioNum + tendonTextHeight, 0, 0);
                Vector3d voDown = new Vector3d(this.tendonTextHeight * .5 * maxTendioNum + tendonTextHeight, 0, 0);

                // Reversing the ascending XtoPeek sort puts the left-side dot nearest the web
                // first, so k = 0 sits closest to the web and later labels step outward. With the
                // 750 shift, the left labels fall at sLeft−750, sLeft−1050 and so on.
                arrUPTDB.Sort(new CompairTendonDotFbX()); arrUPTDB.Reverse();
                arrUP1.Sort(new CompairTendonDotFbX());
                for (int k = 0; k < arrUPTDB.Count; k++)
                {
                    Point3d ptUP = new Point3d(sLeft - k * this.tendonTextHeight,
                        this.upTextPos * block.style.BlockScale, 0);
                    arrUPTDB[k].textDot = ptUP - vo;
                }
                for (int k = 0; k < arrUP1.Count; k++)
                {
                    Point3d ptUP = new Point3d(sLeft + k * this.tendonTextHeight,
                        this.upTextPos * block.style.BlockScale, 0);
                    arrUP1[k].textDot = ptUP + vo;
                }

                arrDownTDB.Sort(new CompairTendonDotFbX()); arrDownTDB.Reverse();
                arrDown1.Sort(new CompairTendonDotFbX());
                // Bottom labels start one extra text height out because of (k + 1), so with the
                // same numbers the first left bottom label sits at sLeft−1050.
                for (int k = 0; k < arrDownTDB.Count; k++)
                {
                    Point3d ptUP = new Point3d(sLeft - (k + 1) * this.tendonTextHeight,
                      -this.sect.H - this.downTextPos * block.style.BlockScale, 0);
                    arrDownTDB[k].textDot = ptUP - voDown;
                }
                for (int k = 0; k < arrDown1.Count; k++)
                {
                    Point3d ptUP = new Point3d(sLeft + (k + 1) * this.tendonTextHeight,
                        -this.sect.H - this.downTextPos * block.style.BlockScale, 0);
                    arrDown1[k].textDot = ptUP + voDown;
                }
                // All dots of the band are drawn in one pass, after every textDot in the band has
                // been set.
                List<TendonDotFb> arrTD = new List<TendonDotFb>();
                arrTD.AddRange(arrFubanTDB);
                arrTD.AddRange(arrUPTDB);
                arrTD.AddRange(arrUP1);
                arrTD.AddRange(arrDownTDB);
                arrTD.AddRange(arrDown1);

                for (int t = 0; t < arrTD.Count; t++)
                {
                    // Only web tendons use the larger radius; every other type uses
                    // tendonSectDotRadiuTD.
                    double r = arrTD[t].type == TendonType.FuBanTendon ?
                        this.tendonSectDotRadiuFb : this.tendonSectDotRadiuTD;
                    Point3d dot = arrTD[t].tendonDot;
                    block.AddCircleWithCL(dot, r, 0, CommonLayer.gslayer, this.isTendonDotHaveCL);
                    // The gear detail is drawn only when the flag is set and a gear block exists.
                    if (arrTD[t].isHaveGear && arrTD[t].GearBlock != null)
                    {
                        //个性化处理
                        if (arrTD[t].type == TendonType.FuBanTendon)
                        {
                            arrTD[t].GearBlock.isDimDMLeft = false;
                        }
                        else
                        {
                            // Web tendons always dimension on the right; other tendons dimension
                            // on the left when the dot is at or left of the web.
                            arrTD[t].GearBlock.isDimDMLeft = dot.X > sLeft ? false : true;
                        }
                        arrTD[t].GearBlock.DrawDM(block, dot);
                    }
                    // The name and its enclosing square share textDot, so both follow the label
                    // layout set above.
                    block.AddText(arrTD[t].textDot, arrTD[t].tendonName, tendonTextHeight,
                        CommonLayer.txtlayer, true);

                    block.AddCenterSquare(arrTD[t].textDot, tendonTextHeight, CommonLayer.txtlayer);
                }

                //绘制尺寸信息
                List<Point3d> ptOne = this.sect.GetPointOffsetFb(
                    this.dimSideFubanOffset.Count > 0 ? this.dimSideFubanOffset[0] : 200);
                // ptOne holds web lines offset by the first configured offset, or by 200 when none
                // is set. Indices 0–1 serve the first band and 2–3 the last. The outline lines and
                // side-web dimensions are drawn only when sect.isUserDownCurve is false.
                if (!this.sect.isUserDownCurve)
                {
                    block.AddLine(ptOne[0], ptOne[1], CommonLayer.gz4layer);
                    block.AddLine(ptOne[2], ptOne[3], CommonLayer.gz4layer);
                    Point3d[] pt = this.sect.GetSideWebPoints();
                    // A side-web dimension is added only when that web edge is longer than 1, at
                    // least one web dot exists and an offset is configured. It runs between the
                    // midpoint of the web edge and the midpoint of a parallel line offset from it.
                    if (pt[1].DistanceTo(pt[4]) > 1 && this.fubanTendonDot.Count > 0 && this.dimSideFubanOffset.Count > 0)
                    {
                        Line leftLine = new Line(pt[1], pt[4]);
                        Line leftLine1 = AcadAssist.GetOffsetLineToLeft(leftLine, this.sect.Fbl - this.dimSideFubanOffset[0]);
                        block.AddDimAligned(AcadAssist.Mid(leftLine1.StartPoint, leftLine1.EndPoint),
                            AcadAssist.Mid(leftLine.StartPoint, leftLine.EndPoint), block.style.DimOffset);
                    }
                    if (pt[6].DistanceTo(pt[9]) > 1 && this.fubanTendonDot.Count > 0 && this.dimSideFubanOffset.Count > 0)
                    {
                        Line rightLine = new Line(pt[6], pt[9]);
                        Line rightLine1 = AcadAssist.GetOffsetLineToLeft(rightLine,
                            -this.sect.Fbr + this.dimSideFubanOffset[0]);
                        block.AddDimAligned(AcadAssist.Mid(rightLine.StartPoint, rightLine.EndPoint),
                            AcadAssist.Mid(rightLine1.StartPoint, rightLine1.EndPoint), block.style.DimOffset);
                    }
                }
                // The vertical chain includes the band's deck and bottom points plus every web
                // dot, sorted by Y. The first band dimensions to the left and the last band to the
                // right. Middle bands use the section points at sLeft, a 0.7-layer offset to the
                // left and Math.PI * 0.25 as the final argument.
                if (arrFubanTDB.Count > 0)
                {
                    Point3d po1 = new Point3d(), po2 = new Point3d();
                    if (i == 0)
                    {
                        po1 = ptOne[0];
                        po2 = ptOne[1];
                    }
                    else if (i == arrFubanDistTop.Count - 2)
                    {
                        po1 = ptOne[2];
                        po2 = ptOne[3];
                    }
                    else
                    {
                        po1 = this.sect.GetDeckPoint(sLeft);
                        po2 = this.sect.GetButtonPoint(sLeft);
                    }
                    List<Point3d> arrPt = new List<Point3d>();
                    arrPt.Add(po1);
                    arrPt.Add(po2);
                    for (int j = 0; j < arrFubanTDB.Count; j++)
                    {
                        arrPt.Add(arrFubanTDB[j].tendonDot);
                    }
                    arrPt.Sort(new CompairPoint3dY());
                    if (i == 0)
                    {
                        block.AddVertiDimToPointsCombine(po1, -block.style.DimFirstLayer * .5,
                            arrPt, new List<Point3d>(), 0);
                    }
                    else if (i == arrFubanDistTop.Count - 2)
                    {
                        block.AddVertiDimToPointsCombine(po1, block.style.DimFirstLayer * .5,
                            arrPt, new List<Point3d>(), 0);
                    }
                    else
                    {
                        block.AddVertiDimToPointsCombine(po1, -block.style.DimFirstLayer * .7,
                            arrPt, new List<Point3d>(), Math.PI * .25);
                    }
                }

                //绘制锚具,上钢束
                List<TendonDotFb> arrUP = new List<TendonDotFb>();
                arrUP.AddRange(arrUPTDB);
                arrUP.AddRange(arrUP1);
                // Only entries at even positions in the combined left-then-right list get an
                // anchor dimension, so the parity count runs across both sides. Each dimension
                // runs from the dot straight up by YtoBeam.
                for (int j = 0; j < arrUP.Count; j++)
                {
                    if (arrUP[j].isHaveGear && arrUP[j].GearBlock != null && (j) % 2 == 0)
                    {
                        Point3d endPoint = arrUP[j].tendonDot +
                            new Vector3d(0, arrUP[j].YtoBeam, 0);
                        block.AddDimRotated(arrUP[j].tendonDot, endPoint,
                            block.style.DimFirstLayer);
                    }
                }
                //绘制锚具,下钢束
                List<TendonDotFb> arrDown = new List<TendonDotFb>();
                arrDown.AddRange(arrDownTDB);
                arrDown.AddRange(arrDown1);
                // Bottom dots follow the same even-position rule but are dimensioned downward by
                // YtoBeam.
                for (int j = 0; j < arrDown.Count; j++)
                {
                    if (arrDown[j].isHaveGear && arrDown[j].GearBlock != null && (j) % 2 == 0)
                    {
                        Point3d endPoint = arrDown[j].tendonDot -
                           new Vector3d(0, arrDown[j].YtoBeam, 0);
                        block.AddDimRotated(arrDown[j].tendonDot, endPoint,
                            block.style.DimFirstLayer);
                    }
                }

                // The next band starts where this one ended, so the bands cover the section
                // without overlapping.
                LdwonX = RdwonX;
                LtopX = RtopX;

            }
            // The web centre points plus the origin are added to the chains as points and are also
            // passed to the horizontal chains as the marked set.
            List<Point3d> centerPoints = this.sect.GetMfbCenterPoints();
            centerPoints.Add(new Point3d(0, 0, 0));
            List<Point3d> arrPtTop = new List<Point3d>();
            List<Point3d> arrPtDown = new List<Point3d>();
            for (int i = 0; i < this.upsideTendonDot.Count; i++)
            {
                arrPtTop.Add(this.upsideTendonDot[i].tendonDot);
            }
            for (int i = 0; i < this.downTendonDot.Count; i++)
            {
                arrPtDown.Add(this.downTendonDot[i].tendonDot);
            }
            // A web dot also joins the top chain when it lies within 3·sect.Ht of the deck point
            // above it, and the bottom chain when it lies within 3·sect.Hb of the bottom point
            // below it; it can join both.
            for (int i = 0; i < this.fubanTendonDot.Count; i++)
            {
                Point3d po1 = this.sect.GetDeckPoint(this.fubanTendonDot[i].tendonDot.X);
                Point3d po2 = this.sect.GetButtonPoint(this.fubanTendonDot[i].tendonDot.X);
                double dis1 = Math.Abs(po1.Y - this.fubanTendonDot[i].tendonDot.Y);
                double dis2 = Math.Abs(this.fubanTendonDot[i].tendonDot.Y - po2.Y);
                if (dis1 < this.sect.Ht * 3)
                {
                    arrPtTop.Add(this.fubanTendonDot[i].tendonDot);
                }
                if (dis2 < this.sect.Hb * 3)
                {
                    arrPtDown.Add(this.fubanTendonDot[i].tendonDot);
                }
            }

            // Outline points 0, 2 and 3 are added to the top chain. The bottom chain takes points
            // 10 and 11, or points 2 and 3 when sect.isUserDownCurve is set.
            Point3d[] arrSectDeckBack = this.sect.GetSectOutPoints();
            arrPtTop.Add(arrSectDeckBack[0]);
            arrPtTop.Add(arrSectDeckBack[2]);
            arrPtTop.Add(arrSectDeckBack[3]);
            arrPtTop.AddRange(centerPoints);
            if (!this.sect.isUserDownCurve)
            {                
                arrPtDown.Add(arrSectDeckBack[10]);
                arrPtDown.Add(arrSectDeckBack[11]);
            }
            else
            {
                arrPtDown.Add(arrSectDeckBack[2]);
                arrPtDown.Add(arrSectDeckBack[3]);
            }
            arrPtDown.Add(new Point3d(0, 0, 0));
            // Both lists are sorted by X so the chains run left to right, and the leftmost point
            // anchors each chain.
            CompairPoint3dX compair = new CompairPoint3dX();
            arrPtTop.Sort(compair);
            arrPtDown.Sort(compair);
            
            //连续拉齐，绘制顶板
            Point3d po11 = arrPtTop[0];
            Point3d po12 = new Point3d(po11.X, 3 * block.style.DimOffset, 0);
            block.AddHoriDimToPointsCombine(po12, block.style.DimFirstLayer, arrPtTop, centerPoints);

            // The outer top dimension is the full width bLl + bLr, placed on the third layer.
            block.AddDimContinueHori(po12, block.style.DimThirdLayer,
                this.sect.bLl + this.sect.bLr);

            // 绘制底板
            Point3d po21 = arrPtDown[0];
            // The bottom chain sits one DimOffset below the beam depth. Its overall dimension
            // starts XuanBiDnL in from the left edge, spans the width less XuanBiDnL and
            // XuanBiDnR, and is drawn only when sect.isUserDownCurve is false.
            Point3d po22 = new Point3d(po21.X, -this.sect.H - block.style.DimOffset, 0);
            Point3d po23 = new Point3d(-this.sect.bLl + this.sect.XuanBiDnL,
                -this.sect.H - block.style.DimOffset, 0);
            block.AddHoriDimToPointsCombine(po22, -block.style.DimFirstLayer, arrPtDown, centerPoints);

            if (!this.sect.isUserDownCurve)
            {
                block.AddDimContinueHori(po23, -block.style.DimThirdLayer,
                    this.sect.bLl - this.sect.XuanBiDnL + this.sect.bLr - this.sect.XuanBiDnR);
            }

            //画中线
            Line line = new Line(new Point3d(0, block.style.DimSecondLayer * 3, 0),
                new Point3d(0, -this.sect.H - block.style.DimSecondLayer * 2, 0));
            // The centre line runs at x = 0 from three second-layer offsets above the top to two
            // below the bottom. Its label sits one first-layer offset below the upper end, and the
            // title goes under the lower label line.
            block.AddLine(line, CommonLayer.cenlayer);
            block.AddTextDim(new Point3d(line.StartPoint.X,
                line.StartPoint.Y - block.style.DimFirstLayer, 0), "道路中心线");

            //绘制图号
            block.AddTitle(new Point3d(0, -this.sect.H - this.downTextPos * block.style.BlockScale 
                - block.style.DimSecondLayer, 0),
                this.sect.sectName);
        }

        #region 比较器
        // 对有腹板钢束张拉点文字按从小到大排序
        internal class CompairTendonDotX : Comparer<TendonDotFb>
        {
            /// <summary>
            /// Orders by tendonDot.X, ascending; Draw uses it within a single name row of web
            /// labels.
            /// </summary>
            public override int Compare(TendonDotFb tb1, TendonDotFb tb2)
            {
                if (tb1.tendonDot.X > tb2.tendonDot.X)
                {
                    return 1;
                }
                else if (tb1.tendonDot.X < tb2.tendonDot.X)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        internal class CompairTendonDotFbY : Comparer<TendonDotFb>
        {
            /// <summary>
            /// Orders by YtoBeam, ascending.
            /// </summary>
            public override int Compare(TendonDotFb tb1, TendonDotFb tb2)
            {
                if (tb1.YtoBeam > tb2.YtoBeam)
                {
                    return 1;
                }
                else if (tb1.YtoBeam < tb2.YtoBeam)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        // 对无腹板钢束张拉点文字按从小到大排序
        internal class CompairTendonDotFbX : Comparer<TendonDotFb>
        {
            /// <summary>
            /// Orders by XtoPeek, ascending; Draw reverses the result for the left-side labels.
            /// </summary>
            public override int Compare(TendonDotFb tb1, TendonDotFb tb2)
            {
                if (tb1.XtoPeek > tb2.XtoPeek)
                {
                    return 1;
                }
                else if (tb1.XtoPeek < tb2.XtoPeek)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion

        #endregion
    }
    #endregion
}

/*
 * Builds the cross-section of a multi-cell box girder in a frame whose origin is the top of the
 * centre line, with Y negative downward, and draws and dimensions it into a DatabaseToAcad block.
 * GetSectOutPoints derives twelve outline points from the width, depth, slope and offset fields.
 * GetButtonCurve joins the lower part of that outline into one open polyline, and the side-web,
 * mid-web and box point builders read both. Every builder recomputes from the current fields
 * instead of caching, and GetSideWebPoints can rewrite El and Er, so values read after it may
 * differ from those read before. Draw calls the builders in turn, adds the lines, then the
 * dimension chains, optional holes and the title.
 */
namespace GARMERIO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using CalveFen;

    /// <summary>
    /// 连续箱梁断面类
    /// </summary>
    class ContinueBeamSect : BeamBase
    {
        #region 变量
        /// <summary>
        /// Read only by GetSideWebPoints: when true it first runs SetFubanSideX, which rewrites El
        /// and Er from the current geometry before any side-web point is taken.
        /// </summary>
        internal bool IsSideFbX = false;            // 是否去掉悬翼上部截面（梁底曲线上移）
        internal bool isDrawFbCenterLn = true;      // 是否绘制腹板中心线，默认TRUE
        /// <summary>
        /// True makes Draw return right after the outline, box and centre lines, so no dimensions,
        /// holes or title are added.
        /// </summary>
        internal bool isDrawStructNoDim = false;   // 是否不绘制构造尺寸，默认FALSE
        /// <summary>
        /// When true, the inner faces of the side webs follow the underside curve offset by Fbl or
        /// Fbr instead of straight lines, and the outer haunch points of the first and last mid
        /// webs move to match; see GetSideWebPoints, GetMidWebPoints and Draw.
        /// </summary>
        internal bool isUserDownCurve = false;
        internal bool isInsideLineDash = false;
        /// <summary>
        /// Drawn as the title below the section at the very end of Draw.
        /// </summary>
        internal string sectName;

        /// <summary>
        /// When true, Draw's top dimension chain stops at both faces of every mid web; when false
        /// it stops at each web centre and the web widths get separate dimensions.
        /// </summary>
        internal bool upsideDimType = false;        // 顶面板间距：腹板间距和为所有腹板间距；翼板距离为腹板间距以外的竖向现实度

        /// <summary>
        /// X positions measured from the centre line x = 0. When the list is not empty, Draw adds a
        /// vertical line, an arrow and a chained dimension for each entry below the section, and
        /// pushes the lower width chains down two layers and the title down one.
        /// </summary>
        internal List<double> zzDist = new List<double>(); // 2014年2月18日：支座中心线处理

        // summary important 新方法：用户自己输入腹板厚度 ~ 基本尺寸
        internal List<double> midFubanW = new List<double>();
        /// <summary>
        /// When true, GetEveryMidFubanW takes the mid-web widths from a copy of midFubanW sized to
        /// nMidWeb; when false every mid web gets Fbz.
        /// </summary>
        internal bool IsMidFuVarietyl = false;       // 是否使用每一段的腹板厚度

        /// <summary>
        /// Set by InPutSectBtLine to a polyline running left to right. While non-null, Draw skips
        /// the filleted outer outline below the deck and GetButtonPoint returns y = 0 for any x
        /// beyond the ends of GetButtonCurve.
        /// </summary>
        internal object dnsideCurve = null;
        internal object xblCurve = null;
        internal object xbrCurve = null;
        /// <summary>
        /// Bottom slopes left and right of the centre: pt[10], pt[11] and GetButtonPoint outside
        /// the underside curve drop |x| times these below -H. Zero gives a level bottom.
        /// </summary>
        internal double itlx = 0;
        internal double itrx = 0;
        /// <summary>
        /// Backing fields for Dl and Dr; writing through the properties also resets Hly or Hry when
        /// the value is zero, which a direct write here skips.
        /// </summary>
        private double m_Dl = 0;
        private double m_Dr = 0;

        /// <summary>
        /// Distances from x = 0 to the left and right deck edges pt[2] and pt[3]; their sum is
        /// TopWidth and bLu, and the spacing chains built from Mf all end at that total.
        /// </summary>
        internal double bLl = 8400;
        internal double bLr = 8400;
        /// <summary>
        /// Top slopes: GetDeckPoint lowers the deck by |x| times itl left of x = 0 and by x times
        /// itr right of it, so positive values give a deck falling from the centre, e.g. x = -8400
        /// with 0.015 gives y = -126.
        /// </summary>
        internal double itl = 0.015;
        internal double itr = 0.015;
        /// <summary>
        /// Depth at the centre line: pt[1] is (0, -H) and the bottom edges pt[10] and pt[11] are
        /// measured down from -H.
        /// </summary>
        internal double H = 2000;

        /// <summary>
        /// Offsets of the inner side-web lines from the outer web lines pt[8]-pt[10] and
        /// pt[9]-pt[11], used for the corner L01/R01, fbs[4]/fbs[9] and the width dimensions.
        /// </summary>
        internal double Fbl = 400;
        internal double Fbr = 400;
        /// <summary>
        /// Width of each mid web unless IsMidFuVarietyl; the last-web test in GetMidWebPoints uses
        /// it even when per-web widths are on.
        /// </summary>
        internal double Fbz = 550;

        /// <summary>
        /// Ht is taken below the deck line and Hb added above the bottom line to place the inner
        /// top and bottom faces of every box.
        /// </summary>
        internal double Ht = 250;
        internal double Hb = 250;

        /// <summary>
        /// Left side: Xbl and Dl place pt[6] and pt[8] at x = -(bLl - Xbl) and -(bLl - Xbl - Dl);
        /// Hlw, Hln and Hly are the depths below the deck line at pt[4], pt[6] and pt[8].
        /// </summary>
        internal double Xbl = 2200;
        internal double Hlw = 250;
        internal double Hln = 450;
        internal double Hly = 450;

        /// <summary>
        /// Mirror of the left-side values, for pt[5], pt[7] and pt[9].
        /// </summary>
        internal double Xbr = 2200;
        internal double Hrw = 220;
        internal double Hrn = 450; 
        internal double Hry = 450;


        /// <summary>
        /// Added to Xbl + Dl to give XuanBiToBoxL, the distance from the left deck edge to the
        /// upper haunch point fbs[3]; SetFubanSideX and the vertical-web branch of GetSideWebPoints
        /// overwrite it.
        /// </summary>
        internal double El = 700;
        /// <summary>
        /// When true, GetSideWebPoints moves fbs[1] and fbs[6] onto the line from the inner bottom
        /// corner toward fbs[4] or fbs[9], sidDnY along it.
        /// </summary>
        internal bool IsSideConnerAlongLine = false;
        internal double Er = 700;

        /// <summary>
        /// Spacings read from the left: the first runs from the web corner at x = -bLl + Xbl + Dl
        /// to the first mid-web centre, each next one to the following centre; nBox is its length
        /// plus one. After SetBoxWidthToSide or SetBoxWidthToXuanBi it is the caller's own array.
        /// </summary>
        private double[] Mf = new double[] { 4000, 4400 };

        /// <summary>
        /// Side-web haunches: sidDnX is stepped along the bottom slope from the inner corner and
        /// sidDnY added to the Hb offset; sidUpX is stepped horizontally along the deck and sidUpY
        /// added below Ht.
        /// </summary>
        internal double sidDnX = 800;
        internal double sidDnY = 400;
        internal double sidUpX = 600;
        internal double sidUpY = 300;

        /// <summary>
        /// Same roles for every mid-web face: midDnX and midUpX are horizontal steps away from the
        /// face, midDnY and midUpY depths added to Hb and Ht.
        /// </summary>
        internal double midDnX = 400;
        internal double midDnY = 250;
        internal double midUpX = 300;
        internal double midUpY = 200;

        /// <summary>
        /// Used only with isUserDownCurve: UserCurve_midDnX and UserCurve_midDnY shape the outer
        /// lower haunch of the first and last mid webs, and UserCurve_midDnPX is the gap left
        /// between the end of the side-web curve and that haunch.
        /// </summary>
        internal double UserCurve_midDnX = 200;
        internal double UserCurve_midDnY = 200;
        internal double UserCurve_midDnPX = 350;

        internal bool m_isDrawArcLine = true;
        /// <summary>
        /// m_rs rounds the corner o1/o2 where the overhang underside meets the outer web, m_rx the
        /// corner at the bottom edge pt[10]/pt[11]; zero keeps a sharp corner in GetButtonCurve and
        /// Draw. m_isDrawArcLine adds the tangent construction lines and also decides whether some
        /// dimensions are kept.
        /// </summary>
        internal double m_rs = 600;
        internal double m_rx = 200;

        /// <summary>
        /// Backing values of XuanBiDnL and XuanBiDnR, the distance from each deck edge in to the
        /// bottom edge pt[10] or pt[11]; they are stored on their own, not derived from Xbl, Dl or
        /// El. Default 2900 puts pt[10] at x = -5500.
        /// </summary>
        internal double m_sumXBL = 2900;
        internal double m_sumXBR = 2900;

        /// <summary>
        /// Turns on the drain holes, vent holes and side-web openings drawn near the end of Draw.
        /// </summary>
        internal bool isDrawTQK = false;

        #endregion

        #region 计算属性

        internal override double TopWidth
        {
            get
            {
                return bLl + bLr;
            }
        }

        internal override double XuanBiLeft
        {
            get
            {
                // Both overhang values report the deck-edge-to-bottom-edge distances XuanBiDnL and
                // XuanBiDnR.
                return XuanBiDnL;
            }
        }

        internal override double XuanBiRight
        {
            get
            {
                return XuanBiDnR;
            }
        }

        internal override double BeamH
        {
            get
            {
                return H;
            }
            set
            {
                H = value;
            }
        }

        internal override double BeamZX
        {
            get
            {
                return 0;
            }
        }

        internal override double BeamSideXBW
        {
            get
            {
                return 0;
            }
        }

        internal double XuanBiToBoxL
        {
            get
            {
                // Defaults give 2200 + 0 + 700 = 2900, the distance from the left deck edge to
                // fbs[3]; XuanBiUpBoxR is the right-hand counterpart.
                return Xbl + m_Dl + El;
            }
        }

        internal double XuanBiUpBoxR
        {
            get
            {
                return Xbr + m_Dr + Er;
            }
        }

        internal double XuanBiUpL
        {
            get
            {
                // Distance from the deck edge to the web corner pt[8] or pt[9];
                // GetFubanDistToSideTop starts and ends with these.
                return Xbl + m_Dl;
            }
        }

        internal double XuanBiUpR
        {
            get
            {
                return Xbr + m_Dr;
            }
        }

        internal double XuanBiDnL
        {
            get
            {
                return m_sumXBL;
            }

            set
            {
                this.m_sumXBL = value;
            }
        }

        internal double XuanBiDnR
        {
            get
            {
                return m_sumXBR;
            }

            set
            {
                this.m_sumXBR = value;
            }
        }

        internal double Dl
        {
            get
            {
                return m_Dl;
            }

            set
            {
                m_Dl = value;
                // Setting Dl to zero also resets Hly to Hlw, so pt[8] drops as far below the deck
                // line as pt[4]; any other value keeps Hly. When both change, set Dl before Hly.
                this.Hly = m_Dl == 0 ? Hlw : Hly;
            }
        }

        internal double Dr
        {
            get
            {
                return m_Dr;
            }

            set
            {
                m_Dr = value;
                // Same rule for the right: zero resets Hry to Hrw.
                this.Hry = m_Dr == 0 ? Hrw : Hry;
            }
        }

        internal int nBox
        {
            get
            {
                // Defaults give 3 boxes and 2 mid webs; an empty Mf gives one box and no mid webs.
                return Mf.Length + 1;
            }
        }

        internal int nMidWeb
        {
            get
            {
                return nBox - 1;
            }
        }

        internal double bLu
        {
            get
            {
                return bLl + bLr;
            }
        }
        internal double bLd
        {
            get
            {
                // Width of the bottom between pt[10] and pt[11], e.g. 16800 - 2900 - 2900 = 11000.
                return bLu - XuanBiDnL - XuanBiDnR;
            }
        }
        internal double bLldown
        {
            get
            {
                // X distance from the centre line to pt[10] or pt[11]; Draw puts both in the lower
                // dimension chain.
                return bLl - XuanBiDnL;
            }
        }
        internal double bLrdown
        {
            get
            {
                return bLr - XuanBiDnR;
            }
        }
        #endregion

        /// <summary>
        /// 施加左侧下部线形
        /// </summary>
        /// <param name="pl"></param>
        internal void InPutSectBtLine(Polyline pl)
        {
            // Stored so it runs left to right: a polyline already starting at the smaller X is
            // kept as is, otherwise the result of AcadAssist.ReversePolyline is stored. A stored
            // curve switches Draw and GetButtonPoint into the behaviour noted at dnsideCurve.
            var st = pl.StartPoint;
            var ed = pl.EndPoint;
            if (st.X <= ed.X)
            { this.dnsideCurve = pl; }
            else
            { this.dnsideCurve = AcadAssist.ReversePolyline(pl); }
        }

        public object Clone()
        {
            // MemberwiseClone shares every reference field, so Mf and zzDist are replaced by
            // copies; midFubanW and the curve objects stay shared with the source.
            var cb = (ContinueBeamSect)MemberwiseClone();
            cb.Mf = (double[])Mf.Clone();
            cb.zzDist = new List<double>(zzDist);
            return cb;
        }

        #region 悬翼点设置方法

        internal void SetFubanSideX()
        {
            // Finds El and Er: plbtx is the deck line lowered by Ht + sidUpY, the depth of fbs[3];
            // each outer web line offset by Fbl or -Fbr meets it, and El or Er is that point's
            // horizontal distance from pt[8] or pt[9]. Because fbs[3] sits at pt[8].X + El, it
            // then lands exactly on that crossing.
            var pt = this.GetSectOutPoints();
            Polyline plbtx = new Polyline();
            plbtx.AddVertexAt(0, new Point2d(pt[2].X, pt[2].Y - Ht - sidUpY), 0, 0, 0);
            plbtx.AddVertexAt(1, new Point2d(pt[0].X, pt[0].Y - Ht - sidUpY), 0, 0, 0);
            plbtx.AddVertexAt(2, new Point2d(pt[3].X, pt[3].Y - Ht - sidUpY), 0, 0, 0);
            Line lf = new Line(pt[10], pt[8]);
            Line rf = new Line(pt[11], pt[9]);
            var ptlbtx = AcadAssist.XOffsetCurveToRight(lf, plbtx, Fbl, 0);
            var ptrbtx = AcadAssist.XOffsetCurveToRight(rf, plbtx, -Fbr, 0);
            this.El = ptlbtx.X - pt[8].X;
            this.Er = pt[9].X - ptrbtx.X;
        }
        internal void SetXubanBi(double xL, double xR)
        {
            // Takes distances from each deck edge to the web corners and keeps the part beyond Dl
            // or Dr, so XuanBiUpL becomes xL, e.g. xL = 2500 with Dl = 300 gives Xbl = 2200. If
            // either value is below its D nothing changes on either side, so Dl and Dr must be set
            // first.
            if (xL < m_Dl || xR < m_Dr)
            { return; }
            this.Xbl = xL - m_Dl;
            this.Xbr = xR - m_Dr;
        }

        internal void SetBoxWidthToSide(double[] input_bM)
        {
            // The first entry arrives measured from the left deck edge and becomes a distance from
            // the web corner by subtracting Xbl + Dl, e.g. {6200, 4400} becomes {4000, 4400}. The
            // caller's array is kept and its first element changed in place; Xbl and Dl must
            // already hold their final values.
            Mf = input_bM;
            if (Mf.Length > 0)
            { Mf[0] -= this.Xbl + this.Dl; }
        }

        internal void SetBoxWidthToXuanBi(double[] input_bM)
        {
            // Takes spacings already measured from the web corner and keeps the caller's array
            // itself.
            Mf = input_bM;
        }
        #endregion

        #region 构造线自启动方法

        /// <summary>
        /// 获取所有中腹板的厚度集合
        /// </summary>
        /// <returns></returns>
        public List<double> GetEveryMidFubanW()
        {
            // Starts with Fbz repeated nMidWeb times; with IsMidFuVarietyl a copy of midFubanW,
            // sized to nMidWeb by Array2.ResizeNotClean, replaces it. GetMidWebPoints and Draw
            // index it from 0 to nMidWeb - 1.
            List<double> eFW = new List<double>();
            eFW = new List<double>(Array2.SetArray(nMidWeb, Fbz));
            if (IsMidFuVarietyl)
            {
                eFW = new List<double>(midFubanW);
                Array2.ResizeNotClean<double>(ref eFW, nMidWeb);
            }
            return eFW;
        }

        public double[] GetMidFbDistTrimLast()
        {
            // A copy, so callers cannot change Mf through it; its first entry still counts from
            // the web corner.
            return (double[])Mf.Clone();
        }

        // 切忌混乱，误把中腹板当做两侧腹板间距
        private List<double> GetMidFubanDistanceToSide()
        {
            // Turns Mf into a chain from the left deck edge: Xbl + Dl is added to the first
            // spacing and a last entry closes the chain at the right edge, so the sum equals bLl +
            // bLr. Defaults give [6200, 4400, 6200], mid-web centres at -2200 and 2200. An empty
            // Mf yields an empty list.
            List<double> eFWDist = new List<double>();
            eFWDist.AddRange(Mf);
            if (eFWDist.Count > 0)
            {
                eFWDist[0] += Xbl + Dl;
                eFWDist.Add(bLl + bLr - eFWDist.sum());
            }
            return eFWDist;
        }

        /// <summary>
        /// 腹板间距分段线性
        /// </summary>
        /// <returns></returns>
        internal List<double> GetFubanDistToSideTop()
        {
            // Chain across the top from the left deck edge: edge to pt[8], the Mf spacings to each
            // mid-web centre, the remainder to pt[9], then pt[9] to the right edge. Defaults give
            // [2200, 4000, 4400, 4000, 2200], summing to 16800; the list always has at least three
            // entries.
            var Mfbl = new List<double>();
            Mfbl.AddRange(Mf);
            if (Mfbl.Count >= 0)
            {
                Mfbl.Insert(0, Xbl + Dl);
                Mfbl.Add(bLl + bLr - (Xbr + Dr) - Mfbl.sum());
                Mfbl.Add(Xbr + Dr);
            }
            return Mfbl;
        }

        internal List<double> GetFubanDistToSideDown()
        {
            // Same chain with the outer stops moved from the web corners to the bottom edges
            // pt[10] and pt[11]: each shift is added to the outer entry and taken from its
            // neighbour, keeping the total. Defaults shift by 2900 - 2200 = 700, giving [2900,
            // 3300, 4400, 3300, 2900].
            var Mfbl = GetFubanDistToSideTop();
            if (Mfbl.Count >= 3)
            {
                Mfbl[0] += XuanBiDnL - XuanBiUpL;
                Mfbl[1] -= XuanBiDnL - XuanBiUpL;
                Mfbl[Mfbl.Count - 2] -= XuanBiDnR - XuanBiUpR;
                Mfbl[Mfbl.Count - 1] += XuanBiDnR - XuanBiUpR;
            }
            return Mfbl;
        }
        #endregion

        #region 获取边界轮廓线

        /// <summary>
        /// 底板轮廓线 绘图函数
        /// </summary>
        /// <returns></returns>
        internal Polyline GetButtonCurve()
        {
            // Builds the open underside outline from pt[4] at the left edge through pt[10], pt[1]
            // and pt[11] to pt[5]. Each outer corner o1/o2 is where the underside line pt[4]-pt[6]
            // meets the web line pt[8]-pt[10], rounded with m_rs; the bottom-edge corners are
            // rounded with m_rx.
            var Pt = this.GetSectOutPoints();
            Polyline plL = null, plLUp = null, plR = null, plRUp = null;
            var o1 = AcadAssist.GetIntersectionPoint(Pt[4], Pt[6], Pt[8], Pt[10]);
            var o2 = AcadAssist.GetIntersectionPoint(Pt[5], Pt[7], Pt[9], Pt[11]);
            plL = AcadAssist.GetArcFillet(Pt[4], o1, Pt[10], m_rs);
            plLUp = AcadAssist.GetArcFillet(Pt[8], Pt[10], Pt[1], m_rx);
            plR = AcadAssist.GetArcFillet(Pt[5], o2, Pt[11], m_rs);
            plRUp = AcadAssist.GetArcFillet(Pt[9], Pt[11], Pt[1], m_rx);

            Polyline plbt = new Polyline();
            plbt.AddVertexAt(0, new Point2d(Pt[4].X, Pt[4].Y), 0, 0, 0);
            if (m_rs != 0)
            {
                // The fillet's first point carries the arc bulge, so the segment to its second
                // point is the arc.
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(plL.GetPoint2dAt(0).X, plL.GetPoint2dAt(0).Y), plL.GetBulgeAt(0), 0, 0);
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(plL.GetPoint2dAt(1).X, plL.GetPoint2dAt(1).Y), 0, 0, 0);
            }
            else
            {
                // Without an m_rs fillet the corner runs through pt[6] and pt[8] instead of
                // through o1.
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(Pt[6].X, Pt[6].Y), 0, 0, 0);
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(Pt[8].X, Pt[8].Y), 0, 0, 0);
            }
            if (m_rx != 0)
            {
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(plLUp.GetPoint2dAt(0).X, plLUp.GetPoint2dAt(0).Y), plLUp.GetBulgeAt(0), 0, 0);
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(plLUp.GetPoint2dAt(1).X, plLUp.GetPoint2dAt(1).Y), 0, 0, 0);
            }
            else
            {
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(Pt[10].X, Pt[10].Y), 0, 0, 0);
            }

            // Bottom centre; the right half then walks from the centre out to pt[5].
            plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(Pt[1].X, Pt[1].Y), 0, 0, 0);

            if (m_rx != 0)
            {
                // The right fillets are walked from their second point back to their first, so the
                // bulge sign is flipped to keep the same arc.
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(plRUp.GetPoint2dAt(1).X, plRUp.GetPoint2dAt(1).Y), -plRUp.GetBulgeAt(0), 0, 0);
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(plRUp.GetPoint2dAt(0).X, plRUp.GetPoint2dAt(0).Y), 0, 0, 0);
            }
            else
            {
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(Pt[11].X, Pt[11].Y), 0, 0, 0);
            }

            if (m_rs != 0)
            {
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(plR.GetPoint2dAt(1).X, plR.GetPoint2dAt(1).Y), -plR.GetBulgeAt(0), 0, 0);
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(plR.GetPoint2dAt(0).X, plR.GetPoint2dAt(0).Y), 0, 0, 0);
            }
            else
            {
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(Pt[9].X, Pt[9].Y), 0, 0, 0);
                plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(Pt[7].X, Pt[7].Y), 0, 0, 0);
            }
            plbt.AddVertexAt(plbt.NumberOfVertices, new Point2d(Pt[5].X, Pt[5].Y), 0, 0, 0);
            // Left open; start and end X are -bLl and bLr, the range GetButtonPoint tests against.
            plbt.Closed = false;
            return plbt;
        }

        /// <summary>
        /// Point on the top line at horizontal position dist2Peek: right of 0 it falls by itr per
        /// unit, at or left of 0 by itl, e.g. -5500 with itl 0.015 gives (-5500, -82.5).
        /// </summary>
        internal Point3d GetDeckPoint(double dist2Peek)
        {
            Point3d readOutValue = new Point3d();

            if (dist2Peek > 0)
            {
                var px = dist2Peek;
                var py = -dist2Peek * itr;
                readOutValue = new Point3d(px, py, 0);
            }
            else
            {
                var px = dist2Peek;
                var py = -System.Math.Abs(dist2Peek) * itl;
                readOutValue = new Point3d(px, py, 0);
            }
            return readOutValue;
        }

        /// <summary>
        /// 获取轮廓线
        /// </summary>
        /// <param name="dist2Peek"></param>
        /// <returns></returns>
        internal Point3d GetButtonPoint(double dist2Peek)
        {
            // Rebuilds GetButtonCurve on every call and reads it at dist2Peek when inside its X
            // range, -bLl to bLr, which includes the overhang underside as well as the bottom.
            // Outside that range it gives y = 0 when dnsideCurve is set, otherwise extends the
            // bottom line from -H with itlx or itrx.
            var ptXX = this.GetButtonCurve();
            var stX = ptXX.StartPoint; var edX = ptXX.EndPoint;
            if (stX.X <= dist2Peek && edX.X >= dist2Peek)
            {
                return AcadAssist.GetPoint3dAtCurveX(ptXX, dist2Peek);
            }
            if (dnsideCurve != null)
            { return new Point3d(dist2Peek, 0, 0); }
            Point3d readOutValue = new Point3d();

            if (dist2Peek > 0)
            {
                var px = dist2Peek;
                var py = -H - dist2Peek * itrx;
                readOutValue = new Point3d(px, py, 0);
            }
            else
            {
                var px = dist2Peek;
                var py = -H - System.Math.Abs(dist2Peek) * itlx;
                readOutValue = new Point3d(px, py, 0);
            }
            return readOutValue;
        }

        internal Point3d GetPointToDeck(double Xdis2Peek, double Ydist)
        {
            // Deck point lowered by Ydist; GetPointToButton instead raises the bottom point by
            // Ydist.
            var pt = GetDeckPoint(Xdis2Peek);
            pt = new Point3d(pt.X, pt.Y - Ydist, pt.Z);
            return pt;
        }

        internal Point3d GetPointToButton(double Xdis2Peek, double Ydist)
        {
            var pt = GetButtonPoint(Xdis2Peek);
            pt = new Point3d(pt.X, pt.Y + Ydist, pt.Z);
            return pt;
        }

        internal Point3d GetPointToDeckInZF(double Ydist, int midFubanIndex)
        {
            // midFubanIndex counts mid webs from the left starting at 0; values at or above
            // nMidWeb throw. The X comes from GetMfbCenterPoints, which rebuilds all web points
            // and so also runs GetSideWebPoints.
            if (midFubanIndex >= this.nMidWeb)
            {
                System.Exception exp = new System.Exception("超过腹板个数");
                throw exp;
            }
            var ptz = GetMfbCenterPoints();
            var ans = this.GetPointToDeck(ptz[midFubanIndex].X, Ydist);
            return ans;
        }

        internal Point3d GetPointToDeckInBFL(double Xoffset, double Ydist)
        {
            // Offsets the left outer web line pt[10]-pt[8] by Xoffset through
            // AcadAssist.XOffsetLinesToLeft and meets it with the deck line lowered by Ydist. That
            // line has two halves, centre to left edge and centre to right edge, so both are tried
            // and the lower result kept; with itl and itr not negative the deck at any x is the
            // lower of its two halves.
            var rpt = this.GetSectOutPoints();
            var a = rpt[10];
            var b = rpt[8];
            var k = new Point3d(0, -Ydist, 0);
            var c = new Point3d(-bLl, -bLl * itl - Ydist, 0);   // 内点
            var d = new Point3d(bLr, -bLr * itr - Ydist, 0);    // 外点

            var s1 = AcadAssist.XOffsetLinesToLeft(a, b, k, c, -Xoffset);
            var s2 = AcadAssist.XOffsetLinesToLeft(a, b, k, d, -Xoffset);
            var s = s1.Y < s2.Y ? s1 : s2;
            return new Point3d(s.X, s.Y, 0);
        }

        internal Point3d GetPointToDeckInBFR(double Xoffset, double Ydist)
        {
            // Right counterpart: uses pt[11]-pt[9] and passes Xoffset without negating it.
            var rpt = this.GetSectOutPoints();
            var a = rpt[11];
            var b = rpt[9];
            var k = new Point3d(0, -Ydist, 0);
            var c = new Point3d(-bLl, -bLl * itl - Ydist, 0);   // 内点
            var d = new Point3d(bLr, -bLr * itr - Ydist, 0);    // 外点

            var s1 = AcadAssist.XOffsetLinesToLeft(a, b, k, c, Xoffset);
            var s2 = AcadAssist.XOffsetLinesToLeft(a, b, k, d, Xoffset);
            var s = s1.Y < s2.Y ? s1 : s2;
            return new Point3d(s.X, s.Y, 0);
        }


        /// <summary>
        /// 获取偏移腹板边界点
        /// </summary>
        /// <param name="Xoffset"></param>
        /// <returns></returns>
        internal List<Point3d> GetPointOffsetFb(double Xoffset)
        {
            var Lpts = new List<Point3d>();
            // Returns four points as left top, left bottom, right top, right bottom: each outer
            // web line is offset by Xoffset (the right by -Xoffset) and met with the deck polyline
            // plb and with GetButtonCurve.
            var Pt = this.GetSectOutPoints();
            Polyline plb = new Polyline();
            plb.AddVertexAt(0, new Point2d(Pt[2].X, Pt[2].Y), 0, 0, 0);
            plb.AddVertexAt(1, new Point2d(Pt[0].X, Pt[0].Y), 0, 0, 0);
            plb.AddVertexAt(2, new Point2d(Pt[3].X, Pt[3].Y), 0, 0, 0);
            // Either outer web line under 1 unit long throws before any offset is made.
            if (Pt[8].DistanceTo(Pt[10]) < 1)
            {
                System.Exception exp = new System.Exception("error GetPointOffsetFbL");
                throw exp;
            }
            if (Pt[9].DistanceTo(Pt[11]) < 1)
            {
                System.Exception exp = new System.Exception("error GetPointOffsetFbL");
                throw exp;
            }



            Line l1 = new Line(Pt[8], Pt[10]);
            Line l11 = AcadAssist.GetOffsetLineToLeft(l1, Xoffset);
            var ptl1 = AcadAssist.GetIntersectionPoint(l11, plb);
            var ptl2 = AcadAssist.GetIntersectionPoint(l11, GetButtonCurve());

            Lpts.Add(ptl1);
            Lpts.Add(ptl2);

            Line l2 = new Line(Pt[9], Pt[11]);
            Line l22 = AcadAssist.GetOffsetLineToLeft(l2, -Xoffset);
            var ptr1 = AcadAssist.GetIntersectionPoint(l22, plb);
            var ptr2 = AcadAssist.GetIntersectionPoint(l22, GetButtonCurve());
            Lpts.Add(ptr1);
            Lpts.Add(ptr2);

            return Lpts;
        }

        

        /// <summary>
        /// 获取梁体断面轮廓点
        /// </summary>
        /// <returns></returns>
        public Point3d[] GetSectOutPoints()
        {
            // Twelve outline points with the deck centre at the origin: 0 and 1 on the centre
            // line, even indices on the left, odd on the right. Defaults give pt[2] = (-8400,
            // -126), pt[4] = (-8400, -376), pt[6] = pt[8] = (-6200, -543), pt[10] = (-5500,
            // -2000), pt[1] = (0, -2000). Every other method indexes into this layout, so slots
            // must not move.
            Point3d[] pt = new Point3d[12];
            pt[0] = new Point3d(0, 0, 0);   // 梁顶中心点
            pt[1] = new Point3d(0, -H, 0);  // 梁底中心点

            pt[2] = new Point3d(-bLl, -bLl * itl, 0);                       // 左板边线
            pt[4] = new Point3d(pt[2].X, pt[2].Y - Hlw, 0);                 // 左板边下线
            pt[6] = new Point3d(-(bLl - Xbl), -(bLl - Xbl) * itl - Hln, 0); // 左板线下线
            pt[8] = new Point3d(-(bLl - Xbl - Dl), -(bLl - Xbl - Dl) * itl - Hly, 0);   // 左板处腹板边线1
            pt[10] = new Point3d(-(bLl - XuanBiDnL), -(bLl - XuanBiDnL) * itlx - H, 0);  // 梁底板线边1

            pt[3] = new Point3d(bLr, -bLr * itr, 0);    // 右板线
            pt[5] = new Point3d(pt[3].X, pt[3].Y - Hrw, 0);     // 右板下线
            pt[7] = new Point3d(bLr - Xbr, -(bLr - Xbr) * itr - Hrn, 0);     // 右板线下线
            pt[9] = new Point3d(bLr - Xbr - Dr, -(bLr - Xbr - Dr) * itr - Hry, 0);      // 右板处腹板边线1
            pt[11] = new Point3d(bLr - XuanBiDnR, -(bLr - XuanBiDnR) * itrx - H, 0);    // 右梁底板线边1
            return pt;
        }

        /// <summary>
        /// 梁体侧腹板轮廓点
        /// </summary>
        /// <returns></returns>
        internal Point3d[] GetSideWebPoints()
        {
            // 断面点：GetSectOutPoints
            if (IsSideFbX)
            { SetFubanSideX(); }
            // Returns ten inner-corner points, fbs[0]-fbs[4] for the left side web and
            // fbs[5]-fbs[9] mirrored on the right: 0/5 on the bottom slab, 1/6 low on the inner
            // face, 2/7 under the deck, 3/8 at the upper haunch, 4/9 on the inner web line at the
            // X of 3/8. The El and Er writes here change what later calls return.
            Point3d[] pt = this.GetSectOutPoints();
            Point3d[] fbs = new Point3d[10];

            // 如果出现负值，将导致悬翼方向颠倒，如3.2x1.2
            var L01 = AcadAssist.XOffsetLinesToLeft(pt[8], pt[10], pt[1], Fbl, Hb);
            // Steps sidDnX from L01 along the bottom slope itlx: dividing by sqrt(1 + itlx²) turns
            // the length into its X part, e.g. itlx = 0 moves L01 800 to the right at the same
            // height.
            fbs[0] = new Point3d(L01.X + sidDnX / System.Math.Sqrt(1 + itlx * itlx), L01.Y + sidDnX / System.Math.Sqrt(1 + itlx * itlx) * itlx, 0);
            fbs[1] = AcadAssist.XOffsetLinesToLeft(pt[8], pt[10], pt[1], Fbl, Hb + sidDnY);

            // fbs[2] and fbs[3] sit XuanBiToBoxL in from the left deck edge: fbs[3] there at Ht +
            // sidUpY under the deck, fbs[2] a further sidUpX inward at Ht, e.g. defaults give x =
            // -5500 and -4900.
            fbs[2] = this.GetDeckPoint(-bLl + XuanBiToBoxL + sidUpX);
            fbs[2] = new Point3d(fbs[2].X, fbs[2].Y - Ht, 0);

            fbs[3] = this.GetDeckPoint(-bLl + XuanBiToBoxL);
            fbs[3] = new Point3d(fbs[3].X, fbs[3].Y - Ht - sidUpY, 0);
            // 获得顶面板线
            var OL01 = new Point3d(fbs[3].X, fbs[3].Y - H, 0);
            // A web line with more than 1 unit of horizontal run is offset by Fbl and met with the
            // vertical through fbs[3] (OL01 is fbs[3] moved down by H), so fbs[4] lies on the
            // inner web face below or above fbs[3].
            if (Math.Abs(pt[8].X - pt[10].X) > 1)
            {
                fbs[4] = AcadAssist.XOffsetLinesToLeft(pt[8], pt[10], fbs[3], OL01, Fbl);
            }
            else
            {
                // 如果是纫板
                this.El = this.Fbl;
                // El has just been set to Fbl, so this XuanBiToBoxL already includes it and places
                // fbs[4] on the vertical inner face at depth Ht + sidUpY.
                fbs[4] = this.GetDeckPoint(-bLl + XuanBiToBoxL);
                fbs[4] = new Point3d(fbs[4].X, fbs[4].Y - Ht - sidUpY, 0);
            }

            // Points are passed in the reverse order of the left call, with the two offsets
            // swapped to follow them.
            var R01 = AcadAssist.XOffsetLinesToLeft(pt[1], pt[11], pt[9], Hb, Fbr);
            // Moves left from R01 toward the centre, rising itrx per unit of X for a positive
            // slope.
            fbs[5] = new Point3d(R01.X - sidDnX / System.Math.Sqrt(1 + itrx * itrx), R01.Y + sidDnX / System.Math.Sqrt(1 + itrx * itrx) * itrx, 0);
            fbs[6] = AcadAssist.XOffsetLinesToLeft(pt[1], pt[11], pt[9], Hb + sidDnY, Fbr);

            fbs[7] = this.GetDeckPoint(bLr - XuanBiUpBoxR - sidUpX);
            fbs[7] = new Point3d(fbs[7].X, fbs[7].Y - Ht, 0);

            fbs[8] = this.GetDeckPoint(bLr - XuanBiUpBoxR);
            fbs[8] = new Point3d(fbs[8].X, fbs[8].Y - Ht - sidUpY, 0);

            var OR01 = new Point3d(fbs[8].X, fbs[8].Y - H, 0);
            if (Math.Abs(pt[11].X - pt[9].X) > 1)
            {
                fbs[9] = AcadAssist.XOffsetLinesToLeft(pt[11], pt[9], fbs[8], OR01, Fbr);
            }
            else
            {
                // 如果是纫板
                this.Er = this.Fbr;
                fbs[9] = this.GetDeckPoint(bLr - XuanBiUpBoxR);
                fbs[9] = new Point3d(fbs[9].X, fbs[9].Y - Ht - sidUpY, 0);
            }

            // 2014-4-25 添加：实线条顺延
            // 20140515修正：伸出的悬挑板，外侧梁底板不顺延
            if (IsSideConnerAlongLine)
            {
                // fbs[1] is placed sidDnY along the direction from L01 to fbs[4], flipped upward
                // if needed, so L01, fbs[1] and fbs[4] stay in line with the inner face Draw draws
                // from fbs[4] to fbs[1].
                Vector3d nr1 = L01.GetVectorTo(fbs[4]);
                var nr11 = nr1.GetNormal();
                if (nr11.Y < 0)
                { nr11 = nr11.MultiplyBy(-1); }
                fbs[1] = L01 + nr11.MultiplyBy(sidDnY);

                Vector3d nr2 = R01.GetVectorTo(fbs[9]);
                var nr22 = nr2.GetNormal();
                if (nr22.Y < 0)
                { nr22 = nr22.MultiplyBy(-1); }
                fbs[6] = R01 + nr22.MultiplyBy(sidDnY);
            }

            // Any exception in the custom-curve step is swallowed, so points already replaced keep
            // their new values and the others keep those set above.
            try
            {
                // 用户自定义-侧腹板圆弧
                var aInMiFbDis = GetMidFubanDistanceToSide();
                var midFbW = GetEveryMidFubanW();
                // Needs at least one mid web; distL and distR are the X of the first and last
                // mid-web centres, e.g. -2200 and 2200 with defaults.
                if (this.isUserDownCurve && aInMiFbDis.Count > 0)
                {
                    #region isUserDownCurve
                    var mfwL = midFbW[0];
                    var mfwR = midFbW[midFbW.Count - 1];
                    var distL = -bLl + aInMiFbDis[0];
                    var distR = bLr - aInMiFbDis[aInMiFbDis.Count - 1];
                    var pl0 = this.GetButtonCurve();
                    // pl1 is the whole underside curve offset by -Fbl; its part from fbs[4].X to a
                    // point UserCurve_midDnX + UserCurve_midDnPX short of the first mid web's left
                    // face becomes the inner face, with fbs[0] and fbs[1] both at the far end.
                    var pl1 = (Polyline)AcadAssist.GetOffsetCurveToRight(pl0, -Fbl);
                    var midPos = AcadAssist.GetPoint3dAtCurveX(pl1, fbs[4].X);

                    var lpos = AcadAssist.GetPoint3dAtCurveX(pl1, distL - mfwL / 2 - this.UserCurve_midDnX - this.UserCurve_midDnPX);
                    var plL = (Polyline)AcadAssist.TrimCurveGetMid(pl1, midPos, lpos);
                    fbs[0] = plL.EndPoint;
                    fbs[1] = fbs[0];
                    fbs[4] = plL.StartPoint;

                    // The right curve is built only when the last mid web's right face plus
                    // UserCurve_midDnPX stays inside bLr; otherwise the right points keep their
                    // straight-line values.
                    if (distR + mfwR / 2 + this.UserCurve_midDnPX < bLr)
                    {
                        var pl2 = GetButtonCurve();
                        var pl3 = (Polyline)AcadAssist.GetOffsetCurveToRight(pl2, -Fbr);
                        var lpos2 = AcadAssist.GetPoint3dAtCurveX(pl3, distR + mfwR / 2 + this.UserCurve_midDnX + this.UserCurve_midDnPX);
                        var midPos2 = AcadAssist.GetPoint3dAtCurveX(pl3, fbs[8].X);
                        var plR = (Polyline)AcadAssist.TrimCurveGetMid(pl3, lpos2, midPos2);
                        fbs[5] = plR.StartPoint;
                        fbs[6] = fbs[5];
                        fbs[9] = plR.EndPoint;
                    }
                    #endregion
                }
            }
            catch { }
            return fbs;
        }

        /// <summary>
        /// 获取中腹板轮廓点
        /// </summary>
        /// <returns></returns>
        internal Point3d[] GetMidWebPoints()
        {
            var pt = this.GetSectOutPoints();
            // SdPts supplies the heights of fbs[0] and fbs[5] for the custom-curve case; building
            // it also runs the El and Er writes of GetSideWebPoints.
            var SdPts = this.GetSideWebPoints();
            // Eight points per mid web, block i*8: 0-3 on the left face and 4-7 on the right, each
            // ordered bottom slab, low on the face, high on the face, deck underside (0,1,2,3 and
            // 4,5,6,7).
            var nMF = this.nMidWeb;
            Point3d[] fbs = new Point3d[nMF * 8];

            var eCnW = GetEveryMidFubanW();
            var midPotDist = GetMidFubanDistanceToSide();

            // dx walks the web centres from the left deck edge, e.g. -8400 + 6200 = -2200, then +
            // 4400 = 2200 with defaults; midPotDist has one more entry than the loop reads.
            double dx = -bLl;
            for (int i = 0; i < nMF; i++)
            {
                var dd = eCnW[i];
                dx += midPotDist[i];
                // 底
                fbs[i * 8 + 0] = GetButtonPoint(dx - dd / 2 - midDnX);  // 中心点对称
                // For the first default web, dx = -2200 and width 550: the left face is at -2475,
                // point 0 at -2875 lifted Hb to y = -1750, point 1 at -2475 lifted Hb + midDnY to
                // y = -1500.
                fbs[i * 8 + 0] = new Point3d(fbs[i * 8 + 0].X, fbs[i * 8 + 0].Y + Hb, 0);

                fbs[i * 8 + 1] = GetButtonPoint(dx - dd / 2);   // 顶板相交点
                fbs[i * 8 + 1] = new Point3d(fbs[i * 8 + 1].X, fbs[i * 8 + 1].Y + Hb + midDnY, 0);

                // 顶
                fbs[i * 8 + 3] = GetDeckPoint(dx - dd / 2 - midUpX);
                // Point 3 lies midUpX outside the face, Ht under the deck; point 2 on the face Ht
                // + midUpY under it, e.g. x = -2475 gives y = -37.125 - 450 = -487.125.
                fbs[i * 8 + 3] = new Point3d(fbs[i * 8 + 3].X, fbs[i * 8 + 3].Y - Ht, 0);

                fbs[i * 8 + 2] = GetDeckPoint(dx - dd / 2);
                fbs[i * 8 + 2] = new Point3d(fbs[i * 8 + 2].X, fbs[i * 8 + 2].Y - Ht - midUpY, 0);

                // 底板
                fbs[i * 8 + 4] = GetButtonPoint(dx + dd / 2 + midDnX);
                fbs[i * 8 + 4] = new Point3d(fbs[i * 8 + 4].X, fbs[i * 8 + 4].Y + Hb, 0);

                fbs[i * 8 + 5] = GetButtonPoint(dx + dd / 2);
                fbs[i * 8 + 5] = new Point3d(fbs[i * 8 + 5].X, fbs[i * 8 + 5].Y + Hb + midDnY, 0);

                // 顶板
                fbs[i * 8 + 7] = GetDeckPoint(dx + dd / 2 + midUpX);
                fbs[i * 8 + 7] = new Point3d(fbs[i * 8 + 7].X, fbs[i * 8 + 7].Y - Ht, 0);

                fbs[i * 8 + 6] = GetDeckPoint(dx + dd / 2);
                fbs[i * 8 + 6] = new Point3d(fbs[i * 8 + 6].X, fbs[i * 8 + 6].Y - Ht - midUpY, 0);

                // Only the outer faces change: the first web's left face and the last web's right
                // face take their bottom Y from side-web fbs[0] or fbs[5] and get a
                // UserCurve_midDnX by UserCurve_midDnY haunch; a single mid web gets both.
                if (isUserDownCurve)
                {
                    #region userDownCurve
                    var ptBt = GetButtonCurve();
                    var nxd = UserCurve_midDnX;
                    var nyd = UserCurve_midDnY;
                    // 2014-03-24
                    if (i == 0)
                    {
                        fbs[i * 8] = AcadAssist.GetPoint3dAtCurveX(ptBt, dx - dd / 2 - nxd);
                        fbs[i * 8] = new Point3d(fbs[i * 8].X, SdPts[0].Y, 0);
                        fbs[i * 8 + 1] = new Point3d(fbs[i * 8].X + nxd, fbs[i * 8].Y + nyd, 0);

                    }
                    if (i == nMF - 1)
                    {
                        // Applies only when the last web centre plus Fbz / 2 + midUpX lies inside
                        // bLr.
                        if (dx + Fbz / 2 + midUpX < bLr)
                        {
                            fbs[i * 8 + 4] = AcadAssist.GetPoint3dAtCurveX(ptBt, dx + dd / 2 + nxd);
                            fbs[i * 8 + 4] = new Point3d(fbs[i * 8 + 4].X, SdPts[5].Y, 0);
                            fbs[i * 8 + 5] = new Point3d(fbs[i * 8 + 4].X - nxd, fbs[i * 8 + 4].Y + nyd, 0);
                        }
                    }
                    #endregion
                }
            }
            return fbs;
        }

        /// <summary>
        /// 获取腹板中心点，在顶谅方向
        /// </summary>
        /// <returns></returns>
        internal List<Point3d> GetMfbCenterPoints()
        {
            // Midpoint of the high face points 2 and 6, so X is exactly the web centre dx and Y
            // sits Ht + midUpY below the mean deck height there. All web points are rebuilt on
            // each call.
            var fbs = GetMidWebPoints();
            var sidePt = new List<Point3d>();
            for (int i = 0; i < nMidWeb; i++)
            {
                var cpt = AcadAssist.Mid(fbs[i * 8 + 2], fbs[i * 8 + 6]);
                sidePt.Add(cpt);
            }
            return sidePt;
        }

        /// <summary>
        /// 获取箱室轮廓点
        /// </summary>
        /// <returns></returns>
        internal Point3d[] GetBoxPoints()
        {
            // Eight points per box, block i*8: 0-3 along its left wall and 4-7 along its right,
            // each as bottom slab, low on wall, high on wall, deck underside. Box 0 takes its left
            // wall from the left side web and the last box its right wall from the right side web;
            // the other walls are mid-web faces.
            var pt = this.GetSideWebPoints();
            var fbs = GetMidWebPoints();
            var nx = this.nBox;
            Point3d[] pts = new Point3d[nx * 8];
            for (int i = 0; i < nx; i++)
            {
                var k1 = i * 8;
                var k2 = (i - 1) * 8;
                pts[k1 + 0] = i == 0 ? pt[0] : fbs[k2 + 4];
                pts[k1 + 1] = i == 0 ? pt[1] : fbs[k2 + 5];
                // Side-web fbs[3] is the high wall point and fbs[2] the deck one, hence the
                // crossed indices; 880 does the same with fbs[8] and fbs[7].
                pts[k1 + 2] = i == 0 ? pt[3] : fbs[k2 + 6];
                pts[k1 + 3] = i == 0 ? pt[2] : fbs[k2 + 7];

                pts[k1 + 4] = i == nx - 1 ? pt[5] : fbs[k1 + 0];
                pts[k1 + 5] = i == nx - 1 ? pt[6] : fbs[k1 + 1];
                pts[k1 + 6] = i == nx - 1 ? pt[8] : fbs[k1 + 2];
                pts[k1 + 7] = i == nx - 1 ? pt[7] : fbs[k1 + 3];
            }
            return pts;
        }
        #endregion

        #region 主绘图 及从属函数
        /// <summary>
        /// Draws the outline, inner boxes and centre lines, then, unless isDrawStructNoDim, the
        /// dimensions, optional holes and the title. Every point set is rebuilt here from the
        /// fields, so they must hold final values before the call.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            if (GetMidFubanDistanceToSide().sum() > bLl + bLr + 300)
            { System.Exception exp = new System.Exception("腹板间距总和过大，请修改构造尺寸。"); throw exp; }

            var ht = block.style.RealTextHeigth;

            var pt = this.GetSectOutPoints();
            var fbs = this.GetSideWebPoints();
            var fbms = this.GetMidWebPoints();
            var fbx = this.GetBoxPoints();
            var nBox = this.nBox;
            // Deck top and both edge faces are drawn in every case.
            block.AddLine(pt[0], pt[2], CommonLayer.gz1layer);
            block.AddLine(pt[2], pt[4], CommonLayer.gz1layer);
            block.AddLine(pt[0], pt[3], CommonLayer.gz1layer);
            block.AddLine(pt[3], pt[5], CommonLayer.gz1layer);
            Polyline pt1 = null, pt2 = null;
            Polyline pt3 = null, pt4 = null;

            // summary 非附带悬挑时，无壳线
            if (this.dnsideCurve == null)
            {
                // Outer outline below the deck: pt1 rounds o1 with m_rs and pt3 the bottom edge
                // pt[10] with m_rx, joined along the web; pt2 and pt4 mirror them on the right.
                var o1 = AcadAssist.GetIntersectionPoint(pt[4], pt[6], pt[8], pt[10]);
                var o2 = AcadAssist.GetIntersectionPoint(pt[5], pt[7], pt[9], pt[11]);
                pt1 = AcadAssist.GetArcFillet(pt[4], o1, pt[10], m_rs);
                block.AddLine(pt[4], pt1.StartPoint, CommonLayer.gz1layer);
                block.AddPolyline(pt1, CommonLayer.gz1layer);
                pt2 = AcadAssist.GetArcFillet(pt[5], o2, pt[11], m_rs);
                block.AddLine(pt[5], pt2.StartPoint, CommonLayer.gz1layer);
                block.AddPolyline(pt2, CommonLayer.gz1layer);
                pt3 = AcadAssist.GetArcFillet(pt[8], pt[10], pt[1], m_rx);
                block.AddLine(pt[1], pt3.EndPoint, CommonLayer.gz1layer);
                block.AddPolyline(pt3, CommonLayer.gz1layer);
                pt4 = AcadAssist.GetArcFillet(pt[9], pt[11], pt[1], m_rx);
                // 实线条顺延后垂直线误判，添加修正。
                if (pt[9].X == pt[11].X) { pt4.SetBulgeAt(0, -pt4.GetBulgeAt(0)); }
                block.AddLine(pt[1], pt4.EndPoint, CommonLayer.gz1layer);
                block.AddPolyline(pt4, CommonLayer.gz1layer);

                block.AddLine(pt1.EndPoint, pt3.StartPoint, CommonLayer.gz1layer);
                block.AddLine(pt2.EndPoint, pt4.StartPoint, CommonLayer.gz1layer);

                // Construction lines from each m_rs fillet end to the sharp corner o1 or o2, on
                // gz4layer.
                if (this.m_rs != 0 && m_isDrawArcLine)
                {
                    block.AddLine(pt1.StartPoint, o1, CommonLayer.gz4layer);
                    block.AddLine(pt1.EndPoint, o1, CommonLayer.gz4layer);
                    block.AddLine(pt2.StartPoint, o2, CommonLayer.gz4layer);
                    block.AddLine(pt2.EndPoint, o2, CommonLayer.gz4layer);
                }
                if (this.m_rx != 0 && m_isDrawArcLine)
                {
                    block.AddLine(pt3.StartPoint, pt[10], CommonLayer.gz4layer);
                    block.AddLine(pt3.EndPoint, pt[10], CommonLayer.gz4layer);
                    block.AddLine(pt4.StartPoint, pt[11], CommonLayer.gz4layer);
                    block.AddLine(pt4.EndPoint, pt[11], CommonLayer.gz4layer);
                }

                // 恒轮廓线，下沉判定需注意。
                if (pt1.EndPoint.Y < pt3.StartPoint.Y)
                {
                    // An m_rs arc ending below where the m_rx arc starts means the two overlap on
                    // the web; Draw then shows a message and returns, leaving the lines already
                    // added in the block and no boxes, dimensions or title.
                    System.Windows.Forms.MessageBox.Show("箱梁断面绘制错误：左侧腹板圆弧过大。请修改数据");
                    return;
                }
                if (pt2.EndPoint.Y < pt4.StartPoint.Y)
                {
                    System.Windows.Forms.MessageBox.Show("箱梁断面绘制错误：右侧腹板圆弧过大。请修改数据");
                    return;
                }
            }
            // Custom inner faces: the offset underside curve is trimmed between fbs[4] and fbs[0]
            // (fbs[5] and fbs[9] on the right) and drawn in place of the straight fbs[4]-fbs[1]
            // line.
            if (isUserDownCurve)
            {
                var pb0 = GetButtonCurve();
                var pb1 = (Polyline)AcadAssist.GetOffsetCurveToRight(pb0, -Fbl);

                var pos0 = AcadAssist.GetPoint3dAtCurveX(pb1, fbs[4].X);
                var pos1 = AcadAssist.GetPoint3dAtCurveX(pb1, fbs[0].X);
                var pb2 = (Polyline)AcadAssist.TrimCurveGetMid(pb1, pos0, pos1);
                block.AddLine(fbs[0], fbs[1], CommonLayer.gz1layer);
                block.AddLine(fbs[2], fbs[3], CommonLayer.gz1layer);
                block.AddLine(fbs[3], fbs[4], CommonLayer.gz1layer);
                block.AddCurve(pb2, CommonLayer.gz1layer);

                var pb3 = GetButtonCurve();
                var pb4 = (Polyline)AcadAssist.GetOffsetCurveToRight(pb3, -Fbr);
                var pos3 = AcadAssist.GetPoint3dAtCurveX(pb4, fbs[5].X);
                var pos4 = AcadAssist.GetPoint3dAtCurveX(pb4, fbs[9].X);
                var pb5 = (Polyline)AcadAssist.TrimCurveGetMid(pb4, pos3, pos4);
                block.AddLine(fbs[5], fbs[6], CommonLayer.gz1layer);
                block.AddLine(fbs[7], fbs[8], CommonLayer.gz1layer);
                block.AddLine(fbs[8], fbs[9], CommonLayer.gz1layer);
                block.AddCurve(pb5, CommonLayer.gz1layer);
            }
            else
            {
                // Straight inner side-web outline: lower haunch 0-1, upper haunch 2-3, short piece
                // 3-4 and inner face 4-1.
                block.AddLine(fbs[0], fbs[1], CommonLayer.gz1layer);
                block.AddLine(fbs[2], fbs[3], CommonLayer.gz1layer);
                block.AddLine(fbs[3], fbs[4], CommonLayer.gz1layer);
                block.AddLine(fbs[4], fbs[1], CommonLayer.gz1layer);

                block.AddLine(fbs[5], fbs[6], CommonLayer.gz1layer);
                block.AddLine(fbs[7], fbs[8], CommonLayer.gz1layer);
                block.AddLine(fbs[8], fbs[9], CommonLayer.gz1layer);
                block.AddLine(fbs[9], fbs[6], CommonLayer.gz1layer);
            }

            // Each box draws its bottom-slab top 0-4 and deck underside 3-7; a box spanning x = 0
            // goes through the centre points p1 and p0 so both lines follow the change of slope
            // there.
            for (int i = 0; i < nBox; i++)
            {
                // 绘制上翼板腔体空间
                if (fbx[i * 8].X * fbx[i * 8 + 4].X < 0)
                {
                    Point3d p0 = new Point3d(pt[0].X, pt[0].Y - this.Ht, 0);
                    Point3d p1 = new Point3d(pt[1].X, pt[1].Y + this.Hb, 0);
                    block.AddLine(fbx[i * 8], p1, CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 4], p1, CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 3], p0, CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 7], p0, CommonLayer.gz1layer);
                }
                else
                {
                    block.AddLine(fbx[i * 8], fbx[i * 8 + 4], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 3], fbx[i * 8 + 7], CommonLayer.gz1layer);
                }
                // 被限制的边界翼板绘制
                if (i == 0)
                {
                    // Box 0 draws only its right-wall haunch lines and the last box only its left;
                    // with more than one box their outer walls come from the side-web lines above.
                    block.AddLine(fbx[i * 8 + 4], fbx[i * 8 + 5], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 5], fbx[i * 8 + 6], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 6], fbx[i * 8 + 7], CommonLayer.gz1layer);
                }
                else if (i == nBox - 1)
                {
                    block.AddLine(fbx[i * 8], fbx[i * 8 + 1], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 1], fbx[i * 8 + 2], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 2], fbx[i * 8 + 3], CommonLayer.gz1layer);
                }
                else
                {
                    block.AddLine(fbx[i * 8], fbx[i * 8 + 1], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 1], fbx[i * 8 + 2], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 2], fbx[i * 8 + 3], CommonLayer.gz1layer);

                    block.AddLine(fbx[i * 8 + 4], fbx[i * 8 + 5], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 5], fbx[i * 8 + 6], CommonLayer.gz1layer);
                    block.AddLine(fbx[i * 8 + 6], fbx[i * 8 + 7], CommonLayer.gz1layer);
                }
            }


            // 道路中心线
            Point3d maxUp = new Point3d(0, pt[0].Y + 24 * block.style.BlockScale, 0);
            // Road centre line reaching 24 and 15 BlockScale units past the top and bottom centre
            // points, labelled DimFirstLayer under its top end.
            Point3d maxDn = new Point3d(0, pt[1].Y - 15 * block.style.BlockScale, 0);
            block.AddLine(maxUp, maxDn, CommonLayer.cenlayer);
            block.AddTextDim(new Point3d(maxUp.X, maxUp.Y - block.style.DimFirstLayer, 0), "道路中心线", 1);
            if (this.isDrawFbCenterLn)
            {
                // outUpY and outDnY are the highest top and lowest bottom outline heights, so each
                // web centre line clears the whole section by DimFirstLayer.
                var outUpY = System.Math.Max(System.Math.Max(pt[2].Y, pt[3].Y), pt[0].Y);
                var outDnY = System.Math.Min(System.Math.Min(pt[10].Y, pt[11].Y), pt[1].Y);
                for (int i = 0; i < nMidWeb; i++)
                {
                    var mfpt = AcadAssist.Mid(fbms[i * 8 + 2], fbms[i * 8 + 6]);
                    Point3d mfpt1 = new Point3d(mfpt.X, outUpY + block.style.DimFirstLayer, 0);
                    Point3d mfpt2 = new Point3d(mfpt.X, outDnY - block.style.DimFirstLayer, 0);
                    block.AddLine(mfpt1, mfpt2, CommonLayer.cenlayer);
                }
            }
            // Returning here also skips the title at the end.
            if (isDrawStructNoDim)
            { return; }
            // ...标注
            if (upsideDimType)
            {
                #region 如果同时标注腹板，则使用全部结果
                // Top chain points left to right: deck edge, web corner pt[8], haunch fbs[3], both
                // faces of each mid web, then fbs[8], pt[9] and the right edge; only their X
                // values reach AddDimContinue, DimFirstLayer above the deck centre.
                var setDims = new Point3d[nMidWeb * 2 + 6];
                setDims[0] = pt[2];
                setDims[1] = pt[8];
                setDims[2] = fbs[3];

                // 翼板上右
                setDims[nMidWeb * 2 + 3] = fbs[8];
                setDims[nMidWeb * 2 + 4] = pt[9];
                setDims[nMidWeb * 2 + 5] = pt[3];

                if (m_rs > 0 && !m_isDrawArcLine)
                {
                    setDims[1] = setDims[2];
                    setDims[nMidWeb * 2 + 5] = setDims[nMidWeb * 2 + 4];
                }

                for (int j = 0; j < nMidWeb; j++)
                {
                    var pr1 = fbms[j * 8 + 2];
                    var pr2 = fbms[j * 8 + 6];
                    setDims[3 + j * 2] = pr1;
                    setDims[3 + j * 2 + 1] = pr2;
                }
                // 缩小两侧线段
                var ptj1 = new Point3d(pt[2].X, pt[0].Y + block.style.DimFirstLayer, 0);
                var ptj2 = new Point3d(pt[3].X, pt[0].Y + block.style.DimFirstLayer, 0);
                var rptx = new List<double>();

                rptx.AddRange(setDims.GetPointsX());
                block.AddDimContinue(ptj1, ptj2, rptx, block.style.DimFirstLayer);
                #endregion
            }
            else
            {
                #region 腹板连续绘制，20140511修改
                // One point per web centre here, so nMidWeb + 6 slots: edge, pt[8], fbs[3],
                // centres, fbs[8], pt[9], edge.
                var setDims = new Point3d[nMidWeb + 6];
                setDims[0] = pt[2];
                setDims[1] = pt[8];
                setDims[2] = fbs[3];

                // 翼板上右
                setDims[nMidWeb + 3] = fbs[8];
                setDims[nMidWeb + 4] = pt[9];
                setDims[nMidWeb + 5] = pt[3];

                // With fillets set but their construction lines hidden, each web corner takes its
                // haunch neighbour's point, so that stretch of the chain has zero length.
                if (m_rs > 0 && !m_isDrawArcLine)
                {
                    setDims[1] = setDims[2];
                    setDims[nMidWeb + 4] = setDims[nMidWeb + 3];
                }

                for (int j = 0; j < nMidWeb; j++)
                {
                    var pr1 = AcadAssist.Mid(fbms[j * 8 + 2], fbms[j * 8 + 6]);
                    setDims[3 + j] = pr1;
                }
                // 缩小两侧线段
                var ptj1 = new Point3d(pt[2].X, pt[0].Y + block.style.DimFirstLayer, 0);
                var ptj2 = new Point3d(pt[3].X, pt[0].Y + block.style.DimFirstLayer, 0);
                var rptx = new List<double>();

                rptx.AddRange(setDims.GetPointsX());
                block.AddDimContinue(ptj1, ptj2, rptx, block.style.DimFirstLayer);

                // 对腹板厚度进行标注
                var ewt = GetEveryMidFubanW();
                for (int j = 0; j < nMidWeb; j++)
                {
                    var ptw = AcadAssist.Mid(fbms[j * 8 + 1], fbms[j * 8 + 2]);
                    block.AddDimContinueHori(ptw, block.style.DimFirstLayer * 0.5, ewt[j]);
                }
                #endregion
            }
            // 总宽：左右分段
            var atp1 = new Point3d(pt[2].X, pt[0].Y + 8 * block.style.BlockScale, 0);
            // Two chains above the deck: bLl and bLr at DimFirstLayer, and the total bLu at 8
            // BlockScale.
            block.AddDimContinueHori(atp1, block.style.DimFirstLayer, bLl, bLr);
            block.AddDimContinueHori(atp1, 8 * block.style.BlockScale, bLu);


            // 2014/2/9 断面总宽：偏移得到构造线
            var disMdltDown = zzDist.Count > 0 ? 2 : 0;
            // maxDn1 and maxDn2 are the highest and lowest of pt[1], pt[10] and pt[11], so bearing
            // lines and lower chains clear the whole bottom.
            var maxDn1 = new Point3d(pt[1].X, System.Math.Max(pt[1].Y, System.Math.Max(pt[10].Y, pt[11].Y)), 0);
            var maxDn2 = new Point3d(pt[1].X, System.Math.Min(pt[1].Y, System.Math.Min(pt[10].Y, pt[11].Y)), 0);
            #region 支座中心线标注
            if (zzDist.Count > 0)
            {
                // ztp holds x = 0 plus each bearing X, sorted before chaining, so the chain runs
                // from the road centre out to the bearings on both sides; the label spans from the
                // leftmost point to DimFirstLayer past the rightmost.
                List<Point3d> ztp = new List<Point3d>();
                ztp.Add(new Point3d(0, maxDn2.Y - block.style.DimFirstLayer, 0));
                for (int i = 0; i < zzDist.Count; i++)
                {
                    var ztp1 = new Point3d(zzDist[i], maxDn1.Y + block.style.DimFirstLayer, 0);
                    var ztp2 = new Point3d(zzDist[i], maxDn2.Y - block.style.DimSecondLayer, 0);
                    block.AddLine(ztp1, ztp2, CommonLayer.cenlayer);
                    ztp.Add(new Point3d(zzDist[i], maxDn2.Y - block.style.DimFirstLayer, 0));
                    block.AddArrow(new Point3d(ztp1.X, maxDn2.Y - block.style.DimFirstLayer, 0), Vector3d.XAxis);
                }
                ztp.Sort(new CompairPoint3dX());
                block.AddDimContinueAlign(ztp, -block.style.DimFirstLayer);
                var ssp1 = ztp[0];
                var ssp11 = new Point3d(ssp1.X, maxDn2.Y - block.style.DimFirstLayer, 0);
                var ssp2 = ztp[ztp.Count - 1];
                var ssp21 = new Point3d(ssp2.X + block.style.DimFirstLayer, maxDn2.Y - block.style.DimFirstLayer, 0);
                block.AddTextDimAngle(ssp11, "支座中心线", ssp21, 0);
            }
            #endregion

            var maxUp1 = new Point3d(pt[2].X, maxDn2.Y - disMdltDown * block.style.DimFirstLayer, 0);
            var maxUp2 = new Point3d(pt[10].X, maxDn2.Y - disMdltDown * block.style.DimFirstLayer, 0);
            // Chain from the left deck edge: Xbl, Dl, the rest of XuanBiDnL, bLldown, bLrdown,
            // then the right side reversed; it sums to bLl + bLr, e.g. 2200 + 0 + 700 + 5500 +
            // 5500 + 700 + 0 + 2200 = 16800. bLd is chained from pt[10] one layer lower.
            block.AddDimContinueHori(maxUp1, -block.style.DimFirstLayer, Xbl, Dl, XuanBiDnL - Dl - Xbl, bLldown, bLrdown, XuanBiDnR - Dr - Xbr, Dr, Xbr);
            block.AddDimContinueHori(maxUp2, -block.style.DimSecondLayer, bLd);

            // Edge depths Hlw and Hrw, dimensioned on opposite sides.
            block.AddDimAligned(pt[2], pt[4], -block.style.DimFirstLayer);
            block.AddDimAligned(pt[3], pt[5], block.style.DimFirstLayer);

            // Skipped only when a fillet radius is set and its construction lines are hidden. The
            // last entity added must be a RotatedDimension for the cast; its extension lines are
            // slanted 45 degrees, the right one the other way.
            if (m_rs == 0 || Math.Abs(m_rs) > 0 && m_isDrawArcLine)
            {
                block.AddDimContinueVertiDU(pt[8].ToPoint3D(), block.style.DimFirstLayer, Hly);
                Dimension dm = (Dimension)block.GetLastEntity();
                RotatedDimension rtdm = (RotatedDimension)dm;
                rtdm.Oblique = Math.PI * 0.25;
            }
            if (m_rs == 0 || Math.Abs(m_rs) > 0 && m_isDrawArcLine)
            {
                block.AddDimContinueVertiDU(pt[9].ToPoint3D(), -block.style.DimFirstLayer, Hry);
                Dimension dm = (Dimension)block.GetLastEntity();
                RotatedDimension rtdm = (RotatedDimension)dm;
                rtdm.Oblique = -Math.PI * 0.25;
            }

            // Hln and Hrn get dimensions only when Dl or Dr is non-zero.
            if (Dl != 0)
            { block.AddDimContinueVertiDU(pt[6].ToPoint3D(), block.style.DimFirstLayer, Hln); }
            if (Dr != 0)
            { block.AddDimContinueVertiDU(pt[7].ToPoint3D(), -block.style.DimFirstLayer, Hrn); }

            // ...标注侧腹板，底板
            if (fbs[1].DistanceTo(fbs[4]) > 1)
            {
                // Side-web width Fbl dimensioned between the midpoints of the inner face
                // fbs[1]-fbs[4] and that line offset by Fbl; skipped when the face is under 1 unit
                // long.
                Line lpt1 = new Line(fbs[1], fbs[4]);
                Line lpt2 = AcadAssist.GetOffsetLineToLeft(lpt1, Fbl);
                block.AddDimAligned(AcadAssist.Mid(lpt2.StartPoint, lpt2.EndPoint), AcadAssist.Mid(lpt1.StartPoint, lpt1.EndPoint), block.style.DimOffset);
            }
            if (fbs[6].DistanceTo(fbs[9]) > 1)
            {
                Line lpt1 = new Line(fbs[6], fbs[9]);
                Line lpt2 = AcadAssist.GetOffsetLineToLeft(lpt1, -Fbr);
                block.AddDimAligned(AcadAssist.Mid(lpt1.StartPoint, lpt1.EndPoint), AcadAssist.Mid(lpt2.StartPoint, lpt2.EndPoint), block.style.DimOffset);
            }

            // ...标注顶板底板现实厚1 2
            var Pos1 = pt[1];
            // Centre-line stack: bottom, Hb above it, H - Ht above it and the top, giving Hb, H -
            // Hb - Ht and Ht, e.g. 250, 1500 and 250, with the overall H farther out.
            var Pos2 = Pos1 + Vector3d.YAxis * Hb;
            var Pos3 = Pos1 + Vector3d.YAxis * (H - Ht);
            var Pos4 = pt[0];
            block.AddDimRotated(Pos1, Pos2, -6 * block.style.BlockScale, -Math.PI / 3);
            block.AddDimRotated(Pos2, Pos3, -6 * block.style.BlockScale, -Math.PI / 3);
            block.AddDimRotated(Pos3, Pos4, -6 * block.style.BlockScale, -Math.PI / 3);
            block.AddDimRotated(Pos1, Pos4, -10 * block.style.BlockScale, -Math.PI / 3);
            // 标注腹板尺寸
            if (isUserDownCurve)
            {
                var c1x = isUserDownCurve ? UserCurve_midDnX : midDnX;
                var c1y = isUserDownCurve ? UserCurve_midDnY : midDnY;
                // Custom curves label only the first mid web's left-face haunch; otherwise the
                // side-web haunches get labels when both their sizes are non-zero.
                if (nMidWeb > 0)
                { block.AddTextDim(AcadAssist.Mid(fbms[0], fbms[1]), string.Format("{0}x{1}", c1x, c1y), 2); }
            }
            else
            {
                if (this.sidDnX != 0 && this.sidDnY != 0)
                { block.AddTextDim(AcadAssist.Mid(fbs[0], fbs[1]), string.Format("{0}x{1}", this.sidDnX, this.sidDnY), 1); }
                if (this.sidUpX != 0 && this.sidUpY != 0)
                { block.AddTextDim(AcadAssist.Mid(fbs[2], fbs[3]), string.Format("{0}x{1}", this.sidUpX, this.sidUpY), 4); }
            }

            // ...标注中腹板尺寸
            if (nMidWeb > 0)
            {
                // Mid-web haunch labels go on the first mid web's right face only.
                block.AddTextDim(AcadAssist.Mid(fbms[4], fbms[5]), string.Format("{0}x{1}", this.midDnX, this.midDnY), 1);
                block.AddTextDim(AcadAssist.Mid(fbms[6], fbms[7]), string.Format("{0}x{1}", this.midUpX, this.midUpY), 4);
            }

            // ...泄水孔和通气孔
            if (this.isDrawTQK)
            {
                // 添加泄水孔
                for (int i = 0; i < nBox; i++)
                {
                    // For each box whose left bottom point lies left of x = 0, with itl not
                    // negative, two lines Hb long are drawn 70 apart in X; the right bottom point
                    // gets the mirror right of 0. Only the last box is labelled; %%c is the
                    // AutoCAD diameter-symbol code.
                    if (fbx[i * 8].X < 0 && this.itl >= 0)
                    {
                        var pm = fbx[i * 8];
                        var pm1 = new Point3d(pm.X, pm.Y - Hb, 0);
                        var pm2 = new Point3d(pm.X + 70, pm.Y + itl * 70, 0);
                        var pm3 = new Point3d(pm2.X, pm2.Y - Hb, 0);
                        block.AddLine(pm, pm1, CommonLayer.gz1layer);
                        block.AddLine(pm2, pm3, CommonLayer.gz1layer);
                    }
                    if (fbx[i * 8 + 4].X > 0 && this.itr >= 0)
                    {
                        var pm = fbx[i * 8 + 4];
                        var pm1 = new Point3d(pm.X, pm.Y - Hb, 0);
                        var pm2 = new Point3d(pm.X - 70, pm.Y + itr * 70, 0);
                        var pm3 = new Point3d(pm2.X, pm2.Y - Hb, 0);
                        block.AddLine(pm, pm1, CommonLayer.gz1layer);
                        block.AddLine(pm2, pm3, CommonLayer.gz1layer);

                        if (i == nBox - 1)
                        {
                            var pm4 = AcadAssist.Mid(pm, pm3);
                            block.AddTextDim(pm4, "%%c70泄水孔", 2);
                        }
                    }
                }
                Polyline tqk1 = new Polyline();
                Polyline tqk2 = new Polyline();
                // tqk1 and tqk2 follow the deck line lowered by 665 and 770; mid-web holes run
                // between tqk1 and 70 below it, the side-web openings between tqk1 and tqk2.
                tqk1.AddVertexAt(0, new Point2d(pt[2].X, pt[2].Y - 700 + 35), 0, 0, 0);
                tqk1.AddVertexAt(1, new Point2d(pt[0].X, pt[0].Y - 700 + 35), 0, 0, 0);
                tqk1.AddVertexAt(2, new Point2d(pt[3].X, pt[3].Y - 700 + 35), 0, 0, 0);

                tqk2.AddVertexAt(0, new Point2d(pt[2].X, pt[2].Y - 700 - 70), 0, 0, 0);
                tqk2.AddVertexAt(1, new Point2d(pt[0].X, pt[0].Y - 700 - 70), 0, 0, 0);
                tqk2.AddVertexAt(2, new Point2d(pt[3].X, pt[3].Y - 700 - 70), 0, 0, 0);

                // 添加通气孔
                for (int i = 0; i < nMidWeb; i++)
                {
                    // Each hole crosses mid web i from its left face 1-2 to its right face 5-6;
                    // only the last web is labelled.
                    Line l1 = new Line(fbms[i * 8 + 1], fbms[i * 8 + 2]);
                    Line l2 = new Line(fbms[i * 8 + 5], fbms[i * 8 + 6]);
                    var h1 = AcadAssist.GetIntersectionPoint(tqk1, l1);
                    var h2 = AcadAssist.GetIntersectionPoint(tqk1, l2);
                    var h1L = new Point3d(h1.X, h1.Y - 70, 0);
                    var h2L = new Point3d(h2.X, h2.Y - 70, 0);
                    block.AddLine(h1, h2, CommonLayer.gz1layer);
                    block.AddLine(h1L, h2L, CommonLayer.gz1layer);
                    if (i == nMidWeb - 1)
                    {
                        var h3 = AcadAssist.Mid(h1, h1L);
                        block.AddTextDim(h3, "%%c70通气孔", 3);
                    }
                }

                // 添加箱室下层面板
                Polyline pmL0 = new Polyline();
                Polyline pmL1 = new Polyline();
                // pmL0 is the left outer outline pt[4]-pt[6]-pt[8]-pt[10] and pmL1 the inner
                // side-web outline, so each opening line runs between the two faces; pmR0 and pmR1
                // do the same on the right.
                pmL0.AddVertexAt(0, new Point2d(pt[4].X, pt[4].Y), 0, 0, 0);
                pmL0.AddVertexAt(1, new Point2d(pt[6].X, pt[6].Y), 0, 0, 0);
                pmL0.AddVertexAt(2, new Point2d(pt[8].X, pt[8].Y), 0, 0, 0);
                pmL0.AddVertexAt(3, new Point2d(pt[10].X, pt[10].Y), 0, 0, 0);

                pmL1.AddVertexAt(0, new Point2d(fbs[2].X, fbs[2].Y), 0, 0, 0);
                pmL1.AddVertexAt(1, new Point2d(fbs[3].X, fbs[3].Y), 0, 0, 0);
                pmL1.AddVertexAt(2, new Point2d(fbs[4].X, fbs[4].Y), 0, 0, 0);
                pmL1.AddVertexAt(3, new Point2d(fbs[1].X, fbs[1].Y), 0, 0, 0);
                pmL1.AddVertexAt(4, new Point2d(fbs[0].X, fbs[0].Y), 0, 0, 0);
                var k1 = AcadAssist.GetIntersectionPoint(tqk1, pmL0);
                var k2 = AcadAssist.GetIntersectionPoint(tqk1, pmL1);
                var k3 = AcadAssist.GetIntersectionPoint(tqk2, pmL0);
                var k4 = AcadAssist.GetIntersectionPoint(tqk2, pmL1);
                block.AddLine(k1, k2, CommonLayer.gz1layer);
                block.AddLine(k3, k4, CommonLayer.gz1layer);

                // 添加箱室上层面板
                Polyline pmR0 = new Polyline();
                Polyline pmR1 = new Polyline();
                pmR0.AddVertexAt(0, new Point2d(pt[5].X, pt[5].Y), 0, 0, 0);
                pmR0.AddVertexAt(1, new Point2d(pt[7].X, pt[7].Y), 0, 0, 0);
                pmR0.AddVertexAt(2, new Point2d(pt[9].X, pt[9].Y), 0, 0, 0);
                pmR0.AddVertexAt(3, new Point2d(pt[11].X, pt[11].Y), 0, 0, 0);

                pmR1.AddVertexAt(0, new Point2d(fbs[7].X, fbs[7].Y), 0, 0, 0);
                pmR1.AddVertexAt(1, new Point2d(fbs[8].X, fbs[8].Y), 0, 0, 0);
                pmR1.AddVertexAt(2, new Point2d(fbs[9].X, fbs[9].Y), 0, 0, 0);
                pmR1.AddVertexAt(3, new Point2d(fbs[6].X, fbs[6].Y), 0, 0, 0);
                pmR1.AddVertexAt(4, new Point2d(fbs[5].X, fbs[5].Y), 0, 0, 0);

                var k5 = AcadAssist.GetIntersectionPoint(tqk1, pmR0);
                var k6 = AcadAssist.GetIntersectionPoint(tqk1, pmR1);
                var k7 = AcadAssist.GetIntersectionPoint(tqk2, pmR0);
                var k8 = AcadAssist.GetIntersectionPoint(tqk2, pmR1);
                block.AddLine(k5, k6, CommonLayer.gz1layer);
                block.AddLine(k7, k8, CommonLayer.gz1layer);
            }

            // 箱梁断面图名称
            int oCX = this.zzDist.Count > 0 ? 1 : 0;
            // The title sits DimForthLayer below the bottom centre, one DimFirstLayer more when
            // bearing dimensions are drawn.
            block.AddTitle(new Point3d(0, -H - block.style.DimForthLayer - oCX * block.style.DimFirstLayer, 0), sectName);
        }
        #endregion
    }
}

/*
 * Holds the sizes of a cap-beam cross section and draws the section, its pier column, its bearings
 * and its dimension chains into a DatabaseToAcad target. There are two shapes. The T shape (isT)
 * has two ledges Wm apart inside a total height Hm. The stepped shape has parts of widths W1 and
 * W2 whose tops lie Hsub1 and Hsub2 below the deck and whose bottoms meet on one level. The three
 * Set methods change H1, H2, Hsub1 and Hsub2 together so these heights stay consistent before Draw
 * reads them. Draw works with its origin at deck level on the section axis. GetAlignPoint moves
 * the base point down to the column foot, and IsDrawGeneral makes Draw stop before the bearings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;


namespace GARMERIO
{
    class GailiangBlockCM : BaseBlock
    {
        #region 底图参数

        /// <summary>
        /// 土胎宽度
        /// </summary>
        internal double W1 = 800.0;

        /// <summary>
        /// 土胎高度
        /// </summary>
        internal double H1 = 1200.0;

        /// <summary>
        /// 土胎高度
        /// </summary>
        internal double H2 = 1300.0;

        /// <summary>
        /// 土胎宽度
        /// </summary>
        internal double W2 = 800.0;

        /// <summary>
        /// 土胎宽度
        /// </summary>
        internal double sideL1 = 800.0;

        /// <summary>
        /// 土胎高度
        /// </summary>
        internal double sideH1 = 800.0;

        /// <summary>
        /// 土胎宽度
        /// </summary>
        internal double sideL2 = 800.0;

        /// <summary>
        /// 土胎高度
        /// </summary>
        internal double sideH2 = 800.0;

        /// <summary>
        /// 土胎高度
        /// </summary>
        internal double Hsub1 = 900.0;

        /// <summary>
        /// 土胎高度
        /// </summary>
        internal double Hsub2 = 900.0;

        /// <summary>
        /// 主体总高度
        /// </summary>
        internal double Hm = 2500;

        /// <summary>
        /// 地墙间距
        /// </summary>
        internal double Wm = 1000;

        /// <summary>
        /// 新基础 斜倒角高度，底部倒角高度
        /// </summary>
        internal double xjdkH = 150;

        /// <summary>
        /// 新基础 横向台阶宽度
        /// </summary>
        internal double xjdkL = 200;

        /// <summary>
        /// 新基础 纵向台阶宽度
        /// </summary>
        internal double xjdkW = 21;

        /// <summary>
        /// 新基础 斜面投影宽度
        /// </summary>
        internal double xjdkWx = 25;

        /// <summary>
        /// 截面最低点高度
        /// </summary>
        internal double blockH = 300.0;

        /// <summary>
        /// 截面距离墩柱边缘
        /// </summary>
        internal double blockL = 275.0;

        /// <summary>
        /// 墩柱直径
        /// </summary>
        internal double ColumnD = 800.0;

        /// <summary>
        /// 墩柱绘图长度
        /// </summary>
        internal double ColumnDrawL = 3000.0;

        /// <summary>
        /// 墩柱实际长度
        /// </summary>
        internal double ColumnRealAveL = 3000.0;

        /// <summary>
        /// 矩墩柱竖向宽度
        /// </summary>
        internal double ColumnX = 1200.0;

        /// <summary>
        /// 矩墩柱横向宽度
        /// </summary>
        internal double ColumnY = 1200.0;

        /// <summary>
        /// 矩柱半径
        /// </summary>
        internal double ColumnR = 100.0;

        /// <summary>
        /// 左端支座宽度
        /// </summary>
        internal double zzW1 = 270.0;

        /// <summary>
        /// 右端支座宽度
        /// </summary>
        internal double zzW2 = 270.0;

        /// <summary>
        /// 左端支座高度
        /// </summary>
        internal double zzH1 = 42.0;

        /// <summary>
        /// 右端支座高度
        /// </summary>
        internal double zzH2 = 42.0;

        /// <summary>
        /// 左端支座横向定位尺寸
        /// </summary>
        internal double zzX1 = 200.0;

        /// <summary>
        /// 左端支座纵向定位尺寸
        /// </summary>
        internal double zzY1 = 200.0;

        /// <summary>
        /// 右端支座横向定位尺寸
        /// </summary>
        internal double zzX2 = 200.0;

        /// <summary>
        /// 右端支座纵向定位尺寸
        /// </summary>
        internal double zzY2 = 200.0;


        /// <summary>
        /// 承台斜面宽度
        /// </summary>
        internal double Wtx;

        /// <summary>
        /// 承台斜面高度
        /// </summary>
        internal double Htx;

        /// <summary>
        /// 左端坐标偏移量
        /// </summary>
        internal double blockX;

        /// <summary>
        /// 切换墩柱形式
        /// </summary>
        internal bool isColumnRect;

        /// <summary>
        /// 距道路偏移量
        /// </summary>
        internal double OffsetToRoad;

        /// <summary>
        /// 墩柱水平偏移量
        /// </summary>
        internal double ColumnOffset;

        internal double ColumnLMOffset;

        /// <summary>
        /// 左端支座是否为圆形
        /// </summary>
        internal bool isRound1 = true;

        /// <summary>
        /// 右端支座是否为圆形
        /// </summary>
        internal bool isRound2 = true;

        /// <summary>
        /// 是否是T形 
        /// </summary>
        internal bool isT = false;

        /// <summary>
        /// 是否绘制总图
        /// </summary>
        internal bool IsDrawGeneral = true;

        #endregion

        #region 计算

        /// <summary>
        /// 总宽度
        /// </summary>
        internal double Wsum { get { return isT ? (W1 + Wm + W2) : (W1 + W2); } }

        /// <summary>
        /// 总高度
        /// </summary>
        internal double Hsum { get { return isT ? (Hm) : Math.Max(H1, H2); } }

        /// <summary>
        /// Depth below the deck of the lower of the two top faces; it gives the same value as
        /// Hsubmax.
        /// </summary>
        internal double Top2toDeck { get { return Math.Max(Hsub1, Hsub2); } }

        /// <summary>
        /// Distance from Draw's origin down to the section bottom. For the stepped shape it uses H1
        /// + Hsub1, which equals H2 + Hsub2 while the Set methods keep the heights consistent.
        /// </summary>
        internal double DowntoDeck { get { return isT ? Hm : (H1 + Hsub1); } }

        /// <summary>
        /// 较大超出桥面部分承台底面与桥面高差
        /// </summary>
        internal double Hsubmax { get { return Math.Max(Hsub1, Hsub2); } }

        /// <summary>
        /// 墩柱是否为圆形
        /// </summary>
        internal bool isColumnRound { get { return !isColumnRect; } set { isColumnRect = !value; } }

        /// <summary>
        /// 高台侧
        /// </summary>
        internal double minH { get { return Math.Min(H1, H2); } }

        /// <summary>
        /// 矮台侧
        /// </summary>
        internal double maxH { get { return Math.Max(H1, H2); } }


        /// <summary>
        /// Sets the smaller of H1 and H2 to H and raises the other one so that H1 + Hsub1 equals H2
        /// + Hsub2. This keeps both bottoms level. For example, Hsub1 900, Hsub2 600 and H 1200
        /// give H1 1200 and H2 1500, and both sums are 2100. In the T shape nothing changes.
        /// </summary>
        internal void SetLShapeHmin(double H)
        {
            if (!isT)
            {
                if (Hsub1 > Hsub2) { H1 = H; H2 = H + Hsub1 - Hsub2; }
                else { H1 = H + Hsub2 - Hsub1; H2 = H; }
            }
        }

        /// <summary>
        /// Stores the new top depths and then rederives H1 and H2. For the stepped shape the
        /// current smaller height is kept. For the T shape each height becomes Hm minus its depth,
        /// so Hm 2500 and Hsub1 900 give H1 1600.
        /// </summary>
        internal void SetLTShapeSubH(double _subH1, double _subH2)
        {
            // Read before H1 and H2 are overwritten below, so the old smaller height carries over.
            double h = Math.Min(H1, H2);

            Hsub1 = _subH1;
            Hsub2 = _subH2;
            if (!isT)
            {
                if (Hsub1 > Hsub2) { H1 = h; H2 = h + Hsub1 - Hsub2; }
                else { H1 = h + Hsub2 - Hsub1; H2 = h; }
            }
            else
            {
                H1 =  Hm - Hsub1;
                H2 =  Hm - Hsub2;
            }
        }

        /// <summary>
        /// Works the other way round from SetLTShapeSubH: the heights are given and the depths are
        /// derived. For the stepped shape the smaller depth is kept. For example, H1 1500, H2 1200
        /// and a smallest depth of 600 give Hsub1 600 and Hsub2 900, and both sums are 2100.
        /// </summary>
        internal void SetLTShapeH(double _H1, double _H2)
        {
            H1 = _H1;
            H2 = _H2;
            double h = Math.Min(Hsub1, Hsub2);

            if (!isT)
            {
                if (H1 > H2) { Hsub1 = h; Hsub2 = h + H1 - H2; }
                else { Hsub1 = h + H2 - H1; Hsub2 = h; }
            }
            else
            {
                Hsub1 = Hm - H1; 
                Hsub2 = Hm - H2; 
            }
        }

        #endregion

        /// <summary>
        /// 定位点取墩柱底部，X是水平位置
        /// </summary>
        /// <returns></returns>
        public override Point3d GetAlignPoint()
        {
            Point3d basePt = base.GetAlignPoint();
            // Lowers the point by the section depth plus the drawn column length, which is where
            // Draw ends the column.
            return new Point3d(basePt.X, basePt.Y - this.DowntoDeck - ColumnDrawL, 0);
        }

        /// <summary>
        /// 绘制盖梁断面、墩柱、支座及标注
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            #region 1参数计算

            //左右支座中心点
            Point3d d1P = new Point3d(0, 0, 0);
            Point3d d2P = new Point3d(0, 0, 0);

            // T branch locals. h1a is the vertical outer face left over after the ledge depth and
            // the chamfer, so h1 + h1a + Htx = Hm. For example, Hm 2500, Hsub1 900 and Htx 300
            // give h1a 1300.
            Point3d centerP, d1P1, bP, bP1;
            double h1, h1a, h2, h2a;
            if (isT)
            {
                centerP = new Point3d(0, 0, 0);
                h1 = Hsub1;
                h1a = Hm - h1 - Htx;
                h2 = Hsub2;
                h2a = Hm - h2 - Htx;

                List<Point3d> P1 = new List<Point3d>();
                CalveFen.Array2.Resize(ref P1, 7);
                // Left half outline: from the inner top corner at -Wm/2, down h1 to the ledge, out
                // W1 to the outer edge, down h1a, then inward by Wtx to the bottom at -Hm. P2
                // mirrors it to the right.
                P1[0] = new Point3d(-Wm * 0.5, 0, 0);
                P1[1] = new Point3d(-Wm * 0.5, 0 - h1, 0);
                P1[2] = new Point3d(-Wm * 0.5 - W1, 0 - h1, 0);
                P1[3] = new Point3d(-Wm * 0.5 - W1, 0 - h1 - h1a, 0);
                P1[4] = new Point3d(-Wm * 0.5 - W1 + Wtx, -Hm, 0);
                P1[5] = new Point3d(P1[1].X, P1[1].Y + 0.3, 0); //新加最上面点
                P1[6] = new Point3d(P1[2].X, P1[2].Y + 0.3, 0); //新加最上面点
                List<Point3d> P2 = new List<Point3d>();
                CalveFen.Array2.Resize(ref P2, 7);
                P2[0] = new Point3d(Wm * 0.5, 0, 0);
                P2[1] = new Point3d(Wm * 0.5, 0 - h2, 0);
                P2[2] = new Point3d(Wm * 0.5 + W2, 0 - h2, 0);
                P2[3] = new Point3d(Wm * 0.5 + W2, 0 - h2 - h2a, 0);
                P2[4] = new Point3d(Wm * 0.5 + W2 - Wtx, -Hm, 0);
                P2[5] = new Point3d(P2[1].X, P2[1].Y + 0.3, 0); //新加最上面点
                P2[6] = new Point3d(P2[2].X, P2[2].Y + 0.3, 0); //新加最上面点

                //循环展开
                for (int i = 0; i < P1.Count; i++)
                {
                    // Shifts every point by centerP so the outline follows if the origin is moved.
                    P1[i] = new Point3d(centerP.X + P1[i].X, centerP.Y + P1[i].Y, 0);
                    P2[i] = new Point3d(centerP.X + P2[i].X, centerP.Y + P2[i].Y, 0);
                }

                block.AddLine(P1[0], P1[1], CommonLayer.gz1layer);
                block.AddLine(P1[1], P1[2], CommonLayer.gz1layer);
                block.AddLine(P1[2], P1[3], CommonLayer.gz1layer);
                block.AddLine(P1[3], P1[4], CommonLayer.gz1layer);
                block.AddLine(P2[0], P2[1], CommonLayer.gz1layer);
                block.AddLine(P2[1], P2[2], CommonLayer.gz1layer);
                block.AddLine(P2[2], P2[3], CommonLayer.gz1layer);
                block.AddLine(P2[3], P2[4], CommonLayer.gz1layer);
                // The top edge joins the two inner top corners across Wm, and the bottom edge
                // joins the two chamfer feet.
                block.AddLine(P1[0], P2[0], CommonLayer.gz1layer);
                block.AddLine(P1[4], P2[4], CommonLayer.gz1layer);
                //支座中心点
                d1P = new Point3d(P1[1].X - zzW1, P1[1].Y, 0);
                // Each bearing centre sits on its ledge top, zzW1 or zzW2 outward from the inner
                // vertical face.
                d2P = new Point3d(P2[1].X + zzW2, P2[1].Y, 0);

                Point3d rectR = new Point3d(ColumnOffset, -Hm, 0);
                // Column width is ColumnY for a rectangular column, otherwise the diameter
                // ColumnD.
                double h = isColumnRect ? ColumnY : ColumnD;
                // The column hangs from the bottom face at x = ColumnOffset, drawn ColumnDrawL
                // long.
                block.AddColumn(rectR, new Point3d(rectR.X, rectR.Y - ColumnDrawL, 0), h, CommonLayer.gz1layer);

                //顶部标注
                d1P1 = new Point3d(P1[3].X, P1[0].Y + block.style.DimFirstLayer, 0);
                // The top chain starts at the left outer edge: W1, Wm and W2, with the total Wsum
                // on the second layer.
                block.AddDimContinueHori(d1P1, block.style.DimFirstLayer, W1, Wm, W2);
                block.AddDimContinueHori(d1P1, block.style.DimSecondLayer, Wsum);
                //底部标注
                bP = new Point3d(P1[3].X, P1[4].Y - block.style.DimFirstLayer, 0);
                // The bottom chain splits at the column axis. For example, Wsum 2600, Wtx 300 and
                // ColumnOffset 100 give 300, 1100, 900 and 300, which add up to 2600.
                block.AddDimContinueHori(bP, -block.style.DimFirstLayer,
                    Wtx, Wsum * 0.5 - Wtx + ColumnOffset, Wsum * 0.5 - Wtx - ColumnOffset, Wtx);
                // Width of the flat bottom face between the two chamfers.
                block.AddDimContinueHori(new Point3d(bP.X + Wtx, bP.Y, 0), -block.style.DimSecondLayer,
                    Wsum - Wtx * 2);
                //墩柱标注
                block.AddDimContinueHori(new Point3d(rectR.X - h * 0.5, rectR.Y - ColumnDrawL + block.style.DimOffset, 0), block.style.DimFirstLayer, h);
                //左右竖向标注
                Point3d vLeft = new Point3d(P1[3].X - block.style.DimSecondLayer, P1[4].Y, 0);
                // The vertical chains run up from the bottom: Htx, then h1a (or h2a), then the
                // ledge depth, totalling Hm. Opposite offsets put each chain on the outside of its
                // side.
                Point3d vRight = new Point3d(P2[3].X + block.style.DimSecondLayer, P2[4].Y, 0);
                block.AddDimContinueVertiDU(vLeft, block.style.DimFirstLayer, Htx, h1a, h1);
                block.AddDimContinueVertiDU(vRight, -block.style.DimFirstLayer, Htx, h2a, h2);
                // Total height Hm measured along the axis.
                block.AddDimAligned(centerP, new Point3d(centerP.X, centerP.Y - Hm, 0), block.style.DimFirstLayer, -Math.PI / 3);
                //中心线
                Point3d cenTop = new Point3d(centerP.X, centerP.Y + block.style.DimFirstLayer, 0);
                // The axis centre line overshoots the top and the bottom by DimFirstLayer.
                Point3d cenBottom = new Point3d(centerP.X, centerP.Y - Hm - block.style.DimFirstLayer, 0);
                block.AddLine(cenTop, cenBottom, CommonLayer.cenlayer);
                //里程桩号
                block.AddMileStone(centerP, new Point3d(centerP.X, d1P1.Y + 20 * block.style.BlockScale, 0), "里程桩号");
                //道路方向
                block.AddSlopToLeft(new Point3d(centerP.X,
                    d1P1.Y + block.style.DimSecondLayer + 20 * block.style.BlockScale, 0), "道路前进方向", 0);
                //标高
                block.AddLevel(centerP, "标高A");
                //支座标注
                block.AddDimContinueHori(d1P, block.style.DimFirstLayer, zzW1);
                // The right bearing dimension starts at the inner ledge corner and reaches d2P.
                // The left one starts at d1P and ends at that side's corner.
                block.AddDimContinueHori(P2[1], block.style.DimFirstLayer, zzW2);

                if (IsDrawGeneral)
                {
                    // For the general drawing, RemoveDimLayer is called and then the column width
                    // is dimensioned again at the column foot. This time the offset is half of
                    // DimFirstLayer and DimOffset is not added.
                    block.RemoveDimLayer();
                    //墩柱标注
                    block.AddDimContinueHori(new Point3d(rectR.X - h * 0.5, rectR.Y - ColumnDrawL, 0),
                        0.5 * block.style.DimFirstLayer, h);
                }
            }
            else
            {
                List<Point3d> P1 = new List<Point3d>();
                CalveFen.Array2.Resize(ref P1, 9);
                // P1[0] lies on the axis at depth Hsub1. Because the outline is centred on W1 +
                // W2, the step sits at x = (W1 - W2) / 2, which is on the axis only when W1 equals
                // W2.
                P1[0] = new Point3d(0, 0 - Hsub1, 0);
                P1[1] = new Point3d(P1[0].X - (W1 + W2) / 2, P1[0].Y, 0);
                P1[2] = new Point3d(P1[1].X + W1, P1[0].Y, 0);
                // The step drops by H1 - H2, so the right top rises when H2 is the larger height.
                // With consistent heights this puts the right top at -Hsub2.
                P1[3] = new Point3d(P1[1].X + W1, P1[0].Y - (H1 - H2), 0);
                P1[4] = new Point3d(P1[1].X + W1 + W2, P1[0].Y - (H1 - H2), 0);
                P1[5] = new Point3d(P1[1].X, P1[1].Y - H1 + Htx, 0);
                P1[6] = new Point3d(P1[4].X, P1[4].Y - H2 + Htx, 0);
                // Both chamfer feet lie at -Hsub1 - H1, so the bottom is one straight line.
                P1[7] = new Point3d(P1[1].X + Wtx, P1[1].Y - H1, 0);
                P1[8] = new Point3d(P1[4].X - Wtx, P1[4].Y - H2, 0);
                // P1[0] is not part of the outline; it only serves as a reference point.
                block.AddLine(P1[1], P1[2], CommonLayer.gz1layer);
                block.AddLine(P1[2], P1[3], CommonLayer.gz1layer);
                block.AddLine(P1[3], P1[4], CommonLayer.gz1layer);
                block.AddLine(P1[1], P1[5], CommonLayer.gz1layer);
                block.AddLine(P1[4], P1[6], CommonLayer.gz1layer);

                block.AddLine(P1[5], P1[7], CommonLayer.gz1layer);
                block.AddLine(P1[7], P1[8], CommonLayer.gz1layer);
                block.AddLine(P1[6], P1[8], CommonLayer.gz1layer);

                // The column starts at the common bottom level.
                Point3d rectR = new Point3d(ColumnOffset, P1[7].Y, 0);
                double h = isColumnRect ? ColumnY : ColumnD;
                block.AddColumn(rectR, new Point3d(rectR.X, rectR.Y - ColumnDrawL, 0), h, CommonLayer.gz1layer);
                //支座绘图
                //支座起点端，计算支座坐标
                d1P = new Point3d(P1[0].X - zzW1, P1[7].Y + H1, 0);
                // d2P.Y = P1[7].Y + H2, which is exactly P1[3].Y, the right top face. d1P lies on
                // the left top face, and both centres are measured from the axis.
                d2P = new Point3d(P1[0].X + zzW2, P1[7].Y + H2, 0);
                d1P1 = new Point3d(P1[1].X, P1[1].Y + block.style.DimThirdLayer, 0);
                // Top chain across W1 + W2 split at the bearing centres. For example, W1 = W2 =
                // 800 and zzW 270 give 530, 270, 270 and 530, which add up to 1600.
                block.AddDimContinueHori(d1P1, block.style.DimFirstLayer,
                    (W1 + W2) / 2 - zzW1, zzW1, zzW2, (W1 + W2) / 2 - zzW2);
                block.AddDimContinueHori(d1P1, block.style.DimThirdLayer,
                    W1 + W2);
                // P1[5].Y - Htx is the bottom level, so the chains below start at the left bottom
                // corner.
                bP = new Point3d(P1[5].X, P1[5].Y - Htx, 0);
                // Same column-axis split as in the T branch; here Wsum is W1 + W2.
                block.AddDimContinueHori(bP, -block.style.DimFirstLayer,
                Wtx, Wsum * 0.5 - Wtx + ColumnOffset, Wsum * 0.5 - Wtx - ColumnOffset, Wtx);
                block.AddDimContinueHori(bP, -block.style.DimSecondLayer,
        Wsum);
                //墩柱标注
                block.AddDimContinueHori(new Point3d(rectR.X - h * 0.5, rectR.Y - ColumnDrawL + block.style.DimOffset, 0), block.style.DimFirstLayer, h);
                //上下标注,左右节点反向标注
                block.AddDimContinueVertiUD(P1[1], -block.style.DimFirstLayer, H1 - Htx, Htx);
                // Each side is dimensioned as its height minus Htx, then Htx. The opposite offsets
                // place the chains outward.
                block.AddDimContinueVertiUD(P1[4], block.style.DimFirstLayer, H2 - Htx, Htx);
                //竖向斜边Htx标注
                bP1 = AcadAssist.Mid(P1[5], P1[6]);
                // The midpoint of the two chamfer tops lies on the axis (x = 0), so this aligned
                // dimension measures ColumnOffset horizontally from the axis. The 300 offset is
                // not multiplied by BlockScale.
                block.AddDimAligned(bP1, new Point3d(bP1.X + ColumnOffset, bP1.Y, 0), 300);
                //里程桩号
                block.AddMileStone(P1[0], new Point3d(P1[0].X, d1P1.Y + 20 * block.style.BlockScale, 0), "里程桩号");
                //道路方向
                block.AddSlopToLeft(new Point3d(P1[0].X,
                    d1P1.Y + block.style.DimSecondLayer + 20 * block.style.BlockScale, 0), "道路前进方向", 0);
                //标高
                Point3d ssp = P1[2].Y > P1[3].Y ? P1[2] : P1[3];
                // The level marker goes on the higher top face: P1[2] is the left top and P1[3] is
                // the right top.
                block.AddLevel(ssp, "标高A");

                if (IsDrawGeneral)
                {
                    block.RemoveDimLayer();
                    //墩柱标注
                    block.AddDimContinueHori(new Point3d(rectR.X - h * 0.5, rectR.Y - ColumnDrawL, 0),
                        0.5 * block.style.DimFirstLayer, h);
                }

            }

            #endregion

            #region 2支座绘图

            // The general drawing ends here, without bearing centre lines or bearing outlines.
            if (IsDrawGeneral)
            {
                return;
            }

            //支座中心线
            block.AddLine(d1P - Vector3d.YAxis * 6 * block.style.BlockScale, d1P + Vector3d.YAxis * 10 * block.style.BlockScale, CommonLayer.cenlayer);
            // Each bearing centre line runs from 6 BlockScale units below its centre to 10 above,
            // and its label is placed 5 units above.
            block.AddLine(d2P - Vector3d.YAxis * 6 * block.style.BlockScale, d2P + Vector3d.YAxis * 10 * block.style.BlockScale, CommonLayer.cenlayer);
            block.AddTextDim(d1P + Vector3d.YAxis * 5 * block.style.BlockScale, "支座中心线", 2);
            block.AddTextDim(d2P + Vector3d.YAxis * 5 * block.style.BlockScale, "支座中心线", 1);

            //左支座
            Point3d zz1Left = new Point3d(d1P.X - zzY1 * 0.5, d1P.Y + zzH1, 0);
            // Each bearing is an open-bottomed box zzY wide and zzH tall, centred on its bearing
            // centre. Its base is the top face line already drawn.
            Point3d zz1Right = new Point3d(d1P.X + zzY1 * 0.5, d1P.Y + zzH1, 0);
            block.AddLine(zz1Left, new Point3d(zz1Left.X, zz1Left.Y - zzH1, 0), CommonLayer.gz1layer);
            block.AddLine(zz1Right, new Point3d(zz1Right.X, zz1Right.Y - zzH1, 0), CommonLayer.gz1layer);
            block.AddLine(zz1Left, zz1Right, CommonLayer.gz1layer);

            //右支座
            Point3d zz2Left = new Point3d(d2P.X - zzY2 * 0.5, d2P.Y + zzH2, 0);
            Point3d zz2Right = new Point3d(d2P.X + zzY2 * 0.5, d2P.Y + zzH2, 0);
            block.AddLine(zz2Left, new Point3d(zz2Left.X, zz2Left.Y - zzH2, 0), CommonLayer.gz1layer);
            block.AddLine(zz2Right, new Point3d(zz2Right.X, zz2Right.Y - zzH2, 0), CommonLayer.gz1layer);
            block.AddLine(zz2Left, zz2Right, CommonLayer.gz1layer);

            #endregion
        }

        /// <summary>
        /// Keeps the field defaults. Wtx, Htx, ColumnOffset and the other uninitialised fields
        /// start at zero, so Draw produces square corners and a centred column until they are set.
        /// </summary>
        public GailiangBlockCM()
        {
        }
    }
}

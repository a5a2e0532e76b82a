/*
 * Builds the elevation view of a bridge cap beam with its columns, anti-seismic blocks and rubber
 * pads, and draws it with dimensions and level marks into a DatabaseToAcad target. Fields hold the
 * sizes. Derived properties such as LL, ColumnDistToBorder, Top2toDeck and DowntoDeck turn those
 * sizes into spans and heights. GetGaiLiangUp2Point and GetGaiLiangDownPoint map a signed
 * horizontal offset from the centre to a point on the top or bottom edge, and Draw and the column
 * helpers build their corners from them. x is measured from the beam centre and y goes negative
 * downward from y = 0, so the sizes must be set before calling Draw, GetAlignPoint or the column
 * helpers.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using CalveFen;
//盖梁绘图块类
//用BaseBlock,因为绘立面图和平面图方法一样
namespace GARMERIO
{
    /// <summary>
    /// Cap-beam elevation block. All lengths share one drawing unit, and the defaults give a
    /// 10000-long beam (DL 5000 + DR 5000) on two columns 4000 apart.
    /// </summary>
    class GailiangBlockLM : BaseBlock
    {
        #region 变量


        /// <summary>
        /// 盖梁侧面宽度 M
        /// </summary>
        internal double Hm = 2500;
        /// <summary>
        ///盖梁悬出长度  M
        /// </summary>
        internal double Wm = 1000;

        /// <summary>
        ///盖梁左边宽度  B
        /// </summary>
        internal double W1 = 800;


        /// <summary>
        /// 大端高度 H一
        /// </summary>
        internal double H1 = 1200;

        /// <summary>
        /// 大端高度 H二
        /// </summary>
        internal double H2 = 1300;

        /// <summary>
        /// 盖梁右边宽度
        /// </summary>
        internal double W2 = 800;


        /// <summary>
        ///左小端长度 LB一
        /// </summary>
        internal double DL = 5000;
        /// <summary>
        ///右小端长度 LS二
        /// </summary>
        internal double DR = 5000;


        /// <summary>
        /// 左端侧面凸出长度 L三
        /// </summary>
        internal double sideL1 = 800;


        /// <summary>
        /// 左端侧面凸出高度 H三
        /// </summary>
        internal double sideH1 = 800;


        /// <summary>
        /// 右端侧面凸出长度 L四
        /// </summary>
        internal double sideL2 = 800;


        /// <summary>
        /// 右端侧面凸出高度 H四
        /// </summary>
        internal double sideH2 = 800;

        /// <summary>
        /// 左下部分距大端高度
        /// </summary>
        internal double Hsub1 = 900;


        /// <summary>
        /// 右下部分距大端高度
        /// </summary>
        internal double Hsub2 = 900;


        /// <summary>
        /// 内移长度左
        /// </summary>
        internal double insideL = 25;

        /// <summary>
        /// 内移长度右
        /// </summary>
        internal double insideR = 25;

        /// <summary>
        /// 宣笔段长度左
        /// </summary>
        internal double xuanBiL = 400;

        /// <summary>
        /// 宣笔段长度右
        /// </summary>
        internal double xuanBiR = 400;


        /// <summary>
        /// 宣笔段高度1
        /// </summary>
        internal double xuanbiH1 = 200;


        /// <summary>
        /// 宣笔段高度2
        /// </summary>
        internal double xuanbiH2 = 300;


        /// <summary>
        /// 橡胶挡块长度
        /// </summary>
        internal double xjdkH = 150;


        /// <summary>
        /// 橡胶挡块宽度
        /// </summary>
        internal double xjdkL = 200;



        /// <summary>
        /// 橡胶挡块厚度
        /// </summary>
        internal double xjdkW = 21;


        /// <summary>
        /// 橡胶挡块外露长度
        /// </summary>
        internal double xjdkWx = 25;


        /// <summary>
        /// 防震挡块高度
        /// </summary>
        internal double blockH = 300;


        /// <summary>
        /// 防震挡块宽度：顺桥方向
        /// </summary>
        internal double blockL = 275;


        /// <summary>
        /// 立柱圆形直径/宽度
        /// </summary>
        internal double ColumnD = 800;


        /// <summary>
        /// 立柱绘图长度
        /// </summary>
        internal double ColumnDrawL = 3000;


        /// <summary>
        /// 立柱实际长度
        /// </summary>
        internal double ColumnRealAveL = 3000;


        /// <summary>
        /// 矩形立柱长度
        /// </summary>
        internal double ColumnX = 1200;

        /// <summary>
        /// 矩形立柱宽度
        /// </summary>
        internal double ColumnY = 1200;

        /// <summary>
        /// 矩形立柱圆角半径
        /// </summary>
        internal double ColumnR = 100;
        
        
        /// <summary>
        /// 宽度1  纵桥向 <20mm 。取0忽略
        /// </summary>
        internal double zzW1 = 270;


        /// <summary>
        /// 宽度2  横桥向 < 20mm 。取0忽略
        /// </summary>
        internal double zzW2 = 270;


        /// <summary>
        /// 高度1<0.1倍
        /// </summary>
        internal double zzH1 = 42;


        /// <summary>
        /// 高度2
        /// </summary>
        internal double zzH2 = 42;


        /// <summary>
        /// 与盖梁左外侧的距离
        /// </summary>
        internal double zzX1 = 200;


        /// <summary>
        /// <see cref="zzY1"/>与盖梁左外侧的距离
        /// </summary>
        internal double zzY1 = 200;


        /// <summary>
        /// 与盖梁右外侧的距离
        /// </summary>
        internal double zzX2 = 200;


        /// <summary>
        /// <see cref="zzY2"/>与盖梁右外侧的距离
        /// </summary>
        internal double zzY2 = 200;

        /// <summary>
        /// 是否是T型盖梁
        /// </summary>
        internal bool isT = false;

        /// <summary>
        /// 大小端的坡度角（弧度制）
        /// </summary>
        internal double rotateAngle;

        /// <summary>
        /// L形盖梁悬出高度
        /// </summary>
        internal double Htx = 0;


        /// <summary>
        /// L形盖梁悬出宽度
        /// </summary>
        internal double Wtx = 0;

        /// <summary>
        /// 盖梁上下边坡度系数
        /// </summary>
        internal double itl;
        /// <summary>
        /// Right-hand top-edge slope, used by GetGaiLiangUp2Point for positive offsets. A point at
        /// x drops by x * itr, so x 5000 with itr 0.02 drops 100. Like itl, it is 0 until assigned,
        /// which gives a level edge.
        /// </summary>
        internal double itr;
        /// <summary>
        /// Bottom-edge slope left of the centre, used by GetGaiLiangDownPoint on the absolute
        /// offset.
        /// </summary>
        internal double itlx;
        /// <summary>
        /// Bottom-edge slope right of the centre, used by GetGaiLiangDownPoint for positive
        /// offsets.
        /// </summary>
        internal double itrx;

        /// <summary>
        /// 盖梁顺桥方向的位置
        /// 用于绘图
        /// </summary>
        internal double blockX = 0;


        /// <summary>
        /// 盖梁柱是否矩形
        /// </summary>
        internal bool isColumnRect = false;

        /// <summary>
        /// 到道路参考线的偏移
        /// </summary>
        internal double OffsetToRoad;

        /// <summary>
        /// 立柱偏移
        /// </summary>
        internal double ColumnOffset;

        /// <summary>
        /// 立面中立柱整体偏移
        /// </summary>
        internal double ColumnLMOffset;

        /// <summary>
        /// 盖梁柱圆形
        /// </summary>
        internal bool isColumnRound
        {
            // Stored only through isColumnRect, so the two flags can never disagree.
            get { return !isColumnRect; }
            set { isColumnRect = !value; }
        }

        /// <summary>
        /// 支座是否为圆
        /// 圆半径用个ZzW1,两种支座，一种正方形，一种圆形
        /// </summary>
        internal bool isRound1 = true;

        /// <summary>
        /// 支座是否为圆
        /// 圆半径用个ZzW2,两种支座，一种正方形，一种圆形
        /// </summary>
        internal bool isRound2 = true;

        /// <summary>
        /// 绘制通用图
        /// </summary>
        internal bool IsDrawGeneral = true;


        /// <summary>
        /// 侧面距离支座中心的距离列表
        ///默认为偶数
        ///每个U型盖梁在左侧和右侧各有一个
        /// </summary>
        internal List<double> zzDistToBlock = new List<double>();


        /// <summary>
        /// 立柱间的距离
        /// 立柱的数量为  <see cref="ColumnDists"/> .Count +1
        /// </summary>
        internal List<double> ColumnDists = new List<double>();
        #endregion
        #region 方法


        public GailiangBlockLM()
            : base()
        {
            // One spacing means ColumnCount is 2 for a new block.
            this.ColumnDists.Add(4000);
        }
        /// <summary>
        /// 大小端总长度
        /// </summary>
        internal double LL
        {
            get
            {
                // Draw spans the beam from x = -DL to x = DR, so this is the full elevation
                // length.
                return DL + DR;
            }
        }

        /// <summary>
        /// 从顶离开板底的高度
        /// </summary>
        internal double Top2toDeck
        {
            //往下取负值
            get { return Math.Max(Hsub1, Hsub2); }
        }

        /// <summary>
        /// 从顶到桥面距离  H一,H二大面到桥面的距离（正值）
        /// </summary>
        internal double DowntoDeck
        {
            // Non-T beams put the bottom edge H1 + Hsub1 below y = 0 (defaults: 1200 + 900 =
            // 2100). T beams use Hm alone (default 2500).
            get { return isT == false ? (H1 + Hsub1) : Hm; }
        }


        /// <summary>
        /// 宽度合计
        /// </summary>
        internal double Wsum
        {
            get
            {
                if (isT == false)
                {
                    return W1 + W2;
                }
                else
                {
                    // T beams add the width Wm between the two sides.
                    return W1 + Wm + W2;
                }
            }
        }

        /// <summary>
        /// 立柱个数--根据ColumnDists里立柱间距离列表动态生成
        /// </summary>
        internal int ColumnCount
        {
            // Columns sit around the spacings, so n spacings give n + 1 columns, and an empty list
            // still means one column.
            get { return ColumnDists.Count + 1; }
        }
        /// <summary>
        /// 总高度
        /// </summary>
        internal double Hsum
        {
            // For non-T beams this is the taller end, e.g. max(1200, 1300) = 1300.
            get { return isT == false ? Math.Max(H1, H2) : Hm; }
        }

        /// <summary>
        /// 高度较大的那个侧面的高度
        /// </summary>
        internal double Hsubmax
        {
            // Same value as Top2toDeck.
            get { return Math.Max(Hsub1, Hsub2); }
        }
        #endregion

        #region 新增方法/属性  
        public object Clone()
        {
            GailiangBlockLM nn;

            // MemberwiseClone alone would leave both lists shared with this block, so they are
            // replaced below. Afterwards, editing spacings or support distances on the copy leaves
            // the original unchanged.
            nn = (GailiangBlockLM)MemberwiseClone();
            nn.zzDistToBlock = new List<double>(this.zzDistToBlock);
            nn.ColumnDists = new List<double>(this.ColumnDists);
            return nn;
        }
        /// <summary>
        /// 小堵口到防震挡块中心距离
        /// </summary>
        internal double DLt
        {
            get
            {
                // With defaults: 5000 - 275 - 25 + 400 = 5100. This equals the distance from the
                // centre to ps2[1] in Draw, so the DLt, DRt dimension chain runs from ps2[1]
                // through x = 0.
                return this.DL - this.blockL - this.insideL + this.xuanBiL;
            }
        }

        /// <summary>
        /// 大端到防震挡块中心距离
        /// </summary>
        internal double DRt
        {
            get
            {
                // Right-hand mirror of DLt, also 5100 with defaults; it matches the distance from
                // the centre to ps2[2].
                return this.DR - this.blockL - this.insideR + this.xuanBiR;
            }
        }

        /// <summary>
        /// 立柱间的间隔
        /// 首尾为立柱到两端边缘的距离
        /// </summary>
        internal List<double> ColumnDistToBorder
        {
            get
            {
                double sumDist = CalveFen.Math2.sum(this.ColumnDists);
                // The list is rebuilt on every read, so each access recomputes the sum.
                List<double> d = new List<double>();

                // The first and last entries split the length left over after the spacings
                // equally, shifted by ColumnLMOffset. The list therefore always sums to LL and
                // always has at least two entries. Example: LL 10000 with spacings [4000] and
                // offset 0 gives [3000, 4000, 3000]; offset 500 gives [3500, 4000, 2500].
                d.Add((this.LL - sumDist) * 0.5 + this.ColumnLMOffset);
                d.AddRange(this.ColumnDists);
                d.Add((this.LL - sumDist) * 0.5 - this.ColumnLMOffset);
                return d;
            }
        }


        /// <summary>
        /// 绘图简化
        /// </summary>
        /// <returns></returns>
        internal List<double> ColumnDistWithAngle()
        {
            // Works on a copy, so ColumnDists itself is not scaled.
            List<double> res = new List<double>(this.ColumnDists);
            for (int i = 0; i < res.Count; i++)
            {
                // Dividing by cos(rotateAngle) stretches each spacing along the slope. Where cos
                // is 0.8, 4000 becomes 5000; angle 0 leaves it unchanged.
                res[i] = res[i] / Math.Cos(this.rotateAngle);

            }
            return res;
        }
        /// <summary>
        /// 立柱底部中心距离道路参考线的距离
        /// </summary>
        internal double GetColumnDownCenterLMToRoad()
        {
            Point3d p = GetColumnDownCenterLM();
            // Only the beam-local x of the column centre is used, shifted by the beam's offset to
            // the road reference line; the y of the point is ignored.
            return this.OffsetToRoad + p.X;

        }
        /// <summary>
        /// 自动设置立柱的距离
        /// </summary>
        /// <param name="MaxDist"></param>
        internal void AutoSetColumnDist(double MaxDist)
        {
            // Zero leaves the current spacings untouched and avoids dividing by zero below.
            if (MaxDist == 0)
            {
                return;
            }
            double dist = MaxDist;
            // The column count is LL / MaxDist rounded with Math.Round's default to-even rule. For
            // example, 10000 / 3000 = 3.33 gives 3, and 10000 / 4000 = 2.5 gives 2.
            int Cnt = Convert.ToInt32(Math.Round(this.LL / (MaxDist), 0));

            this.ColumnDists.Clear();
            // Writes Cnt - 1 equal spacings of MaxDist, so the count 3 gives [3000, 3000]. The
            // leftover length goes to the two ends through ColumnDistToBorder: 2000 each for LL
            // 10000. A count of 1 or less leaves the list empty, which means one column.
            for (int i = 0; i < Cnt - 1; i++)
            {
                this.ColumnDists.Add(dist);
            }
        }
        #endregion
        #region 立柱位置
        /// <summary>
        /// 立柱的中心距离盖梁LM中心点的距离
        /// 
        /// L形盖梁不含悬出部分
        /// </summary>
        internal Point3d GetColumnDownCenterLM()
        {
            Point3d pl = GetColumnDownFirstLM();
            // ColumnDistToBorder always sums to LL, so x reduces to -DL + LL / 2 + ColumnLMOffset,
            // the beam centre plus the offset. With DL = DR it is just ColumnLMOffset. The first
            // column supplies only the bottom y.
            double x = -this.DL + Math2.sum(ColumnDistToBorder) * 0.5 + ColumnLMOffset;

            return new Point3d(x, pl.Y, 0);
        }


        /// <summary>
        /// 返回左侧立柱中心距离盖梁的距离
        /// </summary>
        /// <returns></returns>
        internal Point3d GetColumnDownFirstLM()
        {
            if (ColumnDistToBorder.Count == 0)
            {
                throw new Exception("");
            }
            double dist2Peek = 0;
            // The left end is at x = -DL, so adding the first border distance gives the first
            // column's x. Defaults give -5000 + 3000 = -2000.
            double dltDist = -this.DL + ColumnDistToBorder[0];

            Point3d p = GetGaiLiangDownPoint(dltDist);
            p = new Point3d(p.X, p.Y - dist2Peek, 0);//d盖梁下边缘距离盖梁立柱下边缘的距离
            // The column bottom is ColumnDrawL below the beam bottom at that x; with defaults and
            // level edges, y = -2100 - 3000 = -5100. Draw uses this y for every column bottom, so
            // all columns end on one horizontal line even when the bottom edge slopes.
            return new Point3d(dltDist, p.Y - ColumnDrawL, 0);
        }

        /// <summary>
        /// 返回盖梁上面的点，用于找上边转折点
        /// </summary>
        /// <param name="dist2Peek">顶点距离两端小圆心的距离，正负号代表左右</param>
        private Point3d GetGaiLiangUp2Point(double dist2Peek)
        {
            double dxy = this.Top2toDeck;
            // Positive offsets lie right of the centre and use itr. The point drops by offset
            // times slope below the top reference -Top2toDeck, so offset 5000 with itr 0.02 and
            // Top2toDeck 900 gives (5000, -1000).
            if (dist2Peek > 0)
            {
                double x = dist2Peek;
                double y = (-dist2Peek * this.itr);
                return new Point3d(x, y - dxy, 0);
            }
            else
            {
                double x = dist2Peek;
                // The left side uses the absolute offset with itl so both halves fall away from
                // the centre. Offset 0 takes this branch but drops nothing.
                double y = (-Math.Abs(dist2Peek) * this.itl);
                return new Point3d(x, y - dxy, 0);
            }
        }
        /// <summary>
        /// 返回盖梁下面的点，用于找下边转折点
        /// </summary>
        /// <param name="dist2Peek">顶点距离两端小圆心的距离，正负号代表左右</param>
        private Point3d GetGaiLiangDownPoint(double dist2Peek)
        {
            if (dist2Peek > 0)
            {
                double x = dist2Peek;
                // Same scheme for the bottom edge, measured from -DowntoDeck. Offset 2000 with
                // itrx 0.01 and DowntoDeck 2100 gives (2000, -2120).
                double y = -this.DowntoDeck - (dist2Peek * this.itrx);
                return new Point3d(x, y, 0);
            }
            else
            {
                double x = dist2Peek;
                // The left side mirrors this with itlx on the absolute offset.
                double y = -this.DowntoDeck - (Math.Abs(dist2Peek) * this.itlx);
                return new Point3d(x, y, 0);
            }
        }
        #endregion

        #region 绘图
        public override Point3d GetAlignPoint()
        {
            Point3d p = base.GetAlignPoint();
            // Shifts the base alignment point by the centre of the column bottoms, so the block is
            // placed by that point rather than by its own origin.
            Point3d pDC = this.GetColumnDownCenterLM();
            //x是绘图的参考x
            return new Point3d(p.X + pDC.X, p.Y + pDC.Y, 0);

        }

        /// <summary>
        /// 获取支座块总数
        /// 一个盖梁端部有几个zzDistToBlock  就有2倍L R的数量
        /// </summary>
        /// <returns></returns>
        internal int GetSupportCount()
        {
            //双侧*防盖梁两侧支座
            return this.zzDistToBlock.Count * 2;
        }


        /// <summary>
        /// 获取支座块高度
        /// </summary>
        /// <returns></returns>
        internal double GetSupportH()
        {
            // Returns a constant whatever zzH1 and zzH2 hold.
            return 42;
        }

        /// <summary>
        /// 盖梁立面面积，不含悬出
        /// </summary>
        internal double Area
        {
            get
            {
                // Sums two rectangles: with defaults 1200 * 800 + 1300 * 800 = 2000000. Wm and the
                // Htx/Wtx part are not included.
                return this.H1 * this.W1 + this.H2 * this.W2;
            }
        }

        /// <summary>
        /// 现用横坡坡度该方法
        /// </summary>
        /// <param name="block"></param>
        public override void Draw(DatabaseToAcad block)
        {
            if (ColumnDistToBorder.Count == 0)
            {
                throw new Exception("盖梁立柱个数为0");
            }
            // Height difference between the two ends, |1200 - 1300| = 100 with defaults. Points
            // L18 to L24 are top points raised by this amount, and the slope lines further down
            // are drawn only when it exceeds 0.1.
            double dHsub = Math.Abs(this.H1 - this.H2) * 1;//两侧高差

            // Top of the beam at the centre. L1 lies below it by the smaller end height: -900 -
            // 1200 = -2100 with defaults.
            Point3d p0 = new Point3d(0, -this.Top2toDeck, 0);
            List<Point3d> ps = new List<Point3d>();
            // Indices up to L24 are written below, so ps must hold at least 25 entries after this
            // call.
            CalveFen.Array2.SetArray(ps, 25);
            ps[(int)eBaseLiangM.CornerPoint.L0] = p0;
            ps[(int)eBaseLiangM.CornerPoint.L1] = new Point3d(p0.X, p0.Y - Math.Min(this.H1, this.H2), 0);
            // L2 to L5 outline the left anti-seismic block. L3 is the left end on the top edge and
            // L2 is blockL inward; L4 and L5 rise blockH + dHsub above them. Defaults with level
            // edges give L3 (-5000, -900), L2 (-4725, -900), L4 (-5000, -500), L5 (-4725, -500).
            ps[(int)eBaseLiangM.CornerPoint.L2] = this.GetGaiLiangUp2Point(-this.DL + this.blockL);
            ps[(int)eBaseLiangM.CornerPoint.L3] = this.GetGaiLiangUp2Point(-this.DL);

            ps[(int)eBaseLiangM.CornerPoint.L4] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L3].X, ps[(int)eBaseLiangM.CornerPoint.L3].Y + this.blockH + dHsub, 0); ;

            ps[(int)eBaseLiangM.CornerPoint.L5] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L4].X + this.blockL, ps[(int)eBaseLiangM.CornerPoint.L4].Y, 0);

            // L6 to L9 mirror the block at the right end, x = DR.
            ps[(int)eBaseLiangM.CornerPoint.L6] = this.GetGaiLiangUp2Point(this.DR - this.blockL);
            ps[(int)eBaseLiangM.CornerPoint.L7] = this.GetGaiLiangUp2Point(this.DR);
            ps[(int)eBaseLiangM.CornerPoint.L8] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L7].X, ps[(int)eBaseLiangM.CornerPoint.L7].Y + this.blockH + dHsub, 0);
            ps[(int)eBaseLiangM.CornerPoint.L9] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L8].X - this.blockL, ps[(int)eBaseLiangM.CornerPoint.L8].Y, 0);

            //左右下插值1
            ps[(int)eBaseLiangM.CornerPoint.L10] = this.GetGaiLiangUp2Point(-this.DL);
            ps[(int)eBaseLiangM.CornerPoint.L11] = this.GetGaiLiangUp2Point(this.DR);

            //左右下插值2
            ps[(int)eBaseLiangM.CornerPoint.L12] = this.GetGaiLiangDownPoint(-this.DL);
            ps[(int)eBaseLiangM.CornerPoint.L13] = this.GetGaiLiangDownPoint(this.DR);

            ps[(int)eBaseLiangM.CornerPoint.L14] = this.GetGaiLiangDownPoint(-this.DL + this.sideL1);
            ps[(int)eBaseLiangM.CornerPoint.L15] = this.GetGaiLiangDownPoint(this.DR - this.sideL2);

            // By default the end faces stop sideH1 and sideH2 below the top end points.
            ps[(int)eBaseLiangM.CornerPoint.L16] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L10].X, ps[(int)eBaseLiangM.CornerPoint.L10].Y - this.sideH1, 0);
            ps[(int)eBaseLiangM.CornerPoint.L17] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L11].X, ps[(int)eBaseLiangM.CornerPoint.L11].Y - this.sideH2, 0);


            if (isT == true)
            {
                // T beams override the two points just set, placing them Htx above the bottom end
                // points L12 and L13.
                ps[(int)eBaseLiangM.CornerPoint.L16] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L12].X, ps[(int)eBaseLiangM.CornerPoint.L12].Y + this.Htx, 0);
                ps[(int)eBaseLiangM.CornerPoint.L17] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L13].X, ps[(int)eBaseLiangM.CornerPoint.L13].Y + this.Htx, 0);

            }

            // L18 to L24 copy L0, L10, L11, L2, L3, L6 and L7 raised by dHsub. The slope lines and
            // the vertical dimension chains use them.
            ps[(int)eBaseLiangM.CornerPoint.L18] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L0].X, ps[(int)eBaseLiangM.CornerPoint.L0].Y + dHsub, 0);
            ps[(int)eBaseLiangM.CornerPoint.L19] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L10].X, ps[(int)eBaseLiangM.CornerPoint.L10].Y + dHsub, 0);
            ps[(int)eBaseLiangM.CornerPoint.L20] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L11].X, ps[(int)eBaseLiangM.CornerPoint.L11].Y + dHsub, 0);
            ps[(int)eBaseLiangM.CornerPoint.L21] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L2].X, ps[(int)eBaseLiangM.CornerPoint.L2].Y + dHsub, 0);

            ps[(int)eBaseLiangM.CornerPoint.L22] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L3].X, ps[(int)eBaseLiangM.CornerPoint.L3].Y + dHsub, 0);
            ps[(int)eBaseLiangM.CornerPoint.L23] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L6].X, ps[(int)eBaseLiangM.CornerPoint.L6].Y + dHsub, 0);
            ps[(int)eBaseLiangM.CornerPoint.L24] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L7].X, ps[(int)eBaseLiangM.CornerPoint.L7].Y + dHsub, 0);
            // Extra top detail, drawn only for T beams outside the general view.
            if (isT == true && this.IsDrawGeneral == false)
            {
                // Adding max(Hsub1, Hsub2), the same value as Top2toDeck, cancels the -Top2toDeck
                // term. ps2[0] therefore lands at y = 0, and the other points follow the top slope
                // from there.
                double dHs2 = Math.Max(Hsub1, Hsub2);
                List<Point3d> ps2 = new List<Point3d>();
                // Only indices 0 to 8 are filled and used.
                CalveFen.Array2.Resize(ref ps2, 10);
                ps2[0] = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L0].X, ps[(int)eBaseLiangM.CornerPoint.L0].Y + dHs2, 0);
                // ps2[1] and ps2[2] lie DLt and DRt out from the centre. With defaults x = -5000 +
                // 275 + 25 - 400 = -5100, which is 100 beyond the left end.
                ps2[1] = this.GetGaiLiangUp2Point(-this.DL + this.blockL + this.insideL - this.xuanBiL);
                ps2[1] = new Point3d(ps2[1].X, ps2[1].Y + dHs2, 0);
                ps2[2] = this.GetGaiLiangUp2Point(this.DR - this.blockL - this.insideL + this.xuanBiL);
                ps2[2] = new Point3d(ps2[2].X, ps2[2].Y + dHs2, 0);

                // ps2[3] and ps2[4] drop xuanbiH1 straight down from ps2[1] and ps2[2].
                ps2[3] = new Point3d(ps2[1].X, ps2[1].Y - this.xuanbiH1, 0);
                ps2[4] = new Point3d(ps2[2].X, ps2[2].Y - this.xuanbiH1, 0);

                // ps2[5] and ps2[6] are blockL + insideL in from each end and xuanbiH2 below y = 0
                // on a level edge, e.g. (-4700, -300) with defaults.
                ps2[5] = this.GetGaiLiangUp2Point(-this.DL + this.blockL + this.insideL);
                ps2[5] = new Point3d(ps2[5].X, ps2[5].Y + dHs2 - this.xuanbiH2, 0);
                ps2[6] = this.GetGaiLiangUp2Point(this.DR - this.blockL - this.insideL);
                ps2[6] = new Point3d(ps2[6].X, ps2[6].Y + dHs2 - this.xuanbiH2, 0);

                // These drop from ps2[5] and ps2[6] to the block-top height of L5 and L9, so each
                // profile closes onto its anti-seismic block.
                ps2[7] = new Point3d(ps2[5].X, ps[(int)eBaseLiangM.CornerPoint.L5].Y, 0);
                ps2[8] = new Point3d(ps2[6].X, ps[(int)eBaseLiangM.CornerPoint.L9].Y, 0);

                // Left profile runs 0-1-3-5-7 to L5; the right profile 0-2-4-6-8 to L9 mirrors it.
                block.AddLine(ps2[0], ps2[1], CommonLayer.gz1layer);
                block.AddLine(ps2[1], ps2[3], CommonLayer.gz1layer);
                block.AddLine(ps2[3], ps2[5], CommonLayer.gz1layer);

                block.AddLine(ps2[5], ps2[7], CommonLayer.gz1layer);
                block.AddLine(ps2[0], ps2[2], CommonLayer.gz1layer);
                block.AddLine(ps2[2], ps2[4], CommonLayer.gz1layer);
                block.AddLine(ps2[4], ps2[6], CommonLayer.gz1layer);

                block.AddLine(ps2[6], ps2[8], CommonLayer.gz1layer);
                block.AddLine(ps2[7], ps[(int)eBaseLiangM.CornerPoint.L5], CommonLayer.gz1layer);
                block.AddLine(ps2[8], ps[(int)eBaseLiangM.CornerPoint.L9], CommonLayer.gz1layer);
                // The dimension line sits one layer above the highest of ps2[0], ps2[1] and
                // ps2[2].
                Point3d p3 = new Point3d(ps2[1].X, Math.Max(Math.Max(ps2[1].Y, ps2[2].Y), ps2[0].Y) + block.style.DimFirstLayer, 0);
                block.AddDimContinueHori(ps2[1], block.style.DimFirstLayer, xuanBiL);
                block.AddDimContinueHori(new Point3d(ps2[2].X - xuanBiR, ps2[2].Y, 0), block.style.DimFirstLayer, xuanBiR);
                // DLt plus DRt spans from ps2[1] through the centre to ps2[2].
                block.AddDimContinueHori(p3, block.style.DimFirstLayer, this.DLt, this.DRt);
                Point3d p4 = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L10].X, Math.Min(Math.Min(ps[(int)eBaseLiangM.CornerPoint.L10].Y, ps[(int)eBaseLiangM.CornerPoint.L11].Y), ps[(int)eBaseLiangM.CornerPoint.L0].Y) - block.style.DimFirstLayer * 0.1, 0);
                // Block and span widths below the top: blockL, DL - blockL, DR - blockL and blockL
                // together sum to LL.
                block.AddDimContinueHori(p4, -block.style.DimFirstLayer * 0.7, blockL,
                                                                             (DL - blockL),
                                                                             (DR - blockL),
                                                                             blockL);
                // Step heights: xuanbiH1 at the outer points and xuanbiH2 at the inner ones, with
                // negative offsets on the left and positive offsets on the right.
                block.AddDimRotated(ps2[1], ps2[3], -block.style.DimFirstLayer);
                block.AddDimRotated(ps2[5], new Point3d(ps2[5].X, ps2[5].Y + this.xuanbiH2, 0), -block.style.DimFirstLayer, Math.PI * 2 / 3);
                block.AddDimRotated(ps2[2], ps2[4], block.style.DimFirstLayer);
                block.AddDimRotated(ps2[6], new Point3d(ps2[6].X, ps2[6].Y + this.xuanbiH2, 0), block.style.DimFirstLayer, -Math.PI * 2 / 3);
                // Dimensions the smaller of Hsub1 and Hsub2 down from ps2[0].
                block.AddDimRotated(ps2[0], new Point3d(ps2[0].X, ps2[0].Y - Math.Min(this.Hsub1, this.Hsub2), 0), block.style.DimFirstLayer, 0);

                //绘制高程环线项目
                block.AddLevel(ps2[0], "标高A");
            }

            #region 绘制图形连接线和边线
            // Each half of the top runs from the centre to the block's inner edge, around the
            // block and down to the end point. The bottom runs from L1 to L14 and L15, then to L16
            // and L17, and the end faces close L10-L16 and L11-L17.
            block.AddLine(ps[0], ps[(int)eBaseLiangM.CornerPoint.L2], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L2], ps[(int)eBaseLiangM.CornerPoint.L5], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L5], ps[(int)eBaseLiangM.CornerPoint.L4], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L4], ps[(int)eBaseLiangM.CornerPoint.L3], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L3], ps[(int)eBaseLiangM.CornerPoint.L10], CommonLayer.gz1layer);
            block.AddLine(ps[0], ps[(int)eBaseLiangM.CornerPoint.L6], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L6], ps[(int)eBaseLiangM.CornerPoint.L9], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L9], ps[(int)eBaseLiangM.CornerPoint.L8], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L8], ps[(int)eBaseLiangM.CornerPoint.L7], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L7], ps[(int)eBaseLiangM.CornerPoint.L11], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L1], ps[(int)eBaseLiangM.CornerPoint.L14], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L1], ps[(int)eBaseLiangM.CornerPoint.L15], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L14], ps[(int)eBaseLiangM.CornerPoint.L16], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L15], ps[(int)eBaseLiangM.CornerPoint.L17], CommonLayer.gz1layer);

            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L10], ps[(int)eBaseLiangM.CornerPoint.L16], CommonLayer.gz1layer);
            block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L11], ps[(int)eBaseLiangM.CornerPoint.L17], CommonLayer.gz1layer);
            #endregion



            //L形悬出
            if (this.Wtx > 0 && Htx > 0)
            {

                // Drawn only when both Wtx and Htx are positive. The end profiles are copied as
                // open polylines, and a line through the points Htx above L12, L1 and L13 is
                // extended by 100 + 10 * BlockScale so it reaches both profiles. Its two
                // intersections are joined back to the point Htx above L1.
                Polyline pl = new Polyline();
                pl.AddVertexAt(0, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L10].X, ps[(int)eBaseLiangM.CornerPoint.L10].Y), 0, 0, 0);
                pl.AddVertexAt(1, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L16].X, ps[(int)eBaseLiangM.CornerPoint.L16].Y), 0, 0, 0);
                pl.AddVertexAt(2, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L14].X, ps[(int)eBaseLiangM.CornerPoint.L14].Y), 0, 0, 0);

                Polyline pr = new Polyline();
                pr.AddVertexAt(0, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L11].X, ps[(int)eBaseLiangM.CornerPoint.L11].Y), 0, 0, 0);
                pr.AddVertexAt(1, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L17].X, ps[(int)eBaseLiangM.CornerPoint.L17].Y), 0, 0, 0);
                pr.AddVertexAt(2, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L15].X, ps[(int)eBaseLiangM.CornerPoint.L15].Y), 0, 0, 0);

                //中间延长线
                Polyline pcenter = new Polyline();
                pcenter.AddVertexAt(0, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L12].X, ps[(int)eBaseLiangM.CornerPoint.L12].Y + Htx), 0, 0, 0);
                pcenter.AddVertexAt(1, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L1].X, ps[(int)eBaseLiangM.CornerPoint.L1].Y + Htx), 0, 0, 0);
                pcenter.AddVertexAt(2, new Point2d(ps[(int)eBaseLiangM.CornerPoint.L13].X, ps[(int)eBaseLiangM.CornerPoint.L13].Y + Htx), 0, 0, 0);
                Polyline plc = pcenter;

                plc = AcadAssist.ExtendCurve(plc, 100 + 10 * block.style.BlockScale);

                Point3d pcl = AcadAssist.GetIntersectionPoint(pl, plc);
                Point3d pcr = AcadAssist.GetIntersectionPoint(pr, plc);




                //悬出连接线
                block.AddLine(pcl, new Point3d(ps[(int)eBaseLiangM.CornerPoint.L1].X, ps[(int)eBaseLiangM.CornerPoint.L1].Y + Htx, 0), CommonLayer.gz1layer);
                block.AddLine(pcr, new Point3d(ps[(int)eBaseLiangM.CornerPoint.L1].X, ps[(int)eBaseLiangM.CornerPoint.L1].Y + Htx, 0), CommonLayer.gz1layer);
            }

            //横向坡度线
            if (dHsub > 0.1)
            {

                // Cross-slope lines from the raised centre L18 to the raised block inner edges L21
                // and L23.
                block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L18], ps[(int)eBaseLiangM.CornerPoint.L21], CommonLayer.gz1layer);
                block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L22], ps[(int)eBaseLiangM.CornerPoint.L19], CommonLayer.gz1layer);

                block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L18], ps[(int)eBaseLiangM.CornerPoint.L23], CommonLayer.gz1layer);
                block.AddLine(ps[(int)eBaseLiangM.CornerPoint.L24], ps[(int)eBaseLiangM.CornerPoint.L20], CommonLayer.gz1layer);
            }
            //立柱放置----------------------------立柱
            if (this.ColumnDistToBorder.Count == 0)
            {
                return;
            }
            //立柱的假定直径，底面
            double cwidth = this.isColumnRect == true ? this.ColumnX : this.ColumnD;


            // dst2 accumulates border distances, so step i places a column at -DL plus the sum of
            // the first i + 1 entries.
            double dst2 = 0;
            Point3d p1 = GetColumnDownFirstLM();
            // The loop runs Count - 1 times, once per column; [3000, 4000, 3000] places columns at
            // x = -2000 and 2000.
            for (int i = 0; i < ColumnDistToBorder.Count - 1; i++)
            {
                dst2 += ColumnDistToBorder[i];
                //盖梁下面也是二次平面插值，因为不是均布
                Point3d p2 = this.GetGaiLiangDownPoint(-this.DL + dst2);

                // The bottom y comes from the first column, so all bottoms share one y while the
                // tops follow the bottom edge.
                Point3d p4 = new Point3d(p2.X, p1.Y, 0);

                // Each column is drawn from the beam bottom p2 down to p4, ColumnX wide for
                // rectangular columns and ColumnD wide otherwise.
                block.AddColumn(p2, p4, cwidth, CommonLayer.gz1layer);

                if (i % 2 == 0)
                {
                    // Width dimensions are added only for even-indexed columns, centred on the
                    // column bottom.
                    block.AddDimContinueHori(p4 - 0.5 * cwidth * Vector3d.XAxis, block.style.DimFirstLayer, cwidth);
                }
                if (this.IsDrawGeneral == false)
                {
                    // Level marks are numbered from 1, one per column.
                    block.AddLevel(p2, "标高B" + (i + 1).ToString());
                }
            }
            // p1 is reused as the start of the bottom dimension chain, DimOffset below the left
            // bottom end.
            p1 = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L12].X, ps[(int)eBaseLiangM.CornerPoint.L12].Y - block.style.DimOffset, 0);
            List<double> ds = new List<double>();

            ds.AddRange(this.ColumnDistToBorder);
            // Splits sideL1 and sideL2 off the two end distances, so the chain reads side,
            // remainder, spacings, remainder, side. [3000, 4000, 3000] with 800 sides gives [800,
            // 2200, 4000, 2200, 800], still summing to LL.
            ds[0] = ds[0] - this.sideL1;
            ds[ds.Count - 1] = ds[ds.Count - 1] - this.sideL2;
            ds.Insert(0, this.sideL1);
            ds.Add(this.sideL2);
            block.AddDimContinueHori(p1, -block.style.DimFirstLayer, ds.ToArray());
            block.AddDimContinueHori(p1, -block.style.DimSecondLayer, this.LL);
            if (this.isT == false)
            {
                // Non-T top chain of blockL, DL - blockL, DR - blockL and blockL, placed above the
                // higher of the block tops and the centre top.
                Point3d p10 = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L10].X, Math.Max(ps[(int)eBaseLiangM.CornerPoint.L10].Y, ps[(int)eBaseLiangM.CornerPoint.L11].Y) + this.blockH, 0);
                Point3d p = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L10].X, Math.Max(p10.Y, ps[(int)eBaseLiangM.CornerPoint.L0].Y) + block.style.DimFirstLayer, 0);
                block.AddDimContinueHori(p, block.style.DimFirstLayer,
                                                                            blockL,
                                                                            (DL - blockL),
                                                                            (DR - blockL),
                                                                            blockL);
                block.AddDimContinueHori(p, block.style.DimSecondLayer, this.LL);
            }
            #region 橡胶挡块

            // Rubber pads are centred half xjdkW inward of ps[2] and ps[6], at half blockH above
            // them. Only the left pad is labelled, as xjdkH x xjdkL x xjdkW (150x200x21 with
            // defaults).
            block.AddCenterSquare(new Point3d(ps[2].X + this.xjdkW * 0.5, ps[2].Y + this.blockH * 0.5, 0), xjdkW, xjdkH, CommonLayer.gz1layer);
            block.AddCenterSquare(new Point3d(ps[6].X - this.xjdkW * 0.5, ps[6].Y + this.blockH * 0.5, 0), xjdkW, xjdkH, CommonLayer.gz1layer);

            block.AddTextDim(new Point3d(ps[2].X + this.xjdkW, ps[2].Y + this.blockH * 0.5, 0), string.Format("{0}x{1}x{2}橡胶挡块", xjdkH, xjdkL, xjdkW), 1);

            #endregion

            #region 绘制通用图
            if (IsDrawGeneral == false)
            {
                //绘制结构中心线标注
                Point3d dp3 = new Point3d(ps[1].X, ps[1].Y + Hsum + 20 * block.style.BlockScale, 0);
                Point3d dp2 = new Point3d(ps[1].X, ps[1].Y - 10 * block.style.BlockScale, 0);
                block.AddLine(dp3, dp2, CommonLayer.cenlayer);
                block.AddTextDim(new Point3d(dp3.X, dp3.Y - block.style.BlockScale, 0), "结构中心线", 1);

                block.AddLevel(ps[(int)eBaseLiangM.CornerPoint.L18], isT == true ? "标高B" : "标高A");
            }

            // Vertical chains on each side, 2 * BlockScale outside L19 and L20, measure from the
            // lower end point L16 or L17 up through the top end point and its raised copy to the
            // block top.
            Point3d dp4 = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L19].X - 2 * block.style.BlockScale, ps[(int)eBaseLiangM.CornerPoint.L19].Y, 0);


            block.AddDimToPointsVerti(dp4, -block.style.DimFirstLayer, ps[(int)eBaseLiangM.CornerPoint.L16],
                                                                      ps[(int)eBaseLiangM.CornerPoint.L3],
                                                                      ps[(int)eBaseLiangM.CornerPoint.L22],
                                                                      ps[(int)eBaseLiangM.CornerPoint.L4]);
            Point3d dp12 = new Point3d(ps[(int)eBaseLiangM.CornerPoint.L20].X + 2 * block.style.BlockScale, ps[(int)eBaseLiangM.CornerPoint.L20].Y, 0);
            block.AddDimToPointsVerti(dp12, block.style.DimFirstLayer, ps[(int)eBaseLiangM.CornerPoint.L17],
                                                                        ps[(int)eBaseLiangM.CornerPoint.L7],
                                                                        ps[(int)eBaseLiangM.CornerPoint.L24],
                                                                        ps[(int)eBaseLiangM.CornerPoint.L8]);

            // Aligned dimensions for the end height difference dHsub (L18 to L0) and the smaller
            // end height (L0 to L1).
            block.AddDimAligned(ps[(int)eBaseLiangM.CornerPoint.L18], ps[(int)eBaseLiangM.CornerPoint.L0], block.style.DimFirstLayer);
            block.AddDimAligned(ps[(int)eBaseLiangM.CornerPoint.L0], ps[(int)eBaseLiangM.CornerPoint.L1], block.style.DimFirstLayer);

            if (IsDrawGeneral == true)
            {
                // In the general view the bottom chain and total length are added again after
                // RemoveDimLayer, so they come after that call.
                block.RemoveDimLayer();
                block.AddDimContinueHori(p1, -block.style.DimFirstLayer, ds.ToArray());
                block.AddDimContinueHori(p1, -block.style.DimSecondLayer, this.LL);
            }

            #endregion
        }

        #endregion
    }
}

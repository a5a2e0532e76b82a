/*
 * Three BaseBlock subclasses each hold the parameters of one substructure plan view (a pile row, a
 * skewed cap beam, and a column row) and override Draw to emit geometry, text and dimensions into
 * a DatabaseToAcad block. Draw turns the lists of centre-to-centre gaps into positions by summing
 * them and centring the row, so n gaps always give n + 1 piles or columns. IsDrawGeneral decides
 * whether Draw stops after the outline or goes on to add centre lines, labels and dimensions.
 * Clone copies the gap lists so that a copy can be edited without changing the source object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveFen;
using System.Windows;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 基础类PM
    /// </summary>
    class PileBaseBlockPM : BaseBlock
    {
        internal bool isHaveXL_CM;       //柱的下方桩基是否有箍筋   直径是1/4桩径以上绘制箍筋
        internal double OffsetToRoad;    //桥中心点和道路中心线的偏移
        internal bool IsDimPile;
        /// <summary>
        /// Draw centres the pile row horizontally on StartPoint.X and places every pile at
        /// StartPoint.Y.
        /// </summary>
        internal Point3d StartPoint;     //相对参考点的左侧桩基的中心位置

        /// <summary>
        /// MemberwiseClone would leave the copy sharing the same PileDists list, so the list is
        /// rebuilt. The other members are value types or strings.
        /// </summary>
        internal object Clone()
        {
            PileBaseBlockPM temp = (PileBaseBlockPM)this.MemberwiseClone();
            temp.PileDists = new List<double>(PileDists);
            return temp;
        }
        /// <summary>
        /// An empty list gives a single pile, and n entries give n + 1 piles.
        /// </summary>
        internal List<double> PileDists = new List<double>();  //每个桩基间的距离  且下标和对应cadColumnNumber一致

        public override void Draw(DatabaseToAcad block)
        {
            // Pile numbers go into this separate block, which uses the same scale, so they appear
            // only when IsDimPile adds it to the target.
            DatabaseToAcad Dim = new DatabaseToAcad(block.style.BlockScale);

            double offset = 0;

            // Half-chord of the pile circle at the tie-strip edges, used so the strip lines start
            // and stop on each pile outline. With PileD 1000 and xlW 800 this is sqrt(250000 -
            // 160000) = 300. If xlW exceeds PileD the square root is of a negative number and
            // gives NaN.
            double d1 = Math.Sqrt(PileD * PileD * 0.25 - xlW * xlW * 0.25);
            double Lsum = Math2.sum(PileDists);

            //绘制桩基、序号、桩基间距离
            Point3d startP = new Point3d(StartPoint.X + offset - Lsum * 0.5, StartPoint.Y, 0);
            block.AddPilePlane(startP, PileD, 0, CommonLayer.gz1layer, true);
            Dim.AddTextDim(startP, "1", 1);
            Point3d p = startP;

            // The loop draws the second pile onward, so the row holds PileDists.Count + 1 piles.
            // The first pile is numbered "1" above, and each later pile is numbered by its position.
            for (int i = 0; i < PileDists.Count; i++)
            {
                // Positions build up cumulatively, so each entry is the gap from the previous
                // pile, not an absolute coordinate.
                p = new Point3d(p.X + PileDists[i], StartPoint.Y, 0);
                block.AddPilePlane(p, PileD, 0, CommonLayer.gz1layer, true);

                Dim.AddTextDim(p, (i + 2).ToString(), 1);

                // The two strip edges start on the left side of the current pile and run left by
                // the gap minus two half-chords. With a gap of 3000 and d1 300, the line is 2400
                // long and ends exactly on the previous pile.
                Point3d p1 = new Point3d(p.X - d1, p.Y + xlW * 0.5, 0);
                Point3d p2 = new Point3d(p.X - d1, p.Y - xlW * 0.5, 0);
                block.AddLine(p1, p1 - (PileDists[i] - d1 * 2) * Vector3d.XAxis, CommonLayer.gz1layer);
                block.AddLine(p2, p2 - (PileDists[i] - d1 * 2) * Vector3d.XAxis, CommonLayer.gz1layer);
            }

            //绘制指标

            if (IsDimPile)
            {
                block.Append(Dim);
            }
            // IsDrawGeneral defaults to true, so the centre line and the dimensions below appear
            // only when it is set to false.
            if (IsDrawGeneral) return;
            // A vertical line at x = 0 (offset is 0) spanning ±DimThirdLayer, labelled as the road
            // centre line.
            Line lineCM1 = new Line(new Point3d(-offset, block.style.DimThirdLayer, 0), new Point3d(-offset, -block.style.DimThirdLayer, 0));
            block.AddLine(lineCM1, CommonLayer.cenlayer);
            block.AddTextDim(lineCM1.StartPoint, "道路设计中心线", 1);

            // A chained dimension of the gaps sits one pile diameter above the row, and a vertical
            // diameter dimension sits at the left pile's lower-left corner.
            block.AddDimContinueHori(startP + Vector3d.YAxis * PileD, block.style.DimFirstLayer, PileDists);
            block.AddDimContinueVertiDU(new Point3d(startP.X - PileD * 0.5, startP.Y - PileD * 0.5, 0), block.style.DimFirstLayer, PileD);
        }
        /// <summary>
        /// 根据设置桩基间距获取桩基的位置坐标(返回由左到右，不算上跨越的)
        /// </summary>
        /// <returns></returns>
        internal List<Point3d> GetPilePosition()
        {
            // Unlike Draw, this centres the row on OffsetToRoad with y = 0. For example,
            // OffsetToRoad 500 and PileDists {3000} return x = -1000 and 2000.
            List<Point3d> points = new List<Point3d>();
            double Lsum = Math2.sum(PileDists);
            double startX = OffsetToRoad - Lsum * 0.5;
            for (int i = 0; i <= PileDists.Count; i++)
            {
                points.Add(new Point3d(startX, 0, 0));
                // The guard skips the advance after the last point, so the index never passes the
                // end of PileDists.
                if (i != PileDists.Count) startX += PileDists[i];
            }
            return points;
        }
        internal bool isHaveXL = true;   //连续基础的钢筋

        internal double PileL = 5000;        //基础(墩柱)桩基设计长度,是否使用该属性，根据 isHaveXL_CM 没有钢筋时不绘制
        internal double PileDrawL = 5000;    //绘制的桩基长度
        internal double PileD = 1000;

        internal double xlH = 1000;
        /// <summary>
        /// Width of the strip drawn between adjacent piles. Draw needs it to be no larger than
        /// PileD for d1 to be a real number.
        /// </summary>
        internal double xlW = 800;

        internal bool IsDrawGeneral = true;  //是否绘制总断面图 =false时绘制具体图

        internal string TopLevel = "柱底标高";
        internal string DownLevel = "桩底标高";
    }

    /// <summary>
    /// Plan view of a cap beam that may be skewed. X runs along the beam and Y across it, and the
    /// skew rotateAngle turns the rectangle into a parallelogram.
    /// </summary>
    class GailiangBlockPM : BaseBlock
    {
        /// <summary>
        /// Used in radians, since it is passed straight to Math.Cos and Math.Tan. The 1/cos scaling
        /// throughout Draw requires it to stay away from ±π/2.
        /// </summary>
        internal double rotateAngle;     //角度置(度 弧度)  原设计中就有偏角的盖梁

        /// <summary>
        /// When true, the middle width Wm is added to Wsum and an inner outline with its own
        /// stop-block lines is drawn.
        /// </summary>
        internal bool isT = false;
        internal double Htx;
        internal double Wtx;
        internal double Wm = 1000;

        internal double W1 = 800;        //Wm上下侧宽度
        internal double W2 = 800;

        /// <summary>
        /// Lengths to the left and right of the origin, measured square to the skew. Draw divides
        /// them by cos(rotateAngle) to get lengths along X.
        /// </summary>
        internal double DL = 5000;       //盖梁的长宽高设置
        internal double DR = 5000;

        internal double sideL1 = 800;    //台身图中桥台的侧部宽度
        internal double sideL2 = 800;

        internal double insideL = 25;    //内侧间距
        internal double insideR = 25;

        internal double xuanBiL = 400;            //悬臂长(没有旋臂时是9.975-5)
        internal double xuanBiR = 400;            //悬臂长
        /// <summary>
        /// Half-lengths of the inner (T) outline. With the defaults, DLt = 5000 - 275 - 25 + 400 =
        /// 5100.
        /// </summary>
        internal double DLt { get { return DL - blockL - insideL + xuanBiL; } }
        internal double DRt { get { return DR - blockL - insideR + xuanBiR; } }

        internal double xuanbiH1 = 200;  //悬臂在支座两侧的高度
        internal double xuanbiH2 = 300;  //(端部切角)

        internal double xjdkH = 150;
        internal double xjdkL = 200;
        internal double xjdkW = 21;      //橡胶挡块的长宽高(单位mm)
        internal double xjdkWx = 25;     //横向
        internal double blockH = 300;    //挡块相关设置
        /// <summary>
        /// Draw uses blockL as the inset of the stop-block lines from each end. It also offsets the
        /// bearing lines and starts the bearing spacing from that inset.
        /// </summary>
        internal double blockL = 275;
        internal double blockX;

        internal bool isColumnRect = false;    //是否绘制图纸上的柱子 矩形先设置为true
        /// <summary>
        /// Another view of the single isColumnRect flag, so setting either one changes both.
        /// </summary>
        internal bool isColumnRound { get { return !isColumnRect; } set { isColumnRect = !value; } }

        internal double ColumnD = 800;         //直径，绘图时判断是否使用
        internal double ColumnDrawL = 3000;    //下方墩柱高度
        internal double ColumnRealAveL = 3000; //下方墩柱平均实际高度
        internal double ColumnOffset = 0;      //中心位置偏离，用于下方T墩非对称的情况
        /// <summary>
        /// Moves every column sideways: it is added to the left end margin and subtracted from the
        /// right, so the total stays LL.
        /// </summary>
        internal double ColumnLMOffset = 0;    //左右侧偏离，用于左右幅桥非对称的情况
        internal double OffsetToRoad = 0;      //桥中线偏离，用于左右幅桥非对称的情况

        internal double ColumnX = 1200;        //横向
        internal double ColumnY = 1200;        //纵向
        internal double ColumnR = 100;         //圆角半径

        /// <summary>
        /// Distances of the upper (zzW1) and lower (zzW2) bearing lines from the beam axis. Draw
        /// adds Wm / 2 to each when isT is set.
        /// </summary>
        internal double zzW1 = 270;      //200×42橡胶支座，中心间距
        internal double zzW2 = 270;
        /// <summary>
        /// Draw uses the first Count - 1 entries to step bearings in from the left stop block. The
        /// last entry only appears in the dimension chain, which runs blockL, all entries, blockL.
        /// </summary>
        internal List<double> zzDistToBlock = new List<double>(); //小桩号方向上相邻的支座间距
        internal double zzH1 = 42;       //支座高
        internal double zzH2 = 42;

        internal double zzX1 = 200;      //支座平面长
        internal double zzY1 = 200;      //支座平面宽
        internal double zzX2 = 200;      //支座平面长
        internal double zzY2 = 200;      //支座平面宽

        internal bool isRound1 = true;           //是否为圆形支座
        internal bool isRound2 = true;

        internal bool IsDrawGeneral = true;      //是否绘制总断面图 =false时绘制具体图

        internal List<double> ColumnDists = new List<double>(); //每个柱子间的距离  且下标和对应cadColumnNumber一致

        /// <summary>
        /// Seeds a single 4000 gap, so a new object describes two columns.
        /// </summary>
        public GailiangBlockPM()
        {
            ColumnDists.Add(4000);
        }
        /// <summary>
        /// Both lists are copied, so editing the clone's bearing or column spacing leaves the
        /// original unchanged.
        /// </summary>
        public object Clone()
        {
            GailiangBlockPM temp = (GailiangBlockPM)this.MemberwiseClone();
            temp.zzDistToBlock = new List<double>(zzDistToBlock);
            temp.ColumnDists = new List<double>(ColumnDists);
            return temp;
        }

        internal double LL { get { return DL + DR; } }   //盖梁宽
        /// <summary>
        /// With the defaults, Wsum is 800 + 800 = 1600, or 2600 when isT adds Wm = 1000.
        /// </summary>
        internal double Wsum { get { if (!isT) return W1 + W2; else return W1 + Wm + W2; } }  //盖梁立面长(T左侧宽+T中宽+T右侧宽)

        internal int ColumnCount { get { return ColumnDists.Count + 1; } }
        //获取柱子中心距边界距离(端到桩基，桩基，桩基。。。。。)
        internal List<double> ColumnDistToBorder
        {
            get
            {
                double Lsum = Math2.sum(ColumnDists);
                List<double> dist = new List<double>();
                // The left and right margins split whatever length the gaps leave, which sums the
                // list to LL. With LL 10000, ColumnDists {4000} and ColumnLMOffset 200, the list
                // is {3200, 4000, 2800}. A margin turns negative if the gaps exceed LL.
                dist.Add((LL - Lsum) * 0.5 + ColumnLMOffset);
                dist.AddRange(ColumnDists);
                dist.Add((LL - Lsum) * 0.5 - ColumnLMOffset);
                return dist;
            }
        }
        //'根据当前角度绘制柱子间距
        internal List<double> ColumnDistWithAngle()
        {
            // Converts each gap measured square to the skew into a length along X. At 30° (cos ≈
            // 0.866), 4000 becomes about 4619.
            List<double> ColumnDist = new List<double>(ColumnDists);
            for (int i = 0; i < ColumnDist.Count; i++)
            {
                ColumnDist[i] = ColumnDist[i] / Math.Cos(rotateAngle);
            }
            return ColumnDist;
        }
        public override void Draw(DatabaseToAcad block)
        {
            // The stop-block width measured along X, after removing the skew.
            double blcokLInXdir = blockL / Math.Cos(rotateAngle);    //挡块边部宽(不分正负)

            // Despite its name this is the left end of the beam axis, at x = -DL/cos, and pR is
            // the right end.
            Point3d pCenter = new Point3d(-DL / Math.Cos(rotateAngle), 0, 0);
            Point3d pR = new Point3d(pCenter.X + LL / Math.Cos(rotateAngle), 0, 0);

            //台背图绘制,大于台身图,台中心往车行道方向偏离wsum*0.5*Tan(rotateAngle)

            Point3d top1 = new Point3d(pCenter.X + Wsum * 0.5 * Math.Tan(rotateAngle), Wsum * 0.5, 0);
            Point3d top2 = new Point3d(top1.X + LL / Math.Cos(rotateAngle), top1.Y, 0);

            Point3d bottom1 = new Point3d(pCenter.X - Wsum * 0.5 * Math.Tan(rotateAngle), -Wsum * 0.5, 0);
            Point3d bottom2 = new Point3d(bottom1.X + LL / Math.Cos(rotateAngle), bottom1.Y, 0);
            //绘制断面横向图，即轮廓线
            block.AddLine(top1, top2, CommonLayer.gz1layer);
            block.AddLine(bottom1, bottom2, CommonLayer.gz1layer);
            block.AddLine(top1, bottom1, CommonLayer.gz1layer);
            block.AddLine(top2, bottom2, CommonLayer.gz1layer);
            //路面宽度和2个桥墩
            if (isT)
            {
                // The inner outline follows the same parallelogram construction, with half-width
                // Wm / 2 and length DLt + DRt.
                Point3d pCenterM = new Point3d(-DLt / Math.Cos(rotateAngle), 0, 0);            //车行道宽度中心，第二圆心
                Point3d pRM = new Point3d(pCenterM.X + (DLt + DRt) / Math.Cos(rotateAngle), 0, 0);

                Point3d topM1 = new Point3d(pCenterM.X + Wm * 0.5 * Math.Tan(rotateAngle), Wm * 0.5, 0);
                Point3d topM2 = new Point3d(topM1.X + (DLt + DRt) / Math.Cos(rotateAngle), topM1.Y, 0);

                Point3d bottomM1 = new Point3d(pCenterM.X - Wm * 0.5 * Math.Tan(rotateAngle), -Wm * 0.5, 0);
                Point3d bottomM2 = new Point3d(bottomM1.X + (DLt + DRt) / Math.Cos(rotateAngle), bottomM1.Y, 0);

                block.AddLine(topM1, topM2, CommonLayer.gz1layer);
                block.AddLine(bottomM1, bottomM2, CommonLayer.gz1layer);
                block.AddLine(topM1, bottomM1, CommonLayer.gz1layer);
                block.AddLine(topM2, bottomM2, CommonLayer.gz1layer);

                block.AddLine(new Point3d(topM1.X + blockL, topM1.Y, 0), new Point3d(bottomM1.X + blockL, bottomM1.Y, 0), CommonLayer.gz2layer);
                block.AddLine(new Point3d(topM2.X - blockL, topM2.Y, 0), new Point3d(bottomM2.X - blockL, bottomM2.Y, 0), CommonLayer.gz2layer);
            }

            //绘制中间柱子集合
            double Ldist = 0;
            // Ldist adds up the left margin and then each gap, placing the first column at the
            // left margin. The right margin is never reached. With angle 0, LL 10000 and one 4000
            // gap, the columns land at x = -2000 and 2000.
            for (int i = 0; i < ColumnCount; i++)
            {
                // The property builds a new list on every access, so this re-creates it on each
                // pass.
                Ldist += ColumnDistToBorder[i];
                Point3d p = new Point3d(pCenter.X + Ldist / Math.Cos(rotateAngle), pCenter.Y, 0);   //中心点
                if (isColumnRect)
                {
                    block.AddCenterSquareFilter(p, ColumnX, ColumnY, ColumnR, CommonLayer.gz4layer);
                }
                else
                {
                    block.AddCircleWithCL(p, ColumnD, rotateAngle, CommonLayer.gz4layer, true);
                }
            }

            //绘制下侧宽中心线，偏离T侧栏杆和挡块间距的一半
            if (Math.Abs(W1 - W2) > 1)//数据非对称的情况下，绘制非对称图形
            {
                // The line sits at y = Wsum / 2 - W1. For example, W1 1000 and W2 600 without isT
                // give y = -200. It starts one stop-block width in from the left edge and ends on
                // the right edge.
                Point3d LineFuHeart1 = new Point3d(pCenter.X + (Wsum * 0.5 - W1) * Math.Tan(rotateAngle) + blcokLInXdir, Wsum * 0.5 - W1, 0);  //挡块中心线由两部分用挡块尺寸L判断
                Point3d LineFuHeart2 = new Point3d(LineFuHeart1.X + LL / Math.Cos(rotateAngle) - blcokLInXdir, LineFuHeart1.Y, 0);
                block.AddLine(LineFuHeart1, LineFuHeart2, CommonLayer.gz1layer);
            }

            // Inner edges of the two stop blocks, blockL (adjusted for skew) inside each end edge.
            Point3d zuotop = new Point3d(top1.X + blockL / Math.Cos(rotateAngle), top1.Y, 0);
            Point3d zuoBottom = new Point3d(bottom1.X + blockL / Math.Cos(rotateAngle), bottom1.Y, 0);
            Point3d youtop = new Point3d(top2.X - blockL / Math.Cos(rotateAngle), top2.Y, 0);
            Point3d youBottom = new Point3d(bottom2.X - blockL / Math.Cos(rotateAngle), bottom2.Y, 0);

            block.AddLine(zuotop, zuoBottom, CommonLayer.gz1layer);
            block.AddLine(youtop, youBottom, CommonLayer.gz1layer);

            // IsDrawGeneral defaults to true, so by default only the outline, columns and
            // stop-block lines are drawn.
            if (IsDrawGeneral) return;


            Point3d DimPointStart = new Point3d(0, 0, 0);                       //桩号起点
            // The structure centre line passes through the origin along the skew and reaches
            // 5·DimFirstLayer beyond the outline on each side.
            Point3d DimPointStart2 = new Point3d((W1 + 5 * block.style.DimFirstLayer) * Math.Tan(rotateAngle),
                                                 W1 + 5 * block.style.DimFirstLayer, 0);              //对应桩号横坐标的左侧竖线，为标注桩号移动2个标注单位
            Point3d DimPointStart3 = new Point3d(-(W2 + 5 * block.style.DimFirstLayer) * Math.Tan(rotateAngle),
                                                 -(W2 + 5 * block.style.DimFirstLayer), 0);           //对应桩号横坐标的右侧竖线
            block.AddLine(DimPointStart2, DimPointStart3, CommonLayer.cenlayer);
            block.AddTextDim(AcadAssist.ExtendLine(DimPointStart3, DimPointStart2, -2 * block.style.BlockScale), "结构中心线", 1);

            block.AddMileStonePlan(DimPointStart);
            block.AddLine(AcadAssist.ExtendLineBoth(new Line(pCenter, pR), block.style.DimFirstLayer), CommonLayer.cenlayer);

            // Offset of the upper bearing line from the axis. With isT, Wm 1000 and zzW1 270, it
            // is 770.
            double d1 = isT ? Wm * 0.5 + zzW1 : zzW1;
            Point3d zz1 = new Point3d(pCenter.X + d1 * Math.Tan(rotateAngle), pCenter.Y + d1, 0);
            Point3d zz2 = new Point3d(zz1.X + blockL / Math.Cos(rotateAngle), zz1.Y, 0);
            // The rubber stop rectangles (xjdkL by xjdkW) are placed where each bearing line meets
            // a stop block's inner edge, using that edge's direction.
            block.AddRectangleWithDirect(zuoBottom, zuotop, zz2, xjdkL, xjdkW, CommonLayer.gz1layer);

            Point3d zz3 = new Point3d(zz1.X + LL / Math.Cos(rotateAngle), zz1.Y, 0);
            Point3d zz4 = new Point3d(zz3.X - blockL / Math.Cos(rotateAngle), zz3.Y, 0);
            block.AddRectangleWithDirect(youtop, youBottom, zz4, xjdkL, xjdkW, CommonLayer.gz1layer);

            block.AddLine(AcadAssist.ExtendLineBoth(new Line(zz1, zz3), block.style.DimFirstLayer), CommonLayer.cenlayer);

            double d2 = isT ? Wm * 0.5 + zzW2 : zzW2;
            Point3d zz5 = new Point3d(pCenter.X - d2 * Math.Tan(rotateAngle), pCenter.Y - d2, 0);
            Point3d zz6 = new Point3d(zz5.X + blockL / Math.Cos(rotateAngle), zz5.Y, 0);
            block.AddRectangleWithDirect(zuoBottom, zuotop, zz6, xjdkL, xjdkW, CommonLayer.gz1layer);

            Point3d zz7 = new Point3d(zz5.X + LL / Math.Cos(rotateAngle), zz5.Y, 0);
            Point3d zz8 = new Point3d(zz7.X - blockL / Math.Cos(rotateAngle), zz5.Y, 0);
            block.AddRectangleWithDirect(youtop, youBottom, zz8, xjdkL, xjdkW, CommonLayer.gz1layer);

            block.AddLine(AcadAssist.ExtendLineBoth(new Line(zz5, zz7), block.style.DimFirstLayer), CommonLayer.cenlayer);

            //支座布置
            List<double> zzDistToBlockTemp = new List<double>();
            for (int i = 0; i < zzDistToBlock.Count; i++)
            {
                zzDistToBlockTemp.Add(zzDistToBlock[i] / Math.Cos(rotateAngle));
            }
            if (zzDistToBlock.Count > 0)
            {
                Point3d pPost = new Point3d(); Point3d pPost2 = new Point3d();
                // Both bearing rows start at the left stop block's inner edge.
                double zzx1 = zz1.X + blockL / Math.Cos(rotateAngle), zzx2 = zz5.X + blockL / Math.Cos(rotateAngle);
                // Only Count - 1 bearings are drawn per row. For example, {500, 1000, 500} puts
                // bearings 500 and 1500 past the stop block.
                for (int i = 0; i < zzDistToBlockTemp.Count - 1; i++)
                {
                    zzx1 += zzDistToBlockTemp[i];
                    zzx2 += zzDistToBlockTemp[i];

                    block.AddCircleWithCL(new Point3d(zzx1, zz1.Y, 0), zzX1, -rotateAngle, CommonLayer.gz3layer, true);
                    block.AddCircleWithCL(new Point3d(zzx2, zz5.Y, 0), zzX2, -rotateAngle, CommonLayer.gz3layer, true);

                    // The label attaches to the first lower bearing, and the leader starts at the
                    // second. With fewer than three entries pPost2 stays at the origin, and with
                    // one entry pPost does too.
                    if (i == 0) pPost = new Point3d(zzx2, zz5.Y, 0);
                    if (i == 1) pPost2 = new Point3d(zzx2, zz5.Y, 0);
                }
                block.AddTextDim(pPost, "%%c200x42橡胶支座", 4, W2 + block.style.DimFirstLayer);
                // The 45° leader end sits (W2 + DimFirstLayer)·0.707 to the right and below pPost.
                Point3d p4 = new Point3d(pPost.X + (W2 + block.style.DimFirstLayer) * Math.Cos(Math.PI * 0.25),
                                          pPost.Y - (W2 + block.style.DimFirstLayer) * Math.Cos(Math.PI * 0.25), 0);
                block.AddLine(pPost2, p4, CommonLayer.dimlayer);
            }

            //绘制指标 底部宽，中部水平，中部竖直,支座布置,总体横向，总体纵向
            Point3d p1 = new Point3d(Math.Max(top1.X, bottom1.X) + block.style.BlockScale * Math.Tan(rotateAngle), top1.Y + block.style.BlockScale, 0);

            List<double> DimXlist = new List<double>() { DL / Math.Cos(rotateAngle), DR / Math.Cos(rotateAngle) };
            List<double> DimXlist2 = new List<double>() { LL / Math.Cos(rotateAngle) };

            block.AddDimContinueHori(p1, block.style.DimFirstLayer, DimXlist, Math.PI * 0.5 - rotateAngle);               //蓝色绘制盖梁半横向尺寸(在右侧绘制)
            block.AddDimContinueHori(p1, block.style.DimSecondLayer, DimXlist2, Math.PI * 0.5 - rotateAngle);              //绿色绘制盖梁总横向尺寸(在右侧绘制)

            if (zzDistToBlockTemp.Count > 0)
            {
                Point3d pddd = new Point3d(bottom1.X - block.style.DimFirstLayer * Math.Tan(rotateAngle),
                                           bottom1.Y - block.style.DimFirstLayer, 0);
                List<double> ddd = new List<double>() { blockL };
                ddd.AddRange(zzDistToBlockTemp);
                ddd.Add(blockL);
                // This chain runs below the beam: stop block, bearing spacings, stop block.
                block.AddDimContinueHori(pddd, -block.style.DimFirstLayer, ddd, Math.PI * 0.5 - rotateAngle);
            }

            Point3d p2 = new Point3d(Math.Min(top1.X, bottom1.X) - block.style.BlockScale, youBottom.Y, 0);
            //下侧绘制竖直尺寸
            block.AddDimContinueVertiDU(p2, block.style.DimFirstLayer, new double[] { W2 - zzW2, zzW2, isT ? Wm : 0, zzW1, W1 - zzW1 });
            //下侧绘制竖直总体尺寸
            block.AddDimContinueVertiDU(p2, block.style.DimThirdLayer, Wsum);

            //绘制道路前进方向
            Point3d pdjt = new Point3d(p2.X - block.style.DimThirdLayer - block.style.DimFirstLayer, 0, 0);
            block.AddDirectText(pdjt, Vector3d.YAxis, "道路前进方向");

            //支座中心线 
            Point3d lineCenterPosition = zz7 + 3 * Vector3d.XAxis * block.style.BlockScale;
            block.AddTextDimAngle(lineCenterPosition, "支座中心线", 90, Wsum + 1 * block.style.BlockScale, 0);
            block.AddArrow(lineCenterPosition, Vector3d.YAxis);
            block.AddArrow(lineCenterPosition + Vector3d.YAxis * (zzW1 + zzW2), Vector3d.YAxis);

            //指标道路中心线
            Line lineCM1 = new Line(new Point3d(-OffsetToRoad, block.style.DimThirdLayer, 0), new Point3d(-OffsetToRoad, -block.style.DimThirdLayer, 0));
            block.AddLine(lineCM1, CommonLayer.cenlayer);
            block.AddTextDim(lineCM1.StartPoint, "道路设计中心线", 1);
            block.AddTitle(new Point3d(DimPointStart3.X, DimPointStart3.Y - block.style.DimFirstLayer, 0), "盖梁平面");
        }
    }
    /// <summary>
    /// Plan of a row of round or rectangular columns centred on the origin, with optional bearing
    /// squares, ties between columns and dimensions.
    /// </summary>
    class ColumnLineBlockPM : BaseBlock
    {
        internal double ColumnD = 1000;
        internal double DX = 1000;
        internal double DY = 1200;
        internal double DR = 100;
        internal bool IsRound = true;
        internal List<double> ColumnDist = new List<double>();

        internal bool IsHaveXL;

        internal double xlW = 800;

        internal bool IsDrawZZ;
        internal double OffsetToRoad;

        internal double zzX = 600;
        internal double zzY = 600;
        internal double zzD = 600;

        internal bool IsDrawGeneral;
        internal bool isDimColumnDist;   //绘制墩柱间的距离

        internal ColumnLineBlockPM()
        {
            // Seeds one 4000 gap, so a new object has two columns.
            ColumnDist.Add(4000);
        }

        public override void Draw(DatabaseToAcad block)
        {
            // The leftmost column sits at minus half the total span, which centres the row on x =
            // 0.
            Point3d p = new Point3d(-Math2.sum(ColumnDist) * 0.5, 0, 0);

            Point3d sp = p;
            for (int i = 0; i <= ColumnDist.Count; i++)
            {
                if (IsRound)
                {
                    block.AddCircleWithCL(sp, ColumnD, 0, CommonLayer.gz1layer);
                }
                else
                {
                    block.AddCenterSquareFilter(sp, DX, DY, DR, CommonLayer.gz1layer);
                }
                // Advances to the next column except after the last, so the list index stays in
                // range and ColumnDist.Count + 1 columns are drawn.
                if (i != ColumnDist.Count) sp = new Point3d(sp.X + ColumnDist[i], p.Y, 0);
            }

            if (IsDrawZZ)
            {
                Point3d CenterPoint = new Point3d(0, 0, 0);
                // The four bearing squares (side zzD) sit symmetrically at (±zzX, ±zzY) about the
                // origin, whatever the column positions. Each gets a cross line zzD + DimOffset
                // long.
                block.AddCenterSquare(new Point3d(CenterPoint.X + zzX, CenterPoint.Y + zzY, 0), zzD, zzD, CommonLayer.gz1layer);
                block.AddCenterSquare(new Point3d(CenterPoint.X + zzX, CenterPoint.Y - zzY, 0), zzD, zzD, CommonLayer.gz1layer);
                block.AddCenterSquare(new Point3d(CenterPoint.X - zzX, CenterPoint.Y + zzY, 0), zzD, zzD, CommonLayer.gz1layer);
                block.AddCenterSquare(new Point3d(CenterPoint.X - zzX, CenterPoint.Y - zzY, 0), zzD, zzD, CommonLayer.gz1layer);

                block.AddCrossLine(new Point3d(CenterPoint.X + zzX, CenterPoint.Y + zzY, 0), zzD + block.style.DimOffset, zzD + block.style.DimOffset, 0, CommonLayer.cenlayer);
                block.AddCrossLine(new Point3d(CenterPoint.X + zzX, CenterPoint.Y - zzY, 0), zzD + block.style.DimOffset, zzD + block.style.DimOffset, 0, CommonLayer.cenlayer);
                block.AddCrossLine(new Point3d(CenterPoint.X - zzX, CenterPoint.Y + zzY, 0), zzD + block.style.DimOffset, zzD + block.style.DimOffset, 0, CommonLayer.cenlayer);
                block.AddCrossLine(new Point3d(CenterPoint.X - zzX, CenterPoint.Y - zzY, 0), zzD + block.style.DimOffset, zzD + block.style.DimOffset, 0, CommonLayer.cenlayer);
            }

            //绘制墩柱布置立面图的箍筋
            if (IsHaveXL)
            {
                Point3d pStand = new Point3d(-Math2.sum(ColumnDist) * 0.5, 0, 0);
                // For round columns this is the half-chord where the tie edges cross the circle
                // (ColumnD 1000 and xlW 800 give 300). For rectangles it is half of DX.
                double d1 = IsRound ? Math.Sqrt(ColumnD * ColumnD * 0.25 - xlW * xlW * 0.25) : DX * 0.5;

                for (int i = 0; i < ColumnDist.Count; i++)
                {
                    // pStand moves to the right column of each pair, and the tie lines run
                    // leftward from it to the left column.
                    pStand = new Point3d(pStand.X + ColumnDist[i], pStand.Y, 0);

                    Point3d p1 = new Point3d(pStand.X - d1, pStand.Y + xlW * 0.5, 0);
                    Point3d p2 = new Point3d(pStand.X - d1, pStand.Y - xlW * 0.5, 0);

                    block.AddLine(p1, p1 - (ColumnDist[i] - d1 * 2) * Vector3d.XAxis, CommonLayer.gz1layer);
                    block.AddLine(p2, p2 - (ColumnDist[i] - d1 * 2) * Vector3d.XAxis, CommonLayer.gz1layer);
                }
            }

            if (isDimColumnDist)
            {
                // Dimensions start at the top of the leftmost column, y = ColumnD / 2, even when
                // the columns are rectangular.
                Point3d pdim = new Point3d(-Math2.sum(ColumnDist) * 0.5, ColumnD * 0.5, 0);
                block.AddDimContinueHori(pdim, block.style.DimFirstLayer, ColumnDist);

                if (IsRound)
                {
                    block.AddDimContinueVertiDU(new Point3d(pdim.X - ColumnD * 0.5, pdim.Y - ColumnD * 0.5, 0), block.style.DimFirstLayer, ColumnD);
                }
                else
                {
                    Point3d pdim2 = new Point3d(pdim.X - DX * 0.5, pdim.Y - DY * 0.5, 0);
                    block.AddDimContinueHori(pdim2, -block.style.DimFirstLayer, DX);
                    block.AddDimContinueVertiDU(pdim2, block.style.DimFirstLayer, DY);
                }
            }

            // The diameter dimension at the leftmost column is added in every case, whatever
            // IsRound and isDimColumnDist are set to.
            Point3d p3 = new Point3d(-Math2.sum(ColumnDist) * 0.5, ColumnD * 0.5, 0);
            block.AddDimCircle(p3, ColumnD, Math.PI * 0.25);
        }
    }
}

/*
 * Holds the dimensions of a ColumnGailiang beam and the row of columns under it, derives its
 * overall sizes, keeps its two side heights consistent and copies its parameters into drawing
 * blocks and a material list. The column layout is the list ColumnDists of spacings between
 * neighbours, so the column count is one more than its length and the end distances are worked out
 * from the total length DL + DR. SetHsub and SetLTShapeH each take one pair of heights and rebuild
 * the other pair. The GetBlock methods copy the current values into new block objects, with new
 * lists where lists are passed.
 */
using CalveFen;
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Windows.Forms;
using GARMERIO;
using _CAD = Autodesk.AutoCAD.ApplicationServices.Application;
namespace GARMERIO
{
   internal class ColumnGailiang : BaseEntity
    {
        internal double dimScale = 80;
        internal double rotateAngle = 0;
        internal double Hm = 2500, Wm = 1000,
                W1 = 800, H1 = 1200, H2 = 1300, W2 = 800,
                DL = 5000, DR = 5000,
                sideL1 = 800, sideH1 = 800, sideL2 = 800, sideH2 = 800,
                Hsub1 = 900, Hsub2 = 900,
                insideL = 25, insideR = 25,
                xuanBiL = 400, xuanBiR = 400, xuanbiH1 = 200, xuanbiH2 = 300,
                Htx = 0, Wtx = 0,
                itl = 0, itr = 0, itlx = 0, itrx = 0,
                xjdkH = 150, xjdkL = 200, xjdkW = 21, xjdkWx = 25,
                blockH = 300, blockL = 275, blockX = 0,
                ColumnD = 800,ColumnDrawL=3000,ColumnRealAveL=3000, ColumnX = 1200, ColumnY = 1200, ColumnR = 100,
                zzW1 = 270, zzW2 = 270, zzH1 = 42, zzH2 = 42,
                zzX1 = 200, zzY1 = 200, zzX2 = 200, zzY2 = 200,
                OffsetToRoad=0,ColumnOffset=0,ColumnLMOffset=0;
        /// <summary>
        /// isT switches between a two-part section of widths W1 and W2 and one that adds the middle
        /// Wm × Hm part; it changes Wsum, Hsum, DowntoDeck, GetHtoDeck, both height setters and the
        /// beam volume.
        /// </summary>
        internal bool isT = false, isColumnRect = false, isRound1 = true, isRound2 = true;
        internal bool IsDrawGeneral = true;
        internal List<double> zzDistToBlock = new List<double>();
        internal List<double> ColumnDists = new List<double>();
        public ColumnGailiang()
        {
            // A new object starts with one 4000 spacing, so ColumnCount is 2 until the list is
            // changed.
            this.ColumnDists.Add(4000);
        }
        internal double LL { get { return DL + DR; } }
        /// <summary>
        /// With the default values and isT false, Wsum = 800 + 800 = 1600 and Hsum = max(1200,
        /// 1300) = 1300; with isT true, Wsum becomes 2600 and Hsum is Hm, 2500.
        /// </summary>
        internal double Wsum { get { if (isT == false) { return W1 + W2; } else { return W1 + Wm + W2; } } }
        internal double Hsum { get { if (isT == false) { return Math.Max(H1, H2); } else { return Hm; } } }
        internal double Top2toDeck { get { return Math.Max(this.Hsub1, this.Hsub2); } }

        /// <summary>
        /// Without T, the height from the bottom is side 1's H1 + Hsub1; the setters below keep
        /// this equal to H2 + Hsub2.
        /// </summary>
        internal double DowntoDeck { get { if (!isT) { return this.H1 + Hsub1; } else { return Hm; } } }

        internal double Hsubmax { get { return Math.Max(this.Hsub1, this.Hsub2); } }

        /// <summary>
        /// With the default values DLt = 5000 − 275 − 25 + 400 = 5100, and DRt works out the same
        /// on the right.
        /// </summary>
        internal double DLt { get { return DL - blockL - insideL + xuanBiL; } }
        internal double DRt { get { return DR - blockL - insideR + xuanBiR; } }
        /// <summary>
        /// Only isColumnRect is stored; isColumnRound is its negation in both directions.
        /// </summary>
        internal bool isColumnRound { get { return !isColumnRect; }set { isColumnRect = !value; } }
        internal int ColumnCount { get { return ColumnDists.Count + 1; } }
        public object Clone()
        {
            ColumnGailiang newC = (ColumnGailiang)this.MemberwiseClone();

            // MemberwiseClone shares the two lists, so they are replaced with copies; without
            // this, editing spacings on the clone would move the original's columns.
            newC.zzDistToBlock = new List<double>(this.zzDistToBlock);
            newC.ColumnDists = new List<double>(this.ColumnDists);
          
            return newC;
        }
        //桩柱到边缘距离（左右边界）
        internal List<double> ColumnDistToBorder
        {
            get
            {
                // The end distances share what is left of LL after the inner spacings, shifted by
                // ColumnLMOffset: one end gains it and the other loses it, so the list still
                // totals LL. With DL = DR = 5000, ColumnDists [4000] and a zero offset, z = 4000
                // and the result is [3000, 4000, 3000]. If the spacings exceed LL, the end values
                // turn negative.
                var z = CalveFen.Math2.sum(ColumnDists);
                List<double> a = new List<double>();
                a.Add((LL - z) * 0.5 + this.ColumnLMOffset);
                a.AddRange(ColumnDists);
                a.Add((LL - z) * 0.5 - this.ColumnLMOffset);
                return a;
            }
        }
        /// <summary>
        /// 考虑倾斜角的桩柱间距
        /// </summary>
        /// <returns></returns>
        internal List<double> ColumnDistWithAngle()
        {
            // Works on a copy so ColumnDists stays unchanged; each spacing is divided by
            // cos(rotateAngle), taken in radians, so 4000 at π/6 becomes about 4618.8, and the
            // values grow without bound as the angle nears π/2.
            List<double> a = new List<double>(this.ColumnDists);
            for (var i = 0; i < a.Count; i++)
            {
                a[i] = a[i] / Math.Cos(this.rotateAngle);
            }
            return a;
        }
        /// <summary>
        /// 盖梁截面中较小的边
        /// </summary>
        internal double minH { get { return Math.Min(this.H1, this.H2); } }
        /// <summary>
        /// 盖梁截面中较大的边
        /// </summary>
        internal double maxH { get { return Math.Max(this.H1, this.H2); } }
        /// <summary>
        /// 根据Hsub，修改H1，H2。调用该函数不应出现异形盖梁情况。
        /// </summary>
        internal void SetHsub(double _subH1,double _subH2)
        {
            // stdH must be read before H1 and H2 are overwritten. Without T, the smaller height
            // stays and the side with the smaller Hsub gains the difference, so H1 + Hsub1 equals
            // H2 + Hsub2 afterwards. Example: H1 1200 and H2 1300 with new Hsub values 900 and 800
            // give H1 1200 and H2 1300; equal Hsub values set both heights to stdH.
            var stdH = Math.Min(this.H1, this.H2);
            this.Hsub1 = _subH1;
            this.Hsub2 = _subH2;
            if (!this.isT) {
                if (this.Hsub1 > this.Hsub2)
                {
                    this.H1 = stdH;
                    this.H2 = stdH + this.Hsub1 - this.Hsub2;
                }
                else {
                    this.H1 = stdH+ this.Hsub2 - this.Hsub1;
                    this.H2 = stdH;
                }
            }
            else {
                // For a T section each height is Hm less that side's own Hsub.
                this.H1 = Hm - this.Hsub1;
                this.H2 = Hm - this.Hsub2;
            }
        }

        internal void SetLTShapeH(double _H1, double _H2)
        {
            this.H1 = _H1;
            this.H2 = _H2;
            // This mirrors SetHsub: _subMin is taken before either Hsub changes, the side with the
            // smaller H gets the extra Hsub, and H1 + Hsub1 again equals H2 + Hsub2. Example: H1
            // 1000 and H2 1200 with Hsub values 900 and 900 give Hsub1 1100 and Hsub2 900, both
            // totalling 2100.
            var _subMin = Math.Min(this.Hsub1, this.Hsub2);
            if (!this.isT) {
                if (this.H1 > this.H2) {
                    this.Hsub1 = _subMin;
                    this.Hsub2 =_subMin +this.H1-this.H2;
                }
                else {
                    this.Hsub1 = _subMin+ this.H2 - this.H1;
                    this.Hsub2 = _subMin;
                }
            }
            else {
                // For a T section, each Hsub is whatever part of Hm that side's H leaves.
                this.Hsub1 = Hm - this.H1;
                this.Hsub2 = Hm - this.H2;
            }
        }
        internal double GetHtoDeck() {
            if (!this.isT)
            {
                // Relies on the setters keeping both sides at the same total, so side 1 alone is
                // enough; for a T section the total is Hsum, that is Hm.
                return this.Hsub1 + this.H1;
            }
            else {
                return this.Hsum;
            }
        }
        internal void SetSupportDistByBeams(List<double> beamsW, double zzW,bool modifyLL) {
        }
     
        internal GailiangBlockLM GetBlockLM()
        {
            // Copies every scalar, rotateAngle included, into a new GailiangBlockLM and gives it
            // new copies of both lists, so later edits here leave the block alone.
            GailiangBlockLM a = new GailiangBlockLM();
            a.rotateAngle = this.rotateAngle;
            a.Hm = this.Hm;
            a.Wm = this.Wm;
            a.W1 = this.W1;
            a.H1 = this.H1;
            a.H2 = this.H2;
            a.W2 = this.W2;
            a.DL = this.DL;
            a.DR = this.DR;
            a.sideL1 = this.sideL1;
            a.sideH1 = this.sideH1;
            a.sideL2 = this.sideL2;
            a.sideH2 = this.sideH2;
            a.Hsub1 = this.Hsub1;
            a.Hsub2 = this.Hsub2;
            a.isT = this.isT;
            a.insideL = this.insideL;
            a.insideR = this.insideR;
            a.xuanBiL = this.xuanBiL;
            a.xuanBiR = this.xuanBiR;
            a.xuanbiH1 = this.xuanbiH1;
            a.xuanbiH2 = this.xuanbiH2;
            a.Htx = this.Htx;
            a.Wtx = this.Wtx;
            a.itl = this.itl;
            a.itr = this.itr;
            a.itlx = this.itlx;
            a.itrx = this.itrx;
            a.xjdkH = this.xjdkH;
            a.xjdkL = this.xjdkL;
            a.xjdkW = this.xjdkW;
            a.xjdkWx = this.xjdkWx;
            a.blockH = this.blockH;
            a.blockL = this.blockL;
            a.blockX = this.blockX;
            a.ColumnD = this.ColumnD;
            a.ColumnDrawL = this.ColumnDrawL;
            a.ColumnRealAveL = this.ColumnRealAveL;
            a.ColumnX = this.ColumnX;
            a.ColumnY = this.ColumnY;
            a.ColumnR = this.ColumnR;
            a.isColumnRect = this.isColumnRect;
            a.zzW1 = this.zzW1;
            a.zzW2 = this.zzW2;
            a.zzH1 = this.zzH1;
            a.zzH2 = this.zzH2;
            a.zzX1 = this.zzX1;
            a.zzY1 = this.zzY1;
            a.zzX2 = this.zzX2;
            a.zzY2 = this.zzY2;
            a.isRound1 = this.isRound1;
            a.isRound2 = this.isRound2;
            a.OffsetToRoad = this.OffsetToRoad;
            a.ColumnOffset = this.ColumnOffset;
            a.ColumnLMOffset = this.ColumnLMOffset;
            a.IsDrawGeneral = this.IsDrawGeneral;
            a.zzDistToBlock = new List<double>(this.zzDistToBlock);
            a.ColumnDists = new List<double>(this.ColumnDists);
            return a;
        }
        internal BaseBlock GetBlockCM()
        {
            // This block gets no DL, DR, rotateAngle, inside or xuanBi values and no lists; only
            // the remaining shape and column values are copied.
            GailiangBlockCM a = new GailiangBlockCM();
            a.Hm = this.Hm;
            a.Wm = this.Wm;
            a.W1 = this.W1;
            a.H1 = this.H1;
            a.H2 = this.H2;
            a.W2 = this.W2;
            a.sideL1 = this.sideL1;
            a.sideH1 = this.sideH1;
            a.sideL2 = this.sideL2;
            a.sideH2 = this.sideH2;
            a.Hsub1 = this.Hsub1;
            a.Hsub2 = this.Hsub2;
            a.isT = this.isT;
            a.Htx = this.Htx;
            a.Wtx = this.Wtx;
            a.xjdkH = this.xjdkH;
            a.xjdkL = this.xjdkL;
            a.xjdkW = this.xjdkW;
            a.xjdkWx = this.xjdkWx;
            a.blockH = this.blockH;
            a.blockL = this.blockL;
            a.blockX = this.blockX;
            a.ColumnD = this.ColumnD;
            a.ColumnDrawL = this.ColumnDrawL;
            a.ColumnRealAveL = this.ColumnRealAveL;
            a.ColumnX = this.ColumnX;
            a.ColumnY = this.ColumnY;
            a.ColumnR = this.ColumnR;
            a.isColumnRect = this.isColumnRect;
            a.zzW1 = this.zzW1;
            a.zzW2 = this.zzW2;
            a.zzH1 = this.zzH1;
            a.zzH2 = this.zzH2;
            a.zzX1 = this.zzX1;
            a.zzY1 = this.zzY1;
            a.zzX2 = this.zzX2;
            a.zzY2 = this.zzY2;
            a.isRound1 = this.isRound1;
            a.isRound2 = this.isRound2;
            a.OffsetToRoad = this.OffsetToRoad;
            a.ColumnOffset = this.ColumnOffset;
            a.ColumnLMOffset = this.ColumnLMOffset;
            a.IsDrawGeneral = this.IsDrawGeneral;
            return a;
        }
        /// <summary>
        /// 获取构件PM视图盖梁块块参考数据。如果引用制作出错，可能是添加新属性或者改变了图块DWG文件中BlockReference的先后顺序。
        /// </summary>
        /// <returns></returns>
        internal BaseBlock GetBlockPMU()
        {
            // Takes the widths and lengths but none of H1, H2, Hm, Hsub or the side heights, plus
            // copies of both lists.
            GailiangBlockPM a = new GailiangBlockPM();
            a.Wm = this.Wm;
            a.W1 = this.W1;
            a.W2 = this.W2;
            a.DL = this.DL;
            a.DR = this.DR;
            a.sideL1 = this.sideL1;
            a.sideL2 = this.sideL2;
            a.isT = this.isT;
            a.insideL = this.insideL;
            a.insideR = this.insideR;
            a.xuanBiL = this.xuanBiL;
            a.xuanBiR = this.xuanBiR;
            a.xuanbiH1 = this.xuanbiH1;
            a.xuanbiH2 = this.xuanbiH2;
            a.Htx = this.Htx;
            a.Wtx = this.Wtx;
            a.xjdkH = this.xjdkH;
            a.xjdkL = this.xjdkL;
            a.xjdkW = this.xjdkW;
            a.xjdkWx = this.xjdkWx;
            a.blockH = this.blockH;
            a.blockL = this.blockL;
            a.blockX = this.blockX;
            a.ColumnD = this.ColumnD;
            a.ColumnDrawL = this.ColumnDrawL;
            a.ColumnRealAveL = this.ColumnRealAveL;
            a.ColumnX = this.ColumnX;
            a.ColumnY = this.ColumnY;
            a.ColumnR = this.ColumnR;
            a.isColumnRect = this.isColumnRect;
            a.zzW1 = this.zzW1;
            a.zzW2 = this.zzW2;
            a.zzH1 = this.zzH1;
            a.zzH2 = this.zzH2;
            a.zzX1 = this.zzX1;
            a.zzY1 = this.zzY1;
            a.zzX2 = this.zzX2;
            a.zzY2 = this.zzY2;
            a.isRound1 = this.isRound1;
            a.isRound2 = this.isRound2;
            a.OffsetToRoad = this.OffsetToRoad;
            a.ColumnOffset = this.ColumnOffset;
            a.ColumnLMOffset = this.ColumnLMOffset;
            a.IsDrawGeneral = this.IsDrawGeneral;
            a.zzDistToBlock = new List<double>(this.zzDistToBlock);
            a.ColumnDists = new List<double>(this.ColumnDists);
            return a;
        }
        internal BaseBlock GetBlockPMD()
        {
            // Builds a column-row block directly from the column fields and ColumnDists, with
            // IsHaveXL false.
            ColumnLineBlockPM blockPm = new ColumnLineBlockPM();
            blockPm.IsRound = this.isColumnRound;
            blockPm.IsHaveXL = false;
            blockPm.DX = this.ColumnX;
            blockPm.DY = this.ColumnY;
            blockPm.DR = this.ColumnR;
            blockPm.ColumnD = this.ColumnD;
            blockPm.ColumnDist.Clear();
            blockPm.ColumnDist.AddRange(this.ColumnDists);
            blockPm.IsHaveXL = false;
            return blockPm;
        }
        internal List<MeterialItem> GetMeterial()
        {
            MeterialItem a = new MeterialItem();
            a.BriPartName1 = BridgePartName.fnPillar;
            a.BriPartName2 = BridgePartName.GaiLiang;
            a.MetrialName = MetrialName.C40;
            // The volume is each part's W × H over DL + DR, minus half of each sideL × sideH
            // product across the width W1 + W2. With the default values: (800·1200 +
            // 800·1300)·10000 = 2e10, minus 640000·1600 = 1.024e9, giving 1.8976e10, or 18.976
            // after scaling.
            a.Amount = (W1 * H1 + W2 * H2) * (DL + DR) - (sideL1 * sideH1 + sideL2 * sideH2) / 2 * (W1 + W2);
            if (isT)
            {
                // The T middle part adds Wm × Hm over the same length, minus the same side term
                // across Wm.
                a.Amount += Wm * Hm * (DL + DR) - (sideL1 * sideH1 + sideL2 * sideH2) / 2 * Wm;
            }
            a.Amount = a.Amount / 1000000000;
            MeterialItem b = new MeterialItem();
            b.BriPartName1 = BridgePartName.fnPillar;
            b.BriPartName2 = BridgePartName.DunZhu;
            b.MetrialName = MetrialName.C40;
            // Every column counts as a circle of ColumnD over ColumnRealAveL, ColumnCount times;
            // the default values give π·800²/4·3000·2 ≈ 3.016e9, or about 3.016.
            b.Amount = Math.PI * ColumnD * ColumnD * 0.25 * this.ColumnRealAveL * (this.ColumnDists.Count + 1);
            b.Amount = b.Amount / 1000000000;
            MeterialItem c = new MeterialItem();
            c.BriPartName1 = BridgePartName.fnPillar;
            c.BriPartName2 = BridgePartName.ZhiZuo;
            c.MetrialName = MetrialName.ZhiZuo;
            // Two per entry in zzDistToBlock plus one, so the default empty list yields 2.
            c.Amount = (this.zzDistToBlock.Count + 1) * 2;
            MeterialItem d = new MeterialItem();
            d.BriPartName1 = BridgePartName.fnPillar;
            d.BriPartName2 = BridgePartName.XJDangKuai;
            d.MetrialName = MetrialName.XJDangKuai;
            d.Amount = 4;
            List<MeterialItem> meterials = new List<MeterialItem>();
            // Item b comes first in the returned list, then a, c and d.
            meterials.Add(b);
            meterials.Add(a);
            meterials.Add(c);
            meterials.Add(d);
            return meterials;
        }
    }
}

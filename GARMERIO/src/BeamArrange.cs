/*
 * Lays out the beams of a bridge superstructure cross-section between deckStartX and deckEndX,
 * narrowed by wFZLG on each side flagged by isLeftFZLG or isRightFZLG. SetBeamWidth and
 * SetBeamWidth_AutoH pick the beam kind, size one template beam by height or by span, and pass it
 * to a layout method. That method rebuilds the shared beams list and the beamSjf list of joint
 * widths, and places each beam's DeckPoint using the slopes itl and itr. ResetBeamWidth edits an
 * existing layout, while DrawSection, GetDownWidth and GetMeterial read the same two lists. The
 * deck edges and slopes must be set before any layout call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 上部结构布梁
    /// </summary>
    class BeamArrange
    {
        //梁类型
        internal BeamBase.BeamType type = BeamBase.BeamType.JTKXB;
        //初始第一个下翼板宽
        internal double initTW2 = 750.0;
        //初始的箱梁底板宽
        internal double initBoxW2 = 1650;
        //加腋最小宽度
        internal double wFZLG = 100.0;
        //加腋线位置
        internal double itl, itr
            , deckStartX, deckEndX;
        internal bool isLeftFZLG, isRightFZLG;
        //梁
        internal List<BeamBase> beams = new List<BeamBase>();
        /// <summary>
        /// Joint widths between neighbouring beams: entry i lies between beams[i] and beams[i+1],
        /// so every layout keeps this list one shorter than beams, or empty for a single beam.
        /// </summary>
        internal List<double> beamSjf = new List<double>();
        //连续箱梁
        internal ContinueBeamSect sect = new ContinueBeamSect();
        internal BeamArrange()
        {
        }

        /// <summary>
        /// Deck edge moved inward by the haunch width when that side has one, e.g. deckStartX -6000
        /// with wFZLG 100 gives -5900.
        /// </summary>
        internal double beamStartX { get { return deckStartX + (isLeftFZLG ? wFZLG:0); } }
        internal double beamEndX { get { return deckEndX - (isRightFZLG ? wFZLG : 0); } }
        internal double BeamCenterX { get { return (beamStartX + beamEndX) * 0.5; } }
        internal string GetBeamString()
        {
            return BeamBase.GetStructString(type);
        }
        /// <summary>
        /// Only the outermost beams carry cantilevers, so these read the first and last beam and
        /// fall back to 0 on an empty layout.
        /// </summary>
        internal double beamXuanBiLeft { get { return beams.Count == 0 ? 0 : beams[0].XuanBiLeft; } }
        internal double beamXuanBiRight { get { return beams.Count == 0 ? 0 : beams[beams.Count - 1].XuanBiRight; } }
        //获取下翼缘宽
        internal double GetDownWidth()
        {
            // Bottom width is all top widths plus all joints, minus the two outer cantilevers. For
            // example, beams 1500, 1000 and 1500 with joints 50 and 50 and cantilevers 500 each
            // give 4100 - 1000 = 3100.
            double w = CalveFen.Math2.sum(beamSjf);
            for (int i = 0; i < beams.Count; i++)
                w += beams[i].TopWidth;
            double ww = w - beamXuanBiLeft - beamXuanBiRight;
            return ww;
        }
        /// <summary>
        /// 获取混凝土等材料
        /// </summary>
        /// <returns></returns>
        internal List<MeterialItem> GetMeterial()
        {
            //混凝土
            MeterialItem mc = new MeterialItem();
            mc.BriPartName1 = BridgePartName.fnSubPart;
            mc.BriPartName2 = BridgePartName.Beam;
            mc.MetrialName = MetrialName.C50;
            mc.Amount = 0;
            // Every beam's concrete is summed into one C50 item, so the returned list holds
            // exactly that one entry.
            for (int i = 0; i < beams.Count; i++)
                mc.Amount += beams[i].GetConcreteAmout();

            List<MeterialItem> meterials = new List<MeterialItem>();
            meterials.Add(mc);
            return meterials;
        }
        /// <summary>
        /// 设置横断面信息
        /// </summary>
        /// <param name="beamW"></param>
        /// <param name="sjfW2"></param>
        /// <param name="xuanbiL"></param>
        /// <param name="xuanbiR"></param>
        public void ResetBeamWidth(List<double> beamW, List<double> sjfW2, double xuanbiL, double xuanbiR)
        {
            //如果没有湿接缝
            if (sjfW2.Count == 0)
                CalveFen.Array2.Resize(ref sjfW2, beamW.Count - 1);

            // N beams need N-1 joints. Any other count throws before beams or beamSjf are changed.
            if (beamW.Count != sjfW2.Count + 1)      
                throw new Exception("梁个数于湿接缝个数+1不相等");

            //整理梁容器个数
            if (beams.Count < beamW.Count)
            {
                // Added beams are clones of beams[1], so growing needs at least two beams already
                // in the list. Their type, width and position are overwritten below.
                for (int i = beams.Count; i < beamW.Count; i++)
                {
                    beams.Add((BeamBase)beams[1].Clone());
                }
            }
            if (beams.Count > beamW.Count)
            {
                // Surplus beams are dropped from the right end, so the left edge beam is kept.
                for (int i = beams.Count - 1; i >= beamW.Count; i--)
                {
                    beams.RemoveAt(i);
                }
            }

            //整理梁线
            for (int i = 0; i < beams.Count; i++)
            {
                // Only the outermost beams get a cantilever overhang. Each beam takes the type of
                // its new place, so an old edge beam or a clone of one becomes a middle beam.
                beams[i].type = i == 0 ? BeamBase.BeamLocate.Left : i == beams.Count - 1 ? BeamBase.BeamLocate.Right : BeamBase.BeamLocate.Mid;
                // With a single beam, both branches run, so it takes both cantilevers.
                if (i == 0)
                    beams[i].XuanBiLeft = xuanbiL;
                if (i == beams.Count - 1)
                    beams[i].XuanBiRight = xuanbiR;

                beams[i].SetTopWidth(beamW[i]);
                // beamSjf is overwritten in place where entries exist and appended where it is
                // shorter. The trim after the loop removes joints left over from a longer layout.
                if (i != beams.Count - 1)
                {
                    if (i < beamSjf.Count)
                        beamSjf[i] = sjfW2[i];
                    else
                        beamSjf.Add(sjfW2[i]);
                }
            }
            int sjfCount = Math.Max(beams.Count - 1, 0);
            if (beamSjf.Count > sjfCount)
                beamSjf.RemoveRange(sjfCount, beamSjf.Count - sjfCount);

            //整理梁位置
            double beamCenterX = beamStartX;
            // dd carries the distance from the previous beam's DeckPoint to its right edge, so
            // each step adds that, the joint, and the new beam's left half.
            double dd = 0;
            for (int i = 0; i < beams.Count; i++)
            {
                if (i == 0)
                {
                    // DeckPoint is the middle of the part outside the cantilever. Example: start
                    // 0, TopWidth 1500, XuanBiLeft 500 gives center 1000 and dd 500. A next middle
                    // beam of 1000 after a 50 joint lands at 1000+500+50+500 = 2050.
                    beamCenterX += beams[i].XuanBiLeft + (beams[i].TopWidth - beams[i].XuanBiLeft) * 0.5;
                    dd = (beams[i].TopWidth - beams[i].XuanBiLeft) * 0.5;
                }
                else if (i == beams.Count - 1)
                {
                    // The last beam's center likewise excludes its right cantilever. A lone beam
                    // takes the first branch only, so its right cantilever does not shift it.
                    beamCenterX += dd + beamSjf[i - 1] + (beams[i].TopWidth - beams[i].XuanBiRight) * 0.5;
                    dd = beams[i].TopWidth * 0.5;
                }
                else
                {
                    beamCenterX += dd + beamSjf[i - 1] + beams[i].TopWidth * 0.5;
                    dd = beams[i].TopWidth * 0.5;
                }

                // Only the point's X and Y from GetSlopPoint are kept. Z is set to 0.
                Point3d newP = AcadAssist.GetSlopPoint(beamCenterX, itl, itr);
                beams[i].DeckPoint = new Point3d(newP.X, newP.Y, 0);
            }
        }
        /// <summary>
        /// 设置梁横断面信息
        /// </summary>
        /// <param name="H"></param>
        /// <param name="beamType"></param>
        internal void SetBeamWidth(double H, BeamBase.BeamType beamType)
        {
            // Each plate or T or box kind builds its template from height H. Both continuous kinds
            // reuse the shared sect, and any other kind throws.
            type = beamType;
            if (type == BeamBase.BeamType.ShangHaiKXB)
            {
                BeamSHKXB temp = new BeamSHKXB();
                temp.SetShangHaiKXB_H(H);
                SetBeamSHKXB(temp, beamStartX, beamEndX, true);
            }
            else if (type == BeamBase.BeamType.JTKXB)
            {
                BeamSHKXB temp = new BeamSHKXB();
                temp.SetJiaoTongKXB_H(H);
                SetBeamSHKXB(temp, beamStartX, beamEndX, false);
            }
            else if (type == BeamBase.BeamType.TBeam)
            {
                BeamT temp = new BeamT();
                temp.H = H;
                SetBeamT(temp, beamStartX, beamEndX);
            }
            else if (type == BeamBase.BeamType.BoxBeam)
            {
                BeamBox temp = new BeamBox();
                temp.H = H;
                SetBeamBox(temp, beamStartX, beamEndX);
            }
            else if (type == BeamBase.BeamType.ContinueBeam)
            {
                SetBeamContinueBeam(sect, H);
            }
            else if (type == BeamBase.BeamType.BGContinueBeam)
            {
                // SetBeamContinueBeam resets type to ContinueBeam, so BGContinueBeam is not kept
                // in the type field.
                SetBeamContinueBeam(sect, H);
            }
            else throw new Exception("不支持该类型上部结构");
        }
        /// <summary>
        /// Same dispatch as SetBeamWidth, but each template sizes itself from span L instead of a
        /// height.
        /// </summary>
        internal void SetBeamWidth_AutoH(double L, BeamBase.BeamType beamType)
        {
            type = beamType;
            if (type == BeamBase.BeamType.ShangHaiKXB)
            {
                BeamSHKXB temp = new BeamSHKXB();
                temp.SetShangHaiKXBLenth(L);
                SetBeamSHKXB(temp, beamStartX, beamEndX, true);
            }
            else if (type == BeamBase.BeamType.JTKXB)
            {
                BeamSHKXB temp = new BeamSHKXB();
                temp.SetJiaoTongKXBLenth(L);
                SetBeamSHKXB(temp, beamStartX, beamEndX, false);
            }
            else if (type == BeamBase.BeamType.TBeam)
            {
                BeamT temp = new BeamT();
                temp.SetLenth(L);
                SetBeamT(temp, beamStartX, beamEndX);
            }
            else if (type == BeamBase.BeamType.BoxBeam)
            {
                BeamBox temp = new BeamBox();
                temp.SetLenth(L);
                SetBeamBox(temp, beamStartX, beamEndX);
            }
            else if (type == BeamBase.BeamType.ContinueBeam)
            {
                // The continuous section is not sized from L here. It gets a fixed height of 1700.
                SetBeamContinueBeam(sect, 1700);
            }
            else if (type == BeamBase.BeamType.BGContinueBeam)
            {
                SetBeamContinueBeam(sect, 1700);
            }
            else throw new Exception("不支持该类型上部结构");
        }
        internal void SetBeamContinueBeam(ContinueBeamSect cbBeamSect, double H)
        {
            // The passed section is cloned, so the shared sect stays unchanged by this layout.
            ContinueBeamSect newBeam = (ContinueBeamSect)cbBeamSect.Clone();
            type = BeamBase.BeamType.ContinueBeam;
            //判断straight位置
            if (beamStartX < 0 && beamEndX < 0)
            {
                // Whole deck left of x=0: the section is centered on the deck with equal halves,
                // its right slope mirrors the left one, and DeckPoint sits at the deck middle.
                newBeam.H = H;
                newBeam.bLl = (beamEndX - beamStartX) * 0.5;
                newBeam.bLr = (beamEndX- beamStartX) * 0.5;
                newBeam.itl = itl;
                newBeam.itr = -itl;
                double cx = (beamEndX + beamStartX) * 0.5;
                newBeam.DeckPoint = AcadAssist.GetSlopPoint(cx, itl, itr);
            }
            else if (beamStartX > 0 && beamEndX > 0)
            {
                // Whole deck right of x=0: the mirror case, with the left slope taken as the
                // negated right slope.
                newBeam.H = H;
                newBeam.bLl = (beamEndX - beamStartX) * 0.5;
                newBeam.bLr = (beamEndX - beamStartX) * 0.5;
                newBeam.itl = -itr;
                newBeam.itr = itr;
                double cx = (beamEndX + beamStartX) * 0.5;
                newBeam.DeckPoint = AcadAssist.GetSlopPoint(cx, itl, itr);
            }
            else
            {
                // Deck spanning x=0, or touching it: halves are measured from x=0, so they differ
                // when the deck is off-center, and both real slopes are kept.
                newBeam.H = H;
                newBeam.bLl = -beamStartX;
                newBeam.bLr = beamEndX;
                newBeam.itl = itl;
                newBeam.itr = itr;
                newBeam.DeckPoint = AcadAssist.GetSlopPoint(0, itl, itr);
            }

            // Width left for the boxes after removing both cantilevers Xbl and Xbr.
            double boxWidth = beamEndX - beamStartX - newBeam.Xbl - newBeam.Xbr;
            double minWidth = CalveFen.Math2.min(new List<double>(newBeam.GetMidFbDistTrimLast()));
            // Boxes get the most cells that fit the narrowest trimmed spacing. Example: boxWidth
            // 10000 and minWidth 3000 give 3 boxes, so two widths of 3333.3 are passed. 0 or 1
            // boxes passes an empty array.
            int boxCount = (int)(boxWidth / minWidth);
            List<double> widths = new List<double>();
            for (int j = 0; j < boxCount-1; j++)
                widths.Add(boxWidth / boxCount);
            newBeam.SetBoxWidthToXuanBi(widths.ToArray());
            // Clears earlier beams so only this section stays in the list.
            beams.Clear();
            beamSjf.Clear();
            beams.Add(newBeam);
        }
        /// <summary>
        /// 绘制横断面
        /// </summary>
        /// <param name="block"></param>
        internal void DrawSection(DatabaseToAcad block)
        {
            // Plate beams draw themselves. T and box beams also join each pair of neighbours
            // across the joint, and continuous sections are drawn apart and moved into place. Any
            // other type draws nothing.
            if (type == BeamBase.BeamType.ShangHaiKXB || type == BeamBase.BeamType.JTKXB)
            {
                for (int i = 0; i < beams.Count; i++)
                    beams[i].DrawDM(block);
            }
            else if (type == BeamBase.BeamType.TBeam)
            {
                //加腋线终点
                Point3d end1 = (beams[0] as BeamT).GetConnerPoints()[1];
                // end1 is the previous beam's second corner point. Each later beam links it to its
                // own first corner, then becomes the new previous beam.
                for (int i = 0; i < beams.Count; i++)
                {
                    beams[i].DrawDM(block);
                    BeamT newBeam = beams[i] as BeamT;
                    List<Point3d> points = newBeam.GetConnerPoints();
                    if (i != 0)
                    {
                        // Three lines bridge the joint: at corner level, then lowered by this
                        // beam's HT and by its Hgb.
                        block.AddLine(end1, points[0], CommonLayer.gz1layer);
                        block.AddLine(end1 - Vector3d.YAxis * newBeam.HT, points[0] - Vector3d.YAxis * newBeam.HT, CommonLayer.gz1layer);
                        block.AddLine(end1 - Vector3d.YAxis * newBeam.Hgb, points[0] - Vector3d.YAxis * newBeam.Hgb, CommonLayer.gz1layer);
                        end1 = points[1];
                    }
                }
            }
            else if (type == BeamBase.BeamType.BoxBeam)
            {
                //加腋线终点
                Point3d end = (beams[0] as BeamBox).GetConnerPoints()[1];
                for (int i = 0; i < beams.Count; i++)
                {
                    beams[i].DrawDM(block);
                    BeamBox newBeam = beams[i] as BeamBox;
                    List<Point3d> points = newBeam.GetConnerPoints();
                    if (i != 0)
                    {
                        // Same joint bridging as for T beams, using the box beam's HT and HGB
                        // depths.
                        block.AddLine(end, points[0], CommonLayer.gz1layer);
                        block.AddLine(end - Vector3d.YAxis * newBeam.HT, points[0] - Vector3d.YAxis * newBeam.HT, CommonLayer.gz1layer);
                        block.AddLine(end - Vector3d.YAxis * newBeam.HGB, points[0] - Vector3d.YAxis * newBeam.HGB, CommonLayer.gz1layer);
                        end = points[1];
                    }
                }
            }
            else if(type == BeamBase.BeamType.ContinueBeam)
            {
                for (int i = 0; i < beams.Count; i++)
                {
                    // A fresh drawing with the block's scale lets the dimension and centerline
                    // layers be stripped before the section is merged in.
                    DatabaseToAcad temp = new DatabaseToAcad(block.style.BlockScale);
                    beams[i].Draw(temp);
                    temp.RemoveDimLayer();
                    temp.RemoveLayer(CommonLayer.cenlayer);
                    // The section's local origin is moved to DeckPoint raised by BeamH.
                    Vector3d delta = new Vector3d(beams[i].DeckPoint.X, beams[i].DeckPoint.Y + beams[i].BeamH, 0);
                    temp.TransformBy(Matrix3d.Displacement(delta));
                    block.Append(temp);
                }
            }
        }
        internal void SetBeamSHKXB(BeamSHKXB temp, double startX, double endX, bool isSHKXB)
        {
            beams.Clear();
            beamSjf.Clear();
            double dw = temp.TopWidth;
            double sumw = endX - startX;
            // Beams touch with zero joints, and the leftover is split evenly to both edges. 12000
            // with width 1000 fits exactly, giving 11 beams with 500 edges. 12400 gives 12 beams
            // with 200 edges.
            int n = (int)Math.Floor(sumw / dw);
            int m = 0;
            double ll = 0;
            double lr = 0;
            // Exact fit is tested by float equality, so a width only close to a multiple takes the
            // leftover branch.
            if (dw * n == sumw)
            {
                ll = lr = dw * 0.5;
                m = n - 1;
            }
            else
            {
                ll = lr = (sumw - n * dw) * 0.5;
                m = n;
            }
            for (int i = 0; i < m; i++)
            {
                BeamSHKXB beam = (BeamSHKXB)temp.Clone();
                if (isSHKXB)
                {
                    if (i == 0)
                    {
                        beam.type = BeamBase.BeamLocate.Left;
                        // Edge beams widen LT by their edge gap plus 5. With m of 1, only the
                        // left-edge branch runs.
                        beam.LT = ll + 5;
                    }
                    else if (i == m - 1)
                    {
                        beam.type = BeamBase.BeamLocate.Right;
                        beam.LT = lr + 5;
                    }
                    else beam.type = BeamBase.BeamLocate.Mid;
                }
                else
                {
                    if (i == 0) { beam.type = BeamBase.BeamLocate.Left; beam.LT = ll + 5; }
                    else if (i == m - 1) { beam.type = BeamBase.BeamLocate.Right; beam.LT = lr + 5; }
                    else beam.type = BeamBase.BeamLocate.Mid;
                }
                // Beams sit side by side from the left gap, e.g. start 0, ll 200, dw 1000 puts
                // beam 1 at 1700.
                double cc = startX + ll + i * dw + dw * 0.5;
                Point3d newP = AcadAssist.GetSlopPoint(cc, itl, itr);
                beam.DeckPoint = new Point3d(newP.X, newP.Y, 0);

                beams.Add(beam);
                // One zero-width joint is added before every beam after the first, keeping beamSjf
                // one shorter than beams.
                if (i != 0)
                    beamSjf.Add(0);
            }
        }
        internal void SetBeamT(BeamT temp, double startX, double endX)
        {
            beams.Clear();
            beamSjf.Clear();
            // ll is how far the first beam must reach past half its top width to match initTW2.
            // For example, 750 - 1200/2 = 150, removed from both deck sides before counting.
            double ll = initTW2 - temp.TopWidth * 0.5;
            double dw = temp.TopWidth;
            double sumw = endX - startX - ll * 2;
            int n = AcadAssist.CalBeamCountCombineSjf(sumw, dw, 800, dw);
            // Leftover width is shared equally among the n-1 joints. Example: 11700 with 8 beams
            // of 1200 gives (11700-9600)/7 = 300.
            double sjfw = (sumw - dw * n) / (n - 1);
            for (int i = 0; i < n; i++)
            {
                BeamT beam = (BeamT)temp.Clone();
                // Center = start + edge extension + i steps of beam-plus-joint + half a beam.
                double cc = startX + i * beam.TopWidth + i * sjfw + beam.TopWidth * 0.5 + ll;
                Point3d newP = AcadAssist.GetSlopPoint(cc, itl, itr);
                beam.DeckPoint = new Point3d(newP.X, newP.Y, 0);
                // Each beam takes the slope of its side of x=0: itl on the left, -itr on the
                // right, and flat at exactly 0.
                if (beam.DeckPoint.X == 0) beam.iT = 0;
                else if (beam.DeckPoint.X < 0) beam.iT = itl;
                else if (beam.DeckPoint.X > 0) beam.iT = -itr;
                beam.type = BeamBase.BeamLocate.Mid;
                // The edge extension ll goes to the outer flange, WT1 on the left beam and WT2 on
                // the right. A lone beam gets both and ends typed Right.
                if (i == 0){beam.type = BeamBase.BeamLocate.Left;beam.WT1 = beam.WT1 + ll;}
                if (i == n - 1) { beam.type = BeamBase.BeamLocate.Right; beam.WT2 = beam.WT2 + ll; }

                beams.Add(beam);
                if (i != 0)
                    beamSjf.Add(sjfw);
            }
        }
        internal void SetBeamBox(BeamBox temp, double startX, double endX)
        {
            beams.Clear();
            beamSjf.Clear();
            // Same layout as SetBeamT, with initBoxW2 giving the edge extension of the box beams.
            double ll = initBoxW2 - temp.TopWidth * 0.5;
            double dw = temp.TopWidth;
            double sumw = endX - startX - ll * 2;
            int m = (int)Math.Floor(sumw / dw);
            m = Math.Max(m, 1);
            int n = AcadAssist.CalBeamCountCombineSjf(sumw, dw, 800, dw);
            // As for T beams, the width left after n box tops is split equally among the n-1
            // joints.
            double sjfw = (sumw - dw * n) / (n - 1);
            for (int i = 0; i < n; i++)
            {
                BeamBox beam = (BeamBox)temp.Clone();
                double cc = startX + i * beam.TopWidth + i * sjfw + beam.TopWidth * 0.5 + ll;
                Point3d newP = AcadAssist.GetSlopPoint(cc, itl, itr);
                beam.DeckPoint = new Point3d(newP.X, newP.Y, 0);
                // The slope comes from the side of x=0 the box center falls on, as for T beams.
                if (beam.DeckPoint.X == 0) beam.iT = 0;
                else if (beam.DeckPoint.X < 0) beam.iT = itl;
                else if (beam.DeckPoint.X > 0) beam.iT = -itr;
                beam.type = BeamBase.BeamLocate.Mid;
                if (i == 0) { beam.type = BeamBase.BeamLocate.Left; beam.WT1 = beam.WT1 + ll; }
                if (i == n - 1) { beam.type = BeamBase.BeamLocate.Right; beam.WT2 = beam.WT2 + ll; }

                beams.Add(beam);
                if (i != 0)
                    beamSjf.Add(sjfw);
            }
        }
    }
}

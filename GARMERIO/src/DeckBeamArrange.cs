/*
 * Holds the main-beam layout of a deck as one or more BeamArrange pieces and builds them from
 * DeckData. SetBeamArrange must run first: it clears and refills beamArrange, splitting a
 * separated deck into pieces at blank entries, then sizes each piece's beams. The read-only
 * properties report type, description and height from the first piece and its first beam, and they
 * throw when none exist. Draw and GetMeterial simply visit every piece in list order.
 */
using CalveFen;
using System;
using System.Collections.Generic;

namespace GARMERIO
{
    /// <summary>
    /// 主梁布置图层类
    /// </summary>
    class DeckBeamArrange : BaseBlock
    {
        internal string BeamArrangeName = "";
        internal List<BeamArrange> beamArrange = new List<BeamArrange>();

        /// <summary>
        /// Only the first piece is consulted. An empty layout throws, so read this only after
        /// SetBeamArrange has added pieces.
        /// </summary>
        internal BeamBase.BeamType BeamType
        {
            get
            {
                if (beamArrange.Count == 0) throw new Exception("No Beam!");
                return beamArrange[0].type;
            }
        }

        internal string BeamString
        {
            get
            {
                if (beamArrange.Count == 0) throw new Exception("No Beam!");
                return beamArrange[0].GetBeamString();
            }
        }

        internal double BeamHmm
        {
            get
            {
                if (beamArrange.Count == 0 || beamArrange[0].beams.Count == 0) throw new Exception("No Beam!");
                return beamArrange[0].beams[0].BeamH;
            }
        }

        internal double BeamHm
        {
            get
            {
                // Scales BeamHmm by 0.001, e.g. 1600 becomes 1.6.
                return BeamHmm * 0.001;
            }
        }

        public override void Draw(DatabaseToAcad block)
        {
            for (int i = 0; i < beamArrange.Count; i++)
            {
                beamArrange[i].DrawSection(block);
            }
        }

        /// <summary>
        /// Concatenates each piece's material items in piece order.
        /// </summary>
        internal List<MeterialItem> GetMeterial()
        {
            List<MeterialItem> ralrevan = new List<MeterialItem>();
            for (int i = 0; i < beamArrange.Count; i++)
            {
                ralrevan.AddRange(beamArrange[i].GetMeterial());
            }
            return ralrevan;
        }

        /// <summary>
        /// 主梁布置图计算入口
        /// </summary>
        /// <param name="deck">桥面布置数据</param>
        /// <param name="BeamH">主梁计算高度</param>
        /// <param name="beamType">主梁类别</param>
        /// <param name="TW2">恒载下缘腹板高</param>
        /// <param name="BoxW2">恒载下缘腹板高</param>

        internal void SetBeamArrange(DeckData deck, double BeamH, BeamBase.BeamType beamType, double TW2, double BoxW2)
        {
            // Clearing first makes repeated calls replace the layout instead of appending to it.
            beamArrange.Clear();
            if (deck.isSeparete)
            {
                BeamArrange here = new BeamArrange();
                here.wFZLG = deck.wLanGanBaobian;
                here.itl = deck.itl;
                here.itr = deck.itr;
                // Running x position across the deck, starting at the left edge -DL. Each finished
                // piece spans from here to here plus the summed widths of its entries.
                double deckTotalX = -deck.DL;
                List<double> w = new List<double>();
                List<string> dn = new List<string>();
                for (int i = 0; i < deck.deckWidth.Count; i++)
                {
                    // Entries named "道路设计线" are dropped and do not advance the running position.
                    // The exception is when one is the last entry, where it still triggers the
                    // closing step below.
                    if (deck.deckName[i] == "道路设计线" && i != deck.deckWidth.Count - 1) continue; // 去掉路中线

                    if (deck.deckName[i] != "道路设计线" && deck.deckName[i] != "空白内容")
                    {
                        w.Add(deck.deckWidth[i]);
                        dn.Add(deck.deckName[i]);
                    }
                    // A "空白内容" entry or the final entry closes the current piece. Example with
                    // DL=10 and entries "防撞栏杆" 0.5, a lane 9.5, "空白内容" 1, a lane 9, "防撞栏杆" 0.5.
                    // The blank closes a piece from -10 to 0 with isLeftFZLG set and moves the
                    // position to 1. The last entry closes a piece from 1 to 10.5 with isRightFZLG
                    // set.
                    if (deck.deckName[i] == "空白内容" || i == deck.deckWidth.Count - 1)
                    {
                        if (dn.Count != 0)
                        {
                            here.deckStartX = deckTotalX;
                            here.deckEndX = deckTotalX + Math2.sum(w);
                            if (dn[0] == "防撞栏杆") here.isLeftFZLG = true;
                            if (dn[dn.Count - 1] == "防撞栏杆") here.isRightFZLG = true;

                            // The position skips the piece plus this entry's width, which for a
                            // blank is the gap before the next piece.
                            deckTotalX = deckTotalX + Math2.sum(w) + deck.deckWidth[i];
                            beamArrange.Add(here);
                            w.Clear();
                            dn.Clear();
                            // A fresh object is started so the piece just added is not changed by
                            // later entries. It gets the same wFZLG, itl and itr as the first
                            // piece.
                            here = new BeamArrange();
                            here.wFZLG = deck.wLanGanBaobian;
                            here.itl = deck.itl;
                            here.itr = deck.itr;
                        }
                        else
                        {
                            // A blank with no pending entries, such as a leading blank or two
                            // blanks in a row, only widens the gap.
                            deckTotalX += deck.deckWidth[i];
                        }
                    }
                }
            }
            else
            {
                // An undivided deck gets one piece spanning -DL to DR. deckName must be non-empty,
                // or the index below throws.
                BeamArrange b = new BeamArrange();
                b.wFZLG = deck.wLanGanBaobian;
                b.itl = deck.itl;
                b.itr = deck.itr;
                b.deckStartX = -deck.DL;
                b.deckEndX = deck.DR;
                beamArrange.Add(b);
                if (deck.deckName[0] == "防撞栏杆") b.isLeftFZLG = true;
                if (deck.deckName[deck.deckName.Count - 1] == "防撞栏杆") b.isRightFZLG = true;
            }

            // Every piece gets the same TW2 and BoxW2 values, assigned before SetBeamWidth is
            // called with BeamH and beamType.
            for (int i = 0; i < beamArrange.Count; i++)
            {
                beamArrange[i].initTW2 = TW2;
                beamArrange[i].initBoxW2 = BoxW2;
                beamArrange[i].SetBeamWidth(BeamH, beamType);
            }
        }
    }
}

/*
 * Holds the model of a whole elevated bridge and turns it into AutoCAD drawings and a material
 * table. The model is an ordered list of stations along the route (dataPillars), named
 * superstructure types (dataBeams), pier types (realPillar), two abutments, the route and the
 * deck. The BaseEntity overrides name the tree nodes, open a form for a node, and add, copy or
 * delete beam and pier types. The drawing builders copy settings and clone station data into
 * elevation (LM), plan (PM) and substructure (DM) blocks. DrawPaper lays these out with a station
 * table and a vertical curve; DrawPilePosition and DrawQWT draw plan views. CreateDeckBeamArrange
 * must fill realBeam before substructure blocks are built, because they are looked up by name
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Jalrimex;


using CalveFen;
using GARMERIO;
using System.Windows.Forms;
namespace GARMERIO
{
    internal class GeneralData: BaseEntity
    {
        internal string PillarPrx = "Pm";

        /// <summary>
        /// When true, drawings use millimetre units (LMDMDrawScale 1). When false they use metres
        /// (0.001), and the station tables are scaled by 0.001 after they are placed.
        /// </summary>
        internal bool IsDrawMM = false;
        internal bool DrawControl_IsDrawZTOnly = true;

        internal bool DrawControl_IsDeckDrawCenterBord = true;//是否绘制中心分割带部分
        internal bool DrawControl_IsTableAlign = true;//桥墩表是否与桥墩对齐
        internal double DrawControl_PMBlockOffsetDown = 100;//平因里程标桩号，平曲线离桥面距离



        /// <summary>
        /// When false, GetGeneralBlockDM copies each station's stored pillarOffset onto its cloned
        /// pier type. When true, the pier type keeps its own OffsetToRoad.
        /// </summary>
        internal bool isAutoUpdata = true;

        
        /// <summary>
        /// Raw scale inputs. They are read only through LMDimScale_MM and DMDimScale_MM, which
        /// normalise them before use.
        /// </summary>
        internal double m_lmblockScale = 1000;
        internal double m_dmblockScale = 200;
        internal double m_qwtblockScale = 1;
        internal double blockDM_drawPillarColumnH = 8;
        internal double blockDM_drawPillarPileL = 8;
        internal double blockDM_drawAbutmentPileL = 8;
        internal double blockLM_drawPileL = 20;
        internal bool blockLM_IsDrawLMHori = false;

        internal double blockPM_offsetText = 4;
        internal double blockPM_dimOffset = 10;

        internal bool blockPM_IsDimSpanLenText = true;
        internal bool blockPM_IsDimPillarName = true;
        internal bool blockPM_IsDimLeft = true;
        internal bool blockPM_IsDimFront = true;
        internal bool blockPM_IsPillaSide = true;
        internal bool blockPM_IsDimMile = true;
        internal bool blockPM_IsDrawPMGL = true;
        internal bool blockPM_IsUserPillarBlock = false;
        internal bool blockPM_isDrawPillar = true;
        internal bool blockPM_isDrawDeckLine = false;
        internal bool blockPM_isCenLineColor = false;

        internal bool IsMilePlus = true;
        internal bool blockPM_IsPillaRotate = true;

        internal int StartPillar = 1;


        internal double PaveH = 0.16;

        internal double dbL = 6000;
        internal double slot1 = 40;

        internal double supportH = 42;
        internal double supportW = 200;
        internal double supportL = 200;

        internal List<int> drawSectIndex = new List<int>();

        /// <summary>
        /// MemberwiseClone is shallow. The copy shares dataPillars, dataBeams, realPillar,
        /// realBeam, deck, route, qt1 and qt4 with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string GetEntityShowName()
        {
            return "高架总图";
        }
        public override int GetEntityShowIndex()
        {
            return 1;
        }
        /// <summary>
        /// These six captions are the exact strings GetEntityForm compares against. If one is
        /// renamed here but not there, that node opens no form.
        /// </summary>
        public override List<string> GetEntityListName()
        {
            List<string> retL = new List<string>();
            retL.Add("出图设置");
            retL.Add("路线信息");
            retL.Add("桥面布置");
            retL.Add("总体布置");
            retL.Add("起点桥台");
            retL.Add("终点桥台");
            return retL;
        }

        /// <summary>
        /// These captions are the entType values SetNewSubEntity checks and the nodeText values
        /// GetSubEntityForm checks.
        /// </summary>
        public override List<string> GetEntitySubEntName()
        {
            List<string> retL = new List<string>();
            retL.Add("上部结构");
            retL.Add("桥墩结构");
            retL.Add("桥台结构");
            return retL;
            
        }

        /// <summary>
        /// Only the first two captions are handled; any other entType leaves both lists unchanged.
        /// Add skips null or empty names. Copy and Delete look the name up with FindGenBeam or
        /// FindPillar, so they throw when it is absent.
        /// </summary>
        public override void SetNewSubEntity(BaseEntity.SubEntityOp Op, string entName, string entType)
        {
            if (entType == "上部结构")
            {
                if (Op == BaseEntity.SubEntityOp.Add)
                {
                    if (entName != null && entName != "")
                    {
                        GenDataBeam newBeam = new GenDataBeam();
                        newBeam.Name = entName;
                        dataBeams.Add(newBeam);
                    }
                }
                else if (Op == BaseEntity.SubEntityOp.Copy)
                {
                    // The copy is found by entName and keeps entName, so two entries then share a
                    // name. Later name lookups stop at the earlier one in the list.
                    GenDataBeam curBeam = (GenDataBeam)FindGenBeam(entName).Clone();
                    curBeam.Name = entName;
                    dataBeams.Add(curBeam);
                }
                else if (Op == BaseEntity.SubEntityOp.Delete)
                {
                    GenDataBeam curBeam = FindGenBeam(entName);
                    dataBeams.Remove(curBeam);
                }
            }
            else if (entType == "桥墩结构")
            {
                if (Op == BaseEntity.SubEntityOp.Add)
                {
                    if (entName != null && entName != "")
                    {
                        PillarData newPillar = new PillarData();
                        newPillar.Name = entName;
                        realPillar.Add(newPillar);
                    }
                }
                else if (Op == BaseEntity.SubEntityOp.Copy)
                {
                    PillarData curPillar = (PillarData)FindPillar(entName).Clone();
                    curPillar.Name = entName;
                    realPillar.Add(curPillar);
                }
                else if (Op == BaseEntity.SubEntityOp.Delete)
                {
                    PillarData curPillar = FindPillar(entName);
                    realPillar.Remove(curPillar);
                }
            }
        }

        /// <summary>
        /// Each form gets its data through a static field on the form type, assigned before the
        /// instance is created. The field is set to this object or one of its members, not a clone.
        /// Unknown captions return null.
        /// </summary>
        public override Form GetEntityForm(string nodeText)
        {
            GeneralData gd = this;
            if (nodeText == "出图设置")
            {
                DrawSetForm.general = gd;
                DrawSetForm form = new DrawSetForm();
                return form;
            }
            if (nodeText == "路线信息")
            {
                RouteForm.route = gd.route;
                RouteForm form = new RouteForm();
                return form;
            }
            if (nodeText == "桥面布置")
            {
                DeckForm.deck = gd.deck;
                DeckForm form = new DeckForm();
                return form;
            }
            if (nodeText == "总体布置")
            {
                HeightWayDataForm.general = gd;
                HeightWayDataForm form = new HeightWayDataForm();
                return form;
            }
            if (nodeText == "起点桥台")
            {
                // Both abutment nodes use the same form type; only the object in the static field
                // differs, qt1 for the start and qt4 for the end.
                AbutmentForm.abutment = gd.qt1;
                AbutmentForm form = new AbutmentForm();
                return form;
            }
            if (nodeText == "终点桥台")
            {
                AbutmentForm.abutment = gd.qt4;
                AbutmentForm form = new AbutmentForm();
                return form;
            }
            return null;
        }

        /// <summary>
        /// The named type is looked up before the form is created, so an unknown entName throws
        /// from FindGenBeam or FindPillar and no form is made.
        /// </summary>
        public override Form GetSubEntityForm(string nodeText, string entName)
        {
            GeneralData gd = this;
            if (nodeText == "上部结构")
            {
                BeamForm1.beamData = gd.FindGenBeam(entName);
                BeamForm1 form = new BeamForm1();
                return form;
            }
            if (nodeText == "桥墩结构")
            {
                PillarForm.pillar = gd.FindPillar(entName);
                PillarForm form = new PillarForm();
                return form;
            }
            return null;
        }

        /// <summary>
        /// Deck beam layouts, one per dataBeams entry. CreateDeckBeamArrange rebuilds them, and
        /// GetBeamArrangeClone matches them by BeamArrangeName.
        /// </summary>
        internal List<DeckBeamArrange> realBeam = new List<DeckBeamArrange>();


        /// <summary>
        /// Named pier types; stations refer to them by name through pillarTypes.
        /// </summary>
        internal List<PillarData> realPillar = new List<PillarData>();



        /// <summary>
        /// Linear search on the exact name that returns the first match. It throws instead of
        /// returning null.
        /// </summary>
        public GenDataBeam FindGenBeam(string name)
        {
            for (int j = 0; j < dataBeams.Count; j++)
            {
                if (dataBeams[j].Name == name)
                {
                    return dataBeams[j];
                }
            }
            throw new Exception("Not find sub struct");
        }

        /// <summary>
        /// Returns a clone, so the caller can change the layout without touching realBeam. Every
        /// name throws until CreateDeckBeamArrange has filled realBeam.
        /// </summary>
        public DeckBeamArrange GetBeamArrangeClone(string name)
        {
            for (int j = 0; j < realBeam.Count; j++)
            {
                if (realBeam[j].BeamArrangeName == name)
                {
                    return (DeckBeamArrange)realBeam[j].Clone();
                }
            }
            throw new Exception("Not find sub struct");
        }

        /// <summary>
        /// Resolves every type name of one station into cloned PillarData, in pillarTypes order. An
        /// index at or past Count throws here; a name missing from realPillar throws from
        /// FindPillar.
        /// </summary>
        internal List<PillarData> GetRealPillarsClone(int indexPm)
        {
            if (indexPm >= dataPillars.Count)
            {
                throw new Exception("out of range");
            }
            List<PillarData> al = new List<PillarData>();
            for (int loop = 0; loop < dataPillars[indexPm].pillarTypes.Count; loop++)
            {
                PillarData cur = this.FindPillar(dataPillars[indexPm].pillarTypes[loop]);
                al.Add((PillarData)cur.Clone());
            }
            return al;
        }

        /// <summary>
        /// Same first-match search as FindGenBeam, over realPillar; it throws when nothing matches.
        /// </summary>
        public PillarData FindPillar(string name)
        {
            for (int j = 0; j < realPillar.Count; j++)
            {
                if (realPillar[j].Name == name)
                {
                    return realPillar[j];
                }
            }
            throw new Exception("Not find sup struct");
        }

        /// <summary>
        /// One station (pier or abutment), kept in dataPillars from start to end. Clone gives the
        /// copy its own pillarTypes and pillarOffset lists, so a drawing block can change them
        /// without touching the model.
        /// </summary>
        internal class GenDataPillar : ICloneable
        {
            internal string pillarIndex = "";
            internal double pillarMile = 0;
            /// <summary>
            /// Span length in metres from the previous station (GetSpanMM multiplies it by 1000).
            /// GetSpan skips the first station's value, but GetSumL still adds it.
            /// </summary>
            internal double SpanToPre = 0;
            /// <summary>
            /// When not empty, this overrides chenTaiLevel in RealChenTaiLevel.
            /// </summary>
            internal string UserchenTaiLevel = "";
            internal double RoadLevel = 0;
            internal double GroundLevel = 0;
            /// <summary>
            /// A value of 1 marks a joint at this station. Span strings get a '|', the station
            /// table gets a separator line, and the material list gets an expansion joint item.
            /// </summary>
            internal double slot = 0;
            internal double pillarRotate = 0;
            internal double pileL = 30;
            internal double chenTaiLevel = 0;
            internal string beamArrangName = "";
            
            /// <summary>
            /// Names of pier types in realPillar. pillarOffset is read at the same index, so it
            /// needs at least as many entries when isAutoUpdata is false.
            /// </summary>
            internal List<string> pillarTypes = new List<string>();


            internal List<double> pillarOffset = new List<double>();
            internal double DL = 20;
            internal double DR = 20;
            internal bool isAbutment = false;
            internal Point2d pillarPoint;
            internal Vector2d pillarVector;
            internal double SlopAngle;


            internal double RealChenTaiLevel
            {
                get
                {
                    if (UserchenTaiLevel == "")
                        return chenTaiLevel;
                    else
                        return Convert.ToDouble(UserchenTaiLevel);
                }
            }

            internal Point3d pillarPoint3d
            {
                get { return new Point3d(pillarPoint.X, pillarPoint.Y, 0); }
            }

            internal Vector3d pillarVector3d
            {
                get { return new Vector3d(pillarVector.X, pillarVector.Y, 0); }
            }

            internal double pillarCoodX
            {
                get { return pillarPoint.X; }
            }

            internal double pillarCoodY
            {
                get { return pillarPoint.Y; }
            }

            /// <summary>
            /// Angle in radians between the station's direction vector and the Y axis; it is
            /// written to the table's azimuth row.
            /// </summary>
            internal double pillarCoodA
            {
                get { return pillarVector.GetAngleTo(Vector2d.YAxis); }
            }

            internal string GetPillarMileString()
            {
                return ParseString.ParaseToMile(pillarMile);
            }

            public object Clone()
            {
                GenDataPillar o = (GenDataPillar)this.MemberwiseClone();
                o.pillarTypes = new List<string>(this.pillarTypes);
                o.pillarOffset = new List<double>(this.pillarOffset);
                return o;
            }
        }

        internal class GenDataBeam : ICloneable
        {
            internal string Name = "";
            internal string beamUserName = "XXX";
            internal bool isUserName = false;
            internal double Hmm = 1700;
            internal double Hmax = 2500;
            internal double Hmin = 2000;
            internal double HL = 1500;
            internal BeamBase.BeamType beamType = BeamBase.BeamType.JTKXB;
            /// <summary>
            /// The user name wins when isUserName is set. Otherwise any type whose structure string
            /// contains the hollow-slab text collapses to that plain word, and other types return
            /// their string unchanged.
            /// </summary>
            internal string GetBeamName()
            {
                if (isUserName) return beamUserName;
                string retStr = BeamBase.GetStructString(this.beamType);
                if (retStr.Contains("空心板"))
                {
                    return "空心板";
                }
                else
                    return retStr;
            }

            /// <summary>
            /// A shallow copy is enough here because every field is a string, number, bool or enum.
            /// </summary>
            public object Clone()
            {
                GenDataBeam o = (GenDataBeam)this.MemberwiseClone();
                return o;
            }
        }

        /// <summary>
        /// Stations from the start to the end of the bridge. In the table and the materials, an
        /// abutment at index 0 uses qt1 and an abutment anywhere else uses qt4.
        /// </summary>
        internal List<GenDataPillar> dataPillars = new List<GenDataPillar>();

        internal List<GenDataBeam> dataBeams = new List<GenDataBeam>();

        internal AbutmentData qt1 = new AbutmentData();
        internal AbutmentData qt4 = new AbutmentData();

        internal Route route = new Route();
        internal DeckData deck = new DeckData();

        /// <summary>
        /// GetGeneralBlockLM, GetGeneralBlockPM and GetGeneralBlockDM test for exactly 0.001 to
        /// pick metre-drawing dimension settings.
        /// </summary>
        internal double LMDMDrawScale
        {
            get
            {
                if (IsDrawMM) return 1;
                else
                    return 0.001;
            }
        }

        /// <summary>
        /// Values of 10000 or more are divided by 1000, then values of 10 or less are multiplied by
        /// 1000. So 1000 stays 1000, 12000 becomes 12, 0.002 becomes 2, and 10 becomes 10000.
        /// </summary>
        internal double LMDimScale_MM
        {
            get
            {
                double a = m_lmblockScale;
                if (a >= 10000) a /= 1000;//如果大于10000则是比例如12000，该成1.2；
                if (a <= 10) a *= 1000;//如果小于10则是比例如0.002，改为2
                return a;
            }
        }

        /// <summary>
        /// Same normalisation as LMDimScale_MM, applied to the substructure scale.
        /// </summary>
        internal double DMDimScale_MM
        {
            get
            {
                double a = m_dmblockScale;
                if (a >= 10000) a /= 1000;//如果大于10000则是比例如12000，该成1.2；
                if (a <= 10) a *= 1000;//如果小于10则是比例如0.002，改为2
                return a;
            }
        }


        /// <summary>
        /// Number of spans; it is -1 when there are no stations.
        /// </summary>
        internal int SpanCount
        {
            get { return dataPillars.Count - 1; }
        }
        /// <summary>
        /// These forward to deck on every read, so they follow later deck edits.
        /// </summary>
        internal double itl { get { return deck.itl; } }
        internal double itr { get { return deck.itr; } }
        internal double DL { get { return deck.DL; } }
        internal double DR { get { return deck.DR; } }
        internal double W { get { return deck.DeckSumWidth(); } }
        internal double StartMile = 0;

        /// <summary>
        /// Beam height at a station. For a variable-height continuous beam it depends on the
        /// neighbouring types, converted from millimetres with 0.001. The first station, or one
        /// after a different type, gives Hmax. The last station, or one before a different type,
        /// gives Hmin. A station inside a run gives Hmax. Index 0 is tested first, so a
        /// single-station run gets Hmax. Other types return Hmm unconverted.
        /// </summary>
        internal double GetBeamH1(  int index)
        {
            GenDataBeam lmB = FindGenBeam(dataPillars[index].beamArrangName);
            if (lmB.beamType == BeamBase.BeamType.BGContinueBeam)
            {
                if (index == 0 || FindGenBeam(dataPillars[index - 1].beamArrangName).beamType != BeamBase.BeamType.BGContinueBeam)
                {
                    return lmB.Hmax * 0.001;
                }
                else if (index == dataPillars.Count - 1 || FindGenBeam(dataPillars[index + 1].beamArrangName).beamType != BeamBase.BeamType.BGContinueBeam)
                {
                    return lmB.Hmin * 0.001;
                }
                else
                    return lmB.Hmax * 0.001;
            }
            else
                return lmB.Hmm;
        }

        /// <summary>
        /// Height on the far side of a station, read from the next station's beam (the same station
        /// at the end). If that beam has variable height, it gives Hmax when this station's beam is
        /// also variable and Hmin otherwise. Other types return the next beam's Hmm unconverted.
        /// </summary>
        internal double GetBeamH2(int index)
        {
            GenDataBeam lm = FindGenBeam(dataPillars[index].beamArrangName);
            GenDataBeam rm = FindGenBeam(dataPillars[(index == dataPillars.Count - 1) ? index : (index + 1)].beamArrangName);
            if (rm.beamType == BeamBase.BeamType.BGContinueBeam)
            {
                if (lm.beamType == BeamBase.BeamType.BGContinueBeam)
                {
                    return rm.Hmax * 0.001;
                }
                else
                {
                    return rm.Hmin * 0.001;
                }
            }
            else
                return FindGenBeam(dataPillars[(index == dataPillars.Count - 1) ? index : (index + 1)].beamArrangName).Hmm;
        }

        /// <summary>
        /// Maps the station's superstructure type to the caption in the table's superstructure row.
        /// Both hollow-slab types share one caption, and any unlisted type gets the generic
        /// caption.
        /// </summary>
        internal string GetBeamTypeString(  int index)
        {
            
            GenDataBeam lmB = FindGenBeam(dataPillars[index].beamArrangName);
            if (lmB == null)
            {
                throw new Exception("未找到上部结构类型：" + dataPillars[index].beamArrangName);
            }
            if (lmB.beamType == BeamBase.BeamType.ShangHaiKXB || lmB.beamType == BeamBase.BeamType.JTKXB)
            {
                return "空心板";
            }
            else if (lmB.beamType == BeamBase.BeamType.TBeam)
            {
                return "T梁";
            }
            else if (lmB.beamType == BeamBase.BeamType.BoxBeam)
            {
                return "小箱梁";
            }
            else if (lmB.beamType == BeamBase.BeamType.ContinueBeam)
            {
                return "预应力砼连续箱梁";
            }
            else if (lmB.beamType == BeamBase.BeamType.BGContinueBeam)
            {
                return "预应力砼变高连续箱梁";
            }
            else
                return "上部结构类型";
        }

        

        /// <summary>
        /// Total length in metres: the sum of SpanToPre over every station, including the first.
        /// </summary>
        internal double GetSumL()
        {
            double sum = 0;
            for (int i = 0; i < dataPillars.Count; i++)
                sum += dataPillars[i].SpanToPre;
            return sum;
        }

        /// <summary>
        /// One span per station after the first, giving Count-1 entries; an empty or single-station
        /// model yields an empty list.
        /// </summary>
        internal List<double> GetSpan()
        {
            List<double> ret = new List<double>();
            for (int i = 1; i < dataPillars.Count; i++)
            {
                ret.Add(dataPillars[i].SpanToPre);
            }
            return ret;
        }

        internal List<double> GetSpanMM()
        {
            List<double> ret = new List<double>();
            for (int i = 1; i < dataPillars.Count; i++)
            {
                ret.Add(dataPillars[i].SpanToPre * 1000);
            }
            return ret;
        }

        /// <summary>
        /// Spans separated by spaces, with '|' after each joint station. For spans 30, 30, 30 with
        /// joints at stations 2 and 3, the string builds as "30 30 |30 |". TrimEnd then gives "30
        /// 30 |30 ", leaving the space before the removed bar.
        /// </summary>
        internal string GetSpanSumString()
        {
            string retString = "";
            for (int i = 0; i < dataPillars.Count; i++)
            {
                retString += (i == 0) ? "" :( dataPillars[i].SpanToPre + " ");
                if (i != 0 && dataPillars[i].slot == 1)
                {
                    retString += "|";
                }
            }
            retString = retString.TrimEnd('|');
            return retString;
        }


        /// <summary>
        /// Same text as GetSpanSumString but untrimmed, so a joint at the last station leaves a
        /// trailing '|'.
        /// </summary>
        public string GetSpanString()
        {
            string retString = "";
            for (int i = 0; i < dataPillars.Count; i++)
            {
                retString += (i == 0) ? "" : (dataPillars[i].SpanToPre + " ");
                if (i != 0 && dataPillars[i].slot == 1)
                {
                    retString += "|";
                }
            }
            return retString;
        }

        /// <summary>
        /// Collects runs of spans, each ended by a joint station. Each run is combined by
        /// ParseString.CombineToString with 3 as its second argument and followed by '|'. Spans
        /// after the last joint station are never appended. Replace strips ".000" from all text
        /// built so far, and TrimEnd drops the final '|'.
        /// </summary>
        internal string GetSpanSumStringShort( )
        {
            string retString = "";
            List<double> sl = new List<double>();

            for (int i = 1; i < dataPillars.Count; i++)
            {
                if (dataPillars[i].slot != 1)
                {
                    sl.Add(dataPillars[i].SpanToPre);
                }
                else
                {
                    sl.Add(dataPillars[i].SpanToPre);
                    retString += ParseString.CombineToString(sl, 3);
                    retString += "|";
                    retString = retString.Replace(".000", "");
                    sl.Clear();
                }
            }
            
            
            retString = retString.TrimEnd('|');
            return retString;
        }

        /// <summary>
        /// Index of the first station whose pillarIndex equals the name; it throws when none does.
        /// </summary>
        internal int GetPillarIndex(string pillarName)
        {
            for (int i = 0; i < dataPillars.Count; i++)
            {
                if (dataPillars[i].pillarIndex == pillarName)
                {
                    return i;
                }
            }
            throw new Exception("找不到桥墩。");
        }

        /// <summary>
        /// Compares references, since GenDataPillar defines no equality. A clone, such as those in
        /// the LM or PM blocks, is therefore not found.
        /// </summary>
        internal int GetPillarIndex(GenDataPillar PillarOnRoad)
        {
            for (int i = 0; i < dataPillars.Count; i++)
            {
                if (dataPillars[i] == PillarOnRoad)
                {
                    return i;
                }
            }
            throw new Exception("找不到桥墩。");
        }

        internal void UpdateDataPMBlock2()
        {
        }

        /// <summary>
        /// Discards realBeam and rebuilds it from dataBeams, one layout per beam, using its Hmm,
        /// its type and the initial widths from CommonSimbel. Run it after editing beams or the
        /// deck and before GetGeneralBlockDM.
        /// </summary>
        internal void CreateDeckBeamArrange()
        {
            realBeam.Clear();
            for (int i = 0; i < dataBeams.Count; i++)
            {
                DeckBeamArrange dba = new DeckBeamArrange();
                dba.BeamArrangeName = dataBeams[i].Name;
                dba.SetBeamArrange(deck, dataBeams[i].Hmm, dataBeams[i].beamType, CommonSimbel.initTBeamW2, CommonSimbel.initBBeamW2);
                realBeam.Add(dba);
            }
        }

        /// <summary>
        /// Builds the station table into block: a caption column plus one column per station,
        /// thirteen data rows, and an inserted superstructure row. Every pier type name is looked
        /// up first, and FindPillar throws on a missing one. Everything goes into block, so the
        /// caller's later move and scaling apply to all of it.
        /// </summary>
        internal void DrawTableLMT(DatabaseToAcad block)
        {
            GeneralData gd = this;
            if (dataPillars.Count == 0)
            {
                MessageBox.Show("桥墩个数为0，操作取消。");
                return;
            }
            for (int i = 0; i < dataPillars.Count; i++)
            {
                if (dataPillars[i].isAbutment) continue;
                for (int j = 0; j < dataPillars[i].pillarTypes.Count; j++)
                {
                    PillarData cpm = FindPillar(dataPillars[i].pillarTypes[j]);
                    if (cpm == null)
                    {
                        MessageBox.Show("桥墩" + dataPillars[i].pillarTypes[j] + "没有找到。");
                        return;
                    }
                }
            }
            List<string> st = new List<string>();
            // Resize must leave 13 entries, because rows 0 to 12 are assigned by index.
            Array2.Resize(ref st, 13);

            st[0] = "墩(台)号";
            st[1] = "里程桩号(m)";
            st[2] = "道路设计线标高(m)";
            st[3] = "坐标X(m)";
            st[4] = "坐标Y(m)";
            st[5] = "方位角(弧度)";

            st[6] = "纵坡(%)";
            st[7] = "地面标高(m)";
            st[8] = "承台顶标高(m)";
            st[9] = "桩基类型(mm)";
            st[10] = "桩顶标高(m)";
            st[11] = "桩长(m)";
            st[12] = "桩底标高(m)";
            // Rows come first and columns second, with one extra column for the captions.
            Table qwkb = AcadAssist.CreateTable(st.Count, gd.dataPillars.Count + 1);
            for (int i = 0; i < st.Count; i++)
            {
                qwkb.Cells[i, 0].TextString = st[i];
            }
            for (int i = 0; i < gd.dataPillars.Count; i++)
            {
                double dmile = gd.dataPillars[i].pillarMile;
                string strMile = ParseString.ParaseToMile(dmile);
                string pillarName = gd.dataPillars[i].pillarIndex;

                List<string> ls = new List<string>();
                Array2.Resize(ref ls, 13);

                ls[0] = pillarName;
                ls[1] = strMile;
                ls[2] = string.Format("{0:0.000}", gd.dataPillars[i].RoadLevel);
                ls[3] = string.Format("{0:0.000}", gd.dataPillars[i].pillarCoodX);
                ls[4] = string.Format("{0:0.000}", gd.dataPillars[i].pillarCoodY);
                ls[5] = string.Format("{0:0.000}", gd.dataPillars[i].pillarCoodA);
                ls[6] = string.Format("{0:0.00}%", gd.dataPillars[i].SlopAngle);
                ls[7] = string.Format("{0:0.000}", gd.dataPillars[i].GroundLevel);
                ls[8] = string.Format("{0:0.000}", gd.dataPillars[i].chenTaiLevel);

                // The abutment pile top is road level minus abutment height plus the pile's
                // embedded length, both converted from millimetres. For example, RoadLevel 10.000,
                // Hsum 2500 and InSideL 500 give 8.000; with pileL 30 the pile bottom is -22.000.
                if (gd.dataPillars[i].isAbutment)
                {
                    AbutmentData cur = (i == 0) ? gd.qt1 : gd.qt4;
                    double ptL = gd.dataPillars[i].RoadLevel - cur.Hsum * 0.001 + cur.pile.InSideL * 0.001;
                    ls[9] = string.Format("%%c{0}{1}", cur.pile.D, "灌注桩");
                    ls[10] = string.Format("{0:0.000}", ptL);
                    ls[11] = string.Format("{0:0.000}", gd.dataPillars[i].pileL);
                    ls[12] = string.Format("{0:0.000}", ptL - gd.dataPillars[i].pileL);
                }
                else
                {
                    // A pier takes its pile diameter from its first type only and uses
                    // chenTaiLevel as the pile top. The pile bottom is that level minus pileL.
                    PillarData pd = gd.FindPillar(gd.dataPillars[i].pillarTypes[0]);

                    double JuJingz = gd.dataPillars[i].chenTaiLevel;
                    ls[9] = string.Format("%%c{0}{1}", pd.GetPileD(), "灌注桩");
                    ls[10] = string.Format("{0:0.000}", JuJingz);
                    ls[11] = string.Format("{0:0.000}", gd.dataPillars[i].pileL);
                    ls[12] = string.Format("{0:0.000}", JuJingz - gd.dataPillars[i].pileL);
                }
                for (int j = 0; j < ls.Count; j++)
                {
                    qwkb.Cells[j, i + 1].TextString = ls[j];
                }
            }
            // blockScaleK turns spans in metres into table units; blockScaleDXG scales row heights
            // and the fixed column width.
            double blockScaleK = 1000;
            double blockScaleDXG = block.style.BlockScale;

            if (!DrawControl_IsTableAlign)
            {
                AcadAssist.FormatTable(qwkb, CommonSimbel.tableRowHeight, CommonSimbel.tableRowHeight * 6, blockScaleDXG);
            }
            else
            {
                // Aligned mode sizes each station column to the mean of its two neighbouring
                // spans. For example, spans 30 and 40 give (30+40)*0.5*1000 = 35000. End columns
                // use their one span on both sides. Column 0 reads dataPillars[1], so this branch
                // needs at least two stations.
                AcadAssist.FormatTable(qwkb, CommonSimbel.tableRowHeight, CommonSimbel.tableRowHeight * 6, blockScaleDXG);
                qwkb.Columns[0].Width = CommonSimbel.tableRowHeight * 6 * blockScaleDXG;
                for (int i = 0; i < gd.dataPillars.Count; i++)
                {
                    double lm = (i == 0) ? gd.dataPillars[i + 1].SpanToPre : gd.dataPillars[i].SpanToPre;
                    double rm = (i == gd.dataPillars.Count - 1) ? gd.dataPillars[i].SpanToPre : gd.dataPillars[i + 1].SpanToPre;
                    qwkb.Columns[i + 1].Width = (lm + rm) * 0.5 * blockScaleK;
                }
                //调整表格位置，使得1号墩在左侧偏移一半跨径的地方
                double lm1 = qwkb.Columns[0].Width + qwkb.Columns[1].Width * 0.5;
                // Shifting left by the caption column plus half the first station column puts that
                // column's centre at the original X.
                qwkb.Position = new Point3d(qwkb.Position.X - lm1, qwkb.Position.Y, 0);
            }

            // The new row at index 2 pushes the road-level row and everything after it down by
            // one. Its data cells are merged into a single band, which the lines and captions
            // below are drawn on.
            qwkb.InsertRows(2, CommonSimbel.tableRowHeight, 1);
            qwkb.Cells[2, 0].TextString = "上部结构";
            qwkb.MergeCells(CellRange.Create(qwkb, 2, 1, 2, qwkb.Columns.Count - 1));
            AcadAssist.FormatTableCell(qwkb, 2, 0, blockScaleDXG);
            qwkb.SetRowHeight(2, CommonSimbel.tableRowHeight * blockScaleDXG);

            block.AddEntity(qwkb);

            // Row 0's height is used to find the band, which lies between two and three rows below
            // the table top.
            double rowH = qwkb.RowHeight(0);

            //计算上部结构类型
            double blockWidth1 = qwkb.Position.X + qwkb.Columns[0].Width + qwkb.Columns[1].Width * 0.5;
            // bw steps from the centre of the first station column by one span per station
            // (aligned mode) or one fixed column width. blockWidth1 keeps the last separator, so
            // each caption is centred in its run.
            double bw = qwkb.Position.X + qwkb.Columns[0].Width + qwkb.Columns[1].Width * 0.5;
            for (int i = 1; i < gd.dataPillars.Count; i++)
            {
                // A separator and a caption are drawn only at joint stations. The caption uses
                // that station's beam type, and spans after the last joint get no caption.
                if (gd.dataPillars[i].slot == 1)
                {
                    bw += gd.DrawControl_IsTableAlign ? gd.dataPillars[i].SpanToPre * blockScaleK : CommonSimbel.tableRowHeight * 6 * blockScaleDXG;
                    Point3d p1 = new Point3d(bw, qwkb.Position.Y - rowH * 2, 0);
                    Point3d p2 = new Point3d(bw, qwkb.Position.Y - rowH * 3, 0);
                    block.AddLine(p1, p2, CommonLayer.dimlayer);
                    Point3d textP = new Point3d((blockWidth1 + bw) * 0.5, p1.Y - rowH * 0.5, 0);
                    string beamType = gd.GetBeamTypeString(i);
                    block.AddText(textP, beamType, block.style.RealTextHeigth, CommonLayer.dimlayer, true);
                    blockWidth1 = bw;
                }
                else
                {
                    bw += gd.DrawControl_IsTableAlign ? gd.dataPillars[i].SpanToPre * blockScaleK : CommonSimbel.tableRowHeight * 6 * blockScaleDXG;
                }
            }
        }

        /// <summary>
        /// Copies the elevation settings and clones the station and beam lists, so the block may
        /// change them. realPillar, qt1 and qt4 are assigned directly, not cloned.
        /// </summary>
        public GeneralBlockLM GetGeneralBlockLM()
        {
            GeneralBlockLM blockLM = new GeneralBlockLM();
            blockLM.drawPileL = blockLM_drawPileL;
            blockLM.IsDrawLMHori = blockLM_IsDrawLMHori;
            blockLM.DrawScale = LMDMDrawScale;
            blockLM.DimScale = LMDimScale_MM;
            blockLM.IsDrawScaleWithDim = true;
            if (blockLM.DrawScale == 0.001)
            {
                blockLM.DimDec = 3;
            }
            blockLM.realPillar=this.realPillar;
            blockLM.dataPillars=new List<GenDataPillar>();
            for (int i = 0; i < dataPillars.Count; i++)
            {
                blockLM.dataPillars.Add((GenDataPillar)dataPillars[i].Clone());
            }

            blockLM.dataBeams = new List<GenDataBeam>();
            for (int i = 0; i < dataBeams.Count; i++)
            {
                blockLM.dataBeams.Add((GenDataBeam)dataBeams[i].Clone());
            }
            blockLM.qt1 = qt1;
            blockLM.qt4 = qt4;
            return blockLM;
        }

        /// <summary>
        /// Copies the plan settings, clones the deck and station list, and assigns realPillar, qt1
        /// and qt4 directly.
        /// </summary>
        public GeneralBlockPM GetGeneralBlockPM()
        {
            GeneralBlockPM blockPM = new GeneralBlockPM();
            blockPM.offsetText = blockPM_offsetText;
            blockPM.dimOffset = blockPM_dimOffset;

            blockPM.IsDimSpanLenText = blockPM_IsDimSpanLenText;

            blockPM.IsUserPillarBlock = blockPM_IsUserPillarBlock;
            blockPM.IsDimPillarName = blockPM_IsDimPillarName;
            blockPM.IsPillaRotate = blockPM_IsPillaRotate;
            blockPM.IsDimLeft = blockPM_IsDimLeft;
            blockPM.IsDimFront = blockPM_IsDimFront;
            blockPM.IsPillaSide = blockPM_IsPillaSide;
            blockPM.IsDimMile = blockPM_IsDimMile;
            blockPM.isDrawDeckLine = blockPM_isDrawDeckLine;
            blockPM.IsDrawPMGL = blockPM_IsDrawPMGL;
            blockPM.isDrawPillar = blockPM_isDrawPillar;
            blockPM.isCenLineColor = blockPM_isCenLineColor;

            blockPM.DrawScale = LMDMDrawScale;
            blockPM.DimScale = LMDimScale_MM;
            blockPM.IsDrawScaleWithDim = true;
            if (blockPM.DrawScale == 0.001)
            {
                blockPM.DimDec = 3;
            }
            blockPM.deck = (DeckData)this.deck.Clone();
            blockPM.realPillar = this.realPillar;
            blockPM.dataPillars = new List<GenDataPillar>();
            for (int i = 0; i < dataPillars.Count; i++)
            {
                blockPM.dataPillars.Add((GenDataPillar)dataPillars[i].Clone());
            }
            blockPM.qt1 = qt1;
            blockPM.qt4 = qt4;
            return blockPM;
        }

        /// <summary>
        /// Builds one substructure block for each distinct beamArrangName, taken from the first
        /// station after station 0 that uses it. That station supplies the block's name, beam
        /// heights and pier types, and station 0 itself is never used. An abutment station gets a
        /// clone of qt4. It throws if realBeam lacks a name.
        /// </summary>
        public List<GeneralBlockDM> GetGeneralBlockDM()
        {
            List<GeneralBlockDM> ret = new List<GeneralBlockDM>();
            List<string> usedBeamSection = new List<string>();
            for (int pmInex = 1; pmInex < dataPillars.Count; pmInex++)
            {
                if (usedBeamSection.Contains(dataPillars[pmInex].beamArrangName))
                    continue;
                usedBeamSection.Add(dataPillars[pmInex].beamArrangName);
                GeneralBlockDM blockDM = new GeneralBlockDM();
                blockDM.DrawScale = LMDMDrawScale;
                blockDM.DimScale = DMDimScale_MM;
                blockDM.drawPillarColumnH = blockDM_drawPillarColumnH;
                blockDM.drawPillarPileL = blockDM_drawPillarPileL;
                blockDM.drawAbutmentPileL = blockDM_drawAbutmentPileL;
                if (blockDM.DrawScale == 0.001)
                {
                    // Metre drawings set DimLfac to 1000; millimetre drawings keep the block's own
                    // value.
                    blockDM.DimLfac = 1000;
                }
                blockDM.PillarName = dataPillars[pmInex].pillarIndex;




                blockDM.deck = (DeckData)this.deck.Clone();
                blockDM.curBeamArrange = GetBeamArrangeClone(dataPillars[pmInex].beamArrangName);
                if (dataPillars[pmInex].isAbutment)
                {
                    blockDM.isDrawPillar = false;
                    blockDM.curAbutment = (AbutmentData)qt4.Clone();
                }
                else
                {
                    blockDM.isDrawPillar = true;
                    for (int idx = 0; idx < dataPillars[pmInex].pillarTypes.Count; idx++)
                    {
                        // A copy of the pillar type from realPillar is taken, so SetSubH and
                        // OffsetToRoad below change only the block's own instance.
                        PillarData pd = (PillarData)FindPillar(dataPillars[pmInex].pillarTypes[idx]).Clone();
                        // The clone gets this station's near-side and far-side beam heights from
                        // GetBeamH1 and GetBeamH2.
                        pd.SetSubH(GetBeamH1(pmInex), GetBeamH2(pmInex));
                        if (!isAutoUpdata)
                        {
                            pd.OffsetToRoad = dataPillars[pmInex].pillarOffset[idx];
                        }
                        blockDM.pillarEntities.Add(pd);
                    }
                }
                ret.Add(blockDM);
            }
            return ret;
        }

        /// <summary>
        /// Draws the elevation at the frame point, the plan below it, and the substructure to the
        /// right, plus a vertical curve, a station table and a plan curve entity. It needs at least
        /// two stations, because sl[0] and dataPillars[1] are read.
        /// </summary>
        public void DrawPaper(BlockTableRecord btr, Transaction trans, Point3d framePoint)
        {
            List<PaperLayout> plList = new List<PaperLayout>();
            if (dataPillars.Count == 0)
            {
                return;
            }

            double drawScaleMMTo1 = IsDrawMM ? 1.0 : 0.001;
            Point3d p1 = new Point3d(framePoint.X, framePoint.Y, 0);
            // Offsets are paper millimetres times the dimension scale times the unit factor. In a
            // metre drawing at scale 1000, 400*0.001*1000 puts p2 400 units below.
            Point3d p2 = new Point3d(framePoint.X, framePoint.Y - 400 * drawScaleMMTo1 * LMDimScale_MM, 0);
            // The substructure column starts past the longer of the bridge plus a 300 margin and
            // 550. For example, 200 m at scale 1000 in metres gives 200+300 = 500 < 550, so p3 is
            // 550 to the right.
            Point3d p3 = new Point3d(framePoint.X + Math.Max(GetSumL() * 1000 * drawScaleMMTo1 + 300 * LMDimScale_MM * drawScaleMMTo1, 550 * LMDimScale_MM * drawScaleMMTo1), framePoint.Y, 0);

            //绘制立面图
            PaperLayout pl1 = new PaperLayout(LMDimScale_MM * drawScaleMMTo1);
            // The elevation is laid out first, 80 units of space below it, and moved to p1.
            plList.Add(pl1);
            pl1.DownSideSpace = 80;
            GeneralBlockLM blockLM = GetGeneralBlockLM();
            pl1.AddBlock(blockLM);
            pl1.AutoLayoutBlock_OneColumn(false);
            pl1.MovePaperToPoint(p1);
            pl1.AddToCAD(btr, trans);

            DatabaseToAcad blockConvert = new DatabaseToAcad(LMDimScale_MM);
            Point3d roadPoint = new Point3d(p1.X, p1.Y, 0);
            Point3d roadPoint2 = new Point3d(p1.X, p1.Y + 50 * blockConvert.style.BlockScale, 0);
            double mile1 = this.dataPillars[0].pillarMile;
            double mile2 = this.dataPillars[dataPillars.Count - 1].pillarMile;
            // The vertical curve covers only the range from the first station's mile to the last.
            blockConvert.AddSQXCurve(route.roadVCurve, mile1, mile2, roadPoint, roadPoint2);
            blockConvert.AddToAutoCAD(trans, btr);

            DatabaseToAcad blockTable = new DatabaseToAcad(LMDimScale_MM);
            DrawTableLMT(blockTable);
            // The table is built at the origin and moved 50 right and 180 down (scaled). In a
            // metre drawing it is then scaled by 0.001 about that same point, so its insertion
            // stays put.
            Point3d tableMovePoint = new Point3d(p1.X + 50 * drawScaleMMTo1 * LMDimScale_MM, p1.Y - 180 * drawScaleMMTo1 * LMDimScale_MM, 0);
            blockTable.MoveBlock(tableMovePoint.GetAsVector());
            if (!IsDrawMM)
            {
                blockTable.TransformBy(Matrix3d.Scaling(0.001, tableMovePoint));
            }
            blockTable.AddToAutoCAD(trans, btr);

            PaperLayout pl2 = new PaperLayout(LMDimScale_MM * drawScaleMMTo1);
            plList.Add(pl2);
            GeneralBlockPM blockPM2 = GetGeneralBlockPM();
            blockPM2.IsDimMile = true;
            Point3d startP = dataPillars[0].pillarPoint3d;
            Point3d endP = dataPillars[dataPillars.Count - 1].pillarPoint3d;
            // The plan is rotated by the negative of the angle of the first-to-last station chord,
            // measured with AngleOnPlane.
            Vector3d roadDir = startP.GetVectorTo(endP).GetNormal();
            Line xLine = new Line(new Point3d(0, 0, 0), new Point3d(100, 0, 0));
            double roadAngle = roadDir.AngleOnPlane(xLine.GetPlane());
            blockPM2.Rotate = -roadAngle;
            pl2.AddBlock(blockPM2);
            pl2.AutoLayoutBlock_OneColumn(false);
            pl2.MovePaperToPoint(p2);
            pl2.AddToCAD(btr, trans);

            //创建平曲线Block
            RoutePQX rpqx = new RoutePQX();
            // The plan curve's road line is straight and as long as the bridge; its first label
            // sits at half the first span, turned by station 1's rotation.
            rpqx.isDrawCenterBorderLine = DrawControl_IsDeckDrawCenterBord;
            List<double> sl = GetSpan();
            rpqx.firstTextLen = sl[0] * 0.5;
            rpqx.fisrtTextRotate = dataPillars[1].pillarRotate;
            rpqx.roadCurveLen = Math2.sum(sl);
           
            rpqx.dataPmCurve = (Route.PlanCurve)route.dataPmCurve.Clone();
            rpqx.roadCurve = new Line(new Point3d(0, 0, 0), new Point3d(GetSumL(), 0, 0));
            rpqx.deck = (DeckData)deck.Clone();
            rpqx.DrawScale = LMDMDrawScale * 1000;
            rpqx.DimScale = LMDimScale_MM / 1000;
            rpqx.Rotate = -roadAngle;
            Jalrimex.DotNetEntity e3 = new DotNetEntity();
            // The entity takes the first plan block's position, so this must come after pl2 has
            // been laid out and moved.
            e3.Position = pl2.blocks[0].Position;
            e3.SetManagedObject(rpqx);
            btr.AppendEntity(e3);
            trans.AddNewlyCreatedDBObject(e3, true);

            //绘制下部结构
            PaperLayout pl4 = new PaperLayout(DMDimScale_MM * drawScaleMMTo1);
            // Substructure blocks are stacked in one column at p3.
            plList.Add(pl4);
            List<GeneralBlockDM> blkr = GetGeneralBlockDM();
            int i1 = 0;
            for (i1 = 0; i1 < blkr.Count; i1++)
            {
                pl4.AddBlock(blkr[i1]);
            }
            pl4.AutoLayoutBlock_OneColumn(true);
            pl4.MovePaperToPoint(p3);
            pl4.AddToCAD(btr, trans);
        }

        /// <summary>
        /// Plan of pile positions. A plan curve entity (e3) and a plan block (e4) are appended at
        /// the frame point, and a pile position table is drawn below. The layout then moves e4, and
        /// e3 is given e4's position. It needs at least two stations.
        /// </summary>
        public void DrawPilePosition(BlockTableRecord btr, Transaction trans, Point3d framePoint)
        {
            if (dataPillars.Count == 0)
            {
                return;
            }

            Point3d p1 = new Point3d(framePoint.X, framePoint.Y, 0);


            //创建平曲线Block
            RoutePQX rpqx = new RoutePQX();
            rpqx.isDrawCenterBorderLine = true;

            List<double> sl = GetSpan();
            rpqx.firstTextLen = sl[0] * 0.5;
            rpqx.fisrtTextRotate = dataPillars[1].pillarRotate;
            rpqx.roadCurveLen = Math2.sum(sl);
            rpqx.dataPmCurve = (Route.PlanCurve)route.dataPmCurve.Clone();
            // Here the road line runs 3 m past the total length.
            rpqx.roadCurve = new Line(new Point3d(0, 0, 0), new Point3d(GetSumL() + 3, 0, 0));
            rpqx.deck = (DeckData)deck.Clone();

            // Mile marks, deck lines and the plan curve lines are switched off in the block; span
            // length text stays on.
            GeneralBlockPM blockPM = GetGeneralBlockPM();
            blockPM.IsDimMile = false;
            blockPM.isDrawDeckLine = false;
            blockPM.IsDrawPMGL = false;
            blockPM.IsDimSpanLenText = true;

            Point3d startP = dataPillars[0].pillarPoint3d;
            Point3d endP = dataPillars[dataPillars.Count - 1].pillarPoint3d;
            Vector3d roadDir = startP.GetVectorTo(endP).GetNormal();
            Line xLine = new Line(new Point3d(0, 0, 0), new Point3d(GetSumL() + 3, 0, 0));
            double roadAngle = roadDir.AngleOnPlane(xLine.GetPlane());
            blockPM.Rotate = -roadAngle;

            rpqx.DrawScale = LMDMDrawScale * 1000;
            rpqx.DimScale = LMDimScale_MM / 1000;

            DotNetEntity e3 = new DotNetEntity();
            e3.Position = p1;
            e3.SetManagedObject(rpqx);
            btr.AppendEntity(e3);
            trans.AddNewlyCreatedDBObject(e3, true);

            DotNetEntity e4 = new DotNetEntity();
            e4.Position = p1;
            e4.SetManagedObject(blockPM);
            btr.AppendEntity(e4);
            trans.AddNewlyCreatedDBObject(e4, true);

            DatabaseToAcad blockTableDXG = new DatabaseToAcad(LMDimScale_MM);
            blockPM.DrawPilePostion(blockTableDXG);
            // LMDMDrawScale equals DrawPaper's unit factor, so the table offset of 50 right and
            // 200 down scales the same way.
            Point3d blockTableMP = new Point3d(framePoint.X + 50 * LMDimScale_MM * LMDMDrawScale, framePoint.Y - 200 * LMDimScale_MM * LMDMDrawScale, 0);
            blockTableDXG.MoveBlock(blockTableMP.GetAsVector());
            if (!IsDrawMM)
            {
                blockTableDXG.TransformBy(Matrix3d.Scaling(0.001, blockTableMP));
            }
            blockTableDXG.AddToAutoCAD(trans, btr);

            PaperLayout pl5 = new PaperLayout(LMDimScale_MM * LMDMDrawScale);
            pl5.DownSideSpace = 20;
            // e4 is already in the database, so pl5 is never added; it only moves e4, and then e3
            // takes the same position.
            pl5.AddBlock(e4);
            pl5.AutoLayoutBlock_OneColumn(true);
            pl5.MovePaperToPoint(framePoint);
            e3.Position = e4.Position;
        }

        /// <summary>
        /// Inserts one plan block at the first station's own coordinates, with Rotate left at the
        /// block's default; it does nothing for an empty model.
        /// </summary>
        internal void DrawQWT(BlockTableRecord btr, Transaction trans)
        {
            if (dataPillars.Count == 0)
            {
                return;
            }

            GeneralBlockPM blockLM = GetGeneralBlockPM();
            DotNetEntity e1 = new DotNetEntity();
            Point3d insertPoint1 = dataPillars[0].pillarPoint3d;
            e1.Position = insertPoint1;
            e1.SetManagedObject(blockLM);
            btr.AppendEntity(e1);
            trans.AddNewlyCreatedDBObject(e1, true);
        }

        /// <summary>
        /// Collects deck materials for the whole length, then per station an expansion joint at
        /// each joint station and the abutment or pier materials, all from clones.
        /// </summary>
        internal MeterialTable GetMetrialTable()
        {
            GeneralData gd = this;
            List<MeterialItem> retList = new List<MeterialItem>();

            retList.AddRange(deck.GetMeterial(GetSumL()));

            for (int i = 0; i < gd.dataPillars.Count; i++)
            {
                if(gd.dataPillars[i].slot==1)
                {
                    MeterialItem mi = new MeterialItem();
                    mi.BriPartName1 = BridgePartName.fnSubPart;
                    mi.BriPartName2 = BridgePartName.ShenSuofeng;
                    mi.MetrialName = MetrialName.ShenSuofeng;
                    // The joint length is the deck width in metres over the cosine of the station
                    // rotation, in radians. Width 12000 gives 12 at rotation 0 and about 13.856 at
                    // 0.5236 (30 degrees).
                    mi.Amount = deck.DeckSumWidth() * 0.001 / Math.Cos(gd.dataPillars[i].pillarRotate);
                    retList.Add(mi);

                }

                // Throws if the station's beam arrangement name is not among dataBeams.
                gd.FindGenBeam(gd.dataPillars[i].beamArrangName);

                if (gd.dataPillars[i].isAbutment)
                {
                    // Index 0 takes qt1, and any later abutment station takes qt4.
                    AbutmentData cur = (i == 0) ? (AbutmentData)this.qt1.Clone() : (AbutmentData)this.qt4.Clone();
                    retList.AddRange(cur.GetMeterial());
                }
                else
                {
                    List<PillarData> cpl = gd.GetRealPillarsClone(i);
                    for (int j = 0; j < cpl.Count; j++)
                    {
                        retList.AddRange(cpl[j].GetMeterial());
                    }
                }
            }
            MeterialTable ret = new MeterialTable();
            ret.mets.AddRange(retList);
            return ret;
        }
    }
}

/*
 * Each form reads a static field that must be set before the form is constructed, because the base
 * constructor call and the field initializers read it. EntityForm edits that object, and the
 * lambda passed to it (null for none) draws it. RouteForm and SmallBridgeForm add text boxes for
 * values the generic table lacks. SmallBridgeForm's draw button rebuilds the pillar table from the
 * spans before drawing.
 */
namespace GARMERIO
{
    // 各数据对象的窗体: 由数据对象在构造前设置静态字段, 在通用窗体中编辑

    /// <summary>
    /// 桥墩窗体: 上部(盖梁、柱式、花瓶墩)与下部(桩基、承台、扩大基础)的类型及尺寸, 绘制桥墩总图
    /// </summary>
    internal class PillarForm : EntityForm
    {
        internal static PillarData pillar;

        /// <summary>
        /// The draw lambda reads the static field when it runs, so changing pillar after
        /// construction changes what gets drawn.
        /// </summary>
        public PillarForm()
            : base(pillar, () => PillarCommand.DrawPillarMethod(pillar))
        {
        }
    }

    /// <summary>
    /// 桥台窗体
    /// </summary>
    internal class AbutmentForm : EntityForm
    {
        internal static AbutmentData abutment;

        public AbutmentForm()
            : base(abutment, null)
        {
        }
    }

    /// <summary>
    /// 路线窗体: 竖曲线的变坡点写作“桩号,高程,半径”(米), 各点以空格分隔
    /// </summary>
    internal class RouteForm : EntityForm
    {
        internal static Route route;
        /// <summary>
        /// This initializer runs before the base constructor, so route must already be set or it
        /// throws NullReferenceException. A point at X 100, Y 20 with radius 500 is shown as
        /// "100,20,500".
        /// </summary>
        private readonly System.Windows.Forms.TextBox vCurve = new System.Windows.Forms.TextBox { Width = 200,
            Text = string.Join(" ", route.roadVCurve.controlPoint.ConvertAll(p => p.m_X.X + "," + p.m_X.Y + "," + p.m_R)) };

        public RouteForm()
            : base(route, null)
        {
            table.Controls.Add(new System.Windows.Forms.Label { Text = "roadVCurve", AutoSize = true });
            table.Controls.Add(vCurve);
        }

        public override void Apply()
        {
            base.Apply();
            // The vertical curve is cleared and rebuilt from the text on every Apply. An entry
            // with fewer than three numbers throws ArgumentOutOfRangeException after the curve has
            // already been cleared.
            route.roadVCurve.Clear();
            foreach (string point in CalveFen.ParseString.ParaseToString(vCurve.Text))
            {
                // Commas become spaces so the whole entry is parsed as one list of numbers.
                System.Collections.Generic.List<float> xyr = CalveFen.ParseString.ParaseToSingle(point.Replace(',', ' '));
                route.roadVCurve.AddControlPoint(xyr[0], xyr[1], xyr[2]);
            }
        }
    }

    /// <summary>
    /// 桥面布置窗体
    /// </summary>
    internal class DeckForm : EntityForm
    {
        internal static DeckData deck;

        public DeckForm()
            : base(deck, null)
        {
        }
    }

    /// <summary>
    /// 上部结构窗体
    /// </summary>
    internal class BeamForm1 : EntityForm
    {
        internal static GeneralData.GenDataBeam beamData;

        public BeamForm1()
            : base(beamData, null)
        {
        }
    }

    /// <summary>
    /// 总体布置窗体: 绘制总图前先生成各跨的梁布置
    /// </summary>
    internal class HeightWayDataForm : EntityForm
    {
        internal static GeneralData general;

        public HeightWayDataForm()
            : base(general, () => { general.CreateDeckBeamArrange(); HeightWayDataCommand.DrawGeneralDataZongTuMethod(general); })
        {
            AddDrawButton("桥位图", () => HeightWayDataCommand.DrawGeneralDataQWTMethod(general));
            AddDrawButton("桩位图", () => { general.CreateDeckBeamArrange(); HeightWayDataCommand.DrawGeneralDataZWTMethod(general); });
        }
    }

    /// <summary>
    /// 小桥总图窗体: 由跨径生成桥墩表(两端为桥台, 即伸缩缝), 再绘制总图
    /// </summary>
    internal class SmallBridgeForm : EntityForm
    {
        internal static SmallBridgeData sm;
        /// <summary>
        /// Like vCurve in RouteForm, this reads sm before the constructor body runs.
        /// </summary>
        private readonly System.Windows.Forms.TextBox rotate = new System.Windows.Forms.TextBox { Text = sm.RotateAngle.ToString(), Width = 200 };

        public SmallBridgeForm()
            : base(sm, null)
        {
            table.Controls.Add(new System.Windows.Forms.Label { Text = "RotateAngle", AutoSize = true });
            table.Controls.Add(rotate);
            AddDrawButton("绘图", () =>
            {
                CreatePillars(sm);
                sm.RotateAngle = System.Convert.ToDouble(rotate.Text);
                sm.CreateDeckBeamArrange();
                HeightWayDataCommand.DrawGeneralDataZongTuMethod(sm);
            });
        }

        /// <summary>
        /// 按跨径(毫米)生成桥墩表: 全桥中点在midMile(米), 两端为桥台, 中间各墩用同一墩型,
        /// 路面标高取竖曲线; 墩型、桥台型式、上部结构与桩距取自窗体数据
        /// </summary>
        internal static void CreatePillars(SmallBridgeData sm)
        {
            // All three lists are emptied so that index 0 below refers to the B1 beam and P1 pier
            // just added by SetNewSubEntity.
            sm.dataBeams.Clear();
            sm.realPillar.Clear();
            sm.dataPillars.Clear();
            sm.SetNewSubEntity(BaseEntity.SubEntityOp.Add, "B1", "上部结构");
            sm.dataBeams[0].beamType = sm.SubStructType;
            sm.SetNewSubEntity(BaseEntity.SubEntityOp.Add, "P1", "桥墩结构");
            sm.realPillar[0].pillarDownSidetype = sm.PillarDownType;
            sm.realPillar[0].AutoDesignColumn(sm.glPileDist);
            foreach (AbutmentData qt in new[] { sm.qt1, sm.qt4 })
            {
                qt.QtType = sm.AbutmentType;
                qt.SetPileDist(sm.qtPileDist);
            }
            // Spans are in mm and mileage is in m, so the start is the midpoint minus half the
            // total span. For spans 20000 and 20000 with midMile 100, the start is 100 −
            // 40000/2000 = 80, and the rows fall at 80, 100 and 120.
            double mile = sm.midMile - CalveFen.Math2.sum(sm.Span) / 2000;
            // The loop is inclusive, giving one row per span plus one. Only the first and last
            // rows are abutments, with slot 1.
            for (int i = 0; i <= sm.Span.Count; i++)
            {
                GeneralData.GenDataPillar row = new GeneralData.GenDataPillar();
                row.pillarIndex = i.ToString();
                row.SpanToPre = i == 0 ? 0 : sm.Span[i - 1] / 1000;
                mile += row.SpanToPre;
                row.pillarMile = mile;
                row.RoadLevel = sm.route.roadVCurve.GetCoordY(mile);
                row.isAbutment = i == 0 || i == sm.Span.Count;
                row.slot = row.isAbutment ? 1 : 0;
                row.beamArrangName = "B1";
                row.pillarTypes.Add("P1");
                row.pillarOffset.Add(0);
                // Piers are placed along the X axis at their mileage, all facing +X.
                row.pillarPoint = new Autodesk.AutoCAD.Geometry.Point2d(mile, 0);
                row.pillarVector = new Autodesk.AutoCAD.Geometry.Vector2d(1, 0);
                sm.dataPillars.Add(row);
            }
        }
    }
}

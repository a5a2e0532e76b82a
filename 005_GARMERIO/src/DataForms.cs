namespace GARMERIO
{
    // 各数据对象的窗体: 由数据对象在构造前设置静态字段, 在通用窗体中编辑

    /// <summary>
    /// 桥墩窗体: 上部(盖梁、柱式、花瓶墩)与下部(桩基、承台、扩大基础)的类型及尺寸, 绘制桥墩总图
    /// </summary>
    internal class PillarForm : EntityForm
    {
        internal static PillarData pillar;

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
    /// 路线窗体
    /// </summary>
    internal class RouteForm : EntityForm
    {
        internal static Route route;

        public RouteForm()
            : base(route, null)
        {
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
        }
    }
}

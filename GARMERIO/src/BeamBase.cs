/*
 * Defines the common shape of a beam cross-section. It keeps a name table tied to the BeamType
 * ordinals, plus virtual dimensions and drawing and volume hooks. In this base class those hooks
 * return 0 or do nothing until a derived beam type overrides them. DownWidth and BeamZX2 are
 * computed from the overridable values, so they follow whatever a subclass supplies.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO
{
    /// <summary>
    /// 连续箱权、T梁等
    /// </summary>
    class BeamBase:BaseBlock
    {

        internal enum BeamLocate
        {
            Left,
            Mid,
            Right
        }
        /// <summary>
        /// Entries must stay in the same order as BeamType, because GetStructString and GetStruct
        /// convert between the two by index. An enum value outside 0 to 5 makes GetStructString
        /// throw IndexOutOfRangeException.
        /// </summary>
        internal static string[] BeamString = new string[] { "上海空心板", "交通空心板", "T梁", "小箱梁", "连续梁", "变高连续梁" };
        internal enum BeamType
        {
            ShangHaiKXB,
            JTKXB,
            TBeam,
            BoxBeam,
            ContinueBeam,
            BGContinueBeam
        }
        internal static string GetStructString(BeamType StructType)
        {
            return BeamString[(int)StructType];
        }
        /// <summary>
        /// Looks up a name by exact match. Unknown text and null both fall back to ShangHaiKXB.
        /// </summary>
        internal static BeamType GetStruct(string strType)
        {
            for (int i = 0; i < BeamString.Length; i++)
            {
                if (strType == BeamString[i])
                    return (BeamType)i;
            }
            return BeamType.ShangHaiKXB;
        }

        internal virtual double TopWidth { get { return 0; } }

        internal virtual void SetTopWidth(double value)
        {

        }

        /// <summary>
        /// The base setters of XuanBiLeft, XuanBiRight and BeamH discard the value, so assigning
        /// them on a type that does not override them has no effect.
        /// </summary>
        internal virtual double XuanBiLeft { get { return 0; }
            set { }
        }

        internal virtual double XuanBiRight { get { return 0; }
            set { }
        }
        /// <summary>
        /// Example: TopWidth 2400 with cantilevers of 600 and 500 gives 1300; with the base
        /// defaults it is 0.
        /// </summary>
        internal double DownWidth { get { return TopWidth - XuanBiLeft - XuanBiRight; } }

        internal virtual double BeamH { get { return 0; }
            set { }
        }

        internal virtual double BeamZX { get { return 0; } }

        internal double BeamZX2 { get { return BeamZX * 0.5; } }

        internal virtual double BeamSideXBW { get { return 0; } }
        /// <summary>
        ///梁板位置 
        /// </summary>
        internal BeamLocate type = BeamLocate.Mid;

        /// <summary>
        /// 梁顶在桥面上的定位点
        /// </summary>
        internal Point3d DeckPoint;

        /// <summary>
        /// 绘制断面, 由各梁型实现
        /// </summary>
        internal virtual void DrawDM(DatabaseToAcad block)
        {
        }

        /// <summary>
        /// 混凝土数量(立方米), 由各梁型实现
        /// </summary>
        internal virtual double GetConcreteAmout()
        {
            return 0;
        }
        public BeamBase()
        { }
    }
}

using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO
{
    /// <summary>
    /// 全局设置
    /// </summary>
    public static class CommonSimbel
    {
        /// <summary>
        /// StyleInit建立的文字样式和标注样式
        /// </summary>
        public static ObjectId textStyleId;
        /// <summary>
        /// These hold ObjectId.Null until StyleInit assigns them.
        /// </summary>
        public static ObjectId dimStyleId;
        public static ObjectId lineTypeCENT;//中心线线型

        /// <summary>
        /// 空心板的板宽(米)
        /// </summary>
        public static double kxbWidth = 0.99;

        public static double tableRowHeight = 8;//表格行高(图纸毫米)
        public static double initPillarDist = 5000;//初始的柱距、桩距
        public static double initTBeamW2 = 750;//T梁边梁的外翼宽
        public static double initBBeamW2 = 1650;//箱梁边梁的外翼宽

        /// <summary>
        /// 图框文件(插件目录下FrameFile文件夹中的DXF)和图框块名, 两者必须不同
        /// </summary>
        public static string FrameFile = "A3Frame.dxf";
        public static string FrameBlock = "A3Frame";

        public static bool IsHaoMi = true;//图中长度以毫米计(否则厘米)
        public static double dimTextHeight = 2.5;//标注文字高(图纸毫米)
        public static double tendenCir = 1;//钢束控制点圆半径(图纸毫米), 0不画
        public static double tendenExt = 700;//钢束一端的张拉工作长度(毫米)
        public static bool isDimSumLen = true;//标注钢束总长

        /// <summary>
        /// 按钢绞线根数选波纹管内径
        /// </summary>
        public static string GetPipeDiameter(int count)
        {
            // The bounds are inclusive: 7 strands give D55, 8 to 12 give D70, 13 to 19 give D90,
            // and 20 or more give D100. Zero or a negative count gives D55.
            return count <= 7 ? "D55" : count <= 12 ? "D70" : count <= 19 ? "D90" : "D100";
        }
    }
}

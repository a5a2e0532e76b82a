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
        public static ObjectId dimStyleId;
    }
}

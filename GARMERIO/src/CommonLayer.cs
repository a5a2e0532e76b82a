namespace GARMERIO
{
    /// <summary>
    /// 图层名称, StyleInit在图中建立这些图层; 可临时改名后再恢复
    /// </summary>
    public static class CommonLayer
    {
        /// <summary>
        /// Not readonly, so a layer can be renamed temporarily. Restore the name afterwards, or
        /// later drawings go on using the changed name.
        /// </summary>
        public static string gz1layer = "GZ1";//结构线1
        public static string gz2layer = "GZ2";//结构线2
        public static string gz3layer = "GZ3";//结构线3
        public static string gz4layer = "GZ4";//结构线4
        public static string cenlayer = "CEN";//中心线
        public static string dimlayer = "DIM";//标注
        public static string gslayer = "GS";//钢束
        public static string txtlayer = "TXT";//文字
        public static string zerolayer = "0";
        public static string gjlayer = "GJ";//钢筋
    }
}

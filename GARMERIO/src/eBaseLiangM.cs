namespace GARMERIO
{
    /// <summary>
    /// 盖梁立面的角点
    /// </summary>
    static class eBaseLiangM
    {
        /// <summary>
        /// 角点序号, 数值即在点表中的下标
        /// </summary>
        internal enum CornerPoint
        {
            L0, L1, L2, L3, L4, L5, L6, L7, L8, L9, L10, L11, L12,
            L13, L14, L15, L16, L17, L18, L19, L20, L21, L22, L23, L24
        }
    }
}

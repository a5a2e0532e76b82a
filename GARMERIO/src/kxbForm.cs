namespace GARMERIO
{
    /// <summary>
    /// 空心板布置图窗体: 编辑空心板块的数据, 从图中选择其曲线, 绘图
    /// </summary>
    internal class kxbForm : EntityForm
    {
        /// <summary>
        /// 构造窗体前由KXBData设置
        /// </summary>
        internal static KXBData kxbData;

        public kxbForm()
            : base(kxbData.kxbBlock, () => KXBCommand.DrawKXBBBTMethod(kxbData.kxbBlock))
        {
            Text = kxbData.GetEntityShowName();
        }
    }
}

using System.Windows.Forms;

namespace GARMERIO
{
    /// <summary>
    /// 空心板布置图-数据
    /// </summary>
    internal class KXBData : BaseEntity
    {
        /// <summary>
        /// 块
        /// </summary>
        internal KXBBlock kxbBlock = new KXBBlock();
        
        /// <summary>
        /// 显示名称
        /// </summary>
        /// <returns></returns>
        public override string GetEntityShowName()
        {
            return "空心板布置图";
        }

        /// <summary>
        /// 显示序号
        /// </summary>
        /// <returns></returns>
        public override int GetEntityShowIndex()
        {
            // Sets the position of this entity among the others when they are listed.
            return 5;
        }

        /// <summary>
        /// 输入窗口
        /// </summary>
        /// <param name="nodeText"></param>
        /// <returns></returns>
        public override Form GetEntityForm(string nodeText)
        {
            // A form is returned only for a node whose text matches the display name exactly; any
            // other node gets null.
            if (nodeText == this.GetEntityShowName())
            {
                // The static field is assigned before the form is constructed, so the new form
                // sees this data instance.
                kxbForm.kxbData = this;
                return new kxbForm();
            }
            return null;
        }
    }
}

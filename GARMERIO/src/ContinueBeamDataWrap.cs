/*
 * Holds a continuous-beam project: its structure data, tendon data and named gear blocks. The
 * constructor links both data parts back to this wrap. The entity tree gets two nodes, and picking
 * one either opens the structure form or starts the tendon method.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace GARMERIO
{
    /// <summary>
    /// 连续梁项目: 结构数据、钢束数据和锚具槽口(齿块)列表, 各部分经cbDataWrap共用它
    /// </summary>
    internal class ContinueBeamDataWrap : BaseEntity
    {
        internal ContinueBeamStruct cbStructData = new ContinueBeamStruct();
        internal ContinueBeamTendon cbTendonData = new ContinueBeamTendon();
        internal List<GearBlockStruct> gearBlocks = new List<GearBlockStruct>();

        internal ContinueBeamDataWrap()
        {
            Name = "连续梁";
            cbStructData.cbDataWrap = this;
            cbTendonData.cbDataWrap = this;
        }

        /// <summary>
        /// 按名称查找槽口, 没有时为null
        /// </summary>
        internal GearBlockStruct FindGearBlock(string name)
        {
            // Matches exact names only. With duplicate names, the first block in list order is
            // returned.
            return gearBlocks.Find(g => g.name == name);
        }

        public override List<string> GetEntityListName()
        {
            return new List<string> { "结构", "钢束" };
        }

        public override Form GetEntityForm(string nodeText)
        {
            if (nodeText == "结构")
                return new ContinueBeamStructForm(cbStructData);
            if (nodeText == "钢束")
                ContinueBeamCommand.InitTendonMethod(cbTendonData);
            return null;
        }
    }
}

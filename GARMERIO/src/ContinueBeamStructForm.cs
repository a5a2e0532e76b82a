/*
 * Extends the generic entity form for ContinueBeamStruct. Clicking the editor beside the zx or
 * NormalSect label rebuilds the plan from the elevation. An extra button applies the edits, closes
 * the form with OK, and draws the section at the stations typed in the text box.
 */
using System.Linq;
using System.Windows.Forms;
using CalveFen;

namespace GARMERIO
{
    /// <summary>
    /// 连续梁结构窗体: 通用窗体编辑立面(zx)、标准断面、平面线(或从图中选择), 绘图;
    /// 立面或断面编辑后按立面重建平面; 按输入的桩号绘制断面
    /// </summary>
    internal class ContinueBeamStructForm : EntityForm
    {
        internal readonly TextBox stations = new TextBox { Width = 160 };

        public ContinueBeamStructForm(ContinueBeamStruct cbData)
            : base(cbData, () => ContinueBeamCommand.DrawStructMethod(cbData))
        {
            Text = "连续梁结构";
            // This assumes each label's editor is the next control in table. The rebuild runs when
            // the editor is clicked, not when its value changes.
            foreach (Label label in table.Controls.OfType<Label>().Where(l => l.Text == "zx" || l.Text == "NormalSect").ToList())
                table.Controls[table.Controls.GetChildIndex(label) + 1].Click += (s, e) => cbData.UpdataPMByZx(true);
            Button sect = new Button { Text = "绘桩号断面", AutoSize = true };
            // Apply runs first, so the section is drawn from the edited data.
            sect.Click += (s, e) => { Apply(); DialogResult = DialogResult.OK; ContinueBeamCommand.DrawStructOneSectMethod(cbData, ParseString.ParaseToDouble(stations.Text)); };
            buttons.Controls.Add(sect);
            buttons.Controls.Add(stations);
        }
    }
}

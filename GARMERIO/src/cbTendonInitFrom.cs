/*
 * Extends the generic field form for the continuous-beam tendon definition in the static
 * cbBeamTendon, which must be set before construction. The base draw button and the section button
 * apply edits and rebuild the tendon blocks with CreateTendon before drawing. The four tendon
 * lists each get a selector with Add and Edit buttons, and a further button adds a user tendon.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalveFen;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace GARMERIO
{
    /// <summary>
    /// 连续梁钢束窗体: 通用窗体编辑比例; 腹板、顶板、底板钢束和平弯的增加与编辑;
    /// 绘图、绘桩号断面前生成钢束图块; 增加用户钢束
    /// </summary>
    internal class cbTendonInitFrom : EntityForm
    {
        /// <summary>
        /// 构造窗体前由InitTendonMethod设置
        /// </summary>
        internal static ContinueBeamTendon cbBeamTendon;
        internal readonly TextBox stations = new TextBox { Width = 160 };

        public cbTendonInitFrom()
            : base(cbBeamTendon, () => { CreateTendon(cbBeamTendon); ContinueBeamCommand.DrawTendonMethod(cbBeamTendon, false); })
        {
            ContinueBeamTendon cb = cbBeamTendon;
            Text = "连续梁钢束";
            AddList("fubanTendon", cb.fubanTendon, () => new TendenMutilLM { tendonData = new TendonControlDataFb() });
            AddList("upsideTendon", cb.upsideTendon, () => new TendenMutilLM { tendonData = new TendonControlDataTD() });
            AddList("downsideTendon", cb.downsideTendon, () => new TendenMutilLM { tendonData = new TendonControlDataTD() });
            AddList("tendonPW", cb.tendonPW, () => new TendonPW());
            Button sect = new Button { Text = "绘桩号断面", AutoSize = true };
            // The stations box is parsed as numbers and passed as the stations to draw, after the
            // edits are applied and the tendons rebuilt.
            sect.Click += (s, e) => { Apply(); DialogResult = DialogResult.OK; CreateTendon(cb); ContinueBeamCommand.DrawTendonOneSectMethod(cb, ParseString.ParaseToDouble(stations.Text)); };
            Button user = new Button { Text = "增加用户钢束", AutoSize = true };
            // This button applies the edits but does not run CreateTendon.
            user.Click += (s, e) => { Apply(); DialogResult = DialogResult.OK; ContinueBeamCommand.AddTendonMethod(cb); };
            buttons.Controls.Add(user);
            buttons.Controls.Add(sect);
            buttons.Controls.Add(stations);
        }

        /// <summary>
        /// 列表字段: 选一项编辑, 或增加一项并编辑
        /// </summary>
        private void AddList<T>(string name, List<T> list, Func<T> create)
        {
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
            for (int i = 0; i < list.Count; i++)
                combo.Items.Add(i + 1);
            Button add = new Button { Text = "增加", AutoSize = true };
            // The new item gets the next number and is selected before its editor opens, so Edit
            // reopens the same item.
            add.Click += (s, e) => { list.Add(create()); combo.SelectedIndex = combo.Items.Add(list.Count); AcadApp.ShowModalDialog(new EntityForm(list[list.Count - 1], null)); };
            Button edit = new Button { Text = "编辑...", AutoSize = true };
            edit.Click += (s, e) => { if (combo.SelectedIndex >= 0) AcadApp.ShowModalDialog(new EntityForm(list[combo.SelectedIndex], null)); };
            FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true };
            panel.Controls.AddRange(new Control[] { combo, add, edit });
            table.Controls.Add(new Label { Text = name, AutoSize = true });
            table.Controls.Add(panel);
        }

        /// <summary>
        /// 由钢束定义生成腹板、顶底板立面, 平面和断面图块
        /// </summary>
        internal static void CreateTendon(ContinueBeamTendon cb)
        {
            cb.CreateTendonLM_Fb();
            cb.CreateTendonLM_Td();
            cb.CreateTendonPM();
            cb.CreateTendonDM();
        }
    }
}

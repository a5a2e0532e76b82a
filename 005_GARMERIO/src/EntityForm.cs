using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CalveFen;

namespace GARMERIO
{
    /// <summary>
    /// 通用的数据窗体: 列出对象的数值、文字和开关字段供编辑, “绘图”按钮应用修改后调用绘图方法
    /// </summary>
    public class EntityForm : Form
    {
        protected readonly object target;
        private readonly Action draw;
        private readonly Dictionary<FieldInfo, Control> editors = new Dictionary<FieldInfo, Control>();
        protected readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        protected readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };

        public EntityForm(object target, Action draw)
        {
            this.target = target;
            this.draw = draw;
            Text = target is BaseEntity ent ? ent.GetEntityShowName() : target.GetType().Name;
            Width = 420;
            Height = 600;
            for (Type t = target.GetType(); t != typeof(object) && t != typeof(BaseEntity); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    Control c = NewEditor(f, f.GetValue(target));
                    if (c == null || f.Name.Contains("<"))
                        continue;
                    editors[f] = c;
                    table.Controls.Add(new Label { Text = f.Name, AutoSize = true });
                    table.Controls.Add(c);
                }
            }
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
            ok.Click += (s, e) => Apply();
            buttons.Controls.Add(ok);
            if (draw != null)
            {
                Button btnDraw = new Button { Text = "绘图" };
                btnDraw.Click += (s, e) => { Apply(); DialogResult = DialogResult.OK; draw(); };
                buttons.Controls.Add(btnDraw);
            }
            Controls.Add(table);
            Controls.Add(buttons);
        }

        private static Control NewEditor(FieldInfo f, object value)
        {
            if (f.FieldType == typeof(bool))
                return new CheckBox { Checked = (bool)value };
            if (f.FieldType == typeof(double) || f.FieldType == typeof(float) || f.FieldType == typeof(int) || f.FieldType == typeof(string))
                return new TextBox { Text = Convert.ToString(value), Width = 200 };
            if (f.FieldType == typeof(List<double>))
                return new TextBox { Text = ParseString.CombineToString((List<double>)value), Width = 200 };
            return null;
        }

        /// <summary>
        /// 把窗体中的值写回对象
        /// </summary>
        public void Apply()
        {
            foreach (var pair in editors)
            {
                FieldInfo f = pair.Key;
                if (pair.Value is CheckBox cb)
                    f.SetValue(target, cb.Checked);
                else if (f.FieldType == typeof(List<double>))
                    f.SetValue(target, ParseString.ParaseToDouble(pair.Value.Text));
                else
                    f.SetValue(target, Convert.ChangeType(pair.Value.Text, f.FieldType));
            }
        }
    }
}

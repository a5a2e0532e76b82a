/*
 * Builds a generic editing dialog from the fields of any object by reflection. The constructor
 * walks the target's type chain, stopping at object or BaseEntity. For each instance field it
 * makes a text box, check box or enum drop-down (NewEditor), or else a button (NewButton). The
 * button picks curves from the drawing, opens a ListForm grid, or opens a nested EntityForm. Apply
 * writes every non-button editor back into its field, and the OK and draw buttons call it first.
 * ListForm edits a list of objects as rows of text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using CalveFen;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace GARMERIO
{
    /// <summary>
    /// 通用的数据窗体: 列出对象的数值、文字和开关字段供编辑, 曲线字段从图中选择, 下级对象另开窗体编辑;
    /// “绘图”按钮应用修改后调用绘图方法
    /// </summary>
    public class EntityForm : Form
    {
        /// <summary>
        /// The fields of this object are edited in place: the buttons write to it when clicked, and
        /// Apply writes the other editors.
        /// </summary>
        protected readonly object target;
        private readonly Action draw;
        /// <summary>
        /// Keyed by field in the order rows were added; Apply walks it and skips the buttons.
        /// </summary>
        private readonly Dictionary<FieldInfo, Control> editors = new Dictionary<FieldInfo, Control>();
        /// <summary>
        /// There are two columns, so each field adds its label and then its editor, filling one
        /// row.
        /// </summary>
        protected readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        protected readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };

        public EntityForm(object target, Action draw)
        {
            this.target = target;
            this.draw = draw;
            Text = target is BaseEntity ent ? ent.GetEntityShowName() : target.GetType().Name;
            Width = 420;
            Height = 600;
            // The loop walks from the target's own type up the base chain, so fields of BaseEntity
            // and its bases get no row. DeclaredOnly keeps an inherited field from being listed
            // again for each subclass.
            for (Type t = target.GetType(); t != typeof(object) && t != typeof(BaseEntity); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // A field whose type fits neither NewEditor nor NewButton gets null and no
                    // row.
                    Control c = NewEditor(f, f.GetValue(target)) ?? NewButton(f);
                    // Field names containing '<' belong to auto-implemented properties in C#, so
                    // those properties are not listed.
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
            // Nested forms pass null for draw, so they get no draw button.
            if (draw != null)
                AddDrawButton("绘图", draw);
            Controls.Add(table);
            Controls.Add(buttons);
        }

        /// <summary>
        /// 绘图按钮: 应用修改后调用绘图方法
        /// </summary>
        protected void AddDrawButton(string text, Action draw)
        {
            Button btnDraw = new Button { Text = text };
            // The order matters. Apply writes the edits before draw reads the target, and setting
            // DialogResult closes the dialog once the handler returns.
            btnDraw.Click += (s, e) => { Apply(); DialogResult = DialogResult.OK; draw(); };
            buttons.Controls.Add(btnDraw);
        }

        private static Control NewEditor(FieldInfo f, object value)
        {
            if (f.FieldType == typeof(bool))
                return new CheckBox { Checked = (bool)value };
            if (f.FieldType.IsEnum)
            {
                ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
                // The items are the enum's names, so Apply can turn the chosen text back with
                // Enum.Parse.
                combo.Items.AddRange(Enum.GetNames(f.FieldType));
                combo.SelectedItem = value.ToString();
                return combo;
            }
            // Numbers and strings are edited as plain text and converted back in Apply through
            // Convert.ChangeType; for example, "2.5" becomes a double.
            if (f.FieldType == typeof(double) || f.FieldType == typeof(float) || f.FieldType == typeof(int) || f.FieldType == typeof(string))
                return new TextBox { Text = Convert.ToString(value), Width = 200 };
            // A whole list of numbers goes into one box through ParseString.CombineToString and is
            // read back with ParseString.ParaseToDouble.
            if (f.FieldType == typeof(List<double>) || f.FieldType == typeof(double[]))
                return new TextBox { Text = ParseString.CombineToString((System.Collections.IEnumerable)value), Width = 200 };
            // A null result sends the field on to NewButton.
            return null;
        }

        /// <summary>
        /// 曲线或曲线列表字段: 按钮从图中选择; 本程序的下级对象: 按钮打开其窗体
        /// </summary>
        private Button NewButton(FieldInfo f)
        {
            Type t = f.FieldType;
            // many is true only for a List<T> whose T is a Curve type. Such fields get a
            // multi-select pick, and a single Curve field gets a single pick.
            bool many = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Curve).IsAssignableFrom(t.GetGenericArguments()[0]);
            if (many || typeof(Curve).IsAssignableFrom(t))
            {
                Button pick = new Button { Text = PickText(f.GetValue(target)), AutoSize = true };
                pick.Click += (s, e) =>
                {
                    // The element type sets the selection filter in PickCurves. The results are
                    // copies, so the picked drawing objects are not changed.
                    List<Curve> curves = PickCurves(f.Name, many ? t.GetGenericArguments()[0] : t, !many);
                    // Cancelling or selecting nothing leaves the field as it was.
                    if (curves.Count == 0)
                        return;
                    if (many)
                    {
                        // A new list of the field's own type replaces the old value instead of
                        // adding to it.
                        System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(t);
                        curves.ForEach(c => list.Add(c));
                        f.SetValue(target, list);
                    }
                    else
                        f.SetValue(target, curves[0]);
                    // The count in the caption follows the field; for example, it shows 3 after
                    // three curves are picked.
                    pick.Text = PickText(f.GetValue(target));
                };
                return pick;
            }
            // Lists whose element type is in this namespace open a ListForm, which clears and
            // refills the list object held by the field.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && t.GetGenericArguments()[0].Namespace == typeof(EntityForm).Namespace)
            {
                Button grid = new Button { Text = "表格...", AutoSize = true };
                grid.Click += (s, e) => AcadApp.ShowModalDialog(new ListForm((System.Collections.IList)f.GetValue(target), t.GetGenericArguments()[0]));
                return grid;
            }
            // A non-null object of a class in this namespace opens its own EntityForm without a
            // draw button. A null value gives no button, so that field gets no row.
            if (t.Namespace == typeof(EntityForm).Namespace && t.IsClass && f.GetValue(target) != null)
            {
                Button edit = new Button { Text = "编辑...", AutoSize = true };
                edit.Click += (s, e) => AcadApp.ShowModalDialog(new EntityForm(f.GetValue(target), null));
                return edit;
            }
            return null;
        }

        private static string PickText(object value)
        {
            // A collection shows its Count, null shows 0 and a single curve shows 1.
            return "选择曲线(" + (value is System.Collections.ICollection c ? c.Count : value == null ? 0 : 1) + ")";
        }

        /// <summary>
        /// 在图中选择type类的曲线(直线、多段线, 或任何直线、多段线、圆弧), 返回其副本; 取消时返回空表
        /// </summary>
        internal static List<Curve> PickCurves(string message, Type type, bool single)
        {
            var doc = AcadApp.DocumentManager.MdiActiveDocument;
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = "选择" + message;
            opts.SingleOnly = single;
            // Maps the type to DXF entity names for the filter: Line gives LINE, Polyline gives
            // LWPOLYLINE, and any other type gives lines, lightweight polylines and arcs.
            string names = type == typeof(Line) ? "LINE" : type == typeof(Polyline) ? "LWPOLYLINE" : "LINE,LWPOLYLINE,ARC";
            // A DxfCode.Start filter matches entity type names, and a comma-separated value
            // matches any of the names listed.
            PromptSelectionResult res = doc.Editor.GetSelection(opts, new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, names) }));
            List<Curve> curves = new List<Curve>();
            // A cancelled or failed prompt returns the empty list, which the pick handler treats
            // as no change.
            if (res.Status != PromptStatus.OK)
                return curves;
            // The transaction only reads and is never committed. Clone gives copies that are not
            // in the drawing, so they stay usable after it ends.
            using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in res.Value.GetObjectIds())
                    curves.Add((Curve)trans.GetObject(id, OpenMode.ForRead).Clone());
            }
            return curves;
        }

        /// <summary>
        /// 把窗体中的值写回对象
        /// </summary>
        public virtual void Apply()
        {
            foreach (var pair in editors)
            {
                FieldInfo f = pair.Key;
                // Button fields were already written when clicked.
                if (pair.Value is Button)
                    continue;
                // Each branch matches the control type made in NewEditor. Text that cannot
                // convert, such as "abc" for a double, throws and stops the fields after it.
                if (pair.Value is CheckBox cb)
                    f.SetValue(target, cb.Checked);
                else if (f.FieldType.IsEnum)
                    f.SetValue(target, Enum.Parse(f.FieldType, pair.Value.Text));
                else if (f.FieldType == typeof(List<double>))
                    f.SetValue(target, ParseString.ParaseToDouble(pair.Value.Text));
                else if (f.FieldType == typeof(double[]))
                    f.SetValue(target, ParseString.ParaseToDouble(pair.Value.Text).ToArray());
                else
                    f.SetValue(target, Convert.ChangeType(pair.Value.Text, f.FieldType));
            }
        }
    }

    /// <summary>
    /// 表格窗体: 列表的每项一行, 每个可编辑字段一列; 列表用空格分隔, 点和向量写作x,y
    /// </summary>
    internal class ListForm : Form
    {
        internal readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill };
        /// <summary>
        /// The fields shown as columns, in column order; the save handler pairs cell i with
        /// fields[i].
        /// </summary>
        private readonly List<FieldInfo> fields = new List<FieldInfo>();

        public ListForm(System.Collections.IList list, Type itemType)
        {
            Text = itemType.Name;
            Width = 800;
            Height = 400;
            // Without DeclaredOnly, fields inherited from base classes are included too, except
            // those that are private to a base class.
            foreach (FieldInfo f in itemType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                // Keeps only field types that ToText can show, probing it with a default value, or
                // null for reference types. For example, a Point3d field returns null and gets no
                // column.
                if (ToText(f.FieldType, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null) == null && f.FieldType != typeof(string))
                    continue;
                fields.Add(f);
                grid.Columns.Add(f.Name, f.Name);
            }
            foreach (object item in list)
                grid.Rows.Add(fields.ConvertAll(f => (object)ToText(f.FieldType, f.GetValue(item))).ToArray());
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            ok.Click += (s, e) =>
            {
                List<object> items = new List<object>();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // Skips the grid's blank row for new entries.
                    if (row.IsNewRow)
                        continue;
                    // A row within the old list length reuses the object at that index. Extra rows
                    // create new items through the type's parameterless constructor, which may be
                    // non-public.
                    object item = row.Index < list.Count ? list[row.Index] : Activator.CreateInstance(itemType, true);
                    // Each column is written back. If a cell fails to convert, the handler throws
                    // before the list is cleared, though objects from earlier rows are already
                    // changed.
                    for (int i = 0; i < fields.Count; i++)
                        fields[i].SetValue(item, FromText(fields[i].FieldType, Convert.ToString(row.Cells[i].Value)));
                    items.Add(item);
                }
                // Clearing and refilling keeps the same list object that the owning object's field
                // refers to.
                list.Clear();
                items.ForEach(item => list.Add(item));
            };
            Controls.Add(grid);
            Controls.Add(ok);
        }

        private static string ToText(Type t, object value)
        {
            // Simple values go through Convert.ToString, which turns a null into an empty string.
            if (t == typeof(double) || t == typeof(int) || t == typeof(bool) || t == typeof(string))
                return Convert.ToString(value);
            if (t == typeof(List<string>) || t == typeof(List<double>))
                return value == null ? "" : ParseString.CombineToString((System.Collections.IEnumerable)value);
            // Points and vectors are written as "x,y"; for example, (3, 4) becomes "3,4".
            if (value is Autodesk.AutoCAD.Geometry.Point2d p)
                return p.X + "," + p.Y;
            if (value is Autodesk.AutoCAD.Geometry.Vector2d v)
                return v.X + "," + v.Y;
            return null;
        }

        private static object FromText(Type t, string text)
        {
            if (t == typeof(List<string>))
                return ParseString.ParaseToString(text);
            if (t == typeof(List<double>))
                return ParseString.ParaseToDouble(text);
            if (t == typeof(Autodesk.AutoCAD.Geometry.Point2d) || t == typeof(Autodesk.AutoCAD.Geometry.Vector2d))
            {
                string[] xy = text.Split(',');
                // Point2d and Vector2d both have an (x, y) constructor, so "3,4" builds either
                // one. Text without a comma fails at xy[1].
                return Activator.CreateInstance(t, Convert.ToDouble(xy[0]), Convert.ToDouble(xy[1]));
            }
            // The remaining types shown (double, int, bool and string) convert through
            // Convert.ChangeType; for example, "True" gives a bool.
            return Convert.ChangeType(text, t);
        }
    }
}

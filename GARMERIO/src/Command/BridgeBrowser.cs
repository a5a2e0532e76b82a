/*
 * Builds the tree browser behind the BridgeBrowser command. The static constructor registers the
 * data objects in entities and their draw actions in draws, and a standalone block in blocks.
 * BrowserForm adds one root per entity, ordered by show index, with its list names and sub-entity
 * type names as children, then one root per block. Opening a node walks up to its root to choose a
 * form. The add, copy and delete buttons call SetNewSubEntity on the root entity and repeat the
 * change in the tree. The form is created once and reused, so tree edits last for the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace GARMERIO.Command
{
    /// <summary>
    /// 程序入口: 浏览器以树列出各数据对象, 节点打开对象的窗体, 子对象可增加、复制、删除
    /// </summary>
    public class BridgeBrowser
    {
        /// <summary>
        /// 数据对象及其绘图方法(没有自己窗体的对象在通用窗体中用它绘图)
        /// </summary>
        internal static readonly List<BaseEntity> entities = new List<BaseEntity>();
        /// <summary>
        /// Keyed by entity or block object. Objects registered with a null action have no key here,
        /// so indexing draws with them would throw KeyNotFoundException.
        /// </summary>
        internal static readonly Dictionary<object, Action> draws = new Dictionary<object, Action>();

        static BridgeBrowser()
        {
            GearBlockData gear = new GearBlockData { Name = "齿块" };
            Add(gear, () => GearBlockCommand.DrawGearBlockMethod(gear));
            CrossBeamData cross = CrossBeamData.GetCrossBeam();
            cross.Name = "横梁";
            Add(cross, () => CrossBeamCommand.DrawCrossBeamMethod(cross));
            // These objects register no draw action, so GetNodeForm has no fallback form for them;
            // their forms come only from GetEntityForm.
            Add(new KXBData(), null);
            Add(new PillarData(), null);
            Add(new GeneralData(), null);
            Add(new SmallBridgeData(), null);
            BeamBoxBlock box = new BeamBoxBlock();
            // blocks is declared further down, but all static field initializers run before the
            // static constructor body, so it already exists here.
            blocks.Add("箱梁T梁布置图", box);
            draws[box] = () => BeamBoxCommand.DrawBeamBoxBBTMethod(box);
            Add(new ContinueBeamDataWrap(), null);
        }

        /// <summary>
        /// 没有数据对象包装的图块, 在通用窗体中编辑和绘图
        /// </summary>
        internal static readonly Dictionary<string, object> blocks = new Dictionary<string, object>();

        private static void Add(BaseEntity entity, Action draw)
        {
            entities.Add(entity);
            if (draw != null)
                draws[entity] = draw;
        }

        /// <summary>
        /// 本次会话的浏览器: 再次打开时仍列出此前增加的子对象
        /// </summary>
        private static BrowserForm browser;

        [CommandMethod("BridgeBrowser")]
        public void ShowBrowser()
        {
            // The form is created on first use and the same instance is shown every time after
            // that.
            AcadApp.ShowModalDialog(browser ?? (browser = new BrowserForm()));
        }

        /// <summary>
        /// 节点的窗体: 对象本身或设置节点由GetEntityForm给出, 子对象由GetSubEntityForm给出;
        /// 对象没有自己的窗体时用通用窗体
        /// </summary>
        internal static Form GetNodeForm(TreeNode node)
        {
            TreeNode root = node;
            // Forms are chosen by the root's Tag. Every child node's Tag is empty, so the walk up
            // is needed.
            while (root.Parent != null)
                root = root.Parent;
            // A root Tag that is not a BaseEntity is a block from blocks. It gets the generic form
            // with the draw action registered for it in the static constructor.
            if (!(root.Tag is BaseEntity ent))
                return new EntityForm(root.Tag, draws[root.Tag]);
            // Level 2 nodes are sub-entities, so their type is the parent node's text. Root and
            // level 1 nodes are looked up by their own text.
            Form form = node.Level == 2 ? ent.GetSubEntityForm(node.Parent.Text, node.Text) : ent.GetEntityForm(node.Text);
            // The generic form is a fallback only for a root node whose entity registered a draw
            // action. Otherwise a null form means Open shows nothing.
            if (form == null && node.Level == 0 && draws.ContainsKey(ent))
                form = new EntityForm(ent, draws[ent]);
            return form;
        }

        internal class BrowserForm : Form
        {
            internal readonly TreeView tree = new TreeView { Dock = DockStyle.Fill };
            internal readonly TextBox nameBox = new TextBox { Width = 120 };

            public BrowserForm()
            {
                Text = "桥梁绘图";
                Width = 360;
                Height = 500;
                foreach (BaseEntity ent in entities.OrderBy(e => e.GetEntityShowIndex()))
                {
                    TreeNode root = tree.Nodes.Add(ent.GetEntityShowName());
                    root.Tag = ent;
                    foreach (string name in ent.GetEntityListName())
                        root.Nodes.Add(name);
                    foreach (string name in ent.GetEntitySubEntName())
                        root.Nodes.Add(name);
                }
                foreach (var block in blocks)
                    tree.Nodes.Add(block.Key).Tag = block.Value;
                tree.NodeMouseDoubleClick += (s, e) => Open(e.Node);
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64 };
                panel.Controls.Add(nameBox);
                AddButton(panel, "打开", () => Open(tree.SelectedNode));
                AddButton(panel, "增加", () => SubEntity(BaseEntity.SubEntityOp.Add));
                AddButton(panel, "复制", () => SubEntity(BaseEntity.SubEntityOp.Copy));
                AddButton(panel, "删除", () => SubEntity(BaseEntity.SubEntityOp.Delete));
                Controls.Add(tree);
                Controls.Add(panel);
            }

            private static void AddButton(Control panel, string text, Action click)
            {
                Button b = new Button { Text = text };
                b.Click += (s, e) => click();
                panel.Controls.Add(b);
            }

            internal void Open(TreeNode node)
            {
                Form form = node == null ? null : GetNodeForm(node);
                if (form != null)
                    AcadApp.ShowModalDialog(form);
            }

            /// <summary>
            /// 增加: 选中子对象类别节点, 名称取输入框; 复制、删除: 选中子对象节点
            /// </summary>
            internal void SubEntity(BaseEntity.SubEntityOp op)
            {
                TreeNode node = tree.SelectedNode;
                // Root nodes are ignored. Operations act only inside an entity's subtree.
                if (node == null || node.Level == 0)
                    return;
                // Add needs a sub-entity type node selected. Copy and Delete need a sub-entity
                // selected, so the type node is its parent.
                TreeNode typeNode = op == BaseEntity.SubEntityOp.Add ? node : node.Parent;
                // This rejects list-name children and anything that is not at level 1. For
                // example, Copy on a level 1 node yields a root as typeNode and stops here.
                if (typeNode.Level != 1 || !((BaseEntity)typeNode.Parent.Tag).GetEntitySubEntName().Contains(typeNode.Text))
                    return;
                // For Add, an empty name still reaches SetNewSubEntity, but no tree node is added
                // below.
                string name = op == BaseEntity.SubEntityOp.Add ? nameBox.Text : node.Text;
                ((BaseEntity)typeNode.Parent.Tag).SetNewSubEntity(op, name, typeNode.Text);
                if (op == BaseEntity.SubEntityOp.Delete)
                    node.Remove();
                else if (!string.IsNullOrEmpty(name))
                    typeNode.Nodes.Add(name);
            }
        }
    }
}

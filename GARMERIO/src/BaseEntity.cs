/*
 * Base class for the editable data objects shown in the browser tree. Each virtual hook returns an
 * empty list, null or does nothing unless a subclass overrides it, so a plain entity shows its
 * Name, has no setting nodes or sub-entities and opens no form. Clone is a memberwise copy, so
 * reference fields stay shared between the original and the copy.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace GARMERIO
{
    /// <summary>
    /// 可编辑数据对象的基类: 在浏览器的树中显示, 节点打开其窗体, 子对象可增加、复制、删除
    /// </summary>
    public abstract class BaseEntity
    {
        public enum SubEntityOp { Add, Copy, Delete }

        public string Name { get; set; }

        public virtual string GetEntityShowName()
        {
            return Name;
        }

        /// <summary>
        /// Defaults to 0 for every entity that does not override it.
        /// </summary>
        public virtual int GetEntityShowIndex()
        {
            return 0;
        }

        /// <summary>
        /// 对象下各设置节点的名称
        /// </summary>
        public virtual List<string> GetEntityListName()
        {
            return new List<string>();
        }

        /// <summary>
        /// 子对象的类别名称
        /// </summary>
        public virtual List<string> GetEntitySubEntName()
        {
            return new List<string>();
        }

        public virtual void SetNewSubEntity(SubEntityOp Op, string entName, string entType)
        {
        }

        /// <summary>
        /// 节点的编辑窗体, 没有时为null
        /// </summary>
        public virtual Form GetEntityForm(string nodeText)
        {
            return null;
        }

        public virtual Form GetSubEntityForm(string nodeText, string entName)
        {
            return null;
        }

        public object Clone()
        {
            // Shallow: lists and other reference members are shared with the original.
            return this.MemberwiseClone();
        }
    }
}

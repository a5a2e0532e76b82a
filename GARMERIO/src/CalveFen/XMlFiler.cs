/*
 * Saves Windows Forms control values to XML and restores them by control name. SaveFile or
 * SaveForm opens a Form element, then ToXMLFiler and the type-dispatching WritePara walk the
 * control tree: leaf overloads write a Para element for each control, and containers only recurse.
 * Because containers add no nesting, every Para of the form is a direct child of that one Form
 * element, and so is every Para from the bool, double, int and list helpers. ReadFile or ReadForm
 * walk the same tree through FromXMLFiler and ReaderPara, and each leaf finds its Para by name
 * among those children. Names must therefore be unique across the whole form, and the first match
 * wins.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.IO;
namespace CalveFen
{
    /// <summary>
    /// Xml文件处理类
    /// </summary>
    public static class XMlFiler 
    {
        #region 方法
        /// <summary>
        /// 读控件信息
        ///</summary>
        ///<param name="xmlElement">控件信息所在的Xml元素</param>
        ///<param name="frm">被读的控件</param>
        /// <return type="void">void</return>
        public static void ReadForm(XmlElement xmlElement,  Control frm)
        {
            // A null control shows a message box instead of throwing, and the element is not read
            // at all.
            if (frm!=null)
	        {
                FromXMLFiler(frm, xmlElement);
	        }
            else
            {
                MessageBox.Show("无法打开文件");
            }
        }
        /// <summary>
        /// 保存界面信息
        /// </summary>
        public static void SaveForm(XmlWriter writer,Control form,string formName)
        {
            // A null form writes nothing, not even an empty Form element, so the caller's writer
            // is left where it was.
            if (form==null)
	        {
                return;
	        }
            // Each form gets its own Form element tagged by formName, so several forms can share
            // one writer; ReadForm then takes one such element.
            writer.WriteStartElement("Form");
            writer.WriteStartAttribute("name");
            writer.WriteString(formName);
            writer.WriteEndAttribute();
            if (form != null)
            {
                ToXMLFiler(form, writer);
            }
            writer.WriteEndElement();
            
        }
        /// <summary>
        /// 读控件信息
        ///</summary>
        ///<param name="filename">被读的控件文件</param>
        ///<param name="frm">被读的控件</param>
        /// <return type="void">void</return>
        public static void ReadFile(string filename, Control frm)
        {
            // FileMode.Open requires the file to exist, and the whole document is loaded before
            // the control is checked.
            FileStream inputStream = File.Open(filename, FileMode.Open);
            XmlDocument document = new XmlDocument();
            // With no resolver, DTDs or external entities referenced by the file are not fetched
            // while it loads.
            document.XmlResolver = null;
            document.Load(inputStream);
            if (frm!=null)
            {
                // The root element is expected to be the Form element written by SaveFile, whose
                // direct children are the Para entries.
                FromXMLFiler(frm, document.DocumentElement);
            }
            else
            {
                MessageBox.Show("无法打开文件");
            }
            inputStream.Close();

        }
        /// <summary>
        /// 写文件
        ///</summary>
        ///<param name="form">待写文件的界面</param>
        ///<param name="filename">存盘文件名称</param>
        ///<param name="fileType">存盘文件类型</param>
        /// <return type="void">void</return>
        public static void SaveFile(Control form, string filename, string fileType)
        {
            // FileMode.Create truncates an existing file or creates a new one.
            FileStream outputStream = File.Open(filename, FileMode.Create);
            XmlTextWriter myWriter = new XmlTextWriter(outputStream, System.Text.Encoding.UTF8);
            myWriter.Formatting = System.Xml.Formatting.Indented;
            // The root Form element carries fileType in an id attribute, unlike SaveForm, which
            // writes a name attribute; the readers check neither.
            myWriter.WriteStartElement("Form");
            myWriter.WriteStartAttribute("id");
            myWriter.WriteString(fileType);
            myWriter.WriteEndAttribute();
            // The closing tag must follow all child Para elements; Close then flushes the buffered
            // output.
            ToXMLFiler(form, myWriter);
            myWriter.WriteEndElement();
            myWriter.Close();
            outputStream.Close();

        }

        /// <summary>
        /// 恢复界面
        /// </summary>
        public static void FromXMLFiler(Control frm, XmlElement element)
        {
            // Only direct children are visited here; the dispatching ReaderPara descends into
            // containers, and for unlisted types it comes back into this method.
            for (int i = 0; i < frm.Controls.Count; i++)
            {
                ReaderPara(element, frm.Controls[i]);
            }
        }
        /// <summary>
        /// 备份界面
        /// </summary>
        public static void ToXMLFiler(Control frm, XmlWriter myWriter)
        {
            // Only direct children are visited here; the dispatching WritePara descends into
            // containers and calls back into this method for unlisted types.
            for (int i = 0; i < frm.Controls.Count; i++)
            {
                WritePara(myWriter, frm.Controls[i]);
            }
        }

        /// <summary>
        /// 报存界面控件的值
        /// </summary>
        public static void WritePara(XmlWriter myWriter, Control control)
        {

            // Dispatch uses the exact runtime type name, so a class derived from TextBox or any
            // other listed control matches no case. Controls of other types write nothing
            // themselves, but their children are visited.
            string ControlType = control.GetType().Name;
            switch (ControlType)
            {
                case "TextBox":
                    // The cast selects the specific overload at compile time; without it, the call
                    // would bind to this same Control overload and recurse forever.
                    WritePara(myWriter, (TextBox)control);
                    break;
                case "ComboBox":
                    WritePara(myWriter, (ComboBox)control);
                    break;
                case "CheckBox":
                    WritePara(myWriter, (CheckBox)control);
                    break;
                case "RadioButton":
                    WritePara(myWriter, (RadioButton)control);
                    break;
                case "GroupBox":
                    WritePara(myWriter, (GroupBox)control);
                    break;
                case "SplitContainer":
                    WritePara(myWriter, (SplitContainer)control);
                    break;
                case "DataGridView":
                    WritePara(myWriter, (DataGridView)control);
                    break;
                case "TabControl":
                    WritePara(myWriter, (TabControl)control);
                    break;
                case "TabPage":
                    WritePara(myWriter, (TabPage)control);
                    break;
                default:
                    // An unlisted control such as a Panel adds no element, and its children are
                    // written at the current level. For example, a TextBox inside a Panel appears
                    // beside the top-level TextBoxes.
                    ToXMLFiler(control, myWriter);
                    break;
            }
        }
        /// <summary>
        /// 恢复界面成员
        /// </summary>
        public static void ReaderPara(XmlElement element, Control control)
        {
            // This must accept the same type names as WritePara so that each control read back was
            // written the same way; controls inside an unlisted container are visited as well.
            string ControlType = control.GetType().Name;
            switch (ControlType)
            {
                case "TextBox":
                    ReaderPara(element, (TextBox)control);
                    break;
                case "ComboBox":
                    ReaderPara(element, (ComboBox)control);
                    break;
                case "CheckBox":
                    ReaderPara(element, (CheckBox)control);
                    break;
                case "RadioButton":
                    ReaderPara(element, (RadioButton)control);
                    break;
                case "GroupBox":
                    ReaderPara(element, (GroupBox)control);
                    break;
                case "SplitContainer":
                    ReaderPara(element, (SplitContainer)control);
                    break;
                case "DataGridView":
                    ReaderPara(element, (DataGridView)control);
                    break;
                case "TabControl":
                    ReaderPara(element, (TabControl)control);
                    break;
                case "TabPage":
                    ReaderPara(element, (TabPage)control);
                    break;
                default:
                    // Unlisted controls restore their children from the same element, matching how
                    // ToXMLFiler flattened them.
                    FromXMLFiler(control, element);
                    break;
            }
        }

        /// <summary>
        /// 写字符变量
        /// </summary>
        public static void WritePara(XmlWriter myWriter, String Name, String Value)
        {
            // Produces a Para element with name and value attributes, the same shape the TextBox
            // writer produces, so the string ReaderPara can find either.
            myWriter.WriteStartElement("Para");
            myWriter.WriteStartAttribute("name");
            myWriter.WriteValue(Name);
            myWriter.WriteEndAttribute();
            myWriter.WriteStartAttribute("value");
            myWriter.WriteValue(Value);
            myWriter.WriteEndAttribute();
            myWriter.WriteEndElement();
        }
        /// <summary>
        /// 读取字符串
        /// </summary>
        public static string ReaderPara(XmlElement element,string Name)
        {
            // Only direct children are scanned, in document order, so a duplicated name returns
            // the first entry's value.
            XmlNodeList nodes = element.ChildNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                // The comparison is ordinal and case-sensitive, so a control renamed only in
                // letter case no longer matches its saved entry.
                if (nodes[i].Attributes["name"].Value == Name)
                {
                    return nodes[i].Attributes["value"].Value;
                }
            }
            // An empty string means "not found": the control readers then leave the control
            // untouched and the ref readers leave their value.
            return "";
        }


        #region 写控件的参数
        /// <summary>
        /// Stores Text verbatim. Because the reader skips empty values, a TextBox saved empty keeps
        /// its current text on restore.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, TextBox control)
        {
            myWriter.WriteStartElement("Para");
            myWriter.WriteStartAttribute("name");
            myWriter.WriteValue(control.Name);
            myWriter.WriteEndAttribute();
            myWriter.WriteStartAttribute("value");
            myWriter.WriteValue(control.Text);
            myWriter.WriteEndAttribute();
            myWriter.WriteEndElement();
        }
        /// <summary>
        /// Stores the selected index, not the text, and writes -1 when nothing is selected. The
        /// restore sets SelectedIndex again, so the items must already be loaded in the same order;
        /// for example, "2" selects the third item.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, ComboBox control)
        {
            myWriter.WriteStartElement("Para");
            myWriter.WriteStartAttribute("name");
            myWriter.WriteValue(control.Name);
            myWriter.WriteEndAttribute();
            myWriter.WriteStartAttribute("value");
            myWriter.WriteValue(control.SelectedIndex);
            myWriter.WriteEndAttribute();
            myWriter.WriteEndElement();
        }
        /// <summary>
        /// Checked.ToString() writes "True" or "False", which Convert.ToBoolean reads back.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, CheckBox control)
        {
            myWriter.WriteStartElement("Para");
            myWriter.WriteStartAttribute("name");
            myWriter.WriteValue(control.Name);
            myWriter.WriteEndAttribute();
            myWriter.WriteStartAttribute("value");
            myWriter.WriteValue(control.Checked.ToString());
            myWriter.WriteEndAttribute();
            myWriter.WriteEndElement();
        }
        /// <summary>
        /// Stored exactly like a CheckBox, as "True" or "False" under the control's Name.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, RadioButton control)
        {
            myWriter.WriteStartElement("Para");
            myWriter.WriteStartAttribute("name");
            myWriter.WriteValue(control.Name);
            myWriter.WriteEndAttribute();
            myWriter.WriteStartAttribute("value");
            myWriter.WriteValue(control.Checked.ToString());
            myWriter.WriteEndAttribute();
            myWriter.WriteEndElement();
        }
        /// <summary>
        /// A GroupBox writes no element of its own; its children's entries go to the same level as
        /// the box itself.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, GroupBox control)
        {
            foreach (Control c in control.Controls)
            {
                WritePara(myWriter, c);
            }
        }
        /// <summary>
        /// A TabControl's Controls are its TabPages, which dispatch to the TabPage overload, so
        /// controls on tabs not currently shown are saved as well.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, TabControl control)
        {
            foreach (Control c in control.Controls)
            {
                WritePara(myWriter, c);
            }
        }
        public static void WritePara(XmlWriter myWriter, TabPage control)
        {
            foreach (Control c in control.Controls)
            {
                WritePara(myWriter, c);
            }
        }
        /// <summary>
        /// The two panels are walked directly, Panel1 first, so controls on both sides land in the
        /// same flat list.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, SplitContainer control)
        {

            foreach (Control c in control.Panel1.Controls)
            {
                WritePara(myWriter, c);
            }
            foreach (Control c in control.Panel2.Controls)
            {
                WritePara(myWriter, c);
            }
        }
        #endregion
        #region 读控件的成员
        public static void ReaderPara(XmlElement element, TextBox control)
        {
            // Lookup is by the control's Name. An empty string, whether from a missing entry or a
            // saved empty value, leaves the control as it is.
            string value = ReaderPara(element, control.Name);
            if (value != "")
            {
                control.Text=value;
            }

        }
        public static void ReaderPara(XmlElement element, ComboBox control)
        {
            string value = ReaderPara(element, control.Name);
            if (value != "")
            {
                // int.Parse throws on non-numeric text, and SelectedIndex throws when the saved
                // index is not below the current item count.
                control.SelectedIndex = int.Parse(value);
            }
        }
        public static void ReaderPara(XmlElement element, CheckBox control)
        {
            string value = ReaderPara(element, control.Name);
            if (value != "")
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                // FormatException on other text.
                control.Checked = Convert.ToBoolean(value);
            }
        }
        public static void ReaderPara(XmlElement element, RadioButton control)
        {
            string value = ReaderPara(element, control.Name);
            if (value != "")
            {
                control.Checked = Convert.ToBoolean(value);
            }
        }
        /// <summary>
        /// Children are read from the same element as the group, mirroring the flat layout the
        /// writer produced.
        /// </summary>
        public static void ReaderPara(XmlElement element, GroupBox control)
        {
            foreach (Control c in control.Controls)
            {
                ReaderPara(element, c);
            }
        }
        public static void ReaderPara(XmlElement element, TabControl control)
        {
            foreach (Control c in control.Controls)
            {
                ReaderPara(element, c);
            }
        }
        public static void ReaderPara(XmlElement element, TabPage control)
        {
            foreach (Control c in control.Controls)
            {
                ReaderPara(element, c);
            }
        }
        public static void ReaderPara(XmlElement element, SplitContainer control)
        {
            foreach (Control c in control.Panel1.Controls)
            {
                ReaderPara(element, c);
            }
            foreach (Control c in control.Panel2.Controls)
            {
                ReaderPara(element, c);
            }
        }
        #endregion
        #region 处理表格
        /// <summary>
        /// One Para element holds the grid's name and row count, plus one Cell child for each
        /// non-null cell. For example, 3 rows with only row 0, column 1 set to 5 give RowCount="3"
        /// and a single Cell RowIndex="0" ColumnIndex="1" CellValue="5".
        /// </summary>
        public static void WritePara(XmlWriter myWriter, DataGridView control)
        {
            myWriter.WriteStartElement("Para");
            myWriter.WriteStartAttribute("name");
            myWriter.WriteValue(control.Name);
            myWriter.WriteEndAttribute();
            // The row count lets the reader size the grid before placing cells, and it keeps rows
            // whose cells are all null.
            myWriter.WriteStartAttribute("RowCount");
            myWriter.WriteValue(control.RowCount);
            myWriter.WriteEndAttribute();
            for (int i = 0; i < control.RowCount; i++)
            {
                for (int j = 0; j < control.ColumnCount; j++)
                {
                    // Null cells are skipped, so on restore those cells keep whatever value the
                    // resized grid gives them.
                    if (control.Rows[i].Cells[j].Value!=null)
                    {
                        myWriter.WriteStartElement("Cell");
                        myWriter.WriteStartAttribute("RowIndex");
                        myWriter.WriteValue(i);
                        myWriter.WriteEndAttribute();

                        myWriter.WriteStartAttribute("ColumnIndex");
                        myWriter.WriteValue(j);
                        myWriter.WriteEndAttribute();

                        myWriter.WriteStartAttribute("CellValue");
                        // Values are stored as their ToString() text and come back as strings,
                        // whatever type the column held.
                        myWriter.WriteValue(control.Rows[i].Cells[j].Value.ToString());
                        myWriter.WriteEndAttribute();
                        myWriter.WriteEndElement();
                    }
                }
            }
            // Closes the grid's Para element, after all of its Cell children.
            myWriter.WriteEndElement();
        }
        public static void ReaderPara(XmlElement element,DataGridView control)
        {
            XmlNodeList nodes = element.ChildNodes;
            XmlElement DataGridViewElement = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                
                // This is the same first-match search by name as the string lookup, but it keeps
                // the element so its Cell children can be read.
                if (nodes[i].Attributes["name"].Value == control.Name)
                {
                    DataGridViewElement = (XmlElement)nodes[i];
                    break;
                }
            }
            if (DataGridViewElement!=null)
            {   
                int RowCount = int.Parse(DataGridViewElement.GetAttribute("RowCount"));
                // A saved count of zero clears all rows and returns early without setting
                // RowCount.
                if (RowCount==0)
                {
                    control.Rows.Clear();
                    return ;
                }
                // Setting RowCount adds or removes rows to reach the saved count before any cell
                // is filled. Column count is not restored, so the columns must already exist.
                control.RowCount = RowCount;
                XmlNodeList RowList=DataGridViewElement.ChildNodes;
                for (int i = 0; i < RowList.Count; i++)
                {
                    XmlElement CellElement=(XmlElement)RowList[i];
                    int RowIndex = int.Parse(CellElement.GetAttribute("RowIndex"));
                    int ColumnIndex = int.Parse(CellElement.GetAttribute("ColumnIndex"));
                    string CellValue = CellElement.GetAttribute("CellValue");
                    // Cells outside the current grid are skipped rather than throwing; for
                    // example, a saved column 4 is ignored when the grid has only 3 columns.
                    if (RowIndex < control.RowCount && ColumnIndex < control.ColumnCount)
                    {
                        control.Rows[RowIndex].Cells[ColumnIndex].Value=CellValue;
                    }
                }
            }
        }
        #endregion
        #region 泛型
        /// <summary>
        /// These helpers save plain values under a name the caller chooses, into the same element
        /// as the control entries, so those names must not clash with control names.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, bool value, string Name)
        {
            WritePara(myWriter, Name, value.ToString());
        }
        public static void WritePara(XmlWriter myWriter, double value, string Name)
        {
            // The invariant culture fixes the decimal point: 1.5 is written "1.5" even under a
            // culture that uses a comma, and the double reader parses it the same way.
            WritePara(myWriter, Name, value.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Ints and bools are formatted with the current culture, matching the Convert calls in
        /// their readers.
        /// </summary>
        public static void WritePara(XmlWriter myWriter, int Value, string Name)
        {
            WritePara(myWriter, Name, Value.ToString());
        }
        /// <summary>
        /// Writes a Para element with name and Count, then one Item per element with Index and
        /// Value. For example, {3, 7} under "L" gives Count="2" and the items (0,"3") and (1,"7").
        /// </summary>
        public static void WritePara<T>(XmlWriter myWriter, List<T> value, string Name)
        {
            myWriter.WriteStartElement("Para");
            myWriter.WriteStartAttribute("name");
            myWriter.WriteValue(Name);
            myWriter.WriteEndAttribute();
            myWriter.WriteStartAttribute("Count");
            myWriter.WriteValue(value.Count);
            myWriter.WriteEndAttribute();
            for (int i = 0; i < value.Count; i++)
            {
                myWriter.WriteStartElement("Item");
                myWriter.WriteStartAttribute("Index");
                myWriter.WriteValue(i);
                myWriter.WriteEndAttribute();
                myWriter.WriteStartAttribute("Value");
                // Items are written in the invariant culture, and readers only exist for double
                // and int lists.
                myWriter.WriteValue(Convert.ToString(value[i], CultureInfo.InvariantCulture));
                myWriter.WriteEndAttribute();
                myWriter.WriteEndElement();
            }
            myWriter.WriteEndElement();
        }
        /// <summary>
        /// Reads back what the bool WritePara wrote, "True" or "False", through the string lookup
        /// by name.
        /// </summary>
        public static void ReaderPara(XmlElement element, ref bool value, string Name)
        {
            string vStr = ReaderPara(element, Name);
          
            // A missing entry gives an empty string, and then value keeps what it held.
            if (vStr != "")
                value = Convert.ToBoolean(vStr);
        }
        /// <summary>
        /// Parsing with the invariant culture matches the writer, so "1.5" reads as one and a half
        /// whatever the current culture is.
        /// </summary>
        public static void ReaderPara(XmlElement element, ref double value, string Name)
        {
            string vStr = ReaderPara(element, Name);            
            if (vStr != "")
                value = Convert.ToDouble(vStr, CultureInfo.InvariantCulture);
  
        }
        /// <summary>
        /// Convert.ToInt32 uses the current culture and throws on non-integer text such as "1.5".
        /// </summary>
        public static void ReaderPara(XmlElement element, ref int value, string Name)
        {
            string vStr = ReaderPara(element, Name);
            if (vStr != "")
                value = Convert.ToInt32(vStr);
        }
        public static void ReaderPara(XmlElement element, List<double> value, string Name)
        {
            XmlNodeList nodes = element.ChildNodes;
            XmlElement ListElement = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Attributes["name"].Value == Name)
                {
                    ListElement = (XmlElement)nodes[i];
                    break;
                }
            }
            if (ListElement != null)
            {
                // Count is read from the list's own Para element, and int.Parse throws if the
                // attribute is absent.
                int Count = int.Parse(ListElement.GetAttribute("Count"));
                Array2.Resize(ref value, Count);
                XmlNodeList ItemsList = ListElement.ChildNodes;
                for (int i = 0; i < ItemsList.Count; i++)
                {
                    XmlElement ItemElement = (XmlElement)ItemsList[i];
                    int index = int.Parse(ItemElement.GetAttribute("Index"));
                    string vStr=ItemElement.GetAttribute("Value");
                    // Each item is placed by its position among the Item children. WritePara<T>
                    // writes items in order 0, 1, 2, and so on, so for its files position and
                    // Index agree.
                    value[i] = Convert.ToDouble(vStr, CultureInfo.InvariantCulture);
                }
            }
        }
        /// <summary>
        /// Same lookup and layout as the double list, but values are parsed by Convert.ToInt32 with
        /// the current culture.
        /// </summary>
        public static void ReaderPara(XmlElement element, List<int> value, string Name)
        {
            XmlNodeList nodes = element.ChildNodes;
            XmlElement ListElement = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Attributes["name"].Value == Name)
                {
                    ListElement = (XmlElement)nodes[i];
                    break;
                }
            }
            if (ListElement != null)
            {
                int Count = int.Parse(ListElement.GetAttribute("Count"));
                Array2.Resize(ref value, Count);
                XmlNodeList ItemsList = ListElement.ChildNodes;
                for (int i = 0; i < ItemsList.Count; i++)
                {
                    XmlElement ItemElement = (XmlElement)ItemsList[i];
                    int index = int.Parse(ItemElement.GetAttribute("Index"));
                    string vStr = ItemElement.GetAttribute("Value");
                    value[i] = Convert.ToInt32(vStr);
                }
            }
        }
        #endregion
        #endregion
    }
}

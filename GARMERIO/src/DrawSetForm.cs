/*
 * Shows a modal dialog for the drawing options held in the static GeneralData instance general.
 * The constructor builds the controls through InitializeComponent and then fills them from
 * general. buttonOK_Click checks that all seven numeric boxes parse and only then writes the bound
 * values back. Only that handler writes to general, so closing any other way leaves it unchanged.
 */
namespace GARMERIO
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Modal dialog that copies the shared drawing settings from general into its controls when
    /// constructed. It writes them back only when OK is clicked, so Cancel leaves general
    /// untouched.
    /// </summary>
    internal class DrawSetForm : Form
    {
        private IContainer components;
        /// <summary>
        /// Must be assigned before the form is constructed, because the constructor reads every
        /// setting from it.
        /// </summary>
        internal static GeneralData general;
        private GroupBox groupBox1;
        private CheckBox checkBox101;
        private CheckBox checkBox1;
        private CheckBox checkBox16;
        /// <summary>
        /// textBox7, textBox8, textBox9 and textBox10 map to blockLM_drawPileL, blockPM_offsetText,
        /// blockPM_dimOffset and DrawControl_PMBlockOffsetDown, in that order. They are internal,
        /// so other classes in the assembly can reach them directly.
        /// </summary>
        internal TextBox textBox7;
        private Label label15;
        private CheckBox checkBox104;
        private CheckBox checkBox14;
        private Button button5;
        private Button button4;
        private CheckBox checkBox13;
        private CheckBox checkBox102;
        private CheckBox checkBox8;
        private CheckBox checkBox7;
        internal TextBox textBox9;
        internal TextBox textBox8;
        private Label label16;
        private Label label17;
        private CheckBox checkBox6;
        private CheckBox checkBox4;
        private CheckBox checkBox5;
        private CheckBox checkBox2;
        private CheckBox checkBoxUserBlk;
        private CheckBox checkBox103;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Label label18;
        private Label label13;
        /// <summary>
        /// textBoxScale, textBoxScale2 and textBoxScale3 carry m_lmblockScale, m_dmblockScale and
        /// m_qwtblockScale, in that order, both when loading and when saving.
        /// </summary>
        internal TextBox textBoxScale3;
        private Label label3;
        internal TextBox textBoxScale2;
        private Label label6;
        internal TextBox textBoxScale;
        internal TextBox textBox10;
        private Button buttonOK;
        private Button buttonClose;
        private CheckBox checkBox3;
        private CheckBox checkBox9;

        public DrawSetForm()
        {
            // Must run first so the controls exist. The designer's default check states it sets
            // are then overwritten by the stored settings.
            this.InitializeComponent();
            // This check box is inverted: checked means IsDrawMM is false. buttonOK_Click applies
            // the same inversion when saving.
            this.checkBox101.Checked = !general.IsDrawMM;
            this.textBoxScale.Text = general.m_lmblockScale.ToString();
            this.textBoxScale2.Text = general.m_dmblockScale.ToString();
            this.textBoxScale3.Text = general.m_qwtblockScale.ToString();
            this.textBox7.Text = general.blockLM_drawPileL.ToString();
            this.textBox10.Text = general.DrawControl_PMBlockOffsetDown.ToString();
            this.textBox8.Text = general.blockPM_offsetText.ToString();
            this.textBox9.Text = general.blockPM_dimOffset.ToString();
            this.checkBoxUserBlk.Checked = general.blockPM_IsUserPillarBlock;
            this.checkBox1.Checked = general.IsMilePlus;
            this.checkBox2.Checked = general.blockPM_IsDimPillarName;
            this.checkBox4.Checked = general.blockPM_IsPillaRotate;
            this.checkBox5.Checked = general.blockPM_IsDimLeft;
            this.checkBox6.Checked = general.blockPM_IsDimFront;
            this.checkBox7.Checked = general.blockPM_IsPillaSide;
            this.checkBox8.Checked = general.blockPM_IsDimMile;
            this.checkBox102.Checked = general.blockPM_IsDimSpanLenText;
            this.checkBox103.Checked = general.blockPM_isDrawDeckLine;
            this.checkBox13.Checked = general.blockLM_IsDrawLMHori;
            this.checkBox14.Checked = general.blockPM_IsDrawPMGL;
            this.checkBox104.Checked = general.DrawControl_IsTableAlign;
            this.checkBox16.Checked = general.blockPM_isDrawPillar;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Every number is checked before any setting is written, so text that is not a number
            // keeps the dialog open and leaves general untouched.
            foreach (TextBox box in new TextBox[] { textBoxScale, textBoxScale2, textBoxScale3, textBox7, textBox8, textBox9, textBox10 })
            {
                if (!double.TryParse(box.Text, out _))
                {
                    MessageBox.Show("输入不是数字，请修改。");
                    // buttonOK's own DialogResult is OK, which would close the form after this
                    // handler returns. Resetting the form's DialogResult to None stops that close.
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }
            general.IsDrawMM = !this.checkBox101.Checked;
            general.m_lmblockScale = Convert.ToDouble(this.textBoxScale.Text);
            general.m_dmblockScale = Convert.ToDouble(this.textBoxScale2.Text);
            general.m_qwtblockScale = Convert.ToDouble(this.textBoxScale3.Text);
            general.blockLM_drawPileL = Convert.ToDouble(this.textBox7.Text);
            general.blockPM_offsetText = Convert.ToDouble(this.textBox8.Text);
            general.blockPM_dimOffset = Convert.ToDouble(this.textBox9.Text);
            general.DrawControl_PMBlockOffsetDown = Convert.ToDouble(this.textBox10.Text);
            // The check boxes are written in a different order from the constructor. Each still
            // writes back to the setting it was loaded from, so the order has no effect.
            general.blockPM_IsDimFront = this.checkBox6.Checked;
            general.blockPM_IsUserPillarBlock = this.checkBoxUserBlk.Checked;
            general.blockPM_IsDimLeft = this.checkBox5.Checked;
            general.IsMilePlus = this.checkBox1.Checked;
            general.blockLM_IsDrawLMHori = this.checkBox13.Checked;
            general.blockPM_IsDimPillarName = this.checkBox2.Checked;
            general.blockPM_IsDimMile = this.checkBox8.Checked;
            general.blockPM_IsPillaRotate = this.checkBox4.Checked;
            general.blockPM_IsPillaSide = this.checkBox7.Checked;
            general.blockPM_IsDimSpanLenText = this.checkBox102.Checked;
            general.blockPM_isDrawDeckLine = this.checkBox103.Checked;
            general.blockPM_IsDrawPMGL = this.checkBox14.Checked;
            general.DrawControl_IsTableAlign = this.checkBox104.Checked;
            general.blockPM_isDrawPillar = this.checkBox16.Checked;
        }

        /// <summary>
        /// Releases the designer container only when disposing managed resources, then lets the
        /// base Form dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the form and the three group boxes while children are added and
        /// positioned, then resumed once at the end. This method also wires buttonOK to
        /// buttonOK_Click and gives the two bottom buttons their OK and Cancel dialog results.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.textBox10 = new TextBox();
            this.label18 = new Label();
            this.checkBox101 = new CheckBox();
            this.label13 = new Label();
            this.checkBox1 = new CheckBox();
            this.textBoxScale3 = new TextBox();
            this.textBoxScale = new TextBox();
            this.label3 = new Label();
            this.label6 = new Label();
            this.textBoxScale2 = new TextBox();
            this.checkBox16 = new CheckBox();
            this.textBox7 = new TextBox();
            this.label15 = new Label();
            this.checkBox104 = new CheckBox();
            this.checkBox14 = new CheckBox();
            this.button5 = new Button();
            this.button4 = new Button();
            this.checkBox13 = new CheckBox();
            this.checkBox102 = new CheckBox();
            this.checkBox8 = new CheckBox();
            this.checkBox7 = new CheckBox();
            this.textBox9 = new TextBox();
            this.textBox8 = new TextBox();
            this.label16 = new Label();
            this.label17 = new Label();
            this.checkBox6 = new CheckBox();
            this.checkBox4 = new CheckBox();
            this.checkBox5 = new CheckBox();
            this.checkBox2 = new CheckBox();
            this.checkBoxUserBlk = new CheckBox();
            this.checkBox103 = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.checkBox9 = new CheckBox();
            this.checkBox3 = new CheckBox();
            this.groupBox3 = new GroupBox();
            this.buttonOK = new Button();
            this.buttonClose = new Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            base.SuspendLayout();
            this.groupBox1.Controls.Add(this.textBox10);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.checkBox101);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.textBoxScale3);
            this.groupBox1.Controls.Add(this.textBoxScale);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.textBoxScale2);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(438, 0x4c);
            this.groupBox1.TabIndex = 0x57;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "绘图控制";
            this.textBox10.Location = new Point(0xa9, 15);
            this.textBox10.Name = "textBox10";
            this.textBox10.Size = new Size(0x58, 0x15);
            this.textBox10.TabIndex = 0xdd;
            this.label18.AutoSize = true;
            this.label18.Location = new Point(110, 20);
            this.label18.Name = "label18";
            this.label18.Size = new Size(0x35, 12);
            this.label18.TabIndex = 220;
            this.label18.Text = "平面偏移";
            this.checkBox101.AutoSize = true;
            this.checkBox101.Checked = true;
            this.checkBox101.CheckState = CheckState.Checked;
            this.checkBox101.Location = new Point(9, 20);
            this.checkBox101.Name = "checkBox101";
            this.checkBox101.Size = new Size(0x60, 0x10);
            this.checkBox101.TabIndex = 0x44;
            this.checkBox101.Text = "绘制单位m/mm";
            this.checkBox101.UseVisualStyleBackColor = true;
            this.label13.AutoSize = true;
            this.label13.Location = new Point(0x108, 0x2a);
            this.label13.Name = "label13";
            this.label13.Size = new Size(0x41, 12);
            this.label13.TabIndex = 0xdb;
            this.label13.Text = "桥位图比例";
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = CheckState.Checked;
            this.checkBox1.Location = new Point(9, 40);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(0x48, 0x10);
            this.checkBox1.TabIndex = 0x22;
            this.checkBox1.Text = "桩号增大";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.textBoxScale3.Location = new Point(0x14f, 0x25);
            this.textBoxScale3.Name = "textBoxScale3";
            this.textBoxScale3.Size = new Size(0x58, 0x15);
            this.textBoxScale3.TabIndex = 0xda;
            this.textBoxScale.Location = new Point(0xa9, 0x25);
            this.textBoxScale.Name = "textBoxScale";
            this.textBoxScale.Size = new Size(0x58, 0x15);
            this.textBoxScale.TabIndex = 0xd6;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x114, 0x16);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x35, 12);
            this.label3.TabIndex = 0xd9;
            this.label3.Text = "断面比例";
            this.label6.AutoSize = true;
            this.label6.Location = new Point(110, 0x2c);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x35, 12);
            this.label6.TabIndex = 0xd7;
            this.label6.Text = "立面比例";
            this.textBoxScale2.Location = new Point(0x14f, 15);
            this.textBoxScale2.Name = "textBoxScale2";
            this.textBoxScale2.Size = new Size(0x58, 0x15);
            this.textBoxScale2.TabIndex = 0xd8;
            this.checkBox16.AutoSize = true;
            this.checkBox16.Checked = true;
            this.checkBox16.CheckState = CheckState.Checked;
            this.checkBox16.Location = new Point(0x83, 0x57);
            this.checkBox16.Name = "checkBox16";
            this.checkBox16.Size = new Size(0x48, 0x10);
            this.checkBox16.TabIndex = 0x4e;
            this.checkBox16.Text = "绘制桥墩";
            this.checkBox16.UseVisualStyleBackColor = true;
            this.textBox7.Location = new Point(0x69, 0x3e);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new Size(0x2c, 0x15);
            this.textBox7.TabIndex = 0x4d;
            this.label15.AutoSize = true;
            this.label15.Location = new Point(13, 0x42);
            this.label15.Name = "label15";
            this.label15.Size = new Size(0x4d, 12);
            this.label15.TabIndex = 0x4c;
            this.label15.Text = "桩长绘制尺寸";
            this.checkBox104.AutoSize = true;
            this.checkBox104.Checked = true;
            this.checkBox104.CheckState = CheckState.Checked;
            this.checkBox104.Location = new Point(0x11, 20);
            this.checkBox104.Name = "checkBox104";
            this.checkBox104.Size = new Size(0x48, 0x10);
            this.checkBox104.TabIndex = 0x4b;
            this.checkBox104.Text = "表格对齐";
            this.checkBox104.UseVisualStyleBackColor = true;
            this.checkBox14.AutoSize = true;
            this.checkBox14.Checked = true;
            this.checkBox14.CheckState = CheckState.Checked;
            this.checkBox14.Location = new Point(9, 20);
            this.checkBox14.Name = "checkBox14";
            this.checkBox14.Size = new Size(0x48, 0x10);
            this.checkBox14.TabIndex = 0x4a;
            this.checkBox14.Text = "平面盖梁";
            this.checkBox14.UseVisualStyleBackColor = true;
            this.button5.Location = new Point(0x1c8, 0x15);
            this.button5.Name = "button5";
            this.button5.Size = new Size(0x58, 0x17);
            this.button5.TabIndex = 0x49;
            this.button5.Text = "风格一(高架)";
            this.button5.UseVisualStyleBackColor = true;
            this.button4.Location = new Point(0x1c8, 50);
            this.button4.Name = "button4";
            this.button4.Size = new Size(0x56, 0x17);
            this.button4.TabIndex = 0x48;
            this.button4.Text = "风格二(小桥)";
            this.button4.UseVisualStyleBackColor = true;
            this.checkBox13.AutoSize = true;
            this.checkBox13.Checked = true;
            this.checkBox13.CheckState = CheckState.Checked;
            this.checkBox13.Location = new Point(0x11, 0x2a);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.Size = new Size(0x48, 0x10);
            this.checkBox13.TabIndex = 0x47;
            this.checkBox13.Text = "立面水平";
            this.checkBox13.UseVisualStyleBackColor = true;
            this.checkBox102.AutoSize = true;
            this.checkBox102.Checked = true;
            this.checkBox102.CheckState = CheckState.Checked;
            this.checkBox102.Location = new Point(9, 0x3b);
            this.checkBox102.Name = "checkBox102";
            this.checkBox102.Size = new Size(0x60, 0x10);
            this.checkBox102.TabIndex = 0x46;
            this.checkBox102.Text = "跨径文字表示";
            this.checkBox102.UseVisualStyleBackColor = true;
            this.checkBox8.AutoSize = true;
            this.checkBox8.Checked = true;
            this.checkBox8.CheckState = CheckState.Checked;
            this.checkBox8.Location = new Point(0x83, 0x25);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new Size(0x48, 0x10);
            this.checkBox8.TabIndex = 0x43;
            this.checkBox8.Text = "标注里程";
            this.checkBox8.UseVisualStyleBackColor = true;
            this.checkBox7.AutoSize = true;
            this.checkBox7.Checked = true;
            this.checkBox7.CheckState = CheckState.Checked;
            this.checkBox7.Location = new Point(0x83, 0x47);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new Size(0x48, 0x10);
            this.checkBox7.TabIndex = 60;
            this.checkBox7.Text = "墩号侧放";
            this.checkBox7.UseVisualStyleBackColor = true;
            this.textBox9.Location = new Point(0x95, 0x95);
            this.textBox9.Name = "textBox9";
            this.textBox9.Size = new Size(0x2c, 0x15);
            this.textBox9.TabIndex = 0x3b;
            this.textBox8.Location = new Point(0x95, 0xab);
            this.textBox8.Name = "textBox8";
            this.textBox8.Size = new Size(0x2c, 0x15);
            this.textBox8.TabIndex = 0x39;
            this.label16.AutoSize = true;
            this.label16.Location = new Point(0x39, 0xaf);
            this.label16.Name = "label16";
            this.label16.Size = new Size(0x59, 12);
            this.label16.TabIndex = 0x38;
            this.label16.Text = "标注偏移(向前)";
            this.label17.AutoSize = true;
            this.label17.Location = new Point(0x39, 0x99);
            this.label17.Name = "label17";
            this.label17.Size = new Size(0x59, 12);
            this.label17.TabIndex = 0x3a;
            this.label17.Text = "标注偏移(侧面)";
            this.checkBox6.AutoSize = true;
            this.checkBox6.Checked = true;
            this.checkBox6.CheckState = CheckState.Checked;
            this.checkBox6.Location = new Point(9, 0x72);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new Size(120, 0x10);
            this.checkBox6.TabIndex = 0x33;
            this.checkBox6.Text = "墩号位置(内/外) ";
            this.checkBox6.UseVisualStyleBackColor = true;
            this.checkBox4.AutoSize = true;
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = CheckState.Checked;
            this.checkBox4.Location = new Point(0x83, 0x36);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new Size(0x48, 0x10);
            this.checkBox4.TabIndex = 0x24;
            this.checkBox4.Text = "墩号旋转";
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox5.AutoSize = true;
            this.checkBox5.Checked = true;
            this.checkBox5.CheckState = CheckState.Checked;
            this.checkBox5.Location = new Point(9, 0x61);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new Size(0x48, 0x10);
            this.checkBox5.TabIndex = 0x25;
            this.checkBox5.Text = "标注左侧";
            this.checkBox5.UseVisualStyleBackColor = true;
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = CheckState.Checked;
            this.checkBox2.Location = new Point(0x83, 20);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new Size(0x48, 0x10);
            this.checkBox2.TabIndex = 0x23;
            this.checkBox2.Text = "标注墩号";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBoxUserBlk.AutoSize = true;
            this.checkBoxUserBlk.Checked = true;
            this.checkBoxUserBlk.CheckState = CheckState.Checked;
            this.checkBoxUserBlk.Location = new Point(9, 40);
            this.checkBoxUserBlk.Name = "checkBoxUserBlk";
            this.checkBoxUserBlk.Size = new Size(0x48, 0x10);
            this.checkBoxUserBlk.TabIndex = 0x21;
            this.checkBoxUserBlk.Text = "桥墩图块";
            this.checkBoxUserBlk.UseVisualStyleBackColor = true;
            this.checkBox103.AutoSize = true;
            this.checkBox103.Checked = true;
            this.checkBox103.CheckState = CheckState.Checked;
            this.checkBox103.Location = new Point(9, 0x4e);
            this.checkBox103.Name = "checkBox103";
            this.checkBox103.Size = new Size(0x48, 0x10);
            this.checkBox103.TabIndex = 0x45;
            this.checkBox103.Text = "绘桥面线";
            this.checkBox103.UseVisualStyleBackColor = true;
            this.groupBox2.Controls.Add(this.checkBox9);
            this.groupBox2.Controls.Add(this.checkBox3);
            this.groupBox2.Controls.Add(this.checkBox16);
            this.groupBox2.Controls.Add(this.textBox9);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.textBox8);
            this.groupBox2.Controls.Add(this.checkBox14);
            this.groupBox2.Controls.Add(this.checkBoxUserBlk);
            this.groupBox2.Controls.Add(this.checkBox102);
            this.groupBox2.Controls.Add(this.checkBox8);
            this.groupBox2.Controls.Add(this.checkBox103);
            this.groupBox2.Controls.Add(this.checkBox7);
            this.groupBox2.Controls.Add(this.checkBox5);
            this.groupBox2.Controls.Add(this.checkBox6);
            this.groupBox2.Controls.Add(this.checkBox4);
            this.groupBox2.Controls.Add(this.checkBox2);
            this.groupBox2.Location = new Point(12, 0x5e);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(0xe4, 0xcd);
            this.groupBox2.TabIndex = 0x58;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "平面图";
            this.checkBox9.AutoSize = true;
            this.checkBox9.Checked = true;
            this.checkBox9.CheckState = CheckState.Checked;
            this.checkBox9.Location = new Point(0x83, 0x79);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new Size(0x54, 0x10);
            this.checkBox9.TabIndex = 80;
            this.checkBox9.Text = "底面绘悬臂";
            this.checkBox9.UseVisualStyleBackColor = true;
            this.checkBox3.AutoSize = true;
            this.checkBox3.Checked = true;
            this.checkBox3.CheckState = CheckState.Checked;
            this.checkBox3.Location = new Point(0x83, 0x68);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new Size(0x54, 0x10);
            this.checkBox3.TabIndex = 0x4f;
            this.checkBox3.Text = "中心线着色";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.groupBox3.Controls.Add(this.textBox7);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.checkBox104);
            this.groupBox3.Controls.Add(this.checkBox13);
            this.groupBox3.Location = new Point(0xf6, 0x5e);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(0xcc, 0xcd);
            this.groupBox3.TabIndex = 0x59;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "立面图";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(0x184, 0x134);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(0x4b, 0x17);
            this.buttonOK.TabIndex = 0xd8;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(0x1d5, 0x134);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(0x4b, 0x17);
            this.buttonClose.TabIndex = 0xd9;
            this.buttonClose.Text = "取消";
            this.buttonClose.UseVisualStyleBackColor = true;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x22a, 0x152);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.buttonClose);
            base.Controls.Add(this.button5);
            base.Controls.Add(this.groupBox3);
            base.Controls.Add(this.button4);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Name = "DrawSetForm";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "图形参数设置";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// This constructor is empty, so general starts as null. Creating the form before general
        /// is assigned throws a NullReferenceException on the first read.
        /// </summary>
        static DrawSetForm()
        {
        }
    }
}

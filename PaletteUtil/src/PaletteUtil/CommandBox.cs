/*
 * A Windows Forms control that acts as a command console for a Palette. Typed text is upper-cased
 * and looked up among registered Operate objects, and a match becomes the attached palette's
 * current Operation. Messages, errors and warnings are appended to a read-only box above the input
 * line. Once a palette is attached, its mouse moves are shown in the status strip in database
 * coordinates. The resize handler lays out the output box, separator and input line from the
 * panel's client size, and both show flags run it again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace PaletteUtil
{
	/// <summary>
	/// Command Input GUI.
	/// </summary>
	public class CommandBox : System.Windows.Forms.UserControl
	{

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox commandWindow;
		private Label Static;
		private TextBox Line;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel coodText;
		private ToolStripStatusLabel toolStripSpring;
		private TextBox outputWindow;
		private Panel panel1;

		/// <summary>
		/// Keys are always upper case because RegistCommand upper-cases them, so lookups in
		/// SendCommand ignore case.
		/// </summary>
		Dictionary<string, Operate> commandStore = new Dictionary<string, Operate>();

		private Palette palette;

		/// <summary>
		/// Repeated when the input is blank; it is set only after "?" or a successful lookup.
		/// </summary>
		private string lastCommand;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.commandWindow = new System.Windows.Forms.TextBox();
			this.Static = new System.Windows.Forms.Label();
			this.Line = new System.Windows.Forms.TextBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.coodText = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripSpring = new System.Windows.Forms.ToolStripStatusLabel();
			this.outputWindow = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.statusStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// commandWindow
			// 
			this.commandWindow.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.commandWindow.Location = new System.Drawing.Point(62, 100);
			this.commandWindow.Name = "commandWindow";
			this.commandWindow.Size = new System.Drawing.Size(242, 14);
			this.commandWindow.TabIndex = 0;
			this.commandWindow.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
			// 
			// Static
			// 
			this.Static.AutoSize = true;
			this.Static.BackColor = System.Drawing.SystemColors.Window;
			this.Static.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.Static.Location = new System.Drawing.Point(3, 102);
			this.Static.Name = "Static";
			this.Static.Size = new System.Drawing.Size(53, 12);
			this.Static.TabIndex = 2;
			this.Static.Text = "Command:";
			// 
			// Line
			// 
			this.Line.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Line.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Line.Enabled = false;
			this.Line.Location = new System.Drawing.Point(5, 89);
			this.Line.Multiline = true;
			this.Line.Name = "Line";
			this.Line.Size = new System.Drawing.Size(299, 10);
			this.Line.TabIndex = 3;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.coodText,
            this.toolStripSpring});
			this.statusStrip1.Location = new System.Drawing.Point(0, 120);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(323, 22);
			this.statusStrip1.TabIndex = 5;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// coodText
			// 
			this.coodText.Name = "coodText";
			this.coodText.Size = new System.Drawing.Size(53, 17);
			this.coodText.Text = "coodText";
			// 
			// toolStripSpring
			// 
			this.toolStripSpring.Name = "toolStripSpring";
			this.toolStripSpring.Size = new System.Drawing.Size(255, 17);
			this.toolStripSpring.Spring = true;
			// 
			// outputWindow
			// 
			this.outputWindow.BackColor = System.Drawing.SystemColors.Window;
			this.outputWindow.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.outputWindow.Location = new System.Drawing.Point(5, 3);
			this.outputWindow.Multiline = true;
			this.outputWindow.Name = "outputWindow";
			this.outputWindow.ReadOnly = true;
			this.outputWindow.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.outputWindow.Size = new System.Drawing.Size(299, 80);
			this.outputWindow.TabIndex = 6;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Window;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.outputWindow);
			this.panel1.Controls.Add(this.Line);
			this.panel1.Controls.Add(this.commandWindow);
			this.panel1.Controls.Add(this.Static);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(323, 120);
			this.panel1.TabIndex = 7;
			// 
			// CommandBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.statusStrip1);
			this.Name = "CommandBox";
			this.Size = new System.Drawing.Size(323, 142);
			this.Resize += new System.EventHandler(this.CommandBox_Resize);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private bool showCommandInput = true;
		private bool showToolStatusStrip = true;


		public CommandBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			outputWindow.Location = new Point(0,0);
			// Turns the disabled multiline box into a one-pixel separator between the output and
			// the input.
			Line.Height = 1;
			Static.Height = commandWindow.Height;
		}

		public Palette AttrachedPalette
		{
			set
			{

				// Removing a newly built delegate still detaches the old handler, because
				// delegates compare equal by target and method.
				if(palette != null)
				{
					palette.MouseMove-=new MouseEventHandler(TextOutCood);
				}

				palette = value;
				palette.MouseMove+=new MouseEventHandler(TextOutCood);
			}
		}

		/// <summary>
		/// Text output mouse cood.
		/// </summary>
		private void TextOutCood(Object sender, MouseEventArgs e)
		{
			// Skips the coordinate conversion while the strip is hidden.
			if(statusStrip1.Visible)
			{
				PointF pointCood = palette.WindowToDatabase(new PointF(e.X , e.Y));
				coodText.Text = pointCood.ToString();
			}
		}



		/// <summary>
		/// Send string to char box.
		/// </summary>
		public void SendCommand(string command)
		{

			string strCmd = command.ToUpper();

			// Input that is empty or one to four spaces repeats the last accepted command; other
			// blank strings fall through and are reported as invalid.
			if(command == "" ||
				command == " " ||
				command == "  " ||
				command == "   " ||
				command == "    ")
			{
				strCmd = lastCommand;
			}

			if(strCmd == null )
				return ;


			if(palette != null )
			{
				// Ends whatever operation is running before a new command or the help list takes
				// over.
				palette.FinishOperator(null,null);
			}

			if(strCmd == "?")
			{
				foreach(String cmd in commandStore.Keys)
				{
					outputWindow.AppendText(cmd + "  ");
				}
				outputWindow.AppendText("\r\n");
				lastCommand = strCmd;
				return ;
			}

			if(commandStore.ContainsKey(strCmd))
			{
				outputWindow.AppendText("Command:" + strCmd + "\r\n");
				// The stored clone itself is handed to the palette, so the same instance is reused
				// each time the command is given.
				palette.Operation = commandStore[strCmd];
				lastCommand = strCmd;
				return ;
			}

			outputWindow.AppendText("Invalid Command.\r\n");
		}

		/// <summary>
		/// Regist the command to this
		/// </summary>
		public void RegistCommand(string strCmd, Operate op)
		{
			// Dictionary.Add throws ArgumentException when the upper-cased name is already
			// registered.
			commandStore.Add(strCmd.ToUpper(), (Operate)op.Clone());
		}

		/// <summary>
		/// Send message in charbox.
		/// </summary>
		public void SendMessage(string message)
		{
			outputWindow.AppendText(message + "\r\n");
		}

		/// <summary>
		/// Send error mesage
		/// </summary>
		public void SendErrorMessage(string message)
		{
			outputWindow.AppendText("ERROR:" + message + "\r\n");
		}
		/// <summary>
		/// Send warning mesage
		/// </summary>
		public void SendWarningMessage(string message)
		{
			outputWindow.AppendText("WARNING:" + message + "\r\n");
		}

		/// <summary>
		/// Sets  wheather to show or hide the CommandInput.
		/// </summary>
		public bool ShowCommandInput
		{
			set
			{
				showCommandInput = value;
				CommandBox_Resize(null , null);
			}
			get
			{
				return showCommandInput;
			}
		}

		/// <summary>
		/// Sets  wheather to show or hide the ToolStatusStrip.
		/// </summary>
		public bool ShowToolStatusStrip
		{
			set
			{
				showToolStatusStrip = value;
				if(showToolStatusStrip)
				{
					statusStrip1.Show();
				}
				else
				{
					statusStrip1.Hide();
				}
				CommandBox_Resize(null , null);
			}
			get
			{
				return showToolStatusStrip;
			}
		}
		/// <summary>
		/// Resize the size of the control
		/// </summary>
		private void CommandBox_Resize(object sender, System.EventArgs e)
		{

			if(showCommandInput)
			{
				// For example, with a panel client height of 116, an input height of 14 and a line
				// height of 1, the label is at y=103, the input at y=102, the separator at y=101,
				// and the output box is 101 high.
				Static.Location = new Point(0,panel1.ClientSize.Height - commandWindow.Height + 1);
				commandWindow.Location = new Point(Static.Width,panel1.ClientSize.Height - commandWindow.Height);
				commandWindow.Width = panel1.ClientSize.Width - Static.Width;

				// The separator sits directly above the input, and the output box fills the rest
				// of the panel.
				Line.Location = new Point(0, panel1.ClientSize.Height - commandWindow.Height - Line.Height);
				Line.Width = this.ClientSize.Width;

				outputWindow.Width = panel1.ClientSize.Width;
				outputWindow.Height = panel1.ClientSize.Height - Line.Height-commandWindow.Height;
			}
			else
			{
				// With the input hidden, the output box takes the whole panel, but the input
				// controls are not hidden here.
				outputWindow.Width = panel1.ClientSize.Width;
				outputWindow.Height = panel1.ClientSize.Height;
			}

		}

		private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Return submits, and the box is emptied afterwards so an empty Return repeats
			// the last command.
			if(e.KeyCode == Keys.Return)
			{
				SendCommand(commandWindow.Text);
				commandWindow.Text="";
			}

		}

		/// <summary>
		/// Clear the output string in char box.
		/// </summary>
		public void Clear()
		{
			outputWindow.Text = string.Empty;
		}


		public PromptResult PromptString()
		{

			return PromptResult.Error;
		}

		public PromptResult PromptPoint()
		{

			return PromptResult.Error;
		}

		public PromptResult PromptSingle()
		{

			return PromptResult.Error;
		}

	}
}

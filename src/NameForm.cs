/*
 * Collects two player names in a fixed dialog, with its labels in English, Simplified Chinese or
 * Traditional Chinese. The caller sets strPlayer1, strPlayer2 and iLanguage before showing the
 * form. On Load the names go into the text boxes, iLanguage picks the UI culture, and the controls
 * are relabelled from the MyResource strings. Pressing OK copies the box contents back into the
 * public fields, which the caller reads once the dialog returns OK.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace MemoryGame
{
	public class NameForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		public string strPlayer1;
		public string strPlayer2;
		private System.Windows.Forms.TextBox textPlayer1;
		private System.Windows.Forms.TextBox textPlayer2;
		public int iLanguage;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label labelPlayer1Name;
		private System.Windows.Forms.Label labelPlayer2Name;
		/// <summary>
		/// Lookups follow the thread's CurrentUICulture, so the strings come back in whatever
		/// culture NameForm_Load has just set.
		/// </summary>
		ResourceManager m_ResourceManager = new ResourceManager("MemoryGame.MyResource", Assembly.GetExecutingAssembly());
		CultureInfo m_EnglishCulture = new CultureInfo("en-US");
		CultureInfo m_ChineseSimpCulture = new CultureInfo("zh-CN");
		CultureInfo m_ChineseTradCulture = new CultureInfo("zh-TW");

		public NameForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NameForm));
			this.labelPlayer1Name = new System.Windows.Forms.Label();
			this.textPlayer1 = new System.Windows.Forms.TextBox();
			this.labelPlayer2Name = new System.Windows.Forms.Label();
			this.textPlayer2 = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelPlayer1Name
			// 
			this.labelPlayer1Name.Location = new System.Drawing.Point(16, 16);
			this.labelPlayer1Name.Name = "labelPlayer1Name";
			this.labelPlayer1Name.Size = new System.Drawing.Size(96, 16);
			this.labelPlayer1Name.TabIndex = 0;
			this.labelPlayer1Name.Text = "Player 1 Name";
			// 
			// textPlayer1
			// 
			this.textPlayer1.Location = new System.Drawing.Point(16, 40);
			this.textPlayer1.Name = "textPlayer1";
			this.textPlayer1.Size = new System.Drawing.Size(264, 20);
			this.textPlayer1.TabIndex = 1;
			this.textPlayer1.Text = "";
			// 
			// labelPlayer2Name
			// 
			this.labelPlayer2Name.Location = new System.Drawing.Point(16, 80);
			this.labelPlayer2Name.Name = "labelPlayer2Name";
			this.labelPlayer2Name.Size = new System.Drawing.Size(88, 16);
			this.labelPlayer2Name.TabIndex = 2;
			this.labelPlayer2Name.Text = "Player 2 Name";
			// 
			// textPlayer2
			// 
			this.textPlayer2.Location = new System.Drawing.Point(16, 104);
			this.textPlayer2.Name = "textPlayer2";
			this.textPlayer2.Size = new System.Drawing.Size(264, 20);
			this.textPlayer2.TabIndex = 3;
			this.textPlayer2.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(136, 136);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(216, 136);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// NameForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 172);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textPlayer2);
			this.Controls.Add(this.labelPlayer2Name);
			this.Controls.Add(this.textPlayer1);
			this.Controls.Add(this.labelPlayer1Name);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "NameForm";
			this.Text = "NameForm";
			this.Load += new System.EventHandler(this.NameForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs before the dialog closes with the button's DialogResult.OK, so the caller sees the
		/// edited names; Cancel leaves the public fields as they were.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			strPlayer1 = textPlayer1.Text;
			strPlayer2 = textPlayer2.Text;
		}

		private void UpdateUI()
		{
			this.Text = m_ResourceManager.GetString("EnterPlayerName"); 
			labelPlayer1Name.Text = m_ResourceManager.GetString("LabelPlayer1Name"); 
			labelPlayer2Name.Text = m_ResourceManager.GetString("LabelPlayer2Name");
			buttonOK.Text = m_ResourceManager.GetString("ButtonOK"); 
			buttonCancel.Text = m_ResourceManager.GetString("ButtonCancel"); 
		}

		private void NameForm_Load(object sender, System.EventArgs e)
		{
			textPlayer1.Text = strPlayer1;
			textPlayer2.Text = strPlayer2;

			// 950 selects zh-TW and 936 selects zh-CN; any other value falls back to en-US.
			if(iLanguage == 950)
			{
				Thread.CurrentThread.CurrentUICulture = m_ChineseTradCulture; 
			}
			else if (iLanguage == 936)
			{
				Thread.CurrentThread.CurrentUICulture = m_ChineseSimpCulture; 
			}
			else 
			{
				Thread.CurrentThread.CurrentUICulture = m_EnglishCulture; 
			}
			// Must follow the culture switch because UpdateUI reads strings for the current UI
			// culture; the new culture stays on the thread after the form closes.
			UpdateUI();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

	}
}

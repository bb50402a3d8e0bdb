/*
 * Lets the player choose text-to-speech voices, rate and volume, and whether to use an animated
 * Agent character, then hands the choices back through public fields. The caller sets those fields
 * before showing the dialog. The Load handler copies them into the controls. Apply copies the
 * controls back, while Cancel leaves them as they were, apart from bShowAgent. One SpVoice object
 * is shared by the previews, the track bars and the language lookups; it is created on demand and
 * dropped on Apply or Cancel. Every Agent control and call sits behind the IsVista check, because
 * the Agent control is only built on other systems.
 */
namespace MemoryGame
{
	using System;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Reflection;
    using System.Resources;
    using System.Globalization;

	using NextGame_Shared;

	/// <summary>
	/// Summary description for VoiceSet.
	/// </summary>
	public class VoiceSet : System.Windows.Forms.Form
	{
		// Variables ...
		public string voiceEngName;			// 使用者指定之 English Voice Name
		public string voiceChinName;		// 使用者指定之 Chinese Voice Name
		/// <summary>
		/// Range -10 to 10, the bounds of RateBar. Load assigns it straight to the bar, and a
		/// TrackBar throws ArgumentOutOfRangeException for a value outside its range.
		/// </summary>
		public int voiceRate;				// 使用者指定之 Rate
		/// <summary>
		/// Range 0 to 100, matching VolumeBar. The default of 100 means a caller that never sets it
		/// still passes the bar's bounds.
		/// </summary>
		public int voiceVolume = 100;		// 使用者指定之 Volume
		/// <summary>
		/// Character name without the .acs extension; Apply builds the character file path from it.
		/// </summary>
		public string currentCharacter;		// 使用者指定之 Agent Character

		/// <summary>
		/// Compared against 950 and 936 to pick Traditional or Simplified Chinese text; any other
		/// value falls back to English.
		/// </summary>
		public int iLanguage;				// 介面語言

		public bool bEnableAgent = true;	// 系統是否有安裝 MS Agent
		public bool bShowAgent;				// 是否要顯示 MS Agent

        /// <summary>
        /// Strings are looked up for the thread's CurrentUICulture, which Load sets just before
        /// UpdateUI, so the culture must be in place first.
        /// </summary>
        private ResourceManager m_ResourceManager = new ResourceManager("MemoryGame.MyResource", Assembly.GetExecutingAssembly());
        private CultureInfo m_EnglishCulture = new CultureInfo("en-US");
        private CultureInfo m_ChineseSimpCulture = new CultureInfo("zh-CN");
        private CultureInfo m_ChineseTradCulture = new CultureInfo("zh-TW");

		private System.Windows.Forms.ComboBox engVoice;
		private System.Windows.Forms.ComboBox chinVoice;
		private System.Windows.Forms.ComboBox msAgent;
        /// <summary>
        /// Shared by Load, the scroll handlers, the previews and the language lookups. Each place
        /// that creates it checks for null first, and Apply and Cancel set it back to null.
        /// </summary>
        private SpeechLib.SpVoice voice = null;
        private AxAgentObjects.AxAgent axAgent1;
        /// <summary>
        /// Holds a value only inside Apply, between loading and unloading the character.
        /// </summary>
        private AgentObjects.IAgentCtlCharacterEx Character = null;
		
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TrackBar RateBar;
		private System.Windows.Forms.TrackBar VolumeBar;
		private System.Windows.Forms.Button buttonReset;
		private System.Windows.Forms.Button buttonApply;

		private System.Windows.Forms.Form parentForm;	// 記錄是那個 Form 叫我的
		private System.Windows.Forms.Label labelEngVoice;
		private System.Windows.Forms.Label labelSpeed;
		private System.Windows.Forms.Label labelChinVoice;
		private System.Windows.Forms.Label labelVolume;
		private System.Windows.Forms.Label labelSlow;
		private System.Windows.Forms.Label labelFast;
		private System.Windows.Forms.Label labelLow;
		private System.Windows.Forms.Label labelHigh;
		private System.Windows.Forms.Button buttonPreviewEngVoice;
		private System.Windows.Forms.Button buttonPreviewChinVoice;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkboxShowAgent;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Splitter splitter1;

		/// <summary>
		/// The caller should fill the public settings fields after construction and before showing
		/// the dialog, since Load reads them once when the form first appears.
		/// </summary>
		public VoiceSet(System.Windows.Forms.Form parentForm)
		{
			InitializeComponent();
			
			this.parentForm = parentForm;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The Agent control is created, initialized and added to Controls only when IsVista is
		/// false, so every later use of axAgent1 must sit behind the same check. RateBar spans -10
		/// to the TrackBar default maximum of 10, in steps of one; VolumeBar spans 0 to 100. Apply
		/// and Cancel carry DialogResult values, so a modal dialog closes after their Click
		/// handlers return.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceSet));
            this.RateBar = new System.Windows.Forms.TrackBar();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelSlow = new System.Windows.Forms.Label();
            this.labelFast = new System.Windows.Forms.Label();
            this.labelEngVoice = new System.Windows.Forms.Label();
            this.labelChinVoice = new System.Windows.Forms.Label();
            this.labelLow = new System.Windows.Forms.Label();
            this.labelHigh = new System.Windows.Forms.Label();
            this.VolumeBar = new System.Windows.Forms.TrackBar();
            this.labelVolume = new System.Windows.Forms.Label();
            this.engVoice = new System.Windows.Forms.ComboBox();
            this.chinVoice = new System.Windows.Forms.ComboBox();
            this.msAgent = new System.Windows.Forms.ComboBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            if (!NextGame_Shared.SharedCode.IsVista())
            {
                this.axAgent1 = new AxAgentObjects.AxAgent();
            }
            this.checkboxShowAgent = new System.Windows.Forms.CheckBox();
            this.buttonPreviewEngVoice = new System.Windows.Forms.Button();
            this.buttonPreviewChinVoice = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.RateBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VolumeBar)).BeginInit();
            if (!NextGame_Shared.SharedCode.IsVista())
            {
                ((System.ComponentModel.ISupportInitialize)(this.axAgent1)).BeginInit();
            }
            this.SuspendLayout();
            // 
            // RateBar
            // 
            this.RateBar.LargeChange = 1;
            this.RateBar.Location = new System.Drawing.Point(80, 185);
            this.RateBar.Minimum = -10;
            this.RateBar.Name = "RateBar";
            this.RateBar.Size = new System.Drawing.Size(304, 45);
            this.RateBar.TabIndex = 13;
            this.RateBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.RateBar.Scroll += new System.EventHandler(this.RateBar_Scroll);
            // 
            // labelSpeed
            // 
            this.labelSpeed.Location = new System.Drawing.Point(16, 194);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(40, 26);
            this.labelSpeed.TabIndex = 1;
            this.labelSpeed.Text = "Speed:";
            this.labelSpeed.Click += new System.EventHandler(this.labelSpeed_Click);
            // 
            // labelSlow
            // 
            this.labelSlow.Location = new System.Drawing.Point(88, 212);
            this.labelSlow.Name = "labelSlow";
            this.labelSlow.Size = new System.Drawing.Size(40, 27);
            this.labelSlow.TabIndex = 2;
            this.labelSlow.Text = "Slow";
            this.labelSlow.Click += new System.EventHandler(this.labelSlow_Click);
            // 
            // labelFast
            // 
            this.labelFast.Location = new System.Drawing.Point(336, 212);
            this.labelFast.Name = "labelFast";
            this.labelFast.Size = new System.Drawing.Size(32, 27);
            this.labelFast.TabIndex = 3;
            this.labelFast.Text = "Fast";
            // 
            // labelEngVoice
            // 
            this.labelEngVoice.Location = new System.Drawing.Point(16, 92);
            this.labelEngVoice.Name = "labelEngVoice";
            this.labelEngVoice.Size = new System.Drawing.Size(80, 27);
            this.labelEngVoice.TabIndex = 9;
            this.labelEngVoice.Text = "English Voice:";
            // 
            // labelChinVoice
            // 
            this.labelChinVoice.Location = new System.Drawing.Point(16, 138);
            this.labelChinVoice.Name = "labelChinVoice";
            this.labelChinVoice.Size = new System.Drawing.Size(80, 27);
            this.labelChinVoice.TabIndex = 10;
            this.labelChinVoice.Text = "Chinese Voice:";
            // 
            // labelLow
            // 
            this.labelLow.Location = new System.Drawing.Point(88, 277);
            this.labelLow.Name = "labelLow";
            this.labelLow.Size = new System.Drawing.Size(48, 26);
            this.labelLow.TabIndex = 14;
            this.labelLow.Text = "Weak";
            // 
            // labelHigh
            // 
            this.labelHigh.Location = new System.Drawing.Point(336, 277);
            this.labelHigh.Name = "labelHigh";
            this.labelHigh.Size = new System.Drawing.Size(32, 26);
            this.labelHigh.TabIndex = 13;
            this.labelHigh.Text = "Loud";
            // 
            // VolumeBar
            // 
            this.VolumeBar.Location = new System.Drawing.Point(80, 249);
            this.VolumeBar.Maximum = 100;
            this.VolumeBar.Name = "VolumeBar";
            this.VolumeBar.Size = new System.Drawing.Size(304, 45);
            this.VolumeBar.TabIndex = 15;
            this.VolumeBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.VolumeBar.Value = 100;
            this.VolumeBar.Scroll += new System.EventHandler(this.VolumeBar_Scroll);
            // 
            // labelVolume
            // 
            this.labelVolume.Location = new System.Drawing.Point(16, 231);
            this.labelVolume.Name = "labelVolume";
            this.labelVolume.Size = new System.Drawing.Size(48, 26);
            this.labelVolume.TabIndex = 11;
            this.labelVolume.Text = "Volume:";
            // 
            // engVoice
            // 
            this.engVoice.Location = new System.Drawing.Point(104, 92);
            this.engVoice.Name = "engVoice";
            this.engVoice.Size = new System.Drawing.Size(176, 20);
            this.engVoice.TabIndex = 16;
            // 
            // chinVoice
            // 
            this.chinVoice.Location = new System.Drawing.Point(104, 138);
            this.chinVoice.Name = "chinVoice";
            this.chinVoice.Size = new System.Drawing.Size(176, 20);
            this.chinVoice.TabIndex = 17;
            // 
            // msAgent
            // 
            this.msAgent.Location = new System.Drawing.Point(128, 28);
            this.msAgent.Name = "msAgent";
            this.msAgent.Size = new System.Drawing.Size(121, 20);
            this.msAgent.TabIndex = 18;
            // 
            // buttonApply
            // 
            this.buttonApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonApply.Location = new System.Drawing.Point(416, 212);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(72, 28);
            this.buttonApply.TabIndex = 19;
            this.buttonApply.Text = "Apply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(416, 286);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 28);
            this.buttonCancel.TabIndex = 20;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(416, 249);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(72, 28);
            this.buttonReset.TabIndex = 21;
            this.buttonReset.Text = "Reset";
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // axAgent1
            // 
            if (!NextGame_Shared.SharedCode.IsVista())
            {
                this.axAgent1.Enabled = true;
                this.axAgent1.Location = new System.Drawing.Point(368, 9);
                this.axAgent1.Name = "axAgent1";
                this.axAgent1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axAgent1.OcxState")));
                this.axAgent1.Size = new System.Drawing.Size(32, 32);
                this.axAgent1.TabIndex = 22;
            }
            // 
            // checkboxShowAgent
            // 
            this.checkboxShowAgent.Location = new System.Drawing.Point(16, 18);
            this.checkboxShowAgent.Name = "checkboxShowAgent";
            this.checkboxShowAgent.Size = new System.Drawing.Size(104, 28);
            this.checkboxShowAgent.TabIndex = 23;
            this.checkboxShowAgent.Text = "Show MS Agent";
            this.checkboxShowAgent.CheckedChanged += new System.EventHandler(this.checkboxShowAgent_CheckedChanged);
            // 
            // buttonPreviewEngVoice
            // 
            this.buttonPreviewEngVoice.Location = new System.Drawing.Point(296, 92);
            this.buttonPreviewEngVoice.Name = "buttonPreviewEngVoice";
            this.buttonPreviewEngVoice.Size = new System.Drawing.Size(80, 28);
            this.buttonPreviewEngVoice.TabIndex = 24;
            this.buttonPreviewEngVoice.Text = "Preview";
            this.buttonPreviewEngVoice.Click += new System.EventHandler(this.buttonPreviewEngVoice_Click);
            // 
            // buttonPreviewChinVoice
            // 
            this.buttonPreviewChinVoice.Location = new System.Drawing.Point(296, 138);
            this.buttonPreviewChinVoice.Name = "buttonPreviewChinVoice";
            this.buttonPreviewChinVoice.Size = new System.Drawing.Size(80, 28);
            this.buttonPreviewChinVoice.TabIndex = 25;
            this.buttonPreviewChinVoice.Text = "Preview";
            this.buttonPreviewChinVoice.Click += new System.EventHandler(this.buttonPreviewChinVoice_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 292);
            this.splitter1.TabIndex = 26;
            this.splitter1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(8, 65);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(392, 249);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Text-to-Speed";
            // 
            // VoiceSet
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(498, 332);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.buttonPreviewChinVoice);
            this.Controls.Add(this.buttonPreviewEngVoice);
            this.Controls.Add(this.checkboxShowAgent);
            if (!NextGame_Shared.SharedCode.IsVista())
            {
                this.Controls.Add(this.axAgent1);
            }
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.msAgent);
            this.Controls.Add(this.chinVoice);
            this.Controls.Add(this.engVoice);
            this.Controls.Add(this.labelLow);
            this.Controls.Add(this.labelHigh);
            this.Controls.Add(this.VolumeBar);
            this.Controls.Add(this.labelVolume);
            this.Controls.Add(this.labelChinVoice);
            this.Controls.Add(this.labelEngVoice);
            this.Controls.Add(this.labelFast);
            this.Controls.Add(this.labelSlow);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.RateBar);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "VoiceSet";
            this.Text = "Voice Settings";
            this.Load += new System.EventHandler(this.VoiceSet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RateBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VolumeBar)).EndInit();
            if (!NextGame_Shared.SharedCode.IsVista())
            {
                ((System.ComponentModel.ISupportInitialize)(this.axAgent1)).EndInit();
            }
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void labelSpeed_Click(object sender, System.EventArgs e)
		{
		
		}

		private void labelSlow_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label4_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Every visible caption comes from the resource file in the current UI culture and
		/// replaces the English designer text. A key missing from every fallback yields null, which
		/// leaves that caption empty.
		/// </summary>
		private void UpdateUI()
		{
			// Update Text
            this.Text = m_ResourceManager.GetString("MenuVoice");
            labelEngVoice.Text = m_ResourceManager.GetString("LabelEngVoice");
            labelChinVoice.Text = m_ResourceManager.GetString("LabelChinVoice");
            labelSpeed.Text = m_ResourceManager.GetString("LabelSpeed");
            labelVolume.Text = m_ResourceManager.GetString("LabelVolume");
            labelSlow.Text = m_ResourceManager.GetString("LabelSlow");
            labelFast.Text = m_ResourceManager.GetString("LabelFast");
            labelLow.Text = m_ResourceManager.GetString("LabelLow");
            labelHigh.Text = m_ResourceManager.GetString("LabelHigh");
            buttonPreviewEngVoice.Text = m_ResourceManager.GetString("ButtonPreviewEngVoice");
            buttonPreviewChinVoice.Text = m_ResourceManager.GetString("ButtonPreviewChinVoice");
            buttonApply.Text = m_ResourceManager.GetString("ButtonApply");
            buttonReset.Text = m_ResourceManager.GetString("ButtonReset");
            buttonCancel.Text = m_ResourceManager.GetString("ButtonCancel");
            checkboxShowAgent.Text = m_ResourceManager.GetString("CheckboxShowAgent");
            groupBox1.Text = m_ResourceManager.GetString("TextSpeech");
		}

		/// <summary>
		/// Fills the controls in a fixed order: the bars from the saved values, Agent characters
		/// from files on disk, voices from SAPI, then the culture and captions. Last comes the
		/// Agent check box, which decides which controls are enabled.
		/// </summary>
		private void VoiceSet_Load(object sender, System.EventArgs e)
		{
			bool bAcsFound = false;
			// An index of -1 means the saved voice name was not seen. The counters track the combo
			// box position each added name gets, so a match records the exact index to select.
			int engVoiceIndex = -1, chinVoiceIndex = -1;
			int iNumEngVoice = 0, iNumChinVoice = 0;

			string sysPath = Environment.ExpandEnvironmentVariables("%SystemRoot%\\system32");
			int ii = sysPath.IndexOf("system32");
			// Cuts the system directory under SystemRoot at "system32" to get the Windows folder with
			// its trailing separator. For example, C:\Windows\system32 gives index 11 and leaves C:\Windows\.
			// The search is case-sensitive.
			string windowsPath = sysPath.Remove(ii, sysPath.Length - ii);
			
			// ----------------------------

			// Get the saved settings and Apply to UI
			RateBar.Value = voiceRate;
			// Values outside -10..10 or 0..100 make the TrackBar throw here, before the rest of
			// Load runs.
			VolumeBar.Value = voiceVolume;

			string acsPath = null;
			// ---------------------------------

			// 檢查 SAPI 4 features

            bAcsFound = false;
            // A character is offered only when its .acs file is present. bAcsFound records whether
            // any was found, and later decides whether the Agent option can stay enabled.
            if (!NextGame_Shared.SharedCode.IsVista())
            {
                // MS Agent Character
                acsPath = windowsPath + "msagent\\chars\\Genie.acs";
                if (File.Exists(acsPath) == true)
                {
                    msAgent.Items.Add("Genie");
                    bAcsFound = true;
                }

                acsPath = windowsPath + "msagent\\chars\\Merlin.acs";
                if (File.Exists(acsPath) == true)
                {
                    msAgent.Items.Add("Merlin");
                    bAcsFound = true;
                }

                acsPath = windowsPath + "msagent\\chars\\Peedy.acs";
                if (File.Exists(acsPath) == true)
                {
                    msAgent.Items.Add("Peedy");
                    bAcsFound = true;
                }

                acsPath = windowsPath + "msagent\\chars\\Robby.acs";
                if (File.Exists(acsPath) == true)
                {
                    msAgent.Items.Add("Robby");
                    bAcsFound = true;
                }
            }

			// Text-to-Speech
			try
			{
				// Any failure from the speech objects lands in the empty catch, leaving the lists
				// as filled so far, and Load goes on to the culture and Agent steps.
				if (voice == null)
				{
					voice = new SpeechLib.SpVoiceClass();	// Connect to voice
				}
								
				// Load English Voices to Combo box, 409 = eng
				foreach (SpeechLib.ISpeechObjectToken sp_Token in voice.GetVoices(@"Language=409", @""))
				{
                    // On Vista three named voices are skipped and do not advance the counter, so
                    // the recorded index still matches the list.
                    if (NextGame_Shared.SharedCode.IsVista())
                    {
                        if (!sp_Token.GetAttribute("Name").Equals("Microsoft Mary") && !sp_Token.GetAttribute("Name").Equals("Microsoft Mike") && !sp_Token.GetAttribute("Name").Equals("Microsoft Sam"))
                        {
                            engVoice.Items.Add(sp_Token.GetAttribute("Name"));
                            if (sp_Token.GetAttribute("Name").Equals(voiceEngName))
                            {
                                engVoiceIndex = iNumEngVoice;
                            }
                            iNumEngVoice++;
                        }
                    }
                    else
                    {
                        engVoice.Items.Add(sp_Token.GetAttribute("Name"));
                        if (sp_Token.GetAttribute("Name").Equals(voiceEngName))
                        {
                            engVoiceIndex = iNumEngVoice;
                        }
                        iNumEngVoice++;
                    }
				}
				
				// Load Chinese Voices to Combo box 804 = chn 
				foreach (SpeechLib.ISpeechObjectToken sp_Token in voice.GetVoices(@"Language=804", @""))
				{
					// The Chinese list joins two queries. The counter continues across both, so a
					// name from the second query gets an index after every name from the first. If
					// the saved name appears more than once, the last match is selected.
					chinVoice.Items.Add(sp_Token.GetAttribute("Name"));
					if (sp_Token.GetAttribute("Name").Equals(voiceChinName))
					{
						chinVoiceIndex = iNumChinVoice;
					}
					iNumChinVoice++;
				}

				// Load Chinese Voices to Combo box C04 = TW Chinese
				foreach (SpeechLib.ISpeechObjectToken sp_Token in voice.GetVoices(@"Language=c04", @""))
				{
					chinVoice.Items.Add(sp_Token.GetAttribute("Name"));
					if (sp_Token.GetAttribute("Name").Equals(voiceChinName))
					{
						chinVoiceIndex = iNumChinVoice;
					}
					iNumChinVoice++;
				}
				
								
				// 選出系統已知的 Voice ...
				// English
				if (iNumEngVoice > 0)
				{
					// A saved name that is not in the list falls back to the first voice; an empty
					// list keeps SelectedIndex at -1.
					if (engVoiceIndex != -1)
					{
						engVoice.SelectedIndex = engVoiceIndex;
					}
					else
					{
						engVoice.SelectedIndex = 0;
					}
				}
			
				// Chinese
				if (iNumChinVoice > 0)
				{
					if (chinVoiceIndex != -1)
					{
						chinVoice.SelectedIndex = chinVoiceIndex;
					}
					else
					{
						chinVoice.SelectedIndex = 0;
					}
				}
			}
			catch(Exception)
			{
			}

            // The culture is set on the UI thread so that UpdateUI and later resource lookups,
            // such as the AgentNotFound message in Apply, use the matching language.
            if (iLanguage == 950)
            {
                // zh-TW
                System.Threading.Thread.CurrentThread.CurrentUICulture = m_ChineseTradCulture;
            }
            else if (iLanguage == 936)
            {
                // zh-CN
                System.Threading.Thread.CurrentThread.CurrentUICulture = m_ChineseSimpCulture;
            }
            else
            {
                // en-US
                System.Threading.Thread.CurrentThread.CurrentUICulture = m_EnglishCulture;
            }

			// Update UI
			UpdateUI();

			// Agent
			if (bShowAgent == true)
			{
				// Changing Checked raises CheckedChanged. Turning it on here therefore runs the
				// file checks in checkboxShowAgent_CheckedChanged during Load, which can show
				// download prompts and clear the box again.
				checkboxShowAgent.Checked = true;
			}
			else
			{
				checkboxShowAgent.Checked = false;
			}

			// On Vista the box is greyed out but keeps its state, so the enable logic below still
			// follows the saved choice.
			if (NextGame_Shared.SharedCode.IsVista())
			{
				checkboxShowAgent.Enabled = false;
			}

			// UI
			if (checkboxShowAgent.Checked == true)
			{
				// Disable some buttons
				RateBar.Enabled = false;
				VolumeBar.Enabled = false;
				engVoice.Enabled = false;
				chinVoice.Enabled = false;
				buttonPreviewEngVoice.Enabled = false;
				buttonPreviewChinVoice.Enabled = false;
				// The speech controls and the character list are always enabled in opposite
				// states: the speech settings for the plain voice, the list for the Agent.
				msAgent.Enabled = true;
			}
			else
			{
				// Enable them
				RateBar.Enabled = true;
				VolumeBar.Enabled = true;
				engVoice.Enabled = true;
				chinVoice.Enabled = true;
				buttonPreviewEngVoice.Enabled = true;
				buttonPreviewChinVoice.Enabled = true;
				msAgent.Enabled = false;
			}
			
			// If the system has not complete MS Agent installation
            if (!NextGame_Shared.SharedCode.IsVista())
            {
                // Without a working Agent or any character file, the option is forced off.
                // Unchecking a checked box raises the handler, which re-enables the speech
                // controls and clears bShowAgent.
                if (bEnableAgent == false || bAcsFound == false)
                {
                    checkboxShowAgent.Checked = false;
                    checkboxShowAgent.Enabled = false;
                    msAgent.Enabled = false;
                }

                // Select Current Character
                if (currentCharacter != null && checkboxShowAgent.Enabled == true)
                {
                    // Runs only while the option is still available, so the saved character is
                    // preselected only when it can be used.
                    msAgent.SelectedItem = currentCharacter;
                }
            }
		}

		/// <summary>
		/// Copies the bar into the shared voice as it moves. The voice is created in Load; when that
		/// failed, only the bar moves, and Apply still reads its value.
		/// </summary>
		private void RateBar_Scroll(object sender, System.EventArgs e)
		{
			if (voice != null)
			{
				voice.Rate = RateBar.Value;
			}
		}


		/// <summary>
		/// Same as the rate handler, for volume in the range 0 to 100.
		/// </summary>
		private void VolumeBar_Scroll(object sender, System.EventArgs e)
		{
			if (voice != null)
			{
				voice.Volume = VolumeBar.Value;
			}
		}


		/// <summary>
		/// Stores the current selections in the public fields for the caller and silences any
		/// preview. When the Agent option is on outside Vista, it then loads the chosen character
		/// once to show it and speak a confirmation, and unloads it afterwards. It ends by dropping
		/// the speech objects, and the OK DialogResult then closes the dialog.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
            // A list with nothing selected, as when no character file or no voice was found,
            // leaves the saved name.
            if (!NextGame_Shared.SharedCode.IsVista() && msAgent.SelectedItem != null)
            {
                currentCharacter = msAgent.SelectedItem.ToString();
            }

			// 測試紀錄目標 Voice 以及聲音測試
			if (engVoice.SelectedItem != null)
			{
				voiceEngName = engVoice.SelectedItem.ToString();
			}
			if (chinVoice.SelectedItem != null)
			{
				voiceChinName = chinVoice.SelectedItem.ToString();
			}
			voiceRate = RateBar.Value;
			voiceVolume = VolumeBar.Value;

			// Purges any preview still queued on the asynchronous voice, so it does not keep
			// talking after the dialog closes.
			stopspeak();

            if (checkboxShowAgent.Checked == true && !NextGame_Shared.SharedCode.IsVista())
            {
                if (msAgent.SelectedItem != null)
                {
                    currentCharacter = msAgent.SelectedItem.ToString();
                }

                string acsPath;
                string sysPath = Environment.ExpandEnvironmentVariables("%SystemRoot%\\system32");
                int ii = sysPath.IndexOf("system32");
                // Same Windows folder derivation as in Load, e.g. C:\Windows\system32 becomes
                // C:\Windows\.
                string windowsPath = sysPath.Remove(ii, sysPath.Length - ii);

                try
                {
                    // The character's name serves as its file name and as the key under which
                    // Characters holds it, so Load, the indexer and Unload must all use the same
                    // string.
                    acsPath = windowsPath + "msagent\\chars\\" + currentCharacter + ".acs";
                    if (File.Exists(acsPath) == true)
                    {
                        axAgent1.Characters.Load(currentCharacter, windowsPath + "msagent\\chars\\" + currentCharacter + ".acs");
                        Character = axAgent1.Characters[currentCharacter];
                        Character.LanguageID = 1033;

                        Character.Show(null);
                        Character.SoundEffectsOn = false;
                        Character.Speak("You have selected to enable MS Agent.", null);
                        Character.Hide(null);

                        axAgent1.Characters.Unload(currentCharacter);
                        Character = null;
                    }
                    else
                    {
                        // A missing file shows the localized message and opens the download page
                        // in the browser; the settings stored above are kept.
                        MessageBox.Show(m_ResourceManager.GetString("AgentNotFound"), NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }
                catch (Exception)
                {
                    // Any failure while loading or speaking falls through to a fixed English
                    // message; the fields set above are not rolled back.
                    MessageBox.Show("Failed to load Agent character!");
                }
            }

			// close unused object
			Character = null;
			// Dropping the references and forcing a collection lets the COM speech objects be
			// released as the dialog closes; any later use creates a new voice.
			voice = null;
			System.GC.Collect();
		}
		
		/// <summary>
		/// Restores default voices, full volume and normal rate in both the controls and the live
		/// voice. Only Apply copies these values into the public fields.
		/// </summary>
		private void buttonReset_Click(object sender, System.EventArgs e)
		{
			string defaultEngVoice = "";
            if (NextGame_Shared.SharedCode.IsVista())
            {
                defaultEngVoice = "Microsoft Anna";
            }
            else
            {
                defaultEngVoice = "Microsoft Mary";
            }

			engVoice.SelectedItem = defaultEngVoice;
			chinVoice.SelectedItem = "Microsoft Simplified Chinese";
			if (msAgent.Items.Count > 0)
			{
				msAgent.SelectedIndex = 0;
			}
			VolumeBar.Value = 100;
			RateBar.Value = 0;

			if (voice != null)
			{
				voice.Volume = 100;
				voice.Rate = 0;
			}
		}

		/// <summary>
		/// Speaks a sentence naming the chosen English voice at the current rate and volume.
		/// GetVoices takes required and then optional attributes, so the name must match while the
		/// language only ranks candidates, and Item(0) takes the best match. The flags make the
		/// call return at once, cut off any earlier preview, and treat the text as SAPI XML.
		/// </summary>
		private void buttonPreviewEngVoice_Click(object sender, System.EventArgs e)
		{
			// The voice_object is a SpVoice object
			if (voice == null)
			{
				voice = new SpeechLib.SpVoiceClass();
			}
			
            voice.Rate = RateBar.Value;
            voice.Volume = VolumeBar.Value;

			voice.Voice = voice.GetVoices("Name=" + engVoice.SelectedItem.ToString(), "Language=409").Item(0);	
			voice.Speak("You have selected " + engVoice.SelectedItem.ToString() + " as the computer's default voice", (SpeechLib.SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechLib.SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechLib.SpeechVoiceSpeakFlags.SVSFIsXML));
		}
		
		/// <summary>
		/// Builds the Chinese sentence and converts it through ConvertString to the script that the
		/// chosen voice's language needs. It then asks for the voice by name, with the language
		/// returned by GetLanguage as the optional attribute.
		/// </summary>
		private void buttonPreviewChinVoice_Click(object sender, System.EventArgs e)
		{
			string strInput = "";
			string strChinLanguage = "";

			strInput = "你選取了" + chinVoice.SelectedItem.ToString() + " 為你的預設音軌";

			// A voice whose Language contains 804 gets the sentence in Simplified characters; one
			// containing C04 or 404 gets Traditional.
			string strOutput = ConvertString(strInput, chinVoice.SelectedItem.ToString());
			strChinLanguage = GetLanguage(chinVoice.SelectedItem.ToString());

            // The voice_object is a SpVoice object
            if (voice == null)
            {
                voice = new SpeechLib.SpVoiceClass();
            }
			
            voice.Rate = RateBar.Value;
            voice.Volume = VolumeBar.Value;

			voice.Voice = voice.GetVoices("Name=" + chinVoice.SelectedItem.ToString(), "Language=" + strChinLanguage).Item(0);
			voice.Speak(strOutput, (SpeechLib.SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechLib.SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechLib.SpeechVoiceSpeakFlags.SVSFIsXML));
		}

		/// <summary>
		/// Runs on every change of Checked, by the user or by code, unchecking included. Three
		/// files are checked in turn. Each missing one shows a prompt in the interface language,
		/// opens the download page on OK, and clears the box, which raises this handler again
		/// before the outer call goes on. The final block sets the control states and bShowAgent
		/// from the box's resulting state.
		/// </summary>
		private void checkboxShowAgent_CheckedChanged(object sender, System.EventArgs e)
		{
			string sysPath, windowsPath, filePath;

			sysPath = Environment.ExpandEnvironmentVariables("%SystemRoot%\\system32");
			int ii = sysPath.IndexOf("system32");
			windowsPath = sysPath.Remove(ii, sysPath.Length - ii);

			// Verify SAPI 4.0
			filePath = windowsPath + "\\speech\\speech.dll";
			if (File.Exists(filePath) == false)
			{
                if (iLanguage == 950)
                {
                    if (MessageBox.Show(this, "MS Agent 需要 SAPI 4.0 runtime 但是並沒有找到\n請下載和安裝 spchapi.exe\n\n按「確定」連結到下載網站；按「取消」取消連結", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }
                else if (iLanguage == 936)
                {
                    if (MessageBox.Show(this, "MS Agent 需要 SAPI 4.0 runtime 但是并没有找到\n请下载和安装 spchapi.exe\n\n按「确定」连结到下载网站；按「取消」取消连结", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }
                else
                {
                    if (MessageBox.Show(this, "MS Agent requires SAPI 4.0 runtime which is not found\nPlease download and install spchapi.exe\n\nPress <OK> to connect to the website, or <Cancel> to abort.", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }

				// Clearing the box does not stop the later checks, so several prompts can appear
				// for one change.
				checkboxShowAgent.Checked = false;
			}

			// Verify MS Agent Core
			filePath = windowsPath + "\\msagent\\agentsr.dll";
			if (File.Exists(filePath) == false)
			{
                if (iLanguage == 950)
                {
                    if (MessageBox.Show(this, "MS Agent 需要 MS Agent core component 但是並沒有找到\n請下載和安裝 MSAgent.exe\n\n按「確定」連結到下載網站；按「取消」取消連結", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }
                else if (iLanguage == 936)
                {
                    if (MessageBox.Show(this, "MS Agent 需要 MS Agent core component 但是并没有找到\n请下载和安装 MSAgent.exe\n\n按「确定」连结到下载网站；按「取消」取消连结", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }
                else
                {
                    if (MessageBox.Show(this, "MS Agent requires MS Agent core component which is not found\nPlease download and install MSAgent.exe\n\nPress <OK> to connect to the website, or <Cancel> to abort.", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }

				checkboxShowAgent.Checked = false;
			}

			// Verify TrueVoice
			filePath = windowsPath + "\\lhsp\\tv\\tv_enua.dll";
			if (File.Exists(filePath) == false)
			{
                if (iLanguage == 950)
                {
                    if (MessageBox.Show(this, "MS Agent 需要 L&H TruVoice Engine (American English) 但是並沒有找到\n請下載和安裝 tv_enua.exe\n\n按「確定」連結到下載網站；按「取消」取消連結", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }
                else if (iLanguage == 936)
                {
                    if (MessageBox.Show(this, "MS Agent 需要 L&H TruVoice Engine (American English) 但是并没有找到\n请下载和安装 tv_enua.exe\n\n按「确定」连结到下载网站；按「取消」取消连结", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }
                else
                {
                    if (MessageBox.Show(this, "MS Agent requires L&H TruVoice Engine (American English) which is not found\nPlease download and install tv_enua.exe\n\nPress <OK> to connect to the website, or <Cancel> to abort.", NextGame_Shared.SharedCode.szTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("IExplore", "http://downloads.example/cht/msagent.php");
                    }
                }

				checkboxShowAgent.Checked = false;
			}

			// UI
			if (checkboxShowAgent.Checked == true)
			{
                // Disable some buttons
                RateBar.Enabled = false;
                VolumeBar.Enabled = false;
                engVoice.Enabled = false;
                chinVoice.Enabled = false;
                buttonPreviewEngVoice.Enabled = false;
                buttonPreviewChinVoice.Enabled = false;
                msAgent.Enabled = true;
                // bShowAgent follows the box immediately, not only on Apply.
                bShowAgent = true;
			}
			else
			{
                // Enable them
                RateBar.Enabled = true;
                VolumeBar.Enabled = true;
                engVoice.Enabled = true;
                chinVoice.Enabled = true;
                buttonPreviewEngVoice.Enabled = true;
                buttonPreviewChinVoice.Enabled = true;
                msAgent.Enabled = false;
                bShowAgent = false;
			}
		}

		/// <summary>
		/// Scans every installed voice, with no filter, for the first whose Name matches. It
		/// returns that voice's Language attribute as written, or an empty string when nothing
		/// matches. The Chinese preview passes the result on as the optional Language attribute.
		/// </summary>
		private string GetLanguage(string thisVoiceName)
		{
			string strLang = "";

			// The voice_object is a SpVoice object
			if (voice == null)
			{
                voice = new SpeechLib.SpVoiceClass();
			}
			
			foreach (SpeechLib.ISpeechObjectToken sp_Token in voice.GetVoices(@"", @""))
			{
				if (sp_Token.GetAttribute("Name").Equals(thisVoiceName))
				{
					strLang = sp_Token.GetAttribute("Language");
					break;
				}
			}

			return strLang;
		}

		/// <summary>
		/// Uses the same lookup as GetLanguage, then picks a script by substring. A language
		/// containing 804 gets Simplified Chinese, and one containing C04, c04 or 404 gets
		/// Traditional. Anything else, including a voice that is not found, returns the text
		/// unchanged. IndexOf is case-sensitive, hence both spellings of C04.
		/// </summary>
		private string ConvertString(string strInput, string thisVoiceName)
		{
			string strLang = "";

			if (voice == null)
			{
                voice = new SpeechLib.SpVoiceClass();
			}
			
			foreach (SpeechLib.ISpeechObjectToken sp_Token in voice.GetVoices(@"", @""))
			{
				if (sp_Token.GetAttribute("Name").Equals(thisVoiceName))
				{
					strLang = sp_Token.GetAttribute("Language");
					break;
				}
			}

			// Simplified is tested first, so a language string holding both 804 and 404 is
			// converted to Simplified.
			if (strLang.IndexOf("804") >= 0)
			{
				// Simplified Chinese
				return Microsoft.VisualBasic.Strings.StrConv(strInput, Microsoft.VisualBasic.VbStrConv.SimplifiedChinese, 2052);
			}
			else if (strLang.IndexOf("C04") >= 0 || strLang.IndexOf("c04") >= 0 || strLang.IndexOf("404") >= 0)
			{
				// Traditional Chinese
				return Microsoft.VisualBasic.Strings.StrConv(strInput, Microsoft.VisualBasic.VbStrConv.TraditionalChinese, 2052);
			}

			return strInput;
		}

		/// <summary>
		/// Speaking an empty string with the purge flag discards whatever the shared voice still
		/// has queued, leaving it quiet. It also resets the voice to the selected English one, with
		/// the bars' rate and volume.
		/// </summary>
		private void stopspeak()
		{
			if (voice != null)
			{
                voice.Rate = RateBar.Value;
                voice.Volume = VolumeBar.Value;

				voice.Voice = voice.GetVoices("Name=" + engVoice.SelectedItem.ToString(), "Language=409").Item(0);
				voice.Speak("", (SpeechLib.SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechLib.SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak));
			}
			else if (!NextGame_Shared.SharedCode.IsVista() && Character != null)
			{
                Character.Stop(null);
			}
		}

		/// <summary>
		/// Releases the speech objects and silences any preview; the Cancel DialogResult then
		/// closes the dialog. The public settings keep their old values except bShowAgent, which
		/// the check box handler has already changed.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
            if (!NextGame_Shared.SharedCode.IsVista())
            {
                Character = null;
            }
			stopspeak();
			voice = null;
			System.GC.Collect();
		}
	}
}

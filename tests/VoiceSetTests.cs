/*
 * Checks VoiceSet by showing a form from Helpers.NewVoiceSet, working its combo boxes, track bars,
 * check box and buttons by control name, and then checking three things: the public fields it
 * hands back, its private live voice read by reflection, and what it writes to standard output or
 * raises in message boxes. Before each test the constructor registers the standard voices and
 * builds a Windows folder with every Agent file. A test that needs a component missing deletes it
 * from that folder or builds another. Download pages open through the IExplore script from
 * Helpers.Browser, whose log is read after the form is disposed.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MemoryGame.Tests
{
	public class VoiceSetTests
	{
		/// <summary>
		/// The Windows folder, with every Agent file, that each test starts with.
		/// </summary>
		readonly string windows;

		/// <summary>
		/// xUnit runs this constructor once per test, so each test starts with Mary, Mike and the
		/// two Chinese voices registered and SystemRoot set to a fresh folder holding all five
		/// Agent files.
		/// </summary>
		public VoiceSetTests()
		{
			Helpers.StandardVoices();
			windows = Helpers.WindowsFolder(Helpers.AgentFiles);
		}

		/// <summary>
		/// The dialog's live voice, which only its speech shows otherwise.
		/// </summary>
		static readonly FieldInfo VoiceField = typeof(VoiceSet).GetField("voice", BindingFlags.NonPublic | BindingFlags.Instance);

		static SpeechLib.SpVoice Voice(VoiceSet form)
		{
			// The result can be null, as the test without a speech voice forces.
			return (SpeechLib.SpVoice)VoiceField.GetValue(form);
		}

		static void Scroll(TrackBar bar, int value)
		{
			bar.Value = value;
			// Setting Value alone raises no Scroll event; invoking the protected OnScroll raises
			// it, so the form's Scroll handler runs as after a drag.
			typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { System.EventArgs.Empty });
		}

		[Fact]
		public void OpenShowsTheSavedSettings()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.iLanguage = 950;
				form.Show();
				Assert.Equal(3, Helpers.Find<TrackBar>(form, "RateBar").Value);
				Assert.Equal(40, Helpers.Find<TrackBar>(form, "VolumeBar").Value);
				ComboBox characters = Helpers.Find<ComboBox>(form, "msAgent");
				// Genie and Merlin are the two characters whose .acs files the constructor
				// created, listed in that order.
				Assert.Equal(new object[] { "Genie", "Merlin" }, characters.Items.Cast<object>());
				Assert.Equal("Merlin", characters.SelectedItem);
				// NewVoiceSet leaves bShowAgent false, so the character list starts disabled while
				// the English voice list and the Agent box stay enabled.
				Assert.False(characters.Enabled);
				ComboBox english = Helpers.Find<ComboBox>(form, "engVoice");
				Assert.Equal(new object[] { "Microsoft Mary", "Microsoft Mike" }, english.Items.Cast<object>());
				Assert.Equal("Microsoft Mike", english.SelectedItem);
				Assert.True(english.Enabled);
				Assert.Equal("Microsoft Simplified Chinese", Helpers.Find<ComboBox>(form, "chinVoice").SelectedItem);
				Assert.Equal("語音設定", form.Text);
				Assert.True(Helpers.Find<CheckBox>(form, "checkboxShowAgent").Enabled);
			}
		}

		[Fact]
		public void PreviewSpeaksTheChosenEnglishVoice()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.Show();
				string spoken = Helpers.Output(() => Helpers.Find<Button>(form, "buttonPreviewEngVoice").PerformClick());
				// The expected line follows SpVoice.Speak's format: voice name, rate 3 and volume
				// 40 from NewVoiceSet, then the sentence, ending in "\n" as the newline.
				Assert.Equal("Microsoft Mike (rate 3, volume 40): You have selected Microsoft Mike as the computer's default voice\n", spoken);
			}
		}

		[Fact]
		public void BarsChangeTheLiveVoice()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.Show();
				// The values reach the live voice at once, without Apply.
				Scroll(Helpers.Find<TrackBar>(form, "RateBar"), -6);
				Scroll(Helpers.Find<TrackBar>(form, "VolumeBar"), 70);
				Assert.Equal(-6, Voice(form).Rate);
				Assert.Equal(70, Voice(form).Volume);
			}
		}

		[Fact]
		public void ResetRestoresTheDefaults()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.Show();
				// These selections give Reset something to undo. The checks show Reset restores
				// the values a new VoiceSettings holds, on the bars and the live voice alike:
				// first English voice, Simplified Chinese, Genie, rate 0, volume 100.
				Helpers.Find<ComboBox>(form, "chinVoice").SelectedIndex = 1;
				Helpers.Find<ComboBox>(form, "msAgent").SelectedIndex = 1;
				Helpers.Find<Button>(form, "buttonReset").PerformClick();
				Assert.Equal("Microsoft Mary", Helpers.Find<ComboBox>(form, "engVoice").SelectedItem);
				Assert.Equal("Microsoft Simplified Chinese", Helpers.Find<ComboBox>(form, "chinVoice").SelectedItem);
				Assert.Equal("Genie", Helpers.Find<ComboBox>(form, "msAgent").SelectedItem);
				Assert.Equal(0, Helpers.Find<TrackBar>(form, "RateBar").Value);
				Assert.Equal(100, Helpers.Find<TrackBar>(form, "VolumeBar").Value);
				Assert.Equal(0, Voice(form).Rate);
				Assert.Equal(100, Voice(form).Volume);
			}
		}

		[Fact]
		public void ApplyHandsTheControlsBack()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.Show();
				Helpers.Find<ComboBox>(form, "engVoice").SelectedIndex = 0;
				Helpers.Find<ComboBox>(form, "chinVoice").SelectedIndex = 1;
				Helpers.Find<ComboBox>(form, "msAgent").SelectedIndex = 0;
				Helpers.Find<TrackBar>(form, "RateBar").Value = -2;
				Helpers.Find<TrackBar>(form, "VolumeBar").Value = 90;
				// The bars are set without raising Scroll, so the returned -2 and 90 show Apply
				// reads the bars themselves. The empty output shows Apply says nothing while the
				// Agent box is off.
				string spoken = Helpers.Output(() => Helpers.Find<Button>(form, "buttonApply").PerformClick());
				Assert.Equal("", spoken);
				Assert.Equal("Microsoft Mary", form.voiceEngName);
				Assert.Equal("Microsoft Traditional Chinese", form.voiceChinName);
				Assert.Equal("Genie", form.currentCharacter);
				Assert.Equal(-2, form.voiceRate);
				Assert.Equal(90, form.voiceVolume);
			}
		}

		[Fact]
		public void CancelKeepsTheFieldsButTheAgentChoice()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.Show();
				Helpers.Find<TrackBar>(form, "RateBar").Value = -2;
				Helpers.Find<CheckBox>(form, "checkboxShowAgent").Checked = true;
				// Cancel leaves voiceRate and voiceEngName at their opening values, but bShowAgent
				// stays true because ticking the box sets that field at once.
				Helpers.Find<Button>(form, "buttonCancel").PerformClick();
				Assert.Equal(3, form.voiceRate);
				Assert.Equal("Microsoft Mike", form.voiceEngName);
				Assert.True(form.bShowAgent);
			}
		}

		[Fact]
		public void TheAgentBoxSwitchesBetweenSpeechAndCharacter()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.Show();
				CheckBox box = Helpers.Find<CheckBox>(form, "checkboxShowAgent");
				// Ticking sets bShowAgent, enables the character list and disables the rate bar;
				// unticking reverses this and re-enables the English preview.
				box.Checked = true;
				Assert.True(form.bShowAgent);
				Assert.True(Helpers.Find<ComboBox>(form, "msAgent").Enabled);
				Assert.False(Helpers.Find<TrackBar>(form, "RateBar").Enabled);
				box.Checked = false;
				Assert.False(form.bShowAgent);
				Assert.False(Helpers.Find<ComboBox>(form, "msAgent").Enabled);
				Assert.True(Helpers.Find<Button>(form, "buttonPreviewEngVoice").Enabled);
			}
		}

		[Fact]
		public void AMissingAgentComponentAsksClearsTheBoxAndOpensTheDownloadPage()
		{
			// With one Agent component gone, ticking the box fails its check; 936 picks the
			// language of the message.
			File.Delete(Path.Combine(windows, "lhsp/tv/tv_enua.dll"));
			string opened = Helpers.Browser();
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.iLanguage = 936;
				form.Show();
				CheckBox box = Helpers.Find<CheckBox>(form, "checkboxShowAgent");
				// Answer clicks OK on every message box raised while the box is ticked and returns
				// their texts. Afterwards the tick must be undone, bShowAgent false and the rate
				// bar enabled again.
				var asked = Helpers.Answer(DialogResult.OK, () => box.Checked = true);
				Assert.NotEmpty(asked);
				Assert.All(asked, text => Assert.StartsWith("MS Agent 需要 L&H TruVoice Engine (American English) 但是并没有找到", text));
				Assert.False(box.Checked);
				Assert.False(form.bShowAgent);
				Assert.True(Helpers.Find<TrackBar>(form, "RateBar").Enabled);
			}
			// The log is read after the form is disposed, and Opened waits up to about five
			// seconds (50 polls of 100 ms) for the script to write it.
			Assert.StartsWith("http://downloads.example/cht/msagent.php\n", Helpers.Opened(opened));
		}

		[Fact]
		public void VoiceLists()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				// A saved voice that is not installed selects the first; the Chinese list joins the
				// 804 voices and then the c04 ones.
				form.voiceEngName = "Microsoft Anna";
				form.voiceChinName = "Microsoft Traditional Chinese";
				form.Show();
				Assert.Equal(0, Helpers.Find<ComboBox>(form, "engVoice").SelectedIndex);
				ComboBox chinese = Helpers.Find<ComboBox>(form, "chinVoice");
				Assert.Equal(new object[] { "Microsoft Simplified Chinese", "Microsoft Traditional Chinese" }, chinese.Items.Cast<object>());
				Assert.Equal(1, chinese.SelectedIndex);
			}
		}

		[Fact]
		public void WithoutCharacterFilesTheAgentBoxIsDisabledAndResetAndApplyKeepTheCharacter()
		{
			// SystemRoot now points at a folder without either .acs file but with the other three
			// Agent files.
			Helpers.WindowsFolder("speech/speech.dll", "msagent/agentsr.dll", "lhsp/tv/tv_enua.dll");
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.bShowAgent = true;
				form.Show();
				CheckBox box = Helpers.Find<CheckBox>(form, "checkboxShowAgent");
				Assert.False(box.Checked);
				Assert.False(box.Enabled);
				Assert.False(Helpers.Find<ComboBox>(form, "msAgent").Enabled);
				// The saved true is cleared on Show because no character file exists.
				Assert.False(form.bShowAgent);
				Helpers.Find<Button>(form, "buttonReset").PerformClick();
				Helpers.Find<Button>(form, "buttonApply").PerformClick();
				// Apply keeps the saved Merlin rather than Reset's Genie, while the rate still
				// comes back as Reset's 0.
				Assert.Equal("Merlin", form.currentCharacter);
				Assert.Equal(0, form.voiceRate);
			}
		}

		[Fact]
		public void WithoutASpeechVoiceTheBarsResetAndApplyStillWork()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.Show();
				// As when the speech engine could not be created in Load.
				VoiceField.SetValue(form, null);
				Scroll(Helpers.Find<TrackBar>(form, "RateBar"), -6);
				Helpers.Find<Button>(form, "buttonReset").PerformClick();
				Scroll(Helpers.Find<TrackBar>(form, "VolumeBar"), 70);
				Helpers.Find<Button>(form, "buttonApply").PerformClick();
				// With no voice, Reset's rate of 0 and the later volume of 70 still pass through
				// the bars to Apply.
				Assert.Equal(0, form.voiceRate);
				Assert.Equal(70, form.voiceVolume);
			}
		}

		[Fact]
		public void ApplyWithTheAgentBoxOnRunsTheCharacter()
		{
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.bShowAgent = true;
				form.Show();
				string shown = Helpers.Output(() => Helpers.Find<Button>(form, "buttonApply").PerformClick());
				// With the box on, Apply runs the saved character through show, speak and hide, in
				// that order.
				Assert.Equal("Merlin: Show\nMerlin says: You have selected to enable MS Agent.\nMerlin: Hide\n", shown);
			}
		}

		[Theory]
		[InlineData("Merlin")]
		[InlineData(null)]
		public void ApplyWithAMissingCharacterFileSaysSoAndOpensTheDownloadPage(string character)
		{
			string opened = Helpers.Browser();
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				// With no saved character none is selected.
				form.currentCharacter = character;
				form.bShowAgent = true;
				form.Show();
				// The file is deleted after Show, so the form opened with it present and only
				// Apply finds it missing. A null character gives the same single message.
				File.Delete(Path.Combine(windows, "msagent/chars/Merlin.acs"));
				var said = Helpers.Answer(DialogResult.OK, () => Helpers.Find<Button>(form, "buttonApply").PerformClick());
				Assert.Equal(new[] { "The MS Agent character is not found. Please download and install it." }, said);
			}
			// The log must hold exactly one line, so the page opens once.
			Assert.Equal("http://downloads.example/cht/msagent.php\n", Helpers.Opened(opened));
		}

		[Fact]
		public void TheChineseVoicesLanguageRanksTheVoiceThatSpeaks()
		{
			// GetLanguage finds the first voice named exactly "Dual", English here, so the text is
			// not converted; the name matches "dual" too, whatever the case, and only the language
			// passed on as optional attribute puts the English "Dual" first.
			Helpers.Voices("a:dual:804", "b:Dual:409", "c:Dual:804");
			using (VoiceSet form = Helpers.NewVoiceSet())
			{
				form.voiceChinName = "Dual";
				form.Show();
				string spoken = Helpers.Output(() => Helpers.Find<Button>(form, "buttonPreviewChinVoice").PerformClick());
				// The case-sensitive prefix rules out the first registered voice, spelled "dual";
				// rate 3 and volume 40 come from NewVoiceSet.
				Assert.StartsWith("Dual (rate 3, volume 40): ", spoken);
			}
		}
	}
}

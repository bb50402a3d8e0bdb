/*
 * Checks VoiceSettings in three areas. First, the defaults a new instance holds. Second, how
 * GetRegistryLanguage turns the Language value under HKLM\SOFTWARE\TorroRo, or the locale when
 * that value is absent, into 950, 936 or 1. Third, that Save and Load round-trip every field
 * through a file, with and without a path, and how they fail. The constructor deletes the TorroRo
 * key before each test, so no stored language carries over.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using Xunit;

namespace MemoryGame.Tests
{
	public class VoiceSettingsTests
	{
		const string TorroRo = "SOFTWARE\\TorroRo";

		public VoiceSettingsTests()
		{
			// The false argument means an absent key throws nothing.
			Registry.LocalMachine.DeleteSubKeyTree(TorroRo, false);
		}

		static VoiceSettings Changed()
		{
			VoiceSettings settings = new VoiceSettings();
			settings.VoiceEngName = "Microsoft Sam";
			settings.VoiceChinName = "Microsoft Traditional Chinese";
			settings.VoiceRate = -4;
			settings.VoiceVolume = 35;
			settings.CurrentCharacter = "Merlin";
			settings.Language = 936;
			settings.ShowAgent = true;
			return settings;
		}

		static void AssertChanged(VoiceSettings settings)
		{
			Assert.Equal("Microsoft Sam", settings.VoiceEngName);
			Assert.Equal("Microsoft Traditional Chinese", settings.VoiceChinName);
			Assert.Equal(-4, settings.VoiceRate);
			Assert.Equal(35, settings.VoiceVolume);
			Assert.Equal("Merlin", settings.CurrentCharacter);
			Assert.Equal(936, settings.Language);
			Assert.True(settings.ShowAgent);
		}

		[Fact]
		public void NewSettingsHoldTheDefaults()
		{
			VoiceSettings settings = new VoiceSettings();
			Assert.Equal("Microsoft Mary", settings.VoiceEngName);
			Assert.Equal("Microsoft Simplified Chinese", settings.VoiceChinName);
			Assert.Equal(0, settings.VoiceRate);
			Assert.Equal(100, settings.VoiceVolume);
			Assert.Equal("Genie", settings.CurrentCharacter);
			Assert.Equal(1, settings.Language);
			Assert.False(settings.ShowAgent);
		}

		[Theory]
		[InlineData("zh-TW", 950)]
		[InlineData("zh-CN", 936)]
		[InlineData("en-US", 1)]
		public void RegistryLanguageComesFromTheStoredValue(string stored, int language)
		{
			// Stored names map to codes: zh-TW to 950, zh-CN to 936, en-US to 1.
			Registry.LocalMachine.CreateSubKey(TorroRo).SetValue("Language", stored);
			Assert.Equal(language, new VoiceSettings().GetRegistryLanguage());
		}

		[Theory]
		[InlineData("zh_TW.UTF-8", 950, "zh-TW")]
		[InlineData("zh_CN.UTF-8", 936, "zh-CN")]
		[InlineData("de_DE.UTF-8", 1, "en-US")]
		public void WithoutAStoredValueTheOemCodePageChoosesAndIsWrittenBack(string locale, int language, string written)
		{
			// The key exists but has no Language value. The locale in LC_ALL must then choose the
			// language, and that choice is written back as a name. Any locale other than the two
			// Chinese ones, de_DE here, gives 1 and en-US.
			Registry.LocalMachine.CreateSubKey(TorroRo).Close();
			string saved = Environment.GetEnvironmentVariable("LC_ALL");
			Environment.SetEnvironmentVariable("LC_ALL", locale);
			try
			{
				Assert.Equal(language, new VoiceSettings().GetRegistryLanguage());
			}
			finally
			{
				// Restored even when the assert fails, so later tests keep the original locale.
				Environment.SetEnvironmentVariable("LC_ALL", saved);
			}
			Assert.Equal(written, Registry.LocalMachine.OpenSubKey(TorroRo).GetValue("Language"));
		}

		[Fact]
		public void SaveAndLoadRoundTripEverySetting()
		{
			string path = Path.Combine(Helpers.TempFolder(), "MemoryVoice.cfg");
			// Changed moves every field off its default, so AssertChanged fails on any field that
			// Save or Load drops.
			Assert.True(Changed().Save(path));
			AssertChanged(VoiceSettings.Load(path));
		}

		[Fact]
		public void TheParameterlessLoadAndSaveUseTheGamesFolder()
		{
			string config = Helpers.TempFolder();
			// ApplicationData follows XDG_CONFIG_HOME here. The game's folder is created first, as
			// Main does, because Save needs it to exist.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
			Directory.CreateDirectory(Path.Combine(config, "Next Memory Game"));
			Assert.True(Changed().Save());
			Assert.True(File.Exists(Path.Combine(config, "Next Memory Game", "MemoryVoice.cfg")));
			AssertChanged(VoiceSettings.Load());
		}

		[Fact]
		public void LoadAndSaveErrorPaths()
		{
			string folder = Helpers.TempFolder();
			// A missing file and a missing folder both load defaults, shown by volume 100; saving
			// into a missing folder returns false instead of throwing.
			Assert.Equal(100, VoiceSettings.Load(Path.Combine(folder, "missing.cfg")).VoiceVolume);
			Assert.Equal(100, VoiceSettings.Load(Path.Combine(folder, "missing", "MemoryVoice.cfg")).VoiceVolume);
			Assert.False(new VoiceSettings().Save(Path.Combine(folder, "missing", "MemoryVoice.cfg")));

			string other = Path.Combine(folder, "other.cfg");
			using (FileStream stream = File.Create(other))
			{
				// A file holding another serialized type makes Load throw SerializationException
				// instead of returning defaults.
				new BinaryFormatter().Serialize(stream, new System.Collections.ArrayList());
			}
			Assert.Throws<SerializationException>(() => VoiceSettings.Load(other));
		}
	}
}

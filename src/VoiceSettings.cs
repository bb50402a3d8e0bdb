/*
 * Holds per-user speech and display preferences and persists them as a binary-serialized file
 * under the user's application data folder. Construction fills defaults, including a language
 * number from the HKLM TorroRo key, and writes a language value there first if the key has none.
 * The parameterless Load and Save build the fixed path and hand off to the path overloads. Load
 * falls back to defaults when the file is missing, and its binder accepts only VoiceSettings.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using System.Windows.Forms;

using NextGame_Shared;

namespace MemoryGame
{
	/// <summary>
	/// This class defines the VoiceSettings class
	/// </summary>
	/// 
	[Serializable]
	public class VoiceSettings
	{
		/// <summary>
		/// Joined under ApplicationData\Next Memory Game by the parameterless Load and Save.
		/// </summary>
		private const string default_filename = "MemoryVoice.cfg";
		private string voiceEngName;
		private string voiceChinName;
		private int voiceRate;
		private int voiceVolume;
		private string currentCharacter;
		private int iLanguage;
		private bool	bShowAgent; 

		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern int GetOEMCP();

		public VoiceSettings()

		{
			setDefaultValues();
		}

		/// <summary>
		/// Returns 950 for zh-TW, 936 for zh-CN and 1 otherwise, including when the key is absent.
		/// If the key exists but has no Language value, the OEM code page picks one and it is
		/// written back, so later calls read the stored string instead.
		/// </summary>
		public int GetRegistryLanguage()
		{
			string strLanguage=null; 
			RegistryKey key = Registry.LocalMachine;
			key = key.OpenSubKey("SOFTWARE\\TorroRo",false);
			if (key != null)
			{
				if (key.GetValue("Language") != null)
					strLanguage = key.GetValue("Language").ToString(); 
				else
				{
					int ANSICode = GetOEMCP();
					if(ANSICode == 950)
						strLanguage = "zh-TW";
					else if(ANSICode == 936)
						strLanguage = "zh-CN";
					else strLanguage = "en-US"; 

					// Opening the key for writing can fail without sufficient rights;
					// SetRegistryEntry catches that and shows a message, and the value computed
					// here is still returned.
					SetRegistryEntry("Language", strLanguage);
				}
		
				key.Close();
				if(strLanguage == null)
					return 1;			// 1 => en-US
				else 
				{
					if(strLanguage == "zh-TW")
						return 950; 
					if (strLanguage == "zh-CN")
						return 936;
					return 1;
				}
			}
			else return 1; 
		}

		public void SetRegistryEntry(string theEntry, string theEntryValue)
		{
			RegistryKey key = Registry.LocalMachine;
			try
			{
				key = key.OpenSubKey("SOFTWARE\\TorroRo", true);
				if (key != null)
				{
					key.SetValue (theEntry, theEntryValue);
					key.Close();
				}
			}
			catch
			{
				MessageBox.Show("You do not have right to set the " + theEntryValue); 
			}
		}
		
		public void setDefaultValues()
		{
			// Vista and later get Anna as the English voice and earlier systems get Mary; Load
			// applies the same swap to files saved with Mary.
			if(SharedCode.IsVista () )
			{	
				voiceEngName		= "Microsoft Anna";
			}
			else
				voiceEngName		= "Microsoft Mary";

			voiceChinName		= "Microsoft Simplified Chinese";
			voiceRate			= 0;
			voiceVolume			= 100;
			currentCharacter	= "Genie";
			// BinaryFormatter does not run this constructor, so a loaded file keeps its stored
			// language rather than re-reading the registry.
			iLanguage = GetRegistryLanguage();
			bShowAgent = false; 
		}

		/// <summary>
    /// This method is created to load the settings file from given path.
    /// </summary>
    /// <param name="path">Full path to the settings file.</param>
    /// <returns>returns the loaded settings.</returns>
public static VoiceSettings Load(string path)
		{
			try
			{
				using (FileStream fs = new FileStream(path, FileMode.Open))
				{
					IFormatter formatter = new BinaryFormatter();
					// A type other than VoiceSettings named in the stream raises
					// SerializationException, which propagates like every other error except
					// FileNotFoundException and DirectoryNotFoundException.
					formatter.Binder = new VoiceSettingsBinder();
					VoiceSettings voiceSettings = (formatter.Deserialize(fs)) as VoiceSettings;
					// For example, a saved "Microsoft Mary" loaded on Vista becomes "Microsoft Anna";
					// other names are kept.
					if (voiceSettings.voiceEngName.IndexOf("Microsoft Mary") >= 0 && SharedCode.IsVista())
						voiceSettings.voiceEngName = "Microsoft Anna";
					return voiceSettings;
				}
			} 
			catch (FileNotFoundException)
			{
				// A missing file yields a fresh defaults object instead of an error.
				return new VoiceSettings();
			}
			catch (DirectoryNotFoundException)
			{
				// So does a missing Next Memory Game folder, as on the first run.
				return new VoiceSettings();
			}
		}

		/// <summary>
		///  This method is created to save the settings file to given path.
		/// </summary>
		/// <param name="path">Full path to the settings file.</param>
		/// <returns>true if the settings were saved.</returns>
		public bool Save(string path)
		{
			try
			{
				// FileMode.Create overwrites an existing file; a missing Next Memory Game folder
				// raises DirectoryNotFoundException, an IOException, so Save returns false.
				using (FileStream fs = new FileStream(path, FileMode.Create))
				{
					IFormatter formatter = new BinaryFormatter();
					formatter.Serialize(fs, this);
				}
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// This method is created to load the settings file.
		/// </summary>
		/// <returns>returns the loaded settings.</returns>
		public static VoiceSettings Load()
		{
			string GameDir = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); 
			return Load(GameDir + "\\Next Memory Game\\" + default_filename);

		}
		/// <summary>
		/// This method is created to save the settings file.
		/// </summary>
		/// <returns>true if the settings were saved.</returns>
		public bool Save()
		{
			string GameDir = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); 
			return Save(GameDir + "\\Next Memory Game\\" + default_filename);
		}

		/// <summary>
		///  Property VoiceRate is used to set or get the speak rate.
		/// </summary>
		public int VoiceRate
		{
			set { voiceRate = value;}
			get { return voiceRate;}
		}

		/// <summary>
		///  Property VoiceVolume is used to set or get the speak volume.
		/// </summary>
		public int VoiceVolume
		{
			set { voiceVolume = value;}
			get { return voiceVolume;}
		}

		public int Language
		{
			set {	iLanguage = value; }
			get { return iLanguage; }
		}

		public string VoiceEngName
		{
			set { voiceEngName = value;}
			get { return voiceEngName;}
		}

		public string VoiceChinName
		{
			set { voiceChinName = value;}
			get { return voiceChinName;}
		}

		public string CurrentCharacter
		{
			set { currentCharacter = value;}
			get { return currentCharacter;}
		}

		public bool ShowAgent
		{
			set { bShowAgent = value;}
			get { return bShowAgent;}
		}

		/// <summary>
		/// Allows only the settings type to be read back from the settings file.
		/// </summary>
		private sealed class VoiceSettingsBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(VoiceSettings).FullName)
					return typeof(VoiceSettings);
				throw new SerializationException("Unexpected type in settings file: " + typeName);
			}
		}
	}
}

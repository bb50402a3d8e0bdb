/*
 * Does the game's part around the dialogs: loads the saved voice settings, asks for the players'
 * names, then shows the voice settings and saves what the player applies.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MemoryGame
{
	public class Program
	{
		[STAThread]
		static void Main()
		{
			// The game's data folder; VoiceSettings.Save() fails without it.
			Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), NextGame_Shared.SharedCode.szTitle));
			VoiceSettings settings = VoiceSettings.Load();

			NameForm nameForm = new NameForm();
			nameForm.strPlayer1 = "Player 1";
			nameForm.strPlayer2 = "Player 2";
			nameForm.iLanguage = settings.Language;
			if (nameForm.ShowDialog() == DialogResult.OK)
			{
				Console.WriteLine("Players: {0} and {1}", nameForm.strPlayer1, nameForm.strPlayer2);
			}

			VoiceSet voiceSet = new VoiceSet(null);
			voiceSet.voiceEngName = settings.VoiceEngName;
			voiceSet.voiceChinName = settings.VoiceChinName;
			voiceSet.voiceRate = settings.VoiceRate;
			voiceSet.voiceVolume = settings.VoiceVolume;
			voiceSet.currentCharacter = settings.CurrentCharacter;
			voiceSet.bShowAgent = settings.ShowAgent;
			voiceSet.iLanguage = settings.Language;
			if (voiceSet.ShowDialog() == DialogResult.OK)
			{
				settings.VoiceEngName = voiceSet.voiceEngName;
				settings.VoiceChinName = voiceSet.voiceChinName;
				settings.VoiceRate = voiceSet.voiceRate;
				settings.VoiceVolume = voiceSet.voiceVolume;
				settings.CurrentCharacter = voiceSet.currentCharacter;
				settings.ShowAgent = voiceSet.bShowAgent;
				bool saved = settings.Save();
				Console.WriteLine("Saved: English voice {0}, Chinese voice {1}, rate {2}, volume {3}, character {4}, show Agent {5}; Save {6}",
					settings.VoiceEngName, settings.VoiceChinName, settings.VoiceRate, settings.VoiceVolume, settings.CurrentCharacter, settings.ShowAgent, saved ? "succeeded" : "failed");
			}
		}
	}
}

/*
 * Stand-in for AgentObjects, the interop assembly of the Microsoft Agent character engine. A
 * character is loaded from its .acs file; what it would show or say is written to standard
 * output instead of being animated.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AgentObjects
{
	public interface IAgentCtlCharacterEx
	{
		int LanguageID { get; set; }
		bool SoundEffectsOn { get; set; }
		void Show(object Fast);
		void Speak(object Text, object Url);
		void Hide(object Fast);
		void Stop(object Request);
	}

	public class AgentCharacters
	{
		private Dictionary<string, IAgentCtlCharacterEx> loaded = new Dictionary<string, IAgentCtlCharacterEx>();

		public IAgentCtlCharacterEx this[string CharacterID]
		{
			get { return loaded[CharacterID]; }
		}

		/// <summary>
		/// LoadKey is the path of the character's .acs file.
		/// </summary>
		public void Load(string CharacterID, object LoadKey)
		{
			if (!File.Exists((string)LoadKey))
				throw new FileNotFoundException("Agent character not found", (string)LoadKey);
			loaded[CharacterID] = new AgentCharacter(CharacterID);
		}

		public void Unload(string CharacterID)
		{
			loaded.Remove(CharacterID);
		}
	}

	internal class AgentCharacter : IAgentCtlCharacterEx
	{
		private string name;

		public AgentCharacter(string name)
		{
			this.name = name;
		}

		public int LanguageID { get; set; }
		public bool SoundEffectsOn { get; set; }

		public void Show(object Fast)
		{
			Console.WriteLine(name + ": Show");
		}

		public void Speak(object Text, object Url)
		{
			Console.WriteLine(name + " says: " + Text);
		}

		public void Hide(object Fast)
		{
			Console.WriteLine(name + ": Hide");
		}

		public void Stop(object Request)
		{
			Console.WriteLine(name + ": Stop");
		}
	}
}

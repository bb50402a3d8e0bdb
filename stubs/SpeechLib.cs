/*
 * Stand-in for SpeechLib, the interop assembly of the Windows text-to-speech engine (SAPI 5). The
 * voices are read where SAPI keeps them, under HKLM\SOFTWARE\Microsoft\Speech\Voices\Tokens, and
 * Speak writes what would be said to standard output in place of the sound device.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace SpeechLib
{
	public enum SpeechVoiceSpeakFlags
	{
		SVSFlagsAsync = 1,
		SVSFPurgeBeforeSpeak = 2,
		SVSFIsXML = 8
	}

	public interface ISpeechObjectToken
	{
		string GetAttribute(string AttributeName);
	}

	public interface ISpeechObjectTokens : IEnumerable
	{
		ISpeechObjectToken Item(int Index);
	}

	public class SpVoice
	{
		public int Rate;
		public int Volume = 100;
		public ISpeechObjectToken Voice;

		/// <summary>
		/// Keeps the voices that match every Attr=Value pair of the required string, those that
		/// match more pairs of the optional string first, otherwise in registry order.
		/// </summary>
		public ISpeechObjectTokens GetVoices(string RequiredAttributes, string OptionalAttributes)
		{
			VoiceTokens voices = new VoiceTokens();
			RegistryKey tokens = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Speech\\Voices\\Tokens");
			if (tokens == null)
				return voices;

			// Windows lists subkeys in alphabetical order, Mono's registry in no set order.
			string[] names = tokens.GetSubKeyNames();
			Array.Sort(names, StringComparer.OrdinalIgnoreCase);
			int required = Pairs(RequiredAttributes).Length;
			List<VoiceToken> all = new List<VoiceToken>();
			foreach (string name in names)
			{
				VoiceToken token = new VoiceToken();
				RegistryKey attributes = tokens.OpenSubKey(name + "\\Attributes");
				if (attributes != null)
				{
					foreach (string attribute in attributes.GetValueNames())
						token.Attributes[attribute] = attributes.GetValue(attribute).ToString();
					attributes.Close();
				}
				if (token.Matches(RequiredAttributes) == required)
					all.Add(token);
			}
			tokens.Close();

			voices.AddRange(all.OrderByDescending(token => token.Matches(OptionalAttributes)));
			return voices;
		}

		/// <summary>
		/// Empty text only purges what is queued, so nothing is written.
		/// </summary>
		public int Speak(string Text, SpeechVoiceSpeakFlags Flags)
		{
			if (Text.Length > 0)
				Console.WriteLine("{0} (rate {1}, volume {2}): {3}", Voice.GetAttribute("Name"), Rate, Volume, Text);
			return 0;
		}

		internal static string[] Pairs(string attributes)
		{
			return attributes.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}

	public class SpVoiceClass : SpVoice
	{
	}

	internal class VoiceTokens : List<ISpeechObjectToken>, ISpeechObjectTokens
	{
		public ISpeechObjectToken Item(int Index)
		{
			return this[Index];
		}
	}

	internal class VoiceToken : ISpeechObjectToken
	{
		public Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public string GetAttribute(string AttributeName)
		{
			string value;
			return Attributes.TryGetValue(AttributeName, out value) ? value : "";
		}

		/// <summary>
		/// Counts the Attr=Value pairs this voice matches. Language matches when one of the voice's
		/// hex ids, separated by ';', is the value; other attributes compare whole values.
		/// </summary>
		public int Matches(string attributes)
		{
			int count = 0;
			foreach (string pair in SpVoice.Pairs(attributes))
			{
				int equals = pair.IndexOf('=');
				string name = equals < 0 ? pair : pair.Substring(0, equals);
				string value = equals < 0 ? "" : pair.Substring(equals + 1);
				string[] candidates = name.Equals("Language", StringComparison.OrdinalIgnoreCase) ? GetAttribute(name).Split(';') : new string[] { GetAttribute(name) };
				if (candidates.Any(candidate => candidate.Equals(value, StringComparison.OrdinalIgnoreCase)))
					count++;
			}
			return count;
		}
	}
}

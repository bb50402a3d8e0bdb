/*
 * What the tests share: standard output captured, a Windows folder, installed voices and a browser
 * of their own, and answers to the message boxes the dialogs raise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MemoryGame.Tests
{
	static class Helpers
	{
		public static readonly string[] AgentFiles = { "msagent/chars/Genie.acs", "msagent/chars/Merlin.acs", "speech/speech.dll", "msagent/agentsr.dll", "lhsp/tv/tv_enua.dll" };
		const string Tokens = "SOFTWARE\\Microsoft\\Speech\\Voices\\Tokens";

		public static string TempFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// Makes a new folder holding the given files stand for the Windows folder (SystemRoot).
		/// </summary>
		public static string WindowsFolder(params string[] files)
		{
			string folder = TempFolder();
			foreach (string file in files)
			{
				string path = Path.Combine(folder, file);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, "");
			}
			Environment.SetEnvironmentVariable("SystemRoot", folder);
			return folder;
		}

		/// <summary>
		/// Installs the voices, each given as "key:Name:Language", in place of any others.
		/// </summary>
		public static void Voices(params string[] voices)
		{
			Registry.LocalMachine.DeleteSubKeyTree(Tokens, false);
			foreach (string voice in voices)
			{
				string[] parts = voice.Split(':');
				using (RegistryKey attributes = Registry.LocalMachine.CreateSubKey(Tokens + "\\" + parts[0] + "\\Attributes"))
				{
					attributes.SetValue("Name", parts[1]);
					attributes.SetValue("Language", parts[2]);
				}
			}
		}

		public static void StandardVoices()
		{
			Voices("a:Microsoft Mary:409", "b:Microsoft Mike:409", "c:Microsoft Simplified Chinese:804", "d:Microsoft Traditional Chinese:C04");
		}

		public static VoiceSet NewVoiceSet()
		{
			VoiceSet form = new VoiceSet(null);
			form.voiceEngName = "Microsoft Mike";
			form.voiceChinName = "Microsoft Simplified Chinese";
			form.voiceRate = 3;
			form.voiceVolume = 40;
			form.currentCharacter = "Merlin";
			form.iLanguage = 1;
			return form;
		}

		public static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		public static string Output(Action action)
		{
			TextWriter standardOutput = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(standardOutput);
			}
			return output.ToString();
		}

		/// <summary>
		/// Closes each message box that the action raises with the given result and returns their
		/// texts, read from Mono's message box form.
		/// </summary>
		public static List<string> Answer(DialogResult result, Action action)
		{
			List<string> texts = new List<string>();
			HashSet<Form> answered = new HashSet<Form>();
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				timer.Interval = 100;
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
					{
						FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						if (text != null && answered.Add(form))
						{
							texts.Add((string)text.GetValue(form));
							form.DialogResult = result;
						}
					}
				};
				timer.Start();
				action();
			}
			return texts;
		}

		/// <summary>
		/// Puts an IExplore first on PATH that appends its arguments to the returned file.
		/// </summary>
		public static string Browser()
		{
			string folder = TempFolder();
			string script = Path.Combine(folder, "IExplore");
			string log = Path.Combine(folder, "opened");
			File.WriteAllText(script, "#!/bin/sh\necho \"$*\" >> '" + log + "'\n");
			System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
			return log;
		}

		public static string Opened(string log)
		{
			for (int i = 0; i < 50 && !File.Exists(log); i++)
				Thread.Sleep(100);
			return File.Exists(log) ? File.ReadAllText(log) : "";
		}
	}
}

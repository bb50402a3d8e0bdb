/*
 * Code shared by the game's forms: the title that captions their message boxes and the check for
 * Windows Vista or later, which decides the default English voice and whether the Agent control
 * is built at all.
 */
using System;

namespace NextGame_Shared
{
	public class SharedCode
	{
		/// <summary>
		/// The game's title, also the name of its folder under ApplicationData.
		/// </summary>
		public const string szTitle = "Next Memory Game";

		/// <summary>
		/// True on Windows NT 6 (Vista) or later; false on earlier Windows and on any other system.
		/// </summary>
		public static bool IsVista()
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
		}
	}
}

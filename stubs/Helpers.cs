// Stand-ins for TestStand's helper libraries (TSUtils, ThemeServices, ModuleUI and the namespaces the tool's files name),
// which no registry serves: small working replacements with only the members the tool calls.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Engine
{
	public interface IEngine
	{
		int DisplayMessageBox(string title, string message, MsgBoxTypes type);
	}
}

namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
	/// Makes a dialog modal to TestStand's windows; the stand-in host has no other windows to disable.
	/// </summary>
	public class MakeModal : IDisposable
	{
		public MakeModal(Interop.API.Engine engine)
		{
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Shows the help topic in a plain window that does not block its caller.
	/// </summary>
	public static class TSHelpManager
	{
		public static void DisplayHelpTopic(Interop.API.Engine engine, int topicId)
		{
			var form = new Form { Name = "HelpTopic" + topicId, Text = "TestStand Help", Width = 360, Height = 120 };
			form.Controls.Add(new Label { Text = "Help topic " + topicId + " (TestStand Help is not installed here).", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
			form.Show();
		}
	}
}

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices
{
	/// <summary>
	/// Applies TestStand's theme to a form; the stand-in host has no theme, so forms keep the system look.
	/// Setting the client size again makes Mono size the window to it (Mono shrinks a form whose border style changes after its ClientSize).
	/// </summary>
	public static class UIStyler
	{
		public static void ApplyStyle(Form form)
		{
			form.ClientSize = form.ClientSize;
		}
	}
}

namespace TestStandAPIHelpers
{
	public static class MiscUtil
	{
		public static bool LV12OrLaterRunTimeEngineIsInstalled()
		{
			string installed;
			return Engine.mCurrentSettings.TryGetValue("LabVIEW2012OrLaterRTEInstalled", out installed) && installed == "true";
		}

		public static string StringReplaceIgnoreCase(string text, string oldValue, string newValue)
		{
			return Regex.Replace(text ?? "", Regex.Escape(oldValue), match => newValue, RegexOptions.IgnoreCase);
		}
	}
}

namespace TSModuleUI
{
	/// <summary>
	/// Placeholder: the tool names this namespace but calls nothing in it.
	/// </summary>
	public static class Placeholder
	{
	}
}

namespace PluginUtils
{
	/// <summary>
	/// Placeholder: the tool names this namespace but calls nothing in it.
	/// </summary>
	public static class Placeholder
	{
	}
}

namespace ModuleUI
{
	/// <summary>
	/// LabVIEW version strings such as "23.0.1f2" or "5.1.0.49152": parsing and comparing.
	/// </summary>
	public static class LabVIEWUtils
	{
		private const string MinimumVersion = "17.0";

		public static void ParseLVVersionString(string version, out int major, out int minor, out int bugfix)
		{
			MatchCollection numbers = Regex.Matches(version ?? "", @"\d+");
			major = numbers.Count > 0 ? int.Parse(numbers[0].Value) : 0;
			minor = numbers.Count > 1 ? int.Parse(numbers[1].Value) : 0;
			bugfix = numbers.Count > 2 ? int.Parse(numbers[2].Value) : 0;
		}

		public static int LVVersionCompare(string version1, string version2, out bool versionsWereCompatible)
		{
			int major1, minor1, bugfix1, major2, minor2, bugfix2;
			ParseLVVersionString(version1, out major1, out minor1, out bugfix1);
			ParseLVVersionString(version2, out major2, out minor2, out bugfix2);
			versionsWereCompatible = Regex.IsMatch(version1 ?? "", @"\d") && Regex.IsMatch(version2 ?? "", @"\d");
			return new Version(major1, minor1, bugfix1).CompareTo(new Version(major2, minor2, bugfix2));
		}

		public static bool LVVersionIsMinimumVersionOrGreater(string version)
		{
			bool versionsWereCompatible;
			return LVVersionCompare(version, MinimumVersion, out versionsWereCompatible) >= 0 && versionsWereCompatible;
		}
	}
}

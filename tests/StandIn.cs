using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using NationalInstruments.TestStand.Interop.API;

namespace UpdateVICalls.Tests
{
	/// <summary>
	/// A temporary folder with the stand-in engine's settings and the stand-in files a test writes.
	/// </summary>
	internal class StandIn
	{
		public readonly string Root = Path.Combine(Path.GetTempPath(), "UpdateVICallsTests", Guid.NewGuid().ToString("N"));

		public StandIn(string settings = "LabVIEWServer = RunTimeEngine\nLabVIEWNXGInstalled = true\nIs64Bit = true")
		{
			Directory.CreateDirectory(Root);
			File.WriteAllText(PathOf("settings.cfg"), settings + "\nLabVIEWVersion = 23.0\nLabVIEWNXGVersion = 5.1.0\nUser = operator1\nToolsDirectory = .\nResourceFolders = " + AppDomain.CurrentDomain.BaseDirectory + "\n");
		}

		public string PathOf(string relativePath)
		{
			string path = Path.Combine(Root, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			return path;
		}

		public string Write(string relativePath, string text)
		{
			File.WriteAllText(PathOf(relativePath), text);
			return PathOf(relativePath);
		}

		public string WriteSeq(string relativePath, string steps = "<Step Name=\"Say Hello\" Adapter=\"None Adapter\" StepType=\"Action\"/>", string password = null, string type = "Normal")
		{
			string hash = password == null ? "" : " PasswordHash=\"" + BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "") + "\"";
			return Write(relativePath, "<SequenceFile Type=\"" + type + "\"" + hash + "><Sequence Name=\"MainSequence\">" + steps + "</Sequence></SequenceFile>");
		}

		public Engine NewEngine(string extraSettings = "")
		{
			File.AppendAllText(PathOf("settings.cfg"), extraSettings);
			return new Engine(PathOf("settings.cfg"));
		}

		public static UpdateVICallsConfiguration Config(SequenceFileSourceCategories source, bool update = false)
		{
			return new UpdateVICallsConfiguration { SequenceFileSourceCategory = source, ProcessGVI = true, UpdateGVIPrototype = update };
		}

		public string Run(UpdateVICallsConfiguration config, Engine engine = null)
		{
			var log = new StringBuilder();
			var processor = new UpdateVICallsProcessor(engine ?? NewEngine());
			processor.RegisterLogListener(message => log.Append(message));
			processor.ProcessSequenceFiles(config);
			return log.ToString();
		}
	}
}

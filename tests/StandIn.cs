/*
 * Builds the files every test works on and runs the processor over them. Each instance owns a
 * unique folder under the temp path and writes settings.cfg there for Engine to read. The
 * constructor's argument replaces the adapter lines, and fixed lines for versions, the user, the
 * tools folder and the resource folder are appended. Sequence, project and GLL files are written
 * as XML text. NewEngine adds more settings before creating an Engine, and Run makes an engine
 * when none is passed and returns the collected log.
 */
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
		/// <summary>
		/// The "N" format gives 32 hex digits without dashes, so each instance, and thus each test,
		/// gets its own folder.
		/// </summary>
		public readonly string Root = Path.Combine(Path.GetTempPath(), "UpdateVICallsTests", Guid.NewGuid().ToString("N"));

		public StandIn(string settings = "LabVIEWServer = RunTimeEngine\nLabVIEWNXGInstalled = true\nIs64Bit = true")
		{
			Directory.CreateDirectory(Root);
			// ResourceFolders points at the test binaries' folder, which is where Translator's
			// lookups in ProcessorTests are resolved.
			File.WriteAllText(PathOf("settings.cfg"), settings + "\nLabVIEWVersion = 23.0\nLabVIEWNXGVersion = 5.1.0\nUser = operator1\nToolsDirectory = .\nResourceFolders = " + AppDomain.CurrentDomain.BaseDirectory + "\n");
		}

		public string PathOf(string relativePath)
		{
			// PathOf creates the parent folders as a side effect, so nested paths such as
			// "sub/deeper/b.seq" can be written directly.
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
			// The password's UTF-8 bytes are hashed with SHA-256 and written as hex with
			// BitConverter's dashes removed, which gives 64 uppercase hex characters. A null
			// password adds no attribute, so the file is not locked.
			string hash = password == null ? "" : " PasswordHash=\"" + BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "") + "\"";
			return Write(relativePath, "<SequenceFile Type=\"" + type + "\"" + hash + "><Sequence Name=\"MainSequence\">" + steps + "</Sequence></SequenceFile>");
		}

		/// <summary>
		/// A stand-in NXG project and G library: Add (two parameters), Point (a cluster of x and z) and Busy (running).
		/// </summary>
		public void WriteNXGFiles()
		{
			// The project names GVIs without the library prefix, while the GLL uses the "Math::"
			// qualified names together with their checksums and parameters.
			Write("Math.lvproject", "<Project><GVI QualifiedName=\"Add.gvi\" Path=\"Add.gvi\" Version=\"5.0.0\"/><GVI QualifiedName=\"Point.gvi\" Version=\"5.0.0\"/><GVI QualifiedName=\"Busy.gvi\" Version=\"5.0.0\"/></Project>");
			Write("Math.gll", "<GLL><GVI QualifiedName=\"Math::Add.gvi\" Version=\"5.0.0\" Checksum=\"200\" Description=\"Adds two numbers\">"
				+ "<Parameter Name=\"x\" Category=\"Input\" Type=\"Number\" TypeDisplayString=\"Number\"/><Parameter Name=\"sum\" Category=\"Output\" Type=\"Number\" TypeDisplayString=\"Number\"/></GVI>"
				+ "<GVI QualifiedName=\"Math::Point.gvi\" Version=\"5.0.0\" Checksum=\"300\" Description=\"\"><Parameter Name=\"point\" Category=\"Cluster\" Type=\"Cluster\" TypeDisplayString=\"Point\">"
				+ "<Parameter Name=\"x\" Category=\"Input\" Type=\"Number\"/><Parameter Name=\"z\" Category=\"Input\" Type=\"Number\"/></Parameter></GVI>"
				+ "<GVI QualifiedName=\"Math::Busy.gvi\" Version=\"5.0.0\" Checksum=\"400\" Description=\"\" Running=\"true\"/></GLL>");
		}

		/// <summary>
		/// An LabVIEW NXG adapter step, or an asynchronous GVI step when asynchronous is true.
		/// </summary>
		public static string NXGStep(string name, string gvi, string checksum, string description = "Adds two numbers", string project = "Math.lvproject", string gll = "Math.gll", int options = 0, string parameters = "", bool asynchronous = false)
		{
			// Both step forms share this fragment. It starts with attributes, so each prefix must
			// end inside an open Prop tag. It closes the Parameters Prop and that enclosing Prop.
			string data = " ProjectPath=\"" + project + "\" GLLPath=\"" + gll + "\" QualifiedName=\"Math::" + gvi + "\" ModuleQualifiedName=\"" + gvi + "\" VICallOptions=\"" + options
				+ "\" Checksum=\"" + checksum + "\" Description=\"" + description + "\"><Prop Name=\"Parameters\">" + parameters + "</Prop></Prop>";
			// The synchronous form nests the data as SData under a TS Prop, while the asynchronous
			// form puts it in a GVIModule Prop directly on the step.
			return asynchronous
				? "<Step Name=\"" + name + "\" Adapter=\"Sequence Adapter\" StepType=\"NI_LVNXG_RunGVIAsynchronously\"><Prop Name=\"GVIModule\"" + data + "</Step>"
				: "<Step Name=\"" + name + "\" Adapter=\"LabVIEW NXG Adapter\" StepType=\"Action\"><Prop Name=\"TS\"><Prop Name=\"SData\"" + data + "</Prop></Step>";
		}

		public Engine NewEngine(string extraSettings = "")
		{
			// The extra settings are appended after the constructor's lines, which end in "\n", so
			// each added line starts on its own line. Every call appends again.
			File.AppendAllText(PathOf("settings.cfg"), extraSettings);
			return new Engine(PathOf("settings.cfg"));
		}

		public static UpdateVICallsConfiguration Config(SequenceFileSourceCategories source, bool update = false)
		{
			// Every configuration built here turns on ProcessGVI. Callers set the source paths and
			// any other flags afterwards.
			return new UpdateVICallsConfiguration { SequenceFileSourceCategory = source, ProcessGVI = true, UpdateGVIPrototype = update };
		}

		public string Run(UpdateVICallsConfiguration config, Engine engine = null)
		{
			var log = new StringBuilder();
			var processor = new UpdateVICallsProcessor(engine ?? NewEngine());
			// Messages are appended exactly as sent, with no separators, so the returned text is
			// the full log as the processor emitted it.
			processor.RegisterLogListener(message => log.Append(message));
			processor.ProcessSequenceFiles(config);
			return log.ToString();
		}
	}
}

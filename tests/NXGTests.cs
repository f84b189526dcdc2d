/*
 * Runs UpdateVICallsProcessor over LabVIEW NXG steps and checks both the log text and the saved
 * sequence file. Each test builds a fresh StandIn, writes the NXG project and GLL, writes a
 * sequence of steps, and then calls the local Run helper, sometimes twice on one file to see what
 * the first run saved. The result depends on checksums: the GLL lists Add as 200, Point as 300 and
 * Busy as 400. A step written with a different checksum is reported as a changed prototype, and
 * one with the GLL's checksum is reported as unchanged.
 */
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace UpdateVICalls.Tests
{
	public class NXGTests
	{
		/// <summary>
		/// The step-side parameters are x and y, while the GLL's Add has x and sum. So an update
		/// reports sum as added and y as deleted, and x is kept.
		/// </summary>
		private const string AddParameters = "<Prop Name=\"x\" Category=\"Input\" Type=\"Number\" TypeDisplayString=\"Number\" ValueExpr=\"Locals.x\" UseDefaultValue=\"false\"/>"
			+ "<Prop Name=\"y\" Category=\"Input\" Type=\"Number\" TypeDisplayString=\"Number\" ValueExpr=\"Locals.y\" UseDefaultValue=\"false\"/>";

		/// <summary>
		/// Turns the flags into a configuration for one specific sequence file. The update argument
		/// is passed as update || force, so forcing a reload also turns on UpdateGVIPrototype.
		/// </summary>
		private static string Run(StandIn standIn, string sequenceFile, bool update = false, bool force = false, bool reportParameterChanges = false, bool errorsOnly = false)
		{
			UpdateVICallsConfiguration config = StandIn.Config(SequenceFileSourceCategories.SpecificSequenceFiles, update || force);
			config.ForceUpdateGVIPrototype = force;
			// ValidateConfiguration rejects ReportParamChanges unless UpdateGVIPrototype is on, so
			// callers pass reportParameterChanges only together with update.
			config.ReportParamChanges = reportParameterChanges;
			config.ReportErrorsOnly = errorsOnly;
			config.SpecifiedSequenceFilePaths.Add(sequenceFile);
			// The processor separates log lines with "\r\n". Normalizing to "\n" lets every
			// expected string in this class use "\n" alone.
			return standIn.Run(config).Replace("\r\n", "\n");
		}

		[Fact]
		public void ReportOnlyLogsAChangedPrototypeAndLeavesTheFile()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			// Checksum 100 differs from the GLL's 200, so the prototype counts as changed. Because
			// update is false, the step is only reported, and the file must stay byte-for-byte the
			// same.
			string file = standIn.WriteSeq("test.seq", StandIn.NXGStep("Add", "Add.gvi", "100"));
			string before = File.ReadAllText(file);

			string log = Run(standIn, file);

			Assert.Contains("Step: Add\nProject Path: " + standIn.PathOf("Math.lvproject") + "\nModule Qualified Name: Add.gvi\nGLL Path: " + standIn.PathOf("Math.gll") + "\nQualified Name: Math::Add.gvi\n", log);
			Assert.Contains("LabVIEW NXG VI Version: 5.0.0\nGLL VI Version: 5.0.0\nLabVIEW NXG VI Status: Normal\nStep Status:\n* The prototype changed.\n* The step was not updated.\n", log);
			Assert.Equal(before, File.ReadAllText(file));
		}

		[Fact]
		public void ReloadIfChangedSavesTheNewPrototypeAndReportsParameterChanges()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			// "Old text" differs from the GLL's "Adds two numbers", which is what produces the
			// description-changed line next to the parameter lists.
			string file = standIn.WriteSeq("test.seq", StandIn.NXGStep("Add", "Add.gvi", "100", "Old text", parameters: AddParameters));

			string log = Run(standIn, file, update: true, reportParameterChanges: true);

			Assert.Contains("* The prototype changed.\n* The LabVIEW NXG VI description changed.\n\tParameters added:\n\tsum (Number) = <default value>\n\n\tParameters deleted:\n\ty (Number) = Locals.y\n* The step was updated with the new prototype.\n", log);
			string saved = File.ReadAllText(file);
			// After the update, the step carries the GLL's checksum and description, and
			// GLLLocation holds the full path of Math.gll.
			Assert.Contains("Checksum=\"200\" Description=\"Adds two numbers\" GLLLocation=\"" + standIn.PathOf("Math.gll") + "\"", saved);
			// The kept parameter x is rewritten with an added empty ArrayDimensions attribute, but
			// it keeps its Locals.x value expression.
			Assert.Contains("<Prop Name=\"x\" Category=\"Input\" Type=\"Number\" TypeDisplayString=\"Number\" ArrayDimensions=\"\" ValueExpr=\"Locals.x\" UseDefaultValue=\"false\"", saved);

			// The saved step now has checksum 200, so a second identical run finds nothing to do.
			log = Run(standIn, file, update: true, reportParameterChanges: true);

			Assert.Contains("Step Status:\n* No changes.\n", log);
			Assert.DoesNotContain("* The prototype changed.", log);
		}

		[Fact]
		public void ForceReloadUpdatesAnUnchangedGVI()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			// Checksum 200 already matches the GLL, so only the force flag causes the reload. The
			// step starts with no parameters and must gain sum from the GLL.
			string file = standIn.WriteSeq("test.seq", StandIn.NXGStep("Add", "Add.gvi", "200"));

			string log = Run(standIn, file, force: true);

			Assert.Contains("* No changes.\n* Forcing the prototype reload.\n* The step was updated with the new prototype.\n", log);
			Assert.Contains("<Prop Name=\"sum\"", File.ReadAllText(file));
		}

		[Fact]
		public void MissingFilesAndRunningGVIsAreReported()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			// Three failure shapes are tested. Nowhere has neither file, Always RTE has
			// VICallOptions 2 with a missing GLL, and Busy points at the GVI the GLL marks
			// Running="true".
			string file = standIn.WriteSeq("test.seq", StandIn.NXGStep("Nowhere", "Add.gvi", "200", project: "None.lvproject", gll: "None.gll")
				+ StandIn.NXGStep("Always RTE", "Add.gvi", "200", gll: "None.gll", options: 2)
				+ StandIn.NXGStep("Busy", "Busy.gvi", "400", ""));

			string log = Run(standIn, file, update: true);

			Assert.Contains("Step: Nowhere\nStep Status: Skipped, neither the project nor the G library (GLL) was found.\n", log);
			Assert.Contains("Step: Always RTE\nStep Status: Skipped, the step always runs in the run-time engine but its G library (GLL) was not found.\n", log);
			// The running Busy.gvi is reported with the status Broken, and its step is left
			// unchecked.
			Assert.Contains("LabVIEW NXG VI Status: Broken\nStep Status:\n* The LabVIEW NXG VI is running or broken; the step was not checked.\n", log);
		}

		[Fact]
		public void StepWithTheGLLButNotTheProjectIsCheckedInTheRunTimeEnginePass()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			// Only the project is missing, so the step is expected to be checked in the run-time
			// engine pass rather than the first pass.
			string file = standIn.WriteSeq("test.seq", StandIn.NXGStep("Add", "Add.gvi", "100", project: "None.lvproject"));

			string log = Run(standIn, file);

			int pass = log.IndexOf("Checking LabVIEW NXG VI calls in the run-time engine");
			// IndexOf returns -1 when the heading is absent, so pass > 0 proves that the heading
			// was logged. The next assert then requires the step entry to come after it, with no
			// Project Path or NXG version lines.
			Assert.True(pass > 0);
			Assert.True(log.IndexOf("Step: Add\nGLL Path: " + standIn.PathOf("Math.gll") + "\nQualified Name: Math::Add.gvi\nGLL VI Version: 5.0.0\n") > pass);
			Assert.Contains("* The prototype changed.", log.Substring(pass));
		}

		[Fact]
		public void AsynchronousGVIStepIsUpdatedThroughATemporaryStep()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			// The asynchronous form is a Sequence Adapter step of type
			// NI_LVNXG_RunGVIAsynchronously whose GVIModule property holds the call data directly.
			string file = standIn.WriteSeq("test.seq", StandIn.NXGStep("Run Add", "Add.gvi", "100", asynchronous: true));

			string log = Run(standIn, file, update: true);

			Assert.Contains("Step: Run Add (Asynchronous LabVIEW NXG VI Call)\n", log);
			Assert.Contains("* The step was updated with the new prototype.", log);
			string saved = File.ReadAllText(file);
			// The GVIModule property keeps its paths and takes the new checksum 200.
			Assert.Contains("<Prop Name=\"GVIModule\" ProjectPath=\"Math.lvproject\" GLLPath=\"Math.gll\" QualifiedName=\"Math::Add.gvi\" ModuleQualifiedName=\"Add.gvi\" VICallOptions=\"0\" Checksum=\"200\"", saved);
			Assert.DoesNotContain("Asynchronous LabVIEW NXG VI Call", saved);
			// Only the log mentions "Asynchronous LabVIEW NXG VI Call", and exactly one Step
			// element remains, so the temporary step used for the update is not left in the file.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(saved, "<Step "));

			// The same asynchronous step is tried with the project missing, which sends it through
			// the run-time engine pass. It must be updated there too.
			file = standIn.WriteSeq("rte.seq", StandIn.NXGStep("Run Add", "Add.gvi", "100", project: "None.lvproject", asynchronous: true));
			log = Run(standIn, file, update: true);
			Assert.Contains("* The step was updated with the new prototype.", log.Substring(log.IndexOf("Checking LabVIEW NXG VI calls in the run-time engine")));
			Assert.Contains("Checksum=\"200\"", File.ReadAllText(file));
		}

		[Fact]
		public void ClusterElementsThatNoLongerMatchAreMappingErrorsUntilReloaded()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			// The step's cluster holds x and y, but the GLL's Point cluster holds x and z, so the
			// elements no longer match.
			string cluster = "<Prop Name=\"point\" Category=\"Cluster\" Type=\"Cluster\" TypeDisplayString=\"Point\"><Prop Name=\"Elements\">"
				+ "<Prop Name=\"x\" Category=\"Input\" Type=\"Number\"/><Prop Name=\"y\" Category=\"Input\" Type=\"Number\"/></Prop></Prop>";
			string file = standIn.WriteSeq("test.seq", StandIn.NXGStep("Point", "Point.gvi", "300", "", parameters: cluster));

			string log = Run(standIn, file);

			Assert.Contains("Cluster Mapping Errors:\nCluster mapping error in the parameter point: The cluster elements of 'point' no longer match", log);

			// A forced reload rewrites the cluster from the GLL. A plain run afterwards must then
			// report no mapping errors.
			Run(standIn, file, force: true);
			Assert.Contains("Cluster Mapping Errors:\nNone\n", Run(standIn, file));
		}

		[Fact]
		public void ReportErrorsOnlyHidesCleanSteps()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			// Clean matches the GLL checksum 200 and Stale does not, so with errorsOnly only Stale
			// should reach the log.
			string file = standIn.WriteSeq("test.seq", StandIn.NXGStep("Clean", "Add.gvi", "200") + StandIn.NXGStep("Stale", "Add.gvi", "100"));

			string log = Run(standIn, file, errorsOnly: true);

			Assert.DoesNotContain("Step: Clean", log);
			Assert.Contains("Step: Stale", log);
		}

		[Fact]
		public void ProcessorRefusesWhenNeitherLabVIEWNorLabVIEWNXGIsUsable()
		{
			// These settings use the run-time engine for LabVIEW and mark LabVIEW NXG as not
			// installed. The constructor is expected to throw for this combination.
			var standIn = new StandIn("LabVIEWServer = RunTimeEngine\nLabVIEWNXGInstalled = false\nIs64Bit = true");

			var error = Assert.Throws<COMException>(() => new UpdateVICallsProcessor(standIn.NewEngine()));

			Assert.Equal(0x080401F7, error.ErrorCode);
			Assert.StartsWith("The LabVIEW Adapter is not configured to use the LabVIEW development system", error.Message);
		}
	}
}

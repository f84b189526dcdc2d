/*
 * Tests the general flow of UpdateVICallsProcessor. This covers gathering sequence files from each
 * source category (a folder, a list of files, the active file, the workspace), logging files that
 * fail to load, are read-only or are password-locked, and writing the log to a file. It also tests
 * how UpdateVICallsConfiguration.ValidateConfiguration judges each category and how Translator
 * falls back when a key is missing. Each test gets a temporary root, files and an Engine from
 * StandIn, then inspects the raw text collected by the log listener. Line endings are not
 * normalized here, so expectations use "\r\n".
 */
using System.IO;
using System.Text.RegularExpressions;
using NationalInstruments.TestStand.Interop.API;
using Xunit;

namespace UpdateVICalls.Tests
{
	public class ProcessorTests
	{
		[Fact]
		public void FolderRunLogsHeaderEveryNestedSequenceFileAndElapsedTime()
		{
			// The folder run covers a file at the root, one two folders deep marked as a Model,
			// and a text file that must be ignored.
			var standIn = new StandIn();
			string first = standIn.WriteSeq("a.seq");
			string nested = standIn.WriteSeq("sub/deeper/b.seq", type: "Model");
			standIn.Write("notes.txt", "not a sequence file");
			var config = StandIn.Config(SequenceFileSourceCategories.AllSequenceFilesUnderDirectory);
			config.SequenceFileDirectoryPath = standIn.Root;

			string log = standIn.Run(config);

			Assert.StartsWith("Update VI Calls Log\r\n", log);
			// operator1 comes from the User line that StandIn writes into settings.cfg.
			Assert.Matches(@"Date:\t\t.+\r\nTime:\t\t.+\r\nOperator:\toperator1\r\n", log);
			Assert.Contains("\tLabVIEW Adapter: Run-Time Engine\r\n\tLabVIEW NXG Adapter: Run-Time Engine\r\n", log);
			// StandIn.Config turns on ProcessGVI and leaves update off, which the header shows as
			// "Report Problems Only".
			Assert.Contains("Type of Calls to Process:\r\n\tProcess LabVIEW NXG VI Calls\r\n\t\tReport Problems Only\r\n", log);
			Assert.Contains("Sequence File: " + first + "\r\nFile Type: Normal\r\n", log);
			Assert.Contains("Sequence File: " + nested + "\r\nFile Type: Process Model\r\n", log);
			Assert.Contains("Sequence: \"MainSequence\"", log);
			// Exactly two sequence files exist under the root, so exactly two Processed statuses
			// are expected.
			Assert.Equal(2, Regex.Matches(log, "Status: Processed.").Count);
			Assert.DoesNotContain("notes.txt", log);
			Assert.Matches(@"Update completed\.\r\nElapsed Time: \d\d:\d\d:\d\d", log);
		}

		[Fact]
		public void SpecificFilesAreProcessedAndOneThatFailsToLoadIsLogged()
		{
			var standIn = new StandIn();
			string good = standIn.WriteSeq("good.seq");
			standIn.WriteSeq("other.seq");
			// broken.seq is listed before good.seq, so this shows that a load failure does not
			// stop the remaining files. other.seq is on disk but not listed, and it must not
			// appear in the log.
			string broken = standIn.Write("broken.seq", "this is not xml");
			var config = StandIn.Config(SequenceFileSourceCategories.SpecificSequenceFiles);
			config.SpecifiedSequenceFilePaths.AddRange(new[] { broken, good });

			string log = standIn.Run(config);

			// This message breaks its line with "\n" rather than "\r\n".
			Assert.Contains("Could not open the sequence file " + broken + ".\nReason: ", log);
			Assert.Contains("Sequence File: " + good, log);
			Assert.DoesNotContain("other.seq", log);
			Assert.Contains("Update completed.", log);
		}

		[Fact]
		public void ActiveSequenceFileIsProcessed()
		{
			var standIn = new StandIn();
			string active = standIn.WriteSeq("active.seq");
			Engine engine = standIn.NewEngine();
			var config = StandIn.Config(SequenceFileSourceCategories.ActiveSequenceFile);
			// The context is built from the same engine that is passed to Run, so the active file
			// is already loaded in the engine doing the processing.
			config.ActiveSequenceContext = new SequenceContext(engine, engine.GetSequenceFileEx(active, 0, TypeConflictHandlerTypes.TypeConflict_AssumePropertyNameIsSame));
			config.ActiveSequenceFilePath = active;

			string log = standIn.Run(config, engine);

			Assert.Contains("Sequence File: " + active + "\r\nFile Type: Normal\r\n", log);
			Assert.Contains("Status: Processed.", log);
		}

		[Fact]
		public void WorkspaceFilesAreProcessedAndMissingOnesReported()
		{
			var standIn = new StandIn();
			string present = standIn.WriteSeq("tests/present.seq");
			// The workspace lists two files by relative paths with backslashes, and only
			// present.seq exists on disk.
			standIn.Write("station.tsw", "<Workspace><Project Path=\"Station.tpj\"><Folder Name=\"Tests\"><SequenceFile Path=\"tests\\present.seq\"/><SequenceFile Path=\"tests\\missing.seq\"/></Folder></Project></Workspace>");
			// The WorkspaceFile setting makes the engine load station.tsw, and
			// engine.CurrentWorkspaceFile is then handed to the configuration.
			Engine engine = standIn.NewEngine("WorkspaceFile = station.tsw\n");
			var config = StandIn.Config(SequenceFileSourceCategories.AllSequenceFilesInWorkspace);
			config.ActiveWorkspaceFile = engine.CurrentWorkspaceFile;

			string log = standIn.Run(config, engine);

			// The missing file is logged exactly as the workspace spells it, not as an absolute
			// path.
			Assert.Contains("Could not find the following files of the workspace:\r\ntests\\missing.seq\r\n", log);
			Assert.Contains("Sequence File: " + present, log);
			Assert.Contains("Status: Processed.", log);
		}

		[Fact]
		public void ReadOnlyFileIsSkippedOnlyWhenUpdating()
		{
			var standIn = new StandIn();
			string readOnly = standIn.WriteSeq("readonly.seq");
			// The file is marked read-only, and the same file is run twice: once with update on,
			// once with it off.
			File.SetAttributes(readOnly, FileAttributes.ReadOnly);
			var config = StandIn.Config(SequenceFileSourceCategories.SpecificSequenceFiles, update: true);
			config.SpecifiedSequenceFilePaths.Add(readOnly);

			Assert.Contains("Status: Skipped, the file is read-only.", standIn.Run(config));

			config = StandIn.Config(SequenceFileSourceCategories.SpecificSequenceFiles);
			config.SpecifiedSequenceFilePaths.Add(readOnly);
			// Without update nothing needs saving, so the read-only file is processed normally.
			Assert.Contains("Status: Processed.", standIn.Run(config));
		}

		[Fact]
		public void LockedFilesAreIgnoredUnlockedWithCachedPasswordsOrLoggedAsLocked()
		{
			var standIn = new StandIn();
			string known = standIn.WriteSeq("known.seq", password: "secret");
			string unknown = standIn.WriteSeq("unknown.seq", password: "other");
			var config = StandIn.Config(SequenceFileSourceCategories.SpecificSequenceFiles, update: true);
			config.SpecifiedSequenceFilePaths.AddRange(new[] { known, unknown });
			config.IgnoreLockedFiles = true;

			// With IgnoreLockedFiles set and no cached passwords, both password-protected files
			// are skipped.
			Assert.Equal(2, Regex.Matches(standIn.Run(config), "Status: Skipped, the file is locked.").Count);

			config.IgnoreLockedFiles = false;
			// "wrong" matches neither file and "secret" matches known.seq, so only known.seq can
			// be opened. unknown.seq, locked with "other", stays skipped.
			config.CachedFilePasswords.AddRange(new[] { "wrong", "secret" });
			string log = standIn.Run(config);

			// The unlocked file goes straight from its header to its sequence, with no Status line
			// in between.
			Assert.Contains(known + "\r\nFile Type: Normal\r\n\r\nSequence: \"MainSequence\"", log);
			Assert.Contains(unknown + "\r\nFile Type: Normal\r\nStatus: Skipped, the file is locked.", log);
			// Saving the unlocked file during the update run keeps its PasswordHash attribute.
			Assert.Contains("PasswordHash", File.ReadAllText(known));
		}

		[Fact]
		public void LogFileIsWrittenAndAnUnwritableOneIsReported()
		{
			var standIn = new StandIn();
			var config = StandIn.Config(SequenceFileSourceCategories.SpecificSequenceFiles);
			config.SpecifiedSequenceFilePaths.Add(standIn.WriteSeq("a.seq"));
			config.LogFilePath = standIn.PathOf("update.log");

			string log = standIn.Run(config);

			// The text written to the log file must equal the text the listener received.
			Assert.Equal(log, File.ReadAllText(config.LogFilePath));

			// PathOf creates the folders for the path before Replace renames "missing-folder" to
			// "absent". The folder "absent" therefore does not exist, and the log file cannot be
			// written.
			config.LogFilePath = standIn.PathOf("missing-folder/none/update.log").Replace("missing-folder", "absent");
			log = standIn.Run(config);
			// When the log path is bad, the run logs the error first and processes no file, but it
			// still reports the elapsed time.
			Assert.StartsWith("\r\nThe log file path is not valid or the file cannot be written.\r\n", log);
			Assert.DoesNotContain("Sequence File:", log);
			Assert.Contains("Elapsed Time: 00:00:", log);
		}

		[Fact]
		public void InvalidConfigurationEndsTheRunWithTheLogSayingSo()
		{
			var standIn = new StandIn();
			// AllSequenceFilesUnderDirectory is chosen without setting SequenceFileDirectoryPath,
			// which makes the configuration invalid.
			var config = StandIn.Config(SequenceFileSourceCategories.AllSequenceFilesUnderDirectory);

			string log = standIn.Run(config);

			Assert.Contains("The configuration is not valid", log);
			Assert.Contains("Elapsed Time:", log);
		}

		[Fact]
		public void ValidateConfigurationChecksTheSourceOfEachCategoryAndTheParameterChangesRule()
		{
			// A new configuration is invalid. With the default category it becomes valid once the
			// active file path and context are set.
			var config = new UpdateVICallsConfiguration();
			Assert.False(config.ValidateConfiguration());
			config.ActiveSequenceFilePath = "a.seq";
			config.ActiveSequenceContext = new SequenceContext(null, null);
			Assert.True(config.ValidateConfiguration());

			config.SequenceFileSourceCategory = SequenceFileSourceCategories.AllSequenceFilesUnderDirectory;
			Assert.False(config.ValidateConfiguration());
			config.SequenceFileDirectoryPath = "/tmp";
			Assert.True(config.ValidateConfiguration());

			config.SequenceFileSourceCategory = SequenceFileSourceCategories.SpecificSequenceFiles;
			Assert.False(config.ValidateConfiguration());
			config.SpecifiedSequenceFilePaths.Add("a.seq");
			Assert.True(config.ValidateConfiguration());

			config.SequenceFileSourceCategory = SequenceFileSourceCategories.AllSequenceFilesInWorkspace;
			// The workspace category fails here because ActiveWorkspaceFile was never set.
			Assert.False(config.ValidateConfiguration());

			config.SequenceFileSourceCategory = SequenceFileSourceCategories.SpecificSequenceFiles;
			// ReportParamChanges alone makes the configuration invalid, and adding
			// UpdateGVIPrototype makes it valid again.
			config.ReportParamChanges = true;
			Assert.False(config.ValidateConfiguration());
			config.UpdateGVIPrototype = true;
			Assert.True(config.ValidateConfiguration());
		}

		[Fact]
		public void TranslatorFallsBackToTheKeyOrTheGivenDefault()
		{
			// Resources are found through the ResourceFolders line in StandIn's settings, and
			// UPDATE_VI_CALLS_TOOL is the default section. A missing key returns the key itself,
			// unless an explicit default is given. A null key returns the given default.
			var translator = new Translator(new StandIn().NewEngine(), "UPDATE_VI_CALLS_TOOL");

			Assert.Equal("Update Calls", translator.Translate("UPDATE_CALLS"));
			Assert.Equal("Close", translator.Translate("CLOSE_BTN_LABEL", "COMMON_DLG"));
			Assert.Equal("NO_SUCH_KEY", translator.Translate("NO_SUCH_KEY"));
			Assert.Equal("fallback", translator.Translate("NO_SUCH_KEY", "UPDATE_VI_CALLS_TOOL", "fallback"));
			Assert.Equal("fallback", translator.Translate(null, "UPDATE_VI_CALLS_TOOL", "fallback"));
		}
	}
}

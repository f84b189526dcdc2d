/*
 * Drives the Update VI Calls dialogs as a user would and checks what SelectFilesToUpdate returns.
 * Each test prepares its files with StandIn, builds a SequenceContext on the resulting Engine, and
 * passes SelectFilesToUpdate to DialogDriver.Run as the modal call. The timer steps then check and
 * click controls while the dialog is open. A step that returns false is retried on the next tick
 * until it succeeds or times out, so a step that must wait for a window returns false until that
 * window appears. Private fields and the Escape path are reached through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using Xunit;
using static UpdateVICalls.Tests.DialogDriver;

namespace UpdateVICalls.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Reads a private instance field by name; GetField returns null for a wrong name, so a
		/// renamed field fails here with a NullReferenceException.
		/// </summary>
		private static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>
		/// Calls the form's protected ProcessDialogKey with Escape, which runs the same handling as
		/// a pressed Esc key without needing a real keyboard event.
		/// </summary>
		private static void Escape(Form dialog)
		{
			dialog.GetType().GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { Keys.Escape });
		}

		/// <summary>
		/// Returns false while the help window is not yet open, so Run retries. SingleOrDefault
		/// throws if two windows share the name, which fails the test when an earlier help window
		/// was left open.
		/// </summary>
		private static bool CloseHelpTopic(int topic)
		{
			Form help = Application.OpenForms.Cast<Form>().SingleOrDefault(form => form.Name == "HelpTopic" + topic);
			help?.Close();
			return help != null;
		}

		[Fact]
		public void DialogOpensTranslatedOnTheActiveFileAndCloseReturnsTrue()
		{
			var standIn = new StandIn();
			Engine engine = standIn.NewEngine();
			// A sequence file on the context makes the dialog open with the active-file choice
			// selected and that file's name shown.
			var context = new SequenceContext(engine, engine.GetSequenceFileEx(standIn.WriteSeq("active.seq"), 0, TypeConflictHandlerTypes.TypeConflict_AssumePropertyNameIsSame));
			UpdateVICallsDlg dialog = null;

			// The first step only waits for the dialog to become visible and keeps it for the
			// later steps.
			bool result = Run(() => SelectFilesToUpdates.SelectFilesToUpdate(context),
				() => (dialog = Shown<UpdateVICallsDlg>()) != null,
				() =>
				{
					Assert.Equal("Update VI Calls", dialog.Text);
					Assert.Equal("Update Calls", Control<Button>(dialog, "mUpdateCallsBtn").Text);
					Assert.Equal("Close", Control<Button>(dialog, "mCloseBtn").Text);
					Assert.True(Control<RadioButton>(dialog, "mActiveSeqFileRadioBtn").Checked);
					Assert.Equal("active.seq", Control<TextBox>(dialog, "mActiveFileText").Text);
					GroupBox labVIEW = Control<GroupBox>(dialog, "mLabVIEWCallsToProcessGroup");
					Assert.Equal("LabVIEW (Unavailable)", labVIEW.Text);
					Assert.StartsWith("The LabVIEW Adapter is not configured", ((ToolTip)Field(dialog, "disabledGroup")).GetToolTip(labVIEW));
					Assert.False(Control<CheckBox>(dialog, "mProcessStandardVIsCheck").Enabled);
					Assert.Equal("LabVIEW NXG", Control<GroupBox>(dialog, "mLabviewNXGCallsToProcessGroup").Text);
					Assert.True(Control<CheckBox>(dialog, "mProcessGVIsCheck").Enabled && Control<CheckBox>(dialog, "mProcessGVIsCheck").Checked);
					Assert.Equal(new[] { "Report Problems Only", "Reload Prototype if Changed", "Force Prototype Reload" }, Control<ComboBox>(dialog, "mProcessGVICallsComboBox").Items.Cast<string>());
					// The click is posted, so the next step waits for help topic 9900 to open,
					// closes it, and only then clicks Close.
					return Click(dialog, "mHelpBtn");
				},
				() => CloseHelpTopic(9900) && Click(dialog, "mCloseBtn"));

			// Closing through the Close button is the case where SelectFilesToUpdate returns true.
			Assert.True(result);
		}

		[Fact]
		public void LabVIEWNotUsableShowsTheMessageAndReturnsFalse()
		{
			// With the LabVIEW server set to the run-time engine, SelectFilesToUpdate shows a
			// message box instead of the main dialog and returns false.
			var standIn = new StandIn("LabVIEWServer = RunTimeEngine\nLabVIEWNXGInstalled = true\nIs64Bit = false");
			var context = new SequenceContext(standIn.NewEngine(), null);

			bool result = Run(() => SelectFilesToUpdates.SelectFilesToUpdate(context),
				() =>
				{
					Form messageBox = Shown<Form>();
					messageBox?.Close();
					// The step passes only if the visible form it closed was the message box, not
					// the main dialog.
					return messageBox != null && messageBox.Text == "Update VI Calls" && !(messageBox is UpdateVICallsDlg);
				});

			Assert.False(result);
		}

		[Fact]
		public void PasswordsDialogAddsDeletesAndKeepsTheListOnlyOnOK()
		{
			var standIn = new StandIn();
			var context = new SequenceContext(standIn.NewEngine(), null);
			UpdateVICallsDlg dialog = null;
			ConfigVIPasswordsDlg cancelled = null;

			bool result = Run(() => SelectFilesToUpdates.SelectFilesToUpdate(context),
				() => (dialog = Shown<UpdateVICallsDlg>()) != null && Click(dialog, "mPasswordsBtn"),
				() =>
				{
					var passwords = Shown<ConfigVIPasswordsDlg>();
					if (passwords == null)
					{
						return false;
					}
					Assert.Equal("Configuration VI Passwords", passwords.Text);
					Button add = Control<Button>(passwords, "mAddBtn");
					Button delete = Control<Button>(passwords, "mDeleteBtn");
					TextBox text = Control<TextBox>(passwords, "mPasswordText");
					ListBox list = Control<ListBox>(passwords, "mPasswordsListBox");
					Assert.False(add.Enabled);
					text.Text = "alpha";
					Assert.True(add.Enabled);
					// The same text is added twice, yet the list must hold "alpha" only once.
					add.PerformClick();
					add.PerformClick();
					text.Text = "beta";
					add.PerformClick();
					Assert.Equal(new[] { "alpha", "beta" }, list.Items.Cast<string>());
					Assert.False(delete.Enabled);
					// Delete stays disabled until an item is selected.
					list.SelectedIndex = 0;
					Assert.True(delete.Enabled);
					delete.PerformClick();
					Assert.Equal(new[] { "beta" }, list.Items.Cast<string>());
					Control<Button>(passwords, "mHelpBtn").PerformClick();
					Assert.True(CloseHelpTopic(9901));
					// After OK, the next step waits until no passwords form remains before
					// reopening the dialog, so the reopened list shows what OK kept.
					return Click(passwords, "mOKBtn");
				},
				() => Form<ConfigVIPasswordsDlg>() == null && Click(dialog, "mPasswordsBtn"),
				() =>
				{
					var passwords = Shown<ConfigVIPasswordsDlg>();
					if (passwords == null)
					{
						return false;
					}
					Assert.Equal(new[] { "beta" }, Control<ListBox>(passwords, "mPasswordsListBox").Items.Cast<string>());
					cancelled = passwords;
					Control<TextBox>(passwords, "mPasswordText").Text = "gamma";
					Control<Button>(passwords, "mAddBtn").PerformClick();
					// "gamma" is added and then cancelled. The checks below show that Cancel keeps
					// the main dialog's list unchanged and disposes of the form.
					return Click(passwords, "mCancelBtn");
				},
				() =>
				{
					if (Form<ConfigVIPasswordsDlg>() != null)
					{
						return false;
					}
					Assert.Equal(new[] { "beta" }, (List<string>)Field(dialog, "mConfigVIPasswords"));
					Assert.True(cancelled.IsDisposed);
					return Click(dialog, "mCloseBtn");
				});

			Assert.True(result);
		}

		[Fact]
		public void UpdateCallsRunsOnAWorkerAndCloseOrEscapeStopsIt()
		{
			var standIn = new StandIn();
			// Writes 100 files spread over the ten folders sequences/0 through sequences/9, so the
			// run must search below the chosen folder.
			for (int i = 0; i < 100; i++)
			{
				standIn.WriteSeq("sequences/" + (i % 10) + "/file" + i + ".seq");
			}
			string logFile = standIn.PathOf("update.log");
			var context = new SequenceContext(standIn.NewEngine(), null);
			UpdateVICallsDlg dialog = null;
			Button update = null, close = null;
			RichTextBox log = null;
			Action stop = null;

			bool result = Run(() => SelectFilesToUpdates.SelectFilesToUpdate(context),
				() =>
				{
					if ((dialog = Shown<UpdateVICallsDlg>()) == null)
					{
						return false;
					}
					update = Control<Button>(dialog, "mUpdateCallsBtn");
					close = Control<Button>(dialog, "mCloseBtn");
					log = Control<RichTextBox>(dialog, "mLogCtrlText");
					Assert.True(Control<RadioButton>(dialog, "mAllSeqFileUnderDirRadioBtn").Checked);
					Control<TextBox>(dialog, "mAllSeqFilesUnderDirText").Text = standIn.PathOf("sequences");
					Control<TextBox>(dialog, "mLogFilePathText").Text = logFile;
					update.PerformClick();
					// These checks run right after the click and pass only if the update runs off
					// the UI thread: Update is disabled, Close reads Stop and the status page is
					// shown.
					Assert.False(update.Enabled);
					Assert.Equal("Stop", close.Text);
					Assert.Equal("mStatusPage", Control<TabControl>(dialog, "mTabCtrl").SelectedTab.Name);
					return true;
				},
				() =>
				{
					// Update is enabled again once the run has ended.
					if (!update.Enabled)
					{
						return false;
					}
					Assert.Equal("Close", close.Text);
					Assert.Matches(@"Update completed\.\r?\nElapsed Time: \d\d:\d\d:\d\d\.\d+$", log.Text);
					Assert.Equal(100, Regex.Matches(log.Text, "Status: Processed.").Count);
					// After line endings are normalised, the last 40 characters of the log box
					// must match the end of the log file.
					Assert.EndsWith(log.Text.Substring(log.Text.Length - 40).Replace("\r\n", "\n"), File.ReadAllText(logFile).Replace("\r\n", "\n"));
					// On the first "Sequence File:" entry, the handler runs the stored stop action
					// once and clears it. Later text changes then do nothing until the next run
					// sets a new action.
					log.TextChanged += (sender, e) =>
					{
						if (stop != null && log.Text.Contains("Sequence File:"))
						{
							Action stopNow = stop;
							stop = null;
							stopNow();
						}
					};
					stop = close.PerformClick;
					update.PerformClick();
					return true;
				},
				() =>
				{
					if (!update.Enabled)
					{
						return false;
					}
					Assert.Contains("Update stopped by the user.", log.Text);
					// Stopped after its first file, the run must have processed fewer than all 100
					// files.
					Assert.InRange(Regex.Matches(log.Text, "Status: Processed.").Count, 0, 99);
					// The third run is stopped by Escape instead of the Close button.
					stop = () => Escape(dialog);
					update.PerformClick();
					return true;
				},
				() =>
				{
					if (!update.Enabled)
					{
						return false;
					}
					// Escape during a run stops the run but leaves the same dialog open.
					Assert.Same(dialog, Shown<UpdateVICallsDlg>());
					Assert.Contains("Update stopped by the user.", log.Text);
					return Click(dialog, "mCloseBtn");
				});

			Assert.True(result);
		}

		[Fact]
		public void ClosingOtherwiseReturnsFalseAndWritesThePendingStepLog()
		{
			var standIn = new StandIn();
			standIn.WriteNXGFiles();
			standIn.WriteSeq("sequences/clean.seq", StandIn.NXGStep("Clean", "Add.gvi", "200"));
			string logFile = standIn.PathOf("update.log");
			var context = new SequenceContext(standIn.NewEngine("SearchDirectories = .\n"), null);
			UpdateVICallsDlg dialog = null;

			bool result = Run(() => SelectFilesToUpdates.SelectFilesToUpdate(context),
				() =>
				{
					if ((dialog = Shown<UpdateVICallsDlg>()) == null)
					{
						return false;
					}
					Control<TextBox>(dialog, "mAllSeqFilesUnderDirText").Text = standIn.PathOf("sequences");
					Control<TextBox>(dialog, "mLogFilePathText").Text = logFile;
					// With errors-only reporting, the clean step is not expected in the log when
					// the run ends.
					Control<CheckBox>(dialog, "mReportErrorsOnlyCheck").Checked = true;
					Control<Button>(dialog, "mUpdateCallsBtn").PerformClick();
					return true;
				},
				() =>
				{
					if (!Control<Button>(dialog, "mUpdateCallsBtn").Enabled)
					{
						return false;
					}
					Assert.DoesNotContain("Step: Clean", File.ReadAllText(logFile));
					// Escape with no run in progress closes the dialog, which makes
					// SelectFilesToUpdate return false.
					Escape(dialog);
					return true;
				});

			Assert.False(result);
			// The clean step's entry reaches the log file only once the dialog has closed.
			Assert.Contains("Step: Clean", File.ReadAllText(logFile));
		}
	}
}

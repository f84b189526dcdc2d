/*
 * Collects which sequence files to scan and how to treat each kind of call, builds an
 * UpdateVICallsConfiguration from those choices, and passes it to an UpdateVICallsProcessor on a
 * new thread. The processor reports back through the log and finished listeners that the
 * constructor registers. Those listeners marshal onto the UI thread with Invoke, so they can
 * append to the status log and restore the buttons and cursor. Every check box, radio button and
 * combo box change goes through UpdateDimming, which recomputes which controls are enabled. While
 * an update runs, the Update button stays disabled, and that one flag also blocks tab switching
 * and turns Close and ESC into stop requests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ModuleUI;
using NationalInstruments.TestStand.Engine;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using PluginUtils;

namespace UpdateVICalls
{
    /// <summary>
    /// Summary description for UpdateVICallsDlg.
    /// </summary>
    public class UpdateVICallsDlg : System.Windows.Forms.Form
    {
        #region Collection Objects
            /// <summary>
            /// Taken from the sequence context in the constructor and used for file dialogs,
            /// message boxes, bitness checks and the current workspace.
            /// </summary>
            private NationalInstruments.TestStand.Interop.API.Engine    mEngine     = null;
            /// <summary>
            /// Supplies the selected file that decides the initial file source, and it is passed on
            /// to the processor when the active file is processed.
            /// </summary>
            private SequenceContext                                     mSequenceContext = null;
            private Translator                                          mTranslator = null;         // Local Adapter instance of Translator Object

            // Used to substritute code for the delegate that invokes across thread boundaries
            private delegate void LogMessageCallBack(string message);
            /// <summary>
            /// Used with Invoke to rerun DoneProcessingFiles on the UI thread when it is called
            /// from another thread.
            /// </summary>
            private delegate void DoneProcessingFilesCallBack();

            /// <summary>
            /// Holds the tab control's cursor from before the wait cursor is shown, so that
            /// DoneProcessingFiles can restore it.
            /// </summary>
            private System.Windows.Forms.Cursor                         mSavedCursor = null;
            /// <summary>
            /// Kept in fields so that LogMessage and DoneProcessingFiles can Invoke themselves
            /// without building a new delegate on each cross-thread call.
            /// </summary>
            private LogMessageCallBack                                  mLogMessageCallBack = null;
            private DoneProcessingFilesCallBack                         mDoneProcessingFilesCallBack = null;

            /// <summary>
            /// These delegate instances are handed to the processor's Register methods, and the
            /// fields keep them referenced for the life of the dialog.
            /// </summary>
            private UpdateVICallsProcessor.LogNotify                    mProcessorLogCallback = null;
            private UpdateVICallsProcessor.ProcessingFinishedNotify    mProcessingFinishedCallback = null;

            /// <summary>
            /// Created in the constructor before any control change can fire UpdateDimming, which
            /// reads its properties.
            /// </summary>
            private UpdateVICallsProcessor                              mUpdateVICallsProcessor = null;

            /// <summary>
            /// Starts empty and is replaced only when the passwords dialog closes with OK; the same
            /// list reference goes into each configuration.
            /// </summary>
            private List<string>                                        mConfigVIPasswords = new List<string>();
        #endregion

        /// <summary>
        /// These values must match the order of the items that AddProcessingOptions adds, because
        /// combo SelectedIndex values are cast straight to this enum.
        /// </summary>
        private enum ProcessVIAndGVICallsOptions : int
        {
            ReportOnly                  = 0, 
            ReloadPrototypeIfChanged    = 1, 
            ForcePrototypeReload        = 2
        }

        // Close the dialog, or stop updating as the Close button does, when ESC is pressed without modifier keys
        protected override bool ProcessDialogKey( Keys keyData )
        {
            // Only a bare ESC is handled here; any other key, or ESC with Ctrl, Shift or Alt held,
            // falls through to the base handling.
            if ( ( ModifierKeys == Keys.None ) && ( keyData == Keys.Escape ) )
            {
                // While files are being processed, ESC asks the processor to stop instead of
                // closing, which matches the Close button's behaviour during a run.
                if ( mUpdateVICallsProcessor.UpdatingFiles )
                {
                    mUpdateVICallsProcessor.RequestStopUpdating();
                }
                else
                {
                    Close();
                }
                // Returning true marks the key as consumed, so the form does not process ESC a
                // second time.
                return true;
            }

            return base.ProcessDialogKey( keyData );
        }

        #region Constructor
            /// <summary>
            /// The processor must exist before the first control change, because
            /// InitializeComponent has already wired CheckedChanged and SelectedIndexChanged to
            /// UpdateDimming, and setting Checked or SelectedIndex below fires those handlers.
            /// </summary>
            public UpdateVICallsDlg( SequenceContext sequenceContext )
            {
                // Required for Windows Form Designer support
                InitializeComponent();

                mSequenceContext = sequenceContext;
                mEngine = mSequenceContext.Engine;

                // Every Translate call without a second argument looks up its key under this
                // category name.
                mTranslator = new Translator( mEngine, "UPDATE_VI_CALLS_TOOL" );

                try
                {
                    // If this constructor throws a COMException, the dialog constructor rethrows
                    // it after any message, so no dialog is created.
                    mUpdateVICallsProcessor = new UpdateVICallsProcessor(mEngine);
                }
                catch ( System.Runtime.InteropServices.COMException ex )
                {
                    if ( ex.ErrorCode == 0x080401F7 )
                    {
                        // If this gets thrown it means that the LabVIEW executable environment var does not exist.
                        ( (IEngine)mEngine ).DisplayMessageBox( mTranslator.Translate( "LV_DEV_NOT_SET_TITLE" ), ex.Message, MsgBoxTypes.MB_TYPE_ICONINFORMATION );
                    }
                    // Each COMException is rethrown whether or not a message box was shown, so the
                    // caller of this constructor always sees the failure.
                    throw ex;
                }

                // Registered so the processor can push log text and a completion signal back to
                // the dialog; both handlers check InvokeRequired themselves.
                mProcessorLogCallback = LogMessage;
                mUpdateVICallsProcessor.RegisterLogListener( mProcessorLogCallback );

                mProcessingFinishedCallback = DoneProcessingFiles;
                mUpdateVICallsProcessor.RegisterProcessingFinishedListener( mProcessingFinishedCallback );

                //
                // Translate GUI controls on dialog
                //

                this.Text                                   = mTranslator.Translate( "SELECT_FILES_DIALOG_TITLE" );

                mFilesToUpdatePage.Text                     = mTranslator.Translate("FILES_TO_UPDATE_PAGE");
                mStatusPage.Text                            = mTranslator.Translate("STATUS_PAGE");

                mFilesToUpdateGroupBox.Text                 = mTranslator.Translate("FILES_TO_UPDATE_LABEL");
                mActiveSeqFileRadioBtn.Text                 = mTranslator.Translate("ACTIVE_SEQFILE_LABEL");
                mAllSeqFileUnderDirRadioBtn.Text            = mTranslator.Translate("FILES_UNDER_DIRECTORY_LABEL");
                mSpecificSeqFilesRadioBtn.Text              = mTranslator.Translate("SPECIFIC_FILES_ON_DISK_LABEL");
                mAddFilesBtn.Text                           = mTranslator.Translate("ADD_FILES_BTN");
                mRemoveFilesBtn.Text                        = mTranslator.Translate("REMOVE_FILES_BTN");
                mRemoveAllFilesBtn.Text                     = mTranslator.Translate("REMOVE_ALL_FILES_BTN");
                mAllSeqFilesInWorkspaceRadioBtn.Text        = mTranslator.Translate("ALL_FILES_IN_WORKSPACE_LABEL");
                mIgnoreLockFilesCheck.Text                  = mTranslator.Translate("IGNORE_LOCKED_FILES_LABEL");

                mTypeOfCallsToProcessGroup.Text             = mTranslator.Translate("TYPE_OF_CALLS_LABEL");

                mProcessExpressVIsCheck.Text                = mTranslator.Translate("PROCESS_EXPRESS_VIS");
                // Setting SelectedIndex inside AddProcessingOptions raises SelectedIndexChanged
                // and so calls UpdateDimming while the dialog is still being built.
                AddProcessingOptions(mProcessExpressVIsComboBox);

                mProcessStandardVIsCheck.Text               = mTranslator.Translate("PROCESS_STANDARD_VIS");
                AddProcessingOptions(mProcessStandardVIsComboBox);

                mIgnoreVINamespaceCheck.Text                = mTranslator.Translate("IGNORE_VI_NAMESPACE");

                mProcessGVIsCheck.Text                      = mTranslator.Translate("PROCESS_LVNXGVIS");
                AddProcessingOptions(mProcessGVICallsComboBox);

                mLogResultsGroupBox.Text                    = mTranslator.Translate( "LOG_RESULTS_LABEL" );
                mSelectLogFileLocationLabel.Text            = mTranslator.Translate( "DESTINATION_LABEL" );
                mReportErrorsOnlyCheck.Text                 = mTranslator.Translate( "REPORT_ERRORS_ONLY" );
                mReportParamChangesCheck.Text               = mTranslator.Translate( "REPORT_PARAM_CHANGES" );

                mPasswordsBtn.Text                          = mTranslator.Translate("CONFIG_VI_PASSWORDS");
                mUpdateCallsBtn.Text                        = mTranslator.Translate( "UPDATE_CALLS" );
                // The second argument selects the shared "COMMON_DLG" category instead of this
                // tool's category.
                mCloseBtn.Text                              = mTranslator.Translate( "CLOSE_BTN_LABEL", "COMMON_DLG" );
                mHelpBtn.Text                               = mTranslator.Translate( "HELP_BTN_LABEL", "COMMON_DLG" );

                //
                // Delegates are used when updating the dialog from a window's thread.
                //

                mLogMessageCallBack = LogMessage;
                mDoneProcessingFilesCallBack = DoneProcessingFiles;

                // The list has one headerless column, which is auto-sized later so that full paths
                // fit.
                mSpecificSeqFilesListCtrl.Columns.Add( "", 50, HorizontalAlignment.Left );

                //
                // Based on what is passed in, determine the initial state of the File list
                //

                if ( mSequenceContext.SelectedFile != null ) 
                {
                    // Checking this radio button fires its CheckedChanged handler, which runs
                    // UpdateDimming right away.
                    mActiveFileText.Text = mSequenceContext.SelectedFile.AsPropertyObjectFile().DisplayName;
                    mActiveSeqFileRadioBtn.Checked = true;
                }
                else
                {
                    // With no selected file the active-file option cannot be used, so the
                    // directory option is the default.
                    mAllSeqFileUnderDirRadioBtn.Checked = true;
                }
                mIgnoreLockFilesCheck.Checked = true;

                //
                // Based on various criteria, determine which Type of Caller Options to present to the user.
                //
                if ( !mUpdateVICallsProcessor.IsLVDevSet )
                {
                    // This suffix is appended to the title as is and is not translated; the
                    // tooltip below gives the reason.
                    mLabVIEWCallsToProcessGroup.Text += " (Unavailable)";
                    disabledGroup.SetToolTip( mLabVIEWCallsToProcessGroup, mTranslator.Translate("LV_DEV_NOT_SET") );
                    mProcessExpressVIsCheck.Enabled = false;
                    mProcessExpressVIsCheck.Checked = false;
                    mProcessExpressVIsComboBox.Enabled = false;
                    mProcessStandardVIsCheck.Enabled = false;
                    mProcessStandardVIsCheck.Checked = false;
                    mProcessStandardVIsComboBox.Enabled = false;
                }
                else
                {
                    // When the VI group is available, both VI kinds start checked and the
                    // namespace option starts cleared; UpdateDimming at the end may still force
                    // the namespace option on.
                    mProcessExpressVIsCheck.Checked = true;
                    mProcessStandardVIsCheck.Checked = true;

                    mIgnoreVINamespaceCheck.Checked = false;
                    disabledGroup.SetToolTip( mLabVIEWCallsToProcessGroup, string.Empty );
                }

                // The GVI group needs both a 64-bit engine and an installed GVI environment;
                // either one missing disables it.
                if ( !mEngine.Is64Bit || !mUpdateVICallsProcessor.IsLVNXGInstalled )
                {
                    mLabviewNXGCallsToProcessGroup.Text += " (Unavailable)";
                    // The tooltip names whichever condition failed. On a 64-bit engine the only
                    // possible cause is the missing install, so that message is shown; otherwise
                    // the 32-bit message is shown.
                    disabledGroup.SetToolTip( mLabviewNXGCallsToProcessGroup, mEngine.Is64Bit ? mTranslator.Translate("LV_NXG_NOT_INSTALLED") : mTranslator.Translate("LV_NXG_VI_CALL_32BIT_TS") );
                    mProcessGVIsCheck.Enabled = false;
                    mProcessGVIsCheck.Checked = false;
                    mProcessGVICallsComboBox.Enabled = false;
                }
                else
                {
                    mProcessGVIsCheck.Checked = true;
                    disabledGroup.SetToolTip( mLabviewNXGCallsToProcessGroup, string.Empty );
                }

                // This final call brings every enabled state into line with the check and radio
                // states set above, including rules such as the workspace option needing a current
                // workspace file.
                UpdateDimming();
            }


            #region Private

                /// <summary>
                /// Adds the three choices in the order the ProcessVIAndGVICallsOptions values
                /// expect (0, 1, 2) and starts on the report-only choice.
                /// </summary>
                private void AddProcessingOptions( System.Windows.Forms.ComboBox comboBox )
                {
                    comboBox.Items.Add( mTranslator.Translate("REPORT_PROBLEMS_ONLY"));
                    comboBox.Items.Add( mTranslator.Translate("RELOAD_PROTOTYPE"));
                    comboBox.Items.Add( mTranslator.Translate("FORCE_RELOAD_PROTOTYPE"));
                    comboBox.SelectedIndex = 0;
                }

                /// <summary>
                /// Runs once the control is created, after which the list can measure its items.
                /// </summary>
                protected override void OnCreateControl()
                {
                    base.OnCreateControl();

                    // Ensures that the dialog launches and correctly displays the checkbox and directory of the active file
                    mSpecificSeqFilesListCtrl.Columns[0].Width = -1;
                    // In WinForms, a column width of -1 sizes the column to its longest item; the
                    // extra 5 pixels add padding so the last characters are not clipped.
                    mSpecificSeqFilesListCtrl.Columns[0].Width += 5;
                }

            #endregion
        #endregion

        #region Properties
            /// <summary>
            /// Both properties only read through to the processor and hold nothing themselves.
            /// </summary>
            public string LogFilePath
            {
                get { return mUpdateVICallsProcessor.LogFilePath;  }
            }

            public string CurrentStepLog
            {
                get { return mUpdateVICallsProcessor.CurrentStepLog; }
            }
        #endregion

        #region Events CallBack Handlers
            #region Private

                /// <summary>
                /// Recomputes every enabled state from the current check, radio and combo values;
                /// it changes no choices except forcing the namespace option on when required.
                /// </summary>
                private void UpdateDimming()
                {
                    mProcessExpressVIsComboBox.Enabled          = mProcessExpressVIsCheck.Checked;
                    mProcessStandardVIsComboBox.Enabled         = mProcessStandardVIsCheck.Checked;
                    mProcessGVICallsComboBox.Enabled            = mProcessGVIsCheck.Checked;

                    // Without the required runtime, the namespace option is locked on. Otherwise
                    // it can be changed only while standard VI calls are checked.
                    if ( mUpdateVICallsProcessor.LV12OrLaterRTEIsInstalled )
                    {
                        mIgnoreVINamespaceCheck.Enabled         = mProcessStandardVIsCheck.Checked;
                    }
                    else
                    {
                        mIgnoreVINamespaceCheck.Enabled         = false;
                        mIgnoreVINamespaceCheck.Checked         = true;
                    }

                    // The workspace option is usable only while the engine has a current workspace
                    // file.
                    mAllSeqFilesInWorkspaceRadioBtn.Enabled     = null != mEngine.CurrentWorkspaceFile;
                    mActiveSeqFileRadioBtn.Enabled              = mSequenceContext.SelectedFile != null;
                    // The read-only active-file path is shown as enabled only while its radio
                    // button is both usable and selected.
                    mActiveFileText.Enabled                     = mActiveSeqFileRadioBtn.Enabled && mActiveSeqFileRadioBtn.Checked;

                    bool fFilesUnderDirSelected                 = mAllSeqFileUnderDirRadioBtn.Checked;
                    bool fSpecificFilesSelected                 = mSpecificSeqFilesRadioBtn.Checked;

                    mAllSeqFilesUnderDirText.Enabled            = fFilesUnderDirSelected;
                    mBrowseForDirBtn.Enabled                    = fFilesUnderDirSelected;

                    mSpecificSeqFilesListCtrl.Enabled           = fSpecificFilesSelected;
                    mAddFilesBtn.Enabled                        = fSpecificFilesSelected;
                    mRemoveFilesBtn.Enabled                     = fSpecificFilesSelected;
                    mRemoveAllFilesBtn.Enabled                  = fSpecificFilesSelected;

                    // Because && binds tighter than ||, this is an OR of three per-group tests.
                    // For example, if the Express combo is enabled with index 1 selected, the
                    // option is enabled regardless of the other two groups. If every enabled combo
                    // shows report-only, it is disabled.
                    mReportParamChangesCheck.Enabled            = mProcessExpressVIsComboBox.Enabled  && (ProcessVIAndGVICallsOptions.ReportOnly != (ProcessVIAndGVICallsOptions)mProcessExpressVIsComboBox.SelectedIndex) || 
                                                                  mProcessStandardVIsComboBox.Enabled && (ProcessVIAndGVICallsOptions.ReportOnly != (ProcessVIAndGVICallsOptions)mProcessStandardVIsComboBox.SelectedIndex) || 
                                                                  mProcessGVICallsComboBox.Enabled  && (ProcessVIAndGVICallsOptions.ReportOnly != (ProcessVIAndGVICallsOptions)mProcessGVICallsComboBox.SelectedIndex);

                    // Disabling the list alone does not grey its text, so the text colour is set
                    // to match the radio state.
                    mSpecificSeqFilesListCtrl.ForeColor         = fSpecificFilesSelected ? SystemColors.WindowText : SystemColors.GrayText;
                }

                /// <summary>
                /// Each of these change handlers only reruns UpdateDimming, so every enable rule
                /// lives in that one method.
                /// </summary>
                private void mProcessExpressVIsCheck_CheckedChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

                private void mProcessStandardVIsCheck_CheckedChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

                private void mActiveSeqFileRadioBtn_CheckedChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

                private void mAllSeqFileUnderDirRadioBtn_CheckedChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

                private void mSpecificSeqFilesRadioBtn_CheckedChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

                private void mAllSeqFilesInWorkspaceRadioBtn_CheckedChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

                private void mBrowseForDirBtn_Click( object sender, System.EventArgs e )
                {
                    string[] selectedPaths;
                    string[] selectedTemplateFilePaths;
                    object fileFilterTemplateType = System.Type.Missing;
                    object pFileCategory          = System.Type.Missing;

                    // These flag values are passed unchanged to DisplayFileDialog; the Add Files
                    // and log-file browsers pass their own combinations.
                    int flags                     = 0x283;

                    int extendedFlags             = 0x1004;

                    string initialDir = mAllSeqFilesUnderDirText.Text;

                    // The dialog starts in the directory currently typed in the text box, which
                    // may be empty.
                    bool returnVal = mEngine.DisplayFileDialog( mTranslator.Translate("BROWSE_DIRECTORY_TITLE"), "", initialDir, out selectedPaths, out selectedTemplateFilePaths,
                                                                    flags, "", extendedFlags, "", Type.Missing, ref fileFilterTemplateType, ref pFileCategory);

                    if ( returnVal ) 
                    {
                        // Only the first returned path is used, and only when the dialog returned
                        // true.
                        mAllSeqFilesUnderDirText.Text = selectedPaths[0];
                    }
                }

                private void mAddFilesBtn_Click( object sender, System.EventArgs e )
                {
                    string[]    selectedPaths;
                    string[]    selectedTemplatePaths;

                    // This is a required parameter this is why we intialized it like this.
                    object fileFilterTemplateType   = System.Type.Missing;
                    object pFileCategory          = System.Type.Missing;

                    // These flags differ from the directory and log-file browsers and are passed
                    // unchanged to the engine's file dialog.
                    int flags = 0x883;

                    int extendedFlags = 0x1204;

                    string filter  = "%1 (*.seq)|*.seq||";
                    // Replaces "%1" with the translated label. For example, a label of "Sequence
                    // Files" gives "Sequence Files (*.seq)|*.seq||".
                    filter = filter.Replace( "%1", mTranslator.Translate( "SEQUENCE_FILES", "COMMON_DLG"));

                    // Obtain list of files to add.
                    bool returnval = mEngine.DisplayFileDialog( mTranslator.Translate("ADD_FILES_DLG_TITLE"), "", "", out selectedPaths, out selectedTemplatePaths, 
                                                                flags, "seq", extendedFlags, filter, Type.Missing, ref fileFilterTemplateType, ref pFileCategory);

                    if (returnval)
                    {
                        // Each chosen path is added as a new item; the list does not skip
                        // duplicates, so adding the same file twice lists it twice.
                        foreach (string file in selectedPaths)
                            mSpecificSeqFilesListCtrl.Items.Add( file);

                        // Ensures that the dialog launches and correctly displays the checkbox and directory of the active file
                        mSpecificSeqFilesListCtrl.Columns[0].Width = -1;
                        mSpecificSeqFilesListCtrl.Columns[0].Width += 5;
                    }

                }

                private void mRemoveFilesBtn_Click( object sender, System.EventArgs e )
                {
                    // Always removes the first selected item, because each removal shrinks
                    // SelectedItems; enumerating that collection while removing from it would
                    // change it during the loop.
                    while ( mSpecificSeqFilesListCtrl.SelectedItems.Count > 0 )
                        mSpecificSeqFilesListCtrl.SelectedItems[0].Remove();

                    // The column is auto-sized again so its width follows the longest remaining
                    // path.
                    mSpecificSeqFilesListCtrl.Columns[0].Width = -1;
                    mSpecificSeqFilesListCtrl.Columns[0].Width += 5;
                }

                private void mRemoveAllFilesBtn_Click( object sender, System.EventArgs e )
                {
                    mSpecificSeqFilesListCtrl.Items.Clear();
                    mSpecificSeqFilesListCtrl.Columns[0].Width = -1;
                    mSpecificSeqFilesListCtrl.Columns[0].Width += 5;
                }

                private void mBrowseForLogFileLocation_Click( object sender, System.EventArgs e )
                {
                    string[]    selectedPaths;
                    string[]    selectedTemplatePaths;

                    // This is a required parameter this is why we intialized it like this.
                    object fileFilterTemplateType   = System.Type.Missing;
                    object pFileCategory          = System.Type.Missing;
                    
                    int flags                       = 0x83;

                    int extendedFlags               = 0x4;

                    bool returnval = mEngine.DisplayFileDialog( mTranslator.Translate( "SELECT_LOG_FILE_DLG_TITLE"), "", "", out selectedPaths, out selectedTemplatePaths, 
                                                                flags, "txt", extendedFlags, mTranslator.Translate("TEXT_FILE_FILTER"), Type.Missing, ref fileFilterTemplateType, ref pFileCategory);

                    if ( returnval ) 
                    {
                        // Only the first returned path is used, and the text box keeps its old
                        // value if the dialog returns false.
                        mLogFilePathText.Text = selectedPaths[0];
                    }
                }

                private void mPasswordsBtn_Click(object sender, EventArgs e)
                {
                    // The passwords dialog gets the current list and shares this dialog's font.
                    ConfigVIPasswordsDlg dlg = new ConfigVIPasswordsDlg( mTranslator, mConfigVIPasswords );
                    dlg.Font = this.Font;

                    if ( DialogResult.OK == dlg.ShowDialog( this ) ) 
                    {
                        // The list is replaced only on OK, so cancelling keeps the previous
                        // passwords.
                        mConfigVIPasswords = dlg.Passwords;
                    }
                    // Disposed explicitly because ShowDialog does not dispose the form it shows.
                    dlg.Dispose();
                }

                private void mHelpBtn_Click( object sender, System.EventArgs e )
                {
                    // Passes the engine and a fixed numeric topic id to the help manager.
                    TSHelpManager.DisplayHelpTopic( mEngine, 9900 );
                }

                private void mUpdateCallsBtn_Click( object sender, System.EventArgs e )
                {
                    // A new configuration is built on each click, so values from an earlier run do
                    // not carry over.
                    UpdateVICallsConfiguration config = new UpdateVICallsConfiguration();

                    // The status tab is selected before the Update button is disabled; after that,
                    // mTabCtrl_Selecting would cancel the switch.
                    mTabCtrl.SelectedTab = mStatusPage;
                    config.LogFilePath = mLogFilePathText.Text;
                    mLogCtrlText.Text = "";

                    try
                    {
                        // A disabled Update button is the in-progress flag that the tab handler
                        // checks; Close now acts as Stop until DoneProcessingFiles runs.
                        mUpdateCallsBtn.Enabled = false;
                        mCloseBtn.Text = mTranslator.Translate( "STOP_UPDATING" );
                        mSavedCursor = mTabCtrl.Cursor;
                        mTabCtrl.Cursor = Cursors.WaitCursor;

                        // If the processor already reports a stop, no thread is started and the
                        // controls are restored at once.
                        if ( !mUpdateVICallsProcessor.StopUpdating ) 
                        {
                            // All prototype flags start false, so only an enabled combo with a
                            // reload choice can turn them on.
                            config.InteractiveProcessing = true;
                            config.UpdateExpressVIPrototype = false;
                            config.ForceUpdateExpressVIPrototype = false;
                            config.UpdateStandardVIPrototype = false;
                            config.ForceUpdateStandardVIPrototype = false;
                            config.IgnoreVINamespace = false;
                            config.UpdateGVIPrototype = false;
                            config.ForceUpdateGVIPrototype = false;

                            config.ProcessExpressVI                 = mProcessExpressVIsCheck.Checked;
                            // A disabled combo, because its box is unchecked or its group is
                            // unavailable, leaves the prototype flags false even though
                            // ProcessExpressVI records the check state. For example, index 2 sets
                            // both flags, index 1 sets only the update flag, and index 0 sets
                            // neither.
                            if ( mProcessExpressVIsComboBox.Enabled ) 
                            {
                                if ( ProcessVIAndGVICallsOptions.ForcePrototypeReload == (ProcessVIAndGVICallsOptions)mProcessExpressVIsComboBox.SelectedIndex )
                                {
                                    config.UpdateExpressVIPrototype = true;
                                    config.ForceUpdateExpressVIPrototype = true;
                                }
                                else if ( ProcessVIAndGVICallsOptions.ReloadPrototypeIfChanged == (ProcessVIAndGVICallsOptions)mProcessExpressVIsComboBox.SelectedIndex )
                                {
                                    config.UpdateExpressVIPrototype = true;
                                }
                            }

                            config.ProcessStandardVI                = mProcessStandardVIsCheck.Checked;
                            if ( mProcessStandardVIsComboBox.Enabled ) 
                            {
                                if ( ProcessVIAndGVICallsOptions.ForcePrototypeReload == (ProcessVIAndGVICallsOptions)mProcessStandardVIsComboBox.SelectedIndex ) 
                                {
                                    config.UpdateStandardVIPrototype = true;
                                    config.ForceUpdateStandardVIPrototype = true;
                                }
                                else if ( ProcessVIAndGVICallsOptions.ReloadPrototypeIfChanged == (ProcessVIAndGVICallsOptions)mProcessStandardVIsComboBox.SelectedIndex )
                                {
                                    config.UpdateStandardVIPrototype = true;
                                }
                                
                                // The namespace option is read only when the standard combo is
                                // enabled, so it stays false when standard calls are off. When the
                                // option is locked on for lack of the runtime, it is passed as
                                // true.
                                config.IgnoreVINamespace            = mIgnoreVINamespaceCheck.Checked;
                            }

                            config.ProcessGVI                       = mProcessGVIsCheck.Checked;
                            if ( mProcessGVICallsComboBox.Enabled ) 
                            {
                                if ( ProcessVIAndGVICallsOptions.ForcePrototypeReload == (ProcessVIAndGVICallsOptions)mProcessGVICallsComboBox.SelectedIndex ) 
                                {
                                    config.UpdateGVIPrototype = true;
                                    config.ForceUpdateGVIPrototype = true;
                                }
                                else if ( ProcessVIAndGVICallsOptions.ReloadPrototypeIfChanged == (ProcessVIAndGVICallsOptions)mProcessGVICallsComboBox.SelectedIndex )
                                {
                                    config.UpdateGVIPrototype = true;
                                }
                            }

                            config.IgnoreLockedFiles                = mIgnoreLockFilesCheck.Checked;

                            if ( mActiveSeqFileRadioBtn.Checked )
                            {
                                config.SequenceFileSourceCategory  = SequenceFileSourceCategories.ActiveSequenceFile;
                                // SelectedFile cannot be null here, because UpdateDimming enables
                                // the active-file radio button only when a file is selected.
                                config.ActiveSequenceFilePath       = mSequenceContext.SelectedFile.Path;
                                config.ActiveSequenceContext        = mSequenceContext;
                            }
                            else if ( mAllSeqFileUnderDirRadioBtn.Checked )
                            {
                                config.SequenceFileSourceCategory  = SequenceFileSourceCategories.AllSequenceFilesUnderDirectory;
                                config.SequenceFileDirectoryPath    = mAllSeqFilesUnderDirText.Text;
                            }
                            else if ( mSpecificSeqFilesRadioBtn.Checked )
                            { 
                                config.SequenceFileSourceCategory  = SequenceFileSourceCategories.SpecificSequenceFiles;
                                config.SpecifiedSequenceFilePaths   = new System.Collections.Generic.List<string>();
                                // Inserting at index i appends each item, so the list order is
                                // kept: two items give paths 0 and 1 in display order. An empty
                                // list gives an empty path list.
                                for ( int i = 0; i < mSpecificSeqFilesListCtrl.Items.Count; i ++ ) 
                                {
                                    config.SpecifiedSequenceFilePaths.Insert(i, mSpecificSeqFilesListCtrl.Items[i].Text);
                                }
                            }
                            else if ( mAllSeqFilesInWorkspaceRadioBtn.Checked )
                            {
                                config.SequenceFileSourceCategory  = SequenceFileSourceCategories.AllSequenceFilesInWorkspace;
                                config.ActiveWorkspaceFile          = mEngine.CurrentWorkspaceFile;
                            }

                            // The configuration holds a reference to the dialog's current password
                            // list.
                            config.ConfigVIPasswords = mConfigVIPasswords;

                            config.LogFilePath = mLogFilePathText.Text;
                            config.ReportErrorsOnly = mReportErrorsOnlyCheck.Checked;
                            config.ReportParamChanges = mReportParamChangesCheck.Checked;


                            // Processing runs off the UI thread, so the dialog keeps handling ESC,
                            // Close and the Invoke calls from the log and finished listeners.
                            System.Threading.Thread worker = new System.Threading.Thread(Worker_ProcessSequenceFiles);
                            worker.Start(config);
                        }
                        else
                        {
                            DoneProcessingFiles();
                        }
                    }
                    catch ( Exception ) 
                    {
                        // Any exception while building the configuration or starting the thread is
                        // logged as one generic translated message, and the controls are restored
                        // so the user can try again.
                        LogMessage("\r\n" + mTranslator.Translate("UPDATE_VI_CALLS_APP_GENERIC_ERROR") + "\r\n\r\n");
                        DoneProcessingFiles();
                    }
                }

                private void Worker_ProcessSequenceFiles(Object oUpdateVICallsConfiguration)
                {
                    // The "as" cast returns null for any other type; the only caller passes an
                    // UpdateVICallsConfiguration.
                    UpdateVICallsConfiguration config = oUpdateVICallsConfiguration as UpdateVICallsConfiguration;
                    mUpdateVICallsProcessor.ProcessSequenceFiles(config);
                }

                private void mCloseBtn_Click( object sender, System.EventArgs e )
                {
                    if ( !mUpdateVICallsProcessor.UpdatingFiles )
                    {
                        // Setting DialogResult on a modal form closes it; during a run the button
                        // only asks the processor to stop.
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        mUpdateVICallsProcessor.RequestStopUpdating();
                    }
                }

                private void mTabCtrl_Selecting( object sender, TabControlCancelEventArgs e )
                {
                    // Tab switching is blocked exactly while the Update button is disabled, which
                    // keeps the user on the status tab during a run.
                    e.Cancel = !mUpdateCallsBtn.Enabled;
                }

                private void UpdateVICallsDlg_Load( object sender, System.EventArgs e )
                {
                    // Displays a user message if the version of LabVIEW which is linked as the current (32-bit or 64-bit)
                    // is less than the minimum requirements supported by the adapter. The linked version is set using the
                    // Configure LV RTE utility.
                    if ( mUpdateVICallsProcessor.IsLVDevSet && ! LabVIEWUtils.LVVersionIsMinimumVersionOrGreater( mUpdateVICallsProcessor.LVVersionString ) )
                    {
                        string title = mTranslator.Translate("LV_DEV_VERSION_NOT_SUPPORTED_TITLE");
                        string message = mTranslator.Translate("LV_DEV_VERSION_NOT_SUPPORTED");
                        // The minimum-version key depends on the bitness of this process and is
                        // read from the "FLEXG_ADAPTER" category.
                        string minRequired = mTranslator.Translate( Environment.Is64BitProcess ? "MINIMUM_ALLOWED_64BIT_LVVERSION" : "MINIMUM_ALLOWED_32BIT_LVVERSION" , "FLEXG_ADAPTER" );

                        message = message.Replace( "%1", mUpdateVICallsProcessor.FullLVDisplayVersion );
                        // "%1" becomes the linked version's display string and "%2" the required
                        // minimum.
                        message = message.Replace( "%2", minRequired );

                        mEngine.DisplayMessageBox( title, message, NationalInstruments.TestStand.Interop.API.MsgBoxTypes.MB_TYPE_ICONINFORMATION );
                        // Setting DialogResult during Load closes the modal dialog before the user
                        // can start an update.
                        DialogResult = DialogResult.Cancel;
                    }
                }

                private void DoneProcessingFiles()
                {
                    // When called from the worker thread, Invoke reruns this method on the UI
                    // thread and waits for it, so the code below always runs on the UI thread.
                    if ( this.InvokeRequired )
                    {
                        this.Invoke(mDoneProcessingFilesCallBack);
                        return;
                    }

                    // Reverses the changes that mUpdateCallsBtn_Click made when it started the
                    // run.
                    mUpdateCallsBtn.Enabled = true;
                    mCloseBtn.Text = mTranslator.Translate( "CLOSE_BTN_LABEL", "COMMON_DLG" );
                    mTabCtrl.Cursor = mSavedCursor;
                }

                private void LogMessage( string message )
                {
                    // Cross-thread calls are marshalled the same way, with the message passed as
                    // the single Invoke argument.
                    if ( this.InvokeRequired )
                    {
                        this.Invoke( mLogMessageCallBack, new object[]{ message } );
                        return;
                    }

                    // Messages are appended with no separator, so each caller supplies its own
                    // line breaks.
                    mLogCtrlText.AppendText( message );
                }

                private void mProcessGVIsCheck_CheckedChanged( object sender, System.EventArgs e ) 
                {
                    UpdateDimming();
                }

                /// <summary>
                /// Changing a combo can change whether the parameter-change option is enabled, so
                /// it reruns UpdateDimming.
                /// </summary>
                private void mProcessGVICallsComboBox_SelectedIndexChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

                private void mProcessExpressVIsComboBox_SelectedIndexChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

                private void mProcessStandardVIsComboBox_SelectedIndexChanged( object sender, System.EventArgs e )
                {
                    UpdateDimming();
                }

            #endregion
        #endregion

        #region Windows Form Designer generated code
            /// <summary>
            /// Owns the image list and the tooltip, which InitializeComponent creates with this
            /// container; Dispose releases them.
            /// </summary>
            private System.ComponentModel.IContainer components;
            private System.Windows.Forms.RadioButton mActiveSeqFileRadioBtn;
            private System.Windows.Forms.RadioButton mAllSeqFileUnderDirRadioBtn;
            private System.Windows.Forms.Button mAddFilesBtn;
            private System.Windows.Forms.RadioButton mAllSeqFilesInWorkspaceRadioBtn;
            private System.Windows.Forms.Button mRemoveFilesBtn;
            private System.Windows.Forms.RadioButton mSpecificSeqFilesRadioBtn;
            private System.Windows.Forms.Button mRemoveAllFilesBtn;
            private System.Windows.Forms.ListView mSpecificSeqFilesListCtrl;
            private System.Windows.Forms.Button mBrowseForDirBtn;
            private System.Windows.Forms.Button mCloseBtn;
            private System.Windows.Forms.Button mUpdateCallsBtn;
            private System.Windows.Forms.ImageList mImageList;
            private System.Windows.Forms.GroupBox mFilesToUpdateGroupBox;
            private System.Windows.Forms.TextBox mLogFilePathText;
            private System.Windows.Forms.Button mBrowseForLogFileLocation;
            private System.Windows.Forms.Label mSelectLogFileLocationLabel;
            private System.Windows.Forms.GroupBox mLogResultsGroupBox;
            private System.Windows.Forms.CheckBox mReportErrorsOnlyCheck;
            private System.Windows.Forms.CheckBox mReportParamChangesCheck;
            private System.Windows.Forms.Button mHelpBtn;
            private System.Windows.Forms.TextBox mActiveFileText;
            private System.Windows.Forms.TabControl mTabCtrl;
            private System.Windows.Forms.TabPage mFilesToUpdatePage;
            private System.Windows.Forms.TabPage mStatusPage;
            private System.Windows.Forms.GroupBox mTypeOfCallsToProcessGroup;
            private System.Windows.Forms.TextBox mAllSeqFilesUnderDirText;
            private System.Windows.Forms.RichTextBox mLogCtrlText;
            private System.Windows.Forms.CheckBox mIgnoreLockFilesCheck;
            private System.Windows.Forms.Button mPasswordsBtn;
            private System.Windows.Forms.GroupBox mLabviewNXGCallsToProcessGroup;
            private System.Windows.Forms.ComboBox mProcessGVICallsComboBox;
            private System.Windows.Forms.CheckBox mProcessGVIsCheck;
            private System.Windows.Forms.GroupBox mLabVIEWCallsToProcessGroup;
            private System.Windows.Forms.CheckBox mProcessExpressVIsCheck;
            private System.Windows.Forms.CheckBox mIgnoreVINamespaceCheck;
            private System.Windows.Forms.CheckBox mProcessStandardVIsCheck;
            private System.Windows.Forms.ComboBox mProcessStandardVIsComboBox;
            private System.Windows.Forms.ComboBox mProcessExpressVIsComboBox;
            /// <summary>
            /// Shows why a call group is unavailable; the constructor sets an empty tip when the
            /// group is available.
            /// </summary>
            private System.Windows.Forms.ToolTip disabledGroup;

            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose( bool disposing )
            {
                // The components container is disposed only when disposing is true, meaning a call
                // from Dispose and not from the finalizer.
                if( disposing )
                {
                    if( components != null )
                        components.Dispose();
                }
                base.Dispose( disposing );
            }

            /// <summary>
            /// Creates and lays out the controls and wires every event handler; the constructor
            /// must call it first because the code after it uses those controls.
            /// </summary>
            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateVICallsDlg));
            this.mActiveSeqFileRadioBtn = new System.Windows.Forms.RadioButton();
            this.mAllSeqFileUnderDirRadioBtn = new System.Windows.Forms.RadioButton();
            this.mAddFilesBtn = new System.Windows.Forms.Button();
            this.mAllSeqFilesInWorkspaceRadioBtn = new System.Windows.Forms.RadioButton();
            this.mRemoveFilesBtn = new System.Windows.Forms.Button();
            this.mSpecificSeqFilesRadioBtn = new System.Windows.Forms.RadioButton();
            this.mRemoveAllFilesBtn = new System.Windows.Forms.Button();
            this.mSpecificSeqFilesListCtrl = new System.Windows.Forms.ListView();
            this.mBrowseForDirBtn = new System.Windows.Forms.Button();
            this.mImageList = new System.Windows.Forms.ImageList(this.components);
            this.mCloseBtn = new System.Windows.Forms.Button();
            this.mUpdateCallsBtn = new System.Windows.Forms.Button();
            this.mFilesToUpdateGroupBox = new System.Windows.Forms.GroupBox();
            this.mIgnoreLockFilesCheck = new System.Windows.Forms.CheckBox();
            this.mAllSeqFilesUnderDirText = new System.Windows.Forms.TextBox();
            this.mActiveFileText = new System.Windows.Forms.TextBox();
            this.mLogFilePathText = new System.Windows.Forms.TextBox();
            this.mBrowseForLogFileLocation = new System.Windows.Forms.Button();
            this.mSelectLogFileLocationLabel = new System.Windows.Forms.Label();
            this.mLogResultsGroupBox = new System.Windows.Forms.GroupBox();
            this.mReportParamChangesCheck = new System.Windows.Forms.CheckBox();
            this.mReportErrorsOnlyCheck = new System.Windows.Forms.CheckBox();
            this.mHelpBtn = new System.Windows.Forms.Button();
            this.mTabCtrl = new System.Windows.Forms.TabControl();
            this.mFilesToUpdatePage = new System.Windows.Forms.TabPage();
            this.mPasswordsBtn = new System.Windows.Forms.Button();
            this.mTypeOfCallsToProcessGroup = new System.Windows.Forms.GroupBox();
            this.mLabVIEWCallsToProcessGroup = new System.Windows.Forms.GroupBox();
            this.mProcessExpressVIsCheck = new System.Windows.Forms.CheckBox();
            this.mIgnoreVINamespaceCheck = new System.Windows.Forms.CheckBox();
            this.mProcessStandardVIsCheck = new System.Windows.Forms.CheckBox();
            this.mProcessStandardVIsComboBox = new System.Windows.Forms.ComboBox();
            this.mProcessExpressVIsComboBox = new System.Windows.Forms.ComboBox();
            this.mLabviewNXGCallsToProcessGroup = new System.Windows.Forms.GroupBox();
            this.mProcessGVICallsComboBox = new System.Windows.Forms.ComboBox();
            this.mProcessGVIsCheck = new System.Windows.Forms.CheckBox();
            this.mStatusPage = new System.Windows.Forms.TabPage();
            this.mLogCtrlText = new System.Windows.Forms.RichTextBox();
            this.disabledGroup = new System.Windows.Forms.ToolTip(this.components);
            this.mFilesToUpdateGroupBox.SuspendLayout();
            this.mLogResultsGroupBox.SuspendLayout();
            this.mTabCtrl.SuspendLayout();
            this.mFilesToUpdatePage.SuspendLayout();
            this.mTypeOfCallsToProcessGroup.SuspendLayout();
            this.mLabVIEWCallsToProcessGroup.SuspendLayout();
            this.mLabviewNXGCallsToProcessGroup.SuspendLayout();
            this.mStatusPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mActiveSeqFileRadioBtn
            // 
            this.mActiveSeqFileRadioBtn.BackColor = System.Drawing.Color.Transparent;
            this.mActiveSeqFileRadioBtn.Location = new System.Drawing.Point(19, 18);
            this.mActiveSeqFileRadioBtn.Name = "mActiveSeqFileRadioBtn";
            this.mActiveSeqFileRadioBtn.Size = new System.Drawing.Size(155, 18);
            this.mActiveSeqFileRadioBtn.TabIndex = 0;
            this.mActiveSeqFileRadioBtn.TabStop = true;
            this.mActiveSeqFileRadioBtn.Text = "ACTIVE SEQFILE:";
            this.mActiveSeqFileRadioBtn.UseVisualStyleBackColor = false;
            this.mActiveSeqFileRadioBtn.CheckedChanged += new System.EventHandler(this.mActiveSeqFileRadioBtn_CheckedChanged);
            // 
            // mAllSeqFileUnderDirRadioBtn
            // 
            this.mAllSeqFileUnderDirRadioBtn.BackColor = System.Drawing.Color.Transparent;
            this.mAllSeqFileUnderDirRadioBtn.Location = new System.Drawing.Point(19, 41);
            this.mAllSeqFileUnderDirRadioBtn.Name = "mAllSeqFileUnderDirRadioBtn";
            this.mAllSeqFileUnderDirRadioBtn.Size = new System.Drawing.Size(480, 20);
            this.mAllSeqFileUnderDirRadioBtn.TabIndex = 2;
            this.mAllSeqFileUnderDirRadioBtn.TabStop = true;
            this.mAllSeqFileUnderDirRadioBtn.Text = "ALL SEQFILE UNDER DIRECTORY:";
            this.mAllSeqFileUnderDirRadioBtn.UseVisualStyleBackColor = false;
            this.mAllSeqFileUnderDirRadioBtn.CheckedChanged += new System.EventHandler(this.mAllSeqFileUnderDirRadioBtn_CheckedChanged);
            // 
            // mAddFilesBtn
            // 
            this.mAddFilesBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mAddFilesBtn.Location = new System.Drawing.Point(433, 113);
            this.mAddFilesBtn.Name = "mAddFilesBtn";
            this.mAddFilesBtn.Size = new System.Drawing.Size(104, 23);
            this.mAddFilesBtn.TabIndex = 7;
            this.mAddFilesBtn.Text = "ADD...";
            this.mAddFilesBtn.Click += new System.EventHandler(this.mAddFilesBtn_Click);
            // 
            // mAllSeqFilesInWorkspaceRadioBtn
            // 
            this.mAllSeqFilesInWorkspaceRadioBtn.BackColor = System.Drawing.Color.Transparent;
            this.mAllSeqFilesInWorkspaceRadioBtn.Location = new System.Drawing.Point(19, 189);
            this.mAllSeqFilesInWorkspaceRadioBtn.Name = "mAllSeqFilesInWorkspaceRadioBtn";
            this.mAllSeqFilesInWorkspaceRadioBtn.Size = new System.Drawing.Size(496, 24);
            this.mAllSeqFilesInWorkspaceRadioBtn.TabIndex = 10;
            this.mAllSeqFilesInWorkspaceRadioBtn.Text = "ALL SEQFILES IN WORKSPACE";
            this.mAllSeqFilesInWorkspaceRadioBtn.UseVisualStyleBackColor = false;
            this.mAllSeqFilesInWorkspaceRadioBtn.CheckedChanged += new System.EventHandler(this.mAllSeqFilesInWorkspaceRadioBtn_CheckedChanged);
            // 
            // mRemoveFilesBtn
            // 
            this.mRemoveFilesBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mRemoveFilesBtn.Location = new System.Drawing.Point(433, 137);
            this.mRemoveFilesBtn.Name = "mRemoveFilesBtn";
            this.mRemoveFilesBtn.Size = new System.Drawing.Size(104, 23);
            this.mRemoveFilesBtn.TabIndex = 8;
            this.mRemoveFilesBtn.Text = "REMOVE";
            this.mRemoveFilesBtn.Click += new System.EventHandler(this.mRemoveFilesBtn_Click);
            // 
            // mSpecificSeqFilesRadioBtn
            // 
            this.mSpecificSeqFilesRadioBtn.BackColor = System.Drawing.Color.Transparent;
            this.mSpecificSeqFilesRadioBtn.Location = new System.Drawing.Point(19, 89);
            this.mSpecificSeqFilesRadioBtn.Name = "mSpecificSeqFilesRadioBtn";
            this.mSpecificSeqFilesRadioBtn.Size = new System.Drawing.Size(496, 24);
            this.mSpecificSeqFilesRadioBtn.TabIndex = 5;
            this.mSpecificSeqFilesRadioBtn.Text = "SPECIFIC SEQFILES:";
            this.mSpecificSeqFilesRadioBtn.UseVisualStyleBackColor = false;
            this.mSpecificSeqFilesRadioBtn.CheckedChanged += new System.EventHandler(this.mSpecificSeqFilesRadioBtn_CheckedChanged);
            // 
            // mRemoveAllFilesBtn
            // 
            this.mRemoveAllFilesBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mRemoveAllFilesBtn.Location = new System.Drawing.Point(433, 161);
            this.mRemoveAllFilesBtn.Name = "mRemoveAllFilesBtn";
            this.mRemoveAllFilesBtn.Size = new System.Drawing.Size(104, 23);
            this.mRemoveAllFilesBtn.TabIndex = 9;
            this.mRemoveAllFilesBtn.Text = "REMOVE ALL";
            this.mRemoveAllFilesBtn.Click += new System.EventHandler(this.mRemoveAllFilesBtn_Click);
            // 
            // mSpecificSeqFilesListCtrl
            // 
            this.mSpecificSeqFilesListCtrl.FullRowSelect = true;
            this.mSpecificSeqFilesListCtrl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.mSpecificSeqFilesListCtrl.HideSelection = false;
            this.mSpecificSeqFilesListCtrl.Location = new System.Drawing.Point(35, 113);
            this.mSpecificSeqFilesListCtrl.Name = "mSpecificSeqFilesListCtrl";
            this.mSpecificSeqFilesListCtrl.Size = new System.Drawing.Size(392, 72);
            this.mSpecificSeqFilesListCtrl.TabIndex = 6;
            this.mSpecificSeqFilesListCtrl.UseCompatibleStateImageBehavior = false;
            this.mSpecificSeqFilesListCtrl.View = System.Windows.Forms.View.Details;
            // 
            // mBrowseForDirBtn
            // 
            this.mBrowseForDirBtn.Image = ((System.Drawing.Image)(resources.GetObject("mBrowseForLogFileLocation.Image")));
            this.mBrowseForDirBtn.Location = new System.Drawing.Point(506, 59);
            this.mBrowseForDirBtn.Name = "mBrowseForDirBtn";
            this.mBrowseForDirBtn.Size = new System.Drawing.Size(26, 26);
            this.mBrowseForDirBtn.TabIndex = 4;
            this.mBrowseForDirBtn.Click += new System.EventHandler(this.mBrowseForDirBtn_Click);
            // 
            // mImageList
            // 
            this.mImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mImageList.ImageStream")));
            this.mImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.mImageList.Images.SetKeyName(0, "ni_browse.ico");
            // 
            // mCloseBtn
            // 
            this.mCloseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCloseBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mCloseBtn.Location = new System.Drawing.Point(504, 636);
            this.mCloseBtn.Name = "mCloseBtn";
            this.mCloseBtn.Size = new System.Drawing.Size(75, 23);
            this.mCloseBtn.TabIndex = 14;
            this.mCloseBtn.Text = "CLOSE";
            this.mCloseBtn.Click += new System.EventHandler(this.mCloseBtn_Click);
            // 
            // mUpdateCallsBtn
            // 
            this.mUpdateCallsBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mUpdateCallsBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mUpdateCallsBtn.Location = new System.Drawing.Point(360, 636);
            this.mUpdateCallsBtn.Name = "mUpdateCallsBtn";
            this.mUpdateCallsBtn.Size = new System.Drawing.Size(138, 23);
            this.mUpdateCallsBtn.TabIndex = 13;
            this.mUpdateCallsBtn.Text = "UPDATE CALLS";
            this.mUpdateCallsBtn.Click += new System.EventHandler(this.mUpdateCallsBtn_Click);
            // 
            // mFilesToUpdateGroupBox
            // 
            this.mFilesToUpdateGroupBox.Controls.Add(this.mIgnoreLockFilesCheck);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mAllSeqFilesUnderDirText);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mActiveFileText);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mBrowseForDirBtn);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mAddFilesBtn);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mAllSeqFilesInWorkspaceRadioBtn);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mRemoveFilesBtn);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mSpecificSeqFilesRadioBtn);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mRemoveAllFilesBtn);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mSpecificSeqFilesListCtrl);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mAllSeqFileUnderDirRadioBtn);
            this.mFilesToUpdateGroupBox.Controls.Add(this.mActiveSeqFileRadioBtn);
            this.mFilesToUpdateGroupBox.Location = new System.Drawing.Point(6, 6);
            this.mFilesToUpdateGroupBox.Name = "mFilesToUpdateGroupBox";
            this.mFilesToUpdateGroupBox.Size = new System.Drawing.Size(553, 251);
            this.mFilesToUpdateGroupBox.TabIndex = 0;
            this.mFilesToUpdateGroupBox.TabStop = false;
            this.mFilesToUpdateGroupBox.Text = "FILES TO UPDATE";
            // 
            // mIgnoreLockFilesCheck
            // 
            this.mIgnoreLockFilesCheck.AutoSize = true;
            this.mIgnoreLockFilesCheck.Location = new System.Drawing.Point(19, 219);
            this.mIgnoreLockFilesCheck.Name = "mIgnoreLockFilesCheck";
            this.mIgnoreLockFilesCheck.Size = new System.Drawing.Size(131, 17);
            this.mIgnoreLockFilesCheck.TabIndex = 11;
            this.mIgnoreLockFilesCheck.Text = "IGNORE LOCK FILES";
            this.mIgnoreLockFilesCheck.UseVisualStyleBackColor = true;
            // 
            // mAllSeqFilesUnderDirText
            // 
            this.mAllSeqFilesUnderDirText.Location = new System.Drawing.Point(33, 63);
            this.mAllSeqFilesUnderDirText.Name = "mAllSeqFilesUnderDirText";
            this.mAllSeqFilesUnderDirText.Size = new System.Drawing.Size(472, 20);
            this.mAllSeqFilesUnderDirText.TabIndex = 3;
            // 
            // mActiveFileText
            // 
            this.mActiveFileText.BackColor = System.Drawing.SystemColors.Window;
            this.mActiveFileText.Location = new System.Drawing.Point(186, 16);
            this.mActiveFileText.Name = "mActiveFileText";
            this.mActiveFileText.ReadOnly = true;
            this.mActiveFileText.Size = new System.Drawing.Size(346, 20);
            this.mActiveFileText.TabIndex = 1;
            // 
            // mLogFilePathText
            // 
            this.mLogFilePathText.Location = new System.Drawing.Point(158, 19);
            this.mLogFilePathText.Name = "mLogFilePathText";
            this.mLogFilePathText.Size = new System.Drawing.Size(347, 20);
            this.mLogFilePathText.TabIndex = 1;
            // 
            // mBrowseForLogFileLocation
            // 
            this.mBrowseForLogFileLocation.Image = ((System.Drawing.Image)(resources.GetObject("mBrowseForLogFileLocation.Image")));
            this.mBrowseForLogFileLocation.Location = new System.Drawing.Point(506, 15);
            this.mBrowseForLogFileLocation.Name = "mBrowseForLogFileLocation";
            this.mBrowseForLogFileLocation.Size = new System.Drawing.Size(26, 26);
            this.mBrowseForLogFileLocation.TabIndex = 2;
            this.mBrowseForLogFileLocation.Click += new System.EventHandler(this.mBrowseForLogFileLocation_Click);
            // 
            // mSelectLogFileLocationLabel
            // 
            this.mSelectLogFileLocationLabel.AutoSize = true;
            this.mSelectLogFileLocationLabel.Location = new System.Drawing.Point(16, 24);
            this.mSelectLogFileLocationLabel.Name = "mSelectLogFileLocationLabel";
            this.mSelectLogFileLocationLabel.Size = new System.Drawing.Size(83, 13);
            this.mSelectLogFileLocationLabel.TabIndex = 0;
            this.mSelectLogFileLocationLabel.Text = "DESTINATION:";
            // 
            // mLogResultsGroupBox
            // 
            this.mLogResultsGroupBox.Controls.Add(this.mReportParamChangesCheck);
            this.mLogResultsGroupBox.Controls.Add(this.mReportErrorsOnlyCheck);
            this.mLogResultsGroupBox.Controls.Add(this.mSelectLogFileLocationLabel);
            this.mLogResultsGroupBox.Controls.Add(this.mBrowseForLogFileLocation);
            this.mLogResultsGroupBox.Controls.Add(this.mLogFilePathText);
            this.mLogResultsGroupBox.Location = new System.Drawing.Point(6, 455);
            this.mLogResultsGroupBox.Name = "mLogResultsGroupBox";
            this.mLogResultsGroupBox.Size = new System.Drawing.Size(553, 99);
            this.mLogResultsGroupBox.TabIndex = 2;
            this.mLogResultsGroupBox.TabStop = false;
            this.mLogResultsGroupBox.Text = "LOG RESULTS";
            // 
            // mReportParamChangesCheck
            // 
            this.mReportParamChangesCheck.AutoSize = true;
            this.mReportParamChangesCheck.Location = new System.Drawing.Point(19, 67);
            this.mReportParamChangesCheck.Name = "mReportParamChangesCheck";
            this.mReportParamChangesCheck.Size = new System.Drawing.Size(196, 17);
            this.mReportParamChangesCheck.TabIndex = 4;
            this.mReportParamChangesCheck.Text = "REPORT PARAMETER CHANGES";
            this.mReportParamChangesCheck.UseVisualStyleBackColor = true;
            // 
            // mReportErrorsOnlyCheck
            // 
            this.mReportErrorsOnlyCheck.AutoSize = true;
            this.mReportErrorsOnlyCheck.Location = new System.Drawing.Point(19, 46);
            this.mReportErrorsOnlyCheck.Name = "mReportErrorsOnlyCheck";
            this.mReportErrorsOnlyCheck.Size = new System.Drawing.Size(152, 17);
            this.mReportErrorsOnlyCheck.TabIndex = 3;
            this.mReportErrorsOnlyCheck.Text = "REPORT ERRORS ONLY";
            this.mReportErrorsOnlyCheck.UseVisualStyleBackColor = true;
            // 
            // mHelpBtn
            // 
            this.mHelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mHelpBtn.Location = new System.Drawing.Point(6, 636);
            this.mHelpBtn.Name = "mHelpBtn";
            this.mHelpBtn.Size = new System.Drawing.Size(75, 23);
            this.mHelpBtn.TabIndex = 15;
            this.mHelpBtn.Text = "HELP";
            this.mHelpBtn.Click += new System.EventHandler(this.mHelpBtn_Click);
            // 
            // mTabCtrl
            // 
            this.mTabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTabCtrl.Controls.Add(this.mFilesToUpdatePage);
            this.mTabCtrl.Controls.Add(this.mStatusPage);
            this.mTabCtrl.Location = new System.Drawing.Point(6, 9);
            this.mTabCtrl.Name = "mTabCtrl";
            this.mTabCtrl.SelectedIndex = 0;
            this.mTabCtrl.Size = new System.Drawing.Size(573, 620);
            this.mTabCtrl.TabIndex = 20;
            this.mTabCtrl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.mTabCtrl_Selecting);
            // 
            // mFilesToUpdatePage
            // 
            this.mFilesToUpdatePage.Controls.Add(this.mPasswordsBtn);
            this.mFilesToUpdatePage.Controls.Add(this.mTypeOfCallsToProcessGroup);
            this.mFilesToUpdatePage.Controls.Add(this.mFilesToUpdateGroupBox);
            this.mFilesToUpdatePage.Controls.Add(this.mLogResultsGroupBox);
            this.mFilesToUpdatePage.Location = new System.Drawing.Point(4, 22);
            this.mFilesToUpdatePage.Name = "mFilesToUpdatePage";
            this.mFilesToUpdatePage.Padding = new System.Windows.Forms.Padding(3);
            this.mFilesToUpdatePage.Size = new System.Drawing.Size(565, 594);
            this.mFilesToUpdatePage.TabIndex = 0;
            this.mFilesToUpdatePage.Text = "FILES TO UPDATE";
            this.mFilesToUpdatePage.UseVisualStyleBackColor = true;
            // 
            // mPasswordsBtn
            // 
            this.mPasswordsBtn.Location = new System.Drawing.Point(6, 563);
            this.mPasswordsBtn.Name = "mPasswordsBtn";
            this.mPasswordsBtn.Size = new System.Drawing.Size(153, 23);
            this.mPasswordsBtn.TabIndex = 3;
            this.mPasswordsBtn.Text = "PASSWORDS...";
            this.mPasswordsBtn.UseVisualStyleBackColor = true;
            this.mPasswordsBtn.Click += new System.EventHandler(this.mPasswordsBtn_Click);
            // 
            // mTypeOfCallsToProcessGroup
            // 
            this.mTypeOfCallsToProcessGroup.Controls.Add(this.mLabVIEWCallsToProcessGroup);
            this.mTypeOfCallsToProcessGroup.Controls.Add(this.mLabviewNXGCallsToProcessGroup);
            this.mTypeOfCallsToProcessGroup.Location = new System.Drawing.Point(6, 260);
            this.mTypeOfCallsToProcessGroup.Name = "mTypeOfCallsToProcessGroup";
            this.mTypeOfCallsToProcessGroup.Size = new System.Drawing.Size(553, 192);
            this.mTypeOfCallsToProcessGroup.TabIndex = 1;
            this.mTypeOfCallsToProcessGroup.TabStop = false;
            this.mTypeOfCallsToProcessGroup.Text = "TYPE OF CALLS TO PROCESS";
            // 
            // mLabVIEWCallsToProcessGroup
            // 
            this.mLabVIEWCallsToProcessGroup.Controls.Add(this.mProcessExpressVIsCheck);
            this.mLabVIEWCallsToProcessGroup.Controls.Add(this.mIgnoreVINamespaceCheck);
            this.mLabVIEWCallsToProcessGroup.Controls.Add(this.mProcessStandardVIsCheck);
            this.mLabVIEWCallsToProcessGroup.Controls.Add(this.mProcessStandardVIsComboBox);
            this.mLabVIEWCallsToProcessGroup.Controls.Add(this.mProcessExpressVIsComboBox);
            this.mLabVIEWCallsToProcessGroup.Location = new System.Drawing.Point(17, 18);
            this.mLabVIEWCallsToProcessGroup.Name = "mLabVIEWCallsToProcessGroup";
            this.mLabVIEWCallsToProcessGroup.Size = new System.Drawing.Size(530, 94);
            this.mLabVIEWCallsToProcessGroup.TabIndex = 8;
            this.mLabVIEWCallsToProcessGroup.TabStop = false;
            this.mLabVIEWCallsToProcessGroup.Text = "LabVIEW";
            // 
            // mProcessExpressVIsCheck
            // 
            this.mProcessExpressVIsCheck.AutoSize = true;
            this.mProcessExpressVIsCheck.Location = new System.Drawing.Point(19, 17);
            this.mProcessExpressVIsCheck.Name = "mProcessExpressVIsCheck";
            this.mProcessExpressVIsCheck.Size = new System.Drawing.Size(179, 17);
            this.mProcessExpressVIsCheck.TabIndex = 1;
            this.mProcessExpressVIsCheck.Text = "PROCESS EXPRESS VI CALLS";
            this.mProcessExpressVIsCheck.UseVisualStyleBackColor = true;
            this.mProcessExpressVIsCheck.CheckedChanged += new System.EventHandler(this.mProcessExpressVIsCheck_CheckedChanged);
            // 
            // mIgnoreVINamespaceCheck
            // 
            this.mIgnoreVINamespaceCheck.AutoSize = true;
            this.mIgnoreVINamespaceCheck.Location = new System.Drawing.Point(29, 68);
            this.mIgnoreVINamespaceCheck.Name = "mIgnoreVINamespaceCheck";
            this.mIgnoreVINamespaceCheck.Size = new System.Drawing.Size(150, 17);
            this.mIgnoreVINamespaceCheck.TabIndex = 5;
            this.mIgnoreVINamespaceCheck.Text = "IGNORE VI NAMESPACE";
            this.mIgnoreVINamespaceCheck.UseVisualStyleBackColor = true;
            // 
            // mProcessStandardVIsCheck
            // 
            this.mProcessStandardVIsCheck.AutoSize = true;
            this.mProcessStandardVIsCheck.Location = new System.Drawing.Point(19, 46);
            this.mProcessStandardVIsCheck.Name = "mProcessStandardVIsCheck";
            this.mProcessStandardVIsCheck.Size = new System.Drawing.Size(189, 17);
            this.mProcessStandardVIsCheck.TabIndex = 3;
            this.mProcessStandardVIsCheck.Text = "PROCESS STANDARD VI CALLS";
            this.mProcessStandardVIsCheck.UseVisualStyleBackColor = true;
            this.mProcessStandardVIsCheck.CheckedChanged += new System.EventHandler(this.mProcessStandardVIsCheck_CheckedChanged);
            // 
            // mProcessStandardVIsComboBox
            // 
            this.mProcessStandardVIsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mProcessStandardVIsComboBox.FormattingEnabled = true;
            this.mProcessStandardVIsComboBox.Location = new System.Drawing.Point(211, 44);
            this.mProcessStandardVIsComboBox.Name = "mProcessStandardVIsComboBox";
            this.mProcessStandardVIsComboBox.Size = new System.Drawing.Size(313, 21);
            this.mProcessStandardVIsComboBox.TabIndex = 4;
            this.mProcessStandardVIsComboBox.SelectedIndexChanged += new System.EventHandler(this.mProcessStandardVIsComboBox_SelectedIndexChanged);
            // 
            // mProcessExpressVIsComboBox
            // 
            this.mProcessExpressVIsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mProcessExpressVIsComboBox.FormattingEnabled = true;
            this.mProcessExpressVIsComboBox.Location = new System.Drawing.Point(211, 13);
            this.mProcessExpressVIsComboBox.Name = "mProcessExpressVIsComboBox";
            this.mProcessExpressVIsComboBox.Size = new System.Drawing.Size(313, 21);
            this.mProcessExpressVIsComboBox.TabIndex = 2;
            this.mProcessExpressVIsComboBox.SelectedIndexChanged += new System.EventHandler(this.mProcessExpressVIsComboBox_SelectedIndexChanged);
            // 
            // mLabviewNXGCallsToProcessGroup
            // 
            this.mLabviewNXGCallsToProcessGroup.Controls.Add(this.mProcessGVICallsComboBox);
            this.mLabviewNXGCallsToProcessGroup.Controls.Add(this.mProcessGVIsCheck);
            this.mLabviewNXGCallsToProcessGroup.Location = new System.Drawing.Point(18, 120);
            this.mLabviewNXGCallsToProcessGroup.Name = "mLabviewNXGCallsToProcessGroup";
            this.mLabviewNXGCallsToProcessGroup.Size = new System.Drawing.Size(529, 57);
            this.mLabviewNXGCallsToProcessGroup.TabIndex = 7;
            this.mLabviewNXGCallsToProcessGroup.TabStop = false;
            this.mLabviewNXGCallsToProcessGroup.Text = "LabVIEW NXG";
            // 
            // mProcessGVICallsComboBox
            // 
            this.mProcessGVICallsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mProcessGVICallsComboBox.FormattingEnabled = true;
            this.mProcessGVICallsComboBox.Location = new System.Drawing.Point(210, 15);
            this.mProcessGVICallsComboBox.Name = "mProcessGVICallsComboBox";
            this.mProcessGVICallsComboBox.Size = new System.Drawing.Size(313, 21);
            this.mProcessGVICallsComboBox.TabIndex = 4;
            this.mProcessGVICallsComboBox.SelectedIndexChanged += new System.EventHandler(this.mProcessGVICallsComboBox_SelectedIndexChanged);
            // 
            // mProcessGVIsCheck
            // 
            this.mProcessGVIsCheck.AutoSize = true;
            this.mProcessGVIsCheck.Location = new System.Drawing.Point(19, 19);
            this.mProcessGVIsCheck.Name = "mProcessGVIsCheck";
            this.mProcessGVIsCheck.Size = new System.Drawing.Size(134, 17);
            this.mProcessGVIsCheck.TabIndex = 3;
            this.mProcessGVIsCheck.Text = "PROCESS GVI CALLS";
            this.mProcessGVIsCheck.UseVisualStyleBackColor = true;
            this.mProcessGVIsCheck.CheckedChanged += new System.EventHandler(this.mProcessGVIsCheck_CheckedChanged);
            // 
            // mStatusPage
            // 
            this.mStatusPage.Controls.Add(this.mLogCtrlText);
            this.mStatusPage.Location = new System.Drawing.Point(4, 22);
            this.mStatusPage.Name = "mStatusPage";
            this.mStatusPage.Padding = new System.Windows.Forms.Padding(3);
            this.mStatusPage.Size = new System.Drawing.Size(565, 594);
            this.mStatusPage.TabIndex = 1;
            this.mStatusPage.Text = "STATUS";
            this.mStatusPage.UseVisualStyleBackColor = true;
            // 
            // mLogCtrlText
            // 
            this.mLogCtrlText.BackColor = System.Drawing.SystemColors.Window;
            this.mLogCtrlText.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mLogCtrlText.Location = new System.Drawing.Point(3, 4);
            this.mLogCtrlText.Name = "mLogCtrlText";
            this.mLogCtrlText.ReadOnly = true;
            this.mLogCtrlText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.mLogCtrlText.Size = new System.Drawing.Size(559, 547);
            this.mLogCtrlText.TabIndex = 0;
            this.mLogCtrlText.Text = "";
            // 
            // UpdateVICallsDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(586, 666);
            this.ControlBox = false;
            this.Controls.Add(this.mTabCtrl);
            this.Controls.Add(this.mHelpBtn);
            this.Controls.Add(this.mCloseBtn);
            this.Controls.Add(this.mUpdateCallsBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateVICallsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UPDATE VI CALLS DIALOG";
            this.Load += new System.EventHandler(this.UpdateVICallsDlg_Load);
            this.mFilesToUpdateGroupBox.ResumeLayout(false);
            this.mFilesToUpdateGroupBox.PerformLayout();
            this.mLogResultsGroupBox.ResumeLayout(false);
            this.mLogResultsGroupBox.PerformLayout();
            this.mTabCtrl.ResumeLayout(false);
            this.mFilesToUpdatePage.ResumeLayout(false);
            this.mTypeOfCallsToProcessGroup.ResumeLayout(false);
            this.mLabVIEWCallsToProcessGroup.ResumeLayout(false);
            this.mLabVIEWCallsToProcessGroup.PerformLayout();
            this.mLabviewNXGCallsToProcessGroup.ResumeLayout(false);
            this.mLabviewNXGCallsToProcessGroup.PerformLayout();
            this.mStatusPage.ResumeLayout(false);
            this.ResumeLayout(false);

            }
        #endregion
    }
}

/*
 * Checks TestStand sequence files for steps that call LabVIEW or LabVIEW NXG code modules, and can
 * refresh those steps, writing a per-step report to registered listeners and an optional log file.
 * ProcessSequenceFiles drives a run: it opens the log, builds the file list, unlocks and opens
 * each file, then ProcessSequences and ProcessStepsInGroup route each step by adapter to the
 * Express, standard, property-node or NXG handlers. Those handlers append to the shared
 * mCurrentStepLog buffer, which is flushed once per step. They compare stored checksums,
 * namespaces and descriptions with what a LabVIEW automation session or the NXG adapter reports
 * and, when configured, reload the prototype and mark the file changed so it is saved. The
 * constructor must run first because it detects the installations and starts the LabVIEW session,
 * and DoneProcessingFiles ends each run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;
using NationalInstruments.TestStand.TSUtils;
using System.Windows.Forms;

using TestStandAPIHelpers;
using TSModuleUI;
using System.Globalization;

namespace UpdateVICalls
{
    /// <summary>
    /// An instance is meant for repeated runs. ProcessSequenceFiles resets per-run state such as
    /// the configuration, stream writer, start time and file list. The LabVIEW session, the version
    /// fields and the project and application caches are set up once and kept for the instance's
    /// lifetime, so later runs reuse projects already opened in LabVIEW.
    /// </summary>
    public class UpdateVICallsProcessor
    {
        /// <summary>
        /// Receives each text chunk exactly as LogMessage writes it to the log file. Chunks carry
        /// their own "\r\n" breaks and are not always whole lines, so a listener should append them
        /// as they are rather than add line breaks of its own.
        /// </summary>
        public delegate void LogNotify(string message);
        /// <summary>
        /// Raised at the very end of DoneProcessingFiles, after UpdatingFiles and StopUpdating have
        /// been cleared and the log file has been closed. A listener can therefore safely start
        /// another run or read LogFilePath.
        /// </summary>
        public delegate void ProcessingFinishedNotify();

        /// <summary>
        /// The TestStand engine passed to the constructor. It is used for adapter lookups, file
        /// searches, loading and releasing sequence files, creating temporary steps and toggling
        /// internal options.
        /// </summary>
        private NationalInstruments.TestStand.Interop.API.Engine mEngine;
        /// <summary>
        /// Looks up localized text by key, using the UPDATE_VI_CALLS_TOOL category unless a call
        /// names another one. Many of the returned strings contain %1 and %2 placeholders, which
        /// callers fill with String.Replace.
        /// </summary>
        private Translator mTranslator;
        /// <summary>
        /// Automation session that InitializeLabVIEW creates only when the LabVIEW adapter is set
        /// to the development system; otherwise it stays null. Every path that uses it, including
        /// checksums, VI versions, VI references and packed-library queries, is reached only
        /// through UpdateStep's IsLVDevSet guard.
        /// </summary>
        private LabVIEW.ApplicationClass mLVApp;
        /// <summary>
        /// Raw version text read from the LabVIEW session. SimpleLVAndLVNXGVersion parses it into
        /// the System.Version fields below.
        /// </summary>
        private string mLVVersionString;
        /// <summary>
        /// Version text from the NXG adapter's CurrentServerVersion, or empty if reading it throws.
        /// It is set only when NXG is installed and the engine is 64-bit.
        /// </summary>
        private string mLVNXGVersionString;
        /// <summary>
        /// Strings shown in the report header and in the "updated successfully" messages. The
        /// LabVIEW one may become a year-plus-number form in SetLVVersionInfo.
        /// </summary>
        private string mFullLVDisplayVersion;
        private string mFullLVNXGDisplayVersion;
        /// <summary>
        /// The "simple" versions hold major.minor only and are what VI versions are compared
        /// against. For example, a VI saved in 21.0 passes against an installed 21.0 even if the
        /// installed bugfix number is higher. The "full" versions add the bugfix number and are
        /// used for display.
        /// </summary>
        private System.Version mSimpleLVVersion;
        private System.Version mFullLVVersion;
        private System.Version mSimpleLVNXGVersion;
        private System.Version mFullLVNXGVersion;
        /// <summary>
        /// Threshold for deciding how checksum mismatches are worded. A module run with 23.0 or
        /// later that was configured with the old checksum gets an error message rather than a
        /// plain "prototype changed".
        /// </summary>
        private System.Version mVersion23_0 = new System.Version(23, 0);
        /// <summary>
        /// Threshold for GetVIChecksum. From 19.0 on it reads both the newer and the older checksum
        /// routines; before 19.0 it reads only the older one.
        /// </summary>
        private System.Version mVersion19_0 = new System.Version(19, 0);
        /// <summary>
        /// Captured once in the constructor and only exposed through the property; the processing
        /// code here never reads it.
        /// </summary>
        private bool mLV12OrLaterRTEIsInstalled;
        /// <summary>
        /// NXG steps that ProcessGVIs defers within one sequence. ProcessSequences drains this list
        /// through ProcessStepsInRTE after the Setup, Main and Cleanup groups, then clears it, so
        /// entries never carry over into the next sequence.
        /// </summary>
        private List<NationalInstruments.TestStand.Interop.API.Step> stepsToProcessInLVNXGRTE;

        /// <summary>
        /// Cache of LabVIEW project references keyed by the exact absolute project path string. It
        /// is filled by GetProjectReference, and entries are never removed, so each project is
        /// opened at most once per instance.
        /// </summary>
        private Dictionary<string, LabVIEW.Project> mProjectReferencesForProjectPaths;
        /// <summary>
        /// Cache of the application instance that owns each project, keyed the same way as the
        /// project cache. Only successful lookups are stored, so a failed project is retried for
        /// each VI that needs it.
        /// </summary>
        private Dictionary<string, LabVIEW.Application> mApplicationReferencesForProjectPaths;
        /// <summary>
        /// Absolute or as-given sequence file paths for the current run, in processing order.
        /// GenerateListOfFilesToUpdate rebuilds it at the start of each run.
        /// </summary>
        private List<string> mFilesToUpdate = new List<string>();
        /// <summary>
        /// Passwords tried in order on each locked file. ProcessSequenceFiles seeds the list from
        /// the configuration, and passwords entered in the interactive unlock dialog are appended
        /// without duplicates.
        /// </summary>
        private List<string> mCachedPasswords = new List<string>();

        private UpdateVICallsConfiguration mUpdateConfiguration;
        /// <summary>
        /// Volatile so that a stop request written by RequestStopUpdating from another thread is
        /// seen by the processing loops. The loops check it between steps, between sequences and
        /// between files, so a stop takes effect only at those boundaries.
        /// </summary>
        private volatile bool mStopUpdating;
        /// <summary>
        /// True from the start of ProcessSequenceFiles until DoneProcessingFiles, including runs
        /// that end early on a bad log path or an invalid configuration.
        /// </summary>
        private bool mUpdatingFiles;
        /// <summary>
        /// Buffer for the current step's report. The Process* handlers append to it, and
        /// ProcessStepsInGroup and ProcessStepsInRTE clear it before each step and flush it
        /// afterwards. Because one buffer is shared, the step-processing calls must not overlap.
        /// </summary>
        private System.Text.StringBuilder mCurrentStepLog = new System.Text.StringBuilder(255);
        /// <summary>
        /// Empty when the run has no log file. mStreamWriter is then null, and LogMessage writes
        /// only to the listeners.
        /// </summary>
        private string mLogFilePath = String.Empty;
        private StreamWriter mStreamWriter;
        private DateTime mStartTime;
        /// <summary>
        /// These defaults are replaced by their translations in the constructor and are used only
        /// as fallback text for Translate.
        /// </summary>
        private string mHeaderSeparator = "--------------------------";
        private string mSequenceSeparator = "======================================================================";

        /// <summary>
        /// COM activation with explicit context flags. InitializeLabVIEW uses it instead of a plain
        /// new so that it can ask for a 32-bit or 64-bit LabVIEW server. rclsid is marshaled as a
        /// pointer to the GUID, and passing IntPtr.Zero for pServerInfo activates on the local
        /// machine.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "CoCreateInstanceEx", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int CoCreateInstanceEx(
            [In, MarshalAs(UnmanagedType.LPStruct)] Guid rclsid,
            [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter,
            CLSCTX dwClsCtx,
            IntPtr pServerInfo,
            uint dwCount,
            [In, Out] MULTI_QI[] pResults);

        /// <summary>
        /// Registration order is notification order. Duplicate delegates are rejected by the
        /// Register methods, and there is no way to unregister.
        /// </summary>
        private List<LogNotify> mLogListeners = new List<LogNotify>();
        private List<ProcessingFinishedNotify> mProcessingFinishedListeners = new List<ProcessingFinishedNotify>();

        /// <summary>
        /// Reads true only between RequestStopUpdating and the end of DoneProcessingFiles, which
        /// resets it to false.
        /// </summary>
        public bool StopUpdating
        {
            get { return mStopUpdating; }
        }

        public bool UpdatingFiles
        {
            get { return mUpdatingFiles; }
        }

        public string LogFilePath
        {
            get { return mLogFilePath; }
        }

        /// <summary>
        /// Returns a snapshot of the step buffer. The snapshot is empty right after a flush, so a
        /// reader sees only the step being processed.
        /// </summary>
        public string CurrentStepLog
        {
            get
            {
                return mCurrentStepLog.ToString();
            }
        }

        public string LVVersionString
        {
            get
            {
                return mLVVersionString;
            }
        }

        public string FullLVDisplayVersion
        {
            get
            {
                return mFullLVDisplayVersion;
            }
        }

        public string FullLVNXGDisplayVersion
        {
            get
            {
                return mFullLVNXGDisplayVersion;
            }
        }

        public bool LV12OrLaterRTEIsInstalled
        {
            get
            {
                return mLV12OrLaterRTEIsInstalled;
            }
        }

        /// <summary>
        /// Set by CheckLabVIEWInstallations when the LabVIEW adapter's server type is the
        /// development system. The constructor uses it to decide whether to start the LabVIEW
        /// session, and UpdateStep uses it to decide whether LabVIEW steps can be processed.
        /// </summary>
        public bool IsLVDevSet
        {
            get;
            set;
        }

        /// <summary>
        /// Set by CheckLabVIEWInstallations to whether the NXG adapter's Initialize call succeeds.
        /// It gates NXG step processing in UpdateStep.
        /// </summary>
        public bool IsLVNXGInstalled
        {
            get;
            set;
        }

        /// <summary>
        /// Within this class it is only read, by ReportHeader, to print the NXG adapter mode. Its
        /// value comes from the public setter.
        /// </summary>
        public bool IsLVNXGDevSet
        {
            get;
            set;
        }

        /// <summary>
        /// Matched case-insensitively and anywhere in a VI path to recognise calls into packed
        /// libraries.
        /// </summary>
        const string packedLibraryExtension = ".lvlibp";

        /// <summary>
        /// The order of steps matters. The translator must exist before CheckLabVIEWInstallations,
        /// which can throw a translated COMException, and the LabVIEW session must exist before
        /// SetLVVersionInfo reads its Version. If no usable LabVIEW installation is found, the
        /// constructor throws before any cache is created.
        /// </summary>
        public UpdateVICallsProcessor(NationalInstruments.TestStand.Interop.API.Engine engine)
        {
            mEngine = engine;
            mTranslator = new Translator(mEngine, "UPDATE_VI_CALLS_TOOL");

            // Sets IsLVDevSet and IsLVNXGInstalled, which decide the rest of the setup. It throws
            // if neither LabVIEW development nor a usable 64-bit NXG is available.
            CheckLabVIEWInstallations();

            // The current field values are passed as defaults, so if the keys are missing the
            // hard-coded separators remain.
            mHeaderSeparator = mTranslator.Translate("LOG_HEADER_SEPARATOR", "UPDATE_VI_CALLS_TOOL", mHeaderSeparator);
            mSequenceSeparator = mTranslator.Translate("LOG_SEQUENCE_SEPARATOR", "UPDATE_VI_CALLS_TOOL", mSequenceSeparator);
            // Without the development system, mLVApp and the LabVIEW version fields stay null.
            // This is safe only because UpdateStep skips LabVIEW modules in that case.
            if (IsLVDevSet)
            {
                mLVApp = InitializeLabVIEW();
                SetLVVersionInfo();
            }

            // NXG version info is read only on a 64-bit engine. On a 32-bit engine the NXG version
            // fields stay null.
            if(IsLVNXGInstalled && mEngine.Is64Bit)
            {
                SetLVNXGVersionInfo();
            }

            mLV12OrLaterRTEIsInstalled = MiscUtil.LV12OrLaterRunTimeEngineIsInstalled();
            mProjectReferencesForProjectPaths = new Dictionary<string, LabVIEW.Project>();
            mApplicationReferencesForProjectPaths = new Dictionary<string, LabVIEW.Application>();
            stepsToProcessInLVNXGRTE = new List<NationalInstruments.TestStand.Interop.API.Step>();
        }

        /// <summary>
        /// Throws a COMException when no usable LabVIEW mode exists; it never returns false. The
        /// NXG adapter counts as installed only if Initialize completes without a COMException, and
        /// other exception types from Initialize propagate to the caller.
        /// </summary>
        public void CheckLabVIEWInstallations()
        {
            var lvAdapter = mEngine.GetAdapterByKeyName("G Flexible VI Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWAdapter;
            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWServerTypes labVIEWServerType;
            string labVIEWServerVersion;
            // Only the server type is used. The version output is required by the call's signature
            // but is ignored here.
            lvAdapter.GetServerInfo(out labVIEWServerType, out labVIEWServerVersion);

            var lvNXGAdapter = mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter;
            try
            {
                // Initialize doubles as the installation probe: a COMException here means NXG is
                // treated as absent.
                lvNXGAdapter.Initialize();
                IsLVNXGInstalled = true;
            }
            catch (COMException)
            {
                IsLVNXGInstalled = false;
            }

            IsLVDevSet = labVIEWServerType == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWServerTypes.LabVIEWServerTypes_LabVIEWDevelopment;

            // this check may not be 100%, but will work unless you have renamed both the LVIEW.EXE and the LVRTE.EXE
            // if it is incorrect it will create a COM exception later but not match what we tell the user here
            if ((!(IsLVDevSet) && !(IsLVNXGInstalled)) || (!(IsLVDevSet) && !(mEngine.Is64Bit)))
            {
                // Raised with HRESULT 0x080401F7 in these cases: not development and no NXG; or
                // not development and a 32-bit engine. Tracing it: development set never throws;
                // development unset with NXG installed on a 64-bit engine passes; development
                // unset with NXG on a 32-bit engine throws.
                throw new System.Runtime.InteropServices.COMException(mTranslator.Translate("LV_DEV_NOT_SET_OR_LV_NXG_NOT_INSTALLED"), 0x080401F7);
            }
        }

        /// <summary>
        /// Adding the same delegate twice is ignored because List.Contains compares delegates by
        /// target and method, so a listener is called at most once per message.
        /// </summary>
        public void RegisterLogListener(LogNotify logNotifyMethod)
        {
            if (!mLogListeners.Contains(logNotifyMethod))
            {
                mLogListeners.Add(logNotifyMethod);
            }
        }

        /// <summary>
        /// Same de-duplication as the log listeners. These listeners fire once per run from
        /// DoneProcessingFiles.
        /// </summary>
        public void RegisterProcessingFinishedListener(ProcessingFinishedNotify processingFinishedNotifyMethod)
        {
            if (!mProcessingFinishedListeners.Contains(processingFinishedNotifyMethod))
            {
                mProcessingFinishedListeners.Add(processingFinishedNotifyMethod);
            }
        }

        /// <summary>
        /// Creates the LabVIEW automation server out of process with the bitness the adapter is
        /// configured for and returns it as an ApplicationClass. A failed activation HRESULT is
        /// thrown as an exception. The unmanaged IID buffer is freed in every case.
        /// </summary>
        private LabVIEW.ApplicationClass InitializeLabVIEW()
        {
            LabVIEW.ApplicationClass labVIEW = null;

            // The class GUID comes from the interop type, so it always matches the LabVIEW type
            // library the project references.
            Guid applicationClsID = typeof(LabVIEW.ApplicationClass).GUID;

            var lvAdapter = mEngine.GetAdapterByKeyName("G Flexible VI Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWAdapter;
            // The adapter's bitness setting picks the activation flag below. Default leaves the
            // choice to COM.
            var viBitness = lvAdapter.LabVIEWDevelopmentEnvironmentBitness;

            // CLSCTX_SERVER is 0x1 | 0x4 | 0x10 = 0x15. With the 32-bit option the flags become
            // 0x40015, and with the 64-bit option 0x80015.
            CLSCTX clsctx = CLSCTX.CLSCTX_SERVER;     // start with base value
            switch (viBitness)
            {
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWDevelopmentEnvironmentBitnessOptions.LabVIEWDevelopmentEnvironmentBitnessOptions_32Bit:
                    clsctx |= CLSCTX.CLSCTX_ACTIVATE_32_BIT_SERVER;
                    break;
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWDevelopmentEnvironmentBitnessOptions.LabVIEWDevelopmentEnvironmentBitnessOptions_64Bit:
                    clsctx |= CLSCTX.CLSCTX_ACTIVATE_64_BIT_SERVER;
                    break;
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWDevelopmentEnvironmentBitnessOptions.LabVIEWDevelopmentEnvironmentBitnessOptions_Default:
                default:
                    break;
            }
            // Only one interface is requested, so count and the MULTI_QI array length must stay
            // equal at 1.
            uint count = 1;
            MULTI_QI[] mqis = new MULTI_QI[1];

            // The dispatch interface ID is requested so that the returned pointer can be wrapped
            // as a late-bound automation object.
            var dispatchInterfaceId = new Guid("{00020400-0000-0000-C000-000000000046}");
            // The IID must live in unmanaged memory because MULTI_QI holds a raw pointer to it. It
            // is freed in the finally block below.
            mqis[0].pIID = Marshal.AllocHGlobal(Marshal.SizeOf(dispatchInterfaceId));
            Marshal.StructureToPtr(dispatchInterfaceId, mqis[0].pIID, false);
            mqis[0].pItf = IntPtr.Zero;
            mqis[0].hr = 0;

            try
            {
                // A non-negative HRESULT means success. In that case mqis[0].pItf holds an
                // AddRef'd interface pointer.
                int ret = CoCreateInstanceEx(applicationClsID, null, clsctx, IntPtr.Zero, count, mqis);

                if (0 <= ret)
                {
                    // GetTypedObjectForIUnknown takes its own reference for the runtime callable
                    // wrapper.
                    labVIEW = (LabVIEW.ApplicationClass)Marshal.GetTypedObjectForIUnknown(mqis[0].pItf, typeof(LabVIEW.ApplicationClass));

                    // Drops the reference that CoCreateInstanceEx returned. The wrapper created
                    // above keeps the object alive, so the count stays balanced.
                    Marshal.Release(mqis[0].pItf);
                }
                else
                {
                    // Turns the failure HRESULT into the matching .NET exception. The exception
                    // propagates out of the constructor after the finally block frees the IID.
                    Marshal.ThrowExceptionForHR(ret);
                }
            }
            finally
            {
                // Runs on both success and failure, so the IID buffer is never leaked.
                Marshal.FreeHGlobal(mqis[0].pIID);
            }

            return labVIEW;
        }

        /// <summary>
        /// Fills the LabVIEW version fields from the live session. The display string defaults to
        /// the numeric full version and is upgraded to the year-plus-number form only when
        /// everything in the try block succeeds; any exception there leaves the numeric form.
        /// </summary>
        private void SetLVVersionInfo()
        {
            mLVVersionString = mLVApp.Version;
            // The same raw string is parsed twice, into major.minor and into major.minor.bugfix.
            mSimpleLVVersion = new System.Version(SimpleLVAndLVNXGVersion(mLVVersionString, false));
            mFullLVVersion = new System.Version(SimpleLVAndLVNXGVersion(mLVVersionString, true));

            mFullLVDisplayVersion = mFullLVVersion.ToString();

            try
            {
                // the Version Year property doesne not exist prior to 9.0, and contains the version for this specific installation
                bool versionsWereCompatible;
                // The comparison result counts only when LVVersionCompare reports the two strings
                // as comparable; both conditions must hold before VersionYear is read.
                bool isGreaterThanEqual9LV = ModuleUI.LabVIEWUtils.LVVersionCompare(mFullLVVersion.ToString(), "9.0", out versionsWereCompatible) >= 0;
                if (versionsWereCompatible && isGreaterThanEqual9LV)
                {
                    Type type = mLVApp.GetType();
                    // Read through reflection, so this compiles against interop types that lack
                    // VersionYear. A missing property causes a NullReferenceException, which the
                    // catch below absorbs.
                    string versionYear = type.GetProperty("VersionYear").GetValue(mLVApp, null).ToString();
                    // if for some reason the above fails to produce anything, we just use the full version numbers
                    if (!String.IsNullOrEmpty(versionYear))
                    {
                        // The template comes from the FLEXG_ADAPTER category: %1 receives the year
                        // and %2 the full numeric version.
                        mFullLVDisplayVersion = mTranslator.Translate("LVVERSION_YEAR_BASED_AND_NUMERIC", "FLEXG_ADAPTER");
                        mFullLVDisplayVersion = mFullLVDisplayVersion.Replace("%1", versionYear);
                        mFullLVDisplayVersion = mFullLVDisplayVersion.Replace("%2", mFullLVVersion.ToString());
                    }
                }
            }
            catch (Exception)
            {
                // if this failed just use the old version string
            }
        }

        /// <summary>
        /// Reads the NXG server version from the adapter. Any failure there leaves an empty string,
        /// which is then parsed like any other value.
        /// </summary>
        private void SetLVNXGVersionInfo()
        {
            try
            {
                 // The 'as' cast yields null if the adapter is not an NXG adapter; the resulting
                 // exception is handled by the catch.
                 mLVNXGVersionString = (mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter).CurrentServerVersion.ToString();
            }
            catch (Exception)
            {
                // exception when not in this LV mode
                mLVNXGVersionString = string.Empty;                
            }

            mSimpleLVNXGVersion = new System.Version(SimpleLVAndLVNXGVersion(mLVNXGVersionString, false));
            mFullLVNXGVersion = new System.Version(SimpleLVAndLVNXGVersion(mLVNXGVersionString, true));

            mFullLVNXGDisplayVersion = mFullLVNXGVersion.ToString();
        }

        /// <summary>
        /// Builds a version string for System.Version from ParseLVVersionString's numbers. For
        /// example, if parsing yields major 23, minor 3 and bugfix 1, it returns "23.3", or
        /// "23.3.1" when getBugfixVersion is true. The result always has at least two parts, which
        /// System.Version's constructor requires.
        /// </summary>
        private string SimpleLVAndLVNXGVersion(string lvVersion, bool getBugfixVersion)
        {
            int major, minor, bugfix;
            ModuleUI.LabVIEWUtils.ParseLVVersionString(lvVersion, out major, out minor, out bugfix);
            string simpleVersion = major.ToString() + "." + minor.ToString();
            if (getBugfixVersion)
            {
                simpleVersion += "." + bugfix.ToString();
            }
            return simpleVersion;
        }

        /// <summary>
        /// Appends every *.seq file under the directory to mFilesToUpdate, depth first. Files in
        /// subdirectories are added before the directory's own files: with root\a\x.seq and
        /// root\y.seq, x.seq comes before y.seq. Exceptions from unreadable directories propagate
        /// to ProcessSequenceFiles.
        /// </summary>
        private void GetAllSequenceFilesInDirectory(string directory)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(directory);

            // Recursion happens before the files of this level are listed, which produces the
            // subdirectory-first order.
            DirectoryInfo[] subDirectories = directoryInfo.GetDirectories();
            foreach (DirectoryInfo subDirectory in subDirectories)
            {
                // Recurse down the direcotry tree to find all the sequence files
                GetAllSequenceFilesInDirectory(subDirectory.FullName);
            }

            // Add any sequence files to the file list here.
            FileInfo[] files = directoryInfo.GetFiles("*.seq");
            foreach (FileInfo fileInfo in files)
            {
                // Inserting at Count is an append, so discovery order is kept.
                mFilesToUpdate.Insert(mFilesToUpdate.Count, fileInfo.FullName);
            }
        }

        /// <summary>
        /// Walks the workspace tree depth first, in pre-order. Resolvable sequence file references
        /// go to mFilesToUpdate; those whose absolute path cannot be resolved have their stored
        /// relative path collected for reporting instead.
        /// </summary>
        private void GetAllSequenceFilePathsInWorkspaceObject(NationalInstruments.TestStand.Interop.API.WorkspaceObject currentWSObj, List<string> relPathsOfFilesNotFound)
        {
            // Note that the only items that will have file paths are the WSObjTypeSequenceFileRef and WSObjTypeProjectDotNet
            // All other objects will have empty paths.
            if (currentWSObj.ObjectType == NationalInstruments.TestStand.Interop.API.WorkspaceObjectTypes.WSObjTypeSequenceFileRef)
            {
                // An empty absolute path means the referenced file could not be located. Such
                // files are reported and never opened.
                string absPath = currentWSObj.GetAbsolutePath();
                if (string.IsNullOrEmpty(absPath))
                {
                    relPathsOfFilesNotFound.Insert(relPathsOfFilesNotFound.Count, currentWSObj.Path);
                }
                else
                {
                    mFilesToUpdate.Insert(mFilesToUpdate.Count, absPath);
                }
            }

            // Every object type is recursed into, including sequence file references, so files
            // nested at any depth are found.
            int numContained = currentWSObj.NumContainedObjects;
            for (int i = 0; i < numContained; ++i)
            {
                GetAllSequenceFilePathsInWorkspaceObject(currentWSObj.GetContainedObject(i), relPathsOfFilesNotFound);
            }
        }

        /// <summary>
        /// Gathers the workspace's sequence files. Unresolved files do not stop the run; they are
        /// logged as one message, one path per line, before any file is processed.
        /// </summary>
        private void GetAllSequenceFilesInWorkspace(NationalInstruments.TestStand.Interop.API.WorkspaceFile workspaceFile)
        {
            List<string> relPathsOfFilesNotFound = new List<string>();
            GetAllSequenceFilePathsInWorkspaceObject(workspaceFile.RootWorkspaceObject, relPathsOfFilesNotFound);

            // The message is written only when at least one file is missing, so a clean workspace
            // adds nothing to the log.
            if (relPathsOfFilesNotFound.Count > 0)
            {
                string msg = mTranslator.Translate("COULD_NOT_FIND_FILES_IN_WORKSPACE", "ERR_DESCR");

                for (int index = 0; index < relPathsOfFilesNotFound.Count; ++index)
                {
                    msg += "\r\n";
                    msg += relPathsOfFilesNotFound[index];
                }

                msg += "\r\n\r\n";
                LogMessage("\r\n" + msg);
            }
        }

        /// <summary>
        /// Builds the run's file list from the configured source. Only the four listed categories
        /// add files; any other value leaves the list empty, and the file loop then does nothing.
        /// </summary>
        private void GenerateListOfFilesToUpdate()
        {
            // Clears the previous run's list so that directory and workspace scans do not
            // accumulate entries across runs.
            mFilesToUpdate.Clear();
            switch (mUpdateConfiguration.SequenceFileSourceCategory)
            {
                case SequenceFileSourceCategories.ActiveSequenceFile:
                    // This path may be empty for an in-memory file; OpenSequenceFileForUpdate then
                    // uses the active context's selected file instead of loading from disk.
                    mFilesToUpdate.Insert(0, mUpdateConfiguration.ActiveSequenceFilePath);
                    break;
                case SequenceFileSourceCategories.AllSequenceFilesUnderDirectory:
                    GetAllSequenceFilesInDirectory(mUpdateConfiguration.SequenceFileDirectoryPath);
                    break;
                case SequenceFileSourceCategories.SpecificSequenceFiles:
                    // The configured list itself becomes the file list for this run.
                    mFilesToUpdate = mUpdateConfiguration.SpecifiedSequenceFilePaths;
                    break;
                case SequenceFileSourceCategories.AllSequenceFilesInWorkspace:
                    GetAllSequenceFilesInWorkspace(mUpdateConfiguration.ActiveWorkspaceFile);
                    break;
            }
        }

        /// <summary>
        /// Only raises the flag. The loops finish the current step before they stop, and
        /// DoneProcessingFiles then logs the stopped message and clears the flag.
        /// </summary>
        public void RequestStopUpdating()
        {
            mStopUpdating = true;
        }

        /// <summary>
        /// Sends the message to every listener first and then to the log file. A listener that
        /// throws prevents the file write for that message.
        /// </summary>
        private void LogMessage(string message)
        {
            foreach (LogNotify listener in mLogListeners)
            {
                listener(message);
            }

            // mStreamWriter is null when no log file was configured or after DoneProcessingFiles
            // has closed it.
            if (mStreamWriter != null)
            {
                mStreamWriter.Write(message);
            }
        }

        /// <summary>
        /// Ends every run, whether it completed, was stopped, failed or was rejected by validation.
        /// It writes the closing messages, closes the log file and resets the busy and stop flags
        /// before notifying finish listeners. The elapsed time is measured from mStartTime, which
        /// ProcessSequenceFiles sets.
        /// </summary>
        private void DoneProcessingFiles()
        {
            // This must be read before mStopUpdating is cleared below; otherwise a stopped run
            // would be reported as completed.
            if (mStopUpdating)
            {
                LogMessage("\r\n" + mTranslator.Translate("LOG_STOPPED") + "\r\n");
            }
            else
            {
                LogMessage("\r\n" + mTranslator.Translate("LOG_COMPLETED_SUCESSFULLY") + "\r\n");
            }

            // Explains why LabVIEW prototype updates had no effect: without the development
            // system, UpdateStep skips every LabVIEW module.
            if (!IsLVDevSet)
            {
                if (mUpdateConfiguration.UpdateExpressVIPrototype || mUpdateConfiguration.UpdateStandardVIPrototype)
                {
                    LogMessage("\r\n" + mTranslator.Translate("UPDATE_VI_CALLS_APP_LV_DEV_NOT_SET") + "\r\n");
                }
                   
            }
            // The NXG note is written only when NXG updates were requested but the adapter was not
            // found.
            if (!IsLVNXGInstalled && mUpdateConfiguration.UpdateGVIPrototype)
            {
                LogMessage("\r\n" + mTranslator.Translate("UPDATE_VI_CALLS_APP_LV_NXG_NOT_INSTALLED") + "\r\n");
            }

            // Logged last, so the elapsed time covers file processing and all the closing
            // messages.
            TimeSpan elapsedTime = DateTime.Now - mStartTime;
            LogMessage(mTranslator.Translate("LOG_ELAPSED_TIME") + " " + elapsedTime.ToString());

            // Closes the writer, which also closes the FileStream it wraps. Setting it to null
            // stops LogMessage from writing to it until the next run opens a new one.
            if (mStreamWriter != null)
            {
                mStreamWriter.Close();
                mStreamWriter = null;
            }

            // Cleared before the listeners run, so a finish listener sees the processor as idle
            // and can start a new run.
            mUpdatingFiles = false;
            mStopUpdating = false;

            foreach (ProcessingFinishedNotify listener in mProcessingFinishedListeners)
            {
                listener();
            }
        }

        /// <summary>
        /// Writes the report preamble: date and time from mStartTime, the operator, the LabVIEW and
        /// NXG versions, the adapter modes and the processing options chosen in the configuration.
        /// </summary>
        private void ReportHeader()
        {
            LogMessage(mTranslator.Translate("LOG_TITLE") + "\r\n");
            LogMessage(mHeaderSeparator + "\r\n");
            LogMessage(mTranslator.Translate("LOG_DATE") + "\t\t" + mStartTime.ToLongDateString() + "\r\n");
            LogMessage(mTranslator.Translate("LOG_TIME") + "\t\t" + mStartTime.ToLongTimeString() + "\r\n");

            // CurrentUser is null when no one is logged in; a translated "none" text is written
            // instead.
            if (mEngine.CurrentUser != null)
            {
                LogMessage(mTranslator.Translate("LOG_OPERATOR") + "\t" + mEngine.CurrentUser.LoginName + "\r\n");
            }
            else
            {
                LogMessage(mTranslator.Translate("LOG_OPERATOR") + "\t" + mTranslator.Translate("UPDATE_VI_CALLS_NONE_OPERATOR") + "\r\n");
            }

            LogMessage(mTranslator.Translate("LOG_ACTIVE_LV_VERSION") + " " + mFullLVDisplayVersion + "\r\n");
            LogMessage(mTranslator.Translate("LOG_ACTIVE_LV_NXG_VERSION") + " " + mFullLVNXGDisplayVersion + "\r\n");

            string adapterSettingString = mTranslator.Translate("LOG_ADAPTER_SETTINGS") + "\r\n";
            adapterSettingString += "\t" + mTranslator.Translate("LOG_LV_ADAPTER_SETTING");
            if (IsLVDevSet)
            {
                adapterSettingString += " " + mTranslator.Translate("LOG_ADAPTER_SETTING_DEV") + "\r\n";
            }
            else
            {
                adapterSettingString += " " + mTranslator.Translate("LOG_ADAPTER_SETTING_RTE") + "\r\n";
            }
            // The NXG adapter line appears only under the same condition that made the constructor
            // read NXG version info.
            if (mEngine.Is64Bit && IsLVNXGInstalled)
            {
                adapterSettingString += "\t" + mTranslator.Translate("LOG_LV_NXG_ADAPTER_SETTING");
                if (IsLVNXGDevSet)
                {
                    adapterSettingString += " " + mTranslator.Translate("LOG_ADAPTER_SETTING_DEV") + "\r\n";
                }
                else
                {
                    adapterSettingString += " " + mTranslator.Translate("LOG_ADAPTER_SETTING_RTE") + "\r\n";
                }
            }
            LogMessage(adapterSettingString);

            // For each processed call type, one mode line is written: reload, force reload, or
            // report only. Force takes precedence over plain reload, so Update with Force prints
            // only the force text.
            string typeofProcessingString = mTranslator.Translate("TYPE_OF_CALLS_LABEL") + ":\r\n";
            if (mUpdateConfiguration.ProcessExpressVI)
            {
                typeofProcessingString += "\t" + mTranslator.Translate("PROCESS_EXPRESS_VIS") + "\r\n";
                typeofProcessingString += "\t\t";
                // Express VIs: the update flag without force gives RELOAD_PROTOTYPE, force gives
                // FORCE_RELOAD_PROTOTYPE, and neither gives REPORT_PROBLEMS_ONLY.
                if (mUpdateConfiguration.UpdateExpressVIPrototype && !mUpdateConfiguration.ForceUpdateExpressVIPrototype)
                {
                    typeofProcessingString += mTranslator.Translate("RELOAD_PROTOTYPE");
                }
                else if (mUpdateConfiguration.ForceUpdateExpressVIPrototype)
                {
                    typeofProcessingString += mTranslator.Translate("FORCE_RELOAD_PROTOTYPE");
                }
                else
                {
                    typeofProcessingString += mTranslator.Translate("REPORT_PROBLEMS_ONLY");
                }
                typeofProcessingString += "\r\n";
            }
            if (mUpdateConfiguration.ProcessStandardVI)
            {
                typeofProcessingString += "\t" + mTranslator.Translate("PROCESS_STANDARD_VIS") + "\r\n";
                typeofProcessingString += "\t\t";
                if (mUpdateConfiguration.UpdateStandardVIPrototype && !mUpdateConfiguration.ForceUpdateStandardVIPrototype)
                {
                    typeofProcessingString += mTranslator.Translate("RELOAD_PROTOTYPE");
                }
                else if (mUpdateConfiguration.ForceUpdateStandardVIPrototype)
                {
                    typeofProcessingString += mTranslator.Translate("FORCE_RELOAD_PROTOTYPE");
                }
                else
                {
                    typeofProcessingString += mTranslator.Translate("REPORT_PROBLEMS_ONLY");
                }
                typeofProcessingString += "\r\n";

                if (mUpdateConfiguration.IgnoreVINamespace)
                {
                    typeofProcessingString += "\t\t" + mTranslator.Translate("IGNORE_VI_NAMESPACE") + "\r\n";
                }
            }
            if (mUpdateConfiguration.ProcessGVI)
            {
                typeofProcessingString += "\t" + mTranslator.Translate("PROCESS_LVNXGVIS") + "\r\n";
                typeofProcessingString += "\t\t";
                if (mUpdateConfiguration.UpdateGVIPrototype && !mUpdateConfiguration.ForceUpdateGVIPrototype)
                {
                    typeofProcessingString += mTranslator.Translate("RELOAD_PROTOTYPE");
                }
                else if (mUpdateConfiguration.ForceUpdateGVIPrototype)
                {
                    typeofProcessingString += mTranslator.Translate("FORCE_RELOAD_PROTOTYPE");
                }
                else
                {
                    typeofProcessingString += mTranslator.Translate("REPORT_PROBLEMS_ONLY");
                }
                typeofProcessingString += "\r\n";
            }
            LogMessage(typeofProcessingString);
        }

        /// <summary>
        /// Maps the file's type to its translated label. Any type outside the five listed ones
        /// gives an empty string, so the log line shows only the label prefix.
        /// </summary>
        private string GetSequenceFileType(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile)
        {
            switch (seqFile.SequenceFileType)
            {
                case NationalInstruments.TestStand.Interop.API.SequenceFileTypes.SeqFileTypeNormal:
                    return mTranslator.Translate("LOG_SEQFILE_TYPE_NORMAL");
                case NationalInstruments.TestStand.Interop.API.SequenceFileTypes.SeqFileTypeModel:
                    return mTranslator.Translate("LOG_SEQFILE_TYPE_MODEL");
                case NationalInstruments.TestStand.Interop.API.SequenceFileTypes.SeqFileTypeFrontEndCallbacks:
                    return mTranslator.Translate("LOG_SEQFILE_TYPE_FRONT_END_CALLBACK");
                case NationalInstruments.TestStand.Interop.API.SequenceFileTypes.SeqFileTypeEngineCallbacks:
                    return mTranslator.Translate("LOG_SEQFILE_TYPE_TEST_STAND_CALLBACK");
                case NationalInstruments.TestStand.Interop.API.SequenceFileTypes.SeqFileTypeTemplate:
                    return mTranslator.Translate("LOG_SEQFILE_TYPE_TEMPLATE");
                default:
                    return String.Empty;
            }
        }

        private void LogFileInfo(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile)
        {
            // In-memory files have no path, so the property object file's display name is logged
            // instead.
            string path = !string.IsNullOrEmpty(seqFile.Path) ? seqFile.Path : seqFile.AsPropertyObjectFile().DisplayName;
            LogMessage(mTranslator.Translate("LOG_SEQFILE_PATH") + " " + path + "\r\n");
            LogMessage(mTranslator.Translate("LOG_SEQFILE_TYPE") + " " + GetSequenceFileType(seqFile) + "\r\n");
        }

        /// <summary>
        /// Appends the VI status line. Only eBad counts as broken; every other execution state,
        /// including idle and running, is logged as normal.
        /// </summary>
        private void LogVIRunState(LabVIEW.ExecStateEnum viExecState)
        {
            mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_VI_STATUS"));
            if (viExecState == LabVIEW.ExecStateEnum.eBad)
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_AND_LVNXGVI_STATUS_BROKEN"));
            }
            else
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_AND_LVNXGVI_STATUS_NORMAL"));
            }
        }

        /// <summary>
        /// NXG counterpart of LogVIRunState. The caller supplies the verdict: ProcessGVIs passes
        /// false when its call-chain flags mark the VI as running.
        /// </summary>
        private void LogGVIRunState(bool isNormal)
        {
            mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_LVNXGVI_STATUS"));
            if (isNormal)
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_AND_LVNXGVI_STATUS_NORMAL"));
            }
            else
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_AND_LVNXGVI_STATUS_BROKEN"));
            }
        }

        /// <summary>
        /// Resolves a module path relative to the sequence file without prompting the user. It
        /// returns the found absolute path, or an empty string when the engine's search fails.
        /// </summary>
        private string FindModuleFile(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, string fileToFind, string viNamespace = "")
        {
            // Namespace-qualified lookup: for example, "add.vi" with namespace "Math.lvlib"
            // becomes "add.vi|namespace|Math.lvlib". The suffix is skipped when namespaces are
            // ignored or empty.
            if (!mUpdateConfiguration.IgnoreVINamespace && !string.IsNullOrEmpty(viNamespace))
            {
                fileToFind += "|namespace|" + viNamespace;
            }

            string fileFound;
            bool filePathsAreRecorded;
            // FindFileInvokingObject with seqFile makes the search start relative to that file.
            // filePathsAreRecorded is required by the signature and not used.
            if (mEngine.FindFile(fileToFind, out fileFound, out filePathsAreRecorded, NationalInstruments.TestStand.Interop.API.FindFilePromptOptions.FindFilePrompt_DoNotPrompt, NationalInstruments.TestStand.Interop.API.FindFileSearchListOptions.FindFileInvokingObject, false, seqFile))
            {
                return fileFound;
            }

            return String.Empty;
        }

        /// <summary>
        /// Tries each cached password in order until the file reports unlocked, and returns true as
        /// soon as one works. An empty cache returns false at once.
        /// </summary>
        private bool AttemptToUnlockFileUsingCachedPasswords(NationalInstruments.TestStand.Interop.API.PropertyObjectFile sequenceFile)
        {
            foreach (string password in mCachedPasswords)
            {
                try
                {
                    sequenceFile.Unlock(password);
                }
                catch (COMException ex)
                {
                    // -17500 is the only error swallowed here, treated as a wrong password so the
                    // next password is tried; any other COM error aborts the file's processing in
                    // the caller.
                    if (ex.ErrorCode != -17500)
                    {
                        // pass up errors that are not invalid passwords
                        throw ex;
                    }
                }

                // Locked is checked after each attempt, so a successful Unlock ends the loop
                // without trying the remaining passwords.
                if (!sequenceFile.Locked)
                {
                    return true;
                }
            }

            return false;
		}

        /// <summary>
        /// Finds a VI inside a packed library by its qualified name and returns the
        /// library-relative and absolute paths it is exported under. Example: viPath
        /// "libs\\Tools.lvlibp\\sub\\add.vi" with namespace "Tools.lvlib" gives vilibp
        /// "libs\\Tools.lvlibp", viName "add.vi" and the qualified name "Tools.lvlib:add.vi". If
        /// the library lists that name as "new\\add.vi", newVIPath becomes
        /// "libs\\Tools.lvlibp\\new\\add.vi".
        /// </summary>
        private bool GetVIPathUsingQualifiedNameFromLVPackedLibrary(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, string viPath, string currentVINamespace, out string newVIPath, out string newVIAbsolutePath)
        {
            newVIPath = "";
            newVIAbsolutePath = "";

            // Find the extension index and make sure this can actually find the file in the workspace first
            int extIndex = viPath.IndexOf(packedLibraryExtension, 0, StringComparison.OrdinalIgnoreCase);
            // IndexOf finds the first occurrence, so the library part ends at the first ".lvlibp"
            // in the path, ignoring case.
            if (extIndex < 0) { return false; }  // not calling a lvlibp

            // make sure this is indeed a packed library call and the file can be found
            string vilibp = viPath.Substring(0, extIndex + packedLibraryExtension.Length);
            // The library must be found on disk before it can be queried for its export list; if
            // it cannot be found, the method returns false with both outputs empty.
            string vilibpPath = FindModuleFile(seqFile, vilibp);
            if (String.IsNullOrEmpty(vilibpPath)) { return false; }  // cannot find this packed library, abort

            // get the relative VI path inside this packed libary
            string viName = "";
            // The VI name is taken after the last backslash, so any folders inside the library are
            // dropped before the qualified name is built.
            extIndex = viPath.LastIndexOf('\\');
            if (extIndex >= 0)
            {
                viName = viPath.Substring(extIndex + 1, viPath.Length - extIndex - 1);
            }
            else
            {
                viName = viPath;
            }

            // build the qualified name based on the old name and namespace
            string qualifiedName = currentVINamespace + ":" + viName;

            // get the file list from the file
            string lvlibpRelPath = "";
            // Requires the LabVIEW session, because the export list is read through mLVApp.
            if (!FindVIInPackedLibraryExportedList(vilibpPath, qualifiedName, out lvlibpRelPath)) { return false; }

            // we found the file in the exported list, generate the new relative and absolute paths
            newVIPath = vilibp + "\\" + lvlibpRelPath;
            newVIAbsolutePath = vilibpPath + "\\" + lvlibpRelPath;

            return true;
        }

        /// <summary>
        /// Wraps the packed-library lookup for a module and logs the old and new path on success.
        /// Non-packed-library VI paths return false and leave both outputs empty.
        /// </summary>
        private bool UpdatedVIPathFromLVPackedLibrary(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule lvModule, out string newVIPath, out string newVIAbsolutePath)
        {
            newVIPath = "";
            newVIAbsolutePath = "";

            // check if we changed the path from the new .lvlibp based locates
            bool pathUpdatedFromLVLIBP = false;
            string viPath = lvModule.VIPath;

            // The same case-insensitive extension test as in the lookup, so a path containing
            // ".lvlibp" anywhere qualifies.
            if (viPath.IndexOf(packedLibraryExtension, 0, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // The module's own namespace forms the qualified name, so a namespace that has
                // changed since the step was configured will not match the export list.
                pathUpdatedFromLVLIBP = GetVIPathUsingQualifiedNameFromLVPackedLibrary(seqFile, viPath, lvModule.Namespace, out newVIPath, out newVIAbsolutePath);
                if (pathUpdatedFromLVLIBP)
                {
                    string msg = mTranslator.Translate("LOG_VI_PATH_IN_LVLIBP_CHANGED");
                    msg = msg.Replace("%1", viPath);
                    msg = msg.Replace("%2", newVIPath);
                    mCurrentStepLog.AppendLine(msg);
                }
            }

            return pathUpdatedFromLVLIBP;
        }

        /// <summary>
        /// Returns the file to process, or null after logging why it could not be loaded. The
        /// caller skips files that come back null without further messages.
        /// </summary>
        private NationalInstruments.TestStand.Interop.API.SequenceFile OpenSequenceFileForUpdate(string seqFilePath)
        {
            // Opens the sequence file for update and returns it.
            // As a performance concern we try to use the selected context first.
            NationalInstruments.TestStand.Interop.API.SequenceFile seqFile = null;
            // An empty path is accepted only for the active-file source, where the in-memory file
            // from the current context is used. Such a file has an empty Path, so it is neither
            // saved nor released later.
            if (String.IsNullOrEmpty(seqFilePath) && mUpdateConfiguration.SequenceFileSourceCategory == SequenceFileSourceCategories.ActiveSequenceFile)
            {
                seqFile = mUpdateConfiguration.ActiveSequenceContext.SelectedFile;
            }
            else
            {
                try
                {                    
                    //Need to open it in SeqFileReadDirectToClipboard always so that we can get the ModuleRefDeclations too. In TS 4.2 and below
                    //we get an object type mismatch when the sequence file requires lvlibp but not found.
                    seqFile = mEngine.GetSequenceFileEx(seqFilePath, (int)NationalInstruments.TestStand.Interop.API.SequenceFileLoadOptions.SeqFileReadDirectToClipboard, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.TypeConflict_AssumePropertyNameIsSame);
                }
                catch (Exception ex)
                {

                    // A load failure produces one log entry naming the path, with the exception
                    // text appended when there is one; the run continues with the next file.
                    string msg = mTranslator.Translate("UPDATE_VI_CALLS_APP_GET_SEQUENCE_FILE_ERROR");
                    msg = msg.Replace("%1", seqFilePath);
                    if (!String.IsNullOrEmpty(ex.Message))
                    {
                        msg += "\n" + mTranslator.Translate("UPDATE_VI_CALLS_APP_LOAD_SEQUENCE_FILE_ERROR_PREFIX") + ex.Message;
                    }
                    LogMessage(msg + "\r\n\r\n");
                }
            }
            return seqFile;
        }

        /// <summary>
        /// Processes each sequence's Setup, Main and Cleanup groups in that order, then any NXG
        /// steps deferred while doing so. The stop flag is checked only after a whole sequence, so
        /// a stop request also lets the deferred steps of the current sequence finish.
        /// </summary>
        private void ProcessSequences(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile)
        {
            int numSequences = seqFile.NumSequences;
            for (int i = 0; i < numSequences; ++i)
            {
                NationalInstruments.TestStand.Interop.API.Sequence sequence = seqFile.GetSequence(i);
                LogMessage(mTranslator.Translate("LOG_SEQ_NAME") + " \"" + sequence.Name + "\"\r\n");
                LogMessage(mHeaderSeparator + "\r\n");
                // ProcessStepsInGroup also checks the stop flag between steps, so a stop can cut a
                // group short while the remaining groups start and then exit at once.
                ProcessStepsInGroup(seqFile, sequence, NationalInstruments.TestStand.Interop.API.StepGroups.StepGroup_Setup);
                ProcessStepsInGroup(seqFile, sequence, NationalInstruments.TestStand.Interop.API.StepGroups.StepGroup_Main);
                ProcessStepsInGroup(seqFile, sequence, NationalInstruments.TestStand.Interop.API.StepGroups.StepGroup_Cleanup);
                
                //Process inline LVNXGVI steps that need to be run in 32-bit to reduce the memory footprint
                if (stepsToProcessInLVNXGRTE.Count > 0)
                {                    
                    // The deferred batch is set apart in the log by a header between separators.
                    LogMessage(mHeaderSeparator + "\r\n" + mTranslator.Translate("LOG_UPDATING_LV_NXG_VI_IN_RTE") + "\r\n" + mHeaderSeparator + "\r\n");
                    ProcessStepsInRTE(stepsToProcessInLVNXGRTE);
                    // Clearing after each sequence keeps deferred steps from one sequence from
                    // being processed again with the next.
                    stepsToProcessInLVNXGRTE.Clear();
                }

                if (mStopUpdating)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Runs one full pass over the configured files on the caller's thread. It returns only
        /// after DoneProcessingFiles has run, whether the pass ended normally, early or with an
        /// error. A log file that cannot be created ends the run before the header is written.
        /// </summary>
        public void ProcessSequenceFiles(UpdateVICallsConfiguration updateVICallsConfiguration)
        {
            // Set before the log is opened so that UpdatingFiles reads true for the whole run,
            // including early failures.
            mUpdatingFiles = true;
            mUpdateConfiguration = updateVICallsConfiguration;
            mStartTime = DateTime.Now;

            try
            {
                if (!String.IsNullOrEmpty(mUpdateConfiguration.LogFilePath))
                {
                    // FileMode.Create truncates any existing log with the same path.
                    mStreamWriter = new StreamWriter(new FileStream(mUpdateConfiguration.LogFilePath, FileMode.Create, FileAccess.Write));
                    mLogFilePath = mUpdateConfiguration.LogFilePath;
                }
                else
                {
                    mLogFilePath = String.Empty;
                }
            }
            catch (Exception ex)
            {
                LogMessage("\r\n" + mTranslator.Translate("UPDATE_VI_CALLS_APP_LOG_FILE_INVALID") + "\r\n" + ex.Message + "\r\n");
                DoneProcessingFiles();
                return;
            }

            // From here on, the finally block guarantees DoneProcessingFiles. The early exit above
            // calls it directly.
            try
            {
                // Passwords added during the run are appended to this list and tried on later
                // files of the same run.
                mCachedPasswords = mUpdateConfiguration.CachedFilePasswords;

                // The header is written before validation, so even a rejected configuration yields
                // a log showing the chosen options.
                ReportHeader();

                // If the configuration is invalid, there isn't much we can do so just log that and end the processing.
                if (!mUpdateConfiguration.ValidateConfiguration())
                {
                    // Returning inside the try still runs the finally block, so the run is closed
                    // normally.
                    LogMessage(mTranslator.Translate("UPDATE_VI_CALLS_APP_INVALID_CONFIGURATION") + "\r\n");
                    return;
                }

                // Here we collect the file list to use when updating the sequences
                // We do it all here because we need to know all the files to process up front to be able to
                // display what percentage are currently done processing.
                GenerateListOfFilesToUpdate();

                // Every file gets a separator, even those later skipped as unloadable, read-only
                // or locked, so skipped files still appear in the log.
                foreach (string seqFilePath in mFilesToUpdate)
                {
					NationalInstruments.TestStand.Interop.API.SequenceFile seqFile = null;
					NationalInstruments.TestStand.Interop.API.PropertyObjectFile propObjFile = null;
                    {
                        try
                        {
                            // Checked before the file is opened, so a stop never leaves a
                            // half-opened file; the break skips the remaining files.
                            if (mStopUpdating)
                            {
                                break;
                            }

                            LogMessage("\r\n" + mSequenceSeparator + "\r\n");
                            // A null result has already been logged by OpenSequenceFileForUpdate.
                            seqFile = OpenSequenceFileForUpdate(seqFilePath);

                            if (null == seqFile)
                            {
                                continue;
                            }

                            LogFileInfo(seqFile);
                            propObjFile = seqFile.AsPropertyObjectFile();
                            // Read-only files are skipped only when something might be saved; in
                            // report-only mode they are still processed, because nothing is
                            // written back.
                            if (propObjFile.IsDiskFileReadOnly && (mUpdateConfiguration.UpdateStandardVIPrototype || mUpdateConfiguration.UpdateExpressVIPrototype || mUpdateConfiguration.UpdateGVIPrototype))
                            {
                                // if the file is read only, do not report that it is locked
                                LogMessage(mTranslator.Translate("LOG_STATUS") + " " + mTranslator.Translate("LOG_READ_ONLY_FILE") + "\r\n\r\n");                                
                                continue;
                            }

                            // A locked file is unlocked with cached passwords, then with the
                            // dialog in interactive mode; if it is still locked it is skipped, or
                            // it is skipped at once when IgnoreLockedFiles is set.
                            if (propObjFile.Locked)
                            {
                                if (mUpdateConfiguration.IgnoreLockedFiles)
                                {
                                    LogMessage(mTranslator.Translate("LOG_STATUS") + " " + mTranslator.Translate("LOG_LOCKED_FILE") + "\r\n\r\n");                                    
                                    continue;
                                }
                                else
                                {
                                    // Cached passwords are tried first so that a password entered
                                    // once is not asked for again on later files.
                                    if (!AttemptToUnlockFileUsingCachedPasswords(propObjFile))
                                    {
                                        if (mUpdateConfiguration.InteractiveProcessing)
                                        {
                                            object outKeyID = String.Empty;
                                            // outKeyID is passed by reference and returns the
                                            // password the user entered; its starting value is an
                                            // empty string.
                                            mEngine.DisplayLockUnlockDialog(String.Empty, String.Empty, propObjFile as NationalInstruments.TestStand.Interop.API.PropertyObject, 0, ref outKeyID);
                                            // The dialog may be cancelled, so the Locked property
                                            // is checked again rather than trusting the dialog's
                                            // outcome.
                                            if (propObjFile.Locked)
                                            {
                                                LogMessage(mTranslator.Translate("LOG_STATUS") + " " + mTranslator.Translate("LOG_LOCKED_FILE") + "\r\n\r\n");
                                                continue;
                                            }
                                            else
                                            {
                                                // cache the password
                                                if (!mCachedPasswords.Contains((string)outKeyID))
                                                {
                                                    // The entered password is cached so that later files
                                                    // protected with it unlock silently.
                                                    mCachedPasswords.Insert(mCachedPasswords.Count, outKeyID as string);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            LogMessage(mTranslator.Translate("LOG_STATUS") + " " + mTranslator.Translate("LOG_LOCKED_FILE") + "\r\n\r\n");
                                            continue;
                                        }
                                    }
                                }
                            }

                            LogMessage("\r\n");
                            // Each step's changes are made on the in-memory file; nothing reaches
                            // disk until the Save below.
                            ProcessSequences(seqFile);

                            // A save is attempted only when the run can change files, even if no
                            // step actually changed; report-only runs never write.
                            if (mUpdateConfiguration.UpdateExpressVIPrototype ||
                                mUpdateConfiguration.UpdateStandardVIPrototype ||
                                mUpdateConfiguration.UpdateGVIPrototype)
                            {
                                // only save the file if we are going to modify it.
                                // check if we should save these one the file system
                                // we do not save if we have the in memory sequence files in the active context
                                // or are processing an active workspace file
                                if (!String.IsNullOrEmpty(seqFile.Path))
                                {
                                    // An empty argument saves to the file's existing path. Files
                                    // without a path were opened from the active context and are
                                    // left unsaved.
                                    seqFile.Save(String.Empty);
                                }
                            }
                            // Written for every file that reaches this point, whether or not any
                            // step reported a problem.
                            LogMessage(mTranslator.Translate("LOG_STATUS") + " " + mTranslator.Translate("LOG_VALID_FILE") + "\r\n\r\n");
                        }
                        finally
                        {
                            // we do not need this to be in memory anymore so release it
                            if (null != seqFile)
                            {
                                // Only files with a path were loaded by this class, so only those
                                // are released; the active context's in-memory file is left alone.
                                if (!String.IsNullOrEmpty(seqFile.Path))
                                {
                                    mEngine.ReleaseSequenceFileEx(seqFile, (int)NationalInstruments.TestStand.Interop.API.SequenceFileCloseOptions.SeqFileCloseKeepExecStorage);
                                }
                            }
                        }
                    }

                    // A second stop check after the finally block catches a stop requested while
                    // the file was being processed.
                    if (mStopUpdating)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception escaping a file, such as a COM error from unlocking, ends the whole
                // run rather than only that file.
                LogMessage(mTranslator.Translate("UPDATE_VI_CALLS_APP_PROCESS_SEQUENCE_FILES_ERROR") + "\r\n" + ex.Message + "\r\n\r\n");
            }
            finally
            {
                DoneProcessingFiles();
            }
        }

        /// <summary>
        /// Handles an Express VI step. The step's configured VI is exported to a temporary file,
        /// which the finally block deletes. The file's LabVIEW version is compared with the
        /// installed one, a LabVIEW tool VI refreshes it, and checksums are then compared to decide
        /// what to report and whether to import it back and reload the prototype.
        /// </summary>
        private void ProcessExpressVIs(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, int stepIndex, NationalInstruments.TestStand.Interop.API.Step step, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule lvModule, ref bool possibleProblemFound)
        {
            if (stepIndex != 0)
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
            }
            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_NAME") + " " + step.Name);

            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EXPRESS_VI_NAME") + " " + lvModule.ExpressVIName);
            string expressVIName = string.Empty;
            // ExportVI fills expressVIName with the temporary file's path. The temporary file
            // exists from here on, which is why the try block starts on the next line.
            lvModule.ExportVI(ref expressVIName, 0);
            try
            {

            int priority;
            // priority is required by GetVIVersion's signature and is ignored.
            string viVersionString = mLVApp.GetVIVersion(expressVIName, out priority);
            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_VERSION") + " " + viVersionString);

            System.Version viVersion = new System.Version(SimpleLVAndLVNXGVersion(viVersionString, false));
            // Only VIs saved in the installed major.minor or older can be opened. For example, a
            // 24.0 VI under an installed 23.0 goes to the "newer VI version" message at the end of
            // the method.
            if (viVersion <= mSimpleLVVersion)
            {                
                object[] errorCluster;
                LabVIEW.ExecStateEnum viExecState = LabVIEW.ExecStateEnum.eIdle;
                // Refreshes the exported copy in place. When this returns false, errorCluster
                // holds the tool's error output, which the else branch decodes.
                if (UpdateExpressVI(expressVIName, out viExecState, out errorCluster))
                {
                    LogVIRunState(viExecState);
 
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_STATUS"));
                    if (viExecState != LabVIEW.ExecStateEnum.eBad)
                    {
                        int fp_checksum, pr_checksum;
                        bool lvVersionToRunVIIs230OrGreater;
                        // Report-only mode judges the 23.0 threshold by the version the module
                        // will run with; update mode judges it by the installed version, because
                        // the prototype is about to be rebuilt with it.
                        if (!mUpdateConfiguration.UpdateExpressVIPrototype)
                        {
                            // whether the VI is configured to run with the 23.0 version determins if we report when this error occurs
                            System.Version lvVersionToRunVI = new System.Version(lvModule.LabVIEWVersionThatWillBeUsedToRunVI);
                            lvVersionToRunVIIs230OrGreater = lvVersionToRunVI >= mVersion23_0;
                        }
                        else
                        {
                            // if we are about to fix the problem then it is irrelevant how the VI is configured
                            // we just report that the checksums have been changed
                            lvVersionToRunVIIs230OrGreater = mSimpleLVVersion >= mVersion23_0;

                        }
                        // Checksums are computed on the refreshed temporary copy before it is
                        // imported back, so they reflect the refreshed prototype.
                        GetVIChecksum(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI, expressVIName, lvVersionToRunVIIs230OrGreater, out fp_checksum, out pr_checksum);
                        NationalInstruments.TestStand.Interop.API.PropertyObject propertyObject = lvModule.AsModule().AsPropertyObject();
                        // The stored checksum is read before ImportVI, so the comparison is
                        // against what the step held before this update.
                        int td_checksum = (int)propertyObject.GetValNumber("VICall.TDChecksum", 0);
                        // A change is counted only when the stored value matches neither checksum.
                        // Example: stored 100, new 200, old 100 means unchanged (old-style match);
                        // stored 100, new 200, old 300 means changed. GetVIChecksum's first output
                        // is the old checksum and its second the new one.
                        bool checksumChanged = (pr_checksum != td_checksum) && !(fp_checksum == td_checksum);

                        // In update mode the refreshed VI is always imported, even when the
                        // checksum has not changed; only the prototype reload depends on the
                        // checksum.
                        if (mUpdateConfiguration.UpdateExpressVIPrototype)
                        {
                            lvModule.ImportVI(expressVIName, NationalInstruments.TestStand.Interop.AdapterAPI.ImportVITypes.ImportVITypes_Express, 0);
                            // Marks the file modified so that the later Save writes the imported
                            // VI.
                            seqFile.AsPropertyObjectFile().IncChangeCount();

                            string updatedLabel = mTranslator.Translate("LOG_UPDATED_EXPRESS_VI_SUCESSFULLY");
                            updatedLabel = updatedLabel.Replace("%1", mFullLVDisplayVersion);
                            mCurrentStepLog.AppendFormat("* {0}\r\n", updatedLabel);

                            // Force reloads the prototype even when the checksums agree.
                            if (checksumChanged || mUpdateConfiguration.ForceUpdateExpressVIPrototype)
                            {

                                if (checksumChanged)
                                {
                                    // The old-prototype error wording is used only when the module
                                    // was configured with the old checksum and the 23.0 threshold
                                    // is met; otherwise the plain "prototype changed" text is
                                    // used.
                                    if(lvModule.ConfiguredWithOldChecksum && lvVersionToRunVIIs230OrGreater)
                                    {
                                        mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_USING_OLD_PROTOTYPE_ERROR"));
                                    }
                                    else
                                    {
                                        mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_CHANGED"));
                                    }
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_FORCING_PROTOTYPE_RELOAD"));
                                }

                                string errorMessage;
                                // A reload failure is not thrown; it comes back as text, which is
                                // logged and flags the step as a problem.
                                ReloadPrototype(step, lvModule, out errorMessage);

                                if (!string.IsNullOrEmpty(errorMessage))
                                {
                                    possibleProblemFound = true;
                                    mCurrentStepLog.AppendLine(errorMessage);
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_STEP_UPDATED"));
                                }
                            }
                            else
                            {
                                mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_NOT_CHANGED"));
                            }
                        }
                        else
                        {
                            // we are not going to fix the problem, but to explain if there was a problem
                            if (!checksumChanged)
                            {
                                // Unchanged checksums still produce a warning when the module was
                                // configured with the old checksum, so it can be re-saved.
                                if (!lvModule.ConfiguredWithOldChecksum)
                                {
                                   mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_STATUS_NO_CHANGES"));
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_USING_OLD_PROTOTYPE_WARNING"));
                                }
                            }
                            else
                            {
                                // In report-only mode a checksum change always counts as a
                                // problem, because the step stays as it is.
                                possibleProblemFound = true;
                                if (lvModule.ConfiguredWithOldChecksum && lvVersionToRunVIIs230OrGreater)
                                {
                                    mCurrentStepLog.AppendFormat("* {0} {1}", mTranslator.Translate("LOG_USING_OLD_PROTOTYPE_ERROR"), mTranslator.Translate("LOG_PROTOTYPE_STEP_NOT_UPDATED"));
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0} {1}", mTranslator.Translate("LOG_PROTOTYPE_CHANGED"), mTranslator.Translate("LOG_PROTOTYPE_STEP_NOT_UPDATED"));
                                }
                                mCurrentStepLog.AppendLine();
                            }
                        }

                    }
                    else
                    {
                        // A broken refreshed VI, or a broken tool VI, which UpdateExpressVI
                        // reports as eBad, is logged as a broken prototype and nothing is
                        // imported.
                        possibleProblemFound = true;
                        mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_VI_BROKEN"));
                    }
                }
                else
                {
                    // could not update the Express VI, try to determine why                    
                    possibleProblemFound = true;
                    string updateMessage;

                    // The tool returns its error as an object array; index 2 is read as the
                    // message text and index 1, in the fallback below, as the numeric code.
                    string callErrorMessage = (string)errorCluster[2];
                    
                    // if the call was an invalid TV prototype VI. callErrorMessage has the following format:
                    // For failures within the InvalidTypeDescriptorError VI: "<original error message>|<VI path>|"
                    // For failures in the VI calling InvalidTypeDescriptorError VI: "config|CONFIG_INVALID_PROTOTYPE|<VI path>|<Error code>|<Source>|"
                    if (callErrorMessage.Contains("CONFIG_INVALID_PROTOTYPE"))
                    {
                        // Example: for "config|CONFIG_INVALID_PROTOTYPE|C:\\a.vi|5|src|", the
                        // token starts at index 7 and is 24 characters long, so the first '|'
                        // after it is at 31 and the path runs from 32 up to the next '|', giving
                        // "C:\\a.vi".
                        int firstDelimter = callErrorMessage.IndexOf('|', callErrorMessage.IndexOf("CONFIG_INVALID_PROTOTYPE"));
                        int secondDelimter = callErrorMessage.IndexOf('|', firstDelimter + 1);
                        // The extracted path fills %1 of the adapter's CONFIG_INVALID_PROTOTYPE
                        // text.
                        string viPath = callErrorMessage.Substring(firstDelimter + 1, secondDelimter - firstDelimter - 1);
                        updateMessage = mTranslator.Translate("CONFIG_INVALID_PROTOTYPE", "FLEXG_ADAPTER");
                        updateMessage = updateMessage.Replace("%1", viPath);
                    }
                    // Sometimes the call error message comes back as: "NOT_EXPRESS_VI_ERROR|VI*.vi|".
                    else if (callErrorMessage.Contains("NOT_EXPRESS_VI_ERROR"))
                    {
                        // The module's configured Express VI name is reported here instead of
                        // anything parsed from the message.
                        updateMessage = mTranslator.Translate("NOT_EXPRESS_VI_ERROR", "FLEXG_ADAPTER");
                        updateMessage = updateMessage.Replace("%1", lvModule.ExpressVIName);
                    }
                    // Sometimes the call error message comes back as: "CONFIG_VI_TIMEDOUT|1329|VI*.vi|".
                    else if (callErrorMessage.Contains("CONFIG_VI_TIMEDOUT"))
                    {
                        // The tokens are tested in this order, so a message containing several
                        // tokens is classified by the first match.
                        updateMessage = mTranslator.Translate("LOG_CONFIG_VI_TIMEDOUT");
                    }
                    // Sometimes the call error message comes back as: "CONFIG_VI_NOT_FOUND|VI*.vi|".
                    else if (callErrorMessage.Contains("CONFIG_VI_NOT_FOUND"))
                    {
                        updateMessage = mTranslator.Translate("LOG_CONFIG_VI_NOT_FOUND");
                    }
                    else
                    {
                        updateMessage = mTranslator.Translate("LOG_LV_ERROR");
                        // Unrecognised errors are reported only by their numeric code.
                        updateMessage = updateMessage.Replace("%1", ((int)errorCluster[1]).ToString());
                    }

                    mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), updateMessage);
                }
            }
            else
            {
                // A newer VI version is reported without refreshing or importing anything.
                possibleProblemFound = true;
                string msg = mTranslator.Translate("LOG_NEWER_VI_VERSION");
                mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), msg);
            }
            }
            finally
            {
                // Always removes the exported temporary copy, including when a LabVIEW call above
                // throws.
                File.Delete(expressVIName);
            }
        }

        /// <summary>
        /// Handles VI and class-method calls. It first resolves the project, class and VI paths the
        /// way the call is configured, then reports only the first missing item. If the VI is
        /// readable, it compares checksum, namespace and description with the live VI and reloads
        /// the prototype when configured or forced. Only one problem is reported per step, because
        /// each later check requires possibleProblemFound to still be false.
        /// </summary>
        private void ProcessStandardVIs(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, int stepIndex, NationalInstruments.TestStand.Interop.API.Step step, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule lvModule, ref bool possibleProblemFound)
        {
            if (stepIndex != 0)
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
            }
            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_NAME") + " " + step.Name);

            string viAbsolutePath = "";
            string classAbsolutePath = "";
            string projectAbsolutePath = "";
            // The module properties are copied up front so that the log shows the configured
            // values even if the VIPath is changed below.
            string lvModuleClassPath = lvModule.ClassPath;
            string lvModuleCallName = lvModule.CallName;
            string lvModuleProjectPath = lvModule.ProjectPath;
            string lvModuleVIPath = lvModule.VIPath;
            bool foundClassPath = true;
            bool foundProject = true;
            // A project path changes the lookup: the VI and class are then resolved by the module
            // within the project instead of by FindModuleFile.
            bool projectPathIsNotEmpty = !string.IsNullOrEmpty(lvModuleProjectPath);
            // Set when the VI was relocated inside a packed library; it suppresses the "no
            // changes" line later because the path change was already logged.
            bool pathWasUpdatedFromLVLIBP = false;
            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes callType = lvModule.CallType;

            // Project-based calls need the project file on disk; without it foundProject is false
            // and the step is skipped.
            if (projectPathIsNotEmpty)
            {
                projectAbsolutePath = FindModuleFile(seqFile, lvModuleProjectPath);
                if (!string.IsNullOrEmpty(projectAbsolutePath))
                {
                    switch (callType)
                    {
                        case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI:
                            // The module resolves its VI within the project. An empty result is
                            // caught by the VI-path check further down.
                            lvModule.GetVIAbsolutePath(out viAbsolutePath);
                            break;
                        case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_Method:
                            lvModule.GetClassAbsolutePath(out classAbsolutePath);
                            // A method call needs its class. An empty class path marks it missing
                            // and the VI path is not resolved.
                            if (string.IsNullOrEmpty(classAbsolutePath))
                            {
                                foundClassPath = false;
                            }
                            else
                            {
                                lvModule.GetVIAbsolutePath(out viAbsolutePath);
                            }
                            break;
                        default:
                            break;
                    }                    
                }
                else
                {
                    // The VI and class paths stay empty here; only the missing project is
                    // reported, because the checks below are skipped once a problem is set.
                    foundProject = false;
                }
            }
            else
            {
                switch (callType)
                {
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI:
                        {
                            String nameSpace = lvModule.Namespace;
                            // The namespace is added to the search unless namespaces are ignored,
                            // so a VI found by name in the wrong namespace is not accepted.
                            viAbsolutePath = FindModuleFile(seqFile, lvModuleVIPath, nameSpace);
                            if (string.IsNullOrEmpty(viAbsolutePath))
                            {
                                // If not found, we may be calling a lvlibp in the old 20.0 dll style
                                // we attempt to use the new lvlibp locate style in that case
                                string vipNewRelPath = "";
                                string vipNewAbsPath = "";
                                
                                // A failed lookup may be an older-style packed-library call; the
                                // export list is searched for the qualified name.
                                pathWasUpdatedFromLVLIBP = UpdatedVIPathFromLVPackedLibrary(seqFile, lvModule, out vipNewRelPath, out vipNewAbsPath);
                                if (pathWasUpdatedFromLVLIBP && mUpdateConfiguration.UpdateStandardVIPrototype)
                                {
                                    // Only in update mode is the module's path rewritten and the
                                    // new file used; in report-only mode viAbsolutePath stays
                                    // empty and the step is reported as not found.
                                    lvModule.VIPath = vipNewRelPath;       // reset the VIPath to the new relative path allowed by pack library locates
                                    viAbsolutePath = vipNewAbsPath;        // this is the file we will use to determine the new VI version and update its checksum
                                }
                            }
                            break;
                        }
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_Method:
                        // Method calls without a project resolve the class file first; the module
                        // then derives the member VI's path from it.
                        classAbsolutePath = FindModuleFile(seqFile, lvModuleClassPath);
                        if (string.IsNullOrEmpty(classAbsolutePath))
                        {
                            foundClassPath = false;
                        }
                        else
                        {
                            lvModule.GetVIAbsolutePath(out viAbsolutePath);
                        }
                        break;
                    default:
                        break;
                }                
            }    

            // Order of the checks: project, then class, then VI. Each requires no earlier problem,
            // so a step logs at most one missing-file reason.
            if (!possibleProblemFound && !foundProject)
            {
                possibleProblemFound = true;
                mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_PROJECT_PATH"));
                if (string.IsNullOrEmpty(lvModuleProjectPath))
                {
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
                }
                else
                {
                    mCurrentStepLog.AppendLine(lvModuleProjectPath);
                }
                mCurrentStepLog.AppendFormat("{0} {1}", mTranslator.Translate("LOG_STEP_STATUS"), mTranslator.Translate("LOG_SKIP_FILE_NOT_FOUND"));
                mCurrentStepLog.AppendLine();
            }

            // Reached only when the project was found or not needed.
            if (!possibleProblemFound && !foundClassPath)
            {
                possibleProblemFound = true;
                mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_CLASS_PATH"));
                if (string.IsNullOrEmpty(lvModuleClassPath))
                {
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
                }
                else
                {
                    mCurrentStepLog.AppendLine(lvModuleClassPath);
                }
                mCurrentStepLog.AppendFormat("{0} {1}", mTranslator.Translate("LOG_STEP_STATUS"), mTranslator.Translate("LOG_SKIP_FILE_NOT_FOUND"));
                mCurrentStepLog.AppendLine();
            }

            // Catches every case where no VI path was resolved, including call types other than VI
            // or method, whose switch cases left it empty.
            if (!possibleProblemFound && string.IsNullOrEmpty(viAbsolutePath))
            {
                possibleProblemFound = true;
                mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_PROJECT_PATH"));

                mCurrentStepLog.AppendLine(lvModuleProjectPath);
                if (callType == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI)
                {
                    mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_VI_PATH"));
                    if (string.IsNullOrEmpty(lvModuleVIPath))
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
                    }
                    else
                    {
                        mCurrentStepLog.AppendLine(lvModuleVIPath);
                        if (!string.IsNullOrEmpty(lvModule.Namespace))
                        {
                            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_NAMESPACE") + " " + lvModule.Namespace);
                        }
                        else
                        {
                            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_NAMESPACE") + " " + mTranslator.Translate("LOG_EMPTY_VI_NAMESPACE"));
                        }
                    }
                }
                else if (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_Method == callType)
                {
                    mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_CLASS_PATH"));
                    mCurrentStepLog.AppendLine(lvModuleClassPath);
                    mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_MEMBER_NAME"));
                    if (string.IsNullOrEmpty(lvModuleCallName))
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_MEMBER_NAME"));
                    }
                    else
                    {
                        mCurrentStepLog.AppendLine(lvModuleCallName);
                    }
                }
                mCurrentStepLog.AppendFormat("{0} {1}", mTranslator.Translate("LOG_STEP_STATUS"), mTranslator.Translate("LOG_SKIP_FILE_NOT_FOUND"));
                mCurrentStepLog.AppendLine();
            }

            // Past the checks, every path needed for the call type is known.
            if (!possibleProblemFound)
            {
                int priority;
                // The version is read first so that both the detail lines and the comparison below
                // can use it.
                string viVersionString = mLVApp.GetVIVersion(viAbsolutePath, out priority);

                if (projectPathIsNotEmpty)
                {
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_PROJECT_PATH") + " " + projectAbsolutePath);
                    if (callType == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI)
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_URL") + " " + lvModuleVIPath);
                    }
                    else if (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_Method == callType)
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_CLASS_URL") + " " + lvModuleClassPath);
                    }
                }

                if (callType == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI)
                {
                    if (!projectPathIsNotEmpty)
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_PATH") + " " + lvModuleVIPath);
                    }
                    if (!string.IsNullOrEmpty(lvModule.Namespace))
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_NAMESPACE") + " " + lvModule.Namespace);
                    }
                    else
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_NAMESPACE") + " " + mTranslator.Translate("LOG_EMPTY_VI_NAMESPACE"));
                    }
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_ABSOLUTE_PATH") + " " + viAbsolutePath);
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_VERSION") + " " + viVersionString);

                }
                else if (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_Method == callType)
                {
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_CLASS_PATH") + " " + classAbsolutePath);
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_MEMBER_NAME") + " " + lvModuleCallName);
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_VERSION") + " " + viVersionString);
                }

                // Only major.minor is compared. For example, a "21.0.1" VI under an installed 21.0
                // passes.
                System.Version viVersion = new System.Version(SimpleLVAndLVNXGVersion(viVersionString, false));
                if (viVersion <= mSimpleLVVersion)
                {
                    // With a project the VI is opened in the project's application instance,
                    // falling back to the main instance; for calls without a project,
                    // projectAbsolutePath is empty and only the main instance is used.
                    LabVIEW.VirtualInstrument viRef = GetVIReference(viAbsolutePath, projectAbsolutePath);

                    LogVIRunState(viRef.ExecState);
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_STATUS"));
                    // ExecState is read again here instead of reusing the value logged above.
                    if (viRef.ExecState != LabVIEW.ExecStateEnum.eBad)
                    {
                        NationalInstruments.TestStand.Interop.API.PropertyObject propertyObject = lvModule.AsModule().AsPropertyObject();

                        int fp_checksum, pr_checksum;
                        // The namespace is derived from the VI's qualified name, e.g.
                        // "Math.lvlib:add.vi" gives "Math.lvlib".
                        string actualVINamespace = GetVINamespace(viRef.Name);
                        string viNamespace = lvModule.Namespace;
                        bool namespaceChanged = viNamespace != actualVINamespace;

                        // The stored checksum is read before any reload so that the comparison
                        // uses the step's current prototype.
                        int storedChecksum = (int)propertyObject.GetValNumber("VICall.TDChecksum", 0);

                        // The live description has its formatting tags removed so that tags alone
                        // do not count as a change.
                        string actualVIDescription = GetVIDescription(viRef.Description);
                        string viDescription = lvModule.VIDescription;
                        bool descriptionChanged = viDescription != actualVIDescription;

                        // whether the VI is configured to run with the 23.0 version determins if we report when this error occurs
                        System.Version lvVersionToRunVI = new System.Version(lvModule.LabVIEWVersionThatWillBeUsedToRunVI);
                        // Unlike the Express and property handlers, this threshold always follows
                        // the version the module is configured to run with, in both update and
                        // report modes.
                        bool lvVersionToRunVIIs230OrGreater = lvVersionToRunVI >= mVersion23_0;
                        GetVIChecksum(callType, viAbsolutePath, lvVersionToRunVIIs230OrGreater, out fp_checksum, out pr_checksum);

                        // The same two-checksum rule as for Express VIs: the stored value must
                        // match neither the new nor the old checksum to count as changed.
                        bool checksumChanged = (pr_checksum != storedChecksum) && !(fp_checksum == storedChecksum);

                        // Any one of a checksum, namespace or description change, or force, leads
                        // to the detail lines and a reload or a "not updated" note.
                        if (checksumChanged || namespaceChanged || descriptionChanged || mUpdateConfiguration.ForceUpdateStandardVIPrototype)
                        {
                            if (checksumChanged)
                            {
                                if (lvModule.ConfiguredWithOldChecksum && lvVersionToRunVIIs230OrGreater)
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_USING_OLD_PROTOTYPE_ERROR"));
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_CHANGED"));
                                }
                            }

                            if (namespaceChanged)
                            {
                                string msg = mTranslator.Translate("LOG_VI_NAMESPACE_CHANGE");
                                if (string.IsNullOrEmpty(viNamespace))
                                {
                                    viNamespace = mTranslator.Translate("LOG_EMPTY_VI_NAMESPACE");
                                }
                                if (string.IsNullOrEmpty(actualVINamespace))
                                {
                                    actualVINamespace = mTranslator.Translate("LOG_EMPTY_VI_NAMESPACE");
                                }
                                msg = msg.Replace("%1", viNamespace);
                                msg = msg.Replace("%2", actualVINamespace);
                                mCurrentStepLog.AppendFormat("* {0}\r\n", msg);
                            }

                            if (descriptionChanged)
                            {
                                string msg = mTranslator.Translate("LOG_VI_DESCRIPTION_CHANGE");
                                if (string.IsNullOrEmpty(viDescription))
                                {
                                    viDescription = mTranslator.Translate("LOG_EMPTY_VI_DESCRIPTION");
                                }
                                if (string.IsNullOrEmpty(actualVIDescription))
                                {
                                    actualVIDescription = mTranslator.Translate("LOG_EMPTY_VI_DESCRIPTION");
                                }
                                msg = msg.Replace("%1", viDescription);
                                msg = msg.Replace("%2", actualVIDescription);
                                mCurrentStepLog.AppendFormat("* {0}\r\n", msg);
                            }

                            if (mUpdateConfiguration.ForceUpdateStandardVIPrototype)
                            {
                                mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_FORCING_PROTOTYPE_RELOAD"));
                            }

                            // In report-only mode the detected change is logged as a problem
                            // instead.
                            if (mUpdateConfiguration.UpdateStandardVIPrototype)
                            {

                                string errMessage;
                                ReloadPrototype(step, lvModule, out errMessage);
                                // The file is marked changed even when the reload failed, so
                                // update mode still saves the file.
                                seqFile.AsPropertyObjectFile().IncChangeCount();
                                if (!string.IsNullOrEmpty(errMessage))
                                {
                                    possibleProblemFound = true;
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_FAILED_TO_UPDATE_PROTOTYPE"));
                                    mCurrentStepLog.AppendLine(errMessage);
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_STEP_UPDATED"));
                                }
                            }
                            else
                            {
                                // Detected differences count as problems when they are not fixed.
                                possibleProblemFound = true;
                                mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_STEP_NOT_UPDATED"));
                            }
                        }
                        else
                        {
                            // When the path was rewritten from a packed library and nothing else
                            // changed, no extra status line is added, because the path change
                            // message already describes the step.
                            if (!pathWasUpdatedFromLVLIBP)
                            {
                                if (!lvModule.ConfiguredWithOldChecksum)
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_STATUS_NO_CHANGES"));
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_USING_OLD_PROTOTYPE_WARNING"));
                                }
                            }
                        }
                    }
                    else
                    {
                        possibleProblemFound = true;
                        mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_VI_BROKEN"));
                    }
                }
                else
                {
                    // Newer VIs are left alone and reported as problems.
                    possibleProblemFound = true;
                    string msg = mTranslator.Translate("LOG_NEWER_VI_VERSION");
                    mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), msg);
                }
            }
        }

        /// <summary>
        /// Handles a property-node call: logs the class it targets, works on either the module's
        /// attached VI, exported to a temporary file, or its referenced VI, and checks and
        /// refreshes it. The flow mirrors ProcessExpressVIs with the property import type.
        /// </summary>
        private void ProcessPropertyCallVIs(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, int stepIndex, NationalInstruments.TestStand.Interop.API.Step step, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule lvModule, ref bool possibleProblemFound)
        {
            if (stepIndex != 0)
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
            }

            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_NAME") + " " + step.Name);

            string nodeLibraryName = lvModule.NodeLibraryName;
            string nodeLibraryGenericTypeName = lvModule.NodeLibraryGenericTypeName;

            string nodeClassDataName = lvModule.NodeClassDataName;
            string nodeClassName;
            // The generic type name, when present, wins over the library name. For example,
            // library "A.lvlib" with data name "Data" gives "A.lvlib:Data".
            if (nodeLibraryGenericTypeName.Length > 0)
            {
                nodeClassName = nodeLibraryGenericTypeName + ":" + nodeClassDataName;
            }
            else
            {
                nodeClassName = nodeLibraryName + ":" + nodeClassDataName;
            }
            // ":" means both parts were empty; it is logged as an empty class name.
            if (nodeClassName == ":")
            {
                // If nodeClassName == ":", then LabVIEW has selected this property call VI but not specified the class yet.
                // It seems that in this case, LabVIEW puts the ":" into the File>>Project Path field rather than the ClassPath field.
                // I have seen this happen especially when you use New>>Call TypeDef Prototype rather than New>>File Property Prototype
                // to make the step.
                nodeClassName = "";
            }

            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_PROPERTY_CALL_CLASS_NAME") + " " + nodeClassName);

            // An attached VI is exported to a temporary file, and that file is deleted in the
            // finally block; otherwise the module's own VI path is used and kept.
            bool viSavedAsTempFile = lvModule.VIAttached;
            string viAbsolutePath = string.Empty;

            // The version comes from the module's referenced VI path, read before any export.
            string viVersionString = GetVIVersionForModule(lvModule);
            if (viSavedAsTempFile)
            {
                // Export happens before the try block, so an export failure leaves nothing to
                // delete.
                lvModule.ExportVI(ref viAbsolutePath, 0);
            }
            else
            {
                lvModule.GetVIAbsolutePath(out viAbsolutePath);
            }
            try
            {
            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_VI_VERSION") + " " + viVersionString);

            System.Version viVersion = new System.Version(SimpleLVAndLVNXGVersion(viVersionString, false));
            if (viVersion <= mSimpleLVVersion)
            {
                string projectPath = lvModule.ProjectPath;
                // A null project path makes GetVIReference skip the project lookup and open the VI
                // in the main instance.
                string projectAbsPath = string.IsNullOrEmpty(projectPath) ? null : FindModuleFile(seqFile, projectPath);
                LabVIEW.VirtualInstrument viRef = GetVIReference(viAbsolutePath, projectAbsPath);

                LogVIRunState(viRef.ExecState);
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_STATUS"));
                if (viRef.ExecState != LabVIEW.ExecStateEnum.eBad)
                {
                    int fp_checksum, pr_checksum;
                    bool lvVersionToRunVIIs230OrGreater;
                    // The threshold is chosen as in ProcessExpressVIs: the configured run version
                    // in report mode, the installed version in update mode.
                    if (!mUpdateConfiguration.UpdateStandardVIPrototype)
                    {
                        // whether the VI is configured to run with the 23.0 version determins if we report when this error occurs
                        System.Version lvVersionToRunVI = new System.Version(lvModule.LabVIEWVersionThatWillBeUsedToRunVI);
                        lvVersionToRunVIIs230OrGreater = lvVersionToRunVI >= mVersion23_0;
                    }
                    else
                    {
                        // if we are about to fix the problem then it is irrelevant how the VI is configured
                        // we just report that the checksums have been changed
                        lvVersionToRunVIIs230OrGreater = mSimpleLVVersion >= mVersion23_0;

                    }
                    GetVIChecksum(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI, viAbsolutePath, lvVersionToRunVIIs230OrGreater, out fp_checksum, out pr_checksum);

                    NationalInstruments.TestStand.Interop.API.PropertyObject propertyObject = lvModule.AsModule().AsPropertyObject();
                    int td_checksum = (int)propertyObject.GetValNumber("VICall.TDChecksum", 0);

                    bool checksumChanged = (pr_checksum != td_checksum) && !(fp_checksum == td_checksum);

                    // In update mode the VI is always re-imported; the prototype reload still
                    // depends on a checksum change or force.
                    if (mUpdateConfiguration.UpdateStandardVIPrototype)
                    {
                        // An empty path is passed, so the module imports from its own configured
                        // source rather than the exported temporary file.
                        lvModule.ImportVI(string.Empty, NationalInstruments.TestStand.Interop.AdapterAPI.ImportVITypes.ImportVITypes_Property, 0);
                        seqFile.AsPropertyObjectFile().IncChangeCount();

                        string msg = mTranslator.Translate("LOG_UPDATED_PROPERTY_NODE_SUCESSFULLY");
                        msg = msg.Replace("%1", mFullLVDisplayVersion);
                        mCurrentStepLog.AppendFormat("* {0}\r\n", msg);

                        if (checksumChanged || mUpdateConfiguration.ForceUpdateStandardVIPrototype)
                        {
                            if (checksumChanged)
                            {
                                if (lvModule.ConfiguredWithOldChecksum && lvVersionToRunVIIs230OrGreater)
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_USING_OLD_PROTOTYPE_ERROR"));
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_CHANGED"));
                                }
                            }
                            else
                            {
                                mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_FORCING_PROTOTYPE_RELOAD"));
                            }

                            string errMessage;
                            ReloadPrototype(step, lvModule, out errMessage);

                            if (!string.IsNullOrEmpty(errMessage))
                            {
                                possibleProblemFound = true;
                                mCurrentStepLog.AppendLine(errMessage);
                            }
                            else
                            {
                                mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_STEP_UPDATED"));
                            }

                        }
                        else
                        {
                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_NOT_CHANGED"));
                        }
                    }
                    else
                    {
                        // we are not going to fix the problem, but to explain if there was a problem
                        if (!checksumChanged)
                        {
                            if (!lvModule.ConfiguredWithOldChecksum)
                            {
                               mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_STATUS_NO_CHANGES"));
                            }
                            else
                            {
                                mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_USING_OLD_PROTOTYPE_WARNING"));
                            }
                        }
                        else
                        {
                            possibleProblemFound = true;
                            if (lvModule.ConfiguredWithOldChecksum && lvVersionToRunVIIs230OrGreater)
                            {
                                mCurrentStepLog.AppendFormat("* {0} {1}", mTranslator.Translate("LOG_USING_OLD_PROTOTYPE_ERROR"), mTranslator.Translate("LOG_PROTOTYPE_STEP_NOT_UPDATED"));
                            }
                            else
                            {
                                mCurrentStepLog.AppendFormat("* {0} {1}", mTranslator.Translate("LOG_PROTOTYPE_CHANGED"), mTranslator.Translate("LOG_PROTOTYPE_STEP_NOT_UPDATED"));
                            }
                            mCurrentStepLog.AppendLine();
                        }
                    }
                }
                else
                {
                    possibleProblemFound = true;
                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_VI_BROKEN"));
                }
            }
            else
            {
                possibleProblemFound = true;
                string msg = mTranslator.Translate("LOG_NEWER_VI_VERSION");
                mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), msg);
            }
            }
            finally
            {
			// Only the exported temporary copy is deleted; a referenced VI on disk is never
			// removed.
			if (viSavedAsTempFile)
			{
				File.Delete(viAbsolutePath);
			}
            }
        }

        /// <summary>
        /// Handles an NXG step, which can be resolved through a project, a GLL, or both. Missing
        /// files are reported; GLL-only 64-bit calls are queued in stepsToProcessInLVNXGRTE with
        /// stepWasProcessed cleared. Otherwise the adapter's call-chain flags decide the status
        /// lines and whether the prototype is reloaded. Bits as the code names them: 1 GLL changed,
        /// 2 property checksums changed, 4 running, 8 GLL path changed, 16 found in the GLL.
        /// </summary>
        private void ProcessGVIs(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, int stepIndex, NationalInstruments.TestStand.Interop.API.Step step, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule lvnxgModule, ref bool possibleProblemFound, ref bool stepWasProcessed)
        {
            string projectPath = string.Empty;
            string gllPath = string.Empty;
            string qualifiedName = string.Empty;
            string moduleQualifiedName = string.Empty;
            // Reading these properties can throw for a damaged module; the step is then logged
            // with the exception text and nothing else is attempted.
            try
            {
                projectPath = lvnxgModule.ProjectPath;
                gllPath = lvnxgModule.GLLPath;
                qualifiedName = lvnxgModule.QualifiedName;
                moduleQualifiedName = lvnxgModule.ModuleQualifiedName;
            }
            catch (Exception ex)
            {
                possibleProblemFound = true;
                if (stepIndex != 0)
                {
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
                }
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_NAME") + " " + step.Name);
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_UNABLE_TO_GET_MODULE_INFO") + " " + ex.Message);
                return;
            }

            // Always true here, because the catch above returns; the caller passes in false.
            if (!possibleProblemFound)
            {
                string lvnxgProjectAbsolutePath = FindModuleFile(seqFile, projectPath);
                string lvnxgGLLAbsolutePath = FindModuleFile(seqFile, gllPath);
                // With neither a project nor a GLL, there is nothing to check, and the step is
                // skipped as a problem.
                if (string.IsNullOrEmpty(lvnxgProjectAbsolutePath) && string.IsNullOrEmpty(lvnxgGLLAbsolutePath))
                {
                    possibleProblemFound = true;
                    if (stepIndex != 0)
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
                    }
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_NAME") + " " + step.Name);

                    mCurrentStepLog.AppendFormat("{0} {1}", mTranslator.Translate("LOG_STEP_STATUS"), mTranslator.Translate("LOG_SKIP_LVPROJECT_AND_GLL_NOT_FOUND"));
                    mCurrentStepLog.AppendLine();
                }
                else if (string.IsNullOrEmpty(lvnxgGLLAbsolutePath) && (lvnxgModule.VICallOptions & 0x02) != 0) // check if we are always using the RTE
                {
                    // We need to call 32-bit always but the GLL is not found.
                    possibleProblemFound = true;
                    // Second case: the GLL is missing while option bit 0x02, which the condition
                    // treats as always using the runtime engine, is set. The GLL is then required,
                    // so the step is skipped.
                    if (stepIndex != 0)
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
                    }
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_NAME") + " " + step.Name);

                    mCurrentStepLog.AppendFormat("{0} {1}", mTranslator.Translate("LOG_STEP_STATUS"), mTranslator.Translate("LOG_SKIP_GLL_EMPTY_ALWAYS_USE_RTE_SET"));
                    mCurrentStepLog.AppendLine();
                }
                // this is an edge case where the LVNXGVI is in the LVLIBP and called in 64-bit
                // but is also in the GLL
                // we will use the RTE to handle the GLL versions of these
                else if (!string.IsNullOrEmpty(lvnxgGLLAbsolutePath) && !String.IsNullOrEmpty(qualifiedName) 
                && (lvnxgModule.VICallOptions & 0x02) == 0 && string.IsNullOrEmpty(lvnxgProjectAbsolutePath))
                {
                    // We need to call 64-bit always so the GLL is skipped.
                    // we are not going to process the GVI so we have to indicate it wasn't processed so that
                    // parameter marshaling errors aren't  reported on this element

                    // mark the step if not procssed as true if this is the inner step of the Asynchronous LabVIEWNXGVI call
                    // they will be checked explicity in the UpdateAsyncGVI call that wraps this to the RTE
                    if (step.Name.Contains("(Asynchronous LabVIEW NXG VI Call)"))
                    {
                        // The temporary step that UpdateAsyncVIStep inserted sits at stepIndex, so
                        // the original Sequence Adapter step is at stepIndex + 1. Queuing it makes
                        // ProcessStepsInRTE route it to UpdateAsyncGVIInRTE.
                        stepsToProcessInLVNXGRTE.Add(step.Sequence.GetStep(stepIndex + 1, step.StepGroup));
                    }
                    else
                    {
                        stepsToProcessInLVNXGRTE.Add(step);
                    }
                    // Cleared so that UpdateStep skips the cluster-mapping report for a step whose
                    // checks were deferred.
                    stepWasProcessed = false;
                }
                else
                {
                    if (stepIndex != 0)
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
                    }
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_NAME") + " " + step.Name);

                    // look at whats loaded and still need updating prototypes, if no changes we still need
                    // to know if it is not running so that we can report it to the user
                    int callChainFlags = 0;
                    // propertiesChangedWasCalled records whether HavePropertiesChanged returned
                    // true, which the status section below requires; propertiesChanged holds bit
                    // 16.
                    bool propertiesChangedWasCalled = false, propertiesChanged = false;
                    string viAbsolutePath = string.Empty;
                    try
                    {
                        
                        // Without a module qualified name there is no project VI to resolve, and
                        // viAbsolutePath stays empty.
                        if (!string.IsNullOrEmpty(moduleQualifiedName))
                        {
                            lvnxgModule.GetVIAbsolutePath(out viAbsolutePath);
                        }
                        if (!string.IsNullOrEmpty(qualifiedName))
                        {
                            // The flags come from a single call and are reused for the GLL path
                            // line and the status section.
                            propertiesChangedWasCalled = lvnxgModule.HavePropertiesChanged(out callChainFlags, 0);
                            // Bit 16 is read as "the VI was found in the GLL"; gviIsInGLL and the
                            // not-found messages depend on it.
                            propertiesChanged = (callChainFlags & 16) != 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        possibleProblemFound = true;
                        string errMsg = mTranslator.Translate("LOG_UNABLE_TO_GET_MODULE_INFO") + " " + ex.Message;
                        mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), errMsg);
                        return;
                    }

                    mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_PROJECT_PATH"));
                    if (string.IsNullOrEmpty(lvnxgProjectAbsolutePath))
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
                    }
                    else
                    {
                        mCurrentStepLog.AppendLine(lvnxgProjectAbsolutePath);
                    }

                    mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_MODULE_QUALIFIED_NAME"));
                    if (string.IsNullOrEmpty(moduleQualifiedName))
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
                    }
                    else
                    {
                        mCurrentStepLog.AppendLine(moduleQualifiedName);
                    }

                    mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_GLL_PATH"));
                    if (string.IsNullOrEmpty(gllPath))
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(lvnxgGLLAbsolutePath))
                        {
                            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_GLL_NOT_FOUND"));
                        }
                        else if ((callChainFlags & 8) != 0)
                        {
                            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_GLL_NOT_AT_EXPECTED_PATH"));
                        }
                        else
                        {
                            mCurrentStepLog.AppendLine(lvnxgGLLAbsolutePath);
                        }
                    }

                    mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_QUALIFIED_NAME"));
                    if (string.IsNullOrEmpty(qualifiedName))
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
                    }
                    else
                    {
                        mCurrentStepLog.AppendLine(qualifiedName);
                    }

                    // A project VI counts only when both the project file and the VI inside it
                    // were resolved.
                    bool viIsInProject = !string.IsNullOrEmpty(lvnxgProjectAbsolutePath) && !string.IsNullOrEmpty(viAbsolutePath);
                    // A GLL VI counts only when the GLL file was found and flag bit 16 is set.
                    bool gviIsInGLL = !string.IsNullOrEmpty(lvnxgGLLAbsolutePath) && propertiesChanged;

                    // notify user the VI was not found in the project
                    if (!string.IsNullOrEmpty(lvnxgProjectAbsolutePath) && !string.IsNullOrEmpty(moduleQualifiedName) && string.IsNullOrEmpty(viAbsolutePath))
                    {
                        mCurrentStepLog.AppendFormat("{0}", mTranslator.Translate("LOG_LVNXGVI_NOT_FOUND_IN_PROJECT"));
                        mCurrentStepLog.AppendLine();
                    }

                    // notify user the VI was not found in the GLL
                    if (!string.IsNullOrEmpty(qualifiedName) && !propertiesChanged)
                    {
                        if (!string.IsNullOrEmpty(lvnxgGLLAbsolutePath))
                        {
                            mCurrentStepLog.AppendFormat("{0}", mTranslator.Translate("LOG_LVNXGVI_NOT_FOUND_IN_GLL"));
                        }
                        else
                        {
                            mCurrentStepLog.AppendFormat("{0}", mTranslator.Translate("LOG_GLL_NOT_AT_EXPECTED_PATH"));
                        }
                        mCurrentStepLog.AppendLine();  // new line for step status
                    }

                    // With neither source usable the step ends here; the lines logged above show
                    // which part was missing.
                    if (!viIsInProject && !gviIsInGLL)
                    {
                        possibleProblemFound = true;
                        mCurrentStepLog.AppendFormat("{0} {1}", mTranslator.Translate("LOG_STEP_STATUS"), mTranslator.Translate("LOG_SKIP_FILE_NOT_FOUND"));
                        mCurrentStepLog.AppendLine();
                        return;
                    }

                    string lvnxgVIVersionString = string.Empty;
                    string lvnxgGLLVersionString = string.Empty;
                    try
                    {
                        // Versions are read only for the sources that passed the checks above; the
                        // other string stays empty.
                        if (viIsInProject)
                        {
                            lvnxgVIVersionString = (mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter).GetVIVersion(lvnxgProjectAbsolutePath, moduleQualifiedName);
                        }
                        if (gviIsInGLL)
                        {
                            lvnxgGLLVersionString = (mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter).GetVIVersion(lvnxgGLLAbsolutePath, qualifiedName);
                        }
                    }
                    catch (Exception ex)
                    {
                        possibleProblemFound = true;
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_ADAPTER_EXCEPTION") + " " + ex.Message);
                        return;
                    }

                    if (viIsInProject)
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_LVNXGVI_VERSION") + " " + lvnxgVIVersionString);
                    }
                    if (gviIsInGLL)
                    {
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_GLL_VERSION") + " " + lvnxgGLLVersionString);
                    }

                    // Both strings are parsed even when one source was skipped.
                    System.Version lvnxgVIVersion = new System.Version(SimpleLVAndLVNXGVersion(lvnxgVIVersionString, false));
                    System.Version lvnxgGllVersion = new System.Version(SimpleLVAndLVNXGVersion(lvnxgGLLVersionString, false));
                    // The step proceeds when either source is no newer than the installed NXG
                    // major.minor.
                    if (lvnxgVIVersion <= mSimpleLVNXGVersion || lvnxgGllVersion <= mSimpleLVNXGVersion)
                    {
                        try
                        {
                            // Without a successful HavePropertiesChanged call there are no flags
                            // to interpret, so the step reports that no status could be obtained.
                            if (propertiesChangedWasCalled)
                            {
                                bool gllChanged = (callChainFlags & 1) != 0;
                                bool propertiesChecksumsChanged = (callChainFlags & 2) != 0;
                                bool viIsRunning = (callChainFlags & 4) != 0;
                                bool gllPathChanged = (callChainFlags & 8) != 0;
                                if (viIsRunning)
                                {
                                    LogGVIRunState(false);
                                }
                                else
                                {
                                    LogGVIRunState(true);
                                }

                                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_STATUS"));
                                if (!viIsRunning)
                                {
                                    if (!gllChanged && !propertiesChecksumsChanged && !gllPathChanged)
                                    {
                                        mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_STATUS_NO_CHANGES"));
                                        // A step with no changes stops here unless force is set;
                                        // the caller still flushes what was logged.
                                        if (!mUpdateConfiguration.ForceUpdateGVIPrototype)
                                        {
                                            // no need to update the prototype, return now that we are done looking at this step
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (propertiesChecksumsChanged)
                                        {
                                            possibleProblemFound = true;
                                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_CHANGED"));
                                        }
                                        else
                                        {
                                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_NOT_CHANGED"));
                                        }

                                        if (gllChanged)
                                        {
                                            possibleProblemFound = true;
                                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_LVNXGVI_DESCRIPTION_CHANGE"));
                                        }

                                        if (gllPathChanged)
                                        {
                                            possibleProblemFound = true;
                                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_GLL_PATH_CHANGED"));
                                        }
                                        // Each detected change is a problem in report-only mode;
                                        // the "not updated" line is added once after the change
                                        // lines.
                                        if (!mUpdateConfiguration.UpdateGVIPrototype)
                                        {
                                            possibleProblemFound = true;
                                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_LVNXGVI_PROTOTYPE_STEP_NOT_UPDATED"));
                                        }
                                    }

                                    if (mUpdateConfiguration.ForceUpdateGVIPrototype)
                                    {
                                        mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_FORCING_PROTOTYPE_RELOAD"));
                                    }

                                    // Update mode reloads after any change or force. The file is
                                    // marked changed before the outcome of the reload is checked.
                                    if (mUpdateConfiguration.UpdateGVIPrototype)
                                    {
                                        string errMessage = String.Empty;
                                        ReloadPrototype(step, lvnxgModule, out errMessage);
                                        seqFile.AsPropertyObjectFile().IncChangeCount();
                                        if (!string.IsNullOrEmpty(errMessage))
                                        {
                                            possibleProblemFound = true;
                                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_FAILED_TO_UPDATE_PROTOTYPE"));
                                            mCurrentStepLog.AppendLine(errMessage);
                                        }
                                        else
                                        {
                                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_LVNXGVI_PROTOTYPE_STEP_UPDATED"));
                                        }
                                    }
                                }
                                else
                                {
                                    possibleProblemFound = true;
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_GVI_BROKEN"));
                                }
                            }
                            else
                            {
                                possibleProblemFound = true;
                                string msg = mTranslator.Translate("LOG_COULD_NOT_GET_NEW_STATUS");
                                mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), msg);
                            }
                        }
                        catch (Exception ex)
                        {
                            possibleProblemFound = true;
                            string errMsg = mTranslator.Translate("LOG_UNABLE_TO_GET_MODULE_INFO") + " " + ex.Message;
                            mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), errMsg);
                        }
                    }
                    else
                    {
                        possibleProblemFound = true;
                        string msg = mTranslator.Translate("LOG_HIGHER_LVNXGVI_VERSION");
                        mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), msg);
                    }
                }
            }
        }

        /// <summary>
        /// GLL-only variant used by ProcessStepsInRTE for deferred inline steps and for the
        /// temporary steps built by UpdateAsyncGVIInRTE. It follows the same checks and status
        /// logic as the other overload, but only for the GLL source, and always logs the step name
        /// first because it runs outside the per-group separators.
        /// </summary>
        private void ProcessGVIs(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, NationalInstruments.TestStand.Interop.API.Step step, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule lvnxgModule, ref bool possibleProblemFound)
        {
            mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_NAME") + " " + step.Name);

            string gllPath = string.Empty;
            string qualifiedName = string.Empty;
            string lvnxgGLLAbsolutePath = string.Empty;
            try
            {
                gllPath = lvnxgModule.GLLPath;
                qualifiedName = lvnxgModule.QualifiedName;
            }
            catch (Exception ex)
            {
                possibleProblemFound = true;
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_UNABLE_TO_GET_MODULE_INFO") + " " + ex.Message);
                return;
            }

            // Only the GLL is resolved; any project path on the module is ignored here.
            lvnxgGLLAbsolutePath = FindModuleFile(seqFile, gllPath);
            mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_GLL_PATH"));
            if (string.IsNullOrEmpty(lvnxgGLLAbsolutePath))
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
            }
            else
            {
                mCurrentStepLog.AppendLine(lvnxgGLLAbsolutePath);
            }

            mCurrentStepLog.AppendFormat("{0} ", mTranslator.Translate("LOG_QUALIFIED_NAME"));
            if (string.IsNullOrEmpty(qualifiedName))
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_EMPTY_PATH"));
            }
            else
            {
                mCurrentStepLog.AppendLine(qualifiedName);
            }

            // look at whats loaded and still need updating prototypes
            int callChainFlags = 0;
            bool propertiesChangedWasCalled = false, propertiesChanged = false;
            try
            {
                if (!string.IsNullOrEmpty(qualifiedName))
                {
                    propertiesChangedWasCalled = lvnxgModule.HavePropertiesChanged(out callChainFlags, 0);
                    propertiesChanged = (callChainFlags & 16) != 0;
                }
            }
            catch (Exception ex)
            {
                possibleProblemFound = true;
                string errMsg = mTranslator.Translate("LOG_UNABLE_TO_GET_MODULE_INFO") + " " + ex.Message;
                mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), errMsg);
                return;
            }

            // Uses the same rule as the other overload: the GLL must be found and flag bit 16 set.
            bool gviIsInGLL = !string.IsNullOrEmpty(lvnxgGLLAbsolutePath) && propertiesChanged;

            if (!string.IsNullOrEmpty(qualifiedName) && !propertiesChanged)
            {
                if (!string.IsNullOrEmpty(lvnxgGLLAbsolutePath))
                {
                    mCurrentStepLog.AppendFormat("{0}", mTranslator.Translate("LOG_LVNXGVI_NOT_FOUND_IN_GLL"));
                }
                else
                {
                    mCurrentStepLog.AppendFormat("{0}", mTranslator.Translate("LOG_GLL_PATH_EMPTY_OR_INCORRECT"));
                }
                mCurrentStepLog.AppendLine();
            }

            // A missing GLL VI skips the step; the lines above explain whether the GLL or the VI
            // was missing.
            if (!gviIsInGLL)
            {
                possibleProblemFound = true;
                mCurrentStepLog.AppendFormat("{0} {1}", mTranslator.Translate("LOG_STEP_STATUS"), mTranslator.Translate("LOG_SKIP_FILE_NOT_FOUND"));
                mCurrentStepLog.AppendLine();
                return;
            }

            string lvnxgGLLVersionString = string.Empty;
            try
            {
                if (gviIsInGLL)
                {
                    lvnxgGLLVersionString = (mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter).GetVIVersion(lvnxgGLLAbsolutePath, qualifiedName);
                }
            }
            catch (Exception ex)
            {
                possibleProblemFound = true;
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_ADAPTER_EXCEPTION") + " " + ex.Message);
                return;
            }

            if (gviIsInGLL)
            {
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_GLL_VERSION") + " " + lvnxgGLLVersionString);
            }

            System.Version lvnxgGllVersion = new System.Version(SimpleLVAndLVNXGVersion(lvnxgGLLVersionString, false));
            // Only the GLL version is compared, since no project VI is involved.
            if (lvnxgGllVersion <= mSimpleLVNXGVersion)
            {
                try
                {
                    if (propertiesChangedWasCalled)
                    {
                        bool gllChanged = (callChainFlags & 1) != 0;
                        bool propertiesChecksumsChanged = (callChainFlags & 2) != 0;
                        bool viIsRunning = (callChainFlags & 4) != 0;
                        bool gllPathChanged = (callChainFlags & 8) != 0;
                        if (viIsRunning)
                        {
                            LogGVIRunState(false);
                        }
                        else
                        {
                            LogGVIRunState(true);
                        }

                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_STATUS"));
                        if (!viIsRunning)
                        {
                            if (!gllChanged && !propertiesChecksumsChanged && !gllPathChanged)
                            {
                                mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_STATUS_NO_CHANGES"));
                                if (!mUpdateConfiguration.ForceUpdateGVIPrototype)
                                {
                                    // no need to update the prototype, return now that we are done looking at this step
                                    return;
                                }
                            }
                            else
                            {
                                if (propertiesChecksumsChanged)
                                {
                                    possibleProblemFound = true;
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_CHANGED"));
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_NOT_CHANGED"));
                                }

                                if (gllChanged)
                                {
                                    possibleProblemFound = true;
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_LVNXGVI_DESCRIPTION_CHANGE"));
                                }

                                if (gllPathChanged)
                                {
                                    possibleProblemFound = true;
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_GLL_PATH_CHANGED"));
                                }
                                
                                if (!mUpdateConfiguration.UpdateGVIPrototype)
                                {
                                    possibleProblemFound = true;
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_LVNXGVI_PROTOTYPE_STEP_NOT_UPDATED"));
                                }
                            }

                            if (mUpdateConfiguration.ForceUpdateGVIPrototype)
                            {
                                mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_FORCING_PROTOTYPE_RELOAD"));
                            }

                            if (mUpdateConfiguration.UpdateGVIPrototype)
                            {
                                string errMessage = String.Empty;
                                ReloadPrototype(step, lvnxgModule, out errMessage);
                                seqFile.AsPropertyObjectFile().IncChangeCount();
                                if (!string.IsNullOrEmpty(errMessage))
                                {
                                    possibleProblemFound = true;
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_FAILED_TO_UPDATE_PROTOTYPE"));
                                    mCurrentStepLog.AppendLine(errMessage);
                                }
                                else
                                {
                                    mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_LVNXGVI_PROTOTYPE_STEP_UPDATED"));
                                }
                            }
                        }
                        else
                        {
                            possibleProblemFound = true;
                            mCurrentStepLog.AppendFormat("* {0}\r\n", mTranslator.Translate("LOG_PROTOTYPE_GVI_BROKEN"));
                        }
                    }
                    else
                    {
                        possibleProblemFound = true;
                        string msg = mTranslator.Translate("LOG_COULD_NOT_GET_NEW_STATUS");
                        mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), msg);
                    }
                }
                catch (Exception ex)
                {
                    possibleProblemFound = true;
                    string errMsg = mTranslator.Translate("LOG_UNABLE_TO_GET_MODULE_INFO") + " " + ex.Message;
                    mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), errMsg);
                }
            }
            else
            {
                possibleProblemFound = true;
                string msg = mTranslator.Translate("LOG_HIGHER_LVNXGVI_VERSION");
                mCurrentStepLog.AppendFormat("* {0} {1}\r\n", mTranslator.Translate("LOG_STEP_STATUS"), msg);
            }
        }

        /// <summary>
        /// Resolves the module's VI path and returns the LabVIEW version it was saved in.
        /// ProcessPropertyCallVIs uses it before any temporary export.
        /// </summary>
        private string GetVIVersionForModule(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule lvModule)
        {
            string viAbsolutePath = null;
            lvModule.GetVIAbsolutePath(out viAbsolutePath);
            int priority;
            return mLVApp.GetVIVersion(viAbsolutePath, out priority);
        }

        /// <summary>
        /// Processes one step group in order, sending only LabVIEW and NXG adapter steps and
        /// Sequence Adapter steps to their handlers; others produce no output. An exception in one
        /// step is turned into a logged step error, and the loop continues with the next step.
        /// </summary>
        private void ProcessStepsInGroup(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, NationalInstruments.TestStand.Interop.API.Sequence sequence, NationalInstruments.TestStand.Interop.API.StepGroups stepGroup)
        {
            int numSteps = sequence.GetNumSteps(stepGroup);
            // The stop flag is checked before each step, so a stop request finishes at most the
            // step in progress.
            for (int stepIndex = 0; stepIndex < numSteps && !mStopUpdating; ++stepIndex)
            {
                bool possibleProblemFound = false;
                // Resetting the buffer here discards anything left unflushed from the previous
                // step, such as output withheld in errors-only mode.
                mCurrentStepLog.Length = 0;

                try
				{			
					NationalInstruments.TestStand.Interop.API.Step currentStep = sequence.GetStep(stepIndex, stepGroup);
                    // Both adapter keys go to UpdateStep, which looks at the module's actual type
                    // rather than the key.
                    if (currentStep.AdapterKeyName == "G Flexible VI Adapter" || currentStep.AdapterKeyName == "LabVIEW NXG Adapter")
                    {
                        UpdateStep(seqFile, stepIndex, currentStep, ref possibleProblemFound);
                    }
                    else if (currentStep.AdapterKeyName == "Sequence Adapter")
                    {
                        // Sequence Adapter steps are handed over only to check for asynchronous VI
                        // step types; other Sequence Adapter steps produce no output.
                        UpdateAsyncVIStep(seqFile, sequence, stepGroup, currentStep, stepIndex, ref possibleProblemFound);
                    }
                }
                catch (Exception)
                {
                    string errMessage = "";
                    // The step is fetched again to name it in the message; if that also fails, the
                    // exception escapes the group loop and ends the run.
                    if (null != sequence && null != sequence.GetStep(stepIndex, stepGroup))
                    {
                        errMessage = mTranslator.Translate("UPDATE_VI_CALLS_APP_UPDATE_STEP_ERROR");
                        errMessage = errMessage.Replace("%1", sequence.GetStep(stepIndex, stepGroup).Name);
                    }
                    else
                    {
                        errMessage = mTranslator.Translate("UPDATE_VI_CALLS_APP_UPDATE_STEP_GENERIC_ERROR");
                    }
                    possibleProblemFound = true;
                    mCurrentStepLog.AppendLine();
                    mCurrentStepLog.Append(errMessage);
                    mCurrentStepLog.AppendLine();
                    mCurrentStepLog.AppendLine();
                }
                finally
                {
                    // Output is flushed only when something was logged. In errors-only mode it is
                    // flushed only for steps with a possible problem, so clean steps leave no
                    // trace.
                    if (mCurrentStepLog.Length > 0)
                    {
                        if (possibleProblemFound || !mUpdateConfiguration.ReportErrorsOnly)
                        {
                            LogMessage(mCurrentStepLog.ToString());
                            mCurrentStepLog.Length = 0;
                        }
                    }
                }
            }               
        }

        //This is for inline LVNXGVI steps that need to be run in a 32-bit app that needs to be processed to reduce the memory footprint.
        //Using inline VIs causes all of them to open in the same LabVIEW process and once all the GLL VIs are open it can use a lot of memory.
        private void ProcessStepsInRTE(List<NationalInstruments.TestStand.Interop.API.Step> steps)
        {
            // Processes deferred NXG steps one by one, after their sequence's groups. Each step's
            // location is read back from the step itself, because the index at which it was queued
            // may have changed since.
            foreach(NationalInstruments.TestStand.Interop.API.Step step in steps)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule lvnxgModule = step.Module as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule;                
                // After the temporary step has been removed, StepIndex again points at the
                // original position.
                int stepIndex = step.StepIndex;
                NationalInstruments.TestStand.Interop.API.StepGroups stepGroup = step.StepGroup;
                NationalInstruments.TestStand.Interop.API.Sequence sequence = step.Sequence;
                NationalInstruments.TestStand.Interop.API.SequenceFile seqFile = step.Sequence.SequenceFile;

                bool possibleProblemFound = false;
                mCurrentStepLog.Length = 0;
                try
                {
          
                    if (step.AdapterKeyName == "G Flexible VI Adapter" || step.AdapterKeyName == "LabVIEW NXG Adapter")
                    {
                        // Inline NXG steps are checked through the GLL-only overload, followed by
                        // their cluster-mapping report.
                        ProcessGVIs(seqFile, step, lvnxgModule, ref possibleProblemFound);
                        LogClusterMappingResults(true, lvnxgModule.Parameters);
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
                    }
                    else if (step.AdapterKeyName == "Sequence Adapter")
                    {
                        // Queued asynchronous wrapper steps are unpacked into a temporary NXG step
                        // here.
                        UpdateAsyncGVIInRTE(seqFile, sequence, stepGroup, step, stepIndex, ref possibleProblemFound);
                        mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_STEP_SEPARATOR"));
                    }
                }
                catch (Exception)
                {
                    string errMessage = "";
                    if (null != sequence && null != sequence.GetStep(stepIndex, stepGroup))
                    {
                        errMessage = mTranslator.Translate("UPDATE_VI_CALLS_APP_UPDATE_STEP_ERROR");
                        errMessage = errMessage.Replace("%1", sequence.GetStep(stepIndex, stepGroup).Name);
                    }
                    else
                    {
                        errMessage = mTranslator.Translate("UPDATE_VI_CALLS_APP_UPDATE_STEP_GENERIC_ERROR");
                    }
                    possibleProblemFound = true;
                    mCurrentStepLog.AppendLine();
                    mCurrentStepLog.Append(errMessage);
                    mCurrentStepLog.AppendLine();
                    mCurrentStepLog.AppendLine();
                }
                finally
                {
                    if (mCurrentStepLog.Length > 0)
                    {
                        if (possibleProblemFound || !mUpdateConfiguration.ReportErrorsOnly)
                        {
                            LogMessage(mCurrentStepLog.ToString());
                            mCurrentStepLog.Length = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the handler from the module's runtime type and the configuration, then appends
        /// the cluster-mapping report. LabVIEW modules require the development system, NXG modules
        /// the NXG adapter; a module that fails its guard is silently skipped.
        /// </summary>
        private void UpdateStep(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, int stepIndex, NationalInstruments.TestStand.Interop.API.Step step, ref bool possibleProblemFound)
        {
            // mLVApp and the LabVIEW version fields are valid only under IsLVDevSet, so this guard
            // protects every LabVIEW handler.
            if (step.Module is NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule && IsLVDevSet)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule lvModule = step.Module as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule;
                // Stays false when the call type is disabled in the configuration, which
                // suppresses the cluster-mapping report for that step.
                bool stepWasProcessed = false;
                if (lvModule.VIType == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWVITypes.LabVIEWVITypes_Express)
                {
                    if (mUpdateConfiguration.ProcessExpressVI)
                    {
                        stepWasProcessed = true;
                        ProcessExpressVIs(seqFile, stepIndex, step, lvModule, ref possibleProblemFound);
                    }
                }
                else
                {
                    if (mUpdateConfiguration.ProcessStandardVI)
                    {
                        stepWasProcessed = true;
                        NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes callType = lvModule.CallType;
                        switch (callType)
                        {
                            case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI:
                            case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_Method:
                                ProcessStandardVIs(seqFile, stepIndex, step, lvModule, ref possibleProblemFound);
                                break;
                            case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_PropertyCall:
                                ProcessPropertyCallVIs(seqFile, stepIndex, step, lvModule, ref possibleProblemFound);
                                break;
                        }
                    }
                }

                // Runs even for disabled types; the flag decides whether anything is written.
                LogClusterMappingResults(stepWasProcessed, lvModule.Parameters);
            }
            else if(step.Module is NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule && IsLVNXGInstalled)
            {
                if (mUpdateConfiguration.ProcessGVI)
                {
                    // Starts true; ProcessGVIs clears it for steps it defers to the runtime pass.
                    bool stepWasProcessed = true;
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule lvnxgModule = step.Module as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule;
                    ProcessGVIs(seqFile, stepIndex, step, lvnxgModule, ref possibleProblemFound, ref stepWasProcessed);
                    LogClusterMappingResults(stepWasProcessed, lvnxgModule.Parameters);
                }
            }
        }

        /// <summary>
        /// Collects cluster-mapping errors for every top-level parameter into one block headed by
        /// each parameter's caption, separated by line breaks. A no-errors line is written when
        /// nothing is found.
        /// </summary>
        private void LogClusterMappingResults(bool stepWasProcessed, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameters parameters)
        {
            if (stepWasProcessed)
            {
                string clusterMappingErrors = String.Empty;
                // Each parameter starts with a fresh error string, so the per-parameter header is
                // added only for parameters that have errors.
                for (int i = 0; i < parameters.Count; i++)
                {
                    string individualParamErrors = String.Empty;
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameter parameter = parameters[i];
                    CheckClusterParameterMapping(parameter, ref individualParamErrors);

                    // check all the individual parameters for cluster errors
                    if (!string.IsNullOrEmpty(individualParamErrors))
                    {
                        if (!string.IsNullOrEmpty(clusterMappingErrors))
                        {
                            clusterMappingErrors += "\r\n";
                        }
                        // The header names the parameter by caption; the NXG overload uses
                        // ParameterName.
                        clusterMappingErrors += mTranslator.Translate("LOG_MAPPIN_ERROR_IN_PARAMETER").Replace("%1", parameter.ParameterCaption);
                        clusterMappingErrors += individualParamErrors;
                    }
                }
                mCurrentStepLog.AppendLine();
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_CLUSTER_MAPPING_ERRORS"));

                if (!String.IsNullOrEmpty(clusterMappingErrors))
                {
                    mCurrentStepLog.AppendLine(clusterMappingErrors);
                }
                else
                {
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_CLUSTER_MAPPING_NO_ERRORS"));
                }
                mCurrentStepLog.AppendLine();
            }
        }

        /// <summary>
        /// NXG copy of the LabVIEW cluster-mapping report with the same format.
        /// </summary>
        private void LogClusterMappingResults(bool stepWasProcessed, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameters parameters)
        {
            if (stepWasProcessed)
            {
                string clusterMappingErrors = String.Empty;
                for (int i = 0; i < parameters.Count; i++)
                {
                    string individualParamErrors = String.Empty;
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameter parameter = parameters[i];
                    CheckClusterParameterMapping(parameter, ref individualParamErrors);

                    // check all the individual parameters for cluster errors
                    if (!string.IsNullOrEmpty(individualParamErrors))
                    {
                        if (!string.IsNullOrEmpty(clusterMappingErrors))
                        {
                            clusterMappingErrors += "\r\n";
                        }
                        clusterMappingErrors += mTranslator.Translate("LOG_MAPPIN_ERROR_IN_PARAMETER").Replace("%1", parameter.ParameterName);
                        clusterMappingErrors += individualParamErrors;
                    }
                }
                mCurrentStepLog.AppendLine();
                mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_CLUSTER_MAPPING_ERRORS"));

                if (!String.IsNullOrEmpty(clusterMappingErrors))
                {
                    mCurrentStepLog.AppendLine(clusterMappingErrors);
                }
                else
                {
                    mCurrentStepLog.AppendLine(mTranslator.Translate("LOG_CLUSTER_MAPPING_NO_ERRORS"));
                }
                mCurrentStepLog.AppendLine();
            }
        }

        /// <summary>
        /// Walks a parameter and its elements depth first, appending each element's mapping error
        /// on its own line. Once a node reports an error, its children are not examined.
        /// </summary>
        private void CheckClusterParameterMapping(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameter parameter, ref string clusterMappingErrors)
        {
            // start checking what is in this paramaeter for cluster mapping errors
            string anyLocalMappingError;
            // The adapter reports whether this level's mapping is invalid and provides the message
            // text.
            if (parameter.IsClusterMappingInvalid(out anyLocalMappingError))
            {
                if (!string.IsNullOrEmpty(clusterMappingErrors))
                {
                    clusterMappingErrors += "\r\n";
                }
                clusterMappingErrors += anyLocalMappingError;
            }
            else
            {
                // only check the elements of this structure if it isn't an expression parameter
                if (string.IsNullOrEmpty(parameter.ValueExpr))
                {
                    // Children are checked only for clusters and arrays of clusters, and only when
                    // no value expression is set; parameters with an expression are taken as one
                    // unit.
                    if (parameter.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Cluster)
                    {
                        int numberOfChildParameters = parameter.Elements.Count;
                        for (int childParamIndex = 0; childParamIndex < numberOfChildParameters; childParamIndex++)
                        {
                            CheckClusterParameterMapping(parameter.Elements[childParamIndex], ref clusterMappingErrors);
                        }
                    }
                    else if (parameter.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_Of_Clusters)
                    {
                        int numberOfChildParameters = parameter.Elements.Count;
                        for (int childParamIndex = 0; childParamIndex < numberOfChildParameters; childParamIndex++)
                        {
                            CheckClusterParameterMapping(parameter.Elements[childParamIndex], ref clusterMappingErrors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Element-level twin of the parameter check above; clusters nest through this overload.
        /// </summary>
        private void CheckClusterParameterMapping(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterElement parameter, ref string clusterMappingErrors)
        {
            // start checking what is in this paramaeter for cluster mapping errors
            string anyLocalMappingError;
            if (parameter.IsClusterMappingInvalid(out anyLocalMappingError))
            {
                if (!string.IsNullOrEmpty(clusterMappingErrors))
                {
                    clusterMappingErrors += "\r\n";
                }
                clusterMappingErrors += anyLocalMappingError;
            }
            else
            {
                // only check the elements of this structure if it isn't an expression parameter
                if (string.IsNullOrEmpty(parameter.ValueExpr))
                {
                    if (parameter.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Cluster)
                    {
                        int numberOfChildParameters = parameter.Elements.Count;
                        for (int childParamIndex = 0; childParamIndex < numberOfChildParameters; childParamIndex++)
                        {
                            CheckClusterParameterMapping(parameter.Elements[childParamIndex], ref clusterMappingErrors);
                        }
                    }
                    else if (parameter.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_Of_Clusters)
                    {
                        int numberOfChildParameters = parameter.Elements.Count;
                        for (int childParamIndex = 0; childParamIndex < numberOfChildParameters; childParamIndex++)
                        {
                            CheckClusterParameterMapping(parameter.Elements[childParamIndex], ref clusterMappingErrors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// NXG version of the recursive mapping check, using the NXG category values.
        /// </summary>
        private void CheckClusterParameterMapping(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameter parameter, ref string clusterMappingErrors)
        {
            // start checking what is in this paramaeter for cluster mapping errors
            string anyLocalMappingError;
            if (parameter.IsClusterMappingInvalid(out anyLocalMappingError))
            {
                if (!string.IsNullOrEmpty(clusterMappingErrors))
                {
                    clusterMappingErrors += "\r\n";
                }
                clusterMappingErrors += anyLocalMappingError;
            }
            else
            {
                // only check the elements of this structure if it isn't an expression parameter
                if (string.IsNullOrEmpty(parameter.ValueExpr))
                {
                    if (parameter.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Cluster)
                    {
                        int numberOfChildParameters = parameter.Elements.Count;
                        for (int childParamIndex = 0; childParamIndex < numberOfChildParameters; childParamIndex++)
                        {
                            CheckClusterParameterMapping(parameter.Elements[childParamIndex], ref clusterMappingErrors);
                        }
                    }
                    else if (parameter.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_Of_Clusters)
                    {
                        int numberOfChildParameters = parameter.Elements.Count;
                        for (int childParamIndex = 0; childParamIndex < numberOfChildParameters; childParamIndex++)
                        {
                            CheckClusterParameterMapping(parameter.Elements[childParamIndex], ref clusterMappingErrors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Step type names for asynchronous VI and NXG VI calls, and the property names that hold
        /// their embedded module data.
        /// </summary>
        const string ASYNCHRONOUS_VI_STEP_NAME = "NI_LV_RunVIAsynchronously";
        const string ASYNCHRONOUS_GVI_STEP_NAME = "NI_LVNXG_RunGVIAsynchronously";
        /// <summary>
        /// Lookup of a step's specific-module data, which is where a plain action step keeps its
        /// module.
        /// </summary>
        const string SDATA_PROPERTY_LOOKUP = "TS.Sdata";
        const string ASYNCHRONOUS_VI_MODULE_LOOKUP = "VIModule";
        const string ASYNCHRONOUS_GVI_MODULE_LOOKUP = "GVIModule";

        /// <summary>
        /// Asynchronous VI steps keep their module inside a property rather than as the step's
        /// module. This copies that module into a temporary action step inserted at the same index,
        /// runs the normal update on it, removes it, and copies the possibly updated module back.
        /// Other Sequence Adapter steps return without changes.
        /// </summary>
        private void UpdateAsyncVIStep(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, NationalInstruments.TestStand.Interop.API.Sequence sequence, NationalInstruments.TestStand.Interop.API.StepGroups stepGroup, NationalInstruments.TestStand.Interop.API.Step step, int stepIndex, ref bool possibleProblemFound)
        {
            if (step.StepType.Name == ASYNCHRONOUS_VI_STEP_NAME)
            {
                // A new Action step on the LabVIEW adapter gives a real step whose Module the
                // handlers can treat like any other LabVIEW call.
                NationalInstruments.TestStand.Interop.API.Step lvStep = mEngine.NewStep("G Flexible VI Adapter", "Action");
                // The clone carries all flags and shares no properties, so changes to the
                // temporary step reach the original only through the copy at the end.
                lvStep.AsPropertyObject().SetPropertyObject(SDATA_PROPERTY_LOOKUP, 0, step.AsPropertyObject().Clone(ASYNCHRONOUS_VI_MODULE_LOOKUP, (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_CopyAllFlags | (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_DoNotShareProperties));
                lvStep.Name = step.Name + mTranslator.Translate("LOG_UPDATING_ASYNCHRONOUS_VI");
                // The temporary step takes stepIndex and pushes the original to stepIndex + 1,
                // which ProcessGVIs relies on when it defers asynchronous NXG calls.
                sequence.InsertStep(lvStep, stepIndex, stepGroup);
                // The temporary step is passed at the original step's index, so the step-separator
                // logic treats it as this step.
                UpdateStep(seqFile, stepIndex, lvStep, ref possibleProblemFound);
                // Removed before the copy back so that the sequence returns to its original
                // layout.
                sequence.RemoveStep(stepIndex, stepGroup);
                // Runs only if no exception occurred above; otherwise the temporary step also
                // stays in the sequence.
                step.AsPropertyObject().SetPropertyObject(ASYNCHRONOUS_VI_MODULE_LOOKUP, 0, lvStep.AsPropertyObject().Clone(SDATA_PROPERTY_LOOKUP, (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_CopyAllFlags | (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_DoNotShareProperties));
                return;
            }

            // NXG asynchronous steps follow the same sequence of steps, using the NXG adapter and
            // module property.
            if (step.StepType.Name == ASYNCHRONOUS_GVI_STEP_NAME)
            {
                NationalInstruments.TestStand.Interop.API.Step lvStep = mEngine.NewStep("LabVIEW NXG Adapter", "Action");
                lvStep.AsPropertyObject().SetPropertyObject(SDATA_PROPERTY_LOOKUP, 0, step.AsPropertyObject().Clone(ASYNCHRONOUS_GVI_MODULE_LOOKUP, (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_CopyAllFlags | (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_DoNotShareProperties));
                lvStep.Name = step.Name + mTranslator.Translate("LOG_UPDATING_ASYNCHRONOUS_LVNXGVI");
                sequence.InsertStep(lvStep, stepIndex, stepGroup);
                UpdateStep(seqFile, stepIndex, lvStep, ref possibleProblemFound);
                sequence.RemoveStep(stepIndex, stepGroup);
                step.AsPropertyObject().SetPropertyObject(ASYNCHRONOUS_GVI_MODULE_LOOKUP, 0, lvStep.AsPropertyObject().Clone(SDATA_PROPERTY_LOOKUP, (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_CopyAllFlags | (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_DoNotShareProperties));
                return;
            }
        }

        /// <summary>
        /// Runtime-pass counterpart of the NXG branch above: it rebuilds the temporary NXG step for
        /// a queued asynchronous wrapper, checks it through the GLL-only ProcessGVIs, and copies
        /// the module back.
        /// </summary>
        private void UpdateAsyncGVIInRTE(NationalInstruments.TestStand.Interop.API.SequenceFile seqFile, NationalInstruments.TestStand.Interop.API.Sequence sequence, NationalInstruments.TestStand.Interop.API.StepGroups stepGroup, NationalInstruments.TestStand.Interop.API.Step step, int stepIndex, ref bool possibleProblemFound)
        {
            NationalInstruments.TestStand.Interop.API.Step lvStep = mEngine.NewStep("LabVIEW NXG Adapter", "Action");
            lvStep.AsPropertyObject().SetPropertyObject(SDATA_PROPERTY_LOOKUP, 0, step.AsPropertyObject().Clone(ASYNCHRONOUS_GVI_MODULE_LOOKUP, (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_CopyAllFlags | (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_DoNotShareProperties));
            lvStep.Name = step.Name + mTranslator.Translate("LOG_UPDATING_ASYNCHRONOUS_LVNXGVI");
            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule lvnxgModule = lvStep.Module as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule;
            // Inserted so that the temporary step has a sequence and location while it is checked.
            sequence.InsertStep(lvStep, stepIndex, stepGroup);

            // Step-group processing is not involved here, so the step name is logged by this
            // overload itself.
            ProcessGVIs(seqFile, lvStep, lvnxgModule, ref possibleProblemFound);

            sequence.RemoveStep(stepIndex, stepGroup);
            // Copies the module back even when the check found problems; a reload performed above
            // is therefore kept.
            step.AsPropertyObject().SetPropertyObject(ASYNCHRONOUS_GVI_MODULE_LOOKUP, 0, lvStep.AsPropertyObject().Clone(SDATA_PROPERTY_LOOKUP, (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_CopyAllFlags | (int)NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_DoNotShareProperties));
        }

        /// <summary>
        /// A snapshot of one LabVIEW parameter, or of one cluster element, taken before and after a
        /// prototype reload so that ReportParameterChanges can compare the two lists.
        /// </summary>
        private struct ParameterInfo
        {
            public ParameterInfo(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameter parameter)
            {
                // -1 marks a parameter that is neither an array nor a reference; only the
                // categories in the switch read the real dimension count.
                mArrayDimensions = -1;
                mClusterElements = new List<UpdateVICallsProcessor.ParameterInfo>(parameter.Elements.Count);
                mParameterName = parameter.ParameterCaption;
                mTypeDisplayString = parameter.TypeDisplayString;
                mParameterArg = parameter.ValueExpr;
                mType = parameter.Type;
                mCategory = parameter.Category;
                mUsesDefaultValue = parameter.UseDefaultValue;
                // Cluster elements are snapshotted recursively so that nested clusters can be
                // compared element by element.
                switch (mCategory)
                {
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Cluster:
                        foreach (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterElement element in parameter.Elements)
                        {
                            mClusterElements.Add(new ParameterInfo(element));
                        }
                        break;
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_2D:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_Of_Clusters:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_2D_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_Of_Clusters_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Reference:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_1D:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_1D_With_Locals:
                        mArrayDimensions = parameter.ArrayDimensions;
                        break;
                }
            }

            /// <summary>
            /// Element overload: it is the same as the parameter constructor but takes the element
            /// caption as its name.
            /// </summary>
            public ParameterInfo(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterElement parameter)
            {
                mArrayDimensions = -1;
                mClusterElements = new List<UpdateVICallsProcessor.ParameterInfo>(parameter.Elements.Count);
                mParameterName = parameter.ElementCaption;
                mTypeDisplayString = parameter.TypeDisplayString;
                mParameterArg = parameter.ValueExpr;
                mType = parameter.Type;
                mCategory = parameter.Category;
                mUsesDefaultValue = parameter.UseDefaultValue;
                switch (mCategory)
                {
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Cluster:
                        foreach (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterElement element in parameter.Elements)
                        {
                            mClusterElements.Add(new ParameterInfo(element));
                        }
                        break;
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_2D:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_Of_Clusters:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_2D_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_Of_Clusters_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Reference:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_1D:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_1D_With_Locals:
                        mArrayDimensions = parameter.ArrayDimensions;
                        break;
                }
            }
            public bool mUsesDefaultValue;
            public string mTypeDisplayString;
            public string mParameterName;
            public string mParameterArg;
            public NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories mCategory;
            public NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterTypes mType;
            public int mArrayDimensions;
            public List<ParameterInfo> mClusterElements;
        }

        /// <summary>
        /// NXG form of ParameterInfo. Its dimension switch has no Array_1D_With_Locals case, so
        /// only the listed categories record ArrayDimensions.
        /// </summary>
        private struct LVNXGParameterInfo
        {
            public LVNXGParameterInfo(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameter parameter)
            {
                // Uses the same -1 sentinel for categories without dimensions.
                mArrayDimensions = -1;
                mClusterElements = new List<UpdateVICallsProcessor.LVNXGParameterInfo>(parameter.Elements.Count);
                mParameterName = parameter.ParameterName;
                mTypeDisplayString = parameter.TypeDisplayString;
                mParameterArg = parameter.ValueExpr;
                mType = parameter.Type;
                mCategory = parameter.Category;
                mUsesDefaultValue = parameter.UseDefaultValue;
                switch (mCategory)
                {
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Cluster:
                        int numberOfChildParameters = parameter.Elements.Count;
                        for (int childParamIndex = 0; childParamIndex < numberOfChildParameters; childParamIndex++)
                        {
                            mClusterElements.Add(new LVNXGParameterInfo(parameter.Elements[childParamIndex]));
                        }
                        break;
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_2D:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_Of_Clusters:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_2D_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_Of_Clusters_With_Locals:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Reference:
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_1D:
                        mArrayDimensions = parameter.ArrayDimensions;
                        break;
                }
            }
            public bool mUsesDefaultValue;
            public string mTypeDisplayString;
            public string mParameterName;
            public string mParameterArg;
            public NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories mCategory;
            public NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes mType;
            public int mArrayDimensions;
            public List<LVNXGParameterInfo> mClusterElements;

        }

        /// <summary>
        /// Snapshots the module's parameters in order; ReloadPrototype calls it before and after
        /// LoadPrototype.
        /// </summary>
        private void GetParameterInfo(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule lvModule, out List<ParameterInfo> parameterInfo)
        {
            parameterInfo = new List<ParameterInfo>();
            foreach (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameter parameter in lvModule.Parameters)
            {
                parameterInfo.Insert(parameterInfo.Count, new ParameterInfo(parameter));
            }
        }

        /// <summary>
        /// NXG snapshot, indexed because the collection is read by position.
        /// </summary>
        private void GetParameterInfo(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule lvnxgModule, out List<LVNXGParameterInfo> parameterInfo)
        {
            parameterInfo = new List<LVNXGParameterInfo>();
            int totalParameters = lvnxgModule.Parameters.Count;
            for (int i = 0; i < totalParameters; i++)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameter parameter = lvnxgModule.Parameters[i];
                parameterInfo.Insert(parameterInfo.Count, new LVNXGParameterInfo(parameter));
            }
        }

        /// <summary>
        /// Writes one tab-indented line per parameter, using the LOG_PARAM_TYPE_AND_VALUE template:
        /// %1 receives the type text and %2 the argument. When no default is used and no expression
        /// is set, %2 is replaced by an "unspecified" text.
        /// </summary>
        private void LogParameterChanges(List<ParameterInfo> parameters, bool isExpressVI)
        {
            for (int index = 0; index < parameters.Count; index++)
            {
                ParameterInfo parameterInfo = parameters[index];
                string msg = "\t" + parameterInfo.mParameterName + " " + mTranslator.Translate("LOG_PARAM_TYPE_AND_VALUE");
                msg = msg.Replace("%1", parameterInfo.mTypeDisplayString);
                if (!parameterInfo.mUsesDefaultValue)
                {
                    if (!String.IsNullOrEmpty(parameterInfo.mParameterArg))
                    {
                        msg = msg.Replace("%2", parameterInfo.mParameterArg);
                    }
                    else
                    {
                        msg = msg.Replace("%2", mTranslator.Translate("LOG_PARAM_UNSPECIFIED_VALUE"));
                    }
                }
                else
                {
                    // Defaulted parameters read "using config value" for Express VIs and "using
                    // default value" for other VIs.
                    if (isExpressVI)
                    {
                        // For express VIs, when parameters are configured by the user as not having a default value
                        // the TS adapter treats it as if it already has the default value. The saved prototype term
                        // in TS is to say whether the user configured it as defaulted (use the value saved by the GUI)
                        // and not that the value is unspecified. Still it is valuable to express that the default is still
                        // using the prototype setting, or that it has not been overridden.
                        msg = msg.Replace("%2", mTranslator.Translate("LOG_PARAM_USING_CONFIG_VALUE"));
                    }
                    else
                    {
                        msg = msg.Replace("%2", mTranslator.Translate("LOG_PARAM_USING_DEFAULT_VALUE"));
                    }
                }
                mCurrentStepLog.AppendLine(msg);
            }
        }

        /// <summary>
        /// NXG version without the Express distinction; defaulted parameters always read "using
        /// default value".
        /// </summary>
        private void LogParameterChanges(List<LVNXGParameterInfo> parameters)
        {
            for (int index = 0; index < parameters.Count; index++)
            {
                LVNXGParameterInfo parameterInfo = parameters[index];
                string msg = "\t" + parameterInfo.mParameterName + " " + mTranslator.Translate("LOG_PARAM_TYPE_AND_VALUE");
                msg = msg.Replace("%1", parameterInfo.mTypeDisplayString);
                if (!parameterInfo.mUsesDefaultValue)
                {
                    if (!String.IsNullOrEmpty(parameterInfo.mParameterArg))
                    {
                        msg = msg.Replace("%2", parameterInfo.mParameterArg);
                    }
                    else
                    {
                        msg = msg.Replace("%2", mTranslator.Translate("LOG_PARAM_UNSPECIFIED_VALUE"));
                    }
                }
                else
                {
                    msg = msg.Replace("%2", mTranslator.Translate("LOG_PARAM_USING_DEFAULT_VALUE"));
                }
                mCurrentStepLog.AppendLine(msg);
            }
        }

        /// <summary>
        /// Decides whether two snapshots describe the same parameter shape. The check is
        /// asymmetric, because lhs chooses the rule: ReportParameterChanges passes the new
        /// parameter as lhs, so a new output matches an old plain input, but a new input does not
        /// match an old output.
        /// </summary>
        private bool TypesCompatible(ParameterInfo lhs, ParameterInfo rhs)
        {
            bool areTypesCompatible = false;

            switch (lhs.mCategory)
            {
                // Input categories match each other whether or not locals are used.
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Input:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Input_With_Locals:
                    if (rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Input || rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Input_With_Locals)
                    {
                        areTypesCompatible = true;
                    }
                    break;
                // Outputs also accept a plain Input on the right-hand side, not an
                // Input_With_Locals.
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Output:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Output_With_Locals:
                    if (rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Output || rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Output_With_Locals || rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Input)
                    {
                        areTypesCompatible = true;
                    }
                    break;
                // Clusters need the same type and element count, and each element pair must be
                // compatible in order. For example, clusters {int, string} and {int, bool} fail at
                // element 1.
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Cluster:
                    if (rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Cluster && lhs.mType == rhs.mType)
                    {
                        int numChildParameters = lhs.mClusterElements.Count;
                        if (numChildParameters == rhs.mClusterElements.Count)
                        {
                            areTypesCompatible = true;
                            for (int index = 0; index < numChildParameters; index++)
                            {
                                if (!TypesCompatible(lhs.mClusterElements[index], rhs.mClusterElements[index]))
                                {
                                    areTypesCompatible = false;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                // Clusters with locals are compared only by category and type; their elements are
                // not recursed into.
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Cluster_With_Locals:
                    areTypesCompatible = rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Cluster_With_Locals && lhs.mType == rhs.mType;
                    break;
                // General arrays match each other with or without locals, provided the dimension
                // counts are equal.
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_With_Locals:
                    if (rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array || rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_With_Locals)
                    {
                        areTypesCompatible = true;
                    }
                    if (areTypesCompatible)
                    {
                        areTypesCompatible = (lhs.mArrayDimensions == rhs.mArrayDimensions);
                    }
                    break;
                // 1D arrays also accept a general Array on the right-hand side when the dimensions
                // match.
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_1D:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_1D_With_Locals:
                    if (rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_1D || rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_1D_With_Locals || rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array)
                    {
                        areTypesCompatible = true;
                    }
                    if (areTypesCompatible)
                    {
                        areTypesCompatible = (lhs.mArrayDimensions == rhs.mArrayDimensions);
                    }
                    break;
                // These categories need an exact match of category, type and dimension count.
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_2D:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_Of_Clusters:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_2D_With_Locals:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Array_Of_Clusters_With_Locals:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWParameterCategories.LabVIEWParameter_Reference:
                    areTypesCompatible = (lhs.mCategory == rhs.mCategory && lhs.mType == rhs.mType && lhs.mArrayDimensions == rhs.mArrayDimensions);
                    break;
                // Every other category needs the same category and type.
                default:
                    areTypesCompatible = (lhs.mCategory == rhs.mCategory && lhs.mType == rhs.mType);
                    break;
            }

            return areTypesCompatible;
        }

        /// <summary>
        /// NXG compatibility rules: clusters recurse as for LabVIEW, array-like and reference
        /// categories need the same category, dimensions and type, and everything else needs the
        /// same category and type.
        /// </summary>
        private bool TypesCompatible(LVNXGParameterInfo lhs, LVNXGParameterInfo rhs)
        {
            bool areTypesCompatible = false;

            switch (lhs.mCategory)
            {
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Cluster:
                    if (rhs.mCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Cluster && lhs.mType == rhs.mType)
                    {
                        int numChildParameters = lhs.mClusterElements.Count;
                        if (numChildParameters == rhs.mClusterElements.Count)
                        {
                            areTypesCompatible = true;
                            for (int index = 0; index < numChildParameters; index++)
                            {
                                if (!TypesCompatible(lhs.mClusterElements[index], rhs.mClusterElements[index]))
                                {
                                    areTypesCompatible = false;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_2D:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_With_Locals:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_Of_Clusters:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_2D_With_Locals:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_Of_Clusters_With_Locals:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Reference:
                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_1D:
                    areTypesCompatible = ((rhs.mCategory == lhs.mCategory) && (rhs.mArrayDimensions == lhs.mArrayDimensions) && (rhs.mType == lhs.mType));
                    break;
                default:
                    areTypesCompatible = (lhs.mCategory == rhs.mCategory && lhs.mType == rhs.mType);
                    break;
            }

            return areTypesCompatible;
        }

        /// <summary>
        /// Reports added and deleted parameters from a reload. Each new parameter is paired with
        /// the first unmatched old one that has the same name and a compatible type, and that old
        /// entry is removed from oldParameterInfo, so the list passed in is changed. Example: old
        /// [a:int, b:string] and new [a:int, c:bool] report c as added and b as deleted.
        /// </summary>
        private void ReportParameterChanges(List<ParameterInfo> oldParameterInfo, List<ParameterInfo> newParameterInfo, bool isExpressVI)
        {
            var addedParameters = new List<ParameterInfo>();

            // Determine which parameters are new and add them to addedParameters
            for (int paramIndex = 0; paramIndex < newParameterInfo.Count; paramIndex++)
            {
                // A new parameter counts as added until a matching old one is found.
                bool isNewParameter = true;
                ParameterInfo newParameter = newParameterInfo[paramIndex];
                for (int oldParamIndex = 0; oldParamIndex < oldParameterInfo.Count; oldParamIndex++)
                {
                    ParameterInfo oldParameter = oldParameterInfo[oldParamIndex];
                    // Matching requires both the exact name and compatibility; a parameter whose
                    // type changed is therefore reported as both added and deleted.
                    if (newParameter.mParameterName == oldParameter.mParameterName && TypesCompatible(newParameter, oldParameter))
                    {
                        // Removing the match lets each old parameter pair with only one new
                        // parameter. The immediate break avoids the index shift caused by
                        // RemoveAt.
                        oldParameterInfo.RemoveAt(oldParamIndex);
                        isNewParameter = false;
                        break;
                    }
                }

                if (isNewParameter)
                {
                    addedParameters.Add(newParameter);
                }
            }

            // The remaining old parameters are the deleted ones.
            if (addedParameters.Count > 0)
            {
                // The blank line between the two lists appears only when both are non-empty.
                mCurrentStepLog.AppendLine("\t" + mTranslator.Translate("LOG_PARAMS_ADDED"));
                LogParameterChanges(addedParameters, isExpressVI);
                if (oldParameterInfo.Count > 0)
                {
                    mCurrentStepLog.AppendLine();
                }
            }

            // Whatever is left in oldParameterInfo had no match and is reported as deleted.
            if (oldParameterInfo.Count > 0)
            {
                mCurrentStepLog.AppendLine("\t" + mTranslator.Translate("LOG_PARAMS_DELETED"));
                LogParameterChanges(oldParameterInfo, isExpressVI);
            }
        }

        /// <summary>
        /// NXG version of the added/deleted report, with the same pairing and mutation of the old
        /// list.
        /// </summary>
        private void ReportParameterChanges(List<LVNXGParameterInfo> oldParameterInfo, List<LVNXGParameterInfo> newParameterInfo)
        {
            var addedParameters = new List<LVNXGParameterInfo>();

            // Determine which parameters are new and add them to addedParameters
            for (int paramIndex = 0; paramIndex < newParameterInfo.Count; paramIndex++)
            {
                bool isNewParameter = true;
                LVNXGParameterInfo newParameter = newParameterInfo[paramIndex];
                for (int oldParamIndex = 0; oldParamIndex < oldParameterInfo.Count; oldParamIndex++)
                {
                    LVNXGParameterInfo oldParameter = oldParameterInfo[oldParamIndex];
                    if (newParameter.mParameterName == oldParameter.mParameterName && TypesCompatible(newParameter, oldParameter))
                    {
                        oldParameterInfo.RemoveAt(oldParamIndex);
                        isNewParameter = false;
                        break;
                    }
                }

                if (isNewParameter)
                {
                    addedParameters.Add(newParameter);
                }
            }

            // The remaining old parameters are the deleted ones.
            if (addedParameters.Count > 0)
            {
                mCurrentStepLog.AppendLine("\t" + mTranslator.Translate("LOG_PARAMS_ADDED"));
                LogParameterChanges(addedParameters);
                if (oldParameterInfo.Count > 0)
                {
                    mCurrentStepLog.AppendLine();
                }
            }

            if (oldParameterInfo.Count > 0)
            {
                mCurrentStepLog.AppendLine("\t" + mTranslator.Translate("LOG_PARAMS_DELETED"));
                LogParameterChanges(oldParameterInfo);
            }
        }

        /// <summary>
        /// Reloads the step's prototype from the VI with the engine's always-call-prototype option
        /// turned on, then puts the option back. Failures come back as errorMessage, which is empty
        /// on success, instead of being thrown. With ReportParamChanges set, the parameter list is
        /// snapshotted around the reload and the differences are logged.
        /// </summary>
        private void ReloadPrototype(NationalInstruments.TestStand.Interop.API.Step step, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule lvModule, out string errorMessage)
        {
            // Kept so that the namespace cleared below can be restored if the reload fails.
            string originalNamespace = lvModule.Namespace;
            List<ParameterInfo> parameterInfoOld = null;
            List<ParameterInfo> parameterInfoNew = null;
            // The old snapshot must be taken before LoadPrototype replaces the parameters.
            if (mUpdateConfiguration.ReportParamChanges)
            {
                GetParameterInfo(lvModule, out parameterInfoOld);
            }

            // For some reason, turning on the internal option always call seems to cause errors when TS Default Access Mode is set to Locked
            const NationalInstruments.TestStand.Interop.API.InternalOptions alwaysCallOption = NationalInstruments.TestStand.Interop.API.InternalOptions.InternalOpt_LVAlwaysCallPrototype;
            // The engine-wide setting is saved so that the finally block can restore it for the
            // rest of the engine.
            bool previousSetting = (bool)mEngine.GetInternalOption(alwaysCallOption);
            try
            {
                // Clearing the namespace before the reload lets the prototype load without a
                // namespace; a failed reload restores it in the catch block.
                if (mUpdateConfiguration.IgnoreVINamespace)
                {
                    lvModule.Namespace = String.Empty;
                }

                errorMessage = String.Empty;
                // Turned on only for the duration of the reload and restored in the finally block,
                // whatever the outcome.
                mEngine.SetInternalOption(alwaysCallOption, true);
                // The creation option allows the adapter to show its warning and create dialogs
                // during the reload.
                step.Module.LoadPrototype((int)NationalInstruments.TestStand.Interop.API.PrototypeCreationOptions.PrototypeOpt_OpenWarnAndCreateDialogs);
                if (mUpdateConfiguration.ReportParamChanges)
                {
                    GetParameterInfo(lvModule, out parameterInfoNew);
                    ReportParameterChanges(parameterInfoOld, parameterInfoNew, lvModule.VIType == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWVITypes.LabVIEWVITypes_Express);
                }
            }
            catch (Exception ex)
            {
                // revert to the original namespace
                lvModule.Namespace = originalNamespace;

                // errorMessage is assigned on every path: empty before the reload, the exception
                // text here.
                errorMessage = ex.Message;
            }
            finally
            {
                // Runs after success or failure, so the engine option never stays forced on.
                mEngine.SetInternalOption(alwaysCallOption, previousSetting);
            }
        }

        /// <summary>
        /// NXG version of the reload. It has no namespace handling, otherwise the same option
        /// handling and parameter reporting.
        /// </summary>
        private void ReloadPrototype(NationalInstruments.TestStand.Interop.API.Step step, NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule lvnxgModule, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<LVNXGParameterInfo> parameterInfoOld = null;
            List<LVNXGParameterInfo> parameterInfoNew = null;
            if (mUpdateConfiguration.ReportParamChanges)
            {
                GetParameterInfo(lvnxgModule, out parameterInfoOld);
            }

            // For some reason, turning on the internal option always call seems to cause errors when TS Default Access Mode is set to Locked
            const NationalInstruments.TestStand.Interop.API.InternalOptions alwaysCallOption = NationalInstruments.TestStand.Interop.API.InternalOptions.InternalOpt_LVAlwaysCallPrototype;
            bool previousSetting = (bool)mEngine.GetInternalOption(alwaysCallOption);
            try
            {
                mEngine.SetInternalOption(alwaysCallOption, true);
                step.Module.LoadPrototype((int)NationalInstruments.TestStand.Interop.API.PrototypeCreationOptions.PrototypeOpt_OpenWarnAndCreateDialogs);
                if (mUpdateConfiguration.ReportParamChanges)
                {
                    GetParameterInfo(lvnxgModule, out parameterInfoNew);
                    ReportParameterChanges(parameterInfoOld, parameterInfoNew);
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                mEngine.SetInternalOption(alwaysCallOption, previousSetting);
            }
        }

        /// <summary>
        /// Reads checksums for a VI through hidden LabVIEW automation methods called by reflection.
        /// Both outputs start at -1 and keep that value if a call leaves the by-reference argument
        /// null; any call failure throws to the caller. Call types other than VI and method leave
        /// both at -1. From 19.0 on, new_checksum comes from the newer routine and old_checksum
        /// from the older one; before 19.0, only new_checksum is filled, from the older routine.
        /// </summary>
        private void GetVIChecksum(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes callType, string viPath, bool lvVersionToRunVIIs230OrGreater, out int old_checksum, out int new_checksum)
        {
            new_checksum = -1;
            old_checksum = -1;
            // Compares the installed major.minor; for example, 18.0 is below 19.0 and takes the
            // single-checksum branch.
            bool lvVersionIs19OrGreater = mSimpleLVVersion >= mVersion19_0;
            // we just use the toolkit API as the adapter fails sometimes
            object[] args = { viPath, new_checksum };
            // Marks argument 1 as by-reference so that InvokeMember copies the method's output
            // back into args[1].
            ParameterModifier p = new ParameterModifier(2);
            // Index 0, the VI path, stays an input.
            p[1] = true;
            ParameterModifier[] pmArray = { p };
            // Plain VI calls and class-method calls use different checksum routines; methods use
            // the variants that ignore dynamic dispatch.
            if (callType == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_VI)
            {
                // 'v3' checksum works on lvVersion >= 19, some odd behavior of calling for call types for pre-19 installations
                // means we normally get a mismatch when checking all of the older 'CRCNew' checksums
                if (lvVersionIs19OrGreater)
                {
                    // args[1] is reset before each call so that a null result cannot be taken for
                    // the previous call's value.
                    args[1] = new_checksum;
                    // The value written into args[1] after this call is read as the new checksum.
                    mLVApp.GetType().InvokeMember("_GetVICPTMCRC_v3", BindingFlags.InvokeMethod, null, mLVApp, args, pmArray, null, null);
                    // A null output leaves the -1 default in place.
                    if (args[1] != null)
                    {
                        new_checksum = (int)args[1];
                    }
                    
                    args[1] = old_checksum;
                    mLVApp.GetType().InvokeMember("_GetVICPTMCRCNew", BindingFlags.InvokeMethod, null, mLVApp, args, pmArray, null, null);
                    if (args[1] != null)
                    {
                        old_checksum = (int)args[1];
                    }
                }
                else
                {
                    // Before 19.0, old_checksum stays -1; callers then treat a stored checksum as
                    // unchanged only when it equals the new value.
                    args[1] = new_checksum;
                    mLVApp.GetType().InvokeMember("_GetVICPTMCRCNew", BindingFlags.InvokeMethod, null, mLVApp, args, pmArray, null, null);
                    if (args[1] != null)
                    {
                        new_checksum = (int)args[1];
                    }
                }

            }
            else if (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LabVIEWCallTypes_Method == callType)
            {
                // 'v2' checksum works on lvVersion >= 19, some odd behavior of calling for call types for pre-19 installations
                // means we normally get a mismatch when checking all of the older 'CRCNew' checksums
                if (lvVersionIs19OrGreater)
                {
                    args[1] = new_checksum;
                    mLVApp.GetType().InvokeMember("_GetVICPTMCRCIgnoreDynamicDispatch_v2", BindingFlags.InvokeMethod, null, mLVApp, args, pmArray, null, null);
                    if (args[1] != null)
                    {
                        new_checksum = (int)args[1];
                    }

                    args[1] = old_checksum;
                    mLVApp.GetType().InvokeMember("_GetVICPTMCRCIgnoreDynamicDispatch", BindingFlags.InvokeMethod, null, mLVApp, args, pmArray, null, null);
                    if (args[1] != null)
                    {
                        old_checksum = (int)args[1];
                    }
                }
                else
                {
                    args[1] = new_checksum;
                    mLVApp.GetType().InvokeMember("_GetVICPTMCRCIgnoreDynamicDispatch", BindingFlags.InvokeMethod, null, mLVApp, args, pmArray, null, null);
                    if (args[1] != null)
                    {
                        new_checksum = (int)args[1];
                    }
                }
            }
        }

        /// <summary>
        /// Returns everything before the last ':' of a qualified VI name. For example,
        /// "A.lvlib:B.lvclass:m.vi" gives "A.lvlib:B.lvclass". A name without ':', or an empty
        /// name, gives "".
        /// </summary>
        private string GetVINamespace(string viFullName)
        {
            string viNamespace = "";

            if (!String.IsNullOrEmpty(viFullName))
            {
                int delimiterIndex = viFullName.LastIndexOf(':');
                if (delimiterIndex >= 0)
                {
                    viNamespace = viFullName.Remove(delimiterIndex);
                }
            }
            return viNamespace;
        }

        /// <summary>
        /// Strips the &lt;b&gt;, &lt;/b&gt;, &lt;append&gt; and &lt;err&gt; tags, ignoring case,
        /// before descriptions are compared. For example, "&lt;B&gt;Adds&lt;/b&gt; two" becomes
        /// "Adds two"; other tags are kept.
        /// </summary>
        private string GetVIDescription(string description)
        {
            string viDescription = MiscUtil.StringReplaceIgnoreCase(description, "<b>", "");
            viDescription = MiscUtil.StringReplaceIgnoreCase(viDescription, "</b>", "");
            viDescription = MiscUtil.StringReplaceIgnoreCase(viDescription, "<append>", "");
            viDescription = MiscUtil.StringReplaceIgnoreCase(viDescription, "<err>", "");

            return viDescription;
        }

        /// <summary>
        /// Asks LabVIEW for a packed library's exported qualified names and their paths inside the
        /// library, as two arrays. Any failure, including a cast failure, returns false with both
        /// arrays null.
        /// </summary>
        private bool PackedLibraryGetExportedFileList(string lvlibpPath, out string[] qualifiedNames, out string[] viPaths)
        {
            qualifiedNames = null;
            viPaths = null;

            bool success = true;

            try
            {
                // we just use the toolkit API as the adapter fails sometimes
                object[] args = { lvlibpPath, null, null };
                // Argument 0 is the library path; arguments 1 and 2 are outputs that are written
                // back into args.
                ParameterModifier p = new ParameterModifier(3);
                p[0] = false;       // input
                p[1] = true;        // output
                p[2] = true;        // output
                ParameterModifier[] pmArray = { p };

                Type LabVIEWType = mLVApp.GetType();           // Get .NET type info
                // Invariant culture is passed so that the call does not depend on the current
                // thread culture.
                LabVIEWType.InvokeMember("_PackedLibraryGetExportedFileList", BindingFlags.InvokeMethod, null, mLVApp, args, pmArray, System.Globalization.CultureInfo.InvariantCulture, null);
                
                qualifiedNames = (string[])args[1];
                viPaths        = (string[])args[2];
            }
            catch(Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Searches the exported names for qualifiedName, ignoring case, and returns the path at
        /// the same index in the second array. The first match wins, and a failed query counts as
        /// not found.
        /// </summary>
        private bool FindVIInPackedLibraryExportedList(string lvlibpPath, string qualifiedName, out string viPath)
        {
            viPath = "";
            string[] qualifiedNames, viPaths;
            bool found = PackedLibraryGetExportedFileList(lvlibpPath, out qualifiedNames, out viPaths);

            if (found)
            {
                found = false;
                // The loop relies on the two arrays being parallel, with entry i of each
                // describing the same export.
                for (int idx = 0; idx < qualifiedNames.Length; ++idx)
                {
                    if (qualifiedNames[idx].Equals(qualifiedName, StringComparison.OrdinalIgnoreCase))
                    {
                        viPath = viPaths[idx];
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Opens a VI reference, first in the project's application instance when a project path is
        /// given, then in the main instance. Each failure is logged separately; the method returns
        /// null only when both attempts fail.
        /// </summary>
        private LabVIEW.VirtualInstrument GetVIReference(string viPath, string projectPath)
        {
            LabVIEW.VirtualInstrument viRef = null;
            string errorMessage = null;

            // A null or empty project path skips straight to the main instance.
            if (!String.IsNullOrEmpty(projectPath))
            {
                try
                {
                    LabVIEW.Application applicationInstance = null;

                    bool applicationInstanceFoundForProject = GetApplicationInstanceForProjectPath(projectPath, out applicationInstance);

                    if (applicationInstanceFoundForProject)
                    {
                        // Auto-export is disabled when the VI is opened.
                        viRef = applicationInstance.GetVIReference(viPath, String.Empty, false, (int)LabVIEW.LVVIRefOption.LVVIRefOptionDontAutoExport);
                    }
                }
                catch (Exception)
                {
                    errorMessage = mTranslator.Translate("LOG_UNABLE_TO_GET_VI_REFERENCE_WITH_PROJECT");
                    errorMessage = errorMessage.Replace("%1", viPath);
                    errorMessage = errorMessage.Replace("%2", projectPath);
                    LogMessage(errorMessage + "\n");
                }
            }

            // If we could not get a reference with the project based call then attempt to get the reference without using the project.
            if (null == viRef)
            {
                // This fallback also runs when no application instance was found for the project
                // without an exception being thrown.
                try
                {
                    viRef = mLVApp.GetVIReference(viPath, String.Empty, false, (int)LabVIEW.LVVIRefOption.LVVIRefOptionDontAutoExport);
                }
                catch (Exception)
                {
                    errorMessage = mTranslator.Translate("LOG_UNABLE_TO_GET_VI_REFERENCE_WITHOUT_PROJECT");
                    errorMessage = errorMessage.Replace("%1", viPath);
                    LogMessage(errorMessage + "\n");
                }
            }

            return viRef;
        }

        /// <summary>
        /// Returns the cached application instance for the project path, or opens the project and
        /// caches its instance. A failure is not cached, so a later VI in the same project retries.
        /// </summary>
        private bool GetApplicationInstanceForProjectPath(string projectPath, out LabVIEW.Application applicationInstance)
        {
            bool applicationInstanceFoundForProject = false;
            LabVIEW.Project projectReference = null;
            applicationInstance = null;

            // check the dictionary of previously used applications first
            if (mApplicationReferencesForProjectPaths.ContainsKey(projectPath))
            {
                // A cached entry is never null, because only successful lookups are stored, so a
                // hit returns true directly.
                applicationInstance = mApplicationReferencesForProjectPaths[projectPath];
            }

            // On a cache miss the project is opened or taken from its own cache before its
            // application is read.
            if (null == applicationInstance)
            {
                bool projectReferenceFound = GetProjectReference(projectPath, out projectReference);

                if (projectReferenceFound)
                {
                    applicationInstanceFoundForProject = GetApplicationInstanceForProject(projectReference, out applicationInstance);
                }

                // if we got the value cache it for use by other VIs
                if (applicationInstanceFoundForProject)
                {
                    // Cached only after success.
                    mApplicationReferencesForProjectPaths[projectPath] = applicationInstance;
                }
            }
            else
            {
                applicationInstanceFoundForProject = true;
            }

            return applicationInstanceFoundForProject;
        }

        /// <summary>
        /// Reads the project's Application property by reflection. A failure is logged and returns
        /// false with a null instance.
        /// </summary>
        private bool GetApplicationInstanceForProject(LabVIEW.Project projectReference, out LabVIEW.Application applicationInstance)
        {
            bool success = true;
            applicationInstance = null;

            try
            {
                // we just use the toolkit API as the adapter fails sometimes
                object[] args = new object[0];
                Type classType = projectReference.GetType();           // Get .NET type info
                // A late-bound property get with no arguments.
                object obj = classType.InvokeMember("Application", BindingFlags.GetProperty, null, projectReference, args, null, System.Globalization.CultureInfo.InvariantCulture, null);
                applicationInstance = (LabVIEW.Application)obj;
            }
            catch (Exception)
            {
                string errorMessage = mTranslator.Translate("LOG_UNABLE_TO_GET_APPLICATION_REFERENCE");
                LogMessage(errorMessage + "\n");
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Returns the cached project reference or opens the project through LabVIEW and caches it.
        /// A cached reference counts as success without contacting LabVIEW.
        /// </summary>
        private bool GetProjectReference(string projectPath, out LabVIEW.Project projectReference)
        {
            bool success = true;
            projectReference = null;

            if (mProjectReferencesForProjectPaths.ContainsKey(projectPath))
            {
                projectReference = mProjectReferencesForProjectPaths[projectPath];
            }

            if (null == projectReference)
            {
                try
                {
                    // we just use the toolkit API as the adapter fails sometimes
                    object[] args = { projectPath };
                    ParameterModifier p = new ParameterModifier(1);
                    p[0] = false;       // input
                    ParameterModifier[] pmArray = { p };
                    Type classType = mLVApp.GetType();           // Get .NET type info
                    // OpenProject is called on the main LabVIEW session, so every project opened
                    // here lives in that session.
                    object obj = classType.InvokeMember("OpenProject", BindingFlags.InvokeMethod, null, mLVApp, args, pmArray, System.Globalization.CultureInfo.InvariantCulture, null);
                    projectReference = (LabVIEW.Project)obj;
                    // Cached only when OpenProject and the cast succeed; the catch skips this
                    // line.
                    mProjectReferencesForProjectPaths[projectPath] = projectReference;
                }
                catch (Exception)
                {
                    string errorMessage = mTranslator.Translate("LOG_UNABLE_TO_GET_PROJECT_REFERENCE");
                    errorMessage = errorMessage.Replace("%1", projectPath);
                    LogMessage(errorMessage + "\n");
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Runs the refresh tool VI from the TestStand tools directory on the exported Express VI,
        /// returning its execution state and error cluster. It returns true when the tool reports
        /// no error, and also when the tool VI itself is broken. In that case the state is eBad and
        /// the caller takes the broken-VI branch without reading the null error cluster.
        /// </summary>
        private bool UpdateExpressVI(string viPath, out LabVIEW.ExecStateEnum viExecState, out object[] errorCluster)
        {
            // The tool lives under the TestStand tools directory in Tools\UpdateVIs; its library
            // and VI name are fixed.
            string toolsPath = Path.Combine(mEngine.GetTestStandPath(NationalInstruments.TestStand.Interop.API.TestStandPaths.TestStandPath_ToolsDirWin), "Tools\\UpdateVIs");
            string updateVIPath = Path.Combine(toolsPath, "Refresh Express VI Instance.llb\\TestStand - Refresh Express VI Instance.vi");

            string[] argNames;
            object[] args;
            // The password input is wired only when passwords are configured; the names and values
            // arrays must stay the same length and in the same order.
            if (mUpdateConfiguration.ConfigVIPasswords.Count == 0)
            {
                string[] passwordlessVIArgs = { "Path", "Execution State", "error out"};
                object[] passwordlessArgs = { viPath, null, null };
                argNames = passwordlessVIArgs;
                args = passwordlessArgs;
            }
            else
            {
                string[] passwordedVIArgs = { "Path", "Execution State", "error out", "Configuration VI Passwords" };
                object[] passwordedArgs = { viPath, null, null, mUpdateConfiguration.ConfigVIPasswords.ToArray() };
                argNames = passwordedVIArgs;
                args = passwordedArgs;
            }

            object callArgNames = argNames;
            object callArgs = args;

            // A null project path opens the tool in the main LabVIEW session.
            LabVIEW.VirtualInstrument viRef = GetVIReference(updateVIPath, null);

            // The tool is called only if it opens as not broken.
            if (viRef.ExecState != LabVIEW.ExecStateEnum.eBad)
            {
                // Call2 receives the names and values by reference and returns the outputs in
                // callArgs.
                viRef.Call2(ref callArgNames, ref callArgs, false, true, false, false);

                object[] labResult = callArgs as object[]; 
                // Output 1 comes back as an unsigned integer holding the execution state and is
                // cast to the LabVIEW enum.
                viExecState = (LabVIEW.ExecStateEnum)((uint)labResult[1]);
                errorCluster = labResult[2] as object[];
                    // Element 0 of the error cluster is read as the error status, so a true status
                    // makes the method return false.
                    return (!(bool)errorCluster[0]);
            }
            else
            {
                // A broken tool is reported like a broken VI; no error cluster is produced.
                viExecState = LabVIEW.ExecStateEnum.eBad;
                errorCluster = null;
                return true;
            }
        }


        /// <summary>
        /// Activation context flags for CoCreateInstanceEx, with the standard COM values, combined
        /// bitwise.
        /// </summary>
        [Flags]
        private enum CLSCTX : uint
        {
            CLSCTX_INPROC_SERVER = 0x1,
            CLSCTX_INPROC_HANDLER = 0x2,
            CLSCTX_LOCAL_SERVER = 0x4,
            CLSCTX_INPROC_SERVER16 = 0x8,
            CLSCTX_REMOTE_SERVER = 0x10,
            CLSCTX_INPROC_HANDLER16 = 0x20,
            CLSCTX_RESERVED1 = 0x40,
            CLSCTX_RESERVED2 = 0x80,
            CLSCTX_RESERVED3 = 0x100,
            CLSCTX_RESERVED4 = 0x200,
            CLSCTX_NO_CODE_DOWNLOAD = 0x400,
            CLSCTX_RESERVED5 = 0x800,
            CLSCTX_NO_CUSTOM_MARSHAL = 0x1000,
            CLSCTX_ENABLE_CODE_DOWNLOAD = 0x2000,
            CLSCTX_NO_FAILURE_LOG = 0x4000,
            CLSCTX_DISABLE_AAA = 0x8000,
            CLSCTX_ENABLE_AAA = 0x10000,
            CLSCTX_FROM_DEFAULT_CONTEXT = 0x20000,
            CLSCTX_ACTIVATE_32_BIT_SERVER = 0x40000,
            CLSCTX_ACTIVATE_64_BIT_SERVER = 0x80000,
            CLSCTX_ENABLE_CLOAKING = 0x100000,
            CLSCTX_APPCONTAINER = 0x400000,
            CLSCTX_ACTIVATE_AAA_AS_IU = 0x800000,
            CLSCTX_PS_DLL = 0x80000000,
            CLSCTX_INPROC = (CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER),
            /// <summary>
            /// 0x1 | 0x4 | 0x10 = 0x15: in-process, local or remote server. InitializeLabVIEW
            /// starts from this value and adds a bitness flag.
            /// </summary>
            CLSCTX_SERVER = (CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER),
            CLSCTX_ALL = (CLSCTX_SERVER | CLSCTX_INPROC_HANDLER),
        }

        /// <summary>
        /// Sequential layout so that the array is marshaled as COM's MULTI_QI: an IID pointer in,
        /// an interface pointer out and a per-interface HRESULT out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MULTI_QI
        {
            public IntPtr pIID;
            public IntPtr pItf;
            public int hr;
        }
    }
}

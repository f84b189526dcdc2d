/*
 * Holds the options for one run over TestStand sequence files: where the files come from, which
 * kinds of VI call to process and whether to update their prototypes, password lists, and logging
 * choices. The constructor starts the lists empty, and ValidateConfiguration checks that the
 * chosen source category has the value it needs and that reporting parameter changes has some
 * prototype update to report on.
 */
using System.Collections.Generic;

using NationalInstruments.TestStand.Interop.API;

namespace UpdateVICalls {
    public class UpdateVICallsConfiguration {
        public bool InteractiveProcessing { get; set; }

        public SequenceFileSourceCategories SequenceFileSourceCategory { get; set; }
        public string ActiveSequenceFilePath { get; set; }
        public SequenceContext ActiveSequenceContext { get; set; }
        public string SequenceFileDirectoryPath { get; set; }
        public List<string> SpecifiedSequenceFilePaths { get; set; }
        public WorkspaceFile ActiveWorkspaceFile { get; set; }


        public bool ProcessExpressVI { get; set; }
        public bool UpdateExpressVIPrototype { get; set; }
        public bool ForceUpdateExpressVIPrototype { get; set; }

        public bool ProcessStandardVI { get; set; }
        public bool UpdateStandardVIPrototype { get; set; }
        public bool ForceUpdateStandardVIPrototype { get; set; }

        /// <summary>
        /// This option is only applicable to Standard VIs
        /// which have a namespace qualifier to the VI Path.
        /// i.e. 'MyClass.mclass' %name%.lvclass'
        /// </summary>
        public bool IgnoreVINamespace { get; set; }

        public bool ProcessGVI { get; set; }
        public bool UpdateGVIPrototype { get; set; }
        public bool ForceUpdateGVIPrototype { get; set; }


        public bool IgnoreLockedFiles { get; set; }
        public List<string> ConfigVIPasswords { get; set; }
        public List<string> CachedFilePasswords { get; set; }


        public string LogFilePath { get; set; }
        public bool ReportErrorsOnly { get; set; }
        public bool ReportParamChanges { get; set; }

        /// <summary>
        /// Starts all three lists empty, so a new configuration holds no null lists.
        /// </summary>
        public UpdateVICallsConfiguration() {
            this.SpecifiedSequenceFilePaths = new List<string>();
            this.ConfigVIPasswords = new List<string>();
            this.CachedFilePasswords = new List<string>();
        }

        /// <summary>
        /// valid starts true and each check is ANDed into it, so any single failed check makes the
        /// result false; an unlisted category sets it false outright.
        /// </summary>
        public bool ValidateConfiguration() {
            bool valid = true;

            //Validte Source Files or Directories
            switch (this.SequenceFileSourceCategory) {
                case SequenceFileSourceCategories.ActiveSequenceFile:
                    // The active-file source needs both the context and the path, but only null is
                    // checked, so an empty path still passes.
                    valid &= (this.ActiveSequenceContext != null);
                    valid &= (this.ActiveSequenceFilePath != null);
                    break;
                case SequenceFileSourceCategories.AllSequenceFilesUnderDirectory:
                    valid &= (!string.IsNullOrEmpty(this.SequenceFileDirectoryPath));
                    break;
                case SequenceFileSourceCategories.SpecificSequenceFiles:
                    // A null list or an empty list both fail.
                    valid &= (this.SpecifiedSequenceFilePaths != null)
                        && (this.SpecifiedSequenceFilePaths.Count > 0);
                    break;
                case SequenceFileSourceCategories.AllSequenceFilesInWorkspace:
                    valid &= (this.ActiveWorkspaceFile != null);
                    break;
                default:
                    valid = false;
                    break;
            }

            // Reporting parameter changes needs at least one of the six update or force-update
            // flags; for example, ReportParamChanges with only ProcessStandardVI set returns
            // false, because process flags do not count.
            if (this.ReportParamChanges) {
                valid &= (this.UpdateExpressVIPrototype
                       || this.ForceUpdateExpressVIPrototype
                       || this.UpdateStandardVIPrototype
                       || this.ForceUpdateStandardVIPrototype
                       || this.UpdateGVIPrototype
                       || this.ForceUpdateGVIPrototype);
            }

            return valid;
        }
    }
}

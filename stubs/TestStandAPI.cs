// Stand-in for NI TestStand's engine API (NationalInstruments.TestStand.Interop.API), which no registry serves.
// A plain working engine: settings from one file, string resources from INI files, sequence files as plain XML
// of this stand-in's own design, one generic property tree, locking, the workspace file and plain WinForms prompts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.Interop.API
{
	public enum MsgBoxTypes { MB_TYPE_ICONINFORMATION = 0x40 }
	public enum FindFilePromptOptions { FindFilePrompt_DoNotPrompt = 0 }
	public enum FindFileSearchListOptions { FindFileInvokingObject = 1 }
	public enum InternalOptions { InternalOpt_LVAlwaysCallPrototype = 1 }
	public enum PropertyOptions { PropOption_CopyAllFlags = 0x10, PropOption_DoNotShareProperties = 0x400000 }
	public enum PrototypeCreationOptions { PrototypeOpt_OpenWarnAndCreateDialogs = 0 }
	public enum SequenceFileCloseOptions { SeqFileCloseKeepExecStorage = 1 }
	public enum SequenceFileLoadOptions { SeqFileReadDirectToClipboard = 0x40 }
	public enum TypeConflictHandlerTypes { TypeConflict_AssumePropertyNameIsSame = 3 }
	public enum SequenceFileTypes { SeqFileTypeNormal = 1, SeqFileTypeModel, SeqFileTypeFrontEndCallbacks, SeqFileTypeEngineCallbacks, SeqFileTypeTemplate }
	public enum StepGroups { StepGroup_Setup = 1, StepGroup_Main, StepGroup_Cleanup }
	public enum TestStandPaths { TestStandPath_ToolsDirWin = 8 }
	public enum WorkspaceObjectTypes { WSObjTypeWorkspace, WSObjTypeProject, WSObjTypeFolder, WSObjTypeSequenceFileRef }

	/// <summary>
	/// The stand-in TestStand engine, made from its settings file (key = value lines).
	/// </summary>
	public class Engine : NationalInstruments.TestStand.Engine.IEngine
	{
		internal static Dictionary<string, string> mCurrentSettings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<string, string> mSettings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<string, string> mResources = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<InternalOptions, object> mInternalOptions = new Dictionary<InternalOptions, object>();
		private string mSettingsFolder;
		private LabVIEWAdapter mLabVIEWAdapter;
		private LabVIEWNXGAdapter mLabVIEWNXGAdapter;
		private WorkspaceFile mWorkspaceFile;

		public Engine(string settingsFilePath)
		{
			mSettingsFolder = Path.GetDirectoryName(Path.GetFullPath(settingsFilePath));
			foreach (string line in File.ReadAllLines(settingsFilePath))
			{
				int equals = line.IndexOf('=');
				if (equals > 0 && !line.TrimStart().StartsWith("#"))
				{
					mSettings[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
				}
			}
			mCurrentSettings = mSettings;
			foreach (string folder in Setting("ResourceFolders").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				foreach (string file in Directory.GetFiles(SettingPath(folder), "*.ini"))
				{
					LoadResourceFile(file);
				}
			}
			mLabVIEWAdapter = new LabVIEWAdapter(Setting("LabVIEWServer"), Setting("LabVIEWVersion"), Setting("LabVIEWBitness"));
			mLabVIEWNXGAdapter = new LabVIEWNXGAdapter(Setting("LabVIEWNXGInstalled") == "true", Setting("LabVIEWNXGVersion"));
			if (Setting("WorkspaceFile") != "")
			{
				mWorkspaceFile = new WorkspaceFile(SettingPath(Setting("WorkspaceFile")));
			}
		}

		internal string Setting(string key)
		{
			string value;
			return mSettings.TryGetValue(key, out value) ? value : "";
		}

		private string SettingPath(string path)
		{
			return Path.GetFullPath(Path.Combine(mSettingsFolder, path));
		}

		private void LoadResourceFile(string file)
		{
			string category = "";
			foreach (string rawLine in File.ReadAllLines(file))
			{
				string line = rawLine.Trim();
				int equals = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					category = line.Substring(1, line.Length - 2);
				}
				else if (equals > 0 && !line.StartsWith(";"))
				{
					string text = line.Substring(equals + 1).Trim();
					if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
					{
						text = text.Substring(1, text.Length - 2);
					}
					mResources[category + "|" + line.Substring(0, equals).Trim()] = text;
				}
			}
		}

		public bool Is64Bit => Setting("Is64Bit") == "true";

		public User CurrentUser => Setting("User") == "" ? null : new User(Setting("User"));

		public WorkspaceFile CurrentWorkspaceFile => mWorkspaceFile;

		public string GetResourceString(string category, string symbol, string defaultString, out object found)
		{
			string text;
			found = mResources.TryGetValue(category + "|" + symbol, out text);
			return (bool)found ? text : defaultString;
		}

		public object GetAdapterByKeyName(string adapterKeyName)
		{
			switch (adapterKeyName)
			{
				case "G Flexible VI Adapter":
					return mLabVIEWAdapter;
				case "LabVIEW NXG Adapter":
					return mLabVIEWNXGAdapter;
				default:
					return null;
			}
		}

		public object GetInternalOption(InternalOptions option)
		{
			object value;
			return mInternalOptions.TryGetValue(option, out value) ? value : false;
		}

		public void SetInternalOption(InternalOptions option, object value)
		{
			mInternalOptions[option] = value;
		}

		public string GetTestStandPath(TestStandPaths testStandPath)
		{
			// Ignores the testStandPath argument and returns the ToolsDirectory setting, resolved
			// against the settings folder, for every value. TestStand instead returns the
			// directory that the argument names.
			return SettingPath(Setting("ToolsDirectory"));
		}

		public Step NewStep(string adapterKeyName, string stepTypeName)
		{
			return new Step(this, "", adapterKeyName, stepTypeName, new PropertyObject(""));
		}

		public SequenceFile GetSequenceFileEx(string seqFilePath, int getSeqFileFlags, TypeConflictHandlerTypes typeConflictHandler)
		{
			// Ignores the flags and the type conflict handler, and parses a new SequenceFile
			// object on every call. TestStand keeps loaded sequence files in its cache and returns
			// the cached file for a path that is already loaded.
			return new SequenceFile(this, Path.GetFullPath(seqFilePath));
		}

		public bool ReleaseSequenceFileEx(SequenceFile sequenceFile, int options)
		{
			// Does nothing and always returns true. In TestStand this call releases the reference
			// to the cached sequence file.
			return true;
		}

		public bool FindFile(string fileToFind, out string absolutePath, out bool userCancelled, FindFilePromptOptions promptOption, FindFileSearchListOptions srchListOption, bool isCommand, object currentSequenceFile)
		{
			// The prompt option and isCommand are ignored, so this stub never prompts and never
			// sets userCancelled. It only probes the invoking file's folder and the
			// SearchDirectories setting. TestStand can prompt the user, depending on promptOption,
			// when the file is not found in its search directories.
			userCancelled = false;
			absolutePath = "";
			if (string.IsNullOrEmpty(fileToFind))
			{
				return false;
			}
			string file = fileToFind.Replace('\\', Path.DirectorySeparatorChar);
			var folders = new List<string>();
			SequenceFile sequenceFile = currentSequenceFile as SequenceFile;
			if (sequenceFile != null && !string.IsNullOrEmpty(sequenceFile.Path))
			{
				folders.Add(Path.GetDirectoryName(sequenceFile.Path));
			}
			folders.AddRange(Setting("SearchDirectories").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(SettingPath));
			foreach (string candidate in Path.IsPathRooted(file) ? new[] { file } : folders.Select(folder => Path.Combine(folder, file)))
			{
				if (File.Exists(candidate) || Directory.Exists(candidate))
				{
					absolutePath = Path.GetFullPath(candidate);
					return true;
				}
			}
			return false;
		}

		public int DisplayMessageBox(string title, string message, MsgBoxTypes type)
		{
			// The type argument is ignored: every box gets an OK button and the information icon.
			return (int)MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Folder (flag 0x200), several files (flag 0x800) or one file: plain WinForms dialogs.
		/// </summary>
		public bool DisplayFileDialog(string dlgTitle, string okButtonText, string initialPath, out string[] selectedPaths, out string[] absolutePaths, int openFileDialogFlags, string defaultExtension, int win32Flags, string fileFilter, object fileFilterTemplates, ref object fileFilterTemplateIndex, ref object fileCategory)
		{
			selectedPaths = absolutePaths = new string[0];
			if ((openFileDialogFlags & 0x200) != 0)
			{
				using (var dialog = new FolderBrowserDialog { Description = dlgTitle, SelectedPath = initialPath })
				{
					if (dialog.ShowDialog() != DialogResult.OK)
					{
						return false;
					}
					selectedPaths = absolutePaths = new[] { dialog.SelectedPath };
					return true;
				}
			}
			// okButtonText, win32Flags, fileFilterTemplates, fileFilterTemplateIndex and
			// fileCategory are ignored here. initialPath only reaches the folder dialog, so the
			// file dialog opens wherever WinForms chooses.
			using (var dialog = new OpenFileDialog { Title = dlgTitle, Multiselect = (openFileDialogFlags & 0x800) != 0, DefaultExt = defaultExtension, CheckFileExists = false })
			{
				dialog.Filter = string.IsNullOrEmpty(fileFilter) ? "" : fileFilter.TrimEnd('|');
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
				selectedPaths = absolutePaths = dialog.FileNames;
				return true;
			}
		}

		/// <summary>
		/// Asks for the password of a locked file, unlocks it and returns what was typed in outKeyID.
		/// </summary>
		public bool DisplayLockUnlockDialog(string dlgTitle, string message, PropertyObject lockableObject, int options, ref object outKeyID)
		{
			// The message and options arguments are ignored, and the dialog shows only a password
			// box under a fixed title built from the file name.
			using (var form = new Form { Text = "Unlock " + ((PropertyObjectFile)lockableObject).DisplayName, Width = 360, Height = 130, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen })
			{
				var password = new TextBox { Name = "mPasswordText", Left = 10, Top = 10, Width = 320, UseSystemPasswordChar = true };
				var ok = new Button { Name = "mOKBtn", Text = "OK", Left = 170, Top = 45, DialogResult = DialogResult.OK };
				var cancel = new Button { Name = "mCancelBtn", Text = "Cancel", Left = 255, Top = 45, DialogResult = DialogResult.Cancel };
				form.Controls.AddRange(new Control[] { password, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				if (form.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
				outKeyID = password.Text;
				try
				{
					((PropertyObjectFile)lockableObject).Unlock(password.Text);
				}
				catch (COMException)
				{
				}
				return true;
			}
		}
	}

	public class User
	{
		public User(string loginName)
		{
			LoginName = loginName;
		}

		public string LoginName { get; }
	}

	public class SequenceContext
	{
		public SequenceContext(Engine engine, SequenceFile selectedFile)
		{
			Engine = engine;
			SelectedFile = selectedFile;
		}

		public Engine Engine { get; }

		public SequenceFile SelectedFile { get; }
	}

	/// <summary>
	/// One node of the generic property tree: a leaf holds a value, a container holds sub-properties.
	/// Lookups are dotted and case-insensitive.
	/// </summary>
	public class PropertyObject
	{
		internal string mName;
		internal string mValue;
		internal List<PropertyObject> mChildren = new List<PropertyObject>();

		public PropertyObject(string name, string value = null)
		{
			mName = name;
			mValue = value;
		}

		internal PropertyObject Find(string lookup, bool create = false)
		{
			PropertyObject current = this;
			foreach (string name in lookup.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
			{
				PropertyObject child = current.mChildren.FirstOrDefault(c => string.Equals(c.mName, name, StringComparison.OrdinalIgnoreCase));
				if (child == null)
				{
					if (!create)
					{
						return null;
					}
					child = new PropertyObject(name);
					current.mChildren.Add(child);
				}
				current = child;
			}
			return current;
		}

		internal string GetValString(string lookup)
		{
			return Find(lookup)?.mValue ?? "";
		}

		internal void SetValString(string lookup, string value)
		{
			Find(lookup, true).mValue = value;
		}

		private PropertyObject FindExisting(string lookupString)
		{
			PropertyObject property = Find(lookupString);
			if (property == null)
			{
				throw new COMException("Unknown variable or property name '" + lookupString + "'.", -17306);
			}
			return property;
		}

		public double GetValNumber(string lookupString, int options)
		{
			return double.Parse(FindExisting(lookupString).mValue, System.Globalization.CultureInfo.InvariantCulture);
		}

		public PropertyObject Clone(string lookupString, int options)
		{
			return FromXml(FindExisting(lookupString).ToXml());
		}

		public void SetPropertyObject(string lookupString, int options, PropertyObject newValue)
		{
			int lastDot = lookupString.LastIndexOf('.');
			PropertyObject parent = lastDot < 0 ? this : Find(lookupString.Substring(0, lastDot), true);
			newValue.mName = lookupString.Substring(lastDot + 1);
			int index = parent.mChildren.FindIndex(c => string.Equals(c.mName, newValue.mName, StringComparison.OrdinalIgnoreCase));
			if (index < 0)
			{
				parent.mChildren.Add(newValue);
			}
			else
			{
				parent.mChildren[index] = newValue;
			}
		}

		/// <summary>
		/// Containers are Prop elements named by their Name attribute; leaves are the other attributes.
		/// </summary>
		internal XElement ToXml()
		{
			var element = new XElement("Prop", new XAttribute("Name", mName));
			foreach (PropertyObject child in mChildren)
			{
				if (child.mValue != null)
				{
					element.Add(new XAttribute(child.mName, child.mValue));
				}
				else
				{
					element.Add(child.ToXml());
				}
			}
			return element;
		}

		internal static PropertyObject FromXml(XElement element)
		{
			var property = new PropertyObject((string)element.Attribute("Name") ?? "");
			foreach (XAttribute attribute in element.Attributes().Where(a => a.Name != "Name"))
			{
				property.mChildren.Add(new PropertyObject(attribute.Name.LocalName, attribute.Value));
			}
			foreach (XElement child in element.Elements("Prop"))
			{
				property.mChildren.Add(FromXml(child));
			}
			return property;
		}
	}

	/// <summary>
	/// A sequence file seen as a lockable file.
	/// </summary>
	public class PropertyObjectFile : PropertyObject
	{
		private SequenceFile mSequenceFile;

		internal PropertyObjectFile(SequenceFile sequenceFile) : base(System.IO.Path.GetFileName(sequenceFile.Path))
		{
			mSequenceFile = sequenceFile;
		}

		public string DisplayName => mName;

		public bool Locked => mSequenceFile.mLocked;

		public bool IsDiskFileReadOnly => File.Exists(mSequenceFile.Path) && new FileInfo(mSequenceFile.Path).IsReadOnly;

		public void Unlock(string password)
		{
			if (SequenceFile.Hash(password) != mSequenceFile.mPasswordHash)
			{
				throw new COMException("The password is incorrect.", -17500);
			}
			mSequenceFile.mLocked = false;
		}

		public void IncChangeCount()
		{
			mSequenceFile.mChangeCount++;
		}
	}

	/// <summary>
	/// A sequence file in the stand-in's XML: SequenceFile (Type, PasswordHash) / Sequence (Name) / Step (Name, Group, Adapter, StepType) / Prop.
	/// </summary>
	public class SequenceFile
	{
		internal Engine mEngine;
		internal bool mLocked;
		internal string mPasswordHash;
		internal int mChangeCount;
		private List<Sequence> mSequences = new List<Sequence>();

		internal SequenceFile(Engine engine, string path)
		{
			mEngine = engine;
			Path = path;
			if (!File.Exists(path))
			{
				throw new COMException("The file '" + path + "' does not exist.", -17004);
			}
			XElement root = XDocument.Load(path).Root;
			SequenceFileType = (SequenceFileTypes)Enum.Parse(typeof(SequenceFileTypes), "SeqFileType" + ((string)root.Attribute("Type") ?? "Normal"));
			mPasswordHash = (string)root.Attribute("PasswordHash");
			mLocked = !string.IsNullOrEmpty(mPasswordHash);
			foreach (XElement sequenceElement in root.Elements("Sequence"))
			{
				var sequence = new Sequence(this, (string)sequenceElement.Attribute("Name"));
				foreach (XElement stepElement in sequenceElement.Elements("Step"))
				{
					var properties = new PropertyObject((string)stepElement.Attribute("Name"));
					properties.mChildren.AddRange(stepElement.Elements("Prop").Select(PropertyObject.FromXml));
					var step = new Step(engine, (string)stepElement.Attribute("Name"), (string)stepElement.Attribute("Adapter"), (string)stepElement.Attribute("StepType"), properties);
					StepGroups group = (StepGroups)Enum.Parse(typeof(StepGroups), "StepGroup_" + ((string)stepElement.Attribute("Group") ?? "Main"));
					sequence.InsertStep(step, sequence.GetNumSteps(group), group);
				}
				mSequences.Add(sequence);
			}
		}

		internal static string Hash(string password)
		{
			using (var sha = SHA256.Create())
			{
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? ""))).Replace("-", "");
			}
		}

		public string Path { get; }

		public SequenceFileTypes SequenceFileType { get; }

		public int NumSequences => mSequences.Count;

		public Sequence GetSequence(int index)
		{
			return mSequences[index];
		}

		public PropertyObjectFile AsPropertyObjectFile()
		{
			return new PropertyObjectFile(this);
		}

		public void Save(string pathString)
		{
			var root = new XElement("SequenceFile", new XAttribute("Type", SequenceFileType.ToString().Substring("SeqFileType".Length)));
			if (!string.IsNullOrEmpty(mPasswordHash))
			{
				root.Add(new XAttribute("PasswordHash", mPasswordHash));
			}
			foreach (Sequence sequence in mSequences)
			{
				root.Add(sequence.ToXml());
			}
			new XDocument(root).Save(string.IsNullOrEmpty(pathString) ? Path : pathString);
		}
	}

	public class Sequence
	{
		private Dictionary<StepGroups, List<Step>> mSteps = new Dictionary<StepGroups, List<Step>>
		{
			{ StepGroups.StepGroup_Setup, new List<Step>() }, { StepGroups.StepGroup_Main, new List<Step>() }, { StepGroups.StepGroup_Cleanup, new List<Step>() }
		};

		internal Sequence(SequenceFile sequenceFile, string name)
		{
			SequenceFile = sequenceFile;
			Name = name;
		}

		public string Name { get; }

		public SequenceFile SequenceFile { get; }

		public int GetNumSteps(StepGroups stepGroup)
		{
			return mSteps[stepGroup].Count;
		}

		public Step GetStep(int index, StepGroups stepGroup)
		{
			return mSteps[stepGroup][index];
		}

		public void InsertStep(Step stepToInsert, int index, StepGroups stepGroup)
		{
			mSteps[stepGroup].Insert(index, stepToInsert);
			stepToInsert.Sequence = this;
			stepToInsert.StepGroup = stepGroup;
		}

		public Step RemoveStep(int index, StepGroups stepGroup)
		{
			Step step = mSteps[stepGroup][index];
			mSteps[stepGroup].RemoveAt(index);
			step.Sequence = null;
			return step;
		}

		internal int IndexOf(Step step)
		{
			return mSteps[step.StepGroup].IndexOf(step);
		}

		internal XElement ToXml()
		{
			var element = new XElement("Sequence", new XAttribute("Name", Name));
			foreach (KeyValuePair<StepGroups, List<Step>> group in mSteps)
			{
				foreach (Step step in group.Value)
				{
					element.Add(new XElement("Step", new XAttribute("Name", step.Name), new XAttribute("Group", group.Key.ToString().Substring("StepGroup_".Length)),
						new XAttribute("Adapter", step.AdapterKeyName), new XAttribute("StepType", step.StepType.Name), step.AsPropertyObject().ToXml().Nodes()));
				}
			}
			return element;
		}
	}

	public class StepType
	{
		internal StepType(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class Step
	{
		private PropertyObject mProperties;

		internal Step(Engine engine, string name, string adapterKeyName, string stepTypeName, PropertyObject properties)
		{
			Engine = engine;
			mProperties = properties;
			Name = name;
			AdapterKeyName = adapterKeyName;
			StepType = new StepType(stepTypeName);
		}

		internal Engine Engine { get; }

		public string Name
		{
			get { return mProperties.mName; }
			set { mProperties.mName = value; }
		}

		public string AdapterKeyName { get; }

		public StepType StepType { get; }

		public Sequence Sequence { get; internal set; }

		public StepGroups StepGroup { get; internal set; }

		public int StepIndex => Sequence == null ? -1 : Sequence.IndexOf(this);

		/// <summary>
		/// The module of the step's adapter, on the step's current TS.SData.
		/// </summary>
		public Module Module
		{
			get
			{
				switch (AdapterKeyName)
				{
					case "LabVIEW NXG Adapter":
						return new LabVIEWNXGModule(this);
					case "G Flexible VI Adapter":
						return new LabVIEWModule(this);
					default:
						return new Module(this);
				}
			}
		}

		public PropertyObject AsPropertyObject()
		{
			return mProperties;
		}
	}

	public class Module
	{
		internal Step mStep;

		internal Module(Step step)
		{
			mStep = step;
		}

		internal PropertyObject Data => mStep.AsPropertyObject().Find("TS.SData", true);

		public PropertyObject AsPropertyObject()
		{
			return Data;
		}

		public virtual void LoadPrototype(int options)
		{
			throw new COMException("The adapter of this step has no prototype to load.", -17000);
		}
	}

	/// <summary>
	/// A workspace file in the stand-in's XML: Workspace / Project (Path) / Folder (Name) / SequenceFile (Path, relative to the workspace file).
	/// </summary>
	public class WorkspaceFile
	{
		internal WorkspaceFile(string path)
		{
			RootWorkspaceObject = new WorkspaceObject(Path.GetDirectoryName(path), XDocument.Load(path).Root);
		}

		public WorkspaceObject RootWorkspaceObject { get; }
	}

	public class WorkspaceObject
	{
		private string mFolder;
		private List<WorkspaceObject> mContained;

		internal WorkspaceObject(string folder, XElement element)
		{
			mFolder = folder;
			Path = (string)element.Attribute("Path") ?? "";
			switch (element.Name.LocalName)
			{
				case "SequenceFile":
					ObjectType = WorkspaceObjectTypes.WSObjTypeSequenceFileRef;
					break;
				case "Project":
					ObjectType = WorkspaceObjectTypes.WSObjTypeProject;
					break;
				case "Folder":
					ObjectType = WorkspaceObjectTypes.WSObjTypeFolder;
					break;
				default:
					ObjectType = WorkspaceObjectTypes.WSObjTypeWorkspace;
					break;
			}
			mContained = element.Elements().Select(e => new WorkspaceObject(folder, e)).ToList();
		}

		public WorkspaceObjectTypes ObjectType { get; }

		public string Path { get; }

		public int NumContainedObjects => mContained.Count;

		public WorkspaceObject GetContainedObject(int index)
		{
			return mContained[index];
		}

		public string GetAbsolutePath()
		{
			if (Path == "")
			{
				return "";
			}
			string absolutePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(mFolder, Path.Replace('\\', System.IO.Path.DirectorySeparatorChar)));
			return File.Exists(absolutePath) ? absolutePath : "";
		}
	}
}

// Stand-in for TestStand's adapter API (NationalInstruments.TestStand.Interop.AdapterAPI), which no registry serves.
// The LabVIEW NXG adapter works on stand-in NXG project and G library (.gll) files: plain XML of this stand-in's own,
//   <Project|GLL><GVI QualifiedName Path Version Checksum Description Running><Parameter Name Type Category TypeDisplayString ArrayDimensions>
//   (cluster elements as nested Parameter elements)</GVI></Project|GLL>
// A step keeps its module data in TS.SData: ProjectPath, GLLPath, QualifiedName, ModuleQualifiedName, VICallOptions, Checksum,
// Description, GLLLocation, and Parameters (one container a parameter: Category, Type, TypeDisplayString, ArrayDimensions,
// ValueExpr, UseDefaultValue, Elements).
// The LabVIEW adapter's steps need the LabVIEW development system through Windows COM: their module only reads the step's data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	public enum LabVIEWServerTypes { LabVIEWServerTypes_LabVIEWRunTimeEngine, LabVIEWServerTypes_LabVIEWDevelopment }
	public enum LabVIEWDevelopmentEnvironmentBitnessOptions { LabVIEWDevelopmentEnvironmentBitnessOptions_Default, LabVIEWDevelopmentEnvironmentBitnessOptions_32Bit, LabVIEWDevelopmentEnvironmentBitnessOptions_64Bit }
	public enum LabVIEWCallTypes { LabVIEWCallTypes_VI, LabVIEWCallTypes_Method, LabVIEWCallTypes_PropertyCall }
	public enum LabVIEWVITypes { LabVIEWVITypes_Standard, LabVIEWVITypes_Express }
	public enum ImportVITypes { ImportVITypes_Express, ImportVITypes_Property }
	public enum LabVIEWParameterTypes { LabVIEWParameterType_Number, LabVIEWParameterType_String, LabVIEWParameterType_Boolean, LabVIEWParameterType_Path, LabVIEWParameterType_Cluster, LabVIEWParameterType_Reference, LabVIEWParameterType_Other }
	public enum LabVIEWParameterCategories
	{
		LabVIEWParameter_Input, LabVIEWParameter_Input_With_Locals, LabVIEWParameter_Output, LabVIEWParameter_Output_With_Locals, LabVIEWParameter_Cluster, LabVIEWParameter_Cluster_With_Locals,
		LabVIEWParameter_Array, LabVIEWParameter_Array_With_Locals, LabVIEWParameter_Array_1D, LabVIEWParameter_Array_1D_With_Locals, LabVIEWParameter_Array_2D, LabVIEWParameter_Array_2D_With_Locals,
		LabVIEWParameter_Array_Of_Clusters, LabVIEWParameter_Array_Of_Clusters_With_Locals, LabVIEWParameter_Reference
	}
	public enum LabVIEWNXGParameterTypes { LabVIEWNXGParameterType_Number, LabVIEWNXGParameterType_String, LabVIEWNXGParameterType_Boolean, LabVIEWNXGParameterType_Path, LabVIEWNXGParameterType_Cluster, LabVIEWNXGParameterType_Reference, LabVIEWNXGParameterType_Other }
	public enum LabVIEWNXGParameterCategories
	{
		LabVIEWNXGParameter_Input, LabVIEWNXGParameter_Output, LabVIEWNXGParameter_Cluster, LabVIEWNXGParameter_Array, LabVIEWNXGParameter_Array_With_Locals, LabVIEWNXGParameter_Array_1D,
		LabVIEWNXGParameter_Array_2D, LabVIEWNXGParameter_Array_2D_With_Locals, LabVIEWNXGParameter_Array_Of_Clusters, LabVIEWNXGParameter_Array_Of_Clusters_With_Locals, LabVIEWNXGParameter_Reference
	}

	public class LabVIEWAdapter
	{
		private string mServer;
		private string mVersion;
		private string mBitness;

		internal LabVIEWAdapter(string server, string version, string bitness)
		{
			mServer = server;
			mVersion = version;
			mBitness = bitness;
		}

		public void GetServerInfo(out LabVIEWServerTypes serverType, out string version)
		{
			serverType = mServer == "Development" ? LabVIEWServerTypes.LabVIEWServerTypes_LabVIEWDevelopment : LabVIEWServerTypes.LabVIEWServerTypes_LabVIEWRunTimeEngine;
			version = mVersion;
		}

		public LabVIEWDevelopmentEnvironmentBitnessOptions LabVIEWDevelopmentEnvironmentBitness =>
			mBitness == "32" ? LabVIEWDevelopmentEnvironmentBitnessOptions.LabVIEWDevelopmentEnvironmentBitnessOptions_32Bit :
			mBitness == "64" ? LabVIEWDevelopmentEnvironmentBitnessOptions.LabVIEWDevelopmentEnvironmentBitnessOptions_64Bit : LabVIEWDevelopmentEnvironmentBitnessOptions.LabVIEWDevelopmentEnvironmentBitnessOptions_Default;
	}

	public class LabVIEWNXGAdapter
	{
		private bool mInstalled;

		internal LabVIEWNXGAdapter(bool installed, string version)
		{
			mInstalled = installed;
			CurrentServerVersion = version;
		}

		public string CurrentServerVersion { get; }

		public void Initialize()
		{
			if (!mInstalled)
			{
				throw new COMException("LabVIEW NXG is not installed.", unchecked((int)0x80040154));
			}
		}

		public string GetVIVersion(string filePath, string qualifiedName)
		{
			XElement gvi = FindGVI(filePath, qualifiedName);
			if (gvi == null)
			{
				throw new COMException("The LabVIEW NXG VI '" + qualifiedName + "' was not found in '" + filePath + "'.", -17600);
			}
			return (string)gvi.Attribute("Version") ?? "";
		}

		internal static XElement FindGVI(string filePath, string qualifiedName)
		{
			if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
			{
				return null;
			}
			return XDocument.Load(filePath).Root.Elements("GVI").FirstOrDefault(g => (string)g.Attribute("QualifiedName") == qualifiedName);
		}
	}

	public class LabVIEWNXGModule : Module
	{
		internal LabVIEWNXGModule(Step step) : base(step)
		{
		}

		public string ProjectPath => Data.GetValString("ProjectPath");

		public string GLLPath => Data.GetValString("GLLPath");

		public string QualifiedName => Data.GetValString("QualifiedName");

		public string ModuleQualifiedName => Data.GetValString("ModuleQualifiedName");

		public int VICallOptions => (int)Data.GetValNumber("VICallOptions", 0);

		public LabVIEWNXGParameters Parameters
		{
			get
			{
				string gll;
				return new LabVIEWNXGParameters(Data.Find("Parameters") ?? new PropertyObject("Parameters"), FindGVIInGLL(out gll));
			}
		}

		private string FindFile(string file)
		{
			string absolutePath;
			bool cancelled;
			mStep.Engine.FindFile(file, out absolutePath, out cancelled, FindFilePromptOptions.FindFilePrompt_DoNotPrompt, FindFileSearchListOptions.FindFileInvokingObject, false, mStep.Sequence?.SequenceFile);
			return absolutePath;
		}

		/// <summary>
		/// The step's GVI in its G library, and where that library was found ("" when not found).
		/// </summary>
		private XElement FindGVIInGLL(out string gll)
		{
			gll = FindFile(GLLPath);
			return LabVIEWNXGAdapter.FindGVI(gll, QualifiedName);
		}

		public void GetVIAbsolutePath(out string absolutePath)
		{
			string project = FindFile(ProjectPath);
			XElement gvi = LabVIEWNXGAdapter.FindGVI(project, ModuleQualifiedName);
			absolutePath = gvi == null ? "" : Path.Combine(Path.GetDirectoryName(project), (string)gvi.Attribute("Path") ?? ModuleQualifiedName);
		}

		/// <summary>
		/// Flags: 1 description changed, 2 prototype checksum changed, 4 GVI running, 8 GLL moved since the step last found it, 16 GVI found in the GLL.
		/// </summary>
		public bool HavePropertiesChanged(out int flags, int options)
		{
			flags = 0;
			string gll;
			XElement gvi = FindGVIInGLL(out gll);
			if (gvi != null)
			{
				flags |= 16;
				flags |= (string)gvi.Attribute("Description") != Data.GetValString("Description") ? 1 : 0;
				flags |= (string)gvi.Attribute("Checksum") != Data.GetValString("Checksum") ? 2 : 0;
				flags |= (string)gvi.Attribute("Running") == "true" ? 4 : 0;
			}
			string lastLocation = Data.GetValString("GLLLocation");
			if (gll != "" && lastLocation != "" && Path.GetFullPath(lastLocation) != gll)
			{
				flags |= 8;
			}
			return true;
		}

		/// <summary>
		/// Re-reads the GVI's prototype from the GLL into the step, keeping the values of the parameters that still match.
		/// </summary>
		public override void LoadPrototype(int options)
		{
			string gll;
			XElement gvi = FindGVIInGLL(out gll);
			if (gvi == null)
			{
				throw new COMException("Could not read the LabVIEW NXG VI '" + QualifiedName + "' from the G library '" + GLLPath + "'.", -17600);
			}
			PropertyObject data = Data;
			data.SetValString("Checksum", (string)gvi.Attribute("Checksum") ?? "");
			data.SetValString("Description", (string)gvi.Attribute("Description") ?? "");
			data.SetValString("GLLLocation", gll);
			PropertyObject oldParameters = data.Find("Parameters") ?? new PropertyObject("Parameters");
			var newParameters = new PropertyObject("Parameters");
			foreach (XElement parameter in gvi.Elements("Parameter"))
			{
				PropertyObject loaded = LoadParameter(parameter);
				PropertyObject old = oldParameters.Find(loaded.mName);
				if (old != null && LabVIEWNXGParameter.Matches(old, parameter))
				{
					loaded.SetValString("ValueExpr", old.GetValString("ValueExpr"));
					loaded.SetValString("UseDefaultValue", old.GetValString("UseDefaultValue"));
				}
				newParameters.mChildren.Add(loaded);
			}
			data.SetPropertyObject("Parameters", 0, newParameters);
		}

		private static PropertyObject LoadParameter(XElement parameter)
		{
			var property = new PropertyObject((string)parameter.Attribute("Name"));
			foreach (string name in new[] { "Category", "Type", "TypeDisplayString", "ArrayDimensions" })
			{
				property.SetValString(name, (string)parameter.Attribute(name) ?? "");
			}
			property.SetValString("ValueExpr", "");
			property.SetValString("UseDefaultValue", "true");
			PropertyObject elements = property.Find("Elements", true);
			foreach (XElement element in parameter.Elements("Parameter"))
			{
				elements.mChildren.Add(LoadParameter(element));
			}
			return property;
		}
	}

	public class LabVIEWNXGParameters
	{
		private List<LabVIEWNXGParameter> mParameters;

		internal LabVIEWNXGParameters(PropertyObject parameters, XElement gviDefinition)
		{
			mParameters = parameters.mChildren.Where(p => p.mValue == null)
				.Select(p => new LabVIEWNXGParameter(p, gviDefinition?.Elements("Parameter").FirstOrDefault(d => (string)d.Attribute("Name") == p.mName))).ToList();
		}

		public int Count => mParameters.Count;

		public LabVIEWNXGParameter this[int index] => mParameters[index];
	}

	public class LabVIEWNXGParameter
	{
		private PropertyObject mData;
		private XElement mDefinition;

		internal LabVIEWNXGParameter(PropertyObject data, XElement definition)
		{
			mData = data;
			mDefinition = definition;
		}

		public string ParameterName => mData.mName;

		public string TypeDisplayString => mData.GetValString("TypeDisplayString");

		public string ValueExpr => mData.GetValString("ValueExpr");

		public bool UseDefaultValue => mData.GetValString("UseDefaultValue") == "true";

		public int ArrayDimensions => mData.GetValString("ArrayDimensions") == "" ? 0 : int.Parse(mData.GetValString("ArrayDimensions"));

		public LabVIEWNXGParameterCategories Category => (LabVIEWNXGParameterCategories)Enum.Parse(typeof(LabVIEWNXGParameterCategories), "LabVIEWNXGParameter_" + mData.GetValString("Category"));

		public LabVIEWNXGParameterTypes Type => (LabVIEWNXGParameterTypes)Enum.Parse(typeof(LabVIEWNXGParameterTypes), "LabVIEWNXGParameterType_" + mData.GetValString("Type"));

		public LabVIEWNXGParameters Elements => new LabVIEWNXGParameters(mData.Find("Elements") ?? new PropertyObject("Elements"), mDefinition);

		/// <summary>
		/// True when the step's stored cluster elements no longer match the elements of the GVI's parameter.
		/// </summary>
		public bool IsClusterMappingInvalid(out string message)
		{
			message = "";
			bool cluster = Category == LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Cluster || Category == LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Array_Of_Clusters;
			if (!cluster || mDefinition == null || Matches(mData, mDefinition))
			{
				return false;
			}
			message = "The cluster elements of '" + ParameterName + "' no longer match the elements of the LabVIEW NXG VI's parameter.";
			return true;
		}

		internal static bool Matches(PropertyObject data, XElement definition)
		{
			List<PropertyObject> elements = data.Find("Elements")?.mChildren ?? new List<PropertyObject>();
			List<XElement> definedElements = definition.Elements("Parameter").ToList();
			return data.GetValString("Category") == ((string)definition.Attribute("Category") ?? "")
				&& data.GetValString("Type") == ((string)definition.Attribute("Type") ?? "")
				&& elements.Count == definedElements.Count
				&& elements.Zip(definedElements, (e, d) => e.mName == (string)d.Attribute("Name") && Matches(e, d)).All(m => m);
		}
	}

	/// <summary>
	/// The LabVIEW adapter's module: its members are reached only with the LabVIEW development system (Windows COM),
	/// so they only read the step's data, and what needs LabVIEW throws.
	/// </summary>
	public class LabVIEWModule : Module
	{
		internal LabVIEWModule(Step step) : base(step)
		{
		}

		public Module AsModule()
		{
			return this;
		}

		public string ExpressVIName => Data.GetValString("ExpressVIName");

		public string ClassPath => Data.GetValString("ClassPath");

		public string CallName => Data.GetValString("CallName");

		public string ProjectPath => Data.GetValString("ProjectPath");

		public string VIDescription => Data.GetValString("VIDescription");

		public string NodeLibraryName => Data.GetValString("NodeLibraryName");

		public string NodeLibraryGenericTypeName => Data.GetValString("NodeLibraryGenericTypeName");

		public string NodeClassDataName => Data.GetValString("NodeClassDataName");

		public string LabVIEWVersionThatWillBeUsedToRunVI => Data.GetValString("LabVIEWVersion");

		public bool ConfiguredWithOldChecksum => Data.GetValString("ConfiguredWithOldChecksum") == "true";

		public bool VIAttached => Data.GetValString("VIAttached") == "true";

		public string VIPath
		{
			get { return Data.GetValString("VIPath"); }
			set { Data.SetValString("VIPath", value); }
		}

		public string Namespace
		{
			get { return Data.GetValString("Namespace"); }
			set { Data.SetValString("Namespace", value); }
		}

		public LabVIEWCallTypes CallType => (LabVIEWCallTypes)Enum.Parse(typeof(LabVIEWCallTypes), "LabVIEWCallTypes_" + (Data.GetValString("CallType") == "" ? "VI" : Data.GetValString("CallType")));

		public LabVIEWVITypes VIType => Data.GetValString("VIType") == "Express" ? LabVIEWVITypes.LabVIEWVITypes_Express : LabVIEWVITypes.LabVIEWVITypes_Standard;

		/// <summary>
		/// Always a new empty list in this stub, while TestStand's LabVIEW module lists the
		/// parameters of the step's VI.
		/// </summary>
		public LabVIEWParameters Parameters => new LabVIEWParameters();

		public void GetVIAbsolutePath(out string absolutePath)
		{
			// Always throws in this stub, while TestStand's LabVIEW module gives the absolute path
			// of the step's VI here.
			throw new NotSupportedException("Needs the LabVIEW development system.");
		}

		public void GetClassAbsolutePath(out string absolutePath)
		{
			throw new NotSupportedException("Needs the LabVIEW development system.");
		}

		public void ExportVI(ref string path, int options)
		{
			throw new NotSupportedException("Needs the LabVIEW development system.");
		}

		public void ImportVI(string path, ImportVITypes type, int options)
		{
			throw new NotSupportedException("Needs the LabVIEW development system.");
		}
	}

	/// <summary>
	/// A LabVIEW parameter list; only the development system fills it.
	/// </summary>
	public abstract class LabVIEWList<T> : IEnumerable
	{
		private List<T> mItems = new List<T>();

		public int Count => mItems.Count;

		public T this[int index] => mItems[index];

		public IEnumerator GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}

	public class LabVIEWParameters : LabVIEWList<LabVIEWParameter>
	{
	}

	public class LabVIEWParameterElements : LabVIEWList<LabVIEWParameterElement>
	{
	}

	/// <summary>
	/// What a LabVIEW parameter and a cluster element of one have in common; only the development system fills them.
	/// </summary>
	public abstract class LabVIEWParameterData
	{
		public string TypeDisplayString { get; }
		public string ValueExpr { get; }
		public bool UseDefaultValue { get; }
		public int ArrayDimensions { get; }
		public LabVIEWParameterTypes Type { get; }
		public LabVIEWParameterCategories Category { get; }
		public LabVIEWParameterElements Elements { get; } = new LabVIEWParameterElements();

		public bool IsClusterMappingInvalid(out string message)
		{
			// Always throws in this stub, while TestStand checks the step's cluster elements
			// against the VI and gives the message.
			throw new NotSupportedException("Needs the LabVIEW development system.");
		}
	}

	public class LabVIEWParameterElement : LabVIEWParameterData
	{
		public string ElementCaption { get; }
	}

	public class LabVIEWParameter : LabVIEWParameterData
	{
		public string ParameterCaption { get; }
	}
}

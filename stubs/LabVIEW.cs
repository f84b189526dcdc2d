// Declarations of LabVIEW's ActiveX server (LabVIEW), reached only through Windows COM (CoCreateInstanceEx from ole32.dll and
// Marshal.GetTypedObjectForIUnknown): Mono on Linux cannot hand a managed object through that path, so these are declarations only.
using System.Runtime.InteropServices;

namespace LabVIEW
{
	public enum ExecStateEnum { eBad = 0, eIdle = 1, eRunTopLevel = 2, eRunning = 3 }

	public enum LVVIRefOption { LVVIRefOptionDontAutoExport = 0x2000 }

	public interface VirtualInstrument
	{
		ExecStateEnum ExecState { get; }
		string Name { get; }
		string Description { get; }
		void Call2(ref object paramNames, ref object paramVals, bool openFP, bool closeFPAfterCall, bool suspendOnCall, bool bringAppToFront);
	}

	public interface Project
	{
	}

	public interface Application
	{
		VirtualInstrument GetVIReference(string viPath, string password, bool resvForCall, int options);
	}

	[Guid("6B0C1F0E-5E33-4E7B-9B4E-2C5A0D3B7A11")]
	public abstract class ApplicationClass : Application
	{
		public abstract string Version { get; }
		public abstract string GetVIVersion(string viPath, out int priority);
		public abstract VirtualInstrument GetVIReference(string viPath, string password, bool resvForCall, int options);
	}
}

// The host example: does TestStand's part of starting the Update VI Calls tool, on the stand-in engine.
// Usage: UpdateVICallsHost.exe [active.seq]; the settings file is $UPDATEVICALLS_SETTINGS, else example/settings.cfg.
using System;
using NationalInstruments.TestStand.Interop.API;

namespace UpdateVICallsHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			var engine = new Engine(Environment.GetEnvironmentVariable("UPDATEVICALLS_SETTINGS") ?? "example/settings.cfg");
			SequenceFile selectedFile = args.Length > 0 ? engine.GetSequenceFileEx(args[0], 0, TypeConflictHandlerTypes.TypeConflict_AssumePropertyNameIsSame) : null;
			bool returned = UpdateVICalls.SelectFilesToUpdates.SelectFilesToUpdate(new SequenceContext(engine, selectedFile));
			Console.WriteLine("SelectFilesToUpdate returned " + returned);
			return 0;
		}
	}
}

using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;

namespace UpdateVICalls
{
	/// <summary>
	/// This class creates a UI for the user to choose the files to update.
	/// </summary>
	public class SelectFilesToUpdates
	{
		/// <summary>
		/// Prompts the user to select the files to update and returns true if the user clicked OK, or false if the user clicked Cancel or any other action.
		/// </summary>
		public static bool SelectFilesToUpdate(NationalInstruments.TestStand.Interop.API.SequenceContext sequenceContext)
		{
			bool retVal = false;

			try
			{
				using (var dlg = new UpdateVICallsDlg(sequenceContext))
				{
					try
					{
						using (new MakeModal(sequenceContext.Engine))
						{
							UIStyler.ApplyStyle(dlg);
							retVal = (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK);
						}
					}
					finally
					{
						// On any non-OK outcome, including an exception from the dialog, a
						// non-empty step log is appended, not overwritten, to the log file.
						if (!retVal && !string.IsNullOrEmpty(dlg.CurrentStepLog))
						{
							var fs = new System.IO.StreamWriter(dlg.LogFilePath, true);
							fs.Write(dlg.CurrentStepLog);
							fs.Close();
						}
					}
				}
			}
			catch (COMException e)
			{
				// Only this COM error code is swallowed, returning false; others propagate.
				if (e.ErrorCode != 0x080401F7)
					throw;
			}

			return retVal;
		}
	}
}

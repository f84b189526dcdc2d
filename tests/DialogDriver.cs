using System;
using System.Linq;
using System.Windows.Forms;

namespace UpdateVICalls.Tests
{
	/// <summary>
	/// Drives modal dialogs the way a user would: a timer on the UI thread runs each step in turn until it returns true.
	/// Clicks are posted, so that a step never waits for the dialog it opens.
	/// </summary>
	internal static class DialogDriver
	{
		public static T Run<T>(Func<T> showModal, params Func<bool>[] steps)
		{
			int index = 0;
			Exception failure = null;
			// The deadline covers the whole run, not each step, so all steps together must finish
			// within 60 seconds.
			DateTime deadline = DateTime.Now.AddSeconds(60);
			var timer = new Timer { Interval = 50 };
			timer.Tick += (sender, e) =>
			{
				// The timer stays stopped while a step runs, so a slow step or one that pumps
				// messages cannot start the next tick. It restarts only while steps remain.
				timer.Stop();
				try
				{
					if (steps[index]())
					{
						index++;
					}
					else if (DateTime.Now > deadline)
					{
						throw new TimeoutException("Step " + index + " did not happen.");
					}
				}
				catch (Exception ex)
				{
					failure = ex;
					// On failure, every step is marked done and every open form is closed, so
					// showModal returns and the failure is rethrown instead of the test hanging.
					index = steps.Length;
					Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Close());
				}
				if (index < steps.Length)
				{
					timer.Start();
				}
			};
			timer.Start();
			T result = showModal();
			timer.Dispose();
			if (failure != null)
			{
				throw new Exception("A dialog step failed.", failure);
			}
			// A dialog that closed by itself before the last step ran fails the run.
			Require(index == steps.Length, "The dialog closed before step " + index + ".");
			return result;
		}

		public static T Form<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().FirstOrDefault();
		}

		public static T Shown<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible);
		}

		public static T Control<T>(Control parent, string name) where T : Control
		{
			// Searches the whole control tree. Single throws when the name matches no control or
			// more than one.
			return (T)parent.Controls.Find(name, true).Single();
		}

		public static bool Click(Control parent, string name)
		{
			Button button = Control<Button>(parent, name);
			// The click runs after this tick returns. A click that opens a modal dialog would
			// otherwise block the step until that dialog closed.
			button.BeginInvoke(new Action(button.PerformClick));
			return true;
		}

		public static void Require(bool condition, string message)
		{
			if (!condition)
			{
				throw new Exception(message);
			}
		}
	}
}

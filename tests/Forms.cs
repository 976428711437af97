using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Core.Tests
{
	/// <summary>
	/// Shows controls and closes the modal dialogs that the library opens, which would otherwise
	/// wait for ever under Xvfb.
	/// </summary>
	public static class Forms
	{
		public static Form Show(Control control)
		{
			Form form = new Form();
			control.Dock = DockStyle.Fill;
			form.Controls.Add(control);
			form.Show();
			Pump();
			return form;
		}

		public static void Pump()
		{
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Runs the action and closes each modal dialog it shows, after handing it to beforeClose;
		/// returns those dialogs.
		/// </summary>
		public static List<Form> CloseDialogs(Action action, Action<Form> beforeClose = null)
		{
			List<Form> closed = new List<Form>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in new List<Form>(OpenForms()))
				{
					if (form.Modal)
					{
						closed.Add(form);
						if (beforeClose != null)
							beforeClose(form);
						form.Close();
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
			return closed;
		}

		private static IEnumerable<Form> OpenForms()
		{
			foreach (Form form in Application.OpenForms)
				yield return form;
		}
	}
}

using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The program's state (Global) is one per process, as it is when the program runs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServiceConfig.Tests
{
	/// <summary>
	/// Shows a view in a window, as the main window does, and reaches its controls and handlers.
	/// </summary>
	public static class ViewTestHelpers
	{
		public static Form Host(Control view)
		{
			Form form = new Form();
			form.ClientSize = new System.Drawing.Size(1300, 800);
			view.Dock = DockStyle.Fill;
			form.Controls.Add(view);
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// Runs the action, closing each message box it shows as a user pressing OK would, and
		/// returns the boxes' texts.
		/// </summary>
		public static string ClosingMessageBoxes(Action action)
		{
			return ChoosingFile(null, action);
		}

		/// <summary>
		/// Runs the action, answering its file dialog with the path as a user typing it and
		/// pressing Open does, and closing each message box as OK does.
		/// </summary>
		public static string ChoosingFile(string path, Action action)
		{
			string shown = "";
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += (s, e) =>
				{
					foreach (Form form in Application.OpenForms)
					{
						if (form.Modal && path != null && form.ActiveControl is ComboBox name)
						{
							name.Text = path;
							((Button)form.AcceptButton).PerformClick();
							break;
						}
						if (form.Modal)
						{
							// Mono's message box keeps its text in this field.
							shown += form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form);
							form.Close();
							break;
						}
					}
				};
				timer.Start();
				action();
			}
			return shown;
		}

		public static void ClickTool(ServiceConfig.View.NamedDataGridView table, string button)
		{
			((Button)table.Controls.Find(button, true)[0]).PerformClick();
			Application.DoEvents();
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
		}
	}
}

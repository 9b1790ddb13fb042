using System;
using System.Windows.Forms;

namespace Galrora.LfsSetupMerge
{
	public static class Program
	{
		#region Fields

		/// <summary>
		/// Caption for errors reported without one of their own; the same as the main window's title.
		/// </summary>
		private const string Title = "LFS Setup Merge Tool";

		#endregion

		#region Methods

		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}

		public static void DisplayInformation(string message, string caption, MessageBoxIcon icon)
		{
			MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
		}

		public static void ReportError(Exception ex)
		{
			Program.ReportError(ex, Program.Title);
		}

		public static void ReportError(Exception ex, string caption)
		{
			Program.DisplayInformation(ex.Message, caption, MessageBoxIcon.Error);
		}

		#endregion
	}
}

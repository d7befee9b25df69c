using System;
using System.Threading;
using System.Windows.Forms;

namespace IxdaLio.Editor
{
	/// <summary>
	///		The editor program: opens the main window on a new document.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			// A mistake the parts report by an exception (a file that is no drawing, no library to
			// export) is shown, and the editor goes on with its drawing.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
			{
				MessageBox.Show(e.Exception.Message, "IxdaLio Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
			};
			MainForm form = new MainForm();
			if (args.Length > 0)
				OpenDocument(form, args[0]);
			Application.Run(form);
		}

		/// <summary>
		///		Opens the drawing named on the command line; one that cannot be opened is shown as the
		///		handler above shows it (as File > Open does), and the editor goes on with its new drawing.
		/// </summary>
		public static void OpenDocument(MainForm form, string fileName)
		{
			try
			{
				form.OpenDocument(fileName);
			}
			catch (Exception e)
			{
				Application.OnThreadException(e);
			}
		}
	}
}

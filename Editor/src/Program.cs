using System;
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
			MainForm form = new MainForm();
			if (args.Length > 0)
				form.OpenDocument(args[0]);
			Application.Run(form);
		}
	}
}

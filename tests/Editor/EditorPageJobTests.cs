using System;
using System.IO;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.Editor;
using Xunit;

namespace ScientificComputing.Tests.Editor
{
	/// <summary>The editor's page jobs, run on the shown main window as the program joins it.</summary>
	public class EditorPageJobTests
	{
		private static MainForm OpenEditor()
		{
			string folder = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			MainForm form = new MainForm(Path.Combine(folder, "Library.library"));
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>Fires Edit.AddPage and accepts its page setup dialog.</summary>
		private static void AddPage(MainForm form)
		{
			using (new ModalCloser(open =>
			{
				if (open.GetType().Name != "PageSetupDialog")
					return false;
				open.DialogResult = DialogResult.OK;
				return true;
			}))
			{
				form.FireCommand("Edit.AddPage");
			}
		}

		/// <summary>Lets the window paint; an exception thrown while painting fails the test.</summary>
		private static void Paint()
		{
			Exception thrown = null;
			System.Threading.ThreadExceptionEventHandler handler = delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { thrown = e.Exception; };
			Application.ThreadException += handler;
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Application.ThreadException -= handler;
			Assert.Null(thrown);
		}

		[Fact]
		public void AddsCopiesPastesAndDeletesPages()
		{
			MainForm form = OpenEditor();
			try
			{
				Document document = form.Host.Document;
				AddPage(form);
				Paint();
				Assert.Equal(2, document.Pages.Count);

				// With no element selected the Edit commands work on the active page.
				form.FireCommand("Edit.Copy");
				form.FireCommand("Edit.Paste");
				Paint();
				Assert.Equal(3, document.Pages.Count);
				form.FireCommand("Edit.Delete");
				Paint();
				Assert.Equal(2, document.Pages.Count);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void StartsANewDocumentAndOpensOneWhileShown()
		{
			string file = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N") + ".diagram");
			MainForm form = OpenEditor();
			try
			{
				AddPage(form);
				form.SaveDocument(file);
				form.FireCommand("File.New");
				Paint();
				Assert.Equal(1, form.Host.Document.Pages.Count);

				form.OpenDocument(file);
				Paint();
				Assert.Equal(2, form.Host.Document.Pages.Count);
			}
			finally
			{
				form.Close();
			}
		}
	}
}

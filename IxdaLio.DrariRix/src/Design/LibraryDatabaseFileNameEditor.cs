using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Library file name editor offers show filter 'Library files (*.library)|*.library|All files (*.*)|*.*'
	/// </summary>
	public class LibraryDatabaseFileNameEditor : FileNameEditor
	{
		/// <summary>
		/// Handles the initialization of the dialog object.
		/// </summary>
		/// <param name="openFileDialog">The open file dialog to initialize</param>
		protected override void InitializeDialog(OpenFileDialog openFileDialog) 
		{
			// Set base behavior
			base.InitializeDialog (openFileDialog);	

			// Handle filtering
			openFileDialog.Filter	= "Library Files (*.library)|*.library|All Files (*.*)|*.*";
			// The filter holds description|pattern pairs, and the first pair, library files, is
			// the default choice in the dialog.
			openFileDialog.Title	= "Open library file";
		}
	}
}

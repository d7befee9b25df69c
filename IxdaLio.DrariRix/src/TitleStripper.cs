using System.Windows.Forms;

namespace IxdaLio.Utility
{
	/// <summary>
	/// Gives the caption for message boxes from the title of the application window: the title
	/// without the document part that follows " - ".
	/// </summary>
	public sealed class TitleStripper
	{
		private TitleStripper()
		{
		}

		/// <summary>
		/// The text of the control before the first " - "; the whole text when it holds none, and
		/// an empty string for no control.
		/// </summary>
		public static string GetStrippedTitle(Control topLevelControl)
		{
			if (topLevelControl == null || topLevelControl.Text == null)
				return string.Empty;
			string title = topLevelControl.Text;
			int index = title.IndexOf(" - ");
			if (index >= 0)
				title = title.Substring(0, index);
			return title;
		}
	}
}

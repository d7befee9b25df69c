/*
 * Orders ToolStrip objects by their Left position, with null placed before any strip and the same
 * reference treated as equal.
 */
using System.Collections;
using System.Windows.Forms;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	#region Using

	using System.Collections;
	using System.Windows.Forms;

	#endregion // Using

	#region StripComparer

	/// <summary>
	/// Strip Comparer class.
	/// </summary>
	internal class StripComparer : IComparer
	{
		/// <summary>
		/// Compares the two values.
		/// </summary>
		public int Compare(object x, object y)
		{
			if (x == y)
			{
				return 0;
			}
			else
			if (x == null)
			{
				return -1;
			}
			else
			if (y == null)
			{
				return 1;
			}

			// Both arguments must be ToolStrip instances, because the Left values below are read
			// from these casts.
			ToolStrip leftStrip = x as ToolStrip;
			ToolStrip rightStrip = y as ToolStrip;

			int left = leftStrip.Left;
			int right = rightStrip.Left;
			// For example, Left values 40 and 10 give 30, so the strip at 10 sorts first.
			return (left - right);
		}
	}

	#endregion // StripComparer
}

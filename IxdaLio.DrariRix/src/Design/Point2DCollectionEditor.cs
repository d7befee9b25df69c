using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Collection editor of a list of Point2D values. The edited list keeps at least the minimum
	/// number of points that GetMinNumberOfPointsForEditedValue gives for it.
	/// </summary>
	public class Point2DCollectionEditor : CollectionEditor
	{
		public Point2DCollectionEditor(Type type) : base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(Point2D);
		}

		protected override object CreateInstance(Type itemType)
		{
			return new Point2D();
		}

		/// <summary>
		/// The fewest points the edited list may keep; none for a plain list.
		/// </summary>
		protected virtual int GetMinNumberOfPointsForEditedValue(object editValue)
		{
			return 0;
		}

		protected override object SetItems(object editValue, object[] value)
		{
			int minimum = GetMinNumberOfPointsForEditedValue(editValue);
			if (value != null && value.Length < minimum)
				throw new ArgumentException(string.Format("At least {0} points are needed", minimum));
			return base.SetItems(editValue, value);
		}

		/// <summary>
		/// Adds the buttons among the controls, and among their child controls, to the list.
		/// </summary>
		protected static void CollectButtons(Control.ControlCollection controls, ref ArrayList buttons)
		{
			foreach (Control control in controls)
			{
				if (control is Button)
					buttons.Add(control);
				CollectButtons(control.Controls, ref buttons);
			}
		}
	}
}

/*
 * Presents the item at one index of an IList as a grid row named "[index]" of type Point2D,
 * reading and writing straight through to the list. Writing replaces the list element and raises
 * the value changed event. The row is read-only exactly when the list is.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// One point of a point list, shown as the row "[index]".
	/// </summary>
	public class Point2DCollectionPropertyDescriptor : PropertyDescriptor
	{
		private IList list;
		private int index;

		public Point2DCollectionPropertyDescriptor(IList list, int index) : base(string.Format("[{0}]", index), null)
		{
			this.list = list;
			this.index = index;
		}

		public override Type ComponentType
		{
			get { return list.GetType(); }
		}

		public override bool IsReadOnly
		{
			get { return list.IsReadOnly; }
		}

		public override Type PropertyType
		{
			get { return typeof(Point2D); }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return list[index];
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			// The component argument is ignored, and the list given to the constructor is the one
			// changed.
			list[index] = value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}

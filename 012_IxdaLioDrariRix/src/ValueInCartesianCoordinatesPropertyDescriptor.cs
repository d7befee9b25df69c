using System;
using System.ComponentModel;

using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Shows a point property in the Cartesian coordinates of its container: the value is
	/// converted from container coordinates when read and back when set. Values of other types
	/// pass through unchanged.
	/// </summary>
	public class ValueInCartesianCoordinatesPropertyDescriptor : PropertyDescriptor
	{
		private IElementContainer container;
		private PropertyDescriptor descriptor;

		public ValueInCartesianCoordinatesPropertyDescriptor(IElementContainer container, PropertyDescriptor descriptor) : base(descriptor)
		{
			this.container = container;
			this.descriptor = descriptor;
		}

		public override Type ComponentType
		{
			get { return this.descriptor.ComponentType; }
		}

		public override bool IsReadOnly
		{
			get { return this.descriptor.IsReadOnly; }
		}

		public override Type PropertyType
		{
			get { return this.descriptor.PropertyType; }
		}

		public override bool CanResetValue(object component)
		{
			return this.descriptor.CanResetValue(component);
		}

		public override object GetValue(object component)
		{
			object value = this.descriptor.GetValue(component);
			if (value is Point2D)
			{
				return this.container.ContainerToCartesian((Point2D)value);
			}
			return value;
		}

		public override void ResetValue(object component)
		{
			this.descriptor.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			if (value is Point2D)
			{
				value = this.container.CartesianToContainer((Point2D)value);
			}
			this.descriptor.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return this.descriptor.ShouldSerializeValue(component);
		}
	}
}

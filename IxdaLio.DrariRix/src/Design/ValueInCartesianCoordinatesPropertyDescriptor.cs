/*
 * Wraps another property descriptor so the grid shows coordinate values in the Cartesian
 * coordinates of an element container instead of the container's own. GetValue converts Point2D,
 * Size2D, Rectangle2D and IGeometryPrimitive values with ContainerToCartesian after reading them.
 * SetValue converts them back with CartesianToContainer before writing. Every other member
 * delegates to the wrapped descriptor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Shows a coordinate property (a Point2D, Size2D, Rectangle2D or geometry primitive) in the
	/// Cartesian coordinates of its container and converts edited values back to the container's
	/// own coordinates.
	/// </summary>
	public class ValueInCartesianCoordinatesPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// With a null container the descriptor is a pass-through: values are converted neither on
		/// reading nor on writing.
		/// </summary>
		private IElementContainer container;
		private PropertyDescriptor inner;

		public ValueInCartesianCoordinatesPropertyDescriptor(IElementContainer container, PropertyDescriptor inner) : base(inner)
		{
			this.container = container;
			this.inner = inner;
		}

		/// <summary>
		/// The container whose coordinates are converted.
		/// </summary>
		public IElementContainer Container
		{
			get { return container; }
		}

		public override Type ComponentType
		{
			get { return inner.ComponentType; }
		}

		public override bool IsReadOnly
		{
			get { return inner.IsReadOnly; }
		}

		public override Type PropertyType
		{
			get { return inner.PropertyType; }
		}

		public override TypeConverter Converter
		{
			get { return inner.Converter; }
		}

		public override bool CanResetValue(object component)
		{
			return inner.CanResetValue(component);
		}

		public override object GetValue(object component)
		{
			object value = inner.GetValue(component);
			if (container == null)
				return value;
			// The checks run from the concrete value types to the interface; a value of any other
			// type is returned as it was read.
			if (value is Point2D)
				return container.ContainerToCartesian((Point2D)value);
			if (value is Size2D)
				return container.ContainerToCartesian((Size2D)value);
			if (value is Rectangle2D)
				return container.ContainerToCartesian((Rectangle2D)value);
			if (value is IGeometryPrimitive)
				return container.ContainerToCartesian((IGeometryPrimitive)value);
			return value;
		}

		public override void ResetValue(object component)
		{
			inner.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			if (container != null)
			{
				if (value is Point2D)
					value = container.CartesianToContainer((Point2D)value);
				else if (value is Size2D)
					value = container.CartesianToContainer((Size2D)value);
				else if (value is Rectangle2D)
					value = container.CartesianToContainer((Rectangle2D)value);
				else if (value is IGeometryPrimitive)
					value = container.CartesianToContainer((IGeometryPrimitive)value);
			}
			// Values of other types, and all values when there is no container, reach the wrapped
			// descriptor unchanged. A value read through GetValue and written back passes through
			// both conversions and returns to container coordinates.
			inner.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return inner.ShouldSerializeValue(component);
		}
	}
}

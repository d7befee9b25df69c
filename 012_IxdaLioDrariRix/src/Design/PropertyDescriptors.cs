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
			inner.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return inner.ShouldSerializeValue(component);
		}
	}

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
			list[index] = value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}

	/// <summary>
	/// The snapping options of one snapping point type of a SnappingPoints value.
	/// </summary>
	public class SnappingPointsPropertyDescriptor : PropertyDescriptor
	{
		private SnappingPointType snappingPointType;

		public SnappingPointsPropertyDescriptor(SnappingPointType snappingPointType) : base(snappingPointType.ToString(), null)
		{
			this.snappingPointType = snappingPointType;
		}

		public override Type ComponentType
		{
			get { return typeof(SnappingPoints); }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return typeof(SnappingOptions); }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return ((SnappingPoints)component)[snappingPointType];
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			((SnappingPoints)component)[snappingPointType] = (SnappingOptions)value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}

	/// <summary>
	/// The snapping strength of one snapping option of a SnappingStrength value.
	/// </summary>
	public class SnappingStrengthPropertyDescriptor : PropertyDescriptor
	{
		private SnappingOptions snappingOption;

		public SnappingStrengthPropertyDescriptor(SnappingOptions snappingOption) : base(snappingOption.ToString(), null)
		{
			this.snappingOption = snappingOption;
		}

		public override Type ComponentType
		{
			get { return typeof(SnappingStrength); }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return typeof(int); }
		}

		public override bool CanResetValue(object component)
		{
			return !((SnappingStrength)component).IsDefault(snappingOption);
		}

		public override object GetValue(object component)
		{
			return ((SnappingStrength)component)[snappingOption];
		}

		public override void ResetValue(object component)
		{
			((SnappingStrength)component).ResetDefault(snappingOption);
		}

		public override void SetValue(object component, object value)
		{
			((SnappingStrength)component)[snappingOption] = (int)value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return !((SnappingStrength)component).IsDefault(snappingOption);
		}
	}

	/// <summary>
	/// A property of the image of an ImageDescriptor, shown read-only on the descriptor.
	/// </summary>
	public class ImageDescriptorPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor imageProperty;

		public ImageDescriptorPropertyDescriptor(PropertyDescriptor imageProperty) : base(imageProperty)
		{
			this.imageProperty = imageProperty;
		}

		public override Type ComponentType
		{
			get { return typeof(ImageDescriptor); }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override Type PropertyType
		{
			get { return imageProperty.PropertyType; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			Image image = ((ImageDescriptor)component).Image;
			return image == null ? null : imageProperty.GetValue(image);
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			throw new NotSupportedException("The properties of the image are read-only");
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}

	/// <summary>
	/// The value of a property bag entry, edited as a value of the entry's own type.
	/// </summary>
	public class PropertyBagEntryValuePropertyDescriptor : PropertyDescriptor
	{
		private PropertyBagEntryDescriptor entry;

		public PropertyBagEntryValuePropertyDescriptor(PropertyBagEntryDescriptor entry) : base("Value", null)
		{
			this.entry = entry;
		}

		public override Type ComponentType
		{
			get { return typeof(PropertyBagEntryDescriptor); }
		}

		public override bool IsReadOnly
		{
			get { return !entry.IsEditable; }
		}

		public override Type PropertyType
		{
			get { return entry.Type; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return entry.Value;
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			entry.Value = value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}

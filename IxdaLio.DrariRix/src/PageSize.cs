using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;


namespace IxdaLio.DrariRix
{
	#region PageSize

	/// <summary>
	/// Utility class that describes page size in both logical and display units, as well as
	/// and scale at which the display size is displayed on rendering device such as printer or monitor.
	/// </summary>
	[TypeConverter(typeof(PageSizeConverter))]
	[DefaultEvent("PropertyChanged")]
	public sealed class PageSize : ICloneable, IInlineSerialization
	{
		#region class data

		/// <summary>
		/// Fixed page size in display units : 300x300 ft.
		/// </summary>
		public static readonly Size2D MaxDisplaySize = new Size2D(new MeasurementUnit(300, MeasurementUnitType.Foot), new MeasurementUnit(300, MeasurementUnitType.Foot));

		/// <summary>
		/// Maximum page scale: 50 000 : 1.
		/// </summary>
		public static readonly Scale MaxScaleValue = new Scale(50000, 1.0);

		/// <summary>
		/// Together with MaxScaleValue, this bounds every scale accepted or calculated; both bounds
		/// are inclusive, since only strictly greater or lesser scales are rejected.
		/// </summary>
		public static readonly Scale MinScaleValue = new Scale(1.0, 1000000);

		#endregion


		#region object data

		/// <summary>
		/// While true, PropertyChanging and PropertyChanged are not raised.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing = false;

		/// <summary>
		/// These three values are kept consistent: display size is the logical size converted
		/// through the scale, given as display : logical.
		/// </summary>
		private PageDisplaySize		displaySize;
		private Size2D				logicalSize;
		private Scale				scale;

		/// <summary>
		/// The PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The PropertyChanging event, raised when any object property value is about to be changed.
		/// </summary>
		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
		public event PropertyChangedEventHandler PropertyChanging;
		#endregion


		#region constructor

		/// <summary>
		/// Public constructor for creating an empty PageSize.
		/// </summary>
		public PageSize() : base()
		{
			// The empty instance bypasses all validation; Clone relies on this to copy fields
			// directly.
			logicalSize = Size2D.Empty;
			displaySize = PageDisplaySize.Empty;
			scale = Scale.NoScale;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">Frame archive from which the object should deserialize itself.</param>
		[Description("Constructor.")]
		private PageSize(StructuredDeserializationArchive archive) : base()
		{
		}

		/// <summary>
		/// Constructor that creates two-dimensional page size object using
		/// logical size and scale.
		/// </summary>
		/// <param name="logicalSize">Page logical size.</param>
		/// <param name="scale">Page scale.</param>
		public PageSize(Size2D logicalSize, Scale scale) : base()
		{
			if (logicalSize.Width <= MeasurementUnit.Empty || logicalSize.Height <= MeasurementUnit.Empty)
				throw new ArgumentOutOfRangeException("logicalSize", logicalSize, "Logical size must have non-zero positive values for its width and height components");

			// The value and both units must be positive before the range checks compare the scale.
			if (scale.Value <= 0 || scale.OriginalUnit <= MeasurementUnit.Empty ||  scale.ScaledUnit <= MeasurementUnit.Empty)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale must have positive value");

			if (scale > MaxScaleValue)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale cannot be set lower than " + MaxScaleValue);

			if (scale < MinScaleValue)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale cannot be set higher than " + MinScaleValue);

			this.logicalSize = logicalSize;
			this.scale = scale;
			// The display size is derived and can still throw NotSupportedException when the
			// result is not positive or exceeds MaxDisplaySize, even though both arguments passed
			// validation.
			this.displaySize = CalculateDisplaySize();
		}

		/// <summary>
		/// Constructor that creates two-dimensional page size object using
		/// page display size and logical size.
		/// </summary>
		/// <param name="displaySize">Page display size.</param>
		/// <param name="logicalSize">Page buildings design logical size.</param>
		public PageSize(PageDisplaySize displaySize, Size2D logicalSize) : base()
		{
			if (logicalSize.Width <= MeasurementUnit.Empty || logicalSize.Height <= MeasurementUnit.Empty)
				throw new ArgumentOutOfRangeException("logicalSize", logicalSize, "Logical size must have non-zero positive values for its width and height components");

			// Each display dimension must be in (0, MaxDisplaySize], checked per axis against the
			// 300 ft limits.
			if (displaySize.Size.Width <= MeasurementUnit.Empty || displaySize.Size.Height <= MeasurementUnit.Empty || displaySize.Size.Width > MaxDisplaySize.Width || displaySize.Size.Height > MaxDisplaySize.Height)
				throw new ArgumentOutOfRangeException("displaySize", displaySize, "Display size must have positive values for its width and height and it must not exceed " + MaxDisplaySize);

			this.logicalSize = logicalSize;
			this.displaySize = displaySize;
			// The scale is derived and throws NotSupportedException when width and height ratios
			// disagree or the result falls outside MinScaleValue..MaxScaleValue.
			this.scale = CalculateScale();
		}

		/// <summary>
		/// Constructor that creates two-dimensional page size object using
		/// page display size and page scale.
		/// </summary>
		/// <param name="displaySize">Page display size.</param>
		/// <param name="scale">Page scale.</param>
		public PageSize(PageDisplaySize displaySize, Scale scale) : base()
		{
			if (displaySize.Size.Width <= MeasurementUnit.Empty || displaySize.Size.Height <= MeasurementUnit.Empty || displaySize.Size.Width > MaxDisplaySize.Width || displaySize.Size.Height > MaxDisplaySize.Height)
				throw new ArgumentOutOfRangeException("displaySize", displaySize, "Display size must have positive values for its width and height and it must not exceed " + MaxDisplaySize);

			if (scale.Value <= 0 || scale.OriginalUnit <= MeasurementUnit.Empty || scale.ScaledUnit <= MeasurementUnit.Empty)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale must have positive value");

			if (scale > MaxScaleValue)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale cannot be set lower than " + MaxScaleValue);

			if (scale < MinScaleValue)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale cannot be set higher than " + MinScaleValue);

			this.displaySize = displaySize;
			this.scale = scale;
			// The logical size is derived without any range check, unlike the display size and
			// scale.
			this.logicalSize = CalculateLogicalSize();
		}
		#endregion

		#region private methods

		/// <summary>
		/// Private method for calculating page display size from page
		/// logical size and scale.
		/// </summary>
		/// <returns>Calculated display size in the same units as the scale ScaledUnit.</returns>
		private PageDisplaySize CalculateDisplaySize()
		{
			// Page size is converted from original to scaled units.
			Size2D		calculatedDisplaySize;

			calculatedDisplaySize = this.scale.OriginalToScaled(this.logicalSize);
			
			// Applying the scaled units to the display to experience as little
			// as possible loss in calculated size.
			if (this.scale.OriginalUnit.UnitType != this.scale.ScaledUnit.UnitType)
				calculatedDisplaySize.SetUnitType(this.scale.ScaledUnit.UnitType);

			// Check sizes!
			if (calculatedDisplaySize.Width <= MeasurementUnit.Empty || calculatedDisplaySize.Height <= MeasurementUnit.Empty || calculatedDisplaySize.Width > MaxDisplaySize.Width || calculatedDisplaySize.Height > MaxDisplaySize.Height)
				throw new NotSupportedException("Calculated display size: " + calculatedDisplaySize.ToString() + "\r\nCalculated value must have positive width and height and it must not exceed " + MaxDisplaySize);

			return new PageDisplaySize(calculatedDisplaySize);
		}

		/// <summary>
		/// Private method for calculating page logical size from page
		/// display size and scale.
		/// </summary>
		/// <returns>Calculated logical size in the same units as the scale OriginalUnit.</returns>
		private Size2D CalculateLogicalSize()
		{
			// Page size is converted from scaled to original units.
			Size2D		calculatedLogicalSize = this.displaySize;

			calculatedLogicalSize = this.scale.ScaledToOriginal(calculatedLogicalSize);

			// Applying the original units to the logical size to experience as little
			// as possible loss in calculated size.
			if (this.scale.OriginalUnit.UnitType != this.scale.ScaledUnit.UnitType)
				calculatedLogicalSize.SetUnitType(this.scale.OriginalUnit.UnitType);

			// No range check is applied to the calculated logical size.
			return calculatedLogicalSize;
		}

		/// <summary>
		/// Private method for calculating page scale from page
		/// logical and display sizes.
		/// </summary>
		/// <returns>Calculated scale with the same units as logical size and page size.</returns>
		private Scale CalculateScale()
		{
			Scale calculatedScale;
			Scale horizontalScale;
			Scale verticalScale;
			Size2D	scalingDisplaySize = this.displaySize;

			horizontalScale = new Scale(scalingDisplaySize.Width, this.logicalSize.Width);
			verticalScale = new Scale(scalingDisplaySize.Height, this.logicalSize.Height);
			// The two per-axis scales must agree within an absolute 0.009999 difference of their
			// values. Because the tolerance is absolute, it is looser in relative terms the
			// smaller the scale values are.
			if (Math.Abs(horizontalScale.Value - verticalScale.Value) > 0.009999)
				throw new NotSupportedException("Different ratio between logical and display size in different dimensions is not supported!");

			// Only the horizontal ratio is kept; the vertical one serves only as the agreement
			// check.
			calculatedScale = horizontalScale;

			// Check scale!
			if (calculatedScale > MaxScaleValue)
				throw new NotSupportedException("Calculated scale " + calculatedScale.ToString() + "\r\nScale value cannot be set lower than " + MaxScaleValue);

			if (calculatedScale < MinScaleValue)
				throw new NotSupportedException("Calculated scale " + calculatedScale.ToString() + "\r\nScale value  cannot be set higher than " + MinScaleValue);

			return calculatedScale;
		}
		#endregion

		#region public & internal methods

		/// <summary>
		/// Clone the object.
		/// </summary>
		/// <returns>Cloned page size object.</returns>
		public object Clone()
		{
			// The copy does not carry event subscribers or the Deserializing flag; it starts with
			// no handlers and Deserializing false.
			PageSize result = new PageSize();

			result.displaySize = (PageDisplaySize)this.displaySize.Clone();
			result.logicalSize = this.logicalSize;
			result.scale = (Scale)this.scale.Clone();

			return result;
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">Frame archive from which the object should deserialize itself.</param>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// The read order must match Serialize: logical size, display size, then scale. Nothing
			// is validated or recalculated here.
			archive.ReadVersion(1, 0, 0, 0);
			this.logicalSize = DomSerializationHelper.ReadSize2D(archive);
			this.displaySize = DomSerializationHelper.ReadPageDisplaySize(archive);
			// If the stored object is not a Scale, the scale becomes null.
			this.scale = archive.ReadObject() as Scale;
		}
		#endregion

		#region private methods

		/// <summary>
		/// Events are suppressed while Deserializing is true so that loading does not notify
		/// listeners.
		/// </summary>
		private void RaisePropertyChangedEvent(string propertyName)
		{
			if (!this.Deserializing)
			{
				if (this.PropertyChanged != null)
				{
					PropertyChangedEventArgs	e = new PropertyChangedEventArgs(propertyName);

					this.PropertyChanged(this, e);
				}
			}
		}

		/// <summary>
		/// The "about to change" event reuses PropertyChangedEventArgs for its property name.
		/// </summary>
		private void RaisePropertyChangingEvent(string propertyName)
		{
			if (!this.Deserializing)
			{
				if (this.PropertyChanging != null)
				{
					PropertyChangedEventArgs	e = new PropertyChangedEventArgs(propertyName);

					this.PropertyChanging(this, e);
				}
			}
		}
		#endregion


		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">Frame archive in which the object should serialize itself.</param>
		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			// The write order defines the archive layout that Deserialize reads back.
			archive.WriteVersion(1, 0, 0, 0);
			DomSerializationHelper.WriteSize2D(archive, this.logicalSize);
			DomSerializationHelper.WritePageDisplaySize(archive, this.displaySize);
			archive.WriteObject(this.scale);
		}
		#region implementation of public & internal methods

		/// <summary>
		/// Changing the display size keeps either the logical size (and recalculates the scale) or
		/// the scale (and recalculates the logical size). An equal value returns before validation
		/// and raises no events. DisplaySize Changing is raised first and DisplaySize Changed last,
		/// so any Scale or LogicalSize event pair is nested inside it.
		/// </summary>
		public void SetDisplaySize(PageDisplaySize displaySize, bool lockLogicalSize)
		{
			if (this.displaySize == displaySize)
				return;

			if (displaySize.Size.Width <= MeasurementUnit.Empty || displaySize.Size.Height <= MeasurementUnit.Empty || displaySize.Size.Width > MaxDisplaySize.Width || displaySize.Size.Height > MaxDisplaySize.Height)
				throw new ArgumentOutOfRangeException("displaySize", displaySize, "Display size must have positive values for its width and height and it must not exceed " + MaxDisplaySize);

			// Raised only after validation, so an invalid argument leaves no unmatched Changing
			// event.
			this.RaisePropertyChangingEvent("DisplaySize");
			
			PageDisplaySize oldDisplaySize = this.displaySize;

			this.displaySize = displaySize;

			// The logical size is locked, so only the scale may follow the new display size.
			if (lockLogicalSize)
			{
				// The logical size has been locked.
				// Recalculate scale so that logical size remains the same.

				try
				{
					Scale	newScale	= this.CalculateScale();

					if (this.scale != newScale)
					{
						this.RaisePropertyChangingEvent("Scale");
						this.scale = newScale;

						this.RaisePropertyChangedEvent("Scale");
					}
				}
				catch	// any exception
				{
					// The dependent value was only calculated and never stored, so restoring the
					// display size is enough. Changed is still raised to close the Changing
					// already sent.
					this.displaySize = oldDisplaySize;

					this.RaisePropertyChangedEvent("DisplaySize");

					throw;
				}
			}
			else
			{
				try
				{
					Size2D newLogicalSize = this.CalculateLogicalSize();

					if (this.logicalSize != newLogicalSize)
					{
						this.RaisePropertyChangingEvent("LogicalSize");

						// Applying the original units to the logical size to experience as little
						// as possible loss in calculated size.
						bool isReadOnly;
						// The recalculated logical size keeps the current logical unit type, but
						// only when isReadOnly comes back false.
						MeasurementUnitType unitType = this.logicalSize.GetUnitType(out isReadOnly);
						if (!isReadOnly)
							newLogicalSize.SetUnitType(unitType);

						this.logicalSize = newLogicalSize;

						this.RaisePropertyChangedEvent("LogicalSize");
					}
				}
				catch	// any exception
				{
					this.displaySize = oldDisplaySize;

					this.RaisePropertyChangedEvent("DisplaySize");

					throw;
				}
			}

			this.RaisePropertyChangedEvent("DisplaySize");
		}
        
		/// <summary>
		/// Changing the logical size keeps either the display size (and recalculates the scale) or
		/// the scale (and recalculates the display size). Events nest the same way as in
		/// SetDisplaySize.
		/// </summary>
		public void SetLogicalSize(Size2D logicalSize, bool lockPageDisplaySize)
		{
			// Only the unit type of the size is different, set it and return.
			if (this.logicalSize == logicalSize)
			{
				// This path skips validation and raises no events.
				if (logicalSize.Width.UnitType != this.logicalSize.Width.UnitType)
					this.logicalSize.Width = logicalSize.Width;

				if (logicalSize.Height.UnitType != this.logicalSize.Height.UnitType)
					this.logicalSize.Height = logicalSize.Height;

				return;
			}

			if (logicalSize.Width <= MeasurementUnit.Empty || logicalSize.Height <= MeasurementUnit.Empty)
				throw new ArgumentOutOfRangeException("logicalSize", logicalSize, "Logical size must have non-zero positive values for its width and height components");

			// Raised only after validation, so an invalid argument leaves no unmatched Changing
			// event.
			this.RaisePropertyChangingEvent("LogicalSize");
			
			Size2D oldLogicalSize = this.logicalSize;

			this.logicalSize = logicalSize;

			// The display size is kept, so the scale follows the new logical size.
			if (lockPageDisplaySize)
			{
				// The design size has been locked.
				// Recalculate scale so that design size remains the same.

				try
				{
					Scale	newScale	= this.CalculateScale();

					if (scale != newScale)
					{
						this.RaisePropertyChangingEvent("Scale");
						this.scale = newScale;
						this.RaisePropertyChangedEvent("Scale");
					}
				}
				catch	// any exception
				{
					// The scale is still untouched here, so only the logical size needs restoring
					// before rethrowing.
					this.logicalSize = oldLogicalSize;
					this.RaisePropertyChangedEvent("LogicalSize");

					throw;
				}
			}
			else
			{
				try
				{
					PageDisplaySize	newDisplaySize = this.CalculateDisplaySize();

					if (this.displaySize != newDisplaySize)
					{
						this.RaisePropertyChangingEvent("DisplaySize");
						this.displaySize = newDisplaySize;
						this.RaisePropertyChangedEvent("DisplaySize");
					}
				}
				catch	// any exception
				{
					this.logicalSize = oldLogicalSize;
					RaisePropertyChangedEvent("LogicalSize");

					throw;
				}
			}

			this.RaisePropertyChangedEvent("LogicalSize");
		}

		/// <summary>
		/// Changing the scale keeps either the display size (and recalculates the logical size) or
		/// the logical size (and recalculates the display size). An equal value returns before
		/// validation and raises no events.
		/// </summary>
		public void SetScale(Scale scale, bool lockPageDisplaySize)
		{
			if (this.scale == scale)
				return;

			if (scale.Value <= 0 || scale.OriginalUnit <= MeasurementUnit.Empty ||  scale.ScaledUnit <= MeasurementUnit.Empty)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale must have positive value");

			if (scale > MaxScaleValue)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale cannot be set lower than " + MaxScaleValue);

			if (scale < MinScaleValue)
				throw new ArgumentOutOfRangeException("scale", scale, "Scale cannot be set higher than " + MinScaleValue);

			// Raised only after validation, so an invalid argument leaves no unmatched Changing
			// event.
			this.RaisePropertyChangingEvent("Scale");

			Scale oldScale = this.scale;
			this.scale = scale;

			// The display size is kept, so the logical size follows the new scale.
			if (lockPageDisplaySize)
			{
				// The displaySize has been locked.
				// Recalculate Logical size so that displaySize remains the same.
				try
				{
					Size2D newLogicalSize= this.CalculateLogicalSize();

					if (this.logicalSize != newLogicalSize)
					{
						this.RaisePropertyChangingEvent("LogicalSize");
						this.logicalSize = newLogicalSize;
						this.RaisePropertyChangedEvent("LogicalSize");
					}
				}
				catch	// any exception
				{
					// Restore the old scale and close the Changing already raised before
					// rethrowing.
					this.scale = oldScale;
					this.RaisePropertyChangedEvent("Scale");

					throw;
				}
			}
			else
			{
				try
				{
					PageDisplaySize	newDisplaySize = this.CalculateDisplaySize();

					if (this.displaySize != newDisplaySize)
					{
						this.RaisePropertyChangingEvent("DisplaySize");
						this.displaySize = newDisplaySize;
						this.RaisePropertyChangedEvent("DisplaySize");
					}
				}
				catch	// any exception
				{
					this.scale = oldScale;
					RaisePropertyChangedEvent("Scale");

					throw;
				}
			}

			this.RaisePropertyChangedEvent("Scale");
		}

		/// <summary>
		/// Converts the PageSize to its textual representation.
		/// </summary>
		/// <returns>String representation of the PageSize.</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
		public override string ToString()
		{
			return String.Format("Logical size: {0}, Display size: {1}, Scale: {2}", this.logicalSize, this.displaySize, this.scale);
		}
		#endregion


		#region object properties

		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get{return deserializing;}
			set{deserializing = value;}
		}

		/// <summary>
		/// Size of the page in page coordinates. Page coordinates are used
		/// to describe the size and location of the diagram elements on any rendering
		/// device such as Display or Printer.
		/// <p>Note that Logical Size = Display Size * Scale.</p>
		/// </summary>
        [Description("Size of the page in page coordinates. Page coordinates are used to describe the size and location of the diagram elements on any rendering device such as Display or Printer.\nNote that Logical Size = Display Size * Scale.")]
        [RefreshProperties(RefreshProperties.Repaint)]
		[Hookable(false)]
		public PageDisplaySize DisplaySize
		{
			// The property is read-only; changes go through SetDisplaySize so the other values and
			// events follow.
			get{ return displaySize; }
		}

		/// <summary>
		/// Page size in world coordinates. World coordinates are used
		/// to describe the real size and location of the diagram elements.
		/// <p>Note that Logical Size = Display Size * Scale.</p>
		/// </summary>
		[Description("Page size in world coordinates. World coordinates are used to describe the real size and location of the diagram elements.\nNote that Logical Size = Display Size * Scale.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Hookable(false)]
		public Size2D LogicalSize
		{
			// The property is read-only; changes go through SetLogicalSize so the other values and
			// events follow.
			get{ return logicalSize; }
		}

		/// <summary>
		/// Page's orientation, which is determined from the current page width and height. Changing this property value will
		/// result in the swapping of the page width and height values.
		/// </summary>
		[Description("Page's orientation, which is determined from the current page width and height. Changing this property value will result in the swapping of the page width and height values.")]
		[Recordable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Hookable(false)]
		public PageOrientation Orientation
		{
			get
			{
				// Equal width and height count as Landscape.
				return ((this.LogicalSize.Width < this.LogicalSize.Height) ? PageOrientation.Portrait : PageOrientation.Landscape);
			}
			set
			{
				if (value != this.Orientation)
				{
					// Swapping goes through SetLogicalSize with the scale kept, so the display
					// size is recalculated and LogicalSize and DisplaySize events are raised.
					SetLogicalSize(new Size2D(this.LogicalSize.Height, this.LogicalSize.Width), false);
				}
			}
		}

		/// <summary>
		/// Page's scale that is defined as the ratio between its logical
		/// and display sizes. It is displayed in 'display' : 'logical' format. E.g.
		/// '1 in : 1 ft' scale value means that 1 foot in logical size will be converted
		/// to 1 inch on display; '1 : 1' scale means that logical and page coordinates are the same.
		/// </summary>
		[Description("Page's scale that is defined as the ratio between its logical and display sizes. It is displayed in 'display' : 'logical' format. E.g. '1 in : 1 ft' scale value means that 1 foot in logical size will be converted to 1 inch on display; '1 : 1' scale means that logical and page coordinates are the same.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Hookable(false)]
		public Scale Scale
		{
			// The property is read-only; changes go through SetScale so the other values and
			// events follow.
			get{ return scale; }
		}
		#endregion
	}
	#endregion
}

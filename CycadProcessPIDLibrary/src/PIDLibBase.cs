/*
 * Provides a shared base for the P&ID library elements that keeps a reference location and a scale
 * factor in step with the element's bounding rectangle. On each size or position change,
 * OnSizePositionChanged either shifts the location by the move or rescales the location and scale
 * factor by the resize. It then calls the CalculateAllRects hook for subclasses. Both values are
 * saved to and restored from the archive and copied on clone, and a flag set during
 * deserialization makes the first change notification after loading skip the recalculation. The
 * Appearance properties hide base members so that each real change raises changing and changed
 * events around an Invalidate.
 */
namespace CycadProcessPIDLibrary
{
	using IxdaLio.DrariRix;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.Serialization;
	using System;
	using System.ComponentModel;
	using DorvoTec;
	using IxdaLio.DrariRix.Library;

	public class PIDLibBase : Custom2DElement
	{
		/// <summary>
		/// Cumulative width ratio; starts at 1 and is multiplied by new width over previous width
		/// on each resize.
		/// </summary>
		protected float scaleFactor = 1.0f;		
		/// <summary>
		/// prevSize and prevLocation remember the bounding rectangle from the last recalculation;
		/// they are copied on clone but not written to the archive.
		/// </summary>
		protected Size2D prevSize;
		protected Point2D location;
		protected Point2D prevLocation;
		/// <summary>
		/// Set by DeserializeObjectInfo and cleared at the end of every OnSizePositionChanged, so
		/// it suppresses exactly one recalculation.
		/// </summary>
		protected bool dontRecalcScaleLoc = false;

		#region Construction & Destruction

		public PIDLibBase()
		{
		}

		protected PIDLibBase(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		#endregion

		#region Serialization

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
            
			// The order scale factor, X, Y must match the reads in DeserializeObjectInfo;
			// overrides that call this first write their data after these values.
			archive.Write(this.scaleFactor);
			DomSerializationHelper.WriteMeasurementUnit(archive, this.location.X);
			DomSerializationHelper.WriteMeasurementUnit(archive, this.location.Y);
		}
        
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			this.scaleFactor = archive.ReadSingle();
			this.location.X = DomSerializationHelper.ReadMeasurementUnit(archive);
			this.location.Y = DomSerializationHelper.ReadMeasurementUnit(archive);
			// The loaded location already fits the loaded rectangle, so the next size or position
			// notification must not move or rescale it.
			this.dontRecalcScaleLoc = true;
		}
		
		#endregion

		#region Cloning

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// Copies only when the clone is also a PIDLibBase; dontRecalcScaleLoc is not copied.
			if (shallowCopy is PIDLibBase == false)
				return;

			(shallowCopy as PIDLibBase).scaleFactor = this.scaleFactor;
			(shallowCopy as PIDLibBase).location = this.location;
			(shallowCopy as PIDLibBase).prevLocation = this.prevLocation;
			(shallowCopy as PIDLibBase).prevSize = this.prevSize;
		}

		#endregion

		#region Element properties

		/// <summary>
		/// Hides the inherited Text, so only access through this type gets the events and
		/// Invalidate; setting an equal value does nothing.
		/// </summary>
		[Category("Appearance")]
		[Description("Text description that is drawn when the unit is drawn as a block.")]
		[CycadElement()]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				if (base.Text != value)
				{
					// The changing event fires before the write and the changed event after the
					// repaint request, so listeners see the old value first.
					this.RaisePropertyChangingEvent("Text", false);
					base.Text = value;
					this.Invalidate();                    
					this.RaisePropertyChangedEvent("Text", false);
				}
			}
		}

		[Category("Appearance")]
		[Description("Visibility")]
		[CycadElement()]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				if (base.Visible != value)
				{
					this.RaisePropertyChangingEvent("Visible", false);
					base.Visible = value;
					this.Invalidate();                    
					this.RaisePropertyChangedEvent("Visible", false);
				}
			}
		}

		[Category("Appearance")]
		[Description("Style")]
		[CycadElement()]
		public new Style Style
		{
			get
			{
				return base.Style;
			}
			set
			{
				if (this.Style != value)
				{                   
					// Unlike the other setters, the Style events pass true as their second
					// argument.
					this.RaisePropertyChangingEvent("Style", true);
					base.Style = value;
					this.Invalidate();                    
					this.RaisePropertyChangedEvent("Style", true);
				}
			}
		}
		
		[Category("Appearance")]
		[Description("Set the layer to which this drawing element belongs.")]
		[CycadElement]
		public new ElementLayerCollection Layers 
		{
			get
			{
				return base.Layers;
			}
		}

		[Category("Appearance")]
		[Description("Size")]
		[CycadElement()]
		public new Size2D Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				if (base.Size != value)
				{
					// The event name here is "Element Size", not the property name.
					this.RaisePropertyChangingEvent("Element Size", false);
					base.Size = value;
					this.Invalidate();
					this.RaisePropertyChangedEvent("Element Size", false);
				}
			}
		}

		[Category("Appearance")]
		[Description("Centre")]
		[CycadElement()]
		public new Point2D Centre
		{
			get
			{
				// Read-only and always taken from the current bounding rectangle, not from the
				// stored location.
				return this.BoundingRectangle.Center;
			}
		}

		[Category("Appearance")]
		[Description("Opacity")]
		[CycadElement()]
		public new float Opacity
		{
			get
			{
				return base.Opacity;
			}
			set
			{
				if (base.Opacity != value)
				{
					this.RaisePropertyChangingEvent("Opacity", false);
					base.Opacity = value;
					this.Invalidate();                    
					this.RaisePropertyChangedEvent("Opacity", false);
				}
			}
		}

		[Category("Appearance")]
		[Description("Pinpoint")]
		[CycadElement()]
		public new ElementPinPoint PinPoint
		{
			get
			{
				return base.PinPoint;
			}
			set
			{
				if (base.PinPoint != value)
				{
					this.RaisePropertyChangingEvent("Pinpoint", false);
					base.PinPoint = value;
					this.Invalidate();
					this.RaisePropertyChangedEvent("Pinpoint", false);
				}
			}
		}

		#endregion

		#region Drawing
		
		/// <summary>
		/// Called at the end of each recalculation in OnSizePositionChanged; empty here, so
		/// subclasses can rebuild their internal rectangles.
		/// </summary>
		protected virtual void CalculateAllRects()
		{
		}
		#endregion
                                       
		#region Events
		
		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			// Skipped once after deserialization; the flag is cleared below in either case.
			if (!this.dontRecalcScaleLoc)
			{
				if (this.Size == this.prevSize)
				{
					// the size is the same, so the element must have been
					// moved.  Position the location according to the new
					// bounding rectangle's position.
					this.location += this.BoundingRectangle.Location - this.prevLocation;
					// Only prevLocation is updated, because the size has not changed.
					this.prevLocation = this.BoundingRectangle.Location;
				}
				else
				{
					// the shape has been resized
					this.location.X = (this.location.X - this.prevLocation.X) / this.prevSize.Width * this.BoundingRectangle.Width + this.BoundingRectangle.X;
					this.location.Y = (this.location.Y - this.prevLocation.Y) / this.prevSize.Height * this.BoundingRectangle.Height + this.BoundingRectangle.Y;
					this.prevLocation = this.BoundingRectangle.Location;
					// Scale follows the width only; a width change from 20 to 40 mm doubles
					// scaleFactor, whatever the height does.
					this.scaleFactor *= (float)(this.BoundingRectangle.Width.Millimeter / this.prevSize.Width.Millimeter);
					this.prevSize = this.Size;
				}
				// Runs after both branches so subclasses see the updated location and scale.
				this.CalculateAllRects();
			}
			this.dontRecalcScaleLoc = false;
		}
		#endregion
	}
}

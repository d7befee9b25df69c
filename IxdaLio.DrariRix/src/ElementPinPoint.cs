using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using System.Drawing;
using System.Xml.Serialization;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Defines the pin point of an element.
    /// </summary>
    public sealed class ElementPinPoint : ElementPoint, ICloneable
    {
		#region Constructors and Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private ElementPinPoint(StructuredDeserializationArchive archive):
			base(archive)
		{
		}

		/// <summary>
		/// Emptry Constructor.
		/// </summary>
		[Description("Emptry Constructor.")]
		public ElementPinPoint()
		{
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		public ElementPinPoint(Element owner, ElementPointPositionType position) 
			: base( owner, position)
		{
			// Yellow fill and a crossed circle set the pin point apart from the owner's other
			// element points. Clone overwrites both with the source's values.
			FillColor						= Color.Yellow;
			ShapeType						= ElementPointShapeType.CrossedCircle;

			// A new pin point begins with its rarely modified properties marked as not needing
			// serialization. Clone copies the source's flag over this.
			rarelyModifiedPropertiesNeedSerialization = false;
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		public ElementPinPoint(Element owner, ElementPointPositionType position, Point2DExtended offset) : 
			base( owner, position, offset)
		{
			FillColor						= Color.Yellow;
			ShapeType						= ElementPointShapeType.CrossedCircle;
		
			// Kept the same as the other owner constructor so both start from an identical state.
			rarelyModifiedPropertiesNeedSerialization = false;
		}

		#endregion

		#region Private Methods

		private bool CanChangeOffsetX()
		{
			// With no owner there is nothing to forbid the change, so all three checks allow it.
			if(Owner != null)
			{
				if(!Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffsetX, false))
					return false;
				if(Owner.Behavior.CheckProtection(Protection.PinPointOffsetX, true))
					return false;
			}
			return true;
		}

		private bool CanChangeOffsetXY()
		{
			if(Owner != null)
			{
				if(!Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffset, false))
					return false;
				if(Owner.Behavior.CheckProtection(Protection.PinPointOffset, true))
					return false;
			}
			return true;
		}

		private bool CanChangeOffsetY()
		{
			if(Owner != null)
			{
				if(!Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffsetY, false))
					return false;
				if(Owner.Behavior.CheckProtection(Protection.PinPointOffsetY, true))
					return false;
			}
			return true;
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Makes a copy of the element point.
		/// </summary>
		/// <returns>The copy of the element point.</returns>
		public override object Clone()
		{
			// The offset is cloned so that the copy cannot alter the original's offset through a
			// shared instance. The owner is shared, not copied.
			ElementPinPoint pinPoint	= new ElementPinPoint(Owner, PositionType, (Point2DExtended)Offset.Clone());
			pinPoint.FillColor			= FillColor;
			pinPoint.OutlineColor		= OutlineColor;
			pinPoint.ShapeSize			= ShapeSize;
			pinPoint.ShapeType			= ShapeType;
			pinPoint.Locked				= Locked;
			// The flag is copied last, because the constructor has just set it to false.
			pinPoint.rarelyModifiedPropertiesNeedSerialization	= rarelyModifiedPropertiesNeedSerialization;
			return pinPoint;
		}

		#endregion

		#region ElementPoint Overrides

		/// <summary>
		/// Computes cursor index for the element.
		/// </summary>
		/// <returns>The index of the cursor, or -1 if none applies.</returns>
		private int ComputeCursorIndex()
		{
			// The order sets precedence: free movement on both axes wins, then Y only, then X
			// only, and -1 means no drag cursor applies. Unlike Move, the single-axis protection
			// checks pass false as the second argument.
			if(Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffset, false) && 
			   !Owner.Behavior.CheckProtection(Protection.PinPointOffset, true))
				return 0;

			if(Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffsetY, false) && 
			   !Owner.Behavior.CheckProtection(Protection.PinPointOffsetY, false))
				return 2;

			if(Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffsetX, false) && 
			   !Owner.Behavior.CheckProtection(Protection.PinPointOffsetX, false))
				return 3;

			return -1;
		}

		/// <summary>
		/// Occurs when an element-point is moved.
		/// </summary>
		/// <param name="offset">The offset in the unit of the document.</param>
		public override void Move(Size2D offset)
		{
			if(!offset.Width.IsEmpty)
			{
				// An axis that is disabled or protected is emptied instead of refused, so a
				// diagonal drag still moves along the allowed axis.
				if(!Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffsetX, false) || 
				   Owner.Behavior.CheckProtection(Protection.PinPointOffsetX, true))
					offset.Width		= MeasurementUnit.Empty;
			}

			if(!offset.Height.IsEmpty)
			{
				if(!Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffsetY, false) || 
				   Owner.Behavior.CheckProtection(Protection.PinPointOffsetY, true))
					offset.Height		= MeasurementUnit.Empty;
			}

			// When both axes were emptied, the base move is skipped entirely.
			if(!offset.IsEmpty)
				base.Move(offset);
		}

		/// <summary>
		/// Gets the description of the element point.
		/// </summary>
		[Browsable(false)]
		public override string Description
		{
			get
			{
				// A fixed text, not read from the owner.
				return "Pin point";
			}
		}

		/// <summary>
		/// Gets the cursor that is displayed when the point is clicked.
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		public override Cursor ClickedCursor
		{
			get
			{
				return ElementPointCursorHelper.GetNormalCursor(ComputeCursorIndex());
			}
		}

		/// <summary>
		/// Gets the cursor that is displayed when the point is being dragged.
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		public override Cursor DraggedCursor
		{
			get
			{
				return ElementPointCursorHelper.GetNormalCursor(ComputeCursorIndex());
			}
		}

		/// <summary>
		/// Gets the cursor that is displayed when the mouse is hovering over the point.
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		public override Cursor HoveredCursor
		{
			get
			{
				return ElementPointCursorHelper.GetHoverCursor(ComputeCursorIndex());
			}
		}

		/// <summary>
		/// Gets whether the element point is enabled.
		/// </summary>
		[Browsable(false)]
		public override bool Enabled
		{
			get
			{
				// Enabled passes true as the second capability argument, unlike every other
				// capability check in this class.
				if(!Owner.CheckCapabilities(ElementCapabilities.CanChangePinPointOffset, true))
					return false;
				if(Owner.Behavior.CheckProtection(Protection.PinPointOffset, false))
					return false;
				return true;
			}
		}

		/// <summary>
		/// Gets whether the element point is visible.
		/// </summary>
		[Browsable(false)]
		public override bool Visible
		{
			get
			{
				// An ownerless point is never visible. Enabled, Move and the cursor properties
				// dereference Owner without this guard.
				if(Owner == null)
					return false;

				bool visible		= true;

				// Without visible resize handles the pin point always shows.
				if(!Owner.HasVisibleElementPoints(typeof(ResizeHandle)))
					return visible;

				Rectangle2D originRect	= OriginRectangle;
				Rectangle2D frameRect	= FrameRectangle;
				// With resize handles showing, the pin point shows only when the origin rectangle
				// is at least twice the frame rectangle in both directions, e.g. 40x40 against a
				// 20x20 frame, so that it does not crowd the handles.
				if(originRect.Width >= frameRect.Width * 2 && originRect.Height >= frameRect.Height * 2)
					return visible;

				return false;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets/sets the absolute or relative offset of the element point. If the offset is defined as a
		/// relative value then the size of the element frame rectangle is used to convert the relative value
		/// to an absolute value.
		/// </summary>
		/// <value>The absolute or relative offset that is used for calculating the element point's location
		/// by applying it to the coordinates of the point that corresponds to the ElementPoint.PositionType 
		/// location. If the offset is defined as a relative value then the size of the element frame rectangle 
		/// is used to convert the relative value to an absolute value.
		/// </value>
		[XmlIgnore]
		[Recordable(true)]
		[RecordingCollapsible(true)]
		[Hookable(false)]
		[Category("Size and location")]
		[Description("The absolute or relative offset that is used for calculating the element point's "+
			"location by applying it to the coordinates of the point that "+
			"corresponds to the ElementPoint.PositionType location. "+
			"If the offset is defined as a relative value then the size of the "+
			"element frame rectangle is used to convert the relative value "+
			"to an absolute value.")]
		public override Point2DExtended Offset
		{
			get
			{
				return base.Offset;
			}
			set
			{
				// Only an actual change is checked; assigning the current offset again leaves the
				// base offset untouched.
				if(Offset != value)
				{
					// Each axis is judged on its own, so a locked X is put back to its old value
					// while an allowed Y change still goes through.
					if(Offset.X != value.X && !CanChangeOffsetX())
						value.X			= Offset.X;
					if(Offset.Y != value.Y && !CanChangeOffsetY())
						value.Y			= Offset.Y;
					base.Offset			= value;
				}
			}
		}

		/// <summary>
		/// Gets/sets the type of the point's position.
		/// </summary>
		/// <value>The type of the point's position.</value>
		[TypeConverter(typeof(ElementPinPointPositionTypeConverter))]
		[DefaultValue(ElementPointPositionType.PinPoint)]
		public override ElementPointPositionType PositionType
		{
			get
			{
				return base.PositionType;
			}
			set
			{
				// PinPoint cannot be the pin point's own position type, yet it is the declared
				// default, so the value must come from a constructor or the deserializing base.
				if(ElementPointPositionType.PinPoint == value)
					throw new ArgumentException("Cannot use ElementPointPositionType.PinPoint for pin point.", "value");
				base.PositionType		= value;
			}
		}

		#endregion
    }
}

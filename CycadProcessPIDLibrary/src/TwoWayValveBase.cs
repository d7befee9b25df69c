/*
 * Defines a diagram element that draws a two-way valve body with an input and an output connection
 * point on opposite sides. The element can also draw an optional actuator above or beside the
 * body, a size caption, a code caption in a rounded box, and a draggable oval tag with two text
 * lines. CalculateAllRects lays out every part into the protected rectangles from location,
 * scaleFactor and ValveDirection, and DrawShape only reads those rectangles. Property setters
 * raise changing and changed events, set dontRecalcScaleLoc, recalculate the layout and
 * invalidate. The yellow tag handle exists only while there is tag text and an actuator, and its
 * position follows moves and resizes of the element.
 */
namespace CycadProcessPIDLibrary
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.ComponentModel.Design;

	using IxdaLio.DrariRix;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.Serialization;
	using DorvoTec;

	/// <summary>
	/// Summary description for TwoWayValveBase.
	/// </summary>
	public class TwoWayValveBase : PIDLibBase
	{
		/// <summary>
		/// Unscaled dimensions shared by every instance. All layout is built from these two values
		/// times scaleFactor: a horizontal body is 0.8 m by 0.4 m, and a vertical body swaps them.
		/// </summary>
		private static MeasurementUnit valveWidth = new MeasurementUnit(0.8, MeasurementUnitType.Meter);
		private static MeasurementUnit valveHeight = new MeasurementUnit(0.4, MeasurementUnitType.Meter);

		/// <summary>
		/// Layout rectangles in absolute diagram coordinates, rebuilt by CalculateAllRects. A part
		/// that is not shown is reset to a default Rectangle2D, and the bounding-rectangle union
		/// and the drawing code treat that default as "absent".
		/// </summary>
		protected Rectangle2D valveRect;
		protected Rectangle2D actuatorRect;
		protected Rectangle2D actuatortextRect;
		protected Rectangle2D valveSizeTextRect;
		protected Rectangle2D valveCodeTextRect;

		/// <summary>
		/// Handle for dragging the tag oval. It is created when HasActText becomes true and removed
		/// by CheckActuatorTagControlPoint when it becomes false. Null means no handle is in
		/// ControlPoints.
		/// </summary>
		private ControlPoint cpActuatorTag;

		private string valveCode = "";
		private string valveSize = "";
		private string actTopText = "";
		private string actBottomText = "";
		/// <summary>
		/// Stored, cloned into nothing and serialized, but not used by the layout or drawing code
		/// in this class.
		/// </summary>
		private int processID = -1;
		private eActuatorType actuatorType = eActuatorType.None;
		private eTwoWayValveState valveState = eTwoWayValveState.Open;
		private eTwoWayValveDirection valveDirection = eTwoWayValveDirection.Right;

		/// <summary>
		/// Offsets are relative to the top-left of BoundingRectangle. CalculateAllRects swaps which
		/// end is input and which is output for Left/Right and Up/Down.
		/// </summary>
		private ConnectionPoint input = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.Relative, "");
		private ConnectionPoint output = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.Relative, "");

		/// <summary>
		/// Kept in untransformed form. The public ActuatorTagPosition property converts through
		/// GetInvertedPoint and GetTransformedPoint, while the layout and the location callback
		/// read this field directly.
		/// </summary>
		private IxdaLio.DrariRix.Geometry2D.Point2D actuatorTagPosition = Point2D.Empty;

		/// <summary>
		/// Default Constructor.
		/// </summary>
		[Description("Default Constructor.")]
		public TwoWayValveBase() : base()
		{
			//Overwrite the default size
			prevSize = new Size2D(valveWidth, valveHeight);
			// prevSize is set to the same size so the first OnSizePositionChanged sees an
			// unchanged size and only translates the tag.
			Size = new Size2D(valveWidth, valveHeight);

			// Before any layout runs, the body rectangle is simply the whole bounding rectangle,
			// so the connection offsets below land on its left and right edge midpoints.
			valveRect = BoundingRectangle;

			scaleFactor = 1.0f;
			MeasurementUnit lineWeight = new MeasurementUnit(0.5, MeasurementUnitType.Pixel);
			Style.OutlineProperties.Weight = new LineWeight(lineWeight);

			//set the font
			this.Style.TextProperties.Font = new Font("Arial", 8);

			//positioning the connection points
			Point2D point = new Point2D();
			// Same placement as the Right case of CalculateAllRects: input at the left edge,
			// vertically centred. For a 0.8 x 0.4 m body this gives offset (0, 0.2 m) for input
			// and (0.8 m, 0.2 m) for output.
			point.X = valveRect.Left - BoundingRectangle.Left;
			point.Y = valveRect.Center.Y - BoundingRectangle.Top;
			input.Offset = (Point2DExtended)(point);
			point.X = valveRect.Right - BoundingRectangle.Left;
			point.Y = valveRect.Center.Y - BoundingRectangle.Top;
			output.Offset = (Point2DExtended)(point);
		}

		/// <summary>
		/// Empty Constructor.
		/// </summary>
		[Description("Empty Constructor.")]
		protected TwoWayValveBase(StructuredDeserializationArchive archive) : base(archive) { }

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// The base part is written first, then this class's fields. DeserializeObjectInfo must
			// read them in exactly this order and with the same version.
			base.SerializeObjectInfo(archive);

			// Enums are written as their int values, so reordering enum members would change how
			// stored diagrams load.
			archive.WriteVersion(1, 0, 0, 1);
			archive.Write(valveCode);
			archive.Write(valveSize);
			archive.Write(processID);
			archive.Write((int)valveState);
			archive.Write((int)valveDirection);
			archive.Write((int)actuatorType);
			archive.Write(actTopText);
			archive.Write(actBottomText);
			DomSerializationHelper.WritePoint2D(archive, actuatorTagPosition);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			// The version and field order mirror SerializeObjectInfo one to one.
			archive.ReadVersion(1, 0, 0, 1);
			valveCode = archive.ReadString();
			valveSize = archive.ReadString();
			processID = archive.ReadInt32();
			valveState = (eTwoWayValveState)archive.ReadInt32();
			valveDirection = (eTwoWayValveDirection)archive.ReadInt32();
			actuatorType = (eActuatorType)archive.ReadInt32();
			actTopText = archive.ReadString();
			actBottomText = archive.ReadString();
			actuatorTagPosition = DomSerializationHelper.ReadPoint2D(archive);

			// Re-applies the Browsable flags for the loaded actuator type and recreates the tag
			// handle, which is not serialized itself, when the loaded texts and actuator type call
			// for one.
			CheckActuatorProperties(actuatorType);
			if ((cpActuatorTag == null) && HasActText())
			{
				cpActuatorTag = new ControlPoint(ElementPointPositionType.Custom, Point2DExtended.Empty);
				cpActuatorTag.FillColor = Color.Yellow;
				RaisePropertyChangingEvent("ControlPoints");
				ControlPoints.Add(cpActuatorTag);
				RaisePropertyChangedEvent("ControlPoints");
			}

			// Rebuilds all layout rectangles and connection offsets from the loaded direction,
			// texts and actuator type.
			CalculateAllRects();
		}

		[Category("Valve Data"),
		CycadElement,
		RefreshProperties(RefreshProperties.All)]
		public eActuatorType ActuatorType
		{
			get { return actuatorType; }
			set
			{
				if (value != actuatorType)
				{
					// The Browsable flags are switched before the change events, so listeners
					// refreshing the property grid already see the tag texts shown or hidden for
					// the new type.
					CheckActuatorProperties(value);
					RaisePropertyChangingEvent("ActuatorType", false);
					actuatorType = value;
					dontRecalcScaleLoc = true;
					// This must run after actuatorType is assigned, because HasActText returns
					// false whenever the type is None. That is how setting None removes the tag
					// handle.
					CheckActuatorTagControlPoint();
					CalculateAllRects();
					Invalidate();
					RaisePropertyChangedEvent("ActuatorType", false);
				}
			}
		}

		[Category("Valve Data"),
		CycadElement,
		Browsable(true),
		InvalidateOnChanged(true)]
		public string ValveCode
		{
			get { return valveCode; }
			set
			{
				if (value != valveCode)
				{
					RaisePropertyChangingEvent("ValveCode", false);
					// A layout pass is needed only when the caption appears (empty to non-empty)
					// or disappears (non-empty to empty). Changing one non-empty code for another
					// keeps the existing rectangles; the drawing code shrinks the font if the text
					// gets wider.
					if (!HasCodeText())
					{
						valveCode = value;
						dontRecalcScaleLoc = true;
						CalculateAllRects();
					}
					else
					{
						valveCode = value;
						if (value.Length == 0)
						{
							dontRecalcScaleLoc = true;
							CalculateAllRects();
						}
					}
					Invalidate();
					RaisePropertyChangedEvent("ValveCode", false);
				}
			}
		}

		[Category("Valve Data"),
		Browsable(true),
		CycadElement,
		InvalidateOnChanged(true)]
		public string ValveSize
		{
			get { return valveSize; }
			set
			{
				if (value != valveSize)
				{
					RaisePropertyChangingEvent("ValveSize", false);
					// Same rule as ValveCode: the layout is recalculated only when the size
					// caption appears or disappears.
					if (!HasSizeText())
					{
						valveSize = value;
						dontRecalcScaleLoc = true;
						CalculateAllRects();
					}
					else
					{
						valveSize = value;
						if (value.Length == 0)
						{
							dontRecalcScaleLoc = true;
							CalculateAllRects();
						}
					}
					Invalidate();
					RaisePropertyChangedEvent("ValveSize", false);
				}
			}
		}

		[Category("Valve Data"),
		CycadElement,
		Browsable(false),
		InvalidateOnChanged(true)]
		public string ActTopText
		{
			get { return actTopText; }
			set
			{
				if (value != actTopText)
				{
					RaisePropertyChangingEvent("ActTopText", false);
					// When the old text was empty, the tag may appear now, so the handle is
					// created before the layout pass so that the tag oval is placed at the handle
					// position. When the old text was non-empty, a new layout is needed only if
					// the text is cleared.
					if (actTopText.Length == 0)
					{
						actTopText = value;
						CheckActuatorTagControlPoint();
						dontRecalcScaleLoc = true;
						CalculateAllRects();
					}
					else
					{
						actTopText = value;
						CheckActuatorTagControlPoint();
						if (value.Length == 0)
						{
							dontRecalcScaleLoc = true;
							CalculateAllRects();
						}
					}
					HasActText();
					Invalidate();
					RaisePropertyChangedEvent("ActTopText", false);
				}
			}
		}

		[Category("Valve Data"),
		CycadElement,
		Browsable(false),
		InvalidateOnChanged(true)]
		public string ActBottomText
		{
			get { return actBottomText; }
			set
			{
				if (value != actBottomText)
				{
					RaisePropertyChangingEvent("ActBottomText", false);
					// Same pattern as ActTopText. HasActText looks at both texts, so clearing one
					// line keeps the tag while the other line still has text.
					if (actBottomText.Length == 0)
					{
						actBottomText = value;
						CheckActuatorTagControlPoint();
						dontRecalcScaleLoc = true;
						CalculateAllRects();
					}
					else
					{
						actBottomText = value;
						CheckActuatorTagControlPoint();
						if (value.Length == 0)
						{
							dontRecalcScaleLoc = true;
							CalculateAllRects();
						}
					}
					Invalidate();
					RaisePropertyChangedEvent("ActBottomText", false);
				}
			}
		}

		[Category("Valve Data"),
		CycadElement]
		public int ProcessID
		{
			get { return processID; }
			set
			{
				if (value != processID)
				{
					RaisePropertyChangingEvent("ProcessID", false);
					processID = value;
					Invalidate();
					RaisePropertyChangedEvent("ProcessID", false);
				}
			}
		}

		[Category("Valve Data"),
		CycadElement]
		public eTwoWayValveState ValveState
		{
			get { return valveState; }
			set
			{
				if (value != valveState)
				{
					RaisePropertyChangingEvent("ValveState", false);
					valveState = value;
					Invalidate();
					RaisePropertyChangedEvent("ValveState", false);
				}
			}
		}

		[Category("Valve Data"),
		CycadElement]
		public eTwoWayValveDirection ValveDirection
		{
			get { return valveDirection; }
			set
			{
				if (value != valveDirection)
				{
					RaisePropertyChangingEvent("ValveDirection", false);
					// Flipping between Left and Right keeps the user's tag position. Any change to
					// or from Up/Down moves the tag back to its default spot for the new
					// orientation, because PositionActuatorTagControlPoint reads the direction
					// that was just assigned.
					if (!((value == eTwoWayValveDirection.Left) &&
						(ValveDirection == eTwoWayValveDirection.Right)) &&
						!((value == eTwoWayValveDirection.Right) &&
						(ValveDirection == eTwoWayValveDirection.Left)))
					{
						valveDirection = value;
						PositionActuatorTagControlPoint();
					}
					else
					{
						valveDirection = value;
					}
					dontRecalcScaleLoc = true;
					CalculateAllRects();
					Invalidate();
					RaisePropertyChangedEvent("ValveDirection", false);
				}
			}
		}

		public override ElementCapabilities Capabilities
		{
			get { return base.Capabilities; }
		}

		public Point2D ActuatorTagPosition
		{
			set
			{
				// The incoming point is converted by GetInvertedPoint before it is stored and
				// compared, so the getter and setter work in transformed coordinates while the
				// field does not.
				Point2D point = GetInvertedPoint(value);
				if (actuatorTagPosition != point)
				{
					RaisePropertyChangingEvent("ActuatorTagPosition");
					// Reported as a size/position change as well as a property change, because
					// moving the tag can change the bounding rectangle on the next layout pass.
					RaiseSizePositionChangingEvent();
					actuatorTagPosition = point;
					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("ActuatorTagPosition");
				}
			}
			get
			{
				return GetTransformedPoint(actuatorTagPosition);
			}
		}

		protected override void OnSelectedStateChanged(EventArgs e)
		{
			// The Browsable flags are looked up by type rather than by instance. Re-applying them
			// when the selection changes makes the tag-text properties follow the actuator type of
			// the element being selected.
			CheckActuatorProperties(ActuatorType);

			base.OnSelectedStateChanged(e);
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// Offsets are recalculated before the connection points are added. Clearing first
			// means the element has exactly these two connection points, whatever the base class
			// built.
			CalculateAllRects();

			ConnectionPoints.Clear();
			ConnectionPoints.Add(input);
			ConnectionPoints.Add(output);
		}

		protected override void DrawShape(IRenderEngine engine)
		{
			// The base shape is drawn first, then the actuator, then the captions and the tag, so
			// the tag's leader line is drawn on top of the body.
			base.DrawShape(engine);
			if (ActuatorType != eActuatorType.None)
				DrawActuator(engine);

			DrawValveText(engine);
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			// Keeps the tag at the same relative spot when the element is moved or resized by the
			// user. Setters and CloneInternals set dontRecalcScaleLoc before their own layout
			// passes, so those bounding-rectangle changes skip this adjustment; within this class
			// only CloneInternals sets the flag back to false.
			if ((cpActuatorTag != null) && !dontRecalcScaleLoc)
			{
				// With the size unchanged, the move is a plain translation by the change in
				// location.
				if (Size == prevSize)
					actuatorTagPosition += BoundingRectangle.Location - prevLocation;
				else
				{
					// A resize maps the tag proportionally. For example, with prevLocation.X = 0,
					// prevSize width 2 and tag X = 1, a new rectangle at X = 10 with width 4 gives
					// (1 - 0) / 2 * 4 + 10 = 12, still halfway across.
					actuatorTagPosition.X = (actuatorTagPosition.X - prevLocation.X) /
						prevSize.Width * BoundingRectangle.Width + BoundingRectangle.X;
					actuatorTagPosition.Y = (actuatorTagPosition.Y - prevLocation.Y) /
						prevSize.Height * BoundingRectangle.Height + BoundingRectangle.Y;
				}
			}
			base.OnSizePositionChanged(e);
		}

		protected override void CalculateAllRects()
		{
			// Every direction value other than Left and Right is laid out as vertical.
			if ((ValveDirection == eTwoWayValveDirection.Left) ||
				(ValveDirection == eTwoWayValveDirection.Right))
				CalculateLeftRightRects();
			else
				CalculateUpDownRects();

			Point2D point = new Point2D();
			switch (ValveDirection)
			{
				// Left is Right mirrored: the output sits on the left edge and the input on the
				// right, both at the body's vertical centre.
				case eTwoWayValveDirection.Left:
					point.X = valveRect.Left - BoundingRectangle.Left;
					point.Y = valveRect.Center.Y - BoundingRectangle.Top;
					output.Offset = (Point2DExtended)(point);
					point.X = valveRect.Right - BoundingRectangle.Left;
					point.Y = valveRect.Center.Y - BoundingRectangle.Top;
					input.Offset = (Point2DExtended)(point);
					break;
				case eTwoWayValveDirection.Right:
					point.X = valveRect.Left - BoundingRectangle.Left;
					point.Y = valveRect.Center.Y - BoundingRectangle.Top;
					input.Offset = (Point2DExtended)(point);
					point.X = valveRect.Right - BoundingRectangle.Left;
					point.Y = valveRect.Center.Y - BoundingRectangle.Top;
					output.Offset = (Point2DExtended)(point);
					break;
				// Vertical bodies connect at top and bottom centre: Up takes input at the bottom
				// and output at the top, and Down is the reverse. For a 0.4 x 0.8 m body, the Up
				// input is at (0.2 m, 0.8 m) relative to a bounding rectangle that starts at the
				// body.
				case eTwoWayValveDirection.Up:
					point.X = valveRect.Center.X - BoundingRectangle.Left;
					point.Y = valveRect.Bottom - BoundingRectangle.Top;
					input.Offset = (Point2DExtended)(point);
					point.X = valveRect.Center.X - BoundingRectangle.Left;
					point.Y = valveRect.Top - BoundingRectangle.Top;
					output.Offset = (Point2DExtended)(point);
					break;
				case eTwoWayValveDirection.Down:
					point.X = valveRect.Center.X - BoundingRectangle.Left;
					point.Y = valveRect.Top - BoundingRectangle.Top;
					input.Offset = (Point2DExtended)(point);
					point.X = valveRect.Center.X - BoundingRectangle.Left;
					point.Y = valveRect.Bottom - BoundingRectangle.Top;
					output.Offset = (Point2DExtended)(point);
					break;
			}
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// Copying is skipped for any other type, after the base has copied its own part.
			if (!(shallowCopy is TwoWayValveBase))
			{
				return;
			}

			TwoWayValveBase castObject = shallowCopy as TwoWayValveBase;

			castObject.actuatorType = this.actuatorType;
			castObject.valveCode = this.valveCode;
			castObject.valveDirection = this.valveDirection;
			castObject.valveSize = this.valveSize;
			castObject.valveState = this.valveState;
			castObject.actBottomText = this.actBottomText;
			castObject.actTopText = this.actTopText;
			castObject.actuatorTagPosition = this.actuatorTagPosition;

			// The control point is not copied. The copy gets its own handle when its copied texts
			// and actuator type call for one.
			if ((castObject.cpActuatorTag == null) && castObject.HasActText())
			{
				castObject.cpActuatorTag = new ControlPoint(ElementPointPositionType.Custom, Point2DExtended.Empty);
				castObject.cpActuatorTag.FillColor = Color.Yellow;
				castObject.RaisePropertyChangingEvent("ControlPoints");
				castObject.ControlPoints.Add(castObject.cpActuatorTag);
				castObject.RaisePropertyChangedEvent("ControlPoints");
			}

			// The flag is raised for this layout pass so the copy's bounding rectangle is rebuilt,
			// then cleared so later moves and resizes of the copy rescale its tag.
			castObject.dontRecalcScaleLoc = true;
			castObject.CalculateAllRects();
			castObject.dontRecalcScaleLoc = false;
		}

		protected override ControlPointCollection BuildControlPoints()
		{
			return base.BuildControlPoints();
		}

		public override bool GetElementPointCallbackSupported(ElementPoint elementPoint)
		{
			// Only the tag handle is routed through these callbacks. Other element points fall
			// back to the base class.
			if (elementPoint == cpActuatorTag)
				return true;

			return base.GetElementPointCallbackSupported(elementPoint);
		}

		public override Point2D GetElementPointLocationCallback(ElementPoint elementPoint)
		{
			// Returns the stored, untransformed field rather than the ActuatorTagPosition getter.
			if (elementPoint == cpActuatorTag)
				return actuatorTagPosition;

			return base.GetElementPointLocationCallback(elementPoint);
		}

		public override bool CanMoveElementPointCallback(ElementPoint elementPoint, ref Size2D offset, bool allowAdjustingOffset)
		{
			// Accepts every move of every element point without changing the offset.
			return true;
		}

		public override void MoveElementPointCallback(ElementPoint elementPoint, Size2D offset)
		{
			if (elementPoint == cpActuatorTag)
			{
				// The move goes through the public property, so the offset applies in transformed
				// coordinates and the change events fire.
				Point2D tempPoint = ActuatorTagPosition;
				tempPoint.Offset((Point2D)offset);
				ActuatorTagPosition = tempPoint;

				// The oval size is set here before the layout pass, which rebuilds
				// actuatortextRect around the new tag position anyway.
				actuatortextRect.Width = valveWidth * 1.5 * scaleFactor;
				actuatortextRect.Height = valveWidth * scaleFactor;

				actuatortextRect.X = ActuatorTagPosition.X - actuatortextRect.Width / 2 * scaleFactor;
				actuatortextRect.Y = ActuatorTagPosition.Y - actuatortextRect.Height / 2 * scaleFactor;
				dontRecalcScaleLoc = true;
				CalculateAllRects();
			}
		}

		public override MeasurementUnitType UnitType
		{
			set
			{
				actuatorTagPosition.SetUnitType(value);

				base.UnitType = value;
			}
			get
			{
				return base.UnitType;
			}
		}

		#region Actuator Helpers.

		// The field behind BrowsableAttribute.Browsable: "browsable" in the .NET Framework, the
		// property's backing field in Mono.
		private static readonly System.Reflection.FieldInfo browsableField =
			typeof(BrowsableAttribute).GetField("browsable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) ??
			typeof(BrowsableAttribute).GetField("<Browsable>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		/// <summary>
		/// Checks to see, if the properties for the actuator has to be available.
		/// </summary>
		private void CheckActuatorProperties(eActuatorType value)
		{
			// Toggles the Browsable flag on the attribute objects TypeDescriptor returns for
			// ActTopText and ActBottomText, writing the private field through reflection. This
			// makes a property grid hide or show the tag texts.
			switch (value)
			{
				case eActuatorType.None:
					BrowsableAttribute attribute = (BrowsableAttribute)TypeDescriptor.GetProperties(this.GetType())["ActTopText"].Attributes[typeof(BrowsableAttribute)];
					browsableField.SetValue(attribute, false);
					attribute = (BrowsableAttribute)TypeDescriptor.GetProperties(this.GetType())["ActBottomText"].Attributes[typeof(BrowsableAttribute)];
					browsableField.SetValue(attribute, false);
					break;
				// Every actuator type that can carry the tag bubble makes the tag texts
				// browsable.
				case eActuatorType.Analogue:
				case eActuatorType.Pneumatic:
				case eActuatorType.Digital:
					BrowsableAttribute attribute2 = (BrowsableAttribute)TypeDescriptor.GetProperties(this.GetType())["ActTopText"].Attributes[typeof(BrowsableAttribute)];
					browsableField.SetValue(attribute2, true);
					attribute2 = (BrowsableAttribute)TypeDescriptor.GetProperties(this.GetType())["ActBottomText"].Attributes[typeof(BrowsableAttribute)];
					browsableField.SetValue(attribute2, true);
					break;
				// Any other actuator type leaves the flags as they were.
				default:
					return;
			}
		}

		private void CheckActuatorTagControlPoint()
		{
			// Adds or removes the tag handle so it matches HasActText. Each change to
			// ControlPoints is wrapped in changing and changed events.
			if (HasActText())
			{
				if (cpActuatorTag == null)
				{
					// A newly created tag starts at the default position for the current direction
					// and scale.
					PositionActuatorTagControlPoint();
					cpActuatorTag = new ControlPoint(ElementPointPositionType.Custom, Point2DExtended.Empty);
					cpActuatorTag.FillColor = Color.Yellow;
					RaisePropertyChangingEvent("ControlPoints");
					ControlPoints.Add(cpActuatorTag);
					RaisePropertyChangedEvent("ControlPoints");
				}
			}
			else
			{
				if (cpActuatorTag != null)
				{
					RaisePropertyChangingEvent("ControlPoints");
					ControlPoints.Remove(cpActuatorTag);
					RaisePropertyChangedEvent("ControlPoints");
					cpActuatorTag = null;
				}
			}
		}
		#endregion

		#region HasText Functions
		private bool HasCodeText() { return valveCode.Length > 0; }
		private bool HasSizeText() { return valveSize.Length > 0; }
		private bool HasActText()
		{
			// Requires at least one non-empty tag line and an actuator type other than None. Both
			// text fields are assumed non-null here.
			return ((actTopText.Length > 0) || (actBottomText.Length > 0)) && (ActuatorType != eActuatorType.None);
		}
		#endregion

		#region Rectangle Calculation
		private void PositionActuatorTagControlPoint()
		{
			Point2D point = new Point2D();

			// Default tag placement, up and to the right of the body when horizontal. At scale 1
			// it sits 1.2 m + 1 mm right of and 0.8 m + 0.5 mm above location.
			if ((valveDirection == eTwoWayValveDirection.Right) ||
				(valveDirection == eTwoWayValveDirection.Left))
			{
				point.X = location.X + (valveWidth * 1.5 + new MeasurementUnit(1, MeasurementUnitType.Millimeter)) * scaleFactor;
				point.Y = location.Y - (valveWidth + new MeasurementUnit(0.5, MeasurementUnitType.Millimeter)) * scaleFactor;
			}
			else
			{
				// Up places the tag to the left and Down to the right, each 1.2 m + 1 mm from
				// location, mirroring where CalculateUpDownRects puts the actuator.
				if(ValveDirection == eTwoWayValveDirection.Up)
					point.X = location.X - (valveWidth * 1.5 + new MeasurementUnit(1, MeasurementUnitType.Millimeter)) * scaleFactor;
				else
					point.X = location.X + (valveWidth + valveHeight + new MeasurementUnit(1, MeasurementUnitType.Millimeter)) * scaleFactor;

				point.Y = location.Y - (valveHeight + new MeasurementUnit(0.5, MeasurementUnitType.Millimeter)) * scaleFactor;
			}

			// Assigned through the property, so the point goes through GetInvertedPoint and raises
			// the change events.
			ActuatorTagPosition = point;
		}

		private void CalculateLeftRightRects()
		{
			Rectangle2D emptyRect = new Rectangle2D();

			//the valvesize
			valveRect.X = location.X;
			valveRect.Y = location.Y;
			// The horizontal body at scale 1 is 0.8 m wide and 0.4 m high, with its top-left
			// corner at location.
			valveRect.Width = valveWidth * scaleFactor;
			valveRect.Height = valveHeight * scaleFactor;

			//the size text rectangle
			if (HasSizeText())
			{
				valveSizeTextRect.X = location.X;
				// The size caption goes below the body: its top is the body centre plus 0.4 m +
				// 0.5 mm, which is 0.2 m + 0.5 mm under the body's lower edge at scale 1.
				valveSizeTextRect.Y = valveRect.Center.Y + (valveHeight + new MeasurementUnit(0.5, MeasurementUnitType.Millimeter)) * scaleFactor;
				valveSizeTextRect.Width = valveWidth * scaleFactor;
				valveSizeTextRect.Height = valveHeight * scaleFactor;
			}
			else
			{
				valveSizeTextRect = emptyRect;
			}

			//the code text rectangle
			if (HasCodeText())
			{
				// Digital and Analogue actuators sit over the body's middle, so the code caption
				// moves 1.2 * 0.8 = 0.96 m to the left of location to stay clear. Other types keep
				// it aligned with the body.
				if (actuatorType == eActuatorType.Digital || actuatorType == eActuatorType.Analogue)
				{
					valveCodeTextRect.X = location.X - 1.2 * valveWidth * scaleFactor;
				}
				else
				{
					valveCodeTextRect.X = location.X;
				}

				// The code caption sits above the body, 0.4 m + 0.5 mm up at scale 1.
				valveCodeTextRect.Y = location.Y - (valveHeight + new MeasurementUnit(0.5, MeasurementUnitType.Millimeter)) * scaleFactor;
				valveCodeTextRect.Width = valveWidth * scaleFactor;
				valveCodeTextRect.Height = valveHeight * scaleFactor;
			}
			else
			{
				valveCodeTextRect = emptyRect;
			}

			//the actuator text rectangle
			if (HasActText())
			{
				// The tag oval is 1.2 m by 0.8 m at scale 1 and is centred on the transformed tag
				// position.
				actuatortextRect.Width = valveWidth * 1.5 * scaleFactor;
				actuatortextRect.Height = valveWidth * scaleFactor;

				actuatortextRect.X = this.ActuatorTagPosition.X - actuatortextRect.Width / 2;
				actuatortextRect.Y = this.ActuatorTagPosition.Y - actuatortextRect.Height / 2;
			}
			else
			{
				actuatortextRect = emptyRect;
			}

			//the actuator rectangle
			if (actuatorType != eActuatorType.None)
			{
				// The actuator is 0.4 m wide and centred over the body: (0.4 - 0.2) = 0.2 m in
				// from location, so it spans 0.2 to 0.6 m of the 0.8 m body.
				actuatorRect.X = location.X + (valveWidth / 2.0 - valveHeight / 2) * scaleFactor;
				actuatorRect.Width = valveHeight * scaleFactor;
				if (actuatorType == eActuatorType.Digital)
				{
					// Digital is a 0.8 m tall box whose bottom is 0.4 m above the body top,
					// leaving room for the stem drawn down to the body centre.
					actuatorRect.Y = location.Y - (valveWidth + valveHeight) * scaleFactor;
					actuatorRect.Height = (valveHeight * scaleFactor) * 2.0;
				}
				else
				{
					// Other types use a 0.4 m square whose top is 0.6 m above location, so its
					// lower edge is 0.2 m above the body.
					actuatorRect.Y = location.Y - (valveWidth - 0.5 * valveHeight) * scaleFactor;
					actuatorRect.Height = valveHeight * scaleFactor;
				}
			}
			else
			{
				actuatorRect = emptyRect;
			}

			//calculate the bounding rect
			if (dontRecalcScaleLoc)
			{
				// The bounding rectangle is rebuilt only when a caller has set dontRecalcScaleLoc.
				// Otherwise the base owns it, for example during a user resize.
				Rectangle2D rect = new Rectangle2D();
				rect.Union(valveRect);
				if (valveSizeTextRect != emptyRect)
					rect.Union(valveSizeTextRect);
				if (valveCodeTextRect != emptyRect)
					rect.Union(valveCodeTextRect);
				if (actuatorRect != emptyRect)
					rect.Union(actuatorRect);
				if (actuatortextRect != emptyRect)
					rect.Union(actuatortextRect);

				BoundingRectangle = rect;
				// Storing the new location and size makes the next OnSizePositionChanged measure
				// its change from this layout.
				prevLocation = BoundingRectangle.Location;
				prevSize = rect.Size;
			}
		}

		private void CalculateUpDownRects()
		{
			Rectangle2D emptyRect = new Rectangle2D();

			//the valvesize
			valveRect.X = location.X;
			valveRect.Y = location.Y;
			// The body is turned on its side, so the 0.8 and 0.4 are swapped compared with
			// CalculateLeftRightRects.
			valveRect.Width = valveHeight * scaleFactor;
			valveRect.Height = valveWidth * scaleFactor;

			//the size text rectangle
			if (HasSizeText())
			{
				// Vertical bodies put the size caption beside the body: Up puts it to the right,
				// 0.4 m + 0.5 mm from location, and Down puts its 0.8 m width to the left so it
				// ends 0.5 mm before the body.
				if (ValveDirection == eTwoWayValveDirection.Up)
					valveSizeTextRect.X = location.X + (valveHeight + new MeasurementUnit(0.5, MeasurementUnitType.Millimeter)) * scaleFactor;
				else
					valveSizeTextRect.X = location.X - (valveWidth + new MeasurementUnit(0.5, MeasurementUnitType.Millimeter)) * scaleFactor;

				// The caption is centred vertically on the body: centre minus half of 0.4 m.
				valveSizeTextRect.Y = valveRect.Center.Y - valveHeight * scaleFactor / 2;
				valveSizeTextRect.Width = valveWidth * scaleFactor;
				valveSizeTextRect.Height = valveHeight * scaleFactor;
			}
			else
			{
				valveSizeTextRect = emptyRect;
			}

			//the code text rectangle
			if (HasCodeText())
			{
				// The code caption goes on the side opposite the size caption, 1 mm away from the
				// body.
				if (ValveDirection == eTwoWayValveDirection.Up)
					valveCodeTextRect.X = location.X - (valveWidth + new MeasurementUnit(1.0, MeasurementUnitType.Millimeter)) * scaleFactor;
				else
					valveCodeTextRect.X = location.X + (valveHeight + new MeasurementUnit(1.0, MeasurementUnitType.Millimeter)) * scaleFactor;

				// With Digital or Analogue, the caption drops by 0.3 m (1.5 * 0.4 / 2) from the
				// centred position so it does not overlap the actuator stem.
				if (actuatorType == eActuatorType.Digital || actuatorType == eActuatorType.Analogue)
				{
					valveCodeTextRect.Y = valveRect.Center.Y + 1.5f * valveHeight * scaleFactor / 2;
				}
				else
				{
					valveCodeTextRect.Y = valveRect.Center.Y - valveHeight * scaleFactor / 2;
				}

				valveCodeTextRect.Width = valveWidth * scaleFactor;
				valveCodeTextRect.Height = valveHeight * scaleFactor;
			}
			else
			{
				valveCodeTextRect = emptyRect;
			}

			//the actuator text rectangle
			if (HasActText())
			{
				actuatortextRect.Width = valveWidth * 1.5 * scaleFactor;
				actuatortextRect.Height = valveWidth * scaleFactor;

				actuatortextRect.X = this.ActuatorTagPosition.X - actuatortextRect.Width / 2;
				actuatortextRect.Y = this.ActuatorTagPosition.Y - actuatortextRect.Height / 2;
			}
			else
			{
				actuatortextRect = emptyRect;
			}

			//the actuator rectangle
			if (actuatorType != eActuatorType.None)
			{
				// For Up, the actuator is on the left of the body. Analogue is a 0.4 m box from
				// -0.6 to -0.2 m, and other types are a 0.8 m box from -1.2 to -0.4 m relative to
				// location.X.
				if (ValveDirection == eTwoWayValveDirection.Up)
				{
					if (ActuatorType == eActuatorType.Analogue)
					{
						actuatorRect.X = location.X - 0.75 * valveWidth * scaleFactor;
						actuatorRect.Width = valveHeight * scaleFactor;
					}
					else
					{
						actuatorRect.X = location.X - 1.5 * valveWidth * scaleFactor;
						actuatorRect.Width = valveWidth * scaleFactor;
					}
				}
				else
				{
					if (ActuatorType == eActuatorType.Analogue)
					{
						// For Down, the actuator is on the right. Analogue spans 0.6 to 1.0 m, and
						// other types span 0.8 to 1.6 m, against a body that is 0.4 m wide.
						actuatorRect.X = location.X + 0.75 * valveWidth * scaleFactor;
						actuatorRect.Width = valveHeight * scaleFactor;
					}
					else
					{
						actuatorRect.X = location.X + 1.0 * valveWidth * scaleFactor;
						actuatorRect.Width = valveWidth * scaleFactor;
					}
				}				
				// Every vertical actuator is 0.4 m tall and centred on the body's vertical centre.
				actuatorRect.Height = valveHeight * scaleFactor;
				actuatorRect.Y = valveRect.Center.Y - valveHeight / 2 * scaleFactor;
			}
			else
			{
				actuatorRect = emptyRect;
			}

			//calculate the bounding rect
			if (dontRecalcScaleLoc)
			{
				Rectangle2D rect = new Rectangle2D();
				rect.Union(valveRect);
				if (valveSizeTextRect != emptyRect)
					rect.Union(valveSizeTextRect);
				if (valveCodeTextRect != emptyRect)
					rect.Union(valveCodeTextRect);
				if (actuatorRect != emptyRect)
					rect.Union(actuatorRect);
				if (actuatortextRect != emptyRect)
					rect.Union(actuatortextRect);

				BoundingRectangle = rect;
				prevLocation = BoundingRectangle.Location;
				prevSize = rect.Size;
			}
		}
		#endregion

		#region Draw Helpers
		private Size2D GetSizeOfSizeText(IRenderEngine engine)
		{
			// Installs a font scaled by scaleFactor on the engine and leaves it installed. The
			// caller must restore originalFont after drawing. The measured size it returns is not
			// used.
			Font originalFont = engine.Graphics.TextProperties.Font;
			if (scaleFactor != 1f)
			{
				Font newFont = new System.Drawing.Font(originalFont.FontFamily, Style.TextProperties.Font.Size * scaleFactor, originalFont.Style, originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
				engine.Graphics.TextProperties.Font = newFont;
			}

			return Rendering.MeasureString(engine, valveSize);
		}

		private void DrawActuator(IRenderEngine engine)
		{
			Point2D point1, point2;
			// Digital draws a box with a line across its middle and a stem from its centre to the
			// body centre. The line and stem run horizontally or vertically depending on
			// orientation.
			if (ActuatorType == eActuatorType.Digital)
			{
				ElementRectangle rect = new ElementRectangle(actuatorRect);
				rect.Style.OutlineProperties.Weight = Style.OutlineProperties.Weight;
				rect.Render(engine);

				if ((ValveDirection == eTwoWayValveDirection.Left) ||
					(ValveDirection == eTwoWayValveDirection.Right))
				{
					point1 = new Point2D();
					point2 = new Point2D();
					point1.X = actuatorRect.X;
					point1.Y = actuatorRect.Center.Y;
					point2.X = actuatorRect.X + actuatorRect.Width;
					point2.Y = actuatorRect.Center.Y;
					Rendering.DrawLine(engine, point1, point2);
					point1.X = actuatorRect.Center.X;
					point1.Y = actuatorRect.Center.Y;
					point2.X = actuatorRect.Center.X;
					point2.Y = valveRect.Center.Y;
					Rendering.DrawLine(engine, point1, point2);
				}
				else
				{
					point1 = new Point2D();
					point2 = new Point2D();
					point1.X = actuatorRect.Center.X;
					point1.Y = actuatorRect.Y;
					point2.X = actuatorRect.Center.X;
					point2.Y = actuatorRect.Bottom;
					Rendering.DrawLine(engine, point1, point2);
					point1.X = actuatorRect.Center.X;
					point1.Y = actuatorRect.Center.Y;
					point2.X = valveRect.Center.X;
					point2.Y = actuatorRect.Center.Y;
					Rendering.DrawLine(engine, point1, point2);
				}

			}
			else
			{
				// Every non-Digital type draws an arc in actuatorRect plus a chord across it and a
				// stem to the body. Horizontal bodies use the arc from 180 degrees with a
				// 180-degree sweep.
				if ((ValveDirection == eTwoWayValveDirection.Left) ||
					(ValveDirection == eTwoWayValveDirection.Right))
				{
					Rendering.DrawArc(engine, actuatorRect, 180, 180);
					point1 = new Point2D();
					point2 = new Point2D();
					point1.X = actuatorRect.X;
					point1.Y = actuatorRect.Center.Y;
					point2.X = actuatorRect.Right;
					point2.Y = actuatorRect.Center.Y;
					Rendering.DrawLine(engine, point1, point2);
					point1.X = actuatorRect.Center.X;
					point1.Y = actuatorRect.Center.Y;
					point2.X = actuatorRect.Center.X;
					point2.Y = valveRect.Center.Y;
					Rendering.DrawLine(engine, point1, point2);
				}
				else
				{
					Point2D p1 = new Point2D(), p2 = new Point2D();

					p1.X = actuatorRect.Center.X;
					p1.Y = actuatorRect.Y;
					p2.X = actuatorRect.Center.X;
					p2.Y = actuatorRect.Bottom;
					Rendering.DrawLine(engine, p1, p2);

					// Up and Down use arcs starting at 90 and 270 degrees respectively, so the
					// curve faces away from the body on each side.
					if (valveDirection == eTwoWayValveDirection.Up)
					{
						Rendering.DrawArc(engine, actuatorRect, 90, 180);
						p1.X = actuatorRect.Center.X;
						p1.Y = actuatorRect.Center.Y;
						p2.X = valveRect.Center.X;
						p2.Y = actuatorRect.Center.Y;
						Rendering.DrawLine(engine, p1, p2);
					}
					else
					{
						Rendering.DrawArc(engine, actuatorRect, 270, 180);
						p1.X = actuatorRect.Center.X;
						p1.Y = actuatorRect.Center.Y;
						p2.X = valveRect.Center.X;
						p2.Y = actuatorRect.Center.Y;
						Rendering.DrawLine(engine, p1, p2);
					}
				}
			}
		}

		private void DrawValveText(IRenderEngine engine)
		{
			// Every font change below is undone by assigning this font back, so later drawing is
			// not left with a scaled font.
			Font originalFont = engine.Graphics.TextProperties.Font;

			//draw the size text
			if(HasSizeText())
			{
				// The call is made for its side effect of installing the scaled font before
				// DrawString.
				GetSizeOfSizeText(engine);
				Rendering.DrawString(engine, valveSize, valveSizeTextRect);
				if (scaleFactor != 1f)
					engine.Graphics.TextProperties.Font = originalFont;
			}

			//draw the code text
			if (HasCodeText())
			{
				ElementRectangle rect = new ElementRectangle(valveCodeTextRect);
				rect.Style.OutlineProperties.Weight = Style.OutlineProperties.Weight;
				// Rounding the outline by half the rectangle's height gives the code box fully
				// rounded ends.
				rect.Style.OutlineProperties.Rounding = (MeasurementUnitExtended)(valveCodeTextRect.Height / 2);
				rect.Render(engine);

				if (scaleFactor != 1f)
				{
					// Below scale 0.1 the font stops shrinking with the element and stays at 0.1
					// of the style size.
					Single calcScale = scaleFactor;
					if (scaleFactor < 0.1)
						calcScale = 0.1f;
					Font newFont = new System.Drawing.Font(originalFont.FontFamily, Style.TextProperties.Font.Size * calcScale, originalFont.Style, originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
					engine.Graphics.TextProperties.Font = newFont;
				}

				Size2D sizeOfCode = Rendering.MeasureString(engine, valveCode);
				// Text wider than 80% of its box is shrunk to fit. For example, a 20 mm box with
				// text measuring 24 mm gives a factor of 16 / 24, about 0.67, so an 8 pt font at
				// scale 1 becomes about 5.3 pt.
				if (sizeOfCode.Width.Millimeter > valveCodeTextRect.Width.Millimeter * 0.8)
				{
					Single fontFactor = (Single)(valveCodeTextRect.Width.Millimeter * 0.8 / sizeOfCode.Width.Millimeter);
					Font newFont = new System.Drawing.Font(originalFont.FontFamily, Style.TextProperties.Font.Size * fontFactor * scaleFactor, originalFont.Style, originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
					engine.Graphics.TextProperties.Font = newFont;
				}

				Rendering.DrawString(engine, valveCode, valveCodeTextRect);
				engine.Graphics.TextProperties.Font = originalFont;
			}

			//draw the actuator tag
			if (HasActText() && !actuatortextRect.IsEmpty)
			{
				Point2D point1 = new Point2D(), point2 = new Point2D();
				point1.X = actuatortextRect.Center.X;
				point1.Y = actuatortextRect.Center.Y;
				point2.X = valveRect.Center.X;
				point2.Y = valveRect.Center.Y;
				Rendering.DrawLine(engine, point1, point2);

				ElementEllipse oval = new ElementEllipse(actuatortextRect);
				oval.Style.OutlineProperties.Weight = Style.OutlineProperties.Weight;
				oval.Render(engine);
				if (actTopText.Length > 0)
				{
					Rectangle2D textrect = new Rectangle2D();
					// The top line sits in the oval's upper half, inset 8% on each side
					// horizontally and 8% of the half-height from the top, with a height of 84% of
					// the half-height.
					textrect.X = actuatortextRect.X + 0.08 * actuatortextRect.Width;
					textrect.Y = actuatortextRect.Y + 0.16 * actuatortextRect.Height / 2;
					textrect.Width = 0.84 * actuatortextRect.Width;
					textrect.Height = 0.84 * actuatortextRect.Height / 2;

					if (scaleFactor != 1f)
					{
						Single calcScale = scaleFactor;
						if (scaleFactor < 0.1)
							calcScale = 0.1f;
						Font newFont = new System.Drawing.Font(originalFont.FontFamily, Style.TextProperties.Font.Size * calcScale, originalFont.Style, originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
						engine.Graphics.TextProperties.Font = newFont;
					}

					Size2D sizeOfCode = Rendering.MeasureString(engine, actTopText);
					if (sizeOfCode.Width.Millimeter > textrect.Width.Millimeter * 0.8)
					{
						Single fontFactor = (Single)(textrect.Width.Millimeter * 0.8 / sizeOfCode.Width.Millimeter);
						Font newFont = new System.Drawing.Font(originalFont.FontFamily, Style.TextProperties.Font.Size * fontFactor * scaleFactor, originalFont.Style, originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
						engine.Graphics.TextProperties.Font = newFont;
					}

					Rendering.DrawString(engine, actTopText, textrect);

					engine.Graphics.TextProperties.Font = originalFont;
				}
				if (actBottomText.Length > 0)
				{
					Rectangle2D textrect = new Rectangle2D();
					textrect.X = actuatortextRect.X + 0.08 * actuatortextRect.Width;
					// The bottom line uses the same inset and size but starts at the oval's
					// vertical centre, so the two lines split the oval into halves.
					textrect.Y = actuatortextRect.Center.Y;
					textrect.Width = 0.84 * actuatortextRect.Width;
					textrect.Height = 0.84 * actuatortextRect.Height / 2;

					if (scaleFactor != 1f)
					{
						Single calcScale = scaleFactor;
						if (scaleFactor < 0.1)
							calcScale = 0.1f;
						Font newFont = new System.Drawing.Font(originalFont.FontFamily, Style.TextProperties.Font.Size * calcScale, originalFont.Style, originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
						engine.Graphics.TextProperties.Font = newFont;
					}

					Size2D sizeOfCode = Rendering.MeasureString(engine, actBottomText);
					if (sizeOfCode.Width.Millimeter > textrect.Width.Millimeter * 0.8)
					{
						Single fontFactor = (Single)(textrect.Width.Millimeter * 0.8 / sizeOfCode.Width.Millimeter);
						Font newFont = new System.Drawing.Font(originalFont.FontFamily, Style.TextProperties.Font.Size * fontFactor * scaleFactor, originalFont.Style, originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
						engine.Graphics.TextProperties.Font = newFont;
					}

					Rendering.DrawString(engine, actBottomText, textrect);

					engine.Graphics.TextProperties.Font = originalFont;
				}
			}
		}
		#endregion
	}
}

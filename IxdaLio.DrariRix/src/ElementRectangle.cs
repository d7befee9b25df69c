namespace IxdaLio.DrariRix
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	
	using IxdaLio.DrariRix.Actions;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.Serialization;


	#region ElementRectangle class

	/// <summary>
	///  The element 'Rectangle'.
	/// </summary>
	[Description("Rectangle")]
	public class ElementRectangle : PrimitiveElement, ITraversableHierarchicalObject, ICloneable
	{
		#region private data
		/// <summary>
		/// Geometry rectangle.
		/// </summary>
		private Rectangle2D rectangle;
		#endregion


		#region public class logic
		/// <summary>
		/// Constructor.
		/// </summary>
		public ElementRectangle()
		{
			rectangle = Rectangle2D.Empty;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public ElementRectangle(Rectangle2D rectangle)
		{
			this.rectangle = rectangle;
		}
		#endregion

		
		#region protected class logic
		[Description("Constructor.")]
		protected ElementRectangle(StructuredDeserializationArchive archive):base(archive)
		{
		}

		protected Polyspline BuildRoundedRectangle(MeasurementUnitExtended roundingSettings)
		{
			Rectangle2D r = InternalRectangle;
			IMeasurementUnit rounding = MeasurementUnit.Empty;

			// Determine the rounding value
			//
			if(roundingSettings.IsAbsoluteValue)
			{
				rounding = roundingSettings.AbsoluteValue;
				// An absolute rounding is converted to world units only when the element is on a
				// page; otherwise it is used as given.
				if(Page != null)
					rounding = Page.PageToWorld(rounding);
			}
			else
			{
				// A relative rounding is a percentage of the shorter side. For example, 200 x 100
				// with 20% gives 100 * 0.2 = 20.
				if(r.Width > r.Height)
					rounding = r.Height * (roundingSettings.RelativeValue.Value / 100d);
				else
					rounding = r.Width * (roundingSettings.RelativeValue.Value / 100d);
			}


			// Check the cache
			//
			string cachePrefix = "RoundedRectangle_" + InternalRectangle.ToString() + "-" + rounding.ToString();
			if(Cache.Contains(cachePrefix))
			{
				return (Polyspline)Cache[cachePrefix];
			}

			Polyspline p = BuildRoundedRectangle(r, rounding);
			// The built outline takes the element's unit type before it is cached, so cached and
			// fresh results share units.
			p.SetUnitType( UnitType );

			// Cache the polyspline
			//
			Cache.Add(cachePrefix, p, false);

			return p;
		}

		/// <summary>
		/// Builds a rectangle with rounded corners.
		/// </summary>
		public static Polyspline BuildRoundedRectangle(Rectangle2D rect, IMeasurementUnit rounding)
		{
			return BuildRoundedRectangle(rect, rounding, rounding, rounding, rounding);
		}
		/// <summary>
		/// Builds a rectangle with rounded corners.
		/// </summary>
		public static Polyspline BuildRoundedRectangle(Rectangle2D rect, IMeasurementUnit roundingTopLeft, IMeasurementUnit roundingTopRight, IMeasurementUnit roundingBottomRight, IMeasurementUnit roundingBottomLeft)
		{
			Polyspline roundRectGeometry = new Polyspline();

			// A rectangle without width or height degenerates to a line
			//
			if(rect.Width.IsEmpty || rect.Height.IsEmpty)
			{
				roundRectGeometry.AddToTail(new Line(rect.Location, new Point2D(rect.Right, rect.Bottom)));
				return roundRectGeometry;
			}

			// Check the values
			//
			Size2D roundTopLeft = new Size2D(roundingTopLeft, roundingTopLeft);
			// Each radius is clamped to half the side so the arcs of opposite corners cannot
			// overlap. For example, width 40 and rounding 30 clamp to 20, giving an arc rectangle
			// 40 wide that spans the whole side.
			if(roundTopLeft.Width > rect.Width / 2)
				roundTopLeft.Width = rect.Width / 2;
			if(roundTopLeft.Height > rect.Height / 2)
				roundTopLeft.Height = rect.Height / 2;
			Size2D roundTopLeftSize = new Size2D(
				roundTopLeft.Width * 2, 
				roundTopLeft.Height * 2);

			Size2D roundTopRight = new Size2D(roundingTopRight, roundingTopRight);
			if(roundTopRight.Width > rect.Width / 2)
				roundTopRight.Width = rect.Width / 2;
			if(roundTopRight.Height > rect.Height / 2)
				roundTopRight.Height = rect.Height / 2;
			Size2D roundTopRightSize = new Size2D(
				roundTopRight.Width * 2, 
				roundTopRight.Height * 2);

			Size2D roundBottomRight = new Size2D(roundingBottomRight, roundingBottomRight);
			if(roundBottomRight.Width > rect.Width / 2d)
				roundBottomRight.Width = rect.Width / 2d;
			if(roundBottomRight.Height > rect.Height / 2d)
				roundBottomRight.Height = rect.Height / 2d;
			Size2D roundBottomRightSize = new Size2D(
				roundBottomRight.Width * 2, 
				roundBottomRight.Height * 2);

			Size2D roundBottomLeft = new Size2D(roundingBottomLeft, roundingBottomLeft);
			if(roundBottomLeft.Width > rect.Width / 2)
				roundBottomLeft.Width = rect.Width / 2;
			if(roundBottomLeft.Height > rect.Height / 2)
				roundBottomLeft.Height = rect.Height / 2;
			Size2D roundBottomLeftSize = new Size2D(
				roundBottomLeft.Width * 2, 
				roundBottomLeft.Height * 2);


			// Calculate arc rectangles
			//
			Rectangle2D arc1Rect = new Rectangle2D(
				rect.Location,
				roundTopLeftSize);
			// The third point of each arc is taken on the ellipse of its arc rectangle at a fixed
			// angle, and it defines the bend between the arc's start and end points. A corner
			// whose arc rectangle has zero width or height gets no arc, so the edges meet at a
			// sharp corner.
			if((!arc1Rect.Width.IsEmpty) && (!arc1Rect.Height.IsEmpty))
				roundRectGeometry.AddToTail(
					new CircularArc(
					new Point2D(
					rect.Left,
					rect.Top + roundTopLeft.Height),
					new Point2D(
					rect.Left + roundTopLeft.Width,
					rect.Top), Arc.CalculatePoint(new Angle(225, AngleUnitType.Degree), arc1Rect, arc1Rect.GetUnitType())));

			// A straight top edge is added only if the two corner radii leave part of the side
			// uncovered. If they consume the full width, the arcs meet directly.
			if(rect.Width != roundTopLeft.Width + roundTopRight.Width)
				roundRectGeometry.AddToTail(new Line(
					(Point2D)new Point2D(
					rect.Left + roundTopLeft.Width,
					rect.Top),
					new Point2D(
					rect.Right - roundTopRight.Width,
					rect.Top)));

			Rectangle2D arc2Rect = new Rectangle2D(
				new Point2D(
				rect.Right - roundTopRightSize.Width,
				rect.Top),
				roundTopRightSize);
			if((!arc2Rect.Width.IsEmpty) && (!arc2Rect.Height.IsEmpty))
				roundRectGeometry.AddToTail(new CircularArc(
					new Point2D(
					rect.Right - roundTopRight.Width,
					rect.Top),
					new Point2D(
					rect.Right,
					rect.Top + roundTopRight.Height), Arc.CalculatePoint(new Angle(315, AngleUnitType.Degree), arc2Rect, arc2Rect.GetUnitType())));

			if(rect.Height != roundTopRight.Height + roundBottomRight.Height)
				roundRectGeometry.AddToTail(new Line(
					new Point2D(
					rect.Right,
					rect.Top + roundTopRight.Height),
					new Point2D(
					rect.Right,
					rect.Bottom - roundBottomRight.Height)));

			Rectangle2D arc3Rect = new Rectangle2D(
				new Point2D(
				rect.Right - roundBottomRightSize.Width,
				rect.Bottom - roundBottomRightSize.Height),
				roundBottomRightSize);
			if((!arc3Rect.Width.IsEmpty) && (!arc3Rect.Height.IsEmpty))
				roundRectGeometry.AddToTail(new CircularArc(
					new Point2D(
					rect.Right,
					rect.Bottom - roundBottomRight.Height),
					new Point2D(
					rect.Right - roundBottomRight.Width,
					rect.Bottom),
					Arc.CalculatePoint(new Angle(45, AngleUnitType.Degree), arc3Rect, arc3Rect.GetUnitType())));

			if(rect.Width != roundBottomRight.Width + roundBottomLeft.Width)
				roundRectGeometry.AddToTail(new Line(
					new Point2D(
					rect.Right - roundBottomRight.Width,
					rect.Bottom),
					new Point2D(
					rect.Left + roundBottomLeft.Width,
					rect.Bottom)));

			Rectangle2D arc4Rect = new Rectangle2D(
				new Point2D(
				rect.Left, 
				rect.Bottom - roundBottomLeftSize.Height),
				roundBottomLeftSize);
			// When the left side has no straight segment (both left radii together equal the
			// height), the bottom-left arc itself closes the figure in the else branch. Otherwise
			// the arc is added first and the closing line runs up the left edge to where the
			// top-left arc starts.
			if(rect.Height != roundBottomLeft.Height + roundTopLeft.Height)
			{
				if((!arc4Rect.Width.IsEmpty) && (!arc4Rect.Height.IsEmpty))
					roundRectGeometry.AddToTail(new CircularArc(
						new Point2D(
						rect.Left + roundBottomLeft.Width,
						rect.Bottom),
						new Point2D(
						rect.Left,
						rect.Bottom - roundBottomLeft.Height),
						Arc.CalculatePoint(new Angle(135, AngleUnitType.Degree), arc4Rect, arc4Rect.GetUnitType())));

				roundRectGeometry.CloseFigure(new Line((Point2D)new Point2D(
					rect.Left,
					rect.Bottom - roundBottomLeft.Height),
					new Point2D(
					rect.Left,
					rect.Top + roundTopLeft.Height)));
			}
			else
			{
				roundRectGeometry.CloseFigure(new CircularArc(
					new Point2D(
					rect.Left + roundBottomLeft.Width,
					rect.Bottom),
					new Point2D(
					rect.Left,
					rect.Bottom - roundBottomLeft.Height),
					Arc.CalculatePoint(new Angle(135, AngleUnitType.Degree), arc4Rect, arc4Rect.GetUnitType())));
			}
			return roundRectGeometry;
		}
		#endregion


		#region public implementation
		/// <summary>
		/// Determines whether the element can be converted to closed figure (if false is returned, it doesn't mean that the element must be an open figure).
		/// </summary>
		/// <returns>True if the element can be converted to closed figure.</returns>
		public override bool CanConvertToClosedFigure()
		{
			return false;
		}
		/// <summary>
		/// Determines whether the element can be converted to open figure (if false is returned, it doesn't mean that the element must be closed figure).
		/// </summary>
		/// <returns>True if the element can be converted to open figure.</returns>
		public override bool CanConvertToOpenFigure()
		{
			return false;
		}
		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu (activeObjects, context, interactiveLogicalLocation, menu);

			if(context == ContextMenuContext.GeneralContext)
			{
				bool addToPolygonEntry = CanBeConverted();
				// With several objects selected, the entry appears only if every one is a
				// rectangle and at least one of them can be converted.
				if(ContextMenuObjects.Count > 1)
				{
					foreach(object o in ContextMenuObjects)
					{
						if(!(o is ElementRectangle))
						{
							addToPolygonEntry = false;
							break;
						}
						else if(!addToPolygonEntry)
							if((o as ElementRectangle).CanBeConverted())
								addToPolygonEntry = true;
					}
				}
				if(addToPolygonEntry)
				{
					MenuItem mi = null;
					// The separator is added only when other items exist, and it goes directly
					// below the new entry at index 0.
					bool needSeparator = menu.MenuItems.Count > 0;
					// The choice of command depends on this element's rounding only, not on the
					// other selected objects.
					if(Style.OutlineProperties.Rounding.IsEmpty)
					{
						mi = new MenuItem("To polygon", new EventHandler(OnContextMenuToPolygonClicked));
						menu.MenuItems.Add(0, mi);
					}
					else
					{
						mi = new MenuItem("To polyspline", new EventHandler(OnContextMenuToPolysplineClicked));
						menu.MenuItems.Add(0, mi);
					}
					if(needSeparator)
						menu.MenuItems.Add(1, new MenuItem("-"));
				}
			}
		}
		/// <summary>
		/// Converts this element to ClosedFigure.
		/// </summary>
		/// <returns>The new element.</returns>
		public override Element ConvertToClosedFigure()
		{
			throw new NotSupportedException("Conversion to closed figure is not supported - element already represents closed figure");
		}
		/// <summary>
		/// Converts this element to OpenFigure.
		/// </summary>
		/// <returns>The new element.</returns>
		public override Element ConvertToOpenFigure()
		{
			throw new NotSupportedException("Conversion to open figure is not supported");
		}
		#endregion


		#region protected implementation

		#region serialization
		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
			// Always call base in order for data to be deserialized in the correct order!
			base.DeserializeData(archive);

			// Read custom data
			//
			int dataVersion = archive.ReadVersion((byte)1, (byte)0, (byte)0, (byte)1);
			if(dataVersion < DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				rectangle = (Rectangle2D)archive.ReadObject();
			}
			else
			{
				rectangle = DomSerializationHelper.ReadRectangle2D(archive);
			}
		}
		#endregion

		protected internal override void DrawShape(IRenderEngine engine)
		{
			Rectangle2D r = InternalRectangle;
			IRenderGraphics g = engine.Graphics;
			MeasurementUnitExtended rounding = g.OutlineProperties == null? MeasurementUnitExtended.Empty: g.OutlineProperties.Rounding;
			if(rounding.IsEmpty)
			{
				Rendering.FillGeometryPrimitive(engine, r);
				Rendering.DrawGeometryPrimitive(engine, r);
			}
			else
			{
				Polyspline roundedRectangle = BuildRoundedRectangle(rounding);

				Rendering.FillGeometryPrimitive(engine, roundedRectangle);
				LineJoinStyle lineJoin = g.OutlineProperties.JoinStyle;
				// Round corners
				//
				if((lineJoin != LineJoinStyle.Round) && !(engine is ElementGeometryGenerator))
					g.OutlineProperties.JoinStyle = LineJoinStyle.Round;

				Rendering.DrawGeometryPrimitive(engine, roundedRectangle);

				if((lineJoin != LineJoinStyle.Round) && !(engine is ElementGeometryGenerator))
					g.OutlineProperties.JoinStyle = lineJoin;
			}
		}
		/// <summary>
		/// Builds the 2D-geometry for this element.
		/// </summary>
		/// <returns></returns>
		protected internal override IGeometryPrimitive[] GetGeometry(bool includeElementText)
		{
			MeasurementUnitExtended rounding = Style.OutlineProperties.Rounding;
			if(rounding.IsEmpty)
			{
				return base.GetGeometry (includeElementText);
			}

			// Look in the cache
			//
			string cachePrefix = "ElementGeometry" + (includeElementText? "_WithText": "");
			if(Cache.Contains(cachePrefix))
				return (Cache[cachePrefix] as IGeometryPrimitive[]).Clone() as IGeometryPrimitive[];

			// Rounded geometry
			//
			Polyspline roundedRectangleGeometry = BuildRoundedRectangle(rounding);
			IGeometryPrimitive[] geometry = new IGeometryPrimitive[] {roundedRectangleGeometry.Clone() as IGeometryPrimitive};

			// Fill in the cache
			//
			if(!includeElementText || Text.Length == 0)
			{
				Cache.Add(cachePrefix, geometry, false);
				return geometry.Clone() as IGeometryPrimitive[];
			}

			// Add text
			//
			ArrayList geometryList = new ArrayList(geometry);
			using(ElementParagraphText pt = new ElementParagraphText(Text, InternalRectangle))
			{
				pt.ProxyOwner = this;
				pt.Style = Style;
				IGeometryPrimitive[] textGeometry = pt.GetGeometry(true);
				for(int i = 0; i < textGeometry.Length; i++)
				{
					IGeometryPrimitive g = textGeometry[i];
					// Disposable text primitives are cloned because the paragraph text that owns
					// them is disposed when the using block ends.
					if(g is IDisposable)
						textGeometry[i] = g.Clone() as IGeometryPrimitive;
				}
				// Text geometry is placed ahead of the outline in the returned array.
				geometryList.InsertRange(0, textGeometry);
				geometry = new IGeometryPrimitive[geometryList.Count];
				if(geometryList.Count > 0)
					geometryList.CopyTo(geometry, 0);

				// Fill in the cache
				//
				Cache.Add(cachePrefix, geometry, false);
				return geometry.Clone() as IGeometryPrimitive[];
			}
		}

		/// <summary>
		/// Moves the element. Returns false if the move is not possible (and leaves the element in the same state).
		/// </summary>
		/// <param name="offsetX">The move offset in X direction.</param>
		/// <param name="offsetY">The move offset in Y direction.</param>
		/// <returns>True when the element was moved, false otherwise.</returns>
		public override bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY) 
		{
			// A zero offset is a no-op that still reports success.
			if(offsetX.Value != 0 || offsetY.Value != 0)
			{
				if(!CanMove(offsetX, offsetY))
					return false;
				// The offset is mapped back into the element's untransformed coordinates before
				// the rectangle is shifted.
				Point2D point = GetInvertedVector(new Point2D(offsetX, offsetY));

				// Move the rectangle
				//
				Rectangle2D rect = InternalRectangle;
				rect.Offset(point);
				// This flag is set only for the assignment below, so a move keeps cached geometry.
				// The finally block resets it even if the setter throws.
				KeepCachedGeometryOnMove = true;
				try
				{
					InternalRectangle = rect;
				}
				finally
				{
					KeepCachedGeometryOnMove = false;
				}
			}
			return true;
		}
		[Description("Handles the MenuItem Click event for the context menu 'To polygon' item.")]
		private void OnContextMenuToPolygonClicked(object sender, EventArgs e)
		{
			Guid actionId = Guid.Empty;
			bool treeFreeze = false;
			IElementContainer container = this.Container;
			Page page = this.Page;
			// Only if there is many instances, let the action generator gather all actions and eventually start an atomic action
			if(ContextMenuObjects.Count > 1)
			{
				actionId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(actionId, "Convert to polygons", "Convert a set of rectangle elements to polygon elements");
				// If there are more than 30 elements
				treeFreeze = ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10);
				if(treeFreeze)
				{
					// The container update and the delayed selection events must be ended in the
					// same order below, or the tree stays frozen.
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}
			foreach(ElementRectangle e2D in ContextMenuObjects)
			{
				if(e2D.CanBeConverted())
				{
					PrimitiveElementFunctionality.ConvertToPolygon(e2D, true);
				}
			}
			if(ContextMenuObjects.Count > 1)
			{
				if(treeFreeze)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(actionId, false);
			}
		}
		[Description("Handles the MenuItem Click event for the context menu 'To polyspline' item.")]
		private void OnContextMenuToPolysplineClicked(object sender, EventArgs e)
		{
			Guid actionId = Guid.Empty;
			bool treeFreeze = false;
			IElementContainer container = this.Container;
			Page page = this.Page;
			// Only if there is many instances, let the action generator gather all actions and eventually start an atomic action
			if(ContextMenuObjects.Count > 1)
			{
				actionId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(actionId, "Convert to polysplines", "Convert a set of rectangle elements to polyspline elements");
				// If there are more than 30 elements
				treeFreeze = ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10);
				if(treeFreeze)
				{
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach(ElementRectangle e2D in ContextMenuObjects)
			{
				if(e2D.CanBeConverted())
				{
					if(e2D.Style.OutlineProperties.Rounding.IsEmpty)
						PrimitiveElementFunctionality.ConvertToPolyspline(e2D, true);
					else if(!e2D.Style.OutlineProperties.Rounding.IsEmpty)
					{
						// Each rounded rectangle is converted inside its own atomic action.
						if(ContextMenuObjects.Count > 1)
							ActionUtility.RaiseStartAtomicActionEvent(actionId, "Convert to polysplines", "Convert a set of rectangle elements to polyspline elements");
						else
							ActionUtility.RaiseStartAtomicActionEvent(actionId, "Convert to polyspline", "Convert the element to polyspline");

						ElementPolyspline p = new ElementPolyspline();
						bool succeeded = false;
						try
						{
							Element.CopyInternalData(e2D, p);
							p.InternalPolyspline = e2D.BuildRoundedRectangle(e2D.Style.OutlineProperties.Rounding);
							// The display attributes follow whether the built outline is closed,
							// choosing between the 2D and the 1D defaults.
							if(p.InternalPolyspline.Closed)
							{
								p.Behavior.ShowInSelectedState = Element.DefaultAttributesFor2DElementInSelectedState;
								p.Behavior.ShowInNormalState = Element.DefaultAttributesFor2DElementInNormalState;
							}
							else
							{
								p.Behavior.ShowInSelectedState = Element.DefaultAttributesFor1DElementInSelectedState;
								p.Behavior.ShowInNormalState = Element.DefaultAttributesFor1DElementInNormalState;
							}
							// An element that is not on a page is not replaced; only the new
							// polyspline is built.
							if(e2D.Page != null)
								ElementFunctionality.ReplaceElement(e2D, p);
							succeeded = true;
						}
						// Rollback in case of failure
						//
						finally
						{
							// The inner action is ended in every case and rolled back if the
							// replacement did not complete.
							ActionUtility.RaiseEndAtomicActionEvent(actionId, !succeeded);
						}
					}
				}
			}
			if(ContextMenuObjects.Count > 1)
			{
				if(treeFreeze)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(actionId, false);
			}
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			// Cached rounded outlines are dropped whenever size or position changes, except while
			// deserializing.
			if(!Deserializing)
				Cache.Remove("RoundedRectangle", true);
			
			base.OnSizePositionChanged (e);
		}
		/// <summary>
		/// Occurs when a style value is changed.
		/// </summary>
		protected override void OnStyleChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			if(!Deserializing)
			{
				// A change to Rounding alters the outline, so bounds, geometry and render-area
				// caches are cleared.
				if(e.Source.Name == "Rounding")
				{
					Cache.Remove("Bounds", false);
					Cache.Remove("ElementGeometry", true);
					Cache.Remove("RenderArea", true);
				}
			}
			base.OnStyleChanged (sender, e);
		}

		/// <summary>
		/// Performs scale.
		/// Returns false if the scale is not possible (and leaves the element in the same state).
		/// </summary>
		/// <param name="scaleX">The scale in X direction.</param>
		/// <param name="scaleY">The scale in Y direction.</param>
		/// <param name="point">The center of the scale.</param>
		public override bool Scale(float scaleX, float scaleY, Point2D point)
		{
			// A scale of 1 on both axes is a no-op that still reports success.
			if(scaleX != 1f || scaleY != 1f)
			{
				if(!CanScale(scaleX, scaleY, point))
					return false;

				// Make conversion
				point = GetInvertedPoint(point);
				Rectangle2D newRect = InternalRectangle;
				newRect.Scale(scaleX, scaleY, point);
				InternalRectangle = newRect;
			}
			return true;
		}

		#region serialization
		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive)
		{
			// Always call base in order for data to be serialized in the correct order!
			base.SerializeData(archive);

			// Write custom data
			//
			archive.WriteVersion((byte)1, (byte)0, (byte)0, (byte)1);
			DomSerializationHelper.WriteRectangle2D(archive, rectangle);
		}
		#endregion
		#endregion


		#region public properties
		/// <summary>
		/// The name of the element type as it should be displayed in the user interface.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string name = "Rectangle";
				string normalName = base.FriendlyTypeName;
				// A name supplied by the base or a subclass takes precedence over "Rectangle"; the
				// default applies only when the base returns the bare type name.
				if(normalName != GetType().Name)
					name = normalName;
				return name;
			}
		}
		/// <summary>
		/// Geometry of the element.
		/// </summary>
		[Browsable(false), Recordable(false), Hookable(false)]
		protected internal override IGeometryPrimitive InternalGeometry
		{
			get
			{
				return InternalRectangle;
			}
			set
			{
				InternalRectangle = (Rectangle2D)value;
			}
		}
		/// <summary>
		/// Geometry rectangle.
		/// </summary>
		[Category("Size and location")]
		[Description("Geometry rectangle.")]
		[Browsable(false), Recordable(true), RecordingCollapsible(true), MergableProperty(false)]
		protected internal Rectangle2D InternalRectangle
		{
			get
			{
				return rectangle;
			}
			set
			{
				// Events fire only on a real change: the Changing events come before the
				// assignment, and the Changed events follow in reverse order.
				if(rectangle != value)
				{
					RaisePropertyChangingEvent("InternalGeometry");
					RaisePropertyChangingEvent("InternalRectangle");
					RaiseSizePositionChangingEvent();
					rectangle = value;
					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("InternalRectangle");
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}
		/// <summary>
		/// Determines whether and how the element is geometrically closed.
		/// </summary>
		[Browsable(false)]
		public override ElementShapeType ShapeType
		{
			get
			{
				return ElementShapeType.TwoDimensional;
			}
		}

		/// <summary>
		/// Geometrical size of the element.
		/// </summary>
		public override Size2D Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				// Negative sizes are rejected before any event is raised.
				if(value.Width < MeasurementUnit.Empty || value.Height < MeasurementUnit.Empty)
					throw new ArgumentException("Element width and height must be non-negative.", "value");

				// Update everything only in case that the value is different
				//
				RaisePropertyChangingEvent("Size");
				bool updateData = true;
				if(Size != value)
				{
					// Determine the method to set the size
					float scaleX;
					// The scale is the new size over the old size. When exactly one of the two is
					// empty, the factor is 0; when both are empty, it is 1.
					if(!value.Width.IsEmpty && !Width.IsEmpty)
						scaleX = (float)new Scale(value.Width, Width).Value;
					else if(value.Width.IsEmpty && Width.IsEmpty)
						scaleX = 1f;
					else
						scaleX = 0f;

					float scaleY;
					if(!value.Height.IsEmpty && !Height.IsEmpty)
						scaleY = (float)new Scale(value.Height, Height).Value;
					else if(value.Height.IsEmpty && Height.IsEmpty)
						scaleY = 1f;
					else
						scaleY = 0f;

					Point2D centerOfScale = GetTransformedPoint(InternalRectangle.Center);

					bool scaleIsPossible = false;
					if(CanScale(scaleX, scaleY, centerOfScale))
						scaleIsPossible = true;
					else
					{
						// If scaling both axes is refused, only one axis is applied, width first.
						// The other axis keeps its current size.
						if(CanScale(scaleX, 1f, centerOfScale))
						{
							value.Height = Size.Height;
							scaleY = 1f;
							scaleIsPossible = true;
						}
						else if(CanScale(1f, scaleY, centerOfScale))
						{
							value.Width = Size.Width;
							scaleX = 1f;
							scaleIsPossible = true;
						}
					}

					if(scaleIsPossible)
					{
						Rectangle2D rect = InternalRectangle;
						// An empty rectangle is placed at the origin. Otherwise the new size is
						// centred on the current centre.
						if(rect.IsEmpty)
							InternalRectangle = new Rectangle2D(Point2D.Empty, value);
						else
						{
							InternalRectangle = Rectangle2D.FromCenter(InternalRectangle.Center, value);
						}
					}
					else
						updateData = false;
					// When the size cannot be applied, Changed is still raised to pair with the
					// Changing event above.
					if(!updateData)
						RaisePropertyChangedEvent("Size");
				}
				if(updateData)
				{
					// Update units
					//
					if(!value.Width.IsEmpty)
					{
						WidthUnitType = (int)value.Width.UnitType;
					}
					if(!value.Height.IsEmpty)
					{
						HeightUnitType = (int)value.Height.UnitType;
					}
					RaisePropertyChangedEvent("Size");
				}
			}
		}
		/// <summary>
		/// Type of the unit used for measuring the custom values (the values in px, % or in/cm/mm/pt/...).
		/// </summary>
		public override MeasurementUnitType UnitType
		{
			get
			{
				return rectangle.GetUnitType();
			}
			set
			{
				RaisePropertyChangingEvent("UnitType");
				base.UnitType = value;
				// The unit type is stored on the rectangle field itself, because the getter reads
				// it from there.
				rectangle.SetUnitType(value);
				RaisePropertyChangedEvent("UnitType");
			}
		}
		#endregion
	}

	#endregion
} 

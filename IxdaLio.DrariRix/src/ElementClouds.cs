using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix.Actions;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;


namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The polyline element with visual properties.
	/// </summary>
	[Description("Polyline")]
	public class ElementClouds : ElementLines
	{
		#region Construction and destruction
		/// <summary>
		/// Initializes a new instance if the <see cref="ElementClouds"/> class.
		/// </summary>
		public ElementClouds()
		{
			contextMenuLineIndex = -1;
			contextMenuBreakPointLocation = Point2D.Empty;

			lines = new Lines();
			HookInternalGeometryEvents();

		}

		/// <summary>
		/// Initializes a new instance if the <see cref="ElementClouds"/> class
		/// with the given geometry object.
		/// </summary>
		public ElementClouds(Lines lines)
		{
			contextMenuLineIndex = -1;
			contextMenuBreakPointLocation = Point2D.Empty;

			this.lines = lines;
			base.InternalLines = lines;
			UpdateLinesControlPoints();
			HookInternalGeometryEvents();
		}


		#endregion
		#region Serialization
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected ElementClouds(StructuredDeserializationArchive archive) : base(archive)
		{
			contextMenuLineIndex = -1;
			contextMenuBreakPointLocation = Point2D.Empty;
		}
		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive)
		{
			base.SerializeData(archive);

			archive.WriteVersion(1, 0, 0, 0);

			archive.WriteObject(lines);
		}

		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
			base.DeserializeData(archive);

            archive.ReadVersion(1, 0, 0, 0);

			lines = archive.ReadObject() as Lines;
			UpdateLinesControlPoints();
			HookInternalGeometryEvents();
		}
		#endregion Serialization
		#region Element overrides
		/// <summary>
		/// Builds the behavior for the element.
		/// </summary>
		protected override ElementBehavior BuildBehavior()
		{
			ElementBehavior behavior = base.BuildBehavior();

			behavior.ShowInSelectedState = ShowElementAttributes.All;

			return behavior;
		}


		/// <summary>
		/// Drops the memory resources for the element.
		/// </summary>
		protected override void ExecuteDispose()
		{
			UnhookInternalGeometryEvents();

			// Handlers are unhooked first so disposing the lines raises nothing into this element.
			if (lines != null)
			{
				lines.Dispose();
				lines = null;
			}

			contextMenuControlPoint = null;

			base.ExecuteDispose();
		}

		/// <summary>
		/// Initializes the <see cref="Point2D"/> values for the geometry
		/// (during <see cref="Element"/> construction).
		/// </summary>
		protected override void InitializeCoordinates()
		{
			Size2D size = GetDefaultElementSizeToInitializeCoordinates();

			// The default is a single horizontal line from the origin, one default width long.
			Lines lineInitializer = new Lines();
			lineInitializer.Add(Point2D.Empty);
			lineInitializer.Add(new Point2D(size.Width, MeasurementUnit.Empty));
			InternalLines = lineInitializer;
		}
		#endregion Element overrides
		#region Element overrideable actions and properties
		/// <summary>
		/// Shapes the type.
		/// </summary>
		[Browsable(false)]
		public override ElementShapeType ShapeType
		{
			get
			{
				return ElementShapeType.OneDimensional;
			}
		}


		/// <summary>
		/// Gets a string representing the friendly type name for the element.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string itemTypeName = "Polyline";

				string baseFriendlyName = base.FriendlyTypeName;
				if (baseFriendlyName != this.GetType().Name)
					itemTypeName = baseFriendlyName;

				return itemTypeName;
			}
		}
		#endregion Element overrideable actions and properties

		#region Private methods
		private void HookInternalGeometryEvents()
		{
			if (lines != null)
			{
				lines.CollectionChanging +=
					new CollectionChangeEventHandler(OnInternalGeometryCollectionChanging);
				lines.CollectionChanged +=
					new CollectionChangeEventHandler(OnInternalGeometryCollectionChanged);
			}
		}

		private void UnhookInternalGeometryEvents()
		{
			if (lines != null)
			{
				lines.CollectionChanging -=
					new CollectionChangeEventHandler(OnInternalGeometryCollectionChanging);
				lines.CollectionChanged -=
					new CollectionChangeEventHandler(OnInternalGeometryCollectionChanged);
			}
		}

		/// <summary>
		/// Updates the line control points based on the collction lines count.
		/// </summary>
		protected virtual void UpdateLinesControlPoints()
		{
			UnhookControlPointsEvents();
			bool suspendedCollection = false;
			try
			{
				// keep last index for lines control point
				int lastIndex = 0;

				// remove control points that references lines
				for (int i = ControlPoints.Count - 1; i >= 0; i--)
				{
					if (ControlPoints[i] is LinesControlPoint)
					{
						LinesControlPoint controlPoint = (LinesControlPoint)ControlPoints[i];
						// Only points strictly between the first and last point get a control
						// point (indices 1 to Count-2), so control points at index Count-1 or
						// above are dropped, as are all of them when there are no lines.
						if (InternalLines == null || controlPoint.LinesConnectionPointIndex >= InternalLines.Count - 1)
						{
							if (!suspendedCollection)
							{
								// Change events are held back from the first real change until the
								// finally block, so listeners see one notification for the whole
								// batch rather than one per removal or addition.
								ControlPoints.DelayCollectionChangedEvent(true, true);
								suspendedCollection = true;
							}
							ControlPoints.RemoveAt(i);
						}
						else
						{
							if (controlPoint.Geometry != InternalLines)
							{
								if (!suspendedCollection)
								{
									ControlPoints.DelayCollectionChangedEvent(true, true);
									suspendedCollection = true;
								}
								controlPoint.Geometry = InternalLines;
							}
							if (lastIndex < controlPoint.LinesConnectionPointIndex)
								lastIndex = controlPoint.LinesConnectionPointIndex;
						}
					}
				}

				// handle internal lines = null context
				// add control points for each lines internal point
				if (InternalLines != null)
				{
					// add control points
					for (int i = lastIndex + 1; i < InternalLines.Count - 1; i++)
					{
						if (!suspendedCollection)
						{
							ControlPoints.DelayCollectionChangedEvent(true, true);
							suspendedCollection = true;
						}
						ControlPoints.Add(new LinesControlPoint(InternalLines, i));
					}
				}
			}
			finally
			{
                // Events are resumed and control point handlers rehooked even when an exception
                // leaves the loop, so the collection is never left suspended.
                if (suspendedCollection)
                {
                    ControlPoints.DelayCollectionChangedEvent(false, true);
                }
				HookControlPointsEvents();
			}
			return;
		}
        #endregion

        #region Protected properties
        [Hookable(false)]
        [Browsable(false)]
        [Recordable(false)]
        protected internal override IGeometryPrimitive InternalGeometry
        {
            get
            {
                return InternalLines;
            }
            set
            {
                InternalLines = value as Lines;
            }
        }


        #endregion
        #region Public methods

        /// <summary>
		/// Calculates rouded polyline form given polyline and rounding distance.
		/// </summary>
		public static Polyspline BuildRoundedPolyline(Lines polyline, IMeasurementUnit rounding)
		{
			Polyspline roundedPolyline = new Polyspline();
			if (! polyline.IsEmpty)
			{
				if (polyline.LineCount == 1)
				{
					roundedPolyline.AddToTail(polyline.GetLine(0));
					return roundedPolyline;
				}

				for (int i = 0; i < polyline.LineCount; i++)
				{
					Line currentLine = polyline.GetLine(i);
					Angle currentAngle = currentLine.Angle;
					// Only lines within rounding of a multiple of 90 degrees are rounded; slanted
					// lines are copied as they are.
					if ((int)Math.Round(currentAngle.Degree) % 90 != 0)	// non perpendicular lines
					{
						roundedPolyline.AddToTail(currentLine);
					}
					else
					{
						// for caluculation of arc
						Point2D sp = currentLine.StartPoint;
						Point2D ep = currentLine.EndPoint;

						if (i > 0)	// not first iteration
						{
							Line prevLine = polyline.GetLine(i - 1);
							Angle prevAngle = prevLine.Angle;
	
							// rounded
							if ((int)Math.Round(prevAngle.Degree) % 90 == 0 && 
								Math.Round(prevAngle.Degree) != Math.Round(currentAngle.Degree))
							{
								MeasurementUnit cornerRounding = new MeasurementUnit(rounding.Value, rounding.UnitType);
								// The rounding is capped at half of each adjoining line, so two
								// corners on the same line never overlap; for example lines of 10
								// and 4 with rounding 3 give 2.
								if (cornerRounding > prevLine.Length / 2)
									cornerRounding = prevLine.Length / 2;
								if (cornerRounding > currentLine.Length / 2)
									cornerRounding = currentLine.Length / 2;

								if (UnitPixel.ToPixel(cornerRounding).Value > 2)
								{
									sp.X += cornerRounding * Math.Cos(currentAngle.Radian);
									sp.Y += cornerRounding * Math.Sin(currentAngle.Radian);
								}
							}
						}

						CircularArc arc = null;
						if (i < polyline.LineCount - 1)	// not last iteration
						{
							Line nextLine = polyline.GetLine(i + 1);
							Angle nextAngle = nextLine.Angle;

							// rounded
							if ((int)Math.Round(nextAngle.Degree) % 90 == 0 && 
								Math.Round(nextAngle.Degree) != Math.Round(currentAngle.Degree))
							{
								MeasurementUnit cornerRounding = new MeasurementUnit(rounding.Value, rounding.UnitType);
								if (cornerRounding > nextLine.Length / 2)
									cornerRounding = nextLine.Length / 2;
								if (cornerRounding > currentLine.Length / 2)
									cornerRounding = currentLine.Length / 2;

								// Corners whose rounding is 2 pixels or less keep their sharp
								// corner and get no arc.
								if (UnitPixel.ToPixel(cornerRounding).Value > 2)
								{
									ep.X -= cornerRounding * Math.Cos(currentAngle.Radian);
									ep.Y -= cornerRounding * Math.Sin(currentAngle.Radian);

									// arc point
									Point2D arcsp = nextLine.StartPoint;
									arcsp.X += cornerRounding * Math.Cos(nextAngle.Radian);
									arcsp.Y += cornerRounding * Math.Sin(nextAngle.Radian);

									// arc rectangle
									Rectangle2D arcr = Rectangle2D.NormalizeRectangle(Rectangle2D.FromLTRB(
										ep.X - cornerRounding * Math.Cos(currentAngle.Radian),
										ep.Y - cornerRounding * Math.Sin(currentAngle.Radian), 
										arcsp.X + cornerRounding * Math.Cos(nextAngle.Radian),
										arcsp.Y + cornerRounding * Math.Sin(nextAngle.Radian)));

									// set arc angle depends on lines 
									Angle arca = Angle.Degree0;
									// The quarter-circle midpoint angle is chosen from the pair of
									// axis directions entering and leaving the corner, each
									// rounded to -1, 0 or 1.
									if ((Math.Round(Math.Sin(currentAngle.Radian)) == -1 && Math.Round(Math.Cos(nextAngle.Radian)) == 1) ||
										(Math.Round(Math.Cos(currentAngle.Radian)) == -1 && Math.Round(Math.Sin(nextAngle.Radian)) == 1))
										arca = new Angle(225.0, AngleUnitType.Degree);
									else if ((Math.Round(Math.Cos(currentAngle.Radian)) == 1 && Math.Round(Math.Sin(nextAngle.Radian)) == 1) ||
											(Math.Round(Math.Sin(currentAngle.Radian)) == -1 && Math.Round(Math.Cos(nextAngle.Radian)) == -1))
										arca = new Angle(315.0, AngleUnitType.Degree);
									else if ((Math.Round(Math.Sin(currentAngle.Radian)) == 1 && Math.Round(Math.Cos(nextAngle.Radian)) ==-1) ||
										(Math.Round(Math.Cos(currentAngle.Radian)) == 1 && Math.Round(Math.Sin(nextAngle.Radian)) ==-1))
										arca = new Angle(45.0, AngleUnitType.Degree);
									else if ((Math.Round(Math.Cos(currentAngle.Radian)) == -1 && Math.Round(Math.Sin(nextAngle.Radian)) ==-1) ||
										(Math.Round(Math.Sin(currentAngle.Radian)) == 1 && Math.Round(Math.Cos(nextAngle.Radian)) == 1))
										arca = new Angle(135.0, AngleUnitType.Degree);

									arc = new CircularArc(ep, arcsp, Arc.CalculatePoint(arca, arcr, currentLine.GetUnitType()));
								}
							}
						}

						roundedPolyline.AddToTail(new Line(sp, ep));
						if (arc != null)
							roundedPolyline.AddToTail(arc);
					}
				}

			}
			return roundedPolyline;
		}

        /// <summary>
        /// Determines whether the conversion to closed figure is possible.
        /// </summary>
        public override bool CanConvertToClosedFigure()
        {
            if (!this.CanBeConverted())
                return false;

            // A closed figure needs at least two lines, which is three points.
            return this.InternalLines.LineCount > 1;
        }


        /// <summary>
        /// Determines whether the conversion to open figure is possible.
        /// </summary>
        public override bool CanConvertToOpenFigure()
        {
            return false;
        }

		/// <summary>
		/// Completes the context menu for a specific object or a group of selected objects.
		/// </summary>
		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, 
			Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

			if (context == ContextMenuContext.Workspace)
			{
				bool separatorAdded = (menu.MenuItems.Count > 0);

				int addIndex = 0;
				if (ContextMenuObjects.Count == 1)
				{
					// test for user clicked on a control point
					Point2D testPoint = CoordinateConverter.WorldToPage(this, interactiveLogicalLocation);
					LinesControlPoint controlPoint = 
						HitTestElementPoint(typeof(LinesControlPoint), testPoint, true) as LinesControlPoint;
					if (controlPoint != null)
					{
						// A point may be deleted when the element can be converted or more than
						// three points remain.
						if (CanBeConverted() || this.InternalLines.Count > 3)
						{
							// add delete control point menu item
							this.contextMenuControlPoint = controlPoint;
							MenuItem menuItem = new MenuItem("Delete point",
								new EventHandler(OnContextMenuDeleteControlPointItemClicked));
							menu.MenuItems.Add(addIndex, menuItem);
							addIndex++;
						}
					}
					else
					{
						// test for user clicked on a breakable line
						Point2D testLocation = CoordinateConverter.WorldToContainer(this, interactiveLogicalLocation);
						ConvertToClosestLocationOnGeometryOutline(ref testLocation, GetDefaultHitTestPadSize());
						// Must operate in Container coordinates so that transformations are taken into account.
						testLocation = GetInvertedPoint(testLocation);
						testPoint = CoordinateConverter.ContainerToPage(this, GetTransformedPoint(testLocation));
						int lineIndex = HitTestSection(testPoint, GetDefaultHitTestPadSize());
						if (lineIndex != -1)
						{
							this.contextMenuLineIndex = lineIndex;
							this.contextMenuBreakPointLocation = testLocation;

							// add menu item
							MenuItem menuItem = new MenuItem("Add point",
								new EventHandler(OnContextMenuAddBreakPointItemClicked));
							menu.MenuItems.Add(addIndex, menuItem);
							addIndex++;

							if (CanBeConverted())
							{
								if (this.InternalLines.LineCount > 1)
								{
									// add delete line menu item
									menuItem = new MenuItem("Delete line",
										new EventHandler(OnContextMenuDeleteLineItemClicked));
									menu.MenuItems.Add(addIndex, menuItem);
									addIndex++;
								}

								// add separator
								menu.MenuItems.Add(addIndex, new MenuItem("-"));
								addIndex++;

								// add menu item
								menuItem = new MenuItem("Line to cardinal curve",
									new EventHandler(OnContextMenuLineToCardinalCurveItemClicked));
								menu.MenuItems.Add(addIndex, menuItem);
								addIndex++;

								// add menu item
								menuItem = new MenuItem("Line to Bezier curve",
									new EventHandler(OnContextMenuLineToBezierCurveItemClicked));
								menu.MenuItems.Add(addIndex, menuItem);
								addIndex++;

								// add menu item
								menuItem = new MenuItem("Line to arc",
									new EventHandler(OnContextMenuLineToArcItemClicked));
								menu.MenuItems.Add(addIndex, menuItem);
								addIndex++;
							}
						}
					}
				}

				// A separator goes after the added items only when the base menu already had items
				// below them.
				if (separatorAdded && addIndex > 0)
				{
					// add separator
					menu.MenuItems.Add(addIndex, new MenuItem("-"));
				}
			}
		}

		/// <summary>
		/// Converts the element to an element that represents a closed figure.
		/// </summary>
		public override Element ConvertToClosedFigure()
		{
			if (this.InternalLines.LineCount < 2)
				throw new NotSupportedException("Conversion to closed figure is not supported");

			Element convert = new ElementPolygon(InternalLines.ToPolygon());

			ShowElementAttributes attributes = convert.Behavior.ShowInSelectedState;
			Element.CopyInternalData(this, convert);
			convert.Behavior.ShowInSelectedState = attributes;

			return convert;
		}


		/// <summary>
		/// Converts the element to an element that represents an open figure.
		/// </summary>
		public override Element ConvertToOpenFigure()
		{
			throw new NotSupportedException("Conversion to open figure is not supported - " + 
				"element already represents open figure");
        }


        /// <summary>
        /// Performs actual drawing of the element geometry.
        /// </summary>
        /// <param name="engine">A render engine object.</param>
        protected internal override void DrawShape(IRenderEngine engine)
        {
            // Each pair of consecutive points is one segment drawn as arcs; with fewer than two
            // points nothing is drawn.
            for (int i = 0; i < lines.Count-1; i++)
            {
                DrawArcsOnLine(engine, lines[i], lines[i+1]);
            }
        }

        private void DrawArcsOnLine(IRenderEngine engine, Point2D startPt, Point2D endPt)
        {
            Line line = new Line(startPt,endPt);
            MeasurementUnit length = line.Length;
            // Every 0.5 units of length gives one arc, so a line 3.2 long gets Math.Round(6.4) = 6
            // arcs, and a line shorter than 0.25 gets none.
            double numOfDivision = length.Value / 0.5;
            int arcCount = (int)Math.Round(numOfDivision);
            
            for (int i = 0; i < arcCount; i++)
            {
                double deltaX = startPt.X.Value - endPt.X.Value;
                double deltaY = startPt.Y.Value - endPt.Y.Value;
                // Avoid divided by zero fail.
                if (deltaX == 0) deltaX = .001;
                if (deltaY == 0) deltaY = .001;

                MeasurementUnit newX = new MeasurementUnit(startPt.X.Value - 
                    i * deltaX / arcCount,
                    length.UnitType);
                MeasurementUnit newY = new MeasurementUnit(startPt.Y.Value - 
                    i * deltaY / arcCount,
                    length.UnitType);

                Point2D newPoint = new Point2D(newX, newY);

                MeasurementUnit newX2 = new MeasurementUnit(startPt.X.Value - ((i + 1)) *
                    deltaX / arcCount,
                    length.UnitType);
                MeasurementUnit newY2 = new MeasurementUnit(startPt.Y.Value - ((i + 1)) *
                    deltaY / arcCount,
                    length.UnitType);

                Point2D newPoint2 = new Point2D(newX2, newY2);
                DrawAnArc(engine, newPoint, newPoint2);
            }
        }

        private void DrawAnArc(IRenderEngine engine,
            Point2D startPoint, Point2D endPoint)
        {
            try
            {
                int direction = 1;
                // The third point is the corner (end X, start Y), which bends each arc to one side
                // of the chord, so the whole line reads as a row of bumps.
                Point2D corner = new Point2D();
                corner.X = endPoint.X;
                corner.Y = startPoint.Y;
                Point2D centerPoint =
                    GenericGeometry2D.CalculateCenterPoint(startPoint, endPoint, corner);

                Line radiusLine = new Line(centerPoint, startPoint);

                // The rectangle side is twice the distance from the center to the start point, so
                // the rectangle spans the full circle through the three points.
                MeasurementUnit radius = radiusLine.Length * 2;
                MeasurementUnit diameter = new Line(startPoint, endPoint).Length / radius;

                // The caught exception makes this arc be skipped silently; any other failure
                // inside this method is skipped the same way, so one bad arc never stops drawing
                // the rest of the line.
                if (diameter.IsEmpty) throw new Exception();

                Rectangle2D rect = Rectangle2D.FromCenter(centerPoint,
                    new Size2D(radius, radius));

                float startAngle, endAngle, middle;
                bool inBetween;
                float angle0, angle1;


                startAngle =
                    (float)Arc.CalculateAngle(startPoint, rect).Degree;
                endAngle =
                    (float)Arc.CalculateAngle(endPoint, rect).Degree;
                middle =
                    (float)Arc.CalculateAngle(corner, rect).Degree;

                // When the sweep crosses 0 degrees, the end angle, and a middle angle at or below
                // it, move up by 360 so the sweep from start to end stays positive.
                if (startAngle > endAngle)
                {
                    if (middle <= endAngle)
                        middle += 360;
                    endAngle += 360;
                }

                inBetween = (startAngle <= middle && endAngle >= middle);
                angle0 = startAngle;
                angle1 = endAngle - startAngle;
                // The sweep passed here is (end - start) - 360, the negative complement, so the
                // arc is drawn the other way around the circle from start to end.
                Rendering.DrawArc(engine,
                    rect, angle0, angle1 - 360);
            }
            catch { }
        }

		#endregion

		#region Properties
		/// <summary>
		/// Collection of connected geometry lines.
		/// </summary>
		[Recordable(true)]
		[Hookable(true)]
		[MergableProperty(false)]
		[Description("Collection of connected geometry lines.")]
		[RecordingCollapsible(true)]
		[Category("Size and location")]
		protected internal Lines InternalLines
		{
			get
			{
				return lines;
			}
			set
			{
				if (lines != value)
				{
					if (value == null)
						throw new ArgumentNullException("value");

					RaisePropertyChangingEvent("InternalGeometry");
					RaisePropertyChangingEvent("InternalLines");
					RaiseSizePositionChangingEvent();
					// The cached transformed points are removed before the swap so nothing reads
					// points from the old geometry.
					Cache.Remove("LinesTransformedPoints");

					UnhookInternalGeometryEvents();
					Lines oldGeometry = lines;
					lines = value;
					UpdateLinesControlPoints();
					HookInternalGeometryEvents();

					if (oldGeometry != null)
					{
						// The old geometry is handed to the disposable list instead of being
						// disposed at once, so anything that still refers to it during this change
						// can keep reading it.
						DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, oldGeometry, false);
					}
					SavedGeometryForScaling = null;

					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("InternalLines");
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}


		#endregion Properties
		#region Collection, attributes and control points event handlers
		/// <summary>
		/// Handles the CollectionChanged event for the lines collection.
		/// </summary>
		protected virtual void OnInternalGeometryCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			if (!Deserializing)
			{
				switch (e.Action)
				{
					case CollectionChangeAction.Add:
						// A newly appended point turns the previous last point into an interior
						// point, so its control point index is Count-2; with only two points there
						// is no interior point.
						if (InternalLines.Count > 2)
						{
							ControlPoints.Add(new LinesControlPoint(InternalLines, InternalLines.Count - 2));
						}
						break;

					case CollectionChangeAction.Remove:
						for (int i = ControlPoints.Count - 1; i >= 0; i --)
						{
							if (ControlPoints[i] is LinesControlPoint)
							{
								LinesControlPoint controlPoint = (LinesControlPoint)ControlPoints[i];
								// After a removal the old last interior index equals the new
								// Count-1, and only that one control point is dropped.
								if (controlPoint.LinesConnectionPointIndex == InternalLines.Count - 1)
								{
									ControlPoints.Remove(controlPoint);
									break;
								}
							}
						}
						break;


					case CollectionChangeAction.Refresh:
						// A refresh rebuilds control points only when the point count differs from
						// the count recorded in the Changing handler.
						if (e.Element == null && pointsCountBeforeRefresh != InternalLines.Count)
						{
							UpdateLinesControlPoints();
						}
						break;

					default:
						throw new NotSupportedException(
							string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action));
				}

				Cache.Remove("LinesTransformedPoints");
			}

		  RaiseSizePositionChangedEvent();
			RaisePropertyChangedEvent("InternalLines");
			RaisePropertyChangedEvent("InternalGeometry");
		}


		/// <summary>
		/// Handles the CollectionChanging event for the lines collection.
		/// </summary>
		protected virtual void OnInternalGeometryCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			RaisePropertyChangingEvent("InternalGeometry");
			RaisePropertyChangingEvent("InternalLines");
			if (!Deserializing && e.Action == CollectionChangeAction.Refresh && e.Element == null)
			{
				// The count is recorded here so the Changed handler can tell whether the refresh
				// altered the number of points.
				pointsCountBeforeRefresh = InternalLines.Count;
			}

			RaiseSizePositionChangingEvent();
		}
		#endregion

		#region Geometry hit test

		/// <summary>
		/// Returns the zero based sectoin index (index of the line) for the user friendly (element) point.
		/// </summary>
		/// <remarks>
		/// Returns -1 if the point is not within the element.
		/// The reference point (0, 0) in this case is the top-left corner of the element the same as for
		/// drawing and rendering.
		/// </remarks>
		public int HitTestSection(Point2D point)
		{
			return HitTestSection(point, MeasurementUnit.Empty);
		}


		/// <summary>
		/// Returns the zero based sectoin index (index of the line) for the user friendly (element) point within the specified pad width.
		/// </summary>
		/// <returns>Returns -1 if the point is not within the element.</returns>
		/// <remarks>
		/// The reference point (0, 0) in this case is the top-left corner of the element the same as for
		/// drawing and rendering.
		/// </remarks>
		public virtual int HitTestSection(Point2D point, IMeasurementUnit padWidth)
		{
			if (! InternalLines.IsEmpty)
			{
				// Early exit if the point is not inside the element bounds.
				if (!HitTest(point, padWidth))
				{
					return -1;
				}

				for (int si = 0; si < InternalLines.LineCount; si++)
				{
					Line line = InternalLines.GetLine(si);
					IGeometryPrimitive geometryPrimitive = GetTransformedGeometryPrimitive(line);
                    if (HitTestGeometryPrimitive(geometryPrimitive, point, padWidth))
					{
						return si;
					}
				}
			}

			return -1;
		}

		#endregion

		#region Callbacks for the context menu items

		/// <summary>
		/// Handles the MenuItem Click event for the context menu Add control point item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu Add control point item.")]
		private void OnContextMenuAddBreakPointItemClicked(object sender, EventArgs e)
		{
			PrimitiveElementFunctionality.BreakLine(this, contextMenuLineIndex, 
				contextMenuBreakPointLocation, true);
		}


		/// <summary>
		/// Handles the MenuItem Click event for the context menu Delete line item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu Delete line item.")]
		private void OnContextMenuDeleteLineItemClicked(object sender, EventArgs e)
		{
			PrimitiveElementFunctionality.DeleteLine(this, contextMenuLineIndex, true);
		}


		/// <summary>
		/// Handles the MenuItem Click event for the context menu Delete control point item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu Delete control point item.")]
		private void OnContextMenuDeleteControlPointItemClicked(object sender, EventArgs e)
		{
            PrimitiveElementFunctionality.DeletePoint(this, contextMenuControlPoint.LinesConnectionPointIndex, true);
		}


		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Line to cardinal curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Line to cardinal curve' item.")]
		private void OnContextMenuLineToCardinalCurveItemClicked(object sender, EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCardinalCurve(this, this.contextMenuLineIndex, true);
		}


		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Line to Bezier curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Line to Bezier curve' item.")]
		private void OnContextMenuLineToBezierCurveItemClicked(object sender, EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToBezierCurve(this, this.contextMenuLineIndex, true);
		}


		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Line to arc' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Line to arc' item.")]
		private void OnContextMenuLineToArcItemClicked(object sender, EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCircularArc(this, this.contextMenuLineIndex, true);
		}

		#endregion

		#region Context menu support fields
		private Point2D contextMenuBreakPointLocation;
		private LinesControlPoint contextMenuControlPoint;
		private int contextMenuLineIndex;
		#endregion

		#region Internal fields
		private int pointsCountBeforeRefresh;
		private Lines lines;
		#endregion
	}
}

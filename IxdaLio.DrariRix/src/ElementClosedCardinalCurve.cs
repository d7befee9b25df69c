/*
 * Turns a closed cardinal curve geometry into a drawable, serializable element whose points are
 * edited through one control point per curve point. The element listens to change events from the
 * curve it owns and raises them again as its own changing and changed notifications. Those
 * handlers also keep the control-point list in step with the curve's point count, and
 * UpdateCardinalCurveControlPoints rebuilds the list whenever the curve object is swapped or read
 * back. The context menu hit-tests either a control point or a curve section and stores what was
 * clicked in fields. Its click handlers later pass those stored values to
 * PrimitiveElementFunctionality to add, delete or convert points and sections.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	//**********************************************************
    // Class ElementClosedCardinalCurve Declaration
    //**********************************************************
	[System.ComponentModel.Description("Closed cardinal curve")]
	public class ElementClosedCardinalCurve : PolyPrimitiveElement
	{
        #region Fields

        // context menu associated values
        private Point2D contextMenuBreakPointLocation;
        /// <summary>
        /// Set by CompleteContextMenu when a control point is under the click, and read later by
        /// the 'Delete point' handler.
        /// </summary>
        private ClosedCardinalCurveControlPoint contextMenuControlPoint;
        /// <summary>
        /// Index of the section hit when the context menu was built; -1 means no section was hit.
        /// The add, delete and convert handlers read it.
        /// </summary>
        private int contextMenuSectionIndex;
        /// <summary>
        /// The owned geometry; it is replaced only through InternalCurve or DeserializeData so that
        /// event hooks and control points follow it.
        /// </summary>
        private ClosedCardinalCurve curve;

        /// <summary>
        /// Point count captured in OnInternalGeometryCollectionChanging before a whole-collection
        /// Refresh, so the Changed handler can tell whether the count actually moved.
        /// </summary>
        private int pointsCountBeforeRefresh;

        #endregion // Fields

        
        //*********************************************************************
        // ElementClosedCardinalCurve Constructor
        //*********************************************************************
        public ElementClosedCardinalCurve() : base()
        {
            // -1 marks "no section clicked yet" so handlers never read a stale section before a
            // menu has been built.
            contextMenuSectionIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
            curve = new ClosedCardinalCurve();
            HookInternalGeometryEvents();
        }

        //*********************************************************************
        // ElementClosedCardinalCurve Constructor
        //*********************************************************************
		[Description("Constructor.")]
		protected ElementClosedCardinalCurve(StructuredDeserializationArchive archive) : base(archive)
		{
            // The curve is not created here: DeserializeData reads it from the archive and then
            // builds control points and hooks events.
            contextMenuSectionIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
        }

        //*********************************************************************
        // ElementClosedCardinalCurve Constructor
        //*********************************************************************
        public ElementClosedCardinalCurve(ClosedCardinalCurve closedCardinalCurve) : base()
		{
            contextMenuSectionIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
            curve = closedCardinalCurve;
            // Control points are built for the points the supplied curve already holds, before
            // hooking so the rebuild triggers no forwarded curve events.
            UpdateCardinalCurveControlPoints();
            HookInternalGeometryEvents();
        }

		public ElementClosedCardinalCurve(float tension) : base()
		{
            contextMenuSectionIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
            curve = new ClosedCardinalCurve(tension);
            HookInternalGeometryEvents();
        }
        
        //*********************************************************************
        // CanConvertToClosedFigure Method
        //*********************************************************************        
        public override bool CanConvertToClosedFigure()
        {
            // the element already represents a closed figure
            return !true;
        }

        //*********************************************************************
        // CanConvertToOpenFigure Method
        //*********************************************************************
        public override bool CanConvertToOpenFigure()
        {            
            // Conversion to an open figure is allowed exactly when the base CanBeConverted check
            // allows it.
            if (!CanBeConverted())
                return false;

            return true;
        }

        //*********************************************************************
        // CompleteContextMenu Method
        //*********************************************************************
        public override void CompleteContextMenu(System.Collections.IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
        {
            // itemAdded is taken after the base call, so it is true when the base or an earlier
            // handler already put items in the menu; only then is a trailing separator needed.
            base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

          // build context menu for first Element only, ignore the other ones
          if (context == ContextMenuContext.ContentContext)
            {                
                // Items below are inserted at index 0, 1, 2, ..., so they appear at the top of the
                // menu in the order created, ahead of the existing items.
                Boolean itemAdded = menu.MenuItems.Count > 0;

                // start index
                int index = 0;

                // Point and section items are offered only when the menu was opened for exactly
                // one object.
                if (ContextMenuObjects.Count == 1)
                {
                    Point2D pagePoint = CoordinateConverter.WorldToPage(this, interactiveLogicalLocation);

                    // get the control point that received the click
                    ClosedCardinalCurveControlPoint controlPoint = HitTestElementPoint(typeof(ClosedCardinalCurveControlPoint), pagePoint, true) as ClosedCardinalCurveControlPoint;

                    // A hit control point takes precedence: the 'Delete point' item is offered and
                    // section hit-testing is skipped.
                    if (controlPoint != null)
                    {
                        // remember the clicked control point for delete control point
                        contextMenuControlPoint = controlPoint;

                        // create 'Delete Point' item
                        MenuItem deletePointItem = new MenuItem("Delete point", new EventHandler(OnContextMenuDeleteControlPointItemClicked));

                        // add 'Delete Point' item
                        menu.MenuItems.Add(index, deletePointItem);

                        // index now counts the items inserted so far and is the slot for the next
                        // one.
                        ++index;
                    }
                    else
                    {
                        // convert from world (client) to container coordinates
                        Point2D containerPoint = CoordinateConverter.WorldToContainer(this, interactiveLogicalLocation);

                        // convert the specified location to the closest location on the geometry
                        ConvertToClosestLocationOnGeometryOutline(ref containerPoint, GetDefaultHitTestPadSize());

                        // invert it in order to properly test if the Element is hit
                        containerPoint = GetInvertedPoint(containerPoint);

                        // convert from (transformed) container to (transformed) page coordinates
                        pagePoint = CoordinateConverter.ContainerToPage(this, GetTransformedPoint(containerPoint));

                        // get the curve section index
                        int sectionIndex = HitTestSection(pagePoint, GetDefaultHitTestPadSize());

                        // The stored break location is the inverted container point, which is the
                        // form BreakSection receives from the 'Add point' handler.
                        if (sectionIndex != -1)
                        {
                            // remember the clicked section index
                            contextMenuSectionIndex = sectionIndex;
                            
                            // remember click position
                            contextMenuBreakPointLocation = containerPoint;

                            // create 'Add point' item
                            MenuItem addPointItem = new MenuItem("Add point", new EventHandler(OnContextMenuAddBreakPointItemClicked));

                            // add 'Add point' item
                            menu.MenuItems.Add(index, addPointItem);

                            ++index;

                            // Delete and conversion items depend on CanBeConverted; 'Add point' is
                            // offered regardless.
                            if (CanBeConverted())
                            {
                                // Deleting a section is offered only when at least three points
                                // exist.
                                if (InternalCurve.Count >=3)
                                {
                                    // create 'Delete section' item
                                    addPointItem = new MenuItem("Delete section", new EventHandler(OnContextMenuDeleteSectionItemClicked));

                                    // add 'Delete section' item
                                    menu.MenuItems.Add(index, addPointItem);

                                    ++index;
                                }

                                // create separator item
                                menu.MenuItems.Add(index, new MenuItem("-"));

                                ++index;

                                // create 'Curve section to line' item
                                addPointItem = new MenuItem("Curve section to line", new EventHandler(OnContextMenuCurveSectionToLineItemClicked));

                                // add 'Curve section to line' item
                                menu.MenuItems.Add(index, addPointItem);

                                ++index;

                                // create 'Curve section to arc' item
                                addPointItem = new MenuItem("Curve section to arc", new EventHandler(OnContextMenuCurveSectionToArcItemClicked));

                                // add 'Curve section to arc' item
                                menu.MenuItems.Add(index, addPointItem);

                                ++index;

                                // create 'Curve section to Bezier curve' item
                                addPointItem = new MenuItem("Curve section to Bezier curve", new EventHandler(OnContextMenuCurveSectionToBezierCurveItemClicked));

                                // add 'Curve section to Bezier curve' item
                                menu.MenuItems.Add(index, addPointItem);

                                ++index;
                            }

                        }
                    }

                }
                           
                            
                // separate the added items from the existing ones
                if (itemAdded && index > 0)
 				    menu.MenuItems.Add(index, new MenuItem("-"));
            }
        }

        //*********************************************************************
        // ConvertToClosedFigure Method
        //*********************************************************************            
        public override Element ConvertToClosedFigure()
        {
            // Callers are expected to check CanConvertToClosedFigure, which returns false here,
            // before calling this.
            throw new NotSupportedException("Conversion to closed figure is not supported - element already represents closed figure");
        }

        //*********************************************************************
        // ConvertToOpenFigure Method
        //*********************************************************************
        public override Element ConvertToOpenFigure()
        {
            // convert the object
            Element newElement = new ElementCardinalCurve(InternalCurve.ToCardinalCurve());
            // ShowInSelectedState of the new element is saved before CopyInternalData and restored
            // after it, so copying this element's data does not overwrite that setting.
            ShowElementAttributes oldShowInSelectedState = newElement.Behavior.ShowInSelectedState;
            // copy internal data
			CopyInternalData(this, newElement);
            newElement.Behavior.ShowInSelectedState = oldShowInSelectedState;
            // return converted element
            return newElement;
        }

        //*********************************************************************
        // DeserializeData Method
        //*********************************************************************
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
            // deserialize base class
            base.DeserializeData(archive);

			// Must match the version written by SerializeData; the read order base data, version,
			// curve mirrors the write order.
			archive.ReadVersion(1, 0, 0, 0);
            // If the archive object is not a ClosedCardinalCurve, curve becomes null;
            // UpdateCardinalCurveControlPoints then removes every closed-curve control point, and
            // the hook step does nothing.
            curve = archive.ReadObject() as ClosedCardinalCurve;
            UpdateCardinalCurveControlPoints();
            HookInternalGeometryEvents();
        }

        //*********************************************************************
        // DrawShape Method
        //********************************************************************* 
        protected internal override void DrawShape(IRenderEngine engine)
        {
            // Fill is drawn before the outline so the outline stays on top.
            Rendering.FillGeometryPrimitive(engine, InternalCurve);
            Rendering.DrawGeometryPrimitive(engine, InternalCurve);
        }

        //*********************************************************************
        // ExecuteDispose Method
        //*********************************************************************
        protected override void ExecuteDispose()
        {
            // Handlers are removed before the curve is disposed so disposal cannot call back into
            // this element.
            UnhookInternalGeometryEvents();

            if (curve != null)
            {
                curve.Dispose();
                curve = null;
            }
            contextMenuControlPoint = null;

            base.ExecuteDispose();
        }

        //*********************************************************************
        // HitTestSection Method
        //*********************************************************************        
        public int HitTestSection(Point2D point)
        {
            // Hit-tests with MeasurementUnit.Empty as the pad width.
            return HitTestSection(point, MeasurementUnit.Empty);
        }

        //*********************************************************************
        // HitTestSection Method
        //*********************************************************************
        public virtual int HitTestSection(Point2D point, IMeasurementUnit padWidth)
        {
            // check if curve points are available
            if (!InternalCurve.IsEmpty)
            {
                // Builds a growing open curve from the first two points. Each pass of the loop
                // adds one more point, and the final pass (i == Count) closes it. For 4 points the
                // rectangles tried are 0-1 and 1-2, then 0-1, 1-2 and 2-3, then those three plus
                // 3-0.
                Point2DCollection cardinalCurveSection = new CardinalCurve(InternalCurve.Tension);
                cardinalCurveSection.Add(InternalCurve[0]);
                cardinalCurveSection.Add(InternalCurve[1]);

                // iterate through all sections
                for (int i = 2; i <= InternalCurve.Count; i++)
                {
                    // On the last pass no point is added; the open curve is replaced by its closed
                    // form and the open one is disposed.
                    if (i == InternalCurve.Count)
                    {
                        if (cardinalCurveSection != null)
                        {
                            CardinalCurve curve = cardinalCurveSection as CardinalCurve;
                            cardinalCurveSection = curve.ToClosedCardinalCurve();
                            curve.Dispose();
                        }
                    }
                    else
                    {
                        cardinalCurveSection.Add(InternalCurve[i]);
                    }

                    // get the section outline and transform it, so that the hit test point coordinates can be kept
                    IGeometryPrimitive geometryPrimitive = GetTransformedGeometryPrimitive(cardinalCurveSection as IGeometryPrimitive);

                    // Reset on each pass; it stays -1 when neither the curve outline nor any
                    // point-pair rectangle is hit.
                    int sectionIndex = -1;

                    // check if the point is close to this section
                    if (HitTestGeometryPrimitive(geometryPrimitive, point, padWidth))
                    {
                        // check if the point is between the section points == closer to the inner control points
                        for (int sectionPointIndex = 0; sectionPointIndex < i; sectionPointIndex++)
                        {
                            Point2D outerPoint = cardinalCurveSection[sectionPointIndex];
                            Point2D innerPoint = Point2D.Empty;

                            // Only on the closed pass can sectionPointIndex reach the last point,
                            // whose pair wraps back to point 0.
                            if (sectionPointIndex == cardinalCurveSection.Count - 1)
                                innerPoint = cardinalCurveSection[0];
                            else
                                innerPoint = cardinalCurveSection[sectionPointIndex + 1];

                            // The section test uses the axis-aligned box spanned by the two
                            // consecutive points. Normalizing handles negative width or height
                            // when the second point lies left of or above the first.
                            Rectangle2D rect = new Rectangle2D(outerPoint, new Size2D(innerPoint.X - outerPoint.X, innerPoint.Y - outerPoint.Y));
                            rect = Rectangle2D.NormalizeRectangle(rect);

                            IGeometryPrimitive geom = GetTransformedGeometryPrimitive(rect);

                            // hit test between points and remember section point
                            if (HitTestGeometryPrimitive(geom, point, padWidth))
                            {
                                sectionIndex = sectionPointIndex;
                                break;
                            }
                        }
                    }

                    // only dispose section outline if created newly
                    if (geometryPrimitive is IDisposable && geometryPrimitive != cardinalCurveSection)
                        (geometryPrimitive as IDisposable).Dispose();

                    // return section index
                    if (sectionIndex != -1)
                    {
                        // The first section found wins; the accumulated curve is disposed before
                        // returning.
                        cardinalCurveSection.Dispose();
                        return sectionIndex;
                    }
                }
                cardinalCurveSection.Dispose();
            }

            // Also returned for an empty curve.
            return -1;
        }

        //*********************************************************************
        // HookInternalGeometryEvents Method
        //*********************************************************************
        private void HookInternalGeometryEvents()
        {
            // A null curve, for example after a failed deserialization, simply leaves nothing
            // hooked.
            if (curve != null)
            {
                curve.PropertyChanging += new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
                curve.PropertyChanged += new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);

                curve.CollectionChanging += new CollectionChangeEventHandler(OnInternalGeometryCollectionChanging);
                curve.CollectionChanged += new CollectionChangeEventHandler(OnInternalGeometryCollectionChanged);
            }
        }
        
        //*********************************************************************
        // NeedInitializeCoordinates Method
        //*********************************************************************
        protected override bool NeedInitializeCoordinates()
        {
            // Always false.
            return false;
        }

        //*********************************************************************
        // OnContextMenuAddBreakPointItemClicked Event Method
        //*********************************************************************
        [Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
        private void OnContextMenuAddBreakPointItemClicked(object sender, EventArgs e)
        {
            // Uses the section index and location stored by CompleteContextMenu when the menu was
            // opened.
            PrimitiveElementFunctionality.BreakSection(this, contextMenuSectionIndex, contextMenuBreakPointLocation, true);
        }

        //*********************************************************************
        // OnContextMenuCurveSectionToArcItemClicked Event Method
        //*********************************************************************
        [Description("Handles the MenuItem Click event for the context menu 'Curve section to arc' item.")]
        private void OnContextMenuCurveSectionToArcItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.ConvertToCircularArc(this, contextMenuSectionIndex, true);
        }
        
        //*********************************************************************
        // OnContextMenuCurveSectionToBezierCurveItemClicked Event Method
        //*********************************************************************
        [Description("Handles the MenuItem Click event for the context menu 'Curve section to Bezier curve' item.")]
        private void OnContextMenuCurveSectionToBezierCurveItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.ConvertToBezierCurve(this, contextMenuSectionIndex, true);
        }

        //*********************************************************************
        // OnContextMenuCurveSectionToLineItemClicked Event Method
        //*********************************************************************
        [Description("Handles the MenuItem Click event for the context menu 'Curve section to line' item.")]
        private void OnContextMenuCurveSectionToLineItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.ConvertToLine(this, contextMenuSectionIndex, true);
        }

        //*********************************************************************
        // OnContextMenuDeleteControlPointItemClicked Event Method
        //*********************************************************************
        [Description("Handles the MenuItem Click event for the context menu 'Delete point' item.")]
        private void OnContextMenuDeleteControlPointItemClicked(object sender, EventArgs e)
        {
            // The index comes from the control point stored when the menu was built.
            PrimitiveElementFunctionality.DeletePoint(this, contextMenuControlPoint.CardinalCurvePointIndex, true);
        }

        //*********************************************************************
        // OnContextMenuDeleteSectionItemClicked Event Method
        //*********************************************************************
        [Description("Handles the MenuItem Click event for the context menu 'Delete section' item.")]
        private void OnContextMenuDeleteSectionItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.DeleteSection(this, contextMenuSectionIndex, true);
        }

        //*********************************************************************
        // OnInternalGeometryCollectionChanged Event Method
        //*********************************************************************
        protected virtual void OnInternalGeometryCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // NOTE:
            // If the curve is being deserialized, do not update the 
            // control points. The control points also are being deserialized
            // in this case and need to be kept as is.
            if (!Deserializing)
            {
                // Outside deserialization, the control-point list is adjusted to the new point
                // count.
                switch (e.Action)
                {
                    // The new control point gets index Count - 1, the last point; this matches a
                    // point appended at the end.
                    case CollectionChangeAction.Add:
                        // Every point of a closed curve has a control point, the first two too.
                        ControlPoints.Add(new ClosedCardinalCurveControlPoint(InternalCurve, InternalCurve.Count - 1));
                        break;
                    case CollectionChangeAction.Remove:
                        // Count has already dropped by one, so the control point whose index
                        // equals the new Count (the former last index) is removed. For example,
                        // going from 5 to 4 points removes the control point with index 4.
                        for (int i = ControlPoints.Count - 1; i >= 0; i--)
                        {
                            if (ControlPoints[i] is ClosedCardinalCurveControlPoint)
                            {
                                ClosedCardinalCurveControlPoint controlPoint = (ClosedCardinalCurveControlPoint)ControlPoints[i];

                                if (controlPoint.CardinalCurvePointIndex == InternalCurve.Count)
                                {
                                    ControlPoints.Remove(controlPoint);
                                    break;
                                }
                            }
                        }
                        break;
                    // A Refresh with no element rebuilds control points only when the count
                    // differs from the one captured in the Changing handler.
                    case CollectionChangeAction.Refresh:
                        // NOTE:
                        // If the curve is being refreshed (probably due to an Undo/Redo),
                        // just update the control points.
                        if (e.Element == null && pointsCountBeforeRefresh != InternalCurve.Count)
                        {
                           UpdateCardinalCurveControlPoints();
                        }
                        break;

                    // Insert-style or other actions are rejected rather than leaving control
                    // points out of step.
                    default:
                        throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action));
                }
            }
            
            // raise events
            RaiseSizePositionChangedEvent();
            // The changed events are raised even while deserializing; only the control-point
            // update is skipped.
            RaisePropertyChangedEvent("InternalCurve");
            RaisePropertyChangedEvent("InternalGeometry");
        }

        //*********************************************************************
        // OnInternalGeometryCollectionChanging Event Method
        //*********************************************************************
        protected virtual void OnInternalGeometryCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            // raise events
            RaisePropertyChangingEvent("InternalGeometry");
            RaisePropertyChangingEvent("InternalCurve");

            if (!Deserializing && e.Action == CollectionChangeAction.Refresh && e.Element == null)
            {
                // Captured between the property-changing and size-position-changing events so the
                // Changed handler can compare counts after the refresh.
                pointsCountBeforeRefresh = InternalCurve.Count;
            }

            RaiseSizePositionChangingEvent();
        }
        
        //*********************************************************************
        // OnInternalGeometryPropertyChanged Event Method
        //*********************************************************************
        protected virtual void OnInternalGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // raise events
            RaiseSizePositionChangedEvent();
            RaisePropertyChangedEvent("InternalCurve");
            RaisePropertyChangedEvent("InternalGeometry");
        }

        //*********************************************************************
        // OnInternalGeometryPropertyChanging Event Method
        //*********************************************************************
        protected virtual void OnInternalGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            // raise events
            RaisePropertyChangingEvent("InternalGeometry");
            RaisePropertyChangingEvent("InternalCurve");
            RaiseSizePositionChangingEvent();
        }
        
        //*********************************************************************
        // SerializeData Method
        //*********************************************************************
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive)
		{
			// serialize base class
            base.SerializeData(archive);

			// Version and curve follow the base data; DeserializeData reads them back in the same
			// order.
			archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(curve);
        }
        
        //*********************************************************************
        // UnhookInternalGeometryEvents Method
        //*********************************************************************
        private void UnhookInternalGeometryEvents()
        {
            if (curve != null)
            {
                // Removal with a new delegate works because delegates compare equal by target and
                // method.
                curve.PropertyChanging -= new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
                curve.PropertyChanged -= new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);
                curve.CollectionChanging -= new CollectionChangeEventHandler(OnInternalGeometryCollectionChanging);
                curve.CollectionChanged -= new CollectionChangeEventHandler(OnInternalGeometryCollectionChanged);
            }
        }

        //*********************************************************************
        // UpdateCardinalCurveControlPoints Method
        //*********************************************************************
        protected virtual void UpdateCardinalCurveControlPoints()
        {
            // remove controlpoints event handler
            UnhookControlPointsEvents();

            // start with -1 because no cardinal curve is needed
            int controlPointIndex = -1;
            // Collection-changed events of ControlPoints are suspended lazily on the first real
            // change, and resumed in finally only if they were suspended.
            bool delayed = false;

            // The -1 start means that when no closed-curve control points exist, the adding loop
            // below starts at index 0.
            try
            {
                // remove controlpoints
                for (int i = ControlPoints.Count - 1; i >= 0; i--)
                {
                    // Pass 1, running backwards so RemoveAt keeps the remaining indices valid:
                    // drop control points beyond the curve (all of them if the curve is null),
                    // retarget the rest to the current curve, and track the highest index kept.
                    if (ControlPoints[i] is ClosedCardinalCurveControlPoint)
                    {
                        ClosedCardinalCurveControlPoint controlPoint = (ClosedCardinalCurveControlPoint)ControlPoints[i];

                        // remove control point if a new cardinal curve should be added
						if (InternalCurve == null || controlPoint.CardinalCurvePointIndex >= InternalCurve.Count)
						{
							if (!delayed)
							{
								ControlPoints.DelayCollectionChangedEvent(true, true);
								delayed = true;
							}

                            ControlPoints.RemoveAt(i);
                        }
                        else
                        {
                            // update geometry
                            if (controlPoint.Geometry != InternalCurve)
							{
								if (!delayed)
								{
									ControlPoints.DelayCollectionChangedEvent(true, true);
									delayed = true;
								}

                                controlPoint.Geometry = InternalCurve;
							}
                            // remember the maximum cardinal curve point index
                            if (controlPointIndex < controlPoint.CardinalCurvePointIndex)
                                controlPointIndex = controlPoint.CardinalCurvePointIndex;
                        }
                    }
                }

                // Pass 2 adds control points above the highest index kept. Example: with kept
                // indices 0..3 and a 7-point curve, indices 4, 5 and 6 are added; with 0..5 kept
                // and a 4-point curve, 4 and 5 were removed and nothing is added.
                if (InternalCurve != null)
                {
                    for (int i = controlPointIndex + 1; i < InternalCurve.Count; i++)
                    {
						if (!delayed)
						{
							ControlPoints.DelayCollectionChangedEvent(true, true);
							delayed = true;
						}

						ControlPoints.Add(new ClosedCardinalCurveControlPoint(InternalCurve, i));
                    }
                }
            }
            finally
            {
                // The finally block resumes delayed events and rehooks control-point events even
                // if an exception interrupts the update.
                if (delayed)
				{
					ControlPoints.DelayCollectionChangedEvent(false, true);
				}

                // reassing controlpoints event handler
                HookControlPointsEvents();
            }
        }

        #region Properties

        #region Behavior

        //*********************************************************************
        // FriendlyTypeName Property
        //*********************************************************************
        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get
            {
                //> Unlocalizable part
                string friendlyTypeName = "ClosedCardinalCurve";
                //< Unlocalizable part
                string baseFriendlyTypeName = base.FriendlyTypeName;

                // The base value replaces "ClosedCardinalCurve" whenever it differs from the
                // runtime type name.
                if (baseFriendlyTypeName != this.GetType().Name)
                    friendlyTypeName = baseFriendlyTypeName;

                return friendlyTypeName;
            }
        }

        #endregion // Behavior

        #region Data

        //*********************************************************************
        // InternalCurve Property
        //*********************************************************************
        [RecordingCollapsible(true)]
        [Category("Size and location")]
		[MergableProperty(false), Recordable(true), Hookable(true)]
		[Description("Geometry closed cardinal curve.")]
		protected internal ClosedCardinalCurve InternalCurve
        {
            get
            { 
                return curve;
            }
            set
            {
                // Assigning the same reference does nothing; the null check applies only to an
                // actual change.
                if (curve != value)
                {
                    if (value == null)
                        throw new ArgumentNullException("value");

                    RaisePropertyChangingEvent("InternalGeometry");
                    RaisePropertyChangingEvent("InternalCurve");
                    RaiseSizePositionChangingEvent();

                    // Order matters: unhook the old curve, swap, rebuild control points against
                    // the new curve, then hook it, so no handler fires for a curve the element no
                    // longer owns.
                    UnhookInternalGeometryEvents();

                    ClosedCardinalCurve oldCardinalCurve = curve;

                    curve = value;
                    UpdateCardinalCurveControlPoints();
                    HookInternalGeometryEvents();

                    // The old curve is not disposed here but handed to DisposableObjects, owned by
                    // Root when there is no ProxyOwner and by this element otherwise.
                    if (oldCardinalCurve != null)
                        DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, oldCardinalCurve, false);

                    // Cleared because any geometry saved for scaling belonged to the previous
                    // curve.
                    SavedGeometryForScaling = null;
                    
                    RaiseSizePositionChangedEvent();
                    RaisePropertyChangedEvent("InternalCurve");
                    RaisePropertyChangedEvent("InternalGeometry");
                }
            }
        }
                
        //*********************************************************************
        // InternalGeometry Property
        //*********************************************************************
        [Browsable(false)]
        [Recordable(false), Hookable(false)]
        protected internal override IGeometryPrimitive InternalGeometry
        {
            get
            {
                return InternalCurve;
            }
            set
            {
                // A value that is not a ClosedCardinalCurve becomes null, which the InternalCurve
                // setter rejects with ArgumentNullException whenever the current curve is set.
                InternalCurve = value as ClosedCardinalCurve;
            }
        }

        //*********************************************************************
        // ShapeType Property
        //*********************************************************************
        [Browsable(false)]
        public override ElementShapeType ShapeType
        {
            get
            {
                // Always two-dimensional.
                return ElementShapeType.TwoDimensional;
            }
        }

        #endregion // Data

        #region Design

        //*********************************************************************
        // Tension Property
        //*********************************************************************
        [Recordable(false), Hookable(false)]
        [Category("Size and location")]
        [Description("Closed cardinal curve tension value, which must be equal to or larger than 0. A tension of 0 corresponds to infinite physical tension, forcing the curve to take the shortest route between points (e.g. a straight line). A tension of 1 corresponds to no physical tension, allowing the spline to take the path of least total bend. With tension values greater than 1, the curve behaves like a compressed spring, and is pushed to take a longer path.")]
		public float Tension
        {
            get { return InternalCurve.Tension; }
            // Set on the curve itself; any change events the curve raises are forwarded through
            // the internal-geometry handlers.
            set { InternalCurve.Tension = value; }
        }
        #endregion // Design

        #endregion // Properties
	}
}

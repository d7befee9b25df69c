using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using IxdaLio.Serialization;

using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Clipboard;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents a polyspline element extended with a text.
	/// </summary>
	[ Description("Polyspline") ]
	public class ElementPolyspline: PrimitiveElement, 
        ITraversableHierarchicalObject, IHierarchicalObject,
        ICloneable, IExposeGeometryPoints
	{
		/// <summary>
		/// Color of the interactive segment.
		/// </summary>
		public static Color SelectedSegmentColor = Color.Red;

		/// <summary>
		/// The location of the break point chosen through the context menu.
		/// </summary>
		private Point2D contextMenuBreakPointLocation;

		/// <summary>
		/// The control point hit when the context menu was opened.
		/// </summary>
		private ControlPoint contextMenuPolysplineElementControlPoint;

		/// <summary>
		/// The index of the polyspline element hit when the context menu was opened.
		/// </summary>
		private int contextMenuPolysplineElementIndex;

		/// <summary>
		/// The index of the cardinal curve section hit when the context menu was opened.
		/// </summary>
		private int contextMenuSectionIndex;

		/// <summary>
		/// The index of the selected segment saved before the elements change.
		/// </summary>
		private int lastSelectedSegmentIndex;

		/// <summary>
		/// The geometry points of the element.
		/// </summary>
		private ElementGeometryPoints points;

		/// <summary>
		/// The geometry polyspline.
		/// </summary>
		private Polyspline polyspline;

		/// <summary>
		/// The selected segment.
		/// </summary>
		private IGeometry1DPrimitive selectedSegment;

		/// <summary>
		/// The geometry points of the selected segment.
		/// </summary>
		private ElementGeometryPoints selectedSegmentPoints;


		/// <summary>
		/// Constructor. Initializes a new instance of ElementPolyspline that represents an empty polyspline element that does not contain any geometry.
        /// </summary>
		public  ElementPolyspline()
        {
            lastSelectedSegmentIndex = -1;
            contextMenuPolysplineElementIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
            contextMenuSectionIndex = -1;

            // Set initial data
            polyspline  = new Polyspline();

            // An empty polyspline has no elements, so no control points are built here.
            HookInternalGeometryEvents();
        }

		/// <summary>
		/// Constructor. Initializes a new instance of ElementPolyspline that represents the specified polyspline.
        /// </summary>
        /// <param name="polyspline">The Polyspline that represents the geometry of the polyspline element.</param>
        public ElementPolyspline(Polyspline polyspline)
        {
            lastSelectedSegmentIndex = -1;
            contextMenuPolysplineElementIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
            contextMenuSectionIndex = -1;

            // Set initial data
            this.polyspline = polyspline;

            // The given polyspline is adopted as is rather than cloned, and its control points are
            // built before its events are hooked.
            UpdatePolysplineControlPoints();
            HookInternalGeometryEvents();
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
        protected ElementPolyspline(StructuredDeserializationArchive archive) :
            base(archive)
		{
            // Geometry is not created here; DeserializeData reads it and then hooks it.
            lastSelectedSegmentIndex = -1;
            contextMenuPolysplineElementIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
            contextMenuSectionIndex = -1;
        }

		///<inheritdoc/>
        protected override ElementBehavior BuildBehavior()
        {
            ElementBehavior res = base.BuildBehavior();

            // Show  all
            res.ShowInSelectedState = ShowElementAttributes.All;

            return res;
        }

		/// <summary>
		/// Determines whether an element can be converted to a closed figure.
		/// </summary>
		/// <returns>True, if the element can be converted to the closed figure, otherwise - false.</returns>
		public override bool CanConvertToClosedFigure()
		{
			if (!CanBeConverted())
				return false;
			bool res = InternalPolyspline != null && !InternalPolyspline.Closed;
			// A single Line cannot be closed into a figure, so conversion is refused in that case.
			if (res && InternalPolyspline.Elements.Count == 1 && InternalPolyspline.Elements[0] is Line)
				res = false;//it should be just a line
			return res;
		}

		/// <summary>
		/// Determines whether an element can be converted to an open figure.
		/// </summary>
		/// <returns>True, if the element can be converted to an open figure, otherwise - false.</returns>
		public override bool CanConvertToOpenFigure()
		{
			if (!CanBeConverted())
				return false;

			return InternalPolyspline != null && InternalPolyspline.Closed;
		}

        /// <summary>
        /// Determines whether segments of the polyspline element may be selected.
        /// </summary>
        public virtual bool CanSelectSegment()
        {
            return (Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) != 0;
        }

		/// <summary>
		/// Called when a context menu needs to be completed.
		/// </summary>
        /// <param name="activeObjects">The list of active objects.</param>
        /// <param name="context">The context menu context.</param>
		/// <param name="interactiveLogicalLocation">The location where the event occurred (interactive logical coordinates).</param>
		/// <param name="menu">The menu object.</param>
		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

			if (context != ContextMenuContext.General)
				return;

			MenuItem item = null;
			// Recorded before anything is added, so a separator is inserted only when the base
			// menu already had items to separate from.
			bool menuItemAdded = menu.MenuItems.Count > 0;
			int insertPos = 0;

			if (ContextMenuObjects.Count != 1)
				return;


            Point2D pagePt = CoordinateConverter.WorldToPage(this, interactiveLogicalLocation);

			PolysplineControlPoint polylineControlPoint = HitTestElementPoint(typeof(PolysplineControlPoint), pagePt, true) as PolysplineControlPoint;
			// A right-click on a polyspline joint point yields no segment menu, so section and
			// point items are offered only away from the joints.
			if (polylineControlPoint != null && polylineControlPoint.Geometry == InternalPolyspline)
				return;
			if (!CanBeConverted())
				return;

			int eIndex = HitTestPolysplineElement(pagePt, GetDefaultHitTestPadSize());
			if (eIndex == -1)
				return;
			// The hit index is kept in a field because the click handlers run later and read which
			// element was under the cursor.
			contextMenuPolysplineElementIndex = eIndex;

			if (InternalPolyspline.Elements.Count > 1)
			{
				item = new MenuItem("Delete section", new System.EventHandler(OnContextMenuDeleteSectionItemClicked));
				menu.MenuItems.Add(insertPos, item);
				insertPos++;
			}

			// The items the element menu adds are counted so that the separator goes after
			// everything inserted at the top.
			int pos = menu.MenuItems.Count;
			CompletePolysplineElementContextMenu(eIndex, activeObjects, context, interactiveLogicalLocation, menu);
			insertPos += menu.MenuItems.Count - pos;

			if (menuItemAdded && insertPos > 0)
				menu.MenuItems.Add(insertPos, new MenuItem("-"));
		}

		/// <summary>
		/// Called when a context menu for the specific polyspline element needs to be completed.
		/// </summary>
		/// <param name="indexElement">The index of element.</param>
        /// <param name="activeObjects">The list of active objects.</param>
        /// <param name="context">The context menu context.</param>
		/// <param name="interactiveLogicalLocation">The location where the event occurred (interactive logical coordinates).</param>
		/// <param name="menu">The menu object.</param>
		protected virtual void CompletePolysplineElementContextMenu(int indexElement, IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			// The index must address an existing element in InternalPolyspline; anything else
			// throws.
			if (indexElement < 0 || indexElement >= InternalPolyspline.Elements.Count)
				throw new ArgumentOutOfRangeException("indexElement");

			if (context != ContextMenuContext.General)
				return;

			MenuItem item = null;
			IGeometry1DPrimitive geometryElement = InternalPolyspline.Elements[indexElement];
			bool menuItemAdded = menu.MenuItems.Count > 0;
			int insertPos = 0;

            Point2D pagePt = CoordinateConverter.WorldToPage(this, interactiveLogicalLocation);
			ControlPoint controlPoint = HitTestElementPoint(typeof(ControlPoint), pagePt, true) as ControlPoint;
			if (controlPoint != null)
			{
				contextMenuPolysplineElementControlPoint = controlPoint;
				if (geometryElement is CardinalCurve && controlPoint is CardinalCurveControlPoint)
				{
					item = new MenuItem("Delete point", new System.EventHandler(OnContextMenuDeletePointFromCardinalCurveItemClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;
				}
			}
			else
			{
				// The click position is snapped to the closest outline point in container space
				// and then inverted back to untransformed coordinates, because the break
				// operations work on the untransformed geometry.
				contextMenuBreakPointLocation = CoordinateConverter.WorldToContainer(this, interactiveLogicalLocation);
				ConvertToClosestLocationOnGeometryOutline(ref contextMenuBreakPointLocation, GetDefaultHitTestPadSize());
				contextMenuBreakPointLocation = GetInvertedPoint(contextMenuBreakPointLocation);

				if (geometryElement is Line)
				{
					item = new MenuItem("Add point", new System.EventHandler(OnPolysplineElementContextMenuAddBreakPointToLineItemClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					menu.MenuItems.Add(insertPos, new MenuItem("-"));
					insertPos++;

					item = new MenuItem("Line to cardinal curve", new System.EventHandler(OnPolysplineElementContextMenuLineToCardinalCurveClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					item = new MenuItem("Line to Bezier curve", new System.EventHandler(OnPolysplineElementContextMenuLineToBezierCurveClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					item = new MenuItem("Line to arc", new System.EventHandler(OnPolysplineElementContextMenuLineToArcClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;
				}
				else if (geometryElement is CircularArc)
				{
					item = new MenuItem("Arc to line", new System.EventHandler(OnPolysplineElementContextMenuArcToLineClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					item = new MenuItem("Arc to cardinal curve", new System.EventHandler(OnPolysplineElementContextMenuArcToCardinalCurveClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					item = new MenuItem("Arc to Bezier curve", new System.EventHandler(OnPolysplineElementContextMenuArcToBezierCurveClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;
				}
				else if (geometryElement is Curve)
				{
					item = new MenuItem("Add point", new System.EventHandler(OnPolysplineElementContextMenuAddBreakPointToCurveItemClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					menu.MenuItems.Add(insertPos, new MenuItem("-"));
					insertPos++;

					item = new MenuItem("Curve to line", new System.EventHandler(OnPolysplineElementContextMenuCurveToLineClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					item = new MenuItem("Curve to arc", new System.EventHandler(OnPolysplineElementContextMenuCurveToArcClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					item = new MenuItem("Curve to cardinal curve", new System.EventHandler(OnPolysplineElementContextMenuCurveToCardinalCurveClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					item = new MenuItem("Curve to Bezier curve", new System.EventHandler(OnPolysplineElementContextMenuCurveToBezierCurveClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;
				}
				else if (geometryElement is BezierCurve)
				{
					item = new MenuItem("Add point", new System.EventHandler(OnPolysplineElementContextMenuAddBreakPointToBezierCurveItemClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					menu.MenuItems.Add(insertPos, new MenuItem("-"));
					insertPos++;

					item = new MenuItem("Bezier curve to line", new System.EventHandler(OnPolysplineElementContextMenuBezierCurveToLineClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;

					item = new MenuItem("Bezier curve to cardinal curve", new System.EventHandler(OnPolysplineElementContextMenuBezierCurveToCardinalCurveClicked));
					menu.MenuItems.Add(insertPos, item);
					insertPos++;
				}
				else if (geometryElement is CardinalCurve)
				{
					using (ElementCardinalCurve el = (ElementCardinalCurve)geometryElement.ToElement())
					{
						// Setting ProxyOwner makes the temporary element use this element's
						// coordinate system for the hit test.
						el.ProxyOwner = this;

						// The stored break point is transformed back to page space for the section
						// hit test, because HitTestSection expects page coordinates.
						pagePt = CoordinateConverter.ContainerToPage(this, GetTransformedPoint(contextMenuBreakPointLocation));
						contextMenuSectionIndex = el.HitTestSection(pagePt, GetDefaultHitTestPadSize());
						// Section items appear only when the click falls on a section;
						// contextMenuSectionIndex otherwise stays -1.
						if (contextMenuSectionIndex != -1)
						{
							item = new MenuItem("Add point", new System.EventHandler(OnPolysplineElementContextMenuAddBreakPointToCardinalCurveItemClicked));
							menu.MenuItems.Add(insertPos, item);
							insertPos++;

							menu.MenuItems.Add(insertPos, new MenuItem("-"));
							insertPos++;

							item = new MenuItem("Curve section to line", new System.EventHandler(OnPolysplineElementContextMenuCardinalCurveSectionToLineClicked));
							menu.MenuItems.Add(insertPos, item);
							insertPos++;

							item = new MenuItem("Curve section to arc", new System.EventHandler(OnPolysplineElementContextMenuCardinalCurveSectionToArcClicked));
							menu.MenuItems.Add(insertPos, item);
							insertPos++;

							item = new MenuItem("Curve section to Bezier curve", new System.EventHandler(OnPolysplineElementContextMenuCardinalCurveSectionToBezierCurveClicked));
							menu.MenuItems.Add(insertPos, item);
							insertPos++;
						}
					}
				}
			}

			if (menuItemAdded && insertPos > 0)
				menu.MenuItems.Add(insertPos, new MenuItem("-"));
		}

		/// <summary>
		/// Converts an element to the closed figure.
		/// </summary>
		/// <returns>The transformed element.</returns>
		public override Element ConvertToClosedFigure()
		{
			if (!CanConvertToClosedFigure())
				throw new NotSupportedException("Conversion to closed figure is not supported - element already represents a closed figure");

			ElementPolyspline res = new ElementPolyspline();
			CopyInternalData(this, res);

			// Set geometry
			Polyspline polyspline = (Polyspline)InternalPolyspline.Clone();
			// The clone is closed, so the source element's geometry is left unchanged.
			polyspline.CloseFigure();
			res.InternalPolyspline = polyspline;

            // It should be necessary to assign ShowElementAttributes.All to the property because when the polysplace was drawn with LineCap,
            // another cap had been assigned to both edges (effect occurrs for the line-like polysplace restoring from the pool connected with the pool lines).
            res.Behavior.ShowInSelectedState = ShowElementAttributes.All;

			return res;
		}

		/// <summary>
		/// Converts an element to the open figure.
		/// </summary>
		/// <returns>The transformed element.</returns>
		public override Element ConvertToOpenFigure()
		{
			if (!CanConvertToOpenFigure())
				throw new NotSupportedException("Conversion to open figure is not supported - element already represents open figure");

			// Check closed property for the each element of the polyspline
			Polyspline polyspline = (Polyspline)InternalPolyspline.Clone();
			polyspline.OpenFigure();
			// Opening a figure that has one element yields that element's own element type instead
			// of a polyspline.
			if (polyspline.Elements.Count == 1)
			{
				// There is only one element in collection
				Element res = polyspline.Elements[0].ToElement();
				CopyInternalData(this, res);

				if (res.GetGeometry(false).Length == 1)
				{
					IGeometryPrimitive geometry = res.GetGeometry(false)[0];
					// An open single primitive cannot be resized as a 2D shape, so resizing is
					// left out of the selected-state display.
					if (geometry is IGeometry1DPrimitive && !((IGeometry1DPrimitive)geometry).Closed)
					{
						// Need to update ShowElementAttributes if the element is not closed
						res.Behavior.ShowInSelectedState = ShowElementAttributes.AllExceptResizing;
					}
				}
				return res;
			}
			else
			{
				// More then one element in polyspline - create 1d-polyspline element
				ElementPolyspline res = new ElementPolyspline();
				CopyInternalData(this, res);
				res.InternalPolyspline = polyspline;
				return res;
			}
	}

		/// <summary>
		/// Adds a point to a collection of geometry points.
		/// </summary>
		/// <param name="point">The points's width coordinate.</param>
		/// <returns>The index of the added point in a collection.</returns>
		int IExposeGeometryPoints.AddPoint(Point2D point)
		{
			return GeometryControlPoints.Add(GetInvertedPoint(point));
		}

		/// <summary>
		/// Removes all values from the collection.
		/// </summary>
		void IExposeGeometryPoints.ClearPoints()
		{
			GeometryControlPoints.Clear();
		}

		/// <summary>
		///  Copies entire collection object to an one-dimensional array of points, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The points collection value array.</param>
		/// <param name="index">The index value for the array.</param>
		void IExposeGeometryPoints.CopyPointsTo(Point2D[] array, int index)
		{
			GeometryControlPoints.CopyTo(array, index);

			// The points are stored untransformed; when a transform is queued they are transformed
			// in place after the copy. Setters apply the inverse, so callers always see
			// transformed points.
			if (!IsTransformQueueEmpty)
			{
				for (int i = index; i < array.Length; i++)
				{
					array[i] = GetTransformedPoint(array[i]);
				}
			}
		}

		/// <summary>
		/// Gets the specific geometry point from a collection.
		/// </summary>
		/// <param name="index">The index value for the array.</param>
		Point2D IExposeGeometryPoints.GetPoint(int index)
		{
			Point2D point = GeometryControlPoints[index];
			return GetTransformedPoint(point);
		}

		/// <summary>
		/// Returns an IEnumerator interface if the collection item.
		/// </summary>
		/// <returns>An IEnumerator interface if the collection item.</returns>
		IEnumerator IExposeGeometryPoints.GetPointsEnumerator()
		{
			// With a transform pending, a transformed copy is enumerated; otherwise the stored
			// collection is enumerated directly.
			if (!IsTransformQueueEmpty && GeometryControlPoints.Count != 0)
			{
				Point2D[] array = new Point2D[GeometryControlPoints.Count];
				((IExposeGeometryPoints)this).CopyPointsTo(array, 0);
				return new Point2DCollection(array, 0).GetEnumerator();
			}

			return GeometryControlPoints.GetEnumerator();
		}

		/// <summary>
		/// Inserts an element into the collection at a specified location.
		/// </summary>
		/// <param name="index">The location for inserting a value.</param>
		/// <param name="point">The points's width coordinate.</param>
		void IExposeGeometryPoints.InsertPoint(int index, Point2D point)
		{
			GeometryControlPoints.Insert(index, GetInvertedPoint(point));
		}

		/// <summary>
		/// Removes the element at a specified index.
		/// </summary>
		/// <param name="index">The required location.</param>
		void IExposeGeometryPoints.RemovePoint(int index)
		{
			GeometryControlPoints.RemoveAt(index);
		}

		/// <summary>
		/// Sets a geometry point in collection.
		/// </summary>
		/// <param name="index">The position of the value.</param>
		/// <param name="point">The points's value.</param>
		void IExposeGeometryPoints.SetPoint(int index, Point2D point)
		{
			GeometryControlPoints[index] = GetInvertedPoint(point);
		}

		///<inheritdoc/>
        [Description("Deserializes the data part for the element.")]
        protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
			base.DeserializeData(archive);

            // Check version
            archive.ReadVersion(1, 0, 0, 0);

            // If the archive holds something other than a Polyspline, the field becomes null.
            polyspline = archive.ReadObject() as Polyspline;

            UpdatePolysplineControlPoints();
            HookInternalGeometryEvents();
		}

        /// <summary>
        /// Renders the content of the shape.
        /// </summary>
        /// <param name="engine">The rendering engine.</param>
		protected internal override void DrawShape(IRenderEngine engine)
        {
            if (InternalPolyspline.Closed)
                Rendering.FillGeometryPrimitive(engine, InternalPolyspline);

            Rendering.DrawGeometryPrimitive(engine, InternalPolyspline);

            if (Selected && SelectedSegment != null)
            {
                // Draw selected segment
                IRenderGraphics graphics = engine.Graphics;
                // Outline properties are saved before the highlight and restored afterwards, so
                // later drawing keeps the element's own pen.
                RenderGraphicsState state = new RenderGraphicsState(graphics);

                // Delegate the call to the children
                state.SaveOutlineProperties();

                graphics.OutlineProperties.Color = SelectedSegmentColor;
                // Flat caps keep the highlighted segment from drawing arrowheads or other caps at
                // the inner joints.
                graphics.OutlineProperties.StartCap = LineCap.Flat;
                graphics.OutlineProperties.EndCap = LineCap.Flat;

                Rendering.DrawGeometryPrimitive(engine, SelectedSegment);

                // Restore state
                state.RestoreOutlineProperties();
                state.Dispose();
            }
		}

		/// <summary>
		/// Releases all managed resources.
		/// </summary>
        protected override void ExecuteDispose()
		{
            // Events are unhooked before disposal so the dying polyspline cannot call back into
            // this element.
            UnhookInternalGeometryEvents();

            if (polyspline != null)
            {
                polyspline.Dispose();
                polyspline = null;
            }

            points = null;
            selectedSegment = null;
            selectedSegmentPoints = null;
            contextMenuPolysplineElementControlPoint = null;

			base.ExecuteDispose();
		}

		/// <summary>
		/// Returns geometry (flatten) internal geometry for the specified unit type. It doesn't take into account the element's coordinates system.
		/// </summary>
		/// <param name="unitType">The measurement unit type.</param>
		/// <returns>The flatten geometry.</returns>
		protected IGeometryPrimitive GetFlattenInternalGeometry(MeasurementUnitType unitType)
		{
            // The cache key includes the unit type, so each unit keeps its own flattened result.
            // OnSizePositionChanged and the scale handlers clear the "FlattenInternalGeometry"
            // entries.
            string name = "FlattenInternalGeometry_" + unitType.ToString();
            if (Cache.Contains(name))
                return (IGeometryPrimitive)Cache[name];

            // Reset container
            IGeometryPrimitive transformedGeometry = GetTransformedGeometryPrimitive(InternalPolyspline);
            IGeometryPrimitive geometryPagecoords = CoordinateConverter.ContainerToPage(this, transformedGeometry);
            // Intermediate geometry is disposed only if it is a new object, not the internal
            // polyspline and not the page-coordinate result that is still in use.
            if (transformedGeometry is IDisposable && transformedGeometry != InternalPolyspline && transformedGeometry != geometryPagecoords)
                (transformedGeometry as IDisposable).Dispose();

            IGeometryPrimitive res = null;
            // Empty polysplines are neither flattened nor cached, so null is returned and the work
            // is repeated on every call.
            if (geometryPagecoords is Polyspline && !(geometryPagecoords as Polyspline).IsEmpty)
            {
                //flatten only internal geometry
                res = (geometryPagecoords as Polyspline).Flatten(unitType);
                Cache.Add(name, res, false);
            }

            // The page-coordinate copy is disposed unless it is the internal polyspline itself,
            // which happens only when both conversions returned the same object.
            if (geometryPagecoords is IDisposable)
                if (geometryPagecoords != transformedGeometry || transformedGeometry != InternalPolyspline)
                    (geometryPagecoords as IDisposable).Dispose();

            return res;
		}

		/// <summary>
		/// Gets the geometry of the element (array of geometry primitives).
		/// </summary>
        /// <param name="includeElementText">Indicates whether include element's text into a resulting geometry.</param>
        /// <returns>An array of geometry primitives. Use IsGeometryClosed and IsGeometryOverlapped methods to retrieve
        /// closed and c--overlapped properties of the result.</returns>
        protected internal override IGeometryPrimitive[] GetGeometry(bool includeElementText)
        {
            // If the geometry pimitive is not closed, return it - in this case, the text will be omitted
            // Otherwise, add text geometry as an extra primitive
            if (!InternalPolyspline.Closed)
                return base.GetGeometry(includeElementText);

            string cachedGeometryName = "ElementGeometry" + (includeElementText ? "_WithText" : "");
            if (Cache.Contains(cachedGeometryName))
                return (IGeometryPrimitive[])((IGeometryPrimitive[])Cache[cachedGeometryName]).Clone();

            IGeometryPrimitive[] res = new IGeometryPrimitive[] { (IGeometryPrimitive)InternalPolyspline.Clone()};
            if (!includeElementText || Text.Length == 0)
            {
                Cache.Add(cachedGeometryName, res, false);
                return (IGeometryPrimitive[])res.Clone();
            }

            ArrayList result = new ArrayList(res);

            // Append text geometry to element geometrz
            using (ElementParagraphText paragraphText = new ElementParagraphText(Text, FrameRectangle))
            {
                paragraphText.ProxyOwner = this;
                IGeometryPrimitive[] prms = paragraphText.GetGeometry(true);
                // To prevent disposing the values, create the a new copies of the geometry primitive
                for (int i = 0; i < prms.Length; i++)
                {
                    IGeometryPrimitive prm = prms[i];
                    // Disposable primitives are cloned because the temporary text element disposes
                    // its own geometry when the using block ends.
                    if (prm is IDisposable)
                        prms[i] = (IGeometryPrimitive)prm.Clone();
                }
                
                // Text primitives are placed before the outline.
                result.InsertRange(0, prms);
            }

            IGeometryPrimitive[] r = new IGeometryPrimitive[result.Count];
            if (result.Count > 0)
                result.CopyTo(r, 0);

            Cache.Add(cachedGeometryName, r, false);

            return (IGeometryPrimitive[])r.Clone();
        }


		/// <summary>
		/// Gets the properties of the element.
		/// </summary>
		/// <param name="context">A System.ComponentModel.ITypeDescriptorContext indicating the context in which the converter is being asked for properties.</param>
		/// <param name="filter">An array of type System.Attribute that indicates the properties used in the filter.</param>
        /// <returns>A System.ComponentModel.PropertyDescriptorCollection containing the properties for the element.</returns>
        protected internal override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Attribute[] filter)
		{
			PropertyDescriptorCollection res = base.GetProperties(context, filter);

            // The segment properties are removed from the grid only when segments cannot be
            // selected.
            if (CanSelectSegment())
                return res;

            ArrayList properties = new ArrayList(res);

            // Remove the properties that are not actual when the segment cannot be selected
            for (int i = properties.Count - 1; i >= 0; i--)
            {
                PropertyDescriptor prop = properties[i] as PropertyDescriptor;

                if (prop.Name == "SelectedSegmentIndex" || prop.Name == "SelectedSegmentPoints")
                    properties.RemoveAt(i);
            }

            return new PropertyDescriptorCollection((PropertyDescriptor[])(properties.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]));
		}

		/// <summary>
		/// Determines whether the specific points hit top this element; and if so, gets the index of the element in the polyspline.
		/// </summary>
		/// <param name="point">The test point.</param>
        /// <returns>An int indicating the index of the element in the polyspline and -1 otherwise.</returns>
		public int HitTestPolysplineElement(Point2D point)
		{
			return HitTestPolysplineElement(point, MeasurementUnit.Empty);
		}

		/// <summary>
		/// Determines whether the specific points hit top this element; and if so, gets the index of the element in the polyspline.
		/// </summary>
		/// <param name="point">The test point.</param>
		/// <param name="padWidth">The distance from the point to the element for which a hit is returned.</param>
        /// <returns>An int indicating the index of the element in the polyspline and -1 otherwise.</returns>
		public virtual int HitTestPolysplineElement(Point2D point, IMeasurementUnit padWidth)
		{
			if (!InternalPolyspline.IsEmpty)
			{
                for (int i = 0; i < InternalPolyspline.Elements.Count; i++)
                {
                    IGeometryPrimitive prm = InternalPolyspline.Elements[i];
                    IGeometryPrimitive transformedPrm = GetTransformedGeometryPrimitive(prm);
                    bool result = HitTestGeometryPrimitive(transformedPrm, point, padWidth);
                    // The transformed copy is disposed right after the hit test unless it is the
                    // stored element itself.
                    if (transformedPrm is IDisposable && transformedPrm != prm)
                        (transformedPrm as IDisposable).Dispose();

                    // Elements are tested in order, so the lowest index wins where elements
                    // overlap within the pad.
                    if (result)
                        return i;
                }
			}

			return -1;
		}

		/// <summary>
		/// Hooks internal geometry events.
		/// </summary>
        private void HookInternalGeometryEvents()
		{
			if (polyspline != null)
			{
				polyspline.PropertyChanging += new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
				polyspline.PropertyChanged += new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);
				polyspline.Elements.CollectionChanging += new CollectionChangeEventHandler(OnInternalGeometryElementsCollectionChanging);
				polyspline.Elements.CollectionChanged += new CollectionChangeEventHandler(OnInternalGeometryElementsCollectionChanged);
				polyspline.Points.CollectionChanging += new CollectionChangeEventHandler(OnInternalGeometryConnectionPointsCollectionChanging);
				polyspline.Points.CollectionChanged += new CollectionChangeEventHandler(OnInternalGeometryConnectionPointsCollectionChanged);
            }
        }

        /// <summary>
        /// Hooks Selected Segment geometry events.
        /// </summary>
        private void HookSelectedSegmentGeometryEvents()
        {
            if (SelectedSegment != null)
            {
                EventInfo ev;

                // The events are looked up by name through reflection because segment types differ
                // in which change events they expose; a missing event is skipped.
                ev = SelectedSegment.GetType().GetEvent("PropertyChanging");
                if (ev != null)
                    ev.AddEventHandler(SelectedSegment,
                        new PropertyChangedEventHandler(OnSelectedSegmentGeometryPropertyChanging));

                ev = SelectedSegment.GetType().GetEvent("PropertyChanged");
                if (ev != null)
                    ev.AddEventHandler(SelectedSegment,
                        new PropertyChangedEventHandler(OnSelectedSegmentGeometryPropertyChanged));

                ev = SelectedSegment.GetType().GetEvent("CollectionChanging");
                if (ev != null)
                    ev.AddEventHandler(SelectedSegment,
                        new CollectionChangeEventHandler(OnSelectedSegmentGeometryCollectionChanging));

                ev = SelectedSegment.GetType().GetEvent("CollectionChanged");
                if (ev != null)
                    ev.AddEventHandler(SelectedSegment,
                        new CollectionChangeEventHandler(OnSelectedSegmentGeometryCollectionChanged));
            }
        }

		/// <inheritdoc/>
        protected override bool NeedInitializeCoordinates()
        {
            return false;
        }

        /// <inheritdoc/>
        protected override void OnBehaviorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Deselect the segment if segments cannot be selected
            if (!Deserializing)
                if (!CanSelectSegment())
                    SelectedSegment = null;

            base.OnBehaviorPropertyChanged(sender, e);
        }

        /// <summary>
        /// Performs custom actions when the element is created from a template. Called only if the clipping is saved for an element,
        /// otherwise the base (fillead) method gets called.
        /// </summary>
        /// <param name="template">The template's object.</param>
        protected override void OnBuildElementFromTemplate(Template template)
		{
            ElementClipping clipping = template.DocumentClipping as ElementClipping;

            // Only a single primitive-element clipping is copied into this element; anything else
            // falls back to the base template handling.
            if (clipping.Elements.Count == 1 && clipping.Elements[0].Element.GetType().IsSubclassOf(typeof(PrimitiveElement)))
            {
                ElementClippingData data = clipping.Elements[0];

                // Apply the primitive element's internal data saved in the clipping.
                CopyInternalData((PrimitiveElement)data.Element, this);

                string oldName = Name;

                // If the parent has an element with such a name (but of another class), change the name of this element
                if (Parent != null && !Parent.IsUniqueChildObjectName(this, oldName))
                    Name = ObjectNameGenerator.CreateUniqueObjectName(this, Parent, oldName);

                // Paste the references stored in the clipping, otherwise they are lost in the new element.
                data.PasteReferencedObjects(this);

                // The tooltip is filled only if it is empty, trying the description, then the
                // title, then the template name.
                if (Tooltip.Length == 0)
                {
                    if (template.TemplateInfo.Description != null && template.TemplateInfo.Description.Length > 0)
                        Tooltip = template.TemplateInfo.Description;
                    else
                        if (template.TemplateInfo.Title != null && template.TemplateInfo.Title.Length > 0)
                        Tooltip = template.TemplateInfo.Title;
                    else
                        Tooltip = template.Name;
                }
            }
            else
            {
                base.OnBuildElementFromTemplate(template);
            }
		}

		/// <summary>
        /// Performs custom actions when trying to save the current element as a template. Called only if the clipping is saved for an element.
        /// otherwise the base (filled) method gets called.
        /// </summary>
        /// <param name="template">The template's object.</param>
        /// <param name="message">[out] The reason why the operation was not successful if false was returned. Null if the method succeeded.</param>
        /// <returns>True if this element may be saved as a template, otherwise false.</returns>
        protected override bool OnCheckCanAssignToTemplate(Template template, out string message)
		{
			message = null;
			ElementClipping clipping = template.DocumentClipping as ElementClipping;

			// In the case of an element like an image or a text, when the data is saved in the descendant class, handle it here
			return (clipping.Elements.Count == 1 && clipping.Elements[0].Element.GetType().IsSubclassOf(typeof(PrimitiveElement))) ||
			  base.OnCheckCanAssignToTemplate(template, out message);
		}

		/// <inheritdoc/>
        protected override void OnContainerSizePositionChanged(IElementContainer container)
        {
            Cache.Remove("FlattenInternalGeometry", true);
            base.OnContainerSizePositionChanged(container);
        }

        /// <summary>
		/// Handles the MenuItem Click event for the context menu 'Delete point' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Delete point' item.")]
		private void OnContextMenuDeletePointFromCardinalCurveItemClicked(object sender, System.EventArgs e)
		{
			// The stored control point is cast to CardinalCurveControlPoint; the item is offered
			// only for cardinal curve elements.
			PrimitiveElementFunctionality.DeletePoint(this, (CardinalCurve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], ((CardinalCurveControlPoint)contextMenuPolysplineElementControlPoint).CardinalCurvePointIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Delete section' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Delete section' item.")]
		private void OnContextMenuDeleteSectionItemClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.DeleteSection(this, contextMenuPolysplineElementIndex, true);
		}

		/// <summary>
		/// Occurs when the collection has been changed.
		/// </summary>
		/// <param name="sender">The owner of the collection.</param>
		/// <param name="e">A System.ComponentModel.CollectionChangeEventArgs that defines the property change event data.</param>
		protected virtual void OnInternalGeometryConnectionPointsCollectionChanged(object sender,CollectionChangeEventArgs e)
		{
			if (Deserializing)
				return;

			switch (e.Action)
			{
				case CollectionChangeAction.Add:
					// A new polyspline point gets a control point only once it is an inner joint.
					// An open figure with three points gets one at index 1, because Count - 2
					// skips the end point, while a closed figure uses Count - 1.
					if (InternalPolyspline.Points.Count > 2 || InternalPolyspline.Closed)
						ControlPoints.Add(new PolysplineControlPoint(InternalPolyspline, InternalPolyspline.Points.Count - (InternalPolyspline.Closed ? 1 : 2)));
					break;

				case CollectionChangeAction.Remove:
					UnhookControlPointsEvents();
					bool ret = false;
					try
					{
						for (int i = ControlPoints.Count - 1; i >= 0; i--)
						{
							if (ControlPoints[i] is PolysplineControlPoint)
							{
								PolysplineControlPoint point = (PolysplineControlPoint)ControlPoints[i];
								// After a removal, the point at the old last index, now equal to
								// Count, is stale; the comparison uses Count - 1, so removal is
								// keyed to the index count as this handler sees it.
								if (point.PolysplinePointIndex == InternalPolyspline.Points.Count - 1)
								{
									if (!ret)
									{
										ControlPoints.DelayCollectionChangedEvent(true, true);
										ret = true;
									}
									ControlPoints.Remove(point);
								}
							}
						}
					}
					finally
					{
						if (ret)
							ControlPoints.DelayCollectionChangedEvent(false, true);

						HookControlPointsEvents();
					}

					break;

				// Only a full refresh, with a null Element, rebuilds every control point; a
				// refresh of a single element leaves them as they are.
				case CollectionChangeAction.Refresh:
					if (e.Element == null)
						UpdatePolysplineControlPoints();
					break;

				default:
					throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action));

			}
		}

		/// <summary>
		/// Occurs when the collection is changing.
		/// </summary>
		/// <param name="sender">The owner of the collection.</param>
		/// <param name="e">A System.ComponentModel.CollectionChangeEventArgs that defines the property change event data.</param>
		protected virtual void OnInternalGeometryConnectionPointsCollectionChanging(object sender,CollectionChangeEventArgs e)
		{
		}

		/// <summary>
		/// Occurs when the collection has been changed.
		/// </summary>
		/// <param name="sender">The owner of the collection.</param>
		/// <param name="e">A System.ComponentModel.CollectionChangeEventArgs that defines the property change event data.</param>
		protected virtual void OnInternalGeometryElementsCollectionChanged(object sender,CollectionChangeEventArgs e)
		{
            if (!Deserializing)
			{
				switch (e.Action)
				{
					case CollectionChangeAction.Add:
						// A joint control point is added only when there are at least two elements
						// and fewer elements than points, which is the same rule that index-based
						// control points follow.
						if (InternalPolyspline.Elements.Count > 1 && InternalPolyspline.Elements.Count < InternalPolyspline.Points.Count)
							ControlPoints.Add(new PolysplineControlPoint(InternalPolyspline, InternalPolyspline.Elements.Count - 1));
						break;

					case CollectionChangeAction.Remove:
						// Remove corresponding control point
						for (int i = ControlPoints.Count - 1; i >= 0; i--)
						{
							if (ControlPoints[i] is PolysplineControlPoint)
							{
								PolysplineControlPoint point = (PolysplineControlPoint)ControlPoints[i];
								// The control point removed is the one whose index equals the new
								// element count, meaning the highest index that no longer exists;
								// the loop stops after the first match.
								if (point.PolysplinePointIndex == InternalPolyspline.Elements.Count)
								{
									ControlPoints.Remove(point);
									break;
								}
							}
						}

						// If the removed element was the selected segment, its reflected event
						// handlers are detached so it no longer raises SelectedSegment changes.
						if (selectedSegment == e.Element)
							UnhookSelectedSegmentGeometryEvents();
						break;

					case CollectionChangeAction.Refresh:
						if (e.Element == null)
						{
							UnhookSelectedSegmentGeometryEvents();
							// The index saved in the Changing handler is used to re-select a
							// segment at the same position after a refresh; if it is out of range,
							// the selection is cleared.
							if (lastSelectedSegmentIndex < 0 || polyspline.Elements.Count <= lastSelectedSegmentIndex)
								selectedSegment = null;
							else
								selectedSegment = polyspline.Elements[lastSelectedSegmentIndex];
							HookSelectedSegmentGeometryEvents();

							UpdatePolysplineControlPoints();
						}
						break;

					default:
						throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action));
				}
			}

			// The size and property events run even during deserialization; only control point
			// upkeep is skipped.
			RaiseSizePositionChangedEvent();

			RaisePropertyChangedEvent("InternalPolyspline");
			RaisePropertyChangedEvent("InternalGeometry");
        }

		/// <summary>
		/// Occurs when the collection is changing.
		/// </summary>
		/// <param name="sender">The owner of the collection.</param>
		/// <param name="e">A System.ComponentModel.CollectionChangeEventArgs that defines the property change event data.</param>
		protected virtual void OnInternalGeometryElementsCollectionChanging(object sender,CollectionChangeEventArgs e)
		{
			if (!Deserializing)
				if (e.Action == CollectionChangeAction.Refresh && e.Element == null)
					lastSelectedSegmentIndex = SelectedSegmentIndex;

			RaisePropertyChangingEvent("InternalGeometry");
			RaisePropertyChangingEvent("InternalPolyspline");
			RaiseSizePositionChangingEvent();
		}

		/// <summary>
		/// Occurs when a property has been changed.
		/// </summary>
		/// <param name="sender">The owner of the property.</param>
		/// <param name="e">A System.ComponentModel.PropertyChangedEventArgs that defines the property change event data.</param>
		protected virtual void OnInternalGeometryPropertyChanged(object sender,PropertyChangedEventArgs e)
		{
            RaiseSizePositionChangedEvent();

            if (!Deserializing)
			{
				if (e.PropertyName == "Closed")
				{
					UpdatePolysplineControlPoints();
                    // The element cannot contain plug points
                    if (polyspline.Closed)
                        PlugPoints.Clear();
                    else if (PlugPoints.Count == 0)
                    {
                        PlugPoints.Add(new PlugPoint(PlugPointType.Start, ElementPointPositionType.StartPoint));
                        PlugPoints.Add(new PlugPoint(PlugPointType.End, ElementPointPositionType.EndPoint));
                    }
                }
				else if (e.PropertyName == "Elements")
				{
					// The segment is re-resolved only when the selected object is no longer in the
					// new element list; a reference that is still valid is left alone.
					if (SelectedSegment != null && !InternalPolyspline.Elements.Contains(SelectedSegment))
					{
						UnhookSelectedSegmentGeometryEvents();
						if (lastSelectedSegmentIndex >= 0 && polyspline.Elements.Count > lastSelectedSegmentIndex)
							selectedSegment = polyspline.Elements[lastSelectedSegmentIndex];
						else
							selectedSegment = null;
						HookSelectedSegmentGeometryEvents();

						UpdatePolysplineControlPoints();
                    }
                }
			}

            RaisePropertyChangedEvent("InternalPolyspline");
			RaisePropertyChangedEvent("InternalGeometry");
		}

        /// <summary>
		/// Occurs when a property is changing.
		/// </summary>
		/// <param name="sender">The owner of the property.</param>
		/// <param name="e">A System.ComponentModel.PropertyChangedEventArgs that defines the property change event data.</param>
		protected virtual void OnInternalGeometryPropertyChanging(object sender,PropertyChangedEventArgs e)
		{
			if (!Deserializing)
				if (e.PropertyName == "Elements")
					lastSelectedSegmentIndex = SelectedSegmentIndex;

			RaisePropertyChangingEvent("InternalGeometry");
			RaisePropertyChangingEvent("InternalPolyspline");
            RaiseSizePositionChangingEvent();
        }

		/// <summary>
		/// Called when the page scale is changed.
		/// </summary>
		protected override void OnPageScaleChanged()
		{
			if (!Deserializing)
				Cache.Remove("FlattenInternalGeometry", true);
			base.OnPageScaleChanged();
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Add point' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
		private void OnPolysplineElementContextMenuAddBreakPointToBezierCurveItemClicked(object sender, System.EventArgs e)
		{
			// The snapped break location is passed for all three Bezier point arguments, joined
			// symmetrically.
			PrimitiveElementFunctionality.BreakCurve(this, (BezierCurve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], contextMenuBreakPointLocation, contextMenuBreakPointLocation, contextMenuBreakPointLocation, BezierCurvesSharedPointType.Symmetric, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Add point' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
		private void OnPolysplineElementContextMenuAddBreakPointToCardinalCurveItemClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.BreakSection(this, (CardinalCurve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], contextMenuSectionIndex,
				contextMenuBreakPointLocation, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Add point' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
		private void OnPolysplineElementContextMenuAddBreakPointToCurveItemClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.BreakCurve(this, (Curve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], contextMenuBreakPointLocation, contextMenuBreakPointLocation, contextMenuBreakPointLocation, BezierCurvesSharedPointType.Symmetric, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Add point' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
		private void OnPolysplineElementContextMenuAddBreakPointToLineItemClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.BreakLine(this, (Line)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], contextMenuBreakPointLocation, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Arc to Bezier curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Arc to cardinal curve' item.")]
		private void OnPolysplineElementContextMenuArcToBezierCurveClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToBezierCurve(this, (CircularArc)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Arc to cardinal curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Arc to cardinal curve' item.")]
		private void OnPolysplineElementContextMenuArcToCardinalCurveClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCardinalCurve(this, (CircularArc)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Arc to line' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Arc to line' item.")]
		private void OnPolysplineElementContextMenuArcToLineClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToLine(this, (CircularArc)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Bezier curve to cardinal curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Bezier curve to cardinal curve' item.")]
		private void OnPolysplineElementContextMenuBezierCurveToCardinalCurveClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCardinalCurve(this, (BezierCurve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Bezier curve to line' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Bezier curve to line' item.")]
		private void OnPolysplineElementContextMenuBezierCurveToLineClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToLine(this, (BezierCurve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To arc' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To arc' item.")]
		private void OnPolysplineElementContextMenuCardinalCurveSectionToArcClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCircularArc(this, (CardinalCurve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex],
				contextMenuSectionIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To Bezier curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To Bezier curve' item.")]
		private void OnPolysplineElementContextMenuCardinalCurveSectionToBezierCurveClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToBezierCurve(this, (CardinalCurve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex],
				contextMenuSectionIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To line' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To line' item.")]
		private void OnPolysplineElementContextMenuCardinalCurveSectionToLineClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToLine(this, (CardinalCurve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], contextMenuSectionIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Curve to arc' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Curve to arc' item.")]
		private void OnPolysplineElementContextMenuCurveToArcClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCircularArc(this, (Curve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Curve to Bezier curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Curve to Bezier curve' item.")]
		private void OnPolysplineElementContextMenuCurveToBezierCurveClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToBezierCurve(this, (Curve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Curve to cardinal curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Curve to cardinal curve' item.")]
		private void OnPolysplineElementContextMenuCurveToCardinalCurveClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCardinalCurve(this, (Curve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Curve to line' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Curve to line' item.")]
		private void OnPolysplineElementContextMenuCurveToLineClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToLine(this, (Curve)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Line to arc' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Line to arc' item.")]
		private void OnPolysplineElementContextMenuLineToArcClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCircularArc(this, (Line)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Line to Bezier curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Line to Bezier curve' item.")]
		private void OnPolysplineElementContextMenuLineToBezierCurveClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToBezierCurve(this, (Line)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Line to cardinal curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Line to cardinal curve' item.")]
		private void OnPolysplineElementContextMenuLineToCardinalCurveClicked(object sender, System.EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCardinalCurve(this, (Line)InternalPolyspline.Elements[contextMenuPolysplineElementIndex], true);
		}

        /// <summary>
		/// Occurs when the collection has been changed.
		/// </summary>
		/// <param name="sender">The owner of the collection.</param>
		/// <param name="e">A System.ComponentModel.CollectionChangeEventArgs that defines the property change event data.</param>
		protected virtual void OnSelectedSegmentGeometryCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
            // Control points are rebuilt only for structural changes; a refresh of a single
            // element does not rebuild them.
            if (!Deserializing)
                if (e.Action == CollectionChangeAction.Add ||
                    e.Action == CollectionChangeAction.Remove ||
                    (e.Action == CollectionChangeAction.Refresh && e.Element == null))
                    RegenerateSelectedSegmentControlPoints();

            RaiseSizePositionChangedEvent();
            RaisePropertyChangedEvent("SelectedSegment");
        }

		/// <summary>
		/// Occurs when the collection is changing.
		/// </summary>
		/// <param name="sender">The owner of the collection.</param>
		/// <param name="e">A System.ComponentModel.CollectionChangeEventArgs that defines the property change event data.</param>
		protected virtual void OnSelectedSegmentGeometryCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			RaisePropertyChangingEvent("SelectedSegment");
            RaiseSizePositionChangingEvent();
        }

		/// <summary>
		/// Occurs when a property has been changed.
		/// </summary>
		/// <param name="sender">The owner of the property.</param>
		/// <param name="e">A System.ComponentModel.PropertyChangedEventArgs that defines the property change event data.</param>
		protected virtual void OnSelectedSegmentGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            RaiseSizePositionChangedEvent();
            RaisePropertyChangedEvent("SelectedSegment");
        }

		/// <summary>
		/// Occurs when a property is changing.
		/// </summary>
		/// <param name="sender">The owner of the property.</param>
		/// <param name="e">A System.ComponentModel.PropertyChangedEventArgs that defines the property change event data.</param>
		protected virtual void OnSelectedSegmentGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChangingEvent("SelectedSegment");
            RaiseSizePositionChangingEvent();
        }

		/// <summary>
		/// Called when the size of an element has been changed.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected override void OnSizePositionChanged(EventArgs e)
		{
			if (!Deserializing)
                Cache.Remove("FlattenInternalGeometry", true);
            base.OnSizePositionChanged(e);
        }

        /// <summary>
        /// Regenerates control points that are connected with the Selected segment.
        /// </summary>
        private void RegenerateSelectedSegmentControlPoints()
        {
            UnhookControlPointsEvents();
            bool ret = false;
            try
            {
                // Remove old control points
                for (int i = ControlPoints.Count - 1; i >= 0; i--)
                {
                    // The interface is looked up by full name through reflection, so only control
                    // point types that declare IGeometryControlPoint are taken into account.
                    if (ControlPoints[i].GetType().GetInterface(typeof(IGeometryControlPoint).FullName) != null)
                    {
                        IGeometryControlPoint cp = (IGeometryControlPoint)ControlPoints[i];
                        // Control points tied to the polyspline itself are kept; all the others
                        // belong to the previously selected segment and are removed.
                        if (cp.Geometry != InternalPolyspline)
                        {
                            if (!ret)
                            {
                                ControlPoints.DelayCollectionChangedEvent(true, true);
                                ret = true;
                            }
                            ControlPoints.RemoveAt(i);
                        }
                    }
                }

                // Add points of new selected segment
                if (SelectedSegment != null)
                {
                    // A temporary element is built from the segment only to collect its control
                    // points; only those bound to the segment geometry itself are moved into this
                    // element.
                    Element el = SelectedSegment.ToElement();
                    for (int i = el.ControlPoints.Count - 1; i >= 0; i--)
                    {
                        ControlPoint point = el.ControlPoints[i];
                        if (point.GetType().GetInterface(typeof(IGeometryControlPoint).FullName) != null)
                        {
                            IGeometryControlPoint cp = (IGeometryControlPoint)point;
                            if (cp.Geometry == SelectedSegment)
                            {
                                if (!ret)
                                {
                                    ControlPoints.DelayCollectionChangedEvent(true, true);
                                    ret = true;
                                }
                                ControlPoints.Add(point);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (ret)
                    ControlPoints.DelayCollectionChangedEvent(false, true);
                HookControlPointsEvents();
            }
        }

		///<inheritdoc/>
        [Description("Serializes the data part for the element.")]
        protected override void SerializeData(StructuredSerializationArchive archive)
		{
			base.SerializeData(archive);

            // Save version
            archive.WriteVersion(1, 0, 0, 0);

            archive.WriteObject(polyspline);
		}

		/// <summary>
		/// Unhooks internal geometry events.
		/// </summary>
        private void UnhookInternalGeometryEvents()
		{
			if (polyspline != null)
			{
                polyspline.PropertyChanging -= new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
                polyspline.PropertyChanged -= new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);
                polyspline.Elements.CollectionChanging -= new CollectionChangeEventHandler(OnInternalGeometryElementsCollectionChanging);
                polyspline.Elements.CollectionChanged -= new CollectionChangeEventHandler(OnInternalGeometryElementsCollectionChanged);
                polyspline.Points.CollectionChanging -= new CollectionChangeEventHandler(OnInternalGeometryConnectionPointsCollectionChanging);
                polyspline.Points.CollectionChanged -= new CollectionChangeEventHandler(OnInternalGeometryConnectionPointsCollectionChanged);
            }
        }

        /// <summary>
        /// Unhooks Selected Segment geometry events.
        /// </summary>
        private void UnhookSelectedSegmentGeometryEvents()
        {
            if (SelectedSegment != null)
            {
                EventInfo ev;

                // Removal mirrors the reflective lookup in HookSelectedSegmentGeometryEvents; the
                // new delegates target the same instance methods, so they match the ones that were
                // added.
                ev = SelectedSegment.GetType().GetEvent("PropertyChanging");
                if (ev != null)
                    ev.RemoveEventHandler(SelectedSegment,
                        new PropertyChangedEventHandler(OnSelectedSegmentGeometryPropertyChanging));

                ev = SelectedSegment.GetType().GetEvent("PropertyChanged");
                if (ev != null)
                    ev.RemoveEventHandler(SelectedSegment,
                        new PropertyChangedEventHandler(OnSelectedSegmentGeometryPropertyChanged));

                ev = SelectedSegment.GetType().GetEvent("CollectionChanging");
                if (ev != null)
                    ev.RemoveEventHandler(SelectedSegment,
                        new CollectionChangeEventHandler(OnSelectedSegmentGeometryCollectionChanging));

                ev = SelectedSegment.GetType().GetEvent("CollectionChanged");
                if (ev != null)
                    ev.RemoveEventHandler(SelectedSegment,
                        new CollectionChangeEventHandler(OnSelectedSegmentGeometryCollectionChanged));
            }
        }

        /// <summary>
		/// Updates the control points.
		/// </summary>
		protected virtual void UpdatePolysplineControlPoints()
		{
			// Control point events are unhooked while the list is rebuilt so that this method's
			// own edits are not handled as user edits; the finally block always hooks them again,
			// even if an exception is thrown.
			UnhookControlPointsEvents();
            bool ret = false;
            try
            {
                int i, j;
                i = 0;
                // For a closed figure a control point at index 0 is wanted; the flag is cleared
                // below once an existing point with index 0 is found, so it is never added twice.
                bool addZeroPointFlag = InternalPolyspline != null && InternalPolyspline.Closed;

                for (j = ControlPoints.Count - 1; j >= 0; j--)
                {
                    if (ControlPoints[j].GetType().GetInterface(typeof(IGeometryControlPoint).FullName) != null)
                    {
                        IGeometryControlPoint cp = (IGeometryControlPoint)ControlPoints[j];
                        if (cp.ControlPoint is PolysplineControlPoint)
                        {
                            PolysplineControlPoint p = (PolysplineControlPoint)cp;
                            // Points whose index no longer has a matching element are dropped, and
                            // in an open figure index 0 never gets a point, because the start is
                            // handled by the plug points and not by a polyspline control point.
                            if (InternalPolyspline == null || p.PolysplinePointIndex >= InternalPolyspline.Elements.Count
                                || (p.PolysplinePointIndex == 0 && !InternalPolyspline.Closed))
                            {
                                // Collection-changed notifications are delayed on the first real
                                // change only, and the finally block releases them once, so
                                // listeners see a single batch.
                                if (!ret)
                                {
                                    ControlPoints.DelayCollectionChangedEvent(true, true);
                                    ret = true;
                                }
                                ControlPoints.RemoveAt(j);
                            }
                            else
                            {
                                // Control points kept across a geometry swap are pointed at the
                                // new polyspline rather than recreated, so the collection keeps
                                // the same objects.
                                if (cp.Geometry != InternalPolyspline)
                                {
                                    if (!ret)
                                    {
                                        ControlPoints.DelayCollectionChangedEvent(true, true);
                                        ret = true;
                                    }
                                    cp.Geometry = InternalPolyspline;
                                }
                                // i ends up as the highest index still covered, so the loop below
                                // adds only the indexes above it. With three elements and kept
                                // points 1 and 2, i is 2 and nothing is added.
                                if (i < p.PolysplinePointIndex)
                                    i = p.PolysplinePointIndex;
                            }
                            if (InternalPolyspline != null && InternalPolyspline.Closed && p.PolysplinePointIndex == 0)
                                addZeroPointFlag = false;
                        }
                        else
                            if (SelectedSegment != null)
                            cp.Geometry = SelectedSegment;
                    }
                }

                // Add new control points
                if (InternalPolyspline != null)
                {
                    if (addZeroPointFlag)
                    {
                        // If there is no control point for the zero coordinate in an odd polyspline, add it
                        if (i > 0 || ControlPoints.Count == 0)
                        {
                            if (!ret)
                            {
                                ControlPoints.DelayCollectionChangedEvent(true, true);
                                ret = true;
                            }
                            ControlPoints.Add(new PolysplineControlPoint(InternalPolyspline, 0));
                        }
                    }
                    for (j = i + 1; j < InternalPolyspline.Elements.Count; j++)
                    {
                        if (!ret)
                        {
                            ControlPoints.DelayCollectionChangedEvent(true, true);
                            ret = true;
                        }
                        ControlPoints.Add(new PolysplineControlPoint(InternalPolyspline, j));
                    }
                }
            }
            finally
            {
                if (ret)
                    ControlPoints.DelayCollectionChangedEvent(false, true);
                HookControlPointsEvents();
            }
		}


		#region Public properties

		/// <summary>
		/// Gets element's capabilities. Don't override this method if you want to use the default settings.
		/// For example, you can override this method and disable particular for resizing of an element.
		/// </summary>
		public override ElementCapabilities Capabilities
		{
            get
            {
                ElementCapabilities result = base.Capabilities;

                // If bisplines consist of full ellipses - do not allow changing the aspect ratio, otherwise it may cause a bug.
                if ((result & ElementCapabilities.CanChangeAspectRatio) == ElementCapabilities.CanChangeAspectRatio)
                {
                    foreach (IGeometry1DPrimitive prm in InternalPolyspline.Elements)
                        if (prm is CircularArc)
                            return result ^ ElementCapabilities.CanChangeAspectRatio;
                }

                return result;
            }
		}

		#endregion


		#region IExposeGeometryPoints Members

		/// <summary>
		/// Gets the minimum number of points that need to be displayed in the editor.
		/// </summary>
		int IExposeGeometryPoints.MinNumberOfPointsInEditor
		{
			// Zero means the editor does not require a minimum point count.
			get {return 0;}
		}

		/// <summary>
		/// Gets the number of geometry points.
		/// </summary>
		int IExposeGeometryPoints.PointsCount
		{
			get {return GeometryControlPoints.Count;}
		}

		/// <summary>
		/// Gets a value indicating whether access to the points is synchronized.
		/// </summary>
		bool IExposeGeometryPoints.PointsSynchronized
		{
			get {return true;}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize acces to the points.
		/// </summary>
		object IExposeGeometryPoints.PointsSyncRoot
		{
			get {return null;}
		}

		#endregion

		#region Restricted properties

		/// <summary>
		/// Gets the user friendly type name of the object.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string res = "Polyspline";
				string baseName = base.FriendlyTypeName;
				// A FriendlyTypeName from a subclass or attribute replaces the default
				// "Polyspline" whenever the base returns something other than the bare type name.
				if (baseName != GetType().Name)
					res = baseName;

				return res;
			}
		}

        /// <summary>
        /// Gets a collection of points that define coordinates of the connection points for polyline segments.
        /// </summary>
        [Hookable(false)]
        [Recordable(false)]
        private PolysplinePointCollection GeometryControlPoints
		{
			get {return InternalPolyspline.Points;}
        }

        /// <summary>
        /// Gets or sets the internal geometry primitive (serialisable).
        /// </summary>
        [Recordable(false)]
        [Browsable(false)]
        [Hookable(false)]
        protected internal override IGeometryPrimitive InternalGeometry
        {
            get
            {
                return (IGeometryPrimitive)InternalPolyspline;
            }
            set
            {
                InternalPolyspline = value as IxdaLio.DrariRix.Geometry2D.Polyspline;
            }
        }

		/// <summary>
		/// Gets or sets the geometry polyspline.
		/// </summary>
		[Hookable(true)]
        [RecordingCollapsible(true)]
		[MergableProperty(false), Category("Size and location")]
		[Recordable(true)]
		[Description("Geometry polyspline.")]
		protected internal Polyspline InternalPolyspline
		{
            get
            {
                return polyspline;
            }

			set
			{
				if (polyspline != value)
				{
					// The null check runs only when the value differs, so assigning null while
					// polyspline is already null does not throw.
					if (value == null)
						throw new ArgumentNullException("value");

					RaisePropertyChangingEvent("InternalGeometry");
					RaisePropertyChangingEvent("InternalPolyspline");
                    RaiseSizePositionChangingEvent();

					UnhookInternalGeometryEvents();

                    // The index is read before the field is reassigned, because
                    // SelectedSegmentIndex looks up the segment in the current polyspline.
                    int selectedSegmentIndex = SelectedSegmentIndex;
					Polyspline oldPolyspline = polyspline;
					
					polyspline = value;

                    if (selectedSegmentIndex != -1)
                    {
                        UnhookSelectedSegmentGeometryEvents();
                        // The old selected segment is disposed only when it does not belong to the
                        // replaced polyspline, which is kept for undo and listeners;
                        // the same index is then taken from the new polyspline, or the selection
                        // is cleared if the new one has fewer elements.
                        if (selectedSegment != null && selectedSegment is IDisposable
                            && (oldPolyspline == null || !oldPolyspline.Elements.Contains(selectedSegment)))
                            (selectedSegment as IDisposable).Dispose();
                        if (polyspline != null && selectedSegmentIndex < polyspline.Elements.Count)
                            selectedSegment = polyspline.Elements[selectedSegmentIndex];
                        else
                            selectedSegment = null;
                        HookSelectedSegmentGeometryEvents();
                    }

					UpdatePolysplineControlPoints();
					HookInternalGeometryEvents();
                    // The element cannot contain plug points
                    if (polyspline.Closed)
                        PlugPoints.Clear();
                    else if (PlugPoints.Count == 0)
                    {
                        PlugPoints.Add(new PlugPoint(PlugPointType.Start, ElementPointPositionType.StartPoint));
                        PlugPoints.Add(new PlugPoint(PlugPointType.End, ElementPointPositionType.EndPoint));
                    }
                    
                    // The replaced polyspline is not disposed at once; it is handed to the
                    // disposable list of the root or of this element, so undo or listeners can
                    // still reach it.
                    if (oldPolyspline != null)
						DisposableObjects.AddDisposableObject((ProxyOwner == null) ? Root : this, oldPolyspline, false);

					// Geometry saved for scaling describes the old polyspline and is dropped.
					SavedGeometryForScaling = null;

                    RaiseSizePositionChangedEvent();
                    RaisePropertyChangedEvent("InternalPolyspline");
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

		/// <summary>
		/// Gets a collection of points that define the polyline geometry.
		/// </summary>
        [TypeConverter(typeof(StaticNamePoint2DCollectionConverter))]
		[Description("Collection of points that define the coordinates of the connection points for polyline segments.")]
        [Hookable(false)]
        [MergableProperty(false)]
		[Category("Size and location"), BrowseInCartesianCoordinates(true), Recordable(false)]
		[Editor(typeof(ReadOnlyPoint2DCollectionEditor), typeof(UITypeEditor))]
		public ElementGeometryPoints Points
		{
			get
			{
                // The wrapper is created lazily and reused; it reads the points through this
                // element's IExposeGeometryPoints members.
                if (points == null)
                    points = new ElementGeometryPoints((IExposeGeometryPoints)this, true);

				return points;
			}
		}

		/// <summary>
		/// Gets or sets an interactive polyspline element. When an element in polyspline is marked as interactive then its control points are displayed.
		/// This allows changing the geometry interactively.
		/// </summary>
		[Category("Data"), InvalidateOnChanged(true), InvalidateOnChanging(true), Hookable(false), Recordable(true)]
		[MergableProperty(false), Description("The interactive polyspline element. When an element in polyspline is marked as interactive then its control points are displayed, which allows changing the geometry interactively")]
        protected internal IGeometry1DPrimitive SelectedSegment
		{
			get {return selectedSegment;}
			set
			{
				if (SelectedSegment != value)
				{
                    // Only an element of the current polyspline can be selected; null clears the
                    // selection.
                    if (value != null && !InternalPolyspline.Elements.Contains(value))
                        throw new ArgumentException("Specified geometry does not represent a valid polyspline element", "value");

					RaisePropertyChangingEvent("SelectedSegment");

                    UnhookSelectedSegmentGeometryEvents();
                    selectedSegment = value;
                    // Handlers are detached from the old segment before the field changes, and
                    // attached to the new one after its control points are rebuilt, so each
                    // segment is hooked at most once.
                    RegenerateSelectedSegmentControlPoints();
                    HookSelectedSegmentGeometryEvents();

					RaisePropertyChangedEvent("SelectedSegment");
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the selected polyspline segment, i.e. the segment's index in the polyspline. When a segment in polyspline is marked as selected then
        /// its control points are displayed.
        /// This allows changing the geometry of the segment interactively.
		/// </summary>
		[RefreshProperties(RefreshProperties.All), Hookable(false)]
		[TypeConverter(typeof(SelectedPolysplineSegmentIndexConverter))]
		[Recordable(false), Category("Size and location")]
        [Description("The index of the selected polyspline segment. When a segment in polyspline is marked as selected then its control points are displayed, " +
            "which allows for changing the geometry of the segment interactively.")]
        public int SelectedSegmentIndex
		{
			get
			{
				if (SelectedSegment == null)
					return -1;

				return InternalPolyspline.Elements.IndexOf(SelectedSegment);
			}
			set
			{
                if (value == -1)
                    SelectedSegment = null;
                else
                    SelectedSegment = InternalPolyspline.Elements[value];
			}
		}

        /// <summary>
		/// Gets a collection of points that define the geometry of the selected polyspline segment.
		/// </summary>
        [Recordable(false)]
        [MergableProperty(false)]
        [Editor(typeof(ReadOnlyPoint2DCollectionEditor), typeof(UITypeEditor))]
		[BrowseInCartesianCoordinates(true)]
        [TypeConverter(typeof(StaticNamePoint2DCollectionConverter))]
        [Hookable(false)]
        [Category("Size and location")]
		[Description("Collection of points that define the geometry of the selected polyspline segment.")]
		public ElementGeometryPoints SelectedSegmentPoints
		{
			get
			{
				// The wrapper is created once and reads the current SelectedSegment through
				// PolysplineSelectedSegmentGeometry, so it follows later selection changes.
				if (selectedSegmentPoints == null)
				{
                    PolysplineSelectedSegmentGeometry polylineSelectedSegmentGeometry = new PolysplineSelectedSegmentGeometry(this);
					selectedSegmentPoints = new ElementGeometryPoints((IExposeGeometryPoints)polylineSelectedSegmentGeometry, true);
				}

				return selectedSegmentPoints;
			}
		}

        /// <summary>
		/// Gets the element's shape type (1D or 2D shape). Note that 1D shapes (e.g. lines) don't have a closed path compared to 2D shapes (e.g. rectangle).
		/// </summary>
		[Browsable(false)]
		public override ElementShapeType ShapeType
		{
			get
			{
                // Without geometry the element is treated as one-dimensional.
                if (InternalPolyspline == null)
					return ElementShapeType.OneDimensional;

				if (!InternalPolyspline.Closed)
					return ElementShapeType.OneDimensional;

                return ElementShapeType.TwoDimensional;
			}
		}

        #endregion
    }
}

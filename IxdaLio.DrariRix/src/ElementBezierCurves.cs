using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Design;
using System.Collections.Generic;
using IxdaLio.Serialization;
using System.Windows.Forms;
using SystemPoint = System.Drawing.Point;
using SystemPointConverter = System.Drawing.PointConverter;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Element that connected Bezier curves.
	/// </summary>
	[Description("Connected Bezier curves")]
	public class ElementBezierCurves : PrimitiveElement, ITraversableHierarchicalObject, IExposeGeometryPoints
	{
		/// <summary>
		///		The context menu break point location property.
		/// </summary>
		private Geometry2D.Point2D contextMenuBreakPointLocation;

		/// <summary>
		///		The context menu curve index property.
		/// </summary>
		private int contextMenuCurveIndex;

		/// <summary>
		///		The polycurve type of the context menu endpoint property.
		/// </summary>
		private ElementPointPositionType contextMenuEndpointType;

		/// <summary>
		///		The context menu shared point property.
		/// </summary>
		private BezierCurvesSharedControlPoint contextMenuSharedControlPoint;

		/// <summary>
		///		The control points count before refresh property.
		/// </summary>
		private int controlPointsCountBeforeRefresh;

		/// <summary>
		///		The internal bezier curves geometry object.
		/// </summary>
		private BezierCurves curve;

		/// <summary>
		///		The points of geometry property.
		/// </summary>
		private ElementGeometryPoints points;

		/// <summary>
		///		The shared points count before refresh property.
		/// </summary>
		private int sharedPointsCountBeforeRefresh;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <remarks>
		/// All instance variables are initialized to their default values.
		/// </remarks>
		public ElementBezierCurves() : base()
		{
			this.contextMenuEndpointType = ElementPointPositionType.StartPoint;
			this.contextMenuCurveIndex = -1;
			this.contextMenuBreakPointLocation = Geometry2D.Point2D.Empty;

			this.curve = BezierCurves.Empty;
			// Shared points are given their owning element before the element points are built
			// against them.
			this.curve.SharedPoints.SetOwnerElement(this);

			UpdateBezierCurvesControlPoints();
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="curve">The bezier curves.</param>
		public ElementBezierCurves(IxdaLio.DrariRix.Geometry2D.BezierCurve curve) : base()
		{
			this.contextMenuEndpointType = ElementPointPositionType.StartPoint;
			this.contextMenuCurveIndex = -1;
			this.contextMenuBreakPointLocation = Geometry2D.Point2D.Empty;

			this.curve = new BezierCurves(curve);
			this.curve.SharedPoints.SetOwnerElement(this);

			UpdateBezierCurvesControlPoints();
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="bezierCurves">The curve.</param>
		public ElementBezierCurves(IxdaLio.DrariRix.Geometry2D.BezierCurves bezierCurves) : base()
		{
			this.contextMenuEndpointType = ElementPointPositionType.StartPoint;
			this.contextMenuCurveIndex = -1;
			this.contextMenuBreakPointLocation = Geometry2D.Point2D.Empty;

			// The supplied curves are used directly, not copied, and are disposed with the
			// element.
			this.curve = bezierCurves;
			this.curve.SharedPoints.SetOwnerElement(this);

			UpdateBezierCurvesControlPoints();
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <remarks>
		/// The only argument to this constructor is a structured archive.  This is the function 
		/// that is used to retrieve an element from a serialized collection of elements.
		/// Other serialized elements should be deserialized as well and updated so that all
		/// interconnections between the old element and other elements retain their integrity.
		/// </remarks>
		[Description("Constructor.")]
		protected ElementBezierCurves(StructuredDeserializationArchive archive) : base(archive)
		{
			this.contextMenuEndpointType = ElementPointPositionType.StartPoint;
			this.contextMenuCurveIndex = -1;
			this.contextMenuBreakPointLocation = Geometry2D.Point2D.Empty;
		}

		/// <summary>
		/// Creates a new <see cref="ElementBehavior"/> object.
		/// </summary>
		/// <returns>The new <see cref="ElementBehavior"/> object.</returns>
		protected override ElementBehavior BuildBehavior()
		{
			ElementBehavior behavior = base.BuildBehavior();
			behavior.ShowInSelectedState = ShowElementAttributes.All;

			return behavior;
		}

		/// <summary>
		/// Determines whether the current element can be converted with the Element.ConvertToClosedFigure()
		/// and the Element.ConvertToOpenFigure() methods.
		/// </summary>
		/// <returns>true, if the current element can be converted; false, otherwise.</returns>
		public override bool CanConvertToClosedFigure()
		{
			// Conversion depends on whether the element can be converted at all; as an open figure
			// it can always be closed.
			if (!this.CanBeConverted())
				return false;

			return true;
		}

		/// <summary>
		/// Determines whether the current element can be converted with the Element.ConvertToClosedFigure()
		/// and the Element.ConvertToOpenFigure() methods.
		/// </summary>
		/// <returns>true, if the current element can be converted; false, otherwise.</returns>
		public override bool CanConvertToOpenFigure()
		{
			// Element already represents open figure.
			return false;
		}

		/// <summary>
		/// Completes the context menu, adding context menu items for interactivity.
		/// </summary>
		/// <param name="activeObjects">
		///		The element's active objects.
		/// </param>
		/// <param name="context">
		///		The context in which the element's context menu is being built.
		/// </param>
		/// <param name="interactiveLogicalLocation">
		///		The location of the mouse associated with the request to build the
		///		context menu.
		/// </param>
		/// <param name="menu">
		///		The context menu which the element should use to add context menu items.
		/// </param>
		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context,
			Geometry2D.Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

			if (context == ContextMenuContext.ElementMenu)
			{
				MenuItem mi = null;

				// A separator is added later only if the base class already put items in the menu
				// and this method adds some of its own.
				bool separatorRequired = (menu.MenuItems.Count > 0);
				int i = 0;

				// Point-specific items are offered only when exactly one object is under the
				// context menu.
				if (this.ContextMenuObjects.Count == 1)
				{
					IxdaLio.DrariRix.Geometry2D.Point2D p = CoordinateConverter.WorldToPage(this, interactiveLogicalLocation);

					// Hit testing is done in page coordinates, so the world location is converted
					// first.
					PlugPoint pp = this.HitTestElementPoint(typeof(PlugPoint), p, true) as PlugPoint;
					if ((pp != null) && ((pp.PositionType == ElementPointPositionType.StartPoint)
						|| (pp.PositionType == ElementPointPositionType.EndPoint)))
					{
						// The handle toggle is offered only when geometry control points are shown
						// in the element's current selection state.
						if (this.Selected ?
							(this.Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) != 0 :
							(this.Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints) != 0)
						{
							BezierCurvesElementControlPoint cp = this.GetBezierControlPoint(pp.PositionType);
							if (cp != null)
							{
								// Remember which endpoint was hit so the click handler can find
								// the same handle again.
								this.contextMenuEndpointType = pp.PositionType;

								mi = new MenuItem("Control point", OnContextMenuControlPointItemClicked);
								mi.Checked = cp.Visible;
								menu.MenuItems.Add(i++, mi);
							}
						}
					}
					else
					{
						BezierCurvesSharedControlPoint scp = this.HitTestElementPoint(typeof(BezierCurvesSharedControlPoint), p, true) as BezierCurvesSharedControlPoint;
						if (scp != null)
						{
							// The hit shared point is kept in a field because the menu handlers
							// run later and read it from there.
							this.contextMenuSharedControlPoint = scp;
							mi = new MenuItem("Delete point", OnContextMenuDeleteSharedPointItemClicked);
							menu.MenuItems.Add(i++, mi);

							menu.MenuItems.Add(i++, new MenuItem("-"));
							if (this.Selected ?
								(this.Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) != 0 :
								(this.Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints) != 0)
							{
								mi = new MenuItem("Control points", OnContextMenuSharedPointControlPointsItemClicked);
								// Handle 1 decides the checked state. The click handler then makes
								// both handles match it.
								BezierCurvesElementControlPoint cp = this.GetBezierControlPoint(scp.BezierCurvesSharedPointIndex, 1);
								mi.Checked = cp.Visible;
								menu.MenuItems.Add(i++, mi);
							}

							menu.MenuItems.Add(i++, new MenuItem("-"));

							BezierCurvesSharedPoint sp = this.InternalCurve.SharedPoints[scp.BezierCurvesSharedPointIndex];

							mi = new MenuItem("Symmetric", OnContextMenuSymmetricSharedPointClicked);
							mi.Checked = (sp.Type == BezierCurvesSharedPointType.Symmetric);
							mi.RadioCheck = mi.Checked;
							menu.MenuItems.Add(i++, mi);

							mi = new MenuItem("Asymmetric", OnContextMenuAsymmetricSharedPointClicked);
							mi.Checked = (sp.Type == BezierCurvesSharedPointType.Asymmetric);
							mi.RadioCheck = mi.Checked;
							menu.MenuItems.Add(i++, mi);

							mi = new MenuItem("Cubic", OnContextMenuCubicSharedPointClicked);
							mi.Checked = (sp.Type == BezierCurvesSharedPointType.Cubic);
							mi.RadioCheck = mi.Checked;
							menu.MenuItems.Add(i++, mi);
						}
						else
						{
							// Insertion is placed at the closest point on the outline. The snapped
							// point is stored in untransformed form for BreakCurve, and the page
							// point is recomputed from it to find the curve index.
							if (this.CanBeConverted())
							{
								Geometry2D.Point2D p1 = CoordinateConverter.WorldToContainer(
									this, interactiveLogicalLocation);
								this.ConvertToClosestLocationOnGeometryOutline(ref p1, this.GetDefaultHitTestPadSize());
								p1 = this.GetInvertedPoint(p1);
								p = CoordinateConverter.ContainerToPage(this, this.GetTransformedPoint(p1));

								int index = this.HitTestSection(p, this.GetDefaultHitTestPadSize());
								if (index != -1)
								{
									this.contextMenuCurveIndex = index;
									this.contextMenuBreakPointLocation = p1;

									mi = new MenuItem("Add point",
										OnContextMenuAddBreakPointItemClicked);
									menu.MenuItems.Add(i++, mi);

									// Deleting a curve is offered only when at least one other
									// curve would remain.
									if (this.InternalCurve.CurveCount > 1)
									{
										mi = new MenuItem("Delete curve",
											OnContextMenuDeleteCurveItemClicked);
										menu.MenuItems.Add(i++, mi);
									}

									menu.MenuItems.Add(i++, new MenuItem("-"));

									mi = new MenuItem("Curve to line",
										OnContextMenuCurveToLineItemClicked);
									menu.MenuItems.Add(i++, mi);

									mi = new MenuItem("Curve to arc",
										OnContextMenuCurveToArcItemClicked);
									menu.MenuItems.Add(i++, mi);

									mi = new MenuItem("Curve to cardinal curve",
										OnContextMenuCurveToCardinalCurveItemClicked);
									menu.MenuItems.Add(i++, mi);
								}
							}
						}
					}
				}

				if (separatorRequired && (i > 0))
				{
					// i is the count of items added at the front, so the separator goes right
					// after them, before the base items.
					menu.MenuItems.Add(i, new MenuItem("-"));
				}
			}
		}

		/// <summary>
		/// Converts the instance to an equivalent element that represents a closed figure.
		/// </summary>
		/// <returns>The closed figure equivalent of the current element.</returns>
		public override Element ConvertToClosedFigure()
		{
			ElementPolyspline polyspline = new ElementPolyspline();

			// The polyspline's selected-state display is saved first and put back after
			// CopyInternalData, so the copy does not overwrite it.
			ShowElementAttributes showSelected = polyspline.Behavior.ShowInSelectedState;

			CopyInternalData(this, polyspline);

			Polyspline p2 = new Polyspline();
			p2.AddToTail(this.InternalCurve);
			// Closing the figure after appending the curves is what makes the result a closed
			// figure.
			p2.CloseFigure();

			polyspline.InternalPolyspline = p2;

			polyspline.Behavior.ShowInSelectedState = showSelected;

			return polyspline;
		}

		/// <summary>
		/// Converts the instance to an equivalent element that represents an open figure.
		/// </summary>
		/// <returns>The open figure equivalent of the current element.</returns>
		public override Element ConvertToOpenFigure()
		{
			throw new NotSupportedException("Conversion to open figure is not supported - " +
				"element already represents open figure");
		}

		int IExposeGeometryPoints. AddPoint(IxdaLio.DrariRix.Geometry2D.Point2D point)
		{
			throw new NotSupportedException("Adding or removing geometry points is not supported");
		}

		void IExposeGeometryPoints.ClearPoints()
		{
			throw new NotSupportedException("Adding or removing geometry points is not supported");
		}

		void IExposeGeometryPoints.CopyPointsTo(IxdaLio.DrariRix.Geometry2D.Point2D[] array, int index)
		{
			// The transformed primitive may be the internal curve itself. Only a distinct copy is
			// disposed, so the live geometry is never disposed.
			BezierCurves curve = this.GetTransformedGeometryPrimitive(this.InternalCurve) as BezierCurves;
			// The points are always written from array position 0, whatever value index has.
			curve.CopyTo(array, 0);
			if (curve != this.InternalCurve)
				curve.Dispose();
		}

		IxdaLio.DrariRix.Geometry2D.Point2D IExposeGeometryPoints.GetPoint(int index)
		{
			if (index == 0)
				return this.StartPoint;
			else if (index == ((IExposeGeometryPoints) this).PointsCount - 1)
				return this.EndPoint;

			// Map the flat point index to its curve. Index 0 is the start point, indices 1-3
			// belong to curve 0, and each later curve adds three points. For example, index 5
			// gives (5-4)/3+1 = 1, so the point is on curve 1.
			int curveIndex = (index < 4) ? 0 : (index - 4) / 3 + 1;
			BezierCurve curve = this.InternalCurve.GetCurve(curveIndex);
			IxdaLio.DrariRix.Geometry2D.Point2D p = IxdaLio.DrariRix.Geometry2D.Point2D.Empty;
			// (index-1)%3 picks the role of the point inside its curve: 0 is the first control
			// point, 1 the second, 2 the curve's end point. For index 5 this is 4%3 = 1, so the
			// result is ControlPoint2 of curve 1.
			switch ((index - 1) % 3)
			{
				case 0:
					p = curve.ControlPoint1;
					break;
				case 1:
					p = curve.ControlPoint2;
					break;
				case 2:
					p = curve.EndPoint;
					break;
			}

			return this.GetTransformedPoint(p);
		}

		IEnumerator IExposeGeometryPoints.GetPointsEnumerator()
		{
			// The array is sized from PointsCount, so it has to agree with the number of points
			// CopyPointsTo writes.
			IxdaLio.DrariRix.Geometry2D.Point2D[] points = new IxdaLio.DrariRix.Geometry2D.Point2D[((IExposeGeometryPoints) this).PointsCount];
			((IExposeGeometryPoints) this).CopyPointsTo(points, 0);
			Point2DCollection list = new Point2DCollection(points,0);
			return list.GetEnumerator();
		}

		void IExposeGeometryPoints.InsertPoint(int index, IxdaLio.DrariRix.Geometry2D.Point2D point)
		{
			throw new NotSupportedException("Adding or removing geometry points is not supported");
		}

		void IExposeGeometryPoints.RemovePoint(int index)
		{
			throw new NotSupportedException("Adding or removing geometry points is not supported");
		}

		void IExposeGeometryPoints.SetPoint(int index, IxdaLio.DrariRix.Geometry2D.Point2D point)
		{
			// Start and end points go through the element's properties; everything in between is
			// written straight into the internal curve.
			if (index == 0)
				this.StartPoint = point;
			else if (index == ((IExposeGeometryPoints) this).PointsCount - 1)
				this.EndPoint = point;
			else
			{
				// Use the same index mapping as GetPoint. The incoming point is in transformed
				// coordinates, so it is inverted before being written into the untransformed
				// geometry.
				int curveIndex = (index < 4) ? 0 : (index - 4) / 3 + 1;
				BezierCurve curve = this.InternalCurve.GetCurve(curveIndex);
				point = GetInvertedPoint(point);
				switch ((index - 1) % 3)
				{
					case 0:
						this.InternalCurve.ControlPoints[curveIndex].ControlPoint1 = point;
						point = curve.ControlPoint1;
						break;
					case 1:
						this.InternalCurve.ControlPoints[curveIndex].ControlPoint2 = point;
						break;
					case 2:
						// A curve's end point is the shared point that follows it, so curve i ends
						// at shared point i+1.
						this.InternalCurve.SharedPoints[curveIndex + 1].Location = point;
						break;
				}
			}
		}

		/// <summary>
		/// Deserialize data for the element from a <see cref="StructuredDeserializationArchive"/>.
		/// </summary>
		/// <remarks>The function deserializes DataObject from an archive.</remarks>
		/// <param name="archive">
		///		The structured archive from which the data will be deserialized.
		/// </param>
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
			base.DeserializeData(archive);

			// The version must match the one written in SerializeData before the curve object is
			// read.
			archive.ReadVersion(1, 0, 0, 0);

			// The deserialization constructor leaves the curve unset. It is assigned here, and
			// only then are element points built and events hooked.
			this.curve = archive.ReadObject() as BezierCurves;
			if (this.curve != null)
				this.curve.SharedPoints.SetOwnerElement(this);
			UpdateBezierCurvesControlPoints();
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Draws the element's interior.
		/// </summary>
		/// <param name="engine">The rendering engine used for drawing.</param>
		protected internal override void DrawShape(IRenderEngine engine)
		{
			Rendering.DrawGeometryPrimitive(engine, this.InternalCurve);
		}

		/// <summary>
		/// Perform user-defined tasks associated with freeing, releasing, or
		/// resetting unmanaged resources.
		/// </summary>
		protected override void ExecuteDispose()
		{
			// Unhook event handlers
			UnhookInternalGeometryEvents();

			// Events are unhooked before the curve is disposed, so disposal does not call back
			// into this element.
			if (this.curve != null)
			{
				this.curve.Dispose();
				this.curve = null;
			}

			this.points = null;

			this.contextMenuSharedControlPoint = null;

			base.ExecuteDispose();
		}

		internal BezierCurvesElementControlPoint GetBezierControlPoint(
			ElementPointPositionType endpointType)
		{
			for (int i = this.ControlPoints.Count - 1; i >= 0; i--)
			{
				if (this.ControlPoints[i] is BezierCurvesElementControlPoint)
				{
					BezierCurvesElementControlPoint cp = (BezierCurvesElementControlPoint) this.ControlPoints[i];
					if (endpointType == ElementPointPositionType.StartPoint)
					{
						// The start point's handle is control point 1 of the first curve.
						if ((cp.BezierCurveControlPointIndex == 1) &&
							(cp.BezierCurvesElementIndex == 0))
							return cp;
					}
					else if (endpointType == ElementPointPositionType.EndPoint)
					{
						// The end point's handle is control point 2 of the last curve.
						if ((cp.BezierCurveControlPointIndex == 2) &&
							(cp.BezierCurvesElementIndex == this.InternalCurve.CurveCount - 1))
							return cp;
					}
				}
			}

			return null;
		}

		internal BezierCurvesElementControlPoint GetBezierControlPoint(
			int indexSharedPoint, int indexControlPoint)
		{
			// Only interior shared points, 1 to CurveCount-1, have handles on both sides. The two
			// endpoints use the overload that takes an endpoint type instead.
			if (indexSharedPoint < 1 || indexSharedPoint >= this.InternalCurve.CurveCount)
				throw new ArgumentOutOfRangeException("indexSharedPoint", indexSharedPoint, 
					"Shared point index must be more or equal 1 and less than number of curves " +
					"in the element.");

			if (indexControlPoint != 1 && indexControlPoint != 2)
				throw new ArgumentOutOfRangeException("indexControlPoint", indexControlPoint, 
					"Control point index must be either 1 or 2.");

			for (int i = this.ControlPoints.Count - 1; i >= 0; i--)
			{
				if (this.ControlPoints[i] is BezierCurvesElementControlPoint)
				{
					BezierCurvesElementControlPoint cp = (BezierCurvesElementControlPoint) this.ControlPoints[i];
					if (indexControlPoint == 1)
					{
						// Handle 1 of a shared point is the second control point of the curve that
						// ends at it.
						if ((cp.BezierCurveControlPointIndex == 2) &&
							(cp.BezierCurvesElementIndex == indexSharedPoint - 1))
							return cp;
					}
					else if (indexControlPoint == 2)
					{
						// Handle 2 of a shared point is the first control point of the curve that
						// starts at it.
						if ((cp.BezierCurveControlPointIndex == 1) &&
							(cp.BezierCurvesElementIndex == indexSharedPoint))
							return cp;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the geometry of the element.
		/// </summary>
		/// <param name="includeElementText">
		/// Determines if the text of the element should be included to the returned geometry.
		/// </param>
		/// <returns>The geometry of the element.</returns>
		/// <remarks>
		/// The following code demonstrates how to draw transformed geometry of the element:
		/// <code>
		///		IGeometryPrimitive[] geometry = element.GetGeometry(false);
		///		foreach (IGeometryPrimitive g in geometry)
		///			g.Transform(new TranslateTransformMatrix(100, 100));
		///		g.Draw(graphics, Pens.Red);
		/// </code>
		/// It's important to understand that the caller is required to dispose
		/// each geometry returned. The caller is responsible of both cleaning up
		/// and disposing the returned geometry.
		/// </remarks>
		protected internal override IGeometryPrimitive[] GetGeometry(bool includeElementText)
		{
			string key = "ElementGeometry" + (includeElementText ? "_WithText" : "");
			// Cached arrays are cloned on the way out so callers can dispose what they receive
			// without emptying the cache.
			if (this.Cache.Contains(key))
				return ((IGeometryPrimitive[]) this.Cache[key]).Clone() as IGeometryPrimitive[];

			IGeometryPrimitive[] array;

			array =  new IGeometryPrimitive[]
				{this.InternalGeometry.Clone() as IGeometryPrimitive};
			// If there is no text, only the geometry is cached, under a key that still carries the
			// text suffix when text was requested.
			if (!includeElementText || this.Text.Length == 0)
			{
				this.Cache.Add(key, array, false);
				return array.Clone() as IGeometryPrimitive[];
			}

			ArrayList list = new ArrayList(array);
			using(ElementParagraphText eparagraph = new ElementParagraphText(this.Text, this.FrameRectangle))
			{
				eparagraph.ProxyOwner = this;
				IGeometryPrimitive[] paragraph = eparagraph.GetGeometry(true);
				for (int s1 = 0; s1 < paragraph.Length; s1++)
				{
					IGeometryPrimitive item = paragraph[s1];
					if (item is IDisposable)
					{
						// Disposable paragraph items are cloned so they outlive the paragraph
						// element disposed at the end of the using block.
						paragraph[s1] = item.Clone() as IGeometryPrimitive;
					}
				}
				// Text geometry is placed before the curve geometry.
				list.InsertRange(0, paragraph);
			}

			IGeometryPrimitive[] geometry = new IGeometryPrimitive[list.Count];
			if (list.Count > 0)
				list.CopyTo(geometry, 0);

			this.Cache.Add(key, geometry, false);
			// Return just in case this.Cache implementation doesn't clone the array
			return geometry.Clone() as IGeometryPrimitive[];
		}

		/// <summary>
		/// Hits the test section.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>Section index or -1.</returns>
		public int HitTestSection(Geometry2D.Point2D point)
		{
			return this.HitTestSection(point, MeasurementUnit.Empty);
		}

		/// <summary>
		/// Hits the test section.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="padWidth">The pad width.</param>
		/// <returns>Section index or -1.</returns>
		public virtual int HitTestSection(Geometry2D.Point2D point, IMeasurementUnit padWidth)
		{
			if (this.InternalCurve.IsEmpty)
				return -1;

			// A hit test on the whole element first rejects misses cheaply before any curve is
			// tested one by one.
			if (!this.HitTest(point, padWidth))
				return -1;

			// Curves are tested in order, so the lowest index wins where curves overlap.
			for (int i = 0; i < this.InternalCurve.CurveCount; i++)
			{
				BezierCurve p = this.InternalCurve.GetCurve(i);
				IGeometryPrimitive geometry = this.GetTransformedGeometryPrimitive(p);
				if (HitTestGeometryPrimitive(geometry, point, padWidth))
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Hooks events to internal geometry.
		/// </summary>
		private void HookInternalGeometryEvents()
		{
			if (this.curve != null)
			{
				// Hook up events to curve
				this.curve.PropertyChanging += OnInternalGeometryPropertyChanging;
				this.curve.PropertyChanged += OnInternalGeometryPropertyChanged;

				curve.ControlPoints.CollectionChanging += OnInternalGeometryControlPointsCollectionChanging;
				curve.ControlPoints.CollectionChanged += OnInternalGeometryControlPointsCollectionChanged;

				this.curve.SharedPoints.CollectionChanging += OnInternalGeometrySharedPointsCollectionChanging;
				this.curve.SharedPoints.CollectionChanged += OnInternalGeometrySharedPointsCollectionChanged;
			}
		}

		/// <summary>
		/// Specifies if element initialize coordinates when undergoing set operation.
		/// </summary>
		/// <returns>
		///		True if element must call InitializeCoordinates() method each time it changes its bounds 
		///		during internal geometry set operation; false, otherwise.
		/// </returns>
		protected override bool NeedInitializeCoordinates()
		{
			// Returning false means setting the internal geometry does not reinitialize
			// coordinates whenever the bounds change.
			return false;
		}
		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Add point' item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
		private void OnContextMenuAddBreakPointItemClicked(object sender, EventArgs e)
		{
			// The same location is passed for the new point and both of its handles, and the point
			// is made symmetric.
			PrimitiveElementFunctionality.BreakCurve(this, this.contextMenuCurveIndex,
				this.contextMenuBreakPointLocation, this.contextMenuBreakPointLocation,
				this.contextMenuBreakPointLocation, BezierCurvesSharedPointType.Symmetric, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu Asymmetric shared point item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu Asymmetric shared point item.")]
		private void OnContextMenuAsymmetricSharedPointClicked(object sender, EventArgs e)
		{
			// The undo description says symmetrical even though this handler sets Asymmetric; it
			// is the same text as in the other type handlers.
			ActionUtility.RaiseStartAtomicActionEvent(this.Document.DiagramHostInstanceId,
				"Change Shared Point Type", "Change the shared point type to symmetrical");
			bool success = false;
			try
			{
				BezierCurvesSharedPoint sp = this.InternalCurve.SharedPoints[this.contextMenuSharedControlPoint.BezierCurvesSharedPointIndex];
				sp.Type = BezierCurvesSharedPointType.Asymmetric;
				success = true;
			}
			finally
			{
				// The atomic action is always ended. It is marked as failed when the change threw,
				// so it can be rolled back.
				ActionUtility.RaiseEndAtomicActionEvent(this.Document.DiagramHostInstanceId, !success);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu Control point item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu Control point item.")]
		private void OnContextMenuControlPointItemClicked(object sender, EventArgs e)
		{
			BezierCurvesElementControlPoint cp = this.GetBezierControlPoint(this.contextMenuEndpointType);
			// This assumes a handle was found for the stored endpoint; a null would throw here.
			cp.SetVisibility(!cp.Visible);
			this.Invalidate();
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu Cubic shared point item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu Cubic shared point item.")]
		private void OnContextMenuCubicSharedPointClicked(object sender, EventArgs e)
		{
			ActionUtility.RaiseStartAtomicActionEvent(this.Document.DiagramHostInstanceId,
				"Change Shared Point Type", "Change the shared point type to symmetrical");
			bool success = false;
			try
			{
				BezierCurvesSharedPoint sp = this.InternalCurve.SharedPoints[this.contextMenuSharedControlPoint.BezierCurvesSharedPointIndex];
				sp.Type = BezierCurvesSharedPointType.Cubic;
				success = true;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent(this.Document.DiagramHostInstanceId, !success);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Curve to arc' item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu 'Curve to arc' item.")]
		private void OnContextMenuCurveToArcItemClicked(object sender, EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCircularArc(this,
				this.contextMenuCurveIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Curve to cardinal curve' item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu 'Curve to cardinal curve' item.")]
		private void OnContextMenuCurveToCardinalCurveItemClicked(object sender, EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToCardinalCurve(this,
				this.contextMenuCurveIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Curve to line' item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu 'Curve to line' item.")]
		private void OnContextMenuCurveToLineItemClicked(object sender, EventArgs e)
		{
			PrimitiveElementFunctionality.ConvertToLine(this,
				this.contextMenuCurveIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Delete curve' item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu 'Delete curve' item.")]
		private void OnContextMenuDeleteCurveItemClicked(object sender, EventArgs e)
		{
			ActionUtility.RaiseStartAtomicActionEvent(this.Document.DiagramHostInstanceId,
				"Delete Curve", "Delete the curve from the curves");
			bool success = false;
			try
			{
				PrimitiveElementFunctionality.DeleteCurve(this,
					this.contextMenuCurveIndex, true);
				success = true;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent(this.Document.DiagramHostInstanceId, !success);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Delete point' item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu 'Delete point' item.")]
		private void OnContextMenuDeleteSharedPointItemClicked(object sender, EventArgs e)
		{
			ActionUtility.RaiseStartAtomicActionEvent(this.Document.DiagramHostInstanceId,
				"Delete Shared Point Type", "Delete the shared point from the curve");
			bool success = false;
			try
			{
				PrimitiveElementFunctionality.DeletePoint(this,
					this.contextMenuSharedControlPoint.BezierCurvesSharedPointIndex, true);
				success = true;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent(this.Document.DiagramHostInstanceId, !success);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Control points' item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu 'Control points' item.")]
		private void OnContextMenuSharedPointControlPointsItemClicked(object sender, EventArgs e)
		{
			BezierCurvesElementControlPoint cp1 = this.GetBezierControlPoint(this.contextMenuSharedControlPoint.BezierCurvesSharedPointIndex, 1);
			cp1.SetVisibility(!cp1.Visible);
			BezierCurvesElementControlPoint cp2 = this.GetBezierControlPoint(this.contextMenuSharedControlPoint.BezierCurvesSharedPointIndex, 2);
			// Handle 2 is set to match handle 1's new state, so both handles stay in step even if
			// they were out of step before.
			cp2.SetVisibility(cp1.Visible);

			this.Invalidate();
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu Symmetric shared point item.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		[Description("Handles the MenuItem Click event for the context menu Symmetric shared point item.")]
		private void OnContextMenuSymmetricSharedPointClicked(object sender, EventArgs e)
		{
			ActionUtility.RaiseStartAtomicActionEvent(this.Document.DiagramHostInstanceId,
				"Change Shared Point Type", "Change the shared point type to symmetrical");
			bool success = false;
			try
			{
				BezierCurvesSharedPoint sp = this.InternalCurve.SharedPoints[this.contextMenuSharedControlPoint.BezierCurvesSharedPointIndex];
				sp.Type = BezierCurvesSharedPointType.Symmetric;
				success = true;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent(this.Document.DiagramHostInstanceId, !success);
			}
		}

		/// <summary>
		/// Called when a mouse event is detected by an element point.
		/// </summary>
		/// <param name="elementPoint">Element point.</param>
		/// <param name="eventType">The type of the event triggering the call.</param>
		/// <param name="e">Event parameters.</param>
		protected override void OnElementPointMouseEvent(ElementPoint elementPoint, MouseEventType eventType, DiagramMouseEventArgs e)
		{
			// A left or right press on an endpoint or a shared point shows its handles before the
			// base class handles the event.
			if (eventType == MouseEventType.MouseDown)
			{
				if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
				{
					if ((elementPoint is PlugPoint)
						&& ((elementPoint.PositionType == ElementPointPositionType.StartPoint)
						|| (elementPoint.PositionType == ElementPointPositionType.EndPoint)))
					{
						BezierCurvesElementControlPoint cp = this.GetBezierControlPoint(elementPoint.PositionType);
						cp.SetVisibility(true);
						this.Invalidate();
					}
					else if (elementPoint is BezierCurvesSharedControlPoint)
					{
						int shardPointIndex = ((BezierCurvesSharedControlPoint) elementPoint).BezierCurvesSharedPointIndex;

						BezierCurvesElementControlPoint cp1 = this.GetBezierControlPoint(shardPointIndex, 1);
						BezierCurvesElementControlPoint cp2 = this.GetBezierControlPoint(shardPointIndex, 2);
						cp1.SetVisibility(true);
						cp2.SetVisibility(true);

						this.Invalidate();
					}
				}
			}

			base.OnElementPointMouseEvent(elementPoint, eventType, e);
		}

		/// <summary>
		/// Occurs when internal geometry control points collection property is changed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnInternalGeometryControlPointsCollectionChanged(object sender,
			System.ComponentModel.CollectionChangeEventArgs e)
		{
			// While deserializing, element points are not synced to the geometry.
			// UpdateBezierCurvesControlPoints in DeserializeData rebuilds them afterwards.
			if (!this.Deserializing)
			{
				switch (e.Action)
				{
					case CollectionChangeAction.Add:
						// Each new curve gets two handle points, one for each of its control
						// points, using the last index because additions are expected at the tail.
						this.ControlPoints.Add(new BezierCurvesElementControlPoint(
							this.InternalCurve, this.InternalCurve.ControlPoints.Count-1, 1));
						this.ControlPoints.Add(new BezierCurvesElementControlPoint(
							this.InternalCurve, this.InternalCurve.ControlPoints.Count-1, 2));
						break;

					case CollectionChangeAction.Remove:
						// Control point events are unhooked while element points are removed, and
						// collection-changed notifications are batched into one.
						UnhookControlPointsEvents();
						bool delayed = false;
						try
						{
							for (int i = this.ControlPoints.Count - 1; i >= 0; i--)
							{
								if (this.ControlPoints[i] is BezierCurvesElementControlPoint)
								{
									BezierCurvesElementControlPoint cp = (BezierCurvesElementControlPoint)
										this.ControlPoints[i];
									// After the removal Count equals the old last index, so this
									// removes only the handles of the curve that was removed from
									// the tail.
									if (cp.BezierCurvesElementIndex == this.InternalCurve.ControlPoints.Count)
									{
										if (!delayed)
										{
											this.ControlPoints.DelayCollectionChangedEvent(true, true);
											delayed = true;
										}
										this.ControlPoints.Remove(cp);
									}
								}
							}
						}
						finally
						{
							if (delayed)
								this.ControlPoints.DelayCollectionChangedEvent(false, true);
							HookControlPointsEvents();
						}
						break;

					// Only Add, Remove and Refresh are handled. Any other action throws after the
					// changing events have already been raised.
					default:
						throw new NotSupportedException(string.Format(
							"Support for CollectionChangeAction.{0} is not implemented", e.Action));

					case CollectionChangeAction.Refresh:
						// A Refresh with no element and a changed count means the extent of the
						// change is unknown, so all element points are rebuilt.
						if ((e.Element == null) && (this.controlPointsCountBeforeRefresh != this.InternalCurve.ControlPoints.Count))
						{
							// If element is null and Count changed, we need to fire Refresh event
							// Since the collection has changed, but we cannot tell, what exactly
							// has changed.
							this.UpdateBezierCurvesControlPoints();
						}
						break;
				}
			}

			// Change events are raised even while deserializing, so listeners always see a changed
			// event paired with the changing event.
			this.RaiseSizePositionChangedEvent();
			// Raise PropertyChanged event
			this.RaisePropertyChangedEvent("InternalCurve");
			this.RaisePropertyChangedEvent("InternalGeometry");
		}

		/// <summary>
		/// Occurs when internal geometry control points collection property is changing.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnInternalGeometryControlPointsCollectionChanging(object sender,
			System.ComponentModel.CollectionChangeEventArgs e)
		{
			this.RaisePropertyChangingEvent("InternalGeometry");
			this.RaisePropertyChangingEvent("InternalCurve");

			if (!this.Deserializing)
			{
				if ((e.Action == CollectionChangeAction.Refresh) && (e.Element == null))
				{
					// The count before the refresh is recorded so the changed handler can tell
					// whether anything was added or removed.
					this.controlPointsCountBeforeRefresh = this.InternalCurve.ControlPoints.Count;
				}
			}

			this.RaiseSizePositionChangingEvent();
		}

		/// <summary>
		/// Occurs when internal geometry property is changed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnInternalGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.RaiseSizePositionChangedEvent();

			// Raise PropertyChanged event
			this.RaisePropertyChangedEvent("InternalCurve");
			this.RaisePropertyChangedEvent("InternalGeometry");
		}

		/// <summary>
		/// Occurs when internal geometry property is changing.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnInternalGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			this.RaisePropertyChangingEvent("InternalGeometry");
			this.RaisePropertyChangingEvent("InternalCurve");
			this.RaiseSizePositionChangingEvent();
		}

		/// <summary>
		/// Occurs when internal geometry shared points collection property is changed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnInternalGeometrySharedPointsCollectionChanged(object sender,
			System.ComponentModel.CollectionChangeEventArgs e)
		{
			if (!this.Deserializing)
			{
				switch (e.Action)
				{
					case CollectionChangeAction.Add:
						// For every shared point we create a control point, except the first and the last points
						if (this.InternalCurve.SharedPoints.Count > 2)
							this.ControlPoints.Add(new BezierCurvesSharedControlPoint(
								this.InternalCurve, this.InternalCurve.SharedPoints.Count-2));
						break;

					case CollectionChangeAction.Remove:
						// Remove all references to the shared point
						UnhookControlPointsEvents();
						bool delayed = false;
						try
						{
							for (int i = this.ControlPoints.Count - 1; i >= 0; i--)
							{
								if (this.ControlPoints[i] is BezierCurvesSharedControlPoint)
								{
									BezierCurvesSharedControlPoint cp = (BezierCurvesSharedControlPoint)
										this.ControlPoints[i];
									// After a removal, the old second-to-last point is now at the
									// end, so its control point, at index Count-1, is the one
									// removed.
									if (cp.BezierCurvesSharedPointIndex == this.InternalCurve.SharedPoints.Count - 1)
									{
										if (!delayed)
										{
											this.ControlPoints.DelayCollectionChangedEvent(true, true);
											delayed = true;
										}
										this.ControlPoints.Remove(cp);
									}
								}
							}
						}
						finally
						{
							if (delayed)
								this.ControlPoints.DelayCollectionChangedEvent(false, true);
							HookControlPointsEvents();
						}
						break;

					default:
						throw new NotSupportedException(string.Format(
							"Support for CollectionChangeAction.{0} is not implemented", e.Action));

					case CollectionChangeAction.Refresh:
						// Same rule as for control points: rebuild everything when a refresh
						// changes the count but does not say which item changed.
						if ((e.Element == null) && (this.sharedPointsCountBeforeRefresh != this.InternalCurve.SharedPoints.Count))
						{
							// If element is null and Count changed, we need to fire Refresh event
							// Since the collection has changed, but we cannot tell, what exactly
							// has changed.
							this.UpdateBezierCurvesControlPoints();
						}
						break;
				}
			}

			this.RaiseSizePositionChangedEvent();
			// Raise PropertyChanged event
			this.RaisePropertyChangedEvent("InternalCurve");
			this.RaisePropertyChangedEvent("InternalGeometry");
		}				

		/// <summary>
		/// Occurs when internal geometry shared point collection property is changing.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnInternalGeometrySharedPointsCollectionChanging(object sender,
			System.ComponentModel.CollectionChangeEventArgs e)
		{
			this.RaisePropertyChangingEvent("InternalGeometry");
			this.RaisePropertyChangingEvent("InternalCurve");
			this.RaiseSizePositionChangingEvent();

			if (!this.Deserializing)
			{
				if ((e.Action == CollectionChangeAction.Refresh) && (e.Element == null))
				{
					this.sharedPointsCountBeforeRefresh = this.InternalCurve.SharedPoints.Count;
				}
			}
		}					

		/// <summary>
		/// Serialize data for the element into a <see cref="StructuredSerializationArchive"/>.
		/// </summary>
		/// <param name="archive">
		///		The structured archive into which the data will be serialized.
		///	</param>
		/// <remarks>The function serializes DataObject into an archive.</remarks>
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive)
		{
			base.SerializeData(archive);

			archive.WriteVersion(1, 0, 0, 0);

			archive.WriteObject(this.curve);
		}

		/// <summary>
		/// Unhooks internal geometry events.
		/// </summary>
		private void UnhookInternalGeometryEvents()
		{
			if (this.curve != null)
			{
				// Unhook events from curve
				this.curve.PropertyChanging -= OnInternalGeometryPropertyChanging;
				this.curve.PropertyChanged -= OnInternalGeometryPropertyChanged;

				curve.ControlPoints.CollectionChanging -= OnInternalGeometryControlPointsCollectionChanging;
				curve.ControlPoints.CollectionChanged -= OnInternalGeometryControlPointsCollectionChanged;

				this.curve.SharedPoints.CollectionChanging -= OnInternalGeometrySharedPointsCollectionChanging;
				this.curve.SharedPoints.CollectionChanged -= OnInternalGeometrySharedPointsCollectionChanged;
			}
		}

		/// <summary>
		/// Updates the bezier curves control points, adding new and removing those, that
		/// weren't created yet or were deleted already.
		/// </summary>
		protected virtual void UpdateBezierCurvesControlPoints()
		{
			UnhookControlPointsEvents();
			bool delayed = false;
			try
			{
				// Start the maximums below the first valid index: -1 for curves, 0 for shared
				// points, because index 0 has no shared control point.
				int maxControlPointIndex = -1;
				int maxSharedPointIndex = 0;

				// The loop runs backwards so RemoveAt does not shift entries that have not been
				// visited yet.
				for (int i = ControlPoints.Count - 1; i >= 0; i--)
				{
					if (ControlPoints[i] is BezierCurvesElementControlPoint)
					{
						BezierCurvesElementControlPoint cp = (BezierCurvesElementControlPoint)
							ControlPoints[i];
						// Handles whose curve index no longer exists are dropped. Surviving ones
						// are rebound to the current curve object, which matters after
						// InternalCurve is replaced.
						if (this.InternalCurve == null || cp.BezierCurvesElementIndex >=
							this.InternalCurve.ControlPoints.Count)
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
							if (cp.Geometry != this.InternalCurve)
							{
								if (!delayed)
								{
									ControlPoints.DelayCollectionChangedEvent(true, true);
									delayed = true;
								}
								cp.Geometry = this.InternalCurve;
							}
							if (maxControlPointIndex < cp.BezierCurvesElementIndex)
								maxControlPointIndex = cp.BezierCurvesElementIndex;
						}
					}
					if (ControlPoints[i] is BezierCurvesSharedControlPoint)
					{
						BezierCurvesSharedControlPoint cp = (BezierCurvesSharedControlPoint)
							ControlPoints[i];
						// Valid shared control point indices are 1 to Count-2. The last shared
						// point is the end point and has none.
						if (this.InternalCurve == null || cp.BezierCurvesSharedPointIndex >=
							this.InternalCurve.SharedPoints.Count - 1)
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
							if (cp.Geometry != this.InternalCurve)
							{
								if (!delayed)
								{
									ControlPoints.DelayCollectionChangedEvent(true, true);
									delayed = true;
								}
								cp.Geometry = this.InternalCurve;
							}
							if (maxSharedPointIndex < cp.BezierCurvesSharedPointIndex)
								maxSharedPointIndex = cp.BezierCurvesSharedPointIndex;
						}
					}
				}

				if (this.InternalCurve != null)
				{
					// Handles are added only above the highest surviving index. This assumes the
					// surviving indices are contiguous from the start.
					for (int i = maxControlPointIndex + 1; i < this.InternalCurve.ControlPoints.Count; i++)
					{
						if (!delayed)
						{
							ControlPoints.DelayCollectionChangedEvent(true, true);
							delayed = true;
						}
						ControlPoints.Add(new BezierCurvesElementControlPoint(this.InternalCurve, i, 1));
						ControlPoints.Add(new BezierCurvesElementControlPoint(this.InternalCurve, i, 2));
					}
					// For example, 4 shared points with none existing add control points for
					// indices 1 and 2.
					for (int i = maxSharedPointIndex + 1; i < this.InternalCurve.SharedPoints.Count - 1; i++)
					{
						if (!delayed)
						{
							ControlPoints.DelayCollectionChangedEvent(true, true);
							delayed = true;
						}
						ControlPoints.Add(new BezierCurvesSharedControlPoint(this.InternalCurve, i));
					}
				}
			}
			finally
			{
				// Delayed notifications are released once, after all edits, and control point
				// events are always hooked again.
				if (delayed)
					ControlPoints.DelayCollectionChangedEvent(false, true);
				HookControlPointsEvents();
			}
		}


		#region Properties
		/// <summary>
		/// Gets the minimum number of the geometry points that can be exposed for manipulation.
		/// </summary>
		/// <returns>
		/// Minimum number of the geometry points that can be exposed for manipulation.
		/// </returns>
		int IExposeGeometryPoints. MinNumberOfPointsInEditor
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets a intenger that specifies the total elements count
		/// that can be manipulated.
		/// </summary>
		/// <returns>
		/// The integers that specifies the total elements count
		/// that can be manipulated.
		/// </returns>
		int IExposeGeometryPoints. PointsCount
		{
			get
			{
				// The first curve adds four points and every later curve adds three, because its
				// start is the previous curve's end. For example, 3 curves give 4 + 2*3 = 10
				// points.
				return 4 + (this.InternalCurve.CurveCount - 1) * 3;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether access to the collection is synchronized (thread safe).
		/// </summary>
		/// <returns>
		/// A value that indicates whether access to the collection is synchronized (thread safe).
		/// </returns>
		bool IExposeGeometryPoints. PointsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access.
		/// </summary>
		/// <returns>
		/// An object that can be used to synchronize access.
		/// </returns>
		object IExposeGeometryPoints. PointsSyncRoot
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Gets the element's representative name for displaying.
		/// </summary>
		/// <value>The element's representative name for displaying.</value>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string name = "BezierCurves";

				string baseName = base.FriendlyTypeName;
				// A name supplied by the base class wins over the default "BezierCurves", unless
				// it is just the type name.
				if (baseName != this.GetType().Name)
					name = baseName;

				return name;
			}
		}

		/// <summary>
		/// Gets or sets the internal bezier curves.
		/// </summary>
		/// <value>The internal bezier curves.</value>
		[Description("Collection of connected geometry Bezier curves."),
		MergableProperty(false),
		Hookable(true), Recordable(true),
		Category("Size and location"), RecordingCollapsible(true)]
		protected internal BezierCurves InternalCurve
		{
			get
			{
				return this.curve;
			}
			set
			{
				// Assigning the same instance does nothing. Assigning null throws before any event
				// is raised.
				if (this.curve != value)
				{
					if (value == null)
						throw new ArgumentNullException("value");

					// Raise PropertyChanging property
					this.RaisePropertyChangingEvent("InternalGeometry");
					this.RaisePropertyChangingEvent("InternalCurve");
					// Raise SizePositionChanging event
					this.RaiseSizePositionChangingEvent();

					// Unhook event handlers from old curve
					this.UnhookInternalGeometryEvents();

					// Save old curve
					BezierCurves oldCurve = this.curve;

					// Set new curve
					this.curve = value;
					// The new curve's shared points must know their owner before element points
					// are rebuilt against it.
					this.curve.SharedPoints.SetOwnerElement(this);

					// Update element control points
					this.UpdateBezierCurvesControlPoints();

					// Hook event handlers to new curve
					this.HookInternalGeometryEvents();

					// Dispose an old curve
					if (oldCurve != null)
						DisposableObjects.AddDisposableObject(
							this.ProxyOwner == null ? this.Root : this,
							oldCurve, false);

					// Any geometry saved for scaling belongs to the old curve and is cleared.
					this.SavedGeometryForScaling = null;

					// Raise SizePositionChanged event
					this.RaiseSizePositionChangedEvent();
					// Raise PropertyChanged property
					this.RaisePropertyChangedEvent("InternalCurve");
					this.RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

		/// <summary>
		/// Gets or sets the internal of the element geometry primitive.
		/// </summary>
		/// <value>The internal of the element geometry primitive.</value>
		[Browsable(false), Recordable(false), Hookable(false)]
		protected internal override IGeometryPrimitive InternalGeometry
		{
			get
			{
				return this.InternalCurve;
			}
			set
			{
				// A value that is not BezierCurves becomes null, and the setter then throws
				// ArgumentNullException.
				this.InternalCurve = value as BezierCurves;
			}
		}

		/// <summary>
		/// Gets or sets the group of points that define the geometry of the bezier curves.
		/// </summary>
		/// <value>Group of points that define the geometry of the bezier curves.</value>
		[Category("Size and location"),
		Description("Collection of points that define the geometry of the connected Bezier curves."),
		Editor(typeof(ReadOnlyPoint2DCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		MergableProperty(false), Hookable(false), Recordable(false),
		TypeConverter(typeof(StaticNamePoint2DCollectionConverter)),
		BrowseInCartesianCoordinates(true)]
		public ElementGeometryPoints Points
		{
			get
			{
				if (this.points == null)
					this.points = new ElementGeometryPoints(this, true);
				return points;
			}
		}

		/// <summary>
		/// Gets a value indicating the basic shape type of the element item.
		/// </summary>
		/// <value>The basic shape type of the element item.</value>
		[Browsable(false)]
		public override ElementShapeType ShapeType
		{
			get
			{
				return ElementShapeType.OneDimensional;
			}
		}
		#endregion
	}
}

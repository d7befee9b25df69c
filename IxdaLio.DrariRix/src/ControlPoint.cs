/*
 * Defines the handles that sit on a drawing element and let the user reshape it by dragging.
 * ControlPoint is a diamond handle that keeps its owner's ControlPoints collection in step with
 * its Owner, is visible only while attached, and refuses to be deserialized. GeometryControlPoint
 * ties a handle to one geometry primitive. Its Move either passes the offset to the owner's
 * callback or shifts the geometry through the abstract ApplyOffset. During a drag,
 * StartInteractiveMove builds a translucent proxy copy, DrawTool and GetToolBoundingRectangle
 * shift it only temporarily, and EndInteractiveMove disposes it. ClosedCardinalCurveControlPoint
 * moves one indexed point of a closed cardinal curve.
 */
using System.ComponentModel;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	public class ControlPoint : ElementPoint, System.ICloneable
	{
		/// <summary>
		/// Handles built by this constructor are light gray, while the offset constructor below
		/// makes them gray. Both mark the rarely modified properties as not needing serialization.
		/// </summary>
		public ControlPoint(ElementPointPositionType position) : base(position)
		{
			FillColor								= Color.LightGray;
			ShapeType								= ElementPointShapeType.Diamond;

			rarelyModifiedPropertiesNeedSerialization = false;
		}

		/// <summary>
		/// Deserializing a control point always throws, so a control point can never be read back
		/// from an archive.
		/// </summary>
		[Description("Constructor.")]
		protected ControlPoint(StructuredDeserializationArchive archive) : base(archive)
		{
			throw new System.Exception("Control point should not be serialized");
		}

		protected ControlPoint()
		{
		}

		public ControlPoint(ElementPointPositionType position, Point2DExtended offset) : base(position, offset)
		{
			FillColor								= Color.Gray;
			ShapeType								= ElementPointShapeType.Diamond;

			rarelyModifiedPropertiesNeedSerialization = false;
		}

		/// <summary>
		/// The copy gets its own clone of Offset and the same appearance, lock and serialization
		/// flag. It gets no Owner, so it joins no element's ControlPoints until an owner is
		/// assigned.
		/// </summary>
		public override object Clone()
		{
			ControlPoint clone = new ControlPoint(this.PositionType, (Point2DExtended)this.Offset.Clone());
			clone.FillColor						= this.FillColor;
			clone.OutlineColor					= this.OutlineColor;
			clone.ShapeSize						= this.ShapeSize;
			clone.ShapeType						= this.ShapeType;
			clone.Locked						= this.Locked;

			clone.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return clone;
		}



		#region Misc
		[Hookable(false), Browsable(false)]
		public override Cursor ClickedCursor
		{
			get
			{
				if (this.Enabled)
					return ElementPointCursorHelper.Move;
				else
					return System.Windows.Forms.Cursors.No;
			}
		}

		[Browsable(false)]
		public override string Description
		{
			get
			{
				return "Control point";
			}
		}

		[Browsable(false), Hookable(false)]
		public override Cursor DraggedCopyCursor
		{
			get
			{
				if (this.Enabled)
					return ElementPointCursorHelper.MoveCopy;
				else
					return System.Windows.Forms.Cursors.No;
			}
		}

		[Hookable(false), Browsable(false)]
		public override Cursor DraggedCursor
		{
			get
			{
				if (this.Enabled)
					return ElementPointCursorHelper.Move;
				else
					return System.Windows.Forms.Cursors.No;
			}
		}

		/// <summary>
		/// Always true here, so the cursor properties of this class return the move cursors unless
		/// a subclass overrides Enabled.
		/// </summary>
		[DefaultValue(true), Browsable(false)]
		public override bool Enabled
		{
			get
			{
				return true;
			}
		}

		[Hookable(false), Browsable(false)]
		public override Cursor HoveredCursor
		{
			get
			{
				if (this.Enabled)
					return ElementPointCursorHelper.MoveHover;
				else
					return System.Windows.Forms.Cursors.No;
			}
		}

		// Edit items in the collection of control points on the owner element
		[Hookable(false), Browsable(false), Recordable(false)]
		public override Element Owner
		{
			get
			{
				return base.Owner;
			}
			// Moves the point between owners: it leaves the old owner's ControlPoints and joins
			// the new owner's. The Contains check skips the add when the point is already present,
			// so the collection never holds it twice. Assigning the current owner does nothing,
			// and assigning null only removes the point.
			set
			{
				if (base.Owner != value)
				{
					// Read before base.Owner changes, because afterwards this.Owner already
					// returns the new value.
					Element oldOwner = this.Owner;
					base.Owner = value;

					if (oldOwner != null)
						oldOwner.ControlPoints.Remove(this);

					if (this.Owner != null && this.Owner.ControlPoints.Contains(this) == false)
						this.Owner.ControlPoints.Add(this);
				}
			}
		}

		[Browsable(false)]
		public override bool Visible
		{
			// A point with no owner is hidden.
			get
			{
				if (this.Owner == null)
					return false;
				else
					return true;
			}
		}
		#endregion Misc
	}







	/// <summary>
	/// Handle bound to one geometry primitive, which the constructor requires to be non-null. The
	/// constructor always uses the Custom position type, so Move can route through the owner's
	/// callback.
	/// </summary>
	public abstract class GeometryControlPoint : ControlPoint, IGeometryControlPoint
	{
		private IGeometryPrimitive	geometry				= null;

		/// <summary>
		/// An alpha of 192 out of 255 draws the hint colors at about three-quarters opacity.
		/// </summary>
		public static Color		HintActiveColor			= Color.FromArgb(192, Color.Black);	// alpha must be in the interval [0, 255]
		public static Color		HintInactiveColor		= Color.FromArgb(192, Color.LightSalmon);// alpha must be in the interval [0, 255]
		public static OutlineProperties HintOutlineProperties = new OutlineProperties();
		/// <summary>
		/// Runs once before the shared hint outline is used and gives it a dotted, square-joined,
		/// antialiased line.
		/// </summary>
		static GeometryControlPoint()
		{
			HintOutlineProperties.Localize(false);
			HintOutlineProperties.DashStyle			= LineDashStyle.Dot;
			HintOutlineProperties.JoinStyle			= LineJoinStyle.Square;
			HintOutlineProperties.EnableAntialiasing = true;
		}

		protected GeometryControlPoint(IGeometryPrimitive geometry) : base(ElementPointPositionType.Custom)
		{
			if (geometry == null)
				throw new System.ArgumentNullException("geometry");

			this.geometry						= geometry;
		}

		/// <summary>
		/// Clones the geometry before turning it into an element, so dragging the proxy leaves the
		/// real geometry untouched until Move is applied.
		/// </summary>
		protected virtual PrimitiveElement CreateProxyForInteractiveMove()
		{
			PrimitiveElement proxyElement = (((IGeometryControlPoint)this).Geometry.Clone() as IGeometryPrimitive).ToElement() as PrimitiveElement;
			proxyElement.ProxyOwner				= this.Owner;		// it is highly probable the element is going to be deleted from its owner -> don't use the behavior from the owner element's

			// just a caveat for Polysplines with cardinal curve with the text being on -> otherwise the control points are going to be highlighted for both (the visible and the hidden entity)
			if (this.Owner is ElementPolyspline && ((IGeometryControlPoint)this).Geometry != (this.Owner as ElementPolyspline).InternalGeometry)
			{
				proxyElement.Text				= string.Empty;
			}

			ElementBehavior behavior			= proxyElement.Behavior;

			// highlight the geometry control points
			behavior.ShowInNormalState			|= ShowElementAttributes.GeometryControlPoints;

			return proxyElement;
		}

		/// <summary>
		/// The proxy is shifted by the drag offset only while it renders and is then shifted back
		/// by the negated offset. This way repeated draws during one drag never pile offsets onto
		/// the stored proxy.
		/// </summary>
		public override void DrawTool(IRenderEngine engine, Size2D offset)
		{
			bool applyTransform = !offset.IsEmpty;
			if (applyTransform)
				ApplyOffset(this.ProxyElementForInteractiveMove.InternalGeometry, offset);

			this.ProxyElementForInteractiveMove.Render(engine);

			if (applyTransform)
				ApplyOffset(this.ProxyElementForInteractiveMove.InternalGeometry, -offset);
		}

		/// <summary>
		/// Disposes the proxy's own style from StartInteractiveMove before the proxy itself. It
		/// then clears the reference so the next drag builds a fresh proxy.
		/// </summary>
		public override void EndInteractiveMove()
		{
			if (this.proxyElementForInteractiveMove != null)
			{
				this.proxyElementForInteractiveMove.Style.Dispose();
				this.proxyElementForInteractiveMove.Dispose();
				this.proxyElementForInteractiveMove	= null;
			}

			base.EndInteractiveMove();
		}

		/// <summary>
		/// Grows the given rectangle by the proxy's render area, converted to page coordinates,
		/// using the same shift-then-restore steps as DrawTool. With no owner or no proxy, the
		/// rectangle comes back unchanged.
		/// </summary>
		public override Rectangle2D GetToolBoundingRectangle(Rectangle2D boundingRect, Size2D offset)
		{
			if (this.Owner != null && this.ProxyElementForInteractiveMove != null)
			{
				bool applyTransform = !offset.IsEmpty;
				if (applyTransform)
					ApplyOffset(this.ProxyElementForInteractiveMove.InternalGeometry, offset);

				IGeometryPrimitive geometry = (IGeometryPrimitive)this.ProxyElementForInteractiveMove.GetRenderArea(typeof(ElementPoint));
				geometry			= CoordinateConverter.ContainerToPage(this.ProxyElementForInteractiveMove, geometry);
				boundingRect.Union(geometry.Bounds);

				if (applyTransform)
					ApplyOffset(this.ProxyElementForInteractiveMove.InternalGeometry, -offset);
			}

			return boundingRect;
		}


		/// <summary>
		/// An empty offset is ignored. Otherwise the owner's MoveElementPointCallback is used when
		/// the point is Custom and the owner supports it; only failing that is the geometry shifted
		/// directly.
		/// </summary>
		public override void Move(Size2D offset)
		{
			if (!offset.IsEmpty)
			{
				// use callbacks from the elements
				if (this.PositionType == ElementPointPositionType.Custom && this.Owner != null && this.Owner.GetElementPointCallbackSupported(this))
				{
					this.Owner.MoveElementPointCallback(this, offset);
				}
				else
				{
					ApplyOffset(this.geometry, offset);
				}
			}
		}

		protected abstract void ApplyOffset(IGeometryPrimitive geometry, Size2D offset);

		public override void StartInteractiveMove()
		{
			base.StartInteractiveMove();

			// The proxy is built only when an owner exists, since its style derives from the
			// owner's style.
			if (this.Owner != null)
			{
				this.proxyElementForInteractiveMove	= CreateProxyForInteractiveMove();

				// The outline becomes dashed in the normal frame color. The fill, end and text
				// colors keep their RGB but drop to alpha 128, so the proxy shows as a
				// half-transparent ghost of the element.
				Style tmpStyle					= new Style("ProxyElementForMove", this.Owner.Style);
				tmpStyle.OutlineProperties.DashStyle = LineDashStyle.Dash;
				Color color						= Element.FrameNormalColor;
				tmpStyle.OutlineProperties.Color		= color;
				color							= tmpStyle.FillProperties.Color;
				tmpStyle.FillProperties.Color		= Color.FromArgb(128, color.R, color.G, color.B);
				color							= tmpStyle.FillProperties.EndColor;
				tmpStyle.FillProperties.EndColor		= Color.FromArgb(128, color.R, color.G, color.B);
				color							= tmpStyle.TextProperties.Color;
				tmpStyle.TextProperties.Color		= Color.FromArgb(128, color.R, color.G, color.B);

				this.proxyElementForInteractiveMove.Style	= tmpStyle;
			}
		}



		[Hookable(false)]
		ControlPoint IGeometryControlPoint.ControlPoint
		{
			get { return this; }
		}

		public string NamedFF { get; set; }

		#region Properties
		/// <summary>
		/// The setter accepts any value, including null; the closed-curve subclass narrows this
		/// with a null check.
		/// </summary>
		[Hookable(false), Recordable(false)]
		public IGeometryPrimitive Geometry
		{
			get
			{
				return this.geometry;
			}
			set
			{
				if (this.geometry != value)
				{
					this.geometry		= value;
				}
			}
		}

		/// <summary>
		/// Null outside a drag: StartInteractiveMove sets it when an owner exists, and
		/// EndInteractiveMove clears it.
		/// </summary>
		[Hookable(false)]
		protected PrimitiveElement ProxyElementForInteractiveMove
		{
			get
			{
				return this.proxyElementForInteractiveMove;
			}
		}

		private PrimitiveElement proxyElementForInteractiveMove = null;
		#endregion
	}










	/// <summary>
	/// Handle for one point of a closed cardinal curve, chosen by index.
	/// </summary>
	public sealed class ClosedCardinalCurveControlPoint : GeometryControlPoint, System.ICloneable
	{
		private int curvePointIndex;

		/// <summary>
		/// The base constructor rejects a null curve before the index check reads Count. Valid
		/// indexes run from 0 to Count - 1, so a curve of 4 points accepts 0 to 3.
		/// </summary>
		public ClosedCardinalCurveControlPoint(ClosedCardinalCurve geometry, int curvePointIndex) : base(geometry)
		{
			if (curvePointIndex < 0 || curvePointIndex > geometry.Count - 1)
				throw new System.ArgumentException("Specified geometry cardinal curve point index must be greater or equal than 0 and less than the number of curve points in the owner element", "curvePointIndex");

			this.curvePointIndex		= curvePointIndex;
		}

		/// <summary>
		/// Maps the mouse-space offset into the owner's geometric space with GetInvertedVector,
		/// then reads the indexed point, shifts it and writes it back through the indexer. Example:
		/// a point at (10, 20) with a mapped offset of (5, -3) becomes (15, 17). Without an owner
		/// the offset is applied as given.
		/// </summary>
		protected override void ApplyOffset(IGeometryPrimitive geometry, Size2D offset)
		{
			// transform the offset from mouse coordinates to geometric
			Size2D transformedOffset = offset;
			if (this.Owner != null)
				transformedOffset		= this.Owner.GetInvertedVector(transformedOffset);

			Point2D point				= ((ClosedCardinalCurve)geometry)[this.curvePointIndex];
			point.Offset((Point2D)transformedOffset);
			((ClosedCardinalCurve)geometry)[this.curvePointIndex] = point;
		}

		/// <summary>
		/// Unlike ControlPoint.Clone, the copy refers to the same curve object rather than to a
		/// cloned geometry, so moving either handle changes the shared curve.
		/// </summary>
		public override object Clone()
		{
			ClosedCardinalCurveControlPoint clone = new ClosedCardinalCurveControlPoint(this.Geometry, this.CardinalCurvePointIndex);
			clone.FillColor						= this.FillColor;
			clone.OutlineColor					= this.OutlineColor;
			clone.ShapeSize						= this.ShapeSize;
			clone.ShapeType						= this.ShapeType;
			clone.Locked						= this.Locked;
			clone.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return clone;
		}


		#region Misc
		/// <summary>
		/// Reads the curve point in geometry coordinates and maps it to page coordinates through
		/// the owner. Without an owner, the raw curve coordinates are returned.
		/// </summary>
		protected override Point2D GetCustomElementPointLocation()
		{
			Point2D elementPointLocation = this.Geometry[this.CardinalCurvePointIndex];

			// transform into page coordinates
			if (this.Owner != null)
				elementPointLocation	= this.Owner.GetTransformedPoint(elementPointLocation);

			return elementPointLocation;
		}

		[Browsable(false)]
		public int CardinalCurvePointIndex
		{
			get
			{
				return this.curvePointIndex;
			}
		}

		[Browsable(false)]
		public override string Description
		{
			get
			{
				return string.Format("Closed cardinal curve point {0}", this.CardinalCurvePointIndex);
			}
		}

		/// <summary>
		/// Typed view of the base geometry; the getter returns null if the base holds something
		/// other than a ClosedCardinalCurve. Casting to object in the setter makes the null test a
		/// reference comparison, whatever == operator the curve type defines.
		/// </summary>
		[Browsable(false), Hookable(false), Recordable(false)]
		internal new ClosedCardinalCurve Geometry
		{
			get
			{
				return base.Geometry as ClosedCardinalCurve;
			}
			set
			{
				if ((object)value == null)
					throw new System.ArgumentNullException("Geometry");

				base.Geometry		= value;
			}
		}
		#endregion Misc
	}
}

/*
 * Defines the abstract base for drawing elements that wrap a single geometry primitive exposed
 * through InternalGeometry. It maps start and end points, size, unit type and bounds onto that
 * geometry. It decides and performs merging of two open one-dimensional figures that share an
 * endpoint, and Merge hands off to MergeGeometry, which picks a MergeAs* builder for the result
 * type. It adds "to closed/open figure" context menu items and batch-converts the selected
 * elements. It keeps a saved copy of the geometry so an element whose width or height has
 * collapsed to empty can still be resized; Move, Scale, Size, cloning, serialization and disposal
 * all keep that saved copy in step.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Geometry2D = IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Actions;
using IxdaLio.Serialization;
using System.Windows.Forms;

namespace IxdaLio.DrariRix {
	#region PrimitiveElement
	public abstract class PrimitiveElement : Element {
		#region TypeSignature
		/// <summary>
		/// Marker written ahead of this class's version number in SerializeData; DeserializeData
		/// uses it to tell data that carries the saved scaling geometry from data that does not.
		/// </summary>
		private static readonly Int32 TypeSignature = 0x45AB6DC;
		#endregion

		/// <summary>
		/// While true, the SavedGeometryForScaling setter ignores assignments. Move and Scale raise
		/// it around an InternalGeometry assignment when the element is degenerate (empty width or
		/// height, or a zero scale factor), so the saved copy survives that change.
		/// </summary>
		private bool keepSavedGeometryForScaling;
		/// <summary>
		/// Copy of the geometry taken while both width and height were non-empty. The Size setter
		/// restores from it when the current geometry has collapsed in one dimension. Owned by this
		/// element: it is disposed in ExecuteDispose or handed to DisposableObjects when replaced.
		/// </summary>
		private Geometry2D.IGeometryPrimitive savedGeometryForScaling;

		#region constructors
		protected PrimitiveElement() : base() { }
		
		[Description("Constructor.")]
		protected PrimitiveElement(StructuredDeserializationArchive archive) :
			base(archive) {
		}
		#endregion constructors

		#region abstract definitions
		/// <summary>
		/// When overriden in a derived class, it determines if the element can 
		/// be converted to a closed figure.
		/// </summary>
		/// <returns>true if the element can convert to a closed figure, 
		/// false otherwise.</returns>
		public abstract bool CanConvertToClosedFigure();

		/// <summary>
		/// When overriden in a derived class, it determines if the element can 
		/// be converted to a open figure.
		/// </summary>
		/// <returns>true if the element can convert to a open figure, false 
		/// otherwise.</returns>
		public abstract bool CanConvertToOpenFigure();
		
		/// <summary>
		/// When overriden in a derived class, it converts the element to a 
		/// closed figure.
		/// </summary>
		/// <returns>A new element with a closed figure.</returns>
		/// <exception cref="System.NotSupportedException">Thrown when the 
		/// element cannot be converted to a closed figure.</exception>
		public abstract Element ConvertToClosedFigure();
		
		/// <summary>
		/// When overriden in a derived class, it converts the element to an 
		/// open figure.
		/// </summary>
		/// <returns>A new element with an open figure.</returns>
		/// <exception cref="System.NotSupportedException">Thrown when the 
		/// element cannot be converted to an open figure.</exception>
		public abstract Element ConvertToOpenFigure();
		#endregion abstract definitions
		
		#region virtual definitions
		/// <summary>
		/// Determines if merging with another element is allowed or not.
		/// </summary>
		/// <returns>true if the element can merge with another element.
		/// </returns>
		public override bool CanMerge() {
			// Only one-dimensional primitives have the start and end points that merging joins, so
			// area-like geometry never merges.
			if (! (InternalGeometry is Geometry2D.IGeometry1DPrimitive))
				return false;
			// A closed figure has no free end to join, so it is excluded even when it is
			// one-dimensional.
			if (((Geometry2D.IGeometry1DPrimitive) InternalGeometry).Closed)
				return false;
			return true;
		}

		/// <summary>
		/// Determines if merging with another element is allowed or not.
		/// </summary>
		/// <param name="element"></param>
		/// <returns>true if the elements can be merged, false otherwise.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">Thrown if one of the 
		/// element parameters is null.
		/// </exception>
		public override bool CanMerge(Element element) {
			if (element == null)
				throw new ArgumentNullException("element");

			// The parameterless check is repeated here so callers of this overload get the same
			// refusal for closed or non-1D geometry.
			if (!CanMerge())
				return false;
			
			if (element is PrimitiveElement) {
				// Endpoint comparison below only makes sense in one coordinate space, so elements
				// in different containers fall back to the base rule. Merge itself can convert
				// coordinates between containers.
				if (Container != element.Container)
					return base.CanMerge(element);
				
				// Works on the transformed geometry, the shape as displayed, so that two figures
				// touching on screen are found to touch even if their raw geometries differ by
				// transforms.
				Geometry2D.IGeometryPrimitive geometryPrimary = GetTransformedGeometryPrimitive(InternalGeometry);
				if (!(geometryPrimary is Geometry2D.IGeometry1DPrimitive ) ||
					((Geometry2D.IGeometry1DPrimitive) geometryPrimary).Closed) {
					// The transformed primitive may be the InternalGeometry object itself; only a
					// distinct temporary is disposed, so the element's own geometry stays intact.
					// The same check guards every exit below.
					if (geometryPrimary is IDisposable && geometryPrimary != InternalGeometry)
						(geometryPrimary as IDisposable).Dispose();
					return base.CanMerge(element);
				}
				
				Geometry2D.IGeometryPrimitive geometrySecondary = element.GetTransformedGeometryPrimitive(
					((PrimitiveElement) element).InternalGeometry);
				if (!(geometrySecondary is Geometry2D.IGeometry1DPrimitive ) || 
					((Geometry2D.IGeometry1DPrimitive) geometrySecondary).Closed) {
					if (geometryPrimary is IDisposable && geometryPrimary != InternalGeometry)
						(geometryPrimary as IDisposable).Dispose();
					if (geometrySecondary is IDisposable && geometrySecondary != ((PrimitiveElement) element).InternalGeometry)
						(geometrySecondary as IDisposable).Dispose();
					return base.CanMerge(element);
				}
				Geometry2D.Point2D start1 = ((Geometry2D.IGeometry1DPrimitive) geometryPrimary).StartPoint;
				Geometry2D.Point2D end1 = ((Geometry2D.IGeometry1DPrimitive) geometryPrimary).EndPoint;
				Geometry2D.Point2D start2 = ((Geometry2D.IGeometry1DPrimitive) geometrySecondary).StartPoint;
				Geometry2D.Point2D end2 = ((Geometry2D.IGeometry1DPrimitive) geometrySecondary).EndPoint;
				// Merge is possible when any endpoint of one figure coincides with any endpoint of
				// the other, e.g. A->B and B->C share B. Identical geometries are rejected, since
				// joining a figure with itself would not form a new shape.
				if (start1 == start2 || start1 == end2 || end1 == start2 || end1 == end2) {
					bool result = !geometrySecondary.Equals(geometryPrimary);
					if (geometryPrimary is IDisposable && geometryPrimary != InternalGeometry)
						(geometryPrimary as IDisposable).Dispose();
					if (geometrySecondary is IDisposable && geometrySecondary != ((PrimitiveElement) element).InternalGeometry)
						(geometrySecondary as IDisposable).Dispose();
					return result;
				}
				if (geometryPrimary is IDisposable && geometryPrimary != InternalGeometry)
					(geometryPrimary as IDisposable).Dispose();
				if (geometrySecondary is IDisposable && geometrySecondary != ((PrimitiveElement) element).InternalGeometry)
					(geometrySecondary as IDisposable).Dispose();
			}

			// Non-primitive partners, and primitives with no shared endpoint, are left to the base
			// rule.
			return base.CanMerge(element);
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData) {
			base.CloneInternals(shallowCopy, resetNontransferableData);

			if (shallowCopy is PrimitiveElement) {
				PrimitiveElement primitiveElement = (PrimitiveElement) shallowCopy;
				// When the copy has the same type or a subclass, the geometry and the saved
				// scaling geometry are deep-cloned if they are ICloneable, so source and copy do
				// not share mutable geometry.
				if (GetType().Equals(primitiveElement.GetType()) ||
					primitiveElement.GetType().IsSubclassOf(GetType())) {
					object obj = InternalGeometry;
					if (obj is ICloneable)
						primitiveElement.InternalGeometry = (Geometry2D.IGeometryPrimitive) ((ICloneable) obj).Clone();
					obj = SavedGeometryForScaling;
					if (obj is ICloneable) 
						primitiveElement.SavedGeometryForScaling = (Geometry2D.IGeometryPrimitive) ((ICloneable) obj).Clone();
				} else if (primitiveElement.GetType().Equals(typeof(IxdaLio.DrariRix.ElementPolyspline)) ||
					primitiveElement.GetType().IsSubclassOf(typeof(IxdaLio.DrariRix.ElementPolyspline))) {
					// A copy retargeted to a polyspline element gets this geometry converted to a
					// polyspline. A null conversion leaves whatever geometry the copy already has.
					Geometry2D.Polyspline polyspline = InternalGeometry.ToPolyspline();
					if (polyspline != null)
						primitiveElement.InternalGeometry = polyspline;
					// The saved copy belongs to the old geometry type and cannot be restored into
					// the new one, so it is dropped. The field is written directly, bypassing the
					// setter and its change events.
					primitiveElement.savedGeometryForScaling = null;
				} else 
					primitiveElement.savedGeometryForScaling = null;
			}
		}
		
		/// <summary>
		/// Completes the context menu for the given context.
		/// </summary>
		/// <param name="activeObjects">The objects that acted as culprits that triggered the context menu to be displayed</param>
		/// <param name="context">The context menu context to work with.</param>
		/// <param name="interactiveLogicalLocation">The original location ot an interactive editor that triggered the context menu, or sentinel if the context menu was triggered from an object manager or programmatically.</param>
		/// <param name="menu">The <see cref="ContextMenu"/> to complete.</param>
		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Geometry2D.Point2D interactiveLogicalLocation, ContextMenu menu) {
			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
			// Conversion items are offered only when the menu comes from the element manager, not
			// from an interactive editor.
			if (context == ContextMenuContext.ElementManager) {
				// Remembers whether the menu already had items, so a separator is added only when
				// there is something to separate from.
				bool prependSeperator = menu.MenuItems.Count > 0;
				bool prependedSeparator = false;
				bool canBeConverted = CanBeConverted();
				bool canConvertToOpenFigure = CanConvertToOpenFigure();
				bool canConvertToClosedFigure = CanConvertToClosedFigure();
				// With several selected objects, a single non-primitive disables all conversion.
				// Otherwise each convertible primitive narrows the open/closed flags by AND,
				// starting from this element's own values, so an item appears only if every
				// convertible one supports it.
				if (ContextMenuObjects.Count > 1) {
					foreach (object obj in ContextMenuObjects) {
						if (!(obj is PrimitiveElement)) {
							canBeConverted = canConvertToOpenFigure = canConvertToClosedFigure = false;
							break;
						}
						if ((obj as PrimitiveElement).CanBeConverted()) {
							canBeConverted = true;
							canConvertToOpenFigure &= (obj as PrimitiveElement).CanConvertToOpenFigure();
							canConvertToClosedFigure &= (obj as PrimitiveElement).CanConvertToClosedFigure();
						}
					}
				}
				
				//prepend Closed item
				if (canBeConverted) {
					// At most one item is added. Closing is preferred: if both conversions are
					// possible, only "To closed figure" is shown.
					if (canConvertToClosedFigure) {
						MenuItem toClosedFigureItem = new MenuItem("To closed figure", new EventHandler(OnContextMenuToClosedFigureItemClicked));
						menu.MenuItems.Add(0, toClosedFigureItem);
						prependedSeparator = true;
					} else if (canConvertToOpenFigure) {
						MenuItem toOpenFigureItem = new MenuItem("To open figure", new EventHandler(OnContextMenuToOpenFigureItemClicked));
						menu.MenuItems.Add(0, toOpenFigureItem);
						prependedSeparator = true;
					}
				}

				// The new item sits at index 0, so the separator at index 1 splits it from the
				// existing items. For example, a menu of 3 items becomes item, separator, then the
				// old 3.
				if (prependSeperator) {
					if (prependedSeparator)
						menu.MenuItems.Add(1, new MenuItem("-"));
				}
			}
		}
		#endregion virtual definitions

		#region Serialization
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive) {
			base.DeserializeData(archive);
		
			int readVersion = DottedVersion.BuildVersion(0, 0, 0, 0);
			// Reads four bytes speculatively. If they are not the signature, the stream is moved
			// back 4 bytes so the next reader sees them unchanged.
			if (archive.ReadInt32() != TypeSignature) 
				archive.Stream.Seek(-4, SeekOrigin.Current);
			else
				readVersion = archive.ReadVersion(1, 0, 0, 0);

			if (readVersion < DottedVersion.BuildVersion(1, 0, 0, 0)) {
				savedGeometryForScaling = null;
				return;
			}
			// The order signature, version, object must match SerializeData exactly. A stored
			// object that is not a geometry primitive becomes null through the as-cast.
			savedGeometryForScaling = archive.ReadObject() as Geometry2D.IGeometryPrimitive;
		}

		protected override void ExecuteDispose() {
			// The saved geometry is owned only by this element, so it is disposed before the base
			// disposal runs. The field is cleared directly so no property events fire during
			// disposal.
			if (savedGeometryForScaling != null) {
				if (savedGeometryForScaling is IDisposable)
					(savedGeometryForScaling as IDisposable).Dispose();
				savedGeometryForScaling = null;
			}

			base.ExecuteDispose();
		}

		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive) {
			base.SerializeData(archive);

			// The signature is written before the version so DeserializeData can detect data
			// without it and rewind.
			archive.Write(TypeSignature);
			archive.WriteVersion(1, 0, 0, 0);
			archive.WriteObject(savedGeometryForScaling);
		}
		#endregion Serialization

		/// <summary>
		/// Merges with another element if possible.
		/// </summary>
		/// <param name="element">The element to merge with.</param>
		/// <returns>The element resulting from merging the two elements, 
		/// possibly different than the two elements.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if one of the 
		/// element parameters is null.
		/// </exception>
		/// <exception cref="System.NotSupportedException">Thrown when the merge
		/// operation is not supported.</exception>
		public override Element Merge(Element element) {
			// CanMerge is checked first so any refusal becomes NotSupportedException, as
			// documented.
			if (!CanMerge(element))
				throw new NotSupportedException("Merging with this element is not supported");
			if (!(element is PrimitiveElement))
				throw new NotSupportedException("Merging with this element is not supported");

			// Rechecks the transformed geometries: CanMerge can return true through the base rule
			// for cases this method cannot join itself.
			Geometry2D.IGeometryPrimitive geometryPrimary = GetTransformedGeometryPrimitive(InternalGeometry);
			if (!(geometryPrimary is Geometry2D.IGeometry1DPrimitive ) || 
				((Geometry2D.IGeometry1DPrimitive) geometryPrimary).Closed)
				throw new NotSupportedException("Merging with this element is not supported");
			Geometry2D.IGeometryPrimitive geometrySecondary = element.GetTransformedGeometryPrimitive(
				((PrimitiveElement) element).InternalGeometry);
			if (!(geometrySecondary is Geometry2D.IGeometry1DPrimitive ) || 
				((Geometry2D.IGeometry1DPrimitive) geometrySecondary).Closed)
				throw new NotSupportedException("Merging with this element is not supported");				
			
			// Merging a figure with an identical copy is refused, in line with CanMerge.
			if (geometrySecondary.Equals(geometryPrimary))
				throw new NotSupportedException("Merging with this element is not supported");
			// Brings the second geometry into this element's container coordinates by going
			// through world space, so endpoints can be compared directly.
			if (Container != element.Container) {
				geometrySecondary = CoordinateConverter.ContainerToWorld(element, geometrySecondary);
				geometrySecondary = CoordinateConverter.WorldToContainer(this, geometrySecondary);
			}

			Geometry2D.IGeometry1DPrimitive geometry1Primary = (Geometry2D.IGeometry1DPrimitive) geometryPrimary;
			Geometry2D.IGeometry1DPrimitive geometry1Secondary = (Geometry2D.IGeometry1DPrimitive) geometrySecondary;
			// When only the second figure is a polyspline, the two are swapped so the polyspline
			// leads. The result element still copies its internal data from this element.
			if (! (geometryPrimary is IxdaLio.DrariRix.Geometry2D.Polyspline) && 
				(geometrySecondary is IxdaLio.DrariRix.Geometry2D.Polyspline)) {
				geometry1Primary = (Geometry2D.IGeometry1DPrimitive) geometrySecondary;
				geometry1Secondary = (Geometry2D.IGeometry1DPrimitive) geometryPrimary;				
			}

			// With no shared endpoint, for example after the container conversion moved the
			// figures apart, the base merge decides.
			if (geometry1Primary.StartPoint != geometry1Secondary.StartPoint && 
				geometry1Primary.StartPoint != geometry1Secondary.EndPoint &&
				geometry1Primary.EndPoint != geometry1Secondary.StartPoint && 
				geometry1Primary.EndPoint != geometry1Secondary.EndPoint)
				return base.Merge (element);
			bool closed = false;
			// Both ends shared means the join forms a loop: A->B with B->A, or A->B with A->B,
			// gives a closed figure.
			if ((geometry1Primary.StartPoint == geometry1Secondary.StartPoint && geometry1Primary.EndPoint == geometry1Secondary.EndPoint)||
				(geometry1Primary.StartPoint == geometry1Secondary.EndPoint && geometry1Primary.EndPoint == geometry1Secondary.StartPoint))
				closed = true;
			// The second figure is reversed so that afterwards either primary.End ==
			// secondary.Start (append) or primary.Start == secondary.End (prepend). For example,
			// A->B with C->B has end==end; reversing gives B->C, which appends. A->B with A->C
			// reverses to C->A, which prepends.
			if (geometry1Primary.StartPoint == geometry1Secondary.StartPoint || 
				geometry1Primary.EndPoint == geometry1Secondary.EndPoint)
				geometry1Secondary = geometry1Secondary.ReverseStartAndEndPoints();
			// Dispatches on the concrete geometry types; derived classes can override
			// MergeGeometry.
			return MergeGeometry(geometry1Primary, geometry1Secondary, closed);
		}
	
		/// <summary>
		/// Builds a BezierCurves result. The primary figure becomes the chain: cloned, wrapped, or
		/// converted from a Curve. The secondary's segments are then attached at the head or tail.
		/// </summary>
		protected Element MergeAsBezierCurves(Geometry2D.IGeometry1DPrimitive geometryPrimary, Geometry2D.IGeometry1DPrimitive geometrySecondary) {
			Geometry2D.BezierCurves curves = null;
			if (geometryPrimary is Geometry2D.BezierCurves)
				curves = (Geometry2D.BezierCurves) geometryPrimary.Clone();
			else if (geometryPrimary is Geometry2D.BezierCurve)
				curves = new Geometry2D.BezierCurves((Geometry2D.BezierCurve) geometryPrimary);
			else
				curves = new Geometry2D.BezierCurves(((Geometry2D.Curve) geometryPrimary).ToBezierCurve());
			
			// After Merge's orientation step, the secondary either ends at the primary's start
			// (prepend) or starts at its end (append). This flag picks which side.
			bool toHead = geometryPrimary.StartPoint == geometrySecondary.EndPoint;
			if (geometrySecondary is Geometry2D.BezierCurve) {
				Geometry2D.BezierCurve curve = (Geometry2D.BezierCurve) geometrySecondary;
				// Only the far endpoint and control points are passed, because the shared point
				// already exists in the chain.
				if (toHead)
					curves.AddToHead(curve.StartPoint, curve.ControlPoint1, curve.ControlPoint2, Geometry2D.BezierCurvesSharedPointType.Cubic);
				else
					curves.AddToTail(curve.EndPoint, curve.ControlPoint1, curve.ControlPoint2, Geometry2D.BezierCurvesSharedPointType.Cubic);
			} else if (geometrySecondary is Geometry2D.Curve) {
				Geometry2D.Curve curve = (Geometry2D.Curve) geometrySecondary;
				if (toHead)
					curves.AddToHead(curve.StartPoint, curve.ControlPoint, curve.ControlPoint, Geometry2D.BezierCurvesSharedPointType.Cubic);
				else
					curves.AddToTail(curve.EndPoint, curve.ControlPoint, curve.ControlPoint, Geometry2D.BezierCurvesSharedPointType.Cubic);
			} else {
				Geometry2D.BezierCurves segments = (Geometry2D.BezierCurves) geometrySecondary;
				if (toHead) {
					// Prepending walks the secondary's segments from last to first, so each
					// AddToHead puts the earlier segment in front and the original order is kept.
					Geometry2D.BezierCurve segment = segments.GetCurve(segments.CurveCount - 1);
					curves.AddToHead(segment.StartPoint, segment.ControlPoint1, segment.ControlPoint2, Geometry2D.BezierCurvesSharedPointType.Cubic);
					for (int index = segments.CurveCount - 2; index >= 0; index--) {
						segment = segments.GetCurve(index);
						// The joint with the primary uses Cubic. Later joints keep the secondary's
						// own shared point types, read at the segment's index.
						curves.AddToHead(segment.StartPoint, segment.ControlPoint1, segment.ControlPoint2, segments.SharedPoints[index].Type); 
					}
				} else {
					Geometry2D.BezierCurve segment = segments.GetCurve(0);
					// Appending walks from first to last. Segment 0 joins with a Cubic shared
					// point and later segments reuse the secondary's shared point types.
					curves.AddToTail(segment.EndPoint, segment.ControlPoint1, segment.ControlPoint2, Geometry2D.BezierCurvesSharedPointType.Cubic);				
					for (int index = 1; index < segments.CurveCount; index++) {
						segment = segments.GetCurve(index);
						curves.AddToTail(segment.EndPoint, segment.ControlPoint1, segment.ControlPoint2, segments.SharedPoints[index].Type); 
					}
				}
			}
			
			// The element is constructed from the first segment and then given the full chain
			// through InternalCurve. Transforms are cleared because the merged geometry is already
			// in transformed container coordinates.
			ElementBezierCurves elementBezierCurves = new ElementBezierCurves(curves.GetCurve(0));
			Element.CopyInternalData(this, elementBezierCurves);
			elementBezierCurves.ClearTransforms();
			elementBezierCurves.Behavior.ShowInSelectedState = ShowElementAttributes.All;
			elementBezierCurves.InternalCurve = curves;
			return elementBezierCurves;
		}
		
		/// <summary>
		/// Both figures are cardinal curves with equal tension (checked by MergeGeometry). Points
		/// of the secondary are added to a clone of the primary.
		/// </summary>
		protected Element MergeAsCardinalCurve(Geometry2D.IGeometry1DPrimitive geometryPrimary, Geometry2D.IGeometry1DPrimitive geometrySecondary) {
			Geometry2D.CardinalCurve curve = null;
			curve = (Geometry2D.CardinalCurve) geometryPrimary.Clone();
		
			Geometry2D.CardinalCurve newCurve = (Geometry2D.CardinalCurve) geometrySecondary;
			// The secondary's point at the join is skipped to avoid a duplicate. Prepending
			// inserts points Count-2 down to 0 at the front. For example, secondary [P,Q,S] ending
			// at the primary's start S inserts Q then P, giving P,Q,S,...
			if (geometryPrimary.StartPoint == geometrySecondary.EndPoint) {
				for (int index = newCurve.Count - 2; index >= 0; index--)
					curve.Insert(0, newCurve[index]);
			} else 
				for (int index = 1; index < newCurve.Count; index++)
					curve.Add(newCurve[index]);
			
			ElementCardinalCurve elementCardinalCurve = new ElementCardinalCurve();
			Element.CopyInternalData(this, elementCardinalCurve);
			elementCardinalCurve.ClearTransforms();
			elementCardinalCurve.Behavior.ShowInSelectedState = ShowElementAttributes.All;
			elementCardinalCurve.InternalCurve = curve;
			return elementCardinalCurve;
		}
		
		/// <summary>
		/// Used when the two cardinal curves share both ends. The result is a ClosedCardinalCurve
		/// with the primary's tension and all its points.
		/// </summary>
		protected Element MergeAsClosedCardinalCurve(Geometry2D.IGeometry1DPrimitive geometryPrimary, Geometry2D.IGeometry1DPrimitive geometrySecondary) {
			Geometry2D.ClosedCardinalCurve curve = null;
			Geometry2D.CardinalCurve cardinalCurve = (Geometry2D.CardinalCurve) geometryPrimary;
			curve= new Geometry2D.ClosedCardinalCurve(cardinalCurve.Tension);
			for (int index = 0; index < cardinalCurve.Count; index++)
				curve.Add(cardinalCurve[index]);
			
			Geometry2D.CardinalCurve newCurve = (Geometry2D.CardinalCurve) geometrySecondary;
			// Both the first and last points of the secondary coincide with primary endpoints, so
			// only its interior points are added. A two-point secondary adds nothing and closes
			// straight back.
			if (geometryPrimary.StartPoint == geometrySecondary.EndPoint) {
				for (int index = newCurve.Count - 2; index > 0; index--)
					curve.Insert(0, newCurve[index]);
			} else 
				for (int index = 1; index < newCurve.Count - 1; index++)
					curve.Add(newCurve[index]);

			ElementClosedCardinalCurve elementCardinalCurve = new ElementClosedCardinalCurve();
			Element.CopyInternalData(this, elementCardinalCurve);
			elementCardinalCurve.ClearTransforms();
			elementCardinalCurve.Behavior.ShowInSelectedState = DefaultAttributesFor2DElementInSelectedState;
			elementCardinalCurve.InternalCurve = curve;
			return elementCardinalCurve;
		}		
		
		/// <summary>
		/// Converts both figures to polysplines. All but one of the secondary's elements are added,
		/// and that last element closes the figure.
		/// </summary>
		protected virtual Element MergeAsClosedPolyspline(Geometry2D.IGeometry1DPrimitive geometryPrimary, 
			Geometry2D.IGeometry1DPrimitive geometrySecondary) {
			Geometry2D.Polyspline polyspline = geometryPrimary.ToPolyspline();
			bool toHead = geometryPrimary.StartPoint == geometrySecondary.EndPoint;
			Geometry2D.Polyspline toMerge = geometrySecondary.ToPolyspline();
			// After either loop, index points at the element left over: 0 when prepending, Count-1
			// when appending. CloseFigure uses that element to complete the loop.
			int index = -1;
			if (toHead) {
				index = toMerge.Elements.Count - 1;
				for (; index > 0; index--)
					polyspline.AddToHead(toMerge.Elements[index]);
			} else {
				index = 0;
				for (; index < toMerge.Elements.Count - 1; index++)
					polyspline.AddToTail(toMerge.Elements[index]);
			}
			polyspline.CloseFigure(toMerge.Elements[index]);
			
			ElementPolyspline elementPolyspline = new ElementPolyspline();
			Element.CopyInternalData(this, elementPolyspline);
			elementPolyspline.ClearTransforms();
			elementPolyspline.Behavior.ShowInSelectedState = ShowElementAttributes.All;
			elementPolyspline.InternalPolyspline = polyspline;
			return elementPolyspline;
		}
		
		/// <summary>
		/// Joins straight-line figures into one Lines polyline. A single Line primary becomes a
		/// two-point Lines from its endpoints.
		/// </summary>
		protected Element MergeAsLines(Geometry2D.IGeometry1DPrimitive geometryPrimary, Geometry2D.IGeometry1DPrimitive geometrySecondary) {
			Geometry2D.Lines lines = null;
			if (geometryPrimary is Geometry2D.Lines)
				lines = (Geometry2D.Lines) geometryPrimary.Clone();
			else {
				lines = new Geometry2D.Lines();
				lines.Add(geometryPrimary.StartPoint);
				lines.Add(geometryPrimary.EndPoint);
			}

			bool toHead = geometryPrimary.StartPoint == geometrySecondary.EndPoint;
			// A single Line secondary adds only its far endpoint, since the other endpoint is
			// shared.
			if (geometrySecondary is Geometry2D.Line) {
				if (toHead)
					lines.Insert(0, geometrySecondary.StartPoint);
				else
					lines.Add(geometrySecondary.EndPoint);
			} else {
				Geometry2D.Lines newLines = (Geometry2D.Lines) geometrySecondary;
				if (toHead) {
					// Skips the shared point of the secondary. For example, [(0,0),(1,0)] with
					// tail [(1,0),(2,0),(3,0)] adds indices 1 and 2, giving four points.
					for (int index = newLines.Count - 2; index >= 0; index--)
						lines.Insert(0, newLines[index]);
				} else 
					for (int index = 1; index < newLines.Count; index++)
						lines.Add(newLines[index]);
			}
			
			ElementLines elementLines = new ElementLines();
			Element.CopyInternalData(this, elementLines);
			elementLines.ClearTransforms();
			elementLines.Behavior.ShowInSelectedState = ShowElementAttributes.All;
			elementLines.InternalLines = lines;
			return elementLines;
		}

		protected virtual Element MergeAsOpenPolyspline(Geometry2D.IGeometry1DPrimitive geometryPrimary, 
			Geometry2D.IGeometry1DPrimitive geometrySecondary) {
			Geometry2D.Polyspline polyspline = geometryPrimary.ToPolyspline();
			bool toHead = geometryPrimary.StartPoint == geometrySecondary.EndPoint;
			Geometry2D.Polyspline toMerge = geometrySecondary.ToPolyspline();
			if (toHead) {
				for (int index = toMerge.Elements.Count - 1; index >= 0; index--)
					polyspline.AddToHead(toMerge.Elements[index]);
			} else {
				for (int index = 0; index < toMerge.Elements.Count; index++)
					polyspline.AddToTail(toMerge.Elements[index]);
			}

			ElementPolyspline elementPolyspline = new ElementPolyspline();
			Element.CopyInternalData(this, elementPolyspline);
			elementPolyspline.ClearTransforms();
			elementPolyspline.Behavior.ShowInSelectedState = ShowElementAttributes.All;
			elementPolyspline.InternalPolyspline = polyspline;
			return elementPolyspline;
		}
		
		/// <summary>
		/// Closes two line figures into a polygon. The primary supplies all its points, and the
		/// secondary adds only the points between the two shared ends.
		/// </summary>
		protected Element MergeAsPolygon(Geometry2D.IGeometry1DPrimitive geometryPrimary, Geometry2D.IGeometry1DPrimitive geometrySecondary) { 
			Geometry2D.Polygon polygon = null;
			if (geometryPrimary is Geometry2D.Lines) {
				Geometry2D.Lines lines = (Geometry2D.Lines) geometryPrimary;
				polygon = new Geometry2D.Polygon();
				for (int index = 0; index < lines.Count; index++)
					polygon.Add(lines[index]);
			} else {
				polygon = new Geometry2D.Polygon();
				polygon.Add(geometryPrimary.StartPoint);
				polygon.Add(geometryPrimary.EndPoint);
			}
			
			bool toHead = geometryPrimary.StartPoint == geometrySecondary.EndPoint;

			// A Line secondary has no interior points, so it only closes the shape. For example,
			// Lines A,B,C plus Line C->A gives polygon A,B,C.
			if (!(geometrySecondary is Geometry2D.Line)) {
				Geometry2D.Lines lines = ((Geometry2D.Lines) geometrySecondary);
				if (toHead) {
					for (int index = lines.Count - 2; index > 0; index--)
						polygon.Insert(0, lines[index]);
				} else 
					for (int index = 1; index < lines.Count - 1; index++)
						polygon.Add(lines[index]);
			}
			
			ElementPolygon elementPolygon = new ElementPolygon();
			Element.CopyInternalData(this, elementPolygon);
			elementPolygon.ClearTransforms();
			elementPolygon.Behavior.ShowInSelectedState = DefaultAttributesFor2DElementInSelectedState;
			elementPolygon.InternalPolygon = polygon;
			return elementPolygon;
		}
		
		protected virtual Element MergeGeometry(Geometry2D.IGeometry1DPrimitive geometryPrimary, 
			Geometry2D.IGeometry1DPrimitive geometrySecondary, bool closed) {
			// Closed joins: all-line figures become a polygon, and cardinal curves with equal
			// tension become a closed cardinal curve. Any other mix falls back to a closed
			// polyspline.
			if (closed) {
				if ((geometryPrimary is Geometry2D.Line || geometryPrimary is Geometry2D.Lines) && 
					(geometrySecondary is Geometry2D.Line || geometrySecondary is Geometry2D.Lines))
					return MergeAsPolygon(geometryPrimary, geometrySecondary);
				if (geometryPrimary is IxdaLio.DrariRix.Geometry2D.CardinalCurve && 
					geometrySecondary is IxdaLio.DrariRix.Geometry2D.CardinalCurve &&
					((IxdaLio.DrariRix.Geometry2D.CardinalCurve) geometryPrimary).Tension == 
					((IxdaLio.DrariRix.Geometry2D.CardinalCurve) geometrySecondary).Tension)
					return MergeAsClosedCardinalCurve(geometryPrimary, geometrySecondary);
				return MergeAsClosedPolyspline(geometryPrimary, geometrySecondary);
			}
			// Open joins are tried in order: Bezier family (BezierCurve, Curve, BezierCurves) on
			// both sides, then lines on both sides, then cardinal curves with equal tension.
			// Anything else, including a leading polyspline, becomes an open polyspline.
			if (geometryPrimary is IxdaLio.DrariRix.Geometry2D.BezierCurve ||
				geometryPrimary is IxdaLio.DrariRix.Geometry2D.Curve ||
				geometryPrimary is IxdaLio.DrariRix.Geometry2D.BezierCurves) {
				if (geometrySecondary is IxdaLio.DrariRix.Geometry2D.BezierCurve ||
					geometrySecondary is IxdaLio.DrariRix.Geometry2D.Curve ||
					geometrySecondary is IxdaLio.DrariRix.Geometry2D.BezierCurves)
					return MergeAsBezierCurves(geometryPrimary, geometrySecondary);
			}
			if (geometryPrimary is Geometry2D.Line || geometryPrimary is Geometry2D.Lines) {
				if (geometrySecondary is Geometry2D.Line || geometrySecondary is Geometry2D.Lines)
					return MergeAsLines(geometryPrimary, geometrySecondary);
			}
			if (geometryPrimary is Geometry2D.CardinalCurve && 	geometrySecondary is Geometry2D.CardinalCurve &&
				((IxdaLio.DrariRix.Geometry2D.CardinalCurve) geometryPrimary).Tension == 
				((IxdaLio.DrariRix.Geometry2D.CardinalCurve) geometrySecondary).Tension)
				return MergeAsCardinalCurve(geometryPrimary, geometrySecondary);
			return MergeAsOpenPolyspline(geometryPrimary, geometrySecondary);
		}

		public override bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY) {
			// A zero offset in both axes does nothing and counts as success.
			if (offsetX.Value != 0 || offsetY.Value != 0) {
				if (!CanMove(offsetX, offsetY))
					return false;

				// The offset is mapped into the untransformed geometry space. A clone is moved and
				// then assigned, so the element's geometry changes through the InternalGeometry
				// setter.
				Geometry2D.Point2D offset = GetInvertedVector(new Geometry2D.Point2D(offsetX, offsetY));
				Geometry2D.IGeometryPrimitive geometry = InternalGeometry.Clone() as Geometry2D.IGeometryPrimitive;
				geometry.Offset(offset);
				
				MeasurementUnit width = Width;
				// On a degenerate element the saved geometry must survive the assignment, so the
				// setter of SavedGeometryForScaling is blocked while it runs.
				if (width.IsEmpty || Height.IsEmpty)
					keepSavedGeometryForScaling = true;
				
				// Signals that this geometry change is a pure move; the flag is reset in finally
				// so a throwing setter cannot leave it on.
				KeepCachedGeometryOnMove = true;
				try {
					InternalGeometry = geometry;
				} finally {
					KeepCachedGeometryOnMove = false;
				}
				// The saved geometry is moved by the same offset so a later restore in Size lands
				// at the element's new position.
				if (keepSavedGeometryForScaling) {
					keepSavedGeometryForScaling = false;				
					if (savedGeometryForScaling != null)
						savedGeometryForScaling.Offset(offset);
				}
			}
			return true;
		}

		#region Event handlers
		[Description("Handles the MenuItem Click event for the context menu 'To closed figure' item.")]
		protected virtual void OnContextMenuToClosedFigureItemClicked(object sender, EventArgs e) {
			//context menu item
			Guid composed = Guid.Empty;
			bool delayChangeEvent = false;
			IElementContainer container = Container;
			Page page = Page;
			// Several selected elements are converted as one atomic action so they can be undone
			// together.
			if (ContextMenuObjects.Count > 1) {
				composed = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(composed, "Convert to closed figure", "Convert the elements to close their figures"); 
				// Change notifications are batched for large selections: more than 30 elements, or
				// more than half the container and more than 10. For example, 21 of 40 elements
				// batch, while 15 of 100 do not.
				delayChangeEvent = ContextMenuObjects.Count > 30 || 
					(ContextMenuObjects.Count > (container.Elements.Count / 2) && 
					ContextMenuObjects.Count > 10);
				if (delayChangeEvent) {
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			// Every context menu object is cast to PrimitiveElement. Those that cannot be
			// converted to a closed figure are skipped rather than failing the batch.
			foreach (PrimitiveElement pe in ContextMenuObjects) {
				if (!pe.CanBeConverted() || !pe.CanConvertToClosedFigure())
					continue;
				PrimitiveElementFunctionality.ConvertToClosedFigure(pe, true);					
			}

			if (ContextMenuObjects.Count > 1) {
				// Ends the batching in reverse order of its start, then closes the atomic action
				// opened above.
				if (delayChangeEvent) {
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}	
				ActionUtility.RaiseEndAtomicActionEvent(composed, false); 
			}
		}

		[Description("Handles the MenuItem Click event for the context menu 'To open figure' item.")]
		protected virtual void OnContextMenuToOpenFigureItemClicked(object sender, EventArgs e) {
			//context menu item
			Guid composed = Guid.Empty;
			bool delayChangeEvent = false;
			IElementContainer container = Container;
			Page page = Page;
			// Same grouping and batching rules as the closed-figure handler, with the open
			// conversion.
			if (ContextMenuObjects.Count > 1) {
				composed = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(composed, "Convert to open figure", "Convert the elements to open their figures"); 
				delayChangeEvent = ContextMenuObjects.Count > 30 || 
					(ContextMenuObjects.Count > (container.Elements.Count / 2) && 
					ContextMenuObjects.Count > 10);
				if (delayChangeEvent) {
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			// Elements that cannot be converted to an open figure are skipped.
			foreach (PrimitiveElement pe in ContextMenuObjects) {
				if (!pe.CanBeConverted() || !pe.CanConvertToOpenFigure())
					continue;
				PrimitiveElementFunctionality.ConvertToOpenFigure(pe, true);					
			}
			
			if (ContextMenuObjects.Count > 1) {
				if (delayChangeEvent) {
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}	
				ActionUtility.RaiseEndAtomicActionEvent(composed, false); 
			}
		}
		#endregion Event handlers

		public override bool Scale(float scaleX, float scaleY, Geometry2D.Point2D point) {
			// Factors of 1 on both axes do nothing and count as success.
			if (scaleX != 1 || scaleY != 1) {
				if (!CanScale(scaleX, scaleY, point))
					return false;
				
				// A snapshot is taken on the first scale while both dimensions are still
				// non-empty, so the shape can be recovered if this scale collapses one of them.
				if (SavedGeometryForScaling == null) {
					MeasurementUnit width = Width;
					if (!width.IsEmpty) {
						MeasurementUnit height = Height;
						if (!height.IsEmpty) 
							SavedGeometryForScaling = InternalGeometry.Clone() as Geometry2D.IGeometryPrimitive;
					}
				}
				
				// The origin point is mapped into the untransformed geometry space, and a clone is
				// scaled so the assignment goes through the InternalGeometry setter.
				point = GetInvertedPoint(point);
				Geometry2D.IGeometryPrimitive geometryTransformed = InternalGeometry.Clone() as Geometry2D.IGeometryPrimitive;
				geometryTransformed.Scale(scaleX, scaleY, point);

				// A zero factor collapses a dimension, as does an already empty width or height.
				// In these cases the saved snapshot is protected from being replaced during the
				// assignment.
				if (scaleX == 0 || scaleY == 0)
					keepSavedGeometryForScaling = true;
				else {
					MeasurementUnit measurement = Width;
					if (measurement.IsEmpty || Height.IsEmpty) 
						keepSavedGeometryForScaling = true;
				}

				InternalGeometry = geometryTransformed;
				// The flag is cleared only after the assignment, so it covers just that one
				// change.
				keepSavedGeometryForScaling = false;
			}
			return true;		
		}
	
		protected virtual Geometry2D.IGeometryPrimitive TransformInternalGeometryPrimitive(Geometry2D.ITransformOperation operation) {
			// An empty operation returns InternalGeometry itself rather than a copy, so callers
			// must not dispose the result when it is the same object.
			if (operation.IsEmpty)
				return InternalGeometry;

			bool notUsed;
		
			Geometry2D.IGeometryPrimitive geometry = InternalGeometry;
			Geometry2D.TransformOperationQueue queue = new IxdaLio.DrariRix.Geometry2D.TransformOperationQueue(
				geometry.GetUnitType(out notUsed));
			using (queue) {
				queue.Enqueue(operation);
				return geometry.Transform(queue);
			}
		}

		/// <summary>
		/// Gets the capabilities of this element
		/// </summary>
		[Category("Behavior"), Recordable(false), ReadOnly(true), Description("The read-only set of flags that define built-in capabilities of this element.")]
		public override ElementCapabilities Capabilities { get { return ElementCapabilities.CanDoAll; } }

		/// <summary>
		/// Gets or sets the location of the last point of this element.
		/// </summary>
		[Browsable(false), Recordable(false), Hookable(false), Description("The coordinates of the element's end point.")]
		public override Geometry2D.Point2D EndPoint { 
			get { 
				// For one-dimensional geometry the stored end point is shown through the element's
				// transforms. Other geometry defers to the base implementation.
				if (InternalGeometry is Geometry2D.IGeometry1DPrimitive)
					return GetTransformedPoint(((Geometry2D.IGeometry1DPrimitive) InternalGeometry).EndPoint);
				return base.EndPoint; 
			}
			set { 
				if (InternalGeometry is Geometry2D.IGeometry1DPrimitive) {
					// Events are raised only for a real change. The value is mapped back through
					// the inverted transform before it is stored in the geometry.
					bool changeEvent = EndPoint != value;
					if (changeEvent)
						RaiseSizePositionChangingEvent();

					((Geometry2D.IGeometry1DPrimitive) InternalGeometry).EndPoint = GetInvertedPoint(value);
					if (changeEvent)
						RaiseSizePositionChangedEvent();
				} else
					base.EndPoint = value; 
			}
		}
		
		/// <summary>
		/// Gets the inner rectangle of this object.
		/// </summary>
		/// <value>The inner rectangle of this object.</value>
		[Browsable(false), Recordable(false)]
		protected internal override Geometry2D.Rectangle2D FrameRectangle { 
			get { 
				// Returns an empty rectangle while disposing, so the geometry is not touched
				// during or after disposal.
				if (Disposed || Disposing)
					return Geometry2D.Rectangle2D.Empty;

				return InternalGeometry.Bounds;
			} 
		}

		/// <summary>
		/// Gets a value indicating whether the element has a closed figure.
		/// </summary>
		[Browsable(false), Recordable(false)]
		public virtual bool IsClosedFigure { 
			get {
				// Geometry that is not one-dimensional, such as an area, is reported as closed.
				return !(InternalGeometry is Geometry2D.IGeometry1DPrimitive) ||
					((Geometry2D.IGeometry1DPrimitive) InternalGeometry).Closed;
			}
		}

		/// <summary>
		/// Gets or sets a geometry to use when scaling the element that has width or height but not both.
		/// </summary>
		[Hookable(false), Recordable(true)]
		protected Geometry2D.IGeometryPrimitive SavedGeometryForScaling {
			get {
				return savedGeometryForScaling;
			}
			set {
				// Ignored when unchanged or while Move or Scale hold the keep flag. A replaced
				// disposable geometry is handed to DisposableObjects, owned by Root when there is
				// no ProxyOwner and by this element otherwise, instead of being disposed at once.
				if (savedGeometryForScaling != value && !keepSavedGeometryForScaling) {
					RaisePropertyChangingEvent("SavedGeometryForScaling");
					if (savedGeometryForScaling != null && savedGeometryForScaling is IDisposable)
						DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, savedGeometryForScaling as IDisposable, false);
					savedGeometryForScaling = value;
					RaisePropertyChangedEvent("SavedGeometryForScaling");
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of this element (ignoring its position)
		/// </summary>
		public override Geometry2D.Size2D Size {
			get {	
				return base.Size;
			}
			set {
				bool assignSavedGeometryForScaling = false;
				// When the size really changes on a collapsed element (empty width or height) that
				// has a snapshot, the geometry is first restored from it, so base.Size scales a
				// full shape instead of a degenerate one.
				if (Size != value) {
					if (SavedGeometryForScaling != null) {
						MeasurementUnit width = Width;
						if (width.IsEmpty || Height.IsEmpty)
							InternalGeometry.CopyFrom(SavedGeometryForScaling);
					}
					// The snapshot is released only when the requested size has both dimensions
					// and the resulting width and height are actually non-empty.
					assignSavedGeometryForScaling = !value.Width.IsEmpty && !value.Height.IsEmpty;
				}
				base.Size = value;
				if (assignSavedGeometryForScaling) {
					MeasurementUnit width = Width;
					if (!width.IsEmpty) {
						if (!Height.IsEmpty)
							SavedGeometryForScaling = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the location of the first point of this element.
		/// </summary>
		[Browsable(false), Recordable(false), Hookable(false), Description("The coordinates of the element's start point.")]
		public override Geometry2D.Point2D StartPoint { 
			get { 
				// Mirrors EndPoint: the getter applies the transforms and the setter inverts them
				// before storing.
				if (InternalGeometry is Geometry2D.IGeometry1DPrimitive)
					return GetTransformedPoint(((Geometry2D.IGeometry1DPrimitive) InternalGeometry).StartPoint);
				return base.StartPoint; 
			}
			set { 
				if (InternalGeometry is Geometry2D.IGeometry1DPrimitive) {
					bool changeEvent = StartPoint != value;
					if (changeEvent)
						RaiseSizePositionChangingEvent();

					((Geometry2D.IGeometry1DPrimitive) InternalGeometry).StartPoint = GetInvertedPoint(value);
					if (changeEvent)
						RaiseSizePositionChangedEvent();
				} else
					base.StartPoint = value; 
			}
		}

		/// <summary>
		/// Gets or sets the type of unit of measurement for measurements involving this element.
		/// </summary>
		public override MeasurementUnitType UnitType{
			get {
				// Reads the unit type from the geometry, except while disposing, when the base
				// value is used instead.
				if (Disposed || Disposing) 
					return base.UnitType;

				bool notUsed;
				return InternalGeometry.GetUnitType(out notUsed);
			}
			set {
				// Sets the unit on both the element and its geometry so the two stay consistent.
				RaisePropertyChangingEvent("UnitType");
				base.UnitType = value;
				InternalGeometry.SetUnitType(value);
				RaisePropertyChangedEvent("UnitType");
			}
		}
		
		/// <summary>
		/// When overriden in a derived class, gets or sets the geometry of the element.
		/// </summary>
		/// <remarks>Scaling the internal geometry updates the measurment unit of the 
		/// element after the scaling operation has been performed.</remarks>
		[Browsable(false), Recordable(false)]
		protected internal abstract Geometry2D.IGeometryPrimitive InternalGeometry { get;set; }
	}
	#endregion PrimitiveElement
}

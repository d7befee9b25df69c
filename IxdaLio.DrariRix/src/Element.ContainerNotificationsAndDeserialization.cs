/*
 * Part of Element that receives notifications from containers and from connection and plug points,
 * finds the nearest location on the element's geometry outline, copies cached rectangles between
 * elements, reads the element's serialized parts, and draws the element and its frame. Each
 * internal notifier validates its arguments or cache state and then calls a virtual On* hook, so
 * derived elements react without repeating the checks. Container chain, size and transform changes
 * drop cached geometry entries, but not while the top container is deserializing. Deserialization
 * reads the object info part field by field in version-gated order and re-subscribes all
 * sub-object events at the end, while the data part is read only on request and tracked by bit 2
 * of DeserializedParts.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Soap;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	public abstract partial class Element: BaseObject, System.ICloneable, ITraversableHierarchicalObject
	{
		#region Internal Methods

		/// <summary>
		/// Requires the connection point to be owned by this element and the plug point to be owned
		/// by some other element, throwing ArgumentNullException or ArgumentException otherwise,
		/// before calling OnConnectedToPlugPoint.
		/// </summary>
		internal void ConnectedToPlugPoint (ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			if(connectionPoint == null)
			{
				throw new ArgumentNullException("connectionPoint");
			}
			if(connectionPoint.Owner != this)
			{
				throw new ArgumentException("Specified connection point must be owned by this element", "connectionPoint");
			}
			if(plugPoint == null)
			{
				throw new ArgumentNullException("plugPoint");
			}
			if(plugPoint.Owner == this)
			{
				throw new ArgumentException("Specified plug point cannot be owned by this element", "plugPoint");
			}

			OnConnectedToPlugPoint(connectionPoint, plugPoint);
		}

		/// <summary>
		/// Applies the same four ownership and null checks as ConnectedToPlugPoint, then calls
		/// OnConnectingToPlugPoint.
		/// </summary>
		internal void ConnectingToPlugPoint (ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			if(connectionPoint == null)
			{
				throw new ArgumentNullException("connectionPoint");
			}
			if(connectionPoint.Owner != this)
			{
				throw new ArgumentException("Specified connection point must be owned by this element", "connectionPoint");
			}
			if(plugPoint == null)
			{
				throw new ArgumentNullException("plugPoint");
			}
			if(plugPoint.Owner == this)
			{
				throw new ArgumentException("Specified plug point cannot be owned by this element", "plugPoint");
			}

			OnConnectingToPlugPoint(connectionPoint, plugPoint);
		}

		/// <summary>
		/// Cached geometry is cleared only when neither this element nor its top container is
		/// deserializing and the element is FinalizedForContainer; the OnContainerChainChanged hook
		/// runs in every case.
		/// </summary>
		internal void ContainerChainChanged()
		{
			if((!Deserializing) && FinalizedForContainer)
			{
				IElementContainer topContainer = GetTopContainer();
				// A null top container means the element has no container chain, so the cache is
				// still cleared.
				if(topContainer == null || !topContainer.Object.Deserializing)
				{
					this.Cache.Remove("TransformMatrix", true);
					this.Cache.Remove("FrameRectangle", false);
					this.Cache.Remove("FrameRectangleBounds", true);
					this.Cache.Remove("Bounds", false);
					this.Cache.Remove("ElementGeometry", true);
					this.Cache.Remove("ElementPointsBounds", true);
					this.Cache.Remove("HitTestArea", true);
					this.Cache.Remove("RenderArea", true);
				}
			}

			OnContainerChainChanged();
		}

		/// <summary>
		/// This and the following forwarders pass layout and routing engine notifications straight
		/// to the matching virtual hooks, with no checks and no cache work.
		/// </summary>
		internal void ContainerLayoutDirectionChanged(IElementContainer container)
		{
			OnContainerLayoutDirectionChanged(container);
		}

		internal void ContainerLayoutDirectionChanging(IElementContainer container)
		{
			OnContainerLayoutDirectionChanging(container);
		}

		internal void ContainerLayoutEngineChanged (IElementContainer container)
		{
			OnContainerLayoutEngineChanged(container);
		}

		internal void ContainerLayoutEngineChanging (IElementContainer container)
		{
			OnContainerLayoutEngineChanging(container);
		}

		internal void ContainerLayoutEnginePropertyChanged (IElementContainer container,  System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnContainerLayoutEnginePropertyChanged(container, e);
		}

		internal void ContainerLayoutEnginePropertyChanging (IElementContainer container,  System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnContainerLayoutEnginePropertyChanging(container, e);
		}

		internal void ContainerRoutingEngineChanged (IElementContainer container)
		{
			OnContainerRoutingEngineChanged(container);
		}

		internal void ContainerRoutingEngineChanging (IElementContainer container)
		{
			OnContainerRoutingEngineChanging(container);
		}

		internal void ContainerRoutingEnginePropertyChanged (IElementContainer container,  System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnContainerRoutingEnginePropertyChanged(container, e);
		}

		internal void ContainerRoutingEnginePropertyChanging (IElementContainer container,  System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnContainerRoutingEnginePropertyChanging(container, e);
		}

		/// <summary>
		/// Drops the transform and hit-test caches before the hook runs, so the hook reads fresh
		/// values, unless the top container is deserializing.
		/// </summary>
		internal void ContainerSizePositionChanged(IElementContainer container)
		{
			IElementContainer topContainer = GetTopContainer();
			if(topContainer == null || !topContainer.Object.Deserializing)
			{
				this.Cache.Remove("TransformMatrix", true);
				this.Cache.Remove("HitTestArea", true);
			}
			OnContainerSizePositionChanged(container);
			if(!PreservePageDataOnContainerChange)
			{
				// Glued element points are told their positions changed only when page data is not
				// preserved and no undo or redo is in progress; a null Application counts as no
				// undo or redo.
				if(Application == null || !((Application.CurrentInteractiveOperation == InteractiveOperation.Undo) || (Application.CurrentInteractiveOperation == InteractiveOperation.Redo)))
				{
					NotifyGluedElementPointsPositionChanged(true);
				}
			}
		}

		internal void ContainerSizePositionChanging(IElementContainer container)
		{
			OnContainerSizePositionChanging(container);
		}

		/// <summary>
		/// Unlike ContainerSizePositionChanged, this checks only the given container's
		/// Deserializing flag, and it runs the hook before clearing the transform cache and raising
		/// the size and position changed event.
		/// </summary>
		internal void ContainerTransformQueueChanged(IElementContainer container)
		{
			OnContainerTransformQueueChanged(container);
			if(!container.Object.Deserializing)
			{
				this.Cache.Remove("TransformMatrix", true);
			}
			RaiseSizePositionChangedEvent();
		}

		/// <summary>
		/// Raises the changing event after the hook, mirroring ContainerTransformQueueChanged.
		/// </summary>
		internal void ContainerTransformQueueChanging(IElementContainer container)
		{
			OnContainerTransformQueueChanging(container);
			RaiseSizePositionChangingEvent();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Converts a point to the closest location on an outline of the geometry of this element.
		/// </summary>
		/// <param name="point">The Point2D structure to be converted to the closest location.</param>
		/// <param name="padWidth">A MeasurementUnit object indicating the width of the hit test outline pad area.</param>
		/// <returns>A boolean value indicating whether the point was converted to the closest outline location.</returns>
        public virtual bool ConvertToClosestLocationOnGeometryOutline(ref Point2D point, MeasurementUnit padWidth)
		{
			// A negative pad width is rejected; a zero pad still runs the search.
			if(padWidth < MeasurementUnit.Empty)
			{
				throw new System.ArgumentException("Specified padding value must not be negative", "padWidth");
			}
			IGeometryPrimitive[] elementGeometry = GetGeometry(false);
			// Both the point and each primitive are converted to page coordinates, so every
			// outline test compares values in the same space.
			Point2D invertedPoint = GetInvertedPoint(point);
            invertedPoint = CoordinateConverter.WorldToPage(this, invertedPoint);
			bool processed = true;
            // One pixel expressed in points is the floor for every pad width shrink below.
            MeasurementUnit onePixelShift = UnitPixel.FromPixel(1, MeasurementUnitType.Point);
			IGeometryPrimitive pagePrimitive;
			// First pass: for each primitive whose outline lies within twice the pad width of the
			// point, padWidth is halved while the point stays within the halved band; for example,
			// 8 px becomes 4 and then 2 if both bands still hit, and stops once the half would be
			// one pixel or less.
			foreach(IGeometryPrimitive primitive in elementGeometry)
			{
				// After a hit, later primitives are skipped only if the pad has already shrunk to
				// one pixel; otherwise they may shrink it further.
				if(!processed && (padWidth <= onePixelShift))
				{
					break;
				}
				pagePrimitive = CoordinateConverter.WorldToPage(this, primitive);
				if(pagePrimitive.ContainsOnOutline( invertedPoint, (2 * padWidth)))
				{
					while (true)
					{
						MeasurementUnit singlePadWidth = padWidth / 2;
						if((singlePadWidth <= onePixelShift) || (!pagePrimitive.ContainsOnOutline( invertedPoint, (2 * singlePadWidth))))
						{
							break;
						}
						padWidth = singlePadWidth;
					}
					processed = false;
				}
				// A page-space primitive is disposed only when the conversion produced a new
				// object, so the element's own geometry is never disposed.
				if(pagePrimitive is IDisposable && pagePrimitive != primitive)
				{
					(pagePrimitive as IDisposable).Dispose();
				}
			}
			// processed stays true when no primitive was near the point; the method then returns
			// false and leaves point unchanged.
			if(!processed)
			{
				// Best-first search: candidates are keyed by distance from the original point, so
				// the nearest candidate is always examined next, starting from the original point
				// with the pad width left by the first pass.
				SortedList inspectionList = new SortedList();
				inspectionList.Add( MeasurementUnit.Empty, new HitTestPoint(point, padWidth, HitTestDirection.All));
                // One page pixel converted to container units is the step between a candidate and
                // each of its neighbours.
                Size2D containerOnePixelSize = CoordinateConverter.PageToContainer(this, new Size2D(onePixelShift, onePixelShift));
				while (inspectionList.Count > 0)
				{
					// Index 0 of the SortedList holds the smallest key, that is, the candidate
					// nearest the original point.
					HitTestPoint hitTestPoint = (HitTestPoint)inspectionList.GetByIndex(0);
					inspectionList.RemoveAt(0);
					Point2D possiblePoint = hitTestPoint.Location;
					MeasurementUnit currentPadWidth = hitTestPoint.PadWidth;
					bool all = true;
					invertedPoint = GetInvertedPoint(possiblePoint);
					invertedPoint = CoordinateConverter.WorldToPage(this, invertedPoint);
					foreach(IGeometryPrimitive primitive in elementGeometry)
					{
						pagePrimitive = CoordinateConverter.WorldToPage(this, primitive);
						// An exact outline hit ends the search: the candidate is written back
						// through the ref parameter and true is returned.
						if(pagePrimitive.ContainsOnOutline( invertedPoint))
						{
							if(pagePrimitive is IDisposable && pagePrimitive != primitive)
							{
								(pagePrimitive as IDisposable).Dispose();
							}
							point = possiblePoint;
							return true;
						}
						else if(all && currentPadWidth > onePixelShift && pagePrimitive.ContainsOnOutline( invertedPoint,(2 * currentPadWidth)))
						{
							all = false;
						}
						if(pagePrimitive is IDisposable && pagePrimitive != primitive)
						{
							(pagePrimitive as IDisposable).Dispose();
						}
					}
					// A candidate whose pad has shrunk to one pixel without an exact hit ends the
					// whole search with false, even if other candidates are still queued.
					if(currentPadWidth <= onePixelShift)
					{
						return false;
					}
					// Each neighbour gets a pad one pixel smaller, so the search depth is bounded;
					// a start pad of 5 px allows neighbours at 4, 3, 2 and then 1 px, where the
					// search stops.
					if(!all)
					{
						MeasurementUnit nextPadWidth = currentPadWidth - onePixelShift;
						HitTestDirection nextAnalyzedLocations = hitTestPoint.NextAnalyzedLocations;
						// Each candidate carries the directions it may still expand in. Straight
						// neighbours continue only in their own direction, while diagonal
						// neighbours continue along the diagonal and its two axis parts, so the
						// search fans outward without revisiting points behind it. The Right flag
						// shifts X by plus one container pixel.
						if((nextAnalyzedLocations & HitTestDirection.Right) == HitTestDirection.Right)
						{
							Point2D leftPoint = possiblePoint;
							leftPoint.Offset(new Point2D((MeasurementUnit)containerOnePixelSize.Width, (MeasurementUnit)MeasurementUnit.Empty));
							MeasurementUnit length = new Line(point, leftPoint).Length;
							double len = length.Inch;
							// SortedList rejects duplicate keys, so a tied distance is raised by a
							// thousandth of a pixel, in inches, until it is free; earlier
							// candidates then win ties.
							while(inspectionList.ContainsKey(len))
							{
								len += (onePixelShift/1000).Inch;
							}
							inspectionList.Add(len, new HitTestPoint(leftPoint, nextPadWidth, HitTestDirection.Right));
						}
						if((nextAnalyzedLocations & HitTestDirection.Left) == HitTestDirection.Left)
						{
							Point2D rightPoint = possiblePoint;
							rightPoint.Offset(new Point2D((MeasurementUnit)(-containerOnePixelSize.Width), (MeasurementUnit)MeasurementUnit.Empty));
							MeasurementUnit length = new Line(point, rightPoint).Length;
							double len = length.Inch;
							while(inspectionList.ContainsKey(len))
							{
								len += (onePixelShift/1000).Inch;
							}
							inspectionList.Add(len, new HitTestPoint(rightPoint, nextPadWidth, HitTestDirection.Left));
						}
						if((nextAnalyzedLocations & HitTestDirection.Bottom) == HitTestDirection.Bottom)
						{
							Point2D upPoint = possiblePoint;
							upPoint.Offset(new Point2D((MeasurementUnit)MeasurementUnit.Empty, (MeasurementUnit)containerOnePixelSize.Height));
							MeasurementUnit length = new Line(point, upPoint).Length;
							double len = length.Inch;
							while(inspectionList.ContainsKey(len))
							{
								len += (onePixelShift/1000).Inch;
							}
							inspectionList.Add(len, new HitTestPoint(upPoint, nextPadWidth, HitTestDirection.Bottom));
						}
						if((nextAnalyzedLocations & HitTestDirection.Top) == HitTestDirection.Top)
						{
							Point2D downPoint = possiblePoint;
							downPoint.Offset(new Point2D((MeasurementUnit)MeasurementUnit.Empty, (MeasurementUnit)(-containerOnePixelSize.Height)));
							MeasurementUnit length = new Line(point, downPoint).Length;
							double len = length.Inch;
							while(inspectionList.ContainsKey(len))
							{
								len += (onePixelShift/1000).Inch;
							}
							inspectionList.Add(len, new HitTestPoint(downPoint, nextPadWidth, HitTestDirection.Top));
						}
						if((nextAnalyzedLocations & HitTestDirection.BottomRight) == HitTestDirection.BottomRight)
						{
							Point2D upperLeftPoint = possiblePoint;
							upperLeftPoint.Offset(new Point2D((MeasurementUnit)containerOnePixelSize.Width, (MeasurementUnit)containerOnePixelSize.Height));
							MeasurementUnit length = new Line(point, upperLeftPoint).Length;
							double len = length.Inch;
							while(inspectionList.ContainsKey(len))
							{
								len += (onePixelShift/1000).Inch;
							}
							// A bottom-right neighbour may next expand Bottom, Right or
							// BottomRight; the other diagonals below follow the same pattern.
							inspectionList.Add(len, new HitTestPoint(upperLeftPoint, nextPadWidth, HitTestDirection.Bottom | HitTestDirection.BottomRight | HitTestDirection.Right));
						}
						if((nextAnalyzedLocations & HitTestDirection.TopLeft) == HitTestDirection.TopLeft)
						{
							Point2D lowerRightPoint = possiblePoint;
							lowerRightPoint.Offset(new Point2D((MeasurementUnit)(-containerOnePixelSize.Width), (MeasurementUnit)(-containerOnePixelSize.Height)));
							MeasurementUnit length = new Line(point, lowerRightPoint).Length;
							double len = length.Inch;
							while(inspectionList.ContainsKey(len))
							{
								len += (onePixelShift/1000).Inch;
							}
							inspectionList.Add(len, new HitTestPoint(lowerRightPoint, nextPadWidth, HitTestDirection.Left | HitTestDirection.Top | HitTestDirection.TopLeft));
						}
						if((nextAnalyzedLocations & HitTestDirection.BottomLeft) == HitTestDirection.BottomLeft)
						{
							Point2D upperRightPoint = possiblePoint;
							upperRightPoint.Offset(new Point2D((MeasurementUnit)(-containerOnePixelSize.Width), containerOnePixelSize.Height));
							MeasurementUnit length = new Line(point, upperRightPoint).Length;
							double len = length.Inch;
							while(inspectionList.ContainsKey(len))
							{
								len += (onePixelShift/1000).Inch;
							}
							inspectionList.Add(len, new HitTestPoint(upperRightPoint, nextPadWidth, HitTestDirection.Bottom | HitTestDirection.BottomLeft | HitTestDirection.Left));
						}
						if((nextAnalyzedLocations & HitTestDirection.TopRight) == HitTestDirection.TopRight)
						{
							Point2D lowerLeftPoint = possiblePoint;
							lowerLeftPoint.Offset(new Point2D(containerOnePixelSize.Width, (MeasurementUnit)(-containerOnePixelSize.Height)));
							MeasurementUnit length = new Line(point, lowerLeftPoint).Length;
							double len = length.Inch;
							while(inspectionList.ContainsKey(len))
							{
								len += (onePixelShift/1000).Inch;
							}
							inspectionList.Add(len, new HitTestPoint(lowerLeftPoint, nextPadWidth, HitTestDirection.Right | HitTestDirection.Top | HitTestDirection.TopRight));
						}
					}
				}
			}
			return false;
		}

		#endregion

		#region Protected Methods
		/// <summary>
		/// Copies only the rectangle-valued cache entries, namely the frame rectangle, the bounds
		/// and keys starting with FrameRectangleBounds, ElementPointsBounds or RenderArea, and
		/// keeps each entry's serializable flag. Transform and geometry entries are not copied.
		/// Prefix matching also carries suffixed variants of those keys.
		/// </summary>
		protected void CopyCachedGeometry(Element elementTo)
		{
			if(elementTo == null)
			{
				throw new ArgumentNullException("elementTo");
			}
			foreach(string key in Cache.GetAllEntries())
			{
				if(key == "FrameRectangle")
				{
					Rectangle2D frameRectangle = (Rectangle2D)Cache[key];
					elementTo.Cache.Add(key, frameRectangle, Cache.IsSerializable(key));
				}
				else if(key == "Bounds")
				{
					Rectangle2D bounds = (Rectangle2D)Cache[key];
					elementTo.Cache.Add(key, bounds, Cache.IsSerializable(key));
				}
				else if(key.StartsWith("FrameRectangleBounds"))
				{
					Rectangle2D frameRectangleBounds = (Rectangle2D)Cache[key];
					elementTo.Cache.Add(key, frameRectangleBounds, Cache.IsSerializable(key));
				}
				else if(key.StartsWith("ElementPointsBounds"))
				{
					Rectangle2D pointsBounds = (Rectangle2D)Cache[key];
					elementTo.Cache.Add(key, pointsBounds, Cache.IsSerializable(key));
				}
				else if(key.StartsWith("RenderArea"))
				{
					Rectangle2D renderArea = (Rectangle2D)Cache[key];
					elementTo.Cache.Add(key, renderArea, Cache.IsSerializable(key));
				}
			}
		}

        /// <summary>
        /// The order matters: internals are cloned first, then the target cache is cleared of
        /// whatever cloning put there, and only then are the cached rectangles copied. Clearing
        /// after the copy would lose them.
        /// </summary>
        protected internal static void CopyInternalData(Element elementFrom, Element elementTo)
		{
			if(elementFrom == null)
			{
				throw new ArgumentNullException("elementFrom");
			}
			if(elementTo == null)
			{
				throw new ArgumentNullException("elementTo");
			}
            elementFrom.CloneInternals(elementTo, false);
			elementTo.ClearCache();
			elementFrom.CopyCachedGeometry(elementTo);

		}

		/// <summary>
		/// Expresses the point's offset from the frame centre as a fraction of the frame size; for
		/// example, with a 100 mm wide frame centred at 50 mm, a point at 75 mm gives dx 25 mm and
		/// a factor of 0.25, which is wrapped as UnitPercentage and multiplied by 100.
		/// </summary>
		protected virtual ConnectionPoint CreateDynamicConnectionPoint(Point2D point)
		{
			Point2D invertedPoint = GetInvertedPoint(point);
			Rectangle2D frameRectangle = FrameRectangle;
			Point2D frameCenter = frameRectangle.Center;
			MeasurementUnit dxMU = invertedPoint.X - frameCenter.X;
			MeasurementUnit dyMU = invertedPoint.Y - frameCenter.Y;
			double dxFactor = ((double)dxMU.Millimeter)/frameRectangle.Width.Millimeter;
			double dyFactor = ((double)dyMU.Millimeter)/frameRectangle.Height.Millimeter;
            IxdaLio.DrariRix.Measurement.MeasurementUnitExtended offsetWidth = new MeasurementUnitExtended(new UnitPercentage(dxFactor) * 100);
            IxdaLio.DrariRix.Measurement.MeasurementUnitExtended offsetHeight = new MeasurementUnitExtended(new UnitPercentage(dyFactor) * 100);
			Point2DExtended offsetFromCenter = new Point2DExtended(offsetWidth, offsetHeight);
			// The new point is anchored at MiddleCenter, so the percentage offsets are measured
			// from the frame centre.
			return new DynamicConnectionPoint(ConnectionPointType.InputOutput, ElementPointPositionType.MiddleCenter, offsetFromCenter, true);
		}

		/// <summary>
		/// Bit 2 of parts selects the data part; it is read only when requested and not already
		/// read, so repeated calls do not reread it.
		/// </summary>
		[Description("Deserializes the requested parts.")]
		public override void Deserialize(StructuredDeserializationArchive archive, int parts)
		{
			base.Deserialize(archive, parts);

			DocumentFile dataFile = null;
			try
			{
				if((parts & 2) == 2 && (DeserializedParts & 2) != 2)
				{
					// The data part is the file named Data beside the object info file, and it is
					// read with the same context as the object info.
					dataFile = archive.Context.ObjectInfoFile.Parent.OpenFile("Data");
					StructuredDeserializationArchive dataArchive = new StructuredDeserializationArchive(dataFile.Stream, archive.Context);
					DeserializeData(dataArchive);
					// Marking the part deserialized and clearing its dirty bit keeps freshly
					// loaded data from counting as a modification.
					DeserializedParts |= 2;
					DirtyParts &= ~2;
				}
			}
			finally
			{
				// The finally block closes the data file even when DeserializeData throws.
				if(dataFile != null)
				{
					dataFile.Close();
				}
			}
		}

		/// <summary>
		/// Empty by default; derived elements override it to read their own data part.
		/// </summary>
		[Description("Deserializes the data part for the element.")]
		protected virtual void DeserializeData(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// Fields must be read in exactly the order and under the same version tests used when they
		/// were written, or every later read is misaligned.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			int version = archive.ReadVersion(1, 0, 0, 9);
			container = archive.ReadObject() as IElementContainer;
			if(version >= DottedVersion.BuildVersion(1, 0, 0, 7))
			{
				if(archive.ReadBoolean())
				{
					string shareId;
					if(version >= DottedVersion.BuildVersion(1, 0, 0, 8))
					{
						shareId = archive.ReadHashedString();
					}
					else
					{
						shareId = archive.ReadString();
					}
					style = (archive.ReadObject() as Style).CreateShare(shareId);
				}
				else
				{
					style = archive.ReadObject() as Style;
				}
			}
			else
			{
				style = archive.ReadObject() as Style;
			}
			ownsStyle = true;
			if(version >= DottedVersion.BuildVersion(1, 0, 0, 4))
			{
				ownsStyle = archive.ReadBoolean();
				if(version == DottedVersion.BuildVersion(1, 0, 0, 4))
				{
					ownsStyle = true;
				}
			}
			if(version < DottedVersion.BuildVersion(1, 0, 0, 9))
			{
				behaviorNeedsSerialization = true;
				behavior = archive.ReadObject() as ElementBehavior;
			}
			else
			{
				behaviorNeedsSerialization = archive.ReadBoolean();
				if(behaviorNeedsSerialization)
				{
					behavior = archive.ReadObject() as ElementBehavior;
				}
				else
				{
					behavior = BuildBehavior();
				}
			}
			text = archive.ReadString();
			tooltip = archive.ReadString();
			if(version < DottedVersion.BuildVersion(1, 0, 0, 9))
			{
				angle = DomSerializationHelper.ReadAngle(archive);
			}
			else
			{
				bool angleNull = archive.ReadBoolean();
				if(!angleNull)
				{
					angle = DomSerializationHelper.ReadAngle(archive);
				}
			}
			if(version < DottedVersion.BuildVersion(1, 0, 0, 9))
			{
				transformQueue = archive.ReadObject() as TransformOperationQueue;
			}
			else
			{
				bool tqNull = archive.ReadBoolean();
				if(!tqNull)
				{
					transformQueue = archive.ReadObject() as TransformOperationQueue;
				}
			}
			if(version < DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				archive.ReadObject();
			}
			if(version < DottedVersion.BuildVersion(1, 0, 0, 9))
			{
				layers = archive.ReadObject() as ElementLayerCollection;
			}
			else
			{
				bool layersNull = archive.ReadBoolean();
				if(!layersNull)
				{
					layers = archive.ReadObject() as ElementLayerCollection;
				}
			}
			masterLayer = archive.ReadObject() as Layer;
			visible = (bool)archive.ReadBoolean();
			if(version < DottedVersion.BuildVersion(1, 0, 0, 2))
			{
				bool locationRelativeMasterLayer = archive.ReadBoolean();
				bool sizeRelativeMasterLayer = archive.ReadBoolean();
			}
			// Pin point, connection points and plug points are each stored behind a flag that is
			// kept in the matching NeedsSerialization field.
			pinPointNeedsSerialization = archive.ReadBoolean();
			if(pinPointNeedsSerialization)
			{
				pinPoint = archive.ReadObject() as ElementPinPoint;
			}
			connectionPointsNeedSerialization = archive.ReadBoolean();
			if(connectionPointsNeedSerialization)
			{
				connectionPoints = archive.ReadObject() as ConnectionPointCollection;
			}
			plugPointsNeedSerialization = archive.ReadBoolean();
			if(plugPointsNeedSerialization)
			{
				plugPoints = archive.ReadObject() as PlugPointCollection;
			}
			widthUnitType = archive.ReadInt32();
			heightUnitType = archive.ReadInt32();
			locationXUnitType = archive.ReadInt32();
			locationYUnitType = archive.ReadInt32();
			if(version < DottedVersion.BuildVersion(1, 0, 0, 3))
			{
				usingTemporaryStyle = false;
			}
			else
			{
				usingTemporaryStyle = archive.ReadBoolean();
			}
			if(version >= DottedVersion.BuildVersion(1, 0, 0, 5))
			{
				opacity = archive.ReadSingle();
			}
			if(version <= DottedVersion.BuildVersion(1, 0, 0, 5))
			{
				this.Cache.Remove("Bounds", false);
				this.Cache.Remove("RenderArea", true);
			}
			if(version < DottedVersion.BuildVersion(1, 0, 0, 9))
			{
				if(this.Cache.Contains("HasVisibleElementPoints"))
				{
                    bool hasVisibleElementPoints = (bool)this.Cache["HasVisibleElementPoints"];
					this.Cache.Remove("HasVisibleElementPoints");
					string newCacheKey = "HasVisibleElementPoints_" + (typeof(IxdaLio.DrariRix.ElementPoint)).Name + "_Normal";
					this.Cache.Add(newCacheKey, hasVisibleElementPoints, true);
				}
			}
			// Event hooks are attached only after every sub-object has been assigned, including
			// sub-objects this method does not read.
			HookStyleEvents();
			HookBehaviorEvents();
			HookTransformQueueEvents();
			HookPinPointEvents();
			HookConnectionPointsEvents();
			HookResizeHandlesEvents();
			HookRotationPointsEvents();
			HookControlPointsEvents();
			HookPlugPointsEvents();
			HookLayersEvents();
		}

		/// <summary>
		/// Applies the same ownership and null checks as ConnectedToPlugPoint, then calls
		/// OnDisconnectedFromPlugPoint.
		/// </summary>
		internal void DisconnectedFromPlugPoint (ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			if(connectionPoint == null)
			{
				throw new ArgumentNullException("connectionPoint");
			}
			if(connectionPoint.Owner != this)
			{
				throw new ArgumentException("Specified connection point must be owned by this element", "connectionPoint");
			}
			if(plugPoint == null)
			{
				throw new ArgumentNullException("plugPoint");
			}
			if(plugPoint.Owner == this)
			{
				throw new ArgumentException("Specified plug point cannot be owned by this element", "plugPoint");
			}

			OnDisconnectedFromPlugPoint(connectionPoint, plugPoint);
		}

		/// <summary>
		/// Applies the same ownership and null checks, then calls OnDisconnectingFromPlugPoint.
		/// </summary>
		internal void DisconnectingFromPlugPoint (ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			if(connectionPoint == null)
			{
				throw new ArgumentNullException("connectionPoint");
			}
			if(connectionPoint.Owner != this)
			{
				throw new ArgumentException("Specified connection point must be owned by this element", "connectionPoint");
			}
			if(plugPoint == null)
			{
				throw new ArgumentNullException("plugPoint");
			}
			if(plugPoint.Owner == this)
			{
				throw new ArgumentException("Specified plug point cannot be owned by this element", "plugPoint");
			}

			OnDisconnectingFromPlugPoint(connectionPoint, plugPoint);
		}

		/// <summary>
		/// The shape and text are skipped when the engine renders only selection attributes, while
		/// the drawing and draw-complete events are raised in every case.
		/// </summary>
		protected virtual void Draw(IRenderEngine engine)
		{
			RaiseDrawingEvent(engine);

			if(!engine.RenderSelectionAttributes)
			{
				DrawShape(engine);
				DrawText(engine);
			}

			// Element points are drawn only when the application shows element attributes and the
			// device name is not Overview, Printer or Image, compared case-insensitively, so those
			// outputs never show them.
			if(Application != null && Application.ShowElementAttributes != ShowElementAttributes.None && (string.Compare(engine.DeviceName, "Overview", true) != 0) && (string.Compare(engine.DeviceName, "Printer", true) != 0) && (string.Compare(engine.DeviceName, "Image", true) != 0))
			{
				DrawPoints(engine);
			}

			RaiseDrawCompleteEvent(engine);
		}

		/// <summary>
		/// Draws nothing during a shadow pass.
		/// </summary>
		protected virtual void DrawFrame(IRenderEngine engine)
		{
			IRenderGraphics g = engine.Graphics;
			if(!g.RenderShadow)
			{
				g.OutlineProperties = FrameOutlineProperties;
				// Only the element last in the page's selection list gets the last-selected frame
				// colour; every other element, selected or not, uses the normal colour.
				if(Selected && (Page.SelectedElements.IndexOf(this) == (Page.SelectedElements.Count-1)))
				{
                    g.OutlineProperties.Color = FrameLastSelectedColor;
				}
				else
				{
					g.OutlineProperties.Color = FrameNormalColor;
				}
                Rectangle2D frameRectangle = FrameRectangle;
				ZoomLevel zoom = (ZoomLevel)(double)g.ZoomLevel;
				// Above 100 percent zoom, the outline weight is passed through ZoomedToOriginal
				// before the frame rectangle is drawn.
				if(zoom.Value > 100)
				{
					g.OutlineProperties.Weight = new LineWeight(zoom.ZoomedToOriginal(g.OutlineProperties.Weight.Weight));
				}
				Rendering.DrawRectangle(engine, frameRectangle);
			}
		}
		#endregion
	}
}

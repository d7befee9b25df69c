/*
 * Part of the Page class that covers rectangle-based selection, saving the page, detaching event
 * handlers from sub-objects, growing or shrinking the page bounding rectangle, scaling world
 * values to page values, and several page properties. Serialize writes the "Collections" part only
 * when it is dirty, while SerializeObjectInfo writes a fixed sequence of values in which optional
 * parts carry a presence flag. The Unhook methods are the counterpart to the Hook methods called
 * by setters that swap a sub-object, such as Background and Border. The two Cartesian transform
 * queues are built lazily, kept in Cache, and dropped when CoordinateSystem changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Registrar;
using IxdaLio.Serialization;
using Microsoft.Win32;

namespace IxdaLio.DrariRix
{
	public partial class Page : BaseObject, IElementContainer, ITraversableHierarchicalObject
	{
		
		/// <summary>
		/// Selects every element whose scaled bounds lie wholly inside bounds, skipping elements
		/// that are already selected or whose CanSelect returns false. When only visible elements
		/// are wanted and a hit-testing grid exists, the grid's candidate list replaces the full
		/// Elements list. homeMadeOnlyVisible is then cleared, so the per-element Visible check is
		/// not repeated.
		/// </summary>
		public void SelectElementsByBounds(Rectangle2D bounds, bool onlyVisible)
		{
			SimpleElementCollection localSelectedElements = new SimpleElementCollection();
			IList elements = this.Elements;
		
			bool homeMadeOnlyVisible = onlyVisible;
		
			if (onlyVisible && HitTestingGrid != null)
			{
				elements = HitTestingGrid.GetElementsForHitTesting(bounds);
				homeMadeOnlyVisible = false;
			}
		
			// Walks from the last element to the first, so with single selection the match nearest
			// the end of the list is the one picked.
			for (int i = elements.Count - 1; i >= 0; i--)
			{
				Element element = (Element) elements[i];
			
				if ((!homeMadeOnlyVisible || element.Visible) && !element.Selected && element.CanSelect())
				{
					// Element bounds are scaled by the page scale before the containment test, so
					// bounds is expected in page units, not world units.
					Rectangle2D rect = WorldToPage(element.Bounds);
					
					if (bounds.Contains(rect))
					{
						localSelectedElements.Add(element);
							
						// With multiple selection off, the loop stops after the first match, so at
						// most one element is added.
						if (!AllowMultipleElementSelections)
							break;
					}
				}
			}
		
			if (localSelectedElements.Count > 0)
			{
				// Change notifications are deferred only for batches of two or more. The finally
				// block always resumes them, even if AddRange throws.
				bool delay = localSelectedElements.Count > 1;
			
				if (delay)
					SelectedElements.DelayCollectionChangedEvent(true, true);
				
				try
				{
					SelectedElements.AddRange(localSelectedElements);
				}
				finally
				{
					if (delay)
						SelectedElements.DelayCollectionChangedEvent(false, true);
				}
			}
		}

		/// <summary>
		/// Writes the base parts, then rewrites the "Collections" part only when bit 2 of
		/// DirtyParts is set or storage forces serialization. For example, DirtyParts = 3 gives 3
		/// &amp; 2 = 2, so the part is written and DirtyParts becomes 3 &amp; ~2 = 1.
		/// </summary>
		[Description("Serializes the object's dirty parts using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize(archive);

			DocumentFile file = null;

			try
			{
				if ((DirtyParts & 2) == 2 ||
					archive.Context.SerializationStorage.ForceSerialization)
				{
					DocumentFolder parent = archive.Context.ObjectInfoFile.Parent;
				
					// Any existing "Collections" file is removed first, so the part is always
					// recreated rather than appended to.
					if (archive.Context.ObjectInfoFile.Parent.ContainsFile("Collections"))
						archive.Context.ObjectInfoFile.Parent.RemoveFile("Collections");
				
					file = parent.CreateFile("Collections");
					parent.Flush();
				
					// The nested archive writes into the new file's stream but shares the outer
					// context.
					StructuredSerializationArchive collectionsArchive = new StructuredSerializationArchive(file.Stream, archive.Context);
					SerializeCollections(collectionsArchive);

					// The dirty bit is cleared only after SerializeCollections returns; if it
					// throws, the bit stays set and the next save retries.
					DirtyParts &= ~2;
				}
			}
			finally
			{
				// The file is closed on both success and failure. It stays null when the part was
				// not dirty, so nothing is closed then.
				if (file != null)
					file.Close();
			}
		}

		[Description("Serializes the collections part for the page.")]
		protected virtual void SerializeCollections(StructuredSerializationArchive archive)
		{
			// Writes the version header, then five backing fields in a fixed order that a reader
			// must follow. Fields are used rather than lazy getters, so no collection is created
			// here.
			archive.WriteVersion(1, 0, 0, 2);
		
			archive.WriteObject(routingEngine);
			archive.WriteObject(elements);
			archive.WriteObject(layers);
			archive.WriteObject(activeLayers);
			archive.WriteObject(layoutEngine);
		}

		[Description("Serializes the object info part for the page.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			// After the version header, each optional part is written as a bool telling whether
			// its name is in needsSerialization, followed by the object only when that bool is
			// true. Values without a flag are always written, and enums are stored as their int
			// values.
			archive.WriteVersion(1, 0, 0, 9);
			archive.WriteObject(document);
			archive.Write((int) coordinateSystem);

			// Contains tests only whether the key is present, so a key set by a setter, even to
			// any value, causes the part to be written.
			bool hasPageSize = this.needsSerialization.Contains("PageSize");
			archive.Write(hasPageSize);

			if (hasPageSize)
				archive.WriteObject(pageSize);

			archive.WriteObject(pageView);
			archive.Write((int) pageUnitType);

			bool hasBackground = this.needsSerialization.Contains("Background");
			archive.Write(hasBackground);

			if (hasBackground)
				archive.WriteObject(background);

			bool hasBorder = this.needsSerialization.Contains("Border");
			archive.Write(hasBorder);

			if (hasBorder)
				archive.WriteObject(border);

			// The shadow offset is always written, through the helper rather than WriteObject.
			DomSerializationHelper.WriteSize2D(archive, shadowOffset);

			bool hasHorzRuler = this.needsSerialization.Contains("HorizontalRuler");
			archive.Write(hasHorzRuler);

			if (hasHorzRuler)
				archive.WriteObject(horzRuler);

			bool hasVertRuler = this.needsSerialization.Contains("VerticalRuler");
			archive.Write(hasVertRuler);

			if (hasVertRuler)
				archive.WriteObject(vertRuler);

			bool hasHorzGrid = this.needsSerialization.Contains("HorizontalGrid");
			archive.Write(hasHorzGrid);

			if (hasHorzGrid)
				archive.WriteObject(horzGrid);

			bool hasVertGrid = this.needsSerialization.Contains("VerticalGrid");
			archive.Write(hasVertGrid);

			if (hasVertGrid)
				archive.WriteObject(vertGrid);

			archive.Write((int) snapTo);

			bool hasHorzGuides = this.needsSerialization.Contains("HorizontalGuides");
			archive.Write(hasHorzGuides);

			if (hasHorzGuides)
				archive.WriteObject(horzGuides);

			bool hasVertGuides = this.needsSerialization.Contains("VerticalGuides");
			archive.Write(hasVertGuides);

			if (hasVertGuides)
				archive.WriteObject(vertGuides);

			bool hasGuideOutlineProperties = this.needsSerialization.Contains("GuideOutlineProperties");
			archive.Write(hasGuideOutlineProperties);

			if (hasGuideOutlineProperties)
				archive.WriteObject(guideOutlineProperties);

			bool hasSnappingStrength = this.needsSerialization.Contains("SnappingStrength");
			archive.Write(hasSnappingStrength);

			if (hasSnappingStrength)
				archive.WriteObject(snappingStrength);

			bool hasSnappingPoints = this.needsSerialization.Contains("SnappingPoints");
			archive.Write(hasSnappingPoints);

			if (hasSnappingPoints)
				archive.WriteObject(snappingPoints);

			archive.Write((int) layoutDirection);

			bool hasSpacing = this.needsSerialization.Contains("Spacing");
			archive.Write(hasSpacing);

			if (hasSpacing)
				archive.WriteObject(spacing);

			// The selection flag is the last value, so any new field appended later must be read
			// after it.
			archive.Write(allowMultipleElementSelections);
		}

		/// <summary>
		/// Each Unhook method detaches both the Changing and the Changed handler from the current
		/// sub-object, if there is one. Setters call it before replacing the field so the old
		/// object no longer notifies this page.
		/// </summary>
		protected void UnhookActiveLayersEvents()
		{
			if (activeLayers != null)
			{
				activeLayers.CollectionChanging -= new CollectionChangeEventHandler(OnActiveLayersCollectionChanging);
				activeLayers.CollectionChanged -= new CollectionChangeEventHandler(OnActiveLayersCollectionChanged);
			}
		}

		protected void UnhookBackgroundEvents()
		{
			if (background != null)
			{
				background.PropertyChanging -= new PropertyChangedEventHandler(OnBackgroundPropertyChanging);
				background.PropertyChanged -= new PropertyChangedEventHandler(OnBackgroundPropertyChanged);
			}
		}

		protected void UnhookBorderEvents()
		{
			if (border != null)
			{
				border.PropertyChanging -= new PropertyChangedEventHandler(OnBorderPropertyChanging);
				border.PropertyChanged -= new PropertyChangedEventHandler(OnBorderPropertyChanged);
			}
		}

		protected void UnhookElementsEvents()
		{
			if (elements != null)
			{
				elements.CollectionChanging -= new CollectionChangeEventHandler(OnElementsCollectionChanging);
				elements.CollectionChanged -= new CollectionChangeEventHandler(OnElementsCollectionChanged);
			}
		}

		protected void UnhookGuideOutlinePropertiesEvents()
		{
			if (guideOutlineProperties != null)
			{
				guideOutlineProperties.ValueChanging -= new StylePropertyValueChangedEventHandler(OnGuideOutlinePropertiesChanging);
				guideOutlineProperties.ValueChanged -= new StylePropertyValueChangedEventHandler(OnGuideOutlinePropertiesChanged);
			}
		}

		protected void UnhookHorizontalGridEvents()
		{
			if (horzGrid != null)
			{
				horzGrid.PropertyChanging -= new PropertyChangedEventHandler(OnHorizontalGridPropertyChanging);
				horzGrid.PropertyChanged -= new PropertyChangedEventHandler(OnHorizontalGridPropertyChanged);
			}
		}

		protected void UnhookHorizontalGuidesEvents()
		{
			if (horzGuides != null)
			{
				horzGuides.CollectionChanging -= new CollectionChangeEventHandler(OnHorizontalGuidesCollectionChanging);
				horzGuides.CollectionChanged -= new CollectionChangeEventHandler(OnHorizontalGuidesCollectionChanged);
			}
		}

		protected void UnhookHorizontalRulerEvents()
		{
			if (horzRuler != null)
			{
				horzRuler.PropertyChanging -= new PropertyChangedEventHandler(OnHorizontalRulerPropertyChanging);
				horzRuler.PropertyChanged -= new PropertyChangedEventHandler(OnHorizontalRulerPropertyChanged);
			}
		}

		protected void UnhookLayersEvents()
		{
			if (layers != null)
			{
				layers.CollectionChanging -= new CollectionChangeEventHandler(OnLayersCollectionChanging);
				layers.CollectionChanged -= new CollectionChangeEventHandler(OnLayersCollectionChanged);
			}
		}

		protected void UnhookLayoutEngineEvents()
		{
			// The `is` test fails for null and for engines not derived from LayoutEngineBase; only
			// that base type exposes the property events removed here.
			if (layoutEngine is LayoutEngineBase)
			{
				(layoutEngine as LayoutEngineBase).PropertyChanging -= new PropertyChangedEventHandler(OnLayoutEnginePropertyChanging);
				(layoutEngine as LayoutEngineBase).PropertyChanged -= new PropertyChangedEventHandler(OnLayoutEnginePropertyChanged);
			}
		}

		protected void UnhookPageSizeEvents()
		{
			if (pageSize != null)
			{
				pageSize.PropertyChanging -= new PropertyChangedEventHandler(OnPageSizePropertyChanging);
				pageSize.PropertyChanged -= new PropertyChangedEventHandler(OnPageSizePropertyChanged);
			}
		}

		protected void UnhookPageViewEvents()
		{
			if (pageView != null)
			{
				pageView.PropertyChanging -= new PropertyChangedEventHandler(OnPageViewPropertyChanging);
				pageView.PropertyChanged -= new PropertyChangedEventHandler(OnPageViewPropertyChanged);
			}
		}

		protected void UnhookRoutingEngineEvents()
		{
			// As with the layout engine, only RoutingEngineBase instances are unhooked; null or
			// other engine types are left untouched.
			if (routingEngine is RoutingEngineBase)
			{
				(routingEngine as RoutingEngineBase).PropertyChanging -= new PropertyChangedEventHandler(OnRoutingEnginePropertyChanging);
				(routingEngine as RoutingEngineBase).PropertyChanged -= new PropertyChangedEventHandler(OnRoutingEnginePropertyChanged);
			}
		}

		protected void UnhookSelectedElementsEvents()
		{
			if (selectedElements != null)
			{
				selectedElements.CollectionChanging -= new CollectionChangeEventHandler(OnSelectedElementsCollectionChanging);
				selectedElements.CollectionChanged -= new CollectionChangeEventHandler(OnSelectedElementsCollectionChanged);
			}
		}

		/// <summary>
		/// One call detaches handlers from two collections, snapping points and snapping strength,
		/// and checks each for null separately.
		/// </summary>
		protected void UnhookSnappingEvents()
		{
			if (snappingPoints != null)
			{
				snappingPoints.CollectionChanging -= new CollectionChangeEventHandler(OnSnappingPointsCollectionChanging);
				snappingPoints.CollectionChanged -= new CollectionChangeEventHandler(OnSnappingPointsCollectionChanged);
			}

			if (snappingStrength != null)
			{
				snappingStrength.CollectionChanging -= new CollectionChangeEventHandler(OnSnappingStrengthCollectionChanging);
				snappingStrength.CollectionChanged -= new CollectionChangeEventHandler(OnSnappingStrengthCollectionChanged);
			}
		}

		protected void UnhookSpacingEvents()
		{
			if (spacing != null)
			{
				spacing.PropertyChanging -= new PropertyChangedEventHandler(OnSpacingPropertyChanging);
				spacing.PropertyChanged -= new PropertyChangedEventHandler(OnSpacingPropertyChanged);
			}
		}

		protected void UnhookVerticalGridEvents()
		{
			if (vertGrid != null)
			{
				vertGrid.PropertyChanging -= new PropertyChangedEventHandler(OnVerticalGridPropertyChanging);
				vertGrid.PropertyChanged -= new PropertyChangedEventHandler(OnVerticalGridPropertyChanged);
			}
		}

		protected void UnhookVerticalGuidesEvents()
		{
			if (vertGuides != null)
			{
				vertGuides.CollectionChanging -= new CollectionChangeEventHandler(OnVerticalGuidesCollectionChanging);
				vertGuides.CollectionChanged -= new CollectionChangeEventHandler(OnVerticalGuidesCollectionChanged);
			}
		}

		protected void UnhookVerticalRulerEvents()
		{
			if (vertRuler != null)
			{
				vertRuler.PropertyChanging -= new PropertyChangedEventHandler(OnVerticalRulerPropertyChanging);
				vertRuler.PropertyChanged -= new PropertyChangedEventHandler(OnVerticalRulerPropertyChanged);
			}
		}

		/// <summary>
		/// Adjusts the page bounding rectangle stored on pageView by combining it with rect. A
		/// Union with an empty size is skipped, since it cannot change anything. Replace, Union and
		/// Exclude are handled; every other mode throws NotSupportedException.
		/// </summary>
		public virtual void UpdatePageBoundingRectangle(Rectangle2D rect, CombineMode combineMode)
		{
			if (!rect.Size.IsEmpty || combineMode != CombineMode.Union)
			{
				Rectangle2D result = pageView.PageBoundingRectangle;

				switch (combineMode)
				{
					case CombineMode.Replace:
						// Replace takes rect as is, without applying the page margins.
						result = rect;

						break;
					
					case CombineMode.Intersect:
						throw new NotSupportedException("CombineMode.Intersect is not supported");

					case CombineMode.Union:
						if (!rect.IsEmpty)
						{
							// Union compares rect against the bounding rectangle with margins
							// removed, then adds the margins back. For example, a deflated
							// (0,0)-(100,100) united with (50,-20)-(120,80) gives
							// (0,-20)-(120,100) before inflating.
							Margins2D margins = CalculatePageMargins(true);
							result.Deflate(margins);

							result = Rectangle2D.FromLTRB(result.Left > rect.Left ? rect.Left : result.Left,
								result.Top > rect.Top ? rect.Top : result.Top,
								result.Right < rect.Right ? rect.Right : result.Right,
								result.Bottom < rect.Bottom ? rect.Bottom : result.Bottom);

							result.Inflate(margins);
						}

						break;

					case CombineMode.Xor:
						throw new NotSupportedException("CombineMode.Xor is not supported");

					case CombineMode.Exclude:
						if (!rect.IsEmpty)
						{
							Margins2D margins = CalculatePageMargins(true);
							result.Deflate(margins);

							// If the excluded rect shares any edge with the deflated bounds, the
							// page extent may shrink, so the whole rectangle is recomputed.
							// Otherwise the margins are restored and the bounds are left as they
							// were.
							if (result.Top == rect.Top || result.Left == rect.Left ||
								result.Bottom == rect.Bottom || result.Right == rect.Right)
							{
								result = CalculatePageBoundingRectangle();
							}
							else
							{
								result.Inflate(margins);
							}
						}
					
						break;
					
					case CombineMode.Complement:
						throw new NotSupportedException("CombineMode.Complement is not supported");

					default:
						throw new NotSupportedException(string.Format("Support for CombineMode.{0} is not implemented", combineMode.ToString()));
				}

				pageView.PageBoundingRectangle = result;
			}
		}

		/// <summary>
		/// Visits layers before elements, using the properties rather than the fields.
		/// </summary>
		public override void VisitChildObjects(BaseVisitor visitor)
		{
			visitor.VisitGraph(Layers);
			visitor.VisitGraph(Elements);
		}

		/// <summary>
		/// Scales an array of points; a null array throws. At scale 1.0 the same array instance is
		/// returned, not a copy, so callers must not assume they own the result.
		/// </summary>
		public Point2D[] WorldToPage(Point2D[] points)
		{
			if (points == null)
				throw new ArgumentNullException("points");

			float scale = (float) PageSize.Scale.Value;

			if (scale == 1.0f)
				return points;

			Point2D[] result = new Point2D[points.Length];

			for (int i = 0; i < points.Length; i++)
				result[i] = PageSize.Scale.OriginalToScaled(points[i]);

			return result;
		}

		/// <summary>
		/// At any scale other than 1.0, returns a clone scaled uniformly about Point2D.Empty; at
		/// 1.0 the caller's own primitive comes back. There is no null check here.
		/// </summary>
		public IGeometryPrimitive WorldToPage(IGeometryPrimitive primitive)
		{
			float scale = (float) PageSize.Scale.Value;

			if (scale != 1.0f)
			{
				IGeometryPrimitive resultPrimitive = (IGeometryPrimitive) primitive.Clone();
				resultPrimitive.Scale(scale, scale, Point2D.Empty);

				return resultPrimitive;
			}

			return primitive;
		}

		/// <summary>
		/// Unlike the array and primitive overloads, this overload and the ones below always
		/// delegate to the scale, with no shortcut for 1.0.
		/// </summary>
		public Point2D WorldToPage(Point2D point)
		{
			return PageSize.Scale.OriginalToScaled(point);
		}

		public Rectangle2D WorldToPage(Rectangle2D rect)
		{
			return PageSize.Scale.OriginalToScaled(rect);
		}

		public Size2D WorldToPage(Size2D size)
		{
			return PageSize.Scale.OriginalToScaled(size);
		}

		public IMeasurementUnit WorldToPage(IMeasurementUnit value)
		{
			return PageSize.Scale.OriginalToScaled(value);
		}

		public MeasurementUnit WorldToPage(MeasurementUnit value)
		{
			return PageSize.Scale.OriginalToScaled(value);
		}

		[Description("Collection of layers that are marked as active for this page.\nIf a layer is active then adding an element to the layer's page will result in that element automatically being referenced by the active layer.")]
		[Recordable(false), Category("Data"), MergableProperty(false), Hookable(true)]
		public ActiveLayerCollection ActiveLayers
		{
			get
			{
				// Returns null once the page is disposed or disposing, instead of creating a
				// collection. On first creation the collection's change events are hooked.
				if (activeLayers == null && !Disposed && !Disposing)
				{
					// Create elements the first time that they are refer
					// enced instead of in a constructor.
				
					activeLayers = new ActiveLayerCollection(this); 
					HookActiveLayersEvents();
				}
			
				return activeLayers;
			}
		}

		[Browsable(false), Description("The flag to allow multiple element selections on the page."), Recordable(true)]
		public bool AllowMultipleElementSelections
		{
			get
			{
				return allowMultipleElementSelections;
			}

			set
			{
				// Changing is raised before the field is written and Changed after any trimming,
				// so listeners see the final selection.
				if (value != this.AllowMultipleElementSelections)
				{
					RaisePropertyChangingEvent("AllowMultipleElementSelections");

					allowMultipleElementSelections = value;
				
					// Turning multiple selection off keeps only the element at index 0. For
					// example, with 4 selected, RemoveRange(1, 3) runs with events deferred; with
					// 2 selected, only one element is removed and nothing is deferred.
					if (!allowMultipleElementSelections && SelectedElements.Count > 1)
					{
						bool delay = SelectedElements.Count > 2;
					
						if (delay)
							SelectedElements.DelayCollectionChangedEvent(true, true);
				
						try
						{
							SelectedElements.RemoveRange(1, SelectedElements.Count - 1);
						}
						finally
						{
							if (delay)
								SelectedElements.DelayCollectionChangedEvent(false, true);
						}
					}
				
					RaisePropertyChangedEvent("AllowMultipleElementSelections");
				}
			}
		}

		[Description("Presentation properties that determine how the page's background is rendered."), Recordable(true), Category("Appearance"), Hookable(true), InvalidateOnChanged(true)]
		public Background Background
		{
			get
			{
				return background;
			}

			set
			{
				// Null is rejected only when it differs from the current value. The old background
				// is unhooked and passed to DisposableObjects with Root before the new one is
				// stored.
				if (background != value)
				{
					if (value == null)
						throw new ArgumentNullException("value");
				
					RaisePropertyChangingEvent("Background");

					UnhookBackgroundEvents();

					if (background != null)
						DisposableObjects.AddDisposableObject(Root, background, false);

					background = value;
				
					// Marking the part as needing serialization lets SerializeObjectInfo write it.
					// This is skipped while deserializing, so loading a value does not flag it.
					if (!Deserializing)
						this.needsSerialization["Background"] = true;
				
					HookBackgroundEvents();
				
					RaisePropertyChangedEvent("Background");
				}
			}
		}

		[Description("Presentation properties that determine how the page's border is rendered."), Recordable(true), Category("Appearance"), InvalidateOnChanged(true), Hookable(true)]
		public Border Border
		{
			get
			{
				return border;
			}

			set
			{
				if (border != value)
				{
					if (value == null)
						throw new ArgumentNullException("value");
				
					RaisePropertyChangingEvent("Border");

					UnhookBorderEvents();

					if (border != null)
						DisposableObjects.AddDisposableObject(Root, border, false);

					border = value;
				
					if (!Deserializing)
						this.needsSerialization["Border"] = true;
				
					HookBorderEvents();
				
					// After a border change, the page bounding rectangle is recomputed from
					// scratch and replaces the stored one.
					UpdatePageBoundingRectangle(CalculatePageBoundingRectangle(), CombineMode.Replace);

					RaisePropertyChangedEvent("Border");
				}
			}
		}

		[Browsable(false), Recordable(true), MarkDocumentDirty(false)]
		public virtual bool BulkUpdate
		{
			// Reports an update in progress whenever updateCount is above zero.
			get
			{
				return updateCount > 0;
			}

			set
			{
				// Each assignment makes exactly one call. Setting true calls BeginUpdate even if
				// an update is already running, and setting false calls EndUpdate.
				if (value)
					BeginUpdate(false, false, false);
				else
					EndUpdate(false, false, false);
			}
		}

		[Hookable(false)]
		protected TransformOperationQueue CartesianToContainerTransforms
		{
			// Builds the queue that maps Cartesian coordinates to container coordinates: a
			// translate by the negated logical page size on the flipped axes, then the flip. The
			// result is cached under its key; after disposal null is returned and nothing is
			// cached.
			get
			{
				if (Disposed || Disposing)
					return null;

				if (this.Cache.Contains("CartesianToContainerTransforms"))
					return (TransformOperationQueue) this.Cache["CartesianToContainerTransforms"];
			
				TransformOperationQueue result = null;

				// For a coordinate system value not listed below, result stays null and that null
				// is cached and returned.
				switch (CoordinateSystem)
				{
					case CoordinateSystem2D.XMaxYMax:
						result = new TransformOperationQueue(PageUnitType);
						TransformTranslate translate = new TransformTranslate(MeasurementUnit.Empty, -PageSize.LogicalSize.Height);
						result.Enqueue(translate);
						TransformFlip flip = new TransformFlip(FlipType.FlipY);
						result.Enqueue(flip);
					
						break;

					case CoordinateSystem2D.XMinYMax:
						result = new TransformOperationQueue(PageUnitType);
						Size2D size = PageSize.LogicalSize;
						translate = new TransformTranslate(-size.Width, -PageSize.LogicalSize.Height);
						result.Enqueue(translate);
						flip = new TransformFlip(FlipType.FlipXY);
						result.Enqueue(flip);
					
						break;
					
					case CoordinateSystem2D.XMinYMin:
						result = new TransformOperationQueue(PageUnitType);
						translate = new TransformTranslate(-PageSize.LogicalSize.Width, MeasurementUnit.Empty);
						result.Enqueue(translate);
						flip = new TransformFlip(FlipType.FlipX);
						result.Enqueue(flip);
					
						break;
				}

				this.Cache.Add("CartesianToContainerTransforms", result, false);
				return result;
			}
		}

		[Hookable(false)]
		protected TransformOperationQueue ContainerToCartesianTransforms
		{
			// Builds the inverse of CartesianToContainerTransforms: the same flip applied first,
			// then a translate by the positive logical size. The order is reversed because each
			// step undoes the matching step of the other queue.
			get
			{
				if (Disposed || Disposing)
					return null;

				if (this.Cache.Contains("ContainerToCartesianTransforms"))
					return (TransformOperationQueue) this.Cache["ContainerToCartesianTransforms"];
			
				TransformOperationQueue result = null;

				switch (CoordinateSystem)
				{
					case CoordinateSystem2D.XMaxYMax:
						result = new TransformOperationQueue(PageUnitType);
						TransformFlip flip = new TransformFlip(FlipType.FlipY);
						result.Enqueue(flip);
						TransformTranslate translate = new TransformTranslate(MeasurementUnit.Empty, PageSize.LogicalSize.Height);
						result.Enqueue(translate);
					
						break;

					case CoordinateSystem2D.XMinYMax:
						result = new TransformOperationQueue(PageUnitType);
						flip = new TransformFlip(FlipType.FlipXY);
						result.Enqueue(flip);
						Size2D size = PageSize.LogicalSize;
						translate = new TransformTranslate(size.Width, PageSize.LogicalSize.Height);
						result.Enqueue(translate);
					
						break;
					
					case CoordinateSystem2D.XMinYMin:
						result = new TransformOperationQueue(PageUnitType);
						flip = new TransformFlip(FlipType.FlipX);
						result.Enqueue(flip);
						translate = new TransformTranslate(PageSize.LogicalSize.Width, MeasurementUnit.Empty);
						result.Enqueue(translate);
					
						break;
				}

				this.Cache.Add("ContainerToCartesianTransforms", result, false);
				return result;
			}
		}

		[DefaultValue(CoordinateSystem2D.XMinYMin), Recordable(true), InvalidateOnChanged(true), Category("Rulers and grids"), Description("Coordinate system of the page. Used to specify Cartesian coordinates, which are special coordinates only available to Page objects. Determines the origin and direction of the coordinate system.")]
		public CoordinateSystem2D CoordinateSystem
		{
			get
			{
				return coordinateSystem;
			}

			set
			{
				// Outside deserialization, a change drops both cached transform queues so they are
				// rebuilt for the new system, and tells every element. During loading both steps
				// are skipped.
				if (coordinateSystem != value)
				{
					RaisePropertyChangingEvent("CoordinateSystem");
				
					coordinateSystem = value;

					if (!Deserializing)
					{
						this.Cache.Remove("ContainerToCartesianTransforms");
						this.Cache.Remove("CartesianToContainerTransforms");

						foreach (Element element in Elements)
							element.PageCoordinateSystemChanged();
					}
				
					RaisePropertyChangedEvent("CoordinateSystem");
				}
			}
		}

		[Browsable(false), ReadOnly(true), Recordable(false)]
		bool IElementContainer.AllowEmpty
		{
			// A page may always be empty; assignments to this member are ignored.
			get
			{
				return true;
			}

			set
			{
			}
		}

		[Browsable(false), ReadOnly(true)]
		bool IElementContainer.DissolveWhenEmpty
		{
			get
			{
				// A page is never dissolved when empty and never reports itself locked.
				return false;
			}
		}

		bool IElementContainer.Locked
		{
			get
			{
				return false;
			}
		}

		[Hookable(false)]
		BaseObject IElementContainer.Object
		{
			get
			{
				return this;
			}
		}

		[Browsable(false), Hookable(false), Recordable(false)]
		public Rectangle2D DisplayRectangle
		{
			get
			{
				// Returns Rectangle2D.Empty when there is no page size. Otherwise the rectangle
				// has its origin at Point2D.Empty and the display size.
				if (pageSize == null)
					return Rectangle2D.Empty;

				return new Rectangle2D(Point2D.Empty, pageSize.DisplaySize.Size);
			}
		}
	}
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
  [Description("Paragraph text")]
  public class ElementParagraphText: PrimitiveElement, ITraversableHierarchicalObject
  {
    #region Fields

    /// <summary>
    /// Built lazily by the InternalGeometry getter from Text, style font, page scale and
    /// layoutRect; held until NeedUpdateInternalGeometry is set again.
    /// </summary>
    private ParagraphText internalGeometry;
    /// <summary>
    /// The layout box in element (untransformed) coordinates; Move and Scale map their inputs
    /// through the inverse transform before changing it.
    /// </summary>
    private Rectangle2D layoutRect;
    /// <summary>
    /// Starts true so that the first read of InternalGeometry always builds the paragraph geometry.
    /// </summary>
    private bool needUpdateInternalGeometry;

    #endregion

    #region Public methods

    /// <summary>
    /// Constructor.
    /// </summary>
    public ElementParagraphText()
    {
      needUpdateInternalGeometry = true;
      layoutRect = Rectangle2D.Empty;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ElementParagraphText(ParagraphText paragraphText)
    {
      needUpdateInternalGeometry = true;
      // Only the rectangle and text are taken from the given geometry; the geometry object itself
      // is not kept and is rebuilt on first use.
      layoutRect = paragraphText.BoundingRectangle;
      Text = paragraphText.Text;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="text"></param>
    public ElementParagraphText(string text)
    {
      needUpdateInternalGeometry = true;
      layoutRect = Rectangle2D.Empty;
      Text = text;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ElementParagraphText(string text, Rectangle2D layoutRect)
    {
      needUpdateInternalGeometry = true;
      this.layoutRect = layoutRect;
      Text = text;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Returns 'false'.
    /// </summary>
    /// <returns>'false'</returns>
    public override bool CanConvertToClosedFigure()
    {
      return false;
    }

    /// <summary>
    /// Returns 'false'.
    /// </summary>
    /// <returns>'false'</returns>
    public override bool CanConvertToOpenFigure()
    {
      return false;
    }

    /// <summary>
    /// Completes the context menu with element-specific items.
    /// </summary>
    public override void CompleteContextMenu(
      IList activeObjects,
      ContextMenuContext context,
      Point2D interactiveLogicalLocation,
      ContextMenu menu)
    {
      base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

      if(context == ContextMenuContext.Interactive){
        bool existingItems = menu.MenuItems.Count > 0;
        int insertPoz = 0;
        MenuItem mi = null;

        // Now build element-specific menu items
        bool isCompletable = CanScaleXY() && FeatureEnabled("Size");
        // With several elements selected, the item is offered if at least one of them can be
        // resized, but not at all if any selected object is of another type.
        if(ContextMenuObjects.Count > 1){
          foreach(object obj in ContextMenuObjects){
            if(!(obj is ElementParagraphText)){
              isCompletable = false;
              break;
            }else{
              // Once one paragraph text allows resizing the flag stays true; the loop only
              // continues to look for objects of other types.
              if(!isCompletable)
                if(((ElementParagraphText)obj).CanScaleXY())
                  isCompletable = true;
            }
          }
        }
        if(isCompletable){
          mi = new MenuItem("Re&set size", new EventHandler(this.OnContextMenuResetSizeClicked));
          menu.MenuItems.Add(insertPoz, mi);
          insertPoz ++;                    
        }
        bool isConvertible = CanBeConverted();
        // Same rule as for resizing: any convertible paragraph text enables the item, and any
        // object of another type removes it.
        if(ContextMenuObjects.Count > 1){
          foreach(object obj in ContextMenuObjects){
            if(!(obj is ElementParagraphText)){
              isConvertible = false;
              break;
            }else{
              if(!isConvertible)
                if(((ElementParagraphText)obj).CanBeConverted())
                  isConvertible = true;
            }
          }
        }
        if(isConvertible){
          // A separator goes between the two own items only when both are shown.
          if(isCompletable){
            menu.MenuItems.Add(insertPoz, new MenuItem("-"));
            insertPoz ++;                    
          }
          mi = new MenuItem("To artistic text", new EventHandler(this.OnContextMenuToArtisticTextClicked));
          menu.MenuItems.Add(insertPoz, mi);
          insertPoz ++;                    
        }
        // Own items are put at the top of the menu, so a separator is added after them only when
        // base items follow.
        if(existingItems && insertPoz > 0){
          menu.MenuItems.Add(insertPoz, new MenuItem("-"));
          insertPoz ++;
        }
      }
    }

    /// <summary>
    /// Forbiden operation - will throw exception.
    /// </summary>
    /// <returns></returns>
    public override Element ConvertToClosedFigure()
    {
      throw new NotSupportedException("Conversion to closed figure is not supported - element already represents closed figure");
    }

    /// <summary>
    /// Forbiden operation - will throw exception.
    /// </summary>
    /// <returns></returns>
    public override Element ConvertToOpenFigure()
    {
      throw new NotSupportedException("Conversion to open figure is not supported");
    }

    /// <summary>
    /// Deserializes the data part for the element.
    /// </summary>
    /// <param name="archive">Archive that will be used for deserialization.</param>
    [Description("Deserializes the data part for the element.")]
    protected override void DeserializeData(StructuredDeserializationArchive archive)
    {
      base.DeserializeData (archive);
      var dataVersion = archive.ReadVersion(1, 0, 0, 1);
      if (dataVersion < DottedVersion.BuildVersion(1, 0, 0, 1))
      {
        // Prior set of the issues should be corrected by recalculating the internal geometry
        // (1) Since attributes rectangle does not work correctly and is not mergable, it should be
        // deserialized with standard mechanism
        // (2) Since upgrade related to text size had been implemented, all paragraph texts should have
        // recalculated internal geometry

        // Read archived layout rectangle
        layoutRect = (Rectangle2D)archive.ReadObject();
      }
      else
      {
        // Read archived layout rectangle
        layoutRect = DomSerializationHelper.ReadRectangle2D(archive);
      }
      // Force recalculation of internal geometry 
      NeedUpdateInternalGeometry = true;
    }

    /// <summary>
    /// Draws the element on the given rendering engine.
    /// </summary>
    /// <param name="engine">Render engine.</param>
    protected internal override void DrawShape(IRenderEngine engine)
    {
      Rendering.DrawGeometryPrimitive(engine, InternalGeometry as ParagraphText);
    }

    /// <summary>
    /// Draws the element text on the given rendering engine.
    /// </summary>
    /// <param name="engine">Render engine.</param>
    protected internal override void DrawText(IRenderEngine engine)
    {
    }

    /// <summary>
    /// Executes the actual disposal of the object
    /// </summary>
    protected override void ExecuteDispose()
    {
      if(internalGeometry != null)
      {
        internalGeometry.Dispose();
        internalGeometry = null;
      }
      base.ExecuteDispose ();
    }

    /// <summary>
    /// Returns the actually visible geometical information represented by the particular element - in page coordinates.
    /// </summary>
    /// <param name="includeElementText">If true, element text will be added to the geometry, if possible.</param>
    /// <returns>Geometrical presentation of the element.</returns>
    protected internal override IGeometryPrimitive[] GetGeometry(bool includeElementText)
    {
      // Always asks for the geometry with text, because for this element the text is its shape.
      return base.GetGeometry (true);
    }

    /// <summary>
    /// Moves the given location of the element by its the given offset. Offsets are in container coordinates.
    /// </summary>
    public override bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY)
    {
      // Test for move parameters
      if(offsetX.Value != 0 || offsetY.Value != 0){
        // The zero offset case returns true without a check, so a no-op move always succeeds.
        if(!CanMove (offsetX, offsetY)){
          return false;
        }
        // The offset is given in container coordinates and is turned into the element's own axes
        // before the layout box is shifted.
        Point2D convertedOffset = GetInvertedVector(new Point2D(offsetX, offsetY));
        Rectangle2D rect = InternalLayoutRectangle;
        rect.Offset(convertedOffset);
        // Tells the base setter chain that a pure move keeps cached geometry valid; it is reset in
        // finally so that a throwing setter does not leave it on.
        KeepCachedGeometryOnMove = true;
        try{
          InternalLayoutRectangle = rect;
        }finally{
          KeepCachedGeometryOnMove = false;
        }
      }
      return true;
    }

    /// <summary>
    /// Handles the MenuItem Click event for the context menu 'Reset size' item.
    /// </summary>
    [Description("Handles the MenuItem Click event for the context menu 'Reset size' item.")]
    private void OnContextMenuResetSizeClicked(object sender, EventArgs e)
    {
      // Raise atomic action start event
      Guid atomicActionGuid = Guid.Empty;
      bool totalUpdateNotification = false;
      if(ContextMenuObjects.Count > 1){
        atomicActionGuid = DiagramHostInstanceId;
        ActionUtility.RaiseStartAtomicActionEvent(
          atomicActionGuid, "Reset size", "Reset size of a set of paragraph text elements to match the size of the displayed text");
        // A full container update is used for large batches: more than 30 elements, or more than
        // 10 that are also over half of the container's elements. For example, 12 selected out of
        // 20 qualifies, while 12 out of 40 does not.
        totalUpdateNotification = ContextMenuObjects.Count > 30 || 
          ContextMenuObjects.Count > Container.Elements.Count / 2 && ContextMenuObjects.Count > 10;
        if(totalUpdateNotification)
          Container.BeginUpdate(true, false, true);
      }
      // The loop casts every object, so it relies on the menu having offered this item only when
      // all selected objects are paragraph texts.
      foreach(ElementParagraphText element in ContextMenuObjects){
        if(element.CanScaleXY()){
          element.ResetSize();
        }
      }
      // Raise atomic action end event
      if(ContextMenuObjects.Count > 1){
        if(totalUpdateNotification)
          Container.EndUpdate(true, false, true);
        ActionUtility.RaiseEndAtomicActionEvent(atomicActionGuid, false);
      }
    }

    /// <summary>
    /// Handles the MenuItem Click event for the context menu 'To artistic text' item.
    /// </summary>
    [Description("Handles the MenuItem Click event for the context menu 'To artistic text' item.")]
    private void OnContextMenuToArtisticTextClicked(object sender, EventArgs e)
    {
      // Raise atomic action start event
      Guid atomicActionGuid = Guid.Empty;
      bool totalUpdateNotification = false;
      // Container and page are taken before the loop, because conversion replaces this element and
      // its own Container and Page may no longer be usable afterwards.
      IElementContainer container = Container;
      Page page = Page;
      if(ContextMenuObjects.Count > 1){
        atomicActionGuid = DiagramHostInstanceId;
        ActionUtility.RaiseStartAtomicActionEvent(
          atomicActionGuid, "Convert to artistic text", "Convert a set of paragraph text elements to artistic text elements");
        totalUpdateNotification = ContextMenuObjects.Count > 30 || 
          ContextMenuObjects.Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10;
        if(totalUpdateNotification){
          container.BeginUpdate(true, false, true);
          // Selection change events are held back while elements are replaced, and released before
          // the container update ends.
          page.SelectedElements.DelayCollectionChangedEvent(true, true);
        }
      }
      foreach(ElementParagraphText element in ContextMenuObjects){
        if(element.CanBeConverted()){
          PrimitiveElementFunctionality.ConvertToArtisticText(element, true);
        }
      }
      // Raise atomic action end event
      if(ContextMenuObjects.Count > 1){
        if(totalUpdateNotification){
          page.SelectedElements.DelayCollectionChangedEvent(false, true);
          container.EndUpdate(true, false, true);
        }
        ActionUtility.RaiseEndAtomicActionEvent(atomicActionGuid, false);
      }
    }

    /// <summary>
    /// Handles page scale changed notification from PropertyChanged event.
    /// </summary>
    protected override void OnPageScaleChanged()
    {
      // While loading, the deserialization constructor and DeserializeData already mark the
      // geometry for rebuilding.
      if(!Deserializing){
        NeedUpdateInternalGeometry = true;
      }
      base.OnPageScaleChanged ();
    }

    /// <summary>
    /// Handles the PropertyChanged event.
    /// </summary>
    /// <param name="source">Source object.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnPropertyChanged(BaseObject source, PropertyChangedEventArgs e)
    {
      // Handle changing of the text
      if(!Deserializing && source==this && e.PropertyName=="Text"){
        NeedUpdateInternalGeometry = true;
      }
      base.OnPropertyChanged (source, e);
    }

    /// <summary>
    /// Handles the StyleChanged event.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnStyleChanged(
      object sender,
      StylePropertyValueChangedEventArgs e)
    {
      if(!Deserializing){
        // Only changes under text properties change the wrapped layout; other style changes leave
        // the geometry as it is.
        if(e.Source.Parent is TextProperties){
         NeedUpdateInternalGeometry = true;
        }
      }
      base.OnStyleChanged (sender, e);
    }

    /// <summary>
    /// Resets the size of the element
    /// </summary>
    public void ResetSize()
    {
      // An empty text is never resized, so the box keeps its current size.
      if(Text.Length > 0)
      {
        ActionUtility.RaiseStartAtomicActionEvent(DiagramHostInstanceId, "Reset size", "Reset the size of the element to match the size of the displayed text");
        bool doAtomicInsert = true;
        try{
          // The current width in points is used as the wrap width when wrapping is on, so only the
          // height changes to fit the text.
          SizeF sizeF = this.InternalLayoutRectangle.Size.ToSizeF(MeasurementUnitType.Point);
          // A small bitmap only supplies a Graphics object for measuring text; its size does not
          // matter.
          using(Bitmap imageHandler = new Bitmap(10, 10))
          {
            using(Graphics dc = Graphics.FromImage(imageHandler))
            {
              dc.PageUnit = GraphicsUnit.Point;
              if (this.Style.TextProperties.Wrap)
                sizeF = dc.MeasureString(Text, Style.TextProperties.Font,(int)Math.Floor(sizeF.Width));
              else
                sizeF = dc.MeasureString(Text, Style.TextProperties.Font);
            }
          }
          MeasurementUnitType type = Width.UnitType;
          // Measured sizes are rounded up to whole points before unit conversion, so the text is
          // not clipped. For example, 72.3 pt gives 73 pt.
          MeasurementUnit w = new MeasurementUnit(MeasurementUnit.ConvertValue(Math.Ceiling(sizeF.Width), MeasurementUnitType.Point, type), type);
          type = Height.UnitType;
          MeasurementUnit h = new MeasurementUnit(MeasurementUnit.ConvertValue(Math.Ceiling(sizeF.Height), MeasurementUnitType.Point, type), type);
          Size2D size = CoordinateConverter.PageToContainer(this, new Size2D(w, h));
          
          this.Size = size;
          // Margins are cleared because the measured size has no room for them.
          Style.TextProperties.Margins = Margins2DExtended.Empty;
        }catch{
          // On failure, the end event is told to abandon the atomic action instead of recording
          // it.
          doAtomicInsert = false;
          throw;
        }finally{
          ActionUtility.RaiseEndAtomicActionEvent(DiagramHostInstanceId, !doAtomicInsert);
        }
      }
    }

    /// <summary>
    /// Scales the given location of the element by the given x- and y-axis scale factors,
    /// relatively the given location.
    /// </summary>
    public override bool Scale(float scaleX, float scaleY, Point2D point)
    {
      if(scaleX != 1 || scaleY != 1){
        if(!CanScale(scaleX, scaleY, point))
          return false;
        // The scale origin is mapped into the element's untransformed space so that the rotation
        // is still applied correctly on top of the scaled box.
        point = GetInvertedPoint(point);
        {
          // inverted scaling and rotation
          Rectangle2D rect = InternalLayoutRectangle;
          rect.Scale(scaleX, scaleY, point);
          InternalLayoutRectangle = rect;
        }
      }
      return true;
    }

    /// <summary>
    /// Serializes the data part for the element.
    /// </summary>
    [Description("Serializes the data part for the element.")]
    protected override void SerializeData(StructuredSerializationArchive archive)
    {
      base.SerializeData (archive);
      archive.WriteVersion(1, 0, 0, 1);
      DomSerializationHelper.WriteRectangle2D(archive, layoutRect);
    }
    /// <summary>
    /// Constructor.
    /// </summary>
    [Description("Constructor.")]
    protected ElementParagraphText(StructuredDeserializationArchive archive)
      : base(archive)
    {
      // Force recalculation of internal geometry 
      NeedUpdateInternalGeometry = true;
    }

    #endregion

    #region Public properties
    /// <summary>
    /// Gets the rectangle which encloses the whole geometry of the element - in page coordinates.
    /// </summary>
    [Browsable(false)]
    [Hookable(false)]
    [Recordable(false)]
    public override Rectangle2D Bounds
    {
      get
      {
        // Check if the element is disposed
        if(Disposed || Disposing)
          return Rectangle2D.Empty;
        // Check if the object is in the cache (deserialized elements are not cached)
        if(this.Cache.Contains("Bounds"))
          return (Rectangle2D) this.Cache["Bounds"];

        Rectangle2D bounds = GetTransformedGeometryPrimitiveBounds(InternalLayoutRectangle);
        // Margins can draw text outside the layout box, so the base bounds are added only when
        // there is text and the margins are set.
        if(Text.Length > 0 && !Style.TextProperties.Margins.IsEmpty)
          bounds.Union(base.Bounds);

        // Save in the cache
        this.Cache.Add("Bounds", bounds, true);
        return bounds;
      }
    }

    /// <summary>
    /// Gets the friendly type name for the given element
    /// </summary>
    [Browsable(false)]
    public override string FriendlyTypeName
    {
      get
      {
        // The fixed name is used unless the base supplies something other than the plain class
        // name.
        string friendlyName = "ParagraphText";
        string baseFriendlyName = base.FriendlyTypeName;
        if(baseFriendlyName != this.GetType().Name)
          friendlyName = baseFriendlyName;
        return friendlyName;
      }
    }

    /// <summary>
    /// Gets the internal geometry for PrimitiveElement. Null references are not allowed, and will result in exception.
    /// This property should be used by all internal methods as element's 2D geometry. The setter will raise
    /// all needed property events.
    /// </summary>
    [Browsable(false)]
    [Recordable(false)]
    [Hookable(false)]
    protected internal override IGeometryPrimitive InternalGeometry{
      get{
        if(internalGeometry == null || NeedUpdateInternalGeometry)
        {
          // The old geometry is handed to the deferred disposal list instead of being disposed
          // now, because callers may still hold it.
          if(internalGeometry != null)
            DisposableObjects.AddDisposableObject(this, internalGeometry, false);
          // Cleared before building so that the setter does not clear the caches again while the
          // new geometry is being made.
          NeedUpdateInternalGeometry = false;
          internalGeometry = new ParagraphText(
            Text,
            Style.TextProperties.Font,
            Page != null ? Page.PageSize.Scale : IxdaLio.DrariRix.Scale.NoScale,
            Style.TextProperties.GetStringFormat(),
            InternalLayoutRectangle);
        }
        return internalGeometry;
      }
      set{
        ParagraphText paragraphText = value as ParagraphText;
        // Assumes a ParagraphText; any other primitive gives a null here and then a
        // NullReferenceException.
        InternalLayoutRectangle = paragraphText.BoundingRectangle;
        Text = paragraphText.Text;
      }
    }

    /// <summary>
    /// Gets or sets paragraph layout rectangle.
    /// </summary>
    [Category("Size and location")]
    [MergableProperty(false)]
    [Browsable(false)]
    [Description("Paragraph layout rectangle.")]
    [Recordable(true)]
    [RecordingCollapsible(true)]
    protected internal Rectangle2D InternalLayoutRectangle
    {
      get
      {
        return layoutRect;
      }
      set
      {
        // Equal values are ignored so that no change events are raised and the geometry is not
        // rebuilt.
        if(layoutRect != value)
        {
          RaisePropertyChangingEvent("InternalGeometry");
          RaisePropertyChangingEvent("InternalLayoutRectangle");
          RaiseSizePositionChangingEvent();
          // Apply new values
          layoutRect = value;
          NeedUpdateInternalGeometry = true;
          RaiseSizePositionChangedEvent();
          RaisePropertyChangedEvent("InternalLayoutRectangle");
          RaisePropertyChangedEvent("InternalGeometry");
        }
      }
    }

    /// <summary>
    /// Gets or sets the NeedUpdateInternalGeometry property, used to switch element cache off.
    /// </summary>
    [Recordable(false)]
    protected bool NeedUpdateInternalGeometry
    {
      get
      {
        return needUpdateInternalGeometry;
      }
      set
      {
        if(needUpdateInternalGeometry != value)
        {
          // Remove invalid cached properties
          if(value){
            // The caches are cleared between the changing and changed events, so that listeners
            // see the old render area first and the new one after.
            RaiseRenderAreaChangingEvent ();
            this.Cache.Remove("ElementGeometry_WithText", true);
            this.Cache.Remove("HitTestArea", true);
            // Bounds is removed with a different flag from the other cached entries.
            this.Cache.Remove("Bounds", false);
            this.Cache.Remove("RenderArea", true);
          }
          // Apply new values
          needUpdateInternalGeometry = value;
          if(value)
            RaiseRenderAreaChangedEvent ();
        }
      }
    }

    /// <summary>
    /// Gets the element's shape type.
    /// </summary>
    [Browsable(false)]
    public override ElementShapeType ShapeType{
      get{
        return ElementShapeType.TwoDimensional;
      }
    }

    /// <summary>
    /// Gets or sets the size of the element.
    /// </summary>
    public override Size2D Size{
      get{
        return base.Size;
      }
      set{
        if(value.Width < MeasurementUnit.Empty || value.Height < MeasurementUnit.Empty){
          throw new ArgumentException("Element width and height must be non-negative.", "value");
        }
        RaisePropertyChangingEvent ("Size");
        bool doChange = true;
        if(Size != value){
          float scaleX;
          // A scale factor is worked out per axis: new size over old size when both are set, 1
          // when both are empty, and 0 when only one is empty.
          if(!value.Width.IsEmpty  && !Width.IsEmpty)
            scaleX = (float)new Scale(value.Width, Width).Value;
          else if(value.Width.IsEmpty && Width.IsEmpty)
            scaleX = 1;
          else
            scaleX = 0;
          float scaleY;
          if(!value.Height.IsEmpty && !Height.IsEmpty)
            scaleY = (float)new Scale(value.Height, Height).Value;
          else if(value.Height.IsEmpty && Height.IsEmpty)
            scaleY = 1;
          else
            scaleY = 0;
          Point2D point = GetTransformedPoint(InternalLayoutRectangle.Center);
          bool tested = false;
          // If the full scale is refused, each axis is tried alone; the refused axis keeps its
          // current size.
          if(CanScale(scaleX, scaleY, point))
            tested = true;
          else if(CanScale(scaleX, 1, point)){
            Size2D sz = Size;
            value.Height = sz.Height;
            scaleY = 1;
            tested = true;
          }else if(CanScale(1, scaleY, point)){
            value.Width = Size.Width;
            scaleX = 1;
            tested = true;
          }
          if(tested){
            Rectangle2D rect = InternalLayoutRectangle;
            // An empty box has no useful center, so the new size is placed at the origin.
            if(rect.IsEmpty){
              InternalLayoutRectangle = new Rectangle2D(Point2D.Empty, value);
            }else{
              InternalLayoutRectangle = Rectangle2D.FromCenter(
                InternalLayoutRectangle.Center, value);
            }
          }else{
            doChange = false;
          }
          // A refused change still raises Changed so that it pairs with the Changing event raised
          // above.
          if(!doChange){
            RaisePropertyChangedEvent("Size");
          }
        }
        if(doChange){
          if(!value.Width.IsEmpty)
            WidthUnitType = (int)value.Width.UnitType;
          if(!value.Height.IsEmpty)
            HeightUnitType = (int)value.Height.UnitType;
          RaisePropertyChangedEvent ("Size");
        }
      }
    }

    /// <summary>
    /// Gets or sets the  metric type of all properties of the element.
    /// </summary>
    public override MeasurementUnitType UnitType{
      get{
        return layoutRect.GetUnitType ();
      }
      set{
        RaisePropertyChangingEvent ("UnitType");
        base.UnitType = value;
        // This actually doesn't change layout rect size, it only changes it corespondent measurement unit
        layoutRect.SetUnitType(value);
        RaisePropertyChangedEvent ("UnitType");
      }
    }

    #endregion
  }
}

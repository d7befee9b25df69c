namespace IxdaLio.DrariRix
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using IxdaLio.DrariRix.Design;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.Serialization;
    using IxdaLio.ToolBox.Design;
    using IxdaLio.Utility;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents a primitive that can be rendered, like rectangle, path and so forth.
    /// </summary>
    [TypeConverter(typeof(NoNameExpandableObjectConverter))]
    [DefaultProperty("Geometry")]
    [DefaultEvent("PropertyChanged")]
    public class ShapePrimitive : ICloneable, IDisposable, IInlineSerialization
    {
        /// <summary>
        /// The deserializing flag for deserialization.
        /// </summary>
        [Description("The deserializing flag for deserialization.")]
        private bool deserializing = false;
        
		/// <summary>
		/// Set at the end of Dispose, so a second Dispose call skips the teardown.
		/// </summary>
		private bool disposed = false;

        /// <summary>
        /// The geometry of the shape primitive.
        /// </summary>
        private IGeometryPrimitive geometry;
        /// <summary>
        /// The name.
        /// </summary>
        private string name;
        /// <summary>
        /// The opacity.
        /// </summary>
        private float opacity;
        /// <summary>
        /// The owner.
        /// </summary>
        private Shape owner;
        /// <summary>
        /// The render style.
        /// </summary>
        private Style style;
        /// <summary>
        /// The object tooltip.
        /// </summary>
        private string tooltip;
        /// <summary>
        /// The visible flag.
        /// </summary>
        private bool visible;

        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The PropertyChanging event, raised when any object property value is about to be changed.
        /// </summary>
        [Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
        public event PropertyChangedEventHandler PropertyChanging;


        /// <summary>
        /// Initializes a new instance of the <see cref="ShapePrimitive"/> class.
        /// </summary>
        public ShapePrimitive()
        {
            // Unlike the other public constructors, this one leaves the primitive invisible, with
            // no owner or geometry and no events hooked.
            this.opacity = 1.0f;
            this.owner = null;
            this.geometry = null;
            this.style = null;
            this.visible = false;
            this.name = string.Empty;
            this.tooltip = string.Empty;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private ShapePrimitive(StructuredDeserializationArchive archive)
        {
            this.opacity = 1.0f;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapePrimitive"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="geometry">The geometry.</param>
        public ShapePrimitive(Shape owner, IGeometryPrimitive geometry)
        {
            this.opacity = 1.0f;
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (geometry == null)
            {
                throw new ArgumentNullException("geometry");
            }

            this.owner = owner;
            this.geometry = geometry;
            this.style = null;
            this.visible = true;
            this.name = string.Empty;
            this.tooltip = string.Empty;

            // Style is null here, so only the geometry needs its events hooked.
            this.HookGeometryEvents();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapePrimitive"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="geometry">The geometry.</param>
        /// <param name="style">The style.</param>
        public ShapePrimitive(Shape owner, IGeometryPrimitive geometry, Style style)
        {
            this.opacity = 1.0f;
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (geometry == null)
            {
                throw new ArgumentNullException("geometry");
            }

            this.owner = owner;
            this.geometry = geometry;
            this.style = style;
            this.visible = true;
            this.name = string.Empty;
            this.tooltip = string.Empty;

            this.HookGeometryEvents();
            this.HookStyleEvents();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapePrimitive"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="geometry">The geometry.</param>
        /// <param name="style">The style.</param>
        /// <param name="visible">The flag indicating whether to render this geometry primitive.</param>
        public ShapePrimitive(Shape owner, IGeometryPrimitive geometry, Style style, bool visible)
        {
            this.opacity = 1.0f;
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (geometry == null)
            {
                throw new ArgumentNullException("geometry");
            }

            this.owner = owner;
            this.geometry = geometry;
            this.style = style;
            this.visible = visible;
            this.name = string.Empty;
            this.tooltip = string.Empty;

            this.HookGeometryEvents();
            this.HookStyleEvents();
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public object Clone()
        {
            ShapePrimitive primitive = null;
            if (this.style == null)
            {
                // The clone shares the owner but gets its own geometry copy. Name and tooltip are
                // not copied, so the clone starts with empty ones.
                primitive = new ShapePrimitive(this.owner, this.geometry.Clone() as IGeometryPrimitive, null, this.visible);
            }
            else
            {
                // The clone gets a share of this style rather than the same Style instance, so
                // each primitive hooks and disposes its own style object.
                primitive = new ShapePrimitive(this.owner, this.geometry.Clone() as IGeometryPrimitive, this.style.CreateShare(), this.visible);
            }
            // Assigned through the field, which skips the range check and the change events.
            primitive.opacity = this.opacity;
            return primitive;
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Deserializes the object using the given archive.")]
        public virtual void Deserialize(StructuredDeserializationArchive archive)
        {
            int version = archive.ReadVersion(1, 0, 0, 5);
            this.geometry = archive.ReadObject() as IGeometryPrimitive;
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 4))
            {
                if (archive.ReadBoolean())
                {
                    string sharedKey;
                    if (version == DottedVersion.BuildVersion(1, 0, 0, 4))
                    {
                        sharedKey = archive.ReadString();
                    }
                    else
                    {
                        sharedKey = archive.ReadHashedString();
                    }
                    // The archive holds the shared style, and this primitive gets a new share of
                    // it under the stored key.
                    this.style = (archive.ReadObject() as Style).CreateShare(sharedKey);
                }
                else
                {
                    this.style = archive.ReadObject() as Style;
                }
            }
            else
            {
                this.style = archive.ReadObject() as Style;
            }
            // Visible is present in every version, so it is read unconditionally.
            this.visible = archive.ReadBoolean();
            if (version < DottedVersion.BuildVersion(1, 0, 0, 1))
            {
                this.name = string.Empty;
            }
            else
            {
                this.name = archive.ReadString();
            }
            // For older archives, opacity keeps the value set by the constructor.
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 2))
            {
                this.opacity = archive.ReadSingle();
            }
            if (version < DottedVersion.BuildVersion(1, 0, 0, 3))
            {
                this.tooltip = string.Empty;
            }
            else
            {
                this.tooltip = archive.ReadString();
            }

            // Hooks are attached only after both fields are read, since the archive constructor
            // attaches none.
            this.HookGeometryEvents();
            this.HookStyleEvents();
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public virtual void Dispose()
        {
            if (!this.disposed)
            {

                // Handlers are removed while the fields still point at the objects they were added
                // to.
                this.UnhookGeometryEvents();
                this.UnhookStyleEvents();
                if (this.style != null)
                {
                    this.style.Dispose();
                    this.style = null;
                }
                if (this.geometry != null)
                {
                    // Geometry is disposed only when its concrete type implements IDisposable.
                    if (this.geometry is IDisposable)
                    {
                        (this.geometry as IDisposable).Dispose();
                    }
                    this.geometry = null;
                }
                
                this.owner = null;

                DisposableObjects.DisposeObjects(this);
            }
            // Set outside the guard. Once true, later calls only set it again.
            this.disposed = true;
        }

        #endregion

        /// <summary>
        /// Hooks the geometry events.
        /// </summary>
        private void HookGeometryEvents()
        {
            // Geometry is only known through its interface, so events are found by name via
            // reflection. A type that lacks one of them simply goes without that hook.
            // AddEventHandler throws if a found event's delegate type is not the one given here.
            if (this.geometry != null)
            {
                Type type = this.geometry.GetType();

                System.Reflection.EventInfo ei = type.GetEvent("PropertyChanging");
                if (ei != null)
                {
                    ei.AddEventHandler(this.geometry, new PropertyChangedEventHandler(this.OnGeometryPropertyChanging));
                }

                ei = type.GetEvent("PropertyChanged");
                if (ei != null)
                {
                    ei.AddEventHandler(this.geometry, new PropertyChangedEventHandler(this.OnGeometryPropertyChanged));
                }

                // Collection events are forwarded as "Geometry" property notifications too, so
                // listeners only need the property events.
                ei = type.GetEvent("CollectionChanging");
                if (ei != null)
                {
                    ei.AddEventHandler(this.geometry, new CollectionChangeEventHandler(this.OnGeometryCollectionChanging));
                }

                ei = type.GetEvent("CollectionChanged");
                if (ei != null)
                {
                    ei.AddEventHandler(this.geometry, new CollectionChangeEventHandler(this.OnGeometryCollectionChanged));
                }
            }
        }

        /// <summary>
        /// Hooks the style events.
        /// </summary>
        private void HookStyleEvents()
        {
            if (this.style != null)
            {
                // Style changes are forwarded as "Style" notifications, and text styles also
                // update the text geometry's font in OnStyleChanged.
                this.style.ValueChanging += new StylePropertyValueChangedEventHandler(this.OnStyleChanging);
                this.style.ValueChanged += new StylePropertyValueChangedEventHandler(this.OnStyleChanged);
            }
        }

        /// <summary>
        /// Called when geometry collection has been changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CollectionChangeEventArgs"/> instance containing the event data.</param>
        private void OnGeometryCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            this.RaisePropertyChangedEvent("Geometry");
        }

        /// <summary>
        /// Called when geometry collection is about to change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CollectionChangeEventArgs"/> instance containing the event data.</param>
        private void OnGeometryCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            this.RaisePropertyChangingEvent("Geometry");
        }

        /// <summary>
        /// Called after geometry property has been changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChangedEvent("Geometry");
        }

        /// <summary>
        /// Called when geometry property is about to change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChangingEvent("Geometry");
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event to notify the listeners that the value of the primitive
        /// property has been changed.
        /// </summary>
        /// <param name="e">Property change event arguments.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Nothing is raised while Deserializing is set, so loading fields and hooking events
            // does not notify listeners.
            if ((!this.Deserializing) && (this.PropertyChanged != null))
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanging"/> event to notify the listeners that the value of the primitive
        /// property is about to be changed.
        /// </summary>
        /// <param name="e">Property change event arguments.</param>
        protected virtual void OnPropertyChanging(PropertyChangedEventArgs e)
        {
            if ((!this.Deserializing) && (this.PropertyChanging != null))
            {
                this.PropertyChanging(this, e);
            }
        }

        /// <summary>
        /// Called after rendering style has been changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="StylePropertyValueChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnStyleChanged(object sender, StylePropertyValueChangedEventArgs e)
        {
            // Font syncing is skipped while deserializing. The "Style" notification below is still
            // requested, but OnPropertyChanged drops it in that state too.
            if (!Deserializing)
            {
                BaseStyleProperty bsp = e.Source;
                //handle text specific props change
                if (this.Geometry is ParagraphText)
                { 
                    if (bsp.Parent is TextProperties)
                    {
                        // For paragraph text, any change in text properties rebuilds font and
                        // format. The exception is a basic property whose current value is a
                        // Color, since color does not affect either.
                        if (!(bsp is IBasicTypeStyleProperty) || !((bsp as IBasicTypeStyleProperty).Current is Color))
                        {
                            //recreate Font
                            ParagraphText pt = this.Geometry as ParagraphText;
                            pt.Font = this.Style.TextProperties.Font;
                            pt.Format = this.Style.TextProperties.GetStringFormat();
                        }
                    }
                }

                if (this.Geometry is ArtisticText)
                {
                    // Artistic text follows only the Font property, not the string format.
                    if (bsp.Parent is TextProperties && bsp.Name == "Font")
                    {
                        ArtisticText at = this.Geometry as ArtisticText;
                        at.Font = this.Style.TextProperties.Font;
                    }
                }
            }
            // Raised for every style change, whatever the geometry type.
            this.RaisePropertyChangedEvent("Style");
        }

        /// <summary>
        /// Called when style is about to change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="StylePropertyValueChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnStyleChanging(object sender, StylePropertyValueChangedEventArgs e)
        {
            this.RaisePropertyChangingEvent("Style");
        }

        /// <summary>
        /// Raises the changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanged(args);
        }

        /// <summary>
        /// Raises the changing event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaisePropertyChangingEvent(string propertyName)
        {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanging(args);
        }

        public void Scale(float scaleX, float scaleY)
        {
            // A value-type geometry is replaced through the Geometry setter with a scaled copy, so
            // the "Geometry" change events are raised. A reference type is scaled in place and
            // reports through its own hooked events. Both scale about Point2D.Empty.
            if (this.Geometry.GetType().IsValueType)
            {
                IGeometryPrimitive p = (IGeometryPrimitive)this.Geometry.Clone();
                p.Scale(scaleX, scaleY, Point2D.Empty);
                this.Geometry = p;
            }
            else
            {
                this.Geometry.Scale(scaleX, scaleY, Point2D.Empty);
            }
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Serializes the object using the given archive.")]
        public virtual void Serialize(StructuredSerializationArchive archive)
        {
            // Must stay in step with Deserialize: same version and the same field order.
            archive.WriteVersion(1, 0, 0, 5);
            archive.WriteObject(this.geometry);
            // True only for a shared style. A null or unshared style writes false and then the
            // style object itself, which may be null.
            bool hasStyle = ((this.style != null) && (this.style.SharedStyle != null));
            archive.Write(hasStyle);
            if (hasStyle)
            {
                // The style name is written as the key that Deserialize passes to CreateShare when
                // it rebuilds the share.
                archive.WriteHashedString(this.style.Name);
                archive.WriteObject(this.style.SharedStyle);
            }
            else
            {
                archive.WriteObject(this.style);
            }
            archive.Write(this.visible);
            archive.Write(this.name);
            archive.Write(this.opacity);
            archive.Write(this.tooltip);
        }

        /// <summary>
        /// Unhooks the geometry events.
        /// </summary>
        private void UnhookGeometryEvents()
        {
            if (this.geometry != null)
            {
                Type type = this.geometry.GetType();

                System.Reflection.EventInfo ei = type.GetEvent("PropertyChanging");
                if (ei != null)
                {
                    ei.RemoveEventHandler(this.geometry, new PropertyChangedEventHandler(this.OnGeometryPropertyChanging));
                }

                ei = type.GetEvent("PropertyChanged");
                if (ei != null)
                {
                    ei.RemoveEventHandler(this.geometry, new PropertyChangedEventHandler(this.OnGeometryPropertyChanged));
                }

                ei = type.GetEvent("CollectionChanging");
                if (ei != null)
                {
                    ei.RemoveEventHandler(this.geometry, new CollectionChangeEventHandler(this.OnGeometryCollectionChanging));
                }

                ei = type.GetEvent("CollectionChanged");
                if (ei != null)
                {
                    ei.RemoveEventHandler(this.geometry, new CollectionChangeEventHandler(this.OnGeometryCollectionChanged));
                }
            }
        }

        /// <summary>
        /// Unhooks the style events.
        /// </summary>
        private void UnhookStyleEvents()
        {
            if (this.style != null)
            {
                this.style.ValueChanging -= new StylePropertyValueChangedEventHandler(this.OnStyleChanging);
                this.style.ValueChanged -= new StylePropertyValueChangedEventHandler(this.OnStyleChanged);
            }

        }

        #region Properties

        /// <summary>
        /// The deserializing flag for the object.
        /// </summary>
        [Description("The deserializing flag for the object.")]
        [Browsable(false)]
        public bool Deserializing
        {
            get
            {
                return this.deserializing;
            }
            set
            {
                this.deserializing = value;
            }
        }

        [Browsable(false)]
        public bool Disposed
        {
            get
            {
                return disposed;
            }
        }

        /// <summary>
        /// The geometry of this shape primitive.
        /// </summary>
        [Hookable(true)]
        [Recordable(true)]
        [XmlIgnore]
        [Category("Data")]
        [Description("The geometry of this shape primitive.")]
        [Browsable(false)]
        public IGeometryPrimitive Geometry
        {
            get
            {
                return this.geometry;
            }
            set
            {
                // Assigning the same instance is a no-op and raises no events.
                if (this.geometry != value)
                {
                    // PropertyChanging is raised while the old geometry is still in place and
                    // hooked, so listeners can read the prior state.
                    this.RaisePropertyChangingEvent("Geometry");
                    this.UnhookGeometryEvents();
                    if ((this.geometry != null) && (this.geometry is IDisposable))
                    {
                        // The old geometry is registered with DisposableObjects instead of being
                        // disposed here. It goes under the shape root when the owner has no
                        // ProxyOwner, otherwise under the owner itself. This path needs a non-null
                        // Owner.
                        DisposableObjects.AddDisposableObject(this.Owner.ProxyOwner == null ? this.Owner.Root : this.Owner, this.geometry as IDisposable, false);
                    }
                    this.geometry = value;
                    this.HookGeometryEvents();
                    this.RaisePropertyChangedEvent("Geometry");
                }
            }
        }

        /// <summary>
        /// Shape primitive name. It must be unique within the scope of the shape that owns this shape primitive.
        /// </summary>
        [Recordable(true)]
        [Description("Shape primitive name. It must be unique within the scope of the shape that owns this shape primitive.")]
        [Category("Data")]
        [MergableProperty(false)]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // Assigning the current name is a no-op, so it never collides with itself.
                if (this.Name != value)
                {
                    //Checks whether this name is already assigned to another geometry primitive
                    if (!Owner.Deserializing && this.Owner.Primitives.Contains(value))
                    {
                        throw new ArgumentException("Specified name: '" + value + "' is already assigned to another shape primitive.", "value");
                    }
                    this.RaisePropertyChangingEvent("Name");
                    this.name = value;
                    this.RaisePropertyChangedEvent("Name");
                }
            }
        }

        /// <summary>
        /// Primitive opacity. This is a value in 0.0 to 1.0 range where 0.0 designates full transparency and 1.0 designates full opacity.
        /// </summary>
        [Hookable(false)]
        [Recordable(true)]
        [MergableProperty(true)]
        [Description("Primitive opacity. This is a value in 0.0 to 1.0 range where 0.0 designates full transparency and 1.0 designates full opacity.")]
        [Editor(typeof(OpacityEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Appearance")]
        public float Opacity
        {
            get
            {
                return this.opacity;
            }
            set
            {
                // The equality test comes before the range test, so assigning the current value
                // does nothing. A new value outside 0.0 to 1.0, e.g. 1.5, throws before any event
                // is raised.
                if (value != this.Opacity)
                {
                    if ((value < 0.0f) || (value > 1.0f))
                    {
                        throw new ArgumentException("Opacity value must be defined in 0.0 to 1.0 range where 0.0 designates full transparency and 1.0 designates full opacity.", "value");
                    }
                    this.RaisePropertyChangingEvent("Opacity");
                    this.opacity = value;
                    this.RaisePropertyChangedEvent("Opacity");
                }
            }
        }

        /// <summary>
        /// The shape that owns this shape primitive.
        /// </summary>
        [Hookable(false)]
        [Recordable(false)]
        [Browsable(false)]
        public virtual Shape Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                // The setter accepts null, although the public constructors that take an owner
                // reject it.
                if (this.owner != value)
                {
                    this.RaisePropertyChangingEvent("Owner");
                    this.owner = value;
                    this.RaisePropertyChangedEvent("Owner");
                }
            }
        }

        /// <summary>
        /// Defines the visual presentation properties that are used when the geometry of this shape primitive is rendered.
        /// </summary>
        [Description("Defines the visual presentation properties that are used when the geometry of this shape primitive is rendered.")]
        [Category("Appearance")]
        [Hookable(true)]
        [Recordable(true)]
        public Style Style
        {
            get
            {
                return this.style;
            }
            set
            {
                // Same order as Geometry: changing event, unhook, hand the old style to
                // DisposableObjects (needs Owner), swap, rehook, changed event.
                if (this.style != value)
                {
                    this.RaisePropertyChangingEvent("Style");
                    this.UnhookStyleEvents();
                    if (this.style != null)
                    {
                        DisposableObjects.AddDisposableObject(this.Owner.ProxyOwner == null ? this.Owner.Root : this.Owner, this.style, false);
                    }
                    this.style = value;
                    this.HookStyleEvents();
                    this.RaisePropertyChangedEvent("Style");
                }
            }
        }

        /// <summary>
        /// Shape primitive tooltip.
        /// </summary>
        [Recordable(true)]
        [Description("Shape primitive tooltip.")]
        [MergableProperty(true)]
        [Category("Data")]
        public string Tooltip
        {
            get
            {
                return this.tooltip;
            }
            set
            {
                if (this.tooltip != value)
                {
                    this.RaisePropertyChangingEvent("Tooltip");
                    this.tooltip = value;
                    this.RaisePropertyChangedEvent("Tooltip");
                }
            }
        }

        /// <summary>
        /// Specifies whether the shape primitive uses its owner's or its own style when it is rendered. Setting this flag to true will mean that
        /// its visual presentation properties are defined by the style of the shape that owns this primitive.
        /// </summary>
        [Recordable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Specifies whether the shape primitive uses its owner's or its own style when it is rendered. Setting this flag to true will mean that its visual presentation properties are defined by the style of the shape that owns this primitive.")]
        [Category("Appearance")]
        public bool UsesOwnerStyle
        {
            get
            {
                // Derived, not stored: a null style means the owner's style is used.
                return (this.style == null);
            }
            set
            {
                if (this.UsesOwnerStyle != value)
                {
                    if (value)
                    {
                        // Goes through the Style setter, so the old style is unhooked and queued
                        // for disposal.
                        this.Style = null;
                    }
                    else
                    {
                        // Switching away from the owner's style starts from a share of the owner's
                        // current style, so the primitive has its own hooked Style instance.
                        this.Style = this.Owner.Style.CreateShare();
                    }
                }
            }
        }

        /// <summary>
        /// The flag that specifies whether to render this shape primitive.
        /// </summary>
        [Recordable(true)]
        [Category("Appearance")]
        [Description("The flag that specifies whether to render this shape primitive.")]
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                if (this.visible != value)
                {
                    this.RaisePropertyChangingEvent("Visible");
                    this.visible = value;
                    this.RaisePropertyChangedEvent("Visible");
                }
            }
        }
        #endregion
        
    }
}

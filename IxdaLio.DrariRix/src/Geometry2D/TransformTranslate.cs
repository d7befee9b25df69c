namespace IxdaLio.DrariRix.Geometry2D
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;

    /// <summary>
    /// This class is used to perform the translate transform operation.
    /// </summary>
    public class TransformTranslate : ITransformOperation, ICloneable, IInlineSerialization
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public TransformTranslate()
        {
            this.offsetX = MeasurementUnit.Empty;
            this.offsetY = MeasurementUnit.Empty;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TransformTranslate(Point2D offsetPoint)
        {
            this.offsetX = offsetPoint.X;
            this.offsetY = offsetPoint.Y;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private TransformTranslate(StructuredDeserializationArchive archive)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TransformTranslate(IMeasurementUnit offsetX, IMeasurementUnit offsetY)
        {
            // New MeasurementUnit values are built from the given value and unit type, so the
            // operation does not hold the caller's IMeasurementUnit objects.
            this.offsetX = new MeasurementUnit(offsetX.Value, offsetX.UnitType);
            this.offsetY = new MeasurementUnit(offsetY.Value, offsetY.UnitType);
        }

        #endregion


        #region Object Model

        /// <summary>
        /// This function converts the operation to a GDI+ matrix and applies it to the 
        /// given GDI+ matrix.
        /// </summary>
        public void Apply(Matrix matrix, MeasurementUnitType unitType)
        {
            // Append applies this translation after the transforms already in the matrix. The
            // offsets are converted to the requested unit type first.
            matrix.Translate(
                (float)MeasurementUnit.ConvertValue(offsetX, unitType),
                (float)MeasurementUnit.ConvertValue(offsetY, unitType),
                MatrixOrder.Append);
        }

        /// <summary>
        /// This function returns true if this operation can be merged with the given operation,
        /// false otherwise.
        /// </summary>
        public bool CanMerge(ITransformOperation operation)
        {
            // Only the exact TransformTranslate type merges; derived types return false.
            if (!operation.GetType().Equals(typeof(TransformTranslate)))
                return false;
            return true;
        }

        /// <summary>
        /// This function returns a clone of the transform operation.
        /// </summary>
        public object Clone()
        {
            // The two-argument constructor builds new units from this instance's offsets.
            return new TransformTranslate(this.offsetX, this.offsetY);
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        [Description("Deserializes the object using the given archive.")]
        public virtual void Deserialize(StructuredDeserializationArchive archive)
        {
            // The version read here must match the one written in Serialize.
            archive.ReadVersion(1, 0, 0, 0);
            this.offsetX = DomSerializationHelper.ReadMeasurementUnit(archive);
            this.offsetY = DomSerializationHelper.ReadMeasurementUnit(archive);
        }

        /// <summary>
        /// This function inverts the operation and returns it.
        /// </summary>
        public ITransformOperation Invert()
        {
            // The inverse negates both offsets. An offset of (5, -3) inverts to (-5, 3).
            return new TransformTranslate(-this.offsetX, -this.offsetY);
        }

        /// <summary>
        /// This function merges the given operation with the current one.
        /// </summary>
        public void Merge(ITransformOperation operation)
        {
            if (!this.CanMerge(operation))
                throw new Exception("Merging with the specified operation is not supported");
            TransformTranslate translationOperation = (TransformTranslate)operation;
            // Both changing events are raised before either value changes, and the changed events
            // follow in reverse order, so the notifications nest around the update. The names
            // match the recordable private properties.
            this.RaisePropertyChangingEvent("InternalOffsetX");
            this.RaisePropertyChangingEvent("InternalOffsetY");
            // Merging sums the offsets. Merging (2, 3) into (5, -3) gives (7, 0).
            this.offsetX += translationOperation.offsetX;
            this.offsetY += translationOperation.offsetY;
            this.RaisePropertyChangedEvent("InternalOffsetY");
            this.RaisePropertyChangedEvent("InternalOffsetX");
        }

        #endregion


        #region Event Hooking and Events

        /// <summary>
        /// The PropertyChanged event will be raised when there is a completed property change
        /// for the given diagram object.
        /// The PropertyChangedEventArgs contains a property 'PropertyName' which describes
        /// the property of the element that changed.
        /// </summary>
        [Description("The PropertyChanged event will be raised when there is a completed " +
                     "property change for the given diagram object.\nThe " +
                     "PropertyChangedEventArgs contains a property 'PropertyName' which " +
                     "describes the property of the element that changed.")]
        [Category("General")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this.Events.AddHandler("PropertyChanged", value); }
            remove { this.Events.RemoveHandler("PropertyChanged", value); }
        }

        /// <summary>
        /// The PropertyChanging event will be raised when there is a property change
        /// about to happen for the given diagram object.
        /// The PropertyChangedEventArgs contains a property 'PropertyName' which describes
        /// the property of the element that changed.
        /// </summary>
        [Description("The PropertyChanging event will be raised when there is a property change " +
                     "about to happen for the given diagram object.\nThe " +
                     "PropertyChangedEventArgs contains a property 'PropertyName' which " +
                     "describes the property of the element that changed.")]
        [Category("General")]
        public event PropertyChangedEventHandler PropertyChanging
        {
            add { this.Events.AddHandler("PropertyChanging", value); }
            remove { this.Events.RemoveHandler("PropertyChanging", value); }
        }

        /// <summary>
        /// This function raises the OnPropertyChanged event.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Notifications are suppressed while Deserializing is set, including during
            // Deserialize.
            if (this.Deserializing) return;
            PropertyChangedEventHandler handlers = this.Events["PropertyChanged"] as PropertyChangedEventHandler;
            if (handlers != null) handlers(this, e);
        }

        /// <summary>
        /// This function raises the OnPropertyChanging event.
        /// </summary>
        private void OnPropertyChanging(PropertyChangedEventArgs e)
        {
            if (this.Deserializing) return;
            PropertyChangedEventHandler handlers = this.Events["PropertyChanging"] as PropertyChangedEventHandler;
            if (handlers != null) handlers(this, e);
        }

        /// <summary>
        /// This function raises the public PropertyChanged event.
        /// </summary>
        protected void RaisePropertyChangedEvent(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This function raises the public PropertyChanging event.
        /// </summary>
        protected void RaisePropertyChangingEvent(string propertyName)
        {
            this.OnPropertyChanging(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        [Description("Serializes the object using the given archive.")]
        public virtual void Serialize(StructuredSerializationArchive archive)
        {
            // The version and field order here must stay in step with Deserialize.
            archive.WriteVersion(1, 0, 0, 0);
            DomSerializationHelper.WriteMeasurementUnit(archive, this.offsetX);
            DomSerializationHelper.WriteMeasurementUnit(archive, this.offsetY);
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// The deserializing flag for the object.
        /// </summary>
        [Browsable(false)]
        [Description("The deserializing flag for the object.")]
        public bool Deserializing
        {
            set { this.deserializing = value; }
            get { return this.deserializing; }
        }

        /// <summary>
        /// Map of all the events and their delegates for the current instance of the control.
        /// </summary>
        [Hookable(false)]
        [Recordable(false)]
        protected virtual EventBag Events
        {
            get
            {
                // The event bag is created on first use, so instances without handlers never
                // allocate one.
                if (this.events == null)
                {
                    this.events = new EventBag();
                }
                return this.events;
            }
        }

        /// <summary>
        /// These private recordable properties raise the same events Merge raises. Their names must
        /// match the strings passed there.
        /// </summary>
        [Recordable(true)]
        private MeasurementUnit InternalOffsetX
        {
            set
            {
                this.RaisePropertyChangingEvent("InternalOffsetX");
                this.offsetX = value;
                this.RaisePropertyChangedEvent("InternalOffsetX");
            }
            get
            {
                return this.offsetX;
            }
        }

        [Recordable(true)]
        private MeasurementUnit InternalOffsetY
        {
            set
            {
                this.RaisePropertyChangingEvent("InternalOffsetY");
                this.offsetY = value;
                this.RaisePropertyChangedEvent("InternalOffsetY");
            }
            get
            {
                return this.offsetY;
            }
        }

        /// <summary>
        /// Specifies a value indicating whether the transform operation is empty.
        /// </summary>
        [Recordable(false)]
        [Hookable(false)]
        public bool IsEmpty
        {
            get
            {
                // The operation counts as empty only when both offsets report IsEmpty.
                return this.offsetX.IsEmpty && this.offsetY.IsEmpty;
            }
        }

        /// <summary>
        /// The x offset for the translation operation.
        /// </summary>
        [Recordable(false)]
        [Hookable(false)]
        public MeasurementUnit OffsetX
        {
            get
            {
                return this.offsetX;
            }
        }

        /// <summary>
        /// The y offset for the translation operation.
        /// </summary>
        [Recordable(false)]
        [Hookable(false)]
        public MeasurementUnit OffsetY
        {
            get
            {
                return this.offsetY;
            }
        }

        #endregion


        #region Object Data

        /// <summary>
        /// The deserializing flag for deserialization.
        /// </summary>
        [Description("The deserializing flag for deserialization.")]
        private bool deserializing = false;

        private EventBag events;

        /// <summary>
        /// The x-offset value for the translation operation.
        /// </summary>
        private MeasurementUnit offsetX;

        /// <summary>
        /// The y-offset value for the translation operation.
        /// </summary>
        private MeasurementUnit offsetY;

        #endregion
    }
}

/*
 * Re-exposes many base element properties so that writes go through change notifications. Most
 * setters compare first and do nothing when the value is unchanged. When it has changed, they
 * raise the changing event, write the value, invalidate the element where the display is affected
 * and then raise the changed event. RunTime and Availability are numeric views over text held in
 * base objects. Placing a unit on a diagram hides its data and design points and limits every
 * other point to one connection. A double-click picks the parameter dialog from a chain of runtime
 * type tests.
 */
using IxdaLio.DrariRix;
using DorvoTec;
using IxdaLio.Serialization;
using ValleDex;
using System;
using System.ComponentModel;
using System.Linq;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using System.Xml;
using System.Windows.Forms;

namespace ZenleTor
{
    /// <summary>
    /// Base for the JALTELIN process units. It re-exposes base properties so that each one raises a
    /// changing event and a changed event around its write, sets a default size, and on
    /// double-click opens the parameter dialog that matches the unit's runtime type.
    /// </summary>
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINProcessBase : PFDLibProcessUnitBase, IEquipmentCode
    {

        /// <summary>
        /// The changing event is raised before the write and the changed event after it. Neither is
        /// raised when the new value equals the current one, so assigning the same value twice
        /// fires the events only once.
        /// </summary>
        [Category("Crusher Parameters"), Description("Design factor for sizing calculations.")]
        public virtual new double DesignFactor
        {
            get { return base.DesignFactor; }
            set
            {
                if (base.DesignFactor != value)
                {
                    base.RaisePropertyChangingEvent("DesignFactor");
                    base.DesignFactor = value;
                    base.RaisePropertyChangedEvent("DesignFactor");
                }
            }
        }

        /// <summary>
        /// Stored as text in ProcessRunTime.Time. The getter returns 0 when that text does not
        /// parse as a double: "" and "abc" both read as 0, while "12.5" reads as 12.5.
        /// </summary>
        public virtual double RunTime
        {
            get
            {
                double number = 0;
                if (double.TryParse(ProcessRunTime.Time, out number))
                    return number;
                else return 0;
            }
            set
            {
                // The comparison is on string forms. Writing 12.5 when Time already holds "12.5"
                // raises no events, while stored text such as "abc" never matches and is replaced.
                if (ProcessRunTime.Time != value.ToString())
                {
                    base.RaisePropertyChangingEvent("RunTime");
                    base.ProcessRunTime.Time = value.ToString();
                    base.RaisePropertyChangedEvent("RunTime");
                }
            }
        }

        /// <summary>
        /// Works the same text round trip as RunTime, over ProcessAvailability.Percentage. Text
        /// that cannot be parsed reads as 0, and the setter skips the write when the string forms
        /// already match.
        /// </summary>
        public virtual double Availability
        {
            get
            {
                double number = 0;
                if (double.TryParse(ProcessAvailability.Percentage, out number))
                    return number;
                else return 0;
            }
            set
            {
                if (ProcessAvailability.Percentage != value.ToString())
                {
                    base.RaisePropertyChangingEvent("Availability");
                    base.ProcessAvailability.Percentage = value.ToString();
                    base.RaisePropertyChangedEvent("Availability");
                }
            }

        }

        /// <summary>
        /// Read-only re-exposure of the base ID so that it can carry the CycadJALTELINElement
        /// attribute.
        /// </summary>
        [CycadJALTELINElement]
        public new int ProcessUnitID { get { return base.ProcessUnitID; } }

        /// <summary>
        /// Subclasses override this code; the ball mill, for example, returns MLB.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode { get { return "PRC"; } }
        /// <summary>
        /// Backing text for ModelParameters, starting as "Model Parameters". Only that property's
        /// setter changes it.
        /// </summary>
        private string modelparameters = "Model Parameters";

        /// <summary>
        /// Base constructors run before subclass constructors. A subclass that assigns Size in its
        /// own constructor, as the ball mill does, therefore replaces this 1 m by 1 m default.
        /// </summary>
        public JALTELINProcessBase()
        {
            //default size    
            Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
        }

        #region Serialization

  

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="archive">The structured deserialization archive.</param>
        /// <remarks>
        ///     Used while deserializing a document.
        /// </remarks>
        [Description("Constructor.")]
        protected JALTELINProcessBase(StructuredDeserializationArchive archive)
            : base(archive) { }



        /// <summary>
        ///     Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // The version is written after the base data and read back at the same point in
            // DeserializeObjectInfo. The numbers here and in ReadVersion must change together or
            // the two sides stop matching.
            archive.WriteVersion(
                2/* major */,
                0/* minor */,
                0/* release */,
                8/* build */);
        }

        /// <summary>
        ///     Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(
                2/* major */,
                0/* minor */,
                0/* release */,
                8/* build */);

        }
        #endregion

        #region ----public methods----
        /// <summary>
        /// This is used to clone the object, used for aggregation and composition.
        /// This is an Internal method and should not be used externally.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion


        /// <summary>
        /// Nothing happens unless CanRaiseEvents returns true. The type tests run top to bottom and
        /// the first match wins, so a type that derives from one tested earlier gets that earlier
        /// dialog. Any exception while a dialog is built or shown is caught and dropped, so a
        /// double-click never throws to its caller.
        /// </summary>
        protected override void OnDoubleClick(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
                try
                {
                    // Each screen dialog takes its deck count as the second argument: 1, 2 or 3
                    // for the single, double and triple image types.
                    if (this is JALTELINBananaScreenSingleImage1)
                    {
                        var x = new JALTELINBananaScreenModelParametersForm(this, 1);
                        x.Text = "DalbeNix Banana Screen - 1 Deck";
                        // ShowDialog blocks until the modal form is dismissed. Close is then
                        // called only when the result is OK.
                        DialogResult result = x.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINBananaScreenDoubleImage1)
                    {
                        var x = new JALTELINBananaScreenModelParametersForm(this, 2);
                        x.Text = "DalbeNix Banana Screen - 2 Decks";
                        DialogResult result = x.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINBananaScreenTripleImage1)
                    {
                        var x = new JALTELINBananaScreenModelParametersForm(this, 3);
                        x.Text = "DalbeNix Banana Screen - 3 Decks";
                        DialogResult result = x.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINCrusherConeImage1)
                    {
                        var x = new JALTELINConeCrusherParametersForm(this);
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINCrusherJawImage1)
                    {
                        var x = new JALTELINJawCrusherParameterForms(this);
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINCrusherGyratoryImage1)
                    {
                        var x = new JALTELINGyratoryCrusherParametersForm(this);
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINCrusherHPGR)
                    {
                        var x = new FLSHPGRParametersForm(this);
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINAbonSizer)
                    {
                        var x = new JALTELINAbonParametersForm(this);
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINGrizzly)
                    {
                        // The grizzly uses the screen dialog with one deck, under its own title.
                        var x = new JALTELINBananaScreenModelParametersForm(this, 1);
                        x.Text = "DalbeNix Grizzly (1 Deck)";
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINVibratingScreenSingleImage1)
                    {
                        // Vibrating screens also use the screen dialog, with 1, 2 or 3 decks by
                        // type, like the banana screens above.
                        var x = new JALTELINBananaScreenModelParametersForm(this, 1);
                        x.Text = "DalbeNix Vibrating Screen - 1 Deck";
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINVibratingScreenDoubleImage1)
                    {
                        var x = new JALTELINBananaScreenModelParametersForm(this, 2);
                        x.Text = "DalbeNix Vibrating Screen - 2 Decks";
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINVibratingScreenTripleImage1)
                    {
                        var x = new JALTELINBananaScreenModelParametersForm(this, 3);
                        x.Text = "DalbeNix Vibrating Screen - 3 Decks";
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINFeederStockpile)
                    {
                        // The stockpile feeder never opens a dialog. It shows a message only when
                        // its output stream (the one drawn from its outlet, else its own) has zero
                        // flows. Once flows exist, a double-click does nothing.
                        ProcessStream outlet = new JALTELINHelperClass().GetOutputStreamsToUnit(this, Page);
                        if ((outlet ?? ((JALTELINFeederStockpile)this).OutputProcessStream).MBStream.FlowList.Count == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("Please use the 'Configure JALTELIN Streams' button on the ribbon to define the streams.", "Error", System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }
                    else if (this is JALTELINMillPump)
                    {
                        // Pump units of this type open their own parameter form and are handled
                        // here, before the mill branches.
                        var x = new JALTELINMillMaxPumpParameters(this);
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is JALTELINBallMill)
                    {
                        // The ball mill opens the same parameters form as FLSSAGMill in the next
                        // branch.
                        var x = new FLSSAGMillParametersForm(this);
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else if (this is FLSSAGMill)
                    {
                        var x = new FLSSAGMillParametersForm(this);
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }

                    else if (this is JALTELINCycloneBase)
                    {
                        // Reached by any type deriving from JALTELINCycloneBase that no earlier
                        // branch matched.
                        var x= new JALTELINCycloneParametersForm (this );
                        x.ShowDialog();
                        if (x.DialogResult == DialogResult.OK)
                        {
                            x.Close();
                        }
                    }
                    else
                    {
                        // The fallback form is constructed without the unit, so it gets nothing
                        // from this element.
                        JALTELINModelParameterForm mp = new JALTELINModelParameterForm();
                        mp.ShowDialog();
                        if (mp.DialogResult == DialogResult.OK)
                        {
                            mp.Close();
                        }
                    }
                    
                    
                }
                catch (Exception)
                {

                }

        }

        #region IEquipmentCode Members



        [Browsable(false)]
        public override string Description { get { return "JALTELINProcessBase"; } }

        [Category("Parameters"), Description("Installed and process power.")]
        public new MotorPowerAndUnit MotorPower
        {
            get
            {
                return base.MotorPower;
            }
            set
            {
                if (base.MotorPower != value)
                {
                    base.RaisePropertyChangingEvent("MotorPower", true);
                    base.MotorPower = value;
                    base.RaisePropertyChangedEvent("MotorPower", true);
                }
            }
        }





        #endregion
         
            

       

        /// <summary>
        /// The loop runs after the base has attached the unit. A point that a subclass adds after
        /// this method returns is neither hidden nor limited by it.
        /// </summary>
        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);
            this.AssignPaternity();
            foreach (ConnectionPoint mspoint in ConnectionPoints)
            {
                // Data and design points are hidden, and every other point gets a limit of one
                // connection.
                if (mspoint is DorvoTec.DataPoint || mspoint is DorvoTec.DesignPoint)
                    mspoint.SetVisibility(false);
                else mspoint.ConnectionsLimit = new MaxLimit(1);
            }
        }

        [Description("Set whether the unit is to be calculated."), CycadJALTELINElement(), Category("Calculation")]
        public new bool Active
        {
            get
            {
                return base.Active;
            }

            set
            {
                if (base.Active != value)
                {
                    base.RaisePropertyChangingEvent("Active");
                    base.Active = value;
                    base.RaisePropertyChangedEvent("Active");
                }
            }
        }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing this property. The setter stores any string,
        /// null included, and raises no events.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        [Category("Calculation"), Description("Edit parameters."), IxdaLio.DrariRix.Hookable(true), InvalidateOnChanged(true), System.ComponentModel.MergableProperty(false), CycadJALTELINElement()]
        [System.ComponentModel.Editor(typeof(FLSUIModelParameterEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ModelParameters
        {
            get
            {
                return modelparameters;
            }

            set
            {
                modelparameters = value;
            }
        }





        protected override void DrawShape(IRenderEngine engine)
        {
            // The element's Style is set on the graphics before the base draws, so the base
            // drawing picks it up.
            engine.Graphics.SetStyle(Style);
            base.DrawShape(engine);
        }

        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // Only forwards to the base; the ball mill's own XmlProcessUnit hides this one instead
            // of overriding it.
            base.XmlProcessUnit(node, doc);
        }




        /// <summary>
        /// Gets or sets the collection of connection points. 
        /// </summary>
        [Description("Sets the values for the Connection Points."), DorvoTec.CycadElement()]
        [InvalidateOnChanged(true)]
        public new ConnectionPointCollection ConnectionPoints
        {
            get
            {
                return base.ConnectionPoints;
            }
        }





        [Category("Process Unit"), Description("The equipment number or tag."), Hookable(true), RecordableAttribute(true), InvalidateOnChanged(true), RefreshProperties(RefreshProperties.All), CycadJALTELINElement()]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                // Reading this property has a side effect: each get copies the tag from the base
                // object into EquipmentTag.
                this.EquipmentTag = base.EquipmentTagAndPosition.EquipmentTag;

                return base.EquipmentTagAndPosition;
            }
            // There is no equality check: every assignment raises both events under the name
            // "EquipmentTagNew" and invalidates the element between them.
            set
            {

                this.RaisePropertyChangingEvent("EquipmentTagNew", false);
                base.EquipmentTagAndPosition = value;
                this.Invalidate();
                this.RaisePropertyChangedEvent("EquipmentTagNew", false);
            }
        }

        [Category("Process Unit"), Description("The equipment number or tag."), Hookable(true), RecordableAttribute(true), InvalidateOnChanged(true), RefreshProperties(RefreshProperties.All), CycadJALTELINElement()]
        public new EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType
        {

            get
            {
                return base.EquipmentDescriptionAndType;
            }
            // Uses the same unguarded pattern as EquipmentTagAndPosition, with events named
            // "EquipmentDescriptionAndTypeNew".
            set
            {
                this.RaisePropertyChangingEvent("EquipmentDescriptionAndTypeNew", false);
                base.EquipmentDescriptionAndType = value;
                this.Invalidate();
                this.RaisePropertyChangedEvent("EquipmentDescriptionAndTypeNew", false);
            }
        }

        [Category("Appearance"), Description("Text description that is drawn when the unit is drawn as a block."), InvalidateOnChanged(true)]
        public new string Text
        {
            get
            {
                return base.Text;
            }
            // The element is invalidated before the changed event, so listeners see it already
            // marked for redraw.
            set
            {
                if (base.Text != value)
                {
                    base.RaisePropertyChangingEvent("Text", false);
                    base.Text = value;
                    this.Invalidate();
                    base.RaisePropertyChangedEvent("Text", false);
                }
            }
        }
        [Category("Appearance"), Description("Draw the unit as standard, a block, or image."), InvalidateOnChanged(true)]
        public new eDrawingSelection DrawingSelection
        {
            get { return base.DrawingSelection; }
            // The events use "Drawing Selection" with a space, not the property name, so any
            // listener must match that exact string.
            set
            {
                if (base.DrawingSelection != value)
                {
                    base.RaisePropertyChangingEvent("Drawing Selection");
                    base.DrawingSelection = value;
                    this.Invalidate();
                    
                    base.RaisePropertyChangedEvent("Drawing Selection");
                }
            }
        }
        [Category("Appearance"), Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram"), InvalidateOnChanged(true)]
        public new ImageDescriptor Image
        {
            // Returns null when no picture exists. The setter then ignores the value, so an image
            // can be swapped only on a unit that already has a picture.
            get
            {
                if (base.ElePicture == null)
                    return null;
                else
                    return base.ElePicture.Image;
            }
            set
            {
                if (base.ElePicture != null && base.ElePicture.Image != value)
                    base.ElePicture.Image = value;
            }
        }
        [Category("Appearance"), Description("Set the layer to which this drawing element belongs."), InvalidateOnChanged(true)]
        public new ElementLayerCollection Layers
        {
            // The property has a getter only; layers are changed through the returned collection.
            get { return base.Layers; }
        }
        [Category("Appearance"), Description("Size"), InvalidateOnChanged(true)]
        public new Size2D Size
        {
            get { return base.Size; }
            // The events are raised under the name "Element Size".
            set
            {
                if (base.Size != value)
                {
                    base.RaisePropertyChangingEvent("Element Size", false);
                    base.Size = value;
                    this.Invalidate();
                    base.RaisePropertyChangedEvent("Element Size", false);
                }
            }
        }
        [Category("Appearance"), Description("Transparency"), InvalidateOnChanged(true)]
        public new float Transparency
        {
            get { return base.Opacity; }
            set
            {
                if (base.Opacity != value)
                {
                    base.RaisePropertyChangingEvent("Opacity", false);
                    base.Opacity = value;
                    if (base.ElePicture != null)
                    {
                        var imageIcon = base.ElePicture.Image;
                    }
                    this.Invalidate();
                    base.RaisePropertyChangedEvent("Opacity", false);
                }
            }
        }
    }
}

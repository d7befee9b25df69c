/*
 * Defines a diagram process unit derived from SeparatorBase that splits a feed into a top and a
 * bottom product, together with the property-grid editor that edits its phase separation data.
 * When the unit is added to a diagram, it reshapes the inherited connection points: it drops the
 * wash points, renames the outlets to Tops and Bottoms, and then pins them to the sides of its
 * symbol. The Parameters property holds no data of its own. It gives the property grid a row whose
 * modal editor opens a PhaseSeparationForm and writes the result back to the unit's
 * PhaseSeparationsList. Most inherited calculation properties are overridden only to hide them
 * from the grid.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;


using DorvoTec;

namespace ValleDex
{

    // ---------------------------------------------------
    // ---------- Phase Splitter
    // ---------------------------------------------------

    /// <summary>
    /// A process unit.
    /// </summary>
    [CustomElementType("PhaseSplitter", "Morgan","Steady State")]
    [Description("PhaseSplitter")]
    [CycadElement("PhaseSplitter")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class PhaseSplitter : SeparatorBase
    {
        #region Global Variables
        public ArrayList connectedProcessStreams;

        /// <summary>
        /// A fixed label shown in the property grid row. The row exists to host the modal editor,
        /// and this string is not used in any calculation here.
        /// </summary>
        private string parameters = "Parameters";
        #endregion

        #region Constructor, Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PhaseSplitter"/> class.
        /// </summary>
        public PhaseSplitter()
        {
            // The default footprint is 0.5 m by 0.5 m. DrawSymbol works from BoundingRectangle, so
            // the symbol follows any later resize.
            Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter), new MeasurementUnit(0.5, MeasurementUnitType.Meter));
        }
        #endregion

        #region Serialization / Deserialization, ICloneable, IDispose

        /// <summary>
        ///   Constructor.
        /// </summary>
        /// <param name = "archive"></param>
        [Description("Constructor.")]
        protected PhaseSplitter(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        ///   Serializes the object info part for the element.
        /// </summary>
        /// <param name = "archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base part is written first and the version marker after it, because
            // DeserializeObjectInfo reads in exactly this order. This class writes nothing of its
            // own beyond the version marker.
            base.SerializeObjectInfo(archive);

            archive.WriteVersion((byte)2, (byte)0, (byte)0, (byte)1);
        }

        /// <summary>
        ///   Deserializes the object info part for the element.
        /// </summary>
        /// <param name = "archive"></param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Reads the marker written by SerializeObjectInfo. Any data added to the write side
            // must be read back here in the same order, after this call.
            archive.ReadVersion(2, 0, 0, 1);
        }

        /// <summary>
        /// Clone internal data of the diagram.
        /// </summary>
        /// <param name="shallowCopy">The new shallow copy.</param>
        /// <param name="resetNontransferableData">Resets untransferable data.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // There is no state of its own to copy, so cloning is left entirely to the base class.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Properties

        /// <summary>
        /// A placeholder row for the property grid. XmlIgnore keeps it out of XML serialization,
        /// and the Editor attribute attaches UIPhaseSplitterParameterEventEditor, whose modal
        /// dialog edits the phase separations rather than this string.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Category("Calculation")]
        [Description("Edit split fractions.")]
        [Hookable(true)]
        [InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement]
        [Editor(typeof(UIPhaseSplitterParameterEventEditor), typeof(UITypeEditor))]
        public string Parameters 
        { 
            get
            {
                return parameters;
            } 
            set
            {
                parameters = value;
            }
        }
        

        #endregion

        #region Methods
        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="engine">The engine.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The vector symbol is a fallback, drawn only when no picture is assigned or the
            // picture has no image. The base drawing runs in both cases, after the symbol.
            if (ElePicture == null || ElePicture.Image == null)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws the symbol.
        /// </summary>
        /// <param name="engine">The engine.</param>
        protected void DrawSymbol(IRenderEngine engine)
        {
            // Draws the outline box and half an ellipse whose bounding box is the element's box
            // shifted down by half its height. For a box at X=0, Y=0 that is 10 wide and 10 high,
            // the arc box sits at (0, 5) with size 10 by 10, and the arc starts at 180 degrees and
            // sweeps 180 degrees.
            Point2D point = new Point2D();
            Rendering.DrawRectangle(engine, BoundingRectangle);
            point.X = BoundingRectangle.X;
            point.Y = BoundingRectangle.Center.Y;
            Arc a = new Arc(new Rectangle2D(point, new Size2D(BoundingRectangle.Width, BoundingRectangle.Height)), 180, 180);
            Rendering.DrawGeometryPrimitive(engine, a);
        }
        #endregion

        #region IElement Members

        /// <summary>
        /// When the element is added to the document this method is called.
        /// </summary>
        /// <param name="document">The document.</param>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // Adds the inherited outputA point only when no point named Separated exists. This
            // check must run before the renames below, because afterwards that point is named
            // Tops.
            if (!ConnectionPoints.Contains("Separated"))
            {
                ConnectionPoints.Add(outputA);
            }
            // The wash inlets inherited from the base separator are removed from this unit.
            RemoveConnectionPointName("Wash");
            RemoveConnectionPointName("Wash Water");
            
            // The renames must run before PositionConnectionPoints, which looks points up by their
            // new names, Tops and Bottoms.
            ReplaceConnectionPointName("Outlet", "Bottoms");
            ReplaceConnectionPointName("Separated", "Tops");
            
            PositionConnectionPoints();

            // Coloring runs after all additions, removals and renames, so every final point gets
            // colored.
            ColorAllConnectionPoints();
            // Reading EquipmentTagAndPosition also copies its tag into EquipmentTag (see the
            // getter below). The tag label is then hidden on the drawing.
            EquipmentTagAndPosition.DisplayTag = false;
        }


        /// <summary>
        /// Positions the connection points.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Nothing is placed unless the unit has an inlet named Inlet or Inlet1. In block mode,
            // placement is delegated to the base. Otherwise each named point that exists is pinned
            // to a side: Inlet left, Outlet right, Tops top, Bottoms bottom. With only Inlet1
            // present, the non-block branch places the outlets and leaves Inlet1 where it is.
            if (ConnectionPoints.Contains("Inlet") || ConnectionPoints.Contains("Inlet1"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                    }

                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Right;
                    }
                    if (ConnectionPoints.Contains("Tops"))
                    {
                        ConnectionPoints["Tops"].PositionType = ElementPointPositionType.Top;
                    }
                    if (ConnectionPoints.Contains("Bottoms"))
                    {
                        ConnectionPoints["Bottoms"].PositionType = ElementPointPositionType.Bottom;
                    }

                }
            }
        }

        #endregion

        #region Hidden Properties

        /// <summary>
        /// Browsable(false) removes the row from the grid, and the getter always returns an empty
        /// string, so the reaction editor has nothing to show.
        /// </summary>
        [Browsable(false)]
        [Editor(typeof(UIReactionEventEditor), typeof(UITypeEditor))]
        public override string Reactions
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// The getter returns the base list whether or not it is null. The setter raises the
        /// changing and changed events, passing true as the extra argument, only when the new value
        /// differs from the base value.
        /// </summary>
        [Browsable(false)]
        public override ReactionExtList ReactionList
        {
            get
            {
                if (base.ReactionList != null)
                {
                    return base.ReactionList;
                }
                return null;
            }
            set
            {
                if (base.ReactionList != value)
                {
                    RaisePropertyChangingEvent("ReactionList", true);
                    base.ReactionList = value;
                    RaisePropertyChangedEvent("ReactionList", true);
                }
            }
        }

        /// <summary>
        /// Setters in this region follow one pattern: compare with the base value, and only on a
        /// change raise the changing event, store the value, then raise the changed event.
        /// Listeners therefore see the change announced before the store, and assigning an equal
        /// value produces no events.
        /// </summary>
        [Browsable(false)]
        public override eEnergyBalance EnergyBalance
        {
            get
            {
                return base.EnergyBalance;
            }
            set
            {
                if (base.EnergyBalance != value)
                {
                    RaisePropertyChangingEvent("EnergyBalance");
                    base.EnergyBalance = value;
                    RaisePropertyChangedEvent("EnergyBalance");
                }
            }
        }

        [Browsable(false)]
        public override EnergyRateAndUnit HeatTransferDuty
        {
            get
            {
                return base.HeatTransferDuty;
            }
            set
            {
                if (base.HeatTransferDuty != value)
                {
                    RaisePropertyChangingEvent("HeatTransferDuty");
                    base.HeatTransferDuty = value;
                    RaisePropertyChangedEvent("HeatTransferDuty");
                }
            }
        }

        [Browsable(false)]
        public override EvaporationRateAndUnit EvaporationRate
        {
            get
            {
                return base.EvaporationRate;
            }
            set
            {
                if (base.EvaporationRate != value)
                {
                    RaisePropertyChangingEvent("EvaporationRate");
                    base.EvaporationRate = value;
                    RaisePropertyChangedEvent("EvaporationRate");
                }
            }
        }

        /// <summary>
        /// Volume, like ReactionList, passes true as the second event argument, whereas the other
        /// hidden properties pass nothing or false.
        /// </summary>
        [Browsable(false)]
        public override VolumeAndUnit Volume
        {
            get
            {
                return base.Volume;
            }
            set
            {
                if (base.Volume != value)
                {
                    RaisePropertyChangingEvent("Volume", true);
                    base.Volume = value;
                    RaisePropertyChangedEvent("Volume", true);
                }
            }
        }

        [Browsable(false)]
        public override EnergyLoss HeatLoss
        {
            get
            {
                return base.HeatLoss;
            }
            set
            {
                if (base.HeatLoss != value)
                {
                    RaisePropertyChangingEvent("HeatLoss");
                    base.HeatLoss = value;
                    RaisePropertyChangedEvent("HeatLoss");
                }
            }
        }

        [Browsable(false)]
        public override Shaftwork ShaftWork
        {
            get
            {
                return base.ShaftWork;
            }
            set
            {
                if (base.ShaftWork != value)
                {
                    RaisePropertyChangingEvent("ShaftWork");
                    base.ShaftWork = value;
                    RaisePropertyChangedEvent("ShaftWork");
                }
            }
        }

        /// <summary>
        /// The three connection point collections are replaced without raising any property events,
        /// unlike the other hidden setters.
        /// </summary>
        [Browsable(false)]
        public override ConnectionPointCollection Datapoints
        {
            get
            {
                return base.Datapoints;
            }
            set
            {
                if (base.Datapoints != value)
                {
                    base.Datapoints = value;
                }
            }
        }

        [Browsable(false)]
        public override ConnectionPointCollection ControllerPoints
        {
            get
            {
                return base.ControllerPoints;
            }
            set
            {
                if (base.ControllerPoints != value)
                {
                    base.ControllerPoints = value;
                }
            }
        }

        [Browsable(false)]
        public override ConnectionPointCollection DesignPoints
        {
            get
            {
                return base.DesignPoints;
            }
            set
            {
                if (base.DesignPoints != value)
                {
                    base.DesignPoints = value;
                }
            }
        }

        /// <summary>
        /// Equipment tag and position.
        /// </summary>
        [Browsable(false)]
        public override EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            // Every read copies the tag into EquipmentTag as a side effect, keeping the plain
            // EquipmentTag in step with the tag object.
            get
            {
                EquipmentTag = base.EquipmentTagAndPosition.EquipmentTag;
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // The events are raised on every assignment, even for an unchanged value, and
                // under the name EquipmentTag rather than the property's name. Invalidate queues a
                // redraw so the tag display updates.
                RaisePropertyChangingEvent("EquipmentTag", false);
                base.EquipmentTagAndPosition = value;
                Invalidate();
                RaisePropertyChangedEvent("EquipmentTag", false);
            }
        }
        
        [Browsable(false)]
        public override EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType 
        {
            get
            {
                // Same side effect as the tag getter: EquipmentDescription is refreshed from the
                // base object on every read.
                EquipmentDescription = base.EquipmentDescriptionAndType.EquipmentDescription;
                return base.EquipmentDescriptionAndType;
            }
            set
            {
                RaisePropertyChangingEvent("EquipmentDescriptionAndType", false);
                base.EquipmentDescriptionAndType = value;
                Invalidate();
                RaisePropertyChangedEvent("EquipmentDescriptionAndType", false);
            }
        }


        [Browsable(false)]
        public override int NumberOf
        {
            get
            {
                return base.NumberOf;
            }
            set
            {
                // The events are raised on every assignment, with no equality check.
                RaisePropertyChangingEvent("NumberOf", false);
                base.NumberOf = value;
                RaisePropertyChangedEvent("NumberOf", false);
            }
        }

        #endregion

        #region External Call Methods
        /// <summary>
        /// Returns the constant 1 without examining any design data.
        /// </summary>
        public int ProcessDesignCriteria()
        {
            return 0 + 1;
        }

        #endregion

        #region XML Methods

        /// <summary>
        /// Adds nothing to the base XML output, so the phase separation data is not written here.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
        #endregion
    }

    /// <summary>
    /// UI Parameters EventEditor.
    /// </summary>
    public class UIPhaseSplitterParameterEventEditor : UITypeEditor
    {
        /// <summary>
        /// Gets the editor style.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The editor style.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Offers the modal dialog button only when the grid supplies an instance to edit. With
            // no context or no instance, the row is not editable through this editor.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Shows the dialog only for SeparatorBase instances, seeded with the instance and its
            // GetTops string. On OK, the form's PhaseSeparationsList is assigned to the instance
            // through IPhaseSeparator, so the instance must implement that interface or the cast
            // throws. The string value is returned unchanged in every path: the real result is the
            // side effect on the instance, and RefreshProperties.All makes the grid reread every
            // property afterwards.
            object instance = context.Instance;
            if (instance is SeparatorBase)
            {
                string tops = ((SeparatorBase)instance).GetTops();
                
                PhaseSeparationForm reactionForms = new PhaseSeparationForm(instance, tops);
                // ShowDialog blocks until the form closes, so DialogResult is read only after the
                // user has finished.
                reactionForms.ShowDialog();
                
                if (reactionForms.DialogResult == DialogResult.OK)
                {
                    ((IPhaseSeparator)instance).PhaseSeparationsList = reactionForms.PhaseSeparationsList;
                    
                    reactionForms.Close();
                    return value;

                }
            }
            return value;

        }

        /// <summary>
        /// Gets the paint value supported.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>If supported: true</returns>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // Always true, so the grid reserves a swatch next to the value and calls PaintValue.
            return true;
        }

        /// <summary>
        /// Paints the value.
        /// </summary>
        /// <param name="e">The <see cref="System.Drawing.Design.PaintValueEventArgs"/> instance containing the event data.</param>
        public override void PaintValue(PaintValueEventArgs e)
        {

            // Loads the embedded bitmap named Resources.Images.Parameters.bmp from the assembly
            // and namespace of UIParameterEventEditor, then stretches it over the full swatch
            // bounds supplied by the grid.
            Image image = new Bitmap(typeof(UIParameterEventEditor), "Resources.Images.Parameters.bmp");
            Rectangle rect = new Rectangle();
            rect.Height = e.Bounds.Height;
            rect.Width = e.Bounds.Height;
            e.Graphics.DrawImage(image, e.Bounds);
        }
    }
}

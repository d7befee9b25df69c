/*
 * Draws a process-flow library element with an equipment tag label and an optional description
 * label, and saves and restores the settings behind them. DrawShape renders the body as a block or
 * an image, then calls DrawTagText, then DrawDescription. DrawTagText computes the tag box through
 * TagRect and stores it in the tagRect field, and DrawDescription places its text relative to that
 * stored box through DescPoint, so the tag has to be drawn first. The tag settings live in an
 * EquipmentTagAndPositionNew object and the description settings in an
 * EquipmentDescriptionAndTypeNew object, and the simple properties forward to them. Serialization
 * writes both objects plus the last rendered tag element, and older archives are read into legacy
 * types and copied field by field into the current ones.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using DorvoTec;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace ValleDex
{
    /// <summary>
    /// Library element base that adds an equipment tag and a description label to PFDLibBase
    /// drawing; the friendly names and the two grouped settings properties are virtual so a
    /// subclass can replace them.
    /// </summary>
    public class PFDLibTagBase : PFDLibBase, ILibTagBase, IEquipmentTag
    {
        /// <summary>
        /// Last tag box computed by DrawTagText, in world units; DrawDescription reads it, so it
        /// only stays current while a tag is actually being drawn.
        /// </summary>
        protected Rectangle2D tagRect = new Rectangle2D();

        private EquipmentDescriptionAndType equipmentDescriptionAndTypeOld = new EquipmentDescriptionAndType();
        private EquipmentTagAndPosition equipmentTagAndPositionOld = new EquipmentTagAndPosition();

        /// <summary>
        /// Current settings objects read by every property, drawing method, clone and serialization
        /// path; they are replaced wholesale by the property setters or by deserialization.
        /// </summary>
        private EquipmentDescriptionAndTypeNew equipmentDescriptionAndType = new EquipmentDescriptionAndTypeNew();
        private EquipmentTagAndPositionNew equipmentTagAndPosition = new EquipmentTagAndPositionNew();
        /// <summary>
        /// Last tag text seen by HasEqTagTextChanged; it starts empty, so the first non-empty tag
        /// counts as a change.
        /// </summary>
        private string equipmentTag = "";

        /// <summary>
        /// Tag element rebuilt on each draw of a visible tag, serialized and exposed through
        /// TagRectangle; eleRectDes is the matching description element, rebuilt in DrawDescription
        /// and never written to the archive.
        /// </summary>
        private ElementRectangle eleRectTag = new ElementRectangle();
        private ElementRectangle eleRectDes = new ElementRectangle();

        #region Serialization

        /// <summary>
        /// Default Constructor.
        /// </summary>
        [Description("Default Constructor.")]
        public PFDLibTagBase() : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected PFDLibTagBase(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base part goes first; DeserializeObjectInfo reads in the same order, so the
            // sequence of base data, version, tag settings, description settings and tag element
            // must stay aligned on both sides.
            base.SerializeObjectInfo(archive);

            // Write a version number//
            archive.WriteVersion(2, 0, 0, 6);

            // Write the serialized objects //
            archive.WriteObject(this.equipmentTagAndPosition);
            archive.WriteObject(this.equipmentDescriptionAndType);
            // Writing the last rendered tag element means a loaded element returns it from
            // TagRectangle before it is redrawn.
            archive.WriteObject(this.eleRectTag);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Read the version number
            int archiveFormatDescription = archive.ReadVersion(2, 0, 0, 6);
            if(archiveFormatDescription > DottedVersion.BuildVersion(1, 0, 0, 3))
            {
                // The as casts yield null when the stored object is of another type.
                this.equipmentTagAndPosition = archive.ReadObject() as EquipmentTagAndPositionNew;
                this.equipmentDescriptionAndType = archive.ReadObject() as EquipmentDescriptionAndTypeNew;
            }
            else
            {
                // Legacy archives are read into the old types, and their fields are then copied
                // into the freshly constructed current objects; any setting not copied here keeps
                // the default of the new object.
                this.equipmentTagAndPositionOld = archive.ReadObject() as EquipmentTagAndPosition;
                this.equipmentDescriptionAndTypeOld = archive.ReadObject() as EquipmentDescriptionAndType;

                this.equipmentTagAndPosition.BorderShape = equipmentTagAndPositionOld.BorderShape;
                this.equipmentTagAndPosition.DisplayTag = equipmentTagAndPositionOld.DisplayTag;
                this.equipmentTagAndPosition.EquipmentTag = equipmentTagAndPositionOld.EquipmentTag;
                this.equipmentTagAndPosition.LineWeight = equipmentTagAndPositionOld.LineWeight;
                this.equipmentTagAndPosition.Position = equipmentTagAndPositionOld.Position;
                this.equipmentTagAndPosition.TagSpacing = equipmentTagAndPositionOld.TagSpacing;

                this.equipmentDescriptionAndType.AddDescriptionToTag = equipmentDescriptionAndTypeOld.AddDescriptionToTag;
                this.equipmentDescriptionAndType.EquipmentDescription = equipmentDescriptionAndTypeOld.EquipmentDescription;
                this.equipmentDescriptionAndType.EquipmentType = equipmentDescriptionAndTypeOld.EquipmentType;
            }                        
            // The tag element follows the two settings objects in both layouts.
            this.eleRectTag = archive.ReadObject() as ElementRectangle;

            if (archiveFormatDescription == DottedVersion.BuildVersion(2, 0, 0, 5))
            {
                archive.ReadObject();
            }
        }
        #endregion Serialization

        #region Clone
        /// <summary>
        /// Completes a copy made by the base class. After the base copies its own state, the two
        /// settings objects are cloned, so editing the tag or description of the copy leaves the
        /// original unchanged.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // A copy of another type has no tag fields to fill, so nothing more is done.
            if (!(shallowCopy is PFDLibTagBase))
                return;

            (shallowCopy as PFDLibTagBase).equipmentTagAndPosition = (EquipmentTagAndPositionNew)equipmentTagAndPosition.Clone();
            (shallowCopy as PFDLibTagBase).equipmentDescriptionAndType = (EquipmentDescriptionAndTypeNew)equipmentDescriptionAndType.Clone();
            (shallowCopy as PFDLibTagBase).eleRectTag = (ElementRectangle)eleRectTag;
        }

        #endregion Clone

        #region Drawing features

        #region New Tag drawing features
        /// <summary>
        /// Default label that DrawShape uses as the description when none is set. It is hidden from
        /// the property grid and virtual so a subclass can supply its own name.
        /// </summary>
        [Browsable(false)]
        public virtual string FriendlyProcessName
        {
            get
            {
                return "Process Unit";
            }
        }

        /// <summary>
        /// Longer display name; this base returns the same text as FriendlyProcessName.
        /// </summary>
        [Browsable(false)]
        public virtual string FriendlyFullProcessName
        {
            get
            {
                return "Process Unit";
            }
        }

        /// <summary>
        /// Returns the element last built by DrawTagText or read from the archive, not a recomputed
        /// one; before the first draw or load it is the empty element created with the object.
        /// </summary>
        public ElementRectangle TagRectangle
        {
            get
            {
                return eleRectTag;
            }
        }



        /// <summary>
        /// These simple properties read and write through the current settings objects, so
        /// replacing EquipmentTagAndPosition or EquipmentDescriptionAndType changes what they
        /// return.
        /// </summary>
        public string EquipmentTag
        {
            get
            {
                return equipmentTagAndPosition.EquipmentTag;
            }
            set
            {
                equipmentTagAndPosition.EquipmentTag = value;
            }
        }

        public eEquipmentTagPosition Position
        {
            get
            {
                return equipmentTagAndPosition.Position;
            }
            set
            {
                equipmentTagAndPosition.Position = value;
            }
        }

        public string EquipmentDescription
        {
            get
            {
                return equipmentDescriptionAndType.EquipmentDescription;
            }
            set
            {
                // Assigns only when the text differs, so setting the same value leaves the
                // settings object untouched.
                if (equipmentDescriptionAndType.EquipmentDescription != value)
                {
                    equipmentDescriptionAndType.EquipmentDescription = value;
                }
            }
        }

        public string EquipmentType
        {
            get
            {
                return equipmentDescriptionAndType.EquipmentType;
            }
            set
            {
                if (equipmentDescriptionAndType.EquipmentType != value)
                {
                    equipmentDescriptionAndType.EquipmentType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the EquipmentTagAndPosition
        /// </summary>
        [Category("Process Unit"),
        Description("The equipment number or tag.")]
        [CycadElement]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [RefreshProperties(RefreshProperties.All)]
        public virtual EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                // Reading the property writes the tag back to itself through EquipmentTag before
                // returning. The object returned is the live one, so edits made on it take effect
                // directly and bypass this setter and its change events.
                this.EquipmentTag = this.equipmentTagAndPosition.EquipmentTag;
                
                return this.equipmentTagAndPosition;
            }
            set
            {
                // The changing and changed notifications are raised before and after the swap, and
                // the swap happens even when the same object is assigned again.
                RaisePropertyChangingEvent("EquipmentTagAndPosition", true);
                this.equipmentTagAndPosition = value;

                RaisePropertyChangedEvent("EquipmentTagAndPosition", true);
            }
        }

        /// <summary>
        /// Gets or sets the EquipmentDescriptionAndType
        /// </summary>
        [Category("Process Unit"),
        Description("The equipment number or tag.")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [CycadElement]
        [RefreshProperties(RefreshProperties.All)]
        public virtual EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType
        {
            get
            {
                this.EquipmentDescription = equipmentDescriptionAndType.EquipmentDescription;
                return this.equipmentDescriptionAndType;
            }
            set
            {
                // Unlike EquipmentTagAndPosition, this setter skips both the events and the
                // assignment when value is not different from the current object by !=.
                if (value != this.equipmentDescriptionAndType)
                {
                    this.RaisePropertyChangingEvent("EquipmentDescriptionAndType", true);

                    this.equipmentDescriptionAndType = value;
                    this.RaisePropertyChangedEvent("EquipmentDescriptionAndType", true);

                }
            }
        }
        
        /// <summary>
        /// True only when the tag has text and its DisplayTag flag is set; DrawTagText draws
        /// nothing otherwise.
        /// </summary>
        private bool HasEqTagText()
        {
            return (equipmentTagAndPosition.EquipmentTag.Length > 0 && equipmentTagAndPosition.DisplayTag);
        }

        /// <summary>
        /// Compares against the cached tag and updates the cache, so a changed tag is reported once
        /// and the next call returns false.
        /// </summary>
        private bool HasEqTagTextChanged()
        {
            if (equipmentTagAndPosition.EquipmentTag != equipmentTag)
            {
                equipmentTag = equipmentTagAndPosition.EquipmentTag;
                return true;
            }

            return false;
        }

        protected override void DrawShape(IRenderEngine engine)
        {

            // An empty description is replaced with FriendlyProcessName before drawing. This
            // changes the stored setting, so the replacement is also saved with the element.
            if (this.EquipmentDescriptionAndType.EquipmentDescription == "")
                this.EquipmentDescriptionAndType.EquipmentDescription = FriendlyProcessName;

            // Choose what to draw based on the current DrawingSelection.
            if (DrawingSelection == eDrawingSelection.Block)
            {
                // Block drawing wins. Image1 is used only when both the picture element and its
                // image exist, and when neither case applies no body is drawn here while the tag
                // and description still are.
                DrawAsABlock(engine);
            }
            else if (DrawingSelection == eDrawingSelection.Image1 &&
                ElePicture != null &&
                ElePicture.Image != null)
            {
                DrawImage(engine);
            }

            // The tag comes before the description because DrawDescription positions itself from
            // the tagRect that DrawTagText leaves behind. When no tag is shown, the rectangle from
            // an earlier draw, or the initial empty one, is used.
            DrawTagText(engine);
            DrawDescription(engine);

        }
        /// <summary>
        /// Places a box of the given text size beside the element's bounding rectangle, treating
        /// PinPoint as its centre, with TagSpacing as the gap, according to Position. With the pin
        /// at (50, 50) mm, a 20 by 10 mm body, 8 by 4 mm text and 2 mm spacing, BottomCenter gives
        /// Y = 50 + 5 + 2 = 57 and X = 50 - 4 = 46.
        /// </summary>
        public Rectangle2D TagRect(IRenderEngine engine, Size2D textSize)
        {
            Rectangle2D tagRect = new Rectangle2D();

            tagRect.Width = textSize.Width;
            tagRect.Height = textSize.Height;

            MeasurementUnit dSpace = equipmentTagAndPosition.TagSpacing;

            if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomCenter)
            {
                tagRect.Y = (PinPoint.Location.Y + BoundingRectangle.Height / 2 + dSpace);
                tagRect.X = PinPoint.Location.X - textSize.Width / 2;
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomLeft)
            {
                tagRect.Y = (PinPoint.Location.Y + BoundingRectangle.Height / 2 + dSpace);
                // Left positions put the text's right edge one spacing left of the body; with the
                // numbers above, X = 50 - 10 - 8 - 2 = 30.
                tagRect.X = PinPoint.Location.X - BoundingRectangle.Width / 2 - textSize.Width - dSpace;
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomRight)
            {
                tagRect.Y = (PinPoint.Location.Y + BoundingRectangle.Height / 2 + dSpace);
                tagRect.X = (PinPoint.Location.X + BoundingRectangle.Width / 2 + dSpace);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.TopCenter)
            {
                // Top positions also subtract the text height, so the box's bottom sits one
                // spacing above the body; with the numbers above, Y = 50 - 5 - 4 - 2 = 39.
                tagRect.Y = (PinPoint.Location.Y - BoundingRectangle.Height / 2 - textSize.Height - dSpace);
                tagRect.X = (PinPoint.Location.X - textSize.Width / 2);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.TopLeft)
            {
                tagRect.Y = (PinPoint.Location.Y - BoundingRectangle.Height / 2 - textSize.Height - dSpace);
                tagRect.X = (PinPoint.Location.X - BoundingRectangle.Width / 2 - textSize.Width - dSpace);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.TopRight)
            {
                tagRect.Y = (PinPoint.Location.Y - BoundingRectangle.Height / 2 - textSize.Height - dSpace);
                tagRect.X = (PinPoint.Location.X + BoundingRectangle.Width / 2 + dSpace);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.MiddleRight)
            {
                // Middle positions centre the text vertically on the pin.
                tagRect.Y = (PinPoint.Location.Y - textSize.Height / 2);
                tagRect.X = (PinPoint.Location.X + BoundingRectangle.Width / 2 + dSpace);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.MiddleLeft)
            {
                tagRect.Y = (PinPoint.Location.Y - textSize.Height / 2);
                tagRect.X = (PinPoint.Location.X - BoundingRectangle.Width / 2 - textSize.Width - dSpace);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.MiddleCentre)
            {
                // MiddleCentre overlaps the body, centred on the pin and pushed down by one
                // spacing. For None or any unlisted value, the position stays at the default of a
                // new Rectangle2D.
                tagRect.Y = (PinPoint.Location.Y - textSize.Height / 2 + dSpace);
                tagRect.X = (PinPoint.Location.X - textSize.Width / 2);
            }

            // The box is then grown through Inflate by 0.1 mm in width and nothing in height.
            Size2D size = new Size2D(new MeasurementUnit(0.1, MeasurementUnitType.Millimeter), new MeasurementUnit(0.0, MeasurementUnitType.Millimeter));
            tagRect.Inflate(size);

            return tagRect;

        }

        /// <summary>
        /// Returns the top-left corner for the description text, computed from the tag box rather
        /// than the body, so it follows the tag's placement. With a tag box at Y = 57 mm, 4 mm
        /// high, and 2 mm spacing, a bottom position gives Y = 57 + 4 + 2 = 63.
        /// </summary>
        public Point2D DescPoint(IRenderEngine engine, Rectangle2D tagRect, Size2D descTextSize)
        {
            Point2D point = new Point2D();
            MeasurementUnit dSpace = equipmentTagAndPosition.TagSpacing * 1;

            // A transparent round border is drawn as a circle wider than the box, so the gap grows
            // by a quarter of the tag box width; an 8 mm wide box adds 2 mm.
            if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Round_Transparent)
            {
                dSpace += tagRect.Width / 4;
            }
            
            // Centred positions centre the description on the tag, left positions align its right
            // edge with the tag's right edge, and right positions align its left edge with the
            // tag's left edge.
            if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomCenter)
            {
                point.Y = (tagRect.Y + tagRect.Height + dSpace);
                point.X = (tagRect.Center.X - descTextSize.Width / 2);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomLeft)
            {
                point.Y = (tagRect.Y + tagRect.Height + dSpace );
                point.X = (tagRect.Right - descTextSize.Width);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomRight)
            {
                point.Y = (tagRect.Y + tagRect.Height + dSpace);
                point.X = (tagRect.Left);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.TopCenter)
            {
                // TopCenter places the description above the tag, with 1.2 times the spacing as
                // the gap; every other position listed here places it below the tag box.
                point.Y = (tagRect.Top - descTextSize.Height - dSpace * 1.2);
                point.X = (tagRect.Center.X - descTextSize.Width / 2);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.TopLeft)
            {
                point.Y = (tagRect.Y + tagRect.Height + dSpace);
                point.X = (tagRect.Right - descTextSize.Width);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.TopRight)
            {
                point.Y = (tagRect.Y + tagRect.Height + dSpace);
                point.X = (tagRect.Left );
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.MiddleRight)
            {

                point.Y = (tagRect.Y + tagRect.Height + dSpace);
                point.X = (tagRect.Left);
            }
            else if (equipmentTagAndPosition.Position == eEquipmentTagPosition.MiddleLeft)
            {
                point.Y = (tagRect.Y + tagRect.Height + dSpace);
                point.X = (tagRect.Right - descTextSize.Width);
            }
            // MiddleCentre, None and any unlisted position leave the default Point2D.
            return point;
        }

        /// <summary>
        /// Builds and renders the tag as an ElementRectangle holding the tag text. It is styled
        /// from the element's own style with a white fill, no gradient and the tag's line weight,
        /// and its border is then shaped according to BorderShape. The new element and its box
        /// replace eleRectTag and tagRect. The method returns without drawing when HasEqTagText is
        /// false or Position is None.
        /// </summary>
        public void DrawTagText(IRenderEngine engine)
        {

            Font font;
            font = engine.Graphics.TextProperties.Font;
            String strim;
            strim = "";
            if (HasEqTagText())
            {
                if (equipmentTagAndPosition.Position == eEquipmentTagPosition.None)
                    return;

                strim = equipmentTagAndPosition.EquipmentTag;

                using (Style tagStyle = new Style())
                {
                    // The element style is copied first, and then the fill, alignment, weight and
                    // font are overridden; the font is a new instance built from the element
                    // font's name, size and style.
                    this.Style.CopyValue(tagStyle);

                    tagStyle.FillProperties.Color = Color.White;
                    // No gradient; the same is used below for eleRectTag.
                    tagStyle.FillProperties.GradientType = GradientType.None;

                    tagStyle.TextProperties.HorizontalAlignment = this.Style.TextProperties.HorizontalAlignment;
                    tagStyle.TextProperties.VerticalAlignment = this.Style.TextProperties.VerticalAlignment;

                    tagStyle.OutlineProperties.Weight = new LineWeight(equipmentTagAndPosition.LineWeight);

                    tagStyle.TextProperties.Font = new Font(this.Style.TextProperties.Font.Name, this.Style.TextProperties.Font.Size, this.Style.TextProperties.Font.Style);

                    engine.Graphics.SetStyle(tagStyle);

                    // Add a text element to the library element.
                    eleRectTag.Style.FillProperties.Color = tagStyle.FillProperties.Color;
                    eleRectTag.Style.FillProperties.GradientType = GradientType.None;
                    eleRectTag.Style.TextProperties.HorizontalAlignment = this.Style.TextProperties.HorizontalAlignment;
                    eleRectTag.Style.TextProperties.VerticalAlignment = this.Style.TextProperties.VerticalAlignment;
                    eleRectTag.Style.OutlineProperties.Weight = new LineWeight(equipmentTagAndPosition.LineWeight);
                    eleRectTag.Style.TextProperties.Font = new Font(this.Style.TextProperties.Font.Name, this.Style.TextProperties.Font.Size, this.Style.TextProperties.Font.Style);


                    Size2D size = Rendering.MeasureString(engine, strim);//this gives size in centimeter or millimiter
                    size.SetUnitType(MeasurementUnitType.Millimeter);

                    // A minimum width comes from measuring a two-character sample, or a
                    // three-character one for Ellipse and Circle borders. A tag narrower than the
                    // sample is widened to the sample's width, so a one-character tag still gets a
                    // box as wide as two characters, or three for those borders.
                    String checkExtra;
                    checkExtra = "55";
                    Size2D sizeBound = Rendering.MeasureString(engine, checkExtra);

                    if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Ellipse || equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Circle)
                    {
                        checkExtra = "555";
                        sizeBound = Rendering.MeasureString(engine, checkExtra);
                    }



                    sizeBound.SetUnitType(MeasurementUnitType.Millimeter);

                    // Both sizes are converted to millimetres before their widths are compared.
                    if (size.Width.Millimeter < sizeBound.Width.Millimeter)
                    {
                        size.Width = sizeBound.Width;
                    }

                    // The padded size is placed by TagRect and stored in the field that
                    // DrawDescription reads later.
                    tagRect = TagRect(engine, size);

                    eleRectTag = new ElementRectangle(tagRect);
                    eleRectTag.Behavior.Protection = Protection.Location;
                    eleRectTag.Behavior.Protection = Protection.None;

                    // The tag style is copied onto the new element, which replaces the element
                    // built on the previous draw.
                    tagStyle.CopyValue(eleRectTag.Style);
                    eleRectTag.Text = strim;
                    
                    engine.Graphics.SetStyle(tagStyle);

                    // None hides the outline. Circle keeps square corners with the element's
                    // outline colour, and Ellipse rounds the corners by half the measured text
                    // height, also using the element's outline colour.
                    if(equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.None)
                    {
                        eleRectTag.Style.OutlineProperties.Color = Color.Transparent;
                    }
                    else if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Circle)
                    {
                        eleRectTag.Style.OutlineProperties.Rounding = new MeasurementUnitExtended(new MeasurementUnit(0, MeasurementUnitType.Centimeter));
                        eleRectTag.Style.OutlineProperties.Weight = new LineWeight(equipmentTagAndPosition.LineWeight);
                        eleRectTag.Style.OutlineProperties.Color = Style.OutlineProperties.Color;
                    }
                    else if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Ellipse)
                    {
                        Size2D textSize = Rendering.MeasureString(engine, strim);

                        eleRectTag.Style.OutlineProperties.Rounding = new MeasurementUnitExtended(textSize.Height / 2);
                        eleRectTag.Style.OutlineProperties.Weight = new LineWeight(equipmentTagAndPosition.LineWeight);
                        eleRectTag.Style.OutlineProperties.Color = Style.OutlineProperties.Color;
                    }
                    else if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Round_Transparent)
                    {
                        // The transparent round variant renders a separate circle whose diameter
                        // is 1.2 times the text width, offset from the box location, and then
                        // makes the box itself see-through so only its text shows over the circle;
                        // text 10 mm wide gives a 12 mm circle.
                        Size2D textSize = Rendering.MeasureString(engine, strim);

                        ElementArc circle = new ElementArc(new Rectangle2D(new Point2D(eleRectTag.Location.X - (textSize.Width * 1.2) / 2, eleRectTag.Location.Y - (textSize.Height * .9) / 2), new Size2D((MeasurementUnit)(textSize.Width * 1.2), (MeasurementUnit)(textSize.Width * 1.2))), 0, 360);
                        circle.Render(engine);
                        eleRectTag.Style.OutlineProperties.Color = Color.Transparent;
                        eleRectTag.Style.FillProperties.Color = Color.Transparent;
                    }
                    else if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Circle_Transparent)
                    {
                        // Circle_Transparent renders an arc sized exactly to the measured text and
                        // again hides the box's fill and outline.
                        Size2D textSize = Rendering.MeasureString(engine, strim);

                        ElementArc circle = new ElementArc(new Rectangle2D(new Point2D(eleRectTag.Location.X - textSize.Width / 2, eleRectTag.Location.Y - textSize.Height / 2), textSize), 0, 360);
                        circle.Render(engine);
                        eleRectTag.Style.OutlineProperties.Color = Color.Transparent;
                        eleRectTag.Style.FillProperties.Color = Color.Transparent;
                    }

                    // Rendering comes after the border choices so the chosen outline and fill
                    // apply; afterwards the engine returns to the element's own style.
                    eleRectTag.Render(engine);

                    engine.Graphics.SetStyle(this.Style);
                }
            }

        }

        /// <summary>
        /// Draws the description, model and model type as uppercase text beside the tag when
        /// AddDescriptionToTag is set, in a font two size units smaller than the element's.
        /// </summary>
        public void DrawDescription(IRenderEngine engine)
        {
            string descriptionText = "";
            if (this.EquipmentDescriptionAndType.AddDescriptionToTag)
            {
                using (Style descStyle = new Style())
                {
                    Style.CopyValue(descStyle);

                    descStyle.TextProperties.Font = new Font(this.Style.TextProperties.Font.Name, this.Style.TextProperties.Font.Size - 2, this.Style.TextProperties.Font.Style);

                    // Alignment follows the side the description sits on: centred for centred
                    // tags, Far for left-side tags and Near for right-side tags. Other positions
                    // keep the alignment copied from the element style.
                    if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomCenter || equipmentTagAndPosition.Position == eEquipmentTagPosition.TopCenter)
                    {
                        descStyle.TextProperties.HorizontalAlignment = StringAlignment.Center;
                    }

                    if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomLeft || equipmentTagAndPosition.Position == eEquipmentTagPosition.MiddleLeft ||
                        equipmentTagAndPosition.Position == eEquipmentTagPosition.TopLeft)
                    {
                        descStyle.TextProperties.HorizontalAlignment = StringAlignment.Far;
                    }

                    if (equipmentTagAndPosition.Position == eEquipmentTagPosition.BottomRight || equipmentTagAndPosition.Position == eEquipmentTagPosition.MiddleRight ||
                        equipmentTagAndPosition.Position == eEquipmentTagPosition.TopRight)
                    {
                        descStyle.TextProperties.HorizontalAlignment = StringAlignment.Near;
                    }

                    descStyle.TextProperties.VerticalAlignment = this.Style.TextProperties.VerticalAlignment;

                    engine.Graphics.SetStyle(descStyle);
                    // The text starts as the uppercased description. The model goes on a second
                    // line only when it differs from the description ignoring case, and the model
                    // type follows after a space when it differs from the model by an exact
                    // comparison. For description Pump, model Centrifugal and type Multistage, the
                    // result is PUMP, a newline, then CENTRIFUGAL MULTISTAGE.
                    descriptionText = this.EquipmentDescriptionAndType.EquipmentDescription.ToUpper();

                    if (this.EquipmentDescriptionAndType.Model.Model.ToUpper() != this.EquipmentDescriptionAndType.EquipmentDescription.ToUpper())
                    {
                        descriptionText = descriptionText + "\n" + this.EquipmentDescriptionAndType.Model.Model.ToUpper();
                    }

                    if (this.EquipmentDescriptionAndType.Model.ModelType != this.EquipmentDescriptionAndType.Model.Model)
                    {
                        descriptionText = descriptionText + " " + this.EquipmentDescriptionAndType.Model.ModelType.ToUpper();
                    }

                    Size2D descTextSize = Rendering.MeasureString(engine, descriptionText.ToUpper());
                    Size2D tagTextSize = Rendering.MeasureString(engine, EquipmentTagAndPosition.EquipmentTag);
                    // Placement uses tagRect as left by the latest DrawTagText.
                    Point2D descPoint = this.DescPoint(engine, tagRect, descTextSize);


                    Size2D descMeasureSize = Rendering.MeasureString(engine, descriptionText);
                    // The element is built in millimetres from the corner and the measured text
                    // size, with transparent fill and outline so only the text appears.
                    Rectangle2D an = new Rectangle2D(descPoint.X.Millimeter, descPoint.Y.Millimeter, descMeasureSize.Width.Millimeter, descMeasureSize.Height.Millimeter, MeasurementUnitType.Millimeter);
                    eleRectDes = new ElementRectangle(an);
                    eleRectDes.Text = descriptionText;
                    eleRectDes.Behavior.Protection = Protection.Location;
                    eleRectDes.Behavior.Protection = Protection.None;

                    descStyle.CopyValue(eleRectDes.Style);

                    eleRectDes.Style.OutlineProperties.Color = Color.Transparent;
                    eleRectDes.Style.FillProperties.Color = Color.Transparent;
                    eleRectDes.Render(engine);


                }
                // The element's own style is restored after the description block.
                engine.Graphics.SetStyle(this.Style);
            }
        } // DrawDescription

        /// <summary>
        /// Draws the tag and the description inside a saved graphics state, with a rotation about
        /// the tag's centre converted to page coordinates; the angle is fixed at zero degrees. The
        /// tag text is laid out at the TagRect position with the measured text size, its border is
        /// drawn according to BorderShape, and the description is centred below it before the state
        /// is restored.
        /// </summary>
        private void RotateTag(IRenderEngine engine, string tagText1, Rectangle2D TextBox, Rectangle2D TextBox1)
        {
            using (Style tagStyle = new Style())
            {
                tagStyle.OutlineProperties.Weight = LineWeight.Thin;
                tagStyle.TextProperties.HorizontalAlignment = StringAlignment.Center;
                tagStyle.TextProperties.VerticalAlignment = VerticalAlignment.Middle;

                using (Font tagFont = new Font(this.Style.TextProperties.Font.Name, this.Style.TextProperties.Font.Size, this.Style.TextProperties.Font.Style))
                {
                    tagStyle.TextProperties.Font = tagFont;
                    engine.Graphics.SetStyle(tagStyle);

                    IRenderGraphics graphics = engine.Graphics;
                    ParagraphText p1 = new ParagraphText("", Rectangle2D.Empty);
                    p1.Text = this.equipmentTagAndPosition.EquipmentTag;

                    Size2D size = Rendering.MeasureString(engine, p1.Text);
                    // TagRect pads the width, so the width and height are reset to the bare text
                    // size.
                    Rectangle2D size1 = TagRect(engine, size);
                    size1.Width = size.Width;
                    size1.Height = size.Height;
                    p1.BoundingRectangle = size1;


                    Angle Angle = new Angle(0, AngleUnitType.Degree);


                    //code template for rotaion
                    IRenderGraphicsState state = graphics.SaveState();
                    TransformOperationQueue queue = new TransformOperationQueue();
                    Point2D pCenter = new Point2D();
                    if (p1 != null)
                    {
                        // Translate the center to world, so that it can be transformed to page.
                        pCenter = CoordinateConverter.WorldToPage(this, p1.BoundingRectangle.Center);
                    }
                    if (p1 == null)
                        return;

                    queue.Enqueue(new TransformRotate(Angle, pCenter));
                    graphics.Transform = queue.GetCompositeMatrix(graphics.UnitType);

                    graphics.OutlineProperties.Weight = new LineWeight(equipmentTagAndPosition.LineWeight);

                    if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.None)
                    {
                       
                        CoordinateConverter.WorldToPage(this, p1).RenderFill(graphics);
                    }
                    else if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Circle)
                    {
                        Rendering.DrawGeometryPrimitive(engine, size1);
                        Rendering.DrawGeometryPrimitive(engine, p1);
                    }
                    else if (equipmentTagAndPosition.BorderShape == eEquipmentTagBorder.Ellipse)
                    {
                        // For Ellipse, a white box 10% wider than the text is rendered before the
                        // text. It is moved up by a twentieth of TextBox's height and rounded by
                        // half that height.
                        ElementRectangle circle = new ElementRectangle(size1);
                        circle.Width = circle.Width * 1.1;

                        Point2D p;
                        p = new Point2D();
                        p = circle.Location;
                        p.Offset(new Point2D()
                        {
                            X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0,
                            Y = -TextBox.Height / 20
                        });
                        circle.Location = p;

                        circle.Style.OutlineProperties.Weight = new LineWeight(equipmentTagAndPosition.LineWeight);
                        circle.Style.OutlineProperties.Rounding = (MeasurementUnitExtended)(TextBox.Height / 2);
                        circle.Style.FillProperties.Color = Color.White;
                        circle.Style.FillProperties.EndColor = Color.White;
                        circle.Render(engine);

                        CoordinateConverter.WorldToPage(this, p1).RenderFill(graphics);
                    }

                    // The description box starts directly under the tag box and is centred on it
                    // horizontally.
                    Size2D nSize = Rendering.MeasureString(engine, equipmentDescriptionAndType.EquipmentDescription);
                    Rectangle2D nSize1 = new Rectangle2D(size1.Location, nSize);

                    nSize1.Y = size1.Y + size1.Height;
                    nSize1.X = size1.Center.X - nSize.Width / 2;


                    ElementParagraphText theRest = new ElementParagraphText(equipmentDescriptionAndType.EquipmentDescription, nSize1);
                    theRest.Style.TextProperties.HorizontalAlignment = StringAlignment.Center;
                    theRest.Render(engine);

                    // Restoring the saved state removes the rotation transform for any later
                    // drawing.
                    graphics.RestoreState(state);
                }

                return;
            }

        }

        #endregion
        #endregion
        #region Invalidating
        /// <summary>
        /// OnInvalidated.
        /// </summary>
        protected override void OnInvalidated(EventArgs e)
        {
            // If this element gets invalidated, it means it changed.
            // Since OnInvalidated gets called a few times during the change, it might be good 
            // NOT to do anything intensive here, so wait until OnInvalidated with a HookEventArgs.
            // Based on what happens underneath, you could do something here.

            // It is generally a pretty good idea to call the base to propagate changes.
            base.OnInvalidated(e);

            // Invalidating the page as well makes the whole page redraw when this element changes.
            if (base.Page != null)
            {
                base.Page.Invalidate();
            }
        }

        protected override void OnConnectionPointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // This function is good for allocating the connection points based on what the various
            // properties are set to, like how many columns or trays vessel has, etc...
            // It gets called during deserialization, if it is overridden everything will get allocated
            // properly upon deserialize.

            // Deserialize is happening, and the SelectedElements list is not calling elements are added
            if (base.Page != null && base.Page.SelectedElements.Count == 0 && e.Element is ConnectionPoint)
            {
                ConnectionPoint cpt = (ConnectionPoint)e.Element;
                base.Page.SelectedElements.Add(cpt.Owner);
            }

            // After the base handles the change, the page and this element are both invalidated,
            // and OnInvalidated invalidates the page once more.
            base.OnConnectionPointsCollectionChanged(sender, e);

            if (base.Page != null)
            {
                base.Page.Invalidate();
            }

            this.OnInvalidated(e);
        }

        #endregion invalidating

    }
}

/*
 * Models a marker attached to a diagram element. It computes where the marker sits and how big it
 * appears, and it draws, hit-tests, moves, saves and restores the marker. The location starts from
 * the position type applied to the owner's origin rectangle or to its start, end or pin point. An
 * optional absolute or percentage offset is added, and the result passes through the owner's
 * transform. Bounds, FrameRectangle, HitTest, Render and Move all build on that Location chain,
 * and the drawn size is divided by the zoom so the marker keeps a constant screen size. Mouse and
 * property events go through a lazily created event bag and are held back while the point, its
 * owner or the owning document is not raising events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix {
    #region ElementPoint

    /// <summary>
    /// Abstract base for element points: subclasses supply Clone, the cursors, Description, Enabled
    /// and Visible, and may override drawing, location and movement hooks. Appearance defaults are
    /// black outline, light blue fill and a medium diamond, set identically by every constructor;
    /// the owner-taking constructors also reject a null owner.
    /// </summary>
    [TypeConverter(typeof(IxdaLio.DrariRix.Design.ElementPointConverter))]
    public abstract class ElementPoint : ICloneable, IDisposable, IxdaLio.Serialization.IReferenceSerialization,
        IxdaLio.Serialization.IInlineSerialization {
        /// <summary>
        /// While true, CanRaiseEvents returns false, so neither mouse nor property events reach
        /// handlers during loading.
        /// </summary>
        [Description("The deserializing flag for deserialization.")]
        private bool deserializing;

        /// <summary>
        /// Set by Dispose and never cleared; once set, the Events property no longer creates a bag.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Created on first use through the Events property and keyed by event name strings such as
        /// "Click" or "PropertyChanged".
        /// </summary>
        private EventBag events;
        /// <summary>
        /// Serialized only under the flag named in the attribute; the FillColor setter raises that
        /// flag, so an untouched default colour is not written.
        /// </summary>
        [CMXmlFieldCondAtt("rarelyModifiedPropertiesNeedSerialization")]
        private Color fillColor;

        /// <summary>
        /// Shared by every point and set up once in the static constructor as a solid fill; Render
        /// hands it to the graphics and then sets the fill colour of the point being drawn.
        /// </summary>
        public static FillProperties FillProperties;

        /// <summary>
        /// When true, the Offset and PositionType setters throw and CanMove returns false;
        /// appearance setters are unaffected.
        /// </summary>
        [CMXmlFieldCondAtt("rarelyModifiedPropertiesNeedSerialization")]
        private bool locked;
        /// <summary>
        /// A fresh Guid for points built by the public and owner or offset constructors; the
        /// archive constructor leaves it empty until Deserialize reads it from an inline archive or
        /// generates a new one.
        /// </summary>
        [Description("The unique object ID for the object.")]
        [CMXmlFieldAtt]
        private Guid objectId;
        /// <summary>
        /// Empty means the point sits exactly on its position anchor; each coordinate may be
        /// absolute or a percentage of the origin rectangle, as resolved by
        /// CalculateOffsetFromPosition.
        /// </summary>
        [CMXmlFieldAtt]
        private IxdaLio.DrariRix.Geometry2D.Point2DExtended offset;
        [CMXmlFieldCondAtt("rarelyModifiedPropertiesNeedSerialization")]
        private Color outlineColor;

        /// <summary>
        /// Shared outline settings, configured once as a solid, square-joined, antialiased line;
        /// Render assigns them to the graphics before setting the point's outline colour.
        /// </summary>
        public static OutlineProperties OutlineProperties;

        /// <summary>
        /// Written as an object reference by Serialize; null means the point is free-standing,
        /// which makes its location Empty and skips every owner coordinate conversion.
        /// </summary>
        [CMXmlFieldAttRef]
        private Element owner;
        /// <summary>
        /// Loaded once for all points by the static constructor; DrawPadLock draws nothing when it
        /// is null.
        /// </summary>
        private static Bitmap PadLockBitmap;
        /// <summary>
        /// Selects which anchor of the owner the point follows; Custom hands location and movement
        /// to the owner callback or to a subclass override.
        /// </summary>
        [CMXmlFieldAtt]
        private ElementPointPositionType positionType;
        /// <summary>
        /// Raised by the setters of the fill colour, outline colour, shape type, shape size and
        /// Locked; Serialize writes those five values only when it is true, so points left at their
        /// defaults stay compact.
        /// </summary>
        internal bool rarelyModifiedPropertiesNeedSerialization;
        [CMXmlFieldCondAtt("rarelyModifiedPropertiesNeedSerialization")]
        private ElementPointShapeSize shapeSize;
        [CMXmlFieldCondAtt("rarelyModifiedPropertiesNeedSerialization")]
        private ElementPointShapeType shapeType;

        private bool usedInGlueData;

        #region Events

        /// <summary>
        /// Each event stores its handler in the EventBag under a string key; the matching On method
        /// looks up the same string, so both spellings must agree.
        /// </summary>
        public event DiagramMouseEventHandler Click {
            add => Events.AddHandler("Click", value);
            remove => Events.RemoveHandler("Click", value);
        }

        public event DiagramMouseEventHandler DoubleClick {
            add => Events.AddHandler("DoubleClick", value);
            remove => Events.RemoveHandler("DoubleClick", value);
        }

        public event DiagramMouseEventHandler MouseDown {
            add => Events.AddHandler("MouseDown", value);
            remove => Events.RemoveHandler("MouseDown", value);
        }

        public event DiagramMouseEventHandler MouseEnter {
            add => Events.AddHandler("MouseEnter", value);
            remove => Events.RemoveHandler("MouseEnter", value);
        }

        public event DiagramMouseEventHandler MouseHover {
            add => Events.AddHandler("MouseHover", value);
            remove => Events.RemoveHandler("MouseHover", value);
        }

        public event DiagramMouseEventHandler MouseLeave {
            add => Events.AddHandler("MouseLeave", value);
            remove => Events.RemoveHandler("MouseLeave", value);
        }

        public event DiagramMouseEventHandler MouseMove {
            add => Events.AddHandler("MouseMove", value);
            remove => Events.RemoveHandler("MouseMove", value);
        }

        public event DiagramMouseEventHandler MouseUp {
            add => Events.AddHandler("MouseUp", value);
            remove => Events.RemoveHandler("MouseUp", value);
        }

        /// <summary>
        /// Raised through RaisePropertyChangedEvent after a setter has stored a new value, carrying
        /// the property name.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged {
            add => Events.AddHandler("PropertyChanged", value);
            remove => Events.RemoveHandler("PropertyChanged", value);
        }

        /// <summary>
        /// Uses the same handler and argument types as PropertyChanged, but is raised before the
        /// field is written, so handlers still see the old value.
        /// </summary>
        [Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
        public event PropertyChangedEventHandler PropertyChanging {
            add => Events.AddHandler("PropertyChanging", value);
            remove => Events.RemoveHandler("PropertyChanging", value);
        }

        #endregion

        #region Construction

        /// <summary>
        /// Runs once per process and prepares the padlock image and the shared outline and fill
        /// settings used by every point's rendering.
        /// </summary>
        static ElementPoint() {
            // Copied to 32 bpp ARGB first: Mono's MakeTransparent turns the magenta of the loaded
            // 24 bpp bitmap opaque white.
            using (var loaded = new Bitmap(typeof(ElementPoint), "Object_Model.Element.Point.Images.Locked.bmp"))
                PadLockBitmap = new Bitmap(loaded);
            // Magenta pixels in the padlock image become transparent so only the lock shape is
            // drawn over the marker.
            if (PadLockBitmap != null) PadLockBitmap.MakeTransparent(Color.Magenta);

            // The outline settings are created here once; every later Render reuses this same
            // object instead of building new settings.
            OutlineProperties = new OutlineProperties();
            OutlineProperties.Localize(false);

            OutlineProperties.DashStyle = LineDashStyle.Solid;
            OutlineProperties.JoinStyle = LineJoinStyle.Square;
            OutlineProperties.EnableAntialiasing = true;

            // The shared fill is set to a solid type; the actual colour is supplied per point in
            // Render from FillColor.
            FillProperties = new FillProperties();
            FillProperties.Localize(false);

            FillProperties.Type = FillType.Solid;
        }

        /// <summary>
        /// Builds an unowned point anchored at TopLeft with no offset and a new Guid; until an
        /// owner is set its Location is Empty.
        /// </summary>
        public ElementPoint() {
            outlineColor = Color.Black;
            fillColor = Color.LightBlue;

            shapeType = ElementPointShapeType.Diamond;
            shapeSize = ElementPointShapeSize.Medium;

            objectId = Guid.NewGuid();

            owner = null;
            positionType = ElementPointPositionType.TopLeft;
            offset = Geometry2D.Point2DExtended.Empty;
        }

        /// <summary>
        ///     Abstract constructor.
        /// </summary>
        protected ElementPoint(ElementPointPositionType positionType) {
            // Same defaults as the parameterless constructor except for the caller's position
            // type; the point stays unowned until SetOwner or Owner assigns one.
            outlineColor = Color.Black;
            fillColor = Color.LightBlue;

            shapeType = ElementPointShapeType.Diamond;
            shapeSize = ElementPointShapeSize.Medium;

            objectId = Guid.NewGuid();

            this.positionType = positionType;
            offset = Geometry2D.Point2DExtended.Empty;

            owner = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected ElementPoint(IxdaLio.Serialization.StructuredDeserializationArchive archive) {
            // Sets only the appearance defaults; the Guid stays empty and owner, position type and
            // offset keep their default values until Deserialize fills them from the archive.
            outlineColor = Color.Black;
            fillColor = Color.LightBlue;

            shapeType = ElementPointShapeType.Diamond;
            shapeSize = ElementPointShapeSize.Medium;

            objectId = Guid.Empty;
        }

        /// <summary>
        ///     Abstract constructor.
        /// </summary>
        protected ElementPoint(Element owner, ElementPointPositionType positionType) {
            // Appearance defaults are set first; a null owner then throws ArgumentNullException
            // before any Guid is generated.
            outlineColor = Color.Black;
            fillColor = Color.LightBlue;

            shapeType = ElementPointShapeType.Diamond;
            shapeSize = ElementPointShapeSize.Medium;

            objectId = Guid.Empty;

            if (owner == null) throw new ArgumentNullException("owner");

            objectId = Guid.NewGuid();

            // Offset starts empty, so the point sits exactly on the chosen anchor of the owner.
            this.positionType = positionType;
            offset = Geometry2D.Point2DExtended.Empty;

            this.owner = owner;
        }

        /// <summary>
        ///     Abstract constructor.
        /// </summary>
        protected ElementPoint(ElementPointPositionType positionType, Geometry2D.Point2DExtended offset) {
            // Unowned point with a preset offset; since there is no owner, Location stays Empty
            // until an owner is attached, even though the offset is kept.
            outlineColor = Color.Black;
            fillColor = Color.LightBlue;

            shapeType = ElementPointShapeType.Diamond;
            shapeSize = ElementPointShapeSize.Medium;

            objectId = Guid.Empty;

            objectId = Guid.NewGuid();

            this.positionType = positionType;
            this.offset = offset;

            owner = null;
        }

        /// <summary>
        ///     Abstract constructor.
        /// </summary>
        protected ElementPoint(Element owner, ElementPointPositionType positionType, Geometry2D.Point2DExtended offset) {
            // Fully specified point: owner, anchor and offset are all given, and a null owner
            // throws before the new Guid is assigned.
            outlineColor = Color.Black;
            fillColor = Color.LightBlue;

            shapeType = ElementPointShapeType.Diamond;
            shapeSize = ElementPointShapeSize.Medium;

            objectId = Guid.Empty;

            if (owner == null) throw new ArgumentNullException("owner");

            objectId = Guid.NewGuid();

            this.positionType = positionType;
            this.offset = offset;

            this.owner = owner;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Returns the marker's unzoomed on-screen size in inches for a shape and size class. A
        /// base pixel count per shape is converted at the primary output device DPI, then scaled by
        /// the size class. For example, a Circle is 7 px, so Large gives 10.5 px worth of inches; a
        /// Custom shape starts from Empty, so any scaling leaves it empty.
        /// </summary>
        public static Geometry2D.Size2D CalculateDisplaySize(ElementPointShapeType shapeType,
            ElementPointShapeSize shapeSize) {
            var size = Geometry2D.Size2D.Empty;

            switch (shapeType) {
                case ElementPointShapeType.Cross:
                    size = new Geometry2D.Size2D(
                        UnitPixel.FromPixel(5.0, UnitPixel.PrimaryOutputDeviceDpiX, MeasurementUnitType.Inch),
                        UnitPixel.FromPixel(5.0, UnitPixel.PrimaryOutputDeviceDpiY, MeasurementUnitType.Inch));
                    // Each shape case jumps to the Custom case so that all shapes share one place
                    // where the size class scaling is applied.
                    goto case ElementPointShapeType.Custom;

                case ElementPointShapeType.Circle:
                    size = new Geometry2D.Size2D(
                        UnitPixel.FromPixel(7.0, UnitPixel.PrimaryOutputDeviceDpiX, MeasurementUnitType.Inch),
                        UnitPixel.FromPixel(7.0, UnitPixel.PrimaryOutputDeviceDpiY, MeasurementUnitType.Inch));
                    goto case ElementPointShapeType.Custom;

                case ElementPointShapeType.Square:
                    size = new Geometry2D.Size2D(
                        UnitPixel.FromPixel(6.0, UnitPixel.PrimaryOutputDeviceDpiX, MeasurementUnitType.Inch),
                        UnitPixel.FromPixel(6.0, UnitPixel.PrimaryOutputDeviceDpiY, MeasurementUnitType.Inch));
                    goto case ElementPointShapeType.Custom;

                case ElementPointShapeType.Diamond:
                    size = new Geometry2D.Size2D(
                        UnitPixel.FromPixel(6.0, UnitPixel.PrimaryOutputDeviceDpiX, MeasurementUnitType.Inch),
                        UnitPixel.FromPixel(6.0, UnitPixel.PrimaryOutputDeviceDpiY, MeasurementUnitType.Inch));
                    goto case ElementPointShapeType.Custom;

                case ElementPointShapeType.CrossedCircle:
                    size = new Geometry2D.Size2D(
                        UnitPixel.FromPixel(7.0, UnitPixel.PrimaryOutputDeviceDpiX, MeasurementUnitType.Inch),
                        UnitPixel.FromPixel(7.0, UnitPixel.PrimaryOutputDeviceDpiY, MeasurementUnitType.Inch));
                    goto case ElementPointShapeType.Custom;

                case ElementPointShapeType.CrossedSquare:
                    size = new Geometry2D.Size2D(
                        UnitPixel.FromPixel(9.0, UnitPixel.PrimaryOutputDeviceDpiX, MeasurementUnitType.Inch),
                        UnitPixel.FromPixel(9.0, UnitPixel.PrimaryOutputDeviceDpiY, MeasurementUnitType.Inch));
                    goto case ElementPointShapeType.Custom;

                case ElementPointShapeType.Custom:
                    // Scaling is applied to whatever size the shape case produced; Medium and
                    // Custom keep it unchanged.
                    switch (shapeSize) {
                        case ElementPointShapeSize.Small:
                            // Small shrinks both sides to three quarters, for example a 5 px Cross
                            // becomes 3.75 px.
                            size.Width *= 0.75;
                            size.Height *= 0.75;
                            break;

                        case ElementPointShapeSize.Medium:
                        case ElementPointShapeSize.Custom:
                            break;

                        case ElementPointShapeSize.Large:
                            // Large grows both sides by half, for example a 6 px Square or Diamond
                            // becomes 9 px.
                            size.Width *= 1.5;
                            size.Height *= 1.5;
                            break;

                        default:
                            // A size class outside the handled values throws, so a newly added
                            // enum member needs a case here.
                            throw new NotImplementedException(string.Format(
                                "Support for specified ElementPointShapeSize.{0} is not implemented", shapeSize.ToString()));
                    }

                    break;

                default:
                    // Any shape type without a case here, including newly added ones, throws
                    // NotImplementedException.
                    throw new NotImplementedException(string.Format(
                        "Support for specified ElementPointShapeType.{0} is not implemented", shapeType.ToString()));
            }

            return size;
        }

        #endregion

        #region Calculation methods

        /// <summary>
        ///     Calculates the frame size of the element point in world units when the element point is owned, otherwise in page
        ///     units.
        /// </summary>
        protected Geometry2D.Size2D CalculateFrameSize(ZoomLevel zoomLevel) {
            // Divides the display size by the zoom so the marker stays the same size on screen: a
            // 6 px diamond at 200% becomes 3 px in original units and is drawn back at 6 px. An
            // owned point then converts the result from page to the owner's world units.
            var size = DisplaySize;
            size = zoomLevel.ZoomedToOriginal(size);

            if (Owner != null) size = CoordinateConverter.PageToWorld(Owner, size);

            return size;
        }

        /// <summary>
        ///     Calculates the location of the element point based on the position type and element's start/end points or origin
        ///     rectangle (usually the frame rectangle of the element).
        /// </summary>
        protected virtual Geometry2D.Point2D CalculateLocationBasedOnPosition() {
            // Without an owner there is nothing to anchor to, so the point reports Empty and any
            // offset is then added to that origin by Location.
            if (Owner == null) return Geometry2D.Point2D.Empty;

            var originRectangle = OriginRectangle;
            var location = Geometry2D.Point2D.Empty;
            // The nine rectangle anchors are computed in untransformed space and need the owner's
            // transform; start, end, pin and custom points are taken as already positioned and
            // skip it.
            var needsLogicalTransform = true;

            switch (positionType) {
                case ElementPointPositionType.TopLeft:
                    location = originRectangle.Location;
                    break;

                case ElementPointPositionType.TopCenter:
                    // Half the width across the top edge, for example a rectangle at (10, 20)
                    // sized 40 by 30 gives (30, 20).
                    location = new Geometry2D.Point2D(
                        originRectangle.Location.X + originRectangle.Size.Width / 2.0,
                        originRectangle.Location.Y);
                    break;

                case ElementPointPositionType.TopRight:
                    location = new Geometry2D.Point2D(
                        originRectangle.Location.X + originRectangle.Size.Width,
                        originRectangle.Location.Y);
                    break;

                case ElementPointPositionType.MiddleLeft:
                    location = new Geometry2D.Point2D(
                        originRectangle.Location.X,
                        originRectangle.Location.Y + originRectangle.Size.Height / 2.0);
                    break;

                case ElementPointPositionType.MiddleCenter:
                    location = new Geometry2D.Point2D(
                        originRectangle.Location.X + originRectangle.Size.Width / 2.0,
                        originRectangle.Location.Y + originRectangle.Size.Height / 2.0);
                    break;

                case ElementPointPositionType.MiddleRight:
                    // Right edge at half height; the same rectangle at (10, 20) sized 40 by 30
                    // gives (50, 35).
                    location = new Geometry2D.Point2D(
                        originRectangle.Location.X + originRectangle.Size.Width,
                        originRectangle.Location.Y + originRectangle.Size.Height / 2.0);
                    break;

                case ElementPointPositionType.BottomLeft:
                    location = new Geometry2D.Point2D(
                        originRectangle.Location.X,
                        originRectangle.Location.Y + originRectangle.Size.Height);
                    break;

                case ElementPointPositionType.BottomCenter:
                    location = new Geometry2D.Point2D(
                        originRectangle.Location.X + originRectangle.Size.Width / 2.0,
                        originRectangle.Location.Y + originRectangle.Size.Height);
                    break;

                case ElementPointPositionType.BottomRight:
                    location = new Geometry2D.Point2D(
                        originRectangle.Location.X + originRectangle.Size.Width,
                        originRectangle.Location.Y + originRectangle.Size.Height);
                    break;

                case ElementPointPositionType.StartPoint:
                    // Start, end and pin locations come straight from the owner and are not
                    // transformed again.
                    location = Owner.StartPoint;
                    needsLogicalTransform = false;
                    break;

                case ElementPointPositionType.EndPoint:
                    location = Owner.EndPoint;
                    needsLogicalTransform = false;
                    break;

                case ElementPointPositionType.PinPoint:
                    location = Owner.PinPoint.Location;
                    needsLogicalTransform = false;
                    break;

                case ElementPointPositionType.Custom:
                    needsLogicalTransform = false;
                    // Uses the owner's callback when it supports this point; otherwise the
                    // subclass override of GetCustomElementPointLocation must supply the location,
                    // since the base version throws.
                    if (!owner.GetElementPointCallbackSupported(this))
                        location = GetCustomElementPointLocation();
                    else
                        location = Owner.GetElementPointLocationCallback(this);

                    break;

                default:
                    // Position types without a case here throw, so each new enum member needs
                    // handling in both overloads of this method.
                    throw new NotImplementedException(string.Format(
                        "Support for specified ElementPointPositionType.{0} is not implemented", positionType.ToString()));
            }

            // Applies the owner's transform to the anchor computed from the origin rectangle, so
            // rotated or otherwise transformed elements carry their points with them.
            if (needsLogicalTransform) location = Owner.GetTransformedPoint(location);

            return location;
        }

        /// <summary>
        ///     Calculates the location of the element point based on the position type and element's start/end points or origin
        ///     rectangle (usually the frame rectangle of the element).
        /// </summary>
        public static Geometry2D.Point2D CalculateLocationBasedOnPosition(Element element,
            ElementPointPositionType positionType) {
            // Static variant for callers with only an element and a position type: a null element
            // yields Empty, and there is no Custom case, so Custom falls through to the default
            // and throws.
            if (element == null) return Geometry2D.Point2D.Empty;

            var originRectangle = element.ElementPointsOriginRectangle;
            var location = Geometry2D.Point2D.Empty;
            var needsLogicalTransform = true;

            switch (positionType) {
                case ElementPointPositionType.TopLeft:
                    // Each anchor is built as a displacement from the rectangle's top-left and
                    // then shifted by its location; for the nine anchors this gives the same
                    // points as the instance overload.
                    location = Geometry2D.Point2D.Empty;
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.TopCenter:
                    location = new Geometry2D.Point2D(originRectangle.Size.Width / 2.0, MeasurementUnit.Empty);
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.TopRight:
                    location = new Geometry2D.Point2D(originRectangle.Size.Width, MeasurementUnit.Empty);
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.MiddleLeft:
                    location = new Geometry2D.Point2D(MeasurementUnit.Empty, originRectangle.Size.Height / 2.0);
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.MiddleCenter:
                    location = new Geometry2D.Point2D(originRectangle.Size.Width / 2.0, originRectangle.Size.Height / 2.0);
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.MiddleRight:
                    location = new Geometry2D.Point2D(originRectangle.Size.Width, originRectangle.Size.Height / 2.0);
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.BottomLeft:
                    location = new Geometry2D.Point2D(MeasurementUnit.Empty, originRectangle.Size.Height);
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.BottomCenter:
                    location = new Geometry2D.Point2D(originRectangle.Size.Width / 2.0, originRectangle.Size.Height);
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.BottomRight:
                    location = new Geometry2D.Point2D(originRectangle.Size.Width, originRectangle.Size.Height);
                    location.Offset(originRectangle.Location);
                    break;

                case ElementPointPositionType.StartPoint:
                    // As in the instance version, start, end and pin locations are used as given
                    // with no further transform.
                    location = element.StartPoint;
                    needsLogicalTransform = false;
                    break;

                case ElementPointPositionType.EndPoint:
                    location = element.EndPoint;
                    needsLogicalTransform = false;
                    break;

                case ElementPointPositionType.PinPoint:
                    location = element.PinPoint.Location;
                    needsLogicalTransform = false;
                    break;

                default:
                    throw new NotImplementedException(string.Format(
                        "Support for specified ElementPointPositionType.{0} is not implemented", positionType.ToString()));
            }

            // Only the rectangle-based anchors receive the element's transform.
            if (needsLogicalTransform) location = element.GetTransformedPoint(location);

            return location;
        }

        /// <summary>
        ///     Calculates the size of the offset based on the position type and element's start/end points or origin rectangle
        ///     (usually the frame rectangle of the element).
        /// </summary>
        protected virtual Geometry2D.Size2D CalculateOffsetFromPosition() {
            // Turns Offset into a size in the owner's transformed space, taking each axis as an
            // absolute value or as a percentage of the origin rectangle. For example, a 40-wide
            // rectangle with a relative X of 25 gives a width of 10, while an absolute X of 5
            // gives 5.
            var offset = Geometry2D.Size2D.Empty;
            var originRectangle = OriginRectangle;

            if (Offset.X.IsAbsoluteValue)
                offset.Width = Offset.X.AbsoluteValue;
            else
                offset.Width = originRectangle.Width * (Offset.X.RelativeValue.Value / 100.0);

            if (Offset.Y.IsAbsoluteValue)
                offset.Height = Offset.Y.AbsoluteValue;
            else
                offset.Height = originRectangle.Height * (Offset.Y.RelativeValue.Value / 100.0);

            // Transforms the offset as a vector, not a point, so only rotation or scaling apply
            // and no translation is added.
            if (Owner != null) offset = Owner.GetTransformedVector(offset);

            return offset;
        }

        #endregion

        #region Methods

        public abstract object Clone();

        /// <summary>
        /// Refuses movement while locked or disabled. For a Custom point whose owner supports
        /// callbacks, the owner decides and may rewrite the offset through the ref parameter when
        /// adjusting is allowed; every other case allows the move.
        /// </summary>
        public virtual bool CanMove(ref Geometry2D.Size2D offset, bool allowAdjustingOffset) {
            if (Locked) return false;

            if (!Enabled) return false;

            return PositionType != ElementPointPositionType.Custom || Owner == null
                                                                   || !Owner.GetElementPointCallbackSupported(this) ||
                                                                   Owner.CanMoveElementPointCallback(this, ref offset,
                                                                       allowAdjustingOffset);
        }

        /// <summary>
        ///     Checks whether the element point is allowed to raise events.
        /// </summary>
        protected virtual bool CanRaiseEvents() {
            // A point being deserialized never raises events, and neither does one whose owner is
            // still loading.
            if (Deserializing) return false;

            if (Owner != null) {
                if (Owner.Deserializing) return false;

                var page = Owner.Page;
                if (page != null) {
                    var document = page.Document;
                    // When the owner sits on a page of a document, the document's RaiseEvents flag
                    // decides; points without an owner, page or document always allow events.
                    if (document != null) return document.RaiseEvents;
                }
            }

            return true;
        }

        /// <summary>
        ///     Completes the context menu with element point specific information.
        /// </summary>
        public virtual void CompleteContextMenu(IList activeObjects, ContextMenuContext context,
            Geometry2D.Point2D interactiveLogicalLocation, ContextMenu menu) {
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        [Description("Deserializes the object using the given archive.")]
        public virtual void Deserialize(IxdaLio.Serialization.StructuredDeserializationArchive archive) {
            var version = archive.ReadVersion(1, 0, 0, 2);

            // Only inline archives store the Guid; reference-based loading gives the point a new
            // identity, so ObjectId is not preserved there.
            if (archive.Context.SerializationMethod == IxdaLio.Serialization.SerializationMethod.Inline)
            {
                objectId = archive.ReadGuid();
            }
            else
            {
                objectId = Guid.NewGuid();
            }

            // The owner is read as an object reference; anything that is not an Element becomes
            // null, leaving the point unowned.
            owner = archive.ReadObject() as Element;
            positionType = (ElementPointPositionType) archive.ReadInt32();

            if (version < IxdaLio.Serialization.DottedVersion.BuildVersion(1, 0, 0, 2))
                offset = DomSerializationHelper.ReadPoint2DExtended(archive);
            else if (!archive.ReadBoolean())
                offset = DomSerializationHelper.ReadPoint2DExtended(archive);
            else
                offset = Geometry2D.Point2DExtended.Empty;

            if (version < IxdaLio.Serialization.DottedVersion.BuildVersion(1, 0, 0, 2))
                rarelyModifiedPropertiesNeedSerialization = true;
            else
                rarelyModifiedPropertiesNeedSerialization = archive.ReadBoolean();

            // When the flag is false nothing more is read, and the appearance fields keep the
            // defaults set by the constructor.
            if (rarelyModifiedPropertiesNeedSerialization) {
                outlineColor = archive.ReadColor();
                fillColor = archive.ReadColor();
                shapeType = (ElementPointShapeType) archive.ReadInt32();
                shapeSize = (ElementPointShapeSize) archive.ReadInt32();

                if (version < IxdaLio.Serialization.DottedVersion.BuildVersion(1, 0, 0, 1))
                    locked = false;
                else
                    locked = archive.ReadBoolean();
            }

            // Once an old archive has been read, the flag stays set, so the loaded values are
            // written by the next save.
            if (version < IxdaLio.Serialization.DottedVersion.BuildVersion(1, 0, 0, 2))
                rarelyModifiedPropertiesNeedSerialization = true;
        }

        /// <summary>
        /// Only clears the owner reference and marks the point disposed; a second call changes
        /// nothing further.
        /// </summary>
        public virtual void Dispose() {
            if (!disposed) owner = null;

            disposed = true;
        }

        /// <summary>
        /// Fills and then outlines the ellipse so that the outline is drawn over the fill edge.
        /// </summary>
        public static void DrawCircle(IRenderGraphics graphics, Geometry2D.Rectangle2D pointRect) {
            var drawingRect = pointRect.ToRectangleF(graphics.UnitType);
            graphics.FillEllipse(drawingRect);
            graphics.DrawEllipse(drawingRect);
        }

        /// <summary>
        /// A cross has no fill: it is just the two diagonals of the rectangle drawn with the
        /// outline settings.
        /// </summary>
        public static void DrawCross(IRenderGraphics graphics, Geometry2D.Rectangle2D pointRect) {
            var drawingRect = pointRect.ToRectangleF(graphics.UnitType);
            graphics.DrawLine(drawingRect.Location, new PointF(drawingRect.Right, drawingRect.Bottom));
            graphics.DrawLine(new PointF(drawingRect.Right, drawingRect.Top), new PointF(drawingRect.Left,
                drawingRect.Bottom));
        }

        /// <summary>
        /// A filled, outlined ellipse with a vertical and a horizontal line through its centre.
        /// </summary>
        public static void DrawCrossedCircle(IRenderGraphics graphics, Geometry2D.Rectangle2D pointRect) {
            var drawingRect = pointRect.ToRectangleF(graphics.UnitType);
            graphics.FillEllipse(drawingRect);
            graphics.DrawEllipse(drawingRect);
            graphics.DrawLine(new PointF(drawingRect.Left + drawingRect.Width / 2.0f, drawingRect.Top),
                new PointF(drawingRect.Left + drawingRect.Width / 2.0f, drawingRect.Bottom));
            graphics.DrawLine(new PointF(drawingRect.Left, drawingRect.Top + drawingRect.Height / 2.0f),
                new PointF(drawingRect.Right, drawingRect.Top + drawingRect.Height / 2.0f));
        }

        /// <summary>
        /// A filled, outlined rectangle with both diagonals drawn over it.
        /// </summary>
        public static void DrawCrossedSquare(IRenderGraphics graphics, Geometry2D.Rectangle2D pointRect) {
            var drawingRect = pointRect.ToRectangleF(graphics.UnitType);
            graphics.FillRectangle(drawingRect);
            graphics.DrawRectangle(drawingRect);
            graphics.DrawLine(new PointF(drawingRect.Left, drawingRect.Top), new PointF(drawingRect.Right,
                drawingRect.Bottom));
            graphics.DrawLine(new PointF(drawingRect.Right, drawingRect.Top), new PointF(drawingRect.Left,
                drawingRect.Bottom));
        }

        /// <summary>
        /// Draws a square rotated 45 degrees about the rectangle's centre by temporarily replacing
        /// the graphics transform, then puts the saved transform back and disposes both matrices.
        /// </summary>
        public static void DrawDiamond(IRenderGraphics graphics, Geometry2D.Rectangle2D pointRect) {
            var savedTransform = graphics.Transform;
            System.Drawing.Drawing2D.Matrix pointTransformMatrix = null;

            var center = pointRect.Center.ToPointF(graphics.UnitType);

            // The rotation is appended to the existing transform when there is one, so zoom and
            // origin settings still apply to the diamond.
            if (savedTransform != null)
                pointTransformMatrix = savedTransform.Clone();
            else
                pointTransformMatrix = new System.Drawing.Drawing2D.Matrix();

            pointTransformMatrix.RotateAt(45.0f, center);
            graphics.Transform = pointTransformMatrix;

            var drawingRect = pointRect.ToRectangleF(graphics.UnitType);
            graphics.FillRectangle(drawingRect);
            graphics.DrawRectangle(drawingRect);

            // Restoring the saved transform before disposal keeps the 45-degree rotation from
            // leaking into whatever is drawn next.
            graphics.Transform = savedTransform;

            if (pointTransformMatrix != null) pointTransformMatrix.Dispose();
            if (savedTransform != null) savedTransform.Dispose();
        }

        /// <summary>
        /// A disabled point is shown as the padlock image in place of its shape; subclasses may
        /// override this.
        /// </summary>
        protected virtual void DrawDisabled(IRenderGraphics graphics, Geometry2D.Rectangle2D pointRect) {
            DrawPadLock(graphics, pointRect);
        }

        /// <summary>
        /// Chooses the draw routine from ShapeType; the shared outline and fill must already be on
        /// the graphics, as Render arranges.
        /// </summary>
        protected virtual void DrawNormal(IRenderGraphics graphics, Geometry2D.Rectangle2D pointRect) {
            switch (ShapeType) {
                case ElementPointShapeType.Cross:
                    DrawCross(graphics, pointRect);
                    break;

                case ElementPointShapeType.Circle:
                    DrawCircle(graphics, pointRect);
                    break;

                case ElementPointShapeType.Square:
                    DrawSquare(graphics, pointRect);
                    break;

                case ElementPointShapeType.Diamond:
                    DrawDiamond(graphics, pointRect);
                    break;

                case ElementPointShapeType.CrossedCircle:
                    DrawCrossedCircle(graphics, pointRect);
                    break;

                case ElementPointShapeType.CrossedSquare:
                    DrawCrossedSquare(graphics, pointRect);
                    break;

                // Custom shapes draw nothing here, so a subclass that uses them must override
                // DrawNormal.
                case ElementPointShapeType.Custom:
                    break;

                default:
                    throw new NotImplementedException(string.Format(
                        "Support for specified ElementPointShapeType.{0} is not implemented", ShapeType.ToString()));
            }
        }

        /// <summary>
        /// Only the centre of boundingRect is used; the padlock's size comes from the bitmap, not
        /// from the marker.
        /// </summary>
        public static void DrawPadLock(IRenderGraphics graphics, Geometry2D.Rectangle2D boundingRect) {
            if (PadLockBitmap != null) {
                var boundingCenter = boundingRect.Center;

                var padLockSize = new Geometry2D.Size2D(
                    UnitPixel.FromPixel(PadLockBitmap.Width, boundingCenter.GetUnitType()),
                    UnitPixel.FromPixel(PadLockBitmap.Height, boundingCenter.GetUnitType()));

                // The padlock size is the bitmap's pixels at the output device's DPI (a loaded or
                // MakeTransparent'ed bitmap may report no DPI of its own), and is unzoomed
                // when zoom is not 100%. It therefore keeps a constant screen size, centred on the
                // point. Nothing is drawn if the bitmap failed to load.
                var zoomLevel = new ZoomLevel(graphics.ZoomLevel);
                if (zoomLevel.Value != 100.0)
                    padLockSize = zoomLevel.ZoomedToOriginal(padLockSize);

                var padLockRect = Geometry2D.Rectangle2D.FromCenter(boundingCenter, padLockSize);
                graphics.DrawImage(PadLockBitmap, padLockRect.ToRectangleF(graphics.UnitType), true);
            }
        }

        /// <summary>
        /// Fill first, then outline, so the border stays visible on top of the fill.
        /// </summary>
        public static void DrawSquare(IRenderGraphics graphics, Geometry2D.Rectangle2D pointRect) {
            var drawingRect = pointRect.ToRectangleF(graphics.UnitType);
            graphics.FillRectangle(drawingRect);
            graphics.DrawRectangle(drawingRect);
        }

        /// <summary>
        /// Draws the point as a drag preview shifted by the given offset, inside a saved graphics
        /// state that is always restored afterwards. Unowned points draw nothing.
        /// </summary>
        public virtual void DrawTool(IRenderEngine engine, Geometry2D.Size2D offset) {
            if (Owner != null) {
                var graphics = engine.Graphics;

                var savedGraphicsState = graphics.SaveState();
                {
                    if (Owner != null) {
                        // The drag offset arrives in container units and is converted to page
                        // units before shifting the origin.
                        offset = CoordinateConverter.ContainerToPage(Owner, offset);
                    }

                    var offsetSizeF = offset.ToSizeF(graphics.UnitType);
                    var savedOrigin = graphics.Origin;
                    // Subtracting the offset from the origin moves what Render draws by the drag
                    // distance without changing the point's own location.
                    var newOrigin = new PointF(savedOrigin.X - offsetSizeF.Width, savedOrigin.Y - offsetSizeF.Height);
                    graphics.Origin = newOrigin;

                    if (Owner != null) {
                        // The owner's transform matrix is applied so the preview matches the
                        // element's rotation or scale; it is disposed once it has been assigned.
                        using (var transformMatrix = Owner.GetTransformMatrix(graphics.UnitType))
                            graphics.Transform = transformMatrix;
                    }

                    Render(engine);
                }
                // Restores origin and transform so that later drawing is not displaced or rotated
                // by this preview.
                graphics.RestoreState(savedGraphicsState);
            }
        }

        /// <summary>
        /// Empty hook called when an interactive drag ends; subclasses may override it.
        /// </summary>
        public virtual void EndInteractiveMove() {
        }

        /// <summary>
        ///     Called to get the location of the custom element point.
        /// </summary>
        protected virtual Geometry2D.Point2D GetCustomElementPointLocation() {
            // Reached when a Custom point has no owner callback and the subclass has not
            // overridden this method.
            throw new NotSupportedException(
                "GetCustomElementPointLocation must be implemented in the type that allows its position type to be set as ElementPointPositionType.Custom");
        }

        /// <summary>
        ///     Calculates the bounding rectangle for the tool being dragged.
        /// </summary>
        public virtual Geometry2D.Rectangle2D GetToolBoundingRectangle(Geometry2D.Rectangle2D boundingRect,
            Geometry2D.Size2D offset) {
            // For an owned point, offsets its Bounds by the drag offset, converts the result to
            // page units and inflates it by the owner's outline weight. Unowned points return the
            // given rectangle unchanged.
            if (Owner != null) {
                Geometry2D.IGeometryPrimitive geometry = Bounds;
                geometry.Offset((Geometry2D.Point2D) offset);
                if (Owner != null)
                    geometry = CoordinateConverter.ContainerToPage(Owner, geometry);

                boundingRect = geometry.Bounds;

                if (Owner != null) {
                    var outlineWeight = Owner.GetOutlineWeight();
                    // Inflating by the outline weight keeps the area around the marker's edge
                    // inside the bounds.
                    boundingRect.Inflate(new Geometry2D.Size2D(outlineWeight, outlineWeight));
                }
            }

            return boundingRect;
        }

        /// <summary>
        /// Uses the same event name strings as the event accessors, for example "Click".
        /// </summary>
        public bool HasEventHandler(string eventName) {
            return Events.HasEventHandler(eventName);
        }

        /// <summary>
        /// Converts a page point into the owner's container space and tests it against Bounds with
        /// zero tolerance, so the enlarged square of a diamond also counts as a hit.
        /// </summary>
        public virtual bool HitTest(Geometry2D.Point2D point) {
            if (Owner != null)
                point = CoordinateConverter.PageToContainer(Owner, point);

            return Bounds.Contains(point, MeasurementUnit.Empty);
        }

        /// <summary>
        /// Custom points with an owner callback let the owner perform the move. Otherwise the drag
        /// offset and the current offset are both brought back into untransformed space and summed
        /// into a new absolute Offset. For example, a current offset of (10, 0) plus a drag of (5,
        /// 5) gives (15, 5). The Offset setter throws when Locked, so CanMove is the check for
        /// that.
        /// </summary>
        public virtual void Move(Geometry2D.Size2D offset) {
            if (PositionType == ElementPointPositionType.Custom && Owner != null &&
                Owner.GetElementPointCallbackSupported(this)) {
                Owner.MoveElementPointCallback(this, offset);
                return;
            }

            var invertedOffset = offset;
            if (Owner != null) invertedOffset = Owner.GetInvertedVector(invertedOffset);

            var originalOffset = CalculateOffsetFromPosition();
            if (Owner != null) originalOffset = Owner.GetInvertedVector(originalOffset);

            // The result is always absolute, so an offset given as a percentage becomes a fixed
            // value after the first move.
            Offset = new Geometry2D.Point2DExtended(originalOffset.Width + invertedOffset.Width,
                originalOffset.Height + invertedOffset.Height);
        }

        /// <summary>
        /// Every On method follows this pattern: it calls handlers only when CanRaiseEvents allows
        /// and a handler is stored under the matching name.
        /// </summary>
        protected virtual void OnClick(DiagramMouseEventArgs e) {
            if (CanRaiseEvents())
                if (Events["Click"] is DiagramMouseEventHandler handler)
                    handler(this, e);
        }

        protected virtual void OnDoubleClick(DiagramMouseEventArgs e) {
            if (CanRaiseEvents())
                if (Events["DoubleClick"] is DiagramMouseEventHandler handler)
                    handler(this, e);
        }

        protected virtual void OnMouseDown(DiagramMouseEventArgs e) {
            if (CanRaiseEvents())
                if (Events["MouseDown"] is DiagramMouseEventHandler handler)
                    handler(this, e);
        }

        protected virtual void OnMouseEnter(DiagramMouseEventArgs e) {
            if (CanRaiseEvents())
                if (Events["MouseEnter"] is DiagramMouseEventHandler handler)
                    handler(this, e);
        }

        protected virtual void OnMouseHover(DiagramMouseEventArgs e) {
            if (CanRaiseEvents())
                if (Events["MouseHover"] is DiagramMouseEventHandler handler)
                    handler(this, e);
        }

        protected virtual void OnMouseLeave(DiagramMouseEventArgs e) {
            if (CanRaiseEvents())
                if (Events["MouseLeave"] is DiagramMouseEventHandler handler)
                    handler(this, e);
        }

        protected virtual void OnMouseMove(DiagramMouseEventArgs e) {
            if (CanRaiseEvents())
                if (Events["MouseMove"] is DiagramMouseEventHandler handler)
                    handler(this, e);
        }

        protected virtual void OnMouseUp(DiagramMouseEventArgs e) {
            if (CanRaiseEvents())
                if (Events["MouseUp"] is DiagramMouseEventHandler handler)
                    handler(this, e);
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            if (CanRaiseEvents())
                if (Events["PropertyChanged"] is PropertyChangedEventHandler eventHandler)
                    eventHandler(this, e);
        }

        protected virtual void OnPropertyChanging(PropertyChangedEventArgs e) {
            if (CanRaiseEvents())
                if (Events["PropertyChanging"] is PropertyChangedEventHandler eventHandler)
                    eventHandler(this, e);
        }

        /// <summary>
        /// Each Raise method runs the point's own handlers first and then forwards the event to the
        /// owner; the owner is informed even when CanRaiseEvents has suppressed the point's
        /// handlers.
        /// </summary>
        public void RaiseClickEvent(DiagramMouseEventArgs e) {
            OnClick(e);
            if (Owner != null) Owner.ElementPointMouseEvent(this, MouseEventType.Click, e);
        }

        public void RaiseDoubleClickEvent(DiagramMouseEventArgs e) {
            OnDoubleClick(e);
            if (Owner != null) Owner.ElementPointMouseEvent(this, MouseEventType.DoubleClick, e);
        }

        public void RaiseMouseDownEvent(DiagramMouseEventArgs e) {
            OnMouseDown(e);
            if (Owner != null) Owner.ElementPointMouseEvent(this, MouseEventType.MouseDown, e);
        }

        public void RaiseMouseEnterEvent(DiagramMouseEventArgs e) {
            OnMouseEnter(e);
            if (Owner != null) Owner.ElementPointMouseEvent(this, MouseEventType.MouseEnter, e);
        }

        public void RaiseMouseHoverEvent(DiagramMouseEventArgs e) {
            OnMouseHover(e);
            if (Owner != null) Owner.ElementPointMouseEvent(this, MouseEventType.MouseHover, e);
        }

        public void RaiseMouseLeaveEvent(DiagramMouseEventArgs e) {
            OnMouseLeave(e);
            if (Owner != null) Owner.ElementPointMouseEvent(this, MouseEventType.MouseLeave, e);
        }

        public void RaiseMouseMoveEvent(DiagramMouseEventArgs e) {
            OnMouseMove(e);
            if (Owner != null) Owner.ElementPointMouseEvent(this, MouseEventType.MouseMove, e);
        }

        public void RaiseMouseUpEvent(DiagramMouseEventArgs e) {
            OnMouseUp(e);
            if (Owner != null) Owner.ElementPointMouseEvent(this, MouseEventType.MouseUp, e);
        }

        /// <summary>
        /// Used by setters after the field changes; the argument carries only the property name,
        /// not the old or new value.
        /// </summary>
        protected void RaisePropertyChangedEvent(string propertyName) {
            var e = new PropertyChangedEventArgs(propertyName);
            OnPropertyChanged(e);
        }

        /// <summary>
        /// Used by setters before the field changes, so PropertyChanging handlers can still read
        /// the old value.
        /// </summary>
        protected void RaisePropertyChangingEvent(string propertyName) {
            var e = new PropertyChangedEventArgs(propertyName);
            OnPropertyChanging(e);
        }

        /// <summary>
        /// Draws the marker centred on its untransformed location at the zoom-corrected frame size,
        /// converted to page units when the owner has a page. The lock applies per instance only,
        /// so points drawn from different threads do not wait for each other.
        /// </summary>
        public void Render(IRenderEngine engine) {
            lock (this) {
                var graphics = engine.Graphics;

                // The shared static outline and fill objects are assigned first and then given
                // this point's colours, so the colours must be set on every render.
                graphics.OutlineProperties = OutlineProperties;
                graphics.OutlineProperties.Color = OutlineColor;
                graphics.FillProperties = FillProperties;
                graphics.FillProperties.Color = FillColor;

                // Uses the graphics zoom rather than the page zoom, so the marker keeps the same
                // screen size in whatever view is rendering it.
                var size = CalculateFrameSize(new ZoomLevel(graphics.ZoomLevel));

                var location = Location;
                // The location is inverted back into the element's untransformed space because the
                // frame rectangle is built there.
                if (Owner != null) location = Owner.GetInvertedPoint(location);

                var rect = Geometry2D.Rectangle2D.FromCenter(location, size);

                if (Owner != null && Owner.Page != null) {
                    rect = Owner.Page.WorldToPage(rect);
                }

                var graphicsZoomLevel = new ZoomLevel(graphics.ZoomLevel);
                // Above 100% zoom the outline weight is divided by the zoom so lines stay thin: at
                // 400%, a weight of 1 becomes 0.25 and is drawn back at about 1. At or below 100%
                // the weight is left as set.
                if (graphicsZoomLevel.Value > 100.0)
                    graphics.OutlineProperties.Weight =
                        new LineWeight(graphicsZoomLevel.ZoomedToOriginal(graphics.OutlineProperties.Weight.Weight));

                // Disabled points draw the padlock and enabled points draw their shape; Visible
                // plays no part here.
                if (Enabled == false)
                    DrawDisabled(graphics, rect);
                else
                    DrawNormal(graphics, rect);
            }
        }

        /// <summary>
        /// Goes through the Offset setter, so it throws when the point is locked and raises the
        /// change events.
        /// </summary>
        public void ResetOffset() {
            Offset = Geometry2D.Point2DExtended.Empty;
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        [Description("Serializes the object using the given archive.")]
        public virtual void Serialize(IxdaLio.Serialization.StructuredSerializationArchive archive) {
            archive.WriteVersion(1, 0, 0, 2);

            // The Guid is written only for inline archives, matching the read in Deserialize.
            if (archive.Context.SerializationMethod == IxdaLio.Serialization.SerializationMethod.Inline)
                archive.Write(objectId);

            archive.WriteObject(owner);
            archive.Write((int) positionType);

            // An empty offset is stored as just a true flag; the offset values follow only when
            // the flag is false.
            var isOffsetEmpty = offset.IsEmpty;

            archive.Write(isOffsetEmpty);
            if (!isOffsetEmpty)
                DomSerializationHelper.WritePoint2DExtended(archive, offset);

            // The flag is written first, so a reader knows whether the five appearance values
            // follow.
            archive.Write(rarelyModifiedPropertiesNeedSerialization);
            if (rarelyModifiedPropertiesNeedSerialization) {
                archive.Write(outlineColor);
                archive.Write(fillColor);
                archive.Write((int) shapeType);
                archive.Write((int) shapeSize);
                archive.Write(locked);
            }
        }

        /// <summary>
        /// Reference equality decides whether anything changed; setting the same owner again raises
        /// no events.
        /// </summary>
        protected internal virtual void SetOwner(Element owner) {
            if (!ReferenceEquals(this.owner, owner)) {
                RaisePropertyChangingEvent("Owner");
                this.owner = owner;
                RaisePropertyChangedEvent("Owner");
            }
        }

        /// <summary>
        /// Empty hook called when an interactive drag starts; subclasses may override it.
        /// </summary>
        public virtual void StartInteractiveMove() {
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [Recordable(false)]
        public Geometry2D.Rectangle2D Bounds {
            // Returns the frame rectangle in the owner's transformed space, used by HitTest and
            // the drag bounds.
            get {
                var boundingRect = FrameRectangle;

                // A diamond is drawn as a square rotated 45 degrees, so its box becomes a square
                // whose side equals the frame's diagonal: a 6 by 6 frame grows to about 8.49 by
                // 8.49, which contains every corner of the rotated square.
                if (ShapeType == ElementPointShapeType.Diamond || ShapeType == ElementPointShapeType.Custom) {
                    MeasurementUnit outerDiameter = new Geometry2D.Line(
                        new Geometry2D.Point2D(boundingRect.Left, boundingRect.Top),
                        new Geometry2D.Point2D(boundingRect.Right, boundingRect.Bottom)).Length;
                    boundingRect = Geometry2D.Rectangle2D.FromCenter(boundingRect.Center,
                        new Geometry2D.Size2D(outerDiameter, outerDiameter));
                }

                // Transforming the rectangle as a shape and taking its bounds gives an
                // axis-aligned box that still covers the marker when the owner is rotated.
                if (Owner != null)
                    boundingRect = Owner.GetTransformedGeometryPrimitive(boundingRect).Bounds;

                return boundingRect;
            }
        }

        [Browsable(false)]
        public virtual bool CanCopyDuringDrag {
            get { return false; }
        }

        [Browsable(false)]
        [Description("The deserializing flag for the object.")]
        public bool Deserializing {
            get => deserializing;
            set => deserializing = value;
        }

        /// <summary>
        /// Subclasses may override this to give a different unzoomed size; CalculateFrameSize and
        /// Render start from it.
        /// </summary>
        protected virtual Geometry2D.Size2D DisplaySize => CalculateDisplaySize(ShapeType, ShapeSize);

        [Browsable(false)]
        public bool Disposed => disposed;

        [Browsable(false)]
        public virtual Cursor DraggedCopyCursor {
            get { throw new Exception("Missing dragged copy cursor"); }
        }

        [Recordable(false)]
        [Hookable(false)]
        protected virtual EventBag Events {
            // Creates the bag on first use; after disposal it is not created, so the getter
            // returns whatever bag existed before Dispose.
            get {
                if (events == null && !Disposed) events = new EventBag();

                return events;
            }
        }

        [Recordable(true)]
        [Category("Appearance")]
        [Description("Fill color used when rendering the visual representation of the element point.")]
        public virtual Color FillColor {
            get => fillColor;
            // Only a real change raises the events and the serialization flag, so re-assigning the
            // same colour does nothing.
            set {
                if (fillColor != value) {
                    RaisePropertyChangingEvent("FillColor");
                    fillColor = value;
                    rarelyModifiedPropertiesNeedSerialization = true;
                    RaisePropertyChangedEvent("FillColor");
                }
            }
        }

        [Recordable(false)]
        [Browsable(false)]
        public Geometry2D.Rectangle2D FrameRectangle {
            // Uses the page's zoom when the owner sits on a page and 100% otherwise, so unowned
            // points are sized without zoom correction.
            get {
                var frameSize = CalculateFrameSize(Owner != null && Owner.Page != null
                    ? Owner.Page.ZoomLevel
                    : new ZoomLevel(100.0));

                // The centre is the location mapped back through the owner's inverse transform, so
                // the frame lies in the element's untransformed space.
                var frameCenterPoint = Owner != null ? Owner.GetInvertedPoint(Location) : Location;

                return Geometry2D.Rectangle2D.FromCenter(frameCenterPoint, frameSize);
            }
        }

        [Description(
            "Element point's location. It is calculated based on values of ElementPoint.PositionType and ElementPoint.Offset properties.")]
        [Category("Size and location")]
        [ReadOnly(true)]
        [Hookable(false)]
        [Browsable(false)]
        public virtual Geometry2D.Point2D Location {
            // The anchor point plus the resolved offset; when Offset is empty,
            // CalculateOffsetFromPosition is not run at all.
            get {
                var location = CalculateLocationBasedOnPosition();
                if (!Offset.IsEmpty) {
                    var offset = CalculateOffsetFromPosition();
                    location.Offset((Geometry2D.Point2D) offset);
                }

                return location;
            }
        }

        [Recordable(true)]
        [Category("Behavior")]
        [RefreshProperties(RefreshProperties.All)]
        [Description(
            "Specifies whether the element point is in a locked state. When an element point is locked then its position type and offset cannot be modified.")]
        public bool Locked {
            get => locked;
            // Locking needs no prior check and is itself allowed while locked; it also raises the
            // serialization flag so the state is saved.
            set {
                if (locked != value) {
                    RaisePropertyChangingEvent("Locked");
                    locked = value;
                    rarelyModifiedPropertiesNeedSerialization = true;
                    RaisePropertyChangedEvent("Locked");
                }
            }
        }

        [Browsable(false)]
        [Description("The unique object ID for the object.")]
        public Guid ObjectId => objectId;

        [Hookable(false)]
        [Description(
             "The absolute or relative offset that is used for calculating the element point's location by applying it to the coordinates of the point that corresponds to the ElementPoint.PositionType location. If the offset is defined as a relative value then the size of the element frame rectangle is used to convert the relative value to an absolute value.")]
        [RecordingCollapsible(true)]
        [Recordable(true)]
        [Category("Size and location")]
        public virtual Geometry2D.Point2DExtended Offset {
            // Assigning an equal value is a no-op even while locked; only a real change throws in
            // the locked state.
            get => offset;
            set {
                if (offset != value) {
                    if (Locked) throw new Exception("Cannot modify position point - element point is in locked state.");

                    RaisePropertyChangingEvent("Offset");
                    offset = value;
                    RaisePropertyChangedEvent("Offset");
                }
            }
        }

        [Recordable(false)]
        protected virtual Geometry2D.Rectangle2D OriginRectangle {
            // Unowned points use an empty rectangle, so relative offsets resolve to zero.
            get {
                if (Owner != null) return Owner.ElementPointsOriginRectangle;

                return Geometry2D.Rectangle2D.Empty;
            }
        }

        [Description("Outline color used when rendering the visual representation of the element point.")]
        [Category("Appearance")]
        [Recordable(true)]
        public virtual Color OutlineColor {
            get => outlineColor;
            set {
                if (outlineColor != value) {
                    RaisePropertyChangingEvent("OutlineColor");
                    outlineColor = value;
                    rarelyModifiedPropertiesNeedSerialization = true;
                    RaisePropertyChangedEvent("OutlineColor");
                }
            }
        }

        [Recordable(false)]
        [Browsable(false)]
        [Hookable(false)]
        public virtual Element Owner {
            // Assignment goes through SetOwner so that subclasses overriding it see every owner
            // change.
            get => owner;
            set => SetOwner(value);
        }

        [TypeConverter(typeof(IxdaLio.DrariRix.Design.ElementPointPositionTypeConverter))]
        [Recordable(true)]
        [Category("Size and location")]
        [Description("The element point's position, relative to the element's start/end points or origin rectangle (usually the frame rectangle of the element).")]
        public virtual ElementPointPositionType PositionType {
            // Like Offset, an unchanged value passes even while locked, and a real change to a
            // locked point throws.
            get => positionType;
            set {
                if (positionType != value) {
                    if (Locked) throw new Exception("Cannot modify position point - element point is in locked state.");

                    RaisePropertyChangingEvent("PositionType");
                    positionType = value;
                    RaisePropertyChangedEvent("PositionType");
                }
            }
        }

        [Recordable(true)]
        [Category("Appearance")]
        [Description("Size of the shape that represents the element point.")]
        [TypeConverter(typeof(IxdaLio.DrariRix.Design.ElementPointShapeSizeConverter))]
        public virtual ElementPointShapeSize ShapeSize {
            // Changing the size class changes the value CalculateDisplaySize returns, and with it
            // the frame, Bounds and hit area.
            get => shapeSize;
            set {
                if (shapeSize != value) {
                    RaisePropertyChangingEvent("ShapeSize");
                    shapeSize = value;
                    rarelyModifiedPropertiesNeedSerialization = true;
                    RaisePropertyChangedEvent("ShapeSize");
                }
            }
        }

        [Description("Shape type of the element point.")]
        [Category("Appearance")]
        [Recordable(true)]
        [TypeConverter(typeof(IxdaLio.DrariRix.Design.ElementPointShapeTypeConverter))]
        public virtual ElementPointShapeType ShapeType {
            // Changing the shape affects both the drawing routine and Bounds, since diamond and
            // custom shapes use the enlarged square box.
            get => shapeType;
            set {
                if (shapeType != value) {
                    RaisePropertyChangingEvent("ShapeType");
                    shapeType = value;
                    rarelyModifiedPropertiesNeedSerialization = true;
                    RaisePropertyChangedEvent("ShapeType");
                }
            }
        }

        [Recordable(false)]
        [Browsable(false)]
        [Hookable(false)]
        internal bool UsedInGlueData {
            get => usedInGlueData;
            set => usedInGlueData = value;
        }

        #region Abstract properties

        public abstract Cursor ClickedCursor { get; }

        public abstract string Description { get; }

        public abstract Cursor DraggedCursor { get; }

        /// <summary>
        /// Read by Render to choose between the padlock and the normal shape, and by CanMove to
        /// block dragging.
        /// </summary>
        public abstract bool Enabled { get; }

        public abstract Cursor HoveredCursor { get; }

        public abstract bool Visible { get; }

        #endregion

        #endregion
    }

    #endregion
}

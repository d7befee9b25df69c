#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ConnectionPoint=IxdaLio.DrariRix.ConnectionPoint;
using CoordinateSystem2D=IxdaLio.DrariRix.Geometry2D.CoordinateSystem2D;
using DomSerializationHelper=IxdaLio.DrariRix.DomSerializationHelper;
using Ellipse=IxdaLio.DrariRix.Geometry2D.Ellipse;
using Line=IxdaLio.DrariRix.Geometry2D.Line;
using PageSize=IxdaLio.DrariRix.PageSize;
using PageView=IxdaLio.DrariRix.PageView;
using Path=IxdaLio.DrariRix.Geometry2D.Path;
using RulerDirection=IxdaLio.DrariRix.RulerDirection;
using TextProperties=IxdaLio.DrariRix.TextProperties;

using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;


using Margins2D=IxdaLio.DrariRix.Geometry2D.Margins2D;
using Point2D=IxdaLio.DrariRix.Geometry2D.Point2D;
using Rectangle2D=IxdaLio.DrariRix.Geometry2D.Rectangle2D;
using Size2D=IxdaLio.DrariRix.Geometry2D.Size2D;
using Spacing=IxdaLio.DrariRix.Geometry2D.Spacing;

using IMeasurementUnit=IxdaLio.DrariRix.Measurement.IMeasurementUnit;
using MeasurementUnit=IxdaLio.DrariRix.Measurement.MeasurementUnit;
using MeasurementUnitType=IxdaLio.DrariRix.Measurement.MeasurementUnitType;


using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Threading;
using System.Runtime.Serialization.Formatters.Soap;
using IxdaLio.DrariRix.Actions;
#endregion Using Directives


namespace IxdaLio.DrariRix
{
    /// <exclude />
    public partial class Page : BaseObject, IElementContainer, ITraversableHierarchicalObject, IHierarchicalObject, ICloneable
    {
        #region Protected Instance Methods

        /// <exclude />
        [Description("Deserializes the object info part for the page.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // The base object info comes first in the stream, so this call must stay ahead of
            // every read below; the read order here has to match the order in which the data was
            // written.
            base.DeserializeObjectInfo(archive);

            // The version returned here controls every branch below. A field added in a later
            // format is only read when the stored version is at least that version, and older
            // archives get a default value instead.
            int version = archive.ReadVersion(1, 0, 0, 9);

            // A wrong object type gives null here rather than an exception, because of the "as"
            // cast.
            document = archive.ReadObject() as Document;
            // The coordinate system is stored as a plain Int32 and cast back to the enum, so an
            // out-of-range number still becomes an enum value.
            coordinateSystem = (CoordinateSystem2D)archive.ReadInt32();
            bool pageSizeNeedsSerialization = true;
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                pageSizeNeedsSerialization = archive.ReadBoolean();
            if (pageSizeNeedsSerialization)
            {
                pageSize = archive.ReadObject() as PageSize;
                // Records that this member came from the archive. On the default path the entry is
                // left untouched.
                needsSerialization["PageSize"] = true;
            }
            else
            {
                // When the flag was false, no object follows in the stream, and a Letter display
                // size with no scale is built instead.
                pageSize = new PageSize(new PageDisplaySize(PageDisplaySizeType.Letter), Scale.NoScale);
            }
            pageView = archive.ReadObject() as PageView;
            // The unit type is read before the rulers and grids because their default instances
            // below are constructed with it.
            pageUnitType = (MeasurementUnitType)archive.ReadInt32();
            bool backgroundNeedsSerialization = true;
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                backgroundNeedsSerialization = archive.ReadBoolean();
            if (backgroundNeedsSerialization)
            {
                background = archive.ReadObject() as Background;
                needsSerialization["Background"] = true;
            }
            else
            {
                // This branch changes the existing background object instead of creating one, so
                // background must already be non-null when deserialization reaches this point.
                background.Fill.Type = FillType.Solid;
                background.Fill.Color = Color.White;
                // The shadow is gray at alpha 128 out of 255, so it is about half transparent.
                background.Fill.ShadowColor = Color.FromArgb(128, Color.Gray);
            }
            bool borderNeedsSerialization = true;
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                borderNeedsSerialization = archive.ReadBoolean();
            if (borderNeedsSerialization)
            {
                border = archive.ReadObject() as Border;
                needsSerialization["Border"] = true;
            }
            else
            {
                // As with the background, this requires an existing border instance, which it
                // reconfigures in place.
                border.Type = BorderType.Solid;
                border.Color = Color.Black;
                border.RenderVisibility["Screen"] = true;
            }
            // The shadow offset has no presence flag and no version gate, so it is read for every
            // archive version.
            shadowOffset = DomSerializationHelper.ReadSize2D(archive);
            bool horzRulerNeedsSerialization = true;
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                horzRulerNeedsSerialization = archive.ReadBoolean();
            if (horzRulerNeedsSerialization)
            {
                horzRuler = archive.ReadObject() as Ruler;
                needsSerialization["HorizontalRuler"] = true;
            }
            else
            {
                // The default horizontal ruler draws only its bottom edge, as a solid black
                // square-joined line, with the other three edges set to Color.Empty and the labels
                // aligned to the bottom.
                horzRuler = new Ruler(pageUnitType);
                horzRuler.RenderVisibility["Screen"] = true;
                horzRuler.LabelTextProperties.VerticalAlignment = VerticalAlignment.Bottom;
                horzRuler.Border.Type = BorderType.CustomIndividual;
                horzRuler.Border.Left.Color = Color.Empty;
                horzRuler.Border.Top.Color = Color.Empty;
                horzRuler.Border.Right.Color = Color.Empty;
                horzRuler.Border.Bottom.Color = Color.Black;
                horzRuler.Border.Bottom.DashStyle = LineDashStyle.Solid;
                horzRuler.Border.Bottom.JoinStyle = LineJoinStyle.Square;
            }
            bool vertRulerNeedsSerialization = true;
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                vertRulerNeedsSerialization = archive.ReadBoolean();
            if (vertRulerNeedsSerialization)
            {
                vertRuler = archive.ReadObject() as Ruler;
                needsSerialization["VerticalRuler"] = true;
            }
            else
            {
                // This mirrors the horizontal default: only the right edge is drawn, and the
                // labels are aligned to the top.
                vertRuler = new Ruler(pageUnitType);
                vertRuler.RenderVisibility["Screen"] = true;
                vertRuler.LabelTextProperties.VerticalAlignment = VerticalAlignment.Top;
                vertRuler.Border.Type = BorderType.CustomIndividual;
                vertRuler.Border.Left.Color = Color.Empty;
                vertRuler.Border.Top.Color = Color.Empty;
                vertRuler.Border.Bottom.Color = Color.Empty;
                vertRuler.Border.Right.Color = Color.Black;
                vertRuler.Border.Right.DashStyle = LineDashStyle.Solid;
                vertRuler.Border.Right.JoinStyle = LineJoinStyle.Square;
            }
            bool horzGridNeedsSerialization = true;
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                horzGridNeedsSerialization = archive.ReadBoolean();
            if (horzGridNeedsSerialization)
            {
                horzGrid = archive.ReadObject() as Grid;
                needsSerialization["HorizontalGrid"] = true;
            }
            else
            {
                // The default grid is built in the page's unit type and is visible only on the
                // "Screen" device.
                horzGrid = new Grid(pageUnitType);
                horzGrid.RenderVisibility["Screen"] = true;
            }
            bool vertGridNeedsSerialization = true;
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                vertGridNeedsSerialization = archive.ReadBoolean();
            if (vertGridNeedsSerialization)
            {
                vertGrid = archive.ReadObject() as Grid;
                needsSerialization["VerticalGrid"] = true;
            }
            else
            {
                vertGrid = new Grid(pageUnitType);
                vertGrid.RenderVisibility["Screen"] = true;
            }
            if (version < DottedVersion.BuildVersion(1, 0, 0, 1))
                snapTo = SnappingOptions.ConnectionPoint | SnappingOptions.DynamicGuide | SnappingOptions.Grid
                    | SnappingOptions.Guide | SnappingOptions.Ruler;
            else
                snapTo = (SnappingOptions)archive.ReadInt32();
            // Guides and their outline were first stored in 1.0.0.2. Older archives get two empty
            // guide collections and the same dashed, square-joined, anti-aliased dark red outline
            // at alpha 192 that the default branch further down uses.
            if (version < DottedVersion.BuildVersion(1, 0, 0, 2))
            {
                guideOutlineProperties.Localize(false);
                guideOutlineProperties.DashStyle = LineDashStyle.Dash;
                guideOutlineProperties.JoinStyle = LineJoinStyle.Square;
                guideOutlineProperties.Color = Color.FromArgb(192, Color.DarkRed);
                guideOutlineProperties.EnableAntialiasing = true;
                horzGuides = new GuideCollection();
                vertGuides = new GuideCollection();
            }
            else
            {
                bool horzGuidesNeedSerialization = true;
                if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                    horzGuidesNeedSerialization = archive.ReadBoolean();
                if (horzGuidesNeedSerialization)
                {
                    horzGuides = archive.ReadObject() as GuideCollection;
                    needsSerialization["HorizontalGuides"] = true;
                }
                else
                {
                    horzGuides = new GuideCollection();
                }
                bool vertGuidesNeedSerialization = true;
                if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                    vertGuidesNeedSerialization = archive.ReadBoolean();
                if (vertGuidesNeedSerialization)
                {
                    vertGuides = archive.ReadObject() as GuideCollection;
                    needsSerialization["VerticalGuides"] = true;
                }
                else
                {
                    vertGuides = new GuideCollection();
                }
                bool guideOutlinePropertiesNeedSerialization = true;
                if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                    guideOutlinePropertiesNeedSerialization = archive.ReadBoolean();
                if (guideOutlinePropertiesNeedSerialization)
                {
                    guideOutlineProperties = archive.ReadObject() as OutlineProperties;
                    needsSerialization["GuideOutlineProperties"] = true;
                }
                else
                {
                    guideOutlineProperties.Localize(false);
                    guideOutlineProperties.DashStyle = LineDashStyle.Dash;
                    guideOutlineProperties.JoinStyle = LineJoinStyle.Square;
                    guideOutlineProperties.Color = Color.FromArgb(192, Color.DarkRed);
                    guideOutlineProperties.EnableAntialiasing = true;
                }                
            }
            // Snapping strength was first stored in 1.0.0.3. When the flag is false there is no
            // else branch, so snappingStrength keeps whatever value it held before this call.
            if (version < DottedVersion.BuildVersion(1, 0, 0, 3))
                snappingStrength = new SnappingStrength();
            else
            {
                bool snappingStrengthNeedsSerialization = true;
                if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                    snappingStrengthNeedsSerialization = archive.ReadBoolean();
                if (snappingStrengthNeedsSerialization)
                {
                    snappingStrength = archive.ReadObject() as SnappingStrength;
                    needsSerialization["SnappingStrength"] = true;
                }
            }

            if (version < DottedVersion.BuildVersion(1, 0, 0, 3))
                snappingPoints = new SnappingPoints();
            else
            {
                bool snappingPointsNeedsSerialization = true;
                if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                    snappingPointsNeedsSerialization = archive.ReadBoolean();
                if (snappingPointsNeedsSerialization)
                {
                    snappingPoints = archive.ReadObject() as SnappingPoints;
                    needsSerialization["SnappingPoints"] = true;
                }
            }
            if (version < DottedVersion.BuildVersion(1, 0, 0, 4))
                layoutDirection = LayoutDirection.TopToBottom;
            else
                layoutDirection = (LayoutDirection)archive.ReadInt32();
            if (version < DottedVersion.BuildVersion(1, 0, 0, 5))
                spacing = new Spacing(this);
            else
            {
                bool spacingNeedsSerialization = true;
                if (version >= DottedVersion.BuildVersion(1, 0, 0, 9))
                    spacingNeedsSerialization = archive.ReadBoolean();
                if (spacingNeedsSerialization)
                {
                    // This uses a direct cast instead of "as", so an object of the wrong type
                    // throws InvalidCastException rather than leaving spacing null.
                    spacing = (Spacing)archive.ReadObject();
                    needsSerialization["Spacing"] = true;
                }
                else
                {
                    spacing = new Spacing(this);
                }
            }

            // A connector style value exists only in archives written at exactly 1.0.0.7. Straight
            // leaves the page with no routing engine, and any other style installs a
            // minimal-bending engine. Every other version reads nothing here and leaves
            // routingEngine as it was.
            if (version == DottedVersion.BuildVersion(1, 0, 0, 7))
            {
                ConnectorStyle connectorStyle = (ConnectorStyle)archive.ReadInt32();
                if (connectorStyle == ConnectorStyle.Straight)
                    routingEngine = null;
                else
                    routingEngine = new MinimalBendingRoutingEngine(this);
            }
            // Dynamic guides are never stored, so each deserialized page starts with two empty
            // collections.
            horzDynamicGuides = new GuideCollection();
            vertDynamicGuides = new GuideCollection();
            if (version < DottedVersion.BuildVersion(1, 0, 0, 7))
                allowMultipleElementSelections = true;
            else
                allowMultipleElementSelections = archive.ReadBoolean();
            // Hooks are attached only after every member has been assigned, because many of the
            // objects above were replaced during the read. ExecuteDispose detaches the same set.
            HookPageSizeEvents();
            HookPageViewEvents();
            HookBackgroundEvents();
            HookBorderEvents();
            HookSpacingEvents();
            HookGuideOutlinePropertiesEvents();
            HookHorizontalRulerEvents();
            HookVerticalRulerEvents();
            HookHorizontalGridEvents();
            HookVerticalGridEvents();
            HookHorizontalGuidesEvents();
            HookVerticalGuidesEvents();
            HookSelectedElementsEvents();
            HookSnappingEvents();
        }

        /// <summary>
        /// Draws background to the specified <b>RenderEngine</b>.
        /// </summary>
        /// <param name="engine"><b>RenderEngine</b> to where background will be rendered. </param>
        public virtual void DrawBackground( IRenderEngine engine )
        {
            // The lock object is kept in a local so that Exit in the finally block releases
            // exactly the object that was entered, even if SyncObject later returns something
            // else.
            object syncInstance;
            Monitor.Enter( syncInstance = SyncObject );
            
            try
            {
                RaiseDrawingBackgroundEvent( engine );

                IRenderGraphics graphics = engine.Graphics;
                Rectangle2D rect = DisplayRectangle;

                // With a non-empty shadow offset, the background and border are rendered twice.
                // The first pass, with RenderShadow on, draws the offset shadow. The second,
                // normal pass then draws the page over that shadow, so the order of the two passes
                // matters.
                if( !graphics.ShadowOffset.IsEmpty  )
                {
                    graphics.RenderShadow = true;
                    if( background.RenderVisibility[engine.DeviceName] )
                        background.Render( engine, rect );

                    if( border.RenderVisibility[engine.DeviceName] )
                        border.Render( engine, rect );

                    graphics.RenderShadow = false;
                }
                    
                // Visibility is looked up per device name, so the same page can show its
                // background on one device and hide it on another.
                if( background.RenderVisibility[engine.DeviceName] )
                    background.Render( engine, rect );

                if( border.RenderVisibility[engine.DeviceName] )
                    border.Render( engine, rect );

                RaiseDrawBackgroundCompleteEvent( engine );
			}
            finally
            {
                Monitor.Exit( syncInstance );
            }
        }	

        /// <summary>
        /// Draws contents (that is, the page's real content excluding background, gridlines, etc.) to the 
        /// specified <b>RenderEngine</b>. 
        /// </summary>
        /// <param name="engine"><b>RenderEngine</b> to where contents will be rendered. </param>
        /// <returns>Collection of actually rendered elements. </returns>
		public virtual SimpleElementCollection DrawContents( IRenderEngine engine )
		{
            object syncInstance;
            Monitor.Enter( syncInstance = SyncObject );
            
            try
            {
                IRenderGraphics graphics = engine.Graphics;
			

				SimpleElementCollection elementsForRendering = null;

				// With a hit-testing grid, only the elements the grid returns for the current
				// render area become candidates; without one, a new collection is built from every
				// element on the page.
				if( this.HitTestingGrid != null )
				{
                    Rectangle2D area = new Rectangle2D( engine.Graphics.RenderArea, engine.Graphics.UnitType );
					elementsForRendering = this.HitTestingGrid.GetElementsForHitTesting( area );
				}
				else
				{
                    elementsForRendering = new SimpleElementCollection( Elements );
				}

				// The loop walks backwards so that RemoveAt at index i only shifts items that have
				// already been checked. For example, removing item 3 of 5 moves item 4 to index 3,
				// which was already visited.
				for( int i = elementsForRendering.Count-1; i>= 0; i-- )
				{
					Element element = elementsForRendering[i];
					// An element is dropped when it is not visible for this engine, or when the
					// engine is rendering selection attributes and the element reports that it
					// needs none.
					if( ( engine.RenderSelectionAttributes && !element.NeedRenderSelectionAttributes( engine ) )
						|| !element.IsVisible( engine ) )
						elementsForRendering.RemoveAt( i );
				}

                IxdaLio.DrariRix.Actions.ElementFunctionality.DrawElements( engine, elementsForRendering );
				// The watermark is drawn after the elements, so it lies on top of them. It is
				// skipped for template editor pages and for the "Overview" device.
				if( !( this is IxdaLio.DrariRix.Library.TemplateEditorPage ) )
					if( engine.DeviceName != "Overview" )
						Rendering.DrawWatermark( engine, DisplayRectangle );

                // The filtered collection is returned so that callers know exactly which elements
                // were drawn.
                return elementsForRendering;
			}
            finally
            {
                Monitor.Exit( syncInstance );
            }
		}
       
        /// <summary>
        /// Draws gridlines to the specified <b>RenderEngine</b>. 
        /// Gridlines will be rendered if their <i>RenderVisibility[engine.Device]</i> property is <b>true</b>. 
        /// </summary>
        /// <param name="engine"><b>RenderEngine</b> to where gridlines will be rendered. </param>
        public virtual void DrawGridlines( IRenderEngine engine )
		{
            object syncInstance;
            Monitor.Enter( syncInstance = SyncObject );
            
            try
            {
                RaiseDrawingGridlinesEvent( engine );

                // A page with no Application still draws its grid; only an Application with
                // ShowGrid turned off suppresses it.
                if( Application == null || Application.ShowGrid )
                {
                    IRenderGraphics graphics = engine.Graphics;
                    Rectangle2D rect = DisplayRectangle;

                    // shrink rect by half of border's width
                    Margins2D borderSize = Border.CalculateBorderSize();
                    // The page rectangle is shrunk by half of each border side, so grid lines stop
                    // at the middle of the border line. For example, a left border 2 units wide
                    // moves the left edge in by 1.
                    rect = Rectangle2D.FromLTRB(
                        rect.Left + borderSize.Left / 2,
                        rect.Top + borderSize.Top / 2,
                        rect.Right - borderSize.Right / 2,
                        rect.Bottom - borderSize.Bottom / 2
                    );

                    // The visible area is grown by twice the normal line weight, so that lines
                    // lying just outside it are still drawn. It is then intersected with the page
                    // rectangle, so the grid never extends past the page.
                    Rectangle2D renderRectangle = new Rectangle2D( graphics.RenderArea, graphics.UnitType );
                    renderRectangle.Inflate( new Size2D( 2 * LineWeight.Normal.Weight, 2 * LineWeight.Normal.Weight ) );
                    renderRectangle = Rectangle2D.Intersect( renderRectangle, rect, rect.GetUnitType() );

             
                    // An empty result means that the visible area and the page do not overlap, and
                    // nothing is drawn.
                    if( !renderRectangle.IsEmpty )
                    {
                        if( vertGrid.RenderVisibility[engine.DeviceName] )
                        {
                            // Only the XMinYMin and XMinYMax coordinate systems pass the page
                            // height to the grid; all others pass Empty. DrawVerticalRuler uses
                            // the same rule.
                            MeasurementUnit pageHeight = MeasurementUnit.Empty;
                            if( CoordinateSystem == CoordinateSystem2D.XMinYMin 
                                || CoordinateSystem == CoordinateSystem2D.XMinYMax ) 
                                pageHeight = PageSize.DisplaySize.Size.Height;
                    
                            vertGrid.Render( engine, renderRectangle, pageHeight, 
                                this.PageSize.Scale, Orientation.Vertical );
                        }

                        // The horizontal grid follows the same rule with the page width, for the
                        // same two coordinate systems. DrawHorizontalRuler uses the same rule.
                        if( horzGrid.RenderVisibility[engine.DeviceName] )
                        {
                            MeasurementUnit pageWidth = MeasurementUnit.Empty;
                            if( CoordinateSystem == CoordinateSystem2D.XMinYMax 
                                || CoordinateSystem == CoordinateSystem2D.XMinYMin ) 
                                pageWidth = PageSize.DisplaySize.Size.Width;

                            horzGrid.Render( engine, renderRectangle, pageWidth,
                                this.PageSize.Scale, Orientation.Horizontal );
                        }
                    }
                }

                RaiseDrawGridlinesCompleteEvent( engine );
			}
            finally
            {
                Monitor.Exit( syncInstance );
            }
		}

        /// <summary>
        /// Draws page guides to the specified <b>RenderEngine</b>. 
        /// </summary>
        /// <param name="engine"><b>RenderEngine</b> to where guides will be rendered. </param>
        public void DrawGuides( IRenderEngine engine )
        {
            object syncInstance;
            Monitor.Enter( syncInstance = SyncObject );
            
            try
            {
                RaiseDrawingGuidesEvent( engine );

                // Unlike gridlines and rulers, guides require a non-null Application with
                // ShowGuides turned on.
                if( Application != null && Application.ShowGuides ) 
                {
                    IRenderGraphics graphics = engine.Graphics;

                    Rectangle2D renderRectangle = new Rectangle2D( graphics.RenderArea, graphics.UnitType );
                    // Guides span the whole visible render area, not just the page rectangle used
                    // by the gridlines.
                    Rectangle2D guideRectangle = renderRectangle;

                    if( !guideRectangle.IsEmpty )
                    {
                        if( HorizontalGuides.Count > 0 || VerticalGuides.Count > 0 )
                        {
                            // The graphics state is saved because each guide may change the
                            // outline color. It is restored once after both loops, so these
                            // changes do not leak to later drawing.
                            IRenderGraphicsState graphicsState = graphics.SaveState();
                            graphics.OutlineProperties = GuideOutlineProperties;

                            foreach( Guide guide in HorizontalGuides )
                            {
                                // Only guides marked AlwaysVisible are drawn here.
                                if( guide.AlwaysVisible )
                                {
                                    // Entries in HorizontalGuides are tested against the left and
                                    // right edges and drawn as vertical lines from top to bottom,
                                    // so their location acts as an x position after WorldToPage
                                    // conversion.
                                    MeasurementUnit location = WorldToPage( guide.Location );
                                    if( location >= guideRectangle.Left && location <= guideRectangle.Right ) 
                                    {
                                        // Color.Empty on a guide means that no guide-specific
                                        // color is applied, and the outline color is reset
                                        // instead.
                                        if( guide.Color != Color.Empty )
                                            graphics.OutlineProperties.Color = guide.Color;
                                        else
                                            graphics.OutlineProperties.ResetColor();

                                        Point2D p1 = new Point2D( location, guideRectangle.Top );
                                        Point2D p2 = new Point2D( location, guideRectangle.Bottom );
                                        Line line = new Line( p1, p2 );
                                        line.RenderOutline( graphics );
                                    }
                                }
                            }

                            // Entries in VerticalGuides are tested against the top and bottom
                            // edges and drawn as horizontal lines, so their location acts as a y
                            // position.
                            foreach( Guide guide in VerticalGuides ) 
                            {
                                if( guide.AlwaysVisible )
                                {
                                    MeasurementUnit location = WorldToPage( guide.Location );
                                    if( location >= guideRectangle.Top && location <= guideRectangle.Bottom ) 
                                    {
                                        if( guide.Color != Color.Empty )
                                            graphics.OutlineProperties.Color = guide.Color;
                                        else
                                            graphics.OutlineProperties.ResetColor();

                                        Point2D p1 = new Point2D( guideRectangle.Left, location );
                                        Point2D p2 = new Point2D( guideRectangle.Right, location );
                                        Line line = new Line( p1, p2 );
                                        line.RenderOutline( graphics );
                                    }
                                }
                            }

                            graphics.RestoreState( graphicsState );
                        }
                    }
                }

                RaiseDrawGuidesCompleteEvent( engine );
			}
            finally
            {
                Monitor.Exit( syncInstance );
            }
		}

        /// <summary>
        /// Draws page horizontal ruler to the specified <b>RenderEngine</b>.
        /// </summary>
        /// <param name="engine"><b>RenderEngine</b> to where ruler will be rendered. </param>
        /// <param name="rect">Rectangle 2D area the ruler to occupy on the canvas. </param>
        /// <param name="drawRulerHints"><b>true</b> to draw rulers hints that show current location of
        /// the mouse cursor; <b>false</b> otherwise. </param>
        public virtual void DrawHorizontalRuler( IRenderEngine engine, Rectangle2D rect, 
            bool drawRulerHints )
        {
            object syncInstance;
            Monitor.Enter( syncInstance = SyncObject );
            
            try
            {
                RaiseDrawingHorizontalRulerEvent( engine );

                // The ruler counts near to far with an empty width by default. For XMinYMax and
                // XMinYMin it counts far to near and receives the page width, matching the rule
                // used for the horizontal grid.
                RulerDirection rulerDirection = RulerDirection.NearToFar;
                MeasurementUnit pageWidth = MeasurementUnit.Empty;
                if( CoordinateSystem == CoordinateSystem2D.XMinYMax
                    || CoordinateSystem == CoordinateSystem2D.XMinYMin )
                {
                    rulerDirection = RulerDirection.FarToNear;
                    pageWidth = PageSize.DisplaySize.Size.Width;
                }

                horzRuler.Render( engine, rect, pageWidth, this.PageSize.Scale, 
                    Orientation.Horizontal, rulerDirection, drawRulerHints );

                RaiseDrawHorizontalRulerCompleteEvent( engine );
			}
            finally
            {
                Monitor.Exit( syncInstance );
            }
        }

        /// <summary>
        /// Draws page rulers to the specified <b>RenderEngine</b>. 
        /// </summary>
        /// <param name="engine"><b>RenderEngine</b> to where ruler will be rendered. </param>
        public virtual void DrawRulers( IRenderEngine engine )
        {
            object syncInstance;
            Monitor.Enter( syncInstance = SyncObject );
            
            try
            {
                // As with gridlines, a page with no Application still draws its rulers.
                if( Application == null || Application.ShowRulers )
                {
                    IRenderGraphics graphics = engine.Graphics;

                    // Each area is computed from the engine, and an empty area skips its part. The
                    // rulers are always drawn with hints enabled, and the crossbar box is drawn
                    // last.
                    Rectangle2D vertRulerRect = CalculateVerticalRulerArea( engine );
                    Rectangle2D horzRulerRect = CalculateHorizontalRulerArea( engine );
                    Rectangle2D rulerCrossbarBoxRect = CalculateRulersCrossbarBoxArea( engine );

                    if( !vertRulerRect.IsEmpty )
                        DrawVerticalRuler( engine, vertRulerRect, true );

                    if( !horzRulerRect.IsEmpty )
                        DrawHorizontalRuler( engine, horzRulerRect, true );

                    if( !rulerCrossbarBoxRect.IsEmpty )
                        DrawRulersCrossbarBox( engine, rulerCrossbarBoxRect );
                }
			}
            finally
            {
                Monitor.Exit( syncInstance );
            }
		}

        /// <summary>
        /// Draws ruler crossbar box to the specified <b>RenderEngine</b>.
        /// </summary>
        /// <param name="engine"><b>RenderEngine</b> to where ruler crossbar box will be rendered. </param>
        /// <param name="rect">Rectangle 2D area the ruler crossbar box to occupy on the page. </param>
        public virtual void DrawRulersCrossbarBox( IRenderEngine engine, Rectangle2D rect )
        {
            object syncInstance;
            Monitor.Enter( syncInstance = SyncObject );
            
            try
            {
                RaiseDrawingRulersCrossbarBoxEvent( engine );

                IRenderGraphics graphics = engine.Graphics;
                IRenderGraphicsState graphicsState = graphics.SaveState();

                // The rectangle is converted to zoomed coordinates around the origin using the
                // current zoom level, and the graphics zoom is then set to 100, so the zoom is not
                // applied a second time. RestoreState below brings the original zoom back.
                Point2D origin = new Point2D( graphics.Origin, graphics.UnitType );
                ZoomLevel zoomLevelInfo = new ZoomLevel( graphics.ZoomLevel );
                graphics.ZoomLevel = 100;
                Rectangle2D renderRect = zoomLevelInfo.OriginalToZoomed( rect, origin );

                // The crossbar box uses the horizontal ruler's background and label text
                // properties, so it matches that ruler.
                Ruler ruler = HorizontalRuler;

                graphics.FillMode = FillMode.Alternate;
                ruler.Background.Render( engine, renderRect );

                // This chained assignment gives the box's left, right and bottom edges the page
                // border's color; the top edge is not set here.
                RulersCrossbarBoxBorder.Right.Color = RulersCrossbarBoxBorder.Left.Color =
                    RulersCrossbarBoxBorder.Right.Color = RulersCrossbarBoxBorder.Bottom.Color = border.Color;
                RulersCrossbarBoxBorder.Render( engine, renderRect );

                TextProperties textProperties = RulersCrossbarBoxTextProperties;
                // The box's text properties draw from the ruler's label properties, which makes
                // the unit label match the ruler labels.
                textProperties.SetExternalSource( ruler.LabelTextProperties, true );
                graphics.TextProperties = textProperties;

                // The box shows the short name of the page unit type, centred or aligned according
                // to the borrowed text properties.
                graphics.DrawString( MeasurementUnit.UnitTypeShortName( PageUnitType ), renderRect.ToRectangleF( graphics.UnitType ) );

                graphics.RestoreState( graphicsState );

                RaiseDrawRulersCrossbarBoxCompleteEvent( engine );
			}
            finally
            {
                Monitor.Exit( syncInstance );
            }
        }

        /// <summary>
        /// Draws page vertical ruler to the specified <b>RenderEngine</b>.
        /// </summary>
        /// <param name="engine"><b>RenderEngine</b> to where ruler will be rendered. </param>
        /// <param name="rect">Rectangle 2D area the ruler to occupy on the canvas. </param>
        /// <param name="drawRulerHints"><b>true</b> to draw rulers hints that show current location of
        /// the mouse cursor; <b>false</b> otherwise. </param>
        public virtual void DrawVerticalRuler( IRenderEngine engine, Rectangle2D rect, 
            bool drawRulerHints )
        {
            object syncInstance;
            Monitor.Enter( syncInstance = SyncObject );
            
            try
            {
                RaiseDrawingVerticalRulerEvent( engine );

                // For XMinYMin and XMinYMax the ruler counts far to near and receives the page
                // height; otherwise it counts near to far with an empty height.
                RulerDirection rulerDirection = RulerDirection.NearToFar;			
                MeasurementUnit pageHeight = MeasurementUnit.Empty;
                if( CoordinateSystem == CoordinateSystem2D.XMinYMin 
                    || CoordinateSystem == CoordinateSystem2D.XMinYMax )
                {
                    rulerDirection = RulerDirection.FarToNear;
                    pageHeight = PageSize.DisplaySize.Size.Height;
                }
                
                vertRuler.Render( engine, rect, pageHeight, this.PageSize.Scale, 
                    Orientation.Vertical, rulerDirection, drawRulerHints );

                RaiseDrawVerticalRulerCompleteEvent( engine );
			}
            finally
            {
                Monitor.Exit( syncInstance );
            }
        }

        /// <summary>
        /// Ends a bulk update of the page. 
        /// </summary>
        public void EndUpdate()
        {
            // A plain call resumes both engines and re-enables the delayed element change
            // notifications.
            EndUpdate( true, true, true );
        }

        /// <summary>
        /// Ends a bulk update of the page. 
        /// </summary>
        /// <param name="resumeRoutingEngine"><b>true</b> to unpause <see cref="RoutingEngine"/> if it was paused;
        /// <b>false</b> otherwise. </param>
        /// <param name="resumeLayoutEngine"><b>true</b> to unpause <see cref="LayoutEngine"/> if it was paused;
        /// <b>false</b> otherwise. </param>
        /// <param name="resumeContentsUpdateEvents"><b>true</b> to enable delayed notifications for
        /// <see cref="BaseLayerCollection.CollectionChanged"/> event that might be either disabled before bulk
        /// update or not; <b>false</b> otherwise. </param>
        public void EndUpdate( bool resumeRoutingEngine, bool resumeLayoutEngine, bool resumeContentsUpdateEvents )
        {
            // Only the call that closes the outermost bulk update sees a count of 1 before the
            // decrement. For example, after two nested BeginUpdate calls the count is 2: the first
            // EndUpdate gets false and leaves 1, and the second gets true and leaves 0.
            bool notifyEnd = ( updateCount == 1 );
            if( notifyEnd )
            {
                if( resumeRoutingEngine )
                {
                    // The hit-testing grid is rebuilt only at the outermost end, and only when
                    // both routing and contents events are being resumed.
                    if( resumeContentsUpdateEvents && hitTestingGrid != null )
                        hitTestingGrid.UpdateGrid( true );
                }
            }
            
            // The layout and routing engines are resumed on every call, not only the outermost
            // one, whenever their flag allows it and they are currently paused.
            if( resumeLayoutEngine 
                && LayoutEngine != null && LayoutEngine.IsPaused )
            {
                LayoutEngine.Resume();
            }

            if( resumeRoutingEngine 
                && RoutingEngine != null && RoutingEngine.IsPaused )
            {
                RoutingEngine.Resume();
            }
            
            // The decrement happens between the Changing and Changed notifications for
            // "BulkUpdate", which are raised only at the outermost end.
            if( notifyEnd )
                RaisePropertyChangingEvent( "BulkUpdate" );
            
            updateCount--;
            
            if( notifyEnd )
                RaisePropertyChangedEvent( "BulkUpdate" );

            // This releases the CollectionChanged notifications that Elements had been holding
            // back.
            if( resumeContentsUpdateEvents )
                Elements.DelayCollectionChangedEvent( false, true );

            // Work that was deferred during the bulk update runs once BulkUpdate reports false.
            // Each flag is cleared before its work runs.
            if( !this.BulkUpdate )
            {
                if( needUpdatePageBoundingRectangleAfterBulkUpdate )
                {
                    needUpdatePageBoundingRectangleAfterBulkUpdate = false;
                    UpdatePageBoundingRectangle( CalculatePageBoundingRectangle(), CombineMode.Replace );
                }

                if( needNormalizePadAreaAfterBulkUpdate )
                {
                    needNormalizePadAreaAfterBulkUpdate = false;
                    this.PageView.NormalizePadArea();
                }
			}
        }

        /// <exclude />
        protected override void ExecuteDispose()
        {
            // Event handlers are detached before the members they listen to are disposed or
            // cleared below.
            UnhookElementsEvents();
            UnhookLayersEvents();
            UnhookPageSizeEvents();
            UnhookPageViewEvents();
            UnhookBackgroundEvents();
            UnhookBorderEvents();
            UnhookSpacingEvents();
            UnhookGuideOutlinePropertiesEvents();
            UnhookHorizontalRulerEvents();
            UnhookVerticalRulerEvents();
            UnhookHorizontalGridEvents();
            UnhookVerticalGridEvents();
            UnhookHorizontalGuidesEvents();
            UnhookVerticalGuidesEvents();
            UnhookActiveLayersEvents();
            UnhookSelectedElementsEvents();
            UnhookLayoutEngineEvents();
            UnhookRoutingEngineEvents();
            UnhookSnappingEvents();

            // When the owning document is not itself being disposed, the page removes itself from
            // the document's page list. During document disposal this step is skipped and only the
            // reference is dropped.
            if( document != null )
            {
                if( !document.Disposing )
                    document.Pages.Remove( this );

                document = null;
            }
            if( layers != null )
            {
                layers.Dispose();
                layers = null;
			}
            if( activeLayers != null )
            {
                activeLayers.Dispose();
                activeLayers = null;
			}
            if( selectedElements != null )
            {
                selectedElements.Dispose();
                selectedElements = null;
			}
            // These members are only dereferenced here, not disposed, unlike the collections
            // around them.
            lastSelectedElements = null;

            if( elements != null )
            {
                elements.Dispose();
                elements = null;
			}
            
            // Page sizes, snapping strength and snapping points are dropped without calling
            // Dispose.
            pageSize = null;
            lastUsedPageSize = null;
            
            if( pageView != null )
            {
                pageView.Dispose();
                pageView = null;
			}

            if( background != null )
            {
                background.Dispose();
                background = null;
			}
            if( border != null )
            {
                border.Dispose();
                border = null;
			}
            if( guideOutlineProperties != null )
            {
                guideOutlineProperties.Dispose();
                guideOutlineProperties = null;
			}

            if( horzRuler != null )
            {
                horzRuler.Dispose();
                horzRuler = null;
			}
            if( vertRuler != null )
            {
                vertRuler.Dispose();
                vertRuler = null;
			}

            if( horzGrid != null )
            {
                horzGrid.Dispose();
                horzGrid = null;
			}
            if( vertGrid != null )
            {
                vertGrid.Dispose();
                vertGrid = null;
			}

            if( horzGuides != null )
            {
                horzGuides.Dispose();
                horzGuides = null;
			}
            if( vertGuides != null )
            {
                vertGuides.Dispose();
                vertGuides = null;
			}
            if( horzDynamicGuides != null )
            {
                horzDynamicGuides.Dispose();
                horzDynamicGuides = null;
			}
            if( vertDynamicGuides != null )
            {
                vertDynamicGuides.Dispose();
                vertDynamicGuides = null;
			}

            if( spacing != null )
            {
                spacing.Dispose();
                spacing = null;
			}
            snappingStrength = null;
            snappingPoints = null;

            // The routing and layout engines are disposed only if they implement IDisposable, and
            // they are cleared in either case.
            if( routingEngine != null )
            {
                if( routingEngine is IDisposable )
                    ( (IDisposable)routingEngine ).Dispose();

                routingEngine = null;
			}

            if( layoutEngine != null )
            {
                if( layoutEngine is IDisposable )
                    ( (IDisposable)layoutEngine ).Dispose();

                layoutEngine = null;
			}
            if( hitTestingGrid != null )
            {
                hitTestingGrid.Dispose();
                hitTestingGrid = null;
			}
            
            // The base disposal runs last, after every member of this page has been released.
            needsSerialization = null;

            base.ExecuteDispose();
        }

        /// <summary>
        /// Finds the element in pageClone that sits at the same index path as the given element
        /// does in its own page, so the clone must have the same nesting and element order. Throws
        /// ArgumentNullException for a null element or clone, and ArgumentException when the
        /// element is not on a page.
        /// </summary>
        protected Element FindClonedElement( Element element, Page pageClone )
        {
            if( element == null )
                throw new ArgumentNullException( "element" );

            if( element.Page == null )
                throw new ArgumentException( "Specified element must be on a page", "element" );

            if( pageClone == null )
                throw new ArgumentNullException( "pageClone" );

            // enumerate ancestors of element
            Page elementPage = element.Page;
            IElementContainer elementTo;
            ArrayList ancestors = new ArrayList();
            // This climbs the container chain from the nearest parent outward and collects each
            // container that is an Element. It stops at the first container that is not an
            // Element, such as the page itself.
            for( elementTo = element.Container; elementTo != null; elementTo = ( elementTo as Element ).Container )
            {
                if( !( elementTo is Element ) )
                {
                    break;
                }

                ancestors.Add( elementTo );
            }

            IElementContainer container = pageClone;
            IElementContainer originalContainer = elementPage;
            // The walk descends from the outermost ancestor. At each level the ancestor's index in
            // the original container selects the child at the same index in the clone. For
            // example, if group G is at index 4 on the page and the element is at index 1 in G,
            // the clone's element 4 is taken first and then its element 1.
            for( int i = ancestors.Count - 1; i >= 0; i-- )
            {
                container = container.Elements[originalContainer.Elements.IndexOf( ancestors[i] as Element )] as IElementContainer;
                originalContainer = ancestors[i] as IElementContainer;
            }

            // The final step uses the element's own index in its container. When the element sits
            // directly on the page, ancestors is empty and the index is applied to pageClone
            // itself.
            return container.Elements[element.Container.Elements.IndexOf( element )];
        }
        #endregion Protected Instance Methods
    }
}

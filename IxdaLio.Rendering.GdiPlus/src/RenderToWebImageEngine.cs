/*
 * Renders a page through GDI+ and, alongside the image, writes an HTML image map whose area tags
 * make elements clickable or hoverable in a browser. StartRendering must come first: it stores the
 * writer, control, map and postback names, clears the queue and builds a matrix from the zoom
 * level and origin. While drawing, each finished object reaches OnFinishRendering, which queues
 * visible elements that carry a cursor, tooltip, href, extra attributes or mouse handlers.
 * EndRendering then turns each queued element's hit-test path into pixel polygons, writes one area
 * tag per polygon, closes the map and releases the matrix. Each tag attribute is taken from the
 * nearest element up the container chain that sets it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.Rendering.GdiPlus
{
	/// <summary>
	/// Represents the web image rendering engine.
	/// </summary>
    public class RenderToWebImageEngine: GdiEngine
    {
        // Private members.
        SimpleElementCollection elementsWithImageTag;
        /// <summary>
        /// Null until StartRendering supplies a writer; while it is null, OnFinishRendering queues
        /// nothing and WriteImageMapAreaTag writes nothing, so the engine then only draws.
        /// </summary>
        TextWriter textWriter;
        string controlName;
        /// <summary>
        /// Written as both the id and the name of the map element.
        /// </summary>
        string imageMapName;
        /// <summary>
        /// Script template in which the text _EVENT_PARAM_ is replaced by the event arguments; when
        /// it is empty, no mouse event attribute is written.
        /// </summary>
        string postBackEventName;
        /// <summary>
        /// Set once the first area is about to be written, so the map start tag is emitted at most
        /// once per rendering and only when at least one area exists.
        /// </summary>
        bool imageMapTagOpened;
        /// <summary>
        /// Maps hit-test coordinates onto image pixels by removing the origin offset and applying
        /// the zoom; created in StartRendering, released in EndRendering or Dispose.
        /// </summary>
        Matrix transformMatrix;

		// Constructors.
		protected RenderToWebImageEngine( GdiGraphics graphics ): base( graphics )
		{
			// Strings start empty rather than null so they can be concatenated and tested before
			// StartRendering assigns them.
			elementsWithImageTag = new SimpleElementCollection();
			controlName = "";
			imageMapName = "";
			postBackEventName = "";
		}
		
		/// <summary>
		/// Initializes a new instance of the RenderToWebImageEngine class using the specified graphics and specified measurement unit type.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="unitType"></param>
        public RenderToWebImageEngine( Graphics graphics, MeasurementUnitType unitType ): base( graphics, unitType )
        {
            // Same defaults as the protected constructor; the map state stays inert until
            // StartRendering is called.
            elementsWithImageTag = new SimpleElementCollection();
            controlName = "";
            imageMapName = "";
            postBackEventName = "";
        }

        /// <summary>
        /// Creates a copy of this rendering engine that employs the specified graphics.
        /// </summary>
        /// <param name="graphics"></param>
        /// <returns></returns>
        public override IRenderEngine CloneEngine( IRenderGraphics graphics )
        {
            // Only GDI+ graphics can back this engine; any other graphics type is rejected with an
            // ArgumentException.
            if ( !(graphics is GdiGraphics) )
            {
                throw new ArgumentException( "Only Gdi+ graphics object is supported!", "graphics" );
            }

            // The clone is built from the underlying Graphics and unit type, so it starts with its
            // own empty queue and no writer rather than sharing this engine's map state.
            return new RenderToWebImageEngine( graphics.Graphics, graphics.UnitType );
        }

        /// <summary>
        /// Disposes of the graphics, as well as, the engine.
        /// </summary>
        public override void Dispose()
        {
            // The matrix is released here as well, because EndRendering may never be reached if
            // rendering fails partway.
            try
            {
                // The Disposed check stops a second Dispose call from touching the matrix again.
                if ( (!Disposed) && (transformMatrix != null) )
                {
                    transformMatrix.Dispose();
                    transformMatrix = null;
                }
            }
            finally
            {
                // Placed in finally so the base engine and its graphics are released even if
                // disposing the matrix throws.
                base.Dispose();
            }
        }

        /// <summary>
        /// Signals to conclude rendering.
        /// </summary>
        /// <returns></returns>
        public bool EndRendering()
        {
            // Uses the control given to StartRendering as the element whose cursor style is
            // changed, restores the cursor to "Default" on mouse out, and wraps the areas in map
            // tags.
            return EndRendering( controlName, "Default", true );
        }

        /// <summary>
        /// Signals to conclude rendering.
        /// </summary>
        /// <returns></returns>
        public bool EndRendering( string cursorStyleControl, string defaultCursorName, bool includeMapTag )
        {

            // Stays false unless at least one area tag was written, so a caller can tell whether
            // the image needs a usemap reference at all.
            bool imageMapRequired = false;

            // For each element, need to render the image map tags if the element specifies either a hyperlink or a mouse event.
            // Write out the image map tag string to the text writer.
            foreach ( Element element in elementsWithImageTag )
            {
                // Get element properties.
                MeasurementUnit elementOutlineWeight = element.GetOutlineWeight();
                // Lines get 4 extra pixels of outline weight so that a thin line still yields a
                // hit area wide enough to point at.
                if ( element.ShapeType == ElementShapeType.Line )
                {
                    elementOutlineWeight += new MeasurementUnit( 4, MeasurementUnitType.Pixel );
                }

                // Calculate and mark mouse sensitive area.
                GraphicsPath elementHitTestArea = element.GetHitTestArea( MeasurementUnitType.Pixel, elementOutlineWeight, true );

                // Write out an image map area tag.
                if ( (elementHitTestArea != null) && (elementHitTestArea.PointCount > 0) )
                {
                    // Works on a clone so the pixel conversion below changes only a private copy,
                    // which the using block disposes.
                    elementHitTestArea = elementHitTestArea.Clone() as GraphicsPath;
                    using ( elementHitTestArea )
                    {
                        // Convert region coordinates to pixels.
                        GenericGeometry2D.GraphicsPathToPixels( elementHitTestArea, MeasurementUnitType.Pixel, Graphics.DpiX, Graphics.DpiY );
                    
                        // Write out Image Map start tag.
                        if ( !imageMapTagOpened )
                        {
                            // When includeMapTag is false, only the area tags are written, so the
                            // caller can supply its own map wrapper; the flag is still set so the
                            // closing newline is written.
                            if ( includeMapTag )
                            {
                                textWriter.Write( "\r\n<map id=\""+imageMapName+"\" name=\""+imageMapName+"\">" );
                            }
                            imageMapTagOpened = true;
                        }

                        // The iterator splits the path into its subpaths, because one poly area
                        // can describe only a single outline.
                        GraphicsPathIterator hitTestAreaIterator = new GraphicsPathIterator( elementHitTestArea );
                        using ( hitTestAreaIterator )
                        {
                            // A path made of several closed figures, such as a ring or a group,
                            // produces one area tag per figure, each carrying the same element
                            // attributes.
                            if ( hitTestAreaIterator.SubpathCount > 1 )
                            {
                                GraphicsPath path = new GraphicsPath();
                                using ( path )
                                {
                                    bool isClosed;
                                    // NextSubpath copies the next figure into path and returns its
                                    // point count, so the loop ends after the last figure returns
                                    // 0.
                                    while ( hitTestAreaIterator.NextSubpath( path, out isClosed ) > 0 )
                                    {
                                        WriteImageMapAreaTag( element, cursorStyleControl, defaultCursorName, path );
                                        // Reset empties the reused path so points from one figure
                                        // do not carry into the next.
                                        path.Reset();
                                    }

                                    // Skips the single-area write below; leaving the using blocks
                                    // disposes the path and iterator.
                                    continue;
                                }
                            }

                            // A path with one figure or none is written as a single area tag.
                            WriteImageMapAreaTag( element, cursorStyleControl, defaultCursorName, elementHitTestArea );
                        }
                    }
                }
            }

            // If no element produced a non-empty hit area, no map start tag was written, so no
            // close tag is written either and the method returns false.
            if ( imageMapTagOpened && (textWriter != null) )
            {
                // Write out Image Map close tag.
                if ( includeMapTag )
                {
                    textWriter.Write( "\r\n</map>\r\n" );
                }
                else
                {
                    // Without map tags only a trailing line break is added after the last area.
                    textWriter.Write( "\r\n" );
                }
                imageMapRequired = true;
            }

            // Releasing the matrix here ends the rendering; StartRendering must be called again
            // before another image map can be written.
            if ( transformMatrix != null )
            {
                transformMatrix.Dispose();
                transformMatrix = null;
            }
            return imageMapRequired;
        }

        /// <summary>
        /// Gets the element cursor.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        CursorStyle GetElementCursor( Element element )
        {
            // Walks from the element up through its containers; the nearest element with a cursor
            // other than None wins, so a child overrides its ancestors.
            for ( Element targetElement = element; targetElement != null; targetElement = targetElement.Container as Element )
            {
                if ( targetElement.Behavior.Cursor != CursorStyle.None )
                {
                    return targetElement.Behavior.Cursor;
                }
            }

            // None means no onmouseover or onmouseout cursor script is added.
            return CursorStyle.None;
        }

        /// <summary>
        /// Gets the element Href.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        string GetElementHref( Element element )
        {
            // The nearest non-empty href in the container chain is used, so a group's link applies
            // to every child that has none of its own.
            for ( Element targetElement = element; targetElement != null; targetElement = targetElement.Container as Element )
            {
                string href = targetElement.Href;
                if ( StringValid( href ) )
                {
                    return href;
                }
            }

            // An empty result leaves the href attribute out of the area tag.
            return String.Empty;
        }

        /// <summary>
        /// Gets the string that represents prebuilt map area attributes for the image map area for the element.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
		[Description("Gets the string that represents prebuilt map area attributes for the image map area for the element.")]
        string GetElementMapAreaAttributes( Element element )
        {
            // Same nearest-ancestor rule as the href: an element's own attribute string replaces,
            // not extends, any inherited one.
            for ( Element targetElement = element; targetElement != null; targetElement = targetElement.Container as Element )
            {
                string attributes = targetElement.MapAreaAttributes;
                if ( StringValid( attributes ) )
                {
                    return attributes;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Gets the element mouse handler.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        Element GetElementMouseHandler( Element element, out string mouseEventName )
        {
            // Checks each element in the chain for public or internal handlers; the first element
            // that has any qualifying handler is returned together with the HTML event to hook.
            for ( Element targetElement = element; targetElement != null; targetElement = targetElement.Container as Element )
            {
                // A Click handler, or a MouseUp and MouseDown pair of the same kind, maps to
                // onclick; a public MouseUp with only an internal MouseDown is not a pair and
                // falls to onmouseup below.
                if ( 
                     ( targetElement.HasEventHandler("Click") || targetElement.HasInternalEventHandler("Click") ) || 
                     ( 
                       ( targetElement.HasEventHandler("MouseUp") && targetElement.HasEventHandler("MouseDown") ) ||
                       ( targetElement.HasInternalEventHandler("MouseUp") && targetElement.HasInternalEventHandler("MouseDown") ) 
                     ) 
                   )
                {
                    // The returned element, not the element that was hit, names the postback
                    // target, so a click on a child is reported against the ancestor that handles
                    // it.
                    mouseEventName = "onclick";
                    return targetElement;
                }
                else if ( 
                          targetElement.HasEventHandler("MouseUp") || 
                          targetElement.HasInternalEventHandler("MouseUp")
                        )
                {
                    mouseEventName = "onmouseup";
                    return targetElement;
                }
                else if ( 
                          targetElement.HasEventHandler("MouseDown") ||
                          targetElement.HasInternalEventHandler("MouseDown")
                        )
                {
                    mouseEventName = "onmousedown";
                    return targetElement;
                }
            }

            // Empty name and null handler tell the caller to write no event attribute.
            mouseEventName = "";
            return null;
        }

        /// <summary>
        /// Gets the element tooltip.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        string GetElementTooltip( Element element )
        {
            // Without a page no tooltip is produced, matching IsImageMapRequired, which ignores
            // tooltips for elements without a page.
            if ( element.Page != null )
            {
                bool useElementTooltips = true;
                // The page-wide UseElementTooltips extended property defaults to true when absent;
                // false suppresses every title attribute.
                if ( element.Page.ExtendedProperties.HasPropertyValue( "UseElementTooltips" ) )
                {
                    useElementTooltips = (bool)element.Page.ExtendedProperties[ "UseElementTooltips", typeof(bool) ];
                    if ( useElementTooltips == false )
                    {
                        return String.Empty;
                    }
                }

                // Nearest non-empty tooltip in the container chain wins.
                for ( Element targetElement = element; targetElement != null; targetElement = targetElement.Container as Element )
                {
                    string tooltip = targetElement.Tooltip;
                    if ( StringValid( tooltip ) )
                    {
                        return tooltip;
                    }
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Checks if the element, or any of its parents, require the image tag map.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        bool IsImageMapRequired( Element element )
        {
            // Must agree with the attributes WriteImageMapAreaTag can write: an element is queued
            // only if it or an ancestor has something an area tag would carry.
            if ( element != null )
            {
                bool useElementTooltips = true;
                // Tooltips count only when the element has a page and UseElementTooltips is not
                // false, the same condition GetElementTooltip applies.
                if ( element.Page == null )
                {
                    useElementTooltips = false;
                }
                else if ( element.Page.ExtendedProperties.HasPropertyValue( "UseElementTooltips" ) )
                {
                    useElementTooltips = (bool)element.Page.ExtendedProperties[ "UseElementTooltips", typeof(bool) ];
                }

                // Any one feature anywhere in the chain is enough; for example a plain child
                // inside a group with an href is queued and inherits that href.
                for ( Element targetElement = element; targetElement != null; targetElement = targetElement.Container as Element )
                {
                    if ( 
                         ( targetElement.Behavior.Cursor != CursorStyle.None ) || 
                         ( useElementTooltips && StringValid( targetElement.Tooltip ) ) || 
                         StringValid( targetElement.Href ) ||
                         StringValid( targetElement.MapAreaAttributes ) ||
                         /* Element event handlers */
                         ( targetElement.HasEventHandler( "Click" ) || targetElement.HasInternalEventHandler( "Click" ) ) || 
                         ( 
                           targetElement.HasEventHandler("MouseUp") || 
                           targetElement.HasInternalEventHandler("MouseUp") ||
                           targetElement.HasEventHandler("MouseDown") ||
                           targetElement.HasInternalEventHandler("MouseDown")
                         )
                       )
                    {
                        // Returns on the first match, so the rest of the chain is not examined.
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Override to provide behavior after image rendering completes.
        /// </summary>
        /// <param name="obj"></param>
        public override void OnFinishRendering( BaseObject obj )
        {
            // Objects that are not elements give null here; the loop below then does not run and
            // IsImageMapRequired returns false, so nothing is queued.
            Element imageMapElement = obj as Element;

            // It is an error to insert tags for elements which are not visible.
            bool visible = true;
            // An element is hidden if it or any containing element is not visible for this engine;
            // hidden elements get no area tag.
            for ( Element tempElement = imageMapElement; tempElement != null; tempElement = tempElement.Container as Element )
            {
                if ( !tempElement.IsVisible( this ) )
                {
                    visible = false;
                    break;
                }
            }
            if (!visible)
            {
                // The base handler still runs for hidden elements so the base engine's
                // end-of-object processing is not skipped.
                base.OnFinishRendering( obj );
                return;
            }

            // Test each rendered element to see if it is a candidate for an image map.
            if ( !Graphics.RenderShadow && !RenderSelectionAttributes && this.IsImageMapRequired( imageMapElement ) )
            {
                // Queues only while a writer is set, so drawing without StartRendering collects
                // nothing.
                if ( textWriter != null )
                {
                    // Inserting at the front puts the most recently finished element first; in an
                    // HTML image map the first matching area wins where areas overlap.
                    elementsWithImageTag.Insert( 0, imageMapElement );
                }
            }

            // Complete process.
            base.OnFinishRendering( obj );
        }

        /// <summary>
        /// Signals to prepare for rendering.
        /// </summary>
        public void StartRendering( TextWriter textWriter, string controlName, string postBackEventName, string imageMapName )
        {
            // Clearing the queue and resetting the map flag lets one engine write a fresh image
            // map for each image it renders.
            elementsWithImageTag.Clear();
            this.controlName = controlName;
            this.textWriter = textWriter;
            imageMapTagOpened = false;
            this.imageMapName = imageMapName;
            this.postBackEventName = postBackEventName;

            // Create and store document scaling matrix.
            transformMatrix = new Matrix();
            // ZoomLevel is a percentage, so 200 gives a scale of 2.0 on both axes.
            transformMatrix.Scale( (float)(Graphics.ZoomLevel / 100.0), (float)(Graphics.ZoomLevel / 100.0) );

            // Create and store document offset matrix.
            PointF offsetF = new Point2D( Graphics.Origin, Graphics.Graphics, Graphics.UnitType ).ToPointF( Graphics.DpiX, Graphics.DpiY );
            // With the default prepend order the translate acts before the scale, so a point maps
            // to (point minus origin) times zoom; with origin (50, 30) at 200 percent, (60, 40)
            // becomes (20, 20).
            transformMatrix.Translate( -offsetF.X, -offsetF.Y );
        }

        /// <summary>
        /// Determines if a string is valid for use in the image map.
        /// </summary>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        [Description("Determines if a string is valid for use in the image map.")]
        private static bool StringValid( string stringValue )
        {
            // Whitespace-only strings count as valid; only null and the empty string are rejected.
            return ( (stringValue != null) && (stringValue.Length > 0) );
        }

        /// <summary>
        /// Writes Image Map area tags to the text writer.
        /// </summary>
        void WriteImageMapAreaTag( Element element, string cursorStyleControl, string defaultCursorName, GraphicsPath path )
        {
            // Writes nothing when there is no writer, no element or an empty path, so callers need
            // not check these cases themselves.
            if ( textWriter != null )
            {
                if ( (element != null) && (path != null) && (path.PointCount > 0) )
                {
                    // Prepare variable for tag string.
                    StringBuilder stringBuilder = new StringBuilder( "\r\n<area shape=\"poly\"", 120 );

                    // Add Href information.
                    string href = GetElementHref( element );
                    // The href is HTML-encoded so quotes and ampersands in it cannot end the
                    // attribute early.
                    if ( StringValid( href ) )
                    {
                        stringBuilder.Append( " href=\"" );
                        if ( href.ToUpper( CultureInfo.InvariantCulture ).StartsWith( "WWW." ) )
                        {
                            stringBuilder.Append( "http://" );
                        }
                        stringBuilder.Append( WebUtility.HtmlEncode( href ) );
                        stringBuilder.Append( "\"" );
                    }

                    // Add Title information.
                    string toolTip = GetElementTooltip( element );
                    if ( StringValid( toolTip ) )
                    {
                        stringBuilder.Append( " title=\"" );
                        stringBuilder.Append( WebUtility.HtmlEncode( toolTip ) );
                        stringBuilder.Append( "\"" );
                    }

                    // Add region coordinates for the area tag.
                    PointF[] pathPoints = path.PathPoints;
                    // TransformPoints overwrites the PathPoints array in place; the path itself is
                    // not changed.
                    transformMatrix.TransformPoints( pathPoints );
                    stringBuilder.Append( " coords=\"" );
                    bool first = true;
                    // Coordinates are written as x,y pairs separated by commas, as the poly shape
                    // requires.
                    foreach ( PointF pathPoint in pathPoints )
                    {
                        if ( !first )
                        {
                            stringBuilder.Append(",");
                        }
                        first = false;
                        // Banker's rounding sends 2.5 to 2 and 3.5 to 4 before the cast to int.
                        stringBuilder.Append( (int)Math.Round( pathPoint.X, MidpointRounding.ToEven ) );
                        stringBuilder.Append( "," );
                        stringBuilder.Append( (int)Math.Round( pathPoint.Y, MidpointRounding.ToEven ) );
                    }
                    stringBuilder.Append( "\"" );

                    // Add event handling Javascript code.
                    if ( StringValid( postBackEventName ) )
                    {
                        // The handler lookup runs only when a postback template was given to
                        // StartRendering.
                        string mouseEventName;
                        Element mouseHandler = GetElementMouseHandler( element, out mouseEventName );
                        if ( (mouseHandler != null) && StringValid( mouseEventName ) )
                        {
                            stringBuilder.Append( " " );
                            stringBuilder.Append( mouseEventName );
                            stringBuilder.Append( "=\"javascript:" );
                            // Replaces _EVENT_PARAM_ with four script arguments: the quoted
                            // control name, the quoted event name, the browser event object and
                            // the quoted fully qualified name of the handling element.
                            string scriptBlock = postBackEventName.Replace( "_EVENT_PARAM_", "'" + controlName + "', '" + mouseEventName + "', event, '" + mouseHandler.FullyQualifiedName + "'" );
                            stringBuilder.Append( scriptBlock );
                            stringBuilder.Append( "\"" );
                        }
                    }

                    // Add MapAreaAttributes attribute value.
                    string mapAreaAttributes = GetElementMapAreaAttributes( element );
                    // Attribute text is appended raw, not encoded, and may contain %%Name%%
                    // escapes that are filled in from the element's own public properties.
                    if ( StringValid( mapAreaAttributes ) )
                    {
                        stringBuilder.Append( " " );
                        string parsedsMapAreaAttributes = mapAreaAttributes;
                        // Each pass finds the first remaining %% marker, reads the name up to the
                        // next %% and replaces every occurrence of that escape at once.
                        int escapeIndex = parsedsMapAreaAttributes.IndexOf( "%%" );
                        while ( escapeIndex != -1 )
                        {
                            int nextEscapeIndex = parsedsMapAreaAttributes.IndexOf( "%%", escapeIndex + 2 );
                            if ( nextEscapeIndex == -1 )
                            {
                                // An opening %% with no matching %% after it stops the whole tag
                                // with an exception.
                                throw new Exception( "Missing escape terminator mark" );
                            }

                            // Extract escape property name.
                            string escapePropertyName = parsedsMapAreaAttributes.Substring( escapeIndex + 2, nextEscapeIndex - ( escapeIndex + 2 ) );

                            // Get property info.
                            System.Reflection.PropertyInfo propertyInfo = element.GetType().GetProperty( escapePropertyName );
                            // The name must match a public property on the element's runtime type;
                            // otherwise an exception is thrown.
                            if ( propertyInfo == null )
                            {
                                throw new Exception( "Missing escape sequence property" );
                            }

                            // Replace escape sequence.
                            string escapeValue = propertyInfo.GetValue( element, new object[] {} ).ToString();
                            // For example, "%%Name%%" is replaced by the ToString of the element's
                            // Name property.
                            parsedsMapAreaAttributes = parsedsMapAreaAttributes.Replace( "%%" + escapePropertyName + "%%", escapeValue );

                            // Loop to find next escape.
                            escapeIndex = parsedsMapAreaAttributes.IndexOf( "%%" );
                        }
                        stringBuilder.Append( parsedsMapAreaAttributes );
                    }

                    // Add cursor behavior information.
                    CursorStyle cursor = GetElementCursor( element );
                    // Cursor handling runs last so it can see any onmouseover or onmouseout
                    // already supplied through the attribute string above.
                    if ( cursor != CursorStyle.None )
                    {
                        // Determine cursor type.
                        string cssCursor = "default";
                        // Maps each cursor style to its CSS cursor keyword; styles not listed keep
                        // "default".
                        switch ( cursor )
                        {
                            case CursorStyle.Default:
                                cssCursor = "default";
                                break;
                            case CursorStyle.ResizeN:
                                cssCursor = "n-resize";
                                break;
                            case CursorStyle.ResizeW:
                                cssCursor = "w-resize";
                                break;
                            case CursorStyle.ResizeNE:
                                cssCursor = "ne-resize";
                                break;
                            case CursorStyle.ResizeNW:
                                cssCursor = "nw-resize";
                                break;
                            case CursorStyle.Move:
                                cssCursor = "move";
                                break;
                            case CursorStyle.Crosshair:
                                cssCursor = "crosshair";
                                break;
                            case CursorStyle.Hand:
                                cssCursor = "pointer";
                                break;
                            case CursorStyle.Wait:
                                cssCursor = "wait";
                                break;
                            case CursorStyle.Text:
                                cssCursor = "text";
                                break;
                            case CursorStyle.QuestionArrow:
                                cssCursor = "help";
                                break;
                        }

                        // Add cursor change to the onMouseOver in case an onMouseOver event doesn't already exists.
                        int onMouseOverIndex = stringBuilder.ToString().ToLower().IndexOf( "onmouseover" );
                        // With no existing handler, a new onmouseover sets the cursor style on the
                        // element named by cursorStyleControl.
                        if ( onMouseOverIndex < 0 )
                        {
                            stringBuilder.Append( " onmouseover=\"document.getElementById('" );
                            stringBuilder.Append( cursorStyleControl );
                            stringBuilder.Append( "').style.cursor='" );
                            stringBuilder.Append( cssCursor );
                            stringBuilder.Append( "';\";" );
                        }
                        else
                        {
                            string wholeString = stringBuilder.ToString();
                            // Starts just after the attribute name and scans past spaces and
                            // equals signs to find the character that opens the existing value.
                            int i = onMouseOverIndex + 11;
                            string quotemark = String.Empty;
                            while ( i < wholeString.Length )
                            {
                                i++;
                                string charAt = wholeString.Substring( i, 1 );
                                if ( !( charAt == " " || charAt == "=" ) )
                                {
                                    // The script is quoted with the opposite kind of quote from
                                    // the one opening the attribute, so it does not end the
                                    // attribute value.
                                    if ( charAt == "'" )
                                    {
                                        quotemark = "\"";
                                    }
                                    else if ( charAt == "\"" )
                                    {
                                        quotemark = "\'";
                                    }
                                    break;
                                }
                            }
                            // If no quote opens the value, nothing is inserted and the existing
                            // handler is left as it is.
                            if ( quotemark.Length > 0 )
                            {
                                StringBuilder insertString = new StringBuilder();
                                insertString.Append( "document.getElementById('" );
                                insertString.Append( cursorStyleControl );
                                insertString.Append( "').style.cursor=" );
                                insertString.Append( quotemark );
                                insertString.Append( cssCursor );
                                insertString.Append( quotemark );
                                insertString.Append( ";" );
                                // Inserted just after the opening quote, so the cursor change runs
                                // before the existing handler code.
                                stringBuilder.Insert( i + 1, insertString.ToString() );
                            }
                        }

                        // Add cursor change to the onMouseOut in case an onMouseOut event doesn't already exists.
                        int onMouseOutIndex = stringBuilder.ToString().ToLower().IndexOf( "onmouseout" );
                        // Mirrors the onmouseover case, restoring the cursor to defaultCursorName
                        // when the pointer leaves the area.
                        if ( onMouseOutIndex < 0 )
                        {
                            stringBuilder.Append( " onmouseout=\"document.getElementById('" );
                            stringBuilder.Append( cursorStyleControl );
                            stringBuilder.Append( "').style.cursor='" );
                            stringBuilder.Append( defaultCursorName );
                            stringBuilder.Append( "';\";" );
                        }
                        else
                        {
                            string wholeString = stringBuilder.ToString();
                            // The offset of 10 is the length of "onmouseout", just as 11 above is
                            // the length of "onmouseover".
                            int i = onMouseOutIndex + 10;
                            string quotemark = String.Empty;
                            while ( i < wholeString.Length )
                            {
                                i++;
                                string charAt = wholeString.Substring( i, 1 );
                                if ( !( charAt == " " || charAt == "=" ) )
                                {
                                    if ( charAt == "'" )
                                    {
                                        quotemark = "\"";
                                    }
                                    else if ( charAt == "\"" )
                                    {
                                        quotemark = "\'";
                                    }
                                    break;
                                }
                            }
                            // Same rule as above: without an opening quote the existing onmouseout
                            // is left untouched.
                            if ( quotemark.Length > 0 )
                            {
                                StringBuilder insertString = new StringBuilder();
                                insertString.Append( "document.getElementById('" );
                                insertString.Append( cursorStyleControl );
                                insertString.Append( "').style.cursor=" );
                                insertString.Append( quotemark );
                                insertString.Append( defaultCursorName );
                                insertString.Append( quotemark );
                                insertString.Append( ";" );
                                stringBuilder.Insert( i + 1, insertString.ToString() );
                            }
                        }
                    }

                    // Close tag.
                    stringBuilder.Append( " />" );

                    // Write tag string.
                    textWriter.Write( stringBuilder.ToString() );
                }
            }
        }

        #region Public engine properties

		/// <summary>
		/// The render device name.
		/// </summary>
		public override string DeviceName
		{
			// Reports the same device name as the grid image engine, so shared drawing code can
			// treat both engines alike.
			get
			{
				return "WebImage";
			}
		}
		
		#endregion
	}
}

/*
 * Provides a routing line that also serves as a connector, with two modes chosen by whether its
 * container has a routing engine. Without an engine, the geometry is a straight Line from start to
 * end, with no routing points and no routing control points, and any label is drawn by the base
 * class. With an engine, DrawText anchors the label to a point on the line chosen by the
 * horizontal alignment, then turns the rectangle and alignments to suit the segment's direction.
 * OnContainerRoutingEngineChanged reroutes or marks the geometry stale, then rebuilds the control
 * points. The context menu handlers convert the selected connectors, wrapping a multi-selection in
 * one atomic action.
 */
namespace IxdaLio.DrariRix
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using IxdaLio.DrariRix.Actions;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.Serialization;

	/// <summary>
	/// Implements IConnector by returning itself as the element. FriendlyTypeName reports
	/// "RoutingConnector" where the base would report "RoutingLine".
	/// </summary>
	[Description("Routing connector")]
	public class RoutingConnector: ElementRoutingLine,  IConnector, ICloneable
	{ 	    
		public RoutingConnector()
		{
		}

		/// <summary>
		/// Restores the connector from a StructuredDeserializationArchive and adds no state beyond
		/// what the base constructor reads.
		/// </summary>
		[Description("Constructor.")]
		protected RoutingConnector( StructuredDeserializationArchive archive )
			: base( archive )
		{		
		}
		
		public RoutingConnector ( Point2D startPoint, Point2D endPoint )
			: base(startPoint, endPoint)
		{
		}

		/// <summary>
		/// After the base entries, and only for user-initiated menus, works out whether the
		/// selection can be converted. Conversion counts as possible if this connector or any other
		/// selected connector can be converted.
		/// </summary>
		public override void CompleteContextMenu( IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu )
		{
			base.CompleteContextMenu( activeObjects, context, interactiveLogicalLocation, menu );

			if ( context == ContextMenuContext.UserInitiated )
			{
				int newMenuItemsStart = 0;

				bool separatorNeeded = menu.MenuItems.Count > 0;

				bool canCreateExplicitConnectionPoints = CanBeConverted();
				// The cardinal option is considered only when conversion is possible at all, and
				// then only if the start and end points differ.
				bool canCreateCardinalConnectionPoints = canCreateExplicitConnectionPoints ? ( StartPoint != EndPoint ) : false;

				// Do the other objects.
				if ( ContextMenuObjects.Count > 1 )
				{
					foreach( object routingConnector in ContextMenuObjects )
					{
						// A single selected object that is not a RoutingConnector turns off both
						// options for the whole selection and ends the scan.
						if ( routingConnector is RoutingConnector == false )
						{
							canCreateExplicitConnectionPoints = false;
							canCreateCardinalConnectionPoints = false;
							break;
						}

						// Once a convertible connector is found, the flags stay set and later
						// connectors do not clear them. The cardinal flag follows the first
						// convertible connector found.
						if ( canCreateExplicitConnectionPoints == false && (routingConnector as RoutingConnector).CanBeConverted() )
						{
							canCreateExplicitConnectionPoints = true;
							canCreateCardinalConnectionPoints = ( (routingConnector as RoutingConnector).StartPoint != (routingConnector as RoutingConnector).EndPoint );
						}
					}
				}

				if ( separatorNeeded )
				{
					if ( newMenuItemsStart > 0 )
					{
						menu.MenuItems.Add( newMenuItemsStart, new MenuItem("-") );
						newMenuItemsStart++;
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a text rectangle anchored at a reference point on the line, sizes it to fit the
		/// measured text, and draws the text centred on it.
		/// </summary>
		protected internal override void DrawText ( IRenderEngine engine )
		{
			if ( Container != null )
			{
				// In graph mode the base routing line draws the label, so none of the placement
				// below applies.
				if ( Container.RoutingEngine == null )
				{
					// Graph connectors are not supposed to be labeled, but for book-keeping purposes if the text is non empty, the label is drawn like a regular routing line.
					base.DrawText( engine );
					return;
				}
			}

			IRenderGraphics graph = engine.Graphics;

			// Nothing is drawn during the shadow pass or when the text is empty.
			if ( graph.RenderShadow )
				return;

			if ( Text.Length == 0 )
				return;

			Rectangle2D textBoundsRectangle = FrameRectangle;

			// Minimum height is 100 times the font size, so a 10 pt font asks for 1000 pt, but it
			// never exceeds the frame height.
			MeasurementUnit minimumTextHeight = 100.0 * new MeasurementUnit( graph.TextProperties.Font.SizeInPoints, MeasurementUnitType.Point );
			minimumTextHeight = minimumTextHeight > FrameRectangle.Height ? FrameRectangle.Height : minimumTextHeight;

			// Minimum width is three times the font size, which is 30 pt for a 10 pt font, and it
			// is capped at the frame width.
			MeasurementUnit minimumTextWidth = 3.0 * new MeasurementUnit( graph.TextProperties.Font.SizeInPoints, MeasurementUnitType.Point );
			minimumTextWidth = minimumTextWidth > FrameRectangle.Width ? FrameRectangle.Width : minimumTextWidth;
			
			// For a zero-width frame, the minimum width is raised to at least the frame height, so
			// the label still gets room beside the line.
			if ( FrameRectangle.Width.IsEmpty )
			{
				minimumTextWidth = minimumTextWidth > FrameRectangle.Height ? minimumTextWidth : FrameRectangle.Height;
			}
			
			// The alignments are copied into local variables, rewritten for the line's direction,
			// and stored back into the text properties before the text is measured.
			StringAlignment oldTextHorizontalAlignment = graph.TextProperties.HorizontalAlignment;
			VerticalAlignment oldTextVerticalAlignment = graph.TextProperties.VerticalAlignment;

			// We need to calculate the right and left points in relation to the line.
			Point2D refPoint = Point2D.Empty;
			Line refLine = null;
			switch( oldTextHorizontalAlignment )
			{
				// Near anchors at the start plug point, passed through GetInvertedPoint, and uses
				// the first segment.
				case StringAlignment.Near:
					refPoint = GetInvertedPoint( GetPlugPoint( PlugPointType.Start ).Location );
					refLine = GetBridgeLine( 0 );
					break;

				// Center finds the point halfway along the whole polyline. For segments of 30 and
				// 50 the total is 80 and half is 40; the running sum first reaches 40 on the
				// second segment (80), an excess of 40, so the point lies 10 into the second
				// segment.
				case StringAlignment.Center:
					{
						MeasurementUnit penLength = MeasurementUnit.Empty;
						
						// N routing points split the line into N+1 segments, which GetBridgeLine
						// indexes from 0 to N.
						int lineCount = RoutingPoints.Count + 1;

						{
							for( int index = 0; index < lineCount; index++ )
							{
								Line theLine = GetBridgeLine( index );
								penLength += theLine.Length;
							}
						}
						
						MeasurementUnit halfPenLength = penLength / 2;
						
						// The sum is reset so that the second pass can find the segment where the
						// running length crosses half.
						penLength = MeasurementUnit.Empty;
						for( int lineIndex = 0; lineIndex < lineCount; lineIndex++ )
						{
							Line theLine = GetBridgeLine( lineIndex );
							penLength += theLine.Length;
						
							if ( penLength >= halfPenLength )
							{
								MeasurementUnit tooMuchLength = penLength - halfPenLength;
								
								Angle lineAngle = theLine.Angle;
								// Steps back from the segment's end by the excess, along the
								// segment's angle.
								refPoint = new Point2D( theLine.EndPoint.X - Math.Cos( lineAngle.Radian ) * tooMuchLength, theLine.EndPoint.Y - Math.Sin( lineAngle.Radian ) * tooMuchLength );
								refLine = theLine;
								break;
							}
						}
					}
					break;

				// Far anchors at the end plug point and uses the last segment, whose index is
				// RoutingPoints.Count.
				case StringAlignment.Far:
					refPoint = GetInvertedPoint( GetPlugPoint( PlugPointType.End ).Location );
					refLine = GetBridgeLine( RoutingPoints.Count );
					break;
			}

			// Get orientation.
			int directionY = (int)Math.Cos( refLine.Angle.Radian );
			// Casting to int gives ±1 only when the sine or cosine is exactly ±1. So directionX is
			// non-zero only for a reference segment at 90 or 270 degrees, and isVertical is true
			// for every other angle, including 0 and 180.
			int directionX = (int)Math.Sin( refLine.Angle.Radian );
			bool isVertical = directionX == 0;;

			// Each case below puts one or two rectangle edges onto the reference point, enforces
			// the minimum size, and rewrites the alignments so the text sits against the point
			// from the matching side.
			switch( oldTextHorizontalAlignment )
			{
				case StringAlignment.Near:
					switch( oldTextVerticalAlignment )
					{
						// The rectangle ends at the point and extends upward, and bottom alignment
						// keeps the text next to the point.
						case VerticalAlignment.Top:
							if ( isVertical )
							{
								// Left oriented.
								textBoundsRectangle.Bottom = refPoint.Y;

								// When the rectangle grows, Bottom stays fixed: Top moves up
								// first, and then Height is set.
								if ( textBoundsRectangle.Height < minimumTextHeight )
								{
									textBoundsRectangle.Top = textBoundsRectangle.Bottom - minimumTextHeight;
									textBoundsRectangle.Height = minimumTextHeight;
								}
								
								oldTextVerticalAlignment = VerticalAlignment.Bottom;
							}
							else
							{
								// Top oriented.
								textBoundsRectangle.Right = refPoint.X;

								if ( textBoundsRectangle.Width < minimumTextWidth )
								{
									textBoundsRectangle.Left = textBoundsRectangle.Right - minimumTextWidth;
									textBoundsRectangle.Width = minimumTextWidth;
								}
								
								oldTextHorizontalAlignment = StringAlignment.Far;
								if ( directionX == -1 )
								{
									oldTextVerticalAlignment = VerticalAlignment.Bottom;
								}
							}
							break;

						// Height becomes twice the larger distance from the point to the top or
						// bottom edge, which centres the point. For example, a point 40 below Top
						// and 10 above Bottom gives a height of 80 with Top unchanged.
						case VerticalAlignment.Middle:
							if ( isVertical )
							{
								// Left oriented.
								if ( refPoint.Y - textBoundsRectangle.Top >= textBoundsRectangle.Bottom - refPoint.Y )
								{
									textBoundsRectangle.Height = (refPoint.Y - textBoundsRectangle.Top) * 2;
								}
								else
								{
									textBoundsRectangle.Height = (textBoundsRectangle.Bottom - refPoint.Y) * 2;
									textBoundsRectangle.Top = refPoint.Y - textBoundsRectangle.Height / 2;
								}
								if ( textBoundsRectangle.Height < minimumTextHeight )
								{
									// Below the minimum, the rectangle is centred on the point
									// again at the minimum height.
									textBoundsRectangle.Top = refPoint.Y - minimumTextHeight / 2;
									textBoundsRectangle.Height = minimumTextHeight;
								}
							}
							else
							{
								// Top oriented.
								if ( refPoint.X - textBoundsRectangle.Left >= textBoundsRectangle.Right - refPoint.X )
								{
									textBoundsRectangle.Width = (refPoint.X - textBoundsRectangle.Left) * 2;
								}
								else
								{
									textBoundsRectangle.Width = (textBoundsRectangle.Right - refPoint.X) * 2;
									textBoundsRectangle.Left = refPoint.X - textBoundsRectangle.Width / 2;
								}
								if ( textBoundsRectangle.Width < minimumTextWidth )
								{
									textBoundsRectangle.Left = refPoint.X - minimumTextWidth / 2;
									textBoundsRectangle.Width = minimumTextWidth;
								}
								
								oldTextHorizontalAlignment = StringAlignment.Center;
								// A segment with directionX of 1 puts the text above its centre
								// line; any other value puts it below.
								oldTextVerticalAlignment = directionX == 1 ? VerticalAlignment.Top : VerticalAlignment.Bottom;
							}
							break;

						// The rectangle starts at the point and grows downward, so Top stays fixed
						// when the minimum height is applied.
						case VerticalAlignment.Bottom:
							if ( isVertical )
							{
								// Left oriented.
								textBoundsRectangle.Top = refPoint.Y;

								if ( textBoundsRectangle.Height < minimumTextHeight )
									textBoundsRectangle.Height = minimumTextHeight;
								
								oldTextVerticalAlignment = VerticalAlignment.Top;
							}
							else
							{
								// Top onriented.
								textBoundsRectangle.Left = refPoint.X;

								if ( textBoundsRectangle.Width < minimumTextWidth )
									textBoundsRectangle.Width = minimumTextWidth;
								
								oldTextHorizontalAlignment = StringAlignment.Near;
								if ( directionX == 1 )
								{
									oldTextVerticalAlignment = VerticalAlignment.Top;
								}
							}
							break;

						default:
							break;
					}

					// In the isVertical case, the horizontal side is chosen here. When directionY
					// is -1 (for example, a segment at 180 degrees), the right edge is pinned to
					// the point and the text aligns far; otherwise the left edge is pinned and the
					// rectangle grows to the right.
					if ( isVertical )
					{
						if ( directionY == -1 )
						{
							oldTextHorizontalAlignment = StringAlignment.Far;
							textBoundsRectangle.Right = refPoint.X;

							if ( textBoundsRectangle.Width < minimumTextWidth )
							{
								textBoundsRectangle.Left = textBoundsRectangle.Right - minimumTextWidth;
								textBoundsRectangle.Width = minimumTextWidth;
							}
						}
						else
						{
							textBoundsRectangle.Left = refPoint.X;

							if ( textBoundsRectangle.Width < minimumTextWidth )
								textBoundsRectangle.Width = minimumTextWidth;
						}
					}
					break;
					
				// Centre anchoring centres the rectangle on the midpoint along each axis that the
				// vertical alignment does not pin to the point.
				case StringAlignment.Center:
					switch( oldTextVerticalAlignment )
					{
						case VerticalAlignment.Top:
							if ( isVertical )
							{
								// Left oriented.
								textBoundsRectangle.Bottom = refPoint.Y;

								if ( textBoundsRectangle.Height < minimumTextHeight )
								{
									textBoundsRectangle.Top = textBoundsRectangle.Bottom - minimumTextHeight;
									textBoundsRectangle.Height = minimumTextHeight;
								}
								
								oldTextVerticalAlignment = VerticalAlignment.Bottom;
								
								if ( refPoint.X - textBoundsRectangle.Left >= textBoundsRectangle.Right - refPoint.X )
								{
									textBoundsRectangle.Width = (refPoint.X - textBoundsRectangle.Left) * 2;
								}
								else
								{
									textBoundsRectangle.Width = (textBoundsRectangle.Right - refPoint.X) * 2;
									textBoundsRectangle.Left = refPoint.X - textBoundsRectangle.Width / 2;
								}
								if ( textBoundsRectangle.Width < minimumTextWidth )
								{
									textBoundsRectangle.Left = refPoint.X - minimumTextWidth / 2;
									textBoundsRectangle.Width = minimumTextWidth;
								}
							}
							else
							{
								// Top oriented.
								textBoundsRectangle.Right = refPoint.X;

								if ( textBoundsRectangle.Width < minimumTextWidth )
								{
									textBoundsRectangle.Left = textBoundsRectangle.Right - minimumTextWidth;
									textBoundsRectangle.Width = minimumTextWidth;
								}
								
								oldTextHorizontalAlignment = StringAlignment.Far;

								if ( refPoint.Y - textBoundsRectangle.Top >= textBoundsRectangle.Bottom - refPoint.Y )
								{
									textBoundsRectangle.Height = (refPoint.Y - textBoundsRectangle.Top) * 2;
								}
								else
								{
									textBoundsRectangle.Height = (textBoundsRectangle.Bottom - refPoint.Y) * 2;
									textBoundsRectangle.Top = refPoint.Y - textBoundsRectangle.Height / 2;
								}
								if ( textBoundsRectangle.Height < minimumTextHeight )
								{
									textBoundsRectangle.Top = refPoint.Y - minimumTextHeight / 2;
									textBoundsRectangle.Height = minimumTextHeight;
								}
								
								oldTextVerticalAlignment = VerticalAlignment.Middle;
							}
							break;

						// Middle centres the rectangle on the point in both directions, each one
						// held at least at its minimum size.
						case VerticalAlignment.Middle:
							if ( refPoint.Y - textBoundsRectangle.Top >= textBoundsRectangle.Bottom - refPoint.Y )
							{
								textBoundsRectangle.Height = (refPoint.Y - textBoundsRectangle.Top) * 2;
							}
							else
							{
								textBoundsRectangle.Height = (textBoundsRectangle.Bottom - refPoint.Y) * 2;
								textBoundsRectangle.Top = refPoint.Y - textBoundsRectangle.Height / 2;
							}
							if ( textBoundsRectangle.Height < minimumTextHeight )
							{
								textBoundsRectangle.Top = refPoint.Y - minimumTextHeight / 2;
								textBoundsRectangle.Height = minimumTextHeight;
							}
							
							if ( refPoint.X - textBoundsRectangle.Left >= textBoundsRectangle.Right - refPoint.X )
							{
								textBoundsRectangle.Width = (refPoint.X - textBoundsRectangle.Left) * 2;
							}
							else
							{
								textBoundsRectangle.Width = (textBoundsRectangle.Right - refPoint.X) * 2;
								textBoundsRectangle.Left = refPoint.X - textBoundsRectangle.Width / 2;
							}
							if ( textBoundsRectangle.Width < minimumTextWidth )
							{
								textBoundsRectangle.Left = refPoint.X - minimumTextWidth / 2;
								textBoundsRectangle.Width = minimumTextWidth;
							}
							
							oldTextHorizontalAlignment = StringAlignment.Center;
							break;

						case VerticalAlignment.Bottom:
							if ( isVertical )
							{
								// Left oriented.
								textBoundsRectangle.Top = refPoint.Y;
								
								if ( textBoundsRectangle.Height < minimumTextHeight )
								{
									textBoundsRectangle.Height = minimumTextHeight;
								}
								
								oldTextVerticalAlignment = VerticalAlignment.Top;

								if ( refPoint.X - textBoundsRectangle.Left >= textBoundsRectangle.Right - refPoint.X )
								{
									textBoundsRectangle.Width = (refPoint.X - textBoundsRectangle.Left) * 2;
								}
								else
								{
									textBoundsRectangle.Width = (textBoundsRectangle.Right - refPoint.X) * 2;
									textBoundsRectangle.Left = refPoint.X - textBoundsRectangle.Width / 2;
								}
								if ( textBoundsRectangle.Width < minimumTextWidth )
								{
									textBoundsRectangle.Left = refPoint.X - minimumTextWidth / 2;
									textBoundsRectangle.Width = minimumTextWidth;
								}
							}
							else
							{
								// Top oriented.
								textBoundsRectangle.Left = refPoint.X;

								if ( textBoundsRectangle.Width < minimumTextWidth )
									textBoundsRectangle.Width = minimumTextWidth;
								
								oldTextHorizontalAlignment = StringAlignment.Near;

								if ( refPoint.Y - textBoundsRectangle.Top >= textBoundsRectangle.Bottom - refPoint.Y )
								{
									textBoundsRectangle.Height = (refPoint.Y - textBoundsRectangle.Top) * 2;
								}
								else
								{
									textBoundsRectangle.Height = (textBoundsRectangle.Bottom - refPoint.Y) * 2;
									textBoundsRectangle.Top = refPoint.Y - textBoundsRectangle.Height / 2;
								}
								if ( textBoundsRectangle.Height < minimumTextHeight )
								{
									textBoundsRectangle.Top = refPoint.Y - minimumTextHeight / 2;
									textBoundsRectangle.Height = minimumTextHeight;
								}

								oldTextVerticalAlignment = VerticalAlignment.Middle;
							}
							break;

						default:
							break;
					}
					break;
					
				// Far mirrors Near, with the directionX tests swapped: 1 in the Top case, and -1
				// in the Middle and Bottom cases.
				case StringAlignment.Far:
					switch( oldTextVerticalAlignment )
					{
						case VerticalAlignment.Top:
							if ( isVertical )
							{
								// Left oriented.
								textBoundsRectangle.Bottom = refPoint.Y;
								
								if ( textBoundsRectangle.Height < minimumTextHeight )
								{
									textBoundsRectangle.Top = textBoundsRectangle.Bottom - minimumTextHeight;
									textBoundsRectangle.Height = minimumTextHeight;
								}
								
								oldTextVerticalAlignment = VerticalAlignment.Bottom;
							}
							else
							{
								// Top oriented.
								textBoundsRectangle.Right = refPoint.X;

								if ( textBoundsRectangle.Width < minimumTextWidth )
								{
									textBoundsRectangle.Left = textBoundsRectangle.Right - minimumTextWidth;
									textBoundsRectangle.Width = minimumTextWidth;
								}
								
								oldTextHorizontalAlignment = StringAlignment.Far;
								if ( directionX == 1 )
								{
									oldTextVerticalAlignment = VerticalAlignment.Bottom;
								}
							}
							break;

						case VerticalAlignment.Middle:
							if ( isVertical )
							{
								// Left oriented.
								if ( refPoint.Y - textBoundsRectangle.Top >= textBoundsRectangle.Bottom - refPoint.Y )
								{
									textBoundsRectangle.Height = (refPoint.Y - textBoundsRectangle.Top) * 2;
								}
								else
								{
									textBoundsRectangle.Height = (textBoundsRectangle.Bottom - refPoint.Y) * 2;
									textBoundsRectangle.Top = refPoint.Y - textBoundsRectangle.Height / 2;
								}
								if ( textBoundsRectangle.Height < minimumTextHeight )
								{
									textBoundsRectangle.Top = refPoint.Y - minimumTextHeight / 2;
									textBoundsRectangle.Height = minimumTextHeight;
								}
							}
							else
							{
								// Right oriented.
								if ( refPoint.X - textBoundsRectangle.Left >= textBoundsRectangle.Right - refPoint.X )
								{
									textBoundsRectangle.Width = (refPoint.X - textBoundsRectangle.Left) * 2;
								}
								else
								{
									textBoundsRectangle.Width = (textBoundsRectangle.Right - refPoint.X) * 2;
									textBoundsRectangle.Left = refPoint.X - textBoundsRectangle.Width / 2;
								}
								if ( textBoundsRectangle.Width < minimumTextWidth )
								{
									textBoundsRectangle.Left = refPoint.X - minimumTextWidth / 2;
									textBoundsRectangle.Width = minimumTextWidth;
								}
								
								oldTextHorizontalAlignment = StringAlignment.Center;
								oldTextVerticalAlignment = directionX == -1 ? VerticalAlignment.Top : VerticalAlignment.Bottom;
							}
							break;

						case VerticalAlignment.Bottom:
							if ( isVertical )
							{
								// Left oriented.
								textBoundsRectangle.Top = refPoint.Y;

								if ( textBoundsRectangle.Height < minimumTextHeight )
									textBoundsRectangle.Height = minimumTextHeight;
								
								oldTextVerticalAlignment = VerticalAlignment.Top;
							}
							else
							{
								// Top oriented.
								textBoundsRectangle.Left = refPoint.X;

								if ( textBoundsRectangle.Width < minimumTextWidth )
									textBoundsRectangle.Width = minimumTextWidth;
								
								oldTextHorizontalAlignment = StringAlignment.Near;
								if ( directionX == -1 )
								{
									oldTextVerticalAlignment = VerticalAlignment.Top;
								}
							}
							break;

						default:
							break;
					}

					// Mirrors the Near post-step. When directionY is -1, the left edge is pinned
					// and the text aligns near; otherwise the right edge is pinned, and the
					// rectangle grows leftward when it is too narrow.
					if ( isVertical )
					{
						if ( directionY == -1 )
						{
							oldTextHorizontalAlignment = StringAlignment.Near;
							textBoundsRectangle.Left = refPoint.X;

							if ( textBoundsRectangle.Width < minimumTextWidth )
								textBoundsRectangle.Width = minimumTextWidth;
						}
						else
						{
							textBoundsRectangle.Right = refPoint.X;

							if ( textBoundsRectangle.Width < minimumTextWidth )
							{
								textBoundsRectangle.Left = textBoundsRectangle.Right - minimumTextWidth;
								textBoundsRectangle.Width = minimumTextWidth;
							}
						}
					}
					break;

				default:
					break;
			}

			// The adjusted alignments are written into the graphics' text properties before the
			// text is measured and drawn.
			graph.TextProperties.HorizontalAlignment = oldTextHorizontalAlignment;
			graph.TextProperties.VerticalAlignment = oldTextVerticalAlignment;
			
			{
				Size2D textBoundsDesiredSize = textBoundsRectangle.Size;

				MeasurementUnit testWidth = textBoundsRectangle.Width;
				
				// The bounds computed earlier should really contain any text. But we can't rely on the algorithm used to determine
				// text width to be correct, so we check this.
				string checkRandomLetterString = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
				// Average letter width is the width of the 52-letter alphabet divided by 52; if
				// the alphabet measures 312 units, each letter counts as 6.
				MeasurementUnit letterWidth = Rendering.MeasureString( engine, checkRandomLetterString ).Width / checkRandomLetterString.Length;

				// The measuring width is never less than one average letter, even for a very
				// narrow rectangle.
				if ( testWidth < letterWidth )
					testWidth = letterWidth;

				Size2D textSize = Rendering.MeasureString( engine, Text, testWidth );
				
				// The desired size only grows to fit the measured text and never shrinks below the
				// anchored rectangle.
				if ( textBoundsDesiredSize.Height < textSize.Height )
					textBoundsDesiredSize.Height = textSize.Height;
				
				if ( textBoundsDesiredSize.Width < textSize.Width )
					textBoundsDesiredSize.Width = textSize.Width;

				// The final rectangle keeps the centre of the anchored rectangle, so any growth
				// spreads evenly on both sides.
				textBoundsRectangle = Rectangle2D.FromCenter( textBoundsRectangle.Center, textBoundsDesiredSize );
				Rendering.DrawString( engine, Text, textBoundsRectangle );
			}
		}

		protected override IGeometryPrimitive GenerateInternalGeometry()
		{
			if ( Container != null )
			{
				if ( Container.RoutingEngine == null )
				{
					// Graph connectors do not have routing points and a perfect line towards their start- and endpoints.
					return new Line( StartPoint, EndPoint );
				}
			}

			// Reached when there is no container, or when the container has a routing engine.
			return base.GenerateInternalGeometry();
		}
		
		protected override Point2DCollection GenerateRoutingPoints()
		{
			if ( Container != null )
			{
				if ( Container.RoutingEngine == null )
				{
					// Graph connectors do not have routing points and a perfect line towards their start- and endpoints.
					return new Point2DCollection();
				}
			}

			return base.GenerateRoutingPoints();
		}

		protected override void OnContainerRoutingEngineChanged ( IElementContainer container )
		{
			base.OnContainerRoutingEngineChanged( container );
		
			// Reacts only when the changed container is this connector's own. The casts to object
			// make this a reference comparison.
			if ( (object)container == (object)Container )
			{
				// The changing and changed events bracket the geometry update, so listeners see
				// the state before and after.
				RaiseSizePositionChangingEvent();
	
				if ( RerouteAutomatically || (Container != null && Container.RoutingEngine != null) )
				{
					// Reroutes when automatic rerouting is on or the container now has an engine;
					// otherwise the geometry is only marked stale for later regeneration.
					Reroute( false );
				}
				else
				{
					NeedToUpdateInternalGeometry = true;
				}
				
				RaiseSizePositionChangedEvent();

				// Control points are cleared and rebuilt from the new state, and in graph mode the
				// override leaves none.
				RemoveAllRoutingControlPoints();
				UpdateRoutingControlPoints();
			}

		}

		/// <summary>
		/// Converts each convertible selected connector whose start and end points differ into a
		/// cardinal curve connector. A multi-selection becomes one atomic action.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To cardinal curve connector' item.")]
		private void OnContextMenuToCardinalCurveConnectorClicked ( object sender, EventArgs e )
		{
			Guid hostId = Guid.Empty;
			bool groupedBySelectedElementCollectionChangedEventsAndUndoRedoEvents = false;
			IElementContainer container = Container;
			Page page = Page;

			if ( ContextMenuObjects.Count > 1 )
			{
				hostId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent( hostId, "Convert to cardinal curve connectors", "Convert a set of routing connectors to cardinal curve connectors" );

				// Large batches also suspend container updates and delay selection-changed events.
				// A batch is large when it has more than 30 objects, or more than 10 that are also
				// over half the container's elements (using integer division). For example, 12 of
				// 20 elements qualifies, but 12 of 30 does not.
				groupedBySelectedElementCollectionChangedEventsAndUndoRedoEvents = ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > (container.Elements.Count / 2) && ContextMenuObjects.Count > 10);
				if ( groupedBySelectedElementCollectionChangedEventsAndUndoRedoEvents )
				{
					container.BeginUpdate( true, false, true );
					page.SelectedElements.DelayCollectionChangedEvent( true, true );
				}
			}

			foreach( RoutingConnector routingConnector in ContextMenuObjects )
			{
				if ( routingConnector.CanBeConverted() )
				{
					if ( routingConnector.StartPoint != routingConnector.EndPoint )
					{
						ConnectorFunctionality.ConvertToCardinalCurveConnector( routingConnector, true );		
					}
				}
			}

			// The end calls mirror the begin calls in reverse order and under the same conditions,
			// so the suspended updates and delayed events are always balanced.
			if ( ContextMenuObjects.Count > 1 )
			{
				if ( groupedBySelectedElementCollectionChangedEventsAndUndoRedoEvents )
				{
					page.SelectedElements.DelayCollectionChangedEvent( false, true );
					container.EndUpdate( true, false, true );
				}
				ActionUtility.RaiseEndAtomicActionEvent( hostId, false );
			}
		}

		/// <summary>
		/// Works like the cardinal handler, but converts every convertible connector into a line
		/// connector without checking its endpoints.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To line connector' item.")]
		private void OnContextMenuToLineConnectorClicked ( object sender, EventArgs e )
		{
			Guid hostId = Guid.Empty;
			bool groupedBySelectedElementCollectionChangedEventsAndUndoRedoEvents = false;
			IElementContainer container = Container;
			Page page = Page;

			if ( ContextMenuObjects.Count > 1 )
			{
				hostId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent( hostId, "Convert to line connectors", "Convert a set of routing connectors to line connectors" );

				groupedBySelectedElementCollectionChangedEventsAndUndoRedoEvents = ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > (container.Elements.Count / 2) && ContextMenuObjects.Count > 10);
				if ( groupedBySelectedElementCollectionChangedEventsAndUndoRedoEvents )
				{
					container.BeginUpdate( true, false, true );
					page.SelectedElements.DelayCollectionChangedEvent( true, true );
				}
			}

			foreach( RoutingConnector routingConnector in ContextMenuObjects )
			{
				if ( routingConnector.CanBeConverted() )
				{
					ConnectorFunctionality.ConvertToLineConnector( routingConnector, true );
				}
			}

			if ( ContextMenuObjects.Count > 1 )
			{
				if ( groupedBySelectedElementCollectionChangedEventsAndUndoRedoEvents )
				{
					page.SelectedElements.DelayCollectionChangedEvent( false, true );
					container.EndUpdate( true, false, true );
				}
				
				ActionUtility.RaiseEndAtomicActionEvent( hostId, false );
			}
		}

		protected override void UpdateRoutingControlPoints()
		{
			if ( Container != null )
			{
				if ( Container.RoutingEngine == null )
				{
					// Graph connectors do not require routing points.
					RemoveAllRoutingControlPoints();
					return;
				}
			}
			base.UpdateRoutingControlPoints();
		}
		
		[Hookable(false)]
		Element IConnector.Element
		{
			get
			{
				// The connector itself is the element it exposes through IConnector.
				return this;
			}
		}
		
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string customTypeName = "RoutingConnector";
				string baseTypeName = base.FriendlyTypeName;
				// Only the exact base name "RoutingLine" is replaced; any other base value is
				// returned unchanged.
				if ( baseTypeName != "RoutingLine" )
					customTypeName = baseTypeName;

				return customTypeName;
			}
		}

	}
}

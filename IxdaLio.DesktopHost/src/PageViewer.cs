using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DesktopHost.Tools;
using IxdaLio.Rendering;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DesktopHost
{
	/// <summary>
	///   Windows control that can display pages and pages content. Provides interactive service for manupulating
	///   the displayed contents.
	/// </summary>
	public partial class PageViewer : UserControl
	{
		/// <summary>
		///   Describes the outline of a glue point hint.
		/// </summary>
		/// <remarks>
		///   <para>
		///     Glue point hints appear when a glue point comes to the area of a plug point
		///     during an interactive operation.
		///   </para>
		/// </remarks>
		public static OutlineProperties GlueHintOutlineProperties;

		/// <summary>
		///   Describes the fill of a merge point hint.
		/// </summary>
		public static FillProperties MergeHintFillProperties;

		/// <summary>
		///   Describes the oultine of a merge point hint.
		/// </summary>
		public static OutlineProperties MergeHintOutlineProperties;

		/// <summary>
		///   Describes the fill of a virtual mouse point.
		/// </summary>
		public static FillProperties VirtualMouseHintFillProperties;

		/// <summary>
		///   Describes the outline of a virtual mouse point.
		/// </summary>
		public static OutlineProperties VirtualMouseHintOutlineProperties;

		private EventHandler EndInteractiveEditDelegate;
		private PropertyChangedEventHandler PropertyChangedDelegate;
		private EventHandler RestartRecordingDelegate;
		private EventHandler StartInteractiveEditDelegate;
		private EventHandler StopRecordingDelegate;

		private ZoomLevel adjustedZoomLevel;
		private bool adjustingZoomLevel;
		private MouseButtons buttonForClickEvent;
		private ContextMenu controlContextMenu;
		private IDesktopTool currentTool;
		private Element dragOverElement;
		private bool drawingRulerHints;
		private VirtualGluePoint endVirtualGluePoint;
		private PlugPoint endVirtualMergePoint;
		private Image imageHorzRuler;
		private Image imagePageBackground;
		private Image imagePageContents;
		private Image imageVertRuler;
		private Element lastBuiltElement;
		private Keys lastPressedKey;
		private PageView lastUsedPageView;
		private Element mouseOverElement;
		private ElementPoint mouseOverElementPoint;
		private bool needNormalizePadArea;
		private bool needUpdateVisibleElements;
		private DesktopHost owner;
		private Page page;
		private bool redrawPageBackground;
		private VirtualGluePoint startVirtualGluePoint;
		private PlugPoint startVirtualMergePoint;
		private bool updatingVirtualMousePoint;

		private Rectangle contentsClipBounds = Rectangle.Empty;
		private MeasurementUnit elementPadWidth = MeasurementUnit.Empty;
		/// <summary>
		/// The hint area is 6 by 6 pixels, and both sides use the horizontal unit type.
		/// </summary>
		private Size2D hintAreaSize = new Size2D(UnitPixel.FromPixel(6d, MeasurementUnitType.Pixel), UnitPixel.FromPixel(6d, MeasurementUnitType.Pixel));
		private RulerHint horzVirtualMouseRulerHint = new RulerHint(MeasurementUnit.Empty);
		private bool needAdjustZoomLevel = true;
		private ArrayList rulerHintInvalidatedAreas = new ArrayList();
		private ArrayList suspectGluePoints = new ArrayList();
		private ToolTip tooltip = new ToolTip();
		private RulerHint vertVirtualMouseRulerHint = new RulerHint(MeasurementUnit.Empty);
		/// <summary>
		/// Both coordinates start at int.MinValue before any virtual mouse position is set.
		/// </summary>
		private Point virtualMousePosition = new Point(int.MinValue, int.MinValue);
		private SimpleElementCollection visibleElements = new SimpleElementCollection();

		/// <summary>
		/// These styles are static, so changes made to them apply to every PageViewer.
		/// </summary>
		static PageViewer()
		{
			GlueHintOutlineProperties = new OutlineProperties();
			GlueHintOutlineProperties.Localize(false);
			GlueHintOutlineProperties.Color = Color.Red;
			GlueHintOutlineProperties.EnableAntialiasing = true;

			VirtualMouseHintOutlineProperties = new OutlineProperties();
			VirtualMouseHintOutlineProperties.Localize(false);
			// Alpha 192 of 255 makes these hints about 75% opaque.
			VirtualMouseHintOutlineProperties.Color = Color.FromArgb(192, Color.Blue);
			VirtualMouseHintOutlineProperties.EnableAntialiasing = true;

			VirtualMouseHintFillProperties = new FillProperties();
			VirtualMouseHintFillProperties.Localize(false);
			VirtualMouseHintFillProperties.Color = Color.FromArgb(192, Color.Blue);

			MergeHintFillProperties = new FillProperties();
			MergeHintFillProperties.Localize(false);
			MergeHintFillProperties.Color = Color.FromArgb(192, Color.Red);

			MergeHintOutlineProperties = new OutlineProperties();
			MergeHintOutlineProperties.Localize(false);
			MergeHintOutlineProperties.Color = Color.Red;
			MergeHintOutlineProperties.EnableAntialiasing = true;
		}

		/// <summary>
		///   Constructs a new instance of the PageViewer.
		/// </summary>
		public PageViewer()
		{
			SetupControlStyle();
		}

		/// <summary>
		///   Occurs when the interactive tool ends the interactive edit.
		/// </summary>
		public event EventHandler EndInteractiveEdit
		{
			// Handlers are kept in one multicast delegate. Removing a handler that was never added
			// leaves it unchanged.
			add { EndInteractiveEditDelegate = (EventHandler) Delegate.Combine(EndInteractiveEditDelegate, value); }
			remove { EndInteractiveEditDelegate = (EventHandler) Delegate.Remove(EndInteractiveEditDelegate, value); }
		}

		/// <summary>
		///   Occurs when the value of a property changes.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { PropertyChangedDelegate = (PropertyChangedEventHandler) Delegate.Combine(PropertyChangedDelegate, value); }
			remove { PropertyChangedDelegate = (PropertyChangedEventHandler) Delegate.Remove(PropertyChangedDelegate, value); }
		}

		/// <summary>
		///   Occurs when the interactive tool raises the restart recording event.
		/// </summary>
		public event EventHandler RestartRecording
		{
			add { RestartRecordingDelegate = (EventHandler) Delegate.Combine(RestartRecordingDelegate, value); }
			remove { RestartRecordingDelegate = (EventHandler) Delegate.Remove(RestartRecordingDelegate, value); }
		}

		/// <summary>
		///   Occurs when the interactive tool begins the interactive edit and starts the interactive recording manager.
		/// </summary>
		public event EventHandler StartInteractiveEdit
		{
			add { StartInteractiveEditDelegate = (EventHandler) Delegate.Combine(StartInteractiveEditDelegate, value); }
			remove { StartInteractiveEditDelegate = (EventHandler) Delegate.Remove(StartInteractiveEditDelegate, value); }
		}

		/// <summary>
		///   Occurs when the interactive tool raises the stop recording event and the recording manager stops also recording.
		/// </summary>
		public event EventHandler StopRecording
		{
			add { StopRecordingDelegate = (EventHandler) Delegate.Combine(StopRecordingDelegate, value); }
			remove { StopRecordingDelegate = (EventHandler) Delegate.Remove(StopRecordingDelegate, value); }
		}

		/// <summary>
		///   Registers a glue point as suspect for drag operations that use a glue point.
		/// </summary>
		/// <param name = "plugPoint">The plug point of the suspect.</param>
		/// <param name = "element">The element the suspect belongs to.</param>
		/// <param name = "interactiveOffset">
		///   The interactive offset to add for plug point coordinates to obtain the dragging position.
		/// </param>
		public void AddSuspectGluePoint(ElementPoint plugPoint, Element element, Size2D interactiveOffset)
		{
			if (plugPoint == null)
			{
				throw new ArgumentNullException("plugPoint");
			}

			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			// Lookup is by plug point and element. An existing match is left as it is, with no
			// second entry and no redraw.
			SuspectGluePoint existing = GetSuspectGluePoint(plugPoint, element);

			if (existing == null)
			{
				Element interactiveElement = plugPoint.Owner;
				// A single-point suspect has no connection point. The plug point's owner takes the
				// interactive element slot and element takes the target slot.
				SuspectGluePoint suspectGluePoint = new SuspectGluePoint(plugPoint, null, interactiveElement, interactiveOffset, element);
				suspectGluePoints.Add(suspectGluePoint);
				RedrawGlueHintArea(suspectGluePoint, false);
			}
		}

		/// <summary>
		///   Registers a glue point as suspect for drag operations that use two glue points - for example, connectors.
		/// </summary>
		/// <param name = "plugPoint">The plug point of the suspect.</param>
		/// <param name = "connectionPoint">The connection point of the suspect.</param>
		/// <param name = "interactiveElement">The interactive element to add for the connection or plug point coordinates to obtain the dragging position.</param>
		/// <param name = "interactiveOffset">The offset when dragging from the selection origin</param>
		public void AddSuspectGluePoint(ElementPoint plugPoint, ElementPoint connectionPoint, Element interactiveElement, Size2D interactiveOffset)
		{
			if (plugPoint == null)
			{
				throw new ArgumentNullException("plugPoint");
			}

			if (connectionPoint == null)
			{
				throw new ArgumentNullException("connectionPoint");
			}

			if (interactiveElement == null)
			{
				throw new ArgumentNullException("interactiveElement");
			}

			// Exactly one of the two points must be owned by interactiveElement. The owner of the
			// other point becomes the suspect's target element.
			if (plugPoint.Owner != interactiveElement && connectionPoint.Owner != interactiveElement)
			{
				throw new ArgumentException("Interactive element must own either connection or plug point", "interactiveElement");
			}

			if (plugPoint.Owner == interactiveElement && connectionPoint.Owner == interactiveElement)
			{
				throw new ArgumentException("Interactive element cannot own both connection or plug point", "interactiveElement");
			}

			// A pair that is already registered is ignored, so repeated calls add no duplicate and
			// cause no redraw.
			SuspectGluePoint suspectGluePoint = GetSuspectGluePoint(plugPoint, connectionPoint);

			if (suspectGluePoint == null)
			{
				Element staticElement;

				if (plugPoint.Owner == interactiveElement)
				{
					staticElement = connectionPoint.Owner;
				}
				else
				{
					staticElement = plugPoint.Owner;
				}

				suspectGluePoint = new SuspectGluePoint(plugPoint, connectionPoint, interactiveElement, interactiveOffset, staticElement);
				suspectGluePoints.Add(suspectGluePoint);
				RedrawGlueHintArea(suspectGluePoint, false);
			}
		}

		///<summary>
		///  Modifies the end cursor position if the snapping has been changed in the page viewer or in the current tool.
		///  The argument given to this method is the actual mouse position.
		///</summary>
		///<returns>The endpoint according to the snapping of the page.</returns>
		public Point AdjustEndPoint(Point point)
		{
			// With no page the point is returned unchanged.
			if (Page != null)
			{
				SnappingOptions addedFlags;
				SnappingOptions removedFlags;

				// A committable virtual glue point overrides all snapping. Its page location is
				// mapped to control pixels and returned directly. It must have a connection point
				// or be dynamic.
				if (currentTool != null && Owner.CurrentToolInfo.UsesVirtualGluePoints && currentTool.ChangingEndPointOnMouseMove && EndVirtualGluePoint != null)
				{
					if ((EndVirtualGluePoint.ConnectionPoint != null || EndVirtualGluePoint.IsDynamic) && EndVirtualGluePoint.CanCommit())
					{
						Point2D ep = EndVirtualGluePoint.Location;
						point = Point.Round(PageToControl(ep).ToPointF(DpiX, DpiY));
						return point;
					}
				}

				// This is checked after the glue point, so a committable glue point takes
				// precedence over a merge point.
				if (currentTool != null && Owner.CurrentToolInfo.UsesVirtualMergePoints && currentTool.ChangingEndPointOnMouseMove && EndVirtualMergePoint != null)
				{
					// A merge point location is relative to its owner's container, so it goes
					// container to page to control before rounding to whole pixels.
					Point2D ep = CoordinateConverter.ContainerToPage(EndVirtualMergePoint.Owner, EndVirtualMergePoint.Location);
					point = Point.Round(PageToControl(ep).ToPointF(DpiX, DpiY));
					return point;
				}

				// Without a virtual mouse position the raw point is returned and no snapping is
				// applied.
				if (!UsingVirtualMousePosition())
				{
					return point;
				}

				SnappingOptions optionsToClear = SnappingOptions.All;

				if (currentTool != null && Owner.CurrentToolInfo.UsesVirtualGluePoints && currentTool.ChangingEndPointOnMouseMove)
				{
					// XOR clears the bit only because the mask above always contains it. If that
					// mask ever lost ConnectionPoint, this line would add the bit instead. The
					// bit is dropped only while the tool uses virtual glue points and moves the
					// end point with the mouse.
					optionsToClear = optionsToClear ^ SnappingOptions.ConnectionPoint;
				}

				if (currentTool != null && Owner.CurrentToolInfo.UsesVirtualMergePoints)
				{
					// The same XOR rule applies here. The merge-point bit is dropped whenever the
					// tool uses virtual merge points, whatever ChangingEndPointOnMouseMove says.
					optionsToClear = optionsToClear ^ SnappingOptions.PlugPoint;
				}

				Element nearbyElement = null;

				// The closest-element search runs only when a geometry bit survives both this mask
				// and the page's SnapTo. Otherwise nearbyElement stays null for the snapping call.
				if ((optionsToClear & Page.SnapTo & SnappingOptions.ElementGeometry) != 0)
				{
					// The largest strength among the remaining options is a pixel count. It
					// becomes a horizontal pixel unit and is then converted to page units for the
					// search radius.
					MeasurementUnit maxStrengthUnit = UnitPixel.FromPixel(Page.SnappingStrength.GetMaxStrength(optionsToClear & Page.SnapTo), MeasurementUnitType.Pixel);
					maxStrengthUnit = ControlToPage(maxStrengthUnit);
					nearbyElement = GetClosestElement(point, maxStrengthUnit);
				}

				// The added and removed flags are not used by this method.
				point = AdjustPointForSnapping(point, null, nearbyElement, optionsToClear, out addedFlags, out removedFlags);
			}

			return point;
		}

		/// <summary>
		///   Modifies the mouse entry point using the current snapping settings. The mouse entry point is the arguemnt.
		///</summary>
		/// <returns>The modified mouse entry point.</returns>
		public Point AdjustMiddlePoint(Point point)
		{
			// Unlike AdjustEndPoint, this applies no virtual glue or merge point override, and
			// every bit stays in the mask passed to snapping.
			if (Page != null)
			{
				if (!UsingVirtualMousePosition())
				{
					return point;
				}

				SnappingOptions addedFlags;
				SnappingOptions removedFlags;
				SnappingOptions optionsToClear = SnappingOptions.All;
				Element nearbyElement = null;

				if ((optionsToClear & Page.SnapTo & SnappingOptions.ElementGeometry) != 0)
				{
					MeasurementUnit maxStrengthUnit = UnitPixel.FromPixel(Page.SnappingStrength.GetMaxStrength(optionsToClear & Page.SnapTo), MeasurementUnitType.Pixel);
					maxStrengthUnit = ControlToPage(maxStrengthUnit);
					nearbyElement = GetClosestElement(point, maxStrengthUnit);
				}

				point = AdjustPointForSnapping(point, null, nearbyElement, optionsToClear, out addedFlags, out removedFlags);
			}

			return point;
		}
	}
}

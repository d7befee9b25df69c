using System;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;


namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
	/// Conversions between connectors and plain elements.
	/// </summary>
	public sealed class ConnectorFunctionality
	{
		/// <summary>
		/// Private because the class only holds static conversion methods.
		/// </summary>
		private ConnectorFunctionality()
		{
		}


		
	
	
		/// <summary>
		/// Convert to cardinal curve
		/// </summary>
		/// <param name="connector">Connector to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted element.</returns>
		public static ElementCardinalCurve ConvertToCardinalCurve(ConnectorCardinalCurve connector, bool replaceOriginalElement)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}

			// Raise atomic event
			if (replaceOriginalElement)
			{
				// Start and end events are raised only when replacing on the page, so the whole
				// replacement undoes as one step; a caller that only wants the returned object
				// gets no undo entry.
				ActionUtility.RaiseStartAtomicActionEvent(connector.DiagramHostInstanceId, "Convert to cardinal curve", "Convert cardinal curve connector to cardinal curve element");
			}

			// The curve is cloned so the new element does not share its geometry with the
			// connector.
			ElementCardinalCurve convertedElement = new ElementCardinalCurve(connector.InternalCurve.Clone() as CardinalCurve);
				
			// Preserve behavior attribute
			ShowElementAttributes savedAttributes = convertedElement.Behavior.ShowInSelectedState;

			// Copy internal data from original element to converted element
			Element.CopyInternalData(connector, convertedElement);

			// Reset behavior attributes to conserve
			convertedElement.Behavior.ShowInSelectedState = savedAttributes;

			// Replace original element with converted element 
			if(replaceOriginalElement)
			{
				// An element not on a page cannot be replaced, but the end event still fires to
				// match the start event.
				if (connector.Page != null)
				{
					ElementFunctionality.ReplaceElement(connector, convertedElement);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedElement.DiagramHostInstanceId, false);
			}

			return convertedElement;
		}
		
		/// <summary>
		/// Convert a line connector to a cardinal curve connector.
		/// </summary>
		/// <param name="connector">Connector to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted connector.</returns>
		public static ConnectorCardinalCurve ConvertToCardinalCurveConnector(ConnectorLine connector, bool replaceOriginalElement)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}

			// Equal ends are rejected because the midpoint would coincide with both, giving a
			// curve with no length.
			if(connector.StartPoint == connector.EndPoint)
			{
				throw new ArgumentException("Cannot convert to cardinal curve connector element which start and end points are at the same coordinate.", "connector");
			}

			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(connector.DiagramHostInstanceId, "Convert to cardinal curve connector", "Convert line connector to cardinal curve connector");
			}
			
			// Build internal curve
			CardinalCurve curve = new CardinalCurve();
			curve.Add(connector.StartPoint);
			// The curve runs through the line's midpoint, e.g. (0,0) to (10,4) adds (5,2), so it
			// starts out straight.
			Point2D midPoint = new IxdaLio.DrariRix.Geometry2D.Line(connector.StartPoint, connector.EndPoint).CenterPoint;
			curve.Add(midPoint);
			curve.Add(connector.EndPoint);

			// Build new ElementCurve instance
			ConnectorCardinalCurve convertedConnector = new ConnectorCardinalCurve(0.3f);

			// Copy data
			Element.CopyInternalData(connector, convertedConnector);
			// Transforms copied from the source are cleared because the new geometry is already in
			// final coordinates.
			convertedConnector.ClearTransforms();
			convertedConnector.InternalCurve = curve;

			// Replace original element with converted connector
			if (replaceOriginalElement)
			{
				if (connector.Page != null)
				{
					ElementFunctionality.ReplaceElement(connector, convertedConnector);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedConnector.DiagramHostInstanceId, false);
			}

			return convertedConnector;
		}

		/// <summary>
		/// Convert a cardinal curve element to a cardinal curve connector.
		/// </summary>
		/// <param name="element">Element to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted connector.</returns>
		public static ConnectorCardinalCurve ConvertToCardinalCurveConnector(ElementCardinalCurve element, bool replaceOriginalElement)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			if(element.StartPoint == element.EndPoint)
			{
				throw new ArgumentException("Cannot convert to cardinal curve connector element which start and end points are at the same coordinate.", "element");
			}


			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(element.DiagramHostInstanceId, "Convert to cardinal curve connector", "Convert cardinal curve element to cardinal curve connector");
			}

			// Get transformed curve
			CardinalCurve tempCurve = element.InternalCurve.Clone() as CardinalCurve;
			// The transforms are baked into the points here, so the connector can clear its own
			// transforms without the curve moving.
			CardinalCurve convertedCurve = element.GetTransformedGeometryPrimitive(tempCurve) as CardinalCurve;
			// The clone is disposed only when a different curve came back; if the same object
			// returned, it is the curve that gets used.
			if (convertedCurve != tempCurve)
			{
				tempCurve.Dispose();
			}
			
			// Build new ElementCurve instance
			ConnectorCardinalCurve convertedConnector = new ConnectorCardinalCurve(element.InternalCurve.Tension);

			// Copy data
			ShowElementAttributes savedAttributes = convertedConnector.Behavior.ShowInSelectedState;
			Element.CopyInternalData(element, convertedConnector);
			convertedConnector.ClearTransforms();
			convertedConnector.Behavior.ShowInSelectedState = savedAttributes;
         
			// Make the new element a connector by changing the required properties after
			// copying the original data
			convertedConnector.Behavior.ConnectorRouting = ConnectorRouting.RouteThrough;
			// A flat end (no cap) becomes a medium arrow; any other cap style is kept.
			if(convertedConnector.Style.OutlineProperties.EndCap.Style == LineCapStyle.Flat)
			{
				convertedConnector.Style.OutlineProperties.EndCap = new LineCap(LineCapStyle.Arrow, LineCapSize.Medium, true);
			}

			convertedConnector.InternalCurve = convertedCurve;

			// Replace original element with converted connector
			if (replaceOriginalElement)
			{
				if (element.Page != null)
				{
					ElementFunctionality.ReplaceElement(element, convertedConnector);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedConnector.DiagramHostInstanceId, false);
			}
			return convertedConnector;
		}

		/// <summary>
		/// Convert a routing connector to a cardinal curve connector.
		/// </summary>
		/// <param name="connector">Connector to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted connector.</returns>
		public static ConnectorCardinalCurve ConvertToCardinalCurveConnector(RoutingConnector connector, bool replaceOriginalElement)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}

			if(connector.StartPoint == connector.EndPoint)
			{
				throw new ArgumentException("Cannot convert to cardinal curve connector element which start and end points are at the same coordinate.", "connector");
			}


			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(connector.DiagramHostInstanceId, "Convert to cardinal curve connector", "Convert routing connector to cardinal curve connector");
			}
			
			// Build internal curve
			CardinalCurve curve = new CardinalCurve();
			curve.Add(connector.StartPoint);
			// The routing points become the inner curve points in order, so the curve passes
			// through the old route's corners.
			curve.AddRange(connector.RoutingPoints);
			curve.Add(connector.EndPoint);

			// Build new ElementCurve instance
			ConnectorCardinalCurve convertedConnector = new ConnectorCardinalCurve(0.3f);

			// Copy data
			Element.CopyInternalData(connector, convertedConnector);
			convertedConnector.ClearTransforms();
			convertedConnector.InternalCurve = curve;

			// Replace original element with converted connector
			if (replaceOriginalElement)
			{
				if (connector.Page != null)
				{
					ElementFunctionality.ReplaceElement(connector, convertedConnector);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedConnector.DiagramHostInstanceId, false);
			}

			return convertedConnector;
		}

		/// <summary>
		/// Convert a line connector to a line element.
		/// </summary>
		/// <param name="connector">Connector to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted element.</returns>
		public static ElementLine ConvertToLine(ConnectorLine connector, bool replaceOriginalElement)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}

			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(connector.DiagramHostInstanceId, "Convert to line", "Convert line connector to line element");
			}

			// Only the end points are carried over from the connector geometry.
			ElementLine convertedElement = new ElementLine (connector.StartPoint, connector.EndPoint);
				
			// Preserve behavior attribute
			ShowElementAttributes savedAttributes = convertedElement.Behavior.ShowInSelectedState;

			// Copy internal data from original element to converted element
			Element.CopyInternalData(connector, convertedElement);
			convertedElement.ClearTransforms();
			
			// Reset behavior attributes to conserve
			convertedElement.Behavior.ShowInSelectedState = savedAttributes;

			// Replace original element with converted element 
			if(replaceOriginalElement)
			{
				if (connector.Page != null)
				{
					ElementFunctionality.ReplaceElement(connector, convertedElement);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedElement.DiagramHostInstanceId, false);
			}
			return convertedElement;
		}


		/// <summary>
		/// Convert a cardinal curve connector to a line connector.
		/// </summary>
		/// <param name="connector">Connector to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted connector.</returns>
		public static ConnectorLine ConvertToLineConnector(ConnectorCardinalCurve connector, bool replaceOriginalElement)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}
			
			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(connector.DiagramHostInstanceId, "Convert to line connector", "Convert cardinal curve connector to line connector");
			}

			// Any inner points of the curve are dropped; the line joins only its two end points.
			ConnectorLine convertedConnector = new ConnectorLine(connector.StartPoint, connector.EndPoint);

			// Copy data
			Element.CopyInternalData(connector, convertedConnector);
			convertedConnector.ClearTransforms();

			// Replace original element with converted connector
			if (replaceOriginalElement)
			{
				if (connector.Page != null)
				{
					ElementFunctionality.ReplaceElement(connector, convertedConnector);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedConnector.DiagramHostInstanceId, false);
			}

			return convertedConnector;
		}

		/// <summary>
		/// Convert a line element to a line connector.
		/// </summary>
		/// <param name="element">Element to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted connector.</returns>
		public static ConnectorLine ConvertToLineConnector(ElementLine element, bool replaceOriginalElement)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}


			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(element.DiagramHostInstanceId, "Convert to line connector", "Convert line element to line connector");
			}
			
			// Build new ConnectorLine instance
			ConnectorLine convertedConnector = new ConnectorLine(element.StartPoint, element.EndPoint);
			// Copy data
			ShowElementAttributes savedAttributes = convertedConnector.Behavior.ShowInSelectedState;
			Element.CopyInternalData(element, convertedConnector);
			convertedConnector.ClearTransforms();
         
			// Make the new element a connector by changing the required properties after
			// copying the original data
			convertedConnector.Behavior.ShowInSelectedState = savedAttributes;
			convertedConnector.Behavior.ConnectorRouting = ConnectorRouting.RouteThrough;
			if(convertedConnector.Style.OutlineProperties.EndCap.Style == LineCapStyle.Flat)
			{
				convertedConnector.Style.OutlineProperties.EndCap = new LineCap(LineCapStyle.Arrow, LineCapSize.Medium, true);
			}

			// Replace original element with converted connector
			if (replaceOriginalElement)
			{
				if (element.Page != null)
				{
					ElementFunctionality.ReplaceElement(element, convertedConnector);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedConnector.DiagramHostInstanceId, false);
			}
			return convertedConnector;
		}

		/// <summary>
		/// Convert a routing connector to a line connector.
		/// </summary>
		/// <param name="connector">Connector to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted connector.</returns>
		public static ConnectorLine ConvertToLineConnector(RoutingConnector connector, bool replaceOriginalElement)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}

			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(connector.DiagramHostInstanceId, "Convert to line connector", "Convert routing connector to line connector");
			}

			ConnectorLine convertedConnector = new ConnectorLine(connector.StartPoint, connector.EndPoint);

			// Copy data
			Element.CopyInternalData(connector, convertedConnector);
			convertedConnector.ClearTransforms();

			// Replace original element with converted connector
			if (replaceOriginalElement)
			{
				if (connector.Page != null)
				{
					ElementFunctionality.ReplaceElement(connector, convertedConnector);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedConnector.DiagramHostInstanceId, false);
			}

			return convertedConnector;
		}
		

		/// <summary>
		/// Convert a cardinal curve connector to a routing connector.
		/// </summary>
		/// <param name="connector">Connector to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted connector.</returns>
		public static RoutingConnector ConvertToRoutingConnector(ConnectorCardinalCurve connector, bool replaceOriginalElement)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}

			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(connector.DiagramHostInstanceId, "Convert to routing connector", "Convert cardinal curve connector to routing connector");
			}

			// Only the end points are kept; the route itself is worked out later by Reroute.
			RoutingConnector convertedConnector = new RoutingConnector(connector.StartPoint, connector.EndPoint);

			// Copy data
			Element.CopyInternalData(connector, convertedConnector);
			convertedConnector.ClearTransforms();

			// Replace original element with converted connector
			if (replaceOriginalElement)
			{
				if (connector.Page != null)
				{
					ElementFunctionality.ReplaceElement(connector, convertedConnector);
					// Reroute runs only after the connector is on the page, since its route
					// depends on the page's elements; a connector that is not placed keeps its
					// unrouted ends.
					convertedConnector.Reroute(false);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedConnector.DiagramHostInstanceId, false);
			}

			return convertedConnector;
		}

		/// <summary>
		/// Convert a line connector to a routing connector.
		/// </summary>
		/// <param name="connector">Connector to be converted.</param>
		/// <param name="replaceOriginalElement">Replace original element or not.</param>
		/// <returns>The converted connector.</returns>
		public static RoutingConnector ConvertToRoutingConnector(ConnectorLine connector, bool replaceOriginalElement)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}

			// Raise atomic event
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(connector.DiagramHostInstanceId, "Convert to routing connector", "Convert line connector to routing connector");
			}

			RoutingConnector convertedConnector = new RoutingConnector(connector.StartPoint, connector.EndPoint);

			// Copy data
			Element.CopyInternalData(connector, convertedConnector);
			convertedConnector.ClearTransforms();

			// Replace original element with converted connector
			if (replaceOriginalElement)
			{
				if (connector.Page != null)
				{
					ElementFunctionality.ReplaceElement(connector, convertedConnector);
					convertedConnector.Reroute(false);
				}
				ActionUtility.RaiseEndAtomicActionEvent(convertedConnector.DiagramHostInstanceId, false);
			}

			return convertedConnector;
		}
	}
}

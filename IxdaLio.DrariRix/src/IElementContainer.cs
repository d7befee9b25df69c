/*
 * Contract for an object that holds elements. Elements are added, removed or cloned into it, and
 * it can dissolve. It is notified of changes to an element's render area, selection, size and
 * position, visibility and connections, each through a matched -ing and -ed pair of calls. It
 * converts geometry between container, Cartesian and world coordinates, and it owns replaceable
 * layout and routing engines. BeginUpdate and EndUpdate bracket bulk changes.
 */
using System;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix {

	public interface IElementContainer {

		// methods
		void AddElement(Element element);
		/// <summary>
		/// Each of the three flags matches the EndUpdate argument in the same position. A caller
		/// that pauses the routing engine here should pass resumeRoutingEngine when it calls
		/// EndUpdate.
		/// </summary>
		void BeginUpdate(bool pauseRoutingEngine, bool pauseLayoutEngine, bool delayContentsUpdateEvents);
		/// <summary>
		/// The Cartesian conversions have overloads for primitives, points, rectangles and sizes.
		/// The world conversions below have no rectangle overload.
		/// </summary>
		IGeometryPrimitive CartesianToContainer(IGeometryPrimitive primitive);
		Point2D CartesianToContainer(Point2D point);
		Rectangle2D CartesianToContainer(Rectangle2D rect);
		Size2D CartesianToContainer(Size2D size);
		Element CloneElementToContainer(Element element);
		IGeometryPrimitive ContainerToCartesian(IGeometryPrimitive primitive);
		Point2D ContainerToCartesian(Point2D point);
		Rectangle2D ContainerToCartesian(Rectangle2D rect);
		Size2D ContainerToCartesian(Size2D size);
		IGeometryPrimitive ContainerToWorld(IGeometryPrimitive primitive);
		Point2D ContainerToWorld(Point2D point);
		Size2D ContainerToWorld(Size2D size);
		void Dissolve();
		void ElementRenderAreaChanged(Element element);
		void ElementRenderAreaChanging(Element element);
		/// <summary>
		/// Connection notifications pass both elements, the connection point and two plug points:
		/// the one that changed and the one affected.
		/// </summary>
		void ElementsConnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint);
		void ElementsConnecting(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint);
		void ElementsDisconnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint);
		void ElementsDisconnecting(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint);
		void ElementSelectedStateChanged(Element element);
		void ElementSelectedStateChanging(Element element);
		void ElementSizePositionChanged(Element element);
		void ElementSizePositionChanging(Element element);
		void ElementVisibilityChanged(Element element);
		void ElementVisibilityChanging(Element element); 
		void EndUpdate(bool resumeRoutingEngine, bool resumeLayoutEngine, bool resumeContentsUpdateEvents);
		SimpleElementCollection GetElementsByBounds(Rectangle2D bounds, bool partialOK);
		void RemoveElement(Element element);
		IGeometryPrimitive WorldToContainer(IGeometryPrimitive primitive);
		Point2D WorldToContainer(Point2D point);
		Size2D WorldToContainer(Size2D size);

		// properties
		bool AllowEmpty { get; set; }
		bool BulkUpdate { get; set; }
		bool DissolveWhenEmpty { get; }
		ContainerElementCollection Elements { get; }
		LayoutDirection LayoutDirection { get; set; }
		ILayoutEngine LayoutEngine { get; set; }
		bool Locked { get; }
		BaseObject Object { get; }
		IRoutingEngine RoutingEngine { get; set; }
		Spacing Spacing { get; set; }
	}
}

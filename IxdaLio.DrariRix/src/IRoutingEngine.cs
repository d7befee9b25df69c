/*
 * Contract for a pluggable routing engine bound to an element container. Like a layout engine, it
 * receives element and container changes, can be paused and resumed, and adds context-menu
 * entries. GetRoute returns route points for an element within a maximum point count.
 * GetRouteWithoutConstraints takes no such limit.
 */
using IxdaLio.DrariRix.Geometry2D;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.DrariRix {
	public interface IRoutingEngine {

		// methods
		void AddElement(IElementContainer container, Element element);
		IRoutingEngine Clone(IElementContainer container);
		void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu);
		void ContainerSizeChanged();
		void ContainerSpacingChanged();
		void ElementPropertyChanged(Element element, PropertyChangedEventArgs e);		
		void ElementSizePositionChanged(Element element);
		void ElementVisibilityChanged(Element element);
		Point2DCollection GetRoute(Element routingElement, MaxLimit maxRoutingPointsCount);
		Point2DCollection GetRouteWithoutConstraints(Element routingElement);
		void Pause();
		void RemoveElement(IElementContainer container, Element element);
		void Resume();
		void UpdateElements(IElementContainer container);

		// properties
		IElementContainer Container { get; }
		string Description { get; }
		bool IsPaused { get; set; }
		string Name { get; }
	}
}

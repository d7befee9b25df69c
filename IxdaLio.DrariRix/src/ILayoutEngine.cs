/*
 * Contract for a pluggable layout engine bound to an element container. It receives element
 * additions and removals, plus property, size, position, visibility and connection changes. It
 * also receives the container's size, spacing and layout-direction changes. LayoutElements runs
 * the layout, and Pause, Resume or IsPaused hold that work back. CompleteContextMenu lets the
 * engine add its own menu entries.
 */
using IxdaLio.DrariRix.Geometry2D;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.DrariRix {
	public interface ILayoutEngine {

		// methods
		void AddElement(IElementContainer container, Element element);
		/// <summary>
		/// Clone takes the target container, so the copy can be bound to a container other than the
		/// original's.
		/// </summary>
		ILayoutEngine Clone(IElementContainer container);
		void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu);
		void ContainerLayoutDirectionChanged();
		void ContainerSizeChanged();
		void ContainerSpacingChanged();
		void ElementPropertyChanged(Element element, PropertyChangedEventArgs e);
		void ElementsConnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint);
		void ElementsDisconnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint);
		void ElementSizePositionChanged(Element element);
		void ElementVisibilityChanged(Element element);
		void LayoutElements();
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

/*
 * Carries what an event handler needs to filter a context menu before it is shown: the host
 * instance ID, the active objects, the menu context, a logical location and the menu itself. The
 * constructor sets every value once, and the read-only properties only hand them back. A handler
 * can therefore change the menu object it receives, but it cannot replace that menu or any of the
 * other values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	#region class ContextMenuFilterArgs

	[Description("Context Menu Filter Args class."),]
	public class ContextMenuFilterArgs : EventArgs
	{
		[Description("The diagram host instance ID for the context menu.")]
		private Guid instanceId = Guid.Empty;

		[Description("The active objects for the context menu.")]
		private IList activeObjects;

		[Description("The context for the context menu.")]
		private ContextMenuContext context;

		/// <summary>
		/// The Point2D.Empty initializer never reaches a handler, because the only constructor
		/// always overwrites it with its argument.
		/// </summary>
		[Description("The logical location for the menu if context is interactive.")]
		private Point2D interactiveLogicalLocation= Point2D.Empty;

		[Description("The context menu to be filtered.")]
		private ContextMenu menu;

		[Description("Constructor.")]
		public ContextMenuFilterArgs( Guid instanceId, IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu )
		{
			// Each argument is stored as given, with no null checks. A null list or menu therefore
			// passes through to handlers unchanged.
			this.instanceId = instanceId;
			this.activeObjects = activeObjects;
			this.context = context;
			this.interactiveLogicalLocation = interactiveLogicalLocation;
			this.menu = menu;
		}

		/// <summary>
		/// This returns the same list reference the constructor received, so any change a handler
		/// makes to the list is visible to the code that raised the event.
		/// </summary>
		[Description("The active objects for the context menu.")]
		public IList ActiveObjects
		{
			get
			{	return activeObjects;
			}
		}

		[Description("The context for the context menu.")]
		public ContextMenuContext Context
		{
			get
			{	return context;
			}
		}

		[Description("The diagram host instance ID for the context menu.")]
		public Guid InstanceId
		{
			get
			{	return instanceId;
			}
		}

		[Description("The logical location for the menu if context is interactive.")]
		public Point2D InteractiveLogicalLocation
		{
			get
			{	return interactiveLogicalLocation;
			}
		}

		[Description("The context menu to be filtered.")]
		public ContextMenu Menu
		{
			get
			{	return menu;
			}
		}

	}
	#endregion
	// -------------------------------------------------------------------

}

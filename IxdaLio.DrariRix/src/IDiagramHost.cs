/*
 * Contract for the object that hosts a diagram. The host is told when a diagram object is
 * invalidated. It exposes view settings (grid, guides, rulers, page alignment, view offset and the
 * element attributes shown), the open library database, the current interactive operation, whether
 * actions can be recorded, and an instance ID.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Logging;

namespace IxdaLio.DrariRix {
	public interface IDiagramHost {
		
		void OnDiagramObjectInvalidated(BaseObject baseObject);

		[Description("The application functionality for the system.")]
		IApplicationFunctionality ApplicationFunctionality { get; }
		
		bool CanRecordActions { get; }

		InteractiveOperation CurrentInteractiveOperation { get; set; }

		[Description("The instance ID for the diagram host.")]
		Guid InstanceId { get; }

		[Description("The library database open in the system.")]
		LibraryDatabase LibraryDatabase { get; }

		ContentAlignment PageAlignment { get; set; }

		string PrimaryRenderDeviceName { get; }

		ShowElementAttributes ShowElementAttributes { get; set; }

		bool ShowGrid { get; set; }

		bool ShowGuides { get; set; }

		bool ShowRulers { get; set; }

		Point2D ViewOffset { get; set; }
	}
}

using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The picker modes a favorites location is offered in.
	/// </summary>
	[Flags]
	internal enum DiagramModeUsageFlags
	{
		Diagram = 1,
		DiagramTemplate = 2
	}
}

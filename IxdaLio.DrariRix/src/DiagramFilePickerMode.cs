using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// What the diagram file picker lists: diagrams or diagram templates.
	/// </summary>
	public enum DiagramFilePickerMode
	{
		Diagram,
		DiagramTemplate
	}
}

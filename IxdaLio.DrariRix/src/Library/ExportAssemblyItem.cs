/*
 * A list view row that carries an AssemblyName and shows its simple name as the row text.
 */
using System.Reflection;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Library
{
	[System.ComponentModel.Description( "ExportAssemblyItem" )]
	public class ExportAssemblyItem : System.Windows.Forms.ListViewItem
	{
		[System.ComponentModel.Description( "The assembly name for the assembly item." )]
		private AssemblyName assemblyName;
	
		[System.ComponentModel.Description( "Constructor." )]
		public ExportAssemblyItem( AssemblyName assemblyName )
		{
			this.assemblyName = assemblyName;
			// Text copies the name string once, so later edits to the AssemblyName object do not
			// update the row.
			this.Text = this.assemblyName.Name;
		}


		[System.ComponentModel.Description( "The AssemblyName for this export assembly item." )]
		public AssemblyName AssemblyName
		{
			get{return this.assemblyName;}
		}
	}
}

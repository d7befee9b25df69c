using System.Collections;
using System.Data;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A component that builds a diagram from a data source; the designers list the members of
	/// its data source.
	/// </summary>
	public interface IDiagramGenerator
	{
	}

	/// <summary>
	/// Base of the diagram generators: reads the members (columns) of a data source.
	/// </summary>
	public abstract class DiagramGeneratorBase : IDiagramGenerator
	{
		/// <summary>
		/// The columns of a DataTable, of a DataView's table, or of the first table of a DataSet;
		/// none for any other data source.
		/// </summary>
		public static ICollection GetDataSourceMembers(object dataSource)
		{
			DataTable table = dataSource as DataTable;
			if (dataSource is DataView)
				table = ((DataView)dataSource).Table;
			else if (dataSource is DataSet && ((DataSet)dataSource).Tables.Count > 0)
				table = ((DataSet)dataSource).Tables[0];
			if (table == null)
				return new DataColumn[0];
			return table.Columns;
		}
	}
}

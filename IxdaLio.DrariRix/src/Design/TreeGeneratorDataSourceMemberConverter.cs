using System.Drawing.Design;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Class for providing the filter properties for the selection of the member.
	/// </summary>
	public class TreeGeneratorDataSourceMemberConverter : DiagramGeneratorDataSourceMemberConverter
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TreeGeneratorDataSourceMemberConverter() : base("DataSource")
		{
			// Nothing to do - everything is done at the base class
		}
	}
}

/*
 * Points the shared data-source column list at DataSourceNodes, with DataSourceNodesID as the
 * fallback.
 */
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix.Design
{
    public class GraphGeneratorDataSourceNodesMemberConverter :
        DiagramGeneratorDataSourceMemberConverter
    {
        public GraphGeneratorDataSourceNodesMemberConverter() : base("DataSourceNodes")
        {
        }
    }
}

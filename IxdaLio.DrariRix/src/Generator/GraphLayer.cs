
namespace IxdaLio.DrariRix.Generator
{
    /// <summary>
    /// A class to represent a layer in the graph.
    /// </summary>
    public class GraphLayer : GraphNodeCollection
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphLayer()
            : base(false)
        {
        }
    }
}

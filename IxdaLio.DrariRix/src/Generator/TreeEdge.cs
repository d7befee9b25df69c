namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// The edge between a tree node and its parent: the connector between their elements, or none.
	/// </summary>
	public class TreeEdge
	{
		private Element element;

		public TreeEdge(Element element)
		{
			this.element = element;
		}

		public Element Element
		{
			get { return element; }
		}
	}
}

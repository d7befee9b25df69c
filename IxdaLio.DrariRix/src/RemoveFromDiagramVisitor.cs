namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Tells each object of a graph that it left its diagram document.
	/// </summary>
	internal class RemoveFromDiagramVisitor : BaseVisitor
	{
		protected override void Visit(BaseObject target)
		{
			target.RemoveFromDiagram();
		}
	}
}

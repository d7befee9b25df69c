namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Tells each object of a graph that it became part of a diagram document.
	/// </summary>
	internal class AddToDiagramVisitor : BaseVisitor
	{
		protected override void Visit(BaseObject target)
		{
			target.AddToDiagram(target.Root as Document);
		}
	}
}

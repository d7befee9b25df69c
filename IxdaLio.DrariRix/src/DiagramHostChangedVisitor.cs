namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Tells each object of a graph that the diagram host of its document changed.
	/// </summary>
	internal class DiagramHostChangedVisitor : BaseVisitor
	{
		protected override void Visit(BaseObject target)
		{
			target.DiagramHostChanged();
		}
	}
}

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Tells each element of a graph that the chain of containers above it changed.
	/// </summary>
	internal class ContainerChainChangedVisitor : BaseVisitor
	{
		protected override void Visit(BaseObject target)
		{
			if (target is Element)
			{
				((Element)target).ContainerChainChanged();
			}
		}
	}
}

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Visits an object and, through VisitChildObjects, every object below it.
	/// </summary>
	public abstract class BaseVisitor
	{
		/// <summary>
		/// Visits the given object and all of its child objects.
		/// </summary>
		public void VisitGraph(BaseObject root)
		{
			if (root == null)
			{
				return;
			}
			this.Visit(root);
			root.VisitChildObjects(this);
		}

		/// <summary>
		/// The operation performed on each visited object.
		/// </summary>
		protected abstract void Visit(BaseObject target);
	}
}

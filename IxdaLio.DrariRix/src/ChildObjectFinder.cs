namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Notes whether any object was visited; run over the child objects of an object it tells
	/// whether the object has any.
	/// </summary>
	internal class ChildObjectFinder : BaseVisitor
	{
		private bool found;

		public bool Found
		{
			get { return this.found; }
		}

		protected override void Visit(BaseObject target)
		{
			this.found = true;
		}
	}
}

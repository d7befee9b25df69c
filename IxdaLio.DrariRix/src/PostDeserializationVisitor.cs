namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Finishes each object of a loaded graph and collects the elements that could not be restored.
	/// </summary>
	public class PostDeserializationVisitor : BaseVisitor
	{
		private SimpleElementCollection brokenElements = new SimpleElementCollection();
		// The diagram model holds no scripts, so nothing counts or recompiles any.
		private int scriptCount;
		private bool scriptsRecompiled;

		/// <summary>
		/// The elements that were loaded as placeholders because their type could not be restored.
		/// </summary>
		public SimpleElementCollection BrokenElements
		{
			get { return this.brokenElements; }
		}

		public int ScriptCount
		{
			get { return this.scriptCount; }
		}

		public bool ScriptsRecompiled
		{
			get { return this.scriptsRecompiled; }
		}

		protected override void Visit(BaseObject target)
		{
			target.OnPostDeserialization(this);
			if (target is BrokenElementPlaceholder)
			{
				this.brokenElements.Add((Element)target);
			}
		}
	}
}

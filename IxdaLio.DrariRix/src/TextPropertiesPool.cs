/*
 * Supplies pooled TextProperties instances through the base ObjectPool and clears their local
 * values each time an instance is reused.
 */
namespace IxdaLio.DrariRix
{
	public class TextPropertiesPool : ObjectPoolBase
	{
		protected override object CreateNewInstance()
		{
			return new TextProperties();
		}

		public TextProperties GetObject()
		{
			return this.ObjectPool.GetObject() as TextProperties;
		}

		protected override void OnActivate(object obj, bool firstUse)
		{
			if (!(obj is TextProperties))
				throw new System.Exception("Wrong object type. TextPropertiesPool supports pooling of TextProperties type only.");
			// A first-use instance has nothing to clear. Any other object type throws on
			// activation.
			if (!firstUse) (obj as TextProperties).ClearLocalValue();
		}

		public void ReleaseObject(TextProperties obj, bool keepInUse)
		{
			this.ObjectPool.ReleaseObject(obj, keepInUse);
		}
	}
}

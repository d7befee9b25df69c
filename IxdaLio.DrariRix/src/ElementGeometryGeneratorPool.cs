/*
 * Pools ElementGeometryGenerator instances: new ones come from CreateNewInstance, and reused ones
 * have their local fill, outline and text properties cleared when reactivated, so settings do not
 * leak between uses.
 */
namespace IxdaLio.DrariRix
{
	//**********************************************************
    // Class ElementGeometryGeneratorPool Declaration
    //**********************************************************
    public class ElementGeometryGeneratorPool : ObjectPoolBase
    {
		public ElementGeometryGeneratorPool() : base()
		{
		}
		
		protected override void OnActivate(object obj, bool firstUse)
		{
			// Any other object type is rejected with an exception.
			if (!(obj is ElementGeometryGenerator))
			{
				throw new System.Exception("Wrong object type. ElementGeometryGeneratorPool supports pooling of ElementGeometryGenerator type only.");
			}
			if (!firstUse)
			{
				(obj as IRenderGraphics).FillProperties.ClearLocalValue();
				(obj as IRenderGraphics).OutlineProperties.ClearLocalValue();
				(obj as IRenderGraphics).TextProperties.ClearLocalValue();
			}
		}

		/// <summary>
		/// keepInUse is passed unchanged to ObjectPool.ReleaseObject.
		/// </summary>
		public void ReleaseObject(ElementGeometryGenerator obj, bool keepInUse)
		{
			ObjectPool.ReleaseObject(obj, keepInUse);
		}
		
		public ElementGeometryGenerator GetObject()
		{
			return ObjectPool.GetObject() as ElementGeometryGenerator;
		}


		protected override object CreateNewInstance()
		{
			return new ElementGeometryGenerator();
		}
	}
}

namespace IxdaLio.DrariRix
{
	using System;
	using IxdaLio.DrariRix;

	/// <summary>
	/// Represents pooling of OutlineProperties instances.
	/// </summary>
	public class OutlinePropertiesPool : ObjectPoolBase
	{
		/// <summary>
		/// Invoked by base ObjectPoolBase to create a new instance of the ObjectPoolBase.
		/// </summary>
		/// <returns>An OutlineProperties instance.</returns>
		protected override object CreateNewInstance()
		{
			return new OutlineProperties();
		}

		/// <summary>
		/// Delegates the request to the ObjectPool and returns an OutlineProperties instance.
		/// </summary>
		/// <returns>An OutlineProperties instance.</returns>
		public OutlineProperties GetObject()
		{
			return ObjectPool.GetObject() as OutlineProperties;
		}

		/// <summary>
		/// Invoked by the base ObjectPoolBase when a new or a recycled instance of OutlineProperties is requested.
		/// </summary>
		/// <param name="obj">OutlineProperties instance.</param>
		/// <param name="firstUse">True if this is is the first use; false otherwise.</param>
		protected override void OnActivate(object obj, bool firstUse)
		{
			// The pool relies on its factory type, and any other object means the pool was
			// misused.
			if(!(obj is OutlineProperties))
			{
				throw new Exception("Wrong object type. OutlinePropertiesPool supports pooling" +
					" of OutlineProperties type only.");
			}

			// A first-use instance is already fresh from CreateNewInstance, so only recycled ones
			// need resetting.
			if(!firstUse)
			{
				// ensure that there is no local value present in the properties...
				// remember all inside properties use state, i.e. when this property
				// is accessed it learns it state from the default instance.
				(obj as OutlineProperties).ClearLocalValue();
				return;
			}
		}

		/// <summary>
		/// Delegates the request to the ObjectPool and puts the OutlineProperties instance back in the pool for
		///	recycling.
		/// </summary>
		/// <param name="obj">OutlineProperties instance.</param>
		/// <param name="keepInUse">True to keep this instance in use; false otherwise.</param>
		public void ReleaseObject(OutlineProperties obj, bool keepInUse)
		{
			// keepInUse is passed straight to the underlying ObjectPool.
			ObjectPool.ReleaseObject(obj, keepInUse);
		}
	}
}

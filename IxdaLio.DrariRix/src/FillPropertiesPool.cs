using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Summary description for FillPropertiesPool.
	/// </summary>
	public class FillPropertiesPool : ObjectPoolBase
	{
		#region Overrides

		//Overrides the CreateNewInstance function to create the FillProperties object.
		protected override object CreateNewInstance()
		{
			// Called only when no released object is available.
			return new FillProperties();
		}
		#endregion

		#region Methods

		/// <summary>
		/// GetObject function is used to return the object from the pool.
		/// </summary>
		public FillProperties GetObject()
		{//Request for the FillProperties.
			// Yields null if the base pool ever hands out something other than FillProperties.
			return ObjectPool.GetObject() as FillProperties;
		}

		/// <summary>
		/// OnActivate function checks whether it the first use or not.
		/// </summary>
		/// <param name="obj">Object of fill properties.</param>
		/// <param name="firstUse">true if it is the first use.</param>
		protected override void OnActivate(object obj, bool firstUse)
		{
			//Check whether object is not of fill properties type.
			if (!(obj is FillProperties))
			{
				// Thrown inside activation, so the base pool removes the object from its active
				// set before passing the exception on.
				throw new Exception("Wrong object type. FillPropertiesPool supports pooling of FillProperties type only.");
			}

			//Check whether it is not a first usage.
			if (!firstUse)
			{
				//Clear the local value of the fill properties object.
				((FillProperties)obj).ClearLocalValue();
			}
		}

		/// <summary>
		/// ReleaseObject is used to release the fill properties object.
		/// </summary>
		/// <param name="obj">Fill Properties object to be released.</param>
		/// <param name="keepInUse">true if the object is to be kept in the pool.</param>
		public void ReleaseObject(FillProperties obj, bool keepInUse)
		{
			ObjectPool.ReleaseObject(obj, keepInUse);
		}
		#endregion
	}
}

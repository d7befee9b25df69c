using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Editor for the extended (dynamic) properties of an object.
	/// </summary>
	public sealed class ExtendedPropertiesEditor : PropertyBagEditor
	{

		/// <summary>
		/// Construct an instance of ExtendedPropertiesEditor with the specified type.
		/// </summary>
		/// <param name="type">Type which can deliver dynamic properties.</param>
		public ExtendedPropertiesEditor( Type type ) : base( type, "Extended Properties Editor" )
		{
		}

	}

}

using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// EventArgs of the PropertyTable GetValue and SetValue events: the property and its value.
	/// </summary>
	public class PropertySpecEventArgs : EventArgs
	{
		private PropertySpec property;
		private object value;

		public PropertySpecEventArgs(PropertySpec property, object value)
		{
			this.property = property;
			this.value = value;
		}

		public PropertySpec Property
		{
			get { return this.property; }
		}

		/// <summary>
		/// The value of the property; GetValue handlers may replace it.
		/// </summary>
		public object Value
		{
			get { return this.value; }
			set { this.value = value; }
		}
	}
}

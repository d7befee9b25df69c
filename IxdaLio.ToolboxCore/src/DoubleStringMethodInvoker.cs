namespace IxdaLio.ToolboxCore
{
	using System;
	using System.Security.Permissions;

	/// <summary>
	/// Double String Method Invoker delegate.
	/// </summary>
	[System.ComponentModel.Description("Double String Method Invoker delegate.")]
	internal delegate void DoubleStringMethodInvoker( string string1, string string2);
}

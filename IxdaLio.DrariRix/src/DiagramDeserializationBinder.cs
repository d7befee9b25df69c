namespace IxdaLio.DrariRix
{
	using System;
	using System.Reflection;
	using System.Runtime.Serialization;

	/// <summary>
	/// Finds the types of a serialized diagram, also under the older names of this library
	/// (CycadDOM, IxdaLio.CycadDOM, IxdaLio.BrinorioDOM) and in any loaded assembly when the
	/// recorded assembly version is not at hand.
	/// </summary>
	internal sealed class DiagramDeserializationBinder : SerializationBinder
	{
		private static readonly string[] OldNames = new string[] { "IxdaLio.BrinorioDOM", "IxdaLio.CycadDOM", "CycadDOM" };
		private const string CurrentName = "IxdaLio.DrariRix";

		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (string oldName in OldNames)
			{
				typeName = typeName.Replace(oldName, CurrentName);
				assemblyName = assemblyName.Replace(oldName, CurrentName);
			}
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type != null)
				return type;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(typeName, false);
				if (type != null)
					return type;
			}
			return null;
		}
	}
}

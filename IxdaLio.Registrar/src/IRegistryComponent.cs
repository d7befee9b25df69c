namespace IxdaLio.Registrar
{
	using System;
	using System.ComponentModel;
	using System.Xml;

	/// <summary>
	/// Interface for a registry component.
	/// </summary>
	public interface IRegistryComponent
	{
		/// <summary>
		/// The DirtyNotification event for the component.
		/// </summary>
		[Description("The DirtyNotification event for the component.")]
		event EventHandler DirtyNotification;

		/// <summary>
		/// Loads the registry component from the given XML node.
		/// </summary>
		/// <param name="node">The XML node to load from.</param>
		[Description("Loads the registry component from the given XML node.")]
		void LoadFromNode(XmlNode node);
		/// <summary>
		/// Saves the registry component to the given XML node.
		/// </summary>
		/// <param name="node">The XML node to save to.</param>
		[Description("Saves the registry component to the given XML node.")]
		void SaveToNode(XmlNode node);

		/// <summary>
		/// The name for this registry component.
		/// </summary>
		[Description("The name for this registry component.")]
		string Name {get;}
		/// <summary>
		/// The RegistrationManager owner for this registry component.
		/// </summary>
		[Description("The RegistrationManager owner for this registry component.")]
		RegistrationManager Owner {get; set;}
		/// <summary>
		/// The registry folder for the registry component.
		/// </summary>
		[Description("The registry folder for the registry component.")]
		string RegistryFolder {get; set;}
	}
}

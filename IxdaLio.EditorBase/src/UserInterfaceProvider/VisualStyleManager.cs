using System;
using System.Collections.Generic;
using System.Xml;

using IxdaLio.Registrar;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	/// Visual Style Manager class.
	/// </summary>
    [System.ComponentModel.Description("Visual Style Manager class.")]
    public class VisualStyleManager : IRegistryComponent
    {
        /// <summary>
        /// The current visual style for the system.
        /// </summary>
        [System.ComponentModel.Description("The current visual style for the system.")]
        private Guid currentVisualStyle = Guid.Empty;
        /// <summary>
        /// The type assemblies in the system.
        /// </summary>
        [System.ComponentModel.Description("The type assemblies in the system.")]
        private List<IVisualStyleContainer> styleContainers = new List<IVisualStyleContainer>();
        /// <summary>
        /// The registration manager that owns this registry component.
        /// </summary>
        [System.ComponentModel.Description("The registration manager that owns this registry component.")]
        private RegistrationManager owner = null;
        /// <summary>
        /// The registry folder for the registry component.
        /// </summary>
        [System.ComponentModel.Description("The registry folder for the registry component.")]
        private string registryFolder;
        /// <summary>
        /// The DirtyNotification event for the component.
        /// </summary>
        [System.ComponentModel.Description("The DirtyNotification event for the component.")]
        public event EventHandler DirtyNotification;
        /// <summary>
        /// The current visual style ID for the system.
        /// </summary>
        [System.ComponentModel.Description("The current visual style ID for the system.")]
        public Guid CurrentVisualStyle
        {
            get
            {
                return currentVisualStyle;
            }
            set
            {
                // The value is stored before the search, so an unknown ID stays current even
                // though the setter then throws.
                currentVisualStyle = value;
                // The first container in list order that holds the ID wins. Later containers are
                // not told about the change.
                foreach (IVisualStyleContainer container in styleContainers)
                {
                    // Guid.Empty gets no special treatment and is looked up like any other ID.
                    if (container.VisualStyles.ContainsKey(CurrentVisualStyle))
                    {
                        container.SetVisualStyle(CurrentVisualStyle);
                        return;
                    }
                }
                // This is also thrown when no containers are registered.
                throw new Exception("Unable to find the visual style for the given ID");
            }
        }
        /// <summary>
        /// The name for this registry component.
        /// </summary>
        [System.ComponentModel.Description("The name for this registry component.")]
        public string Name
        {
            get
            {
                // This is a fixed name, so every instance reports the same one.
                return "VisualStyleManager";
            }
        }
        /// <summary>
        /// The RegistrationManager owner for this registry component.
        /// </summary>
        [System.ComponentModel.Description("The RegistrationManager owner for this registry component.")]
        public RegistrationManager Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }
        /// <summary>
        /// The registry folder for the registry component.
        /// </summary>
        [System.ComponentModel.Description("The registry folder for the registry component.")]
        public string RegistryFolder
        {
            get
            {
                return registryFolder;
            }
            set
            {
                registryFolder = value;
            }
        }
        /// <summary>
        /// The ElementVisualStyleDictionary for this type manager.
        /// </summary>
        [System.ComponentModel.Description("The ElementVisualStyleDictionary for this type manager.")]
        public List<IVisualStyleContainer> StyleContainers
        {
            get
            {
                // The live list is returned, and callers add containers to it directly. Its order
                // sets lookup priority in CurrentVisualStyle.
                return styleContainers;
            }
        }
        /// <summary>
        /// Loads the registry component from the given XML node.
        /// </summary>
        [System.ComponentModel.Description("Loads the registry component from the given XML node.")]
        public void LoadFromNode(XmlNode node)
        {
        }
        /// <summary>
        /// Internal handling for the DirtyNotification event.
        /// </summary>
        [System.ComponentModel.Description("Internal handling for the DirtyNotification event.")]
        protected virtual void OnDirtyNotification(EventArgs e)
        {
            // Handlers receive this manager as sender.
            if (DirtyNotification != null)
                DirtyNotification(this, e);
        }
        /// <summary>
        /// Raises the DirtyNotification event for the component.
        /// </summary>
        [System.ComponentModel.Description("Raises the DirtyNotification event for the component.")]
        private void RaiseDirtyNotificationEvent()
        {
            OnDirtyNotification(EventArgs.Empty);
        }
        /// <summary>
        /// Saves the registry component to the given XML node.
        /// </summary>
        [System.ComponentModel.Description("Saves the registry component to the given XML node.")]
        public void SaveToNode(XmlNode node)
        {
        }
	}
}

namespace IxdaLio.Registrar
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Reflection;
	using System.Xml;

	using IxdaLio.Utility;


	/// <summary>
	/// Registration Manager class
	/// </summary>
	public class RegistrationManager
	{
		/// <summary>
		/// Static instance of the registration manager.
		/// </summary>
		[Description("Static instance of the registration manager.")]
		private static RegistrationManager Instance = new RegistrationManager();
		/// <summary>
		/// Static flag to force the creation of a registry file if the file doesn't yet exist.
		/// </summary>
		[Description("Static flag to force the creation of a registry file if the file doesn't yet exist.")]
		public static bool ForceRegistryCreation = false;

		/// <summary>
		/// The 'in serialization' flag.
		/// </summary>
		[Description("The 'in serialization' flag.")]
		private bool inSerialization = false;
		/// <summary>
		/// The registry component dictionary map.
		/// </summary>
		[Description("The registry component dictionary map.")]
		private RegistrationInstanceMap componentDictionaryMap = new RegistrationInstanceMap();

		/// <summary>
		/// Private constructor.
		/// </summary>
		[Description("Private constructor.")]
		private RegistrationManager()
		{
			//create the global registry component dictionary
			CreateComponentDictionary(Folder);
		}

		/// <summary>
		/// Adds a registry component to the system registry.
		/// </summary>
		/// <param name="component">The registry component to add.</param>
		[Description("Adds a registry component to the system registry.")]
		public static void AddRegistryComponent(IRegistryComponent component)
		{
			// The default folder is the one holding this assembly, not the caller's working
			// directory.
			AddRegistryComponent(Instance.Folder, component);
		}

		/// <summary>
		/// Adds a registry component to the system registry.
		/// </summary>
		/// <param name="folder">The system registry folder.</param>
		/// <param name="component">The registry component to add.</param>
		[Description("Adds a registry component to the system registry.")]
		public static void AddRegistryComponent(string folder, IRegistryComponent component)
		{
			// Every add and lookup locks the single instance, so the map and the registry file are
			// changed by one thread at a time.
			lock(Instance)
			{
				Instance.AddRegistryComponentToInstance(folder, component);
			}
		}

		/// <summary>
		/// Adds a registry component to the system registry instance.
		/// </summary>
		/// <param name="folder">The system registry folder.</param>
		/// <param name="component">The registry component to add.</param>
		[Description("Adds a registry component to the system registry instance.")]
		private void AddRegistryComponentToInstance(string folder, IRegistryComponent component)
		{
			// The map is keyed by the lower-cased folder, while the file path keeps the caller's
			// casing.
			if(!componentDictionaryMap.Contains(folder.ToLower()))
				CreateComponentDictionary(folder);

			//add the component
			if(componentDictionaryMap[folder.ToLower()].Contains(component.Name))
				throw new Exception("RegistrationManager already has " + component.Name + " component");
			// Adding fires OnInsert, which hooks the component's DirtyNotification and sets its
			// Owner and RegistryFolder.
			componentDictionaryMap[folder.ToLower()].Add(component.Name, component);

			//save the registry
			SaveRegistry(folder);
		}

		/// <summary>
		/// Creates the component dictionary for the given folder.
		/// </summary>
		/// <param name="folder">The folder for which to create the component dictionary for.</param>
		[Description("Creates the component dictionary for the given folder.")]
		private void CreateComponentDictionary(string folder)
		{
			RegistryComponentDictionary dictionary = new RegistryComponentDictionary(this, folder);
			// The dictionary must be in the map before LoadRegistry runs, because LoadComponent
			// looks it up by the lower-cased folder.
			componentDictionaryMap.Add(folder.ToLower(), dictionary);
			// If the load throws, the empty dictionary stays in the map and the folder is not
			// loaded again.
			LoadRegistry(folder);
		}

		/// <summary>
		/// The RegistryComponentDictionary for the system.
		/// </summary>
		[Description("The RegistryComponentDictionary for the system.")]
		public static RegistryComponentDictionary RegistryComponents
		{
			get
			{
				return GetRegistryComponents(Instance.Folder);
			}
		}

		/// <summary>
		/// The RegistryComponentDictionary for the system.
		/// </summary>
		/// <param name="folder">The system registry folder.</param>
		[Description("The RegistryComponentDictionary for the system.")]
		public static RegistryComponentDictionary GetRegistryComponents(string folder)
		{
			RegistryComponentDictionary dictionary;
			// Creating the dictionary on first request also loads that folder's Registry.xml.
			lock(Instance)
			{
				if(!Instance.componentDictionaryMap.Contains(folder.ToLower()))
					Instance.CreateComponentDictionary(folder);
				dictionary = Instance.componentDictionaryMap[folder.ToLower()];
			}
			return dictionary;
		}
	
		/// <summary>
		/// Hooks to the events of a registry component.
		/// </summary>
		/// <param name="component">The registry component.</param>
		[Description("Hooks to the events of a registry component.")]
		public void Hook(IRegistryComponent component)
		{
			if(component == null)
				return;

			component.DirtyNotification+=new EventHandler(OnComponentDirtyNotification);
		}

		/// <summary>
		/// Loads a component from an XML node.
		/// </summary>
		/// <param name="folder">The registry folder</param>
		/// <param name="node">The XML node to load from.</param>
		[Description("Loads a component from an XML node.")]
		private void LoadComponent(string folder, XmlNode node)
		{
			AssemblyName name = new AssemblyName();
			// Assemblies are loaded from this assembly's folder, not the registry folder. The
			// saved name is the simple name, so ".dll" is appended; for example "Foo" becomes
			// "<assembly folder>\Foo.dll".
			name.CodeBase = Path.Combine(Folder, node.Attributes["Assembly"].Value + ".dll");
	
			// The type needs a public parameterless constructor. An unknown type or a missing
			// constructor throws NullReferenceException, which LoadRegistry wraps.
			IRegistryComponent component = Assembly.Load(name).GetType(node.Attributes["Type"].Value).
				GetConstructor(Type.EmptyTypes).Invoke(new object[0]) as IRegistryComponent;

			// Types that do not implement IRegistryComponent are skipped silently.
			if(component != null) 
			{
				component.LoadFromNode(node);
				// A name that is already present throws and stops the load. The components added
				// before it stay registered.
				componentDictionaryMap[folder.ToLower()].Add(component.Name, component);
			}
		}

		/// <summary>
		/// Loads the registry information.
		/// </summary>
		/// <param name="folder">The registry folder.</param>
		[Description("Loads the registry information.")]
		private void LoadRegistry(string folder)
		{
			// The file name is fixed and is joined to the folder.
			string fullPath = Path.Combine(folder, "Registry.xml");

			if(File.Exists(fullPath))
			{
				// While this flag is set, DirtyNotification raised by LoadFromNode or by insertion
				// does not rewrite the file that is being read.
				inSerialization = true;
				try
				{
					XmlDocument document = new XmlDocument();
					// With no resolver, external DTDs and entities are not fetched while the
					// document loads.
					document.XmlResolver = null;
					document.Load(fullPath);
					
					// A file with any other root element loads nothing and raises no error.
					if(document.DocumentElement.Name == "Registry")
					{
						foreach(XmlNode child in document.DocumentElement.ChildNodes)
						{
							if(child.Name == "Component")
								LoadComponent(folder, child);
						}
					}
				}
				catch(Exception error)
				{
					// Every load failure is rethrown under one message, with the cause kept as the
					// inner exception.
					throw new Exception("Failed to load the registry", error);
				}
				finally
				{
					// The flag is reset even after a failure, so later changes are saved again.
					inSerialization = false;
				}
			}
		}

		/// <summary>
		/// Handles the IRegistryComponent's DirtyNotification event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event parameters.</param>
		[Description("Handles the IRegistryComponent's DirtyNotification event.")]
		private void OnComponentDirtyNotification(object sender, EventArgs e)
		{
			//if were not in serialization, then save the registry
			if(inSerialization == false)
				SaveRegistry((sender as IRegistryComponent).RegistryFolder);
		}

		/// <summary>
		/// Saves a component to the XML node.
		/// </summary>
		/// <param name="folder">The registry folder.</param>
		/// <param name="component">The component.</param>
		/// <param name="node">The XML node.</param>
		[Description("Saves a component to the XML node.")]
		private void SaveComponent(string folder, IRegistryComponent component, XmlNode node)
		{
			// The component writes its own content first. The Assembly and Type attributes are
			// then appended so that LoadComponent can re-create it.
			component.SaveToNode(node);

			//save the component assembly information
			XmlAttribute attribute = node.OwnerDocument.CreateAttribute("Assembly");
			// Only the simple assembly name is stored, which matches the ".dll" lookup in
			// LoadComponent.
			attribute.Value = component.GetType().Assembly.GetName().Name;
			node.Attributes.Append(attribute);

			attribute = node.OwnerDocument.CreateAttribute("Type");
			attribute.Value = component.GetType().FullName;
			node.Attributes.Append(attribute);
		}

		/// <summary>
		/// Saves the registry information.
		/// </summary>
		/// <param name="folder">The registry folder.</param>
		[Description("Saves the registry information.")]
		private void SaveRegistry(string folder)
		{
			string fullPath = Path.Combine(folder, "Registry.xml");
			
			//if were not forcing the registry creation, and the file doesn't exist, then return
			if(!ForceRegistryCreation && !File.Exists(fullPath))
				return;

			try
			{
				//create the document
				XmlDocument document = new XmlDocument();
				XmlDocumentFragment fragment = document.CreateDocumentFragment();
				XmlNode root = document.CreateElement("Registry");
				//set the version
				XmlAttribute attribute = root.OwnerDocument.CreateAttribute("Version");
				// The version is a fixed value that loading does not read.
				attribute.Value = "1.0.0.0";
				root.Attributes.Append(attribute);

				XmlNode node;
				//loop through all the registry components to save
				foreach(DictionaryEntry d in componentDictionaryMap[folder.ToLower()])
				{
					//create the component node
					node = root.OwnerDocument.CreateElement("Component");
					//save the component
					SaveComponent(folder, d.Value as IRegistryComponent, node);
					//append the component node
					root.AppendChild(node);
				}

				//append the root
				fragment.AppendChild(root);
				document.AppendChild(fragment);
				// The whole file is rewritten each time from every component in the folder.
				document.Save(fullPath);
			}
			catch(Exception error)
			{
				// Save failures are swallowed unless creation is forced, so a read-only file
				// leaves memory and disk out of step without any error.
				if(ForceRegistryCreation)
					throw new Exception("Failed to save the registry", error);
			}
		}

		/// <summary>
		/// Unhooks from the events of a registry component.
		/// </summary>
		/// <param name="component">The registry component.</param>
		[Description("Unhooks from the events of a registry component.")]
		public void Unhook(IRegistryComponent component)
		{
			if(component == null)
				return;

			component.DirtyNotification-=new EventHandler(OnComponentDirtyNotification);
		}

		/// <summary>
		/// The folder where this assembly exists
		/// </summary>
		[Description("The folder where this assembly exists")]
		private string Folder
		{
			get
			{
				// Computed on every call. It is used as the default registry folder and as the
				// assembly probe folder.
				return AssemblyLocationHelper.GetAssemblyPath();
			}
		}
	}
}

using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;

using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Actions;
using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Template class
	/// </summary>
	[
	Description( "Template class." )
	]
	public sealed class Template : ICloneable, IStructuredSerialization, IDisposable
	{
		#region Member variables

		/// <summary>
		/// The batch-edit-in-progress flag for the template.
		/// </summary>
		[
		Description( "The batch-edit-in-progress flag for the template." )
		]
		private bool batchEditInProgress;

		/// <summary>
		/// The deserialized parts of the template.
		/// </summary>
		[
		NonSerialized,
		Description( "The deserialized parts of the template." )
		]
		private int deserializedParts;

		/// <summary>
		/// The deserializing flag for deserialization.
		/// </summary>
		[
		Description( "The deserializing flag for deserialization." )
		]
		private bool deserializing;

		/// <summary>
		/// The dirty parts of the template.
		/// </summary>
		[
		NonSerialized,
		Description( "The dirty parts of the template." )
		]
		private int dirtyParts;

		/// <summary>
		/// The template's document clipping.
		/// </summary>
		[
		Description( "The template's document clipping." )
		]
		private DocumentClipping documentClipping;

		/// <summary>
		/// The custom element type for the template.
		/// </summary>
		[
		Description( "The custom element type for the template." )
		]
		private CustomElementTypeDescriptor elementType;

		/// <summary>
		/// The template instance type for the template.
		/// </summary>
		[
		Description( "The template instance type for the template." )
		]
		private TemplateInstanceTypeDescriptor instanceType;

		/// <summary>
		/// The unique object ID for this object.
		/// </summary>
		[
		Description( "The unique object ID for this object." )
		]
		private Guid objectId;

		/// <summary>
		/// The unique name of the template object.
		/// </summary>
		[
		Description( "The unique name of the template object." )
		]
		private string objectName;

		/// <summary>
		/// The unique name of the template.
		/// </summary>
		[
		Description( "The unique name of the template." )
		]
		private string pendingName;

		/// <summary>
		/// The source storage for delay loading.
		/// </summary>
		[
		NonSerialized,
		Description( "The source storage for delay loading." )
		]
		private SerializationStorage sourceStorage;

		/// <summary>
		/// The template info for discovery.
		/// </summary>
		[
		Description( "The template info for discovery." )
		]
		private TemplateInfo templateInfo;

		/// <summary>
		/// The timestamp for the last change to the library.
		/// </summary>
		[
		Description( "The timestamp for the last change to the library." )
		]
		private DateTime timeStamp;

		#endregion
		#region Events

		/// <summary>
		/// PropertyChanged event.
		/// raised after any object property value has been changed.
		/// </summary>
		[
		Description( "The PropertyChanged event, raised after any object property value has been changed." )
		]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// PropertyChanging event.
		/// raised when any object property value is about to be changed.
		/// </summary>
		[
		Description( "The PropertyChanging event, raised when any object property value is about to be changed." )
		]
		public event PropertyChangedEventHandler PropertyChanging;

		#endregion
		#region Constructors/Destructors

		/// <summary>
		/// Constructor.
		/// </summary>
		[
		Description( "Constructor." )
		]
		public Template()
		{
			objectName = "";
			pendingName = "";
			templateInfo = new TemplateInfo();
			timeStamp = DateTime.MinValue;
			objectId = Guid.Empty;

			objectId = Guid.NewGuid();
			timeStamp = DateTime.Now;

			HookTemplateInfoEvents();

			// A new template has nothing in storage, so every part counts as dirty (it must be
			// written) and as deserialized (nothing is loaded). This is why sourceStorage may stay
			// null.
			dirtyParts = Parts;
			deserializedParts = Parts;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="documentClipping">The document clipping.</param>
		[
		Description( "Constructor." )
		]
		public Template( DocumentClipping documentClipping )
		{
			objectName = "";
			pendingName = "";
			templateInfo = new TemplateInfo();
			timeStamp = DateTime.MinValue;
			objectId = Guid.Empty;

			objectId = Guid.NewGuid();
			timeStamp = DateTime.Now;

			this.documentClipping = documentClipping;

			HookTemplateInfoEvents();

			dirtyParts = Parts;
			deserializedParts = Parts;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The archive.</param>
		[
		Description( "Constructor." )
		]
		public Template( StructuredDeserializationArchive archive )
		{
			objectName = "";
			pendingName = "";
			templateInfo = new TemplateInfo();
			timeStamp = DateTime.MinValue;
			objectId = Guid.Empty;

			// A template created from an archive has no part loaded and none to write until
			// Deserialize fills the parts in.
			dirtyParts = 0;
			deserializedParts = 0;
		}

		#endregion
		#region Member functions

		/// <summary>
		/// Appends to the simple dependency tree for the given element in the template document clipping.
		/// </summary>
		/// <param name="element">The element</param>
		/// <param name="assemblies">The current set of assemblies</param>
		/// <returns>The new current set of assemblies</returns>
		[
		Description( "Appends to the simple dependency tree for the given element in the template document clipping." )
		]
		private StringCollection AppendDependencyTree( Element element, StringCollection assemblies )
		{
			assemblies = AssemblyDependencyTree.AppendSimpleDependencyTree( element,
																			assemblies,
																			new AssemblyFilter( AssemblyDependencyTree.TemplateAssemblyFilter ),
																			false );

			// The recursion reaches every element nested in containers; its depth equals the
			// nesting depth.
			if( element is IElementContainer )
			{
				IElementContainer elementContainer = element as IElementContainer;
				foreach( Element containedElement in elementContainer.Elements )
				{
					assemblies = AppendDependencyTree( containedElement, assemblies );
				}
			}

			return assemblies;
		}

		/// <summary>
		/// Builds the custom element for the given template and attaches it to the template.
		/// </summary>
		/// <param name="template">The template</param>
		/// <exception cref="System.Exception">Failed to create custom element</exception>
		/// <exception cref="System.Exception">Element refused to begin building template</exception>
		/// <exception cref="System.Exception">Element refused to complete building template</exception>
		[
		Description( "Builds the custom element for the given template and attaches it to the template." )
		]
		public static void
		BuildCustomElementForTemplate( Template template )
		{
			// Load the custom element type - this will throw an exception if its not there

			Type elementType;
			// GetType with throwOnError true throws if the type is missing, rather than returning
			// null.
			elementType = AssemblyLoader.Load( template.ElementType.AssemblyName ).GetType( template.ElementType.TypeName, true );
			Element baseElement = elementType.GetConstructor(Type.EmptyTypes).Invoke(new object[] { }) as Element;
			if( baseElement == null )
			{
				throw new Exception( "Failed to create custom element" );
			}

			// Set the element name and build the template properties

			baseElement.Name = template.ElementType.ElementName;
			// These defaults stand unless a CustomElementTypeAttribute with a non-empty
			// FriendlyName is found; the first such attribute wins.
			string title = "New custom template";
			string author = "";
			string company = "";
			if( !baseElement.BuildTemplateFromElement() )
			{
				throw new Exception( "Element refused to begin building template" );
			}

			// Grab the editor info from the base element instance

			object[] attributes = elementType.GetCustomAttributes( typeof( CustomElementTypeAttribute ), true );
			if( attributes.Length > 0 )
			{
				foreach( Attribute attribute in attributes )
				{
					if( attribute is CustomElementTypeAttribute &&
						( attribute as CustomElementTypeAttribute ).FriendlyName.Length > 0 )
					{
						title	= ( attribute as CustomElementTypeAttribute ).FriendlyName;
						author	= ( attribute as CustomElementTypeAttribute ).Author;
						company	= ( attribute as CustomElementTypeAttribute ).Company;
						break;
					}
				}
			}

			// Capture the document clipping we will provide for the template

			{
				// The element is copied into the clipping after BuildTemplateFromElement has run,
				// so the clipping holds the element as that call left it.
				ElementClipping elementClipping = new ElementClipping();
				elementClipping.CopyElement( baseElement );

				// Assign the discovery info from the element editor info

				template.TemplateInfo.Title			= title;
				template.TemplateInfo.Description	= baseElement.Description;
				template.TemplateInfo.Author		= author;
				template.TemplateInfo.Company		= company;

				if( !baseElement.BuildTemplateFromElementComplete( template ) )
				{
					throw new Exception( "Element refused to complete building template" );
				}

				// Store the clipping

				template.DocumentClipping = elementClipping;
			}
		}

		/// <summary>
		/// Builds a custom element template from the given custom element type.
		/// </summary>
		/// <param name="elementType">The element type</param>
		/// <exception cref="System.Exception">Element refused to begin building template</exception>
		/// <exception cref="System.Exception">Element refused to complete building template</exception>
		[
		Description( "Builds a custom element template from the given custom element type." )
		]
		public static Template
		BuildCustomElementTemplate( CustomElementType elementType )
		{
			// Create the template and store the custom element type data

			Template template = new Template();
			template.ElementType = new CustomElementTypeDescriptor( elementType.Owner.AssemblyName,
																	elementType.ElementType,
																	elementType.TypeName );

			// Build up the rest of the template

			BuildCustomElementForTemplate( template );

			// We're done

			return template;
		}

		/// <summary>
		/// Builds the dependency tree for this template.
		/// </summary>
		/// <param name="fullAnalysis">Do a detailed analysis?  Slow.</param>
		/// <returns>The dependency tree</returns>
		[
		Description( "Builds the dependency tree for this template." )
		]
		public StringCollection
		BuildDependencyTree( bool fullAnalysis )
		{
			StringCollection dependencyTree = null;
			try
			{
				if( sourceStorage != null )
				{
					// Private assembly locations of the source storage are pushed so that types
					// from the library can be resolved. They are popped in finally, including on
					// the early return of the full analysis.
					AssemblyLoader.PushLocations( sourceStorage.PrivateAssemblyLocations );
				}

				if( fullAnalysis )
				{
					dependencyTree = AssemblyDependencyTree.BuildDependencyTree(
																	DocumentClipping,
																	new AssemblyFilter( AssemblyDependencyTree.TemplateAssemblyFilter ),
																	false );

					if( InstanceType != null )
					{
						Assembly assembly = null;
						try
						{
							assembly = InstanceType.BuildType().Assembly;
						}
						catch
						{
							// Any failure to build the instance type is reported as a missing
							// assembly file named after the descriptor's assembly.
							throw new FileNotFoundException( InstanceType.AssemblyName );
						}

						if( assembly != null )
						{
							dependencyTree = AssemblyDependencyTree.AppendDependencyTree( assembly,
																			dependencyTree,
																			new AssemblyFilter( AssemblyDependencyTree.TemplateAssemblyFilter ),
																			false );
						}
					}

					return dependencyTree;
				}

				// The simple analysis only walks element clippings; it recurses into nested
				// containers through AppendDependencyTree.
				dependencyTree = new StringCollection();
				if( DocumentClipping != null &&
					DocumentClipping.Type == DocumentClippingType.Element )
				{
					ElementClipping elementClipping = DocumentClipping as ElementClipping;
					foreach( ElementClippingData elementClippingData in elementClipping.Elements )
					{
						dependencyTree = AppendDependencyTree( elementClippingData.Element,
															   dependencyTree );
					}
				}

				if( InstanceType != null )
				{
					Assembly assembly = InstanceType.BuildType().Assembly;
					if( assembly != null )
					{
						dependencyTree = AssemblyDependencyTree.AppendSimpleDependencyTree( assembly,
																						dependencyTree,
																						new AssemblyFilter( AssemblyDependencyTree.TemplateAssemblyFilter ),
																						false );
					}
				}
			}
			finally
			{
				if( sourceStorage != null )
				{
					AssemblyLoader.PopLocations();
				}
			}

			return dependencyTree;
		}

		/// <summary>
		/// Builds the given element from this template adding it to the given page.
		/// </summary>
		/// <param name="page">The page</param>
		/// <param name="element">The element to build</param>
		[
		Description( "Builds the given element from this template adding it to the given page." )
		]
		public void BuildElementFromTemplate( Page page, Element element )
		{
			int z = 0;

			string name = Name;
			if( name.Length == 0 )
			{
				name = "Template";
			}
			// A name ending in a digit gets an underscore, e.g. "Valve2" becomes "Valve2_". An
			// empty name falls back to "Template".
			if( Char.IsNumber( name, name.Length - 1 ) )
			{
				name += "_";
			}

			// The whole build is raised as one atomic action. The end event is passed whether the
			// build failed.
			ActionUtility.RaiseStartAtomicActionEvent(
								page.Document.DiagramHostInstanceId,
								"Build Element From Template",
								"Builds an element from a template" );

			bool succeeded = true;
			try
			{
				// Build the element from the template

				element.Name = ObjectNameGenerator.CreateUniqueObjectName(
															element,
															page.Elements,
															name );

				// The element is added to the page before it builds itself from the template. If
				// building throws, it is detached again by clearing its container.
				PageFunctionality.AddElementToPage(page,
												   element,
												   z++,
												   false);

				try
				{
					element.BuildElementFromTemplate( this );
				}
				catch( Exception exception )
				{
					element.Container = null;
					z--;
					throw exception;
				}

				// Inform the elements container that it is ready for final processing

				element.FinalizeForContainer( page );
			}
			catch
			{
				succeeded = false;
				throw;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent( page.Document.DiagramHostInstanceId,
														 !succeeded );
			}
		}

		/// <summary>
		/// Clone operation.
		/// </summary>
		/// <returns>The clone</returns>
		public object
		Clone()
		{
			// Unlike SerializationClone, this clone gets a fresh object id and timestamp from the
			// constructor. All its parts count as dirty and loaded, so it needs no source storage.
			Template newTemplate			= new Template();

			newTemplate.objectName			= objectName;
			newTemplate.templateInfo		= templateInfo.Clone() as TemplateInfo;

			if( DocumentClipping != null )
			{
				newTemplate.documentClipping = DocumentClipping.Clone() as DocumentClipping;
			}
			if( instanceType != null )
			{
				// Descriptors are copied rather than shared, because each copy's Owner must point
				// at its own template.
				newTemplate.instanceType = new TemplateInstanceTypeDescriptor( instanceType.AssemblyName,
																				instanceType.TypeName,
																				instanceType.InstanceName );
				newTemplate.InstanceType.Owner = newTemplate;
			}
			if( elementType != null )
			{
				newTemplate.elementType = new CustomElementTypeDescriptor( elementType.AssemblyName,
																		   elementType.TypeName,
																		   elementType.ElementName );
				newTemplate.ElementType.Owner = newTemplate;
			}

			// The constructor hooked its own default info, which was replaced directly above. The
			// copied info must be hooked here.
			newTemplate.HookTemplateInfoEvents();

			return newTemplate;
		}

		/// <summary>
		/// Copies the editor information from this template to the destination template.
		/// </summary>
		/// <param name="destination">The destination template</param>
		[
		Description( "Copies the editor information from this template to the destination template." )
		]
		public void
		CopyEditorInfoTo( Template destination )
		{
			// Copy all of the name and title properties

			destination.Name			= Name;
			destination.TemplateInfo	= templateInfo.Clone() as TemplateInfo;

			// Copy the instance type properties

			if( InstanceType != null )
			{
				destination.InstanceType = new TemplateInstanceTypeDescriptor(InstanceType.AssemblyName,
																				InstanceType.TypeName,
																				InstanceType.InstanceName);
			}

			// Copy the class factory properties

			if( ElementType != null )
			{
				destination.ElementType = new CustomElementTypeDescriptor( ElementType.AssemblyName,
																		   ElementType.TypeName,
																		   ElementType.ElementName );
			}
		}

		/// <summary>
		/// Deserializes the requested parts.
		/// </summary>
		/// <param name="archive">The archive to use</param>
		/// <param name="parts">The parts</param>
		[
		Description( "Deserializes the requested parts." )
		]
		public void Deserialize( StructuredDeserializationArchive archive,
								 int parts )
		{
			// Recorded so that lazy loading of the clipping and assembly location pushes can use
			// this storage later.
			sourceStorage = archive.Context.SerializationStorage;

			DocumentFile file = null;
			bool			swapServiceProvider = false;
			ISerializationServiceProvider originalServiceProvider = null;
			try
			{
				// Each part is read only if it was requested and not already loaded, so a repeated
				// call cannot overwrite edits made since the last load.
				if( ( parts & ( 1 << 0 ) ) == ( 1 << 0 ) &&
					( deserializedParts & ( 1 << 0 ) ) != ( 1 << 0 ) )
				{
					int version = archive.ReadVersion( 1, 0, 0, 1 );
					objectId					= archive.ReadGuid();
					objectName					= archive.ReadString();
					templateInfo				= archive.ReadObject() as TemplateInfo;
					instanceType				= archive.ReadObject() as TemplateInstanceTypeDescriptor;
					if( InstanceType != null )
					{
						InstanceType.Owner = this;
					}
					elementType					= archive.ReadObject() as CustomElementTypeDescriptor;
					if( ElementType != null )
					{
						ElementType.Owner = this;
					}

					// Load in the timestamp if possible

					if( version >= DottedVersion.BuildVersion( 1, 0, 0, 1 ) )
					{
						// Only the ticks are stored, so the loaded value has
						// DateTimeKind.Unspecified even though it was written from DateTime.Now.
						timeStamp = new DateTime(archive.ReadInt64());
					}
					else
					{
						timeStamp = DateTime.MinValue;
					}

					// The info object was replaced directly above, so its change events have to be
					// hooked here to keep edits marking part 0 dirty.
					HookTemplateInfoEvents();

					deserializedParts |= ( 1 << 0 );
					// Just-loaded content matches storage, so this part is no longer dirty.
					dirtyParts &= ~( 1 << 0 );
				}
				if( ( parts & ( 1 << 1 ) ) == ( 1 << 1 ) &&
					( deserializedParts & ( 1 << 1 ) ) != ( 1 << 1 ) )
				{
					// The clipping file lives in the same folder as the template's info file, as
					// Serialize writes it.
					DocumentFolder folder = archive.Context.ObjectInfoFile.Parent;

					// Change the serialization to use the proper storage

					swapServiceProvider = true;
					originalServiceProvider = archive.Context.SerializationStorage.ServiceProvider;
					// While the clipping is read, the service provider is bound to this template's
					// folder. The finally block disposes it and puts the original back, even if
					// reading throws.
					archive.Context.SerializationStorage.ServiceProvider = new DomSerializationServiceProvider( archive.Context.SerializationStorage, folder );

					// Open the clipping file and load the clipping polymorphically

					file = folder.OpenFile( "Clipping" );

					StructuredDeserializationArchive clippingArchive = new StructuredDeserializationArchive(
																				file.Stream,
																				archive.Context );

					clippingArchive.ReadVersion( 1, 0, 0, 0 );

					try
					{
						try
						{
							clippingArchive.Context.SerializationStorage.ObjectFolder = folder;

							// Attempt to load in a clipping

							documentClipping = clippingArchive.ReadObject() as DocumentClipping;
						}
						catch// Failed to find document clipping - see if its a custom element template
						{
							// When the clipping cannot be read, a custom element template rebuilds
							// its content from its element type. Any other template passes the
							// original exception on.
							documentClipping = null;
							if( ElementType == null )
							{
								throw;
							}

							// Build the custom element to look for updates

							deserializedParts |= ( 1 << 1 );
							BuildCustomElementForTemplate( this );
						}
					}
					finally
					{
						// The object folder is cleared even on failure, so later reads through the
						// shared storage do not resolve against this template's folder.
						clippingArchive.Context.SerializationStorage.ObjectFolder = null;
					}

					deserializedParts |= ( 1 << 1 );
					dirtyParts &= ~( 1 << 1 );
				}
			}
			finally
			{
				if( swapServiceProvider )
				{
					( (IDisposable)archive.Context.SerializationStorage.ServiceProvider ).Dispose();
					archive.Context.SerializationStorage.ServiceProvider = originalServiceProvider;
				}
				if( file != null )
				{
					file.Close();
				}
			}
		}

		/// <summary>
		/// Disposes of the library database cleanly.
		/// </summary>
		[
		Description( "Disposes of the library database cleanly." )
		]
		public void
		Dispose()
		{
			// Events are unhooked before the info is disposed, so it holds no reference back to
			// this template.
			UnhookTemplateInfoEvents();

			if( templateInfo != null )
			{
				templateInfo.Dispose();
				templateInfo = null;
			}
			documentClipping	= null;
			instanceType		= null;
			elementType			= null;
		}

		/// <summary>
		/// Ensures the deserialization of the object is complete.
		/// </summary>
		[
		Description( "Ensures the deserialization of the object is complete." )
		]
		public void
		EnsureDeserializationComplete()
		{
			// This does nothing for templates that did not come from storage; loaded parts are
			// skipped by Deserialize itself.
			if( sourceStorage != null )
			{
				sourceStorage.LoadObjectParts( this, 1 << 0 | 1 << 1 );
			}
		}

		/// <summary>
		/// Hook the template info property changed event.
		/// </summary>
		[
		Description( "Hook the template info property changed event." )
		]
		private void
		HookTemplateInfoEvents()
		{
			if( templateInfo != null )
			{
				templateInfo.PropertyChanging += new PropertyChangedEventHandler( templateInfo_PropertyChanging );
				templateInfo.PropertyChanged += new PropertyChangedEventHandler( templateInfo_PropertyChanged );
			}
		}

		/// <summary>
		/// Marks the template as dirty for serialization purposes.
		/// </summary>
		/// <param name="template">The template</param>
		[
		Description( "Marks the template as dirty for serialization purposes." )
		]
		public static void
		MakeDirtyForSerialization( Template template )
		{
			// Setting deserializedParts as well stops the clipping getter from reloading from
			// storage over the in-memory copy. Callers must therefore have the clipping in memory
			// already, as SerializationClone does by reading DocumentClipping.
			template.dirtyParts = template.Parts;
			template.deserializedParts = template.Parts;
		}

		/// <summary>
		/// Pastes the template to the given container.
		/// </summary>
		/// <param name="container">The container to paste to</param>
		/// <returns>The array of newly pasted elements</returns>
		[
		Description( "Pastes the template to the given container." )
		]
		public ArrayList
		PasteToContainer( IElementContainer container )
		{
			if( container == null )
			{
				throw new ArgumentNullException( "container" );
			}
			if( container is Page )
			{
				return PasteToPage( container as Page );
			}
			// A Page is pasted to directly. Any other container must be an ElementContainer,
			// because its page, location and host id are used below.
			if( !( container is ElementContainer ) )
			{
				throw new ArgumentException( "'container' must be an ElementContainer", "container" );
			}

			ActionUtility.RaiseStartAtomicActionEvent(
								( container as ElementContainer ).DiagramHostInstanceId,
								"Paste Template",
								"Paste template from the clipboard to the container" );

			// Stays false unless every step finishes, so the end event reports failure when
			// pasting or re-parenting throws.
			bool succeeded = false;
			try
			{
				// Elements are pasted onto the container's page at the container's location in
				// world coordinates, then moved into the container. The page paste raises its own
				// atomic action inside this one.
				ArrayList list = PasteToPage( ( container as ElementContainer ).Page,
											  CoordinateConverter.ContainerToWorld( container as Element,
																					( container as ElementContainer ).Location ) );
				foreach( Element element in list )
				{
					element.Container = container;
				}

				succeeded = true;

				return list;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent( ( container as ElementContainer ).DiagramHostInstanceId,
														 !succeeded );
			}
		}

		/// <summary>
		/// Pastes the template to the given page.
		/// </summary>
		/// <param name="page">The page to paste to</param>
		/// <returns>The array of newly pasted elements</returns>
		[
		Description( "Pastes the template to the given page." )
		]
		public ArrayList
		PasteToPage( Page page )
		{
			// Pastes centred on the page. Example: a 200×100 logical page gives location (100,50).
			Rectangle2D rect = new Rectangle2D( Point2D.Empty, page.PageSize.LogicalSize );
			return PasteToPage( page, rect.Center );
		}

		/// <summary>
		/// Pastes the template to the given page.
		/// </summary>
		/// <param name="page">The page to paste to</param>
		/// <param name="location">The location on the page</param>
		/// <returns>The array of newly pasted elements</returns>
		[
		Description( "Pastes the template to the given page." )
		]
		public ArrayList
		PasteToPage( Page page,
					 Point2D location )
		{
			if( page == null )
			{
				throw new ArgumentNullException( "page" );
			}
			if( page.Document == null )
			{
				throw new ArgumentException( "The page must have a document", "page" );
			}

			string name = Name;
			if( name.Length == 0 )
			{
				name = "Template";
			}
			if( Char.IsNumber( name, name.Length - 1 ) )
			{
				name += "_";
			}

			ActionUtility.RaiseStartAtomicActionEvent(
								page.DiagramHostInstanceId,
								"Paste Template",
								"Paste template from the clipboard to the page" );

			bool succeeded = true;
			try
			{
				// Without an instance type, the template's content must be an element clipping;
				// other clipping types are rejected.
				if( InstanceType == null )
				{
					if( DocumentClipping.Type != DocumentClippingType.Element )
					{
						throw new NotImplementedException( "Unhandled document clipping type in template" );
					}

					int z = 0;
					return ( DocumentClipping as ElementClipping ).PasteToPage( page, name, ref z, location );
				}
				else
				{// Element from instance type

					Element element = null;
					try
					{
						// Private assembly locations of the source storage are pushed only while
						// the instance type is built. The pop in finally keeps pushes and pops
						// balanced when building throws.
						if( sourceStorage != null )
						{
							AssemblyLoader.PushLocations( sourceStorage.PrivateAssemblyLocations );
						}

						element = InstanceType.BuildObject() as Element;
					}
					finally
					{
						if( sourceStorage != null )
						{
							AssemblyLoader.PopLocations();
						}
					}
					if( element == null )
					{
						throw new Exception( "Failed to build an element from the template instance type" );
					}

					int z = 0;

					// Add the element directly from the template

					element.Name = ObjectNameGenerator.CreateUniqueObjectName(
																element,
																page.Elements,
																name );

					PageFunctionality.AddElementToPage( page,
														element,
														z++,
														false );

					try
					{
						element.BuildElementFromTemplate( this );
					}
					catch( Exception exception )
					{
						element.Container = null;
						z--;
						throw exception;
					}

					// Build the bounding hull of the element and make sure that when we center it within the
					// location, it ends up on the page.

					Point2D locationPoint					= location;
					// Move offset = location − bounds origin − half size. Example: location
					// (100,50) with bounds at (10,20), size 40×30, gives an offset of (100−10−20,
					// 50−20−15) = (70,15). The element's centre then lands on (100,50).
					Rectangle2D boundingHull				= element.Bounds;

					locationPoint.X -= boundingHull.X;
					locationPoint.Y -= boundingHull.Y; 
																
					locationPoint.X -= boundingHull.Width / 2;
					locationPoint.Y -= boundingHull.Height / 2;

					// An empty offset means no move. Otherwise both axes are tried, then X alone,
					// then Y alone, passing MeasurementUnit.Empty for the fixed axis. If none is
					// allowed, the element stays where it was built.
					if( !locationPoint.IsEmpty )
					{
						if( element.CanMove( locationPoint.X, locationPoint.Y ) )
						{
							element.Move( locationPoint.X, locationPoint.Y );
						}
						else if( element.CanMove( locationPoint.X, MeasurementUnit.Empty ) )
						{
							locationPoint.Y = MeasurementUnit.Empty;

							element.Move( locationPoint.X, locationPoint.Y );
						}
						else if( element.CanMove( MeasurementUnit.Empty, locationPoint.Y ) )
						{
							locationPoint.X = MeasurementUnit.Empty;

							element.Move( locationPoint.X, locationPoint.Y );
						}
					}

					// Inform the elements container that it is ready for final processing

					element.FinalizeForContainer( page );

					ArrayList elements = new ArrayList();
					elements.Add( element );

					return elements;
				}
			}
			catch
			{
				succeeded = false;
				throw;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent( page.DiagramHostInstanceId,
														 !succeeded );
			}
		}

		/// <summary>
		/// Prepares the serialization assembly loader for elements.
		/// </summary>
		internal void
		PrepareAssemblyLoader()
		{
			// Must be paired with RestoreAssemblyLoader. Both depend on the same sourceStorage
			// check, so they stay balanced if sourceStorage does not change in between.
			if( sourceStorage != null )
			{
				AssemblyLoader.PushLocations( sourceStorage.PrivateAssemblyLocations );
			}
		}

		/// <summary>
		/// Raise the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">Name of the property</param>
		[
		Description( "Raise the PropertyChanged event." )
		]
		private void
		RaisePropertyChangedEvent( string propertyName )
		{
			// Change events are suppressed while Deserializing is set.
			if( !Deserializing &&
				PropertyChanged != null )
			{
				PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs( propertyName );
				PropertyChanged( this, eventArgs );
			}
		}

		/// <summary>
		/// Raise the PropertyChanging event.
		/// </summary>
		/// <param name="propertyName">Name of the property</param>
		[
		Description( "Raise the PropertyChanging event." )
		]
		private void
		RaisePropertyChangingEvent( string propertyName )
		{
			if( !Deserializing &&
				PropertyChanging != null )
			{
				PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs( propertyName );
				PropertyChanging( this, eventArgs );
			}
		}

		/// <summary>
		/// Refresh the image by firing a special property changed event.
		/// </summary>
		[
		Description( "Refresh the image by firing a special property changed event." )
		]
		public void
		RefreshImage()
		{
			// "RegenerateImage" names no property; handlers treat it as a request to redraw the
			// template's image.
			RaisePropertyChangedEvent( "RegenerateImage" );
		}

		/// <summary>
		/// Restores the serialization assembly loader for elements.
		/// </summary>
		internal void
		RestoreAssemblyLoader()
		{
			if( sourceStorage != null )
			{
				AssemblyLoader.PopLocations();
			}
		}

		/// <summary>
		/// Creates a serialization clone of the template.
		/// </summary>
		/// <returns>The clone</returns>
		[
		Description( "Creates a serialization clone of the template." )
		]
		public Template
		SerializationClone()
		{
			// Create a new object and transfer the base values

			Template newTemplate = new Template();

			// Keeps the id and timestamp, so the copy stands for the same stored template.
			newTemplate.objectId = objectId;
			newTemplate.objectName = objectName;
			newTemplate.templateInfo = templateInfo.Clone() as TemplateInfo;
			newTemplate.timeStamp = timeStamp;

			// Transfer the individual properties

			if( DocumentClipping != null )
			{
				newTemplate.documentClipping = DocumentClipping.Clone() as DocumentClipping;
			}
			if( instanceType != null )
			{
				newTemplate.instanceType = new TemplateInstanceTypeDescriptor( instanceType.AssemblyName,
																				instanceType.TypeName,
																				instanceType.InstanceName );
				newTemplate.InstanceType.Owner = newTemplate;
			}
			if( elementType != null )
			{
				newTemplate.elementType = new CustomElementTypeDescriptor( elementType.AssemblyName,
																		   elementType.TypeName,
																		   elementType.ElementName );
				newTemplate.ElementType.Owner = newTemplate;
			}

			newTemplate.HookTemplateInfoEvents();

			MakeDirtyForSerialization( newTemplate );

			return newTemplate;
		}

		/// <summary>
		/// Serializes the object's dirty parts using the given archive.
		/// </summary>
		/// <param name="archive">The archive to use.</param>
		[
		Description( "Serializes the object's dirty parts using the given archive." )
		]
		public void Serialize( StructuredSerializationArchive archive )
		{
			DocumentFile file = null;
			bool			swapServiceProvider = false;
			ISerializationServiceProvider originalServiceProvider = null;
			try
			{
				if( ( dirtyParts & ( 1 << 0 ) ) == ( 1 << 0 ) )
				{
					// Field order and version must match what Deserialize reads.
					archive.WriteVersion( 1, 0, 0, 1 );
					archive.Write( objectId );
					archive.Write( objectName );
					archive.WriteObject( templateInfo );
					archive.WriteObject( instanceType ); 
					archive.WriteObject( elementType ); 
					archive.Write( timeStamp.Ticks );

					// Clearing the bit after a successful write makes the next Serialize skip this
					// part until something changes it again.
					dirtyParts &= ~( 1 << 0 );
				}
				if( ( dirtyParts & ( 1 << 1 ) ) == ( 1 << 1 ) )
				{
					DocumentFolder folder = archive.Context.ObjectInfoFile.Parent;

					// Remove all file and folders except the info file

					foreach( string file2 in folder.GetFiles() )
					{
						if( file2 != "Info" )
						{
							folder.RemoveFile( file2 );
						}
					}
					foreach( string folder2 in folder.GetFolders() )
					{
						folder.RemoveFolder( folder2 );
					}

					// Change the serialization to use the proper storage

					swapServiceProvider = true;
					originalServiceProvider = archive.Context.SerializationStorage.ServiceProvider;
					// The same provider swap as in Deserialize. The temporary provider is disposed
					// and the original restored in finally.
					archive.Context.SerializationStorage.ServiceProvider = new DomSerializationServiceProvider(archive.Context.SerializationStorage, folder);

					// Open the clipping file and serialize the clipping polymorphically

					file = folder.CreateFile( "Clipping" );
					folder.Flush();
					{
						StructuredSerializationArchive clippingArchive = new StructuredSerializationArchive(file.Stream, archive.Context);
						clippingArchive.WriteVersion( 1, 0, 0, 0 );

						// ForceSerialization is turned on only while the clipping is written, and
						// the caller's value is restored in finally.
						bool forceCopy = clippingArchive.Context.SerializationStorage.ForceSerialization;
						try
						{
							clippingArchive.Context.SerializationStorage.ObjectFolder = folder;
							clippingArchive.Context.SerializationStorage.ClearReferenceObjectTable( folder.Path );
							clippingArchive.Context.SerializationStorage.ForceSerialization = true;
							clippingArchive.WriteObject( documentClipping );
						}
						finally
						{
							clippingArchive.Context.SerializationStorage.ObjectFolder = null;
							clippingArchive.Context.SerializationStorage.ForceSerialization = forceCopy;
						}

						dirtyParts &= ~( 1 << 1 );
					}
				}
			}
			finally
			{
				if( swapServiceProvider )
				{
					( (IDisposable)archive.Context.SerializationStorage.ServiceProvider ).Dispose();
					archive.Context.SerializationStorage.ServiceProvider = originalServiceProvider;
				}
				if( file != null )
				{
					file.Close();
				}
			}
		}

		/// <summary>
		/// Unhook the template info property changed event.
		/// </summary>
		[
		Description( "Unhook the template info property changed event." )
		]
		private void
		UnhookTemplateInfoEvents()
		{
			if( templateInfo != null )
			{
				templateInfo.PropertyChanging -= new PropertyChangedEventHandler( templateInfo_PropertyChanging );
				templateInfo.PropertyChanged -= new PropertyChangedEventHandler( templateInfo_PropertyChanged );
			}
		}

		#endregion
		#region Event handlers

		/// <summary>
		/// Handles the TemplateInfo's PropertyChanged event.
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event arg</param>
		[
		Description( "Handles the TemplateInfo's PropertyChanged event." )
		]
		private void
		templateInfo_PropertyChanged( object sender,
									  PropertyChangedEventArgs e )
		{
			// The info is stored in part 0, so any change to it dirties that part and moves the
			// timestamp.
			dirtyParts |= ( 1 << 0 );

			timeStamp = DateTime.Now;

			RaisePropertyChangedEvent( e.PropertyName );
		}

		/// <summary>
		/// Handles the TemplateInfo's PropertyChanging event.
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event arg</param>
		[
		Description( "Handles the TemplateInfo's PropertyChanging event." )
		]
		private void
		templateInfo_PropertyChanging( object sender,
									   PropertyChangedEventArgs e )
		{
			RaisePropertyChangingEvent( e.PropertyName );
		}

		#endregion
		#region Properties

		/// <summary>
		/// The batch-edit-in-progress flag for the template.
		/// </summary>
		[
		Browsable( false ),
		Description( "The batch-edit-in-progress flag for the template." )
		]
		public bool
		BatchEditInProgress
		{
			get
			{
				return batchEditInProgress;
			}
			set
			{
				if( value != BatchEditInProgress )
				{
					// The event carries "BatchEdit", not the property name, so handlers must match
					// that string.
					RaisePropertyChangingEvent( "BatchEdit" );
					batchEditInProgress = value;
					RaisePropertyChangedEvent( "BatchEdit" );
				}
			}
		}

		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[
		Browsable( false ),
		Description( "The deserializing flag for the object." )
		]
		public bool
		Deserializing
		{
			get
			{
				return deserializing;
			}
			set
			{
				deserializing = value;
			}
		}

		/// <summary>
		/// The document clipping for this template.
		/// </summary>
		[
		Browsable( false ),
		Category( "Data" ),
		Description( "The document clipping for this template." )
		]
		public DocumentClipping
		DocumentClipping
		{
			get
			{
				// Bit 1 is the clipping part, stored in its own file and loaded only on first
				// access. Only a template built from an archive starts with this bit clear, and
				// Deserialize sets sourceStorage before any part is loaded.
				if( ( deserializedParts & ( 1 << 1 ) ) != ( 1 << 1 ) )
				{
					sourceStorage.LoadObjectParts( this, 1 << 1 );
				}
				return documentClipping;
			}
			set
			{
				// Reading DocumentClipping here loads any unloaded clipping part first, which also
				// sets its bit in deserializedParts. Without that, a later get would load from
				// storage and overwrite the value assigned below.
				if( value != DocumentClipping )
				{
					RaisePropertyChangingEvent( "DocumentClipping" );
					documentClipping = value;
					// Both parts become dirty: bit 1 because the clipping content changed, and bit
					// 0 because the timestamp stored with the info part changes too.
					dirtyParts |= ( 1 << 0 | 1 << 1 );
					timeStamp = DateTime.Now;
					RaisePropertyChangedEvent( "DocumentClipping" );
				}
			}
		}

		/// <summary>
		/// The custom element type for this template.
		/// </summary>
		[
		Browsable( true ),
		Category( "Data" ),
		Description( "The custom element type for this template." )
		]
		public CustomElementTypeDescriptor
		ElementType
		{
			get
			{
				return elementType;
			}
			set
			{
				if( value != ElementType )
				{
					// A descriptor has a single owner. The old one is released before the switch,
					// and the new one is claimed after the changed event.
					if( ElementType != null )
					{
						ElementType.Owner = null;
					}

					RaisePropertyChangingEvent( "ElementType" );
					elementType = value;
					dirtyParts |= ( 1 << 0 );
					timeStamp = DateTime.Now;
					RaisePropertyChangedEvent( "ElementType" );

					if( ElementType != null )
					{
						ElementType.Owner = this;
					}
				}
			}
		}

		/// <summary>
		/// The template instance type for this template.
		/// </summary>
		[
		Browsable( true ),
		Category( "Data" ),
		Description( "The template instance type for this template." )
		]
		public TemplateInstanceTypeDescriptor
		InstanceType
		{
			get
			{
				return instanceType;
			}
			set
			{
				if( value != InstanceType )
				{
					// A descriptor has a single owner. The old one is released before the switch,
					// and the new one is claimed after the changed event.
					if( InstanceType != null )
					{
						InstanceType.Owner = null;
					}

					RaisePropertyChangingEvent( "InstanceType" );
					instanceType = value;
					dirtyParts |= ( 1 << 0 );
					timeStamp = DateTime.Now;
					RaisePropertyChangedEvent( "InstanceType" );

					if( InstanceType != null )
					{
						InstanceType.Owner = this;
					}
				}
			}
		}

		/// <summary>
		/// The name for this template.
		/// </summary>
		[
		Browsable( true ),
		Category( "Data" ),
		Description( "The name for this template." )
		]
		public string
		Name
		{
			get
			{
				return objectName;
			}
			set
			{
				if( value != Name )
				{
					// Only a name that passes the generator's validity check is ever stored; an
					// unchanged name skips the check.
					if( !ObjectNameGenerator.IsValidObjectName( value ) )
					{
						throw new ArgumentException( "Object name is invalid", "value" );
					}

					// pendingName is set before the changing event, so handlers can read the new
					// name from PendingName while Name still returns the old one.
					pendingName = value;
					RaisePropertyChangingEvent( "Name" );
					objectName = value;
					dirtyParts |= ( 1 << 0 );
					timeStamp = DateTime.Now;
					RaisePropertyChangedEvent( "Name" );
				}
			}
		}

		/// <summary>
		/// The unique object ID for the object.
		/// </summary>
		[
		Browsable( false ),
		Description( "The unique object ID for the object." )
		]
		public Guid
		ObjectId
		{
			get
			{
				return objectId;
			}
		}

		/// <summary>
		/// The bitmask of parts for this object.
		/// </summary>
		[
		Browsable( false ),
		Description( "The bitmask of parts for this object." )
		]
		public int
		Parts
		{
			get
			{
				// Bit 0 is the info part (id, name, info, type descriptors, timestamp) and bit 1
				// is the clipping part. The value is 3.
				return 1 << 0 | 1 << 1;
			}
		}

		/// <summary>
		/// The bitmap of parts to load for this object when the initial load occurs.
		/// </summary>
		[
		Browsable( false ),
		Description( "The bitmap of parts to load for this object when the initial load occurs." )
		]
		public int
		PartsToLoad
		{
			get
			{
				// Only the info part (value 1) is read at initial load; the clipping waits until
				// DocumentClipping or EnsureDeserializationComplete asks for it.
				return 1 << 0;
			}
		}

		/// <summary>
		/// The pending name of the template.
		/// </summary>
		[
		Browsable( false ),
		Description( "The pending name of the template." )
		]
		public string
		PendingName
		{
			get
			{
				return pendingName;
			}
		}

		/// <summary>
		/// The template discovery information.
		/// </summary>
		[
		Browsable( true ),
		Category( "Data" ),
		Description( "The template discovery information." )
		]
		public TemplateInfo
		TemplateInfo
		{
			get
			{
				return templateInfo;
			}
			set
			{
				if( value != TemplateInfo )
				{
					if( value == null )
					{
						throw new ArgumentNullException( "value" );
					}

					RaisePropertyChangingEvent( "TemplateInfo" );
					// The old info is unhooked first, so its later changes no longer mark this
					// template dirty.
					UnhookTemplateInfoEvents();
					templateInfo = value;
					HookTemplateInfoEvents();
					dirtyParts |= ( 1 << 0 );
					timeStamp = DateTime.Now;
					RaisePropertyChangedEvent( "TemplateInfo" );
				}
			}
		}

		/// <summary>
		/// The timestamp for the last change to the library.
		/// </summary>
		[
		Browsable( false ),
		Description( "The timestamp for the last change to the library." )
		]
		public DateTime
		TimeStamp
		{
			get
			{
				return timeStamp;
			}
			set
			{
				if( value != TimeStamp )
				{
					RaisePropertyChangingEvent( "TimeStamp" );
					timeStamp = value;
					dirtyParts |= ( 1 << 0 );
					RaisePropertyChangedEvent( "TimeStamp" );
				}
			}
		}

		/// <summary>
		/// The title in the template info.
		///      Provided as a convienience for property grids.
		/// </summary>
		[
		Browsable( true ),
		RefreshProperties(RefreshProperties.Repaint),
		Category( "Data" ),
		Description( "The title in the template info." )
		]
		public string
		Title
		{
			get
			{
				return TemplateInfo.Title;
			}
			set
			{
				// The change reaches this template's listeners through the info's own events,
				// under the info's property name.
				TemplateInfo.Title = value;
			}
		}
		#endregion
	}
}

/*
 * Holds a library's identity, name, descriptive LibraryInfo, a collection of template Guids and a
 * last-change timestamp, and republishes changes as its own PropertyChanging/PropertyChanged pair.
 * Edits arriving from the LibraryInfo or the template collection reach this object through the
 * hook methods, which bump the timestamp and forward a property name to subscribers. Whenever
 * libraryInfo or templates is replaced, the old instance is unhooked first and the new one hooked
 * after, as Clone, Dispose and the LibraryInfo setter do. Serialize and Deserialize share one
 * field order, with the timestamp ticks added in format 1.0.0.1.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	[Description( "Library class." )]
	public class Library : IxdaLio.Serialization.IReferenceSerialization, System.ICloneable, IDisposable
	{
		[Description( "The deserializing flag for deserialization." )]
		private bool deserializing;
		[Description( "The library info for discovery.")]
		private LibraryInfo libraryInfo;
		[Description( "The unique object ID for this object.")]
		private Guid objectId;
		[Description( "The unique name of the library." )]
		private string objectName;
		[Description( "The unique name of the library." )]
		private string pendingName;
		[Description( "The collection of templates in the library.")]
		private LibraryTemplateCollection templates;
		[Description( "The timestamp for the last change to the library." )]
		private DateTime timeStamp;

		/// <summary>
		/// Backing delegates for the two events; the explicit accessors combine and remove handlers
		/// on these fields, and each is null while nobody subscribes.
		/// </summary>
		private PropertyChangedEventHandler PropertyChangedDelegate;
		private PropertyChangedEventHandler PropertyChangingDelegate;
		
		[Description( "The PropertyChanged event, raised after any object property value has been changed." )]
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { PropertyChangedDelegate = (PropertyChangedEventHandler) System.Delegate.Combine( PropertyChangedDelegate, value ); }
			remove { PropertyChangedDelegate = (PropertyChangedEventHandler) System.Delegate.Remove( PropertyChangedDelegate, value ); }
		}

		[Description( "The PropertyChanging event, raised when any object property value is about to be changed." )]
		public event PropertyChangedEventHandler PropertyChanging
		{
			add { PropertyChangingDelegate = (PropertyChangedEventHandler) System.Delegate.Combine( PropertyChangingDelegate, value ); }
			remove { PropertyChangingDelegate = (PropertyChangedEventHandler) System.Delegate.Remove( PropertyChangingDelegate, value ); }
		}

		[Description( "Constructor." )]
		public Library()
		{
			this.objectName = "";
			this.pendingName = "";
			this.libraryInfo = new LibraryInfo();

			this.timeStamp = DateTime.MinValue;
			this.objectId = Guid.Empty;

			this.objectId = Guid.NewGuid();
			this.timeStamp = DateTime.Now;

			// The collection is created before hooking because HookTemplatesEvents dereferences it
			// without a null check.
			this.templates = new LibraryTemplateCollection();
			this.HookTemplatesEvents();
			this.HookLibraryInfoEvents();
		}

		/// <summary>
		/// Leaves templates null and no handlers attached; Deserialize must run before the object
		/// is used, since it creates the collection and hooks both sources.
		/// </summary>
		[Description( "Constructor." )]
		public Library( IxdaLio.Serialization.StructuredDeserializationArchive archive )
		{
			this.objectName = "";
			this.pendingName = "";
			this.libraryInfo = new LibraryInfo();
			
			this.timeStamp = DateTime.MinValue;
			this.objectId = Guid.Empty;
		}

		[Description( "Clones this library." )]
		public object Clone()
		{
			// The new instance has already hooked its own fresh info and collection, so those are
			// unhooked before being replaced and the copies are hooked at the end.
			Library newLibrary = new Library();
			newLibrary.UnhookTemplatesEvents();
			newLibrary.UnhookLibraryInfoEvents();

			newLibrary.objectId = this.objectId;
			newLibrary.objectName = this.objectName;

			newLibrary.libraryInfo = this.libraryInfo.Clone() as LibraryInfo;

			newLibrary.templates = new LibraryTemplateCollection();
			
			// Only the Guids are copied, so the clone shares no collection with this library; the
			// timestamp is not copied and stays at the clone's construction time.
			foreach( Guid templateId in this.templates )
			{
				newLibrary.templates.Add( templateId );
			}

			newLibrary.HookTemplatesEvents();
			newLibrary.HookLibraryInfoEvents();

			return newLibrary;
		}

		[Description( "Deserializes the object using the given archive.")]
		public void Deserialize( IxdaLio.Serialization.StructuredDeserializationArchive archive )
		{
			// The returned value is the version the archive reports, compared below to decide
			// whether the trailing timestamp is present.
			int version = archive.ReadVersion( 1, 0, 0, 1 );

			this.objectId = archive.ReadGuid();
			this.objectName = archive.ReadString();

			this.libraryInfo = archive.ReadObject() as LibraryInfo;

			int count = archive.ReadInt32();

			this.templates = new LibraryTemplateCollection();

			for( int i = 0; i < count; i++ )
			{
				this.templates.Add( archive.ReadGuid() );
			}

			if( version >= IxdaLio.Serialization.DottedVersion.BuildVersion( 1, 0, 0, 1 ) )
			{
				this.timeStamp = new DateTime( archive.ReadInt64() );
			}
			else
			{
				this.timeStamp = DateTime.MinValue;
			}

			// Hooks go on only after libraryInfo and templates hold their loaded instances, so
			// filling the collection above raises no change events on this library.
			this.HookTemplatesEvents();
			this.HookLibraryInfoEvents();

		}

		[Description( "Disposes of the library database cleanly." )]
		public virtual void Dispose()
		{
			// Unhooking comes first so the info and collection no longer call back into this
			// library; afterwards Templates returns null and Title throws, because it dereferences
			// the nulled info.
			this.UnhookTemplatesEvents();
			this.UnhookLibraryInfoEvents();

			if( this.libraryInfo != null )
			{
				this.libraryInfo.Dispose();
				this.libraryInfo = null;
			}
			
			this.templates = null;
		}

		[Description( "Hook the library info property changed event." )]
		private void HookLibraryInfoEvents()
		{
			if( this.libraryInfo != null )
			{
				this.libraryInfo.PropertyChanging += new PropertyChangedEventHandler( this.libraryInfo_PropertyChanging );
				this.libraryInfo.PropertyChanged += new PropertyChangedEventHandler( this.libraryInfo_PropertyChanged );
			}
		}

		[Description( "Hook the template collection's events." )]
		private void HookTemplatesEvents()
		{
			// No null check here, unlike UnhookTemplatesEvents, so templates must already exist
			// when this is called.
			this.templates.CollectionChanging += new CollectionChangeEventHandler( templates_CollectionChanging );
			this.templates.CollectionChanged += new CollectionChangeEventHandler( templates_CollectionChanged );
		}

		[Description( "Handles the LibraryInfo's PropertyChanged event." )]
		protected virtual void libraryInfo_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			// Setting the property rather than the field raises TimeStamp events before the
			// forwarded name; for example a Title edit in the info reports Changing Title, then
			// Changing TimeStamp, Changed TimeStamp and Changed Title, unless the clock value
			// equals the stored one.
			this.TimeStamp = DateTime.Now;
			this.RaisePropertyChangedEvent( e.PropertyName );
		}

		[Description( "Handles the LibraryInfo's PropertyChanging event." )]
		protected virtual void libraryInfo_PropertyChanging( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			this.RaisePropertyChangingEvent( e.PropertyName );
		}

		/// <summary>
		/// Virtual point for subclasses; an override that does not call base stops the event from
		/// reaching subscribers.
		/// </summary>
		protected virtual void OnPropertyChanged( System.ComponentModel.PropertyChangedEventArgs e )
		{
			if( PropertyChangedDelegate != null )
			{
				PropertyChangedDelegate( this, e );
			}
		}

		protected virtual void OnPropertyChanging( System.ComponentModel.PropertyChangedEventArgs e )
		{
			if( PropertyChangingDelegate != null )
			{
				PropertyChangingDelegate( this, e );
			}
		}

		[Description( "Raise the PropertyChanged event." )]
		protected void RaisePropertyChangedEvent( string propertyName )
		{
			// create the PropertyChangedEventArgs
			PropertyChangedEventArgs e = new PropertyChangedEventArgs( propertyName );

			// call OnPropertyChanged, which will raise the event
			this.OnPropertyChanged( e );
		}

		[Description( "Raise the PropertyChanging event." )]
		protected void RaisePropertyChangingEvent( string propertyName )
		{ 
			// create the PropertyChangedEventArgs
			PropertyChangedEventArgs e = new PropertyChangedEventArgs( propertyName );

			// call OnPropertyChanging, which will raise the event
			this.OnPropertyChanging( e );
		}

		[Description( "Creates a serialization clone of the library." )]
		public Library SerializationClone()
		{
			// Unlike Clone, this copy keeps the source timestamp, so a copy made for serialization
			// records the same last-change time.
			Library newLibrary = new Library();

			newLibrary.objectId = this.objectId;
			newLibrary.objectName = this.objectName;
			
			newLibrary.libraryInfo = this.libraryInfo.Clone() as LibraryInfo;
			
			newLibrary.templates = new LibraryTemplateCollection();
			newLibrary.timeStamp = this.timeStamp;
			
			foreach( Guid templateId in this.templates )
			{
				newLibrary.templates.Add( templateId );
			}

			return newLibrary;
		}

		[Description( "Serializes the object using the given archive." )]
		public void Serialize( IxdaLio.Serialization.StructuredSerializationArchive archive )
		{
			// Field order here must match Deserialize exactly: id, name, info object, template
			// count, each Guid, then timestamp ticks.
			archive.WriteVersion( 1, 0, 0, 1 );

			archive.Write( this.objectId );
			archive.Write( this.objectName );

			archive.WriteObject( this.libraryInfo );

			archive.Write( this.templates.Count );

			foreach( Guid templateId in this.templates )
			{
				archive.Write( templateId );
			}

			archive.Write( this.timeStamp.Ticks );
		}

		[Description( "Handles the LibraryTemplatesCollection CollectionChanged event." )]
		protected virtual void templates_CollectionChanged( object sender, CollectionChangeEventArgs e )
		{
			// when a template is added or removed, update the time stamp and raise the appropriate events
			this.TimeStamp = DateTime.Now;
			this.RaisePropertyChangedEvent( "Templates" );
		}

		[Description( "Handles the LibraryTemplatesCollection CollectionChanging event." )]
		protected virtual void templates_CollectionChanging( object sender, CollectionChangeEventArgs e )
		{
			// raise the changing event when a template is about to be added or removed
			this.RaisePropertyChangingEvent( "Templates" );
		}

		[Description( "Unhook the library info property changed event." )]
		private void UnhookLibraryInfoEvents()
		{
			if( libraryInfo != null )
			{
				// Removing a newly built delegate works because delegate removal matches on target
				// and method, not on the delegate reference.
				libraryInfo.PropertyChanging -= new PropertyChangedEventHandler( this.libraryInfo_PropertyChanging );
				libraryInfo.PropertyChanged -= new PropertyChangedEventHandler( this.libraryInfo_PropertyChanged );
			}
		}

		[Description( "Hook the template collection's events." )]
		private void UnhookTemplatesEvents()
		{
			if( this.templates != null )
			{
				this.templates.CollectionChanging -= new CollectionChangeEventHandler( this.templates_CollectionChanging );
				this.templates.CollectionChanged -= new CollectionChangeEventHandler( this.templates_CollectionChanged );
			}
		}
		
		#region Properties.

		[Browsable( false )]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value;}
		}

		[Browsable( true )]
		[Description( "The library description. It provides authoring as well as discovery information." )]
		[Category( "Data" )]
		public LibraryInfo LibraryInfo
		{
			get { return this.libraryInfo; }
			set
			{
				// Assigning the same instance does nothing; null is rejected only after this
				// equality check, so assigning null while the field is already null is silent.
				if( value != this.LibraryInfo )
				{
					if( value == null )
					{
						throw new ArgumentNullException( "value" );
					}

					this.RaisePropertyChangingEvent( "LibraryInfo" );

					// Handlers move to the new info before the timestamp changes, and the field is
					// written directly so no TimeStamp events fire here.
					this.UnhookLibraryInfoEvents();
					this.libraryInfo = value;
					this.HookLibraryInfoEvents();

					this.timeStamp = DateTime.Now;
					this.RaisePropertyChangedEvent( "LibraryInfo" );
				}
			}
		}

		
		[Description( "The unique name of the library." )]
		[Category("Data")]
		[Browsable( true )]
		public string Name
		{
			get{ return this.objectName; }
			set
			{
				if( value != this.Name )
				{
					if( !ObjectNameGenerator.IsValidObjectName( value ) )
					{
						throw new ArgumentException( "Object name is invalid", "value" );
					}

					// pendingName is set before the Changing event so handlers can read the
					// proposed name from PendingName while Name still returns the old one.
					this.pendingName = value;
					this.RaisePropertyChangingEvent( "Name" );

					this.objectName = value;
					// The field is written directly, so a rename raises only Name events, not
					// TimeStamp ones.
					this.timeStamp = DateTime.Now;
					this.RaisePropertyChangedEvent( "Name" );
				}
			}
		}

		[Description( "The unique object ID for the object." )]
		[Browsable( false )]
		public Guid ObjectId
		{
			get{ return this.objectId; }
		}

		[Description( "The pending name of the library." )]
		[Browsable( false )]
		public string PendingName
		{
			get{ return this.pendingName; }
		}

		[Description( "The LibraryTemplateCollection of templates.")]
		[Browsable( false )]
		public LibraryTemplateCollection Templates
		{
			// Returns the live collection, not a copy, so callers edit the library's own template
			// list.
			get{ return this.templates; }
		}
		
		[Description( "The timestamp for the last change to the library." )]
		[Browsable( false )]
		public DateTime TimeStamp
		{
			get{ return this.timeStamp; }
			set
			{
				// Equal values raise nothing, so repeated writes of the same time are silent.
				if( value != this.TimeStamp )
				{
					this.RaisePropertyChangingEvent( "TimeStamp" );
					this.timeStamp = value;
					this.RaisePropertyChangedEvent( "TimeStamp" );
				}
			}
		}

		[Browsable( true )]
		[Description( "The library title. It is used to reference the library by name in such operation as 'Export Library'. It is also used extensively by Library Viewer." )]
		[RefreshProperties( RefreshProperties.Repaint )]
		[Category( "Data" )]
		public string Title
		{
			// Title lives on LibraryInfo; its change notifications arrive through the info hooks
			// rather than from this setter.
			get{ return this.LibraryInfo.Title; }
			set{ this.LibraryInfo.Title = value; }
		}

		#endregion
	}
}

using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents style value for <see cref="StyleLineCap"/> style property.
	/// </summary>
	public sealed class StyleLineCap: BaseStyleProperty, IBasicTypeStyleProperty
	{
		private StyleLineCap external = null;
		private LineCap local;
		private Hashtable dependants = null;
		private bool isLocal = false;
	
		//***********************************************
		public StyleLineCap( string name ): base( name )
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}//StyleLineCap

		public StyleLineCap() : this( "" )
		{
		}//StyleLineCap

		//***********************************************
		public StyleLineCap( string name, BaseStyleProperty parent ): base( name, parent )
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}//StyleLineCap

		//***********************************************
		public StyleLineCap( string name, LineCap local ): base( name )
		{
			this.local = local;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineCap

		//***********************************************
		public StyleLineCap( string name, StyleLineCap external ): base( name )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			local = DefaultValue;
			this.external = external;
			this.isLocal = false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}//StyleLineCap
	
		//***********************************************
		public StyleLineCap( string name, BaseStyleProperty parent, LineCap local ): base ( name, parent )
		{
			this.local = local;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineCap

		//***********************************************
		public StyleLineCap( string name, BaseStyleProperty parent, StyleLineCap external ): base( name, parent )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			local = DefaultValue;
			this.external = external;
			this.isLocal = false;

			HookExternalSourceEvents();
			InitializationCompleted = true;
		}//StyleLineCap

		//***********************************************
		public StyleLineCap( string name, LineCap local, StyleLineCap external ): base( name )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			this.local = local;
			this.external = external;
			// Both a source and a local value are kept; the local value is shown until
			// ClearLocalValue switches to the source.
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineCap

		//***********************************************
		public StyleLineCap( string name, BaseStyleProperty parent, LineCap local, StyleLineCap external ): base( name, parent )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			this.local = local;
			this.external = external;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineCap
	
		//***********************************************
		/// <summary>
		/// Current active value of <see cref="LineCap"/> type. External source overlapps local value, so if <see cref="External"/> property is not null this two will be returned.
		/// <seealso cref="Local"/>.
		/// </summary>
		[Browsable( false )]
		public LineCap Current
		{
			get
			{
				// A local value always wins, even when an external source is set; otherwise the
				// chain of sources is followed until a local or sourceless property is reached.
				if( isLocal )
					return local;
                if( external == null )
					return local;
				else
					return external.Current;
			}
		}//Current

		//***********************************************
		/// <summary>
		/// External source for <see cref="StyleLineCap"/> style property. If this property is not null <see cref="Current"/> property value will not be equal to <see cref="Local"/> property value.
		/// <seealso cref="Current"/>, <seealso cref="Local"/>
		/// </summary>
		[Browsable( false )]
		public LineCap External
		{
			get
			{
				// Reading the source value with no source assigned throws rather than returning
				// the default.
				if( external == null )
					throw new NullReferenceException( "External sender for style property is not assigned!" );
				return external.Current;
			}
		}//External
	
		//***********************************************
		/// <summary>
		/// Local value for <see cref="StyleLineCap"/>. This property is used mostly in static style properties definition but it can be accessible to consumers. 
		/// This property is set automatically whe you are manually changing property value in Style editor.
		/// </summary>
		[Browsable( false )]
		public LineCap Local
		{
			get{ return local; }
			set
			{
				// Setting the same value still counts as a change when the property was
				// inheriting, because it switches to local and stops following its source.
				if( !isLocal || local != value )
				{
					RaiseValueChangingEvent( this );
					// A local property is removed from its source's dependants so source changes
					// are no longer forwarded; the source reference itself is kept for a later
					// ClearLocalValue.
					if( !isLocal )
						UnhookExternalSourceEvents();
					local = value;
					isLocal = true;
					RaiseValueChangedEvent( this );
				}
			}
		}//Local

		//***********************************************
		/// <summary>
		/// Indicates if local value is currently active.
		/// </summary>
		[Browsable( false )]
		public bool IsLocal
		{
			get{ return isLocal; }
		}//IsLocal

		//***********************************************
		/// <summary>
		/// Default value for <see cref="StyleLineCap"/> is: "<seealso cref="LineCap.Flat"/>"
		/// </summary>
		[Hookable( false ), Recordable( false )]
		public static LineCap DefaultValue{ get{ return LineCap.Flat; } }

		//***********************************************
		#region IBasicTypeStyleProperty Members

		object IBasicTypeStyleProperty.Current
		{
			get { return this.Current; }
		}//Current

		[Hookable( false ), Recordable( false )]
		object IBasicTypeStyleProperty.DefaultLocalValue
		{
			get { return DefaultValue; }
		}//DefaultLocalValue

		object IBasicTypeStyleProperty.External
		{
			get { return this.External; }
		}//External

		object IBasicTypeStyleProperty.Local
		{
			get { return this.Local; }
			set { this.Local = (LineCap)value; }
		}//Local

		/// <summary>
		/// Clones current value of <see cref="StyleLineCap"/> and returns returns a deep copy of <see cref="LineCap"/>. 
		/// A deep copy is a copy that is entirely independent of the original, 
		/// since no reference is shared (this means that referenced values remain connected with the original!).
		/// Besides local and external values this property covers all levels in style hierarchy.
		/// <seealso cref="Current"/>
		/// </summary>
		public LineCap CloneCurrentValue()
		{
			return this.Current;
		}//CloneCurrentValue

		object IBasicTypeStyleProperty.CloneCurrentValue()
		{
			return this.CloneCurrentValue();
		}//CloneCurrentValue

		#endregion

		//***********************************************
		/// <summary>
		/// Clears local style definition. After calling this method <see cref="Current"/> property value will be "external" style definition if defined. 
		/// In this case <see cref="External"/> property could be null if there is also no lower levels in style hierarchy. You can always decide 
		/// if you want to keep local value defined by ore to be replaced by external source. 
		/// <seealso cref="Current"/>
		/// </summary>
		public override void ClearLocalValue()
		{
			// Nothing is done when the property already inherits and holds the default, so
			// repeated calls raise no events.
			if( this.isLocal || this.local != DefaultValue )
			{
				// Events fire only if the visible value moves: with a source, from local to the
				// source's current value; without one, from local to the default. For example,
				// local Flat with no source gives no events.
				bool valueChange = (this.external != null && this.external.Current != this.local) || 
									(this.external == null && this.local != DefaultValue);

				if( valueChange )
					RaiseValueChangingEvent( this );

				// Hooking is done only when leaving the local state, since an inheriting property
				// is already registered with its source.
				if( this.isLocal )
					HookExternalSourceEvents();

				// The local field is reset to the default so that Current falls back to the
				// default when there is no external source.
				this.local = StyleLineCap.DefaultValue;
				this.isLocal = false;

				if( valueChange )
					RaiseValueChangedEvent( this );
			}
		}//ClearLocalValue

		//*********************************************
		/// <summary>
		/// Localizes value of this <see cref="StyleLineCap"/> class. 
		/// </summary>
		/// <param name="replaceCurrentLocalValue">Specifies weather or not to keep local value in case when external source is already set up.</param>
		public override void Localize( bool replaceCurrentLocalValue )
		{
			if( replaceCurrentLocalValue || !this.IsLocal )
			{
				// Without a source the local value becomes the default; with one, the source's
				// current value is frozen as local.
				LineCap newLocal = DefaultValue;
				if( this.external != null )
					newLocal = this.external.CloneCurrentValue();

				this.Local = newLocal;
			}
		}//Localize

		//***********************************************
		public override void SetExternalSource( IStyleProperty external, bool keepLocalValue )
		{
			// A source of another type becomes null through the "as" cast, which detaches the
			// current source instead of throwing.
			this.SetExternalSource( external as StyleLineCap, keepLocalValue );
		}//SetExternalSource

		//***********************************************
		public void SetExternalSource( StyleLineCap external, bool keepLocalValue )
		{
			// A change is expected when a local value is being dropped, or when an inheriting
			// property gets a different source; only then are change events held back and released
			// once at the end.
			bool areValuesDiferent = 
				( this.IsLocal && !keepLocalValue ) || ( this.external != external && !this.IsLocal );
			
			if( areValuesDiferent )
                DelayValueChangedEvent( true, true );

			try
			{
				if( this.external != external )
				{
					if( !this.IsLocal )
						this.UnhookExternalSourceEvents();

					this.external = external;
					if( !this.IsLocal )
						this.HookExternalSourceEvents();
				}

				if( !keepLocalValue )
					this.ClearLocalValue();
			}
			finally
			{
				// The release runs in finally so the delay is always ended even if hooking or
				// clearing throws.
				if( areValuesDiferent )
					this.DelayValueChangedEvent( false, true );
			}
		}//SetExternalSource

		//***********************************************
		/// <summary>
		/// Merges <see cref="StyleLineCap"/> from two <see cref="IStyleProperty"/> instances. 
		/// </summary>
		public override IStyleProperty Merge( IStyleProperty mergeWith, BaseStyleProperty parent )
		{
			// Unlike SetExternalSource, this is a hard cast, so a property of another type throws
			// InvalidCastException.
			return this.Merge( (StyleLineCap)mergeWith, parent );
		}//Merge

		//***********************************************
		/// <summary>
		/// Merges <see cref="StyleLineCap"/> value and returns new <see cref="StyleLineCap"/> object. This method will validate external references and 
		/// local values to include only those "valid" in merged <see cref="StyleLineCap"/> value. This method is using internaly by <see cref="Style"/> to create 
		/// <see cref="Style.Merge(Style)"/> that merges two <see cref="Style"/> objects.
		/// </summary>
		/// <param name="parent">Specifies a parent for new merged <see cref="StyleLineCap"/> object. This parent will be set to all <see cref="StyleLineCap"/> objects.</param>
		/// <param name="mergeWith"><see cref="StyleLineCap"/> object that will be merged with current <see cref="StyleLineCap"/></param>
		/// <returns>Merged <see cref="StyleLineCap"/></returns>
		public StyleLineCap Merge( StyleLineCap mergeWith, BaseStyleProperty parent )
		{
			// This instance wins on name and source; the other one's is used only when this one's
			// name is empty or its source is null.
			string name = (Name == mergeWith.Name) ? Name : ((Name.Length == 0)?mergeWith.Name:Name);
			StyleLineCap newExternal = (external==mergeWith.external)?external:(external==null)?mergeWith.external:external;

			if( IsLocal || mergeWith.IsLocal )
			{
				// A local value on this instance takes priority over one on mergeWith; the result
				// is local if either side is.
				LineCap newLocal = IsLocal?CloneCurrentValue():mergeWith.CloneCurrentValue();
				if( (parent != null) && (newExternal != null) )
					return new StyleLineCap( name, parent, newLocal, newExternal );
				else if( (parent != null) && (newExternal == null) )
					return new StyleLineCap( name, parent, newLocal );
				else if( newExternal != null )
					return new StyleLineCap( name, newLocal, newExternal );
				else 
					return new StyleLineCap( name, newLocal );
			}
			else
			{
				if( (parent != null) && (newExternal != null) )
					return new StyleLineCap( name, parent, newExternal );
				else if( (parent != null) && (newExternal == null) )
					return new StyleLineCap( name, parent );
				else if( newExternal != null )
					return new StyleLineCap( name, newExternal );
				else 
					return new StyleLineCap( name );
			}
		}//Merge

		//***********************************************
		/// <summary>
		/// Implicit convertor of <see cref="StyleLineCap"/> type to <see cref="LineCap"/> type. It just returns Current LineCap value.
		/// </summary>
		/// <example>This sample shows how to assign a <see cref="StyleLineCap"/> value to a <see cref="LineCap"/> value.
		/// <code>
		/// myStyleLineCap = new StyleLineCap( "", new StyleLineCap() );
		/// 
		/// // Assign myStyleLineCap to local variable.
		/// LineCap localColor = myStyleLineCap;
		/// </code>
		/// </example>
		/// <param name="obj"><see cref="StyleLineCap"/> object to be converted to <see cref="LineCap"/>.</param>
		/// <seealso cref="StyleLineCap.Current"/>
		/// <returns>Value of <see cref="StyleLineCap.Current"/> property.</returns>
		public static implicit operator LineCap( StyleLineCap obj )
		{
			// A null property throws rather than converting to the default.
			if( obj == null )
				throw new ArgumentNullException( "obj" );
			return obj.Current;
		}//StyleLineCap

		//***********************************************
		private void OnExternalSourceValueChanging( object sender, StylePropertyValueChangedEventArgs e )
		{
			// Events are forwarded only while inheriting from that exact source; the original
			// source object travels on so listeners see where the change began.
			if( sender == this.external  && !this.IsLocal )
				this.RaiseValueChangingEvent( e.Source );
		}//OnExternalSourceValueChanging

		//***********************************************
		private void OnExternalSourceValueChanged( object sender, StylePropertyValueChangedEventArgs e )
		{
			if( sender == this.external && !this.IsLocal )
				this.RaiseValueChangedEvent( e.Source );
		}//OnExternalSourceValueChanged

		//***********************************************
		private void UnhookExternalSourceEvents()
		{
			if( (this.external != null) && (this.external.dependants != null) && (this.Root  is Style) )
				this.external.dependants.Remove( this );
		}//UnhookExternalSourceEvents

		//***********************************************
		private void HookExternalSourceEvents()
		{
			// Registration happens only when this property sits under a Style root; the Hashtable
			// is used as a set, so hooking twice keeps a single entry.
			if( (this.external != null) && (this.Root is Style) )
				this.external.Dependants[ this ] = true;
		}//HookExternalSourceEvents

		//***********************************************
		private Hashtable Dependants
		{
			get
			{
				// The table is created on first use, but not after disposal, so this can return
				// null on a disposed source.
				if( this.dependants == null && !this.Disposed )
					this.dependants = new Hashtable();
				return this.dependants;
			}
		}//Dependants

		//***********************************************
		protected override void OnValueChanging( StylePropertyValueChangedEventArgs e )
		{
			// Dependants hear "changing" before this property's own listeners, and "changed" after
			// them; nothing is forwarded while deserializing.
			if( !this.Deserializing && this.dependants != null  )
				foreach( StyleLineCap styleLineCap in dependants.Keys )
					styleLineCap.OnExternalSourceValueChanging( this, e );

			base.OnValueChanging( e );
		}//OnValueChanging

		//***********************************************
		protected override void OnValueChanged( StylePropertyValueChangedEventArgs e )
		{
			base.OnValueChanged( e );

			if( !this.Deserializing && this.dependants != null )
				foreach( StyleLineCap styleLineCap in dependants.Keys )
					styleLineCap.OnExternalSourceValueChanged( this, e );
		}//OnValueChanged

		//***********************************************
		public override void Dispose()
		{
			try
			{
				if( !this.Disposed )
				{
					// Only an inheriting property is registered with its source, so only then is
					// it removed; the base Dispose runs in finally so it always happens.
					if( !IsLocal )
						this.UnhookExternalSourceEvents();

					this.external = null;
					this.dependants = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}//Dispose

		//***********************************************
		public override object Clone()
		{
			StyleLineCap newLineCap = null; 
			// The clone starts inheriting with the default and takes this property's source, local
			// value and flag through CopyValue.
			if( Parent == null )
				newLineCap = new StyleLineCap( Name );
			else
				newLineCap = new StyleLineCap( Name, Parent );
			CopyValue( newLineCap );
			return newLineCap;
		}
		
		//***********************************************
		public void CopyValue( StyleLineCap copyTo )
		{
			// Compare effective values, not fields: a target that inherits through its external
			// source and a local source can show the same value, and then no change events are
			// raised.
			bool raiseValueChangedEvent = Current != copyTo.Current;
			if( raiseValueChangedEvent )
				copyTo.RaiseValueChangingEvent( copyTo );
			
			// The target is unhooked from its old source before the reference is swapped, because
			// unhooking goes through the current external reference; only an inheriting target is
			// registered.
			if( copyTo.external != external )
			{
				if( !copyTo.IsLocal )
					copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if( !copyTo.IsLocal )
					copyTo.HookExternalSourceEvents();
			}

			// The local field is copied even when the source is not local, so both the value and
			// the flag match the source afterwards.
			copyTo.local = local;
			// Registration with the external source's dependant table must follow the local flag:
			// a local property is removed from it and an inheriting one is added, or it would miss
			// or wrongly forward external changes.
			if( copyTo.isLocal != isLocal )
			{
				copyTo.isLocal = isLocal;
				if( copyTo.IsLocal )
					copyTo.UnhookExternalSourceEvents();
				else
					copyTo.HookExternalSourceEvents();
			}

			if( raiseValueChangedEvent )
				copyTo.RaiseValueChangedEvent( copyTo );
		}//CopyValue
	}//StyleLineCap

	/// <summary>
	/// Represents style value for <see cref="StyleLineCompoundStyle"/> style property.
	/// </summary>
	public sealed class StyleLineCompoundStyle: BaseStyleProperty, IBasicTypeStyleProperty
	{
		private StyleLineCompoundStyle external = null;
		private LineCompoundStyle local;
		private Hashtable dependants = null;
		private bool isLocal = false;

		//***********************************************
		public StyleLineCompoundStyle()
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		//***********************************************
		public StyleLineCompoundStyle( string name ): base( name )
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}//StyleLineCompoundStyle

		//***********************************************
		public StyleLineCompoundStyle( string name, BaseStyleProperty parent ): base( name, parent )
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}//StyleLineCompoundStyle

		//***********************************************
		public StyleLineCompoundStyle( string name, LineCompoundStyle local ): base( name )
		{
			this.local = local;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineCompoundStyle

		//***********************************************
		public StyleLineCompoundStyle( string name, StyleLineCompoundStyle external ): base( name )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			local = DefaultValue;
			this.external = external;
			this.isLocal = false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}//StyleLineCompoundStyle
	
		//***********************************************
		public StyleLineCompoundStyle( string name, BaseStyleProperty parent, LineCompoundStyle local ): base ( name, parent )
		{
			this.local = local;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineCompoundStyle

		//***********************************************
		public StyleLineCompoundStyle( string name, BaseStyleProperty parent, StyleLineCompoundStyle external ): base( name, parent )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			local = DefaultValue;
			this.external = external;
			this.isLocal = false;

			HookExternalSourceEvents();
			InitializationCompleted = true;
		}//StyleLineCompoundStyle

		//***********************************************
		public StyleLineCompoundStyle( string name, LineCompoundStyle local, StyleLineCompoundStyle external ): base( name )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			this.local = local;
			this.external = external;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineCompoundStyle

		//***********************************************
		public StyleLineCompoundStyle( string name, BaseStyleProperty parent, LineCompoundStyle local, StyleLineCompoundStyle external ): base( name, parent )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			this.local = local;
			this.external = external;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineCompoundStyle
	
		//***********************************************
		/// <summary>
		/// Current active value of <see cref="LineCompoundStyle"/> type. External source overlapps local value, so if <see cref="External"/> property is not null this two will be returned.
		/// <seealso cref="Local"/>.
		/// </summary>
		[Browsable( false )]
		public LineCompoundStyle Current
		{
			get
			{
				// A local value always wins, even when an external source is set; otherwise the
				// chain of sources is followed until a local or sourceless property is reached.
				if( isLocal )
					return local;
                if( external == null )
					return local;
				else
					return external.Current;
			}
		}//Current

		//***********************************************
		/// <summary>
		/// External source for <see cref="StyleLineCompoundStyle"/> style property. If this property is not null <see cref="Current"/> property value will not be equal to <see cref="Local"/> property value.
		/// <seealso cref="Current"/>, <seealso cref="Local"/>
		/// </summary>
		[Browsable( false )]
		public LineCompoundStyle External
		{
			get
			{
				if( external == null )
					throw new NullReferenceException( "External sender for style property is not assigned!" );
				return external.Current;
			}
		}//External
	
		//***********************************************
		/// <summary>
		/// Local value for <see cref="StyleLineCompoundStyle"/>. This property is used mostly in static style properties definition but it can be accessible to consumers. 
		/// This property is set automatically whe you are manually changing property value in Style editor.
		/// </summary>
		[Browsable( false )]
		public LineCompoundStyle Local
		{
			get{ return local; }
			set
			{
				// Setting the same value still counts as a change when the property was
				// inheriting, because it switches to local and stops following its source.
				if( !isLocal || local != value )
				{
					RaiseValueChangingEvent( this );
					// A local property is removed from its source's dependants so source changes
					// are no longer forwarded; the source reference itself is kept for a later
					// ClearLocalValue.
					if( !isLocal )
						UnhookExternalSourceEvents();
					local = value;
					isLocal = true;
					RaiseValueChangedEvent( this );
				}
			}
		}//Local

		//***********************************************
		/// <summary>
		/// Indicates if local value is currently active.
		/// </summary>
		[Browsable( false )]
		public bool IsLocal
		{
			get{ return isLocal; }
		}//IsLocal

		//***********************************************
		/// <summary>
		/// Default value for <see cref="StyleLineCompoundStyle"/> is: "<seealso cref="LineCompoundStyle.OneLine"/>"
		/// </summary>
		public static LineCompoundStyle DefaultValue{ get{ return LineCompoundStyle.OneLine; } }

		//***********************************************
		#region IBasicTypeStyleProperty Members

		object IBasicTypeStyleProperty.Current
		{
			get { return this.Current; }
		}//Current

		[Hookable( false ), Recordable( false )]
		object IBasicTypeStyleProperty.DefaultLocalValue
		{
			get { return DefaultValue; }
		}//DefaultLocalValue

		object IBasicTypeStyleProperty.External
		{
			get { return this.External; }
		}//External

		object IBasicTypeStyleProperty.Local
		{
			get { return this.Local; }
			set { this.Local = (LineCompoundStyle)value; }
		}//Local

		/// <summary>
		/// Clones current value of <see cref="StyleLineCompoundStyle"/> and returns returns a deep copy of <see cref="LineCompoundStyle"/>. 
		/// A deep copy is a copy that is entirely independent of the original, 
		/// since no reference is shared (this means that referenced values remain connected with the original!).
		/// Besides local and external values this property covers all levels in style hierarchy.
		/// <seealso cref="Current"/>
		/// </summary>
		public LineCompoundStyle CloneCurrentValue()
		{
			return this.Current;
		}//CloneCurrentValue

		object IBasicTypeStyleProperty.CloneCurrentValue()
		{
			return this.CloneCurrentValue();
		}//CloneCurrentValue

		#endregion

		//***********************************************
		/// <summary>
		/// Clears local style definition. After calling this method <see cref="Current"/> property value will be "external" style definition if defined. 
		/// In this case <see cref="External"/> property could be null if there is also no lower levels in style hierarchy. You can always decide 
		/// if you want to keep local value defined by ore to be replaced by external source. 
		/// <seealso cref="Current"/>
		/// </summary>
		public override void ClearLocalValue()
		{
			// Nothing is done when the property already inherits and holds the default, so
			// repeated calls raise no events.
			if( this.isLocal || this.local != DefaultValue )
			{
				// Events fire only if the visible value moves: with a source, from local to the
				// source's current value; without one, from local to the default. For example,
				// local OneLine with no source gives no events.
				bool valueChange = (this.external != null && this.external.Current != this.local) || 
					(this.external == null && this.local != DefaultValue);

				if( valueChange )
					RaiseValueChangingEvent( this );

				// Hooking is done only when leaving the local state, since an inheriting property
				// is already registered with its source.
				if( this.isLocal )
					HookExternalSourceEvents();

				this.local = StyleLineCompoundStyle.DefaultValue;
				this.isLocal = false;

				if( valueChange )
					RaiseValueChangedEvent( this );
			}
		}//ClearLocalValue

		//*********************************************
		/// <summary>
		/// Localizes value of this <see cref="StyleLineCompoundStyle"/> class. 
		/// </summary>
		/// <param name="replaceCurrentLocalValue">Specifies weather or not to keep local value in case when external source is already set up.</param>
		public override void Localize( bool replaceCurrentLocalValue )
		{
			if( replaceCurrentLocalValue || !this.IsLocal )
			{
				// Without a source the local value becomes the default; with one, the source's
				// current value is frozen as local.
				LineCompoundStyle newLocal = DefaultValue;
				if( this.external != null )
					newLocal = this.external.CloneCurrentValue();

				this.Local = newLocal;
			}
		}//Localize

		//***********************************************
		public override void SetExternalSource( IStyleProperty external, bool keepLocalValue )
		{
			// A source of another type becomes null through the "as" cast, which detaches the
			// current source instead of throwing.
			this.SetExternalSource( external as StyleLineCompoundStyle, keepLocalValue );
		}//SetExternalSource

		//***********************************************
		public void SetExternalSource( StyleLineCompoundStyle external, bool keepLocalValue )
		{
			// A change is expected when a local value is being dropped, or when an inheriting
			// property gets a different source; only then are change events held back and released
			// once at the end.
			bool areValuesDiferent = 
				( this.IsLocal && !keepLocalValue ) || ( this.external != external && !this.IsLocal );

			if( areValuesDiferent )
				this.DelayValueChangedEvent( true, true );

			try
			{
				if( this.external != external )
				{
					if( !this.IsLocal )
						this.UnhookExternalSourceEvents();

					this.external = external;
					if( !this.IsLocal )
						this.HookExternalSourceEvents();
				}

				if( !keepLocalValue )
					this.ClearLocalValue();
			}
			finally
			{
				// The release runs in finally so the delay is always ended even if hooking or
				// clearing throws.
				if( areValuesDiferent )
					this.DelayValueChangedEvent( false, true );
			}
		}//SetExternalSource

		//***********************************************
		/// <summary>
		/// Merges <see cref="StyleLineCompoundStyle"/> from two <see cref="IStyleProperty"/> instances. 
		/// </summary>
		public override IStyleProperty Merge( IStyleProperty mergeWith, BaseStyleProperty parent )
		{
			// Unlike SetExternalSource, this is a hard cast, so a property of another type throws
			// InvalidCastException.
			return this.Merge( (StyleLineCompoundStyle)mergeWith, parent );
		}//Merge

		//***********************************************
		/// <summary>
		/// Merges <see cref="StyleLineCompoundStyle"/> value and returns new <see cref="StyleLineCompoundStyle"/> object. This method will validate external references and 
		/// local values to include only those "valid" in merged <see cref="StyleLineCompoundStyle"/> value. This method is using internaly by <see cref="Style"/> to create 
		/// <see cref="Style.Merge(Style)"/> that merges two <see cref="Style"/> objects.
		/// </summary>
		/// <param name="parent">Specifies a parent for new merged <see cref="StyleLineCompoundStyle"/> object. This parent will be set to all <see cref="StyleLineCompoundStyle"/> objects.</param>
		/// <param name="mergeWith"><see cref="StyleLineCompoundStyle"/> object that will be merged with current <see cref="StyleLineCompoundStyle"/></param>
		/// <returns>Merged <see cref="StyleLineCompoundStyle"/></returns>
		public StyleLineCompoundStyle Merge( StyleLineCompoundStyle mergeWith, BaseStyleProperty parent )
		{
			// This instance wins on name and source; the other one's is used only when this one's
			// name is empty or its source is null.
			string name = (Name == mergeWith.Name) ? Name : ((Name.Length == 0)?mergeWith.Name:Name);
			StyleLineCompoundStyle newExternal = (external==mergeWith.external)?external:(external==null)?mergeWith.external:external;

			if( IsLocal || mergeWith.IsLocal )
			{
				// A local value on this instance takes priority over one on mergeWith; the result
				// is local if either side is.
				LineCompoundStyle newLocal = IsLocal?CloneCurrentValue():mergeWith.CloneCurrentValue();
				if( (parent != null) && (newExternal != null) )
					return new StyleLineCompoundStyle( name, parent, newLocal, newExternal );
				else if( (parent != null) && (newExternal == null) )
					return new StyleLineCompoundStyle( name, parent, newLocal );
				else if( newExternal != null )
					return new StyleLineCompoundStyle( name, newLocal, newExternal );
				else 
					return new StyleLineCompoundStyle( name, newLocal );
			}
			else
			{
				if( (parent != null) && (newExternal != null) )
					return new StyleLineCompoundStyle( name, parent, newExternal );
				else if( (parent != null) && (newExternal == null) )
					return new StyleLineCompoundStyle( name, parent );
				else if( newExternal != null )
					return new StyleLineCompoundStyle( name, newExternal );
				else 
					return new StyleLineCompoundStyle( name );
			}
		}//Merge

		//***********************************************
		/// <summary>
		/// Implicit convertor of <see cref="StyleLineCompoundStyle"/> type to <see cref="LineCompoundStyle"/> type. It just returns Current LineCompoundStyle value.
		/// </summary>
		/// <example>This sample shows how to assign a <see cref="StyleLineCompoundStyle"/> value to a <see cref="LineCompoundStyle"/> value.
		/// <code>
		/// myStyleLineCompoundStyle = new StyleLineCompoundStyle( "", new StyleLineCompoundStyle() );
		/// 
		/// // Assign myStyleLineCompoundStyle to local variable.
		/// LineCompoundStyle localColor = myStyleLineCompoundStyle;
		/// </code>
		/// </example>
		/// <param name="obj"><see cref="StyleLineCompoundStyle"/> object to be converted to <see cref="LineCompoundStyle"/>.</param>
		/// <seealso cref="StyleLineCompoundStyle.Current"/>
		/// <returns>Value of <see cref="StyleLineCompoundStyle.Current"/> property.</returns>
		public static implicit operator LineCompoundStyle( StyleLineCompoundStyle obj )
		{
			if( obj == null )
				throw new ArgumentNullException( "obj" );
			return obj.Current;
		}//StyleLineCompoundStyle

		//***********************************************
		private void OnExternalSourceValueChanging( object sender, StylePropertyValueChangedEventArgs e )
		{
			// Events are forwarded only while inheriting from that exact source; the original
			// source object travels on so listeners see where the change began.
			if( sender == this.external  && !this.IsLocal )
				this.RaiseValueChangingEvent( e.Source );
		}//OnExternalSourceValueChanging

		//***********************************************
		private void OnExternalSourceValueChanged( object sender, StylePropertyValueChangedEventArgs e )
		{
			if( sender == this.external && !this.IsLocal )
				this.RaiseValueChangedEvent( e.Source );
		}//OnExternalSourceValueChanged

		//***********************************************
		private void UnhookExternalSourceEvents()
		{
			if( (this.external != null) && (this.external.dependants != null) && (this.Root  is Style) )
				this.external.dependants.Remove( this );
		}//UnhookExternalSourceEvents

		//***********************************************
		private void HookExternalSourceEvents()
		{
			// Registration happens only when this property sits under a Style root; the Hashtable
			// is used as a set, so hooking twice keeps a single entry.
			if( (this.external != null) && (this.Root is Style) )
				this.external.Dependants[ this ] = true;
		}//HookExternalSourceEvents

		//***********************************************
		private Hashtable Dependants
		{
			get
			{
				// The table is created on first use, but not after disposal, so this can return
				// null on a disposed source.
				if( this.dependants == null && !this.Disposed )
					this.dependants = new Hashtable();
				return this.dependants;
			}
		}//Dependants

		//***********************************************
		protected override void OnValueChanging( StylePropertyValueChangedEventArgs e )
		{
			// Dependants hear "changing" before this property's own listeners, and "changed" after
			// them; nothing is forwarded while deserializing.
			if( !this.Deserializing && this.dependants != null  )
				foreach( StyleLineCompoundStyle styleLineCompoundStyle in dependants.Keys )
					styleLineCompoundStyle.OnExternalSourceValueChanging( this, e );

			base.OnValueChanging( e );
		}//OnValueChanging

		//***********************************************
		protected override void OnValueChanged( StylePropertyValueChangedEventArgs e )
		{
			base.OnValueChanged( e );

			if( !this.Deserializing && this.dependants != null )
				foreach( StyleLineCompoundStyle styleLineCompoundStyle in dependants.Keys )
					styleLineCompoundStyle.OnExternalSourceValueChanged( this, e );
		}//OnValueChanged

		//***********************************************
		public override void Dispose()
		{
			try
			{
				if( !this.Disposed )
				{
					// Only an inheriting property is registered with its source, so only then is
					// it removed; the base Dispose runs in finally so it always happens.
					if( !IsLocal )
						this.UnhookExternalSourceEvents();

					this.external = null;
					this.dependants = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}//Dispose

		//***********************************************
		public override object Clone()
		{
			StyleLineCompoundStyle newLineCap = null; 
			// The clone starts inheriting with the default and takes this property's source, local
			// value and flag through CopyValue.
			if( Parent == null )
				newLineCap = new StyleLineCompoundStyle( Name );
			else
				newLineCap = new StyleLineCompoundStyle( Name, Parent );
			CopyValue( newLineCap );
			return newLineCap;
		}
		
		//***********************************************
		public void CopyValue( StyleLineCompoundStyle copyTo )
		{
			// Compare effective values, not fields: a target that inherits through its external
			// source and a local source can show the same value, and then no change events are
			// raised.
			bool raiseValueChangedEvent = Current != copyTo.Current;
			if( raiseValueChangedEvent )
				copyTo.RaiseValueChangingEvent( copyTo );
			
			// The target is unhooked from its old source before the reference is swapped, because
			// unhooking goes through the current external reference; only an inheriting target is
			// registered.
			if( copyTo.external != external )
			{
				if( !copyTo.IsLocal )
					copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if( !copyTo.IsLocal )
					copyTo.HookExternalSourceEvents();
			}

			copyTo.local = local;
			// Registration with the external source's dependant table must follow the local flag:
			// a local property is removed from it and an inheriting one is added, or it would miss
			// or wrongly forward external changes.
			if( copyTo.isLocal != isLocal )
			{
				copyTo.isLocal = isLocal;
				if( copyTo.IsLocal )
					copyTo.UnhookExternalSourceEvents();
				else
					copyTo.HookExternalSourceEvents();
			}

			if( raiseValueChangedEvent )
				copyTo.RaiseValueChangedEvent( copyTo );
		}//CopyValue
	}//StyleLineCompoundStyle

	/// <summary>
	/// Represents style value for <see cref="StyleLineDashStyle"/> style property.
	/// </summary>
	public sealed class StyleLineDashStyle: BaseStyleProperty, IBasicTypeStyleProperty
	{
		private StyleLineDashStyle external = null;
		private LineDashStyle local;
		private Hashtable dependants = null;
		private bool isLocal = false;
	
		//***********************************************
		public StyleLineDashStyle( string name ): base( name )
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}//StyleLineDashStyle

		public StyleLineDashStyle()
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}//StyleLineDashStyle

		//***********************************************
		public StyleLineDashStyle( string name, BaseStyleProperty parent ): base( name, parent )
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}//StyleLineDashStyle

		//***********************************************
		public StyleLineDashStyle( string name, LineDashStyle local ): base( name )
		{
			this.local = local;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineDashStyle

		//***********************************************
		public StyleLineDashStyle( string name, StyleLineDashStyle external ): base( name )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			local = DefaultValue;
			this.external = external;
			this.isLocal = false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}//StyleLineDashStyle
	
		//***********************************************
		public StyleLineDashStyle( string name, BaseStyleProperty parent, LineDashStyle local ): base ( name, parent )
		{
			this.local = local;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineDashStyle

		//***********************************************
		public StyleLineDashStyle( string name, BaseStyleProperty parent, StyleLineDashStyle external ): base( name, parent )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			local = DefaultValue;
			this.external = external;
			this.isLocal = false;

			HookExternalSourceEvents();
			InitializationCompleted = true;
		}//StyleLineDashStyle

		//***********************************************
		public StyleLineDashStyle( string name, LineDashStyle local, StyleLineDashStyle external ): base( name )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			this.local = local;
			this.external = external;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineDashStyle

		//***********************************************
		public StyleLineDashStyle( string name, BaseStyleProperty parent, LineDashStyle local, StyleLineDashStyle external ): base( name, parent )
		{
			if( external == null )
				throw new ArgumentNullException( "external" );
			this.local = local;
			this.external = external;
			this.isLocal = true;
			InitializationCompleted = true;
		}//StyleLineDashStyle
	
		//***********************************************
		/// <summary>
		/// Current active value of <see cref="LineDashStyle"/> type. External source overlapps local value, so if <see cref="External"/> property is not null this two will be returned.
		/// <seealso cref="Local"/>.
		/// </summary>
		[Browsable( false )]
		public LineDashStyle Current
		{
			get
			{
				// A local value always wins, even when an external source is set; otherwise the
				// chain of sources is followed until a local or sourceless property is reached.
				if( isLocal )
					return local;
                if( external == null )
					return local;
				else
					return external.Current;
			}
		}//Current

		//***********************************************
		/// <summary>
		/// External source for <see cref="StyleLineDashStyle"/> style property. If this property is not null <see cref="Current"/> property value will not be equal to <see cref="Local"/> property value.
		/// <seealso cref="Current"/>, <seealso cref="Local"/>
		/// </summary>
		[Browsable( false )]
		public LineDashStyle External
		{
			get
			{
				if( external == null )
					throw new NullReferenceException( "External sender for style property is not assigned!" );
				return external.Current;
			}
		}//External
	
		//***********************************************
		/// <summary>
		/// Local value for <see cref="StyleLineDashStyle"/>. This property is used mostly in static style properties definition but it can be accessible to consumers. 
		/// This property is set automatically whe you are manually changing property value in Style editor.
		/// </summary>
		[Browsable( false )]
		public LineDashStyle Local
		{
			get{ return local; }
			set
			{
				// Setting the same value still counts as a change when the property was
				// inheriting, because it switches to local and stops following its source.
				if( !isLocal || local != value )
				{
					RaiseValueChangingEvent( this );
					// A local property is removed from its source's dependants so source changes
					// are no longer forwarded; the source reference itself is kept for a later
					// ClearLocalValue.
					if( !isLocal )
						UnhookExternalSourceEvents();
					local = value;
					isLocal = true;
					RaiseValueChangedEvent( this );
				}
			}
		}//Local

		//***********************************************
		/// <summary>
		/// Indicates if local value is currently active.
		/// </summary>
		[Browsable( false )]
		public bool IsLocal
		{
			get{ return isLocal; }
		}//IsLocal

		//***********************************************
		/// <summary>
		/// Default value for <see cref="StyleLineDashStyle"/> is: "<seealso cref="LineDashStyle.Solid"/>"
		/// </summary>
		public static LineDashStyle DefaultValue{ get{ return LineDashStyle.Solid; } }

		//***********************************************
		#region IBasicTypeStyleProperty Members

		object IBasicTypeStyleProperty.Current
		{
			get { return this.Current; }
		}//Current

		[Hookable( false ), Recordable( false )]
		object IBasicTypeStyleProperty.DefaultLocalValue
		{
			get { return DefaultValue; }
		}//DefaultLocalValue

		object IBasicTypeStyleProperty.External
		{
			get { return this.External; }
		}//External

		object IBasicTypeStyleProperty.Local
		{
			get { return this.Local; }
			set { this.Local = (LineDashStyle)value; }
		}//Local

		/// <summary>
		/// Clones current value of <see cref="StyleLineDashStyle"/> and returns returns a deep copy of <see cref="LineDashStyle"/>. 
		/// A deep copy is a copy that is entirely independent of the original, 
		/// since no reference is shared (this means that referenced values remain connected with the original!).
		/// Besides local and external values this property covers all levels in style hierarchy.
		/// <seealso cref="Current"/>
		/// </summary>
		public LineDashStyle CloneCurrentValue()
		{
			return this.Current;
		}//CloneCurrentValue

		object IBasicTypeStyleProperty.CloneCurrentValue()
		{
			return this.CloneCurrentValue();
		}//CloneCurrentValue

		#endregion

		//***********************************************
		/// <summary>
		/// Clears local style definition. After calling this method <see cref="Current"/> property value will be "external" style definition if defined. 
		/// In this case <see cref="External"/> property could be null if there is also no lower levels in style hierarchy. You can always decide 
		/// if you want to keep local value defined by ore to be replaced by external source. 
		/// <seealso cref="Current"/>
		/// </summary>
		public override void ClearLocalValue()
		{
			// Nothing is done when the property already inherits and holds the default, so
			// repeated calls raise no events.
			if( this.isLocal || this.local != DefaultValue )
			{
				// Events fire only if the visible value moves: with a source, from local to the
				// source's current value; without one, from local to the default. For example,
				// local Solid with no source gives no events.
				bool valueChange = (this.external != null && this.external.Current != this.local) || 
									(this.external == null && this.local != DefaultValue);

				if( valueChange )
					RaiseValueChangingEvent( this );

				// Hooking is done only when leaving the local state, since an inheriting property
				// is already registered with its source.
				if( this.isLocal )
					HookExternalSourceEvents();

				this.local = StyleLineDashStyle.DefaultValue;
				this.isLocal = false;

				if( valueChange )
					RaiseValueChangedEvent( this );
			}
		}//ClearLocalValue

		//*********************************************
		/// <summary>
		/// Localizes value of this <see cref="StyleLineDashStyle"/> class. 
		/// </summary>
		/// <param name="replaceCurrentLocalValue">Specifies weather or not to keep local value in case when external source is already set up.</param>
		public override void Localize( bool replaceCurrentLocalValue )
		{
			if( replaceCurrentLocalValue || !this.IsLocal )
			{
				// Without a source the local value becomes the default; with one, the source's
				// current value is frozen as local.
				LineDashStyle newLocal = DefaultValue;
				if( this.external != null )
					newLocal = this.external.CloneCurrentValue();

				this.Local = newLocal;
			}
		}//Localize

		//***********************************************
		public override void SetExternalSource( IStyleProperty external, bool keepLocalValue )
		{
			// A source of another type becomes null through the "as" cast, which detaches the
			// current source instead of throwing.
			this.SetExternalSource( external as StyleLineDashStyle, keepLocalValue );
		}//SetExternalSource

		//***********************************************
		public void SetExternalSource( StyleLineDashStyle external, bool keepLocalValue )
		{
			// A change is expected when a local value is being dropped, or when an inheriting
			// property gets a different source; only then are change events held back and released
			// once at the end.
			bool areValuesDiferent = 
				( this.IsLocal && !keepLocalValue ) || ( this.external != external && !this.IsLocal );
			
			if( areValuesDiferent )
                DelayValueChangedEvent( true, true );

			try
			{
				if( this.external != external )
				{
					if( !this.IsLocal )
						this.UnhookExternalSourceEvents();

					this.external = external;
					if( !this.IsLocal )
						this.HookExternalSourceEvents();
				}

				if( !keepLocalValue )
					this.ClearLocalValue();
			}
			finally
			{
				// The release runs in finally so the delay is always ended even if hooking or
				// clearing throws.
				if( areValuesDiferent )
					this.DelayValueChangedEvent( false, true );
			}
		}//SetExternalSource

		//***********************************************
		/// <summary>
		/// Merges <see cref="StyleLineDashStyle"/> from two <see cref="IStyleProperty"/> instances. 
		/// </summary>
		public override IStyleProperty Merge( IStyleProperty mergeWith, BaseStyleProperty parent )
		{
			// Unlike SetExternalSource, this is a hard cast, so a property of another type throws
			// InvalidCastException.
			return this.Merge( (StyleLineDashStyle)mergeWith, parent );
		}//Merge

		//***********************************************
		/// <summary>
		/// Merges <see cref="StyleLineDashStyle"/> value and returns new <see cref="StyleLineDashStyle"/> object. This method will validate external references and 
		/// local values to include only those "valid" in merged <see cref="StyleLineDashStyle"/> value. This method is using internaly by <see cref="Style"/> to create 
		/// <see cref="Style.Merge(Style)"/> that merges two <see cref="Style"/> objects.
		/// </summary>
		/// <param name="parent">Specifies a parent for new merged <see cref="StyleLineDashStyle"/> object. This parent will be set to all <see cref="StyleLineDashStyle"/> objects.</param>
		/// <param name="mergeWith"><see cref="StyleLineDashStyle"/> object that will be merged with current <see cref="StyleLineDashStyle"/></param>
		/// <returns>Merged <see cref="StyleLineDashStyle"/></returns>
		public StyleLineDashStyle Merge( StyleLineDashStyle mergeWith, BaseStyleProperty parent )
		{
			// This instance wins on name and source; the other one's is used only when this one's
			// name is empty or its source is null.
			string name = (Name == mergeWith.Name) ? Name : ((Name.Length == 0)?mergeWith.Name:Name);
			StyleLineDashStyle newExternal = (external==mergeWith.external)?external:(external==null)?mergeWith.external:external;

			if( IsLocal || mergeWith.IsLocal )
			{
				// A local value on this instance takes priority over one on mergeWith; the result
				// is local if either side is.
				LineDashStyle newLocal = IsLocal?CloneCurrentValue():mergeWith.CloneCurrentValue();
				if( (parent != null) && (newExternal != null) )
					return new StyleLineDashStyle( name, parent, newLocal, newExternal );
				else if( (parent != null) && (newExternal == null) )
					return new StyleLineDashStyle( name, parent, newLocal );
				else if( newExternal != null )
					return new StyleLineDashStyle( name, newLocal, newExternal );
				else 
					return new StyleLineDashStyle( name, newLocal );
			}
			else
			{
				if( (parent != null) && (newExternal != null) )
					return new StyleLineDashStyle( name, parent, newExternal );
				else if( (parent != null) && (newExternal == null) )
					return new StyleLineDashStyle( name, parent );
				else if( newExternal != null )
					return new StyleLineDashStyle( name, newExternal );
				else 
					return new StyleLineDashStyle( name );
			}
		}//Merge

		//***********************************************
		/// <summary>
		/// Implicit convertor of <see cref="StyleLineDashStyle"/> type to <see cref="LineDashStyle"/> type. It just returns Current LineDashStyle value.
		/// </summary>
		/// <example>This sample shows how to assign a <see cref="StyleLineDashStyle"/> value to a <see cref="LineDashStyle"/> value.
		/// <code>
		/// myStyleLineDashStyle = new StyleLineDashStyle( "", new StyleLineDashStyle() );
		/// 
		/// // Assign myStyleLineDashStyle to local variable.
		/// LineDashStyle localColor = myStyleLineDashStyle;
		/// </code>
		/// </example>
		/// <param name="obj"><see cref="StyleLineDashStyle"/> object to be converted to <see cref="LineDashStyle"/>.</param>
		/// <seealso cref="StyleLineDashStyle.Current"/>
		/// <returns>Value of <see cref="StyleLineDashStyle.Current"/> property.</returns>
		public static implicit operator LineDashStyle( StyleLineDashStyle obj )
		{
			if( obj == null )
				throw new ArgumentNullException( "obj" );
			return obj.Current;
		}//StyleLineDashStyle

		//***********************************************
		private void OnExternalSourceValueChanging( object sender, StylePropertyValueChangedEventArgs e )
		{
			// Events are forwarded only while inheriting from that exact source; the original
			// source object travels on so listeners see where the change began.
			if( sender == this.external  && !this.IsLocal )
				this.RaiseValueChangingEvent( e.Source );
		}//OnExternalSourceValueChanging

		//***********************************************
		private void OnExternalSourceValueChanged( object sender, StylePropertyValueChangedEventArgs e )
		{
			if( sender == this.external && !this.IsLocal )
				this.RaiseValueChangedEvent( e.Source );
		}//OnExternalSourceValueChanged

		//***********************************************
		private void UnhookExternalSourceEvents()
		{
			if( (this.external != null) && (this.external.dependants != null) && (this.Root  is Style) )
				this.external.dependants.Remove( this );
		}//UnhookExternalSourceEvents

		//***********************************************
		private void HookExternalSourceEvents()
		{
			// Registration happens only when this property sits under a Style root; the Hashtable
			// is used as a set, so hooking twice keeps a single entry.
			if( (this.external != null) && (this.Root is Style) )
				this.external.Dependants[ this ] = true;
		}//HookExternalSourceEvents

		//***********************************************
		private Hashtable Dependants
		{
			get
			{
				// The table is created on first use, but not after disposal, so this can return
				// null on a disposed source.
				if( this.dependants == null && !this.Disposed )
					this.dependants = new Hashtable();
				return this.dependants;
			}
		}//Dependants

		//***********************************************
		protected override void OnValueChanging( StylePropertyValueChangedEventArgs e )
		{
			// Dependants hear "changing" before this property's own listeners, and "changed" after
			// them; nothing is forwarded while deserializing.
			if( !this.Deserializing && this.dependants != null  )
				foreach( StyleLineDashStyle styleLineDashStyle in dependants.Keys )
					styleLineDashStyle.OnExternalSourceValueChanging( this, e );

			base.OnValueChanging( e );
		}//OnValueChanging

		//***********************************************
		protected override void OnValueChanged( StylePropertyValueChangedEventArgs e )
		{
			base.OnValueChanged( e );

			if( !this.Deserializing && this.dependants != null )
				foreach( StyleLineDashStyle styleLineDashStyle in dependants.Keys )
					styleLineDashStyle.OnExternalSourceValueChanged( this, e );
		}//OnValueChanged

		//***********************************************
		public override void Dispose()
		{
			try
			{
				if( !this.Disposed )
				{
					// Only an inheriting property is registered with its source, so only then is
					// it removed; the base Dispose runs in finally so it always happens.
					if( !IsLocal )
						this.UnhookExternalSourceEvents();

					this.external = null;
					this.dependants = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}//Dispose

		//***********************************************
		public override object Clone()
		{
			StyleLineDashStyle newLineCap = null; 
			// The clone starts inheriting with the default and takes this property's source, local
			// value and flag through CopyValue.
			if( Parent == null )
				newLineCap = new StyleLineDashStyle( Name );
			else
				newLineCap = new StyleLineDashStyle( Name, Parent );
			CopyValue( newLineCap );
			return newLineCap;
		}

		//***********************************************
		public void CopyValue( StyleLineDashStyle copyTo )
		{
			// Compare effective values, not fields: a target that inherits through its external
			// source and a local source can show the same value, and then no change events are
			// raised.
			bool raiseValueChangedEvent = Current != copyTo.Current;
			if( raiseValueChangedEvent )
				copyTo.RaiseValueChangingEvent( copyTo );
			
			// The target is unhooked from its old source before the reference is swapped, because
			// unhooking goes through the current external reference; only an inheriting target is
			// registered.
			if( copyTo.external != external )
			{
				if( !copyTo.IsLocal )
					copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if( !copyTo.IsLocal )
					copyTo.HookExternalSourceEvents();
			}

			copyTo.local = local;
			// Registration with the external source's dependant table must follow the local flag:
			// a local property is removed from it and an inheriting one is added, or it would miss
			// or wrongly forward external changes.
			if( copyTo.isLocal != isLocal )
			{
				copyTo.isLocal = isLocal;
				if( copyTo.IsLocal )
					copyTo.UnhookExternalSourceEvents();
				else
					copyTo.HookExternalSourceEvents();
			}

			if( raiseValueChangedEvent )
				copyTo.RaiseValueChangedEvent( copyTo );
		}//CopyValue
	}//StyleLineDashStyle
}

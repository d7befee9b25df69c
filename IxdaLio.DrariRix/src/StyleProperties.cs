using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.Serialization;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DrariRix {
	/// <summary>
	/// A text colour setting that either holds its own colour (IsLocal true) or takes its value
	/// from another StyleTextColor set as its external source. When it follows a source, it
	/// registers itself in that source's dependants table, so change notifications from the source
	/// reach it and are passed on as its own events.
	/// </summary>
	public sealed class StyleTextColor : BaseStyleProperty, IBasicTypeStyleProperty, System.ICloneable {

		public StyleTextColor(string name) : base(name) {
			local		= DefaultValue;
			isLocal		= false;
			InitializationCompleted = true;
		}

		public StyleTextColor(string name, BaseStyleProperty parent) :base(name, parent) {
			local		= DefaultValue;
			isLocal		= false;
			InitializationCompleted = true;
		}

		/// <summary>
		/// The source is registered with HookExternalSourceEvents before InitializationCompleted is
		/// set. Registration happens only when Root is a Style.
		/// </summary>
		public StyleTextColor(string name, StyleTextColor external) : base(name) {
			if(external == null) throw new ArgumentNullException("external");
			local		= DefaultValue;
			this.external = external;
			isLocal		= false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleTextColor(string name, Color local) : base(name) {
			this.local	= local;
			isLocal		= true;
			InitializationCompleted = true;
		}

		public StyleTextColor(string name, BaseStyleProperty parent, StyleTextColor external) :base(name, parent) {
			if(external == null) throw new ArgumentNullException("external");
			local		= DefaultValue;
			this.external = external;
			isLocal		= false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleTextColor(string name, BaseStyleProperty parent, Color local) :base(name, parent) {
			this.local	= local;
			isLocal		= true;
			InitializationCompleted = true;
		}

		/// <summary>
		/// This keeps the source reference but starts out local. Current returns the local colour
		/// until ClearLocalValue hands control back to the source.
		/// </summary>
		public StyleTextColor(string name, Color local, StyleTextColor external) : base(name) {
			if(external == null) throw new ArgumentNullException("external");
			this.local	= local;
			this.external = external;
			isLocal		= true;
			InitializationCompleted = true;
		}

		public StyleTextColor(string name, BaseStyleProperty parent, Color local,
			StyleTextColor external) :base(name, parent) {
			if(external == null) throw new ArgumentNullException("external");
			this.local	= local;
			this.external = external;
			isLocal		= true;
			InitializationCompleted = true;
		}

		/// <summary>
		/// Clears value assigned to local property.
		/// </summary>
		public override void ClearLocalValue() {
			// This also runs when the setting is not local but its stored colour is not the
			// default, so the stored colour is reset to DefaultValue.
			if(isLocal || local != DefaultValue) {
				// Events fire only if the visible value moves. For example, local Red with source
				// Black gives Red to Black, which is a change. Local Red with source Red is not a
				// change, so no events fire. Without a source, the value moves only if local
				// differs from DefaultValue.
				bool valueChanges = (external != null && external.Current != local)
					|| (external == null && local != DefaultValue);
				if(valueChanges) RaiseValueChangingEvent(this);
				// Registration with the source happens before isLocal is cleared.
				// HookExternalSourceEvents does not check isLocal, so this order works.
				if(isLocal) HookExternalSourceEvents();			// becames external type now, so we need some events
				local	= DefaultValue;
				isLocal	= false;
				if(valueChanges) RaiseValueChangedEvent(this);
			}
		}

		/// <summary>
		/// The copy gets the same Name and Parent. CopyValue then gives it this setting's source,
		/// local colour and local flag.
		/// </summary>
		public override object Clone() {
			StyleTextColor result = null;
			if( Parent == null )
				result = new StyleTextColor( Name );
			else
				result = new StyleTextColor( Name, Parent );
			CopyValue(result);
			return result;
		}

		/// <summary>
		/// Clones current property value.
		/// </summary>
		public Color CloneCurrentValue() {
			// Since Color is structure now there is no need to clone it anymore
			return Current;
		}

		/// <summary>
		/// Copies value of current property to given property.
		/// </summary>
		public void CopyValue(StyleTextColor copyTo) {
			// The comparison uses copyTo's value from before any fields are changed. This decides
			// whether the changing and changed events bracket the whole copy.
			bool valueChanges = Current != copyTo.Current;
			if(valueChanges) copyTo.RaiseValueChangingEvent(copyTo);

			// Registration follows copyTo's old local flag first. The isLocal check below then adds or
			// removes it if the flag flips.
			if(copyTo.external != external) {
				if(!copyTo.IsLocal) copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if(!copyTo.IsLocal) copyTo.HookExternalSourceEvents();
			}
			copyTo.local = local;
			if(copyTo.isLocal != isLocal) {
				copyTo.isLocal	= isLocal;
				if(copyTo.IsLocal) copyTo.UnhookExternalSourceEvents();
				else copyTo.HookExternalSourceEvents();
			}

			if(valueChanges) copyTo.RaiseValueChangedEvent(copyTo);
		}

		/// <summary>
		/// Clones current property value and returns it.
		/// </summary>
		object IBasicTypeStyleProperty.CloneCurrentValue() {
			return CloneCurrentValue();
		}

		/// <summary>
		/// Disposes allocated by object unmanaged resources.
		/// </summary>
		public override void Dispose() {
			// Only a setting that follows its source is registered with it, so only that case
			// unhooks. base.Dispose runs even if unhooking throws.
			try {
				if(!Disposed) {
					if(!IsLocal) UnhookExternalSourceEvents();
					external	= null;
					dependants	= null;
				}
			} finally {
				base.Dispose();
			}
		}

		/// <summary>
		/// Hooks events of external style property
		/// </summary>
		private void HookExternalSourceEvents() {
			// The Hashtable is used as a set; the value true carries no meaning. Nothing is
			// registered unless Root is a Style, so settings outside a Style do not receive
			// notifications from their source.
			if(external != null && Root is Style) 
				external.Dependants[this] = true;
		}

		/// <summary>
		/// Makes this property local property with specific local value.
		/// </summary>
		public override void Localize(bool replaceCurrentLocalValue) {
			// With false, a setting that is already local keeps its colour. Otherwise it takes the
			// source's current colour, or DefaultValue when there is no source.
			if(replaceCurrentLocalValue || !IsLocal) {
				Color value = DefaultValue;
				if(external != null) value = external.CloneCurrentValue();
				Local	= value;
			}
		}

		/// <summary>
		/// Merges current (this) and mergeWith properties to new instance
		/// </summary>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent) {
			// The cast throws InvalidCastException if mergeWith is a different property type.
			return Merge((StyleTextColor)mergeWith, parent);
		}

		/// <summary>
		/// Merges current (this) and mergeWith properties to new instance
		/// </summary>
		public StyleTextColor Merge(StyleTextColor mergeWith, BaseStyleProperty parent) {
			// This setting wins every tie. Its name is used unless it is empty. Its source is used
			// unless it is null. Its colour is used if it is local. For example, if this setting
			// is not local and mergeWith is local Red, the result is local Red.
			string name = Name == mergeWith.Name ? Name :
				(Name.Length == 0 ? mergeWith.Name : Name);
			StyleTextColor externalObj = external == mergeWith.external ? external :
				(external == null ? mergeWith.external : external);
			if(IsLocal || mergeWith.IsLocal) {
				// CloneCurrentValue returns Current. For a local setting, that is its local
				// colour.
				Color local	= IsLocal ? CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if(parent != null && externalObj != null)
					return new StyleTextColor(name, parent, local, externalObj);
				else if(parent != null)
					return new StyleTextColor(name, parent, local);
				else if(externalObj != null)
					return new StyleTextColor(name, local, externalObj);
				else return new StyleTextColor(name, local);
			}else {
				if(parent != null && externalObj != null) 
					return new StyleTextColor(name, parent, externalObj);
				else if(parent != null)
					return new StyleTextColor(name, parent);
				else if(externalObj != null)
					return new StyleTextColor(name, externalObj);
				else return new StyleTextColor(name);
			}
		}

		/// <summary>
		/// Called when external source of current object has changed it's property value.
		/// </summary>
		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e) {
			// The sender check drops notifications from a source that was replaced. The local
			// check keeps source changes from reaching a setting that shows its own colour.
			// e.Source is passed on unchanged, so listeners see the property where the change
			// started.
			if(sender == external && !IsLocal) 
				RaiseValueChangedEvent(e.Source);
		}

		/// <summary>
		/// Called when external source of current object starts change it's property value.
		/// </summary>
		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e) {
			if(sender == external && !IsLocal)
				RaiseValueChangingEvent(e.Source);
		}

		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e) {
			base.OnValueChanged (e);
			// Change notices are not forwarded to dependants while Deserializing. Each dependant
			// is notified after this setting's own handlers have run.
			if(!Deserializing && dependants != null) {
				foreach(StyleTextColor property in dependants.Keys) 
					property.OnExternalSourceValueChanged(this, e);
			}
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e) {
			// Dependants are told that a change is starting before this setting's own handlers
			// run. This mirrors the order in OnValueChanged.
			if(!Deserializing && dependants != null) {
				foreach(StyleTextColor property in dependants.Keys) 
					property.OnExternalSourceValueChanging(this, e);
			}
			base.OnValueChanging (e);
		}

		/// <summary>
		/// Converts given property to type System::Drawing::Color
		/// </summary>
		public static implicit operator Color (StyleTextColor obj) {
			// A null argument throws here rather than giving the default colour.
			if(obj == null) throw new ArgumentNullException("obj");
			return obj.Current;
		}

		/// <summary>
		/// Sets given object as external source for current object.
		/// </summary>
		/// <param name="external">Object, that should be set as external source.
		/// Must be type StyleTextColor!</param>
		/// <param name="keepLocalValue">If TRUE, local property value available 
		/// after external source is changed.</param>
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue) {
			// The as cast turns a wrong type into null, and a null source detaches this setting
			// from any source.
			SetExternalSource(external as StyleTextColor, keepLocalValue);
		}

		/// <summary>
		/// Sets given object as external source for current object.
		/// </summary>
		/// <param name="external">Object, that should be set as external source.</param>
		/// <param name="keepLocalValue">If TRUE, local property value available 
		/// after external source is changed.</param>
		public void SetExternalSource(StyleTextColor external, bool keepLocalValue) {
			// Change events are held back when the visible value may move: a local value that is
			// about to be cleared, or a followed source that is being swapped. This way listeners
			// see at most one change for the whole operation. The finally block releases them even
			// if an exception is thrown.
			bool delayEvent = (IsLocal && !keepLocalValue) || (this.external != external && !IsLocal);
			if(delayEvent) DelayValueChangedEvent(true, true);
			try {
				if(this.external != external) {
					// A local setting is not registered, so only a setting that follows its source
					// needs to move its registration.
					if(!IsLocal) UnhookExternalSourceEvents();
					this.external = external;
					if(!IsLocal) HookExternalSourceEvents();
				}
				if(!keepLocalValue)
					ClearLocalValue();
			} finally {
				if(delayEvent) DelayValueChangedEvent(false, true);
			}
		}

		/// <summary>
		/// Unhooks events of external style property
		/// </summary>
		private void UnhookExternalSourceEvents() {
			// Removal is skipped if the source never created its table. The same Root check as in
			// HookExternalSourceEvents applies.
			if(external != null && external.dependants != null && Root is Style) 
				external.dependants.Remove(this);
		}

		#region Properties
#region IBasicTypeStyleProperty properties
		object IBasicTypeStyleProperty.Current {
			get { return Current; }
		}

		[Hookable(false), Recordable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue {
			get { return DefaultValue; }
		}

		object IBasicTypeStyleProperty.External {
			get { return External; }
		}
		
		object IBasicTypeStyleProperty.Local {
			get { return Local; }
			set { Local = (Color)value; }
		}
		#endregion

		/// <summary>
		/// Gets current value of given property.
		/// </summary>
		[Browsable(false)]
		public Color Current {
			get {
				// A setting that is not local and has no source returns its stored colour. The
				// constructors and ClearLocalValue keep that colour at DefaultValue.
				if(isLocal) return local;
				else if(external == null) return local;
				else return external.Current;
			}
		}

		/// <summary>
		/// Gets default property value.
		/// </summary>
		public static Color DefaultValue {
			get { return System.Drawing.Color.Black; }
		}

		/// <summary>
		/// Lazy loader for dependants
		/// </summary>
		private Hashtable Dependants {
			get {
				// The table is created only on first registration. After Dispose it is not created
				// again, and this returns null.
				if(dependants == null && !Disposed)
					dependants = new Hashtable();
				return dependants;
			}
		}

		/// <summary>
		/// Gets external value of given property.
		/// </summary>
		[Browsable(false)]
		public Color External {
			get {
				// Unlike Current, this does not fall back when no source is set. Callers must
				// check for a source first.
				if(external == null)
					throw new NullReferenceException("External sender for style property is not assigned!");
				return external.Current;
			}
		}

		/// <summary>
		/// Gets flag indicated that current property is local property.
		/// </summary>
		[Browsable(false)]
		public bool IsLocal {
			get { return isLocal; }
		}

		/// <summary>
		/// Gets or sets local property value.
		/// </summary>
		[Browsable(false)]
		public Color Local {
			get { return local; }
			set {
				// Assigning to a setting that is not local always raises events, even if the
				// colour is the same, because the setting stops following its source. A local
				// setting raises events only when the colour differs.
				if(!isLocal || local != value) {
					RaiseValueChangingEvent(this);
					// The setting leaves its source's dependants before it becomes local, so later
					// source changes no longer reach it.
					if(!isLocal) UnhookExternalSourceEvents();
					local		= value;
					isLocal		= true;
					RaiseValueChangedEvent(this);
				}
			}
		}
		#endregion

		#region Data members
		private Hashtable dependants;
		private StyleTextColor external;
		private bool isLocal;
		private Color local;
		#endregion
	}

	/// <summary>
	/// A vertical alignment setting with the same local/source rules as StyleTextColor. A setting
	/// that is not local and has no source reports Middle.
	/// </summary>
	public sealed class StyleVerticalAlignment : BaseStyleProperty, IBasicTypeStyleProperty, System.ICloneable {

		public StyleVerticalAlignment(string name) : base(name) {
			local		= DefaultValue;
			isLocal		= false;
			InitializationCompleted = true;
		}

		public StyleVerticalAlignment(string name, BaseStyleProperty parent) : 
			base(name, parent) {
			local		= DefaultValue;
			isLocal		= false;
			InitializationCompleted = true;
		}

		public StyleVerticalAlignment(string name, StyleVerticalAlignment external) : base(name) {
			if(external == null) throw new ArgumentNullException("external");
			local		= DefaultValue;
			this.external = external;
			isLocal		= false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleVerticalAlignment(string name, VerticalAlignment local) : base(name) {
			this.local	= local;
			isLocal		= true;
			InitializationCompleted = true;
		}

		public StyleVerticalAlignment(string name, BaseStyleProperty parent,
			StyleVerticalAlignment external) : base(name, parent) {
			if(external == null) throw new ArgumentNullException("external");
			local		= DefaultValue;
			this.external = external;
			isLocal		= false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleVerticalAlignment(string name, BaseStyleProperty parent,
			VerticalAlignment local) : base(name, parent) {
			this.local	= local;
			isLocal		= true;
			InitializationCompleted = true;
		}

		public StyleVerticalAlignment(string name, VerticalAlignment local,
			StyleVerticalAlignment external) : base(name) {
			if(external == null) throw new ArgumentNullException("external");
			this.local	= local;
			this.external = external;
			isLocal		= true;
			InitializationCompleted = true;
		}

		public StyleVerticalAlignment(string name, BaseStyleProperty parent,
			VerticalAlignment local, StyleVerticalAlignment external) : base(name, parent) {
			if(external == null) throw new ArgumentNullException("external");
			this.local	= local;
			this.external = external;
			isLocal		= true;
			InitializationCompleted = true;
		}

		/// <summary>
		/// Clears value assigned to local property.
		/// </summary>
		public override void ClearLocalValue() {
			// As in StyleTextColor, this resets a stale stored value even when the setting is not
			// local. Events fire only if the alignment seen by callers moves.
			if(isLocal || local != DefaultValue) {
				bool valueChanges = (external != null && external.Current != local)
					|| (external == null && local != DefaultValue);
				if(valueChanges) RaiseValueChangingEvent(this);
				// Registration with the source happens before the flag is cleared.
				// HookExternalSourceEvents does not check isLocal.
				if(isLocal) HookExternalSourceEvents();			// becames external type now, so we need some events
				local	= DefaultValue;
				isLocal	= false;
				if(valueChanges) RaiseValueChangedEvent(this);
			}
		}

		public override object Clone() {
			StyleVerticalAlignment result = null;
			if( Parent == null )
				result = new StyleVerticalAlignment( Name );
			else
				result = new StyleVerticalAlignment( Name, Parent );
			CopyValue(result);
			return result;
		}

		/// <summary>
		/// Clones current property value.
		/// </summary>
		public VerticalAlignment CloneCurrentValue() {
			return Current;
		}

		/// <summary>
		/// Copies value of current property to given property.
		/// </summary>
		public void CopyValue(StyleVerticalAlignment copyTo) {
			// The comparison uses copyTo's value from before the copy, and it decides whether the
			// events bracket the whole copy.
			bool valueChanges = Current != copyTo.Current;
			if(valueChanges) copyTo.RaiseValueChangingEvent(copyTo);

			if(copyTo.external != external) {
				if(!copyTo.IsLocal) copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if(!copyTo.IsLocal) copyTo.HookExternalSourceEvents();
			}
			copyTo.local = local;
			if(copyTo.isLocal != isLocal) {
				copyTo.isLocal	= isLocal;
				if(copyTo.IsLocal) copyTo.UnhookExternalSourceEvents();
				else copyTo.HookExternalSourceEvents();
			}

			if(valueChanges) copyTo.RaiseValueChangedEvent(copyTo);
		}

		/// <summary>
		/// Clones current property value and returns it.
		/// </summary>
		object IBasicTypeStyleProperty.CloneCurrentValue() {
			return CloneCurrentValue();
		}

		/// <summary>
		/// Disposes allocated by object unmanaged resources.
		/// </summary>
		public override void Dispose() {
			try {
				if(!Disposed) {
					if(!IsLocal) UnhookExternalSourceEvents();
					external	= null;
					dependants	= null;
				}
			} finally {
				base.Dispose();
			}
		}

		/// <summary>
		/// Hooks events of external style property
		/// </summary>
		private void HookExternalSourceEvents() {
			if(external != null && Root is Style) 
				external.Dependants[this] = true;
		}

		/// <summary>
		/// Makes this property local property with specific local value.
		/// </summary>
		public override void Localize(bool replaceCurrentLocalValue) {
			if(replaceCurrentLocalValue || !IsLocal) {
				VerticalAlignment value = DefaultValue;
				if(external != null) value = external.CloneCurrentValue();
				Local	= value;
			}
		}

		/// <summary>
		/// Merges current (this) and mergeWith properties to new instance
		/// </summary>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent) {
			return Merge((StyleVerticalAlignment)mergeWith, parent);
		}

		/// <summary>
		/// Merges current (this) and mergeWith properties to new instance
		/// </summary>
		public StyleVerticalAlignment Merge(StyleVerticalAlignment mergeWith, BaseStyleProperty parent) {
			// This setting wins every tie: its non-empty name, its non-null source, and its
			// alignment if it is local.
			string name = Name == mergeWith.Name ? Name :
				(Name.Length == 0 ? mergeWith.Name : Name);
			StyleVerticalAlignment externalObj = external == mergeWith.external ? external :
				(external == null ? mergeWith.external : external);
			if(IsLocal || mergeWith.IsLocal) {
				VerticalAlignment local	= IsLocal ? CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if(parent != null && externalObj != null)
					return new StyleVerticalAlignment(name, parent, local, externalObj);
				else if(parent != null)
					return new StyleVerticalAlignment(name, parent, local);
				else if(externalObj != null)
					return new StyleVerticalAlignment(name, local, externalObj);
				else return new StyleVerticalAlignment(name, local);
			}else {
				if(parent != null && externalObj != null) 
					return new StyleVerticalAlignment(name, parent, externalObj);
				else if(parent != null)
					return new StyleVerticalAlignment(name, parent);
				else if(externalObj != null)
					return new StyleVerticalAlignment(name, externalObj);
				else return new StyleVerticalAlignment(name);
			}
		}

		/// <summary>
		/// Called when external source of current object has changed it's property value.
		/// </summary>
		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e) {
			if(sender == external && !IsLocal) 
				RaiseValueChangedEvent(e.Source);
		}

		/// <summary>
		/// Called when external source of current object starts change it's property value.
		/// </summary>
		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e) {
			if(sender == external && !IsLocal)
				RaiseValueChangingEvent(e.Source);
		}

		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e) {
			base.OnValueChanged (e);
			// Forwarding is skipped while Deserializing. Dependants are notified after this
			// setting's own handlers.
			if(!Deserializing && dependants != null) {
				foreach(StyleVerticalAlignment property in dependants.Keys) 
					property.OnExternalSourceValueChanged(this, e);
			}
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e) {
			// Dependants hear that a change is starting before this setting's own handlers run.
			if(!Deserializing && dependants != null) {
				foreach(StyleVerticalAlignment property in dependants.Keys) 
					property.OnExternalSourceValueChanging(this, e);
			}
			base.OnValueChanging (e);
		}

		/// <summary>
		/// Converts given property to type VerticalAlignment
		/// </summary>
		public static implicit operator VerticalAlignment (StyleVerticalAlignment obj) {
			if(obj == null) throw new ArgumentNullException("obj");
			return obj.Current;
		}

		/// <summary>
		/// Sets given object as external source for current object.
		/// </summary>
		/// <param name="external">Object, that should be set as external source.
		/// Must be type StyleVerticalAlignment!</param>
		/// <param name="keepLocalValue">If TRUE, local property value available 
		/// after external source is changed.</param>
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue) {
			// A source of another type becomes null and detaches this setting.
			SetExternalSource(external as StyleVerticalAlignment, keepLocalValue);
		}

		/// <summary>
		/// Sets given object as external source for current object.
		/// </summary>
		/// <param name="external">Object, that should be set as external source.</param>
		/// <param name="keepLocalValue">If TRUE, local property value available 
		/// after external source is changed.</param>
		public void SetExternalSource(StyleVerticalAlignment external, bool keepLocalValue) {
			// Events are held back when clearing a local value or swapping a followed source could
			// move the value, so listeners see at most one change.
			bool delayEvent = (IsLocal && !keepLocalValue) || (this.external != external && !IsLocal);
			if(delayEvent) DelayValueChangedEvent(true, true);
			try {
				if(this.external != external) {
					if(!IsLocal) UnhookExternalSourceEvents();
					this.external = external;
					if(!IsLocal) HookExternalSourceEvents();
				}
				if(!keepLocalValue)
					ClearLocalValue();
			} finally {
				if(delayEvent) DelayValueChangedEvent(false, true);
			}
		}

		/// <summary>
		/// Unhooks events of external style property
		/// </summary>
		private void UnhookExternalSourceEvents() {
			if(external != null && external.dependants != null && Root is Style) 
				external.dependants.Remove(this);
		}

		#region Properties
#region IBasicTypeStyleProperty properties
		object IBasicTypeStyleProperty.Current {
			get { return Current; }
		}

		[Hookable(false), Recordable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue {
			get { return DefaultValue; }
		}

		object IBasicTypeStyleProperty.External {
			get { return External; }
		}
		
		object IBasicTypeStyleProperty.Local {
			get { return Local; }
			set { Local = (VerticalAlignment)value; }
		}
		#endregion

		/// <summary>
		/// Gets current value of given property.
		/// </summary>
		[Browsable(false)]
		public VerticalAlignment Current {
			get {
				if(isLocal) return local;
				else if(external == null) return local;
				else return external.Current;
			}
		}

		/// <summary>
		/// Gets default property value.
		/// </summary>
		public static VerticalAlignment DefaultValue {
			get { return VerticalAlignment.Middle; }
		}

		/// <summary>
		/// Lazy loader for dependants
		/// </summary>
		private Hashtable Dependants {
			get {
				if(dependants == null && !Disposed)
					dependants = new Hashtable();
				return dependants;
			}
		}

		/// <summary>
		/// Gets external value of given property.
		/// </summary>
		[Browsable(false)]
		public VerticalAlignment External {
			get {
				// This throws when no source is set, instead of falling back like Current does.
				if(external == null)
					throw new NullReferenceException("External sender for style property is not assigned!");
				return external.Current;
			}
		}

		/// <summary>
		/// Gets flag indicated that current property is local property.
		/// </summary>
		[Browsable(false)]
		public bool IsLocal {
			get { return isLocal; }
		}

		/// <summary>
		/// Gets or sets local property value.
		/// </summary>
		[Browsable(false)]
		public VerticalAlignment Local {
			get { return local; }
			set {
				// Assigning to a setting that is not local always raises events, because it stops
				// following its source.
				if(!isLocal || local != value) {
					RaiseValueChangingEvent(this);
					if(!isLocal) UnhookExternalSourceEvents();
					local		= value;
					isLocal		= true;
					RaiseValueChangedEvent(this);
				}
			}
		}
		#endregion

		#region Data members
		private Hashtable dependants;
		private StyleVerticalAlignment external;
		private bool isLocal;
		private VerticalAlignment local;
		#endregion
	}

	/// <summary>
	/// Class defines value for WrapMode of styles.
	/// </summary>
	public sealed class StyleWrapMode : BaseStyleProperty, IBasicTypeStyleProperty, System.ICloneable {

		public StyleWrapMode(string name) : base(name) {
			local		= DefaultValue;
			isLocal		= false;
			InitializationCompleted = true;
		}

		/// <summary>
		/// A constructor without parameters that gives an empty name. An empty name loses to the
		/// other name in Merge.
		/// </summary>
		public StyleWrapMode() : base("") {
			local		= DefaultValue;
			isLocal		= false;
			InitializationCompleted = true;
		}

		public StyleWrapMode(string name, BaseStyleProperty parent) : 
			base(name, parent) {
			local		= DefaultValue;
			isLocal		= false;
			InitializationCompleted = true;
		}

		public StyleWrapMode(string name, ImageWrapMode local) : base(name) {
			this.local	= local;
			isLocal		= true;
			InitializationCompleted = true;
		}

		public StyleWrapMode(string name, StyleWrapMode external) : base(name) {
			if(external == null) throw new ArgumentNullException("external");
			local		= DefaultValue;
			this.external = external;
			isLocal		= false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleWrapMode(string name, BaseStyleProperty parent,
			ImageWrapMode local) : base(name, parent) {
			this.local	= local;
			isLocal		= true;
			InitializationCompleted = true;
		}

		public StyleWrapMode(string name, BaseStyleProperty parent,
			StyleWrapMode external) : base(name, parent) {
			if(external == null) throw new ArgumentNullException("external");
			local		= DefaultValue;
			this.external = external;
			isLocal		= false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleWrapMode(string name, ImageWrapMode local,
			StyleWrapMode external) : base(name) {
			if(external == null) throw new ArgumentNullException("external");
			this.local	= local;
			this.external = external;
			isLocal		= true;
			InitializationCompleted = true;
		}

		public StyleWrapMode(string name, BaseStyleProperty parent,
			ImageWrapMode local, StyleWrapMode external) : base(name, parent) {
			if(external == null) throw new ArgumentNullException("external");
			this.local	= local;
			this.external = external;
			isLocal		= true;
			InitializationCompleted = true;
		}

		/// <summary>
		/// Clears value assigned to local property.
		/// </summary>
		public override void ClearLocalValue() {
			// This resets a stale stored value even when the setting is not local. Events fire
			// only if the mode seen by callers moves.
			if(isLocal || local != DefaultValue) {
				bool valueChanges = (external != null && external.Current != local)
					|| (external == null && local != DefaultValue);
				if(valueChanges) RaiseValueChangingEvent(this);
				if(isLocal) HookExternalSourceEvents();			// becames external type now, so we need some events
				local	= DefaultValue;
				isLocal	= false;
				if(valueChanges) RaiseValueChangedEvent(this);
			}
		}

		public override object Clone() {
			StyleWrapMode result = null;
			if( Parent == null )
				result = new StyleWrapMode( Name );
			else
				result = new StyleWrapMode( Name, Parent );
			CopyValue(result);
			return result;
		}

		/// <summary>
		/// Clones current property value.
		/// </summary>
		public ImageWrapMode CloneCurrentValue() {
			return Current;
		}

		/// <summary>
		/// Copies value of current property to given property.
		/// </summary>
		public void CopyValue(StyleWrapMode copyTo) {
			// The comparison uses copyTo's value from before the copy, and it decides whether the
			// events bracket the whole copy.
			bool valueChanges = Current != copyTo.Current;
			if(valueChanges) copyTo.RaiseValueChangingEvent(copyTo);

			if(copyTo.external != external) {
				if(!copyTo.IsLocal) copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if(!copyTo.IsLocal) copyTo.HookExternalSourceEvents();
			}
			copyTo.local = local;
			if(copyTo.isLocal != isLocal) {
				copyTo.isLocal	= isLocal;
				if(copyTo.IsLocal) copyTo.UnhookExternalSourceEvents();
				else copyTo.HookExternalSourceEvents();
			}

			if(valueChanges) copyTo.RaiseValueChangedEvent(copyTo);
		}

		/// <summary>
		/// Clones current property value and returns it.
		/// </summary>
		object IBasicTypeStyleProperty.CloneCurrentValue() {
			return CloneCurrentValue();
		}

		/// <summary>
		/// Disposes allocated by object unmanaged resources.
		/// </summary>
		public override void Dispose() {
			try {
				if(!Disposed) {
					if(!IsLocal) UnhookExternalSourceEvents();
					external	= null;
					dependants	= null;
				}
			} finally {
				base.Dispose();
			}
		}

		/// <summary>
		/// Hooks events of external style property
		/// </summary>
		private void HookExternalSourceEvents() {
			if(external != null && Root is Style) 
				external.Dependants[this] = true;
		}

		/// <summary>
		/// Makes this property local property with specific local value.
		/// </summary>
		public override void Localize(bool replaceCurrentLocalValue) {
			if(replaceCurrentLocalValue || !IsLocal) {
				ImageWrapMode value = DefaultValue;
				if(external != null) value = external.CloneCurrentValue();
				Local	= value;
			}
		}

		/// <summary>
		/// Merges current (this) and mergeWith properties to new instance
		/// </summary>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent) {
			return Merge((StyleWrapMode)mergeWith, parent);
		}

		/// <summary>
		/// Merges current (this) and mergeWith properties to new instance
		/// </summary>
		public StyleWrapMode Merge(StyleWrapMode mergeWith, BaseStyleProperty parent) {
			// This setting wins every tie: its non-empty name, its non-null source, and its mode
			// if it is local.
			string name = Name == mergeWith.Name ? Name :
				(Name.Length == 0 ? mergeWith.Name : Name);
			StyleWrapMode externalObj = external == mergeWith.external ? external :
				(external == null ? mergeWith.external : external);
			if(IsLocal || mergeWith.IsLocal) {
				ImageWrapMode local	= IsLocal ? CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if(parent != null && externalObj != null)
					return new StyleWrapMode(name, parent, local, externalObj);
				else if(parent != null)
					return new StyleWrapMode(name, parent, local);
				else if(externalObj != null)
					return new StyleWrapMode(name, local, externalObj);
				else return new StyleWrapMode(name, local);
			}else {
				if(parent != null && externalObj != null) 
					return new StyleWrapMode(name, parent, externalObj);
				else if(parent != null)
					return new StyleWrapMode(name, parent);
				else if(externalObj != null)
					return new StyleWrapMode(name, externalObj);
				else return new StyleWrapMode(name);
			}
		}

		/// <summary>
		/// Called when external source of current object has changed it's property value.
		/// </summary>
		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e) {
			if(sender == external && !IsLocal) 
				RaiseValueChangedEvent(e.Source);
		}

		/// <summary>
		/// Called when external source of current object starts change it's property value.
		/// </summary>
		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e) {
			if(sender == external && !IsLocal)
				RaiseValueChangingEvent(e.Source);
		}

		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e) {
			base.OnValueChanged (e);
			// Forwarding is skipped while Deserializing. Dependants are notified after this
			// setting's own handlers.
			if(!Deserializing && dependants != null) {
				foreach(StyleWrapMode property in dependants.Keys) 
					property.OnExternalSourceValueChanged(this, e);
			}
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e) {
			if(!Deserializing && dependants != null) {
				foreach(StyleWrapMode property in dependants.Keys) 
					property.OnExternalSourceValueChanging(this, e);
			}
			base.OnValueChanging (e);
		}

		/// <summary>
		/// Converts given property to type ImageWrapMode
		/// </summary>
		public static implicit operator ImageWrapMode (StyleWrapMode obj) {
			if(obj == null) throw new ArgumentNullException("obj");
			return obj.Current;
		}

		/// <summary>
		/// Sets given object as external source for current object.
		/// </summary>
		/// <param name="external">Object, that should be set as external source.
		/// Must be type StyleWrapMode!</param>
		/// <param name="keepLocalValue">If TRUE, local property value available 
		/// after external source is changed.</param>
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue) {
			// A source of another type becomes null and detaches this setting.
			SetExternalSource(external as StyleWrapMode, keepLocalValue);
		}

		/// <summary>
		/// Sets given object as external source for current object.
		/// </summary>
		/// <param name="external">Object, that should be set as external source.</param>
		/// <param name="keepLocalValue">If TRUE, local property value available 
		/// after external source is changed.</param>
		public void SetExternalSource(StyleWrapMode external, bool keepLocalValue) {
			// Events are held back when clearing a local value or swapping a followed source could
			// move the value.
			bool delayEvent = (IsLocal && !keepLocalValue) || (this.external != external && !IsLocal);
			if(delayEvent) DelayValueChangedEvent(true, true);
			try {
				if(this.external != external) {
					if(!IsLocal) UnhookExternalSourceEvents();
					this.external = external;
					if(!IsLocal) HookExternalSourceEvents();
				}
				if(!keepLocalValue)
					ClearLocalValue();
			} finally {
				if(delayEvent) DelayValueChangedEvent(false, true);
			}
		}

		/// <summary>
		/// Unhooks events of external style property
		/// </summary>
		private void UnhookExternalSourceEvents() {
			if(external != null && external.dependants != null && Root is Style) 
				external.dependants.Remove(this);
		}

		#region Properties
		#region IBasicTypeStyleProperty properties
		object IBasicTypeStyleProperty.Current {
			get { return Current; }
		}

		[Hookable(false), Recordable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue {
			get { return DefaultValue; }
		}

		object IBasicTypeStyleProperty.External {
			get { return External; }
		}
		
		object IBasicTypeStyleProperty.Local {
			get { return Local; }
			set { Local = (ImageWrapMode)value; }
		}
		#endregion

		/// <summary>
		/// Gets current value of given property.
		/// </summary>
		[Browsable(false)]
		public ImageWrapMode Current {
			get {
				if(isLocal) return local;
				else if(external == null) return local;
				else return external.Current;
			}
		}

		/// <summary>
		/// Gets default property value.
		/// </summary>
		public static ImageWrapMode DefaultValue {
			get { return ImageWrapMode.Scaled; }
		}

		/// <summary>
		/// Lazy loader for dependants
		/// </summary>
		private Hashtable Dependants {
			get {
				if(dependants == null && !Disposed)
					dependants = new Hashtable();
				return dependants;
			}
		}

		/// <summary>
		/// Gets external value of given property.
		/// </summary>
		[Browsable(false)]
		public ImageWrapMode External {
			get {
				if(external == null)
					throw new NullReferenceException("External source for style property is not assigned!");
				return external.Current;
			}
		}
		
		/// <summary>
		/// Gets flag indicated that current property is local property.
		/// </summary>
		[Browsable(false)]
		public bool IsLocal {
			get { return isLocal; }
		}

		/// <summary>
		/// Gets or sets local property value.
		/// </summary>
		[Browsable(false)]
		public ImageWrapMode Local {
			get { return local; }
			set {
				// Assigning to a setting that is not local always raises events, because it stops
				// following its source.
				if(!isLocal || local != value) {
					RaiseValueChangingEvent(this);
					if(!isLocal) UnhookExternalSourceEvents();
					local		= value;
					isLocal		= true;
					RaiseValueChangedEvent(this);
				}
			}
		}
		#endregion

		#region Data members
		private Hashtable dependants;
		private StyleWrapMode external;
		private bool isLocal;
		private ImageWrapMode local;
		#endregion

	} // class StyleWrapMode
}

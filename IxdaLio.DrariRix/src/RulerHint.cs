using System;
using System.ComponentModel;
using System.Drawing.Design;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.ToolBox.Design;

namespace IxdaLio.DrariRix
{
	#region The RulerHint class.
	
	/// <summary>
	/// The RulerHint struct is used to describe a ruler hint.
	/// </summary>
	public sealed class RulerHint: ICloneable
	{
		#region The Constructors.

		/// <summary>
		/// The default constructor.
		/// </summary>
		private RulerHint() {
			location=MeasurementUnit.Empty;
			color=System.Drawing.Color.Empty;
		}
		
		/// <summary>
		/// The public constructor.
		/// </summary>
		public RulerHint(IMeasurementUnit location) {
			// The hint keeps its own MeasurementUnit, built from the value and unit type, rather
			// than the caller's instance.
			this.location = new MeasurementUnit(location.Value, location.UnitType);
			this.color = System.Drawing.Color.Empty;
		}

		/// <summary>
		/// The public constructor.
		/// </summary>
		public RulerHint(IMeasurementUnit location, System.Drawing.Color color) {
			this.location = new MeasurementUnit(location.Value, location.UnitType);
			this.color = color;
		}
		#endregion

		#region Public Methods.

		/// <summary>
		/// Clones the RulerHint object.
		/// </summary>
		public object Clone() {
			return new RulerHint(location, color);
		}
		
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		private void RaisePropertyChangedEvent(string propertyName) {
			if (PropertyChanged!=null) {
				PropertyChangedEventArgs e=new PropertyChangedEventArgs(propertyName);
				PropertyChanged(this,e);
			}
		}

		/// <summary>
		/// Raises the PropertyChanging event.
		/// </summary>
		private void RaisePropertyChangingEvent(string propertyName) {
			if (PropertyChanging!=null) {
				PropertyChangedEventArgs e=new PropertyChangedEventArgs(propertyName);
				PropertyChanging(this,e);
			}
		}

		/// <summary>
		/// Reserts the hint color to default.
		/// </summary>
		public void ResetColor() {
			// Goes through the property, so the events fire only if the colour was not already
			// empty.
			Color=System.Drawing.Color.Empty;
		}
		#endregion

		#region Public Properties and Events.

		/// <summary>
		/// Event PropertyChanged occurs after the object has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Event PropertyChanging occurs before the object is about to be changed.
		/// </summary>
		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;
		
		/// <summary>
		/// Member.Location property.
		/// </summary>
		[Recordable(true), Description("Ruler hint location on a ruler.")]
		public MeasurementUnit Location {
			get {return location;}
			set {
				// Unlike the constructors, the setter stores the given unit itself.
				if (location!=value) {
					RaisePropertyChangingEvent("Location");
					location=value;
					RaisePropertyChangedEvent("Location");
				}
			}
		}
		
		/// <summary>
		/// Member.Color property.
		/// </summary>
		[Recordable(true), Description("Ruler hint color."), Editor(typeof(ExtendedColorEditor),typeof(UITypeEditor))]
		public System.Drawing.Color Color {
			get {return color;}
			set {
				// Equality on System.Drawing.Color also compares names, so a named colour and an
				// ARGB colour with the same channels count as different.
				if (color!=value) {
					RaisePropertyChangingEvent("Color");
					color=value;
					RaisePropertyChangedEvent("Color");
				}
			}
		}
		#endregion
		
		#region Private Members.

		private System.Drawing.Color color;
		/// <summary>
		/// The ruler unit.
		/// </summary>
		private MeasurementUnit location;
		#endregion  
	}
	#endregion	

	#region The RoutingEngines class.
	
	/// <summary>
	/// The RoutingEngines class contains routing engine registration information.
	/// </summary>
	public class RoutingEngines {
		#region Private Members.
		
		/// <summary>
		/// The collection of registered routing engines.
		/// </summary>
		private static System.Collections.Hashtable Engines;
		#endregion
		
		#region Constructor.

		static RoutingEngines() {
			// Names compare case-insensitively under the current culture, so a name that differs
			// only in case replaces the existing entry.
			Engines=new System.Collections.Hashtable(StringComparer.CurrentCultureIgnoreCase);
			
			// Register the default routing engines.
			Register("Minimal Bending", typeof(MinimalBendingRoutingEngine));
			Register("Shortest Path", typeof(ShortestPathRoutingEngine));
		}

		private RoutingEngines()
			{}
		#endregion
		
		#region Public Methods.
		/// <summary>
		/// Creates a routing engine instance.
		/// </summary>
		public static IRoutingEngine CreateEngineInstance(string name, IElementContainer container) {
			// Returns null for an unknown name, for a type without a public constructor taking an
			// IElementContainer, or for an instance that is not an IRoutingEngine.
			if (!Engines.Contains(name))
				return null;
			else {
				Type type=Engines[name] as Type;
				System.Reflection.ConstructorInfo info=type.GetConstructor(new Type[] {typeof(IElementContainer)});
				if (info==null)
					return null;
				else {
					// Create the instance.
					return info.Invoke(new object[] {container}) as IRoutingEngine;
				}
			}
		}
		
		/// <summary>
		/// Gets all registered routing engines for the application.
		/// </summary>
		public static string[] GetRegisteredNames() {
			string[] namesList=null;
			
			// Synchronized code.
			lock(Engines) {
				namesList=new string[Engines.Count];
				Engines.Keys.CopyTo(namesList, 0);
			}
			
			// Sorting happens outside the lock because it works on a private copy of the names.
			Array.Sort(namesList);
			return namesList;
		}
		
		/// <summary>
		/// Gets a registered routing engine's type.
		/// </summary>
		public static Type GetRegisteredType(string name) {
			if (!Engines.Contains(name))
				return null;
			else
				return Engines[name] as Type;
		}
		
		/// <summary>
		/// Gets all registered type for the application.
		/// </summary>
		public static Type[] GetRegisteredTypes() {
			// Synchronized code.
			lock(Engines) {
				Type[] typesList=new Type[Engines.Count];
				Engines.Values.CopyTo(typesList, 0);
				// The order of the types follows the hashtable, not the sorted names.
				return typesList;
			}
		}
		
		/// <summary>
		/// Determines if a routing engine is registered.
		/// </summary>
		public static bool IsRegistered(string name) {
			return Engines.Contains(name);
		}
		
		/// <summary>
		/// Registers a routing engine object for the application.
		/// </summary>
		public static void Register(string name, Type type) {
			if (name==null)
				throw new ArgumentNullException("name");
			if (name.Length==0)
				throw new ArgumentException("Routing engine's name cannot be an empty string", "name");
			if (type==null)
				throw new ArgumentNullException("type");
				
			// Synchronized code.
			lock(Engines) {
				// Indexer assignment means that registering an existing name replaces its type
				// instead of throwing.
				Engines[name]=type;
			}
		}

		/// <summary>
		/// Unregisters a routing engine.
		/// </summary>
		public static void Unregister(string name) {
			// Synchronized code.
			lock(Engines) {
				// Removing an unknown name does nothing.
				Engines.Remove(name);
			}
		}
		#endregion
	}
	#endregion
}

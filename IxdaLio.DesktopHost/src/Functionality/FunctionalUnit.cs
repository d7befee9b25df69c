using System;
using System.ComponentModel;
using System.Xml;

using Utility = IxdaLio.Utility;

namespace IxdaLio.DesktopHost.Functionality {
	/// <summary>
	/// Functional Unit class.
	/// </summary>
	[Description("Functional Unit class.")]
	public class FunctionalUnit : ICloneable {
		/// <summary>
	/// The collection of sub units for this functional unit.
	/// </summary>
	[Description("The collection of sub units for this functional unit.")]
	private FunctionalSubUnitCollection subUnits;
		/// <summary>
		/// Empty by default, but the constructor stores whatever it is given, null included.
		/// </summary>
		[Description("The name for the functional unit.")]
		/// <summary>
		/// The name for the functional unit.
		/// </summary>
		private string name = "";

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public FunctionalUnit(string name) {
			this.name = name;
			this.subUnits = new FunctionalSubUnitCollection();
		}

		#region Functions

		/// <summary>
		/// Clones this object.
		/// </summary>
		[Description("Clones this object.")]
		public object Clone() {
			// Sub units are cloned as a collection; how deep that copy goes depends on the
			// collection's Clone.
			FunctionalUnit unit = new FunctionalUnit(this.Name);
			unit.subUnits = this.SubUnits.Clone() as FunctionalSubUnitCollection;
			return unit;
		}

		/// <summary>
		/// Loads the unit definition from the given unit XML node.
		/// </summary>
		[Description("Loads the unit definition from the given unit XML node.")]
		public void LoadFromUnitNode(XmlNode unitNode) {
			// Loading replaces existing sub units; only child elements named SubUnit are read,
			// others are skipped.
			this.subUnits.Clear();
			foreach (XmlNode node in unitNode.ChildNodes) {
				if (node.Name == "SubUnit") {
					// A SubUnit node without a name attribute throws a NullReferenceException
					// here.
					FunctionalSubUnit subUnit = new FunctionalSubUnit(node.Attributes["name"].Value);
					subUnit.LoadFromSubUnitNode(node);
					this.subUnits.Add(subUnit);
				}
			}
		}

		/// <summary>
		/// Saves the unit definition to the given unit XML node.
		/// </summary>
		[Description("Saves the unit definition to the given unit XML node.")]
		public void SaveToUnitNode(XmlNode unitNode) {
			// Appends to the node without clearing it, so saving twice into one node duplicates
			// SubUnit children.
			foreach (FunctionalSubUnit subUnit in this.SubUnits) {
				// The node must belong to a document, since new elements are created through its
				// OwnerDocument.
				XmlNode subUnitNode = unitNode.OwnerDocument.CreateElement("SubUnit");
				XmlAttribute nameAttribute = unitNode.OwnerDocument.CreateAttribute("name");
				nameAttribute.Value = subUnit.Name;
				subUnitNode.Attributes.Append(nameAttribute);
				subUnit.SaveToSubUnitNode(subUnitNode);
				unitNode.AppendChild(subUnitNode);
			}
		}
		#endregion
		#region Properties

		/// <summary>
		/// The name for the functional unit.
		/// </summary>
		[Description("The name for the functional unit.")]
		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}

		/// <summary>
		/// The collection of sub units for this functional unit.
		/// </summary>
		[Description("The collection of sub units for this functional unit.")]
		public FunctionalSubUnitCollection SubUnits {
			get {
				return this.subUnits;
			}
		}
		#endregion
	}
}

/*
 * Holds a named set of features with enabled flags, reads and writes them as "Feature" child
 * elements with name and enabled attributes, and clones itself together with its feature
 * collection.
 */
using System;
using System.Xml;

namespace IxdaLio.DesktopHost.Functionality
{
	using System.ComponentModel;
	
	[Description("Functional Sub Unit class.")]
	public class FunctionalSubUnit : ICloneable
	{
        /**
		 * Constructor.
		 */
		[Description("Constructor.")]
		public FunctionalSubUnit(string name)
		{
			this.name = name;
			features = new FeatureCollection();
		}

		[Description("Clones this object.")]
		public object Clone()
		{
			// The clone starts with the same name and an empty feature collection, which is then
			// swapped for a clone of this instance's features; how deep that copy goes is up to
			// FeatureCollection.Clone.
			FunctionalSubUnit functionalSubUnit = new FunctionalSubUnit(this.Name);
			functionalSubUnit.features = this.Features.Clone() as FeatureCollection;
			return functionalSubUnit;
		}

		[Description("Loads the sub unit definition from the given sub unit XML node.")]
		public void LoadFromSubUnitNode(XmlNode subUnitNode)
		{
			// Loading replaces rather than merges: features already held are cleared before the
			// XML is read.
			features.Clear();

			foreach (XmlNode childNode in subUnitNode.ChildNodes)
			{
				if (childNode.Name == "Feature")
				{
					Feature feature = new Feature(childNode.Attributes["name"].Value);
					// bool.Parse accepts "True" or "False" in any case, matching the text
					// SaveToSubUnitNode writes; any other text throws a FormatException.
					feature.Enabled = bool.Parse(childNode.Attributes["enabled"].Value);
					features.Add(feature);
				}
			}
		}

		[Description("Saves the sub unit definition to the given sub unit XML node.")]
		public void SaveToSubUnitNode(XmlNode subUnitNode)
		{
			XmlNode featureNode;
			XmlAttribute nameAttribute;
			XmlAttribute enabledAttribute;

			foreach (Feature feature in this.Features)
			{
				featureNode = subUnitNode.OwnerDocument.CreateElement("Feature");
				nameAttribute = subUnitNode.OwnerDocument.CreateAttribute("name");
				nameAttribute.Value = feature.Name;
				featureNode.Attributes.Append(nameAttribute);
				enabledAttribute = subUnitNode.OwnerDocument.CreateAttribute("enabled");
				// Boolean ToString yields "True" or "False", which LoadFromSubUnitNode reads back
				// with bool.Parse.
				enabledAttribute.Value = feature.Enabled.ToString();
				featureNode.Attributes.Append(enabledAttribute);
				subUnitNode.AppendChild(featureNode);
			}
		}

		[Description("The collection of features for this functional sub unit.")]
		public FeatureCollection Features
		{
			get	{ return features; }
		}

		[Description("The name for the functional sub unit.")]
		public string Name
		{
			get	{ return name; }
            set { name = value; }
		}

		[Description("The collection of features for the functional sub unit.")]
		private FeatureCollection features;

		[Description("The name for the functional sub unit.")]
		private string name = "";


	}
}

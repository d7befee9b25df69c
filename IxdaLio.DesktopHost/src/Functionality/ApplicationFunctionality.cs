/*
 * Keeps a three-level tree of named units, sub units and features, each feature with an enabled
 * flag, plus a dictionary of named presets that each hold such a tree. The Add methods create any
 * missing parent level on demand and throw only when the exact item already exists. The Contains
 * methods check each level from the top, so later indexing never hits a missing key.
 * LoadFunctionalityDefinition reads "Preset" elements, making the one named "Current" the live
 * tree and storing the rest as presets. SaveFunctionalityDefinition writes the stored presets and
 * then the live tree as "Current", and UsePreset swaps the live tree for a clone of a stored
 * preset.
 */
using System;
using System.Xml;

namespace IxdaLio.DesktopHost.Functionality
{
	using IxdaLio.ToolboxCore;
	using System.ComponentModel;
	using IxdaLio.DrariRix;

	public class ApplicationFunctionality : IApplicationFunctionality
	{
		[Description("Adds the given feature to the application functionality.")]
		public void AddFeature(string unitName, string subUnitName, string featureName, bool initiallyEnabled)
		{
			// An existing sub unit means only a duplicate feature is an error; a missing sub unit
			// is built by AddSubUnit, which also builds a missing unit, so the indexer chain below
			// always finds both levels.
			if (ContainsSubUnit(unitName, subUnitName))
			{
				if (ContainsFeature(unitName, subUnitName, featureName))
					throw new Exception("Application functionality already contains this feature");
			}
			else
				this.AddSubUnit(unitName, subUnitName);

			this.units[unitName].SubUnits[subUnitName].Features.Add(new Feature(featureName));
			// The Feature constructor takes only a name, so the initial state is set afterwards by
			// looking the new feature up by name.
			this.units[unitName].SubUnits[subUnitName].Features[featureName].Enabled = initiallyEnabled;

		}

		[Description("Adds the given functional sub unit to the application functionality.")]
		public void AddSubUnit(string unitName, string subUnitName)
		{
			// Same pattern one level up: a duplicate sub unit throws, and a missing unit is
			// created first so the Add below has a unit to index.
			if (ContainsUnit(unitName))
			{
				if (ContainsSubUnit(unitName, subUnitName))
					throw new Exception("Application functionality already contains this functional sub unit");
			}
			else
				this.AddUnit(unitName);
			this.units[unitName].SubUnits.Add(new FunctionalSubUnit(subUnitName));
		}

		[Description("Adds the given functional unit to the application functionality.")]
		public void AddUnit(string unitName)
		{
			if (ContainsUnit(unitName))
				throw new Exception("Application functionality already contains this functional unit");

			units.Add(new FunctionalUnit(unitName));
		}

		[Description("Determines if the application functionality contains the given feature.")]
		public bool ContainsFeature(string unitName, string subUnitName, string featureName)
		{
			// Checking the parent levels first keeps the indexer chain below from being reached
			// for a unit or sub unit that isn't there.
			if (!ContainsSubUnit(unitName, subUnitName))
				return false;

			return units[unitName].SubUnits[subUnitName].Features.Contains(featureName);
		}

		[Description("Determines if the system contains the given preset.")]
		public bool ContainsPreset(string presetName)
		{
			return presets.Contains(presetName);
		}

		[Description("Determines if the application functionality contains the given functional unit and sub unit.")]
		public bool ContainsSubUnit(string unitName, string subUnitName)
		{
			if (!ContainsUnit(unitName))
				return false;

			return units[unitName].SubUnits.Contains(subUnitName);
		}

		[Description("Determines if the application functionality contains the given functional unit.")]
		public bool ContainsUnit(string unitName)
		{
			return units.Contains(unitName);
		}

		[Description("Enables or disables the given feature in the application functionality.")]
		public void EnableFeature(string unitName, string subUnitName, string featureName, bool enabled)
		{
			// Enabling or disabling an unknown feature does not fail; it creates the feature, and
			// any missing unit or sub unit, with the requested state.
			if (!ContainsFeature(unitName, subUnitName, featureName))
			{
				this.AddFeature(unitName, subUnitName, featureName, enabled);
				return;
			}
			units[unitName].SubUnits[subUnitName].Features[featureName].Enabled = enabled;
		}

		[Description("Determines if the given feature in the application functionality is enabled.")]
		public bool FeatureEnabled(string unitName, string subUnitName, string featureName)
		{
			// Unknown features count as enabled: with no unit "A" defined, FeatureEnabled("A",
			// "B", "X") returns true.
			if (!ContainsFeature(unitName, subUnitName, featureName))
				return true;

			return units[unitName].SubUnits[subUnitName].Features[featureName].Enabled;
		}

		[Description("Loads the application functionality definitions from the given application functionality XML node.")]
		public void LoadFunctionalityDefinition(XmlNode applicationFunctionalityNode)
		{
			// Presets are cleared up front, but units is replaced only when a "Current" preset is
			// read, so a definition without one throws after the presets have already been
			// reloaded.
			bool foundCurrentPreset = false;
			presets.Clear();

			foreach (XmlNode applicationFunctionalityChildNode in applicationFunctionalityNode.ChildNodes)
			{
				if (applicationFunctionalityChildNode.Name == "Preset")
				{
					// A Preset element with no name attribute makes this indexer return null and
					// the Value access throw.
					string presetName = applicationFunctionalityChildNode.Attributes["name"].Value;
					// "Current" is not checked for duplicates; a later "Current" element replaces
					// the tree loaded from an earlier one.
					if (presetName == "Current")
					{
						this.units = LoadPreset(applicationFunctionalityChildNode);
						foundCurrentPreset = true;
					}
					else
					{
						// Repeated names among the other presets are rejected, and children that
						// are not "Preset" elements are skipped.
						if (presets.Contains(presetName))
							throw new Exception("Duplicate preset name found");
						else
						{
							FunctionalUnitCollection preset = LoadPreset(applicationFunctionalityChildNode);
							presets.Add(presetName, preset);
						}
					}
				}
			}

			if (!foundCurrentPreset)
				throw new Exception("Current preset node not found");
		}

		[Description("Loads the preset functionality definitions from the given preset XML node.")]
		public FunctionalUnitCollection LoadPreset(XmlNode presetNode)
		{
			FunctionalUnitCollection functionality = new FunctionalUnitCollection();

			foreach (XmlNode presetChildNode in presetNode.ChildNodes)
			{
				// Only "Unit" children are read; each unit is named from its name attribute and
				// then parses its own subtree through LoadFromUnitNode.
				if (presetChildNode.Name == "Unit")
				{
					FunctionalUnit functionalUnit = new FunctionalUnit(presetChildNode.Attributes["name"].Value);
					functionalUnit.LoadFromUnitNode(presetChildNode);
					functionality.Add(functionalUnit);
				}
			}

			return functionality;
		}

		[Description("Saves the application functionality definitions from the given application functionality XML node.")]
		public void SaveFunctionalityDefinition(XmlNode applicationFunctionalityNode)
		{
			XmlNode presetNode;
			XmlAttribute nameAttribute;

			// New Preset elements are appended after whatever children the node already has;
			// stored presets come in dictionary enumeration order, and "Current" is always written
			// last, matching the layout LoadFunctionalityDefinition reads.
			foreach (System.Collections.DictionaryEntry sysPresetEntry in this.presets)
			{
				presetNode = applicationFunctionalityNode.OwnerDocument.CreateElement("Preset");
				nameAttribute = applicationFunctionalityNode.OwnerDocument.CreateAttribute("name");
				nameAttribute.Value = sysPresetEntry.Key as string;
				presetNode.Attributes.Append(nameAttribute);
				this.SavePreset(presetNode, sysPresetEntry.Value as FunctionalUnitCollection);
				applicationFunctionalityNode.AppendChild(presetNode);
			}

			presetNode = applicationFunctionalityNode.OwnerDocument.CreateElement("Preset");
			nameAttribute = applicationFunctionalityNode.OwnerDocument.CreateAttribute("name");
			nameAttribute.Value = "Current";
			presetNode.Attributes.Append(nameAttribute);
			this.SavePreset(presetNode, this.units);
			applicationFunctionalityNode.AppendChild(presetNode);
		}

		[Description("Saves the preset functionality definitions to the given preset XML node.")]
		public void SavePreset(XmlNode presetNode, FunctionalUnitCollection units)
		{
			XmlNode functionalUnitNode;
			XmlAttribute functionalUnitNameAttribute;

			// Each unit becomes a "Unit" element carrying its name, and SaveToUnitNode writes its
			// contents, mirroring LoadPreset.
			foreach (FunctionalUnit functionalUnit in units)
			{
				functionalUnitNode = presetNode.OwnerDocument.CreateElement("Unit");
				functionalUnitNameAttribute = presetNode.OwnerDocument.CreateAttribute("name");
				functionalUnitNameAttribute.Value = functionalUnit.Name;
				functionalUnitNode.Attributes.Append(functionalUnitNameAttribute);
				functionalUnit.SaveToUnitNode(functionalUnitNode);
				presetNode.AppendChild(functionalUnitNode);
			}
		}
        
        /// <summary>
        /// Throws for an unknown name; otherwise the live tree becomes a clone of the preset, so
        /// the Presets entry itself is not installed as the live tree.
        /// </summary>
        public void UsePreset(string presetName)
        {
            if (!ContainsPreset(presetName))
                throw new Exception("Preset does not exist");

            units = Presets[presetName].Clone() as FunctionalUnitCollection;
        }

        [Description("he dictionary of presets for the application functionality.")]
        public PresetDictionary Presets
        {
            get { return presets; }
        }

		[Description("The collection of functional units for the application functionality.")]
		public FunctionalUnitCollection Units
		{
			// Returns the current instance; LoadFunctionalityDefinition and UsePreset assign a new
			// collection, so a reference taken earlier no longer reflects the live tree.
			get	{ return units; }
		}

		[Description("The dictionary of presets for the application functionality.")]
		private PresetDictionary presets = new PresetDictionary();

		[Description("The collection of functional units for the application functionality.")]
		private FunctionalUnitCollection units = new FunctionalUnitCollection();
	}
}

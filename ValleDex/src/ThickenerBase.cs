/*
 * Adds three calculation settings to a separator element: underflow percent solids, suspended
 * solids in parts per million, and a thickener model choice. The three settings are written after
 * the base data in a fixed order and read back in that same order, copied on clone, and exported
 * as XML parameters. When the element is added to a diagram, the base class's outlet points are
 * renamed to Underflow and Overflow, wash points are removed, and the rest are repositioned.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using DorvoTec;
using System.Xml;

namespace ValleDex
{
   class ThickenerBase : SeparatorBase
   {
      #region Constructor
      public ThickenerBase()
      {
         // Default footprint is 3 inches wide by 1 inch high.
         this.Size = new Size2D(new MeasurementUnit(3, MeasurementUnitType.Inch),new MeasurementUnit(1, MeasurementUnitType.Inch));
      }
      /// <summary>
      /// Used when loading from an archive; the base constructor drives restoration, and the fields
      /// of this class are filled in by DeserializeObjectInfo.
      /// </summary>
      [Description("Constructor.")]
      protected ThickenerBase(StructuredDeserializationArchive archive):base(archive)
      {
      }
      #endregion

      #region Serialization

      [Description("Serializes the object info part for the element.")]
      protected override void  SerializeObjectInfo(StructuredSerializationArchive archive)
      {
          base.SerializeObjectInfo(archive);
          // The writes after this tag must stay in the order DeserializeObjectInfo reads them:
          // underflow solids object, model as an int, then suspended solids.
          archive.WriteVersion(1, 0, 0, 1);
          archive.WriteObject(pcSolids);
          archive.Write((int)this.thickenerModel);
          archive.Write(suspendedSolids);
      }


      [Description("Deserializes the object info part for the element.")]
      protected override void  DeserializeObjectInfo(StructuredDeserializationArchive archive)
      {
          base.DeserializeObjectInfo(archive);
         // The returned version is not used, so every stored record is read with the same layout.
         int version = archive.ReadVersion(1, 0, 0, 1);
         // An 'as' cast yields null if the stored object is not a ValueAndPercentage.
         pcSolids = archive.ReadObject() as ValueAndPercentage;
         // The stored int is cast straight back to the enum without checking its range.
         thickenerModel = (eThickenerModel)archive.ReadInt32();
         suspendedSolids = archive.ReadDouble();
      }

		#endregion

      protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
      {
         base.CloneInternals(shallowCopy, resetNontransferableData);

         // If the copy is not a ThickenerBase, only base internals are copied. Otherwise the
         // underflow solids object is cloned, so the copy does not share that instance with this
         // element, while the other two values are assigned directly.
         if (!(shallowCopy is ThickenerBase))
            return;

         (shallowCopy as ThickenerBase).SuspendedSolids = this.SuspendedSolids;
         (shallowCopy as ThickenerBase).UnderflowPercentSolids = (ValueAndPercentage)this.UnderflowPercentSolids.Clone();
         (shallowCopy as ThickenerBase).ThickenerModel = this.ThickenerModel;
      }

      #region Properties
      [Category("Calculation")]
      [Description("The percentage solids in the thickener underflow.")]
      [CycadElement]
      public ValueAndPercentage UnderflowPercentSolids
      {
         get { return pcSolids; }
         set
         {
            // This is a reference comparison, so assigning a different object with equal contents
            // still raises both events; the event name used is "Solids".
            if (pcSolids != value)
            {
               this.RaisePropertyChangingEvent("Solids");
               pcSolids = value;
               this.RaisePropertyChangedEvent("Solids");
            }
         }
      }

      [Category("Calculation")]
      [Description("The suspended solids in the filtrate in parts per million.")]
      [CycadElement]
      public double SuspendedSolids
      {
         get { return suspendedSolids; }
         set
         {
            // Exact double comparison; assigning the current value raises no events.
            if (suspendedSolids != value)
            {
               this.RaisePropertyChangingEvent("Suspended Solids");
               suspendedSolids = value;
               this.RaisePropertyChangedEvent("Suspended Solids");
            }
         }
      }
      [Category("Calculation")]
      [Description("Choose the model type for the calculation of the thickener.")]
      [CycadElement]
      public eThickenerModel ThickenerModel
      {
          get { return thickenerModel; }
          set
          {
              if (thickenerModel != value)
              {
                  this.RaisePropertyChangingEvent("Model");
                  thickenerModel = value;
                  this.RaisePropertyChangedEvent("Model");
              }
          }
      }

      #endregion

      #region Members
      /// <summary>Solids in the thickener underflow.</summary>
      private ValueAndPercentage pcSolids = new ValueAndPercentage();
      /// <summary>solids in the thickener overflow.</summary>
      private double suspendedSolids;
      /// <summary>Model type for the thickener calculation.</summary>
      private eThickenerModel thickenerModel = eThickenerModel.UnderflowDensity;

      #endregion

      #region Overrides
      /// <summary>Adds this element to the diagram
      /// </summary>
      /// <param name="document">The document that element gets added to.</param>
      protected override void OnAddToDiagram(Document document)
      {
         // Base handling runs first; the connection points it leaves are then adjusted.
         base.OnAddToDiagram(document);

         // The outlet is cloned and renamed, and the original is removed. The clone is appended at
         // the end of the list, but only when no "Underflow" point exists yet; otherwise the
         // outlet is simply dropped.
         if (this.ConnectionPoints.Contains("Outlet"))
         {
            int pntIndex = this.ConnectionPoints.IndexOf(this.ConnectionPoints["Outlet"]);
            if (pntIndex >= 0 && pntIndex < this.ConnectionPoints.Count)
            {
               ConnectionPoint outletPoint = (ConnectionPoint)this.ConnectionPoints[pntIndex].Clone();
               outletPoint.Name = "Underflow";
               this.ConnectionPoints.RemoveAt(pntIndex);
               if (!this.ConnectionPoints.Contains("Underflow"))
                  this.ConnectionPoints.Add(outletPoint);
            }
         }

         // Same swap as above, turning "Separated" into an "Overflow" point under the same
         // duplicate rule.
         if (this.ConnectionPoints.Contains("Separated"))
         {
            int pntIndex = this.ConnectionPoints.IndexOf(this.ConnectionPoints["Separated"]);
            if (pntIndex >= 0 && pntIndex < this.ConnectionPoints.Count)
            {
               ConnectionPoint outletPoint = (ConnectionPoint)this.ConnectionPoints[pntIndex].Clone();
               outletPoint.Name = "Overflow";
               this.ConnectionPoints.RemoveAt(pntIndex);
               if (!this.ConnectionPoints.Contains("Overflow"))
                  this.ConnectionPoints.Add(outletPoint);
            }
         }
         // After a removal, i is decremented so the point that shifted into slot i is checked
         // next. For example, with "Wash Water" at 2 and "Wash" at 3, removing index 2 moves
         // "Wash" to 2, and the loop examines index 2 again.
         for (int i = 0; i < ConnectionPoints.Count; ++i)
         {
				if(ConnectionPoints[i].Name == "Wash Water")
				{
					ConnectionPoints.RemoveAt(i);
					--i;
				}
            else if (ConnectionPoints[i].Name == "Wash")
            {
               ConnectionPoints.RemoveAt(i);
               --i;
            }
         }
         // Runs after all renames and removals so the layout uses the final list.
         this.PositionConnectionPoints();
      }

      #region CycadXml
      public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
      {
         base.XmlProcessUnit(node, doc);

         // The three parameters are appended under the node's ParameterList child.
         CycadXml archive = new CycadXml();
         XmlNode paramNode = node.SelectSingleNode("ParameterList");
         // Percent solids is exported with its unit; the model is exported by enum name and
         // suspended solids as default double text, both with an empty unit.
         archive.AppendXmlParameterNode(paramNode, "Underflow Percent Solids", pcSolids.Percentage, pcSolids.Unit);
         archive.AppendXmlParameterNode(paramNode, "Thickener Model", thickenerModel.ToString(), "");
         archive.AppendXmlParameterNode(paramNode, "Suspended Solids", suspendedSolids.ToString (), "");
      }
      #endregion
      #endregion
   }
}

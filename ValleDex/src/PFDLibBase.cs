using System;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;

using IxdaLio;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;

namespace ValleDex
{
	public class PFDLibBase : Custom2DElement,IPFDLibBase, IUnitDesigners
	{
		private bool						drawAsBlock								 = false;	
		private eDirectionLR				pDirectionLR							 = eDirectionLR.LeftToRight; 	
		private ElementPicture				elementPic								 = null;
		
		private string						text									 = "";			// View text
		
		private eDrawingSelection			drawingSelection						 = eDrawingSelection.Standard;
		private Picture						pic										 = null;
		
		private bool						bUnitDesigners							 = false;
		private UnitDesignerCollection		unitDesigners							 = null;
		
		private bool						fromUnit								 = false;		// flag to say the undo is internal.
		private bool						changed									 = false;		// flag is the undo is captured
		
		private string						unitParameters							 = "";

		/// <summary>
		/// Initializes a new instance of the <see cref="PFDLibBase"/> class.
		/// </summary>
		public PFDLibBase()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PFDLibBase"/> class.
		/// </summary>
		/// <param name="archive">Serialization archive.</param>
		protected PFDLibBase(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}
		
		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive">Archive.</param>
		// Version History
		// 1.0.0.0 Original
		// 1.0.0.1 Removed AffectedAreaOnCondenser
		// 1.0.0.2 Removed OrientationLocationOnColumn
		// 1.0.0.3 Added draw as a block.
		// 1.0.0.4 Move the tool tip data and render data to properties and add a migration to current version.
		// 1.0.0.5 Removed text and font.
		// 1.0.0.6 Added Drawing Selection properties
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			
			// The field order written below must match the version checks in
			// DeserializeObjectInfo; a new field needs a version bump and a matching gated read.
			archive.WriteVersion((byte)1, (byte)0, (byte) 0, (byte) 6);
			archive.Write(drawAsBlock);
			archive.Write((int)pDirectionLR);
			archive.Write(text);
			//The picture object itself is now serialized 
			archive.WriteObject(pic);
			archive.Write((int)drawingSelection);
			
			// The flag goes first so the reader knows whether a collection object follows; with
			// the flag false nothing more is written.
			archive.Write(bUnitDesigners);
			if (bUnitDesigners)
				archive.WriteObject(unitDesigners);
		}
		
		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive">Archive.</param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			int iVersion = archive.ReadVersion((byte)1, (byte)0, (byte) 0, (byte) 6);
			
			drawAsBlock = archive.ReadBoolean();
			pDirectionLR = (eDirectionLR) archive.ReadInt32();
			
			text = archive.ReadString();

			//In CPD build 8814, the picture element is removed and the graphic is drawn from the Picture object directly.
			//Checks the current version number to read in the correct data.
			if (iVersion > DottedVersion.BuildVersion((byte)1, (byte)0, (byte) 0, (byte) 2))//Original was v11.1.0.2
			{
				if(iVersion < DottedVersion.BuildVersion((byte)1, (byte)0, (byte) 0, (byte) 6))
				{
					//If the data was stored to the previous format, read the data in as Element Picture and then store it back to the new format.
					ElementPicture ep1 = archive.ReadObject() as  ElementPicture;
					// A missing ElementPicture or one without an image leaves pic null, and
					// DrawImage then draws nothing.
					if (ep1 != null && ep1.Image != null)
					{
						this.pic = new Picture(ep1.Image, this.BoundingRectangle, this.Opacity);
					}
				}
				else
				{
					this.pic = archive.ReadObject() as  Picture;
				}
			}

			//Introduced in v11.2.0.0 to indicate how to draw the unit on the flowsheet.
			if (iVersion > DottedVersion.BuildVersion((byte)1, (byte)0, (byte) 0, (byte) 3))
				this.drawingSelection = (eDrawingSelection)archive.ReadInt32();


			//Added UnitDesigners Collection.
			if (iVersion > DottedVersion.BuildVersion((byte)1, (byte)0, (byte) 0, (byte) 4))
			{
				this.bUnitDesigners = archive.ReadBoolean();
				if (bUnitDesigners)
					unitDesigners = archive.ReadObject() as UnitDesignerCollection;
			}
		}

		#region X M L
		/// <summary>
		/// Pairs with RaiseXmlPropertyChangedEvent: the before and after snapshots both pass
		/// through UnitParameters, so undo/redo receives the old and new XML as one recordable
		/// change.
		/// </summary>
		public void RaiseXmlPropertyChangingEvent(IPFDLibBase sender, string name)
		{
			// A change is about happen, xml the state prior to the change
			string s = GetXmlUnitParameters(sender);
			
			// fromUnit is set before the snapshot is stored so the UnitParameters setter records
			// the prior state without reapplying it to the unit.
			fromUnit = true;
			UnitParameters = s;
			
			// Tell undo/redo a change is about to happen, do not allow a parameter set as a recordable event.
			changed = true;
		}
		
		/// <summary>
		/// Clearing fromUnit last keeps this store from being read back into the unit; later
		/// assignments, such as those made by undo/redo, reapply the XML.
		/// </summary>
		public void RaiseXmlPropertyChangedEvent(IPFDLibBase sender, string name)
		{
			// A change has happened, xml the state after the change
			UnitParameters = GetXmlUnitParameters(sender);
			
			// Ok, undo/redo has started, time to get out of the way for this event.
			changed = false;
			fromUnit = false;
		}
		
		/// <summary>
		/// Same before-snapshot handling as the property case, used when a collection on the unit
		/// changes.
		/// </summary>
		public void RaiseXmlCollectionChangingEvent(IPFDLibBase sender, string name)
		{
			// A change is about happen, xml the state prior to the change
			string s = GetXmlUnitParameters(sender);

			fromUnit = true;
			UnitParameters = s;
			
			// Tell undo/redo a change is about to happen, do not allow a parameter set as a recordable event.
			changed = true;
		}
		
		public void RaiseXmlCollectionChangedEvent(IPFDLibBase sender, string name)
		{
			// A change has happened, xml the state after the change
			UnitParameters = GetXmlUnitParameters(sender);

			// Ok, undo/redo has started, time to get out of the way for this event.
			changed = false;
			fromUnit = false;
		}
		
		/// <summary>
		/// Builds Project/FlowSheet/UnitOperationList/UnitOp, the path SetUnitParameters reads
		/// back. If sender is not an IProcessUnit the document stays empty and an empty string
		/// comes back.
		/// </summary>
		private string GetXmlUnitParameters(IPFDLibBase sender)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.CreateDocumentFragment();
						
			XmlNode projNode = xmlDoc.CreateElement("Project");
			XmlNode flowSheetNode = xmlDoc.CreateElement("FlowSheet");

			// Create the components node
			XmlNode unitOpListNode = xmlDoc.CreateElement("UnitOperationList");

			XmlElement unitNode = unitOpListNode.OwnerDocument.CreateElement("UnitOp");
			if (sender is IProcessUnit)
			{
				// The snapshot holds one unit, so its number is always 1.
				int iIndex = 1;

				AppendXmlNode(unitNode, "Number", iIndex.ToString());
				AppendXmlNode(unitNode, "ProcessUnitID", (sender as IProcessUnit).ProcessUnitID.ToString());
				
				((IXmlProcessUnitVerbose)sender).XmlProcessUnitWriteVerbose(unitNode, xmlDoc);

				unitOpListNode.AppendChild(unitNode);
				flowSheetNode.AppendChild(unitOpListNode);
				projNode.AppendChild(flowSheetNode);
				xmlDoc.AppendChild(projNode);
			}
			return xmlDoc.InnerXml;
		}
		
		/// <summary>
		/// An empty snapshot is skipped. Any parse or read failure is swallowed, so the unit may
		/// keep some or all of its current values.
		/// </summary>
		private void SetUnitParameters()
		{
			XmlDocument xmlDoc = new XmlDocument();
			if (unitParameters != "")
			{
				try
				{
					xmlDoc.LoadXml(unitParameters);
					XmlNode unitNode = xmlDoc.SelectSingleNode("Project/FlowSheet/UnitOperationList/UnitOp");

					// A missing UnitOp node is ignored, so an empty snapshot document changes
					// nothing.
					if (unitNode!= null && this is IXmlProcessUnitVerbose)
						(this as IXmlProcessUnitVerbose)?.XmlProcessUnitReadVerbose(unitNode);
					
				}
				catch (Exception)
				{
					//All failure will be assigned at a later step.							
				}
			}
		}
		
		public void AppendXmlNode(XmlNode parent, string name, string value)
		{
			XmlElement ele = parent.OwnerDocument.CreateElement(name);
			ele.InnerText = value;
			parent.AppendChild(ele);
		}
		#endregion
		
		#region U N D O / R E D O
		[global::System.ComponentModel.Description("UnitParameters")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string UnitParameters
		{
			get
			{
				return unitParameters;
			}
			set
			{
				// Change events fire only when the text really differs, while the undo replay
				// below runs on every assignment from outside the unit, even with the same value.
				if (unitParameters != value)
				{
					// A change is about happen, notify the windows form's designer to force an Undo/Redo
					RaisePropertyChangingEvent("UnitParameters");

					// 1. Make changes after this line
					// 2. Make changes before the call above, and a lie about the actual change.
					unitParameters = value;
					RaisePropertyChangedEvent("UnitParameters");
				}
				
				// Outside a Raise...Changing/Changed pair the assignment comes from undo/redo or
				// the property grid, so the stored XML is written back to the unit and the page is
				// repainted.
				if (!fromUnit)
					ExecuteUndo();
			}
		}

		private void ExecuteUndo()
		{
			SetUnitParameters();
			if (Page != null)
				Page.Invalidate();
		}
		#endregion

		#region C L O N E
		/// <summary>
		/// Clones the internals.
		/// </summary>
		/// <param name="shallowCopy">Shallow copy.</param>
		/// <param name="resetNontransferableData">Reset nontransferable data.</param>
		protected override void CloneInternals(BaseObject shallowCopy,
												   bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy,
								resetNontransferableData);
			
			// Only copies into another PFDLibBase get the drawing fields.
			if (!(shallowCopy is PFDLibBase))
				return;
			
			(shallowCopy as PFDLibBase).drawAsBlock = this.drawAsBlock;
			(shallowCopy as PFDLibBase).drawingSelection = this.drawingSelection;
			(shallowCopy as PFDLibBase).elementPic = this.elementPic;
		}
		#endregion

		#region D R A W I N G
		/// <summary>
		/// Draws a single element.
		/// </summary>
		/// <param name="engine">Engine.</param>
		protected override void DrawShape(IRenderEngine engine)
		{			
			base.DrawShape(engine);
		}

		protected void DrawImage(IRenderEngine engine)
		{
			if (this.pic != null)
			{
				// The picture follows the element's current bounds on every draw, so moves and
				// resizes need no other sync.
				pic.BoundingRectangle = this.BoundingRectangle;

				Rendering.FillGeometryPrimitive(engine, pic );
			}
		}

		public Picture ElePicture
		{
			get {return this.pic;}
			// Assigning null is ignored; an existing picture can be replaced but not cleared this
			// way.
			set {if (value != null)
				this.pic = value;}
		}

		/// <summary>
		/// Called when the size or position is changing.
		/// </summary>
		/// <param name="e">Empty.</param>
		protected override void OnSizePositionChanging(System.EventArgs e)
		{
			base.OnSizePositionChanging(e);
		}

		/// <summary>
		/// Add this drawing element to the diagram.
		/// </summary>
		/// <param name="document">Document to add to.</param>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

		}
		#endregion

		#region P R O P E R T I E S
		/// <summary>
		/// Gets/sets the text displayed with the icon
		/// </summary>
		/// <value>The phase number as a string</value>
		[Category("Appearance")]
		[Description("Text description that is drawn when the unit is drawn as a block.")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public string Text
		{
			get {return text;}
			set {if(text != value) { RaisePropertyChangingEvent("Text", false); text = value; Invalidate(); RaisePropertyChangedEvent("Text", false);}}
		}

		[Category("Appearance")]
		[Description("Draw the unit as standard, a block, or image.")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public eDrawingSelection DrawingSelection
		{
			get {return drawingSelection;}
			set {if(drawingSelection != value) { RaisePropertyChangingEvent("Drawing Selection"); drawingSelection = value; Invalidate(); RaisePropertyChangedEvent("Drawing Selection");}}
		}

		[Category("Appearance")]
		[Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram")]
		[InvalidateOnChanged(true)]
		public bool DrawAsBlock
		{
			get { return drawAsBlock; }
			set { if (drawAsBlock != value) { RaisePropertyChangingEvent("DrawAsBlock"); drawAsBlock = value; Invalidate(); RaisePropertyChangedEvent("DrawAsBlock"); } }
		}

		[Category("Appearance")]
		[Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public ImageDescriptor Image
		{
			get { if (pic != null)
				return pic.Image;
				else
				return null; 
			}

			// Without a picture there is nothing to hold the image, so the value is ignored.
			set { if (pic != null && pic.Image != value) { pic.Image = value;  } }
		}

		/// <summary>
		/// Gets/sets the visible flag.
		/// </summary>
		/// <value>The visible flag.</value>
		[Category("Appearance")]
		[Description("Visibility")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public new bool Visible
		{
			get {return base.Visible;}
			set {if(base.Visible != value) { RaisePropertyChangingEvent("Visible", false); base.Visible = value; Invalidate(); RaisePropertyChangedEvent("Visible", false); }}
		}
		
		/// <summary>
		/// Gets/sets the element's style.
		/// </summary>
		/// <value>The element's style.</value>
		[Category("Appearance")]
		[Description("Style")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public new Style Style
		{
			get {return base.Style;}
			set {if(Style != value) { RaisePropertyChangingEvent("Style", true); base.Style = value; Invalidate(); RaisePropertyChangedEvent("Style", true); }}
		}
		
		/// <summary>
		/// Gets/sets the element's behavior.
		/// </summary>
		/// <value>The element's behavior.</value>
		[Category("Appearance")]
		[Description("Behaviour")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public new ElementBehavior Behavior
		{
			get {return base.Behavior;}
			set {if(Behavior != value) { RaisePropertyChangingEvent("Behavior", true); base.Behavior = value; Invalidate(); RaisePropertyChangedEvent("Behavior", true); }}
		}
		
		/// <summary>
		/// Gets the geometry layers.
		/// </summary>
		/// <value>All geometry layers.</value>
		[Category("Appearance")]
		[Description("Set the layer to which this drawing element belongs.")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public new ElementLayerCollection Layers
		{
			get {return base.Layers;}
		}	
		
		/// <summary>
		/// Gets/Sets the size.
		/// </summary>
		/// <value>
		/// Size of the element.
		/// </value>
		[Category("Appearance")]
		[Description("Size")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public new Size2D Size
		{
			get {return base.Size;}
			set {if(base.Size != value) { RaisePropertyChangingEvent("Element Size", false); base.Size = value; Invalidate(); RaisePropertyChangedEvent("Element Size", false); }}
		}
		
		/// <summary>
		/// Gets/sets the element's position on the flowsheet.
		/// </summary>
		[Category("Appearance")]
		[Description("Centre")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public new Point2D Centre
		{
			get {return this.BoundingRectangle.Center;}
		}
		
		/// <summary>
		/// Gets/Sets the opacity.
		/// </summary>
		/// <value>
		/// Opacity of the element.
		/// </value>
		[Category("Appearance")]
		[Description("Opacity")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public new float Opacity
		{
			get {return base.Opacity;}
			set {if(base.Opacity != value) { RaisePropertyChangingEvent("Opacity", false); base.Opacity = value; Invalidate(); RaisePropertyChangedEvent("Opacity", false); }}
		}
				
		/// <summary>
		/// Gets/Sets the point that the element is anchored to when its bounding rectangle is transformed.
		/// </summary>
		/// <value>
		/// The point that the element is anchored to.
		/// </value>
		[Category("Appearance")]
		[Description("Pinpoint")]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public new ElementPinPoint PinPoint
		{
			get {return base.PinPoint;}
			set {if(base.PinPoint != value) { RaisePropertyChangingEvent("Pinpoint", false); base.PinPoint = value; Invalidate(); RaisePropertyChangedEvent("Pinpoint", false); }}
		}
		#endregion

		/// <summary>
		/// Draws only in Block mode: a filled and outlined rectangle with the unit's Text centred
		/// inside it. The graphics state is saved before the rotation transform and restored after,
		/// so later drawing is not affected by it.
		/// </summary>
		public void DrawAsABlock(IRenderEngine engine)
		{
			if (DrawingSelection == eDrawingSelection.Block)
			{
				Rendering.FillGeometryPrimitive(engine, this.BoundingRectangle);
				Rendering.DrawGeometryPrimitive(engine, this.BoundingRectangle);
			
				IRenderGraphics graphics = engine.Graphics;
				// The rotation angle is zero, so the queued transform leaves the text upright.
				Angle angle = new Angle(0, AngleUnitType.Degree);

				//Save
				IRenderGraphicsState state = graphics.SaveState();

				//Rotate text
				TransformOperationQueue transforms = new TransformOperationQueue();
				Point2D rotationCentre = new Point2D();
				ParagraphText pt = new ParagraphText(this.Text, Rectangle2D.Empty);
				if (pt != null)
				{
					Size2D size = Rendering.MeasureString(engine, pt.Text);
					Rectangle2D boundShape = new Rectangle2D(this.BoundingRectangle.Center.X - (size.Width / 2), this.BoundingRectangle.Center.Y - (size.Height / 2), (IMeasurementUnit)size.Width, (IMeasurementUnit)size.Height);//the Text Element being rotated
				
					pt.BoundingRectangle = this.BoundingRectangle;
					rotationCentre = pt.BoundingRectangle.Center;
										
					transforms.Enqueue(new TransformRotate(angle, rotationCentre));

					graphics.Transform = transforms.GetCompositeMatrix(graphics.UnitType);

					Point2D newTop = new Point2D();	
	
					newTop.X = pt.BoundingRectangle.Center.X;
					newTop.Y = pt.BoundingRectangle.Center.Y;
	
					newTop = GetTransformedPoint(newTop);

					// The text box takes the element's full size, centred on the transformed
					// centre point.
					boundShape = new Rectangle2D(newTop.X - (this.BoundingRectangle.Width / 2),
												 newTop.Y - (this.BoundingRectangle.Height / 2), 
												 (IMeasurementUnit)this.BoundingRectangle.Width,
												 (IMeasurementUnit)this.BoundingRectangle.Height);//the Text Element being rotated

					pt.BoundingRectangle = boundShape;

					CoordinateConverter.WorldToPage(this, pt).RenderFill(graphics);
				}

				//Restore
				graphics.RestoreState(state);
				return;
			}

		}

		public void PositionConnectionPointsDrawAsABlock()
		{
			if (DrawingSelection == eDrawingSelection.Block)
			{
				Point2D point = new Point2D();

				// Both differences are zero, so every offset set below is the origin.
				point.X = BoundingRectangle.Left - BoundingRectangle.Left;
				point.Y = BoundingRectangle.Top - BoundingRectangle.Top;

				if (ConnectionPoints.Contains("Inlet"))
				{
					ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Hadron;
					ConnectionPoints["Inlet"].Offset = (Point2DExtended)(point);
				}
				if (ConnectionPoints.Contains("Outlet"))
				{
					ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Quark;
					ConnectionPoints["Outlet"].Offset = (Point2DExtended)(point);
				}


				// This second pass overwrites the first, so in the end Inlet gets Quark and Outlet
				// gets Hadron.
				if (ConnectionPoints.Contains("Inlet"))
				{
					ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Quark;
					ConnectionPoints["Inlet"].Offset = (Point2DExtended)(point);
				}
				if (ConnectionPoints.Contains("Outlet"))
				{
					ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Hadron;
					ConnectionPoints["Outlet"].Offset = (Point2DExtended)(point);
				}
			}
		}

		protected override void OnInvalidated(EventArgs e)
		{
			base.OnInvalidated(e);
		}

		protected virtual void PositionConnectionPoints()
		{
		}

		protected override void OnConnectedToPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			base.OnConnectedToPlugPoint(connectionPoint, plugPoint);
			
			// An outlet may hold only one stream unless the unit is a splitter or distributor. The
			// new plug point is removed after the warning, which leaves the first connection in
			// place.
			if (connectionPoint.Type == ConnectionPointType.Outlet && connectionPoint.Connections.Count > 1 && !(this is IStreamSplitter) && !(this is IStreamDistributor))
			{
				// Message box to warn the user that adding a stream to anything but the first outlet of a process block is not permitted
				MessageBox.Show("Adding more than one stream to an outlet connection point is not allowed. Please disconnect the stream.", "Error", MessageBoxButtons.OK);
				
				if (connectionPoint.Connections.Contains(plugPoint))
					connectionPoint.Connections.Remove(plugPoint);
			}
		}

		[Browsable(false)]
		public override String Tooltip
		{
			get
			{
				return Description;
			}
		}

		[Category("Calculation")]
		[Description("UnitDesigners.")]
		public virtual UnitDesignerCollection UnitDesigners
		{
			get
			{
				// The collection is made on first read and the flag is raised so it is saved; a
				// disposed or disposing element gets null instead.
				if (unitDesigners == null && !Disposed && !Disposing)
				{
					unitDesigners = new UnitDesignerCollection(this as global::IxdaLio.DrariRix.Element);
					bUnitDesigners = true;
				}
				return unitDesigners;
			}
		}
	}
}

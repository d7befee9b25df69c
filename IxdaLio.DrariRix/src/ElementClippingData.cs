/*
 * Keeps a copy of an element together with copies of its layers and master layer, so the element
 * can be recreated elsewhere with its layer memberships rebuilt. Each paste method clones the
 * stored element and inserts it at a caller-tracked index. It then calls PasteReferencedObjects,
 * which needs the element already on a page, and finishes with FinalizeForContainer. Serialize and
 * Deserialize handle the ID, element, layer collection and master layer in the same order.
 */
using System;
using System.ComponentModel;

using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix {
    /// <summary>
    /// Element Clipping Data class.
    /// </summary>
    [
    Description( "Element Clipping Data class." )
    ]
    public class ElementClippingData : ICloneable, IReferenceSerialization {
        /// <summary>
        /// The deserializing flag for deserialization.
        /// </summary>
        [Description("The deserializing flag for deserialization.")]
        private bool deserializing = false;

        /// <summary>
        /// The element for this clipping.
        /// </summary>
        [Description("The element for this clipping.")]
        private Element element;

        /// <summary>
        /// The master layer.
        /// </summary>
        [Description("The master layer.")]
        private Layer masterLayer;

        /// <summary>
        /// The unique object ID for this object.
        /// </summary>
        [Description("The unique object ID for this object.")]
        private Guid objectId = Guid.Empty;

        /// <summary>
        /// The collection of referenced layers.
        /// </summary>
        [Description("The collection of referenced layers.")]
        private SimpleLayerCollection referencedLayers;
		
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public ElementClippingData() {
            // Only a fresh ID is assigned here; element, referencedLayers and masterLayer stay
            // null until Clone or Deserialize sets them.
            this.objectId = Guid.NewGuid();
        }
		
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public ElementClippingData( Element element ) {
            this.objectId = Guid.NewGuid();
            // The results of Clone are stored, not the passed references.
            this.element = element.Clone() as Element;
            // referencedLayers is non-null after this constructor even when the element has no
            // layers, so PasteReferencedObjects can iterate it.
            this.referencedLayers = new SimpleLayerCollection();
            if ( element.LayerCount > 0 ) {
                foreach ( Layer layer in element.Layers ) {
                    this.referencedLayers.Add( layer.Clone() as Layer );
                }
            }
            if ( element.MasterLayer != null ) {
                this.masterLayer = element.MasterLayer.Clone() as Layer;
            }
        }
		
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public ElementClippingData( StructuredDeserializationArchive archive ) {
        }

        /// <summary>
        /// Implements ICloneable.Clone to allow cloning of this object.
        /// </summary>
        [Description("Implements ICloneable.Clone to allow cloning of this object.")]
        public object Clone() {
            // The copy gets its own new objectId from the parameterless constructor, not this
            // instance's ID.
            ElementClippingData elementClippingData = new ElementClippingData();
            // Clone needs element set: on an instance built by the parameterless constructor and
            // never deserialized, element is null and this call throws NullReferenceException.
            elementClippingData.element = this.element.Clone() as Element;
            if ( this.referencedLayers != null ) {
                elementClippingData.referencedLayers = this.referencedLayers.Clone() as SimpleLayerCollection;
            }
            if ( this.masterLayer != null ) {
                elementClippingData.masterLayer = this.masterLayer.Clone() as Layer;
            }
            return elementClippingData;
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        [Description("Deserializes the object using the given archive.")]
        public void Deserialize( StructuredDeserializationArchive archive ) {
            int formatVersion = archive.ReadVersion( 1, 0, 0, 1 );

            this.objectId = archive.ReadGuid();
            this.element = archive.ReadObject() as Element;

            if ( formatVersion < DottedVersion.BuildVersion( 1, 0, 0, 1 ) ){
                if ( archive.ReadBoolean() == true ){
                    int layerCount = archive.ReadInt32();
                    Layer oldMasterLayer = archive.ReadObject() as Layer;
                    for ( int n = 0; n < layerCount; n++ ) {
                        Layer layer = archive.ReadObject() as Layer;
                    }
                }
            }

            this.referencedLayers = archive.ReadObject() as SimpleLayerCollection;
            this.masterLayer = archive.ReadObject() as Layer;
        }

        /// <summary>
        /// The deserializing flag for the object.
        /// </summary>
        [
        Browsable(false),
        Description("The deserializing flag for the object.")
        ]
        public bool Deserializing {
            get {
                return this.deserializing;
            }
            set {
                this.deserializing = value;
            }
        }

        /// <summary>
        /// The Element for this element data.
        /// </summary>
        [
        Hookable(false),
        Description("The Element for this element data.")
        ]
        public Element Element {
            get {
                return this.element;
            }
        }

        /// <summary>
        /// The master Layer for the element.
        /// </summary>
        [
        Hookable(false),
        Description("The master Layer for the element.")
        ]
        public Layer MasterLayer {
            get {
                return this.masterLayer;
            }
        }

        /// <summary>
        /// The unique object ID for the object.
        /// </summary>
        [
        Browsable(false),
        Description("The unique object ID for the object.")
        ]
        public Guid ObjectId {
            get {
                return this.objectId;
            }
        }

        /// <summary>
        /// Pastes the element clipping to the given page.
        /// </summary>
        [Description("Pastes the element clipping to the given page.")]
        public virtual Element Paste( Page page, ref int index ) {
            // Cloning on every paste leaves the stored element untouched, so one clipping can be
            // pasted many times.
            Element newElement = this.Element.Clone() as Element;
            // The element must be added before PasteReferencedObjects, which reads newElement.Page
            // and throws if it is null. The index is used and then incremented through ref, so
            // several pastes in a row land at consecutive positions, for example 3, 4, 5.
            PageFunctionality.AddElementToPage( page, newElement, index++, false );

            this.PasteReferencedObjects( newElement );

            newElement.FinalizeForContainer( page );

            return newElement;
        }

        /// <summary>
        /// Pastes the referenced objects for the newly pasted element object.
        /// </summary>
        [Description("Pastes the referenced objects for the newly pasted element object.")]
        public virtual void PasteReferencedObjects( Element newElement ) {
            // Needs a non-null element that is already on a page; only the stored layer copies are
            // read here, not the stored element.
            if ( newElement == null ) {
                throw new ArgumentNullException( "newElement" );
            }
            Page page = newElement.Page;
            if ( page == null ) {
                throw new ArgumentException( "Element must be on a page for this method to execute.", "newElement" );
            }

            // Each referenced layer is matched by name against the page's layers, and the first
            // match is reused. A clipping layer named "Notes" joins an existing page layer "Notes"
            // instead of creating a second one. Only when no name matches is a clone appended to
            // the page.
            foreach ( Layer layer in this.ReferencedLayers ) {
                Layer newLayer = null;
                foreach ( Layer oldLayer in page.Layers ) {
                    if ( oldLayer.Name == layer.Name ) {
                        newLayer = oldLayer;
                        break;
                    }
                }
                if ( newLayer == null ) {
                    newLayer = layer.Clone() as Layer;
                    // The lock flag is cleared while the layer is added to the page and then set
                    // back, so the page ends up with the layer's original lock state.
                    bool lockedFlag = newLayer.Locked;
                    newLayer.Locked = false;
                    page.Layers.Add( newLayer );
                    newLayer.Locked = lockedFlag;
                }
                // The same clear, add and restore pattern wraps adding the layer to the element;
                // referenced layers are added here without a Contains check.
                bool wasLocked = newLayer.Locked;
                newLayer.Locked = false;
                newElement.Layers.Add( newLayer );
                newLayer.Locked = wasLocked;
            }
            // The master layer is looked up among the page's existing layers by name; if no layer
            // with that name is on the page, a copy of the master layer is added to the page. The
            // element is put on its master layer if it is not on it yet.
            if ( this.masterLayer != null ) {
                Layer newMasterLayer = null;
                foreach ( Layer oldLayer in page.Layers ) {
                    if ( oldLayer.Name == this.MasterLayer.Name ) {
                        newMasterLayer = oldLayer;
                        break;
                    }
                }
                if ( newMasterLayer == null ) {
                    newMasterLayer = this.MasterLayer.Clone() as Layer;
                    bool masterLockedFlag = newMasterLayer.Locked;
                    newMasterLayer.Locked = false;
                    page.Layers.Add( newMasterLayer );
                    newMasterLayer.Locked = masterLockedFlag;
                }
                // This check stops the master layer from being added twice when a referenced layer
                // with the same name already resolved to this page layer.
                if ( !newElement.Layers.Contains( newMasterLayer ) )
                    newElement.Layers.Add( newMasterLayer );

                newElement.MasterLayer = newMasterLayer;
            }
        }
		
        /// <summary>
        /// Pastes the element clipping to the given page.
        /// </summary>
        [Description("Pastes the element clipping to the given page.")]
        public virtual Element PasteToContainer( ElementContainer container, ref int index ) {
            Element newElement = this.Element.Clone() as Element;
            // The stored location is converted by the container's WorldToContainer before
            // insertion; the cast needs the container to implement IElementContainer.
            newElement.Location = ( ( IElementContainer ) container ).WorldToContainer( newElement.Location );
            ElementFunctionality.AddElementToContainer( container, newElement, index++, false );

            // After AddElementToContainer, newElement.Page must be set, or PasteReferencedObjects
            // throws ArgumentException.
            this.PasteReferencedObjects( newElement );

            newElement.FinalizeForContainer( container );

            return newElement;
        }
		
        /// <summary>
        /// Pastes the element clipping to the given page.
        /// </summary>
        [Description("Pastes the element clipping to the given page.")]
        public virtual Element PasteWithOffset( Page page, ref int index, Point2D offset ) {
            Element newElement = this.Element.Clone() as Element;
            if ( !offset.IsEmpty ) {
                // BypassMoveCheck stays on for the trial checks and the move, and the finally
                // block turns it off even if CanMove or Move throws.
                newElement.BypassMoveCheck = true;
                try {
                    // When the full offset is refused, an X-only move is tried first and then a
                    // Y-only move, by setting the other component to MeasurementUnit.Empty. For an
                    // offset of (10, 4) where only horizontal movement is allowed, Y becomes Empty
                    // and the element moves 10 along X. If neither single-axis move is allowed,
                    // the full offset still goes to Move.
                    if ( newElement.CanMove( offset.X, offset.Y ) == false ) {
                        if ( newElement.CanMove( offset.X, MeasurementUnit.Empty ) == true ) {
                            offset.Y = MeasurementUnit.Empty;
                        }
                        else if ( newElement.CanMove( MeasurementUnit.Empty, offset.Y ) == true ) {
                            offset.X = MeasurementUnit.Empty;
                        }
                    }
                    newElement.Move( offset.X, offset.Y );
                }
                finally {
                    newElement.BypassMoveCheck = false;
                }
            }

            // From here the steps match Paste: insert at the index and increment it, rebuild the
            // layers, then finalize.
            PageFunctionality.AddElementToPage( page, newElement, index++, false );

            this.PasteReferencedObjects( newElement );

            newElement.FinalizeForContainer( page );

            return newElement;
        }
		
        /// <summary>
        /// The SimpleLayerCollection of referenced layers for the element.
        /// </summary>
        [
        Hookable(false),
        MergableProperty(false),
        Description("The SimpleLayerCollection of referenced layers for the element.")
        ]
        public SimpleLayerCollection ReferencedLayers {
            get {
                return this.referencedLayers;
            }
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        [Description("Serializes the object using the given archive.")]
        public void Serialize( StructuredSerializationArchive archive ) {
            archive.WriteVersion( 1, 0, 0, 1 );

            archive.Write( this.objectId );
            archive.WriteObject( this.element );

            archive.WriteObject( this.referencedLayers );
            archive.WriteObject( this.masterLayer );
        }
    }
}

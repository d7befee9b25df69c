/*
 * Group is an element container whose bounding rectangle can follow its children: the add, remove,
 * resize, visibility and refresh handlers call NormalizeBoundingRectangle(false) only when the
 * group is not deserializing, NormalizeAutomatically is on and collection-changed events are not
 * delayed. During Undo or Redo the resize, visibility and refresh handlers skip that call, while
 * add and remove still normalize and then also walk up the enclosing groups. Changes to a local
 * basic style property are pushed by reflection into each child's style. The
 * NormalizeAutomatically flag is carried through cloning and through versioned serialization.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	public class Group : ElementContainer, ITraversableHierarchicalObject
	{
		private bool normalizeAutomatically;

		/*Constructor
		=======================================*/
		public Group()
		: base()
		{
			this.normalizeAutomatically = true;
		}

		public Group(Rectangle2D boundingRect)
			: base(boundingRect)
		{
			this.normalizeAutomatically = true;
		}

        [Description( "Constructor." )]
		protected Group( StructuredDeserializationArchive archive )
			: base( archive )
		{
			this.normalizeAutomatically = true;
		}

		/*Event Methods
		=======================================*/
		public virtual bool CanUngroup()
		{
			// A group can be ungrouped only if it is unlocked and CanRemove allows its removal.
			if ( this.Locked )
				return false;
			if ( !this.CanRemove() )
				return false;
			return true;
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// The type test keeps cloning working when the copy is not a Group; only then is the
			// flag transferred.
			if ( shallowCopy is Group )
			{
				Group group = shallowCopy as Group;
				group.normalizeAutomatically = this.NormalizeAutomatically;
			}
		}

        [Description( "Deserializes the object info part for the element." )]
		protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive )
		{
			base.DeserializeObjectInfo( archive );

			// Get the serialized object's version.
			int version = archive.ReadVersion( 1, 0, 0, 1 );

			// Current build.
			if ( version > DottedVersion.BuildVersion( 1, 0, 0, 0 ) )
			{
				this.normalizeAutomatically = archive.ReadBoolean();
			}
			else
				this.normalizeAutomatically = false;
		}

		public override void Dissolve()
		{
			// An empty group has nothing to ungroup, so it simply detaches itself from its
			// container.
			if ( this.Elements.Count == 0 )
			{
				this.Container = null;
				return;
			}

			Page page = this.Page;
			// The selection is copied before UngroupElement runs, so later changes to the page's
			// selection do not alter this snapshot.
			SimpleElementCollection selectedElements = page != null ? new SimpleElementCollection( this.Page.SelectedElements ) : null;
			
			ElementFunctionality.UngroupElement( this );

			if ( selectedElements != null )
			{
				// Walking backwards lets RemoveAt drop elements that are no longer on the same
				// page without skipping the next entry.
				for ( int slot = selectedElements.Count - 1; slot >= 0; slot-- )
				{
					if ( selectedElements[slot].Page != page )
						selectedElements.RemoveAt( slot );		
				}
				// The surviving elements are reselected; if none remain, the page's selection is
				// cleared.
				if ( selectedElements.Count > 0 )
					PageFunctionality.SelectElements( selectedElements );
				else
					PageFunctionality.ClearElementSelections( page );
			}
		}

		protected override void OnAddElement( Element element )
		{
			if ( element == null )
				throw new ArgumentNullException( "element" );

			base.OnAddElement( element );

			// Normalization is skipped while loading, when the flag is off, or while
			// collection-changed events are held back.
			if 
				( 
					!this.Deserializing &&
					this.NormalizeAutomatically &&
					!this.Elements.IsCollectionChangedEventDelayed
				)
			{
				Document document = this.Document;
				
				if ( document != null )
					document.RecordingActions = false;	// to let regular events happen
				
				try
				{
					this.NormalizeBoundingRectangle( false );
				}

				finally
				{
					if ( document != null )
						document.RecordingActions = true;	// to let regular events happen
				}

				if ( this.Application != null )
				{
					if (
						this.Application.CurrentInteractiveOperation == InteractiveOperation.Undo ||
						this.Application.CurrentInteractiveOperation == InteractiveOperation.Redo
						)
					{
						// During Undo or Redo each enclosing Group that has the flag on is
						// normalized too; for a group nested two levels deep, both ancestors are
						// visited, innermost first.
						for ( Group parentGroup = Container as Group; parentGroup != null; parentGroup = parentGroup.Container as Group )
						{
							if ( parentGroup.NormalizeAutomatically )
								parentGroup.NormalizeBoundingRectangle( false );
						}
					}
				}
			}
		}

		protected override void OnCollectionChanged( BaseObject source, CollectionChangeEventArgs e )
		{
			// Only events raised by this group's own Elements collection are considered.
			if ( !this.Deserializing && ( source == this.Elements ) )
			{
				// A Refresh action with a null element signals a change to the whole collection
				// rather than to one member.
				if (	
						!this.Deserializing &&
						(e.Action == CollectionChangeAction.Refresh) &&
						( e.Element == null ) &&
						this.NormalizeAutomatically
					)
				{
					if (	( this.Application == null ) ||
						((this.Application.CurrentInteractiveOperation != InteractiveOperation.Undo) &&
						(this.Application.CurrentInteractiveOperation != InteractiveOperation.Redo))
						)

						this.NormalizeBoundingRectangle( false );
				}
			}

			base.OnCollectionChanged( source, e );
		}

		protected override void OnElementSizePositionChanged( Element element )
		{
			base.OnElementSizePositionChanged( element );

			// The Container check limits this to direct children, so changes deeper in the
			// hierarchy are ignored here.
			if 
				(
					!this.Deserializing &&
					( element.Container == this ) &&
					this.NormalizeAutomatically &&
					!this.Elements.IsCollectionChangedEventDelayed
				)
			{
				if (	( this.Application == null ) ||
					((this.Application.CurrentInteractiveOperation != InteractiveOperation.Undo) &&
					(this.Application.CurrentInteractiveOperation != InteractiveOperation.Redo))
					)

					this.NormalizeBoundingRectangle( false );
			}
		}
		
		protected override void OnElementVisibilityChanged( Element element )
		{
			// Don't do anything if we belong to a page (and the Page.Load function is running).
			if ( !this.Deserializing &&
				( element.Container == this ) &&
				this.NormalizeAutomatically &&
				!this.Elements.IsCollectionChangedEventDelayed
				)
			{
				if (	( this.Application == null ) ||
					((this.Application.CurrentInteractiveOperation != InteractiveOperation.Undo) &&
					(this.Application.CurrentInteractiveOperation != InteractiveOperation.Redo))
					)

					this.NormalizeBoundingRectangle( false );
			}
		}
	
		/// <summary>
		/// Mirrors OnAddElement: the base handler runs first, then normalization with action
		/// recording switched off, and during Undo or Redo the enclosing groups.
		/// </summary>
		protected override void OnRemoveElement( Element element )
		{
			if ( element == null )
				throw new ArgumentNullException( "element" );

			base.OnRemoveElement( element );

			if (
				!this.Deserializing &&
				this.NormalizeAutomatically &&
				!this.Elements.IsCollectionChangedEventDelayed
				)
			{
				Document document = this.Document;
				
				if ( document != null )
					document.RecordingActions = false;	// to let regular events happen
				
				try
				{
					this.NormalizeBoundingRectangle( false );
				}

				finally
				{
					if ( document != null )
						document.RecordingActions = true;	// to let regular events happen
				}

				if ( this.Application != null )
				{
					if (
						this.Application.CurrentInteractiveOperation == InteractiveOperation.Undo ||
						this.Application.CurrentInteractiveOperation == InteractiveOperation.Redo
						)
					{
						for ( Group parentGroup = Container as Group; parentGroup != null; parentGroup = parentGroup.Container as Group )
						{
							if ( parentGroup.NormalizeAutomatically )
								parentGroup.NormalizeBoundingRectangle( false );
						}
					}
				}
			}
		}
		
		protected override void OnStyleChanged( object sender, StylePropertyValueChangedEventArgs e )
		{
			if ( !this.Deserializing )
			{
				if ( (this.Application == null) || (this.Application.CurrentInteractiveOperation != InteractiveOperation.Undo && this.Application.CurrentInteractiveOperation != InteractiveOperation.Redo) )
				{
					// If the source is a local basic style property,
					// and this object has the same style,
					// then transfer the value to elements without a style property.
					BaseStyleProperty source = e.Source;
				
					// Values are pushed down only for a local basic-type property that belongs to
					// this group's own style tree.
					if ( ( source is IBasicTypeStyleProperty ) && ( (IBasicTypeStyleProperty)source ).IsLocal && BaseStyleProperty.IsDescendantStyleProperty( this.Style, source ) )
					{
						object value = ((IBasicTypeStyleProperty)source).Current;
						ArrayList parentHierarchy = new ArrayList();
						
						// Collects names from the changed property up to, but not including, the
						// root. For a source C under B under root A, the list is C then B.
						for ( BaseStyleProperty parent = source; parent.Parent != null; parent = parent.Parent )
							parentHierarchy.Add( parent.Name );

						// Walk the style property hierarchy, setting the embedded values.
						foreach ( Element element in this.Elements )
						{
							BaseStyleProperty currentParent = element.Style;
														
							// Walks the names from the last one back to the first: for C, B it
							// reads property B from the child's style, then sets property C on
							// that object to the new value.
							for ( int slot = parentHierarchy.Count - 1; slot >= 0; slot-- )
							{
								string parentName = (string)parentHierarchy[slot];
								PropertyInfo parentInfo = currentParent.GetType().GetProperty( parentName );

								// A child style that lacks a property of the same name stops the
								// whole update with an exception.
								if ( parentInfo == null )
									throw new Exception( "Failed to find style property " + parentName );

								if ( slot > 0 )
									currentParent = (BaseStyleProperty)parentInfo.GetValue( currentParent, null );
								else
									parentInfo.SetValue( currentParent, value, null );
							}
						}
					}
				}
			}

			// Call base last, since there are many checks for history...
			base.OnStyleChanged (sender, e);
		}

        [Description( "Serializes the object info part for the element." )]
		protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
		{
			base.SerializeObjectInfo( archive );

			// The version must be written before the flag, because DeserializeObjectInfo reads the
			// version first to decide whether a flag follows.
			archive.WriteVersion( 1, 0, 0, 1 );
			archive.Write( normalizeAutomatically );
		}

		/*Properties
		=======================================*/
		[Browsable(false)]
		[ReadOnly(true)]
		public override bool DissolveWhenEmpty
		{
			get
			{
				// Always true, so Dissolve can be invoked once the group has no children.
				return true;
			}
		}

        [Category( "Behavior" )]
		[Recordable( true )]
		[DefaultValue( true )]
        [Description( "Flag that specifies whether the bounding rectangle will be automatically normalized each time there is an event that could result in change to the overall size of the contained elements." )]
		public bool NormalizeAutomatically
		{
			get
			{
				return this.normalizeAutomatically;
			}
			set
			{
				// Assigning the current value does nothing. Otherwise the changing event comes
				// before the update and the changed event after it.
				if ( normalizeAutomatically != value )
				{
					this.RaisePropertyChangingEvent( "NormalizeAutomatically" );

					normalizeAutomatically = value;

					// Turning the flag on normalizes at once, unless collection-changed events are
					// being delayed.
					if (
						this.normalizeAutomatically &&
						!this.Elements.IsCollectionChangedEventDelayed
						)
						this.NormalizeBoundingRectangle( false );

					this.RaisePropertyChangedEvent( "NormalizeAutomatically" );
				}
			}
		}

        /*Virtual Properties
		=======================================*/
		[InvalidateOnChanging(true)]
		[InvalidateOnChanged(true)]
		public override Style Style
		{
			get
			{
				return base.Style;
			}
			set
			{
				// Check whether we were using a temporary style.
				bool usingTemporaryStyle = this.UsingTemporaryStyle;
						
				base.Style = value;

				// Child styles are not touched during style initialization or deserialization.
				if ( !this.InitializingStyle && !Deserializing )
				{
					foreach ( Element element in this.Elements )
					{
						// If the group was using a temporary style, only children that also use a
						// temporary style are included; otherwise every child is. For each one,
						// CopyValue is called on the group's new style with the child's style.
						if ( !usingTemporaryStyle || element.UsingTemporaryStyle )
							this.Style.CopyValue( element.Style );
					}
				}
			}
		}
	}
}

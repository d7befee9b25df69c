#region Namespaces

using System;
using System.ComponentModel;
using System.Threading;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Property Editor Utility class.
	/// </summary>
	[Description("Property Editor Utility class.")]
	public class PropertyEditorUtility
	{
		#region Constructors
		
		#region PropertyEditorUtility()

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private PropertyEditorUtility()
		{
		}

		#endregion

		#endregion
		
		#region Events
		
		#region EndPropertyEdit
		
		/// <summary>
		/// The end property edit event.
		/// </summary>
		[Description("The end property edit event.")]
		public static event EventHandler EndPropertyEdit
		{
			// This is a lock-free add. The combine is retried until no other thread has replaced
			// the delegate between the read and the CompareExchange.
			add
			{
				// This is the first snapshot. Each failed exchange hands back the current value,
				// which becomes the next snapshot.
				EventHandler handlerToAdd = endPropertyEdit;
				EventHandler originalValue;
				do
				{
					originalValue = handlerToAdd;
					EventHandler newValue = (EventHandler) Delegate.Combine(originalValue, value);
					handlerToAdd = Interlocked.CompareExchange(ref endPropertyEdit, newValue, originalValue);
				}
				while (handlerToAdd != originalValue);
			}
			
			// This is a lock-free remove using the same retry loop as add. Removing a handler that
			// was never added leaves the delegate unchanged.
			remove
			{
				EventHandler handlerToRemove = endPropertyEdit;
				EventHandler originalValue;
				do
				{
					originalValue = handlerToRemove;
					EventHandler newValue = (EventHandler) Delegate.Remove(originalValue, value);
					handlerToRemove = Interlocked.CompareExchange(ref endPropertyEdit, newValue, originalValue);
				}
				while (handlerToRemove != originalValue);
			}
		}

		#endregion
		
		#region StartPropertyEdit
		
		/// <summary>
		/// The start property edit event.
		/// </summary>
		[Description("The start property edit event.")]
		public static event EventHandler StartPropertyEdit
		{
			// This is the same compare-exchange retry as EndPropertyEdit.
			add
			{
				EventHandler handlerToAdd = startPropertyEdit;
				EventHandler originalValue;
				do
				{
					originalValue = handlerToAdd;
					EventHandler newValue = (EventHandler) Delegate.Combine(originalValue, value);
					handlerToAdd = Interlocked.CompareExchange(ref startPropertyEdit, newValue, originalValue);
				}
				while (handlerToAdd != originalValue);
			}
			
			// This is the same compare-exchange retry as the EndPropertyEdit remove.
			remove
			{
				EventHandler handlerToRemove = startPropertyEdit;
				EventHandler originalValue;
				do
				{
					originalValue = handlerToRemove;
					EventHandler newValue = (EventHandler) Delegate.Remove(originalValue, value);
					handlerToRemove = Interlocked.CompareExchange(ref startPropertyEdit, newValue, originalValue);
				}
				while (handlerToRemove != originalValue);
			}
		}

		#endregion
				
		#endregion
		
		#region Methods
		
		#region RaiseEndPropertyEditEvent()

		/// <summary>
		/// Raises the EndPropertyEdit event.
		/// </summary>
		[Description("Raises the EndPropertyEdit event.")]
		public static void RaiseEndPropertyEditEvent()
		{
			// check that the event is not null
			if ( endPropertyEdit != null )
			{
				// raise the property edit event
				endPropertyEdit(null, EventArgs.Empty);
			}
		}

		#endregion

		#region RaiseStartPropertyEditEvent()

		/// <summary>
		/// Raises the StartPropertyEdit event.
		/// </summary>
		[Description("Raises the StartPropertyEdit event.")]
		public static void RaiseStartPropertyEditEvent()
		{
			// check that the event is not null
			if ( startPropertyEdit != null )
			{
				// raise the property edit event
				startPropertyEdit(null, EventArgs.Empty);
			}
		}
		
		#endregion
		
		#endregion
		
		#region Fields
		
		#region endPropertyEdit

		/// <summary>
		/// The handlers for the end property edit event.
		/// </summary>
		private static EventHandler endPropertyEdit;

		#endregion
		
		#region startPropertyEdit

		/// <summary>
		/// The handlers for the start property edit event.
		/// </summary>
		private static EventHandler startPropertyEdit;

		#endregion
		
		#endregion
	}
}

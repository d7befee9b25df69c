/*
 * A menu item that stores a base object and an event name next to the text and click handler it
 * passes to its base, and exposes both read-only; constructors differ only in whether the display
 * text is the event name and whether an image is set.
 */
using System;
using System.Drawing;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Event Menu Item class.
	/// </summary>
	[System.ComponentModel.Description( "Event Menu Item class.")]
	public class EventMenuItem : CoolMenuItem
	{
		private BaseObject baseObject;
		private string eventName;

		/// <summary>
		/// The event name doubles as the displayed text, and no image is set.
		/// </summary>
		public EventMenuItem( BaseObject baseObject, string eventName, EventHandler onClick)
			: base( eventName, onClick)
		{
			this.baseObject = baseObject;
			this.eventName = eventName;
		}

		public EventMenuItem( BaseObject baseObject, string eventName, Image imageIncoming, EventHandler onClick)
			: base( eventName, onClick)
		{
			this.baseObject = baseObject;
			this.eventName = eventName;
			this.ImageMenuItem = imageIncoming;
		}

		/// <summary>
		/// Here the displayed text can differ from the stored event name.
		/// </summary>
		public EventMenuItem( BaseObject baseObject, string eventName, string text, EventHandler onClick)
			: base( text, onClick)
		{
			this.baseObject = baseObject;
			this.eventName = eventName;
		}

		/// <summary>
		/// The image is assigned only after the base constructor has run.
		/// </summary>
		public EventMenuItem( BaseObject baseObject, string eventName, string text, Image imageIncoming, EventHandler onClick)
			: base( text, onClick)
		{
			this.baseObject = baseObject;
			this.eventName = eventName;
			this.ImageMenuItem = imageIncoming;
		}

		public BaseObject BaseObject
		{
			get
			{
				return baseObject;
			}
		}

		public string EventName
		{
			get
			{
				return eventName;
			}
		}
	}
}

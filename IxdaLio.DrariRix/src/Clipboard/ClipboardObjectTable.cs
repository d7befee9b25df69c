using System;
using System.Collections;

namespace IxdaLio.DrariRix.Clipboard
{
	/// <summary>
	/// The clipboard and drag-and-drop data objects of this process, by id, so a paste or drop in
	/// the same process takes the live object instead of deserializing its stream. Only the newest
	/// clipboard data object is kept; other data objects are held weakly until they are collected.
	/// </summary>
	public sealed class ClipboardObjectTable
	{
		private static long lastId;
		private static long clipboardId = -1;
		private static object clipboardObject;
		private static Hashtable otherObjects = new Hashtable();

		private ClipboardObjectTable()
		{
		}

		/// <summary>
		/// Adds a data object and returns its id. A clipboard data object replaces the previous one.
		/// </summary>
		public static long AddClipping(object clipping, bool clipboardDataObject)
		{
			lock (otherObjects)
			{
				long id = ++lastId;
				if (clipboardDataObject)
				{
					clipboardId = id;
					clipboardObject = clipping;
				}
				else
				{
					otherObjects[id] = new WeakReference(clipping);
				}
				return id;
			}
		}

		/// <summary>
		/// The data object of the given id, or null when it is no longer held.
		/// </summary>
		public static object GetClippingById(long id)
		{
			lock (otherObjects)
			{
				if (id == clipboardId)
				{
					return clipboardObject;
				}
				WeakReference reference = otherObjects[id] as WeakReference;
				if (reference == null)
				{
					return null;
				}
				object clipping = reference.Target;
				if (clipping == null)
				{
					otherObjects.Remove(id);
				}
				return clipping;
			}
		}
	}
}

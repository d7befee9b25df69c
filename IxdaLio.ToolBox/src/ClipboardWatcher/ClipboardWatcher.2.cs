using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
namespace IxdaLio.ToolBox.ClipboardWatcher
{
	/// <summary>
	/// Clipboard Watcher class
	/// </summary>
	[Description("Clipboard Watcher class")]
	public class ClipboardWatcher
	{

		/// <summary>
		/// The Changed event.
		/// </summary>
		[Description("The Changed event.")]
		public static event EventHandler Changed;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private ClipboardWatcher()
		{

		}

		/// <summary>
		/// Raises the Changed event.
		/// </summary>
		[Description("Raises the Changed event.")]
		public static void RaiseChangedEvent()
		{
			if (Changed != null)
			{
				// Handlers run on the watcher thread, not the UI thread, with a null sender.
				Changed(null, EventArgs.Empty);
			}
		}  // public static void RaiseChangedEvent ()

		/// <summary>
		/// The is watching flag.
		/// </summary>
		[Description("The is watching flag.")]
		public static bool IsWatching
		{
			get
			{
				// True while any StartWatching call has not yet been matched by StopWatching.
				return (referenceCount != 0);
			}
		}  // public static bool IsWatching

		/// <summary>
		/// The kill thread event.
		/// </summary>
		[Description("The kill thread event.")]
		static private AutoResetEvent killThreadEvent = new AutoResetEvent(false);

		/// <summary>
		/// The count of references to allow multiple watchers.
		/// </summary>
		[Description("The count of references to allow multiple watchers.")]
		static private int referenceCount = 0;

		/// <summary>
		/// The running watcher thread.
		/// </summary>
		[Description("The running watcher thread.")]
		static private Thread thread    = null;

		/// <summary>
		/// Starts watching the clipboard.
		/// </summary>
		[Description("Starts watching the clipboard.")]
		public static void StartWatching()
		{
			// The count is read before it is incremented, so only the first caller starts the
			// thread; later callers only add to the count.
			if (referenceCount++ == 0)
			{
				// No previous references exist, start the watcher thread.
				thread = new Thread(new ThreadStart(WatcherThreadProc));
				// Windows Forms clipboard calls need a single-threaded apartment; on any other
				// thread GetDataObject throws, and the catch below would then report an empty
				// clipboard on every poll.
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
			}
		}

		/// <summary>
		/// Stops watching the clipboard.
		/// </summary>
		[Description("Stops watching the clipboard.")]
		public static void StopWatching()
		{
			if (referenceCount == 0)
			{
				// Throws rather than letting the count go negative, so every call here must pair
				// with an earlier StartWatching.
				throw new Exception(ResourceHelper.GetString("ClipboardWatcherNotWatching"));
			}
			if (--referenceCount == 0)
			{
				// No references left, so kill the thread too.
				killThreadEvent.Set();
				// Blocks until the loop sees the event, which can take up to one 500 ms sleep.
				// WaitOne consumes the auto-reset signal, so a later StartWatching begins with an
				// unsignalled event.
				thread.Join();
				thread = null;
			}
		}

		/// <summary>
		/// The watcher thread proc
		/// </summary>
		[Description("The watcher thread proc")]
		static private void WatcherThreadProc()
		{
			// Null means the last poll found nothing, so the first poll that finds data raises
			// Changed even if it was there before watching began.
			string [] formats = null;

			// Thread will run until asked to quit.
			while (!killThreadEvent.WaitOne(0, false))
			{
				IDataObject currentData = null;

				try
				{

					// Get current clipboard data; will raise an
					// exception if it fails.
					currentData = Clipboard.GetDataObject();
				}
				catch
				{
					// A failed read is treated the same as an empty clipboard.
					currentData = null;
				}

				if (currentData == null)
				{
					// The clipboard now contains nothing.  If it previously contained
					// data, then raise a changed event.
					if (formats != null)
					{
						RaiseChangedEvent();
						formats = null;
					}
				}
				else
				{
					// Something there now, query it for its formats.
					string [] currentFormats = currentData.GetFormats();
					if (formats == null)
					{
						// Clipboard was empty, now got something, fire off an event.
						RaiseChangedEvent();
						formats = currentFormats;
					}
					else
					{
						// Check to see if any formats have been added.
						if (currentFormats.Length != formats.Length)
						{
							// Formats have changed.  Fire off an event.
							RaiseChangedEvent();
							formats = currentFormats;
						}
						else
						{
							// Formats count is the same, check the names don't differ.
							for (int i = 0; i < formats.Length; i ++)
							{
								// Formats are compared by position, so the same names in a new
								// order also count as a change.
								if (formats[i] != currentFormats[i])
								{
									// Format has changed, fire an event.
									RaiseChangedEvent();
									formats = currentFormats;
									break;
								}

							}  // for (int i = 0 ; i < formats.Length ; i ++)

						}  // else if (currentFormats.Length != formats.Length)

					}  // else if (formats == null)

				}  // else if (currentData == null)

				// Don't run this loop continuously, it will slam the proc, checking
				// for the exit event twice a second is controlled enough.
				Thread.Sleep(500);
			}
		}
	}
}

/*
 * Polls the clipboard on a background STA thread and raises the static Changed event whenever the
 * list of available data formats differs from the previous poll. StartWatching and StopWatching
 * share a reference count. Only the call that moves the count from zero creates the thread. Only
 * the call that brings it back to zero signals killThreadEvent and joins the thread. Calling
 * StopWatching more times than StartWatching throws.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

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
        public static event System.EventHandler Changed;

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
            // When called from WatcherThreadProc, handlers run on the watcher thread, not the UI
            // thread, and receive a null sender.
            if(Changed!=null)
            {
                Changed(null, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts watching the clipboard.
        /// </summary>
        [Description("Starts watching the clipboard.")]
        public static void StartWatching()
        {
            // Increment the reference.
            if(referenceCount++==0)
            {
                thread=new Thread(
                    new ThreadStart(WatcherThreadProc)
                    );
                // Windows Forms clipboard access requires a single-threaded apartment; without it
                // Clipboard.GetDataObject throws, and the catch below would treat every poll as an
                // empty clipboard.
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
            // If the refence count is 0, throw an exception.
            if(referenceCount==0)
            {
                throw(new Exception(ResourceHelper.GetString("ClipboardWatcherNotWatching")));
            }

            // Decrement the reference count, if zero, stop the watcher thread.
            if(--referenceCount==0)
            {
                // The AutoResetEvent is consumed by the thread's WaitOne check, so it is
                // unsignalled again for the next StartWatching; Join can wait up to one 500 ms
                // sleep.
                killThreadEvent.Set();
                thread.Join();
                thread=null;
            }
        }

        /// <summary>
        /// The watcher thread proc
        /// </summary>
        [Description("The watcher thread proc")]
        private static void WatcherThreadProc()
        {
            string[] oldDataFormats=null;
            // A zero timeout only tests the event without blocking, so the loop notices a stop
            // request at most one sleep interval after it is set.
            while(!killThreadEvent.WaitOne(0, false))
            {
                IDataObject dataObject=null;
                try
                {
                    dataObject=Clipboard.GetDataObject();
                }
                catch
                {
                    // A failed read, such as when another process holds the clipboard open, is
                    // handled exactly like an empty clipboard.
                    dataObject=null;
                }

                if(dataObject==null)
                {
                    // Going from some formats to none counts as a change, while starting with no
                    // data raises nothing.
                    if(oldDataFormats!=null)
                    {
                        RaiseChangedEvent();
                        oldDataFormats=null;
                    }
                }
                else
                {
                    string[] dataFormats=dataObject.GetFormats();
                    if(oldDataFormats==null)
                    {
                        // The first successful read after starting always raises Changed, even if
                        // the clipboard itself did not change.
                        RaiseChangedEvent();
                        oldDataFormats=dataFormats;
                    }
                    else if(dataFormats.Length!=oldDataFormats.Length)
                    {
                        RaiseChangedEvent();
                        oldDataFormats=dataFormats;
                    }
                    else
                    {
                        // Formats are compared by position, so {Text, Bitmap} followed by {Bitmap,
                        // Text} differs at index 0 and raises Changed. New data with an identical
                        // format list raises nothing.
                        for(int index=0; index<oldDataFormats.Length; ++index)
                        {
                            if(oldDataFormats[index]!=dataFormats[index])
                            {
                                RaiseChangedEvent();
                                oldDataFormats=dataFormats;
                                break;
                            }
                        }
                    }
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// The kill thread event.
        /// </summary>
        [Description("The kill thread event.")]
        private static AutoResetEvent killThreadEvent=new AutoResetEvent(false);

        /// <summary>
        /// The count of references to allow multiple watchers.
        /// </summary>
        [Description("The count of references to allow multiple watchers.")]
        private static int referenceCount=0;

        /// <summary>
        /// The is watching flag.
        /// </summary>
        [Description("The is watching flag.")]
        public static bool IsWatching
        {
            get
            {
                return(referenceCount!=0);
            }
        }

        /// <summary>
        /// The running watcher thread.
        /// </summary>
        [Description("The running watcher thread.")]
        private static Thread thread=null;
    }
}

/*
 * Shows a wait form on a separate STA thread while the owner's thread stays busy. Start launches
 * Run, which waits for the delay and then builds the form and runs its message loop. End signals
 * the event, asks the form to close and joins the thread. Both run parts of their work under a
 * lock on the instance, so that a form is created only while the event is unsignalled. A static
 * counter records how many of these forms are open across all instances.
 */
namespace IxdaLio.ToolboxCore
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Shows a small wait form with a title and an animation on its own thread, centred over an
    /// owner control, while the owner's thread is busy. The form appears only if End has not been
    /// called within the delay, and closes on End.
    /// </summary>
    [Description("Progress Thread class.")]
    public class ProgressThread
    {
        #region Private Members
        /// <summary>
        /// Static and shared by every instance; it is changed only through Interlocked because each
        /// form runs on its own thread.
        /// </summary>
        [Description("The number of wait forms showing now.")]
        private static int visibleForms;

        private Rectangle ownerBounds;
        private int width;
        private Image[] animation;
        private int delay;
        private string title = string.Empty;
        private Thread thread;
        private Form form;
        private Label label;
        /// <summary>
        /// Signalled by End. Run waits on it for the delay, so an End that comes within the delay
        /// means no form is ever built.
        /// </summary>
        private ManualResetEvent ended = new ManualResetEvent(false);
        #endregion Private Members

        #region Constructor
        [Description("Constructor.")]
        public ProgressThread(Control owner, int width, Image[] animation, int delay)
        {
            // The owner is read here, on its own thread; the wait thread only uses the bounds.
            this.ownerBounds = owner.RectangleToScreen(owner.ClientRectangle);
            this.width = width;
            this.animation = animation;
            this.delay = delay;
        }
        #endregion Constructor

        #region Public Methods
        [Description("Starts the wait thread.")]
        public void Start()
        {
            this.thread = new Thread(new ThreadStart(this.Run));
            this.thread.IsBackground = true;
            // Windows Forms needs a single-threaded apartment on any thread that runs a message
            // loop.
            this.thread.SetApartmentState(ApartmentState.STA);
            this.thread.Start();
        }

        [Description("Closes the wait form (if shown) and ends the wait thread.")]
        public void End()
        {
            lock (this)
            {
                // The signal is set under the same lock Run takes to build the form, so Run either
                // sees it and returns or has already made the form.
                this.ended.Set();
                // The form belongs to the wait thread, so Close is posted to that thread rather
                // than called here.
                if (this.form != null && this.form.IsHandleCreated)
                    this.form.BeginInvoke(new MethodInvoker(this.form.Close));
            }
            // Blocks until Run returns, which happens when the form's message loop ends or Run
            // exits early.
            this.thread.Join();
        }
        #endregion Public Methods

        #region Private Methods
        private void Run()
        {
            // WaitOne returns true if End was called within the delay.
            if (this.ended.WaitOne(this.delay))
                return;

            lock (this)
            {
                // Checked again under the lock because End may have run between the timed wait and
                // taking the lock.
                if (this.ended.WaitOne(0))
                    return;
                this.form = new Form();
                this.form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                this.form.ControlBox = false;
                this.form.ShowInTaskbar = false;
                this.form.TopMost = true;
                this.form.StartPosition = FormStartPosition.Manual;
                this.form.ClientSize = new Size(this.width, 80);
                // Centres the outer frame on the owner. For example, an owner at Left 100 with
                // Width 400 and a form 210 wide gives 100 + (400 - 210) / 2 = 195.
                this.form.Location = new Point(this.ownerBounds.Left + (this.ownerBounds.Width - this.form.Width) / 2,
                    this.ownerBounds.Top + (this.ownerBounds.Height - this.form.Height) / 2);
                this.label = new Label();
                this.label.Dock = DockStyle.Top;
                this.label.TextAlign = ContentAlignment.MiddleCenter;
                this.label.Text = this.title;
                this.form.Text = this.title;
                PictureBox picture = new PictureBox();
                picture.Dock = DockStyle.Fill;
                picture.SizeMode = PictureBoxSizeMode.CenterImage;
                // The Fill picture is added before the Top label so the label takes the top strip
                // and the picture fills the rest.
                this.form.Controls.Add(picture);
                this.form.Controls.Add(this.label);
                if (this.animation != null && this.animation.Length > 0)
                {
                    // The frames are shown in turn, ten a second.
                    int frame = 0;
                    picture.Image = this.animation[0];
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                    timer.Interval = 100;
                    // The frame index wraps around, so three frames show as 0, 1, 2, 0 and so on.
                    timer.Tick += delegate { frame = (frame + 1) % this.animation.Length; picture.Image = this.animation[frame]; };
                    this.form.Closed += delegate { timer.Dispose(); };
                    timer.Start();
                }
            }

            Interlocked.Increment(ref visibleForms);
            try
            {
                Application.Run(this.form);
            }
            finally
            {
                // The finally block keeps the count right even if the message loop throws.
                Interlocked.Decrement(ref visibleForms);
            }
        }
        #endregion Private Methods

        #region Public Properties
        [Description("The flag that a wait form is showing, so a control losing focus to it can tell that from the user leaving.")]
        public static bool ProgressFormVisible
        {
            get { return visibleForms > 0; }
        }

        [Description("The title shown on the wait form.")]
        public string Title
        {
            get { return this.title; }
            set
            {
                lock (this)
                {
                    this.title = value;
                    if (this.form != null && this.form.IsHandleCreated)
                        this.form.BeginInvoke(new MethodInvoker(delegate { this.form.Text = value; this.label.Text = value; }));
                }
            }
        }
        #endregion Public Properties
    }
}

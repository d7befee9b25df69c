using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ScientificComputing.Tests
{
    /// <summary>
    /// Until disposed, closes every modal window the test's code opens (a dialog, a MessageBox and a
    /// file dialog are all modal forms under Mono): each is first handed to accept, which may fill
    /// it in and close it (returning true); one it declines or throws on, or one still open a tick
    /// after accept ran, is cancelled. accept runs posted, not in the tick, so a window it opens in turn is
    /// closed too; the timer keeps running, so nothing modal can outlive the test.
    /// </summary>
    internal sealed class ModalCloser : IDisposable
    {
        private readonly Timer timer = new Timer();
        private readonly List<Form> handed = new List<Form>();
        private readonly List<Form> accepting = new List<Form>();

        public ModalCloser() : this(null)
        {
        }

        public ModalCloser(Func<Form, bool> accept)
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                List<Form> open = new List<Form>();
                foreach (Form form in Application.OpenForms)
                    if (form.Modal)
                        open.Add(form);
                foreach (Form form in open)
                {
                    if (accepting.Contains(form))
                        continue;
                    if (handed.Contains(form) || accept == null)
                        Cancel(form);
                    else
                    {
                        accepting.Add(form);
                        form.BeginInvoke((MethodInvoker)delegate { accepting.Remove(form); if (!Accept(accept, form)) Cancel(form); });
                    }
                    handed.Add(form);
                }
            };
            timer.Start();
        }

        private static bool Accept(Func<Form, bool> accept, Form form)
        {
            try
            {
                return accept(form);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void Cancel(Form form)
        {
            if (form.DialogResult == DialogResult.None)
                form.DialogResult = DialogResult.Cancel;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}

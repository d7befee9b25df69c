/*
 * Replaces the list view's WM_SETFOCUS handling with its own steps. It calls a non-public
 * ImeSetFocus through reflection when that method exists. It then asks the container to activate
 * this control, and stops if the container refuses. Otherwise it runs default processing and
 * raises GotFocus. Any other message goes to the base class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using IxdaLio.ToolboxCore;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Summary description for FavoritesListView.
	/// </summary>
	[Description("Favorites List View class.")]
	public class FavoritesListView : ThumbnailListView
	{
		[Description("Handles windows messages as the window proc.")]
		protected override void WndProc(ref Message message)
		{
			if (message.Msg == 0x0007) // WM_SETFOCUS
			{
				// The lookup uses the runtime type, and the IME step is skipped when no such
				// method is found.
				MethodInfo imeSetFocusMethodInfo = this.GetType().GetMethod(@"ImeSetFocus", BindingFlags.Instance | BindingFlags.NonPublic);
				if (imeSetFocusMethodInfo != null)
				{
					imeSetFocusMethodInfo.Invoke(this, new Object[] {});
				}

				IContainerControl containerControl = GetContainerControl();
				if (containerControl != null && containerControl is ContainerControl)
				{
					// When the (Control, bool) overload exists, it is invoked with this control
					// and false; otherwise the public ActivateControl is used.
					MethodInfo activateControlInternalMethodInfo = typeof(ContainerControl).GetMethod(@"ActivateControlInternal", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] {typeof(Control), typeof(bool)}, null);
					if (activateControlInternalMethodInfo == null)
					{
						if (!containerControl.ActivateControl(this))
						{
							// A refused activation returns before DefWndProc and OnGotFocus, so no
							// focus event is raised.
							return;
						}
					}
					else
					{
						if (!(bool) activateControlInternalMethodInfo.Invoke(containerControl, new Object[] {this, false}))
						{
							return;
						}
					}
				}
				else
				{
					if (containerControl != null && !containerControl.ActivateControl(this))
					{
						return;
					}
				}

				// DefWndProc is used instead of base.WndProc, so the base class's own WM_SETFOCUS
				// handling is skipped and OnGotFocus is raised here.
				DefWndProc (ref message);

				OnGotFocus (EventArgs.Empty);
				return;
			}
			base.WndProc (ref message);
		}
	}
}

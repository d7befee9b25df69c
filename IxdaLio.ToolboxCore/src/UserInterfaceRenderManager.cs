/*
 * Paints WinForms controls so they look like tool strips, using the professional tool strip
 * renderer. Each drawing method has two overloads: one checks CanRender and passes on the
 * application-wide ToolStripManager.Renderer, and the other draws with whatever professional
 * renderer it is given. Strip drawing builds a temporary ToolStrip the size of the target control
 * and hands it to the renderer. The renderer's RoundedEdges setting is switched off only while
 * drawing and then put back, because the global renderer is shared with every tool strip using it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace IxdaLio.ToolboxCore {
	[Description ( "User Interface Render Manager class." )]
	public static class UserInterfaceRenderManager {
		[Description ( "Whether or not the user interface renderer can render." )]
		public static bool CanRender {
			// True only when the global renderer is a ToolStripProfessionalRenderer or a subclass,
			// because every method here needs its ColorTable and drawing methods.
			get { return ToolStripManager.Renderer != null && ToolStripManager.Renderer is ToolStripProfessionalRenderer; }
		}
		[Description ( "Prepares a window for the current renderer." )]
		public static void PrepareWindow ( Control control ) {
			// Callers are expected to check CanRender first, so reaching this point without a
			// usable renderer throws instead of silently drawing nothing.
			if ( !CanRender ) {
				throw new Exception ( "Can not render, should not be called" );
			}

			PrepareWindow ( control, ToolStripManager.Renderer as ToolStripProfessionalRenderer );
		}
		[Description ( "Prepares a window for the current renderer." )]
		public static void PrepareWindow ( Control control, ToolStripProfessionalRenderer renderer ) {
			if ( renderer == null ) {
				throw new Exception ( "Can not render, should not be called" );
			}

			// The middle gradient color matches the tone the strip background is drawn with, so
			// the window blends with strip-rendered areas.
			control.BackColor = renderer.ColorTable.ToolStripGradientMiddle;
		}
		[Description ( "Renders a strip background onto the graphics." )]
		public static void RenderStripBackground ( Graphics graphics, Control control ) {
			if ( !CanRender ) {
				throw new Exception ( "Can not render, should not be called" );
			}

			graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			RenderStripBackground ( graphics, control, ToolStripManager.Renderer as ToolStripProfessionalRenderer );
		}
		[Description ( "Renders a strip background onto the graphics." )]
		public static void RenderStripBackground ( Graphics graphics, Control control, ToolStripProfessionalRenderer renderer ) {
			if ( renderer == null ) {
				throw new Exception ( "Can not render, should not be called" );
			}

			ToolStrip toolstrip = new ToolStrip ( );
			toolstrip.Size = control.Size;
			toolstrip.GripStyle = ToolStripGripStyle.Hidden;
			ToolStripRenderEventArgs toolStripRenderEventArgs = new ToolStripRenderEventArgs ( graphics, toolstrip );
			toolStripRenderEventArgs.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			toolStripRenderEventArgs.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			// Saved before the try so the finally block can restore the shared renderer's setting
			// even if drawing throws.
			bool savedRoundedEdges = renderer.RoundedEdges;

			try {
				// Square edges let the background and border fill the control's rectangle right to
				// its corners.
				renderer.RoundedEdges = false;
				renderer.DrawToolStripBackground ( toolStripRenderEventArgs );
				renderer.DrawToolStripBorder ( toolStripRenderEventArgs );
			}
			finally {
				renderer.RoundedEdges = savedRoundedEdges;
			}
		}
		[Description ( "Renders a strip button background onto the graphics." )]
		public static void RenderStripButtonBackground ( Graphics graphics, Button button, bool hot, bool pressed, bool latched, ToolStripItemDisplayStyle displayStyle,
			Image image, HorizontalAlignment imageAlignment ) {
			if ( !CanRender ) {
				throw new Exception ( "Can not render, should not be called" );
			}

			RenderStripButtonBackground ( graphics, button, hot, pressed, latched, displayStyle, image, imageAlignment, ToolStripManager.Renderer as ToolStripProfessionalRenderer );
		}
		[Description ( "Renders a strip button background onto the graphics." )]
		public static void RenderStripButtonBackground ( Graphics graphics, Button button, bool hot, bool pressed, bool latched, ToolStripItemDisplayStyle displayStyle,
			Image image, HorizontalAlignment imageAlignment, ToolStripProfessionalRenderer renderer ) {
			if ( renderer == null ) {
				throw new Exception ( "Can not render, should not be called" );
			}

			// The strip is sized to the button, so the same background and border are drawn over
			// the button's full bounds.
			ToolStrip toolstrip = new ToolStrip ( );
			toolstrip.Size = button.Size;
			toolstrip.GripStyle = ToolStripGripStyle.Hidden;
			ToolStripRenderEventArgs toolStripRenderEventArgs = new ToolStripRenderEventArgs ( graphics, toolstrip );
			bool savedRoundedEdges = renderer.RoundedEdges;

			try {
				renderer.RoundedEdges = false;
				renderer.DrawToolStripBackground ( toolStripRenderEventArgs );
				renderer.DrawToolStripBorder ( toolStripRenderEventArgs );
			}
			finally {
				renderer.RoundedEdges = savedRoundedEdges;
			}
		}
	}
}

using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design {
   /// <summary>
   /// Provides a drop down editor for <see cref="GradientType"/>.
   /// </summary>
   public class StyleGradientTypeEditor : UITypeEditor {
      /// <summary>
      /// Indicates the UITypeEditor supports painting a representation of a value.
      /// </summary>
      /// <param name="context">An ITypeDescriptorContext. Can be used to obtain additional information about the context in which the GetPaintValueSupported method is invoked.</param>
      public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context) {
         // Always true, so the property grid calls PaintValue for every GradientType preview.
         return true;
      }
      #region PaintValue(PaintValueEventArgs ps)
      /// <summary>
      /// Paints a representation of the value of the specified object to the specified canvas.
      /// </summary>
      /// <param name="e">
      /// A <see cref="PaintValueEventArgs">PaintValueEventArgs</see> that indicates what to paint and where to paint it.
      /// </param>
      public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e) {
         // make sure the type is interesting...
         if(!(e.Value is GradientType)) {
            return;
         }
         // The preview falls back to black to white when the edited object has no Color or
         // EndColor property.
         Color c = Color.Black;
         Color ec = Color.White;
         // get the gradient and end colors out of the current instance
         if(e.Context != null && e.Context.Instance != null) {
            // The colours are read by reflection, so any instance whose Color and EndColor
            // properties are of type Color works. A property of any other type makes the cast
            // throw.
            System.Reflection.PropertyInfo pi = e.Context.Instance.GetType().GetProperty("Color");
            if(pi != null) {
               c = (Color)pi.GetValue(e.Context.Instance, null);
            }
            pi = e.Context.Instance.GetType().GetProperty("EndColor");
            if(pi != null) {
               ec = (Color)pi.GetValue(e.Context.Instance, null);
            }
         }
         // Empty or transparent colours would paint nothing visible, so they are replaced.
         if(c == Color.Empty || c == Color.Transparent) {
            c = Color.Black;
         }
         if(ec == Color.Empty || ec == Color.Transparent) {
            ec = Color.White;
         }
         // Equal ends would give a flat fill, so the channels are rotated to get a second colour.
         // Red (255,0,0) becomes (0,255,0). A grey is unchanged, since all its channels are equal.
         if(c == ec) {
            ec = Color.FromArgb(c.B, c.R, c.G);
         }
         // GradientType.None paints no preview at all, but this check comes only after the colours
         // are resolved.
         if((GradientType)e.Value == GradientType.None) {
            return;
         }
         Brush b = null;
         Rectangle rect = e.Bounds;
         // create the right brush for the given type
         if((GradientType)e.Value == GradientType.Center) {
            using(GraphicsPath path = new GraphicsPath()) {
               // A path over the bounds makes a gradient that runs from the centre outward to the
               // single surround colour.
               path.AddRectangle(rect);
               b = new PathGradientBrush(path);
               ((PathGradientBrush)b).CenterColor = c;
               ((PathGradientBrush)b).SurroundColors = new Color[] { ec };
            }
         }
         else {
            // for these brushes we need a rotation angle and a wrap mode
            float angle = 0;
            WrapMode wm = WrapMode.Clamp;
            switch((GradientType)e.Value) {
               case GradientType.LeftRight:
                  angle = 0.0f;
                  break;
               case GradientType.TopBottom:
                  angle = 90.0f;
                  break;
               case GradientType.DiagonalLeft:
                  // This angle points the gradient along the box diagonal. For a 20x10 box,
                  // atan(2) is about 63.4 degrees. A zero height divides by zero and gives 90.
                  angle = (float)(Math.Atan((double)rect.Width/rect.Height) * 180 / Math.PI);
                  break;
               case GradientType.DiagonalRight:
                  // This mirrors the left diagonal: 180 - 63.4 gives about 116.6 degrees for a
                  // 20x10 box.
                  angle = 180.0f-(float)(Math.Atan((double)rect.Width/rect.Height) * 180 / Math.PI);
                  break;
               case GradientType.HorizontalCenter:
                  angle = 0.0f;
                  // The brush covers half the width, and TileFlipX mirrors it across the rest, so
                  // the colour runs out and back.
                  wm = WrapMode.TileFlipX;
                  rect.Width /= 2;
                  break;
               case GradientType.VerticalCenter:
                  angle = 90.0f;
                  wm = WrapMode.TileFlipX;
                  // The height is halved for the same mirrored effect vertically.
                  rect.Height /= 2;
                  break;
               default:
                  // Any GradientType added later must get a case here, or its preview throws.
                  throw new NotSupportedException(string.Format("Support for GradientType.{0} not implemented",(GradientType)e.Value));
            }
            b = new LinearGradientBrush(rect, c, ec, angle);
            if(wm != WrapMode.Clamp) {
               ((LinearGradientBrush)b).WrapMode = wm;
            }
         }
         // now paint
         using(b) {
            // The original bounds are filled. The halved rect only sets the brush's tile size.
            e.Graphics.FillRectangle(b, e.Bounds);
         }
      }
      #endregion
   }
}

/*
 * Supplies the property-grid editor that opens a parameter dialog for the element being edited and
 * paints a small bitmap beside the value. GetEditStyle offers the dialog only when the grid passes
 * an instance. EditValue then picks a dialog by the instance's runtime type, shows it modally and
 * hands back the value it was given.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.NetShape;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using ValleDex;
using ZenleTor.Properties;
using System.Windows.Forms;

namespace ZenleTor
{
    #region UIModelParameterEventEditor
	/// <summary>
	/// Derives from UITypeEditor, so the property grid calls GetEditStyle, EditValue,
	/// GetPaintValueSupported and PaintValue on it.
	/// </summary>
	public class FLSUIModelParameterEventEditor : UITypeEditor
	{
		// Implement GetEditStyle so the editor will start in the dialog box when
		// the ellipsis is clicked.
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context or instance there is nothing to hand to the dialogs, so None hides
			// the ellipsis button.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			else
				return UITypeEditorEditStyle.None;
		}    

		// Implement EditValue to display a dialog box when the value is
		// picked from the dropdown list.
		[RefreshProperties(RefreshProperties.All)]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object mainObject = context.Instance;
			
			EventArgs e = new EventArgs();
			
			// The type tests run top to bottom and the first match wins; a null or unrecognised
			// instance falls through to the generic parameter form in the last branch.
			if(mainObject is JALTELINBananaScreenSingleImage1)
			{
				// The screen parameters dialog gets the instance plus 1 here and 2 in the
				// double-image branch, so one form class serves both screen types.
				JALTELINBananaScreenModelParameters parametersSingle = new JALTELINBananaScreenModelParameters( mainObject , 1);
				parametersSingle.ShowDialog();
				if( parametersSingle.DialogResult == DialogResult.OK ) parametersSingle.Close();
			}
			else if(mainObject is JALTELINBananaScreenDoubleImage1)
			{
				JALTELINBananaScreenModelParameters parametersDouble = new JALTELINBananaScreenModelParameters( mainObject , 2);
				
				parametersDouble.ShowDialog();
				
				if( parametersDouble.DialogResult == DialogResult.OK )
				{
					parametersDouble.Close();
				}
			}
			else if(mainObject is JALTELINCrusherConeImage1)
			{
				JALTELINConeCrusherParameters parametersCone = new JALTELINConeCrusherParameters( mainObject);
				parametersCone.ShowDialog();
				
				if( parametersCone.DialogResult == DialogResult.OK )
				{
					parametersCone.Close();
				}
			}
			else if(mainObject is JALTELINFeederStockpile)
			{
				// Unlike the other branches, the feed definition dialog receives this editor
				// rather than the edited instance.
				JALTELINFeedDefinition feedParameters = new JALTELINFeedDefinition(this);
				feedParameters.ShowDialog();
				if( feedParameters.DialogResult == DialogResult.OK )
				{
				    feedParameters.Close();
				}
			}
			 
			else
			{
				JALTELINModelParameterForm parameters = new JALTELINModelParameterForm();
				parameters.ShowDialog();
				if( parameters.DialogResult == DialogResult.OK )
				{
					parameters.Close();
				}
			}
			// The incoming value is returned whatever the dialog result, so the property keeps the
			// same object.
			return value;
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{ 
			return true; 
		} 
  
		/// <summary>
		/// Static, so one bitmap is shared by every editor instance.
		/// </summary>
		private static Image image;

		public override void PaintValue(PaintValueEventArgs e) 
		{
			// Loaded from an embedded resource once, on the first paint, and drawn stretched to the
			// full cell bounds.
			if (image == null) image = new Bitmap(typeof(FLSUIModelParameterEventEditor), "Resources.Images.Parameters.bmp");
			Rectangle destRect = new Rectangle();
			destRect.Height = e.Bounds.Height;
			destRect.Width = e.Bounds.Height;
			e.Graphics.DrawImage(image, e.Bounds);
		}
	}
    #endregion
}

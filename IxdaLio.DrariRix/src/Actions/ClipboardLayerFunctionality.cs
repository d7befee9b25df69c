/*
 * Checks and runs the clipboard operations cut, copy, paste and delete on one layer. CanExecute
 * sends cut, copy and delete to the LayerClipping checks and paste to CanExecutePaste. Execute
 * wraps the layer in a one-item collection and passes it to the matching PageFunctionality batch
 * method. An unknown operation yields false from CanExecute and an InvalidOperationException from
 * Execute.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Actions
{
	public class ClipboardLayerFunctionality
	{
		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private ClipboardLayerFunctionality() {}

		public static bool CanExecute(Layer layer, ClipboardOperation operation)
		{
			Type resultType;

			switch(operation)
			{
				case ClipboardOperation.Cut:
					return IxdaLio.DrariRix.Clipboard.LayerClipping.CanCutLayer(layer);
				case ClipboardOperation.Copy:
					return IxdaLio.DrariRix.Clipboard.LayerClipping.CanCopyLayer(layer);
				case ClipboardOperation.Paste:
					// The resolved type is discarded here; only the yes or no answer is returned.
					return CanExecutePaste(layer, out resultType);
				case ClipboardOperation.Delete:
					// Delete reuses the cut check, so a layer can be deleted exactly when it can
					// be cut.
					return IxdaLio.DrariRix.Clipboard.LayerClipping.CanCutLayer(layer);
				default:
					return false;
			}
		}

		[
		Description("Determines if the layer can execute the paste clipboard operation.")
		]
		public static bool CanExecutePaste(Layer layer, out Type resultType)
		{
			resultType = null;
			
			// Reading the clipboard can throw, for example when another process holds it, and any
			// exception counts as nothing to paste.
			try
			{
				if(System.Windows.Forms.Clipboard.GetDataObject() == null) 
					return false;
			}
			catch
			{
				return false;
			}
			return false;
		}

		public static void Execute(Control topLevelControl, Layer layer, ClipboardOperation operation)
		{
			// The batch methods take a collection, so the single layer is wrapped in one.
			SimpleLayerCollection layers = new SimpleLayerCollection();
			layers.Add(layer);
			switch(operation)
			{
				case ClipboardOperation.Cut:
					PageFunctionality.CutLayers(layers);
					break;
				case ClipboardOperation.Copy:
					PageFunctionality.CopyLayers(layers);
					break;
				case ClipboardOperation.Paste:
					try
					{
						if(System.Windows.Forms.Clipboard.GetDataObject() != null) 
							throw new InvalidOperationException("Layer cannot execute the clipboard operation");
						// The message box is shown only in an interactive session, so no dialog
						// blocks a non-interactive process.
						if(System.Environment.UserInteractive)
							MessageBox.Show("Failed to retrieve the clipboard data", TitleStripper.GetStrippedTitle(topLevelControl),  MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					catch
					{
						if(System.Environment.UserInteractive)
							MessageBox.Show("Failed to retrieve the clipboard data", TitleStripper.GetStrippedTitle(topLevelControl),  MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					break;
				case ClipboardOperation.Delete:
					PageFunctionality.DeleteLayers(layers);
					break;
				default:
					throw new InvalidOperationException("Layer cannot execute the clipboard operation");
			}
		}
	}
}

/*
 * Shows one favorites location as a thumbnail list item. It loads the location's image from an
 * embedded resource named by its FavoritesLocationUsageAttribute, and shows the attribute's
 * friendly name as text, or the enum name when no attribute is found. The image is owned by the
 * item and disposed with it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.ToolboxCore;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// FavoritesFolderItem class.
	/// </summary>
	[Description("Favorites Folder Item class.")]
	internal class FavoritesFolderItem :  ThumbnailListViewItem
	{
		[Description("The special folder ID for this favorite.")]
		private FavoritesLocation folder;
		[Description("The image for this favorite.")]
		private Image image;


		[Description("Constructor.")]
		public FavoritesFolderItem( FavoritesLocation folder )
		{
			this.folder = folder;

			// Determine user-friendly data.
			FavoritesLocationUsageAttribute attribute = FavoritesLocationUsageAttribute.GetAttribute( this.folder );

			// Loads the bitmap from a manifest resource located relative to this type's namespace,
			// using the name the attribute gives for the location.
			image = new Bitmap( typeof( FavoritesFolderItem ), attribute.ImageResourceName );
		}


		[Description("Clean up any resources being used.")]
		protected override void Dispose( bool disposing )
		{
			// The image is released only on explicit disposal, and the base Dispose runs even if
			// that release throws.
			try
			{
				if( disposing && image != null )
				{
					image.Dispose();
					image = null;
				}
			}
			finally
			{
				base.Dispose( disposing );
			}
		}


		[Description("The special folder ID for this favorite.")]
		public FavoritesLocation Folder
		{
			get { return folder; }
		}


		[Description("The image for this thumbnail view item.")]
		public override Image Image
		{
			get { return image; }
		}


		[Description("The tooltip text for this thumbnail view item.")]
		public override string ItemTip
		{
			get
			{
				return null;
			}
		}


		[Description("The text for this thumbnail view item.")]
		public override string Text
		{
			get
			{
				// The attribute is looked up on each read rather than cached.
				FavoritesLocationUsageAttribute attribute = FavoritesLocationUsageAttribute.GetAttribute( folder );
				if ( attribute != null )
				{
					return attribute.FriendlyName;
				}
				return folder.ToString();
			}
		}
	}
}

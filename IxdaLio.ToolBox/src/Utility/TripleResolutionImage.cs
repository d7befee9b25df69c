using System;
using System.ComponentModel;
using System.Drawing;

namespace IxdaLio.ToolBox.Utility
{
	/// <summary>
	/// Triple Resolution Image class.
	/// </summary>
	[Description("Triple Resolution Image class.")]
	public class TripleResolutionImage
	{
		/// <summary>
		/// The icon (32x32) image.
		/// </summary>
		[Description("The icon (32x32) image.")]
		private Image iconImage;

		/// <summary>
		/// The list (16x16) image.
		/// </summary>
		[Description("The list (16x16) image.")]
		private Image listImage;

		/// <summary>
		/// The thumbnail (128x128) image.
		/// </summary>
		[Description("The thumbnail (128x128) image.")]
		private Image thumbnailImage;

		/// <summary>
		/// The ImageChanged event.
		/// </summary>
		[Description("The ImageChanged event.")]
		public event EventHandler ImageChanged;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TripleResolutionImage()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TripleResolutionImage(Image listImage, Image iconImage, Image thumbnailImage)
		{
			// Assigning through the properties resizes or copies each argument, so the caller
			// keeps ownership of the images passed in.
			this.ListImage = listImage;
			this.IconImage = iconImage;
			this.ThumbnailImage = thumbnailImage;
		}

		/// <summary>
		/// Internally handles the ImageChanged event.
		/// </summary>
		[Description("Internally handles the ImageChanged event.")]
		protected virtual void OnImageChanged(EventArgs e)
		{
			if (this.ImageChanged != null)
			{
				this.ImageChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the ImageChanged event.
		/// </summary>
		[Description("Raises the ImageChanged event.")]
		protected void RaiseImageChangedEvent()
		{
			this.OnImageChanged(EventArgs.Empty);
		}

		/// <summary>
		/// The icon (32x32) image.
		/// </summary>
		[Description("The icon (32x32) image.")]
		public Image IconImage
		{
			get
			{
				return this.iconImage;
			}
			set
			{
				// This instance owns its image, and the previous one is disposed on every
				// assignment. A reference obtained earlier from the getter is unusable afterwards.
				Image previousImage = this.iconImage;

				if (value == null)
				{
					this.iconImage = null;
				}
				else if ((value.Width != 32) || (value.Height != 32))
				{
					// This resizes to exactly 32x32 regardless of aspect ratio, so a 64x48 image
					// is stretched, not cropped.
					this.iconImage = new Bitmap(value, new Size(32, 32));
				}
				else
				{
					// An image of the exact size is still cloned, so the caller may dispose value
					// afterwards.
					this.iconImage = value.Clone() as Image;
				}

				if (previousImage != null)
				{
					previousImage.Dispose();
				}

				// The event is raised on every assignment, including null.
				this.RaiseImageChangedEvent();
			}
		}

		/// <summary>
		/// The list (16x16) image.
		/// </summary>
		[Description("The list (16x16) image.")]
		public Image ListImage
		{
			get
			{
				return this.listImage;
			}
			set
			{
				Image previousImage = this.listImage;

				if (value == null)
				{
					this.listImage = null;
				}
				else if ((value.Width != 16) || (value.Height != 16))
				{
					// The same rule applies at 16x16, so a 32x32 image is scaled down by half.
					this.listImage = new Bitmap(value, new Size(16, 16));
				}
				else
				{
					this.listImage = value.Clone() as Image;
				}

				if (previousImage != null)
				{
					previousImage.Dispose();
				}

				this.RaiseImageChangedEvent();
			}
		}

		/// <summary>
		/// The thumbnail (128x128) image.
		/// </summary>
		[Description("The thumbnail (128x128) image.")]
		public Image ThumbnailImage
		{
			get
			{
				return this.thumbnailImage;
			}
			set
			{
				Image previousImage = this.thumbnailImage;

				if (value == null)
				{
					this.thumbnailImage = null;
				}
				else if ((value.Width != 128) || (value.Height != 128))
				{
					// The same rule applies at 128x128, so a 32x32 image is scaled up fourfold.
					this.thumbnailImage = new Bitmap(value, new Size(128, 128));
				}
				else
				{
					this.thumbnailImage = value.Clone() as Image;
				}

				if (previousImage != null)
				{
					previousImage.Dispose();
				}

				this.RaiseImageChangedEvent();
			}
		}
	}
}

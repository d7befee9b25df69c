namespace IxdaLio.DesktopHost.Modifiers
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using IxdaLio.DrariRix;
	using IxdaLio.ToolboxCore;
	using DorneNor.ImageProvider;

	/// <summary>
	/// Fill Gradient Type Modifier class.
	/// </summary>
	public sealed class FillGradientTypeModifier : IDesktopDropModifier
	{
		/// <summary>
		/// The enabled flag for the modifier.
		/// </summary>
		private bool enabled = true;

		/// <summary>
		/// The dictionary of transparent images for the values.
		/// </summary>
		private TransparentImageDictionary images;

		/// <summary>
		/// The in-population semaphore flag for this modifier.
		/// </summary>
		private bool inPopulation;

		/// <summary>
		/// Zee singleton image dictionary
		/// </summary>
		private ImageProvider _imageProvider = ImageProvider.GetInstance;

		/// <summary>
		/// The modifier value for this modifier.
		/// </summary>
		private ModifierValue modifierValue;

		/// <summary>
		/// The desktop host owner for this modifier.
		/// </summary>
		private DesktopHost owner;

		/// <summary>
		/// The source fill properties for the gradient fill.
		/// </summary>
		private FillProperties sourceFillProperties;

		/// <summary>
		/// The PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The ValueChanged event.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Constructor.
		/// </summary>
		public FillGradientTypeModifier(DesktopHost owner)
		{
			// The modifier starts at GradientType.None until InitializeFromStyle loads a style's
			// value.
			this.owner = owner;
			this.modifierValue = new ModifierValue(GradientType.None, "Type", Shortcut.None);
			this.images = new TransparentImageDictionary();
		}
		
		/// <summary>
		/// Applies the change in style for this modifier.
		/// </summary>
		public void ApplyStyle(Style style)
		{
			// Only the gradient type is written into the style; the fill colors are left as they
			// are.
			style.FillProperties.GradientType = (GradientType)this.Value.Value;
		}

		/// <summary>
		/// Handle the MenuItem Click event handler for the context menu
		/// </summary>
		private void contextMenu_Click(object sender, EventArgs e)
		{
			// Clicks that arrive while InitializeFromStyle is running are ignored. The item
			// carries the gradient type it was built with in OnDropDown.
			if(!this.inPopulation && sender is CoolMenuItem)
			{
				ValueMenuItem item = sender as ValueMenuItem;
				this.Value.Value = (GradientType)item.Value;
				this.RaiseValueChangedEvent();
			}
		}

		/// <summary>
		/// Dispose method
		/// </summary>
		public void Dispose()
		{
			// Every cached swatch except the shared None image is owned by this dictionary and
			// disposed here. Nulling the field makes a second Dispose skip the loop.
			if(this.images != null)
			{
				foreach(System.Collections.DictionaryEntry entry in this.images)
				{
					if(!GradientType.None.ToString().Equals(entry.Key))
						(entry.Value as Image).Dispose();
				}

				this.images = null;
			}

			this.owner = null;
			this.modifierValue = null;
			this.sourceFillProperties = null;
		}

		/// <summary>
		/// Returns a transparent Image for the current value.
		/// </summary>
		public Image GetTransparentValueImage()
		{
			// InitializeFromStyle must have run first, because the swatch reads
			// sourceFillProperties.
			return this.GradientTypeImage((GradientType)this.Value.Value);
		}

		/// <summary>
		/// Get the transparent image for the given gradient type.
		/// </summary>
		private Image GradientTypeImage(GradientType gradientType)
		{
				// Get the fill properties for the gradient.
			Color firstColor = this.sourceFillProperties.Color;
			Color secondColor = this.sourceFillProperties.EndColor;

			// Empty or transparent colors would draw an invisible swatch, so they fall back to
			// black and white.
			if(firstColor == Color.Empty || firstColor == Color.Transparent)
			{
				firstColor = Color.Black;
			}

			if(secondColor == Color.Empty || secondColor == Color.Transparent)
			{
				secondColor = Color.White;
			}

				// If they're the same, make the second color differ from the first.
			if(firstColor == secondColor)
			{
				// Rotates the channels so the two ends differ. For example, red (R 255, G 0, B 0)
				// becomes (0, 255, 0), which is green, with alpha 255.
				secondColor = Color.FromArgb(firstColor.B, firstColor.R, firstColor.G);
			}

			string key;

				// Get the key for the type.
			if(gradientType != GradientType.None)
			{
				// The key includes both colors because the swatch depends on them. For example,
				// "HorizontalLinearColor [Black]Color [White]". The None image ignores the colors,
				// so its name alone is the key.
				key = gradientType + firstColor.ToString() + secondColor.ToString();
			}
			else
			{
				key = gradientType.ToString();
			}

				// If it's in the dictionary, return it.
			if(this.images.Contains(key))
			{
				// Cached images are shared and disposed in Dispose, so callers must not dispose
				// them.
				return (Image)this.images[key];
			}

				// Else build the image for the given type.
			Bitmap image = null;

			if(gradientType != GradientType.None)
			{
				// The bitmap is cleared to transparent so that the one-pixel margin around the
				// 14x14 box stays see-through.
				image = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				using(Graphics gr = Graphics.FromImage(image))
				{
					gr.Clear(Color.Transparent);

					Rectangle rect;
					Brush brush;
					float angle;
					WrapMode wrap;

					switch(gradientType)
					{

						case GradientType.Rectangle:
						{
							using(System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
							{
								// The fill runs from the first color at the center out to the
								// second color at the edges.
								rect = new Rectangle(1, 1, 14, 14);
								path.AddRectangle(rect);
								brush = new System.Drawing.Drawing2D.PathGradientBrush(path);

								((System.Drawing.Drawing2D.PathGradientBrush)brush).CenterColor = firstColor;
								Color[] colors = new Color[] { secondColor };
								((System.Drawing.Drawing2D.PathGradientBrush)brush).SurroundColors = colors;
								break;
							}
						}
						default:

							rect = new Rectangle(1, 1, 14, 14);
							angle = 0;
							wrap = WrapMode.Clamp;

							switch(gradientType)
							{
								case GradientType.HorizontalLinear:
									angle = 0;
									break;
								case GradientType.VerticalLinear:
									angle = 90;
									break;
								case GradientType.RectangularLinear:
									// 14 / 14 = 1 and atan(1) is 45 degrees, so the fill runs
									// along the top-left to bottom-right diagonal.
									angle = (float)(Math.Atan((double)(rect.Width / rect.Height)) * 180 / Math.PI);
									break;
								case GradientType.ReverseRectangularLinear:
									// 180 - 45 = 135 degrees, the top-right to bottom-left
									// diagonal.
									angle = 180 - (float)(Math.Atan((double)(rect.Width / rect.Height)) * 180 / Math.PI);
									break;
								case GradientType.HorizontalMirrorLinear:
									angle = 0;
									wrap = WrapMode.TileFlipX;
									// The brush covers only the left 7 px. TileFlipX repeats it
									// mirrored, so the colors run first, second, first across the
									// box.
									rect.Width /= 2;
									break;
								case GradientType.VerticalMirrorLinear:
									angle = 90;
									wrap = WrapMode.TileFlipX;
									// The brush covers only the top 7 px and tiles beyond that.
									rect.Height /= 2;
									break;

								default:
									// OnDropDown builds a swatch for every GradientType value, so
									// a new enum member without a case here makes the menu throw.
									throw new NotSupportedException(string.Format("Support for GradientType.{0} not implemented", gradientType));
							}

							brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, firstColor, secondColor, angle);

							// LinearGradientBrush.WrapMode does not accept Clamp, so the property
							// is set only for the mirrored types.
							if(wrap != WrapMode.Clamp)
							{
								((System.Drawing.Drawing2D.LinearGradientBrush)brush).WrapMode = wrap;
							}
							break;
					}

					using(brush)
					{
						gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
						gr.FillRectangle(brush, new Rectangle(1, 1, 14, 14));
						// DrawRectangle with width 14 draws from 1 to 15, which still fits inside
						// the 16 px bitmap.
						gr.DrawRectangle(Pens.Gray, 1, 1, 14, 14);
					}
				}
			}
			else
			{
				image = (Bitmap)_imageProvider.GetImage("GradientType_None.bmp");
				// Magenta pixels in the resource become transparent.
				image.MakeTransparent(Color.Magenta);
			}

				// Save the image.
			this.images.Add(key, image);

			return image;
		}

		/// <summary>
		/// Gets the string (friendly UI name) for the given gradient type.
		/// </summary>
		private string GradientTypeString(GradientType gradientType)
		{
			switch(gradientType)
			{
				case GradientType.None: return "None";
				case GradientType.HorizontalLinear: return "Left to right linear";
				case GradientType.VerticalLinear: return "Top to bottom linear";
				case GradientType.Rectangle: return "Center to edge rectangular";
				case GradientType.RectangularLinear: return "Top-left to bottom-right linear";
				case GradientType.ReverseRectangularLinear: return "Top-right to bottom-left linear";
				case GradientType.HorizontalMirrorLinear: return "Left to center to right linear";
				case GradientType.VerticalMirrorLinear: return "Top to center to bottom linear";
				// Any value not listed here shows as "**error**" in the menu.
				default: return "**error**";
			}
		}

		/// <summary>
		/// Initializes the modifier from the given style.
		/// </summary>
		public void InitializeFromStyle(Style style)
		{
			// Sets the flag for the duration of loading, so this update raises no ValueChanged and
			// clicks are ignored. The style's FillProperties reference is kept for later swatch
			// colors.
			this.inPopulation = true;

				// Set the value and the source color.
			this.sourceFillProperties = style.FillProperties;
			this.Value.Value = style.FillProperties.GradientType;

			this.inPopulation = false;
		}

		/// <summary>
		/// The button UI was clicked for this modifier.
		/// </summary>
		public void OnClick()
		{
			if(!this.inPopulation)
			{
				// Leaves the value unchanged and re-announces the current value through
				// ValueChanged.
				this.Value.Value = this.Value.Value;

				this.RaiseValueChangedEvent();
			}
		}

		/// <summary>
		/// The drop down UI was clicked for this modifier.
		/// </summary>
		public void OnDropDown(int x, int y)
		{
			// The menu is rebuilt on each drop-down. Items follow Enum.GetValues order, and
			// swatches come from the cache. x and y are converted to the owner's client
			// coordinates.
			ContextMenu contextMenu = new ContextMenu();

			Type type = this.GetType();
			CoolMenuOrganizer menuOrganizer = new CoolMenuOrganizer();

				// Add the gradient types to the context menu.
			foreach(GradientType gradientType in Enum.GetValues(typeof(GradientType)))
			{
				contextMenu.MenuItems.Add(contextMenu.MenuItems.Count,
	new ValueMenuItem(gradientType, this.GradientTypeString(gradientType), this.GradientTypeImage(gradientType), new EventHandler(this.contextMenu_Click)));
			}

				// Show the menu.
			menuOrganizer.AttachMenu(contextMenu);
			ContextMenuHandler.ShowMenu(this.owner, contextMenu, owner.PointToClient(new Point(x, y)), true);
			menuOrganizer.Dispose();
		}

		/// <summary>
		/// Raise the PropertyChanged event
		/// </summary>
		private void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
			if(this.PropertyChanged != null)
			{
				this.PropertyChanged(this, args);
			}
		}

		/// <summary>
		/// Raise the ValueChanged event
		/// </summary>
		private void RaiseValueChangedEvent()
		{
			if(this.ValueChanged != null)
			{
				this.ValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The enabled flag for the modifier.
		/// </summary>
		public bool Enabled
		{
			get{ return this.enabled; }
			set
			{
				// PropertyChanged is raised only when the value actually changes.
				if(value != this.Enabled)
				{
					this.enabled = value;
					this.RaisePropertyChangedEvent("Enabled");
				}
			}
		}

		/// <summary>
		/// The string name for the style affected by this modifier.
		/// </summary>
		public string StyleName
		{
			get{ return "Fill Gradient Type"; }
		}

		/// <summary>
		/// The ModifierValue for the modifier.
		/// </summary>
		public ModifierValue Value
		{
			get{ return this.modifierValue; }
		}
	}
}

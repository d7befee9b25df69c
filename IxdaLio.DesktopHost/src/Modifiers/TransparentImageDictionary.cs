namespace IxdaLio.DesktopHost.Modifiers
{
	using System;
	using System.Collections;
	using System.Drawing;

	/// <summary>
	/// Transparent Image Dictionary class.
	/// </summary>
	public sealed class TransparentImageDictionary : DictionaryBase
	{
		/// <summary>
		/// Add an image.
		/// </summary>
		public void Add(object key, Image image)
		{
			// Adding a key that is already present throws.
			this.Dictionary.Add(key, image);
		}

		/// <summary>
		/// Check for an image.
		/// </summary>
		public bool Contains(object key)
		{
			return this.Dictionary.Contains(key);
		}

		/// <summary>
		/// Remove an image
		/// </summary>
		public void Remove(object key)
		{
			this.Dictionary.Remove(key);
		}

		/// <summary>
		/// The Image at a specified name.
		/// </summary>
		public Image this[object key]
		{
			// Returns null for a missing key or for a value that is not an Image.
			get { return this.Dictionary[key] as Image; }
			set { this.Dictionary[key] = value; }
		}
	}
}

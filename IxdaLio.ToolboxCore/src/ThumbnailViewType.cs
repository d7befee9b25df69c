namespace IxdaLio.ToolboxCore
{
	using System;

	/// <summary>
	/// Thumbnail View Type enumeration.
	/// </summary>
	[System.ComponentModel.Description("Thumbnail View Type enumeration.")]
	public enum ThumbnailViewType
	{
		/// <summary>
		/// Classic list view.
		/// </summary>
		List,
		/// <summary>
		/// Single column list view.
		/// </summary>
		SingleColumnList,
		/// <summary>
		/// Icon view.
		/// </summary>
		Icon,
		/// <summary>
		/// Tile view.
		/// </summary>
		Tile,
		/// <summary>
		/// Single column tile view.
		/// </summary>
		SingleColumnTile,
		/// <summary>
		/// Thumbnail view.
		/// </summary>
		Thumbnail,
		/// <summary>
		/// Single column thumbnail view.
		/// </summary>
		SingleColumnThumbnail
	}

}

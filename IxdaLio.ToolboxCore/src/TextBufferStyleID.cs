namespace IxdaLio.ToolboxCore
{

	/// <summary>
	/// Text Buffer Style ID enumeration.
	/// </summary>
	[System.ComponentModel.Description("Text Buffer Style ID enumeration.")]
	public enum TextBufferStyleID
	{
		/// <summary>
		/// Zero based index for normal text.
		/// </summary>
		Normal,
		/// <summary>
		/// Zero based index for code line comment text.
		/// </summary>
		LineComment,
		/// <summary>
		/// Zero based index for code block comment text.
		/// </summary>
		CodeComment,
		/// <summary>
		/// Zero based index for code comment body text.
		/// </summary>
		CodeCommentText,
		/// <summary>
		/// Zero based index for inline comment text.
		/// </summary>
		InlineComment,
		/// <summary>
		/// Zero based index for number text.
		/// </summary>
		Number,
		/// <summary>
		/// Zero based index for string text.
		/// </summary>
		String,
		/// <summary>
		/// Zero based index for character text.
		/// </summary>
		Character,
		/// <summary>
		/// Zero based index for control text.
		/// </summary>
		Control,
		/// <summary>
		/// Zero based index for selection text.
		/// </summary>
		Selection,
		/// <summary>
		/// Zero based index for preprocessor text.
		/// </summary>
		Preprocessor,
		/// <summary>
		/// Zero based index for keywords 1 text.
		/// </summary>
		Keywords1,
		/// <summary>
		/// Zero based index for keywords 2 text.
		/// </summary>
		Keywords2,
		/// <summary>
		/// Zero based index for keywords 3 text.
		/// </summary>
		Keywords3,
	}
}

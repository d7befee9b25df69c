namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	#region Using

	using System.Drawing;
	
	#endregion // Using

	#region GradientBand

	/// <summary>
	/// Gradient Band structure.
	/// </summary>
	public struct GradientBand
	{
		#region Public Attributes

		/// <summary>
		/// The start location as a multiplier (0f to 1f).
		/// </summary>
		public float Start;
		
		/// <summary>
		/// The start color of the gradient.
		/// </summary>
		public Color StartColor;
		
		/// <summary>
		/// The start location as a multiplier (0f to 1f).
		/// </summary>
		public float End;
		
		/// <summary>
		/// The end color of the gradient.
		/// </summary>
		public Color EndColor;
	
		#endregion // Public Attributes

		#region Public Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="start">The start location as a multiplier (0f to 1f).</param>
		/// <param name="startColor">The start color of the gradient.</param>
		/// <param name="end">The end location as a multiplier (0f to 1f).</param>
		/// <param name="endColor">The end color of the gradient.</param>
		public GradientBand(float start, Color startColor, float end, Color endColor)
		{
			// Start and End are fractions of the painted extent, from 0 to 1. For example, Start
			// 0.25 and End 0.5 over a 40-pixel height cover pixels 10 to 20. A struct constructor
			// must assign every field before it returns.
			this.Start = start;
			this.StartColor = startColor;
			this.End = end;
			this.EndColor = endColor;
		}
		
		#endregion // Public Methods
	}

	#endregion // GradientBand
}

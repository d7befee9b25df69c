namespace IxdaLio.ToolboxCore
{

	/// <summary>
	/// Track Bar Scale interface.
	/// </summary>
	[System.ComponentModel.Description("Track Bar Scale interface.")]
	public interface ITrackBarScale
	{
		#region Events

		/// <summary>
		/// The ValueChanged event.
		/// </summary>
		[System.ComponentModel.Description("The ValueChanged event.")]
		event System.EventHandler ValueChanged;

		#endregion EVENTS

		#region Properties

		/// <summary>
		/// The current value for the scale.
		/// </summary>
		[System.ComponentModel.Description("The current value for the scale.")]
		double CurrentValue { get; set; }

		/// <summary>
		/// The maximum value for the scale.
		/// </summary>
		[System.ComponentModel.Description("The maximum value for the scale.")]
		double MaximumValue { get; }

		/// <summary>
		/// The minimum value for the scale.
		/// </summary>
		[System.ComponentModel.Description("The minimum value for the scale.")]
		double MinimumValue { get; }

		#endregion PROPERTIES

		#region Methods

		/// <summary>
		/// Applies the large change to the current value.
		/// </summary>
		[System.ComponentModel.Description("Applies the large change to the current value.")]
		void ApplyLargeChange( bool increase);

		/// <summary>
		/// Applies the small change to the current value.
		/// </summary>
		[System.ComponentModel.Description("Applies the small change to the current value.")]
		void ApplySmallChange( bool increase);

		/// <summary>
		/// Applies a new value based on the scale and position of the tracker.
		/// </summary>
		[System.ComponentModel.Description("Applies a new value based on the scale and position of the tracker.")]
		void ApplyValue( int scale, int position);

		/// <summary>
		/// Calculates the tracker position based on the current value and the tracker scale.
		/// </summary>
		[System.ComponentModel.Description("Calculates the tracker position based on the current value and the tracker scale.")]
		int CalculatePosition( int scale);

		/// <summary>
		/// Calculates the tracker position based on the current value and the tracker scale.
		/// </summary>
		[System.ComponentModel.Description("Calculates the tracker position based on the current value and the tracker scale.")]
		int CalculatePosition( int scale, double positionValue);

		/// <summary>
		/// Calculates the value based on the scale and position of the tracker.
		/// </summary>
		[System.ComponentModel.Description("Calculates the value based on the scale and position of the tracker.")]
		double CalculateValue( int scale, int position);

		/// <summary>
		/// Formats the tooltip for the tracker with the given value.
		/// </summary>
		[System.ComponentModel.Description("Formats the tooltip for the tracker with the given value.")]
		string FormatToolTip( double tipValue);

		#endregion METHODS
	}
}

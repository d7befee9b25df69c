namespace IxdaLio.EditorBase.EditorComponentManager
{
	#region Using

	using System.ComponentModel;

	#endregion // Using

	#region EditorStatus

	/// <summary>
	/// Editor Status class.
	/// </summary>
	public class EditorStatus
	{
		#region Internal Attributes

		/// <summary>
		/// The name for the editor status.
		/// </summary>
		private string name = null;

		/// <summary>
		/// The text for the editor status.
		/// </summary>
		private string text = null;

		/// <summary>
		/// The width for the editor status.
		/// </summary>
		private int width = 0;

		#endregion // Internal Attributes

		#region Events

		/// <summary>
		/// The PropertyChanged event.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion // Events

		#region Public Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">The name for the editor status.</param>
		/// <param name="text">The text for the editor status.</param>
		/// <param name="width">The width for the editor status.</param>
		public EditorStatus(string name, string text, int width)
		{
			// Values set here raise no event.
			this.name = name;
			this.text = text;
			this.width = width;
		}

		/// <summary>
		/// Handles the PropertyChanged event.
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> for the event</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Overrides that intercept the event must call this base method, or no handler is
			// raised.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, e);
			}
		}
		
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs arg = new PropertyChangedEventArgs(propertyName);
			OnPropertyChanged(arg);
		}

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// The name for the editor status.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		/// The text for the editor status.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				// Equal values raise nothing. Strings compare by value, so assigning an equal
				// string, or null over null, is silent.
				if (value != Text)
				{
					// The field is stored before raising, so handlers reading the property see the
					// new value.
					this.text = value;
					RaisePropertyChangedEvent("Text");
				}
			}
		}

		/// <summary>
		/// The width for the editor status.
		/// </summary>
		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				if (value != Width)
				{
					this.width = value;
					RaisePropertyChangedEvent("Width");
				}
			}
		}

		#endregion // Public Properties
	}

	#endregion // EditorStatus
}

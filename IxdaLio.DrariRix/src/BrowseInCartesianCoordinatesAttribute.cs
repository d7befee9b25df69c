using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Indicates which coordinate system (Cartesian or measurement unit) should be use
	/// to present a coordinate point property in Properties browser
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public class BrowseInCartesianCoordinatesAttribute : Attribute
	{

		private bool browseInCartesianCoordinates;
		
		/// <summary>
		/// Private so the attribute must always be applied with an explicit true or false.
		/// </summary>
		private BrowseInCartesianCoordinatesAttribute()
		{
			this.browseInCartesianCoordinates = false;
		}
		
		/// <summary>
		/// Create BrowseInCartesianCoordinates attribute using
		/// parameter to specify whether to use Cartesian coordinates
		/// </summary>
		/// <param name="browseInCartesianCoordinates">true if use Cartesian coordinates to browse, false if generic measurement unit</param>
		public BrowseInCartesianCoordinatesAttribute(bool browseInCartesianCoordinates)
		{
			this.browseInCartesianCoordinates = browseInCartesianCoordinates;
		}


		/// <summary>
		/// Indicates whether to use Cartesian coordinates or generic measurement unit coordinates to browse
		/// </summary>
		public bool BrowseInCartesianCoordinates
		{
			// The setter lets the setting be changed after construction, even though it is
			// normally fixed by the attribute argument.
			get { return this.browseInCartesianCoordinates; }
			set { this.browseInCartesianCoordinates = value;}
		}
	}
}

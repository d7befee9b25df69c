/*
 * Defines short-backed enums for equipment tags: positions number a 3×3 grid row by row from
 * TopLeft 1 to BottomRight 9, with None 0, while border styles start at 1, with None.
 */
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.Serialization;

using DorvoTec;

using DorneNor.ImageProvider;

namespace ValleDex
{
	#region Enumerations
	public enum eEquipmentTagPosition : short
	{
		None			= 0,
		TopLeft			= 1,
		TopCenter		= 2,
		TopRight		= 3,
		MiddleLeft		= 4,
		MiddleCentre	= 5,
		MiddleRight		= 6,
		BottomLeft		= 7,
		BottomCenter	= 8,
		BottomRight		= 9
	};

	public enum eEquipmentTagBorder : short
	{
		None			= 1,
		Rectangle		= 2,
		RoundedRectangle= 3,
		Circle			= 4,
		Ellipse			= 5,
		Round_Transparent	= 6,
		Circle_Transparent	= 7
	};
	#endregion

}

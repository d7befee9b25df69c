/*
 * Flag set that chooses which targets snapping uses, edited with FlaggedEnumTypeEditor. Each
 * target is one bit from 1 to 128, and All (255) sets all eight, so a new target must also be
 * added to All.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix {

	/// <summary>
	/// Snapping options.
	/// </summary>
	[Editor(typeof(FlaggedEnumTypeEditor), typeof(UITypeEditor)), Flags] 
	public enum SnappingOptions {

		None                = 0,

		Ruler               = 1,

    	Grid                = 2,

    	ElementGeometry     = 4,

    	Guide               = 8,

    	DynamicGuide        = 16,

    	ConnectionPoint     = 32,

    	PlugPoint           = 64,

    	ControlPoint        = 128,

    	All                 = Ruler | Grid | ElementGeometry | Guide | DynamicGuide | ConnectionPoint | PlugPoint | ControlPoint
    }
}

/*
 * Keeps an ordered list of System.Drawing.Point values by wrapping the inherited CollectionBase
 * list with Point-typed members. Each member forwards straight to the inner List, so ordering,
 * duplicates and index range checks follow that list, and the indexer casts each stored item back
 * to Point.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;

namespace IxdaLio.DesktopHost
{
	/// <summary>
	/// This class represents a collection of points.
	/// </summary>

	[Description( "Point Collection class." )]
	public sealed class PointCollection
		:
		CollectionBase
	{
		// Public methods

		[Description( "Adds a point to the collection." )]
		public int Add( Point point )
		{
			// Returns the index of the new entry, which equals the count before the call; a point
			// already present is appended again as a separate entry.
			return List.Add( point );
		}

        [Description("Check for a point")]
        public bool Contains(Point point)
        {
            return List.Contains(point);
        }

        [Description("Returns the index of a point in the collection.")]
        public int IndexOf( Point point )
        {
            return List.IndexOf( point );
        }

        [Description("Inserts a point into the collection.")]
        public void Insert( int index, Point point )
		{
			List.Insert( index, point );
		}

		[Description("Removes a point from the collection.")]
        public void Remove(Point point)
		{
			// Removes only the first entry equal to the point; Point is a struct, so equality is
			// by X and Y values.
			List.Remove( point );
		}

        // Public properties

        [Description("The Point at a specified index")]
        public Point this[int index]
		{
			get { return (Point) List[index]; }
			set { List[index] = value; }
		}
	}
}

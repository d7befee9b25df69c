/*
 * Keeps an ordered list of style ranges, each covering positions from StartPosition up to
 * EndPosition with one style ID. The ranges are expected to be sorted and not to overlap.
 * ResetStyleCollection starts the list as one Normal range over the whole buffer. SetStyleRange
 * splices a new range in by trimming, splitting or dropping the ranges it covers and then merging
 * equal-style neighbours. SetBufferLength clips the list to a shorter buffer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace IxdaLio.ToolboxCore
{
    /// <summary>
    /// Text Buffer Style Range Collection class
    /// </summary>
    [ToolboxItem(false)]
    [Description("Text Buffer Style Range Collection class")]
    public sealed class TextBufferStyleRangeCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Add a style range
        /// </summary>
        [Description("Add a style range")]
        public int Add(TextBufferStyleRange styleRange)
        {
            return this.List.Add(styleRange);
        }

        /// <summary>
        /// Check for a style range
        /// </summary>
        [Description("Check for a style range")]
        public bool Contains(TextBufferStyleRange styleRange)
        {
            return this.List.Contains(styleRange);
        }

        /// <summary>
        /// Copies the styles from another collection.
        /// </summary>
        [Description("Copies the styles from another collection.")]
        public void CopyStyles(TextBufferStyleRangeCollection other)
        {
            // Clearing first makes this a replacement of the contents, not an append.
            this.Clear();

            foreach (TextBufferStyleRange styleRange in other)
            {
                // Each range is copied through the copy constructor, so later position edits on
                // this collection do not change the ranges held by the other one.
                this.Add(new TextBufferStyleRange(styleRange));
            }
        }

        /// <summary>
        /// Return index of a style range
        /// </summary>
        [Description("Return index of a style range")]
        public int IndexOf(TextBufferStyleRange styleRange)
        {
            return this.List.IndexOf(styleRange);
        }

        /// <summary>
        /// Insert a style range
        /// </summary>
        [Description("Insert a style range")]
        public void Insert(Int32 index, TextBufferStyleRange styleRange)
        {
            this.List.Insert(index, styleRange);
        }

        /// <summary>
        /// Removes a style range
        /// </summary>
        [Description("Removes a style range")]
        public void Remove(TextBufferStyleRange styleRange)
        {
            this.List.Remove(styleRange);
        }

        /// <summary>
        /// Resets the styles in the range to the normal style.
        /// </summary>
        [Description("Resets the styles in the range to the normal style.")]
        public void ResetStyleCollection(int length)
        {
            this.Clear();
            // Example: length 10 gives the single range [0,10) Normal.
            this.Add(new TextBufferStyleRange(0, length, TextBufferStyleID.Normal));
        }

        /// <summary>
        /// Sets the buffer length
        /// </summary>
        [Description("Sets the buffer length")]
        public void SetBufferLength(int length)
        {
            int position = 0;

            while (position < this.Count)
            {
                // A range starting at or past the new length is removed; position is not advanced
                // because the next range shifts into this index. Example, length 5 with [0,3)
                // [3,6) [6,10): [0,3) stays, [3,6) becomes [3,5) and [6,10) is removed.
                if (this[position].StartPosition >= length)
                {
                    this.RemoveAt(position);
                }
                else if (this[position].EndPosition > length)
                {
                    this[position++].EndPosition = length;
                }
                else
                {
                    ++position;
                }
            }
        }

        /// <summary>
        /// Sets the style for a range of the buffer.
        /// </summary>
        [Description("Sets the style for a range of the buffer.")]
        public void SetStyleRange(int start, int end, TextBufferStyleID styleID)
        {
            // Finds the first range that ends after start, which is the range containing start or
            // the first one after it.
            int count = 0;
            for (; count < this.Count; ++count)
            {
                if (start < this[count].EndPosition)
                {
                    break;
                }
            }

            // No range ends after start (including an empty list), so the new range is appended
            // with no trimming or merging.
            if (count >= this.Count)
            {
                this.Add(new TextBufferStyleRange(start, end, styleID));
                return;
            }

            if (start != this[count].StartPosition)
            {
                // The new range lies inside this range, so its tail is kept as a separate range
                // after it. Example: [0,10) Normal set to 3..6 gives [0,3) and [6,10).
                if (end < this[count].EndPosition)
                {
                    this.Insert(count + 1, new TextBufferStyleRange(end, this[count].EndPosition, this[count].StyleID));
                }
                // The head keeps the part before start; count moves past it to where the new range
                // will go.
                this[count++].EndPosition = start;
            }

            for (; ; )
            {
                if (count >= this.Count)
                {
                    break;
                }
                // Ranges ending at or before end are fully covered and removed; the first range
                // that ends later stops the loop.
                if (this[count].EndPosition > end)
                {
                    break;
                }
                this.RemoveAt(count);
            }

            this.Insert(count, new TextBufferStyleRange(start, end, styleID));

            if (count != this.Count - 1)
            {
                // A following range that still overlaps the new one has its start moved to end.
                if (end > this[count + 1].StartPosition)
                {
                    this[count + 1].StartPosition = end;
                }
            }

            if (count > 0)
            {
                // Merging with the previous range, then with the next, joins equal-style
                // neighbours. Example: with [0,3)N [3,6)S [6,10)N, setting 3..6 to N collapses the
                // list to [0,10)N.
                if (this[count - 1].StyleID == this[count].StyleID)
                {
                    this[count - 1].EndPosition = this[count].EndPosition;
                    this.RemoveAt(count--);
                }
            }

            if (count < this.Count - 1)
            {
                if (this[count + 1].StyleID == this[count].StyleID)
                {
                    this[count].EndPosition = this[count + 1].EndPosition;
                    this.RemoveAt(count + 1);
                }
            }
        }

        /// <summary>
        /// The TextBufferStyleRange at a specified index.
        /// </summary>
        [Description("The TextBufferStyleRange at a specified index.")]
        public TextBufferStyleRange this[int index]
        {
            // The as cast gives null instead of throwing if an element is not a
            // TextBufferStyleRange.
            get { return this.List[index] as TextBufferStyleRange; }
            set { this.List[index] = value; }
        }
    }
}

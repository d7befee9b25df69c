using System.Windows.Forms;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Helper class for Element Point cursors.
    /// </summary>
    [Description("Element Point Cursor Helper class.")]
    public class ElementPointCursorHelper
    {
        /// <summary>
        /// The Move cursor index.
        /// </summary>
        [Description("The move cursor index.")]
        public const int MoveCursorIndex = 0;
        /// <summary>
        /// The Rotate cursor index.
        /// </summary>
        [Description("The rotate cursor index.")]
        public const int RotateCursorIndex = 1;
        /// <summary>
        /// The SizeNESW cursor index.
        /// </summary>
        [Description("The size NESW cursor index.")]
        public const int SizeNESWCursorIndex = 4;
        /// <summary>
        /// The SizeNS cursor index.
        /// </summary>
        [Description("The size NS cursor index.")]
        public const int SizeNSCursorIndex = 2;
        /// <summary>
        /// The SizeNWSE cursor index.
        /// </summary>
        [Description("The size NWSE cursor index.")]
        public const int SizeNWSECursorIndex = 5;
        /// <summary>
        /// The SizeWE cursor index.
        /// </summary>
        [Description("The size WE cursor index.")]
        public const int SizeWECursorIndex = 3;

        /// <summary>
        /// The cursor names for the cursors.
        /// </summary>
        [Description("The cursor names for the cursors.")]
        private static string[] cursorNames = new string[] { 
            /*0*/ "Move",
            /*1*/ "Rotate",
            /*2*/ "SizeNS",
            /*3*/ "SizeWE",
            /*4*/ "SizeNESW",
            /*5*/ "SizeNWSE"
        };

        /// <summary>
        /// The array of cursors pre-loaded for the class.
        /// </summary>
        [Description("The array of cursors pre-loaded for the class.")]
        private static Cursor[,] cursors;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        static ElementPointCursorHelper()
        {
            // The first dimension is the cursor index (0 to 5, matching cursorNames), and the
            // second is the form: 0 normal, 1 hover, 2 copy. Each slot stays null until its getter
            // first asks for it.
            cursors = new Cursor[6, 3];
            // Explicit nulls mark every slot as not yet loaded. The getters test for null to
            // decide when to load, so a slot that is never requested never touches its resource.
            for (int i = 0; i < 6; i++)
            {
                cursors[i, 0] = null;
                cursors[i, 1] = null;
                cursors[i, 2] = null;
            }
        }

        /// <summary>
        /// Private constructor.
        /// </summary>
        private ElementPointCursorHelper()
        {
        }
        /// <summary>
        /// Gets a "copy" cursor for the given cursor index.
        /// </summary>
        [Description("Gets a \"copy\" cursor for the given cursor index.")]
        public static Cursor GetCopyCursor(int index)
        {
            // An index of -1 means no usable cursor and yields the system No cursor without taking
            // the lock. Any other value outside 0 to 5 throws IndexOutOfRangeException from the
            // array access.
            if (index == -1)
                return Cursors.No;

            // The check and the store happen under one lock, so two threads cannot both load the
            // same slot. The array itself is the lock object because it is private and assigned
            // only once, in the static constructor.
            lock (cursors)
            {
                // The resource name is built from the index. For example, index 3 gives
                // "Object_Model.Element.Point.Cursors.SizeWE_Copy.cur". If no resource has that
                // name, the Cursor constructor throws and the slot stays null, so the next call
                // tries again.
                if (cursors[index, 2] == null)
                    cursors[index, 2] = new Cursor(typeof(ElementPointCursorHelper), "Object_Model.Element.Point.Cursors." + cursorNames[index] + "_Copy.cur");
                // The same cached instance goes back to every caller, so a caller that disposes it
                // breaks every later use of this cursor.
                return cursors[index, 2];
            }
        }
        /// <summary>
        /// Gets a "hover" cursor for the given cursor index.
        /// </summary>
        [Description("Gets a \"hover\" cursor for the given cursor index.")]
        public static Cursor GetHoverCursor(int index)
        {
            // Same -1 rule as GetCopyCursor. Hover cursors are in column 1.
            if (index == -1)
                return Cursors.No;

            lock (cursors)
            {
                // For example, index 0 loads "Object_Model.Element.Point.Cursors.Move_Hover.cur".
                if (cursors[index, 1] == null)
                    cursors[index, 1] = new Cursor(typeof(ElementPointCursorHelper), "Object_Model.Element.Point.Cursors." + cursorNames[index] + "_Hover.cur");
                return cursors[index, 1];
            }
        }
        /// <summary>
        /// Gets a "normal" cursor for the given cursor index.
        /// </summary>
        [Description("Gets a \"normal\" cursor for the given cursor index.")]
        public static Cursor GetNormalCursor(int index)
        {
            // Same -1 rule as GetCopyCursor. Normal cursors are in column 0.
            if (index == -1)
                return Cursors.No;

            lock (cursors)
            {
                // Normal cursors have no suffix. For example, index 1 loads
                // "Object_Model.Element.Point.Cursors.Rotate.cur".
                if (cursors[index, 0] == null)
                    cursors[index, 0] = new Cursor(typeof(ElementPointCursorHelper), "Object_Model.Element.Point.Cursors." + cursorNames[index] + ".cur");
                return cursors[index, 0];
            }
        }

        /// <summary>
        /// The Move cursor for the element points.
        /// </summary>
        [Description("The Move cursor for the element points.")]
        public static Cursor Move
        {
            // Each property below only picks one index-and-form pair. The constants are not in
            // name order (SizeNS is 2, SizeNESW is 4), so each must keep matching its position in
            // cursorNames.
            get { return GetNormalCursor(MoveCursorIndex); }
        }

        /// <summary>
        /// The Move+Copy cursor for the element points.
        /// </summary>
        [Description("The Move+Copy cursor for the element points.")]
        public static Cursor MoveCopy
        {
            get { return GetCopyCursor(MoveCursorIndex); }
        }

        /// <summary>
        /// The Move hover cursor for the element points.
        /// </summary>
        [Description("The Move hover cursor for the element points.")]
        public static Cursor MoveHover
        {
            get { return GetHoverCursor(MoveCursorIndex); }
        }

        /// <summary>
        /// The Rotate cursor for the element points.
        /// </summary>
        [Description("The Rotate cursor for the element points.")]
        public static Cursor Rotate
        {
            get { return GetNormalCursor(RotateCursorIndex); }
        }

        /// <summary>
        /// The Rotate+Copy cursor for the element points.
        /// </summary>
        [Description("The Rotate+Copy cursor for the element points.")]
        public static Cursor RotateCopy
        {
            get { return GetCopyCursor(RotateCursorIndex); }
        }

        /// <summary>
        /// The Rotate hover cursor for the element points.
        /// </summary>
        [Description("The Rotate hover cursor for the element points.")]
        public static Cursor RotateHover
        {
            get { return GetHoverCursor(RotateCursorIndex); }
        }

        /// <summary>
        /// The SizeNESW cursor for the element points.
        /// </summary>
        [Description("The SizeNESW cursor for the element points.")]
        public static Cursor SizeNESW
        {
            // SizeNESWCursorIndex is 4, which matches "SizeNESW" at position 4 of cursorNames, not
            // its position among the constant declarations.
            get { return GetNormalCursor(SizeNESWCursorIndex); }
        }

        /// <summary>
        /// The SizeNESW+Copy cursor for the element points.
        /// </summary>
        [Description("The SizeNESW+Copy cursor for the element points.")]
        public static Cursor SizeNESWCopy
        {
            get { return GetCopyCursor(SizeNESWCursorIndex); }
        }

        /// <summary>
        /// The SizeNESW hover cursor for the element points.
        /// </summary>
        [Description("The SizeNESW hover cursor for the element points.")]
        public static Cursor SizeNESWHover
        {
            get { return GetHoverCursor(SizeNESWCursorIndex); }
        }
        /// <summary>
        /// The SizeNS cursor for the element points.
        /// </summary>
        [Description("The SizeNS cursor for the element points.")]
        public static Cursor SizeNS
        {
            get { return GetNormalCursor(SizeNSCursorIndex); }
        }

        /// <summary>
        /// The SizeNS+Copy cursor for the element points.
        /// </summary>
        [Description("The SizeNS+Copy cursor for the element points.")]
        public static Cursor SizeNSCopy
        {
            get { return GetCopyCursor(SizeNSCursorIndex); }
        }

        /// <summary>
        /// The SizeNS hover cursor for the element points.
        /// </summary>
        [Description("The SizeNS hover cursor for the element points.")]
        public static Cursor SizeNSHover
        {
            get { return GetHoverCursor(SizeNSCursorIndex); }
        }
        /// <summary>
        /// The SizeNWSE cursor for the element points.
        /// </summary>
        [Description("The SizeNWSE cursor for the element points.")]
        public static Cursor SizeNWSE
        {
            // SizeNWSECursorIndex is 5, which selects "SizeNWSE" in cursorNames.
            get { return GetNormalCursor(SizeNWSECursorIndex); }
        }

        /// <summary>
        /// The SizeNWSE+Copy cursor for the element points.
        /// </summary>
        [Description("The SizeNWSE+Copy cursor for the element points.")]
        public static Cursor SizeNWSECopy
        {
            get { return GetCopyCursor(SizeNWSECursorIndex); }
        }

        /// <summary>
        /// The SizeNWSE hover cursor for the element points.
        /// </summary>
        [Description("The SizeNWSE hover cursor for the element points.")]
        public static Cursor SizeNWSEHover
        {
            get { return GetHoverCursor(SizeNWSECursorIndex); }
        }
        /// <summary>
        /// The SizeWE cursor for the element points.
        /// </summary>
        [Description("The SizeWE cursor for the element points.")]
        public static Cursor SizeWE
        {
            get { return GetNormalCursor(SizeWECursorIndex); }
        }

        /// <summary>
        /// The SizeWE+Copy cursor for the element points.
        /// </summary>
        [Description("The SizeWE+Copy cursor for the element points.")]
        public static Cursor SizeWECopy
        {
            get { return GetCopyCursor(SizeWECursorIndex); }
        }

        /// <summary>
        /// The SizeWE hover cursor for the element points.
        /// </summary>
        [Description("The SizeWE hover cursor for the element points.")]
        public static Cursor SizeWEHover
        {
            get { return GetHoverCursor(SizeWECursorIndex); }
        }
    }
}

/*
 * Holds one shared set of editor text styles and one text font, built once and then read through
 * static methods. The static constructor creates the only instance, and the private constructor
 * fills it with the default font and fourteen styles, one per style ID it registers.
 * GetTextBufferStyle passes through the private indexer, which looks the ID up in the style
 * collection and gives null when it is absent. GetTextFont hands out the font created at start-up.
 * No method here adds, replaces or removes styles after construction, so every lookup sees the
 * same defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.ToolboxCore
{
    /// <summary>
    /// Text Buffer Style Manager class.
    /// </summary>
    [ToolboxItem(false)]
    [Description("Text Buffer Style Manager class.")]
    public sealed class TextBufferStyleManager
    {
        /// <summary>
        /// The instance of the manager.
        /// </summary>
        [Description("The instance of the manager.")]
        static private TextBufferStyleManager Instance;

        /// <summary>
        /// The collection of text buffer styles.
        /// </summary>
        [Description("The collection of text buffer styles.")]
        private TextBufferStyleCollection styles;

        /// <summary>
        /// The text font.
        /// </summary>
        [Description("The text font.")]
        private Font textFont;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        static TextBufferStyleManager()
        {
            // The runtime runs a static constructor once, before the first use of any static
            // member, so GetTextBufferStyle and GetTextFont always find Instance already built.
            TextBufferStyleManager.Instance = new TextBufferStyleManager();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private TextBufferStyleManager()
        {
            // The collection must exist before any Add call below; the indexer later searches it
            // by style ID.
            this.styles = new TextBufferStyleCollection();

            // A single fixed-pitch font at 9 points is shared by all styles; the styles below vary
            // only font style and colours, not the face or size.
            this.textFont = new Font("Courier New", 9);

            // Each style takes an ID, a display name, a font style, a foreground colour and a
            // background colour, in that order; the Normal entry uses the system window colours.
            TextBufferStyle style = new TextBufferStyle(TextBufferStyleID.Normal,
                            "Default Text",
                            FontStyle.Regular,
                            SystemColors.WindowText,
                            SystemColors.Window);
            this.styles.Add(style);

            // Line and 'C' comments share the same italic dark green look and differ only in ID
            // and name.
            style = new TextBufferStyle(TextBufferStyleID.LineComment,
                                        "Comment",
                                        FontStyle.Italic,
                                        Color.DarkGreen,
                                        SystemColors.Window);
            this.styles.Add(style);

            style = new TextBufferStyle(TextBufferStyleID.InlineComment,
                                        "'C' Comment",
                                        FontStyle.Italic,
                                        Color.DarkGreen,
                                        SystemColors.Window);
            this.styles.Add(style);

            // Code comment markers are regular dark cyan, while the comment text inside them (next
            // entry) is bold dark green, so the two parts render differently.
            style = new TextBufferStyle(TextBufferStyleID.CodeComment,
                                        "Code Comment",
                                        FontStyle.Regular,
                                        Color.DarkCyan,
                                        SystemColors.Window);
            this.styles.Add(style);

            style = new TextBufferStyle(TextBufferStyleID.CodeCommentText,
                                        "Code Comment Text",
                                        FontStyle.Bold,
                                        Color.DarkGreen,
                                        SystemColors.Window);
            this.styles.Add(style);

            style = new TextBufferStyle(TextBufferStyleID.Number,
                                        "Number",
                                        FontStyle.Bold,
                                        SystemColors.WindowText,
                                        SystemColors.Window);
            this.styles.Add(style);

            // String and Character literals share bold dark magenta.
            style = new TextBufferStyle(TextBufferStyleID.String,
                                        "String",
                                        FontStyle.Bold,
                                        Color.DarkMagenta,
                                        SystemColors.Window);
            this.styles.Add(style);

            style = new TextBufferStyle(TextBufferStyleID.Character,
                                        "Character",
                                        FontStyle.Bold,
                                        Color.DarkMagenta,
                                        SystemColors.Window);
            this.styles.Add(style);

            style = new TextBufferStyle(TextBufferStyleID.Control,
                                        "Control character",
                                        FontStyle.Bold,
                                        SystemColors.WindowText,
                                        SystemColors.Window);

            this.styles.Add(style);

            // Selection is the only style whose background is not SystemColors.Window; it uses the
            // system highlight pair so selected text follows the desktop theme.
            style = new TextBufferStyle(TextBufferStyleID.Selection,
                                        "Text selection",
                                        FontStyle.Regular,
                                        SystemColors.HighlightText,
                                        SystemColors.Highlight);
            this.styles.Add(style);

            style = new TextBufferStyle(TextBufferStyleID.Preprocessor,
                                        "Preprocessor",
                                        FontStyle.Regular,
                                        Color.Blue,
                                        SystemColors.Window);
            this.styles.Add(style);

            // The three keyword sets and Preprocessor all get the same regular blue, so they look
            // alike until these entries are changed.
            style = new TextBufferStyle(TextBufferStyleID.Keywords1,
                                        "Keyword set 1",
                                        FontStyle.Regular,
                                        Color.Blue,
                                        SystemColors.Window);
            this.styles.Add(style);

            style = new TextBufferStyle(TextBufferStyleID.Keywords2,
                                        "Keyword set 2",
                                        FontStyle.Regular,
                                        Color.Blue,
                                        SystemColors.Window);
            this.styles.Add(style);

            style = new TextBufferStyle(TextBufferStyleID.Keywords3,
                                        "Keyword set 3",
                                        FontStyle.Regular,
                                        Color.Blue,
                                        SystemColors.Window);
            this.styles.Add(style);
        }

        /// <summary>
        /// Gets the text buffer style for the given text buffer style ID.
        /// </summary>
        [Description("Gets the text buffer style for the given text buffer style ID.")]
        static public TextBufferStyle GetTextBufferStyle(TextBufferStyleID styleID)
        {
            // Delegates to the indexer on the shared instance; the result is null when no style
            // was registered for the ID.
            return Instance[styleID];
        }

        /// <summary>
        /// Gets the text font for the text buffer.
        /// </summary>
        [Description("Gets the text font for the text buffer.")]
        static public Font GetTextFont()
        {
            // Returns the field itself, so every caller receives the same Font object rather than
            // a new one per call.
            return Instance.textFont;
        }

        /// <summary>
        /// The TextBufferStyle for the given TextBufferStyleID.
        /// </summary>
        [Description("The TextBufferStyle for the given TextBufferStyleID.")]
        TextBufferStyle this[TextBufferStyleID styleID]
        {
            get
            {
                // The indexer reads Instance rather than this; with only one instance ever
                // created, both name the same object. IndexOf here takes a style ID, not a style
                // object.
                int index = Instance.styles.IndexOf(styleID);
                if (index == -1)
                {
                    // A missing ID yields null rather than an exception, so callers of
                    // GetTextBufferStyle must handle null.
                    return null;
                }
                return Instance.styles[index];
            }
        }
    }
}

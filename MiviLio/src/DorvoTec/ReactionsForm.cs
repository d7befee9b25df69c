using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DorvoTec
{
    /// <summary>
    /// The reactions dialog: one row per reaction (equation, base component), and a button that
    /// adds a reaction.
    /// </summary>
    public class ReactionsForm : ListEditForm
    {
        public ReactionsForm(ReactionExtList reactions)
            : base(reactions.ReactionList, typeof(Reaction), "Reactions")
        {
        }
    }
}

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
    /// Opens the reactions of a reactor (its ReactionList) in a list dialog; a reaction can be
    /// added there. The property value itself is returned unchanged.
    /// </summary>
    public class UIReactionEventEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance is IReactor)
                return UITypeEditorEditStyle.Modal;
            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IReactor reactor = context.Instance as IReactor;
            if (reactor == null || reactor.ReactionList == null)
                return value;

            ReactionsForm form = new ReactionsForm(reactor.ReactionList);
            form.ShowDialog();
            return value;
        }
    }
}

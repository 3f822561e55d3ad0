/*
 * A checked list box that lets its owner change each item's button and content after the base
 * class fills them in, and that can block check changes while ReadOnly is set.
 */
using System.ComponentModel;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.WinOfficePro5.DataBase
{
    internal sealed class OwnCheckedListBox : IxvoTia.Wo5.GUITools.OKCheckListBox
    {
        /// <summary>
        /// When this is null, only the base content update runs.
        /// </summary>
        internal SetContentDelegate SetContent;

        internal delegate void SetContentDelegate(ViewDrawButton button, FixedContentValue content, int index);

        protected override void OnUpdateContentFromIndex(ViewDrawButton button, FixedContentValue content, int index)
        {
            base.OnUpdateContentFromIndex(button, content, index);
            if (SetContent != null)
                SetContent(button, content, index);
        }

        [Category("KIT.Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Copying CurrentValue into NewValue before the base handler runs means a click or key
        /// press leaves the check state unchanged while ReadOnly is true.
        /// </summary>
        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            if (ReadOnly)
                e.NewValue = e.CurrentValue;

            base.OnItemCheck(e);
        }
    }
}

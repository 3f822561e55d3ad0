/*
 * Abstract base holding a fixed ID and name and presenting them as IContentValues for Krypton
 * controls. The displayed image is the subclass's Icon whatever the palette state, the short text
 * is the name, and the long text is null.
 */
using System;
using System.Drawing;
using System.Security.Principal;

using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.OfficeKit.Logon {
    public abstract class IdAndName : IContentValues {
        protected Int32 _ID;
        private String _Name = String.Empty;

        /// <summary>
        /// Both values are set only here; Name may end up null if the caller passes null.
        /// </summary>
        protected IdAndName(Int32 ID, String Name) {
            _ID = ID;
            _Name = Name;
        }

        public Int32 ID { get { return _ID; } }
        public String Name { get { return _Name; } }
        public virtual String IconDescription { get { return null; } }
        public virtual String InfoText { get { return String.Empty; } }

        /// <summary>
        /// The palette state is ignored, so hot, pressed and normal states all show the same Icon.
        /// </summary>
        public Image GetImage(PaletteState state) {
            return Icon;
        }

        public Color GetImageTransparentColor(PaletteState state) {
            return Color.Empty;
        }

        public String GetShortText() {
            return Name;
        }

        public String GetLongText() {
            return null;
        }

        /// <summary>
        /// Subclasses supply the image used by GetImage.
        /// </summary>
        public abstract Image Icon { get; }
    }
}

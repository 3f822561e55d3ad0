/*
 * Shows a logo and exposes it as encoded bytes for binding, fed also by dropped files and
 * clipboard images. _LogoData caches the encoding of Image in SaveImageFormat and is filled lazily
 * by the LogoData getter. Import, paste, delete and a format change with an image shown clear that
 * cache and raise LogoDataChanged, so the next read re-encodes.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Security;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools {
    public sealed class OKLogoBox : PictureBox {
        /// <summary>
        /// Null means not yet encoded.
        /// </summary>
        private byte[] _LogoData;
        private ImageFormat _SaveImageFormat = ImageFormat.Png;

        public OKLogoBox() {
        }
        #region "Logodaten"

        /// <summary>
        /// kann sowohl Export als auch Import
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("KIT.LateBinding"), Description("Sets/Gets the Logo in form of a byte[]")]
        public byte[] LogoData {
            get {
                //Export
                if (_LogoData == null && Image != null) {
                    try {
                        using (MemoryStream ms = new MemoryStream()) {
                            Image.Save(ms, this.SaveImageFormat);
                            _LogoData = ms.ToArray();
                        }
                    } catch {
                        // A failed encode returns null and keeps the cache empty, so the next read
                        // tries again.
                        return null;
                    }
                }
                return _LogoData;
            }

            // Reading LogoData in the comparison may first encode the current image. Equal bytes
            // change nothing. Otherwise the decoded image replaces Image and the cache is cleared
            // rather than holding value: JPEG bytes assigned while SaveImageFormat is Png read
            // back as PNG bytes.
            set {
                //Import
                if (CryptingHelpers.ByteArraysEqual(LogoData, value) == false) {
                    // A null value clears the logo.
                    if (value == null) {
                        DeleteImage();
                        return;
                    }
                    // The stream is not disposed: the image reads from it as long as it lives
                    // (a copy would lose the resolution that the DPI of the logo is taken from).
                    MemoryStream ms = new MemoryStream(value);
                    try {
                        Image i = System.Drawing.Image.FromStream(ms);
                        Image = i;
                        _LogoData = null;
                        OnLogoDataChanged(new EventArgs());
                    } catch {
                        // Bytes that do not decode leave Image, the cache and the event untouched.
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Signals bindings to re-read LogoData.
        /// </summary>
        public event EventHandler LogoDataChanged;
        private void OnLogoDataChanged(EventArgs e) {
            if (LogoDataChanged != null) {
                LogoDataChanged(this, e);
            }
        }

        /// <summary>
        /// gilt für Binden/Aufrufe (jeweiliger Export oder Import)
        /// </summary>
        [Description("ImageFormat to be used for exporting Logo as LogoData"), Category("KIT.Data")]
        public ImageFormat SaveImageFormat {
            get { return this._SaveImageFormat; }
            set {
                // Compared by reference, so another ImageFormat object counts as a change even for
                // the same format.
                if (object.ReferenceEquals(this.SaveImageFormat, value) == false) {
                    _SaveImageFormat = value;
                    // Without an image there is nothing to re-encode, so no event is raised.
                    if (this.Image != null) {
                        //hochzwingen des neuen SaveImageFormats
                        _LogoData = null;
                        OnLogoDataChanged(new EventArgs());
                    }
                }
            }
        }
        /// <summary>
        /// Designer hook: the format is written to generated code only when it differs from the
        /// ImageFormat.Png instance used as default.
        /// </summary>
        bool ShouldSerializeSaveImageFormat() {
            return object.ReferenceEquals(_SaveImageFormat, ImageFormat.Png) == false;
        }
        #endregion


        #region "DragDrop"
        /// <summary>
        /// Overridden only to carry designer attributes. Turning it off also disables
        /// PasteFromClipboard.
        /// </summary>
        [Browsable(true), DefaultValue(false), Category("KIT.Behavior"), Description("Allows dropping Images")]
        public override bool AllowDrop {
            get {
                return base.AllowDrop;
            }
            set {
                base.AllowDrop = value;
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent) {
            base.OnDragDrop(drgevent);
            object obj;
            // Only Copy, which OnDragEnter sets for a single loadable image file, imports
            // anything. Assigning LogoData decodes the bytes and raises the event.
            switch (drgevent.Effect) {
                case DragDropEffects.None:
                    break;
                case DragDropEffects.Copy:
                    if (drgevent.Data.GetDataPresent("FileDrop") == true) {
                        obj = drgevent.Data.GetData("FileDrop");
                        if (obj is string[]) {
                            if (((string[])obj).Length == 1) {
                                LogoData = System.IO.File.ReadAllBytes(((string[])obj)[0]);
                            }
                        }
                    }
                    break;
                case DragDropEffects.Move:
                    break;
                case DragDropEffects.Move | DragDropEffects.Copy:
                    break;
                case DragDropEffects.Link:
                    break;
                case DragDropEffects.Scroll:
                    break;
                case DragDropEffects.All:
                    break;
            }
        }
        protected override void OnDragEnter(DragEventArgs drgevent) {
            base.OnDragEnter(drgevent);
            System.Collections.Generic.List<string> formats = new List<string>(drgevent.Data.GetFormats());
            // The file is opened once to prove it decodes and is released by the using block.
            // Several files or no file list leave the effect unchanged.
            if (formats.Contains("FileDrop") == true) {
                string[] filepath = drgevent.Data.GetData("FileDrop") as string[];
                if (filepath != null) {
                    if (filepath.Length == 1) {
                        try {
                            using (Image img = Image.FromFile(filepath[0])) {
                                if (img != null) {
                                    drgevent.Effect = DragDropEffects.Copy;
                                }
                            }
                        } catch {
                            // A file that cannot be loaded as an image refuses the drop.
                            drgevent.Effect = DragDropEffects.None;
                        }
                    }
                }
            }
        }
        protected override void OnDragLeave(EventArgs e) {
            base.OnDragLeave(e);
        }
        protected override void OnDragOver(DragEventArgs drgevent) {
            base.OnDragOver(drgevent);
        }
        #endregion

        #region "Clipboard methods"
        /// <summary>
        /// Has an event handler signature, so it can be wired straight to a click event. sender and
        /// e are unused.
        /// </summary>
        public void PasteFromClipboard(object sender, System.EventArgs e) {
            if (this.AllowDrop == false) {
                return;
            }
            if (Clipboard.ContainsImage() == false) {
                return;
            }
            Image img = Clipboard.GetImage();
            if (object.Equals(this.Image, img) == false) {
                // _LogoData is cleared so the next read encodes the pasted image.
                this.Image = img;
                this._LogoData = null;
                OnLogoDataChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Ignores AllowDrop and raises the event even when img is already shown.
        /// </summary>
        public void PasteImage(Image img) {
            this.Image = img;
            this._LogoData = null;
            OnLogoDataChanged(new EventArgs());
        }
        /// <summary>
        /// LogoData then reads null, since the getter only encodes a non-null Image.
        /// </summary>
        public void DeleteImage() {
            this.Image = null;
            this._LogoData = null;
            OnLogoDataChanged(new EventArgs());
        }
        #endregion
    }
}

/*
 * A list box that paints its active background with the Focus color of an optional
 * PluginColorStyle while focused and restores the common background when focus leaves. When bound
 * through a BindingSource, it can also sort that source by DisplayMember, re-applied whenever the
 * display member or the data source changes, as long as DoSortingByDisplayMember is on.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Security;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Windows.Forms;


namespace IxvoTia.Wo5.GUITools {
    public sealed class OKListBox : KryptonListBox {
        //fields
        PluginColorStyle _PCS;
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Starts true to match the DefaultValue attribute, so the designer writes the property
        /// only when it is switched off.
        /// </summary>
        bool _DoSortingByDisplayMember = true;


        //constructor
        public OKListBox() {
            InitializeComponent();
        }
        [Category("KIT.Appearance"), Description("Provides PluginColorStyle ")]
        public PluginColorStyle PCS {
            get {
                return _PCS;
            }
            set {
                _PCS = value;
            }
        }
        protected override void OnEnter(EventArgs e) {
            if (_PCS != null) {
                StateActive.Back.Color1 = _PCS.Focus;
            }
            base.OnEnter(e);
        }
        protected override void OnLeave(EventArgs e) {
            // Reset on every leave, even without a style, so the active color never outlives
            // focus.
            StateActive.Back.Color1 = StateCommon.Back.Color1;
            base.OnLeave(e);
        }


        #region "DoSortingByDisplayMember/DisplayMemberChanged/DataSourceChanged"

        [Category("KIT.Behavior"), System.ComponentModel.DefaultValue(true)]
        public bool DoSortingByDisplayMember {
            get {
                return _DoSortingByDisplayMember;
            }
            set {
                _DoSortingByDisplayMember = value;
            }
        }

        protected override void OnDisplayMemberChanged(EventArgs e) {
            base.OnDisplayMemberChanged(e);
            SetSortingByDisplayMember();
        }

        private void SetSortingByDisplayMember() {
            // All three conditions must hold: DisplayMember "Name" on a BindingSource sets Sort to
            // "Name", while any other source, an empty member or the flag off leaves the existing
            // sort untouched.
            if (_DoSortingByDisplayMember && !string.IsNullOrEmpty(DisplayMember) && DataSource is BindingSource) {
                ((BindingSource)DataSource).Sort = DisplayMember;
            }

        }

        protected override void OnDataSourceChanged(EventArgs e) {
            // Here the sort is set before the base handler runs, whereas a display member change
            // sets it after.
            SetSortingByDisplayMember();
            base.OnDataSourceChanged(e);
        }

        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            if (disposing) {
                _PCS = null;
            }
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }

}

/*
 * Edits one account in a modal dialog: login name, password, personal data, client assignments and
 * per-scope rights, read from an authentication row and its parent user row. OnShown adds a new
 * user row and authentication row when CreateNew is set, binds every field with update mode Never,
 * and shows or styles the groups according to the current user's rights. The scope and rights
 * lists show GUI copies of the choice tables, and every scope switch saves the rights edits as
 * differences in RightsChanged. On OK, OnClosing validates the name, pushes the bindings, then
 * _BindCheckListToSource and HandleDetails bring the link rows in line with the lists before the
 * edits are ended.
 */
using static IxvoTia.OfficeKit.UserAccessRights;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Principal;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Security;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using System.ComponentModel;
using IxvoTia.OfficeKit.Logon;
using Microsoft.Web.WebView2.WinForms;
using System.Runtime.InteropServices;
using System.Security.Claims;
using Microsoft.Win32;
using ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle;


namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// DataSource has to be set before the form is shown, because OnShown and BindFromDataSource
    /// read DataSource.Current without a null check.
    /// </summary>
    internal sealed class BenutzerDiskret : KryptonForm
    {
        /// <summary>
        /// True when the dialog adds a new account; OnShown then creates the rows, and OnClosing
        /// removes them again unless the result is OK or Yes.
        /// </summary>
        private bool CreateNew;
        /// <summary>
        /// View of the added authentication row and view of the added user row; both are set only
        /// when CreateNew is true.
        /// </summary>
        private DataRowView newItem, newBenutzerItem;
        /// <summary>
        /// Existing login names as handed in by the caller; IsValid is the only reader.
        /// </summary>
        private string _ExistingBenutzer;
        /// <summary>
        /// Login name taken at the end of OnShown; it stays empty for a new account.
        /// </summary>
        private string InitNickName;

        private OKBindingSource _DataSource;
        /// <summary>
        /// Assigning a new source also builds RollenDataSource over its child relation to the scope
        /// rows; assigning the same instance again does nothing, and null clears RollenDataSource
        /// too.
        /// </summary>
        internal OKBindingSource DataSource { get { return _DataSource; } set { if (_DataSource == value) return; _DataSource = value; if (value != null) { RollenDataSource = new OKBindingSource(value, "TAuthentifizierung_TAuthentifizierungRightScope"); } else RollenDataSource = null; } }
        /// <summary>
        /// Parent user row of the current authentication row through TAuthentifizierung_TBenutzer;
        /// it fails when the source has no current item.
        /// </summary>
        private DataRow BenutzerRow { get { return ((DataRowView)DataSource.Current).Row.GetParentRow("TAuthentifizierung_TBenutzer"); } }
        private OKBindingSource _BenutzerRowBindingSource;
        /// <summary>
        /// Created once over the table of the first BenutzerRow read, then moved to the index of
        /// the current BenutzerRow on every read, so each caller gets a source positioned on that
        /// row.
        /// </summary>
        private OKBindingSource BenutzerRowBindingSource { get { var r = BenutzerRow; if (_BenutzerRowBindingSource == null) { var b = r.Table; _BenutzerRowBindingSource = new OKBindingSource(b, null); } _BenutzerRowBindingSource.Position = DataTableInBindingSourceTools.GetRowsIndexInBindingSource(_BenutzerRowBindingSource, r); return _BenutzerRowBindingSource; } }
        /// <summary>
        /// Written only by the DataSource setter.
        /// </summary>
        private OKBindingSource RollenDataSource { get; set; }







        /// <summary>
        /// Owner supplies the right checks, ExistingBenutzer the name list for duplicate checks,
        /// and PCS the colors for CustomSettings.
        /// </summary>
        public BenutzerDiskret(BenutzerVerwaltung Owner, bool CreateNew, string ExistingBenutzer, PluginColorStyle PCS)
            : base()
        {
            _Owner = Owner;
            // PCS is stored before CustomSettings runs, because that method styles the controls
            // with it.
            this.PCS = PCS;

            this.CreateNew = CreateNew;
            _ExistingBenutzer = ExistingBenutzer;

            // Layout stays suspended while InitializeComponent creates the controls and the
            // scaling mode is set.
            SuspendLayout();
            // Required for Windows Form Designer support
            InitializeComponent();
            // Scaling is set again after InitializeComponent, with the same 96 dpi base and Dpi
            // mode.
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            ResumeLayout(false);

            // Runs after InitializeComponent, since it styles controls created there.
            CustomSettings();

            // Checked scope items get a solid light gray background and border, every other item
            // gainsboro.
            CheckListScope.StateCheckedNormal.Item.Back.Color1 = Color.LightGray;
            CheckListScope.StateCheckedNormal.Item.Back.Color2 = Color.LightGray;
            CheckListScope.StateCheckedNormal.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            CheckListScope.StateCheckedNormal.Item.Border.Color1 = Color.LightGray;
            CheckListScope.StateCheckedNormal.Item.Border.Color2 = Color.LightGray;
            CheckListScope.StateCheckedNormal.Item.Border.DrawBorders = PaletteDrawBorders.All;
            CheckListScope.StateCommon.Item.Back.Color1 = Color.Gainsboro;
            CheckListScope.StateCommon.Item.Back.Color2 = Color.Gainsboro;
            CheckListScope.StateCommon.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            CheckListScope.StateCommon.Item.Border.Color1 = Color.Gainsboro;
            CheckListScope.StateCommon.Item.Border.Color2 = Color.Gainsboro;
            CheckListScope.StateCommon.Item.Border.DrawBorders = PaletteDrawBorders.All;



            // Rights items are drawn on a transparent background with dark blue long text, the
            // text that SetRechteContent fills in.
            CheckListRechte.StateCommon.Back.Color1 = Color.LightGray;
            CheckListRechte.StateCheckedNormal.Item.Back.Color1 = Color.Transparent;
            CheckListRechte.StateCheckedNormal.Item.Back.Color2 = Color.Transparent;
            CheckListRechte.StateCheckedNormal.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            CheckListRechte.StateCheckedNormal.Item.Border.Color1 = Color.Transparent;
            CheckListRechte.StateCheckedNormal.Item.Border.Color2 = Color.Transparent;
            CheckListRechte.StateCheckedNormal.Item.Border.DrawBorders = PaletteDrawBorders.All;
            CheckListRechte.StateCheckedNormal.Item.Content.LongText.Color1 = Color.DarkBlue;
            CheckListRechte.StateCheckedNormal.Item.Content.LongText.Color2 = Color.DarkBlue;
            CheckListRechte.StateCommon.Item.Back.Color1 = Color.Transparent;
            CheckListRechte.StateCommon.Item.Back.Color2 = Color.Transparent;
            CheckListRechte.StateCommon.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            CheckListRechte.StateCommon.Item.Border.Color1 = Color.Transparent;
            CheckListRechte.StateCommon.Item.Border.Color2 = Color.Transparent;
            CheckListRechte.StateCommon.Item.Border.DrawBorders = PaletteDrawBorders.All;
            CheckListRechte.StateCommon.Item.Content.LongText.Color1 = Color.DarkBlue;
            CheckListRechte.StateCommon.Item.Content.LongText.Color2 = Color.DarkBlue;


            CheckItem_Look = true;
            // The rights list calls SetContent for each item it draws; SetRechteContent reads
            // CheckListScope.SelectedItem, so a scope has to be selected before the list paints.
            CheckListRechte.SetContent = SetRechteContent;
        }


        /// <summary>
        /// Applies the colors of PCS to the lists, the form and the buttons.
        /// </summary>
        private void CustomSettings()
        {
            StyleHelper.BenutzerVerwaltungActiveStyle(CheckListScope, PCS);
            StyleHelper.BenutzerVerwaltungActiveStyle(CheckListRechte, PCS);
            this.BackColor = PCS.Heller;
            StyleHelper.ActiveStyle(CheckListMandanten, PCS);
            // The five input boxes get the active style only when Nachname is neither read-only
            // nor disabled at this point.
            if (!Nachname.ReadOnly && Nachname.Enabled)
            {
                StyleHelper.ActiveStyle(Nachname, PCS);
                StyleHelper.ActiveStyle(Vorname, PCS);
                StyleHelper.ActiveStyle(Kennwort, PCS);
                StyleHelper.ActiveStyle(Kennwort2, PCS);
                StyleHelper.ActiveStyle(Anmeldenamen, PCS);
            }
            StyleHelper.WizardInfoTextStyle(AnwendungsbereichBeschreibung, PCS);

            // Labels start in the description color; OnShown sets the same color again in the
            // branches for each right.
            AnmeldnamenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            KenwortLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            KennwortBestaetigenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VornameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            NachnameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SignaturLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;

            StyleHelper.WizardMainButtonStyle(BtnCancel, PCS);
            StyleHelper.WizardMainButtonStyle(BtnOk, PCS);

        }

        /// <summary>
        /// Runs when the form first appears: creates the rows for a new account, binds, preselects
        /// the first scope and right, then shows and styles the groups by the current user's
        /// rights.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // When none of the three rights is found, every group stays hidden, because
            // InitializeComponent creates all four groups invisible.
            bool foundRight = false;

            if (CreateNew)
            {
                // The Benutzer row has to exist first, because its "Benutzer" value is copied into
                // the new authentication row.
                newBenutzerItem = (DataRowView) BenutzerRowBindingSource.AddNew();
                // EndEdit adds the new row to its table, so its Benutzer value can be read and the
                // row can later be removed in OnClosing.
                newBenutzerItem.EndEdit();


                // The authentication row is added through DataSource, whose current item
                // BindFromDataSource binds to.
                newItem = (DataRowView)DataSource.AddNew();
                newItem.EndEdit();

                // Columns are looked up by mapping name with DataColumnParser.FindColumn, not by
                // their name in the table.
                newItem.Row[DataColumnParser.FindColumn("Benutzer", newItem.Row.Table)] = newBenutzerItem.Row[DataColumnParser.FindColumn("Benutzer", newBenutzerItem.Row.Table)];

                // A new account starts with the hash of an empty password, which PWDBinding_Format
                // shows as an empty box.
                newItem.Row[DataColumnParser.FindColumn("PWDHash", newItem.Row.Table)] = CryptingHelpers.CreateSHAHash(string.Empty, CompanyKey);
                // KeyHash must match the hash of CompanyKey; otherwise the KeyHash setter disables
                // both password boxes.
                newItem.Row[DataColumnParser.FindColumn("KeyHash", newItem.Row.Table)] = CryptingHelpers.CreateSHAHash(CompanyKey);
                // BindFromDataSource reads DataSource.Current, so the new row has to be the
                // current one before binding.
                DataSource.Position = DataSource.IndexOf(newItem);
            }

            // Runs for new and existing accounts alike; for an existing one the caller's current
            // item is bound.
            BindFromDataSource();

            if (CreateNew)
            {
                // The first scope is selected and checked; CheckListScope_ItemCheck would keep
                // index 0 checked anyway and posts a refresh of the rights list.
                CheckListScope.SelectedIndex = 0;
                CheckListScope.SetItemChecked(0, true);

                // Checking the first right is posted to run after the current message has
                // finished, when the rights list has its items.
                BeginInvoke(new System.Threading.ThreadStart(
                    delegate
                    {
                        CheckListRechte.SelectedIndex = 0;
                        CheckListRechte.SetItemChecked(0, true);
                    }));
                // Applies the cascade for index 0 directly: every right after the first is
                // checked.
                var args = new ItemCheckEventArgs(0, CheckState.Checked, CheckState.Unchecked);
                SetCheckListRechte_ItemCheck(args);
            }
            // CheckItem_Look stays true from the constructor until here, so the ItemCheck cascade
            // is held back while the lists are filled.
            CheckItem_Look = false;
            // Layout is suspended while groups are shown and styled; the finally block resumes it
            // even when a right check throws.
            this.SuspendLayout();
            try
            {
                // The branches go from the widest right to the narrowest, and foundRight makes
                // only the first match apply.
                if (_Owner.CheckUserRight(StandardScopes.ProgramSystemSettings, OfficeKit.UserAccessRights.Right.MandantenUndBenutzerVerwalten))
                {
                    // Admin
                    GrpAnmeldedaten.Visible = true;
                    // Administrators see all four groups with no field switched to the info style.
                    GrpBenutzerdaten.Visible = true;
                    GrpBerechtigungen.Visible = true;
                    GrpMandanten.Visible = true;
                    // Focus goes to the login name, the first field here.
                    if (Anmeldenamen.CanFocus) Anmeldenamen.Focus();
                    foundRight = true;
                }

                // Owner branch: all groups are visible, but scope, client and rights controls get
                // the info colors.
                if (!foundRight && _Owner.CheckUserRight(StandardScopes.ProgramSystemSettings, OfficeKit.UserAccessRights.Right.ChangeProfileSettings))
                {
                    // Inhaber
                    GrpAnmeldedaten.Visible = true;
                    GrpBenutzerdaten.Visible = true;
                    GrpBerechtigungen.Visible = true;
                    GrpMandanten.Visible = true;


                    // These are the same info colors used below for the fields an owner may not
                    // change.
                    ScopeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                    GUIHelpers.SetInputControlInfoStyle(CheckListScope, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                    GUIHelpers.SetInputControlInfoStyle(CheckListMandanten, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                    RechteLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                    GUIHelpers.SetInputControlInfoStyle(AnwendungsbereichBeschreibung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                    GUIHelpers.SetInputControlInfoStyle(CheckListRechte, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);


                    // Owners editing their own account get a read-only login name and only the
                    // password stays editable; for any other account all fields become read-only.
                    if (string.Compare(PrincipalAccess.CurrentIdentity.Name, Anmeldenamen.Text) == 0)
                    {
                        // string.Compare without options is case-sensitive, so a name that differs
                        // only in case counts as another account.
                        AnmeldnamenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                        GUIHelpers.SetInputControlInfoStyle(Anmeldenamen, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                        // Only the password boxes keep their normal style here, so focus goes to
                        // Kennwort.
                        if (Kennwort.CanFocus) Kennwort.Focus();
                    }
                    else
                    {
                        AnmeldnamenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                        GUIHelpers.SetInputControlInfoStyle(Anmeldenamen, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                        KenwortLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                        GUIHelpers.SetInputControlInfoStyle(Kennwort, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                        KennwortBestaetigenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                        GUIHelpers.SetInputControlInfoStyle(Kennwort2, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                        VornameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                        GUIHelpers.SetInputControlInfoStyle(Vorname, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                        NachnameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                        GUIHelpers.SetInputControlInfoStyle(Nachname, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                        SignaturLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                        GUIHelpers.SetInputControlInfoStyle(Signatur, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                    }

                    foundRight = true;
                }

                // Anwender branch: only the login and user-data groups become visible; the rights
                // and client groups stay hidden.
                if (!foundRight && _Owner.CheckUserRight(StandardScopes.ProgramSystemSettings, OfficeKit.UserAccessRights.Right.AdministrateUsers))
                {
                    // Anwender
                    GrpAnmeldedaten.Visible = true;
                    AnmeldnamenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                    GUIHelpers.SetInputControlInfoStyle(Anmeldenamen, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                    // GrpAnmeldedaten was made visible just before, so Kennwort can take focus
                    // here.
                    if (Kennwort.CanFocus) Kennwort.Focus();
                    GrpBenutzerdaten.Visible = true;
                    VornameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                    GUIHelpers.SetInputControlInfoStyle(Vorname, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                    NachnameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                    GUIHelpers.SetInputControlInfoStyle(Nachname, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                    SignaturLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                    GUIHelpers.SetInputControlInfoStyle(Signatur, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                    // Marks the branch as applied, like the two branches above.
                    foundRight = true;
                }
            }
            finally
            {
                this.ResumeLayout();
            }

            // Active and disabled backgrounds are set after the branches, so they hold whichever
            // branch ran; the disabled color shows while an unchecked scope disables the list.
            CheckListRechte.StateActive.Back.Color1 = Color.WhiteSmoke;
            CheckListRechte.StateActive.Back.Color2 = Color.WhiteSmoke;

            CheckListRechte.StateDisabled.Back.Color1 = Color.LightGray;
            CheckListRechte.StateDisabled.Back.Color2 = Color.LightGray;

            // The account with this exact name keeps its name, rights and client assignments
            // locked, and the explanation label is shown.
            if (Anmeldenamen.Text == "Administrator")
            {
                // Admin

                GUIHelpers.SetInputControlInfoStyle(Anmeldenamen, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                // Rechte
                GUIHelpers.SetInputControlInfoStyle(CheckListRechte, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                // The scope list is styled together with the rights list, so both show as fixed
                // for this account.
                GUIHelpers.SetInputControlInfoStyle(CheckListScope, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                // Mandanten
                GUIHelpers.SetInputControlInfoStyle(CheckListMandanten, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                // The same label sits below the groups as a notice; for every other name it is
                // hidden.
                AnmeldenamenLbl.Text = "Der Administrator Anmeldenamen kann nicht verändert werden!" + Environment.NewLine + Environment.NewLine +
                    "Die Administratorrechte können nicht eingeschränkt werden." + Environment.NewLine + Environment.NewLine +
                    "Jeder Mandant ist automatisch dem Administrator zugeordnet.";
                AnmeldenamenLbl.Visible = true;
            }
            else
            {
                // Owner
                AnmeldenamenLbl.Visible = false;
            }

            // base.OnShown raises the Shown event only after all setup, so handlers see the bound
            // and styled form.
            base.OnShown(e);

            // InitNickName is taken after binding, so IsValid can tell whether the name of an
            // existing account was changed.
            if (CreateNew)
            {
                InitNickName = string.Empty;
            }
            else
            {
                // Kept untrimmed while IsValid compares against the trimmed name, so blanks around
                // a stored name count as a change and trigger the duplicate check.
                InitNickName = Anmeldenamen.Text;
            }
        }

        /// <summary>
        /// Mapped columns are bound with DataSourceUpdateMode.Never; values only reach the rows
        /// through the explicit WriteValue calls in BindToDataSource.
        /// </summary>
        private void BindFromDataSource()
        {
            // Current must be a DataRowView of the authentication table; DR and t are kept for the
            // later binding and write-back steps.
            var dr = (DataRowView)DataSource.Current;
            DR = dr.Row;
            t = DR.Table;
            // The dictionary is keyed by logical names; only the four keys in the switch get a
            // binding, any other key is ignored.
            MainMapping = DataColumnParser.GetMappingDictionary(t);

            foreach (var coll in MainMapping)
            {
                switch (coll.Key)
                {
                    case "NickName":
                        // Marks the login name column as unique in the shared mapping object.
                        coll.Value.Unique = true;
                        // formattingEnabled is false, so the column value is shown without
                        // conversion.
                        Anmeldenamen.DataBindings.Add(new Binding("Text", DataSource, coll.Value.ColumnName, false, DataSourceUpdateMode.Never));
                        break;
                    case "Benutzer":
                        // Each mapping entry with the key Benutzer binds the parent user row
                        // fields.
                        BindBenutzer();
                        break;
                    case "PWDHash":
                        // A null in the database is bound as the hash of an empty password, so an
                        // account without a hash is shown as having an empty one.
                        DataBindings.Add(new Binding("PWDHash", DataSource, coll.Value.ColumnName, true, DataSourceUpdateMode.Never, CryptingHelpers.CreateSHAHash(string.Empty, CompanyKey)));
                        break;
                    case "KeyHash":
                        // Here the null replacement is CompanyKey itself; the KeyHash setter then
                        // compares that value with the hash of the current key.
                        DataBindings.Add(new Binding("KeyHash", DataSource, coll.Value.ColumnName, true, DataSourceUpdateMode.Never, CompanyKey));
                        break;
                }
            }

            // Kennwort is bound to this form's PWDHash property, not to the row; Format and Parse
            // convert between the hash and the box text.
            PWDBinding = new System.Windows.Forms.Binding("Text", this, "PWDHash", true, DataSourceUpdateMode.Never);
            // Format turns the hash into box text, and Parse turns the text back into a hash when
            // the binding is written.
            PWDBinding.Format +=
                new ConvertEventHandler(PWDBinding_Format);
            PWDBinding.Parse +=
                new ConvertEventHandler(PWDBinding_Parse);
            // When this binding pushes PWDHash into the box, PWDBinding_Format also fills
            // Kennwort2.
            Kennwort.DataBindings.Add(PWDBinding);

            // Both bind steps read DR and t, so they have to run after those fields are set.
            BindToMandanten();
            BindToBerechtigungen();
        }

        /// <summary>
        /// TScope_Choice and TRight_FixedChoice must be in the same DataSet as the authentication
        /// table; the lists show the GUI copies, not these tables.
        /// </summary>
        private void BindChoiceTables()
        {
            TScope = t.DataSet.Tables["TScope_Choice"];
            TRight = t.DataSet.Tables["TRight_FixedChoice"];
            // The three GUI tables are held in fields; CreateGUIDS also sets TS_PKCol_GUI.
            CreateGUIDS(out TScopeGUI, out TRightGUI, out TRightDescrGUI);
            CheckListScope.DataSource = TScopeGUI;
            CheckListScope.DisplayMember = "Display";
            CheckListRechte.DataSource = TRightGUI;
            CheckListRechte.DisplayMember = "Display";
        }

        /// <summary>
        /// Builds GUI-only copies of the scope and rights tables: column 0 holds the ID, 1 the
        /// display text, 2 the enum wrapper and 3 the source row. A leading '_' in the table name
        /// tells _CheckedEntryIndex to follow column 3 back to that source row.
        /// </summary>
        private FastSerializableDataSet CreateGUIDS(out DataTable tScope, out DataTable tRight, out DataTable tRightDescr)
        {
            // Rows are added in the order TScope.Select() and TRight.Select() return them, and
            // that order is the item order of both lists, which RightsChanged indexes by.
            FastSerializableDataSet ds = new FastSerializableDataSet("GUI-DataSet");
            tRight = new DataTable("_TRight-GUI");
            DataColumn TRID_PKCol_GUI, TS_PKCol_Scope;
            tRight.Columns.AddRange(new DataColumn[] {
                TRID_PKCol_GUI = new DataColumn("RightID", typeof(int)),
                new DataColumn("Display", typeof(string)),
                new DataColumn("Enum", typeof(DbRightEnumProp)),
                new DataColumn("Row", typeof(DataRow)) });
            // The rights table is added to the data set before the relations refer to its key
            // column.
            ds.Tables.Add(tRight);
            tScope = new DataTable("_TScope-GUI");
            tScope.Columns.AddRange(new DataColumn[] {
                TS_PKCol_Scope = new DataColumn("ScopeID", typeof(int)),
                new DataColumn("Display", typeof(string)),
                new DataColumn("Enum", typeof(DbScopeEnumProp)),
                new DataColumn("Row", typeof(DataRow)) });
            ds.Tables.Add(tScope);

            tRightDescr = new DataTable("_TRightDescr-GUI");
            DataColumn TRID_DescrCol, TS_DescrCol;
            tRightDescr.Columns.AddRange(new DataColumn[] {
                TRID_DescrCol = new DataColumn("RightID", typeof(int)),
                TS_DescrCol = new DataColumn("ScopeID", typeof(int)),
                new DataColumn("Description", typeof(string)) });
            ds.Tables.Add(tRightDescr);

            // The relations make each description row need an existing right and scope, so the GUI
            // right and scope rows must be added before the descriptions.
            tRightDescr.ParentRelations.Add(TRID_PKCol_GUI, TRID_DescrCol);
            tRightDescr.ParentRelations.Add(TS_PKCol_Scope, TS_DescrCol);

            // Select() with no filter returns every current row of the choice table.
            foreach (DataRow r in TScope.Select())
            {
                DataRow newRow = tScope.NewRow();
                // Column 0 is unboxed straight to int, so it must hold an Int32 before it is
                // turned into a StandardScopesDb value.
                DbScopeEnumProp enumScope = DbScopeEnumProp.Get((StandardScopesDb)(int)r[0]);
                newRow[0] = r[0];
                newRow[1] = enumScope.Display;
                newRow[2] = enumScope;
                newRow[3] = r; // Link the enum to the row
                tScope.Rows.Add(newRow);
            }

            // Same copy step for the rights; the unbox to int has the same requirement.
            foreach (var r in TRight.Select())
            {
                DataRow newRow = tRight.NewRow();
                DbRightEnumProp enumRightDb = DbRightEnumProp.Get((RightDb)(int)r[0]);
                newRow[0] = r[0];
                newRow[1] = enumRightDb.Display;
                newRow[2] = enumRightDb;
                newRow[3] = r; // Link the enum to the row
                tRight.Rows.Add(newRow);

                // One description row is stored for every pair of right and StandardScopesDb
                // value, so the lookup by RightID and ScopeID works for every scope.
                foreach (var scope in (StandardScopesDb[])Enum.GetValues(typeof(StandardScopesDb)))
                {
                    DataRow newScopeDesr = tRightDescr.NewRow();
                    newScopeDesr[0] = r[0];
                    newScopeDesr[1] = (int)scope;
                    // enumRightDb[scope] gives the text for this scope, which is split at line
                    // feeds and wrapped to the list width.
                    newScopeDesr[2] = AddWordWrapWithToParagraphs(enumRightDb[scope], ParagraphSeperators);
                    tRightDescr.Rows.Add(newScopeDesr);
                }
            }
            // Kept so the scope check list is written back through its GUI key column.
            TS_PKCol_GUI = TS_PKCol_Scope;
            // The data set holds all three GUI tables and their relations.
            return ds;
        }

        /// <summary>
        /// Each paragraph is wrapped on its own and paragraphs are joined by a line break; for
        /// "a\nb" the result is wrapped("a"), newline, wrapped("b").
        /// </summary>
        private string AddWordWrapWithToParagraphs(string ParagraphedText, string[] ParagraphSeperators)
        {
            // StringSplitOptions.None keeps empty paragraphs, so two line feeds in a row give an
            // empty line in the result.
            string[] Paragraphes = ParagraphedText.Split(ParagraphSeperators, StringSplitOptions.None);
            if (Paragraphes.Length > 0)
            {
                var wrapped = new StringBuilder();
                AddWordWrap(wrapped, Paragraphes[0]);
                for (int i = 1; i < Paragraphes.Length; ++i)
                {
                    var para = Paragraphes[i];
                    // AppendLine adds the break between paragraphs and returns the same builder,
                    // which the next paragraph is wrapped onto.
                    AddWordWrap(wrapped.AppendLine(),para);
                }
                return wrapped.ToString();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Wraps a single paragraph into a fresh builder and returns its text.
        /// </summary>
        private string AddWordWrap(string Text)
        {
            StringBuilder Wrapped = new StringBuilder();
            return AddWordWrap(Wrapped, Text).ToString();
         }

        /// <summary>
        /// Greedy wrapping by measured pixel width: a word goes on the current line when line width
        /// + space + word width fits into the list width minus 20, otherwise it starts a new line.
        /// A word wider than the whole line is kept whole on its own line.
        /// </summary>
        private StringBuilder AddWordWrap(StringBuilder Wrapped, string Text)
        {
            // Limit in pixels: the list width minus 20; with the 331 from InitializeComponent this
            // is 311 before any scaling.
            var w = CheckListRechte.Width - 20;
            // The font is the one the rights list uses for long text, so the measured widths match
            // the drawn text.
            var f = CheckListRechte.GetResolvedPalette().GetContentLongTextFont(PaletteContentStyle.LabelNormalPanel, PaletteState.Normal);
            var text = Text;
            var splitted = text.Split(new[] { ' ' });
            var totW = 0f;

            // The Graphics comes from the rights list, so measuring uses its device; the using
            // block disposes it.
            using (var g = CheckListRechte.CreateGraphics())
            {
                var w0 = g.MeasureString(" ", f, w);
                // w1 is the width of one space, added between two words on a line.
                var w1 = w0.Width;
                foreach (var word in splitted)
                {
                    var w2 = g.MeasureString(word, f, w);
                    

                    // The first word on a line only sets the width, with no space added before it.
                    if (totW == 0) //if width is zero, dont do the calc
                    {
                        totW = w2.Width;
                    }
                    
                    else
                    {
                        // Example with w 311, totW 200 and a space of 4: a 90-wide word gives 294
                        // and follows a space; a 110-wide word gives 314 and starts a new line
                        // with totW 110.
                        var wResultant = (totW + w2.Width + w1);
                        if (wResultant > w)  //checks if there is space for another word
                        {
                            totW = w2.Width; //resets and starts from begining
                            Wrapped.Append(Environment.NewLine);
                        }
                        else
                        {
                            Wrapped.Append(' ');
                            totW = wResultant;  //continues from current total width
                        }
                    }

                    // The word is appended in every case, after either the space or the line
                    // break.
                    Wrapped.Append(word);
                }
            }

            return Wrapped;
        }

        /// <summary>
        /// Placeholder shown in both password boxes for a stored non-empty password;
        /// PWDBinding_Parse and isPwdValid read it as keeping the stored hash.
        /// </summary>
        private const string UnknownPassword = "<Unchanged Password>";

        /// <summary>
        /// Sets the relation and key fields for scopes and rights, loads the account's scope link
        /// rows into RFA, checks the scope items and attaches the list handlers.
        /// </summary>
        private void BindToBerechtigungen()
        {
            BindChoiceTables();
            // Rel_Rollen4Auth leads from the authentication row to its scope link rows,
            // Rel_Right4Scope from each scope link row to its right rows.
            Rel_Rollen4Auth = t.ChildRelations["TAuthentifizierung_TAuthentifizierungRightScope"];
            TSIDCol = DataColumnParser.FindColumn("Scope", Rel_Rollen4Auth.ChildTable);
            // TScope and TRight need a primary key; only its first column is used.
            TS_PKCol = TScope.PrimaryKey[0];
            Rel_Right4Scope = Rel_Rollen4Auth.ChildTable.ChildRelations["TAuthentifizierungRightScope_TAuthentifizierungRightScopeDetail"];
            TRIDCol = DataColumnParser.FindColumn("Right", Rel_Right4Scope.ChildTable);
            TR_PKCol = TRight.PrimaryKey[0];

            // Deleted rows are selected as well, so a later check can undo a deletion instead of
            // adding a duplicate row.
            var sourceRoles = Rel_Rollen4Auth.ChildTable.Select(
                    String.Format("[{0}]={1}", Rel_Rollen4Auth.ChildColumns[0], DR[Rel_Rollen4Auth.ParentColumns[0]]),
                    string.Empty,
                    DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);

            // RFA holds the rows selected now; rows that _BindCheckListToSource adds later go into
            // the table but not into this list.
            RFA = new List<DataRow>(sourceRoles);

            for (int i = 0; i < CheckListScope.Items.Count; i++)
            {
                bool C = _IsChecked(((DataRowView)(CheckListScope.Items[i])).Row, RFA, TS_PKCol, TSIDCol);
                // These checks are set before the ItemCheck handlers are attached below, so on the
                // first bind they start no cascade and no posted refresh.
                CheckListScope.SetItemChecked(i, C);
            }


            // The handlers are removed before they are added, so a second bind does not attach
            // them twice.
            CheckListScope.SelectedIndexChanged -= CheckListScope_SelectedIndexChanged;
            CheckListScope.SelectedIndexChanged += CheckListScope_SelectedIndexChanged;
            CheckListRechte.SelectedIndexChanged -= CheckListRechte_SelectedIndexChanged;
            CheckListRechte.SelectedIndexChanged += CheckListRechte_SelectedIndexChanged;

            CheckListRechte.ItemCheck -= CheckListRechte_ItemCheck;
            CheckListRechte.ItemCheck += CheckListRechte_ItemCheck;

            CheckListScope.ItemCheck -= CheckListScope_ItemCheck;
            CheckListScope.ItemCheck += CheckListScope_ItemCheck;

            // Runs the scope change once by hand so the rights list shows the rights of the first
            // selected scope.
            CheckListScope_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// The rights act as a level: checking one unchecks every item above it and checks every
        /// item below it; the clicked item keeps its new state from the event.
        /// </summary>
        private void SetCheckListRechte_ItemCheck(ItemCheckEventArgs e)
        {
            // Example with 5 items and e.Index 2: items 0 and 1 are unchecked, 3 and 4 checked,
            // and item 2 takes the event's new value.
            CheckItem_Look = true;
            for (int i = 0; i < CheckListRechte.Items.Count; ++i)
            {
                if (i < e.Index)
                {
                    CheckListRechte.SetItemChecked(i, false);
                }
                else if (i > e.Index)
                {
                    CheckListRechte.SetItemChecked(i, true);
                }
            }
            CheckItem_Look = false;
        }
        /// <summary>
        /// Re-entry guard: while true, the ItemCheck raised by SetItemChecked calls does not start
        /// the cascade again.
        /// </summary>
        private bool CheckItem_Look = false;

        private void CheckListRechte_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Set while the rights list is rebound, so the ItemCheck and index events raised by
            // that rebind are ignored.
            if (IgnoreCheckListRechteEvents)
                return;
            // Only a check made by the user, with no cascade or fill running, starts the cascade.
            if (!CheckItem_Look)
            {
                SetCheckListRechte_ItemCheck(e);
            }
        }

        /// <summary>
        /// Key of the cached description; -1 means nothing has been cached yet.
        /// </summary>
        private int _lastRightID = -1;
        private int _lastScopeID = -1;
        private string _lastDescr;
        private void SetRechteContent(ViewDrawButton button, FixedContentValue content, int index)
        {
            // index is the item index in the rights list, and column 0 of its GUI row holds the
            // RightID.
            var rightID = (int)((DataRowView)(CheckListRechte.Items[index])).Row[0];
            content.LongText = GetRight4ScopeDescription(rightID);
        }


        /// <summary>
        /// Caches the last result, because the owner-drawn list asks for the same description on
        /// every repaint.
        /// </summary>
        private string GetRight4ScopeDescription(int RightID)
        {
            // The selected scope's ID is part of the cache key, so a scope change makes the next
            // call look up again; a scope has to be selected.
            var ScopeID = (int)((DataRowView)(object)CheckListScope.SelectedItem).Row[0];
            if ((_lastRightID != RightID) || (_lastScopeID != ScopeID))
            {
                var filter = string.Format("[RightID]={0} AND [ScopeID]={1}", RightID, ScopeID);
                // If several rows match the pair, the first one is used.
                var descrRows = TRightDescrGUI.Select(filter);

                // Default text for when the pair has no description row.
                var descr = "<keine Beschreibung Verfügbar>";
                if (descrRows.Length > 0)
                {
                    descr = descrRows[0][2] as string;
                }

                _lastRightID = RightID;
                _lastScopeID = ScopeID;
                _lastDescr = descr;

            }
            return _lastDescr;
        }

        /// <summary>
        /// Set only while CheckListScope_SelectedIndexChanged rebinds the rights list.
        /// </summary>
        private bool IgnoreCheckListRechteEvents;
        private void CheckListRechte_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IgnoreCheckListRechteEvents)
                return;
            // A right has to be selected here, since SelectedItem is cast without a null check.
            var RightID = (int)((DataRowView)(object)CheckListRechte.SelectedItem).Row[0];

            // The description box switches from the scope explanation to the text of the selected
            // right in the selected scope.
            AnwendungsbereichBeschreibung.Text = GetRight4ScopeDescription(RightID);
        }


        /// <summary>
        /// GUI row of the scope whose rights are shown; these GUI rows are the keys of
        /// RightsChanged and the rows _BindCheckListToSource hands to HandleDetails.
        /// </summary>
        private DataRow SelectedScope;

        /// <summary>
        /// Right rows stored for the scope whose rights are shown; the check states are compared
        /// against them to find the differences.
        /// </summary>
        private List<DataRow> R4S;

        /// <summary>
        /// Forces the first scope to stay checked and posts a refresh of the rights list.
        /// </summary>
        private void CheckListScope_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // The first scope holds the program-wide rights and can never be unchecked.
            if (e.Index == 0)
            {
                // Setting NewValue overrides the click, so index 0 stays checked.
                e.NewValue = CheckState.Checked;
            }
            // Posted because ItemCheck fires before the checked state changes; by the time the
            // handler runs, GetItemChecked shows the new state.
            BeginInvoke(
                      new EventHandler
                          (CheckListScope_SelectedIndexChanged),
                      new object[2]
                          );
        }

        /// <summary>
        /// For each scope row, one flag per right: true where the shown check differs from the
        /// stored rights. Keeping differences rather than states lets edits last when the user
        /// switches between scopes.
        /// </summary>
        private Dictionary<DataRow, bool[]> RightsChanged = new Dictionary<DataRow, bool[]>();


        /// <summary>
        /// Called on a selection change, after a scope check change, once while binding and once
        /// before write-back; it saves the edits of the scope being left, then loads the stored
        /// rights of the new one and reapplies its saved differences.
        /// </summary>
        private void CheckListScope_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool[] list;
            DataRow R;
            // Before the selection moves, the edits of the scope being left are saved as
            // differences against its stored rights.
            if ((SelectedScope != null) && CheckListRechte.Enabled)
            {
                // Aktuelle Änderungen im Hash speichern
                if (!RightsChanged.TryGetValue(SelectedScope, out list))
                {
                    // A fresh array starts with no differences.
                    list = new bool[CheckListRechte.Items.Count];
                    Enumerable.Repeat(false, list.Length).ToArray().CopyTo(list, 0);
                    RightsChanged[SelectedScope] = list;
                }
                for (int I = 0; I < CheckListRechte.Items.Count; ++I)
                {
                    bool N = _IsChecked(((DataRowView)(CheckListRechte.Items[I])).Row, R4S,TR_PKCol,TRIDCol);
                    // Example: a stored right (N true) shown unchecked gives true; stored and
                    // shown checked gives false.
                    list[I] = (N != CheckListRechte.GetItemChecked(I));
                }
			}

            // A scope item has to be selected, since SelectedItem is cast without a null check.
            SelectedScope = ((DataRowView)(object)CheckListScope.SelectedItem).Row;

            if (CheckListScope.GetItemChecked(CheckListScope.SelectedIndex))
            {

                R4S = new List<DataRow>();
                // For a checked scope, R is the scope itself, so its own stored rights are shown.
                R = SelectedScope;

                // Aktuelle Daten aus List laden
                int Index = _CheckedEntryIndex(SelectedScope, RFA, TS_PKCol, TSIDCol);
                // -1 when the scope has no live link row yet; R4S then stays empty and every right
                // starts unchecked before the differences.
                if (Index >= 0)
                {
                    var rfa = RFA[Index];
                    // Deleted right rows are collected as well; _IsChecked skips them when the
                    // states are compared.
                    foreach (var rfax in Rel_Right4Scope.ChildTable.Select(String.Format("[{0}]={1}", Rel_Right4Scope.ChildColumns[0], rfa[Rel_Right4Scope.ParentColumns[0]]), string.Empty, DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent))
                        R4S.Add(rfax);
                }
                // A checked scope makes the rights editable.
                CheckListRechte.Enabled = true;
                if (CheckListScope.SelectedIndex == 0)
                {
                    // Index 0 is the program-wide scope, so its text differs from the one for the
                    // other scopes.
                    AnwendungsbereichBeschreibung.Text = "Die ausgewählten 'Rechte' werden in allen Anwendungsbereichen gesetzt solange nicht in einem angekreuzten Anwendungsbereich spezielle Rechte gesetzt wurden.";
                }
                else
                {
                    AnwendungsbereichBeschreibung.Text = "Die ausgewählten 'Rechte' ersetzten die 'Programmweite Einstellungen' im gewählten Anwendungsbereich. Entfernen Sie das Häkchen um dies zu ändern.";
                }

			}
            else
            {

                R4S = new List<DataRow>();
                // For an unchecked scope, the rights of the first scope are shown in a disabled
                // list, which shows what the scope takes over.
                R = ((DataRowView)CheckListScope.Items[0]).Row;


                // Aktuelle Daten aus List laden
                int Index = _CheckedEntryIndex(R, RFA, TS_PKCol, TSIDCol);

                if (Index >= 0)
                {
                    var rfa = RFA[Index];
                    foreach (var rfax in Rel_Right4Scope.ChildTable.Select(String.Format("[{0}]={1}", Rel_Right4Scope.ChildColumns[0], rfa[Rel_Right4Scope.ParentColumns[0]]), string.Empty, DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent))
                        R4S.Add(rfax);
                }


                // A disabled list also stops the differences from being saved when the user moves
                // on.
                CheckListRechte.Enabled = false;
                if (CheckListScope.SelectedIndex == 0)
                {
                    AnwendungsbereichBeschreibung.Text = "Die ausgewählten 'Rechte' werden in allen Anwendungsbereichen gesetzt solange nicht in einem angekreuzten Anwendungsbereich spezielle Rechte gesetzt wurden.";
                }
                else
                {
                    AnwendungsbereichBeschreibung.Text = "Die angezeigten 'Rechte' werden von den 'Programmweite Einstellungen' übernommen, solange Sie hier keine speziellen Rechte setzen.";
                }
            }

            // The earlier value is saved and restored, so a call made while the flag is already
            // set leaves it set.
            var f = IgnoreCheckListRechteEvents;
            IgnoreCheckListRechteEvents = true;
            
            try
            {
                // Setting the data source to null and back forces the owner-drawn list to rebuild,
                // so the descriptions are fetched again for the new scope.
                object s = CheckListRechte.DataSource;
                // The display member is saved too, because it is set again after the data source.
                string m = CheckListRechte.DisplayMember;
                CheckListRechte.DataSource = null;
                CheckListRechte.DataSource = s;
                CheckListRechte.DisplayMember = m;
            }
            finally
            {
                IgnoreCheckListRechteEvents = f;
            }

            // The lookup uses R, and a new entry is stored under R as well; R differs from
            // SelectedScope only when the scope is unchecked.
            if (!RightsChanged.TryGetValue(R, out list))
            {
                // Stored under R, which for an unchecked scope is the first scope's row.
                list = new bool[CheckListRechte.Items.Count];
                Enumerable.Repeat(false, list.Length).ToArray().CopyTo(list, 0);
                RightsChanged[R] = list;

            }


            // Runs after the rebind, so the checks are set on the new items.
            for (int I = 0; I < CheckListRechte.Items.Count; ++I)
            {
                bool N = _IsChecked(((DataRowView)(CheckListRechte.Items[I])).Row, R4S, TR_PKCol, TRIDCol);
                // The stored state XOR the saved difference gives the state to show.
                CheckListRechte.SetItemChecked(I, N ^ list[I]);
            }

            // Refresh repaints the list with the descriptions for the new scope.
            CheckListRechte.Refresh();

        }

        /// <summary>
        /// Scope link rows of the bound account, deleted ones included, as selected in
        /// BindToBerechtigungen.
        /// </summary>
        List<DataRow> RFA;
        /// <summary>
        /// Lists every TDataBase row and checks those the account already has a live link row for;
        /// writing back happens in BindToDataSource.
        /// </summary>
        private void BindToMandanten()
        {
            T_DataBase = t.DataSet.Tables["TDataBase"];
            CheckListMandanten.DataSource = T_DataBase;
            // The display column is found by the mapping name Bezeichnung.
            CheckListMandanten.DisplayMember = DataColumnParser.FindColumn("Bezeichnung", T_DataBase).ColumnName;
            Rel_Mandanten4Auth = t.ChildRelations["TAuthentifizierung_TDataBasesForAuthentifizierung"];
            TDbIDCol = DataColumnParser.FindColumn("DataBase", Rel_Mandanten4Auth.ChildTable);
            // TDataBase needs a primary key; its first column is compared with the link's DataBase
            // column.
            TDb_PKCol = T_DataBase.PrimaryKey[0];
            var sourceDb = Rel_Mandanten4Auth.ChildTable.Select(
                        String.Format("[{0}]={1}", Rel_Mandanten4Auth.ChildColumns[0], DR[Rel_Mandanten4Auth.ParentColumns[0]]),
                        string.Empty,
                        DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);

            // DBFAs holds the link rows selected now, deleted ones included.
            DBFAs = new List<DataRow>(sourceDb);

            for (int i = 0; i < CheckListMandanten.Items.Count; i++)
            {
                bool C = _IsChecked(((DataRowView)(CheckListMandanten.Items[i])).Row, DBFAs, TDb_PKCol, TDbIDCol);
                // The handlers of this list are not touched, so its checks only matter at
                // write-back.
                CheckListMandanten.SetItemChecked(i, C);
            }
        }

		/// <summary>
		/// True when the list holds a live link row for itemRow.
		/// </summary>
		private static bool _IsChecked(DataRow itemRow, List<DataRow> DBFAs, DataColumn PKCol, DataColumn DbIDCol)
		{
			return _CheckedEntryIndex(itemRow, DBFAs, PKCol, DbIDCol) >= 0;
		}

		/// <summary>
		/// Finds the child row that links to the item; rows already deleted or detached do not
		/// count. Returns -1 when none is found.
		/// </summary>
		private static int _CheckedEntryIndex(DataRow itemRow, List<DataRow> DBFAs, DataColumn PKCol, DataColumn DbIDCol)
		{
			// GUI rows (table name starting with '_') are compared by the key of their source row
			// held in column 3.
			if (itemRow.Table.TableName[0] == '_')
			{
				// Column 3 has to hold the source DataRow, as CreateGUIDS sets it.
				itemRow = (DataRow)itemRow[3];
				// The caller's PKCol is replaced by the first primary key column of the source
				// table.
				PKCol = itemRow.Table.PrimaryKey[0];
			}
			// Object.Equals compares the boxed values, so both key columns need the same type; a
			// boxed int never equals a boxed long.
			return DBFAs.FindIndex(new Predicate<DataRow>(delegate(DataRow aRow)
			{
				return
					aRow.RowState != DataRowState.Deleted &&
					aRow.RowState != DataRowState.Detached &&
					Object.Equals(aRow[DbIDCol], itemRow[PKCol]);
			}
										));
		}

        /// <summary>
        /// First deleted row in the list, or -1; the callers use it to reuse a deleted row instead
        /// of adding one more.
        /// </summary>
        private static int _FindDeletedIndex(List<DataRow> DBFAs)
        {
            return DBFAs.FindIndex(new Predicate<DataRow>(delegate(DataRow aRow)
            {
                return
                    aRow.RowState == DataRowState.Deleted;
            }
                                        ));
        }


        private static byte[] EmptyBytes = new byte[] { };
        /// <summary>
        /// Paragraph break for AddWordWrapWithToParagraphs: a single line feed.
        /// </summary>
        private static string[] ParagraphSeperators = new string[] { "\n" };

        /// <summary>
        /// Binds the user row fields through BenutzerRowBindingSource; the mapping keys Abteilung,
        /// Geloescht and Email get no control.
        /// </summary>
        private void BindBenutzer()
        {
            var coldict = DataColumnParser.GetMappingDictionary(BenutzerRow.Table);
            var bs = BenutzerRowBindingSource;
            foreach (var coll in coldict)
            {
                switch (coll.Key)
                {
                    case "VorName":
                        Vorname.DataBindings.Add(new Binding("Text", bs, coll.Value.ColumnName, false, DataSourceUpdateMode.Never));
                        break;
                    case "Bezeichnung":
                        // Nachname shows the column behind the mapping key Bezeichnung.
                        Nachname.DataBindings.Add(new Binding("Text", bs, coll.Value.ColumnName, false, DataSourceUpdateMode.Never));
                        break;
                    case "Signatur":
                        Signatur.DataBindings.Add(new Binding("Text", bs, coll.Value.ColumnName, false, DataSourceUpdateMode.Never));
                        break;
                    case "Abteilung":
                        break;
                    case "Geloescht":
                        break;
                    case "Email":
                        break;
                }
            }
        }

        /// <summary>
        /// Writes everything back in order: control values, client links, helpers, saved scope
        /// edits, then scope and right rows.
        /// </summary>
        private void BindToDataSource()
        {
            // alle Felder aktualisieren, Benutzername und Kennwort!
            foreach (var control in new Control[] { Kennwort, Anmeldenamen, Vorname, Nachname, Signatur, this })
            {
                // Kennwort comes before this in the array, so PWDBinding_Parse sets the form's
                // PWDHash before the form's own bindings push PWDHash and KeyHash to the row.
                foreach (var bind in control.DataBindings)
                {
                    ((Binding)bind).WriteValue();
                }
            }


            // Mandanten are written before the helper fix-up, so newly added client rows get a
            // helper array too.
            _BindCheckListToSource(CheckListMandanten, DR, Rel_Mandanten4Auth, DBFAs, TDb_PKCol, TDbIDCol, null);

            // Covers every link row of the table, not only those of this account.
            EnsureMandant4AuthHelpers();

            // Saves the edits of the current scope into RightsChanged before the scopes are
            // written back.
            CheckListScope_SelectedIndexChanged(null, null);

            // TS_PKCol_GUI is passed, but _CheckedEntryIndex swaps in the source key for GUI rows;
            // HandleDetails writes the right rows for each checked scope.
            _BindCheckListToSource(CheckListScope, DR, Rel_Rollen4Auth, RFA, TS_PKCol_GUI, TSIDCol, HandleDetails);
        }

        /// <summary>
        /// Gives every client link row that lacks a valid helper array one copied from another
        /// account that has the same key hash.
        /// </summary>
        private void EnsureMandant4AuthHelpers()
        {
            // The link table between authentication rows and databases.
            var tDb4Auth = Rel_Mandanten4Auth.ChildTable;
            // The _Helper column; rows that already hold a 20-byte array there are left alone.
            var cHelper = tDb4Auth.Columns["_Helper"];

            // Deleted rows are skipped, and NeedsHelperArray also skips links whose database has
            // no encrypted connection.
            var tDb4AuthRowsWithoutHelper = tDb4Auth.Rows.Cast<DataRow>()
                .Where(row => row.RowState != DataRowState.Deleted)
                .Where(row => NeedsHelperArray(row, cHelper));
            foreach (var rowTDb4AuthWithoutHelper in tDb4AuthRowsWithoutHelper)
            {
                CreateMandant4AuthHelperFor(rowTDb4AuthWithoutHelper, cHelper);
            }
        }

        private bool CreateMandant4AuthHelperFor(DataRow rowTDb4AuthWithoutHelper, DataColumn cHelper)
        {
            // The helper is taken from the first other account with the same "_KeyHash" whose link
            // to the same database has one; false when none is found, leaving the row unchanged.
            Rel_Auth4Mandanten4Auth = rowTDb4AuthWithoutHelper.Table.ParentRelations["TAuthentifizierung_TDataBasesForAuthentifizierung"];
            // rowTAuth is the owning authentication row, and its _KeyHash is compared byte by byte
            // with those of the other rows.
            var rowTAuth = rowTDb4AuthWithoutHelper.GetParentRow(Rel_Auth4Mandanten4Auth);

            var tAuth = rowTAuth.Table;
            var cTAuthKeyHash = tAuth.Columns["_KeyHash"];
            var CompanyKeyHash = rowTAuth[cTAuthKeyHash] as byte[];

            // Other authentication rows whose _KeyHash is a byte array equal to this one.
            var rowTAuthSameKeyHash = tAuth.Rows.Cast<DataRow>()
                .Where(row => rowTAuth != row)
                .Where(row => row[cTAuthKeyHash] is byte[] && CryptingHelpers.ByteArraysEqual((byte[])row[cTAuthKeyHash], CompanyKeyHash));

            // For each matching row in table order, the first link to the same database with a
            // byte-array helper is taken; the first one found wins.
            var arrayHelper = rowTAuthSameKeyHash.Select(row => row.GetChildRows(Rel_Auth4Mandanten4Auth))
                .Select(rows => rows.Where(cr => cr[cHelper] is byte[] && cr[TDbIDCol].Equals(rowTDb4AuthWithoutHelper[TDbIDCol]))
                    .Select(cr => (byte[])cr[cHelper])
                    .FirstOrDefault())
                .Where(helper => helper != null)
                .FirstOrDefault();

            // With no match the row keeps its helper value and is found again on the next pass.
            if (arrayHelper == null)
                return false;

            rowTDb4AuthWithoutHelper[cHelper] = arrayHelper;
            return true;
        }

        /// <summary>
        /// Looks up the column named Helper and passes it to the overload below.
        /// </summary>
        private bool NeedsHelperArray(DataRow rowDb4Auth)
        {
            var colHelper = rowDb4Auth.Table.Columns["Helper"];
            return NeedsHelperArray(rowDb4Auth, colHelper);
        }

        private bool NeedsHelperArray(DataRow rowDb4Auth, DataColumn colHelper)
        {
            // A byte array of exactly 20 bytes counts as an existing helper.
            if (((rowDb4Auth[colHelper] is byte[]) && (((byte[])rowDb4Auth[colHelper]).Length == 20)))
            {
                return false;
            }

            // Rel_Mandant leads from the link row to its database row.
            Rel_Mandant = rowDb4Auth.Table.ParentRelations["TDataBasesForAuthentifizierung_TDataBase"];
            var parentDB = rowDb4Auth.GetParentRow(Rel_Mandant);

            // T_DataBase has to be set by BindToMandanten first.
            Rel_Connections4Db = T_DataBase.ChildRelations["TDataBase_TConnection"];
            // Databases without an encrypted connection string need no helper.
            if (parentDB.GetChildRows(Rel_Connections4Db).All(row => !((bool)row["ConStrEncrypted"])))
            {
                // A database with no connection rows lands here too, since All on an empty set is
                // true; ConStrEncrypted must not be DBNull, because the value is cast straight to
                // bool.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checked is the item's check state, Scope4Auth the link row, Scope the list item row.
        /// </summary>
        private delegate bool DetailHandlerDelegate(bool Checked, DataRow Scope4Auth, DataRow Scope);

        /// <summary>
        /// Makes the link rows match the check list: a newly checked item reuses a deleted row
        /// through RejectChanges or adds a new one; a newly unchecked item deletes its row.
        /// DetailHandler is called for every checked item so changed rights are written too.
        /// </summary>
        private static void _BindCheckListToSource(OKCheckListBox CheckList, DataRow MainRow, DataRelation ChildRel, List<DataRow> Infos4Main, DataColumn PK, DataColumn ChildKey, DetailHandlerDelegate DetailHandler)
        {
            // One pass over the list items, comparing each check with the stored link.
            for (int i = 0; i < CheckList.Items.Count; ++i)
            {
                var aItemRow = ((DataRowView)(CheckList.Items[i])).Row;
                bool aItemChecked = CheckList.GetItemChecked(i);
                int Index = _CheckedEntryIndex(aItemRow, Infos4Main, PK, ChildKey);
                bool Checked = Index >= 0;
                // Only items whose check differs from the stored link change: checked with no live
                // link adds or restores one, unchecked with a live link deletes it.
                if (Checked != aItemChecked)
                {
                    if (aItemChecked)
                    {
                        // Any deleted row in the list is reused, whatever key it had; the key is
                        // set again below.
                        int deleteIndex = _FindDeletedIndex(Infos4Main);
                        DataRow newRow;
                        if (deleteIndex >= 0)
                        {
                            newRow = Infos4Main[deleteIndex];
                            // RejectChanges restores the old values, so the key is set again below
                            // when it differs.
                            newRow.RejectChanges();
                        }
                        else
                        {
                            newRow = ChildRel.ChildTable.NewRow();
                            // A new row is tied to MainRow before it goes into the table.
                            newRow.SetParentRow(MainRow);
                            newRow.Table.Rows.Add(newRow);
                        }
                        if (!Object.Equals(newRow[ChildKey], aItemRow[PK]))
                        {
                            // Written only when different, so a restored row with the right key
                            // stays unmodified.
                            newRow[ChildKey] = aItemRow[PK];
                        }
                        if (DetailHandler != null)
                        {
                            // A new or restored link row passes straight to DetailHandler, which
                            // writes its rights.
                            DetailHandler(true, newRow, aItemRow);
                        }
                    }
                    else
                    {
                        // Index is valid here, because the item is unchecked while a live link
                        // exists.
                        var userDataRow = Infos4Main[Index];
                        if (DetailHandler != null)
                        {
                            DetailHandler(false, userDataRow, aItemRow);
                        }
                        // DetailHandler gets the link row before it is deleted.
                        userDataRow.Delete();
                    }
                }
                else if (aItemChecked && DetailHandler != null)
                {
                    // Checked items that did not change still pass through DetailHandler, so
                    // rights edited under an already checked scope are written.
                    DetailHandler(true, Infos4Main[Index], aItemRow);
                }
            }
        }
        /// <summary>
        /// For a checked scope with saved differences, each flagged right is toggled: an existing
        /// row is deleted, otherwise a deleted row is restored or a new one is added. Returns
        /// whether any flag was set.
        /// </summary>
        private bool HandleDetails(bool Checked, DataRow Parent, DataRow Scope_Choice)
        {
            var RightsHaveChanged = false; // Es dürfen nur Rechteinformationen neu hinzugefügt werden, wenn sich diese geändert haben

            bool[] modList;
            // Nothing is written for an unchecked scope or for a scope never shown, since neither
            // has an entry in RightsChanged.
            if (Checked && RightsChanged.TryGetValue(Scope_Choice, out modList))
            {
                // Right rows of this link row, deleted ones included, so a deleted row can be
                // restored.
                var actualDataRows = new List<DataRow>(Rel_Right4Scope.ChildTable.Select(
                    String.Format("[{0}]={1}", Rel_Right4Scope.ChildColumns[0], Parent[Rel_Right4Scope.ParentColumns[0]]),
                    string.Empty,
                    DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent));

                // modList has one flag per rights item, indexed like CheckListRechte.Items.
                for (int i = 0; i < CheckListRechte.Items.Count; i++)
                {
                    if (modList[i])
                    {
                        // gibt es überhaupt einen Eintrag
                        RightsHaveChanged = true;
                        DataRow modRight = ((DataRowView)(CheckListRechte.Items[i])).Row;
                        // Column 3 of the GUI right row is its source row, whose key is written
                        // into the detail row.
                        DataRow modRighDb = modRight[3] as DataRow;
                        int delRowIndex = _CheckedEntryIndex(modRight, actualDataRows, TR_PKCol, TRIDCol);
                        if (delRowIndex >= 0)
                        {
                            // A flagged right that is stored gets deleted; a flagged right that is
                            // not stored gets added below.
                            actualDataRows[delRowIndex].Delete();
                        }
                        else
                        {
                            int undeleteIndex = _FindDeletedIndex(actualDataRows);
                            DataRow newRow;
                            if (undeleteIndex >= 0)
                            {
                                newRow = actualDataRows[undeleteIndex];
                                // RejectChanges brings the deleted row back with its old values,
                                // and the key is set again below when it differs.
                                newRow.RejectChanges();
                            }
                            else
                            {
                                newRow = Rel_Right4Scope.ChildTable.NewRow();
                                newRow.SetParentRow(Parent);
                                newRow.Table.Rows.Add(newRow);
                            }
                            // Written only when different, so a restored row with the same key
                            // stays unchanged.
                            if (!Object.Equals(newRow[TRIDCol], modRighDb[TR_PKCol]))
                            {
                                newRow[TRIDCol] = modRighDb[TR_PKCol];
                            }
                        }
                    }
                }
            }
            return RightsHaveChanged;
        }


        /// <summary>
        /// Checks only the login name: not blank, no '|' and not already taken; on failure it shows
        /// a message and focuses the box.
        /// </summary>
        private bool IsValid()
        {
            var isValid = true;

            // The name is trimmed for these checks only; the bound text is written back untrimmed
            // by BindToDataSource.
            string NextNickName = Anmeldenamen.Text.Trim();
            if (NextNickName.Length == 0)
            {
                MessageBox.Show("Der verwendete Anmeldenamen ist nicht ausreichend." + Environment.NewLine + "Bitte verwenden Sie einen Anmeldenamen mit mindestens einem Zeichen (kein Leerzeichen).", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (Anmeldenamen.CanFocus) Anmeldenamen.Focus();
                return false;
            }
            else if (NextNickName.Contains("|"))
            {
                MessageBox.Show("Der verwendete Mandantennamen enthält ungültige Zeichen." + Environment.NewLine + "Bitte verwenden Sie einen Mandantennamen ohne das | Zeichen.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (Anmeldenamen.CanFocus) Anmeldenamen.Focus();
                return false;
            }
            // A new account checks the name against the list on every call.
            if (CreateNew)
            {
                // Names are matched as "|name|" inside _ExistingBenutzer, so that string must
                // start and end with '|' for the first and last entries to be found; this is also
                // why a '|' inside a name is rejected above.
                if (_ExistingBenutzer.Contains("|" + NextNickName + "|"))
                {
                    MessageBox.Show("Der verwendete Mandantennamen existiert bereits." + Environment.NewLine + "Bitte verwenden Sie einen anderen Mandantennamen.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (Anmeldenamen.CanFocus) Anmeldenamen.Focus();
                    return false;
                }
            }
			else
			{
				// An unchanged name is skipped because it is already in _ExistingBenutzer and
				// would otherwise match itself.
				if (InitNickName != NextNickName)
				{
					// Same match as for a new account.
					if (_ExistingBenutzer.Contains("|" + NextNickName + "|"))
					{
						MessageBox.Show("Der verwendete Mandantennamen existiert bereits." + Environment.NewLine + "Bitte verwenden Sie einen anderen Mandantennamen.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						if (Anmeldenamen.CanFocus) Anmeldenamen.Focus();
						return false;
					}
				}
			}
			// isValid is only returned here, after every check has passed.
			return isValid;
		}

        /// <summary>
        /// Cancels the close while the password boxes are invalid; on OK or Yes it validates and
        /// writes back, otherwise it removes the rows of a new account.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The close is cancelled even for Cancel while the last password validation failed.
            if (!pwdValidated)
            {
                e.Cancel = true;
                Kennwort.Focus();
                return;
            }

            // base.OnClosing raises Closing, so other handlers can still cancel before any row is
            // written.
            base.OnClosing(e);
            if (!e.Cancel)
            {
                // Any result other than OK or Yes counts as a cancel.
                if (base.DialogResult == DialogResult.OK || base.DialogResult == DialogResult.Yes)
                {
                    try
                    {
                        // Rows are written only after the name checks pass; a throw from the
                        // bindings, such as the FormatException from PWDBinding_Parse, is shown
                        // and the dialog stays open.
                        if (IsValid())
                        {
                            BindToDataSource();
                            // EndEdit runs only when the row has a proposed version, that is an
                            // open edit.
                            if (DR.HasVersion(DataRowVersion.Proposed))
                            {
                                DataSource.EndEdit();
                            }
                            // Same step for the user row through its own binding source.
                            if (BenutzerRow.HasVersion(DataRowVersion.Proposed))
                            {
                                BenutzerRowBindingSource.EndEdit();
                            }
                        }
                        else
                            e.Cancel = true;
                    }
                    catch (Exception E)
                    {
                        // The exception text is shown as it is, and the dialog stays open for
                        // another try.
                        MessageBox.Show(E.Message, "Eingabefehler");
                        e.Cancel = true;
                    }
                }
                else if (CreateNew)
                {
                    // Removing the new rows undoes the AddNew in OnShown; no link rows exist to
                    // undo, since those are only written on OK.
                    newItem.Row.Table.Rows.Remove(newItem.Row);
                    newBenutzerItem.Row.Table.Rows.Remove(newBenutzerItem.Row);
                }
            }

        }

        /// <summary>
        /// The password is hashed with CompanyKey, whose getter checks the key against KeyHash.
        /// </summary>
        private byte[] CreatePWDHash(string pwd)
        {
            return CryptingHelpers.CreateSHAHash(pwd, CompanyKey);
        }

        /// <summary>
        /// Runs when Kennwort's binding is written; e.Value leaves as the new PWDHash.
        /// </summary>
        private void PWDBinding_Parse(object sender, ConvertEventArgs e)
        {
            // The value is being parsed to a byte array.
            if (e.DesiredType != typeof(byte[]))
                return;

            // Is the password valid
            if (!isPwdValid((string)e.Value, Kennwort2.Text))
            {
                // A FormatException here stops WriteValue, and OnClosing shows the message and
                // keeps the dialog open.
                throw new FormatException($"Kennwort und Kennwort-Wiederholung sind nicht identisch!");
            }

            // Called here as well as in Kennwort_Validating, so both use the same rule.
            if(!ValidateRequiredPasswordStrength((string)e.Value))
            {
                throw new FormatException($"Kennwort ist nicht stark genug!");
            }


            // Test if the TextBox contains the default text as defined in the UnknownPassword constant.
            // If it does then no new hash needs to be created, the old password has no been modified.
            if (e.Value == UnknownPassword || string.Equals(e.Value as string, UnknownPassword))
            {
                e.Value = PWDHash;
            }

            // Other there needs to be a new hashed password created.
            else
            {
                // Any other text is hashed as the new password, including an empty one.
                e.Value = CreatePWDHash((string)e.Value);
            }
        }

        private bool ValidateRequiredPasswordStrength(string pwd)
        {
            return true;
        }

        /// <summary>
        /// Runs when PWDHash is shown in Kennwort.
        /// </summary>
        private void PWDBinding_Format(object sender, ConvertEventArgs e)
        {
            // The value is being formatted to a string.
            if (e.DesiredType != typeof(string))
                return;

            // Check if the password is still unchanged, i.e. equal the hash of all zeros (an empty string)
            if (CryptingHelpers.ByteArraysEqual(e.Value as byte[], CreatePWDHash(string.Empty)))
            {
                // The hash of an empty password shows as an empty box.
                e.Value = string.Empty;
            }
            else
            {
                // Any other hash shows the placeholder instead of a password.
                e.Value = UnknownPassword;
            }
            // The confirmation box is set to the same text so that isPwdValid sees a matching pair
            // before the user types anything.
            Kennwort2.Text = (string)e.Value;
        }

        /// <summary>
        /// Target of PWDBinding and source of the form's own binding to the row's PWDHash column.
        /// </summary>
        [Bindable(true)]
        public byte[] PWDHash { get; set; }
        /// <summary>
        /// The password boxes are editable only when the account's key hash matches the hash of the
        /// current CompanyKey.
        /// </summary>
        [Bindable(true)]
        public byte[] KeyHash { get { return _KeyHash; } set { _KeyHash = value; Kennwort2.Enabled = Kennwort.Enabled = CryptingHelpers.ByteArraysEqual(value, CryptingHelpers.CreateSHAHash(_CompanyKey)); } }

        /// <summary>
        /// Backing field of KeyHash.
        /// </summary>
        private byte[] _KeyHash;
        /// <summary>
        /// The setter stores the key without any check; the check against KeyHash happens on every
        /// read.
        /// </summary>
        public byte[] CompanyKey
        {
            get
            {
                // A key whose hash does not match KeyHash is replaced by asking again;
                // AskForValidCompanyKey throws, so that case aborts the caller.
                if (KeyHash != null && !CryptingHelpers.ByteArraysEqual(CryptingHelpers.CreateSHAHash(_CompanyKey), KeyHash))
                {
                    return _CompanyKey = AskForValidCompanyKey();
                }
                return _CompanyKey;
            }

            set
            {
                _CompanyKey = value;
            }
        }

        /// <summary>
        /// Backing field of CompanyKey, hashed by the KeyHash setter and the getter.
        /// </summary>
        private byte[] _CompanyKey;

        /// <summary>
        /// Reached from the CompanyKey getter when the key does not match KeyHash.
        /// </summary>
        private byte[] AskForValidCompanyKey()
        {
            throw new NotSupportedException("Working with multiple CompanyKeys is not supported yet");
        }

        /// <summary>
        /// Colors passed to the constructor; Dispose clears them.
        /// </summary>
        public PluginColorStyle PCS {  get; private set; }
        /// <summary>
        /// The managing form, asked for the current user's rights in OnShown.
        /// </summary>
        private BenutzerVerwaltung _Owner;
        /// <summary>
        /// t is the authentication table and DR the row being edited, both set by
        /// BindFromDataSource.
        /// </summary>
        private DataTable t;
        private DataRow DR;
        private DataColumnParser.ColumnMappingDictionary MainMapping;
        /// <summary>
        /// TRIDCol is the right column of the detail rows, TR_PKCol the key of the rights choice
        /// table.
        /// </summary>
        private DataColumn TRIDCol;
        private DataColumn TR_PKCol;
        private DataTable TRight;
        /// <summary>
        /// TSIDCol is the scope column of the scope link rows, TS_PKCol the key of the scope choice
        /// table.
        /// </summary>
        private DataColumn TSIDCol;
        private DataColumn TS_PKCol;
        /// <summary>
        /// Key column of the GUI scope table, passed when scopes are written back.
        /// </summary>
        private DataColumn TS_PKCol_GUI;
        private DataTable TScope;
        /// <summary>
        /// TDbIDCol is the database column of the client link rows, TDb_PKCol the key of TDataBase.
        /// </summary>
        private DataColumn TDbIDCol;
        private DataColumn TDb_PKCol;
        private DataTable T_DataBase;
        private DataTable TScopeGUI;
        private DataTable TRightGUI;
        private DataTable TRightDescrGUI;
        /// <summary>
        /// Relations fetched by name in BindToBerechtigungen.
        /// </summary>
        private DataRelation Rel_Right4Scope;
        private DataRelation Rel_Rollen4Auth;


        /// <summary>
        /// Relations for the client links, fetched by name in BindToMandanten and in the helper
        /// steps.
        /// </summary>
        DataRelation Rel_Auth4Mandanten4Auth;
        DataRelation Rel_Mandanten4Auth;
        /// <summary>
        /// Client link rows of the account, deleted ones included, selected in BindToMandanten.
        /// </summary>
        List<DataRow> DBFAs;
        DataRelation Rel_Mandant;
        /// <summary>
        /// Kennwort's binding to PWDHash, holding the Format and Parse handlers.
        /// </summary>
        System.Windows.Forms.Binding PWDBinding;
        DataRelation Rel_Connections4Db;


        /// <summary>
        /// PCS is cleared after the base dispose because the designer controls may still read it
        /// while they are being disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when called from Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            if (disposing)
            {
                // Cleared only on an explicit dispose.
                PCS = null;
            }
        }
        /// <summary>
        /// Starts true, so the dialog can close when the password boxes were never validated.
        /// </summary>
        private bool pwdValidated = true;
        /// <summary>
        /// Example: with the placeholder in Kennwort and a typed password in Kennwort2, the pair is
        /// valid only when hashing that password gives the stored PWDHash.
        /// </summary>
        private bool isPwdValid(string t1, string t2)
        {
            // Valid when both boxes are equal, or when one box still shows the placeholder and the
            // other box hashes to the stored PWDHash.
            return t1.Equals(t2) || (t1.Equals(UnknownPassword) && CryptingHelpers.ByteArraysEqual(PWDHash, CreatePWDHash(t2))) || (t2.Equals(UnknownPassword) && CryptingHelpers.ByteArraysEqual(PWDHash, CreatePWDHash(t1)));
        }

        /// <summary>
        /// Shared by both password boxes; sender tells which box is losing focus.
        /// </summary>
        private void Kennwort_Validating(object sender, CancelEventArgs e)
        {
            // The match is checked first, and the branches below can only lower the result.
            bool valid = isPwdValid(Kennwort.Text, Kennwort2.Text);

            // Only a non-empty password shorter than 2 characters counts as too short; an empty
            // password is allowed.
            if (sender == Kennwort && !string.IsNullOrEmpty(Kennwort.Text) && Kennwort.Text.Length < 2)
            {
                // A one-character password fails here even when both boxes match.
                valid = false;
                MessageBox.Show("Ihr eingegebenes Passwort ist zu kurz. " + Environment.NewLine + Environment.NewLine +
                    "Bitte geben Sie ein Passwort mit einer Länge von mindestens 2 Zeichen ein.", "Passwort", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (!valid && sender == Kennwort2)
            {
                // The mismatch message is shown only when leaving Kennwort2.
                MessageBox.Show("Die Wiederholung Ihres Passwortes ist nicht identisch zu der ersten Eingabe. " + Environment.NewLine +
                    Environment.NewLine +
                    "Bitte geben Sie die Passwort Wiederholung erneut ein.", "Passwort", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if(sender == Kennwort)
            {
                // The strength check always passes, so this never cancels focus on its own.
                e.Cancel = !ValidateRequiredPasswordStrength(Kennwort.Text);
                // The focus moves to the confirmation box once the current focus change has
                // finished.
                if (!valid)
                    BeginInvoke(new Func<bool>(Kennwort2.Focus));
            }

            // OnClosing checks this flag and keeps the dialog open, focused on Kennwort, until a
            // later validation succeeds.
            pwdValidated = valid;
            // pwdValidated has been set above for every branch.
            return;
        }

        /// <summary>
        /// Delegate used to post Kennwort2.Focus through BeginInvoke; inside this class it hides
        /// System.Func with one type argument.
        /// </summary>
        delegate TResult Func<TResult>();
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            GrpAnmeldedaten = new System.Windows.Forms.GroupBox();
            KennwortBestaetigenLbl = new System.Windows.Forms.Label();
            Kennwort2 = new OKTextboxLight();
            KenwortLbl = new System.Windows.Forms.Label();
            Kennwort = new OKTextboxLight();
            AnmeldnamenLbl = new System.Windows.Forms.Label();
            Anmeldenamen = new OKTextboxLight();
            AnmeldenamenLbl = new System.Windows.Forms.Label();
            GrpBerechtigungen = new System.Windows.Forms.GroupBox();
            AnwendungsbereichBeschreibung = new OKTextboxLight();
            CheckListRechte = new OwnCheckedListBox();
            RechteLbl = new System.Windows.Forms.Label();
            ScopeLbl = new System.Windows.Forms.Label();
            CheckListScope = new OKCheckListBox();
            BtnCancel = new OKButton();
            BtnOk = new OKButton();
            GrpMandanten = new System.Windows.Forms.GroupBox();
            CheckListMandanten = new OKCheckListBox();
            GrpBenutzerdaten = new System.Windows.Forms.GroupBox();
            Signatur = new OKTextboxLight();
            SignaturLbl = new System.Windows.Forms.Label();
            NachnameLbl = new System.Windows.Forms.Label();
            Nachname = new OKTextboxLight();
            VornameLbl = new System.Windows.Forms.Label();
            Vorname = new OKTextboxLight();
            GrpAnmeldedaten.SuspendLayout();
            GrpBerechtigungen.SuspendLayout();
            GrpMandanten.SuspendLayout();
            GrpBenutzerdaten.SuspendLayout();
            SuspendLayout();
            // 
            // GrpAnmeldedaten
            // 
            GrpAnmeldedaten.Controls.Add(KennwortBestaetigenLbl);
            GrpAnmeldedaten.Controls.Add(Kennwort2);
            GrpAnmeldedaten.Controls.Add(KenwortLbl);
            GrpAnmeldedaten.Controls.Add(Kennwort);
            GrpAnmeldedaten.Controls.Add(AnmeldnamenLbl);
            GrpAnmeldedaten.Controls.Add(Anmeldenamen);
            GrpAnmeldedaten.Location = new System.Drawing.Point(12, 12);
            GrpAnmeldedaten.Name = "GrpAnmeldedaten";
            GrpAnmeldedaten.Size = new System.Drawing.Size(368, 149);
            GrpAnmeldedaten.TabIndex = 0;
            GrpAnmeldedaten.TabStop = false;
            GrpAnmeldedaten.Text = "Anmeldedaten";
            GrpAnmeldedaten.Visible = false;
            // 
            // KennwortBestaetigenLbl
            // 
            KennwortBestaetigenLbl.BackColor = System.Drawing.Color.Transparent;
            KennwortBestaetigenLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            KennwortBestaetigenLbl.Location = new System.Drawing.Point(14, 109);
            KennwortBestaetigenLbl.Name = "KennwortBestaetigenLbl";
            KennwortBestaetigenLbl.Size = new System.Drawing.Size(120, 20);
            KennwortBestaetigenLbl.TabIndex = 9;
            KennwortBestaetigenLbl.Text = "Kennwort bestätigen:";
            KennwortBestaetigenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Kennwort2
            // 
            Kennwort2.Chars_Allowed = "";
            Kennwort2.InputControlStyle = InputControlStyle.StandardClient;
            Kennwort2.Location = new System.Drawing.Point(140, 109);
            Kennwort2.MarkTextOnEnter = true;
            Kennwort2.Name = "Kennwort2";
            Kennwort2.PaletteMode = PaletteMode.Global;
            Kennwort2.PasswordChar = '●';
            Kennwort2.PCS = null;
            Kennwort2.ProvidedInfo = "";
            Kennwort2.Size = new System.Drawing.Size(208, 23);
            Kennwort2.TabIndex = 2;
            Kennwort2.TabOnEnterKey = true;
            Kennwort2.UseSystemPasswordChar = true;
            Kennwort2.Validating += new CancelEventHandler(Kennwort_Validating);
            // 
            // KenwortLbl
            // 
            KenwortLbl.BackColor = System.Drawing.Color.Transparent;
            KenwortLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            KenwortLbl.Location = new System.Drawing.Point(14, 81);
            KenwortLbl.Name = "KenwortLbl";
            KenwortLbl.Size = new System.Drawing.Size(120, 20);
            KenwortLbl.TabIndex = 7;
            KenwortLbl.Text = "Kennwort:";
            KenwortLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Kennwort
            // 
            Kennwort.Chars_Allowed = "";
            Kennwort.InputControlStyle = InputControlStyle.StandardClient;
            Kennwort.Location = new System.Drawing.Point(140, 81);
            Kennwort.MarkTextOnEnter = true;
            Kennwort.Name = "Kennwort";
            Kennwort.PaletteMode = PaletteMode.Global;
            Kennwort.PasswordChar = '●';
            Kennwort.PCS = null;
            Kennwort.ProvidedInfo = "";
            Kennwort.Size = new System.Drawing.Size(208, 23);
            Kennwort.TabIndex = 1;
            Kennwort.TabOnEnterKey = true;
            Kennwort.UseSystemPasswordChar = true;
            Kennwort.Validating += new CancelEventHandler(Kennwort_Validating);
            // 
            // AnmeldnamenLbl
            // 
            AnmeldnamenLbl.BackColor = System.Drawing.Color.Transparent;
            AnmeldnamenLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            AnmeldnamenLbl.Location = new System.Drawing.Point(14, 34);
            AnmeldnamenLbl.Name = "AnmeldnamenLbl";
            AnmeldnamenLbl.Size = new System.Drawing.Size(120, 20);
            AnmeldnamenLbl.TabIndex = 5;
            AnmeldnamenLbl.Text = "Anmeldename:";
            AnmeldnamenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Anmeldenamen
            // 
            Anmeldenamen.Chars_Allowed = "";
            Anmeldenamen.InputControlStyle = InputControlStyle.StandardClient;
            Anmeldenamen.Location = new System.Drawing.Point(140, 34);
            Anmeldenamen.MarkTextOnEnter = true;
            Anmeldenamen.Name = "Anmeldenamen";
            Anmeldenamen.PaletteMode = PaletteMode.Global;
            Anmeldenamen.PCS = null;
            Anmeldenamen.ProvidedInfo = "";
            Anmeldenamen.Size = new System.Drawing.Size(208, 23);
            Anmeldenamen.TabIndex = 0;
            Anmeldenamen.TabOnEnterKey = true;
            // 
            // AnmeldenamenLbl
            // 
            AnmeldenamenLbl.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            AnmeldenamenLbl.BackColor = System.Drawing.Color.Transparent;
            AnmeldenamenLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            AnmeldenamenLbl.ForeColor = System.Drawing.Color.DarkRed;
            AnmeldenamenLbl.Location = new System.Drawing.Point(29, 501);
            AnmeldenamenLbl.Name = "AnmeldenamenLbl";
            AnmeldenamenLbl.Size = new System.Drawing.Size(331, 147);
            AnmeldenamenLbl.TabIndex = 10;
            // 
            // GrpBerechtigungen
            // 
            GrpBerechtigungen.Controls.Add(AnwendungsbereichBeschreibung);
            GrpBerechtigungen.Controls.Add(CheckListRechte);
            GrpBerechtigungen.Controls.Add(RechteLbl);
            GrpBerechtigungen.Controls.Add(ScopeLbl);
            GrpBerechtigungen.Controls.Add(CheckListScope);
            GrpBerechtigungen.Location = new System.Drawing.Point(386, 12);
            GrpBerechtigungen.Name = "GrpBerechtigungen";
            GrpBerechtigungen.Size = new System.Drawing.Size(368, 712);
            GrpBerechtigungen.TabIndex = 3;
            GrpBerechtigungen.TabStop = false;
            GrpBerechtigungen.Text = "Berechtigungen";
            GrpBerechtigungen.Visible = false;
            // 
            // AnwendungsbereichBeschreibung
            // 
            AnwendungsbereichBeschreibung.Chars_Allowed = "";
            AnwendungsbereichBeschreibung.InputControlStyle = InputControlStyle.StandardClient;
            AnwendungsbereichBeschreibung.Location = new System.Drawing.Point(17, 250);
            AnwendungsbereichBeschreibung.MarkTextOnEnter = true;
            AnwendungsbereichBeschreibung.Multiline = true;
            AnwendungsbereichBeschreibung.Name = "AnwendungsbereichBeschreibung";
            AnwendungsbereichBeschreibung.PaletteMode = PaletteMode.Global;
            AnwendungsbereichBeschreibung.PCS = null;
            AnwendungsbereichBeschreibung.ProvidedInfo = "";
            AnwendungsbereichBeschreibung.Size = new System.Drawing.Size(331, 90);
            AnwendungsbereichBeschreibung.StateActive.Content.Padding = new System.Windows.Forms.Padding(10,10,10,10);
            AnwendungsbereichBeschreibung.StateNormal.Content.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            AnwendungsbereichBeschreibung.TabIndex = 1;
            AnwendungsbereichBeschreibung.TabOnEnterKey = true;
            AnwendungsbereichBeschreibung.TabStop = false;
            // 
            // CheckListRechte
            // 
            CheckListRechte.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            CheckListRechte.BackStyle = PaletteBackStyle.ButtonCustom2;
            CheckListRechte.BorderStyle = PaletteBorderStyle.ButtonCustom2;
            CheckListRechte.CheckOnClick = true;
            CheckListRechte.CommonMember = null;
            CheckListRechte.DataSource = null;
            CheckListRechte.DisplayMember = "";
            CheckListRechte.Filter = null;
            CheckListRechte.ItemStyle = ButtonStyle.CheckButtonRadioList;
            CheckListRechte.Location = new System.Drawing.Point(17, 368);
            CheckListRechte.Name = "CheckListRechte";
            CheckListRechte.PaletteMode = PaletteMode.Global;
            CheckListRechte.PCS = null;
            CheckListRechte.ResultDataSource = null;
            CheckListRechte.Size = new System.Drawing.Size(331, 328);
            CheckListRechte.StateCommon.Item.Content.LongText.Color1 = System.Drawing.Color.Brown;
            CheckListRechte.StateCommon.Item.Content.LongText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            CheckListRechte.StateCommon.Item.Content.LongText.ImageStyle = PaletteImageStyle.Normal;
            CheckListRechte.StateCommon.Item.Content.LongText.MultiLine = InheritBool.True;
            CheckListRechte.StateCommon.Item.Content.LongText.MultiLineH = PaletteRelativeAlign.Near;
            CheckListRechte.StateCommon.Item.Content.LongText.TextH = PaletteRelativeAlign.Near;
            CheckListRechte.StateCommon.Item.Content.LongText.TextV = PaletteRelativeAlign.Far;
            CheckListRechte.StateCommon.Item.Content.LongText.Trim = PaletteTextTrim.EllipsisWord;
            CheckListRechte.StateCommon.Item.Content.ShortText.ImageStyle = PaletteImageStyle.Normal;
            CheckListRechte.StateCommon.Item.Content.ShortText.MultiLine = InheritBool.False;
            CheckListRechte.StateCommon.Item.Content.ShortText.TextH = PaletteRelativeAlign.Near;
            CheckListRechte.StateCommon.Item.Content.ShortText.TextV = PaletteRelativeAlign.Near;
            CheckListRechte.StateCommon.Item.Content.ShortText.Trim = PaletteTextTrim.Inherit;
            CheckListRechte.TabIndex = 2;
            // 
            // RechteLbl
            // 
            RechteLbl.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            RechteLbl.BackColor = System.Drawing.Color.Transparent;
            RechteLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            RechteLbl.Location = new System.Drawing.Point(14, 343);
            RechteLbl.Name = "RechteLbl";
            RechteLbl.Size = new System.Drawing.Size(120, 22);
            RechteLbl.TabIndex = 7;
            RechteLbl.Text = "Rechte:";
            RechteLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ScopeLbl
            // 
            ScopeLbl.BackColor = System.Drawing.Color.Transparent;
            ScopeLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ScopeLbl.Location = new System.Drawing.Point(14, 25);
            ScopeLbl.Name = "ScopeLbl";
            ScopeLbl.Size = new System.Drawing.Size(120, 22);
            ScopeLbl.TabIndex = 6;
            ScopeLbl.Text = "Anwendungsbereich:";
            ScopeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckListScope
            // 
            CheckListScope.BackStyle = PaletteBackStyle.ButtonCustom2;
            CheckListScope.BorderStyle = PaletteBorderStyle.ButtonCustom2;
            CheckListScope.CommonMember = null;
            CheckListScope.DataSource = null;
            CheckListScope.DisplayMember = "";
            CheckListScope.Filter = null;
            CheckListScope.ItemStyle = ButtonStyle.CheckButtonRadioList;
            CheckListScope.Location = new System.Drawing.Point(17, 50);
            CheckListScope.Name = "CheckListScope";
            CheckListScope.PaletteMode = PaletteMode.Global;
            CheckListScope.PCS = null;
            CheckListScope.ResultDataSource = null;
            CheckListScope.Size = new System.Drawing.Size(331, 186);
            CheckListScope.TabIndex = 0;
            // 
            // BtnCancel
            // 
            BtnCancel.ButtonStyle = ButtonStyle.StandaloneForm;
            BtnCancel.DialogResult = DialogResult.Cancel;
            BtnCancel.Location = new System.Drawing.Point(768, 46);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.PaletteMode = PaletteMode.Global;
            BtnCancel.Size = new System.Drawing.Size(90, 28);
            BtnCancel.TabIndex = 5;
            BtnCancel.Values.Text = "Abbrechen";
            // 
            // BtnOk
            // 
            BtnOk.ButtonStyle = ButtonStyle.StandaloneForm;
            BtnOk.DialogResult = DialogResult.OK;
            BtnOk.Location = new System.Drawing.Point(768, 12);
            BtnOk.Name = "BtnOk";
            BtnOk.PaletteMode = PaletteMode.Global;
            BtnOk.Size = new System.Drawing.Size(90, 28);
            BtnOk.TabIndex = 4;
            BtnOk.Values.Text = "OK";
            // 
            // GrpMandanten
            // 
            GrpMandanten.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            GrpMandanten.Controls.Add(CheckListMandanten);
            GrpMandanten.Location = new System.Drawing.Point(12, 342);
            GrpMandanten.Name = "GrpMandanten";
            GrpMandanten.Size = new System.Drawing.Size(368, 144);
            GrpMandanten.TabIndex = 2;
            GrpMandanten.TabStop = false;
            GrpMandanten.Text = "Mandanten, auf die dieser Benutzer zugreifen kann";
            GrpMandanten.Visible = false;
            // 
            // CheckListMandanten
            // 
            CheckListMandanten.BackStyle = PaletteBackStyle.ButtonCustom2;
            CheckListMandanten.BorderStyle = PaletteBorderStyle.ButtonCustom2;
            CheckListMandanten.CheckOnClick = true;
            CheckListMandanten.CommonMember = null;
            CheckListMandanten.DataSource = null;
            CheckListMandanten.DisplayMember = "";
            CheckListMandanten.Filter = null;
            CheckListMandanten.ItemStyle = ButtonStyle.CheckButtonRadioList;
            CheckListMandanten.Location = new System.Drawing.Point(17, 25);
            CheckListMandanten.Name = "CheckListMandanten";
            CheckListMandanten.PaletteMode = PaletteMode.Global;
            CheckListMandanten.PCS = null;
            CheckListMandanten.ResultDataSource = null;
            CheckListMandanten.Size = new System.Drawing.Size(331, 104);
            CheckListMandanten.TabIndex = 0;
            // 
            // GrpBenutzerdaten
            // 
            GrpBenutzerdaten.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            GrpBenutzerdaten.Controls.Add(Signatur);
            GrpBenutzerdaten.Controls.Add(SignaturLbl);
            GrpBenutzerdaten.Controls.Add(NachnameLbl);
            GrpBenutzerdaten.Controls.Add(Nachname);
            GrpBenutzerdaten.Controls.Add(VornameLbl);
            GrpBenutzerdaten.Controls.Add(Vorname);
            GrpBenutzerdaten.Location = new System.Drawing.Point(12, 167);
            GrpBenutzerdaten.Name = "GrpBenutzerdaten";
            GrpBenutzerdaten.Size = new System.Drawing.Size(368, 168);
            GrpBenutzerdaten.TabIndex = 1;
            GrpBenutzerdaten.TabStop = false;
            GrpBenutzerdaten.Text = "Benutzerdaten";
            GrpBenutzerdaten.Visible = false;
            // 
            // Signatur
            // 
            Signatur.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            Signatur.Chars_Allowed = "";
            Signatur.InputControlStyle = InputControlStyle.StandardClient;
            Signatur.Location = new System.Drawing.Point(112, 93);
            Signatur.MarkTextOnEnter = false;
            Signatur.Multiline = true;
            Signatur.Name = "Signatur";
            Signatur.PaletteMode = PaletteMode.Global;
            Signatur.PCS = null;
            Signatur.ProvidedInfo = "";
            Signatur.Size = new System.Drawing.Size(236, 62);
            Signatur.TabIndex = 2;
            Signatur.TabOnEnterKey = true;
            // 
            // SignaturLbl
            // 
            SignaturLbl.BackColor = System.Drawing.Color.Transparent;
            SignaturLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            SignaturLbl.Location = new System.Drawing.Point(14, 93);
            SignaturLbl.Name = "SignaturLbl";
            SignaturLbl.Size = new System.Drawing.Size(92, 23);
            SignaturLbl.TabIndex = 9;
            SignaturLbl.Text = "Signatur:";
            SignaturLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NachnameLbl
            // 
            NachnameLbl.BackColor = System.Drawing.Color.Transparent;
            NachnameLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            NachnameLbl.Location = new System.Drawing.Point(14, 62);
            NachnameLbl.Name = "NachnameLbl";
            NachnameLbl.Size = new System.Drawing.Size(92, 20);
            NachnameLbl.TabIndex = 7;
            NachnameLbl.Text = "Nachname:";
            NachnameLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Nachname
            // 
            Nachname.Chars_Allowed = "";
            Nachname.InputControlStyle = InputControlStyle.StandardClient;
            Nachname.Location = new System.Drawing.Point(112, 62);
            Nachname.MarkTextOnEnter = true;
            Nachname.Name = "Nachname";
            Nachname.PaletteMode = PaletteMode.Global;
            Nachname.PCS = null;
            Nachname.ProvidedInfo = "";
            Nachname.Size = new System.Drawing.Size(236, 23);
            Nachname.TabIndex = 1;
            Nachname.TabOnEnterKey = true;
            // 
            // VornameLbl
            // 
            VornameLbl.BackColor = System.Drawing.Color.Transparent;
            VornameLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            VornameLbl.Location = new System.Drawing.Point(14, 34);
            VornameLbl.Name = "VornameLbl";
            VornameLbl.Size = new System.Drawing.Size(92, 20);
            VornameLbl.TabIndex = 5;
            VornameLbl.Text = "Vorname:";
            VornameLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Vorname
            // 
            Vorname.Chars_Allowed = "";
            Vorname.InputControlStyle = InputControlStyle.StandardClient;
            Vorname.Location = new System.Drawing.Point(112, 34);
            Vorname.MarkTextOnEnter = true;
            Vorname.Name = "Vorname";
            Vorname.PaletteMode = PaletteMode.Global;
            Vorname.PCS = null;
            Vorname.ProvidedInfo = "";
            Vorname.Size = new System.Drawing.Size(236, 23);
            Vorname.TabIndex = 0;
            Vorname.TabOnEnterKey = true;
            // 
            // BenutzerDiskret
            // 
            AcceptButton = BtnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = BtnCancel;
            ClientSize = new System.Drawing.Size(871, 736);
            Controls.Add(AnmeldenamenLbl);
            Controls.Add(GrpBenutzerdaten);
            Controls.Add(GrpMandanten);
            Controls.Add(GrpAnmeldedaten);
            Controls.Add(GrpBerechtigungen);
            Controls.Add(BtnCancel);
            Controls.Add(BtnOk);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BenutzerDiskret";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Benutzer Einstellungen";
            GrpAnmeldedaten.ResumeLayout(false);
            GrpAnmeldedaten.PerformLayout();
            GrpBerechtigungen.ResumeLayout(false);
            GrpBerechtigungen.PerformLayout();
            GrpMandanten.ResumeLayout(false);
            GrpBenutzerdaten.ResumeLayout(false);
            GrpBenutzerdaten.PerformLayout();
            ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private OKButton BtnCancel;
        private OKButton BtnOk;
        private System.Windows.Forms.GroupBox GrpAnmeldedaten;
        private System.Windows.Forms.GroupBox GrpBerechtigungen;
        private System.Windows.Forms.GroupBox GrpMandanten;
        /// <summary>
        /// Scope list; item 0 is the program-wide scope and always stays checked.
        /// </summary>
        private OKCheckListBox CheckListScope;
        private OKCheckListBox CheckListMandanten;
        private System.Windows.Forms.Label AnmeldnamenLbl;
        private OKTextboxLight Anmeldenamen;
        private System.Windows.Forms.Label KenwortLbl;
        private OKTextboxLight Kennwort;
        private System.Windows.Forms.Label KennwortBestaetigenLbl;
        private OKTextboxLight Kennwort2;
        private System.Windows.Forms.GroupBox GrpBenutzerdaten;
        private System.Windows.Forms.Label SignaturLbl;
        private System.Windows.Forms.Label NachnameLbl;
        private OKTextboxLight Nachname;
        private System.Windows.Forms.Label VornameLbl;
        private OKTextboxLight Vorname;
        private OKTextboxLight Signatur;
        /// <summary>
        /// Owner-drawn rights list; its item order is the level order the check cascade follows.
        /// </summary>
        private OwnCheckedListBox CheckListRechte;
        private System.Windows.Forms.Label RechteLbl;
        private System.Windows.Forms.Label ScopeLbl;
        private OKTextboxLight AnwendungsbereichBeschreibung;
        /// <summary>
        /// Notice label, distinct from AnmeldnamenLbl, shown only for the Administrator account.
        /// </summary>
        private System.Windows.Forms.Label AnmeldenamenLbl;
    }
}

/*
 * Constructors and initialization of the settings window. Each typed constructor runs the
 * parameterless constructor first, then stores the caller's key and wraps the caller's callback in
 * a TypedKeyCallback for one lookup or choice table. All of these overloads assign the same
 * PrimaryKeyCallback member. A separate overload instead writes the own person's id into the
 * persisted global settings. The initialization override adjusts the detail grid and the window
 * chrome according to ConfigId.
 */
using global::IxvoTia.OfficeKit;

using global::IxvoTia.OfficeKit.Plugin;
using global::IxvoTia.OfficeKit.Plugin.Communication;
using static global::IxvoTia.OfficeKit.Plugin.SettingsManager;
using static global::IxvoTia.OfficeKit.UserAccessRights;
using global::IxvoTia.OfficeKit.DataBase.DataTableTyping;
using global::IxvoTia.Wo5.Constants;


using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Grundeinstellungen
{
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// The table type in the callback's generic argument selects the overload. Each overload in
        /// this group differs from the others only in that type, so a new lookup table needs one
        /// more constructor of the same shape.
        /// </summary>
        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangSkonto_Choice, int>> PrimaryKeyCallback) : this()
        {
            this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangSkonto_Choice, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangZuschlagAbzugArt_LookUp, int>> PrimaryKeyCallback) : this()
        {
            this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangZuschlagAbzugArt_LookUp, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangEingangKonto_FixedChoice, int>> PrimaryKeyCallback) : this()
        {
            this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangEingangKonto_FixedChoice, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangEingangGegenstand_LookUp, int>> PrimaryKeyCallback) : this()
        {
            this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangEingangGegenstand_LookUp, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TKassenBuchVerwendung_LookUp, int>> PrimaryKeyCallback) : this()
        {
            this.PrimaryKeyCallback = new TypedKeyCallback<TKassenBuchVerwendung_LookUp, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TKassenBuchKonto_LookUp, int>> PrimaryKeyCallback) : this()
        {
            this.PrimaryKeyCallback = new TypedKeyCallback<TKassenBuchKonto_LookUp, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TPersonGruppe_FixedChoice, int>> PrimaryKeyCallback) : this()
        {
            this.PrimaryKeyCallback = new TypedKeyCallback<TPersonGruppe_FixedChoice, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TPersonAnrede_LookUp, int>> PrimaryKeyCallback) : this()
        {
            this.PrimaryKeyCallback = new TypedKeyCallback<TPersonAnrede_LookUp, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TPersonTitel_LookUp, int>> PrimaryKeyCallback) : this()
        {
           this.PrimaryKeyCallback = new TypedKeyCallback<TPersonTitel_LookUp, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TPersonLand_LookUp, int>> PrimaryKeyCallback) : this()
        {
           this.PrimaryKeyCallback = new TypedKeyCallback<TPersonLand_LookUp, int>(PrimaryKeyCallback);
            this.CallingPrimaryKey = CallingPrimaryKey;
        }

        /// <summary>
        /// The callback argument is never read; its type only makes this overload distinct. Both
        /// key members are cleared, so this instance carries no caller key or callback.
        /// </summary>
        public Settings(TypedTableTypedKey<TPerson, int> EigenPersonID, ICallbackMessages<TypedTableTypedKey<TPerson, int>> DummyCallback) : this()
        {
           PrimaryKeyCallback = null;
           CallingPrimaryKey = null;
            // Only a non-null id with a positive key is stored as
            // GlobalSetting.Reference_EigeneDaten. For example, a key of 0 or a null EigenPersonID
            // leaves the stored setting unchanged, while a key of 42 customizes it to 42.
            if ((!(EigenPersonID is null)) && EigenPersonID.TypedKey > 0)
            {
                PersistedGlobalSettings.Settings.Customize(GlobalSetting.Reference_EigeneDaten, EigenPersonID.TypedKey);
            }
        }

        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();
            // The IsStandard column stays only for "Vorgang_Waehrung". The switch below can
            // therefore index that column by name only in that case; any other case would find the
            // column already removed.
            if (ConfigId != "Vorgang_Waehrung")
            {
                DGV_Details.Columns.Remove("IsStandard");
            }
            // Most configurations listed here just get an info text, and the currency
            // configuration also shows its IsStandard column. "Grundeinstellung+Alle" keeps the
            // window as it is. Any other id falls through to a reduced look: transparent button
            // bar background, group-box border style, hidden main menu and zero menu height.
            switch (ConfigId)
            {
                case "Vorgang_Waehrung":
                    DGV_Details.Columns["IsStandard"].Visible = true;
                    CreateInfoText();
                    break;
                case "Vorgang_Vorgangsnummern":
                case "Vorgang_Typ":
                case "Artikel_Preisgruppen":
                case "Person_Kundennummern":
                case "Netzwerk":
                case "Sucheinstellungen":
                    CreateInfoText();
                    break;
                case "Grundeinstellung+Alle":
                    break;
                default:
                    OkPanelButtonBar.StateNormal.Color1 = Color.Transparent;
                    GroupBorderStyle = PaletteBorderStyle.ControlGroupBox;
                    MenuStripMain.Visible = false;
                    MenuStripHeight = 0;
                    break;
            }
        }
    }
}

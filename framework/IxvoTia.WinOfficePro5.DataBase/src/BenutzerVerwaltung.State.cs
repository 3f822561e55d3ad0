using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Security;
using IxvoTia.Wo5.GUITools;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using SimmoTech.Utils.Data;

namespace IxvoTia.WinOfficePro5.DataBase;

/// <summary>
/// Aufrufdaten und Zustand der Benutzer- und Mandantenverwaltung: die Benutzerdatenbank, der
/// angemeldete Benutzer, Firmen- und Rechnerschlüssel, die Lizenz sowie die Namen der Seiten,
/// Tabellen und Beziehungen, mit denen die Teile der Klasse arbeiten.
/// </summary>
public sealed partial class BenutzerVerwaltung
{
    #region Namen
    private const string PageName_Benutzer = "Benutzer";
    private const string PageName_Mandanten = "Mandanten";
    private const string PageName_DetailBenutzerRollen = "PageDetailBenutzerRollen";
    private const string PageName_DetailBenutzerMandanten = "PageDetailBenutzerMandanten";
    private const string PageName_DetailMandanten = "PageDetailMandanten";

    private const string TableName_DataBasesForAuthentifizierung = "TDataBasesForAuthentifizierung";
    /// <summary>Beziehung Anmeldung → Rechte-Details (im Datensatz "Authentifizierung" angelegt).</summary>
    private const string DataSet_BenutzerRollen = "TAuthentifizierung_TAuthentifizierungRightScopeDetail";
    /// <summary>Beziehung Anmeldung → zugeordnete Mandanten.</summary>
    private const string DataSet_BenutzerMandanten = "TAuthentifizierung_TDataBasesForAuthentifizierung";

    private const string Col_ColumnName_NickName = "NickName";
    private const string Col_ColumnName_Bezeichnung = "Bezeichnung";
    private const string MementoName = "BenutzerVerwaltung.memento";

    private static string PrimaryKey_Mandaten => Col_ColumnName_DataBaseID;
    private static string PrimaryKey_Authentifizierung => Col_ColumnName_AuthentifizierungID;

    /// <summary>
    /// Die Seite, mit der die Verwaltung öffnet: die Mandanten, wenn sie als
    /// Mandantenverwaltung aufgerufen wurde, sonst die Benutzer.
    /// </summary>
    private string StartPageMaster => configIdF == PageName_Mandanten ? PageName_Mandanten : PageName_Benutzer;
    #endregion

    #region Aufrufdaten
    /// <summary>Verbindung zur Benutzerdatenbank.</summary>
    private string Connection;
    private DataBaseTypes UserDbType;
    private DataBaseTypes DataBaseType => UserDbType;
    /// <summary>Name des Mandanten, mit dem das Programm gerade arbeitet.</summary>
    private string DatenDBName;
    private int BenutzerID;
    private byte[] CompanyID;
    private byte[] ComputerID;
    private byte[] CompanyIDHash => CompanyID == null ? null : CryptingHelpers.CreateSHAHash(CompanyID);
    private MainLicense License;

    /// <summary>
    /// So viele Mandanten erlaubt die Lizenz (ihre maßgeblichen Mandantenlizenzen).
    /// </summary>
    private int MandantCount => License?.Clients.Count ?? 0;
    #endregion

    #region Zustand
    private int? _AdminID;
    private string _globalSharedFolder;
    /// <summary>Ein Mandanten-Abgleich, der während einer Aktualisierung eintraf (siehe RefreshDataSet).</summary>
    private FastSerializableDataSet HACK_MandantRefresh;
    private bool InitialPositioning;
    private bool GUIRefreshLook;

    private DataRelation Relation_Auth_Rechte;
    private DataColumn Col_Recht_ParentScope;
    private DataColumn Col_Recht_ParentAuth;

    /// <summary>Zuletzt gewählte Detailseite je Hauptseite.</summary>
    private readonly Dictionary<string, KryptonPage> PageKeyToActualDetailPage = new Dictionary<string, KryptonPage>();

    private DataColumn Col_BenutzerID
    {
        get
        {
            var table = (DGVBenutzer.DataSource as BindingSource) == null ? null
                : DataTableInBindingSourceTools.GetAttachedDataView(DGVBenutzer.DataSource as BindingSource)?.Table;
            return table?.Columns["BenutzerID"];
        }
    }

    /// <summary>
    /// Die Zeile des gewählten Benutzers, oder null.
    /// </summary>
    internal DataRow CurrentBenutzerRow
    {
        get { return (DGVBenutzer.DataSource as BindingSource)?.Current is DataRowView drv ? drv.Row : null; }
    }
    #endregion

    public BenutzerVerwaltung()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Aufruf aus den Datenbank-Verwaltungswerkzeugen: Art und Verbindung der Benutzerdatenbank,
    /// Name des aktuellen Mandanten, angemeldeter Benutzer, Rechner- und Firmenschlüssel und die
    /// Lizenz.
    /// </summary>
    public BenutzerVerwaltung(DataBaseTypes UserDbType, string Connection, string DatenDBName, int BenutzerID, byte[] ComputerID, byte[] CompanyID, MainLicense License)
        : this()
    {
        this.UserDbType = UserDbType;
        this.Connection = Connection;
        this.DatenDBName = DatenDBName;
        this.BenutzerID = BenutzerID;
        this.ComputerID = ComputerID;
        this.CompanyID = CompanyID;
        this.License = License;
    }

    /// <summary>
    /// Meldet die Listen an (Anmeldungen mit Rechten und Mandanten des Benutzers, die Mandanten) und legt die Seiten
    /// Benutzer und Mandanten an.
    /// </summary>
    protected override void Initialize()
    {
        var benutzer = Add_DataSetBinding("Authentifizierung", "TAuthentifizierung", DGVBenutzer);
        // Die Rechte zeigt RefreshDetailBenutzerRechteAndAttach über einen Filter auf die Anmeldung.
        Add_DataSetBinding("Authentifizierung", TableName_AuthRightScopeDetail, DGVDetailBenutzerRollen);
        Add_DataSetBinding("Authentifizierung", DataSet_BenutzerMandanten, benutzer, DGVDetailBenutzerMandanten);
        Add_DataSetBinding("Mandanten", "TDataBase", DGVMandanten);
        Add_PageDefinition(PageName_Benutzer, new[] { new PageSource("Authentifizierung") }, DGVBenutzer, PageDetailBenutzerRollen, PageDetailBenutzerMandanten);
        Add_PageDefinition(PageName_Mandanten, new[] { new PageSource("Mandanten") }, DGVMandanten, PageDetailMandanten);
        base.Initialize();
    }

    /// <summary>
    /// Ob der angemeldete Benutzer das Recht im Bereich hat.
    /// </summary>
    internal bool CheckUserRight(OfficeKit.UserAccessRights.StandardScopes requestedScope, OfficeKit.UserAccessRights.Right requestedRight)
    {
        return OfficeKit.UserAccessRights.HasUserRight(requestedScope, requestedRight);
    }

    protected override void CleanupPageContents_PostStoreSelections(KryptonPage ActualPage, KryptonPage PageToShow)
    {
        base.CleanupPageContents_PostStoreSelections(ActualPage, PageToShow);
        if (ActualPage != null)
            PageKeyToActualDetailPage[ActualPage.Name] = OkNavigatorDetail.SelectedPage;
    }

    /// <summary>
    /// Zeigt zum gewählten Benutzer seine Rechte: die Rechte-Details werden auf seine Anmeldung
    /// gefiltert.
    /// </summary>
    private void RefreshDetailBenutzerRechteAndAttach(DataRowView dataRowView, int masterID)
    {
        Create_Rechte_Cols_And_Relation();
        if (DGVDetailBenutzerRollen.DataSource is BindingSource bs && Col_Recht_ParentAuth != null)
            bs.Filter = dataRowView == null ? "1 = 0" : $"[{Col_Recht_ParentAuth.ColumnName}] = {masterID}";
        benutzerDetails1.RefreshDisplay();
    }

    /// <summary>
    /// Zeigt zum gewählten Mandanten die Angaben zu seiner Datenbank.
    /// </summary>
    private void RefreshDetailMandatenDetailsAndAttach(DataRowView dataRowView, int masterID)
    {
        if (dataRowView == null)
            return;
        var info = BenutzerDbFacade.GetInfoFor(dataRowView.Row, BenutzerID, CompanyID);
        if (string.IsNullOrEmpty(info.Server) || string.IsNullOrEmpty(info.DbName))
            return;
        okDataBaseInfos1.Init(DataBaseTypes.SqlServer,
            MSSqlServer.GetConnectionString(info.ServerType, info.Server, info.DbName, DbServerSelectionInfo.SqlCredential, false, true));
    }
}

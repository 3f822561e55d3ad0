using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.WinOfficePro5.DataBase;

namespace IxvoTia.OfficeKit.Plugin
{
    // Teil von DbManager (029): Version der Anmelde-Datenbank beim Start.
    partial class DbManager
    {
        /// <summary>
        /// Prüft die Anmelde-Datenbank (Benutzer-Datenbank) und bringt ihre Struktur auf den Stand
        /// dieser Programmversion. WithVersionCheck: ist die Datenbank schon auf dem Stand
        /// (Version in TVersion), wird nichts geprüft. Eine Datenbank, die nicht zur Software
        /// paßt, meldet eine VersionDerivatCompatibilityException.
        /// </summary>
        public static KitServiceResult CheckVersionAndUpdateBenutzerDb(string ConnectionString, bool WithVersionCheck)
        {
            using (IDbAccessHelpers db = DbAccessHelpers.New("BenutzerDbVersion", ConnectionString))
            {
                bool opened = db.Open();
                try
                {
                    return DataBaseWinOffice5Benutzer.CheckStructure(db, DbStructureUpdateUtil.Create(), WithVersionCheck)
                        ? KitServiceResult.Success
                        : KitServiceResult.Error;
                }
                finally
                {
                    db.Close(opened);
                }
            }
        }
    }
}

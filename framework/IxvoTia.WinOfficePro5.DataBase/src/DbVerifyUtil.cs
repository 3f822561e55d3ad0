using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;


namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Klasse zur Überprüfung der vorhandenen Datenbankstruktur
    /// </summary>
    /// <remarks>
    /// Es werden alle vorhandenen Tabellen, Felder bzw. Primärschlüsselindizes auf Vorhandensein geprüft
    /// </remarks>
    sealed class DbVerifyUtil : DataBaseUtil
    {
        public override string Context
        {
            get { return "Datenbank überprüfen."; }
        }

        /// <param name="Success">Erfolgreiche Überprüfung</param>
        protected void Action(bool Success)
        {
            if (!Success)
            {
                // Messages is declared in DataBaseUtil but never assigned there, so it must be set
                // before a failed check reaches this line.
                throw new System.Exception($"Die Überprüfung der Datenbankstruktur war nicht erfolgreich:{System.Environment.NewLine}{Messages.ToString()}");
            }
        }
    }
}

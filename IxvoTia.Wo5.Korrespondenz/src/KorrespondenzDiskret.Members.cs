using System;

namespace IxvoTia.Wo5.Korrespondenz
{
    /// <summary>
    /// Wandelt ein Objekt in den erwarteten Typ; ist es keiner, wirft der Aufruf (InvalidCastException).
    /// </summary>
    internal static class Cast<T>
    {
        public static T Do(object Value)
        {
            return (T)Value;
        }
    }

    public sealed partial class KorrespondenzDiskret
    {
        /// <summary>
        /// Die Bezeichnung einer eigenen Person (Absender) für den Hinweis "Angelegt durch": die Firma, sonst Vor- und
        /// Nachname.
        /// </summary>
        private string GetEigPersonInfo(int PersonID)
        {
            string Firma = LookUpPersonValue("Firma", PersonID);
            if (!string.IsNullOrWhiteSpace(Firma))
                return Firma;
            return (LookUpPersonValue("VorName", PersonID) + " " + LookUpPersonValue("NachName", PersonID)).Trim();
        }

        private string LookUpPersonValue(string Field, int PersonID)
        {
            object[] Values = this.ObjectBag.DataBaseManager.LookUpValue(Field, "TPerson", "[PersonID] = @param0", null, PersonID);
            return Values != null && Values.Length > 0 && Values[0] != DBNull.Value ? Values[0].ToString() : string.Empty;
        }
    }
}

/*
 * Read-only label/value pair shown as one grid row; Init shows entries from GetDataBaseInfos only
 * when AllowView is null or returns true, and passes imported entries through unfiltered.
 */
using System;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class InfoEintrag
    {
        internal Func<bool> AllowView;
        public InfoEintrag(string Eigenschaft, string Wert, Func<bool> AllowView = null)
        {
            this.Eigenschaft = Eigenschaft;
            this.Wert = Wert;
            this.AllowView = AllowView;
        }

        public string Eigenschaft { get; private set; }
        public string Wert { get; private set; }

        public override string ToString()
        {
            return $"{Eigenschaft}='{Wert}'";
        }
    }
}

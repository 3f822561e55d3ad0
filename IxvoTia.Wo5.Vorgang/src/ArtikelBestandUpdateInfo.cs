/*
 * Builds per-article stock booking entries from order rows and tracks, for each one, a quantity to
 * book next to the original quantity. CreateFromBestellung turns the qualifying rows into
 * instances sorted by internal position, each starting with MengeBuchen equal to Menge. Callers
 * can then edit MengeBuchen, restore or zero whole sets with ResetAll and SetZeroAll, and ask
 * NeedBestandUpdate whether any nonzero quantity remains. MengeBuchen raises PropertyChanged only
 * when its stored value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using IxvoTia.OfficeKit.Shared;
namespace IxvoTia.Wo5.Vorgang
{
    public class ArtikelBestandUpdateInfo : INotifyPropertyChanged
    {
        public static ArtikelBestandUpdateInfo[] CreateFromBestellung(System.Data.DataTable DSBestellung)
        {
            // Rows with a null ArtikelID or Anzahl are skipped here, so the casts below never meet
            // DBNull in those filtered columns.
            System.Data.DataRow[] rows = DSBestellung.Select("NOT(ArtikelID IS NULL) AND NOT(Anzahl IS NULL)");
            if (rows.Length > 0)
            {
                List<ArtikelBestandUpdateInfo> list = new List<ArtikelBestandUpdateInfo>();
                DataColumnParser.ColumnMappingDictionary mapping = DataColumnParser.GetMappingDictionary(DSBestellung);
                foreach (DataRow R in rows)
                {
                    // The unboxing casts require the cells to hold an int and a double exactly;
                    // any other stored type throws InvalidCastException.
                    ArtikelBestandUpdateInfo info = new ArtikelBestandUpdateInfo((int)R[mapping["Artikel"]], (decimal)(double)R[mapping["Anzahl"]],
                        R[mapping["Nummer"]].ToString(), R[mapping["Bezeichnung"]].ToString(), R[mapping["Position"]].ToString(), R[mapping["PositionIntern"]].ToString());
                    list.Add(info);
                }
                // Ordinal comparison sorts digit strings character by character, so "10" comes
                // before "9".
                list.Sort(new Comparison<ArtikelBestandUpdateInfo>(Sort));
                return list.ToArray();
            }
            else
                return new ArtikelBestandUpdateInfo[0];
        }
        private static int Sort(ArtikelBestandUpdateInfo A, ArtikelBestandUpdateInfo B)
        {
            return string.CompareOrdinal(A.PositionIntern, B.PositionIntern);
        }
        public override string ToString()
        {
            return string.Format("{0}: {1} {2}: {3}/{4}", this.Position, this.ArtikelNummer, this.Bezeichnung, this.MengeBuchen, this.Menge);
        }
        public static void ResetAll(IEnumerable<ArtikelBestandUpdateInfo> ArtikelInfos)
        {
            foreach (ArtikelBestandUpdateInfo I in ArtikelInfos)
                I.Reset();
        }
        public static void SetZeroAll(IEnumerable<ArtikelBestandUpdateInfo> ArtikelInfos)
        {
            foreach (ArtikelBestandUpdateInfo I in ArtikelInfos)
                I.SetZero();
        }
        /// <summary>
        /// Stops at the first nonzero entry; an empty sequence yields false.
        /// </summary>
        public static bool NeedBestandUpdate(IEnumerable<ArtikelBestandUpdateInfo> ArtikelInfos)
        {
            foreach(ArtikelBestandUpdateInfo I in ArtikelInfos)
            {
                if(I.MengeBuchen != 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// MengeBuchen starts equal to Menge, so a fresh entry books its full quantity.
        /// </summary>
        public ArtikelBestandUpdateInfo(int ArtikelID, decimal Menge, string ArtikelNummer, string Bezeichnung, string Position, string PositionIntern)
        {
            this.ArtikelID = ArtikelID;
            this.ArtikelNummer = ArtikelNummer;
            this.Bezeichnung = Bezeichnung;
            this.MengeBuchen = this.Menge = Menge;
            this.Position = Position;
            this.PositionIntern = PositionIntern;
        }
        public int ArtikelID { get; private set; }
        public decimal Menge { get; private set; }
        public string ArtikelNummer { get; private set; }
        public string Bezeichnung { get; private set; }
        public string Position { get; private set; }
        public string PositionIntern { get; private set; }
        private decimal _MengeBuchen;
        public decimal? MengeBuchen
        {
            get { return this._MengeBuchen; }
            set
            {
                // A null value counts as zero: if the stored value is 5, assigning null stores 0
                // and notifies, while if it is already 0 nothing happens.
                if((value != null && value != this._MengeBuchen) ||
                    (value == null && this._MengeBuchen != decimal.Zero))
                {
                    this._MengeBuchen = value == null ? decimal.Zero : value.Value;
                    this.OnPropertyChanged("MengeBuchen");
                }
            }
        }

        public void Reset()
        {
            // Goes through the setter, so the change is notified only if the value differs.
            this.MengeBuchen = this.Menge;
        }
        public void SetZero()
        {
            this.MengeBuchen = decimal.Zero;
        }
        
        private void OnPropertyChanged(string PropertyName)
        {
            // Checks for subscribers because the event is null until a handler is attached.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}

/*
 * Books cash-book entries on behalf of other plugins through one string-keyed service entry point,
 * and finds the newest cash book of a type and person up to a month offset. InvokeService
 * dispatches on its first parameter and forwards the whole array to ExtAddEntriesToActual, which
 * books on today or the next unlocked day of this month. When that returns false,
 * ExtAddEntriesToNext books on the first of next month instead. Both open a KassenbuchDiskret,
 * check its lock state, pass the entries to ExtAddEntriesToKB and close it. Initialize must run
 * first, since its stored values feed every KassenbuchDiskret.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

using SimmoTech.Utils.Data;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;

namespace IxvoTia.Wo5.Buchhaltung
{
    /// <summary>
    /// Diese Klasse dient hauptsächlich zum Automatisieren und Abstrahieren des Aufrufs des Kassenbuchs zum Eingeben von Buchungen.
    /// Sie soll eine flexible Plugin-Lösung schaffen für das Eingeben von Kassenbucheinträgen durch Fremdplugins
    /// </summary>
    [ServicePlugin("KIT", "KassenBuchHelpers", "Default")]
    public sealed class KassenBuchHelpers : KITDisposableMarshalByRefObject, IDisposableModalServicePlugin
    {
        #region statische Variablen
        /// <summary>
        /// Key embedded in the data-set file name built by GetDataSetURL.
        /// </summary>
        private const string DataSetKey_KassenbuecherAktuellTest = "AktTest";
        private const string TableName_Kassenbuch = "TKassenBuch";

        internal const string FieldName_KassenBuchID = "KassenBuchID";
        internal const string FieldName_KassenBuchTyp_FixedChoiceID = "KassenBuchTyp_FixedChoiceID";
        internal const string FieldName_DatumStart = "DatumStart";
        internal const string FieldName_PersonID = "PersonID";

        /// <summary>
        /// Typed column references on TKassenBuch used by the filter and sort in GetKassenbuchInfo.
        /// </summary>
        internal static readonly FULLYQUALIFIEDFIELD<DateTime> DatumStart = new FULLYQUALIFIEDFIELD<DateTime>(TableName_Kassenbuch, FieldName_DatumStart);
        internal static readonly FULLYQUALIFIEDFIELD<int> KassenBuchTyp_FixedChoiceID = new FULLYQUALIFIEDFIELD<int>(TableName_Kassenbuch, FieldName_KassenBuchTyp_FixedChoiceID);
        internal static readonly FULLYQUALIFIEDFIELD<int> PersonID = new FULLYQUALIFIEDFIELD<int>(TableName_Kassenbuch, FieldName_PersonID);

        /// <summary>
        /// Sorts newest DatumStart first, so the one-row query in GetKassenbuchInfo yields the
        /// latest matching cash book.
        /// </summary>
        private static SORT Sort_Kassenbuecher = new SORT(new SqlConditionObjectArray<Sorting>(new DESC<DateTime>(DatumStart)));
        #endregion

        #region externe readonly string Wechselbare Schnittstelle
        /// <summary>
        /// Function names expected as the first element of the InvokeService parameters.
        /// </summary>
        const string cAddEntriesToActual = "AddEntriesToActual";
        const string cGetKassenbuchInfo = "GetKassenbuchInfo";

        /// <summary>
        /// Suffix appended to each booking text when the booking lands on a later day than
        /// requested; {0} is the day of the request, e.g. a request on the 15th of March gives " -
        /// Buchung vom 15.03." followed by the two-digit year and " nach Tagesabschluss.".
        /// </summary>
        const string cAnmerkungFormat = " - Buchung vom {0:dd.MM.yy} nach Tagesabschluss.";

        /// <summary>
        /// Matches the layout of the InvokeService parameter array, whose element 0 (the function
        /// name) arrives as CID; DynamicInvoke throws when the count or types differ, so callers
        /// must pass exactly six values in this order.
        /// </summary>
        private delegate bool ExtAddEntriesToActualInvoker(string CID, string Usage, string Direction, int VorgangID, int PersonEigenID, Dictionary<decimal, Dictionary<string, decimal>> Entries);

        /// <summary>
        /// Set by Initialize and handed to every KassenbuchDiskret; null until then.
        /// </summary>
        FrameworksGlobalObjects _ObjectBag;
        PluginInitInfo _PluginInit;
        State _PluginState;

        /// <summary>
        /// Any type other than Normal yields the Zusatz file; e.g. Normal gives the file name
        /// "KIT.KassenbuchDiskret_AktTest.Normal" next to the calling assembly, turned into a grid
        /// data-set URI.
        /// </summary>
        private static string GetDataSetURL(int KBTyp_FixedChoiceID)
        {
            string TypSuffix = string.Empty;
            if (KBTyp_FixedChoiceID == (int)TKassenBuchTyp_FixedChoice.ID.Normal)
                TypSuffix = "Normal";
            else
                TypSuffix = "Zusatz";

            string FileName = string.Format("{0}.{1}_{2}.{3}", "KIT", "KassenbuchDiskret", DataSetKey_KassenbuecherAktuellTest, TypSuffix);
            string FilePath = Path.Combine(OfficeKitHelpers.GetCallerAssemblyFolder(), FileName);
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, FilePath);
        }

        /// <summary>
        /// Finds the cash book of the given type and person with the latest DatumStart at or before
        /// the month offset date and returns it in ResDataRow, or null if none; returns true only
        /// when that DatumStart equals the offset date exactly, so false with a row means an older
        /// cash book covers the date.
        /// </summary>
        public bool GetKassenbuchInfo(out DataRow ResDataRow, int KBTyp_FixedChoiceID, DbManager DbM, int MonthFromNow, int? PersonEigenID)
        {
            DateOffset Offset = new DateOffset();
            Offset.Amount = new TimeSpanExtra(0, MonthFromNow, 0);
            Offset.StartPoint = DateOffset.OffsetStartPoint.Month;
            RELATIVEDATELITERAL RelDate = new RELATIVEDATELITERAL(Offset);

            // Without an explicit person, the global own-data reference setting is used.
            int PersonIdValue = PersonEigenID.HasValue ? PersonEigenID.Value : (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten);

            SqlConditionObject<bool> Condition = new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[]
            {
                new LESSOREQUAL<DateTime>(DatumStart, RelDate),
                new EQUAL<int>(KassenBuchTyp_FixedChoiceID, new LITERAL<int>(KBTyp_FixedChoiceID)),
                new EQUAL<int>(PersonID, new LITERAL<int>(PersonIdValue))
            }));

            bool IsExactMatch = false;
            DataRow FoundRow = null;
            // The session is disposed after the query; the row stays reachable through the
            // returned data set.
            using (DbManager.ITopSession Session = DbManager.CreateTopSession(DbM, GetDataSetURL(KBTyp_FixedChoiceID), Sort_Kassenbuecher))
            {
                // Asks for at most one row, which together with the descending sort is the newest
                // match.
                FastSerializableDataSet DS = Session.GetDataSet(Condition, 1, null);
                if (DS != null && DS.Tables[TableName_Kassenbuch].Rows.Count > 0)
                {
                    FoundRow = DS.Tables[TableName_Kassenbuch].Rows[0];
                    if ((DateTime)FoundRow[FieldName_DatumStart] == Offset.GetResultDateTime())
                        IsExactMatch = true;
                }
            }

            ResDataRow = FoundRow;
            return IsExactMatch;
        }

        //Interface
        public Type PluginType => typeof(IModalServicePlugin);

        /// <summary>
        /// Must be called before InvokeService, because both values are passed on to
        /// KassenbuchDiskret.
        /// </summary>
        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            this._ObjectBag = ObjectBag;
            this._PluginInit = PluginInit;
        }

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqual(this, Testee);
        }
        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }
        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }

        public State PluginState => this._PluginState;

        public RemoteEventHandler AddStateChangedEventHandler()
        {
            return PluginStateHandling.AddStateChangedEventHandler(this);
        }
        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return PluginStateHandling.RemoveStateChangedEventHandler(this, Handler);
        }

        public event PluginStateChangedHandler PluginStateChanged;

        /// <summary>
        /// Params[0] selects the function; for AddEntriesToActual the whole array, name included,
        /// goes to the callback, so it must hold the name, Usage, Direction, VorgangID,
        /// PersonEigenID and the entries dictionary. An unknown name returns OK without doing
        /// anything.
        /// </summary>
        public KitServiceResult InvokeService(params object[] Params)
        {
            if (Params.Length == 0)
                throw new ArgumentException("Kein Aufruf ohne Parameter möglich!");
            if (!(Params[0] is string))
                throw new ArgumentNullException("Erster Parameter muss ein String sein, der die Funktion definiert!");

            switch ((string)Params[0])
            {
                case cGetKassenbuchInfo:
                    throw new Exception("GetKassenbuchInfo ist noch nicht implementiert!");
                case cAddEntriesToActual:
                    // False means today is the last day of the month and already locked; the same
                    // parameters then go to ExtAddEntriesToNext, and OK is returned either way.
                    object RetVal = (new ExtAddEntriesToActualInvoker(this.ExtAddEntriesToActual)).DynamicInvoke(Params);
                    if (RetVal is bool)
                    {
                        if ((bool)RetVal)
                            return KitServiceResult.OK;
                    }
                    else
                        throw new InvalidProgramException("Return-Type of Boolean was expected!");
                    (new ExtAddEntriesToActualInvoker(this.ExtAddEntriesToNext)).DynamicInvoke(Params);
                    break;
            }

            return KitServiceResult.OK;
        }

        #region Callbackmethoden

        /// <summary>
        /// Books into the cash book starting on the first of next month, e.g. a call on the 31st of
        /// March dates the entries on the 1st of April, while the note always names today's date.
        /// Returns true, or throws when the cash book is unloaded, missing, locked, or its first
        /// day is already locked.
        /// </summary>
        bool ExtAddEntriesToNext(string CallId, string Usage, string Direction, int VorgangID, int PersonEigenID, Dictionary<decimal, Dictionary<string, decimal>> Entries)
        {
            string EntryUsageFormat = cAnmerkungFormat;

            DateTime CreateNextMonthDate()
            {
                DateTime NextDateProp = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                return NextDateProp.AddMonths(1);
            }

            DateTime EntrieStart = CreateNextMonthDate(),
                     EntryDate = DateTime.Today;
            //Lade aktuelles Kassenbuch Laden

            object KassenbuchScope = 2;
            // Scope 2 is passed as given to the key factory; ExtAddEntriesToActual uses the same
            // value.
            TypedTableTypedKey<TKassenBuch, int> KBKey = TableKeyCreator.CreateTypedTableKey(typeof(TKassenBuch), KassenbuchScope) as TypedTableTypedKey<TKassenBuch, int>;
            // Every exit path below resets the cursor to Default.
            Cursor.Current = Cursors.WaitCursor;

            KassenbuchDiskret KD = new KassenbuchDiskret(KBKey, new TypedTableTypedKey<TPerson, int>(PersonEigenID), _PluginInit, _ObjectBag, EntrieStart);
            //Fehlerhandling
            if (KD == null)
            {
                Cursor.Current = Cursors.Default;

                throw new Exception("KassenbuchDiskret konnte nicht erzeugt werden. Die Kassenbucheinträge konnten daher nicht gespeichert werden!");
            }
            KassenBuchSperrHelper KBH = KD.GetKassenBuchSperrHelper();

            // The cash book is disposed before throwing so it is not left open.
            if (!KBH.IsDataSetLoaded || !KBH.IsKassenbuchExisting || KBH.IsKassenbuchGesperrt)
            {
                Cursor.Current = Cursors.Default;
                KD.Dispose();

                throw new System.IO.InvalidDataException("Das folgende Kassenbuch befindet sich in einem ungültigem Zustand! Automatisiert können keine Einträge hinzugefügt werden!");
            }

            // The check uses the first day of the next month (EntrieStart).
            if (KBH.IsGesperrt(EntrieStart))
            {
                Cursor.Current = Cursors.Default;
                KD.Dispose();

                throw new System.IO.InvalidDataException("Das folgende Kassenbuch befindet sich in einem ungültigem Zustand! Der erste Tag des Monats darf für die Eingabe noch nicht gesperrt sein!");
            }

            string Anmerkung_Base = string.Format(EntryUsageFormat, EntryDate);

            // On failure the cash book is only disposed; DoClose runs on the success path alone.
            try
            {
                ExtAddEntriesToKB(KD, Anmerkung_Base, EntrieStart, Usage, Direction, VorgangID, PersonEigenID, Entries);
            }
            catch
            {
                KD.Dispose();
                Cursor.Current = Cursors.Default;
                throw;
            }

            KD.DoClose();
            Cursor.Current = Cursors.Default;

            return true;
        }

        /// <summary>
        /// Books into the current cash book on today or, when today is locked by a day close, on
        /// the next unlocked day of the same month with a note naming today. Returns false only
        /// when today is locked and is the last day of the month, which sends InvokeService on to
        /// ExtAddEntriesToNext.
        /// </summary>
        bool ExtAddEntriesToActual(string CallId, string Usage, string Direction, int VorgangID, int PersonEigenID, Dictionary<decimal, Dictionary<string, decimal>> Entries)
        {
            object KassenbuchScope = 2;
            TypedTableTypedKey<TKassenBuch, int> KBKey = TableKeyCreator.CreateTypedTableKey(typeof(TKassenBuch), KassenbuchScope) as TypedTableTypedKey<TKassenBuch, int>;
            Cursor.Current = Cursors.WaitCursor;

            KassenbuchDiskret KD = new KassenbuchDiskret(KBKey, new TypedTableTypedKey<TPerson, int>(PersonEigenID), _PluginInit, _ObjectBag, null);
            //Fehlerhandling
            if (KD == null)
            {
                Cursor.Current = Cursors.Default;

                throw new Exception("KassenbuchDiskret konnte nicht erzeugt werden. Die Kassenbucheinträge konnten daher nicht gespeichert werden!");
            }
            KassenBuchSperrHelper KBH = KD.GetKassenBuchSperrHelper();

            if (!KBH.IsDataSetLoaded || !KBH.IsKassenbuchExisting || KBH.IsKassenbuchGesperrt)
            {
                Cursor.Current = Cursors.Default;
                KD.Dispose();

                throw new System.IO.InvalidDataException("Das aktuelle Kassenbuch befindet sich in einem ungültigem Zustand! Automatisiert können keine Einträge hinzugefügt werden!");
            }

            DateTime EntryDate = DateTime.Today;
            string Anmerkung_Base = string.Empty;
            // IstFalscherMonat is true while the checked day is still in this month; the loop
            // stops at the first unlocked day or when it crosses into next month.
            if (KBH.IsGesperrt(EntryDate))
            {
                bool IstFalscherMonat = true;
                DateTime CheckEntryDate = EntryDate.AddDays(1);
                int CheckIdx = 1;

                // Example: today the 15th locked, the 16th locked, the 17th free, so the loop ends
                // with CheckEntryDate on the 17th and CheckIdx 3.
                while (((IstFalscherMonat = (CheckEntryDate.Month == EntryDate.Month)) == true) && KBH.IsGesperrt(CheckEntryDate))
                {
                    CheckEntryDate = CheckEntryDate.AddDays(1);
                    CheckIdx++;
                }

                // Every remaining day of the month is locked. CheckIdx 1 means today is the last
                // day, e.g. the 31st with the 1st of next month as first check, so false hands
                // over to the next-month booking; a larger value means later days are locked too
                // and the call fails.
                if (!IstFalscherMonat)
                {
                    KD.Dispose();
                    Cursor.Current = Cursors.Default;

                    if (CheckIdx > 1)
                        throw new System.IO.InvalidDataException("Ein automatischer Kassenbucheintrag kann nur auf einen späteren Termin im aktuellen Monat gebucht werden. Eine Buchung im Folgemonat ist nur am letzten Tag des aktuellen Monats möglich.");
                    else
                        return false;
                }

                // Formatted before EntryDate is moved, so the note names the requested day and not
                // the booking day.
                Anmerkung_Base = string.Format(cAnmerkungFormat, EntryDate);

                EntryDate = CheckEntryDate;
            }

            bool RetVal;
            try
            {
                RetVal = ExtAddEntriesToKB(KD, Anmerkung_Base, EntryDate, Usage, Direction, VorgangID, PersonEigenID, Entries);
            }
            catch
            {
                KD.Dispose();
                Cursor.Current = Cursors.Default;
                throw;
            }

            KD.DoClose();
            Cursor.Current = Cursors.Default;

            return RetVal;
        }

        /// <summary>
        /// Adds one entry per inner dictionary item: the outer key is the VAT rate passed as
        /// double, the inner key an optional label appended to Usage in parentheses, the value a
        /// signed amount. Always returns true; an empty dictionary adds nothing.
        /// </summary>
        bool ExtAddEntriesToKB(KassenbuchDiskret KD, string Anmerkung, DateTime EintragsDatum, string Usage, string Direction, int VorgangID, int PersonEigenID, Dictionary<decimal, Dictionary<string, decimal>> Entries)
        {
            string Usage_Base = string.Empty;

            // Continues the cash book's running number, starting at 1 when none is returned; LfdNr
            // is passed by reference, so each entry gets the value AddEntrie leaves for it.
            long? ILfdNr = KD.GenerateNextLfdNrINT(null);
            long LfdNr = ILfdNr.HasValue ? ILfdNr.Value : 1;

            // Called once before the first AddEntrie.
            KD.PrepareForAddingEntries();

            foreach (KeyValuePair<decimal, Dictionary<string, decimal>> MwStEntry in Entries)
            {
                foreach (var Entry in MwStEntry.Value)
                {
                    if (Entry.Key.Length == 0)
                        Usage_Base = Usage;
                    else
                        Usage_Base = Usage + " (" + Entry.Key + ")";
                    // Trim applies before the note is added, so the note keeps its leading " - ";
                    // e.g. Usage "Verkauf", label "Bar" and an empty note give "Verkauf (Bar)".
                    Usage_Base = Usage_Base.Trim() + Anmerkung;

                    // Only the exact string "Einnahme" takes this branch, and any other direction
                    // swaps the columns. The sign picks the column: for Einnahme, 50 gives (50, 0)
                    // and -20 gives (0, 20), so both amounts stay non-negative.
                    if (Direction == "Einnahme")
                        KD.AddEntrie(VorgangID, EintragsDatum, ref LfdNr, Usage_Base, Math.Max(0, Entry.Value), -Math.Min(0, Entry.Value), (double)MwStEntry.Key);
                    else
                        KD.AddEntrie(VorgangID, EintragsDatum, ref LfdNr, Usage_Base, -Math.Min(0, Entry.Value), Math.Max(0, Entry.Value), (double)MwStEntry.Key);
                }
            }

            return true;
        }
        #endregion
        #endregion
    }
}

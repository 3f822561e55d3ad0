/*
 * Reserves the next number of a configured number range and keeps the reservation open until the
 * instance is disposed. A factory builds the group either in-process or through Redirector. It
 * reads the range row inside a transaction on a main connection, waits out any foreign lock stamp,
 * advances the counter and writes it back. It then writes, verifies and clears its own stamp
 * through a second connection, and formats Number from the advanced row. Both connections stay
 * attached to the instance. Dispose ends the main transaction, optionally runs the undo callback,
 * and waits until the new value is readable before releasing the stamp connection.
 */
using System;
using System.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using System.Threading;
using System.Text;
using System.Security.Cryptography;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Security;

namespace IxvoTia.Wo5.Tools
{
    /// <summary>
    /// Subclasses can accept another enum through CanHandleGroupTypeEnum and override GetSelect,
    /// SetNumberStringFromDataRow and UpdateRowToActualNumberGroupValue. GetNumgroup requires a
    /// public parameterless constructor.
    /// </summary>
    public class NumberGroupBase : KITDisposableMarshalByRefObject, IServerObject
    {
        /// <summary>
        /// The first seven members map to TVorgangNummer rows; Kunde, Lieferant and Vertreter map
        /// to TPersonNummer rows. The last three members have no case in GetSelect or
        /// SetNumberStringFromDataRow, so passing them ends in an ArgumentException.
        /// </summary>
        public enum NumberGroupIdentifer
        {
            Lieferschein = 0,
            Angebot,
            Auftragsbestätigung,
            Rechnung,
            Korrekturrechnung,
            Bestellung,
            Kostenschätzung,
            Kunde,
            Lieferant,
            Vertreter,
            PrivateKundenNummer,
            GeschaeftsKundenNummer,
            GeschaeftspartnerNummer,
        }

        /// <summary>
        /// When null, CreateNumberGroupBase builds the group in this process; otherwise this
        /// accessor is asked to run GetNumgroup and return the server object.
        /// </summary>
        public static IServerObjectAccess Redirector;

        /// <summary>
        /// Pause between lock polls in GetInfoAndLock, and poll interval for the waits on the lock
        /// stamp and on the new value.
        /// </summary>
        public const int BlindTimeMS = 500;
        /// <summary>
        /// Prefix shared by most exception messages raised here.
        /// </summary>
        public const string ErrorMessageStart = "Nummernkreis";
        /// <summary>
        /// The range row as read and advanced by GetInfoAndLock. It is assigned only after
        /// formatting and the uniqueness check pass; until then IsNewNumberActive returns false.
        /// </summary>
        private DataRow NumberGroupInfo = null;
        /// <summary>
        /// Optional check that receives the formatted group; a false result rejects the number with
        /// a ConstraintException.
        /// </summary>
        private Predicate<NumberGroupBase> IsUniqueCheck = null;

        #region GetNumberGroup Factory

        public NumberGroupBase() { }
        private delegate NumberGroupBase GetNumgroupDel(Enum NumberGroupType, TypedTableTypedKey<TPerson, int> EigenID,
            Predicate<NumberGroupBase> IsUniqueCheck, Action<NumberGroupBase> UndoAction);

        /// <summary>
        /// MethodInfo of GetNumgroup closed over NumberGroupBase, taken from a delegate so the
        /// redirector can invoke exactly that generic instance.
        /// </summary>
        private static System.Reflection.MethodInfo FactoryMethodInfo = new GetNumgroupDel(GetNumgroup<NumberGroupBase>).Method;
        /// <summary>
        /// Returns null only when GetInfoAndLock yields no row. Otherwise it returns a group
        /// holding open connections, and the caller must dispose it to end the reservation.
        /// </summary>
        public static NumberGroupBase CreateNumberGroupBase(NumberGroupIdentifer NumberGroupType, 
            TypedTableTypedKey<TPerson, int> EigenID, Predicate<NumberGroupBase> IsUniqueCheck, Action<NumberGroupBase> Undo)
        {
            if (Redirector == null)
            {
                return GetNumgroup<NumberGroupBase>(NumberGroupType, EigenID, IsUniqueCheck, Undo);
            }
            else
            {
                return Redirector.GetServerObject<NumberGroupBase>(FactoryMethodInfo,
                    new ParamContainer(NumberGroupType, EigenID, IsUniqueCheck, Undo));
            }
        }

        /// <summary>
        /// The steps run in order: enum check, two connections, GetInfoAndLock, formatting,
        /// uniqueness check. Any exception after the connections exist disposes both and clears the
        /// fields before rethrowing, so a failed call leaves nothing for the caller to release.
        /// </summary>
        [ServerObjectFactory]
        protected static NumGroupType GetNumgroup<NumGroupType>(Enum NumberGroupType, TypedTableTypedKey<TPerson, int> EigenID,
            Predicate<NumberGroupBase> IsUniqueCheck, Action<NumberGroupBase> Undo) where NumGroupType : NumberGroupBase, new()
        {
            NumGroupType Group = new NumGroupType() { IsUniqueCheck = IsUniqueCheck, UndoAction = Undo };
            if (!Group.CanHandleGroupTypeEnum(NumberGroupType.GetType()))
            {
                throw new ArgumentException(ErrorMessageStart + ": NumberGroupType-EnumerationsTyp wird nicht unterstützt!");
            }

            // The main access keeps the transaction holding the advanced counter until Dispose;
            // the helper access writes and clears the lock stamps.
            IDbAccessHelpers MainDbAccess = DbManager.CreateMainDbAccess("NumGrpM");
            Group.DbAccess = MainDbAccess;
            IDbAccessHelpers HelperDbAccess = DbManager.CreateMainDbAccess("NumGrpH");
            Group.DbAccessStamp = HelperDbAccess;
            DataRow NumberGroup;
            try
            {
                NumberGroup = Group.GetInfoAndLock(MainDbAccess, HelperDbAccess, NumberGroupType, EigenID);
                // A null row leaves nothing to reserve, so both accesses are released the same way
                // as in the error path, and null is returned.
                if (NumberGroup == null)
                {
                    MainDbAccess.Dispose();
                    Group.DbAccess = null;
                    try
                    {
                        HelperDbAccess.CloseTransaction(true);
                        HelperDbAccess.Close(true);
                    }
                    catch { }
                    HelperDbAccess.Dispose();
                    Group.DbAccessStamp = null;
                    return null;
                }
                Group.SetNumberStringFromDataRow(NumberGroup, NumberGroupType);
                // Runs after Number is set so the check can read it. The exception is caught
                // below, which releases both connections.
                if (Group.IsUniqueCheck != null && !Group.IsUniqueCheck(Group))
                {
                    throw new ConstraintException(Group.Number + " identifiziert bereits einen anderen Datensatz. Die Nummer muss eindeutig zugeordnet sein");
                }
                Group.NumberGroupInfo = NumberGroup;
            }
            catch
            {
                MainDbAccess.Dispose();
                Group.DbAccess = null;
                try
                {
                    HelperDbAccess.CloseTransaction(true);
                    HelperDbAccess.Close(true);
                }
                catch { }
                HelperDbAccess.Dispose();
                Group.DbAccessStamp = null;
                throw;
            }
            return Group;
        }

        /// <summary>
        /// Requires an exact type match with NumberGroupIdentifer.
        /// </summary>
        protected virtual bool CanHandleGroupTypeEnum(Type GroupTypeEnum)
        {
            return GroupTypeEnum.Equals(typeof(NumberGroupIdentifer));
        }

        #endregion

        #region public members

        public string Number
        {
            get { return _Number; }
        }

        public bool IsEditable
        {
            get
            {
                return _IsEditable;
            }
        }

        private bool _undo = false;

        /// <summary>
        /// When set, Dispose passes false when closing the main transaction, runs UndoAction, and
        /// skips the wait for the new value.
        /// </summary>
        public bool UndoOnDispose
        {
            get { return _undo; }
            set { _undo = value; }
        }

        /// <summary>
        /// Set by the factory. Dispose calls it at most once, after the main transaction is closed,
        /// and clears it when the call returns normally.
        /// </summary>
        protected Action<NumberGroupBase> UndoAction { get; private set; }
        #endregion

        #region protected members

        /// <summary>
        /// Dispatches document ranges by their coding type and person ranges to the plain counter
        /// format.
        /// </summary>
        protected virtual void SetNumberStringFromDataRow(DataRow Row, Enum NumberGroupType)
        {
            if (!(NumberGroupType is NumberGroupIdentifer))
            {
                throw new ArgumentException(ErrorMessageStart + ": NumberGroupType kann nicht interpretiert werden!");
            }

            switch ((NumberGroupIdentifer)NumberGroupType)
            {
                case NumberGroupIdentifer.Lieferschein:
                case NumberGroupIdentifer.Angebot:
                case NumberGroupIdentifer.Auftragsbestätigung:
                case NumberGroupIdentifer.Rechnung:
                case NumberGroupIdentifer.Korrekturrechnung:
                case NumberGroupIdentifer.Bestellung:
                case NumberGroupIdentifer.Kostenschätzung:
                    SetNumberStringFromVorgangNumberRow(Row);
                    break;
                case NumberGroupIdentifer.Kunde:
                case NumberGroupIdentifer.Lieferant:
                case NumberGroupIdentifer.Vertreter:
                    SetNumberStringFromSimpleNumberRow(Row);
                    break;
                default:
                    throw new ArgumentException(ErrorMessageStart + ": NumberGroupType Wert kann nicht interpretiert werden!");
            }
        }

        /// <summary>
        /// Chooses the format from the row's coding type. IsEditable then comes from the Editierbar
        /// column, replacing the true set by the plain path. A DBNull in that column makes the cast
        /// throw.
        /// </summary>
        private void SetNumberStringFromVorgangNumberRow(DataRow Row)
        {
            switch ((TNummerKodierungTyp_FixedChoice.ID)Row[NumberCodingType])
            {
                case TNummerKodierungTyp_FixedChoice.ID.datumskodiert:
                    SetNumberStringFromDateCodedRow(Row);
                    break;
                case TNummerKodierungTyp_FixedChoice.ID.fortlaufend:
                    SetNumberStringFromSimpleNumberRow(Row);
                    break;
                case TNummerKodierungTyp_FixedChoice.ID.fortlaufendMitMonat:
                    SetNumberStringFromDateCodedRow(Row, TNummerKodierungTyp_FixedChoice.ID.fortlaufendMitMonat);
                    break;
                default:
                    throw new ArgumentException(ErrorMessageStart + ": Nummernkreis-Kodierung wird nicht unterstützt!");
            }
            _IsEditable = (bool)Row[EditableFlag];
        }

        /// <summary>
        /// Reads the counter and date already advanced by UpdateRowToActualNumberGroupValue. A null
        /// Aktuell, Maximum or AktuellKodiertesDatum makes the unboxing casts throw.
        /// </summary>
        protected void SetNumberStringFromDateCodedRow(DataRow Row, TNummerKodierungTyp_FixedChoice.ID Type = TNummerKodierungTyp_FixedChoice.ID.datumskodiert)
        {
            string Pre = Row[Prefix] as string;
            string Post = Row[Postfix] as string;
            string NumFormat = Row[NumberFormat] as string;
            int Value = (int)Row[ActualValue];
            int MaxVal = (int)Row[MaxValue];
            string DateTimeFormat = Row[DateFormat] as string;
            DateTime Date = (DateTime)Row[ActualDate];

            _Number = FormatNumberString(Pre, DateTimeFormat, Date, NumFormat, Value, Post, MaxVal);
        }

        /// <summary>
        /// Used for person ranges and for the plain sequential coding; numbers formatted this way
        /// start as editable.
        /// </summary>
        protected void SetNumberStringFromSimpleNumberRow(DataRow Row)
        {
            _IsEditable = true;
            string Pre = Row[Prefix] as string;
            string Post = Row[Postfix] as string;
            string NumFormat = Row[NumberFormat] as string;
            int Value = (int)Row[ActualValue];
            int MaxVal = (int)Row[MaxValue];
            _Number = FormatNumberString(Pre, NumFormat, Value, Post, MaxVal);
        }

        /// <summary>
        /// With a null NumFormat, the counter is zero-padded to ceil(log10(MaxValue)) digits. For
        /// MaxValue 9999, log10 is about 3.9999, giving four zeros, so 42 prints as 0042. For
        /// MaxValue 1000, log10 is exactly 3, giving three zeros.
        /// </summary>
        public static string FormatNumberString(string Pre, string DateTimeFormat, DateTime Date, string NumFormat, int Value, string Post, int MaxValue)
        {
            if (NumFormat == null)
            {
                NumFormat = new string('0', (int)Math.Ceiling(Math.Log10((double)MaxValue)));
            }
            if (DateTimeFormat == null)
            {
                // In .NET "MM" means month, so this fallback yields year followed by two-digit
                // month.
                DateTimeFormat = "yyyyMM";
            }
            // Order is prefix, date text, counter, postfix. For example, Pre "A", the default date
            // format, Value 7 and format "000" give A, then the yyyyMM text, then 007; a null
            // prefix or postfix adds nothing.
            return new StringBuilder()
                .Append(Pre == null ? string.Empty : Pre)
                .Append(Date.ToString(DateTimeFormat))
                .Append(Value.ToString(NumFormat))
                .Append(Post == null ? string.Empty : Post)
                .ToString();
        }

        /// <summary>
        /// Same as the date overload without the date part. For example, Pre "K", MaxValue 99999,
        /// Value 42 and no format give K00042.
        /// </summary>
        public static string FormatNumberString(string Pre, string NumFormat, int Value, string Post, int MaxValue)
        {
            if (NumFormat == null)
            {
                NumFormat = new string('0', (int)Math.Ceiling(Math.Log10((double)MaxValue)));
            }
            return new StringBuilder()
                .Append(Pre == null ? string.Empty : Pre)
                .Append(Value.ToString(NumFormat))
                .Append(Post == null ? string.Empty : Post)
                .ToString();
        }

        /// <summary>
        /// Performs the whole reservation. On success, the main connection and its transaction stay
        /// open with the updated row, and the helper keeps an open transaction in which the stamp
        /// was cleared; Dispose closes both. On any exception, the main transaction is closed with
        /// false and the main connection is closed with the flag Open returned.
        /// </summary>
        private DataRow GetInfoAndLock(IDbAccessHelpers MainDbAccess, IDbAccessHelpers HelperDbAccess, Enum NumberGroupType, TypedTableTypedKey<TPerson, int> EigenID)
        {
            bool CloseMainConnection = MainDbAccess.Open();
            MainDbAccess.OpenTransaction();
            try
            {
                string Select, Where;
                // Also sets NumberGroupID, the key the stamp helpers use, so this must run before
                // IsLocked.
                GetSelect(NumberGroupType, EigenID.TypedKey, out Select, out Where, out NumberGroupID);

                DataTable NumberGroupTable = new DataTable();
                MainDbAccess.FillTable(NumberGroupTable, Select + Where, new object[] { EigenID.TypedKey });
                // Exactly one range row must match; zero or several rows abort the reservation.
                if (NumberGroupTable.Rows.Count != 1)
                {
                    throw new InvalidOperationException(ErrorMessageStart + ": Kein passender Nummernkreis gefunden!");
                }
                DataRow InfoRow = NumberGroupTable.Rows[0];

                bool CloseHelperConnection = HelperDbAccess.Open();
                try
                {
                    #region Anstehender Update

                    // Polls while a fresh foreign stamp exists. After the fourth wait of
                    // BlindTimeMS, about two seconds in total, a lock that is still present
                    // throws.
                    int Tries = 0;
                    while (IsLocked(HelperDbAccess))
                    {
                        if (Tries > 3)
                        {
                            throw new DbAccessHelpers.DbAccessHelperException(ErrorMessageStart + ": Nummernkreis ist wegen Konkurrenzzugriff gerade gesperrt!");
                        }
                        WaitBlindTime(true);
                        Tries++;
                    }

                    try
                    {
                        // Advances the counter in memory. A wrongly typed or null column surfaces
                        // as InvalidCastException and is rethrown as a DataException naming the
                        // range type.
                        UpdateRowToActualNumberGroupValue(InfoRow);
                    }
                    catch (InvalidCastException)
                    {
                        throw new DataException(
                            string.Format("{1}: Die Daten des verwendeten Nummernkreis ({2}) enthalten Fehler!{0}Bitte überprüfen Sie die aktuellen Einstellungen des Nummernkreises!",
                            Environment.NewLine, ErrorMessageStart, NumberGroupType, NumberGroupID));
                    }

                    // Ensures the row is pending an update, so the write-back below really stores
                    // the new counter.
                    if (InfoRow.RowState != DataRowState.Modified)
                    {
                        throw new InvalidOperationException(
                            string.Format("{0}: Fehler bei Verarbeitung des Nummernkreises - RowState == {1}", ErrorMessageStart, InfoRow.RowState));
                    }
                    bool failed = false;

                    // Writes the row back using Select as the adapter statement. Any row status
                    // other than Continue sets failed and skips the remaining rows.
                    MainDbAccess.UpdateDataTable(NumberGroupTable, Select, delegate(object sender, DbAccessHelpers.KITRowUpdatedEventArgs Args)
                    {
                        if (Args.EventArgs.Status != UpdateStatus.Continue)
                        {
                            failed = true;
                            Args.EventArgs.Status = UpdateStatus.SkipAllRemainingRows;
                        }
                    });

                    if (failed)
                        throw new DbAccessHelpers.DbAccessHelperException(
                        string.Format("{0}: Konkurrenz Schreibzugriff bei erstellen der Transaktion.", ErrorMessageStart));

                    #endregion

                    // The stamp is written only after the counter write succeeded, using a fresh
                    // random ID and a whole-second time.
                    DoLock(HelperDbAccess);

                    int HelperTimeout = 10;   //Sollte MainDbAccess LazyWrite sein, soll ~ 10 Sekunden auf Freigabe gewartet werden.
                    // Polls the main connection every BlindTimeMS, up to HelperTimeout, until it
                    // reads back exactly the stamp just written; if it never does, the reservation
                    // fails.
                    if (!DbAccessHelpers.MainDbWaitLazyWrite(HelperTimeout, () => LockIsActive(MainDbAccess), BlindTimeMS))
                    {
                        throw new DbAccessHelpers.DbAccessHelperException(
                            string.Format("{0}: Nummernkreis Lock fehlgeschlagen: Geschriebener Lock kann nicht gelesen werden!", ErrorMessageStart));
                    }

                    // The stamp is cleared inside a helper transaction that stays open; Dispose
                    // closes that transaction only after the new value is visible.
                    HelperDbAccess.OpenTransaction();
                    try
                    {
                        FreeLock(HelperDbAccess);
                    }
                    catch
                    {
                        HelperDbAccess.CloseTransaction(true);
                        throw new DbAccessHelpers.DbAccessHelperException(
                            string.Format("{0}: Nummernkreis Lock fehlgeschlagen: Access-Datenaktualisierung war zu langsam!", ErrorMessageStart));
                    }

                    CloseHelperConnection = false;  //markiere abarbeitung sauber beendet. Schließe offene Db-Verbindung vor diesem Punkt in catch ab!
                }
                finally
                {
                    // Close gets false after success, which leaves the helper for Dispose;
                    // otherwise it gets the flag Open returned.
                    HelperDbAccess.Close(CloseHelperConnection);
                }

                // Kept so IsNewNumberActive can re-read the same row.
                this.Select = Select;
                return InfoRow;
            }
            catch
            {
                MainDbAccess.CloseTransaction(false);
                MainDbAccess.Close(CloseMainConnection);
                throw;
            }
        }

        /// <summary>
        /// If the stored value already equals Maximum, counting restarts from Start. IncrementValue
        /// is then added, and a result above Maximum wraps to Start plus the increment. With Start
        /// 0, increment 1 and Maximum 99: 98 becomes 99, and 99 becomes 1. With increment 5: 97
        /// gives 102, which exceeds 99, so the result is 5.
        /// </summary>
        protected virtual void UpdateRowToActualNumberGroupValue(DataRow ResultRow)
        {
            DataTable Table = ResultRow.Table;
            DataColumn ActualValueColumn = Table.Columns[ActualValue];
            int Value = (int)ResultRow[ActualValueColumn];
            // The column must hold a byte: unboxing to byte fails with InvalidCastException for
            // any other stored type.
            int IncrVal = (byte)ResultRow[IncrementValue];
            // Maximum and the coding type are optional columns; without them the range runs up to
            // int.MaxValue and counts as plain sequential.
            int MaxVal = Table.Columns.Contains(MaxValue) ? (int)ResultRow[MaxValue] : int.MaxValue;
            TNummerKodierungTyp_FixedChoice.ID CodingType = (TNummerKodierungTyp_FixedChoice.ID)(Table.Columns.Contains(NumberCodingType) ? (int)ResultRow[NumberCodingType] : (int)TNummerKodierungTyp_FixedChoice.ID.fortlaufend);

            if (Value == MaxVal)
            {
                Value = (int)ResultRow[StartValue];
            }
            Value += IncrVal;
            if (Value > MaxVal)
            {
                Value = (int)ResultRow[StartValue] + IncrVal;
            }
            switch (CodingType)
            {
                case TNummerKodierungTyp_FixedChoice.ID.datumskodiert:
                case TNummerKodierungTyp_FixedChoice.ID.fortlaufendMitMonat:
                    object ActualDateObj = ResultRow[ActualDate];
                    DateTime NewDate = DateTime.Today;
                    DateTime ActDate = ActualDateObj is DateTime ? (DateTime)ActualDateObj : NewDate;
                    // A stored date later than today is reported. Retry aborts through
                    // AbortException; every other choice continues with the stored date, so the
                    // date never moves backwards.
                    if (DateTime.Compare(NewDate, ActDate) < 0)
                    {
                        switch (ErrorHandler.ShowError(string.Format(
                            "Inkonsistente Datumsangaben:{0}Der letzte Datumskodierte Eintrag für den aktuellen Nummernkreis hatte ein späteres Datum als Ihr aktuelles Systemdatum:{0}Letztes Datum:   {1}{0}Aktuelles Datum: {2}{0}Einer der beiden Datumswerte muss Fehlerhaft sein. Bitte prüfen Sie Ihr System-Datum.{0}{0}Um die Kontinuität des Nummernkreises zu gewährleisten, muss mit dem höheren Datum fortgefahren werden. Sie erhalten diese Fehlermeldung bis zu dem Zeitpunkt, zu dem das aktuelle Datum wieder höher ist als das letzte Datum.{0}Dies wird als Standard Lösung angewendet.{0}Alternativ können Sie den Nummernkreis neu definieren. Hierbei sollten Sie ein geändertes Prefix verwenden, um doppelte Nummernvergabe auszuschließen.",
                            Environment.NewLine, ActDate, NewDate), "Nummernkreis: Datumsfehler"))
                        {
                            case ErrorHandler.ErrorHandlingResults.Retry:
                                throw new ErrorHandler.AbortException();
                            case ErrorHandler.ErrorHandlingResults.Ignore:
                                break;
                        }

                        NewDate = ActDate;
                    }
                    if (CodingType == TNummerKodierungTyp_FixedChoice.ID.datumskodiert)
                    {
                        // NewDate is never earlier than ActDate at this point, so this is true
                        // exactly on a new month or year. For example, December to January of the
                        // next year passes the year test and restarts the counter at Start plus
                        // the increment. fortlaufendMitMonat keeps counting across months.
                        if (NewDate.Year > ActDate.Year || NewDate.Month > ActDate.Month) // bei Datumswechsel startet die Zählung neu
                        {
                            Value = (int)ResultRow[StartValue] + IncrVal;
                        }
                    }
                    // Stores the date the number is later formatted with.
                    ResultRow[ActualDate] = NewDate;
                    break;
                case TNummerKodierungTyp_FixedChoice.ID.fortlaufend:
                default:
                    // Plain sequential ranges clear the date column when the table has one.
                    if (Table.Columns.Contains(ActualDate))
                    {
                        ResultRow[ActualDate] = DBNull.Value;
                    }
                    break;
            }
            ResultRow[ActualValueColumn] = Value;
        }

        /// <summary>
        /// true sleeps the thread for BlindTimeMS; false hands the same duration to
        /// MainDbWaitLazyWrite.
        /// </summary>
        private static void WaitBlindTime(bool waitAllDbTypes)
        {
            if (!waitAllDbTypes)
            {
                DbAccessHelpers.MainDbWaitLazyWrite(BlindTimeMS);
            }
            else
            {
                System.Threading.Thread.Sleep(BlindTimeMS);
            }
        }


        /// <summary>
        /// Column names of the range tables read and written by the methods above.
        /// </summary>
        protected const string StartValue = "Start";
        protected const string MaxValue = "Maximum";
        protected const string IncrementValue = "IncrementValue";
        protected const string PersonEigenID = "PersonID";
        protected const string ActualValue = "Aktuell";
        protected const string NumberFormat = "NummerFormat";
        protected const string Prefix = "PraeFix";
        protected const string Postfix = "PostFix";
        protected const string NumberCodingType = "NummerKodierungTyp_FixedChoiceID";
        protected const string DateFormat = "DateFormat";
        protected const string ActualDate = "AktuellKodiertesDatum";
        protected const string EditableFlag = "Editierbar";

        /// <summary>
        /// Builds the range query and the lock key. An EigenID of -1 selects by type only; any
        /// other value also filters on PersonID. For example, Kunde with EigenID 5 gives SELECT *
        /// FROM the TPersonNummer table WHERE ([PersonTyp_FixedChoiceID]=Kunde id) AND
        /// ([PersonID]=5), and NumberGroupID NumberGroup.table(Kunde,5).
        /// </summary>
        protected virtual void GetSelect(Enum NumberGroupType, int EigenID, out string Select, out string Where, out string NumberGroupID)
        {
            string TableName, PrimaryKeyName;
            string UserFriendlyNumberGroupName = NumberGroupType.ToString();
            // The name is read before the type check, but any enum other than NumberGroupIdentifer
            // throws, so subclasses using their own enum must override this method.
            if (!(NumberGroupType is NumberGroupIdentifer))
            {
                throw new ArgumentException(ErrorMessageStart + ": NumberGroupType konnte nicht verarbeitet werden!");
            }

            switch ((NumberGroupIdentifer)NumberGroupType)
            {
                case NumberGroupIdentifer.Angebot:
                    TableName = new TVorgangNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", VorgangTypeConditionField, (int)TVorgangTyp_FixedChoice.ID.Angebot_netto);
                    break;
                case NumberGroupIdentifer.Kostenschätzung:
                    TableName = new TVorgangNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", VorgangTypeConditionField, (int)TVorgangTyp_FixedChoice.ID.Kostenschätzung_netto);
                    break;
                case NumberGroupIdentifer.Auftragsbestätigung:
                    TableName = new TVorgangNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", VorgangTypeConditionField, (int)TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_netto);
                    break;
                case NumberGroupIdentifer.Rechnung:
                    TableName = new TVorgangNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", VorgangTypeConditionField, (int)TVorgangTyp_FixedChoice.ID.Rechnung_netto);
                    break;
                case NumberGroupIdentifer.Lieferschein:
                    TableName = new TVorgangNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", VorgangTypeConditionField, (int)TVorgangTyp_FixedChoice.ID.Lieferschein);
                    break;
                case NumberGroupIdentifer.Korrekturrechnung:
                    TableName = new TVorgangNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", VorgangTypeConditionField, (int)TVorgangTyp_FixedChoice.ID.Korrekturrechnung_netto);
                    break;
                case NumberGroupIdentifer.Bestellung:
                    TableName = new TVorgangNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", VorgangTypeConditionField, (int)TVorgangTyp_FixedChoice.ID.Bestellung_netto);
                    break;
                case NumberGroupIdentifer.Kunde:
                    TableName = new TPersonNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", PersonTypeConditionField, (int)TPersonTyp_FixedChoice.ID.Kunde);
                    break;
                case NumberGroupIdentifer.Lieferant:
                    TableName = new TPersonNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", PersonTypeConditionField, (int)TPersonTyp_FixedChoice.ID.Lieferant);
                    break;
                case NumberGroupIdentifer.Vertreter:
                    TableName = new TPersonNummer().Name;
                    PrimaryKeyName = string.Format("[{0}]={1}", PersonTypeConditionField, (int)TPersonTyp_FixedChoice.ID.Vertreter);
                    break;
                default:
                    throw new ArgumentException(ErrorMessageStart + ": Gegebener NumberGroupType wird nicht unterstützt!");
            }

            Select = string.Format("SELECT * FROM {0}", TableName);
            Where = string.Format(EigenID == -1 ? " WHERE ({0})" : " WHERE ({0}) AND ([{1}]={2})",
                                    PrimaryKeyName, PersonEigenID, EigenID);
            NumberGroupID = string.Format("{0}.{1}({2},{3})", SettingBaseName, TableName, UserFriendlyNumberGroupName, EigenID);
        }
        #endregion

        #region IDispose
        /// <summary>
        /// Order matters. The main transaction closes first, then the undo callback runs. Unless
        /// undoing, the stamp connection then polls until it reads the row as NumberGroupInfo holds
        /// it, and only afterwards ends its transaction. Errors from closing are swallowed. A
        /// timeout propagates, but the finally block still releases the stamp connection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose all managed resources.
                    if (DbAccess != null)
                    {
                        try
                        {
                            // The flag is true unless UndoOnDispose was set.
                            DbAccess.CloseTransaction(!_undo);
                        }
                        catch { }
                        try
                        {
                            DbAccess.Close(true);
                        }
                        catch { }

                        // Runs only after the main transaction has been closed with false.
                        if (_undo && UndoAction != null)
                        {
                            try
                            {
                                UndoAction(this);
                                UndoAction = null;
                            }
                            catch { }
                        }

                        DbAccess.Dispose();
                        DbAccess = null;
                    }

                    if (DbAccessStamp != null)
                    {
                        try
                        {
                            // Uses the same timeout value and interval as the lock check in
                            // GetInfoAndLock; this step is skipped when undoing.
                            if (!_undo && !DbAccessHelpers.MainDbWaitLazyWrite(10, () => IsNewNumberActive(DbAccessStamp), BlindTimeMS))
                            {
                                throw new TimeoutException(
                                    string.Format("Die neue Nummer wurde im aktuellen Nummernkreis reserviert." +
                                    "{0}Diese Reservierung konnte jedoch innerhalb vertretbarer Zeit" +
                                    "{0}nicht wieder aus der Datenbank gelesen werden." +
                                    "{0}" +
                                    "{0}Vermutlich war die Wartezeit jedoch lang genug um Folge-Probleme zu verhindern." +
                                    "{0}" +
                                    "{0}Wir empfehlen dennoch einen Neustart und eine Überprüfung" +
                                    "{0}der zuletzt vergebenen Nummern im aktuellen Bereich," +
                                    "{0}sowie der Einstellungen des zugehörigen Nummernkreises.", Environment.NewLine));
                            }
                        }
                        finally
                        {
                            try
                            {
                                // Ends the helper transaction opened in GetInfoAndLock, in which
                                // the stamp was cleared.
                                DbAccessStamp.CloseTransaction(true);
                            }
                            catch { }
                            try
                            {
                                DbAccessStamp.Close(true);
                            }
                            catch { }
                            DbAccessStamp.Dispose();
                            DbAccessStamp = null;
                        }
                    }
                }
            }
            base.Dispose(disposing);
        }
        #region unmged fields
        private const string VorgangTypeConditionField = "VorgangTyp_FixedChoiceID";
        private const string PersonTypeConditionField = "PersonTyp_FixedChoiceID";
        private string Select;
        private string _Number;
        protected bool _IsEditable = false;

        private const string SettingBaseName = "NumberGroup";

        private IDbAccessHelpers DbAccess;
        private IDbAccessHelpers DbAccessStamp;
        private bool disposed;

        #endregion
        #region Stamp

        /// <summary>
        /// Lock key built by GetSelect, shared by every instance that reserves from the same range.
        /// </summary>
        string NumberGroupID;
        /// <summary>
        /// Random 20-byte ID of the stamp this instance wrote; DoLock sets it and FreeLock resets
        /// it to null.
        /// </summary>
        byte[] UniqueId;
        const int LockTimeout = 60;   //seconds! danach ignorieren
        /// <summary>
        /// Time of the stamp, cut to whole seconds.
        /// </summary>
        DateTime LockTimeStamp = DateTime.MinValue;

        /// <summary>
        /// A stamp counts as a foreign active lock only when it was written within the last
        /// LockTimeout seconds, carries an ID, and that ID differs from this instance's. For
        /// example, a stamp 70 seconds old is ignored.
        /// </summary>
        private bool IsLocked(IDbAccessHelpers Db)
        {
            DateTime WriteDbTime;
            byte[] WriteID;
            TNummerLocking.GetDbTimeStamp(Db, NumberGroupID, out WriteDbTime, out WriteID);

            if (DateTime.Now.Subtract(TimeSpan.FromSeconds(LockTimeout)) > WriteDbTime ||
                (WriteID == null || CryptingHelpers.ByteArraysEqual(WriteID, UniqueId)))
            {
                return false;
            }
            return true;
        }

        private void DoLock(IDbAccessHelpers Db)
        {
            UniqueId = new byte[20];    //repräsentiert 160 Bit
            using (RandomNumberGenerator r = RandomNumberGenerator.Create())
            {
                r.GetBytes(UniqueId);
            }
            LockTimeStamp = DateTime.Now;
            // Drops sub-second ticks so the whole-second comparison in LockIsActive can match the
            // stored time.
            LockTimeStamp = new DateTime(LockTimeStamp.Year, LockTimeStamp.Month, LockTimeStamp.Day, LockTimeStamp.Hour, LockTimeStamp.Minute, LockTimeStamp.Second);
            TNummerLocking.SetDbTimeStamp(Db, NumberGroupID, LockTimeStamp, UniqueId);
        }

        /// <summary>
        /// True only when the stamp read back has the same day, the same whole second and the same
        /// ID as the one DoLock wrote.
        /// </summary>
        private bool LockIsActive(IDbAccessHelpers Db)
        {
            DateTime WriteDbTime;
            byte[] WriteID;
            TNummerLocking.GetDbTimeStamp(Db, NumberGroupID, out WriteDbTime, out WriteID);


            if (WriteDbTime.Date == LockTimeStamp.Date)
            {
                if (Math.Floor(WriteDbTime.TimeOfDay.TotalSeconds) == Math.Floor(LockTimeStamp.TimeOfDay.TotalSeconds) &&
                    (WriteID != null && CryptingHelpers.ByteArraysEqual(WriteID, UniqueId)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The stored MinValue time is older than any LockTimeout window, so IsLocked treats the
        /// range as free afterwards.
        /// </summary>
        private void FreeLock(IDbAccessHelpers Db)
        {
            UniqueId = null;
            LockTimeStamp = DateTime.MinValue;
            TNummerLocking.SetDbTimeStamp(Db, NumberGroupID, DateTime.MinValue, null);
        }

        /// <summary>
        /// Re-reads the range row by the value of its first column and compares every column with
        /// NumberGroupInfo; any difference means the advanced value is not yet visible. A missing
        /// or duplicated row throws DataException.
        /// </summary>
        private bool IsNewNumberActive(IDbAccessHelpers Db)
        {
            if (NumberGroupInfo == null || string.IsNullOrEmpty(Select))
            {
                return false;
            }

            DataTable nummerntable = new DataTable();
            Db.FillTable(nummerntable, string.Format("{0} WHERE [{1}]={2}", Select, NumberGroupInfo.Table.Columns[0].ColumnName, NumberGroupInfo[0]));

            if (nummerntable.Rows.Count != 1)
                throw new DataException("Fehler in Struktur des Nummerngruppen Tables!");

            DataRow RowFromDb = nummerntable.Rows[0];

            foreach (DataColumn col in nummerntable.Columns)
            {
                if (!NumberGroupInfo[col.ColumnName].Equals(RowFromDb[col]))
                    return false;
            }
            return true;
        }

        #endregion
        #endregion
    }
}

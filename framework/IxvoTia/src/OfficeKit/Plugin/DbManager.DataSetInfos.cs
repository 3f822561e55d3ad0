using System;
using System.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;

namespace IxvoTia.OfficeKit.Plugin
{
    // Teil von DbManager: Meldungsempfänger und Ladeinformationen eines DataSets.
    public abstract partial class DbManager
    {
        /// <summary>Wie ein DataSet nach seinen Ladeinformationen geladen wird.</summary>
        public enum GetDataSetMode
        {
            /// <summary>Alle Zeilen der Haupttabelle.</summary>
            All,
            /// <summary>Die ersten N Zeilen der Haupttabelle.</summary>
            TopN,
            /// <summary>Eine Seite von Zeilen der Haupttabelle.</summary>
            Paging,
        }

        /// <summary>
        /// Eine Tabelle des DataSets mit der Abfrage, die sie lädt. In der Abfrage steht "{1}" für
        /// die Bedingung der Haupttabelle, "{0}" für die eigene Einschränkung (Restriction).
        /// </summary>
        [Serializable]
        public sealed class DataSetTableInfo
        {
            public DataSetTableInfo(DataTable Table, string Select)
                : this(Table, Select, null)
            {
            }

            public DataSetTableInfo(DataTable Table, string Select, SqlConditionObject<bool> Restriction)
            {
                this.Table = Table;
                this.Select = Select;
                this.Restriction = Restriction;
            }

            /// <summary>Die leere Tabelle (Name, Namespace und erweiterte Eigenschaften).</summary>
            public DataTable Table { get; private set; }
            public string Select { get; private set; }
            public SqlConditionObject<bool> Restriction { get; private set; }
        }

        /// <summary>Eine Beziehung zwischen zwei Tabellen des DataSets (über die Spalten-Ordinalzahlen).</summary>
        [Serializable]
        public sealed class DataSetRelationInfo
        {
            public DataSetRelationInfo(string RelationName, DataTable ParentTable, DataTable ChildTable, int ParentKeyOrdinal, int ChildKeyOrdinal)
            {
                this.RelationName = RelationName;
                this.ParentTableName = ParentTable.TableName;
                this.ChildTableName = ChildTable.TableName;
                this.ParentKeyOrdinal = ParentKeyOrdinal;
                this.ChildKeyOrdinal = ChildKeyOrdinal;
            }

            public string RelationName { get; private set; }
            public string ParentTableName { get; private set; }
            public string ChildTableName { get; private set; }
            public int ParentKeyOrdinal { get; private set; }
            public int ChildKeyOrdinal { get; private set; }
        }

        /// <summary>
        /// Die Ladeinformationen eines DataSets: Tabellen mit ihren Abfragen, Beziehungen, die
        /// Bedingung der Haupttabelle und die Abfrage für die Anzahl der Zeilen ("{0}" = Bedingung).
        /// Die GN_-Namen sind die Gruppen-Namen von ColumnAnalysisRegex, mit dem sich die Felder
        /// einer Abfrage (erweiterte Eigenschaft EP_Select der Tabelle) zerlegen lassen.
        /// </summary>
        [Serializable]
        public sealed class DataSetInfos
        {
            public DataSetInfos(DataSetTableInfo[] Tables, DataSetRelationInfo[] Relations)
            {
                this.Tables = Tables;
                this.Relations = Relations;
            }

            public DataSetTableInfo[] Tables { get; private set; }
            public DataSetRelationInfo[] Relations { get; private set; }
            public SqlConditionObject<bool> MainCondition { get; set; }
            public string GetCountCommand { get; set; }
            public GetDataSetMode Mode { get; set; }

            public string ColumnAnalysisRegex { get; set; }
            public string GN_FieldAlias { get; set; }
            public string GN_FieldTable { get; set; }
            public string GN_FieldName { get; set; }
            public string EP_Select { get; set; }
        }

        /// <summary>
        /// Ein Empfänger für die Meldungen des Datenzugriffs (auch aus einer anderen AppDomain).
        /// Er erhält Fehler immer, andere Meldungen, wenn ihre Art eine der gewünschten enthält.
        /// </summary>
        public sealed class DbCallbackMessage : KITDisposableMarshalByRefObject
        {
            public delegate void MessageHandler(int ID, KitMessage Message);

            private MessageHandler Handler;
            private readonly KitMessageType Types;

            public DbCallbackMessage(object Owner, MessageHandler Handler, KitMessageType Types)
            {
                this.Owner = Owner;
                this.Handler = Handler;
                this.Types = Types;
            }

            public object Owner { get; private set; }

            public void SendMessage(int ID, KitMessage Message)
            {
                var handler = Handler;
                if (handler == null || Message == null)
                    return;
                if (Message.IsErrorMessage || (Message.Type & Types) != 0)
                    handler(ID, Message);
            }

            public void OnDbMessage(int ID, DbAccessHelpers.DbMessage Message)
            {
                try
                {
                    SendMessage(ID, Message);
                }
                catch (System.Runtime.Remoting.RemotingException)
                {
                    // Der Empfänger ist nicht mehr erreichbar; der Datenzugriff geht weiter.
                    Handler = null;
                }
            }

            /// <summary>Meldet die Empfänger für die Meldungen des Datenzugriffs an.</summary>
            public static void AttachToDbMessages(DbCallbackMessage[] CallbackHandler, IDbAccessHelpers Db)
            {
                if (CallbackHandler == null || Db == null)
                    return;
                foreach (var cb in CallbackHandler)
                    if (cb != null)
                        Db.Message += cb.OnDbMessage;
            }

            public static void DetachFromDbMessages(DbCallbackMessage[] CallbackHandler, IDbAccessHelpers Db)
            {
                if (CallbackHandler == null || Db == null)
                    return;
                foreach (var cb in CallbackHandler)
                    if (cb != null)
                        Db.Message -= cb.OnDbMessage;
            }

            protected override void Dispose(bool disposing)
            {
                Handler = null;
                Owner = null;
                base.Dispose(disposing);
            }
        }
    }
}

/*
 * Opens a numbered session row in the temp-id session table through IDbAccessHelpers and removes
 * that row on Dispose. The constructor takes the current maximum session number plus one and
 * inserts it with a creation timestamp, retrying on failure. ID then holds that number.
 */
using System;

namespace IxvoTia.OfficeKit.Data
{
    public sealed class TempTableSession : IDisposable
    {


        #region empty/static values for temp table initialization

        public const string TempTableName = "TTempId";
        public const string SessionID = "SessionID";
        public const string TableID = "WorkTableID";
        public const string TempResultID = "ResultID";

        public const string TempTableSessionsName = "TTempIdSession";
        public const string TempTableSessionsID = "SessionID";
        public const string TempTableCreationTS = "Erstellt";

        #endregion

        public static TempTableSession RequestSession(IDbAccessHelpers Db)
        {
            return new TempTableSession(Db);
        }

        private bool disposed = false;
        private IDbAccessHelpers Db;

        private TempTableSession(IDbAccessHelpers Db)
        {
            this.Db = Db;
            InitSession();
        }

        private void InitSession()
        {
            if (this.ID > 0)
                return;
            

            string Query;
            Query = string.Format("SELECT MAX([{0}]) FROM [{1}]", SessionID, TempTableSessionsName);
            

            int rowsAffected = 0;

            int attempts = 0;

            int sessionId = 0;

            Exception exObject = null;


            do
            {
                object maxSessionId = Db.ExecuteScalarExt(Query);

                // A result that is not an int, such as the null from an empty table, starts
                // numbering at 1.
                sessionId = (maxSessionId is int ? (int)maxSessionId : 0) + 1;

                // The timestamp is the local time, written as a #MM/dd/yyyy HH:mm:ss# date
                // literal.
                string InsertQuery = string.Format("INSERT INTO [{1}] ([{0}],[{3}]) VALUES ({2},#{4:MM\\/dd\\/yyyy HH:mm:ss}#)",
                        SessionID,
                        TempTableSessionsName,
                        sessionId,
                        TempTableCreationTS,
                        DateTime.Now
                    );

                // A failing insert is remembered and followed by a 50 ms pause before the maximum
                // is read again. The body runs at most six times, as attempts goes from 0 to 5;
                // exceptions from ExecuteScalarExt are not caught here.
                try
                {
                    rowsAffected = Db.ExecuteQueryExt(InsertQuery);
                }
                catch (Exception ex)
                {
                    exObject = ex;
                    System.Threading.Thread.Sleep(50);
                }


                if (rowsAffected >= 1)
                {
                    break;
                }

            } while (attempts++ < 5);

            // The last caught insert exception, if any, becomes the inner exception.
            if (rowsAffected < 1)
                throw new Exception("TempTable-Session konnte nicht erzeugt werden!", exObject);

            this.ID = sessionId;
        }

        public int ID { get; private set; }

        public void Dispose()
        {
            // The disposed flag makes repeated calls do nothing; ExitSession runs before the flag
            // is set, because it checks the flag too.
            if (!disposed)
            {
                this.ExitSession();
                this.Db = null;
                this.disposed = true;
            }
        }

        private void ExitSession()
        {
            if ((this.Db != null) && (!this.disposed))
            {
                string ResetSessionQuery = string.Format(
                    "DELETE FROM [{0}] WHERE [{1}]={2}",
                    TempTableSessionsName,
                    SessionID, this.ID);

                this.Db.ExecuteQueryExt(ResetSessionQuery);
            }
        }

      
    }
}

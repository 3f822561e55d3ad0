using System;
using System.Diagnostics;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Wraps the results of one mailing, obtained from EmailToolMailing.GetResults. Each getter
    /// makes a fresh late-bound call and creates a fresh wrapper.
    /// </summary>
    public class EmailToolMailingResults : System.IDisposable 
    {
        private object emailToolMailingResults;
        private Finalizer finalizer;

        //*********************************************************
        // Constructor
        //*********************************************************
        
        internal EmailToolMailingResults(object emailToolMailingResults)
        {
            this.emailToolMailingResults = emailToolMailingResults;
            this.finalizer = new Finalizer(this.emailToolMailingResults);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating EmailToolMailingResults!");
        }

        ~EmailToolMailingResults()
        {
            this.Dispose();
        }

        //*********************************************************
        // Methods, Done by Finalizer
        //*********************************************************
        /// <summary>Releases the current instance</summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) EmailToolMailingResults!");
            if (this.finalizer != null)
                this.finalizer.Dispose();
        }

        //*********************************************************
        // Utilities
        //*********************************************************
        /// <summary> Object is null</summary>
        /// <returns>TRUE if the object is null</returns>
        public bool IsNull()
        {
            // Checks only the wrapped reference. No automation call is made.
            return (this.emailToolMailingResults == null);
        }

        //*********************************************************
        // Properties
        //*********************************************************
        /// <summary>An <see cref="OLEError"/>  which contains information about the last error which occured.</summary>
        public OLEError LastError
        {
            get
            {
                // A null error object is returned as null, not wrapped.
                object res = this.emailToolMailingResults.GetType().InvokeMember("LastError", BindingFlags.GetProperty, null, this.emailToolMailingResults, null);
                if (res != null)
                    return (new OLEError(res));
                else
                    return null;
            }
        }

        //*********************************************************
        // Methods
        //*********************************************************

        /// <summary>Gets the bounced records of the mailing and recipient list in a <see cref="DataCollection"/> object</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetBounces()
        {
            // A null result passes through as null rather than as an empty collection.
            object res = this.emailToolMailingResults.GetType().InvokeMember("GetBounces", BindingFlags.InvokeMethod, null, this.emailToolMailingResults, null);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary>Get the statistics of the mailing and recipient list</summary>
        /// <returns>A <see cref="DataItem"/> object is returned. If fails, NULL object is returned</returns>
        public DataItem GetStatistics()
        {
            // Statistics come back as a single DataItem row, read by column name through
            // GetContentsValueByName.
            object res = this.emailToolMailingResults.GetType().InvokeMember("GetStatistics", BindingFlags.InvokeMethod, null, this.emailToolMailingResults, null);
            if (res != null)
                return (new DataItem(res));
            else
                return null;
        }

        /// <summary>Gets report records for the mailing and recipient list in a <see cref="DataCollection"/> object</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetReports()
        {
            // Called with no arguments. The overload below passes a report type to the same
            // member.
            object res = this.emailToolMailingResults.GetType().InvokeMember("GetReports", BindingFlags.InvokeMethod, null, this.emailToolMailingResults, null);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary>Gets report records of a specified type for the mailing and recipient list in a <see cref="DataCollection"/> object</summary>
        /// <param name="sReportType">Report Type</param>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetReports(string sReportType)
        {
            object[] parameters = new object[1] { sReportType };
            // The one-element array selects the filtered form of GetReports. sReportType is passed
            // unchanged.
            object res = this.emailToolMailingResults.GetType().InvokeMember("GetReports", BindingFlags.InvokeMethod, null, this.emailToolMailingResults, parameters);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }
    }
}

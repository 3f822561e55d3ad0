/*
 * Wraps the loaded project's automation object and hands out typed wrappers for its sub-objects.
 * Construction stores the raw object, gives it to a Finalizer and registers the wrapper in
 * ObjectRefList.Instance; Dispose and the destructor forward to that Finalizer. Each accessor
 * reads one host property by name through reflection and wraps a non-null result, so callers get
 * null when the host returns nothing.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The project (database) that the cRM program has loaded. It hands out the views, users,
    /// managers and tools of that project.
    /// </summary>
    public class Project : IDisposable
    {
        /// <summary>
        /// Every getter below dereferences this, so when it is null they throw
        /// NullReferenceException. IsNull lets callers check first.
        /// </summary>
        internal object project = null;
        private Finalizer finalizer;

        internal Project(object project)
        {
            this.project = project;
            this.finalizer = new Finalizer(this.project);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Project!");
        }

        ~Project()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Project!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.project == null;
        }

        public ListViews Views
        {
            get
            {
                // Each read asks the host again and builds a new ListViews, which registers itself
                // and gets its own Finalizer. Reading Views inside a loop therefore creates one
                // wrapper per pass.
                object result = this.project.GetType().InvokeMember("Views", System.Reflection.BindingFlags.GetProperty, null, this.project, null);
                return result != null ? new ListViews(result) : null;
            }
        }

        public ListViewConfigs ViewConfigs
        {
            get
            {
                object result = this.project.GetType().InvokeMember("ViewConfigs", System.Reflection.BindingFlags.GetProperty, null, this.project, null);
                return result != null ? new ListViewConfigs(result) : null;
            }
        }

        public Users Users
        {
            get
            {
                object result = this.project.GetType().InvokeMember("Users", System.Reflection.BindingFlags.GetProperty, null, this.project, null);
                return result != null ? new Users(result) : null;
            }
        }

        public TimeManager TimeManager
        {
            get
            {
                // This follows the same pattern as Views. The null check keeps a missing manager
                // from being wrapped, so TimeManager is null rather than a wrapper around nothing.
                object result = this.project.GetType().InvokeMember("TimeManager", System.Reflection.BindingFlags.GetProperty, null, this.project, null);
                return result != null ? new TimeManager(result) : null;
            }
        }

        public EmailTool EmailTool
        {
            get
            {
                object result = this.project.GetType().InvokeMember("EmailTool", System.Reflection.BindingFlags.GetProperty, null, this.project, null);
                return result != null ? new EmailTool(result) : null;
            }
        }

        public DocMngr DocMngr
        {
            get
            {
                object result = this.project.GetType().InvokeMember("DocMngr", System.Reflection.BindingFlags.GetProperty, null, this.project, null);
                return result != null ? new DocMngr(result) : null;
            }
        }

        public CompanyInfo CompanyInfo
        {
            get
            {
                // As with the other getters, nothing is cached, so two reads give two distinct
                // CompanyInfo wrappers.
                object result = this.project.GetType().InvokeMember("CompanyInfo", System.Reflection.BindingFlags.GetProperty, null, this.project, null);
                return result != null ? new CompanyInfo(result) : null;
            }
        }
    }
}

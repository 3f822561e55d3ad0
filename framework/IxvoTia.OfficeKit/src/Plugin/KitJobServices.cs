/*
 * Abstract job-service base that adds string key constants and a static Instance getter, which
 * asks the local loader for the plugin id "KIT.JobServices.Default".
 */
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Plugin
{
    public abstract class KitJobServices : KitService
    {
        /// <summary>
        /// Each key's value equals its own name.
        /// </summary>
        public  const string TemplateReferenceDateTime = "TemplateReferenceDateTime";
        public  const string ScheduledTime = "ScheduledTime";
        public  const string AboID = "AboID";
        public  const string ActivationDate = "ActivationDate";
        public  const string Year = "Year";
        public  const string Month = "Month";
        public  const string Day = "Day";
        public  const string StartDate = "StartDate";
        public  const string EndDate = "EndDate";
        public  const string LastExecuted = "LastExecuted";

        public static KitJobServices Instance
        {
            get
            {
                // Nothing is cached, so each read asks the loader again; null comes back when the
                // loader is not connected or when the created object is not a KitJobServices.
                var loader = Loader.GetLocalLoader();
                if (!loader.IsConnected)
                    return null;

                return loader.CreatePluginInstance("KIT.JobServices.Default") as KitJobServices;
            }
        }
    }

}

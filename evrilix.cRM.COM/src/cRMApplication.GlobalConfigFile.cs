/*
 * Forwards global config file transfers to the wrapped application object through late-bound
 * reflection calls, turning each result into a bool from its string form.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

#pragma warning disable CS1591, CS0618, CS0612, SYSLIB0011

namespace evrilix.cRM.COM
{
    public partial class cRMApplication : IDisposable
    {
        public bool FetchGlobalConfigFile(string srcfilepath, string dstfilepath)
        {
            // bool.Parse needs the result's text to be "True" or "False", in any letter case, or
            // it throws a FormatException. A null result throws on ToString.
            return bool.Parse(application.GetType().InvokeMember("FetchGlobalConfigFile", BindingFlags.InvokeMethod, null, application, new object[] { srcfilepath, dstfilepath }).ToString());
        }

        public bool StoreGlobalConfigFile(string filepath, string localfilepath)
        {
            // The two paths are passed in this order, as positional arguments to the late-bound
            // call.
            return bool.Parse(application.GetType().InvokeMember("StoreGlobalConfigFile", BindingFlags.InvokeMethod, null, application, new object[] { filepath, localfilepath }).ToString());
        }
    }
}

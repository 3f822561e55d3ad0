namespace evrilix.cRM.COM
{
using System;

/// <summary>
/// A class that acts as a double-dynamic forwarder to the cRM application object. This basically replicates the functionality that is available for late bound COM objects, but extends it further, forwarding all calls to a 
/// runtime determined application object.
/// </summary>
public partial class  cRMApplication : IDisposable {
    /// <summary>
    /// Wraps document property access for the GetOptionString method. Use this property when possible for performance reasons.
    /// </summary>
    public string GetOptionString() {
        // The host's return value is converted with ToString, so a null result from the host
        // throws NullReferenceException rather than returning null.
        return application.GetType().InvokeMember(
           "GetOptionString",
           System.Reflection.BindingFlags.InvokeMethod,
           null,
           application,
           null
        ).ToString();
    }

    /// <summary>
    /// Wraps document property access for the GetTickCount method. Use this property when possible for performance reasons.
    /// </summary>
    public ulong GetTickCount() {
        // The host's result is turned to text and parsed back, so it must format as a non-negative
        // integer within ulong range; a negative, fractional or null result throws instead of
        // being converted.
        return ulong.Parse(application.GetType().InvokeMember(
           "GetTickCount",
           System.Reflection.BindingFlags.InvokeMethod,
           null,
           application,
           null
        ).ToString());
    }

    /// <summary>
    /// Wraps document property access for the GetTimeStamp method. Use this property when possible for performance reasons.
    /// </summary>
    public string GetTimeStamp() {
        return application.GetType().InvokeMember(
           "GetTimeStamp",
           System.Reflection.BindingFlags.InvokeMethod,
           null,
           application,
           null
        ).ToString();
    }

    /// <summary>
    /// Wraps document property access for the HTTPGet method. Use this property when possible for performance reasons.
    /// </summary>
    public string HTTPGet(string sUrl, string sHeaderData) {
        // The dynamic result is converted to string on return, so a non-string result from the
        // host fails at runtime with a binder exception; a null result passes through as null.
        return application.HTTPGet(sUrl, sHeaderData);
    }

    /// <summary>
    /// Wraps document property access for the HTTPPost method. Use this property when possible for performance reasons.
    /// </summary>
    public string HTTPPost(string sUrl, string sHeaderData, string sBodyData) {
        return application.HTTPPost(sUrl, sHeaderData, sBodyData);
    }

    /// <summary>
    /// Wraps document property access for the HTTPPut method. Use this property when possible for performance reasons.
    /// </summary>
    public string HTTPPut(string sUrl, string sHeaderData, string sBodyData) {
        return application.HTTPPut(sUrl, sHeaderData, sBodyData);
    }

    /// <summary>
    /// Wraps document property access for the HTTPPatch method. Use this property when possible for performance reasons.
    /// </summary>
    public string HTTPPatch(string sUrl, string sHeaderData, string sBodyData) {
        return application.HTTPPatch(sUrl, sHeaderData, sBodyData);
    }

    /// <summary>
    /// Wraps document property access for the HTTPDelete method. Use this property when possible for performance reasons.
    /// </summary>
    public string HTTPDelete(string sUrl, string sHeaderData) {
        return application.HTTPDelete(sUrl, sHeaderData);
    }

    /// <summary>
    /// Wraps document property access for the InvokeMenu method. Use this property when possible for performance reasons.
    /// </summary>
    public bool InvokeMenu(long menuID, bool synchron) {
        // The result is parsed from its text form, so only values that print as "True" or "False"
        // succeed; a numeric result such as 1 or -1 throws FormatException.
        return bool.Parse(application.GetType().InvokeMember(
           "InvokeMenu",
           System.Reflection.BindingFlags.InvokeMethod,
           null,
           application,
            new object[] { menuID, synchron }
        ).ToString());
    }

    /// <summary>
    /// Wraps document property access for the Login method. Use this property when possible for performance reasons.
    /// </summary>
    public Project Login(string projectpath, string userName, string userPW) {
        Project pj = null;
        // Only one project may be open through this wrapper; a second login throws rather than
        // replacing the current project.
        if (CurrentProject == null) {
            dynamic cProject = application.GetType().InvokeMember(
                "Login",
                System.Reflection.BindingFlags.InvokeMethod,
                null,
                application,
                new object[] { projectpath, userName, userPW }
            );

            // A null result from the host yields null rather than an exception, so callers must
            // check the returned project.
            if (cProject != null) { pj = new Project(cProject); }
        }
        else {
            throw new InvalidOperationException("Login to a project while another project is loaded is not possible");
        }
        return pj;
    }

    /// <summary>
    /// Wraps document property access for the OAuthRedirectDialog method. Use this property when possible for performance reasons.
    /// </summary>
    public string OAuthRedirectDialog(string sUrl) {
        return application.OAuthRedirectDialog(sUrl);
    }
}
}

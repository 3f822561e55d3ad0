/*
 * Wraps a running or newly created COM automation object registered under the ProgID
 * "cRM.Application". It can attach to the active instance, create a new one, or ask the active
 * instance for the one that matches a process id. Each constructor that succeeds stores the
 * object, passes it to a Finalizer and adds the wrapper to ObjectRefList.Instance. The properties
 * read values late-bound through reflection, and Dispose and the destructor both forward to the
 * Finalizer.
 */
using System;

namespace evrilix.cRM.COM
{
    public partial class cRMApplication : IDisposable
    {
        /// <summary>
        /// Held as dynamic but accessed through reflection InvokeMember calls below; every
        /// constructor that returns normally leaves it non-null.
        /// </summary>
        private dynamic application;
        private Finalizer finalizer;

        /// <summary>
        /// Used both to attach to a running object through GetActiveObject and to resolve the COM
        /// type when activating a new instance.
        /// </summary>
        private string progID = "cRM.Application";

        public cRMApplication(EApplicationStartType eStartFlag)
        {
            try
            {
                // GetActiveInstance attaches to an instance already running, while
                // CreateAlwaysNewInstance activates a fresh instance on every call.
                switch (eStartFlag)
                {
                    case EApplicationStartType.GetActiveInstance:
                        {
                            application = System.Runtime.InteropServices.Marshal.GetActiveObject(progID);
                            break;
                        }
                    case EApplicationStartType.CreateAlwaysNewInstance:
                        {
                            Type appType = Type.GetTypeFromProgID(progID);
                            application = Activator.CreateInstance(appType);
                            break;
                        }
                    default:
                        {
                            // Unrecognised enum values end here, and the first catch rethrows this
                            // exception unchanged instead of letting the general catch swallow it.
                            throw new ArgumentNullException("no valid startflag used!");
                        }
                }
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                // Other failures, such as GetActiveObject throwing because no instance is running,
                // become null so that the single check below reports them.
                application = null;
            }

            if (application == null)
            {
                throw new ArgumentNullException("Unable to create COM-Instance for evrilix Relationship Manager! Please verifiy that the cRM-OLE-Object has been correctly registered on your system.");
            }
            else
            {
                // Registration happens only on success, so a wrapper that failed to construct is
                // never added to ObjectRefList.
                finalizer = new Finalizer(application);
                ObjectRefList.Instance.Add(this);
                System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating cRMApplication!");
                return;
            }
        }

        /// <summary>
        /// Wraps an object the caller already obtained, with no lookup, and rejects null before any
        /// registration.
        /// </summary>
        private cRMApplication(object olecRMApp)
        {
            if (olecRMApp == null)
            {
                throw new ArgumentNullException("Unable to create COM-Instance for evrilix Relationship Manager");
            }

            application = olecRMApp;
            finalizer = new Finalizer(application);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating cRMApplication!");
            return;
        }

        /// <summary>
        /// For example, processID 1234 makes the active instance run GetcRMByProcessID(1234). If
        /// that returns null, the active instance itself is used when alwaysReturnInstance is true,
        /// and otherwise an exception is thrown; processID 0 is rejected at once.
        /// </summary>
        public cRMApplication(uint processID, bool alwaysReturnInstance)
        {
            object temp = null;
            if (processID > 0)
            {
                temp = System.Runtime.InteropServices.Marshal.GetActiveObject(progID);
                if (temp != null)
                {
                    object[] args = new object[1] { processID };
                    // The id is passed boxed as a uint in the single-element argument array.
                    object aRMaybe = temp.GetType().InvokeMember("GetcRMByProcessID", System.Reflection.BindingFlags.InvokeMethod, null, temp, args);
                    if (aRMaybe != null)
                    {
                        this.application = aRMaybe;
                        finalizer = new Finalizer(application);
                    }
                    else if (alwaysReturnInstance)
                    {
                        this.application = temp;
                        finalizer = new Finalizer(application);
                    }
                    else
                    {
                        finalizer = new Finalizer(temp);
                        this.application = null;
                        throw new ArgumentNullException(string.Format("Unable to find COM-Instance for evrilix Relationship Manager with process id '{0}'", processID));
                    }
                }
                else
                {
                    throw new ArgumentNullException("Unable to find any COM-Instance for evrilix Relationship Manager");
                }
            }
            else
            {
                throw new ArgumentNullException("Invalid process id (> 0)");
            }
            
            // Reached only after application was set from the lookup result or from the active
            // instance.
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating cRMApplication!");

        }

        ~cRMApplication()
        {
            Dispose();
        }

        /// <summary>
        /// Forwards only to the Finalizer and clears neither field, so the destructor's later call
        /// forwards again.
        /// </summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) cRMApplication!");
            if (finalizer != null)
            {
                finalizer.Dispose();
            }

        }

        public bool IsNull()
        {
            return application == null;
        }

        public string AppDir
        {
            get
            {
                // Read by name through reflection on the COM object's runtime type, and the result
                // is converted with ToString.
                return application.GetType().InvokeMember("AppDir", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString();
            }
        }

        public string ServerAppDir
        {
            get
            {
                return application.GetType().InvokeMember("ServerAppDir", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString();
            }
        }

        public string AppTitle
        {
            get
            {
                return application.GetType().InvokeMember("AppTitle", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString();
            }
        }

        public Project CurrentProject
        {
            get
            {
                // Invoked as a method rather than read as a property; a null result yields null
                // instead of an empty Project.
                object olePrj = application.GetType().InvokeMember("CurrentProject", System.Reflection.BindingFlags.InvokeMethod, null, application, null);
                if (olePrj == null)
                {
                    return null;
                }
                else
                {
                    return new Project(olePrj);
                }
            }
        }

    }
}

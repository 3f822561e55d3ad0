/*
 * Keeps the shared manager objects in static fields and a list of tasks, each with its parameter,
 * to run after logout. Manager is the base of those managers. Its InitializationMessage event
 * counts how often each handler subscribes but attaches it once. OnInitMessage traces a message
 * and raises that event.
 */
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit
{
    static class Managers
    {
        internal static RequiredComponentsManager RequiredComponents;
        internal static ComponentManager Components;
        internal static UpdateManager Updates;

        static List<KeyValuePair<ParameterizedThreadStart, object>> _TasksAfterLogout = new List<KeyValuePair<ParameterizedThreadStart, object>>();
        /// <summary>
        /// Returns a copy, so callers loop over a snapshot.
        /// </summary>
        internal static KeyValuePair<ParameterizedThreadStart, object>[] TasksAfterLogout { get { return _TasksAfterLogout.ToArray(); } }

        internal static void AppendTaskAfterLogout(ParameterizedThreadStart Task, object Parameter)
        {
            // A null task is ignored. The parameter may be null.
            if (Task != null)
            {
                KeyValuePair<ParameterizedThreadStart, object> taskParams =
                    new KeyValuePair<ParameterizedThreadStart, object>(Task, Parameter);
                _TasksAfterLogout.Add(taskParams);
            }
        }
    }

    abstract class Manager
    {
        event SplashScreenBase.InitializationMessageHandler _InitializationMessage;
        internal event SplashScreenBase.InitializationMessageHandler InitializationMessage
        {
            add
            {
                if (value == null) return;
                lock (MultithreadingReceiverTable)
                {
                    if (MultithreadingReceiverTable.ContainsKey(value))
                    {
                        // The count records how many times this handler has subscribed.
                        MultithreadingReceiverTable[value]++;
                    }
                    else
                    {
                        MultithreadingReceiverTable.Add(value, 1);
                    }
                    _InitializationMessage -= value; // to be on the save side for multiple subscribing
                    // The handler is removed and added again, so it stays attached only once. For
                    // example, subscribing twice gives a count of 2 but one call per message.
                    _InitializationMessage += value;
                }
            }
            remove
            {
                if (value == null) return;
                lock (MultithreadingReceiverTable)
                {
                    if (MultithreadingReceiverTable.ContainsKey(value))
                    {
                        // Only the last matching remove detaches the handler. With a count of 2,
                        // the first remove just lowers it to 1.
                        if (MultithreadingReceiverTable[value] == 1)
                        {
                            MultithreadingReceiverTable.Remove(value);
                            _InitializationMessage -= value;
                        }
                        else
                        {
                            MultithreadingReceiverTable[value]--;
                        }
                    }
                    else
                    {
                        // A handler not in the table gets a plain removal, which does nothing if
                        // it is not attached.
                        _InitializationMessage -= value;
                    }
                }
            }
        }

        protected void OnInitMessage(string Message)
        {
            // Written only when TraceInfo is on, with the runtime type name as the category.
            System.Diagnostics.Trace.WriteLineIf(Loader.PublicTrace.TraceInfo, Message, this.GetType().Name);

            // With no subscribers, nothing is raised.
            _InitializationMessage?.Invoke(this, new SplashScreenBase.InitializationMessageEventArgs(Message));
        }

        internal virtual string Name { get { return this.GetType().Name; } }

        /// <summary>
        /// The table is also the lock object for add and remove.
        /// </summary>
        Dictionary<SplashScreenBase.InitializationMessageHandler, int> MultithreadingReceiverTable = new Dictionary<SplashScreenBase.InitializationMessageHandler, int>();
    }
}

/*
 * Static helpers that forward event subscription to RemoteEventHandler. AddHandler attaches a
 * handler for a named event on a client, and RemoveHandler detaches that same handler with the
 * same name. PluginStateHandling fixes the event name to "PluginStateChanged", while
 * RemoteEventHandling lets the caller pass any name.
 */
using System;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.OfficeKit.Plugin.HandlingImplementations
{
    public static class PluginStateHandling
    {
        public static RemoteEventHandler AddStateChangedEventHandler(IPluginStateHandling Client)
        {
            return RemoteEventHandler.AddHandler(Client, "PluginStateChanged");
        }

        /// <summary>
        /// Removal must use the handler returned by the matching add call.
        /// </summary>
        public static bool RemoveStateChangedEventHandler(IPluginStateHandling Client, RemoteEventHandler Handler)
        {
            return RemoteEventHandler.RemoveHandler(Client, "PluginStateChanged", Handler);
        }
    }

    public static class RemoteEventHandling
    {
        /// <summary>
        /// This creates a fresh RemoteEventHandler without calling AddHandler, so it is not
        /// attached to any event.
        /// </summary>
        public static RemoteEventHandler GetRemoteEventHandler(IRemoteEventHandling Client)
        {
            return new RemoteEventHandler();
        }

        public static RemoteEventHandler AddRemoteEventHandler(IRemoteEventHandling Client, String EventName)
        {
            return RemoteEventHandler.AddHandler(Client, EventName);
        }

        public static Boolean RemoveRemoteEventHandler(IRemoteEventHandling Client, String EventName, RemoteEventHandler Handler)
        {
            return RemoteEventHandler.RemoveHandler(Client, EventName, Handler);
        }
    }
}

/*
 * Declares the handler delegate and serializable event arguments for a plugin state change, which
 * carry the previous and the new State.
 */
using System;

namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Meldet den Wechsel des Plugin-Zustands.
    /// </summary>
    public delegate void PluginStateChangedHandler(object sender, PluginStateChangedEventArgs e);

    [Serializable]
    public class PluginStateChangedEventArgs : EventArgs
    {
        public PluginStateChangedEventArgs(State OldState, State NewState)
        {
            this.OldState = OldState;
            this.NewState = NewState;
        }

        /// <summary>
        /// Only the constructor sets both states, so handlers cannot change them.
        /// </summary>
        public State OldState { get; private set; }
        public State NewState { get; private set; }
    }
}

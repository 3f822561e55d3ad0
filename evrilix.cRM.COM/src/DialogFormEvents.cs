/*
 * Relays the ExecuteFct and TimerEvent calls to the matching .NET events, passing the name string
 * on unchanged to every subscriber. If nothing is subscribed, either call does nothing.
 */
using System.Runtime.InteropServices;
using evrilix.cRM.COM;

namespace evrilix.cRM.COM
{
    [ClassInterface(ClassInterfaceType.None)]
    class DialogFormEvents : IDialogFormEvents
    {
        public delegate void ExecuteFctEventHandler(string name);
        public event ExecuteFctEventHandler ExecuteFctEvent;
        /// <summary>
        /// The null check skips raising the event when no handler is attached.
        /// </summary>
        public void ExecuteFct(string name)
        {
            //Raise the event
            if (ExecuteFctEvent != null)
            {
                ExecuteFctEvent(name);
            }
        }

        public delegate void TimerEventEventHandler(string name);
        public event TimerEventEventHandler TimerEventEvent;
        /// <summary>
        /// This follows the same pattern as ExecuteFct, for the timer notification.
        /// </summary>
        public void TimerEvent(string name)
        {
            //Raise the event
            if (TimerEventEvent != null)
            {
                TimerEventEvent(name);
            }
        }

    }
}

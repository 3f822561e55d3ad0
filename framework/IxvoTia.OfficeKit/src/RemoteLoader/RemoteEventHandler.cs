/*
 * Bridges ordinary .NET events to remote subscribers: AddHandler attaches an instance's
 * EventHandler method to a named event of any object, found through TypeDescriptor. Each time that
 * event fires, the call is forwarded to every TransmittedEventHandler registered on Transmitter.
 * The EventArgs travel as an EventArgsWrapped, a marshal-by-reference wrapper, so a subscriber in
 * another domain reads and writes the argument properties by name or index. RemoveHandler rebuilds
 * an equal delegate to detach the handler again.
 */
using IxvoTia.OfficeKit.LifetimeServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    // Use in Combination with TransmittedEventHandler

    public sealed class RemoteEventHandler : KITMarshalByRefObject
    {
        /// <summary>
        /// Property values are reached through TypeDescriptor on the original EventArgs object, so
        /// a write through SetEventArg changes that object, which the event source can read
        /// afterwards.
        /// </summary>
        protected sealed class EventArgsWrapped : KITMarshalByRefObject, IEventArgsWrapped
        {
            PropertyDescriptorCollection EventArgProps;
            EventArgs Args;

            /// <summary>
            /// Fetches the property descriptors on first use and keeps them for all later calls on
            /// this wrapper.
            /// </summary>
            void init()
            {
                if (this.EventArgProps == null) this.EventArgProps = TypeDescriptor.GetProperties(Args);
            }

            internal EventArgsWrapped(EventArgs Args)
            {
                this.Args = Args;
            }

            public object GetEventArg(string ArgName)
            {
                init();
                var p = this.EventArgProps[ArgName];
                if (p == null) throw new Exception(string.Format("There is no Property called {0}!", ArgName));
                else return p.GetValue(this.Args);
            }
            public void SetEventArg(string ArgName, object value)
            {
                init();
                var p = this.EventArgProps[ArgName];
                if (p == null) throw new Exception(string.Format("There is no Property called {0}!", ArgName));
                else if (p.IsReadOnly) throw new Exception(string.Format("Property {0} is readonly!", ArgName));
                else p.SetValue(this.Args, value);
            }

            public object GetEventArg(int ArgIndex)
            {
                init();
                var p = this.EventArgProps[ArgIndex];
                if (p == null) throw new Exception("ArgIndex out of Range!");
                else return p.GetValue(Args);
            }
            public void SetEventArg(int ArgIndex, object value)
            {
                init();
                var p = this.EventArgProps[ArgIndex];
                if (p == null) throw new Exception("ArgIndex out of Range!");
                else if (p.IsReadOnly) throw new Exception(string.Format("Property Nr. {0} ({1}) is readonly!", ArgIndex,p.Name));
                else p.SetValue(this.Args, value);
            }

            /// <summary>
            /// Position i in the returned array matches index i in GetEventArg(int),
            /// SetEventArg(int) and GetEventArgTypes, since all of them read the same cached
            /// collection.
            /// </summary>
            public string[] GetEventArgNames()
            {
                init();
                int cnt = EventArgProps.Count;
                var p = new string[cnt];
                for (int i = 0; i < cnt; i++)
                    p[i] = EventArgProps[i].Name;
                return p;
            }

            public Type[] GetEventArgTypes()
            {
                init();
                int cnt = EventArgProps.Count;
                var p = new Type[cnt];
                for (int i = 0; i < cnt; i++)
                    p[i] = EventArgProps[i].PropertyType;
                return p;
            }

            public Type GetEventArgsType()
            {
                return Args.GetType();
            }

            public EventArgs GetEventArgs()
            {
                return Args;
            }
        }

        static public RemoteEventHandler AddHandler(object Client, string EventName)
        {
            // Returns null when the object has no event of that name, and also below when the
            // delegate cannot be built or attached.
            var ser = TypeDescriptor.GetEvents(Client)[EventName];
            if (ser == null) return null;

            var rev = new RemoteEventHandler();

            try
            {
                var del = rev.GetDelegate(ser.EventType);
                ser.RemoveEventHandler(Client, del);
                ser.AddEventHandler(Client, del);
            }
            catch { return null; }
            // Reached only after the delegate is attached, so a failed attach leaves no lifetime
            // link to Client.
            rev.LiveWith(Client);
            return rev;
        }
        static public bool RemoveHandler(object Client, string EventName, RemoteEventHandler Handler)
        {
            var ser = TypeDescriptor.GetEvents(Client)[EventName];
            if (ser == null) return false;

            try
            {
                // Delegates with the same target and method compare equal, so this newly built
                // delegate removes the one attached in AddHandler.
                var del = Handler.GetDelegate(ser.EventType);
                ser.RemoveEventHandler(Client, del);
                Handler.LiveWithout(Client);
            }
            catch { return false; }
            return true;
        }



        /// <summary>
        /// Binds the public method named EventHandler to this instance; CreateDelegate throws if
        /// EventType cannot take that method, which AddHandler turns into a null result.
        /// </summary>
        public Delegate GetDelegate(Type EventType)
        {
            var me = this.GetType();
            return Delegate.CreateDelegate(EventType, this, me.GetMethod("EventHandler"));
            
        }

        public void EventHandler(object sender, EventArgs e)
        {
            // Reads the event into a local once, so the invocation list stays fixed while failing
            // subscribers are removed inside the loop.
            var transmitter = Transmitter;
            if (sender is MarshalByRefObject && transmitter != null)
            {
                // All subscribers share one wrapper, so a value set by one is seen by the next.
                var ea = new EventArgsWrapped(e);
                var ex = new List<RemotingException>();
                foreach (TransmittedEventHandler d in transmitter.GetInvocationList())
                {
                    try
                    {
                        d.Invoke((MarshalByRefObject)sender, ea);
                    }
                    catch (RemotingException re)
                    {
                        // A RemotingException does not stop the loop: that subscriber is
                        // unsubscribed and the rest still run, while any other exception ends the
                        // loop at once. After the loop only the first collected exception is
                        // rethrown.
                        ex.Add(re);
                        Transmitter -= d;
                    }
                }
                if (ex.Count != 0) throw ex[0];
            }
        }

        public event TransmittedEventHandler Transmitter;
    }

}

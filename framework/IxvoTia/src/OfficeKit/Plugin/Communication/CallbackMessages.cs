using IxvoTia.OfficeKit.LifetimeServices;

namespace IxvoTia.OfficeKit.Plugin.Communication
{
    /// <summary>
    /// Ein Rückmeldekanal: der Empfänger (Owner) legt ihn mit seinem Handler an und reicht ihn
    /// weiter; wer ihn erhält, ruft SendMessage, und der Handler läuft beim Empfänger. Nach
    /// Dispose werden Nachrichten nicht mehr zugestellt.
    /// </summary>
    public class CallbackMessages<Type> : KITDisposableMarshalByRefObject, ICallbackMessages<Type>
    {
        private CallbackMessageHandler<Type> Handler;

        public CallbackMessages(object Owner, CallbackMessageHandler<Type> Handler)
        {
            this.Owner = Owner;
            this.Handler = Handler;
        }

        /// <summary>Der Empfänger, für den der Kanal angelegt wurde.</summary>
        public object Owner { get; private set; }

        /// <summary>
        /// Setzt den Handler nachträglich, für Ableitungen, deren Handler erst im eigenen
        /// Konstruktor bereitsteht.
        /// </summary>
        protected void SetHandler(CallbackMessageHandler<Type> Handler)
        {
            this.Handler = Handler;
        }

        /// <summary>Der Kanal, wie er an andere AppDomains übergeben wird.</summary>
        public ICallbackMessages<Type> Marshalled => this;

        public void SendMessage(Type Message)
        {
            Handler?.Invoke(this, Message);
        }

        protected override void Dispose(bool disposing)
        {
            Handler = null;
            Owner = null;
            base.Dispose(disposing);
        }
    }

    public delegate void CallbackMessageHandler(CallbackMessages sender, string Message);

    /// <summary>Ein Rückmeldekanal für Textnachrichten.</summary>
    public class CallbackMessages : KITDisposableMarshalByRefObject, ICallbackMessages
    {
        private CallbackMessageHandler Handler;

        public CallbackMessages(object Owner, CallbackMessageHandler Handler)
        {
            this.Owner = Owner;
            this.Handler = Handler;
        }

        public object Owner { get; private set; }

        public ICallbackMessages Marshalled => this;

        public void SendMessage(string Message)
        {
            Handler?.Invoke(this, Message);
        }

        protected override void Dispose(bool disposing)
        {
            Handler = null;
            Owner = null;
            base.Dispose(disposing);
        }
    }
}

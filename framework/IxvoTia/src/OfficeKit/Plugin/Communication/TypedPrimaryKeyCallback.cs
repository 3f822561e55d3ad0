using IxvoTia.OfficeKit.DataBase.DataTableTyping;

namespace IxvoTia.OfficeKit.Plugin.Communication
{
    /// <summary>
    /// Empfängt den Primärschlüssel, den ein modal geöffnetes Auswahl-Plugin zurückmeldet: CallBack wird
    /// dem Plugin übergeben, danach stehen Result (sonst der Startwert) und ResultReceived bereit.
    /// </summary>
    public sealed class TypedPrimaryKeyCallback<TableType, KeyType> : CallbackMessages<TypedTableTypedKey<TableType, KeyType>>
        where TableType : AnyTable
        where KeyType : struct
    {
        public TypedPrimaryKeyCallback(object Owner, KeyType InitValue)
            : base(Owner, null)
        {
            Result = InitValue;
            SetHandler((sender, Message) =>
            {
                Result = Message.TypedKey;
                ResultReceived = true;
            });
        }

        /// <summary>Der Rückmeldekanal, wie er dem Plugin übergeben wird.</summary>
        public ICallbackMessages<TypedTableTypedKey<TableType, KeyType>> CallBack => Marshalled;

        /// <summary>Der gemeldete Schlüssel; bis zur Meldung der Startwert.</summary>
        public KeyType Result { get; private set; }

        public bool ResultReceived { get; private set; }
    }
}

using System;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;

namespace IxvoTia.OfficeKit.Plugin.Communication
{
    /// <summary>
    /// Ein Rückmeldekanal für den Schlüssel eines gewählten Datensatzes, unabhängig vom Tabellentyp:
    /// der Sender kennt nur den Schlüssel, der Empfänger erhält ihn als typisierten Tabellenschlüssel.
    /// </summary>
    public abstract class TypedKeyCallback<KeyType>
        where KeyType : struct
    {
        /// <summary>Meldet den Schlüssel an den Empfänger.</summary>
        public abstract void SendMessage(KeyType Key);

        /// <summary>Meldet einen ungetypt gelesenen Schlüssel (z.B. TableKey.Key) an den Empfänger.</summary>
        public void SendMessage(object Key)
        {
            SendMessage((KeyType)Convert.ChangeType(Key, typeof(KeyType)));
        }
    }

    /// <summary>
    /// Reicht den Schlüssel als TypedTableTypedKey des Tabellentyps an den Rückmeldekanal des Empfängers weiter.
    /// </summary>
    public sealed class TypedKeyCallback<TableType, KeyType> : TypedKeyCallback<KeyType>
        where TableType : AnyTable
        where KeyType : struct
    {
        private readonly ICallbackMessages<TypedTableTypedKey<TableType, KeyType>> Callback;

        public TypedKeyCallback(ICallbackMessages<TypedTableTypedKey<TableType, KeyType>> Callback)
        {
            this.Callback = Callback;
        }

        public override void SendMessage(KeyType Key)
        {
            Callback?.SendMessage(new TypedTableTypedKey<TableType, KeyType>(Key));
        }
    }
}

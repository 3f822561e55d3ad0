/*
 * Wraps a call to a plugin that returns a primary key. The plugin is created through the local
 * loader with a typed key and a callback, then either opened as a modal dialog or asked to run a
 * service. The abstract generic class fixes only the key type. Its static factories build the
 * typed table type from a namespace, close the two-parameter class over it and create an instance
 * by reflection. The plugin reports its result key through the callback into ResultID, and Call
 * and InvokeService copy that key back to the caller's ref argument.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.Wo5.GUITools
{
    public abstract class PluginCallSession<KeyType> : IDisposable where KeyType : struct
    {
        public abstract KitDialogResult Call(IWin32Window Owner, ref KeyType PrimaryKey);
        public abstract KitServiceResult InvokeService(IWin32Window Owner, ref KeyType PrimaryKey, params object[] ServiceParams);
        protected abstract void Dispose(bool disposing);

        public static Type CreateSessionType(string TableNamespace)
        {
            Type tableType = AnyTable.CreateTypedTable(TableNamespace);
            return CreateSessionType(tableType);
        }

        public static Type CreateSessionType(Type TableType)
        {
            // Example: with table type T and KeyType int, this yields PluginCallSession<T, int>.
            return typeof(PluginCallSession<,>).MakeGenericType(new Type[] { TableType, typeof(KeyType) });
        }

        public static PluginCallSession<KeyType> CreateSession(string PluginCreationID, string TableNamespace, object Key)
        {
            Type TableType = AnyTable.CreateTypedTable(TableNamespace);
            // The array has to match a constructor of the closed type. A null Key is passed as
            // null rather than wrapped in a typed key.
            object[] CreationParams = new object[]{
				PluginCreationID,
				Key == null ? null : TableKey.CreateTypedTableKey(TableType, Key)};
            return Activator.CreateInstance(CreateSessionType(TableType), CreationParams) as PluginCallSession<KeyType>;
        }

        public static PluginCallSession<KeyType> CreateSession(string PluginCreationID, string TableNamespace, object Key, Dictionary<string, string> ValueDictionary)
        {
            Type TableType = AnyTable.CreateTypedTable(TableNamespace);
            object[] CreationParams = new object[]{
				PluginCreationID,
				Key == null ? null : TableKey.CreateTypedTableKey(TableType, Key),
				ValueDictionary};
            return Activator.CreateInstance(CreateSessionType(TableType), CreationParams) as PluginCallSession<KeyType>;
        }

        /// <summary>
        /// A null owner means that no click or key suppression takes place.
        /// </summary>
        public KitDialogResult Call(ref KeyType PrimaryKey)

        { return Call(null, ref PrimaryKey); }

        public KitServiceResult InvokeService(ref KeyType PrimaryKey, params object[] ServiceParams)

        { return InvokeService(null, ref PrimaryKey, ServiceParams); }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~PluginCallSession()
        {
            Dispose(false);
        }
    }

    public sealed class PluginCallSession<TableType, PrimaryKeyType> :
        PluginCallSession<PrimaryKeyType>, IDisposable

        where TableType : AnyTable
        where PrimaryKeyType : struct
    {

        #region PollingInterface for direct call
        public PrimaryKeyType ResultID;
        public bool ResultReceived;
        #endregion

        /// <summary>
        /// Set only when the created plugin implements the matching interface, and a plugin that
        /// implements both gets both containers. Call or InvokeService on a missing container
        /// throws NullReferenceException.
        /// </summary>
        PluginContainer<IModalUIPlugin> PC;
        PluginContainer<IModalServicePlugin> SPC;
        CallbackMessages<TypedTableTypedKey<TableType, PrimaryKeyType>> IDCallback;

        public PluginCallSession(string PluginCreationID, TypedTableTypedKey<TableType, PrimaryKeyType> PrimaryKey)
        {
            // The callback has to exist before the plugin is created, because it is passed to the
            // loader as a creation argument.
            IDCallback = new CallbackMessages<TypedTableTypedKey<TableType, PrimaryKeyType>>(this, new CallbackMessageHandler<TypedTableTypedKey<TableType, PrimaryKeyType>>(IDReceiver));
            MarshalByRefObject pluginInternal =
                Loader.GetLocalLoader().CreatePluginInstance(PluginCreationID, PrimaryKey, this.IDCallback) as MarshalByRefObject;
            if (pluginInternal is IModalUIPlugin) this.PC = new PluginContainer<IModalUIPlugin>(pluginInternal);
            if (pluginInternal is IModalServicePlugin) this.SPC = new PluginContainer<IModalServicePlugin>(pluginInternal);
        }

		public PluginCallSession(string PluginCreationID, TypedTableTypedKey<TableType, PrimaryKeyType> PrimaryKey, Dictionary<string,string> ValueDictionary)
		{
			this.IDCallback = new CallbackMessages<TypedTableTypedKey<TableType,PrimaryKeyType>>(this,new CallbackMessageHandler<TypedTableTypedKey<TableType,PrimaryKeyType>>(IDReceiver));
			MarshalByRefObject pluginInternal =
				Loader.GetLocalLoader().CreatePluginInstance(PluginCreationID,PrimaryKey,this.IDCallback,ValueDictionary) as MarshalByRefObject;
			if (pluginInternal is IModalUIPlugin) this.PC = new PluginContainer<IModalUIPlugin>(pluginInternal);
			if (pluginInternal is IModalServicePlugin) this.SPC = new PluginContainer<IModalServicePlugin>(pluginInternal);

		}

        private void IDReceiver(CallbackMessages<TypedTableTypedKey<TableType,PrimaryKeyType>> sender, TypedTableTypedKey<TableType,PrimaryKeyType> message)
        {
            // Runs when the plugin sends a key. The flag stays set, so later calls also copy this
            // key unless a new one arrives.
            this.ResultReceived = true;
            this.ResultID = message.TypedKey;
        }


        public override KitDialogResult Call(IWin32Window Owner, ref PrimaryKeyType PrimaryKey)
        {
            ISuppressUnFocusRendering Owner_suppress = Owner as ISuppressUnFocusRendering;

            // Input to the owner is blocked while the modal plugin runs, and the finally block
            // restores it even if OpenModal throws.
            if (Owner_suppress != null)
            {
                Owner_suppress.SupressClicks(Owner);
                Owner_suppress.SupressKeys(Owner);
            }
            try
            {
                KitDialogResult kdr = PC.Plugin.OpenModal();
                // The ref key is left unchanged if the plugin sent no key.
                if (this.ResultReceived) PrimaryKey = this.ResultID;
                return kdr;

            }
            finally
            {
                if (Owner_suppress != null)
                {

                    Owner_suppress.AllowClicks();
                    Owner_suppress.AllowKeys();

                }
            }

        }

        public override KitServiceResult InvokeService(IWin32Window Owner, ref PrimaryKeyType PrimaryKey, params object[] ServiceParams)
        {
            ISuppressUnFocusRendering Owner_suppress = Owner as ISuppressUnFocusRendering;
            if (Owner_suppress != null)
            {
                Owner_suppress.SupressClicks(Owner);
                Owner_suppress.SupressKeys(Owner);
            }
            try
            {
                // Requires a plugin that implements IModalServicePlugin; ServiceParams are
                // forwarded unchanged.
                KitServiceResult ksr = SPC.Plugin.InvokeService(ServiceParams);
                if (this.ResultReceived) PrimaryKey = this.ResultID;
                return ksr;
            }
            finally
            {


                if (Owner_suppress != null)
                {

                    Owner_suppress.AllowClicks();
                    Owner_suppress.AllowKeys();

                }

            }
        }
        bool disposed;
        /// <summary>
        /// The disposed flag makes any second call do nothing. A call from the finalizer only sets
        /// the flag, because the containers and the callback are released only when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)

        {
            if (disposed) return;
            disposed = true;

            if (disposing)
            {
                if (PC != null)
                    PC.Dispose();
                PC = null;
                if (SPC != null)
                    SPC.Dispose();
                SPC = null;
                IDCallback.Dispose();
                IDCallback = null;

            }


        }
        ~PluginCallSession()
        {
            Dispose(false);
        }
    }
}

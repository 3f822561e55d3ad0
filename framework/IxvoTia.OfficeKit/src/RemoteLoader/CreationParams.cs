/*
 * Carries what the server needs to build one plugin: the creation data, assembly name, type and
 * type index copied from a PluginHostInfo, plus the constructor parameters in a ParamContainer.
 * For transport it implements ISerializable by handing off to SerializeOwnedData. That method
 * writes a BitVector32 of presence flags and then only the fields that are set.
 * DeserializeOwnedData reads the flags and then the same fields in the same order, so the two
 * methods must always be changed together.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization;
using System.Security.Principal;
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    /// <summary>
    /// Contains all the information required to create the Plugin at the Server.
    /// </summary>
    [Serializable]
    public sealed class CreationParams: ISerializable, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
        /// <summary>
        /// Null when the object was built with the parameterless constructor; serialization then
        /// skips it.
        /// </summary>
        internal ParamContainer Params;
        internal PluginHostInfo.PluginInitInfo InitInfo = null;
        internal string AssemblyName = null;
        internal Type PluginType = null;
        /// <summary>
        /// Zero counts as "not set": it is not written, and a reader leaves the field at its
        /// default 0, so the value still round-trips.
        /// </summary>
        internal int TypeIndex = 0;

        /// <summary>
        /// Each member serves as a mask for the BitVector32 int indexer, so every value must be a
        /// distinct power of two; for example, HasAssemblyName = 4 tests the third bit.
        /// </summary>
        [Flags]
        private enum SerializationContext
        {
            HasParams = 1,
            HasInitInfo = 2,
            HasAssemblyName = 4,
            HasPluginType = 8,
            HasTypeIndex = 16
        }

        [DebuggerStepThrough]
        public CreationParams() { }

        [DebuggerStepThrough]
        public CreationParams(PluginHostInfo PHI, object[] Params)
        {
            this.InitInfo = PHI.InitInfo;
            this.AssemblyName = PHI.AssemblyName;
            this.PluginType = PHI.PluginType;
            this.TypeIndex = PHI.TypeIndex;
            // Wraps the raw array in a new container, whereas the other overload stores the
            // caller's container itself.
            this.Params = new ParamContainer(Params);
        }

        [DebuggerStepThrough]
        public CreationParams(PluginHostInfo PHI, ParamContainer Params)
        {
            this.InitInfo = PHI.InitInfo;
            this.AssemblyName = PHI.AssemblyName;
            this.PluginType = PHI.PluginType;
            this.TypeIndex = PHI.TypeIndex;
            this.Params = Params;
        }

        #region ISerializable Members

        [DebuggerStepThrough]
        public CreationParams(SerializationInfo info, StreamingContext context)
        {
            // The whole payload sits as one byte array under the key "_", the same key
            // GetObjectData writes.
            using (SerializationReader reader = new SerializationReader((byte[])info.GetValue("_", typeof(byte[]))))
            {
                this.DeserializeOwnedData(reader, context);
            }

        }

        [DebuggerStepThrough]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            using (SerializationWriter writer = new SerializationWriter())
            {
                SerializeOwnedData(writer, context);
                info.AddValue("_", writer.ToArray());
            }
        }
        #endregion

        [DebuggerStepThrough]
        private BitVector32 GetSerializationContext()
        {
            // Example: with only AssemblyName "A" set and TypeIndex 0, the mask is 4, so only the
            // assembly name follows the flags. An empty AssemblyName counts as absent and comes
            // back as null.
            return new BitVector32() {
                [(int)SerializationContext.HasParams] = (Params != null),
                [(int)SerializationContext.HasInitInfo] = (InitInfo != null),
                [(int)SerializationContext.HasAssemblyName] = !string.IsNullOrEmpty(AssemblyName),
                [(int)SerializationContext.HasPluginType] = (PluginType != null),
                [(int)SerializationContext.HasTypeIndex] = (TypeIndex != 0)
            };
        }

        #region IOwnedDataSerializableAndRecreatable Members

        [DebuggerStepThrough]
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            BitVector32 serializationContext = GetSerializationContext();
            // The flags go first so the reader knows which of the following optional fields to
            // expect.
            writer.WriteOptimized(serializationContext);
            if (serializationContext[(int)SerializationContext.HasParams])
            {
                // Params and InitInfo are written as whole objects and read back with ReadObject
                // plus a cast to their type.
                writer.WriteObject(this.Params);
            }
            if (serializationContext[(int)SerializationContext.HasInitInfo])
            {
                writer.WriteObject(this.InitInfo);
            }
            if (serializationContext[(int)SerializationContext.HasAssemblyName])
            {
                writer.WriteOptimized(this.AssemblyName);
            }
            if (serializationContext[(int)SerializationContext.HasPluginType])
            {
                writer.WriteOptimized(this.PluginType);
            }
            if (serializationContext[(int)SerializationContext.HasTypeIndex])
            {
                writer.WriteOptimized(this.TypeIndex);
            }
        }


        [DebuggerStepThrough]
        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            // Reads in exactly the order SerializeOwnedData wrote; fields whose flag is clear keep
            // their initializer values (null or 0).
            BitVector32 serializationContext = reader.ReadOptimizedBitVector32();
            if (serializationContext[(int)SerializationContext.HasParams]){
                this.Params = (ParamContainer)reader.ReadObject();
            }
            if (serializationContext[(int)SerializationContext.HasInitInfo]){
                this.InitInfo = (PluginHostInfo.PluginInitInfo)reader.ReadObject();
            }
            if (serializationContext[(int)SerializationContext.HasAssemblyName]){
                this.AssemblyName = reader.ReadOptimizedString();
            }
            if (serializationContext[(int)SerializationContext.HasPluginType]){
                this.PluginType = reader.ReadOptimizedType();
            }
            if (serializationContext[(int)SerializationContext.HasTypeIndex]){
                this.TypeIndex = reader.ReadOptimizedInt32();
            }
        }
        #endregion

        #region ISerializationDataNesting Members

        public System.Collections.Generic.IEnumerable<Memento.Memento.Accessor> GetInternalData()
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.IEnumerable<NestedDataGetter> GetNestedData()
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}

/*
 * Holds the argument array used to construct a plugin and converts it to a compact byte form and
 * back. Standard .NET serialization (GetObjectData and the private constructor) and the byte
 * helpers both go through SerializeOwnedData and DeserializeOwnedData, so the layout is defined in
 * one place: a flag vector, then a count and each object, but only when there are arguments.
 * Implicit conversions let callers pass a plain object array where a container is expected, and
 * read one back without null checks.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    /// <summary>
    /// Serializable set of objects fro Plugin Construction Assimilation
    /// </summary>
    [Serializable]
    public sealed class ParamContainer : ISerializable, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
        /// <summary>
        /// Null after the default constructor, or when a null array was wrapped.
        /// </summary>
        private Object[] Params;

        #region Operator Overloads

        /// <summary>
        /// A null container or a null inner array both yield a new empty array, so callers can
        /// enumerate the result without checking it.
        /// </summary>
        [DebuggerStepThrough]
        public static implicit operator Object[](ParamContainer Params)
        {
            if ((Params != null) && (Params.Params != null))
                return Params.Params;

            return new Object[] { };
        }

        /// <summary>
        /// Wraps the array as given, so a null array produces a container whose Params is null.
        /// </summary>
        [DebuggerStepThrough]
        public static implicit operator ParamContainer(Object[] Params)
        {
            return new ParamContainer(Params);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor for serialziation
        /// </summary>
        [DebuggerStepThrough]
        public ParamContainer()
        {
        }

        /// <summary>
        /// Constructor for non-empty paarameter set
        /// </summary>
        /// <param name="Params">Parameters for Plugin Creation</param>
        [DebuggerStepThrough]
        public ParamContainer(params Object[] Params)
        {
            // Keeps the caller's array reference, so later changes to that array show up in the
            // container.
            this.Params = Params;
        }
        #endregion

        #region Serialziation

        #region ISerializable members

        /// <summary>
        /// Deserializing constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [DebuggerStepThrough]
        private ParamContainer(SerializationInfo info, StreamingContext context)
        {
            // The whole payload is one byte array stored under the name "_", the same name
            // GetObjectData writes.
            using (SerializationReader reader = new SerializationReader((byte[])info.GetValue("_", typeof(byte[]))))
            {
                this.DeserializeOwnedData(reader, context);
            }
        }

        /// <summary>
        /// Encode Container to Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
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

        #region IOwnedDataSerializable Members
        /// <summary>
        /// Bit masks read through BitVector32's int indexer, so HasObjects = 1 tests bit 0.
        /// </summary>
        [Flags]
        private enum SerializationContext
        {
            HasObjects = 1
        }

        [DebuggerStepThrough]
        private System.Collections.Specialized.BitVector32 GetSerializationContext()
        {
            // The flag is set only for a non-null, non-empty array. Null and empty arguments
            // therefore serialize identically, as the flags alone.
            return new System.Collections.Specialized.BitVector32()
            {
                [(int)SerializationContext.HasObjects] = (this.Params != null && this.Params.Length != 0)
            };
        }
        
        
        /// <summary>
        /// Plugin Constructor Parameters
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        [DebuggerStepThrough]
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            System.Collections.Specialized.BitVector32 serializationContext = GetSerializationContext();
            writer.WriteOptimized(serializationContext);
            // With the remoting surrogate selector, MarshalByRefObject arguments are written as
            // object references rather than copied by value. The finally block clears the selector
            // so the writer does not keep it after this call.
            writer.SurrogateSelector = new System.Runtime.Remoting.Messaging.RemotingSurrogateSelector();

            try
            {
                if (serializationContext[(int)SerializationContext.HasObjects])
                {
                    // Worked example: for Params {"a", 5}, the writer emits the flags with bit 0
                    // set, then the count 2, then the two objects.
                    writer.WriteOptimized(this.Params.Length);
                    foreach (Object o in this.Params)
                        writer.WriteObject(o);
                }

            }
            finally
            {
                writer.SurrogateSelector = null;
            }
        }

        /// <summary>
        /// Decode Parameters
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="context"></param>
        [DebuggerStepThrough]
        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            // Reads in exactly the order SerializeOwnedData writes. When the flag is clear, Params
            // stays as it was, so an empty array round-trips as null. The implicit conversion
            // still returns an empty array in that case.
            System.Collections.Specialized.BitVector32 serializationContext = reader.ReadOptimizedBitVector32();
            if (serializationContext[(int)SerializationContext.HasObjects])
            {
                int cnt = reader.ReadOptimizedInt32();
                this.Params = new object[cnt];

                for (int i = 0; i < this.Params.Length; i++)
                {
                    this.Params[i] = reader.ReadObject();
                }
            }
        }
        #endregion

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

        #region Misc methods
        
        /// <summary>
        /// A null input returns null rather than an empty container. The context passed to
        /// deserialization is null.
        /// </summary>
        public static ParamContainer FromSerializedBytes(byte[] serialization)
        {
            if(serialization == null) return null;

            ParamContainer result = new ParamContainer();
            using(SerializationReader reader = new SerializationReader(serialization)) result.DeserializeOwnedData(reader, null);
            return result;
        }

        /// <summary>
        /// Produces the same layout that GetObjectData stores under "_".
        /// </summary>
        public byte[] ToSerializedBytes()
        {
            using(SerializationWriter writer = new SerializationWriter())
            {
                this.SerializeOwnedData(writer, null);
                return writer.ToArray();
            }
        }
        
        #endregion
    }
}

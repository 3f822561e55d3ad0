/*
 * Combines a message filter that lets every message through unchanged with a nested Hashtable
 * wrapper that can travel in the logical call context. It can also be serialized. Standard
 * serialization goes through GetObjectData and the private constructor. Both pack or unpack the
 * owned-data bytes under a single entry named "_". The owned-data format is a BitVector32 flag
 * word, followed by the Hashtable only when the flag says it holds entries.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools.Helpers
{
    internal sealed class MessageLoopThreadContextListener : IMessageFilter
    {
        /// <summary>
        /// Returning false lets each message continue through normal dispatch.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            return false;
        }

        [Serializable]
        public sealed class ThreadParamContainer : ISerializable, SimmoTech.Utils.Serialization.IOwnedDataSerializableAndRecreatable, SimmoTech.Utils.Serialization.IOwnedDataSerializable, System.Runtime.Remoting.Messaging.ILogicalThreadAffinative
        {
            
            #region Storage

            /// <summary>
            /// May be null, both after the parameterless constructor and after deserializing an
            /// empty table.
            /// </summary>
            Hashtable Params;

            #endregion

            #region Conversion

            public static implicit operator Hashtable( ThreadParamContainer Params )
            {
                // A null table converts to a new empty Hashtable, so callers get a non-null
                // result, but entries added to that new table are not stored back here.
                if( Params.Params != null )
                    return Params.Params;

                return new Hashtable();
            }

            public static implicit operator ThreadParamContainer( Hashtable Params )
            {
                // Wraps the given Hashtable reference itself through the constructor, which only
                // assigns it.
                return new ThreadParamContainer( Params );
            }

            #endregion

            #region Constructors       

            public ThreadParamContainer() {}

            public ThreadParamContainer( Hashtable Params )
            {
                this.Params = Params;
            }

            private ThreadParamContainer( SerializationInfo info, StreamingContext context )
            {
                // Reads the byte array under the same "_" key that GetObjectData writes; the two
                // must stay in step.
                using( SimmoTech.Utils.Serialization.SerializationReader reader = new SimmoTech.Utils.Serialization.SerializationReader( (byte[]) info.GetValue("_", typeof(byte[])) ) )
                    this.DeserializeOwnedData( reader, context );
            }

            public void GetObjectData( SerializationInfo info, StreamingContext context )
            {
                using( SimmoTech.Utils.Serialization.SerializationWriter writer = new SimmoTech.Utils.Serialization.SerializationWriter() )
                {
                    this.SerializeOwnedData( writer, context );
                    info.AddValue("_", writer.ToArray() );
                }
            }

            #endregion

            #region Datenserialisierung

            /// <summary>
            /// Used as a BitVector32 mask, so value 1 selects the lowest bit.
            /// </summary>
            private const int HasObjects = 1 << 0;

            private BitVector32 GetSerializationContext()
            {
                // The flag is set only for a non-null table with at least one entry. For example,
                // an empty Hashtable writes no object, and on reading Params stays null.
                return new BitVector32
                {
                    [HasObjects] = Params != null && Params.Count > 0,
                };
            }


            /// <summary>
            /// Nur angeschlossene eigenständig serialisierbare Daten, aber keine Nachbar-Referenzen!
            /// </summary>
            public void SerializeOwnedData( SimmoTech.Utils.Serialization.SerializationWriter writer, object context )
            {
                BitVector32 serializationContext = this.GetSerializationContext();

                // The flag word goes first because DeserializeOwnedData reads it before deciding
                // whether an object follows.
                writer.WriteOptimized( serializationContext );

                // The remoting surrogate selector applies only while the Hashtable is written; the
                // finally block clears it so the writer is not left with it after an exception.
                writer.SurrogateSelector = new System.Runtime.Remoting.Messaging.RemotingSurrogateSelector();
                try
                {
                    if (serializationContext[HasObjects])
                        writer.WriteObject(Params);
                }
                finally
                {
                    writer.SurrogateSelector = null;
                }
            }

            /// <summary>
            /// Nur angeschlossene eigenständig serialisierbare Daten, aber keine Nachbar-Referenzen!
            /// </summary>
            public void DeserializeOwnedData(SimmoTech.Utils.Serialization.SerializationReader reader, object context)
            {
                // Reading follows the write order exactly: flag word, then the table only if
                // flagged.
                BitVector32 receivedContext = reader.ReadOptimizedBitVector32();

                // Without the flag Params keeps its current value.
                if (receivedContext[HasObjects])
                    this.Params = (Hashtable)reader.ReadObject();
            }

            #endregion
        }
    }
}

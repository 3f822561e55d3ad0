using System;
using System.Linq;

namespace IxvoTia.Wo5.Menu
{
    /// <summary>
    /// Schlüssel eines Plug-ins im Menü: seine GUID (Hash der Plugin-Id) und der Hash des öffentlichen Schlüssels seiner
    /// Assembly, wie TPlugin sie speichert. Gleich, wenn beide Byte-Folgen gleich sind.
    /// </summary>
    internal struct PluginKey : IEquatable<PluginKey>
    {
        readonly byte[] GUID;
        readonly byte[] PublicKeyHash;

        public PluginKey(byte[] GUID, byte[] PublicKeyHash)
        {
            this.GUID = GUID ?? new byte[0];
            this.PublicKeyHash = PublicKeyHash ?? new byte[0];
        }

        public bool Equals(PluginKey other)
        {
            return GUID.SequenceEqual(other.GUID) && PublicKeyHash.SequenceEqual(other.PublicKeyHash);
        }

        public override bool Equals(object obj)
        {
            return obj is PluginKey && Equals((PluginKey)obj);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (byte b in GUID.Concat(PublicKeyHash))
                hash = hash * 31 + b;
            return hash;
        }

        public override string ToString()
        {
            return BitConverter.ToString(GUID) + "/" + BitConverter.ToString(PublicKeyHash);
        }
    }
}

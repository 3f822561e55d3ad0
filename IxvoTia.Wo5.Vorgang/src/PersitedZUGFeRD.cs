/*
 * Holds XML, schematron, XSD, info and preview payloads as gzip-compressed byte arrays, with
 * properties that decompress on read and compress on assignment. Serialization first writes a
 * BitVector32 of presence flags, then only the flagged fields in a fixed order. Deserialization
 * reads the same flags and fields in the same order, so the two methods must change together.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;

namespace IxvoTia.Wo5.Vorgang
{
    internal class PersitedZUGFeRD : Memento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
        /// <summary>
        /// Backs both xml_bytes and xml, so assigning either one replaces the other.
        /// </summary>
        public byte[] _xml;
        /// <summary>
        /// Each read decompresses again, so repeated access repeats the gzip work.
        /// </summary>
        public string info { get => DebugHelpers.GetText(Decompress(_info)); internal set => _info = Compress(value); }
        public string preview { get => DebugHelpers.GetText(Decompress(_preview)); internal set => _preview = Compress(value); }
        public byte[] _schematron;
        public byte[] _xsd;
        public byte[] _info;
        public byte[] _preview;
        public byte[] xml_bytes { get => Decompress(_xml); internal set => _xml = Compress(value); }
        public string xml { get => DebugHelpers.GetText(Decompress(_xml)); internal set => _xml = Compress(value); }
        public string schematron { get => DebugHelpers.GetText(Decompress(_schematron)); internal set => _schematron = Compress(value); }
        public string xsd { get => DebugHelpers.GetText(Decompress(_xsd)); internal set => _xsd = Compress(value); }
        public string ConformanceLevel;
        public string ZUGFeRDVersion;


        /// <summary>
        /// Each flag is a single bit used as a BitVector32 mask, and the values must stay fixed for
        /// stored data to load.
        /// </summary>
        private const int Hasxml = 0x01;
        private const int Hasschema = 0x02;
        private const int Hasxsd = 0x04;
        private const int HasConformanceLevel = 0x08;
        private const int HasZUGFeRDVersion = 0x10;
        private const int HasInfo = 0x20;
        private const int HasPreview = 0x40;
        private const int HasToken = 0x80;

        /// <summary>
        /// A null input returns null, so assigning null to a property clears its payload and its
        /// flag at serialization.
        /// </summary>
        private static byte[] Compress(string input)
        {
            if (input == null) { return null; }
            return Compress(DebugHelpers.GetBytes(input));
        }

        private static byte[] Compress(byte[] input)
        {
            if (input == null) { return null; }
            using (MemoryStream result = new MemoryStream())
            {
                // Passing true for leaveOpen keeps result open after the gzip stream is disposed.
                // Disposing that stream writes the gzip trailer, so ToArray must run after the
                // inner using block or the output is truncated.
                using (GZipStream zipStream = new GZipStream(result, CompressionLevel.Optimal, true))
                {
                    zipStream.Write(input, 0, input.Length);
                }
                return result.ToArray();
            }
        }
        /// <summary>
        /// The input must be gzip data as produced by Compress, otherwise GZipStream throws
        /// InvalidDataException. A null input returns null.
        /// </summary>
        private static byte[] Decompress(byte[] input)
        {
            if (input == null) { return null; }
            using (MemoryStream decompressedStream = new MemoryStream())
            {
                using (MemoryStream compressStream = new MemoryStream(input))
                using (var original = new GZipStream(compressStream, CompressionMode.Decompress, true))
                {
                    original.CopyTo(decompressedStream);
                }
                return decompressedStream.ToArray();
            }
        }

        public override Type MementoOwnerType => typeof(VorgangDiskret);
        public string Token;

        /// <summary>
        /// Byte arrays count as present only when they are non-empty. A whitespace-only Token is
        /// not written, so after a round trip it stays unset.
        /// </summary>
        BitVector32 GetSerializationContext() => new BitVector32
        {
            [Hasxml] = (_xml != null && _xml.Length > 0),
            [Hasschema] = (_schematron != null && _schematron.Length > 0),
            [Hasxsd] = (_xsd != null && _xsd.Length > 0),
            [HasConformanceLevel] = string.IsNullOrEmpty(ConformanceLevel) == false,
            [HasZUGFeRDVersion] = string.IsNullOrEmpty(ZUGFeRDVersion) == false,
            [HasInfo] = (_info != null && _info.Length > 0),
            [HasPreview] = (_preview != null && _preview.Length > 0),
            [HasToken] = !string.IsNullOrWhiteSpace(Token),
        };

        /// <summary>
        /// The write order here must match the read order in DeserializeOwnedData, because the
        /// reader has no field tags and relies only on the flags and that order.
        /// </summary>
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            var ctx = GetSerializationContext();
            writer.WriteOptimized(ctx);
            if (ctx[Hasxml]) { writer.Write(this._xml); }
            if (ctx[Hasschema]) { writer.Write(this._schematron); }
            if (ctx[Hasxsd]) { writer.Write(this._xsd); }
            if (ctx[HasConformanceLevel]) { writer.WriteOptimized(this.ConformanceLevel); }
            if (ctx[HasZUGFeRDVersion]) { writer.WriteOptimized(this.ZUGFeRDVersion); }
            if (ctx[HasInfo]) { writer.Write(this._info); }
            if (ctx[HasPreview]) { writer.Write(this._preview); }
            if (ctx[HasToken]) { writer.WriteOptimized(this.Token); }
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            // Fields whose flag is clear are not assigned, so they keep whatever value this
            // instance already had. The exceptions are ConformanceLevel and ZUGFeRDVersion, which
            // fall back to defaults.
            var ctx = reader.ReadOptimizedBitVector32();
            if (ctx[Hasxml]) { this._xml = reader.ReadByteArray(); }
            if (ctx[Hasschema]) { this._schematron = reader.ReadByteArray(); }
            if (ctx[Hasxsd]) { this._xsd = reader.ReadByteArray(); }
            if (ctx[HasConformanceLevel])
            {
                this.ConformanceLevel = reader.ReadOptimizedString();
            }
            else
            {
                // An empty ConformanceLevel is never written, so it comes back as "EXTENDED".
                // ZUGFeRDVersion behaves the same way and comes back as "2.1".
                this.ConformanceLevel = "EXTENDED";
            }
            if (ctx[HasZUGFeRDVersion])
            {
                this.ZUGFeRDVersion = reader.ReadOptimizedString();
            }
            else
            {
                this.ZUGFeRDVersion = "2.1";
            }
            if (ctx[HasInfo]) { this._info = reader.ReadByteArray(); }
            if (ctx[HasPreview]) { this._preview = reader.ReadByteArray(); }
            if (ctx[HasToken]) { this.Token = reader.ReadOptimizedString(); }
        }

        /// <summary>
        /// Yields nothing, so the payloads are not exposed as memento accessors.
        /// </summary>
        public override IEnumerable<Memento.Accessor> GetInternalData()
        {
            yield break;
        }

        public override IEnumerable<NestedDataGetter> GetNestedData()
        {
            yield break;
        }
    }
}

/*
 * Holds the SMTP and POP3 connection settings of a mail sender, plus OAuth values kept as one JSON
 * object that is stored only in encrypted form. The OAuth properties read and write that object
 * through GetOAuth and SetOAuth, which parse the decrypted text lazily and re-encrypt it after
 * every change. SerializeOwnedData writes a BitVector32 of presence flags followed by only the
 * flagged values, and DeserializeOwnedData must read them back in exactly the same order. The
 * ISerializable members wrap that stream in a single byte array, and the same flags drive
 * AreAllRequiredParametersSet.
 */
using IxvoTia.OfficeKit.Memento;
using Newtonsoft.Json.Linq;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;

namespace IxvoTia.Wo5.Email
{
    /// <summary>
    /// The nullable properties have private getters, so outside code reads them through iSmtpPort,
    /// bSmtpSSL and the like, which turn null into 0 or false.
    /// </summary>
    [Serializable]
    public class SmtpSettings : ISerializable, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
        /// <summary>
        /// Key handed to both CryptString and DeCryptString for the OAuth JSON, so the same key
        /// serves both directions.
        /// </summary>
        private const string pwd = "PLACEHOLDER_OAUTH_SETTINGS_KEY";

        /// <summary>
        /// Encrypted OAuth JSON; this is the form that gets serialized, and the two caches below
        /// are derived from it.
        /// </summary>
        public string _cOAuthSettings;
        /// <summary>
        /// Decrypted text cache; null means not yet decrypted, and the JsonContent getter fills it
        /// on first read.
        /// </summary>
        private string _sOAuthSettings;

        /// <summary>
        /// Parsed cache of the JSON; every change to the text sets it to null so the next
        /// JsonObject read parses again.
        /// </summary>
        private JObject _jsonObject;

        public SmtpSettings()
        {
        }

        public string Sender { get; set; }
        public string SenderInfo { get; set; }
        public string SenderEmail { get; set; }

        public string SmtpServer { get; set; }
        public int? SmtpPort { private get; set; }
        /// <summary>
        /// Example: SmtpPort null or never set gives 0, which the serialization flags also treat as
        /// no port.
        /// </summary>
        public int iSmtpPort
        {
            get
            {
                if (SmtpPort == null)
                    return 0;
                return SmtpPort.Value;
            }
        }

        public string SmtpUser { get; set; }
        public byte[] SmtpPassword { get; set; }

        public bool? SmtpSSL { private get; set; }
        /// <summary>
        /// Null reads as false; after DeserializeOwnedData the backing value is never null because
        /// it is set from its flag.
        /// </summary>
        public bool bSmtpSSL
        {
            get
            {
                if (SmtpSSL.HasValue)
                    return SmtpSSL.Value;
                return false;
            }
        }

        public bool? PopBeforeSmtp { private get; set; }
        public bool bPopBeforeSmtp
        {
            get
            {
                if (PopBeforeSmtp.HasValue)
                    return PopBeforeSmtp.Value;
                return false;
            }
        }

        public string PopServer { get; set; }
        public int? PopPort { private get; set; }
        public int iPopPort
        {
            get
            {
                if (PopPort == null)
                    return 0;
                return PopPort.Value;
            }
        }

        public string PopUser { get; set; }
        public byte[] PopPassword { get; set; }

        public bool? PopSSL { private get; set; }
        public bool bPopSSL
        {
            get
            {
                if (PopSSL.HasValue)
                    return PopSSL.Value;
                return false;
            }
        }

        /// <summary>
        /// Compared with cAuthType_OAuth2 (32) to decide whether the OAuth settings get serialized
        /// at all.
        /// </summary>
        public int AuthType { get; set; }
        /// <summary>
        /// The getter decrypts _cOAuthSettings once and caches it; the setter stores the plaintext,
        /// re-encrypts it into _cOAuthSettings and drops the parsed cache, keeping all three fields
        /// in step.
        /// </summary>
        private string JsonContent
        {
            get
            {
                if (_sOAuthSettings == null)
                {
                    _jsonObject = null;
                    _sOAuthSettings = IxvoTia.OfficeKit.Security.CryptingHelpers.DeCryptString(_cOAuthSettings, pwd);
                }

                return _sOAuthSettings;
            }
            set
            {
                _jsonObject = null;
                _sOAuthSettings = value;
                _cOAuthSettings = IxvoTia.OfficeKit.Security.CryptingHelpers.CryptString(value, pwd);
            }
        }

        private JObject JsonObject
        {
            get
            {
                // Empty or whitespace text parses as an empty object, so reads against empty
                // settings find no property instead of failing to parse.
                if (_jsonObject == null)
                    _jsonObject = JObject.Parse(string.IsNullOrWhiteSpace(JsonContent) ? "{}" : JsonContent);
                return _jsonObject;
            }
        }
        /// <summary>
        /// A missing property returns default(T), which is null for the string and array properties
        /// below.
        /// </summary>
        public T GetOAuth<T>(string propertyName)
        {
            if (this.JsonObject.TryGetValue(propertyName, out var pvalue) == true)
            {
                return pvalue.ToObject<T>();
            }

            return default(T);
        }

        /// <summary>
        /// Null removes the property rather than storing a JSON null. The whole object is then
        /// written back compactly through JsonContent, which re-encrypts it and clears the parsed
        /// cache, so the next read parses the text just written.
        /// </summary>
        public void SetOAuth<T>(string propertyName, T value)
        {
            if (value == null)
                this.JsonObject.Remove(propertyName);
            else
                this.JsonObject[propertyName] = JToken.FromObject(value);
            this.JsonContent = this.JsonObject.ToString(Newtonsoft.Json.Formatting.None);
        }
        public string OAuthAppID
        {
            get { return this.GetOAuth<string>(nameof(OAuthAppID)); }
            set { this.SetOAuth(nameof(OAuthAppID), value); }
        }
        public string OAuthDirID
        {
            get { return this.GetOAuth<string>(nameof(OAuthDirID)); }
            set { this.SetOAuth(nameof(OAuthDirID), value); }
        }

        public string OAuthRedirUri
        {
            get { return this.GetOAuth<string>(nameof(OAuthRedirUri)); }
            set { this.SetOAuth(nameof(OAuthRedirUri), value); }
        }

        public string[] OAuthScopes
        {
            get { return this.GetOAuth<string[]>(nameof(OAuthScopes)); }
            set { this.SetOAuth(nameof(OAuthScopes), value); }
        }

        /// <summary>
        /// Returns an empty sequence, so no memento accessors are exposed for this object.
        /// </summary>
        public IEnumerable<IxvoTia.OfficeKit.Memento.Memento.Accessor> GetInternalData()
        {
            yield break;
        }

        /// <summary>
        /// Likewise empty: there is no nested data to handle separately.
        /// </summary>
        public IEnumerable<NestedDataGetter> GetNestedData()
        {
            yield break;
        }

        /// <summary>
        /// Bit masks for the BitVector32 indexer, one per optional value; the bit positions are
        /// part of the stored format, so renumbering them breaks reading data written earlier.
        /// </summary>
        const int HasSenderEmail = 1 << 0;
        const int HasSmtpServer = 1 << 1;
        const int HasSmtpPort = 1 << 2;
        const int HasSmtpUser = 1 << 3;
        const int HasSmtpPassword = 1 << 4;
        const int HasSmtpSSL = 1 << 5;
        const int HasPopBeforeSmtp = 1 << 6;
        const int HasPopServer = 1 << 7;
        const int HasPopPort = 1 << 8;
        const int HasPopUser = 1 << 9;
        const int HasPopPassword = 1 << 10;
        const int HasPopSSL = 1 << 11;
        const int HasOAuthSettings = 1 << 12;
        const int HasAuthType = 1 << 13;

        /// <summary>
        /// Compared by equality against AuthType; it is not used as a flag mask here.
        /// </summary>
        public const int cAuthType_OAuth2 = 1 << 5;

        /// <summary>
        /// Each flag means the value is present and worth storing: blank strings, empty byte
        /// arrays, ports of 0 and false or null booleans all count as absent. OAuth settings count
        /// only when AuthType equals cAuthType_OAuth2, so with any other AuthType they are dropped
        /// on serialization.
        /// </summary>
        private BitVector32 GetSerializationFlags()
        {
            return new BitVector32()
            {
                [HasSenderEmail] = !string.IsNullOrWhiteSpace(SenderEmail),
                [HasSmtpServer] = !string.IsNullOrWhiteSpace(SmtpServer),
                [HasSmtpPort] = SmtpPort != null && SmtpPort.Value != 0,
                [HasSmtpUser] = !string.IsNullOrWhiteSpace(SmtpUser),
                [HasSmtpPassword] = SmtpPassword != null && SmtpPassword.Length != 0,
                [HasSmtpSSL] = SmtpSSL != null && SmtpSSL.Value == true,
                [HasPopBeforeSmtp] = PopBeforeSmtp != null && PopBeforeSmtp.Value == true,
                [HasPopServer] = !string.IsNullOrWhiteSpace(PopServer),
                [HasPopPort] = PopPort != null && PopPort.Value != 0,
                [HasPopUser] = !string.IsNullOrWhiteSpace(PopUser),
                [HasPopPassword] = PopPassword != null && PopPassword.Length != 0,
                [HasPopSSL] = PopSSL != null && PopSSL.Value == true,
                [HasAuthType] = AuthType != 0,
                [HasOAuthSettings] = !string.IsNullOrWhiteSpace(_cOAuthSettings) && AuthType == cAuthType_OAuth2
            };
        }

        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            var flags = this.GetSerializationFlags();
            // The flags go first; the SSL and PopBeforeSmtp booleans are carried by the flags
            // alone and have no payload.
            writer.WriteOptimized(flags);
            if (flags[HasSenderEmail])
                writer.WriteOptimized(SenderEmail);
            if (flags[HasSmtpServer])
                writer.WriteOptimized(SmtpServer);
            if (flags[HasSmtpPort])
                writer.WriteOptimized(SmtpPort.Value);
            if (flags[HasSmtpUser])
                writer.WriteOptimized(SmtpUser);
            // The length prefix tells the reader how many raw bytes follow.
            if (flags[HasSmtpPassword])
            {
                writer.WriteOptimized(SmtpPassword.Length);
                writer.WriteBytesDirect(SmtpPassword);
            }
            if (flags[HasPopServer])
                writer.WriteOptimized(PopServer);
            if (flags[HasPopPort])
                writer.WriteOptimized(PopPort.Value);
            if (flags[HasPopUser])
                writer.WriteOptimized(PopUser);
            if (flags[HasPopPassword])
            {
                writer.WriteOptimized(PopPassword.Length);
                writer.WriteBytesDirect(PopPassword);
            }
            if (flags[HasOAuthSettings])
                writer.WriteOptimized(_cOAuthSettings);

            // AuthType comes after the OAuth text, and the reader keeps the same order.
            if (flags[HasAuthType])
                writer.WriteOptimized(AuthType);               
        }

        /// <summary>
        /// Mirrors SerializeOwnedData field for field; reading one value out of order shifts every
        /// later read.
        /// </summary>
        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            var flags = reader.ReadOptimizedBitVector32();
            // Booleans come straight from the flags, so an absent flag becomes false rather than
            // null.
            PopSSL = flags[HasPopSSL];
            SmtpSSL = flags[HasSmtpSSL];
            PopBeforeSmtp = flags[HasPopBeforeSmtp];

            if (flags[HasSenderEmail])
                SenderEmail = reader.ReadOptimizedString();
            if (flags[HasSmtpServer])
                SmtpServer = reader.ReadOptimizedString();
            if (flags[HasSmtpPort])
                SmtpPort = reader.ReadOptimizedInt32();
            if (flags[HasSmtpUser])
                SmtpUser = reader.ReadOptimizedString();
            if (flags[HasSmtpPassword])
            {
                var cSmtpPassword = reader.ReadOptimizedInt32();
                SmtpPassword = reader.ReadBytesDirect(cSmtpPassword);
            }
            if (flags[HasPopServer])
                PopServer = reader.ReadOptimizedString();
            if (flags[HasPopPort])
                PopPort = reader.ReadOptimizedInt32();
            if (flags[HasPopUser])
                PopUser = reader.ReadOptimizedString();
            if (flags[HasPopPassword])
            {
                var cPopPassword = reader.ReadOptimizedInt32();
                PopPassword = reader.ReadBytesDirect(cPopPassword);
            }
            // With the caches still empty, as after the serialization constructor, this text is
            // decrypted on the next OAuth read.
            if (flags[HasOAuthSettings])
                _cOAuthSettings = reader.ReadOptimizedString();
            if (flags[HasAuthType])
                AuthType = reader.ReadOptimizedInt32();
        }

        /// <summary>
        /// Reads back the byte array that GetObjectData stored under the name "_".
        /// </summary>
        SmtpSettings(SerializationInfo info, StreamingContext context)
        {
            using (var reader = new SerializationReader((byte[])info.GetValue("_", typeof(byte[]))))
                DeserializeOwnedData(reader, context);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            using (var writer = new SerializationWriter())
            {
                this.SerializeOwnedData(writer, context);
                info.AddValue("_", writer.ToArray());
            }
        }

        /// <summary>
        /// Each rule pairs a condition on the flags with the fields it then requires. Example:
        /// server set, port 0, password set, user blank and PopBeforeSmtp off gives "Smtp Port" and
        /// "Smtp User"; the POP3 rule is skipped. The result is true only when errors is empty.
        /// </summary>
        public bool AreAllRequiredParametersSet(out string[] errors)
        {
            (Func<BitVector32, bool>, Tuple<int, string>[])[] requiredFields = new (Func<BitVector32, bool>, Tuple<int, string>[])[]
                {
                    ((flags) => true, new [] { Tuple.Create(HasSmtpServer, "Smtp Server"), Tuple.Create(HasSmtpPort, "Smtp Port") }),
                    ((flags) => flags[HasSmtpPassword], new [] { Tuple.Create(HasSmtpUser, "Smtp User") }),
                    ((flags) => flags[HasPopBeforeSmtp], new [] { Tuple.Create(HasPopServer, "Pop3 Server"), Tuple.Create(HasPopPort, "Pop3 Port"), Tuple.Create(HasPopUser, "Pop3 User"), Tuple.Create(HasPopPassword, "Pop3 Password") }),
                };

            // Uses the same presence rules as serialization, so a port of 0 or a whitespace user
            // counts as missing.
            var flags = this.GetSerializationFlags();
            errors = requiredFields.Where(t => t.Item1(flags)).SelectMany(t => t.Item2.Where(a => flags[a.Item1] == false).Select(a => a.Item2)).Concat(Array.Empty<string>()).ToArray();
            return errors.Length == 0;
        }
    }
}

/*
 * Loads, keeps and rewrites the machine's encrypted Users.info record and runs the interactive
 * logon against the logon database it names. InitInfo stores a serialized ConnectionInfo (database
 * type, connection string, computer data, company key, licence bytes, server addresses) encrypted
 * with a fresh AES key, and that key is RSA-wrapped by a machine key container. GetDbAccess
 * decrypts it, reconciles the licence with the shared folder and the portal, and returns an Info
 * with a new database helper. Logon wraps that Info in a LogonSession and hands the user list to a
 * callback. Its steps ValidateUser, SelectComputerProfile, SelectDb and SetPrincipal each check
 * the session state the previous one set.
 */
using static IxvoTia.OfficeKit.Managers;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Properties;
using IxvoTia.OfficeKit.Remoting.FrameworkSecurity;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Security;
using IxvoTia.wuapi;
using IxvoTia.Wo5.Constants;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Acts as memento owner through GetState and SetState. The current record lives in _UserInfo
    /// and the logon in progress in Session. Both are per instance, while the first-start flags are
    /// static.
    /// </summary>
    internal class UserManagement : IMementoOwner
    {
        /// <summary>
        /// Called only when more than one profile is found. The returned object must be one of the
        /// list entries, otherwise SelectComputerProfile fails.
        /// </summary>
        public delegate UserManagement.ComputerProfile ComputerProfileSelectCallback(List<UserManagement.ComputerProfile> ComputerProfiles);

        /// <summary>
        /// The numeric values matter beyond display. DataBase tests HasFlag(normal), which checks
        /// bit 1, and the ID sign it derives drives later licence handling.
        /// </summary>
        public enum DataBaseState
        {
            [System.ComponentModel.Description("korrekt lizensiert")] normal = 1,
            [System.ComponentModel.Description("wegen mehrfach verwendeter Lizenz im Nur-Lese-Modus")] readOnly = 2,
            [System.ComponentModel.Description("während Wartezeit wegen Lizenz-Zuordnungsänderung aktuell im Nur-Lese-Modus")] pendingActivation = 6,
            [System.ComponentModel.Description("keine gültige Lizenz zugeordnet")] NoLicense = 5,
        };

        /// <summary>
        /// Receives the selectable databases, the number of unlicensed entries shown, and the count
        /// and newest time of disabled databases. Returning null makes SelectDb report cancel.
        /// Throwing NeedMandantLicenseAbort opens client administration instead.
        /// </summary>
        public delegate UserManagement.DataBase DbSelectCallback(List<UserManagement.DataBase> DataBases, int noLicenseCount, int DisabledCount, DateTime? LastDisabledDate);

        /// <summary>
        /// Gets the users sorted by nickname. Its bool result becomes the result of Logon.
        /// </summary>
        public delegate bool LogonCallback(List<UserManagement.NickName> Users);

        /// <summary>
        /// The persisted form of Users.info. Infos holds only encrypted arrays, and the plaintext
        /// ConnectionInfo exists only while it is being built or read.
        /// </summary>
        [Serializable]
        private sealed class InitInfo 
            : Memento.Memento
            , IOwnedDataSerializableAndRecreatable
            , SimmoTech.Utils.Serialization.IOwnedDataSerializable
            , Memento.ISerializationDataNesting
        {
            /// <summary>
            /// Builds the plaintext record, which also resolves the database host, then encrypts
            /// and stores it through SetInfo. That needs an administrator or an already readable
            /// key container.
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            public InitInfo(Data.DataBaseTypes DbType, string ConnectionString, string ComputerName, byte[] ComputerIdentity, byte[] CompanyKey, byte[] LicenseBytes)
                : this()
            {
                byte[] Info = new ConnectionInfo(DbType, ConnectionString, ComputerName, ComputerIdentity, CompanyKey, LicenseBytes)
                    .SerializeToBuffer();
                // Clears only the parameter; the connection string stays in the serialized
                // ConnectionInfo buffer.
                ConnectionString = null;

                SetInfo(Info);
            }

            /// <summary>
            /// Used by deserialization. Infos stays null until DeserializeOwnedData fills it.
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            public InitInfo()
            {
            }

            /// <summary>
            /// Decrypts the current record, copies every field except the licence, and re-encrypts
            /// with the new licence bytes. The copy resolves the server addresses again. A record
            /// that cannot be read ends the application through GetCI.
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            internal void SetLicense(byte[] LicenseBytes)
            {
                byte[] Info = new ConnectionInfo(GetCI(), LicenseBytes)
                            .SerializeToBuffer();
                SetInfo(Info);
            }

            private const string ForceRewrite = "rewrite";

            private const string ForceCryptoApi = "forcecrypto";

            // StorageInjector ist nur für den Internen Gebrauch
            StorageTypeInjector StorageInjector = CryptoAPIStorageInjector.Instance;

            /// <summary>
            /// For the CryptoAPI injector, index 0 is the RSA-wrapped key block and index 1 the AES
            /// payload.
            /// </summary>
            byte[][] Infos;
            
            /// <summary>
            /// Writes the array count, then each array with its length in front. Infos must be set
            /// before serializing, because its Length is read without a null check.
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                writer.WriteOptimized(this.Infos.Length);
                for (int inx = 0; inx < this.Infos.Length; inx++)
                {
                    writer.WriteOptimized(this.Infos[inx].Length);
                    writer.WriteBytesDirect(this.Infos[inx]);
                }
            }

            /// <summary>
            /// Mirrors SerializeOwnedData exactly: a count, then length-prefixed arrays. Both
            /// methods must change together.
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                this.Infos = new byte[reader.ReadOptimizedInt32()][];
                for (int inx = 0; inx < this.Infos.Length; inx++)
                {
                    this.Infos[inx] = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
                }

                // A CryptoAPI-written record holds exactly two arrays: the RSA-wrapped key block
                // (128 bytes, matching a 1024-bit RSA modulus) and the AES-encrypted payload,
                // which is always longer. That shape selects the CryptoAPI injector again.
                if (this.Infos.Length == 2 && this.Infos[0].Length == 128 && this.Infos[1].Length > 128)// StorageInjector is CryptoAPIStorageInjector...
                {
                    this.StorageInjector = CryptoAPIStorageInjector.Instance;
                }
            }

            /// <summary>
            /// A null owner type means this memento is not tied to any owner class.
            /// </summary>
            public override Type MementoOwnerType { get { return null; } }

            /// <summary>
            /// Encrypts Input into Infos and reads it back at once. Infos is replaced only when a
            /// write returns, so a failure inside the wrapper leaves the earlier arrays in place.
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            private void SetInfo(byte[] Input)
            {
                try
                {
                    // The first write goes through the retry/impersonation wrapper. If it yields
                    // null and the caller is admin, it is repeated directly under the admin's own
                    // token.
                    this.Infos = StorageInjector // Set Injecterd Storagetype
                                 .CallWrapped<byte[][]>(
                                    () =>
                                        StorageInjector.SetInfo(this, Input));
                    if (null == this.Infos && FrameworkSecurityHelper.IsWindowsAdministrator())
                    {
                        this.Infos = StorageInjector // Set Injecterd Storagetype
                                 .SetInfo(this, Input);
                    }
                    // Reads the data straight back, so an unreadable container is found now and
                    // not at the next start.
                    StorageInjector
                        .CallWrapped<byte[]>(
                            () =>
                                StorageInjector.GetInfo(this));
                }
                catch (Exception exc)
                {
                    // Only crypto failures get the user and admin flag attached and written to
                    // CryptoException.err. Every exception is rethrown unchanged.
                    if (exc is System.Security.Cryptography.CryptographicException)
                    {
                        exc.Data["User"] = WindowsIdentity.GetCurrent().Name;
                        exc.Data["IsAdmin"] = FrameworkSecurityHelper.IsWindowsAdministrator();

                        ErrorHandler.WriteMessageFileToLog("CryptoException.err", ErrorHandler.GetDebugInfo(exc));
                    }

                    throw;
                }
            }

            /// <summary>
            /// Returns null when nothing can be decrypted, for example when the key container is
            /// not accessible. Otherwise it delegates to ConnectionInfo, which returns null on any
            /// licence or deserialization failure.
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            internal UserManagement.Info GetDbAccess(bool enforceLicense = true)
            {
                UserManagement.InitInfo.ConnectionInfo CI = GetCI();
                if (null == CI) return null;

                return CI.GetDbAccess(enforceLicense);
            }

            /// <summary>
            /// Yields null for missing data or for a memento of another type. Any exception becomes
            /// a forced shutdown.
            /// </summary>
            private UserManagement.InitInfo.ConnectionInfo GetCI()
            {
                try
                {
                    byte[] Info = GetInfo();
                    if (Info == null) return null;
                    UserManagement.InitInfo.ConnectionInfo CI = Memento.Memento.Deserializer.FromBuffer(Info) as UserManagement.InitInfo.ConnectionInfo;
                    if (null == CI) return null;
                    return CI;
                }
                catch
                {
                    // Any failure to decrypt or deserialize the stored record ends the
                    // application, not just this logon.
                    throw new ErrorHandler.ForceShutDownException("Informationen aus dem ersten Start konnten nicht gelesen werden!", true);
                }
            }

            /// <summary>
            /// Returns the decrypted plaintext, or null when the injector reports no readable
            /// container. The catch only rethrows, so errors from CallWrapped pass through
            /// unchanged.
            /// </summary>
            [System.Diagnostics.DebuggerStepThrough]
            internal byte[] GetInfo()
            {
                byte[] Info = null;
                try
                {
                    Info = StorageInjector
                        .CallWrapped<byte[]>(
                            () =>
                                StorageInjector.GetInfo(this));
                }
                catch (Exception)
                {
                    throw;
                }
                return Info;
            }

            /// <summary>
            /// Resets the static share and blob caches, so the next GetDbAccess reads the shared
            /// folder again. The portal cache stays.
            /// </summary>
            public static void CleanCache()
            {
                UserManagement.InitInfo.ConnectionInfo.CleanCache();
            }

            #region injector interfaces

            /// <summary>
            /// Plaintext getter for the memento accessor. It decrypts on each call.
            /// </summary>
            private Byte[] GetData()
            {
                return this.GetInfo();
            }

            /// <summary>
            /// Plaintext setter for the memento accessor. It re-encrypts and stores, with the same
            /// admin and key rules as SetInfo.
            /// </summary>
            private void UpdateData(Byte[] data)
            {
                this.SetInfo(data);
            }

            /// <summary>
            /// Exposes the whole record as one accessor, so memento tools see decrypted bytes while
            /// disk holds only ciphertext.
            /// </summary>
            public override IEnumerable<Memento.Memento.Accessor> GetInternalData()
            {
                yield return new Accessor(GetData, UpdateData);
            }

            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                yield break;
            }

            /// <summary>
            /// Touching Instance forces the lazy singleton, and with it the key-container name
            /// lookup, to run before the logon starts.
            /// </summary>
            internal static void InitializationForLogon()
            {
                if (CryptoAPIStorageInjector.Instance == null)
                    throw new InvalidProgramException("CryptoAPIStorageInjector is not available!");
            }

            #endregion

            #region specialized implementations
            /// <summary>
            /// Keeps an RSA key pair in the machine key store under the container name from
            /// OfficeKitHelpers. Each write wraps a fresh AES key with it.
            /// </summary>
            private sealed class CryptoAPIStorageInjector : StorageTypeInjector
            {
                private CryptoAPIStorageInjector()
                {
                    this._KeyContainerName = OfficeKitHelpers.GetKeyContainerName();
                }

                /// <summary>
                /// Lazy with its default mode builds the instance once, even when threads ask for
                /// it at the same time.
                /// </summary>
                private static Lazy<CryptoAPIStorageInjector> _instance = new Lazy<CryptoAPIStorageInjector>(
                    () =>
                        new CryptoAPIStorageInjector());

                private string _KeyContainerName;
                protected string KeyContainerName
                {
                    get { return this._KeyContainerName; }
                }

                /// <summary>
                /// Singleton nach http://msdn.microsoft.com/en-us/library/ff650316.aspx 
                /// </summary>
                public static CryptoAPIStorageInjector Instance
                {
                    get
                    {
                        return _instance.Value;
                    }
                }

                #region ABSTRACT METHODS (Sets)

                /// <summary>
                /// Called from CallWrapped when an administrator hits PrivilegeNotHeldException. It
                /// opens the existing container, takes over its security descriptor, adds full
                /// control for the OFAdmin account and writes the container again.
                /// </summary>
                protected override void SetRights()
                {
                    try
                    {
                        string ContainerName = this.KeyContainerName;

                        // Create a new instance of CspParameters.
                        System.Security.Cryptography.CspParameters rsaParameters =
                            new System.Security.Cryptography.CspParameters()
                            {
                                Flags =
                                    System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore
                                    | System.Security.Cryptography.CspProviderFlags.UseExistingKey
                                    | System.Security.Cryptography.CspProviderFlags.NoPrompt,
                                KeyContainerName = ContainerName
                            };
                        // Create a new instance of 'RSACryptoServiceProvider' class.
                        using (System.Security.Cryptography.RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(rsaParameters))
                        {
                            // Without a readable security descriptor nothing is changed and no
                            // error is raised.
                            if (rsa.CspKeyContainerInfo.CryptoKeySecurity != null)
                            {
                                Debug.WriteLine(rsa.CspKeyContainerInfo.CryptoKeySecurity.GetSecurityDescriptorSddlForm(AccessControlSections.Access));
                                rsaParameters.CryptoKeySecurity = rsa.CspKeyContainerInfo.CryptoKeySecurity;

                                // Must run after CryptoKeySecurity was copied into rsaParameters,
                                // because SetRightsForOFAdmin adds its rule to that object.
                                SetRightsForOFAdmin(rsaParameters);

                                // Turning persistence off and back on writes the container again,
                                // this time with the security descriptor set in rsaParameters.
                                rsa.PersistKeyInCsp = false;
                                rsa.PersistKeyInCsp = true;

                                // Test - Read access
                                using (RSACryptoServiceProvider tryToAccess = new RSACryptoServiceProvider(rsaParameters))
                                {
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Logged and rethrown, so CallWrapped stops retrying and the caller sees
                        // the original error.
                        Trace.TraceError("Fehler beim Setzen der Berechtigungen: {0}: {1}", exc.GetType().Name, exc.Message);
                        throw;
                    }
                }

                /// <summary>
                /// Adds a full-control rule for the account name that OFAdmin reports. An empty
                /// name only writes a debug line, and the container keeps its previous rules.
                /// </summary>
                private void SetRightsForOFAdmin(CspParameters rsaParameters)
                {
                    var identityName = new OFAdmin().GetUserName();
                    if (!String.IsNullOrEmpty(identityName))
                    {
                        // Throws IdentityNotMappedException if the account name cannot be resolved
                        // to a SID.
                        var identity = (SecurityIdentifier)new NTAccount(identityName).Translate(typeof(SecurityIdentifier));
                        rsaParameters.CryptoKeySecurity.AddAccessRule(
                            new System.Security.AccessControl.CryptoKeyAccessRule(
                                identity,
                                System.Security.AccessControl.CryptoKeyRights.FullControl,
                                System.Security.AccessControl.AccessControlType.Allow));
                    }
                    else
                    {
                        Debug.WriteLine("UserIdentity nicht gefunden!");
                    }
                }

                #endregion

                #region ABSTRACT METHODS (Gets)
                /// <summary>
                /// Decrypts Infos: the RSA key unwraps block 0 into AES size, IV and key, which
                /// then decrypt block 1. An inaccessible container yields null instead of an
                /// exception.
                /// </summary>
                internal override byte[] GetInfo(InitInfo Infos)
                {
                    // Fresh parameters with UseExistingKey, so reading never creates a new key by
                    // accident.
                    System.Security.Cryptography.CspParameters cp = GetExistingCspParams();

                    System.Security.Cryptography.CspKeyContainerInfo Info = new System.Security.Cryptography.CspKeyContainerInfo(cp);
                    if (!Info.Accessible)
                    {
                        System.Diagnostics.Trace.WriteLine("Key-Container is not accessible!");
                        return null;
                    }

                    try
                    {
                        // Infos that is null or has fewer than two arrays fails here and ends in
                        // the general catch below, which forces a shutdown.
                        byte[] a = Infos.Infos[0];
                        byte[] b = Infos.Infos[1];

                        // Decrypt with false uses PKCS#1 v1.5 padding. It must match the Encrypt
                        // call in EncryptData.
                        using (System.Security.Cryptography.RSACryptoServiceProvider rSACryptoServiceProvider = new System.Security.Cryptography.RSACryptoServiceProvider(cp))
                        {
                            // Layout of the RSA-decrypted block: key size as optimized int, then
                            // IV, then key. EncryptData must write the same order.
                            using (var reader = new SimmoTech.Utils.Serialization.SerializationReader(rSACryptoServiceProvider.Decrypt(a, false)))
                            {
                                using (RijndaelManaged decrypt = new System.Security.Cryptography.RijndaelManaged())
                                {
                                    // Reads in the order EncryptData wrote: KeySize first, so the
                                    // IV and key lengths fit, then IV, then key.
                                    decrypt.KeySize = reader.ReadOptimizedInt32();
                                    decrypt.IV = reader.ReadByteArray();
                                    decrypt.Key = reader.ReadByteArray();
                                    return IxvoTia.OfficeKit.Security.CryptingHelpers.Crypt(b, decrypt.CreateDecryptor());
                                }
                            }
                        }
                    }
                    catch (System.Security.Cryptography.CryptographicException key)
                    {
                        // An HRESULT for a missing key container is treated as "no data" (null),
                        // not as an error.
                        if (key.HResult == -2146893802)
                        {
                            return null;
                        }

                        // Container details are added to the exception data, so the crypto log
                        // written by InitInfo.SetInfo shows which container failed.
                        key.Data["info.Accessible"] = Info.Accessible;
                        key.Data["info.Exportable"] = Info.Exportable;
                        key.Data["info.Protected"] = Info.Protected;
                        key.Data["info.KeyContainerName"] = Info.KeyContainerName;
                        key.Data["info.UniqueKeyContainerName"] = Info.UniqueKeyContainerName;
                        key.Data["info.ProviderName"] = Info.ProviderName;
                        // Diagnostic only: the ACL of the machine-key file is attached to the
                        // exception so permission problems can be seen in the log.
                        System.Security.AccessControl.FileSecurity fs = new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Microsoft\Crypto\RSA\MachineKeys\" + Info.UniqueKeyContainerName)).GetAccessControl(AccessControlSections.Access);
                        var sb = new StringBuilder();
                        foreach (System.Security.AccessControl.FileSystemAccessRule frule in fs.GetAccessRules(true, true, typeof(NTAccount)))
                        {
                            var s = $"{frule.IdentityReference.Value}: {frule.AccessControlType}: {frule.FileSystemRights}";
                            Trace.WriteLine(s);
                            sb.AppendLine(s);
                        }
                        key.Data["info.AccessRules"] = sb.ToString();

                        // Rethrown after enrichment. InitInfo.SetInfo writes CryptoException.err
                        // for this exception type.
                        throw;
                    }
                    catch (System.Exception e)
                    {
                        Trace.TraceError($"{e.GetType().Name}: {e.Message}");
                        // Non-crypto failures, such as malformed serialized content, end the
                        // application.
                        throw new ErrorHandler.ForceShutDownException("Initialisierungsdaten können nicht gelesen werden!", true);
                    }
                    
                }

                /// <summary>
                /// Löscht den Schlüssel (soweit möglich)
                /// </summary>
                private void DeleteCryptoKey()
                {
                    // Every failure is only traced as a warning, so a key that cannot be deleted
                    // does not stop the new write.
                    try
                    {
                        System.Security.Cryptography.CspParameters cp = GetExistingCspParams();

                        System.Security.Cryptography.CspKeyContainerInfo Info = new System.Security.Cryptography.CspKeyContainerInfo(cp);
                        // A container that is missing or not accessible counts as already deleted.
                        if (null == Info || !Info.Accessible) // wird der Schlüssel nicht verwendet?
                            return; // nix zu löschen...

                        using (RSACryptoServiceProvider Crypto = new RSACryptoServiceProvider(cp))
                        {
                            // Clearing PersistKeyInCsp on dispose deletes the container from the
                            // machine store.
                            Crypto.PersistKeyInCsp = false;
                        }
                    }
                    catch (System.Exception exc)
                    {
                        Trace.TraceWarning("Removing CryptoKey -> {0}: {1}", exc.GetType(), exc.Message);
                    }
                }

                /// <summary>
                /// returns NEW instance of rsa cspparameters!
                /// </summary>
                /// <returns></returns>
                private System.Security.Cryptography.CspParameters GetExistingCspParams()
                {
                    System.Security.Cryptography.CspParameters cp = new System.Security.Cryptography.CspParameters()
                    {
                        Flags = System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore |
                                    System.Security.Cryptography.CspProviderFlags.UseExistingKey |
                                    System.Security.Cryptography.CspProviderFlags.NoPrompt,
                        KeyContainerName = this.KeyContainerName,
                    };
                    return cp;
                }

                /// <summary>
                /// Reports false for a missing container, using the same HRESULT test as GetInfo.
                /// Any other crypto error propagates.
                /// </summary>
                private bool IsAccessible()
                {
                    System.Security.Cryptography.CspParameters cp = GetExistingCspParams();

                    try
                    {
                        var t = new CspKeyContainerInfo(cp);
                        return t.Accessible;
                    }
                    catch (CryptographicException ce)
                    {
                        if (ce.HResult == -2146893802)
                            return false;
                        else
                            throw;
                    }
                }
                #endregion

                #region ABSTRACT METHODS (Functions)
                /// <summary>
                /// An administrator always gets a new key: the old container is deleted, created
                /// again with read rules for users, and the data is wrapped with the new key. A
                /// non-admin reuses the existing key. Any record written with the old key can no
                /// longer be read after an admin write.
                /// </summary>
                internal override byte[][] SetInfo(InitInfo Info, byte[] Input)
                {
                    bool isAdmin = FrameworkSecurityHelper.IsWindowsAdministrator();
                    // A non-admin can only re-encrypt with an existing, readable key. Without one,
                    // null is returned and the caller may retry as admin.
                    if (!IsAccessible() && !isAdmin)
                    {
                        return null;
                    }

                    // Admin rights are checked again here, not taken from the caller, because
                    // CallWrapped may run this under impersonation.
                    if (isAdmin)
                    {
                        // Wechsel des Storage kann nur als Admin erfolgen.
                        DeleteCryptoKey();
                        try
                        {
                            CspParameters cp;
                            // This temporary provider only supplies the default provider type and
                            // name. Its own ephemeral key is dropped when it is disposed.
                            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                            {
                                cp = new CspParameters(rsaProvider.CspKeyContainerInfo.ProviderType,
                                                       rsaProvider.CspKeyContainerInfo.ProviderName,
                                                       this.KeyContainerName)
                                         {
                                         	Flags = CspProviderFlags.UseMachineKeyStore
                                         };
                            }

                            // Create a new instance of 'RSACryptoServiceProvider' class.
                            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cp))
                            {
                                if (rsa.CspKeyContainerInfo.CryptoKeySecurity != null)
                                {
                                    // The rules below are added to a copy in cp. They reach the
                                    // container only when persistence is switched off and on
                                    // again.
                                    cp.CryptoKeySecurity = rsa.CspKeyContainerInfo.CryptoKeySecurity;

                                    // Add Read-Access for Users
                                    SecurityIdentifier si = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                                    // Users and authenticated users get read rights only, so any
                                    // account can decrypt the info but only admins can recreate
                                    // the key.
                                    cp.CryptoKeySecurity.AddAccessRule(new CryptoKeyAccessRule(si, CryptoKeyRights.ReadData | CryptoKeyRights.ReadExtendedAttributes | CryptoKeyRights.ReadAttributes | CryptoKeyRights.GenericRead, AccessControlType.Allow));

                                    // Add Read-Access for Authenticated Users
                                    si = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
                                    cp.CryptoKeySecurity.AddAccessRule(new CryptoKeyAccessRule(si, CryptoKeyRights.ReadData | CryptoKeyRights.ReadExtendedAttributes | CryptoKeyRights.ReadAttributes | CryptoKeyRights.GenericRead, AccessControlType.Allow));

                                    SetRightsForOFAdmin(cp);

                                    // The same off/on trick as in SetRights writes the container
                                    // again with the descriptor now held in cp.
                                    rsa.PersistKeyInCsp = false;
                                    rsa.PersistKeyInCsp = true;

                                    // Test - Read access
                                    using (RSACryptoServiceProvider tryToAccess = new RSACryptoServiceProvider(cp))
                                    {
                                    }
                                }

                                // Encryption uses the new key even when no security descriptor
                                // could be read and no rules were added.
                                return this.EncryptData(Input, rsa);
                            }
                        }
                        catch (Exception exc)
                        {
                            Trace.TraceError("{0}: {1}", exc.GetType(), exc.Message);
                            throw;
                        }
                    }

                    // Non-admin path. IsAccessible was true above, so the existing container is
                    // opened and its key wraps the data.
                    using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(GetExistingCspParams()))
                    {
                        return this.EncryptData(Input, rsa);
                    }
                }

                /// <summary>
                /// Each write gets a new random AES key and IV, so the same input gives different
                /// output every time. With a 1024-bit key, the serialized key block must stay
                /// within the PKCS#1 v1.5 limit of 117 bytes.
                /// </summary>
                private byte[][] EncryptData(byte[] input, System.Security.Cryptography.RSACryptoServiceProvider rsa)
                {
                    using (RijndaelManaged encrypt = new System.Security.Cryptography.RijndaelManaged())
                    {
                        encrypt.GenerateIV();
                        encrypt.GenerateKey();

                        #region rsa key

                        byte[] iVKey = null;

                        // Field order is size, IV, key. CryptoAPIStorageInjector.GetInfo reads
                        // them back in that order.
                        using (var writer = new SerializationWriter())
                        {
                            writer.WriteOptimized(encrypt.KeySize);
                            writer.Write(encrypt.IV);
                            writer.Write(encrypt.Key);
                            iVKey = writer.ToArray();
                        }

                        #endregion

                        byte[] serializedBlob = null;
                        // encrypt data...
                        serializedBlob = IxvoTia.OfficeKit.Security.CryptingHelpers.Crypt(input, encrypt.CreateEncryptor());

                        // rsa encrypt the rsa key...
                        iVKey = rsa.Encrypt(iVKey, false);

                        // Order matters: index 0 is the wrapped key, index 1 the payload.
                        // DeserializeOwnedData detects the injector by this shape.
                        return new byte[][] { iVKey, serializedBlob };
                    }
                }
                #endregion
            }

            /// <summary>
            /// Abstrakte Klasse zur Kapselung der Datenspeicher
            /// von Einstellungen. <see cref="CryptoAPIStorageInjector"/>
            /// </summary>
            private abstract class StorageTypeInjector
            {
                #region ABSTRACT METHODS (Sets)

                /// <summary>
                /// Verarbeitung der Zugriffrechte. Muss überschrieben werden!
                /// </summary>
                protected abstract void SetRights();

                #endregion

                #region ABSTRACT METHODS (Gets)
                /// <summary>
                /// Verarbeitung von lesenden Methoden. Muss überschrieben werden!
                /// </summary>
                /// <param name="Info">Instanz des übergeordneten Objektes.</param>
                /// <returns></returns>
                internal abstract byte[] GetInfo(InitInfo Info);

                #endregion

                #region ABSTRACT METHODS (Functions)
                /// <summary>
                /// Verarbeitung von schreibenden Methoden. Muss überschrieben werden!
                /// </summary>
                /// <param name="Info">Instanz des übergeordneten Objektes.</param>
                /// <param name="Infos"></param>
                /// <returns></returns>
                internal abstract byte[][] SetInfo(InitInfo Info, byte[] Infos);

                #endregion

                /// <summary>
                /// zentrales Behandeln von Access Rights Exceptions Exceptions...
                /// </summary>
                /// <typeparam name="TResult"></typeparam>
                /// <param name="fn"></param>
                /// <returns></returns>
                internal TResult CallWrapped<TResult>(Func<TResult> fn)
                {
                    // Stays default unless an administrator's direct call succeeded after an
                    // access error. It is returned only after every impersonated attempt has
                    // failed.
                    TResult res = default(TResult);

                    // Placeholder that the first PrivilegeNotHeldException replaces. Exceptions of
                    // any other type are not caught here, so they leave CallWrapped on the first
                    // attempt.
                    Exception accessexc = new InvalidProgramException("This exception should have been replaced by a real exception...");
                    // Up to three attempts. A PrivilegeNotHeldException as admin triggers
                    // SetRights before the next try. As non-admin, the process restarts elevated,
                    // or a shutdown exception is thrown.
                    for (int a = 0; a < 3; a++)
                    {
                        try
                        {
                            try
                            {
                                // The callback first runs impersonated as OFAdmin. The
                                // impersonation wrapper's exception is unwrapped so the
                                // PrivilegeNotHeldException inside it reaches the catch below.
                                return fn.InvokeAs<OFAdmin, TResult>();
                            }
                            catch (ImpersonationAccessException iae)
                            {
                                // The inner exception is rethrown so the outer catch can match
                                // PrivilegeNotHeldException. Any other inner type leaves
                                // CallWrapped.
                                throw iae.InnerException;
                            }
                        }
                        catch (PrivilegeNotHeldException accExc)
                        {
                            accessexc = accExc;
                            if (FrameworkSecurityHelper.IsWindowsAdministrator())
                            {
                                // Prior to setting rights: Make sure we are accessible one first try...
                                try
                                {
                                    // As admin, the call is tried once without impersonation
                                    // before rights are rewritten, so res may already hold a value
                                    // even if all impersonated attempts fail.
                                    res = fn.Invoke();
                                }
                                catch
                                {
                                }

                                // Rewrites the container rights before the next loop pass runs the
                                // callback again under impersonation.
                                this.SetRights();
                            }
                            else
                            {
                                Trace.TraceError("PrivilegeNotHeldException: Admin-Restart erforderlich.");

                                // vorhandene Keys sind nicht berechtigt
                                // => Keys neu erstellen => admin rechte erforderlich!
                                bool ok = UserManagementTools.AdminRestart();
                                // After a successful AdminRestart the loop goes on with the next
                                // attempt in this process. Only a failed restart raises the
                                // shutdown exception.
                                if (!ok)
                                {
                                    throw new ErrorHandler.ForceShutDownException("Admin-Rechte erforderlich! Bitte starten Sie die Anwendung als Administrator.", true);
                                }
                            }
                        }
                    }
                    // Reached only after three failed attempts. A result from the direct admin
                    // call is returned, otherwise the last access exception is rethrown.
                    if (res == null)
                    {
                        throw accessexc;
                    }

                    return res;
                }
            }

            /// <summary>
            /// HELPER: Speichert Userinfo direkt ohne Verwender von Exe und Dll.
            /// </summary>
            [Serializable]
            private sealed class ConnectionInfo 
                : Memento.Memento
                , IOwnedDataSerializableAndRecreatable
                , SimmoTech.Utils.Serialization.IOwnedDataSerializable
                , Memento.ISerializationDataNesting
            {
                /// <summary>
                /// Stores the values as given and then resolves the database host from the
                /// connection string, so building a record needs name resolution.
                /// </summary>
                public ConnectionInfo(IxvoTia.OfficeKit.Data.DataBaseTypes DBType, string ConnectionString, string ComputerName, byte[] ComputerIdentity, byte[] CompanyKey, byte[] LicenseBytes)
                {
                    this.DBType = DBType;
                    this.ConnectionString = ConnectionString;
                    this.ComputerName = ComputerName;
                    this.ComputerIdentity = ComputerIdentity;
                    this.CompanyKey = CompanyKey;
                    this.MainLizence = LicenseBytes;

                    GetCurrentServerIP();
                }

                /// <summary>
                /// Copies every field of CI except the licence, which is replaced. The server
                /// addresses are resolved again, not copied.
                /// </summary>
                internal ConnectionInfo(UserManagement.InitInfo.ConnectionInfo CI, byte[] LicenseBytes)
                {
                    this.DBType = CI.DBType;
                    this.ConnectionString = CI.ConnectionString;
                    this.ComputerName = CI.ComputerName;
                    this.ComputerIdentity = CI.ComputerIdentity;
                    this.CompanyKey = CI.CompanyKey;
                    this.MainLizence = LicenseBytes;

                    GetCurrentServerIP();
                }

                /// <summary>
                /// An empty address list stores null, so GetExtraContext clears the flag and no
                /// addresses are serialized.
                /// </summary>
                private void GetCurrentServerIP()
                {
                    // The host is resolved with SQL Server connection-string rules whatever DBType
                    // is. The resolved addresses are stored for later diagnostics.
                    IPHostEntry dbhost = IxvoTia.OfficeKit.Helpers.NetworkHelpers.ResolveName(new System.Data.SqlClient.SqlConnectionStringBuilder { ConnectionString = this.ConnectionString }.DataSource);
                    if (dbhost.AddressList.Length > 0)
                        this.ServerIP = dbhost.AddressList;
                    else
                        this.ServerIP = null;
                }

                /// <summary>
                /// ComputerIdentity and CompanyKey must be non-null before serializing, because
                /// their Length is written without a check.
                /// </summary>
                private IxvoTia.OfficeKit.Data.DataBaseTypes DBType;
                private string ConnectionString;
                private string ComputerName;
                private byte[] ComputerIdentity;
                private byte[] CompanyKey;
                private IPAddress[] ServerIP;
                /// <summary>
                /// Serialized MainLicense bytes. GetDbAccess may replace them in memory, and only a
                /// later rewrite of Users.info stores the change.
                /// </summary>
                private Byte[] MainLizence = null;

                /// <summary>
                /// Used as a BitVector32 mask, so the value 1 addresses the lowest bit.
                /// </summary>
                private const int HasServerIPs = 1;

                public ConnectionInfo()
                {

                }

                public override Type MementoOwnerType { get { return null; } }

                /// <summary>
                /// Does not touch cache_WebLic, so the portal is asked at most once per process.
                /// </summary>
                public static void CleanCache()
                {
                    cache_Share = null;
                    cache_BlobLic = null;
                }

                /// <summary>
                /// Combines three licence sources, local, shared-folder blob and portal, into one
                /// licence for the returned Info. It flags whether the stored record should be
                /// rewritten. Any exception ends as a reported null.
                /// </summary>
                [System.Diagnostics.DebuggerStepThrough]
                internal Info GetDbAccess(bool enforceLicense = true)
                {
                    MainLicense Liz = null;
                    MainLicense WebLiz = null;

                    MainLicense BlobLiz = null;
                    DateTime BlobDate = DateTime.MinValue;

                    // Records when licence evaluation started. It is set even when the evaluation
                    // then fails.
                    PrincipalAccess.LicenseManagement.LicenseTimeStamp = DateTime.Now;
                    try
                    {
                        // Portal and shared-folder lookups run in parallel. Failures in either
                        // only disable that source; the local licence still counts.
                        System.Threading.Tasks.Parallel.Invoke(
                            () =>
                            {
                                // Lizenz der Lokalen Datenbank ermitteln
                                IMemento LocalMemento = Memento.Memento.Deserializer.FromBuffer(this.MainLizence);
                                Liz = LocalMemento as MainLicense;
                                // The portal is asked only when a local licence exists, since the
                                // local one is the query input.
                                if (null != Liz)
                                {
                                    try
                                    {
                                        // Portal results are cached for the process lifetime.
                                        // CleanCache resets the share and blob caches but not this
                                        // one.
                                        if (null != cache_WebLic)
                                        {
                                            if (null != cache_WebLic)
                                                WebLiz = cache_WebLic;
                                        }
                                        else
                                        {
                                            // GetResult blocks this parallel branch until the
                                            // portal answers, so a slow portal delays the whole
                                            // logon.
                                            WebLiz = cache_WebLic =
                                                OnlineLicenseTools.GetCurrentLicenseFromPortal(Liz).GetResult();
                                        }
                                    }
                                    catch
                                    {
                                        // Den Vergleich zu Blob bzw Web deaktivieren
                                    }
                                }
                            },
                            () =>
                            {
                                try
                                {
                                    // Once the share is cached, the blob result is taken from
                                    // cache even if it was null, so the shared folder is read once
                                    // per cache cycle.
                                    if (null != cache_Share)
                                    {
                                        if (null != cache_BlobLic)
                                        {
                                            BlobLiz = cache_BlobLic.Item1;
                                            BlobDate = cache_BlobLic.Item2;
                                        }
                                    }
                                    else
                                    {
                                        // cache_Share is set before the blob is read. If the read
                                        // throws, cache_BlobLic stays null and later calls skip
                                        // the share until CleanCache runs.
                                        string share = cache_Share = DbAccessHelpers.GetDbSharedFolder(this.DBType, this.ConnectionString);

                                        // Suchen in Share für neue Lizenz-DAten
                                        string tmpPfad;
                                        BlobLiz = MainLicense.GetLicenseFromSharedBlob(share, out BlobDate, out tmpPfad);
                                        cache_BlobLic = new Tuple<MainLicense, DateTime>(BlobLiz, BlobDate);
                                    }
                                }
                                catch
                                {
                                    // Den Vergleich zu Blob bzw Web deaktivieren
                                }
                            });

                        // Tells the caller that the licence now held differs from the one stored
                        // in Users.info.
                        bool NeedPersisting = false;
                        // Never set to true in this method, so the admin-restart branches below
                        // and in callers are driven only by NeedPersisting.
                        bool AskedForAdminRestart = false;
                        // Each flag records whether that source delivered a licence. A failed
                        // lookup simply counts as absent.
                        bool UseBlobLic = null != BlobLiz;
                        bool UseWebLic = null != WebLiz;
                        bool LocalLicIsEmpty = null == Liz;

                        if (UseBlobLic)
                        {
                            ErrorHandler.WriteMessageFileToLog("LicenseImport.info",
                                $"Lizenz zum Importieren gefunden:{Environment.NewLine}{BlobLiz.UserEmail}: Version-Guid: {BlobLiz.VersionGuid}, Date: {BlobDate}{Environment.NewLine}{Environment.NewLine}Bisherige Lizenz: {(LocalLicIsEmpty ? "keine" : Liz.VersionGuid.ToString())}");
                        }

                        bool BlobLicApplied = false;
                        if (UseBlobLic)
                        {// ggf. Licheninfo weitergeben für MandantenInstaller
                            // && binds before ||. A blob licence is applied if there is no local
                            // licence, or if it is newer than Users.info and has a different
                            // version GUID.
                            if (LocalLicIsEmpty || File.GetLastWriteTime(UserManagement.path) < BlobDate && BlobLiz.VersionGuid != Liz.VersionGuid)
                            {
                                Liz = BlobLiz;
                                // Only the in-memory bytes change here. Persisting is left to the
                                // caller, which reads NeedsPersisting from the returned Info.
                                this.MainLizence = Liz.SerializeToBuffer();
                                NeedPersisting = true;
                                BlobLicApplied = true;
                            }
                        }
                        if (!BlobLicApplied)
                        {
                            // The portal licence is taken for this session. The local one is
                            // serialized back unchanged, and NeedPersisting is set only when the
                            // version GUIDs differ.
                            if (UseWebLic)
                            {// Webportal erlaubt verwendung einer altern Lizenz -> mehr Lizenz / alte Lizenz
                                // Liz can be null here when the local licence is missing and only
                                // the portal answered, which would throw and be handled by the
                                // outer catch.
                                this.MainLizence = Liz.SerializeToBuffer();
                                NeedPersisting = Liz.VersionGuid != WebLiz.VersionGuid;
                                // The returned Info carries the portal licence, while
                                // this.MainLizence keeps the local bytes.
                                Liz = WebLiz;
                            }
                            else if (UseBlobLic)
                            {
                                ErrorHandler.WriteMessageFileToLog("LicenseImport-not-applied.err", "Versions-ID identisch oder Users.info ist neuer als Lizenz-Blob.");
                            }
                        }

                        // With enforceLicense false, a missing licence is allowed and the Info
                        // carries a null MainLicense.
                        if (null == Liz && enforceLicense)
                        {
                            if (AskedForAdminRestart)
                            {
                                throw new LicenseException("Keine gültige Lizenz! Bitte als Admin neu starten! Lizenz liegt schon bereit.", null);
                            }
                            else
                            {
                                throw new LicenseException("Keine gültige Lizenz!", null);
                            }
                        }
                        // Every call creates a new Info and with it a new database helper.
                        return new UserManagement.Info(this.ConnectionString, this.ServerIP, this.DBType, this.ComputerName, this.ComputerIdentity, this.CompanyKey, Liz, NeedPersisting, AskedForAdminRestart);
                    }
                    catch (Exception e)
                    {
                        // Any failure, including a LicenseException from enforcement, is reported
                        // and turned into a null result.
                        UserManagementMessages.ExceptionWhileDeserializingLicenseFromUsersInfo(e);
                        return null;
                    }
                }

                /// <summary>
                /// Static, so every ConnectionInfo and thread share these caches. The two parallel
                /// branches each write only their own fields.
                /// </summary>
                private static string cache_Share;
                private static Tuple<MainLicense, DateTime> cache_BlobLic;
                private static MainLicense cache_WebLic;

                #region injector interfaces

                /// <summary>
                /// Flags which optional parts follow the fixed fields. Only HasServerIPs exists so
                /// far.
                /// </summary>
                public BitVector32 GetExtraContext()
                {
                    return new BitVector32()
                    {
                        [HasServerIPs] = ((this.ServerIP != null) && (this.ServerIP.Length != 0))
                    };
                }

                // data
                public void SerializeOwnedData(SerializationWriter writer, object context)
                {
                    // Field order must match DeserializeOwnedData exactly. The flag vector and
                    // addresses come last, so records that end before them can still be read.
                    writer.WriteObject(this.DBType);
                    writer.WriteOptimized(this.ConnectionString);
                    writer.WriteOptimized(this.ComputerName);
                    writer.WriteOptimized(this.ComputerIdentity.Length);
                    writer.WriteBytesDirect(this.ComputerIdentity);
                    writer.WriteOptimized(this.CompanyKey.Length);
                    writer.WriteBytesDirect(this.CompanyKey);
                    writer.Write(this.MainLizence);

                    BitVector32 extra = this.GetExtraContext();
                    writer.WriteOptimized(extra);

                    if (extra[HasServerIPs])
                    {
                        writer.WriteOptimized(this.ServerIP.Length);
                        foreach (IPAddress ip in this.ServerIP)
                        {
                            // Each address has its own length, so IPv4 (4 bytes) and IPv6 (16
                            // bytes) entries can be mixed.
                            byte[] adr = ip.GetAddressBytes();
                            writer.WriteOptimized(adr.Length);
                            writer.WriteBytesDirect(adr);
                        }
                    }
                }

                /// <summary>
                /// Reads the fixed fields in write order, then the optional part only when its flag
                /// bit is set.
                /// </summary>
                public void DeserializeOwnedData(SerializationReader reader, object context)
                {
                    this.DBType = (IxvoTia.OfficeKit.Data.DataBaseTypes)reader.ReadObject();
                    this.ConnectionString = reader.ReadOptimizedString();
                    this.ComputerName = reader.ReadOptimizedString();
                    this.ComputerIdentity = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
                    this.CompanyKey = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
                    this.MainLizence = reader.ReadByteArray();

                    BitVector32 extra = default(BitVector32);
                    // Older records may end before the bit vector. A failed read leaves all flags
                    // clear, so no IPs are read.
                    try
                    {
                        extra = reader.ReadOptimizedBitVector32();
                    }
                    catch (Exception) { }
                    if (extra[HasServerIPs])
                    {
                        int count = reader.ReadOptimizedInt32();
                        this.ServerIP = new IPAddress[count];
                        for (int inx = 0; inx < count; inx++)
                        {
                            int len = reader.ReadOptimizedInt32();
                            byte[] ip = reader.ReadBytesDirect(len);
                            // IPAddress accepts the 4- or 16-byte arrays that GetAddressBytes
                            // produced when the record was written.
                            this.ServerIP[inx] = new IPAddress(ip);
                        }
                    }
                }

                /// <summary>
                /// Only the licence bytes are exposed, so memento tools can swap the licence
                /// without touching connection data.
                /// </summary>
                public override IEnumerable<Memento.Memento.Accessor> GetInternalData()
                {
                    yield return new Accessor(() => MainLizence, (data) => MainLizence = data);
                }

                public override IEnumerable<NestedDataGetter> GetNestedData()
                {
                    yield break;
                }

                #endregion

            }
            #endregion

            private delegate byte[] CryptInputCallback(int index, SymmetricAlgorithm Crypter, out ICryptoTransform Transform);
        }

        /// <summary>
        /// Result of GetDbAccess. Db is a new helper built from the connection string.
        /// LogonSession.Clean disposes it for the session's own Info.
        /// </summary>
        private sealed class Info : IInitInfo
        {
            internal IxvoTia.OfficeKit.Data.IDbAccessHelpers Db;
            internal string ComputerName;
            [System.Diagnostics.DebuggerStepThrough]
            internal Info(string Connection, IPAddress[] ServerIPs, IxvoTia.OfficeKit.Data.DataBaseTypes DbType, string ComputerName, byte[] ComputerIdentity, byte[] CompanyKey,
                   MainLicense MainLicense,
                   bool NeedsPersisting = false, bool AskAdminRestart = false)
            {
                // The helper is created here but not opened. Logon opens it around the logon
                // callback.
                this.Db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("UsrMng_Info", Connection, DbType);
                this.ComputerName = ComputerName;
                this.ComputerIdentity = ComputerIdentity;
                this.CompanyKey = CompanyKey;
                this.Con = Connection;
                this.DbType = DbType;
                this.MainLicense = MainLicense;
                this.ServerIPs = ServerIPs;
                this.NeedsPersisting = NeedsPersisting;
                this.AskAdminRestart = AskAdminRestart;
            }

            public byte[] ComputerIdentity { get; private set; }

            public byte[] CompanyKey { get; private set; }

            public string Con { get; private set; }

            public IxvoTia.OfficeKit.Data.DataBaseTypes DbType { get; private set; }

            public MainLicense MainLicense { get; private set; }

            public System.Net.IPAddress[] ServerIPs { get; private set; }

            /// <summary>
            /// Queries the shared folder on every read, so each access costs a lookup.
            /// </summary>
            public string TempPath { get { return System.IO.Path.Combine(this.Db.GetDbSharedFolder(), "Temp"); } }

            /// <summary>
            /// True when the licence held differs from the one in Users.info and the caller should
            /// rewrite the record.
            /// </summary>
            public bool NeedsPersisting { get; private set; }

            public bool AskAdminRestart { get; private set; }
        }

        /// <summary>
        /// A logon list entry. Without an icon, the standard user image is used.
        /// </summary>
        public sealed class NickName : IdAndName
        {
            private System.Drawing.Image icon;
            public NickName(int ID, string NickName, System.Drawing.Image Icon = null)
                : base(ID, NickName)
            {
                icon = Icon;
                if (Icon == null)
                    icon = IxvoTia.OfficeKit.Properties.Resources.User_16;
            }

            public override System.Drawing.Image Icon
            {
                get
                {
                    return icon;
                }
            }
        }

        /// <summary>
        /// A list entry for a computer profile. Without an icon, the default profile image is used.
        /// </summary>
        public sealed class ComputerProfile : IdAndName
        {
            private System.Drawing.Image icon;
            public ComputerProfile(int ID, string ProfileName, System.Drawing.Image Icon = null)
                : base(ID, ProfileName)
            {
                icon = Icon;
                if (Icon == null)
                    icon = IxvoTia.OfficeKit.Properties.Resources.ComputerProfil_32;
            }

            public override System.Drawing.Image Icon
            {
                get
                {
                    return icon;
                }
            }
        }

        /// <summary>
        /// A selectable client database. The sign of its ID encodes its licence state for the logon
        /// steps that follow.
        /// </summary>
        public sealed class DataBase : IdAndName
        {
            private DataBaseState State;
            private DateTime? ActivationTime;

            public ClientLicense ClientLicense { get; private set; }

            /// <summary>
            /// HasFlag(normal) tests bit 1. readOnly (2) and pendingActivation (6) lack it and get
            /// a negative ID. normal (1) and NoLicense (5) have it and keep a positive one.
            /// </summary>
            public DataBase(int ID, string DataBaseName, ClientLicense lic, DataBaseState state, DateTime? ActivationTime)
                : base(!state.HasFlag(DataBaseState.normal) ? -Math.Abs(ID) : Math.Abs(ID), DataBaseName)
            {
                this.State = state;
                this.ClientLicense = lic;
                this.ActivationTime = ActivationTime;
            }

            /// <summary>
            /// Shows the Description attribute text of the current state.
            /// </summary>
            public override string IconDescription { get { return EnumProperties<DataBaseState>.GetDescription(State); } }

            public override string InfoText
            {
                get
                {
                    if (this.ActivationTime.HasValue)
                    {
                        if (this.ActivationTime.Value > DateTime.Now)
                        {
                            // TimeSpan "hh" is the hours part from 0 to 23, so days are left out.
                            // Example: 1 day 2 h 5 min remaining shows as 02h 05m.
                            return String.Format("Lizenzwechsel: Mandant bearbeitbar in {0:hh}h {0:mm}m {0:ss}s.", (this.ActivationTime.Value - DateTime.Now));
                        }
                        else
                        {
                            // The getter changes state: once the activation time has passed, the
                            // entry turns normal and its ID positive.
                            this.State = DataBaseState.normal;
                            // The ID becomes positive, so a later SetPrincipal treats this
                            // selection as licensed.
                            this._ID = Math.Abs(this.ID);
                            return "Lizenz jetzt verfügbar.";
                        }
                    }
                    return "";
                }
            }

            public override System.Drawing.Image Icon
            {
                get
                {
                    // Every state not listed, NoLicense included, falls through to the no-licence
                    // image.
                    switch (this.State)
                    {
                        case DataBaseState.normal:
                            return IxvoTia.OfficeKit.Properties.Resources.DBreadWrite_16;
                        case DataBaseState.pendingActivation:
                            return IxvoTia.OfficeKit.Properties.Resources.DBpendingActivation_16;
                        case DataBaseState.readOnly:
                            return IxvoTia.OfficeKit.Properties.Resources.DBreadOnly_16;
                        default:
                            return IxvoTia.OfficeKit.Properties.Resources.DBnoLicense_16;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the state of one logon between the callback steps. Logon creates it before the
        /// callback and discards it afterwards.
        /// </summary>
        private sealed class LogonSession
        {
            /// <summary>
            /// Löst den Start der Hintergrundaktion zur Online-Lizenzprüfung aus.
            /// </summary>
            public LogonSession(Info DataBaseAccess, Task<OnlineLicenseCheckResult> tCheckLicenseOnline)
            {
                // The online licence task is already running when the session is built.
                // SetPrincipal waits for it.
                TaskCheckLicenseOnline = tCheckLicenseOnline;
                this.Db = DataBaseAccess;
            }

            public Task<OnlineLicenseCheckResult> TaskCheckLicenseOnline { get; private set; }

            public int AuthenticationId = -1;
            public int activeComputerProfile = -1;
            /// <summary>
            /// Zero means no database chosen. Negative values are chosen databases in a read-only
            /// or pending state.
            /// </summary>
            public int SelectedDataBase = 0;
            /// <summary>
            /// Replaced in SetPrincipal by a freshly read Info. Clean disposes whichever Info is
            /// held at that time.
            /// </summary>
            public UserManagement.Info Db;

            public bool Authenticated
            {
                // IDs at or below zero mean "not set". -1 is the reset value.
                get { return this.AuthenticationId > 0; }
            }

            public bool ComputerProfileChecked
            {
                get { return this.activeComputerProfile > 0; }
            }

            public bool DataBaseSelected
            {
                // Non-zero, because negative IDs are valid selections of unlicensed databases.
                get { return this.SelectedDataBase != 0; }
            }

            /// <summary>
            /// Counts every ValidateUser call, whether the password was right or wrong.
            /// </summary>
            public int LogonTries;

            public ClientLicense ClientLicense { get; internal set; }

            /// <summary>
            /// Resets the three selection values so no step can continue after the logon has ended.
            /// </summary>
            internal void Clean()
            {
                this.AuthenticationId = -1;
                this.activeComputerProfile = -1;
                this.SelectedDataBase = 0;
                // Disposes the logon connection. Callers must not touch Session.Db afterwards.
                this.Db.Db.Dispose();
                this.Db.Db = null;
                this.Db = null;
            }

            /// <summary>
            /// Authentication IDs that found no database in this session. It is created on first
            /// use and lost when the session is discarded.
            /// </summary>
            private List<int> NonAvailableDbs;
            internal void SetNoDataBaseAvailableForUserFlag()
            {
                if (null == this.NonAvailableDbs)
                    this.NonAvailableDbs = new List<int>();

                this.NonAvailableDbs.Add(this.AuthenticationId);
            }

            /// <summary>
            /// True when no list exists yet or the ID is not in it.
            /// </summary>
            internal bool HasUserAvailableDataBase(int AuthId)
            {
                return null == this.NonAvailableDbs || !this.NonAvailableDbs.Contains(AuthId);
            }
        }

        /// <summary>
        /// Exception die im Falle fehlender Informationen
        /// bzw. Programmierfehlerns geworfen wird.
        /// </summary>
        public sealed class LogonFailedException : Exception
        {
            public LogonFailedException()
                : base("Logon failed!")
            {

            }
        }

#region variablen

        /// <summary>
        /// Static, so every UserManagement instance in the process sees a wizard run.
        /// </summary>
        internal static bool FirstStartWizardExecuted = false;
        private InitInfo _UserInfo;
        private UserManagement.LogonSession Session;

        /// <summary>
        /// Sorted by ID here. GetUsers sorts the rows again by nickname.
        /// </summary>
        private const string GetAvailableUsers = "SELECT TAuthentifizierung.AuthentifizierungID, TAuthentifizierung.NickName FROM TAuthentifizierung ORDER BY TAuthentifizierung.AuthentifizierungID";
        /// <summary>
        /// Every call in this class passes its parameters in the order the placeholders appear in
        /// the query text. Query text and call arguments must change together.
        /// </summary>
        private const string GetAuthenticationInfo = "SELECT PWDHash FROM TAuthentifizierung WHERE AuthentifizierungID=@ID";
        private const string GetAvailableComputerProfiles = "SELECT TComputerProfil.ComputerProfilID, TComputerProfil.Bezeichnung FROM TComputerComputerProfil, TComputer, TComputerProfil WHERE ( TComputerComputerProfil.ComputerID = TComputer.ComputerID AND TComputerComputerProfil.ComputerProfilID = TComputerProfil.ComputerProfilID) AND ((TComputer.Bezeichnung = @CN) AND (TComputer.IdentityCode = @CI)) ORDER BY TComputerProfil.Bezeichnung";
        private const string GetComputerProfileRedirect = "SELECT TComputerProfil.* FROM TComputerFirstLoginLog, TComputer, TComputerComputerProfil, TComputerProfil WHERE ( TComputerFirstLoginLog.ComputerID_redirect = TComputer.ComputerID AND TComputerComputerProfil.ComputerID = TComputer.ComputerID AND TComputerComputerProfil.ComputerProfilID = TComputerProfil.ComputerProfilID ) AND (( TComputerFirstLoginLog.CheckedByAdmin = @True AND TComputerFirstLoginLog.Bezeichnung = @CN AND TComputerFirstLoginLog.IdentityCode = @CI ))";
        private const string GetUnknownComputerProfiles = "SELECT TComputerProfil.ComputerProfilID, TComputerProfil.Bezeichnung FROM TComputerComputerProfil, TComputer, TComputerProfil WHERE ( TComputerComputerProfil.ComputerID = TComputer.ComputerID AND TComputerComputerProfil.ComputerProfilID = TComputerProfil.ComputerProfilID) AND (( TComputer.ComputerID = @CP )) ORDER BY TComputerProfil.Bezeichnung";
        /// <summary>
        /// The SQL order is not the displayed order. GetAvailableDbsForSelectingImp sorts again by
        /// licence ID and activation date.
        /// </summary>
        private const string GetAvailableDbs = "SELECT TDataBase.* FROM ((TDataBasesForAuthentifizierung INNER JOIN TDataBase ON TDataBasesForAuthentifizierung.DataBaseID = TDataBase.DataBaseID)\r\n\tINNER JOIN TConnection ON TConnection.DataBaseID = TDataBase.DataBaseID)\r\n\tINNER JOIN TComputerProfilConnections ON TComputerProfilConnections.ConnectionID = TConnection.ConnectionID\r\nWHERE ( TComputerProfilConnections.ComputerProfilID = @CP AND TDataBasesForAuthentifizierung.AuthentifizierungID = @ID )\r\nORDER BY TDataBase.UniqueDbId, TDataBase.SetActiveDate DESC, TDataBase.DataBaseID DESC";
        private const string GetConnection = "SELECT TDataBase.* , TConnection.ConnectionString, TConnection.ConStrEncrypted, TDataBasesForAuthentifizierung.Helper FROM ((TDataBasesForAuthentifizierung INNER JOIN TDataBase ON TDataBasesForAuthentifizierung.DataBaseID = TDataBase.DataBaseID) INNER JOIN TConnection ON TDataBase.DataBaseID = TConnection.DataBaseID) INNER JOIN TComputerProfilConnections ON TConnection.ConnectionID = TComputerProfilConnections.ConnectionID WHERE (((TComputerProfilConnections.ComputerProfilID)=@CP) AND ((TDataBase.DataBaseID)=@DB) AND ((TDataBasesForAuthentifizierung.AuthentifizierungID) = @ID));";
        private const string GetUserInfo = "SELECT TBenutzer.BenutzerID, TAuthentifizierung.NickName, TBenutzer.VorName, TBenutzer.NachName, TBenutzer.Abteilung, TBenutzer.Email, TBenutzer.Telefon, TBenutzer.Signatur FROM TAuthentifizierung INNER JOIN TBenutzer ON TAuthentifizierung.BenutzerID = TBenutzer.BenutzerID WHERE ( TAuthentifizierung.AuthentifizierungID = @ID AND (TBenutzer.Geloescht IS NULL OR TBenutzer.Geloescht = @False) )";

        private const int minPoolSize = 0;
        private const int maxPoolSize = 5;
        private const string ALL = "<all>";

        /// <summary>
        /// Licence bytes from the last wizard run or licence change. Non-null makes GetDbAccess
        /// enforce the licence even after a wizard run.
        /// </summary>
        private byte[] LicenseBlob = null;
        /// <summary>
        /// Set once Users.info was written in this process. It suppresses the unavailable-server
        /// dialog and changes the text of later messages.
        /// </summary>
        private static bool FIRSTSTART_or_CHANGEINFO_done = false; // kit.FirstStart => Dialoge werden angezeigt wie beim ersten Start

#endregion

#region commandline variables

        /// <summary>
        /// UsersInfoChanged marks a rewritten record. RequestsShutDown makes GetDbAccess return
        /// null.
        /// </summary>
        internal enum CallResult
        {
            None = 0,
            UsersInfoChanged = 1,
            RequestsShutDown = 2
        }

#endregion

#region commandline
        /// <summary>
        /// Needs at least two arguments, because args[1] is read without a check. GetDbAccess calls
        /// it only when args.Length is above 1.
        /// </summary>
        private CallResult HandleCommandLineCall(string[] args)
        {
            CallResult Retval = CallResult.None;
            #region BEIM ERSTSTART ZUSÄTZLICHE AKTIONEN (ggf. als AdminStart)
            // args[0] is the executable, args[1] the command verb, args[2] usually the
            // computer-identity code. Unknown verbs leave the result as None.
            switch (args[1].ToUpper())
            {
                case "FIRSTSTART":
                    Retval = this.CmdFIRSTSTART(args);
                    break;

                case "CHANGELICENSEINFO":
                    Retval = this.CmdCHANGELIZENZINFO(args);
                    break;

                case "CHANGEINFO":
                    Retval = this.CmdCHANGEINFO(args);
                    break;

                case "DBADMINISTRATION":
                    Retval = this.CmdDBADMINISTRATION(args);
                    break;
            }

            // Any command that leaves no user info behind forces shutdown, whatever the command
            // itself returned.
            if (null == UserInfo)
                return CallResult.RequestsShutDown;
            else return Retval;
            #endregion
        }

        /// <summary>
        /// Always runs the wizard with a new computer identity and backs up an existing Users.info.
        /// Any outcome except shutdown counts as a change.
        /// </summary>
        private CallResult CmdFIRSTSTART(string[] args)
        {
            if (RemoteLoader.Loader.PublicTrace.TraceVerbose)
                System.Diagnostics.Trace.WriteLine("Force (Re-)Create users.info ", "First Start");

            // kit.FirstStart => Dialoge werden angezeigt wie beim ersten Start
            var res = SetUserManagementDataBase(tryKeepComputerID:false);
            if (res == CallResult.RequestsShutDown)
                return res;
            else return CallResult.UsersInfoChanged;
        }

        /// <summary>
        /// Full change of connection and licence data, gated by the computer identity in args[2].
        /// </summary>
        private CallResult CmdCHANGEINFO(string[] args)
        {
            // check all given parameters first
            CallResult result = this._CmdChangeInfoImpl(args, false);
            return result;
        }

        /// <summary>
        /// Licence-only change, gated the same way as CHANGEINFO.
        /// </summary>
        private CallResult CmdCHANGELIZENZINFO(string[] args)
        {
            // check all given parameters first
            CallResult result = this._CmdChangeInfoImpl(args, true);
            return result;
        }


        /// <summary>
        /// Fewer than three arguments does nothing and returns None. Otherwise the computer
        /// identity is checked before any administration tool runs.
        /// </summary>
        private CallResult CmdDBADMINISTRATION(string[] args)
        {
            string[] userDefinedArgs = null;
            try
            {
                if (args.Length >= 3)
                {
                    if (RemoteLoader.Loader.PublicTrace.TraceVerbose)
                        System.Diagnostics.Trace.WriteLine("check for DbAdministration", "DbAdmin");

                    // With licence enforcement on, this can be null. _validateComputerID then
                    // fetches access on its own.
                    Info Info = this.UserInfo.GetDbAccess(true);
                    bool isBackupCall = this._isBackupCall(args);
                    // The backup call (fourth argument "kit.autobackup.full") skips computer-ID
                    // validation.
                    if (isBackupCall || this._validateComputerID(args[2], Info))
                    {
                        // The tools may change the shared folder or licence files, so the caches
                        // are dropped first.
                        UserManagement.InitInfo.CleanCache();

                        #region defined plugins
                        if (args.Length > 3)
                        {
                            userDefinedArgs = new string[args.Length - 3];
                            // Example: [exe, DBADMINISTRATION, code, a, b] gives the plugin
                            // arguments [a, b].
                            for (int a = 3; a < args.Length; a++) userDefinedArgs[a - 3] = args[a];

                            if (!UserManagementTools.CallDataBaseAdministrationTools(Info, userDefinedArgs))
                            {
                                // Abbruch Programm...
                                return CallResult.RequestsShutDown;
                            }
                        }
                        #endregion
                        #region only command line parameters
                        else
                        {
                            if (RemoteLoader.Loader.PublicTrace.TraceVerbose)
                                System.Diagnostics.Trace.WriteLine(
                                    args[1].ToUpper(), "DbAdmin");
                            // Here the tool result is ignored and the logon goes on, unlike the
                            // plugin path above.
                            UserManagementTools.CallDataBaseAdministrationTools(Info, new string[0]);
                        }
                        #endregion
                    }
                }

                return CallResult.None;
            }
            catch (Exception exc)
            {
                // Unattended backups must not show a dialog. They log, set a fixed exit code and
                // shut down.
                if (args.Length > 3 && args[3].ToLower() == "kit.autobackup.full")
                {
                    if (userDefinedArgs != null) exc.Data["CallArgs"] = String.Join(", ", userDefinedArgs);
                    ErrorHandler.WriteMessageFileToLog("DbAdministration.err", ErrorHandler.GetDebugInfo(exc));
                    // Exit code reserved for failed unattended backups.
                    Environment.ExitCode = 327682;
                    return CallResult.RequestsShutDown;
                }

                // Any other failure ends the application and keeps the original exception as inner
                // cause.
                throw new ErrorHandler.ForceShutDownException(new Exception("DbAdministration kann nicht gestartet werden.", exc), true);
            }
        }

        /// <summary>
        /// Compares case-insensitively and tolerates a null or short argument array.
        /// </summary>
        private bool _isBackupCall(string[] args)
        {
            return
                args != null
                && args.Length > 3
                && !string.IsNullOrEmpty(args[3])
                && args[3].ToLower().Equals("kit.autobackup.full");
        }

        /// <summary>
        /// Acts only with exactly three arguments; any other count changes nothing. A wrong
        /// identity code requests shutdown. A None result from the change becomes UsersInfoChanged.
        /// </summary>
        private CallResult _CmdChangeInfoImpl(string[] args, bool OnlyLicense)
        {
            CallResult result = CallResult.None;
            if (args.Length == 3)
            {
                if (RemoteLoader.Loader.PublicTrace.TraceVerbose)
                    Trace.WriteLine("check for Change(License)Info", "First Start");

                if (this._validateComputerID(args[2]))
                {
                    if (RemoteLoader.Loader.PublicTrace.TraceVerbose)
                        Trace.WriteLine(args[1].ToUpper(), "First Start");

                    result = this.SetUserManagementDataBaseOrLicense(OnlyLicense, true, false);
                }
                else
                {
                    return CallResult.RequestsShutDown;
                }
                if (result != CallResult.None)
                    return result;
                else return CallResult.UsersInfoChanged;
            }

            return result;
        }

        /// <summary>
        /// Without a passed Info it decrypts the stored record with enforced licence. A licence
        /// failure therefore also fails validation.
        /// </summary>
        private bool _validateComputerID(string testee, Info I = null)
        {
            if (null == I && null == this.UserInfo)
                return false;
            if (null == I)
                I = this.UserInfo.GetDbAccess(true);
            // The argument must equal the textual form of the stored computer identity, so only
            // callers who know it can change settings.
            return (null != I) && !String.IsNullOrWhiteSpace(testee) && testee.Equals(SecurityCodeNumbers.ToString(I.ComputerIdentity));
        }
        #endregion

        #region "FirstStart" UserManagementCore
        internal UserManagement() { }

        /// <summary>
        /// Returns the live record object, so changes made by the caller affect this instance.
        /// </summary>
        public IMemento GetState()
        {
            return UserInfo;
        }

        /// <summary>
        /// Anything other than an InitInfo, null included, is rejected and the old state kept.
        /// </summary>
        public bool SetState(IMemento State)
        {
            InitInfo S = State as InitInfo;
            if (null == S)
                return false;
            
            this._UserInfo = S;
            return true;
        }

        /// <summary>
        /// Errors are only traced when warning tracing is on, so callers cannot tell whether the
        /// file was written.
        /// </summary>
        public void SerializeState(string Path)
        {
            try
            {
                using (var rights = new FileAccessRightsSession<IxvoTia.OfficeKit.Helpers.AccessInfo<PrgDataBaseRights>>(Path))
                {
                    Action myserialize = () =>
                    {
                        this.GetState()
                            .SerializeToDisk(Path);
                    };
                    // Written under OFAdmin impersonation inside a rights session. Failures are
                    // only traced, so a failed save leaves the old file in place.
                    myserialize.InvokeAs<OFAdmin>();
                }
            }
            catch (Exception exc)
            {
                if (RemoteLoader.Loader.PublicTrace.TraceWarning)
                    Trace.TraceWarning("Anmelde-Informationen können nicht erneuert werden:{0}{1}", Environment.NewLine, exc.Message);
            }
        }

        /// <summary>
        /// A missing file makes administrators get false with state unchanged, so the wizard can
        /// run. Everyone else gets a forced shutdown.
        /// </summary>
        public bool DeserializeState(string Path)
        {
            // users.info nicht vorhanden...
            if (String.IsNullOrWhiteSpace(Path) || !File.Exists(Path))
            {
                // Wenn man Admin ist: OK Return
                if (FrameworkSecurityHelper.IsWindowsAdministrator())
                    return false;
                throw new ErrorHandler.ForceShutDownException("Keine Info-Datei für UserManagement");
            }

            Func<IMemento> mydeserialize = () =>
            {
                return
                    Memento.Memento.Deserializer.FromDisk(Path, false);
            };
            // Reading uses OFUser impersonation, while writing uses OFAdmin.
            IMemento State = mydeserialize.InvokeAs<OFUser, IMemento>();

            // If the file holds no InitInfo, the state stays as it was and false is returned.
            return this.SetState(State);
        }

        /// <summary>
        /// Every read has side effects: directory creation and security for admins, or the admin
        /// first-start check for others.
        /// </summary>
        internal static string path
        {
            get
            {
                // The directory comes from the application data path for the program section.
                string dir = OfficeKitHelpers.GetApplicationDataPath(Wo5.Constants.Wo5Consts.PrgSectionBase);
                string p = Path.Combine(dir, "Users.info");

                // Admins get the directory created and secured even before the file exists.
                // Non-admins without a file trigger the admin first-start check and get null.
                if (FrameworkSecurityHelper.IsWindowsAdministrator()
                    || File.Exists(p))
                {
                    if (OfficeKitHelpers<AdminOrOFAdmin>.EnsureDirectoryExists(dir))
                    {
                        // Security is added when the directory could be ensured, or when the file
                        // is still missing.
                        OfficeKitHelpers<AdminOrOFAdmin>.AddDirectorySecurity<PrgDataBaseRights>(dir);
                    }
                    else if (!File.Exists(p))
                    {
                        OfficeKitHelpers<AdminOrOFAdmin>.AddDirectorySecurity<PrgDataBaseRights>(dir);
                    }

                    return p;
                }

                FirstStartTools.EnsureAdminForFirstStart();
                return null;
            }
        }
        #endregion

        #region UM_CONNECTIONS

        /// <summary>
        /// Logs the rewrite, clears the licence caches so the new record is read fresh, then writes
        /// to the standard path.
        /// </summary>
        private void SerializeState()
        {
            UserManagementTools.LogUsersInfoRewrite();

            UserManagement.InitInfo.CleanCache();
            this.SerializeState(UserManagement.path);
        }

        /// <summary>
        /// Reads from the standard path. For a non-admin without a file, the path is null and
        /// DeserializeState throws the shutdown exception.
        /// </summary>
        private bool DeserializeState()
        {
            return this.DeserializeState(UserManagement.path);
        }

        /// <summary>
        /// Read-only view. Only SetState and GetDbAccess replace the record.
        /// </summary>
        private InitInfo UserInfo
        {
            get { return this._UserInfo; }
        }
        #endregion

        #region UM_LogonData

        private CallResult SetUserManagementDataBase(bool tryKeepComputerID = true)
        {
            // Wizard call with no menu context and no licence requirement. A record that is still
            // missing afterwards turns into shutdown.
            CallResult result = this.SetUserManagementDataBase(false, false, tryKeepComputerID);
            if (null == this.UserInfo)
                return CallResult.RequestsShutDown;
            return result;
        }

        private void ChangeLicenseInfoNET(RightFlagDictionary Rights)
        {
            if (OfficeKitConsts.Supports(OfficeKitConsts.SoftwareVersionSwitches.LicenseManagement) && UserAccessRights.HasUserRight(Rights, UserAccessRights.StandardScopes.Buerosoftware, UserAccessRights.Right.UpdateAndSetup))
            {
                if (FirstStartTools.IsAdminTestWithRestartOption("Online Lizenzen sollen installiert werden. \r\nHierfür wird ein Start durch einen Windows-Administrator benötigt.\r\n\r\nJetzt als Administrator neu starten?"
                                                              , "Online Lizenz abholen und installieren."))
                {
                    var II = this.UserInfo.GetDbAccess(false);
                    byte[] LicenseBytes;
                    if (FirstStartTools.GetOnlineLicense(Data.DbAccessHelpers.GetDbSharedFolder(II.DbType, II.Con), out LicenseBytes))
                    {
                        this.ChangeLicenseInfoNET(LicenseBytes);
                    }                
                }                
            }
        }
        
        private void ChangeLicenseInfoNET(byte[] LicenseBytes)
        {
            if (null != LicenseBytes)
            {
                SetUserManagementDataBase(this.UserInfo, LicenseBytes);
            }
        }
        
        /// <summary>
        /// Spezialaufrufe zum ausschließlichen ändern der Lizenzinformationen ohne änderungsmöglichkeit der Datenbankverbindungsinformationen.
        /// </summary>
        /// <param name="OnlyLicense"></param>
        /// <param name="CalledFromMenu"></param>
        /// <param name="LicenseRequired"></param>
        /// <returns></returns>
        [System.Diagnostics.DebuggerStepThrough]
        private CallResult SetUserManagementDataBaseOrLicense(bool OnlyLicense, bool CalledFromMenu, bool LicenseRequired)
        {
            // Licence-only mode needs an existing record. Without one, the full wizard runs even
            // when only a licence was asked for.
            if (this.UserInfo != null && OnlyLicense)
            {
                return this.SetNewLicenseOnly(CalledFromMenu, LicenseRequired);
            }
            else
            {
                return this.SetUserManagementDataBase(CalledFromMenu, LicenseRequired);
            }
        }

        private CallResult SetNewLicenseOnly(bool CalledFromMenu, bool LicenseRequired)
        {
            byte[] LicenseBytes;
            bool SetLicense = false;

            // The licence is not enforced here, so the shared folder can be found even when the
            // stored licence is missing or invalid.
            var II = this.UserInfo.GetDbAccess(false);
            UserManagement.InitInfo.CleanCache();
            var confolder = Data.DbAccessHelpers.GetDbSharedFolder(II.DbType, II.Con);

            // From the menu the dialog asks first. Otherwise it runs in its default mode with the
            // connection's shared folder as the search place.
            if (FirstStartTools.ChangeLicenseInfo(LicenseRequired, CalledFromMenu, (CalledFromMenu ? FirstStartTools.ChangeLicenseInfoMode.Ask : FirstStartTools.ChangeLicenseInfoMode.Default), confolder, out LicenseBytes))
            {
                if (null != LicenseBytes) // Do import automatically
                {
                    // The bytes are only kept in LicenseBlob here, which makes GetDbAccess enforce
                    // the licence on its next pass.
                    LicenseBlob = LicenseBytes;
                    SetLicense = true;
                }
            }
                // Else => kann abgebrochen worden sein...
            else if (LicenseRequired && FrameworkSecurityHelper.IsWindowsAdministrator() && DateTime.Now.CompareTo(new DateTime(2010, 2, 1)) < 0)
            {
                LicenseBytes = FirstStartTools.CreateTestLicense();
                if (DateTime.Now.CompareTo(new DateTime(2010, 2, 1)) < 0)
                {
                    this.SetUserManagementDataBase(this.UserInfo, LicenseBytes);                    
                    SetLicense = true;                    
                    UserManagementMessages.RecreatingLicenseAbortedTestLicenseCreated();
                }
            }

            // Wurde abgebrochen RequestsShutDown
            if (LicenseRequired && !SetLicense)
            {
                return CallResult.RequestsShutDown;
            }

            return CallResult.None;
        }

        /// <summary>
        /// Runs the setup wizard, seeded with the current access data if it can be read, then
        /// writes a new record. A cancelled wizard requests shutdown.
        /// </summary>
        private CallResult SetUserManagementDataBase(bool CalledFromMenu, bool LicenseRequired, bool tryKeepComputerID = true)
        {
            UserManagement.InitInfo II = this.UserInfo;
            // Enforced access. A licence problem leaves ii null, so the wizard starts without
            // defaults and a new computer identity is used.
            IInitInfo ii = II == null ? null : II.GetDbAccess(true);
            UserManagement.InitInfo.CleanCache();

            // Starts an update check in the background, with the current licence if one was read.
            UpdateManager.GetInstance().CheckForUpdatesAsyncAndNotify(ii == null ? null : ii.MainLicense, true);

            byte[] ComputerIdentity;
            byte[] CompanyKey;
            byte[] LicenseBytes;

            Data.DataBaseTypes DbType;
            string ConnectionString;
            string IPConnectionString;

            if (FirstStartTools.CreateUserDbAccess(ii, out DbType, out ConnectionString, out IPConnectionString, out ComputerIdentity, out CompanyKey, out LicenseBytes))
            {
                bool ComputerIdentityChanged = true;

                // When the computer ID is kept, shortcuts are not refreshed and no backup is made.
                // With a new ID, the old Users.info is copied to a numbered backup first.
                if (tryKeepComputerID && ii != null)
                {
                    // The wizard's new identity is dropped, so existing shortcuts and command
                    // lines that carry the old code stay valid.
                    ComputerIdentity = ii.ComputerIdentity;
                    ComputerIdentityChanged = false;
                }
                else
                {
                    string oldPath = UserManagement.path;
                    if (File.Exists(oldPath))
                    {
                        int pathLength = oldPath.Length;
                        // Backup der alten UserInfo.
                        string newPath = oldPath;
                        int i = 1;
                        do
                        {
                            // Example: Users.info.bkp(<date>_001), then _002 while that name
                            // exists. The original path length keeps the base name from growing on
                            // each attempt.
                            newPath = newPath.Substring(0, pathLength) + ".bkp(" + DateTime.Today.ToString("yyyy-MM-dd") + "_" + i.ToString("000") + ")";
                            i++;
                        } while (File.Exists(newPath));
                        // File.Copy does not overwrite. The loop above guarantees newPath does not
                        // exist yet.
                        File.Copy(UserManagement.path, newPath);
                    }
                }

                CallResult Retval = this.SetUserManagementDataBase(DbType, ConnectionString, IPConnectionString, ComputerIdentity, CompanyKey, LicenseBytes, ComputerIdentityChanged);

                // Keeping the wizard's licence bytes makes GetDbAccess enforce the licence if any
                // were given.
                this.LicenseBlob = LicenseBytes;

                // From now on, SetUserManagementDataBase(InitInfo, ...) refuses to write unless
                // forced, because the record was just written.
                this.SetUserManagementDataBaseDONE = true;

                // GetDbAccess treats any value above 1 as an interrupted first start on a later
                // run.
                Managers.RequiredComponents.Registry_NewInstallation = 2;
                return Retval;
            }
            return CallResult.RequestsShutDown;
        }

        /// <summary>
        /// Hält fest, ob der erste Start durchgelaufen ist.
        /// </summary>
        private bool SetUserManagementDataBaseDONE
        {
            // Backed by the static FirstStartWizardExecuted.
            get { return FirstStartWizardExecuted; }
            set { FirstStartWizardExecuted = value; }
        }

        /// <summary>
        /// Datenhaltung des InitInfo-Objektes außerhalb des MDIs
        /// </summary>
        /// <param name="II"></param>
        /// <param name="LicenseBytes"></param>
        [System.Diagnostics.DebuggerStepThrough]
        private bool SetUserManagementDataBase(InitInfo II, byte[] LicenseBytes, bool isNetworkShare = false)
        {
            // beim ersten Start: SetUserManagementDataBaseDONE = False...
            if (isNetworkShare || !this.SetUserManagementDataBaseDONE)
            {
                // Writes only before a wizard run in this process, or when isNetworkShare forces
                // it. After a wizard run the call returns false and nothing is stored.
                II.SetLicense(LicenseBytes);
                this.SetState(II);
                this.SerializeState();
                return true;
            }

            return false;
        }

        [System.Diagnostics.DebuggerStepThrough]
        private UserManagement.CallResult SetUserManagementDataBase(Data.DataBaseTypes DbType, string ConnectionString, string ComputerName, byte[] ComputerIdentity, byte[] CompanyKey, byte[] LicenseBytes, bool ComputerIdentityChanged)
        {
            // The constructor encrypts at once, so this needs an administrator or a readable key
            // container.
            var II = new InitInfo(DbType, ConnectionString, ComputerName, ComputerIdentity, CompanyKey, LicenseBytes);
            this.SetState(II);
            this.SerializeState();
            
            // Shortcuts are rebuilt only for a new identity, because they carry the identity code.
            if(ComputerIdentityChanged)
                UserManagementTools.CreateRefreshShortCuts(DbType, ComputerIdentity, true);

			return UserManagement.CallResult.UsersInfoChanged;
		}
        #endregion

        #region LOGIN Operations DataBaseSelectPage

        /// <summary>
        /// Hides users for whom the current session found no database. With no session, nobody is
        /// hidden.
        /// </summary>
        internal bool IsUserHiddenFromLogin(int AuthID)
        {
            if (null != this.Session)
            {
                return false == this.Session.HasUserAvailableDataBase(AuthID);
            }

            return false;
        }
        #endregion

#region LOGIN API LogonRemote

        /// <summary>
        /// Entry point for the interactive logon: load access data, start update and licence
        /// checks, check software compatibility, then run the callback on an open logon database.
        /// Returns false whenever access or compatibility fails.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public bool Logon(UserManagement.LogonCallback DoLogon)
        {
            Trace.TraceInformation("-> Logon");
            bool Retval = false;
            Exception thrownExceptionImmideatly = null;

            // Both initializations run before any record is read, so missing crypto support fails
            // early.
            UserManagementTools.InitializationForLogon();
            InitInfo.InitializationForLogon();

            #region Db Informationen

            Trace.TraceInformation("-> DbAccess");
            UserManagement.Info UserInfo = null;

            try
            {
                UserInfo = GetDbAccess();
            }
            catch (Exception exc)
            {
                // The handler reports the error. UserInfo stays null, so the method returns false
                // right after.
                UserManagementMessages.HandleGetDbAccessExceptions(exc);
            }

            if (UserInfo == null)
                return false;

            Trace.TraceInformation("<- DbAccess");
            #endregion

            #region Check for Updates
            Trace.TraceInformation("-> Update Test");
            
            var upm = UpdateManager.GetInstance();
            try
            { 
                // If the shared folder cannot be found, the download path is left unchanged.
                var dbshare = UserInfo.Db.GetDbSharedFolder();
                upm.SetDownloadPfad(System.IO.Path.Combine(dbshare, @"Updates"));
            }
            catch
            {
            }

            upm.CheckForUpdatesAsyncAndNotify(UserInfo.MainLicense, true);
            Trace.TraceInformation("<- Update Test");

            #endregion

            #region Check for Online License
            Trace.TraceInformation("Start async Check for new available License.");
            // Runs on the thread pool. SetPrincipal waits for the result before finishing the
            // logon.
            var tCheckLicenseOnline = Task.Run<OnlineLicenseCheckResult>(() => UserInfo.MainLicense.CanGetNewerVersion);
            #endregion

            Trace.TraceInformation("-> Db Derivat");
            // An incompatible logon database ends the logon before any session exists.
            if (!UserManagementTools.ValidateDbVersionDerivatCompatibility(
                                UserInfo.Db.WorksWithCurrentSoftware("OF")))
            {
                return false;
            }

            Trace.TraceInformation("<- Db Derivat");

            // The session owns UserInfo. Its database helper is used for all queries of the
            // callback steps.
            this.Session = new LogonSession(UserInfo, tCheckLicenseOnline);
            
            ClientLicense lastLic = null;
            string Share = string.Empty;

            using (IxvoTia.OfficeKit.Data.IDbAccessHelpers Client = this.Session.Db.Db)
            {
                bool isOpen = false;
                isOpen = Client.Open();
                try
                {
                    // Login durchführen
                    Retval = DoLogon(this.GetUsers());
                    Share = Client.GetDbSharedFolder();
                }
                catch (Exception exc)
                {
                    Retval = false;
                    thrownExceptionImmideatly = exc;
                    // The connection is also closed again in finally, so Close must tolerate a
                    // second call.
                    Client.Close(isOpen);
                }
                finally
                {
                    // Verbindung schließen.
                    Client.Close(isOpen);
                }

                if (thrownExceptionImmideatly == null)
                {
                    // Set only by SetPrincipal, so it is null when the callback never reached that
                    // step.
                    lastLic = this.Session.ClientLicense;
                }
                // Cleans before the using block ends, so the session references are gone once
                // Logon returns.
                this.Session.Clean();
                this.Session = null;
            }

            UserManagementMessages.LogonValidationMessages(thrownExceptionImmideatly, lastLic);
            // A plugin rescan is forced only after a successful logon, and only when the shared
            // folder and selected database require it.
            if (Retval && ForcePluginScanAndDeployUpdate
                          .MustForce(Share, PrincipalAccess.SelectedDataBase))
				ForcePluginScanAndDeployUpdate.Do();
            return Retval;
        }

        internal void Logout()
        {
        }

        /// <summary>
        /// Allows four attempts. The fifth check sees LogonTries 4 and throws.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public bool PasswordTryAllowed()
        {
            if (null == this.Session)
                throw new UserManagement.LogonFailedException();

            // Zuviele falsche Passworteingaben
            if (this.Session.LogonTries > 3)
                throw new UserManagement.LogonFailedException();

            return true;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool ValidateUser(int ID, string Password)
        {
            if (null == this.Session)
                throw new UserManagement.LogonFailedException();

            // Zuviele falsche Passworteingaben
            if (this.Session.LogonTries > 3)
                throw new UserManagement.LogonFailedException();

            // The company key salts the hash, and null or empty passwords both hash as the empty
            // string.
            byte[] Hash =
                IxvoTia.OfficeKit.Security.CryptingHelpers.CreateSHAHash(String.IsNullOrEmpty(Password) ? String.Empty : Password, this.Session.Db.CompanyKey);
            DbParameter InA_Id = Session.Db.Db.CreateParameter(ID, "ID");

            DataTable Table = this.Session.Db.Db.DbQueryTable(GetAuthenticationInfo, InA_Id);

            // Throws IndexOutOfRange for an unknown ID, because row 0 is read without a check.
            if (IxvoTia.OfficeKit.Security.CryptingHelpers.ByteArraysEqual((Table.Rows[0]["PWDHash"] as byte[]), Hash))
            {
                // Kennwort richtig -> AuthenticationId gesetzt                
                this.Session.AuthenticationId = ID;
            }
            else
            {
                // Kennwort falsch -> AuthenticationId ungesetzt                
                this.Session.AuthenticationId = -1;
                // wenn es nicht der erste versuch war:
                // dann auf kurzer dauer warten...
                if (this.Session.LogonTries > 0)
                    System.Threading.Thread.Sleep(1000 * this.Session.LogonTries);
            }
            // Counts every attempt. With wrong passwords, attempts one to four wait 0, 1, 2 and 3
            // seconds.
            this.Session.LogonTries++;

            // True only when the last attempt matched. A wrong password resets an earlier success.
            return this.Session.Authenticated;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool SelectComputerProfile(UserManagement.ComputerProfileSelectCallback DoComputerProfileSelect)
        {
            if (null == this.Session)
                throw new UserManagement.LogonFailedException();

            // Returns false instead of throwing, so the caller can ask for the password again.
            if (!this.Session.Authenticated)
                return false;

            string SQL = GetAvailableComputerProfiles;
            DbParameter InA_Cn = Session.Db.Db.CreateParameter(Session.Db.ComputerName, "CN");
            DbParameter InA_Ci = Session.Db.Db.CreateParameter(Session.Db.ComputerIdentity, "CI");
            // Fixed value used by the fallback query for the profiles of computer ID 1.
            DbParameter InA_Cp = Session.Db.Db.CreateParameter(1, "CP");
            DbParameter InA_True = Session.Db.Db.CreateParameter(true, "True");

            DataTable Table = this.Session.Db.Db.DbQueryTable(SQL, InA_Cn, InA_Ci);
            if (Table.Rows.Count == 0)
            {   // Kein Profil zugewiesen...
                Table.Clear();
                Table = null;

                // Fallback order: the computer's own profiles, then a redirect approved by an
                // admin, then profiles of computer ID 1. Each unknown computer is logged once for
                // admin approval.
                SQL = GetComputerProfileRedirect;
                Table = this.Session.Db.Db.DbQueryTable(SQL, InA_True, InA_Cn, InA_Ci);
            }

            if (Table.Rows.Count == 0)
            {    // Kein Profil zugewiesen...
                Table.Clear();
                Table = null;

                SQL = GetUnknownComputerProfiles;
                Table = this.Session.Db.Db.DbQueryTable(SQL, InA_Cp);

                // Logs the computer only once per name and identity, so an admin can approve it
                // later.
                if (!this.Session.Db.Db.TestExistance("TComputerFirstLoginLog", new string[] { "Bezeichnung", "IdentityCode" }, new object[] { this.Session.Db.ComputerName, this.Session.Db.ComputerIdentity }))
                {
                    this.Session.Db.Db.InsertData("TComputerFirstLoginLog", new string[] { "Bezeichnung", "IdentityCode", "AuthentifizierungID", "CheckedByAdmin" }, new object[] { this.Session.Db.ComputerName, this.Session.Db.ComputerIdentity, this.Session.AuthenticationId, false });
                }
            }
            //********************************
            // Lese Computerprofile
            List<ComputerProfile> ComputerProfiles = new List<ComputerProfile>();
            // The casts need non-null ID and name columns. A DBNull value throws.
            foreach (DataRow row in Table.Rows)
                ComputerProfiles.Add(new ComputerProfile((int)(row["ComputerProfilID"]), (string)(row["Bezeichnung"]), null));

            if (ComputerProfiles.Count == 0) // es existiert kein Computerprofil
                return false;

            //********************************
            // Auswählbar, wenn mehr als ein Computerprofil existiert
            ComputerProfile Selected;
            // Exactly one profile is chosen without calling back.
            if (ComputerProfiles.Count == 1) // falls  genau ein Computerprofil existiert, wird dies automatisch zugeordnet
                Selected = ComputerProfiles[0];
            else
                Selected = DoComputerProfileSelect(ComputerProfiles);

            //********************************
            if (ComputerProfiles.Contains(Selected))
            {
                // Contains guards against a callback returning null or an object not taken from
                // the list.
                this.Session.activeComputerProfile = Selected.ID;
                return true;
            }

            return false;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool? SelectDb(UserManagement.DbSelectCallback DoDataBaseSelect)
        {
            // Throws when the logon is missing or not authenticated. Returns false when no profile
            // was chosen. Returns null when the user cancels.
            if (null == this.Session)
                throw new UserManagement.LogonFailedException();
            if (!this.Session.Authenticated)
                throw new UserManagement.LogonFailedException();
            if (!this.Session.ComputerProfileChecked)
                return false;

            #region "Prüfen, Ob Datenbanken ausgewählt werden können"
            int HiddenCount;
            bool hasReadonly;
            bool LooksLikeFirstStart;
            int DisabledCount;
            DateTime? LastDisabledDate;
            // Recomputed after every administration step, because those steps can add or license
            // databases.
            var DataBases = this.GetAvailableDbsForSelectingImp(out HiddenCount, out hasReadonly, out LooksLikeFirstStart, out DisabledCount, out LastDisabledDate);

            // keine mögliche Datenbank vorhanden
            if (0 == DataBases.Count)
            {
                // Enforced access is read only to feed the message that asks whether client
                // administration should open.
                IInitInfo ii = this.UserInfo.GetDbAccess(true);
                if (UserManagementMessages.NoDataBaseAvailable_GoMandantenVerwaltung(LooksLikeFirstStart, FIRSTSTART_or_CHANGEINFO_done, ii, this.Session.AuthenticationId, DisabledCount))
                {
                    // Closing administration without success aborts the whole logon with an
                    // exception.
                    if (!this.CallMandantVerwaltung(LooksLikeFirstStart))
                    {
                        // Abbruch der Anmeldung...
                        throw new LogonAbortException();
                    }

                    // Noch einmalige Db Suche nach den änderungen der Mandantenverwaltung
                    DataBases = this.GetAvailableDbsForSelectingImp(out HiddenCount, out hasReadonly, out LooksLikeFirstStart, out DisabledCount, out LastDisabledDate);
                }

                if (0 == DataBases.Count)
                {
                    // The flag hides this user from the login list for the rest of the session.
                    this.Session.SetNoDataBaseAvailableForUserFlag();
                    return false;
                }
            }
            #endregion
            DataBase Selected = null;
            bool selectedAutomatically = false;

            // Auto-selects when exactly one database, no unlicensed entry and no read-only entry
            // exist, and no database was disabled in the last seven days. Example: a disablement
            // three days ago shows the dialog.
            if (DataBases.Count == 1 && HiddenCount == 0 && false == hasReadonly)
            {
                // einzige verfügbare Lizenz nutzen, sofern keine kürzlich deaktivierten Mandanten existieren
                if (DisabledCount <= 0 || !LastDisabledDate.HasValue || DateTime.Now - LastDisabledDate.Value > TimeSpan.FromDays(7))
                {
                    Selected = DataBases[0];
                    selectedAutomatically = true;
                }
            }

            if (!selectedAutomatically)
            {
                try
                {
                    // Anmeldedialog aufrufen...
                    Selected = DoDataBaseSelect(DataBases, HiddenCount, DisabledCount, LastDisabledDate);
                    if (null == Selected)
                        return null; // wenn Cancel gedrückt wurde

                    // A chosen database with no matching client in the licence cannot be used.
                    if (null == Selected.ClientLicense)
                    {
                        UserManagementMessages.KeineLizenzZugeordnet(Selected);
                        return false;
                    }
                }
                catch (NeedMandantLicenseAbort)
                {
                    // Opens client administration. The list is read again only to flag the user
                    // when nothing is left, and this round returns false.
                    this.CallMandantVerwaltung(false);

                    DataBases = this.GetAvailableDbsForSelectingImp(out HiddenCount, out hasReadonly, out LooksLikeFirstStart, out DisabledCount, out LastDisabledDate);
                    if (DataBases.Count == 0)
                    {   // dann gibts gleich eine Message und die Anwendung wird beendet.
                        this.Session.SetNoDataBaseAvailableForUserFlag();
                    }
                    return false;
                }
            }

            // The selection must come from the list passed to the callback.
            if (DataBases.Contains(Selected))
            {
                // Stores the signed ID. SetPrincipal reads the sign as the licence state and uses
                // its absolute value as the key.
                this.Session.SelectedDataBase = Selected.ID;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the session licence and lists the 16-byte client IDs it allows, skipping clients
        /// with an empty ID.
        /// </summary>
        private void GetLicenseInfosForDbSelectImp(out byte[][] AllowedDbGUIDs, out bool isTestOrNoLicense, out int MaxSelectDBCount, out MainLicense lic)
        {
            lic = this.Session.Db.MainLicense;
            // A null lic throws here unless first start is done, because OnlyTestLicenses is read
            // on it.
            isTestOrNoLicense = (this.SetUserManagementDataBaseDONE && lic == null) || lic.OnlyTestLicenses;
            // Test or missing licences allow at most 3 databases. Real licences allow one per
            // licensed client.
            MaxSelectDBCount = isTestOrNoLicense ? 3 : lic.Clients.Count;

            // lic must be non-null here, since its Clients are read directly.
            AllowedDbGUIDs = lic.Clients.Where(client => client.ClientUID != Guid.Empty).Select(client => client.ClientUID.ToByteArray()).ToArray();
        }

        /// <summary>
        /// Splits the user's databases for the chosen profile into licensed and unlicensed lists
        /// and counts the disabled ones. Test or missing licences cap both lists.
        /// </summary>
        private void GetDbsDataImp(
              out IEnumerable<DataRow> DbDataRows
            , out IEnumerable<DataRow> DbDataRowsNoLicense
            , out int RegisteredDbsCount
            , out DataColumn colSetActiveDate
            , out DataColumn ColUsedLicGUID
            , out bool isTestOrNoLicense
            , out MainLicense lic
            , out int DisabledCount
            , out DateTime? LastDisabledDate
            )
        {
            byte[][] AllowedDbGUIDs;
            int MaxSelectDBCount;

            GetLicenseInfosForDbSelectImp(out AllowedDbGUIDs, out isTestOrNoLicense, out MaxSelectDBCount, out lic);

            string SQL = GetAvailableDbs;
            DbParameter InA_Id = Session.Db.Db.CreateParameter(this.Session.AuthenticationId, "ID");
            DbParameter InA_Cp = Session.Db.Db.CreateParameter(this.Session.activeComputerProfile, "CP");
            DataTable Table = this.Session.Db.Db.DbQueryTable(SQL, InA_Cp, InA_Id);
            
            // Missing columns come back as null. Only UniqueLicenseId has a fallback, so
            // SetActiveDate and Disabled must be in the result.
            DataColumn colUsedDb = Table.Columns["UniqueDbId"];
            // Older schemas without UniqueLicenseId fall back to UniqueDbId for matching licences.
            DataColumn colUsedLicGUID = ColUsedLicGUID = Table.Columns["UniqueLicenseId"] ?? colUsedDb;
            colSetActiveDate = Table.Columns["SetActiveDate"];
            DataColumn colDisabled = Table.Columns["Disabled"];

            DbDataRows = Table.Rows.Cast<DataRow>();
            DbDataRowsNoLicense = null;
            //Filter out data for the license GUID
            var rows = DbDataRows
                .Select(dr => new { row = dr
                    , allowed = AllowedDbGUIDs.Any(guid => dr[colUsedLicGUID] is byte[] && CryptingHelpers.ByteArraysEqual((byte[])dr[colUsedLicGUID], guid))
                    , disabled = dr[colDisabled] as DateTime?
                     }).ToArray();

            {
                // Disabled rows are dropped from both lists and only counted.
                DbDataRows = rows.Where(a => a.allowed && !a.disabled.HasValue) // only show allowed
                            .Select(a => a.row).ToArray();
                DbDataRowsNoLicense = rows.Where(a => !a.allowed && !a.disabled.HasValue)
                            .Select(a => a.row).ToArray();
            }
            // explizit Deaktivierte zählen
            // inkl, letztem Deaktivierungszeitpunkt
            var ddd = rows.Where(a => a.disabled.HasValue).OrderByDescending(a => a.disabled.Value).ToArray();
            DisabledCount = ddd.Length;
            // Null when no row is disabled.
            LastDisabledDate = ddd.Select(a => a.disabled).FirstOrDefault();

            //begrenzen auf vorhandenen lizenzen 
            if (isTestOrNoLicense)
            {
                // Example with a limit of 3: 2 licensed rows leave room for 1 unlicensed row. 3 or
                // more licensed rows show no unlicensed ones.
                DbDataRows = DbDataRows.Take(MaxSelectDBCount).ToArray();

                int cnt = DbDataRows.Count();
                if (cnt < MaxSelectDBCount)
                {
                    // options for showing additional databases that haven't got a matching license...
                    DbDataRowsNoLicense = DbDataRowsNoLicense.Take(MaxSelectDBCount - cnt);
                }
                else
                {
                    DbDataRowsNoLicense = new DataRow[0];
                }
            }
            // Counts every returned row, disabled ones included, so disabled databases do not look
            // like a first start.
            RegisteredDbsCount = Table.Rows.Count;
        }

        /// <summary>
        /// Builds the selectable list: licensed rows with their state first, then unlicensed rows.
        /// HasReadonly, NoLicenseCount and the first-start guess go out to the caller.
        /// </summary>
        private List<UserManagement.DataBase> GetAvailableDbsForSelectingImp(
        out int NoLicenseCount, out bool hasReadonly, out bool looksLikeFirstStart, out int DisabledCount, out DateTime? LastDisabledDate)
        {
            DataColumn colUsedLicGUID;
            DataColumn colSetActiveDate;
            bool isTestOrNoLicense;
            MainLicense lic;

            IEnumerable<DataRow> DbDataRows;
            IEnumerable<DataRow> DbDataRowsNoLicense;
            int RegisteredDbsCount;

            GetDbsDataImp(out DbDataRows, out DbDataRowsNoLicense, out RegisteredDbsCount, out colSetActiveDate, out colUsedLicGUID
                 , out isTestOrNoLicense, out lic, out DisabledCount, out LastDisabledDate
                );
            bool HasReadonly = false;
            // A one-byte seed can never equal a 16-byte ID, so the first licensed row is never
            // read-only.
            byte[] temp = new byte[1];

            // Sorting by licence GUID puts rows that share a licence next to each other. Within a
            // group, the newest activation comes first.
            List<UserManagement.DataBase> res = DbDataRows.OrderBy(dr => dr[colUsedLicGUID] is byte[] ? new SortableArrayKey<byte>((byte[])dr[colUsedLicGUID]) : null)
                    .ThenByDescending(dr => dr[colSetActiveDate] is DateTime ? (DateTime)dr[colSetActiveDate] : DateTime.MinValue)
                    .Select(dr =>
                    {
                        UserManagement.DataBaseState state = UserManagement.DataBaseState.normal;
                        DateTime? ActivationTime = null;
                        // Test or missing licences skip the state logic: every row is normal and
                        // named by Bezeichnung. Licensed rows use DisplayName.
                        if (isTestOrNoLicense)
                        {
                            temp = dr[colUsedLicGUID] as byte[];
                            return new UserManagement.DataBase((int)dr["DataBaseID"], (string)dr["Bezeichnung"], lic.FindClient(temp, false), state, ActivationTime);
                        }
                        else
                        {
                            // Übereinstimmung Lizenz-Modul-Version <-> des zugeordneten Mandanten
                            if (CryptingHelpers.ByteArraysEqual(temp, (dr[colUsedLicGUID] as byte[])))
                            {
                                // Example: two databases share licence ID G. The one activated
                                // most recently comes first and stays usable, the next one is
                                // read-only.
                                HasReadonly = true;
                                state = UserManagement.DataBaseState.readOnly;
                            }
                            else
                            {
                                // A new licence group starts here. Only its first row can be
                                // pending.
                                temp = dr[colUsedLicGUID] as byte[];
                                object tmpdt = dr[colSetActiveDate];
                                // A missing activation date makes the cast on the next line throw.
                                if (!(tmpdt is DateTime) || (DateTime)tmpdt > IxvoTia.OfficeKit.Data.DbAccessHelpers.Db_NOW)
                                {
                                    HasReadonly = true;
                                    // An activation date in the future marks the database pending
                                    // until that time. InfoText then counts down to it.
                                    state = UserManagement.DataBaseState.pendingActivation;
                                    ActivationTime = (DateTime)tmpdt;
                                }
                            }
                            return new UserManagement.DataBase((int)dr["DataBaseID"], (string)dr["DisplayName"], lic.FindClient(temp, false), state, ActivationTime);
                        }
                    })
                    //Include entries that failed the license test as well (also if these are more entries than licenses)
                    .Concat(DbDataRowsNoLicense.Select(dr =>
                    {
                        temp = dr[colUsedLicGUID] as byte[];
                        // Unlicensed rows always get NoLicense state and no activation time.
                        return new UserManagement.DataBase((int)dr["DataBaseID"], (string)dr["DisplayName"], lic.FindClient(temp, false), UserManagement.DataBaseState.NoLicense, null);
                    })
                    )
            .ToList();

            hasReadonly = HasReadonly;
            // Counts the unlicensed rows after the cap, so it matches what the dialog shows.
            NoLicenseCount = DbDataRowsNoLicense.Count();
            // No registered database at all, as admin, is taken as a first start.
            looksLikeFirstStart = RegisteredDbsCount == 0 && FrameworkSecurityHelper.IsWindowsAdministrator();

            return res;
        }

        /// <summary>
        /// Opens the client and user administration plugin for the logged-on user. Afterwards it
        /// offers an admin restart when a newer licence showed up. Returns the plugin's result.
        /// </summary>
        private bool CallMandantVerwaltung(bool firstStart)
        {
            object hiddenSplash = null;
            // The plugin decides whether to hide the splash. The finally block shows it again,
            // with null if it was never hidden.
            Action hide = () =>
            {
                hiddenSplash = FirstStartTools.HideSplash();
            };

            bool res;
            try
            {
                IxvoTia.OfficeKit.SplashScreenBase.Current.Managers_InitializationMessage(null, new IxvoTia.OfficeKit.SplashScreenBase.InitializationMessageEventArgs("Verwaltung für Mandanten und Benutzer öffnen..."));

                // The plugin receives the hashed company key, not the raw one. The first-start
                // mode is passed only when the record was also rewritten in this process.
                res = FirstStartTools.CallAnyPlugin(Session.Db.DbType, 
                                new DBAdminToolsCallParameters(
                                            Session.Db
                                            , "KIT.MandantenVerwaltung.Allgemein+Mandanten", Session.Db.Con
                                            , null, this.GetBenutzerID(), Session.Db.ComputerIdentity
                                            , IxvoTia.OfficeKit.Security.CryptingHelpers.CreateSHAHash(Session.Db.CompanyKey)
                                ),
                                firstStart == true && FIRSTSTART_or_CHANGEINFO_done, hide
                        );
            }
            finally
            {
                FirstStartTools.ShowSplash(hiddenSplash);
            }

            //Do a restart if:
            //  New license was found
            //  User wants to do a restart and we are assuming there is are newer license available, so additionally we have to be administrator
            Info i = this.UserInfo.GetDbAccess(false);
            // After database administration, a newer licence found in the share or portal asks for
            // an elevated restart. If that restart fails, the application shuts down.
            if ((i.AskAdminRestart || i.NeedsPersisting)
                && UserManagementMessages.AskAdminRestart4NewerLicense()
                && !UserManagementTools.AdminRestart())
            {
                throw new IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.ForceShutDownException("Admin-Restart fehlgeschlagen! Bitte manuell erneut als Administrator starten!", true);
            }

            return res;
        }

        private Int32? GetBenutzerID()
        {
            return this.GetBenutzerID(this.Session.AuthenticationId);
        }

        /// <summary>
        /// Null unless exactly one non-deleted user row belongs to the authentication ID.
        /// </summary>
        private Int32? GetBenutzerID(int AuthenticationID)
        {
            System.Data.DataTable Table = this.GetBenutzerInfo(AuthenticationID);
            if (null == Table || Table.Rows.Count != 1)
                return null;

            return (Int32)Table.Rows[0]["BenutzerID"];
        }

#region BENUTZERINFORMATIONEN

        /// <summary>
        /// Soft-deleted users, with Geloescht set true, are excluded.
        /// </summary>
        private DataTable GetBenutzerInfo(int AuthId)
        {
            DbParameter InA_Id = Session.Db.Db.CreateParameter(AuthId, "ID");
            DbParameter InA_False = Session.Db.Db.CreateParameter(false, "False");
            return this.Session.Db.Db.DbQueryTable(GetUserInfo, InA_Id, InA_False);
        }

#endregion

        /// <summary>
        /// Final logon step. Needs authentication, a profile and a database, then builds and
        /// installs the principal on the current thread. Returns false when the client database
        /// cannot be reached or checked.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public bool SetPrincipal()
        {
            if (null == this.Session)
                throw new UserManagement.LogonFailedException();

            if (!this.Session.Authenticated)
                throw new UserManagement.LogonFailedException();

            if (!this.Session.ComputerProfileChecked)
                throw new UserManagement.LogonFailedException();

            if (!this.Session.DataBaseSelected)
                throw new UserManagement.LogonFailedException();

            // Read before the record is reloaded below, so the principal gets the licence of the
            // session's first read.
            var lic = this.Session.Db.MainLicense;

            DbParameter InA_Id = Session.Db.Db.CreateParameter(this.Session.AuthenticationId, "ID");
            DbParameter InA_Cp = Session.Db.Db.CreateParameter(this.Session.activeComputerProfile, "CP");
            // The absolute value undoes the sign that encodes the licence state.
            DbParameter InA_Db = Session.Db.Db.CreateParameter(Math.Abs(this.Session.SelectedDataBase), "DB");
            DbParameter InA_False = Session.Db.Db.CreateParameter(false, "False");
            
            RightFlagDictionary Rights = UserAccessRights.FillRightsDictionary(this.Session.Db.Db, this.Session.AuthenticationId, this.Session.activeComputerProfile, this.Session.SelectedDataBase);
            DataTable Table = Session.Db.Db.DbQueryTable(GetConnection, InA_Cp, InA_Db, InA_Id);
            // A missing connection row throws here.
            DataRow Row = Table.Rows[0];
                
            // Datenbankproviderinformationen
            var providertype = (Data.DataBaseTypes)Enum.Parse(typeof(Data.DataBaseTypes), (Row["DbProvider"] as string));
            // Clientinformationen ermitteln
            DataColumn colUsedDb = Table.Columns["UniqueDbId"];
            DataColumn ColUsedLicenseGUID = Table.Columns["UniqueLicenseId"] ?? colUsedDb;
            byte[] UsedLicenseGUID = Row[ColUsedLicenseGUID] as byte[];
            ClientLicense Client = lic.FindClient(UsedLicenseGUID, false);
            String ClientName = null;
            Guid guid = Guid.Empty;
            // Negative IDs come from read-only or pending entries and give the principal
            // restricted licence status.
            bool isTestOrNoLicense = this.Session.SelectedDataBase < 0;
            // Wenn der Client zum Mandanten passt ist es eine gültige Lizenz!
            if (null != Client)
            {
                guid = Client.ClientUID;
                ClientName = Client.ClientName_ListDisplay;
                this.Session.ClientLicense = Client;
            }
            // Builds the connection string for the client database from the row, using the company
            // key.
            String NativeConnectionString = CryptingHelpers.GetConnectionString(Row, this.Session.Db.CompanyKey);

            // Datenbankinformation
            String DisplayName = Row["Bezeichnung"] as String;
            String DisplayDataBaseName = Row["DisplayName"] as String;

            DataTable Benutzer = this.Session.Db.Db.DbQueryTable(GetUserInfo, new DbParameter[] { InA_Id, InA_False });
            if (Benutzer.Rows.Count == 0)
                Benutzer.Rows.Add(new object[] { -1, "NN", "NN", "NN", "NN", "NN", "NN", "NN" });
            DataRow Benutzerrow = Benutzer.Rows[0];

            // Benötigte Datendateien entschlüsseln
            this.DeserializeState();
            ValidateLicense(this.UserInfo, this.Session);

            // Standard Principal erstellen...
            var identity = new PrincipalAccess.OfficeKitIdentity(Benutzerrow["NickName"] as String, "OfficeKit UserDB Logon",
                                                                    this.Session.Db.ComputerIdentity,
                                                                    (int)Benutzerrow["BenutzerID"],
                                                                    Benutzerrow["VorName"] as String, Benutzerrow["NachName"] as String,
                                                                    Benutzerrow["Abteilung"] as String, Benutzerrow["Email"] as String, Benutzerrow["Telefon"] as String, Benutzerrow["Signatur"] as String,
                                                                    this.Session.activeComputerProfile,
                                                                    this.Session.Db.CompanyKey);

            var pe = new PrincipalFactory()
                        .CreatePrincipal(identity, Rights,
                                             isTestOrNoLicense,
                                             DisplayName, DisplayDataBaseName,
                                             ClientName, guid,
                                             NativeConnectionString,
                                             providertype, Session.Db.Con, Session.Db.DbType, lic);

            SplashScreenBase.Current.Managers_InitializationMessage(null, new SplashScreenBase.InitializationMessageEventArgs("Zugriff auf '" + ClientName + "' prüfen."));
            try
            {
                // Checks that the client database is reachable before the principal is installed.
                UserManagementTools.ValidateDataDb(providertype, NativeConnectionString, lic, guid);
            }
            catch (Data.DbUnavailableException dbue)
            {
                var message = dbue.Message;
                // An optional Reason entry in the exception data is appended to the message shown.
                if (dbue.Data.Keys.Cast<Object>().Any(a => a is string && ((string)a).Equals("Reason")))
                {
                    message += Environment.NewLine + dbue.Data["Reason"]?.ToString();
                }

                FirstStartTools.TrySolveInavailableDataDbPath(
                        message,
                        DisplayName, Data.DataBaseTypes.MSAccess, Session.Db.Con,
                        Session.AuthenticationId, Session.Db.ComputerIdentity,
                        CryptingHelpers.CreateSHAHash(Session.Db.CompanyKey)
                    );
                // The principal is not installed, so the thread keeps its previous principal.
                return false;
            }

            // Sets the principal only for the current thread.
            Thread.CurrentPrincipal = pe;

            // store asynchronously available data
            if (this.Session != null && this.Session.TaskCheckLicenseOnline != null)
            {
                // Blocks until the online licence check started in Logon has finished.
                this.Session.TaskCheckLicenseOnline.Wait();
                PrincipalAccess.OnlineLicenseState = this.Session.TaskCheckLicenseOnline.Result;
            }

            SplashScreenBase.Current.Managers_InitializationMessage(null, new SplashScreenBase.InitializationMessageEventArgs("Datenbank Integrität '" + DisplayDataBaseName + "' prüfen."));
            // The database check runs after the principal is set, so it can use the new identity.
            if (!UserManagementTools.CheckMandantDb())
                return false;

            SplashScreenBase.Current.Managers_InitializationMessage(null, new SplashScreenBase.InitializationMessageEventArgs("Anmeldung '" + ClientName + "' abgeschlossen."));
            return true;
        }

        /// <summary>
        /// Replaces the session's Info with an unenforced read. A missing licence ends the
        /// application.
        /// </summary>
        private static void ValidateLicense(InitInfo UserInfo, LogonSession lgSession)
        {
            lgSession.Db = UserInfo.GetDbAccess(false);

            if (null == lgSession.Db || null == lgSession.Db.MainLicense)
                throw new ErrorHandler.ForceShutDownException("Keine Lizenz vorhanden!");
        }

        private static string FixConnectionPooling(string con, IxvoTia.OfficeKit.Data.DataBaseTypes DbType)
        {
            // no changes..
            if (String.IsNullOrEmpty(con))
                return con;

            switch (DbType)
            {
                default: 
                    throw new NotSupportedException();

            #region Msql

                case Data.DataBaseTypes.SqlServer:
                        // Pooling anpassen...
                        System.Data.Common.DbConnectionStringBuilder MaxPoolObs = new System.Data.Common.DbConnectionStringBuilder();
                        MaxPoolObs.ConnectionString = con;

                        bool foundOleDbServices = false;
                        foreach (object key in MaxPoolObs.Keys)
                        {
                            if (((string)key).ToLower() == "ole db services")
                            {
                                foundOleDbServices = true;
                                // An OLE DB services value of -2 turns off pooling. It is set
                                // whether or not the key was already present.
                                MaxPoolObs["ole db services"] = -2;
                            }
                            if (foundOleDbServices)
                                break;
                        }
                        if (foundOleDbServices == false)
                        {
                            MaxPoolObs["ole db services"] = -2;
                        }
                        return MaxPoolObs.ToString();
                
            #endregion

                case Data.DataBaseTypes.MSAccess:
                    return con; // Access Versionen: kein Pooling möglich
            }
        }

        /// <summary>
        /// Nickname order comes from DataTable.Select. The SQL order is not used.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
		private List<UserManagement.NickName> GetUsers()
		{
            string SQL = GetAvailableUsers;

			DataTable Users = this.Session.Db.Db.DbQueryTable(SQL);
			List<UserManagement.NickName> Retval = new List<UserManagement.NickName>();
			
			foreach(DataRow row in Users.Select(null, "NickName"))
				Retval.Add(new UserManagement.NickName((int)row["AuthentifizierungID"], (string)row["NickName"], null));
			
			return Retval;
		}

		/// <summary>
		/// Finds valid access data, running the wizard, command-line verbs, licence repair or a
		/// CHANGEINFO restart as needed. Then it checks the logon database. Null means the logon
		/// cannot go on.
		/// </summary>
		private UserManagement.Info GetDbAccess()
		{
            // Set before loading, so every later shared-folder lookup falls back to the global
            // share under application data.
            DbAccessHelpers.GetGlobalShare = () => 
            {
                string appDataDir = OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase);
                return Path.Combine(appDataDir, "Daten", "OF_GlobalShare");
            };

            try
            {
            	// An already loaded record is kept, so a second Logon does not reread the file.
            	if (this.UserInfo == null)
                	this.DeserializeState();
            }
            catch (ErrorHandler.ForceShutDownException)
            {
                // A forced shutdown from loading ends the logon at once.
                return null;
            }
            catch
            {
                // Any other load error drops the record, so the wizard runs below.
                this._UserInfo = null;
            }

            // Registry marker: 1 means a new install, above 1 means an interrupted first start
            // that the user may retry from scratch.
            int Erststartdone = Managers.RequiredComponents.Registry_NewInstallation ;
            if (Erststartdone > 1)
            {
                if (UserManagementMessages.ShouldRetryAbbortedFirstStart())
                {
                    this._UserInfo = null; // start frisch unter reset des users.info wegen abbruch des ersten Starts...
                    Erststartdone = 1;
                }
            }
            else
            if (Erststartdone == 1)
            {
                // Fresh installs get their setup steps before the record loop.
                UserManagementTools.InitializationForNewInstall();
            }
            
            // Commandline Argumente auswerten
            string[] args = Environment.GetCommandLineArgs();

            UserManagement.Info Retval = null;
            // Loops until access info exists. Only the CHANGEINFO path as admin goes round again;
            // every other failure returns null.
            while (Retval == null)
            {
                // Null for a non-admin without a file. FileExists is then false.
                string Path = UserManagement.path;
                bool FileExists = null != Path && File.Exists(Path);
                CallResult result = CallResult.None;

                // Without a record the wizard always runs. Since ii is null then, it also gives a
                // new computer identity and backs up any old file.
                if (this.UserInfo == null)
                {
                    if (RemoteLoader.Loader.PublicTrace.TraceVerbose)
                        System.Diagnostics.Trace.WriteLine(
                            String.Format(
                                "(Re-)Create users.info: (available: {0}) ", FileExists)
                                , "First Start");
                    
                    if (WindowsUpdateCheck.RebootRequired() || WindowsUpdateCheck.IsBusy())
                        throw WindowsUpdateCheck.GetException("Ersteinrichtung wird durch Windows-Update gestört:");

                    result = this.SetUserManagementDataBase(true);
                }
                else if (args.Length > 1)
                {
                    result = this.HandleCommandLineCall(args);
                }

                #region Check for Change

                switch (result)
                {
                    case CallResult.UsersInfoChanged:
                        FIRSTSTART_or_CHANGEINFO_done = true;
                        break;

                    case CallResult.RequestsShutDown:
                        return null;
                }
                #endregion

                // Licences are enforced unless this run just ran the setup wizard without
                // importing a licence blob.
                bool enforceLicense = !SetUserManagementDataBaseDONE || LicenseBlob != null;
                // Null means the record could not be read as access data, usually a licence
                // problem.
                Retval = this.UserInfo.GetDbAccess(enforceLicense);
                
                if (Retval == null) 
                {
                    // The record decrypts, so only the licence is repaired, with a licence
                    // required. If access is still null, the loop runs again.
                    if ((this.UserInfo.GetInfo() != null))
                    {
                        this.SetUserManagementDataBaseOrLicense(true, false, true);
                        if (this.UserInfo != null)
                            Retval = this.UserInfo.GetDbAccess(enforceLicense); 
                        else
                        {
                            UserManagementMessages.RecreatingLicenseHasBeenAborted();
                            return null;
                        }
                    }
                    else
                    {
                        UserManagementMessages.UsersInfoCannotBeDecrypted();
                        return null;
                    }
                }
                else
                {                    
                    if (Retval.AskAdminRestart && UserManagementMessages.AskAdminRestart4NewerLicense())
                    {
                        UserManagementTools.AdminRestart();
                        return null;
                    }
                    //Falls nun eine neue Lizenz in der aktuellen users.info abgespeichert werden soll: 
                    //Write to local disk
                    else if (Retval.NeedsPersisting && !SetUserManagementDataBase(this.UserInfo, Retval.MainLicense.SerializeToBuffer()))
                        UserManagementMessages.PersistierungNeuerLizenzFehlgeschlagen();

                    #region Serverexistenz prüfen
 
                    // Checks whether the logon database server answers before the logon goes on.
                    bool isAvailable = Retval.Db.IsAvailable();
                    // The server check is skipped after a change in this process, because the new
                    // data was just entered.
                    if (!isAvailable && !FIRSTSTART_or_CHANGEINFO_done)
                    {
                        if (WindowsUpdateCheck.RebootRequired() || WindowsUpdateCheck.IsBusy() || WindowsUpdateCheck.HasImportant())
                        {
                            throw WindowsUpdateCheck.GetException("Datenbank nicht erreichbar." + Environment.NewLine + "Mögliche Ursachen:");
                        }

                        if ((UserManagementMessages.UserDbNotAvailableForcesFirstStartDialog(Retval.Con, Retval.ServerIPs)))
                        {
                            if (!FrameworkSecurityHelper.IsWindowsAdministrator())
                            {
                                // A non-admin hands the CHANGEINFO command to an elevated restart.
                                // An admin rewrites args and goes round the loop to handle it
                                // in-process.
                                args = new string[] { "CHANGEINFO", IxvoTia.OfficeKit.Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(Retval.ComputerIdentity) };
                                // The non-admin passes the verb at index 0 to the restart and then
                                // returns null below.
                                UserManagementTools.AdminRestart(args);
                            }
                            else
                            {
                                // The admin form keeps args[0], because HandleCommandLineCall
                                // reads the verb from index 1.
                                args = new string[] { args[0], "CHANGEINFO", IxvoTia.OfficeKit.Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(Retval.ComputerIdentity) };
                                // und LOOP startet mit while (Retval == null)
                                Retval = null;
                                continue;
                            }
                        }
                        // Reached when the user declines the setup dialog, or after a non-admin
                        // restart request.
                        return null;
                    }
                    #endregion
                }
            }

            if (this.UserInfo != null)
            {
                if (Retval != null)
                {
                    // Erst-Installation als abgeschlossen kennzeichnen
                    UserManagementTools.RemoveInsideFirstStartFlag();
                    
                    // The last argument is false here, while a new identity passes true when the
                    // record is written.
                    UserManagementTools.CreateRefreshShortCuts(Retval.DbType, Retval.ComputerIdentity, false);

                    #region Check Logondb for Updates

                    SplashScreenBase.Current.Managers_InitializationMessage(null, new SplashScreenBase.InitializationMessageEventArgs("Datenbank Integrität der Anmelde-Datenbank prüfen."));
                    // A failed integrity or version check of the logon database ends the logon
                    // with null.
                    if (!UserManagementTools.CheckLogonDb(Retval.Con)) return null;

                    if (!UserManagementTools.CheckVersionLogonDb(Retval.Con)) return null;

                    #endregion


                    SplashScreenBase.Current.Managers_InitializationMessage(null, new SplashScreenBase.InitializationMessageEventArgs("Bereit für Anmeldung."));
                }
            }

            return Retval;
        }
#endregion
    }
}

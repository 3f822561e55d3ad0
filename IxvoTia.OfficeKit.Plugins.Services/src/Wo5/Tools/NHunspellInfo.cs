/*
 * Works out where the spell-checking, affix and hyphenation files live and makes sure they exist.
 * GetInfo loads saved settings from NHunspellInfoPath in the per-user application data folder, or
 * starts from a new instance. Any path that is still empty is set to the standard file name in the
 * "Spelling" subfolder of the shared file folder. If that file is missing there, GetInfo copies it
 * from the installation folder inside an access-rights session. The owned-data serialization
 * writes and reads only a BitVector32 with no bits set.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using SimmoTech.Utils.Serialization;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.Tools
{
    internal sealed class NHunspellInfo : NeitherNestedNorInternalDataMemento, IOwnedDataSerializableAndRecreatable
    {
        /// <summary>
        /// Default file names used when a stored path is empty; GetInfo looks for them in the
        /// shared Spelling folder and copies them there from InstallDataPath if they are absent.
        /// </summary>
        internal const string HyphenStandardDIC = @"hyph_de_DE.dic";
        internal const string SpellStandardDIC = @"de_DE.dic";
        internal const string SpellStandardAFF = @"de_DE.aff";

        /// <summary>
        /// Name of the settings file that GetInfo reads from AppDataPath through Memento
        /// deserialization.
        /// </summary>
        internal const string LocalConfigName = "NHunspell.info";

        /// <summary>
        /// GetInfo fills each of the three path fields with the shared-folder default only when it
        /// is null or empty, so a saved non-empty path takes precedence.
        /// </summary>
        internal string Spelling_AFF_Filename;

        internal string Spelling_DIC_Filename;

        internal string Hyphen_DIC_Filename;

        public NHunspellInfo() : base () { }

        /// <summary>
        /// Per-user location: the application data path for the product section, combined with the
        /// storage folder of the assembly that contains SpellingService.
        /// </summary>
        internal static string AppDataPath
        {
            get
            {
                return Path.Combine
                    (OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetAssemblyStorageFolder(typeof(SpellingService).Assembly));
            }
        }

        /// <summary>
        /// The same storage folder under the installation base path; GetInfo copies missing default
        /// files from here.
        /// </summary>
        internal static string InstallDataPath
        {
            get
            {
                return Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), OfficeKitHelpers.GetAssemblyStorageFolder(typeof(SpellingService).Assembly));
            }
        }

        internal static string NHunspellInfoPath
        {
            get { return Path.Combine(AppDataPath, LocalConfigName); }
        }

        /// <summary>
        /// The three blocks below run independently, so an empty hyphenation path does not affect
        /// the affix or dictionary paths.
        /// </summary>
        internal static NHunspellInfo GetInfo()
        {
            var path = NHunspellInfoPath;
            NHunspellInfo nh = null;
            if (File.Exists(path))
                nh = Memento.Deserializer.FromDisk(path, false) as NHunspellInfo;
            // A missing settings file, or content that is not an NHunspellInfo, leaves nh null, so
            // a fresh instance with all paths empty is used.
            if (nh == null)
                nh = new NHunspellInfo();

            var FF = Path.Combine(PrincipalAccess.SharedFileFolderPath, "Spelling");
            if (string.IsNullOrEmpty(nh.Hyphen_DIC_Filename))
            {
                nh.Hyphen_DIC_Filename = Path.Combine(FF, HyphenStandardDIC);
                // The shared target is checked under OFAdmin impersonation and the installed
                // source without impersonation. The path stays assigned even when neither file
                // exists, so the caller can get a path to a missing file.
                if (!File<OFAdmin>.Exists(nh.Hyphen_DIC_Filename))
                {
                    var iname = Path.Combine(InstallDataPath, HyphenStandardDIC);
                    if (File<NoImpersonation>.Exists(iname))
                    {
                        // The access-rights session surrounds only the copy and is disposed right
                        // after it; the affix and dictionary blocks repeat this pattern.
                        using (var access = FileAccessRightsSession<OfficeKit.Helpers.SpellingShareAccessInfo>.New<OFAdmin>(nh.Hyphen_DIC_Filename, true, true))
                        {
                            File<NoImpersonation>.Copy<OFAdmin>(iname, nh.Hyphen_DIC_Filename, false);
                        }
                    }
                }
            }
            if (string.IsNullOrEmpty(nh.Spelling_AFF_Filename))
            {
                nh.Spelling_AFF_Filename = Path.Combine(FF, SpellStandardAFF);
                if (!File<OFAdmin>.Exists(nh.Spelling_AFF_Filename))
                {
                    var iname = Path.Combine(InstallDataPath, SpellStandardAFF);
                    if (File<NoImpersonation>.Exists(iname))
                    {
                        using (var access = FileAccessRightsSession<OfficeKit.Helpers.SpellingShareAccessInfo>.New<OFAdmin>(nh.Spelling_AFF_Filename, true, true))
                        {
                            File<NoImpersonation>.Copy<OFAdmin>(iname, nh.Spelling_AFF_Filename, false);
                        }
                    }
                }
            }
            if (string.IsNullOrEmpty(nh.Spelling_DIC_Filename))
            {
                nh.Spelling_DIC_Filename = Path.Combine(FF, SpellStandardDIC);
                if (!File<OFAdmin>.Exists(nh.Spelling_DIC_Filename))
                {
                    var iname = Path.Combine(InstallDataPath, SpellStandardDIC);
                    if (File<NoImpersonation>.Exists(iname))
                    {
                        using (var access = FileAccessRightsSession<OfficeKit.Helpers.SpellingShareAccessInfo>.New<OFAdmin>(nh.Spelling_DIC_Filename, true, true))
                        {
                            File<NoImpersonation>.Copy<OFAdmin>(iname, nh.Spelling_DIC_Filename, false);
                        }
                    }
                }
            }
            return nh;
        }

        #region ISerializationDataNesting Members

        public override Type MementoOwnerType
        {
            get { return typeof(IMementoOwner); }
        }

        /// <summary>
        /// Returns a vector with no bits set; SerializeOwnedData writes it and DeserializeOwnedData
        /// reads it back, so any value added later must be written and read in the same order.
        /// </summary>
        private BitVector32 GetSerializationContext()
        {
            var context = new BitVector32();

            return context;
        }

        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            BitVector32 state = GetSerializationContext();
            writer.WriteOptimized(state);
            
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            // The value read is not used; reading it keeps the reader in step with what
            // SerializeOwnedData wrote.
            BitVector32 state = reader.ReadOptimizedBitVector32();         
            
        }
        #endregion
    }
}

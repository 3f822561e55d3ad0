/*
 * Decides whether an assembly counts as "save" by comparing the public key in its strong-name
 * evidence against fixed hex key strings, and reports the match as a KnownPublicKeys value. In
 * that value the low byte holds role flags and higher bits hold version flags. Caller checks take
 * the assembly two stack frames up, read its StrongName from host evidence and cache the verdict
 * per Assembly. Both static caches are shared across threads and read and written only under a
 * lock on themselves. A code-access permission and its attribute carry a KnownPublicKeys value and
 * combine with each other and with StrongNameIdentityPermission through bitwise AND and OR of
 * those flags.
 */
namespace IxvoTia.OfficeKit.Security
{
    using System.Security;
    using System.Security.Cryptography;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Security.Permissions;
    using System.Security.Policy;
    using System.Security.Principal;
    using System.Text;

    public static class FrameworkSecurityHelper
    {
        /// <summary>
        /// Maps each Assembly to its IsSaveAssembly verdict. Entries are never removed, so once an
        /// assembly's answer is computed it stays fixed for the process. The dictionary is also the
        /// lock object for its own access.
        /// </summary>
        private static Dictionary<Assembly, bool> SaveAssembliesCache = new Dictionary<Assembly, bool>();
        /// <summary>
        /// Holds the decoded bytes for each strong-name public key blob, filled by
        /// PublicKeyToByteArray(StrongName) under a lock on this dictionary.
        /// </summary>
        private static Dictionary<StrongNamePublicKeyBlob, byte[]> PublicKeyCache = new Dictionary<StrongNamePublicKeyBlob, byte[]>();
        /// <summary>
        /// IdentifyPublicKey compares these constants with StrongNamePublicKeyBlob.ToString()
        /// output using an exact, case-sensitive string switch, so any difference in case or length
        /// leaves a key Unknown.
        /// </summary>
        private const string OK5_FrameworkKey = "00240000048000009400000006020000002400005253413100040000010001004B4334239876FEFF83861BAA3179C0DD981459FF07E1E70CA2FEEDEF248230ED0E1D57E78BA3FFE3BC6F88C592D473DA1E7CAAABBD9ABAF29B982E9888978844D7757D0467EC4B79D2E91BCE5867CB315F2C317E1492E452A1C70B023573829EDBB96CD3442A2CD2A05F19846AB81858D2850A237BC27C72092EF8D7636A59DB";
        private const string OK5_RequiredCompKey = "0024000004800000940000000602000000240000525341310004000001000100E1585C884E713B189066ED2208569BCF651AC4B167F40D882E4F9D086A3CBD66E1A6C1D9D27A7829B1442E69EEAFDAC2D95E166CDE8B535B53D0D4FE752104D7630AB2361D4B5B14445075765D16131105B91EB356CDB84F23B0DB04FCE2A99C5C94915DA6E68B5BC727AA2F526D81F53D9783B1F9B8F1CD7AECFF4681DFB2DF";
        private const string Wo5_ImplementationKey = "00240000048000009400000006020000002400005253413100040000010001006DE9BB76E0FD7DD7366A4CF50F3D462302D6179B1F0E6806ABCDCCAC07B6548F4F929D05CA4F560F80CE35E883F4DB17EECE5FE9B258E9947D6CD826AADAD9AA017D754D3372D3B7DDCFA2C5EE1E41F52D78C83E2FC69AF4EB22031ADA6D65B37D6FF75B147FD78E97BBC52BB099DA4DC410FC769B6D334057DE9E5181E7CAB1";
        private const string Wo51_ImplementationKey = "002400000480000094000000060200000024000052534131000400000100010033C6F79A4D275B9F53CC98AC7AAF3E94673CD810F31F2236759FE29C67566D8DD9E263D74C40FE8BF6BF166D93C5CA26107B42FB865A5D70710B078A936639DC66E61622B1C878B2247DCE73FED262C23394FD68FB0905653E0A22DD22682122057DE2D16675C77BECE8BE253770AC6B6669F40337FCD656819A86A80B52F896";
        private const string DUS1_ImplementationKey = "0024000004800000940000000602000000240000525341310004000001000100273570A6A5BA8F184AA797AC349F7DA695E9287F7B6E669482D3F2B9BB2A3EA6A359779E8567CC78F43AC8C59327334E58C722871C49CE50A0C5AFF22B395FA2AA64D2F889C22542BCF0B480C4BF26643D4286FABF4B8A9ED9652B222B949F3B59A339A5BA6A56AF26C0D3D6829324071497A93ABA432ED0CDD0A92F2134E6BC";
        private const string Wo52_ImplementationKey = "0024000004800000940000000602000000240000525341310004000001000100ADCEC2906467DDAEDE06BC7732C8270DE1074C651D0FAC266B000FCEDA5CDF3EE840058573E2B80FC48E4276708D16ED3DCE4C7839F3F27D40C742A24054B2A34AB7948270CE1A007A29B386AD9A3DA0EF0A30FBD92962EB4AA661DB8BAF592086D95E25ABB4D0980C6592F6E04F8EFA344D9620F4B31D33D72E7B2D44BDD8AD";
        private const string RequiredCompKey = "002400000480000094000000060200000024000052534131000400000100010077F64341DDD4B44DDA1CBE11EF347A2DEF7818C8526ADF07A7DF9051CC11F808771B633255AC372A0D698CF369F99E74F5E2C96F4E6391D3A4B9FF6476EE1048D1B1F37247F65C609FC625166E12689908A3EC6FEF10DA84B59B628FB650D389C37895E24450A5087BFD8EA65E89CB1DDA47DE4423AD6C867B8859568DA4EBBE";
        private const string RequiredCompKey_DUS1 = "00240000048000009400000006020000002400005253413100040000010001004576DF8A7CC98F1EDC35E5CAFC9F8A4E7E0604F91CD0C22503FC7ECE07C7A6D75868E28CA9CE1C8AACEE78F59F11E0F8E4706EEA00F0AC14C71DDFE59B9BF7E67FD30952E725D80A64F332533DA4A6BC74E5E881B05EDBB1ACE879771BCB51ABD9CC675497F6524CC8D6BDB2C61FD7C83167F6700872F82493EEA628079ECBC8";
        private const string RequiredCompKey_Wo52 = "00240000048000009400000006020000002400005253413100040000010001004318FF6D7C393CB2987178C6D5DF2F8DA36E43917C70A2C2C10FBD86B211ACFAB1F31F7A967F325C60B517367B5414DC19D0962DA02B04C7EDD6CF68847CCD7F9309450E20B7D73C12301A5BBF9FD6A0B506D18095799631B24633EE85F406E6E3B5A30E5E600B95C52164BDE7F7C429B87DA3984AB7BE686304D7F07A4620B3";
        private const string FrameworkKey = "00240000048000009400000006020000002400005253413100040000010001008D7D609DE00427087448265F6748E43781C66639AEB887C6B59DEDDD57BD1B8682D728976FA7B44929D1ECC852257ACD7A631EA17F1DD06D817EFCC5C7F204BF2FA98D0E132CF4CC31FB7EFF7BD1783ED0B386F2F264694D081E7A847CE2A8FA76150CB547071D331A801050E958D9BAF07A1E18D10482F7A3D93F0F7420B48B";
        /// <summary>Öffentlicher Schlüssel dieses Builds (IxvoTia.snk); die Herstellerschlüssel oben stehen nicht zur Verfügung.</summary>
        private const string BuildKey = "0024000004800000940000000602000000240000525341310004000001000100C314116D7B8E71DC3E798567B346E898DF01BCFEFF11A5D3E86AAF0625DCE609E8CBD40EFD642F8E52A7592FA4C4FBEFDF8ACAF5558994E7421E440FE8BD7E67510DE5EAD7DE4367F6AED79CBB07240114C7BBA6AEFAA8C1E67EAC3BAB4B0D2C565037DE3AE9A6F742A6BCA2178602391B7908D3EF123A50D57640287FC51296";
        private const string FrameworkKey_DUS1 = "0024000004800000940000000602000000240000525341310004000001000100C38530C1F6887D14CC12F2E9E804DACC1715022F64EC426DFD4CECD1BD85218A5395F2037B79BB816F2E48B13FFE427613FB221DA763E4972DAC340ADED2FAFD0E6753EFD44ACCB3C613159CEB1FF099DA9B4F4D55085C368C0F310CF1A72DB6D85AD83EA2421875598CF4ED2EAC602F70DA9DF7824E9B789289F09C007823CB";
        private const string FrameworkKey_Wo52 = "0024000004800000940000000602000000240000525341310004000001000100011DD895284340C38AC4203A82835E6A9CF73D8273BCC7DC8AD609534E171CB79F9E9A6F0C85A075747C72D937F7BAC5ABE48E5AEC652EB4BA3148468813BBA1E79C3D4736E0F08A3186BCDFCAD8E4723E0264CAEDAAF1F9CB92FF670C7BDF9EE7B45BCBD47B6C7ECD25B2182AD5BBE52FD1EFC23F4CA8693114D62701D2AC95";
        /// <summary>
        /// Four flag values for the current version set. The last entry is the bare version bit
        /// 0x800 with no role flag, while the others add a role to it, e.g. OKDUS1_FrameworkKey is
        /// 0x800 + 1 = 0x801.
        /// </summary>
        public static readonly KnownPublicKeys[] CurrentVersionKeys = new KnownPublicKeys[] { KnownPublicKeys.OKDUS1_FrameworkKey, KnownPublicKeys.OKDUS1_RequiredComponentsKey, KnownPublicKeys.DUS1_ImplementationKey, KnownPublicKeys.VersionDUS1 };

        public static StrongName GetStrongName(this Assembly Assembly, out AssemblyName AN)
        {
            // AN is filled before the lookup, so it is set even when no strong name is found.
            AN = Assembly.GetName();
            return GetStrongName(Assembly);
        }

        /// <summary>
        /// Returns the first StrongName in the assembly's host evidence, or null after a trace
        /// error when there is none.
        /// </summary>
        private static StrongName GetStrongName(Assembly Assembly)
        {
            if (Assembly == null)
            {
                Trace.TraceError("GetStrongName " + Assembly.FullName + " null");
                return null;
            }

            // Host evidence is walked in enumeration order and the first StrongName found ends the
            // search; evidence of any other type is skipped.
            var HostEnum = Assembly.Evidence.GetHostEnumerator();
            while (HostEnum.MoveNext())
                if (HostEnum.Current is StrongName SN)
                    return SN;

            Trace.TraceError("GetStrongName " + Assembly.FullName + " null");
            return null;
        }

        /// <summary>
        /// Frame 0 is this method and frame 1 the method that called it, so frame 2 is that
        /// method's caller. The check therefore covers whoever invoked the API that asks
        /// IsSaveCaller, not that API itself.
        /// </summary>
        public static bool IsSaveCaller(out AssemblyName CallingAssembly)
        {
            var CallingAssemblyRef = new StackFrame(2).GetMethod().DeclaringType.Assembly;
            CallingAssembly = CallingAssemblyRef.GetName();
            return IsSaveAssembly(CallingAssemblyRef);
        }

        /// <summary>
        /// Uses the same frame-2 rule as the overload above but does not return the assembly name.
        /// </summary>
        public static bool IsSaveCaller()
        {
            bool result;
            var CallingAssembly = new StackFrame(2).GetMethod().DeclaringType.Assembly;
            result = IsSaveAssembly(CallingAssembly);
            return result;
        }

        public static bool IsSaveAssembly(Assembly As, out AssemblyName AN)
        {
            AN = As.GetName();
            return IsSaveAssembly(As);
        }

        /// <summary>
        /// The verdict is true only when a strong name is present and its public key maps to a
        /// KnownPublicKeys value other than Unknown.
        /// </summary>
        private static bool IsSaveAssembly(Assembly As)
        {
            bool result;
            // Results are cached per Assembly for the process lifetime, negative ones included, so
            // the strong-name lookup runs once per assembly.
            // Parallel gestartete Dienste (RequiredComponentsManager) fragen zugleich: der Cache nur unter Sperre.
            lock (SaveAssembliesCache)
            if (!SaveAssembliesCache.TryGetValue(As, out result))
            {
                var SN = GetStrongName(As);
                // A null SN short-circuits, so IsSaveKey never receives null and assemblies
                // without a strong name are cached as false.
                result = SN != null && IsSaveKey(SN);
                SaveAssembliesCache[As] = result;
            }

            // The error trace runs outside the lock on every negative call, cache hits included,
            // not only on the first evaluation.
            if (result == false)
                Trace.TraceError("IsSaveAssembly " + As.FullName + " not save");

            return result;
        }

        /// <summary>
        /// Uses the same frame-2 rule as IsSaveCaller and returns null when the caller's assembly
        /// carries no strong name.
        /// </summary>
        public static StrongName GetCallingStrongName(out AssemblyName CallingAssembly)
        {
            var CallingAssemblyRef = new StackFrame(2).GetMethod().DeclaringType.Assembly;
            CallingAssembly = CallingAssemblyRef.GetName();
            return GetStrongName(CallingAssemblyRef);
        }

        private static StrongName GetCallingStrongName()
        {
            var CallingAssemblyRef = new StackFrame(2).GetMethod().DeclaringType.Assembly;
            return GetStrongName(CallingAssemblyRef);
        }

        public static List<WindowsBuiltInRole> GetWindowsIdentityRoles()
        {
            return GetWindowsIdentityRoles(WindowsIdentity.GetCurrent());
        }

        /// <summary>
        /// Tests the principal against each WindowsBuiltInRole value in enum order and collects the
        /// matches. An identity holding no built-in role yields an empty list, not null.
        /// </summary>
        public static List<WindowsBuiltInRole> GetWindowsIdentityRoles(WindowsIdentity WI)
        {
            var result = new List<WindowsBuiltInRole>();
            var principal = new WindowsPrincipal(WI);
            foreach (var roleEnum in Enum.GetValues(typeof(WindowsBuiltInRole)))
                if (principal.IsInRole((WindowsBuiltInRole)roleEnum))
                    result.Add((WindowsBuiltInRole)roleEnum);
            return result;
        }

        public static bool IsWindowsAdministrator()
        {
            return IsWindowsAdministrator(WindowsIdentity.GetCurrent());
        }

        public static bool IsWindowsAdministrator(WindowsIdentity WI)
        {
            var principal = new WindowsPrincipal(WI);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Flag layout: low-byte bits name the key role (framework 1, required components 2,
        /// implementation 4), and single bits from 0x100 to 0x800 name the version. The bits never
        /// overlap, so each sum equals a bitwise OR, e.g. OK52_RequiredComponentsKey is 0x400 + 2 =
        /// 0x402. VersionIndependendMask strips the version: 0x402 &amp; 0xFF = 2.
        /// </summary>
        public enum KnownPublicKeys
        {
            Unknown = 0,

            FrameworkKey = 1,
            RequiredComponentsKey = 2,
            ImplementationKey = 4,
            VersionIndependendMask = 0xFF,

            Version5 = 0x100,
            Version51 = 0x200,
            Version52 = 0x400,
            VersionDUS1 = 0x800,

            OK5_FrameworkKey = Version5 + FrameworkKey,
            OK5_RequiredComponentsKey = Version5 + RequiredComponentsKey,
            Wo5_ImplementationKey = Version5 + ImplementationKey,

            OK51_FrameworkKey = Version51 + FrameworkKey,
            OK51_RequiredComponentsKey = Version51 + RequiredComponentsKey,
            Wo51_ImplementationKey = Version51 + ImplementationKey,

            OK52_FrameworkKey = Version52 + FrameworkKey,
            OK52_RequiredComponentsKey = Version52 + RequiredComponentsKey,
            Wo52_ImplementationKey = Version52 + ImplementationKey,

            OKDUS1_FrameworkKey = VersionDUS1 + FrameworkKey,
            OKDUS1_RequiredComponentsKey = VersionDUS1 + RequiredComponentsKey,
            DUS1_ImplementationKey = VersionDUS1 + ImplementationKey
        }

        /// <summary>
        /// The lookup runs on the blob's string form, so it matches only when that text equals one
        /// of the hex constants exactly.
        /// </summary>
        public static KnownPublicKeys IdentifyPublicKey(StrongName StrongName)
        {
            return IdentifyPublicKey(StrongName.PublicKey.ToString());
        }

        /// <summary>
        /// Some keys map to a role-only value with no version bit. FrameworkKey and BuildKey both
        /// give FrameworkKey (1), RequiredCompKey gives 2 and Wo51_ImplementationKey gives
        /// ImplementationKey (4). The OK5 and Wo5 constants share the default branch, so they yield
        /// Unknown and are logged like any unmatched key.
        /// </summary>
        private static KnownPublicKeys IdentifyPublicKey(string StrongNameString)
        {
            switch (StrongNameString)
            {
                case FrameworkKey:
                case BuildKey:
                    return KnownPublicKeys.FrameworkKey;

                case FrameworkKey_DUS1:
                    return KnownPublicKeys.OKDUS1_FrameworkKey;
                case FrameworkKey_Wo52:
                    return KnownPublicKeys.OK52_FrameworkKey;
                case RequiredCompKey:
                    return KnownPublicKeys.RequiredComponentsKey;
                case RequiredCompKey_DUS1:
                    return KnownPublicKeys.OKDUS1_RequiredComponentsKey;
                case RequiredCompKey_Wo52:
                    return KnownPublicKeys.OK52_RequiredComponentsKey;
                case Wo51_ImplementationKey:
                    return KnownPublicKeys.ImplementationKey;
                case DUS1_ImplementationKey:
                    return KnownPublicKeys.DUS1_ImplementationKey;
                case Wo52_ImplementationKey:
                    return KnownPublicKeys.Wo52_ImplementationKey;

                case OK5_FrameworkKey:
                case OK5_RequiredCompKey:
                case Wo5_ImplementationKey:
                default:
                    Trace.TraceError("IdentifyPublicKey " + StrongNameString + " Unknown");
                    return KnownPublicKeys.Unknown;
            }
        }

        /// <summary>
        /// Same test as IsSaveKey(StrongName): any identified key counts, whatever its role or
        /// version bits.
        /// </summary>
        public static bool IsKnownKey(StrongName StrongName)
        {
            return IdentifyPublicKey(StrongName) != KnownPublicKeys.Unknown;
        }

        /// <summary>
        /// Wraps the raw key bytes in a blob so the lookup runs on the same hex text as the
        /// StrongName overloads.
        /// </summary>
        public static bool IsKnownKey(this byte[] PublicKey)
        {
            return IdentifyPublicKey(new StrongNamePublicKeyBlob(PublicKey).ToString()) != KnownPublicKeys.Unknown;
        }

        public static bool IsSaveKey(StrongName StrongName)
        {
            return IdentifyPublicKey(StrongName) != KnownPublicKeys.Unknown;
        }

        public static bool IsSaveKey(this byte[] PublicKey)
        {
            // A null array answers false before any blob is built.
            if (PublicKey == null)
                return false;
            return IdentifyPublicKey(new StrongNamePublicKeyBlob(PublicKey).ToString()) != KnownPublicKeys.Unknown;
        }

        /// <summary>
        /// Turns a flag value back into key bytes. Only the listed members have a constant here, so
        /// OK52_FrameworkKey, Wo52_ImplementationKey, every OK51 member and bare version bits reach
        /// default and return null, as does Unknown. The role-only FrameworkKey returns the
        /// FrameworkKey constant, never BuildKey, although both identify as that value.
        /// </summary>
        private static byte[] GetKnownKey(KnownPublicKeys Key)
        {
            switch (Key)
            {
                case KnownPublicKeys.Unknown:
                    return null;
                case KnownPublicKeys.FrameworkKey:
                    return PublicKeyToByteArray(FrameworkKey);
                case KnownPublicKeys.RequiredComponentsKey:
                    return PublicKeyToByteArray(RequiredCompKey);
                case KnownPublicKeys.ImplementationKey:
                    return PublicKeyToByteArray(Wo51_ImplementationKey);
                case KnownPublicKeys.OK5_FrameworkKey:
                    return PublicKeyToByteArray(OK5_FrameworkKey);
                case KnownPublicKeys.OK5_RequiredComponentsKey:
                    return PublicKeyToByteArray(OK5_RequiredCompKey);
                case KnownPublicKeys.Wo5_ImplementationKey:
                    return PublicKeyToByteArray(Wo5_ImplementationKey);
                case KnownPublicKeys.DUS1_ImplementationKey:
                    return PublicKeyToByteArray(DUS1_ImplementationKey);
                case KnownPublicKeys.OKDUS1_RequiredComponentsKey:
                    return PublicKeyToByteArray(RequiredCompKey_DUS1);
                case KnownPublicKeys.OKDUS1_FrameworkKey:
                    return PublicKeyToByteArray(FrameworkKey_DUS1);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A null strong name yields an empty array rather than null. Otherwise each blob is
        /// decoded once and cached, and every later caller receives the same array instance, so
        /// changing its contents would change what all other callers see.
        /// </summary>
        public static byte[] PublicKeyToByteArray(this StrongName StrongName)
        {
            if (StrongName == null)
                return new byte[0];
            byte[] result;
            lock (PublicKeyCache)
            {
                // TryGetValue and Add both run inside the lock, so two threads cannot both miss
                // and then Add the same blob, which would throw on the duplicate key.
                if (!PublicKeyCache.TryGetValue(StrongName.PublicKey, out result))
                {
                    result = PublicKeyToByteArray(StrongName.PublicKey.ToString());
                    PublicKeyCache.Add(StrongName.PublicKey, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Decodes two characters per byte, high nibble first; e.g. "A7" gives (0xA &lt;&lt; 4) |
        /// 0x7 = 0xA7. The input must have even length and contain only characters that
        /// LookupHexDigit accepts.
        /// </summary>
        private static byte[] PublicKeyToByteArray(string StrongNameKeyHex)
        {
            var outByte = new byte[StrongNameKeyHex.Length / 2];
            var StrongNameIndex = 0;
            var outbyteIndex = 0;
            while (StrongNameIndex < StrongNameKeyHex.Length)
            {
                outByte[outbyteIndex] = (byte)((LookupHexDigit(StrongNameKeyHex[StrongNameIndex]) << 4) | LookupHexDigit(StrongNameKeyHex[StrongNameIndex + 1]));
                StrongNameIndex += 2;
                outbyteIndex += 1;
            }
            return outByte;
        }

        /// <summary>
        /// Accepts only digits and uppercase A to F. Lowercase letters or any other character throw
        /// ArgumentException, which propagates out of every conversion built on this method.
        /// </summary>
        private static byte LookupHexDigit(char digit)
        {
            switch (digit)
            {
                case '1': return 0x1;
                case '2': return 0x2;
                case '3': return 0x3;
                case '4': return 0x4;
                case '5': return 0x5;
                case '6': return 0x6;
                case '7': return 0x7;
                case '8': return 0x8;
                case '9': return 0x9;
                case '0': return 0x0;
                case 'A': return 0xA;
                case 'B': return 0xB;
                case 'C': return 0xC;
                case 'D': return 0xD;
                case 'E': return 0xE;
                case 'F': return 0xF;
                default: throw new ArgumentException("Not a Hex Digit!");
            }
        }

        /// <summary>
        /// Hashes the key bytes with CryptingHelpers.CreateSHAHash and writes the final eight hash
        /// bytes in reverse order as lowercase hex, giving 16 characters. For a hash ending in
        /// 0x12, 0xAB the token starts with "ab12". Values for which GetKnownKey has no bytes give
        /// an empty string.
        /// </summary>
        public static string GetPublicKeyTokenString(KnownPublicKeys Key)
        {
            var KeyByte = GetKnownKey(Key);
            if (KeyByte == null)
                return String.Empty;
            var Hash = CryptingHelpers.CreateSHAHash(KeyByte);
            var PublicKeyToken = new StringBuilder();
            for (var i = Hash.Length - 1; i >= Hash.Length - 8; i--)
                PublicKeyToken.Append(Hash[i].ToString("x2"));
            return PublicKeyToken.ToString();
        }

        /// <summary>
        /// Declarative form of KnowStrongNamePermission: the permission is built from Key through
        /// CreatePermission, and AllowMultiple lets one target name several keys.
        /// </summary>
        [Serializable]
        [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
        public sealed class KnownStrongNamePermissionAttribute : CodeAccessSecurityAttribute
        {
            private KnownPublicKeys key;
            private bool m_unrestricted;

            public KnownStrongNamePermissionAttribute(SecurityAction action) : base(action)
            {
            }

            public KnownPublicKeys Key
            {
                get { return key; }
                set { this.key = value; }
            }

            /// <summary>
            /// Asking for an unrestricted form always throws. A Key left at Unknown goes through
            /// PermissionState.None, which also sets Key to Unknown, so both branches give an
            /// equivalent permission.
            /// </summary>
            public override System.Security.IPermission CreatePermission()
            {
                if (m_unrestricted || Unrestricted)
                    throw new ArgumentException("Unrestricted permissions not allowed in identity permissions.");
                if (key == KnownPublicKeys.Unknown)
                    return new KnowStrongNamePermission(PermissionState.None);
                else
                    return new KnowStrongNamePermission(key);
            }
        }

        /// <summary>
        /// Identity-style permission whose only state is one KnownPublicKeys value; its set
        /// operations combine these values as bit flags.
        /// </summary>
        public sealed class KnowStrongNamePermission : CodeAccessPermission, IUnrestrictedPermission
        {
            private KnownPublicKeys Key;

            /// <summary>
            /// Only PermissionState.None is accepted; it gives Key Unknown, the empty permission.
            /// </summary>
            public KnowStrongNamePermission(PermissionState state)
            {
                if (state == PermissionState.Unrestricted)
                    throw new ArgumentException("Unrestricted Permission is not supported!");
                Key = KnownPublicKeys.Unknown;
            }

            public KnowStrongNamePermission(KnownPublicKeys Key)
            {
                this.Key = Key;
            }

            public override System.Security.IPermission Copy()
            {
                return new KnowStrongNamePermission(Key);
            }

            /// <summary>
            /// Parses the Key attribute with Enum.Parse, which also accepts numeric text and
            /// comma-joined names; e.g. "Version52, FrameworkKey" parses to 0x401. A missing
            /// attribute or any parse failure sets Key to Unknown instead of throwing.
            /// </summary>
            public override void FromXml(System.Security.SecurityElement e)
            {
                try
                {
                    object EKey = e.Attribute("Key");
                    if (EKey is string)
                    {
                        EKey = Enum.Parse(typeof(KnownPublicKeys), (string)EKey);
                        Key = (EKey == null) ? KnownPublicKeys.Unknown : (KnownPublicKeys)EKey;
                    }
                    else
                    {
                        Key = KnownPublicKeys.Unknown;
                    }
                }
                catch
                {
                    Key = KnownPublicKeys.Unknown;
                }
            }

            public override System.Security.SecurityElement ToXml()
            {
                var element = new System.Security.SecurityElement("IPermission");
                var name = typeof(KnowStrongNamePermission).AssemblyQualifiedName;
                element.AddAttribute("class", name);
                element.AddAttribute("version", "1.0");
                // Unknown is stored by leaving the attribute out, and FromXml reads a missing
                // attribute back as Unknown.
                if (Key != KnownPublicKeys.Unknown)
                    element.AddAttribute("Key", Key.ToString());
                return element;
            }

            /// <summary>
            /// Against another KnowStrongNamePermission the result keeps only the shared bits, e.g.
            /// 0x801 &amp; 0x802 = 0x800, the version bit alone. Against a
            /// StrongNameIdentityPermission, its key is identified, and if that value shares any
            /// bit with Key the identity permission itself is returned unchanged. In every other
            /// case the result is null.
            /// </summary>
            public override System.Security.IPermission Intersect(System.Security.IPermission target)
            {
                if (target is KnowStrongNamePermission targetKnown)
                    return new KnowStrongNamePermission(targetKnown.Key & Key);
                else if (target is StrongNameIdentityPermission)
                {
                    var target2 = (StrongNameIdentityPermission)target;
                    if ((IdentifyPublicKey(target2.PublicKey.ToString()) & Key) != KnownPublicKeys.Unknown)
                        return target2;
                }
                return null;
            }

            /// <summary>
            /// Two KnowStrongNamePermission values merge by flag union, e.g. 0x801 | 0x802 = 0x803.
            /// An identity permission whose key overlaps Key is absorbed, and this instance is
            /// returned. Anything else goes to the CodeAccessPermission base implementation.
            /// </summary>
            public override System.Security.IPermission Union(System.Security.IPermission other)
            {
                if (other is KnowStrongNamePermission otherKnown)
                    return new KnowStrongNamePermission(otherKnown.Key | Key);
                else if (other is StrongNameIdentityPermission)
                {
                    if ((IdentifyPublicKey(((StrongNameIdentityPermission)other).PublicKey.ToString()) & Key) != KnownPublicKeys.Unknown)
                        return this;
                }
                return base.Union(other);
            }

            /// <summary>
            /// Subset means every bit of Key is also set in the target's Key, e.g. 0x801 within
            /// 0x803. An Unknown Key (0) therefore passes against any KnowStrongNamePermission.
            /// </summary>
            public override bool IsSubsetOf(System.Security.IPermission target)
            {
                if (target is KnowStrongNamePermission targetKnown)
                {
                    if ((targetKnown.Key & Key) == Key)
                        return true;
                }
                else if (target is StrongNameIdentityPermission)
                {
                    // Relies on Intersect returning the very same target object on overlap, so
                    // this reference comparison succeeds only then. The identity permission must
                    // also carry neither a name nor a version.
                    if (Intersect(target) == target)
                    {
                        var target2 = (StrongNameIdentityPermission)target;
                        if (target2.Name == null && target2.Version == null)
                            return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Always false, in line with the constructor's refusal of
            /// PermissionState.Unrestricted.
            /// </summary>
            public bool IsUnrestricted()
            {
                return false;
            }
        }
    }
}

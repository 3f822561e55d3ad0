/*
 * Models a three-level license hierarchy. An addon license is owned by a client license, which is
 * owned by a MainLicense. OwnedLicense forwards most members to that owner. ClientLicenseData and
 * AddonLicenseData hold the raw values, and the static factories turn them into ClientLicenseImp
 * and AddonLicenseImp objects. Each client license is built first and then given its addons
 * through InitAddons, because every addon needs its client as owner. The remaining members decide
 * menu visibility and build German status and description texts.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using IxvoTia.OfficeKit.Memento;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;

using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Immutable values for one client license, consumed by CreateMandantLicenses. A null
    /// AddonLicenseData array yields a client without addons.
    /// </summary>
    internal sealed class ClientLicenseData
    {
        internal readonly Guid ClientUID;
        internal readonly string ClientName;
        internal readonly DateTime ValidUntil;
        internal readonly DateTime ValidFrom;
        internal readonly int Workstations;
        internal readonly AddonLicenseData[] AddonLicenseData;
        internal readonly bool IsTest;
        internal readonly bool IsGruender;

        public ClientLicenseData(Guid ClientUID, string ClientName, DateTime ValidUntil, DateTime ValidFrom, int Workstations, AddonLicenseData[] AddonLicenseData, bool isTest, bool isGruender)
        {
            this.ClientUID = ClientUID;
            this.ClientName = ClientName;
            this.ValidUntil = ValidUntil;
            this.ValidFrom = ValidFrom;
            this.Workstations = Workstations;
            this.AddonLicenseData = AddonLicenseData;
            IsTest = isTest;
            IsGruender = isGruender;
        }
    }
    /// <summary>
    /// Immutable values for one addon. A null ValidUntil is allowed and is passed unchanged to
    /// AddonLicenseImp.
    /// </summary>
    internal sealed class AddonLicenseData
    {
        internal readonly string AddOnName;
        internal readonly int Workstations;
        internal readonly DateTime? ValidUntil;
        internal readonly bool IsTest;

        public AddonLicenseData(string AddOnName, int Workstations, DateTime? ValidUntil, bool isTest)
        {
            this.AddOnName = AddOnName;
            this.Workstations = Workstations;
            this.ValidUntil = ValidUntil;
            IsTest = isTest;
        }
    }


    /// <summary>
    /// Root of all license kinds. Reading and writing of owned data is left to the concrete types.
    /// </summary>
    [Serializable]
    public abstract class License : NoInternalDataMemento, IOwnedDataSerializable, ISerializationDataNesting
    {
        public abstract string UserID { get; }
        public abstract string UserName { get; }
        public abstract string UserEmail { get; }
        public abstract string LicenseID { get; }
        public abstract DateTime ValidUntil { get; }

        public abstract int UserCount { get; }
        public abstract int ComputerCount { get; }

        public abstract bool IsFullLicense { get; }
        public abstract bool IsSupportActive { get; }
        public abstract bool IsValid { get; }
        public abstract bool IsValidForSoftware { get; }

        public abstract bool NotifyTimeout { get; }

        public abstract void SerializeOwnedData(SerializationWriter writer, object context);

        public abstract void DeserializeOwnedData(SerializationReader reader, object context);
    }

    [Serializable]
    public abstract class OwnedLicense<OwnerType> : License
        where OwnerType : License
    {
        public OwnerType Owner { get; private set; }
        /// <summary>
        /// This constructor leaves Owner null, so only the members with a fallback give a result.
        /// </summary>
        internal OwnedLicense() { }
        public OwnedLicense(OwnerType Owner)
        {
            this.Owner = Owner;
        }

        public override string UserID => Owner?.UserID;

        public override string UserName => Owner?.UserName;

        public override string UserEmail => Owner?.UserEmail;

        public override string LicenseID => Owner?.LicenseID;

        /// <summary>
        /// An ownerless license reports DateTime.MaxValue, so its date never looks expired. The
        /// counts report -1 in the same case.
        /// </summary>
        public override DateTime ValidUntil => Owner?.ValidUntil ?? DateTime.MaxValue;

        public override int UserCount => Owner?.UserCount ?? -1;

        public override int ComputerCount => Owner?.ComputerCount ?? -1;
        /// <summary>
        /// The memento owner type is the generic argument, for example ClientLicense for an addon
        /// license.
        /// </summary>
        public override Type MementoOwnerType => typeof(OwnerType);
        /// <summary>
        /// Unlike the members above, these flags dereference Owner directly and throw
        /// NullReferenceException when no owner is set.
        /// </summary>
        public override bool IsFullLicense => Owner.IsFullLicense;
        public override bool IsSupportActive => Owner.IsSupportActive;
        public override bool IsValid => Owner.IsValid;
        public override bool IsValidForSoftware => Owner.IsValidForSoftware;

        public override bool NotifyTimeout => Owner.NotifyTimeout;
    }

    [Serializable]
    public abstract class AddonLicense : OwnedLicense<ClientLicense>
    {
        public const int cTestLicenseTimeout = 10;

        public abstract string AddonName { get; }

        protected AddonLicense(ClientLicense Owner) : base(Owner) { }

        public override string ToString()
        {
            // A full license yields "Addon: Name". A test license yields "Addon-Test bis <date>:
            // Name", with the date formatted by the current culture.
            return $"Addon{(IsFullLicense ? "" : "-Test bis " + ValidUntil.ToShortDateString())}: {AddonName}";
        }

        internal static ReadOnlyCollection<AddonLicense> CreateAddonLicenses(ClientLicense Owner, AddonLicenseData[] data)
        {
            // Null data gives an empty collection. Each entry becomes an AddonLicenseImp owned by
            // the given client, with Workstations passed for two constructor parameters.
            AddonLicense[] addonLicenses = data == null ? new AddonLicense[0] : new AddonLicense[data.Length];
            for (int i = 0; i < addonLicenses.Length; i++)
            {
                AddonLicenseData licenseData = data[i];
                addonLicenses[i] = new Remoting.Logon.LicenseImpl.AddonLicenseImp(Owner, licenseData.AddOnName, licenseData.Workstations, licenseData.Workstations, licenseData.ValidUntil, licenseData.IsTest);
            }
            return new ReadOnlyCollection<AddonLicense>(addonLicenses);
        }

        /// <summary>
        /// The setting must hold a boxed int, or the cast throws InvalidCastException. A value of 0
        /// hides the entry and 2 shows it. A value of 1 shows it only when a valid addon license
        /// exists for LizenzKey. Any other value shows it when positive, so 3 gives true and -1
        /// gives false.
        /// </summary>
        public static bool ShouldBeShown(SettingsDictionaryContainer settings, GlobalSetting MenueZeigenSettingsKey, string LizenzKey)
        {
            int showState = (int)settings[MenueZeigenSettingsKey];
            switch (showState)
            {
                case 0:
                    return false;
                case 1:
                    AddonLicense license = PrincipalAccess.GetValidAddonLicense(LizenzKey);
                    // A missing license counts as not shown.
                    return license != null && license.IsValid;
                case 2:
                    return true;
                default:
                    return showState > 0;
            }
        }
    }

    [Serializable]
    public abstract class ClientLicense : OwnedLicense<MainLicense>
    {
        public const int cNotifyTimeoutFull = 30;
        public const int cNotifyTimeoutTest = 10;

        public abstract Guid ClientUID { get; }
        public abstract string ClientName { get; }

        public abstract ReadOnlyCollection<AddonLicense> Addons { get; }
        public abstract DateTime ValidFrom { get; }
        internal abstract DateTime internValidUntil { get; }

        public abstract bool IsInsideLicenseTimeSlot { get; }
        public abstract bool IsGruenderLicense { get; }
        public abstract bool NoFollowUp { get; }


        internal ClientLicense() { }
        protected ClientLicense(MainLicense Owner) : base(Owner) { }

        /// <summary>
        /// Falls back to the UID text when the name is null or empty.
        /// </summary>
        public string ClientName_ListDisplay => $"{(string.IsNullOrEmpty(ClientName) ? ClientUID.ToString() : ClientName)}";

        /// <summary>
        /// Validity is checked first. Among valid licenses, a full license outranks a founder
        /// license, which outranks a test license. Invalid licenses go through the same order, and
        /// full licenses are split further by IsValidForSoftware.
        /// </summary>
        public string GetStatus()
        {
            if (IsValid)
            {
                if (IsFullLicense)
                    return "Volllizenz gültig";
                else if (IsGruenderLicense)
                    return "Gründer gültig";
                else
                    return "Test gültig";
            }
            if(IsFullLicense)
            {
                if (IsValidForSoftware)
                    return "Volllizenz nicht für Softwareversion gültig";
                else
                    return "Volllizenz abgelaufen";
            }
            if (IsGruenderLicense)
                return "Gründer abgelaufen";
            return "Test abgelaufen";

        }

        /// <summary>
        /// Builds MandantCount test client licenses, numbered 1 to MandantCount, all sharing the
        /// same dates. A count of 0 gives an empty collection, and a negative count throws
        /// OverflowException when the array is created.
        /// </summary>
        internal static ReadOnlyCollection<ClientLicense> CreateTestMandantLicenses(MainLicense Owner, DateTime ValidUntil, DateTime ValidFrom, int MandantCount)
        {
            ClientLicense[] mandantLicenses = new ClientLicense[MandantCount];
            for (int i = 0; i < MandantCount; i++)
            {
                mandantLicenses[i] = new Remoting.Logon.LicenseImpl.ClientLicenseImp(Owner, ValidUntil, ValidFrom, i + 1);
                ((Remoting.Logon.LicenseImpl.ClientLicenseImp)mandantLicenses[i]).InitAddons(new ReadOnlyCollection<AddonLicense>(new AddonLicense[0]));
            }
            return new ReadOnlyCollection<ClientLicense>(mandantLicenses);
        }

        internal static ReadOnlyCollection<ClientLicense> CreateMandantLicenses(MainLicense Owner, ClientLicenseData[] data)
        {
            // Null data gives an empty collection.
            ClientLicense[] mandantLicenses = data == null ? new ClientLicense[0] : new ClientLicense[data.Length];
            for (int i = 0; i < mandantLicenses.Length; i++)
            {
                ClientLicenseData licenseData = data[i];
                mandantLicenses[i] = new Remoting.Logon.LicenseImpl.ClientLicenseImp(Owner, licenseData.ClientUID, licenseData.ClientName, licenseData.ValidUntil, licenseData.ValidFrom, licenseData.Workstations, licenseData.IsTest, licenseData.IsGruender);
                ((Remoting.Logon.LicenseImpl.ClientLicenseImp)mandantLicenses[i]).InitAddons(AddonLicense.CreateAddonLicenses(mandantLicenses[i], licenseData.AddonLicenseData));
            }
            return new ReadOnlyCollection<ClientLicense>(mandantLicenses);
        }

        public override string ToString()
        {
            // A null Addons collection interpolates as empty text. Otherwise each addon's ToString
            // appears on its own line.
            return $"Mandant: {ClientName}, {ClientUID}{Environment.NewLine}Lizenztyp: {(IsFullLicense ? "Volllizenz" : "Testlizenz")}Workstations: {ComputerCount}{Environment.NewLine}Addons:{Environment.NewLine}{(Addons == null ? (string)null : string.Concat(Addons.Select((AddonLicense addon) => (addon.ToString() + Environment.NewLine))))}";
        }
    }
}

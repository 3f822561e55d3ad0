using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Remoting.LicenseService;
using IxvoTia.OfficeKit.Remoting.Logon.LicenseImpl;

using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Die Hauptlizenz eines Lizenznehmers: wem sie ausgestellt ist, wie viele Arbeitsplätze sie
    /// erlaubt und die Mandantenlizenzen. Sie entsteht nur aus einem signierten Lizenzpaket
    /// (ExtractLicense, GetLicenseFromSharedBlob) oder aus ihrer eigenen Serialisierung; gültig ist,
    /// was die Mandantenlizenzen hergeben.
    /// </summary>
    [Serializable]
    public sealed class MainLicense : License, IOwnedDataSerializableAndRecreatable
    {
        private const string cSharedBlobFile = "LicenseShare/License.Blob";

        private string _Derivat;
        private string _UserID;
        private string _UserName;
        private string _UserEmail;
        private int _UserCount;
        private int _ComputerCount;
        private Guid _VersionGuid;
        private ReadOnlyCollection<ClientLicense> _Clients_Unfiltered = new ReadOnlyCollection<ClientLicense>(new ClientLicense[0]);
        [NonSerialized]
        private ReadOnlyCollection<ClientLicense> _Clients;

        /// <summary>
        /// Nur zum Wiederherstellen aus der Serialisierung.
        /// </summary>
        public MainLicense() { }

        private MainLicense(string Derivat, string UserID, string UserName, string UserEmail, int UserCount, int ComputerCount, Guid VersionGuid)
        {
            _Derivat = Derivat;
            _UserID = UserID;
            _UserName = UserName;
            _UserEmail = UserEmail;
            _UserCount = UserCount;
            _ComputerCount = ComputerCount;
            _VersionGuid = VersionGuid;
        }

        internal static MainLicense Create(string Derivat, string UserID, string UserName, string UserEmail, int UserCount, int ComputerCount, Guid VersionGuid, ClientLicenseData[] Clients)
        {
            var lic = new MainLicense(Derivat, UserID, UserName, UserEmail, UserCount, ComputerCount, VersionGuid);
            lic.SetClients(ClientLicense.CreateMandantLicenses(lic, Clients));
            return lic;
        }

        /// <summary>
        /// Testlizenz für die Entwicklung (der Aufrufer prüft den Testschlüssel): ein Testmandant,
        /// gültig ab heute für AddonLicense.cTestLicenseTimeout Tage.
        /// </summary>
        public static MainLicense CreateTestLicense(string Derivat)
        {
            var lic = new MainLicense(Derivat, null, "Testlizenz", null, 1, 1, Guid.NewGuid());
            lic.SetClients(ClientLicense.CreateTestMandantLicenses(lic, DateTime.Today.AddDays(AddonLicense.cTestLicenseTimeout), DateTime.Today, 1));
            return lic;
        }

        private void SetClients(ReadOnlyCollection<ClientLicense> Clients)
        {
            _Clients_Unfiltered = Clients ?? new ReadOnlyCollection<ClientLicense>(new ClientLicense[0]);
            _Clients = null;
        }

        #region Lizenzpaket
        /// <summary>
        /// Das Lizenzpaket (Base64), aus dem die Lizenz gelesen wurde; null bei einer
        /// deserialisierten oder erzeugten Lizenz.
        /// </summary>
        public string Blob { get; private set; }

        /// <summary>
        /// Die nächste Lizenz desselben Pakets für dieses Programm, falls das Paket mehrere enthält.
        /// </summary>
        public MainLicense NextLicense { get; private set; }

        /// <summary>
        /// Liest die Lizenzen eines signierten Pakets und liefert die erste, die übrigen über
        /// NextLicense. Ein ungültiges Paket
        /// gibt null und in Error den Grund.
        /// </summary>
        public static MainLicense ExtractLicense(string Blob, out string Error)
        {
            var all = LicenseConverter.ExtractLicense(Blob, out Error);
            if (all == null)
            {
                if (Error == null)
                    Error = "Das Lizenzdatenpaket ist nicht gültig signiert.";
                return null;
            }
            var mine = all.Where(l => l != null).ToArray();
            if (mine.Length == 0)
            {
                Error = "Das Lizenzdatenpaket enthält keine Lizenz für dieses Programm.";
                return null;
            }
            for (int i = 0; i < mine.Length; i++)
            {
                mine[i].Blob = Blob;
                mine[i].NextLicense = i + 1 < mine.Length ? mine[i + 1] : null;
            }
            return mine[0];
        }

        /// <summary>
        /// Liest die Lizenz aus LicenseShare/License.Blob der gemeinsamen Freigabe. ModificationDate
        /// ist der letzte Schreibzeitpunkt der Datei, FilePath ihr Pfad. Fehlt die Datei oder ist
        /// sie ungültig, ist das Ergebnis null.
        /// </summary>
        public static MainLicense GetLicenseFromSharedBlob(string SharedFolder, out DateTime ModificationDate, out string FilePath)
        {
            ModificationDate = DateTime.MinValue;
            FilePath = null;
            if (string.IsNullOrEmpty(SharedFolder))
                return null;
            var file = Path.Combine(SharedFolder, cSharedBlobFile);
            FilePath = file;
            if (!File.Exists(file))
                return null;
            ModificationDate = File.GetLastWriteTime(file);
            var blob = File.ReadAllText(file).Trim();
            if (blob.Length == 0)
                return null;
            return ExtractLicense(blob, out _);
        }
        #endregion

        #region Mandanten
        /// <summary>
        /// Alle Mandantenlizenzen des Pakets, auch abgelaufene und Vorgänger.
        /// </summary>
        public ReadOnlyCollection<ClientLicense> Clients_Unfiltered => _Clients_Unfiltered;

        /// <summary>
        /// Je Mandant die maßgebliche Lizenz: die begonnene mit dem spätesten Ende, sonst die
        /// nächste, die beginnt.
        /// </summary>
        public ReadOnlyCollection<ClientLicense> Clients
        {
            get
            {
                if (_Clients == null)
                {
                    var today = DateTime.Today;
                    _Clients = new ReadOnlyCollection<ClientLicense>(
                        _Clients_Unfiltered
                            .GroupBy(c => c.ClientUID == Guid.Empty ? (object)c.ClientName : c.ClientUID)
                            .Select(g => g.Where(c => c.ValidFrom <= today).OrderByDescending(c => c.internValidUntil).FirstOrDefault()
                                         ?? g.OrderBy(c => c.ValidFrom).First())
                            .ToArray());
                }
                return _Clients;
            }
        }

        public int DistincUnfilteredClientCount => _Clients_Unfiltered.Select(c => c.ClientUID).Distinct().Count();

        /// <summary>
        /// Die maßgebliche Lizenz des Mandanten; mit OnlyValid nur, wenn sie gültig ist.
        /// </summary>
        public ClientLicense FindClient(Guid ClientUID, bool OnlyValid)
        {
            var client = Clients.FirstOrDefault(c => c.ClientUID == ClientUID);
            if (client != null && OnlyValid && !client.IsValid)
                return null;
            return client;
        }

        /// <summary>
        /// Wie FindClient(Guid, bool), mit der Lizenz-ID als Bytes (wie sie die Benutzerdatenbank
        /// speichert); null oder keine 16 Bytes finden nichts.
        /// </summary>
        public ClientLicense FindClient(byte[] ClientUID, bool OnlyValid)
        {
            return ClientUID == null || ClientUID.Length != 16 ? null : FindClient(new Guid(ClientUID), OnlyValid);
        }

        public bool OnlyTestLicenses => _Clients_Unfiltered.All(c => !c.IsFullLicense);
        #endregion

        #region License
        public string Derivat => _Derivat;
        public Guid VersionGuid => _VersionGuid;

        public override string UserID => _UserID;
        public override string UserName => _UserName;
        public override string UserEmail => _UserEmail;
        public override string LicenseID => _VersionGuid.ToString();

        /// <summary>
        /// Das späteste Ende der Volllizenzen (Support), ohne Volllizenz das der Testlizenzen.
        /// </summary>
        public override DateTime ValidUntil
        {
            get
            {
                var relevant = _Clients_Unfiltered.Where(c => c.IsFullLicense).ToArray();
                if (relevant.Length == 0)
                    relevant = _Clients_Unfiltered.ToArray();
                return relevant.Length == 0 ? DateTime.MinValue : relevant.Max(c => c.internValidUntil);
            }
        }

        public override int UserCount => _UserCount;
        public override int ComputerCount => _ComputerCount;

        public override bool IsFullLicense => _Clients_Unfiltered.Any(c => c.IsFullLicense);
        public override bool IsSupportActive => IsFullLicense && ValidUntil > DateTime.Today;
        public override bool IsValid => Clients.Any(c => c.IsValid);

        /// <summary>
        /// Eine Volllizenz gilt für diese Programmversion, wenn ihr Support nicht vor dem
        /// Erscheinen der Version endete.
        /// </summary>
        public override bool IsValidForSoftware => !IsFullLicense || ValidUntil > Build.BuildVersion.Version_SoftwareReleaseDate.Date;

        public override bool NotifyTimeout => ValidUntil.Subtract(DateTime.Today).Days <= (IsFullLicense ? ClientLicense.cNotifyTimeoutFull : ClientLicense.cNotifyTimeoutTest);

        /// <summary>
        /// Fragt beim Lizenzdienst, ob es zu dieser Lizenz eine neuere gibt.
        /// </summary>
        public OnlineLicenseCheckResult CanGetNewerVersion => OnlineLicenseTools.Check(_VersionGuid);
        #endregion

        #region Memento
        public override Type MementoOwnerType => typeof(MainLicense);

        public override IEnumerable<NestedDataGetter> GetNestedData()
        {
            foreach (var client in _Clients_Unfiltered)
                yield return new NestedDataGetter(() => client);
        }

        public override void SerializeOwnedData(SerializationWriter writer, object context)
        {
            writer.WriteOptimized(_Derivat ?? string.Empty);
            writer.WriteOptimized(_UserID ?? string.Empty);
            writer.WriteOptimized(_UserName ?? string.Empty);
            writer.WriteOptimized(_UserEmail ?? string.Empty);
            writer.WriteOptimized(_UserCount);
            writer.WriteOptimized(_ComputerCount);
            writer.Write(_VersionGuid);
            writer.WriteOptimized(_Clients_Unfiltered.Count);
            foreach (var client in _Clients_Unfiltered)
                client.SerializeOwnedData(writer, this);
        }

        public override void DeserializeOwnedData(SerializationReader reader, object context)
        {
            _Derivat = reader.ReadOptimizedString();
            _UserID = reader.ReadOptimizedString();
            _UserName = reader.ReadOptimizedString();
            _UserEmail = reader.ReadOptimizedString();
            _UserCount = reader.ReadOptimizedInt32();
            _ComputerCount = reader.ReadOptimizedInt32();
            _VersionGuid = reader.ReadGuid();
            var count = reader.ReadOptimizedInt32();
            var clients = new ClientLicense[count];
            for (int i = 0; i < count; i++)
            {
                var client = new ClientLicenseImp(this);
                client.DeserializeOwnedData(reader, this);
                clients[i] = client;
            }
            SetClients(new ReadOnlyCollection<ClientLicense>(clients));
        }
        #endregion

        public override string ToString()
        {
            return $"Lizenz für {UserName} ({UserEmail}), {Clients.Count} Mandant(en), gültig bis {ValidUntil.ToShortDateString()}";
        }
    }
}

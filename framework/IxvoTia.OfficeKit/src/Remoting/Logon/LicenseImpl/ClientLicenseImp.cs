/*
 * A client license held inside a MainLicense. It stores identity, workstation count, addons, a
 * validity window and test/Gruender flags, and derives counts, validity and follow-up state from
 * these together with its Owner. Serialization is driven by flags: GetContext packs one bit per
 * present value into a BitVector32. SerializeOwnedData writes that vector and then only the
 * flagged values, in a fixed order. DeserializeOwnedData must read them back in the same order and
 * reset the absent ones.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using SimmoTech.Utils.Serialization;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Memento;

namespace IxvoTia.OfficeKit.Remoting.Logon.LicenseImpl
{
    [Serializable]
    internal sealed class ClientLicenseImp : ClientLicense, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
    {
        private Guid _ClientUID;
        private string _ClientName;
        private int? _Workstations;
        private ReadOnlyCollection<AddonLicense> _Addons;
        /// <summary>
        /// MinValue and MaxValue mark an unset window. While ValidFrom is MaxValue the license is
        /// never inside its time slot. Neither sentinel is serialized.
        /// </summary>
        private DateTime _ValidUntil = DateTime.MinValue;
        private DateTime _ValidFrom = DateTime.MaxValue;
        private bool _isTest;
        private bool _isGruender;

        /// <summary>
        /// These are bit masks for the BitVector32 indexer, one bit each. Both sides of
        /// serialization must use the same values.
        /// </summary>
        private const Int32 HasClientUID = 1 << 0;
        private const Int32 HasClientName = 1 << 1;
        private const Int32 HasAddons = 1 << 2;
        private const Int32 HasWorkstations = 1 << 3;
        private const Int32 HasValidUntil = 1 << 4;
        private const Int32 HasValidFrom = 1 << 5;
        private const Int32 IsTest = 1 << 6;
        private const Int32 IsGruender = 1 << 7;

        public ClientLicenseImp()
            : base()
        {
            Debugger.Break();
        }
        internal ClientLicenseImp(MainLicense Owner, Guid ClientUID, string ClientName, DateTime ValidUntil, DateTime ValidFrom, int? Workstations, bool isTest, bool isGruender)
            : base(Owner)
        {
            _ClientUID = ClientUID;
            _ClientName = ClientName;
            _Workstations = Workstations;

            _ValidUntil = LicenseExtensions.ToNextDayStart(ValidUntil);
            _ValidFrom = LicenseExtensions.ToDayStart(ValidFrom);

            _isTest = isTest;
            _isGruender = isGruender;
        }
        /// <summary>
        /// Creates a test entry: empty client id, a name built from the index (index 2 gives
        /// "TEST2"), no workstation count, and the test flag set.
        /// </summary>
        internal ClientLicenseImp(MainLicense Owner, DateTime ValidUntil, DateTime ValidFrom, int index)
            : this(Owner, Guid.Empty, string.Format("TEST{0}", index), ValidUntil, ValidFrom, null, true, false)
        {
        }
        internal ClientLicenseImp(MainLicense Owner)
            : base(Owner)
        {
        }

        internal void InitAddons(ReadOnlyCollection<AddonLicense> Addons)
        {
            // Addons can be set only once. After DeserializeOwnedData, _Addons is never null, so
            // calling InitAddons on such an instance throws.
            if (_Addons != null)
            {
                throw new InvalidProgramException("Lizenz kann nicht im Nachhinein verändert werden!");
            }
            _Addons = Addons;
        }

        public override Guid ClientUID
        {
            get { return _ClientUID; }
        }
        public override string ClientName
        {
            get { return _ClientName; }
        }
        public override ReadOnlyCollection<AddonLicense> Addons
        {
            get { return _Addons; }
        }

        public override int UserCount
        {
            // Zero unless the license is full or valid. Without a stored workstation count, the
            // base class value is used.
            get { return (IsFullLicense || IsValid) ? (_Workstations == null ? base.UserCount : _Workstations.Value) : 0; }
        }
        public override int ComputerCount
        {
            get { return (IsFullLicense || IsValid) ? (_Workstations == null ? base.ComputerCount : _Workstations.Value) : 0; }
        }

        internal override DateTime internValidUntil
        {
            get { return _ValidUntil; }
        }
        public override DateTime ValidFrom
        {
            get { return _ValidFrom; }
        }

        public override bool IsFullLicense
        {
            get { return !_isTest; }
        }

        public override bool IsGruenderLicense
        {
            get { return IsFullLicense == false && _isGruender; }
        }

        public override bool IsSupportActive
        {
            get { return Owner.IsSupportActive; }
        }

        public override bool IsValid
        {
            get
            {
                // Test licenses, and full ones whose IsValidForSoftware is not true, depend on the
                // time window alone. Otherwise, being listed in Owner.Clients also counts as
                // valid.
                if (IsFullLicense == false || IsValidForSoftware != true)
                {
                    return IsInsideLicenseTimeSlot;
                }
                else
                {
                    return IsInsideLicenseTimeSlot || Owner.Clients.Contains(this);
                }
            }
        }

        public override bool NotifyTimeout
        {
            // Counts whole days left until ValidUntil and warns at 30 or fewer for full licenses
            // and 10 or fewer for test licenses. With 25 days left, a full license warns and a
            // test license does not. A date already passed gives a negative count, which also
            // warns.
            get { return ValidUntil.Subtract(DateTime.Today).Days <= (IsFullLicense ? 30 : 10); }
        }

        public override bool IsInsideLicenseTimeSlot
        {
            // The end is exclusive: if _ValidUntil is the start of day D, day D itself is outside
            // the slot.
            get { return _ValidFrom <= DateTime.Today && _ValidUntil > DateTime.Today; }
        }

        public override System.Collections.Generic.IEnumerable<NestedDataGetter> GetNestedData()
        {
            if (_Addons != null)
            {
                foreach (var item in _Addons)
                {
                    yield return new NestedDataGetter(() => item);
                }
            }
        }

        private System.Collections.Specialized.BitVector32 GetContext()
        {
            // A workstation count of 0 is treated as none. It is not written, it deserializes to
            // null, and UserCount then falls back to the base value.
            return new System.Collections.Specialized.BitVector32
            {
                [HasClientUID] = _ClientUID != Guid.Empty
    ,
                [HasClientName] = !string.IsNullOrWhiteSpace(_ClientName)
    ,
                [HasAddons] = (_Addons != null && _Addons.Count > 0)
    ,
                [HasWorkstations] = (_Workstations.HasValue == true && _Workstations.Value != 0)
    ,
                [HasValidUntil] = _ValidUntil != DateTime.MinValue
    ,
                [HasValidFrom] = _ValidFrom != DateTime.MaxValue
    ,
                [IsTest] = _isTest
    ,
                [IsGruender] = _isGruender
    ,

            };
        }

        public override void SerializeOwnedData(SerializationWriter writer, object context)
        {
            var aspekte = this.GetContext();
            // The flag vector is written first so the reader knows which values follow. IsTest and
            // IsGruender are carried only in the vector, with no payload.
            writer.WriteOptimized(aspekte);

            if (aspekte[HasClientUID])
            {
                writer.Write(ClientUID);
            }
            if (aspekte[HasClientName])
            {
                writer.WriteOptimized(ClientName);
            }
            if (aspekte[HasAddons])
            {
                writer.WriteOptimized(_Addons.Count);
                foreach (var item in _Addons)
                {
                    item.SerializeOwnedData(writer, this);
                }
            }
            if (aspekte[HasWorkstations])
            {
                writer.WriteOptimized(_Workstations.Value);
            }
            if (aspekte[HasValidUntil])
            {
                writer.WriteOptimized(_ValidUntil);
            }
            if (aspekte[HasValidFrom])
            {
                writer.WriteOptimized(_ValidFrom);
            }
        }

        public override void DeserializeOwnedData(SerializationReader reader, object context)
        {
            // Reads in the same order as SerializeOwnedData and resets every absent value
            // explicitly. The exceptions are the client id and name, which keep whatever values
            // they had before.
            var aspekte = reader.ReadOptimizedBitVector32();
            _isTest = aspekte[IsTest];
            _isGruender = aspekte[IsGruender];

            if (aspekte[HasClientUID])
            {
                _ClientUID = reader.ReadGuid();
            }
            if (aspekte[HasClientName])
            {
                _ClientName = reader.ReadOptimizedString();
            }
            if (aspekte[HasAddons])
            {
                int count = reader.ReadOptimizedInt32();
                var arr = new AddonLicense[count];
                for (int i = 0; i < count; i++)
                {
                    arr[i] = new AddonLicenseImp(this);
                    arr[i].DeserializeOwnedData(reader, this);
                }
                _Addons = new ReadOnlyCollection<AddonLicense>(arr);
            }
            else
            {
                _Addons = new ReadOnlyCollection<AddonLicense>(new AddonLicense[0]);
            }
            if (aspekte[HasWorkstations])
            {
                _Workstations = reader.ReadOptimizedInt32();
            }
            else
            {
                _Workstations = null;
            }
            if (aspekte[HasValidUntil])
            {
                _ValidUntil = reader.ReadOptimizedDateTime();
            }
            else
            {
                _ValidUntil = DateTime.MinValue;
            }
            if (aspekte[HasValidFrom])
            {
                _ValidFrom = reader.ReadOptimizedDateTime();
            }
            else
            {
                _ValidFrom = DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Computed on first read and cached, so later changes to Owner's client list are not
        /// reflected.
        /// </summary>
        private bool? _noFollowUp;
        public override bool NoFollowUp
        {
            get
            {
                if (_noFollowUp.HasValue == false)
                {
                    // Finds the earliest other entry with the same ClientUID that starts on or
                    // after this license's end. The object casts make the self-exclusion a
                    // reference comparison.
                    var parentLi = Owner.Clients_Unfiltered.Where(cl => (object)cl != (object)this && ClientUID == cl.ClientUID && cl.ValidFrom >= internValidUntil).OrderBy(cl => cl.ValidFrom).FirstOrDefault();
                    int? daysDiff = parentLi?.ValidFrom.Date.Subtract(internValidUntil.Date).Days;
                    var vu = internValidUntil;
                    // A successor counts only if its start date is this license's end date or the
                    // day after. Only then is its end used for vu.
                    if (daysDiff.HasValue && (daysDiff == 0 || daysDiff == 1))
                    {
                        vu = parentLi.internValidUntil;
                    }
                    // Example: this license ends on day 10 and a full successor runs from day 11
                    // to day 40, so vu is day 40 and the result is false. If the successor starts
                    // on day 15, vu stays at day 10 and the result is true. A missing successor,
                    // or a test one, also gives true.
                    _noFollowUp = parentLi == null || parentLi.IsFullLicense == false || internValidUntil >= vu;
                }
                return _noFollowUp.Value;
            }
        }
    }
}

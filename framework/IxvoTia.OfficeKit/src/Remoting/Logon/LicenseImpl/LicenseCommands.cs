/*
 * Models one add-on license under a client license and persists it in a compact form. The
 * constructor turns an inclusive expiry day into the midnight that follows it. IsValid and
 * NotifyTimeout are both computed from that stored instant and the owner's own validity.
 * SerializeOwnedData writes a BitVector32 of presence flags, then only the flagged fields, and
 * DeserializeOwnedData reads them back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.Remoting.Logon.LicenseImpl
{
	internal static class LicenseExtensions
	{
		public static DateTime ToDayStart( this DateTime date )
		{
			// Keeps only the calendar date, so 15:30 on some day becomes 00:00 of that same day.
			return new DateTime( date.Year, date.Month, date.Day );
		}

		public static DateTime ToNextDayStart( this DateTime date )
		{
			// A date at 15:30 yields 00:00 of the following day, so a license stored this way
			// covers the whole of its last day.
			return date.ToDayStart().AddDays( 1 );
		}
	}

	[Serializable]
	internal sealed class AddonLicenseImp : OfficeKit.Logon.AddonLicense
	{
		private string _AddonName;
		private int _ComputerCount;
		private int _UserCount;
		private DateTime? _validUntil;
		private bool _isTest;
		/// <summary>
		/// These are single-bit masks (1, 2, 4, 8, 16) used as BitVector32 indexers, so each flag
		/// occupies its own bit.
		/// </summary>
		private const int HasAddonName = 1;
		private const int HasComputerCount = 2;
		private const int HasUserCount = 4;
		private const int HasOwnValidUnitl = 8;
		private const int HasIsFullLicense = 16;

		internal AddonLicenseImp( OfficeKit.Logon.ClientLicense Owner, string AddonName, int ValidComputersCount, int ValidUsersCount, DateTime? ValidUntil, bool isTest = false )
			: base( Owner )
		{
			_AddonName = AddonName;
			_ComputerCount = ValidComputersCount;
			_UserCount = ValidUsersCount;
			if ( !ValidUntil.HasValue )
				_validUntil = DateTime.MinValue;
			else
				_validUntil = ValidUntil.Value.ToNextDayStart();
			_isTest = isTest;
		}

		internal AddonLicenseImp( OfficeKit.Logon.ClientLicense Owner ) : base( Owner ) { }

		public override string AddonName { get { return _AddonName; } }

		public override int ComputerCount { get { return _ComputerCount; } }

		public override int UserCount { get { return _UserCount; } }


		public override DateTime ValidUntil
		{
			get
			{
				return _validUntil ?? DateTime.MinValue;
			}
		}

		public override bool IsFullLicense { get { return !_isTest; } }

		public override bool IsValid
		{
			get
			{
				// Full licenses get seven extra days past ValidUntil, while test licenses expire
				// exactly at it; either way the owning client license must also be valid.
				return ValidUntil.AddDays( IsFullLicense ? 7 : 0 ) >= System.DateTime.Today
				 && Owner.IsValid;
			}
		}

		public override bool NotifyTimeout
		{
			get
			{
				// Only test licenses warn, and only while they are still valid with 10 or fewer
				// whole days left.
				return !IsFullLicense && ( ( ValidUntil.Subtract( DateTime.Today ).Days <= 10 ) ) ? IsValid : false;
			}
		}

		public override IEnumerable< Memento.NestedDataGetter > GetNestedData()
		{
			yield break;
		}
		BitVector32 GetContext()
		{
			return new BitVector32 {
				[HasAddonName] = !string.IsNullOrWhiteSpace( _AddonName ),
				[HasComputerCount] = _ComputerCount != 0,
				[HasUserCount] = _UserCount != 0,
				[HasOwnValidUnitl] = _validUntil != null,
				[HasIsFullLicense] = !_isTest,
			};
		}

		public override void SerializeOwnedData( SerializationWriter writer, object context )
		{
			var ctx = GetContext();
			// The flag vector goes first because DeserializeOwnedData reads it before it knows
			// which fields follow.
			writer.WriteOptimized( ctx );
			if ( ctx[ HasAddonName ] )
				writer.WriteOptimized( _AddonName );
			if ( ctx[ HasComputerCount ] )
				writer.WriteOptimized( _ComputerCount );
			if ( ctx[ HasUserCount ] )
				writer.WriteOptimized( _UserCount );
			if ( ctx[ HasOwnValidUnitl ] )
				writer.WriteOptimized( _validUntil.Value );
		}
		
		public override void DeserializeOwnedData( SimmoTech.Utils.Serialization.SerializationReader reader, object context )
		{
			var ctx = reader.ReadOptimizedBitVector32();
			// Fields whose bit is clear are not read and keep their current values, such as the
			// defaults left by the owner-only constructor.
			_isTest = !ctx[ HasIsFullLicense ];
			if ( ctx[ HasAddonName ] )
				_AddonName = reader.ReadOptimizedString();
			if ( ctx[ HasComputerCount ] )
				_ComputerCount = reader.ReadOptimizedInt32();
			if ( ctx[ HasUserCount ] )
				_UserCount = reader.ReadOptimizedInt32();
			// A cleared bit restores null, which the ValidUntil getter reports as
			// DateTime.MinValue.
			_validUntil = ctx[ HasOwnValidUnitl ] ? reader.ReadOptimizedDateTime() : ( DateTime? ) null;
		}
	}
}

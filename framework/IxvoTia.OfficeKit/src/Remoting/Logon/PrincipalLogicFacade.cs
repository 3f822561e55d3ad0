/*
 * Helpers that look up a client license and its add-ons in a main license. The add-on queries
 * merge the add-on lists of every client entry with the given GUID, and they can narrow the result
 * with a caller predicate, optionally joined with a validity check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTia.OfficeKit.Logon;

namespace IxvoTia.OfficeKit.Remoting.Logon
{
	public static class PrincipalLogicFacade
	{
		public static bool GetLicenseIncludingValidity( MainLicense MainLic, Guid ClientGuid, out ClientLicense ClientLic )
		{
			// The client is fetched twice, first with false and then with true. The method returns
			// true only when both calls give back the very same instance.
			ClientLic = MainLic.FindClient( ClientGuid, false );
			// Casting both sides to object forces a reference comparison, so no overloaded == on
			// the license type takes part.
			return ( object ) MainLic.FindClient( ClientGuid, true ) == ( object ) ClientLic;
		}

		public static int GetAllowedCount( int countGivenByLicense, bool isValidContext )
		{
			// An invalid context yields 0 whatever count the license grants.
			if ( !isValidContext )
				return 0;
			return countGivenByLicense;
		}
		public static AddonLicense[] GetAddons( this MainLicense License, Guid ClientGUID, Func< AddonLicense, bool > predicate = null )
		{
			// Several client entries may share the GUID. Entries whose Addons is null are dropped.
			var Addons = License.Clients
				.Where( cl => cl.ClientUID == ClientGUID )
				.Select( a => (IEnumerable<AddonLicense>)a.Addons )
				.Where( a => a != null )
				.ToArray();

			// With two or more lists they are concatenated; with exactly one it is used directly;
			// with none, an empty array is returned.
			var AddonsResult = Addons.Length > 1 ? Addons.Aggregate( ( a, b ) => a.Concat( b ) ) : Addons.DefaultIfEmpty( new AddonLicense[ 0 ] ).First();

			if ( predicate != null )
				AddonsResult = AddonsResult.ToArray().Where( predicate );

			return AddonsResult.ToArray();
		}

		public static AddonLicense[] GetValidAddons( this MainLicense License, Guid ClientGUID, Func< AddonLicense, bool > predicate = null )
		{
			Func< AddonLicense, bool > valid = addon => addon.IsValid;
			// IsValid is checked first, so the caller's predicate runs only for valid add-ons.
			Func< AddonLicense, bool > predicatewithValidate = predicate == null ? valid : addon => valid( addon ) && predicate( addon );
			return GetAddons( License, ClientGUID, predicatewithValidate );
		}
	}
}

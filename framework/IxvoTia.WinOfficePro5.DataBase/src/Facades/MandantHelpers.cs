/*
 * Holds identity data for a Mandant database and for a user. MandantIdentity equality always
 * requires equal DataBaseID bytes, while Name and LicenseID only have to agree when both objects
 * carry a value. This lets a partly filled identity match a complete one.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Security;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen;
using IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using static IxvoTia.OfficeKit.DataBase.Maintenance.MSSqlServer;
using IxvoTia.WinOfficePro5.DataBase.Wizards;
using System.Security;
using System.Data.SqlClient;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	public sealed class MandantIdentity : IMandantIdentity
	{
		public string DisplayName { get; set; }
		internal int TableID { get; set; }
		public string Name { get; set; }
		public byte[] DataBaseID { get; set; }
		public Guid? LicenseID { get; set; }

		public override bool Equals(object obj)
		{
			var ok = true;
			var other = obj as MandantIdentity;
			if (other == null)
			{
				return false;
			}
			ok &= CryptingHelpers.ByteArraysEqual(DataBaseID, other.DataBaseID);
			// An empty or null Name on either side counts as a match. For example, "A" against
			// null is equal, but "A" against "B" is not.
			ok &= String.IsNullOrEmpty(Name) || String.IsNullOrEmpty(other.Name) || String.Equals(Name, other.Name);
			// LicenseID follows the same rule: if either side has no value, it does not block
			// equality.
			ok &= !other.LicenseID.HasValue || !LicenseID.HasValue || LicenseID.Value == other.LicenseID.Value;
			return ok;
		}

		public override int GetHashCode()
		{
			return (Name != null ? Name.GetHashCode() : 0) ^ (LicenseID.HasValue ? LicenseID.Value.GetHashCode() : 0) ^DataBaseID.GetHashCode();
		}

	}

	public sealed class UserIdentity
	{
		public String NickName { get; set; }
		public String Vorname { get; set; }
		public String Nachname { get; set; }
	}


}

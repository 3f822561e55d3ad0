/*
 * Creates Windows disk shares and replaces their permissions through WMI. ACE wraps a Win32_Ace
 * built from either a SID or a rights tuple. SecurityDescriptor collects ACEs into the DACL of a
 * Win32_SecurityDescriptor. Its sd object is what CreateShare and UpgradeSharePermission pass to
 * Win32_Share as the access argument.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Remoting.Caching;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;

using static IxvoTia.OfficeKit.Helpers.NetworkHelpers;

namespace IxvoTia.WinOfficePro5.DataBase.NetworkHelper
{
	static class SharePermissions
	{
		internal static void CreateShare(string path, string name, string description, SecurityDescriptor access)
		{
			using (ManagementClass managementClass = new ManagementClass("win32_share"))
			using (ManagementBaseObject inParams = managementClass.GetMethodParameters("Create"))
			{
				inParams["Description"] = description;
				inParams["Name"] = name;
				inParams["Path"] = path;
				inParams["Type"] = SHARE_TYPE.STYPE_DISKTREE;
				inParams["MaximumAllowed"] = null; // int unlimited
				inParams["Password"] = null; // null password
				// A null access passes null for Access instead of a descriptor object.
				inParams["Access"] = access?.sd;
				managementClass.InvokeMethod("Create", inParams, null);
			}
		}

		internal static void UpgradeSharePermission(string name, SecurityDescriptor access)
		{
			try
			{
				// Backslashes are doubled and single quotes escaped so that the name fits inside
				// the quoted key of the object path; for example a'b becomes a\'b. A null name
				// stays null and yields an empty key.
				var escapedName = name?.Replace("\\", "\\\\").Replace("'", "\\'");
				using (ManagementClass managementClass = new ManagementClass($"Win32_Share"))
				using (ManagementObject mo = new ManagementObject(managementClass.Path?.ToString() + $".Name='{escapedName}'"))
					mo.InvokeMethod("SetShareInfo", new object[] { null, null, access.sd });
			}
			catch (Exception exc)
			{
				// Every failure is rethrown wrapped, with the original as the inner exception.
				// This includes the NullReferenceException from a null access.
				throw new Exception("Setzen der Zugriffsrechte für den Share fehlgeschlagen.", exc);
			}
		}

		public sealed class ACE
		{
			internal readonly ManagementObject mo;

			internal static ACE[] New<ShareRights>() where ShareRights : RightsCollectionBase, new()
			{
				// The ShareRights instance comes from StaticCache, given a factory that constructs
				// one. Each entry of GetEntries(null) becomes one ACE, in the same order.
				return StaticCache<RightsCollectionBase, ShareRights>.GetValue(() => new ShareRights()).GetEntries(null).Select(item => new ACE(item)).ToArray();
			}

			internal ACE(SecurityIdentifier sid)
			{
				mo = new ManagementClass(new ManagementPath("Win32_Ace"), null)
				{
					["AccessMask"] = 2032127,
					["AceFlags"] = AceFlags.ObjectInherit | AceFlags.ContainerInherit,
					["AceType"] = AceType.AccessAllowed,
					["Trustee"] = GetTrustee(sid),
				};
			}

			public ACE(Tuple<SecurityIdentifier, FileSystemRights, AccessControlType, PropagationFlags> item)
			{
				// Only InheritOnly maps to object plus container inheritance; any other
				// propagation maps to NoPropagateInherit. Allow gives an allowed ACE and every
				// other type a denied one. Example: (sid, Read, Deny, None) yields AccessMask
				// (int)Read, AceFlags NoPropagateInherit and AceType AccessDenied.
				mo = new ManagementClass(new ManagementPath("Win32_Ace"), null)
				{
					["AccessMask"] = (int)item.Item2,
					["AceFlags"] = item.Item4 == PropagationFlags.InheritOnly ? AceFlags.ObjectInherit | AceFlags.ContainerInherit : AceFlags.NoPropagateInherit,
					["AceType"] = item.Item3 == AccessControlType.Allow ? AceType.AccessAllowed : AceType.AccessDenied,
					["Trustee"] = GetTrustee(item.Item1),
				};
			}

			static ManagementObject GetTrustee(SecurityIdentifier sid)
			{
				// The buffer is sized to BinaryLength so that GetBinaryForm fills it exactly from
				// offset 0.
				var sidArray = new byte[sid.BinaryLength];
				sid.GetBinaryForm(sidArray, 0);
				return new ManagementClass(new ManagementPath("Win32_Trustee"), null)
				{
					["Name"] = "Everyone",
					["SID"] = sidArray
				};
			}
		}

		public sealed class SecurityDescriptor
		{
			internal readonly ManagementObject sd;

			public SecurityDescriptor(params ACE[] ACEs)
			{
				// DACL entries keep the order of the arguments; with no arguments the DACL is an
				// empty array.
				sd = new ManagementClass(new ManagementPath("Win32_SecurityDescriptor"), null)
				{
					["ControlFlags"] = 4, // The security descriptor includes a discretionary access control list (DACL) 0x4  
					["DACL"] = ACEs.Select<ACE, object>(wrapper => wrapper.mo).ToArray()
				};
			}
		}

		internal static string AddCredentialsCallback(string Server)
		{
			return Server;
		}
	}
}

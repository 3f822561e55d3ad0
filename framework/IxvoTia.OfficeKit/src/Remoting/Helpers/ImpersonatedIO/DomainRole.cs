/*
 * Names computer domain roles. Values 0 to 5 follow the WMI Win32_ComputerSystem DomainRole codes,
 * while Unknown (-1) and manual (256) lie outside that range.
 */
using System.DirectoryServices.AccountManagement;
using System.Security.AccessControl;



namespace IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO
{
	public enum DomainRole
	{
		Unknown = -1, StandaloneWorkstation = 0, MemberWorkstation = 1, StandaloneServer = 2, MemberServer = 3,
		BackupDomainController = 4, PrimaryDomainController = 5, manual=256
	}
}

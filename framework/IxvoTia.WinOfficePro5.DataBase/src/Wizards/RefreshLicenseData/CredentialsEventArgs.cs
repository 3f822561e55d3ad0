/*
 * Event data carrying a user name and a password, both set once in the constructor.
 */
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
	class CredentialsEventArgs : EventArgs
	{
		public string Name { get; private set; }
		public string Passwort { get; private set; }
		public CredentialsEventArgs(string Name, string Passwort)
		{
			this.Name = Name;
			this.Passwort = Passwort;
		}
	}
}

using System;
using System.Data.Common;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TSettingsEditorTyp_FixedChoice : INTHardDelNoRelTT
	{
		#region Nested
		/// <summary>
		/// The stored number selects which editor is shown for a setting.
		/// </summary>
		public enum ID : int
		{
			/// <summary>
			/// Reflection Editor (Standard)
			/// </summary>
			Standard= ((int)1),

			/// <summary>
			/// Zeigt wie üblich eine ListBox, benötigt jedoch die Definition unter _Settings.
			/// </summary>
			List= ((int)2),

			/// <summary>
			/// Zeigt eine ListBox wie in 'MailStore' oder 'Hobby Archiv'
			/// </summary>
			Individuell= ((int)3),

		}
		#endregion //Nested
	}
}

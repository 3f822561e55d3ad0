using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;
using System;
using System.Data;

namespace IxvoTia.Wo5.Vorgang {

	public static class VorgangPersistanceHelper {

		/// <summary>
		/// Loest Person(Eigen) und Waehrung aus den Daten im MainRow auf und trägt sie in die globale Settings ein. Zurückgeliefert wird die WaehrungID.
		/// </summary>
		public static int InitGlobalSettingsWithPersistanceData(DataRow MainRow, SettingsDictionaryContainer Settings, out bool IsEigenEqual, out int PersonEigenID, out int WaehrungID, bool AdjustEigenSettings = true, PrintJobPersonEigenFremdHandling PersonEigenFremd = null) {
			IsEigenEqual = InitPersonEigenSettings(MainRow, Settings, out PersonEigenID, AdjustEigenSettings, PersonEigenFremd);
			InitRoundingSettings(MainRow, Settings);
			WaehrungID = InitWaehrungSettings(MainRow, Settings);
			return WaehrungID;
		}

		/// <param name="AdjustSettings">Übernimmt die Person(Eigen) aus dem MainRow in die Settings</param>
		/// <param name="PersonEigenFremd">Behandelt Eigenleistungstabelle falls Target und Source Personen nicht übereinstimme </param>
		public static bool InitPersonEigenSettings(DataRow MainRow, SettingsDictionaryContainer Settings, out int PersonEigenID, bool AdjustSettings = true, PrintJobPersonEigenFremdHandling PersonEigenFremd = null, string FieldName_PersonID_Eigen = "Person(Eigen)") {
			bool IsEigenEqual = true;
			object setValue = MainRow[DataColumnParser.FindColumn(FieldName_PersonID_Eigen, MainRow.Table)];
			bool isInt = setValue is int;
			// The comparison is against the SettingsManager value, not the Settings passed in. A
			// non-int row value, such as DBNull, counts as equal.
			if (isInt && (int)SettingsManager.GetSetting(GlobalSetting.Reference_EigeneDaten) != (int)setValue) {
				IsEigenEqual = false;
			}
			// On a mismatch, all rows of the handler's PersonEigen table are removed.
			if (PersonEigenFremd != null && !IsEigenEqual) {
				PersonEigenFremd.PersonEigen.Rows.Clear();
			}
			// Settings change only when AdjustSettings is true and the row holds an int.
			if (AdjustSettings & isInt) {
				Settings.Customize(GlobalSetting.Reference_EigeneDaten, setValue);
			}
			// This is read back from Settings, so without an int row value it is the existing
			// setting. The cast throws if that setting is not an int.
			PersonEigenID = (int)Settings[GlobalSetting.Reference_EigeneDaten];
			return IsEigenEqual;
		}

		/// <summary>
		/// Rundung vorhandene Settings setzen, oder die Werte aus dem MainRow übernehmen
		/// </summary>
		public static void InitRoundingSettings(DataRow MainRow, SettingsDictionaryContainer Settings, bool ChangeRowIfMissing = true) {
			ArtikelCalculationManager.InitRoundingSettings(Settings, MainRow, ChangeRowIfMissing);
		}

		/// <summary>
		/// Waehrung Einstellungen übernehmen
		/// </summary>
		/// <returns>WaehrungID</returns>
		 public static int InitWaehrungSettings(DataRow MainRow, SettingsDictionaryContainer Settings, string FieldName_Waehrung_FixedChoiceID = "Waehrung", string WaehrungRelationName = "TVorgang_TWaehrung_FixedChoice") {
			object setValue = MainRow[DataColumnParser.FindColumn(FieldName_Waehrung_FixedChoiceID, MainRow.Table)];
			// A non-int value, such as DBNull, leaves the currency settings untouched and returns
			// the current StandardWaehrungID.
			if (setValue is int) {
				if (MainRow.Table.ParentRelations.Contains(WaehrungRelationName)) {
					DataRow parent = MainRow.GetParentRow(WaehrungRelationName);
					// When the relation exists, the symbol and abbreviation come from the parent
					// currency row.
					SettingsManagerHelpers.SetStandardWaehrung(Settings, (int)setValue, parent["Symbol"].ToString(), parent["Kuerzel"].ToString());
				} else {
					SettingsManagerHelpers.SetStandardWaehrung(Settings, (int)setValue);
				}
				return (int)setValue;
			}
			return (int)Settings[GlobalSetting.Reference_Waehrung];
		}
	}
}

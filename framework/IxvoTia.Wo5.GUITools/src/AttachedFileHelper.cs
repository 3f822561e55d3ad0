/*
 * Finds, and creates if needed, the per-record folder for linked files under the shared file
 * folder, returning null with a German error message on failure. The DataRow overload reads the
 * Person, Firma and Nachname columns and forwards them to the main overload. That overload checks
 * the shared root, ensures its "Verknuepfte_Dateien" subfolder, then reuses a folder ending in "_"
 * plus the padded ID or builds a new name.
 */
using System.Data;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Shared;
using System.IO;
// ReSharper disable InconsistentNaming

namespace IxvoTia.Wo5.GUITools
{
	public static class AttachedFileHelper
	{
		public static string GetPathVerknuepfteDateien(
			int masterID,
			string Firma,
			string Nachname,
			out string error)
		{
			string _path_VerknuepfteDateien_Root;
			string _pattern;
			string _path_VerknuepfteDateien_Detail_1M = string.Empty;
			error = null;

			_path_VerknuepfteDateien_Root = PrincipalAccess.SharedFileFolderPath;
			if (string.IsNullOrEmpty(_path_VerknuepfteDateien_Root) || !Directory<OFUser>.Exists(_path_VerknuepfteDateien_Root))
			{
				error = "Es ist ein Fehler bei der Bestimmung des Verknüpfte-Dateien Detailordners aufgetreten.";
				return null;
			}

			_path_VerknuepfteDateien_Root = Path.Combine(PrincipalAccess.SharedFileFolderPath, "Verknuepfte_Dateien");
			// An ID of 42 becomes "00000042", so the search pattern is "*_00000042"; IDs with more
			// than eight digits are not padded.
			_pattern = (masterID)
				.ToString()
				.PadLeft(8, '0');

			if (!Directory<OFUser>.Exists(_path_VerknuepfteDateien_Root)) ensure_Path_VerknuepfteDateien_Root_exists(_path_VerknuepfteDateien_Root);
			// Checked again because the creation attempt above may fail, for example for lack of
			// rights.
			if (!Directory<OFUser>.Exists(_path_VerknuepfteDateien_Root))
			{
				error = "Es ist ein Fehler bei der Bestimmung des Verknüpfte-Dateien Detailordners aufgetreten.";
				return null;
			}

			var _fileNames = Directory<OFUser>.GetDirectories(_path_VerknuepfteDateien_Root, "*_" + _pattern);
			// When several folders match, the first entry GetDirectories returns is used.
			if (_fileNames.Length > 0) _path_VerknuepfteDateien_Detail_1M = _fileNames[0];
			else
			{
				var _detailName = OfficeKitHelpers.ConcatStrings(new[] { Firma, Nachname, _pattern }, "_");

				// Spaces, including any that CleanPathName substitutes, become underscores in the
				// folder name.
				_path_VerknuepfteDateien_Detail_1M = Path.Combine(
					_path_VerknuepfteDateien_Root,
					OfficeKitHelpers.CleanPathName(_detailName, ' ').Replace(" ", "_"));
			}
			// If the root could not be created, null is returned above with an error set; an
			// empty path here is skipped by the check inside.
			ensure_path_VerknuepfteDateien_Detail_exists(_path_VerknuepfteDateien_Detail_1M);
			return _path_VerknuepfteDateien_Detail_1M;
		}

		/// <summary>
		/// Existence checks above run as OFUser, while creation and AddDirectorySecurity run as
		/// OFAdmin.
		/// </summary>
		private static void ensure_Path_VerknuepfteDateien_Root_exists(string Path_VerknuepfteDateien_Root)
		{
			if (OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(Path_VerknuepfteDateien_Root)) OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<AttachedFilesRights>(Path_VerknuepfteDateien_Root);
		}

		private static bool ensure_path_VerknuepfteDateien_Detail_exists(string _path_VerknuepfteDateien_Detail)
		{
			// An empty path creates nothing and returns false.
			if (_path_VerknuepfteDateien_Detail != string.Empty)
			{
				if (OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(_path_VerknuepfteDateien_Detail)) OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<AttachedFilesRights>(_path_VerknuepfteDateien_Detail);
				return true;
			}
			return false;
		}

		public static string GetPathVerknuepfteDateien(DataRow fremdRow, out string error)
		{
			var _masterIDFIndex = DataColumnParser.FindColumn("Person", fremdRow.Table);
			var _firmaIdx = DataColumnParser.FindColumn("Firma", fremdRow.Table);
			var _nachnameIdx = DataColumnParser.FindColumn("Nachname", fremdRow.Table);

			// The cast requires the Person column to hold a boxed int.
			return AttachedFileHelper.GetPathVerknuepfteDateien((int)fremdRow[_masterIDFIndex], fremdRow[_firmaIdx].ToString(), fremdRow[_nachnameIdx].ToString(), out error);
		}
	}

}

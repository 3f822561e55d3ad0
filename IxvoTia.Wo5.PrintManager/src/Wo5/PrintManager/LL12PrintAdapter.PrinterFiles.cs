/*
 * Manages the temporary files of a ListLabel12 print session and the printer settings kept for
 * each report. CreateTempFiles writes the report, preview and printer files into a session folder
 * named after the engine handle, or opens the designer when no report exists. RefreshPreviewFile
 * wraps it with variable definition, sketch creation, storing and cleanup.
 * StorePrinterTempFilesImp reads printer settings out of a printer file through the native engine
 * and serializes them into several per-printer folders, and GetPrinterSettings reads them back.
 * Shared state is LL.AutoDesignerFile, Setup and Page, and folder names all come from
 * GetPrinterFileFolder.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.Wo5.Constants;
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Memento;
using OKListLabel = IxvoTia.Wo5.PrintManager.OKListLabel;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.Wo5.PrintManager
{
	internal sealed partial class LL12PrintAdapter : KITDisposableMarshalByRefObject, IPrintAdapter, IKitServiceService, IPrintServiceInfos, IPlugin, IPluginEqualityHandling, IKitLifetimeHandling, IWin32Window, ILlPrintAdapter<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject>, IDisposable
	{
		/// <summary>
		/// Does nothing when the printer file is absent. Slot 0 goes to files suffixed 'A' and slot
		/// 1 to files suffixed 'F', each only when the matching target format is set. The
		/// target-format folder and the last-used folder are overwritten, while the default folder
		/// is written only if no file exists there yet.
		/// </summary>
		private void StorePrinterTempFilesImp(string PrinterFile, string StorageName)
		{
			if (File.Exists(PrinterFile) == false)
				return;

			// For a printer file "...\Storage\Temp(5)\PrintSession.lsp", the base directory is
			// "...\Storage", the folder that also holds the per-printer folders.
			string BaseDir = GetStorageBaseDirectory(PrinterFile);
			string TempAndFirstStoragePath = Path.Combine(BaseDir, GetPrinterFileFolderFirst());
			string TempAndAllStoragePath = Path.Combine(BaseDir, GetPrinterFileFolderAll());
			string LastUsedPath = Path.Combine(BaseDir, GetLastUsedPrinterFileFolder());
			string DefaultPath = Path.Combine(BaseDir, GetDefaultPrinterFileFolder());

			// The existence check above means this array is non-null and has two entries, but
			// either entry may still be null.
			PrinterSettings[] NPSs = GetPrinterSettingsFromPrinterFile(PrinterFile);
			if (NPSs[0] != null && _Setup.TargetFormat != null)
			{
				string NameA = StorageName + 'A';
				SavePrinterSetting(NPSs[0], Path.Combine(TempAndAllStoragePath, NameA), true);
				SavePrinterSetting(NPSs[0], Path.Combine(LastUsedPath, NameA), true);
				SavePrinterSetting(NPSs[0], Path.Combine(DefaultPath, NameA), false);
			}
			if (NPSs[1] != null && _Setup.TargetFormatFirst != null)
			{
				string NameF = StorageName + 'F';
				SavePrinterSetting(NPSs[1], Path.Combine(TempAndFirstStoragePath, NameF), true);
				SavePrinterSetting(NPSs[1], Path.Combine(LastUsedPath, NameF), true);
				SavePrinterSetting(NPSs[1], Path.Combine(DefaultPath, NameF), false);
			}
		}
		/// <summary>
		/// Returns null when the file is missing, otherwise a two-slot array whose positions come
		/// from PrinterIndexMap. Preview is tried first and DefaultOff only if Preview fails, so at
		/// most one of them fills a slot. A fresh PrinterSettings is used for each attempt because
		/// a failed read can still have changed the object's printer name.
		/// </summary>
		private PrinterSettings[] GetPrinterSettingsFromPrinterFile(string PrinterFile)
		{
			if (File.Exists(PrinterFile))
			{
				var PSs = new PrinterSettings[2];

				var S = new PrinterSettings();
				if (LlGetPrinterFromPrinterFile(Setup.ProjectType, PrinterFile, global::evrilix.ListLabel12.LlPrinterIndex.Preview, S))
					PSs[PrintSetupDialog.SetupDialogLogic<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject>.PrinterIndexMap(global::evrilix.ListLabel12.LlPrinterIndex.Preview)] = S;
				else
				{
					S = new PrinterSettings();
					if (LlGetPrinterFromPrinterFile(Setup.ProjectType, PrinterFile, global::evrilix.ListLabel12.LlPrinterIndex.DefaultOff, S))
						PSs[PrintSetupDialog.SetupDialogLogic<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject>.PrinterIndexMap(global::evrilix.ListLabel12.LlPrinterIndex.DefaultOff)] = S;
				}

				S = new PrinterSettings();
				if (LlGetPrinterFromPrinterFile(Setup.ProjectType, PrinterFile, global::evrilix.ListLabel12.LlPrinterIndex.Default, S))
					PSs[PrintSetupDialog.SetupDialogLogic<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject>.PrinterIndexMap(global::evrilix.ListLabel12.LlPrinterIndex.Default)] = S;

				return PSs;
			}
			return null;
		}

		/// <summary>
		/// Skips null or invalid settings. An existing file is deleted and rewritten only when
		/// overwrite is true, otherwise it is kept unchanged. Serialization runs inside a rights
		/// session on the target path and as the OFAdmin identity.
		/// </summary>
		private void SavePrinterSetting(PrinterSettings PSettings, string Path, bool overwrite)
		{
			if (PSettings != null && PSettings.IsValid)
			{
				if (ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Exists(Path))
				{
					if (overwrite == true)
						ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Delete(Path);
					else
						return;
				}

				using (FileAccessRightsSession<AccessInfo<PrintManagerRights>>.New<ImpersonatedIO.OFAdmin>(Path, true, false, null))
				{
					ImpersonatedIO.ImpersonatedIOExtensions.InvokeAs<ImpersonatedIO.OFAdmin>(new Action(() => {
						new PrinterSettingContainer(PSettings).SerializeToDisk(Path);
					}));
				}
			}
		}
		/// <summary>
		/// Removes both the 'A' and 'F' default-folder entries for the storage name, using the same
		/// base directory and folder naming as StorePrinterTempFilesImp.
		/// </summary>
		internal void DeleteDefaultPrinterStorage(string PrinterFile, string StorageName)
		{
			var DefaultPath = Path.Combine(Path.Combine(GetStorageBaseDirectory(PrinterFile), GetDefaultPrinterFileFolder()), StorageName);
			var DFA = DefaultPath + 'A';
			var DFF = DefaultPath + 'F';
			if (File.Exists(DFF))
				File.Delete(DFF);
			if (File.Exists(DFA))
				File.Delete(DFA);
		}

		private string GetStorageBaseDirectory(string PrinterFile)
		{
			return Path.GetDirectoryName(Path.GetDirectoryName(PrinterFile));
		}

		public event LlPrintAdapterStatic<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject>.GetReportExtHandler GetReportExt;
		/// <summary>
		/// Without subscribers it returns false with Report null, so the caller falls back to
		/// loading the report itself.
		/// </summary>
		private bool OnGetReportExt(out LLReportContainerBase Report)
		{
			Report = null;
			if (GetReportExt == null) return false;
			return GetReportExt.Invoke(this, out Report);
		}

		/// <summary>
		/// Returns false whenever CreateTempFiles does, including the designer path. The finally
		/// block removes the session temp files even when sketch creation or storing throws.
		/// </summary>
		internal bool RefreshPreviewFile(bool RaiseFileEvents)
		{
			bool Res = false;
			if (CreateTempFiles(RaiseFileEvents))
			{
				try
				{
					LL_DefineVariables(null, null);
					LL.Core.LlCreateSketch(Setup.ProjectType, LL.AutoDesignerFile);
					Res = StoreTempFiles(false, true, RaiseFileEvents);
					return Res;
				}
				finally
				{
					RemoveTempFiles(RaiseFileEvents);
				}
			}
			else
				return Res;
		}
		/// <summary>
		/// Clears files left over from an earlier session before building new ones. The base name
		/// depends on the engine handle, so a changed handle switches LL.AutoDesignerFile and
		/// triggers a second cleanup.
		/// </summary>
		private bool CreateTempFiles(bool RaiseFileEvents)
		{
			if (string.IsNullOrEmpty(LL.AutoDesignerFile) == false)
				RemoveTempFiles(RaiseFileEvents);

			string NeedAutoDesignerFile = GetBaseTempFileName();
			if (NeedAutoDesignerFile.Equals(LL.AutoDesignerFile) == false)
			{
				LL.AutoDesignerFile = NeedAutoDesignerFile;
				RemoveTempFiles(RaiseFileEvents);
			}
			// The last extension character is replaced: for "PrintSession.lst" the preview file is
			// "PrintSession.lsv" and the printer file "PrintSession.lsp".
			string PrefixName = NeedAutoDesignerFile.Substring(0, NeedAutoDesignerFile.Length - 1);
			string PreviewFile = PrefixName + 'v';
			string PrinterFilePath = PrefixName + 'p';

			var PageName = Path.Combine(GetTempSessionPath(), "Page" + Path.GetExtension(NeedAutoDesignerFile));
			LLReportContainerBase LL12Report;
			// With RaiseFileEvents the report can come from a GetReportExt handler, and in that
			// case no page file is written. Otherwise the report is loaded by name and the page
			// report is written to "Page.<ext>" in the session folder, and an empty or missing
			// page report throws.
			if (RaiseFileEvents == false || OnGetReportExt(out LL12Report) == false)
			{
				LL12Report = GetReport(Setup.ReportName);

				using (var PageFile = FileAccessRightsSession<PrintManagerSessionAccessInfo>.New<ImpersonatedIO.OFAdmin>(PageName, true, false, null))
				{
					Page = GetPageReport(_Setup.ProjectType);
					if (Page == null || Page.ReportFile == null || Page.ReportFile.Length == 0)
						throw new Exception("Zuerst Briefpapier erstellen, dann drucken!");
					File.WriteAllBytes(PageFile.File, Page.ReportFile);
				}
			}

			// No report exists: unless PrintMode is the -1 value, the user is asked to create one
			// and any answer but Yes aborts. The designer then runs with rights sessions held on
			// all three files, its result is stored and the temp files are removed. Returning
			// false tells the caller that nothing is ready to print.
			if (LL12Report == null)
			{
				if (Setup.PrintMode != (global::evrilix.ListLabel12.LlPrintMode)(-1))
				{
					if (System.Windows.Forms.MessageBox.Show(MeldungsBesitzer, "Angeforderter Bericht existiert nicht. Soll er erstellt werden?", "Druckbericht Fehler", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Error) != System.Windows.Forms.DialogResult.Yes)
						throw new IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.AbortException();
				}

				using (FileAccessRightsSession<PrintManagerSessionAccessInfo>.New<ImpersonatedIO.OFAdmin>(NeedAutoDesignerFile, true, false, null))
				using (FileAccessRightsSession<PrintManagerSessionAccessInfo>.New<ImpersonatedIO.OFAdmin>(PreviewFile, true, false, null))
				using (FileAccessRightsSession<PrintManagerSessionAccessInfo>.New<ImpersonatedIO.OFAdmin>(PrinterFilePath, true, false, null))
				{
					DesignerProhibits();
					Done_LL_DefineVariables = false;
					LL.Core.LlPreviewSetTempPath(EnsureTempOutputPath());
					LL.Design();
				}

				StoreTempFiles(true, RaiseFileEvents);
				RemoveTempFiles(RaiseFileEvents);

				return false;
			}
			else
			{
				// A report exists: its project and preview bytes are written to the session files.
				using (var BaseFile = FileAccessRightsSession<PrintManagerSessionAccessInfo>.New<ImpersonatedIO.OFAdmin>(NeedAutoDesignerFile, true, false, null))
					File.WriteAllBytes(NeedAutoDesignerFile, LL12Report.ReportFile);

				using (var PrevFile = FileAccessRightsSession<PrintManagerSessionAccessInfo>.New<ImpersonatedIO.OFAdmin>(PreviewFile, true, false, null))
					File.WriteAllBytes(PreviewFile, LL12Report.PreviewFile);

				// Export mode skips the printer file and printer settings. When both settings are
				// present, the first-page settings go to the Default index and the others to
				// Preview. When only the main settings exist, they go to DefaultOff. This matches
				// the indexes GetPrinterSettingsFromPrinterFile reads back.
				if (Setup.PrintMode != global::evrilix.ListLabel12.LlPrintMode.Export)
				{
					using (var PrintFile = FileAccessRightsSession<PrintManagerSessionAccessInfo>.New<ImpersonatedIO.OFAdmin>(PrinterFilePath, true, false, null))
					{
						if (LL12Report.PrinterFile != null && LL12Report.PrinterFile.Length > 0)
							File.WriteAllBytes(PrinterFilePath, LL12Report.PrinterFile);
					}
					var DPS = Setup.PrinterSettings as PrinterSettings;
					var AS = Setup.PrinterSettingsFirst as PrinterSettings;

					if (DPS != null)
					{
						if (AS != null)
						{
							LL.Core.LlSetPrinterInPrinterFile(Setup.ProjectType, NeedAutoDesignerFile, global::evrilix.ListLabel12.LlPrinterIndex.Default, AS);
							LL.Core.LlSetPrinterInPrinterFile(Setup.ProjectType, NeedAutoDesignerFile, global::evrilix.ListLabel12.LlPrinterIndex.Preview, DPS);
						}
						else
							LL.Core.LlSetPrinterInPrinterFile(Setup.ProjectType, NeedAutoDesignerFile, global::evrilix.ListLabel12.LlPrinterIndex.DefaultOff, DPS);
					}
				}

				LL.Core.LlPreviewSetTempPath(EnsureTempOutputPath());
				return true;
			}
		}

		public string LlPrintGetProjectParameter(string parameter, bool evaluated)
		{
			// Uses the native two-call pattern: the first call passes a null buffer to obtain the
			// required size, and the second fills the buffer.
			int hLlJob = LL.Core.Handle;
			uint bufferSize = 0;

			int bufSize;
			// Without the native engine (cull12.dll, e.g. under Mono) the engine object itself holds
			// the project parameters.
			try { bufSize = _LlPrintGetProjectParameter(hLlJob, parameter, evaluated ? 1 : 0, null, 0, ref bufferSize); }
			catch (DllNotFoundException) { return LL.Core.LlPrintGetProjectParameter(parameter, evaluated); }
			Char[] buf = new char[bufSize];
			if (_LlPrintGetProjectParameter(hLlJob, parameter, evaluated ? 1 : 0, buf, bufSize, ref bufferSize) == 0)
			{
				StringBuilder sb = new StringBuilder();
				// The last character is dropped as the terminator, and Math.Max keeps a
				// zero-length buffer from producing a negative count. A nonzero result from the
				// second call yields null.
				sb.Append(buf, 0, Math.Max(0, buf.Length - 1));
				return sb.ToString();
			}
			return null;
		}

		/// <summary>
		/// Queries the sizes of the printer name and the DEVMODE block first, then fetches both
		/// into a char array and unmanaged memory. The memory is always freed in finally. Returns
		/// true only when the native call succeeds and the named printer is valid, after the
		/// DEVMODE has been applied to both the printer settings and the default page settings.
		/// </summary>
		private bool LlGetPrinterFromPrinterFile(global::evrilix.ListLabel12.LlProject projectType, string projectFile, global::evrilix.ListLabel12.LlPrinterIndex printerIndex, PrinterSettings printerSettings)
			{
			uint size = 0;
			uint size2 = 0;
			_LlGetPrinterFromPrinterFile(LL.Core.Handle, (int)projectType, projectFile, (int)printerIndex, null, ref size, IntPtr.Zero, ref size2);
			char[] name = new char[size];
			IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)size2);
			try
			{
				if (_LlGetPrinterFromPrinterFile(LL.Core.Handle, (int)projectType, projectFile, (int)printerIndex, name, ref size, ptr, ref size2) == 0)
				{
					string printerName = new StringBuilder().Append(name, 0, name.Length - 1).ToString();
					printerSettings.PrinterName = printerName;
					if (printerSettings.IsValid)
					{
						printerSettings.SetHdevmode(ptr);
						printerSettings.DefaultPageSettings.SetHdevmode(ptr);
						return true;
					}
				}
			}
			finally
			{
				System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the stored-settings path without a temp session. For report "Invoice" and
		/// extension "lst", the file name is "Invoice.lsp", read as "Invoice.lspA" and
		/// "Invoice.lspF". Returns a two-element array in that order, and an element is null when
		/// its file is missing.
		/// </summary>
		public object GetPrinterSettings(string Printer, string KitType, global::evrilix.ListLabel12.LlPrintMode llPrintMode, string ExportPlugin, global::evrilix.ListLabel12.LlProject ProjectType)
		{
			string P1 = GetPrinterFileFolder(llPrintMode, Printer, ExportPlugin);
			string Path1 = Path.Combine(Path.Combine(IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetAssemblyStorageFolder(GetType().Assembly)), P1);
			string NewT = GetFileExtension(ProjectType);
			string P2 = new StringBuilder().Append(Setup.ReportName).Append('.').Append(NewT, 0, NewT.Length - 1).Append('p').ToString();
			P2 = OfficeKitHelpers.ReplaceInvalidPathCharacters(P2, false);
			string P3 = Path.Combine(Path1, P2);

			return new PrinterSettings[]
			{
				ReadPrinterSetting(P3 + 'A'),
				ReadPrinterSetting(P3 + 'F')
			};
		}

		/// <summary>
		/// Returns null both when the file is absent and when its content does not deserialize to a
		/// PrinterSettingContainer.
		/// </summary>
		private PrinterSettings ReadPrinterSetting(string Path)
		{
			PrinterSettingContainer P = null;
			if (File.Exists(Path))
				P = Memento.Deserializer.FromDisk(Path, false) as PrinterSettingContainer;

			if (P == null)
				return null;

			return P.PS;
		}
		/// <summary>
		/// The four helpers differ only in the printer part of the folder name: the last-used and
		/// default constants, or the main and first-page target formats.
		/// </summary>
		private string GetLastUsedPrinterFileFolder()
		{
			return GetPrinterFileFolder(Setup.PrintMode, LASTPRINTER, Setup.ExportPlugin);
		}
		private string GetDefaultPrinterFileFolder()
		{
			return GetPrinterFileFolder(Setup.PrintMode, DEFAULTPRINTER, Setup.ExportPlugin);
		}
		private string GetPrinterFileFolderAll()
		{
			return GetPrinterFileFolder(Setup.PrintMode, Setup.TargetFormat, Setup.ExportPlugin);
		}
		private string GetPrinterFileFolderFirst()
		{
			return GetPrinterFileFolder(Setup.PrintMode, Setup.TargetFormatFirst, Setup.ExportPlugin);
		}
		/// <summary>
		/// Builds "{owner}/{printer}({mode}_{plugin})". A negative mode becomes Normal, and an
		/// empty printer or plugin becomes "$". For example, owner "U", printer "HP", mode Export
		/// and no plugin give "U/HP(Export_$)" before invalid characters are replaced.
		/// </summary>
		private string GetPrinterFileFolder(global::evrilix.ListLabel12.LlPrintMode Mode, string Printer, string Plugin)
		{
			return OfficeKitHelpers.ReplaceInvalidPathCharacters(string.Format("{3}/{1}({0}_{2})", Mode >= 0 ? Mode.ToString() : global::evrilix.ListLabel12.LlPrintMode.Normal.ToString(), string.IsNullOrEmpty(Printer) ? "$" : Printer, string.IsNullOrEmpty(Plugin) ? "$" : Plugin, PrintJobInfos.PrintJobOwner), false);
		}
		/// <summary>
		/// Gives "&lt;storage&gt;\Temp(&lt;handle&gt;)\PrintSession.&lt;ext&gt;", so each engine
		/// handle gets its own session folder.
		/// </summary>
		private string GetBaseTempFileName()
		{
			string Ext = GetFileExtension(LL.AutoProjectType);
			return Path.Combine(Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetAssemblyStorageFolder(GetType().Assembly)), string.Format("{0}({1})\\{2}.{3}", "Temp", LL.Core.Handle, "PrintSession", Ext));
		}
		private string GetTempOutputPath()
		{
			return Path.Combine(GetTempSessionPath(), "OUTPUT");
		}
		/// <summary>
		/// Prefers the folder of the current designer file and otherwise derives it from the
		/// handle-based name, so both point to the same place once CreateTempFiles has set the
		/// file.
		/// </summary>
		private string GetTempSessionPath()
		{
			if (String.IsNullOrEmpty(LL.AutoDesignerFile) == false)
				return Path.GetDirectoryName(LL.AutoDesignerFile);
			else
				return Path.GetDirectoryName(GetBaseTempFileName());
		}

		/// <summary>
		/// Project types other than Card, Label and List fall back to "LLProj".
		/// </summary>
		private string GetFileExtension(global::evrilix.ListLabel12.LlProject llProject)
		{
			switch (llProject)
			{
				case (global::evrilix.ListLabel12.LlProject.Card):
					return "crd";
				case (global::evrilix.ListLabel12.LlProject.Label):
					return "lbl";
				case (global::evrilix.ListLabel12.LlProject.List):
					return "lst";
				default:
					return "LLProj";
			}
		}

		/// <summary>
		/// Creates the OUTPUT folder under the session folder without impersonation. Session rights
		/// are added only when EnsureDirectoryExists reports true, and the path is returned either
		/// way.
		/// </summary>
		private string EnsureTempOutputPath()
		{
			string TempOutputPath = GetTempOutputPath();

			if (OfficeKitHelpers<ImpersonatedIO.NoImpersonation>.EnsureDirectoryExists(TempOutputPath, null))
				OfficeKitHelpers<ImpersonatedIO.NoImpersonation>.AddDirectorySecurity<PrintManagerSessionRights>(TempOutputPath);
			return TempOutputPath;
		}
	}
}

/*
 * Migrates a stored letterhead report container ("Briefpapier") from an older layout version to
 * the version of the container it is called on. Layout values the old file holds as formulas are
 * moved into the container's typed properties. The old user-variable block is merged with the
 * current one, and Condition lines in the old file's header section are rewritten. A copy of the
 * page is taken before migration. It is restored into the caller's reference if migration throws,
 * and written to a backup file if migration succeeds. CodePullupHelper splits a report file into a
 * header, a user-variable block and a tail, and then renders them back to bytes.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.RemoteLoader;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Security;
using System.Diagnostics;
using System.Text.RegularExpressions;
using evrilix.ListLabel12;

namespace IxvoTia.Wo5.PrintManager
{
    internal sealed partial class LL12PrintAdapter
    {
        internal sealed partial class ReportContainer
            : LLReportContainerBase
        {
            /// <summary>
            /// Runs the migration on Page, with this container acting as the current template. Page
            /// is passed by ref so that the caller's variable can be swapped back to the
            /// pre-migration copy if the migration throws. Returns false when no migration was
            /// done, and true otherwise.
            /// </summary>
            internal bool VersionPullUp(ref LLReportContainerBase Page)
            {
                // The copy is taken before any change, so it holds the old state both for the
                // rollback below and for the backup file.
                LLReportContainerBase SafetyCopy = Page.Copy();
                bool Result = false;
                try
                {
                    // The double cast fails with InvalidCastException when Page is not a
                    // ReportContainer; that exception goes through the catch below like any other.
                    Result = VersionPullUpImp((ReportContainer)(object)Page);
                }
                catch (Exception Ex) 
                {
                    // Puts the untouched copy back into the caller's reference and rethrows, so
                    // the caller never keeps a half-migrated page.
                    Page = SafetyCopy;
                    throw;
                }
                // The backup is written only after a successful migration, and it holds the old
                // state (SafetyCopy), not the migrated one.
                if (Result)
                {
                    DateTime now = DateTime.Now;
                    // Only format arguments 1 and 2 are used, so the name is built from the short
                    // date and short time alone, with '.' and ':' turned into '_'. A date of
                    // "a.b.c" and a time of "h:m" give "a_b_c_h_m.backup".
                    string backupfilename = string.Format("{1}_{2}.backup", "List", now.ToShortDateString().Replace(".", "_"), now.ToShortTimeString().Replace(":", "_"));
                    // The file goes into a "BriefpapierBackup" subfolder of the shared file
                    // folder.
                    string backupfile = Path.Combine(PrincipalAccess.SharedFileFolderPath, "BriefpapierBackup/" + backupfilename);
                    // Opens a file-rights session for OFAdmin on the backup path, then performs
                    // the disk write inside InvokeAs<OFAdmin>, so both the rights and the write
                    // use that identity; the session is disposed after the write.
                    using (FileAccessRightsSession<AccessInfo<PrintManagerRights>> S = FileAccessRightsSession<AccessInfo<PrintManagerRights>>.New<OFAdmin>(backupfile, true, true, null))
                        ImpersonatedIOExtensions.InvokeAs<OFAdmin>(
                            delegate()
                            {
                                SafetyCopy.SerializeToDisk(S.File);
                            }
                            );
                }
                // The return value is the result of VersionPullUpImp; when that is true, the
                // backup write must have finished before this line is reached.
                return Result;
            }
            /// <summary>
            /// Does the actual migration. It fills zero layout values for unversioned pages and
            /// merges the user variables of this.ReportFile into Page.ReportFile. It collects logo
            /// size values and checks that they agree, rewrites the header section through
            /// BriefPapierStartLinePullup, and stamps Page with this container's version. This
            /// container supplies the defaults and the target version; Page is the one that
            /// changes.
            /// </summary>
            private bool VersionPullUpImp(ReportContainer Page)
            {
                // A negative comparison result ends the method here with false, before Page is
                // touched, so VersionPullUp writes no backup.
                if (CompareToLatestVersion() <= -1)
                    return false;
                // The version key has the form "Major:Minor:Build", e.g. "1:0:13". The same string
                // is later handed to ChangeStart, which picks the header rewrites from it.
                string OldV = string.Format("{0}:{1}:{2}", Page.MajorVersion, Page.MinorVersion, Page.BuildVersion);
                switch (OldV)
                {
                    // An unversioned page takes this container's value for every layout size that
                    // is still 0, so an old value of 0 cannot be told apart from "not set".
                    case "0:0:0":
                        // Keine Layout-Variablen übernommen
                        Page.LogoAutomaticSize = this.LogoAutomaticSize;
                        // The self-assignments pass the current values through the property
                        // setters, the same way EnsureAllValuesInDictionary does.
                        Page.LogoOben = Page.LogoOben;
                        Page.LogoRechts = Page.LogoRechts;
                        Page.AbsBreite = Page.AbsBreite == 0 ? this.AbsBreite : Page.AbsBreite;
                        Page.AbsHoehe = Page.AbsHoehe == 0 ? this.AbsHoehe : Page.AbsHoehe;
                        Page.AbsOben = Page.AbsOben == 0 ? this.AbsOben : Page.AbsOben;
                        Page.AbsRechts = Page.AbsRechts == 0 ? this.AbsRechts : Page.AbsRechts;
                        Page.EmpBreite = Page.EmpBreite == 0 ? this.EmpBreite : Page.EmpBreite;
                        Page.EmpHoehe = Page.EmpHoehe == 0 ? this.EmpHoehe : Page.EmpHoehe;
                        Page.EmpLinks = Page.EmpLinks == 0 ? this.EmpLinks : Page.EmpLinks;
                        Page.EmpOben = Page.EmpOben == 0 ? this.EmpOben : Page.EmpOben;
                        Page.BorderLeft = Page.BorderLeft;
                        Page.BorderTop = Page.BorderTop;
                        Page.BorderRight = Page.BorderRight;
                        Page.BorderBottom = Page.BorderBottom;
                        Page.ObererRandAbSeite2 = Page.ObererRandAbSeite2 == 0 ? 0 : Page.ObererRandAbSeite2;
                        Page.FaltUndLochermarkierungen = Page.FaltUndLochermarkierungen;
                        Page.LinieStaerkeDick = Page.LinieStaerkeDick;
                        Page.LinieStaerkeDuenn = Page.LinieStaerkeDuenn;
                        // This recomputes the flag set from this container two lines up: automatic
                        // logo size becomes true only when both logo width and logo height are 0.
                        // The check runs before those two values are filled from defaults below.
                        Page.LogoAutomaticSize = Page.LogoBreite == 0 && Page.LogoHoehe == 0;
                        Page.LogoBreite = Page.LogoBreite > 0 ? Page.LogoBreite : this.LogoBreite;
                        Page.LogoHoehe = Page.LogoHoehe > 0 ? Page.LogoHoehe : this.LogoHoehe;
                        Page.LogoOben = Page.LogoOben == 0 ? this.LogoOben : Page.LogoOben;
                        Page.LogoRechts = Page.LogoRechts == 0 ? this.LogoRechts : Page.LogoRechts;
                        break;
                    // The listed versions need no property changes and go straight to the variable
                    // merge below.
                    case "1:0:9":
                        // Die Variablen wurden in ein anderes Report gepullt, bis 1:0:10 klein geschrieben
                        // ab 1:0:13 spielt das keine Rolle mehr, deshalb: Keine Pullups
                        break;
                    case "1:0:12":
                        // Es wurden keine neuen Settinsg variablen eingeführt. Und es scheint auch kein
                        // von deneroptimierten Layout betroffen zu sein. Aber sicher ist sicher => Keine Pullups
                        break;
                    case "1:0:13":
                        // s.o.: Keine Pullups, da LL12 keine neuen Layoutvariablen im UserFieldBlock hat.
                        break;
                    default:
                        break;
                }

                // Both files are parsed into header, variable block and tail. Only PageData is
                // rendered back; CurrentPageData is read only for its variables.
                CodePullupHelper CurrentPageData = new CodePullupHelper(this.ReportFile);
                CodePullupHelper PageData = new CodePullupHelper(Page.ReportFile);
                // Collects the logo width, height and autosize values found during the merge. The
                // first value seen for each one becomes the override; a later value that differs
                // marks the set as inconsistent.
                LogoSetupHelper LogoSetup = new LogoSetupHelper();

                // Each variable of the current template is either added to the old page or
                // compared with its old counterpart, so the old page ends up holding every current
                // variable name.
                foreach (CodePullupHelper.VariableInfo VI in CurrentPageData.VariableInfos.Values)
                {
                    CodePullupHelper.VariableInfo OldVI;
                    // The old page has no variable of this name.
                    if (!PageData.VariableInfos.TryGetValue(VI.Name, out OldVI))
                    {
                        // The current definition is added as is. The logo names are also recorded
                        // with their New_ flag, which allows a later old value of the same kind to
                        // become the override even though the list already exists.
                        PageData.VariableInfos.Add(VI.Name, VI);
                        switch (VI.Name)
                        {
                            // Wir haben in diesem Pullup Logo-Höhe und -Breite
                            // ab Version 1:0:18 die leicht veränderten Formeln, um
                            // bei proportional skalierter Höhe oder Breite einen negativen
                            // Wert zu detektieren.
                            // Da wir die Automatische Groesse neu einführen und vorher
                            // eine 0 in Höhe oder Breite die autom. Skalierung veranlasst
                            // haben, müssen wir nun alle 3 Werte neu einführen.
                            // => Pullup erzwingen
                            // Aber: Es muss im Query-Handling sichergestellt sein, dass die
                            // Skalierung von Logo-Breite etc. abhängig von Autosize sind.
                            case "Logo_Höhe":
                                LogoSetup.New_LogoHoehe = true;
                                if (LogoSetup.LogoHoeheInfo == null)
                                    LogoSetup.LogoHoeheInfo = new List<CodePullupHelper.VariableInfo>();
                                LogoSetup.LogoHoeheInfo.Add(VI);
                                break;
                            case "Logo_Breite":
                                LogoSetup.New_LogoBreite = true;
                                if (LogoSetup.LogoBreiteInfo == null)
                                    LogoSetup.LogoBreiteInfo = new List<CodePullupHelper.VariableInfo>();
                                LogoSetup.LogoBreiteInfo.Add(VI);
                                break;
                            case "Logo_Automatische_Groesse":
                                LogoSetup.New_LogoAutoSize = true;
                                if (LogoSetup.LogoAutoSize == null)
                                    LogoSetup.LogoAutoSize = new List<CodePullupHelper.VariableInfo>();
                                LogoSetup.LogoAutoSize.Add(VI);
                                break;
                        }
                    }
                    else
                    {
                        OldVI.Number = VI.Number; // Secure the current Number Ordering (the order in which the lines are written to the file)
                        // Nothing happens when the trimmed formulas are equal. The old formula,
                        // and any layout value it carries, then stays as it is.
                        if (!string.Equals(OldVI.Formula.Trim(), VI.Formula.Trim()))
                        {
                            // The value returned by Replace is not assigned, so VI.Formula is the
                            // same after this line.
                            VI.Formula.Trim().Replace("Global.Einstellungen.", null);
                            // The trimmed new formula is matched against the VarName_ constants. A
                            // match reads the old formula as a typed value and stores it in Page,
                            // replaces the old formula with the new one, and uses continue to skip
                            // the name-based switch below.
                            switch (VI.Formula.Trim())
                            {
                                // Layoutvariablen:
                                // Immer dann sicherstellen, ob es inkonsitente Formeln gibt, wenn wir selber welche kennen.
                                // Bei Stringvariablen oder gar keinen Layoutvariablen einfach die neue übernehmen.
                                // Hinweis: Die Reihenfolge der variablen in der Formel hat keine Bedeutung und könnte von
                                // der Reihenfolge im Switch oder der Definition von VI.Name abweichen.
                                case VarName_LogoAutomaticSize:
                                    {
                                        bool Newest;
                                        // An old formula that is not a literal true or false skips
                                        // the logo bookkeeping; the old formula is still replaced
                                        // below.
                                        if (bool.TryParse(OldVI.Formula.Trim(), out Newest))
                                        {
                                            // No list yet means no value of this kind has been
                                            // seen, so this old value becomes the override.
                                            if (LogoSetup.LogoAutoSize == null)
                                            {
                                                    LogoSetup.LogoAutoSize = new List<CodePullupHelper.VariableInfo>();
                                                    LogoSetup.LogoAutoSize.Add(OldVI);
                                                    LogoSetup.GUILogoAutoSize_override = Newest;
                                            }
                                            else if (!LogoSetup.GUILogoAutoSize_override.HasValue && LogoSetup.New_LogoAutoSize)
                                            {
                                                LogoSetup.LogoAutoSize.Add(OldVI);
                                                LogoSetup.GUILogoAutoSize_override = Newest;
                                            }
                                            else if (LogoSetup.GUILogoAutoSize_override.HasValue && LogoSetup.GUILogoAutoSize_override != Newest)
                                            {
                                                LogoSetup.Inkonsistent = true;
                                                if (Loader.PublicTrace.TraceWarning)
                                                    Trace.WriteLine("LogoAutosize in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                            }
                                        }
                                        // In every branch of this case the old formula is replaced
                                        // with the new one.
                                        OldVI.Formula = VI.Formula;
                                        continue;
                                    }
                                case VarName_LogoBreite:
                                    {
                                        float Newest;
                                        // Invariant culture is used so that "12.6" reads with a
                                        // dot as separator on any machine. NumberStyles.Any also
                                        // accepts thousands separators and currency symbols.
                                        if (float.TryParse(OldVI.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out Newest))
                                        {
                                            // Math.Round rounds to even by default: 12.6 becomes
                                            // 13, 12.5 becomes 12, and 13.5 becomes 14. The
                                            // override is compared as this integer.
                                            int NewestAsInt = (int)Math.Round(Newest);
                                            if (LogoSetup.LogoBreiteInfo == null)
                                            {
                                                    LogoSetup.LogoBreiteInfo = new List<CodePullupHelper.VariableInfo>();
                                                    LogoSetup.LogoBreiteInfo.Add(OldVI);
                                                    LogoSetup.GUILogoBreite_override = NewestAsInt;
                                            }
                                            else if (!LogoSetup.GUILogoBreite_override.HasValue && LogoSetup.New_LogoBreite)
                                            {
                                                LogoSetup.LogoBreiteInfo.Add(OldVI);
                                                LogoSetup.GUILogoBreite_override = NewestAsInt;
                                            }
                                            else if (LogoSetup.GUILogoBreite_override.HasValue && LogoSetup.GUILogoBreite_override != NewestAsInt)
                                            {
                                                LogoSetup.Inkonsistent = true;
                                                if (Loader.PublicTrace.TraceWarning)
                                                    Trace.WriteLine("LogoBreite in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                            }
                                        }
                                        OldVI.Formula = VI.Formula;
                                        continue;
                                    }
                                case VarName_LogoHoehe: // Höhe
                                    {
                                        float Newest;
                                        if (float.TryParse(OldVI.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out Newest))
                                        {
                                            int NewestAsInt = (int)Math.Round(Newest);
                                            if (LogoSetup.LogoHoeheInfo == null)
                                            {
                                                    LogoSetup.LogoHoeheInfo = new List<CodePullupHelper.VariableInfo>();
                                                    LogoSetup.LogoHoeheInfo.Add(OldVI);
                                                    LogoSetup.GUILogoHoehe_override = NewestAsInt;
                                            }
                                            else if (!LogoSetup.GUILogoHoehe_override.HasValue && LogoSetup.New_LogoHoehe)
                                            {
                                                LogoSetup.LogoHoeheInfo.Add(OldVI);
                                                LogoSetup.GUILogoHoehe_override = NewestAsInt;
                                            }
                                            else if (LogoSetup.GUILogoHoehe_override.HasValue && LogoSetup.GUILogoHoehe_override != NewestAsInt)
                                            {
                                                LogoSetup.Inkonsistent = true;
                                                if (Loader.PublicTrace.TraceWarning)
                                                    Trace.WriteLine("LogoHöhe in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                            }
                                        }
                                        OldVI.Formula = VI.Formula;
                                        continue;
                                    }
                                // The remaining layout cases share one pattern. An integer or
                                // float parse of the old formula that succeeds overwrites the Page
                                // property; one that fails leaves the property unchanged. In both
                                // cases the old formula is replaced with the new one.
                                case VarName_LogoOben:
                                    int LogoOben;
                                    if (int.TryParse(OldVI.Formula.Trim(), out LogoOben))
                                        Page.LogoOben = LogoOben;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_LogoRechts:
                                    int LogoRechts;
                                    if (int.TryParse(OldVI.Formula.Trim(), out LogoRechts))
                                        Page.LogoRechts = LogoRechts;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_EmpBreite:
                                    int EmpBreite;
                                    if (int.TryParse(OldVI.Formula.Trim(), out EmpBreite))
                                        Page.EmpBreite = EmpBreite;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_EmpHoehe:
                                    int EmpHoehe;
                                    if (int.TryParse(OldVI.Formula.Trim(), out EmpHoehe))
                                        Page.EmpHoehe = EmpHoehe;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_EmpLinks:
                                    int EmpLinks;
                                    if (int.TryParse(OldVI.Formula.Trim(), out EmpLinks))
                                        Page.EmpLinks = EmpLinks;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_EmpOben:
                                    int EmpOben;
                                    if (int.TryParse(OldVI.Formula.Trim(), out EmpOben))
                                        Page.EmpOben = EmpOben;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_AbsBreite:
                                    int AbsBreite;
                                    if (int.TryParse(OldVI.Formula.Trim(), out AbsBreite))
                                        Page.AbsBreite = AbsBreite;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_AbsHoehe:
                                    int AbsHoehe;
                                    if (int.TryParse(OldVI.Formula.Trim(), out AbsHoehe))
                                        Page.AbsHoehe = AbsHoehe;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_AbsOben:
                                    int AbsOben;
                                    if (int.TryParse(OldVI.Formula.Trim(), out AbsOben))
                                        Page.AbsOben = AbsOben;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_AbsRechts:
                                    int AbsRechts;
                                    if (int.TryParse(OldVI.Formula.Trim(), out AbsRechts))
                                        Page.AbsRechts = AbsRechts;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_BorderBottom:
                                    int BorderBottom;
                                    if (int.TryParse(OldVI.Formula.Trim(), out BorderBottom))
                                        Page.BorderBottom = BorderBottom;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_BorderLeft:
                                    int BorderLeft;
                                    if (int.TryParse(OldVI.Formula.Trim(), out BorderLeft))
                                        Page.BorderLeft = BorderLeft;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_BorderRight:
                                    int BorderRight;
                                    if (int.TryParse(OldVI.Formula.Trim(), out BorderRight))
                                        Page.BorderRight = BorderRight;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_BorderTop:
                                    int BorderTop;
                                    if (int.TryParse(OldVI.Formula.Trim(), out BorderTop))
                                        Page.BorderTop = BorderTop;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_ObererRandAbSeite2:
                                    int ObererRandAbSeite2;
                                    if (int.TryParse(OldVI.Formula.Trim(), out ObererRandAbSeite2))
                                        Page.ObererRandAbSeite2 = ObererRandAbSeite2;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                // The line widths are parsed as floats with invariant culture and
                                // are not rounded.
                                case VarName_LinieStaerkeDick:
                                    float LinieStaerkeDick;
                                    if (float.TryParse(OldVI.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out LinieStaerkeDick))
                                        Page.LinieStaerkeDick = LinieStaerkeDick;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                case VarName_LinieStaerkeDuenn:
                                    float LinieStaerkeDuenn;
                                    if (float.TryParse(OldVI.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out LinieStaerkeDuenn))
                                        Page.LinieStaerkeDuenn = LinieStaerkeDuenn;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                                // bool.TryParse accepts only "true" or "false", ignoring case, so
                                // any other formula here leaves the Page property unchanged.
                                case VarName_FaltUndLochermarkierungen:
                                    bool FaltUndLochermarkierungen;
                                    if (bool.TryParse(OldVI.Formula.Trim(), out FaltUndLochermarkierungen))
                                        Page.FaltUndLochermarkierungen = FaltUndLochermarkierungen;
                                    OldVI.Formula = VI.Formula;
                                    continue;
                            }
                            // This switch is reached only when the new formula matched no layout
                            // constant; from here the decision depends on the variable's name.
                            switch (VI.Name)
                            {
                                // Indirekte Layout-Aktionen durch außerhalb formelbasierte anderes Feld
                                case "Default_Dokument_Rand_Oben":
                                // For these footer and margin names, the new formula is taken only
                                // when the old formula equals the known footer-height formula
                                // character for character. Any other old formula is kept as it is.
                                case "Tabellen_ZusatzAbstand_Oben":
                                case "Tabellen_ZusatzAbstand_Unten":
                                case "_ZeigeNur_SeitenNummern":
                                case "Fuß_Höhe":
                                    // The ¤ characters are part of the compared text; the
                                    // comparison uses == with no trimming.
                                    const string seachFormula = "if(Dokument.Eigendaten.Print_Fusszeilen Or Val(Page$())>0,¤      If(Page() > 1,5,0)¤   + If(Len (Dokument.Eigendaten.Fusszeilentext1)>0  AND (Not @_ZeigeNur_SeitenNummern),4.6,0)¤   + If(Len (Dokument.Eigendaten.Fusszeilentext2)>0 AND (Not @_ZeigeNur_SeitenNummern),4.6,0)¤   + If(Len (Dokument.Eigendaten.Fusszeilentext3)>0 AND (Not @_ZeigeNur_SeitenNummern),4.6,0)¤   + If(Len (Dokument.Eigendaten.Fusszeilentext4)>0 AND (Not @_ZeigeNur_SeitenNummern),4.6,0),0)¤";
                                    if (OldVI.Formula == seachFormula)
                                        OldVI.Formula = VI.Formula;
                                        break;
                                // Same logo width bookkeeping as the formula-based case above,
                                // keyed here by the variable's name. One old value can therefore
                                // be recorded through either path.
                                case "Logo_Breite":
                                    float LogoBreite;
                                    if (float.TryParse(OldVI.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out LogoBreite))
                                    {
                                        int LogoBreiteasInt = (int)Math.Round(LogoBreite);
                                        if (LogoSetup.LogoBreiteInfo == null)
                                        {
                                                LogoSetup.LogoBreiteInfo = new List<CodePullupHelper.VariableInfo>();
                                                LogoSetup.LogoBreiteInfo.Add(OldVI);
                                                LogoSetup.GUILogoBreite_override = LogoBreiteasInt;
                                        }
                                        else if (!LogoSetup.GUILogoBreite_override.HasValue && LogoSetup.New_LogoBreite)
                                        {
                                            LogoSetup.LogoBreiteInfo.Add(OldVI);
                                            LogoSetup.GUILogoBreite_override = LogoBreiteasInt;
                                        }
                                        else if (LogoSetup.GUILogoBreite_override.HasValue && LogoSetup.GUILogoBreite_override != LogoBreiteasInt)
                                        {
                                            LogoSetup.Inkonsistent = true;
                                            if (Loader.PublicTrace.TraceWarning)
                                                Trace.WriteLine("LogoBreite in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                        }
                                    }
                                    OldVI.Formula = VI.Formula;
                                    break;
                                // Same bookkeeping as the width case, for logo height.
                                case "Logo_Höhe": // Höhe
                                    {
                                        float LogoHoehe;
                                        if (float.TryParse(OldVI.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out LogoHoehe))
                                        {
                                            int LogoHoehenAsInt = (int)Math.Round(LogoHoehe);
                                            if (LogoSetup.LogoHoeheInfo == null)
                                            {
                                                    LogoSetup.LogoHoeheInfo = new List<CodePullupHelper.VariableInfo>();
                                                    LogoSetup.LogoHoeheInfo.Add(OldVI);
                                                    LogoSetup.GUILogoHoehe_override = LogoHoehenAsInt;
                                            }
                                            else if (!LogoSetup.GUILogoHoehe_override.HasValue && LogoSetup.New_LogoHoehe)
                                            {
                                                LogoSetup.LogoHoeheInfo.Add(OldVI);
                                                LogoSetup.GUILogoHoehe_override = LogoHoehenAsInt;
                                            }
                                            else if (LogoSetup.GUILogoHoehe_override.HasValue && LogoSetup.GUILogoHoehe_override != LogoHoehenAsInt)
                                            {
                                                LogoSetup.Inkonsistent = true;
                                                if (Loader.PublicTrace.TraceWarning)
                                                    Trace.WriteLine("LogoHöhe in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                            }
                                        }
                                        OldVI.Formula = VI.Formula;
                                    }
                                    break;
                                // Any other name with a differing formula takes the new formula,
                                // so the old one is dropped.
                                default:
                                    OldVI.Formula = VI.Formula;
                                    break;
                            }
                        }
                    }
                }
                // The logo properties are written only when no conflict was found and all three
                // overrides are set. With only one or two set, Page keeps its current logo values.
                if (!LogoSetup.Inkonsistent)
                {
                    if (LogoSetup.GUILogoAutoSize_override.HasValue && LogoSetup.GUILogoBreite_override.HasValue && LogoSetup.GUILogoHoehe_override.HasValue)
                    {
                        // Wenn wir es mit aufgelöst haben, 
                        Page.LogoAutomaticSize = LogoSetup.GUILogoAutoSize_override.Value;
                        Page.LogoBreite = LogoSetup.GUILogoBreite_override.Value;
                        Page.LogoHoehe = LogoSetup.GUILogoHoehe_override.Value;
                    }
                }
                else
                {
                    // A conflict shows a modal warning and leaves the Page logo properties as they
                    // are; the migration then goes on and still returns true.
                    MessageBox.Show("Die Versions-Migration des Briefpapiers zeigt Inkonsistenzen" + Environment.NewLine
                        + "in der Logo-Größenbehandlung!" + Environment.NewLine
                        + Environment.NewLine
                        + "Bitte testen Sie die Druckberichte mit Briefpapier" + Environment.NewLine
                        + "Und passen Sie die Logo-Größe notfalls erneut an." + Environment.NewLine
                        + "Benutzen Sie hierfür möglichst die im Briefpapier" + Environment.NewLine
                        + "und im Eigendatensatz zur Verfügung gestellten Mittel.",
                        "Briefpapier Versions-Migration",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Passes every layout property through its setter once, after all the overrides
                // above have been applied.
                Page.EnsureAllValuesInDictionary();
                // Must run before GetRenderedPageInfos, which writes ChangedStart only when
                // ChangeStart has set it; otherwise the old header is written unchanged. The old
                // version string chooses which rewrites apply.
                PageData.ChangeStart(BriefPapierStartLinePullup, OldV);
                // Page now carries this container's version. A second call then gets a
                // non-negative result from CompareToLatestVersion only if that method compares
                // against this version.
                Page.MajorVersion = MajorVersion;
                Page.MinorVersion = MinorVersion;
                Page.BuildVersion = BuildVersion;
                // The rendered bytes are the header, then the merged variables sorted and
                // renumbered, then the untouched tail of the old file.
                Page.ReportFile = PageData.GetRenderedPageInfos();
                return true;
            }
            /// <summary>
            /// Rewrites one header line for ChangeStart. Returning Line unchanged keeps the line as
            /// it is; returning null would drop it.
            /// </summary>
            private static string BriefPapierStartLinePullup(string Line, string Block, string Identifier, string Version)
            {
                // The listed old versions fall out of the switch and on to the Condition rewrite.
                // "1:0:13" and every version not listed return the line unchanged.
                switch (Version)
                {
                    case "0:0:0":
                        break;
                    case "0:0:1":
                        break;
                    case "0:0:2":
                        break;
                    case "0:0:3":
                        break;
                    case "0:0:4":
                        break;
                    case "0:0:5":
                        break;
                    case "0:0:6":
                        break;
                    case "0:0:7":
                        break;
                    case "0:0:8":
                        break;
                    case "1:0:9":
                        break;
                    case "0:0:10":
                        break;
                    case "0:0:11":
                        break;
                    case "1:0:12":
                        break;
                    case "1:0:13":
                    default:
                        return Line;
                }
                // Only Condition lines inside an "[Object]" block are rewritten. The prefix "
                // Condition=" has 11 characters, so Substring(11) is the condition text.
                if (Block == "[Object]" && Line.StartsWith(" Condition="))
                {
                    string Condition;
                    // Each known object gets an extra "NOT @..._ausblendenJI" term added to its
                    // condition. A case-insensitive Contains check skips lines that already have
                    // it, so running the rewrite twice does not wrap the condition twice.
                    switch (Identifier)
                    {
                        // Inside the condition, Document_FaltUndLochermarkierungen is replaced by
                        // the same term ANDed with the new flag. If that name does not appear,
                        // Replace leaves the line unchanged.
                        case "Faltmarke":
                        case "Mitte":
                            if (Line.Substring(11).ToLower().Contains("((NOT @Bool_Briefpapier_ILFaltmarken_ausblendenJI) AND Global.Einstellungen.Document_FaltUndLochermarkierungen)".ToLower()))
                                break;
                            Line = Line.Replace("Global.Einstellungen.Document_FaltUndLochermarkierungen", "((NOT @Bool_Briefpapier_ILFaltmarken_ausblendenJI) AND Global.Einstellungen.Document_FaltUndLochermarkierungen)");
                            break;
                        // Works like the fold-mark case, but for the logo print flag.
                        case "Logo":
                            if (Line.Substring(11).ToLower().Contains("((NOT @Bool_Briefpapier_ILLogo_ausblendenJI) AND Dokument.Eigendaten.Print_AbsenderHeaderLogo)".ToLower()))
                                break;
                            Line = Line.Replace("Dokument.Eigendaten.Print_AbsenderHeaderLogo", "((NOT @Bool_Briefpapier_ILLogo_ausblendenJI) AND Dokument.Eigendaten.Print_AbsenderHeaderLogo)");
                            break;
                        // Works like the fold-mark case, but for @Zeige_Eigene_Daten.
                        case "Adresse_Eigen":
                            if (Line.Substring(11).ToLower().Contains("((NOT @Bool_Briefpapier_ILEigene_Daten_ausblendenJI) AND @Zeige_Eigene_Daten)".ToLower()))
                                break;
                            Line = Line.Replace("@Zeige_Eigene_Daten", "((NOT @Bool_Briefpapier_ILEigene_Daten_ausblendenJI) AND @Zeige_Eigene_Daten)");
                            break;
                        // The footer condition is wrapped as a whole instead of having one name
                        // replaced, because it can be any expression.
                        case "Fuß":
                            Condition = Line.Substring(11);
                            if (Condition.ToLower().Contains("(NOT @Bool_Briefpapier_ILFußzeilen_ausblendenJI)".ToLower()))
                                break;
                            // A bare "True", in any case, is replaced by the flag term alone.
                            // Replace itself matches only the exact text "True".
                            if (Condition.ToLower().Equals("True".ToLower()))
                            {
                                Line = Line.Replace("True", "(NOT @Bool_Briefpapier_ILFußzeilen_ausblendenJI)");
                                break;
                            }
                            // Example: " Condition=Page()>1" becomes " Condition=(Page()>1) AND
                            // (NOT @Bool_Briefpapier_ILFußzeilen_ausblendenJI)".
                            Line = " Condition=(" + Condition + ") AND (NOT @Bool_Briefpapier_ILFußzeilen_ausblendenJI)";
                            break;
                    }
                }
                return Line;
            }
            /// <summary>
            /// Returns the live Page_GUIVariables whenever the container is at the latest version
            /// or has any non-zero version part. Only an unversioned (0:0:0) container that is not
            /// the latest gets a filled copy instead.
            /// </summary>
            internal override Dictionary<string, object> GetVarDictionary()
            {
                if (CompareToLatestVersion() == 0 || MajorVersion > 0 || MinorVersion > 0 || BuildVersion > 0)
                    return Page_GUIVariables;
                // The copy is swapped in as Page_GUIVariables while EnsureAllValuesInDictionary
                // runs, so the setters write into the copy and not into the stored dictionary.
                Dictionary<string, object> Result = new Dictionary<string, object>(Page_GUIVariables);
                Dictionary<string, object> SafetyCopy = Page_GUIVariables;
                try
                {
                    Page_GUIVariables = Result;
                    EnsureAllValuesInDictionary();
                    return Result;
                }
                finally
                {
                    // Runs after the return value has been evaluated, so the caller gets the
                    // filled copy while the container keeps its original dictionary, even if a
                    // setter throws.
                    Page_GUIVariables = SafetyCopy;
                }
            }
            /// <summary>
            /// Each self-assignment sends the current value through its property setter.
            /// GetVarDictionary and VersionPullUpImp call this to fill the variable dictionary. The
            /// list here and the layout cases in VersionPullUpImp cover the same properties.
            /// </summary>
            private void EnsureAllValuesInDictionary()
            {
                this.AbsBreite = this.AbsBreite;
                this.AbsHoehe = this.AbsHoehe;
                this.AbsOben = this.AbsOben;
                this.AbsRechts = this.AbsRechts;
                this.BorderBottom = this.BorderBottom;
                this.BorderLeft = this.BorderLeft;
                this.BorderRight = this.BorderRight;
                this.BorderTop = this.BorderTop;
                this.ObererRandAbSeite2 = this.ObererRandAbSeite2;
                this.EmpBreite = this.EmpBreite;
                this.EmpHoehe = this.EmpHoehe;
                this.EmpLinks = this.EmpLinks;
                this.EmpOben = this.EmpOben;
                this.LogoAutomaticSize = this.LogoAutomaticSize;
                this.LogoBreite = this.LogoBreite;
                this.LogoHoehe = this.LogoHoehe;
                this.LogoOben = this.LogoOben;
                this.LogoRechts = this.LogoRechts;
                this.LinieStaerkeDick = this.LinieStaerkeDick;
                this.LinieStaerkeDuenn = this.LinieStaerkeDuenn;
                this.FaltUndLochermarkierungen = this.FaltUndLochermarkierungen;
            }
            /// <summary>
            /// Stores the given dictionary by reference, without copying it, so later changes on
            /// either side are shared.
            /// </summary>
            internal override void SetVarDictionary(Dictionary<string, object> VarDic)
            {
                Page_GUIVariables = VarDic;
            }

            private sealed partial class CodePullupHelper
            {
                private const string UserVarFormat = " User" + "{0}" + "=@" + "{1}" + ";" + "{2}";
                private string UnchangedStart; // Dynamic Information or Label: Everything until the first user variable in the code sections
                private string UnchangedEnd; // Dynamic Information or Label: Everything after The ;Query-Information or the user fields
                private string ChangedStart; // Everything until the first ;query-Information
                /// <summary>
                /// Keyed by variable name. Duplicate names in a parsed file make Add throw
                /// ArgumentException.
                /// </summary>
                public Dictionary<string, VariableInfo> VariableInfos = new Dictionary<string, VariableInfo>();

                /// <summary>
                /// Splits the bytes, decoded with Encoding.Default, into three parts. Lines before
                /// the first line that ParseLine matches go to UnchangedStart. The unbroken run of
                /// matching lines goes into VariableInfos. The first line that does not match, and
                /// everything after it, goes to UnchangedEnd. Empty input gives two empty strings
                /// and no variables.
                /// </summary>
                public CodePullupHelper(byte[] PageInfos)
                {
                    using (MemoryStream MS = new MemoryStream(PageInfos))
                        using (StreamReader SR = new StreamReader(MS, Encoding.Default))
                    {
                        StringBuilder SB = new StringBuilder();
                        Match M = null;
                        while (!SR.EndOfStream)
                        {
                            string Line = SR.ReadLine();
                            //								There are StringFormula Cases containing '=' '@' and ';'
                            //								So we can't use simple SubString-Functions
                            M = ParseLine.Match(Line);
                            if (M.Success)
                                break;
                            SB.AppendLine(Line);
                        }
                        // The first matching line has already been read at this point, so it is
                        // added here and not lost between the two loops.
                        UnchangedStart = SB.ToString();
                        SB.Length = 0;
                        // M stays null on empty input and fails when no line matched. In both
                        // cases there are no variables and the tail stays empty.
                        if (M != null && M.Success)
                        {
                            VariableInfo VI = new VariableInfo(M);
                            VariableInfos.Add(VI.Name, VI);
                        }
                        while (!SR.EndOfStream)
                        {
                            string Line = SR.ReadLine();
                            M = ParseLine.Match(Line);
                            // Matching lines must follow one another. A matching line that comes
                            // after a non-matching one ends up in the tail as plain text.
                            if (M.Success)
                            {
                                VariableInfo VI = new VariableInfo(M);
                                VariableInfos.Add(VI.Name, VI);
                            }
                            else
                            {
                                // From the first non-matching line on, every remaining line is
                                // copied into the tail without parsing.
                                SB.AppendLine(Line);
                                while (!SR.EndOfStream)
                                {
                                    Line = SR.ReadLine();
                                    SB.AppendLine(Line);
                                }
                                break;
                            }

                        }

                        UnchangedEnd = SB.ToString();

                    }
                }

                /// <summary>
                /// Writes the header (rewritten by ChangeStart if it was called, otherwise the
                /// original), then the variable block, then the tail, all in Encoding.Default.
                /// </summary>
                public byte[] GetRenderedPageInfos()
                {
                    using (MemoryStream MS = new MemoryStream())
                    {
                        // The writer is disposed before ToArray, which flushes its buffer into the
                        // stream. MemoryStream.ToArray still works after the stream is closed.
                        using (StreamWriter SW = new StreamWriter(MS, Encoding.Default))
                        {
                            if (ChangedStart != null)
                                SW.Write(ChangedStart);
                            else
                                SW.Write(UnchangedStart);
                            RenderVariableBlock(SW);
                            SW.Write(UnchangedEnd);
                        }
                        return MS.ToArray();
                    }
                }
                /// <summary>
                /// Writes the variables sorted by name with SortedList's default string comparer.
                /// Their User numbers are reassigned from 1 in that order, so the stored Number
                /// values do not set the output order.
                /// </summary>
                private void RenderVariableBlock(StreamWriter SW)
                {
                    SortedList<string, VariableInfo> Sort = new SortedList<string, VariableInfo>();
                    foreach (VariableInfo VI in this.VariableInfos.Values)
                        Sort.Add(VI.Name, VI);
                    int i = 1;
                    foreach (VariableInfo VI in Sort.Values)
                    {
                        // Entries with Number -1 are skipped and do not use up a number. With
                        // A(-1), B and C, the output is User1=@B and User2=@C.
                        if (VI.Number == -1)
                            continue;
                        string OutLine = string.Format(UserVarFormat, i++, VI.Name, VI.Formula);
                        SW.WriteLine(OutLine);
                    }
                }
                /// <summary>
                /// Passes each line of the original header, together with the current block header
                /// and object identifier, to Callback and collects the results into ChangedStart. A
                /// null result drops the line. UnchangedStart itself is not changed.
                /// </summary>
                public void ChangeStart(ModifyLineCallback Callback, string OldVersion)
                {
                    using (StringReader SR = new StringReader(this.UnchangedStart))
                    {
                        StringBuilder NewStart = new StringBuilder();
                        string Block = null;
                        string Identifier = null;
                        string Line = SR.ReadLine();
                        while (Line != null)
                        {
                            // A line at least two characters long that starts with '[' and ends
                            // with ']' opens a new block and clears the identifier, so an
                            // identifier never carries over into the next block.
                            if (Line.Length > 1 && Line[0] == '[' && Line[Line.Length - 1] == ']')
                            {
                                Block = Line;
                                Identifier = null;
                            }
                            else if (Line.StartsWith(" Identifier="))
                                Identifier = Line.Substring(12);
                            // The Identifier line is itself passed to Callback already holding its
                            // own value, because the identifier is set before the call.
                            string OutLine = Callback(Line, Block, Identifier, OldVersion);
                            if (OutLine != null)
                                NewStart.AppendLine(OutLine);

                            Line = SR.ReadLine();
                        }
                        // Once this is set, GetRenderedPageInfos writes ChangedStart in place of
                        // UnchangedStart.
                        this.ChangedStart = NewStart.ToString();
                    }
                }

            }
        }
    }
}

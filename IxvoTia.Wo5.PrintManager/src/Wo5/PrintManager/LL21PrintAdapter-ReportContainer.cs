/*
 * Migrates an older stationery page, passed by reference as a ReportContainer, up to this
 * container's version. VersionPullUpImp first fills unset layout settings. For old-format pages it
 * then parses the User variable blocks of both report files with CodePullupHelper and merges the
 * current template's variables into the old page. During that merge, hard-coded old values are
 * lifted into the page's settings, and the merged block is rendered back into the page's report
 * file. It then runs the adapter's project upgrade with DoPageVersionUpgrade as callback, points
 * the caller's reference at a copy and stamps that copy with this container's version.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTia.Wo5.PrintManager
{
    internal sealed partial class LL21PrintAdapter : ILlPrintAdapter<global::evrilix.Reporting.LlPrintMode, global::evrilix.Reporting.LlProject>
    {
        internal sealed partial class ReportContainer : LLReportContainerBase
        {
            #region PageVersion
            /// <summary>
            /// Returns false when this container compares below the latest version or the page's
            /// report file is missing or empty. Otherwise it returns true and Page refers to the
            /// result of Page.Copy(), not the object passed in. This container acts as the
            /// template: its property values are the fallbacks, and its ReportFile supplies the
            /// current variable definitions.
            /// </summary>
            private bool VersionPullUpImp(ref ReportContainer Page)
            {
                // A negative comparison result returns here, before Page is touched at all.
                if (CompareToLatestVersion() <= -1)
                    return false; //Ohne Erfolg, dieses Feature wird von einem neueren Server (aber auf Client durchgeführt, Client muss geupdated werden
                // Captured before any change and later handed to DoPageVersionUpgrade, so the
                // footer rewrite sees the version the page had on entry, e.g. "1:0:5".
                string Version = string.Format("{0}:{1}:{2}", Page.MajorVersion, Page.MinorVersion, Page.BuildVersion);
                switch (Version)
                {
                    // Only a page with no version gets defaults here: each dimension still at 0
                    // takes this container's value. E.g. Page.AbsBreite 0 with AbsBreite 85
                    // becomes 85, while a nonzero 60 stays 60.
                    case "0:0:0":
                        Page.LogoAutomaticSize = LogoAutomaticSize;
                        Page.LogoOben = Page.LogoOben;
                        Page.LogoRechts = Page.LogoRechts;
                        Page.AbsBreite = Page.AbsBreite != 0 ? Page.AbsBreite : AbsBreite;
                        Page.AbsHoehe = Page.AbsHoehe == 0 ? AbsHoehe : Page.AbsHoehe;
                        Page.AbsOben = Page.AbsOben == 0 ? AbsOben : Page.AbsOben;
                        Page.AbsRechts = Page.AbsRechts == 0 ? AbsRechts : Page.AbsRechts;
                        Page.EmpBreite = Page.EmpBreite == 0 ? EmpBreite : Page.EmpBreite;
                        Page.EmpHoehe = Page.EmpHoehe == 0 ? EmpHoehe : Page.EmpHoehe;
                        Page.EmpLinks = Page.EmpLinks == 0 ? EmpLinks : Page.EmpLinks;
                        Page.EmpOben = Page.EmpOben == 0 ? EmpOben : Page.EmpOben;
                        Page.BorderLeft = Page.BorderLeft;
                        Page.BorderTop = Page.BorderTop;
                        Page.BorderRight = Page.BorderRight;
                        Page.BorderBottom = Page.BorderBottom;
                        Page.ObererRandAbSeite2 = Page.ObererRandAbSeite2 == 0 ? 0 : Page.ObererRandAbSeite2;
                        Page.FaltUndLochermarkierungen = Page.FaltUndLochermarkierungen;
                        Page.LinieStaerkeDick = Page.LinieStaerkeDick;
                        Page.LinieStaerkeDuenn = Page.LinieStaerkeDuenn;
                        // Evaluated from the page's own stored width and height, before the two
                        // lines below replace a zero with a fallback. Auto size is therefore on
                        // only when both were 0 in the page itself, and this overrides the value
                        // assigned at the top of this case.
                        Page.LogoAutomaticSize = Page.LogoBreite == 0 && Page.LogoHoehe == 0; //if WHEN 0 auto
                        Page.LogoBreite = Page.LogoBreite > 0 ? Page.LogoBreite : LogoBreite;//if WHEN > 0 use it
                        Page.LogoHoehe = Page.LogoHoehe > 0 ? Page.LogoHoehe : LogoHoehe;
                        Page.LogoOben = Page.LogoOben == 0 ? LogoOben : Page.LogoOben;
                        Page.LogoRechts = Page.LogoRechts == 0 ? LogoRechts : Page.LogoRechts;
                        break;
                    default:
                        break;
                }
                // The variable merge runs only for pages below major version 2 in the old format,
                // excluding exactly version 1:0:13. Other pages go straight to the adapter upgrade
                // with their report file's variable block unchanged.
                if (Page.MajorVersion < 2 && Page.IsOldListLabelFormat && Version != "1:0:13")
                { //ListLabel 21 Layout => ListLabel 25.6 Layout
                    // NewPage holds the variable definitions of this container's template and
                    // OldPage those of the page being migrated. Every change below is made on
                    // OldPage's entries, which are rendered back into Page.ReportFile after the
                    // loop.
                    CodePullupHelper NewPage = new CodePullupHelper(ReportFile);
                    CodePullupHelper OldPage = new CodePullupHelper(Page.ReportFile);

                    // Collects the logo size values found during the merge, so that width, height
                    // and auto size are applied to Page together after the loop, or not at all.
                    LogoSetupHelper LogoSetup = new LogoSetupHelper();

                    // Each template variable is either added to the old page when missing there,
                    // or used to update the old page's entry of the same name.
                    foreach (CodePullupHelper.VariableInfo Info in NewPage.VariableInfos.Values)
                    {
                        CodePullupHelper.VariableInfo PullUpInfo;
                        // A missing variable is added as the same VariableInfo instance, so its
                        // formula and number come from the template. For the three logo variables
                        // a New_ flag is also set, which lets a later old value still become the
                        // override even though its list already exists.
                        if (OldPage.VariableInfos.TryGetValue(Info.Name, out PullUpInfo) == false)
                        {
                            OldPage.VariableInfos.Add(Info.Name, Info);
                            switch (Info.Name)
                            {
                                case "Logo_Automatische_Groesse":
                                    LogoSetup.New_LogoAutoSize = true;
                                    if (LogoSetup.LogoAutoSize == null)
                                        LogoSetup.LogoAutoSize = new List<CodePullupHelper.VariableInfo>();
                                    LogoSetup.LogoAutoSize.Add(Info);
                                    break;
                                case "Logo_Breite":
                                    LogoSetup.New_LogoBreite = true;
                                    if (LogoSetup.LogoBreiteInfo == null)
                                        LogoSetup.LogoBreiteInfo = new List<CodePullupHelper.VariableInfo>();
                                    LogoSetup.LogoBreiteInfo.Add(Info);
                                    break;
                                case "Logo_Höhe":
                                    LogoSetup.New_LogoHoehe = true;
                                    if (LogoSetup.LogoHoeheInfo == null)
                                        LogoSetup.LogoHoeheInfo = new List<CodePullupHelper.VariableInfo>();
                                    LogoSetup.LogoHoeheInfo.Add(Info);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // The template's number is carried over; RenderVariableBlock renumbers
                            // by name anyway and uses the number only to skip entries equal to -1.
                            PullUpInfo.Number = Info.Number;
                            // Compared after trimming because the parsed Formula keeps everything
                            // after the semicolon, including trailing blanks; equal formulas need
                            // no change.
                            if (string.Equals(PullUpInfo.Formula.Trim(), Info.Formula.Trim()) == false)
                            {
                                var MyFormula = Info.Formula.Trim().Replace("Global.Einstellungen.", null);
                                // The switch is on the template's formula, not the name. When the
                                // template points a variable at one of the VarName_ settings, the
                                // old page's literal value is parsed into the matching Page
                                // property and the old formula is replaced by the template's. The
                                // value thus moves out of the report file into the page settings.
                                switch (Info.Formula.Trim())
                                {
                                    #region special handling for individual Values
                                    // Only a literal boolean in the old formula counts;
                                    // bool.TryParse ignores case. The first parsed value becomes
                                    // the override, a later different value marks the setup
                                    // inconsistent, and an equal one is ignored.
                                    case VarName_LogoAutomaticSize:
                                        bool TmpPAutoSize;
                                        if (bool.TryParse(PullUpInfo.Formula.Trim(), out TmpPAutoSize))
                                        {
                                            // A null list means no earlier value and no new
                                            // template variable of this kind, so this value wins
                                            // outright.
                                            if (LogoSetup.LogoAutoSize == null)
                                            {
                                                LogoSetup.LogoAutoSize = new List<CodePullupHelper.VariableInfo>();
                                                LogoSetup.LogoAutoSize.Add(PullUpInfo);
                                                LogoSetup.GUILogoAutoSize_override = TmpPAutoSize;
                                            }
                                            else if (LogoSetup.GUILogoAutoSize_override.HasValue == false && LogoSetup.New_LogoAutoSize)
                                            {
                                                LogoSetup.LogoAutoSize.Add(PullUpInfo);
                                                LogoSetup.GUILogoAutoSize_override = TmpPAutoSize;
                                            }
                                            else if (LogoSetup.GUILogoAutoSize_override.HasValue && LogoSetup.GUILogoAutoSize_override.Value != TmpPAutoSize)
                                            {
                                                LogoSetup.Inkonsistent = true;
                                                if (Loader.PublicTrace.TraceWarning)
                                                    System.Diagnostics.Trace.WriteLine("LogoAutosize in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                            }
                                        }
                                        // The old formula is replaced whether or not its value
                                        // parsed.
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_LogoBreite:
                                        float _Breit;
                                        // Parsed with invariant culture and NumberStyles.Any, so a
                                        // decimal point is accepted, then rounded by Math.Round's
                                        // default round-half-to-even rule: "40.5" becomes 40 and
                                        // "41.5" becomes 42. The override branches work as in the
                                        // auto size case.
                                        if (float.TryParse(PullUpInfo.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out _Breit))
                                        {
                                            var TmpP = (int)Math.Round(_Breit);
                                            if (LogoSetup.LogoBreiteInfo == null)
                                            {
                                                LogoSetup.LogoBreiteInfo = new List<CodePullupHelper.VariableInfo>();
                                                LogoSetup.LogoBreiteInfo.Add(PullUpInfo);
                                                LogoSetup.GUILogoBreite_override = TmpP;
                                            }
                                            else if (LogoSetup.GUILogoBreite_override.HasValue == false && LogoSetup.New_LogoBreite)
                                            {
                                                LogoSetup.LogoBreiteInfo.Add(PullUpInfo);
                                                LogoSetup.GUILogoBreite_override = TmpP;
                                            }
                                            else if (LogoSetup.GUILogoBreite_override.HasValue && LogoSetup.GUILogoBreite_override.Value != TmpP)
                                            {
                                                LogoSetup.Inkonsistent = true;
                                                if (Loader.PublicTrace.TraceWarning)
                                                    System.Diagnostics.Trace.WriteLine("LogoBreite in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                            }
                                        }
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_LogoHoehe:
                                        float _Hoeh;
                                        if (float.TryParse(PullUpInfo.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out _Hoeh))
                                        {
                                            var TmpP = (int)Math.Round(_Hoeh);
                                            if (LogoSetup.LogoHoeheInfo == null)
                                            {
                                                LogoSetup.LogoHoeheInfo = new List<CodePullupHelper.VariableInfo>();
                                                LogoSetup.LogoHoeheInfo.Add(PullUpInfo);
                                                LogoSetup.GUILogoHoehe_override = TmpP;
                                            }
                                            else if (LogoSetup.GUILogoHoehe_override.HasValue == false && LogoSetup.New_LogoHoehe)
                                            {
                                                LogoSetup.LogoHoeheInfo.Add(PullUpInfo);
                                                LogoSetup.GUILogoHoehe_override = TmpP;
                                            }
                                            else if (LogoSetup.GUILogoHoehe_override.HasValue && LogoSetup.GUILogoHoehe_override.Value != TmpP)
                                            {
                                                LogoSetup.Inkonsistent = true;
                                                if (Loader.PublicTrace.TraceWarning)
                                                    System.Diagnostics.Trace.WriteLine("LogoHöhe in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                            }
                                        }
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    // The position, size and border cases use int.TryParse with
                                    // the current culture and integer style. A formula such as
                                    // "12.5", or any expression, fails to parse and leaves the
                                    // Page property as it is, while the formula is still replaced.
                                    case VarName_LogoOben:
                                        int _LogoOb;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _LogoOb))
                                            Page.LogoOben = _LogoOb;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_LogoRechts:
                                        int _LogoRe;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _LogoRe))
                                            Page.LogoRechts = _LogoRe;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_EmpBreite:
                                        int _EmpB;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _EmpB))
                                            Page.EmpBreite = _EmpB;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_EmpHoehe:
                                        int _EmpH;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _EmpH))
                                            Page.EmpHoehe = _EmpH;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_EmpLinks:
                                        int _EmpL;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _EmpL))
                                            Page.EmpLinks = _EmpL;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_EmpOben:
                                        int _EmpO;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _EmpO))
                                            Page.EmpOben = _EmpO;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_AbsBreite:
                                        int _AbsB;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _AbsB))
                                            Page.AbsBreite = _AbsB;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_AbsHoehe:
                                        int _AbsHo;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _AbsHo))
                                            Page.AbsHoehe = _AbsHo;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_AbsOben:
                                        int _AbsOb;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _AbsOb))
                                            Page.AbsOben = _AbsOb;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_AbsRechts:
                                        int _AbsRe;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _AbsRe))
                                            Page.AbsRechts = _AbsRe;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_BorderBottom:
                                        int _BorBo;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _BorBo))
                                            Page.BorderBottom = _BorBo;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_BorderLeft:
                                        int _BorLl;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _BorLl))
                                            Page.BorderLeft = _BorLl;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_BorderRight:
                                        int _BorRi;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _BorRi))
                                            Page.BorderRight = _BorRi;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_BorderTop:
                                        int _BorTo;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _BorTo))
                                            Page.BorderTop = _BorTo;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_ObererRandAbSeite2:
                                        int _objReAbS2;
                                        if (int.TryParse(PullUpInfo.Formula.Trim(), out _objReAbS2))
                                            Page.ObererRandAbSeite2 = _objReAbS2;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    // Line widths accept fractions with invariant culture, e.g.
                                    // "0.3", and unlike the logo sizes they are not rounded.
                                    case VarName_LinieStaerkeDick:
                                        float _LiStaeDick;
                                        if (float.TryParse(PullUpInfo.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out _LiStaeDick))
                                            Page.LinieStaerkeDick = _LiStaeDick;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    case VarName_LinieStaerkeDuenn:
                                        float _LiStaeDuenn;
                                        if (float.TryParse(PullUpInfo.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out _LiStaeDuenn))
                                            Page.LinieStaerkeDuenn = _LiStaeDuenn;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    // Same rule as auto size: a literal boolean is copied to Page,
                                    // and anything else only loses its old formula.
                                    case VarName_FaltUndLochermarkierungen:
                                        bool _fuL;
                                        if (bool.TryParse(PullUpInfo.Formula.Trim(), out _fuL))
                                            Page.FaltUndLochermarkierungen = _fuL;
                                        PullUpInfo.Formula = Info.Formula;
                                        break;
                                    #endregion
                                    default:
                                        // Reached when the template's formula is none of the
                                        // VarName_ settings; the variable's name then decides
                                        // whether the old formula survives.
                                        switch (Info.Name)
                                        {
                                            #region rumpelwork für listlabel vorkonfigurierte Felder
                                            // These five names share one check: the old formula is
                                            // replaced only if it equals the stock footer height
                                            // expression below exactly, including the ¤ characters
                                            // and spacing. Any edited formula is kept.
                                            case "Default_Dokument_Rand_Oben":
                                            case "Tabellen_ZusatzAbstand_Oben":
                                            case "Tabellen_ZusatzAbstand_Unten":
                                            case "_ZeigeNur_SeitenNummern":
                                            case "Fuß_Höhe":
                                                string Height =
"if(Dokument.Eigendaten.Print_Fusszeilen Or Val(Page$())>0,¤" +
"      If(Page() > 1,5,0)¤" +
@"   + If(Len (Dokument.Eigendaten.Fusszeilentext1)>0  AND (Not @_ZeigeNur_SeitenNummern),4.6,0)¤" +
@"   + If(Len (Dokument.Eigendaten.Fusszeilentext2)>0 AND (Not @_ZeigeNur_SeitenNummern),4.6,0)¤" +
@"   + If(Len (Dokument.Eigendaten.Fusszeilentext3)>0 AND (Not @_ZeigeNur_SeitenNummern),4.6,0)¤" +
@"   + If(Len (Dokument.Eigendaten.Fusszeilentext4)>0 AND (Not @_ZeigeNur_SeitenNummern),4.6,0),0)¤";
                                                if (PullUpInfo.Formula == Height)
                                                    PullUpInfo.Formula = Info.Formula;
                                                break;
                                            #endregion
                                            #region sonstiges Logo Zeug
                                            // Same override tracking as the VarName_LogoBreite
                                            // case, for templates whose width formula is not a
                                            // setting reference; the template's formula replaces
                                            // the old one afterward.
                                            case "Logo_Breite":
                                                float NlogB;
                                                if (float.TryParse(PullUpInfo.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out NlogB))
                                                {
                                                    var TmpP = (int)Math.Round(NlogB);
                                                    if (LogoSetup.LogoBreiteInfo == null)
                                                    {
                                                        LogoSetup.LogoBreiteInfo = new List<CodePullupHelper.VariableInfo>();
                                                        LogoSetup.LogoBreiteInfo.Add(PullUpInfo);
                                                        LogoSetup.GUILogoBreite_override = TmpP;
                                                    }
                                                    else if (LogoSetup.GUILogoBreite_override.HasValue == false && LogoSetup.New_LogoBreite)
                                                    {
                                                        LogoSetup.LogoBreiteInfo.Add(PullUpInfo);
                                                        LogoSetup.GUILogoBreite_override = TmpP;
                                                    }
                                                    else if (LogoSetup.GUILogoBreite_override.HasValue && LogoSetup.GUILogoBreite_override.Value != TmpP)
                                                    {
                                                        LogoSetup.Inkonsistent = true;
                                                        if (Loader.PublicTrace.TraceWarning)
                                                            System.Diagnostics.Trace.WriteLine("LogoBreite in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                                    }
                                                }
                                                PullUpInfo.Formula = Info.Formula;
                                                break;
                                            // Height counterpart of the width case above, with the
                                            // same rounding and override rules.
                                            case "Logo_Höhe":
                                                float NlogH;
                                                if (float.TryParse(PullUpInfo.Formula.Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out NlogH))
                                                {
                                                    var TmpP = (int)Math.Round(NlogH);
                                                    if (LogoSetup.LogoHoeheInfo == null)
                                                    {
                                                        LogoSetup.LogoHoeheInfo = new List<CodePullupHelper.VariableInfo>();
                                                        LogoSetup.LogoHoeheInfo.Add(PullUpInfo);
                                                        LogoSetup.GUILogoHoehe_override = TmpP;
                                                    }
                                                    else if (LogoSetup.GUILogoHoehe_override.HasValue == false && LogoSetup.New_LogoHoehe)
                                                    {
                                                        LogoSetup.LogoHoeheInfo.Add(PullUpInfo);
                                                        LogoSetup.GUILogoHoehe_override = TmpP;
                                                    }
                                                    else if (LogoSetup.GUILogoHoehe_override.HasValue && LogoSetup.GUILogoHoehe_override.Value != TmpP)
                                                    {
                                                        LogoSetup.Inkonsistent = true;
                                                        if (Loader.PublicTrace.TraceWarning)
                                                            System.Diagnostics.Trace.WriteLine("LogoHöhe in Briefpapier inkonsistent!", "Briefpapier Versions-Migration");
                                                    }
                                                }
                                                PullUpInfo.Formula = Info.Formula;
                                                break;
                                            #endregion
                                            // Any other variable takes the template's formula
                                            // unconditionally, discarding the old page's value.
                                            default:
                                                PullUpInfo.Formula = Info.Formula;
                                                break;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    // Overrides are applied only when no conflict was seen and all three were
                    // found. If any one is missing, Page keeps the logo values set before the
                    // loop. On a conflict a modal warning box is shown and the migration continues
                    // with those earlier values.
                    if (LogoSetup.Inkonsistent == false)
                    {
                        if (LogoSetup.GUILogoAutoSize_override.HasValue && LogoSetup.GUILogoBreite_override.HasValue && LogoSetup.GUILogoHoehe_override.HasValue)
                        {
                            Page.LogoAutomaticSize = LogoSetup.GUILogoAutoSize_override.Value;
                            Page.LogoBreite = LogoSetup.GUILogoBreite_override.Value;
                            Page.LogoHoehe = LogoSetup.GUILogoHoehe_override.Value;
                        }
                    }
                    else
                        System.Windows.Forms.MessageBox.Show("Die Versions-Migration des Briefpapiers zeigt Inkonsistenzen" + Environment.NewLine +
                            "in der Logo-Größenbehandlung!" + Environment.NewLine + Environment.NewLine +
                            "Bitte testen Sie die Druckberichte mit Briefpapier" + Environment.NewLine +
                            "Und passen Sie die Logo-Größe notfalls erneut an." + Environment.NewLine +
                            "Benutzen Sie hierfür möglichst die im Briefpapier" + Environment.NewLine +
                            "und im Eigendatensatz zur Verfügung gestellten Mittel.", "Briefpapier Versions-Migration", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

                    // The report file is rebuilt from OldPage: the text before and after the
                    // variable block is written back around the merged variables, which come out
                    // sorted and renumbered.
                    Page.ReportFile = OldPage.GetRenderedPageInfos();
                }


                // The adapter is created for Page itself with no window handle and a list project,
                // and is disposed at the end of the block. EnsurePrintData runs first, then the
                // adapter's base temp file name is opened through a file access session.
                using (LL21PrintAdapter adapter = ReportSettings.ReportSettingsLOGIC<global::evrilix.Reporting.LlPrintMode, global::evrilix.Reporting.LlProject>.GetPrintAdapter4Page(IntPtr.Zero, global::evrilix.Reporting.LlProject.List, Page) as LL21PrintAdapter)
                {
                    adapter.EnsurePrintData();
                    string temp = adapter.GetBaseTempFileName();
                    using (var H_SEC = FileAccessRightsSession<PrintManagerSessionAccessInfo>.New<OFAdmin>(temp, true, false, null))
                    {
                        // The check sits inside the session's using block, so the session is
                        // disposed on this early return; the page's version numbers stay unchanged
                        // in that case.
                        if (Page is null || Page.ReportFile is null || Page.ReportFile.Length == 0) return false;
                        // UpgradeVersion gets the adapter's project type and the temp file name,
                        // and the callback passes the project together with the version string
                        // captured on entry.
                        adapter.UpgradeVersion(Page, adapter._Setup.ProjectType, temp, false, proj => DoPageVersionUpgrade(proj, Version));
                        // write file that got loaded by listlabel again so that the correction is saved
                        File<NoImpersonation>.WriteAllBytes(H_SEC.File, Page.ReportFile);
                    }
                    // The adapter is given the upgraded instance, then the ref parameter is
                    // pointed at the result of Page.Copy(), so the caller ends up holding that
                    // result.
                    adapter.Page = Page;
                    Page = (ReportContainer)Page.Copy();
                }
                // Runs on the instance the caller receives, after the adapter block, reading and
                // reassigning each layout property.
                Page.EnsureAllValuesInDictionary();
                 
                // Stamps the page with this container's version, so the 0:0:0 defaults no longer
                // apply to it on a later call.
                Page.MajorVersion = MajorVersion;
                Page.MinorVersion = MinorVersion;
                Page.BuildVersion = BuildVersion;
                return true;
            }
            /// <summary>
            /// Rewrites footer references for any version beginning with "1:", which also covers
            /// the literal "1:x:x" case. A null project or version, no text object named exactly
            /// "Fuß", or no matching paragraph leaves the project unchanged.
            /// </summary>
            private static void DoPageVersionUpgrade(global::evrilix.Reporting.Dom.ProjectBase proj, string Version)
            {
                if (proj is null) return;
                if (Version is null) return;
                switch (Version)
                {
                    case "1:x:x":
                    case string S when S.StartsWith("1:"):
                        // Only the first text object with that name is edited.
                        var Fuss = proj.Objects.OfType<global::evrilix.Reporting.Dom.ObjectText>().Where(a => a.Name == "Fuß")?.FirstOrDefault();
                        var F = Fuss?.Paragraphs.OfType<global::evrilix.Reporting.Dom.Paragraph>().ToArray();
                        if (F is null) break;
                        var FusstPara = F.Where(p => p.Contents.Contains("Dokument.Eigendaten.Fusszeilentext"))?.ToArray();
                        if (FusstPara is null) break;
                        foreach (var para in FusstPara)
                        {
                            // Each reference to one of the four footer text variables is wrapped
                            // in a call. E.g. "Dokument.Eigendaten.Fusszeilentext2" becomes
                            // "ErsetzeBriefpapierVariablen(Dokument.Eigendaten.Fusszeilentext2)".
                            // Regex.Escape keeps the dots literal, and only the digits 1 to 4
                            // match.
                            para.Contents = Regex.Replace(para.Contents, Regex.Escape("Dokument.Eigendaten.Fusszeilentext") + "[1234]", m => "ErsetzeBriefpapierVariablen(" + m.Value + ")");
                        }
                        break;
                    default:
                        break;
                }
            }
            #endregion
            #region Local Vars Management
            /// <summary>
            /// Returns the live dictionary for a page at the latest version or with any nonzero
            /// version part. Only an unversioned page that is not the latest gets a filled copy, so
            /// reading its variables leaves its stored dictionary as it was.
            /// </summary>
            internal override Dictionary<string, object> GetVarDictionary()
            {
                if (this.CompareToLatestVersion() == 0
                    || (MajorVersion > 0 || MinorVersion > 0 || BuildVersion > 0))
                    return Page_GUIVariables;

                // The copy starts with the existing entries, and Page_GUIVariables points at it
                // while EnsureAllValuesInDictionary reassigns every property. The finally block
                // restores the original reference even if a setter throws.
                var TempDictionary = new Dictionary<string, object>(Page_GUIVariables);
                var OldDict = Page_GUIVariables;
                try
                {
                    Page_GUIVariables = TempDictionary;
                    EnsureAllValuesInDictionary();
                    return TempDictionary;
                }
                finally
                {
                    Page_GUIVariables = OldDict;
                }
            }
            /// <summary>
            /// Reads each layout property and assigns it back to itself. GetVarDictionary runs this
            /// while Page_GUIVariables points at a copy and returns that copy, and VersionPullUpImp
            /// runs it on the migrated page.
            /// </summary>
            private void EnsureAllValuesInDictionary()
            {
                AbsBreite = AbsBreite;
                AbsHoehe = AbsHoehe;
                AbsOben = AbsOben;
                AbsRechts = AbsRechts;

                BorderBottom = BorderBottom;
                BorderLeft = BorderLeft;
                BorderRight = BorderRight;
                BorderTop = BorderTop;
                ObererRandAbSeite2 = ObererRandAbSeite2;

                EmpBreite = EmpBreite;
                EmpHoehe = EmpHoehe;
                EmpLinks = EmpLinks;
                EmpOben = EmpOben;

                LogoAutomaticSize = LogoAutomaticSize;
                LogoBreite = LogoBreite;
                LogoHoehe = LogoHoehe;
                LogoOben = LogoOben;
                LogoRechts = LogoRechts;

                LinieStaerkeDick = LinieStaerkeDick;
                LinieStaerkeDuenn = LinieStaerkeDuenn;

                FaltUndLochermarkierungen = FaltUndLochermarkierungen;
            }
            /// <summary>
            /// Stores the caller's dictionary instance itself, so later changes made through either
            /// reference are shared.
            /// </summary>
            internal override void SetVarDictionary(Dictionary<string, object> VarDic)
            {
                Page_GUIVariables = VarDic;
            }
            #endregion

            /// <summary>
            /// Splits a report file into three parts: the text before the first User variable line,
            /// the consecutive run of variable lines parsed into VariableInfos, and everything
            /// after that run. GetRenderedPageInfos joins them again with the variable block
            /// rebuilt.
            /// </summary>
            private sealed class CodePullupHelper
            {
                /// <summary>
                /// Keyed by full variable name; a second line with the same name makes
                /// Dictionary.Add throw, which aborts construction.
                /// </summary>
                public Dictionary<string, VariableInfo> VariableInfos = new Dictionary<string, VariableInfo>();
                private string UnchangedStart;
                private const string UserVarFormat = " User{0}=@{1};{2}";
                private string UnchangedEnd;

                /// <summary>
                /// A variable line is one whitespace character, User, a number, =@, a name, a
                /// semicolon and the value. Name spans the optional prefix, two-digit group, type
                /// tag and display name, so "X_G01_SB_Preis" is one key. ExplicitCapture keeps only
                /// the named groups.
                /// </summary>
                private static Regex ParseLine = new Regex(@"^\sUser(?<Num>\d+)=@(?<Name>(?<Prefix>X_|_)?(G(?<Group>[0-9][0-9])_)?((?<Type>(SÜ|SpaltenÜberschrift|SB|SpaltenBreite|FB|FeldBreite|FT|FeldBezeichnung|Bool|Boolwert))_)?(?<DispName>\w+));(?<Value>.*)", RegexOptions.ExplicitCapture);

                /// <summary>
                /// Decoded with Encoding.Default and read line by line. ReadLine drops line endings
                /// and AppendLine adds Environment.NewLine, so the kept parts come back with the
                /// environment's line endings and a final newline. If no line matches, the whole
                /// file lands in UnchangedStart and VariableInfos stays empty.
                /// </summary>
                public CodePullupHelper(byte[] PageInfos)
                {
                    using (var MS = new MemoryStream(PageInfos))
                    using (var SW = new StreamReader(MS, Encoding.Default))
                    {
                        StringBuilder SB = new StringBuilder();
                        Match m = null;
                        while (SW.EndOfStream == false)
                        {
                            var L = SW.ReadLine();
                            m = ParseLine.Match(L);
                            if (m.Success)
                                break;
                            SB.AppendLine(L);
                        }
                        UnchangedStart = SB.ToString();
                        SB.Length = 0;
                        // The first loop stops on the first matching line without storing it, so
                        // that line is added here.
                        if (m != null && m.Success)
                        {
                            VariableInfo NewInfo = new VariableInfo(m);
                            VariableInfos.Add(NewInfo.Name, NewInfo);
                        }
                        // The block ends at the first non-matching line, which opens UnchangedEnd;
                        // any matching line after it is kept as plain text and not parsed.
                        while (SW.EndOfStream == false)
                        {
                            var L = SW.ReadLine();
                            m = ParseLine.Match(L);
                            if (m.Success)
                            {
                                var NewInfo = new VariableInfo(m);
                                VariableInfos.Add(NewInfo.Name, NewInfo);
                            }
                            else
                            {
                                SB.AppendLine(L);
                                break;
                            }
                        }
                        while (SW.EndOfStream == false)
                        {
                            var L = SW.ReadLine();
                            SB.AppendLine(L);
                        }
                        UnchangedEnd = SB.ToString();
                    }
                }

                /// <summary>
                /// The writer is disposed before ToArray so its buffer is flushed into the stream;
                /// MemoryStream.ToArray still works after the stream is closed.
                /// </summary>
                public byte[] GetRenderedPageInfos()
                {
                    using (var MS = new MemoryStream())
                    {
                        using (var SW = new StreamWriter(MS, Encoding.Default))
                        {
                            SW.Write(UnchangedStart);
                            this.RenderVariableBlock(SW);
                            SW.Write(UnchangedEnd);
                        }
                        return MS.ToArray();
                    }
                }
                private void RenderVariableBlock(StreamWriter SW)
                {
                    var ClientLLFeldnamen = new SortedList<string, VariableInfo>();
                    foreach (var Info in VariableInfos.Values)
                    {
                        ClientLLFeldnamen.Add(Info.Name, Info);
                    }
                    int Num = 1; //Der Index der Userfelder beginnt bei 1
                    foreach (var eintrag in ClientLLFeldnamen.Values)
                    {
                        if (eintrag.Number != -1)
                        {
                            var Var = string.Format(UserVarFormat, Num++, eintrag.Name, eintrag.Formula);
                            SW.WriteLine(Var);
                        }
                    }
                }
                /// <summary>
                /// One parsed variable line. Formula is the raw text after the semicolon,
                /// untrimmed. Number comes from int.Parse of the digit run, which throws
                /// OverflowException beyond the int range.
                /// </summary>
                public sealed class VariableInfo
                {
                    public string Name;
                    public int Number;
                    public string Formula;
                    public System.Text.RegularExpressions.Match MatchInfo;
                    public VariableInfo(Match m)
                    {
                        MatchInfo = m;
                        Name = m.Groups["Name"].Value;
                        Number = int.Parse(m.Groups["Num"].Value);
                        Formula = m.Groups["Value"].Value;
                    }
                }
            }
            private sealed partial class LogoSetupHelper
            {
                /// <summary>
                /// Set when the variable was missing from the old page and taken from the template.
                /// While no override exists, the flag lets the first old value become the override
                /// even though its list already exists.
                /// </summary>
                public bool New_LogoBreite;
                public bool New_LogoHoehe;
                public bool New_LogoAutoSize;

                /// <summary>
                /// Only their null state steers the merge: null means no value of that kind has
                /// been seen yet, so the next parsed value becomes the override.
                /// </summary>
                public List<CodePullupHelper.VariableInfo> LogoBreiteInfo;
                public List<CodePullupHelper.VariableInfo> LogoHoeheInfo;
                public List<CodePullupHelper.VariableInfo> LogoAutoSize;

                /// <summary>
                /// Null until a value is accepted. VersionPullUpImp applies the three values only
                /// when all of them have one and Inkonsistent is false.
                /// </summary>
                public int? GUILogoBreite_override;
                public int? GUILogoHoehe_override;
                public bool? GUILogoAutoSize_override;
                /// <summary>
                /// Set when a later old value differs from the accepted override. It blocks
                /// applying any of the overrides and triggers the warning box.
                /// </summary>
                public bool Inkonsistent;
            }
        }
    }
}

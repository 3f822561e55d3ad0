/*
 * Drives the payment-order window from code to print a series of orders from source rows.
 * SerialCallFirstPrintWithInitData first runs SerialCallInit, which sets the settings, template,
 * type-based config ids and print owner, calls Initialize and OnLoad, and keeps a copy of
 * WorkingDataSet. It then fills the order from the first row and starts a remote print with the
 * window handle. SerialCallFollowUpPrintWithInitData reuses that initialized state for later rows
 * and prints quietly. Both pass their result through SerialCallPrintResult, and
 * SerialCallStoreZahlungsVorgangData then saves the order, marking it printed only after success.
 */
using IxvoTia.OfficeKit.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Printing;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

using SimmoTech.Utils.Data;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.Zahlungsverkehr
{
    public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow
    {
        #region ctor
        /// <summary>
        /// Passes no template ID, only the callback, on to the full constructor chain.
        /// </summary>
        public ZahlungsVorgangDiskret(CallbackMessages<TypedTableTypedKey<TZahlungsverkehrVorgang, int>> NewZahlungsVorgangID_Callback) : this(null, NewZahlungsVorgangID_Callback)
        {

        }

        /// <summary>
        /// Passes the key with no callback; it ends up in the same CtorID field that the other
        /// overloads use for a template.
        /// </summary>
        public ZahlungsVorgangDiskret(TypedTableTypedKey<TZahlungsverkehrVorgang, int> ExistingID) : this(ExistingID, null)
        {

        }
        public ZahlungsVorgangDiskret(TypedTableTypedKey<TZahlungsverkehrVorgang, int> TemplateID, CallbackMessages<TypedTableTypedKey<TZahlungsverkehrVorgang, int>> NewZahlungsVorgangID_Callback) : this(TemplateID, NewZahlungsVorgangID_Callback, null)
        {

        }

        /// <summary>
        /// Every overload ends here: this() runs first, and the three arguments are then only
        /// stored for later initialization, with null for whichever one the calling overload left
        /// out.
        /// </summary>
        public ZahlungsVorgangDiskret(TypedTableTypedKey<TZahlungsverkehrVorgang, int> TemplateID, CallbackMessages<TypedTableTypedKey<TZahlungsverkehrVorgang, int>> NewZahlungsVorgangID_Callback, Dictionary<string, string> Presets) : this()
        {
            this.CtorID = TemplateID;
            this.NewZahlungsVorgangID_Callback = NewZahlungsVorgangID_Callback;
            this.CtorPresets = Presets;
        }
        #endregion ctor

        internal bool SerialCallInit(FrameworksGlobalObjects ObjectBag, TypedTableTypedKey<TZahlungsverkehrVorgang, int> TemplateID,
            ZahlungsverkehrTyp Typ, Dictionary<string, string> Presets, SettingsDictionaryContainer GlobalSettings)
        {
            PersistedGlobalSettings.Settings = GlobalSettings;
            CtorID = TemplateID;
            CtorPresets = Presets;
            SerialCallTyp = Typ;
            // configIdF comes from the type's display value while configIdP is fixed, so within
            // this path the configuration varies only by ZahlungsverkehrTyp.
            this.configIdF = EnumProperties<ZahlungsverkehrTyp>.GetDisplay(SerialCallTyp);
            this.configIdP = "NeuVonTemplate";
            PrintOwner = (string)EnumProperties<ZahlungsverkehrTyp>.GetDefaultValue(SerialCallTyp);
            // Initialize runs before OnLoad, and OnLoad is called directly so that its load-time
            // setup also runs when the window is driven from code.
            Initialize(null, ObjectBag);
            OnLoad(new EventArgs());
            SerialCallIsTemplateSet = true;
            // Copy keeps a snapshot of the data set as it stands right after loading, separate
            // from any later changes to WorkingDataSet.
            this.SerialCallInitSet = WorkingDataSet.Copy();
            return true;
        }

        internal KitPrintJobResult SerialCallFirstPrintWithInitData(IntPtr WndHandle, FrameworksGlobalObjects ObjectBag,
            TypedTableTypedKey<TZahlungsverkehrVorgang, int> TemplateID, ZahlungsverkehrTyp Typ,
            Dictionary<string, string> Presets, SettingsDictionaryContainer GlobalSettings, DataRow SourceRow)
        {
            if (!SerialCallInit(ObjectBag, TemplateID, Typ, Presets, GlobalSettings)) return KitPrintJobResult.CANCELED;
            if (!SerialCallDataInit(SourceRow)) return KitPrintJobResult.CANCELED;
            // The first print of a series is not quiet, while follow-up prints set
            // IsQuietEigenUeberweisung to true.
            IsQuietEigenUeberweisung = false;
            KitPrintJobResult KpJ = ((IPrintRemoter)this).InvokeRemotePrinting(WndHandle, true, null);
            return SerialCallPrintResult(KpJ);
        }

        internal KitPrintJobResult SerialCallFollowUpPrintWithInitData(DataRow SourceRow)
        {
            if (!SerialCallDataInit(SourceRow)) return KitPrintJobResult.CANCELED;
            IPrintAdapter A = this;
            KitPrintJobResult KpJ = KitPrintJobResult.None;
            IsQuietEigenUeberweisung = true;
            // PerformPrintJob is repeated for as long as it answers None; any other result ends
            // the loop.
            while (KpJ == KitPrintJobResult.None)
                KpJ = PerformPrintJob(A, A.PrintJobInfos, WorkingDataSet);
            return SerialCallPrintResult(KpJ);
        }
        internal bool SerialCallStoreZahlungsVorgangData()
        {
            // Gedruckt is set only when printing succeeded (in the hidden field and in the row,
            // which its binding does not reach); otherwise the order is saved with its current value.
            if (SuccesFullPrinted)
            {
                this.Gedruckt.Text = true.ToString();
                WorkingDataSet.Tables[0].Rows[0][FieldName_Gedruckt] = true;
            }
            return SaveDataSetImp();
        }

        private KitPrintJobResult SerialCallPrintResult(KitPrintJobResult Result)
        {
            // Apart from a printing error, a job sent to preview or PDF export counts as success.
            // For example, Canceled with target Preview returns Success, while Canceled with any
            // other target stays Canceled.
            if (Result != KitPrintJobResult.PrintingError)
            {
                PrintJob.Targets DEF = ((IPrintAdapter)this).PrintJobInfos.OutputTarget;
                if (DEF == PrintJob.Targets.Preview || DEF == PrintJob.Targets.PdfExport) return KitPrintJobResult.Success;
            }
            return Result;
        }
    }
}

/*
 * Declares a print service whose setup is kept as opaque provider-specific bytes, read or written
 * whole or by PrintSetupParts flags. It runs jobs in four ways: through a setup dialog whose
 * callback answers with a PrintSetupCallbackRequest and a result callback, directly, virtually
 * into an output byte array, or on a background OperationThread reporting to a feedback object. It
 * also reports its provider information and must be disposed.
 */
using System;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;

namespace IxvoTia.OfficeKit.Printing
{
	public interface IPrintAdapter: IKitServiceService, IPrintServiceInfos, IDisposable
	{
		byte[] ProviderSpecificPrintSetup { get; set; }
		byte[] GetProviderSpecificPrintSetupParts(PrintSetupParts PartsToGet);
		void SetProviderSpecificPrintSetupParts(PrintSetupParts PartsToSet, byte[] SetupData);
		PrintJob PrintJobInfos { get; set; }
		KitPrintJobResult PerformPrintWithSetupDialog(Plugin.Communication.ICallbackMessages <
		                                              Tuple <PrintSetupCallbackRequest, Plugin.Communication.ICallbackMessages <KitPrintJobResult>>> Message);
		KitDialogResult ShowSetupDialog();
		KitPrintJobResult PerformPrintJob();
		KitPrintJobResult PerformVirtualPrintJob(out byte[] OutputData);
		Helpers.OperationThread PerformBackgroundPrintJob(Helpers.OperationThread.IOperationFeedback Feedback);
	}
}

/*
 * Drives print jobs through an IPrintAdapter. PrintList builds a PrintJob for the chosen target,
 * passes it to a HandlePrintJob routine and always disposes the adapter and cleans up the job.
 * HandlePrintJob shows the adapter's setup dialog and answers its Print and Preview callbacks by
 * calling a PerformPrintJob routine. PerformPrintJob reattaches the data set, repeats the adapter
 * call while it asks for a retry, and for PDF output marked for mailing hands the produced bytes
 * to an email delegate.
 */
using System;
using System.Collections.Generic;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Printing;
using SimmoTech.Utils.Data;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.Remoting.PluginInterfaceImplementations
{
	public static class PrintHandling
	{
		public delegate KitPrintJobResult HandlePrintJobDelegate( IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None );
		public delegate KitPrintJobResult PerformPrintJobDelegate( IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data );
		public delegate void SendAsEmailDelegate( Dictionary<string, byte[]> Attachments );

		public static KitPrintJobResult HandlePrintJob( IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PerformPrintJobDelegate PerformPrintJob = null )
		{
			if ( PerformPrintJob == null )
				PerformPrintJob = ( pa, pj, data ) => PrintHandling.PerformPrintJob( pa, pj, data, null );
			FastSerializableDataSet Data = PJ.Data;
			// dont repeatedly send data set
			PJ.Data = null;
			PA.PrintJobInfos = PJ;

			KitPrintJobResult Result = KitPrintJobResult.UserAborted;
			var CallingTarget = PJ.OutputTarget;
			Exception ex = null;
			// The dialog sends requests through this callback, and each request carries a reply
			// channel in Item2 that must receive exactly one result.
			using ( var Co = new CallbackMessages<Tuple<PrintSetupCallbackRequest, ICallbackMessages<KitPrintJobResult>>>( PJ, ( s, m ) =>
			 {
				 // join the selected output target of the client to the print job
				 try
				 {
					 switch ( m.Item1 )
					 {
						 case PrintSetupCallbackRequest.Print:
							 PJ = PA.PrintJobInfos;
							 Result = performPrint ? PerformPrintJob( PA, PJ, Data ) : KitPrintJobResult.Success;
							 break;
						 case PrintSetupCallbackRequest.Preview:
							 // The adapter's current job info is taken up again here, so settings
							 // the user changed in the dialog are used.
							 PJ = PA.PrintJobInfos;
							 PJ.OutputTarget = PrintJob.Targets.Preview;
							 try
							 {
								 Result = PerformPrintJob( PA, PJ, Data );
							 }
							 finally
							 {
								 // The preview target is only temporary; the caller's original
								 // target is restored even if the preview throws, so a later Print
								 // request uses it.
								 PJ.OutputTarget = CallingTarget;
								 PA.PrintJobInfos = PJ;
							 }
							 break;
						 default:
							 Result = KitPrintJobResult.UserAborted;
							 break;
					 }
					 m.Item2.SendMessage( Result );
				 }
				 catch ( Exception innerEx )
				 {
					 // The exception cannot escape the callback, so it is saved, the dialog is
					 // told PrintingError, and it is rethrown after the dialog returns.
					 ex = innerEx;
					 m.Item2.SendMessage( KitPrintJobResult.PrintingError );
				 }
			 } ) )
			{
				// The dialog's own return value replaces whatever the callback last set as Result.
				Result = PA.PerformPrintWithSetupDialog( Co );
				if ( ex != null )
					throw new PrintException( "Fehler bei Druckvorgang: " + ex.Message, ex );
			}
			return Result;
		}

		public static KitPrintJobResult PerformPrintJob( IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data, SendAsEmailDelegate SendAsEmail = null )
		{
			PJ.Data = Data;
			PA.PrintJobInfos = PJ;
            byte[] PDFData = null;
			bool AnyAttachments = false;
			KitPrintJobResult Result = KitPrintJobResult.RequestRetryWithoutUserInteraction;
			// The adapter is called again for as long as it reports
			// RequestRetryWithoutUserInteraction.
			while ( Result == KitPrintJobResult.RequestRetryWithoutUserInteraction )
			{
				// Mailing is requested only when the setting holds exactly the string "1".
				bool SendPDFEmail = PJ.ExtraSettings.ContainsKey( "Export.SendAsMail" ) && Equals( PJ.ExtraSettings[ "Export.SendAsMail" ], "1" );
				if ( SendAsEmail == null && SendPDFEmail )
					return KitPrintJobResult.ServiceNotAvailable;
				if ( PJ.OutputTarget == PrintJob.Targets.PDF && SendPDFEmail )
				{
					// A virtual print job yields the PDF bytes instead of sending them to a
					// device.
					Result = PA.PerformVirtualPrintJob( out PDFData );
					// Reflects only the last pass, whose output is the attachment.
					AnyAttachments = PDFData != null && PDFData.Length != 0;
				}
				else
				{
					Result = PA.PerformPrintJob();
                }
			}
			if ( Result == KitPrintJobResult.Success && AnyAttachments )
			{
				var Attachments = new Dictionary<string, byte[]>();
				// The name gets ".pdf" only if it is not already there, so "Report" becomes
				// "Report.pdf". The check is case-sensitive, so "Report.PDF" becomes
				// "Report.PDF.pdf".
				Attachments.Add( PJ.AttachmentName + ( PJ.AttachmentName.EndsWith( ".pdf" ) ? "" : ".pdf" ), PDFData );
				SendAsEmail( Attachments );
			}
            return Result;
        }

		public static KitPrintJobResult PrintList( IntPtr Handle, string PrintOwner, string DisplayName, PrintJob.Targets Target, PrintJob.Types ProjectType, FastSerializableDataSet Data, HandlePrintJobDelegate HandlePrintJob = null )
		{
			if ( HandlePrintJob == null )
				HandlePrintJob = ( pa, pj, shouldexecute, dummy ) => PrintHandling.HandlePrintJob( pa, pj, shouldexecute, null );
			IPrintAdapter PA = null;
			PrintJob PJ = null;
			try
			{
				IPrintAdapter PA1 = PrintManager.GetPrintSession( Handle );
				PA = PA1;
				switch ( Target )
				{
					case PrintJob.Targets.PDF:
						string PDFTitle = DisplayName;
						PJ = PrintJob.NewPDFDocument( PrintOwner, DisplayName, Data, ProjectType, null, null, PDFTitle, null, false );
						break;
					case PrintJob.Targets.Email:
						PJ = PrintJob.NewEmail( PrintOwner, DisplayName, Data, ProjectType, null );
						break;
					case PrintJob.Targets.Excel:
						string EXCELTitle = DisplayName;
						PJ = PrintJob.NewEXCELDocument( PrintOwner, DisplayName, Data, ProjectType, null, EXCELTitle, null, false );
						break;
					default:
						PJ = new PrintJob( PrintOwner, DisplayName, Data )
						{
							OutputTarget =
							Target
						};
						break;
				}
				PJ.OutputType = ProjectType;
				PJ.PrintAsList = true;
				return HandlePrintJob( PA1, PJ, true, PrintJob.Targets.None );
			}
			finally
			{
				// The adapter is disposed only if it implements IDisposable; if getting the
				// session threw, PA is still null and this is skipped.
				if ( PA is IDisposable )
					( ( IDisposable ) PA ).Dispose();
				if ( PJ != null )
				{
					// The data set belongs to the caller, so it is detached before CleanUp runs.
					PJ.Data = null;
					PJ.CleanUp();
				}
			}
		}
	}

	[Serializable]
	internal class PrintException : Exception
	{
		public PrintException()
		{
		}

		public PrintException( string message ) : base( message )
		{
		}

		public PrintException( string message, Exception innerException ) : base( message, innerException )
		{
		}

		/// <summary>
		/// This constructor lets the [Serializable] exception be rebuilt from serialized data.
		/// </summary>
		protected PrintException( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}
	}
}

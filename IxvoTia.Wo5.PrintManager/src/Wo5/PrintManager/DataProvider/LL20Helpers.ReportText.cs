/*
 * Converts a report's stored byte array to and from text. Reading first tries the requested
 * encoding, or Unicode if none is given. It then tries the system default encoding and finally
 * detection from a byte order mark, moving on whenever ReportVariables.HasEncodingErrors flags the
 * decoded text. Writing encodes the text into a new ReportFile array.
 */
using System;
using System.IO;
using System.Text;

namespace IxvoTia.Wo5.PrintManager.DataProvider
{
    //**********************************************************************************************************************************************
    //**********************************************************************************************************************************************
    internal static partial class LL20Helpers
    {
        internal static string GetReportText(this LLReportContainerBase Report)
        {
            return Report.GetReportText(null);
        }
        internal static string GetReportText(this LLReportContainerBase Report, System.Text.Encoding enc)
        {
            bool UsedDefaultEncoding;
            return Report.GetReportText(enc, out UsedDefaultEncoding);
        }
        /// <summary>
        /// UsedDefaultEncoding becomes true as soon as the first attempt fails or throws, even when
        /// the detected-encoding read is the one that finally succeeds. Only a failed third read
        /// raises an exception to the caller.
        /// </summary>
        internal static string GetReportText(this LLReportContainerBase Report, System.Text.Encoding enc, out bool UsedDefaultEncoding)
        {
            UsedDefaultEncoding = false;
            enc = enc ?? Encoding.Unicode;
            string TextResult;

            try
            {
                TextResult = GetReportTextImpl(Report, ref enc);
                if (ReportVariables.HasEncodingErrors(TextResult))
                {
                    // Text with encoding errors from the first read raises this exception, so the
                    // fallback reads below are tried.
                    InvalidDataException ex = new InvalidDataException(TextResult);
                    ex.Data["Encoding"] = enc;
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                UsedDefaultEncoding = true;
                enc = Encoding.Default;
                TextResult = GetReportTextImpl(Report, ref enc);
                if (ReportVariables.HasEncodingErrors(TextResult))
                {
                    InvalidDataException ex2 = new InvalidDataException(TextResult, ex);
                    ex2.Data["DefaultEncoding"] = enc;
                    // A null encoding makes GetReportTextImpl detect the encoding itself and hand
                    // the detected one back through enc.
                    enc = null;
                    TextResult = GetReportTextImpl(Report, ref enc);
                    if (ReportVariables.HasEncodingErrors(TextResult))
                    {
                        throw new InvalidDataException(TextResult, ex) { Data = { ["DetectedEncoding"] = enc } };
                    }
                }
            }
            return TextResult;
        }
        /// <summary>
        /// With enc null the StreamReader looks for a byte order mark, and the encoding it settled
        /// on is written back to enc. CurrentEncoding is read after ReadToEnd because detection
        /// happens on the first read.
        /// </summary>
        private static string GetReportTextImpl(this LLReportContainerBase Report, ref System.Text.Encoding enc)
        {
            string sReportContents;

            using (MemoryStream Stream = new MemoryStream(Report.ReportFile))
            {
                using (StreamReader sr = (enc == null) ? new StreamReader(Stream, true) : new StreamReader(Stream, enc))
                {
                    sReportContents = sr.ReadToEnd();
                    if (enc == null)
                    {
                        enc = sr.CurrentEncoding;
                    }
                }
            }
            return sReportContents;
        }
        /// <summary>
        /// Each call gives a new stream over the current ReportFile array.
        /// </summary>
        internal static Stream GetReportStream(this LLReportContainerBase Report)
        {
            return new MemoryStream(Report.ReportFile);
        }
        internal static void SetReportText(this LLReportContainerBase Report, string ReportText)
        {
            Report.SetReportText(ReportText, Encoding.Unicode);
        }
        /// <summary>
        /// The writer is disposed, which flushes its bytes and the encoding preamble, before
        /// ToArray runs. MemoryStream.ToArray still works on the closed stream.
        /// </summary>
        internal static void SetReportText(this LLReportContainerBase Report, string ReportText, System.Text.Encoding enc)
        {
            using (MemoryStream Stream = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(Stream, enc))
                {
                    sw.Write(ReportText);
                }
                Report.ReportFile = Stream.ToArray();
            }
        }
    }
}

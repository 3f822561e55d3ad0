using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using OF.Zugferd.ExtraSettings;
using OF.Zugferd.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace OF.Zugferd.ZUGFeRD_Import
{
    /// <summary>
    /// Die Dienste rund um eingehende und gespeicherte E-Rechnungen (ZUGFeRDServices: "Import", "ValidCodes",
    /// "EmbedInvoiceXmlInPdf", "ParseText4ExtraValues", "ChangeType"); welcher gemeint ist, sagen die Aufrufparameter.
    /// </summary>
    [KitSingletonService]
    public class ImportService : ZUGFeRDServicePlugin
    {
        public ImportService(string configId, string service)
        {
        }

        public override KitServiceResult InvokeService(params object[] Params)
        {
            // ValidCodes: Name der Codeliste, Rückruf mit den Codes.
            if (Params.Length == 2 && Params[0] is string key && Params[1] is ICallbackMessages<string[]> codesCallback)
            {
                var codes = Codes.Get(key);
                if (codes == null)
                    return KitServiceResult.Error;
                codesCallback.SendMessage(codes);
                return KitServiceResult.OK;
            }
            // ParseText4ExtraValues: Text, Filter, Rückruf mit den gefundenen Merkern.
            if (Params.Length == 3 && Params[0] is string text && (Params[1] is string || Params[1] == null) && Params[2] is ICallbackMessages<Dictionary<string, string>[]> valuesCallback)
            {
                valuesCallback.SendMessage(text.ExtractTextForVariables((string)Params[1]));
                return KitServiceResult.OK;
            }
            // EmbedInvoiceXmlInPdf: XML, PDF, Prüf-Token, Datum, Rückruf mit dem PDF (, Rückmeldungen).
            if (Params.Length >= 5 && Params[0] is byte[] embedXml && Params[1] is byte[] pdf && Params[4] is ICallbackMessages<byte[]> pdfCallback)
            {
                var result = Mustang.ImportFacade.EmbedXml(embedXml, pdf, Params[2] as string, Params[3] as DateTime?).GetResult();
                if (result == null)
                    return KitServiceResult.Error;
                pdfCallback.SendMessage(result);
                return KitServiceResult.OK;
            }
            // ChangeType: XML, XRechnung verlangt, Token, Rechnungsdatum, Rückrufe für XML, Token, Dateien, Meldungen.
            if (Params.Length == 8 && Params[0] is byte[] xml && Params[1] is bool needXRechnung
                && Params[4] is ICallbackMessages<byte[]> xmlCallback && Params[5] is ICallbackMessages<string> tokenCallback
                && Params[6] is ICallbackMessages<Tuple<string, byte[]>> filesCallback && Params[7] is ICallbackMessages<string[]> messagesCallback)
            {
                var date = Params[3] as DateTime?;
                var response = needXRechnung
                    ? Mustang.ImportFacade.ValidateXml(xml, true, date).GetResult()
                    : Mustang.ImportFacade.ValidateStrictWithToken(xml, date).GetResult();
                filesCallback.SendFiles(response);
                if (response.Messages != null)
                    messagesCallback.SendMessage(response.Messages);
                if (response.IsValid == false)
                    return KitServiceResult.Error;
                var token = response.GetToken();
                if (token != null && token != Params[2] as string)
                {
                    xmlCallback.SendMessage(xml);
                    tokenCallback.SendMessage(token);
                }
                return KitServiceResult.OK;
            }
            // Import: Datei (XML oder PDF mit eingebettetem XML), Rückruf für die Dateien (PDF, HTML, uXML, oXML,
            // JSON), Rückruf für die Meldungen der Prüfung.
            if (Params.Length == 3 && Params[0] is byte[] file && Params[1] is ICallbackMessages<Tuple<string, byte[]>> importFiles && Params[2] is ICallbackMessages<string[]> importMessages)
            {
                var isPdf = file.Length > 4 && file[0] == '%' && file[1] == 'P' && file[2] == 'D' && file[3] == 'F';
                OF.Zugferd.ImportResponse response;
                try
                {
                    response = isPdf ? Mustang.ImportFacade.ValidatePdf(file).GetResult() : Mustang.ImportFacade.ValidateXml(file).GetResult();
                }
                // Dienst nicht erreichbar (protokolliert): die HttpRequestException (auch die innere der Anmeldung) kommt unter Mono
                // nicht über die Grenze der Domäne (ihr fehlt der Konstruktor zum Deserialisieren), der Aufrufer bekäme statt der
                // Meldung einen Serialisierungsfehler; so geht die Meldung der Anmeldung ohne sie.
                catch (Exception ex) when (ex is HttpRequestException || ex is NoAccessException)
                {
                    throw new NoAccessException("Anmeldung beim Validierungsservice aktuell nicht möglich. Sind Sie mit dem Internet verbunden?");
                }
                importFiles.SendFiles(response);
                if (response.Messages != null)
                    importMessages.SendMessage(response.Messages);
                return response.IsValid == false ? KitServiceResult.Error : KitServiceResult.OK;
            }
            throw new InvalidProgramException("Unbekannte Aufrufparameter für den ZUGFeRD-Dienst.");
        }
    }
}

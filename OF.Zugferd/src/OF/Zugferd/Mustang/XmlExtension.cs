/*
 * Classifies an e-invoice XML stream by the local name and namespace of its root element, reading
 * only up to that root with comments and whitespace skipped.
 */
using System;
using System.IO;
using System.Xml;

namespace OF.Zugferd.Mustang {
    static class XmlExtension
    {
        public static EInvoiceFormat DetectEInvoiceFormat(this Stream xmlStream)
        {
            var settings = new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true
            };

            using (XmlReader reader = XmlReader.Create(xmlStream,settings))
            {
                // Move to the root element
                reader.MoveToContent();

                // Check root element name and namespace
                string rootElementName = reader.LocalName;
                string rootNamespace = reader.NamespaceURI;

                // Namespaces match by prefix, so any suffix after the shown stem is accepted, and
                // both the name and the namespace must match.
                if (rootElementName == "CrossIndustryInvoice" &&
                    rootNamespace.StartsWith("urn:un:unece:uncefact:data:standard:CrossIndustryInvoice"))
                {
                    return EInvoiceFormat.CII;
                }
                else if ((rootElementName == "Invoice" || rootElementName == "CreditNote") &&
                         rootNamespace.StartsWith("urn:oasis:names:specification:ubl:schema:xsd"))
                {
                    return EInvoiceFormat.UBL;
                }
            }

            // Reached when the root fits neither format, such as a UBL namespace on a root other
            // than Invoice or CreditNote.
            return EInvoiceFormat.Unknown;
        }
    }
}

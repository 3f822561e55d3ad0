using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace OF.Zugferd.Mustang {
    internal static class NormalizeXmlExtensions { 
        public static string NormalizeXml(this string xml) {
            XDocument doc = XDocument.Parse(xml);
            var namespaceUris = new HashSet<string>();

            // 1. Collect all namespace URIs
            foreach (var element in doc.Root.DescendantsAndSelf()) {
                if (element.Name.Namespace != XNamespace.None) {
                    namespaceUris.Add(element.Name.Namespace.NamespaceName);
                }
                foreach (var attribute in element.Attributes().Where(a => a.Name.Namespace != XNamespace.None && !a.IsNamespaceDeclaration && a.Name.Namespace != XNamespace.Xml)) {
                    namespaceUris.Add(attribute.Name.Namespace.NamespaceName);
                }
            }

            // 2. Create a mapping for namespace URIs with their original prefixes
            var uriToPrefixMap = new Dictionary<string, string>();
            int counter = 1;
            foreach (var uri in namespaceUris) {
                // Scans every attribute of the whole document once per URI, so the cost grows with
                // URI count times document size.
                var existingDecl = doc.Root.DescendantsAndSelf().Attributes().Where(a => a.IsNamespaceDeclaration && a.Value == uri).FirstOrDefault();
                // A URI declared only as a default namespace gets a generated prefix such as ns1,
                // ns2, counting up in set order. A URI with no declaration anywhere maps to null,
                // and the first matching declaration wins if a URI has several prefixes.
                uriToPrefixMap[uri] = existingDecl?.Name.LocalName == "xmlns" ? $"ns{counter++}" : existingDecl?.Name.LocalName;
            }

            // 3. Build a new element without namespace declarations
            var newRoot = new XElement(doc.Root.Name);

            // 4. Add the collected namespace declarations to the root node, preserving original prefixes
            foreach (var uriPrefix in uriToPrefixMap) {
                if (string.IsNullOrEmpty(uriPrefix.Value)) {
                    // Only an empty prefix reaches here. The name is a plain attribute called
                    // "Xmlns", not a namespace declaration.
                    newRoot.Add(new XAttribute("Xmlns", uriPrefix.Key)); // default namespace
                } else {
                    newRoot.Add(new XAttribute(XNamespace.Xmlns + uriPrefix.Value, uriPrefix.Key));
                }
            }

            // 5. Copy elements and attributes without namespace declarations
            foreach (var attribute in doc.Root.Attributes().Where(a => !a.IsNamespaceDeclaration)) newRoot.Add(new XAttribute(attribute.Name, attribute.Value));
            CopyContent(doc.Root.Nodes(), newRoot);

            // 6. Return the normalized XML as a string
            var newDoc = new XDocument(newRoot);
            // ToString omits the XML declaration and indents the output.
            return newDoc.ToString();
        }

        private static void CopyContent(IEnumerable<XNode> nodes, XElement parent) {
            foreach (var node in nodes) {
                if (node is XElement element) {
                    // Create a new element without the original, explicit namespace declarations
                    var newElement = new XElement(element.Name);

                    // Copy non-namespace declaration attributes
                    foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration)) {
                        newElement.Add(new XAttribute(attribute.Name, attribute.Value));
                    }

                    // Recursively copy child nodes
                    CopyContent(element.Nodes(), newElement);
                    parent.Add(newElement);
                } else {
                    // For non-element nodes (e.g., text), just add them to the parent element
                    parent.Add(node);
                }
            }
        }
    }
}

/*
 * Builds a self-contained HTML page that describes a main license, its client licenses and their
 * add-ons, using StringBuilder extension methods chained in document order. GetInfosHTML is the
 * public entry point: it hands a body callback to CreateHtmlWrapper, which places the caller's
 * optional head and foot callbacks around it. The body groups client licenses by ClientUID, and
 * GetClientInfosHTML renders each client with its later successor licenses and a merged list of
 * add-ons. RenderHTMLHead and RenderHTMLFoot are helpers a caller can use inside those head and
 * foot callbacks.
 */
using System;
using System.Linq;
using System.Text;

using lCl = IxvoTia.OfficeKit.Logon.ClientLicense;
using lMn = IxvoTia.OfficeKit.Logon.MainLicense;
using lAd = IxvoTia.OfficeKit.Logon.AddonLicense;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    public static class LicenseHtmlRenderer
    {
        /// <summary>
        /// Runs an optional section callback on the shared builder, so a null head, body or foot
        /// still leaves a visible placeholder comment instead of nothing.
        /// </summary>
        private static StringBuilder Render(this StringBuilder sb, Func<StringBuilder, StringBuilder> renderDelegate)
        {
            if (renderDelegate == null)
                return sb.AppendLine("<!-- empty -->");
            else
                return renderDelegate(sb);
        }

        /// <summary>
        /// Writes a title element only when the title has visible text, then the script and then
        /// the style block, each of which falls back to a placeholder comment when blank.
        /// </summary>
        public static StringBuilder RenderHTMLHead(this StringBuilder sb, string title, string headscript, string css)
        {
            if (!string.IsNullOrWhiteSpace(title))
                sb.AppendLine("<title>").AppendLine(title).AppendLine("</title>");

            sb
                .WrapScript(headscript)
                .WrapCss(css);

            return sb;
        }

        /// <summary>
        /// Writes only the foot script, or its placeholder comment when the script is blank.
        /// </summary>
        public static StringBuilder RenderHTMLFoot(this StringBuilder sb, string footscript)
        {
            sb.WrapScript(footscript);

            return sb;
        }

        /// <summary>
        /// Whitespace-only script text counts as absent, so no empty script element is ever
        /// written.
        /// </summary>
        private static StringBuilder WrapScript(this StringBuilder sb, string script)
        {
            if (!string.IsNullOrWhiteSpace(script))
                return sb.AppendLine("<script>").AppendLine(script).AppendLine("</script>");
            else
                return sb.AppendLine("<!-- no script -->");
        }

        private static StringBuilder WrapCss(this StringBuilder sb, string css)
        {
            if (!string.IsNullOrWhiteSpace(css))
                return sb.AppendLine("<style>").AppendLine(css).AppendLine("</style>");
            else
                return sb.AppendLine("<!-- no css -->");
        }

        /// <summary>
        /// The order of the calls fixes the page layout: head content inside the head element, the
        /// body inside a content section, and the foot after that section but still inside the body
        /// element.
        /// </summary>
        static string CreateHtmlWrapper(Func<StringBuilder, StringBuilder> head, Func<StringBuilder, StringBuilder> foot, Func<StringBuilder, StringBuilder> body)
        {
            var sb = new StringBuilder();

            sb
                .AppendLine("<html>")
                .AppendLine("<head>")
                .Render(head)
                .AppendLine("</head>")
                .AppendLine("<body>")
                .AppendLine("<section class='content'>")
                .Render(body)
                .AppendLine("</section>")
                .Render(foot)
                .AppendLine("</body>")
                .AppendLine("</html>");

            return sb.ToString();
        }

        /// <summary>
        /// Cuts only when the text is at least two characters over the limit, so the ellipsis never
        /// replaces a single character. With length 8, a 9-character name stays whole, while a
        /// 10-character name becomes 8 characters plus the ellipsis.
        /// </summary>
        private static string Shorten(this string text, int length)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            if (text.Length > length + 1)
                return text.Substring(0, length) + "…";
            else
                return text;
        }

        /// <summary>
        /// Expects the successors in nachfolge to be sorted by ValidUntil ascending, as
        /// GetInfosHTML supplies them. An index of 0 opens the client's block, and the shared
        /// details name makes the client blocks an exclusive accordion under the HTML details name
        /// rule.
        /// </summary>
        static void GetClientInfosHTML(StringBuilder sb, lCl client, lCl[] nachfolge, int index, bool valid)
        {
            sb.AppendLine("        <details name=\"client-accordion\" class='client-license'" + (index == 0 ? " open" : "") + ">");

            // The summary uses the shortened display name, and the full name is shown again in the
            // details below it.
            sb.AppendLine("          <summary class='label'>" + client.ClientName_ListDisplay.Shorten(8) + ":</summary>");

            sb.AppendLine("          <div class='client-license-details'>");

            sb.AppendLine("            <p class='label'>Mandantlizenzname:</p>");
            sb.AppendLine("            <p class='client-name'>");
            sb.AppendLine($"              {client.ClientName_ListDisplay} <span class='client-uid'>({client.ClientUID})</span>");
            sb.AppendLine("            </p>");

            sb.AppendLine("            <p class='label'>Arbeitsplätze:</p>");
            sb.AppendLine("            <p>");
            // Successor computer counts follow in the order of nachfolge, for example "5
            // (Nachfolge: 5, 8)".
            sb.AppendLine($"              {client.ComputerCount}" + (nachfolge.Length > 0 ? " (Nachfolge: " + String.Join(", ", nachfolge.Select(c => c.ComputerCount)) + ")" : ""));
            sb.AppendLine("            </p>");

            sb.AppendLine("            <p class='label'>Gültigkeit:</p>");
            sb.AppendLine("            <p class='timespan'>");
            sb.AppendLine("              <span>von: " + client.ValidFrom.ToShortDateString() + "</span>");
            // End dates are shown as the day before ValidUntil. Because nachfolge is sorted
            // ascending, Last() is the successor that ends latest.
            sb.AppendLine("              <span>bis: " + client.ValidUntil.AddDays(-1).ToShortDateString() + "</span>" + (nachfolge.Length > 0 
                ? " <span>(Folgelizenz: " + nachfolge.Last().ValidUntil.AddDays(-1).ToShortDateString() + ")</span>" 
                    : ""));
            sb.AppendLine("            </p>");

            sb.AppendLine("            <p class='label'>Addons:</p>");
            sb.AppendLine("            <div class='addon-licenses-group'>");

            // Add-ons of the client and all its successors are merged by AddonName. Within each
            // name, full licenses are ordered by their owner's ValidFrom and test licenses are
            // kept apart. The first entry of the group is kept as a fallback for display.
            foreach (var f in (new[] { client }.Concat(nachfolge)
                .SelectMany(cl => cl.Addons)
                .GroupBy(ad => ad.AddonName)
                .Select(ad => new
                {
                    Name = ad.Key,
                    addons = ad.Where(a => a.IsFullLicense)
                                    .OrderBy(a => a.Owner.ValidFrom)
                                    .ToArray(),
                    test = ad.Where(a => !a.IsFullLicense).ToArray(),
                    first = ad.FirstOrDefault()
                })
                .ToArray()))
            {
                // Picks the first full license that is valid and whose owning client license is
                // valid, then a test license under the same rule. If neither exists, the group's
                // first entry is still shown, marked as not currently valid.
                var actual = f.addons.FirstOrDefault(a => a.IsValid && a.Owner.IsValid);
                var test = f.test.FirstOrDefault(a => a.IsValid && a.Owner.IsValid);

                var license = actual ?? test ?? f.first;
                var haslicense = actual != null || test != null;
                var istest = actual == null && test != null;


                // The client index is part of the accordion name, so opening an add-on closes only
                // its sibling add-ons under the same client.
                sb.AppendLine("            <details class='addon-license' name='addon-accordeon-" + index + "'>");
                // LastIndexOf returns -1 when there is no dot, so adding 1 gives 0 and the whole
                // name is used. For "A.B.Export" the summary shows "Export".
                sb.AppendLine("              <summary class='label'>" + f.Name.Substring(Math.Max(0, f.Name.LastIndexOf('.') + 1)) + "</summary>");
                sb.AppendLine("              <div class='addon-license-details'>");
                sb.AppendLine("                <p class='label'>Name:</p>");
                sb.AppendLine("                <p>");
                sb.AppendLine($"                  {f.Name}" + (haslicense ? (istest ? " (Test)" : "") : " (aktuell nicht gültig)"));
                sb.AppendLine("                </p>");
                if (license != null)
                {
                    sb.AppendLine("                <p class='label'>Menge:</p>");
                    sb.AppendLine("                <p>");
                    sb.AppendLine($"                  {license.ComputerCount}");
                    sb.AppendLine("                </p>");
                    sb.AppendLine("                <p class='label'>Laufzeit:</p>");
                    sb.AppendLine("                <p class='timespan'>");
                    // The start date comes from the add-on's owning client license, while the end
                    // date comes from the add-on itself.
                    sb.AppendLine("                  <span>von: " + license.Owner.ValidFrom.ToShortDateString() + "</span>");
                    sb.AppendLine("                  <span>bis: " + license.ValidUntil.AddDays(-1).ToShortDateString() + "</span>");
                    sb.AppendLine("                </p>");

                }
                sb.AppendLine("              </div>");
                sb.AppendLine("            </details>");
            }

            sb.AppendLine("            </div>");

            sb.AppendLine("          </div>");

            sb.AppendLine("        </details>");
        }

        /// <summary>
        /// A null license still produces a complete page that contains only the error paragraph.
        /// The head and foot callbacks are passed through to the wrapper unchanged.
        /// </summary>
        public static string GetInfosHTML(this IxvoTia.OfficeKit.Logon.MainLicense license, Func<StringBuilder, StringBuilder> head = null, Func<StringBuilder, StringBuilder> footscript = null)
        {


            return CreateHtmlWrapper(head, footscript, sb =>
            {

                sb.AppendLine("<details class='main-license' open>");

                sb.AppendLine("  <summary class='label'>Lizenz:</summary>");
                sb.AppendLine("  <div class='main-license-details'>");
                if (license == null)
                    sb.AppendLine("    <p class='error error-no-license'>Es liegt keine Lizenz vor.</p>");
                else
                {
                    // Clients and Clients_Unfiltered are both grouped by ClientUID, so the "X von
                    // Y" line below counts distinct clients rather than license entries.
                    var groupedValid = license.Clients
                        .GroupBy(c => c.ClientUID)
                        .ToArray();


                    var groupedAll = license.Clients_Unfiltered
                        .GroupBy(c => c.ClientUID)
                        .ToArray();

                    sb.AppendLine("    <p class='label'>Registriert für:</p>");

                    sb.AppendLine("    <p>");
                    sb.AppendLine("      " + license.UserName + " (" + license.UserEmail + ")");
                    sb.AppendLine("    </p>");

                    sb.AppendLine("    <p class='label'>Laufzeit bis:</p>");

                    sb.AppendLine("    <p>");
                    sb.AppendLine($"      {license.ValidUntil.AddDays(-1).ToShortDateString()} </span>");
                    sb.AppendLine("    </p>");

                    sb.AppendLine("    <p class='label'>Gültige Mandanten:</p>");

                    sb.AppendLine("    <p>");
                    sb.AppendLine($"      {groupedValid.Count()} von {groupedAll.Length}");
                    sb.AppendLine("    </p>");

                    sb.AppendLine("    <p class='label'>Support:</p>");

                    sb.AppendLine("    <p>");
                    sb.AppendLine("      " + (license.IsSupportActive ? "Support berechtigt" : "ohne Support"));
                    sb.AppendLine("    </p>");

                    sb.AppendLine("    <details class='client-licenses valid'>");
                    sb.AppendLine("      <summary class='label'>Aktive Mandanten:</summary>");
                    sb.AppendLine("      <div class='client-licenses-group'>");

                    var index = 0;
                    // Every entry of every valid group is rendered, so a ClientUID that has
                    // several entries in Clients gets one block per entry.
                    foreach (var client in groupedValid.SelectMany(c => c))
                    {
                        // Successors are the entries with the same ClientUID in the unfiltered
                        // list that end after this entry, sorted by ValidUntil ascending as
                        // GetClientInfosHTML requires.
                        var nachfolge = groupedAll
                            .Where(cl => cl.Key == client.ClientUID)
                            .SelectMany(cl => cl)
                            .Where(cl => cl.ValidUntil > client.ValidUntil)
                            .OrderBy(cl => cl.ValidUntil)
                            .ToArray();

                        // The post-increment means only the first active client block starts open.
                        GetClientInfosHTML(sb, client, nachfolge, index++, true);
                    };


                    sb.AppendLine("      </div>");
                    sb.AppendLine("    </details>");

                    // The invalid section is written only when some ClientUID appears in the
                    // unfiltered list but not in the valid one.
                    if(groupedAll.Where(c => !groupedValid.Any(v => v.Key == c.Key)).Any())
                    {

                        sb.AppendLine("    <details class='client-licenses invalid'>");
                        sb.AppendLine("      <summary class='label'>Ungültige Mandanten:</summary>");
                        sb.AppendLine("      <div class='client-liecenses-group'>");

                        // The index restarts so that the first invalid client block also starts
                        // open.
                        index = 0;
                        // Take(1) renders one block per invalid ClientUID, built from its first
                        // entry as listed in Clients_Unfiltered. Any of that UID's entries that
                        // end later are shown as its successors.
                        foreach (var client in groupedAll.Where(c => !groupedValid.Any(v => v.Key == c.Key)).SelectMany(c => c.Take(1)))
                        {
                            var nachfolge = groupedAll
                               .Where(cl => cl.Key == client.ClientUID)
                               .SelectMany(cl => cl)
                               .Where(cl => cl.ValidUntil > client.ValidUntil)
                               .OrderBy(cl => cl.ValidUntil)
                               .ToArray();

                            GetClientInfosHTML(sb, client, nachfolge, index++, false);
                        };

                        sb.AppendLine("      </div>");
                        sb.AppendLine("    </details>");
                    }
                }
                sb.AppendLine("  </div>");

                sb.AppendLine("</details>");

                // The body callback returns the same builder it was given, so that
                // CreateHtmlWrapper can continue the chain.
                return sb;
            });

        }
    }
}

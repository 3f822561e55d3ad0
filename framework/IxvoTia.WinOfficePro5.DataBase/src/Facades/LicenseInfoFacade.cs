/*
 * Builds a German rich-text license report by appending IDH formatting calls to a StringBuilder.
 * The MainLicense extension writes a header with the license holder, the end date, the
 * valid-versus-all client count and the support state, then one section per client entry. The
 * ClientLicense extension renders one client section alone and returns it without StartDoc or
 * EndDoc. Both public methods work out a client's successor entries (same ClientUID, later
 * ValidUntil, ascending) and pass them to the private overload, which writes the client block and
 * its merged addon list.
 */
using System;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    public static class LicenseInfoFacade
    {
        public static string GetInfosRTF(this MainLicense License)
        {
            StringBuilder sb = new StringBuilder();

            IDH.StartDoc(sb);
            // A null license yields a document holding only the red notice; StartDoc and EndDoc
            // still wrap it.
            if (License == null)
            {
                IDH.AddParagraph(sb, "Es liegt keine Lizenz vor.", System.Drawing.FontStyle.Bold, _Color.Red);
            }
            else
            {
                IDH.AddParagraph(sb, "Lizenz:", System.Drawing.FontStyle.Bold, _Color.Black, _Indent._2cm, _Size.Normal);
                IDH.AddParagraph(sb);
                IDH.AddSingleText(sb, "Registriert für:", System.Drawing.FontStyle.Regular);
                IDH.Tab(sb, 2);
                IDH.AddParagraph(sb, License.UserName, License.UserEmail);
                IDH.AddSingleText(sb, "Laufzeit bis:", System.Drawing.FontStyle.Regular);
                IDH.Tab(sb, 3);
                // End dates are shown one day before the stored ValidUntil, so a value at the
                // start of a day displays as the previous day.
                IDH.AddParagraph(sb, License.ValidUntil.AddDays(-1).ToShortDateString());

                // Grouping by ClientUID makes the counts below distinct client UIDs rather than
                // entries: Clients gives the valid set and Clients_Unfiltered gives every entry.
                var valid = License
                    .Clients
                    .GroupBy(cl => cl.ClientUID)
                    .ToArray();

                var all = License
                    .Clients_Unfiltered
                    .GroupBy(cl => cl.ClientUID)
                    .ToArray();

                IDH.AddSingleText(sb, "gültige Mandanten:", System.Drawing.FontStyle.Regular);
                IDH.Tab(sb, 3);
                // For example, 3 UIDs in Clients and 5 in Clients_Unfiltered print "3 von 5".
                IDH.AddParagraph(sb, valid.Length.ToString(), " von ", all.Length.ToString());
                IDH.AddSingleText(sb, "Support:", System.Drawing.FontStyle.Regular);
                IDH.Tab(sb, 3);
                IDH.AddParagraph(sb, License.IsSupportActive ? "Support berechtigt" : "ohne Support");

                // Invalid UIDs are those in the unfiltered groups with no matching key among the
                // valid groups.
                var invalid = all.Where(c => !valid.Any(v => v.Key == c.Key)).ToArray();


                // The counter is shared by both loops, so invalid clients keep numbering on after
                // the active ones.
                int i = 0;
                IDH.AddSingleText(sb, "Aktive Mandanten:", System.Drawing.FontStyle.Regular);
                // Every entry of each valid UID gets its own section, whereas the invalid loop
                // below takes only the first entry per UID.
                foreach (var client in valid.SelectMany(c => c))
                {
                    // Successors are taken from the unfiltered set, so later entries of the same
                    // UID are listed even if they are not in Clients.
                    var Nachfolge = all.Where(cl => cl.Key == client.ClientUID).SelectMany(cl => cl).Where(cl => cl.ValidUntil > client.ValidUntil).OrderBy(cl => cl.ValidUntil).ToArray();
                    GetInfosRTF(sb, client, Nachfolge, i++, true);
                }

                if (invalid.Length > 0)
                {
                    IDH.AddSingleText(sb, "Ungültige Mandanten:", System.Drawing.FontStyle.Regular);
                    foreach (var client in invalid.SelectMany(cl => cl.Take(1)))
                    {
                        var Nachfolge = all.Where(cl => cl.Key == client.ClientUID).SelectMany(cl => cl).Where(cl => cl.ValidUntil > client.ValidUntil).OrderBy(cl => cl.ValidUntil).ToArray();
                        GetInfosRTF(sb, client, Nachfolge, i++, false);
                    }
                }

            }
            IDH.EndDoc(sb);

            return sb.ToString();
        }

        public static string GetInfosRTF(this ClientLicense client, int index, bool valid)
        {
            StringBuilder sb = new StringBuilder();

            // Same successor query as in the main-license method, reached through the client's
            // Owner.
            var Nachfolge = client
                .Owner
                .Clients_Unfiltered
                .GroupBy(cl => cl.ClientUID)
                .Where(cl => cl.Key == client.ClientUID)
                .SelectMany(cl => cl)
                .Where(cl => cl.ValidUntil > client.ValidUntil)
                .OrderBy(cl => cl.ValidUntil)
                .ToArray();

            GetInfosRTF(sb, client, Nachfolge, index, valid);

            return sb.ToString();
        }

        private static void GetInfosRTF(StringBuilder sb, ClientLicense client, ClientLicense[] Nachfolge, int i, bool valid)
        {
            if (client == null)
            {
                IDH.AddParagraph(sb, "Es wurde keine Lizenz gefunden!", System.Drawing.FontStyle.Bold, _Color.Red);
            }
            else
            {
                IDH.AddParagraph(sb);
                IDH.AddParagraph(sb, "==============================");

                // Because successors are sorted ascending, Last gives the latest end date; with no
                // successors it falls back to the client's own ValidUntil.
                var endDateTime = Nachfolge.Select(cl => cl.ValidUntil).DefaultIfEmpty(client.ValidUntil).Last();
                bool hasFolgeLicense = Nachfolge.Length > 0;
                // Successor seat counts joined in order, e.g. counts 5 and 10 give "5, 10".
                string HasFolgePlaces = string.Join(", ", Nachfolge.Select(cl => cl.ComputerCount));

                IDH.AddParagraph(sb, "Mandant " + (i + 1) + ":", System.Drawing.FontStyle.Bold, _Color.Black, _Indent._2cm, _Size.Normal);
                IDH.AddParagraph(sb);

                IDH.AddSingleText(sb, "Mandantlizenzname:", System.Drawing.FontStyle.Regular);
                IDH.Tab(sb, 1);
                IDH.AddParagraph(sb, client.ClientName_ListDisplay, "(" + client.ClientUID + ")");

                IDH.AddSingleText(sb, "Arbeitsplätze:", System.Drawing.FontStyle.Regular);
                IDH.Tab(sb, 2);
                IDH.AddParagraph(sb, client.ComputerCount.ToString(), hasFolgeLicense ? " Nachfolge: " + HasFolgePlaces : "");


                // The valid flag from the caller only picks green or red; the dates themselves are
                // not checked here.
                IDH.AddSingleText(sb, "gültig von:", System.Drawing.FontStyle.Regular, valid ? _Color.Green : _Color.Red);
                IDH.Tab(sb, 3);
                IDH.AddParagraph(sb, client.ValidFrom.ToShortDateString());
                IDH.AddSingleText(sb, "gültig bis:", System.Drawing.FontStyle.Regular, valid ? _Color.Green : _Color.Red);
                IDH.Tab(sb, 3);
                IDH.AddParagraph(sb, client.ValidUntil.AddDays(-1).ToShortDateString(), hasFolgeLicense ? " Folgelizenz: " + endDateTime.AddDays(-1).ToShortDateString() : "");

                // Addons of the client and its successors are merged by AddonName. Full licenses
                // are ordered by their owner's ValidFrom, test licenses keep source order, and
                // first is the earliest entry in concat order, which starts with the client's own
                // addons.
                var Addons = new[] { client }
                    .Concat(Nachfolge)
                    .SelectMany(cl => cl.Addons)
                    .GroupBy(ad => ad.AddonName)
                    .Select(ad => new
                    {
                        Name = ad.Key,
                        addons = ad.Where(a => a.IsFullLicense).OrderBy(a => a.Owner.ValidFrom).ToArray(),
                        test = ad.Where(a => !a.IsFullLicense).ToArray(),
                        first = ad.FirstOrDefault()
                    })
                    .ToArray();

                IDH.AddSingleText(sb, "Addons:", System.Drawing.FontStyle.Regular);
                IDH.Tab(sb, 3);
                // Shows the client's own addon entry count and adds the merged name count only
                // when it is larger, e.g. 2 own addons plus one new name from a successor print
                // "2" and "inkl. Nachfolge: 3".
                IDH.AddParagraph(sb, client.Addons.Count.ToString(), client.Addons.Count < Addons.Length ? "inkl. Nachfolge: " + Addons.Length.ToString() : "");

                for (int index3 = 0; index3 < Addons.Length; index3++)
                {
                    var Addon = Addons[index3];
                    IDH.AddParagraph(sb);
                    IDH.AddParagraph(sb, "------------------------------");
                    IDH.AddParagraph(sb, "Addon " + (index3 + 1) + ":", System.Drawing.FontStyle.Bold, _Color.Black, _Indent._2cm, _Size.Normal);
                    IDH.AddParagraph(sb);

                    // The shown addon is the earliest-starting valid full license whose owner is
                    // also valid, else the first such test license, else the group's first entry
                    // so that its data still appears.
                    var full = Addon.addons.Where(a => a.IsValid && a.Owner.IsValid).FirstOrDefault();
                    var test = Addon.test.Where(a => a.IsValid && a.Owner.IsValid).FirstOrDefault();
                    var addOn = full ?? test ?? Addon.first;

                    // With neither a valid full nor a valid test entry, the name gets "(aktuell
                    // nicht gültig)" and the dates turn red.
                    bool hasAddOn = full != null || test != null;
                    bool isTest = full == null && test != null;

                    IDH.AddSingleText(sb, "Name:", System.Drawing.FontStyle.Regular);
                    IDH.Tab(sb, 3);
                    IDH.AddParagraph(sb, Addon.Name, hasAddOn ? (isTest ? " (Test)" : "") : " (aktuell nicht gültig)");
                    if (addOn != null)
                    {
                        IDH.AddSingleText(sb, "Menge:", System.Drawing.FontStyle.Regular);
                        IDH.Tab(sb, 3);
                        IDH.AddParagraph(sb, addOn.ComputerCount.ToString());
                        IDH.AddSingleText(sb, "Laufzeit von:", System.Drawing.FontStyle.Regular, hasAddOn ? _Color.Green : _Color.Red);
                        IDH.Tab(sb, 3);
                        // The start date comes from the owning client license, while the end date
                        // below comes from the addon itself, again shown one day earlier.
                        IDH.AddParagraph(sb, addOn.Owner.ValidFrom.ToShortDateString());
                        IDH.AddSingleText(sb, "Laufzeit bis:", System.Drawing.FontStyle.Regular, hasAddOn ? _Color.Green : _Color.Red);
                        IDH.Tab(sb, 3);
                        IDH.AddParagraph(sb, addOn.ValidUntil.AddDays(-1).ToShortDateString());
                    }
                    IDH.AddParagraph(sb);
                }
            }
        }
    }
}

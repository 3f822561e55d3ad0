/*
 * Two modal dialogs collect the settings for changing many articles or free texts at once. Their
 * controls are public readonly fields, so callers read the state after the dialog closes. The
 * article dialog also derives the checked price groups, the rounding type and a percent for each
 * group. Each constructor stacks its controls top-down in one flow panel and passes it to
 * BatchDialog.AddButtons, which appends OK and Cancel, docks the panel and sizes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Artikel
{
    /// <summary>
    /// Dialog der Sammeländerung mehrerer Artikel (Kontextmenü der Artikelliste): Matchcode, Preise bzw.
    /// Preisgruppen und Bestand. Was gewählt ist, wendet ArtikelVerwaltung.PerformArtikelBatch an.
    /// </summary>
    internal sealed class ArtikelBatchAenderung : KryptonForm
    {
        public readonly KryptonCheckBox ChMatchcode = new KryptonCheckBox { Text = "Matchcode setzen auf" };
        public readonly KryptonTextBox Matchcode = new KryptonTextBox();
        public readonly KryptonCheckBox ChPreise = new KryptonCheckBox { Text = "Preise ändern" };
        public readonly KryptonRadioButton RbAufNettoVKsAnwenden = new KryptonRadioButton { Text = "auf Netto-VKs", Checked = true };
        public readonly KryptonRadioButton RbAufBruttoVKsAnwenden = new KryptonRadioButton { Text = "auf Brutto-VKs" };
        public readonly KryptonRadioButton RbAufEKAnwenden = new KryptonRadioButton { Text = "auf EK" };
        public readonly KryptonRadioButton RbAufFesterAuschlagAnwenden = new KryptonRadioButton { Text = "auf festen Aufschlag" };
        public readonly KryptonRadioButton RbProzent = new KryptonRadioButton { Text = "um Prozent", Checked = true };
        public readonly KryptonRadioButton RbBetrag = new KryptonRadioButton { Text = "um Betrag" };
        public readonly OKFormatBox Prozent = new OKFormatBox { Format = FormatTyp.Percent, ValueText = 0M };
        public readonly OKFormatBox Betrag = new OKFormatBox { Format = FormatTyp.Float, ValueText = 0M };
        public readonly KryptonCheckBox ChPreiseGruppen = new KryptonCheckBox { Text = "Preisgruppen neu berechnen" };
        public readonly KryptonCheckBox ChFehlendePreisgruppen = new KryptonCheckBox { Text = "fehlende Preisgruppen anlegen" };
        public readonly KryptonRadioButton RbRundungAufNetto = new KryptonRadioButton { Text = "Rundung auf Netto", Checked = true };
        public readonly KryptonRadioButton RbRundungAufBrutto = new KryptonRadioButton { Text = "Rundung auf Brutto" };
        /// <summary>
        /// DropDownList blocks typed text, so SelectedItem is one of the enum values added in the
        /// constructor and the cast in RoundingType holds.
        /// </summary>
        public readonly KryptonComboBox Rundung = new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public readonly KryptonCheckBox ChBestand = new KryptonCheckBox { Text = "Bestand ändern" };
        public readonly KryptonRadioButton RbBestandAuf = new KryptonRadioButton { Text = "setzen auf", Checked = true };
        public readonly KryptonRadioButton RbBestandUm = new KryptonRadioButton { Text = "ändern um" };
        /// <summary>
        /// Both quantity boxes take two decimals between minus and plus 999999999, so negative
        /// stock and negative differences can be entered.
        /// </summary>
        public readonly KryptonNumericUpDown Bestand = new KryptonNumericUpDown { DecimalPlaces = 2, Maximum = 999999999, Minimum = -999999999 };
        public readonly KryptonNumericUpDown BestandDiff = new KryptonNumericUpDown { DecimalPlaces = 2, Maximum = 999999999, Minimum = -999999999 };
        /// <summary>Je Preisgruppe: in die Berechnung nehmen, und ein eigener Prozentsatz (leer: der gespeicherte).</summary>
        readonly Dictionary<TArtikelPreisGruppe_FixedChoice.ID, KeyValuePair<KryptonCheckBox, OKFormatBox>> gruppen = new Dictionary<TArtikelPreisGruppe_FixedChoice.ID, KeyValuePair<KryptonCheckBox, OKFormatBox>>();

        public ArtikelBatchAenderung()
        {
            Text = "Artikel gemeinsam ändern";
            FlowLayoutPanel p = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            // Rundung lists the boxed RoundingShifts values in Enum.GetValues order, which sorts
            // by underlying value. Index 0 is preselected so that RoundingType has an item to
            // cast.
            foreach (object v in Enum.GetValues(typeof(ArtikelDiskretCalculator.RoundingShifts)))
                Rundung.Items.Add(v);
            Rundung.SelectedIndex = 0;
            // Controls show in the order they are added: matchcode, then the price options, then
            // the price-group rows from the loop below, then rounding and stock.
            p.Controls.AddRange(new Control[] { ChMatchcode, Matchcode, ChPreise, RbAufNettoVKsAnwenden, RbAufBruttoVKsAnwenden, RbAufEKAnwenden,
                RbAufFesterAuschlagAnwenden, RbProzent, Prozent, RbBetrag, Betrag, ChPreiseGruppen, ChFehlendePreisgruppen });
            // Each price-group enum value gets a checkbox captioned with its name and a float box
            // for its own percent. Both are kept in gruppen, which the two accessors below read.
            foreach (TArtikelPreisGruppe_FixedChoice.ID id in Enum.GetValues(typeof(TArtikelPreisGruppe_FixedChoice.ID)))
            {
                KeyValuePair<KryptonCheckBox, OKFormatBox> g = new KeyValuePair<KryptonCheckBox, OKFormatBox>(
                    new KryptonCheckBox { Text = id.ToString() }, new OKFormatBox { Format = FormatTyp.Float });
                gruppen[id] = g;
                p.Controls.Add(g.Key);
                p.Controls.Add(g.Value);
            }
            p.Controls.AddRange(new Control[] { RbRundungAufNetto, RbRundungAufBrutto, Rundung, ChBestand, RbBestandAuf, Bestand, RbBestandUm, BestandDiff });
            // Added last, so OK and Cancel sit below all the inputs.
            BatchDialog.AddButtons(this, p);
        }

        public bool CreateMissingPreisgruppe { get { return ChFehlendePreisgruppen.Checked; } }

        public ArtikelDiskretCalculator.RoundingShifts RoundingType { get { return (ArtikelDiskretCalculator.RoundingShifts)Rundung.SelectedItem; } }

        /// <summary>Die angehakten Preisgruppen.</summary>
        public TArtikelPreisGruppe_FixedChoice.ID[] PriceGroupsForCalculation
        {
            // Collects the ids whose checkbox is ticked; if none are ticked the array is empty.
            get
            {
                List<TArtikelPreisGruppe_FixedChoice.ID> l = new List<TArtikelPreisGruppe_FixedChoice.ID>();
                foreach (KeyValuePair<TArtikelPreisGruppe_FixedChoice.ID, KeyValuePair<KryptonCheckBox, OKFormatBox>> g in gruppen)
                    if (g.Value.Key.Checked)
                        l.Add(g.Key);
                return l.ToArray();
            }
        }

        /// <summary>Der im Dialog eingetragene Prozentsatz einer Preisgruppe, ohne Eintrag null.</summary>
        public double? GetAdjustedPercentForPriceGroup(TArtikelPreisGruppe_FixedChoice.ID Gruppe)
        {
            // The constructor gives every enum value an entry; an id outside the enum makes the
            // indexer throw KeyNotFoundException.
            OKFormatBox box = gruppen[Gruppe].Value;
            // An empty box yields null instead of 0, so a group without its own entry can be told
            // apart from one set to zero.
            if (string.IsNullOrEmpty(box.Text))
                return null;
            return Convert.ToDouble(box.ValueText);
        }
    }

    /// <summary>
    /// Dialog der Sammeländerung mehrerer Freitexte: zu Artikeln machen und Bestand.
    /// Was gewählt ist, wendet ArtikelVerwaltung.PerformFreitextBatch an.
    /// </summary>
    internal sealed class FreitextBatchAenderung : KryptonForm
    {
        public readonly KryptonCheckBox ChTypToArtikel = new KryptonCheckBox { Text = "in Artikel umwandeln" };
        public readonly KryptonCheckBox ChBestand = new KryptonCheckBox { Text = "Bestand ändern" };
        public readonly KryptonRadioButton RbBestandAuf = new KryptonRadioButton { Text = "setzen auf", Checked = true };
        public readonly KryptonRadioButton RbBestandUm = new KryptonRadioButton { Text = "ändern um" };
        public readonly KryptonNumericUpDown Bestand = new KryptonNumericUpDown { DecimalPlaces = 2, Maximum = 999999999, Minimum = -999999999 };
        public readonly KryptonNumericUpDown BestandDiff = new KryptonNumericUpDown { DecimalPlaces = 2, Maximum = 999999999, Minimum = -999999999 };

        public FreitextBatchAenderung()
        {
            Text = "Freitexte gemeinsam ändern";
            // Unlike the article dialog this panel does not scroll, so its contents must fit the
            // 320 by 600 client area set in AddButtons.
            FlowLayoutPanel p = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            p.Controls.AddRange(new Control[] { ChTypToArtikel, ChBestand, RbBestandAuf, Bestand, RbBestandUm, BestandDiff });
            BatchDialog.AddButtons(this, p);
        }
    }

    /// <summary>
    /// Shared by both dialogs so that they get the same buttons, placement and size.
    /// </summary>
    static class BatchDialog
    {
        /// <summary>OK und Abbrechen unter die Eingaben.</summary>
        internal static void AddButtons(Form f, FlowLayoutPanel p)
        {
            // In a modal form, a button with a DialogResult closes the form with that result, so
            // callers check ShowDialog for OK or Cancel without click handlers.
            KryptonButton ok = new KryptonButton { Text = "OK", DialogResult = DialogResult.OK };
            KryptonButton abbrechen = new KryptonButton { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            p.Controls.Add(ok);
            p.Controls.Add(abbrechen);
            f.Controls.Add(p);
            // Enter triggers OK and Escape triggers Cancel.
            f.AcceptButton = ok;
            f.CancelButton = abbrechen;
            f.StartPosition = FormStartPosition.CenterParent;
            // Both dialogs get the same fixed size; the longer article list scrolls inside it.
            f.ClientSize = new Size(320, 600);
        }
    }
}

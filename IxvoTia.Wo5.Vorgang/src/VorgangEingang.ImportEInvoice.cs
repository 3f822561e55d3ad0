/*
 * Fills the incoming-invoice mask from a ZUGFeRD electronic invoice, whose values are read from
 * the XML by BT and BG identifiers, and from supplier data parsed beforehand. ImportEInvoice sets
 * the invoice dates, number, amounts and VAT breakdown rows, then hands supplier handling to
 * ImportSeller. It then sets the order number and account, and builds the remarks text from
 * correction, cash-discount and note data. ImportSeller either loads a known supplier by database
 * id or copies the parsed supplier fields into the search control. Defining TRACE keeps the
 * Trace.TraceError call compiled in.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

using IxvoTia.OfficeKit.Framework.Shared;
using IxvoTia.OfficeKit.Framework.Shared.ZUGFeRD;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Vorgang.ZUGFeRD;

namespace IxvoTia.Wo5.Vorgang
{
	#region Plugins
	#region 1.Neuer Vorgang
	/// <summary>
	/// [+1+]
	/// </summary>
	[MenuListedPluginExt("KIT", "VorgangEingang", "NeuVonTemplate+Standard", "Eingangsrechnung",
		"Neu", "Tragen Sie eine neue Eingangsrechnung ein.", "#E20E41",
		MenuCategorys.Vorgang, "Eingangsrechnung (neu)", "KIT4.0001",
		IxvoTia.OfficeKit.UserAccessRights.StandardScopes.Auftrag, IxvoTia.OfficeKit.UserAccessRights.Right.Create, "", false)]
	/// <summary>
	/// [+7+] (Mail per ZUGFeRD)
	/// </summary>
	[MenuListedPluginExt("KIT", "VorgangEingang", "NeuVonTemplate+ERechnung", "E-Rechnung einlesen",
		"Neu", "Lesen Sie eine neue ERechnung ein.", "#E20E41",
		MenuCategorys.Vorgang, "E-Rechnung einlesen (neu)", "KIT4.0002",
		IxvoTia.OfficeKit.UserAccessRights.StandardScopes.Auftrag, IxvoTia.OfficeKit.UserAccessRights.Right.Create, "", false)]
	#endregion
	#region 2.Neu Als Kopie
	/// <summary>
	/// [+2+]
	/// </summary>
	[GUIPlugin("KIT", "VorgangEingang", "NeuAlsKopie+Standard", "Eingangsrechnung",
		"Neu als Kopie", "Erstellen Sie ein neues Eingangsrechnung als Kopie einer bestehenden.", "#E20E41")]
	#endregion
	[GUIPlugin("KIT", "VorgangEingang", "Bearbeiten+Standard", "Eingangsrechnung",
			  "bearbeiten", "Bearbeiten Sie diese Eingangsrechnung.", "#E20E41")]

	[GUIPlugin("KIT", "VorgangEingang", "Bearbeiten+ERechnung", "E-Rechnung",
			  "bearbeiten", "Bearbeiten Sie diese E-Rechnung.", "#E20E41")]
	#region 17.Voreinstellungen
	/// <summary>
	/// [+17+]
	/// </summary>
	[MenuListedPluginExt("KIT", "VorgangEingang", "Grundeinstellung+Standard", "Eingangsrechnung",
	   "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Eingangsrechnungen.", "#270EE2",
	   MenuCategorys.Grundeinstellungen, "Eingangsrechnung (Voreinstellungen)", "KIT4.0017",
	   IxvoTia.OfficeKit.UserAccessRights.StandardScopes.Auftrag, IxvoTia.OfficeKit.UserAccessRights.Right.Edit, "", false)]
	#endregion
	#endregion

	public sealed partial class VorgangEingang : Wo5MaskOnlyInputWindow, IPluginColorStyleOwner
	{
		internal void ImportEInvoice(XDocument xml, ZUGFeRD.ZF_LieferantInfo li, int? lieferantPK)
		{
			#region Korrekturbeleg
			// Invoice type code "384" is treated as a correction invoice. Trim lets a code with
			// surrounding whitespace still match.
			bool isCorrectionBill = "384".Equals(xml.GetString("BT-3").Trim());

			// Sign factor for the amounts below, so a correction showing BT-115 as 100.00 ends up
			// as -100.00 in the mask.
			int vOperator = isCorrectionBill ? -1 : 1;
			#endregion

			#region Kopftagebuch
			DateTime? rDate = xml.TryGetDateTime("BT-2");
			string currency = xml.GetString("BT-5");

			DateTime? faelligkeit = xml.TryGetDateTime("BT-9");

			DateRechnung.Date = rDate;
			DateFaelligkeit.Date = faelligkeit;
			RechnungsNummer.Text = xml.GetString("BT-1");
			#endregion
			#region Zahlbetrag & Abzüge
			decimal? zahlbetrag = xml.TryGetDecimal("BT-115");
			// A missing BT-115 stays null here, because multiplying a null decimal gives null.
			Zahlbetrag.ValueText = vOperator * zahlbetrag;

			Anzahlung.ValueText = xml.TryGetDecimal("BT-113");

			GesamtbetragVorRabatt.ValueText = vOperator * xml.TryGetDecimal("BT-112");

			enthalteneMWSt.ValueText = vOperator * xml.TryGetDecimal("BT-110");
			#endregion
			#region MwSt Aufstellung
			var bds = DGVMWStDetails.DataSource;

			var bdsTable = bds.GetAttachedDataTable();
			// The flag stays true while the VAT rows are rebuilt. The finally block resets it even
			// when adding a row throws.
			IsInsideColumnChanged = true;
			try
			{
				// Old rows are removed first, so a repeated import replaces the breakdown rather
				// than appending to it.
				bdsTable.Rows.Clear();
				IEnumerable<XElement> mwstDetailInfos = xml.GetChildrenWithID("BG-23");

				foreach(var mwstDetailInfo in mwstDetailInfos) //Typically this information is unique per VAT category (Code) and VAT rate, but may also be unique just per VAT rate (when the seller is using more than one VAT category code for the same VAT rate and in the same invoice).
				{
					// Each BG-23 group becomes one row, and the sign factor is passed along so
					// correction rows match the header amounts.
					ZF_Helper.AddVatBreakDownRow(bds, mwstDetailInfo, vOperator);
				}
			}
			finally
			{
				IsInsideColumnChanged = false;
			}
			#endregion
			#region Lieferant
			// A supplier failure is written to a log file and traced, then swallowed so the
			// remaining fields still import.
			try
			{
				ImportSeller(li, lieferantPK);
			}
			catch(Exception ex)
			{
				string log = ErrorHandler.GetDebugInfo(ex);
				ErrorHandler.WriteMessageFileToLog("ERechnungEinlesen-ImportSeller.err", log, 3);
				Trace.TraceError("ERechnungEinlesen-ImportSeller: {0}", log);
			}
			#endregion


			string orderNr = xml.GetString("BT-13");
			EigeneBestellung_VorgangNummer.Text = orderNr;

			string konto = xml.GetString("BT-19");
			Konto.Text = konto;


			StringBuilder bem = new StringBuilder();

			#region Korrekturbeleg
			if(isCorrectionBill)
			{
				string relatedBillNr = xml.GetString("BT-25");
				DateTime? relatedBillDate = xml.TryGetDateTime("BT-26");

				bem.AppendLine("## Korrekturrechnung ##").AppendFormat(
					relatedBillDate.HasValue
					? "Korrektur für Rechnung Nr: {0} vom {1:dd.MM.yyyy}"
					: "Korrektur für Rechnung Nr: {0}", relatedBillNr, relatedBillDate).AppendLine().AppendLine();
			}
			#endregion
			#region Paymendconditions
			string payCond = xml.GetString("BT-20"); //#SKONTO#TAGE=7#PROZENT=2.00#
			if(!string.IsNullOrWhiteSpace(payCond))
			{
				// Matches terms of the form #SKONTO#TAGE=n#PROZENT=p#, with an optional
				// #BASISBETRAG=b# part. Percent and base allow no decimals or exactly two.
				// Multiline lets ^ match at every line start, so each line can yield its own term.
				var regex = new Regex(@"^\#SKONTO\#TAGE=(?<days>[0-9]+)\#PROZENT=(?<percent>[0-9]+(\.[0-9]{2})?)(\#BASISBETRAG=(?<base>[0-9]+(\.[0-9]{2})?))?\#", RegexOptions.Multiline);
				var match = regex.Matches(payCond);
				if(match != null && match.Count > 0)
				{
					bem.AppendLine("Skonto-Informationen:");
				}
				int i = 0;
				foreach(Match m in match)
				{
					bool existsNet = false;
					decimal net = 0;
					if(m.Groups["days"] is Group days && days.Success && int.TryParse(days.Value, out int theDays))
					{
						if(m.Groups["percent"] is Group percent && percent.Success && decimal.TryParse(percent.Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal thePercent))
						{
							if(m.Groups["base"] is Group baseG && baseG.Success)
							{
								// If a base amount is present but does not parse, this whole term
								// is skipped.
								if(!(existsNet = decimal.TryParse(baseG.Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out net)))
								{
									continue;
								}
							}
							// Without a base amount the payable amount is used. Example: TAGE=7,
							// PROZENT=2.00 and a payable amount of 250.00 give a discount of 5.00,
							// due seven days after the invoice date.
							net = existsNet ? net : zahlbetrag.Value;

							decimal discNetto = (net * thePercent) / 100.0M;
							// The percentage is stored as a fraction, so 2.00 becomes 0.02. With
							// several terms, the last parsed term is the one left in these two
							// fields, while every term is listed in the remarks.
							Rabatt.ValueText = thePercent / 100.0M;
							Rabattbetrag.ValueText = discNetto;
							// Terms are numbered "(1) ", "(2) " only when the text holds more than
							// one match; a single term gets a leading space instead.
							bem.AppendLine(((match.Count > 1) ? string.Format("({0}) ", (i++) + 1) : " ") +
															"Bis " + rDate.Value.AddDays(theDays).ToShortDateString() + " : " +
															thePercent.ToString("0.00", CultureInfo.CurrentCulture) + "% Skonto = " +
															discNetto.ToString("0.00", CultureInfo.CurrentCulture) + " " + currency);

						}
					}
				}
			}
			#endregion
			#region Bemerkungnen
			// BG-1 holds free-text notes and BT-33 holds the seller's additional legal
			// information; either one triggers the notes section.
			var importedNotesInfos = xml.GetChildrenWithID("BG-1").ToArray();
			var importedNotesInfoLegel = xml.GetString("BT-33");
			if(importedNotesInfos.Length != 0 || !string.IsNullOrEmpty(importedNotesInfoLegel))
			{
				if(bem.Length > 0)
				{
					bem.AppendLine();
				}
				bool first = true;
				// Notes are ordered by their subject code BT-21. Every note after the first is
				// preceded by two line breaks, giving a blank line between notes.
				foreach(var note in importedNotesInfos.Select(b => new { Typ = b.GetString("BT-21"), Text = b.GetString("BT-22") }).OrderBy(b => b.Typ))
				{
					bem.AppendFormat("{3}{3}Anmerkung: {1}{0}{2}", Environment.NewLine, note.Typ, note.Text, first ? "" : Environment.NewLine);
					first = false;
				}
				if(!string.IsNullOrEmpty(importedNotesInfoLegel))
				{
					bem.AppendFormat("{3}{3}{1}{0}{2}", Environment.NewLine, "Weitere Rechtliche Informationen:", importedNotesInfoLegel, first ? "" : Environment.NewLine);
					first = false;
				}
			}
			// Existing remarks are only overwritten when some text was actually collected.
			if(bem.Length > 0)
			{
				Bemerkungen.Text = bem.ToString();
				Bemerkungen.ScrollBars = ScrollBars.Both;
			}
			#endregion
		}
		private void CallLieferantAsNew()
		{
			// The command is created on first use only, so its Enabled state reflects PersonID at
			// that moment.
			Lieferant.CmdCallAsNew ??= new OKCommand { Enabled = Lieferant.PersonID <= 0, Text = "neuen Lieferant anlegen" };
			Lieferant.CmdCallAsNew.PerformExecute();
		}
		private void CallLieferantAsEdit()
		{
			Lieferant.CmdCallEdit ??= new OKCommand { Enabled = Lieferant.PersonID > 0, Text = "Lieferant bearbeiten" };
			Lieferant.CmdCallEdit.PerformExecute();
		}

		private void ImportSeller(ZUGFeRD.ZF_LieferantInfo li, int? sellerDbId)
		{
			OKMaskSearch m = Lieferant;
			// A PersonID of zero or less means no supplier is loaded into the control yet.
			if(m.PersonID <= 0) // noch nichts in die Maske eingelesen
			{
				if(sellerDbId != null && sellerDbId.Value > 0) // aber alle Daten sind in der DB vorhanden, dann diese abfragen
				{
					m.PersonID = sellerDbId.Value;
					m.LookupDataForPersonID();
					// The empty Invoke returns only after the control's thread has run it.
					Invoke(new Action(() => { }));
					return;
				}

				// Lieferant in Daten überführen
				{
					m.Firma = li.sellerFirma;

					if(li.sellerAnsprechName != null)
					{
						// Splits the contact name on spaces. With three words the first becomes
						// the first name and the last the surname, and the middle word is dropped;
						// a single word sets only the surname.
						string[] anspr = li.sellerAnsprechName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

						if(anspr.Length > 1)
						{
							m.Vorname = anspr.First();
						}
						if(anspr.Length > 0)
						{
							m.Nachname = anspr.Last();
						}
					}
					m.Strasse = li.sellerAddressLine1;
					m.Zusatz1 = li.sellerAddressLine2;
					m.Zusatz2 = li.sellerAddressLine3;
					m.PLZ = li.sellerZipCode;
					m.Ort = li.sellerPlace;
					m.Land = li.sellerCountry;
					m.EMail = li.sellerEmail;

					m.IBAN = li.sellerIBAN;
					m.BIC = li.sellerBIC;
					m.Inhaber = li.sellerAccountName;
					// The VAT id is preferred, and the tax number is used when the VAT id is
					// empty.
					m.UStId = !string.IsNullOrEmpty(li.sellerUStID) ? li.sellerUStID : li.sellerStNr;
				}
				// The new-supplier command runs only when no database id was supplied at all. An
				// id of zero or less just leaves the copied fields in place.
				if(sellerDbId == null && m.PersonID <= 0)
				{
					CallLieferantAsNew();
				}
				return;
			}


			// A different, valid database id replaces the supplier already shown, by clearing and
			// reloading it. The same id, or no id, leaves the control unchanged.
			if(sellerDbId != null && sellerDbId.Value > 0 && sellerDbId.Value != m.PersonID)
			{
				m.Clear();
				m.PersonID = sellerDbId.Value;
				m.LookupDataForPersonID();
				Invoke(new Action(() => { }));
				return;
			}
		}

		#region IDisposable Support
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				// PCS is set to null after disposal, so a second Dispose call skips it.
				if(PCS != null)
				{
					PCS.Dispose();
					PCS = null;
				}
			}
			base.Dispose(disposing);
		}


		#endregion
	}
}

/*
 * Matches each bank statement row against the open items shown in the main grid, then tries to
 * book the matched rows automatically. From the open items table it builds one regex per text
 * field (Rechnungsnummer, Kundennummer, Nachname, Firma), whose named groups carry the primary
 * keys of the matching rows, and four dictionaries that map amounts to primary keys. Each bank
 * row's Verwendungszweck is run through the regexes and its Betrag is looked up in the
 * dictionaries. The results go into a Bankauszug_MatchInfo stored in the row and queued. Only
 * after every row is matched is the queue drained, so each row still in the binding source is
 * passed to Bankauszug_TryAutomatischBuchen and restyled by its match state.
 */
using System.Linq;
using IxvoTia.OfficeKit.Remoting.Data;

namespace IxvoTia.Wo5.Buchhaltung
{
	public sealed partial class OffenePostenVerwaltung : IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered, IBankauszugGridAccess
	{
		void BtnBankauszugZuordnen_Click(object sender, System.EventArgs e)
		{
			// Open items come from the DataTable behind the main grid's BindingSource. If it
			// cannot be obtained, the handler throws before any bank row is touched.
			System.Data.DataTable tOffenePosten = IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools.GetAttachedDataTable(DGVMainOffenePosten.DataSource as System.Windows.Forms.BindingSource);
			if (tOffenePosten == null) throw new System.Data.DataException("Auf die OffenePosten Tabelle konnte nicht zugegriffen werden.");

			// Every required column is resolved by name up front. A missing one throws a
			// DataException, so no partial matching ever happens against an incomplete table.
			System.Data.DataColumn colRechnungsnummer = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Rechnungsnummer", tOffenePosten);
			if (colRechnungsnummer == null) throw new System.Data.DataException("Datenspalte Rechnungsnummer konnte nicht gefunden werden.");
			System.Data.DataColumn colKundennummer = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Kundennummer", tOffenePosten);
			if (colKundennummer == null) throw new System.Data.DataException("Datenspalte Kundennummer konnte nicht gefunden werden.");
			System.Data.DataColumn colName = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Nachname", tOffenePosten);
			if (colName == null) throw new System.Data.DataException("Datenspalte Nachname konnte nicht gefunden werden.");
			System.Data.DataColumn colFirma = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Firma", tOffenePosten);
			if (colFirma == null) throw new System.Data.DataException("Datenspalte Firma konnte nicht gefunden werden.");
			// The amount column's name is not fixed: it comes from CalcSourceColumnName, so it
			// follows whatever that property returns.
			System.Data.DataColumn colBetrag = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn(CalcSourceColumnName, tOffenePosten);
			if (colBetrag == null) throw new System.Data.DataException("Datenspalte Zahlungsbetrag konnte nicht gefunden werden.");
			System.Data.DataColumn colGezahlt = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Betrag gezahlt", tOffenePosten);
			if (colGezahlt == null) throw new System.Data.DataException("Datenspalte Gezahltbetrag konnte nicht gefunden werden.");
			System.Data.DataColumn colRestbetrag = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Restbetrag", tOffenePosten);
			if (colRestbetrag == null) throw new System.Data.DataException("Datenspalte Restbetrag konnte nicht gefunden werden.");
			System.Data.DataColumn colRestbetragSkonto = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Restbetrag(Skonto)", tOffenePosten);
			if (colRestbetragSkonto == null) throw new System.Data.DataException("Datenspalte Restbetrag(Skonto) konnte nicht gefunden werden.");
			_ = GebuchtDatumColumn;
			_ = GebuchtColumn;
			System.Data.DataColumn colRechnungsdatum = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Rechnungsdatum", tOffenePosten);
			if (colRechnungsdatum == null) throw new System.Data.DataException("Datenspalte Rechnungsdatum konnte nicht gefunden werden.");

			var OffenePosten = tOffenePosten.Rows.Cast<System.Data.DataRow>().Select(row =>
			{
				// The key is the first column returned by EnsurePrimaryKey, evaluated for each row
				// and cast to int, so a non-int key throws InvalidCastException. Text fields go
				// through ToString, so DBNull becomes an empty string, which the blank filters
				// below drop. Amounts stay nullable.
				return new { pk = (int)row[IxvoTia.OfficeKit.Plugin.DbManager.EnsurePrimaryKey(tOffenePosten, false)[0]],
					rnr = row[colRechnungsnummer].ToString(),
					knr = row[colKundennummer].ToString(),
					name = row[colName].ToString(),
					firma = row[colFirma].ToString(),
					betrag = row.GetNullableValue<decimal>(colBetrag),
					restbetrag = row.GetNullableValue<decimal>(colRestbetrag),
					restbetragskonto = row.GetNullableValue<decimal>(colRestbetragSkonto),
					gezahltbetrag = row.GetNullableValue<decimal>(colGezahlt),
				};
			}).ToArray();

			// Rows sharing an invoice number form one alternative, and their keys are encoded in
			// the group name. For example, pk 7 and 12 with "R100" give "(?<pk7_12>…)", where the
			// body is whatever BankauszugZuordnen_AllowNumberVariations makes of "R100". Blank
			// keys are skipped because an empty pattern would match every text.
			string[] OffenePosten_rimatches = OffenePosten
				.GroupBy(a => a.rnr)
				.Where(a => !string.IsNullOrWhiteSpace(a.Key))
				.Select(a => $@"(?<pk{string.Join('_'.ToString(), a.Select(b => b.pk))}>{BankauszugZuordnen_AllowNumberVariations(a.Key)})").ToArray();
			// "(?!)" never matches, so an empty list yields a regex that always fails instead of
			// an empty pattern that always succeeds. With the alternatives joined by "|", Match
			// returns only the first hit in the text.
			System.Text.RegularExpressions.Regex OffenePosten_rimatchRegex = new System.Text.RegularExpressions.Regex(OffenePosten_rimatches.Length == 0 ? "(?!)" : string.Join("|", OffenePosten_rimatches));

			// The same scheme applies to customer numbers. Several open items of one customer end
			// up in a single group name such as pk3_8_21.
			string[] OffenePosten_kimatches = OffenePosten
				.GroupBy(a => a.knr)
				.Where(a => !string.IsNullOrWhiteSpace(a.Key))
				.Select(a => $@"(?<pk{string.Join('_'.ToString(), a.Select(b => b.pk))}>{BankauszugZuordnen_AllowNumberVariations(a.Key)})").ToArray();
			System.Text.RegularExpressions.Regex OffenePosten_kimatchRegex = new System.Text.RegularExpressions.Regex(OffenePosten_kimatches.Length == 0 ? "(?!)" : string.Join("|", OffenePosten_kimatches));

			// Surnames use the same construction, including the number-variation transform applied
			// to the name text.
			string[] OffenePosten_namematches = OffenePosten
				.GroupBy(a => a.name)
				.Where(a => !string.IsNullOrWhiteSpace(a.Key))
				.Select(a => $@"(?<pk{string.Join('_'.ToString(), a.Select(b => b.pk))}>{BankauszugZuordnen_AllowNumberVariations(a.Key)})").ToArray();
			System.Text.RegularExpressions.Regex OffenePosten_namematchRegex = new System.Text.RegularExpressions.Regex(OffenePosten_namematches.Length == 0 ? "(?!)" : string.Join("|", OffenePosten_namematches));

			// Company names follow the same construction. Each Firma value becomes one alternative
			// naming all rows that carry it.
			string[] OffenePosten_firmamatches = OffenePosten
				.GroupBy(a => a.firma)
				.Where(a => !string.IsNullOrWhiteSpace(a.Key))
				.Select(a => $@"(?<pk{string.Join('_'.ToString(), a.Select(b => b.pk))}>{BankauszugZuordnen_AllowNumberVariations(a.Key)})").ToArray();
			System.Text.RegularExpressions.Regex OffenePosten_firmamatchRegex = new System.Text.RegularExpressions.Regex(OffenePosten_firmamatches.Length == 0 ? "(?!)" : string.Join("|", OffenePosten_firmamatches));

			// Null amounts are excluded. Grouping first keeps dictionary keys unique, with all
			// rows of an equal amount sharing one key array. Decimal equality ignores scale, so
			// 10.0 and 10.00 land on the same key.
			System.Collections.Generic.Dictionary<decimal, int[]> OffenePosten_betrag_pk = OffenePosten
				.GroupBy(a => a.betrag)
				.Where(a => a.Key != null)
				.Select(b => new { b.Key.Value, pks = b.Select(c => c.pk).ToArray() })
				.ToDictionary(a => a.Value, a => a.pks);
			System.Collections.Generic.Dictionary<decimal, int[]> OffenePosten_rbetrag_pk = OffenePosten
				.GroupBy(a => a.restbetrag)
				.Where(a => a.Key != null)
				.Select(b => new { b.Key.Value, pks = b.Select(c => c.pk).ToArray() })
				.ToDictionary(a => a.Value, a => a.pks);
			System.Collections.Generic.Dictionary<decimal, int[]> OffenePosten_rbetragsk_pk = OffenePosten
				.GroupBy(a => a.restbetragskonto)
				.Where(a => a.Key != null)
				.Select(b => new { b.Key.Value, pks = b.Select(c => c.pk).ToArray() })
				.ToDictionary(a => a.Value, a => a.pks);
			System.Collections.Generic.Dictionary<decimal, int[]> OffenePosten_gbetrag_pk = OffenePosten
				.GroupBy(a => a.gezahltbetrag)
				.Where(a => a.Key != null)
				.Select(b => new { b.Key.Value, pks = b.Select(c => c.pk).ToArray() })
				.ToDictionary(a => a.Value, a => a.pks);
			// The bank statement rows come from the DataTable behind the detail grid's
			// BindingSource.
			System.Data.DataTable tBankauszug = IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools.GetAttachedDataTable(DGVDetailAutomatischBuchen.DataSource as System.Windows.Forms.BindingSource);
			if (tBankauszug == null) throw new System.Data.DataException("Auf die Bankauszug Tabelle konnte nicht zugegriffen werden.");

			System.Data.DataColumn colBankuzzugVerwendungszweck = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Verwendungszweck", tBankauszug);
			System.Data.DataColumn colBankuzzugBetrag = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Betrag", tBankauszug);
			System.Data.DataColumn colBankuzzugDatum = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Datum", tBankauszug);
			// If no Zuordnung column exists, a column typed Bankauszug_MatchInfo is added to hold
			// each row's match result.
			System.Data.DataColumn colBankuzzugMatchInfo = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Zuordnung", tBankauszug);
			if (colBankuzzugMatchInfo == null)
			{
				colBankuzzugMatchInfo = tBankauszug.Columns.Add("_Zuordnung", typeof(Bankauszug_MatchInfo));
			}
			if (colBankuzzugVerwendungszweck == null) throw new System.Data.DataException("Datenspalte Verwendungszweck konnte nicht gefunden werden.");
			if (colBankuzzugBetrag == null) throw new System.Data.DataException("Datenspalte Betrag konnte nicht gefunden werden.");
			if (colBankuzzugDatum == null) throw new System.Data.DataException("Datenspalte Datum konnte nicht gefunden werden.");

			// Rows are queued rather than booked immediately. Any throw in the matching loop
			// leaves the handler before the booking loop, so nothing is booked.
			System.Collections.Generic.Queue<System.Tuple<System.Data.DataRow, Bankauszug_MatchInfo>> buchen = new System.Collections.Generic.Queue<System.Tuple<System.Data.DataRow, Bankauszug_MatchInfo>>();
			DGVDetailAutomatischBuchen.Columns[colBankuzzugVerwendungszweck.ColumnName].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			// Select() returns an array of rows, so the loop iterates over that array while it
			// writes match info into the rows.
			foreach (System.Data.DataRow row in tBankauszug.Select())
			{
				string vzw = row[colBankuzzugVerwendungszweck].ToString();
				var rm = OffenePosten_rimatchRegex.Match(vzw);
				var km = OffenePosten_kimatchRegex.Match(vzw);
				var nm = OffenePosten_namematchRegex.Match(vzw);
				var fm = OffenePosten_firmamatchRegex.Match(vzw);
				Bankauszug_MatchInfo matchinfo = new Bankauszug_MatchInfo();
				// A fresh match info is attached to the row first and then filled in by the steps
				// below.
				row[colBankuzzugMatchInfo] = matchinfo;
				if (rm.Success)
				{
					// The numbered group "0" is excluded by the "pk" prefix. Only one alternative
					// of the alternation takes part in a match, so this yields the single group
					// whose name lists the matched rows.
					var groups = rm.Groups.Cast<System.Text.RegularExpressions.Group>().Where(a => a.Success && a.Name.StartsWith("pk"))
						.Select(a => new { key = a.Name.Substring(2).Split('_'), value = a.Value }).ToArray();
					if (groups.Length == 1)
					{
						// The keys are parsed back from the group name. "pk7_12" becomes "7_12",
						// then ["7","12"], then [7,12]. Parts that are not integers are silently
						// dropped.
						int[] OffenePosten_pk = groups[0].key.Select(a => { int p; if (!int.TryParse(a, out p)) return null as int?; else return p as int?; }).Where(a => a != null).Select(a => a.Value).ToArray();
						// An invoice number must identify exactly one open item. Otherwise the
						// error is recorded and NotImplementedException aborts the whole click
						// with nothing booked.
						if (OffenePosten_pk.Length == 1)
						{
							matchinfo.Rechnungsnummer_PrimaryKeys = OffenePosten_pk;
							matchinfo.Rechnungsnummer = groups[0].value;
						}
						else
						{
							matchinfo.Rechnungsnummer_PrimaryKeys = OffenePosten_pk;
							matchinfo.Error = $"Mehrere OffenePosten mit der selben Rechnungsnummer!";
							throw new System.NotImplementedException($"Mehrere OffenePosten mit der selben Rechnungsnummer! Dies sollte nicht möglich sein und ist buchhalterisch ein Fehler!");
						}
					}
					else
					{
						throw new System.NotImplementedException($"mehrere Rechnungsnummern im Verwendungszweck");
					}
				}
				// Unlike invoice numbers, a customer number may map to several open items, and all
				// of their keys are stored without an error.
				if (km.Success)
				{
					var groups = km.Groups.Cast<System.Text.RegularExpressions.Group>().Where(a => a.Success && a.Name.StartsWith("pk"))
						.Select(a => new { key = a.Name.Substring(2).Split('_'), value = a.Value }).ToArray();
					if (groups.Length == 1)
					{
						int[] OffenePosten_pk = groups[0].key.Select(a => { int p; if (!int.TryParse(a, out p)) return null as int?; else return p as int?; }).Where(a => a != null).Select(a => a.Value).ToArray();
						matchinfo.Kundennummer_PrimaryKeys = OffenePosten_pk;
						matchinfo.Kundennummer = groups[0].value;
					}
					else
					{
						matchinfo.Error = $"Mehrere Kundennummern im Verwendungszweck: {string.Join(", ", groups.Select(a => a.value))}";
						throw new System.NotImplementedException($"mehrere Kundennummern im Verwendungszweck");
					}
				}
				// Several rows may share a surname. All of their keys are kept, just as for
				// customer numbers.
				if (nm.Success)
				{
					var groups = nm.Groups.Cast<System.Text.RegularExpressions.Group>().Where(a => a.Success && a.Name.StartsWith("pk"))
						.Select(a => new { key = a.Name.Substring(2).Split('_'), value = a.Value }).ToArray();
					if (groups.Length == 1)
					{
						int[] OffenePosten_pk = groups[0].key.Select(a => { int p; if (!int.TryParse(a, out p)) return null as int?; else return p as int?; }).Where(a => a != null).Select(a => a.Value).ToArray();
						matchinfo.Name_PrimaryKeys = OffenePosten_pk;
						matchinfo.Name = groups[0].value;
					}
					else
					{
						matchinfo.Error = $"Mehrere Namen im Verwendungszweck: {string.Join(", ", groups.Select(a => a.value))}";
						throw new System.NotImplementedException($"mehrere Namen im Verwendungszweck");
					}
				}
				// A company match likewise keeps every key that the matched group name lists.
				if (fm.Success)
				{
					var groups = fm.Groups.Cast<System.Text.RegularExpressions.Group>().Where(a => a.Success && a.Name.StartsWith("pk"))
						.Select(a => new { key = a.Name.Substring(2).Split('_'), value = a.Value }).ToArray();
					if (groups.Length == 1)
					{
						int[] OffenePosten_pk = groups[0].key.Select(a => { int p; if (!int.TryParse(a, out p)) return null as int?; else return p as int?; }).Where(a => a != null).Select(a => a.Value).ToArray();
						matchinfo.Firma_PrimaryKeys = OffenePosten_pk;
						matchinfo.Firma = groups[0].value;
					}
					else
					{
						matchinfo.Error = $"Mehrere Firmen im Verwendungszweck: {string.Join(", ", groups.Select(a => a.value))}";
						throw new System.NotImplementedException($"mehrere Firmen im Verwendungszweck");
					}
				}
				// A missing bank amount counts as zero. Each dictionary then needs an exact
				// decimal match; a miss leaves that key array null.
				decimal radbet = row.GetNullableValue<decimal>(colBankuzzugBetrag) ?? decimal.Zero;
				matchinfo.Betrag = radbet;
				matchinfo.Betrag_PrimaryKeys = OffenePosten_betrag_pk.TryGetValue(radbet, out var primaryKeys) ? primaryKeys : null;
				matchinfo.RestBetrag_PrimaryKeys = OffenePosten_rbetrag_pk.TryGetValue(radbet, out primaryKeys) ? primaryKeys : null;
				matchinfo.RestBetragSkonto_PrimaryKeys = OffenePosten_rbetragsk_pk.TryGetValue(radbet, out primaryKeys) ? primaryKeys : null;
				matchinfo.GezahltBetrag_PrimaryKeys = OffenePosten_gbetrag_pk.TryGetValue(radbet, out primaryKeys) ? primaryKeys : null;
				// Datum is cast directly, so a DBNull or non-DateTime value throws
				// InvalidCastException here.
				matchinfo.Buchungsdatum = (System.DateTime)row[colBankuzzugDatum];
				buchen.Enqueue(new System.Tuple<System.Data.DataRow, Bankauszug_MatchInfo>(row, matchinfo));
			}

			// DGVDetailAutomatischBuchen_CurrentRow is called once, with the last and the current
			// row index, after all match info is written and before booking starts.
			DGVDetailAutomatischBuchen_CurrentRow(_DGVDetailAutomatischBuchen_lastCurrentCellAddress.Y, DGVDetailAutomatischBuchen.CurrentCellAddress.Y);
			while (buchen.Count > 0)
			{
				var tt = buchen.Dequeue();
				// A row the binding source does not contain gets a negative index and is neither
				// booked nor restyled.
				int rowIndex = IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools.GetRowsIndexInBindingSource(DGVDetailAutomatischBuchen.DataSource as System.Windows.Forms.BindingSource, tt.Item1);
				if (rowIndex >= 0)
				{
					// The booking attempt's result and the MatchState it leaves decide the
					// styling. Every row gets its state's cell style, but background colors are
					// set only when booking succeeded and the state is FullMatch.
					var k = Bankauszug_TryAutomatischBuchen(tt.Item1, tt.Item2);
					DGVDetailAutomatischBuchen.Rows[rowIndex].DefaultCellStyle = Bankauszug_GetCellStyle4State(tt.Item2.MatchState);
					if (k && tt.Item2.MatchState == Bankauszug_MatchInfo.State.FullMatch)
					{
						SetBackgroundColors(tt.Item2);
					}
				}
			}
		}
	}
}

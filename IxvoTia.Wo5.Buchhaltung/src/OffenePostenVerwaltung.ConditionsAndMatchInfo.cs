/*
 * Builds static SQL condition objects that filter TVorgang rows by their [Datum] column and by
 * status and type keys, plus a regex that splits text at separators and at letter/digit
 * boundaries. The nested match-info class holds the candidate primary keys that were found for
 * each criterion (Rechnungsnummer, Kundennummer, Name, Firma, Betrag) and classifies the result by
 * how those key lists intersect. Its classification properties read the same fields and are
 * recomputed on every access, so the lists must be filled before MatchState or KeysOfMatchedRows
 * is read. A local enum lists the call types for the list, Zahlungserinnerung and Mahnung actions
 * as print, PDF or e-mail.
 */
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using System;
using System.Linq;
using static IxvoTia.Wo5.Constants.DTI;
using TVorgang = IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgang;
using TVorgangTyp_FixedChoice = IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangTyp_FixedChoice;
namespace IxvoTia.Wo5.Buchhaltung
{
	public sealed partial class OffenePostenVerwaltung : Wo5MasterDetailFiltered, IBankauszugGridAccess
	{
		/// <summary>
		/// Each table name is read once from a new typed table instance, so the conditions below
		/// can qualify their column names.
		/// </summary>
		private static string TableVorgang = new TVorgang().Name;
		private static string TableVorgangMahnung = new TVorgangMahnung().Name;

		static FULLYQUALIFIEDFIELD<DateTime> TouchDateOffenePosten = new FULLYQUALIFIEDFIELD<DateTime>(TableVorgang, "[Datum]");
		static SqlConditionObject<bool> LastSevenDaysOffenePosten = new MOREOREQUAL<DateTime>(TouchDateOffenePosten, LastSevenDays);
		static SqlConditionObject<bool> ThisQuarterYearOffenePosten = new MOREOREQUAL<DateTime>(TouchDateOffenePosten, ThisQuarterYear);
		static SqlConditionObject<bool> ThisHalfYearOffenePosten = new MOREOREQUAL<DateTime>(TouchDateOffenePosten, ThisHalfYear);
		static SqlConditionObject<bool> ThisYearOffenePosten = new MOREOREQUAL<DateTime>(TouchDateOffenePosten, ThisYear);
		/// <summary>
		/// Last year is a half-open range, on or after LastYear and strictly before ThisYear, so it
		/// does not overlap ThisYearOffenePosten.
		/// </summary>
		static SqlConditionObject<bool> LastYearOffenePosten = new ALL(
			new MOREOREQUAL<DateTime>(TouchDateOffenePosten, LastYear),
			new LESS<DateTime>(TouchDateOffenePosten, ThisYear)
			);
		static SqlConditionObject<bool> BeforeLastYearOffenePosten = new LESS<DateTime>(TouchDateOffenePosten, LastYear);

		static FULLYQUALIFIEDFIELD<int> ZaehlerOffenePosten = new FULLYQUALIFIEDFIELD<int>(TableVorgang, "VorgangID");
		static SqlConditionObject<bool> NoOffenePosten = new EQUAL<int>(ZaehlerOffenePosten, new LITERAL<int>(-1));
		/// <summary>
		/// An open item needs a status key equal to 4 and a type key that is one of the six listed
		/// values, both read from fully qualified TVorgang columns.
		/// </summary>
		static AND CondOffenerPosten = new AND(
			new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(new TVorgang().Name, new TVorgangStatus_FixedChoice().PrimaryKey), new LITERAL<int>(4)),
			new IN<int>(new FULLYQUALIFIEDFIELD<int>(new TVorgang().Name, new TVorgangTyp_FixedChoice().PrimaryKey), new SqlConditionObjectArray<int>(11, 13, 15, 17, 27, 29))
			);

		/// <summary>
		/// There are three alternative named groups: sonder matches one of - _ . : , or space,
		/// buchst4zahl matches a digit right after a word character, and zahl4buchst matches a word
		/// character right after a digit. Because \w also covers digits, both digits in AB12 match
		/// buchst4zahl.
		/// </summary>
		static System.Text.RegularExpressions.Regex rgxVariationChecker = new System.Text.RegularExpressions.Regex(@"(?<sonder>[" + System.Text.RegularExpressions.Regex.Escape("-_.:, ") + @"])|(?<buchst4zahl>(?<=\w)\d)|(?<zahl4buchst>(?<=\d)\w)");
		private static FULLYQUALIFIEDFIELD<int> VorgangID = new FULLYQUALIFIEDFIELD<int>("TVorgang", "VorgangID");
		private static SORT MahnungSorting = null;

		class Bankauszug_MatchInfo
		{
			/// <summary>
			/// Values 1 to 5 are exclusive outcomes, while HasMatchError is a separate bit (8) that
			/// MatchState ORs on, so a full match with an error gives 9.
			/// </summary>
			public enum State
			{
				FullMatch = 1,
				LikelyMatch = 2,
				MultiMatch = 3,
				AmbigiousMatch = 4,
				NoMatch = 5,
				HasMatchError = 8
			}
			public int[] Rechnungsnummer_PrimaryKeys;
			public string Rechnungsnummer;
			public int[] Kundennummer_PrimaryKeys;
			public string Kundennummer;
			public int[] Name_PrimaryKeys;
			public string Name;
			public int[] Firma_PrimaryKeys;
			public string Firma;
			public int[] Betrag_PrimaryKeys;
			public decimal Betrag;


			/// <summary>
			/// This yields a key only when the Rechnungsnummer search found exactly one row. Zero
			/// or several candidates give null, and the classification then ignores that list.
			/// </summary>
			public int? Rechnungsnummer_PrimaryKey
			{
				get
				{
					if (Rechnungsnummer_PrimaryKeys == null || Rechnungsnummer_PrimaryKeys.Length != 1)
						return null;

					return Rechnungsnummer_PrimaryKeys[0];
				}
			}

			/// <summary>
			/// Each other list is either null, meaning no constraint, or must contain the single
			/// invoice key. For example, invoice [42] with Betrag [42, 7] and the other lists null
			/// is a full match.
			/// </summary>
			public bool IsFullMatch
			{
				get
				{
					if (Rechnungsnummer_PrimaryKey != null)
						if (Kundennummer_PrimaryKeys == null || Kundennummer_PrimaryKeys.Contains(Rechnungsnummer_PrimaryKey.Value))
							if (Name_PrimaryKeys == null || Name_PrimaryKeys.Contains(Rechnungsnummer_PrimaryKey.Value))
								if (Firma_PrimaryKeys == null || Firma_PrimaryKeys.Contains(Rechnungsnummer_PrimaryKey.Value))
									if (Betrag_PrimaryKeys == null || Betrag_PrimaryKeys.Contains(Rechnungsnummer_PrimaryKey.Value))
										return true;

					return false;
				}
			}

			/// <summary>
			/// With an invoice key this equals a full match. Without one, the non-null lists of the
			/// other four criteria must intersect to exactly one key.
			/// </summary>
			public bool IsLikelyMatch
			{
				get
				{
					if (Rechnungsnummer_PrimaryKey != null)
						return IsFullMatch;
					else
					{
						var match = GetCommonPrimaryKeys(false, Kundennummer_PrimaryKeys, Name_PrimaryKeys, Firma_PrimaryKeys, Betrag_PrimaryKeys);
						return match != null && match.Length == 1;
					}
				}
			}

			public bool IsMultiMatch
			{
				get
				{
					if (Rechnungsnummer_PrimaryKey != null)
						return false;
					else
					{
						var match = GetCommonPrimaryKeys(false, Kundennummer_PrimaryKeys, Name_PrimaryKeys, Firma_PrimaryKeys, Betrag_PrimaryKeys);
						return match != null && match.Length > 1;
					}
				}
			}

			/// <summary>
			/// The result is ambiguous when a unique invoice key is contradicted by another list,
			/// or when lists exist but share no key. For example, Kundennummer [1, 2] and Betrag
			/// [3] intersect to an empty array.
			/// </summary>
			public bool IsAmbigiousMatch
			{
				get
				{
					if (Rechnungsnummer_PrimaryKey != null && !IsFullMatch)
						return true;
					else
					{
						var match = GetCommonPrimaryKeys(false, Kundennummer_PrimaryKeys, Name_PrimaryKeys, Firma_PrimaryKeys, Betrag_PrimaryKeys);
						return match != null && match.Length == 0;
					}
				}
			}

			public bool IsError
			{
				get
				{
					return !string.IsNullOrEmpty(Error);
				}
			}

			/// <summary>
			/// A null intersection means all four non-invoice lists are null.
			/// </summary>
			public bool IsNoMatch
			{
				get
				{
					if (Rechnungsnummer_PrimaryKey != null)
						return false;
					else
					{
						var match = GetCommonPrimaryKeys(false, Kundennummer_PrimaryKeys, Name_PrimaryKeys, Firma_PrimaryKeys, Betrag_PrimaryKeys);
						return match == null;
					}
				}
			}

			/// <summary>
			/// The branches follow the same precedence as MatchState. The ambiguous case returns
			/// every key seen in any list, including the invoice list.
			/// </summary>
			public int[] KeysOfMatchedRows
			{
				get
				{
					if (IsFullMatch)
						return Rechnungsnummer_PrimaryKeys;
					else if (IsLikelyMatch || IsMultiMatch)
						return GetCommonPrimaryKeys(false, Kundennummer_PrimaryKeys, Name_PrimaryKeys, Firma_PrimaryKeys, Betrag_PrimaryKeys);
					else if (IsAmbigiousMatch)
						return GetAllFoundPrimaryKeys();
					else
						return new int[0];
				}
			}

			public State MatchState
			{
				get
				{
					// The conditions are tested in order and the first that holds wins, so a full
					// match, which is also a likely match, reports 1.
					var state = (State)(IsFullMatch ? 1 : IsLikelyMatch ? 2 : IsMultiMatch ? 3 : IsAmbigiousMatch ? 4 : 5);

					if (IsError)
						state |= State.HasMatchError;

					return state;
				}
			}

			internal string Error;

			/// <summary>
			/// Concatenates all non-null lists and removes duplicates by grouping. If every list is
			/// null, Aggregate on the empty sequence throws InvalidOperationException.
			/// </summary>
			private int[] GetAllFoundPrimaryKeys()
			{
				return
					new int[][] {
						Rechnungsnummer_PrimaryKeys,
						Kundennummer_PrimaryKeys,
						Name_PrimaryKeys,
						Firma_PrimaryKeys,
						Betrag_PrimaryKeys
					}
					.Where(a => a != null)
					.Aggregate((a, b) => a.Concat(b).ToArray())
					.GroupBy(a => a)
					.Select(a => a.Key)
					.ToArray();
			}

			/// <summary>
			/// A null list means the criterion adds no constraint, so the other list passes through
			/// unchanged. Only with nullMeansEmptyArray does a null force an empty result. The
			/// order of pk1 is kept.
			/// </summary>
			private int[] GetCommonPrimaryKeys(int[] pk1, int[] pk2, bool nullMeansEmptyArray = false)
			{
				if (nullMeansEmptyArray && (pk1 == null || pk2 == null))
					return new int[0];
				else if (pk1 == null)
					return pk2;
				else if (pk2 == null)
					return pk1;
				else
					return pk1.Where(pk => pk2.Contains(pk)).ToArray();
			}

			/// <summary>
			/// Applies the pairwise intersection left to right, so [3, 5, 7], null and [5, 7, 9]
			/// give [5, 7], and all-null input gives null. First throws when pk_lists is empty, so
			/// at least one entry is required.
			/// </summary>
			public int[] GetCommonPrimaryKeys(bool nullMeansEmptyArray, params int[][] pk_lists)
			{
				int[] result_match = pk_lists.First();

				foreach (int[] pk_list in pk_lists.Skip(1))
					result_match = GetCommonPrimaryKeys(result_match, pk_list, nullMeansEmptyArray);

				return result_match;
			}

			internal int[] RestBetrag_PrimaryKeys;
			internal int[] RestBetragSkonto_PrimaryKeys;
			internal int[] GezahltBetrag_PrimaryKeys;
			internal DateTime Buchungsdatum;
		}

		enum Local_CallType_OffenePostenMahnen
		{
			Print_Main_List = 1,
			Print_Main_ListAsPDF = 2,
			Print_Main_ListAsEXCEL = 3,
			Zahlungserinnerung_Print = 4,
			Zahlungserinnerung_AsPDF = 5,
			Zahlungserinnerung_AsEMail = 14,
			ErsteMahnung_Print = 6,
			ErsteMahnung_AsPDF = 7,
			ErsteMahnung_AsEMail = 15,
			ZweiteMahnung_Print = 8,
			ZweiteMahnung_AsPDF = 9,
			ZweiteMahnung_AsEMail = 16,
			DritteMahnung_Print = 10,
			DritteMahnung_AsPDF = 11,
			DritteMahnung_AsEMail = 17,
			BestehendenMahnvorgang_AsPDF = 12,
			BestehendenMahnvorgang_Print = 13,
			BestehendenMahnvorgang_AsEMail = 18
		}
	}
}

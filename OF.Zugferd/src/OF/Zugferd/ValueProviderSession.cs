/*
 * Holds the input of one invoice generation run: the dataset, the extra and special option
 * dictionaries, and a shared files path. It also carries values filled in later through internal
 * setters, such as the invoice number, the totals and the VAT data. The row accessors read the
 * dataset on every call, and flags such as reverse charge or XRechnung are derived from it and the
 * extras each time.
 */
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static OF.Zugferd.ZUGFeRD_PrintAdapter;

namespace OF.Zugferd
{
	internal class ValueProviderSession
	{
		/// <summary>
		/// Casts the integer in the main row's VorgangTyp column to the enum on every read.
		/// </summary>
		public TVorgangTyp_FixedChoice.ID VorgangsTyp { get { return (TVorgangTyp_FixedChoice.ID)mainrow.GetNullable<int>("VorgangTyp").Value; } }
		public FastSerializableDataSet ds { get; private set; }
		public Dictionary<string, object> xtras { get; private set; }
		public Dictionary<string, object> special { get; private set; }
		public string sharedfiles { get; private set; }
		/// <summary>
		/// The main row is the first row of the first table, so the dataset must have at least one
		/// table holding at least one row.
		/// </summary>
		public DataRow mainrow { get { return ds.Tables[0].Rows[0]; } }

		internal Mapping mapping;

		public string Rechnungsnummer { get; internal set; }
		public DateTime RechnungsDatum { get; internal set; }
		public string Waehrung { get; internal set; }
		public string RefRNum { get; internal set; }
		internal string BuyerCountry;
		public ZUGFeRD_Invoice Rechnung { get; internal set; }
		public IEnumerable<DataRow> VorgangDetail { get; internal set; }
		public VatInfos vatInfo { get; internal set; }
		public ZuschlagAbzugInfos ZuschlagAbzugInfos { get; internal set; }

		public Totals Totals { get; internal set; }

		public ValueProviderSession(FastSerializableDataSet ds, Dictionary<string, object> xtras, Dictionary<string, object> special, string SharedFiles)
		{
			this.ds = ds;
			this.xtras = xtras;
			this.special = special;
			this.sharedfiles = SharedFiles;
		}

		public DataRow VorgangLieferAdresse
		{
			get
			{
				// Returns null both when the table is absent and when it has no rows.
				var table = ds.Tables["TVorgangLieferAdresse"];
				if (table != null)
					return table.AsEnumerable().FirstOrDefault();
				return null;
			}
		}

		public DataRow VorgangFahrzeug
		{
			get
			{
				var table = ds.Tables["TVorgangFahrzeug"];
				if (table != null)
					return table.AsEnumerable().FirstOrDefault();
				return null;
			}
		}

		public bool IsReverseCharge
		{
			get
			{
				// The invoice counts as reverse charge as soon as any row has type 1. Rows with a
				// null type are ignored.
				var table = ds.Tables["TVorgangZusaetze"];
				if (table != null)
					return table.AsEnumerable().Select(r => r.GetNullable<int>("VorgangZusaetzeTyp")).Any(typ => typ.HasValue && typ.Value == 1);
				else
					return false;
			}
		}

		public bool isZUGFeRD
		{
			get
			{
				// Only the string "1" turns the flag on. A non-string value such as the integer 1
				// gives null from "as string", so it yields false.
				return xtras.TryGetValue("PDF.ZUGFeRD", out var temp) && string.Equals(temp as string, "1");
			}
		}

		public bool isXRechnung
		{
			get
			{
				return xtras.TryGetValue("ZUGFeRD.UseXRechnungStandard", out var temp) && string.Equals(temp as string, "1");
			}
		}
	}
}

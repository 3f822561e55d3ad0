/*
 * Extension helpers that turn a mapping of value accessors into plain values and collapse a
 * nullable struct to its default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static OF.Zugferd.ZUGFeRD_PrintAdapter;

namespace OF.Zugferd
{
	public static class InvoiceExtensions
	{
		internal static Dictionary<string, object> GetValues(this Dictionary<string, ValueAccessor> mapping, DataRow row = null)
		{
			// Each accessor is evaluated against the same row. The result keeps the mapping's
			// keys.
			return mapping.ToDictionary(a => a.Key, a => a.Value.GetObjectValue(row));
		}

		internal static type NullToDefault<type>(this Nullable<type> nullable) where type : struct
		{
			// For example, a null decimal? gives 0 and a null DateTime? gives DateTime.MinValue.
			if (nullable == null)
				return default(type);
			else
				return nullable.Value;
		}
	}
}

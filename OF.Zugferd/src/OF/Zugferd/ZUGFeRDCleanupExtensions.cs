/*
 * Walks an object's public properties by reflection, recursing into nested objects and arrays, to
 * decide whether it holds any content. IsEmpty returns false at the first property with content
 * and changes nothing. CleanupAndCheckIfEmpty visits every property, sets empty ones to null and
 * rewrites arrays without their empty items. A list of the objects on the current path stops
 * cyclic references from recursing forever.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace OF.Zugferd
{
	static class ZUGFeRDCleanupExtensions
	{
		public static bool CleanupAndCheckIfEmpty(this object o)
		{
			return IsEmptyOrNullOrInList(o, true);
		}

		public static bool IsEmpty(this object o)
		{
			return IsEmptyOrNullOrInList(o, false);
		}

		/// <param name="o">zu prüfendes Objekt</param>
		/// <param name="propagateEmpty">Gibt an, ob die Prüfung die anderen Objekte löschen soll (EMPTY=NULL)</param>
		/// <param name="l">bereits zu löschende Objekte</param>
		static bool IsEmptyOrNullOrInList(this object o, bool propagateEmpty, List<object> l = null)
		{
			if (o == null) return true;
			// An object already on the path of its ancestors counts as empty, so a back-reference
			// ends the recursion.
			if (l != null && (l == null || l.Contains(o))) return true;

			var ps = o.GetType().GetProperties();
			bool isEmpty = true;
			foreach (var p in ps)
			{
				bool emptyOrNull = true;
				// Indexed properties are skipped.
				if (p.GetIndexParameters().Length == 0)
				{
					var v = p.GetValue(o, null);
					if (v != null)
					{
						var pt = v.GetType();
						// Array?
						if (pt.IsArray)
						{
							// A value-type array such as int[] is boxed into an object[]; its items
							// always count as content.
							var elements = (v as object[]) ?? ((Array)v).Cast<object>().ToArray();
							// An empty array leaves emptyOrNull true, so in cleanup mode the
							// property is set to null.
							if (elements.Length > 0)
							{
								// Value-type items are always kept; reference items are kept only
								// if they are not empty. For example, three items with one empty
								// leave two, which are written back in cleanup mode.
								var newvalues = elements.Where(
									i => pt.GetElementType().IsValueType || !IsEmptyOrNullOrInList(i, propagateEmpty, EnsureAndAdd(l, o))).ToArray();

								if (propagateEmpty && newvalues.Length > 0 && newvalues.Length != elements.Length)
								{
									// setzen ..
									var to_t = GenericCastArray.Value.MakeGenericMethod(new[] { pt.GetElementType() });
									// CastArray is closed over the element type because an
									// object[] cannot be assigned to a property typed, say, Foo[].
									p.SetValue(o, to_t.Invoke(null, new object[] { newvalues }), null);
								}

								// enthält Items ..
								if (newvalues.Length > 0)
								{
									isEmpty = emptyOrNull = false;
									if (!propagateEmpty) return false;
								}
							}
						}
						// Werttype und keine 0?
						else if (pt.IsValueType
							|| (pt.Equals(typeof(string)) && !string.IsNullOrWhiteSpace((string)v))
							|| (!pt.Equals(typeof(string)) && !v.IsEmptyOrNullOrInList(propagateEmpty, EnsureAndAdd(l, o))))
						{
							// Any boxed value type, including 0 or false, counts as content, while
							// a whitespace-only string does not.
							isEmpty = emptyOrNull = false;
							if (!propagateEmpty) return false;
						}

						if (propagateEmpty && emptyOrNull)
						{
							p.SetValue(o, null, null);
						}
					}
				}
			}

			return isEmpty;
		}

		static TElement[] CastArray<TElement>(object[] array)
		{
			return array.Cast<TElement>().ToArray();
		}

		static List<object> EnsureAndAdd(this List<object> list, object value)
		{
			// The list is copied so that sibling branches do not see each other's path entries.
			list = list == null ? new List<object>() : new List<object>(list);
			if (!list.Contains(value)) list.Add(value);
			return list;
		}

		static Lazy<MethodInfo> GenericCastArray =
			new Lazy<MethodInfo>(() => typeof(ZUGFeRDCleanupExtensions).GetMethod("CastArray", BindingFlags.Static | BindingFlags.NonPublic));

	}
}

using IxvoTia.OfficeKit.Remoting.Caching;
using System;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Data.Conditions.Objects
{
	///<summary>
	///This is the class where the LITERAL renderings are stored to help all LITERALS to solve their renderings <br/>
	///and all methods needed too connect them. This is the single-source repository of these formattings and should so be extended if needed.
	///</summary>
	public abstract class LITERAL_Helpers
	{
		/// <summary>
		/// A private constructor on an abstract class allows no instances and no subclasses outside
		/// this type. All members are static.
		/// </summary>
		private LITERAL_Helpers() { }
		
		static LITERAL_Helpers()
		{
			FormatInfoBank = new Dictionary<System.Type, Dictionary<System.Type, string>>();

			// Dictionary.Add throws on a repeated key, so each object type and each rendering
			// attribute can be registered only once.
			FormatInfoBank.Add(typeof(string), CreateRenderFormats(new KeyValuePair<Type, string>(typeof(ACCESS_RenderingAttribute), "\"{0}\"")
																, new KeyValuePair<Type, string>(typeof(WHERE_RenderingAttribute), "'{0}'")
																, new KeyValuePair<Type, string>(typeof(EXPRESSION_RenderingAttribute), "'{0}'")));

			// In the WHERE format the T and Z are written as literal letters, and the value is not
			// converted to UTC. The ACCESS and EXPRESSION formats use DateTime's default text,
			// which follows the current culture.
			FormatInfoBank.Add(typeof(DateTime), CreateRenderFormats(new KeyValuePair<Type, string>(typeof(ACCESS_RenderingAttribute), "#{0}#")
															, new KeyValuePair<Type, string>(typeof(WHERE_RenderingAttribute), "'{0:yyyy-MM-ddTHH:mm:ssZ}'")
															, new KeyValuePair<Type, string>(typeof(EXPRESSION_RenderingAttribute), "#{0}#")));
		}

		private static Dictionary<Type, string> CreateRenderFormats(params KeyValuePair<Type, string>[] KVs)
		{
			Dictionary<Type, string> d = new Dictionary<Type, string>();
			foreach (var kv in KVs)
			{
				d.Add(kv.Key, kv.Value);
			}
			return d;
		}

		///<summary>
		///The formating information bank.
		///</summary>
		private static Dictionary<Type, Dictionary<Type, string>> FormatInfoBank;

		///<summary>
		///Gets the format.
		///</summary>
		///<typeparam name="TObject">The type of the object the format info should be found of.</typeparam>
		///<typeparam name="TRendering">Format Type from the "Rendering...Attribute" families found in LITERAL class declarations.</typeparam>
		///<returns>Returns a format arround '{0}'.</returns>
		public static string GetFormat<TObject, TRendering>()
		{
			// Cached per TObject/TRendering pair, including the "{0}" fallback. This holds only
			// because the bank is filled in the static constructor and never changed afterwards.
			return StaticCache<Ctxt<LITERAL_Helpers, Ctxt<TObject, TRendering>>, string>.IsValid
						? StaticCache<Ctxt<LITERAL_Helpers, Ctxt<TObject, TRendering>>, string>.CachedValue
						: StaticCache<Ctxt<LITERAL_Helpers, Ctxt<TObject, TRendering>>, string>.CachedValue = GetFormat(typeof(TObject), typeof(TRendering));
		}

		///<summary>
		///Gets the format.
		///</summary>
		///<param name="ObjectType">The type of the object the format info should be found of.</param>
		///<param name="RenderingType">Format Type from the "Rendering...Attribute" families found in LITERAL class declarations.</param>
		///<returns>Returns a format arround '{0}'.</returns>
		public static string GetFormat(System.Type ObjectType, System.Type RenderingType)
		{
			Dictionary<Type, string> FormatInfo;

			// The object type must match exactly. Only the rendering type walks up its base
			// classes, so a derived attribute uses its base attribute's format.
			if (FormatInfoBank.TryGetValue(ObjectType, out FormatInfo))
				for (var t = RenderingType; t != null; t = t.BaseType)
				{
					string result;
					if (FormatInfo.TryGetValue(t, out result))
					{
						return result;
					}
				}
			// With no match, the value is inserted without quotes or date markers.
			return "{0}";
		}
	}
}

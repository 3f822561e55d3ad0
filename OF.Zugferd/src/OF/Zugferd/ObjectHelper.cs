using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace OF.Zugferd
{
    public static class ObjectHelper<ObjType> where ObjType : class, new()
    {
        private static PropertyInfo[] Props = typeof(ObjType).GetProperties();

        internal static Dictionary<string, object> ToDictionary(ObjType obj)
        {
            if(obj == null)
            {
                // A null object still yields every key, each mapped to null, so callers get the
                // same key set either way.
                return Props.ToDictionary(a => a.Name.ToLower(), a => (object)null);
            }
            return Props.
                Select(p => new { Name = p.Name, value = p.GetValue(obj), type = p.PropertyType }).
                ToDictionary(a => a.Name.ToLower(), a => a.value == null ? null : Helper.ToDotNet(a.value, a.type));
        }

        internal static ObjType CreateFromDictionary(Dictionary<string, object> value)
        {
            return SetFromDictionary(new ObjType(), value);
        }

        internal static ObjType SetFromDictionary(ObjType obj, Dictionary<string, object> value)
        {
            // A null dictionary returns null even when an object was passed in.
            if (value == null) return null;
            if (obj == null)
            {
                obj = new ObjType();
            }
            // Only properties whose lower-cased name is a key are touched. Lookup uses the
            // dictionary's own comparer, so with a default dictionary the keys must be lower case.
            foreach (var p in Props.Select(p => new { p = p, name = p.Name.ToLower() }).Where(p => value.ContainsKey(p.name)).Select(p => new { p = p.p, value = value[p.name] }))
            {
                var val = p.value is DBNull ? null : p.value;
                string sVal = p.value == null ? "" : p.value.ToString();
                // Properties whose type comes from the invoice schema namespace go through
                // Helper.ToZUGFeRD. A failed conversion is ignored for null or empty-string input
                // and otherwise rethrown as FormatException naming the type, the property and the
                // input text.
                if (p.p.PropertyType.Namespace == typeof(IxvoTia.ZUGFeRD.V2p3p0.CrossIndustryInvoiceType).Namespace)
                {
                    try
                    {
                        p.p.SetValue(obj, Helper.ToZUGFeRD(val, p.p.PropertyType));
                    }
                    catch (Exception E)
                    {
                        if(val != null)
                        {
                            if((val is string) && ((string)val) == "") continue;
                            throw new FormatException(string.Format("{0}.{1} kann nicht mit <{2}> initialisiert werden.", typeof(ObjType).Name, p.p.Name, sVal), E);
                        }
                    }
                }
                else
                if (p.p.PropertyType == typeof(string))
                {
                    p.p.SetValue(obj, val);
                }
                else
                if (p.p.PropertyType.BaseType == typeof(Enum))
                {
                    p.p.SetValue(obj, Helper.GetValueFrom(p.p.PropertyType, sVal));
                }
            }
            return obj;
        }
    }
}

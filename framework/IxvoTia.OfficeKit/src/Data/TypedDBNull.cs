/*
 * A null placeholder typed by its generic argument. GetType reports ValueType rather than the
 * runtime class, and DbType looks ValueType up in typeMap once, falls back to DbType.Object if it
 * is absent, and caches the result. The private constructor leaves the lazily created Value as the
 * only instance per closed type.
 */
using System;
using System.Data;

namespace IxvoTia.OfficeKit.Data
{
    public class TypedDbNull<ValueType> : TypedDbNull
    {
        private DbType? dbtype;

        private TypedDbNull() { }

        public override Type GetType()
        {
            return typeof(ValueType);
        }

        public override DbType DbType
        {
            get
            {
                if (!dbtype.HasValue)
                {
                    DbType dt;

                    if (!typeMap.TryGetValue(typeof(ValueType), out dt))
                    {
                        dbtype = DbType.Object;
                    }
                    else
                    {
                        dbtype = dt;
                    }
                }

                return dbtype.Value;
            }
        }

        private static TypedDbNull<ValueType> value;

        public static TypedDbNull<ValueType> Value
        {
            get
            {
                if (value == null)
                    value = new TypedDbNull<ValueType>();

                return value;
            }
        }
    }

}

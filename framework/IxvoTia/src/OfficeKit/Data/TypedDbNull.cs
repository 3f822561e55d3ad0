using System;
using System.Collections.Generic;
using System.Data;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Ein NULL-Wert, der seinen Datentyp kennt (<see cref="TypedDbNull{ValueType}"/>): als
    /// Parameterwert wird er zu DBNull mit dem passenden <see cref="System.Data.DbType"/>.
    /// </summary>
    [Serializable]
    public abstract class TypedDbNull
    {
        protected static readonly Dictionary<Type, DbType> typeMap = new Dictionary<Type, DbType>
        {
            { typeof(byte), DbType.Byte },
            { typeof(sbyte), DbType.SByte },
            { typeof(short), DbType.Int16 },
            { typeof(ushort), DbType.UInt16 },
            { typeof(int), DbType.Int32 },
            { typeof(uint), DbType.UInt32 },
            { typeof(long), DbType.Int64 },
            { typeof(ulong), DbType.UInt64 },
            { typeof(float), DbType.Single },
            { typeof(double), DbType.Double },
            { typeof(decimal), DbType.Decimal },
            { typeof(bool), DbType.Boolean },
            { typeof(string), DbType.String },
            { typeof(char), DbType.StringFixedLength },
            { typeof(Guid), DbType.Guid },
            { typeof(DateTime), DbType.DateTime },
            { typeof(DateTimeOffset), DbType.DateTimeOffset },
            { typeof(TimeSpan), DbType.Time },
            { typeof(byte[]), DbType.Binary },
        };

        protected TypedDbNull()
        {
        }

        public abstract DbType DbType { get; }

        /// <summary>Der Typ des Werts, für den dieser NULL-Wert steht (abgeleitete Klassen liefern ihn).</summary>
        public new virtual Type GetType() => base.GetType();

        public override string ToString() => string.Empty;
    }
}

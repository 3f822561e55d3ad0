/*
 * Models conditions and aggregates over detail rows reached through a related column.
 * DtlSearchCondition pairs a helper column, which goes to the AggregateDetailValue base, with a
 * boolean condition on the detail rows. SubRender writes that condition into the caller's buffer
 * and parameter list, and the same condition is exposed as the tree's right side and through
 * IDtlSqlCondition. DtlCONTAINS and DtlALL differ only in their class, and each memoises the base
 * lookups in StaticCache. The numeric aggregates keep the column's type as their result type,
 * while DtlCOUNT yields an int for a column of any type.
 */
namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;
    using System.Text;
    using IxvoTia.OfficeKit.Data.Conditions.Objects;
    using IxvoTia.OfficeKit.Remoting.Caching;

    [Serializable]
    public abstract class DtlSearchCondition<DetailType>
        : AggregateDetailValue<bool, int>, IDtlSqlCondition
    {
        /// <summary>
        /// Boolean condition that is evaluated on the detail rows. The constructor sets it once,
        /// and SubRender renders it inside the aggregate.
        /// </summary>
        private SqlConditionObject<bool> DetailCondition;

        public DtlSearchCondition(RELATEDFIELD<int> HelperColumn, SqlConditionObject<bool> DetailCondition)
            : base(HelperColumn)
        {
            this.DetailCondition = DetailCondition;
        }

        /// <summary>
        /// Reports bool as the subtype because the wrapped detail condition is a predicate. This
        /// matches the first type argument given to AggregateDetailValue.
        /// </summary>
        protected override System.Type GetSubType()
        {
            return typeof(bool);
        }

        SqlConditionObject<bool> IDtlSqlCondition.SubCondtion
        {
            get
            {
                return DetailCondition;
            }
        }

        /// <summary>
        /// Appends the detail condition to the same StringBuilder, parameter list and subselect
        /// list, so its text and parameters land in the output of the enclosing statement.
        /// </summary>
        protected override void SubRender<T1>(StringBuilder sb, System.Collections.Generic.List<object> parameters, System.Collections.Generic.List<object> SubSelectInfos)
        {
            DetailCondition.Render<T1>(sb, parameters, SubSelectInfos);
        }

        public override SqlConditionObject GetObjectTreeRightSide()
        {
            return DetailCondition;
        }
    }

    [Serializable]
    public sealed class DtlCONTAINS<DetailType> : DtlSearchCondition<DetailType>
    {
        public DtlCONTAINS(RELATEDFIELD<int> HelperColumn, SqlConditionObject<bool> DetailCondition)
            : base(HelperColumn, DetailCondition)
        {
        }

        public override ConditionObjects GetCorrespondingEnum()
        {
            // The enum slot is keyed by DtlCONTAINS<object>, so every DetailType shares one entry.
            // The first call fills it from the base lookup, and later calls return the stored
            // value.
            if (!StaticCache<DtlCONTAINS<object>, ConditionObjects>.IsValid)
            {
                StaticCache<DtlCONTAINS<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum();
            }
            return StaticCache<DtlCONTAINS<object>, ConditionObjects>.CachedValue;
        }

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
        {
            // This cache key puts PatternSourceType in the type-argument slot. That gives one
            // entry per pattern source, shared by every DetailType.
            if (!StaticCache<DtlCONTAINS<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid)
            {
                StaticCache<DtlCONTAINS<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
            }
            return StaticCache<DtlCONTAINS<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue;
        }
    }

    [Serializable]
    public sealed class DtlALL<DetailType> : DtlSearchCondition<DetailType>
    {
        public DtlALL(RELATEDFIELD<int> HelperColumn, SqlConditionObject<bool> DetailCondition)
            : base(HelperColumn, DetailCondition)
        {
        }

        public override ConditionObjects GetCorrespondingEnum()
        {
            // Uses the same caching as DtlCONTAINS but under DtlALL keys, so the two classes never
            // read each other's entries.
            if (!StaticCache<DtlALL<object>, ConditionObjects>.IsValid)
            {
                StaticCache<DtlALL<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum();
            }
            return StaticCache<DtlALL<object>, ConditionObjects>.CachedValue;
        }

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
        {
            if (!StaticCache<DtlALL<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid)
            {
                StaticCache<DtlALL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
            }
            return StaticCache<DtlALL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue;
        }
    }

    /// <summary>
    /// Base for aggregates whose result type equals the aggregated column's type; for example,
    /// DtlSUM&lt;decimal&gt; over a RELATEDFIELD&lt;decimal&gt; is a decimal-valued aggregate.
    /// </summary>
    [Serializable]
    public abstract class DtlNumericAggregate<NumericType>
        : AggregateDetailValue<NumericType, NumericType>
    {
        public DtlNumericAggregate(RELATEDFIELD<NumericType> AggregatedColumn)
            : base(AggregatedColumn)
        {
        }
    }

    /// <summary>
    /// The five numeric aggregates below add no members, so only their class tells SUM, AVG, VAR,
    /// MIN and MAX apart.
    /// </summary>
    [Serializable]
    public sealed class DtlSUM<NumericType>
        : DtlNumericAggregate<NumericType>
    {
        public DtlSUM(RELATEDFIELD<NumericType> AggregatedColumn)
            : base(AggregatedColumn)
        {
        }
    }

    [Serializable]
    public sealed class DtlAVG<NumericType>
        : DtlNumericAggregate<NumericType>
    {
        public DtlAVG(RELATEDFIELD<NumericType> AggregatedColumn)
            : base(AggregatedColumn)
        {
        }
    }

    [Serializable]
    public sealed class DtlVAR<NumericType>
        : DtlNumericAggregate<NumericType>
    {
        public DtlVAR(RELATEDFIELD<NumericType> AggregatedColumn)
            : base(AggregatedColumn)
        {
        }
    }


    [Serializable]
    public sealed class DtlMIN<NumericType>
        : DtlNumericAggregate<NumericType>
    {
        public DtlMIN(RELATEDFIELD<NumericType> AggregatedColumn)
            : base(AggregatedColumn)
        {
        }
    }


    [Serializable]
    public sealed class DtlMAX<NumericType>
        : DtlNumericAggregate<NumericType>
    {
        public DtlMAX(RELATEDFIELD<NumericType> AggregatedColumn)
            : base(AggregatedColumn)
        {
        }
    }

    /// <summary>
    /// Unlike the numeric aggregates, the result type is fixed to int, while the counted column can
    /// be of any DetailType.
    /// </summary>
    [Serializable]
    public sealed class DtlCOUNT<DetailType>
        : AggregateDetailValue<int, DetailType>
    {
        public DtlCOUNT(RELATEDFIELD<DetailType> AggregatedColumn)
            : base(AggregatedColumn)
        {
        }
    }

}

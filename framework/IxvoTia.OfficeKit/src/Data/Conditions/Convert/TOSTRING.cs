/*
 * Converts one input to a string inside a condition, adding only cached lookups of its enum value
 * and rendering pattern to the conversion base.
 */
using System;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Convert
{
    [Serializable]
    public sealed class TOSTRING<InputType> : SqlStringConvertSingle<InputType>
    {
        public TOSTRING(SqlConditionObject<InputType> Input) : base(Input) { }

        /// <summary>
        /// Static per closed InputType, so TOSTRING&lt;int&gt; and TOSTRING&lt;string&gt; each
        /// compute their own value.
        /// </summary>
        static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<TOSTRING<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<TOSTRING<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<TOSTRING<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }
}

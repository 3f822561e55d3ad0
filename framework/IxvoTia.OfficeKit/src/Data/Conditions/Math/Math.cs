/*
 * Builds the binary arithmetic nodes of a condition tree: ADD, SUB, MUL, DIV and MOD. Each passes
 * both operands of one NumType to the shared dual base and adds two cached lookups. The
 * ConditionObjects value is kept in a static field of the closed class, with None meaning not yet
 * computed. The rendering pattern is kept in a StaticCache slot keyed on the class paired with the
 * renderer type.
 */
using System;
using System.Collections.Generic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Math
{
    [Serializable]
    public sealed class ADD<NumType> : SqlMathLogicalDual<NumType>
    {
        public ADD(SqlConditionObject<NumType> LeftSideInput, SqlConditionObject<NumType> RightSideInput)
            : base(LeftSideInput, RightSideInput) { }

        /// <summary>
        /// A static in a generic class exists once per closed type, so ADD&lt;int&gt; and
        /// ADD&lt;decimal&gt; each ask the base once. If the base answers None, nothing is kept,
        /// and it is asked again on the next call.
        /// </summary>
        static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        /// <summary>
        /// Unlike the enum, this slot ignores NumType. ADD&lt;int&gt; rendered by R stores its
        /// pattern under ADD&lt;R&gt;. ADD&lt;decimal&gt; rendered by R then finds that pattern
        /// already there, while SUB&lt;R&gt; is a different slot.
        /// </summary>
        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<ADD<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<ADD<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<ADD<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    /// <summary>
    /// Same two caches as ADD, keyed on SUB; MUL, DIV and MOD below repeat the pattern with their
    /// own types.
    /// </summary>
    [Serializable]
    public sealed class SUB<NumType> : SqlMathLogicalDual<NumType>
    {
        public SUB(SqlConditionObject<NumType> LeftSideInput, SqlConditionObject<NumType> RightSideInput)
            : base(LeftSideInput, RightSideInput) { }

        private static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;
        private static Dictionary<Type, string> myPatterns = new Dictionary<Type, string>();

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<SUB<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<SUB<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<SUB<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    [Serializable]
    public sealed class MUL<NumType> : SqlMathLogicalDual<NumType>
    {
        public MUL(SqlConditionObject<NumType> LeftSideInput, SqlConditionObject<NumType> RightSideInput)
            : base(LeftSideInput, RightSideInput) { }

        static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<MUL<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<MUL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<MUL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    [Serializable]
    public sealed class DIV<NumType> : SqlMathLogicalDual<NumType>
    {
        public DIV(SqlConditionObject<NumType> LeftSideInput, SqlConditionObject<NumType> RightSideInput)
            : base(LeftSideInput, RightSideInput) { }

        static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<DIV<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<DIV<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<DIV<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    [Serializable]
    public sealed class MOD<NumType> : SqlMathLogicalDual<NumType>
    {
        public MOD(SqlConditionObject<NumType> LeftSideInput, SqlConditionObject<NumType> RightSideInput)
            : base(LeftSideInput, RightSideInput) { }

        static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<MOD<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<MOD<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<MOD<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }
}

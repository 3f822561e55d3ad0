/*
 * Builds the comparison nodes of a SQL condition tree: plain binary comparisons, IN against a
 * list, and equality of a DateTime against a DateOffset literal. The negated forms do no rendering
 * of their own; each wraps the matching positive node in NOT. Most nodes cache two lookups in
 * static slots: the ConditionObjects value and the rendering pattern. Later calls can then skip
 * the base computation. IN and DATE_EQUAL keep two different objects for a side: one returned by
 * GetRightSide and one reported in the object tree.
 */
using System;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Remoting.Caching;


namespace IxvoTia.OfficeKit.Data.Conditions.Compare
{
    /// <summary>
    /// Adds nothing to the base comparison except the two cached lookups below.
    /// </summary>
    [Serializable]
    public sealed class EQUAL<CompareType> : SqlComparison<CompareType>
    {
        public EQUAL(SqlConditionObject<CompareType> LeftSideInput, SqlConditionObject<CompareType> RightSideInput)
            : base(LeftSideInput, RightSideInput)
        {

        }

        /// <summary>
        /// Keyed on EQUAL&lt;object&gt; whatever CompareType is, so EQUAL&lt;int&gt; and
        /// EQUAL&lt;string&gt; share one slot. When the slot is not valid, the base is asked and
        /// its result is stored and returned in the same expression.
        /// </summary>
        public override ConditionObjects GetCorrespondingEnum() => StaticCache<EQUAL<object>, ConditionObjects>.IsValid ? StaticCache<EQUAL<object>, ConditionObjects>.CachedValue
            : (StaticCache<EQUAL<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum());

        /// <summary>
        /// This slot is keyed on the renderer type instead. Rendering EQUAL&lt;int&gt; with
        /// renderer R fills the slot of EQUAL&lt;R&gt;. EQUAL&lt;string&gt; rendered by R then
        /// reads that same pattern, while a second renderer gets a slot of its own.
        /// </summary>
        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<EQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<EQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<EQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());

    }


    /// <summary>
    /// Inequality is a NOT around an EQUAL of the same operands, so it renders as NOT does for the
    /// wrapped node.
    /// </summary>
    [Serializable]
    [SqlConditionShortCut(typeof(EQUAL<>))]
    public sealed class NOTEQUAL<CompareType> : NOT
    {
        public NOTEQUAL(SqlConditionObject<CompareType> LeftSideInput, SqlConditionObject<CompareType> RightSideInput)
            : base(new EQUAL<CompareType>(LeftSideInput, RightSideInput))
        {

        }

        /// <summary>
        /// Takes the left side that NOT reports and returns that node's own left side, one level
        /// deeper. The tree then shows the compared operands instead of the inner EQUAL; the next
        /// method does the same for the right side.
        /// </summary>
        public override SqlConditionObject GetObjectTreeLeftSide() => base.GetObjectTreeLeftSide().GetObjectTreeLeftSide();

        public override SqlConditionObject GetObjectTreeRightSide() => base.GetObjectTreeLeftSide().GetObjectTreeRightSide();

        /// <summary>
        /// A fixed value, neither cached nor taken from NOT.
        /// </summary>
        sealed public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.NOTEQUAL;
    }

    [Serializable]
    public sealed class LESS<CompareType> : SqlComparison<CompareType>
    {
        public LESS(SqlConditionObject<CompareType> LeftSideInput, SqlConditionObject<CompareType> RightSideInput)
            : base(LeftSideInput, RightSideInput)
        {

        }

        /// <summary>
        /// Same scheme as EQUAL, but every key names LESS, so its values never mix with another
        /// comparison's. LESSOREQUAL, MORE and MOREOREQUAL below follow the same rule with their
        /// own types.
        /// </summary>
        public override ConditionObjects GetCorrespondingEnum() => StaticCache<LESS<object>, ConditionObjects>.IsValid ? StaticCache<LESS<object>, ConditionObjects>.CachedValue
            : (StaticCache<LESS<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum());

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<LESS<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<LESS<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<LESS<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());


    }

    [Serializable]
    public sealed class LESSOREQUAL<CompareType> : SqlComparison<CompareType>
    {
        public LESSOREQUAL(SqlConditionObject<CompareType> LeftSideInput, SqlConditionObject<CompareType> RightSideInput)
            : base(LeftSideInput, RightSideInput)
        {

        }

        public override ConditionObjects GetCorrespondingEnum() => StaticCache<LESSOREQUAL<object>, ConditionObjects>.IsValid ? StaticCache<LESSOREQUAL<object>, ConditionObjects>.CachedValue
            : (StaticCache<LESSOREQUAL<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum());

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<LESSOREQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<LESSOREQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<LESSOREQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    [Serializable]
    public sealed class MORE<CompareType> : SqlComparison<CompareType>
    {
        public MORE(SqlConditionObject<CompareType> LeftSideInput, SqlConditionObject<CompareType> RightSideInput)
            : base(LeftSideInput, RightSideInput)
        {

        }

        public override ConditionObjects GetCorrespondingEnum() => StaticCache<MORE<object>, ConditionObjects>.IsValid ? StaticCache<MORE<object>, ConditionObjects>.CachedValue
            : (StaticCache<MORE<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum());

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<MORE<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<MORE<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<MORE<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    [Serializable]
    public sealed class MOREOREQUAL<CompareType> : SqlComparison<CompareType>
    {
        public MOREOREQUAL(SqlConditionObject<CompareType> LeftSideInput, SqlConditionObject<CompareType> RightSideInput)
            : base(LeftSideInput, RightSideInput)
        {

        }

        public override ConditionObjects GetCorrespondingEnum() => StaticCache<MOREOREQUAL<object>, ConditionObjects>.IsValid ? StaticCache<MOREOREQUAL<object>, ConditionObjects>.CachedValue
            : (StaticCache<MOREOREQUAL<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum());

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<MOREOREQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<MOREOREQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<MOREOREQUAL<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    /// <summary>
    /// Tests one operand against a list, which is held twice: once as given and once as a tree of
    /// list-part nodes.
    /// </summary>
    [Serializable]
    public sealed class IN<CompareType> : SqlComparisonMulti<CompareType>
    {
        SqlConditionObject<CompareType> LeftSide;

        SqlConditionObject<CompareType[]> Parts;

        SqlConditionObject<CompareType> RenderingHelper;

        /// <summary>
        /// No operands go to the base constructor; both sides come from the overrides below.
        /// </summary>
        public IN(SqlConditionObject<CompareType> LS, SqlConditionObject<CompareType[]> RS)
        {
            // Fills RenderingHelper through the ref argument from the array operand, with
            // COLONSEPERATED_ListPart as node type and Empty as third argument.
            Helpers.BuildListTree<COLONSEPERATED_ListPart<CompareType>, CompareType>(ref RenderingHelper, RS, SqlConditionObject<CompareType>.Empty);

            LeftSide = LS;
            Parts = RS;
        }

        public override ConditionObjects GetCorrespondingEnum() => StaticCache<IN<object>, ConditionObjects>.IsValid ? StaticCache<IN<object>, ConditionObjects>.CachedValue
            : (StaticCache<IN<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum());

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<IN<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<IN<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<IN<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());

        public override SqlConditionObject GetLeftSide() => LeftSide;

        /// <summary>
        /// Hands out the built list tree, while the object tree reports the array operand as it was
        /// given.
        /// </summary>
        public override SqlConditionObject GetRightSide() => RenderingHelper;

        public override SqlConditionObject GetObjectTreeRightSide() => Parts;
    }

    [Serializable]
    public sealed class INRANGE<CompareType> : SqlComparisonMulti<CompareType>
    {
        public INRANGE()
        {

        }
    }

    /// <summary>
    /// Node type of IN's list tree. Having no access modifier, it is internal to the assembly.
    /// </summary>
    [Serializable]
    sealed class COLONSEPERATED_ListPart<CompareType> : Helpers.ListPartConditionObject<CompareType>
    {
        public COLONSEPERATED_ListPart()
        {
        }

        internal override void Init(SqlConditionObject<CompareType> LS, SqlConditionObject<CompareType> RS)
        {
            base.Init(LS, RS);
        }

        public override ConditionObjects GetCorrespondingEnum() => StaticCache<COLONSEPERATED_ListPart<object>, ConditionObjects>.IsValid ? StaticCache<COLONSEPERATED_ListPart<object>, ConditionObjects>.CachedValue
            : (StaticCache<COLONSEPERATED_ListPart<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum());

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<COLONSEPERATED_ListPart<PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<COLONSEPERATED_ListPart<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<COLONSEPERATED_ListPart<PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    [Serializable]
    public sealed class DATE_EQUAL<CompareType> : SqlComparison<DateTime, CompareType>
        where CompareType : DateOffset
    {
        RELATIVEDATELITERAL RightSideHelper;

        public DATE_EQUAL(SqlConditionObject<DateTime> LeftSideInput, SqlConditionObject<CompareType> RightSideInput)
            : base(LeftSideInput, RightSideInput)
        {
            // The right side must yield a DateOffset value object, otherwise NotSupportedException
            // is thrown. A constructed instance therefore always has RightSideHelper set.
            var RightObject = RightSideInput.GetValueObject() as DateOffset;
            if (RightObject == null)
                throw new NotSupportedException("Dieser Vergleich kann nur zwischen Feld und Literalen ausgeführt werden");
            RightSideHelper = new RELATIVEDATELITERAL(RightObject);
        }

        /// <summary>
        /// Answers with the relative-date literal made from the offset; the object tree below
        /// reports the operand passed to the base.
        /// </summary>
        public override SqlConditionObject GetRightSide() => RightSideHelper;

        public override SqlConditionObject GetObjectTreeRightSide() => base.GetRightSide();

        /// <summary>
        /// Static per closed CompareType. None means not yet computed, so a base result of None is
        /// asked for again on every call.
        /// </summary>
        private static ConditionObjects myEnum = ConditionObjects.None;

        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        /// <summary>
        /// Ctxt pairs DATE_EQUAL&lt;DateOffset&gt; with the renderer, so all offset types share one
        /// pattern per renderer.
        /// </summary>
        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<Ctxt<DATE_EQUAL<DateOffset>, PatternSourceType>, SqlConditionObject.RenderingPattern>.IsValid ? StaticCache<Ctxt<DATE_EQUAL<DateOffset>, PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue
            : (StaticCache<Ctxt<DATE_EQUAL<DateOffset>, PatternSourceType>, SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());
    }

    /// <summary>
    /// Built like NOTEQUAL, so the literal check of DATE_EQUAL's constructor applies here too.
    /// </summary>
    [Serializable]
    [SqlConditionShortCut(typeof(DATE_EQUAL<>))]
    public sealed class DATE_NOTEQUAL<CompareType> : NOT
        where CompareType : DateOffset
    {
        public DATE_NOTEQUAL(SqlConditionObject<DateTime> LeftSideInput, SqlConditionObject<CompareType> RightSideInput)
            : base(new DATE_EQUAL<CompareType>(LeftSideInput, RightSideInput))
        {

        }

        /// <summary>
        /// Skips the inner DATE_EQUAL, so the tree's right side comes from DATE_EQUAL's object
        /// tree, not from its helper.
        /// </summary>
        public override SqlConditionObject GetObjectTreeLeftSide() => base.GetObjectTreeLeftSide().GetObjectTreeLeftSide();

        public override SqlConditionObject GetObjectTreeRightSide() => base.GetObjectTreeLeftSide().GetObjectTreeRightSide();

        sealed public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.DATE_NOTEQUAL;
    }
}

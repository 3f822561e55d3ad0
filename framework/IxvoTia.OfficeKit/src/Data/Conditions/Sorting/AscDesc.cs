/*
 * Renders the sorting part of a query. ASC and DESC each wrap a single field and render it
 * followed by its direction keyword. SORT_ListPart joins such entries into a list tree.
 * RenderInverted sets an instance flag for one Render call and clears it in finally. While set,
 * ASC writes DESC and DESC writes ASC, and list nodes pass the inversion down to their sides. This
 * reverses a whole ORDER BY list at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using static IxvoTia.OfficeKit.Data.Conditions.StringRenderingAttribute;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Sorting
{
    [Serializable]
    sealed class SORT_ListPart : Helpers.ListPartConditionObject<Sorting>, IRenderInverted
    {
        /// <summary>
        /// Only true during a RenderInverted call; the finally block restores false even if
        /// rendering throws.
        /// </summary>
        bool Inverted = false;

        public SORT_ListPart()
        {
        }

        internal override void Init(SqlConditionObject<Sorting> LS, SqlConditionObject<Sorting> RS)
        {
            base.Init(LS, RS);
        }

        static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<Ctxt<SORT_ListPart,PatternSourceType>, RenderingPattern>.IsValid ? StaticCache<Ctxt<SORT_ListPart,PatternSourceType>, RenderingPattern>.CachedValue
            : (StaticCache<Ctxt<SORT_ListPart,PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());

        public StringBuilder RenderInverted<Renderer>(StringBuilder sb, List<object> Parameters, List<object> SubSelectInfo) where Renderer : StringRenderingAttribute
        {
            Inverted = true;
            try
            {
                return this.Render<Renderer>(sb, Parameters, SubSelectInfo);
            }
            finally
            {
                Inverted = false;
            }
        }

        /// <summary>
        /// The inverted path handles only the four placeholders below; any other placeholder writes
        /// nothing. Both sides must implement IRenderInverted, or the cast throws
        /// InvalidCastException.
        /// </summary>
        protected override void RenderingDispatcher<PatternSourceType>(StringBuilder sb, List<object> parameters, string RenderType, List<object> SubSelectInfo)
        {
            if (Inverted)
            {
                switch (RenderType)
                {
                    // {IN} and {LS} both go to the left side, so a pattern using either forwards
                    // the inversion to it.
                    case "{IN}":
                    case "{LS}":
                        ((IRenderInverted)GetLeftSide()).RenderInverted<PatternSourceType>(sb, parameters, SubSelectInfo);
                        break;

                    case "{RS}":
                        ((IRenderInverted)GetRightSide()).RenderInverted<PatternSourceType>(sb, parameters, SubSelectInfo);
                        break;

                    // The node's own value is rendered without forwarding any inversion.
                    case "{VAL}":
                        this.RenderValue<PatternSourceType>(sb, parameters, SubSelectInfo);
                        break;
                }
            }
            else
                base.RenderingDispatcher<PatternSourceType>(sb, parameters, RenderType, SubSelectInfo);
        }
    }

    /// <summary>
    /// Sort entry that renders "&lt;field&gt; ASC", or "&lt;field&gt; DESC" while inverted.
    /// </summary>
    [Serializable]
    public sealed class ASC<FieldType> : SqlConditionObject<Sorting>, IRenderInverted
        where FieldType : IComparable
    {
        SqlConditionObject<FieldType> LS;
        bool Inverted;

        /// <summary>
        /// Only the two field kinds are accepted, so a sort entry always wraps a field and never
        /// another expression.
        /// </summary>
        public ASC(Conditions.Objects.FULLYQUALIFIEDFIELD<FieldType> Field)
        {
            LS = Field;
        }

        public ASC(Conditions.Objects.DBFIELD<FieldType> Field)
        {
            LS = Field;
        }

        public override SqlConditionObject GetLeftSide() => LS;

        /// <summary>
        /// The flag is instance state, so it applies only while this call's Render runs on this
        /// object.
        /// </summary>
        public StringBuilder RenderInverted<Renderer>(StringBuilder sb, List<object> Parameters, List<object> SubSelectInfo = null) where Renderer : StringRenderingAttribute
        {
            Inverted = true;
            try
            {
                return this.Render<Renderer>(sb, Parameters, SubSelectInfo);
            }
            finally
            {
                Inverted = false;
            }
        }

        static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        /// <summary>
        /// Keyed on ASC&lt;IComparable&gt; with the renderer, so every FieldType shares one pattern
        /// per renderer.
        /// </summary>
        protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<Ctxt<ASC<IComparable>, PatternSourceType>, RenderingPattern>.IsValid ? StaticCache<Ctxt<ASC<IComparable>, PatternSourceType>, RenderingPattern>.CachedValue
            : (StaticCache<Ctxt<ASC<IComparable>, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());

        protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
        {
            this.GetLeftSide().Render<PatternSourceType>(sb, parameters, SubSelectInfos);

            // The leading space separates the keyword from the rendered field, for example "Name"
            // followed by " ASC".
            sb.Append(Inverted ? " DESC" : " ASC");
        }
    }

    /// <summary>
    /// Mirror of ASC: renders "&lt;field&gt; DESC", or "&lt;field&gt; ASC" while inverted.
    /// </summary>
    [Serializable]
    public sealed class DESC<FieldType> : SqlConditionObject<Sorting>, IRenderInverted
        where FieldType : IComparable
    {
        SqlConditionObject<FieldType> LS;
        bool Inverted;

        public DESC(Conditions.Objects.FULLYQUALIFIEDFIELD<FieldType> Field)
        {
            LS = Field;
        }

        public DESC(Conditions.Objects.DBFIELD<FieldType> Field)
        {
            LS = Field;
        }

        public override SqlConditionObject GetLeftSide() => LS;

        public StringBuilder RenderInverted<Renderer>(StringBuilder sb, List<object> Parameters, List<object> SubSelectInfos = null) where Renderer : StringRenderingAttribute
        {
            Inverted = true;
            try
            {
                return this.Render<Renderer>(sb, Parameters, SubSelectInfos);
            }
            finally
            {
                Inverted = false;
            }
        }

        static ConditionObjects myEnum = ConditionObjects.None;
        public override ConditionObjects GetCorrespondingEnum() => myEnum == ConditionObjects.None ? (myEnum = base.GetCorrespondingEnum()) : myEnum;

        protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
            => StaticCache<Ctxt<DESC<IComparable>, PatternSourceType>, RenderingPattern>.IsValid ? StaticCache<Ctxt<DESC<IComparable>, PatternSourceType>, RenderingPattern>.CachedValue
            : (StaticCache<Ctxt<DESC<IComparable>, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>());

        protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
        {
            this.GetLeftSide().Render<PatternSourceType>(sb, parameters, SubSelectInfos);

            // Reversed keywords compared with ASC, so inverting DESC yields ASC.
            sb.Append(Inverted ? " ASC" : " DESC");
        }
    }
}

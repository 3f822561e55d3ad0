/*
 * Represents an ORDER BY list as a condition object. The constructor keeps the given parts for the
 * object tree and folds them with BuildListTree into a nested helper that does the actual
 * rendering. RenderValue caches the rendered text per pattern source and per direction.
 * RenderInverted sets a flag only for the duration of one render, so the same list can be written
 * in reverse direction. Equality and hashing both go through ToString, so two instances with the
 * same text compare equal.
 */
namespace IxvoTia.OfficeKit.Data.Conditions.Sorting
{
    using System;
    using IxvoTia.OfficeKit.Remoting.Caching;
    using System.Collections.Generic;

    using System.Linq;
    using System.Text;
    using Newtonsoft.Json;
    using IxvoTia.OfficeKit.Data.Conditions;
    using IxvoTia.OfficeKit.Helpers;

    /// <summary>
    /// The private constructor means no instance is created outside the class. The class serves
    /// only as the element type argument that marks sort expressions.
    /// </summary>
    public sealed class Sorting
    {
        private Sorting()
        {

        }
    }


    [Serializable]
    public sealed class SORT
        : SqlConditionObject<Sorting[]>, IRenderInverted
    {
        /// <summary>
        /// Shared by all instances. GetCorrespondingEnum fills it on first use and treats the
        /// enum's default value as not yet computed.
        /// </summary>
        private static ConditionObjects myEnum;

        /// <summary>
        /// Records which pattern source the two cached strings below belong to. A render with a
        /// different source clears both strings.
        /// </summary>
        private System.Type CachePatternSourceType;
        private string CacheRenderInverted;
        private string CacheRender;

        public SORT()
        {
        }

        public SORT(SqlConditionObject<Sorting[]> Parts)
        {
            if (Parts != null)
            {
                // Passing null as EmptyResult means an empty array leaves RenderingHelper null.
                // With RenderingHelper null, RenderValue appends nothing and
                // RenderIncludingORDERBY writes nothing.
                IxvoTia.OfficeKit.Data.Conditions.Helpers.BuildListTree<SORT_ListPart, Sorting>(ref RenderingHelper, Parts, null);
                this.Parts = Parts;
            }
        }

        public static SORT Empty
        {
            get
            {
                return null;
            }
        }

        public override ConditionObjects GetCorrespondingEnum()
        {
            if (myEnum == default(ConditionObjects))
                myEnum = base.GetCorrespondingEnum();
            return myEnum;
        }

        protected override SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
        {
            if (StaticCache<Ctxt<SORT, PatternSourceType>, RenderingPattern>.IsValid)
                return StaticCache<Ctxt<SORT, PatternSourceType>, RenderingPattern>.CachedValue;

            return StaticCache<Ctxt<SORT, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
        }

        /// <summary>
        /// On a cache hit, the stored text is appended and the method returns without calling the
        /// helper, so nothing is added to the parameters list on that path.
        /// </summary>
        protected override void RenderValue<PatternSourceType>(StringBuilder sb, System.Collections.Generic.List<object> parameters, System.Collections.Generic.List<object> SubSelectInfos)
        {
            if (CachePatternSourceType == typeof(PatternSourceType))
            {
                if (Inverted && CacheRenderInverted != null )
                {
                    sb.Append(CacheRenderInverted);
                    return;
                }
                else if (!Inverted && CacheRender != null)
                {
                    sb.Append(CacheRender);
                    return;
                }
            }
            else
            {
                CachePatternSourceType = typeof(PatternSourceType);
                CacheRenderInverted = null;
                CacheRender = null;

            }


            // Position marks where this render starts, so the appended slice can be copied into
            // the cache for the current direction.
            int Position = sb.Length;
            if (RenderingHelper == null)
                return;

            if (Inverted)
            {
                ((IRenderInverted)RenderingHelper).RenderInverted<PatternSourceType>(sb, parameters, SubSelectInfos);
                CacheRenderInverted = sb.ToString(Position, sb.Length - Position);
            }
            else
            {
                RenderingHelper.Render<PatternSourceType>(sb, parameters, SubSelectInfos);
                CacheRender = sb.ToString(Position, sb.Length - Position);
            }
        }

        public override SqlConditionObject GetObjectTreeLeftSide()
        {
            return Parts;
        }

        private SqlConditionObject<Sorting[]> Parts;

        private SqlConditionObject<Sorting> RenderingHelper;

        private bool Inverted;

        public StringBuilder RenderInverted<Renderer>(StringBuilder sb, List<object> Parameters, List<object> SubSelectInfos = null)
                where Renderer : StringRenderingAttribute
        {
            try
            {
                // The finally block resets the flag even if rendering throws, so a later plain
                // render is not inverted.
                this.Inverted = true;
                return this.Render<Renderer>(sb, Parameters, SubSelectInfos);
            }
            finally
            {
                this.Inverted = false;
            }
        }

        public void RenderIncludingORDERBY<PatternSourceType>(StringBuilder sb, bool inverted, List<object> SubSelectInfos = null)
            where PatternSourceType : StringRenderingAttribute
        {
            if (RenderingHelper == null)
                return;

            // Inserts a separating space unless the buffer is empty or already ends with a space.
            // No parameter list is passed to the render call.
            if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
                sb.Append(' ');

            sb.Append("ORDER BY ");
            if (inverted)
                this.RenderInverted<PatternSourceType>(sb, null, SubSelectInfos);
            else
                this.Render<PatternSourceType>(sb, null, SubSelectInfos);
        }

        /// <summary>
        /// Comparing rendered text keeps Equals consistent with GetHashCode, which hashes the same
        /// string.
        /// </summary>
        public override bool Equals(object obj)
        {
            SORT AsCondition = obj as SORT;

            return AsCondition != null && System.String.Equals(AsCondition.ToString(), this.ToString());
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }


    }
}

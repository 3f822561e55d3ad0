/*
 * Defines the binary logical connectives AND, OR and XOR over two boolean condition objects, each
 * passing both operands straight to SqlConditionLogicalDual. Each class adds only two lazily
 * filled caches: its ConditionObjects value in a per-class static field, and its RenderingPattern
 * in one StaticCache slot per pattern source type. After the first lookup fills a slot, later
 * calls reuse it instead of asking the base class again.
 */
using System;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Logic
{
	///<summary>
	///Class for AND comparisons.
	///</summary>
	[Serializable]
	public sealed class AND : SqlConditionLogicalDual
	{

		///<summary>Initializes a new instance of the SqlConditionDualLogicalAND class.</summary>
		///<param name="LeftSideInput">The left-side object.</param>
		///<param name="RightSideInput">The right-sided object.</param>
		public AND(SqlConditionObject<bool> LeftSideInput, SqlConditionObject<bool> RightSideInput) : base(LeftSideInput, RightSideInput) { }

		/// <summary>
		/// The enum is cached in the static myEnum, with None meaning not yet computed; if the base
		/// result were None itself, the base lookup would run again on every call.
		/// </summary>
		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		/// <summary>
		/// Ctxt&lt;AND, PatternSourceType&gt; gives each rendering source type its own closed
		/// generic StaticCache slot, so two different PatternSourceType arguments get two
		/// separately cached patterns, while repeated calls with one of them reuse the first
		/// result.
		/// </summary>
		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			if (!StaticCache<Ctxt<AND, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<AND, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<AND, PatternSourceType>, RenderingPattern>.CachedValue;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;
		private static System.Collections.Generic.Dictionary<Type, string> myPatterns = new System.Collections.Generic.Dictionary<Type, string>();

	}

	///<summary>
	///Class for OR comparisons.
	///</summary>
	[Serializable]
	public sealed class OR : SqlConditionLogicalDual
	{

		///<summary>Initializes a new instance of the SqlConditionDualLogicalOR class.</summary>
		///<param name="LeftSideInput">The left-side object.</param>
		///<param name="RightSideInput">The right-sided object.</param>
		public OR(SqlConditionObject<bool> LeftSideInput, SqlConditionObject<bool> RightSideInput) : base(LeftSideInput, RightSideInput) { }

		/// <summary>
		/// Same None-sentinel scheme as AND, but myEnum is OR's own static field, so the two
		/// classes never share a cached value.
		/// </summary>
		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		/// <summary>
		/// Keyed by OR rather than AND, so OR's patterns sit in their own cache slots.
		/// </summary>
		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			if (!StaticCache<Ctxt<OR, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<OR, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<OR, PatternSourceType>, RenderingPattern>.CachedValue;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;
		private static System.Collections.Generic.Dictionary<Type, string> myPatterns = new System.Collections.Generic.Dictionary<Type, string>();
	}


	///<summary>
	///Class for XOR comparisons.
	///</summary>
	[Serializable]
	public sealed class XOR : SqlConditionLogicalDual
	{

		///<summary>Initializes a new instance of the SqlConditionDualLogicalXOR class.</summary>
		///<param name="LeftSideInput">The left-side object.</param>
		///<param name="RightSideInput">The right-sided object.</param>
		public XOR(SqlConditionObject<bool> LeftSideInput, SqlConditionObject<bool> RightSideInput) : base(LeftSideInput, RightSideInput) { }

		/// <summary>
		/// XOR repeats the scheme: its enum is cached in its own static myEnum.
		/// </summary>
		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		/// <summary>
		/// XOR's patterns are stored per PatternSourceType under Ctxt&lt;XOR, ...&gt;, apart from
		/// AND and OR.
		/// </summary>
		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			if (!StaticCache<Ctxt<XOR, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<XOR, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<XOR, PatternSourceType>, RenderingPattern>.CachedValue;
		}

		private static System.Collections.Generic.Dictionary<Type, string> myPatterns = new System.Collections.Generic.Dictionary<Type, string>();
	}
}

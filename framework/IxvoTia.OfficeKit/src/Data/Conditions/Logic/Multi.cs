/*
 * Builds n-ary boolean conditions from a list of parts: ALL and ANY keep the caller's bool[]
 * condition object for the object tree, and their constructors have Helpers.BuildListTree turn it
 * into a separate RenderingHelper made of ALL_ListPart or ANY_ListPart nodes. Rendering goes only
 * through that helper, while GetObjectTreeLeftSide exposes the original Parts. Each class caches
 * its ConditionObjects value in a static field and its RenderingPattern per pattern source type,
 * with the list-part classes under their own keys.
 */
using System;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Logic
{
	///<summary>
	///Class for ALL Statements.
	///</summary>
	[Serializable]
	public sealed class ALL : SqlConditionLogicalMulti
	{
		/// <summary>
		/// Both fields are filled only here; RenderValue dereferences RenderingHelper and
		/// GetObjectTreeLeftSide returns Parts, so both rely on this constructor having run.
		/// </summary>
		public ALL(SqlConditionObject<bool[]> Parts)
		{
			// BuildListTree writes its result into RenderingHelper through the ref argument,
			// building it from Parts with ALL_ListPart as node type and CONST_LITERAL.TRUE_BOOL as
			// third argument.
			Helpers.BuildListTree<ALL_ListPart, bool>(ref RenderingHelper, Parts, Objects.CONST_LITERAL.TRUE_BOOL);
			this.Parts = Parts;
		}

		/// <summary>
		/// Convenience overload: the single conditions are wrapped in a
		/// SqlConditionObjectArray&lt;bool&gt; and forwarded, so new ALL(a, b, c) goes through the
		/// same helper-tree construction as passing an array object directly.
		/// </summary>
		public ALL(params SqlConditionObject<bool>[] Parts) : this(new SqlConditionObjectArray<bool>(Parts)) { }

		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			if (!StaticCache<Ctxt<ALL, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<ALL, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<ALL, PatternSourceType>, RenderingPattern>.CachedValue;
		}

		private static System.Collections.Generic.Dictionary<Type, string> myPatterns = new System.Collections.Generic.Dictionary<Type, string>();

		private SqlConditionObject<bool[]> Parts;
		private SqlConditionObject<bool> RenderingHelper;

		/// <summary>
		/// Output comes entirely from the helper tree built in the constructor; Parts itself is
		/// never rendered here.
		/// </summary>
		protected override void RenderValue<PatternSourceType>(System.Text.StringBuilder sb, System.Collections.Generic.List<Object> parameters, System.Collections.Generic.List<Object> SubSelectInfos)
		{
			RenderingHelper.Render<PatternSourceType>(sb, parameters, SubSelectInfos);
		}

		/// <summary>
		/// The object tree sees the caller's bool[] part list rather than the helper nodes, so tree
		/// walkers get back what was passed in.
		/// </summary>
		public override SqlConditionObject GetObjectTreeLeftSide()
		{
			return Parts;
		}

	}

	/// <summary>
	/// Node type handed to BuildListTree for ALL; it has no operand constructor, and its two
	/// operands arrive through Init, which passes them unchanged to base.Init.
	/// </summary>
	[Serializable]
	internal sealed class ALL_ListPart : Helpers.ListPartConditionObject<bool>
	{
		public ALL_ListPart() : base() { }

		internal override void Init(SqlConditionObject<bool> LS, SqlConditionObject<bool> RS)
		{
			base.Init(LS, RS);
		}

		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		/// <summary>
		/// Cached under Ctxt&lt;ALL_ListPart, ...&gt;, apart from ALL's own slot, so the node and
		/// the outer condition keep distinct patterns.
		/// </summary>
		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			if (!StaticCache<Ctxt<ALL_ListPart, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<ALL_ListPart, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<ALL_ListPart, PatternSourceType>, RenderingPattern>.CachedValue;
		}

		private static System.Collections.Generic.Dictionary<Type, string> myPatterns = new System.Collections.Generic.Dictionary<Type , string>();
	}

	///<summary>
	///Class for The statement "Any"
	///</summary>
	[Serializable]
	public sealed class ANY : SqlConditionLogicalMulti
	{
		/// <summary>
		/// Same construction as ALL but with ANY_ListPart nodes; ANY has no params overload, so
		/// callers must supply a bool[] condition object.
		/// </summary>
		public ANY(SqlConditionObject<bool[]> Parts)
		{
			Helpers.BuildListTree<ANY_ListPart, bool>(ref RenderingHelper, Parts, Objects.CONST_LITERAL.TRUE_BOOL);
			this.Parts = Parts;
		}

		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			if (!StaticCache<Ctxt<ANY, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<ANY, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<ANY, PatternSourceType>, RenderingPattern>.CachedValue;
		}

		private static System.Collections.Generic.Dictionary<Type, string> myPatterns = new System.Collections.Generic.Dictionary<Type, string>();

		private SqlConditionObject<bool[]> Parts;
		private SqlConditionObject<bool> RenderingHelper;

		/// <summary>
		/// As in ALL, only the helper tree is rendered, and the object tree returns Parts.
		/// </summary>
		protected override void RenderValue<PatternSourceType>(System.Text.StringBuilder sb, System.Collections.Generic.List<Object> parameters, System.Collections.Generic.List<Object> SubSelectInfos)
		{
			RenderingHelper.Render<PatternSourceType>(sb, parameters, SubSelectInfos);
		}

		public override SqlConditionObject GetObjectTreeLeftSide()
		{
			return Parts;
		}

	}

	/// <summary>
	/// ANY's node type, mirroring ALL_ListPart with its own enum field and pattern cache key.
	/// </summary>
	[Serializable]
	internal sealed class ANY_ListPart : Helpers.ListPartConditionObject<bool>
	{
		public ANY_ListPart() : base() { }

		internal override void Init(SqlConditionObject<bool> LS, SqlConditionObject<bool> RS)
		{
			base.Init(LS, RS);
		}

		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			if (!StaticCache<Ctxt<ANY_ListPart, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<ANY_ListPart, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<ANY_ListPart, PatternSourceType>, RenderingPattern>.CachedValue;
		}

		private static System.Collections.Generic.Dictionary<Type, string> myPatterns = new System.Collections.Generic.Dictionary<Type, string>();
	}
}

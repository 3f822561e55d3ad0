using System;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Compare
{
	using STR = String;

	///<summary>
	///SqlConditionCompareStringLike
	///</summary>
	[Serializable]
	public sealed class LIKE : SqlComparison<STR>
	{
		///<summary>Initializes a new instance of the SqlConditionCompareStringLike class.</summary>
		///<param name="LeftSideInput">The left-side string.</param>
		///<param name="RightSideInput">The right-sided string.</param>
		public LIKE(SqlConditionObject<STR> LeftSideInput, SqlConditionObject<STR> RightSideInput) : base(LeftSideInput, RightSideInput)
		{
		}

		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			// One pattern is cached per PatternSourceType. The first call fetches it from the
			// base, and later calls reuse it.
			if (!StaticCache<Ctxt<LIKE, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<LIKE, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<LIKE, PatternSourceType>, RenderingPattern>.CachedValue;
		}

	}

	///<summary>
	///SqlConditionCompareStringNotLike
	///</summary>
	[Serializable]
	[SqlConditionShortCut(typeof(LIKE))]
	public sealed class NOTLIKE : Logic.NOT
	{
		///<summary>Initializes a new instance of the SqlConditionCompareStringNotLike class.</summary>
		///<param name="LeftSideInput">The left-side string.</param>
		///<param name="RightSideInput">The right-sided string.</param>
		///<remarks>NOTLIKE includes a NotNull comparison. Therefore if one wants to check for a value not null and not like, one must use use the native functions.</remarks>
		public NOTLIKE(SqlConditionObject<STR> LeftSideInput, SqlConditionObject<STR> RightSideInput) : base(new Logic.AND(new NOTNULL<STR>(LeftSideInput), new LIKE(LeftSideInput, RightSideInput))) { }

		/// <summary>
		/// The constructor builds NOT(AND(NOTNULL(left), LIKE(left, right))). A NULL left side
		/// makes the inner AND false, so the whole condition is true for NULL values. The object
		/// tree holds the two operands of the inner LIKE, so the tree rebuilds through this
		/// constructor.
		/// </summary>
		public override SqlConditionObject GetObjectTreeLeftSide()
		{
			return base.GetObjectTreeLeftSide().GetObjectTreeRightSide().GetObjectTreeLeftSide();
		}

		public override SqlConditionObject GetObjectTreeRightSide()
		{
			return base.GetObjectTreeLeftSide().GetObjectTreeRightSide().GetObjectTreeRightSide();
		}

		/// <summary>
		/// Reports NOTLIKE instead of the NOT it derives from. It is sealed so no subclass can
		/// change this.
		/// </summary>
		public sealed override ConditionObjects GetCorrespondingEnum()
		{
			return ConditionObjects.NOTLIKE;
		}
	}

	///<summary>
	///Class for determining whether the input field is NULL.
	///</summary>
	[Serializable]
	public sealed class ISNULL<CompareType> : SqlComparisonSingle<CompareType>
	{

		///<summary>Initializes a new instance of the SqlConditionIsNull class.</summary>
		///<param name="Input">The object.</param>
		public ISNULL(SqlConditionObject<CompareType> Input) : base(Input){}

		private static ConditionObjects myEnum = ConditionObjects.None;

		public override ConditionObjects GetCorrespondingEnum()
		{
			// Cached under ISNULL<object>, so all CompareType instantiations share one value. It
			// cannot clash with the pattern cache below, because the cached value type differs.
			if (!StaticCache<ISNULL<object>, ConditionObjects>.IsValid)
				StaticCache<ISNULL<object>, ConditionObjects>.CachedValue = base.GetCorrespondingEnum();
			return StaticCache<ISNULL<object>, ConditionObjects>.CachedValue;
		}

		protected override Conditions.SqlConditionObject.RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			// Keyed by the pattern source type, not by CompareType, so there is one pattern per
			// PatternSourceType across all ISNULL instantiations.
			if (!StaticCache<ISNULL<PatternSourceType>, Conditions.SqlConditionObject.RenderingPattern>.IsValid)
				StaticCache<ISNULL<PatternSourceType>, Conditions.SqlConditionObject.RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			return StaticCache<ISNULL<PatternSourceType>, Conditions.SqlConditionObject.RenderingPattern>.CachedValue;
		}

		private static System.Collections.Generic.Dictionary<System.Type, string> myPatterns = new System.Collections.Generic.Dictionary<System.Type, string>();
	}

	///<summary>
	///Class for determining whether the input field is not NULL.
	///</summary>
	[Serializable]
	[SqlConditionShortCut(typeof(ISNULL<>))]
	public sealed class NOTNULL<FieldType> : Logic.NOT
	{

		///<summary>Initializes a new instance of the SqlConditionIsNotNull class.</summary>
		///<param name="LeftSideInput">The object.</param>
		public NOTNULL(SqlConditionObject<FieldType> LeftSideInput) : base(new ISNULL<FieldType>(LeftSideInput)) {}

		/// <summary>
		/// NOT's input is the ISNULL node. This returns that node's left side, the field itself.
		/// </summary>
		public override SqlConditionObject GetObjectTreeLeftSide()
		{
			return base.GetObjectTreeLeftSide().GetObjectTreeLeftSide();
		}

		/// <summary>
		/// Reports NOTNULL rather than NOT.
		/// </summary>
		public sealed override ConditionObjects GetCorrespondingEnum()
		{
			return ConditionObjects.NOTNULL;
		}
	}
}

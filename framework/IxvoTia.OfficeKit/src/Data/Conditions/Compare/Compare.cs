using System;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Compare
{
	using DAT = DateTime;

	///<summary>
	///SqlConditionCompare-Class for determining whether the SqlConditionObject on the left-hand side is less than the object on the right-hand side.
	///</summary>
	[Serializable]
	public sealed class DATE_LESS<CompareType> : SqlComparison<DAT, CompareType> where CompareType : DateOffset
	{
		///<summary>Initializes a new instance of the SqlConditionDATELESS class.</summary>
		///<param name="LeftSideInput">The left-side object.</param>
		///<param name="RightSideInput">The right-sided object.</param>
		///<exception cref="System.NotSupportedException">If the value of the right-hand-sized object is not a DateOffset, this exception will be thrown. This situation shouldn't normally happen.</exception>
		public DATE_LESS(SqlConditionObject<DAT> LeftSideInput, SqlConditionObject<CompareType> RightSideInput) : base(LeftSideInput, RightSideInput)
		{
			// The right side must hold a DateOffset value. `as` gives null both for a null value
			// and for any other type, and either case throws on the next line.
			DateOffset Mark = RightSideInput.GetValueObject() as DateOffset;
			if (Mark == null) throw new NotSupportedException("Dieser Vergleich kann nur zwischen Feld und Literalen ausgeführt werden");
			// Rendering uses this relative-date wrapper. GetObjectTreeRightSide still returns the
			// operand that was passed in.
			RightSideHelper = new RELATIVEDATELITERAL(Mark);
		}

		/// <summary>
		/// Rendering sees the wrapper built in the constructor, not the operand passed to the base.
		/// </summary>
		public override SqlConditionObject GetRightSide() {	return RightSideHelper;}
		/// <summary>
		/// Walks of the object tree see the original right operand, not the rendering wrapper.
		/// </summary>
		public override SqlConditionObject GetObjectTreeRightSide() {	return base.GetRightSide(); }

		private RELATIVEDATELITERAL RightSideHelper;

		public override ConditionObjects GetCorrespondingEnum()
		{
			// None means the value has not been worked out yet. The static field exists once per
			// closed generic type, so each CompareType resolves it on its own first call.
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			// The key is DATE_LESS<DateOffset>, not the actual CompareType. Every instantiation
			// therefore shares one cached pattern per PatternSourceType.
			if (!StaticCache<Ctxt<DATE_LESS<DateOffset>, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<DATE_LESS<DateOffset>, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<DATE_LESS<DateOffset>, PatternSourceType>, RenderingPattern>.CachedValue;
		}
	}

	///<summary>
	///SqlConditionCompare-Class for determining whether the SqlConditionObject on the left-hand side is less than or equal to the object on the right-hand side.
	///</summary>
	[Serializable]
	public sealed class DATE_LESSOREQUAL<CompareType> : SqlComparison<DAT, CompareType> where CompareType : DateOffset
	{
		///<summary>Initializes a new instance of the SqlConditionDATELESSOREQUAL class.</summary>
		///<param name="LeftSideInput">The left-side object.</param>
		///<param name="RightSideInput">The right-sided object.</param>
		///<exception cref="System.NotSupportedException">If the value of the right-hand-sized object is not a DateOffset, this exception will be thrown. This situation shouldn't normally happen.</exception>
		public DATE_LESSOREQUAL(SqlConditionObject<DAT> LeftSideInput, SqlConditionObject<CompareType> RightSideInput) : base(LeftSideInput, RightSideInput)
		{
			// Same rule as DATE_LESS: a null value or a value that is not a DateOffset throws.
			DateOffset Mark = RightSideInput.GetValueObject() as DateOffset;
			if (Mark == null) throw new NotSupportedException("Dieser Vergleich kann nur zwischen Feld und Literalen ausgeführt werden");
			RightSideHelper = new RELATIVEDATELITERAL(Mark);
		}

		public override SqlConditionObject GetRightSide() { return RightSideHelper; }
		/// <summary>
		/// Object-tree walks get the original operand; rendering gets the wrapper.
		/// </summary>
		public override SqlConditionObject GetObjectTreeRightSide() { return base.GetRightSide(); }

		private RELATIVEDATELITERAL RightSideHelper;

		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			// Keyed on DATE_LESSOREQUAL<DateOffset>, so one pattern is shared across all
			// CompareType instantiations.
			if (!StaticCache<Ctxt<DATE_LESSOREQUAL<DateOffset>, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<DATE_LESSOREQUAL<DateOffset>, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<DATE_LESSOREQUAL<DateOffset>, PatternSourceType>, RenderingPattern>.CachedValue;
		}

	}

	///<summary>
	///SqlConditionCompare-Class for determining whether the SqlConditionObject on the left-hand side is greater than the object on the right-hand side.
	///</summary>
	[Serializable]
	public sealed class DATE_MORE<CompareType> : SqlComparison<DAT, CompareType> where CompareType : DateOffset
	{
		///<summary>Initializes a new instance of the SqlConditionDATECOMPAREMORETHAN class.</summary>
		///<param name="LeftSideInput">The left-side object.</param>
		///<param name="RightSideInput">The right-sided object.</param>
		///<exception cref="System.NotSupportedException">If the value of the right-hand-sized object is not a DateOffset, this exception will be thrown. This situation shouldn't normally happen.</exception>
		public DATE_MORE(SqlConditionObject<DAT> LeftSideInput, SqlConditionObject<CompareType> RightSideInput) : base(LeftSideInput, RightSideInput)
		{
			// Same rule as DATE_LESS: a null value or a value that is not a DateOffset throws.
			DateOffset Mark = RightSideInput.GetValueObject() as DateOffset;
			if (Mark == null) throw new NotSupportedException("Dieser Vergleich kann nur zwischen Feld und Literalen ausgeführt werden");
			RightSideHelper = new RELATIVEDATELITERAL(Mark);
		}

		public override SqlConditionObject GetRightSide() { return RightSideHelper; }
		public override SqlConditionObject GetObjectTreeRightSide() { return base.GetRightSide(); }

		private RELATIVEDATELITERAL RightSideHelper;

		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			// Keyed on DATE_MORE<DateOffset>, so one pattern is shared across all CompareType
			// instantiations.
			if (!StaticCache<Ctxt<DATE_MORE<DateOffset>, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<DATE_MORE<DateOffset>, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<DATE_MORE<DateOffset>, PatternSourceType>, RenderingPattern>.CachedValue;
		}

	}

	///<summary>
	///SqlConditionCompare-Class for determining whether the SqlConditionObject on the left-hand side is greater than or equal to the object on the right-hand side.
	///</summary>
	[Serializable]
	public sealed class DATE_MOREOREQUAL<CompareType> : SqlComparison<DAT, CompareType> where CompareType : DateOffset
	{
		///<summary>Initializes a new instance of the SqlConditionDATEMOREOREQUAL class.</summary>
		///<param name="LeftSideInput">The left-side object.</param>
		///<param name="RightSideInput">The right-sided object.</param>
		///<exception cref="System.NotSupportedException">If the value of the right-hand-sized object is not a DateOffset, this exception will be thrown. This situation shouldn't normally happen.</exception>
		public DATE_MOREOREQUAL(SqlConditionObject<DAT> LeftSideInput, SqlConditionObject<CompareType> RightSideInput) : base(LeftSideInput, RightSideInput)
		{
			// Same rule as DATE_LESS: a null value or a value that is not a DateOffset throws.
			DateOffset Mark = RightSideInput.GetValueObject() as DateOffset;
			if (Mark == null) throw new NotSupportedException("Dieser Vergleich kann nur zwischen Feld und Literalen ausgeführt werden");
			RightSideHelper = new RELATIVEDATELITERAL(Mark);
		}

		public override SqlConditionObject GetRightSide() { return RightSideHelper; }
		public override SqlConditionObject GetObjectTreeRightSide() { return base.GetRightSide(); }

		private RELATIVEDATELITERAL RightSideHelper;

		public override ConditionObjects GetCorrespondingEnum()
		{
			if (myEnum == ConditionObjects.None) myEnum = base.GetCorrespondingEnum();
			return myEnum;
		}

		private static ConditionObjects myEnum = ConditionObjects.None;

		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			// Keyed on DATE_MOREOREQUAL<DateOffset>, so one pattern is shared across all
			// CompareType instantiations.
			if (!StaticCache<Ctxt<DATE_MOREOREQUAL<DateOffset>, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<DATE_MOREOREQUAL<DateOffset>, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<DATE_MOREOREQUAL<DateOffset>, PatternSourceType>, RenderingPattern>.CachedValue;
		}
	}
}

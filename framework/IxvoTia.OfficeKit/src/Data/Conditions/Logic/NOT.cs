/*
 * Negates one boolean condition object, reports ConditionObjects.NOT and caches its
 * RenderingPattern per pattern source type.
 */
using System;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Logic
{
	///<summary>
	///Class for NOT comparisons.
	///</summary>
	[Serializable]
	public class NOT : SqlConditionLogicalSingle
	{
		public NOT(SqlConditionObject<bool> Input) : base(Input) { }

		/// <summary>
		/// Returns the constant directly; NOTLIKE and NOTNULL override this with their own values.
		/// </summary>
		public override ConditionObjects GetCorrespondingEnum()
		{
			return ConditionObjects.NOT;
		}

		/// <summary>
		/// The key is Ctxt&lt;NOT, ...&gt;, not the runtime type, so subclasses that don't override
		/// this, such as NOTLIKE and NOTNULL, share NOT's cached pattern.
		/// </summary>
		protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
		{
			if (!StaticCache<Ctxt<NOT, PatternSourceType>, RenderingPattern>.IsValid)
			{
				StaticCache<Ctxt<NOT, PatternSourceType>, RenderingPattern>.CachedValue = base.GetRenderingPattern<PatternSourceType>();
			}
			return StaticCache<Ctxt<NOT, PatternSourceType>, RenderingPattern>.CachedValue;
		}
	}
}

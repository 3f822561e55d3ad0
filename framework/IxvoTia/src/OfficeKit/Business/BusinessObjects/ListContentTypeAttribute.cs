using System;

namespace IxvoTia.OfficeKit.Business.BusinessObjects
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ListContentTypeAttribute : Attribute
	{
		private string TypeName;

		/// <param name="TypeName">Fully Qualified Type Name, that can be loaded via System.Type.GetType()!</param>
		public ListContentTypeAttribute(string TypeName)
		{
			this.TypeName = TypeName;
		}

		/// <summary>
		/// Resolved through BusinessClassBase.FindBusinessClassType on every read; only the name
		/// string is stored.
		/// </summary>
		public Type Type
		{
			get
			{
				return BusinessClassBase.FindBusinessClassType(TypeName);
			}
		}
	}
}

using System;

namespace IxvoTia.OfficeKit.Business.BusinessObjects
{

	/// <summary>
	/// Base class for all Attributes that can be placed on a BusinessObject.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public abstract class BusinessAttribute : Attribute
	{
		/// <summary>
		/// Base class for all Attributes that can be placed on a BusinessObject.
		/// </summary>
		public BusinessAttribute()
		{
		}
	}

	/// <summary>
	/// Base for role markers on plain properties. Relation roles derive from BusinessAttribute
	/// through BusinessRelationPropertyAttribute, not from this class, so a lookup by this base
	/// type does not find them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public abstract class BusinessPropertyAttribute : BusinessAttribute
	{
		/// <summary>
		/// Base class for all Attributes that designate a Property as a BusinessProperty.
		/// </summary>
		public BusinessPropertyAttribute()
		{
		}

	}

	/// <summary>
	/// AllowMultiple = false: a property carries at most one marker of this role.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class BusinessDataPropertyAttribute : BusinessPropertyAttribute
	{
		/// <summary>
		/// Creates a BusinessDataProperty.
		/// BusinessDataProperties are usually the direct representation of the data inside the DataBase.
		/// </summary>
		public BusinessDataPropertyAttribute()
		{
		}

	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class BusinessLogicPropertyAttribute : BusinessPropertyAttribute
	{
		/// <summary>
		/// Creates a BusinessLogicProperty.
		/// BusinessLogicProperties are usually generated at Runtime, based on the values of a BusinessObject.
		/// </summary>
		public BusinessLogicPropertyAttribute()
		{
		}

	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class BusinessPrimaryKeyPropertyAttribute : BusinessPropertyAttribute
	{
		/// <summary>
		/// Creates a BusinessPrimaryKeyProperty.
		/// PrimaryKeyProperties are Business Object  Properties, that denote the Primary Key of a Table inside the DataBase.
		/// </summary>
		public BusinessPrimaryKeyPropertyAttribute()
		{
		}

	}

	/// <summary>
	/// Base for roles that reach another business object through a DataRelation. The relation name
	/// is fixed when the attribute is constructed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public abstract class BusinessRelationPropertyAttribute : BusinessAttribute
	{
		private string _RelationName;

		/// <summary>
		/// Base class for all BusinessRelationPropertyAttributes, that define a link between Business Objects.
		/// </summary>
		/// <param name="RelationName">The name of the DataRelation that should be used for locating the underlying BusinessObject.</param>
		public BusinessRelationPropertyAttribute(string RelationName)
		{
			// The name is stored as given, null or empty included; it is only looked up where the
			// relation is used.
			this.RelationName = RelationName;
		}

		public string RelationName
		{
			get
			{
				return _RelationName;
			}
			private set
			{
				_RelationName = value;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class BusinessChoicePropertyAttribute : BusinessRelationPropertyAttribute
	{
		/// <summary>
		/// Creates a BusinessChoiceProperty.
		/// BusinessChoicePropertyAttributes denote a DataBase link to a Lookup-Table about the available Choices in a certain field.
		/// </summary>
		/// <param name="RelationName"></param>
		public BusinessChoicePropertyAttribute(string RelationName) : base(RelationName)
		{
		}

	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class BusinessFilterPropertyAttribute : BusinessRelationPropertyAttribute
	{
		/// <summary>
		/// Creates a BusinessFilterProperty.
		/// BusinessFilterPropertyAttributes denote a DataBase link to find the Filtering-Criteria the current Record should match.
		/// </summary>
		/// <param name="RelationName"></param>
		public BusinessFilterPropertyAttribute(string RelationName) : base(RelationName)
		{
		}

	}

	/// <summary>
	/// Unlike the other concrete roles, this attribute is not sealed, so it can be subclassed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class BusinessDetailsPropertyAttribute : BusinessRelationPropertyAttribute
	{
		/// <summary>
		/// Creates a BusinessDetailProperty.
		/// BusinessDetailPropertyAttributes denote a DataBase link wich returns the List of Details connected via a certain Relationship.
		/// </summary>
		/// <param name="RelationName"></param>
		public BusinessDetailsPropertyAttribute(string RelationName) : base(RelationName)
		{
		}

	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class BusinessPrivateObjectPropertyAttribute : BusinessRelationPropertyAttribute
	{
		/// <summary>
		/// Creates a BusinessPrivateObjectProperty.
		/// BusinessPrivateObjectPropertyAttribute's are automatically generated Properties, denoting the meaning of the values of an Enumeration (which are stored inside the database).
		/// </summary>
		/// <param name="RelationName"></param>
		public BusinessPrivateObjectPropertyAttribute(string RelationName) : base(RelationName)
		{
		}

	}

}

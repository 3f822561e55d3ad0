using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Reflection;

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// Design-time collection editor that offers only item types the editor can create with a
	/// parameterless constructor.
	/// </summary>
	public class ownCollectionEditor : CollectionEditor
	{
		public ownCollectionEditor(Type type) : base(type)
		{}

		// returns the types allowed in a new item for this collection
		protected override Type[] CreateNewItemTypes()
		{
			// Passing false keeps types from global-assembly-cache assemblies as candidates;
			// derived types of the item type are included.
			ICollection types = ((ITypeDiscoveryService) GetService(typeof(ITypeDiscoveryService))).GetTypes(CollectionItemType, false);
			List<Type> newTypes = new List<Type>(types.Count);
			foreach (Type type in types)
			{
				// Only include public, non-abstract types which have a default constructor
				if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null && type.IsVisible)
					newTypes.Add(type);
			}
			// Can be empty when no candidate qualifies.
			return newTypes.ToArray();
		}
	}
}

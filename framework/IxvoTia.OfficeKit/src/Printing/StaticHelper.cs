using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace IxvoTia.OfficeKit.Printing
{
	public static class StaticHelper
	{
		/// <summary>
		/// Creates a NulLable Instance of Type given UnelyingType
		/// </summary>
		/// <param name="UnderlyingType">A struct</param>
		/// <param name="value">the value to set</param>
		/// <returns>A Null Creator that casts to NulLable</returns>
		public static object GetNullable(Type UnderlyingType, object value)
		{
			// Reference types are returned unchanged; only value types get wrapped so a null can
			// still carry its type.
			if (!UnderlyingType.IsValueType)
				return value;
			// The wrapper is built through reflection because T is only known at run time; the
			// result is a NullCreator, not a Nullable itself.
			return Activator.CreateInstance(typeof(NullCreator<>).MakeGenericType(UnderlyingType), value) as NullCreator;
		}

		public static object GetNullable(string TypeName, object value)
		{
			// Type.GetType returns null for a name it cannot resolve, and the call above then
			// throws on IsValueType.
			return GetNullable(Type.GetType(TypeName), value);
		}

		/// <summary>
		/// Adds the given varDic to the collection. With giving a prefix it can add these values to a collection
		/// without overwriting other values.
		/// </summary>
		/// <param name="variables">the dictionary where we add these values</param>
		/// <param name="namePrefix">a prefix to distinguish values - e.g. of a collection</param>
		/// <param name="varDic">the values to add</param>
		public static void AddFromObjectDictionary(IDictionary variables, string namePrefix, IDictionary<string, object> varDic)
		{
			if (namePrefix == null)
			{
				namePrefix = "";
			}
			// A prefix "Row" becomes "Row.", so key "Id" is added as "Row.Id"; an empty prefix
			// leaves keys as they are.
			if (namePrefix.Length != 0 && !namePrefix.EndsWith("."))
			{
				namePrefix += ".";
			}
			foreach (KeyValuePair<string, object> item in varDic)
			{
				string text = namePrefix + item.Key;
				// Wrapped values add themselves so the dictionary receives a typed T? instead of
				// the wrapper object.
				if (item.Value is NullCreator)
				{
					((NullCreator)item.Value).AddToCollection(variables, text);
				}
				else
				{
					// IDictionary.Add throws on a duplicate key, so a repeated prefix plus key
					// aborts the rest of the loop.
					variables.Add(text, item.Value);
				}
			}
		}

		// The derived type uses this method to add to the variables dictionary the correct name and type.
		[Serializable]
		public abstract class NullCreator
		{
			public abstract object GetValue();

			public abstract void AddToCollection(IDictionary Collection, string name);
		}

		// The nested generic NullCreator<T> must be generic to initialize Nullable<T>.
		// This requires a where T : struct constraint to access Nullable<T>'s constructor.
		[Serializable]
		private sealed class NullCreator<T> : NullCreator
			where T : struct
		{
			private delegate void CollectionAdding(string name, T? value);

			public T? Value;

			public static implicit operator T?(NullCreator<T> Creator)
			{
				return Creator.Value;
			}

			public NullCreator(object value)
			{
				// A value that is not a boxed T or null becomes null here instead of throwing.
				Value = value as T?;
			}

			public override object GetValue()
			{
				return Value;
			}

			// This is an entry point for requests from non-generic methods.
			// It adds T? to the dictionary with a string name, key.
			public override void AddToCollection(IDictionary Collection, string name)
			{
				// The delegate binds to the collection's own Add(string, T?) method; a collection
				// without that exact signature fails to bind and lands in the catch.
				try
				{
					(System.Delegate.CreateDelegate(typeof(CollectionAdding), Collection, "Add") as CollectionAdding).Invoke(name, Value);
				}
				catch (Exception)
				{
					// A failed add breaks into an attached debugger and is then rethrown to the caller.
					Debugger.Break();
					throw;
				}
			}
		}
	}
}

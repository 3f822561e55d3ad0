using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

namespace SimmoTech.Utils.Serialization
{
	
	
	
	
	
	
	
	
	
	
	

	/// <summary>Represents a serialization surrogate used by the <see cref="FastSerializer" />. This interface is based on the
	/// <seealso cref="SerializationWriter" /> and <seealso cref="SerializationReader" /> classes.</summary>
	public interface IFastSerializationTypeSurrogate
	{

		/// <summary>Determines whether this surrogate can serialize a specific type.</summary>
		/// <param name="type">The <see cref="Type" /> to check.</param>
		/// <returns><c>true</c> if the surrogate supports the type, otherwise <c>false</c>.</returns>
		bool SupportsType(Type type);

		/// <summary>Serializes a specified surrogate value.</summary>
		/// <param name="writer">The <see cref="SerializationWriter" /> to use.</param>
		/// <param name="value">The object value to serialize.</param>
		void Serialize(SerializationWriter writer, object value);

		/// <summary>Deserializes a specified surrogate value.</summary>
		/// <param name="reader">The <see cref="SerializationReader" /> to use.</param>
		/// <param name="type">The type to deserialize from.</param>
		/// <returns>An <see cref="Object" /> containing the value.</returns>
		object Deserialize(SerializationReader reader, Type type);

	}
}

using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using IxvoTia.OfficeKit.Memento;

namespace SimmoTech.Utils.Serialization
{
	/// <summary>Specifies how serialization and deserialization should be handled for this type. It allows for two different
	/// modes, where serialization/deserialization data is shared with the owner (nested data) or where a manual version and
	/// length byte is used like in <see cref="ISerializable" />.</summary>
	/// <para />
	/// <remarks>If the serialized data is shared with the owner (<see cref="NestedData" />), the owner must know the exact
	/// order in which the objects were serialized. If the serialized data is not shared with the owner, a manual versioning
	/// and data length stream is inserted like in <see cref="ISerializable" />.
	/// </remarks>
	public interface IOwnedDataSerializable: ISerializationDataNesting
	{
		/// <summary>Serializes all the serializable owned object instance data.</summary>
		/// <param name="writer">The <see cref="SerializationWriter" /> to serialize to.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#")]
		void SerializeOwnedData(SerializationWriter writer, object context);

		/// <summary>Deserializes all the serializable owned object instance data.</summary>
		/// <param name="reader">The <see cref="SerializationReader" /> to deserialize from.</param>
		void DeserializeOwnedData(SerializationReader reader, object context);
	}
}

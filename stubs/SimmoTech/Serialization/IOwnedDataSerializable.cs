// Stand-in für SimmoTech.Utils (nicht über eine Paketquelle erhältlich): Schnittstelle für Objekte, die ihre Daten
// selbst in einen SerializationWriter schreiben und aus einem SerializationReader lesen.
using System.Diagnostics.CodeAnalysis;

namespace SimmoTech.Utils.Serialization
{
	/// <summary>Specifies how serialization and deserialization should be handled for this type. The object writes its
	/// own data into the stream of its owner (nested data), so the owner must know the exact order in which the objects
	/// were serialized.</summary>
	/// <remarks>Die Mementos des Programms geben ihre geschachtelten Daten zusätzlich über
	/// <c>IxvoTia.OfficeKit.Memento.ISerializationDataNesting</c> an; diese Schnittstelle liegt im Framework und wird
	/// von den Klassen selbst aufgeführt.</remarks>
	public interface IOwnedDataSerializable
	{
		/// <summary>Serializes all the serializable owned object instance data.</summary>
		/// <param name="writer">The <see cref="SerializationWriter" /> to serialize to.</param>
		/// <param name="context">Optional context to use as a hint as to what to store.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#")]
		void SerializeOwnedData(SerializationWriter writer, object context);

		/// <summary>Deserializes all the serializable owned object instance data.</summary>
		/// <param name="reader">The <see cref="SerializationReader" /> to deserialize from.</param>
		/// <param name="context">Optional context to use as a hint as to what to retrieve.</param>
		void DeserializeOwnedData(SerializationReader reader, object context);
	}
}

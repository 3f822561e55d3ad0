// Stand-in für SimmoTech.Utils: Kennzeichen für IOwnedDataSerializable-Objekte, die SerializationReader.ReadObject
// selbst neu anlegen darf (über ihren parameterlosen Konstruktor, auch einen nicht öffentlichen).
namespace SimmoTech.Utils.Serialization
{
	/// <summary>An <see cref="IOwnedDataSerializable" /> that <see cref="SerializationWriter.WriteObject" /> stores with
	/// its type, so that <see cref="SerializationReader.ReadObject" /> can create a new instance and let it read its own
	/// data.</summary>
	public interface IOwnedDataSerializableAndRecreatable : IOwnedDataSerializable
	{
	}
}

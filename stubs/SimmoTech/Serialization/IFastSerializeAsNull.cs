// Stand-in für SimmoTech.Utils: Kennzeichen für Objekte, die SerializationWriter.WriteObject als null schreibt
// (z. B. Geschäftsobjekte und Hilfswörterbücher, die beim Lesen neu aufgebaut werden).
namespace SimmoTech.Utils.Serialization
{
	/// <summary>Objects of a class implementing this interface are written as <c>null</c> by
	/// <see cref="SerializationWriter.WriteObject" />.</summary>
	public interface IFastSerializeAsNull
	{
	}
}

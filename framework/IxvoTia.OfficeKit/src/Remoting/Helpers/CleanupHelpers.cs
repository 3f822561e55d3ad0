/*
 * Sets every reference-typed instance field of an object of type t to null through reflection,
 * using a field list that is built once per t.
 */
using System.Linq;
using System.Reflection;

namespace IxvoTia.OfficeKit.Remoting.Helpers
{

    public static class CleanupHelpers<t>
    {
        /// <summary>
        /// The list includes string, array, delegate and interface fields and skips value-type
        /// fields. GetFields does not return private fields declared in base classes.
        /// </summary>
        private static System.Reflection.FieldInfo[] Fields = typeof(t).GetFields(System.Reflection.BindingFlags.Instance
                                                            | System.Reflection.BindingFlags.NonPublic
                                                            | System.Reflection.BindingFlags.Public)
                                                            .Where(fi => fi.FieldType.IsClass || fi.FieldType.IsInterface)
                                                            .ToArray();

        /// <summary>
        /// Alle Felder, die mit Objekten belegt sind, werden auf Null gesetzt.
        /// </summary>
        /// <param name="fieldOwner">Das zu bereinigende Objekt.</param>
        public static void NullAllRefFields(t fieldOwner)
        {
            foreach (var fi in Fields)
            {
                fi.SetValue(fieldOwner, null);
            }
        }
    }
}

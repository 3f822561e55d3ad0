// COM-Interop für "Microsoft ADO Ext. for DDL and Security" (ADOX, msadox.dll), nur der Teil, den
// MSAccess.CreateEmptyDatabase aufruft: ein Katalog, der eine leere Access-Datenbank anlegt. Wie
// NetFwTypeLib von Hand geschrieben, weil hier keine Typbibliothek importiert werden kann; der
// Aufruf läuft über IDispatch (Name "Create").
namespace ADOX
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Die Katalog-Schnittstelle (_Catalog).
    /// </summary>
    [ComImport, Guid("00000603-0000-0010-8000-00AA006D2EA4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Catalog
    {
        /// <summary>Legt die Datenbank der Verbindungszeichenfolge an und liefert die Verbindung.</summary>
        object Create([In, MarshalAs(UnmanagedType.BStr)] string ConnectString);
    }

    /// <summary>
    /// Die COM-Klasse ADOX.Catalog.
    /// </summary>
    [ComImport, Guid("00000602-0000-0010-8000-00AA006D2EA4"), ClassInterface(ClassInterfaceType.None)]
    public class CatalogClass : Catalog
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern object Create([In, MarshalAs(UnmanagedType.BStr)] string ConnectString);
    }
}

/*
 * Declares an import definition that supplies a schema-ini string, mapping lines and a name.
 */
namespace IxvoTia.OfficeKit.ImportFramework
{
    public interface IImportDefinitions
    {
        string GetSchemaIni();

        string[] GetImportMappingLines();

        string GetName();
    }
}

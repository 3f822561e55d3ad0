namespace IxvoTia.OfficeKit.Business.BusinessObjects
{
    /// <summary>
    /// Basisklasse der erzeugten Geschäftsklassen für Auswahllisten: der Muttertabelle einer
    /// Relation, aus der ein ChoiceBusinessObject wählt. Als eigener Basistyp erhalten die
    /// Auswahlklassen eigene Typnamen (BusinessClassBase.GetTypeName) neben den Detailklassen.
    /// </summary>
    public class BO_Choices : BusinessClassBase
    {
        public BO_Choices()
        {
        }
    }
}

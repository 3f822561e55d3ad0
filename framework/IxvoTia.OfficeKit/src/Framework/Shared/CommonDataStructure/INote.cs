/*
 * Declares a note as content text with a content code and a subject code.
 */
namespace IxvoTia.OfficeKit.Framework.Shared.CommonDataStructure
{
    public interface INote
    {
        string ContentCode { get; set; }
        string SubjectCode { get; set; }
        string Content { get; set; }
    }
}

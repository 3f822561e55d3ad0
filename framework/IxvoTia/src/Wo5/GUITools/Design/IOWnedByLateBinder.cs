using IxvoTia.OfficeKit.Business;

namespace IxvoTia.Wo5.GUITools.Design
{
    /// <summary>
    /// Interface indicating an object is owned by a LateBinder
    /// </summary>
    internal interface IOwnedByLateBinder
    {
        /// <summary>
        /// LateBinder that owns this object; setting it moves ownership.
        /// </summary>
        LateBinder LateBinder { get; set; }
    }
}

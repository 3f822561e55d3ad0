using System.Collections.Generic;

namespace IxvoTia.Wo5.GUITools.Design
{
    /// <summary>
    /// Interface which indicates an object is owned by a List
    /// </summary>
    internal interface IOwnedByList
    {
        /// <summary>
        /// Collection holding this object, kept so the object can find its container.
        /// </summary>
        System.Collections.ICollection ContainerList { get; set; }
    }
}

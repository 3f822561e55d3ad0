namespace IxvoTia.Wo5.GUITools.Design
{
    /// <summary>
    /// Interface which indicates a list is owned by something
    /// </summary>
    internal interface IOwnedList
    {
        /// <summary>
        /// Object that owns this list.
        /// </summary>
        object Owner { get; set; }
    }
}

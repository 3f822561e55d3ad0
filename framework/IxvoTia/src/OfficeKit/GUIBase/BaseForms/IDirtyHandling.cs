/*
 * Lets a form report whether it has unsaved changes. SetIsDirty has the standard EventHandler
 * signature, so it can be attached directly to control events.
 */
namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public interface IDirtyHandling
    {
        bool IsDirty { get; }

        void SetIsDirty(object sender, System.EventArgs e);
    }
}

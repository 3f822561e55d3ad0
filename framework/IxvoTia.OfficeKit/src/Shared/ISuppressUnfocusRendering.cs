/*
 * Declares calls that suspend unfocus rendering, clicks and keys, each with an overload taking an
 * IWin32Window owner and each matched by a resume or allow method.
 */
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Shared
{
    public interface ISuppressUnFocusRendering
    {
        void SuspendUnfocusRendering();
        void SuspendUnfocusRendering(IWin32Window HWndOwner);

        void ResumeUnfocusRendering();


        void SupressClicks();
        void SupressClicks(IWin32Window HWndOwner);

        void AllowClicks();


        void SupressKeys();
        void SupressKeys(IWin32Window HWndOwner);

        void AllowKeys();
    }
}

/*
 * Internal contract for types that supply a GetInitInfoDelegate on request.
 */
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.GUIBase.Helpers
{
    interface IProvidePluginInitInfoDelegate
    {
        GetInitInfoDelegate GetDelegate();
    }
}

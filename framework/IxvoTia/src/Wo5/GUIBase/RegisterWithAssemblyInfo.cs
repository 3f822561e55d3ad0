using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.Wo5.GUIBase
{
    internal static class RegisterWithAssemblyInfo
    {

        static RegisterWithAssemblyInfo()
        {
            AssemblyInfo.CacheCallingAssembly();
        }

        internal static void Register()
        {
        }


    }
}

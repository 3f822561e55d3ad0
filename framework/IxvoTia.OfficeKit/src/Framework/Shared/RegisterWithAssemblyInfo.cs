using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Framework.Shared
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

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// Classes from this assembly used elsewhere must be registered in .\Properties\AssemblyInfo.cs
	/// </summary>
	static class RegisterWithAssemblyInfo
	{
		static RegisterWithAssemblyInfo()
		{
			IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo.CacheCallingAssembly();
		}

		internal static void Register()
		{}

	}
}

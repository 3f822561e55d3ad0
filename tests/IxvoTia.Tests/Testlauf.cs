namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace IxvoTia.Tests
{
	internal static class Testlauf
	{
		/// <summary>
		/// BuildVersion liest seine Angaben einmal über Lazy ohne Thread-Sicherheit, wie der Start des Programms sie liest;
		/// die parallel laufenden Testklassen lesen sie danach nur noch.
		/// </summary>
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Start() => System.GC.KeepAlive(IxvoTia.OfficeKit.Build.BuildVersion.VersionsText_Programm);
	}
}

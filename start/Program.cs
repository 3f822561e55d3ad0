/*
 * Sets up global error handling first, then starts the framework with a splash screen.
 */
using System;
using IxvoTia.OfficeKit;

namespace IxvoTia
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			Startup.InitGlobalErrorHandling();
			Startup.RunFramework(new SplashScreenBase(), args);
		}
	}
}

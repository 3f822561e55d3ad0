/*
 * Checks that the plugin scan finds the standard print manager. It copies the assembly that holds
 * LL12PrintManager into a fresh temporary folder named KIT_PrintManager. It then uses reflection
 * to get the ComponentManager singleton and calls its nonpublic CheckFolderForPlugins on that
 * folder. The scan runs on a worker task so that a hang ends after 30 seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using IxvoTia.OfficeKit.RemoteLoader;
using Xunit;

namespace IxvoTia.Tests.PrintManager
{
	[Collection(IxvoTia.Tests.Framework.DatenbankTests.Sammlung)]
	public class PluginTests
	{
		/// <summary>
		/// Der Start (RequiredComponentsManager.InitPrintManager) verlangt den Standard-Druck-Manager
		/// KIT.LL12Print.ListPaper; der Plugin-Scanner findet ihn im Ordner Plugins/KIT_PrintManager des Programms.
		/// </summary>
		[Fact]
		public void Pluginordner_des_Druck_Managers_liefert_den_Standard_Druck_Manager()
		{
			// The random folder keeps parallel or earlier runs apart; only the last segment
			// carries the plugin folder name.
			string ordner = Path.Combine(Path.GetTempPath(), "IxvoTia.Tests", Path.GetRandomFileName(), "KIT_PrintManager");
			Directory.CreateDirectory(ordner);
			try
			{
				Assembly plugin = typeof(IxvoTia.Wo5.PrintManager.LL12PrintManager).Assembly;
				File.Copy(plugin.Location, Path.Combine(ordner, Path.GetFileName(plugin.Location)));

				// Passing true makes GetType throw if the type is missing, instead of returning
				// null and failing later on the GetMethod call.
				Type manager = typeof(AssemblyInfo).Assembly.GetType("IxvoTia.OfficeKit.ComponentManager", true);
				object cm = manager.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
				// The explicit parameter types select the overload that takes one string.
				MethodInfo suche = manager.GetMethod("CheckFolderForPlugins", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
				// Run on a worker so that a blocking scan can be detected by the timed Wait below.
				var task = Task.Run(() => (List<AssemblyInfo>)suche.Invoke(cm, new object[] { ordner }));
				Assert.True(task.Wait(TimeSpan.FromSeconds(30)), "Plugin-Suche hängt (Fehlerdialog?)");

				// Assert.Single requires exactly one AssemblyInfo for the one copied file, and the
				// test then gathers the creation IDs of every plugin it declares.
				var ids = Assert.Single(task.Result).PluginInfo.Select(p => p.InitInfo.PluginCreationId).ToList();
				Assert.Contains(IxvoTia.OfficeKit.Plugin.PrintManager.StandardManagerCreationID, ids);
			}
			finally
			{
				// Deletes the random parent folder recursively, which removes the copied assembly
				// with it.
				Directory.Delete(Path.GetDirectoryName(ordner), true);
			}
		}
	}
}

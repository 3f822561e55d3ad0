/*
 * Looks up a key in the mapping's "konstanten" table and returns its value, or null when the key
 * is absent.
 */
using System.Windows.Forms;
using OF.Zugferd;
namespace IxvoTia.ZUGFeRD.V2p3p0
{
	internal static class MappingExtensions
	{
		#region Für Begleitdoku
		internal static string GetConstant(this ZUGFeRD_PrintAdapter.Mapping mapping, string key)
		{
			if (mapping["konstanten"].TryGetValue(key, out var access))
				return access.GetValue();
			return null;
		}
		#endregion
	}
}

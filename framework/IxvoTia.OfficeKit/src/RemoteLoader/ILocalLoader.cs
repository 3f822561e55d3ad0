/*
 * Declares the loader side that reports whether it is connected and creates plugin instances from
 * a creation id, optionally passing constructor arguments.
 */
using System.Security.Permissions;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	public interface ILocalLoader
	{
		bool IsConnected { get; }

		/// <summary>
		/// Under Code Access Security this declarative Deny names a strong-name identity by public
		/// key. Both overloads carry the identical key, so a change to one must be repeated in the
		/// other.
		/// </summary>
		[StrongNameIdentityPermission(SecurityAction.Deny,
		                              PublicKey =
			                              "00240000048000009400000006020000002400005253413100040000010001004B4334239876FEFF83861BAA3179C0DD981459FF07E1E70CA2FEEDEF248230ED0E1D57E"
			+ "78BA3FFE3BC6F88C592D473DA1E7CAAABBD9ABAF29B982E9888978844D7757D0467EC4B79D"
			+ "2E91BCE5867CB315F2C317E1492E452A1C70B023573829EDBB96CD3442A2CD2A05F19846AB8"
			+ "1858D2850A237BC27C72092EF8D7636A59DB"
		                             )]
		IPlugin CreatePluginInstance(string PluginCreationId);

		/// <summary>
		/// Same Deny and key as the single-argument overload. Because the parameter uses params,
		/// callers can list constructor arguments inline, and passing none gives an empty array.
		/// </summary>
		[StrongNameIdentityPermission(SecurityAction.Deny,
		                              PublicKey =
			                              "00240000048000009400000006020000002400005253413100040000010001004B4334239876FEFF83861BAA3179C0DD981459FF07E1E70CA2FEEDEF248230ED0E1D57E"
			+ "78BA3FFE3BC6F88C592D473DA1E7CAAABBD9ABAF29B982E9888978844D7757D0467EC4B79D"
			+ "2E91BCE5867CB315F2C317E1492E452A1C70B023573829EDBB96CD3442A2CD2A05F19846AB8"
			+ "1858D2850A237BC27C72092EF8D7636A59DB"
		                             )]
		IPlugin CreatePluginInstance(string PluginCreationId, params object[] CtorParams);
	}
}

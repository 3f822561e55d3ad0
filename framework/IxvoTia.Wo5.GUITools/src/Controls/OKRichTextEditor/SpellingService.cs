/*
 * Obtains a spelling service by loading the "KIT.Tools.Services" plugin through the local loader
 * and asking it for ISpellingService. Returns null if the plugin is not a KitService or if loading
 * fails, so callers must handle null.
 */
using System;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.Wo5.GUITools.Controls.OKRichTextEditor
{
    public static class SpellingService
    {
        public static ISpellingService CreateService()
        {
            try
            {
                if( Loader.GetLocalLoader().CreatePluginInstance( "KIT.Tools.Services" ) is KitService service )
                    return KitService.GetService<ISpellingService>( service );
            }
            catch( Exception ex )
            {
                // A failure is not rethrown: the user sees an information box with the collected
                // error messages, and the method falls through to return null.
                System.Windows.Forms.MessageBox.Show(  System.Windows.Forms.Form.ActiveForm, "Rechtschreibprüfung nicht verfügbar:" + Environment.NewLine + Environment.NewLine + ErrorHandler.GetErrorMessages( ex ), "Rechtschreibprüfung", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information );
            }

            return null;
        }
    }
}

/*
 * Shows the session's license details as an HTML page inside an embedded WebView2 browser on the
 * wizard's third stage. BindFromSession builds the page with LicenseHtmlRenderer, passing in the
 * stylesheet and script strings held in the fields here. It then hands the markup to
 * InitializeAsync, which starts the browser core, hooks the browser events and loads the string.
 * New-document navigation is screened by host, so the page cannot move to a host that fails the
 * license wizard domain filter. InitializeAsync is async void, so BindFromSession returns before
 * the page has finished loading.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;
using Microsoft.Web.WebView2.Core;
using System;
using System.Windows.Forms;

using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    public partial class RefreshLicenseDataStage3Control : RefreshLicenseDataStageControlBase
    {

        /// <summary>
        /// Passed as the head script argument of RenderHTMLHead when the page is built.
        /// </summary>
        string headscript = @"
";
        /// <summary>
        /// Stylesheet passed to RenderHTMLHead for the license page. The main license block is a
        /// four-column grid: its second paragraph spans columns 2 to 4, and its details elements
        /// span the full width. Client and add-on licenses are details elements laid out as a row
        /// of tabs. The panel of an open tab is placed absolutely, 46px below the row and at full
        /// width. The tab's summary is raised to z-index 2 with no bottom border, so it joins the
        /// panel. The markers show collapsed and expanded sections, and are blanked on the tabs.
        /// </summary>
        string headcss = @"
details {
  margin: 0;

  p {
    padding: 0.75rem 1.5rem;
    margin: 0;
  }
}

summary {
  background: hsl(195, 40%, 96%);
  padding: 0.5em;
  cursor: pointer;
  border-block: 1px solid hsl(195, 53%, 80%);

  transition: background 0.25s ease, color 0.25s ease;

  &:hover {
    background: hsl(195, 40%, 86%);
  }

  &:last-of-type {
    border-bottom: 1px solid hsl(195, 53%, 85%);
  }
}

*,
*:after,
*:before {
  box-sizing: border-box;
}

body {
  min-height: 100dvh;
  max-width: 800px;

  margin: 0 auto;

  font-family: Inter, Helvetica, sans-serif;
}

header {
  background-color: hsl(209, 100%, 90%);
  background-image: url(""data:image/svg+xml,%3Csvg xmlns='http://www.w3.org/2000/svg' width='416' height='416' viewBox='0 0 200 200'%3E%3Cpolygon fill='%23DCEFFA' fill-opacity='0.49' points='100 0 0 100 100 100 100 200 200 100 200 0'/%3E%3C/svg%3E"");

  padding: 1rem;

  margin-block-end: 1rem;
}

.main-license-details 
{
    display: grid;
    grid-template-columns: auto max-content auto max-content;
}

.main-license-details>p:first-child 
{
    grid-area: 1 / 1 / 2 / 2;
}
.main-license-details>p:nth-child(2)
{
    grid-area: 1 / 2 / 2 / 5;
}

.main-license-details>details 
{
    grid-area: auto / 1 / auto / 5;
}

p {
    margin: 5px;
}

summary.label {
    font-size: 1.2em;
}

body {
    font-family: sans-serif;
    font-size: 3vw;
}
details {
    interpolate-size:allow-keywords;
}
details>summary::marker {
    content:'+ '
}
details[open]>summary::marker {
    content:'- '
}
details::detail-content {
    block-size:0;
    transition: content-visibility, block-size;
    transition-duration: 2s;
    transition-behavior:allow-discrete;
    overflow:hidden;
}

details[open]::detail-content {
    block-size: auto;
}


            .label {
                font-weight: bolder;
            }
            .error {
                color: red;
                font-weight: bolder;
            }

            .content {
            }

            .main-license {
            }
            .main-license-details {
            }
            .client-licenses {
            }
            .valid {
                color: black;
            }
            .invalid {
                color: grey;
            }
            .client-licenses-group {
                position: relative;
                display: flex;
                flex-flow: row;
                gap: 10px;
                z-index:1;
            }
            summary.client-license {
                flex: 0 0 auto;
                background: #aa7;
            }
            details[open].client-license>summary.label {
    background: #ffa;
    position: relative;
    z-index: 2;
    border-bottom: none;
}

details.client-license>summary.label {
    border: grey solid 1px;
    border-radius: 8px 8px 0 0;
    font-weight: normal;
    font-size: 1em;
    margin-top: 5px;
}

details.client-license>summary::marker {
    content: '';
}

.client-license-details {
    position: absolute;
    top: 46px;
    left: 0px;
    width: 100%;
    background: #ffa;
    border: grey solid 1px;
    z-index: 0;
    display: grid;
    grid-template-columns: min-content max-content min-content max-content;
    gap: 5px;
}
            span.client-uid {
    font-family: monospace;
    font-size: .45em;
    max-width: 100px;
    display: inline-block;
}

.client-license-details>p:nth-child(2) {
    grid-area: 1 / 2 / 2 / 5;
}
.client-license-details>p:nth-child(7) {
    grid-area: auto / 1 / auto / 5;
}

p.timespan {
    display: flex;
    flex-flow: column;
    font-size: .7em;
    text-align: right;
}
.addon-licenses-group {

    grid-area: auto / 1 / auto / 5;
    margin-left: 1.25em;
    position: relative;
    display: flex;
    flex-flow: row;
    gap: 10px;
    z-index:1;
}
summary.addon-license {
    flex: 0 0 auto;
    background: #aa7;
}
details[open].addon-license>summary.label {
    background: #ffa;
    position: relative;
    z-index: 2;
    border-bottom: none;
}

details.addon-license>summary.label {
    border: grey solid 1px;
    border-radius: 8px 8px 0 0;
    font-weight: normal;
    font-size: 1em;
    margin-top: 5px;
}

details.addon-license>summary::marker {
    content: '';
}
.addon-license-details {
    position: absolute;
    top: 46px;
    left: 0px;
    width: 100%;
    background: #ffa;
    border: grey solid 1px;
    z-index: 1;
    display: grid;
    grid-template-columns: min-content max-content min-content max-content;
    gap: 5px;
}
";

        /// <summary>
        /// Passed to RenderHTMLFoot as the script for the end of the page.
        /// </summary>
        string footscript = @"
";

        public RefreshLicenseDataStage3Control()
        {

            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
        }

        /// <summary>
        /// Starts the browser core, then subscribes the handlers and loads the html string. Because
        /// the method is async void, its caller does not wait for any of this.
        /// </summary>
        private async void InitializeAsync(string html)
        {
            bool initialized = false;
            // The loop stops after the first successful start. A failed attempt is retried, up to
            // five attempts in total.
            for (int i = 0; !initialized && i < 5; i++)
            {
                try
                {
                    await webBrowser.EnsureCoreWebView2Async();
                    initialized = true;
                }
                catch (Exception x)
                {
                    // Each failure writes the exception's debug info to the LicenseWizardHelp.err
                    // log file instead of rethrowing.
                    ErrorHandler.WriteMessageFileToLog("LicenseWizardHelp.err", ErrorHandler.GetDebugInfo(x));
                }
            }
            // The filter "*" with context All makes WebResourceRequested fire for every request
            // the page makes.
            webBrowser.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            // Each handler is removed before it is added. Repeated calls, one per BindFromSession,
            // therefore leave each handler attached once instead of firing it several times.
            webBrowser.NavigationStarting -= WebBrowser_NavigationStarting;
            webBrowser.NavigationCompleted -= WebBrowser_NavigationCompleted;
            webBrowser.CoreWebView2.WebResourceRequested -= new EventHandler<CoreWebView2WebResourceRequestedEventArgs>(CoreWebView2_WebResourceRequested);
            webBrowser.ContentLoading -= new EventHandler<CoreWebView2ContentLoadingEventArgs>(WebBrowser_ContentLoading);
            webBrowser.WebMessageReceived -= new EventHandler<CoreWebView2WebMessageReceivedEventArgs>(WebBrowser_WebMessageReceived);
            webBrowser.CoreWebView2.WebResourceResponseReceived -= new EventHandler<CoreWebView2WebResourceResponseReceivedEventArgs>(CoreWebView2_WebResourceResponseReceived);
            webBrowser.NavigationStarting += WebBrowser_NavigationStarting;
            webBrowser.NavigationCompleted += WebBrowser_NavigationCompleted;
            webBrowser.CoreWebView2.WebResourceRequested += new EventHandler<CoreWebView2WebResourceRequestedEventArgs>(CoreWebView2_WebResourceRequested);
            webBrowser.ContentLoading += new EventHandler<CoreWebView2ContentLoadingEventArgs>(WebBrowser_ContentLoading);
            webBrowser.WebMessageReceived += new EventHandler<CoreWebView2WebMessageReceivedEventArgs>(WebBrowser_WebMessageReceived);
            webBrowser.CoreWebView2.WebResourceResponseReceived += new EventHandler<CoreWebView2WebResourceResponseReceivedEventArgs>(CoreWebView2_WebResourceResponseReceived);
            // The handlers are attached before this call, so they see the navigation it starts.
            webBrowser.NavigateToString(html);
        }

        void CoreWebView2_WebResourceResponseReceived(object sender, CoreWebView2WebResourceResponseReceivedEventArgs e)
        {
        }

        private void WebBrowser_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
        }

        private void WebBrowser_ContentLoading(object sender, CoreWebView2ContentLoadingEventArgs e)
        {
        }

        void CoreWebView2_WebResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
        }

        /// <summary>
        /// Cancels only new-document navigations whose URI has a host that fails
        /// OfficeKitConsts.LicenseWizardDomainFilter. A URI with an empty host is let through.
        /// Reload and back/forward navigations are not checked at all.
        /// </summary>
        void WebBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (e.NavigationKind == CoreWebView2NavigationKind.NewDocument)
            {
                Uri targetUri = new Uri(e.Uri);
                // The host is lowercased before matching, so "Example.COM" is tested as
                // "example.com".
                if (!string.IsNullOrEmpty(targetUri.Host) && !OfficeKitConsts.LicenseWizardDomainFilter.IsMatch(targetUri.Host.ToLower()))
                {
                    e.Cancel = true;
                }
            }
        }

        void WebBrowser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
        }

        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);

        }

        /// <summary>
        /// Builds the page from the license held by this.Session, not from the sessionType
        /// argument; with no session, the renderer receives null. The two callbacks write into the
        /// StringBuilder that GetInfosHTML supplies. The head callback adds the title
        /// "Lizenzinformationen", the stylesheet and the head script, and the foot callback adds
        /// the foot script. The page load starts before the base binding runs and finishes later.
        /// </summary>
        public override void BindFromSession(RefreshLicenseDataWizardSession sessionType)
        {
            var license = this.Session == null ? null : Session.License;
            InitializeAsync(LicenseHtmlRenderer.GetInfosHTML(license
                , sb => LicenseHtmlRenderer.RenderHTMLHead(sb, "Lizenzinformationen", headscript, headcss)
                , sb => LicenseHtmlRenderer.RenderHTMLFoot(sb, footscript)));
            base.BindFromSession(sessionType);

        }
    }
}

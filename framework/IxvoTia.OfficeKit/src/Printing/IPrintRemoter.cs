/*
 * Extends a print adapter into a plugin that wraps another adapter, WrappedPA, and drives remote
 * printing for an owner window handle. The calls are an init step, a printing step that can try to
 * run quietly, and entry points whose optional dictionary collects return parameters.
 */
using System;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Printing
{
	public interface IPrintRemoter: IPrintAdapter, IDisposable, IxvoTia.OfficeKit.Plugin.PluginInterfaces.IPlugin
	{
		KitPrintJobResult InvokeRemotePrinting(IntPtr OwnerHandle, bool performPrinting = true, Dictionary <string, object> returnParams = null);
		KitPrintJobResult InvokeRemotePrinting(bool performPrinting = true, Dictionary <string, object> returnParams = null);
		KitPrintJobResult InvokeRemotePrinting_performPrinting(bool TryQuiet = false);
		void InvokeRemotePrinting_init();
		IPrintAdapter WrappedPA { get; }
		IntPtr PrintOwnerHandle { get; set; }
	}
}

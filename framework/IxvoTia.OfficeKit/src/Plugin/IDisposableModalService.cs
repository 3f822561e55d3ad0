using System;

namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Ein modaler Dienst (KitService.GetService&lt;IDisposableModalService&gt;), der nach dem Aufruf
    /// (über IInvokeServiceHandling) freigegeben wird.
    /// </summary>
    public interface IDisposableModalService : IKitServiceService, IDisposable
    {
    }
}

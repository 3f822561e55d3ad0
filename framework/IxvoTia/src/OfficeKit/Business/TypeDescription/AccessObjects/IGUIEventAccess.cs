/*
 * Event access tied to a settable owning Component, duplicated through CreateCopy.
 */
using System;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    public interface IGUIEventAccess: IEventAccess, IAccess, IDisposable
    {
        IGUIEventAccess CreateCopy();
        System.ComponentModel.Component Owner { get; set; }
    }
}

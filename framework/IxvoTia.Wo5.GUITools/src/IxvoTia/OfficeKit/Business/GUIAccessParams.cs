/*
 * Carries an access name and an owning component as two public fields, without any checks.
 */
using System;
using System.ComponentModel;

namespace IxvoTia.OfficeKit.Business
{
    public sealed class GUIAccessParams
    {
		public String InternalAccessName;
		public Component InternalOwner;
    }
}

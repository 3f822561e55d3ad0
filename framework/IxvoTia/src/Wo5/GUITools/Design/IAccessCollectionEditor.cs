/*
 * Base collection editor that records the edited list and its owner for subclasses, keeps the
 * descriptor context in step with lists that carry their own, and shows IAccess items by name.
 */
using System;

using System.ComponentModel.Design;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.Wo5.GUITools.Design
{
    class IAccessCollectionEditor : ownCollectionEditor
    {
        protected object EditListOwner;
        protected object EditList;

        public IAccessCollectionEditor(Type type)
            : base(type)
        { }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A context already held by the list takes precedence over the caller's; otherwise the
            // list adopts the caller's context.
            if (value is IContextProvider)
            {
                if (((IContextProvider)value).Context != null)
                { context = ((IContextProvider)value).Context; }
                else
                { ((IContextProvider)value).Context = context; }
            }

            if (value is IOwnedList)
            { EditListOwner = ((IOwnedList)value).Owner; }
            else
            { EditListOwner = null; }
            this.EditList = value;
            return base.EditValue(context, provider, value);
        }

        protected override string GetDisplayText(object value)
        {
            if (value is IAccess)
            { return ((IAccess)value).Name; }
            return base.GetDisplayText(value);
        }
    }
}

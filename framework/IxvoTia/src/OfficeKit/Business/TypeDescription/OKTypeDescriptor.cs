/*
 * Typed front end over System.ComponentModel.TypeDescriptor that caches the property and event
 * descriptor collections per component type. The Type-based overloads turn a runtime Type into a
 * call of the generic method with that type argument. The generic methods keep one cached
 * collection per type in StaticCache, keyed by Ctxt<TypeDescriptor, TOwner>, and fill it from
 * TypeDescriptor when IsValid is false. GetProperty and GetEvent look up a single descriptor by
 * name in these cached collections.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;

using System.Windows.Forms.Design;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.Wo5.GUITools.Design;
using IxvoTia.OfficeKit.Business.Validation;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
    public static class OKTypeDescriptor
    {
        public delegate PropertyDescriptorCollection GetPropertyCollectionDelegate();
        public delegate EventDescriptorCollection GetEventCollectionDelegate();

        #region public static PropertyDescriptorCollection GetProperties (Type type)

        /// <summary>
        /// Generic method definition taken from a delegate bound to GetProperties&lt;object&gt;, so
        /// that MakeGenericMethod can build GetProperties&lt;T&gt; for any runtime type.
        /// </summary>
        static MethodInfo GetPropertiesGenDef = new GetPropertyCollectionDelegate(GetProperties<object>).Method.GetGenericMethodDefinition();
        public static PropertyDescriptorCollection GetProperties (Type type)
        {
            // Calls the generic version through reflection. An exception thrown inside it reaches
            // the caller wrapped in TargetInvocationException.
            return (PropertyDescriptorCollection)GetPropertiesGenDef.MakeGenericMethod(type).Invoke (null, null);
        }
        #endregion

        #region public static PropertyDescriptorCollection GetProperties<TOwner> ()
        public static PropertyDescriptorCollection GetProperties<TOwner> ()
        {
            // One cache slot per TOwner. The collection is read from TypeDescriptor only when the
            // slot is not valid; otherwise the stored collection is returned.
            if (!Remoting.Caching.StaticCache<Remoting.Caching.Ctxt<TypeDescriptor,TOwner>, PropertyDescriptorCollection>.IsValid)
            {
                Remoting.Caching.StaticCache<Remoting.Caching.Ctxt<TypeDescriptor, TOwner>, PropertyDescriptorCollection>.CachedValue = GetPropertiesImp<TOwner> ();
            }
            return Remoting.Caching.StaticCache<Remoting.Caching.Ctxt<TypeDescriptor, TOwner>, PropertyDescriptorCollection>.CachedValue;
        }
        private static PropertyDescriptorCollection GetPropertiesImp<T1> ()
        {
            return TypeDescriptor.GetProperties (typeof(T1));
        }
        #endregion
        
        #region public static PropertyDescriptor GetProperty (Type type, string name)
        public static PropertyDescriptor GetProperty (Type type, string name)
        {
            PropertyDescriptorCollection pdc = GetProperties (type);
            if (pdc == null) return null;
            // The collection's name indexer returns null for an unknown name, so callers get null
            // both for a missing collection and for a missing property.
            return pdc[name];
        }
        #endregion

        #region public static EventDescriptorCollection GetEvents (Type type)

        static MethodInfo GetEventsGenDef = new GetEventCollectionDelegate(GetEvents<object>).Method.GetGenericMethodDefinition();
        public static EventDescriptorCollection GetEvents (Type type)
        {
            // Same reflection route as GetProperties(Type), with its own generic definition.
            return (EventDescriptorCollection)GetEventsGenDef.MakeGenericMethod(type).Invoke (null, null);
        }
        #endregion

        #region public static EventDescriptorCollection GetEvents<TOwner> ()
        public static EventDescriptorCollection GetEvents<TOwner> ()
        {
            // Events are cached separately from properties, in their own StaticCache slot per
            // type.
            if (!Remoting.Caching.StaticCache<Remoting.Caching.Ctxt<TypeDescriptor, TOwner>, EventDescriptorCollection>.IsValid)
            {
                Remoting.Caching.StaticCache<Remoting.Caching.Ctxt<TypeDescriptor, TOwner>, EventDescriptorCollection>.CachedValue = GetEventsImp<TOwner> ();
            }
            return Remoting.Caching.StaticCache<Remoting.Caching.Ctxt<TypeDescriptor, TOwner>, EventDescriptorCollection>.CachedValue;
        }

        private static EventDescriptorCollection GetEventsImp<T1> ()
        {
            return TypeDescriptor.GetEvents (typeof(T1));
        }
        #endregion
     
        #region public static EventDescriptor GetEvent (Type type, string name)
        public static EventDescriptor GetEvent (Type type, string name)
        {
            EventDescriptorCollection edc = GetEvents (type);
            if (edc == null) return null;
            // Returns null for an unknown event name; GUIEventAccess treats that case as nothing
            // to wire.
            return edc[name];
        }
        #endregion

    }
}

/*
 * Wraps three kinds of late-bound schema objects: a view configuration, a list of address
 * definitions and a single address definition. ViewConfig exposes table, field and sort-order
 * metadata by index or name, and creates record sets, code definition lists, relation lists and
 * address lists as new wrappers. ListAddressInfos fetches AddressInfo entries by position, name or
 * ID and supports foreach, while AddressInfo exposes a set of read-only string properties. All
 * three classes share one pattern: a private object read through Type.InvokeMember, replies
 * converted by parsing their text or by wrapping, and a Finalizer plus ObjectRefList registration
 * made in the constructor.
 */
using System;
using System.Collections.Generic;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Late-bound configuration metadata for a view. Each member makes a fresh call on the wrapped
    /// object, and nothing is cached.
    /// </summary>
    public class ViewConfig : IDisposable, IComparable
    {
        /// <summary>
        /// Stored without a null check, so if this is null, every member except IsNull and Dispose
        /// throws NullReferenceException.
        /// </summary>
        private object viewConfig = null;
        private Finalizer finalizer;

        /// <summary>
        /// Accepts null without checking, unlike View. The Finalizer is built around the same
        /// object before the wrapper joins ObjectRefList.
        /// </summary>
        internal ViewConfig(object viewConfig)
        {
            this.viewConfig = viewConfig;
            this.finalizer = new Finalizer(this.viewConfig);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ViewConfig!");
        }

        /// <summary>
        /// Calls Dispose, so the Finalizer can be disposed both explicitly and during collection.
        /// </summary>
        ~ViewConfig()
        {
            this.Dispose();
        }

        /// <summary>
        /// Releases only the Finalizer; the wrapped object field stays set.
        /// </summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ViewConfig!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        /// <summary>
        /// True only when the constructor received null, as nothing else assigns the field.
        /// </summary>
        public Boolean IsNull()
        {
            return this.viewConfig == null;
        }

        public string DBTableName
        {
            get
            {
                object result = this.viewConfig.GetType().InvokeMember("DBTableName", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                // A null reply throws NullReferenceException, while empty text passes through as
                // an empty string.
                return result.ToString();
            }
        }

        public string FamilyName
        {
            get
            {
                object result = this.viewConfig.GetType().InvokeMember("FamilyName", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                return result.ToString();
            }
        }

        public Int64 FldCount
        {
            get
            {
                object result = this.viewConfig.GetType().InvokeMember("FldCount", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                // The count reply is parsed from text: 12 becomes "12" and then 12. A null or
                // non-numeric reply throws.
                return Int64.Parse(result.ToString());
            }
        }

        public string Name
        {
            get
            {
                object result = this.viewConfig.GetType().InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                // CompareTo sorts configs by this value, so a null reply here makes comparisons
                // throw.
                return result.ToString();
            }
        }

        public string PrimaryKeyFldName
        {
            get
            {
                object result = this.viewConfig.GetType().InvokeMember("PrimaryKeyFldName", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                return result.ToString();
            }
        }

        public ListRelations Relations
        {
            get
            {
                // Read as a property. A non-null reply becomes a new ListRelations registered with
                // ObjectRefList, and a null reply yields null.
                object result = this.viewConfig.GetType().InvokeMember("Relations", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                return result != null ? new ListRelations(result) : null;
            }
        }

        public ListAddressInfos AddressInfos
        {
            get
            {
                // Each read creates a separate ListAddressInfos wrapper over the reply.
                object result = this.viewConfig.GetType().InvokeMember("AddressInfos", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                return result != null ? new ListAddressInfos(result) : null;
            }
        }

        public Int64 SortOrderCount
        {
            get
            {
                object result = this.viewConfig.GetType().InvokeMember("SortOrderCount", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                // Parsed as Int64 like FldCount, so a non-numeric reply throws FormatException.
                return Int64.Parse(result.ToString());
            }
        }

        public string DupeCheckCriteria
        {
            get
            {
                object result = this.viewConfig.GetType().InvokeMember("DupeCheckCriteria", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                return result.ToString();
            }
        }

        public Boolean SupportsRecycleBin
        {
            get
            {
                object result = this.viewConfig.GetType().InvokeMember("SupportsRecycleBin", System.Reflection.BindingFlags.GetProperty, null, this.viewConfig, null);
                // Parsed from text, so a bool true becomes "True" and then true. Any other text
                // throws FormatException.
                return Boolean.Parse(result.ToString());
            }
        }

        /// <summary>
        /// Calls CreateRecordSet with no arguments; the overload below passes a filter string as
        /// its single argument.
        /// </summary>
        public RecordSet CreateRecordSet()
        {
            object result = this.viewConfig.GetType().InvokeMember("CreateRecordSet", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, null);
            return result != null ? new RecordSet(result) : null;
        }

        public RecordSet CreateRecordSet(string initialFilter)
        {
            // The filter is sent as given, null included, as the one argument.
            object[] args = { initialFilter };

            object result = this.viewConfig.GetType().InvokeMember("CreateRecordSet", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            return result != null ? new RecordSet(result) : null;
        }

        public ListCodeDefinitions CodeDefinitions(string fieldName)
        {
            object[] args = { fieldName };

            // Field data is looked up by name here, while most Fld members below take an Int64
            // index boxed as long.
            object result = this.viewConfig.GetType().InvokeMember("CodeDefinitions", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            return result != null ? new ListCodeDefinitions(result) : null;
        }

        public Int64 FldDec(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldDec", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            // The index is boxed as Int64, and the reply is parsed the same way as FldCount.
            return Int64.Parse(result.ToString());
        }

        public Boolean FldExists(string name)
        {
            object[] args = { name };

            object result = this.viewConfig.GetType().InvokeMember("FldExists", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            return Boolean.Parse(result.ToString());
        }

        public string FldName(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldName", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            // Returns the reply as text, so a null reply throws NullReferenceException.
            return result.ToString();
        }

        public string FldAlias(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldAlias", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            return result.ToString();
        }

        public string FldAliasByName(string name)
        {
            object[] args = { name };

            object result = this.viewConfig.GetType().InvokeMember("FldAliasByName", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            // Looks up a field's alias by name rather than by index.
            return result.ToString();
        }

        public Boolean FldGDPRActive(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldGDPRActive", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            // The flag reply is parsed from text like SupportsRecycleBin, so any text other than
            // True or False throws FormatException.
            return Boolean.Parse(result.ToString());
        }

        public Int64 FldLen(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldLen", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            // Parsed as Int64: a reply such as 50 becomes "50" and then 50.
            return Int64.Parse(result.ToString());
        }

        public Boolean FldReadOnly(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldReadOnly", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            return Boolean.Parse(result.ToString());
        }

        public Int64 FldType(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldType", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            // Returns the type as a number, while FldTypePhysNative below returns text.
            return Int64.Parse(result.ToString());
        }

        public Int64 FldTypePhys(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldTypePhys", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            // Parsed as Int64 the same way as FldType.
            return Int64.Parse(result.ToString());
        }

        public string SortOrderName(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("SortOrderName", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            // The index is boxed as Int64, and the reply is returned as text.
            return result.ToString();
        }

        public string FldTypePhysNative(Int64 index)
        {
            object[] args = { index };

            object result = this.viewConfig.GetType().InvokeMember("FldTypePhysNative", System.Reflection.BindingFlags.InvokeMethod, null, this.viewConfig, args);
            return result.ToString();
        }

        /// <summary>
        /// Orders configs by Name with culture-sensitive string comparison. A null argument returns
        /// 1, and any non-ViewConfig throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            ViewConfig otherViewConfig = obj as ViewConfig;
            if (otherViewConfig != null)
            {
                // Reads Name on both configs, which makes two late-bound calls and throws if
                // either reply is null.
                return Name.CompareTo(otherViewConfig.Name);
            }
            else
            {
                throw new ArgumentException("Object is not a ViewConfig");
            }
        }
    }

    /// <summary>
    /// Late-bound list of address definitions that a ViewConfig hands out through AddressInfos.
    /// </summary>
    public class ListAddressInfos : IDisposable, System.Collections.IEnumerable
    {
        /// <summary>
        /// The wrapped list object. Members reflect on its runtime type, so if this is null, every
        /// member except IsNull and Dispose throws.
        /// </summary>
        private object listAddressInfos = null;
        private Finalizer finalizer;

        internal ListAddressInfos(object listAddressInfos)
        {
            this.listAddressInfos = listAddressInfos;
            // The Finalizer gets the same list object before the wrapper is added to
            // ObjectRefList.
            this.finalizer = new Finalizer(this.listAddressInfos);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ListAddressInfos!");
        }

        /// <summary>
        /// Calls Dispose, so Finalizer.Dispose may run from both the destructor and an explicit
        /// call.
        /// </summary>
        ~ListAddressInfos()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ListAddressInfos!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        /// <summary>
        /// True only if the constructor received null.
        /// </summary>
        public Boolean IsNull()
        {
            return this.listAddressInfos == null;
        }

        public Int64 Count
        {
            get
            {
                object result = this.listAddressInfos.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.listAddressInfos, null);
                // The count text is parsed as Int64, so "4" gives 4. A null reply throws.
                return Int64.Parse(result.ToString());
            }
        }

        public AddressInfo Item(Int64 index)
        {
            object[] args = { index };

            // The position goes as a boxed Int64. Each hit is wrapped in a new AddressInfo, and a
            // null reply yields null.
            object result = this.listAddressInfos.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.listAddressInfos, args);
            return result != null ? new AddressInfo(result) : null;
        }

        public AddressInfo ItemByName(string addressInfoName)
        {
            object[] args = { addressInfoName };

            // Looks up an entry by name, and each call yields a fresh AddressInfo even for the
            // same entry.
            object result = this.listAddressInfos.GetType().InvokeMember("ItemByName", System.Reflection.BindingFlags.InvokeMethod, null, this.listAddressInfos, args);
            return result != null ? new AddressInfo(result) : null;
        }

        public AddressInfo ItemByID(string addressInfoID)
        {
            object[] args = { addressInfoID };

            // Same as ItemByName but looks up the entry by its ID string.
            object result = this.listAddressInfos.GetType().InvokeMember("ItemByID", System.Reflection.BindingFlags.InvokeMethod, null, this.listAddressInfos, args);
            return result != null ? new AddressInfo(result) : null;
        }

        /// <summary>
        /// Lets foreach over the list use the private typed enumerator below; elements come through
        /// the non-generic interface.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ListAddressInfosEnum GetEnumerator()
        {
            // Unlike ListRelations, the list is passed directly rather than by ref.
            return new ListAddressInfosEnum(this);
        }
    }

    /// <summary>
    /// Late-bound address definition with read-only string properties, each a fresh call on the
    /// wrapped object.
    /// </summary>
    public class AddressInfo : IDisposable
    {
        /// <summary>
        /// Stored without a null check, so if this is null, every property throws
        /// NullReferenceException.
        /// </summary>
        private object addressInfo = null;
        private Finalizer finalizer;

        /// <summary>
        /// Follows the same construction order as the other wrappers: store the object, build the
        /// Finalizer, register, then trace.
        /// </summary>
        internal AddressInfo(object addressInfo)
        {
            this.addressInfo = addressInfo;
            this.finalizer = new Finalizer(this.addressInfo);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating AddressInfo!");
        }

        ~AddressInfo()
        {
            this.Dispose();
        }

        /// <summary>
        /// Releases only the Finalizer and leaves the field set, so IsNull stays false.
        /// </summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) AddressInfo!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.addressInfo == null;
        }

        public string ID
        {
            get
            {
                // Every property below converts its reply with ToString, so a null reply throws
                // NullReferenceException and nothing is cached.
                object result = this.addressInfo.GetType().InvokeMember("ID", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string Name
        {
            get
            {
                object result = this.addressInfo.GetType().InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string FldStreet
        {
            get
            {
                object result = this.addressInfo.GetType().InvokeMember("FldStreet", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string FldHousenumber
        {
            get
            {
                object result = this.addressInfo.GetType().InvokeMember("FldHousenumber", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string FldCity
        {
            get
            {
                object result = this.addressInfo.GetType().InvokeMember("FldCity", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string FldZip
        {
            get
            {
                object result = this.addressInfo.GetType().InvokeMember("FldZip", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string FldCountry
        {
            get
            {
                object result = this.addressInfo.GetType().InvokeMember("FldCountry", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string FldFederalState
        {
            get
            {
                object result = this.addressInfo.GetType().InvokeMember("FldFederalState", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string FldAdministrativeDistrict
        {
            get
            {
                object result = this.addressInfo.GetType().InvokeMember("FldAdministrativeDistrict", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }

        public string FldCounty
        {
            get
            {
                // The last property follows the same pattern as ID: one GetProperty call, then
                // ToString.
                object result = this.addressInfo.GetType().InvokeMember("FldCounty", System.Reflection.BindingFlags.GetProperty, null, this.addressInfo, null);
                return result.ToString();
            }
        }
    }
}

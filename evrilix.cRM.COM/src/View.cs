/*
 * Wraps a late-bound view object so callers can read its configuration, record sets and state, set
 * edit and view modes, invoke menus and open the current input form. Every member resolves the
 * named member on the wrapped object's runtime type with Type.InvokeMember, passing arguments as
 * an object array. Replies are converted by parsing their text or by wrapping them in new
 * ViewConfig, RecordSet or InputForm objects. Unlike the sibling wrappers, construction rejects
 * null. Views sort by Name through IComparable, and each comparison makes two late-bound Name
 * reads.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using evrilix.cRM;

namespace evrilix.cRM.COM
{
    public class View : IDisposable, IComparable
    {
        private object view = null;
        private Finalizer finalizer;

        internal View(object view)
        {
            // Null is rejected here, so every other member can use the view field without a null
            // check.
            if (view == null)
            {
                throw new ArgumentNullException("View is null");
            }

            this.view = view;
            this.finalizer = new Finalizer(this.view);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating View!");
        }

        /// <summary>
        /// Calls Dispose, so the Finalizer can be disposed both from the destructor and from an
        /// explicit call.
        /// </summary>
        ~View()
        {
            this.Dispose();
        }

        /// <summary>
        /// Releases only the Finalizer and leaves the view field set.
        /// </summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) View!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        /// <summary>
        /// Always false for a constructed View, because the constructor throws on null and nothing
        /// else assigns the field.
        /// </summary>
        public Boolean IsNull()
        {
            return this.view == null;
        }

        // Config
        public ViewConfig Config
        {
            get
            {
                // Config is read as a property, while CurrentRecordSet below is called as a
                // method. Each read returns a new ViewConfig wrapper, or null for a null reply.
                object result = this.view.GetType().InvokeMember("Config", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                return result != null ? new ViewConfig(result) : null;
            }
        }
 
        // CurrentRecordSet
        public RecordSet CurrentRecordSet
        {
            get
            {
                // Every read makes a late-bound call and builds a new RecordSet wrapper, so store
                // the result rather than reading the property repeatedly.
                object result = this.view.GetType().InvokeMember("CurrentRecordSet", System.Reflection.BindingFlags.InvokeMethod, null, this.view, null);
                return result != null ? new RecordSet(result) : null;
            }
        }

        // CurrentRecordSetCopy
        public RecordSet CurrentRecordSetCopy
        {
            get
            {
                object result = this.view.GetType().InvokeMember("CurrentRecordSetCopy", System.Reflection.BindingFlags.InvokeMethod, null, this.view, null);
                // Same as CurrentRecordSet but calls the CurrentRecordSetCopy member. Each read
                // yields its own wrapper.
                return result != null ? new RecordSet(result) : null;
            }
        }

        // EditMode
        public Boolean EditMode
        {
            get
            {
                object result = this.view.GetType().InvokeMember("EditMode", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                // The reply is parsed from text, so a bool false reads as "False" and then false.
                // Any other text throws FormatException.
                return Boolean.Parse(result.ToString());
            }
            set
            {
                // The bool is boxed into a one-element argument array for the property set.
                object[] args = { value };

                this.view.GetType().InvokeMember("EditMode", System.Reflection.BindingFlags.SetProperty, null, this.view, args);
            }
        }

        // FilterActive
        public Boolean FilterActive
        {
            get
            {
                object result = this.view.GetType().InvokeMember("FilterActive", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                return Boolean.Parse(result.ToString());
            }
        }

        public Int64 FilterRecCount
        {
            get
            {
                object result = this.view.GetType().InvokeMember("FilterRecCount", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                // Parsed as Int64, so a reply of 42 becomes "42" and then 42. Non-numeric or null
                // replies throw.
                return Int64.Parse(result.ToString());
            }
        }

        public string Name
        {
            get
            {
                object result = this.view.GetType().InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                // A null reply throws NullReferenceException here, and CompareTo relies on this
                // getter.
                return result.ToString();
            }
        }

        public Int64 RecCount
        {
            get
            {
                object result = this.view.GetType().InvokeMember("RecCount", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                return Int64.Parse(result.ToString());
            }
        }

        public string TagID
        {
            get
            {
                object result = this.view.GetType().InvokeMember("TagID", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                return result.ToString();
            }
            set
            {
                // The string, possibly null, is sent as the single element of the argument array.
                object[] args = { value };

                this.view.GetType().InvokeMember("TagID", System.Reflection.BindingFlags.SetProperty, null, this.view, args);
            }
        }

        public int ViewMode
        {
            get
            {
                // Parsed with int.Parse, so a reply outside the Int32 range throws
                // OverflowException.
                object result = this.view.GetType().InvokeMember("Viewmode", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                return int.Parse(result.ToString());
            }
            set
            {
                // The int is boxed as Int32 for the set call.
                object[] args = { value };

                this.view.GetType().InvokeMember("Viewmode", System.Reflection.BindingFlags.SetProperty, null, this.view, args);
            }
        }

        public Boolean RowGUIDFilterActive
        {
            get
            {
                object result = this.view.GetType().InvokeMember("RowGUIDFilterActive", System.Reflection.BindingFlags.GetProperty, null, this.view, null);
                return Boolean.Parse(result.ToString());
            }
        }

        public Boolean Activate()
        {
            object result = this.view.GetType().InvokeMember("Activate", System.Reflection.BindingFlags.InvokeMethod, null, this.view, null);
            return Boolean.Parse(result.ToString());
        }

        public void Close()
        {
            // Any reply is ignored.
            this.view.GetType().InvokeMember("Close", System.Reflection.BindingFlags.InvokeMethod, null, this.view, null);
        }

        public InputForm CurrentInputForm(Int64 mode)
        {
            // mode is passed as a boxed Int64. Each call wraps the reply in a new InputForm, whose
            // constructor registers it with ObjectRefList.
            object[] args = { mode };

            object result = this.view.GetType().InvokeMember("CurrentInputForm", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
            return result != null ? new InputForm(result) : null;
        }

        public string EditMailTemplate(string template)
        {
            object[] args = { template };

            object result = this.view.GetType().InvokeMember("EditMailTemplate", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
            // Returns the reply as text, so a null reply throws NullReferenceException.
            return result.ToString();
        }

        public string EditReportTemplate(string template)
        {
            object[] args = { template };

            object result = this.view.GetType().InvokeMember("EditReportTemplate", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
            return result.ToString();
        }

        /// <summary>
        /// These attributes hide the method from editor completion and from property browsers; it
        /// stays public and callable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Boolean FreezeListView(Boolean mode)
        {
            object[] args = { mode };

            object result = this.view.GetType().InvokeMember("FreezeListView", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
            return Boolean.Parse(result.ToString());
        }

        public Boolean InvokeMenu(Int64 menuID, Boolean synchron)
        {
            // Both values go in order: the menu ID boxed as Int64, then the bool.
            object[] args = { menuID, synchron };

            object result = this.view.GetType().InvokeMember("InvokeMenu", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
            return Boolean.Parse(result.ToString());
        }

        public Boolean StartEditNew()
        {
            object result = this.view.GetType().InvokeMember("StartEditNew", System.Reflection.BindingFlags.InvokeMethod, null, this.view, null);
            return Boolean.Parse(result.ToString());
        }

        public Boolean Update()
        {
            object result = this.view.GetType().InvokeMember("Update", System.Reflection.BindingFlags.InvokeMethod, null, this.view, null);
            return Boolean.Parse(result.ToString());
        }

        /// <summary>
        /// Orders views by Name with string.CompareTo, which is culture-sensitive. A null argument
        /// returns 1, so null sorts first, and a non-View throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            View otherView = obj as View;
            if (otherView != null)
            {
                // Reads Name on both views, which costs two late-bound calls and throws if either
                // reply is null.
                return Name.CompareTo(otherView.Name);
            }
            else
            {
                throw new ArgumentException("Object is not a View");
            }
        }

        /// <summary>
        /// Each overload passes the same member name an argument array as long as its own parameter
        /// list, from one to ten values. Callers therefore send only the leading arguments they
        /// choose.
        /// </summary>
        public void SetViewModeToMap(Int64 mode)
        {
            object[] args = { mode };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID)
        {
            // Adds addressBlockID after mode. Passing null puts a null element in the array rather
            // than dropping it.
            object[] args = { mode, addressBlockID };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID, Int32 boundary)
        {
            // boundary is boxed as Int32 while mode stays Int64, so the element types follow the
            // overload's parameters exactly.
            object[] args = { mode, addressBlockID, boundary };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID, Int32 boundary, string field)
        {
            object[] args = { mode, addressBlockID, boundary, field };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID, Int32 boundary, string field, Int64 threshold)
        {
            object[] args = { mode, addressBlockID, boundary, field, threshold };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID, Int32 boundary, string field, Int64 threshold, Int32 aggregation)
        {
            object[] args = { mode, addressBlockID, boundary, field, threshold, aggregation };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID, Int32 boundary, string field, Int64 threshold, Int32 aggregation,
                                     Int64 colorFrom)
        {
            object[] args = { mode, addressBlockID, boundary, field, threshold, aggregation, colorFrom };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID, Int32 boundary, string field, Int64 threshold, Int32 aggregation,
                                     Int64 colorFrom, UInt32 transparencyFrom)
        {
            // The transparency values are boxed as UInt32 and the colors as Int64.
            object[] args = { mode, addressBlockID, boundary, field, threshold, aggregation, colorFrom, transparencyFrom };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID, Int32 boundary, string field, Int64 threshold, Int32 aggregation,
                                     Int64 colorFrom, UInt32 transparencyFrom, Int64 colorTo)
        {
            object[] args = { mode, addressBlockID, boundary, field, threshold, aggregation, colorFrom, transparencyFrom, colorTo };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }

        public void SetViewModeToMap(Int64 mode, string addressBlockID, Int32 boundary, string field, Int64 threshold, Int32 aggregation,
                                     Int64 colorFrom, UInt32 transparencyFrom, Int64 colorTo, UInt32 transparencyTo)
        {
            object[] args = { mode, addressBlockID, boundary, field, threshold, aggregation, colorFrom, transparencyFrom, colorTo, transparencyTo };
            this.view.GetType().InvokeMember("SetViewModeToMap", System.Reflection.BindingFlags.InvokeMethod, null, this.view, args);
        }
    }
}

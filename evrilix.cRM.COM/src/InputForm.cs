/*
 * Wraps a late-bound input form object and exposes its members as typed .NET calls. Every member
 * looks up the named member on the wrapped object's runtime type through Type.InvokeMember,
 * passing arguments as an object array, and converts the reply. Strings come back through
 * ToString, flags through Boolean.Parse, and object replies become fresh ListContainers or
 * ListWebElements wrappers. Construction hands the same object to a Finalizer and registers the
 * wrapper with ObjectRefList. Dispose and the destructor both release that Finalizer.
 */
using System;
using System.Diagnostics;

namespace evrilix.cRM.COM
{
    public class InputForm : IDisposable
    {
        /// <summary>
        /// The late-bound form object. Every member reflects on its runtime type, so if this is
        /// null, every member except IsNull and Dispose throws NullReferenceException.
        /// </summary>
        private object inputForm = null;
        private Finalizer finalizer;

        /// <summary>
        /// Accepts null without checking, unlike View. The Finalizer is built around the same
        /// object before the wrapper is added to the shared ObjectRefList.
        /// </summary>
        internal InputForm(object inputForm)
        {
            this.inputForm = inputForm;
            this.finalizer = new Finalizer(this.inputForm);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating InputForm!");
        }

        /// <summary>
        /// Forwards to Dispose, so Finalizer.Dispose may run once from an explicit call and again
        /// when the wrapper is collected.
        /// </summary>
        ~InputForm()
        {
            this.Dispose();
        }

        /// <summary>
        /// Releases only the Finalizer. The inputForm field is not cleared, so IsNull stays false
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) InputForm!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public ListContainers Containers
        {
            get
            {
                // Each read calls the member as a method and builds a new ListContainers wrapper,
                // so two reads give two separate wrappers. A null reply yields null.
                object result = this.inputForm.GetType().InvokeMember("Containers", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, null);
                return result != null ? new ListContainers(result) : null;
            }
        }

        public ListWebElements WebElements
        {
            get
            {
                object result = this.inputForm.GetType().InvokeMember("WebElements", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, null);
                return result != null ? new ListWebElements(result) : null;
            }
        }

        /// <summary>
        /// True only when the constructor received null, as nothing else assigns the field.
        /// </summary>
        public Boolean IsNull()
        {
            return this.inputForm == null;
        }

        public Boolean ConvertToLatestVersion()
        {
            object result = this.inputForm.GetType().InvokeMember("ConvertToLatestVersion", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, null);
            // The reply is turned to text and parsed, so a bool true gives "True" and then true. A
            // null reply throws NullReferenceException, and any text other than True or False
            // throws FormatException.
            return Boolean.Parse(result.ToString());
        }

        public string GetContentsByName(string name)
        {
            object[] args = { name };

            object result = this.inputForm.GetType().InvokeMember("GetContentsByName", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, args);
            return result.ToString();
        }

        public object GetContentsValueByName(string fieldName)
        {
            object[] args = { fieldName };

            // Returns the raw reply without conversion, so it may be null, unlike
            // GetContentsByName, which calls ToString on it.
            return this.inputForm.GetType().InvokeMember("GetContentsValueByName", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, args);
        }

        public Boolean SetContentsByName(string name, string contents)
        {
            object[] args = { name, contents };

            object result = this.inputForm.GetType().InvokeMember("SetContentsByName", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, args);
            return Boolean.Parse(result.ToString());
        }

        public Boolean SetContentsValueByName(string fieldName, string formula)
        {
            object[] args = { fieldName, formula };

            object result = this.inputForm.GetType().InvokeMember("SetContentsValueByName", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, args);
            return Boolean.Parse(result.ToString());
        }

        public Boolean SetFocusToField(string fieldName, Int64 selectText)
        {
            object[] args = { fieldName, selectText };

            object result = this.inputForm.GetType().InvokeMember("SetFocusToField", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, args);
            return Boolean.Parse(result.ToString());
        }

        public Boolean ShowField(string fieldName)
        {
            object[] args = { fieldName };

            object result = this.inputForm.GetType().InvokeMember("ShowField", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, args);
            return Boolean.Parse(result.ToString());
        }

        public Boolean Update()
        {
            object result = this.inputForm.GetType().InvokeMember("Update", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, null);
            return Boolean.Parse(result.ToString());
        }

        public void UpdateAllContainers()
        {
            // The reply, if any, is discarded.
            this.inputForm.GetType().InvokeMember("UpdateAllContainers", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, null);
        }

        public Boolean ActivateCardPage(string cardPageTitle)
        {
            object[] args = { cardPageTitle };

            object result = this.inputForm.GetType().InvokeMember("ActivateCardPage", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, args);
            return Boolean.Parse(result.ToString());
        }

        public Boolean InvokeContextMenu(string cardPageTitle, Int64 nMenuID)
        {
            object[] args = { cardPageTitle, nMenuID };

            object result = this.inputForm.GetType().InvokeMember("InvokeContextMenu", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, args);
            return Boolean.Parse(result.ToString());
        }

        public Boolean Save()
        {
            object result = this.inputForm.GetType().InvokeMember("Save", System.Reflection.BindingFlags.InvokeMethod, null, this.inputForm, null);
            return Boolean.Parse(result.ToString());
        }
    }
}

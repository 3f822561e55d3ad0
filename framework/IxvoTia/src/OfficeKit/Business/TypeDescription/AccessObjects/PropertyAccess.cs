/*
 * Abstract base for named, typed property accesses. Subclasses supply get, set, access flags,
 * copying and the validation manager, while this class keeps the name, the type and the
 * business-logic lock handed in through SetBusinessLogicSync. Validation of the current value or
 * of a candidate value is delegated to ValidationManager. A candidate is wrapped in a read-only
 * ValidationPropertyAccess so it can be checked without being written.
 */
using System;
using System.Threading;
using IxvoTia.OfficeKit.Business.Validation;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects {
    public abstract class PropertyAccess : IPropertyAccess {
        /// <summary>
        /// Null until SetBusinessLogicSync is called; subclasses take it around reads and writes.
        /// </summary>
        protected ReaderWriterLock BLSync;
        private string _Name;
        private Type _PropertyType;

        internal PropertyAccess() {
        }

        public PropertyAccess(string Name, Type PropertyType) {
            this.Name = Name;
            this.PropertyType = PropertyType;
        }

        ~PropertyAccess() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the stored name and type.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                Name = null;
                PropertyType = null;
            }
        }
        public abstract object get();
        public abstract void set(object value);

        /// <summary>
        /// Virtual so a subclass can compute Name instead of returning the stored field.
        /// </summary>
        protected virtual string GetName() {
            return _Name;
        }

        public string Name {
            get {
                return GetName();
            }
            protected set {
                _Name = value;
            }
        }

        public Type PropertyType {
            get { return _PropertyType; }
            protected set { _PropertyType = value; }
        }
        public bool isValid(ValidationResultCollection Results) {
            return isValid(Results, this);
        }

        /// <summary>
        /// The wrapper reports ValueToTest as its value while taking name, type and read access
        /// from this access.
        /// </summary>
        public bool isValid(object ValueToTest, ValidationResultCollection Results) {
            return isValid(Results, new ValidationPropertyAccess(ValueToTest, this));
        }

        protected bool isValid(ValidationResultCollection Results, IPropertyAccess PropertyToValidate) {
            return ValidationManager.isValid(PropertyToValidate, Results);
        }

        public abstract IValidationManager ValidationManager {
            get;
        }

        public abstract PropertyAccess CreateCopy();

        void IPropertyAccess.SetBusinessLogicSync(ReaderWriterLock readerWriterLock) {
            BLSync = readerWriterLock;
        }

        public override string ToString() {
            // Example: a read-write string access named City gives "ControlText_GUIPA(<rw>String
            // City)".
            return string.Format("{0}(<{1}{2}>{3} {4})", GetType().Name, hasReadAccess ? "r" : string.Empty, hasWriteAccess ? "w" : string.Empty, PropertyType.Name, Name);
        }

        public abstract bool hasReadAccess {
            get;
        }

        public abstract bool hasWriteAccess {
            get;
        }

        /// <summary>
        /// Never writable, and its lock setter does nothing, so validators can only read the
        /// candidate through IPropertyAccessGetValue.
        /// </summary>
        sealed class ValidationPropertyAccess : IPropertyAccess, IPropertyAccessEventArraySupport, IPropertyAccessGetValue {
            private IPropertyAccess owner;
            private object value;
            internal ValidationPropertyAccess(object Value, IPropertyAccess owner) {
                this.owner = owner;
                this.value = Value;
            }

            ~ValidationPropertyAccess() {
                Dispose(false);
            }

            public void Dispose() {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Disposing the wrapper also disposes the access it wraps.
            /// </summary>
            protected void Dispose(bool disposing) {
                if (disposing) {
                    if (owner != null) {
                        owner.Dispose();
                        owner = null;
                    }
                    value = null;
                }
            }

            public Type PropertyType {
                get { return owner.PropertyType; }
            }

            public bool hasReadAccess {
                get { return owner.hasReadAccess; }
            }

            public bool hasWriteAccess {
                get { return false; }
            }

            public void SetBusinessLogicSync(ReaderWriterLock readerWriterLock) {

            }

            public string Name {
                get { return owner.Name; }
            }

            /// <summary>
            /// Forwards to the wrapped access, which must implement
            /// IPropertyAccessEventArraySupport; otherwise the cast throws InvalidCastException.
            /// </summary>
            int IPropertyAccessEventArraySupport.EventArrayIndex {
                get { return ((IPropertyAccessEventArraySupport)owner).EventArrayIndex; }
            }

            IBusinessEventArrays IPropertyAccessEventArraySupport.EventArrayManager {
                get { return ((IPropertyAccessEventArraySupport)owner).EventArrayManager; }
            }

            object IPropertyAccessGetValue.Value {
                get { return value; }
            }
        }
    }
}

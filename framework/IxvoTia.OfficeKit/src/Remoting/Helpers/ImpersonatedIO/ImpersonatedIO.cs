using System;

namespace IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO {
    /// <summary>
    /// Wraps the disposable impersonated type and disposes it calling .Dispose()
    /// </summary>
    /// <typeparam name="Type"></typeparam>
    public class IWrapDisposable<Type, Impersonator> : IWrap<Type, Impersonator>, IDisposable where Type : IDisposable where Impersonator : ImpersonatorBase, new() {
        /// <summary>
        /// Lets a disposable value stand where the wrapper is expected, for example in a using
        /// statement, so it is then disposed through the wrapper.
        /// </summary>
        public static implicit operator IWrapDisposable<Type, Impersonator>(Type Value) => new IWrapDisposable<Type, Impersonator>(Value);

        public IWrapDisposable(Type Value) : base(Value) {
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose() {
            // Disposal goes through DoOn, so the wrapped object's Dispose runs inside Impersonate
            // like any other call on it.
            this.DoOn(a => a.Dispose());
        }

    }

    /// <summary>
    /// allows chaining like this: new File("path").DoOn(f=>f.Create())
    /// </summary>
    /// <typeparam name="Type"></typeparam>
    public class IWrap<Type, Impersonator> where Impersonator : ImpersonatorBase, new() {
        /// <summary>
        /// use a normal <see cref="System.IO.File"/> object and allow the impersonated IO Calls by using an implicit cast
        /// </summary>
        /// <param name="Value"></param>
        /// <remarks> File.OpenRead(path) is now able to use the impersonated IO calls, as long as it's wraped into a IFile</remarks>
        public static implicit operator IWrap<Type, Impersonator>(Type Value) => new IWrap<Type, Impersonator>(Value);

        /// <summary>
        /// Internal, so code outside this assembly cannot read the value directly and goes through
        /// DoOn.
        /// </summary>
        internal readonly Type Value;

        public IWrap(Type Value) {
            this.Value = Value;
        }
    }

    public static class ImpersonatedIOExtensions {
        /// <summary>
        /// Allows executing a action impersonated
        /// </summary>
        /// <typeparam name="Type"></typeparam>
        /// <param name="WrappedType"></param>
        /// <param name="ActionForWrappedType"></param>
        /// <exception cref="Remoting.Helpers.ImpersonatedIO.ImpersonationAccessException"></exception>
        public static void DoOn<Type, Impersonator>(this IWrap<Type, Impersonator> WrappedType, Action<Type> ActionForWrappedType) where Impersonator : ImpersonatorBase, new() {
            // The wrapped value is read inside the lambda, so the action receives it and runs
            // while impersonating.
            if (!IxvoTia.OfficeKit.Security.FrameworkSecurityHelper.IsSaveCaller())
                throw new System.Security.SecurityException("Zugriff auf Impersonierung in diesem Kontext nicht erlaubt!");
            IIO<Impersonator>.i.Impersonate(() => ActionForWrappedType(WrappedType.Value));
        }
        /// <inheritdoc cref="DoOn{Type}(IWrap{Type}, Action{Type})"/>
        /// <typeparam name="TResult"></typeparam>
        public static TResult DoOn<Type, Impersonator, TResult>(this IWrap<Type, Impersonator> WrappedType, Func<Type, TResult> FuncForWrappedType) where Impersonator : ImpersonatorBase, new() {
            if (!IxvoTia.OfficeKit.Security.FrameworkSecurityHelper.IsSaveCaller())
                throw new System.Security.SecurityException("Zugriff auf Impersonierung in diesem Kontext nicht erlaubt!");
            return IIO<Impersonator>.i.Impersonate(() => FuncForWrappedType(WrappedType.Value));
        }






        /// <summary>
        /// A single impersonate invoke this.Impersonate
        /// </summary>
        /// <exception cref="Remoting.Helpers.ImpersonatedIO.ImpersonationAccessException"></exception>
        public static void InvokeAs<Impersonator>(this Action action) where Impersonator : ImpersonatorBase, new() {
            // The caller check runs before Impersonate, so a refused caller gets a
            // SecurityException and nothing runs under the other identity. DoOn makes the same
            // check; the Directory wrappers make no such check.
            if (!IxvoTia.OfficeKit.Security.FrameworkSecurityHelper.IsSaveCaller())
                throw new System.Security.SecurityException("Zugriff auf Impersonierung in diesem Kontext nicht erlaubt!");
            IIO<Impersonator>.i.Impersonate(action);
        }
        /// <inheritdoc cref="InvokeAs(Action)"/>
        /// <typeparam name="TResult">Return type of the function which will be executed</typeparam>
        /// <returns></returns>
        public static TResult InvokeAs<Impersonator, TResult>(this Func<TResult> function) where Impersonator : ImpersonatorBase, new() {
            if (!IxvoTia.OfficeKit.Security.FrameworkSecurityHelper.IsSaveCaller())
                throw new System.Security.SecurityException("Zugriff auf Impersonierung in diesem Kontext nicht erlaubt!");
            return IIO<Impersonator>.i.Impersonate(function);
        }

        /// <summary>
        /// Sets the impersonation info of the current processinfo
        /// </summary>
        public static void SetLogonInfo<Impersonator>(this System.Diagnostics.ProcessStartInfo psi) where Impersonator : ImpersonatorBase, new() {
            // Only fills in the logon details on psi; starting the process is left to the caller.
            IIO<Impersonator>.i.SetLogonInfo(psi);
        }

    }

    #region exceptions
    /// <summary>
    /// Serializable together with the protected serialization constructor, which deserialization
    /// needs.
    /// </summary>
    [System.Serializable]
    class ImpersonationAccessException : Exception {
        private Exception e;


        public ImpersonationAccessException() { }
        public ImpersonationAccessException(Exception e) {
            this.e = e;
        }
        public ImpersonationAccessException(string message) : base(message) { }
        public ImpersonationAccessException(string message, Exception innerException) : base(message, innerException) { }
        protected ImpersonationAccessException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
    #endregion
}

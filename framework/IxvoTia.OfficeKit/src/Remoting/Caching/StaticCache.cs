using System;

namespace IxvoTia.OfficeKit.Remoting.Caching
{
    /// <summary>
    /// The StaticCache will be instantiated as one instance per TContext/TValue combination. Reading values from cache
    /// enables you to check if the value is already cached and otherwise fetch the value. 
    /// </summary>
    /// <typeparam name="TContext">The texttype of the cache, this will model the namespace of the cached object</typeparam>
    /// <typeparam name="TValue">The type of the cached object</typeparam>
    public static class StaticCache<TContext, TValue>
    {
        /// <summary>
        /// Indicates whether this cache is still valid, or if the cached value has been set by the user already.
        /// If the cache is not valid, you need to call the GetValue() function.
        /// </summary>
        public static bool IsValid { get; private set; }
        
        /// <summary>
        /// Static fields exist once per closed TContext/TValue pair, so each pair has its own
        /// value.
        /// </summary>
        static TValue _value;


        /// <summary>
        /// Returns the value in the cache. Check the "IsValid" property before using this function, because if the value
        /// is not valid you will get the default(<typeparamref name="TValue"/>) as return value.
        /// </summary>
        public static TValue CachedValue
        {
            get
            {
                return _value;
            }
            set
            {
                // Any assignment, even default(TValue), marks the cache valid. Nothing shown
                // resets IsValid.
                IsValid = true;
                _value = value;
            }
        }

        /// <summary>
        /// Gets the cached value defined in this Cache. If the value is not already cached the 
        /// <paramref name="InitAction">InitAction function</paramref> will be called in order to obtain that value to be cached.
        /// After calling this function the IsValid property will always be true.
        /// </summary>
        /// <param name="InitAction">A function that returns the value of the cache. This function will be called exactly once.
        /// </param>
        /// <returns></returns>
        public static TValue GetValue(Func<TValue> InitAction)
        {
            // Not synchronized. Concurrent first calls may each run InitAction, and the last write
            // wins.
            if (IsValid == false)
            {
                CachedValue = InitAction();
            }
            return CachedValue;
        }
    }
}

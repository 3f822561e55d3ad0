/*
 * Memoizes a getter per request key and stops memoizing once reuse turns out to be too rare. Get
 * forwards to efficientAccess, which starts as GetCachedImpl and is switched to the raw getter
 * after a failed efficiency check, so later calls bypass the dictionary. On a miss, the add
 * delegate decides which key/value pairs get stored. The thresholds for the check come from
 * LL20Helpers. Dispose can dispose the stored values and then nulls the delegates, so Get must not
 * be called after it.
 */
using System;
using System.Collections.Generic;

namespace IxvoTia.Wo5.PrintManager.DataProvider
{
    //**************************************************************************************************************************************************
    //**************************************************************************************************************************************************
    internal sealed class EfficiencyCache<RequestValType, ResponseValType> : IDisposable
    {
        //**********************************************************************************************************************************************
        //**********************************************************************************************************************************************
        public delegate ResponseValType GetterDelegate(RequestValType Request);
        /// <summary>
        /// Receives a freshly computed request and response and returns every pair to store, so it
        /// can store extra keys or replace the value kept for the request itself.
        /// </summary>
        public delegate IEnumerable<KeyValuePair<RequestValType, ResponseValType>> AddToCacheDelegate(RequestValType request, ResponseValType response);

        private Dictionary<RequestValType, ResponseValType> _cache = new Dictionary<RequestValType, ResponseValType>();
        /// <summary>
        /// efficientAccess is what Get calls: GetCachedImpl while caching pays off, otherwise the
        /// raw getter get.
        /// </summary>
        private GetterDelegate get, efficientAccess = null;
        private AddToCacheDelegate add;
        private bool disposeItems;

        /// <summary>
        /// Without GetAddItems, addDefault stores only the request with its own computed response.
        /// </summary>
        public EfficiencyCache(GetterDelegate get, AddToCacheDelegate GetAddItems = null, bool disposeItems = false)
        {
            this.get = get;
            efficientAccess = GetCachedImpl;
            this.add = GetAddItems == null ? addDefault : GetAddItems;
            this.disposeItems = disposeItems;
        }
        private ResponseValType GetCachedImpl(RequestValType request)
        {
            ResponseValType result;
            // The lock is held across the getter call too, so two concurrent misses for the same
            // key call get only once and the second finds the stored value.
            lock (_cache)
            {
                if (!_cache.TryGetValue(request, out result))
                {
                    //** not known resp. no (adopted) cache hit
                    result = this.get(request);

                    foreach (var p in add(request, result))
                    {
                        _cache[p.Key] = p.Value;
                    }
                    ResponseValType possiblyAdded;
                    // A value that add stored under the request key wins over the computed one.
                    // Only if add left that key out is the computed result stored.
                    if (!_cache.TryGetValue(request, out possiblyAdded))
                    {
                        _cache.Add(request, result);
                    }
                    else
                    {
                        result = possiblyAdded;
                    }
                    countNewCreation++;
                }
                else
                {
                    countReAccessed++;
                }
                // With an interval of 100 the check runs whenever countNewCreation is 99, 199, 299
                // and so on, on misses and on hits alike. Example: 99 creations and 60 re-accesses
                // give 60/99 ≈ 0.61, below 0.75, so Get switches to the raw getter.
                if (countNewCreation % LL20Helpers.CheckCacheEfficiencyIntervall == LL20Helpers.CheckCacheEfficiencyIntervall - 1)
                {
                    if ((float)countReAccessed / (float)countNewCreation < LL20Helpers.MinReaccessFactorCaching)
                    {//** caching not efficient enough
                        efficientAccess = get;
                        // With disposeItems set the entries are kept, so that Dispose still disposes them.
                        if (!disposeItems)
                            _cache.Clear();
                    }
                }
            }
            return result;
        }
        public ResponseValType Get(RequestValType request)
        {
            return efficientAccess(request);
        }
        private IEnumerable<KeyValuePair<RequestValType, ResponseValType>> addDefault(RequestValType request, ResponseValType response)
        {
            yield return new KeyValuePair<RequestValType, ResponseValType>(request, response);
        }

        #region IDisposable Support
        /// <summary>
        /// Counters for the efficiency check. They are only changed inside the lock in
        /// GetCachedImpl.
        /// </summary>
        private int countNewCreation = 0, countReAccessed = 0;
        private bool _disposing = false;
        private bool _disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// True only between the start and the end of Dispose(bool).
        /// </summary>
        public bool Disposing { get { return _disposing && !_disposed; } }
        public bool Disposed { get { return _disposed; } }

        private void Dispose(bool disposing)
        {
            _disposing = true;
            if (disposing)
            {
                if (_cache != null)
                {
                    // Values are disposed through reflection because ResponseValType is not
                    // constrained to IDisposable.
                    bool IDisposableSupported = typeof(IDisposable).IsAssignableFrom(typeof(ResponseValType));
                    if (disposeItems && IDisposableSupported)
                    {
                        System.Reflection.MethodInfo Disposer = (typeof(IDisposable).GetMethod("Dispose"));
                        object[] noParams = new object[] { };
                        foreach (KeyValuePair<RequestValType, ResponseValType> p in _cache)
                        {
                            if (IDisposableSupported)
                            {
                                Disposer.Invoke(p.Value, noParams);
                            }
                        }
                    }
                    _cache.Clear();
                }
            }
            // Also reached from the finalizer, where stored values are not disposed but all
            // references are still dropped.
            _cache = null;
            efficientAccess = null;
            get = null;
            add = null;

            _disposed = true;
        }
        ~EfficiencyCache()
        {
            Dispose(false);
        }
        #endregion
    }
}

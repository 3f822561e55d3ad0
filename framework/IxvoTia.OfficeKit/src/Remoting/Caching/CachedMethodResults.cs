using System;
using System.Collections.Concurrent;

namespace IxvoTia.OfficeKit.Remoting.Caching
{
    /// <summary>
    /// Speichert automatisch alle Ergebnisse für TResult die von der angegebenen Methode pro TInput zurückgeliefert wurden
    /// und verwendet diese Werte, um den Methodenaufruf zu sparen.
    /// </summary>
    /// <typeparam name="TInput">Die Eingabeargumente der Methode; diese werden als Key verwendet für das Caching</typeparam>
    /// <typeparam name="TResult">Die Ausgabeargumente der Methode</typeparam>
    public static class CachedMethodResults<TContext, TInput, TResult>
    {
        /// <summary>
        /// Static state exists once per closed type. TContext only separates caches that share the
        /// same input and result types.
        /// </summary>
        private static CachedAccessMethod AccessMethod = null;
        private static ConcurrentDictionary<TInput, TResult> CachedResults = null;
        private static Func<TResult, bool> Allow2CacheResult = Allow2CacheResultDefault;

        private static bool Allow2CacheResultDefault(TResult result)
        {
            return true;
        }
        public delegate TResult CachedAccessMethod(TInput Input);

        public static bool IsInitialized
        {
            get { return AccessMethod != null; }
        }
        private static object SyncLock = new object();
        /// <summary>
        /// Setzt die Encapsulated-Access-Method, die die Methode kapselt, um Werte im Cache aufzulösen.
        /// </summary>
        /// <param name="UsedAccessMethod">Die Methode, die für TResult = f(TInput) verwendet wird.</param>
        /// <param name="Allow2CacheResultPredicate">aud Wunsch kann über dieses Argument gesteuert werden, welche gelese Ergebnisse in den Cache übernommen und welche ignoriert werden.</param>
        /// <returns>Gibt zurück, ob die Initialisierung erfolgreich verlaufen ist.</returns>
        public static bool Initialize(CachedAccessMethod UsedAccessMethod, Func<TResult, bool> Allow2CacheResultPredicate = null)
        {
            // Calling this again discards all cached results. GetValue requires a successful
            // Initialize, because CachedResults is null until then.
            lock (SyncLock)
            {
                AccessMethod = UsedAccessMethod;
                // A null predicate keeps the previous one rather than restoring the default.
                if (Allow2CacheResultPredicate != null)
                {
                    Allow2CacheResult = Allow2CacheResultPredicate;
                }
                if (IsInitialized)
                {
                    CachedResults = new ConcurrentDictionary<TInput, TResult>();
                    return true;
                }
                else
                {
                    CachedResults = null;
                    return false;
                }
            }
        }


        /// <summary>
        /// Liefert den im Cache hinterlegten Wert TResult = f(TInput)
        /// </summary>
        /// <param name="Input">TInput: Eingabewert als Key für die Methode</param>
        /// <returns>TResult: Wert, der zu dem Werten anchgeschlagen wurde, oder von der passend registrierten Methode gelesen wird.</returns>
        public static TResult GetValue(TInput Input, bool ForceGet = false)
        {
            TResult result;
            // ForceGet skips the lookup but still stores the new result if it is allowed.
            if (ForceGet || !CachedResults.TryGetValue(Input, out result))
            {
                result = AccessMethod(Input);
                // Rejected results are returned but not stored, so the next call asks AccessMethod
                // again.
                if (Allow2CacheResult(result))
                {
                    CachedResults[Input] = result;
                }
            }
            return result;
        }

        /// <summary>
        /// Liefert den im Cache hinterlegten Wert TResult = f(TInput)
        /// </summary>
        /// <param name="Input">TInput: Eingabewert als Key für die Methode</param>
        /// <returns>TResult: Wert, der zu dem Werten anchgeschlagen wurde, oder von der passend registrierten Methode gelesen wird.</returns>
        public static TResult GetValueSynchronized(TInput Input, bool ForceGet = false)
        {
            TResult result = default(TResult);
            try
            {
                if (ForceGet || !CachedResults.TryGetValue(Input, out result))
                {
                    // The lock only serializes calls to AccessMethod. The lookup happens outside
                    // it, so two threads missing the same key both call it in turn.
                    lock (SyncLock)
                    {
                        result = AccessMethod(Input);
                        if (Allow2CacheResult(result))
                        {
                            CachedResults[Input] = result;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return result;
        }
    }

    /// <summary>
    /// The private constructor prevents instances, so this serves only as a type, for example as
    /// TContext.
    /// </summary>
    public abstract class Ctxt<TContextParent, TContextChild>
    {
        private Ctxt() { }
    }
}

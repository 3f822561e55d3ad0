using System;
using System.Collections.Generic;

namespace OF.Zugferd
{
    /// <summary>
    /// Ein Feld der Rechnung, das im XML ein Array ist, als erweiterbare Liste (siehe ArrayTypeWrapper).
    /// </summary>
    internal interface IArray<T> where T : class, new()
    {
        T[] Items { get; set; }
        T Add(Dictionary<string, object> ItemSource, Func<T, bool> validate = null);
        void Add(T item);
        T CreateEmpty();
        void SetFrom(ZUGFeRD_PrintAdapter.Mapping mapping, string key, Func<T, bool> validate = null, System.Data.DataRow row = null);
    }
}

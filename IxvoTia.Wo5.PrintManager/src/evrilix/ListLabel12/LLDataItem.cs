/*
 * Wraps one DictionaryEntry as a named value, taking its key and value at construction and
 * exposing both read-only.
 */
#region Using directives

using System;
using System.Collections;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
    internal sealed class LlDataItem
    {
        #region Fields

        private string _Name;
        private Type _Type;
        private object _Value;

        #endregion

        #region Constructors

        /// <summary>
        /// The key is cast to string, so a non-string key throws InvalidCastException; a null value
        /// leaves the recorded type null instead of calling GetType on null.
        /// </summary>
        public LlDataItem(DictionaryEntry item)
        {
            this._Name = (string)item.Key;
            this._Value = item.Value;
            this._Type = item.Value != null ? item.Value.GetType() : null;
        }

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public object Value
        {
            get
            {
                return _Value;
            }
        }

        #endregion
    }
}

/*
 * Maps string keys to UserAccessRights.Right values as a sealed, serializable dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit
{
    [Serializable]
    public sealed class RightFlagDictionary : Dictionary<string,UserAccessRights.Right>
    {
        public RightFlagDictionary()
        {
        }

        /// <summary>
        /// Deserialization constructor: the base Dictionary restores the stored entries itself.
        /// </summary>
        public RightFlagDictionary(SerializationInfo info, StreamingContext context)
            :base(info,context)
        {
        }

    }
}

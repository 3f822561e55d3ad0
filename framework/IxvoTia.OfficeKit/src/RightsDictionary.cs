/*
 * Maps string keys to RightsList values as a sealed, serializable dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit
{
    [Serializable]
    public sealed class RightsDictionary : Dictionary<string, RightsList>
    {
        public RightsDictionary()
        {
        }

        /// <summary>
        /// Needed for deserialization, because Dictionary implements ISerializable and rebuilds its
        /// entries through this signature.
        /// </summary>
        public RightsDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}

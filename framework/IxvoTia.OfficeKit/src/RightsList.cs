/*
 * Holds UserAccessRights.RightDb entries as a sealed, serializable list with the usual List
 * constructors.
 */
using System;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit
{
    [Serializable]
    public sealed class RightsList : List<UserAccessRights.RightDb>
    {
        public RightsList()
        {
        }

        /// <summary>
        /// Copies the entries of the given list into the new list; a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public RightsList(RightsList GrantedGlobalScope) : base(GrantedGlobalScope)
        {

        }

        public RightsList(int capacity) : base(capacity)
        {

        }
    }
}

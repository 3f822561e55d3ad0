/*
 * Serializable record of a method's name and the name of its parent object.
 */
using System;

namespace evrilix.CSharpScript.Utilities
{
    [Serializable]
    public class MethodDefinition
    {
        public string Name { get; set; }
        public string ParentObjectName { get; set; }
        /// <summary>
        /// Only Name is set here, so ParentObjectName stays null until assigned.
        /// </summary>
        public MethodDefinition(string name)
        {
            Name = name;
        }
    }
}

/*
 * Holds one task's setup as plain data: the task type, the properties bound to it and a list of
 * integers for its flow connections. Nothing is checked or copied, and all three start as null
 * because the constructor sets none of them.
 */
namespace IxvoTia.OfficeKit.Business.Logic
{
    using System;
    using System.Collections.Generic;
    using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

    public sealed class TaskConfiguration
    {
        // --- Fields ---
        private List<IPropertyAccess> _Properties;
        private Type _TaskType;
        private List<int> _FlowConnections;

        // --- Properties ---
        public List<IPropertyAccess> Properties
        {
            // The getter returns the live list, so edits through it change this configuration.
            get
            {
                return _Properties;
            }
            set
            {
                _Properties = value;
            }
        }
        public Type TaskType
        {
            get
            {
                return _TaskType;
            }
            set
            {
                _TaskType = value;
            }
        }
        public List<int> FlowConnections
        {
            get
            {
                return _FlowConnections;
            }
            set
            {
                _FlowConnections = value;
            }
        }
        // --- Constructors ---
        public TaskConfiguration()
        {
        }
    }
}

/*
 * A list of TaskConfiguration entries that can be created empty or filled with an array's entries
 * in order.
 */
namespace IxvoTia.OfficeKit.Business.Logic
{
    using System;
    using System.Collections.Generic;


    public sealed class TaskConfigurationCollection : List<TaskConfiguration>
    {
        public TaskConfigurationCollection()
        {
        }
        public TaskConfigurationCollection(TaskConfiguration[] Array) : base(Array)
        {
        }
    }
}

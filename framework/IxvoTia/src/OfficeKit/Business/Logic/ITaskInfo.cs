/*
 * Exposes a task's metadata only as read-only properties: arrays about its parameters, arrays
 * about the events that trigger it, text naming the task and its owner, and the FlowDescision
 * values it supports. Nothing here ties the array lengths to each other or to ParameterCount.
 */
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using System;

namespace IxvoTia.OfficeKit.Business.Logic
{
    /// <summary>
    /// Describes a task, its parameters and the events which may trigger it
    /// </summary>
    public interface ITaskInfo
    {
        Type[] ParameterTypes { get; }
        bool[] ParameterNeedsWriteAccess { get; }
        bool[] ParameterNeedsReadAccess { get; }
        bool[] ParameterNullIsAllowed { get; }
        string[] ParameterDescriptions { get; }
        int ParameterCount { get; }

        Type[] TriggeringEventArgType { get; }
        Type[] TriggeringEventSenderType { get; }
        Type[] TriggeringEventParentType { get; }
        /// <summary>
        /// An entry may be EventAccessCategory.All, which per that enum's comment means the task
        /// accepts events of every category.
        /// </summary>
        EventAccessCategory[] TriggeringEventCategory { get; }
        string[] EventInteractionDescription { get; }

        string TaskDescription { get; }
        string TaskName { get; }
        string Owner { get; }

        /// <summary>
        /// FlowDescision is what a TaskTriggeringEventHandler returns, so these are the answers the
        /// task can hand back to a firing event.
        /// </summary>
        FlowDescision[] SupportedFlows { get; }
        string[] SupportedFlowsDescription { get; }
    }
}

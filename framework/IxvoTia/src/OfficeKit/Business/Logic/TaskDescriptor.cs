using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.Validation;

namespace IxvoTia.OfficeKit.Business.Logic
{
    /// <summary>
    /// Exit is 0, so an unset FlowDescision means Exit. A task names the flows it supports with
    /// TaskFlowDescisionAttribute; each flow can point to its own successor task. The lower-case
    /// names are the same flows under the names older tasks use.
    /// </summary>
    public enum FlowDescision
    {
        Exit = 0, Continue = 1, Next = 2, Jump = 3,
        Default, Failed, Yes, No, Cancel, Neutral, equalValue, otherValue, StaticFollowers,
        exit = Exit, proceed = Continue, next = Next, jump = Jump
    }

    public interface IRunningTask
    {
        FlowDescision Invoke(IEventAccess EventArgs);
        FlowDescision DebugInvoke(IEventAccess EventArgs);
        /// <summary>
        /// Gives the task that runs next for the given flow decision.
        /// </summary>
        IRunningTask this [FlowDescision Flow] { get; }
    }

    public interface ITaskConfig
    {
        IRunningTask this [FlowDescision Flow] { get; set; }
        IPropertyAccess this [int ParameterIndex] { get; set; }
    }
}

/*
 * Asks the user a Yes/No/Cancel question in a message box and maps the answer to a flow decision:
 * Yes gives next, No gives jump and Cancel gives exit. Prompt and caption come from parameters 0
 * and 1, and each falls back to a stored default when its parameter is unbound. The defaults are
 * the task's initial state. They are exposed as properties marked IsTaskInitState and can be
 * captured and restored through IMementoOwner as a TaskInitState memento.
 */
using System;
using System.Windows.Forms;
using OfficeKit.IxvoTia.GlobalTasks;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Business;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Memento;

namespace LorneRen
{
    [TaskDescription("Allows to test Flows jump, next and exit by asking user what to do")]
    [TaskFlowDescision(FlowDescision.next, "User selected Yes!")]
    [TaskFlowDescision(FlowDescision.jump, "User selected No!")]
    [TaskFlowDescision(FlowDescision.exit, "User selected Cancel!")]
    [TaskParameter(0, typeof(string), false, true, true, "User Prompt to be answered with Yes, No or Cancel")]
    [TaskParameter(1, typeof(string), false, true, true, "MessageBox Header")]
    public sealed class UserDescision : OfficeKit_GlobalTasks_Task, IMementoOwner
    {
        internal enum Parameters
        {
            Prompt = 0,
            Header = 1
        }

        /// <summary>
        /// These defaults are used only when the matching parameter is unbound; SetState replaces
        /// both.
        /// </summary>
        private string promptDefault = "TestTask! Next (Yes), Jump (No) or Exit (Cancel)?";
        private string headerDefault = "BusinessLogic";
        public UserDescision() { }

        [IsTaskInitState]
        public string PromptDefault { get { return promptDefault; } set { this.promptDefault = value; } }
        [IsTaskInitState]
        public string HeaderDefault { get { return headerDefault; } set { this.headerDefault = value; } }


        /// <summary>
        /// Serializable snapshot of the two defaults; MementoOwnerType ties it to this task type.
        /// </summary>
        [Serializable]private sealed class TaskInitState : NeitherNestedNorInternalDataMemento
        {
            public string Prompt;
            public string Header;
            public override Type MementoOwnerType
            {
                get { return typeof( UserDescision ); }
            }
        }
        public override FlowDescision Invoke( IEventAccess EventArgs )
        {
            // A bound parameter wins even when its value is null; the default applies only when
            // the parameter itself is null.
            string PromptString = this[(int)Parameters.Prompt] != null ? (string)((IPropertyAccessGetValue)this[(int)Parameters.Prompt]).Value : promptDefault;
            string HeaderString = this[(int)Parameters.Header] != null ? (string)((IPropertyAccessGetValue)this[(int)Parameters.Header]).Value : headerDefault;

          
                
                // The event's ToString text is appended on a new line below the prompt, so
                // EventArgs must not be null.
                switch (MessageBox.Show(PromptString + System.Environment.NewLine + EventArgs.ToString(), HeaderString, MessageBoxButtons.YesNoCancel))
                {
                case DialogResult.Cancel:
                    return FlowDescision.exit;
                case DialogResult.No:
                    return FlowDescision.jump;
                case DialogResult.Yes:
                    return FlowDescision.next;
                // Any result other than the three buttons is treated like Cancel.
                default:
                    return FlowDescision.exit;
                }
        }

        IMemento IMementoOwner.GetState()
        {
            // This captures the current defaults, not the parameter values.
            return new TaskInitState { Header = headerDefault, Prompt = promptDefault };
        }

        bool IMementoOwner.SetState( IMemento State )
        {
            // A memento of another type is rejected with false and leaves both defaults unchanged.
            TaskInitState ToBe = State as TaskInitState;
            if (ToBe != null)
            {
                this.promptDefault = ToBe.Prompt;
                this.headerDefault = ToBe.Header;
                return true;
            }
            return false;
        }

        void IMementoOwner.SerializeState(string Path)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IMementoOwner.DeserializeState(string Path)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}

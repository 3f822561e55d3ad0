/*
 * Lets a user edit the stored initial state of a configured task. It creates a task instance from
 * the stored type and assembly names and restores any saved memento into it. It then shows the
 * editor form and serializes the state back only when the form returns true.
 */
using IxvoTia.OfficeKit.Business.Configuration;
using IxvoTia.OfficeKit.GUITools;

namespace IxvoTia.OfficeKit.Business.Logic
{
    internal static class TaskInitStateEditor
    {
        internal static void Edit(IConfigTaskInfo TaskToEdit)
        {
            // Joins the names into the assembly-qualified form "FullName, AssemblyName".
            var task = Task.GetTaskInstance(TaskToEdit.TaskTypeFullName + ", " + TaskToEdit.TaskTypeAssemblyName);
            try
            {
                if (TaskToEdit.InitState != null)
                    ((IxvoTia.OfficeKit.Memento.IMementoOwner)task).SetState(IxvoTia.OfficeKit.Memento.Memento.Deserializer.FromBuffer(TaskToEdit.InitState));
            }
            catch { }
            var result = TaskInitStateEditorForm.EditTaskInitState(task);
            // When the form returns false, the stored InitState is left untouched.
            if (result)
            {
                TaskToEdit.InitState = ((IxvoTia.OfficeKit.Memento.IMementoOwner)task).GetState().SerializeToBuffer();
            }
        }
    }
}

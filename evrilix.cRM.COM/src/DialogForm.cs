using System;
using System.Runtime.InteropServices;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The core object of an editing form of the cRM program.
    /// </summary>
    public class DialogForm : IDisposable
    {
        internal object dialogForm = null;
        private Finalizer finalizer;

        internal DialogForm(object dialogForm)
        {
            this.dialogForm = dialogForm;
            this.finalizer = new Finalizer(this.dialogForm);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating DialogForm!");
        }

        ~DialogForm()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) DialogForm!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.dialogForm == null;
        }
    }

    /// <summary>
    /// The events that an editing form of the cRM program raises; <see cref="DialogFormEvents"/>
    /// receives them through this dispatch interface.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDialogFormEvents
    {
        void ExecuteFct(string name);
        void TimerEvent(string name);
    }
}

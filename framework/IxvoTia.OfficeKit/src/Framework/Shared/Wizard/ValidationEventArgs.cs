/*
 * Carries the result of one validation request as a Validated flag plus an error text whose
 * presence means failure. IsValid folds these into three states: null when not yet validated, true
 * when validated without error text, and false when validated with one. Setting IsValid writes
 * those states back to the flag and the text. Async marks a result that is still pending.
 */
using System;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Framework.Shared.Wizard
{
    public class ValidationEventArgs : EventArgs
    {
        public bool? IsValid
        {
            get
            {
                if (Validated)
                    return ErrorDescription == null;
                return null;
            }
            set
            {
                if (value == null)
                {
                    // Setting null clears only the flag; any error text is kept, but it stays
                    // hidden until Validated is set again.
                    Validated = false;
                }
                else
                {
                    Validated = true;
                    if (value.Value)
                        ErrorDescription = null;
                    else
                    {
                        // An existing error text is kept, and an empty one is filled in only when
                        // there is none, because a null text would read back as valid.
                        if (ErrorDescription == null)
                            ErrorDescription = string.Empty;
                    }
                        
                }
            }
        }
        public ValidationEventArgs(string ErrorDescription, bool validated = false,Action<ValidationEventArgs> AsyncCallback = null)
        {
            this.ErrorDescription = ErrorDescription;
            this.Validated = validated;
            this.AsyncCallback = AsyncCallback;
        }
        public bool Validated { get;set; }
        public Action<ValidationEventArgs> AsyncCallback { get; private set; }
        public string ErrorDescription { get; set; }
        public bool Async { get; set; }
    }
}

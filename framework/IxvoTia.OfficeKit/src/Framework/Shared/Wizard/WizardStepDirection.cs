/*
 * Enumerates a wizard step's outcome: unknown, forwards, backwards or failed.
 */
namespace IxvoTia.OfficeKit.Framework.Shared.Wizard
{
    public enum WizardStepDirection
    {
        Unknown = 0x00,
        Forwards = 0x01,
        Backwards = 0x02,
        StepFailed = 0x03,
    }
}

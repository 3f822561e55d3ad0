/*
 * Holds a wizard run's ordered list of stage keys and the index of the current stage, and serves
 * as the base type for each stage's session data. A session built from another shares that
 * session's list object and copies its index. UpgradeToNext and DowngradeToPrevious move the index
 * on the session itself, then ask the new stage's handler for the session to use there. The
 * list-editing methods change only the stages ahead of the current one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Framework.Shared.Wizard
{
    public abstract class WizardSessionData
    {
        private List<StageKey> StageHandlers;
        /// <summary>
        /// Starts at 0, so a new session is on its first stage; -1 or any value past the end means
        /// there is no current stage.
        /// </summary>
        private int CurrentHandlerIndex;

        /// <summary>
        /// With null InitData the list stays null until SetFirstStage is called, and every Has
        /// property reports false.
        /// </summary>
        protected WizardSessionData(WizardSessionData InitData)
        {
            if (InitData != null)
            {
                this.StageHandlers = InitData.StageHandlers;
                this.CurrentHandlerIndex = InitData.CurrentHandlerIndex;
            }
        }

        /// <summary>
        /// With no current stage, the handler lookup receives a null type and the cache dictionary
        /// throws ArgumentNullException.
        /// </summary>
        public WizardStageHandler CurrentHandler => WizardStageHandler.GetHandlerInstance(HasCurrent ? StageHandlers[CurrentHandlerIndex].HandlerType : null);
        /// <summary>
        /// Example: with 3 stages and index 3, one past the end, HasPrevious is true while
        /// HasCurrent is false.
        /// </summary>
        public bool HasPrevious => StageHandlers != null && CurrentHandlerIndex > 0 && CurrentHandlerIndex <= StageHandlers.Count;
        public bool HasNext => StageHandlers != null && CurrentHandlerIndex >= -1 && CurrentHandlerIndex + 1 < StageHandlers.Count;
        public bool HasCurrent => StageHandlers != null && StageHandlers.Count > CurrentHandlerIndex && CurrentHandlerIndex >= 0;
        public int CurrentStageIndex => CurrentHandlerIndex;
        public int StagesCount => StageHandlers == null ? 0 : StageHandlers.Count;
        public string StageName(int StageIndex)
        {
            // The name comes from WizardStageNameAttribute on the stage's handler type; without
            // the attribute, or for an index out of range, a numbered default from the 1-based
            // index is used, so index 2 gives number 3.
            WizardStageNameAttribute attribut = StageIndex >= 0 && StageIndex < StagesCount ? (WizardStageNameAttribute)Attribute.GetCustomAttribute(StageHandlers[StageIndex].HandlerType, typeof(WizardStageNameAttribute)) : null;
            return attribut?.DisplayName ?? "Schritt " + (StageIndex +1).ToString();
        }

        /// <summary>
        /// The index is moved on this object before the handler runs, so it stays moved even if the
        /// handler returns another object; at the last stage the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal WizardSessionData UpgradeToNext()
        {
            this.CurrentHandlerIndex = CurrentHandlerIndex + 1;
            WizardStageHandler handler = WizardStageHandler.GetHandlerInstance(StageHandlers[CurrentHandlerIndex].HandlerType);
            return handler.UpgradeSessionDataFromPreviousStage(this);
        }
        internal WizardSessionData DowngradeToPrevious()
        {
            this.CurrentHandlerIndex = CurrentHandlerIndex - 1;
            WizardStageHandler handler = WizardStageHandler.GetHandlerInstance(StageHandlers[CurrentHandlerIndex].HandlerType);
            return handler.DowngradeSessionDataFromNextStage(this);
        }

        public WizardStepDirection LastStepDirection { get; internal set; }

        internal void SetFirstStage(StageKey StageKey)
        {
            this.StageHandlers = new List<StageKey>();
            StageHandlers.Add(StageKey);
        }
        /// <summary>
        /// Drops every stage after the current one, then appends the new keys; for example, index 1
        /// in a list of 4 removes entries 2 and 3 before the new keys are added.
        /// </summary>
        internal void SetNextStages(StageKey[] StageKeys)
        {
            if (HasNext)
            {
                int start = CurrentHandlerIndex + 1;
                StageHandlers.RemoveRange(start, StagesCount - start);
            }
            StageHandlers.AddRange(StageKeys);
        }
        public void AppendStage(StageKey StageKey)
        {
            StageHandlers.Add(StageKey);
        }
        /// <summary>
        /// Inserts directly after the current stage, so the next forward step leads to it.
        /// </summary>
        public void InsertNextStage(StageKey StageKey)
        {
            StageHandlers.Insert(CurrentStageIndex + 1, StageKey);
        }

        /// <summary>
        /// Removes the key only when its last occurrence lies ahead of the current stage; an absent
        /// key (index -1) or one at or before the current stage leaves the list unchanged and
        /// returns false.
        /// </summary>
        public bool RemoveLastStageWithKey(StageKey StageKey)
        {
            int index = StageHandlers.LastIndexOf(StageKey);
            if (index > CurrentStageIndex)
            {
                StageHandlers.RemoveAt(index);
                return true;
            }
            return false;
        }

        internal StageKey CurrentStageKey => HasCurrent ? StageHandlers[CurrentHandlerIndex] : null;
        /// <summary>
        /// Sets the index without calling any handler; ChangeToWizardStage uses this to undo index
        /// moves after a failed step.
        /// </summary>
        internal void ForceSessionIndex(int Index)
        {
            this.CurrentHandlerIndex = Index;
        }
    }

    /// <summary>
    /// Read from the handler type by StageName; it is not inherited, so a derived handler needs its
    /// own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class WizardStageNameAttribute : Attribute
    {
        public WizardStageNameAttribute(string DisplayName)
        {
            this.DisplayName = DisplayName;
        }
        public string DisplayName { get; private set; }
    }
}

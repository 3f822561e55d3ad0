using System;

namespace IxvoTia.Wo5.GUIBase.WindowHistory_Interfaces_and_Classes
{
    /// <summary>
    /// Der Fensterverlauf, wie ihn der Verlaufsdienst über AppDomain-Grenzen hinweg übergibt.
    /// </summary>
    [Serializable]
    public sealed class WrappedWindowHistory
    {
        public WrappedWindowHistory(WindowHistoryDataSet History)
        {
            this.History = History ?? throw new ArgumentNullException(nameof(History));
        }

        public WindowHistoryDataSet History { get; private set; }
    }
}

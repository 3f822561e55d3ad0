using System;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Grid, über das eine Zelle vor dem Platzieren ihres Editing-Controls Interessenten fragt.
    /// </summary>
    public interface IPositionEditingControlEventProvider
    {
        void Raise(object senderCell, PositionEditingControlEventArgs e);
    }

    public delegate void PositionEditingControlEventHandler(object sender, PositionEditingControlEventArgs e);

    public class PositionEditingControlEventArgs : EventArgs
    {
    }
}

/*
 * Describes one button of the update feedback window: the action it requests, its caption and an
 * optional tool tip, all set only by the constructor.
 */
using System;

namespace IxvoTia.OfficeKit {
    sealed class UpdateAction {
        public string ButtonText { get; private set; }
        public string ToolTipText { get; private set; }
        public RequestedAction Action { get; private set; }

        
        public UpdateAction(RequestedAction Action, string ButtonText, string ToolTipText = null) {
            this.Action = Action;
            this.ButtonText = ButtonText;
            this.ToolTipText = ToolTipText;
        }
    }
}

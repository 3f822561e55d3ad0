/*
 * Assigns the value of a source property to a grid's DataSource property. Through the flow result
 * it reports whether the grid was empty before, received the same object again, or received a
 * different object.
 */
using System;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Business.BusinessObjects;

namespace KIT.GlobalTasks.Binding
{
    [TaskDescription("Allows Binding to a Grid.DataSource")]
    [TaskEvent(null, null, typeof(BusinessClassCollection), EventAccessCategory.ValueProvided, "Notify Changes in Source")]
    [TaskEvent(null, null, null, EventAccessCategory.Initialized, "Triggers Initialization")]
    [TaskFlowDescision(FlowDescision.Yes, "Refresh-Binding")]
    [TaskFlowDescision(FlowDescision.No, "Change-Binding")]
    [TaskFlowDescision(FlowDescision.Neutral, "Initial-Binding")]
    [TaskParameter(0, typeof(Object), true, true, false, "Grid.DataSource")]
    [TaskParameter(1, typeof(BusinessClassCollection), false, true, false, "DB-DetailSource")]
    public sealed class GridDataSourceBinder : OfficeKit.IxvoTia.GlobalTasks.OfficeKit_GlobalTasks_Task
    {
        enum Parameters : int
        {
            GridDataSource,
            Source
        }
        OKBindingSource _BS;
        OKBindingSource BS
        {
            get
            {
                if (_BS == null)
                {
                    _BS = new OKBindingSource();
                }
                return _BS;
            }
        }
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            IPropertyAccessGetValue DBSource = this[(int)Parameters.Source] as IPropertyAccessGetValue;
            IPropertyAccessGetSetValue GUISource = this[(int)Parameters.GridDataSource] as IPropertyAccessGetSetValue;
            Type DataSourceType = GUISource.PropertyType;

            // For any event other than Initialized, the event's sender replaces the Source
            // parameter. So whichever readable property raised ValueProvided supplies the value.
            if (EventArgs.EventCategory != EventAccessCategory.Initialized)
            {
                DBSource = (IPropertyAccessGetValue)EventArgs.ParentPropertyAccess;
            }

            object CurValue = GUISource.Value;
            object NewValue = DBSource.Value;
            
            
            // A null DataSource before the write counts as initial binding. It is tested first, so
            // null replaced by null returns Neutral rather than Yes.
            bool Initialized = CurValue == null;
            // This is a reference comparison, because both operands are typed object.
            bool Refresh = CurValue == NewValue;
            // Assigned in every case, including when NewValue is the same reference as the current
            // value.
            GUISource.Value = NewValue;

            if(Initialized){return FlowDescision.Neutral;}
            if (Refresh) { return FlowDescision.Yes; }
            return FlowDescision.No;                        
        }
    }
}

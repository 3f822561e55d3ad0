using System;
using System.Windows.Forms;
using System.Data;
using OfficeKit.IxvoTia.GlobalTasks;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.BusinessGUI;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Business;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Shared;


namespace OfficeKit.IxvoTia.GlobalTasks
{
    /// <summary>
    /// Fills a virtual-mode grid cell from a parent row, reached through the DataRelation of the
    /// key column in the bound row.
    /// </summary>
    [TaskDescription("Provides Values for a virtual mode DGV-Column based on a ParentRelation of another DataBound-Column in the Row")]
    [TaskEvent(typeof(DataGridViewCellValueEventArgs), typeof(DataGridView), null, EventAccessCategory.valueEvent, "DataGridView und ValueEventArgs to be bound to.")]
    [TaskParameter(0, typeof(String), false, true, false, "DataBound-Column Name with key and Relation to ParentTable")]
    [TaskParameter(1, typeof(String), false, true, false, "Display DataColumn from ParentTable")]
    [TaskParameter(2, typeof(String), false, true, true, "GridColumnName to handle")]
    [TaskFlowDescision(FlowDescision.next, "success")]
    [TaskFlowDescision(FlowDescision.exit, "failure")]
    public sealed class CellValueNeededBinding : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            ParentKeyColumn = 0,
            DisplayColumn = 1,
            GridColumnName = 2
        }

        /// <summary>
        /// Cached between calls: key column name, source BindingSource, relation and display
        /// column, so the lookup runs only when parameters change.
        /// </summary>
        string ColName;
        BindingSource BS;
        DataRelation DR;
        string DispColName;
        DataColumn DispCol;

        /// <summary>
        /// Every failed check returns exit, so the cell keeps whatever value it had.
        /// </summary>
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            IPropertyAccessGetValue ParentKeyColumnGV = (IPropertyAccessGetValue)this[(int)Parameters.ParentKeyColumn];
            IPropertyAccessGetValue DisplayColumnGV =   (IPropertyAccessGetValue)this[(int)Parameters.DisplayColumn];
            IPropertyAccessGetValue GridColumnGV =      (IPropertyAccessGetValue)this[(int)Parameters.GridColumnName];

            //cast sender auf dgv
            DataGridView DGV = EventArgs.sender as DataGridView;
            if (DGV == null) { return FlowDescision.exit; }
            //cast event-Args auf DataGridViewCellValueEventArgs
            DataGridViewCellValueEventArgs DGVCVEA = EventArgs.EventArgs as DataGridViewCellValueEventArgs;
            if (DGVCVEA == null) { return FlowDescision.exit; }
            //if cellValue-Spalte == definierterColumnName, then move forward
            if (!object.Equals(DGV.Columns[DGVCVEA.ColumnIndex].Name, GridColumnGV.Value))
            {
                return FlowDescision.exit;
            }
            //ab hier Variablen festlegen
            string KeyName = (string)ParentKeyColumnGV.Value;//param0 festlegen ==keyColumn
            string DispColName = (string)DisplayColumnGV.Value;//param1 festlegen == DIsplayDaten
            BindingSource BS = null;
            // The cached source is reused only when the key name is unchanged, a source was
            // stored, the grid still shows it and the row is no detail row; detail rows never
            // store one, so they resolve every time.
            if (object.Equals(KeyName, this.ColName) && this.BS != null && this.BS == DGV.DataSource
                && !(this.BS[DGVCVEA.RowIndex] is DetailBindingCombinationObject))
            {
                BS = this.BS;//BS auf lokal setzen, wenn key==ColName(Param0) aktuell ist
            }
            else
            {
                // Cleared first so a lookup that fails halfway does not leave the old key marked
                // as current.
                this.ColName = null;
                BindingSource sourceBs = DGV.DataSource as BindingSource;
                if (sourceBs == null) { return FlowDescision.exit; }
                // A detail combination row is read through the owner's filtered source instead of
                // the grid's own source.
                if (sourceBs[DGVCVEA.RowIndex] is DetailBindingCombinationObject)
                {//falls DetailBC, dann lokale Sicht rein, ansonten Sicht in 'BS' und lokal
                    sourceBs = ((DetailBindingCombinationObject)sourceBs[DGVCVEA.RowIndex]).Owner.FilteredSource;
                    if (sourceBs == null) { return FlowDescision.exit; }
                    // The relation found below belongs to the owner's table, so a normal row
                    // afterwards must not reuse the source stored before.
                    this.BS = null;
                }
                else
                {
                    this.BS = sourceBs;
                }
                BS = sourceBs;
                
                DataTable SourceDataTable = DataTableInBindingSourceTools.GetAttachedDataTable(sourceBs);
                if (SourceDataTable == null) { return FlowDescision.exit; }//falls Sicht keinte tabelle hat, dann mimimi
                DataColumn KeyCol = global::IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn(KeyName, SourceDataTable);
                if (KeyCol == null) { return FlowDescision.exit; }//falls keyCol nicht existiert, dann mimimi
                // Only the first child column of each parent relation is compared, so a relation
                // on several key columns matches by its first column alone.
                this.DR = null;
                foreach(DataRelation relation in SourceDataTable.ParentRelations)
                {//falls irgendetwas schief geht im Relation-Herstellen für Key, dann MiMimi
                    if (relation.ChildColumns[0] == KeyCol)
                    {
                        this.DR = relation;
                        break;
                    }
                }if (this.DR == null) { return FlowDescision.exit; }
               
                this.ColName = KeyName;
                
            }

            // The display column is looked up again when it was never found, its name changed or
            // it belongs to another parent table than the current relation.
            if (DispCol == null|| !object.Equals(this.DispColName, DispColName) || DispCol.Table != DR.ParentTable)
            {
                this.DispColName = null;
                this.DispCol = DataColumnParser.FindColumn(DispColName, DR.ParentTable);
                if (this.DispCol == null) { return FlowDescision.exit; }//falls DIspCol nicht existiert, dann Mimimi
                this.DispColName = DispColName;
            }

            DataRow DataR;//aktuelle row handeln [current add new?n/y]
            // When the grid shows this source directly, the grid row index is also the source row
            // index.
            if (DGV.DataSource == BS)
            { //falls Sicht auf DS sichtbar ist, dann daten der Zeile holen
                DataR = DataTableInBindingSourceTools.GetDataRow(BS, DGVCVEA.RowIndex);
            }
            else if (BS.Count == 1)
            { //falls BS nur 1 Zeile hat (!impliziert 0), dann Zeile mit Index 0 holen
                DataR = DataTableInBindingSourceTools.GetDataRow(BS, 0);
            }
            else
            { //falls mehr als 1 zeile in BS liegt (Filterung aktiv), dann muss loslegen als new erfolgen
                // With several rows, a new shown row is created and the parent is found by a
                // select on the first parent column.
                DataR = DataTableInBindingSourceTools.CreateNewShownDataRow(BS);
                // The key is quoted and escaped in the filter, so the select matches text keys
                // as well as numeric keys such as "[Id]='42'"; without a key there is no parent.
                object KeyValue = DataR[DR.ChildColumns[0]];
                if (KeyValue == null || KeyValue == DBNull.Value) { return FlowDescision.exit; }
                DataRow[] ParentRow = DR.ParentTable.Select(String.Format("[{0}]='{1}'", DR.ParentColumns[0].ColumnName,
                    Convert.ToString(KeyValue, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''")));
                if (ParentRow.Length == 0) { return FlowDescision.exit; }//falls die fremdschlüsselsuche fehl läuft, dann mimimi
                    DGVCVEA.Value = ParentRow[0][DispCol];
                    return FlowDescision.next;
            }

            if (DataR == null) { return FlowDescision.exit; }//falls Dataz nicht verfügbar dann Mimimi
            // Resolves the parent through the cached relation; with no parent row the task exits.
            DataRow ParentR = DataR.GetParentRow(DR);
            if (ParentR == null) { return FlowDescision.exit; }//falls parennt nicht verfügbar dann Mimimi
            DGVCVEA.Value = ParentR[DispCol];
            return FlowDescision.next;
        }
    }
}

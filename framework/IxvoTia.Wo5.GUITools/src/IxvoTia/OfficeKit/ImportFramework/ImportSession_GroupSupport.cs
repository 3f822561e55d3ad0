/*
 * Adds a group lookup to an import session. On every publish, including refreshes, it builds a
 * sorted view over the group table in FillDataSet before the base class publishes its tables and
 * fields. It also exposes the view's display column and holds group IDs chosen by callers.
 */
using System;
using System.Data;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.OfficeKit.ImportFramework
{
    public class ImportSession_GroupSupport : ImportSession
    {
        protected string TableName_GroupFixedChoice = "TGruppe_FixedChoice";
        protected string ColumnName_GroupPrimaryKey = "Gruppe_FixedChoiceID";
        protected string ColumnName_GroupName = "Bezeichnung";

        public ImportSession_GroupSupport(TargetAccess TargetAccess)
            : base( TargetAccess )
        {
            this.NameOfImportGroup = "importiert";
        }

        protected override void PublishTablesAndFields(Boolean IsRefresh)
        {
            // Runs before the base publishing on every call, so the view is rebuilt each time.
            PublishGroupTable();
            base.PublishTablesAndFields(IsRefresh);
        }

        public String NameOfImportGroup
        { get; private set; }

        protected virtual void PublishGroupTable()
        {
            DataTable temp = FillDataSet.Tables[TableName_GroupFixedChoice];
            // With the default names this reads ([Gruppe_FixedChoiceID]<>1) AND
            // ([Bezeichnung]<>'importiert'), leaving out the row with key 1 and the group named
            // like NameOfImportGroup.
            String Filter = string.Format("([{0}]<>1) AND ([{1}]<>'{2}')", ColumnName_GroupPrimaryKey, ColumnName_GroupName, NameOfImportGroup);
            String Sort = "[" + ColumnName_GroupName + "]";
            GruppenView = new DataView(temp, Filter, Sort, DataViewRowState.CurrentRows);
            GruppenBS_DisplayMember = ColumnName_GroupName;
        }

        public DataView GruppenView
        { get; private set; }

        public String GruppenBS_DisplayMember
        { get; private set; }

        public Int32[] SelectedGroupIDs
        { get; set; }
    }
}

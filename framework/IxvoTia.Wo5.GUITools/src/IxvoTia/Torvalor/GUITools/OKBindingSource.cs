using System;
using System.Windows.Forms;
using System.Reflection;
using System.Security;
using System.Security.Permissions;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// BindingSource whose list, position and current events can be paused, with nesting, and which
    /// raises FilterChanged when a Reset follows a change of Filter.
    /// </summary>
    public class OKBindingSource : BindingSource
    {
        public OKBindingSource() { }
        public OKBindingSource(System.ComponentModel.IContainer container) : base(container) { }
        // A null dataMember means none (Mono's BindingSource kept null and looked it up on the next DataSource: "Key cannot be null").
        public OKBindingSource(object dataSource, string dataMember) : base(dataSource, dataMember ?? string.Empty) { }
        public OKBindingSource(object dataSource) : base(dataSource, string.Empty) { }

        void CheckContext()
        {
            Type MyType = GetType();
            System.Reflection.AssemblyName saveAssemblyName;
            // Only subclasses from other assemblies are checked. Only this field decides whether
            // OnListChanged asserts full permissions.
            if (!object.Equals(MyType, typeof(OKBindingSource)))
                SecureContext = IxvoTia.OfficeKit.Security.FrameworkSecurityHelper.IsSaveAssembly(MyType.Assembly, out saveAssemblyName);
        }

        bool SecureContext = true;
        int SuspendEventCount = 0;
        bool RaiseListChangedHelper;

        readonly Lazy<MethodInfo> miResetList = new Lazy<MethodInfo>(() =>
            typeof(BindingSource).GetMethod("ResetList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));

        readonly Lazy<MethodInfo> miChangeRecordState = new Lazy<MethodInfo>(() => 
            typeof(CurrencyManager).GetMethod("ChangeRecordState", System.Reflection.BindingFlags.NonPublic| System.Reflection.BindingFlags.Instance));

        readonly Lazy<FieldInfo> fiSort = new Lazy<FieldInfo>(() =>
            typeof(BindingSource).GetField("sort", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));

        public bool IsEventSuspended { get { return SuspendEventCount > 0; } }

        /// <summary>
        /// Calls nest. Only the outermost call saves and turns off RaiseListChangedEvents, and each
        /// call must be matched by one Resume.
        /// </summary>
        public virtual void SuspendListChangedEvents()
        {
            if (SuspendEventCount++ == 0)
            {
                RaiseListChangedHelper = RaiseListChangedEvents;
                RaiseListChangedEvents = false;
            }
        }

        public virtual void ResumeListChangedEvents()
        {
            if (--SuspendEventCount == 0)
            {
                RaiseListChangedEvents = RaiseListChangedHelper;
            }
        }

        public override int Add(object value)
        {
            return base.Add(value);
        }

        private string SortOhneListe;

        /// <summary>
        /// Eine Sortierung, die gesetzt wird, bevor eine Liste gebunden ist (z.B. im Designer-Code), gilt ab
        /// der Bindung; Spaltennamen dürfen in Klammern stehen ("[Name] DESC"). Monos BindingSource nimmt
        /// beides nicht an; einen Namen mit Leerzeichen ("[Anrede in Korrespondenz] DESC") trennt sie am Leerzeichen: nach
        /// ihm wird über seine Spalte sortiert (ApplySort), und die BindingSource behält die Sortierung als ihre.
        /// Ebenso eine Sortierung der Liste einer Beziehung über einer leeren Elternliste (unter
        /// Mono eine BindingList&lt;IBindingList&gt;, die nicht sortiert): sie gilt, sobald die Elternliste eine Zeile hat.
        /// </summary>
        public new string Sort
        {
            get { return DataSource == null || SortOhneListe != null ? SortOhneListe : base.Sort; }
            set
            {
                if (DataSource == null || ListeUeberLeererElternliste)
                    SortOhneListe = value;
                else if (value != null && System.Text.RegularExpressions.Regex.Match(value, @"^\s*\[([^\]]* [^\]]*)\](\s+(ASC|DESC))?\s*$",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase) is var spalte && spalte.Success)
                {
                    ApplySort(GetItemProperties(null)[spalte.Groups[1].Value], string.Equals(spalte.Groups[3].Value, "DESC", StringComparison.OrdinalIgnoreCase)
                        ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);
                    fiSort.Value.SetValue(this, value);
                }
                else
                    base.Sort = value?.Replace("[", "").Replace("]", "");
            }
        }

        private void SortNachholen()
        {
            if (DataSource != null && SortOhneListe != null && !ListeUeberLeererElternliste)
            {
                string sort = SortOhneListe;
                SortOhneListe = null;
                Sort = sort;
            }
        }

        /// <summary>Unter Mono die Liste einer Beziehung über einer leeren Elternliste.</summary>
        private bool ListeUeberLeererElternliste => List is System.ComponentModel.BindingList<System.ComponentModel.IBindingList>;

        private BindingSource Elternliste;

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            // Solange die Ereignisse angehalten sind, erfährt Monos CurrencyManager die neue Liste nicht und behält die Position der
            // alten (-1 vor der ersten Bindung); das Binden der Liste einer Beziehung an diese Quelle warf dann "list position" (Monos
            // ListBindingHelper.GetList liest Current, .NET nur bei gültiger Position). Sie bekommt die Position einer Bindung ohne Pause.
            if (IsEventSuspended && (Position >= Count || Position < 0 && Count > 0))
                SmuggleInPosition(Count > 0 ? Math.Min(Math.Max(Position, 0), Count - 1) : -1);
            SortNachholen();
            if (Elternliste != null)
            {
                Elternliste.CurrentChanged -= Eltern_CurrentChanged;
                Elternliste.ListChanged -= Eltern_CurrentChanged;
            }
            Elternliste = DataSource as BindingSource;
            if (Elternliste != null)
            {
                Elternliste.CurrentChanged += Eltern_CurrentChanged;
                Elternliste.ListChanged += Eltern_CurrentChanged;
            }
        }

        /// <summary>
        /// Monos BindingSource holt die Liste einer Beziehung über einer leeren Elternliste nicht neu, wenn die Elternliste
        /// eine aktuelle Zeile bekommt (.NET tut es; Mono meldet dabei nur ListChanged): dann wird sie hier neu geholt.
        /// Beim Binden einer neuen Elternliste steht deren Position noch auf der alten Liste (Current wirft dann "list position").
        /// </summary>
        private void Eltern_CurrentChanged(object sender, EventArgs e)
        {
            if (sender == DataSource && sender is BindingSource Eltern && Eltern.Position > -1 && Eltern.Position < Eltern.Count && ListeUeberLeererElternliste)
            {
                // Die aufgeschobene Sortierung gilt erst wieder der Liste der Beziehung, nicht der Elternliste dazwischen.
                // Neu geholt über ResetList: ein DataMember "" dazwischen band die Elternliste selbst und hob deren Filter auf.
                string sort = SortOhneListe;
                SortOhneListe = null;
                miResetList.Value.Invoke(this, null);
                if (sort != null)
                    Sort = sort;
            }
            // Ebenso behält sie die Liste einer Beziehung, wenn die Elternliste leer wird (etwa durch einen Filter); .NET zeigt dann
            // keine Zeilen mehr: wie beim Binden über einer leeren Elternliste.
            else if (sender == DataSource && sender is BindingSource LeereEltern && LeereEltern.List is System.Data.DataView && LeereEltern.Count == 0
                && !string.IsNullOrEmpty(DataMember) && !ListeUeberLeererElternliste)
                miResetList.Value.Invoke(this, null);
        }

        /// <summary>
        /// Unter Mono ist die Liste einer Beziehung über einer leeren Elternliste eine BindingList&lt;IBindingList&gt;: das Grid
        /// zeigte deren Eigenschaften (AllowNew, AllowEdit …) als Spalten. Dann gelten die Spalten der Detailtabelle.
        /// </summary>
        public override System.ComponentModel.PropertyDescriptorCollection GetItemProperties(System.ComponentModel.PropertyDescriptor[] listAccessors)
        {
            if (listAccessors == null && ListeUeberLeererElternliste && DataSource is BindingSource Eltern
                && Eltern.List is System.Data.DataView Ansicht && Ansicht.Table.ChildRelations.Contains(DataMember))
                return ((System.ComponentModel.ITypedList)Ansicht.Table.ChildRelations[DataMember].ChildTable.DefaultView).GetItemProperties(null);
            return base.GetItemProperties(listAccessors);
        }

        protected override void OnCurrentChanged(EventArgs e)
        {
            if (!IsEventSuspended)
                base.OnCurrentChanged(e);
        }

        protected override void OnPositionChanged(EventArgs e)
        {
            if (!IsEventSuspended)
                base.OnPositionChanged(e);
        }

        [System.Diagnostics.DebuggerStepThrough]
        protected override void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset)
                SortNachholen();
            if (!IsEventSuspended)
            {
                // A filter change only shows as a Reset, so the last seen filter is compared to
                // tell it apart from other resets.
                if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset && !string.Equals(LastFilter, this.Filter))
                {
                    OnFilterChanged(EventArgs.Empty);
                    LastFilter = this.Filter;
                }
                CheckContext();
                if (SecureContext)
                {
                    PermissionSet ps = new PermissionSet(PermissionState.Unrestricted);
                    ps.Assert();
                }
    			base.OnListChanged(e);
            }
        }

        string LastFilter;

        protected void OnFilterChanged(EventArgs eventArgs)
        {
            if (FilterChanged != null)
                FilterChanged(this, eventArgs);
        }

        public event EventHandler FilterChanged;

        protected override void OnCurrentItemChanged(EventArgs e)
        {
            if (!IsEventSuspended)
                base.OnCurrentItemChanged(e);
        }

        /// <summary>
        /// Moves the position through the CurrencyManager's non-public ChangeRecordState, bypassing
        /// the normal position change path.
        /// </summary>
        internal void SmuggleInPosition(int value)
        {
            if (value == Position)
                return;
            ((Action<int, bool, bool, bool, bool>)this.miChangeRecordState.Value.CreateDelegate(
                typeof(Action<int, bool, bool, bool, bool>),
                CurrencyManager))
                .Invoke(value, false, false, true, false);
        }
    }
}

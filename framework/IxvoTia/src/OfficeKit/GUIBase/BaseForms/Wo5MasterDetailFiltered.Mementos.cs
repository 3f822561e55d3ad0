/*
 * Defines the nested helper and memento types that let a filtered master-detail window bind
 * data-set tables to grids and save or restore its per-page view state. Mapping objects tie a
 * data-set key, a grid and an OKBindingSource together, and bind themselves recursively through
 * parent relations. A MasterDetailMemento holds PageMementos and DataSetMementos by key. A
 * PageMemento holds per-table filter and search mementos plus arbitrary page-part mementos grouped
 * by type. Each memento writes a BitVector32 of presence flags first and then only the sections
 * that flag says are present, so a reader must consume sections in the same order.
 * GridSelectionSettingsIndex records a grid's current cell and selection by position, and puts
 * them back later within the grid's current bounds.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Forms;

using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public partial class Wo5MasterDetailFiltered : Wo5MasterDetailWindow, IMementoOwner
    {
        #region TypeDefinitions
        /// <summary>
        /// Pairs one data-set key and its on-demand flag with two loader callbacks, so callers can
        /// run FinishInit or GetPages later without passing the key and flag again.
        /// </summary>
        private sealed class DataSetLoaderInfoDelegates
        {
            /// <summary>
            /// Forwarded to both callbacks; it also forces FinishInit to report success.
            /// </summary>
            bool IsDataSetOnDemand;
            string DataSetKey;
            DataSetLoaderInfos.FinishInitDelegate FinishInitCall;
            DataSetLoaderInfos.GetPagesDelegate GetPagesCall;

            public DataSetLoaderInfoDelegates(string DataSetKey,
                                                bool IsDataSetOnDemand,
                                                DataSetLoaderInfos.FinishInitDelegate FinishInitCall,
                                                DataSetLoaderInfos.GetPagesDelegate GetPagesCall)
            {
                this.IsDataSetOnDemand = IsDataSetOnDemand;
                this.DataSetKey = DataSetKey;
                this.GetPagesCall = GetPagesCall;
                this.FinishInitCall = FinishInitCall;

                return;
            }//cons

            /// <summary>
            /// The callback is always invoked first because it is the left operand of the
            /// short-circuiting OR. Its result is then overridden to true for on-demand sets. For
            /// example, a callback returning false with IsDataSetOnDemand true still yields true.
            /// </summary>
            public bool FinishInit()
            {
                return FinishInitCall(DataSetKey, IsDataSetOnDemand) || IsDataSetOnDemand;
            }//meth
            /// <summary>
            /// Returns whatever page list the callback builds for this key and flag. Nothing is
            /// cached, so each call runs the callback again.
            /// </summary>
            public PageInfo[] GetPages()
            {
                return GetPagesCall(DataSetKey, IsDataSetOnDemand);
            }//meth
        }//class
        /// <summary>
        /// Page/data-set/tab-condition triple from the base type, plus a free Tag slot for caller
        /// data.
        /// </summary>
        protected class PageInfo : FilteredDataSetManager.PageTabConditionInit
        {
            public object Tag;
            public PageInfo() : base() { return; }
            public PageInfo(string Page, string DataSetKey, string TabCondition)
                : base(Page, DataSetKey, TabCondition)
            {
                return;
            }//cons
        }//class
        /// <summary>
        /// A data-set key with an optional filter on the page source. The one-argument constructor
        /// leaves the filter null.
        /// </summary>
        protected struct PageSource
        {
            public string DataSetKey;
            public string PageSourceFilter;

            public PageSource(string DataSetKey) : this(DataSetKey, null) { return; }
            public PageSource(string DataSetKey, string PageSourceFilter)
            {
                this.DataSetKey = DataSetKey;
                this.PageSourceFilter = PageSourceFilter;
                return;
            }//cons
        }//struct
        /// <summary>
        /// Links one grid to the binding source that feeds it and to the table or relation named by
        /// Name. ParentInRelation forms a chain from detail mappings up to a root mapping that
        /// binds straight to the data set.
        /// </summary>
        protected class BindingSourceToDataGridMapping : IComparable
        {
            public string DataSetKey;
            public DataGridView Grid;
            public OKBindingSource Source;
            /// <summary>
            /// Null for a root mapping; otherwise the mapping whose binding source becomes this
            /// one's DataSource.
            /// </summary>
            public BindingSourceToDataGridMapping ParentInRelation;
            public string Name;

            public BindingSourceToDataGridMapping(string DataSetKey, DataGridView Grid, OKBindingSource Source, string Name, BindingSourceToDataGridMapping ParentInRelation)
            {
                this.DataSetKey = DataSetKey;
                this.Grid = Grid;
                this.Source = Source;
                this.Name = Name;
                this.ParentInRelation = ParentInRelation;

                return;

            }//cons

            /// <summary>
            /// Binds only while Source.DataSource is still null; an already bound mapping returns
            /// its Source unchanged and ignores Data. A root binds Name as a table of Data. A child
            /// first binds its parent recursively, then uses Name as a relation member of the
            /// parent's binding source. For a chain Orders → OrderLines, binding OrderLines first
            /// binds Orders to Data, then sets OrderLines.DataSource to the Orders source.
            /// </summary>
            public OKBindingSource BindToData(FastSerializableDataSet Data)
            {
                if (NeedsBinding)
                {
                    // DataMember is set before DataSource, so the member is already in place when
                    // the source is assigned.
                    Source.DataMember = Name;

                    if (ParentInRelation == null)
                    {
                        Source.DataSource = Data;
                    }
                    else
                    {
                        Source.DataSource = ParentInRelation.BindToData(Data);

                        // ExtraFilter is applied only to mappings that have a parent; a root
                        // mapping never gets it here.
                        if (ExtraFilter != null)
                        {
                            Source.Filter = ExtraFilter;
                        }//if
                    }//if
                }//if

                return Source;
            }//meth
            /// <summary>
            /// Acts only on a bound mapping, which is the reverse of the guard in BindToData. Sort
            /// and Filter are cleared first, and only when they are set. The data source is then
            /// detached.
            /// </summary>
            public void UnbindFromData()
            {
                if (!NeedsBinding)
                {
                    if (!String.IsNullOrEmpty(Source.Sort)) { Source.Sort = null; }
                    if (!String.IsNullOrEmpty(Source.Filter)) { Source.Filter = null; }

                    Source.DataSource = null;

                    // RemoveFilter runs with list-change events suspended. The finally block
                    // resumes them even if RemoveFilter throws.
                    Source.SuspendListChangedEvents();
                    try { Source.RemoveFilter(); }
                    finally { Source.ResumeListChangedEvents(); }
                }//if
            }//meth
            /// <summary>
            /// Clears only the grid side; the binding source keeps its data, so BindToData will
            /// still see it as bound.
            /// </summary>
            public void UndindFromGUI()
            {
                Grid.DataSource = null;
            }//meth

            /// <summary>
            /// "Bound" here means only that DataSource is non-null, whatever it points at.
            /// </summary>
            private bool NeedsBinding { get { return Source.DataSource == null; } }

            /// <summary>
            /// Returns null for a null binding source or when no mapping matches. Otherwise it
            /// returns the grid of the first mapping in list order whose grid shows that source, or
            /// whose Name equals the source's DataMember. A name match can therefore return a grid
            /// that is not currently attached to this exact source.
            /// </summary>
            internal static DataGridView GetDataGridForBindingSource(List<BindingSourceToDataGridMapping> Values,
                                                                        OKBindingSource bindingSource)
            {
                if (bindingSource == null)
                {
                    return null;
                }//if
                else
                {
                    BindingSourceToDataGridMapping BindingInfo
                        = Values.Find(delegate(BindingSourceToDataGridMapping Testee)
                        {
                            return (Testee.Grid.DataSource == bindingSource)
                                || (Testee.Name == bindingSource.DataMember);
                        });//delegate

                    if (BindingInfo == null)
                    {
                        return null;
                    }//if
                    else
                    {
                        return BindingInfo.Grid;
                    }//if
                }//if
            }//meth
            /// <summary>
            /// Orders all root mappings before all child mappings. Roots are ordered among
            /// themselves by String.Compare on Name. Two children compare as their parents do, so
            /// children of the same parent compare equal. For example, roots "B" and "A" plus a
            /// child of "A" sort as A, B, child.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj is BindingSourceToDataGridMapping)
                {
                    BindingSourceToDataGridMapping other = (BindingSourceToDataGridMapping)obj;

                    if (this.ParentInRelation == null)
                    {
                        if (other.ParentInRelation != null)
                        {
                            return -1;
                        }//if
                        else
                        {
                            return String.Compare(this.Name, other.Name);
                        }//if
                    }//if
                    else
                    {
                        if (other.ParentInRelation != null)
                        {
                            // Recurses up both parent chains until a root is compared against a
                            // root or against a child.
                            return this.ParentInRelation.CompareTo(other.ParentInRelation);
                        }//if
                        else
                        {
                            return 1;
                        }//if
                    }//if
                }//if
                // Any argument that is not a mapping, including null, ends here with an
                // ArgumentException.
                throw new ArgumentException("Vergleich mit gegebenem DatenTyp nicht möglich!");
            }//meth

            /// <summary>
            /// True only when the grid's DataSource is this exact binding source instance.
            /// </summary>
            public bool IsAttachedToGUI { get { return Grid.DataSource == Source; } }
            /// <summary>
            /// Applied by BindToData only when a child mapping first binds.
            /// </summary>
            public string ExtraFilter { get; set; }
        }//class
        /// <summary>
        /// Top-level memento of the window. It holds page mementos and data-set mementos by string
        /// key, plus a preselected ID. Its serialized form is a flag vector followed by the flagged
        /// sections.
        /// </summary>
        protected class MasterDetailMemento : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {
            public Dictionary<string, PageMemento> PageInfos = new Dictionary<string, PageMemento>();
            public Dictionary<string, DataSetMemento> DataSetInfos = new Dictionary<string, DataSetMemento>();
            /// <summary>
            /// Serialized only when greater than zero; zero or negative values are not written.
            /// </summary>
            public int PreSelectionID;

            #region SerialBits
            /// <summary>
            /// Bit masks for the BitVector32 indexer. The pages, data-sets and preselection
            /// sections each have one.
            /// </summary>
            private const int HasPageInfos = 0x01;
            private const int HasDataSetInfos = 0x02;
            private const int HasPreselection = 0x04;
            #endregion

            //Typ.-Ref. auf den Owner des Memnetos
            public override Type MementoOwnerType { get { return typeof(Wo5MasterDetailFiltered); } }

            /// <summary>
            /// An empty dictionary clears its flag, so its count is not written at all. For
            /// example, two pages, no data sets and PreSelectionID 5 produce flags 0x01 | 0x04 =
            /// 0x05.
            /// </summary>
            private BitVector32 GetSerializationContext()
            {
                BitVector32 rtn = new BitVector32();
                rtn[HasDataSetInfos] = DataSetInfos.Count > 0;
                rtn[HasPageInfos] = PageInfos.Count > 0;
                rtn[HasPreselection] = PreSelectionID > 0;
                return rtn;
            }//meth

            /// <summary>
            /// Writes flags, then pages, then data sets, then the preselection ID.
            /// DeserializeOwnedData reads in exactly this order, so the two must change together.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 carryInfos = GetSerializationContext();
                writer.WriteOptimized(carryInfos);
                if (carryInfos[HasPageInfos])
                {
                    writer.WriteOptimized(PageInfos.Count);
                    // Each entry is written as key then owned data, with no length prefix. A page
                    // memento's reader must therefore consume exactly what its writer produced.
                    foreach (var PageInfo in PageInfos)
                    {
                        writer.WriteOptimized(PageInfo.Key);
                        PageInfo.Value.SerializeOwnedData(writer, null);
                    }//foreach
                }//if
                if (carryInfos[HasDataSetInfos])
                {
                    writer.WriteOptimized(DataSetInfos.Count);
                    foreach (var DataSetInfo in DataSetInfos)
                    {
                        writer.WriteOptimized(DataSetInfo.Key);
                        DataSetInfo.Value.SerializeOwnedData(writer, null);
                    }//foreach
                }//if
                if (carryInfos[HasPreselection])
                {
                    writer.WriteOptimized(PreSelectionID);
                }//if
            }//meth

            /// <summary>
            /// Both dictionaries are replaced, so entries present before deserializing are
            /// discarded rather than merged. A duplicate key in the stream makes Add throw.
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                BitVector32 carryInfos = reader.ReadOptimizedBitVector32();

                PageInfos = new Dictionary<string, PageMemento>();
                // Replaced even when their flags are off, so an absent section comes back as an
                // empty dictionary and not as null.
                DataSetInfos = new Dictionary<string, DataSetMemento>();

                if (carryInfos[HasPageInfos])
                {
                    int numPages = reader.ReadOptimizedInt32();
                    for (int pageNr = 0; pageNr < numPages; pageNr++)
                    {
                        string PageID = reader.ReadOptimizedString();
                        PageMemento Memento = new PageMemento();
                        Memento.DeserializeOwnedData(reader, null);
                        PageInfos.Add(PageID, Memento);
                    }//for
                }//if
                if (carryInfos[HasDataSetInfos])
                {
                    int numDataSets = reader.ReadOptimizedInt32();
                    for (int dataSetNr = 0; dataSetNr < numDataSets; dataSetNr++)
                    {
                        string DataSetID = reader.ReadOptimizedString();
                        DataSetMemento Memento = new DataSetMemento();
                        Memento.DeserializeOwnedData(reader, null);
                        DataSetInfos.Add(DataSetID, Memento);
                    }//for
                }//if
                // PreSelectionID is not reset when the flag is clear, so it keeps the instance's
                // prior value, which is 0 on a freshly constructed memento.
                if (carryInfos[HasPreselection])
                {
                    PreSelectionID = reader.ReadOptimizedInt32();
                }//if
            }//meth

            /// <summary>
            /// Yields a getter for every non-null page memento, then for every non-null data-set
            /// memento. Null dictionaries are skipped.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (PageInfos != null)
                {
                    foreach (PageMemento item in PageInfos.Values)
                    {
                        if (item != null)
                        {
                            //meth-delegate cannot be converted to a generic _value_ type (iterator scope!), so we need a separate anonymous type along with underlying method conaining this scope
                            yield return new NestedDataGetter(() => item);
                        }//if
                    }//using
                }//if
                if (DataSetInfos != null)
                {
                    foreach (DataSetMemento item in DataSetInfos.Values)
                    {
                        if (item != null)
                        {
                            //meth-delegate cannot be converted to a generic _value_ type (iterator scope!), so we need a separate anonymous type along with underlying method conaining this scope
                            yield return new NestedDataGetter(() => item);
                        }//if
                    }//using
                }//if
            }//meth
        }//class
        /// <summary>
        /// Per-page memento. TableInfos maps a filtered table name to per-binding-source filter
        /// mementos. PagePartStates groups page-part mementos by Type and then by string key.
        /// </summary>
        protected class PageMemento : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {
            public Dictionary<string, Dictionary<string, FilteredTableOnPageMemento>> TableInfos = new Dictionary<string, Dictionary<string, FilteredTableOnPageMemento>>();

            /// <summary>
            /// Property-grid wrapper for one page-part memento. It keeps a reference to the owning
            /// inner dictionary, so edits made through the grid write straight back into the
            /// PageMemento.
            /// </summary>
            [TypeConverter(typeof(ExpandableObjectConverter))]
            public class PagePartConfigInfo
            {
                private Type _Typ;
                private string _Key;
                protected Dictionary<string, IMemento> MementoDictionary;

                /// <summary>
                /// Flattens the two-level dictionary into one wrapper per non-null memento. Each
                /// wrapper is a PagePartConfigInfo closed over that memento's runtime type, so the
                /// grid exposes a property of that concrete type. Null entries, such as those added
                /// by Merge, get no wrapper.
                /// </summary>
                internal static PagePartConfigInfo[] GetInfos(Dictionary<Type, Dictionary<string, IMemento>> PagePartStates)
                {
                    List<PagePartConfigInfo> Rtn = new List<PagePartConfigInfo>();
                    foreach (var MementoDictionaryKeyPair in PagePartStates)
                    {
                        var MementoDictionary = MementoDictionaryKeyPair.Value;
                        Type EntryKey = MementoDictionaryKeyPair.Key;

                        foreach (var MementoKeyPair in MementoDictionary)
                        {
                            var Memento = MementoKeyPair.Value;
                            if (Memento != null)
                            {
                                Type MementoTyp = Memento.GetType();
                                // Activator picks the constructor from these three arguments: the
                                // outer Type key, the inner key and the shared inner dictionary.
                                PagePartConfigInfo Info = (PagePartConfigInfo)Activator.CreateInstance(typeof(PagePartConfigInfo<>).MakeGenericType(new Type[] { MementoTyp }),
                                                                                                        EntryKey,
                                                                                                        MementoKeyPair.Key,
                                                                                                        MementoDictionary);
                                Rtn.Add(Info);
                            }//if
                        }//foreach
                    }//foreach
                    return Rtn.ToArray();
                }//meth

                public PagePartConfigInfo(Type Typ,
                                            string Key,
                                            Dictionary<string, IMemento> MementoDictionary)
                {
                    this._Typ = Typ;
                    this._Key = Key;
                    this.MementoDictionary = MementoDictionary;

                    return;
                }//cons
                [Browsable(false)]
                public string Typ { get { return this._Typ.Name; } }
                [Browsable(false)]
                public string Key { get { return this._Key; } }
            }//class
            [TypeConverter(typeof(ExpandableObjectConverter))]
            public sealed class PagePartConfigInfo<InfoType> : PagePartConfigInfo where InfoType : IxvoTia.OfficeKit.Memento.Memento
            {
                public PagePartConfigInfo(Type Typ,  string Key, Dictionary<string, IMemento> MementoDictionary)
                    : base(Typ, Key, MementoDictionary) { return; }
                [Category("KIT.Values")]
                [Browsable(true)]
                public InfoType Memento
                {
                    // Reads the current dictionary entry on every access rather than a snapshot.
                    // The "as" cast yields null if the stored value is not of InfoType.
                    get { return MementoDictionary != null ? MementoDictionary[Key] as InfoType : null; }
                    set
                    {
                        if (MementoDictionary != null)
                        {
                            // Replaces the dictionary entry under this wrapper's key; assigning
                            // null stores null.
                            MementoDictionary[Key] = value;
                        }//if
                    }//get,set
                }//prop
                /// <summary>
                /// Uses the text after the last '/' in the key. For example, type FilterMemento
                /// with key "Main/Grid1" shows as "FilterMemento(Grid1)". A key without '/' is
                /// shown whole.
                /// </summary>
                public override string ToString()
                {
                    string[] PartsOfKey = this.Key.Split(new char[] { '/' });
                    return String.Format("{0}({1})", typeof(InfoType).Name, PartsOfKey[PartsOfKey.Length - 1]);
                }//meth
            }//class

            /// <summary>
            /// Outer key is a Type and inner key a string. Values are IMemento instances of any
            /// concrete type and may be null.
            /// </summary>
            public Dictionary<Type, Dictionary<string, IMemento>> PagePartStates = new Dictionary<Type, Dictionary<string, IMemento>>();
            #region SerialBits
            private const int HasTableInfos = 0x01;
            private const int HasPagePartStates = 0x02;
            #endregion

            //Typ.-Ref. auf den Owner des Memnetos
            [Browsable(false)]
            public override Type MementoOwnerType { get { return typeof(Wo5MasterDetailFiltered); } }

            /// <summary>
            /// Rebuilt on each read, so it always reflects the current PagePartStates.
            /// </summary>
            public PagePartConfigInfo[] PageParts { get { return PagePartConfigInfo.GetInfos(PagePartStates); } }

            /// <summary>
            /// Each section's flag is set only when its dictionary has entries; empty sections are
            /// omitted from the stream.
            /// </summary>
            private BitVector32 GetSerializationContext()
            {
                BitVector32 rtn = new BitVector32();
                rtn[HasTableInfos] = TableInfos.Count > 0;
                rtn[HasPagePartStates] = PagePartStates.Count > 0;
                return rtn;
            }//meth

            /// <summary>
            /// Writes flags, then TableInfos as table name, inner count, and per entry the
            /// binding-source name and owned data. PagePartStates follow as Type, inner count, and
            /// per entry a key plus the value via WriteObject. The reader mirrors this order.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 carryInfos = GetSerializationContext();
                writer.WriteOptimized(carryInfos);
                if (carryInfos[HasTableInfos])
                {
                    writer.WriteOptimized(TableInfos.Count);
                    foreach (var TableInfo in TableInfos)
                    {
                        writer.WriteOptimized(TableInfo.Key);
                        writer.WriteOptimized(TableInfo.Value.Count);
                        foreach (var BindingSourceInfo in TableInfo.Value)
                        {
                            writer.WriteOptimized(BindingSourceInfo.Key);
                            BindingSourceInfo.Value.SerializeOwnedData(writer, null);
                        }//foreach
                    }//foreach
                }//if
                if (carryInfos[HasPagePartStates])
                {
                    writer.WriteOptimized(PagePartStates.Count);
                    foreach (var PageParts in PagePartStates)
                    {
                        writer.WriteOptimized(PageParts.Key);
                        writer.WriteOptimized(PageParts.Value.Count);
                        foreach (var PageMemento in PageParts.Value)
                        {
                            writer.WriteOptimized(PageMemento.Key);
                            // Uses WriteObject rather than SerializeOwnedData because the values
                            // are typed only as IMemento and differ in concrete type. The reader
                            // pairs this with ReadObject.
                            writer.WriteObject(PageMemento.Value);
                        }//foreach
                    }//foreach
                }//if
            }//meth

            /// <summary>
            /// Both dictionaries are replaced before reading, so earlier content is dropped even
            /// for sections the flags mark absent. Duplicate keys in the stream make Add throw.
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                BitVector32 carryInfos = reader.ReadOptimizedBitVector32();

                PagePartStates = new Dictionary<Type, Dictionary<string, IMemento>>();
                TableInfos = new Dictionary<string, Dictionary<string, FilteredTableOnPageMemento>>();

                if (carryInfos[HasTableInfos])
                {
                    int numTableInfos = reader.ReadOptimizedInt32();
                    for (int numInfoNr = 0; numInfoNr < numTableInfos; numInfoNr++)
                    {
                        string filteredTableName = reader.ReadOptimizedString();
                        Dictionary<string, FilteredTableOnPageMemento> MementoDictionary = new Dictionary<string, FilteredTableOnPageMemento>();
                        // The inner dictionary is registered before it is filled; it is the same
                        // instance the loop below adds to.
                        TableInfos.Add(filteredTableName, MementoDictionary);

                        int numMementos = reader.ReadOptimizedInt32();
                        for (int MementoNr = 0; MementoNr < numMementos; MementoNr++)
                        {
                            string BindingSourceName = reader.ReadOptimizedString();

                            FilteredTableOnPageMemento BindingSourceConfig = new FilteredTableOnPageMemento();
                            BindingSourceConfig.DeserializeOwnedData(reader, null);
                            MementoDictionary.Add(BindingSourceName, BindingSourceConfig);
                        }//for
                    }//for
                }//if
                if (carryInfos[HasPagePartStates])
                {
                    int numMementoDictionaries = reader.ReadOptimizedInt32();
                    for (int MementoDictionaryNr = 0; MementoDictionaryNr < numMementoDictionaries; MementoDictionaryNr++)
                    {
                        Type Typ = reader.ReadOptimizedType();
                        Dictionary<string, IMemento> MementoDictionary = new Dictionary<string, IMemento>();
                        PagePartStates.Add(Typ, MementoDictionary);

                        int numMementos = reader.ReadOptimizedInt32();
                        for (int numMementoNr = 0; numMementoNr < numMementos; numMementoNr++)
                        {
                            string key = reader.ReadOptimizedString();
                            // The cast throws InvalidCastException if the stream holds a
                            // non-IMemento object at this position.
                            IMemento Memento = (IMemento)reader.ReadObject();
                            MementoDictionary.Add(key, Memento);
                        }//for
                    }//for
                }//if
            }//meth

            /// <summary>
            /// Carries forward only the keys of the old memento's page-part states, not their
            /// values. Every type and key present in old but missing in new is added to new with a
            /// null value. Existing entries in new are left untouched. For example, old {T: {a, b}}
            /// and new {T: {a}} give new {T: {a, b=null}}. The new memento is changed in place and
            /// returned; TableInfos are not merged.
            /// </summary>
            internal static PageMemento Merge(PageMemento oldMemento, PageMemento newMemento)
            {
                foreach (var MementoDictionary in oldMemento.PagePartStates)
                {
                    Dictionary<string, IMemento> MementoTable;
                    if (!newMemento.PagePartStates.TryGetValue(MementoDictionary.Key, out MementoTable))
                    {
                        MementoTable = new Dictionary<string, IMemento>();
                        newMemento.PagePartStates.Add(MementoDictionary.Key, MementoTable);
                    }//if
                    foreach (var MementoEntry in MementoDictionary.Value)
                    {
                        if (!MementoTable.ContainsKey(MementoEntry.Key))
                        {
                            MementoTable.Add(MementoEntry.Key, null);
                        }//if
                    }//foreach
                }//foreach
                return newMemento;
            }//meth

            /// <summary>
            /// Yields each entry of every non-null inner dictionary in TableInfos, then in
            /// PagePartStates. Entries are not checked for null, so a null page-part state from
            /// Merge is yielded as a getter returning null.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (TableInfos != null)
                {
                    foreach (var item in TableInfos.Values)
                    {
                        if (item != null)
                        {
                            foreach (var subItem in item.Values)
                            {
                                //meth-delegate cannot be converted to a generic _value_ type (iterator scope!), so we need a separate anonymous type along with underlying method conaining this scope
                                yield return new NestedDataGetter(() => subItem);
                            }//foreach
                        }//if
                    }//foreach
                }//if
                if (PagePartStates != null)
                {
                    foreach (var item in PagePartStates.Values)
                    {
                        if (item != null)
                        {
                            foreach (var subItem in item.Values)
                            {
                                //meth-delegate cannot be converted to a generic _value_ type (iterator scope!), so we need a separate anonymous type along with underlying method conaining this scope
                                yield return new NestedDataGetter(() => subItem);
                            }//foreach
                        }//if
                    }//foreach
                }//using
            }//meth
        }//class
        /// <summary>
        /// Carries no fields. It still writes and reads an empty flag vector so its owned-data
        /// format has the same shape as the other mementos.
        /// </summary>
        protected class DataSetMemento : IxvoTia.OfficeKit.Memento.Memento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {
            private BitVector32 GetSerializationContext()
            {
                return new BitVector32();
            }//meth

            public DataSetMemento() : base() { return; }
            public override IEnumerable<Accessor> GetInternalData()
            {
                yield break;
            }//meth

            //Typ.-Ref. auf den Owner des Memnetos
            public override Type MementoOwnerType { get { return typeof(Wo5MasterDetailFiltered); } }
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 carryInfos = GetSerializationContext();
                writer.WriteOptimized(carryInfos);
            }//meth

            /// <summary>
            /// The flags are read only to advance the reader past them; no section follows.
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                BitVector32 carryInfos = reader.ReadOptimizedBitVector32();
            }//meth

            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                yield break;
            }//meth
        }//class
        /// <summary>
        /// Stores one filtered table's filter expression and search settings. GridSelection is not
        /// written or read by the methods below.
        /// </summary>
        protected class FilteredTableOnPageMemento : NeitherNestedNorInternalDataMemento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {
            public string Filter;
            public string SearchColumn;
            public string SearchText;

            public Wo5MasterDetailFiltered.GridSelectionSettings GridSelection;

            #region SerialBits
            private const int HasFilter = 0x01;
            private const int HasSearchColumn = 0x02;
            private const int HasSearchText = 0x04;
            #endregion

            //Typ.-Ref. auf den Owner des Memnetos
            public override Type MementoOwnerType { get { return typeof(Wo5MasterDetailFiltered); } }

            /// <summary>
            /// Null and empty strings both count as absent. The search-text flag is always cleared,
            /// so SearchText is never written and therefore never read back.
            /// </summary>
            private BitVector32 GetSerializationContext()
            {
                BitVector32 rtn = new BitVector32();
                rtn[HasFilter] = !String.IsNullOrEmpty(Filter);
                rtn[HasSearchColumn] = !String.IsNullOrEmpty(SearchColumn);
                rtn[HasSearchText] = false;
                return rtn;
            }//meth

            /// <summary>
            /// Each string is written only when its flag is set, in the order filter, column, text.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 carryInfos = GetSerializationContext();
                writer.WriteOptimized(carryInfos);
                if (carryInfos[HasFilter])
                {
                    writer.WriteOptimized(Filter);
                }//if
                if (carryInfos[HasSearchColumn])
                {
                    writer.WriteOptimized(SearchColumn);
                }//if
                if (carryInfos[HasSearchText])
                {
                    writer.WriteOptimized(SearchText);
                }//if
            }//meth

            /// <summary>
            /// Fields whose flags are clear are not assigned, so they keep their prior values (null
            /// on a fresh instance).
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                BitVector32 carryInfos = reader.ReadOptimizedBitVector32();
                if (carryInfos[HasFilter])
                {
                    Filter = reader.ReadOptimizedString();
                }//if
                if (carryInfos[HasSearchColumn])
                {
                    SearchColumn = reader.ReadOptimizedString();
                }//if
                if (carryInfos[HasSearchText])
                {
                    SearchText = reader.ReadOptimizedString();
                }//if
            }//meth
        }//class
        #endregion

        #region GridSelectionSettingsIndex
        /// <summary>
        /// Captures a grid's current cell and its selected cells, rows and columns by position
        /// rather than by data key. A restore therefore targets the same positions even if rows
        /// were re-sorted or replaced.
        /// </summary>
        protected class GridSelectionSettingsIndex : GridSelectionSettings
        {
            Point[] SelectedCells;
            int[] SelectedRows;
            int[] SelectedColumns;

            Point CurrentCell;

            public GridSelectionSettingsIndex(DataGridView Grid)
                : base(Grid)
            {
                // Column in X and row in Y; CurrentCellAddress holds -1 when there is no current
                // cell.
                this.CurrentCell = Grid.CurrentCellAddress;

                this.SelectedCells = new Point[Grid.SelectedCells.Count];
                for (int CellIndex = 0; CellIndex < Grid.SelectedCells.Count; CellIndex++)
                {
                    DataGridViewCell Cell = Grid.SelectedCells[CellIndex];
                    // Stored as (column, row) so X and Y match the grid indexer used in
                    // RestoreSelection.
                    SelectedCells[CellIndex] = new Point(Cell.ColumnIndex, Cell.RowIndex);
                }//for

                this.SelectedRows = new int[Grid.SelectedRows.Count];
                for (int RowIndex = 0; RowIndex < Grid.SelectedRows.Count; RowIndex++)
                {
                    DataGridViewRow Row = Grid.SelectedRows[RowIndex];
                    SelectedRows[RowIndex] = Row.Index;
                }//for

                this.SelectedColumns = new int[Grid.SelectedColumns.Count];
                for (int ColumnIndex = 0; ColumnIndex < Grid.SelectedColumns.Count; ColumnIndex++)
                {
                    DataGridViewColumn Column = Grid.SelectedColumns[ColumnIndex];
                    SelectedColumns[ColumnIndex] = Column.Index;
                }//for
            }//cons

            /// <summary>
            /// No preparation is needed because every restore step works from the stored indices
            /// alone.
            /// </summary>
            protected override void InitRestore(DataGridView Grid)
            {
                return;
            }//meth

            /// <summary>
            /// Hands back the stored row index unchanged; no lookup by key is done.
            /// </summary>
            protected override int PrepareRestoreCurrentCell(DataGridView Grid)
            {
                return this.CurrentCell.Y;
            }//meth
            /// <summary>
            /// Sets the current cell only when both column and row lie inside the grid's present
            /// bounds; otherwise the current cell is cleared. For example, a saved cell (2, 7)
            /// against a grid with 5 rows gives a null current cell.
            /// </summary>
            protected override void RestoreCurrentCell(DataGridView Grid, int RowIndex)
            {
                if (this.CurrentCell.X > -1
                    && RowIndex > -1
                    && this.CurrentCell.X < Grid.Columns.Count
                    && RowIndex < Grid.Rows.Count)
                {
                    Grid.CurrentCell = Grid[this.CurrentCell.X, RowIndex];
                }//if
                else
                {
                    Grid.CurrentCell = null;
                }//if
            }//meth
            /// <summary>
            /// Returns the stored row indices; RestoreSelection receives this object back as its
            /// argument.
            /// </summary>
            protected override object PrepareRestoreSelection(DataGridView Grid)
            {
                return this.SelectedRows;
            }//meth
            /// <summary>
            /// Selects columns first, then rows from the passed array, then single cells. Only the
            /// upper bounds are checked, so indices past the grid's current size are skipped. Rows
            /// come from the argument, not from the field, so a different selection object changes
            /// which rows are selected.
            /// </summary>
            protected override void RestoreSelection(DataGridView Grid, object oSelectedRowIndexes)
            {
                int[] SelectedValues = (int[])oSelectedRowIndexes;

                foreach (var Column in SelectedColumns)
                {
                    if (Column < Grid.Columns.Count)
                    {
                        Grid.Columns[Column].Selected = true;
                    }//if
                }//foreach
                foreach (var Row in SelectedValues)
                {
                    if (Row < Grid.Rows.Count)
                    {
                        Grid.Rows[Row].Selected = true;
                    }//if
                }//foreach

                foreach (Point Cell in SelectedCells)
                {
                    if (Cell.X < Grid.Columns.Count && Cell.Y < Grid.Rows.Count)
                    {
                        Grid[Cell.X, Cell.Y].Selected = true;
                    }//if
                }//foreach
            }//meth
        }//class
        #endregion
    }//class
}//ns

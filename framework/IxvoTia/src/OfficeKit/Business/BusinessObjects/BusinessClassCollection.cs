/*
 * Presents the rows of a data table, through the binding source base, as business objects of one
 * type derived from BusinessClassBase. GetBOFromRow creates each row's business object on first
 * access and caches it in a hidden "__RowsBusinessObject" column added to the row's table, so
 * later reads return the same instance until Dispose clears the cache. For type description the
 * collection reports its own Sort property and events, plus those of the current row's business
 * object wrapped as forwarders, and GetForwardObject resolves those wrappers to the current
 * object. Sort values set while list-changed events are suspended are held back and applied when
 * events resume.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.Business.BusinessObjects
{
	#region BusinessClassCollection

	/// <summary>
	/// MetaContainer for one DataTable, that allows to manipulate the Table via BusinessClassBase Objects.
	/// </summary>
	public sealed class BusinessClassCollection :
		OKBindingSource,
		IBOList,
		IBusinessTypeDescriptor,
		IBusinessTypeDescriptorSources,
		IBusinessTypeDescriptorForward,
		IFastSerializeAsNull
	{
		/// <summary>
		/// This are sources called if this instance is a forwarder.
		/// </summary>
		private enum ForwardedTypes
		{
			/// <summary>
			/// The current Business Class object.
			/// </summary>
			Current = 0
		}

		/// <summary>
		/// Set once in the constructor and cleared by Dispose; GetBOFromRow passes it, together
		/// with DataSet, to CreateInstance to build each row's business object.
		/// </summary>
		private Type Type;
		private FastSerializableDataSet DataSet;
		private KeyValuePair<string, object> _DetailRelation;
		/// <summary>
		/// Created on the first type-description request by EnsureSources, then disposed and
		/// cleared by Dispose.
		/// </summary>
		private BusinessTypeDescriptor.BusinessAccessSources Sources;

		public BusinessClassCollection(Type BusinessClassType, FastSerializableDataSet ContainingDataSet)
		{
			// A null type throws ArgumentException, not ArgumentNullException. A type outside the
			// BusinessClassBase hierarchy is also rejected, because GetBOFromRow treats every
			// created instance as BusinessClassBase. The data set is not checked.
			if (BusinessClassType == null)
			{
				throw new ArgumentException("BusinessClassType can not be null!");
			}
			if (!BusinessClassType.IsSubclassOf(typeof(BusinessClassBase)))
			{
				throw new ArgumentException("BusinessClassType needs to be derived from BusinessClassBase!");
			}
			Type = BusinessClassType;
			DataSet = ContainingDataSet;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The field is copied and cleared before disposal, so it never refers to a
				// disposed object.
				BusinessTypeDescriptor.BusinessAccessSources storeSources = Sources;
				if (storeSources != null)
				{
					Sources = null;
					storeSources.Dispose();
				}
				// Items may be row views or plain rows. Only tables that already have the cache
				// column are read, because GetCachedBOFromRow would otherwise add the column
				// during disposal.
				foreach (object itemObject in this)
				{
					DataRowView rowView = itemObject as DataRowView;
					DataRow row = rowView != null ? rowView.Row : itemObject as DataRow;
					if (row != null && row.Table.Columns.Contains("__RowsBusinessObject"))
					{
						BusinessClassBase BO = GetCachedBOFromRow(row);
						if (BO != null)
						{
							BO.Dispose();
							// Clears the cache entry so the row no longer holds the disposed
							// object.
							SetBOCacheToRow(null, row);
						}
					}
				}
				DataSet = null;
				DetailRelation = new KeyValuePair<string, object>();
				Type = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Type of the BusinessClass that this instance is a MetaContainer for.
		/// </summary>
		public Type ListedType
		{
			get
			{
				return Type;
			}
		}

		/// <summary>
		/// Restricts content to child objects of specified parent.
		/// </summary>
		public KeyValuePair<string, object> DetailRelation
		{
			get
			{
				return _DetailRelation;
			}
			set
			{
				_DetailRelation = value;
			}
		}

		private void EnsureSources()
		{
			if (Sources == null)
			{
				Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateSources(this);
			}
		}

		#region IBusinessTypeDescriptor Members

		IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetProperties()
		{
			EnsureSources();
			return BusinessTypeDescriptor.GetProperties(Sources);
		}

		IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetDetailProperties()
		{
			EnsureSources();
			return BusinessTypeDescriptor.GetDetailProperties(Sources);
		}

		IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetChoiceProperties()
		{
			EnsureSources();
			return BusinessTypeDescriptor.GetChoiceProperties(Sources);
		}

		IBusinessEventAccessCollection IBusinessTypeDescriptor.GetEvents()
		{
			EnsureSources();
			return BusinessTypeDescriptor.GetEvents(Sources);
		}

		#endregion

		/// <summary>
		/// Sort description of the BindingSource.
		/// </summary>
		[BusinessLogicProperty]
		public string Sort
		{
			get
			{
				// While events are suspended, the getter reports the pending value, so a caller
				// reads back the sort it just set even though the base sort has not changed yet.
				if (IsEventSuspended && SuspendedSort != null)
				{
					return SuspendedSort;
				}
				else
				{
					return base.Sort;
				}
			}
			set
			{
				if (!IsEventSuspended)
				{
					base.Sort = value;
				}
				else
				{
					SuspendedSort = value;
				}
			}
		}

		private string SuspendedSort;
		/// <summary>
		/// The pending sort is applied only when this call ends the suspension: events were
		/// suspended before the call and are no longer suspended after it. The work runs in
		/// finally, so it also happens when the base resume throws. If setting the sort fails,
		/// bindings are reset without a metadata change and the sort is tried again, then reset
		/// with a metadata change and tried a last time, and that last exception propagates.
		/// SuspendedSort is cleared in every case.
		/// </summary>
		public override void ResumeListChangedEvents()
		{
			bool WasSuspended = IsEventSuspended;

			try
			{
				base.ResumeListChangedEvents();
			}
			finally
			{
				if (!IsEventSuspended && WasSuspended && SuspendedSort != null)
				{
					try
					{
						base.Sort = SuspendedSort;
					}
					catch (Exception)
					{
						base.ResetBindings(false);
						try
						{
							base.Sort = SuspendedSort;
						}
						catch (Exception)
						{
							base.ResetBindings(true);
							base.Sort = SuspendedSort;
						}
					}
					finally
					{
						SuspendedSort = null;
					}
				}
			}
		}

		#region Forwarders

		/// <summary>
		/// Sort comes first, followed by each property of the current row's business object wrapped
		/// as a forwarder. When no row is current, AddNew creates a temporary row so that a
		/// business object can be inspected, and that row is removed again afterwards.
		/// </summary>
		PropertyInfo[] IBusinessTypeDescriptorSources.GetProperties()
		{
			List<PropertyInfo> ret = new List<PropertyInfo>();

			ret.Add(GetType().GetProperty("Sort"));

			bool AddedInvalid = false;
			DataRowView currentRow = (DataRowView)(base.Current);
			if (currentRow == null)
			{
				currentRow = AddNew() as DataRowView;
				AddedInvalid = true;
			}
			foreach (PropertyInfo Property in ((IBusinessTypeDescriptorSources)(GetBOFromRow(currentRow.Row))).GetProperties())
			{
				ret.Add(new ForwardingPropertyInfo(Property, (int)ForwardedTypes.Current));
			}
			if (AddedInvalid)
			{
				base.Remove(currentRow);
			}

			return ret.ToArray();
		}

		/// <summary>
		/// No per-property events are reported, whatever properties are passed.
		/// </summary>
		EventInfo[] IBusinessTypeDescriptorSources.GetPropertyEvents(IBusinessPropertyAccessCollection Properties)
		{
			return new EventInfo[0];
		}

		/// <summary>
		/// Works like GetProperties: the collection's own public events come first, then the
		/// current business object's events wrapped as forwarders, using a temporary row when none
		/// is current.
		/// </summary>
		EventInfo[] IBusinessTypeDescriptorSources.GetObjectEvents()
		{
			List<EventInfo> ret = new List<EventInfo>();

			ret.AddRange(GetType().GetEvents());

			bool AddedInvalid = false;
			DataRowView currentRow = (DataRowView)(base.Current);
			if (currentRow == null)
			{
				currentRow = AddNew() as DataRowView;
				AddedInvalid = true;
			}
			foreach (EventInfo Property in ((IBusinessTypeDescriptorSources)(GetBOFromRow(currentRow.Row))).GetObjectEvents())
			{
				ret.Add(new ForwardingEventInfo(Property, (int)ForwardedTypes.Current));
			}
			if (AddedInvalid)
			{
				base.Remove(currentRow);
			}

			return ret.ToArray();
		}

		/// <summary>
		/// Returns the current row's business object only for the Current index while a row is
		/// selected. It returns null when Position is -1 or the index is unknown.
		/// </summary>
		object IBusinessTypeDescriptorForward.GetForwardObject(int index)
		{
			if (index == (int)ForwardedTypes.Current)
			{
				if (base.Position != -1)
				{
					return GetBOFromRow(((DataRowView)(base.Current)).Row);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns each forward source that implements the interface. A null source fails the type
		/// test and is left out.
		/// </summary>
		List<Interface> IBusinessTypeDescriptorForward.TestForInterface<Interface>()
		{
			List<Interface> ret = new List<Interface>();

			foreach (ForwardedTypes ForwardType in Enum.GetValues(typeof(ForwardedTypes)))
			{
				object Test = ((IBusinessTypeDescriptorForward)this).GetForwardObject((int)ForwardType);
				if (Test is Interface)
				{
					ret.Add((Interface)Test);
				}
			}

			return ret;
		}

		#endregion

		public IBOList BOs
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// The index is a position in this bound list, which can differ from the row's position in
		/// its table.
		/// </summary>
		BusinessClassBase IBOList.this[int index]
		{
			get
			{
				DataRow Row = ((DataRowView)(this[index])).Row;
				return GetBOFromRow(Row);
			}
		}

		/// <summary>
		/// The first call adds the cache column to the table, changing its schema. The result is
		/// null when the row has no cached object yet.
		/// </summary>
		private BusinessClassBase GetCachedBOFromRow(DataRow Row)
		{
			if (!Row.Table.Columns.Contains("__RowsBusinessObject"))
			{
				Row.Table.Columns.Add("__RowsBusinessObject", typeof(BusinessClassBase));
			}
			return Row["__RowsBusinessObject"] as BusinessClassBase;
		}
		/// <summary>
		/// Writing the cache column counts as an edit. A row that goes from Unchanged to Modified
		/// is accepted again so that caching does not mark it dirty. Rows that were already Added
		/// or Modified keep their state.
		/// </summary>
		private void SetBOCacheToRow(BusinessClassBase BO, DataRow Row)
		{
			DataRowState oldState = Row.RowState;
			Row["__RowsBusinessObject"] = BO;
			//insert operation seems to set RowState to modified on insert:
			//let's just hope there's no viable case where this is the desired state...
			if (oldState == DataRowState.Unchanged && Row.RowState == DataRowState.Modified)
			{
				Row.AcceptChanges();
			}
		}

		/// <summary>
		/// CreateInstance receives the row's index within its table rather than its position in
		/// this list, so sorting or filtering here does not change which row it binds to.
		/// </summary>
		private BusinessClassBase GetBOFromRow(DataRow Row)
		{
			BusinessClassBase BO = GetCachedBOFromRow(Row);
			if (BO == null)
			{
				BO = BusinessClassBase.CreateInstance(Type, DataSet, Row.Table.Rows.IndexOf(Row));
				SetBOCacheToRow(BO, Row);
			}
			return BO;
		}

		/// <summary>
		/// DataTableInBindingSourceTools handles the new item before the base implementation runs.
		/// </summary>
		protected override void OnAddingNew(AddingNewEventArgs e)
		{
			DataTableInBindingSourceTools.AddingNewHandler(this, e);

			base.OnAddingNew(e);
		}
	}
	#endregion
}

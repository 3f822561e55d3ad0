/*
 * Debug support for business logic. BL_DEBUG passes property reads and writes straight through to
 * the access objects and keeps a per-thread stack of Context entries, each of which describes a
 * source or target for display. DataSetStateChange_Watcher hooks every change event of a DataTable
 * and throws as soon as the column collection changes or the table is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace IxvoTia.OfficeKit.Business.DebugHelpers
{
    public static class BL_DEBUG
    {
        /// <summary>
        /// ThreadStatic gives each thread its own stack; such fields start null on every thread,
        /// hence the lazy creation in the getter rather than an initializer.
        /// </summary>
        [ThreadStatic]
        static Stack<Context> _ContextStack;

        public static Stack<Context> ContextStack
        {
            get
            {
                if (_ContextStack == null)
                {
                    _ContextStack = new Stack<Context>();
                }
                return _ContextStack;
            }
        }
        public static Context CurrentContext
        {
            get
            {
                // Top of this thread's stack, or null when the stack is empty.
                return ContextStack.Count > 0 ? ContextStack.Peek() : null;
            }
        }


        public static object GetValue(IPropertyAccessGetSetValue Source, object optional = null)
        {
            return GetValue((IPropertyAccessGetValue)Source,optional);
        }

        /// <summary>
        /// Passes the read straight through to the access object.
        /// </summary>
        public static object GetValue(IPropertyAccessGetValue Source, object optional = null)
        {
            return Source.Value;
        }

        public static object SetValue(IPropertyAccessGetSetValue Target, object Value, object optional = null)
        {
            return SetValue((IPropertyAccessSetValue)Target, Value, optional);
        }

        public static object SetValue(IPropertyAccessSetValue Target, object Value, object optional = null)
        {
            // Returns the value of the assignment, which is Value itself.
            return Target.Value = Value;
        }
    }

    /// <summary>
    /// Describes one access for display; each instance is built with either a source or a target.
    /// </summary>
    public sealed class Context
    {
        private object optional;
        private IPropertyAccessGetValue Source;
        private IPropertyAccessSetValue Target;

        public Context(IPropertyAccessGetValue Source, object optional)
        {
            this.Source = Source;
            this.optional = optional;
        }

        public Context(IPropertyAccessSetValue Target, object optional)
        {
            this.Target = Target;
            this.optional = optional;
        }

        public override string ToString()
        {
            string TargetOrSource;
            object pAccessObject;
            
            // Source wins when it is set; a null Source labels the entry as Target. Example: with
            // Source X and optional Y the text is "Source: X", a line break, then "-Y".
            if (Source == null)
            {
                TargetOrSource = "Target";
                pAccessObject = Target;
            }
            else
            {
                TargetOrSource = "Source";
                pAccessObject = Source;
            }
            return string.Format("{1}: {2}{0}-{3}", Environment.NewLine, TargetOrSource, pAccessObject, optional);
        }

    }

    public class DataSetStateChange_Watcher
    {
        DataTable Table;

        /// <summary>
        /// Subscribes to every change event of the table; nothing unsubscribes, so the table keeps
        /// this watcher alive.
        /// </summary>
        public DataSetStateChange_Watcher(DataTable Table)
        {
            this.Table = Table;
            this.Table.ColumnChanged += new DataColumnChangeEventHandler(Table_ColumnChanged);
            this.Table.ColumnChanging += new DataColumnChangeEventHandler(Table_ColumnChanging);
            this.Table.RowChanged += new DataRowChangeEventHandler(Table_RowChanged);
            this.Table.RowChanging += new DataRowChangeEventHandler(Table_RowChanging);
            this.Table.RowDeleted += new DataRowChangeEventHandler(Table_RowDeleted);
            this.Table.RowDeleting += new DataRowChangeEventHandler(Table_RowDeleting);
            this.Table.TableNewRow += new DataTableNewRowEventHandler(Table_TableNewRow);
            this.Table.TableCleared += new DataTableClearEventHandler(Table_TableCleared);
            this.Table.TableClearing += new DataTableClearEventHandler(Table_TableClearing);
            this.Table.Columns.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(Columns_CollectionChanged);
        }

        /// <summary>
        /// Any add or remove of a column throws inside the collection's change notification.
        /// </summary>
        private void Columns_CollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            throw new Exception("Column Collection should never change!!.");
        }

        private void Table_TableCleared(object sender, DataTableClearEventArgs e)
        {
            throw new Exception("Table should never be cleared!");
        }

        private void Table_TableClearing(object sender, DataTableClearEventArgs e)
        {
            // Clearing throws from TableClearing, so Clear fails as soon as it starts.
            throw new Exception("Table should never be cleared!");
        }

        private void Table_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
         
        }

        private void Table_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
               
        }

        private void Table_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            
        }

        private void Table_RowChanging(object sender, DataRowChangeEventArgs e)
        {
            
        }

        private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            
        }

        private void Table_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            
        }

        private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            
        }



        /// <summary>
        /// Lists the row's value for every DataRowVersion as &lt;Version:value&gt;. A version the
        /// row lacks throws, and the exception message is written after the already opened
        /// "&lt;Version:". For an unchanged row only Proposed is missing:
        /// &lt;Original:5&gt;&lt;Current:5&gt;&lt;Proposed:message&gt;&lt;Default:5&gt;.
        /// </summary>
        string ItemVersions(DataRow Row, DataColumn Column)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object en in Enum.GetValues(typeof(DataRowVersion)))
            {
                try
                {
                    DataRowVersion v = (DataRowVersion)en;
                    sb.Append("<");
                    sb.Append(v.ToString());
                    sb.Append(":");
                    sb.Append(Row[Column, v].ToString());
                    sb.Append(">");
                }
                catch (Exception ex2)
                {
                    sb.Append(ex2.Message);
                    sb.Append(">");
                }
            }
            return sb.ToString();
        }
    }
}

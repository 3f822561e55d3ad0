/*
 * Wraps a late-bound record set object so that callers get typed C# members instead of raw
 * reflection calls. Every member forwards to the wrapped object through Type.InvokeMember, using a
 * fixed member name and passing its own arguments in declared order as an object array. Each
 * member then converts the untyped reply: object replies become new Record or RecordSet wrappers,
 * or null when the reply is null, while Boolean and integer replies are turned into text and
 * parsed back. Construction hands the wrapped object to a Finalizer and registers the wrapper in
 * the shared ObjectRefList, and both Dispose and the destructor call that Finalizer's Dispose.
 * Enumeration is handed to RecordSetEnum, which receives this wrapper by reference.
 */
using System;
using System.Diagnostics;
using System.Collections;

using System.Windows.Forms;
using System.Resources;

using System.Reflection;
using System.Reflection.Emit;


namespace evrilix.cRM.COM
{
  /// <summary>
  /// Instances can only be created inside this assembly because the constructor is internal, for
  /// example by DialogSelectRecordMultiple below. The wrapped object is assigned once in the
  /// constructor and nothing in this class reassigns it, so every member works against the same
  /// target for the whole life of the wrapper.
  /// </summary>
  public class RecordSet : IDisposable, IEnumerable
  {
    /// <summary>
    /// The late-bound target of every call. Members dereference it without a check, so if it is
    /// null each of them throws NullReferenceException before any call is made. IsNull lets callers
    /// test for this first.
    /// </summary>
    private object recordSet = null;
    /// <summary>
    /// Created from the wrapped object in the constructor. Dispose and the destructor work only
    /// through this field and never touch recordSet directly.
    /// </summary>
    private Finalizer finalizer;

    /// <summary>
    /// Steps run in this order: store the object, build its Finalizer from the stored field, then
    /// register the fully set-up wrapper in ObjectRefList.Instance. A null argument is accepted
    /// here, and the problem only shows up when a member is used later. Every construction,
    /// including the ones done by DialogSelectRecordMultiple, adds another entry to the shared
    /// list.
    /// </summary>
    internal RecordSet(object recordSet)
    {
      this.recordSet = recordSet;

      finalizer = new Finalizer(this.recordSet);

      ObjectRefList.Instance.Add(this);

      // Goes only to the configured trace listeners and has no effect on behaviour.
      Trace.WriteLine(">>>>>>>>>>> Creating RecordSet!");
    }

    /// <summary>
    /// Runs on the finalizer thread when the wrapper is collected and reuses Dispose, so the
    /// Finalizer.Dispose path runs even if the caller never disposed. Dispose does not suppress
    /// finalization, so a wrapper that was already disposed still reaches this and passes the call
    /// on again.
    /// </summary>
    ~RecordSet()
    {
      Dispose();
    }

    /// <summary>
    /// Leaves both fields set. Repeated calls are each passed on to Finalizer.Dispose, IsNull still
    /// returns false afterwards, and the other members still call into recordSet.
    /// </summary>
    public void Dispose()
    {
      Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) RecordSet!");

      // The check covers a finalizer field that was never assigned. That happens when the
      // Finalizer constructor throws: the partly built wrapper can still be finalized, and its
      // destructor reaches this point.
      if (finalizer != null)
      {
        finalizer.Dispose();
      }
    }



    /// <summary>
    /// Tests only the reference held by this wrapper. It does not tell whether the wrapped object
    /// is still usable after Dispose.
    /// </summary>
    public bool IsNull()
    {
      return recordSet == null;
    }
    /// <summary>
    /// Although this is exposed as a property, the target member is called with
    /// BindingFlags.InvokeMethod rather than GetProperty, as in the other two Current* getters.
    /// Changing the flag changes how the member is looked up on the target.
    /// </summary>
    public Record CurrentRecord
    {
      get
      {

        object result;
        // A null args array invokes the member with no arguments. Errors raised inside the target
        // come back wrapped in TargetInvocationException, and a name the target lacks gives
        // MissingMethodException.
        result = this.recordSet.GetType().InvokeMember("CurrentRecord", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
        // A null reply is returned as null, so callers must check before use. Any other reply gets
        // a new Record, so two reads never return the same Record instance.
        if ((result != null))
        {
          return new Record(result);
        }
        return null;

      }
    }
    /// <summary>
    /// Same flow as CurrentRecord under a different member name. Each read calls the target again
    /// and returns a new Record or null.
    /// </summary>
    public Record CurrentRecordBuffered
    {
      get
      {

        object result;
        result = this.recordSet.GetType().InvokeMember("CurrentRecordBuffered", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
        if ((result != null))
        {
          return new Record(result);
        }
        return null;

      }
    }
    /// <summary>
    /// Same flow as CurrentRecord and CurrentRecordBuffered. Nothing is cached, so every access is
    /// a fresh late-bound call.
    /// </summary>
    public Record CurrentRecordSynchronized
    {
      get
      {

        object result;
        result = this.recordSet.GetType().InvokeMember("CurrentRecordSynchronized", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
        if ((result != null))
        {
          return new Record(result);
        }
        return null;

      }
    }
    /// <summary>
    /// Read with GetProperty. The reply is converted through its text, so an integer reply of 42
    /// becomes "42" and then 42L. A null reply throws NullReferenceException at ToString, and text
    /// that is not an integer throws FormatException.
    /// </summary>
    public Int64 RecCount
    {
      get
      {

        object result;
        result = this.recordSet.GetType().InvokeMember("RecCount", System.Reflection.BindingFlags.GetProperty, null, this.recordSet, null);
        return Int64.Parse(result.ToString());

      }
    }
    /// <summary>
    /// Reads like RecCount does, through text into Int64. Writes go through SetProperty with a
    /// single argument.
    /// </summary>
    public Int64 SortOrder
    {
      get
      {

        object result;
        result = this.recordSet.GetType().InvokeMember("SortOrder", System.Reflection.BindingFlags.GetProperty, null, this.recordSet, null);
        return Int64.Parse(result.ToString());

      }
      // The value is boxed as a 64-bit integer in a one-element array, and the target receives it
      // in that form because no narrowing is done here.
      set
      {

        object[] paramArg;
        paramArg = new object[] {
                        value};
        this.recordSet.GetType().InvokeMember("SortOrder", System.Reflection.BindingFlags.SetProperty, null, this.recordSet, paramArg);

      }
    }
    /// <summary>
    /// Returns the reply's text unchanged. A null reply throws instead of producing null or an
    /// empty string.
    /// </summary>
    public string ViewName
    {
      get
      {

        object result;
        result = this.recordSet.GetType().InvokeMember("ViewName", System.Reflection.BindingFlags.GetProperty, null, this.recordSet, null);
        return result.ToString();

      }
    }
    public bool HasMultipleRecords
    {
      get
      {

        object result;
        result = this.recordSet.GetType().InvokeMember("HasMultipleRecords", System.Reflection.BindingFlags.GetProperty, null, this.recordSet, null);
        // bool.Parse accepts the "True" or "False" text that a Boolean reply's ToString gives, in
        // any letter case. A numeric reply such as 0 or -1 would throw FormatException, and a null
        // reply would throw NullReferenceException.
        return bool.Parse(result.ToString());

      }
    }

    /// <summary>
    /// Invoke, then bool.Parse on the reply's text: every bool-returning method below follows this
    /// pattern. The result is only what the target reports, and no method here checks or retries
    /// when it is false.
    /// </summary>
    public bool DeleteAllRecords()
    {
      object result;
      result = this.recordSet.GetType().InvokeMember("DeleteAllRecords", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// The four DialogEditFormula overloads send only the arguments they take, from two to five in
    /// declared order, and add no defaults of their own, so the target sees a different argument
    /// count for each overload. The reply's text is returned, and a null reply throws
    /// NullReferenceException.
    /// </summary>
    public string DialogEditFormula(string title, string formula)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        formula};

      result = this.recordSet.GetType().InvokeMember("DialogEditFormula", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    /// <summary>
    /// Adds useRealData as the third argument and otherwise matches the two-argument form.
    /// </summary>
    public string DialogEditFormula(string title, string formula, bool useRealData)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        formula,
                        useRealData};

      result = this.recordSet.GetType().InvokeMember("DialogEditFormula", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    /// <summary>
    /// allowedResultTypes goes across as a boxed Int64 and is not narrowed to a smaller integer
    /// type.
    /// </summary>
    public string DialogEditFormula(string title, string formula, bool useRealData, Int64 allowedResultTypes)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        formula,
                        useRealData,
                        allowedResultTypes};

      result = this.recordSet.GetType().InvokeMember("DialogEditFormula", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    /// <summary>
    /// parentHandle is sent as a boxed IntPtr, and this wrapper does not check that it refers to a
    /// live window.
    /// </summary>
    public string DialogEditFormula(string title, string formula, bool useRealData, Int64 allowedResultTypes, IntPtr parentHandle)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        formula,
                        useRealData,
                        allowedResultTypes,
                        parentHandle};

      result = this.recordSet.GetType().InvokeMember("DialogEditFormula", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }

    /// <summary>
    /// DialogFilterAssistant, DialogFilterGeneral and DialogFilterSQLQuery share one shape. Each
    /// always sends title and filterStmntFile, optionally followed by disableAskString and then
    /// parentHandle, and returns the reply's text.
    /// </summary>
    public string DialogFilterAssistant(string title, string filterStmntFile)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile};

      result = this.recordSet.GetType().InvokeMember("DialogFilterAssistant", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    public string DialogFilterAssistant(string title, string filterStmntFile, bool disableAskString)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile,
                        disableAskString};

      result = this.recordSet.GetType().InvokeMember("DialogFilterAssistant", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    /// <summary>
    /// The longest overload. Because arguments are positional, parentHandle must stay fourth in the
    /// array.
    /// </summary>
    public string DialogFilterAssistant(string title, string filterStmntFile, bool disableAskString, IntPtr parentHandle)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile,
                        disableAskString,
                        parentHandle};

      result = this.recordSet.GetType().InvokeMember("DialogFilterAssistant", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }

    /// <summary>
    /// Same argument order and reply handling as DialogFilterAssistant under a different member
    /// name.
    /// </summary>
    public string DialogFilterGeneral(string title, string filterStmntFile)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile};

      result = this.recordSet.GetType().InvokeMember("DialogFilterGeneral", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    public string DialogFilterGeneral(string title, string filterStmntFile, bool disableAskString)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile,
                        disableAskString};

      result = this.recordSet.GetType().InvokeMember("DialogFilterGeneral", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    public string DialogFilterGeneral(string title, string filterStmntFile, bool disableAskString, IntPtr parentHandle)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile,
                        disableAskString,
                        parentHandle};

      result = this.recordSet.GetType().InvokeMember("DialogFilterGeneral", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }

    /// <summary>
    /// Same argument order and reply handling as the other two filter dialogs.
    /// </summary>
    public string DialogFilterSQLQuery(string title, string filterStmntFile)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile};

      result = this.recordSet.GetType().InvokeMember("DialogFilterSQLQuery", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    public string DialogFilterSQLQuery(string title, string filterStmntFile, bool disableAskString)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile,
                        disableAskString};

      result = this.recordSet.GetType().InvokeMember("DialogFilterSQLQuery", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }
    public string DialogFilterSQLQuery(string title, string filterStmntFile, bool disableAskString, IntPtr parentHandle)
    {
      Object result;
      object[] paramArg;
      paramArg = new object[] {
                        title,
                        filterStmntFile,
                        disableAskString,
                        parentHandle};

      result = this.recordSet.GetType().InvokeMember("DialogFilterSQLQuery", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return result.ToString();
    }

    /// <summary>
    /// Returns null when the target replies null, so callers must handle a null result. Any other
    /// reply is wrapped in a new Record.
    /// </summary>
    public Record DialogSelectRecord(string windowTitle)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        windowTitle};

      result = this.recordSet.GetType().InvokeMember("DialogSelectRecord", System.Reflection.BindingFlags.InvokeMethod,  null, this.recordSet, paramArg);

      Record record = null;
      if (result != null)
      {
        record = new Record(result);
      }
      return record;
    }
    /// <summary>
    /// Inserts allowUserDefinedSortOrder after the title. The null-or-Record handling is the same.
    /// </summary>
    public Record DialogSelectRecord(string windowTitle, bool allowUserDefinedSortOrder)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        windowTitle,
                        allowUserDefinedSortOrder};

      result = this.recordSet.GetType().InvokeMember("DialogSelectRecord", System.Reflection.BindingFlags.InvokeMethod,  null, this.recordSet, paramArg);

      Record record = null;
      if (result != null)
      {
        record = new Record(result);
      }
      return record;
    }
    /// <summary>
    /// parentHandle is appended third as a boxed IntPtr.
    /// </summary>
    public Record DialogSelectRecord(string windowTitle, bool allowUserDefinedSortOrder, IntPtr parentHandle)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        windowTitle,
                        allowUserDefinedSortOrder,
                        parentHandle};

      result = this.recordSet.GetType().InvokeMember("DialogSelectRecord", System.Reflection.BindingFlags.InvokeMethod,  null, this.recordSet, paramArg);

      Record record = null;
      if (result != null)
      {
        record = new Record(result);
      }
      return record;
    }

    /// <summary>
    /// Wraps a non-null reply in a new RecordSet through the internal constructor. The returned set
    /// gets its own Finalizer and its own ObjectRefList entry, separate from this wrapper, and is
    /// disposed independently of it.
    /// </summary>
    public RecordSet DialogSelectRecordMultiple(string windowTitle)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        windowTitle};

      result = this.recordSet.GetType().InvokeMember("DialogSelectRecordMultiple", System.Reflection.BindingFlags.InvokeMethod,  null, this.recordSet, paramArg);

      // This local hides the recordSet field. The call above uses this.recordSet explicitly, so
      // renaming either name needs care to keep the target correct.
      RecordSet recordSet = null;
      if (result != null)
      {
        recordSet = new RecordSet(result);
      }
      return recordSet;
    }
    /// <summary>
    /// Same as the one-argument form with allowUserDefinedSortOrder added second.
    /// </summary>
    public RecordSet DialogSelectRecordMultiple(string windowTitle, bool allowUserDefinedSortOrder)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        windowTitle,
                        allowUserDefinedSortOrder};

      result = this.recordSet.GetType().InvokeMember("DialogSelectRecordMultiple", System.Reflection.BindingFlags.InvokeMethod,  null, this.recordSet, paramArg);

      RecordSet recordSet = null;
      if (result != null)
      {
        recordSet = new RecordSet(result);
      }
      return recordSet;
    }
    /// <summary>
    /// Three-argument form. The new RecordSet is created only for a non-null reply.
    /// </summary>
    public RecordSet DialogSelectRecordMultiple(string windowTitle, bool allowUserDefinedSortOrder, IntPtr parentHandle)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        windowTitle,
                        allowUserDefinedSortOrder,
                        parentHandle};

      result = this.recordSet.GetType().InvokeMember("DialogSelectRecordMultiple", System.Reflection.BindingFlags.InvokeMethod,  null, this.recordSet, paramArg);

      RecordSet recordSet = null;
      if (result != null)
      {
        recordSet = new RecordSet(result);
      }
      return recordSet;
    }

    /// <summary>
    /// Name is passed on unchanged, and the Boolean reply is parsed from text as in
    /// DeleteAllRecords.
    /// </summary>
    public bool ExecuteInstantReportByName(string Name)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        Name};

      result = this.recordSet.GetType().InvokeMember("ExecuteInstantReportByName", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    /// <summary>
    /// Export, Import and Synchronize each send a single format string and parse a Boolean reply.
    /// The format is not checked here.
    /// </summary>
    public bool Export(string format)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        format};

      result = this.recordSet.GetType().InvokeMember("Export", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// The shorter overload leaves useCurrentQuery out of the array entirely instead of sending
    /// false, so the target receives two arguments rather than three.
    /// </summary>
    public bool FindRecordByEmail(string email, bool reduceMail)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        email,
                        reduceMail};

      result = this.recordSet.GetType().InvokeMember("FindRecordByEmail", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByEmail(string email, bool reduceMail, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        email,
                        reduceMail,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("FindRecordByEmail", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Same overload pattern as FindRecordByEmail: the three-argument form alone sends
    /// useCurrentQuery.
    /// </summary>
    public bool FindRecordByPhoneNumber(string phoneNo, bool reducePhoneNo)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        phoneNo,
                        reducePhoneNo};

      result = this.recordSet.GetType().InvokeMember("FindRecordByPhoneNumber", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByPhoneNumber(string phoneNo, bool reducePhoneNo, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        phoneNo,
                        reducePhoneNo,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("FindRecordByPhoneNumber", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Single argument, Boolean reply parsed from text.
    /// </summary>
    public bool Import(string format)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        format};

      result = this.recordSet.GetType().InvokeMember("Import", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// The Move methods take no arguments and return the parsed Boolean reply. This wrapper keeps
    /// no position or cached record of its own, so CurrentRecord must be read again after a move to
    /// get a Record for the new position.
    /// </summary>
    public bool MoveFirst()
    {
      object result;
      result = this.recordSet.GetType().InvokeMember("MoveFirst", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
      return bool.Parse(result.ToString());
    }

    public bool MoveLast()
    {
      object result;
      result = this.recordSet.GetType().InvokeMember("MoveLast", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Callers looping with this must stop on false. A reply that is not Boolean text throws
    /// FormatException instead of returning false.
    /// </summary>
    public bool MoveNext()
    {
      object result;
      result = this.recordSet.GetType().InvokeMember("MoveNext", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
      return bool.Parse(result.ToString());
    }

    public bool MovePrevious()
    {
      object result;
      result = this.recordSet.GetType().InvokeMember("MovePrevious", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Like CurrentRecord, a null reply gives null and any other reply gives a new Record.
    /// </summary>
    public Record NewRecord()
    {
      Record record = null;
      object result;
      result = this.recordSet.GetType().InvokeMember("NewRecord", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, null);
      if ((result != null))
      {
        record = new Record(result);
      }

      return record;
    }

    /// <summary>
    /// This five-argument form still sends six arguments, with true in the UseModalPreviewWindow
    /// slot, so it behaves like the six-argument overload called with true. PrintLabel and
    /// PrintReport follow the same pattern.
    /// </summary>
    public bool PrintCard(string media, string fileName, bool silent, bool range, string outputFileName)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {media, fileName, silent, range, outputFileName, true};
      result = this.recordSet.GetType().InvokeMember("PrintCard", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    /// <summary>
    /// Passes the caller's UseModalPreviewWindow as the sixth argument. Otherwise it is identical
    /// to the overload above.
    /// </summary>
    public bool PrintCard(string media, string fileName, bool silent, bool range, string outputFileName, bool UseModalPreviewWindow)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] { media, fileName, silent, range, outputFileName, UseModalPreviewWindow };
      result = this.recordSet.GetType().InvokeMember("PrintCard", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    /// <summary>
    /// Same six-argument array as PrintCard, with the last slot fixed to true.
    /// </summary>
    public bool PrintLabel(string media, string fileName, bool silent, bool range, string outputFileName)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] { media, fileName, silent, range, outputFileName, true };
      result = this.recordSet.GetType().InvokeMember("PrintLabel", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool PrintLabel(string media, string fileName, bool silent, bool range, string outputFileName, bool UseModalPreviewWindow)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] { media, fileName, silent, range, outputFileName, UseModalPreviewWindow };
      result = this.recordSet.GetType().InvokeMember("PrintLabel", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    /// <summary>
    /// Same six-argument array as PrintCard, with the last slot fixed to true.
    /// </summary>
    public bool PrintReport(string media, string fileName, bool silent, bool range, string outputFileName)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] { media, fileName, silent, range, outputFileName, true };
      result = this.recordSet.GetType().InvokeMember("PrintReport", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool PrintReport(string media, string fileName, bool silent, bool range, string outputFileName, bool UseModalPreviewWindow)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] { media, fileName, silent, range, outputFileName, UseModalPreviewWindow };
      result = this.recordSet.GetType().InvokeMember("PrintReport", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Unlike RecCount, this is a method call with one argument. Its reply is turned into Int64 the
    /// same way, through its text.
    /// </summary>
    public Int64 RecCountWithoutGeoCoordinates(string aliasName)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        aliasName};

      result = this.recordSet.GetType().InvokeMember("RecCountWithoutGeoCoordinates", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return Int64.Parse(result.ToString());
    }

    /// <summary>
    /// Sends the name only and parses the Boolean reply.
    /// </summary>
    public bool RelationalAppend(string name)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        name};

      result = this.recordSet.GetType().InvokeMember("RelationalAppend", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Sends the object held in the Relation's relation field, not the Relation wrapper itself. A
    /// null relation throws NullReferenceException while the array is built, before any call is
    /// made.
    /// </summary>
    public bool RelationalAppendDirect(Relation relation, string parameter)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        relation.relation,
                        parameter};

      result = this.recordSet.GetType().InvokeMember("RelationalAppendDirect", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Both paths are passed on as given. Only the Boolean reply comes back, so no further detail
    /// of the outcome reaches the caller.
    /// </summary>
    public bool SendBulkMail(string templatePath, string errorTagFilePath)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        templatePath,
                        errorTagFilePath};

      result = this.recordSet.GetType().InvokeMember("SendBulkMail", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// The four-argument overload appends files, and this one does not send that argument at all.
    /// </summary>
    public bool SendMailDialog(string address, string subject, string contents)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        address,
                        subject,
                        contents};

      result = this.recordSet.GetType().InvokeMember("SendMailDialog", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool SendMailDialog(string address, string subject, string contents, string files)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        address,
                        subject,
                        contents,
                        files};

      result = this.recordSet.GetType().InvokeMember("SendMailDialog", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// showDialog is typed and boxed as Int64 rather than bool, so the target receives an integer
    /// in the fifth position.
    /// </summary>
    public bool SendMAPIMail(string address, string subject, string contents, string files, Int64 showDialog)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        address,
                        subject,
                        contents,
                        files,
                        showDialog};

      result = this.recordSet.GetType().InvokeMember("SendMAPIMail", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// SetFilter and the SetFilter* methods below share one rule: in each pair, the shorter
    /// overload leaves useCurrentQuery out of the array and does not send a default value.
    /// </summary>
    public bool SetFilter(string filterContents)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        filterContents};

      result = this.recordSet.GetType().InvokeMember("SetFilter", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool SetFilter(string filterContents, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        filterContents,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("SetFilter", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// searchType and caseSensitive are both sent as boxed Int64 values, in that order after
    /// filterContents.
    /// </summary>
    public bool SetFilterByCurrentSortOrder(string filterContents, Int64 searchType, Int64 caseSensitive)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        filterContents,
                        searchType,
                        caseSensitive};

      result = this.recordSet.GetType().InvokeMember("SetFilterByCurrentSortOrder", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool SetFilterByCurrentSortOrder(string filterContents, Int64 searchType, Int64 caseSensitive, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        filterContents,
                        searchType,
                        caseSensitive,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("SetFilterByCurrentSortOrder", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// fieldName comes first, then contents and the two Int64 options. The five-argument overload
    /// adds useCurrentQuery last.
    /// </summary>
    public bool SetFilterByFieldName(string fieldName, string contents, Int64 searchType, Int64 caseSensitive)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        fieldName,
                        contents,
                        searchType,
                        caseSensitive};

      result = this.recordSet.GetType().InvokeMember("SetFilterByFieldName", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool SetFilterByFieldName(string fieldName, string contents, Int64 searchType, Int64 caseSensitive, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        fieldName,
                        contents,
                        searchType,
                        caseSensitive,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("SetFilterByFieldName", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Seven positional arguments are sent in declared order. Several share a type, so reordering
    /// the parameters here would silently give the target swapped values.
    /// </summary>
    public bool SetFilterByGeo(Int64 geoFilterType, Int64 filterOperation, Int64 uncodedRecordAction, Int64 multipleResultAction, string aliasName, string address, Int64 distance)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        geoFilterType,
                        filterOperation,
                        uncodedRecordAction,
                        multipleResultAction,
                        aliasName,
                        address,
                        distance};

      result = this.recordSet.GetType().InvokeMember("SetFilterByGeo", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    /// <summary>
    /// Same seven arguments with useCurrentQuery appended as the eighth.
    /// </summary>
    public bool SetFilterByGeo(Int64 geoFilterType, Int64 filterOperation, Int64 uncodedRecordAction, Int64 multipleResultAction, string aliasName, string address, Int64 distance, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        geoFilterType,
                        filterOperation,
                        uncodedRecordAction,
                        multipleResultAction,
                        aliasName,
                        address,
                        distance,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("SetFilterByGeo", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Sends the name only. The overload below adds useCurrentQuery.
    /// </summary>
    public bool SetFilterByName(string name)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        name};

      result = this.recordSet.GetType().InvokeMember("SetFilterByName", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool SetFilterByName(string name, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        name,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("SetFilterByName", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// Sends a single key string and has no useCurrentQuery variant.
    /// </summary>
    public bool SetFilterByPrimaryKey(string primaryKeyContent)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        primaryKeyContent};

      result = this.recordSet.GetType().InvokeMember("SetFilterByPrimaryKey", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// The three SetFilterByTagFile overloads grow by one argument at a time.
    /// </summary>
    public bool SetFilterByTagFile(string tagFileName)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        tagFileName};

      result = this.recordSet.GetType().InvokeMember("SetFilterByTagFile", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool SetFilterByTagFile(string tagFileName, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        tagFileName,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("SetFilterByTagFile", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    /// <summary>
    /// Adds manFltCombineOption as a boxed Int64 after useCurrentQuery.
    /// </summary>
    public bool SetFilterByTagFile(string tagFileName, bool useCurrentQuery, Int64 manFltCombineOption)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        tagFileName,
                        useCurrentQuery,
                        manFltCombineOption};

      result = this.recordSet.GetType().InvokeMember("SetFilterByTagFile", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    /// <summary>
    /// The query text is passed on unchanged. This wrapper neither builds nor changes the SQL.
    /// </summary>
    public bool SetFilterDirectSQL(string sqlQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        sqlQuery};

      result = this.recordSet.GetType().InvokeMember("SetFilterDirectSQL", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool SetFilterDirectSQL(string sqlQuery, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        sqlQuery,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("SetFilterDirectSQL", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }

    public bool Synchronize(string format)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        format};

      result = this.recordSet.GetType().InvokeMember("Synchronize", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }


    /// <summary>
    /// Nine overloads take recordID plus one to eight field values, and only the last one adds
    /// useCurrentQuery. Each sends exactly its own arguments, so the three-value form sends four
    /// elements: recordID, sFieldContents1, sFieldContents2 and sFieldContents3.
    /// </summary>
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1, string sFieldContents2)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1,
                        sFieldContents2};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1, string sFieldContents2, string sFieldContents3)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1,
                        sFieldContents2,
                        sFieldContents3};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1, string sFieldContents2, string sFieldContents3, string sFieldContents4)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1,
                        sFieldContents2,
                        sFieldContents3,
                        sFieldContents4};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1, string sFieldContents2, string sFieldContents3, string sFieldContents4, string sFieldContents5)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1,
                        sFieldContents2,
                        sFieldContents3,
                        sFieldContents4,
                        sFieldContents5};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1, string sFieldContents2, string sFieldContents3, string sFieldContents4, string sFieldContents5, string sFieldContents6)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1,
                        sFieldContents2,
                        sFieldContents3,
                        sFieldContents4,
                        sFieldContents5,
                        sFieldContents6};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1, string sFieldContents2, string sFieldContents3, string sFieldContents4, string sFieldContents5, string sFieldContents6, string sFieldContents7)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1,
                        sFieldContents2,
                        sFieldContents3,
                        sFieldContents4,
                        sFieldContents5,
                        sFieldContents6,
                        sFieldContents7};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1, string sFieldContents2, string sFieldContents3, string sFieldContents4, string sFieldContents5, string sFieldContents6, string sFieldContents7, string sFieldContents8)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1,
                        sFieldContents2,
                        sFieldContents3,
                        sFieldContents4,
                        sFieldContents5,
                        sFieldContents6,
                        sFieldContents7,
                        sFieldContents8};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    /// <summary>
    /// The only overload that takes useCurrentQuery, so a caller who wants it must supply all eight
    /// field values.
    /// </summary>
    public bool FindRecordByDupeCheckCriteria(string recordID, string sFieldContents1, string sFieldContents2, string sFieldContents3, string sFieldContents4, string sFieldContents5, string sFieldContents6, string sFieldContents7, string sFieldContents8, bool useCurrentQuery)
    {
      object result;
      object[] paramArg;
      paramArg = new object[] {
                        recordID,
                        sFieldContents1,
                        sFieldContents2,
                        sFieldContents3,
                        sFieldContents4,
                        sFieldContents5,
                        sFieldContents6,
                        sFieldContents7,
                        sFieldContents8,
                        useCurrentQuery};

      result = this.recordSet.GetType().InvokeMember("FindRecordByDupeCheckCriteria", System.Reflection.BindingFlags.InvokeMethod, null, this.recordSet, paramArg);
      return bool.Parse(result.ToString());
    }
    #region IEnumerable Members

    /// <summary>
    /// Explicit interface implementation, so foreach over a RecordSet reaches the private method
    /// below through IEnumerable.
    /// </summary>
    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// Private, so outside code can only enumerate through the interface method above.
    /// </summary>
    private RecordSetEnum GetEnumerator()
    {
      // RecordSetEnum takes its argument by ref, and this cannot be passed by ref inside a class,
      // so a local copy is passed instead. Any reassignment RecordSetEnum makes changes only this
      // local and never the caller's reference.
      RecordSet thisRecordSet = this;
      return new RecordSetEnum(ref thisRecordSet);
    }

    #endregion


  }
}

// Stand-in für List & Label 12 (evrilix.ListLabel12): die Ausnahmen, die LLException.CheckReturn (008) zu den
// Fehlercodes der Engine wirft und die der Druckadapter fängt.
using System;

namespace evrilix.ListLabel12
{
	/// <summary>
	/// Declares ListLabelException, derived from Exception, and one subclass for each error kind.
	/// Each subclass has only a constructor that passes the message on, and none adds members. A
	/// handler can catch ListLabelException to take every one of them, or catch a single subclass
	/// to take just that kind. In a chain of catch clauses, any subclass clause must come before
	/// the one for ListLabelException, or the compiler rejects it as unreachable.
	/// </summary>
	public class ListLabelException : Exception { public ListLabelException(string message) : base(message) { } }

	public class LLSTG_AccessDenied_Exception : ListLabelException { public LLSTG_AccessDenied_Exception(string message) : base(message) { } }
	public class LLSTG_BadHandle_Exception : ListLabelException { public LLSTG_BadHandle_Exception(string message) : base(message) { } }
	public class LLSTG_BadJob_Exception : ListLabelException { public LLSTG_BadJob_Exception(string message) : base(message) { } }
	public class LLSTG_BadStorage_Exception : ListLabelException { public LLSTG_BadStorage_Exception(string message) : base(message) { } }
	public class LLSTG_BadVersion_Exception : ListLabelException { public LLSTG_BadVersion_Exception(string message) : base(message) { } }
	public class LLSTG_CannotGetMetaFile_Exception : ListLabelException { public LLSTG_CannotGetMetaFile_Exception(string message) : base(message) { } }
	public class LLSTG_EndOfList_Exception : ListLabelException { public LLSTG_EndOfList_Exception(string message) : base(message) { } }
	public class LLSTG_NoStorage_Exception : ListLabelException { public LLSTG_NoStorage_Exception(string message) : base(message) { } }
	public class LLSTG_Read_Exception : ListLabelException { public LLSTG_Read_Exception(string message) : base(message) { } }
	public class LLSTG_UnknownSystem_Exception : ListLabelException { public LLSTG_UnknownSystem_Exception(string message) : base(message) { } }
	public class LLSTG_Write_Exception : ListLabelException { public LLSTG_Write_Exception(string message) : base(message) { } }
	public class LL_Already_Printing_Exception : ListLabelException { public LL_Already_Printing_Exception(string message) : base(message) { } }
	public class LL_BadCodePage_Exception : ListLabelException { public LL_BadCodePage_Exception(string message) : base(message) { } }
	public class LL_BadDatabaseStructure_Exception : ListLabelException { public LL_BadDatabaseStructure_Exception(string message) : base(message) { } }
	public class LL_BadJobName_Exception : ListLabelException { public LL_BadJobName_Exception(string message) : base(message) { } }
	public class LL_Bad_DLLs_Exception : ListLabelException { public LL_Bad_DLLs_Exception(string message) : base(message) { } }
	public class LL_Bad_ExprMode_Exception : ListLabelException { public LL_Bad_ExprMode_Exception(string message) : base(message) { } }
	public class LL_Bad_Expression_Exception : ListLabelException { public LL_Bad_Expression_Exception(string message) : base(message) { } }
	public class LL_Bad_JobHandle_Exception : ListLabelException { public LL_Bad_JobHandle_Exception(string message) : base(message) { } }
	public class LL_Bad_Mode_Exception : ListLabelException { public LL_Bad_Mode_Exception(string message) : base(message) { } }
	public class LL_Bad_Objecttype_Exception : ListLabelException { public LL_Bad_Objecttype_Exception(string message) : base(message) { } }
	public class LL_Bad_Printer_Exception : ListLabelException { public LL_Bad_Printer_Exception(string message) : base(message) { } }
	public class LL_BufferTooSmall_Exception : ListLabelException { public LL_BufferTooSmall_Exception(string message) : base(message) { } }
	public class LL_CannotCreateTempFile_Exception : ListLabelException { public LL_CannotCreateTempFile_Exception(string message) : base(message) { } }
	public class LL_CfgBadFile_Exception : ListLabelException { public LL_CfgBadFile_Exception(string message) : base(message) { } }
	public class LL_CfgBadMode_Exception : ListLabelException { public LL_CfgBadMode_Exception(string message) : base(message) { } }
	public class LL_CfgNotFound_Exception : ListLabelException { public LL_CfgNotFound_Exception(string message) : base(message) { } }
	public class LL_DrawingNotFound_Exception : ListLabelException { public LL_DrawingNotFound_Exception(string message) : base(message) { } }
	public class LL_Exception_Exception : ListLabelException { public LL_Exception_Exception(string message) : base(message) { } }
	public class LL_Exporting_Exception : ListLabelException { public LL_Exporting_Exception(string message) : base(message) { } }
	public class LL_Expression_Exception : ListLabelException { public LL_Expression_Exception(string message) : base(message) { } }
	public class LL_LicenseViolation_Exception : ListLabelException { public LL_LicenseViolation_Exception(string message) : base(message) { } }
	public class LL_Needs_VB_Exception : ListLabelException { public LL_Needs_VB_Exception(string message) : base(message) { } }
	public class LL_NoChart_Exception : ListLabelException { public LL_NoChart_Exception(string message) : base(message) { } }
	public class LL_NoData_Exception : ListLabelException { public LL_NoData_Exception(string message) : base(message) { } }
	public class LL_NoDestination_Exception : ListLabelException { public LL_NoDestination_Exception(string message) : base(message) { } }
	public class LL_NoPrinterCfg_Exception : ListLabelException { public LL_NoPrinterCfg_Exception(string message) : base(message) { } }
	public class LL_NoValidPages_Exception : ListLabelException { public LL_NoValidPages_Exception(string message) : base(message) { } }
	public class LL_NoWebDesigner_Exception : ListLabelException { public LL_NoWebDesigner_Exception(string message) : base(message) { } }
	public class LL_NoWebServerLicense_Exception : ListLabelException { public LL_NoWebServerLicense_Exception(string message) : base(message) { } }
	public class LL_No_Box_Exception : ListLabelException { public LL_No_Box_Exception(string message) : base(message) { } }
	public class LL_No_Lang_DLL_Exception : ListLabelException { public LL_No_Lang_DLL_Exception(string message) : base(message) { } }
	public class LL_No_Memory_Exception : ListLabelException { public LL_No_Memory_Exception(string message) : base(message) { } }
	public class LL_No_Object_Exception : ListLabelException { public LL_No_Object_Exception(string message) : base(message) { } }
	public class LL_No_PreviewFiles_Exception : ListLabelException { public LL_No_PreviewFiles_Exception(string message) : base(message) { } }
	public class LL_No_PreviewMode_Exception : ListLabelException { public LL_No_PreviewMode_Exception(string message) : base(message) { } }
	public class LL_No_Printer_Exception : ListLabelException { public LL_No_Printer_Exception(string message) : base(message) { } }
	public class LL_No_Project_Exception : ListLabelException { public LL_No_Project_Exception(string message) : base(message) { } }
	public class LL_No_TableObject_Exception : ListLabelException { public LL_No_TableObject_Exception(string message) : base(message) { } }
	public class LL_No_TextObject_Exception : ListLabelException { public LL_No_TextObject_Exception(string message) : base(message) { } }
	public class LL_NotFinished_Exception : ListLabelException { public LL_NotFinished_Exception(string message) : base(message) { } }
	public class LL_NotInHostPrinterMode_Exception : ListLabelException { public LL_NotInHostPrinterMode_Exception(string message) : base(message) { } }
	public class LL_Not_Yet_Printing_Exception : ListLabelException { public LL_Not_Yet_Printing_Exception(string message) : base(message) { } }
	public class LL_OnlyWithOneTable_Exception : ListLabelException { public LL_OnlyWithOneTable_Exception(string message) : base(message) { } }
	public class LL_Parameter_Exception : ListLabelException { public LL_Parameter_Exception(string message) : base(message) { } }
	public class LL_Printing_Exception : ListLabelException { public LL_Printing_Exception(string message) : base(message) { } }
	public class LL_Printing_Job_Exception : ListLabelException { public LL_Printing_Job_Exception(string message) : base(message) { } }
	public class LL_Reserved_Exception : ListLabelException { public LL_Reserved_Exception(string message) : base(message) { } }
	public class LL_SavePrinterCfg_Exception : ListLabelException { public LL_SavePrinterCfg_Exception(string message) : base(message) { } }
	public class LL_Task_Active_Exception : ListLabelException { public LL_Task_Active_Exception(string message) : base(message) { } }
	public class LL_TooManyConcurrentPrintJobs_Exception : ListLabelException { public LL_TooManyConcurrentPrintJobs_Exception(string message) : base(message) { } }
	public class LL_UnknownField_Exception : ListLabelException { public LL_UnknownField_Exception(string message) : base(message) { } }
	public class LL_UnknownObject_Exception : ListLabelException { public LL_UnknownObject_Exception(string message) : base(message) { } }
	public class LL_UnknownSortOrder_Exception : ListLabelException { public LL_UnknownSortOrder_Exception(string message) : base(message) { } }
	public class LL_UnknownVariable_Exception : ListLabelException { public LL_UnknownVariable_Exception(string message) : base(message) { } }
	public class LL_Unknown_Exception : ListLabelException { public LL_Unknown_Exception(string message) : base(message) { } }
	public class LL_User_Aborted_Exception : ListLabelException { public LL_User_Aborted_Exception(string message) : base(message) { } }
}

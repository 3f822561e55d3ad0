/*
 * Turns an integer return code from the print, preview and storage routines into either a returned
 * value or a thrown exception. CheckReturn is the only working member: a listed tolerated code
 * comes back unchanged, and so does any code the switch does not name, including zero and every
 * positive value. Each other named negative code throws its own exception type, with a message
 * that describes the failing condition and often names the routine that reports it. The class
 * keeps no state and cannot be created from outside, so the method is called statically and a
 * call's result can be passed through it and then used as the return value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using evrilix.ListLabel12;
namespace IxvoTia.evrilix.ListLabel12
{
    #region Exception class
    /// <summary>
    /// Sealed, with only a private constructor and one static method, so the type serves purely as
    /// a holder for CheckReturn.
    /// </summary>
    internal sealed class LLException
    {
        /// <summary>
        /// Private, so code outside the class cannot create instances.
        /// </summary>
        private LLException()
        {
        }

        /// <summary>
        /// A single switch decides the outcome: the method either returns its argument untouched or
        /// throws, and never maps one code to another. For example, CheckReturn(0) reaches the
        /// default branch and returns 0, CheckReturn(-8) matches the tolerated group and returns
        /// -8, and CheckReturn(-22) throws LL_CfgNotFound_Exception.
        /// </summary>
        internal static int CheckReturn(int returnValue)
        {
            // tolerated error codes are returned
            switch (returnValue)
            {
                // These cases all fall through to one shared return. They sit between thrown
                // codes: -55, -53 and -51 throw while -54, -52 and -50 are returned, and -27 and
                // -25 throw while -26 is returned. Moving a value between this group and the
                // throwing cases changes whether callers get a number or an exception.
                case -103:
                case -98:
                case -97:
                case -96:
                case -95:
                case -94:
                case -93:
                case -92:
                case -91:
                case -90:
                case -89:
                case -88:
                case -87:
                case -86:
                case -85:
                case -84:
                case -83:
                case -82:
                case -81:
                case -80:
                case -79:
                case -78:
                case -77:
                case -76:
                case -75:
                case -74:
                case -73:
                case -72:
                case -71:
                case -70:
                case -69:
                case -68:
                case -67:
                case -66:
                case -65:
                case -64:
                case -63:
                case -62:
                case -61:
                case -60:
                case -59:
                case -58:
                case -57:
                case -56:
                case -54:
                case -52:
                case -50:
                // Below -50 only -26, -21, -9 and -8 are tolerated; every other value from -1 to
                // -25 has its own throwing case further down.
                case -26:
                case -21:
                case -9:
                case -8:
                    return returnValue;

                // The block from -1010 to -1000 covers preview file and storage errors, each with
                // a distinct exception type, so a caller can catch one storage failure without
                // catching the others.
                case -1010: throw new LLSTG_CannotGetMetaFile_Exception("Cannot get metafile error - LlStgsysDrawPage(): metafile could not be created (possibly defective preview file)");
                case -1009: throw new LLSTG_BadStorage_Exception("Bad storage error - internal error in preview file, or empty file");
                case -1008: throw new LLSTG_AccessDenied_Exception("Access denied error - Storage has been opened with ReadOnly flag and cannot permit write access");
                case -1007: throw new LLSTG_BadJob_Exception("Bad job error - LlStgsysxxx(): job not found");
                case -1006: throw new LLSTG_EndOfList_Exception("End of list error - LlStgsysGetFilename(): page not found");
                case -1005: throw new LLSTG_BadHandle_Exception("Bad handle error - Bad parameter (invalid metafile handle)");
                case -1004: throw new LLSTG_UnknownSystem_Exception("Unknown system error - Unknown preview file format for the storage system");
                case -1003: throw new LLSTG_Write_Exception("Write error - Error writing preview file");
                case -1002: throw new LLSTG_Read_Exception("Read error - Error reading preview file");
                case -1001: throw new LLSTG_BadVersion_Exception("Bad version error - The version number is incompatible.");
                case -1000: throw new LLSTG_NoStorage_Exception("No storage error - The file is not a List & Label preview file.");

                // Codes -105 to -99 report licensing, crashes inside the library, memory, missing
                // or mismatched DLLs and user cancellation. -103 is not among them, because it is
                // listed above as a tolerated code and is returned.
                case -105: throw new LL_LicenseViolation_Exception("License Violation. See perslic.txt for information how to set the LicensingInfo property.");
                case -104: throw new LL_Exception_Exception("Exception error - A GPF happened inside a List & Label call. List & Label might be unstable.");
                case -102: throw new LL_No_Memory_Exception("No memory error - Out of memory.");
                case -101: throw new LL_No_Lang_DLL_Exception("No language DLL error - The required language-DLL was not found.");
                case -100: throw new LL_Bad_DLLs_Exception("Bad DLLs error - The DLLs required by List & Label are not on the required level.");
                case -99: throw new LL_User_Aborted_Exception("User aborted - The user aborted the current action.");
                // From here down to -1, each code names a project, printer, expression, field or
                // job-state problem in its message. Several messages cite the routine that
                // produces the code, which points to where the failing call was made.
                case -55: throw new LL_BadDatabaseStructure_Exception("The structure of the database does not match the design time structure. Check that all tables, relations and sort orders exist.");
                case -53: throw new LL_DrawingNotFound_Exception("A required drawing file was not found.");
                case -51: throw new LL_NoWebServerLicense_Exception("No server/web server license found.");
                case -49: throw new LL_TooManyConcurrentPrintJobs_Exception("Too many users for server/web server license volume.");
                case -48: throw new LL_NoChart_Exception("No chart control present.");
                case -47: throw new LL_NoDestination_Exception("No destination error - List & Label has no valid print medium (see LL_OPTIONSTRING_EXPORTS_ALLOWED");
                case -46: throw new LL_CannotCreateTempFile_Exception("Cannot create temp file error - A temporary file could not be created.");
                case -45: throw new LL_BadCodePage_Exception("Bad codepage error - LL_OPTION_CODEPAGE: The code page is invalid (NLS not installed).");
                case -44: throw new LL_BufferTooSmall_Exception("Buffer too small error - Ll[G|S]etOptionString(),LlPrint[G|S]etOptionString(), ... A buffer passed to List & Label is not large enough for the data that should be stored in it. The data is not complete.");
                case -43: throw new LL_NotFinished_Exception("Not finished error - One or more objects have not been completely printed.");
                case -42: throw new LL_NotInHostPrinterMode_Exception("Not in host printer mode error - This command cannot be called in HOSTPRINTER mode (LlSetPrinterInPrinterFile(), LlPrintCopyPrinterConfiguration()).");
                case -41: throw new LL_NoValidPages_Exception("No valid pages error - 16 bit StgAPI tries to read a 32 bit file.");
                case -40: throw new LL_Reserved_Exception("Reserved error - function not implemented yet.");
                case -39: throw new LL_SavePrinterCfg_Exception("Save printer cfg error - LlPrintCopyPrinterConfiguration(): File write error (network rights allow writing/creation, disk full?)");
                case -38: throw new LL_NoPrinterCfg_Exception("No printer cfg error - LlPrintCopyPrinterConfiguration(): file not found or wrong format");
                case -37: throw new LL_UnknownSortOrder_Exception("Unknown sort order error - The sorting order given by the ID for the grouping functions was not defined.");
                case -36: throw new LL_UnknownField_Exception("Unknown field error - The field given with LlGetFieldType() or LlGetFieldContents() was not defined.");
                case -35: throw new LL_UnknownVariable_Exception("Unknown variable error - The variable given with LlGetVariableType() or LlGetVariableContents() was not defined.");
                case -34: throw new LL_OnlyWithOneTable_Exception("Only with one table error - This error code can only be returned if - in the list mode - the OneTable mode (LL_OPTION_ ONLYONETABLE) is chosen, but more than one table is present when loading the project with LlPrint[WithBox]Start()(See LlSetOption()).");
                case -33: throw new LL_CfgBadMode_Exception("Cfg bad mode error - LlPrint[WithBox]Start(), LlDefineLayout(): the expression mode of the project file the new mode, but the old mode is set (See LlSetOption()).");
                case -32: throw new LL_Bad_Mode_Exception("Bad mode error - Field functions were used although the project is not a list project.");
                case -31: throw new LL_Unknown_Exception("Unknown variable/field error - LlPrintIs...Used(): the given variable does not exist. LlGetUsedIdentifiers: old style project, use LlPrintIs...Used()");
                case -30: throw new LL_No_TextObject_Exception("No text object error - LlPrintGetTextCharsPrinted(): No text object in this project.");
                case -29: throw new LL_No_Object_Exception("No object error - LlPrint[WithBox]Start(): the project has no objects.");
                case -28: throw new LL_No_TableObject_Exception("No table object error - LlPrint[WithBox]Start(): No table in the list mode available.");
                case -27: throw new LL_UnknownObject_Exception("Unknown object error - LlPrintEnableObject(): no object with this object name exists.");
                case -25: throw new LL_BadJobName_Exception("Bad job name error - LlPrintEnableObject(): the object name is not correct.");
                case -24: throw new LL_CfgBadFile_Exception("Bad cfg file error - LlPrint[WithBox]Start():Project file has the wrong format or is defective.");
                case -23: throw new LL_Expression_Exception("Expression error - LlPrint[WithBox]Start(): One of the Expressions used has an error. Use LlExprError() to find the error.");
                case -22: throw new LL_CfgNotFound_Exception("File not found error - LlPrint[WithBox]Start(): Project file not found.");
                case -20: throw new LL_Bad_ExprMode_Exception("Bad expression mode error - Unknown expression-mode in LlSetOption().");
                case -19: throw new LL_Bad_Expression_Exception("Bad expression error - New expression mode: an expression in LlExpr-Evaluate() could not be interpreted.");
                case -18: throw new LL_Parameter_Exception("Parameter error - Null pointer as a parameter is not allowed, possibly also other parameter errors. Please use the debug mode to determine the error.");
                case -17: throw new LL_No_PreviewFiles_Exception("No preview files error - LlPreviewDisplay(): no preview-files found.");
                case -16: throw new LL_No_PreviewMode_Exception("No previewmode error - Preview functions: no preview-mode is set.");
                case -15: throw new LL_Bad_Printer_Exception("Bad printer error - LlPrintOptionsDialogTitle(): no printer available.");
                case -14: throw new LL_Needs_VB_Exception("LL needs VB error - This DLL-version requires Visual Basic.");
                case -13: throw new LL_Exporting_Exception("Exporting error - An error occurred during the export.");
                case -12: throw new LL_Printing_Exception("Printing error - An error occurred during the print.");
                case -11: throw new LL_No_Printer_Exception("No printer error - LlPrint[WithBox]Start(): Printer job could not be started as no printer device could be opened.");
                case -10: throw new LL_No_Project_Exception("No project error - LlPrint[WithBox]Start():there is no object with the given object name. Identical to LL_ERR_NO_OBJECT");
                case -7: throw new LL_Not_Yet_Printing_Exception("Not yet printing error - LlPrint[G|S]etOption[String](), LlPrintReset-Pro-ject-State(). The print job has not started yet.");
                case -6: throw new LL_Already_Printing_Exception("Already printing error - LlPrintWithBoxStart() is not multitasking capable (it makes no sense to run several print jobs parallel, as Windows does not support the ABORTPROC in the printer driver (multitasking)).");
                case -5: throw new LL_No_Box_Exception("No box error - LlPrintSetBoxText() was called and the print job was not opened with LlPrintWithBox-Start().");
                case -4: throw new LL_Printing_Job_Exception("Printing job error - A print function was called although no print job had been started.");
                case -3: throw new LL_Bad_Objecttype_Exception("Bad object type error - An invalid type was passed to a function which requires the type of object as a parameter. Valid types: LL_PROJECT_LABEL, LL_PROJECT_LIST, LL_PROJECT_CARD");
                case -2: throw new LL_Task_Active_Exception("Task active error - Only one designer window can be open for each application, you have tried to open a second window (only if hWnd in LlDefine-Layout() is NULL). ");
                case -1: throw new LL_Bad_JobHandle_Exception("Bad jobhandle error - A function is called with a job handle not generated with LlOpenJob().");

                // Any value not named above is returned as it is, including zero, positive
                // results, -1011 and below, and -106 to -999. Such codes never throw, so a caller
                // that needs to react to them has to check the returned number itself.
                default:
                    return returnValue;
            }

        }
    }
    #endregion

}

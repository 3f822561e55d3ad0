/*
 * Looks up a stored report by grid name through ReportContainer and derives what the print manager
 * needs from it. That is the field names parsed from the report text and the watermark definitions
 * read from its TypeSetting text. Each method constructs its own ReportContainer for the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;



using System.Xml.Serialization;

using evrilix.Reporting;
using evrilix.Reporting.DesignerExtensions;

using static IxvoTia.OfficeKit.Plugin.SettingsManager;

namespace IxvoTia.Wo5.PrintManager.DataProvider
{
    //**************************************************************************************************************************************************
    //**************************************************************************************************************************************************
    internal partial class LL20ReportProvider
    {
        //**********************************************************************************************************************************************
        //** liefert das Parserergebnis - bei Gridname <none> wird kein Dataprovider in LL eingebunden
        //**********************************************************************************************************************************************
        internal static string[] GetFieldsFromGridReport(string GridName, out string Report, out IxvoTia.Wo5.PrintManager.ReportVariables VariablesContainer)
        {
            // The outputs start as null, so every early return leaves them set.
            Report = null;
            VariablesContainer = null;

            if (String.IsNullOrEmpty(GridName))
            {
                return new String[] { };
            }
            else if (GridName == "<none>")
            {
                return null;//** <none> darf hier eigentlich nie auftauchen
            }
            else
            {
                ReportContainer ReportFromDB = new ReportContainer(null, GridName);

                if (ReportFromDB.Found)
                {
                    Report = ReportFromDB.Report as string;
                    VariablesContainer = new ReportVariables(ReportFromDB.Alias);

                    bool IgnoreDatasetPrefix;
                    List<string> ParseResult = LL20ReportProvider.ParseLL20Report(Report, out IgnoreDatasetPrefix);

                    VariablesContainer.PublicNames = ParseResult;
                    return ParseResult.ToArray();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns only the first watermark definition, or null if the name is empty, the report is
        /// not found or it defines none.
        /// </summary>
        internal static WaterMarkDefinition GetWaterMarkDefinition(string GridName)
        {
            if (string.IsNullOrEmpty(GridName))
            {
                return null;
            }
            ReportContainer reportContainer = new ReportContainer(null, GridName);
            return reportContainer.Found ? WaterMarkDefinition.FromReportVariables(reportContainer.TypeSetting as String).FirstOrDefault() : null;
        }
        /// <summary>
        /// Returns all parsed definitions, or null for an empty name or an unknown report.
        /// </summary>
        internal static List<WaterMarkDefinition> GetWaterMarkDefinitions(String GridName)
        {
            if (String.IsNullOrEmpty(GridName))
            {
                return null;
            }
            ReportContainer ReportFromDB = new ReportContainer(null, GridName);

            if (ReportFromDB.Found)
            {
                return WaterMarkDefinition.FromReportVariables(ReportFromDB.TypeSetting as String);
            }
            else
            {
                return null;
            }
        }
    }
}

/*
 * Turns a main license and the license of one client database into an ordered list of German
 * label/value pairs for display. A single extension method adds optional identity lines and two
 * client counts, then looks up the client license by its GUID and branches on its kind: full,
 * founder or trial. Each kind is split again by validity. Depending on the branch, the date or day
 * count shown comes from either the main license or the client license.
 */
using IxvoTia.OfficeKit.Logon;
using System;
using System.Linq;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Remoting.Logon
{
    /// <summary>
    /// Holds no state. GetInfosKV is an extension method, so a null MainLicense receiver reaches
    /// the method and its null check instead of failing at the call site.
    /// </summary>
    public static class LogonFacade
    {
        /// <summary>
        /// Builds the ordered label/value list of license details for the current client. The
        /// labels are the displayed text, and list order is display order. A null main license
        /// yields an empty list.
        /// </summary>
        public static List< KeyValuePair< string, object > > GetInfosKV( this MainLicense MainLicense, string DBName, string MandantName, Guid DBGUID )
        {
            // Values are typed as object so that the client counts can be added unformatted while
            // the other entries are strings.
            var ResultList = new List< KeyValuePair< string, object > >();
            if ( MainLicense != null )
            {
                // Identity lines appear only when the value is set.
                if ( !String.IsNullOrEmpty( MainLicense.UserName ) )
                    ResultList.Add( new KeyValuePair< string, object >( "Ausgestellt für", MainLicense.UserName ) );
                if ( !String.IsNullOrEmpty( MainLicense.UserID ) )
                    ResultList.Add( new KeyValuePair< string, object >( "Personen Referenz", MainLicense.UserID ) );
                if ( !String.IsNullOrEmpty( MainLicense.UserEmail ) )
                    ResultList.Add( new KeyValuePair< string, object >( "Zugeordnete E-Mail", MainLicense.UserEmail ) );

                ResultList.Add( new KeyValuePair< string, object >( "Mandanten gültig", MainLicense.Clients.Count ) );
                // Counts all clients, while the line above counts only the entries in Clients.
                ResultList.Add( new KeyValuePair< string, object >( "Mandanten insgesamt", MainLicense.DistincUnfilteredClientCount ) );

                // The result is used without a null check, so a client license must exist for
                // DBGUID.
                var ClientLic = MainLicense.FindClient( DBGUID, false );

                // For a full license, the support status and date come from the main license.
                if ( ClientLic.IsFullLicense )
                {
                    // The current-client line with database name, shop name and GUID is added only
                    // in the full-license branch; founder and trial licenses leave it out.
                    ResultList.Add( new KeyValuePair< string, object >( "Aktueller Mandant", string.Format( "Name: {0}, Name im Shop: {1}, GUID: {2}", DBName, MandantName, DBGUID ) ) );
                    if ( ClientLic.IsSupportActive )
                    {
                        // The Lizenz line is the same as in the else branch, so only the Support
                        // text depends on IsSupportActive.
                        ResultList.Add( new KeyValuePair<string, object>( "Lizenz", string.Format( "Lizenz für {0} Benutzer, {1} Computer", ClientLic.UserCount, ClientLic.ComputerCount ) ) );
                        // ToShortDateString follows the current culture, so the date format varies
                        // with it.
                        ResultList.Add( new KeyValuePair<string, object>( "Support", string.Format( "Support befristet bis {0}", MainLicense.ValidUntil.ToShortDateString() ) ) );

                    }
                    else
                    {
                        ResultList.Add( new KeyValuePair<string, object>( "Lizenz", string.Format( "Lizenz für {0} Benutzer, {1} Computer", ClientLic.UserCount, ClientLic.ComputerCount ) ) );
                        // The expiry date shown here comes from the main license's ValidUntil, not
                        // from the client license.
                        ResultList.Add( new KeyValuePair<string, object>( "Support", string.Format( "Abgelaufen seit {0}", MainLicense.ValidUntil.ToShortDateString() ) ) );
                    }

                    // A client-specific end date is shown only when it falls before the main
                    // license's end.
                    if ( ClientLic.ValidUntil < MainLicense.ValidUntil )
                    {
                        // Reached only when the client's date is earlier than the main date. A
                        // client that is still valid shows its end date, and also the follow-up
                        // note unless NoFollowUp is set.
                        if ( ClientLic.IsValid )
                        {
                            ResultList.Add( new KeyValuePair<string, object>( "Mandant", String.Format( "Gültig bis {0}", ClientLic.ValidUntil.ToShortDateString() ) ) );
                            if ( !ClientLic.NoFollowUp )
                                ResultList.Add( new KeyValuePair<string, object>( "Folgelizenz", "wird im Anschluss aktiviert" ) );
                        }
                        else
                            ResultList.Add( new KeyValuePair<string, object>( "Mandant", string.Format( "Abgelaufen seit {0}", ClientLic.ValidUntil.ToShortDateString() ) ) );
                    }
                }
                else
                {
                    // Not a full license: either a founder license or, failing that, a trial
                    // license.
                    if ( ClientLic.IsGruenderLicense )
                    {
                        if ( ClientLic.IsValid )
                        {
                            ResultList.Add( new KeyValuePair<string, object>( "Lizenz", string.Format( "Gründer-Lizenz für {0} Benutzer, {1} Computer", ClientLic.UserCount, ClientLic.ComputerCount ) ) );
                            // Remaining days are shown only when no follow-up license follows;
                            // otherwise the follow-up note takes their place. TotalDays is
                            // measured from today's midnight and floored, so a ValidUntil 10 days
                            // and 12 hours after Today shows "10 Tage verbleibend".
                            if ( ClientLic.NoFollowUp )
                                ResultList.Add( new KeyValuePair<string, object>( "Gültigkeit", string.Format( "{0} Tage verbleibend", Math.Floor( ClientLic.ValidUntil.Subtract( DateTime.Today ).TotalDays ) ) ) );
                            else
                                ResultList.Add( new KeyValuePair<string, object>( "Folgelizenz", "wird im Anschluss aktiviert" ) );
                        }
                        else
                        {
                            ResultList.Add( new KeyValuePair<string, object>( "Lizenz", string.Format( "Gründer-Lizenz abgelaufen: {0} Benutzer und {1} Computer", ClientLic.UserCount, ClientLic.ComputerCount ) ) );
                            ResultList.Add( new KeyValuePair<string, object>( "Gültigkeit", string.Format( "Abgelaufen seit {0}", ClientLic.ValidUntil.ToShortDateString() ) ) );
                        }
                    }
                    else
                    {
                        // Unlike the founder branch, trial validity is judged by the main license,
                        // while the counts and dates still come from the client license.
                        if ( MainLicense.IsValid )
                        {
                            ResultList.Add( new KeyValuePair<string, object>( "Lizenz", string.Format( "Test-Lizenz für {0} Benutzer, {1} Computer", ClientLic.UserCount, ClientLic.ComputerCount ) ) );
                            if ( ClientLic.NoFollowUp )
                                ResultList.Add( new KeyValuePair<string, object>( "Gültigkeit", string.Format( "{0} Tage verbleibend", Math.Floor( ClientLic.ValidUntil.Subtract( DateTime.Today ).TotalDays ) ) ) );
                            else
                                ResultList.Add( new KeyValuePair<string, object>( "Folgelizenz", "wird im Anschluss aktiviert" ) );
                        }
                        else
                        {
                            ResultList.Add( new KeyValuePair<string, object>( "Lizenz", string.Format( "Test-Lizenz abgelaufen: {0} Benutzer und {1} Computer", ClientLic.UserCount, ClientLic.ComputerCount ) ) );
                            // The date shown comes from the client license, but this branch was
                            // chosen by the main license's validity, so the two can disagree.
                            ResultList.Add( new KeyValuePair<string, object>( "Gültigkeit", string.Format( "Abgelaufen seit {0}", ClientLic.ValidUntil.ToShortDateString() ) ) );
                        }
                    }
                }
            }

            // When MainLicense is set and a client license exists, the list holds at least the two
            // client counts and one Lizenz entry.
            return ResultList;
        }
    }
}

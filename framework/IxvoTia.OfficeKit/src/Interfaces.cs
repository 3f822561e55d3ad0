/*
 * Internal dialog contracts for logon. One asks for a password given a user name and a try count;
 * the other lets the user pick an IdAndName item, either by index or as the object itself.
 */
using System;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit
{
    internal interface IEnterPasswordControl
    {
        string ShowDialog(string userName, int numOfTries);
    }

    internal interface ISelectNameAndIDControl
    {
        void SetSelectionString(String lastLogon);

        String ClearSelectionString();

        Int32 ShowSelectIndexDialog<T>(string v1, List<T> users, bool v2) where T : Logon.IdAndName;

        T ShowSelectObjectDialog<T>(string v, List<T> computerProfiles, string ClickMessage = null, Action ClickCallback = null) where T : Logon.IdAndName;
    }
}

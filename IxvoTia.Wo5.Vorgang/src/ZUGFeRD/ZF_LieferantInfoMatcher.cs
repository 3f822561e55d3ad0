/*
 * Declares a contract for named, ranked queries that read a DataTable through a database helper,
 * and a struct that bundles the results of matching supplier info.
 */
using System.Data;
using System.Security.Cryptography;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Compare;


namespace IxvoTia.Wo5.Vorgang.ZUGFeRD
{
    interface Iqd
    {
        string Name { get; }
        int Ranking { get; }
        bool HasValue { get; }
        System.Data.DataTable Query(IDbAccessHelpers db);
    }



    public struct ZF_LieferantInfoMatchResult
    {
        public int[] sortedPrimaryKeys; // in that order returned by DB (optimal quality first)
        public System.Data.DataTable MatchedLieferantenData;
        public ZF_LieferantInfo.MatchStatus MatchStatus;
        public ZF_LieferantInfo LieferantData;
    }
}

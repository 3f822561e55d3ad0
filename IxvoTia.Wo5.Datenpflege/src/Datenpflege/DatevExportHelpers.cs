/*
 * Strips unwanted characters from DATEV field values with regex character classes, then trims the
 * result.
 */
using System;
using System.Text.RegularExpressions;

namespace IxvoTia.Wo5.Datenpflege {
    public static class DatevExportHelpers {
        public static string Clean_Belegfeld(string Belegfeld) {
            // Keeps letters, digits and / $ & % * + -; spaces and all other characters are
            // removed.
            string pattern = @"[^\/0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ$&%*+-]";
            return Regex.Replace(Belegfeld, pattern, "").Trim();
        }
        public static string Clean_Kontofeld(string Kontofeld) {
            string pattern = @"[^0123456789]";
            return Regex.Replace(Kontofeld, pattern, "").Trim();
        }
    }
}

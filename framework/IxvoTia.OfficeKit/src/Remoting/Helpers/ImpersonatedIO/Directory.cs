/*
 * Forwards a set of System.IO.Directory operations so that each runs inside Impersonate on the
 * impersonator instance that IIO<Impersonator>.i supplies. Every wrapper passes three things: a
 * lambda that makes the real call, a string naming the operation, and each argument as a
 * name/value pair built by d. The result of each wrapper is whatever Impersonate returns for that
 * lambda.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO {
    /// <summary>
    /// Static Wrapper for Directory Functions from System.IO
    /// </summary>
    public static class Directory<Impersonator> where Impersonator : ImpersonatorBase, new() {
        /// <inheritdoc cref="IIO{Type}.i"/>
        private static Impersonator i { get => IIO<Impersonator>.i; }

        //Abkürzung für neues KeyValuePair<string,object>
        private static KeyValuePair<string, object> d(string name, object value) {
            // Pairs are named with nameof of the parameter, so renaming a parameter also changes
            // the name passed to Impersonate.
            return new KeyValuePair<string, object>(name, value);
        }


        /// <inheritdoc cref="System.IO.Directory.CreateDirectory(string)"/>
        public static System.IO.DirectoryInfo CreateDirectory(string path) {
            // The lambda captures path, so the real call happens only when Impersonate invokes the
            // lambda, not at this line.
            return i.Impersonate(() => System.IO.Directory.CreateDirectory(path), "CreateDirectory", d(nameof(path), path));
        }

        /// <inheritdoc cref="System.IO.Directory.Delete(string,bool)"/>
        public static void Delete(string path, bool recursive) {
            // Both arguments are passed as pairs, with recursive boxed as object, in the order of
            // the wrapped overload.
            i.Impersonate(() => System.IO.Directory.Delete(path, recursive), "Delete", d(nameof(path), path), d(nameof(recursive), recursive));
        }

        /// <inheritdoc cref="System.IO.Directory.Exists(string)"/>
        public static bool Exists(string path) {
            return i.Impersonate(() => System.IO.Directory.Exists(path), "Exists", d(nameof(path), path));
        }

        /// <inheritdoc cref="System.IO.Directory.GetAccessControl(string)"/>
        public static System.Security.AccessControl.DirectorySecurity GetAccessControl(string path) {
            return i.Impersonate(() => System.IO.Directory.GetAccessControl(path), "GetAccessControl", d(nameof(path), path));
        }

        /// <inheritdoc cref="System.IO.Directory.GetDirectories(string)"/>
        public static string[] GetDirectories(string path) {
            return i.Impersonate(() => System.IO.Directory.GetDirectories(path), "GetDirectories", d(nameof(path), path));
        }

        /// <inheritdoc cref="System.IO.Directory.GetFiles(string,string)"/>
        public static string[] GetFiles(string path, string searchPattern) {
            // The GetFiles and GetDirectories overloads share one operation name each and differ
            // only in the pairs passed, so the name alone does not tell the overloads apart.
            return i.Impersonate(() => System.IO.Directory.GetFiles(path, searchPattern), "GetFiles", d(nameof(path), path), d(nameof(searchPattern), searchPattern));
        }

        /// <inheritdoc cref="System.IO.Directory.SetAccessControl(string,System.Security.AccessControl.DirectorySecurity)"/>
        public static void SetAccessControl(string path, System.Security.AccessControl.DirectorySecurity directorySecurity) {
            i.Impersonate(() => System.IO.Directory.SetAccessControl(path, directorySecurity), "SetAccessControl", d(nameof(path), path), d(nameof(directorySecurity), directorySecurity));
        }

        /// <inheritdoc cref="System.IO.Directory.GetDirectories(string,string)"/>
        public static string[] GetDirectories(string path, string searchPattern) {
            return i.Impersonate(() => System.IO.Directory.GetDirectories(path, searchPattern), "GetDirectories", d(nameof(path), path), d(nameof(searchPattern), searchPattern));
        }

        /// <inheritdoc cref="System.IO.Directory.GetDirectories(string,string,System.IO.SearchOption)"/>
        public static string[] GetDirectories(string path, string searchPattern, System.IO.SearchOption searchOption) {
            // The search option travels as a boxed enum value alongside the path and pattern.
            return i.Impersonate(() => System.IO.Directory.GetDirectories(path, searchPattern, searchOption), "GetDirectories", d(nameof(path), path), d(nameof(searchPattern), searchPattern), d(nameof(searchOption), searchOption));
        }

        /// <inheritdoc cref="System.IO.Directory.GetFiles(string)"/>
        public static string[] GetFiles(string path) {
            return i.Impersonate(() => System.IO.Directory.GetFiles(path), "GetFiles", d(nameof(path), path));
        }

        /// <inheritdoc cref="System.IO.Directory.Delete(string)"/>
        public static void Delete(string path) {
            i.Impersonate(() => System.IO.Directory.Delete(path), "Delete", d(nameof(path), path));
        }

        /// <inheritdoc cref="System.IO.Directory.GetLogicalDrives()"/>
        public static string[] GetLogicalDrives() {
            // No argument pairs are passed, since the wrapped call takes none.
            return i.Impersonate(() => System.IO.Directory.GetLogicalDrives(), "GetLogicalDrives");
        }

        /// <inheritdoc cref="System.IO.Directory.Move(string,string)"/>
        public static void Move(string sourceDirName, string destDirName) {
            // Source and destination are passed in the same order as in the wrapped call.
            i.Impersonate(() => System.IO.Directory.Move(sourceDirName, destDirName), "Move", d(nameof(sourceDirName), sourceDirName), d(nameof(destDirName), destDirName));
        }

        /// <inheritdoc cref="System.IO.Directory.EnumerateFileSystemEntries(string)"/>
        public static IEnumerable<string> EnumerateFileSystemEntries(string path) {
            // The operation name matches the wrapper's own method name, as in every wrapper here.
            return i.Impersonate(() => System.IO.Directory.EnumerateFileSystemEntries(path), "EnumerateFileSystemEntries", d(nameof(path), path));
        }


    }
}

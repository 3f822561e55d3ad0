using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Text;
using System.Threading;

namespace IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO
{
    /// <summary>
    /// Kapselt Lese- und Schreiboperationen auf Dateisystemdateien.
    /// </summary>
    /// <typeparam name="Impersonator">Der Impersonator unter dem die Operationen ausgeführt werden.</typeparam>
    public static class File<Impersonator> where Impersonator : ImpersonatorBase, new()
    {
        /// <summary>
        /// Kürzel für die Referenz auf den Impersonator
        /// </summary>
        private static Impersonator i => IIO<Impersonator>.i;

        /// <summary>
        /// Pairs an argument name with its value for the operation log that goes with each call.
        /// Value types such as bool, enums and DateTime are boxed here.
        /// </summary>
        private static KeyValuePair<string, object> d(string name, object value)
        {
            return new KeyValuePair<string, object>(name, value);
        }

        /// <summary>
        /// Geerbte Operation:
        /// 
        /// Öffnet eine Datei, schreibt die angegebene Zeichenfolge in die Datei und schließt dann die Datei.Wenn die Zieldatei noch nicht vorhanden ist, wird sie erstellt.
        /// </summary>
        /// <param name="path">Die zu bearbeitende Datei.</param>
        /// <param name="contents">Die in die Datei zu schreibende Zeichenfolge.</param>
        public static void AppendAllLines(string path, IEnumerable<string> contents)
        {
            // The lambda captures the arguments and runs under the Impersonator account. The
            // string names the operation, and the pairs list its arguments. A line break is
            // written after every line, including the last.
            i.Impersonate(() => File.AppendAllLines(path, contents), "AppendAllLines", d("path", path), d("contents", contents));
        }

        /// <summary>
        /// Geerbte Operation:
        /// 
        /// Öffnet eine Datei, schreibt die angegebene Zeichenfolge in die Datei und schließt dann die Datei.Wenn die Zieldatei noch nicht vorhanden ist, wird sie erstellt.
        /// </summary>
        /// <param name="path">Die zu bearbeitende Datei.</param>
        /// <param name="contents">Die in die Datei zu schreibende Zeichenfolge.</param>
        /// <param name="encoding">The character encoding to use.</param>
        public static void AppendAllLines(string path, IEnumerable<string> contents, Encoding encoding)
        {
            i.Impersonate(() => File.AppendAllLines(path, contents, encoding), "AppendAllLines", d("path", path), d("contents", contents), d("encoding", encoding));
        }

        /// <summary>
        /// Geerbte Operation:
        /// 
        /// Öffnet eine Datei, schreibt die angegebene Zeichenfolge in die Datei und schließt dann die Datei.Wenn die Zieldatei noch nicht vorhanden ist, wird sie erstellt.
        /// </summary>
        /// <param name="path">Die zu bearbeitende Datei.</param>
        /// <param name="contents">Die in die Datei zu schreibende Zeichenfolge.</param>
        /// <param name="encoding">The character encoding to use.</param>
        public static void AppendAllText(string path, string contents, Encoding encoding)
        {
            // Creates the file if it is missing. Otherwise the text goes after the existing bytes,
            // and no separator is added.
            i.Impersonate(() =>  File.AppendAllText(path, contents, encoding), "AppendAllText", d("path", path), d("contents", contents), d("encoding", encoding));
        }

        /// <summary>
        /// Geerbte Operation:
        /// 
        /// Öffnet eine Datei, schreibt die angegebene Zeichenfolge in die Datei und schließt dann die Datei.Wenn die Zieldatei noch nicht vorhanden ist, wird sie erstellt.
        /// </summary>
        /// <param name="path">Die zu bearbeitende Datei.</param>
        /// <param name="contents">Die in die Datei zu schreibende Zeichenfolge.</param>
        public static void AppendAllText(string path, string contents)
        {
            i.Impersonate(() => File.AppendAllText(path, contents), "AppendAllText", d("path", path), d("contents", contents));
        }

        /// <summary>
        /// Geerbte Operation:
        /// 
        /// Erstellt einen System.IO.StreamWriter, der zum Anhängen von UTF-8-codiertem Text an eine vorhandene Datei verwendet werden kann.
        /// </summary>
        /// <param name="path">Der eindeutige Name der zu lösenden Datei.</param>
        /// <returns>Ein neues StreamWriter, das mit der angegebenen Datei zum Anfügen verwendet werden soll.</returns>
        public static IWrap<StreamWriter, Impersonator> AppendText(string path)
        {
            // The cast only succeeds if the returned object implements IWrap<StreamWriter,
            // Impersonator>; otherwise an InvalidCastException is thrown. Windows checks access
            // when the handle is opened, so later writes use the rights granted at that point.
            return (IWrap<StreamWriter, Impersonator>)i.Impersonate(() => File.AppendText(path), "AppendText", d("path", path));
        }

        /// <summary>
        /// Geerbte Operation:
        /// 
        /// Kopiert eine vorhandene Datei auf eine neue Datei.Das Überschreiben einer vorhandenen Datei ist nicht zulässig.
        /// </summary>
        /// <param name="sourceFileName">Die zu kopierende Datei.</param>
        /// <param name="destFileName">Der Name der Zieldatei.Hierbei handelt es sich nicht um ein Verzeichnis.</param>
        public static void Copy(string sourceFileName, string destFileName)
        {
            // Source and destination are both accessed under the same account. If the destination
            // exists, IOException is thrown.
            i.Impersonate(() => File.Copy(sourceFileName, destFileName), "Copy", d("sourceFileName", sourceFileName), d("destFileName", destFileName));
        }
 
        /// <summary>
        /// Kopiert eine vorhandene Datei auf eine neue Datei.Die Überschreibung einer vorhandenen Datei ist zulässig.
        /// </summary>
        /// <param name="sourceFileName">Die zu kopierende Datei.</param>
        /// <param name="destFileName">Der Name der Zieldatei.Hierbei handelt es sich nicht um ein Verzeichnis.</param>
        /// <param name="overwrite">true, wenn eine vorhandene Datei überschrieben werden soll; andernfalls false.</param>
        public static void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            // With overwrite true, an existing destination is replaced. A read-only destination
            // still fails with UnauthorizedAccessException.
            i.Impersonate(() => File.Copy(sourceFileName, destFileName, overwrite), "Copy", d("sourceFileName", sourceFileName), d("destFileName", destFileName), d("overwrite", overwrite));
        }
        /// <summary>
        /// Kopiert eine vorhandene Datei auf eine neue Datei.Die Überschreibung einer vorhandenen Datei ist zulässig.
        /// </summary>
        /// <typeparam name="ReadImpersonator">Der Impersonator, der zum Lesen der Datei(sourceFileName) ausgeführt wird</typeparam>
        /// <param name="sourceFileName">Die zu kopierende Datei.</param>
        /// <param name="destFileName">Der Name der Zieldatei.Hierbei handelt es sich nicht um ein Verzeichnis.</param>
        /// <param name="overwrite">true, wenn eine vorhandene Datei überschrieben werden soll; andernfalls false.</param>
        public static void Copy<ReadImpersonator>(string sourceFileName, string destFileName, bool overwrite = false) where ReadImpersonator : ImpersonatorBase, new()
        {
            // This check runs under the writing account. File.Exists returns false instead of
            // throwing when that account cannot see the path, so the write then decides the
            // outcome.
            if (!overwrite && File<Impersonator>.Exists(destFileName))
                throw new IOException("Die Ziel-Datei des Kopiervorgangs existiert bereits!");
            // The source is read under ReadImpersonator, because one File.Copy call can run under
            // only one account. The whole file is held in one array, so its size is limited by
            // what File.ReadAllBytes accepts.
            var bytes = File<ReadImpersonator>.ReadAllBytes(sourceFileName);
            // Only the contents reach the destination. The source's attributes and timestamps are
            // not applied to it.
            File<Impersonator>.WriteAllBytes(destFileName, bytes);
        }

        /// <summary>
        /// Erforderliche Berechtigungen
        /// Erstellt bzw. überschreibt die angegebene Datei.
        /// </summary>
        /// <param name="path">Der eindeutige Name der zu erstellenden Datei.</param>
        /// <returns>Ein FileStream, der auf dem angegebenen Pfad wahlfrei auf die Datei zugreift.</returns>
        /// <seealso cref="System.IO.FileMode.Create"/>
        public static IWrapDisposable<FileStream, Impersonator> Create(string path)
        {
            // FileMode.Create truncates an existing file to zero length rather than failing.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.Create(path), "Create", d("path", path));
        }

        /// <summary>
        /// Erforderliche Berechtigungen
        /// Erstellt die angegebene Datei und gibt einen Stream zum Lesen und Schreiben in eine Datei 
        /// gemäß der angegebenen Puffer angegeben Größe .
        /// </summary>
        /// <param name="path">Der eindeutige Name der zu erstellenden Datei.</param>
        /// <param name="bufferSize">Die Anzahl der Bytes, die gepuffert werden soll bei.</param>
        /// <returns>Ein FileStream mit dem jeweiligen Pfad und die Puffer angegeben Größe.</returns>
        /// <exception cref="System.IO.IOException">Ein IO-Fehler ist aufgetreten, z. B. wenn ein Dateistream bereits mit der angegebenen Datei geöffnet wurde.</exception>
        public static IWrapDisposable<FileStream, Impersonator> Create(string path, int bufferSize)
        {
            // bufferSize must be greater than zero, or ArgumentOutOfRangeException is thrown.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.Create(path, bufferSize), "Create", d("path", path), d("bufferSize", bufferSize));
        }

        /// <summary>
        /// Erforderliche Berechtigungen
        /// Erstellt die angegebene Datei und gibt einen Stream zum Lesen und Schreiben in eine Datei 
        /// mit der angegebenen Puffer-Größe und den angegebenen Optionen gemäß angegeben werden.
        /// </summary>
        /// <param name="path">Der eindeutige Name der zu erstellenden Datei </param>
        /// <param name="bufferSize">Die Anzahl der Bytes, die gepuffert werden soll </param>
        /// <param name="options">Ein wert von Filecptopm, gibt zusätzliche Dateioptionen</param>
        /// <returns>Ein FileStream der auf den angegebenen Pfad die Puffer angegeben Größe und die angegebene zusätzliche Optionen zugreift.</returns>
        /// <exception cref="System.IO.IOException">Ein IO-Fehler ist aufgetreten, z. B. wenn ein Dateistream bereits mit der angegebenen Datei geöffnet wurde.</exception>
        public static IWrapDisposable<FileStream, Impersonator> Create(string path, int bufferSize, FileOptions options)
        {
            // options are passed as given, for example FileOptions.DeleteOnClose removes the file
            // when the stream closes.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.Create(path, bufferSize, options), "Create", d("path", path), d("bufferSize", bufferSize), d("options", options));
        }

        /// <summary>
        /// Erforderliche Berechtigungen
        /// Erstellt die angegebene Datei und gibt einen Stream zum Lesen und Schreiben in eine Datei 
        /// mit der angegebenen Puffer-Größe und den angegebenen Optionen gemäß angegeben werden.
        /// Mit der angegebenen System.Security.AccessControl.FileSecurity angefordert .
        /// </summary>
        /// <param name="path">Der eindeutige Name der zu erstellenden Datei </param>
        /// <param name="bufferSize">Die Anzahl der Bytes, die gepuffert werden soll </param>
        /// <param name="options">Ein wert von Filecptopm, gibt zusätzliche Dateioptionen</param>
        /// <param name="fileSecurity">Ein System.Security.AccessControl.FileSecurity instanz bestimmt des Access Control und Audit Sicherheit.</param>
        /// <returns>Ein FileStream der auf den angegebenen Pfad die Puffer angegeben Größe und die angegebene zusätzliche Optionen zugreift.</returns>
        /// <exception cref="System.IO.IOException">Ein IO-Fehler ist aufgetreten, z. B. wenn ein Dateistream bereits mit der angegebenen Datei geöffnet wurde.</exception>
        public static IWrapDisposable<FileStream, Impersonator> Create(string path, int bufferSize, FileOptions options, FileSecurity fileSecurity)
        {
            // fileSecurity is applied when the file is created, under the impersonated account.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.Create(path, bufferSize, options, fileSecurity), "Create", d("path", path), d("bufferSize", bufferSize), d("options", options), d("fileSecurity", fileSecurity));
        }

        /// <summary>
        /// Erstellt neue eine Datei, die neue Datei schreibt, und schließt die Datei dann. 
        /// Falls noch keine Zieldatei vorhanden, erstellt.
        /// </summary>
        /// <param name="path">Die Datei erstellt werden. </param>
        /// <returns>Ein instanz von System.IO.StreamWriter zum Text codiert als UTF-8-schreiben.</returns>
        public static IWrapDisposable<StreamWriter, Impersonator> CreateText(string path)
        {
            // Overwrites an existing file and writes UTF-8 without a byte order mark.
            return (IWrapDisposable<StreamWriter, Impersonator>)i.Impersonate(() => File.CreateText(path), "CreateText", d("path", path));
        }

        /// <summary>
        /// Entschlüsselt einen Datei, die von der aktuellen Konto verschlüsselt wurden.
        /// </summary>
        /// <param name="path">Eine auf der das lokale Betriebssystem gespeicherte verschlüsselte Datei, beispielsweise ein NTFS-Dateisystem. </param>
        [SecuritySafeCritical]
        public static void Decrypt(string path)
        {
            // An EFS-encrypted file can only be decrypted with the key of the account that
            // encrypted it. This call must therefore use the same Impersonator as the matching
            // Encrypt.
            i.Impersonate(() => File.Decrypt(path), "Decrypt", d("path", path));
        }

        /// <summary>
        /// Löscht die angegebene Datei.
        /// </summary>
        /// <param name="path">Der Name der zu löschenden Datei.</param>
        [SecuritySafeCritical]
        public static void Delete(string path)
        {
            // A missing file raises no exception. A missing directory in the path does.
            i.Impersonate(() => File.Delete(path), "Delete", d("path", path));
        }

        /// <summary>
        /// Verschlüsselt eine Datei, sodass nur das Konto, die die Datei verschlüsselt hat, diese wieder entschlüsseln kann.
        /// </summary>
        /// <param name="path">Eine Datei, die vom aktuellen Konto verschlüsselt wird.</param>
        [SecuritySafeCritical]
        public static void Encrypt(string path)
        {
            // Binds the file to the impersonated account's EFS key. File systems without EFS
            // support throw NotSupportedException.
            i.Impersonate(() => File.Encrypt(path), "Encrypt", d("path", path));
        }

        /// <summary>
        /// Bestimmt, ob die angegebene Datei vorhanden ist.
        /// </summary>
        /// <param name="path">Die zu überprüfende Datei.</param>
        /// <returns>true, wenn der Aufrufer über die entsprechenden Berechtigungen verfügt und der   path enthält den Namen einer vorhandenen Datei, andernfalls false. Diese Methode gibt auch false zurück, wenn  path auf null festgelegt ist, ein ungültiger Pfad ist oder sich auf ein nicht zugeordnetes Laufwerk befindet.</returns>
        [SecuritySafeCritical]
        public static bool Exists(string path)
        {
            // Never throws. Null, invalid paths and missing permissions all yield false, so false
            // does not prove the file is absent.
            return i.Impersonate(() => File.Exists(path), "Exists", d("path", path));
        }

        /// <summary>
        /// Ruft ein Objekt vom Typ "System.Security.AccessControl.FileSecurity" ab, das die Sicherheitseigenschaften einer Datei kapselt.
        /// </summary>
        /// <param name="path">Ein Pfad zu einer Datei, die die Zugriffssteuerung darstellt.</param>
        /// <returns>Ein Objekt, das die Sicherheitseigenschaften der Datei kapselt.</returns>
        public static FileSecurity GetAccessControl(string path)
        {
            // No cast is used here, unlike the value-returning calls around it. The FileSecurity
            // object holds plain data and can be used after the call.
            return i.Impersonate(() => File.GetAccessControl(path), "GetAccessControl", d("path", path));
        }

        /// <summary>
        /// Ruft ein Objekt vom Typ "System.Security.AccessControl.FileSecurity" ab, das die Sicherheitseigenschaften einer Datei kapselt.
        /// </summary>
        /// <param name="path">Ein Pfad zu einer Datei, die die Zugriffssteuerung darstellt.</param>
        /// <param name="includeSections">Einer der Werte für AccessControl, die entweder Zugriff oder Überwachung angibt bzw. anzeigt, ob beides in die Sicherheitseigenschaften der Datei eingeschlossen ist.</param>
        /// <returns>Ein Objekt, das die Sicherheitseigenschaften der Datei kapselt.</returns>
        public static FileSecurity GetAccessControl(string path, AccessControlSections includeSections)
        {
            return i.Impersonate(() => File.GetAccessControl(path, includeSections), "GetAccessControl", d("path", path), d("includeSections", includeSections));
        }

        /// <summary>
        /// Ruft die "System.IO.FileAttributes" der Datei im angegebenen Pfad ab.
        /// </summary>
        /// <param name="path">Der Pfad zu einer Datei.</param>
        /// <returns>System.IO.FileAttributes der Datei im Pfad.</returns>
        [SecuritySafeCritical]
        public static FileAttributes GetAttributes(string path)
        {
            // A missing file throws FileNotFoundException.
            return i.Impersonate(() => File.GetAttributes(path), "GetAttributes", d("path", path));
        }

        /// <summary>
        /// Gibt die Erstellungszeit für die angegebene Datei bzw. das Verzeichnis zurück.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das die Erstellungszeit abgerufen werden soll.</param>
        /// <returns>Eine Struktur, die die Erstellungszeit der Datei bzw. des Verzeichnisses enthält.</returns>
        [SecuritySafeCritical]
        public static DateTime GetCreationTime(string path)
        {
            // For a missing path, a fixed placeholder time is returned instead of throwing.
            return i.Impersonate(() => File.GetCreationTime(path), "GetCreationTime", d("path", path));
        }

        /// <summary>
        /// Gibt die Erstellungszeit für die angegebene Datei bzw. das Verzeichnis als koordinierte Weltzeit (Coordinated Universal Time, UTC) zurück.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das die Erstellungszeit abgerufen werden soll.</param>
        /// <returns>Eine Struktur, die die Erstellungszeit der Datei bzw. des Verzeichnisses in koordinierter Weltzeit (Coordinated Universal Time, UTC) enthält.</returns>
        [SecuritySafeCritical]
        public static DateTime GetCreationTimeUtc(string path)
        {
            return i.Impersonate(() => File.GetCreationTimeUtc(path), "GetCreationTimeUtc", d("path", path));
        }

        /// <summary>
        /// Gibt die zuletzt aufgetretene Zugriffszeit für die angegebene Datei bzw. den angegebenen Ordner als lokale Zeit zurück.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw den Informationen über die letzte Zugriffszeit abgerufen werden sollen.</param>
        /// <returns>Eine Struktur, die die zuletzt aufgetretene Zugriffszeit für die angegebene Datei bzw. den angegebenen Ordner als lokale Zeit enthält.</returns>
        [SecuritySafeCritical]
        public static DateTime GetLastAccessTime(string path)
        {
            // The value can be stale if the volume does not update last-access times.
            return i.Impersonate(() => File.GetLastAccessTime(path), "GetLastAccessTime", d("path", path));
        }

        /// <summary>
        /// Gibt die zuletzt aufgetretene Zugriffszeit für die angegebene Datei bzw. das angegebene Verzeichnis als UTC (Coordinated Universal Time) zurück.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw den Informationen über die letzte Zugriffszeit abgerufen werden sollen.</param>
        /// <returns>Eine Struktur, die die zuletzt aufgetretene Zugriffszeit für die angegebene Datei bzw. das angegebene Verzeichnis als UTC (Coordinated Universal Time) enthält.</returns>
        [SecuritySafeCritical]
        public static DateTime GetLastAccessTimeUtc(string path)
        {
            return i.Impersonate(() => File.GetLastAccessTimeUtc(path), "GetLastAccessTimeUtc", d("path", path));
        }

        /// <summary>
        /// Gibt das Datum und die Zeit zurück, zu denen die angegebene Datei oder das angegebene Verzeichnis zuletzt geschrieben wurde.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das Informationen über den Zeitpunkt des letzten Schreibzugriffs abgerufen werden sollen.</param>
        /// <returns>Eine Struktur, die den Zeitpunkt des letzten Schreibzugriffs enthält.</returns>
        [SecuritySafeCritical]
        public static DateTime GetLastWriteTime(string path)
        {
            return i.Impersonate(() => File.GetLastWriteTime(path), "GetLastWriteTime", d("path", path));
        }

        /// <summary>
        /// Gibt das Datum und Zeit zurück, zu denen die angegebene Datei oder das angegebene Verzeichnis zuletzt geschrieben wurde.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das Informationen über den zuletzt geschriebenen Zeitpunkt abgerufen werden sollen.</param>
        /// <returns>Eine Struktur, die den Zeitpunkt des letzten Schreibzugriffs enthält, an der UTC.</returns>
        [SecuritySafeCritical]
        public static DateTime GetLastWriteTimeUtc(string path)
        {
            return i.Impersonate(() => File.GetLastWriteTimeUtc(path), "GetLastWriteTimeUtc", d("path", path));
        }

        /// <summary>
        /// Verschiebt eine angegebene Datei an eine neue Position und ermöglicht es Ihnen, den Dateinamen anzugeben.
        /// </summary>
        /// <param name="sourceFileName">Der Name der zu verschiebenden Datei.</param>
        /// <param name="destFileName">Der neue Pfad und Name für die Datei.</param>
        [SecuritySafeCritical]
        public static void Move(string sourceFileName, string destFileName)
        {
            // Fails with IOException if the destination exists. Across volumes, Windows copies the
            // file and deletes the source, so both steps need rights for this account.
            i.Impersonate(() => File.Move(sourceFileName, destFileName), "Move", d("sourceFileName", sourceFileName), d("destFileName", destFileName));
        }

        #region tested

        /// <summary>
        /// Öffnet eine "System.IO.FileStream" im angegebenen Pfad mit lesen/schreiben-Zugriff und kein Austausch.
        /// </summary>
        /// <param name="path">Die Datei, diese zum Lesen oder Schreiben zu öffnen.</param>
        /// <param name="mode">Ein Konstante, definiert, wie die Datei zu öffnen ist.</param>
        /// <param name="access">Ein Konstante, definiert, die um auf der Datei zugegriffen werden kann.</param>
        /// <param name="share">Eine Konstante, definiert, wie die Datei im Besitz ist.</param>
        /// <returns>A new instance Eine geöffnete Datei.</returns>
        public static IWrapDisposable<System.IO.FileStream, Impersonator> Open(string path, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share)
        {
            // share decides which opens by other handles are allowed while this stream is open.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.Open(path, mode, access, share), "Open", d("path", path), d("mode", mode), d("access", access), d("share", share));
        }

        /// <summary>
        /// Öffnet ein System.IO.FileStream im angegebenen Pfad mit dem angegebenen Modus.
        /// </summary>
        /// <param name="path">Die Datei zum Öffnen zum Lesen oder Schreiben.</param>
        /// <param name="mode">Zeigt an, wie die Datei geöffnet ist.</param>
        /// <returns>Eine geöffnete Datei.</returns>
        public static IWrapDisposable<System.IO.FileStream, Impersonator> Open(string path, System.IO.FileMode mode)
        {
            // Opens with FileAccess.ReadWrite, or Write for FileMode.Append, and FileShare.None.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.Open(path, mode), "Open", d("path", path), d("mode", mode));
        }

        /// <summary>
        /// Öffnet ein System.IO.FileStream in den angegebenen Pfad und Modus und mit der angegebenen Lese/Schreib-Zugriff und kein Austausch.
        /// </summary>
        /// <param name="path">Die Datei zum Öffnen zum Lesen oder Schreiben.</param>
        /// <param name="mode">Zeigt an, wie die Datei geöffnet ist.</param>
        /// <param name="access">Einen Konstante, definiert, die um auf der Datei zugegriffen werden kann.</param>
        /// <returns>Eine geöffnete Datei.</returns>
        public static IWrapDisposable<System.IO.FileStream, Impersonator> Open(string path, System.IO.FileMode mode, System.IO.FileAccess access)
        {
            // No sharing, so any other open of this file fails until the stream is closed.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.Open(path, mode, access), "Open", d("path", path), d("mode", mode), d("access", access));
        }

        /// <summary>
        /// Öffnet ein System.IO.FileStream im angegebenen Pfad mit lesen-Zugriff.
        /// </summary>
        /// <param name="path">Die Datei zum Öffnen für den Zugriff.</param>
        /// <returns>Ein nur gelesen System.IO.FileStream auf den angegebenen Pfad.</returns>
        public static IWrapDisposable<System.IO.FileStream, Impersonator> OpenRead(string path)
        {
            // Allows other readers but no writers while the stream is open.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.OpenRead(path), "OpenRead", d("path", path));
        }

        /// <summary>
        /// Erstellt ein System.IO.StreamReader mit der UTF-8-Codierung für eine vorhandene UTF-8-codierte Textdatei.
        /// </summary>
        /// <param name="path">Die zu öffnende Datei.</param>
        /// <returns>Ein System.IO.StreamReader für UTF-8-codierten Text.</returns>
        public static IWrapDisposable<StreamReader, Impersonator> OpenText(string path)
        {
            // A byte order mark in the file overrides the UTF-8 default.
            return (IWrapDisposable<StreamReader, Impersonator>)i.Impersonate(() => File.OpenText(path), "OpenText", d("path", path));
        }

        /// <summary>
        /// Öffnet ein System.IO.FileStream im angegebenen Pfad mit dem Schreibzugriff.
        /// </summary>
        /// <param name="path">Die Datei zum Öffnen zum Schreiben.</param>
        /// <returns>Ein schreibgeschützter System.IO.FileStream zum angegebene Pfad ungeöffnet.</returns>
        public static IWrapDisposable<System.IO.FileStream, Impersonator> OpenWrite(string path)
        {
            // Uses FileMode.OpenOrCreate without truncating. Writing 3 bytes into a 10-byte file
            // leaves bytes 4 to 10 in place.
            return (IWrapDisposable<FileStream, Impersonator>)i.Impersonate(() => File.OpenWrite(path), "OpenWrite", d("path", path));
        }

        /// <summary>
        /// Öffnet eine Binärdatei, liest den gesamten Inhalt der Datei in ein Byte-Array, 
        /// und schließt dann die Datei.
        /// </summary>
        /// <param name="path">Die Datei zum Öffnen zum Lesen.</param>
        /// <returns>Ein Byte-Array, die der gesamten Dateiinhalt enthält.</returns>
        [SecuritySafeCritical]
        public static byte[] ReadAllBytes(string path)
        {
           // Files of 2 GB or more raise IOException, because the result must fit one array.
           return i.Impersonate(() => File.ReadAllBytes(path), "ReadAllBytes", d("path", path));
        }

        /// <summary>
        /// Öffnet eine Textdatei, liest alle Zeilen in der Datei und schließt dann die Datei.
        /// </summary>
        /// <param name="path">Die Datei zum Öffnen zum Lesen.</param>
        /// <param name="encoding">Die angewendete Codierung, wenn die Datei gelesen wird.</param>
        /// <returns>System.String-Arrays, die alle Zeilen des Dateiinhalts enthält. </returns>
        public static string[] ReadAllLines(string path, Encoding encoding)
        {
            // A byte order mark in the file takes precedence over encoding.
            return i.Impersonate(() => File.ReadAllLines(path, encoding), "ReadAllLines", d("path", path), d("encoding", encoding));
        }


        /// <summary>
        /// Öffnet eine Textdatei, liest alle Zeilen in der Datei und schließt dann die Datei.
        /// </summary>
        /// <param name="path">Die zu öffnende Datei für das Lesen.</param>
        /// <returns>System.String-Arrays, die alle Zeilen des Dateiinhalts enthält.</returns>
        public static string[] ReadAllLines(string path)
        {
            // Lines split at \r, \n or \r\n, and a trailing break adds no empty entry. For
            // example, "a\r\nb\n" gives ["a", "b"].
            return i.Impersonate(() => File.ReadAllLines(path), "ReadAllLines", d("path", path));
        }

        /// <summary>
        /// Öffnet eine Textdatei, liest den gesamten Inhalt der Datei in eine Zeichenfolge, und schließt dann die Datei.
        /// </summary>
        /// <param name="path">Die zu öffnende Datei zum Lesen.</param>
        /// <returns>Eine Zeichenfolge, die der gesamten Dateiinhalte enthält.</returns>
        [SecuritySafeCritical]
        public static string ReadAllText(string path)
        {
            // Detects the encoding from a byte order mark and falls back to UTF-8.
            return i.Impersonate(() => File.ReadAllText(path), "ReadAllText", d("path", path));
        }

        /// <summary>
        /// Öffnet eine Datei in einem Text-Modus, liest den gesamten Inhalt der Datei in eine Zeichenfolge angegebenen Codierung und schließt dann die Datei.
        /// </summary>
        /// <param name="path">Die Datei zum Öffnen zum Lesen.</param>
        /// <param name="encoding">Die angewendete Codierung, wenn die Datei gelesen wird.</param>
        /// <returns>Eine Zeichenfolge, die den gesamten Dateiinhalt enthält.</returns>
        [SecuritySafeCritical]
        public static string ReadAllText(string path, Encoding encoding)
        {
            return i.Impersonate(() => File.ReadAllText(path, encoding), "ReadAllText", d("path", path), d("encoding", encoding));
        }

        /// <summary>
        /// Liest die Zeilen einer Datei.
        /// </summary>
        /// <param name="path">Die zu öffnende Datei.</param>
        /// <returns>Enthält alle Zeilen einer Datei.</returns>
        public static IWrap<IEnumerable<string>, Impersonator> ReadLines(string path)
        {
            // Lines are read lazily while the caller enumerates, not inside this call. Going
            // through object makes the conversion a runtime check.
            return (IWrap<IEnumerable<string>, Impersonator>)(object)i.Impersonate(() => File.ReadLines(path), "ReadLines", d("path", path));
        }

        /// <summary>
        /// Liest die Zeilen eines Dokuments mit einem bestimmten Kodierung. 
        /// </summary>
        /// <param name="path">Die zu öffnende Datei.</param>
        /// <param name="encoding">Der Codierung die angewendet, bei Lesen einer Datei.</param>
        /// <returns>Enthält alle Zeilen einer Datei.</returns>
        public static IWrap<IEnumerable<string>, Impersonator> ReadLines(string path, Encoding encoding)
        {
            // As with the overload above, reading happens during enumeration.
            return (IWrap<IEnumerable<string>, Impersonator>)(object)i.Impersonate(() => File.ReadLines(path, encoding), "ReadLines", d("path", path), d("encoding", encoding));
        }

        /// <summary>
        /// Ersetzt der Inhalt einer angegebenen Datei durch die Inhalt einer anderen Datei, 
        /// Löschen der ursprünglichen Datei und Erstellen einer Sicherung des ersetzten Datei.
        /// </summary>
        /// <param name="sourceFileName">Der Name einer Datei, ersetzt, die Zieldateien. </param>
        /// <param name="destinationFileName">Der Name einer Datei, den Inhalt einer zu ersetzen.</param>
        /// <param name="destinationBackupFileName">Der Name der Sicherungsdatei.</param>
        public static void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName)
        {
            // destinationFileName must already exist and be on the same volume as the source.
            // After success the source file no longer exists, and a null backup name skips the
            // backup.
            i.Impersonate(() => File.Replace(sourceFileName, destinationFileName, destinationBackupFileName), "Replace", d("sourceFileName", sourceFileName), d("destinationFileName", destinationFileName), d("destinationBackupFileName", destinationBackupFileName));
        }

        /// <summary>
        /// Ersetzt der Inhalt einer angegebenen Datei durch die Inhalt einer anderen Datei, 
        /// Löschen der ursprünglichen Datei und Erstellen einer Sicherung des ersetzten Datei. 
        /// Ausnahme in angegebenen Datei-Metadaten ignorieren.
        /// </summary>
        /// <param name="sourceFileName">Der Name einer Datei, ersetzt, die Zieldateien. </param>
        /// <param name="destinationFileName">Der Name einer Datei, den Inhalt einer zu ersetzen.</param>
        /// <param name="destinationBackupFileName">Der Name der Sicherungsdatei.</param>
        /// <param name="ignoreMetadataErrors">True zu ignorieren Fehler, die von der Ersetzung von Metadaten(attribute, Zeitstempel und ACLs) von der Ziel Datei auftreten; andernfalls false.</param>
        public static void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
        {
            // With ignoreMetadataErrors true, failures to carry over attributes, timestamps and
            // ACLs do not stop the replacement.
            i.Impersonate(() => File.Replace(sourceFileName, destinationFileName, destinationBackupFileName, ignoreMetadataErrors), "Replace", d("sourceFileName", sourceFileName), d("destinationFileName", destinationFileName), d("destinationBackupFileName", destinationBackupFileName), d("ignoreMetadataErrors", ignoreMetadataErrors));
        }

        /// <summary>
        /// Legt ein Objekt fest, das die Sicherheitseigenschaften der Datei kapselt.
        /// </summary>
        /// <param name="path">Ein Pfad zu einer Datei, die die Zugriffssteuerungsbuch darstellt.</param>
        /// <param name="fileSecurity">Ein Objekt, das die Zugriffssteuerung Access Control und Audit der Eigenschaften in der Datei darstellt. </param>
        [SecuritySafeCritical]
        public static void SetAccessControl(string path, FileSecurity fileSecurity)
        {
            // Only the sections present in fileSecurity are written. The account needs the right
            // to change the file's DACL.
            i.Impersonate(() => File.SetAccessControl(path, fileSecurity), "SetAccessControl", d("path", path), d("fileSecurity", fileSecurity));
        }

        /// <summary>
        /// Legt fest, ein "System.IO.FileAttributes" für die angegebene Datei.
        /// </summary>
        /// <param name="path">Der Pfad zu der Datei.</param>
        /// <param name="fileAttributes">Ein Systemanforderungen.IO.FileAttributes Werte, die die Attribute zu ersetzen. </param>
        [SecuritySafeCritical]
        public static void SetAttributes(string path, FileAttributes fileAttributes)
        {
            // Replaces the whole attribute set. To add ReadOnly, combine it with the current
            // value, e.g. GetAttributes(path) | FileAttributes.ReadOnly.
            i.Impersonate(() => File.SetAttributes(path, fileAttributes), "SetAttributes", d("path", path), d("fileAttributes", fileAttributes));
        }

        /// <summary>
        /// Legt die Datei oder das Verzeichnis Erstellungsdatum und Zeit für die angegebene Datei bzw. das angegebene Verzeichnis fest.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das Datum und Uhrzeit der Erstellung festgelegt werden sollen.</param>
        /// <param name="creationTime">Eine DateTime, die das Erstellungsdatum und die Erstellungszeit der Datei bzw. des Verzeichnisses enthält. Diese Angabe erfolgt in Ortszeit.</param>
        public static void SetCreationTime(string path, DateTime creationTime)
        {
            // A DateTime of kind Unspecified is treated as local time and converted to UTC before
            // it is stored.
            i.Impersonate(() => File.SetCreationTime(path, creationTime), "SetCreationTime", d("path", path), d("creationTime", creationTime));
        }

        /// <summary>
        /// Legt die Erstellungszeit für die angegebene Datei bzw. das angegebene Verzeichnis fest. 
        /// Diese Angabe hat die koordinierte Weltzeit (Coordinated Universal Time, UTC).
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das die Erstellungszeit festgelegt werden soll.</param>
        /// <param name="creationTimeUtc">Eine DateTime, die als koordinierte Weltzeit (Coordinated Universal Time, UTC) die Erstellungszeit und das Erstellungsdatum der Datei bzw. des Verzeichnisses enthält.</param>
        [SecuritySafeCritical]
        public static void SetCreationTimeUtc(string path, DateTime creationTimeUtc)
        {
            // A DateTime of kind Local is converted first, while Unspecified is taken as UTC.
            i.Impersonate(() => File.SetCreationTimeUtc(path, creationTimeUtc), "SetCreationTimeUtc", d("path", path), d("creationTimeUtc", creationTimeUtc));
        }

        /// <summary>
        /// Legt Datum und Uhrzeit für den Zugriff auf die angegebene Datei bzw. das angegebene Verzeichnis fest.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das das Datum und die Uhrzeit für den letzten Zugriff festgelegt werden soll.</param>
        /// <param name="lastAccessTime">Eine DateTime mit dem Datum und der Uhrzeit, zu der für die angegebene Datei oder das angegebene Verzeichnis zuletzt zugegriffen wurde. Diese Angabe erfolgt in Ortszeit.</param>
        public static void SetLastAccessTime(string path, DateTime lastAccessTime)
        {
            // Stored as UTC after conversion from local time, as with SetCreationTime.
            i.Impersonate(() => File.SetLastAccessTime(path, lastAccessTime), "SetLastAccessTime", d("path", path), d("lastAccessTime", lastAccessTime));
        }

        /// <summary>
        /// Legt Datum und Uhrzeit für den letzten Zugriff auf die angegebene Datei bzw. das angegebene Verzeichnis fest. 
        /// Diese Angabe hat die koordinierte Weltzeit (Coordinated Universal Time, UTC).
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das das Datum und die Uhrzeit für den letzten Zugriff festgelegt werden soll.</param>
        /// <param name="lastAccessTimeUtc">Eine DateTime mit dem Datum und der Uhrzeit, zu der für die angegebene Datei oder das angegebene Verzeichnis zuletzt zugegriffen wurde. Diese Angabe hat die koordinierte Weltzeit (Coordinated Universal Time, UTC).</param>
        [SecuritySafeCritical]
        public static void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc)
        {
            i.Impersonate(() => File.SetLastAccessTimeUtc(path, lastAccessTimeUtc), "SetLastAccessTimeUtc", d("path", path), d("lastAccessTimeUtc", lastAccessTimeUtc));
        }

        /// <summary>
        /// Legt Datum und Uhrzeit für den letzten Schreibzugriff auf die angegebene Datei bzw. das angegebene Verzeichnis fest.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das das Datum und die Uhrzeit für den letzten Schreibzugriff festgelegt werden soll.</param>
        /// <param name="lastWriteTime">Eine DateTime mit dem Datum und der Uhrzeit, zu denen die angegebene Datei oder das angegebene Verzeichnis zuletzt geschrieben wurde. Diese Angabe erfolgt in Ortszeit.</param>
        public static void SetLastWriteTime(string path, DateTime lastWriteTime)
        {
            // Local time is converted to UTC before it is written, so a value in a daylight-saving
            // gap shifts.
            i.Impersonate(() => File.SetLastWriteTime(path, lastWriteTime), "SetLastWriteTime", d("path", path), d("lastWriteTime", lastWriteTime));
        }

        /// <summary>
        /// Legt Datum und Uhrzeit für den letzten Schreibzugriff auf die angegebene Datei bzw. das angegebene Verzeichnis fest.
        /// </summary>
        /// <param name="path">Die Datei oder das Verzeichnis, für die bzw. das Datum und Uhrzeit für den letzten Schreibzugriff zu machen ist.</param>
        /// <param name="lastWriteTimeUtc">Eine DateTime mit dem Datum und der Uhrzeit, zu denen die angegebene Datei oder das angegebene Verzeichnis zuletzt geschrieben wurde. Diese Angabe hat die koordinierte Weltzeit (Coordinated Universal Time, UTC).</param>
        [SecuritySafeCritical]
        public static void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc)
        {
            i.Impersonate(() => File.SetLastWriteTimeUtc(path, lastWriteTimeUtc), "SetLastWriteTimeUtc", d("path", path), d("lastWriteTimeUtc", lastWriteTimeUtc));
        }

        /// <summary>
        /// Öffnet eine neue Datei, schreibt den angegebenen Bytes-Array, der Datei und schließt dann die Datei.
        /// Wenn die Zieldatei noch nicht vorhanden ist, erstellt sie anderenfalls wird es überschrieben.
        /// </summary>
        /// <param name="path">Die Datei, in die Bytes schreiben.</param>
        /// <param name="bytes">System.Byte-Array enthält. </param>
        [SecuritySafeCritical]
        public static void WriteAllBytes(string path, byte[] bytes)
        {
            // Overwrites any existing file. An empty array gives a zero-length file.
            i.Impersonate(() => File.WriteAllBytes(path, bytes), "WriteAllBytes", d("path", path), d("bytes", bytes));
        }

        /// <summary>
        /// Erstellt eine neue Datei, schreibt das angegebene Zeichenfolgenarray zu der Datei und schließt dann die Datei.
        /// </summary>
        /// <param name="path">Die Datei, in die Sie Zeilen schreiben möchten. </param>
        /// <param name="contents">Die in die Datei zu schreibende Zeichenfolgen.</param>
        public static void WriteAllLines(string path, string[] contents)
        {
            // Every line is followed by a line break. For example, ["a", "b"] becomes
            // "a\r\nb\r\n", UTF-8 without a byte order mark.
            i.Impersonate(() => File.WriteAllLines(path, contents), "WriteAllLines", d("path", path), d("contents", contents));
        }

        /// <summary>
        /// Erstellt eine neue Datei, schrebit das angegebene Zeichenfolgenarray zu der Datei 
        /// mit der angegebenen Codierung und schließt dann die Datei.
        /// </summary>
        /// <param name="path">Die Datei, in die Sie Zeilen schreiben möchten. </param>
        /// <param name="contents">Die Zeilen zum Schreiben in die Datei.</param>
        /// <param name="encoding">Das zu verwendende Zeichenkodierung.</param>
        public static void WriteAllLines(string path, string[] contents, Encoding encoding)
        {
            i.Impersonate(() => File.WriteAllLines(path, contents, encoding), "WriteAllLines", d("path", path), d("contents", contents), d("encoding", encoding));
        }

        /// <summary>
        /// Erstellt eine neue Datei, schreibt die angegebene Auflistung der Zeichenfolgen in die Datei 
        /// und schließt anschließend die Datei erstellt.
        /// </summary>
        /// <param name="path">Die Datei, in die Sie Zeilen schreiben möchten. </param>
        /// <param name="contents">Auflistung der Zeichenfolgen  in die Datei geschrieben werden.</param>
        public static void WriteAllLines(string path, IEnumerable<string> contents)
        {
            // contents is enumerated during this call, so a lazy sequence runs under the
            // impersonated account.
            i.Impersonate(() => File.WriteAllLines(path, contents), "WriteAllLines", d("path", path), d("contents", contents));
        }

        /// <summary>
        /// Erstellt eine neue Datei, schreibt die angegebene Auflistung der Zeichenfolgen in die Datei 
        /// unter Verwendung der angegebenen Codierung und schließt die Datei erstellt.
        /// </summary>
        /// <param name="path">Die Datei, in die Sie Zeilen schreiben möchten. </param>
        /// <param name="contents">Liste von Zeichenfolgen, die in die Datei geschrieben werden.</param>
        /// <param name="encoding">Das zu verwendende Zeichenkodierung.</param>
        public static void WriteAllLines(string path, IEnumerable<string> contents, Encoding encoding)
        {
            i.Impersonate(() => File.WriteAllLines(path, contents, encoding), "WriteAllLines", d("path", path), d("contents", contents), d("encoding", encoding));
        }

        /// <summary>
        /// Erstellt eine neue Datei, schreibt die angegebene Zeichenfolge in die Datei und schließt dann die Datei.
        /// Falls noch keine Zieldatei vorhanden, erstellt sie anderenfalls wird es überschrieben.
        /// </summary>
        /// <param name="path">Der zu schreibende Datei.</param>
        /// <param name="contents">Die zu schreibende Zeichenfolge in die Datei.</param>
        [SecuritySafeCritical]
        public static void WriteAllText(string path, string contents)
        {
            // Overwrites the file. An empty string gives a zero-length file.
            i.Impersonate(() => File.WriteAllText(path, contents), "WriteAllText", d("path", path), d("contents", contents));
        }

        /// <summary>
        /// Erstellt eine neue Datei, schreibt die angegebene Zeichenfolge in die Datei unter Verwendung 
        /// der angegebenen Codierung und schließt dann die Datei.Wenn die Zieldatei noch nicht vorhanden ist, wird sie erstellt.
        /// Anderenfalls wird sie überschrieben.
        /// </summary>
        /// <param name="path">Die Datei, in die Sie Text möchten. </param>
        /// <param name="contents">Die zu schreibende Zeichenfolge in die Datei.</param>
        /// <param name="encoding">Das zu verwendende Zeichencodierung.</param>
        [SecuritySafeCritical]
        public static void WriteAllText(string path, string contents, Encoding encoding)
        {
            // An encoding with a preamble, such as Encoding.UTF8, writes its byte order mark
            // first, 3 bytes for UTF-8.
            i.Impersonate(() => File.WriteAllText(path, contents, encoding), "WriteAllText", d("path", path), d("contents", contents), d("encoding", encoding));
        }
        #endregion
    }
}

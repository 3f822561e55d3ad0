/*
 * Reads one named entry from an in-memory zip archive on a background task that the constructor
 * starts, and keeps the entry's bytes. GetBytes blocks on that same task and GetBytesAsync awaits
 * it, then both return the array the task stored.
 */
using System.IO.Compression;
using System.IO;
using System.Threading.Tasks;
using System;

namespace OF.Zugferd.Mustang {
    class AsyncFileResult{

        public string FileName { get; private set; }

        ZipArchiveEntry entry;

        byte[] bytes;

        public Task Task { get; private set; }

        public AsyncFileResult(byte[] zip, string entry) {
            FileName = entry;
            Task = Task.Run(
                async () => {
                    using (MemoryStream stream = new MemoryStream(zip)) {
                        using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read)) {
                            // A missing entry name gives null here, so Open throws and the task
                            // faults; both getters then rethrow that failure.
                            this.entry = archive.GetEntry(entry);
                            using (Stream s = this.entry.Open()) {
                                using (MemoryStream ms = new MemoryStream()) {
                                    // The continuation rethrows any copy error before storing the
                                    // array, and awaiting it keeps the task unfinished until bytes
                                    // is set.
                                    await s.CopyToAsync(ms).ContinueWith(t => {
                                        t.GetAwaiter().GetResult();
                                        s.Close();
                                        s.Dispose();
                                        bytes = ms.ToArray();
                                        return;
                                    });
                                    return;
                                }
                            }
                        }
                    }
                }
            );
        }

        public byte[] GetBytes() {
            Task.Wait();
            return bytes;
        }

        public async Task<byte[]> GetBytesAsync() {
            await Task;
            return bytes;
        }

    }
}

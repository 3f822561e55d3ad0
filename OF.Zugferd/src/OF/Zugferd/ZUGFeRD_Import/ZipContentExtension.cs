/*
 * Extracts chosen entries from a zip held in memory. It first reads the entry names once, then
 * starts one AsyncFileResult per wanted name that is present. Each result reads its entry on its
 * own task from its own archive over the same bytes, and the method waits for all of them before
 * building a name-to-bytes dictionary.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace OF.Zugferd.ZUGFeRD_Import
{
	internal static class ZipContentExtension
	{
		/// <summary>
		/// Names are matched against each entry's Name, the last path segment, so an entry in a
		/// subfolder also matches. Wanted names that are absent produce no key. A duplicate wanted
		/// name makes ToDictionary throw.
		/// </summary>
		public static Dictionary<string, byte[]> ExtractFilesFromZipStream(this byte[] zip, params string[] fileNamesToExtract)
		{
			string[] names = null;
			using (var stream = new MemoryStream(zip))
			{
				// leave the memory stream open by specifing true for the third parameter of the ZipArchive constructor
				// a leave open of true means that the underlying stream will not be closed when the zip archive is closed
				using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
				{
					names = archive.Entries.Select(e => e.Name).ToArray();
				}				
			}
			// Each result opens a separate archive, so the parallel tasks never share a stream.
			var files = fileNamesToExtract.Where(n => names.Contains(n)).AsParallel().Select(n => new AsyncFileResult(zip, n)).ToArray();
			Task.WaitAll(files.Select(a => a.Task).ToArray());
			return files.ToDictionary(k => k.FileName, v => v.GetBytes());
		}
	}

	internal class AsyncFileResult
	{
		public string FileName { get; private set; }

		public Task Task { get; private set; }

		private ZipArchiveEntry entry;
		private byte[] bytes;

		/// <summary>
		/// The task starts at construction. The bytes field is filled only when it completes, and
		/// First throws if the entry is absent.
		/// </summary>
		public AsyncFileResult(byte[] zip, string entry)
		{
			this.FileName = entry;
			Task = Task.Run(async () =>
			{
				using var stream = new MemoryStream(zip);
				using var archive = new ZipArchive(stream, ZipArchiveMode.Read);
				this.entry = archive.Entries.First(e => e.Name == entry);
				using var s = this.entry.Open();
				using var ms = new MemoryStream();
				await s.CopyToAsync(ms).ContinueWith(t =>
				{
					s.Close(); s.Dispose();
					t.GetAwaiter().GetResult();
					bytes = ms.ToArray();
				});
			});
		}

		/// <summary>
		/// Blocks until the extraction task ends, rethrowing its failure, and then returns the
		/// copied bytes.
		/// </summary>
		public byte[] GetBytes()
		{
			this.Task.Wait();
			return this.bytes;
		}

		public async Task<byte[]> GetBytesAsync()
		{
			await this.Task;
			return this.bytes;
		}
	}
}

using System.IO;
using System.IO.Compression;

namespace DalsaVio.Utils.Zip
{
	public static class ZipArchiveEntryExtensions
	{
		/// <summary>
		/// The entry's whole content, decompressed.
		/// </summary>
		public static byte[] GetUncompressedBytes(this ZipArchiveEntry entry)
		{
			// The whole entry is held in memory at once, so a large entry needs that much memory.
			using (Stream stream = entry.Open())
			using (var content = new MemoryStream())
			{
				stream.CopyTo(content);
				return content.ToArray();
			}
		}
	}
}

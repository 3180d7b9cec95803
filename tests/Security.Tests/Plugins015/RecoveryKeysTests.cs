using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using DalsaVio.VelraBex.Types.CipherConfiguration;
using Xunit;

namespace Security.Tests.Plugins015
{
	/// <summary>
	/// The key file written by the recovery tools is read back byte by byte.
	/// </summary>
	public class RecoveryKeysTests
	{
		static FileEncryptionKey Key(byte seed)
		{
			// The Guid is 16 bytes of the seed. KeyData is 64 bytes counting up from the seed, so
			// Key(1) and Key(2) differ.
			return new FileEncryptionKey { Guid = Enumerable.Repeat(seed, 16).ToArray(), KeyData = Enumerable.Range(seed, 64).Select(b => (byte)b).ToArray() };
		}

		[Fact]
		public void RecoveredKeysAreSavedToAKeyFileThatReadsBack()
		{
			var keys = new FileEncryptionKeyCollection { Key(1), Key(2) };
			var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".key");
			// Type.GetType returns null if the assembly can't be loaded, and the next line then
			// throws.
			var tools = Type.GetType("DalsaVio.VelraBex.PluginsArea.FileEncryptionForms.FileEncryptionRecoveryTools, DalsaVio.VelraBex.PluginArea");
			Assert.True((bool)tools.GetMethod("FDEKeysSaveAs").Invoke(null, new object[] { file, keys }));

			// version, MD5 of the key block, then the block: key count and the key data, counts big-endian.
			byte[] data = File.ReadAllBytes(file);
			File.Delete(file);
			// 4 version + 16 MD5 + 4 count + 2 × 64 key bytes = 152. The Guids are not written.
			Assert.Equal(4 + 16 + 4 + 2 * 64, data.Length);
			Assert.Equal(0, IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, 0)));
			// The block starts at 20, after the 4-byte version and the 16-byte MD5.
			byte[] block = data.Skip(20).ToArray();
			using (MD5 md5 = MD5.Create())
			{
				Assert.Equal(md5.ComputeHash(block), data.Skip(4).Take(16).ToArray());
			}
			Assert.Equal(2, IPAddress.NetworkToHostOrder(BitConverter.ToInt32(block, 0)));
			Assert.Equal(Key(1).KeyData.Concat(Key(2).KeyData), block.Skip(4));
		}
	}
}

/*
 * Holds a file's name, size, MD5 hash, contents and date, for a file that is either on the local
 * machine or on the server. The local flag given to the constructor decides which UpdateFileInfo
 * overload does anything: the path overload reads and hashes a local file, and the connection
 * overload parses a stats reply for the fixed server path. A remote instance always reports
 * SERVERFILENAME as its name.
 */
using System;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using DalsaVio.VelraBex.Plugins.Properties;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Summary description for ServerFilesManage.
	/// </summary>
	internal abstract class ServerFileInfo
	{
		/// <summary>
		/// Set once in the constructor; Filename and both UpdateFileInfo overloads branch on it.
		/// </summary>
		protected bool local;

		protected string _Filename = String.Empty;
		protected int _FileSize = 0;
		protected byte[] _HashMD5 = null;
        protected byte[] _FileBuffer = null;
		protected DateTime _FileDate = DateTime.MinValue;

		protected const uint MAX_FILE_SIZE = 1048576; // 1Mo
		protected const int HASH_SIZE = 16;
		protected const int INFO_STRUCT_SIZE = 24; // 24 = HASH_SIZE + sizeof(int) + sizeof(int)

        public const string SERVERFILENAME = "batch/upload_file.srn";

        public ServerFileInfo(bool local)
		{
			this.local = local;
		}

		public string Filename
		{
			get
			{
                if (!local)
                    return SERVERFILENAME;
				return _Filename;
			}
		}

		public int FileSize
		{
			get
			{
				return _FileSize;
			}
		}

		public byte[] HashMD5
		{
			get
			{
				return _HashMD5;
			}
		}

        public byte[] FileBuffer
        {
            get
            {
                return _FileBuffer;
            }
        }

		public DateTime FileDate
		{
			get
			{
				return _FileDate;
			}
		}
	}

	internal sealed class ServerFile : ServerFileInfo
	{
		public ServerFile(bool local)
			: base(local)
		{
		}

		// Existe sur la machine locale
		public bool UpdateFileInfo(string filename)
		{
			if (local)
			{
				if (!File.Exists(filename))// Rien à afficher, le fichier n'existe pas en local
					return false;

				_Filename = filename;

                using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					_FileSize = (int)stream.Length;

					// A file longer than 1048576 bytes resets the size to 0 and returns false,
					// leaving the buffer and hash as they were.
					if (_FileSize > MAX_FILE_SIZE) // A cause du buffer, on limite à 1Mo
					{
						_FileSize = 0;
						return false;
					}

					_FileBuffer = new byte[_FileSize];

					stream.Read(_FileBuffer, 0, _FileSize);

					HashAlgorithm hashAlg = new MD5CryptoServiceProvider();

					try 
					{
						_HashMD5 = hashAlg.ComputeHash(_FileBuffer);
					}
					finally
					{
						if (hashAlg != null)
							hashAlg.Clear();						
					}			
				}

				return true;
			}
			return false;
		}

        public void UpdateFileInfo(NetworkConnection connection)
        {

            if (!local)
            {
                // For a remote file, Filename is the fixed server path. A reply is used only when
                // it is exactly 24 bytes; null or any other length keeps the previous values.
                byte[] StatsBuffer = connection.GetFileStats(Filename);

                if ((StatsBuffer != null) && (StatsBuffer.Length == INFO_STRUCT_SIZE))
                {
                    _HashMD5 = new byte[HASH_SIZE];
                    Buffer.BlockCopy(StatsBuffer, 0, _HashMD5, 0, HASH_SIZE);
                    // Size and date follow the 16-byte hash as big-endian ints, and
                    // NetworkToHostOrder swaps them on little-endian hosts, so bytes 00 00 04 00
                    // at offset 16 give a size of 1024. The int at offset 20 is read as Unix
                    // seconds.
                    _FileSize = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(StatsBuffer, HASH_SIZE));
                    _FileDate = DateUtils.DateTimeFromUnixTime(IPAddress.NetworkToHostOrder(BitConverter.ToInt32(StatsBuffer, HASH_SIZE + sizeof(int))));
                }
            }
        }
    }
}

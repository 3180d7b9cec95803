using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Security.Cryptography;

using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
	internal sealed class UploadedFile
	{
		#region constants

		/// <summary>
		/// Configuration File
		/// </summary>
		private const string CONF_FILE = "conf/conf.srx";

		#endregion

		#region attributes
		/// <summary>
		/// The true/false argument selects the local or the server side of the same file.
		/// </summary>
		private ServerFile _LocalFile = new ServerFile(true);
		private ServerFile _ServerFile = new ServerFile(false);
		#endregion

		#region properties
		public ServerFileInfo Local
		{
			get { return _LocalFile; }
		}
		public ServerFileInfo Server
		{
			get { return _ServerFile; }
		}
		public bool IsSame
		{
			// Both the MD5 hash and the size must match for the files to count as identical.
			get
			{
				// verify size
				if (DalsavioComparer.ByteArrayEquals(_LocalFile.HashMD5, _ServerFile.HashMD5) && _LocalFile.FileSize == _ServerFile.FileSize)
					return true;
				return false;
			}
		}
		#endregion

		#region public methods

		/// <summary>
		/// update server database informations
		/// </summary>
		public void UpdateStat(NetworkConnection connection)
		{
			_ServerFile.UpdateFileInfo(connection);
		}

		/// <summary>
		/// Update local database informations
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool SetLocalFile(string filename)
		{
			return _LocalFile.UpdateFileInfo(filename);
		}

		/// <summary>
		/// upload local file to the server together with the updated configuration file
		/// </summary>
		public void Upload(NetworkConnection connection, ModSynchro sync, string version)
		{
			// uploaded file notified in the configuration file
			UpdateConfigurationVersion(connection, sync, version);
			// update master database !
			MemoryStream ms = new MemoryStream(_LocalFile.FileBuffer, 0, _LocalFile.FileSize);
			// The local content is sent under the server file's name, replacing it in place.
			sync.AddFileToSend(_ServerFile.Filename, ms);
			// The configuration was queued before the file, so both go in the same synchronization
			// call.
			connection.UpdateConfigurationFileV4(sync);
		}

		/// <summary>
		/// download the file from the server
		/// </summary>
		/// <param name="filename">filename</param>
		public void Download(NetworkConnection connection, string filename)
		{
			using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite))
			{
				byte[] data = connection.DownloadFile(_ServerFile.Filename);
				if (data != null)
					fs.Write(data, 0, data.Length);
			}
		}

		#endregion

		#region version management

		/// <summary>
		/// Any failure while fetching or rewriting the configuration is swallowed, so the upload
		/// continues without a configuration update.
		/// </summary>
		private void UpdateConfigurationVersion(NetworkConnection connection, ModSynchro sync, string version)
		{
			try
			{
				//
				// 1) get current configuration
				byte[] data = connection.DownloadFile(CONF_FILE);
				if (data != null)
				{
					// parse configuration
					XmlDocument xmldoc = new XmlDocument();
					// With no resolver, the downloaded XML cannot pull in external entities or
					// DTDs.
					xmldoc.XmlResolver = null;
					using (MemoryStream ms = new MemoryStream(data))
					{
						xmldoc.Load(ms);
					}
					// update version
					XmlNode nod = xmldoc.SelectSingleNode("srx");
					// Without an srx root there is nothing to version, and the configuration is
					// not queued for sending.
					if (nod == null)
                         return;
                    // version
                    XmlAttribute att_version = nod.Attributes["version"];
					if (att_version != null)
						att_version.Value = version;
					// update module informations
					XmlNodeList lst = xmldoc.SelectNodes("/srx/conf[@agent='moddb']/version");
                    foreach (XmlNode n in lst)
					{
						XmlAttribute att_value = n.Attributes["value"];
						if (att_value != null)
							att_value.Value = version;
					}
					// save configuration
					MemoryStream msf = new MemoryStream();
					// UTF-8 with no indentation; the stream is not rewound here, so its position
					// is left at the end after writing.
					XmlTextWriter writer = new XmlTextWriter(msf, Encoding.UTF8);
					writer.Formatting = Formatting.None;
					xmldoc.Save(writer);
					writer.Flush();
					// confniguration file ready for upload !
					sync.AddFileToSend(CONF_FILE, msf);
                }
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}

using System.Collections;
using System.IO;
using System.Security.Cryptography;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Monitoring.Logs.Resources;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// The log categories as one entity, so that the diff factory can compare the categories in
	/// the database with the ones being checked in (Log Manager history).
	/// </summary>
	public sealed class DiffLogManager : SKEntity
	{
		private readonly Hashtable _Logs = new Hashtable();

		/// <summary>
		/// The filters of each category by filter identifier, keyed by log type.
		/// </summary>
		[LocalizableName("log manager")]
		public Hashtable Logs
		{
			get { return _Logs; }
		}

		/// <summary>
		/// Adds the categories; the MD5 covers every filter, so two managers with the same
		/// filters compare as unchanged.
		/// </summary>
		public void AddLogs(ArrayList logs)
		{
			using (MemoryStream data = new MemoryStream())
			{
				foreach (LogCategory category in logs)
				{
					_Logs[category.LogType] = category.DiffFilters;
					foreach (FilterParams filter in category.Filters)
					{
						byte[] filterMd5 = XmlUtils.GenerateDataAndGetMd5(filter);
						data.Write(filterMd5, 0, filterMd5.Length);
					}
				}
				using (MD5 md5 = MD5.Create())
				{
					SetMD5(md5.ComputeHash(data.ToArray()));
				}
			}
		}
	}
}

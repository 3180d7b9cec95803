/*
 * Keeps one shared registry of decrypted licenses, which maps each license ID to the environment
 * it is bound to and to its product data. It also builds a running product total and a combined
 * version mask across all licenses. Clear must run before any Add: it resets the maps and sets the
 * reference date used for expiry, which stays at DateTime.MaxValue until then, so every license
 * added before a Clear is marked expired. The per-environment queries find an environment's
 * license key by a reverse scan of the ID-to-environment map and then read that key's product. Any
 * failure in them is logged and turns into a neutral default.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Utils;

using DalsaVio.VelraBex.Types.Environment;

using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

using DalsaVio.Utils.Crypto;

namespace DalsaVio.VelraBex.Types.License
{
	/// <summary>
	/// Gère toutes les informations de license
	/// </summary>
	public class LicenseManager
	{
		#region Member

		/// <summary>
		/// Created once by the static constructor and handed out through Instance; the constructor
		/// is private.
		/// </summary>
		private static readonly LicenseManager _Instance;

		/// <summary>
		/// License ID string to the boxed environment Guid it is bound to, keyed the same way as
		/// _licenceIdToInfo.
		/// </summary>
		private readonly Hashtable _licenceIdToEnvId = new Hashtable();
		private readonly Hashtable _licenceIdToInfo = new Hashtable();

		/// <summary>
		/// Reference date for expiry. A license whose ExpiredDate is earlier than this is treated
		/// as expired.
		/// </summary>
		private System.DateTime _dataBaseDate = System.DateTime.MaxValue;
		private Product2 _globalProduct = new Product2();

		/// <summary>
		/// Bitwise OR of the ProductVersion of every license added since the last Clear, expired
		/// ones included.
		/// </summary>
		private EVersions _globalVersion;

		#endregion

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static LicenseManager()
		{
			_Instance = new LicenseManager();
		}

		private LicenseManager()
		{
		}

		#region Properties

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Licence")]
		public Product2 GetCurrentEnvironmentLicence
		{
			get
			{
				// Returns null when no current environment is set, whereas
				// GetCurrentEnvironmentVersion and IsPermittedForCurrentEnvironment dereference
				// CurrentEnvironment outside any try and throw instead.
				if ( CurrentEnvironment != null )
					return GetProduct(CurrentEnvironment.Guid);

				return null;
			}
		}

		public static LicenseManager Instance
		{
			get
			{
				return _Instance;
			}
		}

		/// <summary>
		/// Gets all versions contained in the license database
		/// </summary>
		public EVersions GlobalVersion
		{
			get { return _globalVersion; }
		}

		/// <summary>
		/// global product information
		/// </summary>
		public Product2 GlobalProduct
		{
			get
			{
				return _globalProduct;
			}
		}

		#endregion

		#region COMMON

		/// <summary>
		/// Static, so it is shared by every caller of the singleton.
		/// </summary>
		public static SKEnvironment CurrentEnvironment { get; set; }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public bool IsLicenseAlreadyUse(string licenseId, Guid environmentId)
		{
			try
			{
				object obj = _licenceIdToEnvId[licenseId];

				// A license counts as in use only when it is bound to a non-empty environment
				// other than the one asking. For example, a license bound to environment E returns
				// false for E and true for any other environment. A null licenseId makes the
				// Hashtable throw, and the catch turns that into false.
				if ((obj == null) || (obj.Equals(System.Guid.Empty) == true))
					return false;

				return ( ! environmentId.Equals(obj));
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region INITIALISATION

		/// <summary>
		/// Clear all license information
		/// </summary>
		public void Clear(System.DateTime utcDatabase)
		{
			_globalProduct.Reset();
			_licenceIdToEnvId.Clear();
			_licenceIdToInfo.Clear();
			_globalVersion = EVersions.None;

			// Compares the local clock, converted to UTC, with the database time. When the clock
			// is later, it stores DateTime.Now as a local time; otherwise it keeps the database
			// time.
			if (DateUtils.DateTimeLocalToUtc(System.DateTime.Now) > utcDatabase) // the computer clock is syncronized or not from the server
				_dataBaseDate = System.DateTime.Now;
			else
				_dataBaseDate = utcDatabase;
		}

		#endregion

		#region Public Methods

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public ELicenseInformation Add(byte[] license, Guid environment)
		{
			try
			{
				// An empty environment Guid is rejected before any decryption and reports None
				// rather than InvalidFile.
				if (System.Guid.Empty.Equals(environment) == true)
					return ELicenseInformation.None;

				Product2 tmp = new Product2();

				byte[] data = CryptoUtils.DecryptData(license);
				tmp.MyData = data;

				// A license whose ID equals the empty Guid string falls through and reports
				// InvalidFile, as a decryption or parsing exception does.
				if ((tmp != null) && (tmp.ID != System.Guid.Empty.ToString()))
				{
					ELicenseInformation licence = ELicenseInformation.Valid;

					// Expired licenses are still stored and still add their version to
					// _globalVersion, but they are left out of _globalProduct. The result is then
					// Valid combined with Expired.
					if (tmp.ExpiredDate < _dataBaseDate)
					{
						tmp.ExpiredLicence();
						licence |= ELicenseInformation.Expired;
					}
					else
					{
						_globalProduct += tmp;
					}

					// A repeated license ID overwrites both map entries, but the += above runs
					// again for it.
					_licenceIdToInfo[tmp.ID] = tmp;
					_licenceIdToEnvId[tmp.ID] = environment;
					_globalVersion |= tmp.ProductVersion;

					return licence;
				}
			}
			catch ( Exception ex )
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}

			return ELicenseInformation.InvalidFile;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "guid")]
		public Product2 GetProduct(Guid environmentGuid)
		{
			Product2 product = null;

			try
			{
				// When one environment holds several licenses, which key comes back depends on the
				// Hashtable's enumeration order.
				Guid k = GetLicenseKeyForEnv(environmentGuid);
				object env = _licenceIdToEnvId[k.ToString()];
				// For an unbound environment, k is Guid.Empty, and this check returns before
				// anything is read.
				if ((k == System.Guid.Empty) || (env == null))
					return product;

				if (! (env is Guid ) )
					return product;

				return  _licenceIdToInfo[k.ToString()] as Product2;
			}
			catch ( Exception ex )
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}

			return product;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "guid")]
		public DateTime GetExpired(Guid environmentGuid)
		{
			DateTime date = DateTime.MinValue;
		    try
		    {
		        Guid k = GetLicenseKeyForEnv(environmentGuid);
		        object env = _licenceIdToEnvId[k.ToString()];
		        if ((k == System.Guid.Empty) || (env == null))
		            return date;

		        if (!(env is Guid))
		            return date;

		        Product2 product = _licenceIdToInfo[k.ToString()] as Product2;
		        if (product == null)
		            return date;

		        return product.ExpiredDate;
		    }
		    catch ( Exception ex )
		    {
		        Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
		    }

		    return date;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public EVersions GetCurrentEnvironmentVersion()
		{
			return GetEnvironmentVersion(CurrentEnvironment.Guid);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "guid")]
		public EVersions GetEnvironmentVersion(Guid environmentGuid)
		{
			EVersions retVal = EVersions.None;

			try
			{
				Guid k = GetLicenseKeyForEnv(environmentGuid);
				object env = _licenceIdToEnvId[k.ToString()];
				if ((k == System.Guid.Empty) || (env == null))
					return retVal;

				if (!(env is Guid))
					return retVal;

				Product2 product = _licenceIdToInfo[k.ToString()] as Product2;
				if (product == null)
					return retVal;

				return product.ProductVersion;
			}
			catch ( Exception ex )
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}

			return retVal;
		}

		/// <summary>
		/// A linear scan over all license IDs. Guid.Equals(object) matches only a boxed Guid of the
		/// same value. A key that is not in Guid format makes new Guid throw, and the public
		/// callers catch that.
		/// </summary>
		private Guid GetLicenseKeyForEnv(Guid environmentGuid)
		{
			foreach (string key in _licenceIdToEnvId.Keys)
			{
				if (environmentGuid.Equals(_licenceIdToEnvId[key]))
				{
					return new Guid(key);
				}
			}
			return Guid.Empty;
		}

		public bool IsPermittedForCurrentEnvironment(EVersions requestAccess)
		{
			return IsPermittedForEnvironment(CurrentEnvironment.Guid, requestAccess);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "guid")]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "env")]
		public bool IsPermittedForEnvironment(Guid environmentGuid, EVersions requestAccess)
		{
			bool retVal = false;

			try
			{
				Guid k = GetLicenseKeyForEnv(environmentGuid);
				object env = _licenceIdToEnvId[k.ToString()];
				if ((k == System.Guid.Empty) || (env == null))
					return false;

				if (!(env is Guid))
					return false;

				Product2 product = _licenceIdToInfo[k.ToString()] as Product2;
				if (product == null)
					return false;

				// Any shared bit is enough. If requestAccess has two flags and the product has
				// only one of them, the result is still true.
				retVal = ((requestAccess & product.ProductVersion) != 0);
			}
			catch ( Exception ex )
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}

			return retVal;
		}

		#endregion
	}
}

/*
 * Keeps a process-wide registry of decrypted licences, each bound to one environment GUID, and
 * answers per-environment questions about them. Add decrypts a licence blob, parses it as Product2
 * and checks its end date against the reference date set by Clear. It then records the licence in
 * two hashtables keyed by the licence ID string. Licences that are still running are also summed
 * into GlobalProduct, and their product flags are ORed into GlobalVersion. Every per-environment
 * getter first maps the environment back to a licence ID and returns a default value on any miss
 * or exception. Clear is meant to run before a fresh series of Add calls, since it sets the expiry
 * reference date and empties the totals.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using DalsaVio.VelraBex._Types;

namespace DalsaVio._Utils
{
    public class LicenceManager
    {
        /// <summary>
        /// Created once during type initialization, so Instance never returns null.
        /// </summary>
        private static LicenceManager _Instance = new LicenceManager();
        public static LicenceManager Instance { get { return _Instance; } }

        /// <summary>
        /// Maps the licence ID string (the GUID text from Product2.ID) to its Product2, including
        /// licences marked expired.
        /// </summary>
        private Hashtable _LicenceIdToInfo = new Hashtable();
        /// <summary>
        /// Maps the licence ID string to the boxed environment Guid it was added for; the getters
        /// scan it backwards to find an environment's licence.
        /// </summary>
        private Hashtable _LicenceIdToEnvId = new Hashtable();
        /// <summary>
        /// Reference date for expiry. Until Clear sets it, it stays at MaxValue, so Add marks every
        /// licence whose end date is below MaxValue (anything but an unlimited one) as expired.
        /// </summary>
        private DateTime _DataBaseDate = DateTime.MaxValue;
        /// <summary>
        /// OR of the ProductVersion of every added licence; an expired one contributes nothing
        /// because ExpiredLicence has already reset its flags to none.
        /// </summary>
        private eVersion _GlobalVersion = eVersion.none;
        /// <summary>
        /// Set by Add when a blob parses only in the old Product layout; Clear does not reset it,
        /// so once true it stays true.
        /// </summary>
        private bool _HavingOldLicense = false;
        /// <summary>
        /// Running sum, through Product2's + operator, of the counts of non-expired licences; each
        /// addition replaces it with a new instance.
        /// </summary>
        private Product2 _GlobalProduct = new Product2();

        public eVersion GlobalVersion { get { return _GlobalVersion; } }
        public Product2 GlobalProduct { get { return _GlobalProduct; } }
        /// <summary>
        /// True only when the licence ID is already bound to a non-empty environment other than the
        /// one given. Unknown IDs, IDs bound to Guid.Empty and any exception (such as a null ID,
        /// which Hashtable rejects) all give false.
        /// </summary>
        public bool IsLicenseAlreadyUse(string licenseID, Guid EnvironmentID)
        {
            try
            {
                object _EnvID = _LicenceIdToEnvId[licenseID];
                if (_EnvID == null || Guid.Empty.Equals(_EnvID))
                    return false;
                return !EnvironmentID.Equals(_EnvID);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Empties the totals and both maps, then picks the expiry reference date. If the current
        /// time converted to UTC is already past utcdatabase, DateTime.Now is used; otherwise
        /// utcdatabase itself is used.
        /// </summary>
        public void Clear(DateTime utcdatabase)
        {
            _GlobalProduct.Reset();
            _LicenceIdToEnvId.Clear();
            _LicenceIdToInfo.Clear();
            _GlobalVersion = eVersion.none;
            if (DateUtils.DateTimeLocalToUtc(DateTime.Now) > utcdatabase)
                _DataBaseDate = DateTime.Now;
            else
                _DataBaseDate = utcdatabase;
        }

        public bool HavingOldLicense { get { return _HavingOldLicense; } }

        /// <summary>
        /// Serializes with BinaryFormatter; on failure the exception is logged and a one-byte array
        /// is returned rather than null.
        /// </summary>
        public static byte[] ToByteArray(sSkyAvrLic savlic)
        {
            byte[] array = new byte[1];
            try
            {
                using (MemoryStream mem = new MemoryStream())
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    bin.Serialize(mem, savlic);
                    array = mem.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return array;
        }
        /// <summary>
        /// Reverse of ToByteArray. A null array yields a default-constructed sSkyAvrLic. A stream
        /// that fails to deserialize, or an object that is not an sSkyAvrLic, also yields the
        /// default, after logging.
        /// </summary>
        public static sSkyAvrLic FromByteArray(byte[] array)
        {
            sSkyAvrLic ret = new sSkyAvrLic();
            if (array == null)
                return ret;
            try
            {
                using (MemoryStream mem = new MemoryStream(array))
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    ret = (sSkyAvrLic)bin.Deserialize(mem);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return ret;
        }
        /// <summary>
        /// Returns none for an empty environment, valid (possibly with expired) for a Product2
        /// blob, and old_format for a blob that only the old Product layout accepts. Anything else,
        /// and any exception, gives invalid_file.
        /// </summary>
        public eLicenceInfo Add(byte[] lic, byte[] avlic, Guid env)
        {
            try
            {
                if (Guid.Empty.Equals(env))
                    return eLicenceInfo.none;

                Product2 p = new Product2();
                // A decryption failure throws into the catch below and so gives invalid_file.
                byte[] k = CryptoUtils.DecryptData(lic);
                p.MyData = k;
                // ID stays Guid.Empty when the loaded data holds no parseable GUID, and that is
                // what rejects data that is not a Product2 licence.
                if (p != null && p.ID != Guid.Empty.ToString())
                {
                    p.AviraLic = FromByteArray(avlic);
                    eLicenceInfo retour = eLicenceInfo.valid;
                    // Example: with the reference date set to now, a licence that ended yesterday
                    // gets its flags cleared and is returned as valid|expired. It is still stored
                    // below, so the getters can report its end date and counts.
                    if (p.ExpiredDate < _DataBaseDate)
                    {
                        p.ExpiredLicence();
                        retour |= eLicenceInfo.expired;
                    }
                    else
                        _GlobalProduct += p;

                    // Re-adding an ID replaces both map entries, while a non-expired licence is
                    // summed into _GlobalProduct again on each call.
                    _LicenceIdToInfo[p.ID] = p;
                    _LicenceIdToEnvId[p.ID] = env;
                    _GlobalVersion |= p.ProductVersion;
                    return retour;
                }
                // Old-format licences are only detected, not stored, so none of the getters see
                // them.
                Product p1 = new Product();
                p1.MyData = k;
                if (p1 != null && p1.ID != Guid.Empty.ToString())
                {
                    _HavingOldLicense = true;
                    return eLicenceInfo.old_format;
                }
            }

            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return eLicenceInfo.invalid_file;
        }
        /// <summary>
        /// Shared pattern of the per-environment getters: find the licence ID bound to the
        /// environment and confirm the map holds a Guid for it. Then check that the info map holds
        /// a Product2 and read one value from it. Any miss returns the initial default (here none),
        /// and an exception is logged before that default is returned.
        /// </summary>
        public eLicenseVersion GetOemVersion(Guid environmentGuid)
        {
            eLicenseVersion retour = eLicenseVersion.none;
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return retour;
                if (!(orgId is Guid))
                    return retour;

                // The as cast yields null instead of throwing when the entry is not a Product2.
                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                if (p2 == null)
                    return retour;
                return p2.Company;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return retour;
        }

        /// <summary>
        /// Returns the stored Product2 instance itself, so a caller's changes to it alter the
        /// registry's entry; null when no licence matches.
        /// </summary>
        public Product2 GetProduct(Guid environmentGuid)
        {
            Product2 retour = null;
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return retour;
                if (!(orgId is Guid))
                    return retour;

                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                return p2;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return retour;
        }

        /// <summary>
        /// MinValue when the environment has no licence; an unlimited licence returns MaxValue.
        /// </summary>
        public DateTime GetExpired(Guid environmentGuid)
        {
            DateTime retour = DateTime.MinValue;
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return retour;
                if (!(orgId is Guid))
                    return retour;

                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                if (p2 == null)
                    return retour;
                return p2.ExpiredDate;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return retour;
        }
        /// <summary>
        /// Returns 0 both when no licence matches and when the licence holds no primary servers, so
        /// the result alone cannot tell these apart.
        /// </summary>
        public int GetPrimaryCount(Guid environmentGuid)
        {
            int retour = 0;
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return retour;
                if (!(orgId is Guid))
                    return retour;

                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                if (p2 == null)
                    return retour;
                return p2.Primary;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return retour;
        }
        /// <summary>
        /// Same lookup as GetPrimaryCount, returning the secondary server count.
        /// </summary>
        public int GetSecondaryCount(Guid environmentGuid)
        {
            int retour = 0;
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return retour;
                if (!(orgId is Guid))
                    return retour;
                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                if (p2 == null)
                    return retour;

                return p2.Secondary;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return retour;
        }
        /// <summary>
        /// Empty string when no licence matches or the licence has no owner.
        /// </summary>
        public string GetEnvOwner(Guid environmentGuid)
        {
            string retour = string.Empty;
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return retour;
                if (!(orgId is Guid))
                    return retour;

                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                if (p2 == null)
                    return retour;

                return p2.Owner;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return retour;
        }
        /// <summary>
        /// Same lookup, returning Serial; empty when unset or unmatched.
        /// </summary>
        public string GetLicenseSerial(Guid environmentGuid)
        {
            string retour = string.Empty;
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return retour;
                if (!(orgId is Guid))
                    return retour;

                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                if (p2 == null)
                    return retour;

                return p2.Serial;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return retour;
        }
        /// <summary>
        /// Flags of this environment's licence only, unlike GlobalVersion; none for an expired
        /// licence.
        /// </summary>
        public eVersion GetEnvVersion(Guid environmentGuid)
        {
            eVersion retour = eVersion.none;
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return retour;
                if (!(orgId is Guid))
                    return retour;

                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                if (p2 == null)
                    return retour;
                return p2.ProductVersion;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return retour;
        }
        /// <summary>
        /// Linear scan for the first licence ID whose stored environment equals the argument.
        /// Hashtable order is not defined, so if two licences share an environment either may be
        /// found. Add never stores an empty environment, so Guid.Empty never matches and yields
        /// Guid.Empty.
        /// </summary>
        private Guid getLicenceKeyForEnv(Guid environmentGuid)
        {
            foreach (object id in _LicenceIdToEnvId.Keys)
            {
                if (environmentGuid.Equals(_LicenceIdToEnvId[id]))
                    return new Guid(id as string);
            }
            return Guid.Empty;
        }

        /// <summary>
        /// True when the requested flags and the licence's flags share at least one bit. Example:
        /// asking for AntiVirusProtection | FlexibleDataEncryption against a licence holding only
        /// FlexibleDataEncryption gives a non-zero AND, so the result is true. An expired licence,
        /// whose flags are none, always gives false.
        /// </summary>
        public bool isPermitEnv(Guid environmentGuid, eVersion requestacces)
        {
            try
            {
                Guid licenceKey = getLicenceKeyForEnv(environmentGuid);
                object orgId = _LicenceIdToEnvId[licenceKey.ToString()];
                if (Guid.Empty.Equals(licenceKey) || orgId == null)
                    return false;
                if (!(orgId is Guid))
                    return false;
                Product2 p2 = _LicenceIdToInfo[licenceKey.ToString()] as Product2;
                if (p2 == null)
                    return false;
                return ((requestacces & p2.ProductVersion) != 0);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return false;
        }
    }

}

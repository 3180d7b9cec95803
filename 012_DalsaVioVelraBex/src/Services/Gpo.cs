using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.BatchTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TemporaryScriptsConfiguration;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentConfiguration;
using DalsaVio.VelraBex.Types.AntivirusConfiguration;
using DalsaVio.VelraBex.Types.CipherConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.Monitoring.ActionOnDetection;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.ServerConfiguration;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// Asks the user whether a policy file of another version is imported (true: go on).
    /// </summary>
    public delegate bool ShowImportGpoUI(Guid gpo, string inputVersion);

    /// <summary>
    /// The policies (GPO) of the environment, read from and written to the database (sk_gpo_*):
    /// each GpoType is stored as its own SKGpo class, its content as XML data.
    /// </summary>
    public static partial class Gpo
    {
        private static string _LastErrorMessage = null;
        private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Error;

        private static readonly Dictionary<GpoType, Type> GpoClasses = new Dictionary<GpoType, Type>
        {
            { GpoType.ServerConfiguration, typeof(SKMaster) },
            { GpoType.AgentConfiguration, typeof(SKAgent) },
            { GpoType.Antivirus, typeof(SKAntivirus) },
            { GpoType.Cipher, typeof(SKCipher) },
            { GpoType.Script, typeof(SKBatch) },
            { GpoType.TemporaryActions, typeof(SKTemporaryActions) },
            { GpoType.SecurityPolicy, typeof(SKSecurityPolicy) },
            { GpoType.Test, typeof(UserDefinedTest) },
            { GpoType.Action, typeof(UserDefinedAction) },
            { GpoType.ActionOnDetection, typeof(SKActionOnDetection) }
        };

        public static string LastErrorMessage
        {
            get { return _LastErrorMessage; }
        }

        public static eMessageSeverity LastErrorSeverity
        {
            get { return _LastErrorSeverity; }
        }

        private static bool Fail(string key, string name)
        {
            _LastErrorMessage = Messages.FormatString(key, name);
            _LastErrorSeverity = eMessageSeverity.Error;
            return false;
        }

        /// <summary>
        /// The permission that editing a policy of this type needs.
        /// </summary>
        public static EPermission GpoTypeToPermission(GpoType gpoType)
        {
            switch (gpoType)
            {
                case GpoType.ServerConfiguration: return EPermission.ServerConfigurationUpdate;
                case GpoType.AgentConfiguration: return EPermission.AgentConfigurationUpdate;
                case GpoType.TemporaryActions: return EPermission.TemporaryActionUpdate;
                case GpoType.Cipher: return EPermission.CipherControl;
                case GpoType.Script:
                case GpoType.Test:
                case GpoType.Action: return EPermission.BatchControl;
                default: return EPermission.PolicyUpdate;
            }
        }

        /// <summary>
        /// A new, empty policy of the type's class (null for a type without one).
        /// </summary>
        public static SKGpo CreateEmptyGpo(GpoType gpoType)
        {
            Type gpoClass;
            return GpoClasses.TryGetValue(gpoType, out gpoClass) ? (SKGpo)Activator.CreateInstance(gpoClass) : null;
        }

        // The policies listed so far, by Guid: a listing hands back the objects that the panels edit,
        // so checking in the checked-out ones (on closing or sending) writes their edits.
        private static readonly Dictionary<Guid, SKGpo> _gpos = new Dictionary<Guid, SKGpo>();

        private static SKGpo Listed(SKGpoDatabaseInfo info)
        {
            lock (_gpos)
            {
                SKGpo gpo;
                _gpos.TryGetValue(info.GpoGuid, out gpo);
                gpo = FromDatabaseInfo(info, gpo);
                if (gpo != null)
                    _gpos[gpo.Guid] = gpo;
                return gpo;
            }
        }

        private static SKGpo FromDatabaseInfo(SKGpoDatabaseInfo info, SKGpo listed = null)
        {
            SKGpo gpo = listed ?? CreateEmptyGpo(info.GpoType);
            if (gpo == null)
            {
                return null;
            }

            gpo.Guid = info.GpoGuid;
            gpo.Name = info.Name;
            gpo.Version = info.Version;
            gpo.AccessState = info.AccessState;
            gpo.Owner = info.Owner;
            gpo.CreateDate = info.CreateDate;
            gpo.UpdateDate = info.UpdateDate;
            gpo.SendVersion = info.SendVersion;
            gpo.SendDate = info.SendDate;
            gpo.SpecialAttributes = info.SpecialAttributes;
            gpo.Environment = info.Environment;
            EntityLock.SetLockOwner(gpo, info.LockOwner);
            return gpo;
        }

        /// <summary>
        /// The policies of one type in the environment (all types for null), without their content.
        /// </summary>
        public static List<SKGpo> ListGpoFromGpoTypeByEnvironment(GpoType? gpoType, SKEnvironment environment)
        {
            List<SKGpoDatabaseInfo> infos;
            if (!StoredProcedures.GetGpoListFromTypeByEnvironment(Core.Instance.DatabaseConnection, gpoType, environment, out infos))
            {
                Fail("__err_gpo_list__", environment == null ? string.Empty : environment.Name);
            }
            return infos.Select(Listed).Where(gpo => gpo != null).ToList();
        }

        public static IEnumerable<SKGpo> GetGpoList(SKEnvironment environment, EDBState state)
        {
            return ListGpoFromGpoTypeByEnvironment(null, environment).Where(gpo => gpo.DBState == state).ToList();
        }

        /// <summary>
        /// The policy with its content, null when it is not in the database.
        /// </summary>
        public static SKGpo LoadGpoFromDatabase(Guid gpoGuid, bool loadData)
        {
            var info = new SKGpoDatabaseInfo();
            if (!StoredProcedures.GetGpoWithoutData(Core.Instance.DatabaseConnection, gpoGuid, info) || !info.GpoFound)
            {
                return null;
            }

            info.Environment = Core.Instance.CurrentEnvironment;
            SKGpo gpo = FromDatabaseInfo(info);
            if (gpo != null && loadData)
            {
                LoadGpoDataFromDatabase(gpo);
            }
            return gpo;
        }

        /// <summary>
        /// Reads the policy's content (its XML data) into it.
        /// </summary>
        public static bool LoadGpoDataFromDatabase(SKGpo gpo)
        {
            byte[] data;
            if (gpo == null || !StoredProcedures.GetGpoDataFromGpoGuid(Core.Instance.DatabaseConnection, gpo.Guid, out data))
            {
                return Fail("__err_gpo_load__", gpo == null ? string.Empty : gpo.Name);
            }

            if (data != null && !gpo.LoadConfiguration(data))
            {
                return Fail("__err_gpo_load__", gpo.Name);
            }
            gpo.UpdateMD5();
            gpo.SetDatabaseData(data);
            gpo.SetDatabaseMD5(gpo.GetMD5());
            gpo.IsGpoAlreadyLoadedFromDatabase = true;
            return true;
        }

        /// <summary>
        /// Reads the policy's name and lock again; NotFound when it is gone.
        /// </summary>
        public static bool UpdateGpoDbState(SKGpo gpo)
        {
            var info = new SKGpoDatabaseInfo();
            if (gpo == null || !StoredProcedures.GetGpoWithoutData(Core.Instance.DatabaseConnection, gpo.Guid, info))
            {
                return false;
            }

            if (!info.GpoFound)
            {
                gpo.DBState = EDBState.NotFound;
                return true;
            }

            gpo.Name = info.Name;
            gpo.SendVersion = info.SendVersion;
            gpo.SendDate = info.SendDate;
            EntityLock.SetLockOwner(gpo, info.LockOwner);
            return true;
        }

        public static Guid GetGpoGuidByRid(long rid)
        {
            return StoredProcedures.GetGpoGuidByRid(Core.Instance.DatabaseConnection, rid);
        }

        public static bool DoesNameExists(string name)
        {
            return DoesNameExists(name, Guid.Empty);
        }

        /// <summary>
        /// Another policy than the given one already has this name.
        /// </summary>
        public static bool DoesNameExists(string name, Guid guid)
        {
            Guid found;
            return StoredProcedures.DoesGpoNameExist(Core.Instance.DatabaseConnection, name, guid, out found) && found != Guid.Empty && found != guid;
        }

        /// <summary>
        /// The attributes a new policy of this type gets: the requested ones plus those of its kind
        /// (one server configuration per target).
        /// </summary>
        public static EGpoSpecialAttributes GetSpecialAttributes(GpoType gpoType, EGpoSpecialAttributes attributes)
        {
            return gpoType == GpoType.ServerConfiguration ? attributes | EGpoSpecialAttributes.IsTypeLinkableOnceOnOU : attributes;
        }

        /// <summary>
        /// Creates the policy in the database, checked out by the current login; null on failure.
        /// </summary>
        public static SKGpo CreateGpo(SKEnvironment environment, GpoType gpoType, string name, EGpoSpecialAttributes attributes = EGpoSpecialAttributes.None)
        {
            SKGpo gpo = CreateEmptyGpo(gpoType);
            if (gpo == null || environment == null)
            {
                Fail("__err_gpo_create__", name);
                return null;
            }

            gpo.Guid = Guid.NewGuid();
            gpo.Name = name;
            gpo.Environment = environment;
            gpo.SpecialAttributes = GetSpecialAttributes(gpoType, attributes);
            if (!StoredProcedures.CreateSKGpo(Core.Instance.DatabaseConnection, gpo.Guid, (int)gpoType, name, environment.Guid, gpo.SpecialAttributes))
            {
                Fail("__err_gpo_create__", name);
                return null;
            }

            EntityLock.SetLockOwner(gpo, Core.Instance.CurrentSqlLogin);
            OnGpoAdded(gpo);
            return gpo;
        }

        public static bool Checkout(SKGpo gpo)
        {
            if (!CanCheckout(gpo) || !StoredProcedures.CheckOutGpo(Core.Instance.DatabaseConnection, gpo))
            {
                return Fail("__err_gpo_checkout__", gpo == null ? string.Empty : gpo.Name);
            }

            EntityLock.SetLockOwner(gpo, Core.Instance.CurrentSqlLogin);
            return true;
        }

        /// <summary>
        /// Releases the policy; with commitChanges its content is written first (a new version),
        /// else the stored content is read back.
        /// </summary>
        public static bool Checkin(SKGpo gpo, bool commitChanges = true, bool incVersion = true)
        {
            // another user's lock is only released (break lock), its content read back
            if (gpo == null || (gpo.DBState != EDBState.CheckedOut && (commitChanges || gpo.DBState != EDBState.Locked)))
            {
                return Fail("__err_gpo_checkin__", gpo == null ? string.Empty : gpo.Name);
            }

            if (commitChanges)
            {
                if (!StoredProcedures.UpdateSKGpo(Core.Instance.DatabaseConnection, gpo, incVersion))
                {
                    return Fail("__err_gpo_update__", gpo.Name);
                }
                gpo.SetDatabaseMD5(gpo.GetMD5());
            }

            if (!StoredProcedures.CheckInGpo(Core.Instance.DatabaseConnection, gpo))
            {
                return Fail("__err_gpo_checkin__", gpo.Name);
            }

            EntityLock.SetLockOwner(gpo, null);
            return commitChanges || (UpdateGpoDbState(gpo) && LoadGpoDataFromDatabase(gpo));
        }

        public static bool Checkin(IEnumerable<SKGpo> gpos, bool commitChanges = true, bool incVersion = true)
        {
            bool result = true;
            foreach (SKGpo gpo in gpos.ToList())
            {
                result &= Checkin(gpo, commitChanges, incVersion);
            }
            return result;
        }

        public static bool CanCheckout(SKGpo gpo)
        {
            return gpo != null && gpo.DBState == EDBState.None;
        }

        public static bool CanRename(SKGpo gpo)
        {
            return gpo != null && gpo.DBState == EDBState.CheckedOut;
        }

        /// <summary>
        /// A policy is deleted while checked out, and never an undeletable one.
        /// </summary>
        public static bool CanDelete(SKGpo gpo, bool refresh = true)
        {
            if (gpo == null || (refresh && !UpdateGpoDbState(gpo)))
            {
                return false;
            }
            return gpo.DBState == EDBState.CheckedOut && (gpo.SpecialAttributes & EGpoSpecialAttributes.IsUndeletable) != EGpoSpecialAttributes.IsUndeletable;
        }

        public static bool RenameGpo(SKGpo gpo, string newName)
        {
            if (!CanRename(gpo) || string.IsNullOrWhiteSpace(newName) || DoesNameExists(newName, gpo.Guid))
            {
                return Fail("__err_gpo_rename__", newName);
            }

            string oldName = gpo.Name;
            gpo.Name = newName;
            if (!StoredProcedures.UpdateSKGpo(Core.Instance.DatabaseConnection, gpo))
            {
                gpo.Name = oldName;
                return Fail("__err_gpo_rename__", newName);
            }
            return true;
        }

        public static bool DeleteGpo(SKGpo gpo, bool force = false)
        {
            if (gpo == null || (!force && !CanDelete(gpo)) || !StoredProcedures.DeleteSKGpo(Core.Instance.DatabaseConnection, gpo.Guid))
            {
                return Fail("__err_gpo_delete__", gpo == null ? string.Empty : gpo.Name);
            }
            return true;
        }
    }
}

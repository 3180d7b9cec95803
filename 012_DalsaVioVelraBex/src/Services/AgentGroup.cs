using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.InternalDirectory;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The agent groups of the internal directories (sk_agent_groups_*): each is checked out
    /// before it is changed and checked in to write it. The group of rank 0 is the directory's
    /// default group.
    /// </summary>
    public static class AgentGroup
    {
        /// <summary>
        /// These hold the last failure and are not cleared on success. Being static, they are
        /// shared by every caller and thread.
        /// </summary>
        private static string _LastErrorMessage = null;
        private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Error;

        public static string LastErrorMessage
        {
            get { return _LastErrorMessage; }
        }

        public static eMessageSeverity LastErrorSeverity
        {
            get { return _LastErrorSeverity; }
        }

        private static bool Fail(string key, SKAgentGroup agentGroup, bool log = true)
        {
            // The key is formatted with the group's name, or with an empty string for a null
            // group.
            _LastErrorMessage = Messages.FormatString(key, agentGroup == null ? string.Empty : agentGroup.Name);
            _LastErrorSeverity = eMessageSeverity.Error;
            if (log)
            {
                Logger.Instance.LogUserMessage(_LastErrorMessage, _LastErrorSeverity);
            }
            return false;
        }

        public static bool IsDefault(SKAgentGroup agentGroup)
        {
            // Throws on null. CanDelete reaches this only after CanCheckIn has excluded null.
            return agentGroup.Rank == SKInternalDirectory.DefaultAgentGroupRank;
        }

        public static bool IsLocked(SKAgentGroup agentGroup)
        {
            return agentGroup.DBState == EDBState.Locked;
        }

        public static bool IsNotFound(SKAgentGroup agentGroup)
        {
            return agentGroup.DBState == EDBState.NotFound;
        }

        public static bool CanCheckOut(SKAgentGroup agentGroup, bool log = false)
        {
            // Only a group with no lock state can be checked out. Otherwise Fail records the error
            // and returns false, and it logs only when log is set.
            return (agentGroup != null && agentGroup.DBState == EDBState.None) || Fail("__g_agent_group_cant_checkout__", agentGroup, log);
        }

        public static bool CanCheckIn(SKAgentGroup agentGroup, bool log = false)
        {
            // Check-in requires the CheckedOut state. A null group fails here instead of throwing.
            return (agentGroup != null && agentGroup.DBState == EDBState.CheckedOut) || Fail("__g_agent_group_cant_checkin__", agentGroup, log);
        }

        public static bool CanRename(SKAgentGroup agentGroup, bool log = false)
        {
            // Renaming needs the same state as check-in.
            return CanCheckIn(agentGroup, log);
        }

        /// <summary>
        /// A checked-out group can be deleted, never the default one.
        /// </summary>
        public static bool CanDelete(SKAgentGroup agentGroup, bool log = false)
        {
            // CanCheckIn runs first, so IsDefault never sees a null group.
            return CanCheckIn(agentGroup, log) && (!IsDefault(agentGroup) || Fail("__g_agent_group_cant_delete_default__", agentGroup, log));
        }

        /// <summary>
        /// Reads the group's name, rank and lock again; NotFound when it is gone.
        /// </summary>
        public static bool RefreshFromDatabase(SKAgentGroup agentGroup)
        {
            SKAgentGroupDatabaseInfo info;
            // False means the read failed. True with NotFound means the group is gone.
            if (agentGroup == null || !StoredProcedures.GetAgentGroupWithoutData(Core.Instance.DatabaseConnection, agentGroup.Guid, out info))
            {
                return false;
            }

            if (!info.Found)
            {
                // Only DBState changes here; the name, rank and other members keep their previous
                // values.
                agentGroup.DBState = EDBState.NotFound;
                return true;
            }

            agentGroup.Name = info.Name;
            agentGroup.Rank = info.Rank;
            agentGroup.SpecialAttributes = info.SpecialAttributes;
            agentGroup.Version = info.Version;
            EntityLock.SetLockOwner(agentGroup, info.LockOwner);
            return true;
        }

        /// <summary>
        /// Reads the group's stored content (its IP and NetBIOS configuration) into it.
        /// </summary>
        public static bool LoadData(SKAgentGroup agentGroup)
        {
            byte[] data, md5;
            if (!StoredProcedures.GetAgentGroupData(Core.Instance.DatabaseConnection, agentGroup.Guid, out data, out md5))
            {
                return false;
            }
            // Both configurations are cleared first, so entries removed in the database do not
            // remain. NULL data leaves them empty.
            agentGroup.IPConfiguration.Clear();
            agentGroup.NetBiosConfiguration.Clear();
            if (data != null)
            {
                XmlUtils.LoadConfiguration(agentGroup, data);
            }
            // The MD5 is updated after the load, so it reflects the content just read.
            agentGroup.UpdateMD5();
            return true;
        }

        /// <summary>
        /// Creates a group after the others of the directory, checked out by the current login. A
        /// null name gives the first free "new group" name.
        /// </summary>
        public static SKAgentGroup Create(SKInternalDirectory directory, string name)
        {
            if (directory == null)
            {
                Fail("__g_agent_group_create_failed__", null, false);
                return null;
            }

            if (name == null)
            {
                string baseName = Messages.GetString("__g_new_agent_group__", true);
                name = baseName;
                // The names tried are "new group", then "new group 2", "new group 3" and so on.
                // Matching ignores case in the current culture. The count starts at 2 because the
                // bare name counts as the first.
                for (int i = 2; directory.AgentGroups.Any(g => string.Equals(g.Name, name, StringComparison.CurrentCultureIgnoreCase)); i++)
                {
                    name = baseName + " " + i;
                }
            }

            // The rank is the number of groups already present, so it follows ranks 0..n-1. The
            // first group of an empty directory gets rank 0 and becomes the default.
            var agentGroup = new SKAgentGroup { Guid = Guid.NewGuid(), Name = name, Rank = directory.AgentGroups.Count, DirectoryName = directory.Name };
            if (!StoredProcedures.CreateSKAgentGroup(Core.Instance.DatabaseConnection, agentGroup.Guid, name, (int)agentGroup.SpecialAttributes, directory.Id))
            {
                Fail("__g_agent_group_create_failed__", agentGroup, false);
                return null;
            }

            // There is no separate checkout call; the new group is recorded as held by the current
            // login.
            EntityLock.SetLockOwner(agentGroup, Core.Instance.CurrentSqlLogin);
            // The group is added to the directory only after its row exists.
            directory.AddAgentGroup(agentGroup);
            return agentGroup;
        }

        public static bool Checkout(SKAgentGroup agentGroup)
        {
            if (!CanCheckOut(agentGroup) || !StoredProcedures.CheckOutAgentGroup(Core.Instance.DatabaseConnection, agentGroup.Guid))
            {
                return Fail("__g_agent_group_cant_checkout__", agentGroup, false);
            }

            EntityLock.SetLockOwner(agentGroup, Core.Instance.CurrentSqlLogin);
            return true;
        }

        /// <summary>
        /// Releases the group; with commitChanges its members are written first, else the stored
        /// ones are read back.
        /// </summary>
        public static bool Checkin(SKAgentGroup agentGroup, bool commitChanges)
        {
            if (agentGroup == null)
            {
                return Fail("__g_agent_group_cant_checkin__", agentGroup, false);
            }

            IDatabaseClient db = Core.Instance.DatabaseConnection;
            if (commitChanges)
            {
                // Data is serialized right before the write, so the current members are what gets
                // stored.
                agentGroup.Data = XmlUtils.SaveConfigurationToByteArray(agentGroup);
                if (!StoredProcedures.UpdateSKAgentGroupContent(db, agentGroup))
                {
                    return Fail("__g_agent_group_update_failed__", agentGroup, false);
                }
            }

            // Check-in also runs without commitChanges; in that case the stored state is read back
            // afterwards.
            if (!StoredProcedures.CheckInAgentGroup(db, agentGroup.Guid))
            {
                return Fail("__g_agent_group_cant_checkin__", agentGroup, false);
            }

            EntityLock.SetLockOwner(agentGroup, null);
            // Without commitChanges the local edits are dropped by reloading the stored data and
            // properties.
            return commitChanges || (LoadData(agentGroup) && RefreshFromDatabase(agentGroup));
        }

        public static bool Checkin(IEnumerable<SKAgentGroup> agentGroups, bool commitChanges)
        {
            bool result = true;
            // ToList copies the groups first, so the source may change during the loop. &= keeps
            // going after a failure, so every group is tried.
            foreach (SKAgentGroup agentGroup in agentGroups.ToList())
            {
                result &= Checkin(agentGroup, commitChanges);
            }
            return result;
        }

        public static bool Rename(SKAgentGroup agentGroup, string newName)
        {
            SKInternalDirectory directory = InternalDirectory.GetInternalDirectory(agentGroup);
            // The new name must not be blank and must differ, ignoring case, from the other groups
            // of the directory. Without a directory only blankness is checked.
            if (!CanRename(agentGroup) || string.IsNullOrWhiteSpace(newName)
                || (directory != null && directory.AgentGroups.Any(g => g != agentGroup && string.Equals(g.Name, newName, StringComparison.CurrentCultureIgnoreCase))))
            {
                return Fail("__g_agent_group_rename_failed__", agentGroup, false);
            }

            string oldName = agentGroup.Name;
            // The name is set before the write because the update procedure reads it from the
            // group. It is restored on failure so the local name matches the stored one.
            agentGroup.Name = newName;
            if (!StoredProcedures.UpdateSKAgentGroupContent(Core.Instance.DatabaseConnection, agentGroup))
            {
                agentGroup.Name = oldName;
                return Fail("__g_agent_group_rename_failed__", agentGroup, false);
            }
            return true;
        }

        /// <summary>
        /// Deletes the group, with its policy and server links when deleteLinks is set; with
        /// updateRanks the groups after it move up one rank.
        /// </summary>
        public static bool Delete(SKAgentGroup agentGroup, bool deleteLinks, bool updateRanks)
        {
            IDatabaseClient db = Core.Instance.DatabaseConnection;
            // The links are deleted before the group, and each step runs only when the previous
            // one succeeded.
            if (!CanDelete(agentGroup)
                || (deleteLinks && !(StoredProcedures.DeleteEntryGpoLinks(db, agentGroup.Guid) && StoredProcedures.DeleteServerLinksFromTarget(db, agentGroup.Guid)))
                || !StoredProcedures.DeleteSKAgentGroup(db, agentGroup.Guid))
            {
                return Fail("__g_agent_group_delete_failed__", agentGroup, false);
            }

            SKInternalDirectory directory = InternalDirectory.GetInternalDirectory(agentGroup);
            if (directory == null)
            {
                return true;
            }

            directory.RemoveAgentGroup(agentGroup);
            if (updateRanks)
            {
                // The key is the old rank and the value the new one. Deleting rank 1 from ranks
                // 0..3 gives {2→1, 3→2}.
                var ranks = new Dictionary<int, int>();
                foreach (SKAgentGroup other in directory.AgentGroups.Where(g => g.Rank > agentGroup.Rank).ToList())
                {
                    ranks[other.Rank] = other.Rank - 1;
                    other.Rank--;
                }
                // With no group after the deleted one, no rank write is made.
                if (ranks.Count > 0 && !StoredProcedures.UpdateSKAgentGroupsRanks(db, directory.Id, ranks, directory.Name, null))
                {
                    return Fail("__g_agent_group_delete_failed__", agentGroup, false);
                }
            }
            return true;
        }
    }
}

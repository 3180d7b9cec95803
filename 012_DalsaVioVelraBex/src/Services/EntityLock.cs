using System;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The lock state the services give an entity from its lock owner.
    /// </summary>
    internal static class EntityLock
    {
        /// <summary>
        /// Checked out by the current login, locked by another, or free.
        /// </summary>
        internal static void SetLockOwner(SKEntity entity, string lockOwner)
        {
            entity.LockOwner = lockOwner;
            entity.DBState = string.IsNullOrWhiteSpace(lockOwner) ? EDBState.None
                : (string.Equals(lockOwner, Core.Instance.CurrentSqlLogin, StringComparison.OrdinalIgnoreCase) ? EDBState.CheckedOut : EDBState.Locked);
        }
    }
}

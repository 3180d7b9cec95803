/*
 * Represents a named user role; its permission tree is attached after construction, and its
 * editable state and display name follow its database state.
 */
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

#pragma warning disable 1591  //No documentation

namespace DalsaVio.VelraBex.Types.UserManagement
{
    using _Controls = DalsaVio._Controls;
    public class SKUserRole : SKEntity
    {
        #region permission function
        /// <summary>
        /// Null until FillPermissions is called; that method stores the given collection itself, so
        /// later changes to it show through Permissions.
        /// </summary>
        private PermissionCollection _permissions;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SKUserRole(string groupName)
        {
            Name = groupName;
        }

        /// <summary>
        /// Editable only while checked out; every other state, Locked included, makes the role
        /// read-only.
        /// </summary>
        [SkyDiffBrowsable(false)]
        public bool IsReadOnly => !(DBState == EDBState.CheckedOut);

        /// <summary>
        /// A locked role shows LockedName instead of Name.
        /// </summary>
        public string DisplayName => DBState == EDBState.Locked ? LockedName : Name;

        [DalsaVio._Utils.EnumDisplayControlAttribute(new[] { "", "generic_notification_edited", "generic_notification_locked" }, typeof(_Controls.EnumDisplayControl), false, false, true, false)]
        [System.ComponentModel.Browsable(false)]
        public override EDBState DBState { get; set; }

        [DalsaVio._Utils.LocalizableCategory("__g_groupbox_permissions__")]
        public PermissionCollection Permissions => _permissions;

        public void FillPermissions(PermissionCollection permissions)
        {
            _permissions = permissions;
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion
    }
}

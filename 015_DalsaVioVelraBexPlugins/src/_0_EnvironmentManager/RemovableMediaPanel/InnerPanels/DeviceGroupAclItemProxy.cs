
/*
 * Wraps a DeviceGroupAcl so it can be shown and edited through attribute-driven display controls.
 * Attributes supply each column's localized name, its rank and its enum editor. Every property
 * read and write is forwarded to the wrapped ACL. The one exception is the State getter, which
 * also looks at the parent group.
 */
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;
using DalsaVio.VelraBex.Types.RuleUtilities;


using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels
{
    class DeviceGroupAclItemProxy
    {
        private readonly DeviceGroupAcl innerDeviceGroupAcl;
        /// <summary>
        /// May be null, in which case State reports only the ACL's own value.
        /// </summary>
        private readonly DalsaVio.VelraBex.Types.RuleUtilities.IGroup parentGroup;

        public DeviceGroupAclItemProxy(DeviceGroupAcl innerDeviceGroupAcl, IGroup parentGroup)
        {
            this.innerDeviceGroupAcl = innerDeviceGroupAcl;
            this.parentGroup = parentGroup;
        }

        public DeviceGroupAcl InnerDeviceGroupAcl { get { return innerDeviceGroupAcl; } }

        [LocalizableName("__g_column_state__")]
        [Rank(1)]
        [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EEnableState), typeof(EnumDisplayControl), false, true, true, false)]
        public EEnableState State
        {
            get
            {
                // An enabled parent overrides the ACL: with the parent Enabled and the ACL
                // Disabled, the getter returns Enabled. With no parent, or a parent in any other
                // state, it returns the ACL's state.
                if (parentGroup != null && parentGroup.State == EEnableState.Enabled)
                    return EEnableState.Enabled;
                else
                    return innerDeviceGroupAcl.State;
            }
            // Writes only the inner ACL and never the parent. So under an enabled parent, setting
            // Disabled is stored but the getter still returns Enabled.
            set { innerDeviceGroupAcl.State = value; }
        }

        [LocalizableName("__g_column_extension__")]
        [Rank(2)]
        public string RuleName
        {
            get { return innerDeviceGroupAcl.RuleName; }
            set { innerDeviceGroupAcl.RuleName = value; }
        }


        /// <summary>
        /// Shares Rank 3 with Rights, just as Description shares Rank 1 with State.
        /// </summary>
        [LocalizableEnumTypeConverter(new[] { "__enum_denied__", "__enum_authorized__" }, typeof(EDeniedAuthorized), typeof(GenericEnumTypeConverter))]
        [Rank(3)]        
        [EnumDisplayControl(new string[] {  }, typeof(EDeniedAuthorized), typeof(EnumDisplayControl), true, false, false, false)]
        public EDeniedAuthorized CDDvdRights
        {
            get { return innerDeviceGroupAcl.CDDvdRights; }
            set { innerDeviceGroupAcl.CDDvdRights = value; }
        }

        [LocalizableEnumTypeConverter(new[] { "__enum_denied__", "__enum_read__", "__enum_write__" }, typeof(EDeviceAccess), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_rights__")]
        [Rank(3)]
        [EnumDisplayControl(new string[] { }, typeof(EDeviceAccess), typeof(EnumDisplayControl), true, false, false, false)]
        public EDeviceAccess Rights
        {
            get { return innerDeviceGroupAcl.Rights; }
            set { innerDeviceGroupAcl.Rights = value; }
        }

        [LocalizableName("__g_column_description__")]
        [Rank(1)]
        public string Description
        {
            get { return innerDeviceGroupAcl.Description; }
            set { innerDeviceGroupAcl.Description = value; }
        }
    }
}

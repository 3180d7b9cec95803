/*
 * Represents one named permission in a tree. Its name keys both the localized text and the sort
 * rank, Permit holds the granted state, and Children holds nested permissions whose enabled state
 * follows this one's check box. Setting IsChecked updates Permit and enables or disables the
 * children through PermissionCollection, and each setter raises PropertyChanged for bound views.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.UserManagement.Permissions
{
    using _Controls = DalsaVio._Controls;
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "no motive to use another name")]
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
    public sealed class Permission : System.IComparable, INotifyPropertyChanged
    {
        #region with override
        public PermissionCollection Children => _children;

        [System.ComponentModel.Browsable(false)]
        public string DBName
        {
            get { return _DBName; }
            set
            {
                _DBName = value;
                RaisePropertyChanged("DBName");
            }
        }

        /// <summary>
        /// Rank used for sorting: the EPermission value whose name equals DBName, or -1 when DBName
        /// is not an enum name, so all unknown names rank the same.
        /// </summary>
        private int PermissionRank
        {
            get
            {
                try
                {
                    return (int)Enum.Parse(typeof(CommonConfiguration.Enums.EPermission), _DBName);
                }
                catch (ArgumentException)
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Setting the stored value also sets Permit, so the displayed state starts from it;
        /// setting Permit alone leaves DBPermit unchanged.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [SkyDiffBrowsable(false)]
        public EPermit DBPermit
        {
            get { return _dbPermit; }
            set
            {
                _dbPermit = value;
                Permit = value;
                RaisePropertyChanged("DBPermit");
            }
        }

        [LocalizableName("__Permission__")]
        [LocalizableEnumTypeConverterAttribute(new[] { "__enum_trust_disabled__", "__enum_trust_enabled__" }, typeof(EPermit), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(_Controls.EnumDisplayControl), false, true, true, true)]
        public EPermit Permit
        {
            get { return _permit; }
            set
            {
                _permit = value;
                RaisePropertyChanged("Permit");
            }
        }

        [SkyDiffBrowsable(false)]
        public bool IsChecked
        {
            // Checked means Permit is True. Setting it writes Permit and then enables or disables
            // the direct children, which pass the change further down according to their own
            // checked state.
            get { return _permit == EPermit.True; }
            set
            {
                Permit = value ? EPermit.True : EPermit.False;
                Children.SetEnabledStates(value);
                RaisePropertyChanged("IsChecked");
            }
        }

        [SkyDiffBrowsable(false)]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Both look up localized text by DBName; for DBName PolicyUpdate the description key is
        /// PolicyUpdate_desc.
        /// </summary>
        public string Name => Messages.GetString(DBName, true);
        public string Description => Messages.GetString(string.Format(CultureInfo.CurrentCulture, "{0}_desc", DBName), true);

        private readonly PermissionCollection _children = new PermissionCollection();
        private string _DBName = string.Empty;
        private EPermit _dbPermit;
        private bool _isEnabled = true;
        private EPermit _permit;
        #endregion

        public Permission()
        { }

        /// <summary>
        /// Copies name, Permit and IsEnabled only; in the copy, DBPermit keeps its default,
        /// Children is a new empty collection, and no PropertyChanged is raised.
        /// </summary>
        public Permission(Permission permission)
        {
            if (permission == null)
            {
                throw new ArgumentNullException("permission");
            }

            _DBName = permission.DBName;
            _permit = permission._permit;
            _isEnabled = permission.IsEnabled;
        }

        /// <summary>
        /// Orders by PermissionRank. A non-Permission argument, including null, returns -1, so this
        /// instance counts as smaller, and two unknown names compare equal.
        /// PermissionCollection.Sort relies on this.
        /// </summary>
        public int CompareTo(object obj)
        {
            Permission tmp = obj as Permission;
            if (tmp == null)
            {
                return -1;
            }

            if (PermissionRank > tmp.PermissionRank)
            {
                return 1;
            }
            else if (PermissionRank == tmp.PermissionRank)
            {
                return 0;
            }

            return -1;
        }

        public override string ToString()
        {
            return DBName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

/*
 * Holds a tree of Permission objects, where each permission's Children is another
 * PermissionCollection. Add places permissions into the tree using a fixed parent-to-children
 * table and drops some permissions when the license lacks encryption. Recursive helpers walk the
 * tree to sort it, set enabled and checked states, find a permission by name, check required
 * permissions and flatten it. The XML members are declared but throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.License;

namespace DalsaVio.VelraBex.Types.UserManagement.Permissions
{
    public sealed class PermissionCollection : DalsaVioCollectionBase, IXmlGenerableCollection
    {
        public string Key { get; set; }
        public byte[] Data { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Made by xml functions")]
        public Type Type { get; private set; }

        /// <summary>
        /// Sorts this level by PermissionRank through Permission.CompareTo, then each child
        /// collection the same way, so the whole tree ends up ordered level by level.
        /// </summary>
        public void Sort()
        {
            List.Sort();

            foreach (Permission permission in List)
            {
                permission.Children.Sort();
            }
        }

        /// <summary>
        /// Each permission takes value, and its children get value only if this permission is also
        /// checked; for example, calling with true on an unchecked parent enables the parent but
        /// disables all its descendants.
        /// </summary>
        public void SetEnabledStates(bool value)
        {
            foreach (Permission perm in List)
            {
                perm.IsEnabled = value;
                if ((perm.Children != null) && (perm.Children.Count > 0))
                    perm.Children.SetEnabledStates(value && perm.IsChecked);
            }
        }

        public void SetCheckStates()
        {
            SetCheckStates(false);
        }

        /// <summary>
        /// With uncheckAll, every checked permission at this level is unchecked, which also
        /// disables its children through IsChecked. Children are then processed with uncheckAll set
        /// exactly when their parent is unchecked, so an unchecked parent ends with all descendants
        /// unchecked, while a checked parent leaves its direct children as they were.
        /// </summary>
        public void SetCheckStates(bool uncheckAll)
        {
            foreach (Permission perm in List)
            {
                if (perm.IsChecked && uncheckAll)
                    perm.IsChecked = false;

                if ((perm.Children != null) && (perm.Children.Count > 0))
                    perm.Children.SetCheckStates(!perm.IsChecked);
            }
        }

        /// <summary>
        /// Defines the rules of permissions depedencies. The key is the parent permission and the values
        /// form the children's permissions.
        /// </summary>
        readonly Dictionary<string, List<string>> _permissionsDependencies = new Dictionary<string, List<string>>();

        /// <summary>
        /// Every collection, each child collection included, builds this table: EnvironmentAccess
        /// is the parent of sixteen update, link-update and control permissions, and
        /// DeviceEnrollmentControl is the parent of DeviceEnrollmentUpdate.
        /// </summary>
        public PermissionCollection()
        {
            //AgCA permissions depedencies setup
            var agCAPermissions = new List<string>();
            agCAPermissions.AddRange(new[] {
                 EPermission.AgentConfigurationLinkUpdate.ToString(),
                 EPermission.AgentConfigurationUpdate.ToString(),
                 EPermission.BatchLinkUpdate.ToString(),
                 EPermission.BatchControl.ToString(),
                 EPermission.CipherLinkUpdate.ToString(),
                 EPermission.CipherControl.ToString(),
                 EPermission.PolicyLinkUpdate.ToString(),
                 EPermission.PolicyUpdate.ToString(),
                 EPermission.ServerConfigurationLinkUpdate.ToString(),
                 EPermission.ServerConfigurationUpdate.ToString(),
                 EPermission.TemporaryActionLinkUpdate.ToString(),
                 EPermission.TemporaryActionUpdate.ToString(),
                 EPermission.MasterLinkUpdate.ToString(),
                 EPermission.DirectoryUpdate.ToString(),
                 EPermission.EnvironmentControl.ToString(),
                 EPermission.EnvironmentUpdate.ToString(),
            });
            _permissionsDependencies.Add(EPermission.EnvironmentAccess.ToString(), agCAPermissions);

            var enrollPermissions = new List<string>();
            enrollPermissions.AddRange(new[] {
                 EPermission.DeviceEnrollmentUpdate.ToString()
            });
            _permissionsDependencies.Add(EPermission.DeviceEnrollmentControl.ToString(), enrollPermissions);

        }

        /// <summary>
        /// Depth-first search: each permission is checked, then its subtree, before the next
        /// sibling; returns the first match, or null if there is none.
        /// </summary>
        public Permission FindByName(string dbName)
        {
            foreach (Permission per in List)
            {
                if (per.DBName == dbName)
                {
                    return per;
                }
                if (per.Children == null || per.Children.Count <= 0)
                {
                    continue;
                }
                Permission perm = per.Children.FindByName(dbName);
                if (perm != null)
                {
                    return perm;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true if the user profile has the required permission
        /// </summary>
        /// <param name="requiredPermission"></param>
        /// <returns>True if user is permitted to perform the action</returns>
        public bool IsPermitted(EPermission requiredPermission)
        {
            // The zero enum value means no permission is required and always passes; otherwise the
            // permission must exist somewhere in the tree with Permit True.
            if (requiredPermission == 0)
            {
                return true;
            }
            Permission perm = FindByName(requiredPermission.ToString());
            return (perm != null) && (perm.Permit == EPermit.True);
        }

        /// <summary>
        /// Returns true if the user profile has the required permissions
        /// </summary>
        /// <param name="requiredPermissionsList"></param>
        /// <returns>True if user is permitted to perform the action</returns>
        public bool IsPermitted(EPermission[] requiredPermissionsList)
        {
            if (requiredPermissionsList == null)
            {
                throw new ArgumentNullException("requiredPermissionsList");
            }

            // Every entry must pass; an empty array returns true.
            foreach (EPermission requiredPermission in requiredPermissionsList)
            {
                if (!IsPermitted(requiredPermission))
                {
                    return false;
                }
            }
            return true;
        }

        #region private_method

        public override void Add(object value)
        {
            // Values that are not a Permission are ignored without error.
            var perm = value as Permission;
            if (perm == null)
            {
                return;
            }

            // These encryption-related permissions are discarded when the global license version
            // lacks the Flexible Data Encryption flag.
            if (perm.DBName.Equals(EPermission.CipherControl.ToString()) ||
                perm.DBName.Equals(EPermission.CipherLinkUpdate.ToString()) ||
                perm.DBName.Equals(EPermission.DecrytpControl.ToString()) ||
                perm.DBName.Equals(EPermission.RecoveryControl.ToString()))
            {
                if ((LicenseManager.Instance.GlobalVersion & EVersions.FlexibleDataEncryption) == 0)
                {
                    return;
                }
            }

            // The loop stops at the first group that names the permission as a child or as the
            // parent; if no group does, the permission is added as a plain item.
            foreach (var permissionGroup in _permissionsDependencies)
            {
                string parentName = permissionGroup.Key;
                List<string> children = permissionGroup.Value;

                //A permission must be added to an existing child of parent
                if (children.Find(permissionStr => permissionStr == perm.DBName) != null)
                {
                    // The parent is searched for in the whole tree below this collection. If it is
                    // not there yet, the child stays at this level so it can be moved under the
                    // parent later; for example, adding PolicyUpdate before EnvironmentAccess
                    // places it here, and adding EnvironmentAccess afterwards moves it.
                    var parent = FindByName(parentName);
                    if (parent != null)
                    {
                        //the child is enabled according to parent's checked state
                        perm.IsEnabled = parent.IsChecked;
                        parent.Children.Add(perm);
                    }
                    else
                    {
                        base.Add(perm);
                    }
                    return;
                }

                if (perm.DBName == parentName)
                {
                    // Iterates over a copy because Remove changes List during the loop; only
                    // direct items of this collection are adopted, each enabled according to the
                    // new parent's checked state.
                    foreach (Permission child in new ArrayList(List))
                    {
                        if (children.Find(permissionStr => permissionStr == child.DBName) != null)
                        {
                            Remove(child);
                            //This operation has to be made after Remove, but before Add
                            child.IsEnabled = perm.IsChecked;
                            perm.Children.Add(child); 
                        }
                    }
                    base.Add(perm);                    
                    return;
                }
            }
            base.Add(value);
        }

        /// <summary>
        /// Adds the sub tree for the given permission into the flat collection. 
        /// </summary>
        /// <param name="listPermissions"></param>
        void AddPermissionsToList(Collection<Permission> listPermissions)
        {
            // Appends in pre-order, each permission before its descendants; a null target does
            // nothing.
            if (listPermissions == null)
            {
                return;
            }

            foreach (Permission permission in List)
            {
                listPermissions.Add(permission);

                if ((permission.Children != null) && (permission.Children.Count >= 0))
                {
                    permission.Children.AddPermissionsToList(listPermissions);
                }
            }
        }

        /// <summary>
        /// Flates the hierachy
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public Collection<Permission> GetAllPermissions()
        {
            // Returns a new flat list of the whole tree, for example a parent, then its children,
            // then the next top-level permission.
            Collection<Permission> listPermissions = new Collection<Permission>();
            AddPermissionsToList(listPermissions);
            return listPermissions;
        }
        #endregion

        #region IXmlGenerable Membres

        /// <summary>
        /// Each XML member throws NotSupportedException, so this collection cannot be read from or
        /// written to XML through them.
        /// </summary>
        public void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            throw new NotSupportedException();
        }

        public void ToXml(XmlTextWriter writer)
        {
            throw new NotSupportedException();
        }

        public void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

}

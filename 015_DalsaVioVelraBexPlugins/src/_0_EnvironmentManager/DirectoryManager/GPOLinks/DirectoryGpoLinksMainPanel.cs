/*
 * Shows the policy links that apply to one directory target, split by GpoType into five
 * collapsible group boxes, each holding a GpoLinkListPanel. Setting LinksTarget passes the target
 * to every panel and calls UpdateUserInterface. That call rebuilds _LoadedLinks from the target's
 * own links, then from its chain of managed parent groups for computers and machine groups, then
 * from the inherited targets that Controller returns. Next it retitles the boxes with link counts
 * and hands each panel its list. Link orders are offset through a running count shared across
 * entries, so orders keep rising from one entry to the next. Panels call back on count changes,
 * which reload everything, and on selection changes, which clear the other panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.DirectoryInterface.Managers;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using Environment = System.Environment;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks
{
    internal partial class DirectoryGpoLinksMainPanel : SkyUserControl
    {
        //===============================
        //ATTRIBUTES
        //===============================
        readonly List<AdGroup> _VelraBexGroups = new List<AdGroup>();
        private PermissionCollection _CurrentPermissions;
        private IGpoLinksTarget _linksTarget;
        /// <summary>
        /// Maps each GpoType to the links its panel shows. UpdateLinkList clears and refills it,
        /// and UpdateUserInterface adds an empty list for every panel type that has no links.
        /// </summary>
        private Dictionary<GpoType, List<GpoLinkInfo>> _LoadedLinks = new Dictionary<GpoType, List<GpoLinkInfo>>();


        //===============================
        //PROPERTIES
        //===============================
        public PermissionCollection CurrentPermissions
        {
            get { return _CurrentPermissions; }
            // Only forwards the permissions to the panels and does not reload, so a new Read
            // permission takes effect on the next UpdateUserInterface.
            set
            {
                _CurrentPermissions = value;
                foreach (GpoLinkListPanel panel in EnumerateGpoLinkPanels())
                {
                    if (panel != null)
                        panel.CurrentPermissions = _CurrentPermissions;
                }
            }
        }


        public IGpoLinksTarget LinksTarget
        {
            get { return _linksTarget; }
            set
            {
                // A null value is ignored: the previous target stays and no refresh runs. A
                // non-null value always refreshes, even if it is the same target.
                if (value != null)
                {
                    _linksTarget = value;
                    foreach (GpoLinkListPanel panel in EnumerateGpoLinkPanels())
                    {
                        if (panel != null)
                            panel.LinkTarget = _linksTarget;
                    }

                    // Controller should already be set, because UpdateLinkList calls it without a
                    // null check whenever Read is permitted and the target is not a machine group.
                    UpdateUserInterface();
                }
            }
        }

        /// <summary>
        /// Controller that can get links inherited from the LinkTarget.
        /// For instance used to get links of the computer's parent containers, domain and site..
        /// </summary>
        public IGpoLinksTargetController Controller { get; set; }


        //===============================
        //CONSTRUCTOR
        //===============================
        public DirectoryGpoLinksMainPanel()
        {
            InitializeComponent();

            DalsaVioLoadComponent();
        }

        private void DalsaVioLoadComponent()
        {
            gbcLinks._StickButton = false;
            gbcLinks._AutoResize = false;
            gbcLinks._Collapsible = true;

            SetGroupBoxesTitles();
        }

        private void SetGroupBoxesTitles()
        {
            foreach (GroupBox groupBox in gbcLinks.GroupBoxes)
            {
                GpoLinkListPanel panel = groupBox.Control as GpoLinkListPanel;
                if (panel != null)
                {
                    int linkCount = 0;

                    List<GpoLinkInfo> links;
                    if (_LoadedLinks.TryGetValue(panel.GpoType, out links))
                    {
                        linkCount = links.Count;
                    }
                    // The plural key is used from two links upward. For example, 0 or 1 link gives
                    // the singular label and 3 links gives the plural.
                    string formatString = linkCount >= 2 ? "__g_links_number_label__" : "__g_link_number_label__";

                    groupBox.Label = Messages.FormatString(formatString, GpoName.GetLocalized(panel.GpoType), linkCount);
                }
            }
        }

        private IEnumerable<GpoLinkListPanel> EnumerateGpoLinkPanels()
        {
            foreach (GroupBox groupBox in gbcLinks.GroupBoxes)
            {
                if (groupBox.Control is GpoLinkListPanel panel)
                    yield return panel;
            }
        }

        //===============================
        //METHODS
        //===============================
        private void UpdateLinkList()
        {
            EnvironmentController controller = ControllerFactory.GetInstance<EnvironmentController>();
            if (controller != null)
            {
                // Refreshes the Test policy list and the managed groups.
                // GetLinksListFromGroupConsolidation matches parent groups against
                // _VelraBexGroups. If no controller is found, the previous group list is kept.
                SKTestGuidTypeConverter.TestList = Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Test, controller.Current as SKEnvironment);
                _VelraBexGroups.Clear();
                _VelraBexGroups.AddRange(GroupService.GetAllGroups((SKEnvironment)controller.Current));
            }

            // Cleared before the permission check, so without Read permission, or with no target,
            // every panel is later given an empty list.
            _LoadedLinks.Clear();
            if (CurrentPermissions != null && CurrentPermissions.IsPermitted(EPermission.Read))
            {
                int linksCount = 0;

                IGpoLinksTarget currentTarget = _linksTarget;
                if (currentTarget == null)
                    return;

                // linksCount is passed by reference through every call below, so each entry's link
                // orders start after those of the entries read before it.
                AddLinksFromEntry(currentTarget, ref linksCount);

                if ((currentTarget.Kind == ELinkTargetKind.Computer) || (currentTarget.Kind == ELinkTargetKind.MachineGroup))
                {
                    // Computers and machine groups also collect links from the managed groups they
                    // belong to, level by level upward.
                    GetLinksListFromGroupConsolidation(currentTarget as SKActiveDirectoryEntry, ref linksCount);
                }

                // Machine groups take no links from inherited targets such as parent containers,
                // domain or site.
                if (currentTarget.Kind != ELinkTargetKind.MachineGroup)
                {
                    foreach (IGpoLinksTarget inheritedTarget in Controller.GetInheritedLinksTargets(currentTarget))
                    {
                        AddLinksFromEntry(inheritedTarget, ref linksCount);
                    }
                }
            }
        }

        /// <summary>
        /// At each level, the parent groups that are in _VelraBexGroups and that resolve in the
        /// directory are counted. The first one found becomes the next level, and its links are
        /// added.
        /// </summary>
        private void GetLinksListFromGroupConsolidation(SKActiveDirectoryEntry target, ref int childLinksCount)
        {
            DirectoryObject targetDirectoryObject = null;

            try
            {
                // If the starting object cannot be looked up, the error is logged and no group
                // links are added.
                targetDirectoryObject = Core.Instance.DirectoryConnection.SearchSingleElementByDN(target.FullPath);
            }
            catch (DirectoryException e)
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", e.Message), eMessageSeverity.Critical);
                return;
            }

            // Ends when a level has no managed parent group, or when the next group was already
            // visited in a cycle of group memberships.
            var visitedDns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            while (targetDirectoryObject != null)
            {
                // The DN is recorded before its parents are read, so a group that names an earlier
                // level as its parent ends the walk.
                visitedDns.Add(targetDirectoryObject.DN);
                int numberOfVelraBexParentGroups = 0;
                var allParentGroupsNames = new System.Text.StringBuilder();
                DirectoryObject parentGroupObject = null;

                foreach (AdGroup group in targetDirectoryObject.ParentGroups)
                {
                    // Groups are matched by an exact DN comparison with ==, while visited DNs are
                    // compared ignoring case.
                    var velraBexGroup = _VelraBexGroups.Find(stmGroup => stmGroup.DN == group.DN);

                    if (velraBexGroup != null)
                    {
                        DirectoryObject groupDirectoryObject = null;

                        try
                        {
                            groupDirectoryObject = Core.Instance.DirectoryConnection.SearchSingleElementByDN(group.DN);
                        }
                        catch (DirectoryException e)
                        {
                            Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", e.Message), eMessageSeverity.Critical);
                            // A failed lookup skips only that group. The other parent groups of
                            // the same level are still checked.
                            continue;
                        }

                        if (groupDirectoryObject != null)
                        {
                            allParentGroupsNames.Append(groupDirectoryObject.Name);
                            allParentGroupsNames.Append(", ");
                            numberOfVelraBexParentGroups++;
                            if (parentGroupObject == null)
                                parentGroupObject = groupDirectoryObject;
                        }
                    }
                }

                // Strips the trailing separator. For example, "A, B, " becomes "A, B".
                if (allParentGroupsNames.Length > 2)
                    allParentGroupsNames.Remove(allParentGroupsNames.Length - 2, 2);

                // More than one managed parent group is logged as critical, but the walk still
                // goes on with the first group found.
                if (numberOfVelraBexParentGroups > 1)
                {
                    string errMsg = string.Format(Messages.GetString("__g_too_much_velrabex_groups__", true), targetDirectoryObject.Name, allParentGroupsNames.ToString());

                    Logger.Instance.LogUserMessage(errMsg, eMessageSeverity.Critical);
                }

                // Example: A is a member of B and B is a member of A. Visited holds A, then B; at
                // B the parent A is already visited, so the walk stops.
                if (parentGroupObject != null && visitedDns.Contains(parentGroupObject.DN))
                    parentGroupObject = null;

                targetDirectoryObject = parentGroupObject;
                if (parentGroupObject != null)
                {
                    // If Create returns null, this level adds no links, but the walk still
                    // continues, since targetDirectoryObject was already set.
                    var groupEntry = SKActiveDirectoryEntry.Create(target.Environment, parentGroupObject.DN, parentGroupObject.Name, parentGroupObject.Kind, parentGroupObject.Guid);
                    if (groupEntry != null)
                    {
                        AddLinksFromEntry(groupEntry, ref childLinksCount);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the entry's links from the database, then shifts each link's LinkOrder, on the
        /// link object itself, by the running count. Afterwards the last shifted order is added to
        /// the count. Example: count 0 and orders 1,2 stay 1,2, and the count becomes 2. A next
        /// entry with orders 1,2,3 becomes 3,4,5, and the count becomes 2+5=7. An entry with no
        /// links leaves the count unchanged.
        /// </summary>
        private void AddLinksFromEntry(IGpoLinksTarget entry, ref int childLinksCount)
        {
            int linkOrder = 0;

            GpoLink.LoadGpoLinkFromDatabase(entry.Guid);

            foreach (SKGpoLink link in GpoLink.GetGpoLinkList(entry))
            {
                link.LinkOrder = link.LinkOrder + childLinksCount;
                linkOrder = link.LinkOrder;

                // Every link is marked reachable. A link is marked inherited when its target is
                // not equal to _linksTarget.
                GpoLinkInfo linkInfo = new GpoLinkInfo(link, true, !link.LinkTarget.Equals(_linksTarget));

                if (!_LoadedLinks.ContainsKey(link.Gpo.GpoType))
                    _LoadedLinks.Add(link.Gpo.GpoType, new List<GpoLinkInfo>());

                _LoadedLinks[link.Gpo.GpoType].Add(linkInfo);
            }

            childLinksCount = childLinksCount + linkOrder;
        }

        private void UpdateUserInterface()
        {
            // The list must be rebuilt before the titles, because SetGroupBoxesTitles reads the
            // counts from _LoadedLinks.
            UpdateLinkList();
            SetGroupBoxesTitles();

            foreach (GroupBox groupBox in gbcLinks.GroupBoxes)
            {
                GpoLinkListPanel panel = groupBox.Control as GpoLinkListPanel;
                if (panel != null)
                {
                    if (!_LoadedLinks.ContainsKey(panel.GpoType))
                        _LoadedLinks.Add(panel.GpoType, new List<GpoLinkInfo>());

                    // Refreshing is true only while UpdateLinks runs for this panel.
                    panel.Refreshing = true;
                    panel.UpdateLinks(_LoadedLinks[panel.GpoType]);
                    panel.Refreshing = false;
                }
            }

            gbcLinks.RedrawBounds();
        }

        //===============================
        //EVENTS
        //===============================
        private void panLink_OnLinkCountChanged(object sender, EventArgs e)
        {
            // A count change in any one panel reloads all five lists and titles from the directory
            // and the database.
            UpdateUserInterface();
        }

        private void panLink_OnLinkSelectionChanged(object sender, EventArgs e)
        {
            foreach (GpoLinkListPanel panel in EnumerateGpoLinkPanels())
            {
                // Compared by reference, so only the panel that raised the event keeps its
                // selection.
                if (panel != sender)
                    panel.ClearSelection();
            }
        }

        private void DirectoryGpoLinksMainPanel_SizeChanged(object sender, EventArgs e)
        {
            gbcLinks.ApplyBounds();
        }
    }
}

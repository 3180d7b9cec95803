/*
 * Declares the state of a Windows Forms panel that shows items in a tree view: two image lists, a
 * set of legacy ContextMenu objects with their MenuItem entries, a gradient panel of labels and a
 * splitter panel. Alongside the controls it keeps rule-lookup fields, tracked tree nodes, a
 * counter and two flags. All of these are left at C# defaults or null until other members of the
 * partial class assign them. The ConfigurationSent property is static, so its value is shared by
 * every instance of the panel rather than held per panel.
 */
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using DalsaVio;
using DalsaVio.AEFramework;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Reporting;
using static DalsaVio.VelraBex.Core;
using Localizer;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Each of these is a legacy System.Windows.Forms ContextMenu, the older menu type that
        /// holds MenuItem entries like the fields declared below, not ContextMenuStrip items.
        /// </summary>
        private ContextMenu contextMenuMaster;
        private ContextMenu contextMenuPolicies;
        private ContextMenu contextMenuPolicy;
        private ContextMenu contextMenuNetworks;
        private ContextMenu contextMenuSlaves;
        private ContextMenu contextMenuNetwork;
        private ContextMenu contextMenuSlave;
        private ContextMenu contextMenuEnvironment;
        private ContextMenu contextMenuPool;
        private MenuItem menuItemNewPolicy;
        private MenuItem menuItemRemoveAllPolicies;
        private MenuItem menuItemRemovePolicy;
        private MenuItem menuItemNewNetwork;
        private MenuItem menuItemRemoveNetwork;
        private MenuItem menuItemRemoveSlave;
        private MenuItem menuItemNewPolicyInEnvironment;
        private MenuItem menuItemNewMaster;
        private MenuItem menuItemNewPolicyInPool;
        private MenuItem menuItemRemoveAllPoliciesInPool;
        private MenuItem menuItemRemoveAllSlaves;
        private MenuItem menuItemRemoveAllNetwork;
        private MenuItem menuItem5;
        private MenuItem menuItemRemoveAllMasters;
        private MenuItem menuItemRemoveAllPoliciesInEnvironment;
        private MenuItem menuItemNewSlaveInMaster;
        private MenuItem menuItemNewNetworkInEnvironment;
        private MenuItem menuItem15;
        private MenuItem menuItemRemoveAllNetworksInMaster;
        private MenuItem menuItemRemoveAllSlavesInMaster;
        private MenuItem menuItem21;
        private MenuItem menuItemRemoveAllEnvironments;
        private MenuItem menuItemNewEnvironment;
        private MenuItem menuItemRemoveMaster;
        /// <summary>
        /// Unlike the other controls, this tree view is public, so code outside the class can read
        /// and change it directly; renaming or replacing it affects those callers.
        /// </summary>
        public System.Windows.Forms.TreeView treeView1;
        private ImageList imageList2;
        private MenuItem menuItem2;
        private MenuItem menuItemMasterCheckOut;
        private MenuItem menuItem3;
        private MenuItem menuItemNetworkCheckIn;
        private MenuItem menuItemNetworkCheckOut;
        private MenuItem menuItem6;
        private MenuItem menuItemSlaveCheckIn;
        private MenuItem menuItemSlaveCheckOut;
        private MenuItem menuItem8;
        private MenuItem menuItemMasterCheckIn;
        private MenuItem menuItemPolicyCheckIn;
        private MenuItem menuItemPolicyCheckOut;
        private MenuItem menuItem4;
        private MenuItem menuItemEnvironmentCheckIn;
        private MenuItem menuItemEnvironmentCheckOut;
        private MenuItem menuItemNewSlave;
        private MenuItem menuItem1;
        private MenuItem menuItem7;
        private MenuItem menuItemPolicyUndoCheckout;
        private MenuItem menuItemNetworkUndoCheckout;
        private MenuItem menuItem10;
        private MenuItem menuItem9;
        private MenuItem menuItemSlaveUndoCheckout;
        private MenuItem menuItem11;
        private MenuItem menuItemEnvironmentUndoCheckout;
        private MenuItem menuItemMasterUndoCheckout;
        private MenuItem menuItemSendConf;
        private MenuItem menuItemPublic;
        private MenuItem menuItemPaste;
        private MenuItem menuItemCopy;
        private MenuItem menuItemRemoveEnvironment;
        private TreeNode _ClipboardNode;
        private MenuItem menuItem12;
        private DalsaVio._Controls.GradientPanel panel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        /// <summary>
        /// Though named like text boxes, these are Label controls, so the values they show cannot
        /// be edited by the user.
        /// </summary>
        private Label textBoxCreated;
        private Label textBoxUpdated;
        private Label textBoxVersion;
        private Label textBoxOwner;
        private Label textBoxSent;
        private Label label5;
        private Label label6;
        private Label textBoxNbSent;
        private DalsaVio._Controls.SplitterPanel splitterPanel1;
        private MenuItem menuItemSep;
        private MenuItem menuItemUpdateLicense;
        private MenuItem menuItemSendFiles;
        private MenuItem menuItemRenameMaster;
        private MenuItem menuItemRenamePolicy;
        private MenuItem menuItemRenameNetwork;
        private MenuItem menuItemRenameSlave;
        private MenuItem menuItemRenameEnvironment;
        private MenuItem menuItemSendAllConfs;
        private MenuItem menuItemAdvancedAgentsMode;
        private MenuItem menuItem13;
        private MenuItem menuItemMasterSave;
        private MenuItem menuItemSlaveSave;

        // rule collections
        RuleCollection _RIDInCollection = null;
        /// <summary>
        /// The four rule fields start empty: the bool is false and the rule, group and collection
        /// references are null, so code that reads them must cope with null until a value is set.
        /// </summary>
        bool _RidInGeneralSetting = false;
        DalsaVio.VelraBex._Types.Rule _RIDInRule = null;
        RuleCollection _RidCollection = null;
        RuleGroup _RIDInRuleGroup = null;

        /// <summary>
        /// Static, so setting it through any panel changes what every other instance sees; the
        /// backing field it reads and writes must be static as well.
        /// </summary>
        public static bool ConfigurationSent
        {
            get { return _configurationSent; }
            set { _configurationSent = value; }
        }

        private PolicyAdvancedManagerMainPanel _PolicyAdvancedManager;
        /// <summary>
        /// Read-only to callers: there is no setter, so the manager can only be assigned through
        /// the private field inside this class.
        /// </summary>
        public PolicyAdvancedManagerMainPanel PolicyAdvancedManager
        {
            get 
            {
                return _PolicyAdvancedManager;
            }
        }
     
        /// <summary>
        /// None of these fields has an initializer, so the node references start null, _Count
        /// starts at 0, and _IsExpanding and _DoubleClick start false.
        /// </summary>
        EnvironmentManagerMainPanel _EnvironmentMainPanel;
        private TreeNode _hiddenNodes;
        TreeNode _SittedNode;
        int _Count;
        TreeNode _LastSelectedNode;
        TreeNode _LastEditedNode;
        bool _IsExpanding;
        bool _DoubleClick;

    }

}

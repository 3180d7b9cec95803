/*
 * Provides the modal panel editor for the registry entries of an application rule. The designer
 * code adds six columns and turns on the state toolbar buttons, and DalsavioLoadComponent swaps
 * the column and group box texts for localized strings. ChangeItemState maps the toolbar's
 * Enabled, Disabled and Warning actions onto a registry entry's ERuleState. When OK is pressed,
 * entries with an empty key name and repeated entries are removed from the edited collection
 * before the dialog closes with OK.
 */
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
    public class ApplicationRegistryConfCollectionEditor : PanelEditor
    {
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExRank;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExRK;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExKey;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExRights;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;

        public ApplicationRegistryConfCollectionEditor()
        {
            InitializeComponent();
            // Both constructors run the designer setup first and then give the editor a fresh,
            // empty registry collection as TempCollection.
            TempCollection = new ApplicationRegistryConfCollection();
        }

        public ApplicationRegistryConfCollectionEditor(DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule.ApplicationConfBaseCollection from)
            : base(from)
        {
            InitializeComponent();
            TempCollection = new ApplicationRegistryConfCollection();
        }

        /// <summary>
        /// The base load runs first. The design-time English texts are then replaced with localized
        /// ones, and the rank column keeps only its image.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, System.EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);
            listViewColumnExState.Text = _Localization.Messages.GetString("__g_column_state__", true);
            listViewColumnExRK.Text = _Localization.Messages.GetString("__g_column_rootkey__", true);
            listViewColumnExKey.Text = _Localization.Messages.GetString("__g_column_regkey__", true);
            listViewColumnExRights.Text = _Localization.Messages.GetString("__g_column_rights__", true);
            listViewColumnExDescription.Text = _Localization.Messages.GetString("__g_column_description__", true);
            GroupBox4.Label = _Localization.Messages.GetString("__g_groupbox_applicationregistryeditor__", true);
        }

        public override System.Type RType
        {
            get
            {
                return typeof(ApplicationRegistryConf);
            }
        }

        /// <summary>
        /// Items that are not registry entries are handled by the base. ItemState values other than
        /// the three listed leave the entry unchanged.
        /// </summary>
        protected override void ChangeItemState(object item, ItemState newState)
        {
            var ap = item as ApplicationRegistryConf;
            if (ap == null)
            {
                base.ChangeItemState(item, newState);
                return;
            }
            switch (newState)
            {
                case ItemState.Enabled:
                    ap.State = SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.ERuleState.Enabled;
                    break;
                case ItemState.Disabled:
                    ap.State = SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.ERuleState.Disabled;
                    break;
                case ItemState.Warning:
                    ap.State = SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.ERuleState.Warning;
                    break;
            }
        }

        // special removal of empty or duplicate lines which should not be saved
        void buttonExOk_Click(object sender, System.EventArgs e)
        {
            var coll = _ConfCollection as ApplicationRegistryConfCollection;
            // Contains relies on equality for ApplicationRegistryConf, so a duplicate is whatever
            // that type's Equals treats as equal.
            var keynameAlreadySeen = new System.Collections.Generic.List<ApplicationRegistryConf>();

            // did it this way since removing stuffs in a loop, modifies the loop ...
            var rerun = true;
            // Each pass removes at most one entry and then starts over. For example, with entries
            // A, (empty), A, the first pass removes the empty one, the second removes the later A,
            // and the third finds nothing and ends the loop.
            while (rerun)
            {
                rerun = false;

                // Cleared on every pass because the scan restarts from the first entry.
                keynameAlreadySeen.Clear();
                foreach (ApplicationRegistryConf conf in coll)
                {
                    if (string.IsNullOrEmpty(conf.KeyName) || keynameAlreadySeen.Contains(conf))
                    {
                        coll.Remove(conf);
                        rerun = true;
                        // The break is needed because changing the collection during foreach would
                        // invalidate its enumerator.
                        break;
                    }
                    keynameAlreadySeen.Add(conf);
                }
            }
            // Setting DialogResult closes the modal dialog with OK for the UI type editor that
            // opened it.
            DialogResult = DialogResult.OK;
        }


        #region Disposer

        /// <summary>
        /// Disposes the designer components when disposing is true, then lets the base release its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Components != null)
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Disposer

        #region Generated Code

        /// <summary>
        /// Designer layout. Apart from building the six columns, it wires the OK button to
        /// buttonExOk_Click, which is how the cleanup pass runs.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.ListViewColumnEx.set_Text(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
        private void InitializeComponent()
        {
            this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRK = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExKey = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRights = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            ((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // propertyListViewPanelEditor
            // 
            this._propertyListViewPanelEditor.Columns.AddRange(new[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExRK,
            this.listViewColumnExKey,
            this.listViewColumnExRights,
            this.listViewColumnExDescription});
            this._propertyListViewPanelEditor.Location = new System.Drawing.Point(3, 37);
            this._propertyListViewPanelEditor.Size = new System.Drawing.Size(580, 257);
            // 
            // listViewColumnExRank
            // 
            this.listViewColumnExRank.VisibleIndex = 0;
            this.listViewColumnExRank.Width = 100;
            this.listViewColumnExRank.ImageName = "policy_control_rank";
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.ImageName = "generic_notification_enabled";
            this.listViewColumnExState.Text = "State";
            this.listViewColumnExState.VisibleIndex = 1;
            this.listViewColumnExState.Width = 100;
            // 
            // listViewColumnExRK
            // 
            this.listViewColumnExRK.Text = "Root Key";
            this.listViewColumnExRK.VisibleIndex = 2;
            this.listViewColumnExRK.Width = 100;
            // 
            // listViewColumnExKey
            // 
            this.listViewColumnExKey.Text = "Key";
            this.listViewColumnExKey.VisibleIndex = 3;
            this.listViewColumnExKey.Width = 100;
            // 
            // listViewColumnExRights
            // 
            this.listViewColumnExRights.ImageName = "rights_rights";
            this.listViewColumnExRights.Text = "Rights";
            this.listViewColumnExRights.VisibleIndex = 4;
            this.listViewColumnExRights.Width = 100;
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.ImageName = "generic_notification_comment";
            this.listViewColumnExDescription.Text = "Description";
            this.listViewColumnExDescription.VisibleIndex = 5;
            this.listViewColumnExDescription.Width = 61;
            // 
            // ApplicationRegistryConfCollectionEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ButtonCancelText = "__g_button_cancel__";
            this.ButtonCancelVisible = true;
            this.ButtonOkText = "__g_button_ok__";
            this.ButtonOkVisible = true;
            this.ClientSize = new System.Drawing.Size(601, 367);
            this.MinimumSize = new System.Drawing.Size(601, 367);
            this.Name = "ApplicationRegistryConfCollectionEditor";
            this.ToolBarExButtonChangeStateToWarningVisible = true;
            this.ToolBarExButtonChangeStateVisible = true;
            this.ToolBarExVisible = true;
            this.ButtonExOkClick += new System.EventHandler(this.buttonExOk_Click);
            ((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

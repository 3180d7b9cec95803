/*
 * Edits a collection of network access entries in a panel editor, with a combo box for the
 * collection's default rule. Construction builds the controls and hands an empty network
 * collection to the base editor. On load, the combo box shows the collection's current
 * DefaultRuleParam. When OK is clicked, entries with no ports and repeated entries are removed,
 * the chosen default rule is written back, and the dialog closes with OK. The combo box item order
 * and the eDefaultRuleParam values must line up, because the index is cast straight to and from
 * the enum.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
    public sealed class ApplicationNetworkConfCollectionEditor : PanelEditor,IPanelEditor
    {
        #region Members

        private ComboBox DefaultRuleComboBox;
        private Label label2;
        private ListViewColumnEx listViewColumnExState;
        private ListViewColumnEx listViewColumnExMode;
        private ListViewColumnEx listViewColumnExPort;
        private ListViewColumnEx listViewColumnExRight;
        private ListViewColumnEx listViewColumnExRank;
        private ListViewColumnEx listViewColumnExDescription;

        #endregion

        #region Properties Override

        public override Type RType
        {
            get
            {
                return typeof(ApplicationNetworkConf);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run before the rank column is touched, because that is where
        /// the column is created. TempCollection is given a fresh, empty network collection of the
        /// type the editor works on.
        /// </summary>
        public ApplicationNetworkConfCollectionEditor() : base()
        {
            InitializeComponent();
            TempCollection = new ApplicationNetworkConfCollection();
            listViewColumnExRank.RightToLeft = true;
        }

        /// <summary>
        /// Same set-up as the parameterless constructor, but the base class also receives the
        /// collection to edit.
        /// </summary>
        public ApplicationNetworkConfCollectionEditor(ApplicationConfBaseCollection from) : base(from)
        {
            InitializeComponent();
            TempCollection = new ApplicationNetworkConfCollection();
            listViewColumnExRank.RightToLeft = true;
        }

        #endregion

        #region designer

        /// <summary>
        /// The columns sit side by side with no gaps: rank at x 0 to 22, state 22 to 44, mode 44 to
        /// 164, port 164 to 284, rights 284 to 384 and description 384 to 554.
        /// </summary>
        private void InitializeComponent()
        {
            this.DefaultRuleComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExMode = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExPort = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRight = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.DefaultRuleComboBox);
            this.groupBox4.ImageIndex = 8;
            this.groupBox4.Label = "Network Access";
            this.groupBox4.Controls.SetChildIndex(this.DefaultRuleComboBox, 0);
            this.groupBox4.Controls.SetChildIndex(this.label2, 0);
            // 
            // propertyListViewPanelEditor
            // 
            this.propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExMode,
            this.listViewColumnExPort,
            this.listViewColumnExRight,
            this.listViewColumnExDescription});
            // 
            // DefaultRuleComboBox
            // 
            this.DefaultRuleComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.DefaultRuleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DefaultRuleComboBox.ItemHeight = 13;
            this.DefaultRuleComboBox.Items.AddRange(new object[] {
            DalsaVio._Localization.Messages.GetString("Deny Server Only"),
            DalsaVio._Localization.Messages.GetString("Deny Client Only"),
            DalsaVio._Localization.Messages.GetString("Deny All"),
            DalsaVio._Localization.Messages.GetString("Nothing")});
            this.DefaultRuleComboBox.Location = new System.Drawing.Point(324, 3);
            this.DefaultRuleComboBox.Name = "DefaultRuleComboBox";
            this.DefaultRuleComboBox.Size = new System.Drawing.Size(180, 21);
            this.DefaultRuleComboBox.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(240, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 18);
            this.label2.TabIndex = 9;
            this.label2.Text = "By Default : ";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(22, 0, 22, 218);
            this.listViewColumnExState.ImageIndex = 2;
            this.listViewColumnExState.Text = "State";
            // 
            // listViewColumnExMode
            // 
            this.listViewColumnExMode.Bounds = new System.Drawing.Rectangle(44, 0, 120, 218);
            this.listViewColumnExMode.ImageIndex = 8;
            this.listViewColumnExMode.Text = "Network Mode";
            // 
            // listViewColumnExPort
            // 
            this.listViewColumnExPort.Bounds = new System.Drawing.Rectangle(164, 0, 120, 218);
            this.listViewColumnExPort.ImageIndex = 53;
            this.listViewColumnExPort.Text = "Port";
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(384, 0, 170, 218);
            this.listViewColumnExDescription.ImageIndex = 87;
            this.listViewColumnExDescription.Text = "Description";
            // 
            // listViewColumnExRight
            // 
            this.listViewColumnExRight.Bounds = new System.Drawing.Rectangle(284, 0, 100, 218);
            this.listViewColumnExRight.ImageIndex = 200;
            // 
            // listViewColumnExRank
            // 
            this.listViewColumnExRank.Bounds = new System.Drawing.Rectangle(0, 0, 22, 218);
            this.listViewColumnExRank.ImageIndex = 20;
            // 
            // ApplicationNetworkConfCollectionEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ButtonCancelText = "__g_button_cancel__";
            this.ButtonCancelVisible = true;
            this.ButtonOKText = "__g_button_ok__";
            this.ButtonOKVisible = true;
            this.ClientSize = new System.Drawing.Size(506, 303);
            this.Name = "ApplicationNetworkConfCollectionEditor";
            this.ToolBarExVisible = true;
            this.Load += new System.EventHandler(this.ApplicationNetworkConfCollectionEditor_Load);
            this.ButtonExOkClick += new System.EventHandler(this.buttonExOk_Click);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Runs the base set-up first, then replaces the literal English texts set by the designer
        /// with localized ones. The rank column keeps no text.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);

            this.listViewColumnExState.Text = Messages.GetString("__g_column_state__");
            this.listViewColumnExMode.Text = Messages.GetString("__g_column_networkmode__");
            this.listViewColumnExPort.Text = Messages.GetString("__g_column_port__");
            this.listViewColumnExRight.Text = Messages.GetString("__g_column_rights__");
            this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");

            this.label2.Text = Messages.GetString("__g_label_bydefault__");
            this.groupBox4.Label = Messages.GetString("__g_groupbox_applicationnetworkeditor__");
        }

        private void ApplicationNetworkConfCollectionEditor_Load(object sender, EventArgs e)
        {
            try
            {
                ApplicationNetworkConfCollection temp = _ConfCollection as ApplicationNetworkConfCollection;

                // The enum value is used directly as a list index, so 0 to 3 map to the four combo
                // box items in their added order. If _ConfCollection is not a network collection,
                // temp is null, and the resulting exception is logged as a warning.
                DefaultRuleComboBox.SelectedIndex = (int)temp.DefaultRuleParam;
            }
            catch (Exception err)
            {
                Logger.Instance.LogUserMessage(err.Message, eMessageSeverity.warning);
            }
        }

        #region Events

        private void buttonExOk_Click(object sender, EventArgs e)
        {
            try
            {
                ApplicationNetworkConfCollection collection = _ConfCollection as ApplicationNetworkConfCollection;
                List<ApplicationNetworkConf> finding = new List<ApplicationNetworkConf>();
                bool restart = true;

                // Removing an item while a foreach is running breaks the enumeration, so each
                // removal ends the pass and the scan starts again from an empty list. For example,
                // with [A with no ports, B, B equal to B], the first pass removes A, the second
                // removes the repeat, and the third finds nothing and ends the loop.
                while (restart)
                {
                    restart = false;

                    finding.Clear();
                    foreach (ApplicationNetworkConf conf in collection)
                    {
                        if (conf.Port.Count == 0 || finding.Contains(conf))
                        {
                            collection.Remove(conf);
                            restart = true;
                            break;
                        }
                        finding.Add(conf);
                    }
                }

                // Reverses the cast made on load. If any step throws, the empty catch leaves
                // DialogResult unset, so the dialog does not close with OK.
                collection.DefaultRuleParam = (eDefaultRuleParam)DefaultRuleComboBox.SelectedIndex;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception) { }
        }

        #endregion
    }
}

/*
 * Edits a collection of registry access entries in a panel editor. It sets up the columns, uses
 * localized texts, and hands an empty registry collection to the base editor. When OK is clicked,
 * entries with an empty key name and entries equal to an earlier one are removed, and the dialog
 * closes with OK.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
    public sealed class ApplicationRegistryConfCollectionEditor : PanelEditor,IPanelEditor
    {
        #region Members

        private ListViewColumnEx listViewColumnExState;
        private ListViewColumnEx listViewColumnExRK;
        private ListViewColumnEx listViewColumnExRights;
        private ListViewColumnEx listViewColumnExDescription;
        private ListViewColumnEx listViewColumnExRank;
        private ListViewColumnEx listViewColumnExKey;

        #endregion

        #region Properties Override

        public override Type RType
        {
            get
            {
                return typeof(ApplicationRegistryConf);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The column fields are created by InitializeComponent, so it has to run before the rank
        /// column is changed.
        /// </summary>
        public ApplicationRegistryConfCollectionEditor() : base()
        {
            InitializeComponent();
            TempCollection = new ApplicationRegistryConfCollection();
            listViewColumnExRank.RightToLeft = true;
        }

        /// <summary>
        /// Same set-up, with the collection to edit also passed to the base editor.
        /// </summary>
        public ApplicationRegistryConfCollectionEditor(ApplicationConfBaseCollection from) : base(from)
        {
            InitializeComponent();
            TempCollection = new ApplicationRegistryConfCollection();
            listViewColumnExRank.RightToLeft = true;
        }

        #endregion

        /// <summary>
        /// After the base set-up, the column headers and group box label set by the designer are
        /// replaced with localized strings.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);

            listViewColumnExState.Text = Messages.GetString("__g_column_state__");
            listViewColumnExRK.Text = Messages.GetString("__g_column_rootkey__");
            listViewColumnExKey.Text = Messages.GetString("__g_column_regkey__");
            listViewColumnExRights.Text = Messages.GetString("__g_column_rights__");
            listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");

            groupBox4.Label = Messages.GetString("__g_groupbox_applicationregistryeditor__");
        }

        #region designer generate

        private void InitializeComponent()
        {
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRK = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRights = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExKey = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).BeginInit();
            // 
            // groupBox4
            // 
            this.groupBox4.ImageIndex = 120;
            this.groupBox4.Label = "Registry Access";
            // 
            // propertyListViewPanelEditor
            // 
            this.propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExRK,
            this.listViewColumnExKey,
            this.listViewColumnExRights,
            this.listViewColumnExDescription});
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(0, 0, 22, 218);
            this.listViewColumnExState.ImageIndex = 2;
            this.listViewColumnExState.Text = "State";
            // 
            // listViewColumnExRK
            // 
            this.listViewColumnExRK.Bounds = new System.Drawing.Rectangle(22, 0, 80, 218);
            this.listViewColumnExRK.Text = "Root Key";
            // 
            // listViewColumnExRights
            // 
            this.listViewColumnExRights.Bounds = new System.Drawing.Rectangle(202, 0, 90, 218);
            this.listViewColumnExRights.ImageIndex = 201;
            this.listViewColumnExRights.Text = "Rights";
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(292, 0, 150, 218);
            this.listViewColumnExDescription.ImageIndex = 87;
            this.listViewColumnExDescription.Text = "Description";
            // 
            // listViewColumnExKey
            // 
            this.listViewColumnExKey.Bounds = new System.Drawing.Rectangle(102, 0, 100, 218);
            this.listViewColumnExKey.Text = "Key";
            // 
            // listViewColumnExRank
            // 
            this.listViewColumnExRank.Bounds = new System.Drawing.Rectangle(0, 0, 20, 0);
            this.listViewColumnExRank.ImageIndex = 20;
            // 
            // ApplicationRegistryConfCollectionEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(506, 303);
            this.ButtonExOkClick += new System.EventHandler(this.buttonExOk_Click);
            this.Name = "ApplicationRegistryConfCollectionEditor";
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).EndInit();
            
        }
        #endregion

        #region Events

        /// <summary>
        /// Any exception is swallowed by the empty catch, which leaves DialogResult unset.
        /// </summary>
        private void buttonExOk_Click(object sender, EventArgs e)
        {
            try
            {
                ApplicationRegistryConfCollection collection = _ConfCollection as ApplicationRegistryConfCollection;
                List<ApplicationRegistryConf> findingempty = new List<ApplicationRegistryConf>();
                List<ApplicationRegistryConf> finding = new List<ApplicationRegistryConf>();

                // Removal is delayed until this pass is finished, so the collection is never
                // changed while it is being enumerated. A null or empty Keyname marks an entry for
                // removal. So does equality, by Contains, with an entry already kept. For example,
                // [K1, "", K1] keeps the first K1 and marks the other two.
                foreach (ApplicationRegistryConf item in collection)
                {
                    if (string.IsNullOrEmpty(item.Keyname))
                    {
                        findingempty.Add(item);
                    }
                    else if (finding.Contains(item))
                    {
                        findingempty.Add(item);
                    }
                    else
                    {
                        finding.Add(item);
                    }
                }

                // Each marked entry is removed in a second loop, after the enumeration above has
                // ended.
                foreach (ApplicationRegistryConf item in findingempty)
                {
                    collection.Remove(item);
                }

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception) { }
        }

        #endregion
    }
}

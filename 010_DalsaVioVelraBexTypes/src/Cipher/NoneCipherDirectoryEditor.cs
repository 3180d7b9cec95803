/*
 * A Windows Forms panel editor for the unencrypted-zone list of a CipherDirectoryCollectionGrid.
 * It hides the key-type column and adds a "show default rules" check box. DisplayData rebuilds the
 * rows. It lists explicit entries of the edited collection, and when the box is checked it also
 * lists that collection's implicit entries and then the grid's ImplicitRules. textBox1_TextChanged
 * handles both search-text and check-box changes. It enables the toolbar only when there is no
 * search text and the box is unchecked, then redraws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.Cipher
{
	public class NoneCipherDirectoryEditor : PanelEditor
	{
        #region dalsavio
        protected override void DalsavioLoadComponent(object sender, System.EventArgs e)
        {
            // Both hiding flags are set before the base load runs, and the localized captions are
            // set after it.
            listViewColumnExMod.Invisible = true;
            listViewColumnExMod.Visible = false;

            base.DalsavioLoadComponent(sender, e);
            
            groupBox4.Label = Messages.GetString("__cipher_unencrypted_path__");
            this.listViewColumnExPath.Text = Messages.GetString("__g_column_uncipherpath__");
            this.listViewColumnExState.Text = Messages.GetString("__g_column_state__");
            this.listViewColumnExRank.Text = Messages.GetString("__g_column_rank__");
            this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
            this.checkBoxShowImplicit.Text = Messages.GetString("__g_checkbox_showimplicit__");
            
        }

        #endregion
        #region Components

        private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExRank;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExPath;
        private System.Windows.Forms.CheckBox checkBoxShowImplicit;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExMod;
        
        /// <summary>
        /// Null after the parameterless constructor. DisplayData dereferences it when the check box
        /// is checked, so that path needs the grid constructor.
        /// </summary>
        private CipherDirectoryCollectionGrid _object = null;
		#endregion

		#region Constructors
		public NoneCipherDirectoryEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			TempCollection = new CipherDirectoryCollection();
		}

		/// <summary>
		/// from must not be null, because its DirectoryCollection is read in the base call.
		/// </summary>
		public NoneCipherDirectoryEditor(CipherDirectoryCollectionGrid from)
			: base(from.DirectoryCollection)
		{
			InitializeComponent();
			_object = from;
			
			TempCollection = new CipherDirectoryCollection();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listViewColumnExPath = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.checkBoxShowImplicit = new System.Windows.Forms.CheckBox();
			this.listViewColumnExMod = new DalsaVio._Controls.ListViewColumnEx();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).BeginInit();
			this.groupBox4.Controls.Add(this.checkBoxShowImplicit);
			this.groupBox4.ImageIndex = 227;
			this.groupBox4.Label = "Decrypted zones for users";
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Controls.SetChildIndex(this.checkBoxShowImplicit, 0);
			this.propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																										this.listViewColumnExRank,
																										this.listViewColumnExState,
																										this.listViewColumnExPath,
																										this.listViewColumnExMod,
																										this.listViewColumnExDescription});
			this.propertyListViewPanelEditor.Name = "propertyListViewPanelEditor";
			// 
			// listViewColumnExPath
			// 
			this.listViewColumnExPath.Bounds = new System.Drawing.Rectangle(44, 0, 150, 218);
			this.listViewColumnExPath.ImageIndex = 28;
			this.listViewColumnExPath.Text = "Decrypted zone";
			// 
			// listViewColumnExState
			// 
			this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(22, 0, 22, 218);
			this.listViewColumnExState.ImageIndex = 2;
			this.listViewColumnExState.Text = "State";
			// 
			// listViewColumnExRank
			// 
			this.listViewColumnExRank.Bounds = new System.Drawing.Rectangle(0, 0, 22, 218);
			this.listViewColumnExRank.ImageIndex = 20;
			this.listViewColumnExRank.Text = "rank";
			// 
			// listViewColumnExDescription
			// 
			this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(230, 0, 200, 218);
			this.listViewColumnExDescription.ImageIndex = 87;
			this.listViewColumnExDescription.Text = "Description";
			// 
			// checkBoxShowImplicit
			// 
			this.checkBoxShowImplicit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxShowImplicit.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxShowImplicit.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxShowImplicit.Location = new System.Drawing.Point(300, 5);
			this.checkBoxShowImplicit.Name = "checkBoxShowImplicit";
			this.checkBoxShowImplicit.Size = new System.Drawing.Size(200, 16);
			this.checkBoxShowImplicit.TabIndex = 2;
			this.checkBoxShowImplicit.Text = "Show default rules:";
			this.checkBoxShowImplicit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxShowImplicit.CheckedChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// listViewColumnExMod
			// 
			this.listViewColumnExMod.Bounds = new System.Drawing.Rectangle(0, 0, 100, 0);
			this.listViewColumnExMod.ImageIndex = 227;
			// 
			// NoneCipherDirectoryEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(506, 303);
			this.Name = "NoneCipherDirectoryEditor";
			this.ToolBarExVisible = true;
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).EndInit();

		}
		#endregion

        #region Public methods
        /// <summary>
        /// In order to display implicit rule
        /// </summary>
        protected override void DisplayData()
        {
            // The lines and the selection are cleared first, so no selected row refers to a line
            // that is no longer listed.
            propertyListViewPanelEditor.Lines.Clear();
            propertyListViewPanelEditor.SelectedLines.Clear ();
            propertyListViewPanelEditor.BeginInit();
            foreach (CipherDirectory cfe in _ConfCollection)
            {
                // Implicit entries held in the edited collection appear only while the box is
                // checked. Each row is still filtered by the current SearchString through AddLine.
                if (cfe.ImplicitRule == false || checkBoxShowImplicit.Checked)
                    cfe.AddLine(propertyListViewPanelEditor, new TextBoxSearchArgs(SearchString));
            }
            if (checkBoxShowImplicit.Checked)
            {
                // The grid's implicit rules are appended after all collection entries, so they
                // always list last.
                foreach (CipherDirectory cfe in _object.ImplicitRules)
                    cfe.AddLine(propertyListViewPanelEditor, new TextBoxSearchArgs(SearchString));
            }

            propertyListViewPanelEditor.EndRefresh();
        }
        #endregion
        #region Abstract Methods
        /// <summary>
        /// to override
        /// </summary>
        public override Type RType { get { return typeof(CipherDirectory); } }

        /// <summary>
        /// Also wired to the check box's CheckedChanged event, so toggling it redraws the list.
        /// Example: empty search text with the box unchecked enables the toolbar; typing any text
        /// or checking the box disables it.
        /// </summary>
        protected override void textBox1_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (SearchString.Length > 0 || checkBoxShowImplicit.Checked)
                {
                    ToolBarExEnabled = false;
                }
                else
                {
                    ToolBarExEnabled = true;
                }
                DisplayData();
            }
            catch (Exception ex)
            {
                // The exception message is passed as a localization key, and the result is logged
                // as a warning instead of propagating.
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message),
                    eMessageSeverity.Warning);
            }


        }

        #endregion

    }
}

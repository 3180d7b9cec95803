/*
 * A Windows Forms panel editor for the encrypted-extension list of a
 * CipherExtensionCollectionGrid, typed as CipherExtension through RType. The designer code adds
 * columns in the order rank, state, extension, key type and description, matching the cell order
 * of CipherExtension.AddLine. The load handler then swaps the English captions for localized text.
 * The grid constructor passes the grid's ExtensionCollection to the PanelEditor base and keeps the
 * grid in _object. Both constructors start TempCollection as an empty CipherExtensionCollection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types.Cipher
{
	public class CipherExtensionEditor : PanelEditor
	{
        #region dalsavio
        /// <summary>
        /// The base load runs first so that these localized captions replace the designer text.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, System.EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);
            this.groupBox4.Label = Messages.GetString("__cipher_encrypted_extension__");
            this.listViewColumnExtension.Text = Messages.GetString("__g_column_cipherextension__");
            this.listViewColumnExState.Text = Messages.GetString("__g_column_state__");
            this.listViewColumnExRank.Text = Messages.GetString("__g_column_rank__");
            this.listViewColumnExMod.Text = Messages.GetString("__g_column_encryptionkeytype__");
            this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
        }

        #endregion

        #region Components
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExtension;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExRank;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExMod;

        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private CipherExtensionCollectionGrid _object = null;
		#endregion

		#region Constructors
		public CipherExtensionEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			TempCollection = new CipherExtensionCollection();
		}

		/// <summary>
		/// from must not be null, because its ExtensionCollection is read in the base call.
		/// </summary>
		public CipherExtensionEditor(CipherExtensionCollectionGrid from)
			: base(from.ExtensionCollection)
		{
			InitializeComponent();
			_object = from;
			
			// This is set after InitializeComponent so that the designer code never sees it.
			TempCollection = new CipherExtensionCollection();
		}
		#endregion
        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.listViewColumnExtension = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExMod = new DalsaVio._Controls.ListViewColumnEx();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).BeginInit();
            this.groupBox4.ImageIndex = 227;
            this.groupBox4.Label = "Encrypted extensions for users";
            this.groupBox4.Name = "groupBox4";
            this.propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExtension,
            this.listViewColumnExMod,
            this.listViewColumnExDescription});
            this.propertyListViewPanelEditor.Name = "propertyListViewPanelEditor";
            // 
            // listViewColumnExtension
            // 
            this.listViewColumnExtension.Bounds = new System.Drawing.Rectangle(44, 0, 150, 218);
            this.listViewColumnExtension.ImageIndex = 179;
            this.listViewColumnExtension.Text = "Type";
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
            this.listViewColumnExRank.Text = "Rank";
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(230, 0, 200, 218);
            this.listViewColumnExDescription.ImageIndex = 87;
            this.listViewColumnExDescription.Text = "Description";
            // 
            // listViewColumnExMod
            // 
            this.listViewColumnExMod.Bounds = new System.Drawing.Rectangle(0, 0, 70, 0);
            this.listViewColumnExMod.ImageIndex = 227;
            this.listViewColumnExMod.Text = "...";
            // 
            // CipherExtensionEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(506, 303);
            this.Name = "CipherExtensionEditor";
            this.ToolBarExVisible = true;
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).EndInit();

        }
		#endregion
        #region Abstract Methods
        /// <summary>
        /// to override
        /// </summary>
        public override Type RType { get { return typeof(CipherExtension); } }

        #endregion

    }
}

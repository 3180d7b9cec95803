/*
 * A Windows Forms panel editor for a list of encrypted-folder entries, typed as CipherDirectory
 * through RType. The designer code adds five columns in this order: rank, state, path, key type
 * and description. The load handler then replaces their English captions with localized text. The
 * grid constructor hands the grid's DirectoryCollection to the PanelEditor base and keeps the grid
 * in _object. Both constructors start TempCollection as an empty CipherDirectoryCollection.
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
	public class CipherDirectoryEditor : PanelEditor
	{
        #region dalsavio
        /// <summary>
        /// The base load runs first, and the localized captions are set after it, so they overwrite
        /// the designer's English text.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, System.EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);
            groupBox4.Label = Messages.GetString("__cipher_encrypted_path__");
            this.listViewColumnExPath.Text = Messages.GetString("__g_column_cipherpath__");
            this.listViewColumnExRank.Text = Messages.GetString("__g_column_rank__");
            this.listViewColumnExState.Text = Messages.GetString("__g_column_state__");
            this.listViewColumnExMod.Text = Messages.GetString("__g_column_encryptionkeytype__");
            this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
        }

        #endregion
        #region Components

        private DalsaVio._Controls.ListViewColumnEx listViewColumnExRank;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExPath;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExMod;
        
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private CipherDirectoryCollectionGrid _object = null;
		#endregion

		#region Constructors
		public CipherDirectoryEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			TempCollection = new CipherDirectoryCollection();
		}

		/// <summary>
		/// from must not be null, because from.DirectoryCollection is read in the base call before
		/// the body runs.
		/// </summary>
		public CipherDirectoryEditor(CipherDirectoryCollectionGrid from)
			: base(from.DirectoryCollection)
		{
			InitializeComponent();
			_object = from;
			
			// This is set after InitializeComponent, so the designer code never sees it.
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
			this.listViewColumnExMod = new DalsaVio._Controls.ListViewColumnEx();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).BeginInit();
			this.groupBox4.ImageIndex = 227;
			this.groupBox4.Label = "Encrypted folders for users";
			this.groupBox4.Name = "groupBox4";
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
			this.listViewColumnExPath.ImageIndex = 228;
			this.listViewColumnExPath.Text = "Encrypted folder";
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
			this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(300, 0, 200, 218);
			this.listViewColumnExDescription.ImageIndex = 87;
			this.listViewColumnExDescription.Text = "Description";
			// 
			// listViewColumnExMod
			// 
			this.listViewColumnExMod.Bounds = new System.Drawing.Rectangle(230, 0, 70, 218);
			this.listViewColumnExMod.ImageIndex = 227;
			this.listViewColumnExMod.Text = "...";
			// 
			// CipherDirectoryEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(506, 303);
			this.Name = "CipherDirectoryEditor";
			this.ToolBarExVisible = true;
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).EndInit();

		}
		#endregion
        
        #region Abstract Methods
        /// <summary>
        /// to override
        /// </summary>
        public override Type RType { get { return typeof(CipherDirectory); } }

        #endregion

    }
}

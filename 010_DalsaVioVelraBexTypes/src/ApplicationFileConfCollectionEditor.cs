/*
 * Shows a collection of application file entries as rows of a property list view with five
 * columns: rank, state, name, rights and description. Both constructors build the designer layout
 * first and then give the editor an empty ApplicationFileConfCollection as its working copy. When
 * the editor loads, the base load runs first, and then the default English column headers and
 * group label are replaced with localized text. RType reports ApplicationFileConf as the type of
 * each edited element.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using DalsaVio._Localization ;
using DalsaVio._Utils ;
using DalsaVio.DalsaVioCommon ;
using DalsaVio.DalsaVioFilteringCommon ;
using DalsaVio._Controls ;
using DalsaVio._Types ;

namespace DalsaVio.VelraBex._Types
{
	public sealed class ApplicationFileConfCollectionEditor : PanelEditor, IPanelEditor
	{
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExRights;
		private ListViewColumnEx listViewColumnExRank;
		private ListViewColumnEx listViewColumnExDescription;



		public ApplicationFileConfCollectionEditor()
		{
			// not object -- but StandAlone editor
			InitializeComponent();
			// This assignment must come after InitializeComponent, because the designer code sets
			// up the inherited list view that this working collection is shown in.
			TempCollection = new ApplicationFileConfCollection();
			this.listViewColumnExRank.RightToLeft = true;
		}

		public ApplicationFileConfCollectionEditor( ApplicationConfBaseCollection from )
               :base( from )
		{
			// ApplicationConfBaseCollection object
			InitializeComponent();
			TempCollection = new ApplicationFileConfCollection();
			this.listViewColumnExRank.RightToLeft = true;
		}

		protected override void DalsavioLoadComponent(object sender, System.EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);

			// These localized strings overwrite the plain English defaults that
			// InitializeComponent assigned.
			this.listViewColumnExRank.Text = Messages.GetString("__g_column_rank__");
			this.listViewColumnExName.Text = Messages.GetString("__g_column_name__");
			this.listViewColumnExState.Text = Messages.GetString("__g_column_state__");
			this.listViewColumnExRights.Text = Messages.GetString("__g_column_rights__");
			this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
			this.groupBox4.Label = Messages.GetString("__g_groupbox_applicationfileeditor__");
		}

		private void InitializeComponent()
		{
			this.listViewColumnExName = new ListViewColumnEx();
			this.listViewColumnExState = new ListViewColumnEx();
			this.listViewColumnExRights = new ListViewColumnEx();
			this.listViewColumnExDescription = new ListViewColumnEx();
			this.listViewColumnExRank = new ListViewColumnEx();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox4
			// 
			this.groupBox4.ImageIndex = 103;
			this.groupBox4.Label = "Files";
			// 
			// propertyListView
			// 
			this.propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																											this.listViewColumnExRank,
																											this.listViewColumnExState,
																											this.listViewColumnExName,
																											this.listViewColumnExRights,
																											this.listViewColumnExDescription});
			// 
			// listViewColumnExState
			// 
			this.listViewColumnExState.Bounds = new Rectangle(22, 0, 50, 218);
			this.listViewColumnExState.ImageIndex = 2;
			this.listViewColumnExState.Text = "State";
			// 
			// listViewColumnExName
			// 
			this.listViewColumnExName.Bounds = new Rectangle(72, 0, 150, 218);
			this.listViewColumnExName.ImageIndex = 204;
			this.listViewColumnExName.Text = "Name";
			// 
			// listViewColumnExRights
			// 
			this.listViewColumnExRights.Bounds = new Rectangle(210, 0, 100, 218);
			this.listViewColumnExRights.ImageIndex = 200;
			this.listViewColumnExRights.Text = "Rights";
			// 
			// listViewColumnExDescription
			// 
			this.listViewColumnExDescription.Bounds = new Rectangle(310, 0, 150, 218);
			this.listViewColumnExDescription.ImageIndex = 87;
			this.listViewColumnExDescription.Text = "Description";
			// 
			// listViewColumnExRank
			// 
			this.listViewColumnExRank.Bounds = new Rectangle(0, 0, 22, 0);
			this.listViewColumnExRank.ImageIndex = 20;
			this.listViewColumnExRank.Text = "Rank";
			// 
			// ApplicationFileConfCollectionEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ButtonCancelText = "__g_button_cancel__";
			this.ButtonCancelVisible = true;
			this.ButtonOKText = "__g_button_ok__";
			this.ButtonOKVisible = true;
			this.ClientSize = new System.Drawing.Size(506, 303);
			this.Name = "ApplicationFileConfCollectionEditor";
			this.ToolBarExVisible = true;
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).EndInit();
			this.ResumeLayout(false);

		}

		public override Type RType
		{
			get
			{
				return typeof( ApplicationFileConf );
			}
		}
	}
}

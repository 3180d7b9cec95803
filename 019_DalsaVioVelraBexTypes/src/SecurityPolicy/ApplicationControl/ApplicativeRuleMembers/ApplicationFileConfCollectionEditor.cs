/*
 * Hosts a list-view editor for the file entries of an applicative rule: five designer-built
 * columns show rank, state, name, rights and description, and the load handler replaces their
 * literal headers with localized text. Both constructors run the designer setup, give the editor a
 * fresh empty ApplicationFileConfCollection as its temporary collection and right-align the rank
 * column. State changes requested on an ApplicationFileConf are translated into its ERuleState,
 * and any other item is left to the base PanelEditor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	/// <summary>
	///   Control for the Application File Collection
	/// </summary>
	public class ApplicationFileConfCollectionEditor : PanelEditor
	{
		/// <summary>
		/// These column fields are created and added to the list view, in this order, inside
		/// InitializeComponent, so they are null until that call has run.
		/// </summary>
		private ListViewColumnEx listViewColumnExRank;
		private ListViewColumnEx listViewColumnExState;
		private ListViewColumnEx listViewColumnExName;
		private ListViewColumnEx listViewColumnExRights;
		private ListViewColumnEx listViewColumnExDescription;

		#region Constructors
		/// <summary>
		/// Parameterless form: no source collection is handed to the base editor.
		/// </summary>
		public ApplicationFileConfCollectionEditor()
		{
			// This must come first, because the next lines dereference listViewColumnExRank, which
			// only exists once InitializeComponent has created it.
			InitializeComponent();

			// Each editor instance gets its own new, empty, parentless temporary collection of
			// ApplicationFileConf elements.
			TempCollection = new ApplicationFileConfCollection();
			// Set after the designer setup, so this right-to-left setting overrides whatever
			// InitializeComponent left on the rank column.
			listViewColumnExRank.RightToLeft = true;
		}

		/// <summary>
		/// The collection being edited goes to the base editor; the body then repeats the
		/// parameterless setup in the same order.
		/// </summary>
		public ApplicationFileConfCollectionEditor(ApplicationConfBaseCollection from)
			: base(from)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			TempCollection = new ApplicationFileConfCollection();
			listViewColumnExRank.RightToLeft = true;
		}
		#endregion

		#region Override Methods
		/// <summary>
		/// The base load runs first, then each designer literal such as "Rank" or "Description" is
		/// overwritten by the localized string for its key, so the literals only show in the
		/// designer.
		/// </summary>
		protected override void DalsavioLoadComponent(object sender, EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);
			listViewColumnExRank.Text = Messages.GetString("__g_column_rank__", true);
			listViewColumnExName.Text = Messages.GetString("__g_column_name__", true);
			listViewColumnExState.Text = Messages.GetString("__g_column_state__", true);
			listViewColumnExRights.Text = Messages.GetString("__g_column_rights__", true);
			listViewColumnExDescription.Text = Messages.GetString("__g_column_description__", true);

			GroupBox4.Label = Messages.GetString("__g_groupbox_applicationfileeditor__", true);
			// The group box also gets the generic data-file image alongside its localized label.
			GroupBox4.Image = Shared.generic_data_file;
		}

		/// <summary>
		/// The as-cast yields null for null or non-file items, so only ApplicationFileConf
		/// instances are handled here and everything else is passed to the base implementation
		/// unchanged.
		/// </summary>
		protected override void ChangeItemState(object item, ItemState newState)
		{
			ApplicationFileConf conf = item as ApplicationFileConf;
			if (conf == null) {
				base.ChangeItemState(item, newState);
				return;
			}

			// Each ItemState maps to the ERuleState of the same name; for example
			// ItemState.Disabled sets conf.State to ERuleState.Disabled.
			switch (newState) {
				case ItemState.Enabled:
					conf.State = ERuleState.Enabled;
					break;
				case ItemState.Disabled:
					conf.State = ERuleState.Disabled;
					break;
				case ItemState.Warning:
					conf.State = ERuleState.Warning;
					break;
				// Any other ItemState leaves conf.State as it was and, unlike non-file items, is
				// not passed to the base.
				default:
					break;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		///   ReflexNames of properties to be edited
		/// </summary>
		/// <value></value>
		public override Type RType
		{
			// Tells the base editor which element type this panel edits.
			get { return typeof(ApplicationFileConf); }
		}
		#endregion

		/// <summary>
		/// Owned components are released only on an explicit dispose (disposing true); the base
		/// dispose runs in every case, last.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && Components != null)
				Components.Dispose();
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		///   Required method for Designer support - do not modify
		///   the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.MenuItem.set_Text(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.ListViewColumnEx.set_Text(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gmimport")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gmcopy")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gmremoveall")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gmremovesselected")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gmadd")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gmsaveselected")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gmsaveall")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gbuttonok")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "gbuttoncancel")]
		private void InitializeComponent()
		{
			this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExRights = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).BeginInit();
			this.SuspendLayout();
			// 
			// _propertyListViewPanelEditor
			// 
			this._propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExName,
            this.listViewColumnExRights,
            this.listViewColumnExDescription});
			// 
			// listViewColumnExRank
			// 
			this.listViewColumnExRank.ImageName = "policy_control_rank";
			this.listViewColumnExRank.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExRank.Text = "Rank";
			this.listViewColumnExRank.VisibleIndex = 0;
			this.listViewColumnExRank.Width = 100;
			// 
			// listViewColumnExState
			// 
			this.listViewColumnExState.ImageName = "generic_notification_enabled";
			this.listViewColumnExState.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExState.Text = "State";
			this.listViewColumnExState.VisibleIndex = 1;
			this.listViewColumnExState.Width = 100;
			// 
			// listViewColumnExName
			// 
			this.listViewColumnExName.ImageName = "policy_application_path";
			this.listViewColumnExName.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExName.Text = "Name";
			this.listViewColumnExName.VisibleIndex = 2;
			this.listViewColumnExName.Width = 100;
			// 
			// listViewColumnExRights
			// 
			this.listViewColumnExRights.ImageName = "rights_key";
			this.listViewColumnExRights.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExRights.Text = "Rights";
			this.listViewColumnExRights.VisibleIndex = 3;
			this.listViewColumnExRights.Width = 100;
			// 
			// listViewColumnExDescription
			// 
			this.listViewColumnExDescription.ImageName = "generic_notification_comment";
			this.listViewColumnExDescription.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExDescription.Text = "Description";
			this.listViewColumnExDescription.VisibleIndex = 4;
			this.listViewColumnExDescription.Width = 155;
			// 
			// ApplicationFileConfCollectionEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.ButtonCancelText = "__g_button_cancel__";
			this.ButtonCancelVisible = true;
			this.ButtonOkText = "__g_button_ok__";
			this.ButtonOkVisible = true;
			this.ClientSize = new System.Drawing.Size(601, 367);
			this.MinimumSize = new System.Drawing.Size(601, 367);
			this.Name = "ApplicationFileConfCollectionEditor";
			this.ToolBarExButtonChangeStateToWarningVisible = true;
			this.ToolBarExButtonChangeStateVisible = true;
			this.ToolBarExVisible = true;
			((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
    }
}

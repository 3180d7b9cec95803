/*
 * Hosts a list-view editor for the network entries of an applicative rule, with seven columns plus
 * a combo box that picks the collection's default rule. On load the combo selection is read from
 * the collection's DefaultRuleParam, and the OK handler writes it back, strips entries that have
 * no port or repeat an earlier entry, and then closes the dialog with OK. The combo index and
 * EDefaultRuleParam are converted by plain casts in both directions, so the four combo items must
 * stay in the order of the enum's numeric values. State changes on an ApplicationNetworkConf map
 * to its ERuleState, and other items go to the base PanelEditor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	using _Controls = DalsaVio._Controls;
	/// <summary>
	///   Form to aggregate applicationNetworkEditors in the gui
	/// </summary>
	public class ApplicationNetworkConfCollectionEditor : PanelEditor
	{
		/// <summary>
		/// Its SelectedIndex is the stored default rule: index 0 is the first item added in
		/// InitializeComponent, index 3 the last.
		/// </summary>
		private System.Windows.Forms.ComboBox DefaultRuleComboBox;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Column fields, created and ordered by VisibleIndex in InitializeComponent; the IP and
		/// port columns are multiline and split their values on ";".
		/// </summary>
		private _Controls.ListViewColumnEx listViewColumnExRank;
		private _Controls.ListViewColumnEx listViewColumnExState;
		private _Controls.ListViewColumnEx listViewColumnExMode;
		private _Controls.ListViewColumnEx listViewColumnExIP;
		private _Controls.ListViewColumnEx listViewColumnExRight;
		private _Controls.ListViewColumnEx listViewColumnExDescription;
		private _Controls.ListViewColumnEx listViewColumnExPort;

		/// <summary>
		///   Constructor 
		/// </summary>
		public ApplicationNetworkConfCollectionEditor()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Initialize the collection for editNetwork
			TempCollection = new ApplicationNetworkConfCollection();
			// Must follow InitializeComponent, which creates the rank column.
			listViewColumnExRank.RightToLeft = true;
		}

		/// <summary>
		///   Constructor
		/// </summary>
		/// <param name="value"> Applicative rule </param>
		public ApplicationNetworkConfCollectionEditor(ApplicationConfBaseCollection value)
			: base(value)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Initialize the collection for editNetwork
			TempCollection = new ApplicationNetworkConfCollection();
			// Same order as the parameterless constructor: designer setup, fresh empty temporary
			// collection, then the rank column setting.
			listViewColumnExRank.RightToLeft = true;
		}

		/// <summary>
		///   ReflexNamed of properties to be edit 
		/// </summary>
		/// <value></value>
		public override Type RType
		{
			get { return typeof(ApplicationNetworkConf); }
		}

		/// <summary>
		/// Runs the base load first, then replaces the designer literals with localized text; the
		/// rank column's header is not set here.
		/// </summary>
		protected override void DalsavioLoadComponent(object sender, EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);

			listViewColumnExState.Text = Messages.GetString("__g_column_state__", true);
			listViewColumnExMode.Text = Messages.GetString("__g_column_networkmode__", true);
			listViewColumnExIP.Text = Messages.GetString("__g_column_ip__", true);
			listViewColumnExPort.Text = Messages.GetString("__g_column_port__", true);
			listViewColumnExRight.Text = Messages.GetString("__g_column_rights__", true);
			listViewColumnExDescription.Text = Messages.GetString("__g_column_description__", true);
			label2.Text = Messages.GetString("__g_label_bydefault__", true);

			GroupBox4.Label = Messages.GetString("__g_groupbox_applicationnetworkeditor__", true);
		}

		/// <summary>
		/// A null sender throws before the try block; any failure inside it is logged as a user
		/// error and leaves the combo's selection unchanged.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		void ApplicationNetworkConfCollectionEditor_Load(object sender, EventArgs e)
		{
			if (sender == null)
				throw new ArgumentNullException("sender");

			try {
				// If the edited collection is not an ApplicationNetworkConfCollection, myCol is
				// null and the next line throws into the catch.
				ApplicationNetworkConfCollection myCol = _ConfCollection as ApplicationNetworkConfCollection;
				// The enum is cast straight to an index; for example a DefaultRuleParam with
				// numeric value 2 selects the third item, and a value outside 0 to 3 makes the
				// setter throw.
				DefaultRuleComboBox.SelectedIndex = (int)myCol.DefaultRuleParam;
			}
			catch (Exception ex)
			{
				Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.ERROR);
			}
		}

		/// <summary>
		///   override to manage the change state event
		/// </summary>
		/// <param name="item"> applicative Rule </param>
		/// <param name="newState"> new state of the rule  </param>
		protected override void ChangeItemState(object item, ItemState newState)
		{
			// Only ApplicationNetworkConf items are handled here; null or other items go to the
			// base implementation.
			ApplicationNetworkConf conf = item as ApplicationNetworkConf;
			if (conf == null) {
				base.ChangeItemState(item, newState);
				return;
			}

			// Each ItemState sets the ERuleState of the same name; other states leave conf.State
			// unchanged.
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
				default:
					break;
			}
		}

		/// <summary>
		///   override to manage ok button behaviour on this editor
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonExOk_Click(object sender, EventArgs e)
		{
			// Apply default rule param
			ApplicationNetworkConfCollection col = _ConfCollection as ApplicationNetworkConfCollection;
			// Reverse of the Load handler's cast: the selected index is stored as the enum value.
			col.DefaultRuleParam = (EDefaultRuleParam)DefaultRuleComboBox.SelectedIndex;

			// Delete the empty Item in the list
			List<ApplicationNetworkConf> areAdded = new List<ApplicationNetworkConf>();
			// Removing during a foreach would break the enumeration, so each pass removes at most
			// one entry, breaks out and starts over, and the loop ends after a pass that removes
			// nothing. For [A with no ports, B, C]: pass one removes A, pass two removes nothing
			// and the loop stops.
			bool repeat = true;
			while (repeat) {
				repeat = false;
				// Cleared on every pass because the collection changed; otherwise the entries seen
				// before the removal would count as duplicates of themselves.
				areAdded.Clear();

				foreach (ApplicationNetworkConf conf in col) {
					// An entry is dropped if its Port list is empty or if an earlier entry in this
					// pass compares equal to it through Contains, which uses the element's Equals.
					if (conf.Port.Count == 0 || areAdded.Contains(conf)) {
						col.Remove(conf);
						repeat = true;
						break;
					}

					areAdded.Add(conf);
				}
			}

			// Setting DialogResult closes the modal dialog with OK; the UITypeEditor treats
			// anything but Cancel as an accepted edit.
			DialogResult = DialogResult.OK;
		}

		#region Designer generated code
		/// <summary>
		/// Owned components are released only on an explicit dispose; the base dispose always runs
		/// last.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && Components != null)
				Components.Dispose();
			base.Dispose(disposing);
		}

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
			this.listViewColumnExMode = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExRight = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExPort = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExIP = new DalsaVio._Controls.ListViewColumnEx();
			this.DefaultRuleComboBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).BeginInit();
			this.SuspendLayout();
			// 
			// _propertyListViewPanelEditor
			// 
			this._propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExMode,
            this.listViewColumnExIP,
            this.listViewColumnExPort,
            this.listViewColumnExRight,
            this.listViewColumnExDescription});
			// 
			// listViewColumnExRank
			// 
			this.listViewColumnExRank.ImageName = "policy_control_rank";
			this.listViewColumnExRank.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExRank.VisibleIndex = 0;
			this.listViewColumnExRank.Width = 100;
			// 
			// listViewColumnExState
			// 
			this.listViewColumnExState.ImageName = "generic_notification_enabled";
			this.listViewColumnExState.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExState.VisibleIndex = 1;
			this.listViewColumnExState.Width = 100;
			// 
			// listViewColumnExMode
			// 
			this.listViewColumnExMode.ImageName = "generic_network_flow_direction";
			this.listViewColumnExMode.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExMode.Text = "Network Mode";
			this.listViewColumnExMode.VisibleIndex = 2;
			this.listViewColumnExMode.Width = 100;
			// 
			// listViewColumnExRight
			// 
			this.listViewColumnExRight.ImageName = "rights_rights";
			this.listViewColumnExRight.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExRight.VisibleIndex = 5;
			this.listViewColumnExRight.Width = 100;
			// 
			// listViewColumnExDescription
			// 
			this.listViewColumnExDescription.ImageName = "generic_notification_comment";
			this.listViewColumnExDescription.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExDescription.Text = "Description";
			this.listViewColumnExDescription.VisibleIndex = 6;
			this.listViewColumnExDescription.Width = 10;
			// 
			// listViewColumnExPort
			// 
			this.listViewColumnExPort.CanMultiline = true;
			this.listViewColumnExPort.ImageName = "generic_network_port";
			this.listViewColumnExPort.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExPort.Splitter = ";";
			this.listViewColumnExPort.Text = "Port";
			this.listViewColumnExPort.VisibleIndex = 4;
			this.listViewColumnExPort.Width = 100;
			// 
			// listViewColumnExIP
			// 
			this.listViewColumnExIP.CanMultiline = true;
			this.listViewColumnExIP.ImageName = "generic_network_address_IP";
			this.listViewColumnExIP.Parent = this._propertyListViewPanelEditor.Columns;
			this.listViewColumnExIP.Splitter = ";";
			this.listViewColumnExIP.Text = "IP";
			this.listViewColumnExIP.VisibleIndex = 3;
			this.listViewColumnExIP.Width = 100;
			// 
			// DefaultRuleComboBox
			// 
			this.DefaultRuleComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.DefaultRuleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DefaultRuleComboBox.ItemHeight = 15;
			this.DefaultRuleComboBox.Items.AddRange(new object[] {
            Messages.GetString("Deny Server Only", true),
            Messages.GetString("Deny Client Only", true),
            Messages.GetString("Deny All", true),
            Messages.GetString("Allow All", true)});
			this.DefaultRuleComboBox.Location = new System.Drawing.Point(382, 5);
			this.DefaultRuleComboBox.Name = "DefaultRuleComboBox";
			this.DefaultRuleComboBox.Size = new System.Drawing.Size(206, 23);
			this.DefaultRuleComboBox.TabIndex = 13;
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.label2.Location = new System.Drawing.Point(288, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(91, 21);
			this.label2.TabIndex = 14;
			this.label2.Text = "By Default : ";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			// 
			// ApplicationNetworkConfCollectionEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.ButtonCancelText = "__g_button_cancel__";
			this.ButtonCancelVisible = true;
			this.ButtonOkText = "__g_button_ok__";
			this.ButtonOkVisible = true;
			this.ClientSize = new System.Drawing.Size(601, 367);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.DefaultRuleComboBox);
			this.Name = "ApplicationNetworkConfCollectionEditor";
			this.ToolBarExButtonChangeStateToWarningVisible = true;
			this.ToolBarExButtonChangeStateVisible = true;
			this.ToolBarExVisible = true;
			this.ButtonExOkClick += new System.EventHandler(this.buttonExOk_Click);
			this.Load += new System.EventHandler(this.ApplicationNetworkConfCollectionEditor_Load);
			this.Controls.SetChildIndex(this.DefaultRuleComboBox, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
    }
}

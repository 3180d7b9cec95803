/*
 * Hosts the antivirus configuration editor: a list of antivirus rules on the left and a property
 * grid on the right, joined by a splitter. ParentDomain loads a domain's rule collection into the
 * list and rebuilds the shared TypeCore antivirus configuration set from that domain, adding the
 * pool's rules when the domain is an environment. When the list raises RefreshBatch, the chosen
 * rule goes into the grid, and its four settings objects are set to call back into this panel so
 * the grid refreshes on each member change. The grid is editable only for rules whose DBState is
 * Official. IsBrowsableAttrib decides row by row whether a dependent setting is shown, based on
 * the current rule's values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Utils;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;

using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex._Types.AntiVirus;

using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Summary description for AvEditorMainPanel.
	/// </summary>
	public class AvEditorMainPanel : UserControl
	{
		/// <summary>
		/// Last domain passed to ParentDomain; it is only stored here, since UpdateAntivirus works
		/// from its argument.
		/// </summary>
		skDomain _ParentDomain = null;

        /// <summary>
        /// Setting this both shows the statement in the grid and decides editing: the grid is
        /// unlocked only for a non-null statement whose DBState is Official, so null or any other
        /// state leaves it read-only.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        private skStatement CurrentStatement
        {
            get { return _CurrentStatement; }
            set
            {
                _CurrentStatement = value;

                propertyGridViewAV.Object = _CurrentStatement;

                if (_CurrentStatement != null && _CurrentStatement.DBState == skEntity.eDBState.Official)
                    propertyGridViewAV.Locked = false;
                else
                    propertyGridViewAV.Locked = true;
            }
        }

		/// <summary>
		/// Backing field; IsBrowsableAttrib reads it directly to find the rule currently shown.
		/// </summary>
		skStatement _CurrentStatement = null;
        private System.ComponentModel.IContainer components;
        private DalsaVio._Controls.SplitterPanel splitterAvPanelBase;
		private GroupBoxContainer groupBoxAvContainer;
		private DalsaVio._Controls.GroupBox groupBoxAvCommand;
		private BatchListEditorPanel avEditorPanel;
        private Panel panelAvProperties;
        private PropertyGridView propertyGridViewAV;
        private StaticImageList staticImageList1;
		
		public AvEditorMainPanel() : base()
		{
			InitializeComponent();

			// Runs after InitializeComponent so the localized labels replace the designer's
			// placeholder texts ("Antivirus", "...").
			DalsavioLoadComponent();

			avEditorPanel.type = typeof(AntiVirusConfiguration);
			
			// Styling failures are logged and not rethrown, so the panel is still built with its
			// default looks.
			try
			{
				groupBoxAvContainer._GradientColor1 = Colors._Control;
				groupBoxAvContainer._GradientColor2 = Colors._ControlLightLight;
				groupBoxAvContainer.Font = Fonts._TitleMediumBold;
				groupBoxAvContainer._FontBrush = DalsaVio._Controls.Drawing.Brushes._HighLight;
				groupBoxAvContainer.RecalculateGradients();
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.UI);
			}

            // Lets the grid ask, for each row, whether a property should be shown; see
            // IsBrowsableAttrib.
            this.propertyGridViewAV.CanBrowseItem = new BrowsableAttributeHandler(IsBrowsableAttrib);
		}		
		
		private void DalsavioLoadComponent()
		{
            groupBoxAvCommand.Label = Messages.GetString("__g_groupbox_avpanel__");
			avEditorPanel.Label = Messages.GetString("__g_desc_aveditor__");
		}
		
		/// <summary>
		/// Entry point for the host: stores the domain and reloads the editor, logging any
		/// exception to the UI instead of letting it reach the caller.
		/// </summary>
		public void ParentDomain(skDomain domain, skPool pool)
		{
			try
			{
				_ParentDomain = domain;
				UpdateAntivirus(_ParentDomain, pool);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.UI);
			}
		}
		
		/// <summary>
		/// Update antivirus editor with domain antivirus
		/// </summary>
		/// <param name="domain">Current domain</param>
        /// <param name="pool">Current pool</param>
		private void UpdateAntivirus(skDomain domain, skPool pool)
		{
			try
			{
				// A null domain leaves the list and the shared configuration set exactly as they
				// were.
				if(domain == null)
				    return;

				avEditorPanel.CurrentCollection = domain.AvCollection;
				avEditorPanel.ParentDomain = domain;

                // call common code
                TypeCore.Instance.AvConfigurations.CloneFrom(domain.AvCollection);

                // push AV from pool to environment groups
                if (domain is skEnvironment && pool != null)
                {
                    // Only environments get the pool's rules appended after their own; a null pool
                    // or a non-environment domain yields just the domain's rules.
                    TypeCore.Instance.AvConfigurations.Concat(((skDomain)pool).AvCollection);
                }
                // Sorting comes after the append so the combined set is ordered as a whole.
                TypeCore.Instance.AvConfigurations.Sort();
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.UI);
			}
		}

		
		/// <summary>
		/// Raised by avEditorPanel; the statement it passes becomes the grid's object.
		/// </summary>
		private void avEditorPanel_RefreshBatch(skStatementCollection collection, skStatement currentStatement, Control editor, System.Windows.Forms.ContextMenu menu,object sender)
		{
			try
			{
				// When another control raised the event, the list's own selection is cleared so it
				// does not point at a different rule than the grid.
				if(sender !=avEditorPanel)
				    avEditorPanel.Unselect();
				
				CurrentStatement = currentStatement;

                // Only antivirus rules get change callbacks; other statements are still shown but
                // not listened to.
                AntiVirusConfiguration avRule = currentStatement as AntiVirusConfiguration;
                if (avRule != null)
                {
                    // listen members changed
                    avRule.RealTimeProtectionSettings.NotifyCurrentPanel = new MemberChangedEventHandler(Properties_Changed);
                    // Plain assignment, not +=, so selecting the same rule again replaces the
                    // callback instead of stacking duplicates.
                    avRule.WebProtectionSettings.NotifyCurrentPanel = new MemberChangedEventHandler(Properties_Changed);
                    avRule.MailProtectionSettings.NotifyCurrentPanel = new MemberChangedEventHandler(Properties_Changed);
                    avRule.ScanSettings.NotifyCurrentPanel = new MemberChangedEventHandler(Properties_Changed);
                }
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.UI);
			}
		}

        /// <summary>
        /// Redraws the grid after any member of the four settings objects changes, so it reflects
        /// the new values.
        /// </summary>
        void Properties_Changed(object sender, MemberChangedEventArgs e)
        {
            propertyGridViewAV.UpdateGrid();
        }

        /// <summary>
        /// Called per grid row; sender is the settings object that owns the property and e.Name is
        /// the property's name. Names not matched below keep whatever Browsable value e already
        /// carried.
        /// </summary>
        private void IsBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
        {
            if (e == null)
                return;

            AntiVirusConfiguration avRule = this._CurrentStatement as AntiVirusConfiguration;
            // With no antivirus rule selected, every row keeps its default visibility.
            if (avRule == null)
                return;

            if (sender is AvrRealTimeProtection ||
                sender is AvrWebProtection ||
                sender is AvrMailProtection)
            {
                switch (e.Name)
                {
                    // For all three of these senders this row follows the real-time settings'
                    // first action and is shown only when that action is Repair.
                    case "SecondActionOnInfectedFile":
                       e.Browsable = avRule.RealTimeProtectionSettings.FirstActionOnInfectedFile == AvrEnums.eFirstActionOnInfectedFile.Repair;
                        break;
                    case "WebActionType":
                    case "CategoryFilter":                    
                    case "ProtectNetworkDrives":
                    case "ActionType":
                        // These rows appear only while web protection is Enabled, whichever of the
                        // three objects owns them.
                        e.Browsable = avRule.WebProtectionSettings.WebProtection == eEnabledDisabledSetting.Enabled;
                        break;
                    case "MailProtectionMode":
                    case "MailProtectionAction":
                    case "MailInfectedSubject":
                    case "AntiSpam":
                    case "MarkSpamSubject":
                        // Mail rows likewise depend only on the mail protection switch being
                        // Enabled.
                        e.Browsable = avRule.MailProtectionSettings.MailProtection == eEnabledDisabledSetting.Enabled;
                        break;
                }
            }
            else if (sender is AvrScan)
            {
                switch (e.Name)
                {
                    case "SecondActionOnInfectedFile":
                        e.Browsable = avRule.ScanSettings.FirstActionOnInfectedFile == AvrScan.eFirstActionOnInfectedFileScan.Repair;
                        break;
                    // Example: a Weekly schedule shows ScheduleDateDays and ScheduleHour but hides
                    // ScheduleDateMonths; None hides all three.
                    case "ScheduleDateMonths":
                        e.Browsable = avRule.ScanSettings.ScanSchedule == AvrEnums.eAvrSchedule.Monthly;
                        break;
                    case "ScheduleDateDays":
                        e.Browsable = avRule.ScanSettings.ScanSchedule == AvrEnums.eAvrSchedule.Weekly;
                        break;
                    case "ScheduleHour":
                        e.Browsable = avRule.ScanSettings.ScanSchedule != AvrEnums.eAvrSchedule.None;
                        break;
                }
            }
        }

        /// <summary>
        /// Designer components are disposed only on an explicit Dispose, not from the finalizer;
        /// the base then releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvEditorMainPanel));
            this.splitterAvPanelBase = new DalsaVio._Controls.SplitterPanel();
            this.groupBoxAvContainer = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBoxAvCommand = new DalsaVio._Controls.GroupBox();
            this.avEditorPanel = new BatchListEditorPanel();
            this.propertyGridViewAV = new DalsaVio._Controls.PropertyGridView();
            this.panelAvProperties = new System.Windows.Forms.Panel();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.splitterAvPanelBase.SuspendLayout();
            this.groupBoxAvContainer.SuspendLayout();
            this.groupBoxAvCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridViewAV)).BeginInit();
            this.panelAvProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterAvPanelBase
            // 
            this.splitterAvPanelBase.CommandControl = this.groupBoxAvContainer;
            this.splitterAvPanelBase.Controls.Add(this.panelAvProperties);
            this.splitterAvPanelBase.Controls.Add(this.groupBoxAvContainer);
            this.splitterAvPanelBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterAvPanelBase.Location = new System.Drawing.Point(0, 0);
            this.splitterAvPanelBase.MainControl = this.panelAvProperties;
            this.splitterAvPanelBase.Name = "splitterAvPanelBase";
            this.splitterAvPanelBase.Size = new System.Drawing.Size(648, 432);
            this.splitterAvPanelBase.SplitterSize = 6;
            this.splitterAvPanelBase.TabIndex = 0;
            // 
            // groupBoxAvContainer
            // 
            this.groupBoxAvContainer.Controls.Add(this.groupBoxAvCommand);
            this.groupBoxAvContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBoxAvContainer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxAvContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBoxAvCommand});
            this.groupBoxAvContainer.Location = new System.Drawing.Point(0, 0);
            this.groupBoxAvContainer.Name = "groupBoxAvContainer";
            this.groupBoxAvContainer.Size = new System.Drawing.Size(276, 432);
            this.groupBoxAvContainer.TabIndex = 1;
            this.groupBoxAvContainer.Text = "groupBoxContainer1";
            // 
            // groupBoxAvCommand
            // 
            this.groupBoxAvCommand.Control = this.avEditorPanel;
            this.groupBoxAvCommand.Controls.Add(this.avEditorPanel);
            this.groupBoxAvCommand.ImageIndex = 238;
            this.groupBoxAvCommand.Label = "Antivirus";
            this.groupBoxAvCommand.Location = new System.Drawing.Point(0, 0);
            this.groupBoxAvCommand.Name = "groupBoxAvCommand";
            this.groupBoxAvCommand.Size = new System.Drawing.Size(276, 432);
            this.groupBoxAvCommand.TabIndex = 1;
            // 
            // avEditorPanel
            // 
            this.avEditorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avEditorPanel.BatchType = eBatchType.AntiVirus;
            this.avEditorPanel.CommandPanel = null;
            this.avEditorPanel.contextMenuTreeView = null;
            this.avEditorPanel.DatabasePermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.Delete;
            this.avEditorPanel.ImageIndex = 238;
            this.avEditorPanel.Label = "...";
            this.avEditorPanel.Location = new System.Drawing.Point(3, 25);
            this.avEditorPanel.Name = "avEditorPanel";
            this.avEditorPanel.Size = new System.Drawing.Size(270, 405);
            this.avEditorPanel.statementEditor = this.propertyGridViewAV;
            this.avEditorPanel.TabIndex = 0;
            this.avEditorPanel.RefreshBatch += new RefreshViewEventHandler(this.avEditorPanel_RefreshBatch);
            // 
            // propertyGridViewAV
            // 
            this.propertyGridViewAV.AutoScroll = true;
            this.propertyGridViewAV.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyGridViewAV.Categories = new System.Collections.ArrayList();
            this.propertyGridViewAV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridViewAV.ImageList = this.staticImageList1;
            this.propertyGridViewAV.Items = new System.Collections.ArrayList();
            this.propertyGridViewAV.Location = new System.Drawing.Point(0, 0);
            this.propertyGridViewAV.Module = -1;
            this.propertyGridViewAV.Name = "propertyGridViewAV";
            this.propertyGridViewAV.Size = new System.Drawing.Size(366, 432);
            this.propertyGridViewAV.TabIndex = 1;
            // 
            // panelAvProperties
            // 
            this.panelAvProperties.Controls.Add(this.propertyGridViewAV);
            this.panelAvProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAvProperties.Location = new System.Drawing.Point(282, 0);
            this.panelAvProperties.Name = "panelAvProperties";
            this.panelAvProperties.Size = new System.Drawing.Size(366, 432);
            this.panelAvProperties.TabIndex = 2;
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // AvEditorMainPanel
            // 
            this.Controls.Add(this.splitterAvPanelBase);
            this.Name = "AvEditorMainPanel";
            this.Size = new System.Drawing.Size(648, 432);
            this.splitterAvPanelBase.ResumeLayout(false);
            this.groupBoxAvContainer.ResumeLayout(false);
            this.groupBoxAvCommand.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridViewAV)).EndInit();
            this.panelAvProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}

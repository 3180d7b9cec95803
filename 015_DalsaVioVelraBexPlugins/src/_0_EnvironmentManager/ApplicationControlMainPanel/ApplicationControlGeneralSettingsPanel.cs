/*
 * A WinForms panel that shows the general settings of an ApplicationControlBehavior in a property
 * grid, with a helper strip below that explains the selected setting. Setting Object stores the
 * behavior, hands it to the grid, registers OnMemberChanged as the behavior's change callback and
 * refreshes the helper labels. UpdateHelper fills the two labels from the grid's selected row and
 * that setting's current value. It runs when the selection changes and when a member of the
 * behavior changes. Module, Locked and CanBrowseItem pass straight through to the grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel
{
	/// <summary>
	/// Summary description for ApplicationControlGeneralSettings.
	/// </summary>
	public class ApplicationControlGeneralSettingsPanel : SkyUserControl, IBrowsableListView , IObjectBrowsable
	{
        /// <summary>
        /// Set only through Object. It is null when Object receives anything that is not an
        /// ApplicationControlBehavior, and UpdateHelper then does nothing.
        /// </summary>
        private ApplicationControlBehavior _currentApplicationControlBehavior;
        #region windows elements
        private System.ComponentModel.IContainer components;
	    private PropertyGridView generalSettingsPropertyGridView;
	    private Panel helperPanel;
	    private Label _labelInfo;
	    private Label _labeldesc;
		private GroupBoxContainer mainGroupBoxContainer;
		private DalsaVio._Controls.GroupBox applicationControlHeader;
		private SKControlBorder skControlBorder1;
        #endregion

        public ApplicationControlGeneralSettingsPanel()
		{
			InitializeComponent();
            // Must run after InitializeComponent, because it replaces designer values such as the
            // placeholder header label with the localized text.
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            _labeldesc.Font = Fonts.MediumBold;
            helperPanel.BackColor = Colors.Info;
            applicationControlHeader.Label = Messages.GetString("__g_desc_generalsettings__",true);
        }

		#region Properties
		/// <summary>
		/// Return Module or Applicative Rule concerned by any modification
		/// </summary>
		public Int64 Module
		{
			get
			{ 
				// The designer starts the grid at -1 until a caller assigns a module.
				return generalSettingsPropertyGridView.Module;
			}
			set
			{ 
				generalSettingsPropertyGridView.Module = value;
			}
		}

		/// <summary>
		///This property allows callers to access directly the underlying object: 
		/// - prefer this method for developing internal tool, because it ask to plug the caller into a certain object tree (software tree or policy security tree) and
		/// because it often means that you changed a value inside an object contained by the tree and tha you want to set the new object
		/// Just don't forget to call Control.Invalidate to display changes concerning the newly set object
		/// </summary>
		public object Object
		{
			set
			{
				// The "as" cast turns values of any other type into null, and the grid is then
				// given null as well.
				_currentApplicationControlBehavior = value as ApplicationControlBehavior;
                generalSettingsPropertyGridView.Object = _currentApplicationControlBehavior;
			    if (_currentApplicationControlBehavior != null)
			    {
                    // This is an assignment rather than +=, so the behavior keeps a single
                    // callback and it points at this panel.
                    _currentApplicationControlBehavior.NotifyCurrentPanel = new MemberChangedEventHandler(OnMemberChanged);   
			    }
                // Runs after the grid has its new object, so the selection it reads belongs to the
                // current behavior.
                UpdateHelper();
			}
		}

	    private void UpdateHelper()
	    {
            // With no behavior, the labels keep whatever text they last held.
            if (_currentApplicationControlBehavior == null)
                return;

            // The helper depends on row position: exactly one selected row at index 2 is the
            // detailed-logs setting, and at index 1 it is the default rules behavior. If the
            // grid's row order changes, these indexes must change too. No selection, several rows
            // or any other index leaves the labels unchanged. For example, row 2 with Enabled sets
            // the description to the localized "force detailed logs (enabled)".
            if (generalSettingsPropertyGridView.SelectedLines.Count == 1 && generalSettingsPropertyGridView.SelectedLines[0].Index == 2)
            {
                switch (_currentApplicationControlBehavior.ApplicationControlDefaultBehavior.ForceDetailedLogs)
                {
                    case EEnableState.Enabled:
                        _labeldesc.Text = string.Format("{0} ({1})", Messages.GetString("__force_detailed_logs__",true), Messages.GetString("enabled",true));
                        _labelInfo.Text = Messages.GetString("__force_detailed_logs_enabled_desc__",true);
                        break;

                    case EEnableState.Disabled:
                        _labeldesc.Text = string.Format("{0} ({1})", Messages.GetString("__force_detailed_logs__",true), Messages.GetString("disabled",true));
                        _labelInfo.Text = Messages.GetString("__force_detailed_logs_disabled_desc__",true);
                        break;
                    // Any other EEnableState value leaves both labels as they were.
                    default:
                        break;
                }
            }
            else if (generalSettingsPropertyGridView.SelectedLines.Count == 1 && generalSettingsPropertyGridView.SelectedLines[0].Index == 1)
            {
                // Values other than the two listed leave the labels untouched, because this switch
                // has no default case.
                switch (_currentApplicationControlBehavior.ApplicationControlDefaultBehavior.DefaultRulesBehavior)
                {
                    case EDefaultRulesBehavior.AllowExecution:
                        _labeldesc.Text = Messages.GetString("__allow_execution_by_default__",true);
                        _labelInfo.Text = Messages.GetString("__allow_execution_by_default_helper__",true);
                        break;

                    case EDefaultRulesBehavior.ForbidExecution:
                        _labeldesc.Text = Messages.GetString("__forbid_execution_by_default__",true);
                        _labelInfo.Text = Messages.GetString("__forbid_execution_by_default_helper__", true);
                        break;
                }
            }
	    }

        /// <summary>
        /// Indicates if content can be modified
        /// </summary>
        public bool Locked
        {
            get
            {
                return generalSettingsPropertyGridView.Locked;
            }
            set
            {
                generalSettingsPropertyGridView.Locked = value;
            }
        }
        /// <summary>
        ///  Get and Set the filter deciding wether an element of the PropertyGrid will be displayed or not
        /// </summary>
        public BrowsableAttributeHandler CanBrowseItem
        {
            get
            {
                return generalSettingsPropertyGridView.CanBrowseItem;
            }
            set
            {
                generalSettingsPropertyGridView.CanBrowseItem = value;
            }
        }

         /// <summary>
         /// The behavior calls this through NotifyCurrentPanel, which is set in Object.
         /// </summary>
         private void OnMemberChanged(object sender, MemberChangedEventArgs e)
        {
            // A DefaultRulesBehavior change reassigns the object so the grid reloads its rows.
            // Every other property change only refreshes the helper labels.
            if (string.CompareOrdinal(e.PropertyName, "DefaultRulesBehavior") == 0)
                generalSettingsPropertyGridView.Object = _currentApplicationControlBehavior;
            else
                UpdateHelper();
        }
		#endregion

	    public void SearchByObject(Collection<object> objects, int level, long rid)
        {
            
        }

        /// <summary>
        /// Wired in InitializeComponent, so every selection change in the grid updates the helper
        /// text.
        /// </summary>
        private void generalSettingsPropertyGridView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateHelper();
        }

        #region one second of helper :-) 
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not during
            // finalization.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ApplicationControlGeneralSettingsPanel));
            this.generalSettingsPropertyGridView = new PropertyGridView();
            this.helperPanel = new Panel();
            this._labelInfo = new Label();
            this._labeldesc = new Label();
            this.mainGroupBoxContainer = new GroupBoxContainer();
            this.applicationControlHeader = new DalsaVio._Controls.GroupBox();
            this.skControlBorder1 = new SKControlBorder();
            ((ISupportInitialize)(this.generalSettingsPropertyGridView)).BeginInit();
            this.helperPanel.SuspendLayout();
            this.mainGroupBoxContainer.SuspendLayout();
            this.applicationControlHeader.SuspendLayout();
            this.skControlBorder1.SuspendLayout();
            this.SuspendLayout();
            // 
            // generalSettingsPropertyGridView
            // 
            this.generalSettingsPropertyGridView.AutoResizeLastColumn = false;
            this.generalSettingsPropertyGridView.BackColor = Colors.Window;
            this.generalSettingsPropertyGridView.CanBrowseItem = null;
            this.generalSettingsPropertyGridView.Categories = new System.Collections.ArrayList();
            this.generalSettingsPropertyGridView.Dock = DockStyle.Fill;
            this.generalSettingsPropertyGridView.DrawHorizontalGridLines = false;
            this.generalSettingsPropertyGridView.Items = new System.Collections.ArrayList();
            this.generalSettingsPropertyGridView.Location = new System.Drawing.Point(0, 28);
            this.generalSettingsPropertyGridView.Module = -1;
            this.generalSettingsPropertyGridView.Name = "generalSettingsPropertyGridView";
            this.generalSettingsPropertyGridView.Padding = new Padding(1, 24, 1, 1);
            this.generalSettingsPropertyGridView.Size = new System.Drawing.Size(806, 98);
            this.generalSettingsPropertyGridView.TabIndex = 1;
            this.generalSettingsPropertyGridView.TextBoxLimit = 1024;
            this.generalSettingsPropertyGridView.SelectedIndexChanged += this.generalSettingsPropertyGridView_SelectedIndexChanged;
            // 
            // helperPanel
            // 
            this.helperPanel.BackColor = Colors.Info;
            this.helperPanel.Controls.Add(this._labelInfo);
            this.helperPanel.Controls.Add(this._labeldesc);
            this.helperPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helperPanel.Location = new System.Drawing.Point(1, -1);
            this.helperPanel.Name = "helperPanel";
            this.helperPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.helperPanel.Size = new System.Drawing.Size(804, 48);
            this.helperPanel.TabIndex = 4;
            // 
            // _labelInfo
            // 
            this._labelInfo.AutoSize = true;
            this._labelInfo.BackColor = System.Drawing.Color.Transparent;
            this._labelInfo.Location = new System.Drawing.Point(47, 27);
            this._labelInfo.Name = "_labelInfo";
            this._labelInfo.Size = new System.Drawing.Size(0, 15);
            this._labelInfo.TabIndex = 2;
            // 
            // _labeldesc
            // 
            this._labeldesc.AutoSize = true;
            this._labeldesc.BackColor = System.Drawing.Color.Transparent;
            this._labeldesc.Location = new System.Drawing.Point(12, 7);
            this._labeldesc.Name = "_labeldesc";
            this._labeldesc.Size = new System.Drawing.Size(0, 15);
            this._labeldesc.TabIndex = 2;
            // 
            // mainGroupBoxContainer
            // 
            this.mainGroupBoxContainer.Controls.Add(this.applicationControlHeader);
            this.mainGroupBoxContainer.Dock = DockStyle.Fill;
            this.mainGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.applicationControlHeader});
            this.mainGroupBoxContainer.Location = new System.Drawing.Point(0, 0);
            this.mainGroupBoxContainer.Name = "mainGroupBoxContainer";
            this.mainGroupBoxContainer.Size = new System.Drawing.Size(806, 174);
            this.mainGroupBoxContainer.TabIndex = 5;
            // 
            // applicationControlHeader
            // 
            this.applicationControlHeader.Controls.Add(this.generalSettingsPropertyGridView);
            this.applicationControlHeader.Controls.Add(this.skControlBorder1);
            this.applicationControlHeader.Label = "## General parameters";
            this.applicationControlHeader.Location = new System.Drawing.Point(0, 0);
            this.applicationControlHeader.Name = "applicationControlHeader";
            this.applicationControlHeader.Padding = new Padding(0, 28, 0, 0);
            this.applicationControlHeader.Size = new System.Drawing.Size(806, 174);
            this.applicationControlHeader.TabIndex = 1;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.helperPanel);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 126);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(806, 48);
            this.skControlBorder1.TabIndex = 3;
            // 
            // ApplicationControlGeneralSettingsPanel
            // 
            this.Controls.Add(this.mainGroupBoxContainer);
            this.Name = "ApplicationControlGeneralSettingsPanel";
            this.Size = new System.Drawing.Size(806, 174);
            ((ISupportInitialize)(this.generalSettingsPropertyGridView)).EndInit();
            this.helperPanel.ResumeLayout(false);
            this.helperPanel.PerformLayout();
            this.mainGroupBoxContainer.ResumeLayout(false);
            this.applicationControlHeader.ResumeLayout(false);
            this.skControlBorder1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
        #endregion

        #region IBrowsableListView Members
        /// <summary>
        /// This explicit interface member forwards to the base control's Show, so callers that hold
        /// the panel as an IBrowsableListView can display it.
        /// </summary>
        void IBrowsableListView.Show()
        {
            base.Show();
        }

        #endregion
    }
}

/*
 * Base edit panel for an identifier entry. It shows a parameters group with a description box
 * above an empty content panel, and a help group below it that can be hidden. Typing in the
 * description runs OnValueChanged, which first calls the overridable UpdateUserInterface and then
 * raises ValueChanged. SetErrorProvider clears earlier errors and then checks the description
 * length.
 */
using DalsaVio._Controls;
using DalsaVio._Localization;
using System;
using System.Windows.Forms;
using GroupBox = DalsaVio._Controls.GroupBox;

//class representing the base of identifier entry edition panel

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{


    public class BaseApplicationIdentifierEntryEditionPanel : UserControl
    {
		// Define a user event that allow to notify host a value has changed
		private EventHandler _ValueChanged = null;
		public event EventHandler ValueChanged
		{
			add
			{
				this._ValueChanged += value;
			}
			remove
			{
				this._ValueChanged -= value;
			}
		}

        private System.ComponentModel.IContainer components;
        private Label labelDescription;
        protected GroupBoxContainer gbcMain;
        protected GroupBox gbParameters;
        protected GroupBoxContainer gbcHelp;
        protected GroupBox gbHelp2;
        protected ErrorProvider errorProvider;
        protected Label lbHelp;
        /// <summary>
        /// Left empty here and docked to fill the space under the description row; it is protected,
        /// so derived panels can add their editors to it.
        /// </summary>
        protected Panel panelContent;
        private Panel panDescription;
        protected internal TextBox tbDescription;
        private Label label_Padding;
        private TableLayoutPanel tabDescription;

        public bool HasErrors { get; protected set; }

        public bool ShowHelp
        {
            get
            {
                return this.gbcHelp.Visible;
            }
            set
            {
                this.gbcHelp.Visible = value;
            }
        }

        public BaseApplicationIdentifierEntryEditionPanel() : base()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes localized texts into controls
            // created there.
            DalsaVioLoadComponent();
        }

        /// <summary>
        /// Init λ for C# DalsaVio Specifics
        /// </summary>
        private void DalsaVioLoadComponent()
        {
            this.lbHelp.Text = string.Empty;
            this.labelDescription.Text = Messages.GetString("__g_label_description__", true);
            this.gbHelp2.Label = Messages.GetString("__g_groupbox_hosteditor2__", true);
            this.gbParameters.Label = Messages.GetString("parameters", true);
        }

        public void SetFocus()
        {
            this.UpdateUserInterface();
        }

        protected virtual void OnValueChanged()
        {
            this.UpdateUserInterface();
            if (_ValueChanged != null)
            {
                _ValueChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void UpdateUserInterface() { }

		protected virtual void SetErrorProvider()
		{
            this.errorProvider.Clear();
            // Reset before checking, because the checks only ever set HasErrors to true and never
            // back to false.
            this.HasErrors = false;
            this.CheckDescriptionValidity();
		}

        protected void CheckDescriptionValidity()
        {
			string errorMessageLength = null;
			// The limit is 100 characters: a 101-character description sets HasErrors and an error
			// message, while 100 characters pass.
			if (this.tbDescription.Text.Length > 100)
			{
				this.HasErrors = true;
				errorMessageLength = Messages.FormatString("__g_description_too_long", 100);
			}
			// A null message removes the icon, so a description shortened back under the limit
			// clears its earlier error.
			this.errorProvider.SetError(this.tbDescription, errorMessageLength);
		}

        private void tb_TextChanged(object sender, EventArgs e)
        {
            this.OnValueChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseApplicationIdentifierEntryEditionPanel));
            this.errorProvider = new ErrorProvider(this.components);
            this.gbcMain = new GroupBoxContainer();
            this.gbParameters = new GroupBox();
            this.panDescription = new Panel();
            this.label_Padding = new Label();
            this.tbDescription = new TextBox();
            this.labelDescription = new Label();
            this.panelContent = new Panel();
            this.gbcHelp = new GroupBoxContainer();
            this.gbHelp2 = new GroupBox();
            this.lbHelp = new Label();
            this.tabDescription = new TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.gbcMain.SuspendLayout();
            this.gbParameters.SuspendLayout();
            this.panDescription.SuspendLayout();
            this.gbcHelp.SuspendLayout();
            this.gbHelp2.SuspendLayout();
            this.tabDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // gbcMain
            // 
            this.gbcMain.Controls.Add(this.gbParameters);
            this.gbcMain.Dock = DockStyle.Fill;
            this.gbcMain.GroupBoxes.AddRange(new GroupBox[] { this.gbParameters });
            this.gbcMain.Location = new System.Drawing.Point(0, 0);
            this.gbcMain.Name = "gbcMain";
            this.gbcMain.Size = new System.Drawing.Size(443, 133);
            this.gbcMain.TabIndex = 27;
            this.gbcMain.Text = "groupBoxContainer1";
            // 
            // gbParameters
            // 
            this.gbParameters.Controls.Add(this.panelContent);
            this.gbParameters.Controls.Add(this.panDescription);
            this.gbParameters.Dock = DockStyle.Fill;
            this.gbParameters.ImageId = StaticImageList.eImages.settings;
            this.gbParameters.Label = "Paramètres";
            this.gbParameters.Location = new System.Drawing.Point(0, 0);
            this.gbParameters.Name = "gbParameters";
            this.gbParameters.Padding = new Padding(4, 25, 4, 4);
            this.gbParameters.Size = new System.Drawing.Size(443, 133);
            this.gbParameters.TabIndex = 0;
            // 
            // panDescription
            // 
            this.panDescription.Controls.Add(this.tabDescription);
            this.panDescription.Controls.Add(this.label_Padding);
            this.panDescription.Dock = DockStyle.Top;
            this.panDescription.Location = new System.Drawing.Point(4, 25);
            this.panDescription.Name = "panDescription";
            this.panDescription.Size = new System.Drawing.Size(435, 37);
            this.panDescription.TabIndex = 18;
            // 
            // label_Padding
            // 
            this.label_Padding.AutoSize = true;
            this.label_Padding.Location = new System.Drawing.Point(535, 14);
            this.label_Padding.Name = "label_Padding";
            this.label_Padding.Size = new System.Drawing.Size(13, 13);
            this.label_Padding.TabIndex = 25;
            this.label_Padding.Text = "_";
            this.label_Padding.Visible = false;
            // 
            // tbDescription
            // 
            this.tbDescription.AcceptsTab = true;
            this.tbDescription.BorderStyle = BorderStyle.FixedSingle;
            this.tbDescription.Dock = DockStyle.Fill;
            this.tbDescription.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tbDescription.Location = new System.Drawing.Point(83, 11);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(319, 20);
            this.tbDescription.TabIndex = 0;
            this.tbDescription.TextChanged += new EventHandler(this.tb_TextChanged);
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(3, 8);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Padding = new Padding(0, 6, 0, 0);
            this.labelDescription.Size = new System.Drawing.Size(74, 29);
            this.labelDescription.TabIndex = 24;
            this.labelDescription.Text = "##Description :";
            // 
            // panelContent
            // 
            this.panelContent.Dock = DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(4, 62);
            this.panelContent.Margin = new Padding(0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(435, 67);
            this.panelContent.TabIndex = 19;
            // 
            // gbcHelp
            // 
            this.gbcHelp.Controls.Add(this.gbHelp2);
            this.gbcHelp.Dock = DockStyle.Bottom;
            this.gbcHelp.GroupBoxes.AddRange(new GroupBox[] { this.gbHelp2 });
            this.gbcHelp.Location = new System.Drawing.Point(0, 133);
            this.gbcHelp.Name = "gbcHelp";
            this.gbcHelp.Size = new System.Drawing.Size(443, 151);
            this.gbcHelp.TabIndex = 28;
            this.gbcHelp.Text = "groupBoxContainer1";
            // 
            // gbHelp2
            // 
            this.gbHelp2.Controls.Add(this.lbHelp);
            this.gbHelp2.ImageId = StaticImageList.eImages.Information_1;
            this.gbHelp2.Label = "Help";
            this.gbHelp2.Location = new System.Drawing.Point(0, 0);
            this.gbHelp2.Name = "gbHelp2";
            this.gbHelp2.Padding = new Padding(10, 30, 10, 10);
            this.gbHelp2.Size = new System.Drawing.Size(443, 151);
            this.gbHelp2.TabIndex = 1;
            // 
            // lbHelp
            // 
            this.lbHelp.Dock = DockStyle.Fill;
            this.lbHelp.Location = new System.Drawing.Point(10, 30);
            this.lbHelp.Name = "lbHelp";
            this.lbHelp.Size = new System.Drawing.Size(423, 111);
            this.lbHelp.TabIndex = 0;
            this.lbHelp.Text = string.Empty;
            // 
            // tabDescription
            // 
            this.tabDescription.ColumnCount = 3;
            this.tabDescription.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.tabDescription.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tabDescription.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.tabDescription.Controls.Add(this.labelDescription, 0, 0);
            this.tabDescription.Controls.Add(this.tbDescription, 1, 0);
            this.tabDescription.Dock = DockStyle.Fill;
            this.tabDescription.Location = new System.Drawing.Point(0, 0);
            this.tabDescription.Name = "tabDescription";
            this.tabDescription.Padding = new Padding(0, 8, 0, 0);
            this.tabDescription.RowCount = 1;
            this.tabDescription.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tabDescription.Size = new System.Drawing.Size(435, 37);
            this.tabDescription.TabIndex = 26;
            // 
            // BaseApplicationIdentifierEntryEditionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbcMain);
            this.Controls.Add(this.gbcHelp);
            this.Name = "BaseApplicationIdentifierEntryEditionPanel";
            this.Size = new System.Drawing.Size(443, 284);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.gbcMain.ResumeLayout(false);
            this.gbParameters.ResumeLayout(false);
            this.panDescription.ResumeLayout(false);
            this.panDescription.PerformLayout();
            this.gbcHelp.ResumeLayout(false);
            this.gbHelp2.ResumeLayout(false);
            this.tabDescription.ResumeLayout(false);
            this.tabDescription.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

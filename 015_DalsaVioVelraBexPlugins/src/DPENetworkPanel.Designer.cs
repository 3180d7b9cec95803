using System;
using System.Collections;
using System.ComponentModel;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// This panel displays all the attributes associated to the network.
    /// The fields are editable, allowing the administrator to defined a new
    /// network configuration and to apply on the network.
    /// </summary>
    public class DPENetworkPanel : DalsaVio.VelraBex.Plugins.skEntityPanel
    {
        bool Locked
        {
            set { propertyGridViewMisc.Locked = value; }
        }

        #region skObject overridables

        public override object Object
        {
            get { return _Object; }
            set
            {
                _Object = value;
                policyLinkPanel1.Object = value;
                configurationLinkPanel1.Object = value;


                eVersion Mode = TypeCore.Instance.GetPermitLicenceAccess();
                propertyGridViewMisc.Module = (long)Mode;
                propertyGridViewMisc.Object = value;
                propertyGridViewMisc.Refresh();
                if (value is DalsavioObject)
                {
                    skEntity node;

                    node = value as skEntity;
                    if (node != null && 
                        node.DBState != skEntity.eDBState.New)
                        Locked = true;
                    else
                        Locked = false;
                }
            }
        }

        #endregion	// skObject overridables

		#region Components Initialization

		public DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private Plugins.AgentPanels.PolicyLinkPanel policyLinkPanel1;
		private DalsaVio._Controls.GroupBox groupBox2;
		private DalsaVio._Controls.GroupBox groupBoxMisc;
		private DalsaVio._Controls.PropertyGridView propertyGridViewMisc;
		private DalsaVio.VelraBex.Plugins.AgentPanels.ConfigurationLinkPanel configurationLinkPanel1;

        public DPENetworkPanel()
        {
            InitializeComponent();
            DalsavioLoadComponent();

			groupBoxContainer1.Font = Fonts._TitleMediumBold;
			groupBoxContainer1._FontBrush = Brushes._HighLight;
        }

        void	DalsavioLoadComponent()
        {
            this.groupBox1.Label = Messages.GetString("__g_groupbox_networkpanel1__");
			this.groupBox2.Label = Messages.GetString("__g_groupbox_networkpanel2__");
            this.groupBoxMisc.Label = Messages.GetString("Misc");
        }

		#endregion Components Initialization

		#region Components Initialization

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
				if (components != null) 
					components.Dispose();
            }
            base.Dispose( disposing );
        }

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPENetworkPanel));
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.policyLinkPanel1 = new DalsaVio.VelraBex.Plugins.AgentPanels.PolicyLinkPanel();
            this.groupBox2 = new DalsaVio._Controls.GroupBox();
            this.configurationLinkPanel1 = new DalsaVio.VelraBex.Plugins.AgentPanels.ConfigurationLinkPanel();
            this.groupBoxMisc = new DalsaVio._Controls.GroupBox();
            this.propertyGridViewMisc = new DalsaVio._Controls.PropertyGridView();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridViewMisc)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Controls.Add(this.groupBox2);
            this.groupBoxContainer1.Controls.Add(this.groupBoxMisc);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1,
            this.groupBox2,
            this.groupBoxMisc});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(520, 480);
            this.groupBoxContainer1.TabIndex = 5;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.policyLinkPanel1;
            this.groupBox1.Controls.Add(this.policyLinkPanel1);
            this.groupBox1.ImageIndex = 118;
            this.groupBox1.Label = "Policy application";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(520, 158);
            this.groupBox1.TabIndex = 1;
            // 
            // policyLinkPanel1
            // 
            this.policyLinkPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.policyLinkPanel1.Location = new System.Drawing.Point(3, 25);
            this.policyLinkPanel1.Name = "policyLinkPanel1";
            this.policyLinkPanel1.Object = null;
            this.policyLinkPanel1.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.policyLinkPanel1.Size = new System.Drawing.Size(514, 131);
            this.policyLinkPanel1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Control = this.configurationLinkPanel1;
            this.groupBox2.Controls.Add(this.configurationLinkPanel1);
            this.groupBox2.ImageIndex = 196;
            this.groupBox2.Label = "Contextual configuration";
            this.groupBox2.Location = new System.Drawing.Point(0, 158);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(520, 158);
            this.groupBox2.TabIndex = 2;
            // 
            // configurationLinkPanel1
            // 
            this.configurationLinkPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.configurationLinkPanel1.Location = new System.Drawing.Point(3, 25);
            this.configurationLinkPanel1.Name = "configurationLinkPanel1";
            this.configurationLinkPanel1.Object = null;
            this.configurationLinkPanel1.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.configurationLinkPanel1.Size = new System.Drawing.Size(514, 131);
            this.configurationLinkPanel1.TabIndex = 0;
            // 
            // groupBoxMisc
            // 
            this.groupBoxMisc.Control = this.propertyGridViewMisc;
            this.groupBoxMisc.Controls.Add(this.propertyGridViewMisc);
            this.groupBoxMisc.ImageIndex = 196;
            this.groupBoxMisc.Label = "Misc.";
            this.groupBoxMisc.Location = new System.Drawing.Point(0, 316);
            this.groupBoxMisc.Name = "groupBoxMisc";
            this.groupBoxMisc.Size = new System.Drawing.Size(520, 164);
            this.groupBoxMisc.TabIndex = 3;
            // 
            // propertyGridViewMisc
            // 
            this.propertyGridViewMisc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridViewMisc.AutoScroll = true;
            this.propertyGridViewMisc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyGridViewMisc.Categories = new System.Collections.ArrayList();
            this.propertyGridViewMisc.ImageList = ((DalsaVio._Controls.ImageListEx)(this.staticImageList1));
            this.propertyGridViewMisc.Items = new System.Collections.ArrayList();
            this.propertyGridViewMisc.Location = new System.Drawing.Point(0, 27);
            this.propertyGridViewMisc.Module = ((long)(-1));
            this.propertyGridViewMisc.Name = "propertyGridViewMisc";
            this.propertyGridViewMisc.Size = new System.Drawing.Size(514, 137);
            this.propertyGridViewMisc.TabIndex = 0;
            // 
            // DPENetworkPanel
            // 
            this.Controls.Add(this.groupBoxContainer1);
            this.Name = "DPENetworkPanel";
            this.Size = new System.Drawing.Size(520, 480);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBoxMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridViewMisc)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

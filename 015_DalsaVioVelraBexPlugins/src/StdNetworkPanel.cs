/*
 * Edits an skNetwork through a surrogate property object rather than the network itself. The
 * surrogate holds two mode groups, connected and disconnected, each pairing a policy link with a
 * configuration link, plus the network's cipher and antivirus settings. Assigning Object clears
 * the surrogate, finds or creates the links for each mode, then hands the surrogate to the
 * property grid. Missing links are created and added to the network's own collections.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlTypes;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.Reporting.Objects;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Wizards.Core;

using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins
{
	public class StdNetworkPanel : skEntityPanel
	{
		#region Subclasses

		/// <summary>
		/// One mode's row pair for the grid: it shows a policy Guid and a configuration Guid and
		/// forwards edits into the link objects it holds.
		/// </summary>
		private class Stdconfiguration
		{
			public Stdconfiguration()
			{
			}
            /// <summary>
            /// Drops both link references. Policy and configuration then read Guid.Empty, and edits
            /// to them are ignored until new links are assigned.
            /// </summary>
            public void Clear()
            {
                _policylink = null;
                _configlink = null;
            }

			/// <summary>
			/// Both links start as fresh objects. StdNetworkPanel's Object setter replaces them
			/// with links taken from the network or added to it.
			/// </summary>
			NetworkPolicyLink _policylink		= new NetworkPolicyLink();
			NetworkConfigurationLink _configlink= new NetworkConfigurationLink();

    		[System.ComponentModel.TypeConverter(typeof(skPolicyTypeConverter))]
			[EnumDisplayControl(null, typeof(ePolicyGuid), typeof(EnumDisplayControl), true, false, false, false)]
			[LocalizableName("__g_column_policy__"), Rank(0)]
			public Guid Policy
			{
				// Guid.Empty stands in for "no link" when the policy link is null.
				get
				{
					if( _policylink != null)
						return _policylink.policyGuid;
					return Guid.Empty;
				}
				set
				{
					// With no link, an assigned value is discarded.
					if( _policylink != null)
						_policylink.policyGuid = value;
				}
			}

			[EnumDisplayControl(null, typeof(eConfigurationGuid), typeof(EnumDisplayControl), true, false, false, false)]
    		[System.ComponentModel.TypeConverter(typeof(skConfigurationTypeConverter))]
			[LocalizableName("__g_column_configuration__"), Rank(1)]
			public Guid configuration
			{
				get
				{
					if( _configlink != null)
						return _configlink.configurationGuid;
					return Guid.Empty;
				}
				set
				{
					// Same rule as Policy: a value written while the configuration link is null is
					// lost.
					if( _configlink != null)
						_configlink.configurationGuid = value;
				}
			}

			/// <summary>
			/// Hidden from the grid. These link references are how the panel binds each row to a
			/// network's link object.
			/// </summary>
			[System.ComponentModel.Browsable(false)]
			public DalsaVio.VelraBex._Types.NetworkPolicyLink PolicyLink
			{
				get
				{
					return _policylink;
				}
				set
				{
					_policylink = value;
				}
			}

			[System.ComponentModel.Browsable(false)]
			public DalsaVio.VelraBex._Types.NetworkConfigurationLink ConfigLink
			{
				get
				{
					return _configlink;
				}
				set
				{
					_configlink = value;
				}
			}
		}

		/// <summary>
		/// The object the grid actually displays. Rank and category attributes order the groups:
		/// connected, disconnected, cipher, antivirus.
		/// </summary>
		private  class StdNetworkProperties
		{
			NetworkAntivirusConfiguration _AntivirusConfiguration = new NetworkAntivirusConfiguration();
			NetworkCipherConfiguration _CipherConfiguration = new NetworkCipherConfiguration();

			#region Constructors. Destructor

			public StdNetworkProperties()
			{
			}
            /// <summary>
            /// Keeps the two mode objects but empties their links. It nulls the cipher and
            /// antivirus settings, so a value that is not a network shows them as null.
            /// </summary>
            public void Clear()
            {
                _connected.Clear();
                _disconnected.Clear();
                _CipherConfiguration = null;
                _AntivirusConfiguration = null;
            }


			#endregion

			#region Properties

			[LocalizableCategory("__g_groupbox_antiviruspanel__", 0, 238), Rank(3),
			 Module(256L)]
			public NetworkAntivirusConfiguration AntivirusConfiguration
			{
				get
				{
					return _AntivirusConfiguration;
				}
				set
				{
					_AntivirusConfiguration = value;
				}
			}

			[LocalizableCategory("__g_groupbox_cipherpanel__", 0, 226), Rank(2),
			 Module(64L)]
			public NetworkCipherConfiguration CipherConfiguration
			{
				get
				{
					return _CipherConfiguration;
				}
				set
				{
					_CipherConfiguration = value;
				}
			}



			Stdconfiguration _disconnected = new Stdconfiguration();

			[LocalizableCategory("Disconnected Mode", 0, 223), Rank(1)]
			public Stdconfiguration disconnected
			{
				get
				{
					return _disconnected;
				}
				set
				{
					_disconnected = value;
				}
			}

			Stdconfiguration _connected = new Stdconfiguration();

			[LocalizableCategory("Connected Mode", 0, 222), Rank(0)]
			public Stdconfiguration connected
			{
				get
				{
					return _connected;
				}
				set
				{
					_connected = value;
				}
			}

			#endregion
		}

		#endregion

		#region Properties
		/// <summary>
		/// One surrogate instance is reused for every object this panel shows.
		/// </summary>
		StdNetworkProperties _prop = new StdNetworkProperties();

		#endregion

		/// <summary>
		/// Binds each mode to the policy link whose contextGuid matches it. If several links match
		/// one mode, the last one wins. For example, if the collection holds only a connected link,
		/// the disconnected mode gets a new link with the disconnected Guid, and the collection
		/// grows from one entry to two.
		/// </summary>
		private void UpdatePolicies(skNetwork net)
		{
			bool disc = false;
			bool conn = false;
			foreach (NetworkPolicyLink policylink in net.policiesCollection)
			{
				if (BatchEditorMainPanel._ConnectedTest.Guid.Equals(policylink.contextGuid))
				{
					_prop.connected.PolicyLink = policylink;
					conn = true;
				}
				if (BatchEditorMainPanel._DisconnectedTest.Guid.Equals(policylink.contextGuid))
				{
					_prop.disconnected.PolicyLink = policylink;
					disc = true;
				}
			}
			{
				// Missing modes are created and also appended to the network, so showing a network
				// can change its policy collection.
				if (!conn)
				{
					NetworkPolicyLink policylink = new NetworkPolicyLink();
					policylink.contextGuid = BatchEditorMainPanel._ConnectedTest.Guid;
					_prop.connected.PolicyLink = policylink;
					net.policiesCollection.Add(policylink);
				}
				if (!disc)
				{
					NetworkPolicyLink policylink = new NetworkPolicyLink();
					policylink.contextGuid = BatchEditorMainPanel._DisconnectedTest.Guid;
					_prop.disconnected.PolicyLink = policylink;
					net.policiesCollection.Add(policylink);
				}
			}
		}
		/// <summary>
		/// Same matching and creation as UpdatePolicies, applied to the network's
		/// enforcementCollection.
		/// </summary>
		private void UpdateConfigurations(skNetwork net)
		{
			bool disc = false;
			bool conn = false;
			foreach (NetworkConfigurationLink configLink in net.enforcementCollection)
			{
				if (BatchEditorMainPanel._ConnectedTest.Guid.Equals(configLink.contextGuid))
				{
					_prop.connected.ConfigLink = configLink;
					conn = true;
				}
				if (BatchEditorMainPanel._DisconnectedTest.Guid.Equals(configLink.contextGuid))
				{
					_prop.disconnected.ConfigLink = configLink;
					disc = true;
				}
			}
			{
				if (!conn)
				{
					NetworkConfigurationLink configLink = new NetworkConfigurationLink();
					configLink.contextGuid = BatchEditorMainPanel._ConnectedTest.Guid;
					_prop.connected.ConfigLink = configLink;
					net.enforcementCollection.Add(configLink);
				}
				if (!disc)
				{
					NetworkConfigurationLink configLink = new NetworkConfigurationLink();
					configLink.contextGuid = BatchEditorMainPanel._DisconnectedTest.Guid;
					_prop.disconnected.ConfigLink = configLink;
					net.enforcementCollection.Add(configLink);
				}
			}
		}
		
		/// <summary>Display object</summary>
		public override object Object
		{
			set
			{
				_Object = value;

				skNetwork net = value as skNetwork;

				// The licence access level feeds the grid's Module setting before the surrogate is
				// refilled.
				this.propertyGridViewStd.Module = (long) TypeCore.Instance.GetPermitLicenceAccess();
				// Clearing first prevents links or settings from the previous network from
				// remaining when the new value is not a network.
				_prop.Clear();
				if (net != null)
				{
					UpdatePolicies(net);
					UpdateConfigurations(net);
		
					// The surrogate holds the network's own configuration objects, so grid edits
					// land on them.
					_prop.CipherConfiguration = net.CipherConfiguration;
					_prop.AntivirusConfiguration = net.AntivirusConfiguration;
				}
				// The grid always receives the surrogate, never the assigned value. The getter
				// below returns the original value instead.
				propertyGridViewStd.Object = _prop;

                skEntity ent = value as skEntity;
                if (ent != null)
                {
                    // Only an skEntity in read-write state unlocks the grid. A value that is not
                    // an skEntity leaves the lock unchanged.
                    if (ent.DBState != skEntity.eDBState.eREADWRITE)
                    {
                        propertyGridViewStd.Locked = true;
                        return;
                    }
                    else
                    {
                        propertyGridViewStd.Locked = false;
                    }
                }
            }
			get
			{
				return _Object;
			}
		}

		/// <summary>Constructor</summary>
		public StdNetworkPanel()
		{
			InitializeComponent();
			DalsavioLoadComponent();
			// These settings override the font the designer gave the container.
			this.groupBoxContainer1.Font = DalsaVio._Controls.Drawing.Fonts._TitleMediumBold;
			this.groupBoxContainer1._FontBrush = DalsaVio._Controls.Drawing.Brushes._HighLight;
		}

		private void DalsavioLoadComponent()
		{
			// The localized text replaces the designer's fixed label.
			groupBox1.Label = Messages.GetString("__g_groupbox_networkpanel__");
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
        public DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		DalsaVio._Controls.GroupBox groupBox1;
		DalsaVio._Controls.PropertyGridView propertyGridViewStd;

		private void InitializeComponent()
		{
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.propertyGridViewStd = new DalsaVio._Controls.PropertyGridView();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridViewStd)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
																						  this.groupBox1});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(528, 464);
			this.groupBoxContainer1.TabIndex = 5;
			this.groupBoxContainer1.Text = "groupBoxContainer1";
			// 
			// groupBox1
			// 
			this.groupBox1.Control = this.propertyGridViewStd;
			this.groupBox1.Controls.Add(this.propertyGridViewStd);
			this.groupBox1.HeaderHeight = 22;
			this.groupBox1.ImageIndex = 166;
			this.groupBox1.Label = "Network configuration";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(528, 464);
			this.groupBox1.TabIndex = 1;
			// 
			// propertyGridViewStd
			// 
			this.propertyGridViewStd.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left 
				| System.Windows.Forms.AnchorStyles.Right;
			this.propertyGridViewStd.AutoScroll = true;
			this.propertyGridViewStd.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.propertyGridViewStd.ClickableHeader = false;
			this.propertyGridViewStd.ColumnHeaderHeight = 0;
			this.propertyGridViewStd.ContextMenuLine = null;
            this.propertyGridViewStd.ImageList = this.staticImageList1;
			this.propertyGridViewStd.LineColoration = DalsaVio._Controls.ListViewColoration.TwoLineColoration;
			this.propertyGridViewStd.Location = new System.Drawing.Point(3, 25);
			this.propertyGridViewStd.Module = -1;
			this.propertyGridViewStd.MultipleSelection = false;
			this.propertyGridViewStd.Name = "propertyGridViewStd";
			this.propertyGridViewStd.Object = null;
			this.propertyGridViewStd.ShowCategories = true;
			this.propertyGridViewStd.ShowClassHeader = true;
			this.propertyGridViewStd.Size = new System.Drawing.Size(522, 437);
			this.propertyGridViewStd.TabIndex = 0;
			// 
			// StdNetworkPanel
			// 
			this.Controls.Add(this.groupBoxContainer1);
			this.Name = "StdNetworkPanel";
			this.Size = new System.Drawing.Size(528, 464);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyGridViewStd)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}

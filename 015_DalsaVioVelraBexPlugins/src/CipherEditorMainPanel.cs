/*
 * Edits encryption policies: the left pane lists a domain's cipher collection in a batch list
 * editor, and the right pane shows the selected policy in a property grid. ParentDomain stores the
 * domain, hands its cipher collection to the list panel and rebuilds the shared TypeCore cipher
 * policy list. When the list raises RefreshBatch, the chosen statement becomes the grid's object.
 * The grid is unlocked only for new statements, and IsBrowsableAttrib hides or disables properties
 * by encryption mode. FDEKeyCollection accepts only keys with key data of length 64 and a 16-byte
 * Guid that is not already present.
 */
#region #using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._SCP;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.Cipher;

#endregion

namespace DalsaVio.VelraBex.Plugins
{
	public class CipherEditorMainPanel : System.Windows.Forms.UserControl {
		private DalsaVio._Controls.SplitterPanel splitterPanel1;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private DalsaVio._Controls.PropertyGridView propertyGridView1;
		private BatchListEditorPanel _localisationCollectionPanel;
        private DalsaVio._Controls.StaticImageList staticImageList1;
		private System.ComponentModel.Container components;

		#region Constructors
		public CipherEditorMainPanel() {
			InitializeComponent();
			DalsavioLoadComponent();
            // Runs after InitializeComponent, because the list panel only exists once the designer
            // code has created it.
            _localisationCollectionPanel.type = typeof(CipherPolicyBase);

            // Styling errors are logged instead of thrown, so the control is still built with the
            // designer's default look.
            try {
                groupBoxContainer1._GradientColor1 = Colors._Control;
                groupBoxContainer1._GradientColor2 = Colors._ControlLightLight;
                groupBoxContainer1.Font = Fonts._TitleMediumBold;
                groupBoxContainer1._FontBrush = DalsaVio._Controls.Drawing.Brushes._HighLight;
                groupBoxContainer1.RecalculateGradients();
            }
            catch (Exception exc) {
                Logger.Instance.ShowException(exc, Logger.eLogMode.All);
            }
        }
		#endregion

		#region Private Members
		/// <summary>
		/// The statement shown in the grid; IsBrowsableAttrib reads it each time the grid asks
		/// about a property.
		/// </summary>
		private skStatement _CurrentStatement;
        /// <summary>
        /// The domain last passed to ParentDomain.
        /// </summary>
        private skDomain _ParentDomain;
		#endregion

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CipherEditorMainPanel));
            splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
            groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            groupBox1 = new DalsaVio._Controls.GroupBox();
            _localisationCollectionPanel = new BatchListEditorPanel();
            propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
            staticImageList1 = new DalsaVio._Controls.StaticImageList();
            splitterPanel1.SuspendLayout();
            groupBoxContainer1.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(propertyGridView1)).BeginInit();
            SuspendLayout();
            // 
            // splitterPanel1
            // 
            splitterPanel1.CommandControl = groupBoxContainer1;
            splitterPanel1.Controls.Add(propertyGridView1);
            splitterPanel1.Controls.Add(groupBoxContainer1);
            splitterPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitterPanel1.Location = new System.Drawing.Point(0, 0);
            splitterPanel1.MainControl = propertyGridView1;
            splitterPanel1.Name = "splitterPanel1";
            splitterPanel1.Size = new System.Drawing.Size(648, 432);
            splitterPanel1.SplitterSize = 6;
            splitterPanel1.TabIndex = 0;
            // 
            // groupBoxContainer1
            // 
            groupBoxContainer1.Controls.Add(groupBox1);
            groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Left;
            groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            groupBox1});
            groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            groupBoxContainer1.Name = "groupBoxContainer1";
            groupBoxContainer1.Size = new System.Drawing.Size(276, 432);
            groupBoxContainer1.TabIndex = 1;
            groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            groupBox1.Control = _localisationCollectionPanel;
            groupBox1.Controls.Add(_localisationCollectionPanel);
            groupBox1.ImageIndex = 227;
            groupBox1.Label = "Encryption";
            groupBox1.Location = new System.Drawing.Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(276, 432);
            groupBox1.TabIndex = 1;
            // 
            // _localisationCollectionPanel
            // 
            _localisationCollectionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            _localisationCollectionPanel.BatchType = eBatchType.Ciphers;
            _localisationCollectionPanel.CommandPanel = null;
            _localisationCollectionPanel.contextMenuTreeView = null;
            _localisationCollectionPanel.DatabasePermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.CipherControl;
            _localisationCollectionPanel.ImageIndex = 228;
            _localisationCollectionPanel.Label = "Encryption policy";
            _localisationCollectionPanel.Location = new System.Drawing.Point(3, 25);
            _localisationCollectionPanel.Name = "_localisationCollectionPanel";
            _localisationCollectionPanel.Size = new System.Drawing.Size(270, 405);
            _localisationCollectionPanel.statementEditor = propertyGridView1;
            _localisationCollectionPanel.TabIndex = 0;
            _localisationCollectionPanel.RefreshBatch += new RefreshViewEventHandler(batchListEditorPanel1_RefreshBatch);
            // 
            // propertyGridView1
            // 
            propertyGridView1.AutoScroll = true;
            propertyGridView1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            propertyGridView1.ColumnHeaderHeight = 0;
            propertyGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            propertyGridView1.ImageList = staticImageList1;
            propertyGridView1.Items = new System.Collections.ArrayList();
            propertyGridView1.Location = new System.Drawing.Point(282, 0);
            propertyGridView1.Module = ((long)(-1));
            propertyGridView1.Name = "propertyGridView1";
            propertyGridView1.Size = new System.Drawing.Size(366, 432);
            propertyGridView1.TabIndex = 1;
            // 
            // staticImageList1
            // 
            staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // CipherEditorMainPanel
            // 
            Controls.Add(splitterPanel1);
            Name = "CipherEditorMainPanel";
            Size = new System.Drawing.Size(648, 432);
            splitterPanel1.ResumeLayout(false);
            groupBoxContainer1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(propertyGridView1)).EndInit();
            ResumeLayout(false);

        }
        #endregion

		#region Private and Public Methods
		/// <summary>
		/// Replaces the designer's literal labels with localized strings, so it must run after
		/// InitializeComponent.
		/// </summary>
		private void DalsavioLoadComponent() {
			groupBox1.Label = Messages.GetString("__g_groupbox_cipherpanel__");
			_localisationCollectionPanel.Label = Messages.GetString("__g_desc_ciphereditor__");
		}

		[Browsable(false)] 
		private skStatement CurrentStatement {
			get {
				return _CurrentStatement;
			}
			set {
				_CurrentStatement = value;
                // Assigning with = replaces any handler set before, so member changes on the new
                // statement refresh the grid through Properties_Changed.
                INotifyMemberChanged CurItem = _CurrentStatement as INotifyMemberChanged;
                if (CurItem != null)
                    CurItem.NotifyCurrentPanel = Properties_Changed;
                
                // The visibility callback is set before Object is assigned, so it is in place when
                // the grid loads the new statement.
                propertyGridView1.CanBrowseItem = IsBrowsableAttrib;
                propertyGridView1.Object = _CurrentStatement;
				// Only statements still in the New state can be edited; a null or already stored
				// statement leaves the grid locked.
				if (_CurrentStatement != null && _CurrentStatement.DBState == skEntity.eDBState.New)
					propertyGridView1.Locked = false;
				else
					propertyGridView1.Locked = true;
			}
		}

        /// <summary>
        /// Public entry point; any failure while loading ciphers is logged and the control stays
        /// usable.
        /// </summary>
        public void ParentDomain(skDomain domain, skPool pool) {
            try {
                _ParentDomain = domain;
                UpdateCiphers(_ParentDomain, pool);
            } catch (Exception exc) {
                Logger.Instance.ShowException(exc, Logger.eLogMode.All);
            }
        }

        private void UpdateCiphers(skDomain domain, skPool pool) {
            try {
                // A null domain leaves both the list panel and the shared policy list unchanged.
                if (domain == null)
                    return;
                _localisationCollectionPanel.CurrentCollection = domain.CipherCollection;
                _localisationCollectionPanel.ParentDomain = domain;
                // The shared list is rebuilt in three steps: it is replaced with the domain's
                // ciphers, the pool's ciphers are appended, and the whole list is sorted. For
                // example, an environment with 2 policies and a pool with 3 gives 5 sorted
                // entries.
                TypeCore.Instance.CipherPolicies.CloneFrom(domain.CipherCollection);
                // Pool policies are added only when the domain is an skEnvironment and a pool is
                // given.
                if (domain is skEnvironment && pool != null)
                    TypeCore.Instance.CipherPolicies.Concat(pool.CipherCollection);
                TypeCore.Instance.CipherPolicies.Sort();
            }
            catch (Exception exc) {
                Logger.Instance.ShowException(exc, Logger.eLogMode.All);
            }
        }

        #region Handlers
        private void batchListEditorPanel1_RefreshBatch(skStatementCollection collection
            , skStatement currentStatement
            , Control editor
            , ContextMenu menu
            , object sender) {
            try {
                // When the event comes from another source, the list selection is cleared so the
                // list does not highlight a statement other than the one the grid shows.
                if (sender != _localisationCollectionPanel)
                    _localisationCollectionPanel.Unselect();
                // Goes through the setter so the change hook, the visibility callback and the
                // locking are all applied.
                CurrentStatement = currentStatement;
            } catch (Exception exc) {
                Logger.Instance.ShowException(exc, Logger.eLogMode.All);
            }
        }

        private void Properties_Changed(object sender, MemberChangedEventArgs e) {
            this.propertyGridView1.UpdateGrid();
        }

        /// <summary>
        /// Called by the grid for each property name. It only hides properties or disables them,
        /// and never makes one visible that the grid had hidden.
        /// </summary>
        private void IsBrowsableAttrib(object sender, BrowsableAttributeEventArgs e) {
            if (e == null)
                return;

            CipherPolicyBase statement = _CurrentStatement as CipherPolicyBase;

            if (statement != null) {
                // Each encryption mode hides a fixed set of property names; names not listed keep
                // their current setting.
                if (statement.EncryptionMode == DalsaVio.VelraBex._Types.Cipher.eFdeModules.disk_encryption) {
                    switch (e.Name) {
                        case "FilterSystemDisk":
                        case "EncryptionDiskInstallMode":
                        case "EncryptionCryptoType":
                        case "NepAllowShredding":
                        case "NepShreddingCount":
                        case "RenewRecoveryPassword":
                        case "SsoWindowsUser":
						case "AutoAuthentication":
                        case "GuestAccount":
                        case "GuestAccountExpiration":
                            e.Browsable = false;
                            break;

                    }
                }
                else if (statement.EncryptionMode == DalsaVio.VelraBex._Types.Cipher.eFdeModules.file_encryption ) {
                    switch (e.Name) {
                        case "UnencryptedPaths":
                        case "ForceLogin":
                        case "HiddenMode":
                        case "FilterSystemDisk":
                        case "SecondaryAuth":
                        case "CSP":
						case "AllowStopSync":
						case "EncryptedPaths":
						case "AuthenticationOnUnLock":
						case "ExtensionCollection":
                            e.Browsable = false;
                            break;
                    }
                }   

                // Gated fields are disabled when their controlling setting is off. Browsable is
                // only lowered here, so a field the mode already hid stays hidden. For example, in
                // disk_encryption mode NepShreddingCount stays hidden even when NepAllowShredding
                // is Enabled.
                switch(e.Name) {
                    case "ShreddingCount": {
                            // The incoming State is kept when shredding is Allowed; otherwise the
                            // field is marked Disabled.
                            e.State = (statement.AllowShredding == DalsaVio._Utils.eAllowedDenied.Allowed) ? e.State : DynamicBrowsableAttribute.eItemState.Disabled;
                            if (e.Browsable)
                                e.Browsable = statement.AllowShredding == DalsaVio._Utils.eAllowedDenied.Allowed;
                            break;
                        }

                    case "NepShreddingCount": {
                            e.State = (statement.NepAllowShredding == DalsaVio._Utils.eEnabledDisabledSetting.Enabled) ? e.State : DynamicBrowsableAttribute.eItemState.Disabled;
                            if (e.Browsable)
                                e.Browsable = statement.NepAllowShredding == DalsaVio._Utils.eEnabledDisabledSetting.Enabled;
                            break;
                        }

                    case "GuestAccountExpiration": {
                            e.State = (statement.GuestAccount == eNepGuestAccount.expiration) ? e.State : DynamicBrowsableAttribute.eItemState.Disabled; 
                            if (e.Browsable)
                                e.Browsable = statement.GuestAccount == eNepGuestAccount.expiration;
                            break;
                        }
                    case "AccountExpiration": {
                            e.State = (statement.AccountStatus == eNepAccount.expiration) ? e.State : DynamicBrowsableAttribute.eItemState.Disabled; 
                            if (e.Browsable)
                                e.Browsable = statement.AccountStatus == eNepAccount.expiration;

                            break;
                        }
                }
            }

        }

        #endregion Handlers
		#endregion
	}

    /// <summary>
    /// Rejects invalid or duplicate keys silently: Add returns without adding and without throwing.
    /// </summary>
    public class FDEKeyCollection : ApplicationConfBaseCollection {
        public override void Add(object Conf) {
            FDEKey New = Conf as FDEKey;
            // A null value, an object that is not an FDEKey, or key data whose length is not 64 is
            // ignored.
            if (New == null || New.KeyData.Length != 64)
                return;

            if (New.Guid.Length != 0x10)
                return;

            // Duplicates are found by comparing Guid bytes in a linear scan, so the first key
            // stored with a given Guid is the one kept.
            foreach (FDEKey EachKey in this) {
                if (DalsavioComparer.ByteArrayEquals(New.Guid, EachKey.Guid))
                    return;
            }

            base.Add(Conf);
        }
    }
}

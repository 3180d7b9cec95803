/*
 * Shows a group of general settings in a property grid framed by a labelled group box, and lets a
 * browser drive that grid. The constructor builds the layout and then replaces the header text
 * with a translated one. The IBrowsableListView and IObjectBrowsable members pass straight through
 * to the grid, so the grid holds all the state. SearchByObject turns a resource id, taken relative
 * to the settings object at the given level, into a row index and selects that row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity;
using DalsaVio.VelraBex.Types.SecurityPolicy.EnvironmentManager;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration;
using SystemBehaviorConfiguration = DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using SKDC = DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel
{
    /// <summary>
    /// Main control for the RemoveableMedia browsable control.
    /// </summary>
    public class GeneralSettingPanel : DalsaVio._Controls.SkyUserControl, DalsaVio._Controls.IBrowsableListView, IObjectBrowsable
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it;
        /// base.Dispose releases the child controls through the Controls tree.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DalsaVio._Controls.GroupBoxContainer mainGroupBoxContainer;
        private DalsaVio._Controls.PropertyGridView generalSettingsPropertyGridView;
        private DalsaVio._Controls.GroupBox removableMediaHeader;

        /// <summary>
        /// InitializeComponent must run before DalsavioLoadComponent because the header that
        /// receives the translated label is created there; in the other order the label assignment
        /// would hit a null field.
        /// </summary>
        public GeneralSettingPanel()
        {
            #region DalsaVio Code
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();

            ///
            /// Graphical initializations
            ///
            DalsavioLoadComponent();
            #endregion
        }

        /// <summary>
        /// Graphical initialization of the component (specific to velrabex)
        /// </summary>
        private void DalsavioLoadComponent()
        {
            //
            // Load translated description
            //
            this.removableMediaHeader.Label = Messages.GetString("__g_desc_generalsettings__", true);
        }

        #region IBrowsableListView Members

        /// <summary>
        /// Forwards to the grid, which InitializeComponent starts at -1.
        /// </summary>
        public long Module
        {
            set { generalSettingsPropertyGridView.Module = value; }
            get { return generalSettingsPropertyGridView.Module; }
        }

        /// <summary>
        /// Write-only: the grid receives the object to display and keeps it.
        /// </summary>
        public object Object
        {
            set { generalSettingsPropertyGridView.Object = value; }
        }

        /// <summary>
        /// Writes the same grid property as CanBrowseItem, so whichever of the two is set last
        /// wins.
        /// </summary>
        public BrowsableAttributeHandler IsBrowsableAttrib
        {
            set { generalSettingsPropertyGridView.CanBrowseItem = value; }
        }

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
        /// Explicit implementation, so callers that hold the panel as IBrowsableListView reach the
        /// panel's own Control.Show.
        /// </summary>
        void DalsaVio._Controls.IBrowsableListView.Show()
        {
            base.Show();
        }

        #endregion

        #region IObjectBrowsable Members

        /// <summary>
        /// Reads back whatever handler was set here or through IsBrowsableAttrib;
        /// InitializeComponent starts it as null.
        /// </summary>
        public BrowsableAttributeHandler CanBrowseItem { get { return generalSettingsPropertyGridView.CanBrowseItem; } set { generalSettingsPropertyGridView.CanBrowseItem = value; } }
        /// <summary>
        /// Query this method in order to jump to a specific element in the control.
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="level"></param>
        /// <param name="rid"></param>
        public void SearchByObject(Collection<object> objects, int level, long rid)
        {
            // Each of the five blocks tests the same element with as, so an element of none of
            // these types leaves the selection unchanged; objects[level] must exist, or the
            // collection throws ArgumentOutOfRangeException.
            GeneralNetworkActivityProtectionSettings generalNetworkActivityProtectionSetting = objects[level] as GeneralNetworkActivityProtectionSettings;
            if (generalNetworkActivityProtectionSetting != null)
            {
                // rrid is the offset of the target entry from the object's own Id; it must equal a
                // defined EGeneralNetworkId value, or rid is rejected.
                long rrid = rid - generalNetworkActivityProtectionSetting.Id;
                if (!Enum.IsDefined(typeof(EGeneralNetworkId), (EGeneralNetworkId)rrid))
                {
                    throw new ArgumentOutOfRangeException("rid");
                }
                else
                {
                    // Turns the value into its position in Enum.GetValues, which orders values by
                    // unsigned magnitude, not by declaration; the row is that position plus one,
                    // so position 0 selects row 1.
                    rrid = Array.IndexOf(Enum.GetValues(typeof(EGeneralNetworkId)), (EGeneralNetworkId)rrid);
                    //
                    //  This item is the first of the property grid : mark it as selected.
                    //
                    generalSettingsPropertyGridView.SelectedIndex = (int)rrid + 1;
                }
            }

            WifiEncryptionSettings wifiEncryptionSetting = objects[level] as WifiEncryptionSettings;
            if (wifiEncryptionSetting != null)
            {
                long rrid = rid - wifiEncryptionSetting.Id;
                if (!Enum.IsDefined(typeof(EGeneralWifiId), (EGeneralWifiId)rrid))
                {
                    throw new ArgumentOutOfRangeException("rid");
                }
                else
                {
                    // Wifi rows follow the network rows: the position plus one, plus the count of
                    // EGeneralNetworkId names, plus one; with four network names, position 0 gives
                    // 0+1+4+1 = 6.
                    rrid = Array.IndexOf(Enum.GetValues(typeof(EGeneralWifiId)), (EGeneralWifiId)rrid) + 1;
                    //
                    //  This item is the first of the property grid : mark it as selected.
                    //
                    generalSettingsPropertyGridView.SelectedIndex = (int)rrid + Enum.GetNames(typeof(EGeneralNetworkId)).Length + 1;
                }
            }

            SKDC.GeneralDeviceSettings generalDeviceEncryptionSetting = objects[level] as SKDC.GeneralDeviceSettings;
            if (generalDeviceEncryptionSetting != null)
            {
                long rrid = rid - generalDeviceEncryptionSetting.Id;
                if (!Enum.IsDefined(typeof(SKDC.Enums.EDeviceRID), (SKDC.Enums.EDeviceRID)rrid))
                {
                    throw new ArgumentOutOfRangeException("rid");
                }
                else
                {
                    // Device entries use the position directly, so position 0 selects row 0.
                    rrid = Array.IndexOf(Enum.GetValues(typeof(SKDC.Enums.EDeviceRID)), (SKDC.Enums.EDeviceRID)rrid);
                    //
                    //  This item is the first of the property grid : mark it as selected.
                    //
                    generalSettingsPropertyGridView.SelectedIndex = (int)rrid;
                }
            }

            SystemBehaviorControl systemBehaviorSetting = objects[level] as SystemBehaviorControl;
            if (systemBehaviorSetting != null)
            {
                long rrid = rid - systemBehaviorSetting.Id;
                if (!Enum.IsDefined(typeof(SystemBehaviorConfiguration.Enums.ESystemBehaviorRid), (SystemBehaviorConfiguration.Enums.ESystemBehaviorRid)rrid))
                {
                    throw new ArgumentOutOfRangeException("rid");
                }
                else
                {
                    rrid = Array.IndexOf(Enum.GetValues(typeof(SystemBehaviorConfiguration.Enums.ESystemBehaviorRid)), (SystemBehaviorConfiguration.Enums.ESystemBehaviorRid)rrid);
                    // System behaviour rows start at 1, one past the position.
                    rrid = rrid + 1;
                    //
                    //  This item is the first of the property grid : mark it as selected.
                    //
                    generalSettingsPropertyGridView.SelectedIndex = (int)rrid;
                }
            }

            ProcessBehaviorControl processBehaviorSetting = objects[level] as ProcessBehaviorControl;
            if (processBehaviorSetting != null)
            {
                long rrid = rid - processBehaviorSetting.Id;
                if (!Enum.IsDefined(typeof(SystemBehaviorConfiguration.Enums.EProcessBehaviorRid), (SystemBehaviorConfiguration.Enums.EProcessBehaviorRid)rrid))
                {
                    throw new ArgumentOutOfRangeException("rid");
                }
                else
                {
                    // Process rows follow the system rows: the count of ESystemBehaviorRid names
                    // plus one, plus the position plus one; with three system names, position 0
                    // gives 3+1+0+1 = 5.
                    rrid = Array.IndexOf(Enum.GetValues(typeof(SystemBehaviorConfiguration.Enums.EProcessBehaviorRid)), (SystemBehaviorConfiguration.Enums.EProcessBehaviorRid)rrid);
                    //
                    //  This item is the first of the property grid : mark it as selected.
                    //
                    generalSettingsPropertyGridView.SelectedIndex = Enum.GetNames(typeof(SystemBehaviorConfiguration.Enums.ESystemBehaviorRid)).Length + 1 + (int)rrid + 1;
                }
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is always null here, so only base.Dispose does any work.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Layout is suspended and the grid kept in BeginInit while the properties are set, then
        /// everything resumes at the end, so the controls lay out once with their final sizes; the
        /// grid sits at y 28 with height 421, matching the header's 28-pixel top padding (449 - 28
        /// = 421).
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettingPanel));
            this.mainGroupBoxContainer = new DalsaVio._Controls.GroupBoxContainer();
            this.removableMediaHeader = new DalsaVio._Controls.GroupBox();
            this.generalSettingsPropertyGridView = new DalsaVio._Controls.PropertyGridView();
            this.mainGroupBoxContainer.SuspendLayout();
            this.removableMediaHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.generalSettingsPropertyGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mainGroupBoxContainer
            // 
            this.mainGroupBoxContainer.Controls.Add(this.removableMediaHeader);
            this.mainGroupBoxContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.removableMediaHeader});
            this.mainGroupBoxContainer.Location = new System.Drawing.Point(0, 0);
            this.mainGroupBoxContainer.Name = "mainGroupBoxContainer";
            this.mainGroupBoxContainer.Size = new System.Drawing.Size(766, 449);
            this.mainGroupBoxContainer.TabIndex = 0;
            // 
            // removableMediaHeader
            // 
            this.removableMediaHeader.BackColor = System.Drawing.Color.Transparent;
            this.removableMediaHeader.Controls.Add(this.generalSettingsPropertyGridView);
            this.removableMediaHeader.Label = "## General parameters";
            this.removableMediaHeader.Location = new System.Drawing.Point(0, 0);
            this.removableMediaHeader.Name = "removableMediaHeader";
            this.removableMediaHeader.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.removableMediaHeader.Size = new System.Drawing.Size(766, 449);
            this.removableMediaHeader.TabIndex = 1;
            // 
            // generalSettingsPropertyGridView
            // 
            this.generalSettingsPropertyGridView.AutoResizeLastColumn = false;
            this.generalSettingsPropertyGridView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.generalSettingsPropertyGridView.CanBrowseItem = null;
            this.generalSettingsPropertyGridView.Categories = new System.Collections.ArrayList();
            this.generalSettingsPropertyGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalSettingsPropertyGridView.DrawHorizontalGridLines = false;
            this.generalSettingsPropertyGridView.Items = new System.Collections.ArrayList();
            this.generalSettingsPropertyGridView.Location = new System.Drawing.Point(0, 28);
            this.generalSettingsPropertyGridView.Module = ((long)(-1));
            this.generalSettingsPropertyGridView.Name = "generalSettingsPropertyGridView";
            this.generalSettingsPropertyGridView.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.generalSettingsPropertyGridView.Size = new System.Drawing.Size(766, 421);
            this.generalSettingsPropertyGridView.TabIndex = 0;
            this.generalSettingsPropertyGridView.TextBoxLimit = 1024;
            // 
            // GeneralSettingPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mainGroupBoxContainer);
            this.Name = "GeneralSettingPanel";
            this.Size = new System.Drawing.Size(766, 449);
            this.mainGroupBoxContainer.ResumeLayout(false);
            this.removableMediaHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.generalSettingsPropertyGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Shows the policy's general settings in the inherited property grid. When the OverFlow property
 * is switched to custom, it opens an OverflowEditor on the policy's overflow categories and
 * cancels the change if that dialog is not accepted. The open flag keeps a second editor from
 * being raised while one is showing. The FwModule setter pushes the chosen module into the grid
 * and then calls UpdateGrid.
 */
namespace DalsaVio.VelraBex.Wizards
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using DalsaVio._Localization;
    using DalsaVio.VelraBex._Controls;
    using DalsaVio.VelraBex._Types;
    using _Controls = DalsaVio._Controls;

    public sealed class GeneralFirewall : SettingPanel, IWizardAdvanced
    {
        private Container components = null;
        private bool open;

        public GeneralFirewall()
        {
            // The base SettingPanel constructor has already created propertyGridView1 by this
            // point, so this InitializeComponent only adjusts that grid, and the handler hooked
            // below attaches to it.
            this.InitializeComponent();
            this.Description = Messages.GetString("__g_desc_generalsettings__");
            this._UserMode = eUserMode.Advanced;
            this._LoadingRank = 0;
            this.propertyGridView1.ValueChanging += new _Controls.PropertyListViewChangingDelegate(this.propertyGridView1_ValueChanging);
        }

        private void propertyGridView1_ValueChanging(object Sender, _Controls.PropertyListViewChangingEventArgs e)
        {
            // Only the OverFlow property moving to the custom level opens the editor; edits to
            // other properties pass through this handler unchanged.
            if (e.Item.PropertyName.Equals("OverFlow") && (e.NewText == eLevelOverFlow.custom.ToString()) && !this.open)
            {
                this.open = true;
                using (OverflowEditor editor = new OverflowEditor(this.Policy.GeneralSetting.SystemCtrl.OverflowCat))
                {
                    if (editor.ShowDialog(this) != DialogResult.OK)
                    {
                        // Setting Cancel keeps the grid's previous OverFlow value whenever the
                        // dialog closes with anything but OK.
                        e.Cancel = true;
                    }
                }
                this.open = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override eVersion FwModule
        {
            get
            {
                // The getter returns this fixed set of versions whatever value was last assigned.
                return (eVersion.V3 | eVersion.V4 | eVersion.V5 | eVersion.V5A | eVersion.V6 | eVersion.V7);
            }
            set
            {
                this.propertyGridView1.Module = (long)((int)value);
                this.propertyGridView1.UpdateGrid();
            }
        }

		private void InitializeComponent()
		{
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // propertyGridView1
            // 
            this.propertyGridView1.Name = "propertyGridView1";
            // 
            // GeneralFirewall
            // 
            this.Description = "General Settings";
            this.DockPadding.All = 3;
            this.ImageIndex = 197;
            this.Name = "GeneralFirewall";
            this.Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
            this.ResumeLayout(false);

		}
    }
}

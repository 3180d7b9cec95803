/*
 * Lets a user edit a RuleLID in a modal dialog that is opened from a property grid.
 * RuleLIDTypeEditor asks for a modal edit style and opens LidEditor through the editor service.
 * LidEditor shows the passed object in its property grid, with OK and Cancel buttons.
 * RuleLIDTypeConverter supplies the text shown for a RuleLID and builds a fresh one from any
 * input.
 */
using System;
using System.Globalization;
using System.Text;

using DalsaVio._Controls;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types {
    public sealed class LidEditor : SkyForm {
        private GroupBoxContainer groupBoxContainer1;
        private System.Windows.Forms.Panel panel1;
        private GroupBox groupBox1;
        private StaticImageList staticImageList1;
        private ButtonEx buttonExOk;
        private ButtonEx buttonExCancel;
        private PropertyGridView propertyGridView1;
        private System.ComponentModel.Container components;

        /// <summary>
        /// The rule may be null, since the type editor passes it through an as-cast.
        /// InitializeComponent must run first so that the grid exists before it gets the object.
        /// </summary>
        public LidEditor(RuleLID r) {
            InitializeComponent();
            propertyGridView1.Object = r;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs after the base load so the localized captions replace the fixed OK and Cancel texts
        /// set by the designer.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, EventArgs e) {
            base.DalsavioLoadComponent(sender, e);
            buttonExOk.Text = DalsaVio._Localization.Messages.GetString("__g_button_ok__");
            buttonExCancel.Text = DalsaVio._Localization.Messages.GetString("__g_button_cancel__");
        }

        /// <summary>
        /// The button panel docks to the bottom 30 pixels and the grid area fills the rest. OK and
        /// Cancel are also the form's accept and cancel buttons, so Enter and Escape close the
        /// dialog with those results.
        /// </summary>
        private void InitializeComponent() {
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonExOk = new DalsaVio._Controls.ButtonEx();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.propertyGridView1).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(360, 127);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.propertyGridView1;
            this.groupBox1.Controls.Add(this.propertyGridView1);
            this.groupBox1.DockPadding.All = 3;
            this.groupBox1.HeaderHeight = 0;
            this.groupBox1.ImageIndex = -1;
            this.groupBox1.Label = "";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(360, 127);
            this.groupBox1.TabIndex = 1;
            // 
            // propertyGridView1
            // 
            this.propertyGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridView1.AutoScroll = true;
            this.propertyGridView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyGridView1.ClickableHeader = false;
            this.propertyGridView1.ColumnHeaderHeight = 0;
            this.propertyGridView1.ContextMenuLine = null;
            this.propertyGridView1.ImageList = this.staticImageList1;
            this.propertyGridView1.LineColoration = DalsaVio._Controls.ListViewColoration.None;
            this.propertyGridView1.Location = new System.Drawing.Point(6, 6);
            this.propertyGridView1.Module = ((long)(-1));
            this.propertyGridView1.MultipleSelection = false;
            this.propertyGridView1.Name = "propertyGridView1";
            this.propertyGridView1.Object = null;
            this.propertyGridView1.ShowCategories = true;
            this.propertyGridView1.ShowClassHeader = true;
            this.propertyGridView1.Size = new System.Drawing.Size(348, 116);
            this.propertyGridView1.TabIndex = 0;
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageIndex = -1;
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonExOk);
            this.panel1.Controls.Add(this.buttonExCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 127);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 30);
            this.panel1.TabIndex = 1;
            // 
            // buttonExOk
            // 
            this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonExOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExOk.Location = new System.Drawing.Point(200, 4);
            this.buttonExOk.Name = "buttonExOk";
            this.buttonExOk.TabIndex = 0;
            this.buttonExOk.Text = "OK";
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExCancel.Location = new System.Drawing.Point(280, 4);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.TabIndex = 0;
            this.buttonExCancel.Text = "Cancel";
            // 
            // LidEditor
            // 
            this.AcceptButton = this.buttonExOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(360, 157);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LidEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.propertyGridView1).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    public sealed class RuleLIDTypeConverter : CustomTypeConverter {
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            // Anything that is not a RuleLID, null included, is shown as an empty string.
            RuleLID l = value as RuleLID;
            if (l == null) {
                return string.Empty;
            }
            return l.GetStringHandler();
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value) {
            // The input value is ignored, so every conversion yields a new default RuleLID.
            return new RuleLID();
        }
    }

    public sealed class RuleLIDTypeEditor : System.Drawing.Design.UITypeEditor {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value) {
            System.Windows.Forms.Design.IWindowsFormsEditorService service = (System.Windows.Forms.Design.IWindowsFormsEditorService)
                provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            using (LidEditor editor = new LidEditor(value as RuleLID)) {
                object returnValue = null;
                // On OK, the base UITypeEditor returns the incoming value unchanged. On Cancel or
                // any other result, null is returned.
                if (service.ShowDialog(editor) == System.Windows.Forms.DialogResult.OK) {
                    returnValue = base.EditValue(context, provider, value);
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Modal makes the grid offer an ellipsis button that calls EditValue.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }

        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context) {
            return base.GetPaintValueSupported(context);
        }

        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e) {
            base.PaintValue(e);
        }
    }
}

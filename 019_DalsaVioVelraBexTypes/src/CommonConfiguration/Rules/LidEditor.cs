/*
 * Fixed-size modal dialog with a property grid bound to one RuleLid, plus OK and Cancel buttons
 * that only set the dialog result. The designer sets English button captions, and these are
 * replaced with localized text when the form loads.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using System.ComponentModel;
using System.Drawing.Design;



namespace DalsaVio.VelraBex.Types.CommonConfiguration.Rules
{
	/// <summary>
	/// This editor allows to edit LogLIDs associated with an action.
	/// </summary>
	public sealed class LidEditor : SkyForm
	{
		#region Private members
		/// <summary>
		/// The panel is docked at the bottom and holds both buttons; the grid above it is anchored
		/// on all sides.
		/// </summary>
		private Panel panel1;
		private ButtonEx buttonExOk;
		private ButtonEx buttonExCancel;
		/// <summary>
		/// The grid shows the rule's log-output properties; its Object is set in the constructor.
		/// </summary>
		private PropertyGridView propertyGridView1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private readonly System.ComponentModel.Container components = null;
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public LidEditor(RuleLid ruleLid)
		{
            // The controls must exist before the grid's Object can be assigned.
            InitializeComponent();
            // The RuleLid is assigned as passed, not copied. The caller's as-cast can make it
            // null.
            propertyGridView1.Object = ruleLid;
		}
		#endregion
		#region Override OnLoad()
		/// <summary>
		/// Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Components are released only on an explicit dispose, not during finalization; the
            // base class then releases its own resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
		}

        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            // The base load logic runs first, then the designer's literal "OK" and "Cancel"
            // captions are replaced with localized strings.
            base.DalsavioLoadComponent(sender, e);
            this.buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
            this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);


        }
		#endregion
		#region Windows Forms Designer code
		/// <summary>
		/// Required method for Designer support - do not modify the contents of this 
		/// method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LidEditor));
			this.propertyGridView1 = new PropertyGridView();
			this.panel1 = new Panel();
			this.buttonExOk = new ButtonEx();
			this.buttonExCancel = new ButtonEx();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyGridView1
			// 
			this.propertyGridView1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
									| AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.propertyGridView1.AutoResizeLastColumn = false;
			this.propertyGridView1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.propertyGridView1.CanBrowseItem = null;
			this.propertyGridView1.Categories = new System.Collections.ArrayList();
			this.propertyGridView1.ColumnHeaderHeight = 0;
            this.propertyGridView1.DrawHorizontalGridLines = false;
            this.propertyGridView1.Items = new System.Collections.ArrayList();
			this.propertyGridView1.Location = new System.Drawing.Point(8, 7);
			this.propertyGridView1.Module = -1;
			this.propertyGridView1.Name = "propertyGridView1";
			this.propertyGridView1.Padding = new Padding(1);
			this.propertyGridView1.Size = new System.Drawing.Size(371, 137);
			this.propertyGridView1.TabIndex = 0;
			this.propertyGridView1.TextBoxLimit = 1024;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonExOk);
			this.panel1.Controls.Add(this.buttonExCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 150);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(385, 37);
			this.panel1.TabIndex = 1;
			// 
			// buttonExOk
			// 
			this.buttonExOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonExOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonExOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExOk.Location = new System.Drawing.Point(193, 5);
			this.buttonExOk.Name = "buttonExOk";
			this.buttonExOk.Size = new System.Drawing.Size(90, 28);
			this.buttonExOk.TabIndex = 0;
			this.buttonExOk.Text = "OK";

			// 
			// buttonExCancel
			// 
			this.buttonExCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExCancel.Location = new System.Drawing.Point(289, 5);
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.Size = new System.Drawing.Size(90, 28);
			this.buttonExCancel.TabIndex = 0;
			this.buttonExCancel.Text = "Cancel";

            

            // 
			// LidEditor
			// 
			this.AcceptButton = this.buttonExOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size(385, 187);
			this.Controls.Add(this.propertyGridView1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LidEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}

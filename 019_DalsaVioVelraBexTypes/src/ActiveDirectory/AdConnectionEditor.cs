/*
 * Dialog that shows an AdConnection in a property grid inside one group box, with OK and Cancel
 * buttons docked at the bottom. The constructor first builds the designer layout, then overwrites
 * its literal captions with localized strings, and only then binds the passed object to the grid.
 * The two buttons are the form's accept and cancel buttons and set DialogResult to OK or Cancel,
 * so Enter and Escape close the dialog with those results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio._Controls;
using Resources = DalsaVio._Resources.Shared;
using Messages = DalsaVio._Localization.Messages;

using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.ActiveDirectory
{
  public class AdConnectionEditor : SkyForm
  {
    
        #region Constructor
        public AdConnectionEditor(AdConnection options)
        {
          InitializeComponent();
          // Has to follow InitializeComponent, which creates the group box and buttons whose
          // captions this replaces.
          DalsavioLoadComponent();

          m_options = options;
          // With null options nothing is bound to the grid, but the dialog still opens.
          if (m_options != null)
          {
              this.propertyGridView1.Object = m_options;
          }
        }

        private void DalsavioLoadComponent()
        {
            groupBox1.Label = Messages.GetString("__g_rbutton_ad__", true);
            buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
        }

      #endregion

      #region Override
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
        if (disposing && components != null)
        {
          components.Dispose();
        }
        base.Dispose( disposing );
      }
    #endregion

      #region Implementation
      AdConnection m_options;
      #endregion

        /// <summary>
        /// These suppressions attach to InitializeComponent below, which sets literal captions that
        /// DalsavioLoadComponent later replaces.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)"), SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdConnectionEditor));
          this.panelButtons = new System.Windows.Forms.Panel();
          this.buttonExOk = new DalsaVio._Controls.ButtonEx();
          this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
          this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
          this.groupBox1 = new DalsaVio._Controls.GroupBox();
          this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
          this.panelButtons.SuspendLayout();
          this.groupBoxContainer1.SuspendLayout();
          this.groupBox1.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
          this.SuspendLayout();
          // 
          // panelButtons
          // 
          this.panelButtons.Controls.Add(this.buttonExOk);
          this.panelButtons.Controls.Add(this.buttonExCancel);
          this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
          this.panelButtons.Location = new System.Drawing.Point(0, 194);
          this.panelButtons.Name = "panelButtons";
          this.panelButtons.Size = new System.Drawing.Size(430, 41);
          this.panelButtons.TabIndex = 1;
          // 
          // buttonExOk
          // 
          this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.buttonExOk.DialogResult = System.Windows.Forms.DialogResult.OK;
          this.buttonExOk.Location = new System.Drawing.Point(261, 7);
          this.buttonExOk.Name = "buttonExOk";
          this.buttonExOk.Size = new System.Drawing.Size(75, 26);
          this.buttonExOk.TabIndex = 0;
          this.buttonExOk.Text = "OK";
          this.buttonExOk.UseVisualStyleBackColor = true;
          // 
          // buttonExCancel
          // 
          this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.buttonExCancel.Location = new System.Drawing.Point(342, 7);
          this.buttonExCancel.Name = "buttonExCancel";
          this.buttonExCancel.Size = new System.Drawing.Size(75, 26);
          this.buttonExCancel.TabIndex = 1;
          this.buttonExCancel.Text = "Cancel";
          this.buttonExCancel.UseVisualStyleBackColor = true;
          // 
          // groupBoxContainer1
          // 
          this.groupBoxContainer1.Controls.Add(this.groupBox1);
          this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
          this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
          this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
          this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
          this.groupBoxContainer1.Name = "groupBoxContainer1";
          this.groupBoxContainer1.Size = new System.Drawing.Size(430, 194);
          this.groupBoxContainer1.TabIndex = 0;
          // 
          // groupBox1
          // 
          this.groupBox1.Control = this.propertyGridView1;
          this.groupBox1.Controls.Add(this.propertyGridView1);
          this.groupBox1.Image = Resources.generic_network_ad;
          this.groupBox1.Label = "Active Directory";
          this.groupBox1.Location = new System.Drawing.Point(0, 0);
          this.groupBox1.Name = "groupBox1";
          this.groupBox1.Size = new System.Drawing.Size(430, 194);
          this.groupBox1.TabIndex = 0;
          // 
          // propertyGridView1
          // 
          this.propertyGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.propertyGridView1.AutoResizeLastColumn = false;
          this.propertyGridView1.BackColor = System.Drawing.SystemColors.Window;
          this.propertyGridView1.CanBrowseItem = null;
          this.propertyGridView1.Categories = new System.Collections.ArrayList();
          this.propertyGridView1.DrawHorizontalGridLines = false;
          this.propertyGridView1.Items = new System.Collections.ArrayList();
          this.propertyGridView1.Location = new System.Drawing.Point(0, 28);
          this.propertyGridView1.Module = ((long)(-1));
          this.propertyGridView1.Name = "propertyGridView1";
          this.propertyGridView1.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
          this.propertyGridView1.Size = new System.Drawing.Size(746, 222);
          this.propertyGridView1.TabIndex = 2;
          this.propertyGridView1.TextBoxLimit = 1024;
          // 
          // AdConnectionEditor
          // 
          this.AcceptButton = this.buttonExOk;
          this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
          this.CancelButton = this.buttonExCancel;
          this.ClientSize = new System.Drawing.Size(430, 235);
          this.Controls.Add(this.groupBoxContainer1);
          this.Controls.Add(this.panelButtons);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "AdConnectionEditor";
          this.ShowInTaskbar = false;
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
          this.panelButtons.ResumeLayout(false);
          this.groupBoxContainer1.ResumeLayout(false);
          this.groupBox1.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
          this.ResumeLayout(false);

      }
    #endregion

      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Panel panelButtons;
      private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
      private DalsaVio._Controls.GroupBox groupBox1;
      private DalsaVio._Controls.ButtonEx buttonExOk;
      private DalsaVio._Controls.ButtonEx buttonExCancel;
      private DalsaVio._Controls.PropertyGridView propertyGridView1;
  }
}

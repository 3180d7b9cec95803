namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
    partial class SecurityPolicyImportIdentifierDialog : global::DalsaVio._Controls.SkyForm
    {
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.SecurityPolicyImportIdentifierDialog));
            this.tableButtons = new System.Windows.Forms.TableLayoutPanel();
            this.panDuplicate = new System.Windows.Forms.Panel();
            this.panDuplicateContent = new System.Windows.Forms.Panel();
            this.lbDuplicateDesc = new System.Windows.Forms.Label();
            this.btDuplicateTitle = new System.Windows.Forms.Button();
            this.panReplace = new System.Windows.Forms.Panel();
            this.panReplaceContent = new System.Windows.Forms.Panel();
            this.lbReplaceDesc = new System.Windows.Forms.Label();
            this.btReplaceTitle = new System.Windows.Forms.Button();
            this.panKeep = new System.Windows.Forms.Panel();
            this.panKeepContent = new System.Windows.Forms.Panel();
            this.lbKeepDesc = new System.Windows.Forms.Label();
            this.btKeepTitle = new System.Windows.Forms.Button();
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.lbDescription = new System.Windows.Forms.Label();
            this.panBottom = new System.Windows.Forms.Panel();
            this.cbApplyForAll = new System.Windows.Forms.CheckBox();
            this.btCancel = new global::DalsaVio._Controls.ButtonEx();
            this.tableButtons.SuspendLayout();
            this.panDuplicate.SuspendLayout();
            this.panDuplicateContent.SuspendLayout();
            this.panReplace.SuspendLayout();
            this.panReplaceContent.SuspendLayout();
            this.panKeep.SuspendLayout();
            this.panKeepContent.SuspendLayout();
            this.tableMain.SuspendLayout();
            this.panBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableButtons
            // 
            this.tableButtons.ColumnCount = 1;
            this.tableButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableButtons.Controls.Add(this.panDuplicate, 0, 0);
            this.tableButtons.Controls.Add(this.panReplace, 0, 1);
            this.tableButtons.Controls.Add(this.panKeep, 0, 2);
            this.tableButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableButtons.Location = new System.Drawing.Point(20, 81);
            this.tableButtons.Margin = new System.Windows.Forms.Padding(20, 12, 20, 12);
            this.tableButtons.Name = "tableButtons";
            this.tableButtons.RowCount = 3;
            this.tableButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableButtons.Size = new System.Drawing.Size(436, 291);
            this.tableButtons.TabIndex = 0;
            // 
            // panDuplicate
            // 
            this.panDuplicate.Controls.Add(this.panDuplicateContent);
            this.panDuplicate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDuplicate.Location = new System.Drawing.Point(3, 3);
            this.panDuplicate.Name = "panDuplicate";
            this.panDuplicate.Size = new System.Drawing.Size(430, 91);
            this.panDuplicate.TabIndex = 5;
            // 
            // panDuplicateContent
            // 
            this.panDuplicateContent.Controls.Add(this.lbDuplicateDesc);
            this.panDuplicateContent.Controls.Add(this.btDuplicateTitle);
            this.panDuplicateContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDuplicateContent.ForeColor = System.Drawing.Color.Transparent;
            this.panDuplicateContent.Location = new System.Drawing.Point(0, 0);
            this.panDuplicateContent.Name = "panDuplicateContent";
            this.panDuplicateContent.Size = new System.Drawing.Size(430, 91);
            this.panDuplicateContent.TabIndex = 4;
            // 
            // lbDuplicateDesc
            // 
            this.lbDuplicateDesc.BackColor = System.Drawing.Color.Transparent;
            this.lbDuplicateDesc.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lbDuplicateDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbDuplicateDesc.ForeColor = global::DalsaVio._Controls.Drawing.Colors.ControlText;
            this.lbDuplicateDesc.Location = new System.Drawing.Point(0, 27);
            this.lbDuplicateDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbDuplicateDesc.Name = "lbDuplicateDesc";
            this.lbDuplicateDesc.Padding = new System.Windows.Forms.Padding(3);
            this.lbDuplicateDesc.Size = new System.Drawing.Size(430, 64);
            this.lbDuplicateDesc.TabIndex = 3;
            this.lbDuplicateDesc.Text = "Un nouvel identifiant sera créé à partir des données des ressources de la politiq" +
    "ue en cours d\'import. La politique utilisera ce nouvel identifiant.";
            // 
            // btDuplicateTitle
            // 
            this.btDuplicateTitle.AutoSize = true;
            this.btDuplicateTitle.BackColor = System.Drawing.Color.Transparent;
            this.btDuplicateTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.btDuplicateTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.btDuplicateTitle.ForeColor = global::DalsaVio._Controls.Drawing.Colors.ControlText;
            this.btDuplicateTitle.Image = global::DalsaVio._Resources.Shared.generic_action_duplicate;
            this.btDuplicateTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btDuplicateTitle.Location = new System.Drawing.Point(0, 0);
            this.btDuplicateTitle.Margin = new System.Windows.Forms.Padding(0);
            this.btDuplicateTitle.Name = "btDuplicateTitle";
            this.btDuplicateTitle.Size = new System.Drawing.Size(430, 27);
            this.btDuplicateTitle.TabIndex = 0;
            this.btDuplicateTitle.Text = "Dupliquer l\'identifiant";
            this.btDuplicateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btDuplicateTitle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btDuplicateTitle.UseVisualStyleBackColor = false;
            this.btDuplicateTitle.Click += new System.EventHandler(this.lbDuplicateTitle_Click);
            // 
            // panReplace
            // 
            this.panReplace.Controls.Add(this.panReplaceContent);
            this.panReplace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panReplace.Location = new System.Drawing.Point(3, 100);
            this.panReplace.Name = "panReplace";
            this.panReplace.Size = new System.Drawing.Size(430, 91);
            this.panReplace.TabIndex = 3;
            // 
            // panReplaceContent
            // 
            this.panReplaceContent.Controls.Add(this.lbReplaceDesc);
            this.panReplaceContent.Controls.Add(this.btReplaceTitle);
            this.panReplaceContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panReplaceContent.ForeColor = System.Drawing.Color.Transparent;
            this.panReplaceContent.Location = new System.Drawing.Point(0, 0);
            this.panReplaceContent.Name = "panReplaceContent";
            this.panReplaceContent.Size = new System.Drawing.Size(430, 91);
            this.panReplaceContent.TabIndex = 2;
            // 
            // lbReplaceDesc
            // 
            this.lbReplaceDesc.BackColor = System.Drawing.Color.Transparent;
            this.lbReplaceDesc.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbReplaceDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbReplaceDesc.ForeColor = global::DalsaVio._Controls.Drawing.Colors.ControlText;
            this.lbReplaceDesc.Location = new System.Drawing.Point(0, 27);
            this.lbReplaceDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbReplaceDesc.Name = "lbReplaceDesc";
            this.lbReplaceDesc.Padding = new System.Windows.Forms.Padding(3);
            this.lbReplaceDesc.Size = new System.Drawing.Size(430, 64);
            this.lbReplaceDesc.TabIndex = 1;
            this.lbReplaceDesc.Text = "Remplace l\'identifiant de la Console par celui contenu dans les ressources de la " +
    "politique en cours d\'import";
            // 
            // btReplaceTitle
            // 
            this.btReplaceTitle.AutoSize = true;
            this.btReplaceTitle.BackColor = System.Drawing.Color.Transparent;
            this.btReplaceTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.btReplaceTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.btReplaceTitle.ForeColor = global::DalsaVio._Controls.Drawing.Colors.ControlText;
            this.btReplaceTitle.Image = global::DalsaVio._Resources.Shared.generic_action_edit;
            this.btReplaceTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btReplaceTitle.Location = new System.Drawing.Point(0, 0);
            this.btReplaceTitle.Margin = new System.Windows.Forms.Padding(0);
            this.btReplaceTitle.Name = "btReplaceTitle";
            this.btReplaceTitle.Size = new System.Drawing.Size(430, 27);
            this.btReplaceTitle.TabIndex = 1;
            this.btReplaceTitle.Text = "Remplacer l\'identifiant";
            this.btReplaceTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btReplaceTitle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btReplaceTitle.UseVisualStyleBackColor = false;
            this.btReplaceTitle.Click += new System.EventHandler(this.lbReplaceTitle_Click);
            // 
            // panKeep
            // 
            this.panKeep.Controls.Add(this.panKeepContent);
            this.panKeep.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panKeep.Location = new System.Drawing.Point(3, 197);
            this.panKeep.Name = "panKeep";
            this.panKeep.Size = new System.Drawing.Size(430, 91);
            this.panKeep.TabIndex = 4;
            // 
            // panKeepContent
            // 
            this.panKeepContent.Controls.Add(this.lbKeepDesc);
            this.panKeepContent.Controls.Add(this.btKeepTitle);
            this.panKeepContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panKeepContent.ForeColor = System.Drawing.Color.Transparent;
            this.panKeepContent.Location = new System.Drawing.Point(0, 0);
            this.panKeepContent.Name = "panKeepContent";
            this.panKeepContent.Size = new System.Drawing.Size(430, 91);
            this.panKeepContent.TabIndex = 4;
            // 
            // lbKeepDesc
            // 
            this.lbKeepDesc.BackColor = System.Drawing.Color.Transparent;
            this.lbKeepDesc.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbKeepDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbKeepDesc.ForeColor = global::DalsaVio._Controls.Drawing.Colors.ControlText;
            this.lbKeepDesc.Location = new System.Drawing.Point(0, 27);
            this.lbKeepDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbKeepDesc.Name = "lbKeepDesc";
            this.lbKeepDesc.Padding = new System.Windows.Forms.Padding(3);
            this.lbKeepDesc.Size = new System.Drawing.Size(430, 64);
            this.lbKeepDesc.TabIndex = 3;
            this.lbKeepDesc.Text = "L\'identifiant dans la console est conservé, la politique l\'utilisera à la place d" +
    "e celui contenu dans les ressources d\'import";
            // 
            // btKeepTitle
            // 
            this.btKeepTitle.AutoSize = true;
            this.btKeepTitle.BackColor = System.Drawing.Color.Transparent;
            this.btKeepTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.btKeepTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.btKeepTitle.ForeColor = global::DalsaVio._Controls.Drawing.Colors.ControlText;
            this.btKeepTitle.Image = global::DalsaVio._Resources.Shared.generic_action_edit_ok;
            this.btKeepTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btKeepTitle.Location = new System.Drawing.Point(0, 0);
            this.btKeepTitle.Margin = new System.Windows.Forms.Padding(0);
            this.btKeepTitle.Name = "btKeepTitle";
            this.btKeepTitle.Size = new System.Drawing.Size(430, 27);
            this.btKeepTitle.TabIndex = 2;
            this.btKeepTitle.Text = "Conserver l\'identifiant";
            this.btKeepTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btKeepTitle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btKeepTitle.UseVisualStyleBackColor = false;
            this.btKeepTitle.Click += new System.EventHandler(this.lbKeepTitle_Click);
            // 
            // tableMain
            // 
            this.tableMain.ColumnCount = 1;
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableMain.Controls.Add(this.tableButtons, 0, 1);
            this.tableMain.Controls.Add(this.lbDescription, 0, 0);
            this.tableMain.Controls.Add(this.panBottom, 0, 2);
            this.tableMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableMain.Location = new System.Drawing.Point(0, 0);
            this.tableMain.Name = "tableMain";
            this.tableMain.RowCount = 3;
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 69F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableMain.Size = new System.Drawing.Size(476, 434);
            this.tableMain.TabIndex = 1;
            // 
            // lbDescription
            // 
            this.lbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbDescription.Location = new System.Drawing.Point(3, 0);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.lbDescription.Size = new System.Drawing.Size(470, 69);
            this.lbDescription.TabIndex = 1;
            this.lbDescription.Text = "Un identifiant nommé \"plop\" est déjà présent dans votre console.\r\nLe contenu des d" +
    "eux identifiants est différent.";
            this.lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panBottom
            // 
            this.panBottom.Controls.Add(this.cbApplyForAll);
            this.panBottom.Controls.Add(this.btCancel);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBottom.Location = new System.Drawing.Point(3, 387);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(470, 44);
            this.panBottom.TabIndex = 2;
            // 
            // cbApplyForAll
            // 
            this.cbApplyForAll.AutoSize = true;
            this.cbApplyForAll.Location = new System.Drawing.Point(20, 13);
            this.cbApplyForAll.Name = "cbApplyForAll";
            this.cbApplyForAll.Size = new System.Drawing.Size(237, 19);
            this.cbApplyForAll.TabIndex = 1;
            this.cbApplyForAll.Text = "Appliquer pour tous les conflits suivants";
            this.cbApplyForAll.UseVisualStyleBackColor = true;
            this.cbApplyForAll.CheckStateChanged += new System.EventHandler(this.cbApplyForAll_CheckStateChanged);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(366, 10);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(87, 27);
            this.btCancel.TabIndex = 0;
            this.btCancel.Text = "Annuler";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // SecurityPolicyImportIdentifierDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.BackColor = global::DalsaVio._Controls.Drawing.Colors.ControlLightLight;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(476, 434);
            this.ControlBox = false;
            this.Controls.Add(this.tableMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SecurityPolicyImportIdentifierDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.tableButtons.ResumeLayout(false);
            this.panDuplicate.ResumeLayout(false);
            this.panDuplicateContent.ResumeLayout(false);
            this.panDuplicateContent.PerformLayout();
            this.panReplace.ResumeLayout(false);
            this.panReplaceContent.ResumeLayout(false);
            this.panReplaceContent.PerformLayout();
            this.panKeep.ResumeLayout(false);
            this.panKeepContent.ResumeLayout(false);
            this.panKeepContent.PerformLayout();
            this.tableMain.ResumeLayout(false);
            this.panBottom.ResumeLayout(false);
            this.panBottom.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableButtons;
        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.Label lbDescription;
        private System.Windows.Forms.Panel panBottom;
        private System.Windows.Forms.CheckBox cbApplyForAll;
        private global::DalsaVio._Controls.ButtonEx btCancel;
        private System.Windows.Forms.Panel panReplace;
        private System.Windows.Forms.Label lbReplaceDesc;
        private System.Windows.Forms.Button btReplaceTitle;
        private System.Windows.Forms.Panel panReplaceContent;
        private System.Windows.Forms.Panel panKeep;
        private System.Windows.Forms.Label lbKeepDesc;
        private System.Windows.Forms.Button btKeepTitle;
        private System.Windows.Forms.Panel panDuplicate;
        private System.Windows.Forms.Label lbDuplicateDesc;
        private System.Windows.Forms.Button btDuplicateTitle;
        private System.Windows.Forms.Panel panKeepContent;
        private System.Windows.Forms.Panel panDuplicateContent;
    }
}

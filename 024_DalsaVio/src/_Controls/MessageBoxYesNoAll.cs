/*
 * Modal WinForms dialog with Yes, No, Yes to all and No to all buttons that returns an
 * ExtendedDialogResult. Callers use the static Show, which maps a MessageBoxIcon to a system icon,
 * builds the form and disposes it once ShowDialog returns. Each button's DialogResult of Yes or No
 * closes the form. Its Click handler first records in _ApplyToAll whether it was an "all" button,
 * and ShowDialog combines the two into one of four results.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DalsaVio._Types;
using DalsaVio._Localization;

namespace DalsaVio._Controls
{
    public class MessageBoxYesNoAll : Form
    {
        /// <summary>
        /// Passed as the owner to base.ShowDialog so CenterParent can place the dialog over it.
        /// </summary>
        private IWin32Window _Owner = null;
        private MessageBoxYesNoAll(IWin32Window parent, string message, string title, Icon ico)
        {
            this._Owner = parent;
            this.InitializeComponent();
            if (ico != null)
            {
                this.dialogIcon.Image = ico.ToBitmap();
            }
            this.lbMessage.Text = message;
            this.Text = title;
            // Must run after InitializeComponent, which creates the buttons whose captions are
            // replaced with localized strings.
            this.DalsaVioLoadComponent();
        }

        private void DalsaVioLoadComponent()
        {
            this.btYes.Text        = DalsaVio._Localization.Messages.GetString("yes", true);
            this.btNo.Text          = DalsaVio._Localization.Messages.GetString("no", true);
            this.btYesAll.Text    = DalsaVio._Localization.Messages.GetString("__g_bt_yes_all__", true);
            this.btNoAll.Text      = DalsaVio._Localization.Messages.GetString("__g_bt_no_all__", true);
        }
        /// <summary>
        /// Set by the button Click handlers before the form closes, then read by ShowDialog.
        /// </summary>
        private bool _ApplyToAll = false;
        public ExtendedDialogResult ShowDialog()
        {
            ExtendedDialogResult returnVal = ExtendedDialogResult.None;
            DialogResult dr = base.ShowDialog(this._Owner);
            // The "all" cases are tested first, because a plain Yes or No result alone cannot tell
            // the single and "all" buttons apart.
            if (dr == DialogResult.Yes && this._ApplyToAll)
            {
                returnVal = ExtendedDialogResult.YesToAll;
            }
            else if (dr == DialogResult.Yes)
            {
                returnVal = ExtendedDialogResult.Yes;
            }
            else if (dr == DialogResult.No && this._ApplyToAll)
            {
                returnVal = ExtendedDialogResult.NoToAll;
            }
            else
            {
                // Any other result, such as Cancel from the title-bar close box, lands here, so
                // closing the window counts as No.
                returnVal = ExtendedDialogResult.No;
            }
            return returnVal;
        }
        private void btSingle_Click(object sender, EventArgs e)
        {
            this._ApplyToAll = false;
        }
        private void btAll_Click(object sender, EventArgs e)
        {
            this._ApplyToAll = true;
        }

        #region 类方法
        public static ExtendedDialogResult Show(IWin32Window parent, string message, string title, MessageBoxIcon ico)
        {
            Icon _ico = null;
            // Information, Error, Stop and Warning share values with these cases and map the same
            // way. None leaves _ico null, so no icon image is set.
            switch (ico)
            {
                case MessageBoxIcon.Asterisk:
                    _ico = SystemIcons.Information;
                    break;
                case MessageBoxIcon.Hand:
                    _ico = SystemIcons.Error;
                    break;
                case MessageBoxIcon.Exclamation:
                    _ico = SystemIcons.Exclamation;
                    break;
                case MessageBoxIcon.Question:
                    _ico = SystemIcons.Question;
                    break;
            }
            // The using block disposes the form and its controls after the result has been read.
            using (MessageBoxYesNoAll mb = new MessageBoxYesNoAll(parent, message, title, _ico))
            {
                return mb.ShowDialog();
            }
        }
       
        #endregion

        #region 资源
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dialogIcon = new System.Windows.Forms.PictureBox();
            this.lbMessage = new System.Windows.Forms.Label();
            this.btNo = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btNoAll = new System.Windows.Forms.Button();
            this.btYesAll = new System.Windows.Forms.Button();
            this.btYes = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dialogIcon)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dialogIcon
            // 
            this.dialogIcon.InitialImage = null;
            this.dialogIcon.Location = new System.Drawing.Point(12, 22);
            this.dialogIcon.Name = "dialogIcon";
            this.dialogIcon.Size = new System.Drawing.Size(32, 32);
            this.dialogIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.dialogIcon.TabIndex = 0;
            this.dialogIcon.TabStop = false;
            // 
            // lbMessage
            // 
            this.lbMessage.AutoSize = true;
            this.lbMessage.Location = new System.Drawing.Point(50, 31);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(35, 13);
            this.lbMessage.TabIndex = 1;
            this.lbMessage.Text = "label1";
            // 
            // btNo
            // 
            this.btNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btNo.Location = new System.Drawing.Point(258, 5);
            this.btNo.Margin = new System.Windows.Forms.Padding(5);
            this.btNo.Name = "btNo";
            this.btNo.Size = new System.Drawing.Size(85, 26);
            this.btNo.TabIndex = 0;
            this.btNo.Text = "No";
            this.btNo.UseVisualStyleBackColor = true;
            this.btNo.Click += new System.EventHandler(this.btSingle_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btNoAll);
            this.flowLayoutPanel1.Controls.Add(this.btNo);
            this.flowLayoutPanel1.Controls.Add(this.btYesAll);
            this.flowLayoutPanel1.Controls.Add(this.btYes);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 7);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(443, 43);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // btNoAll
            // 
            this.btNoAll.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btNoAll.Location = new System.Drawing.Point(353, 5);
            this.btNoAll.Margin = new System.Windows.Forms.Padding(5);
            this.btNoAll.Name = "btNoAll";
            this.btNoAll.Size = new System.Drawing.Size(85, 26);
            this.btNoAll.TabIndex = 1;
            this.btNoAll.Text = "NoAll";
            this.btNoAll.UseVisualStyleBackColor = true;
            this.btNoAll.Click += new System.EventHandler(this.btAll_Click);
            // 
            // btYesAll
            // 
            this.btYesAll.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btYesAll.Location = new System.Drawing.Point(163, 5);
            this.btYesAll.Margin = new System.Windows.Forms.Padding(5);
            this.btYesAll.Name = "btYesAll";
            this.btYesAll.Size = new System.Drawing.Size(85, 26);
            this.btYesAll.TabIndex = 3;
            this.btYesAll.Text = "YesAll";
            this.btYesAll.UseVisualStyleBackColor = true;
            this.btYesAll.Click += new System.EventHandler(this.btAll_Click);
            // 
            // btYes
            // 
            this.btYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btYes.Location = new System.Drawing.Point(68, 5);
            this.btYes.Margin = new System.Windows.Forms.Padding(5);
            this.btYes.Name = "btYes";
            this.btYes.Size = new System.Drawing.Size(85, 26);
            this.btYes.TabIndex = 2;
            this.btYes.Text = "yes";
            this.btYes.UseVisualStyleBackColor = true;
            this.btYes.Click += new System.EventHandler(this.btSingle_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 89);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(443, 50);
            this.panel1.TabIndex = 4;
            // 
            // MessageBoxYesNoAll
            // 
            this.AcceptButton = this.btYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.btNo;
            this.ClientSize = new System.Drawing.Size(443, 139);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.dialogIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxYesNoAll";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MessageBoxYesNoAll";
            ((System.ComponentModel.ISupportInitialize)(this.dialogIcon)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        #endregion

        private System.Windows.Forms.PictureBox dialogIcon;
        private System.Windows.Forms.Label lbMessage;
        private System.Windows.Forms.Button btNo;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// btNoAll and btYesAll set _ApplyToAll through btAll_Click; btNo and btYes clear it
        /// through btSingle_Click.
        /// </summary>
        private System.Windows.Forms.Button btNoAll;
        private System.Windows.Forms.Button btYesAll;
        private System.Windows.Forms.Button btYes;
        private System.Windows.Forms.Panel panel1;

        #endregion
    }
}

/*
 * Shows a fixed-size modal dialog with a title label, a read-only rich-text message and a system
 * icon. The static Show creates the form, shows it modally over owner and disposes it when it
 * closes. The private ShowDialog overload fills the controls before delegating to Form.ShowDialog.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    public class RichMessageBox : Form
    {
        #region Constructor

        public RichMessageBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        private DialogResult ShowDialog(IWin32Window owner, string title, string message, MessageBoxIcon icon)
        {
            _lbTitle.Text = title;
            _tbMessage.Text = message;
            SetImage(icon);

            return base.ShowDialog(owner);
        }

        /// <summary>
        /// Hand and Stop share Error's value, Exclamation shares Warning's and Asterisk shares
        /// Information's, so those resolve to the same icons. None and any other value fall back to
        /// Information.
        /// </summary>
        private void SetImage(MessageBoxIcon icon)
        {
            Image img = null;

            switch (icon)
            {
                case MessageBoxIcon.Error:
                    img = SystemIcons.Error.ToBitmap();
                    break;

                case MessageBoxIcon.Warning:
                    img = SystemIcons.Warning.ToBitmap();
                    break;

                case MessageBoxIcon.Information:
                    img = SystemIcons.Information.ToBitmap();
                    break;

                case MessageBoxIcon.Question:
                    img = SystemIcons.Question.ToBitmap();
                    break;

                default:
                    img = SystemIcons.Information.ToBitmap();
                    break;
            }
            // The icon is drawn as the centred background of the 64-pixel box, not as its Image.
            _pbIcon.BackgroundImage = img;
        }

        #endregion
        
        #region Public static methods

        /// <summary>
        /// The result is OK when the button closes the dialog through its DialogResult, or Cancel
        /// when the window is closed any other way.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string title, string message, MessageBoxIcon icon)
        {
            using (RichMessageBox messageBox = new RichMessageBox())
            {
                return messageBox.ShowDialog(owner, title, message, icon);
            }
        }
     
        #endregion
        
        #region InitializeComponent

        private void InitializeComponent()
        {
            this._pbIcon = new System.Windows.Forms.PictureBox();
            this._lbTitle = new System.Windows.Forms.Label();
            this._tbMessage = new System.Windows.Forms.RichTextBox();
            this._btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // _pbIcon
            // 
            this._pbIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._pbIcon.Location = new System.Drawing.Point(12, 12);
            this._pbIcon.Name = "_pbIcon";
            this._pbIcon.Size = new System.Drawing.Size(64, 64);
            this._pbIcon.TabIndex = 0;
            this._pbIcon.TabStop = false;
            // 
            // _lbTitle
            // 
            this._lbTitle.AutoSize = true;
            this._lbTitle.Location = new System.Drawing.Point(82, 34);
            this._lbTitle.Name = "_lbTitle";
            this._lbTitle.Size = new System.Drawing.Size(0, 13);
            this._lbTitle.TabIndex = 1;
            // 
            // _tbMessage
            // 
            this._tbMessage.BackColor = System.Drawing.Color.White;
            this._tbMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._tbMessage.Location = new System.Drawing.Point(12, 82);
            this._tbMessage.Name = "_tbMessage";
            this._tbMessage.ReadOnly = true;
            this._tbMessage.Size = new System.Drawing.Size(361, 235);
            this._tbMessage.TabIndex = 2;
            this._tbMessage.Text = "";
            // 
            // _btnOK
            // 
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOK.Location = new System.Drawing.Point(298, 323);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(75, 23);
            this._btnOK.TabIndex = 3;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = true;
            // 
            // RichMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 353);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._tbMessage);
            this.Controls.Add(this._lbTitle);
            this.Controls.Add(this._pbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RichMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DalsaVio";
            ((System.ComponentModel.ISupportInitialize)(this._pbIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox _pbIcon;
        private System.Windows.Forms.Label _lbTitle;
        private System.Windows.Forms.RichTextBox _tbMessage;
        private System.Windows.Forms.Button _btnOK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}

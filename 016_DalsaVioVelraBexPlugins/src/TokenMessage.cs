/*
 * Dialog that collects a multi-line message of at most 250 characters. Send closes it with
 * DialogResult.OK and Cancel with DialogResult.Cancel, acting as the form's AcceptButton and
 * CancelButton, after which the caller reads Msg. The constructor first builds the controls, then
 * replaces their fixed English texts with localized strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Resources;
using System.Drawing;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed class TokenMessage : SkyForm
    {
        private ButtonEx _sendButton;
        private ButtonEx _cancelButton;
        private GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private Panel panel1;
        private TextBox _message;
        private System.ComponentModel.Container components = null;

        public TokenMessage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it writes into controls that are created
            // there.
            this.DalsavioLoadComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// _message keeps AcceptsReturn at its default, so Enter activates the Send button rather
        /// than inserting a line break.
        /// </summary>
        private void InitializeComponent()
        {
            this._sendButton = new ButtonEx();
            this._cancelButton = new ButtonEx();
            this.groupBoxContainer1 = new GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.panel1 = new Panel();
            this._message = new TextBox();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _sendButton
            // 
            this._sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._sendButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._sendButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._sendButton.Location = new System.Drawing.Point(341, 336);
            this._sendButton.Name = "_sendButton";
            this._sendButton.Size = new System.Drawing.Size(91, 29);
            this._sendButton.TabIndex = 1;
            this._sendButton.Text = "&Send";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._cancelButton.Location = new System.Drawing.Point(438, 337);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(90, 29);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "&Cancel";
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
																							  this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(530, 335);
            this.groupBoxContainer1.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.panel1;
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Image = Shared.generic_notification_circled_information;
            this.groupBox1.Label = "Send a message";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3);
            this.groupBox1.Size = new System.Drawing.Size(530, 335);
            this.groupBox1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(_message);
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) | System.Windows.Forms.AnchorStyles.Top) | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panel1.Location = new System.Drawing.Point(4, 31);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3);
            this.panel1.Size = new System.Drawing.Size(523, 302);
            this.panel1.TabIndex = 1;
            // _message
            // 
            this._message.Dock = DockStyle.Fill;
            this._message.Location = new System.Drawing.Point(3, 3);
            this._message.MaxLength = 250;
            this._message.Name = "_message";
            this._message.Size = new System.Drawing.Size(517, 296);
            this._message.TabIndex = 1;
            this._message.ScrollBars = ScrollBars.Both;
            this._message.Multiline = true;
            this._message.BorderStyle = BorderStyle.FixedSingle;
            // 
            // TokenMessage
            // 
            this.AcceptButton = this._sendButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(529, 371);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this._sendButton);
            this.Controls.Add(this._cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TokenMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Activated += new System.EventHandler(this.TokenMessage_Activated);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private void DalsavioLoadComponent()
        {
            // The second argument is passed as true for all three keys.
            _sendButton.Text = Messages.GetString("__g_button_send__", true);
            _cancelButton.Text = Messages.GetString("__g_button_cancel__", true);
            groupBox1.Label = Messages.GetString("__g_groupbox_agentmesgbox__", true);
        }

        private void TokenMessage_Activated(object sender, EventArgs e)
        {
            try
            {
                // Focus is given to the text box on every activation, so the user can type at once
                // after returning to the dialog.
                _message.Focus();
            }
            catch(Exception ex)
            {
                // A failure to focus is logged in quiet mode and does not reach the user.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Quiet, false);

            }
        }
        public string Msg
        {
            // Reads the text box live, so the value stays available after the dialog closes for as
            // long as the form is not disposed.
            get { return _message.Text; }
        }
    }
}

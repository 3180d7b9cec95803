using System.Diagnostics.CodeAnalysis;
using DalsaVio._Controls;

#pragma warning disable 1591 // missing summary

namespace DalsaVio.VelraBex.Types.AgentGroupConfiguration.Editors
{
    partial class AgentGroupIPHostDialog
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBoxEditor = new DalsaVio._Controls.GroupBox();
            this.labelDesc = new System.Windows.Forms.Label();
            this.textBoxDesc = new DalsaVio._Controls.TabTextBox();
            this.labelSubnetSep = new System.Windows.Forms.Label();
            this.labelRangeSep = new System.Windows.Forms.Label();
            this.textBoxMask = new DalsaVio._Controls.TabTextBox();
            this.textBoxRangeTo = new DalsaVio._Controls.TabTextBox();
            this.textBoxSubnet = new DalsaVio._Controls.TabTextBox();
            this.textBoxRangeFrom = new DalsaVio._Controls.TabTextBox();
            this.textBoxIP = new DalsaVio._Controls.TabTextBox();
            this.radioButtonSubnet = new System.Windows.Forms.RadioButton();
            this.radioButtonRange = new System.Windows.Forms.RadioButton();
            this.radioButtonIP = new System.Windows.Forms.RadioButton();
            this.groupBoxContainer2 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBoxHelper = new DalsaVio._Controls.GroupBox();
            this.richTextBoxHelper = new System.Windows.Forms.RichTextBox();
            this.buttonCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonOk = new DalsaVio._Controls.ButtonEx();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxEditor.SuspendLayout();
            this.groupBoxContainer2.SuspendLayout();
            this.groupBoxHelper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();

            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.GroupBoxes.AddRange(new GroupBox[] {
            this.groupBoxEditor});
            this.groupBoxContainer1.Location = new System.Drawing.Point(6, 2);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(358, 148);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBoxEditor
            // 
            this.groupBoxEditor.Anchor = System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            this.groupBoxEditor.Controls.Add(this.labelDesc);
            this.groupBoxEditor.Controls.Add(this.textBoxDesc);
            this.groupBoxEditor.Controls.Add(this.labelSubnetSep);
            this.groupBoxEditor.Controls.Add(this.labelRangeSep);
            this.groupBoxEditor.Controls.Add(this.textBoxMask);
            this.groupBoxEditor.Controls.Add(this.textBoxRangeTo);
            this.groupBoxEditor.Controls.Add(this.textBoxSubnet);
            this.groupBoxEditor.Controls.Add(this.textBoxRangeFrom);
            this.groupBoxEditor.Controls.Add(this.textBoxIP);
            this.groupBoxEditor.Controls.Add(this.radioButtonSubnet);
            this.groupBoxEditor.Controls.Add(this.radioButtonRange);
            this.groupBoxEditor.Controls.Add(this.radioButtonIP);
            this.groupBoxEditor.Image = global::DalsaVio._Resources.Shared.generic_network_network_large;
            this.groupBoxEditor.Label = "Editor";
            this.groupBoxEditor.Location = new System.Drawing.Point(0, 0);
            this.groupBoxEditor.Name = "groupBoxEditor";
            this.groupBoxEditor.Size = new System.Drawing.Size(358, 148);
            this.groupBoxEditor.TabIndex = 1;
            this.groupBoxEditor.TabStop = false;
            // 
            // labelDesc
            // 
            this.labelDesc.AutoSize = true;
            this.labelDesc.Location = new System.Drawing.Point(14, 124);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(73, 15);
            this.labelDesc.TabIndex = 11;
            this.labelDesc.Text = "Description :";
            // 
            // textBoxDesc
            // 
            this.textBoxDesc.AcceptsTab = true;
            this.textBoxDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDesc.Location = new System.Drawing.Point(114, 122);
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.Size = new System.Drawing.Size(221, 23);
            this.textBoxDesc.TabIndex = 6;
            this.textBoxDesc.TabPressed += new System.EventHandler(this.textBoxDesc_TabPressed);
            this.textBoxDesc.Enter += new System.EventHandler(this.textBoxDesc_Enter);
            this.textBoxDesc.Leave += new System.EventHandler(this.textBoxDesc_Leave);
            // 
            // labelSubnetSep
            // 
            this.labelSubnetSep.AutoSize = true;
            this.labelSubnetSep.Location = new System.Drawing.Point(219, 99);
            this.labelSubnetSep.Name = "labelSubnetSep";
            this.labelSubnetSep.Size = new System.Drawing.Size(12, 15);
            this.labelSubnetSep.TabIndex = 9;
            this.labelSubnetSep.Text = "/";
            // 
            // labelRangeSep
            // 
            this.labelRangeSep.AutoSize = true;
            this.labelRangeSep.Location = new System.Drawing.Point(219, 69);
            this.labelRangeSep.Name = "labelRangeSep";
            this.labelRangeSep.Size = new System.Drawing.Size(12, 15);
            this.labelRangeSep.TabIndex = 8;
            this.labelRangeSep.Text = "-";
            // 
            // textBoxMask
            // 
            this.textBoxMask.AcceptsTab = true;
            this.textBoxMask.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMask.Location = new System.Drawing.Point(235, 94);
            this.textBoxMask.Name = "textBoxMask";
            this.textBoxMask.Size = new System.Drawing.Size(100, 23);
            this.textBoxMask.TabIndex = 5;
            this.textBoxMask.TabPressed += new System.EventHandler(this.textBoxMask_TabPressed);
            this.textBoxMask.TextChanged += new System.EventHandler(this.textBoxSubnet_TextChanged);
            this.textBoxMask.Enter += new System.EventHandler(this.textBoxMask_Enter);
            this.textBoxMask.Leave += new System.EventHandler(this.textBoxMask_Leave);
            // 
            // textBoxRangeTo
            // 
            this.textBoxRangeTo.AcceptsTab = true;
            this.textBoxRangeTo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxRangeTo.Location = new System.Drawing.Point(235, 66);
            this.textBoxRangeTo.Name = "textBoxRangeTo";
            this.textBoxRangeTo.Size = new System.Drawing.Size(100, 23);
            this.textBoxRangeTo.TabIndex = 3;
            this.textBoxRangeTo.TabPressed += new System.EventHandler(this.textBoxRangeTo_TabPressed);
            this.textBoxRangeTo.TextChanged += new System.EventHandler(this.textBoxRange_TextChanged);
            this.textBoxRangeTo.Enter += new System.EventHandler(this.textBoxRangeTo_Enter);
            this.textBoxRangeTo.Leave += new System.EventHandler(this.textBoxRangeTo_Leave);
            // 
            // textBoxSubnet
            // 
            this.textBoxSubnet.AcceptsTab = true;
            this.textBoxSubnet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSubnet.Location = new System.Drawing.Point(114, 94);
            this.textBoxSubnet.Name = "textBoxSubnet";
            this.textBoxSubnet.Size = new System.Drawing.Size(100, 23);
            this.textBoxSubnet.TabIndex = 4;
            this.textBoxSubnet.TabPressed += new System.EventHandler(this.textBoxSubnet_TabPressed);
            this.textBoxSubnet.TextChanged += new System.EventHandler(this.textBoxSubnet_TextChanged);
            this.textBoxSubnet.Enter += new System.EventHandler(this.textBoxSubnet_Enter);
            this.textBoxSubnet.Leave += new System.EventHandler(this.textBoxSubnet_Leave);
            // 
            // textBoxRangeFrom
            // 
            this.textBoxRangeFrom.AcceptsTab = true;
            this.textBoxRangeFrom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxRangeFrom.Location = new System.Drawing.Point(114, 66);
            this.textBoxRangeFrom.Name = "textBoxRangeFrom";
            this.textBoxRangeFrom.Size = new System.Drawing.Size(100, 23);
            this.textBoxRangeFrom.TabIndex = 2;
            this.textBoxRangeFrom.TabPressed += new System.EventHandler(this.textBoxRangeFrom_TabPressed);
            this.textBoxRangeFrom.TextChanged += new System.EventHandler(this.textBoxRange_TextChanged);
            this.textBoxRangeFrom.Enter += new System.EventHandler(this.textBoxRangeFrom_Enter);
            this.textBoxRangeFrom.Leave += new System.EventHandler(this.textBoxRangeFrom_Leave);
            // 
            // textBoxIP
            // 
            this.textBoxIP.AcceptsTab = true;
            this.textBoxIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxIP.Location = new System.Drawing.Point(114, 38);
            this.textBoxIP.Name = "textBoxIP";
            this.textBoxIP.Size = new System.Drawing.Size(221, 23);
            this.textBoxIP.TabIndex = 1;
            this.textBoxIP.TabPressed += new System.EventHandler(this.textBoxIP_TabPressed);
            this.textBoxIP.TextChanged += new System.EventHandler(this.textBoxIP_TextChanged);
            this.textBoxIP.Enter += new System.EventHandler(this.textBoxIP_Enter);
            this.textBoxIP.Leave += new System.EventHandler(this.textBoxIP_Leave);
            // 
            // radioButtonSubnet
            // 
            this.radioButtonSubnet.AutoSize = true;
            this.radioButtonSubnet.Location = new System.Drawing.Point(17, 97);
            this.radioButtonSubnet.Name = "radioButtonSubnet";
            this.radioButtonSubnet.Size = new System.Drawing.Size(62, 19);
            this.radioButtonSubnet.TabIndex = 2;
            this.radioButtonSubnet.Text = "Subnet";
            this.radioButtonSubnet.UseVisualStyleBackColor = true;
            this.radioButtonSubnet.CheckedChanged += new System.EventHandler(this.radioButtonSubnet_CheckedChanged);
            // 
            // radioButtonRange
            // 
            this.radioButtonRange.AutoSize = true;
            this.radioButtonRange.Location = new System.Drawing.Point(17, 67);
            this.radioButtonRange.Name = "radioButtonRange";
            this.radioButtonRange.Size = new System.Drawing.Size(58, 19);
            this.radioButtonRange.TabIndex = 1;
            this.radioButtonRange.Text = "Range";
            this.radioButtonRange.UseVisualStyleBackColor = true;
            this.radioButtonRange.CheckedChanged += new System.EventHandler(this.radioButtonRange_CheckedChanged);
            // 
            // radioButtonIP
            // 
            this.radioButtonIP.AutoSize = true;
            this.radioButtonIP.Location = new System.Drawing.Point(17, 38);
            this.radioButtonIP.Name = "radioButtonIP";
            this.radioButtonIP.Size = new System.Drawing.Size(35, 19);
            this.radioButtonIP.TabIndex = 0;
            this.radioButtonIP.Text = "IP";
            this.radioButtonIP.UseVisualStyleBackColor = true;
            this.radioButtonIP.CheckedChanged += new System.EventHandler(this.radioButtonIP_CheckedChanged);
            // 
            // groupBoxContainer2
            // 
            this.groupBoxContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxContainer2.Controls.Add(this.groupBoxHelper);
            this.groupBoxContainer2.GroupBoxes.AddRange(new GroupBox[] {
            this.groupBoxHelper});
            this.groupBoxContainer2.Location = new System.Drawing.Point(0, 156);
            this.groupBoxContainer2.Name = "groupBoxContainer2";
            this.groupBoxContainer2.Size = new System.Drawing.Size(353, 121);
            this.groupBoxContainer2.TabIndex = 1;
            this.groupBoxContainer2.Text = "groupBoxContainer2";
            // 
            // groupBoxHelper
            // 
            this.groupBoxHelper.Control = this.richTextBoxHelper;
            this.groupBoxHelper.Controls.Add(this.richTextBoxHelper);
            this.groupBoxHelper.Image = global::DalsaVio._Resources.Shared.generic_notification_circled_information;
            this.groupBoxHelper.Label = "Help";
            this.groupBoxHelper.Location = new System.Drawing.Point(0, 0);
            this.groupBoxHelper.Name = "groupBoxHelper";
            this.groupBoxHelper.Size = new System.Drawing.Size(353, 121);
            this.groupBoxHelper.TabIndex = 0;
            this.groupBoxHelper.TabStop = false;
            // 
            // richTextBoxHelper
            // 
            this.richTextBoxHelper.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBoxHelper.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxHelper.Location = new System.Drawing.Point(9, 33);
            this.richTextBoxHelper.Name = "richTextBoxHelper";
            this.richTextBoxHelper.ReadOnly = true;
            this.richTextBoxHelper.Size = new System.Drawing.Size(339, 91);
            this.richTextBoxHelper.TabIndex = 0;
            this.richTextBoxHelper.TabStop = false;
            this.richTextBoxHelper.Text = "";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(268, 283);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(187, 283);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 7;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // AgentGroupIPHostDialog
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(355, 318);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxContainer2);
            this.Controls.Add(this.groupBoxEditor);
            this.Controls.Add(this.groupBoxContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AgentGroupIPHostDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBoxEditor.ResumeLayout(false);
            this.groupBoxEditor.PerformLayout();
            this.groupBoxContainer2.ResumeLayout(false);
            this.groupBoxHelper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * A read-only summary page that shows values collected by earlier pages from the static
 * Configuration: the target addresses, host count, agent type and server address. ShowForm
 * rebuilds every value label each time the page appears, so later changes to Configuration show on
 * the next visit. ShowForm also sets _valid, which ComputeAction uses to choose between Next and
 * Stay.
 */
using System.Windows.Forms;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Controls;
using System;

namespace pelvoTro.Forms
{
    public class FormValidation : WizardControl
    {
        #region Construction
        public FormValidation()
        {
            this.InitializeComponent();
            this.BackColor = Colors.Control;
            this.Text = Localization.Instance.GetString("_srdeployment_formValidation_title");
            this.labelValidationTitle.Text = Localization.Instance.GetString("_wizard_title");
            this.labelValidationDesc.Text = Localization.Instance.GetString("_srdeployment_validation_desc");
            this.labelValidationDesc.Text = Localization.Instance.GetString("_srdeployment_validation_desc");
            this.labelIpRangeLbl.Text = Localization.Instance.GetString("ip_addrs");
            this.labelNbHostLbl.Text = Localization.Instance.GetString("_nb_host_lbl");
            this.labelAgentTypeLbl.Text = Localization.Instance.GetString("_agent_type_lbl");
            this.labelServerAddr.Text = Localization.Instance.GetString("_server_address_lbl");
        }

        #endregion
        #region Event Handlers
        #endregion
        private void FormValidation_VisibleChanged(object sender, EventArgs e)
        {
        }

        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            if (this._valid)
            {
                return eWizardAction.Next;
            }
            return eWizardAction.Stay;
        }

        #region WizardControl

        protected override void HideForm(object sender, WizardFormArgs args)
        {
        }

        protected override void InitializeCallback()
        {
        }

        /// <summary>
        /// _valid is assigned only here and always to true, so once the page has been shown
        /// ComputeAction returns Next.
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            this.labelValidationTitle.Focus();
            this._valid = true;
            string ipList = string.Empty;
            // A zero IpStart selects the explicit address list instead of a range; the list is
            // shortened to at most four entries joined by " - ".
            if (Configuration.IpStart == 0)
            {
                // The loop bound is the smaller of the list count and 4; for example, with ten
                // addresses only the first four are appended.
                for (int i = 0; i < (Configuration.IpAddresses.Count >= 4 ? 4 : Configuration.IpAddresses.Count); i++)
                {
                    ipList += Configuration.IpAddresses[i] + " - ";
                }
                // Drops the trailing " - " left by the loop; e.g. "a - b - " becomes "a - b ". An
                // empty list leaves the string empty.
                if (ipList.Length > 0)
                {
                    ipList = ipList.Remove(ipList.LastIndexOf('-'));
                }
                // Five addresses a to e give "a - b - c - d " after the trim, then "a - b - c - d
                // ..." here. With four or fewer addresses, no ellipsis is added.
                if (Configuration.IpAddresses.Count > 4)
                {
                    ipList += " ...";
                }
            }
            // A positive IpStart shows the range from IpStart to IpEnd, each cast to int and
            // turned into address text by IPIntToString. Otherwise the list built above is shown,
            // which is empty when it was never filled.
            this.labelIpRangeValue.Text = Configuration.IpStart > 0 ? string.Format(Localization.Instance.GetString("_ip_range_value"), DalsaVio._Utils.NetworkUtils.IPIntToString((int)Configuration.IpStart), DalsaVio._Utils.NetworkUtils.IPIntToString((int)Configuration.IpEnd)) : ipList;
            // "N0" formats with group separators and no decimals for the current culture; for
            // example, 1234 shows as "1,234" under an English culture.
            this.labelNbHostValue.Text = string.Format(Localization.Instance.GetString("_nb_host_value"), Configuration.NumberOfIp.ToString("N0"));
            this.labelServerAddressValue.Text = Configuration.ServerAddress;
            this.labelAgentTypeValue.Text = Configuration.AgentType;
        }
        #endregion
        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Member variables
        /// <summary>
        /// Set by ShowForm and read by ComputeAction; false until the page has been shown once.
        /// </summary>
        private bool _valid;
        #endregion
        #region Private variables
        private System.ComponentModel.IContainer components;
        private Label labelValidationTitle;
        private Label labelValidationDesc;
        private Label labelNbHostLbl;
        private Label labelNbHostValue;
        private Label labelAgentTypeLbl;
        private Label labelAgentTypeValue;
        private Label labelIpRangeLbl;
        private Label labelIpRangeValue;
        private Label labelServerAddressValue;
        private Label labelServerAddr;
        #region Designer generated code
        /// <summary>
        /// The Text values here are localization keys. The constructor replaces the static labels,
        /// and ShowForm fills in the value labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelValidationTitle = new System.Windows.Forms.Label();
            this.labelValidationDesc = new System.Windows.Forms.Label();
            this.labelNbHostLbl = new System.Windows.Forms.Label();
            this.labelNbHostValue = new System.Windows.Forms.Label();
            this.labelAgentTypeLbl = new System.Windows.Forms.Label();
            this.labelAgentTypeValue = new System.Windows.Forms.Label();
            this.labelIpRangeLbl = new System.Windows.Forms.Label();
            this.labelIpRangeValue = new System.Windows.Forms.Label();
            this.labelServerAddressValue = new System.Windows.Forms.Label();
            this.labelServerAddr = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelValidationTitle
            // 
            this.labelValidationTitle.AutoSize = true;
            this.labelValidationTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelValidationTitle.Location = new System.Drawing.Point(12, 9);
            this.labelValidationTitle.Name = "labelValidationTitle";
            this.labelValidationTitle.Size = new System.Drawing.Size(110, 20);
            this.labelValidationTitle.TabIndex = 0;
            this.labelValidationTitle.Text = "_wizard_title";
            // 
            // labelValidationDesc
            // 
            this.labelValidationDesc.Location = new System.Drawing.Point(12, 42);
            this.labelValidationDesc.Name = "labelValidationDesc";
            this.labelValidationDesc.Size = new System.Drawing.Size(448, 43);
            this.labelValidationDesc.TabIndex = 1;
            this.labelValidationDesc.Text = "_srdeployment_validation_desc";
            // 
            // labelNbHostLbl
            // 
            this.labelNbHostLbl.AutoSize = true;
            this.labelNbHostLbl.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNbHostLbl.Location = new System.Drawing.Point(30, 139);
            this.labelNbHostLbl.Name = "labelNbHostLbl";
            this.labelNbHostLbl.Size = new System.Drawing.Size(79, 13);
            this.labelNbHostLbl.TabIndex = 2;
            this.labelNbHostLbl.Text = "_nb_host_lbl";
            // 
            // labelNbHostValue
            // 
            this.labelNbHostValue.AutoSize = true;
            this.labelNbHostValue.Location = new System.Drawing.Point(58, 163);
            this.labelNbHostValue.Name = "labelNbHostValue";
            this.labelNbHostValue.Size = new System.Drawing.Size(83, 13);
            this.labelNbHostValue.TabIndex = 3;
            this.labelNbHostValue.Text = "_nb_host_value";
            // 
            // labelAgentTypeLbl
            // 
            this.labelAgentTypeLbl.AutoSize = true;
            this.labelAgentTypeLbl.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAgentTypeLbl.Location = new System.Drawing.Point(30, 187);
            this.labelAgentTypeLbl.Name = "labelAgentTypeLbl";
            this.labelAgentTypeLbl.Size = new System.Drawing.Size(97, 13);
            this.labelAgentTypeLbl.TabIndex = 4;
            this.labelAgentTypeLbl.Text = "_agent_type_lbl";
            // 
            // labelAgentTypeValue
            // 
            this.labelAgentTypeValue.Location = new System.Drawing.Point(58, 211);
            this.labelAgentTypeValue.Name = "labelAgentTypeValue";
            this.labelAgentTypeValue.Size = new System.Drawing.Size(402, 39);
            this.labelAgentTypeValue.TabIndex = 5;
            this.labelAgentTypeValue.Text = "_agent_type_value";
            // 
            // labelIpRangeLbl
            // 
            this.labelIpRangeLbl.AutoSize = true;
            this.labelIpRangeLbl.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelIpRangeLbl.Location = new System.Drawing.Point(30, 91);
            this.labelIpRangeLbl.Name = "labelIpRangeLbl";
            this.labelIpRangeLbl.Size = new System.Drawing.Size(83, 13);
            this.labelIpRangeLbl.TabIndex = 7;
            this.labelIpRangeLbl.Text = "_ip_range_lbl";
            // 
            // labelIpRangeValue
            // 
            this.labelIpRangeValue.AutoSize = true;
            this.labelIpRangeValue.Location = new System.Drawing.Point(58, 115);
            this.labelIpRangeValue.Name = "labelIpRangeValue";
            this.labelIpRangeValue.Size = new System.Drawing.Size(86, 13);
            this.labelIpRangeValue.TabIndex = 8;
            this.labelIpRangeValue.Text = "_ip_range_value";
            // 
            // labelServerAddressValue
            // 
            this.labelServerAddressValue.AutoSize = true;
            this.labelServerAddressValue.Location = new System.Drawing.Point(58, 280);
            this.labelServerAddressValue.Name = "labelServerAddressValue";
            this.labelServerAddressValue.Size = new System.Drawing.Size(117, 13);
            this.labelServerAddressValue.TabIndex = 10;
            this.labelServerAddressValue.Text = "_server_address_value";
            // 
            // labelServerAddr
            // 
            this.labelServerAddr.AutoSize = true;
            this.labelServerAddr.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelServerAddr.Location = new System.Drawing.Point(30, 256);
            this.labelServerAddr.Name = "labelServerAddr";
            this.labelServerAddr.Size = new System.Drawing.Size(120, 13);
            this.labelServerAddr.TabIndex = 9;
            this.labelServerAddr.Text = "_server_address_lbl";
            // 
            // FormValidation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(472, 309);
            this.Controls.Add(this.labelServerAddressValue);
            this.Controls.Add(this.labelServerAddr);
            this.Controls.Add(this.labelIpRangeValue);
            this.Controls.Add(this.labelIpRangeLbl);
            this.Controls.Add(this.labelAgentTypeValue);
            this.Controls.Add(this.labelAgentTypeLbl);
            this.Controls.Add(this.labelNbHostValue);
            this.Controls.Add(this.labelNbHostLbl);
            this.Controls.Add(this.labelValidationDesc);
            this.Controls.Add(this.labelValidationTitle);
            this.Name = "FormValidation";
            this.Text = "FormValidation";
            this.VisibleChanged += new System.EventHandler(this.FormValidation_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }

}

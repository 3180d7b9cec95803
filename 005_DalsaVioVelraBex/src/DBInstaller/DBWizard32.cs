/*
 * A wizard page where the user picks a database operation (backup, restore, update or purge) and
 * its settings, and the choices are kept in the shared DbWizardData.Instance singleton. The radio
 * buttons set the operation flags and show the purge options group only for purge. The period
 * combo and the count box together set the purge cutoff date in the date picker through
 * UpdateDateTimePicker. When the wizard shows the page, ShowForm turns Update on or off by SQL
 * version. When it leaves the page, HideForm copies the path, purge categories and cutoff date
 * into the singleton, and ComputeAction decides whether the wizard may move on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Forms;
using DalsaVio._Localization;
using System.Globalization;

namespace DalsaVio.VelraBex.DBInstaller
{
	public class DBWizard32 : BaseForm
	{
        private ButtonEx button_Browse;
        private System.Windows.Forms.TextBox textBox_Path;
        private System.Windows.Forms.Label label_Path;
        private System.Windows.Forms.RadioButton radioButton_Backup;
        private System.Windows.Forms.RadioButton radioButton_Restore;
        private System.Windows.Forms.Label lpOperation;
        private System.Windows.Forms.RadioButton radioButton_Update;
        private System.Windows.Forms.RadioButton radioButton_Purge;
        private Label labelOlderThan;
        private TextBox textBoxCount;
        private ComboBox comboBoxPeriod;
        private DateTimePicker dateTimePickerCustom;
        private CheckBox checkBoxSystem;
        private CheckBox checkBoxNetwork;
        private CheckBox checkBoxDevice;
        private CheckBox checkBoxSoftware;
        private System.Windows.Forms.GroupBox groupBoxPurge;
        /// <summary>
        /// Its order must match the five period items added to comboBoxPeriod in
        /// DalsavioLoadComponent, because SelectedIndex is cast straight to this enum.
        /// </summary>
        private enum ePeriodIndex
        {
            Day,
            Week,
            Month,
            Year,
            Custom
        }

        /// <summary>
        /// Gives the number of days in each period, matched to ePeriodIndex by member name. Custom
        /// is 0, so a custom period adds no days from the count.
        /// </summary>
        private enum ePeriodSize
        {
            Day = 1,
            Week = 7,
            Month = 30,
            Year = 365,
            Custom = 0
        }
        private System.Windows.Forms.Panel panelUpdate;
        private CheckBox checkBoxAgents;
        private System.ComponentModel.Container components = null;

		public DBWizard32(string label) : base(label)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            DalsavioLoadComponent();

			// Backup is the default operation. This constructor does not reset DoPurge.
			DbWizardData.Instance.DoBackup = true;

			DbWizardData.Instance.DoUpdate = false;
			DbWizardData.Instance.backupMainPath = string.Empty;

			// Checking the Update radio fires radioButton1_CheckedChanged, which sets every flag
			// again from the radio states.
			if (SelectForm.DatabaseOperation == CommandLineOperation.DatabaseUpdate)
			{
				DbWizardData.Instance.DoUpdate = true;
                DbWizardData.Instance.DoBackup = false;
				this.radioButton_Update.Checked = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.button_Browse = new DalsaVio._Controls.ButtonEx();
            this.textBox_Path = new System.Windows.Forms.TextBox();
            this.label_Path = new System.Windows.Forms.Label();
            this.radioButton_Backup = new System.Windows.Forms.RadioButton();
            this.radioButton_Restore = new System.Windows.Forms.RadioButton();
            this.lpOperation = new System.Windows.Forms.Label();
            this.radioButton_Update = new System.Windows.Forms.RadioButton();
            this.radioButton_Purge = new System.Windows.Forms.RadioButton();
            this.labelOlderThan = new System.Windows.Forms.Label();
            this.textBoxCount = new System.Windows.Forms.TextBox();
            this.comboBoxPeriod = new System.Windows.Forms.ComboBox();
            this.dateTimePickerCustom = new System.Windows.Forms.DateTimePicker();
            this.checkBoxSystem = new System.Windows.Forms.CheckBox();
            this.checkBoxNetwork = new System.Windows.Forms.CheckBox();
            this.checkBoxDevice = new System.Windows.Forms.CheckBox();
            this.checkBoxSoftware = new System.Windows.Forms.CheckBox();
            this.groupBoxPurge = new System.Windows.Forms.GroupBox();
            this.checkBoxAgents = new System.Windows.Forms.CheckBox();
            this.panelUpdate = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.groupBoxPurge.SuspendLayout();
            this.panelUpdate.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_Browse
            // 
            this.button_Browse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button_Browse.Location = new System.Drawing.Point(458, 13);
            this.button_Browse.Name = "button_Browse";
            this.button_Browse.Size = new System.Drawing.Size(27, 25);
            this.button_Browse.TabIndex = 9;
            this.button_Browse.Text = "...";
            this.button_Browse.Click += new System.EventHandler(this.buttonEx1_Click);
            // 
            // textBox_Path
            // 
            this.textBox_Path.Location = new System.Drawing.Point(153, 14);
            this.textBox_Path.Name = "textBox_Path";
            this.textBox_Path.Size = new System.Drawing.Size(300, 23);
            this.textBox_Path.TabIndex = 8;
            // 
            // label_Path
            // 
            this.label_Path.AutoSize = true;
            this.label_Path.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_Path.Location = new System.Drawing.Point(7, 18);
            this.label_Path.Name = "label_Path";
            this.label_Path.Size = new System.Drawing.Size(95, 15);
            this.label_Path.TabIndex = 7;
            this.label_Path.Text = "Backup file path:";
            // 
            // radioButton_Backup
            // 
            this.radioButton_Backup.Enabled = false;
            this.radioButton_Backup.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_Backup.Location = new System.Drawing.Point(136, 104);
            this.radioButton_Backup.Name = "radioButton_Backup";
            this.radioButton_Backup.Size = new System.Drawing.Size(160, 24);
            this.radioButton_Backup.TabIndex = 3;
            this.radioButton_Backup.Text = "Backup";
            this.radioButton_Backup.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton_Restore
            // 
            this.radioButton_Restore.Enabled = false;
            this.radioButton_Restore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_Restore.Location = new System.Drawing.Point(136, 128);
            this.radioButton_Restore.Name = "radioButton_Restore";
            this.radioButton_Restore.Size = new System.Drawing.Size(160, 24);
            this.radioButton_Restore.TabIndex = 4;
            this.radioButton_Restore.Text = "Restore";
            this.radioButton_Restore.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // lpOperation
            // 
            this.lpOperation.AutoSize = true;
            this.lpOperation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lpOperation.Location = new System.Drawing.Point(24, 108);
            this.lpOperation.Name = "lpOperation";
            this.lpOperation.Size = new System.Drawing.Size(89, 15);
            this.lpOperation.TabIndex = 2;
            this.lpOperation.Text = "Operation type:";
            // 
            // radioButton_Update
            // 
            this.radioButton_Update.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_Update.Location = new System.Drawing.Point(136, 152);
            this.radioButton_Update.Name = "radioButton_Update";
            this.radioButton_Update.Size = new System.Drawing.Size(160, 24);
            this.radioButton_Update.TabIndex = 5;
            this.radioButton_Update.Text = "Update";
            this.radioButton_Update.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton_Purge
            // 
            this.radioButton_Purge.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_Purge.Location = new System.Drawing.Point(136, 176);
            this.radioButton_Purge.Name = "radioButton_Purge";
            this.radioButton_Purge.Size = new System.Drawing.Size(160, 24);
            this.radioButton_Purge.TabIndex = 6;
            this.radioButton_Purge.Text = "Purge";
            this.radioButton_Purge.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // labelOlderThan
            // 
            this.labelOlderThan.AutoSize = true;
            this.labelOlderThan.Location = new System.Drawing.Point(12, 27);
            this.labelOlderThan.Name = "labelOlderThan";
            this.labelOlderThan.Size = new System.Drawing.Size(63, 15);
            this.labelOlderThan.TabIndex = 0;
            this.labelOlderThan.Text = "Older than";
            // 
            // textBoxCount
            // 
            this.textBoxCount.Location = new System.Drawing.Point(123, 24);
            this.textBoxCount.MaxLength = 3;
            this.textBoxCount.Name = "textBoxCount";
            this.textBoxCount.Size = new System.Drawing.Size(34, 23);
            this.textBoxCount.TabIndex = 1;
            this.textBoxCount.Text = "1";
            this.textBoxCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxCount.TextChanged += new System.EventHandler(this.textBoxCount_TextChanged);
            this.textBoxCount.Validated += new System.EventHandler(this.textBoxCount_Validated);
            // 
            // comboBoxPeriod
            // 
            this.comboBoxPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPeriod.Location = new System.Drawing.Point(165, 24);
            this.comboBoxPeriod.Name = "comboBoxPeriod";
            this.comboBoxPeriod.Size = new System.Drawing.Size(96, 23);
            this.comboBoxPeriod.TabIndex = 2;
            this.comboBoxPeriod.SelectedIndexChanged += new System.EventHandler(this.comboBoxPeriod_SelectedIndexChanged);
            // 
            // dateTimePickerCustom
            // 
            this.dateTimePickerCustom.CustomFormat = "";
            this.dateTimePickerCustom.Location = new System.Drawing.Point(269, 24);
            this.dateTimePickerCustom.MinDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.dateTimePickerCustom.Name = "dateTimePickerCustom";
            this.dateTimePickerCustom.Size = new System.Drawing.Size(215, 23);
            this.dateTimePickerCustom.TabIndex = 3;
            // 
            // checkBoxSystem
            // 
            this.checkBoxSystem.AutoSize = true;
            this.checkBoxSystem.Checked = true;
            this.checkBoxSystem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSystem.Location = new System.Drawing.Point(15, 60);
            this.checkBoxSystem.Name = "checkBoxSystem";
            this.checkBoxSystem.Size = new System.Drawing.Size(64, 19);
            this.checkBoxSystem.TabIndex = 4;
            this.checkBoxSystem.Text = "System";
            // 
            // checkBoxNetwork
            // 
            this.checkBoxNetwork.AutoSize = true;
            this.checkBoxNetwork.Checked = true;
            this.checkBoxNetwork.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxNetwork.Location = new System.Drawing.Point(15, 85);
            this.checkBoxNetwork.Name = "checkBoxNetwork";
            this.checkBoxNetwork.Size = new System.Drawing.Size(71, 19);
            this.checkBoxNetwork.TabIndex = 5;
            this.checkBoxNetwork.Text = "Network";
            // 
            // checkBoxDevice
            // 
            this.checkBoxDevice.AutoSize = true;
            this.checkBoxDevice.Checked = true;
            this.checkBoxDevice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDevice.Location = new System.Drawing.Point(123, 60);
            this.checkBoxDevice.Name = "checkBoxDevice";
            this.checkBoxDevice.Size = new System.Drawing.Size(61, 19);
            this.checkBoxDevice.TabIndex = 6;
            this.checkBoxDevice.Text = "Device";
            // 
            // checkBoxSoftware
            // 
            this.checkBoxSoftware.AutoSize = true;
            this.checkBoxSoftware.Checked = true;
            this.checkBoxSoftware.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSoftware.Location = new System.Drawing.Point(123, 85);
            this.checkBoxSoftware.Name = "checkBoxSoftware";
            this.checkBoxSoftware.Size = new System.Drawing.Size(72, 19);
            this.checkBoxSoftware.TabIndex = 7;
            this.checkBoxSoftware.Text = "Software";
            // 
            // groupBoxPurge
            // 
            this.groupBoxPurge.Controls.Add(this.checkBoxAgents);
            this.groupBoxPurge.Controls.Add(this.checkBoxSoftware);
            this.groupBoxPurge.Controls.Add(this.checkBoxDevice);
            this.groupBoxPurge.Controls.Add(this.checkBoxNetwork);
            this.groupBoxPurge.Controls.Add(this.checkBoxSystem);
            this.groupBoxPurge.Controls.Add(this.dateTimePickerCustom);
            this.groupBoxPurge.Controls.Add(this.comboBoxPeriod);
            this.groupBoxPurge.Controls.Add(this.textBoxCount);
            this.groupBoxPurge.Controls.Add(this.labelOlderThan);
            this.groupBoxPurge.Location = new System.Drawing.Point(17, 206);
            this.groupBoxPurge.Name = "groupBoxPurge";
            this.groupBoxPurge.Size = new System.Drawing.Size(501, 117);
            this.groupBoxPurge.TabIndex = 10;
            this.groupBoxPurge.TabStop = false;
            this.groupBoxPurge.Text = "Purge Log";
            this.groupBoxPurge.Visible = false;
            // 
            // checkBoxAgents
            // 
            this.checkBoxAgents.AutoSize = true;
            this.checkBoxAgents.Checked = true;
            this.checkBoxAgents.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAgents.Location = new System.Drawing.Point(231, 60);
            this.checkBoxAgents.Name = "checkBoxAgents";
            this.checkBoxAgents.Size = new System.Drawing.Size(63, 19);
            this.checkBoxAgents.TabIndex = 8;
            this.checkBoxAgents.Text = "Agents";
            // 
            // panelUpdate
            // 
            this.panelUpdate.Controls.Add(this.label_Path);
            this.panelUpdate.Controls.Add(this.textBox_Path);
            this.panelUpdate.Controls.Add(this.button_Browse);
            this.panelUpdate.Location = new System.Drawing.Point(17, 206);
            this.panelUpdate.Name = "panelUpdate";
            this.panelUpdate.Size = new System.Drawing.Size(505, 60);
            this.panelUpdate.TabIndex = 11;
            // 
            // DBWizard32
            // 
            this.Controls.Add(this.groupBoxPurge);
            this.Controls.Add(this.panelUpdate);
            this.Controls.Add(this.radioButton_Purge);
            this.Controls.Add(this.radioButton_Update);
            this.Controls.Add(this.lpOperation);
            this.Controls.Add(this.radioButton_Restore);
            this.Controls.Add(this.radioButton_Backup);
            this.Name = "DBWizard32";
            this.Controls.SetChildIndex(this.radioButton_Backup, 0);
            this.Controls.SetChildIndex(this.radioButton_Restore, 0);
            this.Controls.SetChildIndex(this.lpOperation, 0);
            this.Controls.SetChildIndex(this.radioButton_Update, 0);
            this.Controls.SetChildIndex(this.radioButton_Purge, 0);
            this.Controls.SetChildIndex(this.panelUpdate, 0);
            this.Controls.SetChildIndex(this.groupBoxPurge, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.groupBoxPurge.ResumeLayout(false);
            this.groupBoxPurge.PerformLayout();
            this.panelUpdate.ResumeLayout(false);
            this.panelUpdate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

        private void DalsavioLoadComponent()
        {
            this.Text = Messages.GetString("__dbinstall__g_desc_wizard22__", true);
            Label2.Text = Messages.GetString("__dbinstall__g_label_wizard22_info__", true);

            lpOperation.Text = Messages.GetString("__dbinstall__g_label_wizard22_part1__", true);
            lpOperation.Font = Fonts.MediumBold;

            radioButton_Backup.Text = Messages.GetString("__dbinstall__g_rbutton_wizard22_option1__", true);
            radioButton_Restore.Text = Messages.GetString("__dbinstall__g_rbutton_wizard22_option2__", true);
            radioButton_Update.Text = Messages.GetString("__dbinstall__g_rbutton_wizard22_option3__", true);
            radioButton_Purge.Text = Messages.GetString("__dbinstall__g_rbutton_wizard22_option4__", true);

            label_Path.Text = Messages.GetString("backup file path :", true);

            groupBoxPurge.Text = Messages.GetString("__dbinstall__g_gbox_purge__", true);
            labelOlderThan.Text = Messages.GetString("__dbinstall__g_label_older_than__", true);
            checkBoxDevice.Text = Messages.GetString("__dbinstall__g_cbox_device__", true);
            checkBoxNetwork.Text = Messages.GetString("__dbinstall__g_cbox_network__", true);
            checkBoxSoftware.Text = Messages.GetString("__dbinstall__g_cbox_software__", true);
            checkBoxSystem.Text = Messages.GetString("__dbinstall__g_cbox_system__", true);
            checkBoxAgents.Text = Messages.GetString("__Agents__", true);

            comboBoxPeriod.Items.AddRange(new object[] { Messages.GetString("__dbinstall__g_cbox_item_day__", true), Messages.GetString("__dbinstall__g_cbox_item_week__", true), Messages.GetString("__dbinstall__g_cbox_item_month__", true), Messages.GetString("__dbinstall__g_cbox_item_year__", true), Messages.GetString("__dbinstall__g_cbox_item_custom__", true) });
            // Setting the index fires comboBoxPeriod_SelectedIndexChanged, which runs
            // UpdateDateTimePicker with the default count of 1 day.
            comboBoxPeriod.SelectedIndex = 0;
            dateTimePickerCustom.Value = DateTime.Now.AddDays(-1);

            panelUpdate.Visible = false;
            groupBoxPurge.Visible = false;
            dateTimePickerCustom.Enabled = false;
            textBoxCount.Visible = true;
        }

		private void buttonEx1_Click(object sender, System.EventArgs e)
		{
            // The dialog is told whether a backup is being chosen. It is shown again for as long
            // as it returns Retry, and only OK copies its Result into the path box.
            using (DBDirectoryBrowser d = new DBDirectoryBrowser(this.radioButton_Backup.Checked))
            {
                DialogResult result = DialogResult.Retry;
                while (result == DialogResult.Retry)
                {
                    result = d.ShowDialog();
                }

                if (result == DialogResult.OK)
                {
                    this.textBox_Path.Text = d.Result;
                }
            }
		}

		/// <summary>
		/// All four radio buttons share this handler. It runs for both the button being unchecked
		/// and the one being checked, so the flags are taken from every radio each time and not
		/// from the sender.
		/// </summary>
		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			DbWizardData.Instance.DoBackup = this.radioButton_Backup.Checked;
			DbWizardData.Instance.DoUpdate = this.radioButton_Update.Checked;
			DbWizardData.Instance.DoPurge = this.radioButton_Purge.Checked;
			panelUpdate.Visible = false;
			groupBoxPurge.Visible =  DbWizardData.Instance.DoPurge;
		}

		private void comboBoxPeriod_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Custom lets the user set the picker directly and hides the count. With Custom,
			// UpdateDateTimePicker has a size of 0, so it resets the picker to now.
			bool custom = ((ePeriodIndex)comboBoxPeriod.SelectedIndex == ePeriodIndex.Custom);
			dateTimePickerCustom.Enabled = custom;
			textBoxCount.Visible = !custom;
			UpdateDateTimePicker();
		}

		protected override void InitializeCallback()
		{
            // Calls the base form's ControlValidating whenever the path or the chosen operation
            // changes.
            this.textBox_Path.TextChanged += new EventHandler(ControlValidating);
            this.radioButton_Backup.CheckedChanged += new EventHandler(ControlValidating);
            this.radioButton_Restore.CheckedChanged += new EventHandler(ControlValidating);
            this.radioButton_Update.CheckedChanged += new EventHandler(ControlValidating);
            this.radioButton_Purge.CheckedChanged += new EventHandler(ControlValidating);
        }

        private void textBoxCount_Validated(object sender, System.EventArgs e)
        {
            int result = 0;
            // Turns the text into its plain invariant form, so "007" becomes "7"; text that does
            // not parse, such as an empty box or letters, becomes "0". This parse uses the current
            // culture, while UpdateDateTimePicker parses with the invariant culture.
            if (int.TryParse(textBoxCount.Text, out result))
                textBoxCount.Text = result.ToString(CultureInfo.InvariantCulture);
            else
                textBoxCount.Text = 0.ToString();

            UpdateDateTimePicker();
        }

        private void textBoxCount_TextChanged(object sender, EventArgs e)
        {
            UpdateDateTimePicker();
        }

        private void UpdateDateTimePicker()
        {
            // The cutoff is now minus (period size × count) days. For example, Week with a count
            // of 3 gives 7 × 3 = 21 days back.
            ePeriodIndex index = (ePeriodIndex)comboBoxPeriod.SelectedIndex;
            var periodConverter = new EnumConverter(typeof(ePeriodSize));
            // EnumConverter looks up the ePeriodSize member that has the same name as the selected
            // ePeriodIndex.
            var size = (int)(ePeriodSize)periodConverter.ConvertFromString(index.ToString());

            int count = 0;
            if (!int.TryParse(textBoxCount.Text, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
                count = 0;

            int days = size * count;
            // If the cutoff would fall before MinDate, it is clamped to MinDate. For example, Year
            // with a count of 999 gives 364635 days back, which is earlier than 1970, so the
            // picker shows MinDate.
            if (dateTimePickerCustom.MinDate.CompareTo(DateTime.Now.AddDays(0 - days)) < 0)
                dateTimePickerCustom.Value = DateTime.Now.AddDays(0 - days);
            else
                dateTimePickerCustom.Value = dateTimePickerCustom.MinDate;
        }

        #region WizardStep
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // The check runs only when the page is reached by moving forward.
            if (args.IsNextButton)
            {
                if (DbWizardData.Instance.SQLVersion >= ESqlVersion.Sql2005 ||
                    DbWizardData.Instance.SQLVersion == ESqlVersion.Unknown)
                {
                    radioButton_Update.Enabled = true;
                }
                else
                {
                    // Unchecking Update fires the CheckedChanged handler, which clears DoUpdate.
                    radioButton_Update.Checked = false;
                    radioButton_Update.Enabled = false;
                }
            }
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
            // Every field is copied whatever operation was chosen. DBWizard33.ShowForm reads these
            // values to build its summary.
            DbWizardData.Instance.backupMainPath = textBox_Path.Text;
            DbWizardData.Instance.PurgeSoftware = checkBoxSoftware.Checked;
            DbWizardData.Instance.PurgeDevice = checkBoxDevice.Checked;
            DbWizardData.Instance.PurgeNetwork = checkBoxNetwork.Checked;
            DbWizardData.Instance.PurgeSystem = checkBoxSystem.Checked;
            DbWizardData.Instance.PurgeAgents = checkBoxAgents.Checked;
            DbWizardData.Instance.DateTimeBeforeThan = dateTimePickerCustom.Value;
        }

        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            // The wizard moves on if Update or Purge is chosen; backup and restore need a
            // non-empty path.
            if (DbWizardData.Instance.DoUpdate || DbWizardData.Instance.DoPurge || !string.IsNullOrEmpty(textBox_Path.Text))
                return eWizardAction.NextForm;
            return eWizardAction.Refused;
        }
        #endregion
    }
}

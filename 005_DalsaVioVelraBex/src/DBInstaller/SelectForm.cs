using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Operations of the wizard, chosen on the first page or given on the command line.
    /// </summary>
    public enum CommandLineOperation
    {
        /// <summary>
        /// From Install on, value i + 1 is the radio button at index i. Keep this order in step
        /// with SelectForm._texts.
        /// </summary>
        None,
        Install,
        Uninstall,
        MainDatabaseMaintenance,
        AlertDatabaseMaintenance,
        KeyDatabaseMaintenance,
        /// <summary>
        /// The three maintenance flows in turn, each with its update option preselected.
        /// </summary>
        DatabaseUpdate,
        PolicyMigration
    }

    /// <summary>
    /// First page: the user picks the operation, and leaving the page by Next sets the pages that
    /// follow.
    /// </summary>
    public class SelectForm : BaseForm
    {
        /// <summary>
        /// Static, so an operation given on the command line can be stored before the page is built
        /// and preselect its option.
        /// </summary>
        public static CommandLineOperation DatabaseOperation = CommandLineOperation.None;

        /// <summary>
        /// Text i stands for CommandLineOperation value i + 1.
        /// </summary>
        private static readonly string[] _texts =
        {
            "Install the databases",
            "Uninstall the databases",
            "Maintenance of the main database",
            "Maintenance of the alert database",
            "Maintenance of the key database",
            "Update the databases",
            "Migrate the policies",
        };

        private readonly DbInstallerWizard _wizard;
        private readonly RadioButton[] _radioButtons = new RadioButton[_texts.Length];

        public SelectForm(DbInstallerWizard wizard, string label)
            : base(label)
        {
            this._wizard = wizard;
            this.SuspendLayout();
            for (int i = 0; i < _texts.Length; i++)
            {
                RadioButton button = new RadioButton();
                button.Location = new System.Drawing.Point(40, 112 + i * 26);
                button.Size = new System.Drawing.Size(440, 24);
                button.Name = "radioButton" + (i + 1);
                button.TabIndex = i + 2;
                button.Text = Messages.GetString(_texts[i], true);
                // Checks the option of the command-line operation, or Install when none was given.
                button.Checked = (CommandLineOperation)(i + 1) == (DatabaseOperation == CommandLineOperation.None ? CommandLineOperation.Install : DatabaseOperation);
                button.CheckedChanged += this.ControlValidating;
                this._radioButtons[i] = button;
                this.Controls.Add(button);
            }
            this.Name = "SelectForm";
            this.Text = Messages.GetString("Operation", true);
            this.Label2.Text = Messages.GetString("Select the operation to run on the %PRODUCT% databases.", true);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The checked option, None when none is checked.
        /// </summary>
        internal CommandLineOperation Selected
        {
            get
            {
                int index = Array.FindIndex(this._radioButtons, b => b.Checked);
                // The inverse of the index + 1 mapping used when the buttons are built.
                return index < 0 ? CommandLineOperation.None : (CommandLineOperation)(index + 1);
            }
        }

        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            // Next stays unavailable until an option is checked.
            return this.Selected == CommandLineOperation.None ? eWizardAction.None : eWizardAction.Next;
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
            if (args.IsNextButton)
            {
                DatabaseOperation = this.Selected;
                // Migration data is created only once, so data from an earlier visit to this page
                // is kept.
                if (DatabaseOperation == CommandLineOperation.PolicyMigration && DbWizardData.Instance.Migration == null)
                {
                    DbWizardData.Instance.Migration = new DBMigrationData(Guid.Empty);
                }
                // Runs on every Next, so going back and choosing another operation passes the new
                // one.
                this._wizard.SetPages(this, DatabaseOperation);
            }
        }
    }
}

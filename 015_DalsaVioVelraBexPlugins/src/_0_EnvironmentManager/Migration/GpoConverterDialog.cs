/*
 * Runs the conversion of one policy in the background when the dialog loads, then shows the
 * outcome. The constructor stores the policy guid and source version, builds the controls, swaps
 * in localized texts and creates the worker. Load then collapses the details panel and starts the
 * worker. The worker calls GPOController.PerformConversion, which sets Result and the report text.
 * The completion handler runs on the UI thread: it fills the report box, picks the status text and
 * icon, and enables Import only on success.
 */
using DalsaVio._Resources;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio._Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.Migration
{
    public partial class GpoConverterDialog : SkyForm
    {
        private BackgroundWorker _conversionWorker;
        /// <summary>
        /// Written by the worker through the out argument and read only in the completion handler,
        /// which BackgroundWorker raises after DoWork has returned.
        /// </summary>
        private String _reportContent = String.Empty;
        /// <summary>
        /// Height of the details panel saved when it collapses so that expanding can restore it;
        /// zero until the first collapse.
        /// </summary>
        private int _panelDetailsStoredHeight;
        /// <summary>
        /// Set on the worker thread; stays false unless the conversion returns true, including when
        /// the call throws.
        /// </summary>
        public Boolean Result { get; private set; }
        private string _inputVersion;
        private Guid _policyGuid;

        #region Constructor - Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guidIn">Original policy</param>
        /// <param name="inputVersion">Version the file is originally on</param>
        public GpoConverterDialog(Guid guidIn, String inputVersion)
        {
            // An empty version is rejected here as well as null, so the no-version text in
            // DalsavioLoadComponent is never chosen for this constructor.
            if (String.IsNullOrEmpty(inputVersion))
            {
                throw new ArgumentNullException("inputVersion");
            }

            // Store policy guid and version for later use
            _inputVersion = inputVersion;
            _policyGuid = guidIn;

            // Initializing graphical components
            InitializeComponent();

            // Load components (text...)
            this.DalsavioLoadComponent();

            // The worker is created last; RunAsyncConversion does nothing while it is still null.
            InitializeWorkers();
        }

        #endregion

        #region Load

        /// <summary>
        /// Runs after InitializeComponent so these localized texts replace the designer's
        /// placeholder texts.
        /// </summary>
        private void DalsavioLoadComponent()
        {

            this.Text = Messages.GetString("__g_convert_dialog_title__", true);
            this.btnImport.Text = Messages.GetString("__g_tbutton_load__", true);
            this.btnCancel.Text = Messages.GetString("__g_button_cancel__", true);
            this.button_Details.Text = Messages.GetString("__button_show_details__", true);

            // Display the version from which we are converting
            this.lbVersionReport.Text = String.IsNullOrEmpty(_inputVersion) ? Messages.FormatString("__g_xslt_version_report__")
                                                                           : Messages.FormatString("__g_xslt_version_report_with_version__", _inputVersion);
            
            this.groupBox_Information.Text = Messages.GetString("__conversion_informations_title__", true);
            this.groupBox_Result.Text = Messages.GetString("__conversion_result_title__", true);
            this.label_result.Text = Messages.GetString("__conversion_result_working__", true);
        }

        #endregion

        #region Event definitions

        private void button_Details_Click(object sender, EventArgs e)
        {
            // Display or hide details
            DisplayDetails();
        }

        /// <summary>
        /// The designer gives the details panel a nonzero height, so this first call collapses it
        /// before the conversion starts. For example, it stores 217 and shrinks the form by 217.
        /// </summary>
        private void GpoConverterDialog_Load(object sender, EventArgs e)
        {
            // Display or hide details
            DisplayDetails();

            // run the conversion
            RunAsyncConversion();
        }
        #endregion

        #region BackgroundWorker stuff
        private void InitializeWorkers()
        {
            // update the mode on worker thread
            _conversionWorker = new BackgroundWorker();
            _conversionWorker.DoWork += ConversionDoWork;
            _conversionWorker.RunWorkerCompleted += ConversionProcessResult;
        }

        private void ConversionDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it touches no controls; an exception thrown here
            // reaches the completion handler as e.Error.
            Result = GPOController.PerformConversion(_policyGuid, out _reportContent);
        }

        private void ConversionProcessResult(object sender, RunWorkerCompletedEventArgs e)
        {
            txtConversionReport.Text = _reportContent;

            // A thrown exception and a false return are both treated as failure; Import stays
            // disabled, as the designer left it.
            if (e.Error != null || Result == false)
            {
                this.button_Details.Enabled = !String.IsNullOrEmpty(_reportContent);
                Logger.Instance.ShowException(e.Error, Logger.eLogMode.MSGBOX, false);
                this.label_result.Text = Messages.GetString("__g_xslt_conversion_failed__", true);
                this.pictureBox_Result.Image = Shared.generic_notification_denied;
            }
            else
            {
                // Import has DialogResult OK, so once it is enabled, clicking it closes the dialog
                // with OK.
                this.btnImport.Enabled = true;
                // Display result, above or after details
                if (!String.IsNullOrEmpty(_reportContent))
                {
                    this.button_Details.Enabled = true;
                    this.label_result.Text = Messages.GetString("__g_xslt_conversion_succeeded_with_warning__", true);
                    this.pictureBox_Result.Image = Shared.generic_notification_warning;
                }
                else
                {
                    // Nothing to report
                    this.button_Details.Enabled = false;
                    this.pictureBox_Result.Image = Shared.generic_notification_allowed;
                    this.label_result.Text = Messages.GetString("__g_xslt_conversion_succeeded__", true);
                }
            }
            // Restores the cursor that RunAsyncConversion set to waiting, on both branches.
            this.Cursor = Cursors.Default;
        }

        #endregion

        #region Details

        /// <summary>
        /// Change the height of the details panel, and display/hide label for details.
        /// </summary>
        private void DisplayDetails()
        {
            // A zero height marks the collapsed state; expanding adds the stored height back to
            // both the form and the panel.
            if (this.panel_details.Height == 0)
            {
                this.Height += _panelDetailsStoredHeight;
                this.panel_details.Height = _panelDetailsStoredHeight;
                this.button_Details.Text = Messages.GetString("__button_hide_details__", true);
            }
            else
            {
                // The current height must be saved before it is zeroed, since it is the only
                // record of the size to restore.
                _panelDetailsStoredHeight = this.panel_details.Height;
                this.panel_details.Height = 0;
                this.Height -= _panelDetailsStoredHeight;
                this.button_Details.Text = Messages.GetString("__button_show_details__", true);
            }
        }

        #endregion

        #region Async process
        private void RunAsyncConversion()
        {
            if (_conversionWorker != null)
            {
                this.Cursor = Cursors.WaitCursor;
                // RunWorkerAsync raises DoWork on a thread-pool thread; calling it again while the
                // worker is busy throws InvalidOperationException.
                _conversionWorker.RunWorkerAsync();
            }
        }

        #endregion



    }
}

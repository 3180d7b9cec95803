namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
    using DalsaVio._Controls;

    partial class ApplicationIdentifierEntryHashDialog
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ButtonEx btCancel;
        private ButtonEx btOK;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel plButtons;
        private ApplicationIdentifierEntryHashEditionPanel HashEditionPanel;

    }

}

/*
 * Shows one dashboard chart in its own form while that chart is pinned out of the dashboard.
 * Assigning Chart links the chart's tag back to this form, moves the chart into the form's
 * controls and titles the form after the chart. Closing the form clears that link, so the chart
 * counts as back in the dashboard.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Dashboard
{
    public class DashboardSingleChartWindows : SkyForm 
    {
        private volatile Chart _Chart;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Chart Chart
        {
            get
            {
                return _Chart;
            }
            set
            {
                _Chart = value;

                // The chart's Tag is cast to DashboardChartTag and linked to this form before the
                // chart is parented here, so IsPinnedOut is already true when AddChart runs.
                if (_Chart != null)
                {
                    (_Chart.Tag as DashboardChartTag).Windows = this;
                    AddChart();
                }
            }
        }

        public DashboardSingleChartWindows() : base()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            // The form starts hidden, so the caller has to show it after assigning the chart.
            Visible = false;
        }

        private void AddChart()
        {
            SuspendLayout();

            Controls.Add(_Chart);

            // Reads the chart's first title, so the chart needs at least one Title.
            this.Name = _Chart.Titles[0].Text;
            this.Text = _Chart.Titles[0].Text;

            ResumeLayout(false);
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            (_Chart.Tag as DashboardChartTag).Windows = null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DashboardSingleChartWindows
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "DashboardSingleChartWindows";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

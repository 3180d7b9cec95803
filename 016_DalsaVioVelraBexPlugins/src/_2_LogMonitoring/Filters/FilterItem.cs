/*
 * Shows one active filter as a small tag with its label and a close button. When the button is
 * clicked it raises CloseFilter with itself, so the owner can remove it.
 */
using System;
using System.Windows.Forms;

using DalsaVio.VelraBex.Types;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters
{
    public partial class FilterItem : SkyUserControl
    {
        public event Action<FilterItem> CloseFilter;

        public FilterItem(FilterTest newFilter)
        {
            InitializeComponent();

            //style:
            _btnClose.Text = "✕";
            _btnClose.BackColor = DalsaVio._Controls.Drawing.Colors.ListView_HeaderBack;

            this.Filter = newFilter;
            // The filter's Label becomes the tag's caption.
            _lbInfo.Text = newFilter.Label;
        }

        public FilterTest Filter
        {
            get;
            private set;
        }

        private void _btnClose_Click(object sender, EventArgs e)
        {
            // If no handler is attached, clicking close does nothing.
            if(this.CloseFilter != null)
                this.CloseFilter(this);
        }
    }
}

/*
 * Shows one monitoring filter condition as a subject label, a comparison label and a value label,
 * plus a close button. Clicking close raises OnCloseFilter with the control itself, so the owner
 * knows which filter to drop. The shown texts are separate from the stored comparison and raw
 * value, and these are exposed through read-only properties.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Reporting;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring
{
	using DalsaVio.VelraBex._Types;
    using DalsaVio.VelraBex.Services.Database;

	public partial class FilterItem : UserControl
	{
		public event Action<FilterItem> OnCloseFilter;

		public eSoftwareInfo SoftwareInfo { get { return this._softwareInfo; } }
		public string Value { get { return this._value; } }
		public eSystemInfo SystemInfo { get { return this._systemInfo; } }
		public eComparison Comparison { get { return this._comparison; } }

		/// <summary>
		/// Each constructor sets only one of _systemInfo and _softwareInfo; the other keeps its
		/// enum default.
		/// </summary>
		private eSystemInfo _systemInfo;
		private eSoftwareInfo _softwareInfo;
		private eComparison _comparison	= eComparison.EQUALS;
		private string _value			= string.Empty;

		/// <summary>
		/// Creates the child controls before writing their texts, so both constructors call it
		/// first.
		/// </summary>
		public void Init(string InfoText, eComparison comparison, string comparisonText, string value, string valueText)
		{
			InitializeComponent();
			this._lbInfo.Text = InfoText;
            this._lbComparison.Text = comparisonText;
			this._lbValue.Text = valueText;
			this._value = value;
			this._comparison = comparison;
		}

		public FilterItem(eSystemInfo systemInfo, string systemInfoText, eComparison comparison, string comparisonText, string value, string valueText)
			: base()
		{
			this.Init(systemInfoText, comparison, comparisonText, value, valueText);
			this._systemInfo = systemInfo;
		}

		public FilterItem(eSoftwareInfo softwareInfo, string softwareInfoText, eComparison comparison, string comparisonText, string value, string valueText) 
			: base()
		{
			this.Init(softwareInfoText, comparison, comparisonText, value, valueText);
			this._softwareInfo = softwareInfo;
		}
		
		private void _btnClose_Click(object sender, EventArgs e)
		{
			// With no subscribers, a click does nothing.
			if (this.OnCloseFilter != null)
			{
				this.OnCloseFilter(this);
			}
		}
	}
}

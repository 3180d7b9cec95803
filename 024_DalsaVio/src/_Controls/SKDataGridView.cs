using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A data grid in the product's fonts and colours.
	/// </summary>
	public class SKDataGridView : DataGridView
	{
		/// <summary>
		/// Applies the product's fonts and colours to the grid, its headers and its rows.
		/// </summary>
		public void SetupFontAndColors()
		{
			BackgroundColor = Drawing.Colors._Window;
			GridColor = Drawing.Colors._Control;
			DefaultCellStyle.Font = Drawing.Fonts._Medium;
			DefaultCellStyle.BackColor = Drawing.Colors._Window;
			DefaultCellStyle.ForeColor = Drawing.Colors._ControlText;
			DefaultCellStyle.SelectionBackColor = Drawing.Colors._BlueLight;
			DefaultCellStyle.SelectionForeColor = Drawing.Colors._ControlText;
			AlternatingRowsDefaultCellStyle.BackColor = Drawing.Colors._GrayLightLight;
			EnableHeadersVisualStyles = false;
			ColumnHeadersDefaultCellStyle.Font = Drawing.Fonts._Medium;
			ColumnHeadersDefaultCellStyle.BackColor = Drawing.Colors._ControlLight;
			ColumnHeadersDefaultCellStyle.ForeColor = Drawing.Colors._ControlText;
		}
	}
}

using System;
using System.Windows.Forms;
using DalsaVio._Localization;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A form that carries the product icon and lets derived forms set their texts on load.
	/// </summary>
	public class IconForm : Form
	{
		public IconForm()
		{
			if (GraphicalItem.Instance.Icone != null)
				Icon = GraphicalItem.Instance.Icone;
			Load += DalsavioLoadComponent;
		}

		/// <summary>
		/// Runs when the form loads; derived forms set their localized texts here.
		/// </summary>
		protected virtual void DalsavioLoadComponent(object sender, EventArgs e)
		{
		}
	}
}

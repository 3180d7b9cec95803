using System;
using System.Windows.Forms;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Controle texte qui signale la touche Tabulation au lieu de la traiter
	/// </summary>
	public sealed class TabTextBox : TextBox
	{
		/// <summary>
		/// Declene lorsuqe l utilisateur presse la touhe Tabulation
		/// </summary>
		public event EventHandler TabPressed;

		/// <summary>
		/// ProcessDialogKey()
		/// </summary>
		protected override bool ProcessDialogKey(Keys key)
		{
			Keys keys = key;
			// Only a plain Tab is caught; Shift+Tab and other keys go to the base handling.
			if (keys == Keys.Tab)
			{
				if (TabPressed != null)
				{
					TabPressed(null, null);
				}
				// Returning true consumes Tab even when nobody subscribes, so focus never moves.
				return true;
			}
			return base.ProcessDialogKey(key);
		}

	}
}

using System;
using System.Windows.Forms;

using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;


namespace DalsaVio.VelraBex._Controls
{
	/// <summary>
	/// Amelioration de la MessageBox .Net.
	///		- Affichage en redimensionnant la fenetre suivant la longueur du message
	///		- Affiche une fenetre separee si le message est different de l'information supplémentaire.
	///		- Possibilité d'afficher un petit bouton pour copier le contenu de l'info supplémentaire
	///								dans le presse-papier
	/// </summary>
	/// <remarks>
	///		Il faut donner un texte pour le message courant "message" avec une information supplémentaire
	///		"additionalMessage".
	/// </remarks>
	public sealed class InfoMessageBox
	{
		private InfoMessageBox()
		{
		}

		public static DialogResult ShowMessage(MessageFormType type, string message, string additionalMessage)
		{
			return ShowMessage(null, type, message, additionalMessage, 0);
		}

		public static DialogResult ShowMessage(IWin32Window parent, MessageFormType type, string message, string additionalMessage)
		{
			return ShowMessage(parent, type, message, additionalMessage, 0);
		}

		delegate DialogResult InfoMessageBoxHandler(IWin32Window parent, MessageForm box);

		static DialogResult ShowDialog(IWin32Window parent, MessageForm box)
		{
			return box.ShowDialog(parent);
		}

		/// <summary>
		/// timer is the number of seconds OK stays locked; negative values are ignored by LockTime
		/// and leave it at 0.
		/// </summary>
		public static DialogResult ShowMessage(IWin32Window parent, MessageFormType type, string message, string additionalMessage, int timer)
		{
			DialogResult	returnValue;

			using (MessageForm frm = new MessageForm())
			{
				frm.Type = type;

				frm.Message = message;
				frm.LockTime = timer;
				// Only locked dialogs stay on top of other windows.
				frm.TopMost = timer != 0;
				// A null additional message leaves the field null, so the details box and copy
				// button are hidden.
				if (additionalMessage != null)
					frm.AdditionalMessage = additionalMessage;
				Control  obj = parent as Control;
                // When called from a thread other than the parent's UI thread, the dialog is shown
                // on that thread through Invoke.
                if (obj != null && obj.InvokeRequired)
                {
					returnValue = (DialogResult)obj.Invoke(new InfoMessageBoxHandler(ShowDialog), parent, frm);
                }
				else
					returnValue = frm.ShowDialog(parent);
			}
			return returnValue;
		}
	}
}

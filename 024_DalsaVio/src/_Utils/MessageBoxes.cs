using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Controls;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Message boxes of the product. The message and title are looked up in the string tables,
	/// except by the _NoTranslate forms; the title defaults to the company name.
	/// </summary>
	public static class MessageBoxes
	{
		/// <summary>
		/// Each public form fixes only the buttons and icon; the result is the button the user
		/// pressed.
		/// </summary>
		public static DialogResult ShowErrorOK(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error, true);
		}

		public static DialogResult ShowErrorOK_NoTranslate(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error, false);
		}

		public static DialogResult ShowInformationOK(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information, true);
		}

		public static DialogResult ShowInformationOK_NoTranslate(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information, false);
		}

		public static DialogResult ShowWarningOK(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning, true);
		}

		public static DialogResult ShowWarningOK_NoTranslate(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning, false);
		}

		public static DialogResult ShowWarningOKCancel(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, true);
		}

		public static DialogResult ShowWarningYesNo(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, true);
		}

		public static DialogResult ShowQuestionOKCancel(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, true);
		}

		public static DialogResult ShowQuestionYesNo(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, true);
		}

		public static DialogResult ShowQuestionYesNoCancel(object owner, string message, string title = null)
		{
			return Show(owner, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, true);
		}

		public static ExtendedDialogResult ShowQuestionYesNoAll(object owner, string message, string title = null)
		{
			// The YesNoAll boxes always translate, and there is no _NoTranslate form of them. An
			// owner that is not an IWin32Window is passed as null.
			return MessageBoxYesNoAll.Show(owner as IWin32Window, Messages.GetString(message, true), Title(title, true), MessageBoxIcon.Question);
		}

		public static ExtendedDialogResult ShowWarningYesNoAll(object owner, string message, string title = null)
		{
			return MessageBoxYesNoAll.Show(owner as IWin32Window, Messages.GetString(message, true), Title(title, true), MessageBoxIcon.Warning);
		}

		/// <summary>
		/// A null title gives the company name untranslated, whatever translate says. An empty
		/// title is looked up like any other.
		/// </summary>
		private static string Title(string title, bool translate)
		{
			if (title == null)
				return Messages.Instance.Company;
			return translate ? Messages.GetString(title, true) : title;
		}

		/// <summary>
		/// When translate is false, both message and title are shown as given. Otherwise both are
		/// looked up in the string tables.
		/// </summary>
		private static DialogResult Show(object owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, bool translate)
		{
			if (translate)
				message = Messages.GetString(message, true);
			return MessageBox.Show(owner as IWin32Window, message, Title(title, translate), buttons, icon);
		}
	}
}

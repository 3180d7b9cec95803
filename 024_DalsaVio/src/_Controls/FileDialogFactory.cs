using System.Windows.Forms;

namespace DalsaVio.Utils.FileDialog
{
	/// <summary>
	/// Makes the product's file dialogs. They restore the current directory on closing, so
	/// browsing elsewhere does not move the directory the program reads its files from.
	/// </summary>
	public static class FileDialogFactory
	{
		public static OpenFileDialog CreateOpenFileDialog()
		{
			return new OpenFileDialog { RestoreDirectory = true, CheckFileExists = true };
		}

		public static SaveFileDialog CreateSaveFileDialog()
		{
			return new SaveFileDialog { RestoreDirectory = true, OverwritePrompt = true };
		}
	}
}

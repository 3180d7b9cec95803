using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalsaVio._Localization;

namespace DalsaVio._Controls
{
	/// <summary>
	/// The job run by a WaitDialogV2: it gets the dialog (to update its labels) and its argument.
	/// </summary>
	public delegate void WaitDialogCallback<T>(IWin32Window sender, T param);

	/// <summary>
	/// A modal wait window that runs a job off the UI thread with an animation. ShowWaitDialog
	/// returns OK when the job ends and Cancel when the user gave up waiting; an exception of the
	/// job is thrown again to the caller.
	/// </summary>
	public class WaitDialogV2<T> : SkyForm
	{
		private readonly WaitDialogCallback<T> _Callback;
		private readonly T _Param;
		private readonly Label _Label = new Label();
		private readonly Label _TextLabel = new Label();
		private readonly AnimationControl _Animation = new AnimationControl();
		private readonly ButtonEx _CancelButton = new ButtonEx();
		private Task _Task;

		public WaitDialogV2(string text, WaitDialogCallback<T> callback, T param)
			: this(text, callback, param, StaticImageList.eAnimations.Connect)
		{
		}

		public WaitDialogV2(string text, WaitDialogCallback<T> callback, T param, StaticImageList.eAnimations animation)
		{
			_Callback = callback;
			_Param = param;

			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 120);

			_Animation.Create(animation);
			_Animation.Bounds = new Rectangle(12, 12, 32, 32);
			_Label.Bounds = new Rectangle(56, 12, 292, 32);
			_Label.Text = text;
			_TextLabel.Bounds = new Rectangle(56, 48, 292, 30);
			_CancelButton.Bounds = new Rectangle(258, 84, 90, 26);
			_CancelButton.Text = Messages.GetString("__g_button_cancel__", true);
			_CancelButton.Click += delegate { DialogResult = DialogResult.Cancel; };
			Controls.AddRange(new Control[] { _Animation, _Label, _TextLabel, _CancelButton });
			Load += WaitDialogV2_Load;
		}

		/// <summary>
		/// Shows the window and runs the job; blocks until the job ends or the user cancels.
		/// </summary>
		public DialogResult ShowWaitDialog(IWin32Window owner)
		{
			DialogResult result = ShowDialog(owner);
			if (result != DialogResult.Cancel && _Task != null && _Task.IsFaulted)
				throw _Task.Exception.InnerException;
			return result;
		}

		public void UpdateLabel(string text)
		{
			SetText(_Label, text);
		}

		public void UpdateTextLabel(string text)
		{
			SetText(_TextLabel, text);
		}

		private void SetText(Label label, string text)
		{
			if (InvokeRequired)
				BeginInvoke(new Action(() => label.Text = text));
			else
				label.Text = text;
		}

		private void WaitDialogV2_Load(object sender, EventArgs e)
		{
			_Task = Task.Run(() =>
			{
				try
				{
					if (_Callback != null)
						_Callback(this, _Param);
				}
				finally
				{
					// The job has ended: close with OK unless the user has already cancelled.
					if (IsHandleCreated)
						BeginInvoke(new Action(() =>
						{
							if (Visible && DialogResult != DialogResult.Cancel)
								DialogResult = DialogResult.OK;
						}));
				}
			});
		}
	}
}

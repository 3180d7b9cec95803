using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Updater
{
  /// <summary>
  /// Wait dialog shown while the updater checks the files and runs; it has no buttons and is
  /// closed by the updater itself.
  /// </summary>
  internal class ProgressForm : Form
  {
    private Label messageLabel;
    private ProgressBar progressBar;

    public ProgressForm()
    {
      messageLabel = new Label();
      progressBar = new ProgressBar();
      SuspendLayout();
      messageLabel.Location = new Point(12, 12);
      messageLabel.Size = new Size(360, 20);
      messageLabel.Text = "Updating, please wait...";
      progressBar.Location = new Point(12, 40);
      progressBar.Size = new Size(360, 20);
      progressBar.Style = ProgressBarStyle.Marquee;
      ClientSize = new Size(384, 72);
      Controls.Add(messageLabel);
      Controls.Add(progressBar);
      ControlBox = false;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      Name = "ProgressForm";
      StartPosition = FormStartPosition.CenterScreen;
      Text = "Update";
      TopMost = true;
      ResumeLayout(false);
    }
  }
}

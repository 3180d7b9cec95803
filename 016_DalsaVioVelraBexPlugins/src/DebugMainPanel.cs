using System;
using System.IO;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Main panel of the debug plug-in: the console's log file, read when the panel is shown.
    /// </summary>
    public sealed class DebugMainPanel : SkyUserControl
    {
        private TextBox textBoxLog;

        public DebugMainPanel()
        {
            this.textBoxLog = new TextBox();
            this.textBoxLog.Dock = DockStyle.Fill;
            this.textBoxLog.Multiline = true;
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = ScrollBars.Both;
            this.textBoxLog.WordWrap = false;
            this.Controls.Add(this.textBoxLog);
            this.VisibleChanged += new EventHandler(DebugMainPanel_VisibleChanged);
        }

        private void DebugMainPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
                return;
            try
            {
                // The logger keeps the file open for writing, so it is read shared.
                using (FileStream stream = new FileStream(Logger.Instance.FileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader reader = new StreamReader(stream))
                {
                    this.textBoxLog.Text = reader.ReadToEnd();
                }
            }
            catch (IOException ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
    }
}

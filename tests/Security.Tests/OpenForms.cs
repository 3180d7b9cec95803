using System;
using System.Threading;
using System.Windows.Forms;

namespace Security.Tests
{
    // A step that opens a box runs here while another thread closes the box; the box's title is returned.
    internal static class OpenForms
    {
        public static string CloseTheBoxOpenedBy(Action step)
        {
            string title = null;
            var closer = new Thread(() =>
            {
                for (int i = 0; i < 100 && title == null; i++)
                {
                    Thread.Sleep(100);
                    try
                    {
                        foreach (Form form in Application.OpenForms)
                        {
                            title = form.Text;
                            form.BeginInvoke(new Action(form.Close));
                        }
                    }
                    catch (InvalidOperationException) { } // the list changed while the box opened: look again
                }
            });
            closer.Start();
            step();
            closer.Join();
            return title;
        }
    }
}

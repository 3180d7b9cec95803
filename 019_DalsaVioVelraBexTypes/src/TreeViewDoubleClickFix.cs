/*
 * A TreeView that swallows left double-clicks landing on a node's state image so they never reach
 * the base TreeView; every other message passes through unchanged.
 */
#region Using Directives

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace DalsaVio.VelraBex.Types
{
    public class TreeViewDoubleClickFix : TreeView
    {
        protected override void WndProc(ref Message m)
        {
            const int WM_LBUTTONDBLCLK = 0x0203;

            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                // Test where the cursor is
                Point pos = this.PointToClient (Cursor.Position);
                if (HitTest (pos).Location == TreeViewHitTestLocations.StateImage)
                {
                    // Swallow the double click on the state image
                    m.Result = System.IntPtr.Zero;
                    return;
                }
                base.WndProc (ref m);
            }
            else
            {
                base.WndProc(ref m);   
            }
        }
    }
}

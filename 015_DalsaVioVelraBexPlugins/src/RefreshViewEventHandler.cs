/*
 * Declares a void callback type that receives a statement collection, the current statement, an
 * editor control, a context menu and the sender.
 */
using System.Windows.Forms;
using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins
{
	public delegate void RefreshViewEventHandler(skStatementCollection collection, skStatement currentStatement, Control editor, ContextMenu menu, object sender);
}

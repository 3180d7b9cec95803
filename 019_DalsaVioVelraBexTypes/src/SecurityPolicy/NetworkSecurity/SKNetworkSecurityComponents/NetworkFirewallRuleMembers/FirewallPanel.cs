using DalsaVio._Controls;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers
{
    /// <summary>
    /// This static helper fills the firewall services list.
    /// </summary>
    public static class FirewallPanel
    {
        /// <summary>
        /// Displays the services in the left side list view, with the network services filter
        /// </summary>
        /// <param name="displayService">The Display Service event to use for display serviceds ordered by selection (first selection first)
        /// As the enumeration is iterated, the collection does not allow the caller to change the elements of the collection if this were the case, this function will not be able to continue to enumerate. and will silently return</param>
        /// <param name="listView">The target listview</param>
        /// <param name="services">The services.</param>
        public static void DisplayServices(DisplayServiceEventHandler displayService, ListViewEx listView, NetworkServiceCollection services)
        {
            if (listView != null)
            {
                // Old lines and selection are cleared before BeginInit. When services is null, the
                // method returns with the list left empty, without calling RefreshList.
                listView.Lines.Clear();
                listView.SelectedLines.Clear();
                listView.BeginInit();
                if (services == null)
                    return;
                foreach (NetworkService f in services)
                {
                    // Null services are skipped. A null handler means the list is cleared and
                    // refreshed but stays empty.
                    if (f != null && displayService != null)
                        displayService.Invoke(f);
                }
                // The list is redrawn only after every service has been passed to the handler.
                listView.RefreshList();
            }
        }
    }
}

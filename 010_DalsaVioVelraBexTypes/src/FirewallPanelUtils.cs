using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for FirewallPanelUtils.
	/// </summary>
	public sealed class FirewallPanelUtils
	{
		private FirewallPanelUtils()
		{
		}
		public static void DisplayRules(DisplayRuleEventHandler DisplayRule, PropertyListView listview, RuleGroup group, RuleCollection rules)
		{
			// on vide la liste
			listview.Lines.Clear();
			listview.SelectedLines.Clear();
			// An early return on null leaves the list cleared and never refreshed.
			listview.BeginInit();

			if(rules == null)
				return;

			foreach(Rule rule in rules)
			{
				if(rule == null)
					continue;

				// on affiche le groupe voulu 
				if(group == null)
					DisplayRule(rule);
				else if(rule.ParentRuleGroup == group)
					DisplayRule(rule);
			}

			listview.RefreshList();
		}

		public static void DisplayServices(DisplayServiceEventHandler DisplayService, PropertyListView listview, NetworkServiceCollection services)
		{
			// on vide la liste
			listview.Lines.Clear();
			listview.SelectedLines.Clear();
			listview.BeginInit();

			if(services == null)
				return;

			// on affiche le groupe voulu 
			foreach(NetworkService service in services)
			{
				if(service == null)
					continue;

				DisplayService(service);
			}

			listview.RefreshList();
		}
	}
}

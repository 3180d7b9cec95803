/*
 * Declares callback signatures for connection, rule display and network service display.
 */
namespace DalsaVio.VelraBex._Types
{
	public delegate void ConnecDelegate();

	public delegate void DisplayRuleEventHandler(Rule rule);

	public delegate void DisplayServiceEventHandler(NetworkService service);
}

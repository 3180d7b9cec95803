namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// A serializable collection of ExtensionRule
	/// </summary>
	public sealed class ExtensionRuleCollection : AppControlRuleCollection<ExtensionRule>
	{
		/// <summary>
		/// Rule list holding ExtensionRule only.
		/// </summary>
		public ExtensionRuleCollection() 
		{
		}
	}
}

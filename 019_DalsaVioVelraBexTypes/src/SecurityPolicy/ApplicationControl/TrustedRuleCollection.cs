namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// A serializable collection of TrustedRule
	/// </summary>
	public sealed class TrustedRuleCollection : AppControlRuleCollection<TrustedRule>
	{
		/// <summary>
		/// Rule list holding TrustedRule only.
		/// </summary>
		public TrustedRuleCollection() 
		{
		}
		
	}
}

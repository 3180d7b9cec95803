namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// Trust inheritance.
	/// </summary>
	public enum ETrustInheritance
	{
		/// <summary>
		/// Process and its children to the next rule or first hierarchy judgment.
		/// </summary>
		ProcessAndChildren,
		/// <summary>
		/// Process only to next rule or first hierarchy judgment.
		/// </summary>
		Process
	}
}

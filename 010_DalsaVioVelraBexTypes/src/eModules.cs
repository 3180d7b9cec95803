namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Module numbers for ModuleAttribute: the eVersion flags that licence a property.
	/// </summary>
	public static class eModules
	{
		public const long WORKSTATION = (long)eVersion.EndpointSecurityAgentExtension;
	}
}

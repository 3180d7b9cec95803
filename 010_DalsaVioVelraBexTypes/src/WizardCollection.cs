/*
 * Collection type for wizards that adds only a constructor to DalsaVioCollectionBase.
 */
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// WizardCollection.
	/// </summary>
	public sealed class WizardCollection : DalsaVioCollectionBase
	{
		public WizardCollection()
		{
		}
	}
}

using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// This class store a skEnvironment Collection
	/// </summary>
	public sealed class EnvironmentCollection : DalsaVioCollectionBase
	{
	}
}

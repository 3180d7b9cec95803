/*
 * Declares a collection type whose behaviour all comes from ApplicationConfBaseCollection; it adds
 * only a parameterless constructor. The attribute silences the code analysis rule about generic
 * collection interfaces.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.WinEvent;
using DalsaVio._Resources;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;

using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Collection of FileEncryptionUser.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	public class FileEncryptionUserCollection : ApplicationConfBaseCollection
	{
		public FileEncryptionUserCollection()
			: base()
		{ }
	}
}

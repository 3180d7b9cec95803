/*
 * Declares a type that reports which eVersion module it belongs to.
 */
using System.Windows.Forms;
using DalsaVio.VelraBex.StudioCore;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	public interface ISplittable
	{
		eVersion Module { get; }
	}
}

using System.Collections.ObjectModel;
using System.ComponentModel;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Base of the panels that edit one entity: each derived panel shows what Object holds.
	/// </summary>
	public class skEntityPanel : SkyUserControl
	{
		protected System.ComponentModel.Container components;
		protected StaticImageList staticImageList1 = new StaticImageList();
		protected object _Object;

		[Browsable(false)]
		public virtual object Object
		{
			get { return _Object; }
			set { _Object = value; }
		}
	}

	/// <summary>
	/// A panel that can select the rule matching objects found by a search.
	/// </summary>
	public interface IObjectBrowsable
	{
		void SearchByObject(Collection<object> objects, int level, long rid);
	}
}

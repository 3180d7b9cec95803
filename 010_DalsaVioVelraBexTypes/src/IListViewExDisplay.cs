namespace DalsaVio.VelraBex._Types
{
	using DalsaVio._Controls;

	/// <summary>
	/// Summary description for IListViewExDisplay.
	/// </summary>
	public interface IListViewExDisplay
	{
		/// <summary>
		/// Fills the given list view with this object's data.
		/// </summary>
		void Display(ListViewEx list);
	}
}

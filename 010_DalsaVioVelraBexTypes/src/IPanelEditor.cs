namespace DalsaVio.VelraBex._Types
{
	using System;

	using DalsaVio._Utils;
	using DalsaVio._Localization;

	using DalsaVio.VelraBex._Controls;

	/// <summary>
	/// Summary description for IPanelEditor.
	/// </summary>
	public interface IPanelEditor
	{
		/// <summary>
		/// Type that this panel edits.
		/// </summary>
		System.Type RType { get; }
   	}
}

using System;
using System.Collections;

using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	#region CLASS TypesMap
	/// <summary>
	/// Le Type et la valeur numérique du Type.
	/// </summary>
	public sealed class TypesMap 
	{
		#region Declarations
		private System.Type _tType;
		private int _iType;
		/// <summary>
		/// Stays null until CodesTable is assigned; the constructor never sets it, so readers must
		/// handle null.
		/// </summary>
		private ArrayList _CodesTable;
		private string _strType = String.Empty;
		#endregion
		#region Constructors
		///<summary>
		/// Construction d'une nouvelle instance de TypesMap.
		/// </summary>
		public TypesMap (string s, System.Type t, int i)
		{
			// Label, type and numeric value are fixed at construction; only CodesTable can change
			// later.
			this._strType = s;
			this._tType = t;
			this._iType = i;
		}
		#endregion
		#region Methods: Property  
		///<summary>
		/// Retourne le label de StrType.
		/// </summary>
		public string StrType
		{
			get {return this._strType; }
		}
		///<summary>
		/// Retourne le Type de tType.
		/// </summary>
		public System.Type tType
		{
			get {return this._tType; }
		}
		///<summary>
		/// Retourne la valeur numérique de iType.
		/// </summary>
		public int iType
		{
			get {return this._iType; }
		}
		///<summary>
		/// Retourne CodesTable.
		/// </summary>
		public ArrayList CodesTable
		{
			get { return this._CodesTable; }
			// The list is stored as given, not copied, so later changes by the caller show through
			// here.
			set { this._CodesTable = value; }
		} 
		#endregion
	}
	#endregion
}

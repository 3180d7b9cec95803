using System;

using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	#region CodesMap //raffinement de TypesMap
	#region Class CodesMap
	/// <summary>
	/// La valeur numérique du code ainsi que son label.
	/// </summary>
	public sealed class CodesMap 
	{
		#region Declarations
		private int _iCode;
		private string _strCode = String.Empty;
		#endregion
		#region Constructors
		///<summary>
		/// Construction d'une nouvelle instance de CodesMap.
		/// </summary>
		public CodesMap (string s, int i)
		{
			// This overload takes the label first; the other takes the code first, so either
			// argument order builds the same pair.
			this._strCode = s;
			this._iCode = i;
		}

		///<summary>
		/// Construction d'une nouvelle instance de CodesMap.
		/// </summary>
		public CodesMap (int i, string s)
		{
			this._strCode = s;
			this._iCode = i;
		}

		#endregion
		#region Methods: Property	
		/// <summary>
		/// Retourne le label de StrCode.
		/// </summary>
		public string StrCode
		{
			// Read-only: label and code are fixed once the instance is built.
			get {return this._strCode; }
		}

		/// <summary>
		/// Retourne la valeur numérique de iCode.
		/// </summary>
		public int iCode
		{
			get {return this._iCode; }
		}

		#endregion
	}
	#endregion
	#endregion
}

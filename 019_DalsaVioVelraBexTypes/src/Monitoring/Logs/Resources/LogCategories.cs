/*
 * Holds the log categories along with their database check-out state and lock owner. ComputeRanks
 * numbers the filters inside each category.
 */
using System.Collections;

using System.Diagnostics.CodeAnalysis;

using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs.Resources
{
	/// <summary>
	/// LogCategories
	/// </summary>
	public class LogCategories
	{
		private string			_LockOwner	= string.Empty;
		private ArrayList		_LogType	= new ArrayList();
		private ELegacyDBState	_DBState;

		#region Properties

		[System.ComponentModel.Browsable(true)]
		public bool IsCheckedOut
		{
			get
			{
				// Only the Outted state counts as checked out; every other state returns false.
				if ( _DBState == ELegacyDBState.Outted )
					return true;

				return false;
			}
		}

		[System.ComponentModel.Browsable(true)]
		public ELegacyDBState DBState
		{
			get
			{
				return _DBState;
			}
			set
			{
				_DBState = value;
			}
		}



		[System.ComponentModel.Browsable(true)]
		public string LockOwner
		{
			get
			{
				return _LockOwner;
			}
			set
			{
				_LockOwner = value;
			}
		}


		[System.ComponentModel.Browsable(true)]
		public ArrayList LogType
		{
			get
			{
				return _LogType;
			}
		}

		#endregion

		/// <summary>
		/// LogType is an untyped ArrayList, and the foreach casts each element to LogCategory, so
		/// any other element type throws InvalidCastException.
		/// </summary>
		public void ComputeRanks()
		{
			foreach ( LogCategory logType in LogType )
				logType.ComputeRanks();
		}
	}
}

/*
 * Describes one log category: its name, file, columns and filters. Rank numbering, lookup and dump
 * generation all work over the same Filters collection.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;

using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs.Resources
{
	/// <summary>
	/// LogCategory
	/// </summary>
	[DalsaVio._Controls.ImageName("environment_log_manager")]
	public sealed class LogCategory
	{
		#region private var

		private EAlertType			_LogType;
		private string				_Name			= string.Empty;
		private string				_FileName		= string.Empty;
		/// <summary>
		/// Starts at 1 and is passed to each filter when a dump is generated.
		/// </summary>
		private uint				_ColumnLength	= 1;
		private ArrayList			_ColumnText		= new ArrayList();
		private FilterParamsCollection	_Filters		= new FilterParamsCollection();

		#endregion


		#region properties

		 [System.ComponentModel.Browsable(false)]
		public EAlertType LogType
		{
			get
			{
				return _LogType;
			}

			set
			{
				_LogType = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string Name
		{
			get
			{
				return _Name;
			}

			set
			{
				_Name = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string FileName
		{
			get
			{
				return _FileName;
			}

			set
			{
				_FileName = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public uint ColumnLength
		{
			get
			{
				return _ColumnLength;
			}

			set
			{
				_ColumnLength = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ArrayList ColumnText
		{
			get
			{
				return _ColumnText;
			}
		}

		#region diff properties

		[System.ComponentModel.Browsable(false)]
		[DalsaVio._Utils.LocalizableNameAttribute("")]
		public Hashtable DiffFilters
		{
			get
			{
				// Rebuilt on every get, keyed by each filter's Identifier. Hashtable.Add throws
				// when two filters share an Identifier.
				Hashtable retValue = new Hashtable();

				foreach ( FilterParams filterParams in Filters )
				{
					retValue.Add( filterParams.Identifier, filterParams );
				}

				return retValue;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[SkyDiffBrowsable(false)]
		[DalsaVio._Utils.LocalizableName("Logs")]
		public FilterParamsCollection Filters
		{
			get
			{
				return _Filters;
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Returns the index of the first filter for which Equals holds, skipping entries that are
		/// not FilterParams, or -1 when none match.
		/// </summary>
		public int FilterFind(FilterParams filter)
		{
			for (int idx = 0 ; idx < Filters.Count ; ++idx )
			{
				FilterParams fp = Filters[idx] as FilterParams;
				if (fp == null)
					continue;

				if (fp.Equals(filter) == true)
					return idx;
			}

			return -1;
		}

		#region ComputeRanks


		/// <summary>
		/// Ranks start at 1 and follow list order. Three filters, for example, get ranks 1, 2 and
		/// 3.
		/// </summary>
		public void ComputeRanks()
		{
			//compute filter ranks
			int rank = 0;
			foreach ( FilterParams fP in Filters )
			{
				fP.Rank = ++rank;
			}
		}

		#endregion

		public void GenerateDump(Collection<FilterDump> collection)
		{
			foreach(FilterParams fp in _Filters)
			{
				// Only filters whose State is 0 produce a dump; all others are skipped.
				if (fp.State != 0)
					continue;

				fp.GenerateFilterDump(collection, _ColumnLength);
			}
		}

		#region override object methods

		/// <summary>
		/// Returns the category name as its display text.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		#endregion
	}
}

using System;
using System.IO;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs.Resources
{
	/// <summary>
	/// FilterDump
	/// </summary>
	public sealed class FilterDump : IDisposable
	{
		#region private var
		string 			_loc = string.Empty;
		MemoryStream	_MemoryStream = new MemoryStream();
		#endregion


		#region accessors
		[System.ComponentModel.Browsable(false)]
		///<summary>
		///return the filter loc
		///</summary>
		public string Loc
		{
			get
			{
				return _loc;
			}
		}

		[System.ComponentModel.Browsable(false)]
		///<summary>
		///return a reference on the memory stream
		///</summary>
		public MemoryStream MemoryStream
		{
			get
			{
				return _MemoryStream;
			}
		}
		#endregion

		/// <summary>
		/// The memory stream is created with the object and belongs to it until Dispose.
		/// </summary>
		public FilterDump(string loc)
		{
			_loc = loc;
		}

		#region IDisposable

		/// <summary>
		/// After Dispose the MemoryStream property returns null, so callers must not keep using it;
		/// a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if ( _MemoryStream != null )
			{
				_MemoryStream.Flush();
				_MemoryStream.Close();
				_MemoryStream = null;
			}

			GC.SuppressFinalize(this);
		}

		#endregion
	}
}

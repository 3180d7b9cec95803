/*
 * Holds a file entry as a Guid, an integer ID and a file name; a new instance starts with
 * Guid.Empty, 0 and an empty string rather than null.
 */
using System;

namespace DalsaVio.VelraBex.Plugins
{
	internal sealed class MonitoreFiles
	{
		#region Member Variables

		private Guid			_Identifier;
		private int				_Id;
		private string			_FileName;

		#endregion

		public Guid				Identifier		{ get { return (_Identifier); } set { _Identifier = value; } }
		public int				ID				{ get { return (_Id); } set { _Id = value; } }
		public string			FileName		{ get { return (_FileName); } set { _FileName = value; } }

		public MonitoreFiles()
		{
			_FileName = String.Empty;
			_Identifier = Guid.Empty;
			_Id = 0;
		}
	}
}

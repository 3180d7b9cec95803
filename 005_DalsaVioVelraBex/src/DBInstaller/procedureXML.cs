using DalsaVio._Utils;
using System.Windows.Forms;
using System.Data;
using DalsaVio._Localization;
using System.Xml.Schema;


namespace DalsaVio.VelraBex.DbInstaller
{
	public delegate void DataCallBack( DataSet data );

	/// <summary>
	/// Should be part of XML file
	/// </summary>
	internal struct sXmlScript
	{
		// root node
		public const string root = "srx";
		// struct script
		public const string struct_node = "/srx/schema";
		
		// recovery script
		public const string prog_node = "/srx/procedure";

        // database script
		public const string database_node = "srx/database";
		
		// leaf node
		public const string script_node = "sql";
		public const string script_attribut_file = "file";
		public const string script_attribut_info = "stepinfo";
		public const string script_attribut_error = "error_msg";
		public const string database_attribu_version = "version";
	}

	/// <summary>
	/// Indicates the type of script XML node that we are parsing
	/// </summary>
	internal enum eXmlNodeType
	{
		/// <summary>
		/// schema matches struct_node and procedure matches prog_node.
		/// </summary>
		schema = 0,
		procedure
	}


}

/*
 * Holds a source and a destination environment, each created empty, plus a fixed
 * selected-environment Guid and a settable conversion operation.
 */
using System;
using DalsaVio.VelraBex.Xslt.Migration;

namespace DalsaVio.VelraBex.DBInstaller
{
	public sealed class DBMigrationData
	{
		private EnvironmentData _destinationEnvironment = new EnvironmentData();
		public EnvironmentData DestinationEnvironment { get { return _destinationEnvironment; } }

		private EnvironmentData _sourceEnvironment = new EnvironmentData();
		public EnvironmentData SourceEnvironment { get { return _sourceEnvironment; } }

		private Guid _selectedEnvironment = Guid.Empty;
		public Guid SelectedEnvironment { get { return _selectedEnvironment; } }

		public EXsltConversionOperation Operation { get; set; }

		public DBMigrationData(Guid selectedEnvironment)
		{
            // The destination's Guid and the read-only selection share one value, while the
            // source's Guid stays unset.
            _destinationEnvironment.Guid = this._selectedEnvironment = selectedEnvironment;
            // Operation starts as the integer -1 cast to the enum until a caller sets it.
            this.Operation = (EXsltConversionOperation)(-1);
		}
	}
}

/*
 * Base class for one row of an agent group table, with two editable columns: value and
 * description. Every write to Value goes through ValidateAndSetNewValue with the Value column
 * index, so each derived entry decides whether to keep the text or clear the row. EntryType and
 * DisplayEntryType tell which kind of row it is.
 */
using DalsaVio;
using DalsaVio._Utils;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace DalsaVio.VelraBex.Types.AgentGroupConfiguration
{
  public abstract class AgentGroupEntry : CsvEntry
  {
    [SuppressMessage( "Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields" )]
    protected string _Value;

    #region Nested types

    [SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible" )]
    public enum EColumn
    {
      /// <summary>
      /// Count is the number of real columns. Type sits at -1, outside the 0-based range, so it can
      /// never match a real column index.
      /// </summary>
      Type = -1, // Fake columns used to identify information
      Value = 0,
      Description = 1,
      Count = 2
    }

    #endregion

    #region Abstract properties

    public abstract EEntryType EntryType { get; }

    [LocalizableName( "__g_column_type__" )]
    [Rank( -1 )] // Must be set on derived classes
    public abstract string DisplayEntryType { get; }

    #endregion

    #region Virtual functions

    /// <summary>
    /// Resets both columns at once; derived entries call this when they reject a value, so the
    /// description is lost too.
    /// </summary>
    public override void Clear()
    {
      _Value = string.Empty;
      Description = string.Empty;
    }

    #endregion

    #region Properties

    [LocalizableName( "__g_column_value__" )]
    [Rank( 0 )]
    public override string Value
    {
      get { return _Value; }
      set { ValidateAndSetNewValue( value, (int)EColumn.Value ); }
    }

    [LocalizableName( "__g_column_description__" )]
    [Rank( 1 )]
    public string Description { get; set; }

    #endregion

    #region XML Generation

    public override void ToXmlCallBack( object sender, XmlTextWriter w )
    {
      // Only Value and Description are written as attributes; the entry kind is not written here.
      XmlUtils.WriteAttribute( this, "Value", Value, w );
      XmlUtils.WriteAttribute( this, "Description", Description, w );
    }

    #endregion

    public override string ToString()
    {
      return string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", EntryType.ToString(), Value );
    }
  }
}

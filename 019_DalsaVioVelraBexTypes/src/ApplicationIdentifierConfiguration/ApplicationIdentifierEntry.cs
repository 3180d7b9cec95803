/*
 * Base class for an application identifier entry, with a description capped at 100 characters, an
 * OS protection flag and an index that stays -1 until assigned. Equality depends on that index:
 * two assigned indexes are compared directly; otherwise AreValuesEqual compares contents, and
 * derived entries can override it. CreateEntry copies an entry through the copy constructor of its
 * concrete kind.
 */
using DalsaVio;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
  public abstract class ApplicationIdentifierEntry : XmlGenerable, IEquatable< ApplicationIdentifierEntry >, IIndexIdentifiable
  {
    #region Constants

    public const int MaxDescriptionLength = 100;

    #endregion

    #region Abstract functions and properties

    public abstract EIdentifierEntryType EntryType { get; }

    public abstract bool Matches( bool safe, string searchTerm );
    public abstract bool IsValid();
    public abstract ApplicationIdentifierEntry DeepCopy();

    #endregion

    #region Properties

    public bool IsOSProtection { get; protected set; }

    [LocalizableName( "__g_column_value__" )]
    public virtual string Value { get { return ToString(); } } // Because we override ToString, we automatically override the 'Value' property

    [LocalizableName( "__g_column_description__" )]
    public string Description { get { return _description; } set { if ( value != null && value.Length > MaxDescriptionLength ) { throw new DalsaVioException( Messages.FormatString( "__g_description_too_long", MaxDescriptionLength ) ); } _description = value; } }
    private string _description;

    public long Index { get; set; }

    #endregion

    #region Constructors

#pragma warning disable CA2214

    protected ApplicationIdentifierEntry() : this ( false ) { }
    protected ApplicationIdentifierEntry( bool isOSProtection ) : base()
    {
      IsOSProtection = isOSProtection;
      Description = string.Empty; // Use setter to check length
      // -1 marks an unassigned index, which makes Equals compare values instead.
      Index = -1;
    }

#pragma warning restore

    #endregion

    #region Static methods

    /// <summary>
    /// Only path/certificate and hash entries are copied; any other kind, or null, returns null.
    /// </summary>
    public static ApplicationIdentifierEntry CreateEntry( ApplicationIdentifierEntry other )
    {
      ApplicationIdentifierEntry entry = null;

      if ( other is ApplicationIdentifierPathCertEntry pathCertEntry )
      {
        entry = new ApplicationIdentifierPathCertEntry( pathCertEntry );
      }
      else if ( other is ApplicationIdentifierHashEntry hashEntry )
      {
        entry = new ApplicationIdentifierHashEntry( hashEntry );
      }

      return entry;
    }

    #endregion

    #region Methods

    public virtual void Copy( ApplicationIdentifierEntry from )
    {
      if ( from == null )
      {
        throw new ArgumentNullException( "from" );
      }

      // Because this goes through the Description setter, an over-long source description throws
      // before IsOSProtection and Index are copied.
      Description = from.Description;
      IsOSProtection = from.IsOSProtection;
      Index = from.Index;
    }

    /// <summary>
    /// IsOSProtection and Index are left as they are.
    /// </summary>
    public virtual void Clear()
    {
      Description = string.Empty; // Use setter to check length
    }

    public virtual bool AreValuesEqual( ApplicationIdentifierEntry other )
    {
      if ( other == null )
      {
        return false;
      }

      // Case-insensitive ordinal comparison, so "Editor" and "EDITOR" count as equal.
      if ( string.Compare( Description, other.Description, StringComparison.OrdinalIgnoreCase ) != 0 )
      {
        return false;
      }

      return true;
    }

    #region XML Generation

    public override void ToXmlCallBack( object sender, XmlTextWriter w )
    {
      XmlUtils.WriteAttribute( this, "Description", Description, w );
    }

    #endregion

    #endregion

    // IEquatable<ApplicationIdentifierEntry> Members
    public virtual bool Equals( ApplicationIdentifierEntry other )
    {
      if ( other == null )
      {
        return false;
      }

      // Entries can have different indexes and still be equal (i.e. same values)
      if ( Index == -1 || other.Index == -1 )
      {
        return AreValuesEqual( other );
      }

      // Example: indexes 3 and 3 are equal whatever their descriptions, while indexes -1 and 5
      // were compared by value above.
      return Index == other.Index;
    }
  }
}

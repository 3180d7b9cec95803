/*
 * Holds SK application identifiers, each unique by Guid, with lookups by name ignoring case and by
 * Guid, plus a generator of numbered copy names. Add refuses objects of other types and duplicate
 * Guids. The typed GetEnumerator lets foreach and LINQ in the lookups see SKApplicationIdentifier
 * items directly. Lookups scan the list in order and return the first match or null.
 */
using DalsaVio._Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
  [SuppressMessage( "Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix" )]
  [SuppressMessage( "Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers" )]
  public class SKApplicationIdentifierCollection : XmlGenerableCollection, IGuidIdentifiableCollection, IEnumerable< SKApplicationIdentifier >
  {
    private const string duplicatePattern = @"\s\(([0-9]+)\)";

    #region Properties

    public override Type Type { get { return typeof( SKApplicationIdentifier ); } }

    public SKApplicationIdentifier this[ int index ]
    {
      // The as cast yields null instead of throwing for an item of another type.
      get { return List[ index ] as SKApplicationIdentifier; }
      set { List[ index ] = value; }
    }

    #endregion

    #region Methods

    public SKApplicationIdentifier FindByName( string name )
    {
      foreach ( SKApplicationIdentifier identifier in List )
      {
        if ( identifier.CompareNames( name, true ) == 0 ) // Caseless only (3.13.1.28)
        {
          return identifier;
        }
      }
      return null;
    }

    public override void Add( object value )
    {
      SKApplicationIdentifier applicationIdentifier = value as SKApplicationIdentifier;
      if ( applicationIdentifier == null )
      {
        throw new ArgumentException( "Cannot add an invalid object", "value" );
      }

      // The Guid check scans the whole list, so each Add takes linear time.
      if ( GetByGuid( applicationIdentifier.Guid ) != null )
      {
        throw new ArgumentException( "An element with the same value already exists in the collection", "value" );
      }

      base.Add( value );
    }

    /// <summary>
    /// Generates a unique name based on an already known duplicate name in the container
    /// Example 1:
    /// identifierName	= "Photoshop", return "Photoshop (2)"
    /// Example 2:
    /// identifierName	= "Photoshop (2)", return "Photoshop (3)"
    /// </summary>
    /// <param name="identifierName">The name to be duplicated</param>
    /// <returns>The name of the duplicated identifier</returns>
    public string GenerateDuplicateName( string identifierName )
    {
      // The greedy first group strips only the last numeric suffix: "A (1) (2)" gives the base "A
      // (1)".
      var matches = Regex.Matches( identifierName, @"^(.*)\s\(([0-9]+)\)$" );

      string identifierNameNoSuffix = matches.Count > 0 ? matches[ 0 ].Groups[ 1 ].Value : identifierName;

      // Regex.Escape keeps characters such as + or ( in a name literal; the pattern accepts the
      // base name followed by any number of numbered suffixes.
      var nameRegex = new Regex( @"^" + Regex.Escape( identifierNameNoSuffix ) + @"(:?\s\(([0-9]+)\))*$" );

      var names = this.Select( identifier => identifier.Name ).Where( name => nameRegex.IsMatch( name ) ).ToList();
      int suffixValue = 0;
      int suffixMax = 0;

      foreach ( var name in names )
      {
        var m = nameRegex.Match( name );
        if ( m.Groups.Count == 3 )
        {
          // A name with no suffix leaves group 2 empty, and a suffix too large for int fails
          // TryParse; both count as 0.
          if ( int.TryParse( m.Groups[ 2 ].Value, out suffixValue ) && suffixValue > suffixMax )
          {
            suffixMax = suffixValue;
          }
        }
      }

      // Example: with "Photoshop" and "Photoshop (4)" present, "Photoshop (2)" yields "Photoshop
      // (5)"; with no matching names the result ends in (1).
      return string.Format( CultureInfo.InvariantCulture, "{0} ({1})", identifierNameNoSuffix, suffixMax + 1 );
    }

    public override void FromXml( XmlNode node, XmlGenerableEvent ev )
    {
      // A null node or a null child list leaves the collection as it was; it is not cleared.
      if (node != null && node.ChildNodes != null)
      {
        XmlUtils.FillCollectionFromXmlChildList(this, node.ChildNodes);
      }
    }

    public IGuidIdentifiable GetByGuid( Guid value )
    {
      foreach ( IGuidIdentifiable item in this )
      {
        if ( item.Guid == value )
        {
          return item;
        }
      }

      return null;
    }

    #endregion

    #region IEnumerable<SKApplicationIdentifier> Members

    /// <summary>
    /// Hides the base non-generic enumerator; an item that is not an SKApplicationIdentifier would
    /// throw InvalidCastException here.
    /// </summary>
    public new IEnumerator<SKApplicationIdentifier> GetEnumerator()
    {
      foreach ( SKApplicationIdentifier identifier in List )
      {
        yield return identifier;
      }
    }

    #endregion
  }
}

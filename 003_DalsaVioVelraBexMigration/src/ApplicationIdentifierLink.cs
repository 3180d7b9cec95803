/*
 * Holds one link between an identifier GUID, a GPO GUID and a path, and tests whether a given pair
 * of GUID strings or a given path matches it. Matching is ordinal against Guid.ToString(), which
 * gives lowercase hyphenated text, so braced or uppercase input never matches.
 */
using System;

/// <summary>
/// Namespace containing all GPO migration code.
/// </summary>
namespace DalsaVio.VelraBex.Migration
{
    internal sealed class ApplicationIdentifierLink
    {
        #region [Properties]
        public Guid AppicationIdentifierGuid { get; private set; }
        public Guid GpoGuid { get; private set; }
        public string Path { get; private set; }
        #endregion
        #region [Constructor]
        public ApplicationIdentifierLink( string identifierGuid, string gpoGuid, string path )
        {
            // new Guid(string) throws FormatException on text that is not a GUID, so a bad string
            // fails construction.
            AppicationIdentifierGuid = new Guid( identifierGuid );
            GpoGuid = new Guid( gpoGuid );
            Path = path;
        }
        public ApplicationIdentifierLink( Guid identifierGuid, Guid gpoGuid, string path )
        {
            AppicationIdentifierGuid = identifierGuid;
            GpoGuid = gpoGuid;
            Path = path;
        }
        #endregion
        #region [Methods]
        public bool MatchLink( string identifierGuid, string gpoGuid )
        {
            if( string.IsNullOrEmpty( identifierGuid ) ) throw new ArgumentNullException( "identifierGuid" );
            if( string.IsNullOrEmpty( gpoGuid ) ) throw new ArgumentNullException( "gpoGuid" );
            // The GPO GUID is compared only once the identifier GUID matches, and both must match
            // for true.
            if( string.CompareOrdinal( this.AppicationIdentifierGuid.ToString(), identifierGuid ) == 0 ) return ( string.CompareOrdinal( this.GpoGuid.ToString(), gpoGuid ) == 0 );
            return false;
        }
        public bool MatchPath( string identifierPath )
        {
            if( string.IsNullOrEmpty( identifierPath ) ) throw new ArgumentNullException( "identifierPath" );
            // Exact, case-sensitive comparison with no path normalisation.
            return ( string.CompareOrdinal( this.Path.ToString(), identifierPath ) == 0 );
        }
        #endregion
    }
}

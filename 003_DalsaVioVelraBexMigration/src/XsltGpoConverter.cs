/*
 * Two cooperating pieces for GPO conversion. XsltGpoConverter registers handlers to run after the
 * XSLT step of a GpoImport operation: the XML post-transform, plus a database step when requested.
 * XsltReportWriter turns the converter's messages into localized report text. It resolves
 * attribute names by reflecting over the public types of a separately loaded assembly, and caches
 * what it finds. Its three list fields gather entries during one GenerateReport call and are
 * emptied once they are written out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using System.Xml.XPath;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Xslt.Migration;

namespace DalsaVio.VelraBex.Migration
{
    /// <summary>
    /// GPO migration class.
    /// </summary>
    public class XsltGpoConverter : XsltConverter
    {
        #region Public methods
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reporterInOpt">Reporter (null value allowed)</param>
        /// <param name="connection">Database connection</param>
        /// <param name="environmentId">Destination environment identifier</param>
        public XsltGpoConverter( IXsltReporter reporterInOpt, IDatabaseClient connection, Guid environmentId, bool performDatabaseOperations )
            : base( reporterInOpt )
        {
            // A null connection is accepted only when no database step will be registered.
            if( connection == null && performDatabaseOperations ) throw new ArgumentNullException( "connection" );
            // These are static; the database step sets them again before it runs, so each
            // converter uses its own connection and environment.
            PostDatabase72.Connection = connection;
            PostDatabase72.EnvironmentGuid = environmentId;
            // The XML post-transform is always registered. The database handler is added after it,
            // under the same operation key.
            this.PostTransformOperations.Add( EXsltConversionOperation.GpoImport, new EventHandler<OperationEventArgs>( PostXsltTransform72.Perform ) );
            if( performDatabaseOperations ) this.PostTransformOperations.Add( EXsltConversionOperation.GpoImport, new EventHandler<OperationEventArgs>( delegate( object sender, OperationEventArgs e )
                {
                    PostDatabase72.Connection = connection;
                    PostDatabase72.EnvironmentGuid = environmentId;
                    // Passes the original sender and arguments straight through, after the shared
                    // statics have been reset to this converter's values.
                    PostDatabase72.Perform( sender, e );
                } ) );
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reporterInOpt">Reporter (null value allowed)</param>
        /// <param name="connection">Database connection</param>
        /// <param name="environmentId">Destination environment identifier</param>
        public XsltGpoConverter( IXsltReporter reporterInOpt, IDatabaseClient connection, Guid environmentId )
            : this( reporterInOpt, connection, environmentId, true )
        { }
        #endregion
    }

    /// <summary>
    /// GPO report writer class.
    /// </summary>
    public class XsltReportWriter : IXsltReporter
    {
        #region [Variables - static]
        /// <summary>
        /// Simple assembly name passed to Assembly.Load, which resolves it at run time.
        /// </summary>
        private const string newAssemblyName = "DalsaVio.VelraBex.Types";
        #endregion
        #region [Variables - private]
        /// <summary>
        /// Stays null if loading failed; ResolveName then always fails and raw attribute names are
        /// shown.
        /// </summary>
        private Assembly newAssembly = null;
        /// <summary>
        /// Maps a raw attribute name to its resolved "Category &gt; Name" text. It is kept for the
        /// life of this writer and is never cleared.
        /// </summary>
        private Dictionary<string, string> resolutionCache = new Dictionary<string, string>();
        /// <summary>
        /// Each accumulator holds entries prefixed with a CRLF and an indent, ready to drop into a
        /// formatted message.
        /// </summary>
        private string _deprecatedList = string.Empty;
        private string _enumErrorList = string.Empty;
        private string _newList = string.Empty;
        #endregion
        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public XsltReportWriter()
            : base()
        {
            try
            {
                newAssembly = Assembly.Load( newAssemblyName );
            }
            catch( Exception ex )
            {
                // A load failure is logged silently, so the writer still works, only without name
                // resolution.
                Logger.Instance.ShowException( ex, Logger.eLogMode.SILENT, false );
            }
        }
        #endregion
        #region [Implements IXsltReporter]
        /// <summary>
        /// Convertion report writer.
        /// </summary>
        public string GenerateReport( IList<XsltMessage> messagesIn )
        {
            if( messagesIn == null ) throw new ArgumentNullException( "messagesIn" );
            // An empty list returns early, leaving the accumulators untouched.
            if( messagesIn.Count == 0 ) return string.Empty;
            StringBuilder list = new StringBuilder();
            int iConflicts = 0;

            // The first INVALID_FILE message decides the whole report. Its AttributeName is used
            // as a localization key, and every other message is ignored.
            foreach( XsltMessage msg in messagesIn ) if( msg.MessageType == XsltMessageType.INVALID_FILE ) // return immediately on invalid file message
                {
                    list.AppendLine( Messages.GetString( msg.AttributeName, true ) );
                    return list.ToString();
                }
            // Dependency conflicts are only counted; every other message type goes through
            // UpdateLists.
            foreach( XsltMessage msg in messagesIn ) if( msg.MessageType == XsltMessageType.GPO_IN_DEP_CONFLICT ) // count GPO errors separately
                    iConflicts++;
                else UpdateLists( msg );

            // Sections always appear in this order: deprecated, new, enum errors, then the
            // conflict count.
            if( !string.IsNullOrEmpty( _deprecatedList ) ) // append deprecated entries
            {
                list.AppendLine( Messages.FormatString( "__g_deprecated_policy_attribute__", _deprecatedList ) );
                // Each list is reset after being written, so the next report starts empty.
                _deprecatedList = string.Empty;
            }
            if( !string.IsNullOrEmpty( _newList ) ) // append new entries
            {
                list.AppendLine( Messages.FormatString( "__g_new_policy_attribute__", _newList ) );
                _newList = string.Empty;
            }
            if( !string.IsNullOrEmpty( _enumErrorList ) ) // append enum errors entries
            {
                list.AppendLine( Messages.FormatString( "__g_invalid_policy_enum__", _enumErrorList ) );
                _enumErrorList = string.Empty;
            }
            if( iConflicts > 0 ) // append global GPO conflicts (not per GPO)
                list.AppendLine( Messages.FormatString( "__g_check_policy_guid_dependency__", iConflicts ) );
            return list.ToString();
        }
        #endregion
        #region [Helper methods]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        private bool ResolveName( string nameIn, ref string resultInOut )
        {
            // An empty name fails quietly, so the caller falls back to the raw name.
            if( string.IsNullOrEmpty( nameIn ) ) return false;
            if( resolutionCache.ContainsKey( nameIn ) )
            {
                // A cached hit is prepended to resultInOut through AppendResult; callers pass an
                // empty string, so the result is exactly the cached text.
                AppendResult( resolutionCache[nameIn], ref resultInOut );
                return true;
            }
            if( newAssembly != null )
            {
                try
                {
                    // Types are scanned in the order GetExportedTypes returns them. The first one
                    // with a property of this name carrying LocalizableNameAttribute wins.
                    foreach( Type itemParent in newAssembly.GetExportedTypes() )
                        if( itemParent != null )
                            if( GetAttribute( nameIn, ref resultInOut, itemParent, typeof( LocalizableNameAttribute ) ) )
                            {
                                // The category is prepended to the name already found. For
                                // example, name "Port" and category "Firewall" give "Firewall >
                                // Port"; a missing category leaves just "Port".
                                GetAttribute( nameIn, ref resultInOut, itemParent, typeof( LocalizableCategoryAttribute ) ); // ignore if the category isn't found, but display it
                                // The combined text is cached, so later lookups skip reflection.
                                resolutionCache[nameIn] = resultInOut; // store for next time
                                return true;
                            }
                }
                catch( Exception ex )
                {
                    // Reflection errors are logged and end the search with false. GetProperty
                    // throws AmbiguousMatchException when the name matches more than one property.
                    Logger.Instance.ShowException( ex, Logger.eLogMode.SILENT, false );
                }
            }
            // Reached when the assembly is missing, no type has a matching attributed property, or
            // reflection threw.
            return false;
        }

        /// <summary>
        /// Prepends resultIn with a " &gt; " separator; an empty resultIn leaves resultInOut
        /// unchanged.
        /// </summary>
        private static void AppendResult( string resultIn, ref string resultInOut )
        {
            if( !string.IsNullOrEmpty( resultIn ) )
                if( string.IsNullOrEmpty( resultInOut ) )
                    resultInOut = resultIn;
                else resultInOut = resultIn + " > " + resultInOut;
        }

        private static bool GetAttribute( string nameIn, ref string resultInOut, Type parentTypeIn, Type attributeTypeIn )
        {
            if( string.IsNullOrEmpty( nameIn ) ) throw new ArgumentNullException( "nameIn" );
            if( attributeTypeIn == null ) throw new ArgumentNullException( "attributeTypeIn" );
            if( parentTypeIn == null ) throw new ArgumentNullException( "parentTypeIn" );
            // GetProperty matches public properties by exact, case-sensitive name.
            PropertyInfo propertyInfo = parentTypeIn.GetProperty( nameIn );
            if( propertyInfo != null )
                foreach( object value in propertyInfo.GetCustomAttributes( false ) )
                    if( value.GetType() == attributeTypeIn )
                    {
                        // The comparison above is on the exact type, so attributes derived from
                        // the requested type do not match.
                        string str = GetAttributeName( value );
                        if( str != null )
                        {
                            AppendResult( str, ref resultInOut );
                            return true;
                        }
                    }
            return false;
        }

        /// <summary>
        /// Returns the Name of either localizable attribute type, and null for any other object.
        /// </summary>
        private static string GetAttributeName( object objIn )
        {
            if( objIn == null ) throw new ArgumentNullException( "objIn" );
            Type type = objIn.GetType();
            if( type == typeof( LocalizableCategoryAttribute ) ) return ( objIn as LocalizableCategoryAttribute ).Name;
            if( type == typeof( LocalizableNameAttribute ) ) return ( objIn as LocalizableNameAttribute ).Name;
            return null;
        }

        private void UpdateLists( XsltMessage messageIn )
        {
            if( messageIn != null )
            {
                switch( messageIn.MessageType )
                {
                    case XsltMessageType.GPO_IN_DEP_CONFLICT:// do nothing
                        break;
                    case XsltMessageType.POLICY_ATTRIBUTE_DEPRECATED:
                        // Duplicates are detected by substring search. A name that appears inside
                        // an entry already listed is skipped, for example "Port" after
                        // "PortRange".
                        if( !this._deprecatedList.Contains( messageIn.AttributeName ) )
                            this._deprecatedList += "\r\n    - " + messageIn.AttributeName;
                        break;
                    case XsltMessageType.POLICY_ATTRIBUTE_NEW:
                        string newAttributeName = string.Empty;
                        // Shows the resolved "Category > Name" when available, otherwise the raw
                        // attribute name.
                        if( !ResolveName( messageIn.AttributeName, ref newAttributeName ) )
                            newAttributeName = messageIn.AttributeName;
                        if( !this._newList.Contains( newAttributeName ) )
                            this._newList += "\r\n    - " + newAttributeName;
                        break;
                    case XsltMessageType.INVALID_ENUM_VALUE:
                        string enumError = string.Empty;
                        if( !ResolveName( messageIn.AttributeName, ref enumError ) )
                            enumError = messageIn.AttributeName;
                        // Duplicates are checked on the name only, so a second invalid value for
                        // the same attribute is dropped. Each entry is written as "/!\ name =
                        // value".
                        if( !this._enumErrorList.Contains( enumError ) )
                            this._enumErrorList += "\r\n    - /!\\ " + enumError + " = " + messageIn.AttributeValue;
                        break;
                }
            }
        }
        #endregion
    }
}

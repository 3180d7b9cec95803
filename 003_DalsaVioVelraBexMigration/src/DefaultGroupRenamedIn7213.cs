using DalsaVio._Types;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

/// <summary>
/// Namespace containing all GPO migration code.
/// </summary>
namespace DalsaVio.VelraBex.Migration
{
    /// <summary>
    /// Convert Default Firewall Group Name from localized Version from 7.2.11 and greater to EN_US 7.2.13 version default name
    /// </summary>
    public class DefaultGroupRenamedIn7213
    {
        /// <summary>
        /// Bad default Firewall group name
        /// </summary>
        private const string wrongDefaultGroupName = "Group";

        /// <summary>
        /// Correct default firewall group name frorm 7.2.13 and greater version
        /// </summary>
        private const string correctDefaultGroupName = "Default Group";

        /// <summary>
        /// The policy document is changed in place; nothing is copied.
        /// </summary>
        private readonly XmlNode root;
        private readonly Version fromVersion = new Version( 7, 2, 11 );

        /// <summary>
        /// Create a new converter Object corresponding to policy Xml Document. This object should be only use internaly by converter
        /// </summary>
        /// <param name="root">Policy Rule Xml document</param>
        [SuppressMessage( "Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode" )]
        public DefaultGroupRenamedIn7213( XmlNode root )
        {
            if( root == null ) throw new ArgumentNullException( "root" );
            this.root = root;
        }

        private bool MustConvert()
        {
            XmlNode versionNode = root.SelectSingleNode( "/DalsaVio/@Console" );
            if( versionNode == null )
                throw new DalsaVioException( "Can't find file version" );
            // Converts only from 7.2.11 upward; e.g. a file stamped 7.2.10 stays unchanged, and an
            // unparsable version throws.
            return new Version( versionNode.Value ) >= fromVersion;
        }

        private static void CheckAndCorrectDefaultGroupName( XmlNode groupCollection, string groupNodeName )
        {
            if( groupCollection == null ) return;
            // Not the best check as if default groupe localized are exactly named 'Default Group' in languages like en_US it won't be assign to good group if applicable.
            if( groupCollection.SelectSingleNode( string.Format( CultureInfo.InvariantCulture, "{0}[@Name='{1}']", groupNodeName, correctDefaultGroupName ) ) == null )
            {
                XmlNode wrongDefaultGroup = groupCollection.SelectSingleNode( string.Format( CultureInfo.InvariantCulture, "{0}[@Name='{1}']", groupNodeName, wrongDefaultGroupName ) );
                if( wrongDefaultGroup != null )
                {
                    wrongDefaultGroup.Attributes["Name"].Value = correctDefaultGroupName; // Rename group
                    // The default group is moved to be the first child, as later code may expect
                    // it there.
                    if( groupCollection.ChildNodes.Count > 1 && groupCollection.FirstChild != wrongDefaultGroup ) // Ensure Default group is first
                    {
                        groupCollection.RemoveChild( wrongDefaultGroup );
                        groupCollection.InsertBefore( wrongDefaultGroup, groupCollection.FirstChild );
                    }
                }
            }
        }

        private void Convert()
        {
            // Firewall and Wi-Fi rule groups are handled separately; a missing collection is
            // skipped.
            CheckAndCorrectDefaultGroupName( root.SelectSingleNode( "//NetworkFirewallRuleGroupCollection" ), "NetworkFirewallRuleCollection" );
            CheckAndCorrectDefaultGroupName( root.SelectSingleNode( "//WifiAccessPointRuleGroupCollection" ), "WifiAccessPointRuleCollection" );
        }

        /// <summary>
        /// Corrects Default Firewall Group Name from localized Version (7.2.11 and greater) to match with EN_US default name (7.2.13 Version and greater)
        /// </summary>
        public void Apply()
        {
            if( MustConvert() )
                Convert();
        }
    }
}

/*
 * A flat record of one policy link as read from storage: its identifiers, policy type and name,
 * link state, order and special attributes, with no logic.
 */
using System;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.Links
{
	/// <summary>
	/// Represents the informations of a gpolink
	/// </summary>
	public class SKGpoLinkDatabaseInfo
	{
        public Guid GpoLinkGuid { get; set; }
        public Guid TargetGuid { get; set; }
        public Guid GpoGuid { get; set; }
        public GpoType GpoType { get; set; }
        public string GpoName { get; set; }
        public Guid ConditionId { get; set; }
        public ELinkState LinkState { get; set; }
        /// <summary>
        /// Held as a short here, while SKGpoLink.LinkOrder is an int that defaults to -1.
        /// </summary>
        public short LinkOrder { get; set; }
        public EGpoSpecialAttributes SpecialAttributes { get; set; }
    }
}

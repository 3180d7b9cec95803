using System;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.Links
{
	/// <summary>
	/// represent a configuration link
	/// </summary>
	public class SKGpoLink : SKEntity
	{
        #region accessors
        /// <summary>
        /// Gets or sets the SKGpo linked
        /// </summary>
        public SKGpo Gpo { get; set; }

        /// <summary>
        /// Gets or sets the target of the gpolink
        /// </summary>
        public IGpoLinksTarget LinkTarget { get; set; }

        /// <summary>
        /// Gets or sets the target identifier
        /// </summary>
        public Guid TargetGuid { get; set; }

        /// <summary>
        /// Gets or sets the link state
        /// </summary>
        public ELinkState LinkState { get; set; }

        /// <summary>
        /// Gets or sets the guid related to the condition
        /// </summary>
        public Guid ConditionGuid { get; set; }
        #endregion

        #region properties
        /// <summary>
        /// Gets the guid identifier of the gpo
        /// </summary>
        public Guid GpoGuid
        {
            // Follows the linked policy; with no policy set it gives Guid.Empty.
            get
            {
                if (Gpo != null)
                    return Gpo.Guid;

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets of sets the special attributes of the gpo link
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EGpoSpecialAttributes SpecialAttributes{ get; set; }

        public int LinkOrder { get; set; }
        #endregion

        public SKGpoLink()
        {
            // -1 is the order set at construction, and the link starts out as Linked.
            LinkOrder = -1;
            LinkState = ELinkState.Linked;
        }
	}
}

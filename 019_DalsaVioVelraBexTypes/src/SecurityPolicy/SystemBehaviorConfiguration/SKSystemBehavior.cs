/*
 * Groups the system-behavior, process-behavior and kernel-rule parts of a policy into one object
 * that loads, saves and hands out ids as a single unit. The constructor creates all three children
 * and subscribes to the system part's Loki change, so the kernel rule collection is switched on or
 * off whenever that setting changes. Rule queries go to the kernel rule collection. Id lookups and
 * reserved-id assignment are spread over the two behavior controls, which get adjacent id blocks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents;
using DalsaVio._Utils;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration
    {
    public class SKSystemBehavior : SKGpo, IRuleContainer, IReservedId, IIdBrowsable
        {
        [LocalizableCategory("Control of System Behavior", 1, "policy_control_system_control")]
        [Rank(1)]
        public SystemBehaviorControl SystemBehaviorControl { get; set; }

        [LocalizableCategory("control of process behavior", 2, "policy_application_app_control")]
        [Rank(2)]
        public ProcessBehaviorControl ProcessBehaviorControl { get; set; }

        [Browsable(false)]
        [LocalizableCategory("__g_group_kernelselector__", 3, "policy_settings_kernel")]
        [Rank(3)]
        public KernelRuleCollection KernelRuleCollection { get; private set; }

        /// <summary>
        /// All three children exist as soon as the object is built, so the members below can use
        /// them without null checks. The handler is attached to the control created here.
        /// </summary>
        public SKSystemBehavior()
            {
            this.KernelRuleCollection = new KernelRuleCollection();
            this.SystemBehaviorControl = new SystemBehaviorControl();
            this.ProcessBehaviorControl = new ProcessBehaviorControl();
            this.SystemBehaviorControl.LokiChanged += new EventHandler(SystemBehaviorControlLokiChanged);
            }

        /// <summary>
        /// Runs only when Loki really changes value. The kernel rule collection is Enabled only
        /// while Loki's numeric value is 0; any other level disables it.
        /// </summary>
        void SystemBehaviorControlLokiChanged(object sender, EventArgs e)
            {
            SystemBehaviorControl b = sender as SystemBehaviorControl;
            if (b != null)
                {
                this.KernelRuleCollection.State = b.Loki == 0 ? EEnableState.Enabled : EEnableState.Disabled;
                }
            }

        /// <summary>
        /// This object's own attributes are filled from the node first, and then the same node is
        /// passed to each child in turn. The child order here matches the write order in
        /// ToXmlCallBack.
        /// </summary>
        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
            {
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(this.SystemBehaviorControl, node);
            XmlUtils.CallFromXmlFor(this.ProcessBehaviorControl, node);
            XmlUtils.CallFromXmlFor(this.KernelRuleCollection, node);
            }


        /// <summary>
        /// Each child writes its own XML in the order system, process, kernel, inside the element
        /// that the base class is writing.
        /// </summary>
        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
            {
            this.SystemBehaviorControl.ToXml(w);
            this.ProcessBehaviorControl.ToXml(w);
            this.KernelRuleCollection.ToXml(w);
            }


        public IEnumerable<Rule> RulesWithoutId
            {
            get { return this.KernelRuleCollection.RulesWithoutId; }
            }


        public void ClearAllRulesRids()
            {
            this.KernelRuleCollection.ClearAllRulesRids();
            }


        public IEnumerable<Rule> Rules
            {
            get { return this.KernelRuleCollection.Rules; }
            }


        /// <summary>
        /// The children are checked in a fixed order and the first non-empty result wins. This
        /// object is appended to that result, so the collection lists the owners from innermost to
        /// outermost; for example, a rid inside the system block gives [SystemBehaviorControl,
        /// SKSystemBehavior]. Returns null when no child holds the rid.
        /// </summary>
        public Collection<object> ContainsId(long rid)
            {
            Collection<object> r;
            r = this.SystemBehaviorControl.ContainsId(rid);
            if (r != null && r.Count > 0)
                {
                r.Add(this);
                return r;
                }
            r = this.ProcessBehaviorControl.ContainsId(rid);
            if (r != null && r.Count > 0)
                {
                r.Add(this);
                return r;
                }

            r = this.KernelRuleCollection.ContainsId(rid);
            if (r != null && r.Count > 0)
                {
                r.Add(this);
                return r;
                }
            return null;
            }


        public void EnsureRanksAreValid()
            {
            this.KernelRuleCollection.EnsureRanksAreValid();
            }


        /// <summary>
        /// Always throws InvalidOperationException; this container creates no ranks of its own.
        /// </summary>
        public int GenerateRank()
            {
            throw new InvalidOperationException();
            }

        #region IReservedId Membres

        [Browsable(false)]
        public long Id
            {
            get
                {
                return this.SystemBehaviorControl.Id;
                }
            // The two controls get back-to-back id blocks: if the system block reserves n ids
            // starting at value, the process block starts at value + n. Reading Id returns only
            // the start of the system block.
            set
                {
                this.SystemBehaviorControl.Id = value;
                this.ProcessBehaviorControl.Id = value + this.SystemBehaviorControl.ReservedIdsCount;
                }
            }

        [Browsable(false)]
        public uint ReservedIdsCount
            {
            get
                {
                // The total matches the two blocks laid out by the Id setter, so ids from Id up to
                // Id + total - 1 belong to this object.
                return this.SystemBehaviorControl.ReservedIdsCount + this.ProcessBehaviorControl.ReservedIdsCount;
                }
            }
        #endregion
        }
    }

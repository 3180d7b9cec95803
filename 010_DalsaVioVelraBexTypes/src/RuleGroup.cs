/*
 * Represents a named, described rule group with an enabled/disabled state. Before a rename is
 * applied, it asks MemberChanging subscribers whether to allow it, and any subscriber can veto it.
 * It also gives groups an order in which the default group comes first, picks a colour from the
 * state, and writes State, Name and Description as XML attributes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using DalsaVio.ComponentModel;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    public sealed class RuleGroup : skEntity, INotifyMemberChanging
    {

        [Browsable(false)]
        public static string DefaultGroupName = "Default Group";

        [Browsable(false)]
        public static Color EnabledColor = Color.Green;

        [Browsable(false)]
        public static Color DisabledColor = Color.Red;

        /// <summary>
        /// Invocation list for MemberChanging. Adding and removing handlers lock on this instance.
        /// </summary>
        private MemberChangingEventHandler? _membersUpdatingDelegate = null;

        public event MemberChangingEventHandler MemberChanging
        {
            add
            {
                lock (this)
                {
                    this._membersUpdatingDelegate += value;
                }
            }

            remove
            {
                lock (this)
                {
                    this._membersUpdatingDelegate -= value;
                }
            }
        }

        [Browsable(false)]
        public override eState State
        {
            get
            {
                return this._State;
            }
            set
            {
                this._State = value;
            }
        }

        [Browsable(false)]
        public RuleGroupCollection? ParentCollection
        {
            get
            {
                return this.Parent as RuleGroupCollection;
            }
            set
            {
                this.Parent = value;
            }
        }

        [Browsable(false)]
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // A vetoed rename is dropped silently: the name stays as it was and no exception
                // is raised.
                if (!this.CanChangeMember("name", value, base.Name))
                {
                    return;
                }
                base.Name = value;
            }
        }

        private bool CanChangeMember(string info, object? nval, object? oval)
        {
            MemberChangingEventArgs m = new MemberChangingEventArgs(info, nval, oval);
            // Reads the delegate into a local first, so a handler removed concurrently cannot make
            // it null between the check and the call.
            MemberChangingEventHandler? eventDelegate = this._membersUpdatingDelegate;
            if (eventDelegate != null)
            {
                eventDelegate(this, m);
            }
            // Any single handler that sets Cancel blocks the change; with no handlers, the change
            // is always allowed.
            return !m.Cancel;
        }

        /// <summary>
        /// A group named DefaultGroupName always returns -1 when it is the left side, so it sorts
        /// before all others. A null argument compares as 0. The remaining pairs use
        /// string.CompareTo on the names.
        /// </summary>
        public int CompareTo(RuleGroup? group)
        {
            try
            {
                if (Name.Equals(DefaultGroupName))
                {
                    return -1;
                }
                if (group == null)
                {
                    return 0;
                }
                if (group.Name.Equals(DefaultGroupName))
                {
                    return 1;
                }
                return Name.CompareTo(group.Name);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LogOnly);
            }
            return 0;
        }

        /// <summary>
        /// Enabled and Disabled use the two static colours, which callers can reassign. Any other
        /// state gives black.
        /// </summary>
        public Color GetStateColor()
        {
            if (State == eState.Disabled)
            {
                return DisabledColor;
            }
            if (State == eState.Enabled)
            {
                return EnabledColor;
            }
            return Color.Black;
        }

        public RuleGroup()
        {
        }

        /// <summary>
        /// Goes through the Name setter, but a new instance has no MemberChanging subscribers yet,
        /// so the copied name is never vetoed.
        /// </summary>
        public RuleGroup(RuleGroup from)
        {
            this.Name = from.Name;
            this.Description = from.Description;
            this.State = from.State;
        }

        public RuleGroup(string Name, string Description) : this()
        {
            this.Name = Name;
            this.Description = Description;
        }

        // XML Configuration
        public override void ToXmlCallBack(object? sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "State", this.State, w);
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Description", Description, w);
        }
    }
}

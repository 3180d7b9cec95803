/*
 * Keeps rule groups in a list where names are unique ignoring case, and finds groups by position
 * or by name. When a group is added, the collection subscribes to its MemberChanging event, so it
 * can reject a rename to any name already in the list. It raises events before and after an add
 * and before a removal, refuses to remove the default group, and can order groups with the default
 * group first. The derived classes add only a constructor taking the parent policy.
 */
using System;
using DalsaVio.ComponentModel;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
    public class RuleGroupCollection : XmlGenerableCollection
    {
        private skPolicy _parent;

        public skPolicy ParentPolicy { get => _parent; set => _parent = value; }

        public RuleGroup this[int Index]
        {
            get
            {
                return List[Index] as RuleGroup;
            }
            set
            {
                List[Index] = value;
            }
        }

        /// <summary>
        /// Finds by name through ToLower on both sides, so "Web" and "web" find the same group.
        /// Returns null when no group matches.
        /// </summary>
        public RuleGroup? this[string Name]
        {
            get
            {
                foreach (RuleGroup group in List)
                {
                    if (group.Name.ToLower() == Name.ToLower())
                    {
                        return group;
                    }
                }
                return null;
            }

            // Replaces every entry whose name matches, and throws DalsaVioException when none
            // matches, so it cannot be used to append.
            set
            {
                bool bfound = false;
                for (int i = 0; i < List.Count; i++)
                {
                    if (((RuleGroup)List[i]).Name.ToLower() == Name.ToLower())
                    {
                        List[i] = value;
                        bfound = true;
                    }
                }
                if (!bfound)
                {
                    throw new DalsaVioException(Messages.GetString("Entity Not Found !") + Name);
                }
            }
        }

        public event EventHandler? GroupAdded;
        public event EventHandler? GroupBeforeAdd;
        public event EventHandler? GroupRemoved;

        /// <summary>
        /// Bubble sort using RuleGroup.CompareTo: passes repeat until one makes no swap, so the
        /// default group moves to the front and the rest end up in name order.
        /// </summary>
        public void Sort()
        {
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < this.Count - 1; i++)
                {
                    if (this[i].CompareTo(this[i + 1]) > 0)
                    {
                        RuleGroup tmp = this[i];
                        this[i] = this[i + 1];
                        this[i + 1] = tmp;
                        swapped = true;
                    }
                }
            }
        }

        public bool Exists(RuleGroup group)
        {
            if (this[group.Name] == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as Add, except the group's ParentCollection is left unchanged.
        /// </summary>
        public void AddNoParent(RuleGroup group)
        {
            if (Exists(group))
            {
                return;
            }
            if (GroupBeforeAdd != null)
            {
                GroupBeforeAdd(group, null);
            }
            group.MemberChanging += Group_MemberChanging;
            List.Add(group);
            if (GroupAdded != null)
            {
                GroupAdded(group, null);
            }
        }

        private void Group_MemberChanging(object? sender, MemberChangingEventArgs e)
        {
            if ((sender is not RuleGroup group))
            {
                return;
            }
            if ((e == null))
            {
                return;
            }
            string? newval = e.NewValue as string;
            if (newval == null)
            {
                return;
            }
            // The new name is checked against every group in this collection, including the one
            // being renamed. So renaming "Web" to "WEB" is also cancelled, because the lookup
            // finds that group itself.
            e.Cancel = (this[newval] != null);
        }

        public void Add(RuleGroup group)
        {
            // A group whose name is already present is ignored without an event or an error.
            if (Exists(group))
            {
                return;
            }
            if (GroupBeforeAdd != null)
            {
                GroupBeforeAdd(group, null);
            }
            // Subscribes before the group is added, so from this point renames that would clash
            // are vetoed.
            group.MemberChanging += Group_MemberChanging;
            List.Add(group);
            group.ParentCollection = this;
            if (GroupAdded != null)
            {
                GroupAdded(group, null);
            }
        }

        public void Remove(RuleGroup group)
        {
            // Compared with ==, so unlike the name lookup this check is case-sensitive.
            if (group.Name == RuleGroup.DefaultGroupName)
            {
                throw new DalsaVioException(Messages.GetString("Default Configuration Group cannot be removed"));
            }
            // Raised while the group is still in the list and still has this collection as its
            // parent.
            if (GroupRemoved != null)
            {
                GroupRemoved(group, null);
            }
            this.List.Remove(group);
            group.MemberChanging -= Group_MemberChanging;
            group.ParentCollection = null;
        }
        public RuleGroupCollection()
        {
        }

        public RuleGroupCollection(skPolicy parentPolicy)
        {
            this.ParentPolicy = parentPolicy;
        }
        public override Type Type
        {
            get { return typeof(RuleGroup); }
        }
    }

    public sealed class ApRuleGroupCollection : RuleGroupCollection
    {
        public ApRuleGroupCollection(skPolicy parent) : base(parent)
        {
        }
    }

    public sealed class DeviceRuleGroupCollection : RuleGroupCollection
    {
        public DeviceRuleGroupCollection(skPolicy parent) : base(parent)
        {

        }
    }

    public sealed class NetworkRuleGroupCollection : RuleGroupCollection
    {
        public NetworkRuleGroupCollection(skPolicy parent) : base(parent)
        {

        }
    }

    public sealed class ApplicationRuleGroupCollection : RuleGroupCollection
    {
        public ApplicationRuleGroupCollection(skPolicy parent) : base(parent)
        {

        }
    }

    public sealed class ExtensionRuleGroupCollection : RuleGroupCollection
    {
        public ExtensionRuleGroupCollection(skPolicy parent) : base(parent)
        {

        }
    }

    public sealed class TrustedRuleGroupCollection : RuleGroupCollection
    {
        public TrustedRuleGroupCollection(skPolicy parent) : base(parent)
        {

        }
    }
}

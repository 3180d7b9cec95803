/*
 * Finds which agent groups hold configuration entries that match a given IP entry and a given
 * NetBIOS entry. MatchAgentInfo first sorts the groups by ascending Rank with AgentGroupComparer.
 * It then collects, for each group, the matching IP entries and the matching NetBIOS entries into
 * one reused list. A group is recorded with a copy of that list only when something matched.
 * Results therefore come back in rank order, with each group's IP matches ahead of its NetBIOS
 * matches.
 */
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentGroupConfiguration;
using DalsaVio.Utils.Validation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel
{
    public class EntryMatchResult
    {
        public List<AgentGroupEntry> EntryList { get; private set; }
        public SKAgentGroup AgentGroup { get; private set; }
        public EntryMatchResult(SKAgentGroup group, List<AgentGroupEntry> entries)
        {
            // The list is copied because MatchAgentInfo reuses the same list for every group and
            // clears it after each one; keeping the reference would leave every result empty.
            this.EntryList = new List<AgentGroupEntry>(entries);
            this.AgentGroup = group;
        }
    }

    public class AgentGroupMatch
    {
        public List<EntryMatchResult> MatchAgentInfo(SKAgentGroupCollection agentGroups, AgentGroupIPEntry ipEntry, AgentGroupNetBiosEntry netbiosEntry)
        {
            List<EntryMatchResult> matchResult = new List<EntryMatchResult>();
            List<AgentGroupEntry> matchEntry = new List<AgentGroupEntry>();
            // Sorting reorders the caller's collection in place, lowest Rank first, and the
            // returned results follow that order.
            agentGroups.Sort(new AgentGroupComparer());

            foreach (SKAgentGroup group in agentGroups)
            {
                // An entry that is not valid is skipped; if neither entry is valid, no group can
                // match and the returned list is empty.
                if (ipEntry.IsValid())
                {
                    GetMatchingIP(group, ipEntry, ref matchEntry);
                }
                if (netbiosEntry.IsValid())
                {
                    GetMatchingNetBios(group, netbiosEntry, ref matchEntry);
                }
                if (matchEntry.Count > 0)
                {
                    matchResult.Add(new EntryMatchResult(group, matchEntry));
                }
                matchEntry.Clear();
            }
            return matchResult;
        }

        private void GetMatchingIP(SKAgentGroup group, AgentGroupIPEntry entry, ref List<AgentGroupEntry> entries)
        {
            foreach (AgentGroupIPEntry ipEntry in group.IPConfiguration)
            {
                if (this.EntryMatch(entry, ipEntry))
                {
                    entries.Add(ipEntry);
                }
            }
        }

        private void GetMatchingNetBios(SKAgentGroup group, AgentGroupNetBiosEntry entry, ref List<AgentGroupEntry> entries)
        {
            foreach (AgentGroupNetBiosEntry netBiosEntry in group.NetBiosConfiguration)
            {
                if (this.EntryMatch(entry, netBiosEntry))
                {
                    entries.Add(netBiosEntry);
                }
            }
        }

        private bool EntryMatch(AgentGroupNetBiosEntry first, AgentGroupNetBiosEntry second)
        {
            if (first == null || second == null)
            {
                throw new InvalidOperationException();
            }

            // The stored value is a pattern in which each * stands for any run of characters,
            // anchored to the whole name and compared in lower case: a stored "pc*" becomes
            // ^pc(?:.*)$ and matches "PC-01".
            Regex pat = new Regex("^" + second.Value.ToLowerInvariant().Replace("*", @"(?:.*)") + "$");
            return pat.IsMatch(first.Value.ToLowerInvariant());
        }

        private bool EntryMatch(AgentGroupIPEntry first, AgentGroupIPEntry second)
        {
            IPAddress firstIP;

            // Only a candidate that is a single, parsable IP address can match; a candidate range,
            // subnet or unparsable text returns false. The stored entry's type then picks the
            // test: equality for an IP, containment for a range or a subnet, and false for any
            // other type.
            if (first.IPEntryType == AgentGroupIPEntry.EIPEntryType.IP && IPAddress.TryParse(first.Value, out firstIP))
            {
                switch (second.IPEntryType)
                {
                    case AgentGroupIPEntry.EIPEntryType.IP:
                        return first.Equals(second);
                    case AgentGroupIPEntry.EIPEntryType.IPRange:
                        IPAddressRange ipRange = new IPAddressRange(second.Value);
                        return ipRange.IsInRange(firstIP);
                    case AgentGroupIPEntry.EIPEntryType.Subnet:
                        return IPSubnet.ContainsAddress(firstIP, second.ComputeSubnet(), second.ComputeMaskIP());
                }
            }
            return false;
        }

        public class AgentGroupComparer : IComparer
        {
            /// <summary>
            /// Orders groups by ascending Rank, and throws InvalidOperationException if either
            /// object is not an SKAgentGroup.
            /// </summary>
            int IComparer.Compare(Object x, Object y)
            {
                SKAgentGroup y1Group = y as SKAgentGroup;
                SKAgentGroup x1Group = x as SKAgentGroup;

                if (x1Group == null || y1Group == null)
                {
                    throw new InvalidOperationException();
                }

                if (x1Group.Rank == y1Group.Rank)
                {
                    return 0;
                }

                if (x1Group.Rank > y1Group.Rank)
                {
                    return 1;
                }

                return -1;
            }
        }

    }
}

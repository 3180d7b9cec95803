using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;
using pelvoTro.Properties;

namespace pelvoTro
{
    /// <summary>
    /// State and helpers shared by the wizard pages.
    /// </summary>
    public static class Miscelaneous
    {
        /// <summary>
        /// Exit codes of RpcUpExec, as shown in the result list.
        /// </summary>
        public enum eRPCerror
        {
            eRPCSuccess = 0,
            eRPCBadIpAddress = 4,
            eRPCRpcUpExecError = 7,
        }

        /// <summary>
        /// An agent edition offered on the agent page: its value in the agent table, label and
        /// default choice.
        /// </summary>
        public class AgentTypeItem
        {
            public long Value;
            public string Label;
            public bool Check;
        }

        public static volatile bool IsDeploying;
        public static bool Deployed;

        public static readonly string ApplicationPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            Messages.Instance.Company,
            "pelvoTro");

        public static readonly string RpcUpExecPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RpcUpExec.exe");

        public static AgentTypeItem ProType = new AgentTypeItem();
        public static AgentTypeItem SecureType = new AgentTypeItem();

        /// <summary>
        /// Agent package names (without ".msi") by the sum of the chosen edition values.
        /// </summary>
        public static Dictionary<long, string> Agents = new Dictionary<long, string>();

        public static bool CheckIpValidity(string ip)
        {
            return NetworkUtils.IsValidIp(ip);
        }

        public static string GetEnvironmentVariable(string name)
        {
            return Environment.GetEnvironmentVariable(name);
        }

        public static void SetEnvironmentVariable(string name, string value)
        {
            Environment.SetEnvironmentVariable(name, value);
        }

        /// <summary>
        /// Puts the collected values in the environment RpcUpExec inherits.
        /// </summary>
        public static void SetVariables()
        {
            foreach (KeyValuePair<string, string> value in Configuration.Values)
            {
                SetEnvironmentVariable(value.Key, value.Value);
            }
        }

        /// <summary>
        /// Reads the agent packages of the product resource: each element of the company's node
        /// gives its edition value (last word of its first attribute, in hex) and package name.
        /// </summary>
        public static void DeserializeProductSrx()
        {
            foreach (XmlNode node in CompanyNodes(Resources.product))
            {
                if (node.Attributes.Count >= 2)
                {
                    string[] split = node.Attributes[0].Value.Split(' ');
                    long key = long.Parse(split[split.Length - 1], NumberStyles.HexNumber);
                    if (!Agents.ContainsKey(key))
                    {
                        Agents.Add(key, node.Attributes[1].Value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the editions of the licence resource: the first is the professional one, chosen by
        /// default, the second the secure one.
        /// </summary>
        public static void DeserializeCgiSrxAndSetAgentTypesLabels()
        {
            List<AgentTypeItem> types = new List<AgentTypeItem>();
            foreach (XmlNode product in CompanyNodes(Resources.cgi))
            {
                foreach (XmlNode node in product.ChildNodes)
                {
                    types.Add(new AgentTypeItem
                    {
                        Value = long.Parse(node.Attributes[0].Value, NumberStyles.HexNumber),
                        Label = node.Attributes[1].Value,
                    });
                }
            }
            if (types.Count > 0)
            {
                ProType = types[0];
                ProType.Check = true;
            }
            if (types.Count > 1)
            {
                SecureType = types[1];
            }
        }

        private static IEnumerable<XmlNode> CompanyNodes(byte[] srx)
        {
            List<XmlNode> nodes = new List<XmlNode>();
            if (srx == null)
            {
                return nodes;
            }
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(new MemoryStream(srx));
                foreach (XmlNode company in document.SelectNodes("/srx/company"))
                {
                    if (string.Equals(company.Attributes[0].Value, Messages.Instance.Company, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (XmlNode node in company.ChildNodes)
                        {
                            if (node.NodeType == XmlNodeType.Element)
                            {
                                nodes.Add(node);
                            }
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                Logger.LogException(ex);
            }
            return nodes;
        }
    }
}

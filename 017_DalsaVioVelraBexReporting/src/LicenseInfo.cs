/*
 * Loads two lookup tables from XML resources embedded as byte arrays, keeping only entries under
 * the company element that matches the current company name. Modules maps hex numbers to product
 * names, and Licenses maps hex indices to license strings. The constructor runs both parses right
 * away, so a new instance is ready as soon as it is built. Each parse logs its own exception and
 * does not rethrow, so one parse failing leaves the other table untouched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls.Winform;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Controls.Winform.Colors;
using DalsaVio._Controls.Winform.Paging;

using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Helpers;
using DalsaVio.VelraBex.Types.Classes.Helpers;

using WinInterfaces = DalsaVio.VelraBex._Interfaces;
using WinTypes = DalsaVio.VelraBex._Types;
using System.IO;
using DalsaVio.VelraBex.Reporting.Properties;
using System.Globalization;

namespace DalsaVio.VelraBex.Reporting
{
    /// <summary>
    /// Each new instance re-reads and re-parses both embedded resources.
    /// </summary>
    internal class LicenseInfo
    {
         /// <summary>
         /// Key is the hex number taken from the last space-separated token of a product's first
         /// attribute; value is its second attribute. When two products give the same key, the
         /// first one is kept.
         /// </summary>
         private SortedDictionary<long, string> _modules;
        /// <summary>
        /// Key is the hex value of a product's first attribute; value is its second attribute.
        /// Entries are read only from the single product element under the matching company.
        /// </summary>
        private SortedDictionary<long, string> _licenses;

        public SortedDictionary<long, string> Modules
        {
            get { return _modules; }
            set { _modules = value; }
        }

        public SortedDictionary<long, string> Licenses
        {
            get { return _licenses; }
            set { _licenses = value; }
        }

        public LicenseInfo()
        {
            // Both tables must exist before the parses run, because the parses add to them instead
            // of assigning them.
            Modules = new SortedDictionary<long, string>();
            Licenses = new SortedDictionary<long, string>();
            
            // The two parses are independent. If one throws partway through, its table keeps
            // whatever entries were added before the failure.
            DeserializeProductSrx();
            DeserializeCgiSrx();
        }

        private void DeserializeProductSrx()
        {
            using (XmlTextReader xmlReader = new XmlTextReader(new MemoryStream(Resources.product)))
            {
                try
                {
                    // Dropping whitespace nodes keeps formatting text out of ChildNodes and
                    // FirstChild, which both parses walk by position.
                    xmlReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;

                    XmlDocument _xmlDocument = new XmlDocument();
                    _xmlDocument.Load(xmlReader);

                    XmlNode xmlNodeSrx = _xmlDocument.DocumentElement;
                    // If the root element is not named srx, nothing is loaded and no error is
                    // raised.
                    if (xmlNodeSrx.Name == "srx")
                    {
                        foreach (XmlNode xmlNodeSerie in xmlNodeSrx.ChildNodes)
                        {
                            // Only a company element with exactly one attribute is used, and that
                            // attribute must equal the current company name, compared
                            // case-insensitively through ToLower.
                            if (xmlNodeSerie.NodeType == XmlNodeType.Element && xmlNodeSerie.Name == "company" && xmlNodeSerie.Attributes.Count == 1 && xmlNodeSerie.Attributes[0].Value.ToLower() == Messages.Instance.Company.ToLower())
                            {
                                foreach (XmlNode xmlNodeProduct in xmlNodeSerie.ChildNodes)
                                {
                                    // Attributes are read by position, not by name. Nodes with
                                    // fewer than two attributes are skipped.
                                    if (xmlNodeProduct.Attributes.Count >= 2)
                                    {
                                        string key = xmlNodeProduct.Attributes[0].Value;
                                        string value = xmlNodeProduct.Attributes[1].Value;

                                        string[] split = key.Split(new char[] { ' ' });
                                        if (split.Length > 0)
                                        {
                                            // Example: a first attribute of "X 1A" splits into "X"
                                            // and "1A", giving key 0x1A = 26. A token that is not
                                            // hex throws, which ends the whole parse at the catch
                                            // below.
                                            long _key = long.Parse(split[split.Length - 1], NumberStyles.HexNumber);
                                            if (!Modules.ContainsKey(_key))
                                            {
                                                Modules.Add(_key, value);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged without rethrowing, so the constructor still
                    // finishes.
                    Logger.Instance.ShowException(e, Logger.eLogMode.WinLogMode, false);
                }
            }
        }

        /// <summary>
        /// Expects a stricter layout than the product parse: the matching company must have exactly
        /// one child, and that child must be named product.
        /// </summary>
        private void DeserializeCgiSrx()
        {
            using (XmlTextReader xmlReader = new XmlTextReader(new MemoryStream(Resources.cgi)))
            {
                try
                {
                    xmlReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;

                    XmlDocument _xmlDocument = new XmlDocument();
                    _xmlDocument.Load(xmlReader);

                    XmlNode xmlNodeSrx = _xmlDocument.DocumentElement;
                    if (xmlNodeSrx.Name == "srx")
                    {
                        foreach (XmlNode xmlNodeCompany in xmlNodeSrx.ChildNodes)
                        {
                            if (xmlNodeCompany.NodeType == XmlNodeType.Element && xmlNodeCompany.Name == "company" && xmlNodeCompany.Attributes.Count == 1 && xmlNodeCompany.Attributes[0].Value.ToLower() == Messages.Instance.Company.ToLower())
                            {
                                if (xmlNodeCompany.ChildNodes.Count == 1 && xmlNodeCompany.FirstChild.Name == "product")
                                {
                                    foreach (XmlNode xmlNodeProduct in xmlNodeCompany.FirstChild.ChildNodes)
                                    {
                                        // The value is read through the attribute's text child.
                                        // Example: "FF" becomes 255.
                                        long indice = long.Parse(xmlNodeProduct.Attributes[0].FirstChild.Value, System.Globalization.NumberStyles.HexNumber);
                                        string value = xmlNodeProduct.Attributes[1].FirstChild.Value;

                                        // Add throws on a duplicate index, which is caught below
                                        // and skips all remaining entries.
                                        Licenses.Add(indice, value);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.WinLogMode, false);
                }
            }
        }
    }
}

/*
 * Records one licence product: seat counts, owner, serial, id, expiry date and a set of EVersions
 * flags. Setting ESS, USS or SSP to a positive count also switches on that product's flag, and
 * those setters never clear flags; only Reset and ExpiredLicence do. The + operator sums counts
 * into a new instance, and MyData saves or loads the whole object through XmlUtils.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.License
{
    public class Product2 : XmlGenerable
    {
        private int _ess;
        /// <summary>
        /// MinValue means no end date was set or the text was blank; MaxValue means unlimited.
        /// </summary>
        private DateTime _endPeriod = DateTime.MinValue;
        private Guid _id = Guid.Empty;
        private string _owner = string.Empty;
        private EVersions _product;
        private int _primary;
        private int _secondary;
        private string _serial = string.Empty;
        private int _ssp;
        private int _uss;

        public Product2()
        {
        }

        /// <summary>
        /// Copies every field, including the product flags and the end date.
        /// </summary>
        public Product2(Product2 from)
        {
            if (from == null)
                throw new ArgumentNullException("from");

            _id = from._id;
            _product = from._product;
            _ess = from._ess;
            _uss = from._uss;
            _ssp = from._ssp;
            _primary = from._primary;
            _secondary = from._secondary;
            _endPeriod = from._endPeriod;
            _owner = from._owner;
            _serial = from._serial;
        }

        /// <summary>
        /// The part of ESS not covered by USS, floored at zero: ESS 10 with USS 3 gives 7, and ESS
        /// 2 with USS 5 gives 0.
        /// </summary>
        public int ProfessionalEdition => Math.Max(_ess - _uss, 0);

        public int SecureEdition => _uss;

        public int Total => _ess;

        public string Owner
        {
            get => _owner;
            set => _owner = value;
        }

        public string Serial
        {
            get => _serial;
            set => _serial = value;
        }

        [Browsable(false)]
        public string ID
        {
            get => _id.ToString();
            // Text that is not a valid Guid, null included, is swallowed and the previous id
            // stays.
            set
            {
                try
                {
                    _id = new Guid(value);
                }
                catch
                {
                }
            }
        }

        // ReSharper disable once InconsistentNaming
        public int ESS
        {
            get => _ess;
            set
            {
                // Only a positive value sets the flag; setting zero later leaves the flag on.
                if (value > 0)
                    _product |= EVersions.EndpointSecuritySuite;
                _ess = value;
            }
        }

        public int USS
        {
            get => _uss;
            set
            {
                if (value > 0)
                    _product |= EVersions.FlexibleDataEncryption;
                _uss = value;
            }
        }

        public int SSP
        {
            get => _ssp;
            set
            {
                if (value > 0)
                    _product |= EVersions.ServerSideEdition;
                _ssp = value;
            }
        }

        public int Primary
        {
            get => _primary;
            set => _primary = value;
        }

        public int Secondary
        {
            get => _secondary;
            set => _secondary = value;
        }

        public string EndPeriod
        {
            // Write-only. "unlimited" in any letter case, or the exact text "Non limitée !", maps
            // to MaxValue, and blank text maps to MinValue. Trimmed text of length 10 or 8 is
            // parsed as day/month/year with a four- or two-digit year. Null, any other length, or
            // text that fails to parse leaves the previous date unchanged.
            set
            {
                try
                {
                    const string dateFormatDdMMyyyy = "dd/MM/yyyy";
                    const string dateFormatDdMMyy = "dd/MM/yy";

                    if (value != null && value.Equals("Non limitée !"))
                        _endPeriod = DateTime.MaxValue;
                    else if (value != null && value.ToLowerInvariant().Equals("unlimited"))
                        _endPeriod = DateTime.MaxValue;
                    else if (value != null && string.IsNullOrEmpty(value.Trim()))
                        _endPeriod = DateTime.MinValue;
                    else
                    {
                        if (value != null && value.Trim().Length == dateFormatDdMMyyyy.Length)
                            _endPeriod = DateTime.ParseExact(value.Trim(), dateFormatDdMMyyyy, CultureInfo.InvariantCulture);
                        else if (value != null && value.Trim().Length == dateFormatDdMMyy.Length)
                            _endPeriod = DateTime.ParseExact(value.Trim(), dateFormatDdMMyy, CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                }
            }
        }

        [Browsable(false)]
        public DateTime ExpiredDate => _endPeriod;


        // ReSharper disable once InconsistentNaming
        [Browsable(false)]
        public byte[] MyData
        {
            // Both directions go through XmlUtils, so the byte layout is whatever XmlUtils saves
            // and loads.
            get => XmlUtils.SaveConfigurationToByteArray(this);
            set => XmlUtils.LoadConfiguration(this, value);
        }

        public EVersions ProductVersion
        {
            get => _product;
        }

        public static Product2 operator +(Product2 product1, Product2 product2)
        {
            if (product1 == null) throw new ArgumentNullException("product1");
            if (product2 == null) throw new ArgumentNullException("product2");

            // Only counts are summed; owner, serial, id and end date start at their defaults.
            // Flags come from the setters on the sums, so USS 0 plus USS 2 gives USS 2 with its
            // flag on.
            var product = new Product2
                {
                    ESS = (product1.ESS + product2.ESS),
                    USS = (product1.USS + product2.USS),
                    SSP = (product1.SSP + product2.SSP),
                    Primary = (product1.Primary + product2.Primary),
                    Secondary = (product1.Secondary + product2.Secondary)
                };
            return product;
        }

        internal void Reset()
        {
            ESS = 0;
            USS = 0;
            SSP = 0;
            Primary = 0;
            Secondary = 0;
            // Needed because setting the counts to zero above does not clear flags set earlier.
            _product = EVersions.None;
        }

        internal void ExpiredLicence()
        {
            // Clears the product flags but keeps the counts, dates and identity fields.
            _product = EVersions.None;
        }
    }
}

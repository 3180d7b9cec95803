/*
 * Current licence layout: seat counts per edition, server counts, owner, serial, end date and an
 * attached sSkyAvrLic. Each count setter ORs a product flag when given a positive value, so
 * ProductVersion follows from which counts were ever positive. MyData loads the object from XML
 * bytes and then folds SSP into ESS. The + operator sums counts into a new instance, and
 * LicenceManager builds its global total that way.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    public class Product2 : XmlGenerable
    {
        private string _owner = string.Empty;
        private Guid _ID = Guid.Empty;
        //ESS secure edition + 'professionnal edition (USS + PRO)
        private int _ESS = 0;
        private int _USS = 0;
        //Antivirus protection edition
        private int _AVP = 0;
        //Server side protection edition
        private int _SSP = 0;
        private int _primary = 0;
        private int _secondary = 0;
        private string _serial = string.Empty;
        private DateTime _EndPeriod = DateTime.MinValue;
        private sSkyAvrLic _aviraLic = new sSkyAvrLic();
        private eLicenseVersion _company = eLicenseVersion.dalsavio;
        private eVersion _product = eVersion.none;

        public Product2() { }

        /// <summary>
        /// Copies counts, flags, company, identity, owner and end date; Serial and AviraLic keep
        /// their defaults in the copy.
        /// </summary>
        public Product2(Product2 from)
        {
            _ID = from._ID;
            _company = from._company;
            _product = from._product;
            _ESS = from._ESS;
            _USS = from._USS;
            _AVP = from._AVP;
            _SSP = from._SSP;
            _primary = from._primary;
            _secondary = from._secondary;
            _EndPeriod = from._EndPeriod;
            _owner = from._owner;
        }

        /// <summary>
        /// Total seats minus secure and server seats, never negative. Example: after MyData turns
        /// ESS 8 with SSP 2 into ESS 10, and with USS 3, this gives 10 - 3 - 2 = 5.
        /// </summary>
        public int ProfessionalEdition { get { return Math.Max(_ESS - _USS - SSP, 0); } }
        public int SecureEdition { get { return _USS; } }
        public int Total { get { return _ESS; } }
        public string Owner { get { return _owner; } set { _owner = value; } }
        public string Serial { get { return _serial; } set { _serial = value; } }
        [System.ComponentModel.Browsable(false)]
        public string ID
        {
            get { return _ID.ToString(); }
            // Unparseable or null GUID text is swallowed and the previous ID kept.
            set { try { _ID = new Guid(value); } catch { ;} }
        }
        public int ESS
        {
            get { return _ESS; }
            // A positive value adds the flag, but 0 or a negative value never removes it; USS, AVP
            // and SSP behave the same way.
            set
            {
                if (value > 0)
                    _product |= eVersion.EndpointSecurityAgentExtension;
                _ESS = value;
            }
        }
        public int USS
        {
            get { return _USS; }
            set
            {
                if (value > 0)
                    _product |= eVersion.FlexibleDataEncryption;
                _USS = value;
            }
        }

        public int AVP
        {
            get { return _AVP; }
            set
            {
                if (value > 0)
                    _product |= eVersion.AntiVirusProtection;
                _AVP = value;
            }
        }
        public int SSP
        {
            get { return _SSP; }
            set
            {
                if (value > 0)
                    _product |= eVersion.ServerSideEdition;
                _SSP = value;
            }
        }
        public int Primary { get { return _primary; } set { _primary = value; } }
        public int Secondary { get { return _secondary; } set { _secondary = value; } }
        public string EndPeriod
        {
            set
            {
                try
                {
                    if (value.Equals("Non limitée !"))
                        _EndPeriod = DateTime.MaxValue;
                    else if (value.ToLowerInvariant().Equals("unlimited"))
                        _EndPeriod = DateTime.MaxValue;
                    else if (string.IsNullOrEmpty(value.Trim()))
                        _EndPeriod = DateTime.MinValue;
                    else if (value.Trim().Length == "dd/MM/yyyy".Length)
                        _EndPeriod = DateTime.ParseExact(value.Trim(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    else if (value.Trim().Length == "dd/MM/yy".Length)
                        _EndPeriod = DateTime.ParseExact(value.Trim(), "dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch { ; }
            }
        }
        [System.ComponentModel.Browsable(false)]
        public DateTime ExpiredDate { get { return _EndPeriod; } }
        [System.ComponentModel.Browsable(false)]
        public sSkyAvrLic AviraLic
        {
            get { return _aviraLic; }
            set { _aviraLic = value; }
        }


        [System.ComponentModel.Browsable(false)]
        public byte[] MyData
        {
            set
            {
                XmlUtils.LoadConfiguration(this, value);
                // Goes through the ESS setter, so a licence whose only seats are SSP also gains
                // EndpointSecurityAgentExtension.
                ESS += SSP;
            }
        }

        public eLicenseVersion Company { get { return _company; } }
        public eVersion ProductVersion { get { return _product; } }

        /// <summary>
        /// Builds a fresh instance through the setters, so the sum's flags come only from which
        /// summed counts are positive. ID, owner, serial, end date, company and AviraLic are not
        /// carried over. ESS is summed directly, so SSP is not folded into it a second time.
        /// </summary>
        public static Product2 operator +(Product2 p1, Product2 p2)
        {
            Product2 retour = new Product2();
            retour.ESS = p1.ESS + p2.ESS;
            retour.USS = p1.USS + p2.USS;
            retour.SSP = p1.SSP + p2.SSP;
            retour.AVP = p1.AVP + p2.AVP;
            retour.Primary = p1.Primary + p2.Primary;
            retour.Secondary = p1.Secondary + p2.Secondary;
            return retour;
        }
        /// <summary>
        /// Zeroing through the setters cannot clear flags, hence the explicit reset of _product at
        /// the end; ID, owner, serial and end date are kept.
        /// </summary>
        internal void Reset()
        {
            AVP = 0;
            ESS = 0;
            USS = 0;
            SSP = 0;
            Primary = 0;
            Secondary = 0;
            _product = eVersion.none;
        }
        /// <summary>
        /// Only the flags are cleared and the counts stay, so LicenceManager still reports an
        /// expired licence's counts while isPermitEnv returns false for it.
        /// </summary>
        internal void ExpiredLicence()
        {
            _product = eVersion.none;
        }
    }
}

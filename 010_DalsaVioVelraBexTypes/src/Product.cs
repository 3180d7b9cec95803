/*
 * Older licence layout, filled from XML bytes through MyData. Its on/off options are write-only.
 * Each option setter records the option and sets the owning company. When the option is not Off,
 * it also ORs a product flag into ProductVersion, so the flags end up as the union of all enabled
 * options. Only ID, Owner, Master, Slave, the end date, Company and ProductVersion can be read
 * back. LicenceManager.Add tries this layout after Product2 and treats a non-empty ID as an
 * old-format licence.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    public class Product : XmlGenerable
    {
        /// <summary>
        /// Overwritten by every option setter, so it reflects whichever setter ran last, whether or
        /// not that option was enabled.
        /// </summary>
        private eLicenseVersion _company;
        /// <summary>
        /// Only ever grows through |=, because an Off value ORs in 0; setting an option back to Off
        /// removes nothing, and only ExpiredLicence clears it.
        /// </summary>
        private eVersion _product;
        private string _Owner = string.Empty;
        private Guid _ID = Guid.Empty;
        private eOnOff _DPE = eOnOff.Off;
        private eOnOff _ESA = eOnOff.Off;
        private eOnOff _DCS = eOnOff.Off;
        private eOnOff _FDE = eOnOff.Off;
        private eOnOff _antivirus = eOnOff.Off;
        private eOnOff _DrasaZa = eOnOff.Off;
        private eOnOff _PrirerixBasic = eOnOff.Off;
        private eOnOff _PrirerixPremium = eOnOff.Off;
        private eOnOff _RenlazaBasic = eOnOff.Off;
        private eOnOff _RenlazaPremium = eOnOff.Off;
        /// <summary>
        /// Both server counts default to 1, not 0.
        /// </summary>
        private int _Master = 1;
        private int _Slave = 1;
        private DateTime _EndPeriod = DateTime.MinValue;

        public Product() { }

        /// <summary>
        /// Copies identity, company, flags, counts, end date and owner; the individual option
        /// fields keep their Off defaults.
        /// </summary>
        public Product(Product from)
        {
            _ID = from._ID;
            _company = from._company;
            _product = from._product;
            Master = from.Master;
            Slave = from.Slave;
            _EndPeriod = from._EndPeriod;
            _Owner = from.Owner;
        }

        public string Owner { get { return _Owner; } set { _Owner = value; } }
        
        [System.ComponentModel.Browsable(false)]
        public string ID { get { return _ID.ToString(); } 
            // An unparseable or null string throws inside the try and is swallowed, so the
            // previous ID (Guid.Empty by default) stays.
            set { try { _ID = new Guid(value); } catch { ;} }
        }

        #region PDE
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff DPE
        {
            // Maps to IntrusionDetection, as do ESA, DCS and the four Prirerix and Renlaza
            // options. FDE and Antivirus map to their own flags, and DrasaZa maps to ALL.
            set
            {
                _DPE = value;
                _company = eLicenseVersion.dalsavio;
                _product |= (_DPE == eOnOff.Off) ? 0 : eVersion.IntrusionDetection;
            }
        }
        #endregion
        #region ESA
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff ESA
        {
            set
            {
                _ESA = value;
                _company = eLicenseVersion.dalsavio;
                _product |= (_ESA == eOnOff.Off) ? 0 : eVersion.IntrusionDetection;
            }
        }
        #endregion
        #region DCS
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff DCS
        {
            set
            {
                _DCS = value;
                _company = eLicenseVersion.dalsavio;
                _product |= (_DCS == eOnOff.Off) ? 0 : eVersion.IntrusionDetection;
            }
        }
        #endregion
        #region FDE
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff FDE
        {
            set
            {
                _FDE = value;
                _company = eLicenseVersion.dalsavio;
                _product |= (_FDE == eOnOff.Off) ? 0 : eVersion.FlexibleDataEncryption;
            }
        }
        #endregion
        #region antivirus
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff Antivirus
        {
            set
            {
                _antivirus = value;
                _company = eLicenseVersion.dalsavio;
                _product |= (_antivirus == eOnOff.Off) ? 0 : eVersion.AntiVirusProtection;
            }
        }
        #endregion

        #region DrasaZa
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff DrasaZa
        {
            set
            {
                _DrasaZa = value;
                // Sets company drasaza and ORs in eVersion.ALL, so one enabled DrasaZa option
                // grants every flag that ALL contains.
                _company = eLicenseVersion.drasaza;
                _product |= (_DrasaZa == eOnOff.Off) ? 0 : eVersion.ALL;
            }
        }
        #endregion

        #region PrirerixBasic
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff PrirerixBasic
        {
            set
            {
                _PrirerixBasic = value;
                // Both Prirerix options set company matrix, and both Renlaza options below set
                // renlaza.
                _company = eLicenseVersion.matrix;
                _product |= (_PrirerixBasic == eOnOff.Off) ? 0 : eVersion.IntrusionDetection;
            }
        }
        #endregion

        #region PrirerixPremium
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff PrirerixPremium
        {
            set
            {
                _PrirerixPremium = value;
                _company = eLicenseVersion.matrix;
                _product |= (_PrirerixPremium == eOnOff.Off) ? 0 : eVersion.IntrusionDetection;
            }
        }
        #endregion
        #region RenlazaBasic
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff RenlazaBasic
        {
            set
            {
                _RenlazaBasic = value;
                _company = eLicenseVersion.renlaza;
                _product |= (_RenlazaBasic == eOnOff.Off) ? 0 : eVersion.IntrusionDetection;
            }
        }
        #endregion

        #region RenlazaPremium
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(eOnOff.Off)]
        public eOnOff RenlazaPremium
        {
            set
            {
                _RenlazaPremium = value;
                _company = eLicenseVersion.renlaza;
                _product |= (_RenlazaPremium == eOnOff.Off) ? 0 : eVersion.IntrusionDetection;
            }
        }
        #endregion

        [LocalizableCategoryAttribute("Architecture du produit", 0, 149)]
        [LocalizableNameAttribute("Nbre de serveurs primaire")]
        public int Master
        {
            get { return _Master; }
            set { _Master = value; }
        }
        [LocalizableCategoryAttribute("Architecture du produit", 0, 149)]
        [LocalizableNameAttribute("Nbre de serveurs secondaire")]
        public int Slave
        {
            get { return _Slave; }
            set { _Slave = value; }
        }
        /// <summary>
        /// Write-only text form of the end date, tried in order. The literal "Non limitée !", or
        /// "unlimited" in any case, gives MaxValue, and blank text gives MinValue. Otherwise 10
        /// trimmed characters are parsed as dd/MM/yyyy and 8 as dd/MM/yy, both with the invariant
        /// culture. Any other length, a parse failure or a null value leaves the date unchanged,
        /// since the catch swallows the exception.
        /// </summary>
        [LocalizableCategoryAttribute("Options", 0, 12)]
        [LocalizableNameAttribute("Période de validité")]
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
        /// <summary>
        /// MinValue until EndPeriod accepts a value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DateTime ExpiredDate { get { return _EndPeriod; } }
        /// <summary>
        /// Setting loads this object from XML bytes through XmlUtils; getting serializes the
        /// current state back to bytes.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public byte[] MyData
        {
            set { XmlUtils.LoadConfiguration(this, value); }
            get { return XmlUtils.SaveConfigurationToByteArray(this); }
        }

        public eLicenseVersion Company { get { return _company; } }
        public eVersion ProductVersion { get { return _product; } }

        /// <summary>
        /// Clears the product flags only; company, counts, owner and end date remain.
        /// </summary>
        internal void ExpiredLicence()
        {
            _product = eVersion.none;
        }
    }
}

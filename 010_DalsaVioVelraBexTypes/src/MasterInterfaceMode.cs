/*
 * Gives a master's display panel two on/off switches, and both read and write the single
 * three-valued IsAvServer setting of the wrapped master's antivirus configuration. The product
 * switch reads Off only when IsAvServer is Only, and the antivirus switch reads Off only when it
 * is Off, so the two switches can never both read Off. Setting either switch writes IsAvServer at
 * once, so changing one can change what the other reports.
 */
using System.Windows.Forms;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins;


namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// 	<para>Inner class for the Master SRX object.</para>
    /// 
    /// </summary>
    public class MasterInterfaceMode
    {
        /// <summary>
        /// Set once by the constructor and dereferenced by both getters without a null check, so it
        /// must be non-null before either switch is read.
        /// </summary>
        private skMaster m_master;

        [RankAttribute(0)]
        [LocalizableName("__master_prod_state__")]
        [EnumDisplayControl(new object[] {
			 StaticImageList.eImages.SRX,
			 StaticImageList.eImages.MASTER }, 
			typeof(eOnOff), typeof(EnumDisplayControl), true, false, true, false)]
        [LocalizableEnumTypeConverter(new string[] {"On", "Off"}, typeof(eOnOff),typeof(GenericEnumTypeConverter))]
        public eOnOff MasterProductSatus
        {
            get
            {
                // Example: Only gives Off here, while On and Off both give On.
                return m_master.AntivirusConfiguration.IsAvServer != eOnOffOnly.Only ? eOnOff.On : eOnOff.Off;
            }
            set
            {
                // Off stores Only and On stores On. Starting from Off, setting this switch On
                // stores On, which also turns the antivirus switch On.
                if(value == eOnOff.Off)
                {
                    m_master.AntivirusConfiguration.IsAvServer = eOnOffOnly.Only;
                }
                else
                {
                    m_master.AntivirusConfiguration.IsAvServer = eOnOffOnly.On;
                }

            }
        }

        [RankAttribute(1)]
        [LocalizableName("__master_av_state__")]
        [EnumDisplayControl(new object[] {
			 StaticImageList.eImages.SRX,
			 StaticImageList.eImages.MASTER }, 
			typeof(eOnOff), typeof(EnumDisplayControl), true, false, true, false)]
        [LocalizableEnumTypeConverter(new string[] {"On", "Off"}, typeof(eOnOff),typeof(GenericEnumTypeConverter))]
        public eOnOff MasterAVSattus
        {
            get
            {
                return m_master.AntivirusConfiguration.IsAvServer != eOnOffOnly.Off ? eOnOff.On : eOnOff.Off;
            }
            set
            {
                // Off stores Off and On stores On. Starting from Only, setting this switch On
                // stores On, and the product switch then reads On too.
                if (value == eOnOff.Off)
                {
                    m_master.AntivirusConfiguration.IsAvServer = eOnOffOnly.Off;
                }
                else
                {
                    m_master.AntivirusConfiguration.IsAvServer = eOnOffOnly.On;
                }

            }
        }



        public MasterInterfaceMode(skMaster master)
        {
            m_master = master;
        }
    }
}

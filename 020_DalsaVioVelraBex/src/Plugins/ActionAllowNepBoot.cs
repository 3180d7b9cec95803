/*
 * Defines a configurable action that holds a reboot on/off switch and a reboot count. It turns
 * both into a parameter string and into XML attributes. The count setter clamps its input. Both
 * parameter properties build the same string, so label and configuration output match.
 */
using System;
using DalsaVio._Utils;
using System.Xml;
using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    public class ActionAllowNepBoot : Action
    {
        private uint _counter = 1;
        private eOnOff _EnableReboot;

        [LocalizableEnumTypeConverterAttribute(new string[]{"On","Off"},typeof(eOnOff),typeof(GenericEnumTypeConverter)),
        LocalizableName("__nep_enable_reboot__"),
        EnumDisplayControl(new object[]{StaticImageList.eImages.ACTIVE,StaticImageList.eImages.INACTIVE}, 
        typeof(eOnOff),
        typeof(EnumDisplayControl), true, false, true, false),
        Rank(1),
        LocalizableCategory("Properties", 0, 37)]
        public eOnOff EnableReboot
        {
            get { return _EnableReboot; }
            set { _EnableReboot = value; }
        }

        [LocalizableCategory("Properties", 0, 37),
        Rank(2),
        LocalizableName("__nep_count_reboot__")]
        public uint Counter
        {
            get { return _counter; }
            set 
            {
				// The value is stored first and then clamped to 1..10. Since the type is unsigned,
				// only 0 falls below the range, so 0 becomes 1 and 15 becomes 10.
				_counter = value;
				if (_counter < 1)
					_counter = 1;
                if (_counter > 10)
                    _counter = 10;
            }
        }

        #region Constructor
        public ActionAllowNepBoot()
        { }

        public ActionAllowNepBoot(ActionAllowNepBoot action) : base(action)
        {
            _counter = action._counter;
            _EnableReboot = action._EnableReboot;
        }
        #endregion

        #region ActionAllowNepBoot IParameter Interface
        [Browsable(false)]
        public override string ToLabelParameters
        {
            get {
                // The switch becomes "1" for On and "0" otherwise, joined to the count by
                // Test._escapes. For example, On with count 3 gives "1", the separator, then "3",
                // before Test.GetConfParameters formats the result.
                return Test.GetConfParameters(((_EnableReboot == eOnOff.On) ? "1" : "0" )+ Test._escapes + _counter);
            }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get {
                return Test.GetConfParameters(((_EnableReboot == eOnOff.On) ? "1" : "0") + Test._escapes + _counter);
            }
        }
        #endregion

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            // Base attributes are written first, then the count and the switch, under names that
            // match their properties.
            XmlUtils.WriteAttribute(this, "Counter", Counter, w);
            XmlUtils.WriteAttribute(this, "EnableReboot", EnableReboot, w);
        }
    }
}

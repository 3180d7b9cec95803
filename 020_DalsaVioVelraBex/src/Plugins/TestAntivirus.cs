/*
 * Provides the three antivirus checks registered by Test. The state and end-of-scan checks carry
 * no parameters, so their label and conf parameters are empty strings. The signature check holds a
 * Duration clamped to between 3 and 60 days. It reports that duration as total seconds through
 * Test.GetConfParameters for both label and conf output. It also writes it as an XML attribute
 * after the base Type and DiffId.
 */
using System.ComponentModel;
using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;

namespace DalsaVio.VelraBex.Plugins {
    public class TestAntivirusState : Test {
        #region Constructors
        public TestAntivirusState()
            : base() {
        }

        public TestAntivirusState(TestAntivirusState test)
            : base(test) {
        }
        #endregion Constructors

        #region Conf Xml Methods

        [Browsable(false)]
        public override string ToLabelParameters {
            get {
                // An empty string leaves Label as the check name followed by " : ".
                return string.Empty;
            }
        }

        [Browsable(false)]
        public override string ToConfParameters {
            get {
                // GetConfParameters is not used here because there is nothing to encode; the param
                // attribute is written empty.
                return string.Empty;
            }
        }
        #endregion Conf Xml Methods
    }

    public sealed class TestAntivirusSignature : Test {

        #region Constructors
        public TestAntivirusSignature()
            : base() {
        }

        public TestAntivirusSignature(TestAntivirusState test)
            : base(test) {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Defaults to 3 days, the lower bound the setter enforces.
        /// </summary>
        private TimeValue _Duration = new TimeValue(3,eTimeValueFormat.Days);
        [LocalizableCategory("Properties", 0, 0x25), Rank(2), LocalizableName("Going back to less"), TypeConverter(typeof(DalsaVio.VelraBex._Types.NeutralTimeTypeConverterD))]
        public TimeValue Duration
        {
            get { return _Duration; }
            set
            {
                // The value is stored first and its Days then adjusted, with only the Days
                // component checked: 1 becomes 3, 90 becomes 60, and 10 stays 10.
                _Duration = value;
                if (_Duration.Days < 3)
                {
                    _Duration.Days = 3;
                }
                if (_Duration.Days > 60)
                {
                    _Duration.Days = 60;
                }
            }
        }

        #endregion Properties

        #region Conf Xml Methods
        [Browsable(false)]
        public override string ToLabelParameters {
            get {
                // Label and conf share the same text, the total seconds of the duration, so both
                // change together if the conversion changes.
                return Test.GetConfParameters(_Duration.GetTotalSecond().ToString());
            }
        }

        [Browsable(false)]
        public override string ToConfParameters {
            get {
                return Test.GetConfParameters(_Duration.GetTotalSecond().ToString());
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            // Duration follows the base Type and DiffId attributes, so the base call must come
            // first to keep that order.
            XmlUtils.WriteAttribute(this, "Duration", this.Duration, w);
        }
        #endregion Conf Xml Methods
    }

    public class TestAntivirusEndScan : Test {

        #region Constructors
        public TestAntivirusEndScan()
            : base() {
        }

        public TestAntivirusEndScan(TestAntivirusState test)
            : base(test) {
        }
        #endregion Constructors

        #region Conf Xml Methods
        [Browsable(false)]
        public override string ToLabelParameters {
            get {
                return string.Empty;
            }
        }

        [Browsable(false)]
        public override string ToConfParameters {
            get {
                return string.Empty;
            }
        }
        #endregion Conf Xml Methods
    }

}

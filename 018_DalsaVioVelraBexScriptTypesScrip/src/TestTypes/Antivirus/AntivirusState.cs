/*
 * Defines three antivirus test kinds built on Test. TestAntivirusEndScan and TestAntivirusState
 * add no data and copy only what Test copies; TestAntivirusState labels itself with the localized
 * "enabled" text. TestAntivirusSignature adds a Duration that defaults to three days and is kept
 * between 3 and 60 days when set. It shows that duration as its label and writes it after the base
 * attributes.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Antivirus
{
    public class TestAntivirusEndScan : Test
    {
        public TestAntivirusEndScan()
        {
        }

        /// <summary>
        /// Takes a TestAntivirusState rather than an end-scan test and hands it to the Test copy
        /// constructor; this class has no further data to copy.
        /// </summary>
        public TestAntivirusEndScan(TestAntivirusState test)
            : base(test)
        {
        }
    }

    public sealed class TestAntivirusSignature : Test
    {
        private TimeValue _Duration = new TimeValue(3, Types.CommonConfiguration.Enums.ETimeValueFormats.Days);

        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Going back to less")]
        [TypeConverter(typeof(NeutralTimeTypeConverterD))]
        [Rank(2)]
        public TimeValue Duration
        {
            get { return _Duration; }
            set
            {
                // A null value is ignored and the previous duration is kept. Otherwise the given
                // TimeValue itself is stored and its Days clamped in place, so the caller's object
                // changes too: Days 90 becomes 60, and Days 1 becomes 3.
                if(value != null)
                {
                    _Duration = value;
                    if (_Duration.Days < 3)
                        _Duration.Days = 3;
                    if (_Duration.Days > 60)
                        _Duration.Days = 60;
                }
            }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get { return _Duration.ToString(); }
        }

        public TestAntivirusSignature()
        {
        }

        public TestAntivirusSignature(TestAntivirusSignature test)
            : base(test)
        {
            if (test == null)
                throw new System.ArgumentNullException("test");

            // Assigns the field directly, skipping the clamp and the null check; each copy gets
            // its own TimeValue instance.
            _Duration = new TimeValue(test.Duration);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(this, "Duration", Duration, w);
        }
    }

    public class TestAntivirusState : Test
    {
        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string ToLabelParameters
        {
            get { return Messages.GetString("enabled", true); }
        }

        public TestAntivirusState()
        {
        }

        public TestAntivirusState(TestAntivirusState test)
            : base(test)
        {
        }
    }
}

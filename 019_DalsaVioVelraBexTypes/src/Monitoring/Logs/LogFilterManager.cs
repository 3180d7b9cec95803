/*
 * Holds a time filter for logs: a start date, an end date and a time-span choice. It reads and
 * writes them through XmlGenerable. By default the window is the hour before construction. FromXml
 * fills the properties from the node's content through XmlUtils.FillObjectFromXml. ToXmlCallBack
 * writes each property as an attribute and skips a date that is null.
 */
using System;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using System.ComponentModel;
using DalsaVio._Localization;
using System.Xml;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
    public sealed class LogFilterManager : XmlGenerable
    {
        /// <summary>
        /// The start is one hour before the moment the object is built. The end is taken by a
        /// separate DateTime.Now call.
        /// </summary>
        private DateValue _StartPeriod = new DateValue(DateTime.Now.Subtract(System.TimeSpan.FromHours(1)));
        private DateValue _EndPeriod = new DateValue(DateTime.Now);

        [TypeConverter(typeof(DateTypeConverter))]
        public DateValue StartPeriod
        {
            get
            {
                return _StartPeriod;
            }
            set
            {
                _StartPeriod = value;
            }
        }

        [TypeConverter(typeof(DateTypeConverter))]
        public DateValue EndPeriod
        {
            get
            {
                return _EndPeriod;
            }
            set
            {
                _EndPeriod = value;
            }
        }

        public ETimeSpan TimeSpan
        {
            get;
            set;
        }

        #region XmlFillable Members

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The null checks mean a cleared date writes no attribute. TimeSpan is an enum value
            // type and is always written.
            if (StartPeriod != null)
                XmlUtils.WriteAttribute(this, "StartPeriod", StartPeriod, w);

            if (EndPeriod != null)
                XmlUtils.WriteAttribute(this, "EndPeriod", EndPeriod, w);

            XmlUtils.WriteAttribute(this, "TimeSpan", TimeSpan, w);
        }

        #endregion

    }
}

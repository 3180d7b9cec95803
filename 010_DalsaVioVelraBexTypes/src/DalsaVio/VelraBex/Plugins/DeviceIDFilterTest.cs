/*
 * Models one device identification condition: Info picks the column, Comparison picks the operator
 * and Name holds the value. ToFilterString joins these three through the FilterTest lookup tables
 * into one SQL condition text. A new instance is disabled, defaults to EQUALS and takes its name
 * from a localized message.
 */
using System;
using System.Text;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	public class DeviceIDFilterTest : FilterTest
	{
        protected eDeviceIDInfo _Info;

        #region Constructors
        public DeviceIDFilterTest()
        {
            this.Comparison = EComparison.EQUALS;
            this.State = ELogState.Disabled;
            this.Name = Messages.GetString("Media Identification Filter");
        }

        public DeviceIDFilterTest(DeviceIDFilterTest filter) : base(filter)
        {
            this.Info = filter.Info;
        }
        #endregion

        #region Properties
        [LocalizableEnumTypeConverter(new string[] {"VendorID", "ProductID", "SerialID", "VendorName", "ProductName"}, typeof(eDeviceIDInfo), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(null, typeof(eDeviceIDInfo), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableName("Type"), Rank(1), LocalizableCategory("Filter criteria", 0, 154)]
		public eDeviceIDInfo Info
		{
			get { return _Info; }
			set {_Info = value;}
		}
        #endregion

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Info is written before the base call, which writes Comparison and then the LogFilter
            // attributes and child items.
            XmlUtils.WriteAttribute(this, "Info", this.Info, w);
            base.ToXmlCallBack(sender, w);
        }

        public override string ToFilterString(bool colorize)
        {
            try
            {
                // An empty value gives no condition, so the collection leaves this test out of the
                // joined string.
                if (string.IsNullOrEmpty(_Name))
                    return string.Empty;
                // The flag is true only for LIKE and NOT_LIKE. Example: Info VendorID with EQUALS
                // gives "[VendorID] = " followed by the parsed value.
                string data = SQLWildcard.ParseForTSQL(_Name, (Comparison == EComparison.LIKE) || (Comparison == EComparison.NOT_LIKE));
                return string.Format("{0} {1} {2}", Columns[_Info], Comparisons[Comparison], data);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.MessageBox);
            }
            return string.Empty;
        }
    }
}

/*
 * Extends the registry key test with a value name, a content type and expected content. Label and
 * configuration parameters chain all five fields in a fixed order with the _escapes separator. XML
 * output appends Name, ContentType and Content after TestRegRoot's RegRoot and Path. The two
 * parameter properties are built identically.
 */
using System;
using System.ComponentModel;

using System.Xml;

using Microsoft.Win32;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestRegContent : TestRegRoot
    {
        #region Members

        /// <summary>
        /// The content type starts at the enum's zero value; Content starts empty.
        /// </summary>
        protected eRegContentType _ContentType;
        protected string _Content = string.Empty;

        #endregion // Members

        #region Constructors

        public TestRegContent() : base()
        {
            // Initialization.
        }

        /// <summary>
        /// RegRoot and Path are copied by TestRegRoot; this adds ContentType and Content.
        /// </summary>
        public TestRegContent(TestRegContent test)
            : base(test)
        {
            // Copy.
            ContentType = test.ContentType;
            Content = test.Content;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Exposes the inherited name as a grid field ranked third, after root and key.
        /// </summary>
        [LocalizableName("Name")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x03)]
        public override string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
            }
        }

        [LocalizableName("Content Type")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [EnumDisplayControl(null, typeof(eRegContentType))]
        [Rank(0x04)]
        public eRegContentType ContentType
        {
            get
            {
                return _ContentType;
            }

            set
            {
                _ContentType = value;
            }
        }

        [LocalizableName("Content")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x05)]
        public string Content
        {
            get
            {
                return _Content;
            }

            set
            {
                _Content = value;
            }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get 
            { 
                // The order is root name, Path, Name, ContentType's enum name, then Content, with
                // four separators between the five fields; any field may be empty.
                return GetConfParameters(RegRoot.ToString() 
                    + _escapes + Path 
                    + _escapes + Name 
                    + _escapes + ContentType 
                    + _escapes + Content); 
            }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get 
            { 
                return GetConfParameters(RegRoot.ToString() 
                    + _escapes + Path 
                    + _escapes + Name
                    + _escapes + ContentType 
                    + _escapes + Content); 
            }
        }

        #endregion // Properties

        #region XmlCallBack

        /// <summary>
        /// ToXmlCallBack, used while serializing this instance of code action.
        /// </summary>
        /// <param name="sender">Sender of the Callback event, must be a skEntity.</param>
        /// <param name="w">Current xml stream writer</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // call base class first.
            base.ToXmlCallBack(sender, w);

            // write specific attributes
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            // Written after the base attributes, which follows the order of the parameter string.
            XmlUtils.WriteAttribute(this, "ContentType", ContentType, w);
            XmlUtils.WriteAttribute(this, "Content", Content, w);
        }

        #endregion // XmlCallBack
    }
}

/*
 * Defines registry tests addressed by a root key and a key path. TestRegRoot holds both and
 * outputs them as the root's enum name and the path, joined by _escapes through GetConfParameters.
 * It writes RegRoot then Path as XML attributes after the base ones. TestReg adds nothing and
 * exists as its own type, while TestRegContent extends TestRegRoot with value details.
 */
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
    public class TestRegRoot : Test
    {
        #region Members

        /// <summary>
        /// Protected so subclasses build their parameters from the same root and path. The root
        /// starts at the enum's zero value and the path starts empty.
        /// </summary>
        protected eRegRoot _RegRoot;
        protected string _Path = string.Empty;

        #endregion // Members

        #region Constructors

        public TestRegRoot() : base()
        {
            // Initialization.
        }

        /// <summary>
        /// Copies root and path through their properties; other state is handled by the Test copy
        /// constructor.
        /// </summary>
        public TestRegRoot(TestRegRoot test) : base(test)
        {
            // Copy.
            RegRoot = test.RegRoot;
            Path = test.Path;
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("__g_column_rootkey__")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [EnumDisplayControl(null, typeof(eRegRoot))]
        [Rank(0x01)]
        public eRegRoot RegRoot
        {
            get
            {
                return _RegRoot;
            }

            set
            {
                _RegRoot = value;
            }
        }

        [LocalizableName("__g_column_regkey__")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x02)]
        public string Path
        {
            get
            {
                return _Path;
            }

            set
            {
                _Path = value;
            }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // RegRoot contributes its enum member name, so the text is that name, the separator,
            // then Path; configuration is built the same way.
            get { return GetConfParameters(RegRoot.ToString() + _escapes + Path); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(RegRoot.ToString() + _escapes + Path); }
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
            XmlUtils.WriteAttribute(this, "RegRoot", RegRoot, w);
            XmlUtils.WriteAttribute(this, "Path", Path, w);
        }

        #endregion // XmlCallBack
    }

    /// <summary>
    /// Same data and output as TestRegRoot; copying goes through its constructor.
    /// </summary>
    public class TestReg : TestRegRoot
    {
        #region Constructors

        public TestReg() : base()
        {
            // Initialization.
        }

        public TestReg(TestReg test) : base(test)
        {
            // Copy.
        }

        #endregion // Constructors
    }
}

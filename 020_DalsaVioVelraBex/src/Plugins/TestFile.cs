/*
 * Defines a test driven by a single file path, plus a converter that lets that path be typed into
 * the property grid. TestFile keeps the path in a FilePathName. It formats the path through
 * GetConfParameters for both label and configuration output, and appends it as a File attribute
 * after the base XML attributes. Subclasses build on File, either by adding fields after it or,
 * because File is virtual, by overriding its setter.
 */
using System;
using System.ComponentModel;

using System.Xml;
using System.Drawing.Design;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File.UIFileEditor;

namespace DalsaVio.VelraBex.Plugins
{
    public class FilePathNameConverterFromString : FilePathNameConverter
    {
        #region TypeConverter Members

        /// <summary>
        /// Reports every source type as convertible, so the grid accepts typed input; the
        /// conversion itself is left to FilePathNameConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        #endregion
    }

    public class TestFile : Test
    {
        #region Members

        /// <summary>
        /// Protected so subclasses that override File can read and set it directly. It starts as a
        /// new FilePathName, so File is not null on a fresh test.
        /// </summary>
        protected FilePathName _File = new FilePathName();

        #endregion // Members

        #region Constructors

        public TestFile() : base()
        {
            // Initialization.
        }

        /// <summary>
        /// Builds a new FilePathName from the source's File instead of sharing the same object. The
        /// assignment goes through the virtual File setter, so an override such as TestProcess's
        /// runs during the copy.
        /// </summary>
        public TestFile(TestFile test) : base(test)
        {
            // Copy.
            File = new FilePathName(test.File);
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("Name")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [TypeConverter(typeof(FilePathNameConverterFromString))]
        [Rank(0x01)]
        [Editor(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public virtual FilePathName File
        {
            get
            {
                return _File;
            }

            set
            {
                _File = value;
            }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // Label and configuration parameters are identical: the path text passed through
            // GetConfParameters.
            get { return GetConfParameters(File.ToString()); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(File.ToString()); }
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
            XmlUtils.WriteAttribute(this, "File", File, w);
        }

        #endregion // XmlCallBack
    }
}

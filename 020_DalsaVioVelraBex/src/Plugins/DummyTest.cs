/*
 * Defines a test that points to another user-defined test by Guid and can also be stacked as a
 * batch item. The reference Guid is its only state of its own. DependsOn resolves the Guid against
 * TypeCore.Instance.UserDefinedTests, and the resolved test's name feeds ToLabelParameters and
 * from there Label. During XML serialization the reference is written as an attribute and, when it
 * is set, recorded once in the inherited _dependency list. Configuration output is handed to
 * DummyAction.StackWalk with DummyAction.ToConfHandler.
 */
using System;
using System.ComponentModel;
using System.Xml;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class DummyTest : Test, IStackable
    {
        #region Members

        /// <summary>
        /// Guid.Empty means no test is referenced; ToXmlCallBack then adds no dependency entry.
        /// </summary>
        private Guid _TestReferenceGuid = Guid.Empty;

        #endregion // Members

        #region Constructors

        public DummyTest() : base()
        {
            
        }

        public DummyTest(DummyTest test) : base(test)
        {
            // Copies only the reference Guid; the rest of the state is handled by the Test copy
            // constructor.
            TestReferenceGuid = test.TestReferenceGuid;
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("Test Reference")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [TypeConverter(typeof(skTestTypeConverter))]
        [Rank(0x04)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Clouds_24, StaticImageList.eImages.Clouds_24, StaticImageList.eImages.Clouds_24 }, typeof(eTestGuid))]
        public Guid TestReferenceGuid
        {
            get
            {
                return _TestReferenceGuid;
            }

            set
            {
                _TestReferenceGuid = value;
            }
        }

        [Browsable(false)]
        public override skStatement.eCheck Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

        [Browsable(false)]
        public override string Label
        {
            // Joins the localized statement-test description and ToLabelParameters with " : ".
            // When the reference does not resolve, the text ends right after the colon.
            get { return string.Format("{0} : {1}", Messages.GetString("__g_desc_statementtest__"), ToLabelParameters); }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get
            {
                // Resolves the reference once, so the lookup and its error handling run a single
                // time per read. With no resolvable test the parameters are an empty string.
                Statement dependency = DependsOn;
                if (dependency != null)
                    return GetConfParameters(dependency.Name);
                return String.Empty;
            }
        }

        [Browsable(false)]
        public Statement DependsOn
        {
            get
            {
                try
                {
                    // The 'as Test' cast gives null when the found entity is not a Test. Any
                    // exception from the lookup is logged and also ends in null.
                    return skEntityGuidTypeConverter.GetEntity(TestReferenceGuid, TypeCore.Instance.UserDefinedTests) as Test;
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e);
                }

                return null;
            }
        }

        #endregion // Properties

        #region IStackable Accessors

        [Browsable(false)]
        public string sType
        {
            get
            {
                // Reports the batch type as the member name of eBatchType.Test.
                return eBatchType.Test.ToString();
            }
        }

        [Browsable(false)]
        public string WarningMessage
        {
            // Takes its warning text from DummyAction instead of defining its own.
            get { return DummyAction.TestWarningMessage; }
        }


        [Browsable(false)]
        public eMessageSeverity WarningLevel
        {
            // Combines three severity values into one with bitwise OR.
            get { return (eMessageSeverity.Highest | eMessageSeverity.Critical | eMessageSeverity.Lowest); }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the inherited Guid, so both views
        /// read and write one value.
        /// </summary>
        Guid IStackable.Guid
        {
            get
            {
                return base.Guid;
            }
            set
            {
                base.Guid = value;
            }
        }

        #endregion // IStackable Accessors

        #region IXml Memebers

        public override void ToXmlCallBack(object sender, XmlTextWriter writer)
        {
            try
            {
                // Writes DiffId and the reference Guid as attributes before any dependency
                // bookkeeping.
                XmlUtils.WriteAttribute(this, "DiffId", DiffId, writer);
                XmlUtils.WriteAttribute(this, "TestReferenceGuid", TestReferenceGuid, writer);

                // Create dependency entry
                if (!Guid.Empty.Equals(TestReferenceGuid))
                {
                    sStatementDependency sCurrentDependency = new sStatementDependency(TestReferenceGuid, eStatement.Test);
                    // The Contains check keeps the dependency list free of duplicates when this
                    // callback runs more than once for the same reference.
                    if (!_dependency.Contains(sCurrentDependency))
                    {
                        // Add the dependency.
                        _dependency.Add(sCurrentDependency);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not passed on to the caller.
                Logger.Instance.ShowException(e);
            }
        }

        #endregion // IXml Memebers

        #region IConf Memebers

        public override void ToConfXml(XmlTextWriter writer)
        {
            try 
            { 
                // Passes this test, no parent, the configuration handler, true and the writer to
                // StackWalk, which produces the output. Errors are logged rather than thrown.
                DummyAction.StackWalk(this, null, new DummyAction.StackHandler(DummyAction.ToConfHandler), true, writer); 
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

        #endregion // IConf Memebers
    }
}

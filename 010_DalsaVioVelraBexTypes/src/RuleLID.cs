using System;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Controls;

using sl;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// rule log state specific for each log action
    /// </summary>
    public enum eLidState
    {
        /// <summary>
        /// the action state (enabled/disabled)
        /// is defined by the log action
        /// </summary>
        Herited = 0,
        /// <summary>
        /// the action should almost neer be logged
        /// </summary>
        Disabled = 1,
        /// <summary>
        /// the action should be logged virtually every time
        /// </summary>
        Enabled = 2,
    };

    /// <summary>
    /// contain flags about how an iteraction with a program should be logged
    /// </summary>
    public class RuleLID : XmlGenerable
    {
        /// <summary>
        /// Lid uses a bitset to represent its state :
        /// low byte  : 'Herited' flags (cleared when the state is herited)
        /// high byte : 'To' flags
        /// </summary>
        private ushort _lid = 0xFF00;

        /// <summary>
        /// tells if a spot was heredited from the resource it will interact with,
        /// when cleared the spot state should be disregarded and considered as
        /// undefined
        /// </summary>
        private const ushort _HeritedFile   = 0x01;
        /// <summary>
        /// tells if the file logging state should be shown
        /// </summary>
        private const ushort _ToFile        = 0x0100;
        /// <summary>
        /// tells if a spot was heredited from the resource it will interact with,
        /// when cleared the spot state should be disregarded and considered as
        /// undefined
        /// </summary>
        private const ushort _HeritedPopup  = 0x02;
        /// <summary>
        /// tells if the popup logging state should be shown
        /// </summary>
        private const ushort _ToPopup       = 0x0200;
        /// <summary>
        /// tells if a spot was heredited from the resource it will interact with,
        /// when cleared the spot state should be disregarded and considered as
        /// undefined
        /// </summary>
        private const ushort _HeritedDatabase = 0x04;
        /// <summary>
        /// tells if the database logging state should be shown
        /// </summary>
        private const ushort _ToDatabase      = 0x0400;
        /// <summary>
        /// tells if a spot was heredited from the resource it will interact with,
        /// when cleared the spot state should be disregarded and considered as
        /// undefined
        /// </summary>
        private const ushort _HeritedExtern = 0x08;
        /// <summary>
        /// tells if the extern logging state should be shown
        /// </summary>
        private const ushort _ToExtern = 0x0800;

        /// <summary>
        /// for internal use
        /// </summary>
        /// <exclude />
        /// <value />
        [System.ComponentModel.Browsable(false)]
        public ushort Lid
        {
            // Raw bitset: low byte holds the per-target set flags, high byte the matching on
            // flags. Setting it bypasses the file/popup coupling enforced by ToFile and ToPopup.
            get { return _lid; }
            set { _lid = value; }
        }

        /// <summary>
        /// file logging state for this log action
        /// </summary>
        /// <value />
        [LocalizableCategory("Logs", 0)]
        [LocalizableName("__g_column_logtofile__")]
        [EnumDisplayControl(
            new object[] { StaticImageList.eImages.iePCUnselected, StaticImageList.eImages.ieMethodRemove, StaticImageList.eImages.ieAutomatic },
            typeof(eLidState), typeof(EnumDisplayControl),
            false, true, true, true)]
        public eLidState ToFile
        {
            get
            {
                // A target reads as Herited whenever its low-byte flag is clear, whatever its
                // high-byte flag says.
                return getState(_ToFile, _HeritedFile);
            }
            set
            {
                // Disabling file forces popup off, and enabling popup forces file on, so popup is
                // never Enabled while file is Disabled. Herited file leaves popup untouched.
                setState(value, _ToFile, _HeritedFile);
                // you cannot log to a popup without logging to a file first ...
                if (ToFile == eLidState.Disabled)
                    ToPopup = eLidState.Disabled;
            }
        }

        /// <summary>
        /// popups logging state for this log action
        /// </summary>
        /// <value />
        [LocalizableCategory("Logs", 0)]
        [LocalizableName("__g_column_notification__")]
        [EnumDisplayControl(
            new object[] { StaticImageList.eImages.iePCUnselected, StaticImageList.eImages.ieMethodRemove, StaticImageList.eImages.ieAutomatic },
            typeof(eLidState), typeof(EnumDisplayControl),
            false, true, true, true)]
        public eLidState ToPopup
        {
            get
            {
                return getState(_ToPopup, _HeritedPopup);
            }
            set
            {
                // Setting popup Enabled re-enters the ToFile setter with Enabled, which does not
                // touch popup again, so the two setters cannot recurse endlessly.
                setState(value, _ToPopup, _HeritedPopup);
                // you cannot log to a popup without logging to a file first ...
                if (ToPopup == eLidState.Enabled)
                    ToFile = eLidState.Enabled;
            }
        }

        /// <summary>
        /// database logging state for this log action
        /// </summary>
        /// <value />
        [LocalizableCategory("Logs", 0)]
        [LocalizableName("__g_column_logtodb__")]
        [EnumDisplayControl(
            new object[] { StaticImageList.eImages.iePCUnselected, StaticImageList.eImages.ieMethodRemove, StaticImageList.eImages.ieAutomatic },
            typeof(eLidState), typeof(EnumDisplayControl),
            false, true, true, true)]
        public eLidState ToDatabase
        {
            get
            {
                return getState(_ToDatabase, _HeritedDatabase);
            }
            set
            {
                setState(value, _ToDatabase, _HeritedDatabase);
            }
        }

        /// <summary>
        /// extern logging state for this log action
        /// </summary>
        /// <value />
        [LocalizableCategory("Logs", 0)]
        [LocalizableName("__g_column_external__")]
        [EnumDisplayControl(
            new object[] { StaticImageList.eImages.iePCUnselected, StaticImageList.eImages.ieMethodRemove, StaticImageList.eImages.ieAutomatic },
            typeof(eLidState), typeof(EnumDisplayControl),
            false, true, true, true)]
        public eLidState ToExtern
        {
            get
            {
                return getState(_ToExtern, _HeritedExtern);
            }
            set
            {
                setState(value, _ToExtern, _HeritedExtern);
            }
        }

        /// <summary>
        /// Shared scratch instance for the static GetStringHandler. It is also the lock object, so
        /// it must not be handed out elsewhere.
        /// </summary>
        private static RuleLID _rl = new RuleLID();

        /// <summary>
        /// default constructor
        /// </summary>
        public RuleLID()
        {
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="from"></param>
        public RuleLID(RuleLID from)
        {
            // Copies only the bitset, which is the whole state of the object.
            this._lid = from._lid;
        }

        private eLidState getState(ushort action, ushort herited)
        {
            // A clear low-byte flag means Herited; only when it is set does the high-byte flag
            // decide between Enabled and Disabled.
            if ((_lid & herited) == 0)
            {
                return eLidState.Herited;
            }
            if ((_lid & action) == action)
            {
                return eLidState.Enabled;
            }
            return eLidState.Disabled;
        }
        private void setState(eLidState state, ushort action, ushort herited)
        {
            // Herited clears both the low-byte and the high-byte flag, so a target that is Herited
            // always stores zero in both bits. Example: file Herited gives 0 at mask 0x0101.
            if (state == eLidState.Herited)
            {
                _lid &= ((ushort)~herited);
                _lid &= ((ushort)~action);
                return;
            }

            // remove possible heritation flag
            _lid |= herited;
            if (state == eLidState.Enabled)
            {
                _lid |= action;
                return;
            }
            _lid &= ((ushort)~action);
        }

        private static string GetFlagString(eLidState state, string car)
        {
            // Disabled gives the lower-case letter, Enabled the upper-case letter, and Herited
            // gives an underscore.
            if (state == eLidState.Disabled)
                return car.ToLower();
            if (state == eLidState.Enabled)
                return car.ToUpper();
            return "_";
        }

        /// <summary>
        /// convert a rule log state to a string with a one-to-one bijection
        /// </summary>
        /// <param name="lid"></param>
        /// <returns></returns>
        public static string GetStringHandler(ushort lid)
        {
            // cache an object to minimize memory allocation
            lock (_rl)
            {
                // The lock covers both the store and the read, so concurrent callers cannot
                // interleave their Lid values on the shared instance.
                _rl.Lid = lid;
                return _rl.GetStringHandler();
            }
        }

        public string GetStringHandler()
        {
            try
            {
                // Letters always come out in the order file, popup, database, extern. Example:
                // 0x0F05 gives "FpD_": file and database Enabled, popup Disabled, extern Herited.
                return string.Format("{0}{1}{2}{3}",
                    GetFlagString(ToFile, "F"),
                    GetFlagString(ToPopup, "P"),
                    GetFlagString(ToDatabase, "D"),
                    GetFlagString(ToExtern, "E"));
            }
            catch (Exception ex)
            { Logger.Instance.ShowException(ex); }
            // Reached only after an exception has been logged, so callers get an empty code
            // instead of a throw.
            return string.Empty;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Only the raw bitset is written to XML; the four states are rebuilt from it when
            // read.
            XmlUtils.WriteAttribute(this, "Lid", Lid, w);
        }
    }

    /// <summary>
    /// rulelid for agent
    /// </summary>
    public sealed class RuleLID0 : RuleLID
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public RuleLID0() : base()
        {
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="from"></param>
        public RuleLID0(RuleLID from)
            : base(from)
        {
        }
    }

    /// <summary>
    /// rulelid for server
    /// </summary>
    public sealed class RuleLIDFF : RuleLID
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public RuleLIDFF() : base()
        {
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="from"></param>
        public RuleLIDFF(RuleLID from)
            : base(from)
        {
        }
    }
}

/*
 * A process check that reuses TestFile but keeps the process name in its own field. Every
 * assignment to File is reduced to its last path segment, so File never returns null or text
 * containing a slash or backslash.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Drawing.Design;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.File;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File.UIFileEditor;
using DalsaVio.VelraBex.Wizards.BatchPanel.Converter;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
	public class TestProcess : TestFile
	{
        string m_File = string.Empty;

		public TestProcess()
			
		{
		}

		public TestProcess(TestProcess test)
			: base(test)
		{
		}

        [Editor(typeof(OpenFileEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(FilePathStringConverter))]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Name")]
        [Rank(1)]
        public override string File
        {
            get { return m_File; }
            set
            {
                m_File = value;
                ValidateProcessName();
            }
        }

        /// <summary>
        /// Null becomes an empty string. Otherwise leading and trailing backslashes, then slashes,
        /// are trimmed and the last segment is kept: "C:\Windows\notepad.exe" gives "notepad.exe",
        /// and "tools/" gives "tools".
        /// </summary>
        private void ValidateProcessName()
        {
            if (m_File == null)
            {
                m_File = string.Empty;
                return;
            }

            m_File = m_File.Trim('\\');
            m_File = m_File.Trim('/');

            string[] strings = m_File.Split('\\','/');
            if( strings.Length > 0 )
                m_File = strings[strings.Length - 1];
        }
	}
}

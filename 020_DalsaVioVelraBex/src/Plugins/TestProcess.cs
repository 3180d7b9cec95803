/*
 * Defines a process test that reuses TestFile but keeps only the bare file name. Every assignment
 * to File normalizes FileName on the object that was assigned. That includes the copy made by
 * TestFile's constructor, which assigns through the virtual File property.
 */
using System;
using System.ComponentModel;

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
    public class TestProcess : TestFile
    {
        #region Constructors

        public TestProcess() : base()
        {
            // Initialization.
        }

        public TestProcess(TestProcess test) : base(test)
        {
            // Copy.
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("Name")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [TypeConverter(typeof(FilePathNameConverterFromString))]
        [Rank(0x01)]
        [Editor(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public override FilePathName File
        {
            get
            {
                return _File;
            }

            set
            {
                _File = value;

                // Normalizes the object just assigned, so the caller's FilePathName is changed as
                // well.
                ValidateProcessName();
            }
        }

        // Validate file path
        void ValidateProcessName()
        {
            try
            {
                // A null FileName becomes empty and skips the splitting.
                if (_File.FileName == null)
                {
                    _File.FileName = String.Empty;

                    return;
                }

                // Example: C:\bin\app.exe\ trims to C:\bin\app.exe, splits on both slash kinds
                // into C:, bin and app.exe, and keeps app.exe.
                _File.FileName = _File.FileName.Trim('\\');
                _File.FileName = _File.FileName.Trim('/');

                // Keep only filename
                string[] tokens = _File.FileName.Split('\\', '/');
                if (tokens.Length > 0)
                {
                    _File.FileName = tokens[tokens.Length - 1];
                }
            }
            catch (Exception e)
            {
                // If File was set to null, reading _File.FileName throws; the exception is logged
                // and _File stays null.
                Logger.Instance.ShowException(e);
            }
        }

        #endregion // Properties
    }
}

/*
 * Imports template packages from a compressed archive into a template container.
 * OpenZippedTemplateDialog records the archive path, and UnzipTemplate then loads every entry
 * whose extension was given to the constructor into a memory stream keyed by its entry path.
 * IsPackageValid checks the path layout and sets VersionTemplate and DateTemplate from the folder
 * name, after which ImportTemplates validates each stream against the registered XSD schemas,
 * groups the parameters into one template per folder and adds them to the container. Directory
 * entries whose name fails the version mask are added afterwards as empty version-0 templates.
 * Failures surface as TemplateImporterException or as an error message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio._Localization;
using System.Text.RegularExpressions;
using DalsaVio.VelraBex.Plugins.Properties;
using System.Xml.Schema;
using System.Xml;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
    public sealed class skTemplateImporter : IDisposable
    {
        #region Variables

        /// <summary>
        /// Used only to build the dialog filter, which becomes "Compressed Template
        /// (.sczip)|*.sczip".
        /// </summary>
        private const string ZIP_EXT = "sczip";
        /// <summary>
        /// Compared against Path.GetExtension, which includes the leading dot, so entries must be
        /// given as ".xml" rather than "xml"; List.Contains makes the match case-sensitive.
        /// </summary>
        private List<string> _templateExtensions;
        private int _versionTemplate;

        /// <summary>
        /// Maps each template type to its schema text; IsTemplateValid tries them in turn, and the
        /// first schema that validates a file decides its type.
        /// </summary>
        private Dictionary<ETemplateType, string> _schemasXSD;

        /// <summary>
        /// Set by SetInfoFromRoot from the digits before the underscore and copied into each
        /// template built by ImportTemplates.
        /// </summary>
        public int VersionTemplate
        {
            get { return _versionTemplate; }
            set { _versionTemplate = value; }
        }

        public DateTime DateTemplate { get; set; } = DateTime.MinValue;

        //Error for a template container name
        private readonly Regex _versionFolderMask = new Regex(@"^(\d)+_([2-9]\d{3}((0[1-9]|1[012])(0[1-9]|1\d|2[0-8])|(0[13456789]|1[012])(29|30)|(0[13578]|1[02])31)|(([2-9]\d)(0[48]|[2468][048]|[13579][26])|(([2468][048]|[3579][26])00))0229)$");

        /// <summary>
        /// Localized texts are read once, when the importer is constructed.
        /// </summary>
        private string _err_template_container_name = Messages.GetString("__err_template_container_name__");
        private string _template_file_zip_dialog = Messages.GetString("__template_file_zip_dialog__");
        private string _template_no_file = Messages.GetString("__template_no_file__");
        private string _template_incorrect_format = Messages.GetString("__template_incorrect_format__");
        private string _template_title_dialog = Messages.GetString("__template_title_dialog__");
        private string _template_zip_incorrect_format = Messages.GetString("__template_zip_incorrect_format__");
        /// <summary>
        /// Filled by UnzipTemplate, keyed by the zip entry path with '/' separators, with each
        /// stream rewound to position 0.
        /// </summary>
        private Dictionary<string, MemoryStream> _filesToImport;
        /// <summary>
        /// Receives the imported templates and the placeholder templates for unmatched folders.
        /// </summary>
        private skExtXPTemplateContainer _extTemplateContainer;
        private string _errorMessage = string.Empty;
        /// <summary>
        /// Set only by OpenZippedTemplateDialog; UnzipTemplate throws while it is still empty.
        /// </summary>
        private string _zipPath = string.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// Registers all four schemas and copies the extensions; with no extensions given, no entry
        /// is ever loaded, so IsPackageValid rejects every archive.
        /// </summary>
        public skTemplateImporter(skExtXPTemplateContainer _container, params string[] _templateExtensions)
        {
            this._templateExtensions = new List<string>();
            _schemasXSD = new Dictionary<ETemplateType, string>();

            _extTemplateContainer = _container;

            _schemasXSD.Add(ETemplateType.TYPE_APPLICATION, Resources.ApplicationRuleSchema);
            _schemasXSD.Add(ETemplateType.TYPE_EXTENSION, Resources.ExtensionSchema);
            _schemasXSD.Add(ETemplateType.TYPE_TRUST, Resources.TrustedRuleSchema);
            _schemasXSD.Add(ETemplateType.TYPE_GENERALSETTINGS, Resources.GeneralPolicySetting);

            foreach (string ext in _templateExtensions)
            {
                this._templateExtensions.Add(ext);
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Runs only after IsPackageValid succeeds, so VersionTemplate and DateTemplate already
        /// hold the parsed values. Files that match no schema are skipped without an error.
        /// </summary>
        private void ImportTemplates()
        {
            //change cursor
            Cursor.Current = Cursors.WaitCursor;

            DirectoryInfo _templateDirectory = null;
            skExtXPTemplate _templateContainer = null;
            Dictionary<string, skExtXPTemplate> _dictTemplates = new Dictionary<string, skExtXPTemplate>();
            skTemplateParameter _templateParameter = null;
            ETemplateType _xmlType = ETemplateType.TYPE_UNDEFINED;

            foreach (var fileImport in _filesToImport)
            {
                //Verify if the file is a template XML
                if (IsTemplateValid(fileImport.Value, out _xmlType))
                {
                    //Convention a template must be named like that: root/version_date/file.extension
                    //so that, it should be like that /4_20160606/file.extension
                    _templateDirectory = new DirectoryInfo(Path.GetDirectoryName(fileImport.Key));

                    // Files are grouped by their immediate folder name, so for a/b/c.xml and
                    // a/b/d.xml both parameters go into one template whose TemplatePack is b.
                    if (!_dictTemplates.ContainsKey(_templateDirectory.Name))
                    {
                        //version is in first 
                        _templateContainer = new skExtXPTemplate();
                        _templateContainer.TemplatePack = _templateDirectory.Name;
                        _templateContainer.Guid = Guid.NewGuid();
                        _templateContainer.Version = VersionTemplate;
                        _templateContainer.Date = DateTemplate;
                        // A version of 4 gives the name "V.4", which SetParameterVersion also
                        // writes into settings parameters.
                        _templateContainer.Name = "V." + _templateContainer.Version;
                        _dictTemplates.Add(_templateDirectory.Name, _templateContainer);
                    }
                    else
                    {
                        _templateContainer = _dictTemplates[_templateDirectory.Name];
                    }

                    // CreateParameter turns the schema type found by IsTemplateValid into a
                    // parameter, and the whole stream is handed over as a byte array.
                    _templateParameter = skTemplateParameter.CreateParameter(_xmlType);
                    _templateParameter.ImportTemplateData(fileImport.Value.ToArray());
                    SetParameterVersion(_templateParameter, _templateContainer.Name);
                    _templateContainer.Parameters.Add(_templateParameter);
                }
            }

            // Templates reach the container only after every file has been processed.
            foreach (var template in _dictTemplates)
            {
                _extTemplateContainer.AddTemplate(template.Value);
            }
        }


        /// <summary>
        /// Acts only on settings parameters and leaves all other types alone. The version name is
        /// written into the settings and the settings are serialized back into Data, so the stored
        /// bytes carry the version. Null settings throw ArgumentException.
        /// </summary>
        private void SetParameterVersion(skTemplateParameter parameter, string version)
        {
            skTemplateSettingsParameter _settingsTemplateParam = parameter as skTemplateSettingsParameter;
            if (_settingsTemplateParam != null)
            {
                GeneralPolicySetting _settings = _settingsTemplateParam.Settings;
                if (_settings == null)
                {
                    throw new ArgumentException("parameter");
                }
                _settings.Version = version;
                _settingsTemplateParam.Data = XmlUtils.SaveConfigurationToByteArray(_settings);
            }
        }

        /// <summary>
        /// For 12_20160606, the date becomes 6 June 2016 (parsed with the invariant culture) and
        /// the version becomes 12. A name that fails the mask throws with the localized
        /// container-name error.
        /// </summary>
        private void SetInfoFromRoot(string _templateName)
        {
            if (_versionFolderMask.IsMatch(_templateName))
            {
                this.DateTemplate = DateTime.ParseExact(_templateName.Split('_')[1], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                this.VersionTemplate = Convert.ToInt32(_templateName.Split('_')[0].ToString());
            }
            else
            {
                throw new TemplateImporterException(_err_template_container_name);
            }

        }

        /// <summary>
        /// Returns false with TYPE_UNDEFINED when no schema validates. A schema mismatch only moves
        /// on to the next schema, while any other failure is rethrown as TemplateImporterException
        /// carrying the original message.
        /// </summary>
        private bool IsTemplateValid(MemoryStream _file, out ETemplateType _typeRule)
        {
            bool _result = false;
            XmlReaderSettings _xmlSettings = null;
            XmlReader _xmlReader = null;
            XmlDocument _xmlDoc = null;
            XmlReader _reader = null;
            StringReader _stringReader = null;//For changing from String to xml

            _typeRule = ETemplateType.TYPE_UNDEFINED;

            foreach (var _xsd in _schemasXSD)
            {
                try
                {
                    // Rewinds the stream because an earlier failed attempt may have consumed part
                    // of it.
                    _file.Position = 0;
                    _stringReader = new StringReader(_xsd.Value);
                    _reader = XmlReader.Create(_stringReader);

                    _xmlSettings = new XmlReaderSettings();
                    _xmlSettings.Schemas.Add("", _reader);
                    // With no ValidationEventHandler attached, a schema error is thrown as
                    // XmlSchemaValidationException, which is how a mismatch is detected here.
                    _xmlSettings.ValidationType = ValidationType.Schema;
                    _xmlSettings.ValidationFlags = XmlSchemaValidationFlags.None;

                    _xmlReader = XmlReader.Create(_file, _xmlSettings);
                    _xmlDoc = new XmlDocument();
                    //Throw an exception if the file is not validate
                    _xmlDoc.Load(_xmlReader);

                    _typeRule = _xsd.Key;
                    _result = true;
                    break;//if XML match a schemaXSD, we can quit
                }
                catch (FileNotFoundException ex)
                {
                    throw new TemplateImporterException(ex.Message);
                }
                catch (XmlSchemaValidationException)
                {
                    //If template is not validated by the schema, we try with the next schema
                    continue;
                }
                catch (Exception ex)
                {
                    throw new TemplateImporterException(ex.Message);
                }
                finally
                {
                    _xmlDoc = null;
                    _xmlReader.Close();
                    _reader.Close();
                    _stringReader.Close();
                    _stringReader = null;
                    _reader = null;
                    _xmlReader = null;
                    _xmlSettings = null;
                }
            }
            return _result;
        }

        private void CreateTemplate(string _templateName)
        {

        }

        #endregion

        #region Public Members

        /// <summary>
        /// Returns the dialog result so the caller can choose whether to call UnzipTemplate; the
        /// path changes only when the dialog is not cancelled.
        /// </summary>
        public DialogResult OpenZippedTemplateDialog()
        {
            using (OpenFileDialog _openDialog = new OpenFileDialog())
            {
                //Select only one zip file
                _openDialog.Multiselect = false;

                //set to SpecialFolder.Personal
                _openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                _openDialog.Filter = string.Format("Compressed Template (.{0})|*.{0}", ZIP_EXT);
                //Title of dialog
                _openDialog.Title = _template_file_zip_dialog;
                //wait for a selection
                DialogResult result = _openDialog.ShowDialog();

                //user selected a file
                if (result != DialogResult.Cancel)
                {
                    _zipPath = _openDialog.FileName;
                }

                return result;
            }
        }

        /// <summary>
        /// Open our sczip template and try to import.
        /// Return true if the import could be done
        /// </summary>
        /// <returns></returns>
        public bool UnzipTemplate()
        {
            // Returns false for a bad archive or a failed package check, each shown in a message
            // box; a missing path and other errors throw TemplateImporterException instead.
            bool result = true;
            if (string.IsNullOrEmpty(_zipPath))
            {
                throw new TemplateImporterException(_template_no_file);
            }
            else
            {
                //change cursor
                Cursor.Current = Cursors.WaitCursor;
                //file to import
                _filesToImport = new Dictionary<string, MemoryStream>();
                MemoryStream _ms = null;
                //list of template without files
                //we save the folder name
                List<string> _templateNoFilesName = new List<string>();
                try
                {
                    using (ZipFile _zip = ZipFile.Read(_zipPath))
                    {
                        //Find directory for
                        foreach (ZipEntry zipEntry in _zip)
                        {
                            // if it is a file, not a directory
                            if (!zipEntry.IsDirectory)
                            {
                                //Test if the extension file was to import
                                if (_templateExtensions.Contains(Path.GetExtension(zipEntry.FileName)))
                                {
                                    _ms = new MemoryStream();
                                    //Copy the zipEntry to memorystream
                                    zipEntry.Extract(_ms);
                                    //set to the begin, otherwise nothing will be readable
                                    _ms.Position = 0;

                                    // A duplicate entry path makes Add throw, and the general
                                    // catch below turns that into a TemplateImporterException.
                                    _filesToImport.Add(zipEntry.FileName, _ms);

                                    //release reference
                                    _ms = null;

                                }
                            }
                            else
                            {
                                //if files is directory, we check if the template is correctly named
                                //mask version_date
                                if (!_versionFolderMask.IsMatch(Path.GetFileName(Path.GetDirectoryName(zipEntry.FileName))))
                                {
                                    _templateNoFilesName.Add(Path.GetFileName(Path.GetDirectoryName(zipEntry.FileName)));
                                }
                            }
                        }

                        // Placeholders are added even when the package check fails.
                        if (IsPackageValid())
                        {
                            ImportTemplates();
                        }
                        else
                        {
                            MessageBox.Show(_template_incorrect_format, _template_title_dialog, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            result = false;
                        }

                        skExtXPTemplate tpl = null;
                        List<skExtXPTemplate> tmpList = null;
                        foreach (string templateFileName in _templateNoFilesName)
                        {
                            // A name already present in the container's Templates is not added a
                            // second time.
                            if (!_extTemplateContainer.Templates.ContainsKey(templateFileName))
                            {
                                tpl = new skExtXPTemplate();
                                tpl.TemplatePack = templateFileName;
                                tpl.Guid = Guid.NewGuid();
                                tpl.Version = 0;
                                // Uses DateTemplate as set by the package check, or its earlier
                                // value, which starts as DateTime.MinValue, when that check did
                                // not set it.
                                tpl.Date = DateTemplate;
                                tpl.Name = "V." + tpl.Version;
                                tmpList = new List<skExtXPTemplate>();
                                tmpList.Add(tpl);
                                _extTemplateContainer.Templates.Add(templateFileName, tmpList);
                            }
                        }
                    }//end using
                }
                catch (ZipException)
                {
                    result = false;
                    MessageBox.Show(_template_zip_incorrect_format, _template_title_dialog, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    result = false;
                    // The new exception keeps only the message, so a TemplateImporterException
                    // thrown by SetInfoFromRoot arrives with the same text.
                    throw new TemplateImporterException(ex.Message);
                }
                finally
                {
                    //change back cursor
                    Cursor.Current = Cursors.Default;
                    _ms = null;
                }
            }
            return result;
        }



        /// <summary>
        /// Fails when nothing was loaded, when any path does not have exactly three '/'-separated
        /// parts (a/file.xml has two), or when the first segment differs between files. On success
        /// the first segment is parsed by SetInfoFromRoot, which throws if it fails the version
        /// mask.
        /// </summary>
        private bool IsPackageValid()
        {
            bool _result = true;
            string[] _split = null;
            string _rootName = string.Empty;
            string _tmpFolderName = string.Empty;

            //No file in the archive
            if (_filesToImport.Count == 0)
            {
                _result = false;
            }

            //we check that the template follow the convention 
            //as we are with the info.xml, the path would be
            // . or root/fileName for file on the root of the zip archive
            //*/version_date/fileName
            foreach (var item in _filesToImport)
            {
                _split = item.Key.Split('/');//file separator from the zip repertory

                //if the file's length is not equal to 3, that means the directory of the template is not recognize (xxxxx/version_date/file.ext)
                if (_split.Length != 3)
                {
                    _result = false;
                    break;
                }
                else//we save the folder name (version_date)
                {
                    if (string.IsNullOrEmpty(_rootName))
                    {
                        //root name is the folder name
                        _rootName = System.IO.Directory.GetParent(Path.GetDirectoryName(item.Key)).Name;
                    }
                    else
                    {
                        _tmpFolderName = System.IO.Directory.GetParent(Path.GetDirectoryName(item.Key)).Name;
                        if (!_rootName.Equals(_tmpFolderName))
                        {
                            _result = false;
                            break;
                        }
                    }
                }
            }

            if (_result)
            {
                SetInfoFromRoot(_rootName);
            }
            return _result;
        }
        #endregion

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #region Exception Management
        /// <summary>
        /// UnzipTemplate and IsTemplateValid raise this with a localized or wrapped message.
        /// </summary>
        public class TemplateImporterException : Exception
        {
            public TemplateImporterException()
                : base()
            {

            }

            public TemplateImporterException(string message)
                : base(message)
            {

            }

            public TemplateImporterException(string message, Exception e)
                : base(message, e)
            {

            }
        }
        #endregion
    }
}

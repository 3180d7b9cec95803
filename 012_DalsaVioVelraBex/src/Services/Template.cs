using System;
using System.Collections.Generic;
using System.Text;
using DalsaVio;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// Static template service. The last-error fields are shared process-wide and are overwritten
    /// by each failing call.
    /// </summary>
    public static class Template
    {
        #region private members

        private static string _LastErrorMessage = null;
        private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Error;

        #endregion

        #region public members

        #region properties

        /// <summary>
        /// Gets the last error message.
        /// </summary>
        /// <value>The last error message.</value>
        public static string LastErrorMessage
        {
            get { return _LastErrorMessage; }
        }

        /// <summary>
        /// Gets the last error severity.
        /// </summary>
        /// <value>The last error severity.</value>
        public static eMessageSeverity LastErrorSeverity
        {
            get { return _LastErrorSeverity; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Removes the specified template from data base.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        public static bool RemoveTemplate( skExtXPTemplate template )
        {
            if( StoredProcedures.RemoveTemplate( Core.Instance.databaseConnection, template ) != 0 )
            {
                _LastErrorMessage = Messages.FormatString( "__err_template_delete__", template.ToString() );
                _LastErrorSeverity = eMessageSeverity.Error;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the specified pack from data base.
        /// </summary>
        /// <param name="pack">The pack.</param>
        /// <returns></returns>
        public static bool RemovePack( string pack )
        {
            if( StoredProcedures.RemovePack( Core.Instance.databaseConnection, pack ) != 0 )
            {
                _LastErrorMessage = Messages.FormatString( "__err_pack_delete__", pack );
                _LastErrorSeverity = eMessageSeverity.Error;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fill the template list from BD
        /// </summary>
        /// <param name="templateContainer">The template container.</param>
        /// <returns></returns>
        public static bool FillAllTemplatesFromBdd( skExtXPTemplateContainer templateContainer)
        {
            // Templates are cleared before the environment check, so a null environment still
            // empties the container.
            bool result = true;

            templateContainer.Templates.Clear();

            if( templateContainer.Environmnent == null )
                throw new ArgumentNullException("env");

            if( StoredProcedures.GetTemplates( Core.Instance.databaseConnection, templateContainer.Environmnent.Guid, templateContainer ) != 0 )
            {
                _LastErrorMessage = Messages.GetString( "__err_template_list__" );
                _LastErrorSeverity = eMessageSeverity.Error;
                result = false;
            }

            // Every template's rules are fetched; any failure, including a failed GetTemplates,
            // makes the method return false.
            foreach( KeyValuePair<string, List<skExtXPTemplate>> item in templateContainer.Templates )
            {
                foreach( skExtXPTemplate template in item.Value )
                {
                    result = FillTemplateRules( template ) && result;
                }
            }

            return result;
        }

        public static bool FillTemplateRules( skExtXPTemplate template )
        {
            bool result = true;

            if( template == null )
                throw new ArgumentNullException("template");

            if( StoredProcedures.GetTemplateData( Core.Instance.databaseConnection, template ) != 0 )
            {
                _LastErrorMessage = Messages.GetString( "__err_template_get_data__" );
                _LastErrorSeverity = eMessageSeverity.Error;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Add the specified template list to data base.
        /// </summary>
        /// <param name="container">The template container.</param>
        /// <param name="successfullyImportedTemplates">The successfully imported templates.</param>
        /// <returns></returns>
        public static bool AddTemplate( skExtXPTemplateContainer container, out List<skExtXPTemplate> successfullyImportedTemplates )
        {
            if( container == null )
                throw new ArgumentNullException("container");

            // Import is not atomic; templates added before a failure stay in the database and are
            // listed here.
            successfullyImportedTemplates = new List<skExtXPTemplate>();

            //One or many packs may return an error while being added to the base
            StringBuilder errors = new StringBuilder();
            bool first = true;

            foreach( skExtXPTemplate item in container.GetAllTemplates() )
            {
                if( false == AddTemplate( container.Environmnent, item ) )
                {
                    if( !first )
                    {
                        errors.Append( ", " );
                    }
                    // Failed items are joined as "pack (name)" separated by ", ". For example, two
                    // failures give "P1 (A), P2 (B)".
                    errors.Append( string.Format( "{0} ({1})", item.TemplatePack, item.Name ));
                    first = false;
                }
                else
                {
                    successfullyImportedTemplates.Add( item );
                }
            }

            if( errors.Length > 0 )
            {
                _LastErrorMessage = Messages.FormatString( "__err_template_import_list__", errors.ToString() );
                _LastErrorSeverity = eMessageSeverity.Error;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Add the specified template (and all the parameters into it) to data base.
        /// </summary>
        /// <param name="env">The env.</param>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        public static bool AddTemplate( skEnvironment env, skExtXPTemplate template )
        {
            if( env == null )
                throw new ArgumentNullException("env");

            if( template == null )
                throw new ArgumentNullException("template");

            //If template is general settings template, there's no parameters, so just Create it
            if( template.Parameters.Count == 0 )
            {
                if( StoredProcedures.AddTemplate( Core.Instance.databaseConnection, template.Guid, env.Guid, template.TemplatePack
                                                , template.Name, template.Version, template.Date, ETemplateType.GENERAL_SETTING, null ) != 0 )
                {
                    _LastErrorMessage = Messages.GetString( "__err_template_Add__" );
                    _LastErrorSeverity = eMessageSeverity.Error;
                    return false;
                }
                return true;
            }

            // One row per parameter, all sharing the template Guid. A failure midway leaves the
            // earlier rows written.
            foreach( skTemplateParameter item in template.Parameters )
            {
                if( StoredProcedures.AddTemplate( Core.Instance.databaseConnection, template.Guid, env.Guid, template.TemplatePack
                                                , template.Name, template.Version, template.Date, item.ParameterType, item.Data ) != 0 )
                {
                    _LastErrorMessage = Messages.GetString( "__err_template_Add__" );
                    _LastErrorSeverity = eMessageSeverity.Error;
                    return false;
                }
            }

            return true;
        }
        #endregion
        #endregion
    }
}

using System;
using System.Collections.Generic;
using DalsaVio;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// Static service over a process-wide policy cache; the list and the last-error fields are
    /// shared by every caller with no locking.
    /// </summary>
    public static class Policy
    {
        #region private members

        private static string _LastErrorMessage = null;
        private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Error;
        /// <summary>
        /// Holds at most one entry per Guid; UpdateInternalList keeps that by replacing the entry
        /// rather than adding a second.
        /// </summary>
        private static readonly List<skPolicy> PoliciesList = new List<skPolicy>();

        private static void UpdateInternalList( PolicyCollection policies )
        {
            foreach( skPolicy item in policies )
            {
                UpdateInternalList( item );
            }
        }

        /// <summary>
        /// A cached entry in Edit state is never replaced, so local changes to a checked-out policy
        /// survive a reload from the database. An unknown Guid is appended.
        /// </summary>
        private static void UpdateInternalList( skPolicy policy )
        {
            skPolicy internalItem = PoliciesList.Find( delegate(skPolicy p) { return (p.Guid == policy.Guid); } );

            if ( internalItem != null )
            {
                // CheckIn sets DBState to InBase before calling here, but the cached copy may
                // still be in Edit. In that case the new object is not stored unless it is the
                // same instance.
                if( internalItem.DBState != skPolicy.eDBState.Edit )
                {
                    PoliciesList.Remove( internalItem );
                    PoliciesList.Add( policy );
                }
            }
            else
            {
                PoliciesList.Add( policy );
            }
        }

        #endregion

        #region Public members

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

        /// <summary>
        /// Gets the checked-out policies.
        /// </summary>
        /// <returns></returns>
        public static List<skPolicy> GetOuttedPolicies()
        {
            // Only policies in Edit state count as checked out; this reads the cache and does not
            // query the database.
            return PoliciesList.FindAll( delegate( skPolicy n ) { return ( n.DBState == skPolicy.eDBState.Edit ); } );
        }

        /// <summary>
        /// Get a policy from the policy cache
        /// </summary>
        /// <param name="policy">skPolicy with GUID to get.</param>
        /// <returns>skPolicy or null if not found</returns>
        public static skPolicy GetPolicyFromCache( skPolicy policy )
        {
            if( policy == null )
                throw new ArgumentNullException( "policy" );

            // Lookup is by Guid only; null is returned when the policy was never loaded through
            // this class.
            skPolicy result = PoliciesList.Find( delegate( skPolicy n ) { return ( n.Guid == policy.Guid ); } );

            return result;
        }

        /// <summary>
        /// Get policies from the data base.
        /// </summary>
        /// <param name="env">The env.</param>
        /// <param name="policies">The policies.</param>
        /// <param name="loadData">if set to <c>true</c> [load data].</param>
        /// <returns></returns>
        public static bool GetPoliciesFromBdd( skEnvironment env, out PolicyCollection policies, bool loadData )
        {
            IDatabaseClient connection = Core.Instance.databaseConnection;
            policies = StoredProcedures.GetskPolicy( connection, env );

            if( loadData )
            {
                // A failed GetPolicyData only sets the last error; the loop goes on and the result
                // stays true.
                foreach( skPolicy item in policies )
                {
                    GetPolicyData( item );
                }
            }

            UpdateInternalList( policies );
            return true;
        }

        /// <summary>
        /// Get policy data.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <returns></returns>
        public static bool GetPolicyData( skPolicy policy )
        {
            if( policy == null )
                throw new ArgumentNullException( "policy" );

            IDatabaseClient connection = Core.Instance.databaseConnection;

            if( StoredProcedures.GetDataskEntity( connection, null, policy ) == false )
            {
                _LastErrorMessage = DalsaVio._Localization.Messages.GetString( "__err__policy_failed_load_data__" );
                _LastErrorSeverity = eMessageSeverity.Error;
                return false;
            }

            UpdateInternalList( policy );
            return true;
        }

        /// <summary>
        /// Gets the template applied on this policy
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        public static string GetTemplateAppliedVersion(skPolicy policy, skExtXPTemplate template)
        {
            if( template == null)
                return string.Empty;

            if(template.IsGeneralSettingsTemplate)
                return policy.GeneralSetting.Version;

            RuleGroup group = policy.ApplicationGroups[template.TemplatePack];
            if (group != null)
            {
                return group.Description;
            }

            group = policy.ExtensionGroups[template.TemplatePack];
            if (group != null)
            {
                return group.Description;
            }

            group = policy.TrustedGroups[template.TemplatePack];
            if (group != null)
            {
                return group.Description;
            }

            return skExtXPTemplate.TEMPLATE_NONE_NAME;
        }

        /// <summary>
        /// Determines whether [is exist] [the specified environment].
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="policy">The policy.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if [is exist] [the specified environment]; otherwise, <c>false</c>.
        /// </returns>
        public static bool NameExists( skEnvironment environment, skPolicy policy, string name )
        {
            PolicyCollection policies;
            // Reads the database, not the cache, so other consoles' policies count; the call also
            // refreshes the cache as a side effect.
            GetPoliciesFromBdd( environment, out policies,false );
            Guid currentGuid = policy.Guid;

            foreach( skPolicy item in policies )
            {
                // Comparison is ordinal and case-sensitive, so "Default" and "default" are both
                // allowed. The policy's own Guid is skipped so that renaming to the same name is
                // not a clash.
                if ( item.Name.Equals( name ) && currentGuid != item.Guid ) //guid is the same when rename
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Create the specified policy.
        /// </summary>
        /// <param name="policy">The policy.</param>        
        /// <returns></returns>
        public static bool Create( skPolicy policy, skEnvironment env )
        {
            IDatabaseClient connection = Core.Instance.databaseConnection;

            // The stored procedure may return a different name than requested, and the policy
            // takes whatever name comes back.
            string newName = StoredProcedures.CreateskPolicyWithName( connection, policy.Guid, env.Guid, policy.Name );
            policy.Name = newName;

            // Status 2 is set before the check-in; if the check-in then fails, the row created
            // above is removed again.
            StoredProcedures.SetPolicyStatus( connection, policy, 2 );

            // Commits the contents, so validation errors block creation after the row already
            // exists.
            if( !CheckIn( policy, true ) )
            {
                StoredProcedures.RemoveskPolicy( connection, policy );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether [can delete] [the specified environment].
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="policy">The policy.</param>
        /// <returns>
        /// 	<c>true</c> if [can delete] [the specified environment]; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanDelete( skEnvironment environment, skPolicy policy )
        {
            if( environment == null )
            {
                throw new ArgumentNullException( "environment" );
            }
            if( policy == null )
            {
                throw new ArgumentNullException( "policy" );
            }
            PolicyCollection policies;
            GetPoliciesFromBdd( environment, out policies, false );
            return ( policies.Count > 1 );
        }

        /// <summary>
        /// Remove the specified policy..
        /// </summary>
        /// <param name="policy">The policy.</param>        
        /// <returns></returns>
        public static bool Delete( skPolicy policy )
        {

            if( policy == null )
            {
                throw new ArgumentNullException( "policy" );
            }

            IDatabaseClient connection = Core.Instance.databaseConnection;
            // Only the database row is removed; the cached entry stays in PoliciesList.
            return StoredProcedures.RemoveskPolicy( connection, policy ) == 0;
        }

        /// <summary>
        /// Moves the joker rule to the end.
        /// </summary>
        /// <param name="policy">The policy.</param>
        public static void MoveTheJokerRuleToTheEnd(skPolicy policy)
        {
            ApplicationRuleCollection rulesWithoutJokerRule = new ApplicationRuleCollection();
            ApplicationRuleCollection jokerRule = new ApplicationRuleCollection();

            foreach (ApplicationRule rule in policy.ApplicationRules)
            {
                if (string.Compare(rule.ParentRuleGroup.Name, "Microsoft Windows", StringComparison.OrdinalIgnoreCase) == 0)
                    jokerRule.Add(rule);
                else
                    rulesWithoutJokerRule.Add(rule);
            }

            foreach (ApplicationRule rule in jokerRule)
            {
                rulesWithoutJokerRule.Add(rule);
            }

            policy.ApplicationRules = rulesWithoutJokerRule;
        }

        /// <summary>
        /// Checks in the specified policy.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="commitChanges">if set to <c>true</c> [commit changes].</param>
        /// <returns></returns>
        public static bool CheckIn( skPolicy policy, bool commitChanges )
        {
            if( policy == null )
                throw new ArgumentNullException( "policy" );

            IDatabaseClient connection = Core.Instance.databaseConnection;

            if( commitChanges )
            {
                // Joker rule must be on the end of list of application rule
                MoveTheJokerRuleToTheEnd( policy );

                // Validation runs after the reorder, so it sees the final rule order. A non-empty
                // result is a localization key, not display text.
                string error = policy.CheckValidityBeforeCheckIn();
                if( !string.IsNullOrEmpty( error ) )
                {
                    _LastErrorMessage = DalsaVio._Localization.Messages.GetString( error );
                    _LastErrorSeverity = eMessageSeverity.Error;
                    return false;
                }

                var version = policy.Version;

                if( StoredProcedures.UpdateskPolicy( connection, policy ) != 0 )
                {
                    _LastErrorSeverity = eMessageSeverity.Error;
                    _LastErrorMessage = DalsaVio._Localization.Messages.GetString( "__err__policy_failed_update__" );
                    return false;
                }
            }

            // With commitChanges false this only releases the lock; the unsaved local edits are
            // dropped from the database's point of view but the object keeps them.
            if( StoredProcedures.CheckInskEntity( connection, policy ) != 0 )
            {
                _LastErrorSeverity = eMessageSeverity.Error;
                _LastErrorMessage = DalsaVio._Localization.Messages.GetString( "__err__policy_failed_check_in__" );
                return false;
            }

            policy.DBState = skPolicy.eDBState.InBase;
            UpdateInternalList( policy );

            return true;
        }

        /// <summary>
        /// Checks out the specified policy.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <returns></returns>
        public static bool CheckOut( skPolicy policy )
        {
            if( policy == null )
                throw new ArgumentNullException( "policy" );

            IDatabaseClient connection = Core.Instance.databaseConnection;

            // The lock is taken before reloading, so the loaded data cannot change underneath. If
            // the reload fails, the policy stays checked out in the database while DBState is
            // unchanged.
            if( StoredProcedures.CheckOutskEntity( connection, policy ) != 0 )
            {
                _LastErrorSeverity = eMessageSeverity.Error;
                _LastErrorMessage = DalsaVio._Localization.Messages.GetString( "__err__policy_failed_check_out__" );
                return false;
            }

            // Get policy data...
            if( StoredProcedures.GetDataskEntity( connection, null, policy ) == false )
            {
                _LastErrorSeverity = eMessageSeverity.Error;
                _LastErrorMessage = DalsaVio._Localization.Messages.GetString( "__err__policy_failed_load_data__" );
                return false;
            }

            // Edit state pins this object in the cache until CheckIn.
            policy.DBState = skPolicy.eDBState.Edit;
            UpdateInternalList( policy );
            return true;
        }

        /// <summary>
        /// Renames the specified policy.
        /// </summary>
        /// <param name="_currentPolicy">The policy.</param>
        /// <param name="newName">The new name.</param>
        /// <returns></returns>
        public static bool Rename( skPolicy _currentPolicy, string newName )
        {
            if( _currentPolicy == null )
                throw new ArgumentNullException( "_currentPolicy" );

            // Only the object and the cache change; the name is persisted at the next CheckIn.
            // There is no check against duplicates here, so NameExists is meant to run first.
            _currentPolicy.Name = newName;

            UpdateInternalList( _currentPolicy );
            return true;
        }
        #endregion

    }
}

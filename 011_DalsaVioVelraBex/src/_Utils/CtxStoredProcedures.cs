/*
 * Reads log categories, their filters and each filter's per-locale messages through stored
 * procedures, and writes edited filters back. On the read side, GetLogsCategories loads the
 * category rows and calls GetFilterForType for each kept category. GetFilterForType calls
 * GetMessageForLocal for each filter, and that queries five locale codes through GetMessages.
 * Writing follows a fixed order: CheckOutLogs runs sk_logs_checkout, then CheckinLogs raises the
 * static BeforeChekinLog event and removes, updates and creates filters and their messages in one
 * transaction, and UndoCheckOutLogs runs sk_logs_checkin afterwards or on a veto. Null arguments
 * give -1; other outcomes are DBErrorCode or LogCheckInState values, with caught exceptions logged
 * through Logger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.Types.Monitoring.Logs.Resources;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex._Utils
{
    /// <summary>
    //// CtxStoredProcedures is a class used to manage stored procedure concerning the context
    /// </summary>
    public sealed partial class CtxStoredProcedures
    {
        #region Public event

        /// <summary>
        ///   Event raised before to check-in log.
        /// </summary>
        public static event DatabaseUpdateEntityEventHandler<ArrayList> BeforeChekinLog; 
        #endregion

        #region Public method

         /// <summary>
        /// GetLogsCategories rempli l'ArrayList list avec l'ensemble des cattegories disponible et definit l'état de la base ainsi que le nom du possésseur du lock
        /// si la base est vérrouillé
        /// </summary>
        /// <param name="db">handler vers la database</param>
        /// <param name="list">liste a remplir des catégories</param>
        /// <param name="dbState">état de la base </param>
        /// <param name="lockOwner">détenteur du lock si la base est verrouillé</param>
        /// <returns>une des erreurs prédéfinie dans DBErrorCode</returns>
        public static int GetLogsCategories(IDatabaseClient db, ref ArrayList list, ref ELegacyDBState dbState, ref string lockOwner)
        {
           
            // Any exception not swallowed by the per-row catch, including one thrown by the stored
            // procedure call, is logged and turned into ERR_SERVEREXCEPTION below.
            try
            {
                // A null db or list returns -1 without touching list, dbState or lockOwner.
                if ((db == null) || (list == null))
                {
                    return -1;
                }
                // The list is emptied before the query, so when the query fails the caller gets an
                // empty list rather than the previous categories.
                list.Clear();
                string spName = "sk_logs_getcategories";
               
                using (DataSet ds = new DataSet())
                {
                    // The null third argument sends no parameters to sk_logs_getcategories.
                    if (!db.ExecuteStoredProcedure(ds, spName, null))
                    {
                        // A false execution result and a result with no tables both map to
                        // ERR_ECHEC, and neither reads any row.
                        return DBErrorCode.ERR_ECHEC;
                    }
                    if ((ds == null) || (ds.Tables.Count <= 0))
                    {
                        return DBErrorCode.ERR_ECHEC;
                    }

                    // Lecture des resultats
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        // Each row is parsed inside its own try. A row with a missing column or an
                        // unexpected type, for example an "index" value that is not a boxed short,
                        // so the unboxing cast fails, is dropped and the loop moves on.
                        try
                        {
                            LogCategory cat = new LogCategory();
                            // When "index" is null, LogType keeps the value a new LogCategory
                            // starts with.
                            if (!r.IsNull("index")) cat.LogType = (EAlertType)(short)r["index"];
                            // Only a Database category row carries the database state and lock
                            // owner. dbState and lockOwner keep the caller's values unless such a
                            // row has non-null columns, and if several Database rows do, the last
                            // one wins.
                            if (cat.LogType == EAlertType.Database)
                            {
                                if (!r.IsNull("DBState"))
                                {
                                    short s = ((short)r["DBState"]);
                                    dbState = (ELegacyDBState)s;
                                }
                                if (!r.IsNull("LockOwner"))
                                {
                                    lockOwner = r["LockOwner"].ToString();
                                }
                            }
                            if (!r.IsNull("name"))
                            {
                                cat.Name = r["name"].ToString();
                            }
                            else
                            {
                                // Rows with no name are skipped. A Database row has already
                                // updated dbState and lockOwner by this point, so those outputs
                                // can change even though the category is not added.
                                continue;
                            }
                            if (!r.IsNull("filename"))
                            {
                                cat.FileName = r["filename"].ToString();
                            }
                            if (!r.IsNull("options"))
                            {
                                // "options" is read as a smallint and gives how many optN header
                                // columns the loop below may read.
                                cat.ColumnLength = (uint)((short)r["options"]);
                            }
                            string optname = "opt";
                            
                             // Column headers are read from opt1, opt2 and so on up to
                             // ColumnLength, stopping at the first null. For example, options = 3
                             // with opt1 = "A", opt2 = "B" and opt3 null adds "A" and "B", while
                             // options = 0 reads none. A missing optN column makes DataRow throw,
                             // which drops the whole row through the catch below.
                             for(int optnumber = 0; optnumber<cat.ColumnLength;optnumber++)
                            {
                                // optnumber starts at 0, so the column name is built from
                                // optnumber + 1 to match the 1-based column names.
                                string optseached = optname+(optnumber+1).ToString();
                                if (r.IsNull(optseached)) break;
                                cat.ColumnText.Add(r[optseached].ToString());
                              }
                            
                            // The category is added before its filters are loaded, and
                            // GetFilterForType's return code is ignored, so a category stays in
                            // the list even when its filters could not be read.
                            list.Add(cat);

                            // ColumnText is passed so that each filter of this category receives a
                            // copy of the category's column headers.
                            GetFilterForType(db, cat.Filters, cat.LogType, cat.ColumnText);
                            cat = null;
                        }
                        catch { }
                    }
                }

                // Success is returned even when some rows were skipped or dropped.
                return DBErrorCode.ERR_SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }

            // Reached only after an exception, because every other path returns inside the try.
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }
        

        /// <summary>
        /// GetFilterForType fill an ArrayList with differents Filters Availlables for a given type
        /// </summary>
        /// <param name="db">handler to the database access</param>
        /// <param name="list">CollectionBase to fill</param>
        /// <param name="type">type of alert</param>
        /// <returns>0 on succes, -1 in case of error in database request, -2 for an exception</returns>
        /// <example>This sample shows use of this function
        /// <code title="example" lang="cs">
        ///  LogsFilterCollection filterList=new LogsFilterCollection();
        ///  int res = CtxStoredProcedures.GetFilterForType(db,filterList,(EAlertType)typeCat.Value);
        /// </code>
        /// </example>
        public static int GetFilterForType(IDatabaseClient db, DalsaVioCollectionBase list, EAlertType type, ArrayList ColumnText)
        {
            // Unlike GetLogsCategories, rows here have no per-row try. A bad value, such as a
            // "guid" string that is not a valid GUID, ends the whole method through the outer
            // catch with ERR_SERVEREXCEPTION, and list keeps the filters read so far.
            try
            {
                if ((db == null) || (list == null))
                {
                    return -1;
                }

                // The list is cleared before the query, so a failed call leaves it empty, or only
                // partly filled after an exception.
                list.Clear();
                string spName = "sk_filter_get";
                // The alert type is sent as a smallint so the procedure returns the filters of one
                // category.
                SqlParameter p1 = new SqlParameter("@type", (short)type);
                using (DataSet ds = new DataSet())
                {
                    if (!db.ExecuteStoredProcedure(ds, spName, p1))
                    {
                        return DBErrorCode.ERR_ECHEC;
                    }
                    if ((ds == null) || (ds.Tables.Count <= 0))
                    {
                        return DBErrorCode.ERR_ECHEC;
                    }

                    // Lecture des resultats
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        FilterParams filterParams = new FilterParams();
                        // Each filter gets its own clone of the column list. ArrayList.Clone is
                        // shallow, so the strings are shared, but adding or removing entries in
                        // one filter's list affects neither the other filters nor the category. A
                        // null ColumnText throws here and the method returns ERR_SERVEREXCEPTION.
                        filterParams.AssignColumText((ArrayList)ColumnText.Clone());
                        // Rows without a guid are ignored entirely and do not use up a rank.
                        if (!r.IsNull("guid"))
                        {
                            filterParams.Identifier = new Guid(r["guid"].ToString());
                            if (!r.IsNull("state"))
                            {
                                // Only a true state sets Enabled; false or null leaves State at
                                // whatever a new FilterParams starts with.
                                if ( (bool)r["state"])
                                    filterParams.State = eEnabledDisabled.Enabled;
                            }
                            if (!r.IsNull("action"))
                            {
                                filterParams.Actions = r["action"].ToString();
                            }
                            if (!r.IsNull("status"))
                            {
                                filterParams.Status = r["status"].ToString();
                            }
                            if (!r.IsNull("rid"))
                            {
                                filterParams.Rid = r["rid"].ToString();
                            }
                            if (!r.IsNull("lid"))
                            {
                                // lid is read as a smallint and converted to ushort; CheckinLogs
                                // converts it back to short when writing.
                                filterParams.Lid = (ushort)((short)r["lid"]);
                            }
                           
                            //cas des 15 options
                            if (!r.IsNull("option1"))
                            {
                                // Each of the fifteen optionN columns maps to the property with
                                // the same number, and a null column leaves that property at its
                                // initial value.
                                filterParams.Option1 = r["option1"].ToString();
                            }
                            if (!r.IsNull("option2"))
                            {
                                filterParams.Option2 = r["option2"].ToString();
                            }
                            if (!r.IsNull("option3"))
                            {
                                filterParams.Option3 = r["option3"].ToString();
                            }
                            if (!r.IsNull("option4"))
                            {
                                filterParams.Option4 = r["option4"].ToString();
                            }
                            if (!r.IsNull("option5"))
                            {
                                filterParams.Option5 = r["option5"].ToString();
                            }
                            if (!r.IsNull("option6"))
                            {
                                filterParams.Option6 = r["option6"].ToString();
                            }
                            if (!r.IsNull("option7"))
                            {
                                filterParams.Option7 = r["option7"].ToString();
                            }
                            if (!r.IsNull("option8"))
                            {
                                filterParams.Option8 = r["option8"].ToString();
                            }
                            if (!r.IsNull("option9"))
                            {
                                filterParams.Option9 = r["option9"].ToString();
                            }
                            if (!r.IsNull("option10"))
                            {
                                filterParams.Option10 = r["option10"].ToString();
                            }
                            if (!r.IsNull("option11"))
                            {
                                filterParams.Option11 = r["option11"].ToString();
                            }
                            if (!r.IsNull("option12"))
                            {
                                filterParams.Option12 = r["option12"].ToString();
                            }
                            if (!r.IsNull("option13"))
                            {
                                filterParams.Option13 = r["option13"].ToString();
                            }
                            if (!r.IsNull("option14"))
                            {
                                filterParams.Option14 = r["option14"].ToString();
                            }
                            if (!r.IsNull("option15"))
                            {
                                filterParams.Option15 = r["option15"].ToString();
                            }
                            //fin des 15 options
                            
                            if (!r.IsNull("script"))
                            {
                                // A null script becomes Guid.Empty, so Script holds a Guid that
                                // CheckinLogs can send back as @script.
                                filterParams.Script = new Guid(r["script"].ToString());
                            }
                            else
                            {
                                filterParams.Script = Guid.Empty;
                            }
                            
                            
                            
                            if (!r.IsNull("comments"))
                            {
                                filterParams.Description = r["comments"].ToString();
                            }
                            // Rank follows the order of the result set, starting at 1. list.Count
                            // is read before each Add, so the first accepted row gets 1 and the
                            // second gets 2.
                            filterParams.Rank = list.Count + 1;
                            list.Add(filterParams);
                            // GetMessageForLocal adds entries to the table it receives and never
                            // assigns a new table through its ref parameter, so the messages go
                            // into the table that TranslationCollection returned.
                            Hashtable tab = filterParams.TranslationCollection;
                            // The return code is ignored, so a filter whose messages failed to
                            // load still stays in the list.
                            GetMessageForLocal(db, filterParams.Identifier, ref tab);
                            filterParams = null;
                        }

                    }
                }
                return DBErrorCode.ERR_SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }

        /// <summary>
        /// ListLinkLogReferencies fill a collection of guid taht use a guid script as resource.
        /// </summary>
        /// <param name="db">DB client on which to execute the query</param>
        /// <param name="gpoGuid">guid of the GPO</param>
        /// <param name="linksGuid">collection of guid that use </param>
        /// <returns></returns>
        public static bool ListLinkLogReferencies(IDatabaseClient db, Guid gpoGuid, out ICollection<Guid> linksGuid)
        {
            // The collection is created before any check, so callers always receive a non-null
            // collection, possibly empty, even when false is returned.
            linksGuid = new System.Collections.ObjectModel.Collection<Guid>();
            try
            {
                // An empty gpoGuid returns false without querying.
                if (db == null || gpoGuid == Guid.Empty)
                {
                    return false;
                }

                System.Data.DataSet ds = new System.Data.DataSet();
                // The GUID is sent as @scriptGuid. A failed call and a result with no tables both
                // return false.
                if (!db.ExecuteStoredProcedure(ds, "sk_filter_get_linked", new SqlParameter("@scriptGuid", gpoGuid)) || ds.Tables.Count == 0)
                {
                    return false;
                }

                foreach (System.Data.DataRow r in ds.Tables[0].Rows)
                {
                    // Only rows with both a script and a guid count, and it is the filter's own
                    // guid, not the script, that gets collected.
                    if (!r.IsNull("script") && !r.IsNull("guid"))
                    {
                        System.Guid filterGuid = new Guid(r["guid"].ToString());
                        linksGuid.Add(filterGuid);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return false;
        }

        /// <summary>
        /// ListScriptGuidActionOnDetection fill a collection of script guid.
        /// </summary>
        /// <param name="db">handler to the database access</param>
        /// <param name="sriptGuids">collection of script guid </param>
        /// <returns></returns>
        public static bool ListScriptGuidActionOnDetection(IDatabaseClient db, out System.Collections.ObjectModel.Collection<Guid> sriptGuids)
        {
            // The collection exists before any check, so a false return still leaves the caller
            // with an empty collection.
            sriptGuids = new System.Collections.ObjectModel.Collection<Guid>();
            try
            {
                if (db == null)
                {
                    return false;
                }

                System.Data.DataSet ds = new System.Data.DataSet();
                // This call passes no parameters, so every script row returned by
                // sk_filter_get_scripts is read.
                if (!db.ExecuteStoredProcedure(ds, "sk_filter_get_scripts") || ds.Tables.Count == 0)
                {
                    return false;
                }

                foreach (System.Data.DataRow r in ds.Tables[0].Rows)
                {
                    // Null scripts are skipped. Values are not de-duplicated, so a script repeated
                    // in the result set appears once per row.
                    if (!r.IsNull("script"))
                    {
                        System.Guid filterGuid = new Guid(r["script"].ToString());
                        sriptGuids.Add(filterGuid);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return false;
        }

        /// <summary>
        /// GetMessages is a private method used to fill a Hashtable, used for locals
        /// </summary>
        /// <param name="FilterID">GUID of Filter</param>
        /// <param name="loc">local where to look for message</param>
        /// <param name="table">Hashtable to fill</param>
        /// <returns>0 on success, -1 on error</returns>
        private static int GetMessages(IDatabaseClient db, Guid FilterID, string loc, Hashtable table)
        {
            // db is not checked here; GetMessageForLocal checks it before calling. Exceptions,
            // such as one from a missing Msg column, propagate to the caller's catch.
            string spName = "sk_message_get";
            using( DataSet ds = new DataSet())
            {
            // The filter GUID is passed as text and the locale code as @loc, so each call reads
            // exactly one locale.
            if (!db.ExecuteStoredProcedure(ds, spName, new SqlParameter("@guid", FilterID.ToString()), new SqlParameter("@loc", loc)))
            {
                return DBErrorCode.ERR_ECHEC;
            }
            if ((ds == null) || (ds.Tables.Count <= 0))
            {
                return DBErrorCode.ERR_ECHEC;
            }

            foreach (DataRow r in ds.Tables[0].Rows)
            {
                FilterMessage message = new FilterMessage(loc);
                if (!r.IsNull("MsgS"))
                {
                    message.ShortMessage = r["MsgS"].ToString();
                }
                if (!r.IsNull("MsgL"))
                {
                    message.LongMessage = r["MsgL"].ToString();
                }
                if (!r.IsNull("MsgP"))
                {
                    message.PopMessage = r["MsgP"].ToString();
                }
                if (!r.IsNull("MsgE"))
                {
                    message.ExternMessage = r["MsgE"].ToString();
                }
                // Every row is stored under the same key, loc, so if several rows come back for
                // one locale only the last one survives. For example, rows A then B leave
                // table["fr"] holding B's messages. A result with no rows leaves any existing
                // entry for loc untouched.
                table[loc] = message;
                message = null;
            }
            return DBErrorCode.ERR_SUCCESS;
            }
        }

        /// <summary>
        /// GetMessageForLocal fill a Hashtable (Local/translation) corresponding for the filter which the guid is specified
        /// </summary>
        /// <param name="FilterID">GUID of Filter</param>
        /// <param name="table">the table to fill</param>
        /// <returns>0 on success, -1 on error</returns>
        /// <example>This sample shows use of this function
        /// <code title="example" lang="cs">
        ///   Hashtable table = new Hashtable();
        ///   Guid g = new Guid("d761e7f6-948d-4430-8a46-c9ddf472d5ae");
        ///   
        ///   int res = CtxStoredProcedures.GetMessageForLocal(db,g,ref table);
        /// </code>
        /// </example>
        public static int GetMessageForLocal(IDatabaseClient db, Guid FilterID, ref Hashtable table)
        {
            // The five locale codes are loaded one after another into the same table, each under
            // its own key.
            try
            {
                if ((db == null) || (table == null))
                {
                    return -1;
                }
                // GetMessages return codes are ignored, so a locale whose query fails is simply
                // absent and ERR_SUCCESS is still returned. An exception skips the remaining
                // locales: a throw on "de" leaves "es" and "pt-BR" unloaded and returns
                // ERR_SERVEREXCEPTION.
                GetMessages(db, FilterID, "fr", table);
                GetMessages(db, FilterID, "en", table);
                GetMessages(db, FilterID, "de", table);
                GetMessages(db, FilterID, "es", table);
                GetMessages(db, FilterID, "pt-BR", table);

                return DBErrorCode.ERR_SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }

        /// <summary>
        /// CheckOutLogs is used to put the database in lock mode.
        /// </summary>
        /// <param name="db">handler to the database access</param>
        /// <returns>0 on succes, -1 in case of error in database request, -2 for an exception</returns>
        /// <example>This sample shows use of this function
        /// <code title="example" lang="cs">
        ///   
        ///   int res = CtxStoredProcedures.CheckOutLogs(db);
        /// </code>
        /// </example>
        public static int CheckOutLogs(IDatabaseClient db)
        {
            try
            {
                if (db == null)
                {
                    return -1;
                }
                string spName = "sk_logs_checkout";

                // Runs sk_logs_checkout with no parameters and no result set. The matching
                // sk_logs_checkin is run by UndoCheckOutLogs, which CheckinLogs also calls.
                if (!db.ExecuteStoredProcedure(spName, null)) return DBErrorCode.ERR_ECHEC;
                return DBErrorCode.ERR_SUCCESS;
            }
            catch (Exception ex) {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }
        
        /// <summary>
        /// AddMessageForLocalization add in the database provided method language for a given filter.
        /// </summary>
        /// <param name="db">handler to the database access</param>
        /// <param name="transaction">current transaction use to add the message</param>
        /// <param name="filter">filter corresponding</param>
        /// <param name="loc">local</param>
        private static void AddMessageForLocalization(IDatabaseClient db,IDbTransaction transaction,FilterParams filter,string loc)
        {
            string spName = "sk_message_update";
            // The as cast yields null both when the locale key is missing and when the entry is
            // not a FilterMessage; in either case nothing is written for that locale.
            FilterMessage msg = filter.TranslationCollection[loc] as FilterMessage;
            if (msg != null)
            {
                // The update runs inside the caller's transaction, so message changes commit or
                // roll back together with the filter changes. Its return value is not checked.
                db.ExecuteStoredProcedure(transaction, spName, new SqlParameter("@guid", filter.Identifier), new SqlParameter("@loc", loc), new SqlParameter("@MsgS", msg.ShortMessage), new SqlParameter("@MsgL", msg.LongMessage), new SqlParameter("@MsgP", msg.PopMessage), new SqlParameter("@MsgE", msg.ExternMessage));
            }
        }

        /// <summary>
        /// CheckinLogs makes transactional update during checkin
        /// </summary>
        /// <param name="db">handler to the database access</param>
        /// <param name="list">arraylist of CaategorieLog</param>
        /// <param name="deletedLog">arraylist contains filter which should be deleted</param>
        /// <returns>result of the check-in, see LogCheckInState</returns>
        /// <example>This sample shows use of this function
        /// <code title="example" lang="cs">
        ///   
        ///   LogCheckInState res = CtxStoredProcedures.CheckinLogs(db,list,deletedLog);
        /// </code>
        /// </example>
        public static LogCheckInState CheckinLogs(IDatabaseClient db, ArrayList list, ArrayList deletedLog)
        {
            // The steps run in this order: validate the arguments, let BeforeChekinLog subscribers
            // veto, apply deletions, updates and creations in one transaction, and call
            // UndoCheckOutLogs only after a commit.
            try
            {
                if ((db == null) || (list == null) || (deletedLog == null))
                {
                    return LogCheckInState.FORMAT_PROBLEM;
                }

                // The event's bool result can veto the check-in. With several subscribers, a
                // multicast delegate returns only the last handler's result. On a veto the
                // checkout is released and nothing is written.
                if ( (BeforeChekinLog!=null) && (!BeforeChekinLog(list,new EventArgs())))
                {
                    UndoCheckOutLogs(db);
                    return LogCheckInState.USER_CANCELLED;
                }
                // The transaction is taken from db and disposed when the block ends, after Commit
                // or Rollback.
                using (IDbTransaction transaction = db.Transaction)
                {
                    try
                    {
                        string spName = "sk_filter_remove";
                        // Deletions run first, each by guid. Every entry in deletedLog must be a
                        // FilterParams, or the cast throws and the whole transaction rolls back.
                        foreach (FilterParams filter in deletedLog)
                        {
                            db.ExecuteStoredProcedure(transaction, spName, new SqlParameter("@guid", filter.Identifier));
                        }
                        spName = "sk_message_update";

                        string spCreate = "sk_filter_create";
                        string spUpdate = "sk_filter_update";

                        foreach (LogCategory category in list)
                        {
                            // The category's alert type is sent as @type only when creating a
                            // filter; updates send no @type.
                            long index = (int)category.LogType;

                            // rank restarts at 0 for every category and increases in list order in
                            // both branches. Three filters are written with ranks 0, 1 and 2,
                            // whatever their Rank property holds.
                            long rank = 0;
                            foreach (FilterParams filter in category.Filters)
                            {
                                // Existing filters are updated by identifier, and new ones go
                                // through sk_filter_create. A false return from either call does
                                // not stop the loop; only an exception reaches the rollback.
                                if (!filter.IsNewFilter)
                                {
                                    db.ExecuteStoredProcedure(transaction, spUpdate,
                                            new SqlParameter("@guid", filter.Identifier),
                                            new SqlParameter("@rank", rank++),
                                            new SqlParameter("@state", filter.State),
                                            new SqlParameter("@action", filter.Actions),
                                            new SqlParameter("@status", filter.Status),
                                            new SqlParameter("@rid", filter.Rid),
                                            new SqlParameter("@lid", (short)(filter.Lid)),
                                            new SqlParameter("@option1", filter.Option1),
                                            new SqlParameter("@option2", filter.Option2),
                                            new SqlParameter("@option3", filter.Option3),
                                            new SqlParameter("@option4", filter.Option4),
                                            new SqlParameter("@option5", filter.Option5),
                                            new SqlParameter("@option6", filter.Option6),
                                            new SqlParameter("@option7", filter.Option7),
                                            new SqlParameter("@option8", filter.Option8),
                                            new SqlParameter("@option9", filter.Option9),
                                            new SqlParameter("@option10", filter.Option10),
                                            new SqlParameter("@option11", filter.Option11),
                                            new SqlParameter("@option12", filter.Option12),
                                            new SqlParameter("@option13", filter.Option13),
                                            new SqlParameter("@option14", filter.Option14),
                                            new SqlParameter("@option15", filter.Option15),
                                            new SqlParameter("@script", filter.Script),
                                            new SqlParameter("@description", filter.Description));

                                }
                                else
                                {
                                    // The new filter's GUID is produced by the procedure and comes
                                    // back through this output parameter.
                                    SqlParameter param_Guid = new SqlParameter("@guid", SqlDbType.UniqueIdentifier);
                                    param_Guid.Direction = System.Data.ParameterDirection.Output;

                                    db.ExecuteStoredProcedure(transaction, spCreate,
                                        param_Guid,
                                        new SqlParameter("@rank", rank++),
                                        new SqlParameter("@state", filter.State),
                                        new SqlParameter("@type", index),
                                        new SqlParameter("@action", filter.Actions),
                                        new SqlParameter("@status", filter.Status),
                                        new SqlParameter("@rid", filter.Rid),
                                        new SqlParameter("@lid", (short)(filter.Lid)),
                                        new SqlParameter("@option1", filter.Option1),
                                        new SqlParameter("@option2", filter.Option2),
                                        new SqlParameter("@option3", filter.Option3),
                                        new SqlParameter("@option4", filter.Option4),
                                        new SqlParameter("@option5", filter.Option5),
                                        new SqlParameter("@option6", filter.Option6),
                                        new SqlParameter("@option7", filter.Option7),
                                        new SqlParameter("@option8", filter.Option8),
                                        new SqlParameter("@option9", filter.Option9),
                                        new SqlParameter("@option10", filter.Option10),
                                        new SqlParameter("@option11", filter.Option11),
                                        new SqlParameter("@option12", filter.Option12),
                                        new SqlParameter("@option13", filter.Option13),
                                        new SqlParameter("@option14", filter.Option14),
                                        new SqlParameter("@option15", filter.Option15),
                                        new SqlParameter("@script", filter.Script),
                                        new SqlParameter("@description", filter.Description));
                                    // The identifier is written back before the messages below,
                                    // which are keyed on filter.Identifier. If the output value is
                                    // not a readable GUID, this throws and everything rolls back.
                                    // The filter object keeps the new value even if the
                                    // transaction is later rolled back.
                                    filter.Identifier = new Guid(param_Guid.Value.ToString());
                                }

                                // Messages are written for the same five locale codes that
                                // GetMessageForLocal reads.
                                AddMessageForLocalization(db, transaction, filter, "fr");
                                AddMessageForLocalization(db, transaction, filter, "en");
                                AddMessageForLocalization(db, transaction, filter, "de");
                                AddMessageForLocalization(db, transaction, filter, "es");
                                AddMessageForLocalization(db, transaction, filter, "pt-BR");
                            }
                        }
                        // The commit happens only after every deletion, category and filter has
                        // been processed.
                        transaction.Commit();
                    }
                    catch
                    {
                        // Any exception in the block rolls back all deletions, updates and
                        // messages. This return happens before the UndoCheckOutLogs call below is
                        // reached.
                        transaction.Rollback();
                        return LogCheckInState.TRANSACTION_PROBLEM;
                    }
                }
                
                // The return code is ignored, so SUCCES is returned once the commit has succeeded.
                UndoCheckOutLogs(db);

                return LogCheckInState.SUCCES;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }

            return LogCheckInState.SERVER_EXCEPTION;
        }

        /// <summary>
        /// UndoCheckOutLogs used to remove the lock put in the context table by the checkout method.
        /// </summary>
        /// <param name="db">handler to the database access</param>
        /// <returns>0 on succes, -1 in case of error in database request, -2 for an exception</returns>
        /// <example>This sample shows use of this function
        /// <code title="example" lang="cs">
        ///   
        ///   int res = CtxStoredProcedures.UndoCheckOutLogs(db);
        /// </code>
        /// </example>
        public static int UndoCheckOutLogs(IDatabaseClient db)
        {
            try
            {
                if (db == null)
                {
                    return -1;
                }

                // Runs sk_logs_checkin with no parameters. CheckinLogs calls this both after a
                // commit and after a veto.
                string spName = "sk_logs_checkin";
                if (!db.ExecuteStoredProcedure(spName, null)) return DBErrorCode.ERR_ECHEC;
                return DBErrorCode.ERR_SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }

            return DBErrorCode.ERR_SERVEREXCEPTION;
        }
        #endregion

        #region Private method used only in this class
        /// <summary>
        /// Constructor
        /// </summary>
        private CtxStoredProcedures()
        { }
        #endregion
    }
}

/*
 * Builds a tree of SkyDiffItem nodes that records what changed between an old and a new version of
 * an entity, or between two lists of log categories. It reads public properties through
 * reflection, and their localization, browsable, converter and rank attributes decide what is
 * compared and how each node is labelled. The entity entry point runs the generic property walk
 * (RecursiveComparison), the rule and rule-group comparison for policies (ComparePoliciesRules)
 * and the statement-tree comparison (CompareScripts). It then prunes empty nodes and stores the
 * compressed XML from GetDiffData on the new entity. Rule, sublist and filter reordering all pass
 * through one rank-compaction step that discounts shifts caused by insertions and removals. Two
 * static dictionaries hold the policy groups renamed in the current policy comparison; they are
 * recreated each time ComparePoliciesRules runs.
 */
namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Security.Cryptography;
    using System.Text;

    using DalsaVio;
    using DalsaVio.ComponentModel;
    using DalsaVio._Controls;
    using DalsaVio._Localization;
    using DalsaVio._Types;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex;
    using DalsaVio.VelraBex._Controls;
    using DalsaVio.VelraBex._Types;

    /// <summary>
    /// Every member is static and works only on its arguments, apart from the two renamed-group
    /// dictionaries below, which persist between calls.
    /// </summary>
    public static class SkyDiff
	{
        /* --- STANDARD OBJECT COMPARISON CONSTANTS --- */

        /// <summary>
        /// Keyword for rank comparison
        /// </summary>
        private const string RANK_KEYWORD = "__g_column_rank__";

        /// <summary>
        /// Localizable-name keyword that CompareRule skips together with RANK_KEYWORD, so a rule's
        /// group membership is never reported as an ordinary property change. Group moves and
        /// renames are reported by LogRenamedPolicyGroup and by the rank comparison instead.
        /// </summary>
        private const string GROUP_KEYWORD = "__g_column_group__";

        /// <summary>
        /// Name of a method looked up by reflection on sublist collections. It takes an element of
        /// one collection and returns the matching element of the collection it is called on, or
        /// null when none matches. CompareRuleSubList throws when the collection type lacks it.
        /// </summary>
        private const string GET_ELEMENT_BY_VALUE = "GetElementByValue";

        /// <summary>
        /// Icon id given to every rule-group node built by the rank, rule, rank-change and
        /// setting-device comparisons.
        /// </summary>
        private const int POLICY_GROUP_ICON_ID = 194;

        /* --- END STANDARD OBJECT COMPARISON CONSTANTS --- */

        /* --- POLICY RULE NAME INDEXATION INDICATES FOR EDITION --- */

        private static Dictionary<string, string> __renamedPolicyGroup_old = null;

        /// <summary>
        /// Both maps are keyed by a rule collection's category name: the _old map holds the group
        /// name a rule had before, and the _new map the group name the same rule has after.
        /// LogRenamedPolicyGroup stores at most one pair per category. LogAddedOrRemovedPolicyGroup
        /// reads them to suppress add and remove entries for a group that was only renamed. Both
        /// stay null until ComparePoliciesRules runs for the first time.
        /// </summary>
        private static Dictionary<string, string> __renamedPolicyGroup_new = null;

        /* --- END POLICY RULE NAME INDEXATION --- */

        /// <summary>
        /// Launches differential comparison
        /// </summary>
        /// <param name="oldVersion">
        /// Old version of the object
        /// </param>
        /// <param name="newVersion">
        /// New version of the object
        /// </param>
		public static SkyDiffItem LaunchDifferentialComparison(skEntity oldVersion, skEntity newVersion)
		{
            // Root of the returned tree. The three comparison passes below append to its children,
            // and they can add to it in turn.
            SkyDiffItem diffElement = new SkyDiffItem();

            // An exception from reflection, from a comparison pass or from serialization is logged
            // here and turns the whole result into null.
            try
            {
                //No DIFF if same type or same Md5
                if ((null == oldVersion) || (null == newVersion) || !oldVersion.GetType().Equals(newVersion.GetType()) ||
                    (!(oldVersion is skNetwork)) && (!(oldVersion is skMaster)) &&
                        DalsavioComparer.ByteArrayEquals(oldVersion.Md5, newVersion.Md5))
                {
                    // Null comes back when either side is null or the runtime types differ.
                    // Otherwise, matching MD5 digests end the comparison for every type except
                    // networks and masters, so those two are compared property by property even
                    // when their digests are equal.
                    return null;
                }

                // The old name is preferred, and the new name is used only when the old one is
                // null or empty.
                diffElement.Name = (string.IsNullOrEmpty(oldVersion.Name) ? newVersion.Name : oldVersion.Name);

                // -2 is the value RemoveUselessItems treats as "remove". Because the root starts
                // at -2 and not -1, the "no icon yet" checks in RecursiveComparison do not replace
                // it. RemoveUselessItems only removes children, so the root itself is never
                // pruned.
                diffElement.IconId = -2;

                // The generic property walk runs for policies, masters, networks, slaves, and
                // skStatement-derived types that are not Statement subclasses. Statement
                // subclasses are handled by CompareScripts instead.
                if ((oldVersion is skPolicy) || (oldVersion is skMaster) ||
                    (oldVersion is skNetwork) ||
                    (oldVersion is skSlave) ||
                    (oldVersion.GetType().IsSubclassOf(typeof(skStatement)) &&
                    !(oldVersion.GetType().IsSubclassOf(typeof(Statement)))))
                {
                    RecursiveComparison(oldVersion, newVersion, null, diffElement);
                }

                if (oldVersion is skPolicy)
                {
                    // Policies get rule-collection and rule-group entries in addition to the
                    // generic property entries, all under the same root.
                    ComparePoliciesRules(oldVersion as skPolicy, newVersion as skPolicy, diffElement);
                }

                if (oldVersion.GetType().IsSubclassOf(typeof(Statement)))
                {
                    // Statement subclasses get a tree comparison of their child statements, which
                    // are matched by DiffId.
                    CompareScripts(oldVersion as Statement, newVersion as Statement, diffElement);
                }

                if (diffElement.HasChildren)
                {
                    // Pruning and serialization happen only when something was recorded. If
                    // pruning leaves the root empty, the new entity's DiffBuffer is set to null.
                    // If nothing was recorded at all, DiffBuffer is left untouched.
                    RemoveUselessItems(diffElement);

                    newVersion.DiffBuffer = (diffElement.HasChildren ? GetDiffData(diffElement) : null);
                }

                // An empty root is still returned. Null means the inputs were filtered out above
                // or an exception was logged.
                return diffElement;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
                return null;
            }
		}

        /// <summary>
        /// Returns the first ImageIndexAttribute on the object's runtime type, inherited attributes
        /// included, or -1 when the type has none. It serves statements and LogCategory objects
        /// alike.
        /// </summary>
        private static int GetStatementImageIndex(object statement)
        {
            ImageIndexAttribute[] attrb =
                statement.GetType().GetCustomAttributes(typeof(ImageIndexAttribute), true) as ImageIndexAttribute[];

            if (null == attrb || attrb.Length == 0)
            {
                return -1;
            }

            return (int)attrb[0].ImageIndex;
        }

        /// <summary>
        /// Compares two versions of a statement in four stages, all appended to diffItem. First
        /// come the statement's own localized properties, then old children missing from the new
        /// version, then each new child (added, moved, or compared recursively), and for Batch
        /// statements the True and False branches under their own category nodes. Children are
        /// matched by DiffId. A new child whose DiffId is 0 has no counterpart, and
        /// LogAddedStatement reports it at the end.
        /// </summary>
        private static void CompareScripts(Statement oldScript, Statement newScript, SkyDiffItem diffItem)
        {
            // A missing side produces nothing. This happens for example when a Batch branch exists
            // in only one version.
            if ((null == oldScript) || (null == newScript))
            {
                return;
            }

            if (oldScript is Batch)
            {
                // Copying the new name onto the old Batch means the two names cannot differ during
                // the property pass below. Note that this changes the old object.
                oldScript.Name = newScript.Name;
            }

            // properties
            foreach (PropertyInfo pi in oldScript.GetType().GetProperties())
            {
                string name = GetCustomLocalizableName(pi);
                string category = GetCustomLocalizableCategory(pi);
                // A property with no category icon falls back to the image index of the
                // statement's type.
                int iconId = GetCategoryIconId(pi);

                if (-1 == iconId)
                {
                    iconId = GetStatementImageIndex(oldScript);
                }

                // A property needs at least a localizable name or a category to be compared. Only
                // one with a non-empty category is recorded below, so a change to a property that
                // has only a name is computed but not attached.
                if (null == category && null == name)
                {
                    continue;
                }

                SkyDiffItem item = new SkyDiffItem(name, SkyDiffItem.eActionType.None);

                // Both values are read with the old object's PropertyInfo. The new value is null,
                // and the property is skipped, when the new object's type does not declare that
                // property or derive from the type that does.
                object oldObject = GetValueFromPropertyInfo(oldScript, pi);

                object newObject = GetValueFromPropertyInfo(newScript, pi);

                if ((null != oldObject) && (null != newObject))
                {
                    bool hasDiff = false;

                    if (oldObject is Guid)
                    {
                        // Guid values are compared as converter text, so the recorded values are
                        // readable. Every other type goes through Compare, which also handles
                        // lists, hashtables, enums and sublists. Both helpers return true for
                        // "equal", hence the negation.
                        hasDiff = !CompareGuid(pi, item, oldObject, newObject);
                    }
                    else
                    {
                        hasDiff = !Compare(oldObject, newObject, item, pi);
                    }

                    if (hasDiff)
                    {
                        item.Action = SkyDiffItem.eActionType.Update;

                        // The changed property is wrapped in a ScriptUpdate category node. If
                        // diffItem already has a child with the same category name, the property
                        // joins that child and no second category node is created.
                        if (!string.IsNullOrEmpty(category))
                        {
                            SkyDiffItem catItem = new SkyDiffItem(category);
                            
                            catItem.IconId = iconId;
            
                            catItem.Action = SkyDiffItem.eActionType.ScriptUpdate;

                            AddSkyDiffItemToCategoryAndParent(item, catItem, diffItem, false);
                        }
                    }
                }
            } // foreach propertyInfo

            // children treatment
            for (int rankIndex = 0; rankIndex < oldScript.Children.Count; rankIndex++)
            {
                // Removal pass. Each old child is looked up in the new version by DiffId, and the
                // lookup searches all descendants.
                Statement oldStatement = oldScript.Children[rankIndex] as Statement;

                Statement newStatement = GetStatementByDiffId(oldStatement.DiffId, newScript.Children);

                // GetStatementRank checks direct children only. A child that still exists but was
                // moved deeper into the new tree gets -1 and is reported as removed at this level.
                if ((null == newStatement) || (-1 == GetStatementRank(oldStatement.DiffId, newScript.Children)))
                {
                    // Statement has been removed
                    //
                    SkyDiffItem rd = new SkyDiffItem(oldStatement.Label, SkyDiffItem.eActionType.Remove);

                    rd.IconId = GetStatementImageIndex(oldStatement);

                    // The DiffId is appended to the label, so a statement labelled "Copy" with
                    // DiffId 12 appears as "Copy (12)".
                    rd.Name += (" (" + oldStatement.DiffId.ToString() + ")");

                    SkyDiffItem tempDiffItemRemove = new SkyDiffItem();

                    // Properties are collected into a scratch node. Only when they all fall into
                    // one category are that category's children lifted directly under the removal
                    // node. With two or more categories none are copied.
                    AddStatementPropertiesToDiffItem(oldStatement, tempDiffItemRemove);

                    if (tempDiffItemRemove.HasChildren && (1 == tempDiffItemRemove.Children.Count))
                    {
                        rd.Children.AddRange(tempDiffItemRemove.Children[0].Children);
                    }

                    // Descendants of the removed statement are listed recursively and take the
                    // Remove action of rd.
                    AddStatementsChild(rd, oldStatement);

				    diffItem.Children.Add(rd);
                }
            }

            // children treatment
            for (int rankIndex = 0; rankIndex < newScript.Children.Count; rankIndex++)
            {
                Statement newStatement = newScript.Children[rankIndex] as Statement;

                // A DiffId of 0 marks a statement with no saved counterpart. It is skipped here
                // and reported by LogAddedStatement after both passes.
                if (0 == newStatement.DiffId)
                {
                    continue;
                }

                // This lookup also searches the whole old tree, so a match does not have to be a
                // direct child of oldScript.
                Statement oldStatement = GetStatementByDiffId(newStatement.DiffId, oldScript.Children);

                // add + script properties pseudo element
                SkyDiffItem spd = new SkyDiffItem(newStatement.Label, SkyDiffItem.eActionType.ScriptDetail);
                
                // One node is built for every new child with a non-zero DiffId, whether or not
                // anything under it changes. Its children start as the statement's current
                // property values.
                spd.IconId = GetStatementImageIndex(newStatement);

                // Inside a branch that is itself being added, each child node takes Add in place
                // of ScriptDetail.
                if (diffItem.Action == SkyDiffItem.eActionType.Add)
                {
                    spd.Action = diffItem.Action;
                }

                SkyDiffItem tempDiffItemAdd = new SkyDiffItem();

                AddStatementPropertiesToDiffItem(newStatement, tempDiffItemAdd);

                if (tempDiffItemAdd.HasChildren && (1 == tempDiffItemAdd.Children.Count))
                {
                    spd.Children.AddRange(tempDiffItemAdd.Children[0].Children);
                }

                if (null != oldStatement)
                {
                    // A rank of -1 means the counterpart exists in the old tree but not as a
                    // direct child of oldScript, so it counts as added here. In every matched case
                    // the pair is then compared recursively into spd, so property changes and
                    // grandchild changes nest under this child.
                    int oldRank = GetStatementRank(newStatement.DiffId, oldScript.Children);

                    if (-1 == oldRank)
                    {
                        // statement has been added
                        //
                        spd.Name += (" (" + oldStatement.DiffId.ToString() + ")");

                        spd.Action = SkyDiffItem.eActionType.Add;
                    }
                    else if (oldRank != rankIndex)
                    {
                        // statement has been moved
                        // add rank item
                        SkyDiffItem rd = new SkyDiffItem(RANK_KEYWORD);

                        rd.Action = SkyDiffItem.eActionType.ScriptUpdate;

                        SkyDiffItem rank = new SkyDiffItem(RANK_KEYWORD);

                        rank.OldValue = oldRank.ToString();

                        rank.NewValue = rankIndex.ToString();

                        rd.Children.Add(rank);

                        spd.Children.Add(rd);
                    }

                    // master script
                    // for instance : If (equalsString) then ........
                    CompareScripts(oldStatement, newStatement, spd);
                }
                else
                {
                    // statement has been added
                    //
                    spd.Name += (" (" + newStatement.DiffId.ToString() + ")");

                    // The statement was not found anywhere in the old tree. It is reported as
                    // added, and all its descendants are listed as added as well.
                    spd.Action = SkyDiffItem.eActionType.Add;
                    
                    AddStatementsChild(spd, newStatement);
                }

                diffItem.Children.Add(spd);
            }

            if (oldScript is Batch)
            {
                SkyDiffItem trueDiffItem = null, falseDiffItem = null;

                // The branches are fetched by property name so that the category text and icon
                // come from the attributes on the True and False properties.
                PropertyInfo truePropertyInfo =
                    (oldScript as Batch).GetType().GetProperty("True");

                PropertyInfo falsePropertyInfo =
                    (oldScript as Batch).GetType().GetProperty("False");

                trueDiffItem = new SkyDiffItem(GetCustomLocalizableCategory(truePropertyInfo),
                    GetCategoryIconId(truePropertyInfo));

                falseDiffItem = new SkyDiffItem(GetCustomLocalizableCategory(falsePropertyInfo), 
                    GetCategoryIconId(falsePropertyInfo));

                // Each branch is compared recursively into its own category node. Both nodes are
                // added even when they stay empty, which leaves them to RemoveUselessItems.
                CompareScripts((oldScript as Batch).True, (newScript as Batch).True, trueDiffItem);

                CompareScripts((oldScript as Batch).False, (newScript as Batch).False, falseDiffItem);
                
                diffItem.Children.Add(trueDiffItem);

                diffItem.Children.Add(falseDiffItem);
            }

            // Adds Add nodes for the direct children of the new script whose DiffId is 0.
            LogAddedStatement(newScript, diffItem);
        }

        /// <summary>
        /// Mirrors a statement subtree under skyDiffItem. Every node takes skyDiffItem's action and
        /// holds the statement's property values when they fall into a single category. Contains
        /// relies on SkyDiffItem's own equality, and the recursion goes into diffChild whether or
        /// not it was added.
        /// </summary>
        private static void AddStatementsChild(SkyDiffItem skyDiffItem, Statement statement)
        {
            foreach (Statement oStatement in statement.Children)
            {
                SkyDiffItem diffChild = new SkyDiffItem(oStatement.Label, skyDiffItem.Action);

                diffChild.IconId = GetStatementImageIndex(oStatement);
            
                SkyDiffItem rd = new SkyDiffItem();

                AddStatementPropertiesToDiffItem(oStatement, rd);

                if (rd.HasChildren && (1 == rd.Children.Count))
                {
                    diffChild.Children.AddRange(rd.Children[0].Children);
                }
                
                if (!skyDiffItem.Children.Contains(diffChild))
                {
                    skyDiffItem.Children.Add(diffChild);
                }
        
                AddStatementsChild(diffChild, oStatement);
            }
        }

        /// <summary>
        /// Returns the index of the direct child with the given DiffId, or -1. Entries that are not
        /// Statement objects are skipped and deeper levels are not searched, unlike
        /// GetStatementByDiffId.
        /// </summary>
        private static int GetStatementRank(uint diffId, skStatementCollection collection)
        {
            for (int rank = 0; rank < collection.Count; rank++)
            {
                Statement s = collection[rank] as Statement;

                if ((null != s) && (s.DiffId == diffId))
                {
                    return rank;
                }
            }

            return -1;
        }

        /// <summary>
        /// The scratch node's ScriptDetail action is passed on to the property nodes that
        /// AddStatementPropertiesToDiffItem creates, so the lifted property values carry
        /// ScriptDetail while the statement node carries Add.
        /// </summary>
        private static void LogAddedStatement(Statement statement, SkyDiffItem skyDiffItem)
        {
            foreach (Statement oStatement in statement.Children)
            {
                if (oStatement.DiffId == 0)
                {
                    SkyDiffItem diffChild = new SkyDiffItem(oStatement.Label, SkyDiffItem.eActionType.Add);

                    diffChild.IconId = GetStatementImageIndex(oStatement);
            
                    SkyDiffItem rd = new SkyDiffItem();

                    rd.Action = SkyDiffItem.eActionType.ScriptDetail;

                    AddStatementPropertiesToDiffItem(oStatement, rd);

                    if (rd.HasChildren && (1 == rd.Children.Count))
                    {
                        diffChild.Children.AddRange(rd.Children[0].Children);
                    }

                    AddStatementsChild(diffChild, oStatement);
                
                    skyDiffItem.Children.Add(diffChild);
                }
            }
        }

        /// <summary>
        /// Returns statement according to diff id
        /// </summary>
        /// <param name="diffId">
        /// Diff Id
        /// </param>
        /// <param name="statements">
        /// List of statements
        /// </param>
        /// <returns>
        /// Asked statement
        /// </returns>
        private static Statement GetStatementByDiffId(uint diffId, skStatementCollection statements)
        {
            // Depth-first search in which a statement is checked before its children. The first
            // match in document order wins, and null comes back when no statement in the subtree
            // has that DiffId.
            foreach (Statement statement in statements)
            {
                if (statement.DiffId == diffId)
                {
                    return statement;
                }

                Statement child = GetStatementByDiffId(diffId, statement.Children);
                
                if (null != child)
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the DiffData
        /// </summary>
        /// <param name="diffElement">
        /// The diffElement
        /// </param>
        /// <returns>
        /// The string xml data
        /// of diff element
        /// </returns>
		public static byte[] GetDiffData(SkyDiffItem diffElement)
		{
            // Starts as an empty array, so a serialization failure still passes an empty buffer to
            // the compressor and never null.
            byte[] buffer = new byte[] { };
			
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(SkyDiffItem));

				using (Stream ms = new MemoryStream())
				{
					XmlWriterSettings settings = new XmlWriterSettings();
	
					// The output has no XML declaration and is indented.
					settings.OmitXmlDeclaration= true;
					settings.Indent = true;
	
					using (XmlWriter xw = XmlWriter.Create(ms, settings))
					{

						// Creates the XmlSerializerNamespaces to use for prefixes and namespaces.
						XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
						// Mapping the empty prefix to the empty namespace stops XmlSerializer from
						// adding its default xsi and xsd namespace declarations to the root
						// element.
						ns.Add(string.Empty, string.Empty);
						serializer.Serialize(xw, diffElement, ns);
					}
	
					// copying XML in output buffer						
					buffer = new byte[ms.Length];
	
					// By now the XmlWriter has been disposed, which flushes its output into the
					// stream. XmlWriter.Create leaves the stream open by default, so the stream
					// can be rewound and copied.
					ms.Position=0;
					
					// A MemoryStream returns all requested bytes in a single Read, so one call
					// copies the whole document.
					ms.Read(buffer, 0, buffer.Length);
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}
			
            // Compression runs outside the try, so it also runs on the empty buffer after a logged
            // failure.
            return Compressor.Compress(buffer);
		}

        /// <summary>
        /// Remove useless items from the diff item
        /// e.g : items with no children and no action
        /// </summary>
        /// <param name="diffItem">
        /// The diffItem
        /// </param>
        private static void RemoveUselessItems(SkyDiffItem skyDiffItem)
        {
            // Each level is handled in two passes. The first pass marks with IconId -2 the
            // Action-None children that have no children and no old or new text, then recurses.
            // The second pass runs after the recursion, so it re-tests emptiness: a None node
            // whose children were all pruned is removed too. Nodes with any other action are kept
            // even when empty, unless they already carry -2. Removals are collected first because
            // a list cannot be changed while it is being enumerated.
            List<SkyDiffItem> toRemove = new List<SkyDiffItem>();
            
            // First set icon id to -2 
            // walking recursively throw diffitem children
            foreach (SkyDiffItem item in skyDiffItem.Children)
            {
                if (SkyDiffItem.eActionType.None == item.Action)
                {
                    if ((null == item.Children) || (0 == item.Children.Count))
                    {
                        if (string.IsNullOrEmpty(item.OldValue) && string.IsNullOrEmpty(item.NewValue))
                        {
                            item.IconId = -2;
                        }
                    } 
                }

                RemoveUselessItems(item);
            }

            // Then search items with unused icon id (-2) and 
            // no action, no children, no old or new value
            foreach (SkyDiffItem item in skyDiffItem.Children)
            {
                // Any child carrying IconId -2 is removed whatever its action, children or values.
                if ((-2 == item.IconId) ||
                    ((SkyDiffItem.eActionType.None == item.Action) && 
                        ((null == item.Children) || (0 == item.Children.Count)) &&
                        string.IsNullOrEmpty(item.OldValue) && string.IsNullOrEmpty(item.NewValue)))
                {
                    toRemove.Add(item);
                }
            }

            foreach (SkyDiffItem item in toRemove)
            {
                skyDiffItem.Children.Remove(item);
            }
        }

        /// <summary>
        /// Gets value from PropertyInfo
        /// </summary>
        /// <param name="baseObject">
        /// The base object from witch we want
        /// to retrieve the property info value
        /// <param name="pi">
        /// the PropertyInfo 
        /// </param>
        /// <returns>
        /// The  property info value
        /// </returns>
        private static object GetValueFromPropertyInfo(object baseObject, PropertyInfo pi)
        {
            // Returns null for properties declared by a System type, for example Count inherited
            // from a framework collection base class. It also returns null when the property
            // belongs to a type the object does not derive from, which happens when the old
            // object's PropertyInfo is applied to a new object of another type.
            if (pi.DeclaringType.FullName.StartsWith("System.") ||
                (!baseObject.GetType().IsSubclassOf(pi.DeclaringType) &&
                    (baseObject.GetType() != pi.DeclaringType)))
            {
                return null;
            }

            object value = null;

            // Write-only properties give null.
            if (!pi.CanRead)
            {
                return null;
            }

            try
            {
                // Indexers throw TargetParameterCountException, and that case and
                // ArgumentException both give null. An exception thrown inside a getter arrives as
                // TargetInvocationException and propagates to the caller.
                value = pi.GetValue(baseObject, null);
            }
            catch (ArgumentException)
            {
            }
            catch (TargetParameterCountException)
            {
            }

            return value;
        }

        /// <summary>
        /// Launches comparison of objects containing PropertyInfo.
        /// <param name="categoryPropertInfo">
        /// This parameter allows dalsavio object embedded into another to 
        /// appear in a XML group set by LocalizableCategory attribute
        /// Used by general properties e.g : Network.Info
        /// </param>
        /// </summary>
        private static bool RecursiveComparison(object oldObject,
            object newObject, PropertyInfo categoryPropertInfo,
            SkyDiffItem skyDiffItem)
        {
            // no comparison in null or global false
            if ((null == oldObject) || (null == newObject))
            {
                // Returns false for a missing side or after a logged exception, and true
                // otherwise. No caller in this file uses the result.
                return false;
            }

            try
            {
                // The walk covers the public properties of the old object's type. The same
                // PropertyInfo is used on the new object, so properties that exist only on the new
                // type are never seen.
                foreach (PropertyInfo oldObjectPropertyInfo in oldObject.GetType().GetProperties())
                {
                    // Only an explicit SkyDiffBrowsable(false) excludes a property here.
                    if (!IsBrowsable(oldObjectPropertyInfo))
                    {
                        continue;
                    }

                    // One elemDiff per property. It can become a recorded difference, a container
                    // for the nested comparison further down, or both.
                    SkyDiffItem elemDiff = new SkyDiffItem();

                    object objOldvalue =
                        GetValueFromPropertyInfo(oldObject, oldObjectPropertyInfo);

                    object objNewValue =
                        GetValueFromPropertyInfo(newObject, oldObjectPropertyInfo);
                    
                    if ((null != objOldvalue) && (null != objNewValue))
                    {
                        // The label is the localizable name, or the category keyword when the
                        // property has no name.
                        string name = GetCustomLocalizableName(oldObjectPropertyInfo) ??
                            GetCustomLocalizableCategory(oldObjectPropertyInfo);
                        
                        // During recursion, category and icon come from the property that holds
                        // the embedded object and not from the nested property. Nested values
                        // therefore group under the outer property's category.
                        string categoryName = GetCustomLocalizableCategory(
                            null != categoryPropertInfo ? categoryPropertInfo
                                : oldObjectPropertyInfo);

                        int iconId = GetCategoryIconId(
                            null != categoryPropertInfo ? categoryPropertInfo
                                : oldObjectPropertyInfo);

                        // element is not visible on graphical interface
                        if ((null != categoryPropertInfo) && (null == categoryName))
                        {
                            // When the holding property has no category, its localizable name is
                            // used as the category.
                            categoryName = GetCustomLocalizableName(categoryPropertInfo);
                        }

                        // element may not be visible on graphical interface
                        // specific treatment for network filters in diff object comparison
                        // will allow to display network filters for user
                        if (ToolKit.isInterfaceImplemented(oldObjectPropertyInfo.DeclaringType, typeof(IBrowsable<>)))
                        {
                            // new IBrowsable<NetworkFilter>
                            bool isBrowsable = ((IBrowsable)oldObject).IsBrowsable(oldObject, oldObjectPropertyInfo.Name);

                            // A declaring type that implements IBrowsable<> decides per instance
                            // and per property name. A false answer skips both the difference
                            // check and the recursion for that property.
                            if (!isBrowsable)
                            {
                                continue;
                            }
                        }

                        // A difference is only checked when both a label and a category exist.
                        // Without them hasDiff stays false, but the recursion below can still run.
                        bool hasDiff = false;

                        if ((null != name) && (null != categoryName))
                        {
                            elemDiff.Name = name;

                            // will log differences if any
                            hasDiff = !(objOldvalue is Guid) ?
                                Compare(objOldvalue, objNewValue, elemDiff, oldObjectPropertyInfo)
                                    : !CompareGuid(oldObjectPropertyInfo, elemDiff, objOldvalue, objNewValue);
                        }

                        if (hasDiff)
                        {
                            // Looks for a category node with this name among the siblings of
                            // skyDiffItem, meaning the children of its parent. The result is null
                            // when there is no parent or the parent has no children.
                            SkyDiffItem catItem = ((null == skyDiffItem.Parent) || !skyDiffItem.Parent.HasChildren) ? null :
                                skyDiffItem.Parent.Children.Find(s => s.Name == categoryName);

                            // don't add the difference in the category
                            // CategoryName = Old Object Name
                            if (categoryName == skyDiffItem.Name)
                            {
                                // The category equals the current node's name, so the difference
                                // belongs to the node being filled. With no matching sibling,
                                // elemDiff goes directly under skyDiffItem, and skyDiffItem takes
                                // the category icon.
                                if (null == catItem)
                                {
                                    skyDiffItem.IconId = iconId;

                                    elemDiff.Parent = skyDiffItem;

                                    // we can't use AddSkyDiffItemToCategoryAndParent because it
                                    // makes loop on children
                                    skyDiffItem.Children.Add(elemDiff);
                                }
                                else
                                {
                                    // let's set up /!\
                                    // redundant tag for automatic close in the reporting
                                    skyDiffItem.IconId = (-1 == skyDiffItem.IconId) ?
                                        iconId : skyDiffItem.IconId;
                                    
                                    // A sibling category also exists. If its name equals the
                                    // property label, elemDiff's children are merged into
                                    // skyDiffItem when elemDiff has no values; otherwise the
                                    // sibling's values are replaced by elemDiff's.
                                    if (catItem.Name == elemDiff.Name)
                                    {
                                        if ((null == elemDiff.OldValue) && (null == elemDiff.NewValue))
                                        {
                                            skyDiffItem.Children.AddRange(elemDiff.Children);                                                
                                        }
                                        else
                                        {
                                            catItem.OldValue = elemDiff.OldValue;
                                            catItem.NewValue = elemDiff.NewValue;
                                        }
                                    }
                                    else
                                    {
                                        if (-1 == catItem.IconId)
                                        {
                                            catItem.IconId = iconId;
                                        }

                                        // The sibling category becomes the current node for the
                                        // rest of this loop, so every later property of this
                                        // object is placed relative to it. If the category's
                                        // values and icon match elemDiff's, its own values are
                                        // blanked, so the same change does not appear twice.
                                        skyDiffItem = catItem;
                                        catItem.Children.Add(elemDiff);
                                        if ((elemDiff.OldValue == skyDiffItem.OldValue) &&
                                            (elemDiff.NewValue == skyDiffItem.NewValue) &&
                                            (elemDiff.IconId == skyDiffItem.IconId))
                                        {
                                            skyDiffItem.OldValue = skyDiffItem.NewValue = string.Empty;
                                        }
                                    }
                                }
                            }
                            else if (null == categoryPropertInfo)
                            {
                                // simple attribute without category
                                if (null == catItem)
                                {
                                    // A top-level property whose category has no sibling node. A
                                    // new Update category node holds elemDiff, and if skyDiffItem
                                    // already has a child with that category name, elemDiff joins
                                    // that child.
                                    AddSkyDiffItemToCategoryAndParent(elemDiff,
                                        catItem = new SkyDiffItem(
                                            categoryName,
                                            SkyDiffItem.eActionType.Update,
                                            iconId),

                                        skyDiffItem, false);
                                }
                                else
                                {
                                    // An existing sibling category with this name receives
                                    // elemDiff directly.
                                    catItem.Children.Add(elemDiff);
                                }
                            }
                            else
                            {
                                if (null == catItem)
                                {
                                    // category not defined at former
                                    // moving back
                                    if (skyDiffItem.Name == elemDiff.Name)
                                    {
                                        // A nested property whose category is new at this level.
                                        // elemDiff goes under skyDiffItem (only its children when
                                        // both have the same name). skyDiffItem is then moved from
                                        // its parent into a new Update category node, which takes
                                        // its place among the parent's children.
                                        skyDiffItem.Children.AddRange(elemDiff.Children);
                                    }
                                    else
                                    {
                                        skyDiffItem.Children.Add(elemDiff);
                                    }

                                    SkyDiffItem catDiffItem = new SkyDiffItem(
                                        categoryName, SkyDiffItem.eActionType.Update);
                                    catDiffItem.IconId = iconId;
                                    // This dereferences skyDiffItem.Parent. The recursion step
                                    // below sets Parent on the node it descends into.
                                    catDiffItem.Children.Add(skyDiffItem);

                                    // old object = parent
                                    skyDiffItem.Parent.Children.Add(catDiffItem);
                                    skyDiffItem.Parent.Children.Remove(skyDiffItem);
                                }
                                else
                                {
                                    // A nested property with an existing sibling category.
                                    // elemDiff is merged into skyDiffItem, then skyDiffItem is
                                    // detached from its parent and placed under that category
                                    // unless it is already there.
                                    if ((elemDiff.Name == skyDiffItem.Name))
                                    {
                                        skyDiffItem.Children.AddRange(elemDiff.Children);                                    
                                    }
                                    else
                                    {
                                        // compact category, don't add in children group if already exists
                                        if (!skyDiffItem.Children.Contains(elemDiff))
                                        {
                                            skyDiffItem.Children.Add(elemDiff);
                                        }
                                    }
                                    
                                    skyDiffItem.Parent.Children.Remove(skyDiffItem);

                                    if (!catItem.Children.Contains(skyDiffItem))
                                    {
                                        catItem.Children.Add(skyDiffItem);
                                    }
                                }
                            }
                        }

                        // Recursive comparison
                        if (!oldObjectPropertyInfo.PropertyType.IsSubclassOf(typeof(DalsaVioCollectionBase)) &&
                            !oldObjectPropertyInfo.PropertyType.IsArray &&
                            !objOldvalue.GetType().IsValueType) // bypass simple string objects
                        {
                            // Recursion step. Reference-typed values whose property type is
                            // neither an array nor a DalsaVioCollectionBase subclass are walked
                            // property by property. A string value passes this test, but its only
                            // properties are declared by System.String, and
                            // GetValueFromPropertyInfo turns those into null.
                            if (string.IsNullOrEmpty(elemDiff.Name))
                            {
                                // A node without a label takes the category name, so it can serve
                                // as a container for nested differences.
                                elemDiff.Name = categoryName;
                            }

                            if (!string.IsNullOrEmpty(elemDiff.Name))
                            {
                                // It may already have been attached as a difference above, so it
                                // is added only once.
                                if (!skyDiffItem.Children.Contains(elemDiff))
                                {
                                    skyDiffItem.Children.Add(elemDiff);
                                }
                            }

                            // Parent is set before descending so the nested call can find sibling
                            // categories and relocate this node. If elemDiff still has no name,
                            // nested differences go directly into skyDiffItem.
                            elemDiff.Parent = skyDiffItem;
                            
                            // -1 means "no icon yet"; an icon set earlier is kept.
                            if (-1 == skyDiffItem.IconId)
                            {
                                skyDiffItem.IconId = iconId;
                            }

                            // Recursion
                            RecursiveComparison(objOldvalue, objNewValue, oldObjectPropertyInfo,
                                    string.IsNullOrEmpty(elemDiff.Name) ? skyDiffItem : elemDiff);
                        }
                    } // oldObject and newObject
                } // foreach oldObject.GetType().GetProperties()
            }
            catch (Exception e) // PropertyInfo browsing exception
            {
                // A failure stops the walk for this object and everything below it. Nodes added
                // before the failure stay in the tree.
                Logger.Instance.ShowException(e);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares eid and parce that
        /// they are type of string or byte[]
        /// </summary>
        /// <param name="objectPropertyInfo">
        /// PropertyInfo to get custom type converter
        /// </param>
        /// <param name="newItem">
        /// New item in with to log old&new value
        /// </param>
        /// <param name="oldObject">
        /// The old object
        /// </param>
        /// <param name="newObject">
        /// The new object
        /// </param>
        /// <returns>
        /// True if equals
        /// false otherwise
        /// </returns>
        private static bool CompareGuid(PropertyInfo objectPropertyInfo, 
            SkyDiffItem newItem, object oldObject, object newObject)
        {
            // Both values are turned into text through the property's converter. Either text being
            // null counts as equal, so values that cannot be converted never produce a difference.
            // Different texts are stored on newItem, and false (not equal) is returned.
            string oldValue = GetValueFromCustomTypeConverter(newItem, objectPropertyInfo, oldObject);

            string newValue = GetValueFromCustomTypeConverter(newItem, objectPropertyInfo, newObject);

            if ((null == oldValue) || (null == newValue))
            {
                return true;
            }

            if (oldValue != newValue)
            {
                newItem.OldValue = oldValue;

                newItem.NewValue = newValue;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets value from custom type converter
        /// </summary>
        /// <param name="item">
        /// Item used to set displayText = false
        /// </param>
        /// <param name="objectPropertyInfo">
        /// PropertyInfo containing attributes
        /// </param>
        /// <param name="objectValue">
        /// Object value of property
        /// </param>
        /// <returns>
        /// Custom type converter result if exists
        /// default ToString() if not
        /// </returns>
        private static string GetValueFromCustomTypeConverter(SkyDiffItem item,
            PropertyInfo objectPropertyInfo, object objectValue)
        {
            // Only the first TypeConverterAttribute declared on the property itself is read. Its
            // converter is used when the type name resolves to a CustomTypeConverter; otherwise
            // the value falls back to GetStringValue.
            object[] attributes = objectPropertyInfo.GetCustomAttributes(
                typeof(TypeConverterAttribute), false);

            if ((null != attributes) && (attributes.Length > 0))
            {
                TypeConverterAttribute attribute = attributes[0] as TypeConverterAttribute;
                                
                // Type.GetType returns null rather than throwing when the name cannot be resolved,
                // which is the case handled next.
                Type ctType = System.Type.GetType(attribute.ConverterTypeName);
                
                if (null == ctType)
                {
                    return GetStringValue(objectValue);
                }

                // dalsavio type converter instance
                object oCT = System.Activator.CreateInstance(ctType);

                CustomTypeConverter customTypeconverter = oCT as CustomTypeConverter;

                if (null == customTypeconverter)
                {
                    return GetStringValue(objectValue);
                }

                return customTypeconverter.ConvertToString(objectValue);
            }

            // DisplayText is turned off only when the property has no TypeConverterAttribute at
            // all, not when a declared converter cannot be used.
            if (null != item)
            {
                item.DisplayText = false;
            }

            return GetStringValue(objectValue);
        }

        /// <summary>
        /// Returns object name
        /// using SkyDiffKeyAttributes
        /// </summary>
        /// <param name="obj">
        /// The object which we want the name
        /// </param>
        /// <returns>
        /// The name (or identifier) of object
        /// </returns>
        private static string GetObjectName(object obj)
        {
            // The first public property marked with SkyDiffKeyAttribute supplies the display name.
            // With "convertible" its value goes through the converter, with "none" its value's
            // ToString is used. Any other setting, a null value or no key property falls back to
            // the object's own ToString.
            PropertyInfo[] pis = obj.GetType().GetProperties();

            PropertyInfo pi = Array.Find<PropertyInfo>(pis, delegate(PropertyInfo _pi)
            {
                return _pi.GetCustomAttributes(typeof(SkyDiffKeyAttribute), false).Length > 0;
            });

            if (null == pi)
            {
                return obj.ToString();
            }

            SkyDiffKeyAttribute attrb = pi.GetCustomAttributes(
                typeof(SkyDiffKeyAttribute), false)[0] as SkyDiffKeyAttribute;
            
            object objValue = GetValueFromPropertyInfo(obj, pi);

            if (null == objValue)
            {
                return obj.ToString();
            }

            if (attrb.Property == SkyDiffKeyAttribute.eDiffProperty.convertible)
            {
                return GetValueFromCustomTypeConverter(null, pi, objValue);
            }
            else if (attrb.Property == SkyDiffKeyAttribute.eDiffProperty.none)
            {
                return objValue.ToString();
            }

            return obj.ToString();
        }
        
        /// <summary>
        /// Returns a LocalizableAttribute[] value for categories
        /// </summary>
        /// <param name="pi">
        /// The PropertyInfo containing the attributes
        /// </param>
        /// <returns>
        /// LocalizableAttribute[] value for categories
        /// </returns>
        private static string GetCustomLocalizableName(PropertyInfo pi)
        {
            // Returns the keyword of the first LocalizableNameAttribute, or null. Callers treat
            // null as "not displayed" and skip such properties.
            LocalizableNameAttribute[] attributes =
                pi.GetCustomAttributes(
                typeof(LocalizableNameAttribute), false) as LocalizableNameAttribute[];

            if ((null != attributes) && (attributes.Length > 0))
            {
                return attributes[0].Keyword;
            }

            return null;
        }

        /// <summary>
        /// Returns the image index of the first LocalizableCategoryAttribute, or -1 when the
        /// property is null or has no such attribute. Throughout this class, -1 means "no icon yet"
        /// and may be replaced later.
        /// </summary>
        private static int GetCategoryIconId(PropertyInfo pi)
        {
            if (null == pi)
            {
                return -1;
            }

            LocalizableCategoryAttribute[] attributes =
                pi.GetCustomAttributes(
                typeof(LocalizableCategoryAttribute), false) as LocalizableCategoryAttribute[];

            if ((null != attributes) && (attributes.Length > 0))
            {
                return attributes[0].ImageIndex;
            }

            return -1;
        }

        /// <summary>
        /// Returns a LocalizableAttribute[] value for categories
        /// </summary>
        /// <param name="pi">
        /// The PropertyInfo containing the attributes
        /// </param>
        /// <returns>
        /// LocalizableAttribute[] value for categories
        /// </returns>
        private static string GetCustomLocalizableCategory(PropertyInfo pi)
        {
            // Returns the keyword of the first LocalizableCategoryAttribute, or null. Unlike
            // GetCategoryIconId, it does not accept a null PropertyInfo.
            LocalizableCategoryAttribute[] attributes =
                pi.GetCustomAttributes(
                typeof(LocalizableCategoryAttribute), false) as LocalizableCategoryAttribute[];

            if ((null != attributes) && (attributes.Length > 0))
            {
                return attributes[0].Keyword;
            }

            return null;
        }

        /// <summary>
        /// Tests if property is browseble through DiffSkyBrowseble attribute
        /// </summary>
        /// <param name="pi">
        /// The PropertyInfo we want to check.
        /// </param>
        /// <returns>
        /// True if property is browseble
        /// false otherwise
        /// </returns>
        private static bool IsBrowsable(PropertyInfo pi)
        {
            // Only an explicit SkyDiffBrowsableAttribute can exclude a property; unmarked
            // properties count as browsable.
            SkyDiffBrowsableAttribute[] attributes =
                pi.GetCustomAttributes(
                typeof(SkyDiffBrowsableAttribute), false) as SkyDiffBrowsableAttribute[];

            if ((null != attributes) && (attributes.Length > 0))
            {
                return attributes[0].Browsable;
            }

            return true;
        }

        /// <summary>
        /// Compares two objects and serialize the difference
        /// this method resolves lists and simple object comparison
        /// </summary>
        /// <param name="oldObject">
        /// The old object
        /// </param>
        /// <param name="newObject">
        /// The new object
        /// </param>
        /// <param name="item">
        /// The current item in the tree diff
        /// </param>
        /// <param name="pInfo">
        /// The PropertyInfo containing the attributes
        /// </param>
        /// <returns>
        /// True if no difference
        /// False otherwise
        /// </returns>
        private static bool Compare(object oldObject, object newObject, SkyDiffItem item, PropertyInfo pInfo)
        {
            // Dispatches on the runtime type of the old value, in this order: RuleLID objects get
            // a nested property walk, IDiffCollection<> sublists get CompareRuleSubList, IList<>
            // values get a name-based add/remove comparison, and exact Hashtables get a per-entry
            // comparison. Anything else is compared as text. The return value is true when nothing
            // differs.
            bool isEquals = true;

            if (oldObject.GetType().Equals(typeof(RuleLID)) || oldObject.GetType().IsSubclassOf(typeof(RuleLID)))
            {
                // The child count before the walk is remembered. The walk normally yields one
                // wrapper node, whose children then replace item's children. Starting from 0
                // children, two property differences leave 2, which is not 0, so the result is
                // "changed"; no differences leave 0, so the result is "equal".
                int count = item.Children.Count;

                RecursiveComparison(oldObject, newObject, null, item);
                
                if (item.HasChildren)
                {
                    SkyDiffItem diffItem = item.Children[0];
                    
                    item.Children.Clear();
                    
                    item.Children.AddRange(diffItem.Children);
                }

                item.IconId = 199;

                return count == item.Children.Count;
            }
            else if (ToolKit.isInterfaceImplemented(oldObject.GetType(), typeof(IDiffCollection<>)))
            {
                // IDiffCollection<> is tested before IList<>, so a sublist implementing both gets
                // the rule-aware comparison.
                return CompareRuleSubList(oldObject, newObject, item, pInfo);
            }
            else if (ToolKit.isInterfaceImplemented(oldObject.GetType(), typeof(System.Collections.Generic.IList<>)))
            {
                // IList<> is detected generically, but the value is used through the non-generic
                // IList. A type implementing only the generic interface arrives as null, which
                // CompareILists treats as equal.
                return CompareILists(oldObject as IList, newObject as IList, item);
            }
            else if (oldObject.GetType().Equals(typeof(System.Collections.Hashtable)))
            {
                // Only the exact Hashtable type matches; subclasses fall through to the text
                // comparison.
                return CompareHashTable(oldObject as System.Collections.Hashtable, newObject as System.Collections.Hashtable, item);
            }

            // Simple object are just loggued if difference same way

            string oldString = null;
            string newString = null;

            // Enums use localized text and also record an icon for each side's value.
            if (oldObject is Enum) // enumeration value needs specific treatment
            {
                oldString = GetEnumLocalizableValue(item, oldObject, pInfo);

                newString = GetEnumLocalizableValue(item, newObject, pInfo);

                item.OldValueImageIndex = GetEnumImageIndex(oldObject, pInfo);
                item.NewValueImageIndex = GetEnumImageIndex(newObject, pInfo);
            }
            else // objects containing customTypeConverters may be parsed
            {
                oldString = GetValueFromCustomTypeConverter(item, pInfo, oldObject);

                newString = GetValueFromCustomTypeConverter(item, pInfo, newObject);
            }
            
            // everything not comparable is not taken into account
            if ((null == oldString) || (null == newString))
            {
                // If either side cannot be turned into text, the pair counts as equal, so such
                // values never produce a difference.
                return true;
            }

            // Ordinal, case-sensitive comparison of the display texts. OldValue and NewValue are
            // set only when the texts differ.
            isEquals = oldString.Equals(newString);

            if (!isEquals)
            {
                item.OldValue = oldString;

                item.NewValue = newString;
            }
            
            return isEquals;
        }

        /// <summary>
        /// Builds the converter named by LocalizableEnumTypeConverterAttribute from its localizable
        /// names and enum type. Its text is used only when it differs from the raw ToString, so a
        /// value whose localized text equals the member name falls through. The fallback can still
        /// apply a TypeConverterAttribute. AddStatementPropertiesToDiffItem calls this for values
        /// of any type.
        /// </summary>
        private static string GetEnumLocalizableValue(SkyDiffItem item, object obj, PropertyInfo pInfo)
        {
            object[] attributes = 
                pInfo.GetCustomAttributes(typeof(LocalizableEnumTypeConverterAttribute), false);

            if ((null != attributes) && (attributes.Length > 0))
            {
                LocalizableEnumTypeConverterAttribute attribute =
                    attributes[0] as LocalizableEnumTypeConverterAttribute;

                if (null != attribute)
                {
                    CustomTypeConverter localizableEnumTypeConverter =
                        Activator.CreateInstance(attribute.ConverterType,
                            attribute.LocalizableNames, attribute.EnumType) as CustomTypeConverter;

                    if ((null != localizableEnumTypeConverter) && 
                        !localizableEnumTypeConverter.ConvertToString(obj).Equals(obj.ToString()))
                    {
                        return localizableEnumTypeConverter.ConvertToString(obj);
                    }
                }
            }

            return GetValueFromCustomTypeConverter(item, pInfo, obj);
        }

        /// <summary>
        /// Maps a value to an icon by position: the value's ToString is looked up in Enum.GetNames
        /// of the attribute's enum type, and the same index is read from Images, so the name at
        /// index 2 picks Images[2]. eLidState values, names not found (for example a combined flags
        /// value such as "A, B") and indices beyond Images give -1.
        /// </summary>
        private static int GetEnumImageIndex(object obj, PropertyInfo pInfo)
        {
            if (obj is eLidState)
            {
                return -1;
            }
        
            object[] attributes = pInfo.GetCustomAttributes(typeof(EnumDisplayControlAttribute), false);
        
            if ((null != attributes) && (attributes.Length > 0))
            {
                EnumDisplayControlAttribute edca = attributes[0] as EnumDisplayControlAttribute;
            
                if (null != edca.Images)
                {
                    string[] enumNames = Enum.GetNames(edca.EnumType);
                
                    int index = Array.FindIndex<string>(enumNames, 
                        delegate(string name) { return name == obj.ToString(); });
            
                    if ((index >= 0) && (index < edca.Images.Length))
                    {
                        return (int)edca.Images[index];
                    }
                }
            }
            
            return -1;
        }

        /// <summary>
        /// Elements are matched by display name, not by reference or position. An element whose
        /// name changed appears as a Remove of the old name plus an Add of the new one, and
        /// reordering is not reported. Each Exists call recomputes names, so the cost grows with
        /// the square of the list length. Returns false when anything was added or removed.
        /// </summary>
        private static bool CompareILists(IList oldList, IList newList, SkyDiffItem diffItem)
        {
            if ((null == oldList) || (null == newList))
            {
                return true;
            }

            bool isEquals = true;

            // The elements are copied into List<object> so that Exists with a predicate can be
            // used.
            List<object> oldObjectList = ConvertToListOf<object>(oldList);

            List<object> newObjectList = ConvertToListOf<object>(newList);


            // log Removed object
            foreach (object oldObject in oldList)
            {
                string itemName = GetObjectName(oldObject);

                if (!newObjectList.Exists(delegate(object obj) { return GetObjectName(obj) == itemName; }))
                {
                    SkyDiffItem item = new SkyDiffItem(
                        GetObjectName(oldObject), SkyDiffItem.eActionType.Remove);

                    diffItem.Children.Add(item);

                    if (isEquals) { isEquals = false; }
                }
            }

            // log Added object
            foreach (object newObject in newList)
            {
                string itemName = GetObjectName(newObject);

                if (!oldObjectList.Exists(delegate(object obj) { return GetObjectName(obj) == itemName; }))
                {
                    SkyDiffItem item = new SkyDiffItem(
                        GetObjectName(newObject), SkyDiffItem.eActionType.Add);

                    diffItem.Children.Add(item);

                    if (isEquals) { isEquals = false; }
                }
            }

            return isEquals;
        }

        /// <summary>
        /// Returns a List of T from a IList instance
        /// </summary>
        /// <param name="iList">
        /// The instance
        /// </param>
        /// <returns>
        /// A List of T from a IList instance 
        /// null if failed
        /// </returns>
        private static List<T> ConvertToListOf<T>(IList iList)
        {
            // Copies the elements in order. With T = object, as used here, every element fits.
            System.Collections.Generic.List<T> l = new List<T>();

            foreach (T t in iList)
            {
                l.Add(t);
            }

            return l;
        }

        /// <summary>
        /// Reports rule groups that are present on only one side, under a node named after the
        /// collection's category. Membership is tested with RuleGroupCollection.Exists. The
        /// dictionaries must exist, so this runs only after ComparePoliciesRules has created them.
        /// </summary>
        private static void LogAddedOrRemovedPolicyGroup(RuleGroupCollection oldRuleGroupCollection, 
            RuleGroupCollection newRuleGroupCollection, SkyDiffItem diffItem, string categoryName)
        {
            foreach (RuleGroup ruleGroup in oldRuleGroupCollection)
            {
                if (!newRuleGroupCollection.Exists(ruleGroup))
                {
                    // A group whose name matches the rename recorded for this category is skipped
                    // on this side, because LogRenamedPolicyGroup has already reported it as an
                    // update.
                    if (__renamedPolicyGroup_old.ContainsKey(categoryName) && (__renamedPolicyGroup_old[categoryName] == ruleGroup.Name))
                    {
                        continue; // the policy group has just been renamed
                    }
                
                    SkyDiffItem parentDiffItem = new SkyDiffItem(categoryName);
                
                    SkyDiffItem childDiffItem = new SkyDiffItem(ruleGroup.Name, SkyDiffItem.eActionType.Remove);
                    
                    // With the uniqueness check, a group that already has a node under the
                    // category only has its Action overwritten.
                    AddSkyDiffItemToCategoryAndParent(childDiffItem, parentDiffItem, diffItem, true);
                }
            }

            foreach (RuleGroup ruleGroup in newRuleGroupCollection)
            {
                if (!oldRuleGroupCollection.Exists(ruleGroup))
                {
                    if (__renamedPolicyGroup_new.ContainsKey(categoryName) && (__renamedPolicyGroup_new[categoryName] == ruleGroup.Name))
                    {
                        continue; // the policy group has just been renamed
                    }

                    SkyDiffItem parentDiffItem = new SkyDiffItem(categoryName);

                    SkyDiffItem childDiffItem = new SkyDiffItem(ruleGroup.Name, SkyDiffItem.eActionType.Add);

                    AddSkyDiffItemToCategoryAndParent(childDiffItem, parentDiffItem, diffItem, true);
                }
            }
        }

        /// <summary>
        /// Digest of the collection's XML form, written with the system default encoding. A null
        /// collection gives null.
        /// </summary>
        private static byte[] GetMd5(RuleCollection rules)
        {
            if (null == rules)
            {
                return null;
            }
        
            MD5 md5 = MD5.Create();

            using (MemoryStream ms = new MemoryStream())
            {
                // Disposing the writer also closes the MemoryStream, but ToArray still works on a
                // closed MemoryStream.
                using (XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.Default))
                {
                    rules.ToXml(xtw);
                }

                return md5.ComputeHash(ms.ToArray());
            }
        }

        /// <summary>
        /// Returns true only when both collections exist and their digests match. A null side
        /// always counts as different, which sends the pair into the detailed comparison.
        /// </summary>
        private static bool CompareHashRulesCollection(RuleCollection oldRules, RuleCollection newRules)
        {
            byte[] oldMd5 = GetMd5(oldRules);
            byte[] newMd5 = GetMd5(newRules);

            return (null != oldMd5) && (null != newMd5) && DalsavioComparer.ByteArrayEquals(oldMd5, newMd5);
        }
        
        /// <summary>
        /// Detects a group rename by finding a rule (matched by Rid, or by name when Rid is 0)
        /// whose group differs between the versions. Only the first such rule per category is
        /// recorded: a rule moved from group A to B records A to B, and a later rule moved from C
        /// to D in the same category is not reported here. The entry is an Update node with a
        /// "name" child holding both group names.
        /// </summary>
        private static void LogRenamedPolicyGroup(RuleCollection oldRules, RuleCollection newRules, SkyDiffItem diffElement, 
            string catName)
        {
            foreach (Rule old in oldRules)
            {
                Rule similar = null;
            
                if (old.Rid == 0)
                {
                    similar = GetRuleByName(old.rulename, newRules);
                }
                else
                {
                    similar = GetRuleByRid(old.Rid, newRules);
                }
                
                if ((null != similar) && (old.GroupName != similar.GroupName) && 
                    (!__renamedPolicyGroup_old.ContainsKey(catName)) && (!__renamedPolicyGroup_new.ContainsKey(catName)))
                {
                    // let's store this modification
                    __renamedPolicyGroup_old.Add(catName, old.GroupName); // 'old group name'
                    __renamedPolicyGroup_new.Add(catName, similar.GroupName); // 'new group name'
                    
                    // create sky diff item
                    SkyDiffItem catDiffItem = new SkyDiffItem(catName);
                    SkyDiffItem ruleDiffItem = new SkyDiffItem(old.GroupName, SkyDiffItem.eActionType.Update);
                    SkyDiffItem subDiffItem = new SkyDiffItem("name", SkyDiffItem.eActionType.Update);
                    subDiffItem.OldValue = old.GroupName;
                    subDiffItem.NewValue = similar.GroupName;
                    ruleDiffItem.Children.Add(subDiffItem);
                    AddSkyDiffItemToCategoryAndParent(ruleDiffItem, catDiffItem, diffElement, true);                   
                }      
            }
        }

        /// <summary>
        /// Compares rule collections inside those policy
        /// </summary>
        /// <param name="oldPolicy">
        /// The old policy
        /// </param>
        /// <param name="newPolicy">
        /// The new policy
        /// </param>
        /// <param name="diffElement">
        /// The diff element of the policy
        /// </param>
        private static void ComparePoliciesRules(skPolicy oldPolicy, 
            skPolicy newPolicy, SkyDiffItem diffElement)
        {
            // indexation needs to be done here in order to prevent children comparing inside
            __renamedPolicyGroup_old = new Dictionary<string, string>();
            // Both maps are replaced for each policy before any rule collection is examined, so
            // entries never leak from one policy into the next.
            __renamedPolicyGroup_new = new Dictionary<string, string>();
        
            PropertyInfo[] pis = oldPolicy.GetType().GetProperties();

            // Rules comparison
            foreach (PropertyInfo pi in pis)
            {
                // Rule collections are found as properties whose type derives directly from
                // RuleCollection. A type two levels below RuleCollection does not match, because
                // only BaseType is checked.
                if (pi.PropertyType.BaseType == typeof(RuleCollection))
                {
                    MethodInfo method = pi.GetGetMethod();
                    
                    string category = GetCustomLocalizableCategory(pi);

                    RuleCollection oldRules = method.Invoke(oldPolicy, null) as RuleCollection;

                    RuleCollection newRules = method.Invoke(newPolicy, null) as RuleCollection;

                    // Collections with identical XML digests are skipped. Otherwise renames are
                    // recorded first, so that the group pass after this loop can skip renamed
                    // groups; then added, removed and moved rules are logged, and then property
                    // changes of matched rules.
                    if (!CompareHashRulesCollection(oldRules, newRules))
                    {
                        LogRenamedPolicyGroup(oldRules, newRules, diffElement, category);
                        
                        CompareRulesRanks(oldRules, newRules, diffElement, pi);

                        CompareRules(oldRules, newRules, diffElement, pi);
                    }
                }
            }

            // RuleGroup comparison
            foreach (PropertyInfo pi in pis)
            {
                // Runs after every rule collection, so the rename maps are complete when the
                // groups are compared.
                if (pi.PropertyType.BaseType == typeof(RuleGroupCollection))
                {
                    MethodInfo method = pi.GetGetMethod();
                    
                    // Rule groups's comparison
                    LogAddedOrRemovedPolicyGroup(
                        method.Invoke(oldPolicy, null) as RuleGroupCollection,
                        method.Invoke(newPolicy, null) as RuleGroupCollection, diffElement, GetCustomLocalizableCategory(pi));
                }
            }
        }
        
        /// <summary>
        /// Compares the rules ranks (to the left to the right graphical order)
        /// </summary>
        /// <param name="oldRules">
        /// Old RuleCollection instance
        /// </param>
        /// <param name="newRules">
        /// New RuleCollection instance
        /// </param>
        /// <param name="diffElement">
        /// Diff Element
        /// </param>
        /// <returns>
        /// </returns>
        private static void CompareRulesRanks(RuleCollection oldRules,
            RuleCollection newRules, SkyDiffItem diffElement, PropertyInfo catPi)
        {
            // One Update category node per rule collection collects removed, added and moved
            // rules. It enters the tree either through the helper calls below or through the check
            // at the end of this method.
            SkyDiffItem groupCategoryDiffElement = new SkyDiffItem(GetCustomLocalizableCategory(catPi),
                SkyDiffItem.eActionType.Update, GetCategoryIconId(catPi));
        
            // Each moved rule maps to {old rank, new rank, distance, display name}.
            // LogMostImportantRankChanges reads the entries by these positions.
            Dictionary<object, object[]> changedRank = new Dictionary<object, object[]>();

            // required to log all most important rank changes and compact the change number
            // by the way it logs only changes needed by management server database to edit config
            List<int> removedOrAdeded = LogAddedOrRemovedRules(oldRules, newRules);

            for (int rank = 0; rank < oldRules.Count; rank++)
            {
                Rule oldRule = oldRules[rank];

                // Rules are matched by Rid, or by rule name when Rid is 0. A Rid-0 rule with an
                // empty name never matches, so its rank is -1.
                int rankFound = (oldRule.Rid == 0) ?
                    GetRuleRank(oldRule.rulename, newRules) : GetRuleRank(oldRule.Rid, newRules);

                // A rule at index 1 found at index 4 is recorded as {1, 4, 3, name}.
                if ((-1 != rankFound) && (rankFound != rank)) // moved
                {
                    // save modifications
                    changedRank.Add(oldRule, new object[] { rank, rankFound, Math.Abs(rank - rankFound), GetRuleName(oldRule) });
                }
                else if (-1 == rankFound) // removed
                {
                    // Entries with Rid 0 and no rule name are group rows, not rules.
                    if ((oldRule.Rid == 0) && string.IsNullOrEmpty(oldRule.rulename)) // rule group
                    {
                        continue;
                    }
                    
                    // A removed rule is nested as category, then group, then rule when it has a
                    // group, and as category then rule otherwise.
                    SkyDiffItem grpDiffElement = new SkyDiffItem(oldRule._GroupName, POLICY_GROUP_ICON_ID);
                    SkyDiffItem subDiffElement = new SkyDiffItem(GetRuleName(oldRule),
                        SkyDiffItem.eActionType.Remove);
                    AddRulePropertiesToDiffItem(oldRule, subDiffElement);
                    if (!string.IsNullOrEmpty(oldRule.GroupName))
                    {
                        // The first call returns the category node already in the tree, or null
                        // when groupCategoryDiffElement itself was inserted. The second call then
                        // attaches the rule under the single group node inside that category, even
                        // when the category or group already existed from an earlier pass.
                        SkyDiffItem item =
                            AddSkyDiffItemToCategoryAndParent(grpDiffElement, groupCategoryDiffElement,
                                diffElement, true);
                        AddSkyDiffItemToCategoryAndParent(subDiffElement, grpDiffElement,
                            item == null ? groupCategoryDiffElement : item, false);
                    }
                    else
                    {
                        AddSkyDiffItemToCategoryAndParent(subDiffElement, groupCategoryDiffElement,
                            diffElement, true);
                    }
                }
            }

            // Added rules are the new rules with no counterpart by Rid, or by name when Rid is 0.
            foreach (Rule newRule in newRules)
            {
                if ((newRule.Rid == 0) && string.IsNullOrEmpty(newRule.rulename)) // rule group
                {
                    continue;
                }

                if (((newRule.Rid == 0) && (null == GetRuleByName(newRule.rulename, oldRules))) ||
                     ((newRule.Rid != 0) && (null == GetRuleByRid(newRule.Rid, oldRules))))
                {
                    SkyDiffItem grpDiffElement = new SkyDiffItem(newRule.GroupName, POLICY_GROUP_ICON_ID);
                    
                    SkyDiffItem subDiffElement = new SkyDiffItem(GetRuleName(newRule),
                        SkyDiffItem.eActionType.Add);

                    AddRulePropertiesToDiffItem(newRule, subDiffElement);

                    if (!string.IsNullOrEmpty(newRule.GroupName))
                    {
                        SkyDiffItem item =
                            AddSkyDiffItemToCategoryAndParent(grpDiffElement, groupCategoryDiffElement,
                                diffElement, true);
                        AddSkyDiffItemToCategoryAndParent(subDiffElement, grpDiffElement,
                            item == null ? groupCategoryDiffElement : item, false);
                    }
                    else
                    {
                        AddSkyDiffItemToCategoryAndParent(subDiffElement, groupCategoryDiffElement,
                            diffElement, true);
                    }
                }
            }

            // The category node may already be present from the calls above or from another pass.
            // This instance is added only when no node of that name exists, and the rank changes
            // go to whichever instance is in the tree.
            SkyDiffItem catDiffItem = (null==diffElement.Children)? null : 
                diffElement.Children.Find(delegate(SkyDiffItem s)
                {
                    return s.Name == groupCategoryDiffElement.Name;
                });
            
            if (null == catDiffItem)
            {                
                diffElement.Children.Add(groupCategoryDiffElement);
            }

            // logging modifications
            LogMostImportantRankChanges(changedRank, removedOrAdeded,
                catDiffItem==null ? groupCategoryDiffElement : catDiffItem);
        }

        /// <summary>
        /// Compare the rank of rules in a sublist (using behaviour IDiffCollection<T> interface)
        /// </summary>
        /// <param name="oldSubList">
        /// Old sublist
        /// </param>
        /// <param name="newSubList">
        /// New sublist
        /// </param>
        /// <param name="diffElement">
        /// The difference tree item element
        /// </param>
        /// <returns>
        /// True if no modification on rules rank
        /// False otherwise
        /// </returns>
        private static bool CompareRulesRanksInSublist(XmlGenerableCollection oldSubList, 
            XmlGenerableCollection newSubList, SkyDiffItem diffElement)
        {
            // Applies the same rank logic to IDiffCollection sublists. Counterparts are found with
            // GetElementByValue and ranks are IndexOf positions. Returns false when any element
            // changed position.
            bool isEquals = true;

            Dictionary<object, object[]> changedRank = new Dictionary<object, object[]>();

            // required to log all most important rank changes and compact the change number
            List<int> removedOrAdeded = LogAddedOrRemovedRules(oldSubList, newSubList);

            MethodInfo method = oldSubList.GetType().GetMethod(GET_ELEMENT_BY_VALUE);

            foreach (object obj1 in oldSubList)
            {
                object obj2 = method.Invoke(newSubList, new object[] { obj1 });

                if (null == obj2)
                {
                    continue;
                }

                int rank1 = oldSubList.IndexOf(obj1);
                int rank2 = newSubList.IndexOf(obj2);

                // -1 from either IndexOf, or equal positions, means there is no move to record.
                if ((rank1 == -1) || (rank2 == -1) || (rank1 == rank2)) // added or moved
                {
                    continue;
                }

                // log modifications
                changedRank.Add(obj1, new object[] { rank1, rank2, Math.Abs(rank1 - rank2), GetObjectName(obj1) });

                if (isEquals) { isEquals = false; }
            }

            LogMostImportantRankChanges(changedRank, removedOrAdeded, diffElement);

            return isEquals;
        }

        /// <summary>
        /// Add Custom SkyDiffItem To Diff element's hierarchy correctly
        /// </summary>
        /// <param name="item">
        /// The item
        /// </param>
        /// <param name="ruleGroup">
        /// The rule group
        /// </param>
        /// <param name="parent">
        /// The diffElement
        /// </param>
        /// <param name="checkUnicity">
        /// Whether or not we want to be sure the difference
        /// is not already in the diff element
        /// </param>
        /// <returns>
        /// The element to which the item has been added
        /// </returns>
        private static SkyDiffItem AddSkyDiffItemToCategoryAndParent(SkyDiffItem item, SkyDiffItem group,
            SkyDiffItem parent, bool checkUnicity)
        {
            // Attaches item beneath a group node under parent, reusing a child of parent that has
            // the group's name. With no such child, item goes into group and group into parent,
            // both through AddChildWithCheck. With one, that node takes group's icon if it had
            // none and receives item. With checkUnicity and an existing child of item's name, only
            // that child's Action is overwritten. Returns the reused node, or null when group
            // itself was inserted.
            SkyDiffItem catItem = (null == parent.Children) ? null : parent.Children.Find(
                    delegate(SkyDiffItem s) { return s.Name == group.Name; });

            if (null == catItem)
            {
                AddChildWithCheck(item, group);

                AddChildWithCheck(group, parent);
            }
            else
            {
                // replace previous category icon id if it exists in the rule group item
                catItem.IconId = (-1 == catItem.IconId) ?
                    group.IconId : catItem.IconId;

                if (null == catItem.Children)
                {
                    catItem.Children.Add(item);
                }
                else if (checkUnicity) // if we need to check unicity
                {
                    SkyDiffItem catItemChildren = catItem.Children.Find(
                        delegate(SkyDiffItem s) { return s.Name == item.Name; });

                    if (null == catItemChildren)
                    {
                        catItem.Children.Add(item);
                    }
                    else
                    {
                        catItemChildren.Action = item.Action;
                    }
                }
                else
                {
                    catItem.Children.Add(item);
                }
            }

            return catItem;
        }

        /// <summary>
        /// When child and parent share a name, the child's children are lifted into parent instead
        /// of nesting a duplicate level; a category "X" added to a parent named "X" contributes
        /// only its children.
        /// </summary>
        private static void AddChildWithCheck(SkyDiffItem child, SkyDiffItem parent)
        {
            if (child.Name == parent.Name)
            {
                parent.Children.AddRange(child.Children);
            }
            else
            {
                parent.Children.Add(child);
            }
        }

        /// <summary>
        /// Collects the Rank property of every rule with no counterpart on the other side. Ranks of
        /// removed and added rules go into the same list, and LogMostImportantRankChanges compares
        /// them with old positions.
        /// </summary>
        private static List<int> LogAddedOrRemovedRules(RuleCollection oldRules, RuleCollection newRules)
        {
            List<int> removedOrAdded = new List<int>();

            foreach (Rule rule in oldRules)
            {
                if (rule.Rid != 0)
                {
                    if (null == GetRuleByRid(rule.Rid, newRules))
                    {
                        removedOrAdded.Add(rule.Rank);
                    }
                }
                else if (null == GetRuleByName(rule.rulename, newRules))
                {
                    removedOrAdded.Add(rule.Rank);
                }
            }

            foreach (Rule rule in newRules)
            {
                if (rule.Rid != 0)
                {
                    if (null == GetRuleByRid(rule.Rid, oldRules))
                    {
                        removedOrAdded.Add(rule.Rank);
                    }
                }
                else if (null == GetRuleByName(rule.rulename, oldRules))
                {
                    removedOrAdded.Add(rule.Rank);
                }
            }

            return removedOrAdded;
        }

        /// <summary>
        /// Collects list indices in the same way for sublists: the old index of each removed
        /// element and the new index of each added one.
        /// </summary>
        private static List<int> LogAddedOrRemovedRules(XmlGenerableCollection oldSublist, XmlGenerableCollection newSublit)
        {
            List<int> removedOrAdded = new List<int>();

            MethodInfo method = oldSublist.GetType().GetMethod(GET_ELEMENT_BY_VALUE);

            for (int index = 0; index < oldSublist.Count; index++)
            {
                if (null == method.Invoke(newSublit, new object[] { oldSublist[index] }))
                {
                    removedOrAdded.Add(index);
                }
            }

            for (int index = 0; index < newSublit.Count; index++)
            {
                if (null == method.Invoke(oldSublist, new object[] { newSublit[index] }))
                {
                    removedOrAdded.Add(index);
                }
            }

            return removedOrAdded;
        }

        /// <summary>
        /// Log more important rank changes
        /// </summary>
        /// <param name="changedRank">
        /// A dictionary containing all changed items
        /// and their respective ranks
        /// </param>
        /// <param name="addedOrRemovedRules">
        /// List of ranks for rules which have been added or removed
        /// </param>
        /// <param name="diffItem">
        /// The tree diff item containing all rank differences
        /// </param>
        private static void LogMostImportantRankChanges(Dictionary<object, object[]> changedRank, 
            List<int> addedOrRemovedRules, SkyDiffItem diffItem)
        {
            // Turns recorded moves into RankChange nodes after discarding moves caused by
            // insertions and removals. In the first pass, for every added or removed rank r, each
            // move whose old rank is r or greater loses one unit of distance, and a move that
            // reaches exactly 0 is dropped. For example, removing the rule at rank 0 shifts the
            // rule at old rank 3 to new rank 2, its distance goes from 1 to 0, and it is not
            // reported.
            List<object> toRemove = new List<object>();

            foreach (int rankOfAddedOrRemovedRule in addedOrRemovedRules)
            {
                foreach (KeyValuePair<object, object[]> kvp in changedRank)
                {
                    object[] values = kvp.Value;

                    // 0 : OLD RANK
                    // 1 : NEW RANK
                    // 2 : MOVE DIFF VALUE
                    
                    int oldRank = Convert.ToInt32(values[0]);
                    int moveDiffValue = Convert.ToInt32(values[2]);

                    if (oldRank >= rankOfAddedOrRemovedRule)
                    {
                        // The stored array is changed in place. This is allowed during enumeration
                        // because the dictionary's entries are not replaced.
                        kvp.Value.SetValue(moveDiffValue - 1, 2);

                        if (moveDiffValue - 1 == 0) // no more move
                        {
                            toRemove.Add(kvp.Key);
                        }
                    }
                }
            }

            foreach (object obj in toRemove)
            {
                changedRank.Remove(obj);
            }

            // The list is reused by the second pass, so it is emptied here.
            toRemove.Clear();

            // second compact logging pass
            if (changedRank.Count > 2)
            {
                // The second pass runs only when more than two moves remain. For each move of
                // distance greater than 1, the one-step moves whose old rank lies in its range are
                // dropped as side effects. A rule moved from 1 to 4 (distance 3) hides the rules
                // at old ranks 2, 3 and 4, which each moved up by one.
                foreach (KeyValuePair<object, object[]> kvp in changedRank)
                {
                    object[] values = kvp.Value;

                    // 0 : OLD RANK
                    // 1 : NEW RANK
                    // 2 : MOVE DIFF VALUE

                    int oldRank = Convert.ToInt32(values[0]);
                    int newRank = Convert.ToInt32(values[1]);
                    int moveDiffValue = Convert.ToInt32(values[2]);

                    if (moveDiffValue > 1)
                    {
                        AddRangeMovesToRemove(changedRank, toRemove, Math.Min(oldRank, newRank), Math.Max(oldRank, newRank));
                    }
                }

                foreach (object obj in toRemove)
                {
                    changedRank.Remove(obj);
                }
            }

            foreach (KeyValuePair<object, object[]> kvp in changedRank)
            {
                object[] values = kvp.Value;

                // 0 : OLD RANK
                // 1 : NEW RANK
                // 2 : MOVE VALUE
                // 3 : RULE NAME
                int oldRank = Convert.ToInt32(values[0]);
                int newRank = Convert.ToInt32(values[1]);
                
                // Each remaining move becomes a RankChange node with a rank child holding the old
                // and new index as text.
                SkyDiffItem item = new SkyDiffItem();
                item.Action = SkyDiffItem.eActionType.RankChange;

                SkyDiffItem sub1 = new SkyDiffItem(RANK_KEYWORD);

                sub1.OldValue = oldRank.ToString();
                sub1.NewValue = newRank.ToString();

                item.Children.Add(sub1);

                // Instances of Rule subclasses (the exact Rule type does not pass IsSubclassOf)
                // are named by GetRuleName and placed under their group node when they have one.
                // Everything else is named by GetObjectName and added directly.
                if (kvp.Key.GetType().IsSubclassOf(typeof(Rule)))
                {
                    Rule rule = kvp.Key as Rule;

                    item.Name = GetRuleName(rule);

                    if (!string.IsNullOrEmpty(rule.GroupName))
                    {
                        SkyDiffItem grp = new SkyDiffItem(rule.GroupName, POLICY_GROUP_ICON_ID);
                        AddSkyDiffItemToCategoryAndParent(item, grp, diffItem, false);
                    }
                    else
                    {
                        diffItem.Children.Add(item);
                    }
                }
                else
                {
                    item.Name = GetObjectName(kvp.Key);
                    diffItem.Children.Add(item);
                }
            }
        }

        /// <summary>
        /// Selects the one-step moves whose old rank lies in [start, end], both ends included. The
        /// large move itself is never selected because its distance is above 1, and a key may be
        /// selected more than once.
        /// </summary>
        private static void AddRangeMovesToRemove(Dictionary<object, object[]> changedRank, List<object> objectsToRemove,
            int start, int end)
        {
            foreach (KeyValuePair<object, object[]> kvp in changedRank)
            {
                object[] values = kvp.Value;

                // 0 : OLD RANK
                // 1 : NEW RANK
                // 2 : MOVE VALUE

                int oldRank = Convert.ToInt32(values[0]);
                int moveDiffValue = Convert.ToInt32(values[2]);

                if ((1 == moveDiffValue) && (oldRank >= start && oldRank <= end))
                {
                    objectsToRemove.Add(kvp.Key);
                }
            }
        }

        /// <summary>
        /// Returns the index of the rule with this Rid, or -1. Rid 0 never matches, because 0 marks
        /// rules that are identified by name.
        /// </summary>
        private static int GetRuleRank(uint rid, RuleCollection rules)
        {
            if (rid == 0)
            {
                return -1;
            }

            for (int i = 0; i < rules.Count; i++)
            {
                if (rules[i].Rid == rid)
                {
                    return i;
                }
            }

            return -1;
        }
        
        /// <summary>
        /// Returns the index of the first rule with this exact name, or -1. An empty name never
        /// matches.
        /// </summary>
        private static int GetRuleRank(string name, RuleCollection rules)
        {
            if (string.IsNullOrEmpty(name))
            {
                return -1;
            }
            
            for (int i = 0; i < rules.Count; i++)
            {
                if (rules[i].rulename == name)
                {
                    return i;
                }
            }
            
            return -1;
        }

        /// <summary>
        /// The text is the first non-empty value among rulename, Name and Description. A rule with
        /// a Rid gets the Rid as a prefix: Rid 42 named "web" gives "42 (web)", and Rid 42 with no
        /// text gives "42".
        /// </summary>
        private static string GetRuleName(Rule rule)
        {
            string ruleName = string.Empty;

            if (!string.IsNullOrEmpty(rule.rulename))
            {
                ruleName = rule.rulename;
            }
            else if (!string.IsNullOrEmpty(rule.Name))
            {
                ruleName = rule.Name;
            }
            else
            {
                ruleName = rule.Description;
            }

            if (0 == rule.Rid)
            {
                return ruleName;
            }
            else
            {
                if (string.IsNullOrEmpty(ruleName))
                {
                    return rule.Rid.ToString();
                }

                return rule.Rid.ToString() + " (" + ruleName + ")";
            }
        }

        /// <summary>
        /// Compares the properties of each old rule with its counterpart, matched by Rid or by name
        /// when Rid is 0. Unmatched rules are left to CompareRulesRanks. The category node built
        /// here is a template; it only enters the tree when a difference is filed.
        /// </summary>
        private static void CompareRules(RuleCollection oldRules, RuleCollection newRules, 
            SkyDiffItem diffItem, PropertyInfo categoryPropertyInfo)
        {
            SkyDiffItem groupCategoryDiffElement =
                new SkyDiffItem(GetCustomLocalizableCategory(categoryPropertyInfo), GetCategoryIconId(categoryPropertyInfo));
            
            // The type must match exactly, so subclasses of SettingDeviceRuleCollection do not get
            // the per-group comparison.
            if (oldRules.GetType().Equals(typeof(SettingDeviceRuleCollection)))
            {
                CompareSettingDeviceRules(oldRules as SettingDeviceRuleCollection, 
                    newRules as SettingDeviceRuleCollection, diffItem, groupCategoryDiffElement);
            }
            
            foreach (Rule oldRule in oldRules)
            {
                Rule similarRule = null;

                if (oldRule.Rid == 0)
                {
                    similarRule = GetRuleByName(oldRule.rulename, newRules);
                }
                else
                {
                    similarRule = GetRuleByRid(oldRule.Rid, newRules);
                }

                if (null == similarRule)
                {
                    continue;
                }

                CompareRule(oldRule, similarRule, diffItem, groupCategoryDiffElement, categoryPropertyInfo);
            } // first foreach rules
        }

        /// <summary>
        /// Compares every named property except rank and group. Each difference is filed as
        /// category, group, rule, property, or as category, rule, property for ungrouped rules,
        /// reusing nodes already in diffElement.
        /// </summary>
        private static void CompareRule(Rule oldRule, Rule newRule, SkyDiffItem diffElement,
            SkyDiffItem groupCategoryDiffElement, PropertyInfo categoryPropertyInfo)
        {
            PropertyInfo[] oldProperties = oldRule.GetType().GetProperties();

            SkyDiffItem ruleDiffElement = new SkyDiffItem();

            ruleDiffElement.Name = GetRuleName(oldRule);

            foreach (PropertyInfo pi in oldProperties)
            {
                string name = GetCustomLocalizableName(pi);

                if ((null == name) || (name == RANK_KEYWORD) || (name == GROUP_KEYWORD))
                {
                    continue;
                }

                // old and new values
                object oldObj = GetValueFromPropertyInfo(oldRule, pi);

                object newObj = GetValueFromPropertyInfo(newRule, pi);

                if ((null != oldObj) && (null != newObj))
                {
                    SkyDiffItem item = new SkyDiffItem();

                    // For a sublist value, Compare already runs CompareRuleSubList with the
                    // property's own info. Only when that reports "equal" does the second clause
                    // run it again, this time with the collection's category info.
                    item.IconId = GetCategoryIconId(pi);

                    // atomic comparison, then recursive diff on sublists
                    if (!Compare(oldObj, newObj, item, pi) ||
                        (ToolKit.isInterfaceImplemented(oldObj.GetType(), typeof(IDiffCollection<>)) &&
                            !CompareRuleSubList(oldObj, newObj, item, categoryPropertyInfo)))
                    {
                        // diff
                        item.Name = name;

                        // This group node is a candidate. It is replaced by the group node already
                        // under the existing category, if there is one, so changes of rules in the
                        // same group share one node.
                        SkyDiffItem ruleGroupDiffElement = new SkyDiffItem(oldRule.GroupName, POLICY_GROUP_ICON_ID);

                        SkyDiffItem groupItem = diffElement.Children.Find(delegate(SkyDiffItem s)
                        {
                            return s.Name == groupCategoryDiffElement.Name;
                        });

                        if (null != groupItem)
                        {
                            SkyDiffItem item1 = (null == groupItem.Children) ? null :
                                groupItem.Children.Find(delegate(SkyDiffItem s)
                                {
                                    return s.Name == ruleGroupDiffElement.Name;
                                });

                            if (null != item1)
                            {
                                ruleGroupDiffElement = item1;
                            }
                        }

                        // if rule group is not null
                        if (!string.IsNullOrEmpty(oldRule.GroupName))
                        {
                            // Three steps follow. The property goes under the rule node, or under
                            // a same-named rule already in the group. The group goes under the
                            // category in diffElement, checked for uniqueness. The rule node then
                            // goes under the group inside whichever category node is actually in
                            // the tree.
                            AddSkyDiffItemToCategoryAndParent(item, ruleDiffElement, ruleGroupDiffElement, false);

                            SkyDiffItem item2 =
                                AddSkyDiffItemToCategoryAndParent(ruleGroupDiffElement, groupCategoryDiffElement,
                                    diffElement, true);

                            AddSkyDiffItemToCategoryAndParent(ruleDiffElement, ruleGroupDiffElement,
                                item2 == null ? groupCategoryDiffElement : item2, true);
                        }
                        else
                        {
                            // For an ungrouped rule, the category node already in diffElement and
                            // the rule node already under it are reused when they exist.
                            SkyDiffItem item2 = (null == diffElement.Children)? null : 
                                diffElement.Children.Find(delegate(SkyDiffItem s)
                                {
                                    return s.Name == groupCategoryDiffElement.Name;
                                });
                            
                            SkyDiffItem item3 = (null == item2) ? null : (null == item2.Children)? null : 
                                item2.Children.Find(delegate(SkyDiffItem s)
                                {
                                    return s.Name == ruleDiffElement.Name;
                                });
                            
                            AddSkyDiffItemToCategoryAndParent(item, item3 == null ?
                                ruleDiffElement : item3, item2 == null ? diffElement : item2, true);
                        }
                    }
                }
            } // iterating RuleLID properties
        }

        /// <summary>
        /// Compares two IDiffCollection sublists into diffElement and returns true when nothing
        /// differs. The order is: the collection's own browsable properties (only for
        /// ApplicationNetworkConfCollection with a property info), then rank moves, then removed
        /// elements and property changes of matched elements, then added elements.
        /// </summary>
        private static bool CompareRuleSubList(object oldSubList, object newSubList, 
            SkyDiffItem diffElement, PropertyInfo pInfo)
        {
            bool isEquals = true;

            // The node takes the property's category icon unless it already has one. A null pInfo
            // gives -1 here.
            if (-1 == diffElement.IconId)
            {
                diffElement.IconId = GetCategoryIconId(pInfo);
            }

            // Specific to application network configuration collection
            // Allows to log CredConf instance property differences
            if ((null != pInfo) && (oldSubList is ApplicationNetworkConfCollection))
            {
                // properties
                foreach (PropertyInfo oldObjectPropertyInfo in oldSubList.GetType().GetProperties())
                {
                    if (!IsBrowsable(oldObjectPropertyInfo))
                    {
                        continue;
                    }

                    SkyDiffItem elemDiff = new SkyDiffItem();

                    object objOldvalue =
                        GetValueFromPropertyInfo(oldSubList, oldObjectPropertyInfo);

                    object objNewValue =
                        GetValueFromPropertyInfo(newSubList, oldObjectPropertyInfo);
                    
                    if ((null != objOldvalue) && (null != objNewValue))
                    {
                        string name = GetCustomLocalizableName(oldObjectPropertyInfo) ??
                            GetCustomLocalizableCategory(oldObjectPropertyInfo);
                        
                        string categoryName = GetCustomLocalizableCategory(
                            null != pInfo ? pInfo
                                : oldObjectPropertyInfo);

                        int iconId = GetCategoryIconId(
                            null != pInfo ? pInfo
                                : oldObjectPropertyInfo);

                        // element is not visible on graphical interface
                        if ((null != pInfo) && (null == categoryName))
                        {
                            categoryName = GetCustomLocalizableName(pInfo);
                        }

                        bool hasDiff = false;

                        if ((null != name) && (null != categoryName))
                        {
                            elemDiff.Name = name;

                            // will log differences if any
                            hasDiff = !(objOldvalue is Guid) ?
                                Compare(objOldvalue, objNewValue, elemDiff, oldObjectPropertyInfo)
                                    : !CompareGuid(oldObjectPropertyInfo, elemDiff, objOldvalue, objNewValue);
                        }

                        if (hasDiff)
                        {
                            // Each changed collection-level property becomes a direct child of
                            // diffElement.
                            diffElement.Children.Add(elemDiff);
                            isEquals = false;
                        } // hasDiff
                    } // old and objects are equals
                } // properties iteration
            } // if specific approach

            MethodInfo method = oldSubList.GetType().GetMethod(GET_ELEMENT_BY_VALUE);

            if (null == method)
            {
                // Propagates to the nearest caller that has a handler, such as RecursiveComparison
                // or LaunchDifferentialComparison.
                throw new Exception("GetElementByValue method not found");
            }

            // Prepare diff of a child's list
            IDiffCollection diffOldSubList = oldSubList as IDiffCollection;

            // PrepareDiffComparison runs on both sides before any lookup or rank comparison.
            if (null != diffOldSubList)
            {
                diffOldSubList.PrepareDiffComparison();
            }

            IDiffCollection diffNewSubList = newSubList as IDiffCollection;

            if (null != diffNewSubList)
            {
                diffNewSubList.PrepareDiffComparison();
            }

            // this will compare rank of rules inside child's list
            if (!CompareRulesRanksInSublist(oldSubList as XmlGenerableCollection, newSubList as XmlGenerableCollection, diffElement))
            {
                // well, we don't really need this since we are checking each signature in first foreach loop
                // but we could do some moves and updates in the list
                if (isEquals) { isEquals = false; }
            }
            
            // check removed or modified rules
            foreach (object obj1 in oldSubList as XmlGenerableCollection)
            {
                // Removed elements get a Remove node listing all their displayable properties.
                // Matched elements get a node per changed named property.
                object obj2 = method.Invoke(newSubList, new object[] { obj1 });

                // object = rule
                SkyDiffItem item = new SkyDiffItem((GetObjectName(obj1)));

                if (null == obj2)
                {
                    if (isEquals) { isEquals = false; }

                    item.Action = SkyDiffItem.eActionType.Remove;
                    
                    AddRulePropertiesToDiffItem(obj1, item);

                    diffElement.Children.Add(item);
                }
                else
                {
                    // check modified rules
                    foreach (PropertyInfo pi in obj1.GetType().GetProperties())
                    {
                        // some Rule child's objects don't have name and shouldn't be loggued
                        string name = GetCustomLocalizableName(pi);

                        // at top level "rank" is loggued
                        if ((null == name) || (name == RANK_KEYWORD))
                        {
                            continue;
                        }
                        
                        object obj1Value = GetValueFromPropertyInfo(obj1, pi);

                        object obj2Value = GetValueFromPropertyInfo(obj2, pi);

                        if ((null != obj1Value) && (null != obj2Value))
                        {
                            SkyDiffItem subitem = new SkyDiffItem(name);

                            if (!Compare(obj1Value, obj2Value, subitem, pi))
                            {
                                // With the uniqueness check, later changes on the same element
                                // reuse the element node already in diffElement.
                                AddSkyDiffItemToCategoryAndParent(subitem, item, diffElement, true);

                                if (isEquals) { isEquals = false; }
                            }
                        }
                    }
                } // modified
            } // foreach (object obj1 in oldSubList as XmlGenerableCollection)

            // log added rules (compared to new)
            foreach (object obj1 in newSubList as XmlGenerableCollection)
            {
                // Added elements are the new elements with no counterpart in the old sublist.
                object obj2 = method.Invoke(oldSubList, new object[] { obj1 });

                if (null == obj2)
                {
                    SkyDiffItem item = new SkyDiffItem((GetObjectName(obj1)), SkyDiffItem.eActionType.Add);

                    if (isEquals) { isEquals = false; }

                    AddRulePropertiesToDiffItem(obj1, item);

                    diffElement.Children.Add(item);
                }
            }

            return isEquals;
        }

        /// <summary>
        /// Pairs setting-device rules by group name, using the first match in the new collection.
        /// For each pair it records setting differences and ACL sublist differences under a group
        /// node placed in the collection's category. Rules found only on one side produce nothing
        /// here.
        /// </summary>
        private static void CompareSettingDeviceRules(SettingDeviceRuleCollection oldRuleCollection,
            SettingDeviceRuleCollection newRuleCollection, SkyDiffItem diffItem, SkyDiffItem catDiffItem)
        {
            if ((null == oldRuleCollection) || (null == newRuleCollection))
            {
                return;
            }

            foreach (SettingDeviceRule sdr in oldRuleCollection)
            {
                // 0 PLUGIN
                SkyDiffItem diffItemGroupRule = new SkyDiffItem(sdr.GroupName, POLICY_GROUP_ICON_ID);

                SettingDeviceRule similar = GetSettingDeviceRule(newRuleCollection, sdr.GroupName);

                if (null != similar)
                {
                    // 1 GENERIC RULE
                    SkyDiffItem diffItemPlugin = new SkyDiffItem(sdr.GetType().Name);

                    // 2 GENERIC SETTINGS INFORMATION
                    RecursiveComparison(sdr.Settings, similar.Settings, null, diffItemGroupRule);

                    // 3 ACL RULES
                    PropertyInfo[] pis = sdr.GetType().GetProperties();

                    // The ACL property is the one whose type full name equals the text of
                    // AclRules.ToString(). This matches only when that ToString returns the type's
                    // full name, as the default object.ToString does.
                    PropertyInfo pi = Array.Find<PropertyInfo>(pis, delegate(PropertyInfo _pi)
                    {
                        return _pi.PropertyType.FullName == sdr.AclRules.ToString();
                    });

                    string catName = GetCustomLocalizableCategory(pi);

                    int iconId = GetCategoryIconId(pi);

                    SkyDiffItem diffItemAcl = new SkyDiffItem(catName, iconId);

                    // With a null property info, the sublist's collection-level property block is
                    // skipped and its icon lookup yields -1.
                    CompareRuleSubList(sdr.AclRules, similar.AclRules, diffItemAcl, null);

                    // The group node is placed under the category before the ACL node is attached
                    // to it.
                    AddSkyDiffItemToCategoryAndParent(diffItemGroupRule, catDiffItem, diffItem, true);

                    diffItemGroupRule.Children.Add(diffItemAcl);
                } // setting device rule present in new rule collection
            } // foreach (SettingDeviceRule sdr in oldRuleCollection)
        }
        
        /// <summary>
        /// Returns the first rule with this group name, or null.
        /// </summary>
        private static SettingDeviceRule GetSettingDeviceRule(SettingDeviceRuleCollection rules, string groupName)
        {
            foreach (SettingDeviceRule rule in rules)
            {
                if (rule.GroupName == groupName)
                {
                    return rule;
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Returns the first rule whose rulename equals name (ordinal, case-sensitive). A null or
        /// empty name never matches, and rules with a null rulename are skipped.
        /// </summary>
        private static Rule GetRuleByName(string name, RuleCollection rules)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            foreach (Rule rule in rules)
            {
                if (null == rule.rulename)
                {
                    continue;
                }

                if (rule.rulename.Equals(name))
                {
                    return rule;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first rule with this Rid, or null. Rid 0 never matches.
        /// </summary>
        private static Rule GetRuleByRid(uint rid, RuleCollection rules)
        {
            if (rid == 0)
            {
                return null;
            }

            foreach (Rule rule in rules)
            {
                if (rule.Rid == rid)
                {
                    return rule;
                }
            }

            return null;
        }

        /// <summary>
        /// Sort key for property nodes: the first RankAttribute on the property, or 0 when there is
        /// none.
        /// </summary>
        private static int GetRankAttributeValue(object obj, PropertyInfo pi)
        {
            RankAttribute[] attributes =
                pi.GetCustomAttributes(
                typeof(RankAttribute), false) as RankAttribute[];

            if ((null != attributes) && (attributes.Length > 0))
            {
                return attributes[0].Rank;
            }

            return 0;
        }

        /// <summary>
        /// Lists every readable, named, non-rank property of an added or removed element as
        /// OldValue text under diffItem. It recurses into sublists and into values that cannot be
        /// shown as text, and finally orders the children by rank. Nodes with neither text nor
        /// children are left out.
        /// </summary>
        private static void AddRulePropertiesToDiffItem(object rule, SkyDiffItem diffItem)
        {
            PropertyInfo[] pis = rule.GetType().GetProperties();
            
            foreach (PropertyInfo pi in pis)
            {
                if (!pi.CanRead)
                {
                    continue;
                }

                object obj = null; string name = GetCustomLocalizableName(pi);

                if ((null == name) || (name == RANK_KEYWORD))
                {
                    continue;
                }

                obj = GetValueFromPropertyInfo(rule, pi);
                    
                if (null == obj)
                {
                    continue;
                }

                // rules PropertyInfo loop
                SkyDiffItem ruleDiffItem = new SkyDiffItem(name, SkyDiffItem.eActionType.None);
                
                ruleDiffItem.OldValueImageIndex = GetEnumImageIndex(obj, pi);

                ruleDiffItem.Rank = GetRankAttributeValue(obj, pi);

                // An IDiffCollection value becomes a node with one child per element. It is kept
                // only when the sublist has at least one element.
                if (ToolKit.isInterfaceImplemented(obj.GetType(), typeof(IDiffCollection<>)))
                {
                    // subitem is a list of rules
                    ruleDiffItem.Action = diffItem.Action;

                    ruleDiffItem.IconId = GetCategoryIconId(pi);

                    // add sublist item
                    AddSublistToRulePropertiesDiffItem(obj, ruleDiffItem);

                    if (ruleDiffItem.HasChildren)
                    {
                        diffItem.Children.Add(ruleDiffItem);
                    }

                    continue; // properties or objs iteration
                } // sublist

                // Enums use localized text; other values use the property's type converter or
                // GetStringValue.
                ruleDiffItem.OldValue = (obj is Enum) ?
                // enum id, network, filter, apply exc netw
                GetEnumLocalizableValue(ruleDiffItem, obj, pi) :

                // utm, cd role
                GetValueFromCustomTypeConverter(ruleDiffItem, pi, obj);

                // A value with no text is treated as a nested object: its own properties are
                // listed under this node, and an ApplicationConfBaseCollection also gets one node
                // per element.
                if (null == ruleDiffItem.OldValue)
                {
                    ruleDiffItem.Action = diffItem.Action;
                    
                    AddRulePropertiesToDiffItem(obj, ruleDiffItem);

                    if (obj.GetType().IsSubclassOf(typeof(ApplicationConfBaseCollection)))
                    {
                        ApplicationConfBaseCollection sublist = obj as ApplicationConfBaseCollection;

                        foreach (ApplicationConfBase appConf in sublist)
                        {
                            SkyDiffItem appConfDiff = new SkyDiffItem(GetObjectName(appConf), ruleDiffItem.Action);
                            AddRulePropertiesToDiffItem(appConf, appConfDiff);
                            ruleDiffItem.Children.Add(appConfDiff);
                        }
                    }
                }

                if ((null != ruleDiffItem.OldValue) || ruleDiffItem.HasChildren)
                {
                    diffItem.Children.Add(ruleDiffItem);
                }
            }

            // List.Sort is not stable, so children with equal rank, such as all those without
            // RankAttribute (0), can end up in any order.
            diffItem.Children.Sort(SkyDiffItemComparer);
        }

        private static int SkyDiffItemComparer(SkyDiffItem item1, SkyDiffItem item2)
        {
            return item1.Rank.CompareTo(item2.Rank);
        }

        /// <summary>
        /// One node per element, named by GetObjectName, takes diffElement's action and is filled
        /// by AddRulePropertiesToDiffItem, which can recurse further.
        /// </summary>
        private static void AddSublistToRulePropertiesDiffItem(object sublist, SkyDiffItem diffElement)
        {
            IEnumerator enumerator = (sublist as XmlGenerableCollection).GetEnumerator();

            if (null != enumerator)
            {
                while (enumerator.MoveNext())
                {
                    object obj = enumerator.Current;

                    SkyDiffItem subItem = new SkyDiffItem(GetObjectName(obj));
                
                    subItem.Action = diffElement.Action;
                
                    AddRulePropertiesToDiffItem(obj, subItem);

                    diffElement.Children.Add(subItem);
                } // enumerator
            }
        }

        /// <summary>
        /// Logging statement option modifications
        /// </summary>
        /// <param name="statement">
        /// The statement
        /// </param>
        /// <param name="diffItem">
        /// The diff item element
        /// </param>
        private static void AddStatementPropertiesToDiffItem(Statement statement, SkyDiffItem diffItem)
        {
            // Records the current value of each statement property that has both a localizable
            // name and a category, as OldValue under a category node. Categories are merged by
            // name, and every node takes diffItem's action.
            if (null == statement)
            {
                return;
            }
            
            // options
            foreach (PropertyInfo pi in statement.GetType().GetProperties())
            {
                string name = GetCustomLocalizableName(pi);

                string category = GetCustomLocalizableCategory(pi);

                if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(name))
                {
                    continue;
                }

                object obj = GetValueFromPropertyInfo(statement, pi);

                if (null == obj)
                {
                    continue;
                }

                SkyDiffItem catDiffItem = new SkyDiffItem(category, diffItem.Action);

                SkyDiffItem subDiffItem = new SkyDiffItem(name, diffItem.Action);

                // GetEnumLocalizableValue is used for values of every type; for non-enums it ends
                // up in the converter or GetStringValue path.
                subDiffItem.OldValue = GetEnumLocalizableValue(subDiffItem, obj, pi);

                if (obj is NetInterfaceCollection)
                {
                    AddNetInterfacesToDiffItem(obj as NetInterfaceCollection, subDiffItem);
                }

                AddSkyDiffItemToCategoryAndParent(subDiffItem, catDiffItem, diffItem, false);
            }

            // Sort without arguments orders the category nodes by SkyDiffItem's own default
            // comparison.
            diffItem.Children.Sort();
        }

        /// <summary>
        /// Each interface becomes a node whose name and value are the interface name, with one
        /// child whose name and value are a single space. A space is not empty, so
        /// RemoveUselessItems does not treat these nodes as empty.
        /// </summary>
        private static void AddNetInterfacesToDiffItem(NetInterfaceCollection netInterfaces, SkyDiffItem item)
        {
            foreach (NetInterfaceInfo nii in netInterfaces)
            {
                SkyDiffItem nii_name = new SkyDiffItem(nii.Name);

                nii_name.OldValue = nii.Name;

                SkyDiffItem nii_item = new SkyDiffItem(" ");

                nii_item.OldValue = " ";
                
                nii_name.Children.Add(nii_item);

                item.Children.Add(nii_name);
            }
        }

        /// <summary>
        /// Produces display text for a value, using GetObjectName first. If that gives only the
        /// type name (the default ToString), ToString is looked up by reflection and called. Null
        /// is returned when the result is still the type name, when several ToString overloads make
        /// the lookup ambiguous, or when none is found. Callers read null as "no text".
        /// </summary>
        private static string GetStringValue(object obj)
        {
            string objValue = GetObjectName(obj);

            if (objValue.Equals(obj.GetType().ToString()))
            {
                MethodInfo toStringMethod = null;

                try
                {
                    toStringMethod = obj.GetType().GetMethod("ToString");
                }
                catch (AmbiguousMatchException)
                {
                    return null;
                }

                if (null != toStringMethod)
                {
                    objValue = toStringMethod.Invoke(obj, null) as string;

                    if (objValue.Equals(obj.GetType().ToString()))
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }

            return objValue;
        }

        /// <summary>
        /// Writes one history record through the sk_history_set stored procedure with the object
        /// name, action code, type code and compressed diff buffer. Returns the client's result, or
        /// false after logging an exception.
        /// </summary>
        public static bool PushDiffInDataBase(string objectName, string action,
            string xType, byte[] diffBuffer)
        {
            try
            {
                IDatabaseClient dbc = Core.Instance.databaseConnection;

                return dbc.ExecuteStoredProcedure("sk_history_set",
                    new SqlParameter("@obj_name", objectName),
                    new SqlParameter("@action", action),
                    new SqlParameter("@xtype", xType),
                    new SqlParameter("@diff", diffBuffer));
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);

                return false;
            }
        }

        /// <summary>
        /// Compares log categories pairwise by position, so both lists must have the same length
        /// and order; otherwise null is returned and nothing is written. The pruned tree is written
        /// straight to the history, and this method returns null on every path.
        /// </summary>
        public static SkyDiffItem LaunchDifferentialComparison(ArrayList oldCategories, ArrayList newCategories)
        {
            if ((null == oldCategories) || (null == newCategories) || (oldCategories.Count != newCategories.Count))
            {
                return null;
            }

            SkyDiffItem diffItem = new SkyDiffItem("Log Categories", -2);

            for (int rank = 0; rank < oldCategories.Count; rank++)
            {
                LogCategory oldCat = oldCategories[rank] as LogCategory;

                LogCategory newCat = newCategories[rank] as LogCategory;

                // Category nodes take their icon from the ImageIndexAttribute of the LogCategory's
                // type.
                SkyDiffItem catDiff = new SkyDiffItem(oldCat.Name, GetStatementImageIndex(oldCat));

                CompareLogCategory(oldCat, newCat, catDiff);

                diffItem.Children.Add(catDiff);
            }

            // With a non-empty list there is always at least one child, so the history is written
            // even when every category node is pruned away.
            if (diffItem.HasChildren)
            {
                RemoveUselessItems(diffItem);

                PushDiffInDataBase("", "UP", "LM", GetDiffData(diffItem));
            }

            return null;
        }

        /// <summary>
        /// Fills diffItem in three passes. First filter rank moves, then Remove nodes for filters
        /// in Core.Instance.DeletedLogs that still exist in the old category, then one node per
        /// current filter. That node is marked Add when its Identifier is not in the old category
        /// and otherwise receives the property differences.
        /// </summary>
        private static void CompareLogCategory(LogCategory oldLogCategory, LogCategory newLogCategory, SkyDiffItem diffItem)
        {
            CompareFilterParamsRanks(oldLogCategory.Filters, newLogCategory.Filters, diffItem);

            foreach (FilterParams deletedFP in Core.Instance.DeletedLogs)
            {
                if (null != GetFilterParams(deletedFP.Identifier, oldLogCategory.Filters))
                {
                    SkyDiffItem item = new SkyDiffItem(GetObjectName(deletedFP));
                    item.Action = SkyDiffItem.eActionType.Remove;
                    AddFilterParamsProperties(deletedFP, oldLogCategory, item);
                    diffItem.Children.Add(item);
                }
            }

            foreach (FilterParams newFP in newLogCategory.Filters)
            {
                FilterParams fp = GetFilterParams(newFP.Identifier, oldLogCategory.Filters);

                SkyDiffItem item = new SkyDiffItem(GetObjectName(newFP));

                // Parent is set before CompareFilterParams runs, because that method searches the
                // parent's children for this node's name.
                item.Parent = diffItem;

                if (null == fp)
                {
                    item.Action = SkyDiffItem.eActionType.Add;

                    AddFilterParamsProperties(newFP, oldLogCategory, item);
                }
                else
                {
                    CompareFilterParams(fp, newFP, oldLogCategory, item);
                }

                diffItem.Children.Add(item);
            }
        }

        /// <summary>
        /// Lists the readable, named properties of a filter as OldValue text under diffItem.
        /// Properties whose names start with "option" are labelled with the category's column text.
        /// Hashtable values become one node per entry, and each entry's value is listed
        /// recursively.
        /// </summary>
        private static void AddFilterParamsProperties(object filterParams, 
            LogCategory parentLogCat, SkyDiffItem diffItem)
        {
            PropertyInfo[] pis = filterParams.GetType().GetProperties();

            foreach (PropertyInfo pi in pis)
            {
                if (!pi.CanRead)
                {
                    continue;
                }

                object obj = null;
                string name = null;
                
                // Option column names need to be treated specifically
                if (pi.Name.StartsWith("option"))
                {
                    name = GetFilterParamsColumnName(pi.Name, parentLogCat);
                }
                else
                {
                    name = GetCustomLocalizableName(pi);

                    if (null == name)
                    {
                        name = GetCustomLocalizableCategory(pi);
                    }
                }
                
                if (null == name)
                {
                    continue;
                }

                obj = GetValueFromPropertyInfo(filterParams, pi);

                if (null == obj)
                {
                    continue;
                }

                if (obj is Hashtable)
                {
                    Hashtable ht = obj as Hashtable;
                            
                    SkyDiffItem htRoot = new SkyDiffItem(name, GetCategoryIconId(pi));
                    htRoot.Action = diffItem.Action;

                    foreach (DictionaryEntry de in ht)
                    {
                        SkyDiffItem htChild = new SkyDiffItem(de.Key.ToString());
                        htChild.Action = diffItem.Action;

                        // recursion
                        AddFilterParamsProperties(de.Value, parentLogCat, htChild);

                        htRoot.Children.Add(htChild);
                    }

                    diffItem.Children.Add(htRoot);
                    continue;
                }

                SkyDiffItem item = new SkyDiffItem(name, SkyDiffItem.eActionType.None);

                item.OldValueImageIndex = GetEnumImageIndex(obj, pi);

                // A value with no text gets diffItem's action but no children, so the check below
                // leaves it out.
                item.OldValue = GetValueFromCustomTypeConverter(item, pi, obj);

                if (null == item.OldValue)
                {
                    item.Action = diffItem.Action;
                }

                if ((null != item.OldValue) || item.HasChildren)
                {
                    diffItem.Children.Add(item);
                }
            }
        }

        /// <summary>
        /// Compares only the properties declared on the FilterParams type itself, so subclass-only
        /// properties are ignored.
        /// </summary>
        private static void CompareFilterParams(FilterParams oldFilterParams, FilterParams newFilterParams, 
            LogCategory parentLogCat, SkyDiffItem diffItem)
        {
            Type filterParamsType = typeof(FilterParams);

            foreach (PropertyInfo pi in filterParamsType.GetProperties())
            {
                string name = null;

                // Option column names need to be specifically treated
                if (pi.Name.StartsWith("option"))
                {
                    name = GetFilterParamsColumnName(pi.Name, parentLogCat);
                }
                else
                {
                    name = GetCustomLocalizableName(pi);

                    if (null == name)
                    {
                        name = GetCustomLocalizableCategory(pi);
                    }
                }

                if (null == name)
                {
                    continue;
                }

                int iconId = GetCategoryIconId(pi);

                SkyDiffItem item = new SkyDiffItem(name, iconId);

                object oldObj = GetValueFromPropertyInfo(oldFilterParams, pi);

                object newObj = GetValueFromPropertyInfo(newFilterParams, pi);

                if ((null != oldObj) && (null != newObj) && !Compare(oldObj, newObj, item, pi))
                {
                    // CompareLogCategory attaches diffItem only after this call returns. The
                    // search therefore finds an earlier sibling with the same name, such as a
                    // deleted filter's node, and files the difference there; with no such sibling
                    // it goes into diffItem.
                    SkyDiffItem parent = diffItem.Parent.Children.Find(delegate(SkyDiffItem s)
                    {
                        return s.Name == diffItem.Name;
                    });

                    if (null == parent)
                    {
                        diffItem.Children.Add(item);
                    }
                    else
                    {
                        parent.Children.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve the column name corresponding to an option
        /// name, e.g :  option1 => "Tabac"
        /// </summary>
        /// <param name="option">
        /// The option as a string to check
        /// </param>
        /// <returns>
        /// The corresponding log column name
        /// null if error
        /// </returns>
        private static string GetFilterParamsColumnName(string option, LogCategory logCategory)
        {
            // Splits the property name on "option" and parses the rest as a 1-based column number,
            // so "option3" splits into "" and "3" and reads ColumnText[2]. A missing or
            // non-numeric suffix, 0, or a number past ColumnLength gives null.
            string[] opts = option.Split(new string[] { "option" }, StringSplitOptions.None);
            int index = -1;
         
            if ((null != opts) && (opts.Length == 2) && int.TryParse(opts[1], out index) &&
                ((index > 0) && ((index - 1) < logCategory.ColumnLength)))
            {
                return logCategory.ColumnText[index - 1].ToString();
            }

            return null;
        }

        /// <summary>
        /// Compares tables of equal size entry by entry. For each key with a non-null value that is
        /// also present in the new table, every browsable, named property is compared, and
        /// differences go under a node named after the key. Tables of different sizes, or a null
        /// table, count as equal and nothing is logged.
        /// </summary>
        private static bool CompareHashTable(Hashtable oldHashTable, Hashtable newHashTable, SkyDiffItem diffItem)
        {
            if ((null == oldHashTable) || (null == newHashTable) || (oldHashTable.Count != newHashTable.Count))
            {
                return true;
            }

            // compare filters and log differences
            bool isEquals = true;
            
            foreach (DictionaryEntry de in oldHashTable)
            {
                if (null == de.Value)
                {
                    continue;
                }

                // Despite its name, oldObj holds the new table's value for this key.
                object oldObj = newHashTable[de.Key];

                if (null == oldObj)
                {
                    continue;
                }

                SkyDiffItem rootItem = new SkyDiffItem();

                rootItem.Name = de.Key.ToString();

                foreach (PropertyInfo pi in de.Value.GetType().GetProperties())
                {
                    if (!IsBrowsable(pi))
                    {
                        continue;
                    }

                    SkyDiffItem item = new SkyDiffItem();

                    object objOldvalue = GetValueFromPropertyInfo(de.Value, pi);
                    object objNewValue = GetValueFromPropertyInfo(oldObj, pi);

                    string name = GetCustomLocalizableName(pi);

                    // Undisplayable value?
                    if (null == name)
                    {
                        continue;
                    }

                    item.Name = name;

                    // A change that Compare detects inside a nested list or table can also set
                    // isEquals to false here.
                    if (!Compare(objOldvalue, objNewValue, item, pi))
                    {
                        isEquals = false;

                        AddSkyDiffItemToCategoryAndParent(item, rootItem, diffItem, true);
                    }
                }
            }

            return isEquals;
        }

        /// <summary>
        /// Records the position changes of filters matched by Identifier and passes them to the
        /// rank compaction. Deletions from Core.Instance.DeletedLogs and newly added filters are
        /// the shift points. Returns false when any filter moved, although the caller does not use
        /// the result.
        /// </summary>
        private static bool CompareFilterParamsRanks(DalsaVioCollectionBase oldFiltersParams,
            DalsaVioCollectionBase newFiltersParams, SkyDiffItem diffItem)
        {
            bool isEquals = true;

            Dictionary<object, object[]> changedRank = new Dictionary<object, object[]>();

            List<int> removedOrAdeded = LogAddedOrRemovedRules(oldFiltersParams, newFiltersParams);

            foreach (FilterParams oldFilterParams in oldFiltersParams)
            {
                object newFilterParams = GetFilterParams(oldFilterParams.Identifier, newFiltersParams);

                if (null != newFilterParams)
                {
                    int rank1 = oldFiltersParams.IndexOf(oldFilterParams);
                    int rank2 = newFiltersParams.IndexOf(newFilterParams);

                    if ((rank1 != -1) && (rank2 != -1) && (rank1 != rank2)) // added or moved
                    {
                        changedRank.Add(oldFilterParams, 
                            new object[] { rank1, rank2, Math.Abs(rank1 - rank2), GetObjectName(oldFilterParams) });

                        if (isEquals) { isEquals = false; }
                    }
                }
            }
            
            // log modifications
            LogMostImportantRankChanges(changedRank, removedOrAdeded, diffItem);

            return isEquals;
        }

        /// <summary>
        /// Removed positions are the old indices of deleted filters still in the old list; added
        /// positions are the new indices of filters absent from the old list.
        /// </summary>
        private static List<int> LogAddedOrRemovedRules(DalsaVioCollectionBase oldSublist, DalsaVioCollectionBase newSublit)
        {
            List<int> removedOrAdded = new List<int>();

            // removed : put to null in the logCategory instance
            foreach (FilterParams op1 in Core.Instance.DeletedLogs)
            {
                FilterParams op1a = GetFilterParams(op1.Identifier, oldSublist);

                if (null != op1a)
                {
                    removedOrAdded.Add(oldSublist.IndexOf(op1a));
                }
            }

            foreach (FilterParams op1 in newSublit)
            {
                if (null == GetFilterParams(op1.Identifier, oldSublist))
                {
                    removedOrAdded.Add(newSublit.IndexOf(op1));
                }
            }

            return removedOrAdded;
        }

        /// <summary>
        /// Returns the first filter with this Identifier, or null. Every element is cast to
        /// FilterParams during enumeration.
        /// </summary>
        private static FilterParams GetFilterParams(Guid guid, DalsaVioCollectionBase filtersParams)
        {
            foreach (FilterParams fp in filtersParams)
            {
                if (fp.Identifier == guid)
                {
                    return fp;
                }
            }

            return null;
        }
	}
}

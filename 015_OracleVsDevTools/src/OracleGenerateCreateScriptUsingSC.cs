/*
 * Turns the nodes selected in a Server Explorer connection into Oracle DDL by running schema
 * compare with the selected objects as the source and no target. Initialize walks the selection
 * and fills m_supportedItems (schema to type to names), m_objsSelectedforGCS (type to schema to
 * names), m_categoryFilters and a separate pluggable database list. Items that cannot be scripted
 * go into the inherited not-supported maps. GenerateCreateOrUpdateScript runs one compare per
 * schema and then records each selected name the compare did not script as not found. Pluggable
 * databases bypass schema compare and are scripted by GenerateScriptForNotSCSupportedObjects, so
 * Initialize must run before either generator.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EnvDTE;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX2;
using Oracle.VsDevTools.SchemaCompare;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Create-script variant of the schema-compare script base. The maps below are only ever added
    /// to, never cleared, so every later call sees what the node walk gathered.
    /// </summary>
    internal class OracleGenerateCreateScriptUsingSC : OracleGenerateScriptUsingSC
    {
        #region Fields

        /// <summary>
        /// Connection whose SelectedNodes drive the node walk and whose Connection service provider
        /// yields the OracleProviderConnectionSupport that each step looks up.
        /// </summary>
        private IVsDataExplorerConnection m_dataExpConn;
        /// <summary>
        /// Shared by every per-schema compare run. Each run overwrites its left-model context and
        /// comparison options, and CancelOperation signals cancellation through it.
        /// </summary>
        private OracleScDbProcessingContext m_processingContext;
        /// <summary>
        /// Schema name to object type to selected names. A null name list is what a category
        /// selection stores for a type. GenerateCreateOrUpdateScript runs one compare per outer
        /// key.
        /// </summary>
        private Dictionary<string, Dictionary<OracleScObjectType, List<string>>> m_supportedItems;
        /// <summary>
        /// Filter text per object type, taken from an enabled category filter with non-blank text.
        /// The same map is handed to every schema's population context.
        /// </summary>
        private Dictionary<OracleScObjectType, string> m_categoryFilters;
        /// <summary>
        /// Same selections keyed the other way, type to schema to names. After each compare run,
        /// the names the user picked are checked against what the script generator reported.
        /// </summary>
        private Dictionary<OracleScObjectType, Dictionary<string, List<string>>> m_objsSelectedforGCS;
        /// <summary>
        /// Pairs of item kind and name that are scripted outside schema compare. Only "PluggableDB"
        /// items are added here and handled later.
        /// </summary>
        private List<Tuple<string, string>> m_SupportedItemsSchemaAgnostic;
        #endregion

        #region CTOR

        /// <summary>
        /// Only allocates state and formats the two cancel prompts. No explorer node is read until
        /// Initialize.
        /// </summary>
        internal OracleGenerateCreateScriptUsingSC(string strDialogTitle,
            string strDialogDescription, IVsDataExplorerConnection dec,string specificFolderName)
            : base(strDialogTitle, strDialogDescription, specificFolderName)
        {
            m_dataExpConn = dec;
            m_processingContext = new OracleScDbProcessingContext();
            m_supportedItems = new Dictionary<string, Dictionary<OracleScObjectType, List<string>>>();
            m_categoryFilters = new Dictionary<OracleScObjectType, string>();
            // The resource text is a format template. Each cancel question fills its placeholder
            // with a job name: one for plain script generation and one for generation into a
            // project.
            String msg = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionCancelQuestion);
            // Workaround to build a message with the parameter
            m_strCancelGCSQuestion = String.Format(msg, OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptJobName));
            m_strCancelGCSToProjQuestion = String.Format(msg, OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptToProjectJobName));
            m_objsSelectedforGCS = new Dictionary<OracleScObjectType, Dictionary<string, List<string>>>();
            m_SupportedItemsSchemaAgnostic = new List<Tuple<string, string>>();
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Fixed at true for this class, whatever was selected.
        /// </summary>
        internal override bool OpenDeployScript
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Walks the current selection into the maps and reports whether anything can be scripted.
        /// It returns false only when both m_supportedItems and the pluggable database list are
        /// empty.
        /// </summary>
        protected override bool Initialize()
        {
            OracleProviderConnectionSupport dcs = ((IServiceProvider)m_dataExpConn.Connection).GetService(
               typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            GetDataForSelectedNodesSupportedBySC(dcs, m_supportedItems, m_categoryFilters);
            // Atleast 1 node should be supported by SC to enable this functionality.
            return AreAnyItemsSupported();
        }

        internal override GenerateScriptResult GenerateCreateOrUpdateScript(
            OracleScComparisonDirectionDisplay diffDirection,
            List<KeyValuePair<IOracleScObject, string>> sqls,
            ref string strSqlScript)
        {
            // Cleared first so the ref output is empty when the method returns early with
            // SelectedObjsNotSupported.
            strSqlScript = string.Empty;
            OracleProviderConnectionSupport dcs = ((IServiceProvider)m_dataExpConn.Connection).GetService(
                           typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            // One connection context, built for the default schema, is shared by every schema's
            // run. Its default schema name decides which not-supported map a rejected object lands
            // in.
            OracleUILConnCtx connCtx = dcs.GetOracleUILConnectionCtx(dcs.UILConnection.DefaultSchemaName);
            // make sure atleast one supported item was selected.
            if (!AreAnyItemsSupported())
            {
                // The check also passes when only pluggable databases were gathered. In that case
                // m_supportedItems is empty, the loop adds nothing, and an empty script is
                // returned as Succeeded.
                return GenerateScriptResult.SelectedObjsNotSupported;
            }

            // Generate the SQL Script
            StringBuilder sb = new StringBuilder();
            // Each schema's result is appended followed by a line break. The order of schema
            // sections follows the dictionary's enumeration order, and sqls accumulates statements
            // from every run.
            foreach (KeyValuePair<string, Dictionary<OracleScObjectType, List<string>>> kvpSchema in m_supportedItems)
            {
                sb.AppendLine(RunSchemaCompareToGenerateSqls(m_processingContext,
                    dcs.ProviderObject as DbConnection, connCtx, kvpSchema, m_categoryFilters,sqls));
            }
            strSqlScript = sb.ToString();
            return GenerateScriptResult.Succeeded;
        }

        /// <summary>
        /// Runs a one-sided compare for a single schema. It populates a source model with the
        /// selected objects, compares it against no target, generates the script, then marks
        /// selected names absent from the generator's listing as not found. It returns the script
        /// text and fills sqls and the not-supported maps as side effects.
        /// </summary>
        private string RunSchemaCompareToGenerateSqls(
            OracleScDbProcessingContext processingContext,
            DbConnection dbConn,OracleUILConnCtx connCtx,
            KeyValuePair<string, Dictionary<OracleScObjectType, List<string>>> kvpSchema,
            Dictionary<OracleScObjectType, string> categoryFilters,
            List<KeyValuePair<IOracleScObject, string>> sqls)
        {
            // The schema name is the dictionary key, so each population context is scoped to one
            // schema.
            OracleScDbPopulationProcessingContextGCS leftModelPopulationContext = new OracleScDbPopulationProcessingContextGCS(dbConn, kvpSchema.Key);
            leftModelPopulationContext.ObjectsToPopulate = kvpSchema;
            leftModelPopulationContext.CategoryFilters = categoryFilters;
            processingContext.LeftModelPopulationContext = leftModelPopulationContext;
            // Options are cloned so that the narrowing on the next line changes only this run and
            // leaves CurrentOptions untouched for later runs.
            processingContext.ComparisonOptions = (OracleScComparisonOptions)OracleScComparisonOptions.CurrentOptions.Clone();
            // Narrows the object-model state to the types selected for this schema, using the
            // database version known to the population context.
            OracleScSqlGeneratorUtilsGCS.ModifyComparisonOptionsToReflectSelObjectTypes(processingContext.ComparisonOptions.ObjectModelState, kvpSchema.Value.Keys, leftModelPopulationContext.DbVersion);

            OracleScGenericPopulationAlgorithmGCS popAlgo = new OracleScGenericPopulationAlgorithmGCS();
            // The builder and the algorithm reference each other: the builder receives the
            // algorithm and is then assigned to it.
            popAlgo.PopulatorBuilder = new OracleScObjectDbPopulatorBuilder(processingContext, popAlgo);

            // Populate the left model.

            processingContext.CurrentProcessingOperation = OracleScProcessingOperation.PopulateLeftModel;

            // This is the same connection that was passed in, read back through the context.
            DbConnection SMConn = processingContext.LeftModelPopulationContext.Connection;

            // The connection is opened only when it is not already open, and this method does not
            // close it afterwards.
            if (SMConn.State != ConnectionState.Open)
            {
                SMConn.Open();
            }

            // The narrowed state from the cloned options drives both population and comparison.
            OracleScObjectEntityState sourceModelState = processingContext.ComparisonOptions.ObjectModelState;
            OracleScObjectModel sourceModel = new OracleScObjectModel();

            // Population starts from a list holding only the new, empty root model, whose
            // sub-objects the populator fills.
            List<IOracleScObject> rootSourceModelObj = new List<IOracleScObject>();
            rootSourceModelObj.Add(sourceModel);

            leftModelPopulationContext.SourceModel = sourceModel;

            // AllData requests full population of the root's sub-objects under the narrowed model
            // state.
            popAlgo.PopulateSubObjects(rootSourceModelObj, OracleScPopulationAlgorithmRequestType.AllData, sourceModelState);

            // Difference Calculation.
            OracleScObjectTypeBasedRecursiveComparisonAlgorithm odcRecursiveComparison =
                    new OracleScObjectTypeBasedRecursiveComparisonAlgorithm();
            odcRecursiveComparison.ObjectComparerBuilder =
                    new OracleScObjectGenericRecursiveComparerBuilder(processingContext, odcRecursiveComparison);

            // The comparer is chosen by the root model's own object type, so comparison starts at
            // the top of the object tree.
            OracleScObjectComparer odc = odcRecursiveComparison.ObjectComparerBuilder.GetComparer(sourceModel.ObjectType);
            // The target argument is null, so the difference is computed from the source model
            // alone.
            OracleScBaseDifference difference = odc.CompareObjects(sourceModel, null, processingContext.ComparisonOptions.ObjectModelState);

            // The generator is bound to the schema the population context treats as active.
            OracleScUpdateScriptGenerator scriptGen = new OracleScUpdateScriptGenerator(processingContext.LeftModelPopulationContext.ActiveSchema, string.Empty);
            List<SchemaCompare.UserInterface.SchemaCompareObjectTypes> objTypesNotHandled = new List<SchemaCompare.UserInterface.SchemaCompareObjectTypes>();
            // The generator fills this with the names it scripted per type. The selection check
            // below uses it as the reference listing.
            Dictionary<OracleScObjectType, List<string>> objListing = new Dictionary<OracleScObjectType, List<string>>();
            string strDBRef = kvpSchema.Key;
            string strDefaultSchema = connCtx.UILConn.DefaultSchemaName;
            // Both inherited not-supported maps are passed so the generator records its own
            // rejections. sqls receives the per-object statements and the returned text is the
            // script for this schema.
            string sqlScript = scriptGen.GenerateComprehensiveUpdateScript(difference, OracleScComparisonDirectionDisplay.SourceToTarget, connCtx.UILConn, null, objTypesNotHandled,sqls, strDBRef, strDefaultSchema, m_objNotSupprtedForGCSForNonConnSchema, m_objNotSupprtedForGCSForConnSchema, objListing, true);
            // Reconciles the selection with the output. Each name picked for this schema that is
            // missing from objListing for its type is recorded as ObjectNotFound. Example: Tables
            // selected as EMP and DEPT with objListing holding only EMP means DEPT is reported.
            foreach (OracleScObjectType objType in m_objsSelectedforGCS.Keys)
            {
                Dictionary<string, List<string>> objsscListingForType = m_objsSelectedforGCS[objType];
                if (objsscListingForType.ContainsKey(strDBRef))
                {
                    List<string> sccheckObjsListforSchema = objsscListingForType[strDBRef];
                    List<string> SCGenObjsListforSchema = null;
                    if (objListing.ContainsKey(objType))
                        SCGenObjsListforSchema = objListing[objType];
                    // An absent entry for the type means no selected name of that type was
                    // scripted.
                    if ((SCGenObjsListforSchema != null))
                    {
                        foreach (string objName in sccheckObjsListforSchema)
                        {
                            if (!SCGenObjsListforSchema.Contains(objName))
                            {
                                // Object was selected but not found in the SC listing.
                                AddNotSupportedObjectsToList(strDBRef, strDefaultSchema, m_objNotSupprtedForGCSForNonConnSchema, m_objNotSupprtedForGCSForConnSchema, objType, objName, OracleScNonSupportedGCSObjMsg.ObjectNotFound);
                            }
                        }
                    }
                    else
                    {
                        // Object selected but SC listing is empty. So all 
                        // selected objects were not found.
                        foreach (string objName in sccheckObjsListforSchema)
                        {
                            AddNotSupportedObjectsToList(strDBRef, strDefaultSchema, m_objNotSupprtedForGCSForNonConnSchema, m_objNotSupprtedForGCSForConnSchema, objType, objName, OracleScNonSupportedGCSObjMsg.ObjectNotFound);
                        }
                    }
                }
            }
            return sqlScript;
        }
        #endregion


        #region Private methods

        /// <summary>
        /// Classifies one explorer node. A supported single object is filed under its schema and
        /// first mapped type. A supported category records its types with null lists, its child
        /// names and its filter. Pluggable database nodes are queued for separate scripting, and
        /// anything else goes to the not-supported maps. A null node is ignored.
        /// </summary>
        private void GetDataForNodeSupportedBySC(IVsDataExplorerNode en,
            OracleProviderConnectionSupport cs,
            Dictionary<string, Dictionary<OracleScObjectType, List<string>>> supportedItems,
            Dictionary<OracleScObjectType, string> categoryFilters)
        {
            OracleConnectionPersistentData conn = cs.ConnectionPersistentData;
            OracleCategoryFilter filter = null;
            bool bUseAdmin = cs.UILConnection.IsAdminConn;
            string strDefaultSchema = cs.UILConnection.DefaultSchemaName;
            // Read only in the all-schemas case without admin rights, where the default schema
            // receives the category only if it is among the included schemas.
            bool defalutSchemaInList = cs.UILConnection.IncludeSchemaNames.Contains(strDefaultSchema);
            // The single-object branch refreshes the node only when exactly one node is selected.
            // With several nodes selected, that refresh is skipped.
            bool isMultipleSelection = m_dataExpConn.SelectedNodes.Count == 1 ? false : true; 
            // In case of plugable db objects this will contain pdb name.
            string schemaName = string.Empty;
            List<OracleScObjectType> objTypes = new List<OracleScObjectType>();
            if (en != null)
            {
                OracleDisplayedObjectTypeInfo dispObjInfo = OracleDisplayedObjectTypeInfo.GetTypeInfo(en);
                bool bIsCategory = dispObjInfo.IsCategory;
                bool isSupported = dispObjInfo.IsGCSSupported;
                string objName = dispObjInfo.Name;
                OracleScNonSupportedGCSObjMsg objNotSupportedMsg = dispObjInfo.NotSupportedMessageCode;
                // Only category nodes carry a filter. It is looked up by the node's filter key and
                // stays null when the connection holds none under that key.
                if (dispObjInfo.IsCategory)
                {
                    if (conn.CategoryFiltersDictionary.ContainsKey(dispObjInfo.CategoryFilter))
                    {
                        filter = conn.CategoryFiltersDictionary[dispObjInfo.CategoryFilter];
                    }
                }
                objTypes = dispObjInfo.GetTypes(en);
                // Schema-compare handling needs both a mapped type and the support flag. Single
                // objects are filed under the first mapped type only.
                if (objTypes.Count > 0 && isSupported)
                {
                    // For a category shown across all schemas this property holds the marker
                    // __ALL_SCHEMAS__ instead of a real schema name.
                    schemaName = en.Object.Properties["Schema"] as string;
                    string objName1 = en.Object.Properties["Name"] as string;
                    if (!bIsCategory)
                    {
                        if (!isMultipleSelection)
                        {
                            // A node flagged IsDiscarded after the refresh is skipped and recorded
                            // nowhere, not even as not supported.
                            en.Refresh();
                            if (en.IsDiscarded)
                            {
                                return;
                            }
                        }
                        Dictionary<OracleScObjectType, List<string>> objTypeDictionaryForSchema = GetObjectTypesListForSchema(supportedItems, schemaName);
                        List<string> objectsList;
                        if (objTypeDictionaryForSchema.ContainsKey(objTypes[0]))
                        {
                            objectsList = objTypeDictionaryForSchema[objTypes[0]];
                        }
                        else
                        {
                            objectsList = new List<string>();
                            objTypeDictionaryForSchema[objTypes[0]] = objectsList;
                        }
                        // The list is null when a category of this type was already recorded for
                        // the schema. The single object is then neither listed nor added to
                        // m_objsSelectedforGCS.
                        if (objectsList != null)
                        {
                            objectsList.Add(objName1);
                            // Also records the name in the reverse map for the not-found check
                            // after the compare.
                            AddObjecttoGCSList(objTypes[0], objName1, schemaName);
                        }
                    }
                    else
                    {
                        // Refreshed to get its current children. An empty category contributes
                        // nothing, not even its filter.
                        en.Refresh();
                        if (en.Children.Count < 1)
                        {
                            return; 
                        }

                        // All-schemas category: with an admin connection the types are recorded
                        // for every included schema; otherwise only for the default schema, and
                        // only if it is included. Example: admin with HR and SCOTT included gives
                        // both schemas a null list for each mapped type.
                        if (schemaName == "__ALL_SCHEMAS__")
                        {
                            if (bUseAdmin)
                            {
                                foreach (string schName in cs.UILConnection.IncludeSchemaNames)
                                {
                                    Dictionary<OracleScObjectType, List<string>> objTypeDictionaryForSchema = GetObjectTypesListForSchema(supportedItems, schName);
                                    if (bUseAdmin)
                                    {
                                        foreach(OracleScObjectType type in objTypes)
                                            objTypeDictionaryForSchema[type] = null;
                                    }
                                }
                            }
                            else
                            {
                                if (defalutSchemaInList != false)
                                {
                                    Dictionary<OracleScObjectType, List<string>> objTypeDictionaryForSchema = GetObjectTypesListForSchema(supportedItems, strDefaultSchema);
                                    foreach (OracleScObjectType type in objTypes)
                                        objTypeDictionaryForSchema[type] = null;
                                }
                            }
                        }
                        else
                        {
                            // A schema-specific category marks every mapped type with a null list.
                            // This replaces any single-object list already stored for that type.
                            Dictionary<OracleScObjectType, List<string>> objTypeDictionaryForSchema = GetObjectTypesListForSchema(supportedItems, schemaName);
                            foreach (OracleScObjectType type in objTypes)
                                objTypeDictionaryForSchema[type] = null;
                        }

                        string strPrevSchema = String.Empty;
                        var objNodes = en.GetChildren(false);
                        string strCurSchema = String.Empty;
                        foreach (IVsDataExplorerNode node in objNodes)
                        {
                            if (!string.Equals(strPrevSchema, strDefaultSchema, StringComparison.InvariantCultureIgnoreCase))
                            {
                                strCurSchema = strPrevSchema;
                            }
                            else
                            {
                                strCurSchema = strDefaultSchema;
                            }

                            // Children are filed under the first mapped type only, even when the
                            // category maps to several types.
                            AddObjecttoGCSList(objTypes[0], node.Object.Name, strCurSchema);
                        }

                        // A filter is stored only when present, enabled and non-blank. It is set
                        // for every mapped type and replaces any earlier filter for that type.
                        if (filter != null && !filter.Disabled)
                        {
                            string filterString = filter.FilterString;
                            if (!String.IsNullOrWhiteSpace(filterString))
                            {
                                foreach (OracleScObjectType type in objTypes)
                                {
                                    categoryFilters[type] = filterString;
                                }
                            }
                        }
                    }
                }
                else if (isSupported)
                {
                    // Special cases: For PDB and Schema-independent objects all we have to do is save the
                    // object name/type to be backup'd at a later time. Currently this scenario exists due to GCS
                    // being deprecated for Oracle 12C
                    switch (objName)
                    {
                        // All pluggable databases: each child is checked and queued individually
                        // by its name.
                        case "PluggableDBs":
                            foreach (IVsDataExplorerNode pdb in en.Children)
                            {
                                PreProcessPluggableDatabaseNode(strDefaultSchema, pdb.Object.Name);
                            }
                            break;
                        // A single pluggable database takes its name from the node's Name
                        // property.
                        case "PluggableDB":
                            {
                                string pdbName = en.Object.Properties["Name"] as string;
                                PreProcessPluggableDatabaseNode(strDefaultSchema, pdbName);
                                break;
                            }
                        default:
                            // Any other supported node with no mapped type is rejected with the
                            // message code from its type info.
                            AddToNotSupoortedObjectsList(en, bIsCategory, strDefaultSchema, objName, objNotSupportedMsg);
                            break;
                    }
                }
                else
                {
                    // Nodes whose type info reports no support are rejected with the message code
                    // it supplies.
                    AddToNotSupoortedObjectsList(en, bIsCategory, strDefaultSchema, objName, objNotSupportedMsg);
                }
            }
        }

        /// <summary>
        /// Get-or-create. It returns the schema's inner map and adds an empty one on first use, so
        /// callers can write types into it directly.
        /// </summary>
        private Dictionary<OracleScObjectType, List<string>> GetObjectTypesListForSchema(Dictionary<string, Dictionary<OracleScObjectType, List<string>>> supportedItems, string strSchemaName)
        {
            Dictionary<OracleScObjectType, List<string>> objTypeDictionaryForSchema = null;
            if (supportedItems.ContainsKey(strSchemaName))
            {
                objTypeDictionaryForSchema = supportedItems[strSchemaName];
            }
            else
            {
                objTypeDictionaryForSchema = new Dictionary<OracleScObjectType, List<string>>();
                supportedItems.Add(strSchemaName, objTypeDictionaryForSchema);
            }
            return objTypeDictionaryForSchema;
        }
        /// <summary>
        /// Forwards the request to the processing context shared by the compare runs.
        /// </summary>
        internal override void CancelOperation()
        {
            m_processingContext.RequestCancellation();
        }

        #region Static methods

        // Gets the name of the category
        public static string GetObjectCategoryName(OracleScObjectType scObjType)
        {
            // Maps an object type to its category label. Types not listed give an empty string.
            // Relational, XML and object kinds of tables share one label, and so do those of
            // views.
            string category = string.Empty;
            switch (scObjType)
            {
                case OracleScObjectType.RelationalTable:
                case OracleScObjectType.XMLTable:
                case OracleScObjectType.ObjectTable:
                    {
                        category = "Tables";
                        break;
                    }
                case OracleScObjectType.RelationalView:
                case OracleScObjectType.XMLView:
                case OracleScObjectType.ObjectView:
                    {
                        category = "Views";
                        break;
                    }
                case OracleScObjectType.Procedure:
                    {
                        category = "Procedures";
                        break;
                    }
                case OracleScObjectType.Function:
                    {
                        category = "Functions";
                        break;
                    }
                case OracleScObjectType.Package:
                    {
                        category = "Packages";
                        break;
                    }
                case OracleScObjectType.Synonym:
                    {
                        category = "Synonyms";
                        break;
                    }
                case OracleScObjectType.Sequence:
                    {
                        category = "Sequences";
                        break;
                    }
                case OracleScObjectType.TableTrigger:
                    {
                        category = "TableTriggers";
                        break;
                    }
                case OracleScObjectType.ViewTrigger:
                    {
                        category = "ViewTriggers";
                        break;
                    }
                case OracleScObjectType.Role:
                    {
                        category = "Roles";
                        break;
                    }
                case OracleScObjectType.User:
                    {
                        category = "Users";
                        break;
                    }
                case OracleScObjectType.Schema:
                    {
                        category = "Schemas";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return category;
        }

        /// <summary>
        /// Records an object as not supported, grouped by type name. Objects of the connected
        /// schema, or with no schema, keep their plain name in the connected-schema map. Others go
        /// to the other map as (SCHEMA).NAME. Example: schema SCOTT while connected as HR with
        /// object EMP gives the key "(SCOTT).EMP".
        /// </summary>
        public static void AddNotSupportedObjectsToList(string strSchema, string strConnSchema,
                                            Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> objNotSupportedNonConSchema,
                                            Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> objNotSupportedConSchema,
                                            string scobjType, string objName, OracleScNonSupportedGCSObjMsg objNotSuppMsg)
        {
            string objTypeName = scobjType;
            string strNotSupportedObjName = objName;
            Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> notSupportedObjList = null;
            // The comparison ignores case, so hr and HR both count as the connected schema.
            if (string.Equals(strSchema, strConnSchema, StringComparison.InvariantCultureIgnoreCase)
                || string.IsNullOrEmpty(strSchema))
            {
                notSupportedObjList = objNotSupportedConSchema;
            }
            else
            {
                notSupportedObjList = objNotSupportedNonConSchema;
                StringBuilder sbSchemaObjName = new StringBuilder();
                sbSchemaObjName.Append("(").Append(strSchema).Append(")").Append(".").Append(objName);
                strNotSupportedObjName = sbSchemaObjName.ToString();
            }
            SortedDictionary<string, OracleScNonSupportedGCSObjMsg> objs = null;
            if (!notSupportedObjList.ContainsKey(objTypeName))
            {
                objs = new SortedDictionary<string, OracleScNonSupportedGCSObjMsg>();
                notSupportedObjList[objTypeName] = objs;
            }
            else
            {
                objs = notSupportedObjList[objTypeName];
            }

            // The first message recorded for a name is kept, and later calls for the same name
            // leave it unchanged.
            if (!objs.ContainsKey(strNotSupportedObjName))
            {
                objs[strNotSupportedObjName] = objNotSuppMsg;
            }
        }



        /// <summary>
        /// Maps a table kind to its object type. RELATIONAL leaves the message as passed in. OBJECT
        /// and every other kind set a not-supported message, and unrecognized kinds are treated as
        /// XML tables.
        /// </summary>
        private void GetTableTypeAndNotSupMsg(string kind, ref OracleScObjectType scObjectType, ref OracleScNonSupportedGCSObjMsg objNotSupportedMsg)
        {
            switch (kind)
            {
                case "RELATIONAL":
                    scObjectType = OracleScObjectType.RelationalTable;
                    break;
                case "OBJECT":
                    scObjectType = OracleScObjectType.ObjectTable;
                    objNotSupportedMsg = OracleScNonSupportedGCSObjMsg.ObjectTable;
                    break;
                default:    // treat as XMLTable
                    scObjectType = OracleScObjectType.XMLTable;
                    objNotSupportedMsg = OracleScNonSupportedGCSObjMsg.XMLTable;
                    break;
            }
            return;
        }

        /// <summary>
        /// Same mapping for views. RELATIONAL keeps the incoming message, OBJECT sets the object
        /// view message, and any other kind becomes an XML view with its message.
        /// </summary>
        private void GetViewTypeAndNotSupMsg(string kind, ref OracleScObjectType scObjectType, ref OracleScNonSupportedGCSObjMsg objNotSuppMsg)
        {
            switch (kind)
            {
                case "RELATIONAL":
                    scObjectType = OracleScObjectType.RelationalView;
                    break;
                case "OBJECT":
                    scObjectType = OracleScObjectType.ObjectView;
                    objNotSuppMsg = OracleScNonSupportedGCSObjMsg.ObjectView;
                    break;
                default:    // treat as XMLView
                    scObjectType = OracleScObjectType.XMLView;
                    objNotSuppMsg = OracleScNonSupportedGCSObjMsg.XMLView;
                    break;
            }
        }
        /// <summary>
        /// Get-or-create on both levels of m_objsSelectedforGCS, then appends the name. Duplicates
        /// are kept, so a name gathered twice is listed twice; the not-supported maps still hold it
        /// once.
        /// </summary>
        private void AddObjecttoGCSList(OracleScObjectType objType, string objName, string schemaName)
        {
            Dictionary<string, List<string>> objsSelectedforGCSForSchema = null;
            List<string> objLstForSchemaForObj = null;
            if (m_objsSelectedforGCS.ContainsKey(objType))
            {
                objsSelectedforGCSForSchema = m_objsSelectedforGCS[objType];
                if (objsSelectedforGCSForSchema.ContainsKey(schemaName))
                {
                    objLstForSchemaForObj = objsSelectedforGCSForSchema[schemaName];
                }
                else
                {
                    objLstForSchemaForObj = new List<string>();
                    objsSelectedforGCSForSchema[schemaName] = objLstForSchemaForObj;
                }
                objLstForSchemaForObj.Add(objName);
            }
            else
            {
                objsSelectedforGCSForSchema = new Dictionary<string, List<string>>();
                objLstForSchemaForObj = new List<string>();
                objLstForSchemaForObj.Add(objName);
                objsSelectedforGCSForSchema.Add(schemaName, objLstForSchemaForObj);
                m_objsSelectedforGCS.Add(objType, objsSelectedforGCSForSchema);
            }
        }
        /// <summary>
        /// Turns every name in ObjectsFailedToAdd into an InternalError entry in the not-supported
        /// maps, split by whether its schema matches the default schema. It does nothing when
        /// ObjectsFailedToAdd is null.
        /// </summary>
        protected override void AddToNotAddedObjectsList()
        {
            if (ObjectsFailedToAdd != null)
            {
                OracleProviderConnectionSupport cs = ((IServiceProvider)m_dataExpConn.Connection).GetService(
                   typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                string strDefaultSchema = cs.UILConnection.DefaultSchemaName;
                foreach (KeyValuePair<string, Dictionary<OracleScObjectType, List<string>>> kvpSchema in ObjectsFailedToAdd)
                {
                    string strCurSchema = kvpSchema.Key;
                    foreach (KeyValuePair<OracleScObjectType, List<string>> item in kvpSchema.Value)
                    {
                        OracleScObjectType objType = item.Key;
                        foreach (string objName in item.Value)
                        {
                            AddNotSupportedObjectsToList(strCurSchema, strDefaultSchema, m_objNotSupprtedForGCSForNonConnSchema, m_objNotSupprtedForGCSForConnSchema, objType, objName, OracleScNonSupportedGCSObjMsg.InternalError);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses how to walk the selection. The first selected connection or Schemas node stops
        /// the scan, and that whole node is gathered instead of the individual selections. A Schema
        /// node does not stop the scan, so a selection of Schema HR plus table EMP reaches the
        /// default branch: HR's children, then EMP.
        /// </summary>
        private void GetDataForSelectedNodesSupportedBySC(OracleProviderConnectionSupport cs,
            Dictionary<string, Dictionary<OracleScObjectType, List<string>>> supportedItems,
            Dictionary<OracleScObjectType, string> categoryFilters)
        {
            string strNodeType = string.Empty;
            bool bContinue = false;
            foreach (IVsDataExplorerNode en in m_dataExpConn.SelectedNodes)
            {
                switch (en.Object.Type.Name)
                {
                    case "OracleConnection":
                        {
                            strNodeType = "OracleConnection";
                            bContinue = true;
                            break;
                        }
                    case "Schema":
                        {
                            strNodeType = "Schema";
                            break;
                        }
                    case "Schemas":
                        {
                            strNodeType = "Schemas";
                            bContinue = true;
                            break;
                        }
                    default:
                        break;
                }
                if (bContinue) break;
            }
            switch (strNodeType)
            {
                case "OracleConnection":
                    {
                        GatherDataFromConnectionNode(cs, supportedItems, categoryFilters);
                        break;
                    }
                case "Schemas":
                    {
                        GatherDataFormSchemasNode(cs, supportedItems, categoryFilters);
                        break;
                    }
                default:
                    {
                        foreach (IVsDataExplorerNode en in m_dataExpConn.SelectedNodes)
                        {
                            if (en.Object.Type.Name.Equals("Schema", StringComparison.OrdinalIgnoreCase))
                            {
                                GetDataForCategories(en, cs, supportedItems, categoryFilters);
                            }
                            else
                                GetDataForNodeSupportedBySC(en, cs, supportedItems, categoryFilters);
                        }
                        break;
                    }
            }

        }

        /// <summary>
        /// Collects from the connection node's children. In the Schemas view, a child of type
        /// Schemas is expanded through GatherDataFormSchemasNode and every other child is
        /// classified directly. In other views each child is classified directly.
        /// </summary>
        private void GatherDataFromConnectionNode(OracleProviderConnectionSupport cs, 
            Dictionary<string, Dictionary<OracleScObjectType, List<string>>> supportedItems,
            Dictionary<OracleScObjectType, string> categoryFilters)
        {
            // User selected the connection, Get all child nodes from the connection and generate specific object list.
            if (cs.DataViewHierarchy.CurrentView.Name == "Schemas")
            {
                // along with Schemas Object Types all Node Types are possible.
                foreach (IVsDataExplorerNode schemaNode in cs.ExplorerConnection.ConnectionNode.Children)
                {
                    if (schemaNode.Object.Type.Name == "Schemas")
                    {
                        GatherDataFormSchemasNode(cs, supportedItems, categoryFilters);
                    }
                    else
                    {
                        GetDataForNodeSupportedBySC(schemaNode, cs, supportedItems, categoryFilters);
                    }
                }
            }
            else
            {
                foreach (IVsDataExplorerNode schemaNode in cs.ExplorerConnection.ConnectionNode.Children)
                {
                    GetDataForNodeSupportedBySC(schemaNode, cs, supportedItems, categoryFilters);
                }
            }
        }

        private void GatherDataFormSchemasNode(OracleProviderConnectionSupport cs,
            Dictionary<string, Dictionary<OracleScObjectType, List<string>>> supportedItems,
            Dictionary<OracleScObjectType, string> categoryFilters)
        {
            // Requires a Schemas child under the connection node, because First throws
            // InvalidOperationException when none exists.
            IVsDataExplorerNode schemasNode = cs.ExplorerConnection.ConnectionNode.Children.Where(node =>
                 string.Equals(node.Object.Type.Name, "Schemas")).First();
            foreach (IVsDataExplorerNode schemaNode in schemasNode.Children)
            {
                GetDataForCategories(schemaNode, cs, supportedItems, categoryFilters);
            }
        }

        /// <summary>
        /// Classifies each child of the given schema node with the same single-node routine.
        /// </summary>
        private void GetDataForCategories(IVsDataExplorerNode schemaNode, OracleProviderConnectionSupport cs, 
            Dictionary<string, Dictionary<OracleScObjectType, List<string>>> supportedItems,
            Dictionary<OracleScObjectType, string> categoryFilters)
        {
            foreach (IVsDataExplorerNode catgNode in schemaNode.Children)
            {
            GetDataForNodeSupportedBySC(catgNode, cs, supportedItems, categoryFilters);
            }
        }

        #endregion

        /// <summary>
        /// Adds object type and name to the specified notsupported object list, if not already added.
        /// </summary>
        /// <param name="strCurSchema">Schema which owns the object.</param>
        /// <param name="strConSchema">Connected schema.</param>
        /// <param name="objNotSupportedNonConSchema">Not supported objects list for non connected schemas.</param>
        /// <param name="objNotSupportedConSchema">Not supported objects list for connected schema.</param>
        /// <param name="objType">Object type.</param>
        /// <param name="objName">Object name.</param>
        /// <param name="oracleScNonSupportedGCSObjMsg">Message identifier for objects not supported
        ///                                             by Generate Create Script.</param>
        internal static void AddNotSupportedObjectsToList(string strCurSchema, string strConSchema,
                Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> objNotSupportedNonConSchema, 
                Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> objNotSupportedConSchema,
                OracleScObjectType objType, string objName, OracleScNonSupportedGCSObjMsg oracleScNonSupportedGCSObjMsg)
        {
            // The enum is first converted to its category label, so every type without a label is
            // filed under the empty string key.
            AddNotSupportedObjectsToList(strCurSchema, strConSchema, objNotSupportedNonConSchema, 
                objNotSupportedConSchema, GetObjectCategoryName(objType), objName, oracleScNonSupportedGCSObjMsg);
        }

        #endregion

        /// <summary>
        /// Scripts the queued pluggable databases through a connection context for the default
        /// schema. It returns the per-object scripts together with their concatenated text.
        /// </summary>
        internal Tuple<List<Tuple<IOracleScriptableObject, string>>, string> GenerateScriptForNotSCSupportedObjects()
        {
            OracleProviderConnectionSupport cs = ((IServiceProvider)m_dataExpConn.Connection).GetService(
               typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx(cs.UILConnection.DefaultSchemaName);
            return (GenerateScriptForNotSCSupportedObjects(m_SupportedItemsSchemaAgnostic, connCtx));
        }

        /// <summary>
        /// The schema is left empty for categories, for the __ALL_SCHEMAS__ marker and when no
        /// Schema property exists. Such objects are filed under the connected-schema map with their
        /// plain name.
        /// </summary>
        private void AddToNotSupoortedObjectsList(IVsDataExplorerNode en, bool bIsCategory, 
            string strConnSchema, string strObjTypeName, OracleScNonSupportedGCSObjMsg objNotSupportedMsg)
        {
            string schemaName = (en.Object.Properties.ContainsKey("Schema") &&
                !object.Equals(en.Object.Properties["Schema"], "__ALL_SCHEMAS__")
                && !bIsCategory) ? en.Object.Properties["Schema"] as string : string.Empty;

            string objName = en.Object.Properties["Name"] as string;
            en.Refresh();
            AddNotSupportedObjectsToList(schemaName, strConnSchema, m_objNotSupprtedForGCSForNonConnSchema,
            m_objNotSupprtedForGCSForConnSchema, strObjTypeName, objName, objNotSupportedMsg);
        }
        /// <summary>
        /// System pluggable databases, as OracleProviderUtilities decides, are rejected as
        /// ObjectNotSupported under the connected-schema map. All others are queued for separate
        /// scripting.
        /// </summary>
        private void PreProcessPluggableDatabaseNode(string connectedSchemaName, string pdbName)
        {
            if (!OracleProviderUtilities.IsSystemPDB(pdbName))
            {
                // Temporary Hack to implement Schema-Independent object backup. Since GCS is deprecated for 
                // Oracle 12C, we will use the connection string and saved PDB name to query the dictionary for creation information
                // in OracleArchiveBackup.cs
                m_SupportedItemsSchemaAgnostic.Add(new Tuple<string, string>("PluggableDB", pdbName));
            }
            else
            {
                AddNotSupportedObjectsToList(string.Empty, connectedSchemaName,
                    m_objNotSupprtedForGCSForNonConnSchema, m_objNotSupprtedForGCSForConnSchema, "PluggableDB", pdbName,
                    OracleScNonSupportedGCSObjMsg.ObjectNotSupported);
            }
        }
        /// <summary>
        /// Each queued item that yields a non-empty script is appended as a line break, header
        /// comment, line break and script, and is added to the listing. Items whose script is empty
        /// appear in neither.
        /// </summary>
        private static Tuple<List<Tuple<IOracleScriptableObject, string>>, string> GenerateScriptForNotSCSupportedObjects(List<Tuple<string, string>> m_SupportedItemsSchemaAgnostic, OracleUILConnCtx connCtx)
        {
            StringBuilder scriptBuilder = new StringBuilder();
            List<Tuple<IOracleScriptableObject, string>> scripts = new List<Tuple<IOracleScriptableObject, string>>();

            foreach (Tuple<string, string> workitem in m_SupportedItemsSchemaAgnostic)
            {
                var script = GenerateCreateScriptForNonSchemaObject(workitem, connCtx);
                if (!string.IsNullOrEmpty(script))
                {
                    scriptBuilder.Append("\r\n");
                    scriptBuilder.Append(GetHeaderComment(workitem));
                    scriptBuilder.Append("\r\n");
                    scriptBuilder.Append(script);
                    UpdateGeneratedSQLListing(scripts, workitem, script);
                }
            }

            return new Tuple<List<Tuple<IOracleScriptableObject, string>>, string>(scripts, scriptBuilder.ToString());
        }

        /// <summary>
        /// Header text is produced only for PluggableDB items; other kinds give an empty header.
        /// </summary>
        private static string GetHeaderComment(Tuple<string, string> workitem)
        {
            var comment = string.Empty;

            if (workitem.Item1 == "PluggableDB")
            { 
               comment = OracleProviderUtilities.GetHeaderCommentContents(workitem.Item1, workitem.Item2);
            }
            return comment;
        }

        /// <summary>
        /// Update the List of succeessfully scripted out objects.  This listing is used in
        /// OracleArchiveBackup to filter out objects done through GCS vs. ones that are generated
        /// by a different means
        /// </summary>
        private static List<Tuple<IOracleScriptableObject, string>> UpdateGeneratedSQLListing(List<Tuple<IOracleScriptableObject, string>> scriptedObjectListing, Tuple<string, string> workitem, string script)
        {
            // Only PluggableDB items are listed, and the same list instance is returned to the
            // caller.
            if (workitem.Item1 == "PluggableDB")
            {
                var pluggableDB = new OracleScriptableObject("PluggableDB", workitem.Item2);
                scriptedObjectListing.Add(new Tuple<IOracleScriptableObject, string>(pluggableDB, script));
            }
            return scriptedObjectListing;
        }

        /// <summary>
        /// Fetches the named pluggable database from the connection context and asks it for its
        /// create statement. Unknown kinds give an empty string, which the caller skips.
        /// </summary>
        private static string GenerateCreateScriptForNonSchemaObject(Tuple<string, string> objectInfo, OracleUILConnCtx connection)
        {
            string script = string.Empty;

            switch (objectInfo.Item1)
            {
                case "PluggableDB":
                    {
                        PluggableDB pluggableDB = connection.GetPluggableDB(objectInfo.Item2);
                        script = pluggableDB.GetCreateSQL("*******");
                    }
                    break;
                default:
                    break;
            }
            return script;
        }
        /// <summary>
        /// True when at least one schema entry or schema-agnostic item was gathered. Both
        /// Initialize and GenerateCreateOrUpdateScript rely on this test.
        /// </summary>
        bool AreAnyItemsSupported()
        {
            return m_supportedItems.Count > 0 || m_SupportedItemsSchemaAgnostic.Count > 0 ;
        }

    }
}

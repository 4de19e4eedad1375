/*
 * Supplies the Oracle DDEX provider pieces that sit behind Visual Studio's data tools. They prune
 * a multi-selection before deletion, turn stored-procedure and function identifiers into
 * restriction values, enumerate the root server object, and build DSRef trees that describe
 * selected database objects. OracleObjectsDSRefBuilder finds or creates a data-source root node
 * that matches the connection's display string and provider GUID. It then recursively appends
 * object nodes described by nested DictionaryEntry parameter arrays. The synonym, object-type and
 * category builders first rewrite those parameter arrays in place, setting the resolved type and
 * the precise-type property, and then hand off to a base AppendToDSRef. Every builder reads
 * metadata through the Connection inherited from the DDEX base classes and its
 * OracleConnectionSupport UIL context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Data.Common;
using System.Data;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Interop;

using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Batch-job item list for deletion that drops selected nodes whose parent is also selected, so
    /// each subtree is deleted once through its top selected node.
    /// </summary>
    internal class OracleBuildJobItemsToDelete : OracleBuildJobItemsJobItem
    {
        // Constructors
        public OracleBuildJobItemsToDelete(OracleSEMultipleSelectionBatchJob batchJob)
            : base(batchJob)
        {
        }

        // Methods
        protected override void RemoveNodeDuplicates()
        {
            // Works on the parent batch job's item ids and replaces that array at the end, so the
            // job must already hold its selection here.
            int[] ids = m_vParentBatchJob.m_vItemIds;
            int count = ids.Length;
            // With zero or one id no node can have a selected parent, so the array is left
            // untouched.
            if (count <= 1) { return; }
            // A sorted copy is used only for BinarySearch lookups. The loop walks the original
            // array, so survivors keep their selection order.
            int[] temp = (int[])(ids.Clone());
            Array.Sort<int>(temp);
            List<int> items = new List<int>(count);
            int id;
            int pid;
            for (int i = 0; i < count; i++)
            {
                id = ids[i];
                // The hierarchy accessor's object-type string picks how far up to look for the
                // node that decides whether this item is redundant.
                switch (m_vParentBatchJob.m_vHierarchyAccessor.GetObjectType(id))
                {
                    // can't have two nodes with same itemid in node collection.  
                    // Need to remove child trigger node if parent node is selected.
                    case "TableTrigger":
                    case "ViewTrigger":
                        // The second parent lookup climbs one more level, so for triggers the
                        // check uses the grandparent's id rather than the immediate parent.
                        pid = (int)m_vParentBatchJob.m_vHierarchyAccessor.GetProperty(id, (int)__VSHPROPID.VSHPROPID_Parent);
                        pid = (int)m_vParentBatchJob.m_vHierarchyAccessor.GetProperty(pid, (int)__VSHPROPID.VSHPROPID_Parent);
                        break;
                    default:
                        // Every other node type is checked against its immediate parent only. A
                        // selected grandchild of a selected node is kept unless its direct parent
                        // is also selected.
                        pid = (int)m_vParentBatchJob.m_vHierarchyAccessor.GetProperty(id, (int)__VSHPROPID.VSHPROPID_Parent);
                        break;
                }

                // An item is kept when it has no parent (VSITEMID_NIL) or its parent is not in the
                // selection. Example: with ids {5, 9}, where 9's parent is 5, the search for 5
                // succeeds, so 9 is dropped and the result is {5}.
                if (pid == unchecked((int)Microsoft.VisualStudio.VSConstants.VSITEMID_NIL) || (Array.BinarySearch<int>(temp, pid) < 0))
                {
                    items.Add(id);
                }
            }
            int[] ids2 = new int[items.Count];
            items.CopyTo(ids2);
            // The filtered array is sized exactly to the survivors and replaces the job's ids for
            // later steps.
            m_vParentBatchJob.m_vItemIds = ids2;
        }
    }
}


/************************************************************************************/
/*****                              OracleObjectRestrictionMapper                          *****/
/************************************************************************************/
namespace Oracle.VsDevTools.DDEX
{
    using Microsoft.VisualStudio.Data;




    /// <summary>
    /// Restriction mapper that unpacks a single packed identifier value into separate restriction
    /// parts for procedure and function concepts. It passes all other concepts through unchanged.
    /// </summary>
    internal class OracleObjectRestrictionMapper : DataObjectRestrictionMapper
    {
        public OracleObjectRestrictionMapper()
            : base()
        {
        }
        /// <summary>
        /// Returns the restriction value at position index. For the five procedure and function
        /// concepts, it derives that value by splitting values[0] rather than reading
        /// values[index].
        /// </summary>
        public override object/*!*/ MapValuesToRestriction(string/*!*/ conceptName, int index, object[]/*!*/ values)
        {
            // Concept names are matched case-insensitively under the invariant culture. Any other
            // concept falls through to the plain values[index] lookup at the end.
            if (String.Compare(conceptName, "StoredProcedure", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                String.Compare(conceptName, "StoredProcedureParameter", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                String.Compare(conceptName, "ScalarFunction", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                String.Compare(conceptName, "ScalarFunctionParameter", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                String.Compare(conceptName, "StoredProcedureColumn", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                // Placeholder values returned by position when the identifier cannot be split into
                // three parts. Index 0 gets the package placeholder, 1 gets overload 0 and 2 gets
                // the method placeholder.
                const string magicKey = "_DDEX_PROVIDER_DUMMY_";
                const string magicPackage = magicKey + "PACKAGE_";
                const uint magicOverload = 0U;
                const string magicMethod = magicKey + "METHOD_";
                // Only the first value is parsed, whatever index is asked for. A null or
                // non-string first value yields null for every index.
                string vVal = values[0] as string;
                if (vVal == null)
                {
                    return null;
                }

                // Identifier quoting is removed before splitting so that quote characters do not
                // end up inside the parts.
                vVal = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(vVal);

                // Here we are going to assume that the value is a string that is pieces of info separated by '#'
                string[] vValParts = vVal.Split('#');
                // Fewer than three '#' parts means the value is not in the packed form, so a
                // two-part Owner.Name form is tried next.
                if (vValParts.Length < 3)
                {
                    // Here we are going to try to split using "Owner.Name"
                    string[] vValDotParts = vVal.Split('.');
                    // The dotted form is accepted only while the Add Function Import dialog is
                    // active. For example, "HR.GET_EMP" becomes {"HR", "0", "GET_EMP"}, which puts
                    // an overload of 0 in the middle.
                    if (2 == vValDotParts.Length
                        &&
                        OracleProviderUtilities.IsInAddFunctionImportDialog()
                       )
                    {
                        vValParts = new string[3] { vValDotParts[0], "0", vValDotParts[1] };
                    }
                }

                // Still fewer than three parts means neither form matched. The placeholders are
                // returned, and any index beyond 2 maps to null.
                if (vValParts.Length < 3)
                {
                    // Help out DDEX Provider
                    switch (index)
                    {
                        case 0:
                            return magicPackage;
                        case 1:
                            return magicOverload;
                        case 2:
                            return magicMethod;
                        default:
                            return null;
                    }
                }
                // Position 1 is the overload and is returned as a UInt32. For "HR#2#GET_EMP",
                // index 1 yields 2u, index 0 yields "HR" and index 2 yields "GET_EMP". A
                // non-numeric middle part makes UInt32.Parse throw FormatException.
                if (index == 1)
                {
                    return UInt32.Parse(vValParts[index]);
                }
                return vValParts[index];
            }
            // Concepts outside the procedure and function set use the caller's value at the same
            // position without change.
            return values[index];
        }
    }
}


/************************************************************************************/
/*****                              OracleObjectEnumerator                          *****/
/************************************************************************************/
namespace Oracle.VsDevTools.DDEX
{
    using Microsoft.VisualStudio.Data;
    using System.Data.Common;

    /// <summary>
    /// Object enumerator that answers only the root-object request by returning one row that
    /// describes the connected server.
    /// </summary>
    internal class OracleObjectEnumerator : DataObjectEnumerator
    {
        public OracleObjectEnumerator()
            : base()
        {
        }
        /// <summary>
        /// Handles only an empty type name. It returns a single-row reader with SERVER, INSTANCE,
        /// VERSION and DATA_SOURCE columns. The provider connection stays locked while it runs and
        /// is unlocked in the finally block on every exit path.
        /// </summary>
        public override DataReader EnumerateObjects(string typeName, object[] items, object[] restrictions, string sort, object[] parameters)
        {
            // Obtain the locked provider connection
            DbConnection vConn = Connection.GetLockedProviderObject() as DbConnection;
            // The try block pairs with the locked provider object obtained just above, so the lock
            // is released even when the query or the type check throws.
            try
            {
                // The connection support is used only for its connection string, which supplies
                // the DATA_SOURCE column.
                OracleConnectionSupport vSupport = Connection.ConnectionSupport as OracleConnectionSupport;
                DbCommand vCmd = null;
                // The comparison is ordinal in effect against an empty string. A null typeName
                // compares unequal and so reaches the ArgumentOutOfRangeException below.
                if (String.Compare(typeName, String.Empty, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    vCmd = vConn.CreateCommand();
                    vCmd.CommandText = "SELECT GLOBAL_NAME AS SERVER FROM GLOBAL_NAME";

                    // Runs the query through the shared UIL helper rather than calling the command
                    // directly.
                    DbDataReader vReader = OracleUILHelper.ExecuteReader(vCmd);

                    DataTable vRetTable = new DataTable();
                    vRetTable.Locale = System.Globalization.CultureInfo.CurrentCulture;
                    // Advances to the first row before the columns are read. The query's single
                    // result column is aliased SERVER, which is what the indexer below reads.
                    vReader.Read();
                    vRetTable.Columns.Add("SERVER", typeof(String));
                    vRetTable.Columns.Add("INSTANCE", typeof(String));
                    vRetTable.Columns.Add("VERSION", typeof(String));
                    vRetTable.Columns.Add("DATA_SOURCE", typeof(String));
                    OracleConnectionProperties properties = new OracleConnectionProperties(vSupport.ConnectionString);
                    // The global name fills both SERVER and INSTANCE. VERSION comes from the
                    // connection's ServerVersion, and DATA_SOURCE comes from the parsed connection
                    // string.
                    vRetTable.Rows.Add(new Object[] { vReader["SERVER"], vReader["SERVER"], vConn.ServerVersion, properties.DataSource });
                    // The returned reader wraps the in-memory table. The source DataTable and
                    // DbDataReader are disposed once the row has been copied into it.
                    AdoDotNetDataTableReader vRetValue = new AdoDotNetDataTableReader(vRetTable);
                    vRetTable.Dispose();
                    vReader.Dispose();

                    return vRetValue;
                }
                // Any non-empty type name is rejected, because this enumerator only describes the
                // root object.
                throw new ArgumentOutOfRangeException("The type passed is not handled by this enumerator");
            }
            finally
            {
                // Releases the lock taken by GetLockedProviderObject. This must run on every path,
                // or later provider calls on this connection would find it still locked.
                Connection.UnlockProviderObject();
            }
        }
    }
}


/************************************************************************************/
/*****                      OracleObjectsDSRefBuilder                              *****/
/************************************************************************************/
namespace Oracle.VsDevTools.DDEX
{
    using Microsoft.VisualStudio.Data;

    /// <summary>
    /// Shared identifiers for DSRef building. Fields passed with ref below are static and not
    /// readonly, because C# does not allow a readonly field to be passed by ref outside a
    /// constructor.
    /// </summary>
    internal class OracleDSRefConstants
    {
        /// <summary>
        /// Root and nil share the value zero. Zero passed as a parent addresses the root, while
        /// zero returned from a child or sibling query ends a walk.
        /// </summary>
        public static IntPtr DSREFNODEID_ROOT = IntPtr.Zero;
        public static IntPtr DSREFNODEID_NIL = IntPtr.Zero;
        /// <summary>
        /// Property key under which a data-source node stores its provider GUID as a string. The
        /// lookup in AppendToDSRef matches on it.
        /// </summary>
        public static Guid GUID_DSRefProperty_Provider = new Guid("B30985D6-6BBB-45f2-9AB8-371664F03270");
        public static Guid GUID_daVinciDSRefProperty_PreciseType = new Guid("39A5A7E7-513F-44a4-B79D-7652CD8962D9");
        /// <summary>
        /// Clipboard format name under which a DSRef is exchanged.
        /// </summary>
        public const string s_vDSRefFormat = "CF_DSREF";
        public static Guid GUID_Empty = Guid.Empty;
        public static Guid GUID_OraclePreciseType = new Guid("146D8524-5584-4c0e-90EE-5D816EFD0246");
    }

    /// <summary>
    /// DSRef builder that records selected Oracle objects as a tree. The tree has a data-source
    /// root node for this connection, and object nodes below it are created from nested parameter
    /// descriptors.
    /// </summary>
    internal class OracleObjectsDSRefBuilder : DSRefBuilder
    {
        public OracleObjectsDSRefBuilder()
            : base()
        {
        }

        /// <summary>
        /// Finds or creates the root node for this connection, then appends one object subtree for
        /// each DictionaryEntry in parameters. dsRef must support both the consumer (read) and
        /// provider (write) DSRef interfaces.
        /// </summary>
        public override void AppendToDSRef(object/*!*/ dsRef, string/*!*/ typeName, object[] identifier, object[] parameters)
        {
            // The consumer interface is needed for the node walk. A dsRef that does not implement
            // it is rejected before any node is touched.
            IDSRefConsumer vConsumer = dsRef as IDSRefConsumer;
            if (vConsumer == null)
            {
                throw new ArgumentException("Bad or null dsRef");
            }

            if (typeName == null)
            {
                throw new ArgumentNullException("typeName");
            }

            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            // Walks the root's children looking for a node of the combined data-source, database
            // and extended type. Its name must equal the connection's display string and its
            // provider property must equal the filter provider GUID.
            IntPtr vCurr = vConsumer.GetFirstChildNode(OracleDSRefConstants.DSREFNODEID_ROOT);
            IntPtr vPrev = OracleDSRefConstants.DSREFNODEID_NIL;
            while (vCurr != OracleDSRefConstants.DSREFNODEID_NIL)
            {
                if (vConsumer.GetType(vCurr) == (uint)(__DSREFTYPE.DSREFTYPE_DATASOURCEROOT | __DSREFTYPE.DSREFTYPE_DATABASE | __DSREFTYPE.DSREFTYPE_EXTENDED) &&
                        vConsumer.GetName(vCurr) == Connection.DisplayConnectionString
                    )
                {
                    // The stored provider value is a GUID string, parsed here and compared with
                    // s_vFilterProvider. Only this provider's root is reused, even when another
                    // provider's node has the same name.
                    if (new Guid(vConsumer.GetProperty(vCurr, ref OracleDSRefConstants.GUID_DSRefProperty_Provider) as string).CompareTo(OracleProviderUtilities.s_vFilterProvider) == 0)
                    {
                        break;
                    }
                }
                // The last visited sibling is kept so that a new root can be appended after it
                // when no match is found.
                vPrev = vCurr;
                vCurr = vConsumer.GetNextSiblingNode(vCurr);
            }

            // No matching root exists. A new one is created as the first child of the root when
            // the list was empty, otherwise as the next sibling of the last node.
            if (vCurr == OracleDSRefConstants.DSREFNODEID_NIL)
            {
                IDSRefProvider vProvider = dsRef as IDSRefProvider;
                if (vPrev == OracleDSRefConstants.DSREFNODEID_NIL)
                {
                    vCurr = vProvider.CreateFirstChildNode(OracleDSRefConstants.DSREFNODEID_ROOT);
                }
                else
                {
                    vCurr = vProvider.CreateNextSiblingNode(vPrev);
                }
                // The new root gets the same type, name and provider property that the search
                // above matches on, so a later call on the same dsRef reuses it instead of adding
                // another.
                vProvider.SetName(vCurr, Connection.DisplayConnectionString);
                vProvider.SetOwner(vCurr, "oracle");
                vProvider.SetType(vCurr, (Microsoft.VisualStudio.Data.Services.SupportEntities.Interop.__DSREFTYPE)(__DSREFTYPE.DSREFTYPE_DATASOURCEROOT | __DSREFTYPE.DSREFTYPE_DATABASE | __DSREFTYPE.DSREFTYPE_EXTENDED));
                vProvider.SetExtendedType(vCurr, ref OracleDSRefConstants.GUID_Empty);
                vProvider.SetProperty(vCurr, ref OracleDSRefConstants.GUID_DSRefProperty_Provider, OracleProviderUtilities.s_vFilterProvider.ToString());
                // Marks the root's precise type as a database node.
                vProvider.SetProperty(vCurr, ref OracleDSRefConstants.GUID_daVinciDSRefProperty_PreciseType, (int)DBOBJECT_PreciseTypes.DBOBJECT_DB);
            }

            // Each DictionaryEntry's value is an object-descriptor array appended under the root
            // node. Elements that are not DictionaryEntry are ignored, and null parameters leaves
            // only the root node.
            if (parameters != null)
            {
                // Iterate for every parameter we find
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i] is System.Collections.DictionaryEntry)
                    {
                        // A descriptor value that is not an object[] reaches AppendOracleObject as
                        // null, which then does nothing.
                        AppendOracleObject(dsRef, vCurr, identifier, ((System.Collections.DictionaryEntry)parameters[i]).Value as object[]);
                    }
                }
            }
        }

        /// <summary>
        /// Creates or reuses one object node under parentNode from a descriptor array. It sets the
        /// node's icon GUID and properties, then recurses into child descriptors. String parts are
        /// composite format strings filled from identifier.
        /// </summary>
        public void AppendOracleObject(object/*!*/ dsRef, IntPtr parentNode, object[] identifier, object[] parameters)
        {
            if (parameters != null)
            {
                // name
                // owner
                // type
                // guid of object icon
                // pair <guid of property, value> to be set to the new node
                // [list of the second case to create children]
                string name = null;
                string owner = null;
                string type = null;
                __DSREFTYPE typeID = __DSREFTYPE.DSREFTYPE_NULL;

                // The descriptor's length decides which optional parts are read: 4 or more enables
                // the icon GUID, 5 or more the properties and 6 or more the children.
                int countParams = parameters.Length;

                // Name 
                if (countParams < 3)
                {
                    // Name, owner and type are the minimum a node can be matched or created with.
                    throw new ArgumentException("You should specify at least name, owner and type as parameters");
                }

                name = parameters[0] as string;
                if (name == null)
                {
                    throw new ArgumentException("Bad name parameter");
                }
                // The name is a format string whose arguments are the identifier array. For
                // example, "{1}" with identifier {"HR", "EMPLOYEES"} yields "EMPLOYEES". A
                // placeholder past the array's end makes String.Format throw FormatException.
                name = String.Format(System.Globalization.CultureInfo.InvariantCulture, name, identifier);

                // Owner
                owner = parameters[1] as string;
                if (owner == null)
                {
                    throw new ArgumentException("Bad owner parameter");
                }
                // The owner is formatted in the same way, so descriptors can refer to any
                // identifier part for either field.
                owner = String.Format(System.Globalization.CultureInfo.InvariantCulture, owner, identifier);

                // Type
                type = parameters[2] as string;
                if (type == null)
                {
                    throw new ArgumentException("Bad type parameter");
                }
                // An unknown type name makes Enum.Parse throw. A name that parses to zero is
                // rejected just after, because a zero type cannot form a node.
                typeID = GetOracleDSRefObjectType(type);
                if (typeID == 0)
                {
                    throw new ArgumentException("Bad type parameter");
                }

                // Special treatment for synonyms
                if (typeID == __DSREFTYPE.DSREFTYPE_SYNONYM)
                {
                    // Synonyms are resolved through the UIL connection context so that the node's
                    // type can also carry the flag of the object the synonym points to.
                    OracleConnectionSupport connectionSupport = Connection.ConnectionSupport as OracleConnectionSupport;
                    OracleUILConnCtx oracleUILConnectionConntext = connectionSupport.GetOracleUILConnectionCtx(null);

                    Synonym synonym;

                    // A synonym missing from the database is an error here, whereas the synonym
                    // builder below skips it.
                    synonym = oracleUILConnectionConntext.GetSynonym(name, owner);
                    if (synonym == null)
                    {
                        throw new Exception("The passed synonym can not be found");
                    }

                    // Follows synonym-to-synonym chains until the target is not a synonym, looking
                    // each step up by its target name and owner.
                    while (String.Compare(synonym.ObjectType, "Synonym", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        synonym = oracleUILConnectionConntext.GetSynonym(synonym.ObjectName, synonym.ObjectOwner);
                    }

                    if (String.Compare(synonym.ObjectType, "Table", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        // The target's flag is OR-ed onto SYNONYM, so a synonym for a table gets
                        // the type SYNONYM | TABLE. Targets other than the five listed keep the
                        // plain SYNONYM type.
                        typeID |= __DSREFTYPE.DSREFTYPE_TABLE;
                    }
                    else
                        if (String.Compare(synonym.ObjectType, "View", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        typeID |= __DSREFTYPE.DSREFTYPE_VIEW;
                    }
                    else
                        if (String.Compare(synonym.ObjectType, "Procedure", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        typeID |= __DSREFTYPE.DSREFTYPE_STOREDPROCEDURE;
                    }
                    else
                        if (String.Compare(synonym.ObjectType, "Function", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        typeID |= __DSREFTYPE.DSREFTYPE_FUNCTION;
                    }
                    else
                        if (String.Compare(synonym.ObjectType, "Package", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        typeID |= __DSREFTYPE.DSREFTYPE_PACKAGE;
                    }
                }

                IntPtr objectsNode = IntPtr.Zero;
                // Returns true only when a new node was created. In both cases objectsNode ends up
                // pointing at the node, so children below are still appended under an existing
                // node.
                if (GetOracleObjectNode(dsRef,
                                            name,
                                            owner,
                                            typeID,
                                            parentNode,
                                            out objectsNode)
                        )
                {
                    // object type
                    IDSRefProvider vProvider = dsRef as IDSRefProvider;
                    // guid of object icon
                    if (countParams >= 4)
                    {
                        // The icon GUID may be given as a Guid or as a string. An empty GUID, or a
                        // value of any other type, leaves the extended type unset.
                        Guid typeGuid = Guid.Empty;
                        if (parameters[3] is Guid)
                        {
                            typeGuid = (Guid)parameters[3];
                        }
                        else
                        {
                            string guidStr = parameters[3] as string;
                            if (guidStr != null)
                            {
                                typeGuid = new Guid(guidStr);
                            }
                        }
                        if (typeGuid.CompareTo(Guid.Empty) != 0)
                        {
                            vProvider.SetExtendedType(objectsNode, ref typeGuid);
                        }
                    }

                    // one or more pairs of <guid of property, value> to be set to the new node
                    if (countParams >= 5 && parameters[4] is System.Collections.DictionaryEntry)
                    {
                        Guid propGuid;
                        object propKey;
                        Object propValue;
                        object[] propValues;
                        string propGuidStr;
                        string propValueStr;
                        foreach (object prop in ((DictionaryEntry)(parameters[4])).Value as object[])
                        {
                            propGuid = Guid.Empty;
                            propKey = null;
                            propValue = null;
                            // A DictionaryEntry property has a GUID key and an object[] value.
                            // Only the first element is used, and a string is formatted with
                            // identifier like the name.
                            if (prop is System.Collections.DictionaryEntry)
                            {
                                propKey = ((DictionaryEntry)prop).Key;
                                propValues = ((DictionaryEntry)prop).Value as object[];
                                if (propValues != null && propValues.Length > 0)
                                {
                                    propValue = propValues[0];
                                    propValueStr = propValue as string;
                                    if (propValueStr != null)
                                    {
                                        propValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, propValueStr, identifier);
                                    }
                                }
                            }
                            else
                            {
                                // A bare key with no entry sets that property with a null value.
                                propKey = prop;
                            }
                            if (propKey is Guid)
                            {
                                propGuid = (Guid)propKey;
                            }
                            else
                            {
                                propGuidStr = propKey as string;
                                if (propGuidStr != null)
                                {
                                    propGuid = new Guid(propGuidStr);
                                }
                            }
                            // Keys that are neither a Guid nor a string, and the empty GUID, are
                            // skipped without error.
                            if (propGuid.CompareTo(Guid.Empty) != 0)
                            {
                                vProvider.SetProperty(objectsNode, ref propGuid, propValue);
                            }
                        }
                    }
                }

                // one or more pairs of <objectName, parameters> to be added as children                
                if (countParams >= 6 && parameters[5] is System.Collections.DictionaryEntry)
                {
                    foreach (object objectList in ((DictionaryEntry)(parameters[5])).Value as object[])
                    {
                        if (objectList is System.Collections.DictionaryEntry)
                        {
                            AppendOracleObject(dsRef, objectsNode, identifier, ((DictionaryEntry)objectList).Value as object[]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a child of parentNode whose type, name and owner all match exactly, using
        /// case-sensitive string equality. It returns false with childNode set to that node when
        /// found. Otherwise it creates the node and returns true.
        /// </summary>
        private static bool GetOracleObjectNode(object dsRef, string name, string owner, __DSREFTYPE type, IntPtr parentNode, out IntPtr childNode)
        {
            IDSRefConsumer vConsumer = dsRef as IDSRefConsumer;

            // The last sibling is tracked so that a created node goes at the end of the child
            // list.
            IntPtr vPrev = OracleDSRefConstants.DSREFNODEID_NIL;
            childNode = vConsumer.GetFirstChildNode(parentNode);
            while (childNode != OracleDSRefConstants.DSREFNODEID_NIL)
            {
                if (vConsumer.GetType(childNode) == (uint)type &&
                        vConsumer.GetName(childNode) == name &&
                            vConsumer.GetOwner(childNode) == owner
                    )
                {
                    return false;
                }
                vPrev = childNode;
                childNode = vConsumer.GetNextSiblingNode(childNode);
            }

            // The loop can only exit here with childNode at nil, so this block always runs once no
            // match has been returned.
            if (childNode == OracleDSRefConstants.DSREFNODEID_NIL)
            {
                IDSRefProvider vProvider = dsRef as IDSRefProvider;
                if (vPrev == OracleDSRefConstants.DSREFNODEID_NIL)
                {
                    childNode = vProvider.CreateFirstChildNode(parentNode);
                }
                else
                {
                    childNode = vProvider.CreateNextSiblingNode(vPrev);
                }
                // Only name, owner and type are set here, which are the three fields the search
                // above matches on. The caller adds the icon and properties.
                vProvider.SetName(childNode, name);
                vProvider.SetOwner(childNode, owner);
                vProvider.SetType(childNode, (Microsoft.VisualStudio.Data.Services.SupportEntities.Interop.__DSREFTYPE)type);
            }
            return true;
        }

        /// <summary>
        /// Maps a descriptor type name to the flag by prefixing "DSREFTYPE_" and parsing
        /// case-insensitively, so "table" becomes DSREFTYPE_TABLE. A name with no matching member
        /// throws.
        /// </summary>
        private static __DSREFTYPE GetOracleDSRefObjectType(string typeName)
        {
            __DSREFTYPE retVal = (__DSREFTYPE)Enum.Parse(typeof(__DSREFTYPE), "DSREFTYPE_" + typeName, true);
            return retVal;
        }
    }


    /************************************************************************************/
    /*****                      OracleSynonymDSRefBuilder                          *****/
    /************************************************************************************/
    internal class OracleSynonymDSRefBuilder : DSRefBuilder
    {
        /// <summary>
        /// Builder that rewrites synonym descriptors to describe each synonym's final target, then
        /// passes them to the base DSRefBuilder.
        /// </summary>
        public OracleSynonymDSRefBuilder()
            : base()
        {
        }

        /// <summary>
        /// For each descriptor, resolves the synonym chain. It writes the target's type name into
        /// slot 2 and the target's precise type into the matching property, then calls the base
        /// DSRefBuilder. The caller's descriptor arrays are changed in place.
        /// </summary>
        public override void AppendToDSRef(object/*!*/ dsRef, string/*!*/ typeName, object[] identifier, object[] parameters)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            string name;
            string owner;
            object[] currentParams;
            // preciseType and typeName live outside the loop. An entry whose target type is not
            // one of the five handled below carries forward the values left by the previous entry,
            // or SYNONYM and the original typeName for the first.
            int preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_SYNONYM;

            for (int i = 0; i < parameters.Length; i++)
            {
                // Every element of parameters must be a DictionaryEntry. Any other element makes
                // the unboxing cast throw InvalidCastException.
                DictionaryEntry entry = (DictionaryEntry)parameters[i];
                currentParams = entry.Value as object[];
                if (currentParams == null
                    || currentParams.Length < 3)
                {
                    // Name, Owner & Type are required
                    throw new ArgumentException("You should specify at least name, owner and type as parameters");
                }

                name = currentParams[0] as string;
                if (name == null)
                {
                    throw new ArgumentException("Bad name parameter");
                }
                // Name and owner are formatted with identifier exactly as in AppendOracleObject,
                // so both builders resolve the same descriptor to the same object.
                name = String.Format(System.Globalization.CultureInfo.InvariantCulture, name, identifier);

                owner = currentParams[1] as string;
                if (owner == null)
                {
                    throw new ArgumentException("Bad owner parameter");
                }
                owner = String.Format(System.Globalization.CultureInfo.InvariantCulture, owner, identifier);

                OracleConnectionSupport connectionSupport = Connection.ConnectionSupport as OracleConnectionSupport;
                OracleUILConnCtx oracleUILConnectionConntext = connectionSupport.GetOracleUILConnectionCtx(null);

                Synonym synonym;

                // A synonym not found in the database leaves its descriptor unchanged and moves on
                // to the next one.
                synonym = oracleUILConnectionConntext.GetSynonym(name, owner);
                if (synonym == null)
                {
                    continue;
                }

                while (String.Compare(synonym.ObjectType, "Synonym", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    synonym = oracleUILConnectionConntext.GetSynonym(synonym.ObjectName, synonym.ObjectOwner);
                }

                // Slot 2 takes the descriptor type name, while typeName takes the name passed to
                // the base builder. Procedures and functions share the "StoredProcedure"
                // descriptor type but keep distinct typeName values. typeName ends up as the last
                // resolved entry's value.
                if (String.Compare(synonym.ObjectType, "Table", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    currentParams[2] = "Table";
                    typeName = "Table";
                    preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_TABLE;
                }
                else
                    if (String.Compare(synonym.ObjectType, "View", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        currentParams[2] = "View";
                        typeName = "View";
                        preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_VIEW;
                    }
                    else
                        if (String.Compare(synonym.ObjectType, "Procedure", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            currentParams[2] = "StoredProcedure";
                            typeName = "Procedure";
                            preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_SPROC;
                        }
                        else
                            if (String.Compare(synonym.ObjectType, "Function", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                currentParams[2] = "StoredProcedure";
                                typeName = "Function";
                                preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_SPROC;
                            }
                            else
                                if (String.Compare(synonym.ObjectType, "Package", StringComparison.InvariantCultureIgnoreCase) == 0)
                                {
                                    currentParams[2] = "Package";
                                    typeName = "Package";
                                    preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_PACKAGE;
                                }

                // Searches the descriptor's property list for the precise-type property and
                // replaces its value with the resolved precise type.
                if (currentParams.Length >= 5
                        && currentParams[4] is System.Collections.DictionaryEntry)
                {
                    object propKey = null;
                    Guid propGuid = Guid.Empty;
                    DictionaryEntry currentProp = (DictionaryEntry)currentParams[4];
                    object[] values = currentProp.Value as object[];
                    object value = null;
                    for (int j = 0; j < values.Length; j++)
                    {
                        value = values[j];
                        if (value is System.Collections.DictionaryEntry)
                        {
                            propKey = ((DictionaryEntry)value).Key;
                            if (propKey is Guid)
                            {
                                propGuid = (Guid)propKey;
                            }
                            else
                            {
                                String propGuidStr = propKey as string;
                                if (propGuidStr != null)
                                {
                                    propGuid = new Guid(propGuidStr);
                                }
                            }

                            if (propGuid.CompareTo(OracleDSRefConstants.GUID_daVinciDSRefProperty_PreciseType) == 0)
                            {
                                // DictionaryEntry is a struct, so the modified copy must be stored
                                // back into values[j]. Without that write, the change would be
                                // lost.
                                DictionaryEntry theProp = (DictionaryEntry)value;
                                theProp.Value = new object[] { preciseType };
                                values[j] = theProp;
                                // Only the first precise-type entry in the list is updated.
                                break;
                            }
                        }
                    }
                }
            }
            // Hands the rewritten descriptors to the base DSRefBuilder rather than to the Oracle
            // builder above.
            base.AppendToDSRef(dsRef, typeName, identifier, parameters);
        }
    }

    /************************************************************************/
    /*****                      OracleObjectDSRefBuilder                          *****/
    /************************************************************************************/
    internal class OracleObjectDSRefBuilder : OracleObjectsDSRefBuilder
    {
        /// <summary>
        /// Builder for object types and collection types. It sets the Oracle precise-type property
        /// from database metadata before the normal Oracle append.
        /// </summary>
        public OracleObjectDSRefBuilder()
            : base()
        {
        }

        /// <summary>
        /// identifier[0] is the object name and identifier[1] is the owner. The object is looked up
        /// first as an object type and then as a collection type. When neither exists, nothing is
        /// appended at all.
        /// </summary>
        public override void AppendToDSRef(object/*!*/ dsRef, string/*!*/ typeName, object[] identifier, object[] parameters)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            int preciseType = 0;
            string objectName = identifier[0] as string;
            string objectOwner = identifier[1] as string;

            OracleConnectionSupport connectionSupport = Connection.ConnectionSupport as OracleConnectionSupport;
            OracleUILConnCtx oracleUILConnectionConntext = connectionSupport.GetOracleUILConnectionCtx(null);

            // Object types take priority. A collection type is consulted only when no object type
            // with that owner and name exists.
            ObjectType objectType = oracleUILConnectionConntext.GetObjectType(objectOwner, objectName);
            if (objectType == null)
            {
                CollectionType collType = oracleUILConnectionConntext.GetCollectionType(objectOwner, objectName);
                if (collType != null)
                {
                    // VARRAY collections get the VARRAY precise type, and every other collection
                    // kind is treated as a nested table.
                    if (collType.CollectionsType == CollType.Varray)
                    {
                        preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_VARRAY;
                    }
                    else
                    {
                        preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_NESTEDTABLE;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_OBJECTTYPE;
            }

            object[] currentParams = null;

            for (int i = 0; i < parameters.Length; i++)
            {
                DictionaryEntry entry = (DictionaryEntry)parameters[i];
                currentParams = entry.Value as object[];
                // Each descriptor's property list is updated if it has one. Descriptors with fewer
                // than five parts are left as they are.
                if (currentParams.Length >= 5
                        && currentParams[4] is System.Collections.DictionaryEntry)
                {
                    object propKey = null;
                    Guid propGuid = Guid.Empty;
                    DictionaryEntry currentProp = (DictionaryEntry)currentParams[4];
                    object[] values = currentProp.Value as object[];
                    object value = null;
                    for (int j = 0; j < values.Length; j++)
                    {
                        value = values[j];
                        if (value is System.Collections.DictionaryEntry)
                        {
                            propKey = ((DictionaryEntry)value).Key;
                            if (propKey is Guid)
                            {
                                propGuid = (Guid)propKey;
                            }
                            else
                            {
                                String propGuidStr = propKey as string;
                                if (propGuidStr != null)
                                {
                                    propGuid = new Guid(propGuidStr);
                                }
                            }

                            // Matches the Oracle precise-type GUID, not the precise-type key the
                            // synonym builder updates.
                            if (propGuid.CompareTo(OracleDSRefConstants.GUID_OraclePreciseType) == 0)
                            {
                                DictionaryEntry theProp = (DictionaryEntry)value;
                                // The modified struct copy is written back into the caller's
                                // array, which is the only way the new value reaches the append.
                                theProp.Value = new object[] { preciseType };
                                values[j] = theProp;
                                break;
                            }
                        }
                    }
                }
            }
            // Appends through OracleObjectsDSRefBuilder with the updated descriptors.
            base.AppendToDSRef(dsRef, typeName, identifier, parameters);
        }
    }

    /************************************************************************/
    /*****                      OracleCategoryDSRefBuilder                          *****/
    /************************************************************************************/
    internal class OracleCategoryDSRefBuilder : OracleObjectsDSRefBuilder
    {
        /// <summary>
        /// Builder for category nodes. Its steps are the same as OracleObjectDSRefBuilder: it
        /// resolves the object or collection type, sets the Oracle precise-type property and
        /// appends through OracleObjectsDSRefBuilder.
        /// </summary>
        public OracleCategoryDSRefBuilder()
            : base()
        {
        }

        /// <summary>
        /// identifier[0] and identifier[1] give name and owner. When neither an object type nor a
        /// collection type matches, the call returns without touching dsRef.
        /// </summary>
        public override void AppendToDSRef(object/*!*/ dsRef, string/*!*/ typeName, object[] identifier, object[] parameters)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            int preciseType = 0;
            string objectName = identifier[0] as string;
            string objectOwner = identifier[1] as string;

            OracleConnectionSupport connectionSupport = Connection.ConnectionSupport as OracleConnectionSupport;
            OracleUILConnCtx oracleUILConnectionConntext = connectionSupport.GetOracleUILConnectionCtx(null);

            // The object type is checked first. The collection lookup runs only when no object
            // type is found.
            ObjectType objectType = oracleUILConnectionConntext.GetObjectType(objectOwner, objectName);
            if (objectType == null)
            {
                CollectionType collType = oracleUILConnectionConntext.GetCollectionType(objectOwner, objectName);
                if (collType != null)
                {
                    if (collType.CollectionsType == CollType.Varray)
                    {
                        preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_VARRAY;
                    }
                    else
                    {
                        preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_NESTEDTABLE;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                preciseType = (int)DBOBJECT_PreciseTypes.DBOBJECT_OBJECTTYPE;
            }

            object[] currentParams = null;

            for (int i = 0; i < parameters.Length; i++)
            {
                DictionaryEntry entry = (DictionaryEntry)parameters[i];
                currentParams = entry.Value as object[];
                // Descriptors with a fifth part that is a property-list DictionaryEntry are
                // updated. All others pass through unchanged.
                if (currentParams.Length >= 5
                        && currentParams[4] is System.Collections.DictionaryEntry)
                {
                    object propKey = null;
                    Guid propGuid = Guid.Empty;
                    DictionaryEntry currentProp = (DictionaryEntry)currentParams[4];
                    object[] values = currentProp.Value as object[];
                    object value = null;
                    for (int j = 0; j < values.Length; j++)
                    {
                        value = values[j];
                        if (value is System.Collections.DictionaryEntry)
                        {
                            propKey = ((DictionaryEntry)value).Key;
                            if (propKey is Guid)
                            {
                                propGuid = (Guid)propKey;
                            }
                            else
                            {
                                String propGuidStr = propKey as string;
                                if (propGuidStr != null)
                                {
                                    propGuid = new Guid(propGuidStr);
                                }
                            }

                            // Only the first property keyed by the Oracle precise-type GUID is
                            // overwritten, using the struct copy-and-store pattern on the caller's
                            // array.
                            if (propGuid.CompareTo(OracleDSRefConstants.GUID_OraclePreciseType) == 0)
                            {
                                DictionaryEntry theProp = (DictionaryEntry)value;
                                theProp.Value = new object[] { preciseType };
                                values[j] = theProp;
                                break;
                            }
                        }
                    }
                }
            }
            // The rewritten descriptors are appended through
            // OracleObjectsDSRefBuilder.AppendToDSRef, which finds or creates the connection root
            // first.
            base.AppendToDSRef(dsRef, typeName, identifier, parameters);
        }
    }
}

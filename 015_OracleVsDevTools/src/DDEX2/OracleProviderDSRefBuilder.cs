/*
 * Builds the DSRef tree for an Oracle data connection. AppendToDSRef finds or creates one
 * connection node under the root, keyed by the safe connection string and the provider GUID. It
 * then hands each parameter entry to AppendOracleObject. AppendOracleObject works out an object's
 * name, owner and type, follows synonyms to what they point at, and finds or creates the matching
 * child node through GetOracleObjectNode. It sets extended type and properties only on nodes it
 * has just created, and recurses into child object descriptions. The category variant rewrites a
 * special schema marker in the identifier before doing the same work.
 */
using System;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using System.Collections;
using Microsoft.Data.ConnectionUI;
using System.Globalization;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

using DSREFTYPE = Microsoft.VisualStudio.Data.Services.SupportEntities.Interop.__DSREFTYPE;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderDSRefBuilder : DSRefBuilder
    {
        /// <summary>
        /// The DSRef node type given to the connection node. The search loop uses it to recognise
        /// an existing connection node, and it is written onto a connection node when one is
        /// created.
        /// </summary>
        private const DSREFTYPE ConnectionDSRefType = (DSREFTYPE)18448;

        /// <summary>
        /// Cached connection support service, filled lazily by the ConnectionSupport getter.
        /// </summary>
        private OracleProviderConnectionSupport m_vConnectionSupport;

        public OracleProviderConnectionSupport ConnectionSupport
        {
            get
            {
                // The lookup is lazy and the result is cached only when the site returns an
                // OracleProviderConnectionSupport. Otherwise the property stays null and the
                // lookup is tried again on the next read; with no site it is always null.
                if (this.m_vConnectionSupport == null && this.Site != null)
                {
                    this.m_vConnectionSupport = this.Site.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                }
                return this.m_vConnectionSupport;
            }
        }
        public OracleProviderDSRefBuilder():
            base()
        {
        }

        public OracleProviderDSRefBuilder(IVsDataConnection connection):
            base(connection)
        {
        }

        protected override void AppendToDSRef(object dsRef, string typeName, object[] identifier, object[] parameters)
        {
            // The dsRef object must implement IDSRefConsumer for reading nodes. The IDSRefProvider
            // cast further down is used for creating and writing nodes.
            IDSRefConsumer dsRefConsumer = dsRef as IDSRefConsumer;
            if (dsRefConsumer == null)
            {
                throw new ArgumentException("Bad or null dsRef", "dsRef");
            }
            if (typeName == null)
            {
                throw new ArgumentNullException("typeName");
            }

            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            IntPtr nodeId, nodeParent = OracleDSRefConstants.DSREFNODEID_NIL;
            // Walk the root's children until one has the connection type, a name equal to the
            // site's safe connection string and a provider property equal to providerGuid.
            // nodeParent trails one step behind, so on a miss it holds the last sibling.
            nodeId = dsRefConsumer.GetFirstChildNode(OracleDSRefConstants.DSREFNODEID_ROOT);

            Guid providerGuid = this.Site.Provider;

            // Only two provider GUIDs are ever written or matched: the thin GUID when the site is
            // the thin provider, and the standard provider GUID for any other site provider.
            if (providerGuid.CompareTo(OracleProviderConstants.s_vProviderThinGuid) == 0)
            {
                providerGuid = OracleProviderConstants.s_vProviderThinGuid;
            }
            else
            {
                providerGuid = OracleProviderConstants.s_vProviderGuid;
            }

            //after this code segment, nodeId == DSREFNODEID_NIL OR nodeParent is the last peer node of nodeId
            while (nodeId != OracleDSRefConstants.DSREFNODEID_NIL && !(dsRefConsumer.GetType(nodeId) == ConnectionDSRefType && dsRefConsumer.GetName(nodeId) == this.Site.SafeConnectionString && new Guid(dsRefConsumer.GetProperty(nodeId, ref OracleDSRefConstants.GUID_DSRefProperty_Provider) as string).CompareTo(providerGuid) == 0))
            {
                nodeParent = nodeId;
                nodeId = dsRefConsumer.GetNextSiblingNode(nodeId);
            }

            if (nodeId == OracleDSRefConstants.DSREFNODEID_NIL) //no matched node was found
            {
                IDSRefProvider dsRefProvider = dsRef as IDSRefProvider;
                // With no sibling seen, the root had no children, so the new node becomes its
                // first child. Otherwise it is appended after the last sibling found by the
                // search.
                if (nodeParent == OracleDSRefConstants.DSREFNODEID_NIL) //no more peer nodes
                {
                    nodeId = dsRefProvider.CreateFirstChildNode(OracleDSRefConstants.DSREFNODEID_ROOT);
                }
                else
                {
                    nodeId = dsRefProvider.CreateNextSiblingNode(nodeParent);
                }

                //set properties
                dsRefProvider.SetName(nodeId, this.Site.SafeConnectionString);
                dsRefProvider.SetOwner(nodeId, "oracle");
                dsRefProvider.SetType(nodeId, ConnectionDSRefType);
                dsRefProvider.SetExtendedType(nodeId, ref OracleDSRefConstants.GUID_Empty);
                dsRefProvider.SetProperty(nodeId, ref OracleDSRefConstants.GUID_DSRefProperty_Provider, providerGuid.ToString());
                dsRefProvider.SetProperty(nodeId, ref OracleDSRefConstants.GUID_daVinciDSRefProperty_PreciseType, 1);

                DbProvider vProvider = null;

                // vProvider stays null when the site provider matches neither DDEX2 GUID. It is
                // still passed on to build the connection properties below.
                if (this.Site.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
                {
                    vProvider = DbProvider.OracleDataAccessDbProvider;
                }
                else if (this.Site.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
                {
                    vProvider = DbProvider.OracleManagedDataAccessDbProvider;
                }

                // The stored connection identifier comes from the decrypted connection string,
                // parsed through the connection properties of the chosen data provider.
                dsRefProvider.SetProperty(nodeId, ref OracleDSRefConstants.GUID_OracleConnIdentifier, new OracleProviderConnectionProperties(vProvider, DataProtection.DecryptString(this.Site.EncryptedConnectionString)).ConnectionPropertiesAccessor.Identifier);
            }

            //For compatibility with designer implementation.
            if (parameters != null)
            {
                // Each parameter that is a DictionaryEntry has its Value read as an object array
                // and appended as an Oracle object under the connection node. This happens whether
                // that node was found or just created; other parameter kinds are skipped.
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i] is DictionaryEntry)
                    {
                        AppendOracleObject(dsRef, nodeId, identifier, ((DictionaryEntry)parameters[i]).Value as object[]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one Oracle object under parentNode and then its child objects under it. Extended
        /// type and general properties are written only when GetOracleObjectNode reports that it
        /// created the node; an existing node keeps what it already has. Children are still
        /// appended in both cases.
        /// </summary>
        public void AppendOracleObject(object dsRef, IntPtr parentNode, object[] identifier, object[] parameters)
        {
            //parameters[0]---name
            //parameters[1]---owner
            //parameters[2]---type
            //parameters[3]---extended type
            //parameters[4]---general properties     (GUID, Value)
            //parameters[5]---child objects          (name, owner, type, extended type, general properties, child objects)
            if (parameters != null)
            {
                string name = null;
                string owner = null;
                DSREFTYPE type = 0;
                int iCnt = parameters.Length;
                // Fewer than three entries means name, owner or type is missing, so the call is
                // rejected before any node is touched.
                if (iCnt < 3)
                {
                    throw new ArgumentException("You should specify at least name, owner and type as parameters");
                }

                // A single-part identifier becomes the name, because the params overload formats
                // identifier[0], and the owner is empty. Otherwise parameters[0] and [1] are
                // composite formats filled from identifier. For example, name "{1}" and owner
                // "{0}" with identifier ["SCOTT","EMP"] give name EMP and owner SCOTT.
                if (identifier.Length == 1)
                {
                    name = string.Format(CultureInfo.InvariantCulture, "{0}", identifier);
                    owner = string.Empty;
                }
                else
                {
                    name = parameters[0] as string;
                    if (name == null)
                    {
                        throw new ArgumentException("Bad name parameter");
                    }
                    name = string.Format(CultureInfo.InvariantCulture, name, identifier);

                    owner = parameters[1] as string;
                    if (owner == null)
                    {
                        throw new ArgumentException("Bad owner parameter");
                    }
                    owner = string.Format(CultureInfo.InvariantCulture, owner, identifier);
                }
                string typeNameStr = parameters[2] as string;
                if (typeNameStr == null)
                {
                    throw new ArgumentException("Bad type parameter");
                }

                // Enum.Parse throws on a type name that is not in DSREFTYPE. A name that parses to
                // zero is rejected here as well.
                type = GetOracleDSRefObjectType(typeNameStr);
                if (type == 0)
                {
                    throw new ArgumentException("Bad type parameter");
                }
                if (type == DSREFTYPE.DSREFTYPE_SYNONYM)
                {
                    // as common DbObject is always table or view etc., we leave synonym to be
                    // resolved until finally.
                    OracleUILConnCtx oraCtx = this.ConnectionSupport.GetOracleUILConnectionCtx(null);

                    Oracle.Management.Omo.Synonym synonym = oraCtx.GetSynonym(name, owner);
                    if (synonym == null)
                    {
                        throw new InvalidOperationException("The passed synonym can not be found");
                    }
                    // Follow chained synonyms until the target is no longer a synonym. Each step
                    // looks up the synonym named by the previous target's name and owner.
                    while (String.Compare(synonym.ObjectType, "Synonym", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        synonym = oraCtx.GetSynonym(synonym.ObjectName, synonym.ObjectOwner);
                    }

                    if (String.Compare(synonym.ObjectType, "Table", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        // The synonym flag stays set and the target kind's flag is OR-ed in. A
                        // synonym that resolves to a table thus carries both the synonym and table
                        // bits. Target kinds not listed leave only the synonym bit.
                        type |= DSREFTYPE.DSREFTYPE_TABLE;
                    }
                    else if (String.Compare(synonym.ObjectType, "View", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        type |= DSREFTYPE.DSREFTYPE_VIEW;
                    }
                    else if (String.Compare(synonym.ObjectType, "Procedure", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        type |= DSREFTYPE.DSREFTYPE_STOREDPROCEDURE;
                    }
                    else if (String.Compare(synonym.ObjectType, "Function", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        type |= DSREFTYPE.DSREFTYPE_FUNCTION;
                    }
                    else if (String.Compare(synonym.ObjectType, "Package", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        type |= DSREFTYPE.DSREFTYPE_PACKAGE;
                    }
                }

                IntPtr opNode = IntPtr.Zero;
                // Returns true only when a new node was created. opNode is set in both cases, so
                // the child recursion below always has a parent node.
                if (GetOracleObjectNode(dsRef, name, owner, type, parentNode, out opNode))
                {
                    IDSRefProvider dsRefProvider = dsRef as IDSRefProvider;

                    //4 or more parameters
                    if (iCnt >= 4)
                    {
                        // The extended type may come as a Guid or as a GUID string; a malformed
                        // string makes new Guid throw. An empty GUID means none was given, so
                        // nothing is written.
                        Guid typeGuid = Guid.Empty;
                        if (parameters[3] is Guid)
                        {
                            typeGuid = (Guid)parameters[3];
                        }
                        else
                        {
                            string typeGuidStr = parameters[3] as string;
                            if (typeGuidStr != null)
                            {
                                typeGuid = new Guid(typeGuidStr);
                            }
                        }
                        if (typeGuid.CompareTo(Guid.Empty) != 0)
                        {
                            dsRefProvider.SetExtendedType(opNode, ref typeGuid);
                        }
                    }

                    //5 or more parameters
                    if (iCnt >= 5 && parameters[4] is DictionaryEntry)
                    {
                        DictionaryEntry generalProperties = (DictionaryEntry)parameters[4];
                        object[] entries = generalProperties.Value as object[];
                        // Each entry is either a DictionaryEntry, whose key is the property GUID
                        // and whose value array supplies the value, or a bare key that sets the
                        // property to null. Only the first value element is used, and string
                        // values are formatted with identifier.
                        foreach (object entry in entries)
                        {
                            Guid keyGuid = Guid.Empty;
                            object key = null;
                            object value = null;

                            if (entry is DictionaryEntry)
                            {
                                key = ((DictionaryEntry)entry).Key;
                                object[] valueArray = ((DictionaryEntry)entry).Value as object[];
                                if (valueArray != null && valueArray.Length > 0)
                                {
                                    value = valueArray[0];
                                    string valueStr = value as string;
                                    if (valueStr != null)
                                    {
                                        value = string.Format(CultureInfo.InvariantCulture, valueStr, identifier);
                                    }
                                }
                            }
                            else
                            {
                                key = entry;
                            }

                            if (key is Guid)
                            {
                                keyGuid = (Guid)key;
                            }
                            else
                            {
                                string keyStr = key as string;
                                if (keyStr != null)
                                {
                                    keyGuid = new Guid(keyStr);
                                }
                            }

                            // Keys that are neither a Guid nor a string, or that yield the empty
                            // GUID, are skipped.
                            if (keyGuid.CompareTo(Guid.Empty) != 0)
                            {
                                dsRefProvider.SetProperty(opNode, ref keyGuid, value);
                            }
                        }
                    }
                }

                //6 or more parameters
                if (iCnt >= 6 && parameters[5] is DictionaryEntry)
                {
                    DictionaryEntry childOpObjects = (DictionaryEntry)parameters[5];
                    object[] childEntries = childOpObjects.Value as object[];
                    // Child descriptions use the same layout as parameters and are appended under
                    // opNode recursively, so nesting can go to any depth. Entries that are not
                    // DictionaryEntry are ignored.
                    foreach (object childEntry in childEntries)
                    {
                        if (childEntry is DictionaryEntry)
                        {
                            AppendOracleObject(dsRef, opNode, identifier, ((DictionaryEntry)childEntry).Value as object[]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks among parentNode's children for one whose type, name and owner all match exactly.
        /// If none matches, it creates a node as the first child, or after the last sibling, and
        /// writes those three values. The return value is true only for a newly created node.
        /// </summary>
        private static bool GetOracleObjectNode(object dsRef, string name, string owner, DSREFTYPE type, IntPtr parentNode, out IntPtr childNode)
        {
            IDSRefConsumer vDSRefConsumer = dsRef as IDSRefConsumer;
            IntPtr nodeParent = OracleDSRefConstants.DSREFNODEID_NIL;

            childNode = vDSRefConsumer.GetFirstChildNode(parentNode);

            //after this code segment, childNode == DSREFNODEID_NIL OR nodeParent is the last peer node of childNode
            while (childNode != OracleDSRefConstants.DSREFNODEID_NIL && !(vDSRefConsumer.GetType(childNode) == type && vDSRefConsumer.GetName(childNode) == name && vDSRefConsumer.GetOwner(childNode) == owner))
            {
                nodeParent = childNode;
                childNode = vDSRefConsumer.GetNextSiblingNode(childNode);
            }

            if (childNode == OracleDSRefConstants.DSREFNODEID_NIL) //no matched node was found
            {
                IDSRefProvider dsRefProvider = dsRef as IDSRefProvider;
                if (nodeParent == OracleDSRefConstants.DSREFNODEID_NIL) //no more peer nodes
                {
                    childNode = dsRefProvider.CreateFirstChildNode(parentNode);
                }
                else
                {
                    childNode = dsRefProvider.CreateNextSiblingNode(nodeParent);
                }

                dsRefProvider.SetName(childNode, name);
                dsRefProvider.SetOwner(childNode, owner);
                dsRefProvider.SetType(childNode, type);

                return true;
            }

            return false;
        }

        private static DSREFTYPE GetOracleDSRefObjectType(string typeName)
        {
            // Maps a type name onto the DSREFTYPE member with the "DSREFTYPE_" prefix, ignoring
            // case, so "Table" becomes DSREFTYPE_TABLE.
            DSREFTYPE type = (DSREFTYPE)Enum.Parse(typeof(DSREFTYPE), "DSREFTYPE_" + typeName, true);

            return type;
        }
    }

    /// <summary>
    /// Unlike the base class, this variant requires parameters to be non-null.
    /// </summary>
    class OracleProviderCategoryDSRefBuilder : OracleProviderDSRefBuilder
    {
        public OracleProviderCategoryDSRefBuilder()
            : base()
        {
        }

        protected override void AppendToDSRef(object dsRef, string typeName, object[] identifier, object[] parameters)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            string firstIdentifier = identifier[0] as string;
            // The "__ALL_SCHEMAS__" marker is replaced by null in the caller's own identifier
            // array before the base builds the nodes. With a single-part identifier, the object
            // name then formats to an empty string.
            if (firstIdentifier != null && firstIdentifier == "__ALL_SCHEMAS__")
            {
                identifier[0] = null;
            }
            base.AppendToDSRef(dsRef, typeName, identifier, parameters);
        }
    }
}

/*
 * Turns nodes of a Visual Studio data view hierarchy into slash-separated path strings, finds
 * nodes by identifier, type or ancestor type, and keeps per-document lists of action handlers that
 * detach themselves when their document is removed. GetNodePath goes from a node up to the top
 * through AddNodePath, then writes one segment per level. The segment builder for each level comes
 * from a static table keyed by the node's object type, and each builder formats the node's
 * identifier array as a bracketed attribute filter. The abstract subclass compares handlers by
 * hierarchy and node path, so AttachEventHandler can refuse a second handler for the same node on
 * the same document. Its derived classes supply the shared document-to-handler dictionary and the
 * actual event registration, which AttachEventHandler calls only after it has set the object type.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data;

using Oracle.VsDevTools.DDEX_Interface;


namespace Oracle.VsDevTools.DDEX
{
    // Base OracleEventCommandHandler class is used to handle common attribute and methods.
    class OracleEventCommandHandler
    {
        // An item id no node has (the value the hierarchy lookups return for "not found"), and
        // the result of a string comparison that matched.
        protected const int c_iInitialValue = -1;
        protected const int c_iSuccessful = 0;

        // Delegate definition
        private delegate string BuildObjectIdDelegate(string objectType, object[] objectIdentifier);

        // Delegate instance (or object)
        //  Each object type has its own delegate instance
        private static Dictionary<string, BuildObjectIdDelegate> s_vObjectBuilderDictionary = new Dictionary<string, BuildObjectIdDelegate>();

        protected string m_vParentNodePath;
        /// <summary>
        /// Together with the hierarchy behind m_vHA, this path is what makes two action handlers
        /// equal (see operator == in the subclass).
        /// </summary>
        protected string m_vNodePath;
        protected DataViewHierarchyAccessor m_vHA;

#region Constructors
        /// <summary>
        /// Runs once before the class is first used. Dictionary.Add throws on a repeated key, so
        /// listing one type name twice would make the type initializer fail and every later use of
        /// the class throw.
        /// </summary>
        static OracleEventCommandHandler()
        {
            s_vObjectBuilderDictionary.Add("", new BuildObjectIdDelegate(RootBuildObjectId));
            s_vObjectBuilderDictionary.Add("Connection", new BuildObjectIdDelegate(ConnectionBuildObjectId));
            // Category (folder) nodes all use identifier[0] as the @Name filter value, whatever
            // the category.
            s_vObjectBuilderDictionary.Add("Tables", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Views", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Procedures", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Functions", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Packages", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Synonyms", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Sequences", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("XML_Database", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("XML_Schemas", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Java_Classes", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Assemblies", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Schemas", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("UserDataTypes", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Users", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Roles", new BuildObjectIdDelegate(CategoriesBuildObjectId));

            s_vObjectBuilderDictionary.Add("AQ", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("Queues", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("QueueTables", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("QueueSubscribers", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("QueuePropagations", new BuildObjectIdDelegate(CategoriesBuildObjectId));

            s_vObjectBuilderDictionary.Add("ADDMTasks", new BuildObjectIdDelegate(CategoriesBuildObjectId));

            s_vObjectBuilderDictionary.Add("AWRSnapshots", new BuildObjectIdDelegate(CategoriesBuildObjectId));

            s_vObjectBuilderDictionary.Add("TableConstraints", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("TableIndexes", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("TableTriggers", new BuildObjectIdDelegate(CategoriesBuildObjectId));
            s_vObjectBuilderDictionary.Add("ViewTriggers", new BuildObjectIdDelegate(CategoriesBuildObjectId));

            // Top-level owned objects are identified by owner at index 0 and name at index 1.
            s_vObjectBuilderDictionary.Add("Table", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            s_vObjectBuilderDictionary.Add("View", new BuildObjectIdDelegate(OwnerNameBuildObjectId));

            // Column, index, constraint and trigger nodes carry owner, parent object and name at
            // indexes 0, 1 and 2, where the owner and parent object may be null.
            s_vObjectBuilderDictionary.Add("TableColumn", new BuildObjectIdDelegate(TableObjectBuildObjectId));
            s_vObjectBuilderDictionary.Add("ViewColumn", new BuildObjectIdDelegate(ViewObjectBuildObjectId));

            s_vObjectBuilderDictionary.Add("TableIndex", new BuildObjectIdDelegate(TableObjectBuildObjectId));
            s_vObjectBuilderDictionary.Add("TableConstraint", new BuildObjectIdDelegate(TableObjectBuildObjectId));
            s_vObjectBuilderDictionary.Add("TableTrigger", new BuildObjectIdDelegate(TableObjectBuildObjectId));
            s_vObjectBuilderDictionary.Add("TableIndexColumn", new BuildObjectIdDelegate(TableIndexColumnBuildObjectId));
            s_vObjectBuilderDictionary.Add("TableConstraintColumn", new BuildObjectIdDelegate(TableConstraintColumnBuildObjectId));

            s_vObjectBuilderDictionary.Add("ViewTrigger", new BuildObjectIdDelegate(ViewObjectBuildObjectId));

            s_vObjectBuilderDictionary.Add("Procedure", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            s_vObjectBuilderDictionary.Add("Function", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            s_vObjectBuilderDictionary.Add("ProgramParameter", new BuildObjectIdDelegate(ProgramParameterBuildObjectId));
            s_vObjectBuilderDictionary.Add("Package", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            s_vObjectBuilderDictionary.Add("PackageBody", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
			s_vObjectBuilderDictionary.Add("PackageMethod", new BuildObjectIdDelegate(PackageMethodBuildObjectId));
			s_vObjectBuilderDictionary.Add("PackageProgramParameter", new BuildObjectIdDelegate(PackageProgramParameterBuildObjectId));
			s_vObjectBuilderDictionary.Add("Synonym", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
			s_vObjectBuilderDictionary.Add("Sequence", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
			s_vObjectBuilderDictionary.Add("JavaClass", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
			s_vObjectBuilderDictionary.Add("Assembly", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            // These types have no owner part, so only identifier[0] is used.
            s_vObjectBuilderDictionary.Add("Schema", new BuildObjectIdDelegate(NameBuildObjectId));
            s_vObjectBuilderDictionary.Add("User", new BuildObjectIdDelegate(NameBuildObjectId));
            s_vObjectBuilderDictionary.Add("Role", new BuildObjectIdDelegate(NameBuildObjectId));
            s_vObjectBuilderDictionary.Add("XMLSchema", new BuildObjectIdDelegate(XMLSchemaBuildObjectId));
            s_vObjectBuilderDictionary.Add("UserDataType", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            s_vObjectBuilderDictionary.Add("UDTTypeBody", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            s_vObjectBuilderDictionary.Add("UDTAttribute", new BuildObjectIdDelegate(UDTAttributeBuildObjectId));
            s_vObjectBuilderDictionary.Add("UDTMethod", new BuildObjectIdDelegate(UDTMethodBuildObjectId));
            s_vObjectBuilderDictionary.Add("UDTMethodParameter", new BuildObjectIdDelegate(UDTMethodParameterBuildObjectId));
            s_vObjectBuilderDictionary.Add("UDTMethodResult", new BuildObjectIdDelegate(UDTMethodResultBuildObjectId));

            s_vObjectBuilderDictionary.Add("Queue", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            s_vObjectBuilderDictionary.Add("QueueTable", new BuildObjectIdDelegate(OwnerNameBuildObjectId));
            s_vObjectBuilderDictionary.Add("QueueSubscriber", new BuildObjectIdDelegate(NameBuildObjectId));
            s_vObjectBuilderDictionary.Add("QueuePropagation", new BuildObjectIdDelegate(NameBuildObjectId));

            s_vObjectBuilderDictionary.Add("ADDMTask", new BuildObjectIdDelegate(OwnerNameBuildObjectId));

            s_vObjectBuilderDictionary.Add("AWRSnapshot", new BuildObjectIdDelegate(NameBuildObjectId));
        }


        public OracleEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath)
        {
            m_vHA = ha;
            m_vNodePath = nodePath;
            m_vParentNodePath = parentNodePath;
        }
#endregion

        public static string GetNodePath(DataViewHierarchyAccessor ha, int itemId)
        {
			try
			{
				StringBuilder sb = new StringBuilder(256);
				AddNodePath(sb, ha, itemId);
				return sb.ToString();
			}
			catch
			{
				return null;
			}
        }

        /// <summary>
        /// Scans only the direct children of itemId, in sibling order, and returns the first one
        /// whose identifier array has the same length and equal elements at every index. Returns -1
        /// when there is no match or no child. A null objectIdentifier throws at the Length read.
        /// </summary>
        public static int FindChild(DataViewHierarchyAccessor ha, int itemId, object[] objectIdentifier)
        {
            int itemChild = -1;
            int itemMatch = -1;
            object[] match;
            int length = objectIdentifier.Length;

            itemChild = (int)ha.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_FirstChild);
            // -1 from VSHPROPID_FirstChild means the node has no children, so the loop is skipped
            // and -1 is returned.
            if (itemChild != -1)
            {
                do
                {
                    match = ha.GetObjectIdentifier(itemChild);
                    // Arrays of different length never match, even if one is a prefix of the
                    // other.
                    if (match.Length == length)
                    {
                        int i;
                        bool isMatch = true;

                        for (i = 0; i < length; i++)
                        {
                            // Object.Equals treats two nulls as equal and compares boxed values by
                            // value, so a null owner slot matches a null owner slot.
                            if (!Object.Equals(match[i], objectIdentifier[i]))
                            {
                                isMatch = false;
                                break;
                            }
                        }

                        if (isMatch)
                        {
                            itemMatch = itemChild;
                            break;
                        }
                    }
                } while ((itemChild = (int)ha.GetProperty(itemChild, (int)__VSHPROPID.VSHPROPID_NextSibling)) != -1);
            }

            return itemMatch;
        }

        /// <summary>
        /// Returns the first direct child whose object type equals objectType exactly (ordinal,
        /// case-sensitive), or -1. Deeper descendants are not searched.
        /// </summary>
        public static int FindChildType(DataViewHierarchyAccessor ha, int itemId, string objectType)
        {
            int itemChild = -1;
            int itemMatch = -1;

            itemChild = (int)ha.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_FirstChild);
            if (itemChild != -1)
            {
                do
                {
                    if (objectType == ha.GetObjectType(itemChild))
                    {
                        itemMatch = itemChild;
                        break;
                    }
                } while ((itemChild = (int)ha.GetProperty(itemChild, (int)__VSHPROPID.VSHPROPID_NextSibling)) != -1);
            }

            return itemMatch;
        }




        /// <summary>
        /// Starts at the parent, so itemId itself is never returned even if it has the requested
        /// type. When no ancestor matches, the loop runs until the parent lookup yields -1, which
        /// is then returned. An itemId of -1 returns -1 without any hierarchy call.
        /// </summary>
        public static int FindParentType(DataViewHierarchyAccessor ha, int itemId, string objectType)
        {
            if (itemId != -1)
            {
                while ((itemId = (int)ha.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent)) != -1)
                {
                    if (objectType == ha.GetObjectType(itemId))
                    {
                        break;
                    }
                }
            }
            return itemId;
        }

        /// <summary>
        /// Recurses to the topmost ancestor first, so segments are appended top-down. Recursion
        /// depth equals the node's depth in the tree. Each level, including the top one, adds a '/'
        /// before its own segment.
        /// </summary>
        private static void AddNodePath(StringBuilder sb, DataViewHierarchyAccessor ha, int itemId)
        {
            if (itemId == -1)
            {
                return;
            }

            // add Parent
            AddNodePath(sb, ha, (int)ha.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent));

            // add separator
            sb.Append('/');

            // add this node
            string objectType = ha.GetObjectType(itemId);
            // The indexer throws when objectType is not registered. The builder receives the type
            // name as well, because most builders print it in front of the filter.
            sb.Append(s_vObjectBuilderDictionary[objectType](objectType, ha.GetObjectIdentifier(itemId)));
        }

        public static string RootBuildObjectId(string objectType, object[] objectIdentifier)
        {
            return string.Empty;
        }

        /// <summary>
        /// The identifier is ignored, so every connection node yields the same segment.
        /// </summary>
        public static string ConnectionBuildObjectId(string objectType, object[] objectIdentifier)
        {
            return "Connection";
        }

        public static string CategoriesBuildObjectId(string objectType, object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(64);

            sb.Append(objectType);
            sb.Append("[@Name='");
            sb.Append(objectIdentifier[0]);
            sb.Append("']");

            return sb.ToString();
        }

        public static string OwnerNameBuildObjectId(string objectType, params object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(64);

            sb.Append(objectType);
            sb.Append("[@Owner='");
            sb.Append(objectIdentifier[0]);
            sb.Append("' and @Name='");
            sb.Append(objectIdentifier[1]);
            sb.Append("']");

            return sb.ToString();
        }

        public static string XMLSchemaBuildObjectId(string objectType, object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(64);

            sb.Append(objectType);
            sb.Append("[@Owner='");
            sb.Append(objectIdentifier[0]);
            sb.Append("' and @InternalObjectName='");
            sb.Append(objectIdentifier[1]);
            sb.Append("']");

            return sb.ToString();
        }

        public static string NameBuildObjectId(string objectType, object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(64);

            sb.Append(objectType);
            sb.Append("[@Name='");
            sb.Append(objectIdentifier[0]);
            sb.Append("']");

            return sb.ToString();
        }

        public static string TableObjectBuildObjectId(string objectType, params object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(64);

            sb.Append(objectType);
            sb.Append("[");

            if (objectIdentifier[0] != null)
            {
                sb.Append("@Owner='");
                sb.Append(objectIdentifier[0]);
                sb.Append("' and ");
            }
            if (objectIdentifier[1] != null)
            {
                sb.Append("@Table='");
                sb.Append(objectIdentifier[1]);
                sb.Append("' and ");
            }
            sb.Append("@Name='");
            sb.Append(objectIdentifier[2]);
            sb.Append("']");

            return sb.ToString();
        }

        public static string ViewObjectBuildObjectId(string objectType, params object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(64);

            sb.Append(objectType);
            sb.Append("[");

            if (objectIdentifier[0] != null)
            {
                sb.Append("@Owner='");
                sb.Append(objectIdentifier[0]);
                sb.Append("' and ");
            }
            if (objectIdentifier[1] != null)
            {
                sb.Append("@View='");
                sb.Append(objectIdentifier[1]);
                sb.Append("' and ");
            }
            sb.Append("@Name='");
            sb.Append(objectIdentifier[2]);
            sb.Append("']");

            return sb.ToString();
        }

        /// <summary>
        /// Same three-slot layout, with the parent program at index 1.
        /// </summary>
        public static string ProgramParameterBuildObjectId(string objectType, object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(64);

            sb.Append(objectType);
            sb.Append("[");

            if (objectIdentifier[0] != null)
            {
                sb.Append("@Owner='");
                sb.Append(objectIdentifier[0]);
                sb.Append("' and ");
            }
            if (objectIdentifier[1] != null)
            {
                sb.Append("@Program='");
                sb.Append(objectIdentifier[1]);
                sb.Append("' and ");
            }
            sb.Append("@Name='");
            sb.Append(objectIdentifier[2]);
            sb.Append("']");

            return sb.ToString();
        }


		public static string PackageMethodBuildObjectId(string objectType, object[] objectIdentifier)
		{
			StringBuilder sb = new StringBuilder(128);

			sb.Append(objectType);
			sb.Append("[");
			sb.Append("@QualifiedName='");
			sb.Append(objectIdentifier[3]);
			// The "' and " here also closes the quoted qualified name, so the final "']" closes
			// whichever value was written last.
			if (objectIdentifier[4] != null)
			{
				sb.Append("' and ");
				sb.Append("@Owner='");
				sb.Append(objectIdentifier[4]);
			}
			sb.Append("']");

			return sb.ToString();
		}

		/// <summary>
		/// Owner, package, id and program at indexes 0 to 3 are each optional, and the name at
		/// index 4 is always written.
		/// </summary>
		public static string PackageProgramParameterBuildObjectId(string objectType, object[] objectIdentifier)
		{
			StringBuilder sb = new StringBuilder(128);

			sb.Append(objectType);
			sb.Append("[");

			if (objectIdentifier[0] != null)
			{
				sb.Append("@Owner='");
				sb.Append(objectIdentifier[0]);
				sb.Append("' and ");
			}
			if (objectIdentifier[1] != null)
			{
				sb.Append("@Package='");
				sb.Append(objectIdentifier[1]);
				sb.Append("' and ");
			}
			if (objectIdentifier[2] != null)
			{
				sb.Append("@Id='");
				sb.Append(objectIdentifier[2]);
				sb.Append("' and ");
			}
			if (objectIdentifier[3] != null)
			{
				sb.Append("@Program='");
				sb.Append(objectIdentifier[3]);
				sb.Append("' and ");
			}
			sb.Append("@Name='");
			sb.Append(objectIdentifier[4]);
			sb.Append("']");

			return sb.ToString();
		}

		/// <summary>
		/// Owner and type name at indexes 0 and 1 are optional, and the attribute name at index 2
		/// is always written.
		/// </summary>
		public static string UDTAttributeBuildObjectId(string objectType, object[] objectIdentifier)
		{
			StringBuilder sb = new StringBuilder(128);

			sb.Append(objectType);
			sb.Append("[");

			if (objectIdentifier[0] != null)
			{
				sb.Append("@Owner='");
				sb.Append(objectIdentifier[0]);
				sb.Append("' and ");
			}
			if (objectIdentifier[1] != null)
			{
				sb.Append("@TypeName='");
				sb.Append(objectIdentifier[1]);
				sb.Append("' and ");
			}
			sb.Append("@Name='");
			sb.Append(objectIdentifier[2]);
			sb.Append("']");

			return sb.ToString();
		}

		/// <summary>
		/// Four-slot layout: owner, type name and method id are optional, and the name at index 3
		/// is always written.
		/// </summary>
		public static string UDTMethodBuildObjectId(string objectType, object[] objectIdentifier)
		{
			StringBuilder sb = new StringBuilder(128);

			sb.Append(objectType);
			sb.Append("[");

			if (objectIdentifier[0] != null)
			{
				sb.Append("@Owner='");
				sb.Append(objectIdentifier[0]);
				sb.Append("' and ");
			}
			if (objectIdentifier[1] != null)
			{
				sb.Append("@TypeName='");
				sb.Append(objectIdentifier[1]);
				sb.Append("' and ");
			}
			if (objectIdentifier[2] != null)
			{
				sb.Append("@Id='");
				sb.Append(objectIdentifier[2]);
				sb.Append("' and ");
			}
			sb.Append("@Name='");
			sb.Append(objectIdentifier[3]);
			sb.Append("']");

			return sb.ToString();
		}

		/// <summary>
		/// Five-slot layout: owner, method type name, method and method id at indexes 0 to 3 are
		/// optional, and the name at index 4 is always written.
		/// </summary>
		public static string UDTMethodParameterBuildObjectId(string objectType, object[] objectIdentifier)
		{
			StringBuilder sb = new StringBuilder(128);

			sb.Append(objectType);
			sb.Append("[");

			if (objectIdentifier[0] != null)
			{
				sb.Append("@Owner='");
				sb.Append(objectIdentifier[0]);
				sb.Append("' and ");
			}
			if (objectIdentifier[1] != null)
			{
				sb.Append("@MethodTypeName='");
				sb.Append(objectIdentifier[1]);
				sb.Append("' and ");
			}
			if (objectIdentifier[2] != null)
			{
				sb.Append("@Method='");
				sb.Append(objectIdentifier[2]);
				sb.Append("' and ");
			}
			if (objectIdentifier[3] != null)
			{
				sb.Append("@MethodId='");
				sb.Append(objectIdentifier[3]);
				sb.Append("' and ");
			}
			sb.Append("@Name='");
			sb.Append(objectIdentifier[4]);
			sb.Append("']");

			return sb.ToString();
		}

		public static string UDTMethodResultBuildObjectId(string objectType, object[] objectIdentifier)
		{
			StringBuilder sb = new StringBuilder(128);

			sb.Append(objectType);
			sb.Append("[");

			if (objectIdentifier[0] != null)
			{
				sb.Append("@Owner='");
				sb.Append(objectIdentifier[0]);
			}
			if (objectIdentifier[1] != null)
			{
				// A '[' as the last character means no clause has been written yet, so no
				// separator is needed. Otherwise "' and " closes the previous value's quote before
				// the next clause.
				if(sb[sb.Length - 1] != '[')
				{
					sb.Append("' and ");
				}

				sb.Append("@MethodTypeName='");
				sb.Append(objectIdentifier[1]);
			}
			if (objectIdentifier[2] != null)
			{
				if (sb[sb.Length - 1] != '[')
				{
					sb.Append("' and ");
				}

				sb.Append("@Method='");
				sb.Append(objectIdentifier[2]);
			}
			if (objectIdentifier[3] != null)
			{
				if (sb[sb.Length - 1] != '[')
				{
					sb.Append("' and ");
				}

				sb.Append("@MethodId='");
				sb.Append(objectIdentifier[3]);
			}
			sb.Append("']");

			return sb.ToString();
		}

        /// <summary>
        /// Owner, table and index at indexes 0 to 2 are optional, and the column name at index 3 is
        /// always written.
        /// </summary>
        public static string TableIndexColumnBuildObjectId(string objectType, object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(128);

            sb.Append(objectType);
            sb.Append("[");

            if (objectIdentifier[0] != null)
            {
                sb.Append("@Owner='");
                sb.Append(objectIdentifier[0]);
                sb.Append("' and ");
            }
            if (objectIdentifier[1] != null)
            {
                sb.Append("@Table='");
                sb.Append(objectIdentifier[1]);
                sb.Append("' and ");
            }
            if (objectIdentifier[2] != null)
            {
                sb.Append("@Index='");
                sb.Append(objectIdentifier[2]);
                sb.Append("' and ");
            }
            sb.Append("@Name='");
            sb.Append(objectIdentifier[3]);
            sb.Append("']");

            return sb.ToString();
        }

        /// <summary>
        /// Same four-slot layout as the index column builder, with the constraint at index 2.
        /// </summary>
        public static string TableConstraintColumnBuildObjectId(string objectType, object[] objectIdentifier)
        {
            StringBuilder sb = new StringBuilder(128);

            sb.Append(objectType);
            sb.Append("[");

            if (objectIdentifier[0] != null)
            {
                sb.Append("@Owner='");
                sb.Append(objectIdentifier[0]);
                sb.Append("' and ");
            }
            if (objectIdentifier[1] != null)
            {
                sb.Append("@Table='");
                sb.Append(objectIdentifier[1]);
                sb.Append("' and ");
            }
            if (objectIdentifier[2] != null)
            {
                sb.Append("@Constraint='");
                sb.Append(objectIdentifier[2]);
                sb.Append("' and ");
            }
            sb.Append("@Name='");
            sb.Append(objectIdentifier[3]);
            sb.Append("']");

            return sb.ToString();
        }

        /// <summary>
        /// Uses the nearest ancestor of type "Schema", never the node itself. Returns null when
        /// there is no such ancestor or when its "Name" property is not a string.
        /// </summary>
        internal static  string GetOwnerSchemaName(DataViewHierarchyAccessor dva, int itemId)
        {
            string schemaName = null;
            int schemaItemId = OracleEventCommandHandler.FindParentType(dva, itemId, "Schema");
            
            if (schemaItemId != -1) 
            {
                schemaName = dva.GetObjectProperty(schemaItemId, "Name") as string;
            }
            return schemaName;
        }

    } // class OracleEventCommandHandler


    // Class OracleActionEventCommandHandler define a class which will register and de-register the events
    abstract class OracleActionEventCommandHandler : OracleEventCommandHandler, IOracleProviderDocumentDataEventConnector
    {
        /// <summary>
        /// Shared per derived class: each document data object maps to the handlers attached to it.
        /// AttachEventHandler creates entries, and ObjectDocumentRemoved deletes an entry once its
        /// list is empty.
        /// </summary>
        protected abstract  Dictionary<Object, List<OracleActionEventCommandHandler>> ActionEventCommandHandlerList { get; }
        /// <summary>
        /// Called by AttachEventHandler after the object type fields are set and before the handler
        /// is added to the list.
        /// </summary>
        protected abstract void RegisterToEvent(OracleUILDocDataBase docBase);

        /// <summary>
        /// Stays UnknownType with an empty name until AttachEventHandler succeeds.
        /// </summary>
        protected OracleProviderTypes m_vOracleObjectType;
        protected string m_vOracleObjectTypeName;
#region Constructors
        public OracleActionEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath) : base(ha, parentNodePath, nodePath)
        {
            m_vOracleObjectType = OracleProviderTypes.UnknownType;
            m_vOracleObjectTypeName = String.Empty;
        }
#endregion
        /// <summary>
        /// Handlers are equal when their accessors expose the same hierarchy and both node paths
        /// are non-null and equal. A handler with a null node path therefore equals nothing, not
        /// even itself. A null operand throws NullReferenceException.
        /// </summary>
        public static bool operator == (OracleActionEventCommandHandler o1, OracleActionEventCommandHandler o2)
        {
            if (o1.m_vHA.Hierarchy != o2.m_vHA.Hierarchy) return false;
            if (o1.m_vNodePath == null || o2.m_vNodePath == null || o1.m_vNodePath != o2.m_vNodePath) return false;
            return true;
        }

        public static bool operator != (OracleActionEventCommandHandler o1, OracleActionEventCommandHandler o2)
        {
            return !(o1 == o2);
        }

        public override bool Equals(object obj)
        {
            OracleActionEventCommandHandler o2 = obj as OracleActionEventCommandHandler;
            // The cast to object makes the null test skip the overloaded operator, which would
            // otherwise dereference null.
            if ((object)o2 != null && this == o2) return true;
            return false;
        }

        /// <summary>
        /// XORs the node path hash with the accessor object's own hash, leaving out whichever of
        /// the two is null.
        /// </summary>
        public override int GetHashCode() 
        {
            int hashCode = 0;
            if (m_vNodePath != null) hashCode ^= m_vNodePath.GetHashCode();
            if (m_vHA != null) hashCode ^= m_vHA.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Returns false and registers nothing when an equal handler (same hierarchy and node path)
        /// is already attached to dd. Otherwise it sets the object type, lets the derived class
        /// register, adds this handler to dd's list and subscribes to the global document-removed
        /// event. Each successful attach adds one subscription, so a handler attached to two
        /// documents is subscribed twice.
        /// </summary>
        public virtual bool AttachEventHandler(OracleUILDocDataBase dd, int objectType)
        {
            List<OracleActionEventCommandHandler> refList = null;
            // register to doc removed event and attach this handler to the list for the document.
#region check CommandHandler is in Document data event command list           
            try
            {
                // If the lookup throws, refList stays null and a fresh list replaces whatever was
                // stored for dd.
                if (ActionEventCommandHandlerList.ContainsKey(dd)) refList = ActionEventCommandHandlerList[dd];
            }
            catch (Exception)
            {
            }
            if (refList == null)
            {
                refList = new List<OracleActionEventCommandHandler>();
                ActionEventCommandHandlerList[dd] = refList;
            }
            else
            {
                // The duplicate check uses the overloaded ==, so a different instance for the same
                // node also counts as already attached.
                foreach(OracleActionEventCommandHandler ec in refList)
                {
                    if (this == ec) return false;
                }
            }
#endregion
            // Set before RegisterToEvent so that the derived registration can use the type and its
            // display name.
            m_vOracleObjectType = (OracleProviderTypes)objectType;
            m_vOracleObjectTypeName = OracleProviderTypeNames.GetProviderObjectTypeName(m_vOracleObjectType);
            RegisterToEvent(dd);
            // attach to the list.
            refList.Add(this);
            // Subscribes only after the handler is in the list, so the removal callback can find
            // it there.
            OracleUILGlobal.DocRemoved += new OracleUILDocDataEventHandler(ObjectDocumentRemoved);
            return true;
        }
        /// <summary>
        /// Acts only when the removed document has a list that still holds this handler. Any
        /// failure, including event args of another type (which leave ed null), is swallowed so
        /// that the global event keeps dispatching to other handlers.
        /// </summary>
        protected virtual void ObjectDocumentRemoved(object sender, EventArgs e)
        {
            try
            {
                OracleUILDocDataEventArgs ed = e as OracleUILDocDataEventArgs;
                if (ActionEventCommandHandlerList.ContainsKey(ed.DocData))
                {
                    // List.Remove matches with the overridden Equals, so it removes the first
                    // entry for the same hierarchy and node path, which need not be this exact
                    // instance.
                    List<OracleActionEventCommandHandler> refList = ActionEventCommandHandlerList[ed.DocData];
                    // detach from the list
                    if (refList.Remove(this))
                    {
                        // Removes one subscription, because a delegate for the same method and
                        // target compares equal to the one added in AttachEventHandler.
                        OracleUILGlobal.DocRemoved -= new OracleUILDocDataEventHandler(ObjectDocumentRemoved);
                        // The document's entry is dropped only when its last handler leaves, so a
                        // later attach starts with a new list.
                        if (refList.Count == 0) ActionEventCommandHandlerList.Remove(ed.DocData);
                    }
                }
            }
            catch(Exception )
            {
            }
        }
    } // class OracleActionEventCommandHandler
} // namespace Oracle.VsDevTools.DDEX

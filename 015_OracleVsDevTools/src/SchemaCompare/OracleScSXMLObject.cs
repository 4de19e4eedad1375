/*
 * Abstract base for objects that turn a schema-compare object, or one side of a difference, into
 * an SXML XmlDocument exposed through the lazily created XML property. Subclasses implement
 * LoadFromObj and LoadFromDiff, start documents with BuildRootElement, and map property names to
 * element names with GetSXMLNodeName. Results are read back with GetSXMLNodeValue. The protected
 * helpers flatten property descriptors into string dictionaries: GetValueProperties for an
 * object's own values, and GetCollectionProperties and GetAllCollectionProperties for its child
 * collections. GetNotNullColumns scans such column dictionaries. The constants supply element
 * names, labels and literal values for the subclasses.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
   /// <summary>
   /// Each instance holds the object type and the two schema names given at construction, plus one
   /// XML document.
   /// </summary>
   abstract class OracleScSXMLObject
   {
      #region Constants

      #region Trigger constants
      /// <summary>
      /// The regions only group the constants for reading. All of them share one class scope, so a
      /// new constant needs a name no other region already uses.
      /// </summary>
      protected const string s_strTriggerName = "TRIGGER NAME";
      protected const string s_strOnDatabase = "On Database";
      protected const string s_strDot = ".";
      protected const string s_strTargetSchema = "TARGET SCHEMA";
      protected const string s_strOnFollowedBySpace = "On ";
      #endregion

      #region Index constants
      protected const string s_strIndex = "INDEX";
      protected const string s_strColumnPosition = "COLUMN POSITION";
      protected const string s_strColumnID = "COLUMNID";
      protected const string s_strDESC = "DESC";
      protected const string s_strDESCEND = "DESCEND";

      #endregion

      #region User constants
      protected const string s_strRole = "ROLE";
      /// <summary>
      /// NAME is the element written under SCHEMA_OBJ in the code SXML. It is also the key
      /// GetNotNullColumns reads a column's name from.
      /// </summary>
      protected const string s_strName = "NAME";
      protected const string s_strSchema = "SCHEMA";
      protected const string s_strDBLink = "DB_LINK";
      protected const string s_strUserName = "USERNAME";
      protected const string s_strSchemaName = "SCHEMA_NAME";
      protected const string s_strType = "TYPE";
      protected const string s_strFixedUser = "FIXED_USER";
      protected const string s_strValue1 = "value1";
      /// <summary>
      /// src together with s_strTwo forms the src="2" attribute put on each COMPILER_INFO child in
      /// the code SXML.
      /// </summary>
      protected const string s_strSrc = "src";
      protected const string s_strOne = "1";
      protected const string s_strTwo = "2";
      protected const string s_strRemoteHost = "REMOTE_HOST";
      protected const string s_strConnUser = "CONNECTED_USER";
      #endregion

      #region Database/Schema Trigger constants
      /// <summary>
      /// Several constants come in pairs where the spaced form, passed through the base
      /// GetSXMLNodeName, becomes the underscore form. For example, TRIGGER TYPE becomes
      /// TRIGGER_TYPE, the value of s_strTrigger_Type.
      /// </summary>
      protected const string s_strTriggerType = "TRIGGER TYPE";
      protected const string s_strTrigger_Type = "TRIGGER_TYPE";
      protected const string s_strTriggeringEvent = "TRIGGERING EVENT";
      protected const string s_strWhenClause = "WHEN CLAUSE";
      protected const string s_strWhenCondition = "WHEN_CONDITION";
      protected const string s_strInvalid = "INVALID";
      protected const string s_strError = "ERROR";
      protected const string s_strActionType = "ACTION TYPE";
      protected const string s_strPlSQL = "PL/SQL";
      protected const string s_strPlSQLBlock = "PLSQL_BLOCK";
      protected const string s_strCallProc = "CALL_PROCEDURE";
      protected const string s_strTriggerBody = "TRIGGER BODY";
      protected const string s_strColList = "COL_LIST";
      protected const string s_strColListItem = "COL_LIST_ITEM";
      protected const string s_strTrigger = "TRIGGER";
      protected const string s_strMinValue = "MINVALUE";
      protected const string s_strOwner = "OWNER";
      protected const string s_strEventList = "EVENT_LIST";
      protected const string s_strEvent = "EVENT";
      protected const string s_strEventListItem = "EVENT_LIST_ITEM";
      protected const string s_strDdlEvent = "DDL_EVENT";
      protected const string s_strObjectType = "OBJECTTYPE";
      protected const string s_strDatabase = "DATABASE";
      protected const string s_strDatabaseTrigger = "DatabaseTrigger";
      protected const string s_strSchemaTrigger = "SchemaTrigger";
      protected const string s_strDatabaseEvent = "DATABASE_EVENT";
      #endregion

      #region DML Trigger constants
      protected const string s_strTableOwner = "TABLE OWNER";
      protected const string s_strViewOwner = "VIEW OWNER";
      protected const string s_strTableName = "TABLE NAME";
      protected const string s_strViewName = "VIEW NAME";
      protected const string s_strOldAs = "OLD_AS";
      protected const string s_strNewAs = "NEW_AS";
      protected const string s_strParentAs = "PARENT_AS";
      protected const string s_strOld = "OLD";
      protected const string s_strNew = "NEW";
      protected const string s_strParent = "PARENT";
      protected const string s_strAs = "AS";
      protected const string s_strReferencing = "REFERENCING";
      protected const string s_strReferencingNames = "REFERENCING NAMES";
      protected const string s_strNestedTableColumn = "NESTED_TABLE_COLUMN";
      protected const string s_strNestedColumnName = "NESTED COLUMN NAME";
      protected const string s_strDescription = "DESCRIPTION";
      protected const string s_strDmlEvent = "DML_EVENT";
      protected const string s_strOr = "OR";
      protected const string s_strOn = "ON";
      protected const string s_strOf = "OF";
      #endregion

      #region Synonym constants
      protected const string s_strUser = "USER";
      protected const string s_strSynonym = "SYNONYM";
      protected const string s_strSingleSpace = " ";
      protected const string s_strObjectSchema = "OBJECT_SCHEMA";
      protected const string s_strObjectName = "OBJECT_NAME";
      #endregion

      #region Sequence constants
      protected const string s_strSequence = "SEQUENCE";
      protected const string s_strY = "Y";
      protected const string s_strN = "N";
      protected const string s_strOrder = "ORDER";
      protected const string s_strCycle = "CYCLE";
      protected const string s_strCache = "CACHE";
      protected const string s_strMaxValue = "MAXVALUE";
      protected const string s_strIncrement = "INCREMENT";
      protected const string s_strStartWith = "START_WITH";
      #endregion

      #region Constraint constants
      protected const string s_StrConstraints = "constraints";
      protected const string s_strCheckConstraintList = "CHECK_CONSTRAINT_LIST";
      protected const string s_strCheckConstraintListItem = "CHECK_CONSTRAINT_LIST_ITEM";
      protected const string s_strCondition = "CONDITION";
      protected const string s_strPrimaryKeyConstraintList = "PRIMARY_KEY_CONSTRAINT_LIST";
      protected const string s_strPrimaryKeyConstraintListItem = "PRIMARY_KEY_CONSTRAINT_LIST_ITEM";
      protected const string s_strDeferrable = "DEFERRABLE";
      protected const string s_strDisabled = "DISABLED";
      protected const string s_strNovalidate = "NOVALIDATE";
      protected const string s_strInitiallyDeferred = "INITIALLY_DEFERRED";
      protected const string s_strUsingIndex = "USING_INDEX";
      protected const string s_strUniqueKeyConstraintList = "UNIQUE_KEY_CONSTRAINT_LIST";
      protected const string s_strUniqueKeyConstraintListItem = "UNIQUE_KEY_CONSTRAINT_LIST_ITEM";
      protected const string s_strForeigneKeyConstraintList = "FOREIGN_KEY_CONSTRAINT_LIST";
      protected const string s_strForeigneKeyConstraintListItem = "FOREIGN_KEY_CONSTRAINT_LIST_ITEM";
      protected const string s_strReferences = "REFERENCES";
      protected const string s_strOnDelete = "ON_DELETE";
      protected const string s_strCascade = "CASCADE";
      protected const string s_strSet_Null = "SET_NULL";
      /// <summary>
      /// With the base mapping, SET NULL becomes SET_NULL, the value of s_strSet_Null.
      /// </summary>
      protected const string s_strSetNull = "SET NULL";
      protected const string s_strDisable = "DISABLE";
      protected const string s_strEnable = "ENABLE";
      protected const string s_strEnabled = "ENABLED";
      #endregion

      #region Table constants
      protected const string s_strColumns = "COLUMNS";
      protected const string s_strColumn = "COLUMN";
      protected const string s_strOracleScTableColumn = "ORACLESCTABLECOLUMN";
      protected const string s_strUserSpaceName = "USER NAME";
      protected const string s_strTable = "TABLE";
      protected const string s_strRelationalTable = "RELATIONAL_TABLE";
      protected const string s_strPhysicalProperties = "PHYSICAL_PROPERTIES";
      protected const string s_strHeapTable = "HEAP_TABLE";
      protected const string s_strSegmentAttributes = "SEGMENT_ATTRIBUTES";
      protected const string s_strStorage = "STORAGE";
      protected const string s_strDataDefault = "DATA DEFAULT";
      protected const string s_strDefault = "DEFAULT";
      protected const string s_strIncludeColumn = "INCLUDE COLUMN";
      protected const string s_strTablespaceName = "TABLESPACE NAME";
      protected const string s_strPercentageFree = "PERCENTAGE FREE";
      protected const string s_strPercentageUsed = "PERCENTAGE USED";
      protected const string s_strInitialTransactions = "INITIAL TRANSACTIONS";
      protected const string s_strMaximumTransactions = "MAXIMUM TRANSACTIONS";
      protected const string s_strInitialExtent = "INITIAL EXTENT";
      protected const string s_strPercentageIncrease = "PERCENTAGE INCREASE";
      protected const string s_strPercentageThreshold = "PERCENTAGE THRESHOLD";
      protected const string s_strFreeLists = "FREELISTS";
      /// <summary>
      /// With the base mapping, FREELIST GROUPS becomes FREELIST_GROUPS (s_strFreeList_Groups), and
      /// BUFFER POOL becomes BUFFER_POOL (s_strBuffer_Pool).
      /// </summary>
      protected const string s_strFreeListGroups = "FREELIST GROUPS";
      protected const string s_strFreeList_Groups = "FREELIST_GROUPS";
      protected const string s_strBufferPool = "BUFFER POOL";
      protected const string s_strCompression = "COMPRESSION";
      protected const string s_strCharSemantics = "CHAR_SEMANTICS";
      protected const string s_strC = "C";
      protected const string s_strCharUsed = "CHAR USED";
      protected const string s_strCharColLength = "CHARACTER COLUMN LENGTH";
      protected const string s_strDataTypeCharacter = "CHARACTER";
      protected const string s_strDataTypeChar = "CHAR";
      protected const string s_strDataTypeNationalCharacter = "NATIONAL CHARACTER";
      protected const string s_strDataTypeNChar = "NCHAR";
      protected const string s_strDataTypeVarchar2 = "VARCHAR2";
      protected const string s_strDataTypeNVarchar2 = "NVARCHAR2";
      protected const string s_strDataTypeVarchar = "VARCHAR";
      protected const string s_strDataTypeNationalChar = "NATIONAL CHAR";
      protected const string s_strDataTypeNationalCharacterVarying = "NATIONAL CHARACTER VARYING";
      protected const string s_strDataTypeNationalCharVarying = "NATIONAL CHAR VARYING";
      protected const string s_strDataTypeNCharVarying = "NCHAR VARYING";
      protected const string s_strTablespace = "TABLESPACE";
      protected const string s_strYes = "YES";
      protected const string s_strLength = "LENGTH";
      protected const string s_strCol_Id = "COL_ID";
      protected const string s_strDataType = "DATATYPE";
      protected const string s_strPrecision = "PRECISION";
      protected const string s_strScale = "SCALE";
      protected const string s_strNullable = "NULLABLE";
      protected const string s_strCompress = "COMPRESS";
      protected const string s_strLogging = "LOGGING";
      protected const string s_strPCTFree = "PCTFREE";
      protected const string s_strPCTUsed = "PCTUSED";
      protected const string s_strIniTrans = "INITRANS";
      protected const string s_strInitial = "INITIAL";
      protected const string s_strNext = "NEXT";
      protected const string s_strNextExtent = "NEXT EXTENT";
      protected const string s_strMinExtents = "MINEXTENTS";
      protected const string s_strMaxExtents = "MAXEXTENTS";
      protected const string s_strPCTIncrease = "PCTINCREASE";
      protected const string s_strBuffer_Pool = "BUFFER_POOL";
      protected const string s_strMinimumExtents = "MINIMUM EXTENTS";
      protected const string s_strMaximumExtents = "MAXIMUM EXTENTS";
      protected const string s_strDataLength = "DATA LENGTH";
      /// <summary>
      /// Holds the same text as s_strColumnID, so a COLUMNID key compares equal against either
      /// constant.
      /// </summary>
      protected const string s_strColumnId = "COLUMNID";
      protected const string s_strDataSpaceType = "DATA TYPE";
      protected const string s_strDataPrecision = "DATA PRECISION";
      protected const string s_strDataScale = "DATA SCALE";
      /// <summary>
      /// GetNotNullColumns compares each mapped property name with this value. Under the base
      /// mapping, a key written as NOT NULL or not null matches.
      /// </summary>
      protected const string s_strNot_Null = "NOT_NULL";
      protected const string s_strPrefixLength = "PREFIX LENGTH";
      protected const string s_strIdentityColumn = "IDENTITY_COLUMN";
      protected const string s_strGeneration = "GENERATION";
      protected const string s_strOnNull = "ON_NULL";
      protected const string s_strIndexAttributes = "INDEX_ATTRIBUTES";
      protected const string s_strOnTable = "ON_TABLE";
      protected const string s_strTableIndex = "TABLE_INDEX";
      protected const string s_strIndexType = "INDEX TYPE";
      protected const string s_strUniqueness = "UNIQUENESS";
      protected const string s_strUnique = "UNIQUE";
      protected const string s_strBitmap = "BITMAP";
      protected const string s_strColumnName = "COLUMN NAME";
      protected const string s_strBitmapJoinIndex = "BITMAP_JOIN_INDEX";
      /// <summary>
      /// Carriage return, line feed and a slash. GetCode appends it after the source text, so
      /// "END;" becomes "END;" followed by CR LF and "/".
      /// </summary>
      protected const string s_strForwardSlash = "\r\n/";
      #endregion

      #region XML constants
      protected const string s_strXMLTable = "XMLTYPE_TABLE";
      protected const string s_strColumn_Properties = "COLUMN_PROPERTIES";
      protected const string s_strXMLColumns = "XMLCOLUMNS";
      protected const string s_strXMLType = "XMLTYPE";
      protected const string s_strXMLType_Properties = "XMLTYPE_PROPERTIES";
      protected const string s_strXMLType_Storage = "XMLTYPE_STORAGE";
      protected const string s_strStoreAs = "STORE_AS";
      protected const string s_strStorageType = "STORAGE TYPE";
      protected const string s_strXMLSpaceSchema = "XML SCHEMA";
      protected const string s_strXMLSchema = "XMLSCHEMA";
      protected const string s_strElementSpaceName = "ELEMENT NAME";
      protected const string s_strElement = "ELEMENT";
      protected const string s_strID = "ID";
      protected const string s_strAllowAnySchema = "ALLOW_ANYSCHEMA";
      protected const string s_strDisallowNonSchema = "DISALLOW_NONSCHEMA";
      protected const string s_strNonSchema = "NON SCHEMA";
      protected const string s_strAnySchema = "ANY SCHEMA";
      #endregion

      #region IOT Constants
      protected const string s_strObjectColumnProperties = "OBJECT_COLUMN_PROPERTIES";
      protected const string s_strOfType = "OF_TYPE";
      protected const string s_strSys = "SYS";
      protected const string s_strIndexOrgTable = "INDEX_ORGANIZED_TABLE";
      protected const string s_strOverFlow = "OVERFLOW";
      protected const string s_strPCTThreshold = "PCTTHRESHOLD";
      protected const string s_strIncluding = "INCLUDING";
      protected const string s_strMappingTable = "MAPPING_TABLE";
      protected const string s_strIOTMAPPING = "IOT_MAPPING";
      protected const string s_strIOTOVERFLOW = "IOT_OVERFLOW";
      protected const string s_strNo = "NO";
      #endregion

      #region MLOG Constants
      protected const string s_strTEXT = "TEXT";
      protected const string s_strObjectIdentifier = "OBJECT IDENTIFIER";
      #endregion
      #endregion

      #region Member Variables
      /// <summary>
      /// Backing store for XML. It is null until XML is first read, then kept for the life of the
      /// instance.
      /// </summary>
      private XmlDocument m_xmlDoc = null;
      #endregion

      #region Abstract Methods
      /// <summary>
      /// Subclasses build their SXML here. The code-object subclass loads its result into XML and
      /// returns true.
      /// </summary>
      public abstract bool LoadFromObj(IOracleScObject scObj, string schemaName, List<Oracle.VsDevTools.SchemaCompare.UserInterface.SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName);
      public abstract bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection,
                                        List<Oracle.VsDevTools.SchemaCompare.UserInterface.SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName);
      #endregion

      #region Properties
      /// <summary>
      /// Gets the Name of the Source schema.
      /// </summary>
      internal string SourceSchemaName { get; private set; }

      /// <summary>
      /// Gets the Name of the Target schema.
      /// </summary>
      internal string TargetSchemaName { get; private set; }

      /// <summary>
      /// Gets the Object Type.
      /// </summary>
      internal OracleScObjectType ObjectType { get; private set; }

      /// <summary>
      /// Gets the Xml.
      /// </summary>
      internal XmlDocument XML
      {
         get
         {
            // Created on first access, so XML is never null, and an instance that was never loaded
            // exposes an empty document.
            if (null == m_xmlDoc)
            {
               m_xmlDoc = new XmlDocument();
            }
            return m_xmlDoc;
         }
      }
      #endregion

      #region Constructor
      /// <summary>
      /// Only records the identity values; the XML document stays unallocated until it is first
      /// read.
      /// </summary>
      public OracleScSXMLObject(OracleScObjectType objType, string srcSchemaName, string tgtSchemaName)
      {
         this.ObjectType = objType;
         this.SourceSchemaName = srcSchemaName;
         this.TargetSchemaName = tgtSchemaName;
      }
      #endregion

      #region Common Methods
      /// <summary>
      /// Value of the first element of the SXML with the given name; empty when there is none.
      /// </summary>
      public virtual string GetSXMLNodeValue(string nodePath)
      {
         // The argument is matched against element names, not evaluated as a path. Matches come in
         // document order, so in the code SXML, NAME finds the SCHEMA_OBJ name under the type
         // element when the schema was appended. Otherwise it finds the NAME inside the ALTER
         // element. InnerText joins the text of all descendants.
         XmlNodeList nodes = XML.GetElementsByTagName(nodePath);
         return (nodes.Count > 0) ? nodes[0].InnerText : string.Empty;
      }

      /// <summary>
      /// Starts doc with a version-1.0 declaration that has no encoding or standalone value. It
      /// then adds one root element with an xmlns attribute and version="1.0", and returns that
      /// root for the caller to fill. doc must not have a document element yet, since XmlDocument
      /// accepts only one.
      /// </summary>
      public virtual XmlElement BuildRootElement(XmlDocument doc, string rootName)
      {
         XmlDeclaration xmldecl;
         xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
         doc.AppendChild(xmldecl);
         XmlElement root = doc.CreateElement(rootName);
         doc.AppendChild(root);
         root.SetAttribute("xmlns", "http://xmlns.oracle.com/ku");
         root.SetAttribute("version", "1.0");

         return root;
      }

      /// <summary>
      /// Convenience form that passes a null value. The base mapping ignores the value, but
      /// overrides of the two-argument form receive null.
      /// </summary>
      public virtual string GetSXMLNodeName(string schemaCompareNodeName)
      {
         return GetSXMLNodeName(schemaCompareNodeName, null);
      }

      public virtual string GetSXMLNodeName(string schemaCompareNodeName, string value)
      {
         //default behavior on root level just uppercase the node name and remove any spaces

         string strReturn = string.Empty;

         // ToUpper uses the current culture, and only spaces become underscores. "Trigger Type"
         // gives TRIGGER_TYPE, while tabs and hyphens are left as they are. A null name throws.
         strReturn = schemaCompareNodeName.ToUpper().Replace(' ', '_');

         return strReturn;
      }

      /// <summary>
      /// Returns a dictionary of property values -> keyed by the upper case name of the property
      /// </summary>
      /// <param name="scObj">The OracleScObject to get the ValueDictionary of</param>
      /// <param name="criteria"></param>
      /// <returns></returns>
      protected Dictionary<string, string> GetValueProperties(IOracleScObject scObj, OracleScPropertyDescriptorFlags criteria)
      {
         // Each value goes through string.Format, so a null value becomes an empty string. Keys
         // are the uppercased descriptor names; if two names collide after uppercasing, the later
         // descriptor overwrites the earlier entry.
         Dictionary<string, string> ret = new Dictionary<string, string>();

         //get the values dictionary
         IEnumerator<IOracleScObjectGenericPropertyDescriptor> iter = scObj.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, criteria);
         while (iter.MoveNext())
         {
            IOracleScGenericObjectValuePropertyDescriptor propDesc =
               iter.Current as IOracleScGenericObjectValuePropertyDescriptor;
            if (propDesc != null)
            {
               string strPropVal = string.Format("{0}", propDesc.GetValue(scObj));

               // Only the exact All criterion keeps empty values; any other criterion drops them.
               // Example: Name = T1 and Logging = null give {NAME: T1} under Comparable, but
               // {NAME: T1, LOGGING: ""} under All.
               if (criteria != OracleScPropertyDescriptorFlags.All)
               {
                  if (strPropVal != string.Empty)
                  {
                     ret[propDesc.Name.ToUpper()] = strPropVal;
                  }
               }
               else
               {
                  ret[propDesc.Name.ToUpper()] = strPropVal;
               }
            }
         }

         return ret;
      }

      /// <summary>
      /// This method checks if the column is NOT NULL or not
      /// </summary>
      /// <param name="columns"></param>
      /// <returns></returns>
      protected List<string> GetNotNullColumns(Dictionary<string, Dictionary<string, string>> columns)
      {
         // Returns the NAME entry of each inner dictionary that has at least one key/value pair
         // mapping, through the virtual GetSXMLNodeName, to NOT_NULL. The outer keys are not used.
         // A null input gives an empty list.
         List<string> ret = new List<string>();
         if (null != columns)
         {
            foreach (Dictionary<string, string> dict in columns.Values)
            {
               foreach (KeyValuePair<string, string> pair in dict)
               {
                  string strKey = GetSXMLNodeName(pair.Key, pair.Value);
                  if ((string.Empty != strKey) && (strKey.Equals(s_strNot_Null)))
                  {
                     // A matching column dictionary must hold a NAME key, or the indexer throws
                     // KeyNotFoundException. The break ends the scan at the first hit, so each
                     // column is listed at most once.
                     ret.Add(dict[s_strName]);
                     break;
                  }
               }
            }
         }
         return ret;
      }
      
      /// <summary>
      /// Returns a dictionary of collections -> names, values mapping of the collection
      /// </summary>
      /// <param name="scObj">The OracleScObject to get the Collection Dictionary of</param>
      /// <returns></returns>
      protected Dictionary<string, Dictionary<string, Dictionary<string, string>>> GetCollectionProperties(IOracleScObject scObj)
      {
         // Result shape: uppercase collection name, then item Name exactly as given (not
         // uppercased), then uppercase property name mapped to a non-empty value string. Only
         // comparable collections and the comparable value properties of their items are read.
         Dictionary<string, Dictionary<string, Dictionary<string, string>>> ret =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

         //get the collections dictionary
         IEnumerator<IOracleScObjectGenericPropertyDescriptor> collIter =
            scObj.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Collection,
                                                   OracleScPropertyDescriptorFlags.Comparable);
         while (collIter.MoveNext())
         {
            OracleScCollectionPropertyDescriptor collDesc =
               collIter.Current as OracleScCollectionPropertyDescriptor;
            if (collDesc != null)
            {
               string strCollName = collDesc.Name.ToUpper();

               // Every comparable collection gets an entry even when its data is null, so callers
               // can index by collection name for each of them.
               ret[strCollName] = new Dictionary<string, Dictionary<string, string>>();

               //iterate through the dictionary of collections
               IOracleScObjectsCollection coll = collDesc.GetTypedValue(scObj);
               if (coll.TypedData != null)
               {
                  IEnumerator<IOracleScObject> objectIter = coll.TypedData.GetEnumerator();
                  while (objectIter.MoveNext())
                  {
                     // Items must be OracleScObject, since the cast result is used directly. Two
                     // items with the same Name share one slot, and the later item's properties
                     // replace the earlier ones.
                     OracleScObject collItem = objectIter.Current as OracleScObject;
                     ret[strCollName][collItem.Name] = new Dictionary<string, string>();

                     IEnumerator<IOracleScObjectGenericPropertyDescriptor> propIter = collItem.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value,
                                                                                                                                OracleScPropertyDescriptorFlags.Comparable);
                     while (propIter.MoveNext())
                     {
                        IOracleScGenericObjectValuePropertyDescriptor propDesc =
                           propIter.Current as IOracleScGenericObjectValuePropertyDescriptor;
                        if (propDesc != null)
                        {
                           string strPropVal = string.Format("{0}", propDesc.GetValue(collItem));

                           // Empty values are dropped here regardless of flags, so a missing key
                           // means the value was empty or null.
                           if (strPropVal != string.Empty)
                           {
                              ret[strCollName][collItem.Name][propDesc.Name.ToUpper()] = strPropVal;
                           }
                        }
                     }
                  }
               }
            }
         }

         return ret;
      }

      /// <summary>
      /// Returns a dictionary of ALL collections -> names, values mapping of the collection
      /// </summary>
      /// <param name="scObj">The OracleScObject to get the Collection Dictionary of</param>
      /// <returns></returns>
      protected Dictionary<string, Dictionary<string, Dictionary<string, string>>> GetAllCollectionProperties(IOracleScObject scObj)
      {
         // Same result shape and collection filter as GetCollectionProperties; only the per-item
         // descriptor query differs.
         Dictionary<string, Dictionary<string, Dictionary<string, string>>> ret =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

         //get the collections dictionary
         IEnumerator<IOracleScObjectGenericPropertyDescriptor> collIter =
            scObj.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Collection,
                                                   OracleScPropertyDescriptorFlags.Comparable);
         while (collIter.MoveNext())
         {
            OracleScCollectionPropertyDescriptor collDesc =
               collIter.Current as OracleScCollectionPropertyDescriptor;
            if (collDesc != null)
            {
               string strCollName = collDesc.Name.ToUpper();

               ret[strCollName] = new Dictionary<string, Dictionary<string, string>>();

               //iterate through the dictionary of collections
               IOracleScObjectsCollection coll = collDesc.GetTypedValue(scObj);
               if (coll.TypedData != null)
               {
                  IEnumerator<IOracleScObject> objectIter = coll.TypedData.GetEnumerator();
                  while (objectIter.MoveNext())
                  {
                     OracleScObject collItem = objectIter.Current as OracleScObject;
                     ret[strCollName][collItem.Name] = new Dictionary<string, string>();

                     // For each item, this asks for descriptor type None with the All flag instead
                     // of Value with Comparable. Only results that are value descriptors are kept,
                     // and empty values are still dropped, unlike GetValueProperties under All.
                     IEnumerator<IOracleScObjectGenericPropertyDescriptor> propIter = collItem.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.None,
                                                                                                                                OracleScPropertyDescriptorFlags.All);
                     while (propIter.MoveNext())
                     {
                        IOracleScGenericObjectValuePropertyDescriptor propDesc =
                           propIter.Current as IOracleScGenericObjectValuePropertyDescriptor;
                        if (propDesc != null)
                        {
                           string strPropVal = string.Format("{0}", propDesc.GetValue(collItem));

                           if (strPropVal != string.Empty)
                           {
                              ret[strCollName][collItem.Name][propDesc.Name.ToUpper()] = strPropVal;
                           }
                        }
                     }
                  }
               }
            }
         }

         return ret;
      }

      #endregion

      #region Static Characters And Strings

      /// <summary>
      /// Shared separator arrays held as static fields. One is the space-padded " OR " token as a
      /// string array; the others are a single space, space plus line-break characters, and a
      /// comma, as char arrays.
      /// </summary>
      protected static string[] s_strArrOr = new string[] { " OR " };
      protected static char[] s_charArrSpace = new char[] { ' ' };
      protected static char[] s_charArrSpaceAndNewLine = new char[] { ' ', '\n', '\r' };
      protected static char[] s_charArrComma = new char[] { ',' };
      #endregion

   }
}

/*
 * Builds an SXML-style XML document for a code object and loads it into the inherited XML
 * property. LoadFromObj, or LoadFromDiff, which first picks the object and owner from a comparison
 * result, starts with a ROWSET/ROW wrapper. Inside it goes an element named after the object type
 * plus _T, then an optional SCHEMA_OBJ, and then a SOURCE_LINES block holding the whole source as
 * one item. When compile settings exist and are not excluded, an ALTER_<type>_T sibling with
 * COMPILER_INFO is added. GetCode supplies the source text, and GetIndexOfEndOfName finds the
 * object name in it with a static regex to fill POST_NAME_OFF. The tree is built in a fresh
 * XmlDocument and copied into XML only at the end, replacing whatever XML held before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Oracle.VsDevTools.SchemaCompare
{
   /// <summary>
   /// Code-object variant of the SXML base. It overrides BuildRootElement so the type element sits
   /// under ROWSET/ROW, without the xmlns and version attributes the base root gets.
   /// </summary>
   class OracleScCodeObjectSXML : OracleScSXMLObject
   {
       #region Regular Expression

       /// <summary>
       /// This regex matches any whitespace(s),then followed [PACKAGE BODY |PACKAGE |PROCEDURE |FUNCTION ] 
       /// then followed by a space or tab character and then the object name
       /// </summary>
       public static System.Text.RegularExpressions.Regex m_PostNameOffRegex = new System.Text.RegularExpressions.Regex(@"(
                                                                             (
				                                                                (PROCEDURE)
				                                                                |(FUNCTION)
				                                                                |((PACKAGE\s*(BODY )?))
				                                                                )
				                                                            )
				                                                             \s+(?<codeObjectName>(\""?[\w_$#\.@]+\""?))", RegexOptions.IgnoreCase 
                                                                                                                 | RegexOptions.Multiline 
                                                                                                                 | RegexOptions.Compiled  
                                                                                                                 | RegexOptions.IgnorePatternWhitespace 
                                                                                                                 | RegexOptions.CultureInvariant
                                                                                                    );
                   
       #endregion

       #region Constructor
      /// <summary>
      /// Only records the type and both schema names in the base. No XML is built until a Load
      /// method runs.
      /// </summary>
      public OracleScCodeObjectSXML(OracleScObjectType objType, string srcSchemaName, string tgtSchemaName)
         : base(objType, srcSchemaName, tgtSchemaName)
      {
      }
      #endregion

      #region Methods
      /// <summary>
      /// Preconditions: scObj must be an OracleScCodeObject, because GetCode and the settings check
      /// both read from the cast result. excludeObjects must be non-null whenever compile settings
      /// are present. The method returns true on every path that completes.
      /// </summary>
      public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<Oracle.VsDevTools.SchemaCompare.UserInterface.SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
      {
         // The upper-cased enum member name. It names the type element (with suffix _T), the
         // TYPE_NAME inside SCHEMA_OBJ, and the ALTER_..._T element.
         string strObjName = ObjectType.ToString().ToUpper();
         OracleScCodeObject codeObj = scObj as OracleScCodeObject;
         string strCode = GetCode(codeObj);

         //build the SXML
         XmlDocument doc = new XmlDocument();
         // root is the innermost type element, not the document element; ROWSET and ROW sit above
         // it.
         XmlNode root = BuildRootElement(doc, strObjName + "_T");

         //schema obj
         if (appendSchemaName)
         {
            // The owner written here is schemaName. When appendSchemaName is false, no SCHEMA_OBJ
            // is emitted and the name offset is computed from the start of the name instead of its
            // end.
            root.AppendChild(BuildSchemaObjectDom(doc, scObj.Name, schemaName, strObjName));
         }

         //source lines
         root.AppendChild(BuildSourceLinesDom(doc, strCode, strObjName, appendSchemaName));

         //alter (e.g. alter package)
         if ((codeObj.PlSqlSettings != null) && (!excludeObjects.Contains(Oracle.VsDevTools.SchemaCompare.UserInterface.SchemaCompareObjectTypes.CompileFlags)))
         {    
             // This returns null when no flag has a value, so an empty ALTER element is never
             // added.
             XmlElement alterStatmentSXML = GetAlterStatmentSXMLTag(doc, codeObj, strObjName);
             if (alterStatmentSXML != null)
             {
                 // The element is appended to root.ParentNode, which is the ROW element. The ALTER
                 // element therefore becomes a sibling of the type element rather than a child of
                 // it.
                 root.ParentNode.AppendChild(alterStatmentSXML);
             }
         }

         // Serialising and reparsing copies the finished tree into the shared XML document.
         // LoadXml replaces any earlier content, so after two Load calls only the last result
         // remains.
         XML.LoadXml(doc.OuterXml);

         return true;
      }

      /// <summary>
      /// Builds ALTER_&lt;type&gt;_T holding SCHEMA_OBJ/NAME (name only, no owner) and a
      /// COMPILER_INFO block. OPTLEVEL, CODETYPE, DEBUG and CCFLAGS are each added only when their
      /// text is non-empty, and each carries src="2". Example: if only Debug is set, COMPILER_INFO
      /// gets a single DEBUG child.
      /// </summary>
      private XmlElement GetAlterStatmentSXMLTag(XmlDocument doc, OracleScCodeObject codeObj, string objTypeName)
      {
          if ((null == codeObj) || 
              (null == codeObj.PlSqlSettings) || 
              (null == codeObj.PlSqlSettings.TypedData))
          {
              //Since compile setting was not set, return null.
              return null;
          }
          
          XmlElement alterTag = doc.CreateElement("ALTER_" + objTypeName + "_T");
          XmlElement element;
          string strPropVal;

          OracleScCodeObjectPlSqlSettings compilerFlagSettings = codeObj.PlSqlSettings.TypedData;
          XmlElement schemaObjTag = doc.CreateElement("SCHEMA_OBJ");
          element = doc.CreateElement(s_strName);
          element.InnerText = codeObj.Name;
          schemaObjTag.AppendChild(element);
          alterTag.AppendChild(schemaObjTag);

          //Creating COMPILER_INFO Tag        
          XmlElement compilerInfoTag = doc.CreateElement("COMPILER_INFO");
          // Records whether COMPILER_INFO received any child; if none was added, the method
          // returns null instead of the ALTER element.
          bool bHasAtleastOneFlagSett = false;

          //OPTLEVEL
          if (!string.IsNullOrEmpty(compilerFlagSettings.OptimizeLevel.ToString()))
          {
              // OptimizeLevel is tested through its string form, while the other three settings
              // are already strings.
              bHasAtleastOneFlagSett = true;
              element = doc.CreateElement("OPTLEVEL");
              strPropVal = compilerFlagSettings.OptimizeLevel.ToString();
              element.InnerText = strPropVal;
              element.SetAttribute(s_strSrc, s_strTwo);
              compilerInfoTag.AppendChild(element);
          }

          //CODETYPE
          if (!string.IsNullOrEmpty(compilerFlagSettings.CodeType))
          {
              bHasAtleastOneFlagSett = true;
              element = doc.CreateElement("CODETYPE");
              strPropVal = compilerFlagSettings.CodeType;
              element.InnerText = strPropVal;
              element.SetAttribute(s_strSrc, s_strTwo);
              compilerInfoTag.AppendChild(element);
          }

          //DEBUG
          if (!string.IsNullOrEmpty(compilerFlagSettings.Debug))
          {
              bHasAtleastOneFlagSett = true;
              element = doc.CreateElement("DEBUG");
              strPropVal = compilerFlagSettings.Debug;
              element.InnerText = strPropVal;
              element.SetAttribute(s_strSrc, s_strTwo);
              compilerInfoTag.AppendChild(element);
          }

          //CCFLAGS
          if (!string.IsNullOrEmpty(compilerFlagSettings.CcFlags))
          {
              bHasAtleastOneFlagSett = true;
              element = doc.CreateElement("CCFLAGS");
              strPropVal = compilerFlagSettings.CcFlags;
              element.InnerText = strPropVal;
              element.SetAttribute(s_strSrc, s_strTwo);
              compilerInfoTag.AppendChild(element);
          }

          //Only if atleast one of the Compiler setting is present, then return the ALTER Tag, else return null;
          if (bHasAtleastOneFlagSett)
          {
              alterTag.AppendChild(compilerInfoTag);
              return alterTag;
          }
          else
          {
              //No Compiler Flags are assigned so return null.
              return null;
          }
      }

      /// <summary>
      /// The object comes from the diff for the given direction, but the owner passed on as
      /// schemaName is the schema of the target side. SCHEMA_OBJ therefore carries the target's
      /// owner.
      /// </summary>
      public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection,
                                        List<Oracle.VsDevTools.SchemaCompare.UserInterface.SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
      {
         return LoadFromObj(OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection),
                                OracleScSqlGeneratorUtils.GetSchemaName(OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection)), excludeObjects, appendSchemaName);
      }

      /// <summary>
      /// Lays out a version-1.0 declaration, then ROWSET, ROW and the type element. It returns the
      /// innermost element, and LoadFromObj relies on that to reach ROW through ParentNode. doc
      /// must be empty, because XmlDocument accepts only one document element.
      /// </summary>
      public override XmlElement BuildRootElement(XmlDocument doc, string typeName)
      {
         XmlDeclaration xmldecl;
         xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
         doc.AppendChild(xmldecl);
         XmlElement rootSet = doc.CreateElement("ROWSET");
         doc.AppendChild(rootSet);

         XmlElement root = doc.CreateElement("ROW");
         rootSet.AppendChild(root);

         XmlElement codeMainElement = doc.CreateElement(typeName);
         root.AppendChild(codeMainElement);

         return codeMainElement;
      }

      /// <summary>
      /// OWNER_NAME and OWNER_NAME2 both receive the same owner value.
      /// </summary>
      private XmlElement BuildSchemaObjectDom(XmlDocument doc, string name, string owner, string typeName)
      {
         XmlElement element = doc.CreateElement("SCHEMA_OBJ");
         XmlElement child;

         //owner
         child = doc.CreateElement("OWNER_NAME");
         child.InnerText = owner;
         element.AppendChild(child);

         child = doc.CreateElement("OWNER_NAME2");
         child.InnerText = owner;
         element.AppendChild(child);

         //name
         child = doc.CreateElement(s_strName);
         child.InnerText = name;
         element.AppendChild(child);

         //type
         child = doc.CreateElement("TYPE_NAME");
         child.InnerText = typeName;
         element.AppendChild(child);
         
         return element;
      }

      /// <summary>
      /// The source is not split into lines. A single SOURCE_LINES_ITEM with index 0 carries the
      /// whole text, so LINE is 1 and the name offset is always computed.
      /// </summary>
      private XmlElement BuildSourceLinesDom(XmlDocument doc, string code, string objTypeName, bool appendSchemaName)
      {
         XmlElement element = doc.CreateElement("SOURCE_LINES");

         //the whole source goes into a single line item
         string[] codeLines = new string[1];
         codeLines[0] = code;

         element.AppendChild(BuildSourceLineItemDom(doc, 0, codeLines[0], objTypeName, appendSchemaName));
         return element;
      }

      private XmlElement BuildSourceLineItemDom(XmlDocument doc, int lineNumber, string lineSource, string objTypeName, bool appendSchemaName)
      {
         XmlElement element = doc.CreateElement("SOURCE_LINES_ITEM");

         //line
         XmlElement child;
         child = doc.CreateElement("LINE");
         child.InnerText = string.Format("{0}", lineNumber + 1);
         element.AppendChild(child);

         //pre name
         child = doc.CreateElement("PRE_NAME");
         child.InnerText = "0";
         element.AppendChild(child);

         //post name
         int indexOfEndOfName = 0;
         // Only the item with index 0 gets a computed offset; any other index writes 0.
         if (lineNumber == 0)
         {
             indexOfEndOfName = GetIndexOfEndOfName(lineSource, appendSchemaName);
         }

         child = doc.CreateElement("POST_NAME_OFF");
         child.InnerText = string.Format("{0}", indexOfEndOfName);
         element.AppendChild(child);

         //Source
         child = doc.CreateElement("SOURCE");
         // GetCode returns an empty string rather than null when no source field is found. That
         // case writes three spaces and a newline instead of a bare newline.
         if (string.IsNullOrEmpty(lineSource))
         {
            child.InnerText = "   \n";
         }
         else
         {
             // Every SOURCE ends with a newline. Combined with GetCode's trailer, source X is
             // stored as X, CR LF, slash, LF.
             child.InnerText = lineSource + "\n";
         }
         element.AppendChild(child);

        return element;
      }

        /// <summary>
        /// Finds the first PROCEDURE, FUNCTION or PACKAGE keyword anywhere in the text,
        /// case-insensitively, followed by whitespace and a name. Example: in "PROCEDURE P1 IS" the
        /// name starts at 10 with length 2. That gives 13 when appendSchemaName is true and 11 when
        /// it is false. Because the name class admits dots, "HR.P1" is captured as one name.
        /// </summary>
        public static int GetIndexOfEndOfName(string lineSource, bool appendSchemaName)
        {
            int indexOfEndOfName = 0;

            Match match = m_PostNameOffRegex.Match(lineSource);
            // Regex.Match returns a Match object even when nothing matches. The group then has
            // Index 0 and Length 0, so both branches yield 1.
            if (null != match)
            {
                if (appendSchemaName)
                {
                    // One past the end of the name.
                    indexOfEndOfName = match.Groups["codeObjectName"].Index + match.Groups["codeObjectName"].Length + 1;
                }
                else
                {
                    // One past the start of the name; the name length is not used here.
                    indexOfEndOfName = match.Groups["codeObjectName"].Index + 1;
                }
            }

            return indexOfEndOfName;
        }

      /// <summary>
      /// Gets the Source for the OracleScCodeObject
      /// </summary>
      /// <param name="scObj">Code object</param>
      /// <returns></returns>
      protected string GetCode(OracleScCodeObject scObj)
      {
         // Walks the comparable field descriptors and stops at the first one whose value is an
         // OracleScCodeObjectSource. That source gets the CR LF slash trailer appended. If no such
         // field exists, the result is an empty string.
         IEnumerator<IOracleScObjectGenericPropertyDescriptor> iter = scObj.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Field,
                                                                                                                  OracleScPropertyDescriptorFlags.Comparable);
         IOracleScObjectFieldPropertyDescriptor fieldDesc;
         string code = string.Empty;
         while (iter.MoveNext())
         {
             fieldDesc = iter.Current as IOracleScObjectFieldPropertyDescriptor;
            if (fieldDesc != null)
            {
               OracleScCodeObjectSource val = fieldDesc.GetValue(scObj) as OracleScCodeObjectSource;
               if (val != null)
               {
                  code = val.Source + s_strForwardSlash;
                  break;
                }
            }
         }

         return code;
		 
      }
      #endregion
   }
}

/*
 * Builds the SchemaXML document for a database trigger, either from one trigger object
 * (LoadFromObj) or from a difference between two triggers (LoadFromDiff). Both paths read the
 * trigger's property dictionary, start a root with BuildOuterDom, then append elements in a fixed
 * order: trigger type, event block, WHEN condition and body. The trigger's description text is
 * parsed by hand: GetTriggerType finds the timing keyword, GetEventType cuts out the event list
 * and classifies it through the shared m_triggerEvents table, and a DML, DDL or database builder
 * turns the events into XML. The finished document text is then loaded into the inherited XML
 * property.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// OracleScTriggerSXML manages the SchemaXML for the Trigger object. It
  /// contains functionality to generate schemaXML based on trigger object
  /// and diff objects comparing two trigger objects.
  /// </summary>
  internal class OracleScTriggerSXML : OracleScSXMLObject
  {
    /// <summary>
    /// This will populate a map of triggering_event and event type like "DML" or 
    /// "DATABASE" or "DDL"
    /// </summary>
    static Dictionary<string, EventType> m_triggerEvents = null;

    /// <summary>
    /// The spaces inside these strings are part of the match: "BEFORE " and "AFTER " need a
    /// following space, and " ON " needs spaces on both sides, so a word that merely contains ON is
    /// not taken as the ON keyword.
    /// </summary>
    static string m_before = "BEFORE ";
    static string m_after = "AFTER ";
    static string m_instead = "INSTEAD ";
    static string m_of = " OF";
    static string m_on = " ON ";
    static string m_ofPlusSpace = " OF ";
    static string m_statement = " STATEMENT ";   
    /// <summary>
    /// m_strEachRow is lower case because it is compared against the trigger type text after
    /// ToLower; m_strForEachRow is used as an element name, not as search text.
    /// </summary>
    static string m_strEachRow = "each row";
    static string m_strForEachRow = "FOR_EACH_ROW";
    
    /// <summary>
    /// Initializer.
    /// </summary>
    public OracleScTriggerSXML(string srcSchemaName, string tgtSchemaName)
      : base(OracleScObjectType.Trigger, srcSchemaName, tgtSchemaName)
    {
      // The table is static and filled once, on the first construction, then shared by every
      // instance; GetColumnsListFromDescription and GetEventType look keys up in it, so all keys
      // must stay upper case to match their ToUpperInvariant lookups.
      if (m_triggerEvents == null)
      {
        m_triggerEvents = new Dictionary<string, EventType>();
        m_triggerEvents["DELETE"] = EventType.DML;
        m_triggerEvents["INSERT"] = EventType.DML;
        m_triggerEvents["UPDATE"] = EventType.DML;

        // Multi-word keys such as "ASSOCIATE STATISTICS" can be matched because GetEventType joins
        // up to two leading words of the first event before the lookup.
        m_triggerEvents["ALTER"] = EventType.DDL;
        m_triggerEvents["DDL"] = EventType.DDL;
        m_triggerEvents["ANALYZE"] = EventType.DDL;
        m_triggerEvents["AUDIT"] = EventType.DDL;
        m_triggerEvents["ASSOCIATE STATISTICS"] = EventType.DDL;
        m_triggerEvents["COMMENT"] = EventType.DDL;
        m_triggerEvents["CREATE"] = EventType.DDL;
        m_triggerEvents["DROP"] = EventType.DDL;
        m_triggerEvents["GRANT"] = EventType.DDL;
        m_triggerEvents["NOAUDIT"] = EventType.DDL;
        m_triggerEvents["RENAME"] = EventType.DDL;
        m_triggerEvents["REVOKE"] = EventType.DDL;
        m_triggerEvents["TRUNCATE"] = EventType.DDL;
        m_triggerEvents["DISASSOCIATE STATISTICS"] = EventType.DDL;
        m_triggerEvents["SUSPEND"] = EventType.DDL;
        
        // LOGON and LOGOFF are left out on purpose: GetEventType classifies them by what follows
        // ON instead of through this table.
        m_triggerEvents["SERVERERROR"] = EventType.DATABASE;
        m_triggerEvents["STARTUP"] = EventType.DATABASE;
        m_triggerEvents["SHUTDOWN"] = EventType.DATABASE;
      }
    }

    #region Protected overriden methods

    /// <summary>
    /// Scans the referencing clause as a small state machine: a keyword matching s_strNew, s_strOld
    /// or s_strParent picks which alias is being read, a following s_strAs arms the next token, and
    /// that token is stored as the alias. For tokens "&lt;s_strNew&gt; &lt;s_strAs&gt; N
    /// &lt;s_strOld&gt; &lt;s_strAs&gt; O", newAsVal becomes N and oldAsVal becomes O; unmatched
    /// tokens are skipped and unset aliases stay empty.
    /// </summary>
    private void GetReferencingClauseValues(string refClauseStr, out string newAsVal, out string oldAsVal, out string parAsVal)
    {
      newAsVal = string.Empty;
      oldAsVal = string.Empty;
      parAsVal = string.Empty;
      if (string.IsNullOrEmpty(refClauseStr) || string.IsNullOrEmpty(refClauseStr.Trim()))
      {
        return;
      }
      // Keyword tests upper-case each token, but the stored alias keeps its original case.
      string[] tmpStrArr = refClauseStr.Split(s_charArrSpace, StringSplitOptions.RemoveEmptyEntries);
        
      int currentAsVal = -1;
      const int NEW_AS_VAL = 0;
      const int OLD_AS_VAL = 1;
      const int PARENT_AS_VAL = 2;

      int assignedFlag = -1;
      const int NO_ASSIGNMENT = -1;
      const int EXPECTING_AS = 3;

      foreach(string s in tmpStrArr)
      {
        
        if (currentAsVal == NO_ASSIGNMENT && s.Trim().ToUpperInvariant().Equals(s_strNew))
        {
          currentAsVal = NEW_AS_VAL;
        }
        else if (currentAsVal == NO_ASSIGNMENT && s.Trim().ToUpperInvariant().Equals(s_strOld))
        {
          currentAsVal = OLD_AS_VAL;
        }
        else if (currentAsVal == NO_ASSIGNMENT && s.Trim().ToUpperInvariant().Equals(s_strParent))
        {
          currentAsVal = PARENT_AS_VAL;
        }
        else if (assignedFlag == NO_ASSIGNMENT && s.Trim().ToUpperInvariant().Equals(s_strAs) && currentAsVal > NO_ASSIGNMENT)
        {
          assignedFlag = EXPECTING_AS;
        }
        else if (assignedFlag > NO_ASSIGNMENT)
        {
          switch (currentAsVal)
          {
            case NEW_AS_VAL:
              newAsVal = s;
              break;
            case OLD_AS_VAL:
              oldAsVal = s;
              break;
            case PARENT_AS_VAL:
              parAsVal = s;
              break;
          }
          // Both states reset after an alias is taken, so the next alias needs its own keyword and
          // s_strAs pair.
          currentAsVal = NO_ASSIGNMENT;
          assignedFlag = NO_ASSIGNMENT;
        }
      }
    }

    /// <summary>
    /// Returns the column names of an "UPDATE OF col, col ON table" style clause for one DML event,
    /// or an empty list when the event is blank, not in the table, or not a DML event. Example:
    /// desc "T1 BEFORE UPDATE OF A,B ON EMP" with event UPDATE: " UPDATE " starts at 9, so the
    /// clause from 9+6+2=17 is "OF A,B ON EMP"; with s_strOf at 0 and " ON " at 6, Substring(3, 3)
    /// yields "A,B", which splits into A and B.
    /// </summary>
    private List<string> GetColumnsListFromDescription(string desc, string dmlEvent)
    {
      List<string> columnsList = new List<string>();
      if (string.IsNullOrEmpty(dmlEvent) || string.IsNullOrEmpty(dmlEvent.Trim()))
      {
        return columnsList;
      }
      dmlEvent = dmlEvent.Trim().ToUpperInvariant();
      if (m_triggerEvents.ContainsKey(dmlEvent) && m_triggerEvents[dmlEvent] == EventType.DML)
      {
        // The +2 skips both spaces around the event word, so descClause starts right after it.
        string descClause = desc.Substring(desc.IndexOf(" " + dmlEvent + " ", StringComparison.InvariantCultureIgnoreCase) + dmlEvent.Length + 2);
        int ofIndex = descClause.IndexOf(s_strOf, StringComparison.InvariantCultureIgnoreCase);
        if (ofIndex > -1)
        {
          // LastIndexOf is used so that the final " ON " before the table name ends the column
          // list.
          int onIndex = descClause.LastIndexOf(m_on, StringComparison.InvariantCultureIgnoreCase);
          if (onIndex > ofIndex )
          {
            // The fixed 3 skips the OF keyword and the character after it; names are not trimmed,
            // so spaces after commas stay in the entries.
            descClause = descClause.Substring(ofIndex + 3, onIndex - ofIndex - 3);
            string[] colNames = descClause.Split(s_charArrComma, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in colNames)
            {
              columnsList.Add(s);
            }
          }
        }
      }
      return columnsList;
    }

    /// <summary>
    /// Checks are ordered BEFORE, then AFTER, then INSTEAD; INSTEAD only counts when " OF" appears
    /// after it. Matching is case-insensitive, and text with none of these yields INVALID.
    /// </summary>
    private TriggerType GetTriggerType(string str)
    {
      TriggerType t = TriggerType.INVALID;
      if (str.IndexOf(m_before, StringComparison.InvariantCultureIgnoreCase) > -1)
      {
        t = TriggerType.BEFORE;
      }
      else if (str.IndexOf(m_after, StringComparison.InvariantCultureIgnoreCase) > -1)
      {
        t = TriggerType.AFTER;
      }
      else
      {
        int index = str.IndexOf(m_instead, StringComparison.InvariantCultureIgnoreCase);
        if(index > -1 && str.IndexOf(m_of, StringComparison.InvariantCultureIgnoreCase) > index)
        {
          t = TriggerType.INSTEAD_OF;
        }
      }
      return t;
    }

    /// <summary>
    /// Returns true only when " STATEMENT " occurs with spaces on both sides, in any case.
    /// </summary>
    private bool IsStatementLevel(string str)
    {
      bool retVal = false;
      if (str.IndexOf(m_statement, StringComparison.InvariantCultureIgnoreCase) > -1)
      {
        retVal = true;
      }
      return retVal;
    }

    /// <summary>
    /// Loads SchemaXML for trigger from OracleScTrigger object. 
    /// </summary>
    /// <param name="scObj">IOracleScObject instance which represents trigger object</param>
    /// <param name="schemaName">Schema name to be used for schema element</param>
    /// <returns>true on success, false on failure</returns>
    public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
    {
      // The indexers below throw if the dictionary lacks the trigger type, description, trigger
      // name, action type, body or referencing keys; only the WHEN clause, nested column and
      // table/view keys are checked before use.
      Dictionary<string, string> propValues = GetValueProperties(scObj,
        OracleScPropertyDescriptorFlags.All);
      // An unparseable timing keyword means no XML is built and XML keeps its previous content.
      if (GetTriggerType(propValues[s_strTriggerType]) == TriggerType.INVALID)
      {
        return false;
      }
      // With no schema name given, the trigger's Owner is used; the cast means scObj must be an
      // OracleScTrigger.
      if (string.IsNullOrEmpty(schemaName))
      {
        schemaName = scObj != null ? ((OracleScTrigger)scObj).Owner : string.Empty;
      }
      XmlDocument doc = new XmlDocument();
      XmlNode parent = BuildOuterDom(doc, scObj.Name, schemaName, appendSchemaName);
      //Populate Trigger_Type
      BuildPropertieseDom(doc, propValues, parent, appendSchemaName);
      // The document is built in a scratch XmlDocument and only its text is loaded into XML, so
      // XML is untouched if building throws.
      XML.LoadXml(doc.OuterXml);
      return true;
    }

    /// <summary>
    /// Appends children under parent in this order: trigger type, one event element (DML, DDL or
    /// database), an optional WHEN condition, and a body element whose kind depends on the action
    /// type.
    /// </summary>
    private void BuildPropertieseDom(XmlDocument doc, Dictionary<string, string> properties, XmlNode parent, bool appendSchemaName)
    {
      XmlElement node = doc.CreateElement(s_strTrigger_Type);
      TriggerType ttype = GetTriggerType(properties[s_strTriggerType]);
      EventType eType = EventType.INVALID;
      switch (ttype)
      {
        case TriggerType.BEFORE:
        case TriggerType.AFTER:
        case TriggerType.INSTEAD_OF:
          // Produces BEFORE, AFTER or INSTEAD_OF, the enum names upper-cased.
          node.InnerText = ttype.ToString().ToUpper();
          break;
        case TriggerType.INVALID:
          // Not reached from LoadFromObj, which returns false for an INVALID type first.
          node.InnerText = "SOME ERROR";
          break;
      }
      parent.AppendChild(node);
      string[] events = null;
      // Only the description is parsed for events; the trigger name is used to find where the
      // event text starts.
      eType = GetEventType(properties[s_strDescription], out events, ttype, properties[s_strTriggerName]);
      
      switch (eType)
      {
        case EventType.DML:
          node = GetXMLNodesForDMLTrigger(doc, properties, events, appendSchemaName);
          break;
        case EventType.DDL:
          node = GetXMLNodesForDDLTrigger(doc, properties, events);
          break;
        case EventType.DATABASE:
          node = GetXMLNodesForDBTrigger(doc, events);
          break;
      }
      parent.AppendChild(node);
      if (properties.ContainsKey(s_strWhenClause))
      {
        string whenClauseStr = properties[s_strWhenClause];
        if (!string.IsNullOrEmpty(whenClauseStr))
        {
          node = doc.CreateElement(s_strWhenCondition);
          node.InnerText = whenClauseStr;
          parent.AppendChild(node);
        }
      }
      // A PL/SQL action keeps the body as is; any other action is treated as a call, with trailing
      // semicolons removed. Both then get s_strForwardSlash appended, except an empty call body,
      // which stays empty.
      string actionType = properties[s_strActionType];
      if (actionType.Trim().Equals(s_strPlSQL, StringComparison.InvariantCultureIgnoreCase))
      {
        node = doc.CreateElement(s_strPlSQLBlock);
        node.InnerText = properties[s_strTriggerBody] + s_strForwardSlash;
      }
      else
      {
        node = doc.CreateElement(s_strCallProc);
        if (!string.IsNullOrEmpty(properties[s_strTriggerBody]))
        {
          node.InnerText = properties[s_strTriggerBody].TrimEnd(';') + s_strForwardSlash;
        }
        else
        {
          node.InnerText = string.Empty;
        }
      }
      parent.AppendChild(node);
    }

    /// <summary>
    /// Cuts the description down to the event words and returns their kind. Example: "T1 BEFORE
    /// INSERT OR UPDATE OF SAL ON EMP" with name T1 becomes "BEFORE INSERT OR UPDATE OF SAL ON
    /// EMP", then after BEFORE "INSERT OR UPDATE OF SAL ON EMP". Tokens are collected until ON,
    /// skipping OF and its column list, giving "INSERT OR UPDATE", which is split on s_strArrOr
    /// into events; trigOn becomes EMP.
    /// </summary>
    private EventType GetEventType(string eventClause, out string[] events, TriggerType trigType, string trigName)
    {
      // The +1 skips one separator character after the trigger name.
      eventClause = eventClause.Substring(eventClause.IndexOf(trigName, StringComparison.InvariantCultureIgnoreCase) + trigName.Length + 1);
      if (string.IsNullOrEmpty(eventClause) || string.IsNullOrEmpty(eventClause.Trim()))
      {
        // A description with nothing after the trigger name cannot be parsed.
        throw new Exception("Some error");
      }
      string eStr;
      string trigTypeStr = string.Empty;
      switch (trigType)
      {
        case TriggerType.BEFORE:
        case TriggerType.AFTER:
          trigTypeStr = trigType.ToString();
          break;
        case TriggerType.INSTEAD_OF:
          // INSTEAD_OF is written out with a space here because the description holds the keyword
          // that way.
          trigTypeStr = "INSTEAD OF";
          break;
        case TriggerType.INVALID:
          events = null;
          return EventType.INVALID;
      }
      eventClause = eventClause.Substring(eventClause.IndexOf(trigTypeStr, 0, StringComparison.InvariantCultureIgnoreCase) + trigTypeStr.Length + 1);
      StringBuilder eventClauseLimited = new StringBuilder();
      string[] events1 = eventClause.Split(s_charArrSpaceAndNewLine, StringSplitOptions.RemoveEmptyEntries);
      bool initLoop = true;
      int index = 0;
      string trigOn = string.Empty;
      bool ignore = false;
      foreach (string str in events1)
      {
        // index is incremented before the ON test, so events1[index] is the token after ON, the
        // object the trigger is on.
        index++;
        if (str.Equals(s_strOn, StringComparison.InvariantCultureIgnoreCase))
        {
          ignore = false;
          trigOn = events1[index];
          break;
        }
        // Once OF is seen, every token up to ON is a column name and is skipped.
        if (ignore || str.Equals(s_strOf, StringComparison.InvariantCultureIgnoreCase))
        {
          ignore = true;
          continue;
        }
        if (initLoop)
        {
          eventClauseLimited.Append(str.ToUpperInvariant());
          initLoop = false;
        }
        else
        {
          eventClauseLimited.Append(s_charArrSpace[0] + str.ToUpperInvariant());
        }
      }
      // Only events[0] decides the event type; later events are assumed to be of the same kind.
      events = eventClauseLimited.ToString().ToUpper().Split(s_strArrOr, StringSplitOptions.RemoveEmptyEntries);
      if (events.Length == 0)
      {
        throw new Exception("Some error while constructing properties for trigger");
      }
      // Up to two words of the first event are joined so that two-word events match their table
      // keys; with three or more words only the first is used.
      string[] tmp = events[0].Split(s_charArrSpace, StringSplitOptions.RemoveEmptyEntries);
      if (tmp.Length == 2)
      {
        eStr = tmp[0] + " " + tmp[1];
      }
      else
      {
        eStr = tmp[0];
      }
      // LOGON and LOGOFF are database events when declared ON s_strDatabase and DDL events
      // otherwise, for example on a schema.
      if (eStr.Equals("LOGON", StringComparison.InvariantCultureIgnoreCase)
        || eStr.Equals("LOGOFF", StringComparison.InvariantCultureIgnoreCase))
      {
        switch(trigOn.Trim().ToUpper())
        {
          case s_strDatabase:
            return EventType.DATABASE;
          default:
            return EventType.DDL;
        }
      }
      else
      {
        // Any other event must be a key in m_triggerEvents, or the dictionary indexer throws.
        return m_triggerEvents[eStr.ToUpperInvariant()];
      }
    }

    /// <summary>
    /// Builds the DML event element: an event list with one item per event, an optional nested
    /// table column, the table or view name with an optional schema, and a referencing block.
    /// </summary>
    private XmlElement GetXMLNodesForDMLTrigger(XmlDocument doc, Dictionary<string, string> properties, string[] events, bool appendSchemaName)
    {
      XmlElement node = doc.CreateElement(s_strDmlEvent);
      XmlElement node1 = doc.CreateElement(s_strEventList);
      XmlElement node2;
      XmlElement node3;
      XmlElement node4;
      List<string> columns = null;
      bool columnsInit = false;
      XmlElement colListElement = null;
      foreach (string s in events)
      {
        node2 = doc.CreateElement(s_strEventListItem);
        node3 = doc.CreateElement(s_strEvent);
        node3.InnerText = s;
        node2.AppendChild(node3);
        if (!columnsInit)
        {
          // Columns are parsed only for the first event; later items get the same column list
          // element, if there was one.
          columns = GetColumnsListFromDescription(properties[s_strDescription], s);
          columnsInit = true;
          //Populate Event_list
          if (columns.Count > 0)
          {
            colListElement = GetColumnsDom(columns, doc);
            node2.AppendChild(colListElement);
          }
        }
        else if (colListElement != null)
        {
          node2.AppendChild(colListElement);
        }
        node1.AppendChild(node2);
      }
      node.AppendChild(node1);
      if (properties.ContainsKey(s_strNestedColumnName) && !string.IsNullOrEmpty(properties[s_strNestedColumnName]) &&
        !string.IsNullOrEmpty(properties[s_strNestedColumnName].Trim()))
      {
        node4 = doc.CreateElement(s_strNestedTableColumn);
        node4.InnerText = properties[s_strNestedColumnName];
        node.AppendChild(node4);
      }
      //Populate Trigger_Base
      node4 = doc.CreateElement(s_strName);
      // Table properties are checked before view properties, so a trigger with both is written
      // against the table.
      if (properties.ContainsKey(s_strTableName))
      {
        //Populate Table_Name and Schema elements
        if (appendSchemaName)
        {
          XmlElement tabSchElement = doc.CreateElement(s_strSchema);
          tabSchElement.InnerText = properties[s_strTableOwner];
          node.AppendChild(tabSchElement);
        }
        node4.InnerText = properties[s_strTableName];
      }
      else if (properties.ContainsKey(s_strViewName))
      {
        if (appendSchemaName)
        {
          XmlElement viewSchElement = doc.CreateElement(s_strSchema);
          viewSchElement.InnerText = properties[s_strViewOwner];
          node.AppendChild(viewSchElement);
        }
        node4.InnerText = properties[s_strViewName];
      }
      node.AppendChild(node4);
      //Populate Referencing_Clause
      string newRefClause = null;
      string oldRefClause = null;
      string parRefClause = null;
      GetReferencingClauseValues(properties[s_strReferencingNames], out newRefClause, out oldRefClause, out parRefClause);
      bool hasNewRef = !string.IsNullOrEmpty(newRefClause);
      bool hasOldRef = !string.IsNullOrEmpty(oldRefClause);
      bool hasParRef = !string.IsNullOrEmpty(parRefClause);
      // A row-level trigger always gets a referencing element, even with no aliases, to hold the
      // empty FOR_EACH_ROW marker.
      bool isRowLevel = properties[s_strTriggerType].ToLower().Contains(m_strEachRow);
      if (hasNewRef || hasOldRef || hasParRef || isRowLevel)
      {
        node4 = doc.CreateElement(s_strReferencing);
        if (hasNewRef)
        {
          node3 = doc.CreateElement(s_strNewAs);
          node3.InnerText = newRefClause;
          node4.AppendChild(node3);
        }
        if (hasOldRef)
        {
          node3 = doc.CreateElement(s_strOldAs);
          node3.InnerText = oldRefClause;
          node4.AppendChild(node3);
        }
        if (hasParRef)
        {
          node3 = doc.CreateElement(s_strParentAs);
          node3.InnerText = parRefClause;
          node4.AppendChild(node3);
        }
        if (isRowLevel)
        {
          node3 = doc.CreateElement(m_strForEachRow);
          node4.AppendChild(node3);
        }
        node.AppendChild(node4);
      }
      return node;
    }

    /// <summary>
    /// Database events need nothing more than the event list, so each event becomes a list item
    /// with its name.
    /// </summary>
    private XmlElement GetXMLNodesForDBTrigger(XmlDocument doc, string[] events)
    {
      XmlElement node = doc.CreateElement(s_strDatabaseEvent);
          XmlElement node1 = doc.CreateElement(s_strEventList);
          XmlElement node2;
          XmlElement node3;
          
          foreach (string s in events)
          {
            node2 = doc.CreateElement(s_strEventListItem);
            node3 = doc.CreateElement(s_strEvent);
            node3.InnerText = s;
            node2.AppendChild(node3);
            node1.AppendChild(node2);
          }
          node.AppendChild(node1);
      return node;
    }

    /// <summary>
    /// Builds the DDL event list, then decides the trigger's level from the description text that
    /// follows the triggering event: ON DATABASE adds an empty database element, while an ON clause
    /// naming the schema adds a schema element holding the target schema property.
    /// </summary>
    private XmlElement GetXMLNodesForDDLTrigger(XmlDocument doc, Dictionary<string, string> properties, string[] events)
    {
      XmlElement node = doc.CreateElement(s_strDdlEvent);
      XmlElement node1 = doc.CreateElement(s_strEventList);
      XmlElement node2;
      XmlElement node3;

      foreach (string s in events)
      {
        node2 = doc.CreateElement(s_strEventListItem);
        node3 = doc.CreateElement(s_strEvent);
        node3.InnerText = s;
        node2.AppendChild(node3);
        node1.AppendChild(node2);
      }
      node.AppendChild(node1);
      //Populate Database_Trigger_Level Node
      string desc = properties[s_strDescription];
        {
          string desClause = null;
          if (!string.IsNullOrEmpty(desc))
          {
            // The search restarts after the triggering event text, so event words cannot be
            // mistaken for the ON clause.
            desClause = desc.Substring(desc.IndexOf(properties[s_strTriggeringEvent], StringComparison.InvariantCultureIgnoreCase) + properties[s_strTriggeringEvent].Length);
            if (desClause.IndexOf(s_strOnDatabase, StringComparison.InvariantCultureIgnoreCase) > -1)
            {
              node3 = doc.CreateElement(s_strDatabase);
              node.AppendChild(node3);
            }
            else if (desClause.IndexOf(s_strOnFollowedBySpace, StringComparison.InvariantCultureIgnoreCase) > -1)
            {
              // Text up to the first dot is dropped so that a schema-qualified owner does not
              // count toward the schema check.
              if (desClause.IndexOf(".") > -1)
              {
                desClause = desClause.Substring(desClause.IndexOf(".") + 1);
              }
              if (desClause.IndexOf(s_strSchema, StringComparison.InvariantCultureIgnoreCase) > -1)
              {
                node3 = doc.CreateElement(s_strSchema);
                node3.InnerText = properties[s_strTargetSchema];
                node.AppendChild(node3);
              }
            }
          }
          return node;
        }
      
    }

    #endregion

    /// <summary>
    /// Builds the diff version of the trigger XML. Values that differ are written once with the
    /// target value in an s_strValue1 attribute, or as two elements tagged s_strSrc "2" for source
    /// and "1" for target. Source and target event elements are always both written.
    /// </summary>
    private void BuildPropertieseDomForDiffObj(
      XmlDocument doc, 
      OracleScBaseDifference diffObj,
      XmlNode parent, 
      IOracleScObject src, 
      IOracleScObject target, 
      bool appendSchemaName)
    {
      Dictionary<string, string> srcProps = GetValueProperties(src,
        OracleScPropertyDescriptorFlags.All);
      Dictionary<string, string> tgtProps = GetValueProperties(target,
        OracleScPropertyDescriptorFlags.All);
      List<string> diffProps = new List<string>();
      foreach (OracleScBaseDifference d in diffObj.Children)
      {
        if (d.Type == OracleScDifferenceType.Different)
        {
          // Property names are upper-cased and trimmed, so the Contains checks below match only
          // constants in that same form.
          diffProps.Add(d.PropertyDescriptor.Name.ToUpper().Trim());
        }
      }
      XmlElement node = doc.CreateElement(s_strTrigger_Type);
      string srcTriggerAs;
      string tgtTriggerAs;
      TriggerType ttypeSrc;
      TriggerType ttypeTgt;
      if (diffProps.Contains(s_strTriggerType))
      {
        ttypeSrc = GetTriggerType(srcProps[s_strTriggerType]);
        srcTriggerAs = ttypeSrc.ToString().ToUpperInvariant();
        ttypeTgt = GetTriggerType(tgtProps[s_strTriggerType]);
        tgtTriggerAs = ttypeTgt.ToString().ToUpperInvariant();
        node.InnerText = srcTriggerAs;
        node.SetAttribute(s_strValue1, tgtTriggerAs);
      }
      else
      {
        // With no timing difference, both sides share the source type, and the enum name is
        // written without an attribute.
        ttypeTgt = ttypeSrc =GetTriggerType(srcProps[s_strTriggerType]);
        node.InnerText = ttypeSrc.ToString();
      }
      // An unparseable timing keyword ends the build with an exception rather than writing an
      // invalid type.
      if (node.InnerText.Equals(s_strInvalid))
      {
        throw new Exception(s_strError);
      }
      parent.AppendChild(node);
      string[] srcEvents = null;
      string[] tgtEvents = null;
      EventType srcEventType = GetEventType(srcProps[s_strDescription], out srcEvents, ttypeSrc, srcProps[s_strTriggerName]);
      EventType tgtEventType = GetEventType(tgtProps[s_strDescription], out tgtEvents, ttypeTgt, tgtProps[s_strTriggerName]);
      switch (srcEventType)
      {
        case EventType.DML:
          node = GetXMLNodesForDMLTrigger(doc, srcProps, srcEvents, appendSchemaName);
          break;
        case EventType.DDL:
          node = GetXMLNodesForDDLTrigger(doc, srcProps, srcEvents);
          break;
        case EventType.DATABASE:
          node = GetXMLNodesForDBTrigger(doc, srcEvents);
          break;
      }
      node.SetAttribute(s_strSrc, "2");
      parent.AppendChild(node);
      switch (tgtEventType)
      {
        case EventType.DML:
          node = GetXMLNodesForDMLTrigger(doc, tgtProps, tgtEvents, appendSchemaName);
          break;
        case EventType.DDL:
          node = GetXMLNodesForDDLTrigger(doc, tgtProps, tgtEvents);
          break;
        case EventType.DATABASE:
          node = GetXMLNodesForDBTrigger(doc, tgtEvents);
          break;
      }
      node.SetAttribute(s_strSrc, "1");
      parent.AppendChild(node);
      string srcPropVal;
      string tgtPropVal;
      // The WHEN clause is compared only when the diff reports it as different; otherwise the
      // source clause, if not blank, is written and tagged as source.
      if (diffProps.Contains(s_strWhenClause))
      {
        srcPropVal = srcProps[s_strWhenClause];
        tgtPropVal = tgtProps[s_strWhenClause];
        // When the WHEN clauses differ and only one side has one, that clause is written alone.
        // Otherwise (both set, or both blank) one element holds the source value, with the target
        // value as an attribute.
        if (!string.IsNullOrEmpty(srcPropVal) && !string.IsNullOrEmpty(srcPropVal.Trim()) && (string.IsNullOrEmpty(tgtPropVal) || string.IsNullOrEmpty(tgtPropVal.Trim())))
        {
          node = doc.CreateElement(s_strWhenCondition);
          node.SetAttribute(s_strSrc, "2");
          node.InnerText = srcPropVal;
          parent.AppendChild(node);
        }
        else if (!string.IsNullOrEmpty(tgtPropVal) && !string.IsNullOrEmpty(tgtPropVal.Trim()) && (string.IsNullOrEmpty(srcPropVal) || string.IsNullOrEmpty(srcPropVal.Trim())))
        {
          node = doc.CreateElement(s_strWhenCondition);
          node.SetAttribute(s_strSrc, "1");
          node.InnerText = tgtPropVal;
          parent.AppendChild(node);
        }
        else
        {
          node = doc.CreateElement(s_strWhenCondition);
          node.SetAttribute(s_strValue1, tgtPropVal);
          node.InnerText = srcPropVal;
          parent.AppendChild(node);
        }
      }
      else // These are equal
      {
        srcPropVal = srcProps[s_strWhenClause];
        if (!string.IsNullOrEmpty(srcPropVal) && !string.IsNullOrEmpty(srcPropVal.Trim()))
        {
          node = doc.CreateElement(s_strWhenCondition);
          node.SetAttribute(s_strSrc, "2");
          node.InnerText = srcPropVal;
          parent.AppendChild(node);
        }
      }
      // When the action types differ, the source body goes in an element of its own kind and the
      // target body in the other kind. Unlike BuildPropertieseDom, no s_strForwardSlash is
      // appended here.
      if (diffProps.Contains(s_strActionType))
      {
        srcPropVal = srcProps[s_strActionType].Trim();
        tgtPropVal = tgtProps[s_strActionType].Trim();
        XmlElement tnode;
        if(srcPropVal.Trim().Equals(s_strPlSQL, StringComparison.InvariantCultureIgnoreCase))
        {
          node = doc.CreateElement(s_strPlSQLBlock);
          tnode = doc.CreateElement(s_strCallProc);
          node.InnerText = srcProps[s_strTriggerBody];
          if (!string.IsNullOrEmpty(tgtProps[s_strTriggerBody]))
          {
            tnode.InnerText = tgtProps[s_strTriggerBody].TrimEnd(';');
          }
          else
          {
            tnode.InnerText = string.Empty;
          }
        }
        else
        {
          node = doc.CreateElement(s_strCallProc);
          tnode = doc.CreateElement(s_strPlSQLBlock);
          if (!string.IsNullOrEmpty(srcProps[s_strTriggerBody]))
          {
            node.InnerText = srcProps[s_strTriggerBody].TrimEnd(';');
          }
          else
          {
            node.InnerText = string.Empty;
          }
          tnode.InnerText = tgtProps[s_strTriggerBody];
        }
        node.SetAttribute(s_strSrc, "2");
        tnode.SetAttribute(s_strSrc, "1");
        parent.AppendChild(node);
        parent.AppendChild(tnode);
      }
      else
      {
        // With the same action type, one element of the source kind holds the source body; trimmed
        // bodies that differ only in case, such as "BEGIN NULL; END;" against "begin null; end;",
        // count as equal and get no s_strValue1 attribute.
        srcPropVal = srcProps[s_strTriggerBody].Trim();
        tgtPropVal = tgtProps[s_strTriggerBody].Trim();
        string actionType = srcProps[s_strActionType];
        if (actionType.Trim().Equals(s_strPlSQL, StringComparison.InvariantCultureIgnoreCase))
        {
          node = doc.CreateElement(s_strPlSQLBlock);
          node.InnerText = srcProps[s_strTriggerBody];
        }
        else
        {
          node = doc.CreateElement(s_strCallProc);
          if (!string.IsNullOrEmpty(srcProps[s_strTriggerBody]))
          {
            node.InnerText = srcProps[s_strTriggerBody].TrimEnd(';');
          }
          else
          {
            node.InnerText = string.Empty;
          }
        }
        if (!srcPropVal.Equals(tgtPropVal, StringComparison.InvariantCultureIgnoreCase))
        {
          node.SetAttribute(s_strValue1, tgtPropVal);
        }
        parent.AppendChild(node);
      }
    }

    /// <summary>
    /// The list element is created lazily, so an empty column list returns null; callers only pass
    /// non-empty lists. A blank name still adds an item, just without a name child.
    /// </summary>
    private XmlElement GetColumnsDom(List<string> cols, XmlDocument doc)
    {
      XmlElement node = null;
      XmlElement node1;
      XmlElement node2;
      foreach (string s in cols)
      {
        if (node == null)
        {
          node = doc.CreateElement(s_strColList);
        }
        node1 = doc.CreateElement(s_strColListItem);
        if (!string.IsNullOrEmpty(s))
        {
          node2 = doc.CreateElement(s_strName);
          node2.InnerText = s;
          node1.AppendChild(node2);
        }
        node.AppendChild(node1);
      }
      return node;
    }

    /// <summary>
    /// Creates the root trigger element with its name, and a schema element only when
    /// appendSchemaName is set.
    /// </summary>
    private XmlNode BuildOuterDom(XmlDocument doc, string trigName, string schemaName, bool appendSchemaName)
    {
      XmlElement mainElement = BuildRootElement(doc, s_strTrigger);
      XmlElement child = doc.CreateElement(s_strName);
      child.InnerText = trigName;
      mainElement.AppendChild(child);
      if (appendSchemaName)
      {
        child = doc.CreateElement(s_strSchema);
        child.InnerText = schemaName;
        mainElement.AppendChild(child);
      }
      return mainElement;
    }

    public override bool LoadFromDiff(
      OracleScBaseDifference diffObj, 
      OracleScComparisonDirectionDisplay diffDirection, 
      List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
    {
      // Only a difference of type Different that has child property differences is turned into
      // XML; missing objects return false.
      if (diffObj.Children == null || diffObj.Children.Count < 1 || diffObj.Type != OracleScDifferenceType.Different)
      {
        return false;
      }
      IOracleScObject src = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);
      IOracleScObject tgt = OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);

      string srcSchemaName;
      string tgtSchemaName;
      // The schema comes from the object's parent chain first, and falls back to the trigger's
      // Owner when no schema parent is found.
      srcSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(src);
      if (string.IsNullOrEmpty(srcSchemaName))
      {
        srcSchemaName = src != null ? ((OracleScTrigger)src).Owner : string.Empty;
      }
      tgtSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(tgt);
      if (string.IsNullOrEmpty(TargetSchemaName))
      {
        tgtSchemaName = tgt != null ? ((OracleScTrigger)tgt).Owner : string.Empty;
      }
      XmlDocument doc = new XmlDocument();
      // The root uses the source trigger's name but the target schema name.
      XmlNode parent = BuildOuterDom(doc, src.Name, tgtSchemaName, appendSchemaName);
      BuildPropertieseDomForDiffObj(doc, diffObj, parent, src, tgt, appendSchemaName);
      XML.LoadXml(doc.OuterXml);
      return true;
    }
  }
}

using System;
using System.Collections;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Generates the SQL to create, rename and drop synonyms.
  /// </summary>
  internal class SynonymSQLGenerator: OmoSQLGenerator
  {
    /// <summary>
    /// The array holds the same clause objects as the fields below, so setting a clause's Value
    /// changes the statement without rebuilding the array.
    /// </summary>
    private StringTemps[] m_createStatement;

    //This member contains the or replace sql. It is the second element in the m_createStatement array.
    //"or replace" is added when the synonym is to be replaced
    private StringTemps m_replaceClause;

    //This member contains the public sql. It is the third element in the m_createStatement array.
    //"public" is added for a public synonym
    private StringTemps m_publcClause;

    //This member contains the synonym name. It is the fifth element in the m_createStatement array.
    private StringTemps m_nameClause;

    private StringTemps m_objectNameClause;
    private StringTemps m_dbLinkClause;

    //This member is an array of string for the Rename statement
    private StringTemps[] m_renameStatement;

    // old synonym name token
    private StringTemps m_oldNameClause;

    // new synonym name token
    private StringTemps m_newNameClause;

    internal SynonymSQLGenerator() 
    {
      //There are 9 tokens in the m_createStatement.
      //The first one is "CREATE", and the last one is the database link
      m_createStatement = new StringTemps[9];
      //This member contains the or replace sql. It is the second element in the m_createStatement array.
      //"or replace" is added when the synonym is to be replaced
      m_replaceClause = new StringTemps();
      //This member contains the public sql. It is the third element in the m_createStatement array.
      //"public" is added for a public synonym
      m_publcClause   = new StringTemps();
      //This member contains the synonym name. It is the fifth element in the m_createStatement array.
      m_nameClause   = new StringTemps();
      m_objectNameClause   = new StringTemps();
      m_dbLinkClause  = new StringTemps();

      // Neither the line break nor FOR takes a leading space, so FOR comes straight after the
      // two-space indent.
      StringTemps newline  = new StringTemps("\r\n  ");
      newline.AddSpaceBefore = false;
      
      //Create the m_createStatement
      m_createStatement[0] = new StringTemps(KeywordTokens.CREATE);
      // CREATE begins the statement, so it has no space before it.
      m_createStatement[0].AddSpaceBefore = false;
      m_createStatement[1] = m_replaceClause;
      m_createStatement[2] = m_publcClause;
      m_createStatement[3] = m_keywordTokens.SYNONYM;
      m_createStatement[4] = m_nameClause;
      m_createStatement[5] = newline;
      m_createStatement[6] = new StringTemps(KeywordTokens.FOR);
      m_createStatement[6].AddSpaceBefore = false;
      m_createStatement[7] = m_objectNameClause;
      m_createStatement[8] = m_dbLinkClause;

      // The statement is built as RENAME <old> TO <new>.
      m_renameStatement = new StringTemps[4];
      m_oldNameClause = new StringTemps(); 
      m_newNameClause = new StringTemps(); 

      //Create the m_renameStatement
      m_renameStatement[0] = m_keywordTokens.RENAME;
      m_renameStatement[1] = m_oldNameClause;
      m_renameStatement[2] = m_keywordTokens.TO;
      m_renameStatement[3] = m_newNameClause;
    }

    // Also see the comment in StringTemps class
    private void InitCreateStatement()
    {
      // The generator is reused between calls. Clearing the clauses stops values from an earlier
      // synonym carrying over.
      m_replaceClause.Value = string.Empty;
      m_publcClause.Value = string.Empty;
      m_nameClause.Value = string.Empty;
      m_objectNameClause.Value = string.Empty;
      m_dbLinkClause.Value = string.Empty;
    }

    // Also see the comment in StringTemps class
    private void InitRenameStatement()
    {
      m_oldNameClause.Value = string.Empty;
      m_newNameClause.Value = string.Empty;
    }

    internal string GetCreateSQLs(OmoObject obj, bool checkRequired,
                                  bool replace, bool appendSchemaName)
    {
      // This must run first. GetSynonymSQL sets the object and link clauses only when they are
      // non-empty, so an old value would otherwise remain.
      InitCreateStatement();

      if (checkRequired == true)
      {
        // Check for name
        Utils.CheckStringParam("Name", obj.InternalName);
      }

      // obj must be a Synonym. Otherwise syn is null and the IsPublic read throws
      // NullReferenceException.
      Synonym syn = obj as Synonym;
      if (replace == true)
      {
        m_replaceClause.Value = "OR REPLACE";
      }

      // A public synonym always uses the bare name and is never qualified with a schema.
      if (syn.IsPublic == true)
      {
        m_publcClause.Value = KeywordTokens.PUBLIC;

        //Public synonym can have no schemaName
        m_nameClause.Value = syn.InternalName;
      }
      else
      {
        m_nameClause.Value = Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName, 
                                obj.InternalName, checkRequired, appendSchemaName);
      }

      //Get other synonym sql (other than create command)
      GetSynonymSQL(obj, appendSchemaName);

      return StringTemps.GetStringStmtFromArray(m_createStatement);
    }

    internal string GetRenameSQLs(OmoObject obj, bool checkRequired, 
                                                 string newSynonymName)
    {
      if (checkRequired == true)
      {
        // Check for name
        Utils.CheckStringParam("Name", obj.InternalName);
      }

      // The old name is used as given, while the new name is formatted according to PreserveCase
      // and quoted.
      m_oldNameClause.Value = obj.InternalName;
      m_newNameClause.Value = Utils.AddQuotes(Utils.DBFormattedString(
                                          newSynonymName, obj.m_conn.PreserveCase));

      return StringTemps.GetStringStmtFromArray(m_renameStatement);
    }

    // Returns the SQL to drop the synonym.
    // obj is of type Synonym (passed as OmoObject to support polymorphism
    // in call)
    internal ArrayList GetDropSQLs(OmoObject obj, bool bForce, 
                                   bool checkRequired, bool appendSchemaName)
    {
      if (checkRequired == true)
      {
        // Check for name
        Utils.CheckStringParam("Name", obj.InternalName);
      }

      ArrayList dropCmdList = new ArrayList();

      Synonym syn = obj as Synonym;

      string strFullName = null;
      // The statement takes one of three forms: DROP PUBLIC SYNONYM name, DROP SYNONYM followed by
      // the qualified name, or DROP SYNONYM name when there is no owner schema.
      if (syn.IsPublic == true)
      {
        strFullName = KeywordTokens.DROP + " " + KeywordTokens.PUBLIC + " " +
                                         KeywordTokens.SYNONYM + " " + obj.InternalName;
      }
      else if (syn.InternalOwnerSchemaName.Length != 0)
      {
        strFullName = KeywordTokens.DROP + " " + KeywordTokens.SYNONYM + " " + 
                 Utils.GetQualifiedName(obj.m_conn, 
                 obj.InternalOwnerSchemaName, obj.InternalName, 
                 checkRequired, appendSchemaName);
      }
      else if (syn.InternalOwnerSchemaName.Length == 0)
      {
        strFullName = KeywordTokens.DROP + " " + KeywordTokens.SYNONYM + " " + obj.InternalName;
      }

      // FORCE is added only when DBVersion is 92 or higher. For example, 92 gets it and 90 does
      // not, and on older versions bForce is ignored.
      if (obj.m_conn.DBVersion >= DatabaseVersion.Ora9iR2) 
      { 
        if (bForce == true)
        {
          strFullName += " " + KeywordTokens.FORCE;
        }
      }

      // The list always holds exactly one statement.
      dropCmdList.Add(strFullName);

      return dropCmdList;
    }

    internal void GetSynonymSQL(OmoObject obj, bool appendSchemaName)
    {
      Synonym syn = obj as Synonym;
      string strOwner = string.Empty;

      // An empty owner or PUBLIC is left out, so the target is unqualified. For owner HR and
      // object EMP, the target is both names quoted and joined by a dot.
      if (syn.ObjectOwner.Length != 0 && 
          syn.ObjectOwner.CompareTo ("PUBLIC") != 0)
        strOwner = Utils.AddQuotes (syn.ObjectOwner);

      // An empty ObjectName leaves the object clause empty, as InitCreateStatement set it.
      if (syn.ObjectName.Length > 0)
      {
          if (strOwner.Length > 0)
            m_objectNameClause.Value = strOwner + "." + Utils.AddQuotes (syn.ObjectName); 
          else
            m_objectNameClause.Value = Utils.AddQuotes (syn.ObjectName); 
      }
      // The link is appended as @ followed by the quoted link name.
      if (syn.DBLink.Length > 0)
          m_dbLinkClause.Value = "@"+Utils.AddQuotes (syn.DBLink);
    }
  }
}

/*
 * Builds Oracle DDL text for indexes by filling a fixed set of StringTemps token templates and
 * rendering them with StringTemps.GetStringStmtFromArray. The constructor wires the CREATE and
 * ALTER templates once. Each generating method then resets the slots it uses, writes values or
 * sub-arrays into them, and renders the whole template. The index name slot and the newline token
 * appear in both templates, so CREATE and ALTER generation reuse and overwrite the same objects.
 * GetCreateSQLs yields one CREATE INDEX statement, while each alter method fills exactly one of
 * the rebuild, rename or enable clauses.
 */
using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Instances keep mutable template state between calls, which is why every generating method
    /// first calls the matching Init method before writing any slot.
    /// </summary>
    internal class IndexSQLGenerator : OmoSQLGenerator
    {
        //Create DDL variables.
        private StringTemps [] m_createStatement;
        /// <summary>
        /// Holds UNIQUE or BITMAP, or stays empty for an ordinary index.
        /// </summary>
        private StringTemps m_uniqueOrBitmapClause;
        private StringTemps m_indexNameClause;
        private StringTemps m_parentNameClause;
        /// <summary>
        /// Receives, on each call, an array holding one sub-template per indexed column.
        /// </summary>
        private StringTemps m_indexColumnsClause;
        /// <summary>
        /// Filled with m_tablespaceClauseSpec only when a tablespace other than the connection
        /// default applies.
        /// </summary>
        private StringTemps m_tablespaceClause;
        private StringTemps m_reverseClause;
        /// <summary>
        /// Rebuilt for every column by InitIndexColumnsClauseSpec: newline and indent, column name
        /// or expression, optional DESC, optional comma.
        /// </summary>
        private StringTemps [] m_indexColumnsClauseSpec;
        private StringTemps [] m_tablespaceClauseSpec;
        private StringTemps [] m_reverseClauseSpec;

        //Alter DDl variables.
        private StringTemps [] m_alterStatement;
        /// <summary>
        /// The three alter clause slots sit side by side in m_alterStatement, and each alter method
        /// fills one of them.
        /// </summary>
        private StringTemps m_rebuildClause;
        private StringTemps m_renameClause;
        private StringTemps m_enableClause;
        private StringTemps [] m_rebuildClauseSpec;
        private StringTemps [] m_renameClauseSpec;
        private StringTemps [] m_enableClauseSpec;

        internal IndexSQLGenerator()
        {
            //Create DDL Statement structure.
            m_createStatement = new StringTemps[12];
            m_uniqueOrBitmapClause = new StringTemps ();
            m_indexNameClause = new StringTemps ();
            m_parentNameClause = new StringTemps ();
            m_indexColumnsClause = new StringTemps();
            m_tablespaceClause = new StringTemps();
            m_reverseClause = new StringTemps();

            // One newline-and-indent token is shared by the CREATE template and by every clause
            // spec, so a change to it shows up in all of them; AddSpaceBefore is turned off like
            // the other tokens that start a line.
            StringTemps stNewLine = new StringTemps ("\r\n  ");
            stNewLine.AddSpaceBefore = false;
            
            // Slot order fixes the rendered shape: CREATE, optional UNIQUE or BITMAP, INDEX, name,
            // newline, ON, table name, bracketed columns, then the optional TABLESPACE and REVERSE
            // lines.
            m_createStatement[0] = new StringTemps("CREATE");
            m_createStatement[0].AddSpaceBefore = false;
            m_createStatement[1] = m_uniqueOrBitmapClause;
            m_createStatement[2] = m_keywordTokens.INDEX;
            m_createStatement[3] = m_indexNameClause;
            m_createStatement[4] = stNewLine;
            m_createStatement[5] = new StringTemps("ON");
            m_createStatement[5].AddSpaceBefore = false;
            m_createStatement[6] = m_parentNameClause;
            m_createStatement[7] = m_keywordTokens.OPENBRACKET;
            m_createStatement[8] = m_indexColumnsClause;
            m_createStatement[9] = new StringTemps(")");
            m_createStatement[9].AddSpaceBefore = false;
            m_createStatement[10] = m_tablespaceClause;
            m_createStatement[11] = m_reverseClause;

            //Create DDL Statement --Tablespace Clause structure.
            m_tablespaceClauseSpec = new StringTemps[3];
            m_tablespaceClauseSpec[0] = stNewLine;
            m_tablespaceClauseSpec[1] = new StringTemps ("TABLESPACE");
            m_tablespaceClauseSpec[1].AddSpaceBefore = false;
            // Third element receives the quoted tablespace name in GetCreateSQLs.
            m_tablespaceClauseSpec[2] = new StringTemps();

            //Create DDL Statement --Reverse Clause structure.
            m_reverseClauseSpec = new StringTemps[2];
            m_reverseClauseSpec[0] = stNewLine;
            m_reverseClauseSpec[1] = new StringTemps ("REVERSE");
            m_reverseClauseSpec[1].AddSpaceBefore = false;

            //Alter DDL Statement structure.
            
            m_alterStatement = new StringTemps[6];
            m_rebuildClause = new StringTemps ();
            m_renameClause = new StringTemps ();
            m_enableClause = new StringTemps();

            m_alterStatement [0] = new StringTemps("ALTER");
            m_alterStatement [0].AddSpaceBefore = false;
            m_alterStatement [1] = m_keywordTokens.INDEX;
            m_alterStatement [2] = m_indexNameClause;
            m_alterStatement [3] = m_rebuildClause;
            m_alterStatement [4] = m_renameClause;
            m_alterStatement [5] = m_enableClause;

            //Alter DDL Statement -- Rebuild Clause structure
            m_rebuildClauseSpec = new StringTemps[3];
            m_rebuildClauseSpec[0] = stNewLine;
            m_rebuildClauseSpec[1] = new StringTemps ("REBUILD");
            m_rebuildClauseSpec[1].AddSpaceBefore = false;
            // Receives REVERSE or NOREVERSE in GetAlterSQLs.
            m_rebuildClauseSpec[2] = new StringTemps();

            //Alter DDL Statement -- Rename Clause structure
            m_renameClauseSpec = new StringTemps[3];
            m_renameClauseSpec[0] = stNewLine;
            m_renameClauseSpec[1] = new StringTemps ("RENAME TO");
            m_renameClauseSpec[1].AddSpaceBefore = false;
            // Receives the double-quoted new name in GetRenameSQL.
            m_renameClauseSpec[2] = new StringTemps();

            //Alter DDL Statement -- Enable/Disable Clause structure
            m_enableClauseSpec = new StringTemps[2];
            m_enableClauseSpec[0] = stNewLine;
            // Receives ENABLE or DISABLE and follows the newline token directly.
            m_enableClauseSpec[1] = new StringTemps();
            m_enableClauseSpec[1].AddSpaceBefore = false;
        }

        /// <summary>
        /// Empties the value of every slot the CREATE template owns, including the index name slot
        /// it shares with the ALTER template.
        /// </summary>
        private void InitCreateStatement ()
        {
            m_uniqueOrBitmapClause.Value = string.Empty;
            m_indexNameClause.Value = string.Empty;
            m_parentNameClause.Value = string.Empty;
            m_indexColumnsClause.Value = string.Empty;
            m_tablespaceClause.Value = string.Empty;
            m_reverseClause.Value = string.Empty;
        }

        /// <summary>
        /// Empties the shared index name and the three alter clause slots before one alter method
        /// fills them.
        /// </summary>
        private void InitAlterStatement()
        {
            m_indexNameClause.Value = string.Empty;
            m_rebuildClause.Value = string.Empty;
            m_renameClause.Value = string.Empty;
            m_enableClause.Value = string.Empty;
        }

        private void InitIndexColumnsClauseSpec ()
        {
            // A new four-element array is allocated instead of clearing the old one, so the array
            // already stored in the previous column's entry of sqlSpecArr is not overwritten by
            // the next column.
            m_indexColumnsClauseSpec = new StringTemps[4];            
            //Init structure

            //Add new line.
            m_indexColumnsClauseSpec[0] = new StringTemps ("\r\n    ");
            m_indexColumnsClauseSpec[0].AddSpaceBefore = false;
            //Add Column name/ expression.
            m_indexColumnsClauseSpec[1] = new StringTemps();
            m_indexColumnsClauseSpec[1].AddSpaceBefore = false;
            //Add Sort order.
            m_indexColumnsClauseSpec[2] = new StringTemps();
            m_indexColumnsClauseSpec[3] = new StringTemps();
            m_indexColumnsClauseSpec[3].AddSpaceBefore = false;
        }


        #region Create DDL Methods
        //1. Generate Create DDL for Index
        internal override ArrayList GetCreateSQLs (OmoObject obj,bool checkRequired,bool appendSchemaName)
		{
			// The cast throws InvalidCastException when obj is not an Index. UNIQUE wins when an
			// index is both unique and bitmap, and neither keyword is set for a plain index. The
			// returned list always holds exactly one statement.
			ArrayList SQLs = new ArrayList();
            Index idxObj = (Index) obj;

            //Clear StringTemps. Otherwise it will retain earlier values. ---------------------
            this.InitCreateStatement();
            
            
            //If unique
            if (idxObj.IsUnique)
                m_uniqueOrBitmapClause.Value = "UNIQUE";
            else
               if (idxObj.IndexType == IndexType.Bitmap || idxObj.IsBitmap)
                 m_uniqueOrBitmapClause.Value = "BITMAP";
            
            //If schema is not same, qualify it.
            m_indexNameClause.Value = Utils.GetQualifiedName (idxObj.m_conn,idxObj.InternalOwnerSchemaName,idxObj.InternalName,checkRequired,appendSchemaName);

            // The ON target is the parent object's name, qualified from the parent's own
            // connection and owner by the same rules as the index name.
            m_parentNameClause.Value = Utils.GetQualifiedName (idxObj.Parent.m_conn,idxObj.Parent.InternalOwnerSchemaName,idxObj.Parent.InternalName,checkRequired,appendSchemaName);
            //IndexColumn Clause
            int colmCount = idxObj.IndexedColumns.Count;

            // One entry per indexed column; with zero columns the column slot receives an empty
            // array.
            StringTemps [] sqlSpecArr = new StringTemps [colmCount];

            // Worked example for two columns: i=0 satisfies i != colmCount-1 and gets a trailing
            // comma, while i=1 is the last column and gets none, giving col1, then col2, each on
            // its own indented line.
            for(int i = 0; i <  colmCount ; i++)
            {
                //Clear StringTemps. Otherwise it will retain earlier values. ------------------
                this.InitIndexColumnsClauseSpec();

                IndexedColumn idxCol = idxObj.IndexedColumns[i];
           
                // A non-empty expression is inserted as written, without quoting; only plain
                // column names are checked and passed through Utils.AddQuotes.
                if (idxCol.m_expression == null || idxCol.m_expression.Length == 0)
                {
                    //Check required Name of the column.
                    if (checkRequired) 
                        Utils.CheckStringParam("Name",idxCol.m_name);

                    //Add column name.
                    m_indexColumnsClauseSpec[1].Value = Utils.AddQuotes (idxCol.m_name);
                }
                else
                {
                   //Add expression.
                   m_indexColumnsClauseSpec[1].Value = idxCol.m_expression;
                }

                //Sort Order for this column: Use descending when not ascending.
                if (!idxCol.m_ascending)
                    m_indexColumnsClauseSpec[2].Value = "DESC";
                
                //comma for this column.
                if (i != colmCount - 1)
                    m_indexColumnsClauseSpec[3].Value = ",";
                
                //Assign structure.
                sqlSpecArr[i] = new StringTemps();
                // The array assigned here is the one allocated for this iteration by
                // InitIndexColumnsClauseSpec.
                sqlSpecArr[i].ValuseAsArray = m_indexColumnsClauseSpec;
            }
            //Assign to the structure.
            m_indexColumnsClause.ValuseAsArray = sqlSpecArr;

            //Add Tablespace Clause if tablesopace is specified and is different from schema default.
            if ((idxObj.TableSpace != null) && (idxObj.TableSpace.Length != 0) && (!idxObj.TableSpace.Equals(idxObj.m_conn.GetDefaultTableSpace (false))))
            {
                // Reached only when the tablespace is set and differs from the connection's
                // default tablespace; the comparison uses string Equals, so names differing only
                // in case count as different.
                m_tablespaceClauseSpec[2].Value = Utils.AddQuotes (idxObj.TableSpace);
                m_tablespaceClause.ValuseAsArray = m_tablespaceClauseSpec;
            }

            //Add Reverse clause only when it is true.
            if (idxObj.IsReverse)
                m_reverseClause.ValuseAsArray = m_reverseClauseSpec;

            // Generate SQLString from SQlArray.
            SQLs.Add (StringTemps.GetStringStmtFromArray(m_createStatement));

            return SQLs;
		}

        #endregion

        #region Alter DDL methods
        //Prepare the Alter DDLs for the modified Properties.
        internal override System.Collections.ArrayList GetAlterSQLs(OmoObject obj, bool checkRequired,bool appendSchemaName)
		{
			// Only IsReverse is compared, so the list is empty when that flag is unchanged and
			// holds one statement otherwise.
			ArrayList SQLs = new ArrayList();
            Index idxObj = (Index) obj;

            //Clear StringTemps. Otherwise it will retain earlier values. ---------------------
            this.InitAlterStatement();

            //If schema is not same, qualify it.
            m_indexNameClause.Value = Utils.GetQualifiedName (idxObj.m_conn,idxObj.InternalOwnerSchemaName,idxObj.InternalName,checkRequired,appendSchemaName);

            //IsReverse
            if (idxObj.m_dbisReverse != idxObj.m_currisReverse)
            {
                //Check new value of IsReverse.
                if (idxObj.m_currisReverse)
                    m_rebuildClauseSpec[2].Value = "REVERSE";
                else
                    m_rebuildClauseSpec[2].Value = "NOREVERSE";

                // Renders as ALTER INDEX name, newline, REBUILD REVERSE or REBUILD NOREVERSE.
                m_rebuildClause.ValuseAsArray = m_rebuildClauseSpec;

                //Generate rebuild DDL.
                SQLs.Add (StringTemps.GetStringStmtFromArray(m_alterStatement));  
            }

            return SQLs;
        }

        //Generate Rename DDL.
        internal string GetRenameSQL (Index idx, string newName,bool checkRequired,bool appendSchemaName)
        {  
            // The new name is validated before any template slot is touched.
            if (checkRequired)
                Utils.CheckStringParam ("New Name",newName);

            //Clear StringTemps. Otherwise it will retain earlier values. ---------------------
            this.InitAlterStatement();

            //If schema is not same, qualify it.
            m_indexNameClause.Value = Utils.GetQualifiedName (idx.m_conn,idx.InternalOwnerSchemaName,idx.InternalName,checkRequired,appendSchemaName);

            // The new name is formatted by DBFormattedString using the connection's PreserveCase
            // setting, then wrapped in double quotes directly rather than through Utils.AddQuotes.
            m_renameClauseSpec[2].Value = "\"" + Utils.DBFormattedString(newName,idx.m_conn.PreserveCase) + "\"";
            m_renameClause.ValuseAsArray = m_renameClauseSpec;

            // Renders as ALTER INDEX name, newline, RENAME TO followed by the quoted new name.
            return StringTemps.GetStringStmtFromArray(m_alterStatement);
        }

        //Generate Enable DDL of index.
        internal string GetEnableSQL (Index idx,bool checkRequired,bool appendSchemaName)
        {
            //Clear StringTemps. Otherwise it will retain earlier values. ---------------------
            this.InitAlterStatement();

            //If schema is not same, qualify it.
            m_indexNameClause.Value = Utils.GetQualifiedName (idx.m_conn,idx.InternalOwnerSchemaName,idx.InternalName,false,appendSchemaName);

            // Renders as ALTER INDEX name, newline, ENABLE.
            m_enableClauseSpec[1].Value = "ENABLE";
            m_enableClause.ValuseAsArray = m_enableClauseSpec;

            return StringTemps.GetStringStmtFromArray(m_alterStatement);
        }

        //Generate DisableSQL of Index.
        internal string GetDisableSQL (Index idx,bool checkRequired,bool appendSchemaName)
        {
            //Clear StringTemps. Otherwise it will retain earlier values. ---------------------
            this.InitAlterStatement();

            //If schema is not same, qualify it.
            m_indexNameClause.Value = Utils.GetQualifiedName (idx.m_conn,idx.InternalOwnerSchemaName,idx.InternalName,checkRequired,appendSchemaName);
           
            // Uses the same template as GetEnableSQL, with DISABLE written into the enable slot.
            m_enableClauseSpec[1].Value = "DISABLE";
            m_enableClause.ValuseAsArray = m_enableClauseSpec;
            return StringTemps.GetStringStmtFromArray(m_alterStatement);
        }
        #endregion
    }
}

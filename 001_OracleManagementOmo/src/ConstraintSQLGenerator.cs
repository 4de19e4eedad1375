/*
 * Builds Oracle ALTER TABLE or ALTER VIEW statements that add or modify a constraint, by filling
 * the slots of fixed templates that the constructor assembles once. The templates are arrays of
 * StringTemps, and the same clause objects appear in both the create and the alter template. Each
 * call therefore first resets those objects with InitCreateStatement or InitAlterStatement, then
 * gives each slot a value or points it at a keyword spec array, and finally renders the template
 * with GetStringStmtFromArray. GetCreateSQLs picks a type spec from the constraint type and adds
 * the state clauses. GetAlterSQLs writes only what differs between current and original
 * attributes, and hands a newly scoped ref back to GetCreateSQLs. Per-call state lives in the
 * instance fields, so calls on one instance must not overlap.
 */
using System;
using System.Text;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class generates a SQL string that is used for creating 
    /// a constraint in the database.
    /// 
    /// ALTER TABLE
    /// [ schema. ] table
    /// [ ADD [ CONSTRAINT constraint ]
    ///     {   CHECK ( condition ) [ constraint_state ]
    ///       | PRIMARY KEY ( column [, column ]... ) [ constraint_state ]
    ///       | UNIQUE ( column [, column ]... ) [ constraint_state ]
    ///       | FOREIGN KEY ( column [, column ]... )
    ///             REFERENCES [ schema. ] table [ ( column [, column ]... ) ]
    ///             [ ON DELETE { CASCADE | SET NULL } ]
    ///             [ constraint_state ]
    ///       | SCOPE FOR ( ref_column ) IS [ schema. ] scope_table
    ///       | REF ( ref_column ) WITH ROWID}
    ///  }
    ///
    /// UsingIndexClause::=   (include if table is not partitioned)
    ///     USING INDEX
    ///         [ SCHEMA schema]
    ///         [INDEX index]
    ///
    /// constraint_state::=
    ///     { DEFERRABLE
    ///     | INITIALLY { IMMEDIATE | DEFERRED }
    ///     | RELY
    ///     | ENABLE
    ///     | DISABLE
    ///     | USING INDEX
    ///         [ { schema. } INDEX [ {index | cluster_index_name}
    ///         [  { storage_clause | tablespace_clause}
    ///         | EXCEPTIONS INTO [ schema. ] table
    ///     | { CASCADE | SET NULL }
    ///     | VALIDATE | NOVALIDATE
    ///     }    
    /// </summary>    
    internal class ConstraintSQLGenerator : OmoSQLGenerator
    {
        /// <summary>
        /// Full create template: ALTER, the TABLE or VIEW slot, the qualified name, ADD, an open
        /// bracket, a wrapper holding the constraint clause array, and a close bracket.
        /// </summary>
        private StringTemps[] m_createStatement;
        /// <summary>
        /// Six slots in fixed order: name, type, deferrable, using index, enable or disable, and
        /// validate or novalidate. They are rendered inside the brackets, or alone when only the
        /// constraint clause is asked for.
        /// </summary>
        private StringTemps[] m_createConstraintClauseSpec;
        /// <summary>
        /// Clause slots. Each is reset to empty, then given a value or pointed at one of the spec
        /// arrays below. The same instances sit in both the create and alter templates, so filling
        /// a slot for one fills it for the other.
        /// </summary>
        private StringTemps m_tableOrViewClause;
        private StringTemps m_tableOrViewNameClause;
        private StringTemps m_constraintClause;
        private StringTemps m_constraintTypeClause;
        private StringTemps m_deferableClause;
        private StringTemps m_usingIndexClause;
        private StringTemps m_enableDisableClause;
        private StringTemps m_validateNoValidateClause;
        private StringTemps m_foreignKeyOnDeleteClause;

        /// <summary>
        /// Spec arrays whose keyword elements are built once. Only their value elements change from
        /// call to call.
        /// </summary>
        private StringTemps[] m_constraintClauseSpec;
        private StringTemps[] m_checkConstClauseSpec;
        private StringTemps[] m_primaryKeyConstClauseSpec;
        private StringTemps[] m_uniqueKeyConstClauseSpec;
        private StringTemps[] m_foreignKeyConstClauseSpec;
        private StringTemps[] m_scopedRefConstClauseSpec;
        private StringTemps[] m_rowIDRefConstClauseSpec;
        private StringTemps[] m_deferableClauseSpec;
        private StringTemps[] m_usingIndexClauseSpec;
        private StringTemps[] m_enableDisableClauseSpec;
        private StringTemps[] m_validateNoValidateClauseSpec;
        private StringTemps[] m_foreignKeyOnDeleteClauseSpec;

        /// <summary>
        /// Alter template: ALTER, TABLE or VIEW, name, the MODIFY token, then name, type, rename,
        /// initially, using index, enable or disable, and validate slots. Where a create slot
        /// exists it is reused.
        /// </summary>
        private StringTemps[] m_alterStatement;
        private StringTemps m_renameClause;
        private StringTemps m_initiallyClause;
        private StringTemps[] m_initiallyClauseSpec;
        private StringTemps[] m_renameClauseSpec;

        /// <summary>
        /// Builds every template and spec array once. Later calls only change values and array
        /// links.
        /// </summary>
        internal ConstraintSQLGenerator()
        {
            m_tableOrViewClause = new StringTemps();
            m_tableOrViewNameClause = new StringTemps();
            m_constraintClause = new StringTemps();
            m_constraintTypeClause = new StringTemps();
            m_deferableClause = new StringTemps();
            m_usingIndexClause = new StringTemps();
            m_enableDisableClause = new StringTemps();
            m_validateNoValidateClause = new StringTemps();
            m_foreignKeyOnDeleteClause = new StringTemps();

            // The three spacers begin a new line indented by two, four or six spaces, so nested
            // clauses render one per line. Each spacer instance is shared by many arrays.
            StringTemps doubleSpaceSpacer = new StringTemps("\r\n  ");
            doubleSpaceSpacer.AddSpaceBefore = false;

            StringTemps tripleSpaceSpacer = new StringTemps("\r\n    ");
            tripleSpaceSpacer.AddSpaceBefore = false;

            StringTemps quadSpaceSpacer = new StringTemps("\r\n      ");
            quadSpaceSpacer.AddSpaceBefore = false;

            m_createStatement = new StringTemps[7];
            m_createStatement[0] = new StringTemps("ALTER");
            m_createStatement[0].AddSpaceBefore = false;
            m_createStatement[1] = m_tableOrViewClause;
            m_createStatement[2] = m_tableOrViewNameClause;
            m_createStatement[3] = m_keywordTokens.ADD;
            m_createStatement[4] = m_keywordTokens.OPENBRACKET;
            m_createStatement[5] = new StringTemps();

            // constraint(s) to be initialized depending on the constraint.
            m_createConstraintClauseSpec = new StringTemps[6];
            // The wrapper element renders the whole constraint clause array between the brackets.
            m_createStatement[5].ValuseAsArray = m_createConstraintClauseSpec;
            m_createStatement[6] = m_keywordTokens.CLOSEBRACKET;



            m_createConstraintClauseSpec[0] = m_constraintClause;
            m_createConstraintClauseSpec[1] = m_constraintTypeClause;
            m_createConstraintClauseSpec[2] = m_deferableClause;
            m_createConstraintClauseSpec[3] = m_usingIndexClause;
            m_createConstraintClauseSpec[4] = m_enableDisableClause;
            m_createConstraintClauseSpec[5] = m_validateNoValidateClause;


            // CONSTRAINT keyword, with the quoted constraint name written into element 2 per call.
            m_constraintClauseSpec = new StringTemps[3];
            m_constraintClauseSpec[0] = doubleSpaceSpacer;
            m_constraintClauseSpec[1] = new StringTemps("CONSTRAINT");
            m_constraintClauseSpec[1].AddSpaceBefore = false;
            m_constraintClauseSpec[2] = new StringTemps();

            // Element 3 receives the check condition text exactly as stored on the constraint.
            m_checkConstClauseSpec = new StringTemps[5];
            m_checkConstClauseSpec[0] = tripleSpaceSpacer;
            m_checkConstClauseSpec[1] = new StringTemps("CHECK");
            m_checkConstClauseSpec[1].AddSpaceBefore = false;
            m_checkConstClauseSpec[2] = m_keywordTokens.OPENBRACKET;
            m_checkConstClauseSpec[3] = new StringTemps();
            m_checkConstClauseSpec[3].AddSpaceBefore = false;
            m_checkConstClauseSpec[4] = new StringTemps(")");
            m_checkConstClauseSpec[4].AddSpaceBefore = false;

            // The primary key and unique specs share one shape: element 3 receives the column list
            // joined by listElements.
            m_primaryKeyConstClauseSpec = new StringTemps[5];
            m_primaryKeyConstClauseSpec[0] = tripleSpaceSpacer;
            m_primaryKeyConstClauseSpec[1] = new StringTemps("PRIMARY KEY");
            m_primaryKeyConstClauseSpec[1].AddSpaceBefore = false;
            m_primaryKeyConstClauseSpec[2] = m_keywordTokens.OPENBRACKET;
            m_primaryKeyConstClauseSpec[3] = new StringTemps();
            m_primaryKeyConstClauseSpec[4] = new StringTemps(")");
            m_primaryKeyConstClauseSpec[4].AddSpaceBefore = false;

            m_uniqueKeyConstClauseSpec = new StringTemps[5];
            m_uniqueKeyConstClauseSpec[0] = tripleSpaceSpacer;
            m_uniqueKeyConstClauseSpec[1] = new StringTemps("UNIQUE");
            m_uniqueKeyConstClauseSpec[1].AddSpaceBefore = false;
            m_uniqueKeyConstClauseSpec[2] = m_keywordTokens.OPENBRACKET;
            m_uniqueKeyConstClauseSpec[3] = new StringTemps();
            m_uniqueKeyConstClauseSpec[4] = new StringTemps(")");
            m_uniqueKeyConstClauseSpec[4].AddSpaceBefore = false;
            
            // The on delete of a foreign key constrains also is included.
            // If required it is, otherwise it is NULL;
            m_foreignKeyConstClauseSpec = new StringTemps[12];
            m_foreignKeyConstClauseSpec[0] = tripleSpaceSpacer;
            m_foreignKeyConstClauseSpec[1] = new StringTemps("FOREIGN KEY");
            m_foreignKeyConstClauseSpec[1].AddSpaceBefore = false;
            m_foreignKeyConstClauseSpec[2] = m_keywordTokens.OPENBRACKET;
            m_foreignKeyConstClauseSpec[3] = new StringTemps();    // column names
            m_foreignKeyConstClauseSpec[4] = new StringTemps(")");
            m_foreignKeyConstClauseSpec[4].AddSpaceBefore = false;
            m_foreignKeyConstClauseSpec[5] = quadSpaceSpacer;
            m_foreignKeyConstClauseSpec[6] = m_keywordTokens.REFERENCES;
            m_foreignKeyConstClauseSpec[7] = new StringTemps();  // referenced [schema table]
            m_foreignKeyConstClauseSpec[8] = m_keywordTokens.OPENBRACKET;
            m_foreignKeyConstClauseSpec[9] = new StringTemps(); // colums of referenced table
            m_foreignKeyConstClauseSpec[10] = new StringTemps(")");
            m_foreignKeyConstClauseSpec[10].AddSpaceBefore = false;
            // The last element is the on-delete slot. It renders only when a delete action fills
            // it.
            m_foreignKeyConstClauseSpec[11] = m_foreignKeyOnDeleteClause;

            // Element 1 receives the complete ON DELETE CASCADE or ON DELETE SET NULL text.
            m_foreignKeyOnDeleteClauseSpec = new StringTemps[2];
            m_foreignKeyOnDeleteClauseSpec[0] = quadSpaceSpacer;
            m_foreignKeyOnDeleteClauseSpec[1] = new StringTemps();
            m_foreignKeyOnDeleteClauseSpec[1].AddSpaceBefore = false;

            // Element 3 is filled with the constraint's Name. Element 7 is filled with the quoted
            // scope table owner and name joined by a dot.
            m_scopedRefConstClauseSpec = new StringTemps[8];
            m_scopedRefConstClauseSpec[0] = doubleSpaceSpacer;
            m_scopedRefConstClauseSpec[1] = new StringTemps("SCOPE FOR");
            m_scopedRefConstClauseSpec[1].AddSpaceBefore = false;
            m_scopedRefConstClauseSpec[2] = m_keywordTokens.OPENBRACKET;
            m_scopedRefConstClauseSpec[3] = new StringTemps();  // column names
            m_scopedRefConstClauseSpec[3].AddSpaceBefore = false;
            m_scopedRefConstClauseSpec[4] = new StringTemps(")");
            m_scopedRefConstClauseSpec[4].AddSpaceBefore = false;
            m_scopedRefConstClauseSpec[5] = tripleSpaceSpacer;
            m_scopedRefConstClauseSpec[6] = new StringTemps("IS");
            m_scopedRefConstClauseSpec[6].AddSpaceBefore = false;
            m_scopedRefConstClauseSpec[7] = new StringTemps(); // scope table


            // REF ( ... ) WITH ROWID form. Element 3 is filled with the constraint's Name.
            m_rowIDRefConstClauseSpec = new StringTemps[6];
            m_rowIDRefConstClauseSpec[0] = doubleSpaceSpacer;
            m_rowIDRefConstClauseSpec[1] = new StringTemps("REF");
            m_rowIDRefConstClauseSpec[1].AddSpaceBefore = false;
            m_rowIDRefConstClauseSpec[2] = m_keywordTokens.OPENBRACKET;
            m_rowIDRefConstClauseSpec[3] = new StringTemps();  // column names
            m_rowIDRefConstClauseSpec[4] = new StringTemps(")");
            m_rowIDRefConstClauseSpec[4].AddSpaceBefore = false;
            m_rowIDRefConstClauseSpec[5] = m_keywordTokens.WITHROWID;

           
            // Element 2 holds INITIALLY DEFERRED only for a deferred constraint. Otherwise it
            // stays empty, and DEFERRABLE is written alone.
            m_deferableClauseSpec = new StringTemps[3];
            m_deferableClauseSpec[0] = tripleSpaceSpacer;
            m_deferableClauseSpec[1] = new StringTemps("DEFERRABLE");
            m_deferableClauseSpec[1].AddSpaceBefore = false;
            m_deferableClauseSpec[2] = new StringTemps();
            
            // Element 2 receives the qualified name of the index.
            m_usingIndexClauseSpec = new StringTemps[3];
            m_usingIndexClauseSpec[0] = tripleSpaceSpacer;
            m_usingIndexClauseSpec[1] = new StringTemps("USING INDEX");
            m_usingIndexClauseSpec[1].AddSpaceBefore = false;
            m_usingIndexClauseSpec[2] = new StringTemps();

            // Element 1 receives ENABLE or DISABLE per call, and element 1 of the next spec
            // receives VALIDATE or NOVALIDATE.
            m_enableDisableClauseSpec = new StringTemps[2];
            m_enableDisableClauseSpec[0] = tripleSpaceSpacer;
            m_enableDisableClauseSpec[1] = new StringTemps();
            m_enableDisableClauseSpec[1].AddSpaceBefore = false;
            
            m_validateNoValidateClauseSpec = new StringTemps[2];
            m_validateNoValidateClauseSpec[0] = tripleSpaceSpacer;
            m_validateNoValidateClauseSpec[1] = new StringTemps();
            m_validateNoValidateClauseSpec[1].AddSpaceBefore = false;

            m_alterStatement = new StringTemps[11];
            m_renameClause = new StringTemps();
            m_initiallyClause = new StringTemps();

            m_alterStatement[0] = new StringTemps("ALTER");
            m_alterStatement[0].AddSpaceBefore = false;
            m_alterStatement[1] = m_tableOrViewClause;
            m_alterStatement[2] = m_tableOrViewNameClause;
            m_alterStatement[3] = m_keywordTokens.MODIFY;
            m_alterStatement[4] = m_constraintClause;
            m_alterStatement[5] = m_constraintTypeClause;
            m_alterStatement[6] = m_renameClause;
            m_alterStatement[7] = m_initiallyClause;
            m_alterStatement[8] = m_usingIndexClause;
            m_alterStatement[9] = m_enableDisableClause;
            m_alterStatement[10] = m_validateNoValidateClause;

            // TO followed by the new quoted name in element 2, used only when the constraint name
            // changes.
            m_renameClauseSpec = new StringTemps[3];
            m_renameClauseSpec[0] = tripleSpaceSpacer;
            m_renameClauseSpec[1] = new StringTemps("TO");
            m_renameClauseSpec[1].AddSpaceBefore = false;
            m_renameClauseSpec[2] = new StringTemps();

            // GetAlterSQLs replaces element 2 with the DEFERRED or IMMEDIATE keyword token instead
            // of setting its value.
            m_initiallyClauseSpec = new StringTemps[3];
            m_initiallyClauseSpec[0] = tripleSpaceSpacer;
            m_initiallyClauseSpec[1] = new StringTemps("INITIALLY");
            m_initiallyClauseSpec[1].AddSpaceBefore = false;
            m_initiallyClauseSpec[2] = new StringTemps();
        }


        /// <summary>
        /// Clears every slot the create path can fill. The fields keep their contents between
        /// calls, so without this a clause from an earlier constraint would appear in the next
        /// statement.
        /// </summary>
        private void InitCreateStatement()
        {
            m_tableOrViewClause.Value = String.Empty;
            m_tableOrViewNameClause.Value = String.Empty;
            m_constraintClause.Value = String.Empty;
            m_constraintTypeClause.Value = String.Empty;
            m_deferableClause.Value = String.Empty;
            m_usingIndexClause.Value = String.Empty;
            m_enableDisableClause.Value = String.Empty;
            m_validateNoValidateClause.Value = String.Empty;
            m_foreignKeyOnDeleteClause.Value = String.Empty;
			// The deferred text is nested inside the deferrable spec, and only the deferred branch
			// writes it. Without this reset, a constraint that is deferrable but not deferred
			// would inherit INITIALLY DEFERRED from an earlier call.
			m_deferableClauseSpec[2].Value = String.Empty;
	}


        /// <summary>
        /// Clears the slots of the alter template, including the rename and initially slots that
        /// only the alter template holds.
        /// </summary>
        private void InitAlterStatement()
        {
            m_tableOrViewClause.Value = String.Empty;
            m_tableOrViewNameClause.Value = String.Empty;
            m_constraintClause.Value = String.Empty;
            m_constraintTypeClause.Value = String.Empty;
            m_deferableClause.Value = String.Empty;
            m_usingIndexClause.Value = String.Empty;
            m_enableDisableClause.Value = String.Empty;
            m_validateNoValidateClause.Value = String.Empty;
            m_initiallyClause.Value = String.Empty;
            m_renameClause.Value = String.Empty;
        }



        /// <summary>
        /// Full statement form: delegates with onlyConstraintClause set to false.
        /// </summary>
        internal override ArrayList GetCreateSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            return GetCreateSQLs(obj, checkRequired, appendSchemaName, false);
        }

        /// <summary>
        /// Returns a list holding one string. For example, a primary key named PK1 on columns A and
        /// B renders as ALTER, TABLE, the name, ADD and an open bracket, then CONSTRAINT with the
        /// quoted PK1, PRIMARY KEY with the joined columns, ENABLE and VALIDATE, then the closing
        /// bracket. With onlyConstraintClause set, only the part between the brackets is produced.
        /// </summary>
        internal ArrayList GetCreateSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName, bool onlyConstraintClause)
        {
            InitCreateStatement();
			ArrayList stmtArray = new ArrayList();
			
            OmoObject parent;
            ConstraintBase con = (ConstraintBase)obj;

            ConstraintBase.ConstraintBaseAttributes baseOrigAttrs = con.GetOriginalConstraintAttributes();
            ConstraintBase.ConstraintBaseAttributes baseCurAttrs = con.GetCurrentConstraintAttributes();

            if (baseCurAttrs == null)
            {
                baseCurAttrs = baseOrigAttrs;
            }

            // ----- parent
            parent = con.m_parent;

            // A parent that is a ViewBase gives VIEW. Any other parent gives TABLE.
            if (parent is ViewBase)
            {
                m_tableOrViewClause.Value = "VIEW";
            }
            else
            {
                m_tableOrViewClause.Value = "TABLE";
            }

            // The name comes from the parent's internal owner and name. checkRequired and
            // appendSchemaName are passed through unchanged.
            m_tableOrViewNameClause.Value = Utils.GetQualifiedName(parent.m_conn, parent.InternalOwnerSchemaName, parent.InternalName, checkRequired, appendSchemaName);

		

            // --- constraints
            if (con.Type != ConstraintType.Ref)
            {
                if (onlyConstraintClause && con.Generated)
                {
                        // We do not need to include the 'CONSTRAINT <name>' part if this is only the constraint clause
                        // and if the constraint is generated.
                }
                else
                if (!(con.Name == null || con.Name.Length == 0))
                {
                    // The name is quoted here. A null or empty name leaves the slot reset, so no
                    // CONSTRAINT part is written. Ref constraints never get this part.
                    m_constraintClauseSpec[2].Value = Utils.AddQuotes(con.Name);
                    m_constraintClause.ValuseAsArray = m_constraintClauseSpec;
                }
            }

            if (con.Type == ConstraintType.Check)
            {
                CheckConstraint checkCon = (CheckConstraint)con;
                m_checkConstClauseSpec[3].Value = checkCon.CheckCondition;
                m_constraintTypeClause.ValuseAsArray = m_checkConstClauseSpec;
            }
            else if (con.Type == ConstraintType.PrimaryKey)
            {
                // Primary key and unique constraints need at least one column. A null or empty
                // list throws OmoException naming ColumnNames.
                if (con.ColumnNames == null || con.ColumnNames.Count == 0)
                {
                    throw new OmoException(ErrRes.QRY_PARAM_NULL_EMPTY, new String[] { "ColumnNames" });
                }

                m_primaryKeyConstClauseSpec[3].Value = listElements(con.ColumnNames);
                m_constraintTypeClause.ValuseAsArray = m_primaryKeyConstClauseSpec;
            }
            else if (con.Type == ConstraintType.Unique)
            {
                if (con.ColumnNames == null || con.ColumnNames.Count == 0)
                {
                    throw new OmoException(ErrRes.QRY_PARAM_NULL_EMPTY, new String[] { "ColumnNames" });
                }

                m_uniqueKeyConstClauseSpec[3].Value = listElements(con.ColumnNames);
                m_constraintTypeClause.ValuseAsArray = m_uniqueKeyConstClauseSpec;
            }
            else if (con.Type == ConstraintType.ForeignKey)
            {
                ForeignKeyConstraint fcon = (ForeignKeyConstraint)con;
                m_foreignKeyConstClauseSpec[3].Value = listElements(con.ColumnNames);

                // The referenced schema and table are quoted before they are qualified. The
                // referenced columns fill element 9.
                m_foreignKeyConstClauseSpec[7].Value = Utils.GetQualifiedName(fcon.m_conn, Utils.AddQuotes(fcon.ReferencedSchema), Utils.AddQuotes(fcon.ReferencedTable),checkRequired, appendSchemaName);
                m_foreignKeyConstClauseSpec[9].Value = listElements(fcon.ReferencedColumnNames);

                // Only Cascade and SetNull fill the on-delete slot. Any other value leaves it
                // reset, so no ON DELETE text is written.
                if (fcon.OnDelete == OnForeignKeyDelete.Cascade)
                {
                    m_foreignKeyOnDeleteClauseSpec[1].Value = "ON DELETE CASCADE";
                    m_foreignKeyOnDeleteClause.ValuseAsArray = m_foreignKeyOnDeleteClauseSpec;
                }
                else if (fcon.OnDelete == OnForeignKeyDelete.SetNull)
                {
                    m_foreignKeyOnDeleteClauseSpec[1].Value = "ON DELETE SET NULL";
                    m_foreignKeyOnDeleteClause.ValuseAsArray = m_foreignKeyOnDeleteClauseSpec;
                }
                m_constraintTypeClause.ValuseAsArray = m_foreignKeyConstClauseSpec;
            }
            else if (con.Type == ConstraintType.Ref)
            {
                // Ref constraints fall back to the original ref attributes when there are no
                // current ones. The scoped form wins over WithRowID, and if neither holds, the
                // type slot stays reset. The statement is returned here, so ref constraints get no
                // name or state clauses.
                RefConstraint rcon = (RefConstraint)con;
                RefConstraint.RefConstraintAttributes refCurAttrs = rcon.GetCurrentRefAttrs();
                RefConstraint.RefConstraintAttributes refOrigAttrs = rcon.GetOriginalRefAttrs();

                if (refCurAttrs == null)
                {
                    refCurAttrs = refOrigAttrs;
                }

                if (rcon.IsScoped)
                {
                    // The scope owner and table are checked only when checkRequired is set.
                    if (checkRequired)
                    {
                        Utils.CheckStringParam("ScopeTableOwner", refCurAttrs.m_scopeTableOwner);
                        Utils.CheckStringParam("ScopeTableName", refCurAttrs.m_scopeTableName);
                    }

                    m_scopedRefConstClauseSpec[3].Value = rcon.Name;
                    m_scopedRefConstClauseSpec[7].Value = Utils.AddQuotes(refCurAttrs.m_scopeTableOwner) + "." + Utils.AddQuotes(refCurAttrs.m_scopeTableName);
                    m_constraintTypeClause.ValuseAsArray = m_scopedRefConstClauseSpec;
                }
                else if (rcon.WithRowID)
                {
                    m_rowIDRefConstClauseSpec[3].Value = rcon.Name;
                    m_constraintTypeClause.ValuseAsArray = m_rowIDRefConstClauseSpec;
                }

                if (onlyConstraintClause)
                {
                    stmtArray.Add(StringTemps.GetStringStmtFromArray(m_createConstraintClauseSpec));
                }
                else
                {
                    stmtArray.Add(StringTemps.GetStringStmtFromArray(m_createStatement));
                }
                return stmtArray;
            }

            // State clauses are added only when the type slot holds an array.
            if (m_constraintTypeClause.ValuseAsArray != null)
            {
                // Not deferrable leaves the slot empty. Deferrable gives DEFERRABLE, plus
                // INITIALLY DEFERRED when the initial state is Deferred.
                if (con.Deferrable)
                {
                    if (con.InitialState == ConstraintInitialState.Deferred)
                    {
                        m_deferableClauseSpec[2].Value = "INITIALLY DEFERRED";
                    }

                    m_deferableClause.ValuseAsArray = m_deferableClauseSpec;
                }

                // --- using index
                if (con.Type == ConstraintType.PrimaryKey)
                {
                    // USING INDEX is written only when the database version is later than Ora8i
                    // and an index name is set. In that case UsingIndexOwner is checked whatever
                    // checkRequired is, and the index name is qualified with checking turned off.
                    if (obj.m_conn.DBVersion > DatabaseVersion.Ora8i)
                    {
                        PrimaryKeyConstraint pcon;
                        pcon = (PrimaryKeyConstraint)con;
                        if (pcon.UsingIndex != null && pcon.UsingIndex.Length != 0)
                        {
                            Utils.CheckStringParam("UsingIndexOwner", pcon.UsingIndexOwner);
                            m_usingIndexClauseSpec[2].Value = Utils.GetQualifiedName(pcon.m_conn, pcon.InternalUsingIndexOwner, pcon.InternalUsingIndex, false, appendSchemaName);
                            m_usingIndexClause.ValuseAsArray = m_usingIndexClauseSpec;
                        }
                    }
                }
                else if (con.Type == ConstraintType.Unique)
                {
                    // Same rule for unique constraints as for primary keys.
                    if (obj.m_conn.DBVersion > DatabaseVersion.Ora8i)
                    {
                        UniqueConstraint pcon;
                        pcon = (UniqueConstraint)con;
                        if (pcon.UsingIndex != null && pcon.UsingIndex.Length != 0)
                        {
                            Utils.CheckStringParam("UsingIndexOwner", pcon.UsingIndexOwner);
                            m_usingIndexClauseSpec[2].Value = Utils.GetQualifiedName(pcon.m_conn, pcon.InternalUsingIndexOwner, pcon.InternalUsingIndex, false, appendSchemaName);
                            m_usingIndexClause.ValuseAsArray = m_usingIndexClauseSpec;
                    }
                } 
                }

                // -- constraintint enabled/disabled
                if (!(con.Enabled))
                {
                    m_enableDisableClauseSpec[1].Value = "DISABLE";
                }
                else
                {
                    m_enableDisableClauseSpec[1].Value = "ENABLE";
                }
                // On create, the enable and validate clauses are always written, each as one of
                // its two keywords.
                m_enableDisableClause.ValuseAsArray = m_enableDisableClauseSpec;

                // -- constraintint validated
                if (con.Validated)
                {
                    m_validateNoValidateClauseSpec[1].Value = "VALIDATE";
                }
                else
                {
                    m_validateNoValidateClauseSpec[1].Value = "NOVALIDATE";
                }
                m_validateNoValidateClause.ValuseAsArray = m_validateNoValidateClauseSpec;
            }

            // Choose the inner clause list or the full ALTER ... ADD statement.
            if (onlyConstraintClause)
            {
                stmtArray.Add(StringTemps.GetStringStmtFromArray(m_createConstraintClauseSpec));
            }
            else
            {
                stmtArray.Add(StringTemps.GetStringStmtFromArray(m_createStatement));
            }

            return stmtArray;
        }

        /// <summary>
        /// Returns a list holding one string. The string is empty when nothing needs to change, and
        /// otherwise holds an ALTER ... MODIFY statement built from the differences between the
        /// original and current attributes.
        /// </summary>
        internal override ArrayList GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            InitAlterStatement();
			ArrayList stmtArray = new ArrayList();

            OmoObject parent;
            ConstraintBase con = (ConstraintBase)obj;
            ConstraintBase.ConstraintBaseAttributes baseOrigAttrs = con.GetOriginalConstraintAttributes();
            ConstraintBase.ConstraintBaseAttributes baseCurAttrs = con.GetCurrentConstraintAttributes();

            // No current attributes, current attributes that are the same object as the originals,
            // or a state other than Modified all give a single empty string rather than an empty
            // list.
            if (baseCurAttrs == null || (Object)baseCurAttrs == (Object)baseOrigAttrs || con.m_internalState != InternalObjectState.Modified)
            {
                stmtArray.Add(String.Empty);
                return stmtArray;
            }
            parent = con.m_parent;

            if (parent is ViewBase)
            {
                m_tableOrViewClause.Value = "VIEW";
            }
            else
            {
                m_tableOrViewClause.Value = "TABLE";
            }

            m_tableOrViewNameClause.Value = Utils.GetQualifiedName(parent.m_conn, parent.InternalOwnerSchemaName, parent.InternalName, checkRequired, appendSchemaName);

            // --- constraints
            if (con.Type != ConstraintType.Ref)
            {
                // Unlike the create path, the constraint's InternalName is used here without
                // quoting.
                m_constraintClauseSpec[2].Value = con.InternalName;
                m_constraintClause.ValuseAsArray = m_constraintClauseSpec;
            }
            else
            {
                RefConstraint rcon = (RefConstraint)con;
                RefConstraint.RefConstraintAttributes refCurAttrs = rcon.GetCurrentRefAttrs();
                RefConstraint.RefConstraintAttributes refOrigAttrs = rcon.GetOriginalRefAttrs();

                // Unlike GetCreateSQLs, missing current ref attributes are an internal error here
                // instead of falling back to the originals.
                if (refCurAttrs == null)
                {
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                }

                if (rcon.IsScoped)
                {
                    if (checkRequired)
                    {
                        Utils.CheckStringParam("ScopeTableOwner", refCurAttrs.m_scopeTableOwner);
                        Utils.CheckStringParam("ScopeTableName", refCurAttrs.m_scopeTableName);
                    }

                    // An unchanged scope owner and table produce a single empty string.
                    if (refCurAttrs.m_scopeTableOwner == refOrigAttrs.m_scopeTableOwner && refCurAttrs.m_scopeTableName == refOrigAttrs.m_scopeTableName)
                    {
                        stmtArray.Add(String.Empty);
                        return stmtArray;
                    }
                    else if (refOrigAttrs.m_scopeTableName == String.Empty) // means it was not scoped previously
                    {
                        // An empty original scope table name means there was no scope before. The
                        // full create statement is returned instead, and it resets the shared
                        // slots itself.
                        return GetCreateSQLs(obj, checkRequired, appendSchemaName);
                    }

                    // A changed scope is written as MODIFY followed by the SCOPE FOR clause.
                    m_scopedRefConstClauseSpec[3].Value = rcon.Name;
                    m_scopedRefConstClauseSpec[7].Value = Utils.AddQuotes(refCurAttrs.m_scopeTableOwner) + "." + Utils.AddQuotes(refCurAttrs.m_scopeTableName);
                    m_constraintTypeClause.ValuseAsArray = m_scopedRefConstClauseSpec;
                }
                else if (rcon.WithRowID)
                {
                    m_rowIDRefConstClauseSpec[3].Value = rcon.Name;
                    m_constraintTypeClause.ValuseAsArray = m_rowIDRefConstClauseSpec;
                }

                stmtArray.Add(StringTemps.GetStringStmtFromArray(m_alterStatement));
                return stmtArray;
            }

            // A rename returns at once with only the TO clause. For example, original name A,
            // current name B and a changed enabled flag give just TO with the quoted B in this
            // call.
            if (baseOrigAttrs.m_name != baseCurAttrs.m_name)
            {
                m_renameClauseSpec[2].Value = Utils.AddQuotes(baseCurAttrs.m_name);
                m_renameClause.ValuseAsArray = m_renameClauseSpec;
                stmtArray.Add(StringTemps.GetStringStmtFromArray(m_alterStatement));
                return stmtArray;
            }

            // INITIALLY is written only when the initial state changed and the constraint is still
            // deferrable. The keyword is taken from con.InitialState.
            if ((baseCurAttrs.m_initialState != baseOrigAttrs.m_initialState) && baseCurAttrs.m_deferrable)
            {
                if (con.InitialState == ConstraintInitialState.Deferred)
                {
                    m_initiallyClauseSpec[2] = m_keywordTokens.DEFERRED;
                }
                else
                {
                    m_initiallyClauseSpec[2] = m_keywordTokens.IMMEDIATE;
                }
                m_initiallyClause.ValuseAsArray = m_initiallyClauseSpec;
            }

            // This flag is true only when enabled changes from true to false. It then suppresses
            // USING INDEX and selects DISABLE.
            bool usingIndexWrong = false;
            if ((baseCurAttrs.m_isEnabled != baseOrigAttrs.m_isEnabled) && !baseCurAttrs.m_isEnabled)
            {
                usingIndexWrong = true;
            }

            // --- using index
            if (((obj is UniqueConstraint ) || (obj is PrimaryKeyConstraint)) )
            {
                    // USING INDEX is written only when the index owner or the index name
                    // differs from the original, and the constraint is not being disabled.
                    if ((baseOrigAttrs.m_indexOwner != baseCurAttrs.m_indexOwner
                     || baseOrigAttrs.m_indexName != baseCurAttrs.m_indexName)
                     && !usingIndexWrong)
                {
                    // The index clause appears when the owner or name differs. For example, owner
                    // S and index I1 changing to I2 gives USING INDEX with S and I2 qualified,
                    // unless the constraint is being disabled.
                    m_usingIndexClauseSpec[2].Value = Utils.GetQualifiedName(con.m_conn, baseCurAttrs.m_indexOwner, baseCurAttrs.m_indexName, false, appendSchemaName);
                    m_usingIndexClause.ValuseAsArray = m_usingIndexClauseSpec;
                }
            }

            // -- constraintint enabled/disabled
            if (baseCurAttrs.m_isEnabled != baseOrigAttrs.m_isEnabled)
            {
                // Reaching here means the enabled flag changed. If it did not change to disabled,
                // it changed to enabled, so ENABLE is right.
                if (usingIndexWrong)
                {
                    m_enableDisableClauseSpec[1].Value = "DISABLE";
                }
                else
                {
                    m_enableDisableClauseSpec[1].Value = "ENABLE";
                }
                m_enableDisableClause.ValuseAsArray = m_enableDisableClauseSpec;
            }

            // -- constraintint validated
                if (con.Validated)
                {
                    // On alter, VALIDATE or NOVALIDATE is written for every non-ref constraint,
                    // even when validation did not change.
                    m_validateNoValidateClauseSpec[1].Value = "VALIDATE";
                }
                else
                {
                    m_validateNoValidateClauseSpec[1].Value = "NOVALIDATE";
                }
                m_validateNoValidateClause.ValuseAsArray = m_validateNoValidateClauseSpec;

            stmtArray.Add(StringTemps.GetStringStmtFromArray(m_alterStatement));
            return stmtArray;
        }
        
        /// <summary>
        /// Returns only the fragment CONSTRAINT followed by the unquoted internal name, with a
        /// leading space. No ALTER or DROP keyword is built here.
        /// </summary>
        internal override ArrayList GetDropSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            ArrayList stmtArray = new ArrayList();
            StringBuilder sBuilder = new StringBuilder();

            sBuilder.Append(" CONSTRAINT " + obj.InternalName);
            stmtArray.Add(sBuilder.ToString());
            return stmtArray;
        }

    }
}

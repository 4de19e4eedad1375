/*
 * Builds Oracle DDL and query text for tables and views held in the object model: CREATE, ALTER,
 * RENAME, DROP, TRUNCATE, view COMPILE and a plain column SELECT. The create and alter paths
 * return an ordered list of statements along with a parallel list of groups of TypName entries,
 * and each group names what its statement creates, alters or drops. Table and view creation hands
 * columns, constraints, indexes, triggers and storage clauses to the generators of those types and
 * splices the first returned fragment into one statement. GetConstraintSql holds the shared
 * constraint logic and decides what goes inline and what becomes a separate statement after the
 * indexes. Each method appends statements in a fixed order, and groups are appended in step with
 * them.
 */
using System;
using System.Text;
using System.Collections;
using System.Data;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Holds no state of its own. Every method works only on the object passed in, its connection
	/// and static helpers, so one instance can serve any number of calls; the static methods need
	/// no instance at all.
	/// </summary>
	internal class TableSQLGenerator
	{

		// ****** CONSTRUCTORS *********************
		internal TableSQLGenerator()
		{
		}
		// ****** END CONSTRUCTORS *****************


		// ****** METHODS **************************

		internal static string GetRenameSQL(TableViewBase tablebase, string newName, bool checkRequired, bool appendSchemaName)
		{
			// When checkRequired is set, the new name is validated by Utils.CheckStringParam
			// before any SQL is built; otherwise no check is made here.
			if(checkRequired)
			{
				Utils.CheckStringParam("New Name",newName);
			}

			StringBuilder sb = new StringBuilder();
			// The new name is formatted according to the connection's PreserveCase setting and
			// then quoted. It is never schema-qualified.
			string newObjectName = Utils.AddQuotes(Utils.DBFormattedString(newName, tablebase.m_conn.PreserveCase));


			// Views use the RENAME statement with the bare internal name, which in Oracle acts
			// only on objects in the current user's schema. Relational, object and XML tables use
			// ALTER TABLE with the qualified name. Any other subtype falls through both tests and
			// yields an empty string.
			if(tablebase is ViewBase)
			{
				sb.Append("RENAME ").Append(tablebase.InternalName).Append(" TO ").Append(newObjectName);
			}
			else if(tablebase is RelationalTable || tablebase is ObjectTable || tablebase is XMLTable)
			{
				sb.Append("ALTER TABLE ");
				sb.Append(Utils.GetQualifiedName(tablebase.m_conn,tablebase.InternalOwnerSchemaName,tablebase.InternalName, checkRequired, appendSchemaName));
				sb.Append(" RENAME TO ").Append(newObjectName);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns every statement needed to create the object, including its DML triggers, and
		/// fills the out list with one group of TypName entries per returned statement. It first
		/// takes the trigger-less statements and then appends one statement and one group for each
		/// trigger whose text is non-empty, so triggers always come after the table or view, its
		/// indexes and its constraints.
		/// </summary>
		internal ArrayList GetCreateSQLs(OmoObject obj, out ArrayList typeAndNames, bool checkRequired, bool appendSchemaName)
		{
			ArrayList sqls = GetCreateSQLsNoTriggers(obj, out typeAndNames, checkRequired, appendSchemaName);

			// Create the DML Triggers for the view
			TableViewBase tv = obj as TableViewBase;
			if(tv != null && tv.Triggers != null)
			{
				// Loads the source text of all triggers in one batch before the per-trigger
				// generation below.
				tv.GetSourceTextForTriggersInBatch();
				TriggerSQLGenerator trgGen = (TriggerSQLGenerator) (TriggerBase.GetSQLGenerator());
				string sql;
				ArrayList triggTypeAndName;
				foreach(DMLTrigger trigg in tv.Triggers)
				{
					sql=null;
					// Triggers not yet in the database and triggers already stored call the same
					// generator with a different fourth argument.
					if(trigg.m_state == ObjectState.NotInDatabase)
					{
						sql = trgGen.GetCreateSQL(trigg, checkRequired, false, true, appendSchemaName);
					}
					else
					{
						// Initialize this DMLTrigger as it is used by the 
						// DMLTriggerSQLGenerator methods.
						trigg.Initialize();
						sql = trgGen.GetCreateSQL(trigg, checkRequired, false, false, appendSchemaName);
					}

					// A trigger whose generated text is empty adds neither a statement nor a
					// group, which keeps sqls and typeAndNames in step. Trigger names in the group
					// are quoted but not schema-qualified.
					if(sql.Length > 0)
					{
						sqls.Add(sql);
						triggTypeAndName = new ArrayList();
						triggTypeAndName.Add(new TypName(ObjType.TypeTrigger,TableAction.ActionCreate, "\"" + trigg.m_name + "\""));
						typeAndNames.Add(triggTypeAndName);
					}
				}
			}


			return sqls;
		}
		/// <summary>
		/// Builds the main CREATE statement for a view or table, then separate CREATE INDEX
		/// statements, then (for views) the constraint statements, and finally the constraints that
		/// name an existing index. sqls and typeAndNames grow together: each statement is matched
		/// by one group, and the main statement's group lists the object plus any inline columns
		/// and constraints.
		/// </summary>
		internal ArrayList GetCreateSQLsNoTriggers(OmoObject obj, out ArrayList typeAndNames, bool checkRequired, bool appendSchemaName)
		{
			ArrayList sqls = new ArrayList();
			typeAndNames = new ArrayList();
			StringBuilder sb = new StringBuilder();
			ArrayList typandName = new ArrayList();
			// These are filled by whichever GetConstraintSql call runs in the branches below and
			// are read after the index loop. They hold the PRIMARY KEY and UNIQUE constraints that
			// must be created by a separate statement naming an existing index.
			ArrayList constrUsingIndexSqls = null;
			ArrayList arrAffectedConstrUsingIndex = null;

			if (obj is ViewBase)
			{
				ViewBase vw = (ViewBase) obj;
				// The two flags choose among four prefixes that cover every combination. FORCE
				// creates the view even if its base objects are not valid, and OR REPLACE
				// overwrites an existing view of the same name.
				if(vw.ViewForceCreate && !vw.ViewCreateOrReplace)
				{
					sb.Append("CREATE FORCE VIEW ");
				}
				else if (!vw.ViewForceCreate && !vw.ViewCreateOrReplace)
				{
					sb.Append("CREATE NOFORCE VIEW ");
				}
				else if (vw.ViewForceCreate && vw.ViewCreateOrReplace)
				{
					sb.Append("CREATE OR REPLACE FORCE VIEW ");
				}
				else if (!vw.ViewForceCreate && vw.ViewCreateOrReplace)
				{
					sb.Append("CREATE OR REPLACE NOFORCE VIEW ");
				}

				// Each view kind checks its own required text first. For a RelationalView the
				// result is the qualified name, a newline with two spaces of indent, and AS
				// followed by the view text unchanged.
				if (obj is RelationalView)
				{
					if(checkRequired)
					{
						Utils.CheckStringParam("View Text", vw.Text);
					}
					sb.Append(Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName, obj.InternalName, checkRequired, appendSchemaName)).Append(Environment.NewLine).Append("  ").Append("AS ").Append(vw.Text);
				}
				else if (obj is ObjectView)
				{
					ObjectView objVw = (ObjectView) obj;
					if(checkRequired)
					{
						Utils.CheckStringParam("View Type", objVw.InternalViewType);
						Utils.CheckStringParam("View Text", objVw.Text);
					}
					sb.Append(Utils.GetQualifiedName(objVw.m_conn, objVw.InternalOwnerSchemaName, objVw.InternalName, checkRequired, appendSchemaName)).Append(Environment.NewLine).Append("  ").Append("OF ");
					sb.Append(Utils.GetQualifiedName(objVw.m_conn, objVw.InternalViewTypeOwner, objVw.InternalViewType, checkRequired, appendSchemaName));
					// The object identifier clauses are mutually exclusive. With neither an
					// identifier nor a super view, WITH OBJECT IDENTIFIER DEFAULT is written. An
					// explicit identifier wins over a super view, so UNDER is written only when
					// the identifier is empty.
					if(objVw.ObjectIdentifier.Length == 0 && objVw.InternalSuperView.Length == 0)
					{
						sb.Append(Environment.NewLine).Append("  ").Append("WITH OBJECT IDENTIFIER DEFAULT");
					}
					if(objVw.ObjectIdentifier.Length != 0)
					{
						sb.Append(Environment.NewLine).Append("  ").Append("WITH OBJECT IDENTIFIER (").Append(objVw.ObjectIdentifier).Append(")");
					}
					else if(objVw.InternalSuperView.Length != 0)
					{
						sb.Append(Environment.NewLine).Append("  ");
						sb.Append("UNDER ");
						// The super view is qualified with this view's own owner schema, not with
						// a separate owner.
						sb.Append(Utils.GetQualifiedName(objVw.m_conn, objVw.InternalOwnerSchemaName, objVw.InternalSuperView, checkRequired, appendSchemaName));
					}
					sb.Append(Environment.NewLine).Append("  ");
					sb.Append("AS ").Append(objVw.Text);
				}
				else if (obj is XMLView)
				{
					XMLView xmlVw = (XMLView) obj;
					if(checkRequired)
					{
						Utils.CheckStringParam("View Text", xmlVw.Text);
					}
					sb.Append(Utils.GetQualifiedName(xmlVw.m_conn, xmlVw.InternalOwnerSchemaName, xmlVw.InternalName, checkRequired, appendSchemaName)).Append(Environment.NewLine).Append("  ").Append("OF SYS.XMLTYPE");
					// XMLSCHEMA and ELEMENT are written only when both the schema and the root
					// element are set; if only one is set, neither is written.
					if(xmlVw.XmlSchema.Length != 0 &&  xmlVw.XmlRootElement.Length != 0)
					{
						sb.Append(Environment.NewLine).Append("  ").Append("XMLSCHEMA \"").Append(xmlVw.XmlSchema).Append("\"").Append(Environment.NewLine).Append("  ").Append("ELEMENT \"").Append(xmlVw.XmlRootElement).Append("\"");
					}
					if(xmlVw.ObjectIdentifier.Length == 0)
					{
						sb.Append(Environment.NewLine).Append("  ").Append("WITH OBJECT IDENTIFIER DEFAULT");
					}
					else
					{
						sb.Append(Environment.NewLine).Append("  ").Append("WITH OBJECT IDENTIFIER (").Append(xmlVw.ObjectIdentifier).Append(")");
					}
					sb.Append(Environment.NewLine).Append("  ");
					sb.Append("AS ").Append(xmlVw.Text);
				}

				// CHECK OPTION takes precedence: when both flags are set, WITH READ ONLY is not
				// written.
				if(vw.CheckOption)
				{
					sb.Append(Environment.NewLine).Append("  ").Append("WITH CHECK OPTION");
				}
				else if(vw.ReadOnly)
				{
					sb.Append(Environment.NewLine).Append("  ").Append("WITH READ ONLY");
				}
				// The group entry uses the raw owner and name in double quotes, whatever
				// GetQualifiedName wrote into the SQL. For example, owner HR and name V1 give
				// "HR"."V1".
				typandName.Add(new TypName(ObjType.TypeView, TableAction.ActionCreate, "\"" + vw.m_ownerSchema + "\".\"" + vw.m_name + "\""));
			}
			else if (obj is XMLTable)
			{
				XMLTable xmlTab = (XMLTable) obj;
				// An XML table starts as CREATE TABLE name OF XMLTYPE. Any inline constraints
				// follow in parentheses, then the storage mode, XML schema and element, the
				// storage clause and the tablespace.
				sb.Append("CREATE TABLE ").Append(Utils.GetQualifiedName(xmlTab.m_conn, xmlTab.InternalOwnerSchemaName, xmlTab.InternalName, checkRequired, appendSchemaName)).Append(Environment.NewLine).Append("  ").Append("OF XMLTYPE");
				ArrayList arrCnstAffected = null;

				// With onlyConstrClause true, GetConstraintSql returns at most one string, holding
				// all inline constraint clauses joined by commas. Its affected names join this
				// statement's group.
				ArrayList constrSqls = GetConstraintSql(xmlTab, checkRequired, appendSchemaName, true, null, out arrCnstAffected, out constrUsingIndexSqls, out arrAffectedConstrUsingIndex);
				if(constrSqls.Count > 0)
				{
					sb.Append("(");
					sb.Append(constrSqls[0] as string);
					sb.Append(") ");
					typandName.AddRange(arrCnstAffected);
				}

				// The XMLSCHEMA and ELEMENT clauses are written only when a non-default storage
				// mode is chosen; with Default storage they are skipped even if set. CLOB storage
				// always adds the fixed ENABLE STORAGE IN ROW NOCACHE clause.
				if(xmlTab.StoreAs != SpecialTypeStoreAs.Default)
				{
					if(xmlTab.StoreAs == SpecialTypeStoreAs.Objectrelational)
					{
						sb.Append(Environment.NewLine).Append("  ").Append("XMLTYPE STORE AS OBJECT RELATIONAL ");
					}
					else if(xmlTab.StoreAs == SpecialTypeStoreAs.CLOB)
					{
						sb.Append(Environment.NewLine).Append("  ").Append("XMLTYPE STORE AS CLOB ").Append("( ENABLE STORAGE IN ROW NOCACHE) ");
					}					
					if(xmlTab.XMLSchema != null && xmlTab.XMLSchema.Length != 0)
					{												
						sb.Append(Environment.NewLine).Append("  ").Append("XMLSCHEMA \"").Append(xmlTab.XMLSchema).Append("\"");													
					}
					if(xmlTab.XMLRootElement != null && xmlTab.XMLRootElement.Length != 0)
					{												
						sb.Append(Environment.NewLine).Append("  ").Append("ELEMENT \"").Append(xmlTab.XMLRootElement).Append("\"");
					}
				}			
		
				// An XML table asks the storage generator for plain table storage (IOT type None),
				// and only the first returned fragment is used.
				TableBase tblbase = obj as TableBase;
				ArrayList storageClustSqls = TableBase.GetStorageClauseSQLGenerator().GetCreateSQLs(tblbase, false, appendSchemaName,IndexOrganizedTableType.None);
				if(storageClustSqls.Count != 0)
				{
					sb.Append(storageClustSqls[0] as string);
				}

				// The tablespace is left out when it equals the connection's default tablespace.
				// The comparison uses String.Equals, which is case-sensitive.
				if(xmlTab.TableSpace != null && xmlTab.TableSpace.Length != 0 && !xmlTab.TableSpace.Equals(xmlTab.m_conn.GetDefaultTableSpace(false)))
				{												
					sb.Append(Environment.NewLine).Append("  ").Append("TABLESPACE \"").Append(xmlTab.TableSpace).Append("\"");									
				}					

				typandName.Add(new TypName(ObjType.TypeTable, TableAction.ActionCreate, "\"" + xmlTab.m_ownerSchema + "\".\"" + xmlTab.m_name + "\""));
			}
			else if (obj is ObjectTable)
			{
				if(checkRequired)
				{
					Utils.CheckStringParam("Object Type",((ObjectTable)obj).InternalObjectType);
				}
				sb.Append("CREATE TABLE ");
				sb.Append(Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName, obj.InternalName, checkRequired, appendSchemaName)).Append(Environment.NewLine).Append("  ");
				sb.Append("OF ");
				sb.Append(Utils.GetQualifiedName(obj.m_conn, ((ObjectTable)obj).InternalDataTypeOwner, ((ObjectTable)obj).InternalObjectType ,checkRequired, appendSchemaName));
				// The substitutability clause is written only for server versions above Ora9iR2 in
				// the DatabaseVersion ordering. Older versions get a single space so that the text
				// that follows stays separated.
				if(obj.m_conn.DBVersion > DatabaseVersion.Ora9iR2)
				{
					sb.Append(Environment.NewLine).Append("  ");
					if(((ObjectTable) obj).SubstituteAtAllLevels)
					{
						sb.Append("SUBSTITUTABLE AT ALL LEVELS ");
					}
					else
					{
						sb.Append("NOT SUBSTITUTABLE AT ALL LEVELS ");
					}
				}
				else
				{
					sb.Append(" ");
				}
				ArrayList affectedConstrs = null;
				// Inline constraints for the object table follow the type name in parentheses and
				// are built the same way as for XML tables.
				ArrayList constrSqls = GetConstraintSql(((ObjectTable)obj), checkRequired, appendSchemaName, true, null, out affectedConstrs, out constrUsingIndexSqls, out arrAffectedConstrUsingIndex);
				if(constrSqls.Count > 0)
				{
					sb.Append("(");
					sb.Append(constrSqls[0] as string);
					sb.Append(") ");
					typandName.AddRange(affectedConstrs);
				}
				typandName.Add(new TypName(ObjType.TypeTable, TableAction.ActionCreate,"\"" + obj.m_ownerSchema + "\".\"" + obj.m_name + "\""));

				// Object Identifiertype will be PRIMARY KEY only for IOT (With object identifier clause)
				// Please do not change the check.
				if(((ObjectTable) obj).ObjectIdentifier == TableOIDType.SystemGenerated)
				{
					sb.Append(Environment.NewLine).Append("  ").Append("OBJECT IDENTIFIER IS SYSTEM GENERATED ");
				}
				else if(((ObjectTable) obj).ObjectIdentifier == TableOIDType.UserDefined)
				{
					sb.Append(Environment.NewLine).Append("  ").Append("OBJECT IDENTIFIER IS PRIMARY KEY ");
				}

				// the only method we have for defining an IOT table is the
				// combination of having its Attributes overridden from database
				// (at load time) and having IOTType set
				// we cannot simply create IOT because it has overridden
				// attributes we cannot reproduce with creation of IOT
				if(((ObjectTable)obj).IOTType == IndexOrganizedTableType.IOT)
				{
					sb.Append(Environment.NewLine).Append("  ");
					sb.Append("ORGANIZATION INDEX");
				}

				// Append Storage Clauses.
				TableBase tblbase = obj as TableBase;
				ArrayList storageClustSqls;
				// include IOT specific attributes if necessary
				if(tblbase.IOTType == IndexOrganizedTableType.IOT)
					storageClustSqls = TableBase.GetStorageClauseSQLGenerator().GetCreateSQLs(tblbase, false, appendSchemaName,IndexOrganizedTableType.IOT);
				else
					storageClustSqls = TableBase.GetStorageClauseSQLGenerator().GetCreateSQLs(tblbase, false, appendSchemaName,IndexOrganizedTableType.None);
				if(storageClustSqls.Count != 0)
				{
					sb.Append(storageClustSqls[0] as string);
				}

				if(((ObjectTable) obj).TableSpace != null && ((ObjectTable) obj).TableSpace.Length != 0 && !((ObjectTable) obj).TableSpace.Equals(((ObjectTable) obj).m_conn.GetDefaultTableSpace(false)))
				{
					sb.Append(Environment.NewLine).Append("  ").Append("TABLESPACE \"").Append(((ObjectTable) obj).TableSpace).Append("\"");
				}
				// The IOT clauses are appended after the tablespace clause.
				if(((ObjectTable) obj).IOTType == IndexOrganizedTableType.IOT)
				{
					string sIOTClauses = AddIOTClausesToCreateTab((ObjectTable) obj, appendSchemaName);
					sb.Append(sIOTClauses);
				}
				typandName.Add(new TypName(ObjType.TypeTable, TableAction.ActionCreate, "\"" + ((ObjectTable) obj).m_ownerSchema + "\".\"" + ((ObjectTable) obj).m_name + "\""));

			}
			else if (obj is RelationalTable)
			{
				// A relational table lists each column definition on its own indented line inside
				// the parentheses, followed by the inline constraint clauses.
				sb.Append("CREATE TABLE ");
				sb.Append(Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName, obj.InternalName, checkRequired, appendSchemaName));
				sb.Append(" (");

				typandName.Add(new TypName(ObjType.TypeTable, TableAction.ActionCreate, "\"" + obj.m_ownerSchema + "\".\"" + obj.m_name + "\""));

				// i counts the columns visited, so a comma is written after every column except
				// the last one in the collection. For columns A, B and C, commas follow A and B
				// only.
				int i = 0;
				ColumnSQLGenerator colGen = (ColumnSQLGenerator) Column.GetSQLGenerator();
				ArrayList notNullCols = new ArrayList();
				// The names of non-nullable columns are collected in notNullCols and passed on, so
				// GetConstraintSql can leave out a CHECK constraint of the form COL IS NOT NULL
				// for such a column.
				foreach(Column col in ((RelationalTable) obj).Columns)
				{
					i++;
					ArrayList columnSqls = colGen.GetCreateSQLs(col, checkRequired, appendSchemaName);
					if(columnSqls.Count != 0)
					{
						// we are creating CHECK constraint for all columns that are nullable = false
						// same CHECK constraint can not be created for same column twice, if it has already been defined by user
						// we avoid creating such duplicated CHECK constraint when CHECK constraint is defined for that column
						if(!col.IsNullable)
						{
							notNullCols.Add(col.Name);
						}
						sb.Append(Environment.NewLine).Append("  ");
						sb.Append(columnSqls[0] as string);
						typandName.Add(new TypName(ObjType.TypeColumn, TableAction.ActionCreate, "\"" + col.m_name + "\""));
						if (i < ((RelationalTable) obj).Columns.Count)
						{
							sb.Append(",");
						}
					}
				}
			
				ArrayList affectedConstrs = null;
				// Here the constraint string is joined to the column list by a comma inside the
				// same parentheses. Object and XML tables instead put it in a parenthesized list
				// of its own.
				ArrayList constrSqls = GetConstraintSql(((RelationalTable)obj), checkRequired, appendSchemaName, true, notNullCols, out affectedConstrs,out constrUsingIndexSqls, out arrAffectedConstrUsingIndex);
				if(constrSqls.Count > 0)
				{
					sb.Append(",");
					sb.Append(constrSqls[0] as string);
					typandName.AddRange(affectedConstrs);
				}

				// The closing parenthesis comes before ORGANIZATION INDEX and the storage clauses,
				// which belong to the table rather than to the column list.
				sb.Append(")");

				// the only method we have for defining an IOT table is the
				// combination of having its Attributes overridden from database
				// (at load time) and having IOTType set
				// we cannot simply create IOT because it has overridden
				// attributes we cannot reproduce with creation of IOT
				if(((RelationalTable)obj).IOTType == IndexOrganizedTableType.IOT)
				{
					sb.Append(Environment.NewLine).Append("  ");
					sb.Append("ORGANIZATION INDEX");
				}

				// Append Storage Clauses.
				TableBase tblbase = obj as TableBase;
				ArrayList storageClustSqls;				
				// include IOT specific attributes if necessary
				if(tblbase.IOTType == IndexOrganizedTableType.IOT)
					storageClustSqls = TableBase.GetStorageClauseSQLGenerator().GetCreateSQLs(tblbase, false, appendSchemaName,IndexOrganizedTableType.IOT);
				else
					storageClustSqls = TableBase.GetStorageClauseSQLGenerator().GetCreateSQLs(tblbase, false, appendSchemaName,IndexOrganizedTableType.None);
				if(storageClustSqls.Count != 0)
				{
					sb.Append(storageClustSqls[0] as string);
				}

				if(((RelationalTable) obj).TableSpace != null && ((RelationalTable) obj).TableSpace.Length != 0 && !((RelationalTable) obj).TableSpace.Equals(((RelationalTable) obj).m_conn.GetDefaultTableSpace(false)))
				{
					sb.Append(Environment.NewLine).Append("  ").Append("TABLESPACE \"").Append(((RelationalTable) obj).TableSpace).Append("\"");
				}
				if(((RelationalTable) obj).IOTType == IndexOrganizedTableType.IOT)
				{
					string sIOTClauses = AddIOTClausesToCreateTab((RelationalTable) obj, appendSchemaName);
					sb.Append(sIOTClauses);
				}
				
				// XML type column properties are written after all table-level clauses, one block
				// per column that yields text, and only for server versions above Ora9iR1.
				string xmlTypeColumnProperties = string.Empty;
				foreach(Column col in ((RelationalTable) obj).Columns)
				{
					if(col.m_conn.DBVersion > DatabaseVersion.Ora9iR1)
					{
						xmlTypeColumnProperties = ColumnSQLGenerator.GetXmlTypeColumnProperties(col, checkRequired);	
						if(xmlTypeColumnProperties.Length > 0)
							sb.Append(Environment.NewLine).Append(xmlTypeColumnProperties);
					}
				}
			}

			// The main statement and its group are added first, so the index and constraint
			// statements that follow come after the object they are built on.
			sqls.Add(sb.ToString());
            typeAndNames.Add(typandName);

			// Construct now the indexes
			TableViewBase tv = (TableViewBase) obj;
			if(tv.Indexes != null)
			{
				// For object and XML tables, an index made of the single column SYS_NC_OID$ is
				// skipped, as is any index of type IOT. Relational tables apply only the IOT test.
				// An index whose SQL is empty adds nothing.
				foreach(Index idx in tv.Indexes)
				{
					//for Relational Table and Non-System Generated OID Index for ObjectIDType do the 
					//usual stuff
					if((tv.Type==Type.RelationalType) || ((tv.Type==Type.ObjectType || tv.Type==Type.XMLType) &&  (idx.IndexedColumns.Count==1 && idx.BasedOnColumn("SYS_NC_OID$"))==false))
					{
						//Do not generate CREATE INDEX SQL for the "IOT index"
						//In Table Import these indexes have type as IOT
						if(idx.IndexType != IndexType.IOT)
						{
							string indexSql = idx.GetCreateSQL(checkRequired, appendSchemaName);
							if(indexSql.Length != 0)
							{
								sqls.Add(indexSql);
								ArrayList arrIdxTNames = new ArrayList();
								arrIdxTNames.Add(new TypName(ObjType.TypeIndex, TableAction.ActionCreate, "\"" + idx.m_ownerSchema + "\".\"" + idx.m_name + "\""));
								typeAndNames.Add(arrIdxTNames);
							}
						}
					}
				}
			}//done with Indexes
			

			// View constraints are generated as separate statements (onlyConstrClause false) after
			// the indexes, each with a one-entry group of its own.
			if(obj is ViewBase)
			{
                ArrayList arrConstrAffected = null;
                ArrayList alConstrSqls = GetConstraintSql(tv, checkRequired, appendSchemaName, false, null, out arrConstrAffected, out constrUsingIndexSqls, out arrAffectedConstrUsingIndex);
                if (alConstrSqls.Count > 0)
                {
                    sqls.AddRange(alConstrSqls);
                    foreach (TypName tN in arrConstrAffected)
                    {
                        ArrayList arrList = new ArrayList();
                        arrList.Add(tN);
                        typeAndNames.Add(arrList);
                    }
                }
			}
			// constrUsingIndexSqls was assigned by the GetConstraintSql call of whichever branch
			// ran. Each of its statements is paired with the one TypName recorded for it, in the
			// same order.
			if (constrUsingIndexSqls.Count > 0)
			{
				sqls.AddRange(constrUsingIndexSqls);
				foreach (TypName tN in arrAffectedConstrUsingIndex)
				{
					ArrayList arrList = new ArrayList();
					arrList.Add(tN);
					typeAndNames.Add(arrList);
				}
			}
			return sqls;
		}

		/// <summary>
		/// Builds the IOT-specific tail of a CREATE TABLE: PCTTHRESHOLD, an optional MAPPING TABLE,
		/// an optional INCLUDING column and an optional OVERFLOW segment, each on its own indented
		/// line. The threshold and the INCLUDING column come from the first index of type IOT; with
		/// no such index the threshold is 50 and no INCLUDING clause appears. For example, an IOT
		/// index with threshold 20 and include index 3 gives PCTTHRESHOLD 20 and INCLUDING the
		/// column whose Ordinal is 3.
		/// </summary>
		private string AddIOTClausesToCreateTab(TableBase tbl, bool appendSchemaName)
		{
			string sIOTClause = Environment.NewLine+"  ";
			StringBuilder sb = new StringBuilder();
			
			sb.Append(sIOTClause);
			// TABLESPACE should come before Create IOT overflow tbl phrase.
			// TABLESPACE clause was already added when storage clauses are added.

			sb.Append("PCTTHRESHOLD ");

			// PCTTHRESHOLD is the attribute of PRIMARY KEY
			// get this from primary key
			int iPCTThreshold = 50;
			int iIncludeColIndex = -1;//Align all index -1

			foreach(Index indx in tbl.Indexes)
			{
				if(indx.IndexType == IndexType.IOT)
				{
					iPCTThreshold = indx.PCTThreshold;
					iIncludeColIndex = indx.IncludeColumnIndex;
					break;
				}
			}
			sb.Append(iPCTThreshold);

			// MAPPING TABLE is written only for non-object tables whose MappingTableExists flag is
			// set.
			if(!(tbl is ObjectTable) && tbl.MappingTableExists == true)
			{
				sb.Append(sIOTClause);
				sb.Append("MAPPING TABLE");
			}

			TableViewBase tv = (TableViewBase)tbl;

			// A value of zero or below means there is no INCLUDING column. If no column has the
			// matching Ordinal, the clause is left out.
			if(iIncludeColIndex > 0) 
			{
				foreach(Column cl in tv.Columns)
				{
					if(cl.Ordinal == iIncludeColIndex)
					{
						sb.Append(sIOTClause);
						sb.Append("INCLUDING \"" + cl.m_name+ "\"");
						break;
					}
				}
			}
			// The OVERFLOW segment is written only when an overflow tablespace is named. Its
			// storage clause, if any, sits between OVERFLOW and the TABLESPACE clause, each on its
			// own line.
			if(!string.IsNullOrEmpty(tbl.OverflowTablespace))
			{
				// to create overflow tbl
				sb.Append(sIOTClause);
				sb.Append("OVERFLOW ");

				// Append Storage Clauses. for IOT Overflow Table
				ArrayList storageClustSqls = TableBase.GetStorageClauseSQLGenerator().GetCreateSQLs(tbl, false, appendSchemaName, IndexOrganizedTableType.IOTOverflow);
				if(storageClustSqls.Count > 0)
				{
					sb.Append(sIOTClause);
					sb.Append(storageClustSqls[0] as string);
					sb.Append(sIOTClause);
				}

				sb.Append("TABLESPACE \"" + tbl.OverflowTablespace + "\"");
				}
			return sb.ToString();
		}
		/// <summary>
		/// Walks the ordinary constraints and then the reference constraints, and sorts each one
		/// into an inline clause, a separate using-index statement in arrConstrUsingIndexSqls, or
		/// neither. Inline clauses are joined into one string when onlyConstrClause is true and
		/// kept one per constraint otherwise. Names go to arrAffectedConstrs for inline constraints
		/// and for CHECK constraints left out as duplicates of a NOT NULL column, and to
		/// arrAffectedConstrUsingIndex for using-index constraints, matching that SQL list one to
		/// one. arrNotNullCols may be null.
		/// </summary>
		private ArrayList GetConstraintSql(TableViewBase tvb, bool checkRequired, bool appendSchemaName, bool onlyConstrClause, ArrayList arrNotNullCols, out ArrayList arrAffectedConstrs, out ArrayList arrConstrUsingIndexSqls, out ArrayList arrAffectedConstrUsingIndex)
		{
			StringBuilder sb = new StringBuilder(100);
			ArrayList arrRetValue = new ArrayList();
			arrConstrUsingIndexSqls = new ArrayList();
			arrAffectedConstrUsingIndex = new ArrayList();
			arrAffectedConstrs = new ArrayList();
			if(tvb.Constraints != null || tvb.RefConstraints != null)
			{
				// Ordinary constraints are handled before reference constraints, so clauses and
				// names keep that order.
				foreach(ICollection colConstraints in new ICollection[] {tvb.Constraints, tvb.RefConstraints})
				{
					foreach(ConstraintBase constr in colConstraints)
					{
						bool bUsingIndex = false;
						// With checkRequired set, a view may carry only primary key, unique and
						// foreign key constraints. Any other type throws OmoException naming the
						// view and the constraint, and so does an allowed constraint that is
						// enabled or validated.
						if(checkRequired)
						{
							bool isView = tvb is ViewBase;
							if(isView && !(constr is PrimaryKeyConstraint) && !(constr is UniqueConstraint) && !(constr is ForeignKeyConstraint))
							{
								throw new OmoException(ErrRes.INVALID_CNSTR_TYPE_IN_VIEW, new string[1] { Utils.GetQualifiedName(null, constr.m_parent.InternalName, constr.InternalName, false, true) });
							}
							// Constraints on a view need to be created with 'NOVALIDATE DISABLE' clause.
							// they are specified in the Text.
							// #9485971/Name:_ValidateandEnableConstraintonview_
							if(isView && (constr.Enabled || constr.Validated)) 
							{
								throw new OmoException(ErrRes.INVALID_CNSTR_STATE_IN_VIEW, new string[1] { Utils.GetQualifiedName(null, constr.m_parent.InternalName, constr.InternalName, false, true) });
							}
						}

						//Constraint should be generated inline with Check Constraints for all non IOT objects and RV objects
						//Constraint is created using existing index for IOT objects as constraint is not generated inline with Check Constarints
						//See issues Bug# 7114569 & 7064458
						//Check if the constraint is based on system generated OID for OBJECTTYPE
						//or XMLTYPE
						if ((tvb.Type==Type.RelationalType) || ((tvb.Type==Type.ObjectType || tvb.Type==Type.XMLType) && (constr.ColumnNames.Count==1 && constr.BasedOnColumn("SYS_NC_OID$"))==false))
						{
							// Despite its name, this flag ends up meaning the constraint has been
							// dealt with. It is set for a skipped NOT NULL check, for a
							// using-index constraint and for a non-empty inline clause, and only
							// then is the constraint's name recorded below.
							bool isConstraintUsingIndex = false;
							//Handling for PK/Unique using existing index for a RV object and Non IOT objects
							//Constraint is created after indexes are created in GetCreateSQLs() function,this function is called after indexes are created
							//So no need to create index after constraint is created
							//See issues Bug# 7114569 & 7064458
							if(constr is CheckConstraint)
							{
								// For a condition such as emp_id IS NOT NULL, the helper returns
								// EMP_ID. With quotes removed, that name is compared against the
								// column names the caller collected; a match means no clause is
								// written for this constraint.
								string strColName = GetColumnNameFromCheckCondition(((CheckConstraint)constr).CheckCondition);
								if(!string.IsNullOrEmpty(strColName))
								{
									if ((arrNotNullCols != null) && arrNotNullCols.Contains(Utils.RemoveQuotes(strColName)))
									{
										isConstraintUsingIndex = true;
									}
								}
							}
							else if(tvb.m_conn.DBVersion > DatabaseVersion.Ora8i)
							{
								PrimaryKeyConstraint pkConstr;
								UniqueConstraint uniConstr;
								if(constr is PrimaryKeyConstraint)
								{
									pkConstr = constr as PrimaryKeyConstraint;
									TableBase tblbase = tvb as TableBase;
									if(tblbase != null && tblbase.IOTType == IndexOrganizedTableType.IOT)
									{
									//Do not treat PK as implemented by unique index if the object is IOT
									//Unique index will not get created if Unique index is implementing PK constraint
										isConstraintUsingIndex = false;
										bUsingIndex = false;
									}
									else if(pkConstr.UsingIndex!= null && pkConstr.UsingIndex.Length >0)
									{
										//Handle inline creation of Unique Constraint/PK on Relational Table/RV etc
										//using index
										//Bug#7180681
										arrConstrUsingIndexSqls.Add(constr.GetCreateSQL(checkRequired,appendSchemaName));
										isConstraintUsingIndex=true;
										bUsingIndex = true;
									}
								}
								else if(constr is UniqueConstraint)
								{
									uniConstr = constr as UniqueConstraint;
									if(uniConstr.UsingIndex!= null && uniConstr.UsingIndex.Length >0 )
									{
										//Handle inline creation of Unique Constraint/PK on Relational Table/RV etc
										//using index
										//Bug#7180681
										arrConstrUsingIndexSqls.Add(constr.GetCreateSQL(checkRequired,appendSchemaName));
										isConstraintUsingIndex=true;
										bUsingIndex = true;
									}
								}
							}
							if (isConstraintUsingIndex == false)
							{
								string str = string.Empty;
								TableBase tblbase = tvb as TableBase;
								PrimaryKeyConstraint refPKConstraint = constr as PrimaryKeyConstraint;
								if (refPKConstraint != null && tblbase != null && tblbase.IOTType == IndexOrganizedTableType.IOT)
								{
									// primary key constraint should not have index name specified for IOT
									// otherwise the DDL statement would try to create a new index for IOT table
									string strIndexName = refPKConstraint.m_currAttributes.m_indexName;
									refPKConstraint.m_currAttributes.m_indexName = null;
									str = refPKConstraint.GetCreateSQL(checkRequired, appendSchemaName, onlyConstrClause);
									refPKConstraint.m_currAttributes.m_indexName = strIndexName;
								}
								else
								{
									str = constr.GetCreateSQL(checkRequired, appendSchemaName, onlyConstrClause);
								}
								if(str.Length != 0)
								{
									// In clause mode the pieces are joined with commas into one
									// string; two constraints give clause1,clause2 with no space
									// between them.
									if(onlyConstrClause)
									{
										if (sb.Length > 0)
										{
											sb.Append(",");
										}
										sb.Append(str);
									}
									else
									{
										arrRetValue.Add(str);
									}
									// A non-empty clause marks the constraint as handled so that
									// its name is recorded; an empty one leaves it unrecorded.
									isConstraintUsingIndex = true;
								}
							}
							if(isConstraintUsingIndex)
							{
								// The TypName kind follows the constraint type (reference or
								// ordinary), and the target list follows bUsingIndex, so each name
								// lands beside the SQL list it belongs to.
								if(constr.Type == ConstraintType.Ref)
								{
									if (bUsingIndex == true)
									{
										arrAffectedConstrUsingIndex.Add(new TypName(ObjType.TypeRefConstraint, TableAction.ActionCreate, Utils.AddQuotes(constr.m_name)));
									}
									else
									{
										arrAffectedConstrs.Add(new TypName(ObjType.TypeRefConstraint, TableAction.ActionCreate, Utils.AddQuotes(constr.m_name)));
									}
								}
								else
								{
									if (bUsingIndex == true)
									{
										arrAffectedConstrUsingIndex.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionCreate, Utils.AddQuotes(constr.m_name)));
									}
									else
									{
										arrAffectedConstrs.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionCreate, Utils.AddQuotes(constr.m_name)));
									}
								}
							}//if(isConstraintUsingIndex)
						}//if ((tvb.Type==Type.RelationalType) || ((tvb.Type==Type.ObjectType || tvb.Type==Type.XMLType) && (constr.ColumnNames.Count==1 && constr.BasedOnColumn("SYS_NC_OID$"))==false))
					}//foreach(ConstraintBase constr in colConstraints)
				}//foreach(ICollection colConstraints in new ICollection[]
			}//if(tvb.Constraints != null || tvb.RefConstraints != null)
			// The joined clause string is added once at the end, so in clause mode the result
			// holds at most one element, and none when nothing was generated.
			if(onlyConstrClause && sb.Length > 0)
			{
				arrRetValue.Add(sb.ToString());
			}
			return arrRetValue;
		}

		/// <summary>
		/// Convenience overload. The type/name groups go into a local through the out parameter and
		/// are not returned; only the statement list comes back.
		/// </summary>
		internal ArrayList GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			ArrayList sqls = new ArrayList();
			return GetAlterSQLs(obj, out sqls, checkRequired, appendSchemaName);
		}

		/// <summary>
		/// Builds the statements that bring a stored table or view in line with its in-memory
		/// changes. The order is: dropped triggers, new indexes, constraint drops and additions
		/// with column changes, altered constraints, altered indexes, altered triggers, changed
		/// storage attributes, new view constraints, dropped indexes, and last the new triggers.
		/// Each statement gets one group in typeAndNames. Dropped index names are read at the
		/// start, but their DROP statements are emitted near the end.
		/// </summary>
		internal ArrayList GetAlterSQLs(OmoObject obj, out ArrayList typeAndNames, bool checkRequired, bool appendSchemaName)
		{
			ArrayList sqls = new ArrayList();
			typeAndNames = new ArrayList();
			TableViewBase tablebase = obj as TableViewBase;

			// Drop the triggers
			ArrayList droppedTrig = tablebase.GetNamesOfDroppedTriggers();
			// Dropped trigger names are used as returned, with no added quotes or schema, both in
			// DROP TRIGGER and in the group entry.
			if(droppedTrig!=null)
			{
				foreach(object name in droppedTrig)
				{
					string drop_name = name as string;
					string sql = "DROP TRIGGER " + drop_name;
					sqls.Add(sql);
                    ArrayList arrTrig = new ArrayList();
                    arrTrig.Add(new TypName(ObjType.TypeTrigger, TableAction.ActionDrop, drop_name));
                    typeAndNames.Add(arrTrig);
				}
			}
			//done with triggers

			// Drop the indexes
			ArrayList droppedIndexes = tablebase.GetNamesOfDroppedIndexes();

			// Need to create the indexes
			if(tablebase.m_indexes != null)
			{
				// Only indexes not yet in the database are created here; stored indexes are
				// handled by the alter pass further down.
				foreach(Index ix in tablebase.m_indexes)
				{
					if(ix.m_state == ObjectState.NotInDatabase)
					{
						string sql = ix.GetCreateSQL(checkRequired, appendSchemaName);
						if(sql!=null && sql.Length != 0)
						{
							sqls.Add(sql);
							ArrayList arrIdxTNames = new ArrayList();
							arrIdxTNames.Add(new TypName(ObjType.TypeIndex, TableAction.ActionCreate, "\"" + ix.m_ownerSchema + "\".\"" + ix.m_name + "\""));
							typeAndNames.Add(arrIdxTNames);
						}
					}
				}
			}

			if(obj is ViewBase)
			{
				//object view alter handled
				ArrayList droppedConstrDetails = tablebase.GetNamesOfDroppedConstraints();
				// For a view, each dropped constraint becomes its own ALTER TABLE ... DROP
				// CONSTRAINT ... CASCADE statement with a one-entry group.
				if(droppedConstrDetails != null)
				{
					foreach(object obj1 in droppedConstrDetails)
					{
						StringBuilder sb = new StringBuilder();
						sb.Append("ALTER TABLE ");
						sb.Append(Utils.GetQualifiedName(tablebase.m_conn, tablebase.InternalOwnerSchemaName, tablebase.InternalName, checkRequired, appendSchemaName));
						sb.Append(" DROP CONSTRAINT ").Append(obj1 as string).Append(" CASCADE");
						sqls.Add(sb.ToString());
						ArrayList arrCnstTNames = new ArrayList();
						arrCnstTNames.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionDrop, obj1 as string));
						typeAndNames.Add(arrCnstTNames);
					}
				}
			}
			else if(tablebase is RelationalTable || tablebase is ObjectTable || tablebase is XMLTable)
			{
				// For relational tables, dropped constraints, added columns, modified columns and
				// added constraints are packed into one ALTER TABLE statement whose group lists
				// every affected name; dropped columns follow as a second statement. For example,
				// dropping constraint C1 and adding column X gives ALTER TABLE name DROP
				// CONSTRAINT C1 CASCADE ADD (X definition).
				if(tablebase is RelationalTable)
				{					
					//alter table handled
					ArrayList arrAlterSql = new ArrayList();
				    StringBuilder sb = new StringBuilder();
					sb.Append("ALTER TABLE ");
					sb.Append(Utils.GetQualifiedName(tablebase.m_conn, tablebase.InternalOwnerSchemaName, tablebase.InternalName, checkRequired, appendSchemaName));
					//handling for drop constraint
					ArrayList droppedConstrs = tablebase.GetNamesOfDroppedConstraints();
					bool bDrop = false;
					if(droppedConstrs != null)
					{
						foreach(object obj1 in droppedConstrs)
						{
							sb.Append(" DROP CONSTRAINT ").Append(obj1 as string).Append(" CASCADE");
							arrAlterSql.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionDrop, obj1 as string));
							bDrop = true;
						}
					}
					//Done with drop constraints

					//Add columns
					bool bAdd = false;
					// The ADD ( ... ) part is always assembled, but it is spliced in only when at
					// least one new column produced a definition.
					StringBuilder sbAdd = new StringBuilder();
					sbAdd.Append(" ADD (");
					bool bFirst = true;
					ColumnSQLGenerator colGen = (ColumnSQLGenerator) Column.GetSQLGenerator();

					foreach(Column col in tablebase.Columns)
					{
						if(col.m_state == ObjectState.NotInDatabase)
						{
							if(!bFirst)
								sbAdd.Append(", ");
							ArrayList columnSqls = colGen.GetCreateSQLs(col, checkRequired, appendSchemaName);
							if(columnSqls.Count != 0)
							{
								sbAdd.Append(columnSqls[0] as string);
								bFirst = false;
								bAdd = true;
								arrAlterSql.Add(new TypName(ObjType.TypeColumn, TableAction.ActionCreate, "\"" + col.m_name + "\""));
							}
						}
					}
					sbAdd.Append(")");					
					if(bAdd)
					{
						sb.Append(sbAdd.ToString());
					}
					
					//done adding columns

					//Modify column definitions
					bool bModify = false;
					StringBuilder sbModify = new StringBuilder();
					
					sbModify.Append(" MODIFY (");
					bool bFirst1 = true;
					colGen = (ColumnSQLGenerator) Column.GetSQLGenerator();

					foreach(Column col in tablebase.Columns)
					{
						// Only columns already in the database and marked Modified go into MODIFY;
						// new columns were covered by ADD above.
						if(col.m_internalState == InternalObjectState.Modified && col.m_state != ObjectState.NotInDatabase)
						{
							if(!bFirst1)
								sbModify.Append(", ");
							ArrayList columnSqls = colGen.GetAlterSQLs(col, checkRequired, appendSchemaName);
							if(columnSqls.Count != 0)
							{
								sbModify.Append(columnSqls[0] as string);
								bModify = true;
								bFirst1 = false;
								arrAlterSql.Add(new TypName(ObjType.TypeColumn, TableAction.ActionAlter, "\"" + col.m_name + "\""));
							}
						}
					}
					sbModify.Append(")");
					if(bModify)
					{
						sb.Append(sbModify.ToString());
					}

					//done with column definition

					//Modify constraints
					//collections new addition for table
					bool bConstrAdd = false;
					// Each new constraint is appended as a separate ADD clause in the same
					// statement, generated in clause-only form, so two of them read ADD c1 ADD c2,
					// each followed by a space.
					if(tablebase.m_constraints != null || tablebase.RefConstraints != null)
					{
						ConstraintSQLGenerator consSqlGen = (ConstraintSQLGenerator) ConstraintBase.GetSQLGenerator();
						foreach(ICollection colConstraints in new ICollection[] {tablebase.m_constraints, tablebase.m_refConstraints})
						{
							foreach (ConstraintBase cons in colConstraints)
							{
								if (cons.m_state == ObjectState.NotInDatabase)
								{						
									ArrayList constrSqls = consSqlGen.GetCreateSQLs((OmoObject)cons, checkRequired, appendSchemaName, true);
									if(constrSqls.Count != 0)
									{
										sb.Append(" ADD ").Append(constrSqls[0] as string).Append(" ");
										if(cons.Type == ConstraintType.Ref)
										{
											arrAlterSql.Add(new TypName(ObjType.TypeRefConstraint, TableAction.ActionCreate, "\"" + cons.m_name + "\""));
										}
										else
										{
											arrAlterSql.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionCreate, "\"" + cons.m_name + "\""));
										}
										bConstrAdd = true;
									}
								}
							}
						}
					}

					// bFirst is false only when a new column produced a definition. The XML type
					// column properties of new columns are then appended after the constraint
					// clauses, for server versions above Ora9iR1.
					if(bFirst == false)
					{
						foreach(Column col in tablebase.Columns)
						{
							if(col.m_state == ObjectState.NotInDatabase && col.m_conn.DBVersion > DatabaseVersion.Ora9iR1)
							{
								sb.Append(ColumnSQLGenerator.GetXmlTypeColumnProperties(col, checkRequired));
							}
						}
					}					
					//collections new addition for table
					//Done for Modify constraints
					if(bDrop || bAdd || bModify || bConstrAdd)
					{
						sqls.Add(sb.ToString());
                        typeAndNames.Add(arrAlterSql);
					}
					// Drop column
					ArrayList droppedColumns = tablebase.GetNamesOfDroppedColumns();
					if(droppedColumns != null && droppedColumns.Count != 0)
					{
						StringBuilder sb1 = new StringBuilder();
						sb1.Append("ALTER TABLE ");
						sb1.Append(Utils.GetQualifiedName(tablebase.m_conn, tablebase.InternalOwnerSchemaName, tablebase.InternalName, checkRequired, appendSchemaName));
						sb1.Append(" DROP (");
						bool bFirst2 = true;
                        ArrayList arrDropTNames = new ArrayList();
						foreach(object col in droppedColumns)
						{
							if(!bFirst2)
								sb1.Append(", ");
							sb1.Append(col as string);
                            arrDropTNames.Add(new TypName(ObjType.TypeColumn, TableAction.ActionDrop, col as string));

							bFirst2 = false;
						}
						sb1.Append(")");
						sqls.Add(sb1.ToString());
                        typeAndNames.Add(arrDropTNames);
					}
				}
				else if(tablebase is ObjectTable || tablebase is XMLTable)
				{
					ArrayList arrAlterSql = new ArrayList();
					StringBuilder sb = new StringBuilder();
					sb.Append("ALTER TABLE ");
					sb.Append(Utils.GetQualifiedName(tablebase.m_conn, tablebase.InternalOwnerSchemaName, tablebase.InternalName, checkRequired, appendSchemaName));
					//handling for drop constraint
					ArrayList droppedConstrs = tablebase.GetNamesOfDroppedConstraints();
					bool bDrop = false;
					if(droppedConstrs != null)
					{
						foreach(object obj1 in droppedConstrs)
						{
							sb.Append(" DROP CONSTRAINT ").Append(obj1 as string).Append(" CASCADE");
							arrAlterSql.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionDrop, obj1 as string));
							bDrop = true;
						}
					}
					//Done with drop constraints

					//Modify constraints
					//collections new addition for RV table
					bool bConstrAdd = false;
					if(tablebase.m_constraints != null || tablebase.m_refConstraints != null)
					{
						ConstraintSQLGenerator consSqlGen = (ConstraintSQLGenerator) ConstraintBase.GetSQLGenerator();
						foreach(ICollection colConstraints in new ICollection[] {tablebase.Constraints, tablebase.RefConstraints})
						{
							foreach (ConstraintBase cons in colConstraints)
							{
								if (cons.m_state == ObjectState.NotInDatabase)
								{					
									ArrayList constrSqls = consSqlGen.GetCreateSQLs((OmoObject)cons, checkRequired, appendSchemaName, true);
									if(constrSqls.Count != 0)
									{
										sb.Append(" ADD ").Append(constrSqls[0] as string).Append(" ");
										if(cons.Type == ConstraintType.Ref)
										{
											arrAlterSql.Add(new TypName(ObjType.TypeRefConstraint, TableAction.ActionCreate, "\"" + cons.m_name + "\""));
										}
										else
										{
											arrAlterSql.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionCreate, "\"" + cons.m_name + "\""));
										}
										bConstrAdd = true;
									}
								}
							}
						}
					}
					//collections new addition for RV table

					//Done for Modify constraints
					if(bDrop || bConstrAdd)
					{
						sqls.Add(sb.ToString());
						typeAndNames.Add(arrAlterSql);
					}
				}
			}

			// Alter the constraints
			if(tablebase.m_constraints != null)
			{
				foreach(ICollection colConstraints in new ICollection[] {tablebase.m_constraints, tablebase.m_refConstraints})
				{
					foreach(ConstraintBase cons in colConstraints)
					{
						string sql = cons.GetAlterSQL(checkRequired, appendSchemaName);
						if(sql!=null && sql.Length != 0)
						{
							sqls.Add(sql);
	                        ArrayList arrCnstTNames = new ArrayList();
							if(cons.Type == ConstraintType.Ref)
							{
	                            arrCnstTNames.Add(new TypName(ObjType.TypeRefConstraint, TableAction.ActionAlter, "\"" + cons.m_name + "\""));
							}
							else
							{
	                            arrCnstTNames.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionAlter, "\"" + cons.m_name + "\""));
							}
	                        typeAndNames.Add(arrCnstTNames);
						}
					}
				}
			}
	
			// Alter the indexes
			if(tablebase.m_indexes != null)
			{
				foreach(Index ix in tablebase.m_indexes)
				{
					//currently not supported
					//from hash partition to no partition and vice versa
					//we should create new index
					string sql = ix.GetAlterSQL(checkRequired, appendSchemaName);
					if(sql != null && sql.Length !=0)
					{
						sqls.Add(sql);
						ArrayList arrIdxTNames = new ArrayList();
						arrIdxTNames.Add(new TypName(ObjType.TypeIndex, TableAction.ActionAlter, "\"" + ix.m_ownerSchema + "\".\"" + ix.m_name + "\""));
						typeAndNames.Add(arrIdxTNames);
					}
				}
			}

			// One trigger generator serves both the alter pass and the creation of new triggers at
			// the end.
			TriggerSQLGenerator trgGen = (TriggerSQLGenerator) (TriggerBase.GetSQLGenerator());

			// Alter the DML triggers associated with Views and Tables
			if(tablebase.m_triggers != null)
			{
				foreach ( DMLTrigger trigg in tablebase.m_triggers )
				{
                    // Only the first statement of the trigger generator's alter output is used.
                    ArrayList arrAlterTriggerSq = trgGen.GetAlterSQLs(trigg, checkRequired, appendSchemaName);

                    if (arrAlterTriggerSq.Count != 0)
                    {
                        string sql = arrAlterTriggerSq[0] as string;
                        if (sql != null && sql.Length != 0)
                        {
                            sqls.Add(sql);
                            ArrayList arrTrigTNames = new ArrayList();
                            arrTrigTNames.Add(new TypName(ObjType.TypeTrigger, TableAction.ActionAlter, "\"" + trigg.m_name + "\""));
                            typeAndNames.Add(arrTrigTNames);
                        }
                    }
				}
			}

			// Alter Table defn
			if(tablebase is TableBase)
			{
				ArrayList typandName = new ArrayList();
				StringBuilder sb = new StringBuilder();
				TableBase tblbase = (TableBase) tablebase;
				// Storage and physical attributes are altered only when database attributes are
				// present. The generator's first fragment is appended to ALTER TABLE and the
				// qualified name.
				if(tblbase.m_dbAttributes != null)
				{
					ArrayList alterSql = TableBase.GetStorageClauseSQLGenerator().GetAlterSQLs(tblbase, false, appendSchemaName);
					string sq = string.Empty;

					if(alterSql.Count != 0)
					{
						sq = alterSql[0] as string;
						sb.Append("ALTER TABLE ");
						sb.Append(Utils.GetQualifiedName(tablebase.m_conn, tablebase.InternalOwnerSchemaName, tablebase.InternalName, checkRequired, appendSchemaName));
						sb.Append(sq);
						typandName.Add(new TypName(ObjType.TypeTable, TableAction.ActionAlter, "\"" + tblbase.m_ownerSchema + "\".\"" + tblbase.m_name + "\""));
						sqls.Add(sb.ToString());
						typeAndNames.Add(typandName);
					}
				}
			}

			// New view constraints are created by standalone statements after the other alter
			// steps, each with its own group.
			if(tablebase is ViewBase)
			{
				if(tablebase.m_constraints != null || tablebase.m_refConstraints != null)
				{
					foreach(ICollection colConstraints in new ICollection[] {tablebase.m_constraints, tablebase.m_refConstraints})
					{
						foreach(ConstraintBase cons in colConstraints)
						{
							if (cons.m_state == ObjectState.NotInDatabase)
							{
								string sql = cons.GetCreateSQL(checkRequired, appendSchemaName);
								if (sql != null && sql.Length != 0)
								{
									sqls.Add(sql);
									ArrayList arrCnstTNames = new ArrayList();
									if(cons.Type == ConstraintType.Ref)
									{
										arrCnstTNames.Add(new TypName(ObjType.TypeRefConstraint, TableAction.ActionCreate, "\"" + cons.m_name + "\""));
									}
									else
									{
										arrCnstTNames.Add(new TypName(ObjType.TypeConstraint, TableAction.ActionCreate, "\"" + cons.m_name + "\""));
									}
									typeAndNames.Add(arrCnstTNames);
								}
							}
						}
					}
				}
			}

			// Construct now the indexes
			//Drop of index in the original order as provided by the user
			//done after altering the constraints done for bug 7110579
			if(droppedIndexes != null)
			{
				// Each dropped index name is used as returned, giving DROP INDEX followed by that
				// name, with a matching drop entry.
				foreach(Object obj2 in droppedIndexes)
				{
					string strSql = "DROP " + "INDEX" + " " + (obj2 as string);
					sqls.Add(strSql);
					ArrayList arrIdxTNames = new ArrayList();
					arrIdxTNames.Add(new TypName(ObjType.TypeIndex, TableAction.ActionDrop, obj2 as string));
					typeAndNames.Add(arrIdxTNames);
				}
			}
		
			// Create the triggers
			if(tablebase.m_triggers != null)
			{
				// New triggers are created last, after all table and index changes, with the same
				// fourth argument as new triggers in GetCreateSQLs. Stored triggers were covered
				// by the alter pass above.
				foreach ( DMLTrigger trigg in tablebase.m_triggers )
				{
					if (trigg.m_state == ObjectState.NotInDatabase)
					{
						string sql = trgGen.GetCreateSQL(trigg, checkRequired, false, true, appendSchemaName);
						if(sql != null && sql.Length != 0)
						{
							sqls.Add(sql);
                            ArrayList arrTrigTNames = new ArrayList();
							arrTrigTNames.Add(new TypName(ObjType.TypeTrigger, TableAction.ActionCreate, "\"" + trigg.m_name + "\""));
                            typeAndNames.Add(arrTrigTNames);
						}
					}
				}
			}

			return sqls;
		}

		/// <summary>
		/// Builds a single DROP TABLE or DROP VIEW statement; an object that is neither a table nor
		/// a view raises an internal OmoException. Unlike create and alter, no type/name groups are
		/// produced.
		/// </summary>
		internal ArrayList GetDropSQLs(OmoObject obj,  bool checkRequired, bool appendSchemaName)
		{
			ArrayList sqls = new ArrayList();
			TableViewBase tablev = obj as TableViewBase;
			StringBuilder sb = new StringBuilder();
			sb.Append("DROP ");
			if(tablev is TableBase)
			{
				sb.Append("TABLE");
			}
			else if(tablev is ViewBase)
			{
				sb.Append("VIEW");
			}
			else
			{
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
			}
			sb.Append(" ");
			sb.Append(Utils.GetQualifiedName(tablev.m_conn, tablev.InternalOwnerSchemaName, tablev.InternalName, checkRequired, appendSchemaName));
		
			//addition of Force clause for DROP table
			//for 9iR2 DB
			if(tablev.ForceDrop && (tablev.m_conn.DBVersion > DatabaseVersion.Ora8i))
			{
				sb.Append(" CASCADE CONSTRAINTS");
			}
			sqls.Add(sb.ToString());
			return sqls;
		}

		//New Member for view to implement compile
		internal string GetCompileSQL(ViewBase vwe, out ArrayList typeAndNames, bool checkRequired, bool appendSchemaName)
		{
            typeAndNames = new ArrayList();
			StringBuilder sb = new StringBuilder();
			sb.Append("ALTER VIEW ");
			sb.Append(Utils.GetQualifiedName(vwe.m_conn, vwe.InternalOwnerSchemaName, vwe.InternalName,checkRequired, appendSchemaName));
			sb.Append(" COMPILE");
            ArrayList tNames = new ArrayList();
			tNames.Add(new TypName(ObjType.TypeView, TableAction.ActionAlter, "\"" + vwe.m_ownerSchema + "\".\"" + vwe.m_name + "\""));
            typeAndNames.Add(tNames);

			return sb.ToString();
		}
		//end for compile

		internal string GetTruncateSQL(TableBase tbl, bool checkRequired, bool appendSchemaName)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("TRUNCATE TABLE ");
			sb.Append(Utils.GetQualifiedName(tbl.m_conn, tbl.InternalOwnerSchemaName, tbl.InternalName, checkRequired, appendSchemaName));
	
			return sb.ToString();
		}

		/// <summary>
		/// Builds SELECT c1,c2,... FROM name from each column's Name in collection order, without
		/// quoting the names. Columns A, B and C yield SELECT A,B,C FROM followed by the qualified
		/// name.
		/// </summary>
		internal static string GetDataQuery(TableViewBase table, bool checkRequired, bool appendSchemaName)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT ");
			int i = 0 ;
			int colcount = table.Columns.Count ;
			foreach(Column col in table.Columns)
			{
				i++ ;
				if (i == colcount)
				{
					sb.Append(col.Name) ;
				}
				else
				{
					sb.Append(col.Name).Append(",") ;
				}
			}
			sb.Append(" FROM ").Append(Utils.GetQualifiedName(table.m_conn, table.InternalOwnerSchemaName, table.InternalName, checkRequired, appendSchemaName));

			return sb.ToString();
		}

		/// <summary>
		/// Produces the same text as GetDataQuery: a column-list SELECT with no WHERE or FOR UPDATE
		/// clause.
		/// </summary>
		internal static string UpdateDataQuery(TableViewBase table, bool checkRequired, bool appendSchemaName)
		{
        	StringBuilder sb = new StringBuilder();
			sb.Append("SELECT ");
			int i = 0 ;
			int colcount = table.Columns.Count ;
			foreach(Column col in table.Columns)
			{
				i++ ;
				if (i == colcount)
				{
					sb.Append(col.Name) ;
				}
				else
				{
					sb.Append(col.Name).Append(",") ;
				}
			}
			sb.Append(" FROM ").Append(Utils.GetQualifiedName(table.m_conn, table.InternalOwnerSchemaName, table.InternalName, checkRequired, appendSchemaName));

			return sb.ToString();
		}

		/// <summary>
		/// Extracts the column name from a check condition of the form name IS NOT NULL, matched
		/// case-insensitively on the trimmed text. Quoted names are returned with their quotes;
		/// anything else yields an empty string. For example, "Emp Id" IS NOT NULL gives "Emp Id",
		/// and a + b IS NOT NULL gives empty.
		/// </summary>
		private string GetColumnNameFromCheckCondition(string strCheckCondition)
		{
			string strColName = string.Empty;
			if(!string.IsNullOrEmpty(strCheckCondition))
			{
				// Column name is not case sensitive if it is not double quoted
				System.Text.RegularExpressions.Regex exp = new System.Text.RegularExpressions.Regex(@"^(.*)\s+is\s+not\s+null$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				System.Text.RegularExpressions.Match match = exp.Match(strCheckCondition.Trim());
				if(match.Success)
				{
					string strCandidate = match.Groups[1].Value;
                    // A candidate that contains a space is accepted only as a quoted identifier;
                    // any other text with spaces is treated as an expression rather than a column.
                    if (strCandidate.Contains(" "))
                    {
                        if (!((strCandidate.StartsWith("\"")) && (strCandidate.EndsWith("\""))))
                        {
                            strColName = string.Empty;
                            return strColName;
                        }
                    }
                    // Unquoted candidates are upper-cased, so emp_id becomes EMP_ID, while quoted
                    // ones keep their exact text.
                    if (!((strCandidate.StartsWith("\"")) && (strCandidate.EndsWith("\""))))
                    {
						strColName = strCandidate.ToUpper();
					}
					else
					{
						strColName = strCandidate;
					}
				}
			}
			return strColName;
		}
		// ****** END METHODS **********************
	}
}

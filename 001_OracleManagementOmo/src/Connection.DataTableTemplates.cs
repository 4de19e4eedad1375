/*
 * Builds empty, culture-aware DataTable schemas for each kind of database object the connection
 * can list, and fills one row of the table schema from a table object. GetDataTableTemplate picks
 * a column set by switching on an OracleDDEXObjectTypes value, adds a trailing auto-numbered
 * RowNum column, and turns on case-sensitive comparison. FillTableDtbl writes one TableBase into a
 * table built by that template, so the column names in the two methods must stay exactly in step.
 * Several column names come from the fields m_Schemacreated, m_Schemadeftablespace,
 * m_Schematemptablespace and m_Privilegename, so callers reading those columns must use the same
 * fields rather than literals.
 */
using System;
using System.Data;
using System.Data.Odbc;
using Oracle.DataAccess.Client;
using System.Globalization;

namespace Oracle.Management.Omo
{
	public partial class Connection: OmoObject
	{
		
		/// <summary>
		/// Appends a RowNum column that numbers rows in the order they are added, so each listing
		/// row gets a 1-based position without the caller setting it.
		/// </summary>
		private void AddRowNumColumn(DataTable dt)
		{
			// Unsigned because the counter starts at 1 and only grows.
			DataColumn dc = new DataColumn("RowNum", typeof(uint));
			// With seed 1 and step 1, the first three rows added to an empty table get RowNum 1, 2
			// and 3.
			dc.AutoIncrement = true;
			dc.AutoIncrementSeed = 1;
			dc.AutoIncrementStep = 1;
			dt.Columns.Add(dc);
		}
		
		
		/// <summary>
		/// Returns a new, row-less DataTable whose columns match what the callers fill for the
		/// given object kind; the order of Columns.Add calls fixes the column positions, and RowNum
		/// is always appended last.
		/// </summary>
		private DataTable GetDataTableTemplate(OracleDDEXObjectTypes ddexType)
		{
			DataTable dtbl = null;
			// The table's Locale is set to the current culture, so string sorting, filtering and
			// formatting inside the table follow the user's culture settings.
			CultureInfo ci = CultureInfo.CurrentCulture;
			dtbl = new DataTable();
			dtbl.Locale = ci;
			// A kind with no matching case falls through with no columns, so the returned table
			// then holds only RowNum.
			switch(ddexType)
			{
				// The four table kinds share OWNER, TABLE_NAME, IsRefreshedFromDB and
				// TABLESPACE_NAME; the general OraDDEX_Table kind gets the union of the extra
				// columns so it can hold every kind of table in one listing.
				case OracleDDEXObjectTypes.OraDDEX_Table:
				case OracleDDEXObjectTypes.OraDDEX_RelationalTable:
				case OracleDDEXObjectTypes.OraDDEX_XMLTable:
				case OracleDDEXObjectTypes.OraDDEX_ObjectTable:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("TABLE_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					// TABLE_KIND is added only for the general kind, where rows of different table
					// kinds sit side by side and must be told apart.
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_Table)
						dtbl.Columns.Add("TABLE_KIND", typeof(String));
					dtbl.Columns.Add("TABLESPACE_NAME", typeof(String));
					// Object-type columns go to the general kind and to object tables only; a
					// relational table gets none of them.
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_Table || 
						ddexType == OracleDDEXObjectTypes.OraDDEX_ObjectTable)
					{
						dtbl.Columns.Add("TABLE_TYPE", typeof(String));
						dtbl.Columns.Add("TABLE_TYPE_OWNER", typeof(String));
						dtbl.Columns.Add("TYPE_KIND", typeof(String));
					}
					// XML schema columns go to the general kind and to XML tables only.
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_Table || 
						ddexType == OracleDDEXObjectTypes.OraDDEX_XMLTable)
					{
						// This column name ends in a space; FillTableDtbl writes "XMLSCHEMA " with
						// the same spelling, so any rename has to change both places together or
						// the row assignment will not find the column.
						dtbl.Columns.Add("XMLSCHEMA ", typeof(String));
						dtbl.Columns.Add("ELEMENT_NAME", typeof(String));
					}
					break;
				// Table columns and view columns use one schema, so a single reader can handle
				// both; TABLE_NAME holds the owning object's name in either case.
				case OracleDDEXObjectTypes.OraDDEX_TableColumn:
				case OracleDDEXObjectTypes.OraDDEX_ViewColumn:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("TABLE_NAME", typeof(String));
					dtbl.Columns.Add("COLUMN_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("COLUMN_KIND", typeof(String));
					dtbl.Columns.Add("DATA_TYPE", typeof(String));
					dtbl.Columns.Add("DATA_TYPE_MOD", typeof(String));
					dtbl.Columns.Add("DATA_TYPE_OWNER", typeof(String));
					dtbl.Columns.Add("DATA_LENGTH", typeof(Int32 ));
					// DATA_PRECISION and DATA_SCALE are Int16 here but Int32 in the procedure
					// parameter template, so code filling both must not assume one width.
					dtbl.Columns.Add("DATA_PRECISION", typeof(Int16));
					dtbl.Columns.Add("DATA_SCALE", typeof(Int16));
					dtbl.Columns.Add("NULLABLE", typeof(String));
					dtbl.Columns.Add("COLUMN_ID", typeof(Int32));
					// Typed as Object so a column default can be stored in whatever form the
					// source returns.
					dtbl.Columns.Add("DATA_DEFAULT", typeof(Object));
					dtbl.Columns.Add("TYPE_KIND", typeof(String));
					dtbl.Columns.Add("XML_SCHEMA", typeof(String));
					dtbl.Columns.Add("SCHEMA_OWNER", typeof(String));
					dtbl.Columns.Add("ELEMENT_NAME", typeof(String));
					break;
				// Indexes carry their own owner and the owner of the indexed table separately,
				// since the two can differ.
				case OracleDDEXObjectTypes.OraDDEX_Index:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("INDEX_NAME", typeof(String));
					dtbl.Columns.Add("INDEX_TYPE", typeof(String));
					dtbl.Columns.Add("TABLE_OWNER", typeof(String));
					dtbl.Columns.Add("TABLE_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("TABLESPACE_NAME", typeof(String));
					dtbl.Columns.Add("UNIQUENESS", typeof(String));
					break;
				// COLUMN_POSITION orders the columns within one index; DESCEND and
				// COLUMN_EXPRESSION describe each key column.
				case OracleDDEXObjectTypes.OraDDEX_IndexColumn:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("INDEX_NAME", typeof(String));
					dtbl.Columns.Add("TABLE_OWNER", typeof(String));
					dtbl.Columns.Add("TABLE_NAME", typeof(String));
					dtbl.Columns.Add("COLUMN_NAME", typeof(String));
					dtbl.Columns.Add("COLUMN_POSITION", typeof(Int32));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("COLUMN_EXPRESSION", typeof(String));
					dtbl.Columns.Add("DESCEND", typeof(String));
					break;
				// Table and view triggers share one schema; BASE_OBJECT_TYPE separates them within
				// the rows.
				case OracleDDEXObjectTypes.OraDDEX_TableTrigger:
				case OracleDDEXObjectTypes.OraDDEX_ViewTrigger:
					dtbl.Columns.Add("OWNER",typeof(String));
					dtbl.Columns.Add("TRIGGER_NAME",typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB",typeof(bool));
					dtbl.Columns.Add("TRIGGERING_EVENT",typeof(String));
					dtbl.Columns.Add("BASE_OBJECT_TYPE",typeof(String));
					dtbl.Columns.Add("TABLE_OWNER",typeof(String));
					dtbl.Columns.Add("TABLE_NAME",typeof(String));
					dtbl.Columns.Add("STATUS",typeof(String));
					dtbl.Columns.Add("PLSQL_DEBUG",typeof(bool));
					break;
				// Trigger columns are the only child kind here without an IsRefreshedFromDB
				// column.
				case OracleDDEXObjectTypes.OraDDEX_TriggerColumn:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("TRIGGER_NAME", typeof(String));
					dtbl.Columns.Add("TABLE_OWNER", typeof(String));
					dtbl.Columns.Add("TABLE_NAME", typeof(String));
					dtbl.Columns.Add("COLUMN_NAME", typeof(String));
					break;
				// The R_ columns name the referenced owner, table and constraint, which only
				// referential constraints have.
				case OracleDDEXObjectTypes.OraDDEX_Constraint:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("CONSTRAINT_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("CONSTRAINT_TYPE", typeof(String));
					dtbl.Columns.Add("TABLE_OWNER", typeof(String));
					dtbl.Columns.Add("TABLE_NAME", typeof(String));
					dtbl.Columns.Add("STATUS", typeof(String));
					dtbl.Columns.Add("SEARCH_CONDITION", typeof(String));
					dtbl.Columns.Add("R_OWNER", typeof(String));
					dtbl.Columns.Add("R_TABLE_NAME", typeof(String));
					dtbl.Columns.Add("R_CONSTRAINT_NAME", typeof(String));
					dtbl.Columns.Add("DELETE_RULE", typeof(String));
					dtbl.Columns.Add("VALIDATED", typeof(String));
					break;
				// POSITION orders the columns of one constraint, and R_COLUMN_NAME pairs each with
				// the referenced column.
				case OracleDDEXObjectTypes.OraDDEX_ConstraintColumn:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("CONSTRAINT_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("TABLE_NAME", typeof(String));
					dtbl.Columns.Add("COLUMN_NAME", typeof(String));
					dtbl.Columns.Add("POSITION", typeof(Int32));
					dtbl.Columns.Add("R_COLUMN_NAME", typeof(String));
					break;
				// View kinds mirror the table kinds: the general OraDDEX_View gets VIEW_KIND plus
				// both the object and the XML column groups.
				case OracleDDEXObjectTypes.OraDDEX_View:
				case OracleDDEXObjectTypes.OraDDEX_RelationalView:
				case OracleDDEXObjectTypes.OraDDEX_XMLView:
				case OracleDDEXObjectTypes.OraDDEX_ObjectView:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("VIEW_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					// VIEW_KIND is present only for the general view kind, as TABLE_KIND is for
					// tables.
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_View)
						dtbl.Columns.Add("VIEW_KIND", typeof(String));
					dtbl.Columns.Add("CONSTRAINT_TYPE", typeof(String));
					dtbl.Columns.Add("STATUS", typeof(String));
					// Object-view columns go to the general view kind and to object views only.
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_View ||
						ddexType == OracleDDEXObjectTypes.OraDDEX_ObjectView )
					{
						dtbl.Columns.Add("SUPERVIEW_NAME", typeof(String));
						dtbl.Columns.Add("VIEW_TYPE", typeof(String));
						dtbl.Columns.Add("VIEW_TYPE_OWNER", typeof(String));
						dtbl.Columns.Add("TYPE_KIND", typeof(String));
					}
					// XML-view columns go to the general view kind and to XML views only; unlike
					// the table case, the column is named XML_SCHEMA without a trailing space.
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_View ||
						ddexType == OracleDDEXObjectTypes.OraDDEX_XMLView )
					{
						dtbl.Columns.Add("XML_SCHEMA", typeof(String));
						dtbl.Columns.Add("SCHEMA_OWNER", typeof(String));
						dtbl.Columns.Add("ELEMENT_NAME", typeof(String));
					}
					break;
				// Procedures, functions, packages, package bodies and package members share one
				// base schema of owner, name, status, debug flag and timestamps.
				case OracleDDEXObjectTypes.OraDDEX_Procedure:
				case OracleDDEXObjectTypes.OraDDEX_PackageProcedure:
				case OracleDDEXObjectTypes.OraDDEX_Function:
				case OracleDDEXObjectTypes.OraDDEX_PackageFunction:
				case OracleDDEXObjectTypes.OraDDEX_Package:
				case OracleDDEXObjectTypes.OraDDEX_PackageBody:
				case OracleDDEXObjectTypes.OraDDEX_PackageMethod:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("OBJECT_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					// Only members that live inside a package get PACKAGE_NAME, OVERLOAD and
					// QUALIFIED_NAME, because the same name can repeat across packages and
					// overloads.
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_PackageProcedure ||
						ddexType == OracleDDEXObjectTypes.OraDDEX_PackageFunction ||
						ddexType == OracleDDEXObjectTypes.OraDDEX_PackageMethod)
					{
						dtbl.Columns.Add("PACKAGE_NAME", typeof(String));
						dtbl.Columns.Add("OVERLOAD", typeof(UInt32));
						dtbl.Columns.Add("QUALIFIED_NAME", typeof(String));
					}
					dtbl.Columns.Add("STATUS", typeof(String));
					dtbl.Columns.Add("PLSQL_DEBUG", typeof(bool));
					// The name of the creation-time column comes from the m_Schemacreated field
					// and is reused by several kinds below.
					dtbl.Columns.Add(m_Schemacreated, typeof(DateTime));
					dtbl.Columns.Add("LAST_DDL_TIME", typeof(DateTime));
					// IS_PROCEDURE is added only for package methods, the one kind here that mixes
					// procedures and functions in one listing.
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_PackageMethod)
						dtbl.Columns.Add("IS_PROCEDURE", typeof(bool));

					break;
				// The connection schema describes the session itself and has no IsRefreshedFromDB
				// flag.
				case OracleDDEXObjectTypes.OraDDEX_Connection:
					dtbl.Columns.Add("USER",typeof(String));
					dtbl.Columns.Add("DATA_SOURCE",typeof(String));
					dtbl.Columns.Add("ROLE",typeof(String));
					dtbl.Columns.Add("IS_JAVA_SUPPORTED",typeof(bool));
					dtbl.Columns.Add("IS_XMLTYPE_SUPPORTED", typeof(bool));
					dtbl.Columns.Add("OWNERSCHEMANAME", typeof(String));
					break;
				// The database schema has two columns and no IsRefreshedFromDB flag.
				case OracleDDEXObjectTypes.OraDDEX_Database:					
					dtbl.Columns.Add("DATA_SOURCE",typeof(String));
					dtbl.Columns.Add("VERSION",typeof(String));					
					break;
				// Users and schemas share one schema, so a caller can list either with the same
				// reader.
				case OracleDDEXObjectTypes.OraDDEX_User:
				case OracleDDEXObjectTypes.OraDDEX_Schema:
					dtbl.Columns.Add("USER_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add(m_Schemacreated, typeof(DateTime));
					dtbl.Columns.Add("AUTHENTICATION_TYPE", typeof(String));
					dtbl.Columns.Add("ACCOUNT_STATUS", typeof(String));
					dtbl.Columns.Add("LOCK_DATE", typeof(DateTime));
					dtbl.Columns.Add("EXPIRY_DATE", typeof(DateTime));
					dtbl.Columns.Add("EXTERNAL_NAME", typeof(String));
					dtbl.Columns.Add("PROFILE", typeof(String));
					dtbl.Columns.Add("LOGGED_ON_USER", typeof(String));
					// The default and temporary tablespace column names come from fields, like the
					// creation-time column above.
					dtbl.Columns.Add(m_Schemadeftablespace, typeof(String));
					dtbl.Columns.Add(m_Schematemptablespace, typeof(String));
					break;
				// REFERENCED_DB_LINK is set apart from the other referenced columns because a
				// synonym can point through a database link.
				case OracleDDEXObjectTypes.OraDDEX_Synonym:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("SYNONYM_NAME", typeof(String));	
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("REFERENCED_OWNER", typeof(String));
					dtbl.Columns.Add("REFERENCED_NAME", typeof(String));
					dtbl.Columns.Add("REFERENCED_TYPE", typeof(String));
					dtbl.Columns.Add("REFERENCED_DB_LINK", typeof(String));
					break;
				// Sequence bounds and counters are Decimal so they can hold values wider than a
				// 64-bit integer without loss.
				case OracleDDEXObjectTypes.OraDDEX_Sequence:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("SEQUENCE_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("MIN_VALUE", typeof(Decimal));
					dtbl.Columns.Add("MAX_VALUE", typeof(Decimal));
					dtbl.Columns.Add("INCREMENT_BY", typeof(Decimal));
					dtbl.Columns.Add("CYCLE_FLAG", typeof(String));
					dtbl.Columns.Add("ORDER_FLAG", typeof(String));
					dtbl.Columns.Add("CACHE_SIZE", typeof(Decimal));
					dtbl.Columns.Add("LAST_NUMBER", typeof(Decimal));
					dtbl.Columns.Add("STATUS", typeof(String));
					break;
				// Standalone and package parameters share one schema; the package variant adds the
				// same three package columns used for package members.
				case OracleDDEXObjectTypes.OraDDEX_StoredProcedureParameter:
				case OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureParameter:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("OBJECT_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureParameter)
					{
						dtbl.Columns.Add("PACKAGE_NAME", typeof(String));
						dtbl.Columns.Add("OVERLOAD", typeof(UInt32));
						dtbl.Columns.Add("QUALIFIED_NAME", typeof(String));
					}
					dtbl.Columns.Add("ARGUMENT_NAME", typeof(String));
					dtbl.Columns.Add("POSITION", typeof(Int32));
					dtbl.Columns.Add("DATA_TYPE", typeof(String));
					dtbl.Columns.Add("DATA_LENGTH", typeof(Int32));
					dtbl.Columns.Add("DATA_PRECISION", typeof(Int32));
					dtbl.Columns.Add("DATA_SCALE", typeof(Int32));
					dtbl.Columns.Add("IN_OUT", typeof(String));
					dtbl.Columns.Add("TYPE_OWNER", typeof(String));
					dtbl.Columns.Add("TYPE_NAME", typeof(String));
					dtbl.Columns.Add("TYPE_SUBNAME", typeof(String));
					dtbl.Columns.Add("TYPE_KIND", typeof(String));
					break;
				// Result-column metadata for procedures keeps the database type names alongside
				// provider and framework type codes, so each column can be mapped to a client
				// type.
				case OracleDDEXObjectTypes.OraDDEX_StoredProcedureColumn:
				case OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureColumn:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("OBJECT_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					if(ddexType == OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureColumn)
					{
						dtbl.Columns.Add("PACKAGE_NAME", typeof(String));
						dtbl.Columns.Add("OVERLOAD", typeof(UInt32));
						dtbl.Columns.Add("QUALIFIED_NAME", typeof(String));
					}
					dtbl.Columns.Add("COLUMN_NAME", typeof(String));
					dtbl.Columns.Add("POSITION", typeof(Int32));
					dtbl.Columns.Add("USER_DATA_TYPE", typeof(String));
					dtbl.Columns.Add("NATIVE_DATA_TYPE", typeof(String));
					dtbl.Columns.Add("PROVIDER_DATA_TYPE", typeof(Int32));
					dtbl.Columns.Add("PROVIDER_DB_TYPE", typeof(Int32));
					dtbl.Columns.Add("FRAMEWORK_DATA_TYPE", typeof(String));
					dtbl.Columns.Add("LENGTH", typeof(Int32));
					dtbl.Columns.Add("PRECISION", typeof(Int32));
					dtbl.Columns.Add("SCALE", typeof(Int32));
					dtbl.Columns.Add("NULLABLE", typeof(bool));
					break;
				// For this kind and several later ones, the name column is named by the
				// m_Privilegename field instead of a literal.
				case OracleDDEXObjectTypes.OraDDEX_XMLSchema:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add(m_Privilegename, typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("SCHEMA_URL", typeof(String));
					dtbl.Columns.Add("LOCAL", typeof(String));
					dtbl.Columns.Add("QUAL_SCHEMA_URL", typeof(String));
					break;
				// Java classes carry only the owner, the field-named name column and the refresh
				// flag.
				case OracleDDEXObjectTypes.OraDDEX_JavaClass:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add(m_Privilegename, typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					break;
				// Object, collection and user-defined types share one schema; the ELEM_ and COLL_
				// columns apply to collection element types.
				case OracleDDEXObjectTypes.OraDDEX_ObjectType:
				case OracleDDEXObjectTypes.OraDDEX_CollectionType:
				case OracleDDEXObjectTypes.OraDDEX_UserDataType:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("TYPE_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("TYPECODE", typeof(String));
					dtbl.Columns.Add("ATTRIBUTES", typeof(Int32));
					dtbl.Columns.Add("METHODS", typeof(Int32));
					dtbl.Columns.Add("PREDEFINED", typeof(String));
					dtbl.Columns.Add("INCOMPLETE", typeof(String));
					dtbl.Columns.Add("FINAL", typeof(String));
					dtbl.Columns.Add("INSTANTIABLE", typeof(String));
					dtbl.Columns.Add("SUPERTYPE_OWNER", typeof(String));
					dtbl.Columns.Add("SUPERTYPE_NAME", typeof(String));
					dtbl.Columns.Add("LOCAL_ATTRIBUTES", typeof(Int32));
					dtbl.Columns.Add("LOCAL_METHODS", typeof(Int32));
					dtbl.Columns.Add("TYPE_KIND", typeof(String));
					dtbl.Columns.Add("COLL_UPPER_BOUND", typeof(String));
					dtbl.Columns.Add("ELEM_TYPE_MOD", typeof(String));
					dtbl.Columns.Add("ELEM_TYPE_OWNER", typeof(String));
					dtbl.Columns.Add("ELEM_TYPE_NAME", typeof(String));
					dtbl.Columns.Add("ELEM_TYPE_LENGTH", typeof(Int32));
					dtbl.Columns.Add("ELEM_TYPE_PRECISION", typeof(Int32));
					dtbl.Columns.Add("ELEM_TYPE_SCALE", typeof(Int32));
					dtbl.Columns.Add("ELEM_CHARACTER_SET_NAME", typeof(String));
					dtbl.Columns.Add(m_Schemacreated, typeof(DateTime));
					dtbl.Columns.Add("LAST_DDL_TIME", typeof(DateTime));
					dtbl.Columns.Add("PLSQL_DEBUG", typeof(bool));
					dtbl.Columns.Add("STATUS", typeof(String));
					break;
				// Type bodies use the same name, status, debug and timestamp columns as stored
				// procedures.
				case OracleDDEXObjectTypes.OraDDEX_UDTTypeBody:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("OBJECT_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("STATUS", typeof(String));
					dtbl.Columns.Add("PLSQL_DEBUG", typeof(bool));
					dtbl.Columns.Add(m_Schemacreated, typeof(DateTime));
					dtbl.Columns.Add("LAST_DDL_TIME", typeof(DateTime));
					break;
				// ATTR_NO orders the attributes within a type, and INHERITED marks those that come
				// from a supertype.
				case OracleDDEXObjectTypes.OraDDEX_UDTAttribute:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("TYPE_NAME", typeof(String));
					dtbl.Columns.Add("ATTR_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("ATTR_TYPE_MOD", typeof(String));
					dtbl.Columns.Add("ATTR_TYPE_OWNER", typeof(String));
					dtbl.Columns.Add("ATTR_TYPE_NAME", typeof(String));
					dtbl.Columns.Add("LENGTH", typeof(Int32));
					dtbl.Columns.Add("PRECISION", typeof(Int32));
					dtbl.Columns.Add("SCALE", typeof(Int32));
					dtbl.Columns.Add("CHARACTER_SET_NAME", typeof(String));
					dtbl.Columns.Add("ATTR_NO", typeof(Int32));
					dtbl.Columns.Add("TYPE_KIND", typeof(String));
					dtbl.Columns.Add("INHERITED", typeof(String));
					break;
				// METHOD_NO is unsigned here and in the two method-child schemas below, so values
				// joined across them share one type.
				case OracleDDEXObjectTypes.OraDDEX_UDTMethod:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("TYPE_NAME", typeof(String));
					dtbl.Columns.Add("METHOD_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("METHOD_NO", typeof(uint));
					dtbl.Columns.Add("METHOD_TYPE", typeof(String));
					dtbl.Columns.Add("PARAMETERS", typeof(Int32));
					dtbl.Columns.Add("RESULTS", typeof(Int32));
					dtbl.Columns.Add("FINAL", typeof(String));
					dtbl.Columns.Add("INSTANTIABLE", typeof(String));
					dtbl.Columns.Add("OVERRIDING", typeof(String));
					dtbl.Columns.Add("INHERITED", typeof(String));
					dtbl.Columns.Add("PLSQL_DEBUG", typeof(bool));
					dtbl.Columns.Add("STATUS", typeof(String));
					break;
				// A parameter row is keyed by owner, type, method name and METHOD_NO together,
				// because overloaded methods share a name.
				case OracleDDEXObjectTypes.OraDDEX_UDTMethodParameter:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("TYPE_NAME", typeof(String));
					dtbl.Columns.Add("METHOD_NAME", typeof(String));
					dtbl.Columns.Add("METHOD_NO", typeof(uint));
					dtbl.Columns.Add("PARAM_NAME", typeof(String));
					dtbl.Columns.Add("PARAM_NO", typeof(Int32));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("PARAM_MODE", typeof(String));
					dtbl.Columns.Add("PARAM_TYPE_MOD", typeof(String));
					dtbl.Columns.Add("PARAM_TYPE_OWNER", typeof(String));
					dtbl.Columns.Add("PARAM_TYPE_NAME", typeof(String));
					dtbl.Columns.Add("CHARACTER_SET_NAME", typeof(String));
					dtbl.Columns.Add("PARAM_LENGTH", typeof(Int32));
					dtbl.Columns.Add("PARAM_PRECISION", typeof(Int32));
					dtbl.Columns.Add("PARAM_SCALE", typeof(Int32));
					dtbl.Columns.Add("TYPE_KIND", typeof(String));
					break;
				// A method result is keyed like a parameter but has no parameter name or number.
				case OracleDDEXObjectTypes.OraDDEX_UDTMethodResult:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("TYPE_NAME", typeof(String));
					dtbl.Columns.Add("METHOD_NAME", typeof(String));
					dtbl.Columns.Add("METHOD_NO", typeof(uint));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("RESULT_TYPE_MOD", typeof(String));
					dtbl.Columns.Add("RESULT_TYPE_OWNER", typeof(String));
					dtbl.Columns.Add("RESULT_TYPE_NAME", typeof(String));
					dtbl.Columns.Add("CHARACTER_SET_NAME", typeof(String));
					dtbl.Columns.Add("RESULT_LENGTH", typeof(Int32));
					dtbl.Columns.Add("RESULT_PRECISION", typeof(Int32));
					dtbl.Columns.Add("RESULT_SCALE", typeof(Int32));
					dtbl.Columns.Add("TYPE_KIND", typeof(String));
					break;
				// FILE_SPEC holds the assembly's file location as text.
				case OracleDDEXObjectTypes.OraDDEX_Assembly:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("ASSEMBLY_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("FILE_SPEC", typeof(String));
					dtbl.Columns.Add("STATUS", typeof(String));
					break;
				// Roles have no owner, so ROLE_NAME is the only key column.
				case OracleDDEXObjectTypes.OraDDEX_Role:
					dtbl.Columns.Add("ROLE_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("AUTHENTICATION_TYPE", typeof(String));
					break;
				// Retry and retention values are float columns here, unlike the decimal columns
				// used for other numeric properties.
				case OracleDDEXObjectTypes.OraDDEX_Queue:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("QUEUE_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("QUEUE_TYPE", typeof(String));
					dtbl.Columns.Add("QUEUETABLE_NAME", typeof(String));
					dtbl.Columns.Add("MAX_RETRIES", typeof(float));
					dtbl.Columns.Add("RETENTION_TIME", typeof(float));
					dtbl.Columns.Add("RETRY_DELAY", typeof(float));
					dtbl.Columns.Add("ENQUEUE_ENABLED", typeof(bool));
					dtbl.Columns.Add("DEQUEUE_ENABLED", typeof(bool));
					dtbl.Columns.Add("COMMENT", typeof(String));
					break;
				// The two instance ids are decimal, matching the other database-sourced numeric
				// ids in this file.
				case OracleDDEXObjectTypes.OraDDEX_QueueTable:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add("QUEUETABLE_NAME", typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("TABLESPACE_NAME", typeof(String));
					dtbl.Columns.Add("PAYLOAD_TYPE", typeof(String));
					dtbl.Columns.Add("PAYLOAD_UDT_TYPE", typeof(String));
					dtbl.Columns.Add("MESSAGE_GROUPING", typeof(String));
					dtbl.Columns.Add("SORT_LIST", typeof(String));
					dtbl.Columns.Add("IS_MULTI_CONSUMER", typeof(bool));
					dtbl.Columns.Add("COMPATIBLE", typeof(String));
					dtbl.Columns.Add("IS_SECURE", typeof(bool));
					dtbl.Columns.Add("PRIMARY_DB_INSTANCE_ID", typeof(decimal));
					dtbl.Columns.Add("SECONDARY_DB_INSTANCE_ID", typeof(decimal));
					dtbl.Columns.Add("COMMENT", typeof(String));
					break;
				// Propagation START_TIME is a DateTime while NEXT_TIME is kept as a string.
				case OracleDDEXObjectTypes.OraDDEX_QueuePropagation:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add(m_Privilegename, typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("QUEUE_NAME", typeof(String));
					dtbl.Columns.Add("DESTINATION_QUEUE", typeof(String));
					dtbl.Columns.Add("DESTINATION_DB", typeof(String));
					dtbl.Columns.Add("START_TIME", typeof(DateTime));
					dtbl.Columns.Add("DURATION", typeof(int));
					dtbl.Columns.Add("NEXT_TIME", typeof(String));
					dtbl.Columns.Add("LATENCY", typeof(int));
					dtbl.Columns.Add("ENABLED", typeof(bool));
					break;
				// PROTOCOL and DELIVERY_MODE are stored as int codes.
				case OracleDDEXObjectTypes.OraDDEX_QueueSubscriber:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add(m_Privilegename , typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("CONSUMER_NAME", typeof(String));
					dtbl.Columns.Add("QUEUE_NAME", typeof(String));
					dtbl.Columns.Add("ADDRESS", typeof(String));
					dtbl.Columns.Add("PROTOCOL", typeof(int));
					dtbl.Columns.Add("DELIVERY_MODE", typeof(int));
					dtbl.Columns.Add("TRANSFORMATION", typeof(String));
					break;
				// Both advisor task kinds share one schema keyed by owner, task name and TASK_ID.
				case OracleDDEXObjectTypes.OraDDEX_ADDMTask:
				case OracleDDEXObjectTypes.OraDDEX_SQLTuningAdvisorTask:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add(m_Privilegename, typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("TASK_ID", typeof(decimal));
					dtbl.Columns.Add(m_Schemacreated, typeof(DateTime));
					dtbl.Columns.Add("LAST_MODIFIED", typeof(DateTime));
					dtbl.Columns.Add("STATUS", typeof(String));
					dtbl.Columns.Add("READ_ONLY", typeof(bool));
					break;
				// An execution row names its task and TASK_ID, plus EXECUTION_ID to tell runs of
				// one task apart.
				case OracleDDEXObjectTypes.OraDDEX_AdvisorTaskExecution:
					dtbl.Columns.Add("OWNER", typeof(String));
					dtbl.Columns.Add(m_Privilegename, typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("TASK_NAME", typeof(String));
					dtbl.Columns.Add("TASK_ID", typeof(decimal));
					dtbl.Columns.Add("EXECUTION_ID", typeof(decimal));
					dtbl.Columns.Add("LAST_MODIFIED", typeof(DateTime));
					dtbl.Columns.Add("STATUS", typeof(String));
					break;
				// Snapshots have no OWNER column; SNAP_ID with DB_ID and DB_INSTANCE identifies
				// one.
				case OracleDDEXObjectTypes.OraDDEX_AWRSnapshot:
					dtbl.Columns.Add(m_Privilegename, typeof(String));
					dtbl.Columns.Add("IsRefreshedFromDB", typeof(bool));
					dtbl.Columns.Add("SNAP_ID", typeof(Decimal));
					dtbl.Columns.Add("DB_ID", typeof(Decimal));
					dtbl.Columns.Add("DB_INSTANCE", typeof(Decimal));
					dtbl.Columns.Add("BEGIN_INTERVAL_TIME", typeof(DateTime));
					dtbl.Columns.Add("END_INTERVAL_TIME", typeof(DateTime));
					dtbl.Columns.Add("SNAP_LEVEL", typeof(String));
					break;
			}
			// Adding RowNum after the switch keeps it the last column for every kind, including
			// kinds that matched no case.
			AddRowNumColumn(dtbl);
			// Case-sensitive comparison makes Select, sorting and lookups on this table treat
			// names differing only in case as different, which database object names can require.
			dtbl.CaseSensitive = true;
			return dtbl;
		}
		
		/// <summary>
		/// Appends one row describing tbl to dtbl, which must carry every column written here, as a
		/// table built for OraDDEX_Table does; a table from the other table kinds lacks some of
		/// them, and the DataRow indexer then throws for the missing name.
		/// </summary>
		internal void FillTableDtbl(DataTable dtbl, TableBase tbl, bool refresh)
		{
			// The row is added to the table before its fields are set, so RowNum is given by the
			// auto-increment column and the later assignments change the row already in the table.
			DataRow dr = dtbl.NewRow();
			dtbl.Rows.Add(dr);
			dr["OWNER"] = tbl.OwnerSchemaName;
			dr["TABLE_NAME"] = tbl.Name;
			// refresh is stored as given, telling consumers whether this row came from a fresh
			// read of the database.
			dr["IsRefreshedFromDB"] = refresh;
			// A Type outside these three leaves TABLE_KIND at its default DBNull.
			switch(tbl.Type)
			{
				case Type.ObjectType:
					dr["TABLE_KIND"] = "OBJECT";
					break;
				case Type.RelationalType:
					dr["TABLE_KIND"] = "RELATIONAL";
					break;
				case Type.XMLType:
					dr["TABLE_KIND"] = "XML";
					break;
			}
			dr["TABLESPACE_NAME"] = tbl.TableSpace;
			// Object tables get their type name and type owner, and TYPE_KIND is set to the name
			// of the USERDEFINEDTYPE enum member.
			if(tbl is ObjectTable)
			{
				ObjectTable temp1 = tbl as ObjectTable;
				dr["TABLE_TYPE"] = temp1.ObjectType;
				dr["TABLE_TYPE_OWNER"] = temp1.DataTypeOwner;
				dr["TYPE_KIND"] = DataBaseType.USERDEFINEDTYPE.ToString();
			}
			else
			{
				dr["TABLE_TYPE"] = System.DBNull.Value;
				dr["TABLE_TYPE_OWNER"] = System.DBNull.Value;
				dr["TYPE_KIND"] = System.DBNull.Value;
			}
			// XML tables fill the schema and root element; any other table gets DBNull in both
			// columns.
			if(tbl is XMLTable)
			{
				XMLTable temp2 = tbl as XMLTable;
				// The key keeps its trailing space to match the column created in
				// GetDataTableTemplate.
				dr["XMLSCHEMA "] = temp2.XMLSchema;
				dr["ELEMENT_NAME"] = temp2.XMLRootElement;
			}
			else
			{
				dr["XMLSCHEMA "] = System.DBNull.Value;
				dr["ELEMENT_NAME"] =  System.DBNull.Value;
			}
		}
		
	}

}

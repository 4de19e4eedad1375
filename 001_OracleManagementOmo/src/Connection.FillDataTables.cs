/*
 * Copies metadata from in-memory models of database objects into rows of DataTables that the
 * caller supplies. The models cover tables, views, columns, constraints, procedures, packages,
 * synonyms, sequences, XML schemas, object and collection types, assemblies and parameters. Each
 * Fill method appends exactly one row, using one of two styles. One style passes a positional
 * object array to Rows.Add, which relies on the table's column order matching the array. The other
 * calls NewRow, adds the row, then assigns named columns, which relies on those column names
 * existing. Debug flags are reported only when the connection's DBVersion is newer than Ora8i;
 * otherwise they are false.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlTypes;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using ArrayList = System.Collections.ArrayList;


namespace Oracle.Management.Omo
{
	/// <summary>
	/// Main class of Managed Data Object API (MDO API)
	/// This class has methods to load metadata of the database objects
	/// </summary>
	public partial class Connection : OmoObject
	{
		/// <summary>
		/// Positional add: the array order must match the table's first three columns (owner, name,
		/// tablespace); an array with more values than the table has columns makes Rows.Add throw.
		/// </summary>
		internal void FillRelTableDtbl (DataTable dtbl, RelationalTable tbl)
		{
			DataRowCollection rows = dtbl.Rows;
			rows.Add (new object[] {tbl.OwnerSchemaName, tbl.Name, tbl.TableSpace});
		}

		internal void FillObjectTableDtbl (DataTable dtbl, ObjectTable tbl)
		{
			DataRow row = dtbl.NewRow();
			// The row is attached before its columns are set, so every assignment below writes
			// into a row already in the table.
			dtbl.Rows.Add (row);

			row["OWNER"] = tbl.OwnerSchemaName;
			row["TABLE_NAME"] = tbl.Name;
			row["TABLESPACE_NAME"] = tbl.TableSpace;

			row["TABLE_TYPE"] = tbl.ObjectType;
			row["TABLE_TYPE_OWNER"] = tbl.DataTypeOwner;
			// An object table is typed by a user-defined type, so TYPE_KIND is always that enum's
			// name here.
			row["TYPE_KIND"] = DataBaseType.USERDEFINEDTYPE.ToString();
		}

		internal void FillXMLTableDtbl (DataTable dtbl, XMLTable tbl)
		{
			DataRowCollection rows = dtbl.Rows;
			rows.Add (new object[] {tbl.OwnerSchemaName, tbl.Name, tbl.TableSpace, 
			tbl.XMLSchema, tbl.XMLRootElement});
		}

		internal void FillColumnDtbl (DataTable dtbl, Column col, OracleDDEXObjectTypes type, bool refresh)
		{
			// Describes one column of a table or view, with its type, length, nullability, default
			// value and XML details.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["OWNER"] = col.OwnerSchemaName;
			row["TABLE_NAME"] = col.Parent.Name;
			row["COLUMN_NAME"] = col.Name;
			row["IsRefreshedFromDB"] = refresh;
			      
			//Identify XML Column
			row["COLUMN_KIND"] = 
				string.IsNullOrEmpty(col.XMLSchema) ? "DATA" : 
				col.Parent is TableBase ? "XML_TABLE" : "XML_VIEW";

			// REF and user-defined types report their own type name and owning schema; built-in
			// types take a name from Utils.GetDatabaseType and have no owner.
			if (col.DataType.OracleType == DataBaseType.REF || 
				col.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
			{
				row["DATA_TYPE"] = col.DataType.UserDefinedType;
				row["DATA_TYPE_OWNER"] = col.DataType.TypeSchema;
			}
			else
			{
				row["DATA_TYPE"] = Utils.GetDatabaseType (col.DataType.OracleType);
				row["DATA_TYPE_OWNER"] = System.DBNull.Value;
			}

			// TYPE_KIND and DATA_TYPE_MOD are set independently, so a REF column gets
			// DATA_TYPE_MOD "REF" and a null TYPE_KIND, while a user-defined column gets the
			// reverse.
			if ( col.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
				row["TYPE_KIND"] = DataBaseType.USERDEFINEDTYPE.ToString();
			else 
				row["TYPE_KIND"] = System.DBNull.Value;

			if ( col.DataType.OracleType == DataBaseType.REF)
				row["DATA_TYPE_MOD"] = "REF";
			else 
				row["DATA_TYPE_MOD"] = System.DBNull.Value;

			row["DATA_LENGTH"] = col.DataType.Size;
			row["DATA_PRECISION"] = col.DataType.Precision;
			row["DATA_SCALE"] = col.DataType.Scale;
			row["NULLABLE"] = (col.IsNullable == true) ? "Y" : "N";
			row["COLUMN_ID"] = col.Ordinal;

			// A missing default becomes DBNull so that the column reads as database null rather
			// than a .NET null.
			if (col.DefaultValue != null)
			{
				row["DATA_DEFAULT"] = col.DefaultValue;
			}
			else
			{
				row["DATA_DEFAULT"] = System.DBNull.Value;
			}
			// XML_SCHEMA is written only when non-null and otherwise keeps the value NewRow gave
			// it; an empty string is stored as-is, while COLUMN_KIND above treats it as DATA.
			if (col.XMLSchema != null)
				row["XML_SCHEMA"] = col.XMLSchema;


			// Unlike XML_SCHEMA, both null and empty owner and element values map to DBNull.
			if (string.IsNullOrEmpty(col.XMLSchemaOwner))
				row["SCHEMA_OWNER"] = System.DBNull.Value;

			else
				row["SCHEMA_OWNER"] = col.XMLSchemaOwner;

			
			if (string.IsNullOrEmpty(col.XMLRootElement))
				row["ELEMENT_NAME"] = System.DBNull.Value;
			else
				row["ELEMENT_NAME"] = col.XMLRootElement;
		}

		internal void FillViewDtbl (DataTable dtbl, ViewBase view, bool refresh)
		{

			// Builds the general view row that carries a VIEW_KIND column plus the object-view and
			// XML-view columns, which are null for other kinds.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["OWNER"] = view.OwnerSchemaName;
			row["VIEW_NAME"] = view.Name;

			row["IsRefreshedFromDB"] = refresh;

			// Any Type value other than the three listed leaves VIEW_KIND unassigned, at the
			// column's default.
			switch (view.Type)
			{
				case Type.ObjectType:
					row["VIEW_KIND"] = "OBJECT";
					break;
				case Type.RelationalType:
					row["VIEW_KIND"] = "RELATIONAL";
					break;
				case Type.XMLType:
					row["VIEW_KIND"] = "XML";
					break;

				default:
					break;
			}

			// A view that is not read-only is reported as "CHECK OPTION"; no third value is
			// produced.
			row["CONSTRAINT_TYPE"] = ( view.ReadOnly == true) ? "READ ONLY" : "CHECK OPTION";
			row["STATUS"] = Utils.GetObjectStatus (view.Status);
			// Only ObjectView instances fill the supertype and view-type columns; an empty
			// SuperView becomes DBNull.
			if (view is ObjectView)
			{
				ObjectView vw = view as ObjectView;
				if (string.IsNullOrEmpty(vw.SuperView))
					row["SUPERVIEW_NAME"] = System.DBNull.Value;
				else
					row["SUPERVIEW_NAME"] = vw.SuperView;

				row["VIEW_TYPE"] = vw.ViewType;
				row["VIEW_TYPE_OWNER"] = vw.ViewTypeOwner;
				row["TYPE_KIND"] = DataBaseType.USERDEFINEDTYPE.ToString();
			}
			else
			{
				row["SUPERVIEW_NAME"] = System.DBNull.Value;
				row["VIEW_TYPE"] = System.DBNull.Value;
				row["VIEW_TYPE_OWNER"] = System.DBNull.Value;
				row["TYPE_KIND"] = System.DBNull.Value;
			}
			// The XML columns are copied from the XMLView without any null or empty check, unlike
			// the other branches, which write DBNull.
			if (view is XMLView)
			{
				XMLView vw = view as XMLView;
				row["XML_SCHEMA"] = vw.XmlSchema;
				row["SCHEMA_OWNER"] = vw.XmlSchemaOwner;
				row["ELEMENT_NAME"] = vw.XmlRootElement;
			}
			else 
			{
				row["XML_SCHEMA"] = System.DBNull.Value;
				row["SCHEMA_OWNER"] = System.DBNull.Value;
				row["ELEMENT_NAME"] = System.DBNull.Value;
			}
		}

		internal void FillRelViewDtbl(DataTable dtbl, RelationalView view)
		{
			// Positional layout: owner, name, constraint type, status.
			DataRowCollection rows = dtbl.Rows;
			rows.Add (new object[] {view.OwnerSchemaName, view.Name,
									   (view.ReadOnly == true) ? "READ ONLY" : "CHECK OPTION",
									   Utils.GetObjectStatus (view.Status)}); 
		}

		internal void FillObjectViewDtbl (DataTable dtbl, ObjectView view)
		{
			// Fills the same object-view columns as the ObjectView branch of FillViewDtbl, but
			// without refresh or VIEW_KIND.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["OWNER"] = view.OwnerSchemaName;
			row["VIEW_NAME"] = view.Name;
			row["CONSTRAINT_TYPE"] = (view.ReadOnly == true) ? "READ ONLY" : "CHECK OPTION";
			row["STATUS"] = Utils.GetObjectStatus (view.Status);

			if (string.IsNullOrEmpty(view.SuperView))
				row["SUPERVIEW_NAME"] = System.DBNull.Value;
			else
				row["SUPERVIEW_NAME"] = view.SuperView;

			row["VIEW_TYPE"] = view.ViewType;
			row["VIEW_TYPE_OWNER"] = view.ViewTypeOwner;
			row["TYPE_KIND"] = DataBaseType.USERDEFINEDTYPE.ToString();

		}

		internal void FillXMLViewDtbl(DataTable dtbl, XMLView view)
			{
				// Positional layout of seven values: owner, name, constraint type, status, XML
				// schema, schema owner and root element.
				DataRowCollection rows = dtbl.Rows;
				rows.Add (new object[] {view.OwnerSchemaName, view.Name, (view.ReadOnly == true) ? "READ ONLY" : "CHECK OPTION",
									   Utils.GetObjectStatus (view.Status), 
									   view != null ? view.XmlSchema : string.Empty,
									   view != null ? view.XmlSchemaOwner : string.Empty,
									   view != null ? view.XmlRootElement : string.Empty});
		}

		internal void FillConstraintDtbl (DataTable dtbl, ConstraintBase constraint, bool refresh)
		{
			// Positional layout of thirteen values. Columns specific to one subtype hold empty
			// strings, not DBNull, when the constraint is not that subtype. For example, a
			// CheckConstraint carries its condition in the eighth position and empty strings in
			// the four foreign-key positions.
			DataRowCollection rows = dtbl.Rows;
			rows.Add (new object[] {constraint.OwnerSchemaName, constraint.Name, 
                    refresh, constraint.Type.ToString(),
                    constraint.Parent.OwnerSchemaName, 
                    constraint.Parent.Name,
                    ( constraint.Enabled == true) ? "ENABLED" : "DISABLED",
                    constraint as CheckConstraint != null ? (constraint as CheckConstraint).CheckCondition : string.Empty,
                    constraint as ForeignKeyConstraint != null ? (constraint as ForeignKeyConstraint).ReferencedSchema : string.Empty,
                    constraint as ForeignKeyConstraint != null ? (constraint as ForeignKeyConstraint).ReferencedTable : string.Empty,
                    constraint as ForeignKeyConstraint != null ? (constraint as ForeignKeyConstraint).ReferencedKey : string.Empty,
                    constraint as ForeignKeyConstraint != null ? (constraint as ForeignKeyConstraint).OnDelete.ToString() : string.Empty,
					(constraint.Validated == true) ? "VALIDATED" : "NOT VALIDATED"});
		}

		internal void FillFuncProcDtbl(DataTable dtbl, FunctionProcedureBase funcproc, bool refresh)
		{
			DataRowCollection rows = dtbl.Rows;
			// The debug flag depends on the server version: on Ora8i or older it is false whatever
			// IsCompiledWithDebug holds.
			rows.Add (new object[] {funcproc.OwnerSchemaName, funcproc.Name, refresh, 
                    Utils.GetObjectStatus (funcproc.Status), 
                    funcproc.m_conn.DBVersion > DatabaseVersion.Ora8i ? funcproc.IsCompiledWithDebug : false,
					funcproc.CreateDateTime, funcproc.ModifyDateTime});
		}
		internal void FillPkgFuncProcDtbl(DataTable dtbl,
										  PackageMethod pkgfuncproc,
										  bool          forPackageMethod,
										  bool          donotFillDebugFlag,
										  bool          refresh)
		{
			// QUALIFIED_NAME is "package#overload#method"; for example, package P, overload 2 and
			// method F give "P#2#F".
			StringBuilder attname = new StringBuilder();
			attname.Append(pkgfuncproc.Parent.Name).Append("#").Append(pkgfuncproc.OverLoadNumber).Append("#").Append(pkgfuncproc.Name);

			Package pkg = pkgfuncproc.Parent as Package;

			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);
			row["IsRefreshedFromDB"] = refresh;
			row["OWNER"] = pkgfuncproc.OwnerSchemaName;
			row["OBJECT_NAME"] = pkgfuncproc.Name;
			row["PACKAGE_NAME"] = pkgfuncproc.Parent.Name;
			row["OVERLOAD"] = pkgfuncproc.OverLoadNumber;
			row["QUALIFIED_NAME"] = attname.ToString();

			// Status, debug flag and timestamps come from the parent package, not from the method
			// itself.
			row["STATUS"] = Utils.GetObjectStatus (pkg.Status);
			bool blValue = false;
			// When donotFillDebugFlag is set, PLSQL_DEBUG is false. Otherwise it is true only on
			// servers newer than Ora8i whose package body exists and was compiled with debug.
			if (!donotFillDebugFlag)
			{
				blValue = pkgfuncproc.m_conn.DBVersion > DatabaseVersion.Ora8i ? pkg.Body != null && pkg.Body.IsCompiledWithDebug : false;
			}
			row["PLSQL_DEBUG"] = blValue;
			// The column name for the creation time is held in the m_Schemacreated field rather
			// than written as a literal.
			row[m_Schemacreated] = pkg.CreateDateTime;
			row["LAST_DDL_TIME"] = pkg.ModifyDateTime;

			

			// IS_PROCEDURE is written only for package-method tables and otherwise stays at its
			// default.
			if (forPackageMethod)
			{
				row["IS_PROCEDURE"] = (pkgfuncproc.MethodType == MethodType.Procedure
													 ? true : false);
			}
		}


		internal void FillPkgDtbl(DataTable dtbl, SourceTypeBase pkg, bool refresh)
		{

			DataRowCollection rows = dtbl.Rows;
			// Positional layout: owner, name, refresh, status, debug flag, created and
			// last-modified times.
			rows.Add (new object[] {pkg.OwnerSchemaName, pkg.Name, 
                    refresh,                    
                    Utils.GetObjectStatus (pkg.Status),
                    pkg.m_conn.DBVersion > DatabaseVersion.Ora8i ? pkg.IsCompiledWithDebug : false,
                    pkg.CreateDateTime, 
                    pkg.ModifyDateTime});
		}

		internal void FillSynDtbl(DataTable dtbl, Synonym syn, bool refresh)
		{
			DataRowCollection rows = dtbl.Rows;
			// Positional layout: owner, name, refresh, then the target object's owner, name and
			// type, and the database link.
			rows.Add (new object[] {syn.OwnerSchemaName, syn.Name, 
									   refresh, syn.ObjectOwner, syn.ObjectName, syn.ObjectType, syn.DBLink});
		}

		internal void FillSeqDtbl(DataTable dtbl, Sequence seq, bool refresh)
		{
			DataRowCollection rows = dtbl.Rows;
			// Positional layout of eleven values; Recycle and Order become "Y" or "N", and the
			// status goes last.
			rows.Add (new object[] {seq.OwnerSchemaName, seq.Name, refresh, seq.MinimumValue, 
									   seq.MaximumValue, seq.Interval , seq.Recycle == true ? "Y" : "N", 
									   seq.Order == true ? "Y" : "N" , seq.CacheSize , seq.StartWith , 
									   Utils.GetObjectStatus (seq.Status)});
		}

		internal void FillXMLSchemaDtbl(DataTable dtbl, XMLSchema xmlSch, bool refresh)
		{
			DataRowCollection rows = dtbl.Rows;
			// IsLocal maps to "LOCAL" or "GLOBAL"; both the plain URL and the fully qualified URL
			// are stored.
			rows.Add (new object[] {xmlSch.OwnerSchemaName, xmlSch.Name, refresh, xmlSch.URL, 
                    xmlSch.IsLocal == true ? "LOCAL" : "GLOBAL", 
                    xmlSch.FullQualifiedURL});
		}

		internal void FillObjectTypeDtbl(DataTable dtbl, ObjectType objType, bool refresh)
		{

			// Object types share the type table with collection types, so every collection-only
			// column is explicitly set to DBNull.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["OWNER"] = objType.OwnerSchemaName;
			row["TYPE_NAME"] = objType.Name;

			row["IsRefreshedFromDB"] = refresh;

			row["TYPECODE"] = "OBJECT";
			row["ATTRIBUTES"] = objType.NumberOfAttributes;
			row["METHODS"] = objType.NumberOfMethods;
			row["PREDEFINED"] = (objType.IsPreDefined == true) ? "YES" : "NO";
			row["INCOMPLETE"] = (objType.IsInComplete == true) ? "YES" : "NO";
			row["FINAL"] = (objType.IsFinal == true) ? "YES" : "NO";
			row["INSTANTIABLE"] = (objType.IsInstantiable == true) ? "YES" : "NO";

			// TYPE_KIND is set only when a supertype exists, and then describes the supertype; a
			// root type gets DBNull for all three supertype columns.
			if (string.IsNullOrEmpty(objType.SuperTypeName))
			{
				row["SUPERTYPE_NAME"] = System.DBNull.Value;
				row["TYPE_KIND"] = System.DBNull.Value;
				row["SUPERTYPE_OWNER"] = System.DBNull.Value;
			}
			else
			{
				row["SUPERTYPE_NAME"] = objType.SuperTypeName;
				row["TYPE_KIND"] = DataBaseType.USERDEFINEDTYPE.ToString();
				row["SUPERTYPE_OWNER"] = objType.SuperTypeSchema;
			}
			row["LOCAL_ATTRIBUTES"] = objType.NumberOfLocalAttributes;
			row["LOCAL_METHODS"] = objType.NumberOfLocalMethods;
			row["COLL_UPPER_BOUND"] = System.DBNull.Value; // not set for object types
			row["ELEM_TYPE_MOD"] = System.DBNull.Value;
			row["ELEM_TYPE_OWNER"] = System.DBNull.Value;
			row["ELEM_TYPE_NAME"] = System.DBNull.Value;
			row["ELEM_TYPE_LENGTH"] = System.DBNull.Value;
			row["ELEM_TYPE_PRECISION"] = System.DBNull.Value;
			row["ELEM_TYPE_SCALE"] = System.DBNull.Value;
			row["ELEM_CHARACTER_SET_NAME"] = System.DBNull.Value;

			row[m_Schemacreated] = objType.CreateDateTime;
			row["LAST_DDL_TIME"] = objType.ModifyDateTime;
			row["PLSQL_DEBUG"] = (objType.m_conn.DBVersion > DatabaseVersion.Ora8i ? objType.IsCompiledWithDebug : false);
			row["STATUS"] = Utils.GetObjectStatus (objType.Status);
		}


		internal void FillObjectAttrDtbl(DataTable dtbl, ObjectAttribute objAttr, bool refresh)
		{

            // Describes one attribute of an object type, with its type, size, ordinal and
            // inheritance flag.
            DataRow row = dtbl.NewRow();
            dtbl.Rows.Add(row);

            row["OWNER"] = objAttr.OwnerSchemaName;
            row["TYPE_NAME"] = objAttr.Parent.Name;
            row["ATTR_NAME"] = objAttr.Name;

            row["IsRefreshedFromDB"] = refresh;

			if (objAttr.DataType.OracleType == DataBaseType.REF)
                row["ATTR_TYPE_MOD"] = "REF";
            else
                row["ATTR_TYPE_MOD"] = System.DBNull.Value;

			// The owner is taken from TypeSchema whenever it is non-empty, whatever the
			// attribute's type kind; FillColumnDtbl instead sets the owner only for REF and
			// user-defined types.
			if (!string.IsNullOrEmpty(objAttr.DataType.TypeSchema))
                row["ATTR_TYPE_OWNER"] = objAttr.DataType.TypeSchema;
			else
                row["ATTR_TYPE_OWNER"] = System.DBNull.Value;

			// REF and user-defined attributes report their type name; built-in ones take a name
			// from Utils.GetDatabaseType.
			if (objAttr.DataType.OracleType == DataBaseType.USERDEFINEDTYPE ||
				objAttr.DataType.OracleType == DataBaseType.REF)
				row["ATTR_TYPE_NAME"] = objAttr.DataType.UserDefinedType;
			else
                row["ATTR_TYPE_NAME"] = Utils.GetDatabaseType(objAttr.DataType.OracleType);

			if ( objAttr.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
				row["TYPE_KIND"] = DataBaseType.USERDEFINEDTYPE.ToString();
			else 
				row["TYPE_KIND"] = System.DBNull.Value;

			row["LENGTH"] = objAttr.DataType.Size;
			row["PRECISION"] = objAttr.DataType.Precision;
			row["SCALE"] = objAttr.DataType.Scale;
			// The character set is copied as-is, with no DBNull mapping, unlike
			// FillCollectionTypeDtbl.
			row["CHARACTER_SET_NAME"] = objAttr.DataType.CharacterSet;

            row["ATTR_NO"] = objAttr.Ordinal;
            row["INHERITED"] = (objAttr.IsInherited == true) ? "YES" : "NO";

        }


		internal void FillObjectMethodDtbl(DataTable dtbl, ObjectMethod objMthd, bool refresh)
		{
			DataRowCollection rows = dtbl.Rows;
			// Positional layout: the function flag is the integer 1 or 0, and the debug flag and
			// status are read from the parent ObjectType rather than from the method.
			rows.Add (new object[] {objMthd.OwnerSchemaName, objMthd.Parent.Name, objMthd.Name, refresh,
                    objMthd.MethodNumber, objMthd.MethodType.ToString(), objMthd.ParameterNumber,
                    (objMthd.MethodType == MethodType.Function) ? 1 : 0,
                    (objMthd.IsFinal == true) ? "YES" : "NO",
                    (objMthd.IsInstantiable == true) ? "YES" : "NO",
                    (objMthd.IsOverRiden == true) ? "YES" : "NO",
                    (objMthd.m_currAttributes.m_isInherited == true) ? "YES" : "NO",
                    (objMthd.m_conn.DBVersion > DatabaseVersion.Ora8i) ? (objMthd.Parent as ObjectType).IsCompiledWithDebug : false,
                    Utils.GetObjectStatus((objMthd.Parent as ObjectType).Status)});
		}

		internal void FillAssemblyDtbl(DataTable dtbl, Assembly assembly, bool refresh)
		{
			DataRowCollection rows = dtbl.Rows;
			// Positional layout: owner, name, refresh, assembly path and status.
			rows.Add (new object[] {assembly.OwnerSchemaName,
									   assembly.Name,
									   refresh,
									   assembly.AssemblyPath,
									   Utils.GetObjectStatus(assembly.Status)});
		}

		internal void FillObjectTypeBodyDtbl(DataTable dtbl, ObjectTypeBody objTypeBody, bool refresh)
		{
			// The type body row holds no type details, only status, debug flag and timestamps.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["IsRefreshedFromDB"] = refresh;
			row["OWNER"] = objTypeBody.OwnerSchemaName;
			row["OBJECT_NAME"] = objTypeBody.Name;
			row["STATUS"] = Utils.GetObjectStatus (objTypeBody.Status);
			row["PLSQL_DEBUG"] = (objTypeBody.m_conn.DBVersion > DatabaseVersion.Ora8i ? objTypeBody.IsCompiledWithDebug : false);
			row[m_Schemacreated] = objTypeBody.CreateDateTime;
			row["LAST_DDL_TIME"] = objTypeBody.ModifyDateTime;			
		}


		internal void FillCollectionTypeDtbl(DataTable dtbl, CollectionType collType, bool refresh)
		{

			// Collection types use the same table as object types, so every column specific to
			// object types is set to DBNull.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["OWNER"] = collType.OwnerSchemaName;
			row["TYPE_NAME"] = collType.Name;

			row["IsRefreshedFromDB"] = refresh;

			row["TYPECODE"] = collType.CollectionsType.ToString();
			row["ATTRIBUTES"] = System.DBNull.Value;
			row["METHODS"] = System.DBNull.Value;
			row["PREDEFINED"] = System.DBNull.Value;
			row["INCOMPLETE"] = System.DBNull.Value;
			row["FINAL"] = System.DBNull.Value;
			row["INSTANTIABLE"] = System.DBNull.Value;
			row["SUPERTYPE_OWNER"] = System.DBNull.Value;
			row["SUPERTYPE_NAME"] = System.DBNull.Value;
			row["LOCAL_ATTRIBUTES"] = System.DBNull.Value;
			row["LOCAL_METHODS"] = System.DBNull.Value;

			// TYPE_KIND, ELEM_TYPE_MOD and the owner and name of the element all depend on the
			// element's type, not on the collection itself.
			if (collType.ElementType.OracleType == DataBaseType.USERDEFINEDTYPE)
				row["TYPE_KIND"] = DataBaseType.USERDEFINEDTYPE.ToString();
			else 
				row["TYPE_KIND"] = System.DBNull.Value;

			row["COLL_UPPER_BOUND"] = collType.VArrayBound;
			
			if (collType.ElementType.OracleType == DataBaseType.REF)
				row["ELEM_TYPE_MOD"] = "REF";
			else 
				row["ELEM_TYPE_MOD"] = System.DBNull.Value;

			// A REF or user-defined element reports its schema and type name; a built-in element
			// has no owner and takes a name from Utils.GetDatabaseType.
			if ((collType.ElementType.OracleType == DataBaseType.REF) ||
				(collType.ElementType.OracleType == DataBaseType.USERDEFINEDTYPE))
			{
				row["ELEM_TYPE_OWNER"] = collType.ElementType.TypeSchema;
				row["ELEM_TYPE_NAME"] = collType.ElementType.UserDefinedType;
			}
			else
			{
				row["ELEM_TYPE_OWNER"] = System.DBNull.Value;
				row["ELEM_TYPE_NAME"] = Utils.GetDatabaseType (collType.ElementType.OracleType);
			}
	
			row["ELEM_TYPE_LENGTH"] = collType.ElementType.Size;
			row["ELEM_TYPE_PRECISION"] = collType.ElementType.Precision;
			row["ELEM_TYPE_SCALE"] = collType.ElementType.Scale;
			// An empty or null character set is stored as DBNull.
			if(string.IsNullOrEmpty(collType.ElementType.CharacterSet))
				row["ELEM_CHARACTER_SET_NAME"] = System.DBNull.Value;
			else
				row["ELEM_CHARACTER_SET_NAME"] = collType.ElementType.CharacterSet;

			row[m_Schemacreated] = collType.CreateDateTime;
			row["LAST_DDL_TIME"] = collType.ModifyDateTime;
			row["PLSQL_DEBUG"] = (collType.m_conn.DBVersion > DatabaseVersion.Ora8i ? collType.IsCompiledWithDebug : false);
			row["STATUS"] = Utils.GetObjectStatus (collType.Status);
		}
		#region procedures and Funciton Parameters

		/// <summary>
		/// Fill packages related parameter details on a data table
		/// </summary>

		private void FillParameterDetailsProcFuncPkgMethodDtbl (DataTable dtbl, 
			Parameter param, OmoObject parentOfParam, bool refresh)
		{

			// Describes one argument of a standalone procedure or function, or of a package
			// method; the package columns are filled only in the package case.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["OWNER"] = parentOfParam.OwnerSchemaName;
			row["OBJECT_NAME"] = parentOfParam.Name;
			
			row["IsRefreshedFromDB"] = refresh;

			if (parentOfParam is PackageMethod)	// column is a package procedure column for member procedure or function column in pkg
			{
				row["PACKAGE_NAME"] = parentOfParam.Parent.Name;
                uint overloadValue;
				// A null or empty Overload string becomes 0. Otherwise uint.Parse must succeed: a
				// non-numeric or negative string throws FormatException or OverflowException. For
				// example, "3" gives OVERLOAD 3 and QUALIFIED_NAME "PKG#3#PROC".
				string overLoadValue = (parentOfParam as PackageMethod).Overload;
				if (overLoadValue == null || overLoadValue.Length == 0)
				{
					overloadValue = 0;
				}
				else
				{
					overloadValue = uint.Parse(overLoadValue);
				}
				row["OVERLOAD"] = overloadValue;
				StringBuilder attname = new StringBuilder();
				attname.Append(parentOfParam.Parent.Name).Append("#").Append(overloadValue).Append("#").Append(parentOfParam.Name);
				row["QUALIFIED_NAME"] = attname.ToString();

			}
			row["ARGUMENT_NAME"] = param.Name;
			row["POSITION"] = param.Ordinal;
			// The type name comes from Utils.GetPLSQLType, while owner, type name and subname are
			// copied for every argument, whatever its type.
			row["DATA_TYPE"] = Utils.GetPLSQLType(param.DataType.PLSQLType);
			row["DATA_LENGTH"] = param.DataType.Size;
			row["DATA_PRECISION"] = param.DataType.Precision;
			row["DATA_SCALE"] = param.DataType.Scale;
			row["IN_OUT"] = GetParamDirInString(param.Direction);
			row["TYPE_OWNER"] = param.DataType.TypeSchema;
			row["TYPE_NAME"] = param.DataType.UserDefinedType;

			row["TYPE_SUBNAME"] = param.DataType.UDTPackageName;

			// TYPE_KIND is set only for user-defined types that are not declared inside a package,
			// which means their UDTPackageName is empty.
			if (param.DataType.PLSQLType == PLSQLType.USERDEFINEDTYPE && string.IsNullOrEmpty(param.DataType.UDTPackageName))
				row["TYPE_KIND"] = PLSQLType.USERDEFINEDTYPE.ToString();
			else
				row["TYPE_KIND"] = System.DBNull.Value;
		}

		private void FillColumnDetailsProcFuncPkgMethodDtbl(DataTable dtbl, 
															System.Data.DataRow column,
														    string parentSchema, 
														    string parentName,
															string parentPackage,
															bool refresh)
		{
			// Copies one result column, given as a DataRow of column metadata, into a row
			// describing that column under its owning procedure or function.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["OWNER"] = parentSchema;
			row["OBJECT_NAME"] = parentName;
			row["IsRefreshedFromDB"] = refresh;

			// A non-empty package name always records overload 0, so QUALIFIED_NAME reads
			// "PKG#0#NAME".
			if (parentPackage != null && parentPackage.Length > 0)
			{
				row["PACKAGE_NAME"]    = parentPackage;
				row["OVERLOAD"]        = 0;
				StringBuilder attname = new StringBuilder();
				attname.Append(parentPackage).Append("#").Append("0").Append("#").Append(parentName);
				row["QUALIFIED_NAME"] = attname.ToString();
			}

			row["COLUMN_NAME"        ] = column["ColumnName"];
			// ColumnOrdinal is zero-based and POSITION is one-based: ordinal 0 becomes position 1.
			// The unboxing cast needs the stored value to be an Int32, or it throws
			// InvalidCastException.
			row["POSITION"           ] = (int)(column["ColumnOrdinal"]) + 1;
			row["USER_DATA_TYPE"     ] = column["UdtTypeName"];
			row["NATIVE_DATA_TYPE"   ] = column["NativeDataType"];
			row["PROVIDER_DATA_TYPE" ] = column["ProviderType"];
			row["PROVIDER_DB_TYPE"   ] = column["ProviderDBType"];
			row["FRAMEWORK_DATA_TYPE"] = column["DataType"];
			row["LENGTH"             ] = column["ColumnSize"];
			row["PRECISION"          ] = column["NumericPrecision"];
			row["SCALE"              ] = column["NumericScale"];
			row["NULLABLE"           ] = column["AllowDBNull"];
		}
		#endregion

		private void FillObjectMethodParamDtbl(DataTable dtbl, Parameter param, ObjectMethod objMeth, bool refresh)
		{
			// Describes one parameter of an object type's method, keyed by type name, method name
			// and method number.
			DataRow row = dtbl.NewRow();
			dtbl.Rows.Add (row);

			row["IsRefreshedFromDB"] = refresh;
			row["OWNER"] = objMeth.OwnerSchemaName;
			row["TYPE_NAME"] = objMeth.Parent.Name;
			row["METHOD_NAME"] = objMeth.Name;
			row["METHOD_NO"] = objMeth.MethodNumber;
			row["PARAM_NAME"] = param.Name;
			row["PARAM_NO"] = param.Ordinal;
			row["PARAM_MODE"] = GetParamDirInString(param.Direction);

			// Only REF parameters get PARAM_TYPE_MOD "REF"; other types get DBNull.
			if (param.DataType.PLSQLType == PLSQLType.REF)
				row["PARAM_TYPE_MOD"] = "REF";
			else
                row["PARAM_TYPE_MOD"] = System.DBNull.Value;

			// REF and user-defined parameters report their schema and type name; built-in types
			// take a name from Utils.GetPLSQLType and have no owner.
			if ((param.DataType.PLSQLType == PLSQLType.REF) ||
                (param.DataType.PLSQLType == PLSQLType.USERDEFINEDTYPE))
			{
				row["PARAM_TYPE_OWNER"] = param.DataType.TypeSchema;
				row["PARAM_TYPE_NAME"] = param.DataType.UserDefinedType;
			}
			else
			{
				row["PARAM_TYPE_OWNER"] = System.DBNull.Value;
				row["PARAM_TYPE_NAME"] = Utils.GetPLSQLType(param.DataType.PLSQLType);
			}

			// An empty or null character set becomes DBNull.
			if(string.IsNullOrEmpty(param.DataType.CharacterSet))
				row["CHARACTER_SET_NAME"] = System.DBNull.Value;
			else
				row["CHARACTER_SET_NAME"] = param.DataType.CharacterSet;

			row["PARAM_LENGTH"] = param.DataType.Size;
			row["PARAM_PRECISION"] = param.DataType.Precision;
			row["PARAM_SCALE"] = param.DataType.Scale;

			// TYPE_KIND is set for every user-defined parameter, with no check on the package name
			// as in FillParameterDetailsProcFuncPkgMethodDtbl.
			if (param.DataType.PLSQLType == PLSQLType.USERDEFINEDTYPE)
				row["TYPE_KIND"] = PLSQLType.USERDEFINEDTYPE.ToString();
			else
				row["TYPE_KIND"] = System.DBNull.Value;

		}
	}
}

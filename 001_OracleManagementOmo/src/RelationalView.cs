/*
 * Loads a relational view's columns from Oracle's ALL_TAB_COLUMNS, and on refresh also its
 * ALL_OBJECTS metadata and ALL_CONSTRAINTS constraint types. It picks one of four queries by the
 * refresh flag and by whether the database is newer than Ora8i. Existing columns are first marked
 * Dropped, then every row goes through FillViewColumnData, and afterwards columns still marked
 * Dropped are removed. If no rows come back, the view is handled as deleted in the backend.
 */
using System;
using System.Data;
using System.Collections;
using Oracle.DataAccess.Client; 

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Summary description for View.
	/// </summary>
	public class RelationalView : ViewBase 
	{

		#region Constructors
		/// <summary>
		/// Creates a View object for a specific schema.
		/// </summary>
		/// <param name="schema">The schema to create the View in.</param>
		public RelationalView(Schema schema) : base(schema, TypeOfDatabaseObject.RelationalView){ m_tabVweTyp = Oracle.Management.Omo.Type.RelationalType; }
		#endregion



		#region	Refresh Operations


		/// <summary>
		/// paramlist must already carry the :NAME and :OWNERSCHEMA parameters. The out flags report
		/// whether any row produced an object column or an XML column.
		/// </summary>
		internal override void GetFromDB(bool refresh, System.Collections.ArrayList paramlist, string orderBy, out bool isThereAnyObjCol, out bool isThereAnyXMLCol)
		{
			OracleDataReader dr = null;

			//This is to trap any name/owner schema change

			string tempOwnerSchemaName = this.m_ownerSchema;
			string tempName = this.m_name;

			OracleParameter thisParam;

			if (refresh)
			{
				// :OBJECTTYPE exists only for the refresh query. It is removed and disposed after
				// execution so the caller's paramlist is left as it was given.
				thisParam = new OracleParameter("OBJECTTYPE", OracleDbType.Varchar2, "VIEW", ParameterDirection.Input);
				paramlist.Add(thisParam);
				// Uses one reader for two kinds of rows: column rows tagged BASICINFO and
				// constraint rows tagged CONSINFO, whose column fields are all NULL. Oracle sorts
				// NULLs last in an ascending ORDER BY, so the constraint rows follow the column
				// rows.
				if ( this.m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
						dr = Utils.Execute(this.m_conn,
							" SELECT OBJ.OWNER ," +
							"		OBJ.OBJECT_NAME TABLE_NAME," +
							"		OBJ.CREATED, " +
							"		OBJ.LAST_DDL_TIME, " +
							"		OBJ.STATUS, " +
							"		COLS.COLUMN_NAME AS TCCOLUMNNAME, " +
							"		COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, " +
							"		COLS.DATA_TYPE AS TCDATATYPE, " +
							"		COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, " +
							"		COLS.DATA_LENGTH AS TCDATALENGTH, " +
							"		COLS.DATA_PRECISION AS TCDATAPRECISION, " +
							"		COLS.DATA_SCALE AS TCDATASCALE, " +
							"		COLS.NULLABLE AS TCISNULLABLE, " +
							"		COLS.CHAR_USED AS TCCHARUSED, " +
							"		COLS.CHAR_LENGTH AS TCCHARLENGTH, " +
							"		COLS.COLUMN_ID AS TCCOLUMNID,"+
							"		NULL AS VCONSTRAINTTYPE,"+
							"		'BASICINFO' INFOTYPE "+
							"		FROM ALL_TAB_COLUMNS COLS,"+
							"		ALL_OBJECTS OBJ"+
							"		WHERE COLS.OWNER = OBJ.OWNER"+
							"		AND OBJ.OBJECT_NAME = COLS.TABLE_NAME"+
							"		AND OBJ.SUBOBJECT_NAME IS NULL "+ // Marking for Performance.
							"		AND OBJ.OBJECT_TYPE = :OBJECTTYPE" +
							"		AND OBJ.OBJECT_NAME = :NAME" +
							"		AND OBJ.OWNER = :OWNERSCHEMA "+
							"		UNION ALL"+
							"		SELECT NULL,"+
							"		NULL,"+
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL, " +
							"		NULL,"+
							"		CONSTRAINT_TYPE AS VCONSTRAINTTYPE,"+
							"		'CONSINFO' INFOTYPE "+
							"		FROM ALL_CONSTRAINTS CONS "+
							"		WHERE TABLE_NAME = :NAME" +
							"		AND OWNER = :OWNERSCHEMA "+
							"		ORDER BY TCCOLUMNID", paramlist, true, false);
				}
				else
				{
						// The Ora8i refresh query selects NULL for CHAR_USED and CHAR_LENGTH, has
						// no constraint part and no object-type filter, so every row it returns is
						// BASICINFO.
						dr = Utils.Execute(this.m_conn,
							" SELECT OBJ.OWNER,"+
							"		OBJ.OBJECT_NAME TABLE_NAME,"+
							"		OBJ.CREATED, " +
							"		OBJ.LAST_DDL_TIME, " +
							"		OBJ.STATUS, " +
							"		COLS.COLUMN_NAME AS TCCOLUMNNAME, " +
							"		COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, " +
							"		COLS.DATA_TYPE AS TCDATATYPE, " +
							"		COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, " +
							"		COLS.DATA_LENGTH AS TCDATALENGTH, " +
							"		COLS.DATA_PRECISION AS TCDATAPRECISION, " +
							"		COLS.DATA_SCALE AS TCDATASCALE, " +
							"		COLS.NULLABLE AS TCISNULLABLE, " +
							"		NULL AS TCCHARUSED, " +
							"		NULL AS TCCHARLENGTH, " +
							"		COLS.COLUMN_ID AS TCCOLUMNID,"+
							"		'BASICINFO' INFOTYPE "+
							"		FROM ALL_TAB_COLUMNS COLS,"+
							"		ALL_OBJECTS OBJ"+
							"		WHERE COLS.OWNER = OBJ.OWNER"+
							"		AND OBJ.OBJECT_NAME = COLS.TABLE_NAME"+
							"		AND OBJ.SUBOBJECT_NAME IS NULL "+ // Marking for Performance.
							"		AND OBJ.OBJECT_NAME = :NAME" +
							"		AND OBJ.OWNER = :OWNERSCHEMA"+
							"		ORDER BY COLS.COLUMN_ID", paramlist, true, false);
				}
				paramlist.Remove(thisParam);
				thisParam.Dispose();
			}
			else
			{
				// The non-refresh queries read ALL_TAB_COLUMNS alone and return no INFOTYPE
				// column, so the loop passes their rows straight to FillViewColumnData.
				if (this.m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					dr = Utils.Execute(this.m_conn,
						" SELECT COLS.OWNER,"+
						"		COLS.TABLE_NAME AS TABLE_NAME,"+
						"		COLS.COLUMN_NAME AS TCCOLUMNNAME, " +
						"		COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, " +
						"		COLS.DATA_TYPE AS TCDATATYPE, " +
						"		COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, " +
						"		COLS.DATA_LENGTH AS TCDATALENGTH, " +
						"		COLS.DATA_PRECISION AS TCDATAPRECISION, " +
						"		COLS.DATA_SCALE AS TCDATASCALE, " +
						"		COLS.NULLABLE AS TCISNULLABLE, " +
						"		COLS.CHAR_USED AS TCCHARUSED, " +
						"		COLS.CHAR_LENGTH AS TCCHARLENGTH, " +
						"		COLS.COLUMN_ID AS TCCOLUMNID"+
						"		FROM ALL_TAB_COLUMNS COLS"+
						"		WHERE COLS.OWNER = :OWNERSCHEMA"+
						"		AND COLS.TABLE_NAME = :NAME"+
						"		ORDER BY COLS.COLUMN_ID", paramlist, true, false);
				}
				else
				{
					dr = Utils.Execute(this.m_conn,
						" SELECT COLS.OWNER,"+
						"		COLS.TABLE_NAME AS TABLE_NAME,"+
						"		COLS.COLUMN_NAME AS TCCOLUMNNAME, " +
						"		COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, " +
						"		COLS.DATA_TYPE AS TCDATATYPE, " +
						"		COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, " +
						"		COLS.DATA_LENGTH AS TCDATALENGTH, " +
						"		COLS.DATA_PRECISION AS TCDATAPRECISION, " +
						"		COLS.DATA_SCALE AS TCDATASCALE, " +
						"		COLS.NULLABLE AS TCISNULLABLE, " +
						"		NULL AS TCCHARUSED, " +
						"		NULL AS TCCHARLENGTH, " +
						"		COLS.COLUMN_ID AS TCCOLUMNID "+
						"		FROM ALL_TAB_COLUMNS COLS"+
						"		WHERE COLS.OWNER = :OWNERSCHEMA"+
						"		AND COLS.TABLE_NAME = :NAME"+
						"		ORDER BY COLS.COLUMN_ID", paramlist, true, false);
				}

				}

			// Every column starts as Dropped. FillViewColumnData is expected to revive the ones
			// still found in the database, and RemoveObjects later deletes the rest.
			this.m_columns.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
			this.m_readCommonInfo = true;
			int rowCount = 0;
			isThereAnyObjCol = false;
			isThereAnyXMLCol = false;

			while (dr.Read())
			{
				++rowCount;
				bool isOCol = false;
				bool isXMLCol = false;
				if (refresh)
				{
					string infoType = dr["INFOTYPE"] as string;

					if (infoType == "BASICINFO")
					{						
						//This section should populate the columns with specific data
						//In refresh only those structures need to be populated which are removed from DB
						FillViewColumnData(dr, refresh, out isOCol, out isXMLCol);

					}


					// CONSINFO rows only come from the post-8i query, so the version check repeats
					// that condition.
					if ((infoType == "CONSINFO")&& (this.m_conn.DBVersion > DatabaseVersion.Ora8i))
					{
						PopulateViewOptions(dr);
					}
				}
				else
				{
					//This section should populate the columns with all kinds of data
					FillViewColumnData(dr, refresh, out isOCol, out isXMLCol);
				}

				//Now a table can contain one ObjectColumn or one XMLTypeColumn. A table cannot contain both kind of colums.
				//So, the following "ored" statement 
				isThereAnyObjCol = isThereAnyObjCol | isOCol;
				// The flags are OR-ed across rows, so a single object or XML column anywhere sets
				// them for the whole view.
				isThereAnyXMLCol = isThereAnyXMLCol | isXMLCol;

			}
			dr.Dispose();

			// Returns before the name/owner update and before column removal, so the columns stay
			// marked Dropped.
			if (rowCount  == 0)
			{
				//We could not get anything - Meaning the view being refreshed
				//does not exist in the DB, So we have mark this View
				//in the parent collection as INTERNAL_DROPPED
				this.HandleBackendObjectDeletion(true, false);
				return;
			}
			//Update Container Name if Name/Owner Schema Changed


			(this.m_parent as Schema).NameOwnerChanged(this, tempOwnerSchemaName,
				tempName, SchemaObjectType.View);

			//Doing this as the rows may also contain reference to removed objects

			this.m_columns.RemoveObjects(InternalObjectState.Dropped, true);
		}

		#endregion

		/// <summary>
		/// The copy belongs to the same parent schema. Clone passes true to CopyViewData, while
		/// Copy passes false.
		/// </summary>
		internal override TableViewBase Clone()
		{
			RelationalView	result = new RelationalView((this.m_parent as Schema));
			if (result != null)
			{
				result.CopyViewData(this, true);
			}
			return result;
		}

        internal override void Copy(TableViewBase src)
        {
            this.CopyViewData(src as ViewBase, false);
        }
		
		static internal bool BatchUpdate(System.Collections.Hashtable views, Connection con, bool refresh)
		{
			return true;
		}


	}

}

/*
 * Loads the table designer's in-memory DataSet from a table read through the OMO layer, and seeds
 * new index, index-column and constraint-column rows. OnRefresh opens the connection, runs
 * RefreshDBObject under a wait cursor and fetches the table. It then rebuilds the general row,
 * column rows, index and index-column rows, and constraint and constraint-column rows inside one
 * BeginInit/EndInit block while m_noNotify is raised. m_nextOrder is shared state: refresh resets
 * it to 1 and pushes it past the highest column ordinal, then constraint columns and the InitNew
 * methods draw from it. g_nextNewIndexSuffix is computed from the database only while it is -1,
 * then incremented per new index name.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Data.Common ;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data.Services;
using System.Windows.Forms ;
using System.Drawing;
using Microsoft.Build ;
using System.Resources;
using Drawing = System.Drawing;
using System.Data;
using Microsoft.VisualStudio.Data.Core ;
using System.Data.OracleClient;
using Microsoft.VisualStudio.Shell.Flavor;
using Microsoft.Data.ConnectionUI;
using Oracle.Management.Omo;
using Temp2 = Oracle.Management.Omo;
using System.Data.Common;
using Oracle.DataAccess.Client;
using Oracle.VsDevTools ; 

namespace Oracle.VsDevTools
{
	/*************************OracleUILTabDesDocData**************************/
	public partial class OracleUILTabDesDocData : OracleUILDocDataBase
	{
		// This function initializes the name of the index with the value "INDEXn" where 'n' is a
		// number. If there are indexes with names "INDEX1" and "INDEX2" in the database then 'n'
		// would be 3.
		// Search for indexes with name "INDEX1", "INDEX2" ... in the database and
		// create a new index with name "INDEX<max(num)+1>".
		public void InitNewIndexesRow(DataRow dr)
		{
			DataTable tblIdxs = DataSet.Tables["Indexes"  ] ;

			// -1 means the suffix has not been computed yet. The database query runs only while it
			// is -1; after that, each call just takes the next number.
			if (g_nextNewIndexSuffix == -1)
			{
				// Starting at 1 means the first name is INDEX1 when no matching index exists. The
				// counter also stays at 1 if the query fails.
				g_nextNewIndexSuffix = 1;

				DbDataAdapter da = null ;
				DataTable dt = new DataTable () ;

				try
				{
					ConnCtx.UILConn.Open();
					// The LIKE pattern matches every visible index whose name begins with INDEX,
					// in any schema, so names such as INDEXES_X also come back and are filtered by
					// the parse below.
					da = ConnCtx.UILConn.OmoConn.DbProvider.CreateDbProviderDataAdapter("SELECT INDEX_NAME FROM ALL_INDEXES WHERE INDEX_NAME LIKE 'INDEX%'", ConnCtx.UILConn.MeltalinConn) ;
					da.Fill (dt);

					int n;
					foreach (DataRow r in dt.Rows)
					{
						Object nameObj = r[0];
						if (nameObj is string)
						{
							string strName = (string)nameObj;
							// Drops the five-character prefix, so "INDEX12" gives "12". A bare
							// "INDEX" gives an empty string, which int.Parse rejects, so that row
							// is skipped.
							string strNum = strName.Substring("INDEX".Length) /* num part */ ;
							try
							{
								n = int.Parse(strNum);
							}
							catch (Exception) //exception if can't parse (ie. 'INDEXblah')
							{
								continue; //ignore
							}
							// Keeps the counter one above the largest number seen. For INDEX1,
							// INDEX7 and INDEXA the counter goes 1, 2, 8, INDEXA is skipped, and
							// the new name is INDEX8.
							if (n >= g_nextNewIndexSuffix)
							{
								g_nextNewIndexSuffix = n + 1;
							}
						}
					}
				}
				catch (Exception e)
				{
					// Query failures are only logged. The counter keeps whatever value it reached
					// and is no longer -1, so the query is not retried on later calls.
					OracleSVCDbg.WriteLine(e) ;
				}
				finally
				{
					if (da != null)
						da.Dispose();
					if (dt != null)
						dt.Dispose();
				}
			}

			// The postfix increment stores the current number and advances it. A second new index
			// in the same session therefore gets the next number without another query.
			dr[NAMECOLUMNFORALL] = "INDEX" + g_nextNewIndexSuffix++;
			dr["Create"] = true;
		}
		/// <summary>
		/// Links the new row to its parent constraint by id, takes the next shared order number and
		/// marks the row for creation.
		/// </summary>
		public void InitNewConstraintColumnsRow(DataRow dr, int conId)
		{
			DataTable tblConCols = DataSet.Tables["ConstraintColumns"  ] ;

			dr["ConstraintId"] = conId;
			// m_nextOrder is shared with index columns and with refresh, so order numbers are
			// unique across both column tables rather than restarting per constraint.
			dr["Order"] = m_nextOrder++;
			dr["Create"] = true;
		}
		public void InitNewIndexColumnsRow(DataRow dr, int idxId)
		{
			DataTable tblIdxCols = DataSet.Tables["IndexColumns"  ] ;

			// IndexId ties the row to the index row whose Id was passed in. Order comes from the
			// same shared counter used for constraint columns.
			dr["IndexId"] = idxId;
			dr["Order"] = m_nextOrder++;
			dr["Create"] = true;
		}

		/// <summary>
		/// Returns z when x and y are the same reference, both null, or equal by Equals; otherwise
		/// it returns x. Boxed values are never the same reference, so for them the Equals test
		/// decides.
		/// </summary>
		private Object ReturnZIfXEqualsY(Object x, Object y, Object z){
			if (x == y || ( x != null && y!= null && x.Equals(y))){
				return z;
			}else{
				return x;
			}
		}

		//
		//Design time read initialization
		//
		protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs )
		{
			string methodName = "OracleUILTabDesDocData.OnRefresh" ;
			// A table that is newly created has nothing in the database to read, so the designer
			// keeps its current rows.
			if ((bool)m_drGen["Create"]) // newly created
			{
				return;
			}
			// Open connection
			try
			{
				ConnCtx.UILConn.Open();
			}
			catch (Exception e)
			{
				// If the connection cannot be opened, error code 2 is raised with the
				// reopen-window message, and the DataSet is left untouched.
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, string.Format("Exception when refreshing table designer: {0}", Caption), 0, e);
				OnRefreshError(eventArgs
				, new OracleUILTabDesDocDataError(this
				, 2
				, OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)
				, null
				, false
				, e
				, true)); 
				return;
			}
			//Refresh it
			string iname   = (string)m_drGen[NAMECOLUMNFORALL  ] ;
			string ischema = (string)m_drGen[TABLESCHEMACOLUMN  ] ;
			OracleUIVHelper.FormatIdentifier(ischema, iname, null, null, ConnCtx.OwnerSchemaName);
			Temp2.TableBase table;
			
			// Added a try/catch block for handling OMO exceptions.
			Cursor savedCursor = Cursor.Current ;
			try
			{
				// The finally block puts back the saved cursor on every path, including the early
				// returns from the catch blocks.
				Cursor.Current = Cursors.WaitCursor ;

				RefreshDBObject(eventArgs);
			}
			catch(Temp2.OmoException e)
			{
				OracleSVCDbg.WriteLine("Exception while refreshing table.") ;
				OracleSVCDbg.WriteLine(e) ;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, string.Format("Exception when refreshing table designer: {0}", Caption), 0, e);
                // An OmoException with OBJECT_DELETED is not reported here. Execution falls
                // through to the lookup below, where a missing table is reported as no longer
                // existing. Any other OMO error raises code 1 and stops.
                if (OracleOmoErrors.OBJECT_DELETED != e.ErrorCode)
                {
					OnRefreshError(eventArgs
						, new OracleUILTabDesDocDataError(this
						, 1
						, e.Message
						, e )); 
					return;
				}
			}
			catch(Exception e)
			{
				OracleSVCDbg.WriteLine("Exception while refreshing table.") ;
				OracleSVCDbg.WriteLine(e) ;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, string.Format("Exception when refreshing table designer: {0}", Caption), 0, e);
                OnRefreshError(eventArgs
					, new OracleUILTabDesDocDataError(this
						, 1
						, e.Message
						, e )); 
				return;
			}
			finally
			{
				Cursor.Current = savedCursor ;
			}
			// Name and schema come from the current general row before that row is replaced below.
			table = ConnCtx.GetTableonRefresh(iname, ischema);

			// A missing table, or one OMO marks as not in the database, raises code 2 with a
			// message built from schema.name and the table node type @ connection name.
			if (table == null || table.State == Temp2.ObjectState.NotInDatabase)
			{
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName, string.Format("Error Table No Longer Exists when refreshing table designer: {0}", Caption), 0, null);

                OnRefreshError(eventArgs
				, new OracleUILTabDesDocDataError(this
					, 2
					,string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), ischema + "." + iname,
					OracleSVCRes.GetString(OracleRESStr.NodeTypeTab) + "@" + ConnCtx.UILConn.Name))) ; 
				return;
			}

			//should never happen but OMO exposes a superclass that cannot be used
			if (table is Temp2.RelationalTable == false
				&& table is Temp2.XMLTable == false
				&& table is Temp2.ObjectTable == false )
			{
                // Only relational, XML and object tables are loaded. Any other TableBase subclass
                // raises code 3.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName, string.Format("Error Table Type not supported when refreshing table designer: {0}", Caption), 0, null);

                OnRefreshError(eventArgs
					, new OracleUILTabDesDocDataError(this
					, 3
					, OracleSVCRes.GetString(OracleRESStr.MsgUnsupportedSchemaObjectTypeTableDesigner))) ; 
				return;
			}

			// ============================ supplement table general ========================
			//DocData.DataSet.Clear() accepts change, resets all rows
			//To avoid always set pocessed rows as changed, need to disable notification
			m_noNotify ++; 
			// m_noNotify is raised just before this and lowered in the finally block, so the two
			// stay paired even on exceptions. AcceptChanges at the end leaves every loaded row
			// Unchanged, so the designer starts with no pending edits.
			DataSet.BeginInit () ;

			try
			{
				// Clear empties every table in the DataSet, including the general table, which is
				// why a fresh general row is built and the order counter restarts at 1.
				DataSet.Clear();
				m_nextOrder = 1;

				m_drGen = m_dtGen.NewRow();
				m_drGen[NAMECOLUMNFORALL  ] = table.Name ;
				m_drGen[TABLESCHEMACOLUMN  ] = table.OwnerSchemaName;
				m_drGen["Tablespace"  ] = table.TableSpace;
				// For these interger variables, DBNull.Value will be checked in RunDesigner() to get default values 
				m_drGen["PctFree"     ] = ReturnZIfXEqualsY( (object) table.PercentFree, (object)OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;
				m_drGen["PctUsed"     ] = ReturnZIfXEqualsY( ( object ) table.PercentUsed, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;
				m_drGen["InitExt"     ] = ReturnZIfXEqualsY( ( object ) (object) table.PhysicalAttributes.InitialExtent, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;

				m_drGen["InitExtUnit" ] = string.Empty; //unsupported field from OMO
				m_drGen["NextExt"     ] = ReturnZIfXEqualsY( ( object ) (object) table.PhysicalAttributes.NextExtent, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;

				m_drGen["NextExtUnit" ] = string.Empty; //unsupported field from OMO
				//For those can be populated automatically, upon dispsoing this supplemental storage in databinding it'll be autopolulated client default values. 
				m_drGen["MinExt"      ] = ReturnZIfXEqualsY( ( object ) (object) table.PhysicalAttributes.MinimumExtents, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;
				// Unlimited maximum extents are stored as decimal.MaxValue instead of an extent
				// count.
				if (table.PhysicalAttributes.UnlimitedMaximumExtents)
					m_drGen["MaxExt"      ] = decimal.MaxValue;
				else
					m_drGen["MaxExt"      ] = ReturnZIfXEqualsY( ( object ) (object) table.PhysicalAttributes.MaximumExtents, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;

				// For those can't be populated automatically, populate client defaults
				m_drGen["InitTrans"   ] = ReturnZIfXEqualsY( ( object ) (object) table.InitialTransactions, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;
				m_drGen["MaxTrans"    ] = ReturnZIfXEqualsY( ( object ) (object) table.MaxTransactions, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;
				m_drGen["PctInc"      ] = ReturnZIfXEqualsY( ( object ) (object) table.PhysicalAttributes.PercentIncrease, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;
				m_drGen["FreeLists"   ] = ReturnZIfXEqualsY( ( object ) (object) table.FreeLists, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;
				m_drGen["FreeListGroups"] = ReturnZIfXEqualsY( ( object ) (object) table.FreeListGroups, ( object )OracleDecimalDefaultStorageVal, System.DBNull.Value ) ;
				m_drGen["BufferPool"  ] = table.BufferPool;
				m_drGen["Logging"     ] = table.PhysicalAttributes.Logging;
				if (table is RelationalTable)
				{
					m_drGen["Type"] = OracleUILTableType.Relational;
				}
				else if (table is XMLTable)
				{
					XMLTable xmlt = (XMLTable)table;
					m_drGen["Type"] = OracleUILTableType.XML;
					m_drGen["OID"] = xmlt.ObjectIdentifier;
					m_drGen[StrXmlSchema] = xmlt.XMLSchema;
					m_drGen[StrXmlRootElement] = xmlt.XMLRootElement;
					m_drGen[StrStoreAs] = xmlt.StoreAs;
					m_drGen[StrXmlSchemaOwner] = xmlt.XMLSchemaOwner;

					// The two binary-storage flags map to four options: both set gives AllowAll,
					// only non-schema gives AllowNonSchema, only any-schema gives AllowAnySchema,
					// and neither gives None.
					if (xmlt.IsNonSchema && xmlt.IsAnySchema)
					{
						m_drGen[StrBinaryStorageOptions] = BinaryStorageOptions.AllowAll;
					}
					else if (xmlt.IsNonSchema)
					{
						m_drGen[StrBinaryStorageOptions] = BinaryStorageOptions.AllowNonSchema;
					}
					else if (xmlt.IsAnySchema)
					{
						m_drGen[StrBinaryStorageOptions] = BinaryStorageOptions.AllowAnySchema;
					}
					else
					{
						m_drGen[StrBinaryStorageOptions] = BinaryStorageOptions.None;
					}

					// StrXmlUseSchema is set only when a schema is named; otherwise the row keeps
					// its column default.
					if (xmlt.XMLSchema != string.Empty) 
					{
						m_drGen[StrXmlUseSchema] = true;
					}

				}
				else if (table is ObjectTable)
				{
					ObjectTable objt = (ObjectTable) table ;
					m_drGen["Type"] = OracleUILTableType.Object ;
					m_drGen["OID"] = objt.ObjectIdentifier ;
					// Only the SystemGenerated and UserDefined cases set the two OID flags; any
					// other identifier value leaves both at their column defaults.
					if (objt.ObjectIdentifier == TableOIDType.SystemGenerated)
					{
						m_drGen["IsOIDSystemGenerated"] = true ;
						m_drGen["IsOIDPrimaryKey"] = false ;
					}
					else if (objt.ObjectIdentifier == TableOIDType.UserDefined)
					{
						m_drGen["IsOIDPrimaryKey"] = true ;
						m_drGen["IsOIDSystemGenerated"] = false ;
					}
					m_drGen["ObjectTypeOwner"] = objt.DataTypeOwner ;
					m_drGen["ObjectType"] = objt.ObjectType ;
					m_drGen["SubstitutableAtAllLevels"] = objt.SubstituteAtAllLevels ;
				}
				else
				{
					m_drGen["Type"] = OracleUILTableType.Unknown;
				}
				m_drGen["Create"] = false;
				// The general row is added only after all its fields are filled, and Create false
				// marks the table as existing in the database.
				m_dtGen.Rows.Add(m_drGen);            

				// ================ populate m_dtCols =========================
				if (table is RelationalTable)
				{
					// Column rows are loaded only for relational tables; XML and object tables get
					// none here.
					foreach (Temp2.Column col in ((Temp2.TableViewBase)table).Columns)
					{
						DataRow dr = m_dtCols.NewRow();

						// Pushes the shared counter past the highest ordinal. With ordinals 1 to 5
						// it ends at 6, so constraint columns and new rows get orders after the
						// table's columns.
						if ((int)col.Ordinal >= m_nextOrder)
							m_nextOrder = (int)col.Ordinal + 1;

						// Id and Order both take the ordinal, so a column's Id equals its database
						// ordinal. ParseExpressionIntoColumnId results below refer to these ids.
						dr["Id"        ] = col.Ordinal;
						dr["Order"     ] = col.Ordinal;
						dr[NAMECOLUMNFORALL  ] = col.Name ;
						dr["NotNull"   ] = !col.IsNullable;

						// A REF column is shown as VARCHAR2 with CreateAsRef set, so the REF kind
						// is kept as a flag instead of a data type.
						if (col.DataType.OracleType == Temp2.DataBaseType.REF)
						{
							dr["DataType"  ] = Temp2.DataBaseType.VARCHAR2;
							dr["CreateAsRef"] = true;
						}
						else
						{
							dr["CreateAsRef"] = false;
							dr["DataType"] = col.DataType.OracleType;
						}
						dr["UserDefinedType"] = col.DataType.UserDefinedType;
						dr["UserDefinedTypeOwner"] = col.DataType.TypeSchema;
                        
						dr["Length"] = (int)col.DataType.Size;
						// int.MinValue marks a default precision or scale, keeping it distinct
						// from a real value such as 0.
						if (col.DataType.IsDefaultPrecision)
							dr["Precision"] = int.MinValue;
						else
							dr["Precision"] = (int)col.DataType.Precision;

						if (col.DataType.IsDefaultScale)
							dr["Scale"] = int.MinValue;
						else
							dr["Scale"] = (int)col.DataType.Scale;

						dr["LengthSemantics"] = (int)col.DataType.LengthSemantics;
						string defVal = col.DefaultValue;
						// A default written as NULL, in any case or with spaces, becomes empty, so
						// an explicit DEFAULT NULL shows as no default.
						if (defVal.Trim().ToUpper()=="NULL")
							defVal = string.Empty;
						dr["DefaultValue"] = defVal;
						dr["ReturnAs"] = col.NestedReturnAs;
						dr[StrStoreAs] = col.StoreSpecialAs ;
						if (col.IsNonSchema && col.IsAnySchema)
						{
							dr[StrBinaryStorageOptions] = BinaryStorageOptions.AllowAll;
						}
						else if (col.IsNonSchema)
						{
							dr[StrBinaryStorageOptions] = BinaryStorageOptions.AllowNonSchema;
						}
						else if (col.IsAnySchema)
						{
							dr[StrBinaryStorageOptions] = BinaryStorageOptions.AllowAnySchema;
						}
						else
						{
							dr[StrBinaryStorageOptions] = BinaryStorageOptions.None;
						}

						string xmlRootElem = col.XMLRootElement.Trim();
						// Removes one pair of surrounding double quotes, so "\"ROOT\"" becomes
						// ROOT. The length test keeps a lone quote character, which both starts
						// and ends with a quote, from reaching Substring with a length of -1.
						if (xmlRootElem.StartsWith("\"") && xmlRootElem.EndsWith("\"") && (xmlRootElem.Length >= 2))
						{
							xmlRootElem = xmlRootElem.Substring(1, (xmlRootElem.Length-2));
						}
						dr[StrXmlRootElement] = xmlRootElem;

						string xmlSchema = col.XMLSchema.Trim();
						if (xmlSchema.StartsWith("\"") && xmlSchema.EndsWith("\"") && (xmlSchema.Length >= 2))
						{
							xmlSchema = xmlSchema.Substring(1, (xmlSchema.Length-2));
						}
						if (xmlSchema != string.Empty)
						{
							dr[StrXmlUseSchema] = true;
						}
						dr[StrXmlSchema] = xmlSchema;
						dr[StrXmlSchemaOwner] = col.XMLSchemaOwner;


						// Create is true only for columns OMO reports as not yet in the database.
						dr["Create"] = (col.State == Temp2.ObjectState.NotInDatabase);

	// populate the table with value of identity.
						if (col.Identity) 
						{
							// Identity settings are filled only for identity columns; other
							// columns keep their column defaults.
							dr[IdentityCol]   =   col.Identity;
							dr[GenerationType]   = col.GenerationType;
							dr[MinimumValue]  =  col.MinimumValue;
							dr[MaximumValue]  =  col.MaximumValue;
							dr[Interval]     =   col.Interval;
							dr[StartWith]    =   col.StartWith;
							dr[Recycle]   =       col.Recycle;
							dr[OrderBy]     =     col.Order;

							// CacheValues is derived from the size: a cache size of 20 gives true,
							// and 0 gives false.
							dr[CacheValues] = col.CacheSize > 0;
							dr[CacheSize] = col.CacheSize;

							dr[DefaultOnNull]= col.DefaultOnNull;
						}

	// End value of identity.
						m_dtCols.Rows.Add(dr);
					}
				} // if RelationalTable

				//============================= populate index ================
				foreach (Temp2.Index idx in ((Temp2.TableViewBase)table).Indexes)
				{
					// Indexes are loaded for every supported table type, not only relational ones.
					DataRow dr = m_dtIdxs.NewRow();
					dr[NAMECOLUMNFORALL  ] = idx.Name ;
					dr["Owner"     ] = idx.OwnerSchemaName;
					dr["Bitmap"    ] = idx.IndexType == Temp2.IndexType.Bitmap;
					dr["Unique"    ] = idx.IsUnique;
					dr["Reverse"   ] = idx.IsReverse;
					dr["Create"    ] = false;
					m_dtIdxs.Rows.Add(dr);

					// Id is read back after the row is added and becomes the IndexId of each of
					// this index's column rows.
					int indexId = (int)dr["Id"];

					foreach (Temp2.IndexedColumn idxCol in idx.IndexedColumns)
					{
						DataRow r = m_dtIdxCols.NewRow();
						r["IndexId"] = indexId;
						r["Order"] = idxCol.Ordinal;
						
						string expr;
						// A plain named column with no expression is formatted as an identifier;
						// otherwise the expression text is used, as with function-based index
						// entries.
						if (idxCol.Name != null && idxCol.Name != string.Empty
							&& idxCol.Expression == string.Empty)
						{
							expr = OracleUIVHelper.FormatIdentifier(idxCol.Name);
						}
						else
						{
							expr = idxCol.Expression;
						}

						// -1 means the text matched no column. The text is then kept in
						// Expression; on a match, the id is stored and Expression is emptied, so
						// exactly one of the two identifies the entry.
						int colId = ParseExpressionIntoColumnId(expr);
						if (colId == -1)
						{
							r["ColumnId"] = -1;
							r["Expression"] = expr;
						}
						else
						{
							r["ColumnId"] = colId;
							r["Expression"] = string.Empty;
						}
						r["Asc"] = idxCol.Ascending;
						r["Create"] = false;
						
						m_dtIdxCols.Rows.Add(r);
					}
				}

				//============================= populate table constraints constraint ================
				foreach (ICollection cons in new object[] { ((Temp2.TableViewBase)table).Constraints, ((Temp2.TableViewBase)table).RefConstraints })
				{
					// Ordinary constraints and ref constraints go through the same body, one
					// collection after the other.
					foreach (Temp2.ConstraintBase con in cons)
					{
						DataRow dr = m_dtCons.NewRow();
                    
						// Every field first gets a neutral value so each type branch below only
						// overwrites what applies to it.
						dr["Name"]                 = con.Name ;
						dr["Deferrable"]           = con.Deferrable;
						dr["Enabled"]              = con.Enabled;
						dr["Initially"]            = con.InitialState;
						dr["Validated"]            = con.Validated;
						dr["CheckCondition"]       = string.Empty;
						dr["FkeyTableOwner"]       = string.Empty;
						dr["FkeyTable"]            = string.Empty;
						dr["OnDelete"]             = Temp2.OnForeignKeyDelete.NoAction;
						dr["IsScoped"]             = false;
						dr["ScopeTableOwner"]      = string.Empty;
						dr["ScopeTable"]           = string.Empty;
						dr["WithRowId"]            = true;
						dr["NewName"]              = string.Empty;

						if (con is Temp2.PrimaryKeyConstraint)
						{
							dr["Type"]            = OracleUILConstraintType.PrimaryKey;
						}
						else if (con is Temp2.ForeignKeyConstraint)
						{
							Temp2.ForeignKeyConstraint fkcon = (Temp2.ForeignKeyConstraint)con;
							fkcon.Initialize();
                        
							dr["Type"]           = OracleUILConstraintType.ForeignKey;
							string rs = fkcon.ReferencedSchema;
							string rt  = fkcon.ReferencedTable;
                        
							// A foreign key that points back at this same table gets empty table
							// fields and FkeyIsSelfRef true. Its referenced constraint is resolved
							// by the pass after this loop.
							if (rs == table.OwnerSchemaName && rt == table.Name)
							{
								dr["FkeyTableOwner"]       = string.Empty;
								dr["FkeyTable"]            = string.Empty;
								dr["FkeyIsSelfRef"]        = true;
							}
							else
							{
								dr["FkeyTableOwner"]       = rs;
								dr["FkeyTable"]            = rt;
								dr["FkeyIsSelfRef"]        = false;
							}
							dr["FkeyConstraintName"]   = fkcon.ReferencedKey;
							// -1 is a placeholder until the self-reference pass below replaces it
							// with a row id.
							dr["FkeyConstraintId"]     = -1;
							dr["OnDelete"]             = fkcon.OnDelete;
						}
						else if (con is Temp2.CheckConstraint)
						{
							Temp2.CheckConstraint chkcon = (Temp2.CheckConstraint)con;
							dr["Type"]                 = OracleUILConstraintType.Check;
							dr["CheckCondition"]       = chkcon.CheckCondition;
						}
						else if (con is Temp2.RefConstraint)
						{
							Temp2.RefConstraint rfcon = (Temp2.RefConstraint) con;
							dr["Type"]                 = OracleUILConstraintType.Ref;
							dr["ScopeTableOwner"]      = rfcon.ScopeTableOwner;
							dr["ScopeTable"]           = rfcon.ScopeTableName;
							dr["WithRowId"]            = rfcon.WithRowID;
							dr["IsScoped"]             = rfcon.IsScoped; 
							dr["NewName"]              = rfcon.Name;
							// Each name overwrites RefferedColumn, so the row ends with the last
							// name enumerated.
							foreach (string colName in ((Temp2.ConstraintBase)rfcon).ColumnNames.Values)
							{
								dr["RefferedColumn"] = colName;
							}
						}
						else if (con is Temp2.UniqueConstraint)
						{
							dr["Type"]            = OracleUILConstraintType.Unique;
						}
						else
						{
							dr["Type"]            = OracleUILConstraintType.Unknown;
						}
						dr["Create"]               = (con.State == Temp2.ObjectState.NotInDatabase);

						m_dtCons.Rows.Add(dr);

						// Primary key and unique constraints are linked to their backing index by
						// looking up UsingIndex and its owner among index rows already loaded,
						// which is why indexes are populated first. UsingIndexId is -1 when no row
						// matches.
						if (con is Temp2.PrimaryKeyConstraint || con is Temp2.UniqueConstraint)
						{
							string idxName, idxSchemaName;
							if (con is Temp2.PrimaryKeyConstraint)
							{
								Temp2.PrimaryKeyConstraint pkcon
									= (Temp2.PrimaryKeyConstraint)con; 
								idxName  = pkcon.UsingIndex; 
								idxSchemaName = pkcon.UsingIndexOwner;
							}
							else 
							{
								Temp2.UniqueConstraint uqcon
									= (Temp2.UniqueConstraint)con; 
								idxName  = uqcon.UsingIndex; 
								idxSchemaName = uqcon.UsingIndexOwner;
							}
							int idxId = -1;
							DataRow idxRow = GetIndex(idxName, idxSchemaName);
							if (idxRow != null)
							{
								idxId = (int)idxRow["Id"];
							}
							dr["UsingIndexId"] = idxId;
						}
                    
						int conId = (int)dr["Id"];
						// For foreign keys, the referenced column names are walked in step with
						// the constraint's own columns, pairing local and referenced columns by
						// position.
						IEnumerator referCol = null;
						if (con is Temp2.ForeignKeyConstraint)
						{
							Temp2.ForeignKeyConstraint fkcon = (Temp2.ForeignKeyConstraint)con;
							referCol = fkcon.ReferencedColumnNames.Values.GetEnumerator();
						}
						else
							referCol = null;

						foreach (string colName in con.ColumnNames.Values)
						{
							DataRow conColRow = m_dtConCols.NewRow();
							// Constraint column orders continue the shared counter: after table
							// columns 1 to 5, the first constraint column gets 6.
							conColRow["Order"] = m_nextOrder++;
					
							conColRow["ConstraintId"] = conId;

							int colId = ParseExpressionIntoColumnId(colName);
							conColRow["ColumnId"] = colId;

							if (colId == -1)
								conColRow["Expression"] = colName;
							else
								conColRow["Expression"] = string.Empty;

							conColRow["Create"] = false;
					
							conColRow["FkeyConstraintColumnId"] = -1;
							//////HERE is how to calculate referred column names:
							if (referCol != null)
							{
								// If the referenced list runs out before the local columns, a
								// debug assert fires and FkeyColumn is left unset for that row.
								if (referCol.MoveNext())
								{
									string refColName = (string)referCol.Current;
									// Quoted referenced names are unquoted and then passed through
									// FormatIdentifier.
									if (refColName.StartsWith("\"")
										&& refColName.EndsWith("\"")
										&& refColName.Length >= 2)
									{
										refColName = OracleUIVHelper.FormatIdentifier(refColName.Substring(1, refColName.Length - 2));
									}
									conColRow["FkeyColumn"] = refColName; 
								}
								else
								{
									OracleSVCDbg.Assert(false);
								}
							} 

							m_dtConCols.Rows.Add(conColRow);
						}
					}
				} // for
            
				// This second pass runs only after every constraint row exists, because a
				// self-referencing foreign key may name a constraint that was loaded later. It
				// swaps the referenced constraint name for that constraint's row id.
				foreach (DataRow r in m_dtCons.Rows)
				{
					OracleUILConstraintType conType = (OracleUILConstraintType)r["Type"];
					if (conType == OracleUILConstraintType.ForeignKey)
					{
						bool isSelfRef = (bool)r["FkeyIsSelfRef"];
						if (isSelfRef)
						{
							string conName = (string)r["FkeyConstraintName"];
							DataRow conRow = this.GetConstraint(conName);
							if (conRow != null)
							{
								r["FkeyConstraintName"] = string.Empty;
								int conId = (int)conRow["Id"];
								r["FkeyConstraintId"] = conId;
								int r_id = (int)r["Id"];
								DataRow[] rConCols = GetConstraintColumns(r_id);
								DataRow[] conConCols = GetConstraintColumns(conId);
								int len = rConCols.Length;
								// Columns are paired by position only when both constraints have
								// the same count. With two and two, k takes 0 and 1; otherwise the
								// constraint id is set but the columns keep their names.
								if (len == conConCols.Length)
								{
									for (int k = 0; k < len; k ++)
									{
										DataRow rConCol = rConCols[k];
										DataRow conCol = conConCols[k];
										rConCol["FkeyColumn"] = string.Empty;
										int conColId = (int)conCol["Id"];
										rConCol["FkeyConstraintColumnId"] = conColId;
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				// Runs even if loading throws, so EndInit, AcceptChanges and the m_noNotify
				// decrement always follow BeginInit.
				DataSet.EndInit () ;
				DataSet.AcceptChanges();
				m_noNotify --; 
			}
			// Reached only when refresh completes; the early returns above leave PrimaryKeyColumns
			// as it was.
			PrimaryKeyColumns = null;
		}

		/// <summary>
		/// Wraps the text in double quotes unless it already starts and ends with one, so EMP
		/// becomes "EMP" and "EMP" is returned unchanged.
		/// </summary>
		private string AddQuotesToVar (string s)
		{
			if (s.StartsWith("\"") && s.EndsWith("\""))
				return s;
			else
				return ("\"" + s + "\"");
		}
	}
}

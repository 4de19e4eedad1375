/*
 * Answers one metadata request for an Oracle object type and a list of restrictions by filling a
 * System.Data.DataTable whose layout comes from GetDataTableTemplate. The restrictions are first
 * decoded into local filters: owner, name, parent object, ids, paging indices and a category
 * filter expression. One large switch on the type then looks the objects up in the connection's
 * collections (GetTables, GetViews, GetPackages and the like), initializes or refreshes them as
 * asked, and writes one row per object. Many branches reuse a DataTable kept in a DataTableCache
 * on the collection or object, and only rebuild and re-add it when the cache is not valid.
 * Afterwards an optional row filter pages the result again. A finally block makes sure a table is
 * always handed back and reports the elapsed time to statement tracing.
 */
namespace Oracle.Management.Omo
{
   public partial class Connection : OmoObject
   {
		// ***************************************************************
	    // Given the required OracleDDEXObjectType and a list of restrictions,
	    // query the database and poluate the passed table with
	    // the requested information
	    // ***************************************************************
	    private void GetObjects(OracleDDEXObjectTypes type,
							OracleDDEXRestriction[] restrictions,
							string sort,
							ref bool refresh,
							ref System.Data.DataTable dtbl,
							out int collCount,
							bool markAsRefreshedFromDB)
	    {
		  // Taken before anything else so the elapsed time passed to statement tracing in the
		  // finally block covers restriction decoding, database work and row filtering.
		  System.DateTime startTime = System.DateTime.Now;

		  // Each filter starts as null or zero, which every branch below reads as "this
		  // restriction was not supplied". A null owner, for example, selects the whole collection
		  // instead of an owner view, and a null name selects the list path instead of a single
		  // object.
		  string owner = null;
		  string definer = null;
		  string name = null;
		  string resource = null;
		  uint definerId = 0;
		  uint id = 0;
		  string[] includeSchemas = null;
		  string[] excludeSchemas = null;
		  string constraintType = null;
		  // Paging window over the sorted collection. startIndex is inclusive and endIndex
		  // exclusive; endIndex -1 means "up to the last item", and list branches swap it for the
		  // collection count before looping.
		  int startIndex = 0;
	      int endIndex = -1;
		  string expr = null;

		  // Paging window kept for the category filter pass at the end; it only takes values when
		  // a filter expression is present.
		  int rowFilterStartIndex = 0;
		  int rowFilterEndIndex = 0;
		  // Left at -1 unless a list branch runs; list branches overwrite it with the unpaged
		  // number of objects so the caller can page. Single-object lookups and several
		  // child-object branches leave it at -1.
		  collCount = -1;

		  // Decode all the restrictions
		  if (restrictions != null)
		  {
			  try
			  {
				  // Each restriction overwrites its local variable, so when the same restriction
				  // type appears twice the later entry wins. Restriction types not listed in the
				  // switch are ignored.
				  for (int i = 0; i < restrictions.Length; i++)
				  {
					  switch (restrictions[i].m_vRestrictionType)
					  {
						  case OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName:
							  // The "as" cast gives null for a value that is not a string, so a
							  // wrongly typed owner silently behaves as if no owner restriction
							  // was given.
							  owner = restrictions[i].m_vRestriction as string;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName:
							  definer = restrictions[i].m_vRestriction as string;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName:
							  name = restrictions[i].m_vRestriction as string;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectId:
							  // Unboxing with (uint) succeeds only when the boxed value is exactly
							  // a uint; an int, a long or a null throws here and ends up in the
							  // catch below.
							  definerId = (uint)restrictions[i].m_vRestriction;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_ObjectId:
							  id = (uint)restrictions[i].m_vRestriction;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas:
							  // The "as" cast leaves the schema list null when the value is not a
							  // string array, so a wrong type reads as "no list".
							  includeSchemas = restrictions[i].m_vRestriction as string[];
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas:
							  excludeSchemas = restrictions[i].m_vRestriction as string[];
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName:
							  resource = restrictions[i].m_vRestriction as string;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType:
							  constraintType = restrictions[i].m_vRestriction as string;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_StartIndex:
							  // Unboxing needs a boxed int; any other numeric type throws and is
							  // turned into an ArgumentException by the catch.
							  startIndex = (int)restrictions[i].m_vRestriction;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_EndIndex:
							  endIndex = (int)restrictions[i].m_vRestriction;
							  break;
						  case OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter:
							  // A direct cast, unlike the "as" casts above, so a non-string filter
							  // value throws instead of being dropped.
							  expr = (string)restrictions[i].m_vRestriction;
							  break;
						  default:
							  break;
					  }
				  }
			  }
			  // None of the errors thrown from the above code
			  // will or should surface to the user, reason being that
			  // the OMO library has already checked the types of the
			  // restrictions passed for the specified request.
			  // Retaining only ArgumentException.
			  catch
			  {
				  // Every failure from the decoding loop, whatever its type, reaches the caller as
				  // a plain ArgumentException.
				  throw new System.ArgumentException();
			  }
		  }

		  // Reset start and end indices when we wish to filter 
		  // the DataTable that we return.
		  if (expr != null && expr.Length > 0)
		  {
			  // With a category filter the paging window must apply to the filtered rows, not to
			  // the raw collection. So the requested window moves to the row filter indices and
			  // the branch below builds the full list (0 to the end). Example: start 20, end 40
			  // with a filter gives rowFilterStartIndex 20, rowFilterEndIndex 40, and the
			  // collection is read from 0 to its count.
			  rowFilterStartIndex = startIndex;
			  rowFilterEndIndex = endIndex;
			  startIndex = 0;
			  endIndex = -1;
		  }

		  // Add quotes for all schemas if they have been provided
		  if (includeSchemas != null)
		  {
			  // An empty array is left as it is; otherwise each schema name goes through
			  // OmoObject.AddQuotes into a new array, so the caller's array is not modified.
			  int cnt = includeSchemas.Length;
			  if (cnt > 0)
			  {
				  string[] schemas = new string[cnt];
				  for (int i = 0; i < cnt; i++)
				  {
					  schemas[i] = OmoObject.AddQuotes(includeSchemas[i]);
				  }
				  includeSchemas = schemas;
			  }
		  }

		  // Add quotes for all schemas if they have been provided
		  if (excludeSchemas != null)
		  {
			  // Same quoting as for the include list, applied to the exclude list.
			  int cnt = excludeSchemas.Length;
			  if (cnt > 0)
			  {
				  string[] schemas = new string[cnt];
				  for (int i = 0; i < cnt; i++)
				  {
					  schemas[i] = OmoObject.AddQuotes(excludeSchemas[i]);
				  }
				  excludeSchemas = schemas;
			  }
		  }

		  // An OmoException whose error code is OBJECT_DELETED is swallowed by the catch after
		  // this block, so the caller still gets a table; any other OmoException and all other
		  // exception types propagate, after the finally block has run.
		  try
		  {
			  switch (type)
			  {
				  case OracleDDEXObjectTypes.OraDDEX_Table:
				  case OracleDDEXObjectTypes.OraDDEX_RelationalTable:
				  case OracleDDEXObjectTypes.OraDDEX_XMLTable:
				  case OracleDDEXObjectTypes.OraDDEX_ObjectTable:
					  {
						  // If there is no name available to
						  // specify a given table then return
						  // a complete list of tables
						  TableCollection coll = null;
						  // No name means "list all tables", optionally narrowed to one owner; a
						  // name means a single table looked up by owner and name.
						  if (name == null)
						  {
							  if (owner != null)
							  {
								  // The owner predicate gives a view of the full table collection
								  // that holds only that owner's tables, and that view is sorted
								  // with a comparer built from the owner. GetTables receives
								  // refresh by reference, so the getter can change the flag that
								  // is later reported back.
								  coll = this.GetTables(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								  coll.SortTheCollection(new OmoObjectComparer(owner));
							  }
							  else
							  {
								  // Without an owner restriction the full collection is sorted
								  // with a comparer built from the connection's own schema in
								  // m_ownerSchema.
								  coll = this.GetTables(ref refresh, false, false);
								  coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							  }
							  // On return refresh tells the caller whether the rows reflect a
							  // database fetch; when the getter did not set it, the caller's
							  // markAsRefreshedFromDB decides instead.
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;
							  // Performance measure
							  if (endIndex == -1)
							  {
								  // Example: 120 tables and no end restriction gives endIndex 120,
								  // so the loops below read items 0 to 119.
								  endIndex = coll.Count;
							  }
							  // collCount is the size of the whole collection or owner view, not
							  // of the page, so with 120 tables and a window of 0 to 50 it is
							  // still 120.
							  collCount = coll.Count;
							  // The cached table may be null on the first request; it is then
							  // created from the template further down.
							  dtbl = coll.DataTableCache.DataTable;

							  // When the cache reports valid rows for this window, the cached rows
							  // are returned as they are and only their IsRefreshedFromDB column
							  // is overwritten with the current flag, so no fill method runs.
							  if (coll.DataTableCache.IsValid(startIndex, endIndex))
							  {
								  coll.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
							  }
							  else
							  {
								  // Don't create a new table if one already exists
								  //if there are no tables in the Collection. It's possible to get here
								  // through the Data Explorer not having this property initialized and
								  // even though there are no tables will request a list of tables.
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  // All four table types share the same collection; the requested
								  // type selects the fill method, and so the column layout. The
								  // specialised fills cast with "as", so a table that is not of
								  // the requested kind reaches the fill method as null.
								  if (type == OracleDDEXObjectTypes.OraDDEX_Table)
								  {
									  // Fills only the requested window. Example: startIndex 50
									  // and endIndex 100 writes rows for coll[50] to coll[99], in
									  // the sorted order set above.
									  for (int i = startIndex; i < endIndex; i++)
									  {
										  TableBase tmpTbl = coll[i];
										  FillTableDtbl(dtbl, tmpTbl, refresh);
									  }
								  }
								  else if (type == OracleDDEXObjectTypes.OraDDEX_RelationalTable)
								  {
									  for (int i = startIndex; i < endIndex; i++)
									  {
										  TableBase tmpTbl = coll[i];
										  FillRelTableDtbl(dtbl, tmpTbl as RelationalTable);
									  }
								  }
								  else if (type == OracleDDEXObjectTypes.OraDDEX_ObjectTable)
								  {
									  for (int i = startIndex; i < endIndex; i++)
									  {
										  TableBase tmpTbl = coll[i];
										  FillObjectTableDtbl(dtbl, tmpTbl as ObjectTable);
									  }
								  }
								  else if (type == OracleDDEXObjectTypes.OraDDEX_XMLTable)
								  {
									  for (int i = startIndex; i < endIndex; i++)
									  {
										  TableBase tmpTbl = coll[i];
										  FillXMLTableDtbl(dtbl, tmpTbl as XMLTable);
									  }
								  }
								  // The table built for this window is stored in the collection's
								  // cache, so a repeated request with the same window can take the
								  // fast path above.
								  coll.DataTableCache.Add(dtbl);
							  }
						  }
						  else
						  {
							  // A local flag is used here so the getter's refresh result does not
							  // overwrite the caller's request before it has been evaluated for
							  // this one table.
							  bool isRefreshedFromDB = false;
							  coll = this.GetTables(ref isRefreshedFromDB, false, false);
							  // Tables are keyed by quoted owner and quoted name, such as
							  // "SCOTT"."EMP"; with no owner restriction the key contains an empty
							  // quoted owner.
							  TableBase tbl = coll["\"" + owner + "\".\"" + name + "\""];
							  // A table that is not found adds no rows, and the finally block
							  // still supplies a template table when dtbl is null. For a found
							  // table, an explicit Refresh runs only when a refresh was asked for
							  // and the collection getter did not already fetch from the database;
							  // with no request, the getter's result is reported.
							  if (tbl != null)
							  {
								  //check if initialized...
								  if (!tbl.IsInitialized)
									  tbl.Initialize();

								  //refresh 
								  if ((refresh == true) && (isRefreshedFromDB == false))
									  tbl.Refresh();
								  else if (refresh == false)
									  refresh = isRefreshedFromDB;

								  // Single objects keep their own DataTableCache; IsValid without
								  // a window checks the whole cached table.
								  dtbl = tbl.DataTableCache.DataTable;
								  if (tbl.DataTableCache.IsValid())
								  {
									  tbl.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
								  }
								  else
								  {
									  // Don't create a new table if one already exists
									  if (dtbl == null)
										  dtbl = this.GetDataTableTemplate(type);

									  if (type == OracleDDEXObjectTypes.OraDDEX_Table)
									  {
										  FillTableDtbl(dtbl, tbl, refresh);
									  }
									  else if (type == OracleDDEXObjectTypes.OraDDEX_RelationalTable)
									  {
										  FillRelTableDtbl(dtbl, tbl as RelationalTable);
									  }
									  else if (type == OracleDDEXObjectTypes.OraDDEX_ObjectTable)
									  {
										  FillObjectTableDtbl(dtbl, tbl as ObjectTable);
									  }
									  else if (type == OracleDDEXObjectTypes.OraDDEX_XMLTable)
									  {
										  FillXMLTableDtbl(dtbl, tbl as XMLTable);
									  }

									  // The freshly filled single-table row set is cached on the
									  // table object itself, not on the collection.
									  tbl.DataTableCache.Add(dtbl);
								  }
							  }
						  }
						  break;
					  }
				  // Columns belong to one table or view named by the owner and definer
				  // restrictions; the name restriction, when given, selects one column of it.
				  case OracleDDEXObjectTypes.OraDDEX_TableColumn:
				  case OracleDDEXObjectTypes.OraDDEX_ViewColumn:
				  {
					  // Response to OracleDDEXObjectTypes.OraDDEX_TableColumn
					  //if there is no name available to specify a given table 
					  // then return a complete list of colunms for each table

					  TableViewBase tbl_ = null;
					  bool isTblColRefreshedFromDB = false;
					  // The type decides whether the parent is searched among tables or among
					  // views; the parent is never searched in both.
					  if (type == OracleDDEXObjectTypes.OraDDEX_TableColumn)
						  tbl_ = this.GetTables(ref isTblColRefreshedFromDB, false, false)["\"" + owner + "\".\"" + definer + "\""];
					  if (type == OracleDDEXObjectTypes.OraDDEX_ViewColumn)
						  tbl_ = this.GetViews(ref isTblColRefreshedFromDB, false, false)["\"" + owner + "\".\"" + definer + "\""];

					  // When the parent table or view is not found nothing is written, and dtbl
					  // keeps whatever the caller passed in, or becomes a template in the finally
					  // block.
					  if (tbl_ != null)
					  {
						  // Check if initialized
						  if (!tbl_.IsInitialized)
							  tbl_.TableDDEXInitialize(sort);

						  // Snapshot of the columns-fetched flag taken before Columns is read.
						  // Comparing it with the flag afterwards shows whether reading Columns
						  // itself loaded the columns from the database.
						  bool haveAllTblColumnsFetched = tbl_.FetchedChildElemFlags.Columns;

						  ColumnCollection cols = tbl_.Columns;
						  // With no column name the whole column list is returned; otherwise a
						  // single column is looked up by its quoted name.
						  if (name == null)
						  {
							  // Set this flag only if the all the columns for all the
							  // tables are to be fetched
							  if (refresh == true)
							  {
								  // After Refresh the Columns property is read again and its cache
								  // is invalidated, so the cached table is rebuilt below instead
								  // of being served stale.
								  tbl_.Refresh();
								  cols = tbl_.Columns;
								  cols.DataTableCache.Invalidate();
							  }
							  else if (haveAllTblColumnsFetched == false)
								  refresh = tbl_.FetchedChildElemFlags.Columns;
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;
							  dtbl = cols.DataTableCache.DataTable;
							  if (cols.DataTableCache.IsValid(startIndex, endIndex))
							  {
								  cols.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
							  }
							  else
							  {
								  // Don't create a new table if one already exists
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  // Every column of the table is written, and the result is stored
								  // in the cache under the requested window.
								  foreach (Column tmpCol in cols)
									  FillColumnDtbl(dtbl, tmpCol, type, refresh);
								  cols.DataTableCache.Add(dtbl, startIndex, endIndex);
							  }
						  }
						  else
						  {
							  // Column names in the collection are quoted, so the name restriction
							  // is wrapped in double quotes before the lookup.
							  Column retRow = cols["\"" + name + "\""];
							  if (retRow != null)
							  {
								  //check if initialized...
								  if (!retRow.IsInitialized)
									  retRow.Initialize();

								  //refresh...
								  if (refresh == true)
									  retRow.Refresh();
								  // Performance measure
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;

								  dtbl = retRow.DataTableCache.DataTable;
								  if (retRow.DataTableCache.IsValid())
								  {
									  retRow.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
								  }
								  else
								  {
									  // Don't create a new table if one already exists
									  if (dtbl == null)
										  dtbl = this.GetDataTableTemplate(type);

									  FillColumnDtbl(dtbl, retRow, type, refresh);

									  retRow.DataTableCache.Add(dtbl);
								  }
							  }
						  }
					  }
					  break;
				  }
				  // Indexes of one table, named by the owner and definer restrictions; the name
				  // restriction, when given, selects a single index.
				  case OracleDDEXObjectTypes.OraDDEX_Index:
				  {
					  bool dummyBool = false;
					  // The refresh result from GetTables is not used in this branch, so it goes
					  // into a throwaway variable.
					  TableBase tbl = this.GetTables(ref dummyBool, false, false)["\"" + owner + "\".\"" + definer + "\""];
					  // If there is no name available to specify a given index
					  // then return a complete list of indexes
					  // Don't create a new table if one already exists
					  if (dtbl == null)
						  dtbl = this.GetDataTableTemplate(type);

					  // IndexSortString is set before Indexes is first read below, so the index
					  // collection is built with that sort.
					  if (tbl != null)
					  {
						  //The Index collection will automatically pick up comparers to sort according to the
						  //specified sort string.
						  tbl.IndexSortString = sort;

						  //check if initialized...
						  if (!tbl.IsInitialized)
							  tbl.Initialize();

						  // Cache this value as calling this twice leads to two separate
						  // database queries
						  bool haveAllIndexesFetched = tbl.FetchedChildElemFlags.Indexes;

						  // Indexes is read here, before the refresh decision below; after a
						  // Refresh this reference is still the one iterated.
						  IndexCollection coll = tbl.Indexes;
						  if (name == null)
						  {
							  //refresh...
							  if (refresh == true)
								  tbl.Refresh();
							  else
								if (haveAllIndexesFetched == false)
								  refresh = tbl.FetchedChildElemFlags.Indexes;

							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;
							  foreach (Index indx in coll)
							  {
								  // DataRowCollection.Add maps values by position, so this order
								  // must match the column order of the index template: owner,
								  // name, index type, table owner, table name, refreshed flag,
								  // tablespace and uniqueness.
								  dtbl.Rows.Add(indx.OwnerSchemaName,
									  indx.Name,
									  indx.IndexType.ToString(),
									  indx.Parent.OwnerSchemaName,
									  indx.Parent.Name,
									  refresh,
									  indx.TableSpace,
									  indx.IsUnique ? "UNIQUE" : "NONUNIQUE");
							  }
						  }
						  else
						  {
							  // A single index found by its quoted name gets one row in the same
							  // positional layout as the list rows above.
							  Index retIndx = coll["\"" + name + "\""];
							  if (retIndx != null)
							  {
								  //check if initialized...
								  if (!retIndx.IsInitialized)
									  retIndx.Initialize();

								  //refresh...
								  if (refresh == true)
									  retIndx.Refresh();
								  // Performance measure
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;

								  dtbl.Rows.Add(retIndx.OwnerSchemaName,
									  retIndx.Name,
									  retIndx.IndexType.ToString(),
									  retIndx.Parent.OwnerSchemaName,
									  retIndx.Parent.Name,
									  refresh,
									  retIndx.TableSpace,
									  retIndx.IsUnique ? "UNIQUE" : "NONUNIQUE");
							  }
						  }
					  }
					  break;
				  }

				  #region Index columns by table
				  // Indexed columns of one table; the parent restriction (resource) narrows them
				  // to one index, and without it the columns of every index of the table are
				  // listed.
				  case OracleDDEXObjectTypes.OraDDEX_IndexColumn:
				  {

					  bool dummyBool = false;
					  TableBase tbl = this.GetTables(ref dummyBool, false, false)["\"" + owner + "\".\"" + definer + "\""];
					  // Don't create a new table if one already exists
					  if (dtbl == null)
						  dtbl = this.GetDataTableTemplate(type);

					  if (tbl != null)
					  {
						  //check if initialized...
						  if (!tbl.IsInitialized)
							  tbl.Initialize();

						  IndexCollection indxColl = tbl.Indexes;
						  // An empty string is treated like a null resource, so both list the
						  // columns of all indexes.
						  if (resource != null && resource.Length > 0)
						  {
							  IndexedColumnCollection coll;
							  Index indx = indxColl["\"" + resource + "\""];
							  //refresh...
							  if (indx != null)
							  {
								  // A refresh reloads this one index before its IndexedColumns
								  // collection is read.
								  if (refresh == true)
									  indx.Refresh();

								  coll = indx.IndexedColumns;

								  foreach (IndexedColumn indxCol in coll)
								  {
									  // Each row names the index through Parent and the table
									  // through Parent.Parent. The column name is unquoted for
									  // display, the ordinal comes from the indexed column, and
									  // the sort direction is written as Y for ascending and N
									  // otherwise.
									  dtbl.Rows.Add(indxCol.OwnerSchemaName,
										  indxCol.Parent.Name,
										  indxCol.Parent.Parent.OwnerSchemaName,
										  indxCol.Parent.Parent.Name,
										  Utils.RemoveQuotes(indxCol.Name),
										  indxCol.Ordinal,
										  refresh,
										  indxCol.Expression,
										  indxCol.Ascending ? "Y" : "N");
								  }
							  }
						  }
						  else
						  {
							  // Same row layout as the single-index path above, repeated for each
							  // index of the table; each index is refreshed on its own when a
							  // refresh is requested.
							  foreach (Index indx in indxColl)
							  {
								  {
									  IndexedColumnCollection coll;
									  if (indx != null)
									  {
										  if (refresh == true)
											  indx.Refresh();

										  coll = indx.IndexedColumns;

										  foreach (IndexedColumn indxCol in coll)
										  {
											  dtbl.Rows.Add(indxCol.OwnerSchemaName,
												  indxCol.Parent.Name,
												  indxCol.Parent.Parent.OwnerSchemaName,
												  indxCol.Parent.Parent.Name,
												  Utils.RemoveQuotes(indxCol.Name),
												  indxCol.Ordinal,
												  refresh,
												  indxCol.Expression,
												  indxCol.Ascending ? "Y" : "N");
										  }
									  }
								  }
							  }
						  }
					  }
					  break;
				  }

				  #endregion

				  #region Table/View Triggers
				  // Triggers hang off either a table or a view; the requested type decides which
				  // collection is searched for the parent named by owner and definer.
				  case OracleDDEXObjectTypes.OraDDEX_TableTrigger:
				  case OracleDDEXObjectTypes.OraDDEX_ViewTrigger:
				  {
					  bool dummyBool = false;
					  TableViewBase tbl;

					  if (type == OracleDDEXObjectTypes.OraDDEX_TableTrigger)
						  tbl = this.GetTables(ref dummyBool, false, false)["\"" + owner + "\".\"" + definer + "\""];
					  else
						  tbl = this.GetViews(ref dummyBool, false, false)["\"" + owner + "\".\"" + definer + "\""];

					  // Don't create a new table if one already exists
					  if (dtbl == null)
						  dtbl = this.GetDataTableTemplate(type);

					  if (tbl != null)
					  {
						  //check if initialized...
						  if (!tbl.IsInitialized)
							  tbl.Initialize();

						  if (name == null)
						  {
							  // The triggers-fetched flag is read before GetTriggersFromDB, which
							  // receives the caller's refresh request, so the flag afterwards
							  // shows whether this call loaded the triggers.
							  bool cacheWasTriggersFetched = tbl.FetchedChildElemFlags.Triggers;
							  DMLTriggerCollection coll = tbl.GetTriggersFromDB(refresh, true);
							  if (refresh == false && cacheWasTriggersFetched == false)
								  refresh = tbl.FetchedChildElemFlags.Triggers;
							  // Performance measure
							  if (refresh == false)
								 refresh = markAsRefreshedFromDB;

							  // Each trigger is initialized before its row is written, so the fill
							  // method works on loaded trigger details.
							  foreach (DMLTrigger dmlTrigger in coll)
							  {
								  //Initialize
								   if (!dmlTrigger.IsInitialized)
										dmlTrigger.Initialize();

								  FillDMLTriggerDtbl(dtbl, dmlTrigger, refresh);
							  }
						  }
						  else
						  {
							  // For a single trigger the collection is read without a forced
							  // reload; only the matching trigger is refreshed when a refresh is
							  // asked.
							  DMLTriggerCollection coll = tbl.GetTriggersFromDB(false, true);
							  DMLTrigger dmlTrigger = coll[OmoObject.AddQuotes(name)];
							  if (dmlTrigger != null)
							  {
								  //Initialize
								  if (!dmlTrigger.IsInitialized)
									  dmlTrigger.Initialize();

								  // Refresh
								  if (refresh == true)
									  dmlTrigger.Refresh();
								  // Performance measure
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;

								  FillDMLTriggerDtbl(dtbl, dmlTrigger, refresh);
							  }
						  }
					  }
					  break;
				  }

				  #endregion Triggers

				  #region Constraints

				  // Constraints are searched first among tables and, when no table matches, among
				  // views with the same quoted key.
				  case OracleDDEXObjectTypes.OraDDEX_Constraint:
				  {
					  bool dummyBool1 = false;
					  TableBase tbl = this.GetTables(ref dummyBool1, false, false)["\"" + owner + "\".\"" + definer + "\""];
					  TableViewBase tblOrView = tbl;
					  if (tbl == null)
					  {
						  ViewCollection vColl = this.GetViews(ref dummyBool1, false, false);
						  tblOrView = vColl["\"" + owner + "\".\"" + definer + "\""];
					  }

					  if (tblOrView != null)
					  {
						  //check if initialized...
						  if (!tblOrView.IsInitialized)
							  tblOrView.Initialize();

						  // The flag read here is not consulted later in this branch.
						  bool haveAllChildConstraintsBeenFetched = tblOrView.FetchedChildElemFlags.Constraints;

						  ConstraintCollection coll = tblOrView.Constraints;
						  // Regular and referencing constraints are kept in separate collections;
						  // both feed the list below, while a single lookup picks one of them by
						  // constraintType.
						  ConstraintCollection refCollection = tblOrView.RefConstraints;
						  if (name == null)
						  {
							  // Refresh reloads the whole table or view and then invalidates the
							  // regular constraint cache, so the cached table is not reused.
							  if (refresh == true)
							  {
								  // Fetch from db
								  tblOrView.Refresh();
								  // Invalidate the cache
								  coll.DataTableCache.Invalidate();
							  }
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  dtbl = coll.DataTableCache.DataTable;
							  // The cache that decides reuse belongs to the regular constraint
							  // collection, but it stores rows from both collections, because the
							  // combined table is added to it below.
							  if (coll.DataTableCache.IsValid(startIndex, endIndex))
							  {
								  coll.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
							  }
							  else
							  {
								  // Don't create a new table if one already exists
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  // Regular and reference constraints
								  foreach (System.Collections.ICollection tmpConstraint in new System.Collections.ICollection[] { coll, refCollection })
								  {
									  // Both collections are walked in order, regular first and
									  // then referencing, and each constraint is initialized
									  // before its row is filled.
									  foreach (ConstraintBase tmpItem in tmpConstraint)
									  {
										  //check if initialized...
										  if (!tmpItem.IsInitialized)
											  tmpItem.Initialize();
										  FillConstraintDtbl(dtbl, tmpItem, refresh);
									  }
								  }

								  coll.DataTableCache.Add(dtbl, startIndex, endIndex);
							  }
						  }
						  else
						  {
							  ConstraintBase retRow;
							  // Only the exact string "Ref" selects the referencing collection;
							  // any other value or none searches the regular constraints.
							  if (constraintType != null && constraintType.Equals("Ref"))
								  retRow = refCollection[OmoObject.AddQuotes(name)];
							  else
								  retRow = coll[OmoObject.AddQuotes(name)];

							  if (retRow != null)
							  {
								  //check if initialized...
								  if (!retRow.IsInitialized)
									  retRow.Initialize();

								  //refresh...
								  if (refresh == true)
									  retRow.Refresh();
								  // Performance measure
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;

								  dtbl = retRow.DataTableCache.DataTable;
								  if (retRow.DataTableCache.IsValid())
								  {
									  retRow.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
								  }
								  else
								  {
									  // Don't create a new table if one already exists
									  if (dtbl == null)
										  dtbl = this.GetDataTableTemplate(type);

									  FillConstraintDtbl(dtbl, retRow, refresh);

									  retRow.DataTableCache.Add(dtbl);
								  }
							  }
						  }
					  }
					  break;
				  }
				  #endregion Constraints

				  #region Constraint columns by table
				  // One row per column of each constraint on the table or view; the resource
				  // restriction names a single constraint, otherwise all constraints are listed.
				  case OracleDDEXObjectTypes.OraDDEX_ConstraintColumn:
				  {
					  bool isRefreshedFromDB = false;
					  TableBase tbl = this.GetTables(ref isRefreshedFromDB, false, false)["\"" + owner + "\".\"" + definer + "\""];
					  TableViewBase tblOrView = tbl;
					  if (tbl == null)
					  {
						  ViewCollection vColl = this.GetViews(ref isRefreshedFromDB, false, false);
						  tblOrView = vColl["\"" + owner + "\".\"" + definer + "\""];
					  }

					  if (tblOrView != null)
					  {
						  //check if initialized...
						  if (!tblOrView.IsInitialized)
							  tblOrView.Initialize();

						  ConstraintCollection coll = tblOrView.Constraints;
						  ConstraintCollection refCollection = tblOrView.RefConstraints;
						  if (resource == null || resource.Length == 0)
						  {
							  // The regular constraint collection holds the combined column table
							  // in ColumnNamesDataTable; once set, it is returned directly and the
							  // loop below is skipped.
							  if (coll.ColumnNamesDataTable != null)
							  {
								  dtbl = coll.ColumnNamesDataTable;
							  }
							  else
							  {
								  // Don't create a new table if one already exists
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  // Regular and reference constraints
								  foreach (System.Collections.ICollection tmpConstraint in new System.Collections.ICollection[] { coll, refCollection })
								  {
									  foreach (ConstraintBase tmpItem in tmpConstraint)
									  {
										  // Null entries are skipped; every other constraint is
										  // initialized and optionally refreshed before its column
										  // names are read.
										  if (tmpItem != null)
										  {
											  // Written in such a way, because Oracle Constraints remain valid
											  // Even after the constraint is dropped
											  if (!tmpItem.IsInitialized)
												  tmpItem.Initialize();

											  if (refresh == true)
												  tmpItem.Refresh();

											  // ColumnNames is a SortedList, so GetByIndex walks
											  // the columns in key order; that order is what the i
											  // + 1 ordinal records.
											  System.Collections.SortedList cols = tmpItem.ColumnNames;
											  int colsCount = cols.Count;
											  for (int i = 0; i < colsCount; i++)
											  {
												  // For a foreign key the referenced column is found
												  // by the same SortedList key as the local column,
												  // pairing each local column with its target; other
												  // constraint kinds get an empty string. Example: a
												  // two-column foreign key gives rows with ordinals 1
												  // and 2, each carrying its referenced column.
												  dtbl.Rows.Add(tmpItem.OwnerSchemaName,
													  tmpItem.Name,
													  refresh,
													  tmpItem.Parent.Name,
													  Utils.RemoveQuotes(cols.GetByIndex(i) as string),
													  i + 1,
													  tmpItem is ForeignKeyConstraint ? Utils.RemoveQuotes((tmpItem as ForeignKeyConstraint).ReferencedColumnNames[(cols.GetKey(i))] as string) : string.Empty);
											  }
										  }
									  }
								  }

								  // The combined table is stored on the regular constraint
								  // collection, which is where the check at the start of this path
								  // looks for it.
								  coll.ColumnNamesDataTable = dtbl;
							  }
						  }
						  else
						  {
							  ConstraintBase retRow;
							  if (constraintType != null && constraintType.Equals("Ref"))
								  retRow = refCollection[OmoObject.AddQuotes(resource)];
							  else
								  retRow = coll[OmoObject.AddQuotes(resource)];
							  if (retRow != null)
							  {
								  //check if initialized...
								  if (!retRow.IsInitialized)
									  retRow.Initialize();

								  //refresh...
								  if (refresh == true)
									  retRow.Refresh();
								  // Performance measure
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;

								  // Each constraint keeps a separate cache for its column rows,
								  // apart from the DataTableCache used for its constraint row.
								  dtbl = retRow.ColumnNamesDataTableCache.DataTable;
								  if (retRow.ColumnNamesDataTableCache.IsValid())
								  {
									  retRow.ColumnNamesDataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
								  }
								  else
								  {
									  // Don't create a new table if one already exists
									  if (dtbl == null)
										  dtbl = this.GetDataTableTemplate(type);

									  System.Collections.SortedList cols = retRow.ColumnNames;

									  // One row per column
									  int colsCount = cols.Count;
									  for (int i = 0; i < colsCount; i++)
									  {
										  dtbl.Rows.Add(retRow.OwnerSchemaName,
											  retRow.Name,
											  refresh,
											  retRow.Parent.Name,
											  Utils.RemoveQuotes(cols.GetByIndex(i) as string),
											  i + 1,
											  (retRow is ForeignKeyConstraint) ? Utils.RemoveQuotes((retRow as ForeignKeyConstraint).ReferencedColumnNames[(cols.GetKey(i))] as string) : string.Empty);
									  }

									  retRow.ColumnNamesDataTableCache.Add(dtbl);
								  }
							  }
						  }
					  }
					  break;
				  }
				  #endregion Constraint columns by table

				  #region Views
				  // Views follow the same list-or-single pattern as tables: owner view and sort,
				  // paging window, collection cache, and fill method chosen by the view type.
				  case OracleDDEXObjectTypes.OraDDEX_View:
				  case OracleDDEXObjectTypes.OraDDEX_RelationalView:
				  case OracleDDEXObjectTypes.OraDDEX_XMLView:
				  case OracleDDEXObjectTypes.OraDDEX_ObjectView:
					  {
						  // If there is no name available to
						  // specify a given view then return
						  // a complete list of views

						  ViewCollection coll = null;
						  if (name == null)
						  {
							  if (owner != null)
							  {
								  coll = this.GetViews(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								  coll.SortTheCollection(new OmoObjectComparer(owner));
							  }
							  else
							  {
								  coll = this.GetViews(ref refresh, false, false);
								  coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							  }

							  // Performance measure
							  if (endIndex == -1)
							  {
								  endIndex = coll.Count;
							  }
							  collCount = coll.Count;
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  dtbl = coll.DataTableCache.DataTable;
							  if (coll.DataTableCache.IsValid(startIndex, endIndex))
							  {
								  coll.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
							  }
							  else
							  {
								  // Don't create a new table if one already exists
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  // Unlike the plain View fill, the relational, object and XML
								  // view fills initialize each view in the window before writing
								  // it.
								  switch (type)
								  {
									  case OracleDDEXObjectTypes.OraDDEX_View:
										  for (int i = startIndex; i < endIndex; i++)
										  {
											  ViewBase tmpView = coll[i];
											  FillViewDtbl(dtbl, tmpView, refresh);
										  }
										  break;
									  case OracleDDEXObjectTypes.OraDDEX_RelationalView:
										  for (int i = startIndex; i < endIndex; i++)
										  {
											  ViewBase tmpView = coll[i];
											  if (!tmpView.IsInitialized)
												  tmpView.Initialize();

											  FillRelViewDtbl(dtbl, tmpView as RelationalView);
										  }
										  break;
									  case OracleDDEXObjectTypes.OraDDEX_ObjectView:
										  for (int i = startIndex; i < endIndex; i++)
										  {
											  ViewBase tmpView = coll[i];
											  if (!tmpView.IsInitialized)
												  tmpView.Initialize();

											  FillObjectViewDtbl(dtbl, tmpView as ObjectView);
										  }
										  break;
									  case OracleDDEXObjectTypes.OraDDEX_XMLView:
										  for (int i = startIndex; i < endIndex; i++)
										  {
											  ViewBase tmpView = coll[i];
											  if (!tmpView.IsInitialized)
												  tmpView.Initialize();

											  FillXMLViewDtbl(dtbl, tmpView as XMLView);
										  }
										  break;
								  }
								  coll.DataTableCache.Add(dtbl);
							  }
						  }
						  else
						  {
							  // A single view is looked up with a local refresh flag; an explicit
							  // Refresh runs only when one was asked and the getter did not
							  // already fetch. The result is then stored in the view's own cache.
							  bool isRefreshedFromDB = false;
							  coll = this.GetViews(ref isRefreshedFromDB, false, false);
							  ViewBase retRow = coll["\"" + owner + "\".\"" + name + "\""];
							  if (retRow != null)
							  {
								  //check if initialized...
								  if (!retRow.IsInitialized)
									  retRow.Initialize();

								  //refresh...
								  if ((refresh == true) && (isRefreshedFromDB == false))
									  retRow.Refresh();
								  else if (refresh == false)
									  refresh = isRefreshedFromDB;
								  // Performance measure
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;

								  dtbl = retRow.DataTableCache.DataTable;
								  if (retRow.DataTableCache.IsValid())
								  {
									  retRow.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
								  }
								  else
								  {
									  // Don't create a new table if one already exists
									  if (dtbl == null)
										  dtbl = this.GetDataTableTemplate(type);

									  switch (type)
									  {
										  case OracleDDEXObjectTypes.OraDDEX_View:
											  FillViewDtbl(dtbl, retRow, refresh);
											  break;
										  case OracleDDEXObjectTypes.OraDDEX_RelationalView:
											  FillRelViewDtbl(dtbl, retRow as RelationalView);
											  break;
										  case OracleDDEXObjectTypes.OraDDEX_ObjectView:
											  FillObjectViewDtbl(dtbl, retRow as ObjectView);
											  break;
										  case OracleDDEXObjectTypes.OraDDEX_XMLView:
											  FillXMLViewDtbl(dtbl, retRow as XMLView);
											  break;
									  }
									  retRow.DataTableCache.Add(dtbl);
								  }
							  }
						  }
						  break;
					  }
				  #endregion Views

				  #region Sub programs
				  // Procedures and functions are separate collections; the type selects which one
				  // is listed or searched.
				  case OracleDDEXObjectTypes.OraDDEX_Procedure:
				  case OracleDDEXObjectTypes.OraDDEX_Function:
				  {
					  StoredProcedureCollection spColl = null;
					  FunctionCollection fnColl = null;

					  //  If there is no name available to
					  // specify a given stored_procedure then return
					  // a complete list of stored_procedures
					  if (name == null)
					  {
						  if (type == OracleDDEXObjectTypes.OraDDEX_Procedure)
						  {
							  if (owner != null)
							  {
								  // The owner restriction narrows the procedures to a sorted owner
								  // view; without it the whole collection is sorted against the
								  // connection schema.
								  spColl = this.GetStoredProcedures(ref refresh, false, true, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								  spColl.SortTheCollection(new OmoObjectComparer(owner));
							  }
							  else
							  {
								  spColl = this.GetStoredProcedures(ref refresh, false, true, false);
								  spColl.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							  }

							  // Performance measure
							  if (endIndex == -1)
							  {
								  endIndex = spColl.Count;
							  }
							  // collCount is the unpaged size of the collection.
							  collCount = spColl.Count;
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  dtbl = spColl.DataTableCache.DataTable;
							  if (spColl.DataTableCache.IsValid(startIndex, endIndex))
							  {
								  spColl.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
							  }
							  else
							  {
								  // Don't create a new table if one already exists
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  // Fills the requested window of procedures. Example: 30
								  // procedures with no end restriction gives rows for items 0 to
								  // 29 and a collCount of 30.
								  for (int i = startIndex; i < endIndex; i++)
								  {
									  StoredProcedure tmpSP = spColl[i];
									  FillFuncProcDtbl(dtbl, tmpSP, refresh);
								  }
								  // The table is cached under the requested window, so only a
								  // request whose window the cache reports as valid reuses it.
								  spColl.DataTableCache.Add(dtbl, startIndex, endIndex);
							  }
						  }
						  else
						  {
							  if (owner != null)
							  {
								  // Same flow as the procedure list, using the function collection
								  // instead.
								  fnColl = this.GetFunctions(ref refresh, false, true, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								  fnColl.SortTheCollection(new OmoObjectComparer(owner));
							  }
							  else
							  {
								  fnColl = this.GetFunctions(ref refresh, false, true, false);
								  fnColl.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							  }

							  // Performance measure
							  if (endIndex == -1)
							  {
								  endIndex = fnColl.Count;
							  }
							  collCount = fnColl.Count;
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  dtbl = fnColl.DataTableCache.DataTable;
							  if (fnColl.DataTableCache.IsValid(startIndex, endIndex))
							  {
								  fnColl.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
							  }
							  else
							  {
								  // Don't create a new table if one already exists
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  for (int i = startIndex; i < endIndex; i++)
								  {
									  Function tmpFn = fnColl[i];
									  FillFuncProcDtbl(dtbl, tmpFn, refresh);
								  }
								  fnColl.DataTableCache.Add(dtbl, startIndex, endIndex);
							  }
						  }
					  }
					  else
					  {
						  // For a single object the procedure collection is searched when the type
						  // is Procedure and the function collection otherwise; the object is not
						  // searched in both.
						  FunctionProcedureBase retRow = null;
						  bool isRefreshedFromDB = false;
						  if (type == OracleDDEXObjectTypes.OraDDEX_Procedure)
						  {
							  spColl = this.GetStoredProcedures(ref isRefreshedFromDB, false, true, false);
							  retRow = spColl["\"" + owner + "\".\"" + name + "\""];
						  }
						  else
						  {
							  fnColl = this.GetFunctions(ref isRefreshedFromDB, false, true, false);
							  retRow = fnColl["\"" + owner + "\".\"" + name + "\""];
						  }
						  if (retRow != null)
						  {
							  //check if initialized...
							  if (!retRow.IsInitialized)
								  retRow.Initialize();

							  // Check the refresh logic
							  if ((refresh == true) && (isRefreshedFromDB == false))
								  retRow.Refresh();

							  // Performance measure
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;
							  dtbl = retRow.DataTableCache.DataTable;
							  if (retRow.DataTableCache.IsValid())
							  {
								  retRow.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
							  }
							  else
							  {
								  // Don't create a new table if one already exists
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  // The single procedure or function row is filled into the table,
								  // created from the template when no cached table exists.
								  FillFuncProcDtbl(dtbl, retRow, refresh);
							  }
						  }
					  }
					  break;
				  }
				  // Methods inside packages. Without a parent package (resource) every method of
				  // every listed package is returned; with one, that package's methods or a single
				  // overloaded method are returned.
				  case OracleDDEXObjectTypes.OraDDEX_PackageProcedure:
				  case OracleDDEXObjectTypes.OraDDEX_PackageFunction:
				  case OracleDDEXObjectTypes.OraDDEX_PackageMethod:
				  {   //Retieves only those packagemethods that are methods of a package instance
					  PackageCollection pkgColl = null;
					  if (resource == null)
					  {
						  if (owner != null)
						  {
							  pkgColl = this.GetPackages(ref refresh, false, true, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
							  pkgColl.SortTheCollection(new OmoObjectComparer(owner));
						  }
						  else
						  {
							  // Without an owner restriction the whole package collection is read,
							  // with a different third argument to GetPackages than in the owner
							  // branch.
							  pkgColl = this.GetPackages(ref refresh, false, false, false);
							  pkgColl.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
						  }

						  dtbl = pkgColl.DataTableCache.DataTable;
						  if (pkgColl.DataTableCache.IsValid(startIndex, endIndex))
						  {
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;
							  pkgColl.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
						  }
						  else
						  {
							  // Don't create a new table if one already exists
							  if (dtbl == null)
								  dtbl = this.GetDataTableTemplate(type);

							  // Every package is collected under its "owner.name" key so that
							  // Package.BatchInitialize can initialize them in one batch before
							  // each package's Methods collection is read below.
							  System.Collections.Hashtable uninitedPkgs = new System.Collections.Hashtable();
							  foreach (Package pkg in pkgColl)
							  {
								  uninitedPkgs.Add(string.Format("{0}.{1}", pkg.OwnerSchemaName, pkg.Name), pkg);
							  }
							  if (uninitedPkgs.Count > 0)
								  Package.BatchInitialize(uninitedPkgs, this, true);
							  bool haveAllPackageMethodsBeenFetchedForThisPkg = false;
							  foreach (Package pkg in pkgColl)
							  {
								  // Per package, the methods-fetched flag is read before Methods
								  // is accessed; when no refresh was asked, refresh takes the flag
								  // read afterwards. Once refresh turns true it stays true for all
								  // later packages in the loop.
								  haveAllPackageMethodsBeenFetchedForThisPkg = pkg.m_isMethodsFetched;
								  PackageMethodCollection methColl = pkg.Methods;
								  if (refresh == false && haveAllPackageMethodsBeenFetchedForThisPkg == false)
									  refresh = pkg.m_isMethodsFetched;
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;
								  foreach (PackageMethod method in methColl)
								  {
									  FillPkgFuncProcDtbl(dtbl, method, true, true, refresh);
								  }
							  }
							  // The combined method rows for all packages are cached on the
							  // package collection under the requested window.
							  pkgColl.DataTableCache.Add(dtbl, startIndex, endIndex);
						  }
					  }
					  else
					  {
						  // A single package is found by quoted owner and quoted resource name,
						  // using a local refresh flag.
						  bool pkgIsRefreshedFromDB = false;
						  pkgColl = this.GetPackages(ref pkgIsRefreshedFromDB, false, true, false);
						  Package pkg_ = pkgColl["\"" + owner + "\".\"" + resource + "\""];

						  if (pkg_ != null)
						  {
							  if (!pkg_.IsInitialized)
								  pkg_.Initialize();

							  if (name == null)
							  {
								  if (refresh == true)
									  pkg_.Refresh();

								  if (refresh == false)
								  {
									  // Without a refresh request, the getter's result is reported
									  // only when it fetched from the database.
									  if (pkgIsRefreshedFromDB == true)
										  refresh = pkgIsRefreshedFromDB;
								  }

									 // Set this flag only if the all the packageMethods of the 
									 // package is to be fetched.
										bool pkgAlreadyHadPkgMethodsFetched = pkg_.m_isMethodsFetched;
										// The snapshot above is taken before Methods is read, so
										// the comparison that follows reports whether this access
										// loaded the methods.
										PackageMethodCollection pkgMethColl = pkg_.Methods;

										if (refresh == false && pkgAlreadyHadPkgMethodsFetched == false)
											refresh = pkg_.m_isMethodsFetched;
									 if (refresh == false)
										 refresh = markAsRefreshedFromDB;

									 dtbl = pkgMethColl.DataTableCache.DataTable;
									 if (pkgMethColl.DataTableCache.IsValid(startIndex, endIndex))
									 {
										 pkgMethColl.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", true);
									 }
									 else
									 {
										 // Don't create a new table if one already exists
										 if (dtbl == null)
											 dtbl = this.GetDataTableTemplate(type);

										 // Each method is initialized before its row is written;
										 // the table is cached on the package's own method
										 // collection.
										 foreach (PackageMethod method in pkgMethColl)
										 {
											 if (!method.IsInitialized)
												 method.Initialize();

											 FillPkgFuncProcDtbl(dtbl, method, true, false, refresh);
										 }
										 pkg_.Methods.DataTableCache.Add(dtbl, startIndex, endIndex);
									 }								 
							  }
							  else
							  {
								  // The overloaded method is chosen by name and the id
								  // restriction, cast from uint to int; with no id restriction
								  // that value is 0. An id above int.MaxValue wraps to a negative
								  // number in the cast.
								  PackageMethod meth = null;
								  // As we have just this single method the information could be filled 
								  // or refilled only if refresh is set to true
								  if ((meth = pkg_.Methods.GetOverloadedMethod(name, (int)id)) != null)
								  {
									  // A single method keeps its own cache, and it is rebuilt
									  // only when that cache is not valid.
									  dtbl = meth.DataTableCache.DataTable;
									  if (meth.DataTableCache.IsValid())
									  {
										  meth.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
									  }
									  else
									  {
										  // Don't create a new table if one already exists
										  if (dtbl == null)
											  dtbl = this.GetDataTableTemplate(type);

										  if (!meth.IsInitialized)
											  meth.Initialize();

										  if (refresh == true)
											  meth.Refresh();

										  FillPkgFuncProcDtbl(dtbl, meth, true, false, true);
										  meth.DataTableCache.Add(dtbl);
									  }
								  }
							  }
						  }
					  }
					  break;
				  }

				  // Packages are written straight into dtbl without a collection cache; list and
				  // single lookups follow the owner, paging and refresh pattern used for other
				  // schema objects.
				  case OracleDDEXObjectTypes.OraDDEX_Package:
					  {
						  PackageCollection pkgColl = null;
						  // Listind the object names

						  // Don't create a new table if one already exists
						  if (dtbl == null)
							  dtbl = this.GetDataTableTemplate(type);

						  if (name == null)
						  {   // List all the packages
							  if (owner != null)
							  {
								  pkgColl = this.GetPackages(ref refresh, false, true, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								  pkgColl.SortTheCollection(new OmoObjectComparer(owner));
							  }
							  else
							  {
								  pkgColl = this.GetPackages(ref refresh, false, true, false);
								  pkgColl.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							  }

							  // Performance measure
							  if (endIndex == -1)
							  {
								  endIndex = pkgColl.Count;
							  }
							  collCount = pkgColl.Count;
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  // Set the column value in the table for which we know that it has already been fetched.
							  for (int i = startIndex; i < endIndex; i++)
							  {
								  Package tmpPkg = pkgColl[i];
								  // Each package in the window is written to dtbl directly, so
								  // rows are added to whatever table the caller passed in.
								  FillPkgDtbl(dtbl, tmpPkg, refresh);
							  }
						  }
						  else
						  {
							  bool isRefreshedFromDB = false;
							  pkgColl = this.GetPackages(ref isRefreshedFromDB, false, true, false);
							  Package pkg_ = pkgColl["\"" + owner + "\".\"" + name + "\""];
							  if (pkg_ != null)
							  {
								  if (!pkg_.IsInitialized)
									  pkg_.Initialize();

								  if (refresh == true && isRefreshedFromDB == false)
									  pkg_.Refresh();

								  if (refresh == false)
									  refresh = isRefreshedFromDB;
								  // Performance measure
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;

								  // One row for the named package; refresh reports the getter's
								  // result when no refresh was asked, and otherwise falls back to
								  // markAsRefreshedFromDB.
								  FillPkgDtbl(dtbl, pkg_, refresh);
							  }
						  }
						  break;
					  }
				  // A package body is only returned for a named package; without a name this
				  // branch adds no rows.
				  case OracleDDEXObjectTypes.OraDDEX_PackageBody:
					  {   // Don't create a new table if one already exists
						  if (dtbl == null)
							  dtbl = this.GetDataTableTemplate(type);

						  if (name != null)
						  {   // Get individual package body information
							  bool hasPackRefreshedStateResulted = false;
							  Package pkg_ = this.GetPackages(ref hasPackRefreshedStateResulted, false, true, false)["\"" + owner + "\".\"" + name + "\""];

							  if (pkg_ != null)
							  {
								  if (!pkg_.IsInitialized)
									  pkg_.Initialize();

								  bool didCntFetchPkgBdy_isBdyFetched = pkg_.m_bPkgBodyFetched;
								  // A refresh of the body runs only when it was asked and the body
								  // had already been fetched; when it had not, reading Body below
								  // loads it anyway.
								  bool willRefresh = (refresh == true && didCntFetchPkgBdy_isBdyFetched == true) ? true : false;

								  PackageBody bdy = pkg_.Body;
								  if (bdy != null)
								  {
									  if (!bdy.IsInitialized)
										  bdy.Initialize();

									  if (willRefresh == true)
									  {
										  refresh = willRefresh;
										  bdy.Refresh();
									  }
									  else if (refresh == false)
									  {
										  // With no refresh requested and the body not fetched
										  // before, refresh reports the flag after Body was read,
										  // so it is true when this call loaded the body.
										  if (didCntFetchPkgBdy_isBdyFetched == false)
											  refresh = pkg_.m_bPkgBodyFetched;
									  }
									  FillPkgDtbl(dtbl, bdy, refresh);
								  }
							  }
						  }
						  break;
					  }
				  #endregion  Sub programs

				  #region Connection

				  // One row describing this connection, after an optional Refresh of the
				  // connection itself.
				  case OracleDDEXObjectTypes.OraDDEX_Connection:
					  {
						  if (refresh == true)
							  this.Refresh();

						  // Don't create a new table if one already exists
						  if (dtbl == null)
							  dtbl = this.GetDataTableTemplate(type);

						  // Values are positional: user id, TNS alias, role text, Java support,
						  // whether the native type list contains XMLTYPE, and the owner schema.
						  dtbl.Rows.Add(this.UserID,
							  this.TnsAlias,
							  this.Role.ToString(),
							  this.IsJavaSupported,
							  this.GetDbNativeTypes().Contains("XMLTYPE"),
							  this.OwnerSchemaName);
						  break;
					  }

				  // One row with the TNS alias and the server version, after an optional Refresh.
				  case OracleDDEXObjectTypes.OraDDEX_Database:
					  {
						  if (refresh == true)
							  this.Refresh();

						  // Don't create a new table if one already exists
						  if (dtbl == null)
							  dtbl = this.GetDataTableTemplate(type);

						  dtbl.Rows.Add(this.TnsAlias,
							  this.ServerVersion);
						  break;
					  }

				  #endregion

				  #region Schemas/Users

				  // Users and schemas share one collection, and both types produce the same rows.
				  case OracleDDEXObjectTypes.OraDDEX_User:
				  case OracleDDEXObjectTypes.OraDDEX_Schema:
					  {
						  // Like Views, Synonyms etc., this client-side contains the master list of users
						  // Create a data table on the client side for further queries
						  // Put data from the DOM the Schema/User Info DOM into .NET table
						  // Send the table back

						  // Don't create a new table if one already exists
						  if (dtbl == null)
							  dtbl = this.GetDataTableTemplate(type);

						  // Is there a need to create a single datarow
						  if (restrictions == null || name == null)
						  {
							  UserCollection coll = this.GetUsers(ref refresh);

							  // Performance measure
							  if (endIndex == -1)
							  {
								  endIndex = coll.Count;
							  }
							  collCount = coll.Count;
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  for (int i = startIndex; i < endIndex; i++)
							  {
								  User tmpUser = coll[i];
								  FillUserDtbl(dtbl, tmpUser, refresh);
							  }
						  }
						  else
						  {
							  // Else fill up a single row
							  // Return single schema information
							  bool isRefreshedFromDB = false;
							  // The single user is looked up by the quoted name alone, without an
							  // owner part.
							  UserCollection coll = this.GetUsers(ref isRefreshedFromDB);

							  // In the total recordset the schema name is already
							  // delimitted with double quotes 
							  User retRow = coll["\"" + name + "\""];

							  if (retRow != null)
							  {
								  //check if initialized...
								  if (!retRow.IsInitialized)
									  retRow.Initialize();
								  // Performance measure
								  if ((refresh == true) && (isRefreshedFromDB == false))
									  retRow.Refresh();
								  else if (refresh == false)
									  refresh = isRefreshedFromDB;

								  // The user row is written only when the quoted name is found;
								  // otherwise no row is added.
								  FillUserDtbl(dtbl, retRow, refresh);
							  }
						  }
						  break;
					  }
				  #endregion Schemas/Users

				  #region Synonyms

				  // Synonyms follow the list-or-single pattern, but GetSynonyms takes refresh by
				  // value, so the getter cannot report a database fetch back through it.
				  case OracleDDEXObjectTypes.OraDDEX_Synonym:
					  {
						  SynonymCollection coll = null;
						  // Don't create a new table if one already exists
						  if (dtbl == null)
							  dtbl = this.GetDataTableTemplate(type);

						  // Like OraDDEX_Database_named_user_objects and his friends,
						  // this client-side contains the master list of Synonyms
						  // Hence filter the required entries based on the arguments
						  // Create a data table on the client side for futher queries
						  // Put data from the DOM the Synonym Info DOM into .NET table
						  // Send the table back
						  if (name == null)
						  {
							  if (owner != null)
							  {
								  coll = this.GetSynonyms(refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								  coll.SortTheCollection(new OmoObjectComparer(owner));
							  }
							  else
							  {
								  coll = this.GetSynonyms(refresh, false, false);
								  coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							  }

							  // Performance measure
							  if (endIndex == -1)
							  {
								  endIndex = coll.Count;
							  }
							  collCount = coll.Count;
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  // Set the column value in the table for which we know that it has already been fetched.
							  for (int i = startIndex; i < endIndex; i++)
							  {
								  Synonym tmpSyn = coll[i];
								  FillSynDtbl(dtbl, tmpSyn, refresh);
							  }
						  }
						  else
						  {
							  // The single lookup reads the collection without a reload; only the
							  // matching synonym is refreshed when a refresh is asked.
							  coll = this.GetSynonyms(false, false, false);
							  Synonym retRow = coll["\"" + owner + "\".\"" + name + "\""];
							  if (retRow != null)
							  {
								  //check if initialized...
								  if (!retRow.IsInitialized)
									  retRow.Initialize();
								  // Performance measure
								  if (refresh == true)
									  retRow.Refresh();
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;

								  FillSynDtbl(dtbl, retRow, refresh);
							  }
						  }
						  break;
					  }
				  #endregion Synonyms

				  #region Sequences

				  // Sequences follow the same list-or-single pattern as other schema objects, with
				  // the collection getter taking refresh by reference.
				  case OracleDDEXObjectTypes.OraDDEX_Sequence:
					  {
						  SequenceCollection coll = null;
						  // Don't create a new table if one already exists
						  if (dtbl == null)
							  dtbl = this.GetDataTableTemplate(type);

						  if (name == null)
						  {
							  if (owner != null)
							  {
								  coll = this.GetSequences(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								  coll.SortTheCollection(new OmoObjectComparer(owner));
							  }
							  else
							  {
								  coll = this.GetSequences(ref refresh, false, false);
								  coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							  }

							  // Performance measure
							  if (endIndex == -1)
							  {
								  endIndex = coll.Count;
							  }
							  collCount = coll.Count;

							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  for (int i = startIndex; i < endIndex; i++)
							  {
								  Sequence tmpSeq = coll[i];
								  FillSeqDtbl(dtbl, tmpSeq, refresh);
							  }
						  }
						  else
						  {
							  bool hasSeqResultedRefreshFromDB = false;
							  // A local flag lets the single lookup tell whether GetSequences
							  // itself fetched from the database, so Refresh is not run a second
							  // time.
							  coll = this.GetSequences(ref hasSeqResultedRefreshFromDB, false, false);
							  Sequence retRow = coll["\"" + owner + "\".\"" + name + "\""];

							  if (retRow != null)
							  {
								  //check if initialized...
								  if (!retRow.IsInitialized)
									  retRow.Initialize();
								  // Performance measure
								  if ((refresh == true) && (hasSeqResultedRefreshFromDB == false))
									  retRow.Refresh();
								  else if (refresh == false)
									  refresh = hasSeqResultedRefreshFromDB;
								  if (refresh == false)
									  refresh = markAsRefreshedFromDB;
								  FillSeqDtbl(dtbl, retRow, refresh);
							  }
						  }
						  break;
					  }

				  #endregion Sequences

				  #region Sprocs n Funcs params

				  // Parameters of a standalone procedure or function named by the owner and
				  // definer restrictions.
				  case OracleDDEXObjectTypes.OraDDEX_StoredProcedureParameter:
					  {
						  StoredProcedureCollection spColl = null;
						  FunctionCollection funcColl = null;

						  // Get the stored procedures
						  System.Boolean isRefreshedFromDB = new System.Boolean();

						  isRefreshedFromDB = false;
						  // The name is first searched among procedures and then among functions;
						  // isRefreshedFromDB is reset before the second getter so it reflects the
						  // collection that was actually searched.
						  spColl = this.GetStoredProcedures(ref isRefreshedFromDB, false, false, false);
						  FunctionProcedureBase procFuncMethod = spColl["\"" + owner + "\".\"" + definer + "\""]; // Procedure

						  if (procFuncMethod == null)
						  {
							  isRefreshedFromDB = false;
							  funcColl = this.GetFunctions(ref isRefreshedFromDB, false, false, false);
							  procFuncMethod = funcColl["\"" + owner + "\".\"" + definer + "\""]; // Function
						  }

						  if (procFuncMethod != null)
						  {
							  //check if initialized...
							  if (!procFuncMethod.IsInitialized)
								  procFuncMethod.Initialize();

							  // If refreshed is requested, but not performed within this operation.
							  if ((refresh == true) && (isRefreshedFromDB == false))
								  procFuncMethod.Refresh();

							  // If we need to use the value of isRefreshedFromDB after the previous operation,
							  // Then show the state of the object with respect to the db.
							  else if (refresh == false)
								  refresh = isRefreshedFromDB;

							  // Performance measure
							  if (refresh == false)
								  refresh = markAsRefreshedFromDB;

							  // Add output parameters to the function return value, when applicable
							  if (restrictions == null || name == null)
							  {
								  // With no parameter name, the whole parameter list is returned,
								  // taken from the parameter collection's cache when it is valid.
								  dtbl = procFuncMethod.Parameters.DataTableCache.DataTable;
								  if (procFuncMethod.Parameters.DataTableCache.IsValid())
								  {
									  procFuncMethod.Parameters.DataTableCache.SetColumnValueInEachRow("IsRefreshedFromDB", refresh);
								  }
								  else
								  {
									  // Don't create a new table if one already exists
									  if (dtbl == null)
										  dtbl = this.GetDataTableTemplate(type);

									  // In this case the refresh is the 
									  // desired consequence, We need to fetch all the parameters.
									  foreach (Parameter param in procFuncMethod.Parameters)
										  FillParameterDetailsProcFuncPkgMethodDtbl(dtbl, param, procFuncMethod, true);

									  // A function's return value is not in Parameters, so it is
									  // added as one extra row after the ordinary parameters.
									  if (procFuncMethod is Function)
									  {
										  Parameter fnRetVal = (procFuncMethod as Function).ReturnValue;
										  if (fnRetVal != null)
											FillParameterDetailsProcFuncPkgMethodDtbl(dtbl, fnRetVal, procFuncMethod, true);
									  }
									  // The parameter rows, including the return value row for a
									  // function, are cached on the parameter collection.
									  procFuncMethod.Parameters.DataTableCache.Add(dtbl);
								  }
							  }
							  else
							  {
								  // A single parameter is first looked up by its quoted name in
								  // the parameter collection.
								  Parameter retRow = procFuncMethod.Parameters["\"" + name + "\""];

								  // Don't create a new table if one already exists
								  if (dtbl == null)
									  dtbl = this.GetDataTableTemplate(type);

								  if (retRow != null)
								  {
									  // In this case the refresh is the 
									  // desired consequence, We need to fetch all the parameters.
									  FillParameterDetailsProcFuncPkgMethodDtbl(dtbl, retRow, procFuncMethod, true);
								  }
								  // Retrieve the OUT/[IN] OUT value of a Function
								  else
								  {
									  // If an updated function retrieval is required  use
									  // the previous refresh
									  if (retRow == null && procFuncMethod is Function)
									  {
										  // When no parameter matches and the object is a
										  // function, the name is compared with the return value's
										  // Name as given, without quotes, and a match yields the
										  // return value row.
										  Function fn = procFuncMethod as Function;
										  if (fn.ReturnValue != null)
										  {
											  if (fn.ReturnValue.Name.Equals(name))
												  retRow = fn.ReturnValue;

											  if (retRow != null)
												FillParameterDetailsProcFuncPkgMethodDtbl(dtbl, retRow, procFuncMethod, true);
										  }
									  }
								  }
							  }
						  }
						  break;
					  }
				  #endregion Sprocs n Funcs params

				  #region Sprocs n Funcs columns
				  // REF cursor result columns for a standalone procedure; they are read from
				  // application configuration, not from the database.
				  case OracleDDEXObjectTypes.OraDDEX_StoredProcedureColumn:
				  {
					  // Don't create a new table if one already exists
					  if (dtbl == null)
						  dtbl = this.GetDataTableTemplate(type);
					  
					  if (name == null && this.AppConfigForREFCursorInfo != null)
					  {
						  try
						  {
							  // The configuration lookup is keyed by owner and the procedure name
							  // given as definer. Any exception from it is swallowed by the empty
							  // catch, so the table is returned with whatever rows were added
							  // before the failure.
							  System.Data.DataTable refCurInfo = Oracle.DataAccess.Client.RegAndConfigRdr.GetRefCursorInfoForSP(this.AppConfigForREFCursorInfo, owner, definer);
							  if (refCurInfo != null)
							  {
								  foreach (System.Data.DataRow dataRow in refCurInfo.Rows)
								  {
									  FillColumnDetailsProcFuncPkgMethodDtbl(dtbl, dataRow, owner, definer, null, refresh);
								  }
							  }
						  }catch(System.Exception)
						  {
							  //NOP
						  }
					  }
					  break;
				  }
				  #endregion

				  #region Package methods' params
				  // Parameters of one method inside a package: resource names the package, definer
				  // the method, and definerId picks among overloads.
				  case OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureParameter:
				  {
					  //Retieves only those parameters that are methods of a package instance
					  bool hasPkgResultedRefreshFromDB = false;
					  Package pkg = this.GetPackages(ref hasPkgResultedRefreshFromDB, false, true, false)["\"" + owner + "\".\"" + resource + "\""];

					  // Don't create a new table if one already exists
					  if (dtbl == null)
						  dtbl = this.GetDataTableTemplate(type);

					  if (pkg != null)
					  {//check if initialized...
						  if (!pkg.IsInitialized)
							  pkg.Initialize();

						  PackageMethod method = null;
						  // definerId is cast from uint to int for the overload lookup; when no
						  // definer id was supplied it is 0.
						  method = pkg.Methods.GetOverloadedMethod(definer, (int)definerId);

						  if (name == null)
						  {
							  if (method != null)
							  {
								  if (!method.IsInitialized)
								  method.Initialize();

							  // In this case the refresh is the 
							  // desired consequence, We need to fetch all the parameters.
							  if (refresh == true)
								  method.Refresh();

							  // Add output parameters to the function return value, when applicable

								  foreach (Parameter param in method.Parameters)
									  FillParameterDetailsProcFuncPkgMethodDtbl(dtbl, param, method, true);

								  // For a function method the return value is added as an extra
								  // row after the ordinary parameters.
								  if (method.MethodType == MethodType.Function)
								  {
									  Parameter fnRetVal = method.ReturnValue;
									  if (fnRetVal != null)
										  FillParameterDetailsProcFuncPkgMethodDtbl(dtbl, fnRetVal, method, true);
								  }							  
							  }
						  }
						  else
						  {
							  if (method != null)
							  {
									  if (refresh == true)
										  method.Refresh();

								  // The single parameter is looked up by its quoted name after the
								  // optional refresh of its method.
								  Parameter retRow = method.Parameters["\"" + name + "\""];

								  if (retRow != null)
								  {
									  // In this case the refresh is the 
									  // desired consequence, We need to fetch all the parameters.
									  FillParameterDetailsProcFuncPkgMethodDtbl(dtbl, retRow, method, true);
								  }
								  // Retrieve the OUT/INOUT value of a Function
								  else
								  {

									  // If an updated function retrieval is required  use
									  // the previous refresh
									  if (retRow == null && method.MethodType == MethodType.Function)
									  {
										  // When the quoted name matches no parameter and the
										  // method is a function, the return value row is written,
										  // whatever name was asked for.
										  retRow = method.ReturnValue;  
										  if (retRow != null)
											  FillParameterDetailsProcFuncPkgMethodDtbl(dtbl, retRow, method, true);
									  }
								  }
							  }							  
						  }
					  }
					  break;
				  }
				  #endregion

				// REF cursor result columns for a package method, read from application
				// configuration like the standalone case.
				case OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureColumn:
					{
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);
						
						if (name == null && this.AppConfigForREFCursorInfo != null)
						{
							try
							{	
								// The configuration key for a package method joins package and
								// method as "resource.definer"; as above, any exception is
								// ignored.
								System.Data.DataTable refCurInfo = Oracle.DataAccess.Client.RegAndConfigRdr.GetRefCursorInfoForSP(this.AppConfigForREFCursorInfo, owner, string.Concat(resource, ".", definer));
								if (refCurInfo != null)
								{
									foreach (System.Data.DataRow dataRow in refCurInfo.Rows)
									{
										FillColumnDetailsProcFuncPkgMethodDtbl(dtbl, dataRow, owner, definer, resource, refresh);
									}
								}
							}catch(System.Exception)
							{
								//NOP
							}
						}
						break;
					}

					#region XML Schema
					// XML schemas follow the list-or-single pattern; the single path reports the
					// getter's refresh result but does not fall back to markAsRefreshedFromDB.
					case OracleDDEXObjectTypes.OraDDEX_XMLSchema:
					{
						XMLSchemaCollection coll = null;
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						if (name == null)
						{
							if (owner != null)
							{
								coll = this.GetXMLSchemas(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								coll.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								coll = this.GetXMLSchemas(ref refresh, false, false);
								coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							// Performance measure
							if (endIndex == -1)
							{
								endIndex = coll.Count;
							}
							collCount = coll.Count;

							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							// Writes rows for the requested window of sorted schemas; a startIndex
							// at or beyond the count writes none.
							for (int i = startIndex; i < endIndex; i++)
							{
								XMLSchema tmpSch = coll[i];
								FillXMLSchemaDtbl(dtbl, tmpSch, refresh);
							}
						}
						else
						{
							bool isRefreshedFromDB = false;
							coll = this.GetXMLSchemas(ref isRefreshedFromDB, false, false);
							XMLSchema retRow = coll["\"" + owner + "\".\"" + name + "\""];

							if (retRow != null)
							{
								//check if initialized...
								if (!retRow.IsInitialized)
									retRow.Initialize();
								// Performance measure
								if ((refresh == true) && (isRefreshedFromDB == false))
									retRow.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;

								FillXMLSchemaDtbl(dtbl, retRow, refresh);
							}
						}
						break;
					}
					#endregion	XML Schema

					#region Java Class
					// Java classes produce rows of just three values: owner, name and the
					// refreshed flag.
					case OracleDDEXObjectTypes.OraDDEX_JavaClass:
					{
						// Like Views, Synonyms etc., this client-side contains the master list of Classes
						// The names are returned only if the target exists
						JavaClassCollection coll = null;
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						if (name == null)
						{
							if (owner != null)
							{
								coll = this.GetJavaClasses(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								coll.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								coll = this.GetJavaClasses(ref refresh, false, false);
								coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							// Performance measure
							if (endIndex == -1)
							{
								endIndex = coll.Count;
							}
							collCount = coll.Count;
							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							for (int i = startIndex; i < endIndex; i++)
							{
								JavaClass tmpClass = coll[i];

								dtbl.Rows.Add(tmpClass.OwnerSchemaName,
									tmpClass.Name,
									refresh);
							}
						}
						else
						{
							bool isRefreshedFromDB = false;
							coll = this.GetJavaClasses(ref isRefreshedFromDB, false, false);
							JavaClass retRow = coll["\"" + owner + "\".\"" + name + "\""];

							if (retRow != null)
							{
								//Initialize
								if (!retRow.IsInitialized)
									retRow.Initialize();
								// Performance measure
								if ((refresh == true) && (isRefreshedFromDB == false))
									retRow.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;

								dtbl.Rows.Add(retRow.OwnerSchemaName, retRow.Name, refresh);
							}
						}
						break;
					}
					#endregion

					#region UDT - both ObjectType and Collection Type
					// User-defined types combine object types and collection types into one list;
					// the paging window runs over object types first and collection types after
					// them.
					case OracleDDEXObjectTypes.OraDDEX_UserDataType:
					{
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);
						ObjectTypeCollection oTypes = null;
						CollectionTypeCollection cTypes = null;
						if (name == null)
						{
							// Object types and collection types each get their own refresh flag:
							// isRefreshedFromDB starts from the caller's request and goes to
							// GetObjectTypes, while refresh goes to GetCollectionTypes, so each
							// group's rows are stamped with its own getter's result.
							bool isRefreshedFromDB = refresh;
							if (owner != null)
							{
								oTypes = this.GetObjectTypes(ref isRefreshedFromDB, false, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								oTypes.SortTheCollection(new OmoObjectComparer(owner));

								cTypes = this.GetCollectionTypes(ref refresh, false, true, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								cTypes.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								oTypes = this.GetObjectTypes(ref isRefreshedFromDB, false, false, false);
								oTypes.SortTheCollection(new OmoObjectComparer(m_ownerSchema));

								cTypes = this.GetCollectionTypes(ref refresh, false, true, false);
								cTypes.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							int oTypeCount = oTypes.Count;
							int cTypeCount = cTypes.Count;

							// The window is split across the two lists. Example: 10 object types
							// and 5 collection types, window 8 to 13 gives object types 8 and 9
							// and collection types 0 to 2. Window 12 to 15 gives iCollStart 2 and
							// collection types 2 to 4, and no object types.
							int iObjStart = startIndex;
							int iCollStart;
							if (startIndex > oTypeCount)
								iCollStart = startIndex - oTypeCount;
							else
								iCollStart = 0;

							int oTypeEnd, cTypeCnt;
							if (endIndex == -1)
							{
								oTypeEnd = oTypeCount;
								cTypeCnt = cTypeCount;
							}
							else
							{
								// oTypeEnd caps the window at the object-type count; cTypeCnt is
								// the end index inside the collection types, capped at their
								// count. When endIndex is below the object-type count, cTypeCnt is
								// negative and the collection loop does not run.
								oTypeEnd = (endIndex > oTypeCount) ? oTypeCount : endIndex;
								cTypeCnt = endIndex - oTypeCount;
								if (cTypeCnt > cTypeCount)
									cTypeCnt = cTypeCount;
							}

							// Performance measure
							collCount = oTypeCount + cTypeCount;
							// collCount is the sum of both counts; the object-type flag falls back
							// to markAsRefreshedFromDB when its getter did not set it.
							if (isRefreshedFromDB == false)
								isRefreshedFromDB = markAsRefreshedFromDB;

							for (int i = iObjStart; i < oTypeEnd; i++)
							{
								ObjectType tmpOType = oTypes[i];
								FillObjectTypeDtbl(dtbl, tmpOType, isRefreshedFromDB);
							}

							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							for (int i = iCollStart; i < cTypeCnt; i++)
							{
								CollectionType tmpCType = cTypes[i];
								FillCollectionTypeDtbl(dtbl, tmpCType, refresh);
							}
						}
						else
						{
							// A single type is looked up among object types first and, only when
							// not found there, among collection types under the quoted owner and
							// name.
							bool isRefreshedFromDB = false;
							oTypes = this.GetObjectTypes(ref isRefreshedFromDB, false, true, false);
							ObjectType retOType = oTypes["\"" + owner + "\".\"" + name + "\""];

							if (retOType != null)
							{
								//Initialize
								if (!retOType.IsInitialized)
									retOType.Initialize();

								//Refresh
								if ((refresh == true) && (isRefreshedFromDB == false))
									retOType.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;
								FillObjectTypeDtbl(dtbl, retOType, refresh);
							}
							else
							{
								// If not found then try CollectionType
								isRefreshedFromDB = false;
								cTypes = this.GetCollectionTypes(ref isRefreshedFromDB, false, true, false);
								CollectionType retCType = cTypes[OmoObject.AddQuotes(owner) + "." + OmoObject.AddQuotes(name)];

								if (retCType != null)
								{
									//Initialize
									if (!retCType.IsInitialized)
										retCType.Initialize();

									//Refresh
									if ((refresh == true) && (isRefreshedFromDB == false))
										retCType.Refresh();
									else if (refresh == false)
										refresh = isRefreshedFromDB;
									FillCollectionTypeDtbl(dtbl, retCType, refresh);
								}
							}
						}
						break;
					}
					// Object types alone, with the usual owner view, sort, paging and refresh
					// pattern.
					case OracleDDEXObjectTypes.OraDDEX_ObjectType:
					{
						ObjectTypeCollection oTypes = null;
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						if (name == null)
						{
							if (owner != null)
							{
								oTypes = this.GetObjectTypes(ref refresh, false, true, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								oTypes.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								oTypes = this.GetObjectTypes(ref refresh, false, true, false);
								oTypes.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							// Performance measure
							collCount = oTypes.Count;
							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							if (endIndex == -1)
								endIndex = collCount;

							for (int i = startIndex; i < endIndex; i++)
							{
								ObjectType tmpOType = oTypes[i];
								FillObjectTypeDtbl(dtbl, tmpOType, refresh);
							}
						}
						else
						{
							bool isRefreshedFromDB = false;
							oTypes = this.GetObjectTypes(ref isRefreshedFromDB, false, true, false);
							// The key is built with OmoObject.AddQuotes on the owner and on the
							// name, joined by a dot.
							ObjectType retOType = oTypes[OmoObject.AddQuotes(owner) + "." + OmoObject.AddQuotes(name)];

							if (retOType != null)
							{
								//Initialize
								if (!retOType.IsInitialized)
									retOType.Initialize();

								//Refresh
								if ((refresh == true) && (isRefreshedFromDB == false))
									retOType.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;
								FillObjectTypeDtbl(dtbl, retOType, refresh);
							}
						}
						break;
					}
					// Collection types alone, following the same pattern as the object type branch
					// above.
					case OracleDDEXObjectTypes.OraDDEX_CollectionType:
					{
						CollectionTypeCollection cTypes = null;
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						if (name == null)
						{
							if (owner != null)
							{
								cTypes = this.GetCollectionTypes(ref refresh, false, true, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								cTypes.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								cTypes = this.GetCollectionTypes(ref refresh, false, true, false);
								cTypes.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							// Performance measure
							collCount = cTypes.Count;
							if (endIndex == -1)
								endIndex = collCount;

							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							for (int i = startIndex; i < endIndex; i++)
							{
								CollectionType tmpCType = cTypes[i];
								FillCollectionTypeDtbl(dtbl, tmpCType, refresh);
							}
						}
						else
						{
							bool isRefreshedFromDB = false;
							cTypes = this.GetCollectionTypes(ref isRefreshedFromDB, false, true, false);
							CollectionType retCType = cTypes[OmoObject.AddQuotes(owner) + "." + OmoObject.AddQuotes(name)];

							if (retCType != null)
							{
								//Initialize
								if (!retCType.IsInitialized)
									retCType.Initialize();

								//Refresh
								if ((refresh == true) && (isRefreshedFromDB == false))
									retCType.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;
								FillCollectionTypeDtbl(dtbl, retCType, refresh);
							}
						}
						break;
					}
					#endregion UDT - both

					#region UDT - Attributes
					// Attributes of one object type named by owner and resource; the name
					// restriction, when given, selects a single attribute.
					case OracleDDEXObjectTypes.OraDDEX_UDTAttribute:
					{
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);
						bool isRefreshedFromDB = false;
						ObjectTypeCollection oTypes = this.GetObjectTypes(ref isRefreshedFromDB, false, false, false);
						ObjectType retOType = oTypes["\"" + owner + "\".\"" + resource + "\""];

						if (retOType != null)
						{
							//Initialize
							if (!retOType.IsInitialized)
								retOType.Initialize();

							if (name == null)
							{
								//Refresh
								if ((refresh == true) && (isRefreshedFromDB == false))
									retOType.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;

								// Cache this value as calling this twice leads to two separate
								// database queries
								bool cacheAttrsFetched = retOType.m_attributesFetched;

								// Attributes is read after the m_attributesFetched snapshot, so a
								// false-to-true change means this access loaded them; that then
								// becomes the reported refresh value.
								ObjectAttributeCollection coll = retOType.Attributes;
								if (refresh == false && cacheAttrsFetched == false)
									refresh = retOType.m_attributesFetched;
								// Performance measure
								if (refresh == false)
									refresh = markAsRefreshedFromDB;

								foreach (ObjectAttribute tmpItem in coll)
								{
									//Initialize
									if (!tmpItem.IsInitialized)
										tmpItem.Initialize();

									// Each attribute is initialized before its row is written.
									FillObjectAttrDtbl(dtbl, tmpItem, refresh);
								}
							}
							else
							{
								// A single attribute is found by its quoted name and refreshed on
								// its own when a refresh is asked.
								ObjectAttribute retRow = retOType.Attributes["\"" + name + "\""];

								if (retRow != null)
								{
									//Initialize
									if (!retRow.IsInitialized)
										retRow.Initialize();
									//Refresh
									if (refresh == true)
										retRow.Refresh();
									FillObjectAttrDtbl(dtbl, retRow, refresh);
								}
							}
						}
						break;
					}
					#endregion UDT - Attributes

					#region UDT - Methods

					// Methods of one object type named by owner and resource.
					case OracleDDEXObjectTypes.OraDDEX_UDTMethod:
					{
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);
						bool isRefreshedFromDB = false;
						ObjectTypeCollection oTypes = this.GetObjectTypes(ref isRefreshedFromDB, false, false, false);
						ObjectType retOType = oTypes["\"" + owner + "\".\"" + resource + "\""];

						if (retOType != null)
						{
							//Initialize
							if (!retOType.IsInitialized)
								retOType.Initialize();

							if (name == null)
							{
								// Cache this value as calling this twice leads to two separate
								// database queries
								bool cacheMethodsFetched = retOType.m_methodsFetched;
								// The type is refreshed only when a refresh was asked and its
								// methods had already been fetched; otherwise reading Methods
								// below does the first load.
								bool willRefresh = (refresh == true && cacheMethodsFetched == true) ? true : false;
								if (willRefresh == true)
								{
									refresh = willRefresh;
									retOType.Refresh();
								}

								ObjectMethodCollection coll = retOType.Methods;
								// When no refresh was asked and the methods were not loaded
								// before, refresh reports whether reading Methods loaded them.
								if (refresh == false && cacheMethodsFetched == false)
									refresh = retOType.m_methodsFetched;
								// Performance measure
								if (refresh == false)
									refresh = markAsRefreshedFromDB;

								foreach (ObjectMethod tmpItem in coll)
								{
									//Initialize
									if (!tmpItem.IsInitialized)
										tmpItem.Initialize();

									FillObjectMethodDtbl(dtbl, tmpItem, refresh);
								}
							}
							else
							{
								// A single method is found by name and overload id first; when no
								// overload matches, a plain lookup by the quoted name is tried.
								ObjectMethod retRow = retOType.Methods.GetOverloadedMethod(name, (int)id);
								if (retRow == null)
									retRow = retOType.Methods[OmoObject.AddQuotes(name)];

								if (retRow != null)
								{
									//Initialize
									if (!retRow.IsInitialized)
										retRow.Initialize();

									//Refresh
									if (refresh == true)
										retRow.Refresh();

									FillObjectMethodDtbl(dtbl, retRow, true);
								}
							}
						}
						break;
					}

					#endregion UDT - Methods

					#region UDT - Method parameters

					// Parameters of one method of one object type: resource names the type,
					// definer the method, and definerId the overload.
					case OracleDDEXObjectTypes.OraDDEX_UDTMethodParameter:
					{
						ObjectTypeCollection oTypes = null;
						ObjectMethodCollection coll = null;

						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);
						bool isRefreshedFromDB = false;
						oTypes = this.GetObjectTypes(ref isRefreshedFromDB, false, false, false);
						ObjectType retOType = oTypes["\"" + owner + "\".\"" + resource + "\""];
						if (retOType != null)
						{
							//Initialize
							retOType.Initialize();
							coll = retOType.Methods;
							ObjectMethod retOMeth = null;

							//Get Method
							retOMeth = coll.GetOverloadedMethod(definer, (int)definerId);
							// When no overload matches the id, the method is looked up by its
							// quoted name instead.
							if (retOMeth == null)
								retOMeth = coll[OmoObject.AddQuotes(definer)];

							if (retOMeth != null)
							{
								//Initialize
								retOMeth.Initialize();
								//Refresh
								if (refresh == true && isRefreshedFromDB == false)
									retOMeth.Refresh();

								// With no parameter name every parameter of the method is written;
								// otherwise only the one matching the quoted name.
								if (name == null)
								{
									// Get Parameters
									foreach (Parameter param in retOMeth.Parameters)
										FillObjectMethodParamDtbl(dtbl, param, retOMeth, true);
								}
								else
								{
									Parameter retOParams = retOMeth.Parameters["\"" + name + "\""];
									if (retOParams != null)
									{
										// Fill Column-metadata 
										FillObjectMethodParamDtbl(dtbl, retOParams, retOMeth, true);
									}
								}
							}
						}
						break;
					}
					#endregion UDT - Method parameters

					#region UDT - Method results
					// The return value of one object type method; procedures without a return
					// value add no row.
					case OracleDDEXObjectTypes.OraDDEX_UDTMethodResult:
					{
						ObjectTypeCollection oTypes = null;
						ObjectMethodCollection oMethods = null;
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);
						bool isRefreshedFromDB = false;
						oTypes = this.GetObjectTypes(ref isRefreshedFromDB, false, false, false);
						ObjectType retOType = oTypes["\"" + owner + "\".\"" + resource + "\""];

						if (retOType != null)
						{
							//Initialize
							retOType.Initialize();
							oMethods = retOType.Methods;
							ObjectMethod oMethod = null;
							// The method is found by overload id first and then by its quoted
							// name.
							oMethod = oMethods.GetOverloadedMethod(definer, (int)definerId);

							if (oMethod == null)
								oMethod = oMethods["\"" + definer + "\""];

							if (oMethod != null)
							{
								//Initialize
								oMethod.Initialize();
								//Refresh
								if (refresh == true)
									oMethod.Refresh();

								Parameter retOMResult = oMethod.ReturnValue;

								if (retOMResult != null)
									FillobjectMethodResultDtbl(dtbl, retOMResult, oMethod, true);
							}
						}
						break;
					}

					#endregion

					#region Assembly
					// Assemblies follow the list-or-single pattern; in the list path each assembly
					// in the window is initialized before its row is written.
					case OracleDDEXObjectTypes.OraDDEX_Assembly:
					{
						// Like Views, Synonyms etc., this client-side contains the master list of Assemblies
						AssemblyCollection assmColl = null;
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						if (name == null)
						{
							if (owner != null)
							{
								assmColl = this.GetAssemblies(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								assmColl.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								assmColl = this.GetAssemblies(ref refresh, false, false);
								assmColl.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							// Performance measure
							if (endIndex == -1)
							{
								endIndex = assmColl.Count;
							}
							collCount = assmColl.Count;
							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							for (int i = startIndex; i < endIndex; i++)
							{
								Assembly tmpAssembly = assmColl[i];
								//Initialize
								if (!tmpAssembly.IsInitialized)
									tmpAssembly.Initialize();

								FillAssemblyDtbl(dtbl, tmpAssembly, refresh);
							}
						}
						else
						{
							bool isRefreshedFromDB = false;
							assmColl = this.GetAssemblies(ref isRefreshedFromDB, false, false);
							// The single assembly is looked up by quoted owner and quoted name.
							Assembly retRow = assmColl["\"" + owner + "\".\"" + name + "\""];

							if (retRow != null)
							{
								//Initialize
								if (!retRow.IsInitialized)
									retRow.Initialize();
								// Performance measure
								if ((refresh == true) && (isRefreshedFromDB == false))
									retRow.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;

								FillAssemblyDtbl(dtbl, retRow, refresh);
							}
						}
						break;
					}
					#endregion Assembly

					#region UDT - Type Body
					// An object type body is only returned for a named type; without a name no
					// rows are added.
					case OracleDDEXObjectTypes.OraDDEX_UDTTypeBody:
					{
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);
						if (name != null)
						{   // Get individual type body information
							bool hasTypeResultedRefreshFromDB = false;

							ObjectType typ_ = this.GetObjectTypes(ref hasTypeResultedRefreshFromDB, false, true, false)["\"" + owner + "\".\"" + name + "\""];

							if (typ_ != null)
							{
								//Initialize
								if (!typ_.IsInitialized)
									typ_.Initialize();

								bool hasTypeRetrievedBody = typ_.m_bObjectTypeBodyFetched;
								// As with package bodies, the body is refreshed only when a
								// refresh was asked and the body had already been fetched.
								bool willRefresh = (refresh == true && hasTypeRetrievedBody == true) ? true : false;

								ObjectTypeBody bdy = typ_.Body;
								if (bdy != null)
								{
									//Initialize
									if (!bdy.IsInitialized)
										bdy.Initialize();

									if (willRefresh)
									{
										refresh = willRefresh;
										bdy.Refresh();
									}
									else if (refresh == false)
									{
										// If the no refresh is specified by the client
										if (hasTypeRetrievedBody == false)
											refresh = typ_.m_bObjectTypeBodyFetched;
									}
									// One row for the type body; when no refresh was asked and the
									// body had not been fetched before, refresh reports whether
									// reading Body loaded it.
									FillObjectTypeBodyDtbl(dtbl, bdy, refresh);
								}
							}
						}
						break;
					}
					#endregion UDT - Type Body

					#region Role

					// Roles are not owned by a schema, so there is no owner view; the list covers
					// every role, with no paging and no collCount.
					case OracleDDEXObjectTypes.OraDDEX_Role:
					{
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						if (restrictions == null || name == null)
						{
							RoleCollection coll = this.GetRoles(ref refresh);
							if (refresh == false)
								refresh = markAsRefreshedFromDB;
							foreach (Role role in coll)
							{
								// Role rows are positional: name, refreshed flag, authentication
								// type.
								dtbl.Rows.Add(role.Name,
									refresh,
									role.AuthenticationType);
							}
						}
						else
						{
							// Else fill up a single row
							// Return role information
							bool isRefreshedFromDB = false;
							RoleCollection coll = this.GetRoles(ref isRefreshedFromDB);

							// In the total recordset the schema name is already
							// delimitted with double quotes 
							Role retRow = coll[Utils.AddQuotes(name)];

							if (retRow != null)
							{
								//check if initialized...
								if (!retRow.IsInitialized)
									retRow.Initialize();
								// Performance measure
								if ((refresh == true) && (isRefreshedFromDB == false))
									retRow.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;

								if (refresh == false)
									refresh = markAsRefreshedFromDB;

								dtbl.Rows.Add(retRow.Name,
									refresh,
									retRow.AuthenticationType);
							}
						}
						break;
					}
					#endregion Role

					#region Queues

					// Queues follow the list-or-single pattern, with paging and owner filtering
					// for the list.
					case OracleDDEXObjectTypes.OraDDEX_Queue:
					{

						QueueCollection coll = null;
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						// Query the AQUEUES DOM
						if (name == null)
						{
							if (owner != null)
							{
								coll = this.GetQueues(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								coll.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								coll = this.GetQueues(ref refresh, false, false);
								coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							// Performance measure
							if (endIndex == -1)
							{
								endIndex = coll.Count;
							}
							collCount = coll.Count;
							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							for (int i = startIndex; i < endIndex; i++)
							{
								Queue tmpQue = coll[i];
								FillQueueDtbl(dtbl, tmpQue, refresh);
							}
						}
						// Query the individual entries of the DOM for information about
						// a specific queue
						else
						{
							bool isRefreshedFromDB = false;
							coll = this.GetQueues(ref isRefreshedFromDB, false, false);
							// The single-queue key is the quoted owner and the quoted name joined
							// by a dot; the StringBuilder argument is only its starting capacity.
							Queue retRow = coll[new System.Text.StringBuilder(3).Append(Utils.AddQuotes(owner)).Append(".").Append(Utils.AddQuotes(name)).ToString()];

							if (retRow != null)
							{
								//check if initialized...
								if (!retRow.IsInitialized)
									retRow.Initialize();
								// Performance measure
								if ((refresh == true) && (isRefreshedFromDB == false))
									retRow.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;

								if (refresh == false)
									refresh = markAsRefreshedFromDB;

								FillQueueDtbl(dtbl, retRow, refresh);
							}
						}
						break;
					}
					#endregion Queues

					#region Queue Tables
					case OracleDDEXObjectTypes.OraDDEX_QueueTable:
					{
						QueueTableCollection coll = null;

						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						// Query the AQUEUES DOM
						if (name == null)
						{
							if (owner != null)
							{
								coll = this.GetQueueTables(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								coll.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								coll = this.GetQueueTables(ref refresh, false, false);
								coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							// Performance measure
							if (endIndex == -1)
							{
								endIndex = coll.Count;
							}
							collCount = coll.Count;
							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							for (int i = startIndex; i < endIndex; i++)
							{
								QueueTable tmpQueTbl = coll[i];
								FillQueueTableDtbl(dtbl, tmpQueTbl, refresh);
							}
						}
						// Query the individual entries of the DOM for information about
						// a specific queue table
						else
						{
							bool isRefreshedFromDB = false;
							coll = this.GetQueueTables(ref isRefreshedFromDB, false, false);
							QueueTable retRow = coll[new System.Text.StringBuilder(3).Append(Utils.AddQuotes(owner)).Append(".").Append(Utils.AddQuotes(name)).ToString()];

							if (retRow != null)
							{
								//check if initialized...
								if (!retRow.IsInitialized)
									retRow.Initialize();
								// Performance measure
								if ((refresh == true) && (isRefreshedFromDB == false))
									retRow.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;

								if (refresh == false)
									refresh = markAsRefreshedFromDB;

								FillQueueTableDtbl(dtbl, retRow, refresh);
							}
						}
						break;
					}
					#endregion

					#region Queue Propagations
					// Propagations belong to queues. Without a parent queue (resource) the
					// propagations of every listed queue are returned, with no paging; with one,
					// that queue's propagations or a single one.
					case OracleDDEXObjectTypes.OraDDEX_QueuePropagation:
					{
						// Propagations are stored as part of each queue.
						// Therefore the first action to take is to get a list of all the queues
						// This will return the list of user accessible queues
						QueueCollection coll = null;
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						// Query the AQUEUES DOM
						if (resource == null)
						{
							if (owner != null)
							{
								coll = this.GetQueues(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								coll.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								coll = this.GetQueues(ref refresh, false, false);
								coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							// Each queue is initialized before its Propagations collection is
							// read.
							foreach (Queue tmpQue in coll)
							{
								if (!tmpQue.IsInitialized)
									tmpQue.Initialize();

								foreach (Propagation tmpProp in tmpQue.Propagations)
								{
									FillPropagationDtbl(dtbl, tmpProp, refresh);
								}
							}
						}
						// Query the individual entries of the DOM for information about
						// a specific queue
						else
						{
							bool isRefreshedFromDB = false;
							coll = this.GetQueues(ref isRefreshedFromDB, false, false);
							Queue retRow = coll[new System.Text.StringBuilder(5).Append(Utils.AddQuotes(owner)).Append(".").Append(Utils.AddQuotes(resource)).ToString()];

							if (retRow != null)
							{
								//check if initialized...
								if (!retRow.IsInitialized)
									retRow.Initialize();

								// Instead of calling Refresh on the queue, a requested refresh
								// that the getter did not already perform clears
								// m_bPropagationsFetched before Propagations is read below.
								if (name == null)
								{
									// Performance measure
									if ((refresh == true) && (isRefreshedFromDB == false))
										retRow.m_bPropagationsFetched = false;
									else if (refresh == false)
										refresh = isRefreshedFromDB;

									if (refresh == false)
										refresh = markAsRefreshedFromDB;

									foreach (Propagation tmpProp in retRow.Propagations)
									{
										//check if initialized...
										if (!tmpProp.IsInitialized)
											tmpProp.Initialize();

										FillPropagationDtbl(dtbl, tmpProp, refresh);
									}
								}
								else
								{
									// A single propagation is found by its quoted name and
									// refreshed on its own when a refresh is asked.
									Propagation retProRow = retRow.Propagations[OmoObject.AddQuotes(name)];

									if (retProRow != null)
									{
										if (!retProRow.IsInitialized)
											retProRow.Initialize();

										if (refresh == true)
											retProRow.Refresh();
										// Don't create a new table if one already exists
										if (dtbl == null)
											dtbl = this.GetDataTableTemplate(type);

										FillPropagationDtbl(dtbl, retProRow, refresh);
									}
								}
							}
						}
						break;
					}
					#endregion Queue Propagations

					#region Queue Subscribers

					// Subscribers follow the same shape as propagations: all queues' subscribers,
					// one queue's subscribers, or one named subscriber.
					case OracleDDEXObjectTypes.OraDDEX_QueueSubscriber:
					{
						// Subscribers are stored as part of each queue.
						// Therefore the first action to take is to get a list of all the queues
						// This will return the list of user accessible queues
						QueueCollection coll = null;
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						// Query the AQUEUES DOM
						if (resource == null)
						{
							if (owner != null)
							{
								coll = this.GetQueues(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								coll.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								coll = this.GetQueues(ref refresh, false, false);
								coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							foreach (Queue tmpQue in coll)
							{
								if (!tmpQue.IsInitialized)
									tmpQue.Initialize();

								foreach (Subscriber tmpSub in tmpQue.Subscribers)
								{
									FillSubscriberDtbl(dtbl, tmpSub, refresh);
								}
							}
						}
						// Query the entries of the DOM for information about a specific queue
						else
						{
							bool isRefreshedFromDB = false;
							coll = this.GetQueues(ref isRefreshedFromDB, false, false);
							Queue retRow = coll[new System.Text.StringBuilder(5).Append(Utils.AddQuotes(owner)).Append(".").Append(Utils.AddQuotes(resource)).ToString()];

							if (retRow != null)
							{
								//check if initialized...
								if (!retRow.IsInitialized)
									retRow.Initialize();

								if (name == null)
								{
									// Performance measure
									if ((refresh == true) && (isRefreshedFromDB == false))
									{
										// A requested refresh clears both the subscriber and
										// subscriber-rule fetched flags of this queue before
										// Subscribers is read below.
										retRow.m_bSubscribersFetched = false;
										retRow.m_bSubscriberRulesFetched = false;
									}
									else if (refresh == false)
										refresh = isRefreshedFromDB;

									if (refresh == false)
										refresh = markAsRefreshedFromDB;

									foreach (Subscriber tmpSub in retRow.Subscribers)
									{
										//check if initialized...
										if (!tmpSub.IsInitialized)
											tmpSub.Initialize();

										FillSubscriberDtbl(dtbl, tmpSub, refresh);
									}
								}
								else
								{
									// A single subscriber is found by its quoted name within the
									// queue named by resource.
									Subscriber retSubRow = retRow.Subscribers[OmoObject.AddQuotes(name)];

									if (retSubRow != null)
									{
										//check if initialized...
										if (!retSubRow.IsInitialized)
											retSubRow.Initialize();

										if (refresh == true)
											retSubRow.Refresh();
										// Don't create a new table if one already exists
										if (dtbl == null)
											dtbl = this.GetDataTableTemplate(type);

										FillSubscriberDtbl(dtbl, retSubRow, refresh);
									}
								}
							}
						}
						break;
					}
					#endregion Queue Subscribers

					#region Advisor Tasks

					#region ADDM Task
					// ADDM advisor tasks follow the list-or-single pattern; rows are written
					// through the shared advisor task fill method.
					case OracleDDEXObjectTypes.OraDDEX_ADDMTask:
					{
						ADDMTaskCollection coll = null;
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						if (name == null)
						{
							if (owner != null)
							{
								coll = this.GetADDMTasks(ref refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								coll.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								coll = this.GetADDMTasks(ref refresh, false, false);
								coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							if (endIndex == -1)
							{
								endIndex = coll.Count;
							}
							collCount = coll.Count;

							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							for (int i = startIndex; i < endIndex; i++)
							{
								ADDMTask tmpTask = coll[i];
								FillAdvisorTaskDtbl(dtbl, tmpTask, refresh);
							}
						}
						// Query the individual entries of the DOM for information about
						// a specific task
						else
						{
							bool isRefreshedFromDB = false;
							coll = this.GetADDMTasks(ref isRefreshedFromDB, false, false);
							ADDMTask retRow = coll[OmoObject.AddQuotes(owner) + "." + OmoObject.AddQuotes(name)];

							if (retRow != null)
							{
								//check if initialized...
								if (!retRow.IsInitialized)
									retRow.Initialize();
								// Performance measure
								if ((refresh == true) && (isRefreshedFromDB == false))
									retRow.Refresh();
								else if (refresh == false)
									refresh = isRefreshedFromDB;
								FillAdvisorTaskDtbl(dtbl, retRow, refresh);
							}
						}
						break;
					}
					#endregion ADDM Task

					#region SQL Tune Advisor Task
					// SQL tuning advisor tasks follow the same pattern, but the getter takes
					// refresh by value and cannot report a fetch back.
					case OracleDDEXObjectTypes.OraDDEX_SQLTuningAdvisorTask:
					{
						// Print the names of all SQL Tune Advisor Tasks
						SQLTuningAdvisorTaskCollection coll = null;
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						if (name == null)
						{
							if (owner != null)
							{
								coll = this.GetSQLTuningAdvisorTasks(refresh, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(owner));
								coll.SortTheCollection(new OmoObjectComparer(owner));
							}
							else
							{
								coll = this.GetSQLTuningAdvisorTasks(refresh, false, false);
								coll.SortTheCollection(new OmoObjectComparer(m_ownerSchema));
							}

							if (endIndex == -1)
							{
								endIndex = coll.Count;
							}
							collCount = coll.Count;

							if (refresh == false)
								refresh = markAsRefreshedFromDB;

							for (int i = startIndex; i < endIndex; i++)
							{
								SQLTuningAdvisorTask tmpTask = coll[i];
								FillAdvisorTaskDtbl(dtbl, tmpTask, refresh);
							}
						}
						// Query the individual entries of the DOM for information about
						// a specific task
						else
						{
							// The single lookup reads the collection without a reload and
							// refreshes only the matching task when a refresh is asked.
							coll = this.GetSQLTuningAdvisorTasks(false, false, false);
							SQLTuningAdvisorTask retRow = coll[OmoObject.AddQuotes(owner) + "." + OmoObject.AddQuotes(name)];

							if (retRow != null)
							{
								//check if initialized...
								if (!retRow.IsInitialized)
									retRow.Initialize();
								// Performance measure
								if (refresh == true)
									retRow.Refresh();

								FillAdvisorTaskDtbl(dtbl, retRow, refresh);
							}
						}
						break;
					}
					#endregion SQL Tune Advisor Task

					#region Advisor Task Exec

					// Executions of one advisor task named by owner and definer; the task is
					// searched among ADDM tasks first and among SQL tuning tasks only when that
					// fails.
					case OracleDDEXObjectTypes.OraDDEX_AdvisorTaskExecution:
					{
						AdvisorTask ownerTask;
						// Don't create a new table if one already exists
						if (dtbl == null)
							dtbl = this.GetDataTableTemplate(type);

						// Locate the actual task here.
						bool isTaskRefreshedFromDB = false;
						ownerTask = this.GetADDMTasks(ref isTaskRefreshedFromDB, false, false)[OmoObject.AddQuotes(owner) + "." + OmoObject.AddQuotes(definer)];
						if (ownerTask == null)
							ownerTask = this.GetSQLTuningAdvisorTasks(false, false, false)[OmoObject.AddQuotes(owner) + "." + OmoObject.AddQuotes(definer)];

						if (ownerTask != null)
						{
							//Initialize
							if (!ownerTask.IsInitialized)
								ownerTask.Initialize();

							// Do this before using the size of the executions collection
							if (name == null)
							{
								// Refresh runs before Executions.Count is read, so collCount and
								// the paging window reflect the reloaded executions.
								if (refresh == true)
									ownerTask.Refresh();

								collCount = ownerTask.Executions.Count;

								if (endIndex == -1)
								{
									endIndex = collCount;
								}

								if (refresh == false)
									refresh = markAsRefreshedFromDB;

								// Writes the requested window of executions in collection order;
								// no extra sort is applied here.
								for (int i = startIndex; i < endIndex; i++)
								{
									AdvisorTaskExecution tmpExec = ownerTask.Executions[i];
									FillAdvisorTaskExecDtbl(dtbl, tmpExec, refresh);
								}
							}
							else
							{
								AdvisorTaskExecution retRow = ownerTask.Executions[OmoObject.AddQuotes(name)];
								if (retRow != null)
								{
									// A single execution is initialized only when a refresh is
									// requested, right before its Refresh.
									if (refresh == true)
									{
										if (!retRow.IsInitialized)
											retRow.Initialize();
										retRow.Refresh();
									}

									// Don't create a new table if one already exists
									if (dtbl == null)
										dtbl = this.GetDataTableTemplate(type);

									FillAdvisorTaskExecDtbl(dtbl, retRow, refresh);
								}
							}
						}
						break;
					}
					#endregion Advisor Task Exec

					#endregion Advisor Tasks

					#region AWR Snapshots
					// AWR snapshots are not owned by a schema; the list covers every snapshot,
					// sorted with AWRSnapshotComparer, without paging or collCount.
					case OracleDDEXObjectTypes.OraDDEX_AWRSnapshot:
						{
							AWRSnapshotCollection coll = null;
							// Don't create a new table if one already exists
							if (dtbl == null)
								dtbl = this.GetDataTableTemplate(type);

							// There is no need for restrictions
							// default behaviour is to fetch all the
							// records here
							if (restrictions == null || name == null)
							{
								coll = this.GetAWRSnapshots(ref refresh);
								coll.SortTheCollection(new AWRSnapshotComparer());

								// Performance measure
								if (refresh == false)
									refresh = markAsRefreshedFromDB;

								// Go through each of the returned records
								// add them to the Data Table
								foreach (AWRSnapshot ss in coll)
								{
									FillAWRSnapDtbl(dtbl, ss, refresh);
								}
							}
							else
							{
								bool isRefreshedFromDB = false;
								coll = this.GetAWRSnapshots(ref isRefreshedFromDB);
								// A single snapshot is looked up by its name quoted with
								// Utils.AddQuotes.
								AWRSnapshot ss_ = coll[Utils.AddQuotes(name)];

								if (ss_ != null)
								{
									//check if initialized...
									if (!ss_.IsInitialized)
										ss_.Initialize();
									// Performance measure
									if ((refresh == true) && (isRefreshedFromDB == false))
										ss_.Refresh();
									else if (refresh == false)
										refresh = isRefreshedFromDB;

									FillAWRSnapDtbl(dtbl, ss_, refresh);
								}
							}
							break;
						}
					#endregion AWR Snapshots
					case OracleDDEXObjectTypes.OraDDEX_PluggableDB:
						// The pluggable databases of the container, one row each; the category
						// filter below applies to them as to every list.
						dtbl = this.GetPluggableDBs(refresh, null).DataTable;
						break;
				}
				// The category filter runs after every branch. Because the indices were reset
				// earlier, it sees the complete list and applies the saved paging window to the
				// filtered rows.
				if (expr != null && expr.Length > 0)
				{
					System.Data.DataView dv = new System.Data.DataView(dtbl);
					try
					{
						// An invalid filter expression throws here; that is not an OmoException,
						// so it leaves the method, after the finally blocks dispose the view and
						// supply a table.
						dv.RowFilter = expr;
						int rowCount = dv.Count;
						System.Data.DataRow dr = null;
						// Both indices are clamped to the number of rows passing the filter.
						// Example: 7 matching rows with a window of 2 to 5 keeps rows 2, 3 and 4;
						// a start of 9 becomes 7 and yields an empty table that keeps the column
						// layout.
						rowFilterStartIndex = (rowFilterStartIndex > rowCount) ? rowCount : rowFilterStartIndex;
						rowFilterEndIndex = (rowFilterEndIndex > rowCount) ? rowCount : rowFilterEndIndex;

						// An end index of -1, meaning "to the end", is replaced after clamping,
						// because -1 is never larger than the row count.
						if (rowFilterEndIndex == -1)
							rowFilterEndIndex = rowCount;

						for (int index = rowFilterStartIndex; index < rowFilterEndIndex; index++)
						{
							dr = dv[index].Row;
							// DataRow.SetModified only works on an Unchanged row, so AcceptChanges
							// comes first; the Modified state then marks the row as inside the
							// window.
							dr.AcceptChanges();
							dr.SetModified();
						}
						// Adding the ModifiedCurrent state filter to the RowFilter keeps only the
						// rows just marked, so the view now holds exactly the paged, filtered
						// rows.
						dv.RowStateFilter = System.Data.DataViewRowState.ModifiedCurrent;
						// ToTable copies those rows into a new table with the same columns, which
						// replaces dtbl as the result.
						System.Data.DataTable tmpDT = dv.ToTable();
						dtbl.Dispose();
						dtbl = tmpDT;
					}
					finally
					{
						// The DataView is disposed on both success and failure of the filter step.
						if (dv != null)
							((System.IDisposable)dv).Dispose();
					}
				}
		
			}
			catch (OmoException omoEx)
			{
				// This need not be communicated back to the client-side as the client is not aware about the requirement
				// to pass the onwer/name info for this object
				if (omoEx.ErrorCode != ErrRes.OBJECT_DELETED)
					throw omoEx;
			}
		   finally
			 {
				 // Runs on every exit, including after an exception, so the caller always gets at
				 // least an empty table built from the template for this type.
				 if (dtbl == null)
					 dtbl = this.GetDataTableTemplate(type);

				 // Timing is reported only when a statement tracing handler is attached; the
				 // elapsed time runs from the first line of the method.
				 if (Utils.StatementTracingEvent != null)
				 {
					 System.DateTime endTime = System.DateTime.Now;
					 System.TimeSpan elapsedTime = endTime - startTime;
					 Utils.FireStatementTracing(new System.Diagnostics.StackFrame(), type.ToString(), 0, elapsedTime);
				 }
			 }
	}
   }
}

/*
 * Loads schema objects from the database into this Connection's per-type collections: tables,
 * synonyms, views, sequences, stored procedures, functions, packages, object types and type
 * bodies. Each helper may first reset its type's name list, then asks GetSchemasToFetch which
 * schemas to read and runs SQL built by ConnectionSQLContainer. Every row is matched to a cached
 * object through FindDBObject or becomes a new object added to m_hashObjCollection. Tables,
 * synonyms and views run follow-up queries matched through an "owner.name" hashtable. Afterwards
 * the schemas are marked in m_hashSchemas, and dependencies and debug flags are fetched only when
 * requested.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    public partial class Connection : OmoObject
    {
        //
        // Get all tables.
        //
        private void
        GetTablesHelper(
                    ref bool bRefresh,
                    bool bFetchDependencies
                    )
        {

            // Turns each table row into a RelationalTable, XMLTable or ObjectTable, reusing the
            // cached instance when FindDBObject finds one. bRefresh is passed by ref and set to
            // true only after every query has succeeded, so both the dependency step and the
            // caller see it as true. When bRefresh is already true on entry, the table name list
            // is reset first, so only names from the new query end up in it.
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.Table);
            }
            // The schema list alone decides whether any query runs; an empty list skips the whole
            // try block and goes straight to the optional dependency step.
            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.Table,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );

            if (strSchemasToFetch.Count > 0)
            {
                OracleCommand cmd = null;
                OracleDataReader reader = null;

                try
                {
                    // Apply the filter
                    cmd = new OracleCommand();
                    cmd.Connection = m_conn.GetConnection();
                    cmd.CommandType = CommandType.Text;
                    // GetBasicSQL returns the query text and also adds its bind parameters to
                    // cmd.Parameters. The same command object is reused for the XML and
                    // object-table queries later, which is why its parameters are cleared before
                    // each of those.
                    string strCmdP1 = ConnectionSQLContainer.GetBasicSQL(DBVersion, SchemaObjectType.Table, strSchemasToFetch, cmd.Parameters);
                    cmd.CommandText = strCmdP1;

                    // Execute the query.
                    reader = Utils.Execute(cmd);

                    OmoObject match = null;
                    TableBase tbaseObj = null;
                    bool bFound = false;

                    string owner = String.Empty;
                    string tabname = String.Empty;
                    object objValue = null;
                    object objValue2 = null;

                    // Two lookups keyed as owner + "." + tabname, for example "HR" and "EMP"
                    // giving "HR.EMP", record which rows became XMLTable or ObjectTable objects.
                    // The second and third queries use them to find the object for each of their
                    // rows.
                    Hashtable hashXmltable = new Hashtable();
                    Hashtable hashObjtable = new Hashtable();
                    RelationalTable relOrObtable = null;
                    XMLTable xmlTable = null;
                    ObjectTable objTable = null;

                    // Read from it.
                    while (reader.Read())
                    {
                        // A DBNull TABLE_NAME or OWNER leaves an empty string, so the row is still
                        // processed with an empty part; an owner of DBNull and a name of "EMP"
                        // give the key ".EMP".
                        tabname = String.Empty;
                        objValue = reader["TABLE_NAME"];
                        if (!(objValue is DBNull))
                        {
                            tabname = objValue as string;
                        }

                        owner = String.Empty;
                        objValue2 = reader["OWNER"];
                        if (!(objValue2 is DBNull))
                        {
                            owner = objValue2 as string;
                        }

                        // Add schema, type and name into the collection of names.
                        ModifyObjectNameList(
                            ObjectNamesListOperation.Add,
                            owner,
                            SchemaObjectType.Table,
                            tabname);

                        // Get an object for that owner xnd name.
                        match = FindDBObject(owner,
                                                tabname,
                                                SchemaObjectType.Table);

                        //
                        // if nothing was found, it is a new object.
                        //
                        if (match == null)
                        {
                            // Create a new instance.
                            tbaseObj = null;
                            // No cached object: tbaseObj stays null here and is created in the
                            // TABLE_TYPE branch below.
                            bFound = false;
                        }
                        else
                        {
                            // Make sure that the internal state is propegated to indicate that
                            // the object need not be intialized.
                            tbaseObj = match as TableBase;
                            bFound = true;
                            // The found instance is kept rather than replaced, so the collection
                            // keeps the same object. It is marked not initialized while its
                            // properties are reread and set back to initialized after the type
                            // branch.
                            tbaseObj.SetObjectStateInitialized(false);
                        }
                        // TABLE_TYPE picks the subclass. DBNull gives a RelationalTable, a type
                        // for which GetTypeUtilsInst().IsXML is true gives an XMLTable, and any
                        // other value gives an ObjectTable. For a cached object the as-cast
                        // expects it to be of the same kind as the new row, otherwise the cast
                        // yields null.
                        object value3 = reader["TABLE_TYPE"];
                        if (value3 is DBNull)
                        {
                            // For 8i tables.
                            if (!bFound)
                            {
                                relOrObtable = new RelationalTable(m_schObj);
                                tbaseObj = relOrObtable;
                            }
                            else
                            {
                                relOrObtable = tbaseObj as RelationalTable;
                            }
                            // Both reads take values from the current reader row, so they must run
                            // before the next reader.Read() call advances it.
                            relOrObtable.ReadTableSpaceName(reader);
                            relOrObtable.ReadBasicProperties(reader);

                        }
                        else
                        {
                            string type = value3 as string;

                            if (m_conn.GetTypeUtilsInst().IsXML(type))
                            {
                                if (!bFound)
                                {
                                    xmlTable = new XMLTable(m_schObj);
                                    tbaseObj = xmlTable;
                                }
                                else
                                {
                                    xmlTable = tbaseObj as XMLTable;
                                }
                                xmlTable.ReadTableSpaceName(reader);
                                xmlTable.ReadBasicProperties(reader);

                                // Only XML tables are recorded here, so the XML follow-up query
                                // runs only when at least one XML table was seen in this pass.
                                hashXmltable[owner + "." + tabname] = tbaseObj;
                            }
                            else
                            {
                                // For now. Read only the basic props.
                                // It also means that tables like Index-org
                                // will also be considered as 
                                // ObjectTables.
                                if (!bFound)
                                {
                                    objTable = new ObjectTable(m_schObj);
                                    tbaseObj = objTable;
                                }
                                else
                                {
                                    objTable = tbaseObj as ObjectTable;
                                }
                                objTable.ReadTableSpaceName(reader);
                                objTable.ReadBasicProperties(reader);
                                // Every non-XML typed table is recorded here, and the object-table
                                // follow-up query runs only when this hashtable is non-empty.
                                hashObjtable[owner + "." + tabname] = tbaseObj;
                            }
                        }

                        // Found the one.
                        if (tbaseObj != null)
                        {
                            // Name and owner are always taken from the row, overwriting whatever a
                            // reused object held before.
                            tbaseObj.m_name = tabname;
                            tbaseObj.m_ownerSchema = owner;
                            // Mark it Intialized already (It was null)
                            tbaseObj.SetObjectStateInitialized(true);
                            // Child objects of every table read here are marked as not fetched.
                            // Only new tables are added to the collection, because reused ones are
                            // already in it.
                            tbaseObj.MarkChildObjectsAsNotFetched(true);
                            // Just update the Tables Collection of the Connection object.
                            if (!bFound)
                            {
                                ((TableCollection)m_hashObjCollection[SchemaObjectType.Table]).AddOrReplace(tbaseObj);
                            }
                        }
                    }//END_WHILE
                    // Setting reader to null after closing it keeps the finally block from closing
                    // it again. Only one reader is open on the shared command at any time.
                    reader.Close();
                    reader.Dispose();
                    reader = null;

                    cmd.Parameters.Clear();

                    // XMLTable columns need to be filled separately.
                    if (hashXmltable != null && hashXmltable.Count > 0)
                    {
                        cmd.Parameters.Clear();

                        // This query is built from IncludedSchemas rather than strSchemasToFetch,
                        // so it can return rows for tables not read above. The hashtable lookup
                        // below drops those rows.
                        string strCmdP2 = ConnectionSQLContainer.GetXMLTableSQL(DBVersion, IncludedSchemas, cmd.Parameters);
                        cmd.CommandText = strCmdP2;

                        reader = Utils.Execute(cmd);

                        while (reader.Read())
                        {
                            tabname = String.Empty;
                            objValue = reader["TABLE_NAME"];
                            if (!(objValue is DBNull))
                            {
                                tabname = objValue as string;
                            }

                            owner = String.Empty;
                            objValue2 = reader["OWNER"];
                            if (!(objValue2 is DBNull))
                            {
                                owner = objValue2 as string;
                            }

                            // A row whose owner.name key is not in hashXmltable gets null from the
                            // as-cast and is skipped without error.
                            xmlTable = hashXmltable[owner + "." + tabname] as XMLTable;

                            if (xmlTable != null)
                            {
                                // The current row of the XML query is handed to the matching table
                                // to fill its XML-specific properties.
                                xmlTable.FillXmlTableSpecificProperties(reader);
                            }

                        }//END_WHILE
                        reader.Close();
                        reader.Dispose();
                        reader = null;

                        cmd.Parameters.Clear();
                    }

                    // ObjectTable subobject additional properties need to be filled separately
                    if (hashObjtable != null && hashObjtable.Count > 0)
                    {
                        cmd.Parameters.Clear();

                        // Like the XML query, this one uses IncludedSchemas, and rows without a
                        // match in hashObjtable are ignored.
                        string strCmdP2 = ConnectionSQLContainer.GetObjectTableSQL(DBVersion, IncludedSchemas, cmd.Parameters);
                        cmd.CommandText = strCmdP2;

                        reader = Utils.Execute(cmd);

                        while (reader.Read())
                        {
                            tabname = String.Empty;
                            objValue = reader["TABLE_NAME"];
                            // No DBNull check is made here. "as string" on a DBNull gives null,
                            // and string concatenation turns null into an empty part, so such a
                            // key becomes ".EMP" or "HR." and usually finds no table.
                            tabname = objValue as string;

                            owner = String.Empty;
                            objValue2 = reader["OWNER"];
                            owner = objValue2 as string;

                            objTable = hashObjtable[owner + "." + tabname] as ObjectTable;

                            if (objTable != null)
                            {
                                // The object-table query row fills the extra properties of the
                                // matching ObjectTable.
                                objTable.FillObjectTableSpecificProperties(reader);
                            }

                        }//END_WHILE
                        reader.Close();
                        reader.Dispose();
                        reader = null;

                        cmd.Parameters.Clear();
                    }

                    // Reached only after all queries succeeded. If an exception escapes, bRefresh
                    // keeps the value the caller passed in.
                    bRefresh = true;

                    // Each schema just read has the Objects flag of its table entry set to true.
                    // The direct casts need every listed schema to have a Hashtable in
                    // m_hashSchemas holding a DataFetchedInfo for tables.
                    foreach (string schname in strSchemasToFetch)
                    {
                        ((DataFetchedInfo)((Hashtable)m_hashSchemas[schname])[SchemaObjectType.Table]).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // Only OracleException is wrapped in OmoException; other exceptions pass
                    // through as they are. In both cases finally releases the reader and the
                    // command.
                    throw new OmoException(e);
                }
                finally
                {
                    // reader is non-null here only when an exception left it open, because every
                    // normal path sets it to null after closing it.
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                    if (cmd != null)
                        cmd.Dispose();
                }
            }

            // Dependencies are fetched even when no object query ran. They use the possibly
            // updated bRefresh, and an empty schema list requests nothing.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.Table,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.Table,
                                            strSchemasToFetch
                                            );
                }
            }
        }

        //
        // Get all synonyms in the saved schemas or 
        // in the included schemas.
        //
        private void GetSynonymsHelper(
                        bool bRefresh,
                        bool bFetchDependencies
                        )
        {

            // Same flow as the table helper, but bRefresh is taken by value, so the caller never
            // sees a change to it. Synonyms have a single class, so there is no type branch, and a
            // second query fills the object type of each synonym.
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.Synonym);
            }

            // The schema list comes from GetSchemasToFetch for synonym objects.
            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.Synonym,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );
            // Pickup PUBLIC also 
            if (m_bFetchPublicSynonyms)
            {
                // "PUBLIC" is appended to that list when public synonyms are enabled and either a
                // refresh was asked for or they have not been fetched yet. For example, with
                // m_bFetchPublicSynonyms true, bRefresh false and m_bPublicSynonymsFetched false,
                // the list gains "PUBLIC".
                if (bRefresh || !(m_bPublicSynonymsFetched))
                {
                    // Because it is appended to the same list, "PUBLIC" also reaches the
                    // object-type query and the flag-marking loop below.
                    strSchemasToFetch.Add("PUBLIC");
                }
            }

            // With public synonyms enabled, the list can hold only "PUBLIC" and still run the
            // query.
            if (strSchemasToFetch.Count > 0)
            {
                OracleCommand cmd = null;
                OracleDataReader reader = null;
                try
                {
                    cmd = new OracleCommand();

                    cmd.Connection = m_conn.GetConnection();

                    cmd.CommandType = CommandType.Text;

                    // GetBasicSQL builds the synonym query from the list and binds its parameters
                    // into cmd.Parameters.
                    cmd.CommandText = ConnectionSQLContainer.GetBasicSQL(DBVersion, SchemaObjectType.Synonym, strSchemasToFetch, cmd.Parameters);

                    reader = Utils.Execute(cmd);

                    OmoObject match = null;
                    Synonym Synobj = null;
                    bool bFound = false;

                    string synonymName = String.Empty;
                    string owner = String.Empty;
                    object objValue = null;

                    // tempHash maps owner.name to each Synonym read in this pass. The object-type
                    // query and the batch fill both work from it.
                    Hashtable tempHash = new Hashtable();

                    // One StringBuilder is reused for every key. Setting its Length to 0 clears it
                    // before each key is built.
                    StringBuilder sb = new StringBuilder(64);

                    while (reader.Read())
                    {
                        // Pull out attributes.
                        objValue = reader["SYNONYM_NAME"];

                        // The DBNull.Value comparison works by reference, because DBNull has a
                        // single instance; a database null becomes an empty string, and otherwise
                        // the value is cast to string.
                        synonymName = (objValue == (object)System.DBNull.Value) ? String.Empty : (string)objValue;
                        objValue = reader["OWNER"];
                        owner = (objValue == (object)System.DBNull.Value) ? String.Empty : (string)objValue;

                        // Add schema, type and name into the collection of names.
                        ModifyObjectNameList(
                            ObjectNamesListOperation.Add,
                            owner,
                            SchemaObjectType.Synonym,
                            synonymName);

                        // Get an object for that owner xnd name.
                        match = FindDBObject(owner,
                                                synonymName,
                                                SchemaObjectType.Synonym);

                        //
                        // if nothing was found, it is a new object.
                        //
                        if (match == null)
                        {
                            // Create a new instance.
                            bFound = false;
                            // A new synonym is created only when FindDBObject has no match for
                            // this owner and name.
                            Synobj = new Synonym(m_schObj);
                        }
                        else
                        {
                            // Make sure that the internal state is propegated to indicate that
                            // the object need not be intialized.
                            bFound = true;
                            Synobj = match as Synonym;
                            // A reused synonym has its attributes reset by InitAttributes before
                            // FillSynonymData refills them from this row.
                            Synobj.InitAttributes();
                        }
                        Synobj.m_name = synonymName;
                        Synobj.m_ownerSchema = owner;
                        Synobj.SetObjectStateInitialized(true);
                        // The first call reads the basic row with both flags false. The
                        // object-type loop calls the same method with true as its second argument
                        // on rows of the second query.
                        Synobj.FillSynonymData(reader, false, false);
                        // Found the one.
                        Synobj.SetObjectStateInitialized(true);
                        // Every synonym read here ends up initialized with its children marked as
                        // not fetched. Only new ones are added to the synonym collection.
                        Synobj.MarkChildObjectsAsNotFetched(true);
                        // Just update the Synonyms Collection of the Connection object.
                        if (!bFound)
                        {
                            ((SynonymCollection)m_hashObjCollection[SchemaObjectType.Synonym]).AddOrReplace(Synobj);
                        }
                        // Done.

                        sb.Length = 0;
                        // The key is built from the OwnerSchemaName and Name properties set just
                        // above. The lookup below builds it from raw row values, so both must give
                        // the same text, for example "HR.EMP_SYN".
                        sb.Append(Synobj.OwnerSchemaName);
                        sb.Append('.');
                        sb.Append(Synobj.Name);

                        tempHash[sb.ToString()] = Synobj;
                    }//END_WHILE
                    reader.Close();
                    reader.Dispose();


                    //
                    //  Fetch the synonym object types.
                    //
                    if (tempHash != null && tempHash.Count > 0)
                    {
                        // The parameters of the first query are cleared before GetSynObjectTypeSQL
                        // binds its own into the same command.
                        cmd.Parameters.Clear();

                        // The object-type query uses the same schema list, including "PUBLIC" when
                        // it was appended.
                        cmd.CommandText = ConnectionSQLContainer.GetSynObjectTypeSQL(DBVersion, strSchemasToFetch, cmd.Parameters);

                        reader = Utils.Execute(cmd);

                        while (reader.Read())
                        {
                            objValue = reader["SYNONYM_NAME"];
                            // The same DBNull-to-empty mapping as in the first loop, so keys from
                            // both loops are built the same way.
                            synonymName = (objValue == (object)System.DBNull.Value) ? string.Empty : (string)objValue;
                            objValue = reader["OWNER"];
                            owner = (objValue == (object)System.DBNull.Value) ? string.Empty : (string)objValue;

                            // Add schema, type and name into the collection of names.
                            ModifyObjectNameList(
                                ObjectNamesListOperation.Add,
                                owner,
                                SchemaObjectType.Synonym,
                                synonymName);

                            // The names of this row are also added to the name list above. If the
                            // key was not read in the first pass, tempHash returns null and the
                            // row is skipped.
                            sb.Length = 0;
                            sb.Append(owner);
                            sb.Append('.');
                            sb.Append(synonymName);

                            Synobj = (Synonym)tempHash[sb.ToString()];

                            if (null != Synobj)
                            {
                                // The second argument true makes this call fill the object-type
                                // data of a synonym that was already read.
                                Synobj.FillSynonymData(reader, true, false);
                            }
                        }



                        //
                        // Synonyms whose object type is still unknown are filled in a batch.
                        //
                        System.Collections.ArrayList rows = new ArrayList(30);
                        // The "==" comparison against string.Empty compares string contents, so
                        // both a null and an empty m_objectType count as unknown.
                        foreach (Synonym syn in tempHash.Values)
                        {
                            if (null != syn && (null == syn.m_objectType || string.Empty == syn.m_objectType))
                            {
                                rows.Add(syn);
                            }
                        }

                        // It receives the full tempHash, the list of synonyms still without a
                        // type, and this connection. It is called even when that list is empty.
                        Synonym.FillPublicSynonymInBatch(tempHash, rows, this);
                    }

                    {
                        // The null check lets schema names with no Hashtable in m_hashSchemas,
                        // possibly including an appended "PUBLIC", be skipped instead of causing a
                        // cast on null.
                        foreach (string schname in strSchemasToFetch)
                        {
                            Hashtable ht = m_hashSchemas[schname] as Hashtable;
                            if (null != ht)
                            {
                                ((DataFetchedInfo)ht[SchemaObjectType.Synonym]).Objects = true;
                            }
                        }
                        // The setting is copied rather than set to true, so public synonyms count
                        // as fetched only when they were enabled for this fetch.
                        m_bPublicSynonymsFetched = m_bFetchPublicSynonyms;
                    }
                }
                catch (OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                    if (cmd != null)
                        cmd.Dispose();
                }
            }

            // The dependency step uses the bRefresh passed in, because this helper never changes
            // it.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.Synonym,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.Synonym,
                                            strSchemasToFetch
                                            );
                }
            }
        }

        //
        // Get all Views.
        //
        private void GetViewsHelper(ref bool bRefresh,
                                    bool bFetchDependencies
                                    )
        {
            // Reads views. Unlike the table helper, bRefresh is set to true as soon as there is a
            // schema to read, before the query runs, so the caller sees true even when the query
            // then throws.
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.View);
            }

            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.View,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );

            if (strSchemasToFetch.Count > 0)
            {
                bRefresh = true;

                OracleCommand cmd = null;
                OracleDataReader reader = null;
                try
                {
                    // Apply the filter
                    cmd = new OracleCommand();
                    cmd.Connection = m_conn.GetConnection();
                    cmd.CommandType = CommandType.Text;
                    // GetBasicSQL returns view rows of two kinds, which INFOTYPE tells apart
                    // below.
                    cmd.CommandText = ConnectionSQLContainer.GetBasicSQL(DBVersion, SchemaObjectType.View, strSchemasToFetch, cmd.Parameters);

                    // Execute the query.
                    reader = Utils.Execute(cmd);

                    OmoObject match = null;
                    ViewBase vBaseObj = null;
                    bool bFound = false;

                    string owner = String.Empty;
                    string vname = String.Empty;

                    // hashSchemaViews maps owner.name to every view built from a BASICINFO row,
                    // for the XML-view follow-up query.
                    Hashtable hashSchemaViews = new Hashtable();
                    RelationalView rltnlObj = null;
                    XMLView xmlObj = null;
                    ObjectView objViewObj = null;
                    object value_1 = null, value_2 = null;
                    // subview becomes true once any XML view is seen. It alone decides whether the
                    // XML-view query runs.
                    bool subview = false;

                    while (reader.Read())
                    {
                        vname = String.Empty;
                        value_1 = reader["TABLE_NAME"];
                        if (!(value_1 is DBNull))
                        {
                            vname = value_1 as string;
                        }

                        owner = string.Empty;
                        value_2 = reader["OWNER"];
                        if (!(value_2 is DBNull))
                        {
                            owner = value_2 as string;
                        }
                        // A row with INFOTYPE "BASICINFO" creates or updates a view. Any other
                        // INFOTYPE, including null, carries extended options for a view that is
                        // looked up again by owner and name.
                        String infoType = reader["INFOTYPE"] as string;
                        if (infoType == "BASICINFO")
                        {
                            ModifyObjectNameList(ObjectNamesListOperation.Add, owner,
                                                SchemaObjectType.View, vname
                                            );

                            // Get an object for that owner xnd name.
                            match = FindDBObject(owner,
                                                    vname,
                                                    SchemaObjectType.View);

                            //
                            // if nothing was found, it is a new object.
                            //
                            if (match == null)
                            {
                                // No cached view: the VIEW_TYPE branch below creates the right
                                // subclass.
                                vBaseObj = null;
                                bFound = false;
                            }
                            else
                            {
                                // Make sure that the internal state is propegated to indicate that
                                // the object need not be intialized.
                                vBaseObj = match as ViewBase;
                                bFound = true;
                                // A reused view is marked not initialized until its basic
                                // properties have been reread.
                                vBaseObj.SetObjectStateInitialized(false);
                            }

                            // VIEW_TYPE picks the subclass. DBNull gives a RelationalView, an XML
                            // type gives an XMLView, and any other type gives an ObjectView; a
                            // cached view is cast to the kind the row names.
                            object value4 = reader["VIEW_TYPE"];
                            if (value4 is DBNull)
                            {

                                if (!bFound)
                                {
                                    rltnlObj = new RelationalView(m_schObj);
                                    vBaseObj = rltnlObj;
                                }
                                else
                                {
                                    rltnlObj = vBaseObj as RelationalView;
                                }
                                rltnlObj.ReadBasicProperties(reader);
                            }
                            else
                            {
                                //
                                // Both XMLView and Object View
                                // have a view type.
                                string type = (string)value4;
                                // The same XML test as for tables. A non-XML, non-null type is
                                // treated as an object view.
                                if (m_conn.GetTypeUtilsInst().IsXML(type))
                                {
                                    if (!bFound)
                                    {
                                        xmlObj = new XMLView(m_schObj);
                                        vBaseObj = xmlObj;
                                    }
                                    else
                                    {
                                        xmlObj = vBaseObj as XMLView;
                                    }
                                    xmlObj.ReadBasicProperties(reader);
                                    subview = true;
                                }
                                else
                                {
                                    if (!bFound)
                                    {
                                        objViewObj = new ObjectView(m_schObj);
                                        vBaseObj = objViewObj;
                                    }
                                    else
                                    {
                                        objViewObj = vBaseObj as ObjectView;
                                    }
                                    objViewObj.ReadBasicProperties(reader);
                                    // The raw VIEW_TYPE text is stored on the object view. bExt is
                                    // true only when the connection's version is newer than Ora8i,
                                    // and it is passed to FillSuperViewAndViewTypeOwner.
                                    objViewObj.m_viewType = type;
                                    bool bExt = false;
                                    if (m_conn.DBVersion > DatabaseVersion.Ora8i)
                                    {
                                        bExt = true;
                                    }

                                    objViewObj.FillSuperViewAndViewTypeOwner(reader, bExt);
                                }
                            }

                            // Found the one.
                            if (vBaseObj != null)
                            {
                                vBaseObj.m_name = vname;
                                vBaseObj.m_ownerSchema = owner;

                                // Mark it Intialized already (It was null)
                                vBaseObj.SetObjectStateInitialized(true);
                                // Each view read here is initialized with its children marked as
                                // not fetched. Only new views are added to the view collection.
                                vBaseObj.MarkChildObjectsAsNotFetched(true);

                                // Just update the Views Collection of the Connection object.
                                if (!bFound)
                                {
                                    ((ViewCollection)m_hashObjCollection[SchemaObjectType.View]).AddOrReplace(vBaseObj);
                                }
                            }

                            // Every BASICINFO row is recorded, relational and object views
                            // included. The XML loop only fills views whose Type is XMLType.
                            hashSchemaViews[owner + "." + vname] = vBaseObj;
                        }
                        else
                        {
                            //
                            // Extended Attributes of View.

                            // Version is after 8i.
                            if (vBaseObj.m_conn.DBVersion > DatabaseVersion.Ora8i)
                            {
                                // The view is looked up by this row's owner and name instead of
                                // reusing vBaseObj, so the options go to the view this row names.
                                OmoObject matchedView = FindDBObject(owner,
                                                    vname,
                                                    SchemaObjectType.View);

                                if (matchedView != null)
                                {
                                    (matchedView as ViewBase).PopulateViewOptions(reader);
                                }
                            }
                        }
                    }//END_WHILE

                    // The reader is closed and nulled before the command is reused for the
                    // XML-view query.
                    reader.Close();
                    reader.Dispose();
                    reader = null;

                    cmd.Parameters.Clear();

                    // XMLView columns need to be filled separately.
                    if (subview)
                    {
                        // The XML-view query uses the same schema list as the first query, so its
                        // rows are expected to match views in hashSchemaViews.
                        cmd.CommandText = ConnectionSQLContainer.GetXMLViewSQL(m_dbVersion, strSchemasToFetch, cmd.Parameters);

                        reader = Utils.Execute(cmd);

                        while (reader.Read())
                        {
                            vname = String.Empty;
                            value_1 = reader["TABLE_NAME"];
                            if (!(value_1 is DBNull))
                            {
                                vname = value_1 as string;
                            }
                            owner = string.Empty;
                            value_2 = reader["OWNER"];
                            if (!(value_2 is DBNull))
                            {
                                owner = value_2 as string;
                            }
                            // The key is built the same way as in the first loop, with DBNull
                            // parts mapped to empty strings.
                            vBaseObj = hashSchemaViews[owner + "." + vname] as ViewBase;

                            if (vBaseObj != null)
                            {
                                // Only views whose Type is XMLType are filled. Other views under a
                                // matching key are left as they were read.
                                if (vBaseObj.Type == Type.XMLType)
                                {
                                    xmlObj = vBaseObj as XMLView;
                                    xmlObj.FillXmlViewSpecificProperties(reader);
                                }
                            }
                            else
                            {
                                // A row with no matching view is written to the console and
                                // otherwise ignored.
                                Console.WriteLine("Application Internal Error-" + vname, owner);
                            }

                        }//END_WHILE

                        reader.Close();
                        reader.Dispose();
                        reader = null;

                        cmd.Parameters.Clear();
                    }

                    // Each schema's View entry is marked only after both queries succeeded. The
                    // direct casts need an entry for every listed schema.
                    foreach (string schname in strSchemasToFetch)
                    {
                        ((DataFetchedInfo)((Hashtable)m_hashSchemas[schname])[SchemaObjectType.View]).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                    if (cmd != null)
                        cmd.Dispose();
                }
            }

            // The dependency step sees bRefresh as true whenever an object query was attempted.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.View,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.View,
                                            strSchemasToFetch
                                            );
                }
            }
        }

        //
        // Get all sequences.
        //
        private void GetSequencesHelper(
                        bool bRefresh,
                        bool bFetchDependencies
                        )
        {
            // Reads sequences in one query, with no follow-up query and no subclasses. bRefresh is
            // taken by value and is not changed, unlike in the table and view helpers.
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.Sequence);
            }

            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.Sequence,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );

            if (strSchemasToFetch.Count > 0)
            {
                OracleCommand cmd = null;
                OracleDataReader reader = null;

                try
                {
                    cmd = new OracleCommand();
                    cmd.Connection = m_conn.GetConnection();
                    cmd.CommandType = CommandType.Text;
                    // GetBasicSQL builds the sequence query for the listed schemas and binds its
                    // parameters.
                    cmd.CommandText = ConnectionSQLContainer.GetBasicSQL(DBVersion, SchemaObjectType.Sequence, strSchemasToFetch, cmd.Parameters);

                    reader = Utils.Execute(cmd);

                    OmoObject match = null;
                    Sequence seqobj = null;
                    bool bFound = false;
                    string SeqName = String.Empty;
                    string owner = String.Empty;
                    object objValue = null;
                    object objValue2 = null;

                    while (reader.Read())
                    {
                        // Pull out attributes.
                        objValue = reader["NAME"];
                        // The sequence name is read from the NAME column. A DBNull becomes an
                        // empty string, as for OWNER below.
                        SeqName = (objValue == (object)System.DBNull.Value) ? string.Empty : (string)objValue;
                        objValue2 = reader["OWNER"];
                        owner = (objValue2 == (object)System.DBNull.Value) ? string.Empty : (string)objValue2;

                        // Add schema, type and name into the collection of names.
                        ModifyObjectNameList(
                            ObjectNamesListOperation.Add,
                            owner,
                            SchemaObjectType.Sequence,
                            SeqName);

                        // Get an object for that owner xnd name.
                        match = FindDBObject(owner,
                                                SeqName,
                                                SchemaObjectType.Sequence);

                        //
                        // if nothing was found, it is a new object.
                        //
                        if (match == null)
                        {
                            // Create a new instance.
                            bFound = false;
                            // A new Sequence is created when no cached one exists for this owner
                            // and name.
                            seqobj = new Sequence(m_schObj);
                        }
                        else
                        {
                            // Make sure that the internal state is propegated to indicate that
                            // the object need not be intialized.
                            bFound = true;
                            seqobj = match as Sequence;

                            // A reused sequence that is already initialized has its attributes
                            // reset first. It is then marked not initialized until
                            // FillSequenceData has reread the row.
                            if (seqobj.IsInitialized)
                            {
                                seqobj.InitAttributes();
                            }
                            seqobj.SetObjectStateInitialized(false);

                        }
                        seqobj.m_name = SeqName;
                        seqobj.m_ownerSchema = owner;

                        // The current row fills the sequence data, with true as the second
                        // argument. The state is set back to initialized right after.
                        seqobj.FillSequenceData(reader, true);
                        // Found the one.
                        seqobj.SetObjectStateInitialized(true);
                        seqobj.MarkChildObjectsAsNotFetched(true);

                        // Just update the Sequences Collection of the Connection object.
                        if (!bFound)
                        {
                            ((SequenceCollection)m_hashObjCollection[SchemaObjectType.Sequence]).AddOrReplace(seqobj);
                        }
                    }

                    // With no follow-up query, the schemas are marked right after the loop. The
                    // reader stays open until finally closes it.
                    foreach (string schname in strSchemasToFetch)
                    {
                        ((DataFetchedInfo)((Hashtable)m_hashSchemas[schname])[SchemaObjectType.Sequence]).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                    if (cmd != null)
                        cmd.Dispose();
                }
            }

            // The dependency step runs with the bRefresh value the caller passed in.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.Sequence,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.Sequence,
                                            strSchemasToFetch
                                            );
                }
            }
        }

        //
        // Get all Stored Procedures
        //
        private void GetStoredProceduresHelper(ref bool bRefresh,
                                            bool bFetchDependencies,
                                            bool bFetchDebugFlags
                                            )
        {
            // Stored procedures, functions, packages and type bodies share this shape.
            // ExecuteAndReadBasicProps runs the query and returns a Hashtable whose values are
            // treated as SourceTypeBase when debug flags are set. Objects are read first, then
            // dependencies, then debug flags.
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.StoredProcedure);
            }

            // hashSps stays null when no schema needed reading. The debug-flag step checks for
            // that.
            Hashtable hashSps = null;
            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.StoredProcedure,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );

            if (strSchemasToFetch.Count > 0)
            {
                // bRefresh is set to true before the query, so the later steps and the caller see
                // true.
                bRefresh = true;

                hashSps = ExecuteAndReadBasicProps(strSchemasToFetch, SchemaObjectType.StoredProcedure);

                // Schemas are marked only after ExecuteAndReadBasicProps returns. The direct casts
                // need a StoredProcedure entry for each listed schema.
                foreach (string schname in strSchemasToFetch)
                {
                    ((DataFetchedInfo)((Hashtable)m_hashSchemas[schname])[SchemaObjectType.StoredProcedure]).Objects = true;
                }
            }

            // Dependencies are fetched for the schemas GetSchemasToFetch returns for Dependencies,
            // using the updated bRefresh.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.StoredProcedure,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.StoredProcedure,
                                            strSchemasToFetch
                                            );
                }
            }


            if (bFetchDebugFlags)
            {
                    // The debug-flag schema list is computed on its own, so debug flags can be
                    // fetched even when no object query ran in this call.
                    strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.StoredProcedure,
                                                    DataToFetch.DebugFlags,
                                                    bRefresh);

                    if (strSchemasToFetch.Count > 0)
                    {
                    // FetchDebugFlag runs for those schemas. Then every procedure read in this
                    // call gets SetDebugFlagToTrue; when no object query ran, hashSps is null and
                    // no object is touched.
                    FetchDebugFlag(
                                        SchemaObjectType.StoredProcedure,
                                        strSchemasToFetch
                                    );

                    if (null != hashSps)
                    {
                        foreach (SourceTypeBase source in hashSps.Values)
                        {
                            source.SetDebugFlagToTrue();
                        }
                    }
                }
            }
        }

        //
        // Get all Stored Functions
        //
        private void GetFunctionsHelper(ref bool bRefresh,
                                        bool bFetchDependencies,
                                        bool bFetchDebugFlags
                                        )
        {
            // Same order as the stored-procedure helper, but for functions: objects first, then
            // dependencies, then debug flags.
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.Function);
            }

            // hashFuncs stays null unless the object query below runs.
            Hashtable hashFuncs = null;

            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.Function,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );

            if (strSchemasToFetch.Count > 0)
            {
                // As for procedures, bRefresh turns true before the query whenever there is a
                // schema to read.
                bRefresh = true;

                // The Hashtable returned here is kept for the debug-flag step at the end of this
                // method.
                hashFuncs = ExecuteAndReadBasicProps(strSchemasToFetch, SchemaObjectType.Function);

                foreach (string schname in strSchemasToFetch)
                {
                    ((DataFetchedInfo)((Hashtable)m_hashSchemas[schname])[SchemaObjectType.Function]).Objects = true;
                }
            }

            // The dependency lookup uses the bRefresh value that may have been updated just above.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.Function,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.Function,
                                            strSchemasToFetch
                                            );
                }
            }

            // FetchDebugFlag runs whenever its schema list is non-empty. Only functions read in
            // this call also get SetDebugFlagToTrue.
            if (bFetchDebugFlags)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.Function,
                                                DataToFetch.DebugFlags,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDebugFlag(
                                        SchemaObjectType.Function,
                                        strSchemasToFetch
                                    );

                    if (null != hashFuncs)
                    {
                        foreach (SourceTypeBase source in hashFuncs.Values)
                        {
                            source.SetDebugFlagToTrue();
                        }
                    }
                }
            }
        }

        //
        // Get all Packages.
        //
        private void GetPackagesHelper(ref bool bRefresh,
                                        bool bFetchDependencies,
                                        bool bFetchDebugFlags
                                        )
        {
            // Packages follow the same three-step flow. hashtablePackages stays null unless the
            // object query runs.
            Hashtable hashtablePackages = null;
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.Package);
            }

            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.Package,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );
            if (strSchemasToFetch.Count > 0)
            {
                // bRefresh is set before ExecuteAndReadBasicProps, so it is already true if that
                // call throws.
                bRefresh = true;

                hashtablePackages = ExecuteAndReadBasicProps(strSchemasToFetch, SchemaObjectType.Package);

                foreach (string schname in strSchemasToFetch)
                {
                    ((DataFetchedInfo)((Hashtable)m_hashSchemas[schname])[SchemaObjectType.Package]).Objects = true;
                }
            }

            // The dependency step runs after the object query and before the debug-flag step.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.Package,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.Package,
                                            strSchemasToFetch
                                            );
                }
            }

            // Debug flags are fetched for the package schemas that GetSchemasToFetch returns for
            // DebugFlags. Then every package read in this call is flagged.
            if (bFetchDebugFlags)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.Package,
                                                DataToFetch.DebugFlags,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDebugFlag(
                                        SchemaObjectType.Package,
                                        strSchemasToFetch
                                    );

                    if (null != hashtablePackages)
                    {
                        foreach (SourceTypeBase source in hashtablePackages.Values)
                        {
                            source.SetDebugFlagToTrue();
                        }
                    }
                }
            }
        }

        //
        // Get all Object Types.
        //
        private void GetObjectTypesHelper(ref bool bRefresh,
                                        bool bFetchDependencies,
                                        bool bFetchDebugFlags
                                        )
        {
            // Object types are read with their own loop instead of ExecuteAndReadBasicProps. Each
            // type read is collected in typesWithPlsql so the debug-flag step can flag it.
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.ObjectType);
            }

            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.ObjectType,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );
            // The list is created before the fetch, so it is never null. It stays empty when no
            // object query runs, and then FetchDebugFlag may still run but no object is flagged.
            ArrayList typesWithPlsql = new ArrayList(50);

            if (strSchemasToFetch.Count > 0)
            {
                // bRefresh is set to true before the query, as in the view and PL/SQL helpers.
                bRefresh = true;

                OracleCommand cmd = null;
                OracleDataReader reader = null;
                try
                {
                    // Apply the filter
                    cmd = new OracleCommand();
                    cmd.Connection = m_conn.GetConnection();
                    cmd.CommandType = CommandType.Text;
                    // GetBasicSQL builds the object-type query for the listed schemas and binds
                    // its parameters.
                    cmd.CommandText = ConnectionSQLContainer.GetBasicSQL(DBVersion, SchemaObjectType.ObjectType, strSchemasToFetch, cmd.Parameters);

                    reader = Utils.Execute(cmd);

                    OmoObject match = null;
                    ObjectType objTyp = null;
                    bool bFound = false;


                    string objTypeName = String.Empty;
                    string owner = String.Empty;
                    while (reader.Read())
                    {
                        // Pull out attributes.
                        objTypeName = (string)reader[m_Privilegename];
                        owner = (string)reader["OWNER"];

                        // Add schema, type and name into the collection of names.
                        ModifyObjectNameList(
                            ObjectNamesListOperation.Add,
                            owner,
                            SchemaObjectType.ObjectType,
                            objTypeName);

                        // Get an object for that owner xnd name.
                        match = FindDBObject(owner,
                                                objTypeName,
                                                SchemaObjectType.ObjectType);

                        //
                        // if nothing was found, it is a new object.
                        //
                        if (match == null)
                        {
                            // Create a new instance.
                            bFound = false;
                            // A new ObjectType is created when FindDBObject has no match for this
                            // owner and name.
                            objTyp = new ObjectType(m_schObj);
                        }
                        else
                        {
                            // Make sure that the internal state is propegated to indicate that
                            // the object need not be intialized.
                            bFound = true;
                            objTyp = match as ObjectType;

                            // As with sequences, a reused initialized type has its attributes
                            // reset. It is then marked not initialized until the row has been
                            // extracted.
                            if (objTyp.IsInitialized)
                            {
                                objTyp.InitAttributes();
                            }
                            objTyp.SetObjectStateInitialized(false);
                        }

                        // Name and owner are set from the row before ExtractObjectInfo reads the
                        // rest of it with consumeName true.
                        objTyp.m_name = objTypeName;
                        objTyp.m_ownerSchema = owner;

                        // Obtain final attribute.
                        objTyp.ExtractObjectInfo(reader, true /*consumeName*/);

                        // Found the one.
                        objTyp.SetObjectStateInitialized(true);
                        objTyp.MarkChildObjectsAsNotFetched(true);

                        // Every type read here is added, new or reused, so all of them can be
                        // flagged in the debug-flag step.
                        typesWithPlsql.Add(objTyp);


                        // Just update the Object Types Collection of the Connection object.
                        if (!bFound)
                        {
                            ((ObjectTypeCollection)m_hashObjCollection[SchemaObjectType.ObjectType]).AddOrReplace(objTyp);
                        }
                    }

                    // Schemas are marked after the loop has read every row. The direct casts need
                    // an ObjectType entry for each listed schema.
                    foreach (string schname in strSchemasToFetch)
                    {
                        ((DataFetchedInfo)((Hashtable)m_hashSchemas[schname])[SchemaObjectType.ObjectType]).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }
            }

            // Dependencies use the bRefresh that was set to true when an object query was
            // attempted.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.ObjectType,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.ObjectType,
                                            strSchemasToFetch
                                            );
                }
            }

            if (bFetchDebugFlags)
            {

                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.ObjectType,
                                                DataToFetch.DebugFlags,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    // After FetchDebugFlag, each type collected in typesWithPlsql is flagged
                    // through its SourceTypeBase base.
                    FetchDebugFlag(
                                        SchemaObjectType.ObjectType,
                                        strSchemasToFetch
                                    );

                    if (null != typesWithPlsql)
                    {
                        foreach (SourceTypeBase source in typesWithPlsql)
                        {
                            source.SetDebugFlagToTrue();
                        }
                    }
                }
            }
        }

        //
        // Get all Object Type BODIES.
        //
        private void GetObjectTypeBodiesHelper(ref bool bRefresh,
                                    bool bFetchDependencies,
                                    bool bFetchDebugFlags
                                    )
        {
            // Type bodies follow the package flow. hashtableTypeBodies stays null unless the
            // object query runs.
            Hashtable hashtableTypeBodies = null;
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.ObjectTypeBody);
            }

            ArrayList strSchemasToFetch = GetSchemasToFetch(
                                                    SchemaObjectType.ObjectTypeBody,
                                                    DataToFetch.Objects,
                                                    bRefresh
                                                );

            if (strSchemasToFetch.Count > 0)
            {
                // bRefresh is set before the query, so the dependency and debug-flag lookups see
                // it as true.
                bRefresh = true;

                hashtableTypeBodies = ExecuteAndReadBasicProps(strSchemasToFetch, SchemaObjectType.ObjectTypeBody);

                foreach (string schname in strSchemasToFetch)
                {
                    ((DataFetchedInfo)((Hashtable)m_hashSchemas[schname])[SchemaObjectType.ObjectTypeBody]).Objects = true;
                }
            }

            // Dependencies are fetched only when requested and only for the schemas
            // GetSchemasToFetch returns.
            if (bFetchDependencies)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.ObjectTypeBody,
                                                DataToFetch.Dependencies,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(
                                            SchemaObjectType.ObjectTypeBody,
                                            strSchemasToFetch
                                            );
                }
            }

            if (bFetchDebugFlags)
            {
                strSchemasToFetch = GetSchemasToFetch(
                                                SchemaObjectType.ObjectTypeBody,
                                                DataToFetch.DebugFlags,
                                                bRefresh);

                if (strSchemasToFetch.Count > 0)
                {
                    // FetchDebugFlag runs for type bodies. Then every body read in this call is
                    // flagged through its SourceTypeBase base.
                    FetchDebugFlag(
                                        SchemaObjectType.ObjectTypeBody,
                                        strSchemasToFetch
                                    );

                    if (null != hashtableTypeBodies)
                    {
                        foreach (SourceTypeBase source in hashtableTypeBodies.Values)
                        {
                            source.SetDebugFlagToTrue();
                        }
                    }
                }
            }
        }
    }
}

/*
 * Loads the table constraints of the active schema and groups them by kind. For each row, the type
 * code in column 3 selects one of seven constraint object types and a matching per-kind list; the
 * row is mapped into a new object, and rows with any other code are skipped. When reading is done,
 * each list is sorted with the generic object comparer, and the lists are concatenated in a fixed
 * order (primary, check, unique, foreign, REF column, with check option, with read only) to form
 * the result. The lists are instance state: the overloads that take a child type load them on
 * first use, while m_vPrimaryKeys is still null, and later return a single list without querying
 * again. The GCS path builds its command through a helper and reads the rows either from a data
 * reader or from a DataView.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;
using System.Data;


namespace Oracle.VsDevTools.SchemaCompare
{
    #region Class OracleScTableConstraintsAggregateContainerDbPopulator

    internal class OracleScTableConstraintsAggregateContainerDbPopulator :
        OracleScAggregateContainerDbPopulator
    {
        #region Attributes

        /// <summary>
        /// One list per constraint kind. All seven stay null until InitializeCollections first
        /// runs, and a null m_vPrimaryKeys is the marker for "not loaded yet". The child-type
        /// overloads return these list objects directly, so callers hold live references whose
        /// contents are replaced on the next load.
        /// </summary>
        protected List<IOracleScObject> m_vPrimaryKeys;
        protected List<IOracleScObject> m_vCheckConstraints;
        protected List<IOracleScObject> m_vUniqueKeys;
        protected List<IOracleScObject> m_vForeignKeys;
        protected List<IOracleScObject> m_vREFColumnConstraints;
        protected List<IOracleScObject> m_vWithCheckOptionConstraints;
        protected List<IOracleScObject> m_vWithReadOnlyConstraints;

        #endregion
        #region Constructors

        public OracleScTableConstraintsAggregateContainerDbPopulator(
            OracleScObjectDbPopulatorBuilder parentBuilder) :
            base(OracleScAggregateType.TableConstraints, parentBuilder)
        {
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Prepares the query for the populator: it takes the version-specific SQL for
        /// TableConstraints, binds the active schema to PARAMETER_OWNER (the only parameter),
        /// executes the command and returns the open reader. PopulateObjects closes and disposes
        /// the reader after it is read.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(
            IEnumerable<IOracleScObject> setOfParentObjects, 
            OracleScPopulationAlgorithmRequestType requestType)
        {
            // The population context, which holds the provider, connection, database version and
            // schema, is reached through the builder seen as a database populator builder.
            OracleScObjectDbPopulatorBuilder popdbuilder = m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder;
            OracleScDbPopulationProcessingContext popCxt = popdbuilder.PopulationContext;

            DbCommand cmd = popCxt.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popCxt.DbVersion, OracleScAggregateType.TableConstraints),
                popCxt.Connection);

            // owner...
            cmd.Parameters.Add(
                popCxt.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER",
                "Varchar2", popCxt.ActiveSchema,
                System.Data.ParameterDirection.Input));

            // Passes -1 to the provider's initial long fetch size setting before execution,
            // because the setting has to be in place before ExecuteReader runs.
            popCxt.DbProvider.SetDbProviderCommandInitialLongFetchSize(cmd, -1);

            DbDataReader reader = cmd.ExecuteReader();

            return reader;
        }

        /// <summary>
        /// Maps the row the reader is currently on into the constraint; it must be called only
        /// after Read has returned true. Columns 0 to 2 (owner, table, name) are read without a
        /// null check, so they must not be DBNull; columns 3 to 15 become null when DBNull.
        /// </summary>
        public override void PopulateObjectData(OracleScConstraint constraint)
        {
            constraint.Owner = m_vDataReader.GetString(0);
            constraint.TableName = m_vDataReader.GetString(1);
            constraint.ConstraintName = m_vDataReader.GetString(2);
            constraint.Type = (m_vDataReader.IsDBNull(3)) ? null : m_vDataReader.GetString(3);
            constraint.SearchCondition = (m_vDataReader.IsDBNull(4)) ? null : m_vDataReader.GetString(4);
            constraint.ReferencedTableOwner = (m_vDataReader.IsDBNull(5)) ? null : m_vDataReader.GetString(5);
            constraint.ReferencedConstraintName = (m_vDataReader.IsDBNull(6)) ? null : m_vDataReader.GetString(6);
            constraint.DeleteRule = (m_vDataReader.IsDBNull(7)) ? null : m_vDataReader.GetString(7);
            constraint.Status = (m_vDataReader.IsDBNull(8)) ? null : m_vDataReader.GetString(8);
            constraint.Deferrable = (m_vDataReader.IsDBNull(9)) ? null : m_vDataReader.GetString(9);
            constraint.Deferred = (m_vDataReader.IsDBNull(10)) ? null : m_vDataReader.GetString(10);
            constraint.IndexOwner = (m_vDataReader.IsDBNull(11)) ? null : m_vDataReader.GetString(11);
            constraint.IndexName = (m_vDataReader.IsDBNull(12)) ? null : m_vDataReader.GetString(12);
            constraint.ViewRelated = (m_vDataReader.IsDBNull(13)) ? null : m_vDataReader.GetString(13);
            constraint.Generated = (m_vDataReader.IsDBNull(14)) ? null : m_vDataReader.GetString(14);
            constraint.Validated = (m_vDataReader.IsDBNull(15)) ? null : m_vDataReader.GetString(15);
        }

		
		/// <summary>
		/// Full load. It notifies the start, resets the seven lists, reads every row into its
		/// kind's list, sorts each list, concatenates them in a fixed kind order, increments the
		/// shared processed-items count once and notifies the end. For example, rows with codes R,
		/// P, X and C produce one foreign key, one primary key and one check constraint, skip the X
		/// row, and come back in the order primary, check, foreign.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity",
		Scope="member",
		Target="Oracle.VsDevTools.SchemaCompare.OracleScTableConstraintsAggregateContainerDbPopulator.#PopulateObjects(System.Collections.Generic.IEnumerable`1<Oracle.VsDevTools.SchemaCompare.IOracleScObject>,Oracle.VsDevTools.SchemaCompare.OracleScPopulationAlgorithmRequestType)",
		Justification="As the method has a switch statement with a lot of cases is more performant than other solutions.")]
        public override IEnumerable<IOracleScObject> PopulateObjects(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType)
        {
            // The processed-items counter lives on the shared processing context, so it carries
            // over between populators; it is read here and written back at the end.
            OracleScDbProcessingContext procCxt = (m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder).ProcessingContext;
            uint itemsProcessed = procCxt.ProcessedItems;

            procCxt.NotifyProgressChanged(
                itemsProcessed,
                new OracleScPopulationNotificationData(OracleScProcessingNotificationType.StartProcessing,
                OracleScProcessingItem.None, OracleScObjectType.TableConstraint));

            // The flat result list is fresh on every call, unlike the per-kind lists, which are
            // reused.
            List<IOracleScObject> scObjectList = new List<IOracleScObject>();

            // prepare the initial environment for...
            InitializeCollections();

            // get a 'reader'
            m_vDataReader = RetrieveObjectsData(setOfParentObjects, requestType);

            // Initializing control variables.
            string constraintType = null;
            OracleScObjectType constrainObjectType = OracleScObjectType.None;
            OracleScObject scObject = null;
            List<IOracleScObject> scObjectCollection = null;

            // Each row is classified by its type code before any object is built, so unknown codes
            // cost no allocation.
            while (m_vDataReader.Read())
            {
                constraintType = (m_vDataReader.IsDBNull(3)) ?
                    null : m_vDataReader.GetString(3);

                // A false result (a null or unrecognized code) drops the row silently.
                if (this.GetConstraintTypeAndCollection(constraintType, 
                    out constrainObjectType, out scObjectCollection))
                {
                    // The object type chosen by the code decides which constraint subclass is
                    // built; the row is then copied into it.
                    scObject = OracleScObjectBuilder.BuildObject (constrainObjectType);
                    PopulateObjectData (scObject);
                    if (scObjectCollection != null)
                    {
                        scObjectCollection.Add(scObject);
                    }
                }
                // the order of sub-object insertion for object later on read
                // must be the same as presented here for correct XML hierarchy
                // since the for loop does not writes on the XML delta file it is OK
            }

            // The reader is closed and disposed before sorting, which needs only the in-memory
            // lists.
            m_vDataReader.Close();
            m_vDataReader.Dispose();

            // Sorting makes the output order independent of the order in which the query returns
            // rows.
            OracleScGenericObjectComparer objectSorter = new OracleScGenericObjectComparer();
            // At this point, each internal and final list must be sorted.
            m_vPrimaryKeys.Sort(objectSorter);
            m_vCheckConstraints.Sort(objectSorter);
            m_vUniqueKeys.Sort(objectSorter);
            m_vForeignKeys.Sort(objectSorter);
            m_vREFColumnConstraints.Sort(objectSorter);
            m_vWithCheckOptionConstraints.Sort(objectSorter);
            m_vWithReadOnlyConstraints.Sort(objectSorter);

            // The results are added to the output container using a defined order...
            scObjectList.AddRange(m_vPrimaryKeys);
            // The concatenation order fixes the order of kinds in the result; changing it changes
            // the order in which downstream consumers see constraints.
            scObjectList.AddRange(m_vCheckConstraints);
            scObjectList.AddRange(m_vUniqueKeys);
            scObjectList.AddRange(m_vForeignKeys);
            scObjectList.AddRange(m_vREFColumnConstraints);
            scObjectList.AddRange(m_vWithCheckOptionConstraints);
            scObjectList.AddRange(m_vWithReadOnlyConstraints);

            // The count grows by one for the whole container, not per row: a context at 10 becomes
            // 11 whatever the number of constraints read.
            itemsProcessed++;
            procCxt.ProcessedItems = itemsProcessed;

            procCxt.NotifyProgressChanged(itemsProcessed,
                new OracleScPopulationNotificationData(
                OracleScProcessingNotificationType.EndProcessing,
                OracleScProcessingItem.None, OracleScObjectType.TableIndex));

            return scObjectList;
        }

        /// <summary>
        /// Lazy accessor: the first call, while m_vPrimaryKeys is null, runs the full load, and
        /// every call then returns the list for childObjectType. For example, a first call for
        /// CheckConstraint queries and fills all seven lists, and a following call for
        /// ForeignKeyConstraint returns m_vForeignKeys from that same load with no new query.
        /// </summary>
        public override IEnumerable<IOracleScObject> PopulateObjects(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType,
            OracleScObjectType childObjectType)
        {
            List<IOracleScObject> res = null;

            // do request only if required..
            if (m_vPrimaryKeys == null)
            {
                // The returned flat list is discarded here; only the per-kind lists filled as a
                // side effect are used.
                this.PopulateObjects(setOfParentObjects, requestType);
            }
            
            switch (childObjectType)
            {
                case OracleScObjectType.CheckConstraint:
                    {
                        res = m_vCheckConstraints;
                        break;
                    }

                case OracleScObjectType.PrimaryKeyConstraint:
                    {
                        res = m_vPrimaryKeys;
                        break;
                    }

                case OracleScObjectType.UniqueKeyConstraint:
                    {
                        res = m_vUniqueKeys;
                        break;
                    }

                case OracleScObjectType.ForeignKeyConstraint:
                    {
                        res = m_vForeignKeys;
                        break;
                    }

                case OracleScObjectType.RefColumnConstraint:
                    {
                        res = m_vREFColumnConstraints;
                        break;
                    }

                case OracleScObjectType.WithCheckOptionConstraint:
                    {
                        res = m_vWithCheckOptionConstraints;
                        break;
                    }

                case OracleScObjectType.WithReadOnlyConstraint:
                    {
                        res = m_vWithReadOnlyConstraints;
                        break;
                    }
                // An unsupported child type throws, and on a first call it does so only after the
                // full load has already run.
                default:
                    throw new NotSupportedException(
                        string.Format("The current populator does not support objects of type: {0}", childObjectType));
            }
            return res;
        }

        #endregion
        #region Private/protected methods

        /// <summary>
        /// Creates each list on first use and clears it afterwards. Clearing keeps the same list
        /// objects, so references handed out earlier by the child-type overloads see the new,
        /// reloaded contents rather than the old ones.
        /// </summary>
        private void InitializeCollections()
        {
            if (m_vPrimaryKeys == null)
            {
                m_vPrimaryKeys = new List<IOracleScObject>();
            }
            else
            {
                m_vPrimaryKeys.Clear();
            }

            if (m_vCheckConstraints == null)
            {
                m_vCheckConstraints = new List<IOracleScObject>();
            }
            else
            {
                m_vCheckConstraints.Clear();
            }

            if (m_vUniqueKeys == null)
            {
                m_vUniqueKeys = new List<IOracleScObject>();
            }
            else
            {
                m_vUniqueKeys.Clear();
            }

            if (m_vForeignKeys == null)
            {
                m_vForeignKeys = new List<IOracleScObject>();
            }
            else
            {
                m_vForeignKeys.Clear();
            }

            if (m_vREFColumnConstraints == null)
            {
                m_vREFColumnConstraints = new List<IOracleScObject>();
            }
            else
            {
                m_vREFColumnConstraints.Clear();
            }

            if (m_vWithCheckOptionConstraints == null)
            {
                m_vWithCheckOptionConstraints = new List<IOracleScObject>();
            }
            else
            {
                m_vWithCheckOptionConstraints.Clear();
            }

            if (m_vWithReadOnlyConstraints == null)
            {
                m_vWithReadOnlyConstraints = new List<IOracleScObject>();
            }
            else
            {
                m_vWithReadOnlyConstraints.Clear();
            }
        }
        
		/// <summary>
		/// Maps a constraint type code, in either case, to an object type and its target list: C
		/// check, P primary key, U unique key, R foreign key, F REF column, V with check option, O
		/// with read only. The outputs are set to None and null first, so on a false return the
		/// caller sees those values. A null code matches no case and reaches default, so it also
		/// returns false.
		/// </summary>
		private bool GetConstraintTypeAndCollection(string ct, 
            out OracleScObjectType constraintType, out List<IOracleScObject> sl)
        {
            constraintType = OracleScObjectType.None;
            sl = null;
            switch (ct)
            {
                case "C":
                case "c":
                    {
                        constraintType = OracleScObjectType.CheckConstraint;
                        sl = m_vCheckConstraints;
                        break;
                    }

                case "P":
                case "p":
                    {
                        constraintType = OracleScObjectType.PrimaryKeyConstraint;
                        sl = m_vPrimaryKeys;
                        break;
                    }

                case "U":
                case "u":
                    {
                        constraintType = OracleScObjectType.UniqueKeyConstraint;
                        sl = m_vUniqueKeys;
                        break;
                    }

                case "R":
                case "r":
                    {
                        constraintType = OracleScObjectType.ForeignKeyConstraint;
                        sl = m_vForeignKeys;
                        break;
                    }

                case "F":
                case "f":
                    {
                        constraintType = OracleScObjectType.RefColumnConstraint;
                        sl = m_vREFColumnConstraints;
                        break;
                    }

                case "V":
                case "v":
                    {
                        constraintType = OracleScObjectType.WithCheckOptionConstraint;
                        sl = m_vWithCheckOptionConstraints;
                        break;
                    }

                case "O":
                case "o":
                    {
                        constraintType = OracleScObjectType.WithReadOnlyConstraint;
                        sl = m_vWithReadOnlyConstraints;
                        break;
                    }

                default:
                    {
                        return false;
                    }
            }
            return true;
        }

        #endregion

        #region GCS_RUP
        /// <summary>
        /// Supplies the fixed settings for the GCS command. The parent type comes from the first
        /// element of setOfParentObjects only: XMLTable if that element is an XML table, otherwise
        /// RelationalTable, which is also the result for an empty sequence. The child type is None,
        /// the aggregate is TableConstraints and the long fetch flag is true. The version here
        /// always returns true.
        /// </summary>
        protected virtual bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, 
            out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize, IEnumerable<IOracleScObject> setOfParentObjects = null)
        {
            scParentObjType = OracleScObjectType.RelationalTable;
            foreach(IOracleScObject o in setOfParentObjects)
            {
                switch(o.ObjectType)
                {
                    case OracleScObjectType.RelationalTable:
                    {
                        scParentObjType = OracleScObjectType.RelationalTable;
                        break;
                    }
                    case OracleScObjectType.XMLTable:
                    {
                        scParentObjType = OracleScObjectType.XMLTable;
                        break;
                    }
                    default:
                    break;
                }
                // This break leaves the foreach after the first element, because the breaks inside
                // the switch only leave the switch.
                break;
            }
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.TableConstraints;
            bSetLongFetchSize = true;
            return true;
        }
		
		/// <summary>
		/// GCS counterpart of the lazy accessor. While m_vPrimaryKeys is null it loads through the
		/// two-argument PopulateObjectsGCS, then returns the live list for childObjectType, or
		/// throws NotSupportedException for any other type.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", 
			Scope="member",
			Target="Oracle.VsDevTools.SchemaCompare.OracleScTableConstraintsAggregateContainerDbPopulator.#PopulateObjectsGCS(System.Collections.Generic.IEnumerable`1<Oracle.VsDevTools.SchemaCompare.IOracleScObject>,Oracle.VsDevTools.SchemaCompare.OracleScPopulationAlgorithmRequestType,Oracle.VsDevTools.SchemaCompare.OracleScObjectType)",
			Justification="As the method has a switch statement with a lot of cases is more performant than other solutions.")]
        public override IEnumerable<IOracleScObject> PopulateObjectsGCS(
        IEnumerable<IOracleScObject> setOfParentObjects,
        OracleScPopulationAlgorithmRequestType requestType,
        OracleScObjectType childObjectType)
        {

            List<IOracleScObject> res = null;

            // do request only if required..
            if(m_vPrimaryKeys == null)
            {
                // The load fills the per-kind lists as a side effect; its returned list is not
                // used here.
                this.PopulateObjectsGCS(setOfParentObjects, requestType);
            }

            switch(childObjectType)
            {
                case OracleScObjectType.CheckConstraint:
                {
                    res = m_vCheckConstraints;
                    break;
                }

                case OracleScObjectType.PrimaryKeyConstraint:
                {
                    res = m_vPrimaryKeys;
                    break;
                }

                case OracleScObjectType.UniqueKeyConstraint:
                {
                    res = m_vUniqueKeys;
                    break;
                }

                case OracleScObjectType.ForeignKeyConstraint:
                {
                    res = m_vForeignKeys;
                    break;
                }

                case OracleScObjectType.RefColumnConstraint:
                {
                    res = m_vREFColumnConstraints;
                    break;
                }

                case OracleScObjectType.WithCheckOptionConstraint:
                {
                    res = m_vWithCheckOptionConstraints;
                    break;
                }

                case OracleScObjectType.WithReadOnlyConstraint:
                {
                    res = m_vWithReadOnlyConstraints;
                    break;
                }
                default:
                throw new NotSupportedException(
                        string.Format("The current populator does not support objects of type: {0}", childObjectType));
            }
            return res;
        }

        /// <summary>
        /// GCS load. UseGCSPopulator is virtual; the version here always returns true, so the
        /// fallback to the plain PopulateObjects is reached only when a subclass override returns
        /// false. Unlike PopulateObjects, this path sends no progress notifications and leaves
        /// ProcessedItems unchanged.
        /// </summary>
        internal override IEnumerable<IOracleScObject> PopulateObjectsGCS(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScObjectType parentType, childType;
            OracleScAggregateType aggrType;
            // The initial value never reaches the helper, because the out argument of
            // UseGCSPopulator always overwrites it.
            bool doLongFetchSet = false;
            if(!UseGCSPopulator(out parentType, out childType, out aggrType, out doLongFetchSet, setOfParentObjects))
            {
                return PopulateObjects(setOfParentObjects, requestType);
            }
            
            List <IOracleScObject> scObjectList = new List<IOracleScObject>();

            // prepare the initial environment for...
            InitializeCollections();

            // The helper builds the command from the builder, the types chosen above and the
            // parent set, and it returns SQL text through sqlString; that text selects which read
            // path is used below.
            DbCommand cmd = OracleScSqlGeneratorUtilsGCS.CreateCommandToExecute(m_vPopulatorBuilder, 
              parentType, childType, aggrType, doLongFetchSet, setOfParentObjects, out string sqlString);
            // With a null command, the lists have already been cleared by InitializeCollections
            // and stay empty, an empty result is returned, and m_vPrimaryKeys is now non-null, so
            // later accessor calls return the empty lists without retrying.
            if(cmd != null)
            {
                // Initializing control variables.
                string constraintType = null;
                OracleScObjectType constrainObjectType = OracleScObjectType.None;
                OracleScObject scObject = null;
                List<IOracleScObject> scObjectCollection = null;
                // Blank SQL text means the rows are read from a data reader over the command.
                // Otherwise, the helper runs the SQL into a DataView and the rows are read from
                // its rows.
                if (string.IsNullOrWhiteSpace(sqlString))
                {
                    // get a 'reader'
                    m_vDataReader = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataReader (cmd);
                    // The same classification as the plain path: type code in column 3, then
                    // build, fill and file the object, skipping unknown codes.
                    while (m_vDataReader.Read())
                    {
                        constraintType = (m_vDataReader.IsDBNull(3)) ?
                            null : m_vDataReader.GetString(3);

                        if (this.GetConstraintTypeAndCollection(constraintType, 
                            out constrainObjectType, out scObjectCollection))
                        {
                            scObject = OracleScObjectBuilder.BuildObject (constrainObjectType);
                            PopulateObjectData (scObject);
                            if (scObjectCollection != null)
                            {
                                scObjectCollection.Add(scObject);
                            }
                        }
                        // the order of sub-object insertion for object later on read
                        // must be the same as presented here for correct XML hierarchy
                        // since the for loop does not writes on the XML delta file it is OK
                    }
                    m_vDataReader.Close();
                    m_vDataReader.Dispose();
                }
                else
                {
					OracleScObjectDbPopulatorBuilder dbPopulatorBuilder =  m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder;
                    DataView dv = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataView(dbPopulatorBuilder.PopulationContext, 
                        cmd, sqlString);
                    // Each DataRowView holds one constraint row, with columns at the same
                    // positions as in the reader path.
                    foreach (DataRowView drv in dv)
                    {
                        // A DBNull code becomes null, which the classifier rejects, so such rows
                        // are skipped as in the reader path.
                        object o = drv[3];
                        constraintType = (o is DBNull) ? null : (String)o;

                        if (this.GetConstraintTypeAndCollection(constraintType, 
                            out constrainObjectType, out scObjectCollection))
                        {
                            scObject = OracleScObjectBuilder.BuildObject (constrainObjectType);
                            // The row-view overload is used because no reader is open on this
                            // path.
                            PopulateObjectData (scObject, drv);
							if (scObjectCollection != null)
                            {
                                scObjectCollection.Add(scObject);
                            }
                        }
                    }
                }

                // the order of sub-object insertion for object later on read
                // must be the same as presented here for correct XML hierarchy
                // since the for loop does not writes on the XML delta file it is OK
                {
                    // Sorting and concatenation match the plain load, so both paths give the same
                    // order for the same set of constraints.
                    OracleScGenericObjectComparer objectSorter = new OracleScGenericObjectComparer();
                    // At this point, each internal and final list must be sorted.
                    m_vPrimaryKeys.Sort(objectSorter);
                    m_vCheckConstraints.Sort(objectSorter);
                    m_vUniqueKeys.Sort(objectSorter);
                    m_vForeignKeys.Sort(objectSorter);
                    m_vREFColumnConstraints.Sort(objectSorter);
                    m_vWithCheckOptionConstraints.Sort(objectSorter);
                    m_vWithReadOnlyConstraints.Sort(objectSorter);

                    // The results are added to the output container using a defined order...
                    scObjectList.AddRange(m_vPrimaryKeys);
                    scObjectList.AddRange(m_vCheckConstraints);
                    scObjectList.AddRange(m_vUniqueKeys);
                    scObjectList.AddRange(m_vForeignKeys);
                    scObjectList.AddRange(m_vREFColumnConstraints);
                    scObjectList.AddRange(m_vWithCheckOptionConstraints);
                    scObjectList.AddRange(m_vWithReadOnlyConstraints);
                }
            }
            return scObjectList;
        }

		
		/// <summary>
		/// Row-view version of the reader mapping, with the same column positions. scObject must be
		/// an OracleScConstraint. Columns 0 to 2 are cast straight to string, so they must not be
		/// DBNull, and columns 3 to 15 become null when DBNull.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", 
			Scope="member",
			Target="Oracle.VsDevTools.SchemaCompare.OracleScTableConstraintsAggregateContainerDbPopulator.#PopulateObjectData(Oracle.VsDevTools.SchemaCompare.IOracleScObject,System.Data.DataRowView)",
			Justification="As the method has a switch statement with a lot of cases is more performant than other solutions")]
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            OracleScConstraint constraint = scObject as OracleScConstraint;
            constraint.Owner = (string)drv[0];
            constraint.TableName = (string)drv[1];
            constraint.ConstraintName = (string)drv[2];
            object o = drv[3];
            constraint.Type = (o is DBNull) ? null : (String)o;
            o = drv[4];
            constraint.SearchCondition = (o is DBNull) ? null : (String)o;
            o = drv[5];
            constraint.ReferencedTableOwner = (o is DBNull) ? null : (String)o;
            o = drv[6];
            constraint.ReferencedConstraintName =  (o is DBNull) ? null : (String)o;
            o = drv[7];
            constraint.DeleteRule = (o is DBNull) ? null : (String)o;
            o = drv[8];
            constraint.Status = (o is DBNull) ? null : (String)o;
            o = drv[9];
            constraint.Deferrable = (o is DBNull) ? null : (String)o;
            o = drv[10];
            constraint.Deferred = (o is DBNull) ? null : (String)o;
            o = drv[11];
            constraint.IndexOwner = (o is DBNull) ? null : (String)o;
            o = drv[12];
            constraint.IndexName = (o is DBNull) ? null : (String)o;
            o = drv[13];
            constraint.ViewRelated = (o is DBNull) ? null : (String)o;
            o = drv[14];
            constraint.Generated = (o is DBNull) ? null : (String)o;
            o = drv[15];
            constraint.Validated = (o is DBNull) ? null : (String)o;
        }

        #endregion


    }
    #endregion

}

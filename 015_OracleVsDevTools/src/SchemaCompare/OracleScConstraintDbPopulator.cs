/*
 * Loads the constraints of the active schema from the database and turns each result row into a
 * typed constraint object. PopulateObjects drives the work: it calls RetrieveObjectsData to run
 * the version-specific query and keeps the returned reader in the shared m_vDataReader field. For
 * each row it picks a constraint subtype from the type code and calls PopulateObjectData, which
 * reads the current row through that same field. The reader is closed once all rows are read, and
 * the list is sorted before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;


namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Populator of constraint objects.
    /// </summary>
    internal class OracleScConstraintDbPopulator : OracleScObjectDbPopulator
    {
        #region constructors

        public OracleScConstraintDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Constraint, builder)
        {
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Unifies constraint objects retrieved from db.
        /// </summary>
        /// <param name="setOfParentObjects">
        /// Table collection which constraints should be populated.
        /// </param>
        /// <returns>
        /// The constraint objects sorted by name.
        /// </returns>
        public override IEnumerable<IOracleScObject> PopulateObjects(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            List<IOracleScObject> listOfObjects = new List<IOracleScObject>();

            // The reader must be stored in the field before the loop, because PopulateObjectData
            // reads from m_vDataReader rather than taking the row as an argument.
            m_vDataReader = RetrieveObjectsData(setOfParentObjects, requestType);

            while (m_vDataReader.Read())
            {
                // Column 2 holds the constraint type code; a database NULL becomes null, which
                // matches no case below and so falls through to the generic Constraint type.
                string objectType = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
                OracleScObjectType realObjectType;

                // Each letter is matched in both cases, so "R" and "r" alike give
                // ForeignKeyConstraint; any unlisted code such as "X" yields the plain Constraint
                // type.
                switch (objectType)
                {
                    case "C":
                    case "c":
                        {
                            realObjectType = OracleScObjectType.CheckConstraint;
                            break;
                        }
                    case "P":
                    case "p":
                        {
                            realObjectType = OracleScObjectType.PrimaryKeyConstraint;
                            break;
                        }
                    case "U":
                    case "u":
                        {
                            realObjectType = OracleScObjectType.UniqueKeyConstraint;
                            break;
                        }
                    case "R":
                    case "r":
                        {
                            realObjectType = OracleScObjectType.ForeignKeyConstraint;
                            break;
                        }
                    case "F":
                    case "f":
                        {
                            realObjectType = OracleScObjectType.RefColumnConstraint;
                            break;
                        }
                    case "V":
                    case "v":
                        {
                            realObjectType = OracleScObjectType.WithCheckOptionConstraint;
                            break;
                        }
                    case "O":
                    case "o":
                        {
                            realObjectType = OracleScObjectType.WithReadOnlyConstraint;
                            break;
                        }
                    default:
                        {
                            realObjectType = OracleScObjectType.Constraint;
                            break;
                        }
                }

                // The object is built for the mapped subtype and then filled from the row the
                // reader is currently positioned on, so this must happen before the next Read
                // call.
                OracleScObject pConstraint = OracleScObjectBuilder.BuildObject(realObjectType);

                PopulateObjectData(pConstraint);

                listOfObjects.Add(pConstraint);
            }

            // Reached once Read returns false, after every row has been turned into an object.
            m_vDataReader.Close();
            m_vDataReader.Dispose();

            ///
            /// Sort Constraints by Constraint Name
            /// 
            listOfObjects.Sort(new OracleScGenericObjectComparer());

            return listOfObjects;
        }

        /// <summary>
        /// Retrieves constraint objects data from db and returns it wrapped in DbDataReader.
        /// </summary>
        /// <param name="setOfParentObjects">
        /// Table collection which constraints should be populated.
        /// </param>
        /// <returns>
        /// A data containing constraint from the database
        /// </returns>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            // The shared processing context supplies the provider, open connection, database
            // version and active schema used for this query.
            OracleScDbPopulationProcessingContext context = m_vPopulatorBuilder.PopulationContext;

            // The SQL text is chosen by database version and by this populator's object type,
            // which the constructor fixed as Constraint.
            DbCommand dbCommand = context.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(context.DbVersion, m_vObjectType), context.Connection);

            // Binds the active schema to the PARAMETER_OWNER placeholder of that SQL.
            dbCommand.Parameters.Add(context.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", context.ActiveSchema, System.Data.ParameterDirection.Input));

            // The long fetch size is set on the command before ExecuteReader so that it applies to
            // the reader this method returns.
            context.DbProvider.SetDbProviderCommandInitialLongFetchSize(dbCommand, -1);

            return dbCommand.ExecuteReader();
        }
        /// <summary>
        /// Unifies a constraint objects retrieved from db.
        /// </summary>
        /// <param name="constraint">
        /// The constraint object that is to be populated with retrieved data.
        /// </param>
        public override void PopulateObjectData(OracleScConstraint constraint)
        {
            // Columns 0 and 1, table name and constraint name, are read without a null check;
            // every later column maps a database NULL to a null property value.
            constraint.TableName = m_vDataReader.GetString(0);
            constraint.ConstraintName = m_vDataReader.GetString(1);
            // The raw type code is kept as read, so a lowercase "r" stays lowercase here even
            // though PopulateObjects mapped it to the foreign key subtype.
            constraint.Type = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
            constraint.SearchCondition = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
            constraint.ReferencedTableOwner = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
            constraint.ReferencedConstraintName = m_vDataReader.IsDBNull(5) ? null : m_vDataReader.GetString(5);
            constraint.DeleteRule = m_vDataReader.IsDBNull(6) ? null : m_vDataReader.GetString(6);
            constraint.Status = m_vDataReader.IsDBNull(7) ? null : m_vDataReader.GetString(7);
            constraint.Deferrable = m_vDataReader.IsDBNull(8) ? null : m_vDataReader.GetString(8);
            constraint.Deferred = m_vDataReader.IsDBNull(9) ? null : m_vDataReader.GetString(9);
            constraint.IndexOwner = m_vDataReader.IsDBNull(10) ? null : m_vDataReader.GetString(10);
            constraint.IndexName = m_vDataReader.IsDBNull(11) ? null : m_vDataReader.GetString(11);
            constraint.ViewRelated = m_vDataReader.IsDBNull(12) ? null : m_vDataReader.GetString(12);
            constraint.Generated = m_vDataReader.IsDBNull(13) ? null : m_vDataReader.GetString(13);
        }

        #endregion public methods
    } // class OracleScConstraintDbPopulator
} // Oracle.VsDevTools.SchemaCompare

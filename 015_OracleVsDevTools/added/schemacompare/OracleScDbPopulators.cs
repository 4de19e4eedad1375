/*
 * Database populators for schemas, functions, package bodies and referencing foreign-key
 * constraints, plus a factory for aggregate containers. Each populator's RetrieveObjectsData looks
 * up the SQL for its object type and the connection's database version, binds the active schema as
 * PARAMETER_OWNER and returns an open reader. PopulateObjectData then copies the current row of
 * m_vDataReader into one model object by column position. The function populator also takes the
 * GCS path, where the same columns arrive as a DataRowView. Every populator reads its connection,
 * provider, version and schema from the builder's shared PopulationContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    // Database populators that OracleScObjectDbPopulatorBuilder names; each one follows its
    // sibling (procedure, package, constraint, user) and reads the SQL that
    // OracleScObjectDbPopulatorSqlContainer holds for its object type.

    /// <summary>
    /// Reads the active schema itself from ALL_USERS.
    /// </summary>
    internal class OracleScSchemaDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScSchemaDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Schema, builder)
        {
        }

        /// <summary>
        /// Builds the command from the version-specific SQL of this populator's object type, binds
        /// one input parameter, and executes it. The reader is returned open, so whoever consumes
        /// it owns it.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popCtx = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popCtx.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popCtx.DbVersion, m_vObjectType),
                popCtx.Connection);
            // The active schema is the only value the query receives, passed as a Varchar2 input.
            dbCommand.Parameters.Add(popCtx.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2",
                popCtx.ActiveSchema, ParameterDirection.Input));
            return dbCommand.ExecuteReader();
        }

        public override void PopulateObjectData(OracleScSchema schema)
        {
            // Column 0 is read without an IsDBNull check, so the query must return the name
            // non-null.
            schema.Name = m_vDataReader.GetString(0);
        }
    }

    /// <summary>
    /// Reads the functions of the active schema; the columns are those of the procedures.
    /// </summary>
    internal class OracleScFunctionDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScFunctionDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Function, builder)
        {
        }

        /// <summary>
        /// The retrieval steps are the same as for the schema populator; only the SQL chosen
        /// through the object type differs.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popCtx = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popCtx.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popCtx.DbVersion, m_vObjectType),
                popCtx.Connection);
            dbCommand.Parameters.Add(popCtx.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2",
                popCtx.ActiveSchema, ParameterDirection.Input));
            return dbCommand.ExecuteReader();
        }

        public override void PopulateObjectData(OracleScFunction function)
        {
            // Columns 0 to 6 are name, aggregate, pipelined, parallel, interface, deterministic
            // and authid. Only the name is read unguarded; any other column that is null in the
            // database becomes a null property.
            function.Name = m_vDataReader.GetString(0);
            function.Aggregate = (m_vDataReader.IsDBNull(1)) ? null : m_vDataReader.GetString(1);
            function.Pipelined = (m_vDataReader.IsDBNull(2)) ? null : m_vDataReader.GetString(2);
            function.Parallel = (m_vDataReader.IsDBNull(3)) ? null : m_vDataReader.GetString(3);
            function.Interface = (m_vDataReader.IsDBNull(4)) ? null : m_vDataReader.GetString(4);
            function.Deterministic = (m_vDataReader.IsDBNull(5)) ? null : m_vDataReader.GetString(5);
            function.AuthID = (m_vDataReader.IsDBNull(6)) ? null : m_vDataReader.GetString(6);
        }

        /// <summary>
        /// Returning true routes functions through the GCS populator, with functions as the parent
        /// type, no child type, no aggregate type and no long fetch size.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.Function;
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }

        /// <summary>
        /// The GCS counterpart of the reader-based overload: the same seven columns at the same
        /// positions, taken from a DataRowView, with DBNull mapped to null. scObject must be an
        /// OracleScFunction and column 0 must hold a string, because neither is checked before use.
        /// </summary>
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            OracleScFunction fn = scObject as OracleScFunction;
            fn.Name = (string)drv[0];
            object val = drv[1];
            fn.Aggregate = (val is DBNull) ? null : (string)val;
            val = drv[2];
            fn.Pipelined = (val is DBNull) ? null : (string)val;
            val = drv[3];
            fn.Parallel = (val is DBNull) ? null : (string)val;
            val = drv[4];
            fn.Interface = (val is DBNull) ? null : (string)val;
            val = drv[5];
            fn.Deterministic = (val is DBNull) ? null : (string)val;
            val = drv[6];
            fn.AuthID = (val is DBNull) ? null : (string)val;
        }
    }

    /// <summary>
    /// Reads the package bodies of the active schema by name and owner.
    /// </summary>
    internal class OracleScPackageBodyDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScPackageBodyDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.PackageBody, builder)
        {
        }

        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popCtx = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popCtx.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popCtx.DbVersion, m_vObjectType),
                popCtx.Connection);
            dbCommand.Parameters.Add(popCtx.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2",
                popCtx.ActiveSchema, ParameterDirection.Input));
            return dbCommand.ExecuteReader();
        }

        public override void PopulateObjectData(OracleScPackageBody packageBody)
        {
            // The name is required; the owner becomes null when the database returns null.
            packageBody.Name = m_vDataReader.GetString(0);
            packageBody.Owner = m_vDataReader.IsDBNull(1) ? null : m_vDataReader.GetString(1);
        }
    }

    /// <summary>
    /// Reads the constraints that reference a constraint of the active schema (the parent columns
    /// first, then the referencing constraint in the layout of OracleScConstraintDbPopulator).
    /// </summary>
    internal class OracleScForeignKeyReferencedConstraintDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScForeignKeyReferencedConstraintDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.ForeignKeyReferencedConstraint, builder)
        {
        }

        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popCtx = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popCtx.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popCtx.DbVersion, m_vObjectType),
                popCtx.Connection);
            dbCommand.Parameters.Add(popCtx.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2",
                popCtx.ActiveSchema, ParameterDirection.Input));
            return dbCommand.ExecuteReader();
        }

        public override void PopulateObjectData(OracleScForeignKeyReferencedConstraint constraint)
        {
            // Reads columns 0, 2 and 4 to 17; columns 1 and 3 are not read. The parent constraint,
            // parent table, table and constraint names are read without IsDBNull and must be
            // non-null. Every column from 6 on becomes null when the database returns null.
            constraint.ParentConstraintName = m_vDataReader.GetString(0);
            constraint.ParentTableName = m_vDataReader.GetString(2);
            constraint.TableName = m_vDataReader.GetString(4);
            constraint.ConstraintName = m_vDataReader.GetString(5);
            constraint.Type = m_vDataReader.IsDBNull(6) ? null : m_vDataReader.GetString(6);
            constraint.SearchCondition = m_vDataReader.IsDBNull(7) ? null : m_vDataReader.GetString(7);
            constraint.ReferencedTableOwner = m_vDataReader.IsDBNull(8) ? null : m_vDataReader.GetString(8);
            constraint.ReferencedConstraintName = m_vDataReader.IsDBNull(9) ? null : m_vDataReader.GetString(9);
            constraint.DeleteRule = m_vDataReader.IsDBNull(10) ? null : m_vDataReader.GetString(10);
            constraint.Status = m_vDataReader.IsDBNull(11) ? null : m_vDataReader.GetString(11);
            constraint.Deferrable = m_vDataReader.IsDBNull(12) ? null : m_vDataReader.GetString(12);
            constraint.Deferred = m_vDataReader.IsDBNull(13) ? null : m_vDataReader.GetString(13);
            constraint.IndexOwner = m_vDataReader.IsDBNull(14) ? null : m_vDataReader.GetString(14);
            constraint.IndexName = m_vDataReader.IsDBNull(15) ? null : m_vDataReader.GetString(15);
            constraint.ViewRelated = m_vDataReader.IsDBNull(16) ? null : m_vDataReader.GetString(16);
            constraint.Generated = m_vDataReader.IsDBNull(17) ? null : m_vDataReader.GetString(17);
        }
    }

    /// <summary>
    /// Builds the aggregate container of a given aggregate type; types without a container give
    /// null (see OracleScObjectModelStructure).
    /// </summary>
    internal class OracleScAggregateContainerBuilder
    {
        /// <summary>
        /// Creates a new container on every call, with nothing cached. Only these five aggregate
        /// types produce a container.
        /// </summary>
        public static OracleScAggregateContainer BuildAggregateContainer(OracleScAggregateType aggregateType)
        {
            switch (aggregateType)
            {
                case OracleScAggregateType.Tables:
                    return new OracleScTablesAggregateContainer();
                case OracleScAggregateType.Views:
                    return new OracleScViewsAggregateContainer();
                case OracleScAggregateType.Triggers:
                    return new OracleScTriggersAggregateContainer();
                case OracleScAggregateType.Indexes:
                    return new OracleScIndexesAggregateContainer();
                case OracleScAggregateType.TableConstraints:
                    return new OracleScTableConstraintsAggregateContainer();
                default:
                    return null;
            }
        }
    }
}

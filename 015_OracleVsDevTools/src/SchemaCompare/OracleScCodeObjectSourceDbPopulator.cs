/*
 * Turns database source rows into code-object source objects, one per stored program, each holding
 * its name and its text lines in order. PopulateObjects gets its reader from RetrieveObjectsData,
 * while PopulateObjectsGCS builds its command through OracleScSqlGeneratorUtilsGCS and reads
 * either a reader or a paged DataView. Every path expects rows of name, line number and text,
 * grouped by program with line numbers rising inside a group, because a new object starts whenever
 * a line number fails to exceed the one before. The type string bound to PARAMETER1 comes from the
 * first parent object alone, and the objects are sorted before return.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScCodeObjectSourceDbPopulator : OracleScObjectDbPopulator
    {
        #region Data Members
        /// <summary>
        /// Type string bound to PARAMETER1; RetrieveObjectsData overwrites it from the first
        /// parent, and with an empty parent set it keeps whatever the previous call left, starting
        /// from PROCEDURE.
        /// </summary>
        protected string m_vParentObjectType = "PROCEDURE";

        #endregion Data Members


        #region Constructors

        public OracleScCodeObjectSourceDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.CodeObjectSource, builder)
        {

        }
        #endregion

        /// <summary>
        /// Reads every source row, folds consecutive rows into objects by the line-number rule,
        /// closes the reader and returns the sorted objects; requestType is only forwarded to
        /// RetrieveObjectsData, which does not read it.
        /// </summary>
        public override IEnumerable<IOracleScObject> PopulateObjects(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            List<IOracleScObject> retObjects = new List<IOracleScObject>();

            m_vDataReader = RetrieveObjectsData(setOfParentObjects, requestType);

            OracleScCodeObjectSource oVwCodeObjectDef = null;

            //decimal because the line number may be too big for int
            decimal dLineNumber = decimal.MaxValue;
            // Both start at decimal.MaxValue so the first row always passes the <= test below and
            // opens the first object.
            decimal dPrevLineNumber = decimal.MaxValue;

            while (m_vDataReader.Read())
            {
                dLineNumber = m_vDataReader.GetDecimal(1);
                if (dLineNumber <= dPrevLineNumber)//we are working on a new procedure body
                {
                    //cache the procedure read
                    if (oVwCodeObjectDef != null)
                    {
                        retObjects.Add(oVwCodeObjectDef);
                    }
                    // The name is taken from column 0 of the first row of each group only; later
                    // rows of the group only add text.
                    oVwCodeObjectDef = (OracleScCodeObjectSource)OracleScObjectBuilder.BuildObject(m_vObjectType);

                    oVwCodeObjectDef.Name = m_vDataReader.GetString(0);
                }


                dPrevLineNumber = dLineNumber;

                // Every row adds one entry, and a NULL text column is kept as a null entry so
                // later lines keep their positions.
                oVwCodeObjectDef.Lines.Add(m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2));
            }

            //cache the last procedure
            if (oVwCodeObjectDef != null)
            {
                // The last program has no following row to close it, so it is added here; an empty
                // reader leaves the variable null and the list empty.
                retObjects.Add(oVwCodeObjectDef);
            }


            m_vDataReader.Close();
            m_vDataReader.Dispose();

            // The returned order comes from OracleScGenericObjectComparer rather than from the row
            // order.
            retObjects.Sort(new OracleScGenericObjectComparer());
            return retObjects;
        }

        /// <summary>
        /// Runs the basic source query for m_vObjectType and the active schema, filtered by a type
        /// string taken from the parent set, and returns the reader still open for the caller to
        /// close.
        /// </summary>
        public override System.Data.Common.DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            foreach (IOracleScObject parentObject in setOfParentObjects)
            {
                switch (parentObject.ObjectType)
                {
                    case OracleScObjectType.Function:
                        m_vParentObjectType = "FUNCTION";
                        break;
                    case OracleScObjectType.Package:
                        m_vParentObjectType = "PACKAGE";
                        break;
                    case OracleScObjectType.PackageBody:
                        m_vParentObjectType = "PACKAGE BODY";
                        break;
                    default:
                        m_vParentObjectType = "PROCEDURE";
                        break;
                }

                // Leaves the loop after the first parent, so a mixed set is queried with the type
                // of its first element only.
                break;
            }
            OracleScDbPopulationProcessingContext cxt = m_vPopulatorBuilder.PopulationContext;

            //DbPopulate does not have a pre-served data
            //So we will retrieve it and then populate
            DbCommand cmd = cxt.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(cxt.DbVersion, m_vObjectType), cxt.Connection);
            // Both parameters are Varchar2 inputs added by name: the owner is the context's active
            // schema and PARAMETER1 is the type string chosen above.
            cmd.Parameters.Add(cxt.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", (object)cxt.ActiveSchema, ParameterDirection.Input));
            cmd.Parameters.Add(cxt.DbProvider.CreateDbProviderParameter("PARAMETER1", "Varchar2", (object)m_vParentObjectType, ParameterDirection.Input));
            return cmd.ExecuteReader();
        }

        //
        // GCS
        // Keep this in sync with the PopulateObjects method if you change it.
        //
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")] // This is the same as PopulateObjects but renamed.
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")] // This is the same as PopulateObjects but renamed.
        internal override IEnumerable<IOracleScObject> PopulateObjectsGCS(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            // Defaults kept when the parent set is empty; the loop below replaces them from the
            // first parent only.
            OracleScObjectType objectType = OracleScObjectType.Procedure;
            string parentObjectType = "PROCEDURE";

            foreach (IOracleScObject parentObject in setOfParentObjects)
            {
                switch (parentObject.ObjectType)
                {
                    case OracleScObjectType.Function:
                        objectType = OracleScObjectType.Function;
                        parentObjectType = "FUNCTION";
                        break;
                    case OracleScObjectType.Package:
                        objectType = OracleScObjectType.Package;
                        parentObjectType = "PACKAGE";
                        break;
                    case OracleScObjectType.PackageBody:
                        // A package body builds the command for the Package object type but
                        // filters with the string PACKAGE BODY.
                        objectType = OracleScObjectType.Package;
                        parentObjectType = "PACKAGE BODY";
                        break;
                    default:
                        objectType = OracleScObjectType.Procedure;
                        parentObjectType = "PROCEDURE";
                        break;
                }

                break;
            }

            List<IOracleScObject> retObjects = new List<IOracleScObject>();

            string pagingQueryOut;
            // Generates the command for the chosen parent type and CodeObjectSource without
            // aggregation; whether pagingQueryOut comes back blank decides which read path runs
            // below.
            DbCommand cmdToPopulate = OracleScSqlGeneratorUtilsGCS.CreateCommandToExecute(m_vPopulatorBuilder, objectType, OracleScObjectType.CodeObjectSource, OracleScAggregateType.None, false, setOfParentObjects, out pagingQueryOut);

            // A null command skips all reading and the empty list is returned unsorted.
            if (null != cmdToPopulate)
            {
                cmdToPopulate.Parameters.Add(m_vPopulatorBuilder.PopulationContext.DbProvider.CreateDbProviderParameter("PARAMETER1", "Varchar2", (object)parentObjectType, ParameterDirection.Input));

                OracleScCodeObjectSource oVwCodeObjectDef = null;

                //decimal because the line number may be too big for int
                decimal dLineNumber = decimal.MaxValue;
                decimal dPrevLineNumber = decimal.MaxValue;

                // Actual paging done using ADO.NET paging
                if (string.IsNullOrWhiteSpace(pagingQueryOut))
                {
                    // Without a paging query the rows stream from a reader using the same grouping
                    // rule as PopulateObjects, and the reader is closed afterwards.
                    m_vDataReader = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataReader(cmdToPopulate);
                    while (m_vDataReader.Read())
                    {
                        dLineNumber = m_vDataReader.GetDecimal(1);
                        if (dLineNumber <= dPrevLineNumber)//we are working on a new procedure body
                        {
                            //cache the procedure read
                            if (null != oVwCodeObjectDef)
                            {
                                retObjects.Add(oVwCodeObjectDef);
                            }
                            oVwCodeObjectDef = (OracleScCodeObjectSource)OracleScObjectBuilder.BuildObject(m_vObjectType);

                            oVwCodeObjectDef.Name = m_vDataReader.GetString(0);
                        }

                        dPrevLineNumber = dLineNumber;

                        oVwCodeObjectDef.Lines.Add(m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2));
                    }

                    //cache the last procedure
                    if (null != oVwCodeObjectDef)
                    {
                        retObjects.Add(oVwCodeObjectDef);
                    }


                    m_vDataReader.Close();
                    m_vDataReader.Dispose();
                }
                else
                {
                    // With a paging query the rows come back in a DataView and are read by
                    // position with casts, so column 1 must hold a decimal and column 0 a string
                    // or the casts throw.
                    DataView dataViewCollection = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataView(m_vPopulatorBuilder.PopulationContext, cmdToPopulate, pagingQueryOut);
                    foreach (DataRowView drv in dataViewCollection)
                    {
                        dLineNumber = (decimal)(drv[1]);
                        if (dLineNumber <= dPrevLineNumber)//we are working on a new procedure body
                        {
                            //cache the procedure read
                            if (null != oVwCodeObjectDef)
                            {
                                retObjects.Add(oVwCodeObjectDef);
                            }
                            oVwCodeObjectDef = (OracleScCodeObjectSource)OracleScObjectBuilder.BuildObject(m_vObjectType);

                            oVwCodeObjectDef.Name = (string)(drv[0]);
                        }

                        dPrevLineNumber = dLineNumber;

                        object lineTextObject = drv[2];
                        // DBNull text becomes a null entry, matching the reader path.
                        oVwCodeObjectDef.Lines.Add(lineTextObject is DBNull ? null : (string)lineTextObject);
                    }

                    //cache the last procedure
                    if (null != oVwCodeObjectDef)
                    {
                        retObjects.Add(oVwCodeObjectDef);
                    }
                }

                retObjects.Sort(new OracleScGenericObjectComparer());
            }

            return retObjects;
        }
    }
}

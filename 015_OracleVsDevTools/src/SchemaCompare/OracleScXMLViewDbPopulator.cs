/*
 * Loads the XML views of the active schema into OracleScXMLView objects. RetrieveObjectsData
 * executes the version-specific statement with the owner bound and returns the open reader. The
 * reader overload of PopulateObjectData fills one view from the reader's current row.
 * UseGCSPopulator returns true and supplies the types for a second path, whose rows arrive as
 * DataRowView in the other overload. Both overloads read the same six ordinals, so the SQL and
 * both methods must change together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.VsDevTools.ManagedLangSvc;

namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScXMLViewDbPopulator class
    internal class OracleScXMLViewDbPopulator: OracleScObjectDbPopulator
    {
        #region Constructor

        public
        OracleScXMLViewDbPopulator (OracleScObjectDbPopulatorBuilder builder) : base(OracleScObjectType.XMLView, builder)
        {
        }

        #endregion

        #region OracleScObjectDbPopulator members

        public override void
        PopulateObjectData (OracleScXMLView xmlView)
        {
            // The name at ordinal 0 is read without a null check, so a NULL there throws. Ordinals
            // 1 to 5 map NULL to null.
            xmlView.Name = m_vDataReader.GetString(0);
            xmlView.XMLSchema = m_vDataReader.IsDBNull(1) ? null : m_vDataReader.GetString(1);
            xmlView.SchemaOwner = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
            xmlView.ElementName = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
            xmlView.Text = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
            xmlView.ObjIdentifier = m_vDataReader.IsDBNull(5) ? null : m_vDataReader.GetString(5);
        }


        public override DbDataReader 
        RetrieveObjectsData (IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext processingContext = m_vPopulatorBuilder.PopulationContext;
            // The statement is chosen by database version and XMLView type. It must return the
            // name first, then schema, schema owner, element name, text and object identifier, in
            // that order.
            DbCommand cmd = processingContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(processingContext.DbVersion, m_vObjectType), processingContext.Connection);
            // Supplies the active schema for the PARAMETER_OWNER placeholder as an input Varchar2.
            cmd.Parameters.Add(processingContext.DbProvider.CreateDbProviderParameter(
                                                                                      "PARAMETER_OWNER", 
                                                                                      "Varchar2",
                                                                                      processingContext.ActiveSchema,
                                                                                      ParameterDirection.Input
                                                                                     )
                              );
            // This is set before ExecuteReader so that it applies to this query. UseGCSPopulator
            // asks for the same through bSetLongFetchSize.
            processingContext.DbProvider.SetDbProviderCommandInitialLongFetchSize(cmd, -1);
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// Names XMLView as the parent type, with child type None and no aggregate, so no child
        /// object type is given. It also sets bSetLongFetchSize to true.
        /// </summary>
        protected override bool UseGCSPopulator (out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, 
                                                 out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.XMLView;
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = true;
            return true;
        }

        protected override void 
        PopulateObjectData (IOracleScObject scObject, DataRowView drv)
        {
            // The as cast returns null for an object that is not an OracleScXMLView, and the next
            // assignment would then throw.
            OracleScXMLView xmlView = scObject as OracleScXMLView;
            // This is a direct cast, so a NULL name throws InvalidCastException, as the reader
            // overload does.
            xmlView.Name = (string)drv[0];
            // obj is reused for each nullable column. Each one is tested for DBNull before the
            // cast because casting DBNull.Value to string throws.
            Object obj = drv[1];
            xmlView.XMLSchema =  obj is DBNull ? null : (string)obj;
            obj = drv[2];
            xmlView.SchemaOwner =  obj is DBNull ? null : (string)obj;
            obj = drv[3];
            xmlView.ElementName =  obj is DBNull ? null : (string)obj;
            obj = drv[4];
            xmlView.Text =  obj is DBNull ? null : (string)obj;
            obj = drv[5];
            xmlView.ObjIdentifier =  obj is DBNull ? null : (string)obj;
        }

        #endregion
    }
    #endregion
}

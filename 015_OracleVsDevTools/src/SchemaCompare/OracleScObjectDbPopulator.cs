/*
 * Builds model objects of one OracleScObjectType from query results, one object per row.
 * PopulateObjects gets a DbDataReader from RetrieveObjectsData, creates each object with
 * OracleScObjectBuilder.BuildObject, and fills it through PopulateObjectData while the reader sits
 * on that row. It then closes the reader and sorts the list with OracleScGenericObjectComparer.
 * Each stage is reported to the builder's processing context as a start/end pair.
 * PopulateObjectsGCS takes a second route through OracleScSqlGeneratorUtilsGCS only when
 * UseGCSPopulator opts in, reading either a reader or a DataView. IsCharColumn helps derived code
 * classify datatype text.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScObjectDbPopulator : OracleScObjectPopulator
    {
        #region constants for datatypes.
        /// <summary>
        /// Datatype names in upper case, because IsCharColumn upper-cases its input before
        /// matching.
        /// </summary>
        protected const string s_strDataTypeCharacter = "CHARACTER";
        protected const string s_strDataTypeChar = "CHAR";
        protected const string s_strDataTypeNationalCharacter = "NATIONAL CHARACTER";
        protected const string s_strDataTypeNChar = "NCHAR";
        protected const string s_strDataTypeVarchar2 = "VARCHAR2";
        protected const string s_strDataTypeNVarchar2 = "NVARCHAR2";
        protected const string s_strDataTypeVarchar = "VARCHAR";
        protected const string s_strDataTypeNationalChar = "NATIONAL CHAR";
        protected const string s_strDataTypeCharacterVarying = "CHARACTER VARYING";
        protected const string s_strDataTypeCharVarying = "CHAR VARYING";
        protected const string s_strDataTypeNationalCharacterVarying = "NATIONAL CHARACTER VARYING";
        protected const string s_strDataTypeNationalCharVarying = "NATIONAL CHAR VARYING";
        protected const string s_strDataTypeNCharVarying = "NCHAR VARYING";
        #endregion

        /// <summary>
        /// Source of the processing context for progress and of the population context for the
        /// DataView route.
        /// </summary>
        protected OracleScObjectDbPopulatorBuilder m_vPopulatorBuilder;
        protected OracleScObjectType m_vObjectType;
        /// <summary>
        /// Held on the instance, not as a local, and positioned on the current row whenever
        /// PopulateObjectData runs.
        /// </summary>
        protected DbDataReader m_vDataReader;

        public OracleScObjectDbPopulator(OracleScObjectType objectType, OracleScObjectDbPopulatorBuilder builder)
        {
            m_vObjectType = objectType;
            m_vPopulatorBuilder = builder;
        }
        
        #region Public functions
        /// <summary>
        /// Reports progress with one index for the whole call. Example: ProcessedItems is 3, so all
        /// start/end notifications carry 3; after sorting, ProcessedItems becomes 4 and the final
        /// EndProcessing carries 4. Each call therefore advances the counter by exactly one.
        /// </summary>
        public override IEnumerable<IOracleScObject> PopulateObjects(IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbProcessingContext context = m_vPopulatorBuilder.ProcessingContext;
            uint uIndex = context.ProcessedItems;
            
            context.NotifyProgressChanged(uIndex, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.StartProcessing, OracleScProcessingItem.None, m_vObjectType));

            List<IOracleScObject> retVal = new List<IOracleScObject>();

            context.NotifyProgressChanged(uIndex, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.StartProcessing, OracleScProcessingItem.RetrieveDataFromDB, m_vObjectType));
            
            // Depends on a derived override; the base RetrieveObjectsData throws
            // NotImplementedException.
            m_vDataReader = RetrieveObjectsData(setOfParentObjects, requestType);

            context.NotifyProgressChanged(uIndex, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.EndProcessing, OracleScProcessingItem.RetrieveDataFromDB, m_vObjectType));

            context.NotifyProgressChanged(uIndex, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.StartProcessing, OracleScProcessingItem.ExtractData_CreateModelObjects, m_vObjectType));

            // One new object per row; with no rows the method returns an empty list after the same
            // notifications.
            while (m_vDataReader.Read())
            {
                OracleScObject scObject = OracleScObjectBuilder.BuildObject(m_vObjectType);
                PopulateObjectData(scObject);
                retVal.Add(scObject);
            }

            context.NotifyProgressChanged(uIndex, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.EndProcessing, OracleScProcessingItem.ExtractData_CreateModelObjects, m_vObjectType));
            
            // The reader is closed only after every row has been turned into an object.
            m_vDataReader.Close();
            m_vDataReader.Dispose();

            context.NotifyProgressChanged(uIndex, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.StartProcessing, OracleScProcessingItem.SortObjectCollection, m_vObjectType));

            // Sorting happens once, after all objects exist, so the returned list is ordered no
            // matter the order of the rows.
            retVal.Sort(new OracleScGenericObjectComparer());

            context.NotifyProgressChanged(uIndex, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.EndProcessing, OracleScProcessingItem.SortObjectCollection, m_vObjectType));

            uIndex++;
            context.ProcessedItems = uIndex;

            context.NotifyProgressChanged(uIndex, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.EndProcessing, OracleScProcessingItem.None, m_vObjectType));

            return retVal;
        }

        /// <summary>
        /// Derived populators supply the query for their object type; setOfParentObjects and
        /// requestType are passed through unchanged.
        /// </summary>
        public virtual DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True only for the listed character types after trimming and upper-casing. Example: "
        /// varchar2 " becomes "VARCHAR2" and matches; "VARCHAR2(20)" and "CLOB" do not. Null or
        /// empty gives false.
        /// </summary>
        protected bool IsCharColumn(string datatype)
        {
            if (string.IsNullOrEmpty(datatype))
            {
                return false;
            }

            switch (datatype.Trim().ToUpper())
            {
                case s_strDataTypeCharacter:
                case s_strDataTypeChar:
                case s_strDataTypeNationalCharacter:
                case s_strDataTypeNChar:
                case s_strDataTypeVarchar2:
                case s_strDataTypeNVarchar2:
                case s_strDataTypeVarchar:
                case s_strDataTypeNationalChar:
                case s_strDataTypeCharacterVarying:
                case s_strDataTypeCharVarying:
                case s_strDataTypeNationalCharacterVarying:
                case s_strDataTypeNationalCharVarying:
                case s_strDataTypeNCharVarying:
                    return true;
                default:
                    return false;
            }
        }

      #region OCS-GCS Integration changes

      /// <summary>
      /// The base opts out, setting every out value to None or false, so PopulateObjectsGCS falls
      /// back to PopulateObjects. An override returns true and supplies the parent, child and
      /// aggregate types the GCS command is built from.
      /// </summary>
      protected virtual bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
      {
        scParentObjType = OracleScObjectType.None;
        scChildObjType = OracleScObjectType.None;
        scAggObjType = OracleScAggregateType.None;
        bSetLongFetchSize = false;
        return false;
      }

      /// <summary>
      /// Unlike PopulateObjects, this route sends no progress notifications and does not change
      /// ProcessedItems.
      /// </summary>
      internal override IEnumerable<IOracleScObject> PopulateObjectsGCS(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
      {
        OracleScObjectType scParentObjType;
        OracleScObjectType scChildObjType;
        OracleScAggregateType scAggObjType;
        bool bSetLongFetchSize;
        if (!this.UseGCSPopulator(out scParentObjType, out scChildObjType, out scAggObjType, out bSetLongFetchSize))
        {
          return this.PopulateObjects(setOfParentObjects, requestType);
        }

        List<IOracleScObject> retVal = new List<IOracleScObject>();

        string sMetadataProcessed;
        DbCommand cmd = OracleScSqlGeneratorUtilsGCS.CreateCommandToExecute(this.m_vPopulatorBuilder, scParentObjType, scChildObjType,
          scAggObjType, bSetLongFetchSize, setOfParentObjects, out sMetadataProcessed);

        // A null command gives an empty list, with no query run and no sort.
        if (cmd != null)
        {
          OracleScObject scObject;
          // Blank metadata text selects the reader route; otherwise rows come back as a DataView
          // and each one goes to the two-argument PopulateObjectData overload.
          if (String.IsNullOrWhiteSpace(sMetadataProcessed))
          {
            this.m_vDataReader = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataReader(cmd);

            while (this.m_vDataReader.Read())
            {
              scObject = OracleScObjectBuilder.BuildObject(this.m_vObjectType);
              this.PopulateObjectData(scObject);
              retVal.Add(scObject);
            }

            this.m_vDataReader.Close();
            this.m_vDataReader.Dispose();
          }
          else
          {
            System.Data.DataView dataView = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataView(this.m_vPopulatorBuilder.PopulationContext, cmd, sMetadataProcessed);
            foreach (System.Data.DataRowView drv in dataView)
            {
              scObject = OracleScObjectBuilder.BuildObject(this.m_vObjectType);
              // Calls the DataRowView overload, whose base throws NotImplementedException, so a
              // populator reaching this route must override it.
              this.PopulateObjectData(scObject, drv);
              retVal.Add(scObject);
            }
          }

          // Both routes end with the same sort as PopulateObjects, so callers see one ordering
          // either way.
          retVal.Sort(new OracleScGenericObjectComparer());
        }

        return retVal;
      }
      #endregion
      #endregion
  }
}

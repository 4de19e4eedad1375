/*
 * Drives an import-tables wizard that copies table definitions and rows from a chosen source
 * connection into an Oracle schema. The constructor only records names, and InitDestConnectionCtx
 * must run next to resolve the destination connection context and fill the supported-type map that
 * later schema objects receive. SetSelectedProviderSchema builds or reuses a per-connection
 * OracleUILImpTblSchema. Run shows the wizard view modally and afterwards raises RefreshTableNode
 * for created tables, while ImportTables walks the selected source/destination pairs, creating
 * each table and then batch-inserting its rows inside a transaction. Progress is reported through
 * four events raised around each create step and each import step.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;


namespace Oracle.VsDevTools { 
	public sealed class OracleUILImpTblWizard : OracleUILDialogBase { 

		/// <summary>
		/// Number of rows passed to each BatchInsert call; because it is public and static, a
		/// change applies to every later import in the process.
		/// </summary>
		public static int				s_numBatchInsertRows = 10;
		private OracleUIVImpTblWizard	m_uivImpTblWizard;
		private readonly string				m_schemaName;
		private readonly string				m_connectionName;
		private OracleUILConnCtx		m_connCtx;
		/// <summary>
		/// Defaults to Ora10gR2 and is overwritten only when InitDestConnectionCtx finds the
		/// destination connection.
		/// </summary>
		private DatabaseVersion			m_dbVersion;


		/// <summary>
		/// Schema currently selected in the wizard; it stays null until SetSelectedProviderSchema
		/// runs, and in that case Run skips the refresh.
		/// </summary>
		private OracleUILImpTblSchema		m_providerSchema;
		/// <summary>
		/// Cache of schemas keyed by source connection name, so selecting a connection again
		/// returns the same schema object instead of building a new one.
		/// </summary>
		private Hashtable				m_providerSchemas;
		private Hashtable				m_supportedDbTypes;


		private static  DataBaseType[] g_suppTypes = { 
			DataBaseType.VARCHAR, 
			DataBaseType.RAW, 
			DataBaseType.NUMBER, 
			DataBaseType.CHAR, 
			DataBaseType.ROWID, 
			DataBaseType.INTEGER, 
			DataBaseType.REAL, 
			DataBaseType.LONG, 
			DataBaseType.DECIMAL, 
			DataBaseType.DOUBLE_PRECISION, 
			DataBaseType.DATE, 
			DataBaseType.LONG_RAW, 
			DataBaseType.BFILE, 
			DataBaseType.CHAR, 
			DataBaseType.BLOB, 
			DataBaseType.NUMBER, 
			DataBaseType.CLOB, 
			DataBaseType.SMALLINT, 
			DataBaseType.TIMESTAMP, 
			DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE, 
			DataBaseType.TIMESTAMP_WITH_TIME_ZONE, 
			DataBaseType.VARCHAR2, 
			DataBaseType.RAW, 
			DataBaseType.XMLTYPE, 
			DataBaseType.NCLOB, 
			DataBaseType.NCHAR, 
			DataBaseType.NVARCHAR2, 
			DataBaseType.INTERVAL_YEAR_TO_MONTH, 
			DataBaseType.INTERVAL_DAY_TO_SECOND, 
			DataBaseType.BINARY_FLOAT, 
			DataBaseType.BINARY_DOUBLE, 
			DataBaseType.FLOAT, 
			DataBaseType.UROWID, 
			DataBaseType.NUMERIC, 
			DataBaseType.INT, 
			DataBaseType.DATE, 
			DataBaseType.BLOB, 
			DataBaseType.NCHAR, 
			DataBaseType.NVARCHAR2 
		};

		internal OracleUILImpTblWizard(string connectionName, string schemaName)
		{
			m_schemaName = schemaName;
			m_connectionName = connectionName;
			m_connCtx = null;
			m_dbVersion = DatabaseVersion.Ora10gR2;
			m_providerSchema = null;
			m_providerSchemas = new Hashtable();
			m_supportedDbTypes = new Hashtable();
		}

		/// <summary>
		/// Looks up the destination by connection name across all providers; when found, its
		/// context for m_schemaName becomes m_connCtx. PopulateDataTypes runs either way and reads
		/// m_connCtx.
		/// </summary>
		internal void		InitDestConnectionCtx()
		{
			OracleProviderInterfaceConnectionInformation oPICI = 
				OracleProviderInterfaceConnectionInformation.FindConnection(
					m_connectionName,
					OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionName,
					OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.AllProviders);

			if (oPICI != null)
			{
				OracleUILConnCtx ctx = oPICI.GetOracleUILConnectionCtx(m_schemaName);
				m_connCtx = ctx;
				m_dbVersion = ctx.UILConn.OmoConn.DBVersion;
			}

			// Populate Data Types
			// Data Type Mapping saved in m_supportedDbTypes:
			//    Key: DataBaseType as defined in Omo.DataBaseType 
			//    Value: Mapped name (string form)
			PopulateDataTypes();		
		}

		internal OracleUILImpTblSchema SelectedProviderSchema
		{
			get
			{
				return (m_providerSchema);
			}
		}

		/// <summary>
		/// Returns the cached schema for SEConnName or builds one. A fresh build opens a closed
		/// source connection first, and when no connection matches, an empty Guid and a null
		/// connection go to CreateSchema. The new schema is cached and selected, and m_connCtx must
		/// already be set.
		/// </summary>
		internal OracleUILImpTblSchema	SetSelectedProviderSchema(string SEConnName)
		{
			if (m_providerSchemas.ContainsKey(SEConnName))
			{
				m_providerSchema = (OracleUILImpTblSchema)m_providerSchemas[SEConnName];
			}
			else
			{
				// search connection business
				OracleProviderInterfaceConnectionInformation connection =
					OracleProviderInterfaceConnectionInformation.FindConnection(
					SEConnName, 
					OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionName,
					OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.AllProviders);


				Guid providerGuid = Guid.Empty;
				System.Data.Common.DbConnection dbConnection = null;

				if (connection != null)
				{
					providerGuid = connection.ProviderGuid;
					dbConnection = connection.DbConnection;
					
					if (dbConnection != null && dbConnection.State == System.Data.ConnectionState.Closed)
					{
						dbConnection.Open();
					}
				}

				m_providerSchema = OracleUILImpTblSchema.CreateSchema(SEConnName, providerGuid, dbConnection, m_supportedDbTypes, m_connCtx.UILConn.OmoConn.DBVersion);
						
				m_providerSchemas.Add(SEConnName, m_providerSchema);
			}
			
			return (m_providerSchema);
		}
		
		internal Hashtable SupportedDataTypes
		{
			get 
			{
				return (m_supportedDbTypes);
			}
		}

		/// <summary>
		/// Rebuilds the map from the destination's supported types, skipping four that are not
		/// mapped. Hashtable.Add throws if the list repeats a type.
		/// </summary>
		public void	PopulateDataTypes()
		{
			m_supportedDbTypes.Clear();

			// Get supported Oracle Data Types
			ArrayList omoDbTypes = m_connCtx.UILConn.GetSupportedDBTypes();

			foreach(DataBaseType dbType in omoDbTypes)		
			{
				// Skip the following Data Types
				switch (dbType)
				{
					case DataBaseType.MLSLABEL:
					case DataBaseType.REF:
					case DataBaseType.USERDEFINEDTYPE:
					case DataBaseType.UNDEFINED:
						continue;

					default:
						string oraDataType = Oracle.Management.Omo.Connection.DatabaseTypeEnumValue(dbType);
						m_supportedDbTypes.Add(dbType, oraDataType);
						break;
				}
			}
		}

		/// <summary>
		/// Reads the live connection's version rather than m_dbVersion, so m_connCtx must be set.
		/// </summary>
		internal DatabaseVersion DBVersion  
		{
			get
			{
				return (m_connCtx.UILConn.OmoConn.DBVersion);
			}
		}

		/// <summary>
		/// Run blocks until the modal wizard closes, so the refresh below sees the tables created
		/// during the session. Only the first created table name is sent, together with the owner
		/// schema.
		/// </summary>
		public override void Run()
		{
			m_uivImpTblWizard = new OracleUIVImpTblWizard(this);
			UIVDialog = m_uivImpTblWizard;

			Run(OracleUILGlobal.VSGPkg.DialogParent);

			// Refresh the destination schema tables if created
			if (m_providerSchema != null)
			{
				string[] createdTables = m_providerSchema.GetCreatedTables();

				if (createdTables.Length > 0 && RefreshTableNode != null)
				{
					RefreshTableNode(this, new OracleUILImpTblEventArgs( 
						m_connCtx.OwnerSchemaName // schemaName
						, createdTables[0]) // tableName
					);
				}
			}
	}

		#region Import Tables

		#region event definition
				
		internal event ImpTblCreatedTableEventHandler		CreatedTableEvent;
		internal event ImpTblCreatingTableEventHandler		CreatingTableEvent;
		internal event ImpTblImportingDataEventHandler		ImportingDataEvent;
		internal event ImpTblImportedDataEventHandler		ImportedDataEvent;
		internal event System.EventHandler					RefreshTableNode;
		
		#endregion

		/// <summary>
		/// Reopens the destination connection in case it timed out. On failure it logs, shows an
		/// error box only for exceptions other than OracleIntEx, and imports nothing.
		/// </summary>
		internal void			ImportTables(bool bImportDataIgnoreErrors)
		{
			// Make sure the selected destination connection is still open
			// If the connection is closed due to timeout, then re-open it
			try
			{
				m_connCtx.UILConn.Open();
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);

				if (!(ex is OracleIntEx))
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILImpTblWizard.ImportTables", "Exception when opening connection", 0, ex);            

					OracleUILGlobal.VSGPkg.ShowMessageBox(
						OracleSVCRes.GetString(OracleRESStr.CaptionImpTblDialog),
						string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), OracleSVCRes.GetString(OracleRESStr.MsgConnectionError)),
						0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
				}

				return;
			}

			
			bool bCreated = false;
			string srcTableName;
			string destTableName;

			// Each pair has its own try blocks, so a failure on one table is logged and the loop
			// moves on to the next.
			foreach (KeyValuePair<string, string> item in m_providerSchema.GetSelectedSrcAndDestTables())
			{
				// Create Table first
				srcTableName = item.Key;
				destTableName = item.Value;

				DataView columnsView = m_providerSchema.GetSourceTableView(srcTableName);

				// Reset for each table, so a failed or throwing create skips the data import for
				// that pair.
				bCreated = false;
				
				try 
				{
					bCreated = CreateTable(destTableName, columnsView);
					if (bCreated)
					{
						m_providerSchema.SetTableCreatedFlag(srcTableName, destTableName, true);
					}
					else
					{
						m_providerSchema.SetTableCreatedFlag(srcTableName, destTableName, false);
					}                                
				}
				catch (Exception e)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILImpTblWizard.ImportTables", 
						string.Format("Exception when creating table {0} in the destination data source", destTableName),
						0, e);					
				}

				// Then import the data of the table
				try
				{
					if (bCreated && m_providerSchema.IsDataToBeImported(srcTableName, destTableName))
					{
						ImportTableData(destTableName, srcTableName, columnsView, bImportDataIgnoreErrors);               
					}
				}
				catch (Exception e)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILImpTblWizard.ImportTables", 
						string.Format("Exception when importing table data from source table {0} to destination table {1}", srcTableName, destTableName),
						0, e);
				}
			}
		}

		/// <summary>
		/// Copies size, precision, scale or XML details from a source column row onto the Omo
		/// column for the given type. Values equal to the Invalid sentinels keep the type's
		/// defaults, and types without a case are left unchanged.
		/// </summary>
		private void PopulateTypeParameters(Column	omoColumn, OracleUILImpTblDataRow tableColumn, DataBaseType omoDbType)
		{
			int lPrecision;
			int lScale;

			switch (omoDbType)																				
			{																								
				case DataBaseType.RAW:
				case DataBaseType.ROWID:
					omoColumn.DataType.Size = tableColumn.Length;
					omoColumn.DataType.LengthSemantics = (LengthSemantics)tableColumn.LengthSemantics;
					break;

				case DataBaseType.BLOB:
				case  DataBaseType.BFILE:
				case DataBaseType.CLOB:
					omoColumn.DataType.Size = tableColumn.Length;
					break;

				case DataBaseType.INTERVAL_DAY_TO_SECOND:
					// Precision
					lPrecision = tableColumn.Precision;
					if (lPrecision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
					{
						omoColumn.DataType.IsDefaultPrecision = false;
						omoColumn.DataType.Precision = lPrecision;
					}
					break;

				case DataBaseType.DECIMAL:
					// Precision
					lPrecision = tableColumn.Precision;
					lScale = tableColumn.Scale;

					if (lPrecision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
					{
						omoColumn.DataType.IsDefaultPrecision = false;
						omoColumn.DataType.Precision = lPrecision;
					}
					
					// Scale 
					if (lScale != OracleUILOracleDataTypeInfo.InvalidNumericScale)
					{
						omoColumn.DataType.IsDefaultScale = false;
						omoColumn.DataType.Scale = lScale;
					}

					break;


				case DataBaseType.DOUBLE_PRECISION:
					// Precision
					lPrecision = tableColumn.Precision;
					if (lPrecision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
					{
						omoColumn.DataType.IsDefaultPrecision = false;
						omoColumn.DataType.Precision = lPrecision;
					}
					break;

				case DataBaseType.NUMBER:
					// Precision
					lPrecision = tableColumn.Precision;
					lScale = tableColumn.Scale;

					if (lPrecision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
					{
						omoColumn.DataType.IsDefaultPrecision = false;
						omoColumn.DataType.Precision = lPrecision;
					}
					
					// Scale 
					if (lScale != OracleUILOracleDataTypeInfo.InvalidNumericScale)
					{
						omoColumn.DataType.IsDefaultScale = false;
						omoColumn.DataType.Scale = lScale;
					}

					break;


				// For the three timestamp types, the source Precision value is written to the
				// DataType's Scale and clears IsDefaultScale; Precision itself is not set.
				case DataBaseType.TIMESTAMP:
				case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
				case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
					// Precision
					lPrecision = tableColumn.Precision;
					if (lPrecision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
					{	
						omoColumn.DataType.IsDefaultScale = false;
						omoColumn.DataType.Scale = lPrecision;
					}
					break;

				case DataBaseType.VARCHAR2:
					omoColumn.DataType.Size = tableColumn.Length;
					break;

				case DataBaseType.XMLTYPE:
					omoColumn.XMLSchema = tableColumn.XMLSchemaName;
					omoColumn.XMLRootElement = tableColumn.XMLRootElement;
					break;
			}
		}

		#region Implementation of Import Tables

		/// <summary>
		/// Raises CreatingTableEvent, builds the table through the wrapper against the destination
		/// Omo schema, then passes the wrapper's result to CreatedTableEvent. It returns true when
		/// that result has no error.
		/// </summary>
		internal bool		CreateTable(string destTableName, DataView columnsView)
		{
			CreatingTableEvent(this, new ImpTblCreatingTableEventArgs(destTableName));
			
			ImpTblTableWrapper tableWrapper = new ImpTblTableWrapper(m_connCtx.UILConn.OmoConn, m_connCtx.OmoSchema, OracleUILConn.AppendSchemaName);
			tableWrapper.Init(destTableName, columnsView);
			tableWrapper.CreateTable();

			CreatedTableEvent(this, tableWrapper.Result);

			return (!tableWrapper.Result.HasError);
		}
		
		/// <summary>
		/// Copies rows from the source reader into destTableName within one transaction, calling
		/// BatchInsert with s_numBatchInsertRows rows each time until it returns true.
		/// </summary>
		internal void		ImportTableData(string destTableName, string srcTableName, DataView columnsView, bool bImportDataIgnoreErrors)
		{
			ImportingDataEvent(this, new ImpTblImportingDataEventArgs());

			bool hasError = false;

			ImpTblImportDataWrapper dataWrapper = null;
			IDataReader dr = null;

			// Rows are written through the destination context's DbConnection.
			System.Data.Common.DbConnection destDbConn = this.m_connCtx.UILConn.MeltalinConn;  
			dataWrapper = new ImpTblImportDataWrapper(destDbConn);

			try
			{
				dataWrapper.Init(destTableName,  columnsView, bImportDataIgnoreErrors);

				dr = m_providerSchema.GetSourceDataReader(srcTableName);			

				dataWrapper.BeginTransaction();

				bool bStatus = false;
				while (!bStatus) 
				{
					try 
					{
						bStatus = dataWrapper.BatchInsert(destTableName,  dr, s_numBatchInsertRows);
					}
					catch (OracleIntEx e) 
					{
						// A batch-insert failure is logged; with bImportDataIgnoreErrors the loop
						// carries on to the next call, otherwise it stops. Any other OracleIntEx
						// is rethrown to the outer catch.
						if (e.ExType == OracleIntExType.ImpTblBatchInsert)
						{				
							hasError = true;
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILImpTblWizard.ImportTableData", 
								string.Format("Exception when importing table data to destination table {0}", destTableName), 0, e);

							if (!bImportDataIgnoreErrors)
							{
								break;	// if any error out, will treat operation as error								
							}
						}	
						else
						{
							// all other exceptions are not expected.
							throw;
						}
					}
				}						
			}
			catch (OracleIntEx e) 
			{
				// Any OracleIntEx that reaches this point marks the import as failed, but only
				// batch-insert ones are logged.
				hasError = true;
				if (e.ExType == OracleIntExType.ImpTblBatchInsert)
				{				
					hasError = true;
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILImpTblWizard.ImportTableData", 
						string.Format("Exception when importing table data to destination table {0}", destTableName), 0, e);
				}						
			}
			finally 
			{
				// Rolls back only when an error occurred and errors are not ignored. With
				// bImportDataIgnoreErrors set, the rows inserted so far are committed even after
				// failed batches.
				if (hasError && !bImportDataIgnoreErrors)
				{
					dataWrapper.RollbackTransaction();					
				}
				else
				{
					dataWrapper.CommitTransaction();
				}
				
				// The reader is still null when Init or GetSourceDataReader threw before it was
				// assigned.
				if (dr != null)
				{
					dr.Close();
					dr.Dispose();
				}
			}

			// Raised after the commit or rollback, so handlers see the final result; the wrapper
			// is disposed only afterwards.
			ImportedDataEvent(this, dataWrapper.Result);
			
			dataWrapper.Dispose();
		}
		#endregion Implementation

		#endregion Import Tables
	}
}

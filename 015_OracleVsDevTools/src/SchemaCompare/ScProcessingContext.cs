using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare {
    /// <summary>
    /// A non-specific context to be passed from one phase of processing to another.
    /// It represents all requested options for comparison. The comparison options
    /// in this case include source and target schemas (or both), the
    /// features to be considered for comparison and more. This information will be used
    /// in all succeeding phases of the processing.
    /// </summary>
	internal class OracleScProcessingContext {
		protected OracleScComparisonOptions m_vComparisonOptions = null;

		public OracleScComparisonOptions ComparisonOptions {
			get {
				return this.m_vComparisonOptions;
			}
			set {
				// Setting the same instance again does nothing.
				if (Object.ReferenceEquals(value, this.m_vComparisonOptions) != true) {
					this.m_vComparisonOptions = value;
					return;
				}
			}
		}

		protected OracleScProcessingOperation m_vCurrentProcessingOperation = OracleScProcessingOperation.None;

		public OracleScProcessingOperation CurrentProcessingOperation {
			get {
				return m_vCurrentProcessingOperation;
			}
			set {
				// Changing the operation resets the processed count, so each phase counts from
				// zero. Setting the same operation again keeps the count.
				if (value != m_vCurrentProcessingOperation) {
					m_vCurrentProcessingOperation = value;
					m_vProcessedItems = 0;
					return;
				}
			}
		}

		protected uint m_vProcessedItems = 0;

		public uint ProcessedItems {
			get {
				return m_vProcessedItems;
			}
			set {
				m_vProcessedItems = value;
				return;
			}
		}

		protected bool m_vCancellationRequested = false;

		public Boolean CancellationPending {
			get {
				return m_vCancellationRequested;
			}
		}

		public OracleScProcessingContext() {
			// Subscribed in the constructor so the cancel check runs on every progress
			// notification before handlers added later.
			this.ProgressChanged += new OracleScProgressChangedEventHandler(this.ProcessCancellationRequest);
		}

		public virtual void NotifyProgressChanged(uint itemsProcessed, object userInfo) {
			this.OnProgressChanged(this.CurrentProcessingOperation, itemsProcessed, userInfo);
		}
		
		/// <summary>
		/// Event provided so that clients can observe the progress of
		/// the comparison operation.
		/// </summary>
		public event OracleScProgressChangedEventHandler ProgressChanged;
		
		protected void OnProgressChanged(OracleScProcessingOperation operation, uint itemsProcessed, object userInfo) {
			
			if (this.ProgressChanged != null) {
				this.ProgressChanged(this, new OracleScProcessingEventArgs(operation, itemsProcessed, userInfo));
			}
		}
		
		/// <summary>
		/// Requests a cancellation of the current operation. This is a request only. The operation
		/// might or not honor the request depending on whether the cancellation can be processed
		/// efficiently.
		/// </summary>
		public void RequestCancellation() {
			this.m_vCancellationRequested = true;
		}
		
		/// <summary>
		/// Clears a request for cancellation.
		/// </summary>
		public void ClearCancellationRequest() {
			this.m_vCancellationRequested = false;
		}

		protected void ProcessCancellationRequest(Object sender, OracleScProcessingEventArgs e) {
			
			// The flag is cleared before throwing, so one request cancels only one operation and
			// the context can be reused.
			if (this.m_vCancellationRequested == true) {
				this.ClearCancellationRequest();
				throw new UserCancelProcessingException();
			}
		}
	}
	
	/// <summary>
	/// Context to be used for database population and comparison. It inherits the base functionality and 
	/// adds specifics to it such as active schema and connection to database, and a few others.
	/// </summary>
	internal class OracleScDbProcessingContext : OracleScProcessingContext {
		protected OracleScDbPopulationProcessingContext m_vLeftModelPopulationContext = null;
		
		public OracleScDbPopulationProcessingContext LeftModelPopulationContext {
			get {
				return this.m_vLeftModelPopulationContext;
			}
			set {
				if (Object.ReferenceEquals(value, this.m_vLeftModelPopulationContext) != true) {
					this.m_vLeftModelPopulationContext = value;
					return;
				}
			}
		}
		
		protected OracleScDbPopulationProcessingContext m_vRightModelPopulationContext = null;
		public OracleScDbPopulationProcessingContext RightModelPopulationContext {
			get {
				return this.m_vRightModelPopulationContext;
			}
			set {
				if (Object.ReferenceEquals(value, this.m_vRightModelPopulationContext) != true) {
					this.m_vRightModelPopulationContext = value;
					return;
				}
			}
		}

		public OracleScDbProcessingContext() {
		}
	}
	
	/// <summary>
	/// Context to be used for database population only. It holds the
	/// active schema and connection to database, and a few others.
	/// </summary>
	internal class OracleScDbPopulationProcessingContext {
		protected System.Data.Common.DbConnection m_vConnection = null;
		
		public System.Data.Common.DbConnection Connection {
			get {
				return this.m_vConnection;
			}
		}
		
		protected Management.Omo.DbProvider m_vDbProvider = null;
		public Management.Omo.DbProvider DbProvider {
			get {
				return this.m_vDbProvider;
			}
		}
		
		protected string m_vActiveSchema = null;
		public string ActiveSchema {
            get
            {
                // Throws if no schema was ever resolved, for example when SELECT USER returned no
                // rows.
                if (m_vActiveSchema.StartsWith("\"") &&
                    m_vActiveSchema.EndsWith("\""))
                {
                    char[] toTrim = { '"' };
                    m_vActiveSchema = m_vActiveSchema.Trim(toTrim);
                }

                return m_vActiveSchema;
            }
			set {
				// An empty or null value means the schema is worked out from the connection; the
				// order of the checks below sets the priority.
				if ((value == null) || (value.Length == 0)) {
					this.m_vDbProvider.CreateDbProviderConnectionStringBuilder(this.m_vConnection.ConnectionString);
					string vUserId = null;
					string vProxyUserId = null;
					string vDBA = null;
					string vDataSource = null;
	
					this.m_vDbProvider.GetConnectionInfoFromConnectionString(this.m_vConnection.ConnectionString,
																		out vUserId, out vProxyUserId, out string vPassword, out vDBA, out vDataSource);
	
					// With OS authentication ("/") or a proxy user, the connection string does not
					// name the schema, so it is asked from the server.
					if ((vUserId == "/") || (String.IsNullOrEmpty(vProxyUserId) == false)) {
						using (System.Data.Common.DbCommand vCmdSelectCurrentSchema = this.m_vDbProvider.CreateDbProviderCommand("SELECT USER FROM DUAL", this.m_vConnection)) {
						vCmdSelectCurrentSchema.CommandType = System.Data.CommandType.Text;
						using (System.Data.Common.DbDataReader vReaderUser = vCmdSelectCurrentSchema.ExecuteReader()) {
						while (vReaderUser.Read()) {
							object vObj = vReaderUser["USER"];
							if (vObj is DBNull) {
								// A null USER aborts resolution instead of leaving the schema
								// null.
								throw new Exception();
							}
	
							this.m_vActiveSchema = vObj as string;
						}
						}
						}
					} else if (vDBA.Equals("SysDBA", StringComparison.InvariantCultureIgnoreCase)) {
						this.m_vActiveSchema = "SYS";
					} else if (vDBA.Equals("SysOPER", StringComparison.InvariantCultureIgnoreCase)) {
						this.m_vActiveSchema = "PUBLIC";
					} else {
						this.m_vActiveSchema = vUserId;
					}
				} else {
					this.m_vActiveSchema = value;
				}

                // Surrounding double quotes are removed, so "SCOTT" in quotes is stored as SCOTT.
                // Quotes are removed only when they appear at both ends.
                if (m_vActiveSchema.StartsWith("\"") &&
                    m_vActiveSchema.EndsWith("\""))
                {
                    char[] toTrim = { '"' };
                    m_vActiveSchema = m_vActiveSchema.Trim(toTrim);
                }
			}
		}
		
		protected OracleScDbVersion m_vDbVersion = null;
		public OracleScDbVersion DbVersion {
			get {
				if (m_vDbVersion == null) {
					// Created on first use from ServerVersion, which needs an open connection.
					this.m_vDbVersion = new OracleScDbVersion(this.m_vConnection.ServerVersion);
				}
				
				return this.m_vDbVersion;
			}
		}

		public OracleScDbPopulationProcessingContext(System.Data.Common.DbConnection conn, string activeSchema) {
			this.m_vConnection = conn;
			this.m_vDbProvider = Management.Omo.DbProvider.GetInstance(conn);
			// Uses the property setter so an empty schema is resolved from the connection;
			// m_vConnection and m_vDbProvider must be set first.
			ActiveSchema = activeSchema;
		}
	}
	
	/// <summary>
	/// Exception thrown to indicate that the user cancelled a requested operation.
	/// </summary>
	internal class UserCancelProcessingException : System.ApplicationException {
		public UserCancelProcessingException() : base() {
		}
	}
}

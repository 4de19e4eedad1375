/*
 * Adapts Visual Studio's data command interface to an ADO.NET connection. Parameter derivation
 * builds a provider command, maps the requested command type, asks the provider helper to fill in
 * the parameters and wraps each one. Execution, schema derivation and preparation go straight to
 * the base class. The connection is taken from the site's provider object in the connecting
 * constructor, or looked up lazily through the connection support service. The provider helper is
 * in turn created lazily from that connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;

using OLE = Microsoft.VisualStudio.OLE.Interop;

using Oracle.Management.Omo;

using DbCommand = System.Data.Common.DbCommand;
using CommandType = System.Data.CommandType;


namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderCommand : DataCommand
    {
        #region Data Members

        private System.Data.Common.DbConnection m_vOracleConnection;
        private DbProvider m_vDbProvider;
        #endregion

        #region METHODS
        #region PUBLIC
        #region CONSTRUCTION
        public OracleProviderCommand() { }

        public OracleProviderCommand(IVsDataConnection connection)
            : base(connection)
        {
            // The provider object is locked while it is read. The unlock sits in finally so the
            // lock is released even if the fetch throws.
            try
            {
                m_vOracleConnection = Site.GetLockedProviderObject() as System.Data.Common.DbConnection;
            }
            finally
            {
                Site.UnlockProviderObject();
            }
        }

        #endregion

        #region Command Interface
        // Override CreateParameter as required
        public override IVsDataParameter CreateParameter()
        {
            return new OracleProviderParameter();
        }

        /// <summary>
        /// Returns one wrapper per parameter the provider derives, so the result is an empty array
        /// when none are found.
        /// </summary>
        public override IVsDataParameter[] DeriveParameters(string command, DataCommandType commandType, int commandTimeout)
        {
            OracleProviderParameter[] lParameters = null;
            CommandType lType = CommandType.Text;
            DbCommand lCmd = this.DbProvider.CreateDbProviderCommand(command,this.Connection);

            // Example: Function and Procedure both become StoredProcedure. Prepared calls Prepare
            // on the command before its type and timeout are set, and leaves the type as Text.
            switch (commandType)
            {
                case DataCommandType.Text:
                    lType = CommandType.Text;
                    break;
                case DataCommandType.StoredProcedure:
                case DataCommandType.Function:
                case DataCommandType.Procedure:
                    lType = CommandType.StoredProcedure;
                    break;
                case DataCommandType.TableDirect:
                    lType = CommandType.TableDirect;
                    break;
                case DataCommandType.Prepared:
                    lCmd.Prepare();
                    break;
                default:
                    lType = CommandType.Text;
                    break;
                
            }
            lCmd.CommandType = lType;
            lCmd.CommandTimeout = commandTimeout;
            // Parameters appear on lCmd only after this call, so the array below is sized from the
            // count it produces.
            this.DbProvider.DeriveParameters(lCmd);
            lParameters = new OracleProviderParameter[lCmd.Parameters.Count];
            for (int i = 0; i < lCmd.Parameters.Count; i++)
            {
                lParameters[i] = new OracleProviderParameter(lCmd.Connection,lCmd.Parameters[i],DbProvider);                
            }
            return lParameters;
        }

        /// <summary>
        /// This override and the ones after it pass every argument to the base implementation
        /// unchanged.
        /// </summary>
        public override IVsDataReader DeriveSchema(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
        {
            return base.DeriveSchema(command, commandType, parameters, commandTimeout);
        }

        public override IVsDataReader Execute(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
        {
            return base.Execute(command, commandType, parameters, commandTimeout);
        }

        public override int ExecuteWithoutResults(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
        {
            return base.ExecuteWithoutResults(command, commandType, parameters, commandTimeout);
        }


        public override string Prepare(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
        {
            return base.Prepare(command, commandType, parameters, commandTimeout);
        }

        #endregion

        #endregion
        #endregion

        #region Properties
        public DbConnection Connection
        {
            get
            {
                // Used when no connection was stored, such as after the parameterless constructor.
                // The result is cached in the field, so the service is looked up only until it
                // yields a non-null connection.
                if((m_vOracleConnection == null) && (Site != null))
                {
                    OracleProviderConnectionSupport lConnectionSupport = ((IServiceProvider)Site).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                    m_vOracleConnection = lConnectionSupport.OracleConnection;
                }
                return m_vOracleConnection;
            }
        }
        public DbProvider DbProvider
        {
            get
            {
                // Reading this property also resolves Connection. The helper stays bound to
                // whichever connection was current at the first call.
                if (m_vDbProvider == null)
                {
                    m_vDbProvider = DbProvider.GetInstance(this.Connection);
                }
                return m_vDbProvider;
            }
        }
        #endregion
    }
}

/*
 * Declares a warehouse module that implements IModule through a Run method taking task data, a
 * connection string and an obscure flag.
 */
using ManagedServiceIntegrator.Framework.Interfaces;
using ManagedServiceIntegrator.Framework.Messages;
using System.Data.SqlClient;
using System.Transactions;


namespace ManagedServiceIntegrator.EnterpriseDataWarehouse
{
    public class EnterpriseDataWarehouse : IModule
    {
        public void Run(TaskData taskData, string connString, bool obscure)
        {

        }
    }
}

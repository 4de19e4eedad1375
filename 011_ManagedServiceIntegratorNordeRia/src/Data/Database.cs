/*
 * Holds one NoteRepository built from the given connection string, so callers reach note inserts
 * through a single object.
 */
using ManagedServiceIntegrator.NordeRia.Data.Repositories;
using System.Data.SqlClient;

namespace ManagedServiceIntegrator.NordeRia.Data
{
    internal class Database
    {
        public NoteRepository Notes { get; }

        public Database(string connectionString)
        {
            Notes = new NoteRepository(connectionString);
        }
    }
}

using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	public partial class Connection
	{
		private PluggableDBCollection m_pluggableDBs;
		private string m_containerName;

		private const string CONTAINERSQL = @"SELECT  SYS_CONTEXT('USERENV', 'CON_NAME') AS CON_NAME,
        (SELECT CDB FROM V$DATABASE) AS CDB
FROM    DUAL";

		/// <summary>
		/// The container the session is in (CDB$ROOT, a PDB name), or empty for a database that
		/// is not a container database. Read once.
		/// </summary>
		private string ContainerName
		{
			get
			{
				if (m_containerName == null)
				{
					OracleDataReader reader = null;
					try
					{
						reader = Utils.Execute(this, CONTAINERSQL, null);
						m_containerName = (reader.Read() && (reader["CDB"] as string) == "YES") ? (reader["CON_NAME"] as string) : String.Empty;
					}
					catch (OracleException ex)
					{
						throw new OmoException(ex);
					}
					finally
					{
						if (reader != null)
							reader.Dispose();
					}
				}
				return m_containerName;
			}
		}

		/// <summary>
		/// True when the session is in the root of a container database.
		/// </summary>
		public bool IsContainerDB
		{
			get { return ContainerName == "CDB$ROOT"; }
		}

		/// <summary>
		/// True when the session is in a pluggable database.
		/// </summary>
		public bool IsPluggableDB
		{
			get { return ContainerName.Length != 0 && ContainerName != "CDB$ROOT"; }
		}

		/// <summary>
		/// The name of the pluggable database the session is in, or empty.
		/// </summary>
		public string PluggableDBName
		{
			get { return IsPluggableDB ? ContainerName : String.Empty; }
		}

		/// <summary>
		/// The data files of the seed (PDB$SEED), the model of new pluggable databases.
		/// </summary>
		public PluggableDBDataFile[] SeedPDBDataFiles
		{
			get
			{
				PluggableDB seed = new PluggableDB(this, true);
				seed.m_name = "PDB$SEED";
				return seed.DataFiles;
			}
		}

		/// <summary>
		/// The DbProvider of the driver connection.
		/// </summary>
		public DbProvider DbProvider
		{
			get { return DbProvider.GetInstance(m_Connection); }
		}

		/// <summary>
		/// The pluggable databases of the container database. filter, when given, is a condition
		/// on the PDB query (V$PDBS, alias P). The collection is read once and again on refresh.
		/// </summary>
		public PluggableDBCollection GetPluggableDBs(bool bRefresh, string filter)
		{
			if (m_pluggableDBs != null && !bRefresh)
				return m_pluggableDBs;

			PluggableDBCollection pdbs = new PluggableDBCollection(m_preserveCase);
			string sql = PluggableDB.PDBSQL.Replace("\"<WHERECLAUSE>\"",
				String.IsNullOrEmpty(filter) ? String.Empty : "\nWHERE   (" + filter + ")");
			OracleDataReader reader = null;
			try
			{
				reader = Utils.Execute(this, sql, null);
				while (reader.Read())
				{
					PluggableDB pdb = new PluggableDB(this, true);
					pdb.FillPluggableDBData(reader);
					pdbs.Add(pdb);
				}
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if (reader != null)
					reader.Dispose();
			}
			m_pluggableDBs = pdbs;
			return pdbs;
		}

		/// <summary>
		/// The pluggable database of the given name, or null.
		/// </summary>
		public PluggableDB GetPluggableDB(string name)
		{
			return GetPluggableDBs(false, null)[OmoObject.AddQuotes(name)];
		}
	}
}

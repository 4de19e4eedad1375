using System;
using System.Collections;
using System.Text;

using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Generates the physical attributes and STORAGE clause of a table or queue table from its
	/// StorageClause. Values that are null or negative (the "not set" value of StorageClause) are
	/// left out, so the database defaults apply.
	/// </summary>
	internal class StorageClauseSQLGenerator : OmoSQLGenerator
	{
		internal StorageClauseSQLGenerator() : base()
		{
		}

		/// <summary>
		/// Returns one string with the clause text for CREATE (or no string when nothing is set).
		/// iotType selects the attributes: IOT leaves out PCTUSED, IOTOverflow reads the overflow
		/// segment's attributes.
		/// </summary>
		internal ArrayList GetCreateSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName, IndexOrganizedTableType iotType)
		{
			ArrayList sqls = new ArrayList();
			StorageClause curr = GetStorageClause(obj, iotType);
			if (curr == null)
				return sqls;

			StringBuilder sb = new StringBuilder();
			AppendNumber(sb, "PCTFREE", curr.m_percentFree, null);
			if (iotType != IndexOrganizedTableType.IOT)
				AppendNumber(sb, "PCTUSED", curr.m_percentUsed, null);
			AppendNumber(sb, "INITRANS", curr.m_initialTransactions, null);
			AppendNumber(sb, "MAXTRANS", curr.m_maxTransactions, null);

			StringBuilder storage = new StringBuilder();
			PhysicalAttributesClause phys = curr.m_physicalAttrs;
			if (phys != null)
			{
				AppendSize(storage, "INITIAL", phys.InitialExtent, phys.InitialExtentUnit);
				AppendSize(storage, "NEXT", phys.NextExtent, phys.NextExtentUnit);
				AppendStorageNumber(storage, "MINEXTENTS", phys.MinimumExtents, null);
				if (phys.UnlimitedMaximumExtents)
					storage.Append(" MAXEXTENTS UNLIMITED");
				else
					AppendStorageNumber(storage, "MAXEXTENTS", phys.MaximumExtents, null);
				AppendStorageNumber(storage, "PCTINCREASE", phys.PercentIncrease, null);
			}
			AppendStorageNumber(storage, "FREELISTS", curr.m_freeLists, null);
			AppendStorageNumber(storage, "FREELIST GROUPS", curr.m_freeListGroups, null);
			if (curr.m_bufferPool != BufferPool.Default)
				storage.Append(" BUFFER_POOL ").Append(GetBufferPool(curr.m_bufferPool));
			if (storage.Length > 0)
				sb.Append(Environment.NewLine).Append("  STORAGE (").Append(storage.ToString().Trim()).Append(")");

			if (phys != null && !phys.DefaultLogging)
				sb.Append(Environment.NewLine).Append("  ").Append(phys.Logging ? "LOGGING" : "NOLOGGING");

			if (sb.Length > 0)
				sqls.Add(sb.ToString());
			return sqls;
		}

		/// <summary>
		/// Returns one string with the attributes of a table that changed from the database copy
		/// (m_dbAttributes), for ALTER TABLE; INITIAL and MINEXTENTS cannot be altered and are left out.
		/// </summary>
		internal ArrayList GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			ArrayList sqls = new ArrayList();
			TableBase tbl = obj as TableBase;
			if (tbl == null || tbl.m_dbAttributes == null)
				return sqls;
			StorageClause curr = GetStorageClause(obj, IndexOrganizedTableType.None);
			StorageClause db = tbl.m_dbAttributes;

			StringBuilder sb = new StringBuilder();
			AppendNumber(sb, "PCTFREE", curr.m_percentFree, db.m_percentFree);
			if (tbl.IOTType != IndexOrganizedTableType.IOT)
				AppendNumber(sb, "PCTUSED", curr.m_percentUsed, db.m_percentUsed);
			AppendNumber(sb, "INITRANS", curr.m_initialTransactions, db.m_initialTransactions);
			AppendNumber(sb, "MAXTRANS", curr.m_maxTransactions, db.m_maxTransactions);

			StringBuilder storage = new StringBuilder();
			PhysicalAttributesClause phys = curr.m_physicalAttrs;
			PhysicalAttributesClause dbPhys = db.m_physicalAttrs;
			if (phys != null && dbPhys != null)
			{
				if (phys.NextExtent != dbPhys.NextExtent || phys.NextExtentUnit != dbPhys.NextExtentUnit)
					AppendSize(storage, "NEXT", phys.NextExtent, phys.NextExtentUnit);
				if (phys.UnlimitedMaximumExtents && !dbPhys.UnlimitedMaximumExtents)
					storage.Append(" MAXEXTENTS UNLIMITED");
				else if (!phys.UnlimitedMaximumExtents)
					AppendStorageNumber(storage, "MAXEXTENTS", phys.MaximumExtents, dbPhys.MaximumExtents);
				AppendStorageNumber(storage, "PCTINCREASE", phys.PercentIncrease, dbPhys.PercentIncrease);
			}
			AppendStorageNumber(storage, "FREELISTS", curr.m_freeLists, db.m_freeLists);
			if (curr.m_bufferPool != db.m_bufferPool)
				storage.Append(" BUFFER_POOL ").Append(GetBufferPool(curr.m_bufferPool));
			if (storage.Length > 0)
				sb.Append(Environment.NewLine).Append("  STORAGE (").Append(storage.ToString().Trim()).Append(")");

			if (phys != null && dbPhys != null && !phys.DefaultLogging && phys.Logging != dbPhys.Logging)
				sb.Append(Environment.NewLine).Append("  ").Append(phys.Logging ? "LOGGING" : "NOLOGGING");

			if (sb.Length > 0)
				sqls.Add(sb.ToString());
			return sqls;
		}

		/// <summary>
		/// The current attributes of a table (the overflow segment's for IOTOverflow) or queue table.
		/// </summary>
		private static StorageClause GetStorageClause(OmoObject obj, IndexOrganizedTableType iotType)
		{
			if (obj is QueueTable)
				return ((QueueTable)obj).StorageClause;

			TableBase tbl = obj as TableBase;
			if (tbl == null)
				return null;
			if (iotType == IndexOrganizedTableType.IOTOverflow)
				return tbl.OverflowTabAttributes;

			StorageClause curr = new StorageClause();
			curr.m_percentFree = tbl.PercentFree;
			curr.m_percentUsed = tbl.PercentUsed;
			curr.m_initialTransactions = tbl.InitialTransactions;
			curr.m_maxTransactions = tbl.MaxTransactions;
			curr.m_freeLists = tbl.FreeLists;
			curr.m_freeListGroups = tbl.FreeListGroups;
			curr.m_bufferPool = tbl.BufferPool;
			curr.m_physicalAttrs = tbl.PhysicalAttributes;
			return curr;
		}

		private static bool IsSet(OracleDecimal value)
		{
			return !value.IsNull && value.Value >= 0;
		}

		// Appends "  NAME value" on a new line when the value is set (and differs from dbValue, if given).
		private static void AppendNumber(StringBuilder sb, string keyword, OracleDecimal value, object dbValue)
		{
			if (!IsSet(value) || (dbValue != null && ((OracleDecimal)dbValue).Equals(value)))
				return;
			sb.Append(Environment.NewLine).Append("  ").Append(keyword).Append(" ").Append(value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		private static void AppendStorageNumber(StringBuilder sb, string keyword, OracleDecimal value, object dbValue)
		{
			if (!IsSet(value) || (dbValue != null && ((OracleDecimal)dbValue).Equals(value)))
				return;
			sb.Append(" ").Append(keyword).Append(" ").Append(value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		private static void AppendSize(StringBuilder sb, string keyword, OracleDecimal value, MemoryUnit unit)
		{
			if (!IsSet(value))
				return;
			sb.Append(" ").Append(keyword).Append(" ").Append(value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (unit == MemoryUnit.KiloBytes)
				sb.Append("K");
			else if (unit == MemoryUnit.MegaBytes)
				sb.Append("M");
		}

		private static string GetBufferPool(BufferPool pool)
		{
			switch (pool)
			{
				case BufferPool.Keep:
					return "KEEP";
				case BufferPool.Recycle:
					return "RECYCLE";
				default:
					return "DEFAULT";
			}
		}
	}
}

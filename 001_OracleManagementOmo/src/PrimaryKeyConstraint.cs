/*
 * Represents a primary key constraint on a table or view, adding settings for the owner and name
 * of its backing index and for keeping that index. Both index setters need a database newer than
 * Ora8i, otherwise they throw. They take effect only while the constraint is not in the database
 * or is disabled, and in any other state the assignment is silently ignored. Clone and Copy reuse
 * the base CopyData.
 */
using System.Data;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Summary description for PrimaryKeyConstraint.
	/// </summary>
	public class PrimaryKeyConstraint : ConstraintBase
	{
		public PrimaryKeyConstraint(TableViewBase table)
			: base(table, Oracle.Management.Omo.TypeOfDatabaseObject.PrimaryKeyConstraint)
		{
			this.m_type = ConstraintType.PrimaryKey;
		}

		/// <summary>
		/// Represents Owner of the index created to back the PrimaryKey Constraint
		/// </summary>
		public string UsingIndexOwner
		{
			get{return this.m_currAttributes.m_indexOwner;}
			set
			{
				// Older versions throw. On newer versions the nested check ignores the value when
				// the constraint exists and is enabled.
				if (this.m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					if ((this.m_state == ObjectState.NotInDatabase)||(!this.m_currAttributes.m_isEnabled))
					{
						// SaveDBAttributes is called with Modified before the current attributes
						// are overwritten.
						this.SaveDBAttributes(InternalObjectState.Modified);
						// Null is stored as an empty string. Any other value is formatted by
						// DBFormattedString using the connection's PreserveCase setting.
						if (value == null)
						{
							this.m_currAttributes.m_indexOwner = string.Empty;
						}
						else
						{
							this.m_currAttributes.m_indexOwner = Utils.DBFormattedString(value, this.m_conn.PreserveCase);
						}
					}
				}
				else
				{
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
				}
			}
		}

		/// <summary>
		/// Represents name of index created to back the PrimaryKey Constraint
		/// </summary>
		public string UsingIndex
		{
			get{return this.m_currAttributes.m_indexName;}
			set
			{
				if (this.m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					if ((this.m_state == ObjectState.NotInDatabase)||(!this.m_currAttributes.m_isEnabled))
					{
						this.SaveDBAttributes(InternalObjectState.Modified);
						if (value == null)
						{
							this.m_currAttributes.m_indexName = string.Empty;

						}
						else
						{
							this.m_currAttributes.m_indexName = Utils.DBFormattedString(value, this.m_conn.PreserveCase);

						}
					}
				}
				else
				{
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
				}
			}
		}

		public bool KeepIndex
		{
			get{return this.InternalKeepIndex;}
			set{this.InternalKeepIndex = value;}
		}

		internal override void ReInitialize()
		{
			base.ReInitialize();
		}

		internal override ConstraintBase Clone()
        {
            // The clone gets the same parent table or view and then takes this constraint's data
            // through CopyData.
            PrimaryKeyConstraint result = new PrimaryKeyConstraint((this.m_parent as TableViewBase));
            result.CopyData(this);
            return result;
        }

        internal override void Copy(ConstraintBase src)
        {
            this.CopyData(src);
        }

	}
}

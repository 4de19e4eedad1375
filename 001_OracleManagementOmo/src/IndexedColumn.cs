using System;
using Oracle.DataAccess.Client;
namespace Oracle.Management.Omo
{
	/// <summary>
	/// Class IndexedColumn. This class represents a column of an index.
	/// </summary>
	public class IndexedColumn : OmoObject
	{
		#region Member variables
		internal bool m_ascending = true;
		internal int m_ordinal;
		internal string m_key;
		#endregion
        #region properties
        /// <summary>
        ///  Name of the column on which the index is built. This property 
        ///  returns an empty string when the index is not built on a column. 
        ///  This property's value is read-only when the object is in the 
        /// database; it can be set only when the object is not in the database.
        /// </summary>
        /// <value>
        ///  Name of the column on which the index is built. This property 
        ///  returns an empty string when the index is not built on a column. 
        ///  This property's value is read-only when the object is in the 
        /// database; it can be set only when the object is not in the database.
        /// </value>
        public override string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                // A null name is stored as an empty string, so the getter never returns null and
                // DBFormattedString never sees null.
                if (value == null)
                {
                    m_name = String.Empty;
                    return;
                }

                // The name is formatted according to the connection's PreserveCase setting before
                // it is stored.
                m_name = DBFormattedString(value, m_conn.PreserveCase);
            }
        }
        internal string m_expression = string.Empty;
        #endregion
        #region Constructors/Destructor

		/// <summary>
		/// Constructor for a IndexedColumn object.
		/// </summary>
		/// <param name="index">The parent(Index) object the new IndexedColumn 
        /// object is associated with.</param>
		/// <exception cref="System.ArgumentNullException">If the parameter 
        /// which is supposed to be a valid Index object, is null.</exception>
		public IndexedColumn(Index index) : base(TypeOfDatabaseObject.IndexedColumn)
		{
			if(index == null)
				throw new ArgumentNullException();

			m_parent = index;
			m_conn = m_parent.m_conn;
			m_schema = m_parent.m_schema;
			m_ownerSchema = m_parent.m_ownerSchema;
			// The key is the tick count at construction, as text. Clone copies it, so a clone
			// keeps the key of its source.
			m_key = Environment.TickCount.ToString();
		}


        #endregion
        #region methods inherited from OmoObject
		/// <summary>
		/// This method has no effect on an IndexedColumn object.
		/// </summary>
		public override void Initialize()
		{ 
		}

		/// <summary>
		/// This method has no effect, as IndexedColumn object is automatically 
        /// refreshed, when accessed.
		/// </summary>
		protected override void DoRefresh() 
        { 
        }
        #endregion
        #region public properties
		/// <summary>
        /// Boolean flag indicating if the index column is in the ascending 
        /// order.If set to false, this indicates that the index column is in 
        /// the descending order. The default value for this property is true.
		/// </summary>
        /// <value>Boolean flag indicating if the index column is in the ascending 
        /// order.If set to false, this indicates that the index column is in 
        /// the descending order. The default value for this property is true.</value>
		public bool Ascending
		{
			get
			{
				return m_ascending;
			}
			set
			{
				// Like Name and Expression, the sort order is fixed once the column is in the
				// database.
				if(m_state == ObjectState.InDatabase)
					throw new InvalidOperationException();
				m_ascending = value;
			}
		}

		/// <summary>
        /// Expression of the index column on which the index is built, when 
        /// the index is function-based. Returns an empty string when the index
        /// is not built on an expression. This property's value is read-only 
        /// when the object is in the database; it can be set only when the 
        /// object is not in the database.
		/// </summary>
        /// <value>Expression of the index column on which the index is built, when 
        /// the index is function-based. Returns an empty string when the index
        /// is not built on an expression. This property's value is read-only 
        /// when the object is in the database; it can be set only when the 
        /// object is not in the database.</value>
		public string Expression
		{
			get
			{
				return m_expression;
			}
			set
			{
				if(m_state == ObjectState.InDatabase)
					throw new InvalidOperationException();

				if(value == null)
					m_expression = String.Empty;
				else
					m_expression = value;
				// A non-empty expression clears the column name, because the column is then built
				// on the expression. Setting null or empty leaves the name as it was.
				if(m_expression.Length != 0)
					m_name = String.Empty;
			}
		}

		/// <summary>
		/// The position of the index column in the index. This property's 
        /// value is read-only and the column ordinals are auto-assigned when 
        /// the columns are added to the index using the AddColumn method of 
        /// the class Index.
		/// </summary>
        /// <value>The position of the index column in the index. This property's 
        /// value is read-only and the column ordinals are auto-assigned when 
        /// the columns are added to the index using the AddColumn method of 
        /// the class Index.</value>
		public int Ordinal
		{
			get
			{
				return m_ordinal;
			}
		}
		#endregion
        #region internal methods
		/// <summary>
		/// The clone goes through the constructor, so it takes connection and schemas from the same
		/// parent index. Only the five fields below are copied over.
		/// </summary>
		internal IndexedColumn Clone()
		{
            IndexedColumn clonedObj = new IndexedColumn(m_parent as Index);
			clonedObj.m_ascending = m_ascending;
			clonedObj.m_name = m_name;
			clonedObj.m_expression = m_expression;
			clonedObj.m_ordinal = m_ordinal;
			clonedObj.m_key = m_key;
			return clonedObj;
		}

		override internal void ReInitialize()
		{
			base.ReInitialize();
		}
        #endregion
    }

}

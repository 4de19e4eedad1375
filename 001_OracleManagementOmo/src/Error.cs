namespace Oracle.Management.Omo
{
	/// <summary>
	/// Stores error list element.
	/// </summary>
	public class Error
	{
		#region private member variables
		
		/// <summary>
		/// All fields are fixed at construction. The class exposes no setters, and only Clone
		/// writes them afterwards.
		/// </summary>
		private decimal m_sequence;
		private decimal m_lineNumber;
		private decimal m_ColumnNumber;
		private string m_errorText;
		private ErrorType m_errorType;
		private string m_objectType;
		private decimal m_messageNumber;
		#endregion private/protected member variables

		#region constructors
		/// <summary>
		/// Default Constructor
		/// </summary>
		internal Error()
		{
			// The defaults are zero numbers, empty strings and ErrorType.Error, so no property
			// returns null after this constructor.
			m_sequence = 0;
			m_lineNumber = 0;
			m_ColumnNumber = 0;
			m_errorText = string.Empty;
			m_messageNumber = 0;
			m_errorType = ErrorType.Error;
			m_objectType = string.Empty;
		}

		/// <summary>
		/// Constructor that sets all values of the error
		/// </summary>
		internal Error(decimal sequence, decimal lineNo, decimal columnNo, string errorTxt, decimal messageNo, ErrorType errType, string objType)
		{
			// errorTxt and objType are stored as given. Unlike the default constructor, this one
			// can leave Message or ObjectType null.
			m_sequence =sequence;
			m_lineNumber = lineNo;
			m_ColumnNumber = columnNo;
			m_errorText = errorTxt;
			m_messageNumber = messageNo;
			m_errorType = errType;
			m_objectType = objType;
		}
        #endregion
        #region Properies
        /// <summary>
		/// Gets sequence of an error.
		/// </summary>
		public decimal Sequence
		{
			get
			{
				return m_sequence;
			}
		}
		
		/// <summary>
		/// Gets line number of an error.
		/// </summary>
		public decimal LineNumber
		{
			get
			{
				return m_lineNumber;
			}
		}

		/// <summary>
		/// Gets column number of an error.
		/// </summary>
		public decimal ColumnNumber
		{
			get
			{
				return m_ColumnNumber;
			}
		}

		/// <summary>
		/// Gets message text of an error.
		/// </summary>
		public string Message
		{
			get
			{
				return m_errorText;
			}
		}

		/// <summary>
		/// Gets message number of an error.
		/// </summary>
		public decimal MessageNumber
		{
			get
			{
				return m_messageNumber;
			}
		}

		/// <summary>
		/// Gets the type of the error.
		/// </summary>
		public ErrorType ErrorType
		{
			get
			{
				return m_errorType;
			}
		}

		/// <summary>
		/// Gets the type of the object from where error has occured.
		/// </summary>
		public string ObjectType
		{
			get
			{
				return m_objectType;
			}
		}
		#endregion

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>Returns a new Error object.</returns>
		internal object Clone()
		{
			// Every field is a value type or an immutable string, so copying them field by field
			// gives a fully independent object.
			Error copy = new Error();
			copy.m_sequence = m_sequence;
			copy.m_lineNumber = m_lineNumber;
			copy.m_ColumnNumber = m_ColumnNumber;
			copy.m_errorText = m_errorText;
			copy.m_errorType = m_errorType;
			copy.m_objectType = m_objectType;
			copy.m_messageNumber = m_messageNumber;
			return copy;
		}
	}
}

/*
 * Base for SQL generators. The create, alter and drop list methods return null unless a derived
 * generator overrides them. The constructor builds a five-slot DROP template from the shared DROP
 * keyword token and four clause tokens owned by this instance. ConstructDropSQL clears those
 * clauses, fills in the name, type and optional FORCE, and then renders the array. Because the
 * clause tokens are reused fields, each call overwrites the previous values. The static helpers
 * format lists for generated text.
 */
using System;
using System.Text;
using System.Data.Common;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Generic base class for generating SQLs of all statement types for 
	/// schema object types. Derived generator classes override the 
	/// virtual methods for their object types.
	/// </summary>
	public abstract partial class OmoSQLGenerator
	{
		/// <summary>
		/// Template for generating DROP statement
		/// Format		"<DROP> <OBJECT_TYPE> <BODY>
		///					<OWNER>.<NAME> <FORCE>"
		/// </summary>

		
		// String tokens for dropping the schema object
		private StringTemps[] m_dropStatement;
		/// <summary>
		/// These tokens are referenced from m_dropStatement, so setting their Value changes the
		/// rendered statement without rebuilding the array.
		/// </summary>
		private StringTemps m_objectTypeClause = new StringTemps();
		private StringTemps m_bodyClause       = new StringTemps();
		private StringTemps m_objectNameForDropClause = new StringTemps();
		private StringTemps m_forceClause             = new StringTemps();
		protected SQLGrammarKeywordTokens m_keywordTokens;

		internal OmoSQLGenerator()
		{
			// The keyword tokens are fetched once per generator and reused by derived generators
			// through this protected field.
			m_keywordTokens = SQLGrammarKeywordTokens.GetInstance();

			// Initializing the drop statement...
			m_dropStatement = new StringTemps[5];
			// The slot order fixes the word order of the statement: DROP, object type, body,
			// qualified name, FORCE.
			m_dropStatement[0] = m_keywordTokens.DROP;
			m_dropStatement[1] = m_objectTypeClause;
			m_dropStatement[2] = m_bodyClause;
			m_dropStatement[3] = m_objectNameForDropClause;
			m_dropStatement[4] = m_forceClause;
		}

		/// <summary>
		/// A null return means this generator produces no statements for the object unless a
		/// derived class overrides the method.
		/// </summary>
		internal virtual ArrayList GetCreateSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			return null;
		}

		internal virtual ArrayList GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			return null;
		}

		internal virtual ArrayList GetDropSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			return null;
		}

		#region protected methods
		
        protected String ConstructDropSQL(SchemaObjectType pObjectType, bool bCheckAttrs, OmoObject obj, bool appendSchemaName, bool dropByForce)
		{
			// The reset is required because the tokens keep the values from the previous call.
			// FORCE is set only conditionally below, so without the reset an earlier FORCE would
			// leak into a later drop.
			InitDropStatement();

			m_objectNameForDropClause.Value = Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName, obj.InternalName, bCheckAttrs, appendSchemaName);

			String strDropType = String.Empty;
			// Only these nine object types are accepted, and any other type throws an internal
			// error.
			switch(pObjectType)
			{
				case SchemaObjectType.StoredProcedure:
				case SchemaObjectType.Function:
				case SchemaObjectType.Package:
				case SchemaObjectType.PackageBody:
				case SchemaObjectType.Sequence:
				case SchemaObjectType.Trigger:
				case SchemaObjectType.ObjectType:
				case SchemaObjectType.ObjectTypeBody:
				case SchemaObjectType.CollectionType:
					strDropType = Utils.GetSchemaObjectType(pObjectType);
					break;
				default:
					throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
			}

			m_objectTypeClause.Value	= strDropType;
			m_bodyClause.Value			= String.Empty;
			

            // FORCE applies only to ObjectType and CollectionType.
            if (dropByForce)
            {
                // For the other seven accepted types, dropByForce is ignored and the FORCE slot
                // stays empty.
                if (pObjectType == SchemaObjectType.CollectionType || pObjectType == SchemaObjectType.ObjectType)
                {
                    m_forceClause.Value = "FORCE";
                }
            }

            return StringTemps.GetStringStmtFromArray(m_dropStatement);
        }
	
		private void InitDropStatement()
		{
			m_objectTypeClause.Value     = String.Empty;
			m_bodyClause.Value           = String.Empty;
			m_objectNameForDropClause.Value    = String.Empty;
			m_forceClause.Value          = String.Empty;
		}
		
		#endregion protected methods.

		#region CommonHelperMethods.

		/// <summary>
		/// Joins the values, not the keys, in the SortedList's key order with ", ". For example,
		/// {1:"A", 2:"B"} gives "A, B", and a null or empty list gives "".
		/// </summary>
		internal static string  listElements(SortedList elements)
		{
			if(elements==null)
				return "";
			StringBuilder sb = new StringBuilder();
		
			// This flag puts the separator before every element except the first.
			bool first = true;

			foreach(DictionaryEntry de in elements)
			{
				StringBuilder currentElementString = new StringBuilder();
				currentElementString.Append(de.Value);
				if(first)
					first=false;
				else
					sb.Append(", ");
				sb.Append(currentElementString.ToString());
			}

			return sb.ToString();

		}

		/// <summary>
		/// Each parameter goes on its own line indented by two tabs. For example, ["a NUMBER", "b
		/// DATE"] gives "\t\ta NUMBER,\n\t\tb DATE", and an empty list gives two tabs. A null list
		/// throws in the foreach, as does a non-string element.
		/// </summary>
		internal static String GetParameters(ArrayList paramList)
        {
			StringBuilder strParameers = new StringBuilder(String.Empty,200);
			strParameers.Append("\t").Append("\t");
			bool first = true;
			foreach(String param in paramList)
			{
				if (!first)
					strParameers.Append(",").Append("\n").Append("\t").Append("\t");
				else
					first=false;
				strParameers.Append(param);
			}
			return strParameers.ToString();
        }
		#endregion
	}
}

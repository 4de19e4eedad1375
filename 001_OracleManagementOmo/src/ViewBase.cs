using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Text.RegularExpressions;
namespace Oracle.Management.Omo
{
	using Oracle.DataAccess.Client;
	using Oracle.DataAccess.Types;

	/// <summary>
	/// ViewBase is a virtual class representing a database view and is inherited by 
	/// all the View classes such as XMLView, RelationalView and ObjectView.
	/// </summary>
	public abstract class ViewBase : TableViewBase
	{
		/// <summary>
		/// String containing the select statement of the view
		/// </summary>
		protected string m_text = String.Empty;

		/// <summary>
		/// The length of the View text
		/// </summary>
		protected decimal m_textLength;

		/// <summary>
		/// True, if the view is read only, false otherwise.
		/// </summary>
		internal bool m_readOnly;

		/// <summary>
		/// True, if the view verifies checkoption, false otherwise.
		/// </summary>
		internal bool m_withCheckOption;

		/// <summary>
		/// Exposes the choices stored by the last Create, CreateOrReplace or SQL generation call.
		/// </summary>
		internal bool ViewForceCreate
		{
			get
			{
				return m_viewForceCreate;
			}
		}

		internal bool ViewCreateOrReplace
		{
			get
			{
				return m_viewCreateOrReplace;
			}
		}

		/// <summary>
		/// it is used to indicate whether the basic information for an object is read from
		/// database or the information is set to false.
		/// </summary>
		protected bool m_readCommonInfo = true;

		private bool m_viewForceCreate = false;
		private bool m_viewCreateOrReplace = false;

		private ErrorCollection m_errorCollection = null;
		private bool m_gotWarnings = false;

		/// <summary>
		/// The command object which would be used for executing the create
		/// queries. We make use of a command object that is already
		/// fetched (as a friend access) in the Schema class to
		/// ensure that the warning call back functions works
		/// in the same session. The warning call back function is
		/// registered on the oracle connection and can only
		/// work on one command object at a time.
		/// </summary>
		private OracleCommand m_commandForCompile = null;

		/// <summary>
		/// The view creation date
		/// </summary>
		protected OracleDate m_createDateTime;

		/// <summary>
		/// The view modified date
		/// </summary>
		protected OracleDate m_modifiedDateTime;

		/// <summary>
		/// Indicates whether status information is valid or invalid
		/// </summary>
		protected Status m_status = Status.Invalid;

		/// <summary>
		/// Indicates whether the view text and OID text have been fetched
		/// </summary>
		protected bool m_viewTextAndOIDTextFetched = false;

		/// <summary>
		/// Constructor initializes the column collection and sets the available privileges and type for the view.
		/// </summary>
		/// <param name="schema">Indicates the schema where the constraint belongs to.</param>
		/// <param name="pdatabaseObjectType">The database object type.</param>
		internal ViewBase(Schema schema, TypeOfDatabaseObject pdatabaseObjectType)
			: base(schema, SchemaObjectType.View, pdatabaseObjectType)
		{
			// Columns come only from the data dictionary. FillViewColumnData lifts this
			// restriction briefly to add entries.
			this.m_columns.ReadOnly = true;

			#region Addition of available privileges
			//Add available privileges for the this object.
			this.m_availablePrivilegeList8i.Add("DELETE");
			this.m_availablePrivilegeList8i.Add("INSERT");
			this.m_availablePrivilegeList8i.Add("SELECT");
			this.m_availablePrivilegeList8i.Add("UPDATE");

			//For 9i,10g, and 11g
			this.m_availablePrivilegeList9iTo11g.Add("DELETE");
			// DEBUG, FLASHBACK, REFERENCES and UNDER are offered only from 9i to 11g.
			this.m_availablePrivilegeList9iTo11g.Add("DEBUG");
			this.m_availablePrivilegeList9iTo11g.Add("FLASHBACK");
			this.m_availablePrivilegeList9iTo11g.Add("INSERT");
			this.m_availablePrivilegeList9iTo11g.Add("REFERENCES");
			this.m_availablePrivilegeList9iTo11g.Add("SELECT");
			this.m_availablePrivilegeList9iTo11g.Add("UNDER");
			this.m_availablePrivilegeList9iTo11g.Add("UPDATE");
			#endregion

			/* by default, set the status to invalid */
			this.m_status = Status.Invalid;
			this.m_typeOfObject = SchemaObjectType.View;
		}

		/// <summary>
		/// The view text.
		/// </summary>
		public string Text
		{
			get
			{
				// The text is fetched lazily on first read. For a view not in the database or not
				// initialized, the fetch does nothing and the stored text is returned.
				if (!this.m_viewTextAndOIDTextFetched)
				{
					FetchAndReadTheOIDAndViewText();
				}

				return this.m_text;
			}
			set
			{
				// A view that exists in the database must be initialized before its text can
				// change. A view not yet created can always be edited.
				if (this.m_state == ObjectState.InDatabase && this.m_isInitialized == false)
				{
					throw new System.InvalidOperationException();
				}

				if (value == null || value.Length == 0)
				{
					throw new System.ArgumentException();
				}

				// Parsing also sets ReadOnly and CheckOption from a trailing WITH clause. The text
				// is then stored without that clause, which lives on only in the flags.
				string strViewText = ParseTextAndSetFlags(value);
				this.m_text = strViewText;

				return;
			}
		}

		/// <summary>
		/// Length of the view text
		/// </summary>
		public decimal TextLength
		{
			get
			{
				if (!this.m_viewTextAndOIDTextFetched)
				{
					FetchAndReadTheOIDAndViewText();
				}
				return this.m_textLength;
			}
		}

		/// <summary>
		/// Indicates whether the view has the Read only clause
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return this.m_readOnly;
			}
			set
			{
                if (this.m_isInitialized == false && this.m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}
				this.m_readOnly = value;
				// ReadOnly and CheckOption are kept mutually exclusive. Setting one to true clears
				// the other, while setting one to false leaves the other unchanged.
				if (this.m_readOnly == true)
				{
					this.m_withCheckOption = false;
				}
			}
		}

		/// <summary>
		/// Indicates whether the view has the check option clause
		/// </summary>
		public bool CheckOption
		{
			get
			{
				return this.m_withCheckOption;
			}
			set
			{
                if (this.m_isInitialized == false && this.m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}
				this.m_withCheckOption = value;
				if (this.m_withCheckOption == true)
				{
					this.m_readOnly = false;
				}
			}
		}

		/// <summary>
		/// The errors reported by the last create or compile of the view, or null if there were none.
		/// </summary>
		public ErrorCollection Errors
		{
			get
			{
				if (this.m_state == ObjectState.NotInDatabase)
				{
					throw new System.InvalidOperationException();
				}

				// While the last create or compile produced warnings, errors are re-read from the
				// dictionary on every call. The cached field is cleared before returning, so it
				// holds nothing between calls.
				if (this.m_gotWarnings)
				{
					this.m_errorCollection = SrcTypeHelper.FetchErrors(m_conn, m_name, SchemaObjectType.View, m_ownerSchema, false);
					ErrorCollection errors = this.m_errorCollection;
					this.m_errorCollection = null;
					return errors;
				}

				return null;
			}
		}

		/// <summary>
		/// Compile the view.
		/// </summary>
		/// <param name="appendSchemaName">Append the schema name in the SQLs.</param>
		/// <returns>True if the view is created, else false.</returns>
		public bool Compile(bool appendSchemaName)
		{
			// Requires the view to be in the database and initialized, and its parent schema to be
			// initialized as well.
			if (this.m_state != ObjectState.InDatabase || this.m_isInitialized == false)
			{
				throw new System.InvalidOperationException();
			}

			if (m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[] { m_parent.InternalName });
			}

			try
			{
				ArrayList typeAndNames = null;
				string qry = GetCompileSQL(true, out typeAndNames, appendSchemaName);

				/* Re-initialize the warnings handler*/
				this.m_gotWarnings = false;
				if (this.m_errorCollection != null)
				{
					this.m_errorCollection.Clear();
				}

				if (qry != null && qry.Length != 0)
				{
					this.InitAndGetOracleCommand.CommandText = qry;
					Utils.ExecuteNonQuery(this.InitAndGetOracleCommand);
					if (!this.m_gotWarnings)
					{
						// Only the first entry of typeAndNames is used, and element states are
						// updated only when no warning arrived.
						ArrayList currTypeAndName = typeAndNames[0] as ArrayList;
						this.SetElementStates(currTypeAndName);
					}
				}

				/* Now check if the warning call back function informed
				 * about any warnings.
				 */
				if (this.m_gotWarnings)
				{
					// Warnings are reported by returning false rather than by throwing. Only
					// OracleException is converted to OmoException.
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
		}

		/// <summary>
		/// Creates a view. Here the force option indicates whether the view that is 
		/// already not compiled can be created or not.
		/// </summary>
		/// <param name="forceOption">forceOption governs whether the object is to be created if it already exists 
		/// but is not compiled (force = true) or not created (force = false).</param>
		/// <param name="appendSchemaName">Append the schema name in the SQLs.</param>
		/// <returns>Returns true, if the view is created, false otherwise.</returns>
		public bool Create(bool forceOption, bool appendSchemaName)
		{
			return Create(forceOption, false, appendSchemaName);
		}

		private bool Create(bool forceOption, bool createOrReplace, bool appendSchemaName)
		{
            // A plain create requires a view that is not yet in the database. Create or replace
            // also accepts an existing view, provided it has been initialized.
            if (!createOrReplace)
            {
                if (this.m_state == ObjectState.InDatabase)
                {
                    throw new System.InvalidOperationException();
                }
            }
            else
            {
                if (this.m_state == ObjectState.InDatabase && this.m_isInitialized == false)
                {
                    throw new System.InvalidOperationException();
                }
            }

			if (this.m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[] { m_parent.InternalName });
			}

			// The two clauses cannot be combined, so this pairing is rejected before any SQL is
			// generated.
			if (this.m_withCheckOption && this.m_readOnly)
			{
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
			}

			try
			{
				// The force and replace choices are stored on the view before it is handed to the
				// SQL generator. They stay set until ReInitialize clears them.
				this.m_viewForceCreate = forceOption;
				this.m_viewCreateOrReplace = createOrReplace;

				ArrayList typeAndNames = null;
				ArrayList qryCreate =
					m_tableSQLGenerator.GetCreateSQLs(this, out typeAndNames, true, appendSchemaName);

				int index = -1;
				/* Re-initialize the warnings handler*/
				this.m_gotWarnings = false;
				if (this.m_errorCollection != null)
				{
					this.m_errorCollection.Clear();
				}

				/* Execute all the queries to create the objects on the database */
				foreach (object creationCurrentItem in qryCreate)
				{
					// The index advances for every entry, including empty statements that are not
					// executed. This keeps typeAndNames aligned with qryCreate, and element states
					// are set for every entry.
					index++;
					string qry = creationCurrentItem as string;
					if (qry != null && qry.Length != 0)
					{
						this.InitAndGetOracleCommand.CommandText = qry;

						Utils.ExecuteNonQuery(this.InitAndGetOracleCommand);
					}

					ArrayList currTypeAndName = typeAndNames[index] as ArrayList;
					this.SetElementStates(currTypeAndName);
				}

				// This length is that of the stored text, which excludes any WITH clause removed
				// by parsing. After a fetch, TextLength holds the dictionary's TEXT_LENGTH
				// instead.
				this.m_textLength = this.m_text.Length;

				if (!this.m_gotWarnings)
				{
					this.m_status = Status.Valid;
				}
				else
				{
					this.m_status = Status.Invalid;
				}

				/* Now check if the warning call back function informed
				 * about any warnings.
				 */
				if (this.m_gotWarnings)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
		}

        /// <summary>
        /// Same as Create Option, except that no ALTER statements are considered in this case
        /// </summary>
        /// <param name="force">Same as start of the create function</param>
        /// <param name="appendSchemaName">Append the schema name in the SQLs.</param>
        /// <returns>An array of string containing the SQL statements to create the view.</returns>
		public ArrayList GetCreateSQLs(bool force, bool appendSchemaName)
        {
            return GetCreateOrReplaceSQLs(false, force, appendSchemaName);
        }

        /// <summary>
        /// Does the same thing as the create option, except that instead of a CREATE keyword,
        /// a CREATE OR REPLACE is used, and the entire table definition is recreated and forced
        /// from scratch while replacing the existing one.
        /// </summary>
        /// <param name="force">Same as start of the create function</param>
        /// <param name="appendSchemaName">Append the schema name in the SQLs.</param>.
        /// <returns>An array of string containing the SQL statements to create the view.</returns>
		public ArrayList GetCreateOrReplaceSQLs(bool force, bool appendSchemaName)
        {
            return GetCreateOrReplaceSQLs(true, force, appendSchemaName);
        }

        private ArrayList GetCreateOrReplaceSQLs(bool createOrReplace,bool force, bool appendSchemaName)
        {
            // Unlike Create, generating SQL does not require the view to be absent from the
            // database.
            if (this.m_state == ObjectState.InDatabase && this.m_isInitialized == false)
            {
                throw new System.InvalidOperationException();
            }

            // These public generators also store the force and replace choices on the view, just
            // as Create does. They pass false where Create passes true, and they execute nothing.
            this.m_viewForceCreate = force;
            this.m_viewCreateOrReplace = createOrReplace;

            ArrayList typeAndNames = null;
            return m_tableSQLGenerator.GetCreateSQLs(this, out typeAndNames, false, appendSchemaName);
        }


        /// <summary>
        /// Refreshes the supertype definition by dropping and recreating the supertype at
        /// the database side.  The recreation is done as CREATE OR REPLACE 
        /// </summary>
        /// <param name="forceOption">forceOption is same as that used in Create Method.</param>
        /// <param name="appendSchemaName">Append the schema name in the SQLs.</param>.
        /// <returns>boolean value indicating success or failure of creation of the view.</returns>
        public bool CreateOrReplace(bool forceOption, bool appendSchemaName)
        {
            return Create(forceOption, true, appendSchemaName);
        }

        /// <summary>
        /// Returns the compile sql.
        /// </summary>
        /// <param name="appendSchemaName">Append the schema name in the SQLs.</param>
        /// <returns></returns>
        public string GetCompileSQL(bool appendSchemaName)
        {
            ArrayList paramlist = null;
            // Passes false where Compile passes true.
            return GetCompileSQL(false, out paramlist, appendSchemaName);
        }

        private string GetCompileSQL(bool checkRequired, out ArrayList typeAndNames, bool appendSchemaName)
        {
            return m_tableSQLGenerator.GetCompileSQL(this, out typeAndNames, checkRequired, appendSchemaName);
        }

		/// <summary>
		/// OptionParsing (compares the text String and takes out the READ ONLY and Check Option and set the type.
		/// </summary>
		/// <param name="strText"> The input text.</param>
		/// <returns>It returns the text after taking out the WITH READ ONLY or WITH CHECK OPTION text </returns>
		internal string ParseTextAndSetFlags(string strText)
		{
			string returnVal = null;
			// Runs of whitespace, including tabs and line breaks, are collapsed to one space
			// before splitting. The trailing keywords are therefore compared as single tokens
			// whatever layout the stored text has.
			string pattern = @"(?<char>\s+)";
			Regex regex = new Regex(pattern);
			string strToMatch = " ";
			Regex spassregex = new Regex(strToMatch);
			string textOriginal = strText.ToUpper();
			string textUpper = strText.Trim().ToUpper();
			textUpper = regex.Replace(textUpper, " ");
			string[] arrVal = spassregex.Split(textUpper);
			int iLength = arrVal.Length;
            // The last five tokens are taken from the end, and an empty string stands in when the
            // text is shorter, so short texts never index outside the array. For "SELECT A FROM T
            // WITH CHECK OPTION CONSTRAINT C1" the tokens are, from the end, C1, CONSTRAINT,
            // OPTION, CHECK and WITH.
            string textElement1 = iLength > 0 ? arrVal[iLength - 1].Trim() : "";
            string textElement2 = iLength > 1 ? arrVal[iLength - 2].Trim() : "";
            string textElement3 = iLength > 2 ? arrVal[iLength - 3].Trim() : "";
            string textElement4 = iLength > 3 ? arrVal[iLength - 4].Trim() : "";
            string textElement5 = iLength > 4 ? arrVal[iLength - 5].Trim() : ""; 

			int lastIndexWITHClause;
			// Only three trailing forms are recognised: WITH READ ONLY, WITH CHECK OPTION
			// CONSTRAINT name, and WITH CHECK OPTION. For any other ending the two flags keep
			// their previous values and only the trimmed text is returned.
			if (textElement3.Equals("WITH") && textElement2.Equals("READ") && textElement1.Equals("ONLY"))
			{
				this.m_readOnly = true;
				this.m_withCheckOption = false;
				// The cut position is found in the upper-cased copy but applied to the caller's
				// text, so the result keeps its original case. For "select a from t with read
				// only" the last WITH starts at index 16 and the result is "select a from t".
				lastIndexWITHClause = textOriginal.LastIndexOf("WITH");

				if (lastIndexWITHClause != -1)
				{
					returnVal = strText.Substring(0, lastIndexWITHClause);
				}
			}
			else if (textElement5.Equals("WITH") && textElement4.Equals("CHECK") && textElement3.Equals("OPTION") && textElement2.Equals("CONSTRAINT"))
			{
				this.m_readOnly = false;
				this.m_withCheckOption = true;
				// The constraint name is cut off first, so a name that contains WITH cannot be
				// taken as the start of the clause. The last WITH before the name then marks where
				// the clause begins. For "... WITH CHECK OPTION CONSTRAINT C1", the text is cut
				// before C1 and then before WITH.
				lastIndexWITHClause = textOriginal.LastIndexOf(textElement1);
				textOriginal = textOriginal.Substring(0, lastIndexWITHClause);

				lastIndexWITHClause = textOriginal.LastIndexOf("WITH");

				if (lastIndexWITHClause != -1)
				{
					returnVal = strText.Substring(0, lastIndexWITHClause);
				}
			}
			else if (textElement3.Equals("WITH") && textElement2.Equals("CHECK") && textElement1.Equals("OPTION"))
			{
				this.m_readOnly = false;
				this.m_withCheckOption = true;
				lastIndexWITHClause = textOriginal.LastIndexOf("WITH");

				if (lastIndexWITHClause != -1)
				{
					returnVal = strText.Substring(0, lastIndexWITHClause);
				}
			}
			else
			{
				returnVal = strText.Trim();
			}
			// Every branch returns trimmed text. An empty input reaches the last branch and comes
			// back as an empty string.
			returnVal = returnVal.Trim();

			return returnVal;
		}

		internal void PopulateViewOptions(OracleDataReader reader)
		{
			object objOfTypeconstraintType = reader["VCONSTRAINTTYPE"];
			if (!(objOfTypeconstraintType is DBNull))
			{
				string vconstrainttype = objOfTypeconstraintType as string;
				// V marks a check option constraint and O a read-only one. Rows for any other
				// constraint type return without touching the flags, so they cannot undo a V or O
				// row read earlier.
				if (vconstrainttype == "V")
				{
					this.m_withCheckOption = true;
					this.m_readOnly = false;
					return;
				}
				else if (vconstrainttype == "O")
				{
					this.m_readOnly = true;
					this.m_withCheckOption = false;
					return;
				}
			}
			else
			{
				// A null constraint type clears both flags.
				this.m_readOnly = false;
				this.m_withCheckOption = false;
			}
		}

		internal override void ReInitialize()
		{
			base.ReInitialize();

			// Force and replace choices from an earlier create do not survive reinitialization.
			m_viewForceCreate = false;
			m_viewCreateOrReplace = false;
		}

		/// <summary>
		/// The warning handler function for processing the warning during a
		/// compile.
		/// </summary>
		/// <param name="src">The source of the message.</param>
		/// <param name="args">The message</param>
		private void WarningHandler(object src, OracleInfoMessageEventArgs args)
		{
			// The handler is attached to the shared connection, so it counts a message only when
			// the message's source is the connection of this view's compile command.
			if (this.m_commandForCompile != null && src != null && src.Equals(this.m_commandForCompile.Connection))
			{
				/* this gets set when any dependent compilation leads to
				 * an error event. */
				this.m_gotWarnings = true;
			}
		}

		/// <summary>
		/// Initializes the command object with the connection and command type with the command type as text. Returns OracleCommand.
		/// </summary>
		/// <exclude/>
		private OracleCommand InitAndGetOracleCommand
		{
			get
			{
				// The command is created once per view, and the handler is subscribed only at that
				// moment, so repeated compiles add no further subscriptions.
				if (this.m_commandForCompile == null)
				{
					this.m_commandForCompile = new OracleCommand();
					this.m_commandForCompile.Connection = m_conn.GetConnection();
					this.m_commandForCompile.CommandType = CommandType.Text;
					/* register for the information messages */
					this.m_commandForCompile.Connection.InfoMessage +=
						new OracleInfoMessageEventHandler(this.WarningHandler);
				}

				return this.m_commandForCompile;
			}
		}

		internal void CopyViewData(ViewBase src, bool cloneConstituents)
		{
			CopyTableViewData(src, cloneConstituents);

			// m_commandForCompile is not copied, so a copy creates its own command and handler on
			// its first create or compile.
			m_text = src.m_text;
			m_textLength = src.m_textLength;
			m_readOnly = src.m_readOnly;
			m_withCheckOption = src.m_withCheckOption;
			m_readCommonInfo = src.m_readCommonInfo;
			m_viewForceCreate = src.m_viewForceCreate;
			m_viewCreateOrReplace = src.m_viewCreateOrReplace;
			m_viewTextAndOIDTextFetched = src.m_viewTextAndOIDTextFetched;
			// The errors are copied into this view's own collection, so clearing one collection
			// does not affect the other. The Error objects themselves are shared.
			if (src.m_errorCollection != null)
			{
				if (m_errorCollection == null)
				{
					m_errorCollection = new ErrorCollection();
				}
				else
				{
					m_errorCollection.Clear();
				}

				foreach (Error error in src.m_errorCollection)
				{
					m_errorCollection.Add(error);
				}
			}
			else
			{
				m_errorCollection = null;
			}

			m_gotWarnings = src.m_gotWarnings;
			m_createDateTime = src.m_createDateTime;
			m_modifiedDateTime = src.m_modifiedDateTime;
		}

		/// <summary>
		/// ObjectDeletedFromDB sees if the object has been deleted from the database.
		/// </summary>
		protected bool ObjectDeletedFromDB(ArrayList paramlist)
		{
			const string queryMaster =
			  "SELECT VIEW_NAME FROM ALL_VIEWS \r\n" +
			  "      WHERE OWNER = :OWNERSCHEMA AND VIEW_NAME = :NAME";
			// paramlist must carry the OWNERSCHEMA and NAME bindings. The method returns true when
			// no row is found.
			OracleDataReader reader = Utils.Execute(m_conn, queryMaster, paramlist, true, false, null);
			if (reader.Read())
			{
				reader.Dispose();
				return false;
			}
			reader.Dispose();
			return true;
		}

		/// <summary>
		/// Fetches all the properties of the database objects in one network roundtrip.
		/// </summary>
		/// <param name="views">Hashtable of ALTERABLEONLY objects</param>
		/// <param name="con">Connection</param>
		/// <param name="useSchema">true if schema is to be used for fetching the database structure</param>
		/// <returns>true if there were any errors while fetching the properties.</returns>
		internal static bool BatchInitialize(Hashtable views, Connection con, bool useSchema)
		{
			return BatchUpdateAll(views, con, false, useSchema);
		}

		/// <summary>
		/// Refreshes all the properties of the database objects in one network roundtrip.
		/// </summary>
		/// <param name="views">Hashtable of ALTERABLEONLY objects</param>
		/// <param name="con">Connection</param>
		/// <param name="useSchema">true if schema is to be used for fetching the database structure</param>
		/// <returns>true if there were any errors while fetching the properties.</returns>
		internal static bool BatchRefresh(Hashtable views, Connection con, bool useSchema)
		{
			return BatchUpdateAll(views, con, true, useSchema);
		}

		internal virtual void FillXmlViewSpecificProperties(OracleDataReader reader)
		{
		}

		/// <summary>
		/// Fetches or refreshes the column and view properties of the given views in batch.
		/// <param name="views"></param>
		/// <param name="con"></param>
		/// <param name="refresh"></param>
		/// <param name="useSchema"></param>
		/// </summary>
		private static bool BatchUpdateAll(Hashtable views, Connection con, bool refresh, bool useSchema)
		{
			try
			{
				// Segregate all the views in to object, xml and relational.
				Hashtable relationalViews = new Hashtable(10);
				Hashtable objectViews = new Hashtable(10);
				Hashtable xmlViews = new Hashtable(10);
				foreach (DictionaryEntry de in views)
				{
					ViewBase view = de.Value as ViewBase;
					switch (view.Type)
					{
						case Type.RelationalType: relationalViews[de.Key] = de.Value;
							break;
						case Type.ObjectType: objectViews[de.Key] = de.Value;
							break;
						case Type.XMLType: xmlViews[de.Key] = de.Value;
							break;
					}

					// On initialize every fetched flag is cleared first. Refresh leaves the flags
					// as they are.
					if (!refresh)
					{
						/* Invariant: Object properties fetch is a 2 stage process.
						 * At the first time, checklist is the core, which is done in 2 stages here
						 * again. By invariant, all other flags are false. But on the 
						 * second stage, might be true for the flags that are already fetched. So
						 * take care of that. */
						view.MarkChildObjectsAsNotFetched(true);
					}
				} //foreach

				/* Initialize the new hashtables depending on the type of the datatype of the 
				 * column of the table. */
				Hashtable attrsWithObjectTypeTypeView = new Hashtable(10);
                Hashtable attrsWithXmlTypeTypeView = new Hashtable(10);
                Hashtable viewColumnsHash = new Hashtable(10);
                Hashtable ssubstitutableAttrsView = new Hashtable(10);
                Hashtable xmlAttrsView = new Hashtable(10);

				string qryViewCols = String.Empty;
				ViewBase currView = null;
				OracleDataReader reader = null;
			
				// Parameter to bind the query variable to the value
				OracleParameter paramType = new OracleParameter("TYPE",
					OracleDbType.Varchar2,
					"VIEW", ParameterDirection.Input);

				if (refresh)
				{
					if (con.DBVersion > DatabaseVersion.Ora8i)
					{
						qryViewCols =
							"SELECT BATCH.OWNER ,\r\n" +
							"      BATCH.TABLE_NAME TABLE_NAME,\r\n" +
							"      BATCH.COLUMN_NAME AS TCCOLUMNNAME, \r\n" +
							"      BATCH.DATA_TYPE_MOD AS TCDATATYPEMOD, \r\n" +
							"      BATCH.DATA_TYPE AS TCDATATYPE, \r\n" +
							"      BATCH.DATA_TYPE_OWNER AS TCDATATYPEOWNER, \r\n" +
							"      BATCH.DATA_LENGTH AS TCDATALENGTH, \r\n" +
							"      BATCH.DATA_PRECISION AS TCDATAPRECISION, \r\n" +
							"      BATCH.DATA_SCALE AS TCDATASCALE, \r\n" +
							"      BATCH.NULLABLE AS TCISNULLABLE, \r\n" +
							"      BATCH.CHAR_USED AS TCCHARUSED, \r\n" +
							"      BATCH.CHAR_LENGTH AS TCCHARLENGTH, \r\n" +
							"      BATCH.COLUMN_ID AS TCCOLUMNID\r\n" +
							"      FROM ALL_TAB_COLUMNS BATCH, ALL_OBJECTS AO\r\n" +
							"      WHERE <WHERECLAUSE> \r\n" +
							"      AND BATCH.TABLE_NAME = AO.OBJECT_NAME\r\n" +
							"      AND BATCH.OWNER = AO.OWNER\r\n" +
							"      AND AO.OBJECT_TYPE = 'VIEW'\r\n" +
							"      ORDER BY BATCH.COLUMN_ID";
					}
					else
					{
						// Before 9i the character-length columns are selected as NULL, so the
						// reader sees the same column names on every version.
						qryViewCols =
							"SELECT BATCH.OWNER ,\r\n" +
							"      BATCH.TABLE_NAME TABLE_NAME,\r\n" +
							"      BATCH.COLUMN_NAME AS TCCOLUMNNAME, \r\n" +
							"      BATCH.DATA_TYPE_MOD AS TCDATATYPEMOD, \r\n" +
							"      BATCH.DATA_TYPE AS TCDATATYPE, \r\n" +
							"      BATCH.DATA_TYPE_OWNER AS TCDATATYPEOWNER, \r\n" +
							"      BATCH.DATA_LENGTH AS TCDATALENGTH, \r\n" +
							"      BATCH.DATA_PRECISION AS TCDATAPRECISION, \r\n" +
							"      BATCH.DATA_SCALE AS TCDATASCALE, \r\n" +
							"      BATCH.NULLABLE AS TCISNULLABLE, \r\n" +
							"      NULL AS TCCHARUSED, \r\n" +
							"      NULL AS TCCHARLENGTH, \r\n" +
							"      BATCH.COLUMN_ID AS TCCOLUMNID \r\n" +
							"      FROM ALL_TAB_COLUMNS BATCH, ALL_OBJECTS AO\r\n" +
							"      WHERE <WHERECLAUSE>\r\n" +
							"      AND BATCH.TABLE_NAME = AO.OBJECT_NAME\r\n" +
							"      AND BATCH.OWNER = AO.OWNER\r\n" +
							"      AND AO.OBJECT_TYPE = 'VIEW'\r\n" +
							"      ORDER BY BATCH.COLUMN_ID";
					}
				}
				else
				{
					if (con.DBVersion > DatabaseVersion.Ora8i)
					{
						qryViewCols =
							"SELECT BATCH.OWNER ,\r\n" +
							"      BATCH.TABLE_NAME TABLE_NAME,\r\n" +
							"      BATCH.COLUMN_NAME AS TCCOLUMNNAME, \r\n" +
							"      BATCH.DATA_TYPE_MOD AS TCDATATYPEMOD, \r\n" +
							"      BATCH.DATA_TYPE AS TCDATATYPE, \r\n" +
							"      BATCH.DATA_TYPE_OWNER AS TCDATATYPEOWNER, \r\n" +
							"      BATCH.DATA_LENGTH AS TCDATALENGTH, \r\n" +
							"      BATCH.DATA_PRECISION AS TCDATAPRECISION, \r\n" +
							"      BATCH.DATA_SCALE AS TCDATASCALE, \r\n" +
							"      BATCH.NULLABLE AS TCISNULLABLE, \r\n" +
							"      BATCH.CHAR_USED AS TCCHARUSED, \r\n" +
							"      BATCH.CHAR_LENGTH AS TCCHARLENGTH, \r\n" +
							"      BATCH.COLUMN_ID AS TCCOLUMNID\r\n" +
							"      FROM ALL_TAB_COLUMNS BATCH, ALL_OBJECTS AO\r\n" +
							"      WHERE <WHERECLAUSE> \r\n" +
							"      AND BATCH.TABLE_NAME = AO.OBJECT_NAME\r\n" +
							"      AND BATCH.OWNER = AO.OWNER\r\n" +
							"      AND AO.OBJECT_TYPE = 'VIEW'\r\n" +
							"      ORDER BY BATCH.COLUMN_ID";
					}
					else
					{
						qryViewCols =
							"SELECT BATCH.OWNER ,\r\n" +
							"      BATCH.TABLE_NAME TABLE_NAME,\r\n" +
							"      BATCH.COLUMN_NAME AS TCCOLUMNNAME, \r\n" +
							"      BATCH.DATA_TYPE_MOD AS TCDATATYPEMOD, \r\n" +
							"      BATCH.DATA_TYPE AS TCDATATYPE, \r\n" +
							"      BATCH.DATA_TYPE_OWNER AS TCDATATYPEOWNER, \r\n" +
							"      BATCH.DATA_LENGTH AS TCDATALENGTH, \r\n" +
							"      BATCH.DATA_PRECISION AS TCDATAPRECISION, \r\n" +
							"      BATCH.DATA_SCALE AS TCDATASCALE, \r\n" +
							"      BATCH.NULLABLE AS TCISNULLABLE, \r\n" +
							"      NULL AS TCCHARUSED, \r\n" +
							"      NULL AS TCCHARLENGTH, \r\n" +
							"      BATCH.COLUMN_ID AS TCCOLUMNID \r\n" +
							"      FROM ALL_TAB_COLUMNS BATCH, ALL_OBJECTS AO\r\n" +
							"      WHERE <WHERECLAUSE>\r\n" +
							"      AND BATCH.TABLE_NAME = AO.OBJECT_NAME\r\n" +
							"      AND BATCH.OWNER = AO.OWNER\r\n" +
							"      AND AO.OBJECT_TYPE = 'VIEW'\r\n" +
							"      ORDER BY BATCH.COLUMN_ID";
					}
				}

				/* Now execute the query and get the reader to operate with */
				ArrayList paramlist = new ArrayList();
				reader = TableViewBase.ConstructAndExecuteQryTableView(con, qryViewCols, "<WHERECLAUSE>",
					views, true, false, false, true, paramlist, useSchema);

				/* On the first round, pre-initialize everything */
				foreach (DictionaryEntry de in views)
				{
					currView = de.Value as ViewBase;

					// Every view and all its columns start out dropped and not in the database.
					// Only views that return at least one column row are set back to in the
					// database. Columns that are not returned stay dropped.
					currView.m_internalState = InternalObjectState.Dropped;
					currView.m_state = ObjectState.NotInDatabase;

					/* Assumption for init: Object properties fetch is a 2 stage process.
					 * Initialize will be only called for the Constraint list first and then others will
					 * be called at other times whenever the attributes of the classes are accessed**/
					if (refresh)
					{
						currView.PreRefresh();
					}
					else
					{
						currView.PreInitialize();
					}

					currView.m_columns.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
				} //foreach

				bool isThereAnyObjectTypeColumnT = false;
				bool isThereAnyXmlTypeColumnT = false;
				while (reader.Read())
				{
					TableViewBase table = FindTableOrView(reader, views, viewColumnsHash, false);

					if (table != null)
					{
						currView = table as ViewBase;

						// Owner and name are captured before filling, so the schema can re-key the
						// view if the read changed them.
						string oldOwnerSchemaName = currView.m_ownerSchema;
						string oldName = currView.m_name;

						currView.FillViewColumnData(reader, false, out isThereAnyObjectTypeColumnT,
							out isThereAnyXmlTypeColumnT);
						(currView.m_parent as Schema).NameOwnerChanged(currView, oldOwnerSchemaName, oldName, 
							SchemaObjectType.View);
						
						currView.m_state = ObjectState.InDatabase;
						currView.m_internalState = InternalObjectState.Database;

						if (isThereAnyObjectTypeColumnT)
						{
							attrsWithObjectTypeTypeView[(currView.OwnerSchemaName + "." + currView.Name)] =
								(currView.OwnerSchemaName + "." + currView.Name);
						}
						if (isThereAnyXmlTypeColumnT)
						{
							attrsWithXmlTypeTypeView[(currView.OwnerSchemaName + "." + currView.Name)] =
								(currView.OwnerSchemaName + "." + currView.Name);
						}
					} // if (currView != null)
				} // while (reader.Read())

				reader.Dispose();

				/* Retrieve all the superview tables and columns that are in scope */
				Hashtable superviews = new Hashtable(10);
				foreach (DictionaryEntry de in attrsWithObjectTypeTypeView)
				{
					superviews[de.Key] = de.Key;
				}

				foreach (DictionaryEntry de in objectViews)
				{
					superviews[de.Key] = de.Key;
				}

				// Object views are always looked up here, together with any view that has an
				// object-type column. ALL_OBJ_COLATTRS is queried only above 9.0.
				if (superviews.Count != 0 && con.DBVersion > DatabaseVersion.Ora9iR1)
				{
					qryViewCols =
						"SELECT BATCH.OWNER AS OWNER,\r\n" +
						"      BATCH.TABLE_NAME AS TABLE_NAME,\r\n" +
						"      BATCH.COLUMN_NAME AS TCCOLUMNNAME,\r\n" +
						"      TRIM(BATCH.SUBSTITUTABLE) AS TCSUBSTITUTABLE \r\n" +
						"      FROM ALL_OBJ_COLATTRS BATCH, ALL_OBJECTS AO\r\n" +
						"      WHERE <WHERECLAUSE>\r\n" +
						"      AND AO.OWNER = BATCH.OWNER\r\n" +
						"      AND AO.OBJECT_NAME = BATCH.TABLE_NAME\r\n" +
						"      AND AO.OBJECT_TYPE = :TYPE";

					paramlist = new ArrayList(20);
					paramlist.Add(paramType);
					reader = TableViewBase.ConstructAndExecuteQryTableView(con, qryViewCols, "<WHERECLAUSE>", superviews,
						false, false, false, true, paramlist, useSchema);

					while (reader.Read())
					{
						TableViewBase table = FindTableOrView(reader, views, ssubstitutableAttrsView,true);

						if (table != null)
						{
							currView = table as ViewBase;
							currView.FillObjectAndXmlTypePropertiesOfColumns(reader, true, false);
						}
					}

					reader.Dispose();
				}

				if (attrsWithXmlTypeTypeView.Count != 0)
				{
					// An XML-typed column on an 8 or earlier database is treated as an internal
					// error.
					if (con.DBVersion <= DatabaseVersion.Ora8i)
					{
						throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
					}
					qryViewCols =
						"SELECT BATCH.OWNER AS OWNER,\r\n" +
						"      BATCH.TABLE_NAME AS TABLE_NAME,\r\n" +
						"      BATCH.COLUMN_NAME AS TCCOLUMNNAME,\r\n" +
						"      BATCH.XMLSCHEMA AS TCCOLXMLSCHEMA, \r\n" +
						"      BATCH.SCHEMA_OWNER AS TCCOLSCHEMAOWNER, \r\n" +
						"      BATCH.ELEMENT_NAME AS TCCOLELEMENTNAME, \r\n" +
						"      BATCH.STORAGE_TYPE AS TCCOLSTORAGETYPE \r\n" +
						"      FROM ALL_XML_TAB_COLS BATCH, ALL_OBJECTS AO\r\n" +
						"      WHERE <WHERECLAUSE>\r\n" +
						"      AND AO.OWNER = BATCH.OWNER\r\n" +
						"      AND AO.OBJECT_NAME = BATCH.TABLE_NAME\r\n" +
						"      AND AO.OBJECT_TYPE = :TYPE";

					paramlist = new ArrayList(20);
					paramlist.Add(paramType);
					reader = TableViewBase.ConstructAndExecuteQryTableView(con, qryViewCols, "<WHERECLAUSE>", attrsWithXmlTypeTypeView,
						false, false, false, true, paramlist, useSchema);

					while (reader.Read())
					{
						TableViewBase table = FindTableOrView(reader, views, xmlAttrsView, true);

						if (table != null)
						{
							currView = table as ViewBase;
							currView.FillObjectAndXmlTypePropertiesOfColumns(reader, false, true);
						}
					}

					reader.Dispose();
				}

				if (attrsWithObjectTypeTypeView.Count > 0)
				{
					Hashtable objectTypES = new Hashtable(attrsWithObjectTypeTypeView.Count);

					foreach (DictionaryEntry key in attrsWithObjectTypeTypeView)
					{
						// Only entries whose key is also a key of views are passed to the extended
						// column fetch.
						object attributeWithUDT = views[key.Key];
						if (attributeWithUDT != null)
						{
							objectTypES.Add(key.Key, attributeWithUDT);
						}
					}

					if (objectTypES.Count > 0)
					{
						TableViewBase.ExtenedColumnPropertiesBatch(con, objectTypES, ssubstitutableAttrsView,
							false, true,
							useSchema);
					}
				}

				/* Post Processing after all queries are fetched */
				foreach (DictionaryEntry de in views)
				{
					(de.Value as ViewBase).m_fetchedInformation.Columns = true;
				}

				// Collections and the view text are fetched in batch only on refresh. On
				// initialize the text stays lazy, because MarkChildObjectsAsNotFetched cleared its
				// flag.
				if (refresh)
				{
					TableViewBase.RefreshCollections(views, con, false, useSchema);
					TableViewBase.FetchAndFillConstraintColumnsInBatch(views, con, useSchema,SchemaObjectType.View);
					TableViewBase.FetchAndFillReferencedColsForForeignKeyInBatch(views, con, useSchema,SchemaObjectType.View);
					ViewBase.FetchOIDAndViewTextInBatch(views, con, useSchema);
				}

				return PostBatchUpdate(con, views, refresh, false);
			} //Try
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			} //Catch
		}

		/// <summary>
		/// Fetches the basic properties specific to table view
		/// </summary>
		/// <param name="reader">reader containing the data to be fetched.</param>
		protected override void ReadSpecificBasicProperties(OracleDataReader reader)
		{
			/* Created date and the modified date */
			this.m_createDateTime = reader.GetOracleDate(reader.
				GetOrdinal("CREATED"));
			this.m_modifiedDateTime = reader.GetOracleDate(reader.
				GetOrdinal("LAST_DDL_TIME"));

			// Only the exact status VALID counts as valid. Any other value, or null, is treated as
			// invalid.
			object objOfTypeStatus = reader["STATUS"];
			if (!(objOfTypeStatus is DBNull))
			{
				string statusString = objOfTypeStatus as string;

				if (statusString == "VALID")
				{
					m_status = Status.Valid;
				}
				else
				{
					m_status = Status.Invalid;
				}
			}
			else
			{
				m_status = Status.Invalid;
			}
		}

		/// <summary> The view creation date and time </summary>
		public virtual System.DateTime CreateDateTime
		{
			get
			{
				// Dates exist only for a view read from the database. A new view or a null date
				// throws.
				if (this.m_state != ObjectState.InDatabase || this.m_createDateTime.IsNull)
				{
					throw new System.InvalidOperationException();
				}

				return this.m_createDateTime.Value;
			}
		}

		/// <summary> The view modified date and time </summary>
		public virtual System.DateTime ModifyDateTime
		{
			get
			{
				if (this.m_state != ObjectState.InDatabase || this.m_modifiedDateTime.IsNull)
				{
					throw new System.InvalidOperationException();
				}

				return this.m_modifiedDateTime.Value;
			}
		}

		/// <summary>
		/// Creation date time as read from the database (as the underlying oracle object).
		/// </summary>
		public string OracleCreateDateTime
		{
			get
			{
				if (this.m_state != ObjectState.InDatabase || this.m_createDateTime.IsNull)
				{
					throw new System.InvalidOperationException();
				}

				return this.m_createDateTime.ToString();
			}
		}

		/// <summary>
		/// Modified date time as read from the database (as the underlying oracle object).
		/// </summary>
		public string OracleModifyDateTime
		{
			get
			{
				if (this.m_state != ObjectState.InDatabase || this.m_modifiedDateTime.IsNull)
				{
					throw new System.InvalidOperationException();
				}

				return this.m_modifiedDateTime.ToString();
			}
		}

		/// <summary>The view status</summary>
		public Status Status
		{
			get
			{
				return this.m_status;
			}
		}


		/// <summary>
		/// Fetches all objects in the collection from the database.
		/// </summary>
		/// <exclude/>
		protected override void RefreshYourCollections(ArrayList paramlist, bool FetchAll)
		{
			// Fetch all collections together if all have already been fetched, or if a specific request for all was made.
			if (this.m_fetchedInformation.Constraints && this.m_fetchedInformation.Indexes && 
				this.m_fetchedInformation.Triggers || FetchAll)
			{
				// Because && binds tighter than ||, everything is refetched when constraints,
				// indexes and triggers were all fetched before, or when FetchAll is set. Otherwise
				// only the previously fetched collections are refetched.
				InstantiateCollections(RequiredCollection.All);
				this.GetCollectionsFromDB(RequiredCollection.All, paramlist);
			}
			else
			{
				if (this.m_fetchedInformation.Constraints)
				{
					InstantiateCollections(RequiredCollection.Constraint);
					this.GetCollectionsFromDB(RequiredCollection.Constraint, paramlist);
				}

				if (this.m_fetchedInformation.Indexes)
				{
					InstantiateCollections(RequiredCollection.Index);
					this.GetCollectionsFromDB(RequiredCollection.Index, paramlist);
				}

				if (this.m_fetchedInformation.Triggers)
				{
					InstantiateCollections(RequiredCollection.Trigger);
					this.GetCollectionsFromDB(RequiredCollection.Trigger, paramlist);
				}
			}

			/* Fetch the view text and OID text*/
			if (m_viewTextAndOIDTextFetched || FetchAll)
			{
				// The text is refetched only if it had been read before or FetchAll is set.
				FetchAndReadTheOIDAndViewText();
			}
		}

		/// <summary>
		/// Fills the column specific information for the view.
		/// </summary>
		protected void FillViewColumnData(OracleDataReader reader, bool refresh,
			out bool isThereAnyObjectTypeColumn,
			out bool isThereAnyXmlTypeColumn)
		{
			isThereAnyObjectTypeColumn = false;
			isThereAnyXmlTypeColumn = false;
			// Every column row carries the basic properties, so they are read only on the first
			// row of a view. The flag is cleared even when refresh is false, in which case nothing
			// is read.
			if (m_readCommonInfo)
			{
				m_readCommonInfo = false;
				if (refresh)
				{
					this.ReadBasicProperties(reader);
					FillAnySpecificViewInfo(reader);
				}
			}

			object objOfStringColArgName = reader["TCCOLUMNNAME"];
			string argName = objOfStringColArgName as string;
			Column col = m_columns["\"" + argName + "\""] as Column;
			string prevColName = String.Empty;
			string prevColOwner = String.Empty;
			if (col == null)
			{
				col = new Column(this);

				// set the internal name for this module to scan
				col.InternalName = argName;

				// The column collection is read-only (set in the constructor), so that restriction
				// is lifted only around the add.
				m_columns.BackupReadOnly();
				m_columns.Add(col);
				m_columns.RestoreReadOnly();
			}
			else
			{
				// The old name and owner are kept so the hash entry can be re-keyed if
				// FillColumnProperties changes them. A new column has no old key and is not
				// re-keyed.
				prevColName = col.m_name;
				prevColOwner = col.m_ownerSchema;
			}

			col.m_state = ObjectState.NotInDatabase;
			col.m_internalState = InternalObjectState.New;
			col.FillColumnProperties(reader);
			if (prevColName.Length != 0 && prevColOwner.Length != 0)
			{
				m_columns.ReplaceInHash(prevColOwner, prevColName, col);
			}

			// A column counts as object type or as XML type, never both. XML is recognised either
			// by XMLTYPE or by the type utilities.
			if (col.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
			{
				isThereAnyObjectTypeColumn = true;
			}
			else if (col.DataType.OracleType == DataBaseType.XMLTYPE ||
				m_conn.GetTypeUtilsInst().IsXML(col.DataType))
			{
				isThereAnyXmlTypeColumn = true;
			}

			col.m_state = ObjectState.InDatabase;
			col.m_internalState = InternalObjectState.Database;
		}

		protected virtual void FillAnySpecificViewInfo(OracleDataReader reader)
		{
		}

		/// <summary>
		/// Fetches the view text and the OID text
		/// </summary>
		protected virtual void FetchAndReadTheOIDAndViewText()
		{
			// Does nothing for a view that is not in the database or not initialized.
			if (this.m_state == ObjectState.InDatabase  && this.m_isInitialized  == true)
			{
				ArrayList paramlist = new ArrayList();
				paramlist.Add(new OracleParameter("NAME",
					OracleDbType.Varchar2,
					m_name, ParameterDirection.Input));
				paramlist.Add(new OracleParameter("OWNERSCHEMA",
					OracleDbType.Varchar2,
					m_ownerSchema, ParameterDirection.Input));
				OracleDataReader reader = null;
				try
				{
					const string queryMaster =
						"\r\n" +
						"SELECT VWE.OWNER ,\r\n" +
						"       VWE.VIEW_NAME TABLE_NAME,\r\n" +
						"       VWE.TEXT_LENGTH AS VIEWTEXTLENGTH, \r\n" +
						"       VWE.TEXT AS VIEWTEXT, \r\n" +
						"       VWE.OID_TEXT_LENGTH AS VIEWOIDTEXTLENGTH, \r\n" +
						"       VWE.OID_TEXT AS VIEWOIDTEXT\r\n" +
						"FROM   ALL_VIEWS VWE\r\n" +
						"WHERE  VWE.OWNER = :OWNERSCHEMA\r\n" +
						"       AND VWE.VIEW_NAME = :NAME";

					reader = Utils.Execute(m_conn, queryMaster, paramlist, true, false, null);

					while (reader.Read())
					{
						this.FillViewText(reader);
						this.FillOIDInfo(reader);
					}
				
					// The flag is set even when no row came back. Later reads then keep the
					// current text instead of querying again.
					this.m_viewTextAndOIDTextFetched = true;
				}
				finally
				{
					if (reader != null)
					{
						reader.Close();
					}
				}
			} //EXIST
		}

		internal void FillViewText(OracleDataReader reader)
		{
			object objViewTextLength = reader["VIEWTEXTLENGTH"];
			if (!(objViewTextLength is DBNull))
			{
				// The unboxing cast requires TEXT_LENGTH to arrive as a decimal. A null length is
				// stored as zero.
				this.m_textLength = (decimal) objViewTextLength;
			}
			else
			{
				/* Setting the length to Zero */
				this.m_textLength = new decimal(0);
			}

			object objViewText = reader["VIEWTEXT"];
			if (!(objViewText is DBNull))
			{
				// Parsing the dictionary text also sets both clause flags. The stored text
				// excludes the clause, while m_textLength keeps the dictionary length.
				this.m_text = this.ParseTextAndSetFlags(objViewText as string);
			}
			else
			{
				this.m_text = String.Empty;
			}
		}

		protected virtual void FillOIDInfo(OracleDataReader reader)
		{
		}

		protected override void FetchBasicPropertiesTableView()
		{
			OracleCommand cachedCommand = null;
			OracleDataReader currentReader = null;

			try
			{
				cachedCommand = new OracleCommand();
				cachedCommand.Connection = m_conn.GetConnection();
				cachedCommand.CommandType = CommandType.Text;

				string _query;
				if (m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					// The BASICINFO row and the CONSINFO rows come from one UNION ALL. Ordering by
					// INFOTYPE puts BASICINFO first, so existence and basic properties are handled
					// before any constraint row.
					_query =
						"SELECT  O.OBJECT_NAME TABLE_NAME,\r\n" +
						"        O.OWNER,\r\n" +
						"        O.CREATED,\r\n" +
						"        O.LAST_DDL_TIME,\r\n" +
						"        O.STATUS,\r\n" +
						"        VIEW_TYPE,\r\n" +
						"        VIEW_TYPE_OWNER, \r\n" +
						"        SUPERVIEW_NAME, \r\n" +
						"        NULL as vConstraintType,\r\n" +
						"        'BASICINFO' AS INFOTYPE\r\n" +
						"FROM    ALL_OBJECTS O, ALL_VIEWS SELTAB\r\n" +
						"WHERE   O.OWNER = :OWNERSCHEMA\r\n" +
						"AND     O.OBJECT_NAME = :NAME\r\n" +
						"AND     O.OBJECT_NAME = SELTAB.VIEW_NAME \r\n" +
						"AND     O.SUBOBJECT_NAME IS NULL \r\n" +
						"AND     O.OBJECT_TYPE = 'VIEW' \r\n" +
						"AND     SELTAB.OWNER = O.OWNER \r\n" +
						"UNION ALL\r\n" +
						"SELECT  SELTAB.VIEW_NAME,\r\n" +
						"        SELTAB.OWNER,\r\n" +
						"        NULL,\r\n" +
						"        NULL,\r\n" +
						"        NULL,\r\n" +
						"        NULL,\r\n" +
						"        NULL, \r\n" +
						"        NULL, \r\n" +
						"        CONSTRAINT_TYPE as vConstraintType,\r\n" +
						"        'CONSINFO' AS INFOTYPE\r\n" +
						"FROM    ALL_VIEWS SELTAB, ALL_CONSTRAINTS cons\r\n" +
						"WHERE   SELTAB.OWNER = :OWNERSCHEMA\r\n" +
						"AND     SELTAB.VIEW_NAME = :NAME\r\n" +
						"AND     SELTAB.OWNER = CONS.OWNER\r\n" +
						"AND     SELTAB.VIEW_NAME = CONS.TABLE_NAME\r\n" +
						"ORDER BY INFOTYPE";
				}
				else
				{
					// Before 9i no constraint rows are queried, so ReadOnly and CheckOption are
					// not read from the dictionary here.
					_query =
						"SELECT  O.OBJECT_NAME TABLE_NAME,\r\n" +
						"        O.OWNER,\r\n" +
						"        O.CREATED,\r\n" +
						"        O.LAST_DDL_TIME,\r\n" +
						"        O.STATUS,\r\n" +
						"        VIEW_TYPE,\r\n" +
						"        VIEW_TYPE_OWNER,\r\n" +
						"        'BASICINFO' AS INFOTYPE\r\n" +
						"FROM    ALL_OBJECTS O, ALL_VIEWS SELTAB \r\n" +
						"WHERE   SELTAB.OWNER = :OWNERSCHEMA\r\n" +
						"AND     SELTAB.VIEW_NAME = :NAME\r\n" +
						"AND     O.OBJECT_NAME = SELTAB.VIEW_NAME \r\n" +
						"AND     O.SUBOBJECT_NAME IS NULL \r\n" +
						"AND     O.OBJECT_TYPE = 'VIEW' \r\n" +
						"AND     SELTAB.OWNER = O.OWNER";
				}

				cachedCommand.CommandText = _query;

				ArrayList paramlist = new ArrayList();
				paramlist.Add(new OracleParameter("NAME",
					OracleDbType.Varchar2,
					m_name, ParameterDirection.Input));
				paramlist.Add(new OracleParameter("OWNERSCHEMA",
					OracleDbType.Varchar2,
					m_ownerSchema, ParameterDirection.Input));

				currentReader = Utils.Execute(m_conn, _query, paramlist, true, false, null);

				bool objectNotFound = true;
				while (currentReader.Read())
				{
					string infoType = currentReader["INFOTYPE"] as string;
					if (infoType == "BASICINFO")
					{
						objectNotFound = false;

						// The object is marked uninitialized while its properties are read, and
						// marked initialized only after the view type check. The breaks below
						// leave it uninitialized.
						this.SetObjectStateInitialized(false);

						object viewTypeStr = currentReader["VIEW_TYPE"];

						this.ReadBasicProperties(currentReader);

						// A null VIEW_TYPE means a view without an object type. If this instance
						// is an ObjectView or XMLView, the row does not match and the view is
						// treated as not found.
						if (viewTypeStr is DBNull)
						{
							if (this is ObjectView || this is XMLView)
							{
								objectNotFound = true;
								break;
							}
						}
						else
						{
							string viewType = viewTypeStr as string;
							// A non-XML view type means an object view, and a match for an XMLView
							// or RelationalView is treated as not found. The cast below is reached
							// only by instances that are neither of those two.
							if (!m_conn.GetTypeUtilsInst().IsXML(viewType))
							{
								if (this is XMLView || this is RelationalView)
								{
									objectNotFound = true;
									break;
								}
								bool isVersionGreaterThan80 = false;
								if (m_conn.DBVersion > DatabaseVersion.Ora8i)
								{
									isVersionGreaterThan80 = true;
								}
								(this as ObjectView).FillSuperViewAndViewTypeOwner(currentReader, isVersionGreaterThan80);
							}
						}

						this.SetObjectStateInitialized(true);
					}
					else
					{
						if (m_conn.DBVersion > DatabaseVersion.Ora8i)
						{
							this.PopulateViewOptions(currentReader as OracleDataReader);
						}
					}
				}

				currentReader.Close();
				currentReader.Dispose();
				currentReader = null;

				cachedCommand.Parameters.Clear();

				// A missing or mismatched row is handled as a deletion on the database side.
				if (objectNotFound == true)
				{
					this.HandleBackendObjectDeletion(true, false);
				}

				if (this is XMLView)
				{
					currentReader = Utils.Execute(m_conn,
						"SELECT XMLVIEW.XMLSCHEMA, \r\n" +
						"      XMLVIEW.SCHEMA_OWNER, \r\n" +
						"      XMLVIEW.ELEMENT_NAME\r\n" +
						"      FROM ALL_XML_VIEWS XMLVIEW \r\n" +
						"      WHERE XMLVIEW.VIEW_NAME = :NAME\r\n" +
						"      AND XMLVIEW.OWNER = :OWNERSCHEMA", paramlist, true, false, null);
					
					if (currentReader.Read())
					{
						FillXmlViewSpecificProperties(currentReader);
					}
					
					currentReader.Dispose();
					cachedCommand.Parameters.Clear();
				}
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if (currentReader != null)
				{
					currentReader.Close();
					currentReader.Dispose();
				}

				if (cachedCommand != null)
				{
					cachedCommand.Dispose();
				}
			}
		}

		internal static void FetchOIDAndViewTextInBatch(Hashtable hashViews, Connection conn, bool useSchemasOnly)
		{
			// An empty set returns at once without running a query.
			if (hashViews.Count <= 0)
				return;

			const string queryMaster =
				"\r\n" +
				"SELECT BATCH.OWNER ,\r\n" +
				"       BATCH.VIEW_NAME TABLE_NAME,\r\n" +
				"       BATCH.TEXT_LENGTH AS VIEWTEXTLENGTH, \r\n" +
				"       BATCH.TEXT AS VIEWTEXT, \r\n" +
				"       BATCH.OID_TEXT_LENGTH AS VIEWOIDTEXTLENGTH, \r\n" +
				"       BATCH.OID_TEXT AS VIEWOIDTEXT\r\n" +
				"FROM   ALL_VIEWS BATCH\r\n" +
				"WHERE  <WHERECLAUSE>";

			ArrayList paramlist = new ArrayList();
			
			/* Fetch the OID in batch mode */
			using (OracleDataReader reader = ConstructAndExecuteQryTableView(conn, queryMaster, 
				"<WHERECLAUSE>", hashViews,
				true, 
				false,
				false,
				false, paramlist, useSchemasOnly))
			{

				ViewBase vwb = null;
				Hashtable currentHashMaster = new Hashtable();
				while (reader.Read())
				{
					TableViewBase vw = FindTableOrView(reader,
						hashViews,
						currentHashMaster, false);

					if (vw != null)
					{
						vwb = vw as ViewBase;
						vwb.FillViewText(reader);
						vwb.FillOIDInfo(reader);
						// Only views that returned a row are marked fetched. The others keep lazy
						// loading.
						vwb.IsOIDAndViewTextFetched = true;
					}
				}
			}
		}

		internal bool IsOIDAndViewTextFetched
		{
			get
			{
				return m_viewTextAndOIDTextFetched;
			}
			set
			{
				m_viewTextAndOIDTextFetched = value;
			}
		}

		/// <summary>
		/// Marks all the child objects as not fetched.
		/// </summary>
		protected internal override void MarkChildObjectsAsNotFetched(bool fromConnection)
		{
			base.MarkChildObjectsAsNotFetched(fromConnection);
			// Clearing this flag makes the next Text or TextLength read query the view text again.
			this.m_viewTextAndOIDTextFetched = false;
		}
	}
}

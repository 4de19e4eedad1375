/*
 * Builds one shared set of SQL keyword, operator and punctuation tokens, each wrapped in a
 * StringTemps, for code that assembles DDL, ALTER SESSION and compile clauses. The private
 * constructor fills every field once, and GetInstance hands out that single object, so all callers
 * read the same token objects. Most tokens keep the default padding. Punctuation and layout tokens
 * turn AddSpaceBefore off so they attach directly to the text before them.
 */
namespace Oracle.Management.Omo
{	
	public class SQLGrammarKeywordTokens
	{
		/// <summary>
		/// Null until the first GetInstance call, then holds the only instance this class creates.
		/// </summary>
		private static SQLGrammarKeywordTokens m_SQLGrammarKeywordTokens;

		/// <summary>
		/// The token fields are public and writable, so a change made through one caller, such as
		/// to AddSpaceBefore, is seen by every other user of the shared instance.
		/// </summary>
		public StringTemps CREATE;
		public StringTemps TYPE;
		public StringTemps ALTER;
		public StringTemps UNDER;
		public StringTemps IS;
		public StringTemps BEGIN;
		public StringTemps ENDWITHSEMICOLON;
		public StringTemps BODY;
		public StringTemps DROP;
		public StringTemps COMPILE;
		public StringTemps AS;
		public StringTemps OF;
		public StringTemps LIMIT;
		public StringTemps ELEMENT;
		public StringTemps MODIFY;
		public StringTemps RETURN;
		public StringTemps FUNCTION;
		public StringTemps MAP;
		public StringTemps ORDER;
		public StringTemps PROCEDURE;
		public StringTemps TRIGGER;
		public StringTemps DECLARE;
		public StringTemps BEGINBLOCKCOMMENT;
		public StringTemps NULLWITHSEMICOLON;
		public StringTemps END;
		public StringTemps SEMICOLON;
		
		public StringTemps SEQUENCE;
		public StringTemps INDEX;
		public StringTemps ON;
		public StringTemps OPENBRACKET;
		public StringTemps CLOSEBRACKET;
		public StringTemps TABLESPACE;
		public StringTemps CONSTRAINT;
		public StringTemps CHECK;
		public StringTemps PRIMARYKEY;
		public StringTemps UNIQUE;
		public StringTemps FOREIGNEKEY;
		public StringTemps REFERENCES;
		public StringTemps SCOPEFOR;
		public StringTemps REF;
		public StringTemps WITHROWID;
		public StringTemps USINGINDEX;
		public StringTemps ADD;
		public StringTemps DEFERABLE;
		public StringTemps TO;
		public StringTemps INITIALLY;
		public StringTemps DEFERRED;
		public StringTemps IMMEDIATE;
		public StringTemps VIEW;
		public StringTemps XMLSCHEMA;
		public StringTemps WITHOBJECTIDENTIFIER;
		public StringTemps WITHCHECKOPTION;
		public StringTemps WITHREADONLY;
		public StringTemps DEFAULT;
		public StringTemps SYSXMLTYPE;
		public StringTemps RENAME;
		public StringTemps COLUMN;
		public StringTemps SYNONYM;
		public StringTemps FOR;
		public StringTemps RENAMETO;
		public StringTemps REBUILD;
		public StringTemps REVERSE;
		public StringTemps ROLE;
		public StringTemps USER;
		public StringTemps GRANT;
		public StringTemps NEWLINE;
		public StringTemps TAB;
		public StringTemps COMMA;

        /// <summary>
        /// PLSQLSCOPESETTINGS and PLSCOPESETTINGS are both built from the text PLSCOPE_SETTINGS, so
        /// either one produces the same output.
        /// </summary>
        public StringTemps PLSQLSCOPESETTINGS;
        public StringTemps SESSION;
		public StringTemps SET;
		public StringTemps REUSESETTINGS;
		public StringTemps PLSCOPESETTINGS;
		public StringTemps EQUALOPER;
		public StringTemps PLSQLCCFLAGS;
		public StringTemps PLSQLCODETYPE;
		public StringTemps PLSQLWARNINGS;
		public StringTemps COLUMNOPER;
		public StringTemps ALL;
		public StringTemps INFORMATIONAL;
		public StringTemps SEVERE;
		public StringTemps PERFORMANCE;
		public StringTemps PLSQLOPTIMIZELEVEL;
		public StringTemps NLSLENGTHSEMANTICS;

		public StringTemps DEBUG;
		public StringTemps PLSQLDEBUG;

		/// <summary>
		/// Private, so GetInstance is the only way to get the tokens.
		/// </summary>
		private SQLGrammarKeywordTokens()
		{
			//only need the following for tokens within a statement
		    // set AddSpaceBefore to false if we need to control padding not to be automatically added.

			END = new StringTemps("END");
			// With padding off, END followed by SEMICOLON gives "END;" rather than "END ;".
			SEMICOLON = new StringTemps(";");
			SEMICOLON.AddSpaceBefore = false;
			// "NULL;" is one token that keeps the default padding, so it gets its leading space as
			// a whole.
			NULLWITHSEMICOLON = new StringTemps(@"NULL;");
			// This text starts an SQL line comment, so anything emitted after it on the same line
			// becomes part of the comment until a NEWLINE token ends the line.
			BEGINBLOCKCOMMENT = new StringTemps(@"-- executable part starts here");

			//CREATE OR REPLACE PACKAGE and package body
			//CREATE OR REPLACE TRIGGER
			DECLARE = new StringTemps("DECLARE");
			TRIGGER = new StringTemps("TRIGGER");

			//CREATE OR REPLACE PROCEDURE
			PROCEDURE = new StringTemps("PROCEDURE");

			//typo for object method: member function dsf  RETURN type is .....
			ORDER = new StringTemps("ORDER");
			MAP = new StringTemps("MAP");
			FUNCTION = new StringTemps("FUNCTION");
			RETURN = new StringTemps("RETURN");

			//type for modify
			MODIFY = new StringTemps("MODIFY");
            ELEMENT = new StringTemps("ELEMENT");

			//type for create or replace type
			LIMIT = new StringTemps("LIMIT");
			OF = new StringTemps("OF");
			AS = new StringTemps("AS");
			COMPILE = new StringTemps("COMPILE");
			DROP = new StringTemps("DROP");
			BODY = new StringTemps("BODY");
            // Unlike END followed by SEMICOLON, this token keeps its default padding, so a space
            // comes before the whole "END;".
            ENDWITHSEMICOLON = new StringTemps("END;");//this is diff from END, only used in set of commands with named segments
			BEGIN = new StringTemps("BEGIN");
			IS = new StringTemps("IS");
			UNDER = new StringTemps("UNDER");
			ALTER = new StringTemps("ALTER");
			TYPE = new StringTemps("TYPE");
			CREATE = new StringTemps("CREATE");

			//CREATE OR REPLACE sequence
			SEQUENCE = new StringTemps("SEQUENCE");
			
			//create OR REPLACE index
			INDEX = new StringTemps("INDEX");
			ON = new StringTemps("ON");
			OPENBRACKET = new StringTemps("(");
			CLOSEBRACKET = new StringTemps(")");
			TABLESPACE = new StringTemps("TABLESPACE");

			//part of all constraint definition
			CONSTRAINT = new StringTemps("CONSTRAINT");

			//varies constraints
			CHECK = new StringTemps("CHECK");
			// Multi-word keywords such as PRIMARY KEY are single tokens, so the space inside them
			// is fixed and padding applies only before the whole phrase.
			PRIMARYKEY = new StringTemps("PRIMARY KEY");
			UNIQUE = new StringTemps("UNIQUE");
			FOREIGNEKEY = new StringTemps("FOREIGN KEY");
			REFERENCES = new StringTemps("REFERENCES");
			SCOPEFOR = new StringTemps("SCOPE FOR");
			REF = new StringTemps("REF");
			WITHROWID = new StringTemps("WITH ROWID");
			USINGINDEX = new StringTemps("USING INDEX");
			ADD = new StringTemps("ADD");
			// The emitted text is DEFERRABLE, whatever the field is called.
			DEFERABLE = new StringTemps("DEFERRABLE");
			TO = new StringTemps("TO");
			INITIALLY = new StringTemps("INITIALLY");
			DEFERRED = new StringTemps("DEFERRED");
			IMMEDIATE = new StringTemps("IMMEDIATE");

			//create or replace view
			VIEW = new StringTemps("VIEW");
			XMLSCHEMA = new StringTemps("XMLSCHEMA");
			WITHOBJECTIDENTIFIER = new StringTemps("WITH OBJECT IDENTIFIER");
			WITHCHECKOPTION = new StringTemps("WITH CHECK OPTION");
			WITHREADONLY = new StringTemps("WITH READ ONLY");

			/*****************************************************************************/
			/*				Create OR Replace Table Command Tokens (part II)						 */
			/*****************************************************************************/
			DEFAULT = new StringTemps("DEFAULT");
			// Schema-qualified type name, emitted as one token with the dot inside.
			SYSXMLTYPE = new StringTemps("SYS.XMLTYPE");

			/*****************************************************************************/
			/*				Alter Table Tokens															 */
			/*****************************************************************************/
			//RENAME
			RENAME = new StringTemps("RENAME");
			COLUMN = new StringTemps("COLUMN");

			//CREATE OR REPLACE ALTER SYNONYM/USER
			SYNONYM = new StringTemps("SYNONYM");
			FOR = new StringTemps("FOR");
			RENAMETO = new StringTemps("RENAME TO");

			//create OR replace alter index rebuild
			REBUILD = new StringTemps("REBUILD");
			REVERSE = new StringTemps("REVERSE");

			//create Or replace Role
			ROLE = new StringTemps("ROLE");
			USER = new StringTemps("USER");
			GRANT = new StringTemps("GRANT");

            PLSQLSCOPESETTINGS = new StringTemps("PLSCOPE_SETTINGS");

			//ALTER SESSION SET
			PLSQLWARNINGS = new StringTemps("PLSQL_WARNINGS");
			PLSQLCODETYPE = new StringTemps("PLSQL_CODE_TYPE");
			PLSQLOPTIMIZELEVEL = new StringTemps("PLSQL_OPTIMIZE_LEVEL");
			NLSLENGTHSEMANTICS = new StringTemps("NLS_LENGTH_SEMANTICS");

			/************************************************************************/
			/*					Start of a compilation tokens													 */
			/************************************************************************/
			//keywords for a plsql compiler flags parameter clause.

			//CREATE OR REPLACE					...any program unit...
			SESSION = new StringTemps("SESSION");
			SET = new StringTemps("SET");
			// The phrase REUSE SETTINGS is kept as one token for the compile parameter clause.
			REUSESETTINGS = new StringTemps("REUSE SETTINGS");
			PLSCOPESETTINGS = new StringTemps("PLSCOPE_SETTINGS");
			EQUALOPER = new StringTemps("=");

			PLSQLCCFLAGS = new StringTemps("PLSQL_CCFLAGS");

			// The colon between a warning setting and its category, as in "ENABLE:ALL", which is
			// the same separator ExtractWarnings splits on when reading PLSQL_WARNINGS.
			COLUMNOPER = new StringTemps(":");
			// These four category words match the switch cases in ExtractWarnings, so they line up
			// with the WarningsAll, WarningsInformational, WarningsSevere and WarningsPerformance
			// flags.
			ALL = new StringTemps("ALL");
			INFORMATIONAL = new StringTemps("INFORMATIONAL");
			SEVERE = new StringTemps("SEVERE");
			PERFORMANCE = new StringTemps("PERFORMANCE");

			//keywords for pl/sql debug
			DEBUG = new StringTemps("DEBUG");
			// Same name as the PLSQL_DEBUG column that ReadDebugFlagsFromDB reads for version 10g
			// and later.
			PLSQLDEBUG = new StringTemps("PLSQL_DEBUG");

			/*formatting tokens */
			NEWLINE = new StringTemps("\n");
			NEWLINE.AddSpaceBefore = false;
			TAB = new StringTemps("  ");
			TAB.AddSpaceBefore = false;
			COMMA = new StringTemps(",");
			COMMA.AddSpaceBefore = false;
			
		}	
		
		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call.
		/// </summary>
		public static SQLGrammarKeywordTokens GetInstance()
		{
			if (m_SQLGrammarKeywordTokens == null)
			{
				m_SQLGrammarKeywordTokens = new SQLGrammarKeywordTokens();
			}
			return m_SQLGrammarKeywordTokens;
		}
	}
}

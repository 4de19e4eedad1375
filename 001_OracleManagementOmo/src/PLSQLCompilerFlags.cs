using System;
using System.Diagnostics;
using Oracle.DataAccess.Client;
using System.Text.RegularExpressions;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class defines all the compiler flags for PL/SQL program units and subprograms 
    /// </summary>
    public class PLSQLCompilerFlags : System.ICloneable
    {
        /// <summary>
        /// Null means no debug setting is known: reset by InitAttributes and left null when
        /// PLSQL_DEBUG is DBNull or the database version offers no debug source.
        /// </summary>
        internal bool? m_plsqlDebug;
        private bool m_reuseSettings;
        private string m_ccFlags;
        private PLSQLOptimizationLevelEnum m_optimizationLevel;
        private PLSQLCompileAsEnum m_compileAs;
        private PLSQLScopeSettingsEnum m_PLScopeSettings;
        private LengthSemantics m_nlsLengthSemantics;

        //warnings flags
        private PLSQLWarningsEnum m_warningsAll;
        private PLSQLWarningsEnum m_warningsSevere;
        private PLSQLWarningsEnum m_warningsInformational;
        private PLSQLWarningsEnum m_warningsPerformance;
        private string m_warningsOthers;

        /// <summary>
        /// SQL generator
        /// </summary>
        private static PLSQLCompilerFlagsSQLGenerator m_sqlGenerator;

        /// <summary>
        /// Constructor
        /// </summary>
        public PLSQLCompilerFlags()
        {
            InitAttributes();
            // The generator is static and shared by every instance. The first constructor that
            // finds it null creates it.
            if (m_sqlGenerator == null) 
            {
                m_sqlGenerator = new PLSQLCompilerFlagsSQLGenerator();
            }
        }
        
        /// <summary>
        /// Inititial from database
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dbVersion"></param>
        internal void ReadFlagsFromDB(OracleDataReader reader, DatabaseVersion dbVersion)
        {
            //initial attributes
            InitAttributes();

            //for back compatibility
            //Let's read this one and exit right way for database versions below 10i.
            ReadDebugFlagsFromDB(reader, dbVersion);
            // InitAttributes ran first, so any column skipped below (DBNull or not available on
            // this version) keeps its default. Each column is requested only for versions gated
            // here, because indexing a reader by a column name it lacks throws.
            object tmp = null;

            //extract from all_plsql_object_settings
            if (dbVersion >= DatabaseVersion.Ora11g)
            {
                tmp = reader["PLSCOPE_SETTINGS"];
                if (!(tmp is System.DBNull)) m_PLScopeSettings
                    = Utils.GetPLSQLScopeSettingsEnum(tmp as string);
            }
	        
            //extract from all_plsql_object_settings
            if (dbVersion >= DatabaseVersion.Ora10gR2)
            {
                tmp = reader["PLSQL_CCFLAGS"];
                if (!(tmp is System.DBNull)) m_ccFlags = tmp as string;
            }

            if (dbVersion >= DatabaseVersion.Ora10g)
            {
                tmp = reader["PLSQL_CODE_TYPE"];
                if (!(tmp is System.DBNull)) m_compileAs
                                                 = Utils.GetPLSQLCompileAsEnum(tmp as string);

                //extract warnings, comma delimited portion for "WARNING:SETTING"
                tmp = reader["PLSQL_WARNINGS"];
                if (!(tmp is System.DBNull)) ExtractWarnings(tmp as string);

                // On 11gR1 and later ReadDebugFlagsFromDB has already read this same column, so
                // this overwrite has no effect there. On 10g this is the only place it is read.
                tmp = reader["PLSQL_OPTIMIZE_LEVEL"];
                if (!(tmp is System.DBNull)) m_optimizationLevel
                                                 = Utils.GetPLSQLOptmizationLevelEnum(Convert.ToString(tmp));

                tmp = reader["NLS_LENGTH_SEMANTICS"];
                if (!(tmp is System.DBNull)) m_nlsLengthSemantics
                                                 = Utils.GetLengthSemantics(tmp as string);
            }
        }

        /// <summary>
        /// Extract PL/SQL compiler flags.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dbVersion"></param>
        internal void ReadDebugFlagsFromDB(OracleDataReader reader, DatabaseVersion dbVersion)
        {
            object tmp = null;
            
            if (dbVersion >= DatabaseVersion.Ora10g)
            {
                //extract from all_plsql_object_settings
                tmp = reader["PLSQL_DEBUG"];
                if (!(tmp is System.DBNull))
                {
                    // The cast assumes the column holds a string. The match ignores case and
                    // surrounding blanks, and any value other than TRUE or FALSE throws
                    // OmoException rather than leaving Debug null.
                    String strPLSQLDebug = ((string)tmp).Trim();
                    if (String.Compare(strPLSQLDebug, "TRUE", true) == 0)
                        m_plsqlDebug = true;
                    else if (String.Compare(strPLSQLDebug, "FALSE", true) == 0)
                        m_plsqlDebug = false;
                    else
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                }

                if (dbVersion >= DatabaseVersion.Ora11g)
                {
                    //optimization level if available (since 11.1)
                    tmp = reader["PLSQL_OPTIMIZE_LEVEL"];
                    if (!(tmp is System.DBNull)) m_optimizationLevel
                        = Utils.GetPLSQLOptmizationLevelEnum(Convert.ToString(tmp));
                }
            }
            else if (dbVersion == DatabaseVersion.Ora9iR1 
                || dbVersion == DatabaseVersion.Ora9iR2)
            {
                // 9i path: the row only counts when PARAM_NAME is PLSQL_COMPILER_FLAGS. Its value
                // is a comma list that sets both debug and code type.
                Regex commaregx = new Regex(",");
                tmp = reader["PARAM_NAME"];
                if (!(tmp is System.DBNull) && String.Compare("PLSQL_COMPILER_FLAGS", ((string)tmp).Trim(), 
                    true) == 0)
                {
                    tmp = reader["PARAM_VALUE"];
                    if (!(tmp is System.DBNull))
                    {
                        string[] compflags = commaregx.Split((string)tmp);
                        // Tokens are compared exactly, with no trimming or case folding. Unknown
                        // tokens are ignored, and a later token overrides an earlier one. For
                        // example "NATIVE,DEBUG,INTERPRETED" gives Debug true and CompileAs
                        // Interpreted.
                        for (int i = 0; i <= compflags.Length - 1; i++)
                        {
                            if (compflags[i] == "DEBUG")
                                m_plsqlDebug = true;
                            else if (compflags[i] == "NON_DEBUG")
                                m_plsqlDebug = false;
                            else if (compflags[i] == "NATIVE")
                                m_compileAs = PLSQLCompileAsEnum.Native;
                            else if (compflags[i] == "INTERPRETED")
                                m_compileAs = PLSQLCompileAsEnum.Interpreted;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// extract warnings, comma delimited portion for "WARNING:SETTING"
        /// </summary>
        /// <param name="strWarnings"></param>
        internal void ExtractWarnings(string strWarnings)
        {
            // Expected input is OPERAND:CATEGORY pairs joined by commas. For example
            // "ENABLE:ALL,DISABLE:5000" sets WarningsAll from ENABLE and appends "DISABLE:5000" to
            // WarningsOthers. An entry without exactly one colon is skipped.
            Regex commaregx = new Regex(",");
            Regex columnregx = new Regex(":");
            string[] tmp = commaregx.Split(strWarnings);

            foreach (string strTmp in tmp)
            {
                string[] details = columnregx.Split(strTmp);
                if (details.Length == 2)
                {
                    string operand = details[0].Trim();
                    string warnings = details[1].Trim();
                    PLSQLWarningsEnum warningsvalue = Utils.GetPLSQLWaringsEnum(operand);

                    // Category names match exactly and are case sensitive. Each of the four known
                    // categories keeps only the last operand seen for it.
                    switch (warnings)
                    {
                        case "ALL":
                            m_warningsAll = warningsvalue;
                            break;
                        case "INFORMATIONAL":
                            m_warningsInformational = warningsvalue;
                            break;
                        case "SEVERE":
                            m_warningsSevere = warningsvalue;
                            break;
                        case "PERFORMANCE":
                            m_warningsPerformance = warningsvalue;
                            break;
                        default:
                            // Unrecognised categories are kept verbatim and comma joined in input
                            // order, so they can be written back unchanged. This relies on
                            // m_warningsOthers being non-null, which InitAttributes ensures.
                            if (m_warningsOthers.Length > 0)
                                m_warningsOthers += ",";
                            m_warningsOthers = m_warningsOthers + operand + ":" + warnings;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Init all the attributes
        /// </summary>
        private void InitAttributes()
        {
            // These are the values kept for anything the database row does not supply. Enums fall
            // back to Default, warnings to None, and strings to empty rather than null.
            m_plsqlDebug = null;
            m_reuseSettings = false;
            m_ccFlags = string.Empty;
            m_optimizationLevel = PLSQLOptimizationLevelEnum.Default;
            m_compileAs = PLSQLCompileAsEnum.Default;
            // This goes through the property, whose setter only assigns the field, so the effect
            // is the same as the lines around it.
            PLScopeSettings = PLSQLScopeSettingsEnum.Default;
            m_nlsLengthSemantics = LengthSemantics.Default;

            m_warningsAll = PLSQLWarningsEnum.None;
            m_warningsSevere = PLSQLWarningsEnum.None;
            m_warningsInformational = PLSQLWarningsEnum.None;
            m_warningsPerformance = PLSQLWarningsEnum.None;
            m_warningsOthers = string.Empty;
        }

        /// <summary>
        /// Compiler parameter clause for database
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public string GetParameterClause(Connection conn)
        {
            return m_sqlGenerator.GetCompileParameters(
                this, conn, false);
        }

        /// <summary>
        /// return the generated SQL to perform the alter in database
        /// </summary>
        /// <param name="compilerFlags"></param>
        /// <returns></returns>
        public string GetAlterSessionSQL(PLSQLCompilerFlags compilerFlags, 
            Connection conn)
        {
            // The SQL is built for the argument, not for this instance.
            return m_sqlGenerator.GetAlterSessionSQL(compilerFlags, conn);
        }

        /// <summary>
        /// Copy PL/SQL compiler flags properties from on to another
        /// </summary>
        /// <param name="objFrom"></param>
        /// <param name="objTo"></param>
        public static void CopyObjectProperties(PLSQLCompilerFlags objFrom, PLSQLCompilerFlags objTo)
        { 
            // Field-by-field copy. A field added to the class must also be added here and in
            // InitAttributes, or Clone will silently drop it. The strings are immutable, so
            // sharing them between the two objects is harmless.
            objTo.m_plsqlDebug = objFrom.m_plsqlDebug;
            objTo.m_reuseSettings = objFrom.m_reuseSettings;
            objTo.m_ccFlags = objFrom.m_ccFlags;
            objTo.m_optimizationLevel = objFrom.m_optimizationLevel;
            objTo.m_compileAs = objFrom.m_compileAs;
            objTo.PLScopeSettings = objFrom.m_PLScopeSettings;
            objTo.m_nlsLengthSemantics = objFrom.m_nlsLengthSemantics;

            objTo.m_warningsAll = objFrom.m_warningsAll;
            objTo.m_warningsSevere = objFrom.m_warningsSevere;
            objTo.m_warningsInformational = objFrom.m_warningsInformational;
            objTo.m_warningsPerformance = objFrom.m_warningsPerformance;
            objTo.m_warningsOthers = objFrom.m_warningsOthers;
        }

        #region Public Properties
        
        /// <summary>
        /// Debug 
        /// </summary>
        public bool? Debug
        {
            get { return m_plsqlDebug; }
            set { m_plsqlDebug = value; }
        }

        /// <summary>
        /// Reuse settings
        /// </summary>
        public bool ReusePreviousSettings
        {
            get { return m_reuseSettings; }
            set { m_reuseSettings = value; }
        }

        /// <summary>
        /// Conditional flags
        /// </summary>
        public String ConditionalFlags
        {
            get { return m_ccFlags; }
            set { m_ccFlags = value; }
        }

        /// <summary>
        /// Optimization Level
        /// </summary>
        public PLSQLOptimizationLevelEnum OptimizationLevel
        {
            get { return m_optimizationLevel; }
            set { m_optimizationLevel = value; }
        }

        /// <summary>
        /// Compile As
        /// </summary>
        public PLSQLCompileAsEnum CompileAs
        {
            get { return m_compileAs; }
            set { m_compileAs = value; }
        }

        /// <summary>
        /// The target level of identifiers and statements. Supported starting from
        /// Oracle11g only.
        /// </summary>
        public PLSQLScopeSettingsEnum PLScopeSettings
        {
            get { return m_PLScopeSettings; }
            set { m_PLScopeSettings = value; }
        }

        /// <summary>
        /// Length semantics for data types in packages, procedures,
        /// functions, and triggers that have character data 
        /// (VARCHAR2, CHAR).
        /// </summary>
        public LengthSemantics NLSLengthSemantics
        {
            get { return m_nlsLengthSemantics; }
            set { m_nlsLengthSemantics = value; }
        }

        /// <summary>
        /// Enable or disable all warnings
        /// </summary>
        public PLSQLWarningsEnum WarningsAll
        {
            get { return m_warningsAll; }
            set { m_warningsAll = value; }
        }

        /// <summary>
        /// Enable or disable warnings related to severe 
        /// problems with code
        /// </summary>
        public PLSQLWarningsEnum WarningsSevere
        {
            get { return m_warningsSevere; }
            set { m_warningsSevere = value; }
        }

        /// <summary>
        /// Enable or disable informational warnings
        /// This option is deprecated. All informational
        /// messages have a message number in the range 7000 to 7999.
        /// Those checks can be enabled or disabled per code block 
        /// using the DBMS_WARNING package procedures, or using the 
        /// PRAGMA WARNING statement
        /// </summary>
        public PLSQLWarningsEnum WarningsInformational
        {
            get { return m_warningsInformational; }
            set { m_warningsInformational = value; }
        }

        /// <summary>
        /// Enable or disable warnings related to performance of 
        /// the code
        /// This option is deprecated. All performance
        /// messages have a message number in the range 6000 to 6999.
        /// Those checks can be enabled or disabled per code block 
        /// using the DBMS_WARNING package procedures, or using the 
        /// PRAGMA WARNING statement
        /// </summary>
        public PLSQLWarningsEnum WarningsPerformance
        {
            get { return m_warningsPerformance; }
            set { m_warningsPerformance = value; }
        }

        /// <summary>
        /// Others warnings.  Its format should be
        /// {("ENABLE", "DISABLE", "TREAT_AS_ERROR"):(warnings number delimited by comma)}
        /// </summary>
        public string WarningsOthers
        {
            get { return m_warningsOthers; }
            set { m_warningsOthers = value; }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The constructor resets every field, and CopyObjectProperties then overwrites all of
            // them.
            PLSQLCompilerFlags cloneObj = new PLSQLCompilerFlags();
            CopyObjectProperties(this, cloneObj);
            return cloneObj;
        }

        #endregion
    }

    #region Password resources profile

    /// <summary>
    /// Resource limits at the password level, like number of failed logins,
    ///           number of days to use password, etc.
    /// </summary>
    public class PasswordLimitInfo : ResourceLimitInfoBase
    {
        /// <summary>
        /// m_currAttributes holds the editable values. m_dbAttributes is a snapshot taken when an
        /// InDatabase object gets a differing value, and it is null for new or reinitialised
        /// limits.
        /// </summary>
        internal PasswordLimitInfoAttributes m_currAttributes;
        internal PasswordLimitInfoAttributes m_dbAttributes;

        /// <summary>
        /// Name of the limit.
        /// </summary>
        // m_name should be readonly since this way we dont have to worry about keeping track
        // of the state of the object in code.  Instead, we would have to delete the PasswordLimitInfo
        // object to do this kind of operation.... But again, this has to be handled in the Profile
        // class where users can add/remove/change the name of the limit.
        private string m_name;

        /// <summary>
        /// object state
        /// </summary>
        private ObjectState m_state;
        
        /// <summary>
        /// internal object state
        /// </summary>
        private InternalObjectState m_internalState;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Name"></param>
        public PasswordLimitInfo(String Name)
        {
            m_name = Name;
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
            m_currAttributes = new PasswordLimitInfoAttributes();
        }

        /// <summary>
        /// Clone attributs
        /// </summary>
        private void CloneAttributes()
        {
            // Besides the snapshot, this marks the limit Modified, which is what makes
            // GetAlteredLimit emit it.
            m_dbAttributes = m_currAttributes.Clone();
            m_internalState = InternalObjectState.Modified;
        }

        #region Public Properties

        /// <summary>
        /// Readonly property.
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Value type of the limit.
        /// </summary>
        public ResourceLimitValueType ValueType
        {
            set
            {
                // A snapshot is taken only for an object already in the database, and only when
                // the value really changes. Assigning the same value leaves the state untouched.
                if (State == ObjectState.InDatabase &&
                    value != m_currAttributes.m_limitValueType)
                {
                    CloneAttributes();
                }
                m_currAttributes.m_limitValueType  = value;
            }
            get
            {
                return m_currAttributes.m_limitValueType;
            }
        }

        /// <summary>
        /// Limit Value.  This property is only used if LimitValueType == ResourceLimitValueType.Value.
        /// </summary>
        public string LimitValue
        {
            set
            {
                string tempvalue = string.Empty;
                // Null and empty are both stored as empty. A null assignment therefore compares
                // equal to an empty stored value and does not mark the limit modified.
                if (value == null || value.Length == 0)
                {
                    tempvalue = string.Empty;
                }
                else
                {
                    tempvalue = value;
                }
                if (State == ObjectState.InDatabase &&
                    tempvalue != m_currAttributes.m_value)
                {
                    CloneAttributes();
                }
                m_currAttributes.m_value = tempvalue;
            }
            get
            {
                return m_currAttributes.m_value;
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Re Initialize
        /// </summary>
        internal override void ReInitialize()
        {
            // Unlike InitAttributes, this keeps the current value type and value and only forgets
            // the database state.
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
            m_dbAttributes = null;
        }

        /// <summary>
        /// Object state
        /// </summary>
        internal override ObjectState State
        {
            set { m_state = value;}
            get { return m_state;}
        }

        /// <summary>
        /// Internal object state
        /// </summary>
        internal override InternalObjectState InternalState
        {
            set { m_internalState = value; }
            get { return m_internalState; }
        }

        /// <summary>
        /// Initialize attributes
        /// </summary>
        internal override void InitAttributes()
        {
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
            m_currAttributes.m_limitValueType = ResourceLimitValueType.Ignore;
            m_currAttributes.m_value = string.Empty;
            m_dbAttributes = null;
        }

        /// <summary>
        /// Get Alter Limit
        /// </summary>
        /// <returns></returns>
        internal override string GetAlteredLimit()
        {
            // Only Modified limits are emitted. A New or unchanged limit contributes an empty
            // string to the alter statement.
            if (m_internalState == InternalObjectState.Modified)
            {
                return GetCreateLimit();
            }
            else
            {
                return string.Empty;
            }   
        }

        /// <summary>
        /// Gets and returns a string of the SQL text that is suitable
        /// for building a sql file ouput for this limit.
        /// </summary>
        /// <returns></returns>
        internal override String GetCreateLimit()
        {
            // The result is the limit name followed by its setting. For example name X with type
            // Value and LimitValue "10" gives "X 10", while Unlimited gives "X UNLIMITED".
            String returnText = String.Empty;
            returnText = Name;
            switch(ValueType)
            {
                case ResourceLimitValueType.Default:
                    returnText += " DEFAULT";
                    break;
                case ResourceLimitValueType.Unlimited:
                    returnText += " UNLIMITED";
                    break;
                case ResourceLimitValueType.Value:
                    returnText +=  " " + LimitValue;
                    break;
                case ResourceLimitValueType.Ignore:
                    // Ignore drops the name as well, so callers get an empty string and must skip
                    // the limit entirely.
                    returnText = String.Empty;
                    break;
                default:
                    // Any value type outside the four handled cases is treated as an internal
                    // error.
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
            }
            return returnText;
        }

        /// <summary>
        /// Prints the attribute name and it's values onto the output
        /// console.
        /// </summary>
        internal override void printAttribs()
        {
            System.Console.WriteLine("NAME:   " + Name + "  ValueType: " 
                + ValueType + "  Value: " + LimitValue);
        }

        #endregion

        # region Helper Class

        /// <summary>
        /// Attribute class
        /// </summary>
        internal class PasswordLimitInfoAttributes
        {
            /// <summary>
            /// Limit value type.
            /// </summary>
            internal ResourceLimitValueType m_limitValueType;

            /// <summary>
            /// Limit value, is an allowed combination of numbers(and fractions)
            /// and time-period indicators(h, m, s) or
            /// "UNLIMITED" if the value type == ResourceLimitValueType.Value
            /// else this value is meaningless.
            /// </summary>
            internal string m_value = string.Empty;

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns></returns>
            internal PasswordLimitInfoAttributes Clone()
            {
                // Both fields are copied, so later edits to either object do not affect the other.
                PasswordLimitInfoAttributes returnValue = new PasswordLimitInfoAttributes();
                returnValue.m_limitValueType = this.m_limitValueType;
                returnValue.m_value = this.m_value;
                return returnValue;
            }
        }
        #endregion
    }
    #endregion
}

/*
 * Builds the PL/SQL compiler-settings text for a set of compiler flags. The text can be used as
 * clauses for a compile statement or placed inside an ALTER SESSION SET statement. The constructor
 * wires one token per setting into m_compileParametersSpec, whose fixed order decides the clause
 * order, and puts m_compileParameters into the session statement template. GetCompileParameters
 * clears every token and fills only those the flags ask for and the database version allows. It
 * then stores the text built from the array in m_compileParameters, which GetAlterSessionSQL
 * reuses. The optimization level is rewritten on the caller's flags object while it is translated,
 * so it can differ after the call.
 */
using System;
using System.Data.SqlTypes;
using System.Diagnostics;

namespace Oracle.Management.Omo
{
    internal class PLSQLCompilerFlagsSQLGenerator : OmoSQLGenerator
    {
        /// <summary>
        /// Template of ALTER, SESSION, SET and m_compileParameters. Because it holds that same
        /// object, it carries whatever GetCompileParameters last stored.
        /// </summary>
        private StringTemps[] m_alterSessionStmt;
        private StringTemps m_compileParameters;
        private StringTemps m_reuseSettings;

        private StringTemps m_plsqlCodeTypeParam;
        private StringTemps m_plsqlWarningsParam;
        private StringTemps m_plsqlScopeSettingsParam;
        private StringTemps m_plsqlOptimizeLevelParam;
        private StringTemps m_plsqlNLSSemanticsParam;
        private StringTemps m_plsqlDebug;
        private StringTemps m_plsqlCCFlagsParam;
        /// <summary>
        /// Clause order: code type, optimize level, debug, warnings, scope, NLS semantics,
        /// conditional flags, then REUSE SETTINGS. Tokens that are not filled keep the empty value
        /// set by InitCompileParameters.
        /// </summary>
        private StringTemps[] m_compileParametersSpec;

        internal PLSQLCompilerFlagsSQLGenerator()
        {
            m_compileParameters = new StringTemps();
            m_reuseSettings = new StringTemps();

            m_plsqlCodeTypeParam = new StringTemps();
            m_plsqlWarningsParam = new StringTemps();
            m_plsqlScopeSettingsParam = new StringTemps();
            m_plsqlOptimizeLevelParam = new StringTemps();
            m_plsqlNLSSemanticsParam = new StringTemps();
            m_plsqlDebug = new StringTemps();
            m_plsqlCCFlagsParam = new StringTemps();

            m_compileParametersSpec = new StringTemps[8];
            m_compileParametersSpec[0] = m_plsqlCodeTypeParam;
            m_compileParametersSpec[1] = m_plsqlOptimizeLevelParam;
            m_compileParametersSpec[2] = m_plsqlDebug;
            m_compileParametersSpec[3] = m_plsqlWarningsParam;
            m_compileParametersSpec[4] = m_plsqlScopeSettingsParam;
            m_compileParametersSpec[5] = m_plsqlNLSSemanticsParam;
            m_compileParametersSpec[6] = m_plsqlCCFlagsParam;
            m_compileParametersSpec[7] = m_reuseSettings;

            m_alterSessionStmt = new StringTemps[4];
            m_alterSessionStmt[0] = m_keywordTokens.ALTER;
            m_alterSessionStmt[1] = m_keywordTokens.SESSION;
            m_alterSessionStmt[2] = new StringTemps();
            m_alterSessionStmt[2].Value = "SET";
            m_alterSessionStmt[3] = m_compileParameters;

        }

        /// <summary>
        /// Clearing every token first keeps clauses from an earlier call on the same generator out
        /// of the next result.
        /// </summary>
        private void InitCompileParameters()
        {
            m_compileParameters.Value = System.String.Empty;
            m_reuseSettings.Value = System.String.Empty;
            m_plsqlCodeTypeParam.Value = System.String.Empty;
            m_plsqlWarningsParam.Value = System.String.Empty;
            m_plsqlScopeSettingsParam.Value = System.String.Empty;
            m_plsqlOptimizeLevelParam.Value = System.String.Empty;
            m_plsqlNLSSemanticsParam.Value = System.String.Empty;
            m_plsqlDebug.Value = System.String.Empty;
            m_plsqlCCFlagsParam.Value = System.String.Empty;
        }

        /// <summary>
        /// GetCompileParameters must run first: it stores its text in m_compileParameters, the last
        /// element of the session template. When that text is empty, an empty string is returned
        /// instead of a statement.
        /// </summary>
        internal String GetAlterSessionSQL(PLSQLCompilerFlags compilerFlags, Connection conn)
        {
            if (GetCompileParameters(compilerFlags, conn, true) != System.String.Empty)
                return StringTemps.GetStringStmtFromArray(m_alterSessionStmt);
            else
                return System.String.Empty;
        }

        /// <summary>
        /// bForSession drops the NLS length semantics clause and the 9i DEBUG keyword, which appear
        /// only in compile text. Below Ora10g, that DEBUG keyword is the only clause that can be
        /// produced.
        /// </summary>
        internal String GetCompileParameters(PLSQLCompilerFlags compilerFlags, Connection conn, bool bForSession)
        {
            InitCompileParameters();
            // Leading token shared by every clause, holding a line break and indentation so
            // clauses come out one per line.
            StringTemps temp = new StringTemps("\r\n  ");

            DatabaseVersion dbVer = conn.DBVersion;
            if (dbVer >= DatabaseVersion.Ora10g)
            {
                if (compilerFlags.CompileAs != PLSQLCompileAsEnum.Default)
                {
                    m_plsqlCodeTypeParam.ValuseAsArray = new StringTemps[]
                        {
                            temp, m_keywordTokens.PLSQLCODETYPE,
                            m_keywordTokens.EQUALOPER, 
                            new StringTemps(Utils.GetPLSQLCompileAsEnum(compilerFlags.CompileAs))
                        };
                }

                // Records whether an earlier warning category was written, so each later one is
                // preceded by a comma. Example: with All and Severe set, the ALL entry gets an
                // empty separator and the SEVERE entry gets ','.
                bool bWarningsAdded = false;
                // One slot per category in fixed order: ALL, INFORMATIONAL, SEVERE, PERFORMANCE,
                // then the free-form others. Slots for unset categories stay empty.
                StringTemps[] warningParamStrTemps = new StringTemps[5];

                for (int i = 0; i < warningParamStrTemps.Length; i++)
                {
                    warningParamStrTemps[i] = new StringTemps();
                }

                // ALL
                if (compilerFlags.WarningsAll != PLSQLWarningsEnum.None)
                {
                    warningParamStrTemps[0].ValuseAsArray = this.GetStringTempsArrayForWarnings(
                       bWarningsAdded,
                       compilerFlags.WarningsAll,
                       m_keywordTokens.ALL);

                    bWarningsAdded = true;
                }

                // INFORMATIONAL
                if (compilerFlags.WarningsInformational != PLSQLWarningsEnum.None)
                {
                    warningParamStrTemps[1].ValuseAsArray = this.GetStringTempsArrayForWarnings(
                       bWarningsAdded,
                       compilerFlags.WarningsInformational,
                       m_keywordTokens.INFORMATIONAL);

                    bWarningsAdded = true;
                }

                // SEVERE
                if (compilerFlags.WarningsSevere != PLSQLWarningsEnum.None)
                {
                    warningParamStrTemps[2].ValuseAsArray = this.GetStringTempsArrayForWarnings(
                         bWarningsAdded,
                         compilerFlags.WarningsSevere,
                         m_keywordTokens.SEVERE);
                    bWarningsAdded = true;
                }

                // PERFORMANCE
                if (compilerFlags.WarningsPerformance != PLSQLWarningsEnum.None)
                {
                    warningParamStrTemps[3].ValuseAsArray = this.GetStringTempsArrayForWarnings(
                       bWarningsAdded,
                       compilerFlags.WarningsPerformance,
                       m_keywordTokens.PERFORMANCE);
                    bWarningsAdded = true;
                }

                // OTHERS
                if (System.String.Empty != compilerFlags.WarningsOthers)
                {
                    // WarningsOthers is inserted as given, without the quoting applied to the
                    // named categories.
                    warningParamStrTemps[4].ValuseAsArray =
                        new StringTemps[]
                        {
                            new StringTemps() { Value = bWarningsAdded? "," : System.String.Empty },
                            new StringTemps(compilerFlags.WarningsOthers)
                        };
                    bWarningsAdded = true;
                }

                // The warnings clause is produced only if at least one category was written.
                if (bWarningsAdded)
                {
                    m_plsqlWarningsParam.ValuseAsArray = new StringTemps[]
                    {
                        temp, 
                        m_keywordTokens.PLSQLWARNINGS, 
                        m_keywordTokens.EQUALOPER,
                        new StringTemps() { ValuseAsArray = warningParamStrTemps }
                    };
                }

                if (compilerFlags.NLSLengthSemantics != 0)
                {
                    // Only compile text gets this clause; session text skips it even when a value
                    // is set.
                    if (!bForSession)
                    {
                        m_plsqlNLSSemanticsParam.ValuseAsArray = new StringTemps[]
                            {
                                temp, m_keywordTokens.NLSLENGTHSEMANTICS,
                                m_keywordTokens.EQUALOPER,
                                new StringTemps(Utils.GetLengthSemantics(compilerFlags.NLSLengthSemantics)),
                            };
                    }
                }

                if (compilerFlags.ReusePreviousSettings)
                {
                    // Like the other clauses in this block, it needs Ora10g or later. Its last
                    // place in m_compileParametersSpec puts it after all other clauses.
                    m_reuseSettings.ValuseAsArray = new StringTemps[]
                    {
                        temp,
                        new StringTemps("REUSE SETTINGS")
                    };
                }
            }

            if (dbVer >= DatabaseVersion.Ora11g)
            {
                // Scope settings need Ora11g or later. The value is wrapped in single quotes, and
                // AddSpaceBefore is cleared on the value and the closing quote.
                if (compilerFlags.PLScopeSettings != PLSQLScopeSettingsEnum.Default)
                {
                    m_plsqlScopeSettingsParam.ValuseAsArray = new StringTemps[]
                    {
                        temp, m_keywordTokens.PLSCOPESETTINGS,
                        m_keywordTokens.EQUALOPER,
                        new StringTemps("'"),
                        new StringTemps(Utils.GetPLSQLScopeSettingsEnum(compilerFlags.PLScopeSettings))
                        { AddSpaceBefore = false },
                        new StringTemps("'"){ AddSpaceBefore = false }
                    };
                }
            }

            if (dbVer >= DatabaseVersion.Ora10gR2)
            {
                // Conditional compilation flags need Ora10gR2 or later and are passed through
                // unchanged.
                if (compilerFlags.ConditionalFlags != System.String.Empty)
                {
                    m_plsqlCCFlagsParam.ValuseAsArray = new StringTemps[]
                    { 
                        temp,
                        m_keywordTokens.PLSQLCCFLAGS,
                        m_keywordTokens.EQUALOPER,
                        new StringTemps(compilerFlags.ConditionalFlags)
                    };
                }
            }

            #region PLSQLDEBUG
            if (compilerFlags.Debug != null)
            {
                // On Ora11g and later, when the connection asks for it, debugging is expressed
                // through the optimization level. The level is rewritten on compilerFlags and
                // emitted by the optimization region below.
                if (dbVer >= DatabaseVersion.Ora11g && conn.UseOptimizationLevelForDebug)
                {
                    if (compilerFlags.Debug.Value)
                    {
                        // With Debug true the level becomes One, so a level clause is emitted and
                        // no PLSQL_DEBUG clause.
                        if (compilerFlags.OptimizationLevel != PLSQLOptimizationLevelEnum.One)
                        {
                            compilerFlags.OptimizationLevel = PLSQLOptimizationLevelEnum.One;
                        }
                    }
                    else
                    {
                        // Debug false keeps level Two and turns every other level into Three, then
                        // also writes the debug token set to FALSE. Example: a Default or One
                        // level becomes Three.
                        if (compilerFlags.OptimizationLevel != PLSQLOptimizationLevelEnum.Two)
                            compilerFlags.OptimizationLevel = PLSQLOptimizationLevelEnum.Three;
                        m_plsqlDebug.ValuseAsArray = new StringTemps[]
                        {
                            temp, 
                            m_keywordTokens.PLSQLDEBUG,
                            m_keywordTokens.EQUALOPER,
                            new StringTemps("FALSE"),
                        };
                    }
                }
                else if (dbVer >= DatabaseVersion.Ora10g)
                {
                    // From Ora10g up to Ora11g, or on Ora11g without the connection option, the
                    // Debug value is written directly as TRUE or FALSE.
                    m_plsqlDebug.ValuseAsArray = new StringTemps[]
                    {
                        temp, 
                        m_keywordTokens.PLSQLDEBUG,
                        m_keywordTokens.EQUALOPER,
                        new StringTemps(compilerFlags.Debug.Value? "TRUE" : "FALSE")
                    };
                }
                else if (compilerFlags.Debug.Value && (dbVer == DatabaseVersion.Ora9iR1 || dbVer == DatabaseVersion.Ora9iR2))
                {
                    // Before Ora10g, only 9iR1 and 9iR2 get a bare DEBUG keyword. It is written
                    // only when Debug is true and only for compile text.
                    if (!bForSession)
                        m_plsqlDebug.ValuseAsArray = new StringTemps[]
                        {
                            temp, new StringTemps("DEBUG")
                        };
                }
            }
            #endregion
            #region OptimizationLevel
            if (dbVer >= DatabaseVersion.Ora10g)
            {
                if (dbVer < DatabaseVersion.Ora11g && compilerFlags.OptimizationLevel == PLSQLOptimizationLevelEnum.Three)
                {
                    // OPTIMIZELEVEL = 3 not supported in 10gR2 and lower; setting it to 2.
                    compilerFlags.OptimizationLevel = PLSQLOptimizationLevelEnum.Two;
                }

                // Default emits nothing. Any other level, including one rewritten above, becomes
                // the optimize-level clause. Example: Debug true on Ora11g with the connection
                // option turns Default into One, so this clause is written.
                if (compilerFlags.OptimizationLevel != PLSQLOptimizationLevelEnum.Default)
                {
                    m_plsqlOptimizeLevelParam.ValuseAsArray = new StringTemps[]
                        {
                            temp, 
                            m_keywordTokens.PLSQLOPTIMIZELEVEL, 
                            m_keywordTokens.EQUALOPER, 
                            new StringTemps(Utils.GetPLSQLOptmizationLevelEnum(compilerFlags.OptimizationLevel))
                        };
                } 
           }
            #endregion
            // Stores the result in m_compileParameters as well as returning it; this is how the
            // session template receives the text.
            return m_compileParameters.Value = (StringTemps.GetStringStmtFromArray(m_compileParametersSpec));
        }

        /// <summary>
        /// Builds one quoted warning entry: an optional comma, an opening quote, the level text,
        /// COLUMNOPER, the category token and a closing quote. AddSpaceBefore is cleared on the
        /// level text and the closing quote.
        /// </summary>
        private StringTemps[] GetStringTempsArrayForWarnings(bool bWarningsAdded, PLSQLWarningsEnum warning,
            StringTemps warningType)
        {
            return new StringTemps[]
            {
                new StringTemps() { Value = bWarningsAdded ? "," : System.String.Empty },
                new StringTemps() { Value = "'" },
                new StringTemps() { AddSpaceBefore = false, Value = Utils.GetPLSQLWaringsEnum(warning) },
                m_keywordTokens.COLUMNOPER,
                warningType,
                new StringTemps() { AddSpaceBefore = false, Value = "'" }
            };
        }
    }
}

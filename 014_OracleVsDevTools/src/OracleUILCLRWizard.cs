/*
 * Drives a deployment wizard that puts a local .NET assembly into an Oracle database and exposes
 * chosen methods as stored functions and procedures. The wizard object holds the chosen project,
 * assembly path, library name, subdirectory and connection, and the dialog view it builds in its
 * constructor reads and sets that state. The deploy steps use it in this order. First,
 * CopyRefAssemblies and CopyAssembly push file bytes through a temporary BLOB into a server
 * directory object that GetDirectory opens and FreeDirectory drops. Next, CopyAssembly creates the
 * library object. Finally, CreateStoredProceduresInDB issues grants and creates one PL/SQL wrapper
 * per method, while GetPreviewSql builds the same SQL as text without running it.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{

    public sealed class OracleUILCLRWizard : OracleUILDialogBase
    {
        public const string ODEVERSION_WITH40SUPPORT = "11.2.0.1.1";

        /// <summary>
        /// Dialog view built by the constructor and passed to the base class as UIVDialog; it calls
        /// back into this object for the wizard's state.
        /// </summary>
        private OracleUIVCLRWizard m_uivCLRWizard;

        /// <summary>
        /// True when the wizard starts from an Oracle project; in that case the constructor keeps
        /// only the project name and leaves the assembly unset.
        /// </summary>
        private bool m_isOracleProject;
        private string m_projectName;
        /// <summary>
        /// Local path of the assembly to deploy; it is opened by ReadAssembly when the assembly is
        /// copied to the server.
        /// </summary>
        private string m_assemblyName;
        /// <summary>
        /// File-name part of m_assemblyName, derived only by SetAssemblyName, so the two stay in
        /// step; it is the name the file gets on the server.
        /// </summary>
        private string m_assemblyFilename;
        /// <summary>
        /// Subdirectory under the server CLR directory; an empty string means the file goes
        /// straight into ORACLECLRDIR.
        /// </summary>
        private string m_assemblySubdir;
        /// <summary>
        /// Name of the library object in SYS, stored already parsed and formatted by the
        /// AssemblyLibrary setter.
        /// </summary>
        private string m_assemblyLibrary;
        /// <summary>
        /// Connection that every database step uses; it is passed by ref to the explorer helpers,
        /// which may replace it.
        /// </summary>
        private OracleUILConn m_conn;
        private OracleVsProjConfigData m_configData;
        /// <summary>
        /// Cached result of ODEVersionInDB: null means not yet read (or the last read failed),
        /// empty means the read found no version.
        /// </summary>
        private string m_odeVersion;

        /// <summary>
        /// Default constructor for a wizard that is not tied to an Oracle project and has no
        /// project, assembly or configuration preselected.
        /// </summary>
        public OracleUILCLRWizard()
            : this(false, null, null, null)
        {
        }

        /// <summary>
        /// Sets every field to a known starting value before the view is built, because the view's
        /// constructor receives this object and may read those values at once.
        /// </summary>
        public OracleUILCLRWizard(bool isOracleProject, string projectName, string assemblyName, OracleVsProjConfigData configData)
        {
            OracleSVCDbg.EnterFxn();
            m_uivCLRWizard = null;

            m_isOracleProject = isOracleProject;
            m_projectName = null;
            m_assemblyName = null;
            m_assemblyFilename = null;
            m_assemblySubdir = null;
            m_assemblyLibrary = null;
            m_conn = null;
            m_configData = configData;
            m_odeVersion = null;

            // Both branches store the project name, but only a non-Oracle project also takes an
            // assembly path, which fills the file name through SetAssemblyName.
            if (m_isOracleProject == true)
            {
                m_projectName = projectName;
            }
            else
            {
                m_projectName = projectName;
                SetAssemblyName(assemblyName);
            }

            try
            {
                // The view is created after all fields are set; assigning it to UIVDialog lets the
                // base class run it as the dialog.
                m_uivCLRWizard = new OracleUIVCLRWizard(this);
                this.UIVDialog = (OracleUIVDialogBase)m_uivCLRWizard;
            }
            finally
            {
                // Placed in finally so the debug exit trace pairs with EnterFxn even when building
                // the view throws.
                OracleSVCDbg.ExitFxn();
            }
        }

        protected override void PreRun()
        {
        }

        /// <summary>
        /// Reads the view's own DialogResult instead of the passed value; any result other than OK
        /// marks the wizard as cancelled.
        /// </summary>
        protected override void PostRun(System.Windows.Forms.DialogResult result)
        {
            if (this.UIVDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                return;
            this.SetCancelled(true);
        }

        public bool isOracleProject
        {
            get { return m_isOracleProject; }
            set
            {
                m_isOracleProject = value;
            }
        }

        public string ProjectName
        {
            get { return m_projectName; }

            // Choosing a project replaces the assembly: a null project clears the assembly name
            // and file name, and any other name looks up that project's output assembly path.
            set
            {
                m_projectName = value;
                if (m_projectName == null)
                {
                    SetAssemblyName(value);
                }
                else
                {
                    SetAssemblyName(GetAssemblyNameOfProject(m_projectName));
                }
            }
        }

        public string AssemblyName
        {
            get { return m_assemblyName; }
            // Choosing an assembly directly clears the project name, so a project and a directly
            // picked assembly never count as chosen at the same time.
            set
            {
                SetAssemblyName(value);
                m_projectName = null;
            }
        }

        /// <summary>
        /// Keeps m_assemblyFilename in step with m_assemblyName. For example,
        /// "C:\proj\bin\Debug\Foo.dll" yields "Foo.dll"; a null name yields null.
        /// </summary>
        private void SetAssemblyName(string value)
        {
            m_assemblyName = value;
            if (m_assemblyName == null)
            {
                m_assemblyFilename = null;
            }
            else
            {
                try
                {
                    // FileInfo is used only to split the path, so the file does not need to exist;
                    // a path that FileInfo rejects throws here.
                    FileInfo fi = new FileInfo(m_assemblyName);
                    m_assemblyFilename = fi.Name;
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                    // After a failure, the assembly name stays set but the file name is null, and
                    // the later deploy steps that check it with ThrowIf will stop.
                    m_assemblyFilename = null;
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.SetAssemblyName",
                        string.Format("Exception when setting assembly name {0} and finding name of related Oracle Database Library Object", m_assemblyName),0, e);
                }
            }
        }

        /// <summary>
        /// Read-only, because it is only derived from the assembly name.
        /// </summary>
        public string AssemblyFilename
        {
            get { return m_assemblyFilename; }
        }

        public string AssemblyLibrary
        {
            get { return m_assemblyLibrary; }
            // Parses the text as an identifier and stores it again in formatted form.
            set
            {
                string assemblyLibrary;
                try
                {
                    OracleUIVHelper.ParseIdentifier(value, out assemblyLibrary, true);
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.AssemblyLibrary",
                        string.Format("Exception when parsing Library name {0}", value),0, e);
                    // A value that does not parse is logged and ignored, so the previous library
                    // name stays in place.
                    return;
                }
                m_assemblyLibrary = OracleUIVHelper.FormatIdentifier(assemblyLibrary);
            }
        }

        public string AssemblySubdir
        {
            get { return m_assemblySubdir; }
            set
            {
                m_assemblySubdir = value;
            }
        }

        /// <summary>
        /// Must be set before any database call here; GetLibraryNames is the only method that
        /// checks for null and returns an empty result.
        /// </summary>
        public OracleUILConn Conn
        {
            get { return m_conn; }
            set { m_conn = value; }
        }

        public OracleVsProjConfigData ConfigurationData
        {
            get { return m_configData; }
            set { m_configData = value; }
        }

        /// <summary>
        /// Reads, once per wizard, the version string returned by SYS.DBMS_CLR.GETDBMSCLRVERSION
        /// over the current connection.
        /// </summary>
        public string ODEVersionInDB
        {
            get
            {
                if (m_odeVersion == null)
                {
                    // Set to empty before the query. If the package or method is missing, the
                    // property returns and caches the empty string and never queries again.
                    m_odeVersion = string.Empty;
                    try
                    {
                        // get the odeversion and store it in member variable
                        OracleUILConnCtx ctx = new OracleUILConnCtx(m_conn);

                        // use OmoConnection.GetPackages to fetch all the packages including SYNONYMS. Then
                        // use SYS owner predicate to get only the packages whose owner is SYS.
                        PackageCollection packages = 
                            ctx.UILConn.OmoConn.GetPackages(false, false, false).CreateCollectionView(
                            new OmoCollectionObjectOwnerPredicate("SYS"));
                        if (packages != null)
                        {
                            // pick the clr package
                            Package omoPackagae = packages["\"SYS\".\"DBMS_CLR\""];

                            if (omoPackagae != null)
                            {
                                // make sure all the stuff in the object is initialized.
                                if (omoPackagae.IsInitialized == false)
                                    omoPackagae.Initialize();

                                // Refresh reloads the package so that its Methods collection
                                // reflects the database before the method is looked up.
                                omoPackagae.Refresh();

                                // invoke the method to get the version.
                                PackageMethodCollection methods = omoPackagae.Methods;
                                PackageMethod omoPackageMethod = methods["GETDBMSCLRVERSION"];
                                if (omoPackageMethod != null)
                                {
                                    if (omoPackageMethod.IsInitialized == false)
                                        omoPackageMethod.Initialize();

                                    // modify the data type in case it is just a pln. the parameter wouldd generate
                                    // the correct sql if the datatype specified the plsql type as string..
                                    omoPackageMethod.ReturnValue.DataType.PLSQLType = PLSQLType.String;
                                    // Sets a 256-character return buffer along with the string
                                    // type so the generated call can hold the version text.
                                    omoPackageMethod.ReturnValue.DataType.Size = 256;

                                    try
                                    {
                                        omoPackageMethod.Execute();
                                    }
                                    catch (OmoException e)
                                    {
                                        // in case ora 04068 execute the method again
                                        if (4068 == e.ErrorCode)
                                        {
                                            // ORA-04068 reports that package state was discarded,
                                            // so a single retry is made; a second failure leaves
                                            // through the outer catch.
                                            omoPackageMethod.Execute();
                                        }
                                        else //  throw the exception in case it is different
                                        {
                                            throw e;
                                        }
                                    }

                                    // convert to string.
                                    m_odeVersion = omoPackageMethod.ReturnValue.Value.ToString();
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Resetting to null instead of empty means the next read of the property
                        // tries the query again.
                        m_odeVersion = null;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.ODEVersionInDB",
                            "Exception when getting ODE version in database",0, e);
                    }
                }
                return m_odeVersion;
            }
        }

        // This method returns all the library objects in the database that have the 
        // same file name as the assembly
        public string[] GetLibraryNames(string assemblyFilename)
        {
            // Returns an empty array instead of null in every failure path, so callers can loop
            // over the result without a null check.
            string[] libraryNames = null;

            // if assembly file name was null, exit
            if (assemblyFilename == null || assemblyFilename.Length == 0)
            {
                return new string[0];
            }

            // if the connection was not established no need to do any stuff further
            if (m_conn == null)
            {
                return new string[0];
            }

            try
            {
                // get the assemblies in Database
                OracleUILConnCtx ctx = new OracleUILConnCtx(m_conn);

                // Only library objects owned by SYS are searched, matching the SYS schema where
                // the grants and library names in this class are placed.
                AssemblyCollection assemblyViewCol = ctx.UILConn.OmoConn.GetAssemblies(true,false).CreateCollectionView(
                    new OmoCollectionObjectOwnerPredicate("SYS"));

                // store the library names that have the same file name in an array list
                ArrayList libraryNamesList = new ArrayList();
                foreach (Assembly assembly in assemblyViewCol) 
                {
                    // Compares only the last path segment, case-sensitively. A library at
                    // "$ORACLE_HOME\bin\clr\sub\Foo.dll" matches "Foo.dll" whatever its
                    // subdirectory, but does not match "foo.dll".
                    FileInfo assemblyFileInfo = new FileInfo(assembly.AssemblyPath);
                    if (assemblyFilename.Equals(assemblyFileInfo.Name))
                    {
                        libraryNamesList.Add(assembly.Name);
                    }
                }
                libraryNames = new string[libraryNamesList.Count];
                libraryNamesList.CopyTo(libraryNames);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                libraryNames = new string[0];
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.GetLibraryNames",
                    string.Format("Exception when getting library objects that have the same file name as assembly file name {0}", assemblyFilename),0, e);
            }

            return libraryNames;
        }

        /// <summary>
        /// Builds the library object in memory only; nothing is sent to the database until the
        /// caller calls Create, CreateOrReplace or one of the SQL getters.
        /// </summary>
        private Assembly CreateOmoAssembly()
        {
            OracleSVCDbg.ThrowIf(m_assemblyFilename == null);
            OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
            OracleSVCDbg.ThrowIf(m_assemblySubdir == null);

            Assembly omoAssembly = new Assembly(m_conn.OmoConn.OwnerSchema);
            omoAssembly.Name = OracleUIVHelper.FormatIdentifier(m_assemblyLibrary);
            // With subdir "app" and file "Foo.dll", the path is
            // "$ORACLE_HOME\bin\clr\app\Foo.dll"; with an empty subdir it is
            // "$ORACLE_HOME\bin\clr\Foo.dll". It is the same place where CopyFile writes through
            // the directory object.
            if (m_assemblySubdir != null && m_assemblySubdir.Length > 0)
            {
                omoAssembly.AssemblyPath = @"$ORACLE_HOME\bin\clr\" + m_assemblySubdir + @"\" + m_assemblyFilename;
            }
            else
            {
                omoAssembly.AssemblyPath = @"$ORACLE_HOME\bin\clr\" + m_assemblyFilename;
            }
            return omoAssembly;
        }

        /// <summary>
        /// Returns the DDL text for the library, or an empty string if building it fails;
        /// GetPreviewSql treats empty as "nothing to show".
        /// </summary>
        private string GetCreateLibrarySql(bool bOverwrite)
        {
            string sqlCreateLibrary = string.Empty;
            try
            {
                Assembly omoAssembly = CreateOmoAssembly();
                if (bOverwrite)
                {
                    sqlCreateLibrary = omoAssembly.GetCreateOrReplaceSQL(OracleUILConn.AppendSchemaName);
                }
                else
                {
                    sqlCreateLibrary = omoAssembly.GetCreateSQL(OracleUILConn.AppendSchemaName);
                }
                omoAssembly = null;
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.GetCreateLibrarySql",
                    "Exception when generating Create Library SQL statement",0, e);
            }
            return sqlCreateLibrary;
        }

        /// <summary>
        /// Both helpers hand the connection by ref to the explorer utilities, so m_conn may be
        /// replaced by the call.
        /// </summary>
        private void AddAssemblyToOE(Assembly omoAssembly)
        {
            OracleProviderInterfaceSEUtilities.AddAssemblyObjectToSE(ref m_conn, omoAssembly);
        }

        private void AddStoredProcedureToOE(FunctionProcedureBase omoObj)
        {
            OracleProviderInterfaceSEUtilities.AddStoredProcedureObjectToSE(ref m_conn, omoObj);
        }

        /// <summary>
        /// Creates the SYS library object for the assembly without copying the file. Any failure is
        /// rethrown to the caller after the output pane shows it.
        /// </summary>
        public void CreateLibraryObject(bool bOverwrite)
        {
            OracleCommand cmd = null;
            Assembly omoAssembly = null;
            Exception exceptionToThrowBack = null;

            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                OracleSVCRes.GetString(OracleRESStr.NodeTypeCLRAssembly), "SYS." + m_assemblyLibrary));

            try
            {
                OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);

                omoAssembly = CreateOmoAssembly();
                if (bOverwrite)
                {
                    omoAssembly.CreateOrReplace(OracleUILConn.AppendSchemaName);
                }
                else
                {
                    omoAssembly.Create(OracleUILConn.AppendSchemaName);
                }
            }
            catch (Exception e)
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                // ORA-00955 means the object name is already in use; this case gets its own
                // "already exists" message instead of the raw database text.
                if ((e is OmoException) && (((OmoException)e).ErrorCode == 955))
                {
                    if (omoAssembly != null)
                    {
                        string strError = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectAlreadyExists),
                            omoAssembly.OwnerSchemaName + omoAssembly.Name);
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(strError);
                    }

                    // Without overwrite, the conflict becomes OracleIntEx LibraryObjExists for the
                    // caller to handle. With overwrite, the original database error is passed on,
                    // because CreateOrReplace should not collide.
                    if (bOverwrite)
                    {
                        exceptionToThrowBack = e;
                    }
                    else
                    {
                        exceptionToThrowBack = new OracleIntEx(OracleIntExType.LibraryObjExists);
                    }
                }
                else
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                    exceptionToThrowBack = e;
                }
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.CreateLibraryObject",
                    string.Format("Exception when creating library object {0}.{1}",
                        omoAssembly != null ? omoAssembly.OwnerSchemaName : null,
                        omoAssembly != null ? omoAssembly.Name : null), 0, exceptionToThrowBack);
            }
            if (omoAssembly != null)
            {
                omoAssembly = null;
            }
            if (cmd != null)
            {
                cmd.Dispose();
            }
            // The exception is rethrown only after cleanup, so the done footer below is written
            // only on success.
            if (exceptionToThrowBack != null)
            {
                throw exceptionToThrowBack;
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }

        /// <summary>
        /// Copies the assembly file to the server and then always creates or replaces its library
        /// object, even when bOverwrite is false, because an existing file has already stopped the
        /// call by then. Failures are shown, logged and rethrown.
        /// </summary>
        public void CopyAssembly(bool bOverwrite)
        {
            OracleCommand cmdUtlFile = null;
            OracleCommand cmdSubdir = null;
            string clrDir = null;

            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                OracleSVCRes.GetString(OracleRESStr.NodeTypeCLRAssembly), "SYS." + m_assemblyLibrary));
            
            try
            {
                OracleSVCDbg.ThrowIf(m_assemblyName == null);
                OracleSVCDbg.ThrowIf(m_assemblyFilename == null);
                OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
                OracleSVCDbg.ThrowIf(m_assemblySubdir == null);

                cmdUtlFile = new OracleCommand();
                cmdUtlFile.Connection = m_conn.MeltalinConn;

                cmdSubdir = new OracleCommand();
                cmdSubdir.Connection = m_conn.MeltalinConn;

                // May create a temporary directory object; the finally block drops it again
                // through FreeDirectory.
                clrDir = GetDirectory(cmdSubdir);

                // Checks for the file only in non-overwrite mode, so an existing server file stops
                // the copy before any bytes are written.
                if (!bOverwrite && FileExists(cmdUtlFile, clrDir, m_assemblyFilename))
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgAssemblyAlreadyExists),
                        m_assemblyFilename));
                    throw new OracleIntEx(OracleIntExType.AssemblyExists);
                }

                CopyFile(cmdUtlFile, m_conn.MeltalinConn, clrDir, m_assemblyFilename, m_assemblyName);

                string assemblyFilename = m_assemblyFilename;
                // Strips only the last extension for the message: "Foo.Bar.dll" shows as
                // "Foo.Bar", and a name without a dot is shown as is.
                int indxDot = assemblyFilename.LastIndexOf(".");
                if (-1 != indxDot)
                {
                    assemblyFilename = assemblyFilename.Substring(0, indxDot);
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCopiedAssembly), assemblyFilename));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                Schema ownerSchema = m_conn.OmoConn.OwnerSchema;

                // The owner schema is initialized before the library object is built from it in
                // CreateOmoAssembly.
                if (ownerSchema.IsInitialized == false)
                    ownerSchema.Initialize();

                Assembly omoAssembly = CreateOmoAssembly();
                omoAssembly.CreateOrReplace(OracleUILConn.AppendSchemaName);

                // Makes the new library show up in the explorer tree without a manual refresh.
                AddAssemblyToOE(omoAssembly);

                omoAssembly = null;

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
            }
            catch (Exception e)
            {
                // The OracleIntEx cases thrown on this path already wrote their own message to the
                // pane, so only other exceptions have their raw text shown.
                if (false == (e is OracleIntEx))
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.CopyAssembly",
                        "Exception when copying assembly to database",0, e);
                throw e;
            }
            finally
            {
                // Runs on success and failure alike. When GetDirectory failed, clrDir is still
                // null and FreeDirectory does nothing.
                FreeDirectory(cmdUtlFile, clrDir);
                if (cmdUtlFile != null)
                {
                    cmdUtlFile.Dispose();
                }
                if (cmdSubdir != null)
                {
                    cmdSubdir.Dispose();
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
        }

        /// <summary>
        /// Copies each referenced assembly's file into the same server directory as the main
        /// assembly. It creates no library objects, and it sets each entry's Exists flag so the
        /// caller can see which files were already there.
        /// </summary>
        public void CopyRefAssemblies(bool bOverwrite, OracleUILCLRRefAssembly[] refAssemblies)
        {
            int index = 0;
            OracleCommand cmdUtlFile = null;
            OracleCommand cmdSubdir = null;
            string clrDir = null;

            // Clears every flag first, so flags from an earlier call never survive when overwrite
            // mode skips the check.
            for (index = 0; index < refAssemblies.Length; index++)
            {
                refAssemblies[index].Exists = false;
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(OracleSVCRes.GetString(OracleRESStr.MsgCopyingRefAssemblies));
            try
            {
                OracleSVCDbg.ThrowIf(m_assemblyName == null);
                OracleSVCDbg.ThrowIf(m_assemblyFilename == null);
                OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
                OracleSVCDbg.ThrowIf(m_assemblySubdir == null);
                cmdUtlFile = new OracleCommand();
                cmdUtlFile.Connection = m_conn.MeltalinConn;

                cmdSubdir = new OracleCommand();
                cmdSubdir.Connection = m_conn.MeltalinConn;

                clrDir = GetDirectory(cmdSubdir);

                // Checks every file before failing, so all conflicts are listed at once. If any
                // file exists, none is copied.
                if (!bOverwrite)
                {
                    bool bExist = false;
                    for (index = 0; index < refAssemblies.Length; index++)
                    {
                        refAssemblies[index].Exists = FileExists(cmdUtlFile, clrDir, refAssemblies[index].File);
                        if (refAssemblies[index].Exists)
                        {
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(
                                OracleRESStr.MsgRefAssemblyAlreadyExists), refAssemblies[index].File));
                            bExist = true;
                        }
                    }
                    if (bExist)
                    {
                        throw new OracleIntEx(OracleIntExType.AssemblyExists);
                    }
                }

                // Copies the files in array order, writing each under its File name from its local
                // Path; a failure part way leaves the earlier files on the server.
                for (index = 0; index < refAssemblies.Length; index++)
                {
                    CopyFile(cmdUtlFile, m_conn.MeltalinConn, clrDir, refAssemblies[index].File, refAssemblies[index].Path);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(
                        OracleRESStr.MsgCopiedRefAssembly), refAssemblies[index].Name.Name));
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
            }
            catch (Exception e)
            {
                if (false == (e is OracleIntEx))
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.CopyRefAssemblies",
                        "Exception when copying referenced assemblies to database", 0, e);
                throw e;
            }
            finally
            {
                FreeDirectory(cmdUtlFile, clrDir);
                if (cmdUtlFile != null)
                {
                    cmdUtlFile.Dispose();
                }
                if (cmdSubdir != null)
                {
                    cmdSubdir.Dispose();
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
        }

        /// <summary>
        /// Returns the name of a directory object that points at the target folder: ORACLECLRDIR
        /// itself when there is no subdirectory, otherwise a newly created temporary object that
        /// the caller must release with FreeDirectory.
        /// </summary>
        public string GetDirectory(OracleCommand cmdSubdir)
        {
            OracleDataAdapter dtaSubdir = null;
            DataTable dtbSubdir = null;
            string directory = string.Empty;
            try
            {
                cmdSubdir.Parameters.Clear();
                // Loads all directory objects owned by SYS once; both the ORACLECLRDIR lookup and
                // the check for unused names run against this table in memory.
                cmdSubdir.CommandText = "SELECT DIRECTORY_NAME, DIRECTORY_PATH FROM ALL_DIRECTORIES WHERE OWNER = 'SYS'";
                dtaSubdir = new OracleDataAdapter();
                dtbSubdir = new DataTable();
                dtaSubdir.SelectCommand = cmdSubdir;
                dtaSubdir.Fill(dtbSubdir);

                // ORACLECLRDIR is required in every case, because the subdirectory path is built
                // from its DIRECTORY_PATH.
                DataRow[] drCLRDir = dtbSubdir.Select("DIRECTORY_NAME = 'ORACLECLRDIR'");
                if (drCLRDir.Length == 0)
                {
                    throw new Exception("Directory ORACLECLRDIR does not exist.");
                }
                if (null == m_assemblySubdir || 0 == m_assemblySubdir.Length)
                {
                    return "ORACLECLRDIR";
                }

                DataRow drCLR = drCLRDir[0];
                string clrPath = ((string)drCLR["DIRECTORY_PATH"]).Trim();
                // Adds a separator only if neither slash form ends the path: "C:\ora\bin\clr" with
                // subdir "app" becomes "C:\ora\bin\clr\app".
                if (false == clrPath.EndsWith(@"\") && false == clrPath.EndsWith(@"/"))
                {
                    clrPath = clrPath + @"\";
                }
                string directoryPath = clrPath + m_assemblySubdir;
                directory = "ORACLECLRTEMPDIR";
                // Tries ORACLECLRTEMPDIR, then ORACLECLRTEMPDIR2, ORACLECLRTEMPDIR3 and so on;
                // with the first two taken, the loop stops at ORACLECLRTEMPDIR3.
                int index = 2;
                while (true)
                {
                    drCLRDir = dtbSubdir.Select(string.Format("DIRECTORY_NAME = '{0}'", directory));
                    if (drCLRDir.Length == 0)
                    {
                        break;
                    }
                    directory = "ORACLECLRTEMPDIR" + index.ToString();
                    index++;
                }

                // Single quotes in the path are doubled so the path stays one SQL string literal.
                cmdSubdir.CommandText = string.Format("CREATE DIRECTORY {0} AS '{1}'", directory, directoryPath.Replace("'", "''"));
                cmdSubdir.Parameters.Clear();
                OracleUILHelper.ExecuteNonQuery(cmdSubdir);
            }
            finally
            {
                if (dtaSubdir != null)
                {
                    dtaSubdir.Dispose();
                }
                if (dtbSubdir != null)
                {
                    dtbSubdir.Dispose();
                }
            }
            return directory;
        }
        /// <summary>
        /// Drops a directory object made by GetDirectory. Null, empty and ORACLECLRDIR are left
        /// alone, so the shared base directory is never dropped.
        /// </summary>
        public void FreeDirectory(OracleCommand cmd, string clrDirectory)
        {
            if (clrDirectory != null && clrDirectory.Length > 0 && false == clrDirectory.Equals("ORACLECLRDIR"))
            {
                cmd.CommandText = string.Format("DROP DIRECTORY {0}", clrDirectory);
                cmd.Parameters.Clear();
                // Errors are logged and swallowed, because this runs in finally blocks where a new
                // exception would hide the original failure.
                try
                {
                    OracleUILHelper.ExecuteNonQuery(cmd);
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.FreeDirectory",
                        string.Format("Exception when dropping directory object {0} in database", clrDirectory),0, e);
                }
            }
        }

        /// <summary>
        /// Asks the server whether the file exists in the given directory object, using
        /// UTL_FILE.FGETATTR.
        /// </summary>
        public bool FileExists(OracleCommand cmd, string clrDirectory, string assemblyFilename)
        {
            OracleParameter parmDirectory = null;
            OracleParameter parmFilename = null;
            OracleParameter parmFilexist = null;
            // The BOOLEAN from FGETATTR is turned into a 1/0 NUMBER so the result can be returned
            // through a bind variable.
            cmd.CommandText =
                "DECLARE\n" +
                "  file_length NUMBER;\n" +
                "  blocksize NUMBER;\n" +
                "  fileexists BOOLEAN;\n" +
                "  ifileexists NUMBER;\n" +
                "BEGIN\n" +
                "  utl_file.fgetattr(:DIRECTORY, :FILENAME, fileexists, file_length, blocksize);\n" +
                "  IF fileexists THEN\n" +
                "    ifileexists := 1;\n" +
                "  ELSE\n" +
                "    ifileexists := 0;\n" +
                "  END IF;\n" +
                "  :FILEXISTS := ifileexists;\n" +
                "END;";
            // Clears parameters left on the shared command by earlier calls; the three parameters
            // are then added in the order the placeholders appear.
            cmd.Parameters.Clear();

            // create parameters the parameters
            parmDirectory = new OracleParameter("DIRECTORY", OracleDbType.Varchar2, clrDirectory, ParameterDirection.Input);
            cmd.Parameters.Add(parmDirectory);
            parmFilename = new OracleParameter("FILENAME", OracleDbType.Varchar2, assemblyFilename, ParameterDirection.Input);
            cmd.Parameters.Add(parmFilename);
            parmFilexist = new OracleParameter();
            parmFilexist.ParameterName = "FILEEXISTS";
            parmFilexist.DbType = System.Data.DbType.Decimal;
            parmFilexist.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(parmFilexist);
            OracleUILHelper.ExecuteNonQuery(cmd);
            // Only a returned value of 1 counts as existing; any other value gives false.
            bool retVal = parmFilexist.Value.ToString() == "1";
            
            return retVal;
        }
        
        /// <summary>
        /// Uploads the local file into a temporary BLOB and has the server write it byte for byte
        /// into the directory object. If the server cannot open the file for writing, the user is
        /// told that the subdirectory is missing and OracleIntEx SubdirNotExists is thrown.
        /// </summary>
        public void CopyFile(OracleCommand cmd, OracleConnection conn, string clrDirectory, string assemblyFilename, string assemblyName)
        {
            OracleParameter parmFileData = null;
            OracleParameter parmDirectory = null;
            OracleParameter parmFilename = null;
            OracleParameter parmDirectoryExists = null;
            Oracle.DataAccess.Types.OracleBlob blob = null;
            try
            {
            // The block writes the BLOB in pieces of at most 32767 bytes, the RAW buffer size. For
            // 70000 bytes it reads offsets 1, 32768 and 65535 with amounts 32767, 32767 and 4466.
            // If FOPEN raises INVALID_OPERATION, it writes nothing and returns 0.
            cmd.CommandText =
                "DECLARE\n" +
                "  hdl utl_file.file_type;\n" +
                "  assembly BLOB;\n" +
                "  buffer RAW(32767);\n" +
                "  offset INTEGER;\n" +
                "  amount BINARY_INTEGER;\n" +
                "  bytesleft INTEGER;\n" +
                "  isfileopen BOOLEAN := TRUE;\n" +
                "  directoryExists NUMBER;\n" +
                "BEGIN\n" +
                "  assembly := :FILEDATA;\n" +
                "  BEGIN\n" +
                "  hdl := utl_file.fopen(:DIRECTORY, :FILENAME, 'wb');\n" +
                "  EXCEPTION\n" +
                "    WHEN SYS.UTL_FILE.INVALID_OPERATION THEN\n" +
                "     isfileopen := FALSE;\n" +
                "  END;\n" +
                "  IF isfileopen = TRUE THEN\n" +
                "    BEGIN\n" +
                "      directoryExists := 1;\n" +
                "  offset := 1;\n" +
                "  amount := 0;\n" +
                "  bytesleft := dbms_lob.getlength(assembly);\n" +
                "  WHILE bytesleft > 0 LOOP\n" +
                "    offset := offset + amount;\n" +
                "    IF bytesleft > 32767 THEN\n" +
                "      amount := 32767;\n" +
                "    ELSE\n" +
                "      amount := bytesleft;\n" +
                "    END IF;\n" +
                "    dbms_lob.read(assembly, amount, offset, buffer);\n" +
                "    bytesleft := bytesleft - amount;\n" +
                "    utl_file.put_raw(hdl, buffer);\n" +
                "  END LOOP;\n" +
                "  utl_file.fclose(hdl);\n" +
                "    END;\n" +
                "  ELSE\n" +
                "    directoryExists := 0;\n" +
                "  END IF;\n" +
                "  :DIRECTORYEXISTS := directoryExists;\n" +
                "END;";
            cmd.Parameters.Clear();

            // create the parameters
            blob = new Oracle.DataAccess.Types.OracleBlob(conn);
            // The whole file is loaded into the BLOB on the client before the block runs, and the
            // BLOB is then bound as FILEDATA.
            ReadAssembly(assemblyName, blob);
            parmFileData = new OracleParameter("FILEDATA", OracleDbType.Blob, blob, ParameterDirection.Input);
            cmd.Parameters.Add(parmFileData);
            parmDirectory = new OracleParameter("DIRECTORY", OracleDbType.Varchar2, clrDirectory, ParameterDirection.Input);
            cmd.Parameters.Add(parmDirectory);
            parmFilename = new OracleParameter("FILENAME", OracleDbType.Varchar2, assemblyFilename, ParameterDirection.Input);
            cmd.Parameters.Add(parmFilename);
            parmDirectoryExists = new OracleParameter();
            parmDirectoryExists.ParameterName = "DIRECTORYEXISTS";
            parmDirectoryExists.DbType = System.Data.DbType.Int16;
            parmDirectoryExists.Direction = ParameterDirection.InputOutput;
            cmd.Parameters.Add(parmDirectoryExists);
            OracleUILHelper.ExecuteNonQuery(cmd);
            // A 0 from the block means FOPEN failed, which this code reports as a missing
            // subdirectory on the server.
            if (0 == (short)parmDirectoryExists.Value)
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(
                    OracleRESStr.MsgSubDirNotExists), m_assemblySubdir));


                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                    OracleSVCRes.GetString(OracleRESStr.MsgSubDirNotExists), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                throw new OracleIntEx(OracleIntExType.SubdirNotExists);
            }
            }
            finally
            {
                // The temporary BLOB is closed and disposed whether or not the upload succeeded.
                if (blob != null)
                {
                    blob.Close();
                    blob.Dispose();
                }
                
            }
        }        

        /// <summary>
        /// Appends the file to the BLOB in 32767-byte reads until Read returns 0; a missing or
        /// unreadable file throws from the FileStream constructor.
        /// </summary>
        public void ReadAssembly(string filename, Oracle.DataAccess.Types.OracleBlob blob)
        {
            byte[] buffer = new byte[32767];
            int bytesRead = 0;
            System.IO.FileStream fs = new System.IO.FileStream(filename, FileMode.Open, FileAccess.Read);
            while ((bytesRead = fs.Read(buffer, 0, 32767)) != 0)
            {
                blob.Append(buffer, 0, bytesRead);
            }
            fs.Close();
        }

        // generate the strings conatining 
        // grant execute on <Assembly-name> to <schema1>, <schema2> etc.
        // grant execute on DBMS_CLR to <schema1>,<schema2>
        // grant execute on DBMS_CLRTYPE to <schema2>, <schema2>
        private string[] GetGrantExecuteSql(OracleUILCLRMethod[] clrMethods)
        {
            // Collects each distinct non-SYS schema once, formatted. Methods in A, B and A give
            // the list "A, B", and each of the four grants goes to that whole list in one
            // statement.
            OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
            ArrayList listSchemaNames = new ArrayList();
            foreach (OracleUILCLRMethod clrMethod in clrMethods)
            {
                // The SYS test runs on the raw name before formatting; SYS needs no grants on its
                // own objects.
                if (clrMethod.SchemaName != "SYS")
                {
                    string schemaName = OracleUIVHelper.FormatIdentifier(clrMethod.SchemaName);
                    if (false == listSchemaNames.Contains(schemaName))
                    {
                        listSchemaNames.Add(schemaName);
                    }
                }
            }
            if (listSchemaNames.Count > 0)
            {
                string strSchemaNames = string.Empty;
                for (int i = 0; i < listSchemaNames.Count; i++)
                {
                    if (i > 0)
                    {
                        strSchemaNames += ", ";
                    }
                    strSchemaNames += listSchemaNames[i];
                }
                string libraryName = OracleUIVHelper.FormatIdentifier(m_assemblyLibrary);
                // Quotes the library name if formatting did not, so "SYS". is followed by a quoted
                // identifier.
                if (false == libraryName.StartsWith("\""))
                {
                    libraryName = "\"" + libraryName + "\"";
                }
                return new string[4]{"GRANT EXECUTE ON \"SYS\"." + libraryName + " TO " + strSchemaNames,
                    "GRANT EXECUTE ON \"SYS\".\"DBMS_CLR\" TO " + strSchemaNames,
                    "GRANT EXECUTE ON \"SYS\".\"DBMS_CLRTYPE\" TO " + strSchemaNames,
                    "GRANT EXECUTE ON \"SYS\".\"DBMS_CLRPARAMTABLE\" TO " + strSchemaNames};
            }
            else
            {
                // No methods, or only SYS methods, means no grants, and the empty array makes
                // callers skip the grant loop.
                return new string[0];
            }

        }

        /// <summary>
        /// Issues all grants first and then creates each method's wrapper. A grant failure stops
        /// everything before any wrapper is created.
        /// </summary>
        public void CreateStoredProceduresInDB(OracleUILCLRMethod[] clrMethods)
        {
            // exec grant on the assembly obje and DBMS_CLR and DBMS_CLRTYPE if the member schema is not SYS.
            OracleCommand cmd = null;
            try
            {
                cmd = new OracleCommand(String.Empty, m_conn.MeltalinConn);
                string[] grantSql = GetGrantExecuteSql(clrMethods);
                if (grantSql != null)
                {
                    for (int i = 0; i < grantSql.Length; i++)
                    {
                        cmd.CommandText = grantSql[i];
                        cmd.Parameters.Clear();
                        OracleUILHelper.ExecuteNonQuery(cmd);
                    }
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            // Each method is first created without overwrite, so an existing object is found as
            // ORA-00955 and the user can decide per method.
            foreach (OracleUILCLRMethod clrMethod in clrMethods)
            {
                try
                {
                    CreateStoredProcedureInDB(clrMethod, false);
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.CreateStoredProceduresInDB",
                        string.Format("Exception when creating stored procedure {0}.{1} in database", clrMethod.SchemaName, clrMethod.OracleMethodName),0, e);
                    if (e is OmoException)
                    {
                        if (((OmoException)e).ErrorCode == 955)
                        {
                            OracleVSGMsgBoxBtn result = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplaceCLRMethod),
                                    clrMethod.SchemaName + "." + clrMethod.OracleMethodName),
		                            0, OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.NoIcon);

                            // Yes replaces the object and moves to the next method. No leaves the
                            // existing object and also moves on. Cancel stops the whole run with
                            // OracleIntEx UserCancel.
                            if (result == OracleVSGMsgBoxBtn.Yes)
                            {
                                try
                                {
                                    CreateStoredProcedureInDB(clrMethod, true);
                                    continue;
                                }
                                catch (Exception e2)
                                {
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.CreateStoredProceduresInDB",
                                        string.Format("Exception when replacing stored procedure {0}.{1} in database", clrMethod.SchemaName, clrMethod.OracleMethodName), 0, e2);
                                    throw e2;
                                }
                            }
                            else if (result == OracleVSGMsgBoxBtn.Cancel)
                            {
                                throw new OracleIntEx(OracleIntExType.UserCancel);
                            }
                        }
                        else
                        {
                            // Any error other than ORA-00955 stops the loop, and the methods after
                            // it are not created.
                            throw e;
                        }
                    }
                    else
                    {
                        throw e;
                    }
                }
            }
        }
        /// <summary>
        /// Creates one PL/SQL function or procedure that wraps a CLR method. It shows progress in
        /// the output pane, adds the new object to the explorer, and rethrows any failure after
        /// cleanup.
        /// </summary>
        public void CreateStoredProcedureInDB(OracleUILCLRMethod clrMethod, bool bOverwrite)
        {
            // check function or procedure
            OracleRESStr str = OracleRESStr.NodeTypeProc;
            if (clrMethod.IsFunction)
            {
                str = OracleRESStr.NodeTypeFunc;
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                OracleSVCRes.GetString(str), clrMethod.SchemaName + "." + clrMethod.OracleMethodName));

            OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
            Function omoFunction = null;
            StoredProcedure omoSP = null;
            Exception exceptionToThrowBack = null;

            OracleCommand cmd = null;

            try
            {
                cmd = new OracleCommand(String.Empty, m_conn.MeltalinConn);

                // generate staement part
                string createStoredObjectSql = clrMethod.GenerateSQL(m_assemblyLibrary, bOverwrite);
                // SourceText must start at the FUNCTION or PROCEDURE keyword, so any text before
                // it in the generated SQL is dropped.
                int iStatementStarts = 0;

                // The explorer objects are built on the context's schema, which is initialized
                // first if needed, while their owner is set to the method's own schema.
                OracleUILConnCtx ctx = new OracleUILConnCtx(m_conn);

                // create the schema object
                Schema ownerSchema = ctx.OmoSchema;

                // in case the omoscheman is not initialized, initialize it.
                if (ownerSchema.IsInitialized == false)
                    ownerSchema.Initialize();

                if (clrMethod.IsFunction)
                {
                    // find where the FUNCTION keyword starts
                    iStatementStarts = createStoredObjectSql.IndexOf("FUNCTION", 0);
                    omoFunction = new Function(ownerSchema);
                    omoFunction.OwnerSchemaName = OracleUIVHelper.FormatIdentifier(clrMethod.SchemaName);
                    omoFunction.Name = OracleUIVHelper.FormatIdentifier(clrMethod.OracleMethodName);
                    // If the keyword is not found, IndexOf gives -1 and Substring throws; the
                    // catch below then reports the failure.
                    omoFunction.SourceText = createStoredObjectSql.Substring(iStatementStarts);
                    if (bOverwrite)
                    {
                        omoFunction.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
                    }
                    else
                    {
                        omoFunction.Create(false, OracleUILConn.AppendSchemaName);
                    }

                    // send a refresh after creating a new object.
                    omoFunction.Refresh();

                    // add the element to the OE
                    AddStoredProcedureToOE(omoFunction);
                }
                else
                {
                    // Same steps as the function branch, using the PROCEDURE keyword and a
                    // StoredProcedure object.
                    iStatementStarts = createStoredObjectSql.IndexOf("PROCEDURE", 0);
                    omoSP = new StoredProcedure(ownerSchema);
                    omoSP.OwnerSchemaName = OracleUIVHelper.FormatIdentifier(clrMethod.SchemaName);
                    omoSP.Name = OracleUIVHelper.FormatIdentifier(clrMethod.OracleMethodName);
                    omoSP.SourceText = createStoredObjectSql.Substring(iStatementStarts);
                    if (bOverwrite)
                    {
                        omoSP.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
                    }
                    else
                    {
                        omoSP.Create(false, OracleUILConn.AppendSchemaName);
                    }

                    // send a refresh after creating a new object.
                    omoSP.Refresh();

                    // add the element to the OE
                    AddStoredProcedureToOE(omoSP);
                }

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(
                    OracleRESStr.MsgSuccess),0,0));
            }
            catch (Exception e)
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(
                    OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.CreateStoredProcedureInDB",
                    string.Format("Exception when creating stored procedure {0}.{1} in database", clrMethod.SchemaName, clrMethod.OracleMethodName), 0, e);

                // ORA-00955 adds an "already exists" line; every other error shows its message.
                // All cases are rethrown unchanged, so CreateStoredProceduresInDB can tell
                // ORA-00955 apart.
                if (e is OmoException)
                {
                    if (((OmoException)e).ErrorCode == 955)
                    {
                        string strError = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectAlreadyExists),
                            clrMethod.SchemaName + "." + clrMethod.OracleMethodName);
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(strError);

                        exceptionToThrowBack = e;
                    }
                    else
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                        exceptionToThrowBack = e;
                    }
                }
                else
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                    exceptionToThrowBack = e;
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            if (omoFunction != null)
            {
                omoFunction = null;
            }
            if (omoSP != null)
            {
                omoSP = null;
            }
            // Throwing after the finally means the command is already disposed, and the done
            // footer is written only on success.
            if (exceptionToThrowBack != null)
            {
                throw exceptionToThrowBack;
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }
        /// <summary>
        /// Builds in one buffer the SQL that the deploy steps would run, without running it:
        /// library DDL, then grants, then one wrapper per method.
        /// </summary>
        public StringBuilder GetPreviewSql(bool copyAssemblySql, bool generateProcSql, OracleUILCLRMethod[] clrMethods, bool bOverwrite)
        {
            StringBuilder previewSql = new StringBuilder();
            if (copyAssemblySql)
            {
                // An empty result means building the library DDL failed, so that section is left
                // out instead of adding a lone terminator.
                string createLibrarySql = GetCreateLibrarySql(bOverwrite);
                if (false == createLibrarySql.Equals(string.Empty))
                {
                    previewSql.Append(createLibrarySql);
                    previewSql.Append(";\n/\n");
                }
                createLibrarySql = null;
            }
            if (generateProcSql)
            {
                string createObjectSql = string.Empty;
                // Grants end with ";" while PL/SQL bodies end with "/", matching how each kind of
                // statement is ended in a script.
                string[] grantSql = GetGrantExecuteSql(clrMethods);
                if (grantSql != null)
                {
                    for (int index = 0; index < grantSql.Length; index++)
                    {
                        previewSql.Append(grantSql[index]);
                        previewSql.Append(";\n");
                    }
                }
                foreach (OracleUILCLRMethod clrMethod in clrMethods)
                {
                    // The extra true argument asks for the preview form of the generated SQL,
                    // which may differ from the two-argument form used at execution.
                    createObjectSql = clrMethod.GenerateSQL(m_assemblyLibrary, true, bOverwrite);
                    if (false == createObjectSql.Equals(string.Empty))
                    {
                        previewSql.Append(createObjectSql);
                        previewSql.Append("\n/\n");
                    }
                    createObjectSql = null;
                }
            }
            return previewSql;
        }
        /// <summary>
        /// Thin pass-throughs to the package for the project list and per-project data.
        /// </summary>
        public string[] EnumProjects()
        {
            return OracleUILGlobal.VSGPkg.EnumProjects();
        }
        public string GetAssemblyNameOfProject(string projectName)
        {
            return OracleUILGlobal.VSGPkg.GetAssemblyPathOfProject(projectName);
        }
        public string[] GetIncludePathsOfProject(string projectName)
        {
            return OracleUILGlobal.VSGPkg.GetIncludePathsOfProject(projectName);
        }
        /// <summary>
        /// Fills each referenced assembly's Path from the project's references. It is
        /// all-or-nothing: if any one is not found it returns false and changes no path.
        /// </summary>
        public bool GetReferencePathsOfProject(OracleUILCLRRefAssembly[] refAssemblies)
        {
            if (m_projectName == null)
            {
                return false;
            }
            try
            {
                string[] names = new string[0];
                string[] paths = new string[0];
                GetReferencesOfProject(m_projectName, out names, out paths);
                // Found paths are kept aside so a failure part way does not leave some entries
                // updated.
                string[] findPaths = new string[refAssemblies.Length];
                for (int index = 0; index < refAssemblies.Length; index++)
                {
                    System.Reflection.AssemblyName findName = refAssemblies[index].Name;
                    bool bFind = false;
                    for (int iref = 0; iref < names.Length && false == bFind; iref++)
                    {
                        if (findName.Name.Equals(names[iref]) && paths[iref] != null && paths[iref].Length > 0)
                        {
                            // A match on the simple name is confirmed by loading the file's full
                            // name (version, culture, key), so a different version with the same
                            // name is rejected.
                            System.Reflection.AssemblyName checkedName = System.Reflection.AssemblyName.GetAssemblyName(paths[iref]);
                            if (findName.FullName.Equals(checkedName.FullName))
                            {
                                findPaths[index] = paths[iref];
                                bFind = true;
                            }
                        }
                    }
                    // One missing reference ends the search at once with false.
                    if (false == bFind)
                    {
                        return false;
                    }
                }
                for (int index = 0; index < refAssemblies.Length; index++)
                {
                    refAssemblies[index].Path = findPaths[index];
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.GetReferencePathsOfProject",
                    "Exception when getting path for the referenced assemblies using the project references path", 0, e);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns both arrays from the package; the loop above reads names and paths at the same
        /// index, so it expects them to be in the same order.
        /// </summary>
        public void GetReferencesOfProject(string projectName, out string[] refNames, out string[] refPaths)
        {
            OracleUILGlobal.VSGPkg.GetReferencesOfProject(projectName, out refNames, out refPaths);
        }
        /// <summary>
        /// Returns the folder of each reference path by cutting at the last backslash; paths with
        /// no backslash are skipped, and repeated folders are kept.
        /// </summary>
        public System.Collections.ArrayList GetReferencePathsOnlyOfProject(string ProjectName)
        {
            string[] refNames = null;
            string[] refPaths = null;

            OracleUILGlobal.VSGPkg.GetReferencesOfProject(ProjectName, out refNames, out refPaths);

            System.Collections.ArrayList allPath = new ArrayList(10);


            if (refPaths != null)
            {
                foreach(string path in refPaths)
                {
                    int indx = path.LastIndexOf('\\');

                    if (indx != -1)
                    {
                        allPath.Add(path.Substring(0, indx));
                    }
                }
            }
            return allPath;
        }
        /// <summary>
        /// Gives every method of every class the same default schema: the connection's owner if it
        /// is among the displayable schemas, otherwise the first displayable schema.
        /// </summary>
        public void SetDefaultSchemaNameForClassMethods(OracleUILCLRClass[] assemblyClasses)
        {
            string odOwner = m_conn.OmoConn.OwnerSchemaName;
            string defaultSchema = null;
            OracleUILConnCtx ctx = new OracleUILConnCtx(m_conn);
            string [] schemaNames = ctx.GetSchemasForDisplay();
            ctx = null;
            foreach (string name in schemaNames)
            {
                if (name.Equals(odOwner))
                {
                    defaultSchema = odOwner;
                    break;
                }
            }
            // An empty schema list makes this index throw, because no default can be chosen.
            if (defaultSchema == null)
            {
                defaultSchema = schemaNames[0];
            }
            int methodCount = 0;
            OracleUILCLRMethod assemblyMethod = null;
            foreach (OracleUILCLRClass assemblyClass in assemblyClasses)
            {
                methodCount = assemblyClass.MethodCount;
                assemblyMethod = null;
                // Overwrites any schema already set on the methods.
                for (int i = 0; i < methodCount; i++)
                {
                    assemblyMethod = assemblyClass.GetMethod(i);
                    assemblyMethod.SchemaName = defaultSchema;
                }
            }
        }
        /// <summary>
        /// Entry point that opens the wizard modally and returns true only if Run returned
        /// normally. A user cancel gives false, and other failures are logged and also give false.
        /// </summary>
        internal static bool RunCLRWizard(bool isOracleProject, string projectName, string assemblyName, ref OracleVsProjConfigData configData)
        {
            bool bRun = false;
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUILCLRWizard.RunCLRWizard",
                "Begin launching Oracle Deployment Wizard for .NET",0, null);
            try
            {
                // The explorer is created before the wizard so the explorer helpers called during
                // deployment have somewhere to add objects.
                OracleUILGlobal.CreateOE();
                OracleUILCLRWizard clrWizard = new OracleUILCLRWizard(isOracleProject, projectName, assemblyName, configData);
                try
                {
                    clrWizard.Run();
                    bRun = true;
                }
                catch (OracleIntEx ie)
                {
                    // A user cancel is expected and not logged. Other internal exceptions are
                    // logged and rethrown, but the outer catch takes them too, so they end as a
                    // false result.
                    if (ie.ExType != OracleIntExType.UserCancel)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.RunCLRWizard",
                            "Oracle Internal Exception when launching Oracle Deployment Wizard for .NET",0, ie);
                        throw ie;
                    }
                }
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizard.RunCLRWizard",
                   "Exception when launching Oracle Deployment Wizard for .NET",0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUILCLRWizard.RunCLRWizard",
                   "End launching Oracle Deployment Wizard for .NET",0, null);
            }

            // Stays false when the wizard was cancelled or any exception reached the catch blocks.
            return (bRun);
        }
    }
}

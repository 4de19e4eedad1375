using System;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Linq;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

using EnvDTE;
using EnvDTE80;
using VSLangProj;
using Microsoft.VisualStudio.Data.Services;



namespace Oracle.VsDevTools
{
	//////////////////////////////////////////
    // OracleUILCLRWizard
	//////////////////////////////////////////
	/// <summary>
	/// OracleUILCLRWizard class.
	/// </summary>
    public sealed class OracleUILCLRWizard : OracleUILDialogBase
	{
		#region Constants

        //
        // ODE version after 11.2.0.1.1 is the first version with .NET 4.0 support
        // odeVersion < "11.2.0.1.1" then  it's pre-.NET 4.0 support
        //            else  it's .NET 4.0 and post-4.0 support
        //
        public const string ODEVERSION_WITH40SUPPORT = "11.2.0.1.1";
		#endregion

		#region Private Variables

        private OracleUIVCLRWizard m_uivCLRWizard;
        private bool m_isOracleProject;                 // In an oracle project or not
        private string m_projectName;
        private string m_assemblyName;                  // Assembly name is the full path of the assembly file
        private string m_assemblyFilename;              // Assembly file name is only the file name part from Assembly name
        private string m_assemblySubdir;                // Assembly subdir is the directory in ORACLECLRDIR where assembly should be copied
        private string m_assemblyLibrary;
        private OracleUILConn m_conn;
        private OracleVsProjConfigData m_configData;
        private string m_odeVersion;                    // ODE version from the database
        private Dictionary<string, string> m_projAssemblyPath;  // Dictionary to store project chosen in the project filter and the related assembly name
		#endregion

		#region Constructors / Destructors (and related) Methods

		/// <summary>
		/// Default constructor.
		/// </summary>
		public OracleUILCLRWizard() : this(false, null, null, null)
		{
		}

        /// <summary>
        /// Full constructor.
        /// </summary>
        /// <param name="isOracleProject"></param>
        /// <param name="projectName"></param>
        /// <param name="assemblyName"></param>
        /// <param name="configData"></param>
        public OracleUILCLRWizard(bool isOracleProject, string projectName, string assemblyName, OracleVsProjConfigData configData)
		{
			OracleSVCDbg.EnterFxn();
			m_uivCLRWizard = null;
			
            // Where is this wizard invoked from: properties page or command menu
            // Default TRUE: from the project properties page
            m_isOracleProject = isOracleProject;

			m_projectName = null;
			m_assemblyName = null;
			m_assemblyFilename = null;
            m_assemblySubdir = null;
			m_assemblyLibrary = null;
			m_conn = null;
			m_configData = configData;
            m_odeVersion = null;
            m_projAssemblyPath = new Dictionary<string, string>();

            // Both branches keep the project name, but only the non-project path fixes the
            // assembly path now. From an Oracle project the assembly is resolved later, when
            // ProjectName is set.
            if (m_isOracleProject)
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
 				// The view is created only after every field is set, because it receives this
 				// object and may read its state while building.
 				m_uivCLRWizard = new OracleUIVCLRWizard(this);
				this.UIVDialog = m_uivCLRWizard;
			}
			finally
			{
				OracleSVCDbg.ExitFxn();
			}
		}

		#endregion
		
		#region Overridden Methods

		/// <summary>
		/// Pre-display operations.
		/// </summary>
		protected override void PreRun()
		{
		}

		/// <summary>
		/// Post-display operations.
		/// </summary>
		/// <param name="result">Dialog result code</param>
		protected override void PostRun(DialogResult result)
		{
			// Any result other than OK, including closing the window, marks the wizard as
			// cancelled so callers can tell a completed run from an abandoned one.
			if (this.UIVDialog.DialogResult != DialogResult.OK)
			{
				this.SetCancelled(true);
			}
		}

		#endregion
		
		#region Public Properties

        /// <summary>
        /// Is Wizard run from an Oracle Project or not
        /// true : from the project properties page
        /// false: from the Microsoft Visual Studio 2010 menu item (from non-oracle project)
        ///        however Oracle .NET data providers are allowed to be registered etc as usual
        /// </summary>
        public bool isOracleProject
        {
            get { return m_isOracleProject; }
            set { m_isOracleProject = value; }
        }

        /// <summary>
        /// Project Name
        /// </summary>
        public string ProjectName
        {
            get { return m_projectName; }
            set
            {
                m_projectName = value;
                // A null project clears the assembly name and file name. Otherwise the assembly
                // path is looked up from the project, and that lookup is cached per project name.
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

        /// <summary>
        /// Assembly full name: full path
        /// </summary>
		public string AssemblyName
		{
			get { return m_assemblyName; }
			set 
            {
                SetAssemblyName(value);
                // Typing an assembly path by hand breaks the link to any project, so later
                // reference resolution through the project returns false.
                m_projectName = null;   // If set assembly name manually, set project name to null
            }
		}

        /// <summary>
        /// Internal function to set assembly name and file name
        /// </summary>
        /// <param name="value"></param>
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
                    // Only the file-name part is kept, for example "C:\bin\Foo.dll" gives
                    // "Foo.dll". An invalid path leaves the file name null and is logged, not
                    // thrown.
                    m_assemblyFilename = new FileInfo(m_assemblyName).Name;
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    m_assemblyFilename = null;
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUILCLRWizard.SetAssemblyName",
                        string.Format("Exception when setting assembly name {0} and finding name of related Oracle Database Library Object", m_assemblyName), 
                        0, ex);
                }
            }
        }

        /// <summary>
        /// Assembly file name: no path and only file name with extension
        /// </summary>
        public string AssemblyFilename
        {
            get { return m_assemblyFilename; }
        }

        /// <summary>
        /// LIBRARY: OJVM library object name given by user
        /// </summary>
		public string AssemblyLibrary
		{
			get { return m_assemblyLibrary; }
			set 
            {
                string parsedLibraryName = null;
                try
                {
                    // The value is parsed as an identifier and kept unquoted; its users format it.
                    // If parsing throws, the setter returns early and the previous library name
                    // stays in place.
                    OracleUIVHelper.ParseIdentifier(value, out parsedLibraryName, true);
                }
                catch (Exception ex)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUILWizardLoader.AssemblyLibrary",
                        string.Format("Exception when parsing Library name {0}", value), 
                        0, ex);

                    return;
                }

                m_assemblyLibrary = parsedLibraryName;
            }
		}

        /// <summary>
        /// Subdirectory: Directory under ORACLECLRDIR
        /// This can be ''/'\ separated paths or simply spaces or empty
        /// </summary>
        public string AssemblySubdir
        {
            get { return m_assemblySubdir; }
            set { m_assemblySubdir = value; }
        }

        /// <summary>
        /// Connection: Oracle Database connection 
        /// </summary>
		public OracleUILConn Conn
		{
			get { return m_conn; }
			set { m_conn = value; }
		}

        /// <summary>
        /// Configuration data - which was passed in the constructor
        /// </summary>
		public OracleVsProjConfigData ConfigurationData
		{
			get { return m_configData; }
			set { m_configData = value; }
		}

        /// <summary>
        /// ODE Version from the database
        /// </summary>
        public string ODEVersionInDB
        {
            get
            {
                // The version is cached. While the query runs it holds an empty string. It stays
                // empty if DBMS_CLR or GETDBMSCLRVERSION is not found, and becomes null on an
                // exception, so the next read queries again.
                if (m_odeVersion == null)
                {
                    // Initialize to an empty string
                    m_odeVersion = string.Empty;
                    try
                    {
                        OracleUILConnCtx uilConnCtx = new OracleUILConnCtx(m_conn);

                        PackageCollection packageclts = uilConnCtx.GetPackages(false, false, false);
                        if (packageclts != null)
                        {
                            // Find DBMS_CLR package 
                            Package pkg = packageclts.GetByNameAndOwnerSchema("\"SYS\".\"DBMS_CLR\"") as Package;

                            if (pkg != null)
                            {
                                // Initialize OMO Package if necessary
                                if (!pkg.IsInitialized)
                                {
                                    pkg.Initialize();
                                }

                                // Refresh OMO Package
                                pkg.Refresh();

                                // Locate GETDBMSCLRVERSION
                                PackageMethodCollection packageMethodCol = pkg.Methods;
                                PackageMethod packageMethod = packageMethodCol["GETDBMSCLRVERSION"] as PackageMethod;
                                if (packageMethod != null)
                                {
                                    // Initialize OMO Package Method if necessary
                                    if (!packageMethod.IsInitialized)
                                    {
                                        packageMethod.Initialize();
                                    }

                                    // Set the data type of the return value and the size
                                    packageMethod.ReturnValue.DataType.PLSQLType = Oracle.Management.Omo.PLSQLType.VARCHAR2;
                                    // The return value is declared as VARCHAR2 of 256 so the
                                    // version text can be bound as output.
                                    packageMethod.ReturnValue.DataType.Size = 256;

                                    // Execute the method
                                    try
                                    {
                                        packageMethod.Execute();

                                    }
                                    catch (Oracle.Management.Omo.OmoException possibleOmoEx)
                                    {
                                        // 4068 means the package state was discarded;
                                        // executing once more is expected to succeed

                                        if (4068 == possibleOmoEx.ErrorCode)
                                        {
                                            // Error 4068 gets exactly one retry. A second failure,
                                            // or any other OMO error, goes to the outer catch and
                                            // the version becomes null.
                                            packageMethod.Execute();
                                        }
                                        else
                                        {
                                            throw possibleOmoEx;
                                        }
                                    }

                                    // Get the return value and update the member variable
                                    m_odeVersion = packageMethod.ReturnValue.Value.ToString();

                                }
                                
                            }

                        }

					}
					catch (Exception ex)
					{
						m_odeVersion = null;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUILCLRWizard.ODEVersionInDB",
                            "Exception when getting ODE version in database",
                            0, ex);
                    }
				}

				return m_odeVersion;
			}
		}


        /// <summary>
        /// Get library names of library objects that have the same file name of the assembly file name given
        /// </summary>
        /// <param name="assemblyFilename"></param>
        /// <returns>Returns string array of library names that have the same file name of the given assembly</returns>
        public string[] GetLibraryNames(string assemblyFilename)
        {
            string[] returnValue = null;

            // Empty input and a missing connection both return an empty array rather than null, so
            // callers can always iterate the result.
            if ((assemblyFilename == null) || (assemblyFilename.Length == 0))
            {
                return new string[0];
            }

            if( m_conn == null )
            {
                return new string[0];
            }

            try
            {
                OracleUILConnCtx connCtx = new OracleUILConnCtx(m_conn);
                Oracle.Management.Omo.AssemblyCollection omoAssemblies = connCtx.GetAssemblies();

                ArrayList aList = new ArrayList();
                foreach (DataRowView row in omoAssemblies.GetDataRows("SYS"))
                {
                    // Only the file-name part of each library's file spec is compared, and the
                    // comparison is ordinal and case-sensitive. "Foo.dll" does not match
                    // "foo.DLL".
                    FileInfo fileInfo = new FileInfo(row[Oracle.Management.Omo.DataColumnMapping.AssemblyFILE_SPEC] as string);
                    if (assemblyFilename.Equals(fileInfo.Name))
                    {
                        aList.Add(row[Oracle.Management.Omo.DataColumnMapping.AssemblyNAME] as string);
                    }
                }

                // Any failure while reading the assemblies gives an empty array, never a partial
                // list.
                returnValue = new String[aList.Count];
                aList.CopyTo(returnValue);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                returnValue = new String[0];
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILCLRWizard.GetLibraryNames",
                    string.Format("Exception when getting library objects that have the same file name as assembly file name {0}", assemblyFilename),
                    0, ex);
            }

            return returnValue;
        }

		#endregion

		#region Public Methods

        /// <summary>
        /// Create omo-assembly object to use its SQL generating methods
        /// </summary>
        /// <returns>omo assembly object</returns>
        private Oracle.Management.Omo.Assembly CreateOmoAssembly()
        {
            // File name, library and subdirectory must all be set before SQL can be generated. An
            // empty subdirectory is allowed; only null is rejected.
            OracleSVCDbg.ThrowIf(m_assemblyFilename == null);
            OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
            OracleSVCDbg.ThrowIf(m_assemblySubdir == null);

            Oracle.Management.Omo.Assembly omoAssembly = new Oracle.Management.Omo.Assembly(m_conn.OmoConn.OwnerSchema); // do not init the object to prevent unnecessary connection to the database
            omoAssembly.Name = OracleUIVHelper.FormatIdentifier(m_assemblyLibrary);

            string assemblyClrPath = GetDeployAssemblyPath();
            // With an empty deploy path, AssemblyPath is left unset on the OMO object. Otherwise
            // it is the deploy path plus a backslash plus the file name, for example
            // "$ORACLE_HOME\bin\clr\sub\Foo.dll".
            if (assemblyClrPath != null && assemblyClrPath.Length > 0)
            {
                omoAssembly.AssemblyPath = assemblyClrPath + "\\" + m_assemblyFilename;
            }

            return omoAssembly;
        }

        /// <summary>
        /// Get Create(Or replace)-Library-Assembly_Object SQL statement generated by omo
        /// </summary>
        /// <param name="bOverwrite">true: create or replace omo assembly, false: create omo assembly</param>
        /// <returns></returns>
        private string GetCreateLibrarySql(bool bOverwrite)
        {
            string returnValue = string.Empty;

            // A failure here is logged and yields an empty string, which the preview treats as
            // "nothing to show".
            try
            {
                Oracle.Management.Omo.Assembly omoAssembly = CreateOmoAssembly();

                // Get Create Library sql statement
                if (bOverwrite)
                {
                    returnValue = omoAssembly.GetCreateOrReplaceSQL(OracleUILConn.AppendSchemaName);
                }
                else
                {
                    returnValue = omoAssembly.GetCreateSQL(OracleUILConn.AppendSchemaName);
                }

                omoAssembly = null;

            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILCLRWizard.GetCreateLibrarySql",
                    "Exception when generating Create Library SQL statement",
                    0, ex);
            }

            return returnValue;
        }

        private void AddAssemblyToOE(Oracle.Management.Omo.Assembly omoAssembly)
        {
            OracleProviderInterfaceSEUtilities.AddAssemblyObjectToSE(ref m_conn, omoAssembly);
        }

        private void AddStoredProcedureToOE(FunctionProcedureBase omoObj)
        {
            OracleProviderInterfaceSEUtilities.AddStoredProcedureObjectToSE(ref m_conn, omoObj);
        }

        /// <summary>
        /// Create a library object for the assembly file,
        /// with the assembly path under the deployment directory
        /// and the subdirectory given by the user if there is one.
        /// </summary>
        public void CreateLibraryObject(bool bOverwrite)
        {
            DbCommand cmd = null;
            Oracle.Management.Omo.Assembly omoAssembly = null;    // Omo assembly
            Exception ex = null;

            // Display message box heading in output window
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                OracleSVCRes.GetString(OracleRESStr.NodeTypeCLRAssembly),
                ("SYS." + m_assemblyLibrary)));

			try
			{
                OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);

                omoAssembly = CreateOmoAssembly(); // Omo assembly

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
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
				    OracleSVCRes.GetString(OracleRESStr.MsgFailed),
					"1", "0"));

                // If exception ex is ORA-955, return the exception and let the caller of this function to handle the exception
                if ((e is OmoException) && (955 == ((OmoException)e).ErrorCode))
                {
                    // Error 955 means the library object already exists. The existing name is
                    // reported before deciding which exception to hand back.
                    if (omoAssembly != null)
                    {
                        string msg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectAlreadyExists),
                            omoAssembly.OwnerSchemaName + omoAssembly.Name);
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                    }

                    // When overwriting, the original OMO error goes back to the caller. Without
                    // overwrite it becomes LibraryObjExists, so the caller can offer to replace
                    // the object.
                    if (bOverwrite)
                    {
                        ex = e;
                    }
                    else
                    {
                        ex = new OracleIntEx(OracleIntExType.LibraryObjExists);
                    }
                }
                else
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                    ex = e;
                }

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILCLRWizard.CreateLibraryObject",
                    string.Format("Exception when creating library object {0}.{1}",
                        omoAssembly != null ? omoAssembly.OwnerSchemaName : null,
                        omoAssembly != null ? omoAssembly.Name : null),
                    0, ex);
            }

            // The header, failure text and log entry are written before the saved exception is
            // rethrown. The done footer is therefore shown only on success.
            if (omoAssembly != null)
            {
                omoAssembly = null;
            }

            // Release DbCommand
            if( cmd != null )
            {
                cmd.Dispose();
            }

            // Throw if something went wrong
            if( ex != null )
            {
                throw ex;
            }

            // Display message box footer in output window
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }

        /// <summary>
        /// Copy the CLR assembly file into the Oracle sever machine.
        /// This function only creates a BLOB in the Oracle server machine,
        /// copies the assembly file into the target directory
        /// and creates the library object.
        /// </summary>
        public void CopyAssembly(bool bOverwrite)
        {
            DbConnection conn = null;
            DbCommand cmd = null;
            DbCommand cmdBlob = null;
            string directory = null;

             // Display message box heading in output window
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                OracleSVCRes.GetString(OracleRESStr.NodeTypeCLRAssembly),
                ("SYS." + m_assemblyLibrary)));

            try
            {
                // The source path, file name, library and subdirectory must be set before anything
                // is sent to the server.
                OracleSVCDbg.ThrowIf(m_assemblyName == null);
                OracleSVCDbg.ThrowIf(m_assemblyFilename == null);
                OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
                OracleSVCDbg.ThrowIf(m_assemblySubdir == null);

                // Get connection and prepare commands to use it
                conn = m_conn.MeltalinConn;
                // Two commands share one connection. cmdBlob creates the temporary directory
                // object, and cmd checks, copies into and finally drops it.
                DbProvider dbProvider = DbProvider.GetInstance(conn);
                
                cmd = dbProvider.CreateDbProviderCommand();
                cmd.Connection = conn;
                
                cmdBlob = dbProvider.CreateDbProviderCommand();
                cmdBlob.Connection = conn;

                // Check to see if the assembly file with the same name already exists
                // in the target directory
                directory = GetDirectory( cmdBlob );
                // The existence check runs only without overwrite, and always before any bytes are
                // written, so an existing file is never partly replaced.
                if( !bOverwrite && FileExists( cmd, directory, m_assemblyFilename ) )
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgAssemblyAlreadyExists),
                        m_assemblyFilename));

                    throw new OracleIntEx( OracleIntExType.AssemblyExists );
                }

                // Copy CLR assembly file into Oracle Server Machine
                this.CopyFile(cmd, directory, m_assemblyFilename, m_assemblyName);
                string libNameMsg = m_assemblyFilename;
                // The extension is removed only for the message. For example "Foo.Bar.dll" is
                // shown as "Foo.Bar", and a name without a dot is shown unchanged.
                int extIndex = libNameMsg.LastIndexOf(".");
                if (-1 != extIndex)
                {
                    libNameMsg = libNameMsg.Substring(0, extIndex);
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgCopiedAssembly),
                    libNameMsg));

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgSuccess), "0", "0"));

                // Create Library Object
                Oracle.Management.Omo.Schema schema = m_conn.OmoConn.OwnerSchema;
                // The owner schema must be initialized before the OMO assembly is built from it.
                if (!schema.IsInitialized)
                {
                    schema.Initialize();
                }

                Oracle.Management.Omo.Assembly omoAssembly = CreateOmoAssembly(); // Omo assembly

                // Create the assembly always with overwrite permission
                omoAssembly.CreateOrReplace(OracleUILConn.AppendSchemaName);

                // Update Global Explorer
                AddAssemblyToOE(omoAssembly);
                
                // Release
                omoAssembly = null;
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), "0", "0"));
            }
			catch (Exception e)
			{
				// OracleIntEx exceptions are already reported, so don't repeat the message
                if (!(e is OracleIntEx))
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                }
				
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
				    OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILCLRWizard.CopyAssembly",
                    string.Format("Exception when copying assembly to database"),
                    0, e);
				throw e;
			}
			finally
			{
                // Free temporary directory
                this.FreeDirectory(cmd, directory);

				// Release DbCommand
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (cmdBlob != null)
				{
					cmdBlob.Dispose();
				}

                // Display message box footer in output window
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
			}
        }


        /// <summary>
        /// Copy referenced assemblies into Oracle server machine.
        /// </summary>
        public void CopyRefAssemblies(bool bOverwrite, OracleUILCLRRefAssembly[] refAssemblies)
        {
            DbConnection conn = null;
            DbCommand cmd = null;
            DbCommand cmdBlob = null;
            string directory = null;

            // Assume there are no files in the target directory
            for (int i = 0; i < refAssemblies.Length; i++)
            {
                refAssemblies[i].Exists = false;
            }

            // Display message box heading in output window
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(OracleSVCRes.GetString(OracleRESStr.MsgCopyingRefAssemblies));

            try
            {
                OracleSVCDbg.ThrowIf(m_assemblyName == null);
                OracleSVCDbg.ThrowIf(m_assemblyFilename == null);
                OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
                OracleSVCDbg.ThrowIf(m_assemblySubdir == null);

                // Get connection and prepare commands to use it
                conn = m_conn.MeltalinConn;
                DbProvider dbProvider = DbProvider.GetInstance(conn);

                cmd = dbProvider.CreateDbProviderCommand();
                cmd.Connection = conn;

                cmdBlob = dbProvider.CreateDbProviderCommand();
                cmdBlob.Connection = conn;

                // Check to see if the ref assembly file with the same name already exists
                // in the target database directory and throw if one is found and no overwrite
                directory = GetDirectory(cmdBlob);
                // Every file is checked before throwing, so all conflicts are listed together and
                // each Exists flag is accurate.
                if (!bOverwrite)
                {
                    bool bExists = false;
                    for (int i = 0; i < refAssemblies.Length; i++)
                    {
                        refAssemblies[i].Exists = FileExists(cmd, directory, refAssemblies[i].File);
                        if (refAssemblies[i].Exists)
                        {
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                                OracleSVCRes.GetString(OracleRESStr.MsgRefAssemblyAlreadyExists),
                                refAssemblies[i].File));
                            bExists = true;
                        }
                    }
                    if (bExists)
                    {
                        throw new OracleIntEx(OracleIntExType.AssemblyExists);
                    }
                }

                // Copy anyway (if file exists, it will be overwritten)
                for (int i = 0; i < refAssemblies.Length; i++)
                {
                    this.CopyFile(cmd, directory, refAssemblies[i].File, refAssemblies[i].Path);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgCopiedRefAssembly),
                        refAssemblies[i].Name.Name));
                }

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), "0", "0"));
            }
            catch (Exception e)
            {
                // OracleIntEx exceptions are already reported, so don't repeat the message
                if (!(e is OracleIntEx))
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                }

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILCLRWizard.CopyRefAssemblies",
                    "Exception when copying referenced assemblies to database",
                    0, e);
                throw e;
            }
            finally
            {
                // Free temporary directory
                this.FreeDirectory(cmd, directory);

                // Release DbCommand
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (cmdBlob != null)
                {
                    cmdBlob.Dispose();
                }

                // Display message box footer in output window
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
        }


        /// <summary>
		/// Get Directory for the CLR Assembly
		/// </summary>
		/// <returns>Temporary directory for the CLR assembly</returns>
        public string GetDirectory( DbCommand cmdSubdir )
		{
            DbDataAdapter dba = null;
            DataTable clrdir = null;
			string clrDirectory = string.Empty;

			try
			{
                // Read name for ORACLECLRDIR
                cmdSubdir.Parameters.Clear();
                DbProvider dbProvider = DbProvider.GetInstance(cmdSubdir.Connection);
                // Only directory objects owned by SYS are read. The same table is reused below to
                // choose a temporary name that does not collide.
                cmdSubdir.CommandText = "SELECT DIRECTORY_NAME, DIRECTORY_PATH FROM ALL_DIRECTORIES WHERE OWNER = 'SYS'";
                dba = dbProvider.CreateDbProviderDataAdapter();
                clrdir = new DataTable();
                dba.SelectCommand = cmdSubdir;
                dba.Fill(clrdir);
				DataRow[] dataRows = clrdir.Select("DIRECTORY_NAME = 'ORACLECLRDIR'");
				if (0 == dataRows.Length)
				{
					// Without an ORACLECLRDIR directory object there is no base path to deploy
					// under, so the copy cannot go ahead.
					throw new Exception("Directory ORACLECLRDIR does not exist.");
				}

                // Use ORACLECLRDIR directly if there is no subdirectory on a non-pluggable database
                if (!m_conn.OmoConn.IsPluggableDB)
                {
                    // On a non-pluggable database with no subdirectory, the shared ORACLECLRDIR is
                    // used directly. Nothing is created, and FreeDirectory never drops it.
                    if (m_assemblySubdir == null || m_assemblySubdir.Length == 0)
                    {
                        return "ORACLECLRDIR";
                    }
                }

                DataRow dataRow = dataRows[0];

                // On a pluggable database a temporary directory is always created, even when there
                // is no subdirectory. Its path is the ORACLECLRDIR path plus any subdirectory.
                string clrHomePath = ((string)dataRow["DIRECTORY_PATH"]).Trim();
                string deployAssemblyPath = GetDeployAssemblyPath(clrHomePath);

                // Create unique directory name
                clrDirectory = "ORACLECLRTEMPDIR";
                int dirNumber = 2;
                // The first unused name is taken: ORACLECLRTEMPDIR, then ORACLECLRTEMPDIR2,
                // ORACLECLRTEMPDIR3 and so on. The check is only against the snapshot read above.
                while (true)
                {
                    dataRows = clrdir.Select(string.Format("DIRECTORY_NAME = '{0}'", clrDirectory));
                    if (dataRows.Length == 0)
                    {
                        break;
                    }
                    clrDirectory = "ORACLECLRTEMPDIR" + dirNumber;
                    dirNumber++;
                }


                // Create temporary directory
                cmdSubdir.CommandText = string.Format("CREATE DIRECTORY {0} AS '{1}'", clrDirectory, deployAssemblyPath.Replace("'", "''"));
                // Single quotes in the path are doubled for the SQL literal, for example
                // "C:\O'Hara\clr" becomes 'C:\O''Hara\clr'. The directory name itself comes from
                // the loop above and has no quotes.
                cmdSubdir.Parameters.Clear();
                OracleUILHelper.ExecuteNonQuery(cmdSubdir);
            }
			finally
			{
				// Release data adapter
				if (dba != null)
				{
					dba.Dispose();
				}
				if (clrdir != null)
				{
					clrdir.Dispose();
				}
			}

            return clrDirectory;
		}

        /// <summary>
		/// Free Temporary Directory for the CLR Assembly
		/// </summary>
        public void FreeDirectory( DbCommand cmd , string clrDirectory )
        {
            // Only directory names created by GetDirectory are dropped. Null, empty and the shared
            // ORACLECLRDIR are left alone.
            if (clrDirectory != null && clrDirectory.Length > 0 && (! clrDirectory.Equals( "ORACLECLRDIR" )))
            {
                cmd.CommandText = string.Format("DROP DIRECTORY {0}", clrDirectory);
                cmd.Parameters.Clear();

                try
                {
                    // A failed drop is only logged, so it cannot hide the original error from the
                    // copy that is being cleaned up.
                    OracleUILHelper.ExecuteNonQuery(cmd);
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUILCLRWizard.FreeDirectory",
                        string.Format("Exception when dropping directory object {0} in database", clrDirectory),
                        0, ex);
                }
            }
        }

        /// <summary>
		/// Check that the assembly file already exists in the target directory.
		/// </summary>
		/// <param name="cmd">DbProvider command</param>
        /// <param name="clrDirectory">Target directory</param>
        /// <param name="assemblyFilename">File name</param>
		/// <returns>true if file found, false otherwise</returns>
        public bool FileExists(DbCommand cmd, string clrDirectory, string assemblyFilename)
        {
            DbProvider dbProvider = DbProvider.GetInstance(cmd.Connection);
            DbParameter dirParam = null;                // directory object name parameter
                                                        // (it is the oracle directory object name
                                                        // that refers to the path at which a dll assembly is schedueled to be copied to)
            DbParameter filenameParam = null;           // the assembly file name parameter (baseName + extension)
            DbParameter isxParam = null;                // file existence status parameter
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
            cmd.Parameters.Clear();
            
            // DIRECTORY takes the name of a directory object such as ORACLECLRDIR, not a
            // file-system path.
            dirParam = dbProvider.CreateDbProviderParameter("DIRECTORY", "Varchar2", clrDirectory, ParameterDirection.Input );
            cmd.Parameters.Add(dirParam);
            
            filenameParam = dbProvider.CreateDbProviderParameter("FILENAME", "Varchar2", assemblyFilename, ParameterDirection.Input );
            cmd.Parameters.Add(filenameParam);
            
            isxParam = dbProvider.CreateDbProviderParameter();
            isxParam.ParameterName = "FILEEXISTS";
            isxParam.DbType = DbType.Decimal;
            isxParam.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(isxParam);
            OracleUILHelper.ExecuteNonQuery(cmd);

            // The output is compared as text, so a decimal value of 1 reads as "1" and anything
            // else counts as missing.
            bool fileExists = (isxParam.Value.ToString() == "1");
            return fileExists;
        }

        /// <summary>
        /// Copy CLR Assembly File
        /// </summary>
        public void CopyFile(DbCommand cmd, string clrDirectory, string assemblyFilename, string assemblyName)
        {
            DbConnection conn = cmd.Connection;
            DbProvider dbProvider = DbProvider.GetInstance(conn);
            DbParameter fileDataParam = null;
            DbParameter dirNameParam = null;
            DbParameter fileNameParam = null;
            DbParameter subdirExistsParam = null;
            object blob = null;

            try
            {
                // Create PLSQL block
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

                // Copy file into blob
                blob = dbProvider.CreateOracleBlob(conn);
                // The whole local file is appended to a temporary BLOB before binding, so the
                // PL/SQL block receives the complete contents in one call.
                ReadAssembly(conn, assemblyName, blob);

                // Fill in parameters and call procedure
                fileDataParam = dbProvider.CreateDbProviderParameter("FILEDATA", "Blob", blob, ParameterDirection.Input );
                cmd.Parameters.Add(fileDataParam);
                dirNameParam = dbProvider.CreateDbProviderParameter("DIRECTORY", "Varchar2", clrDirectory, ParameterDirection.Input);
                cmd.Parameters.Add(dirNameParam);
                
                fileNameParam = dbProvider.CreateDbProviderParameter("FILENAME", "Varchar2", assemblyFilename, ParameterDirection.Input);
                cmd.Parameters.Add(fileNameParam);
                subdirExistsParam = dbProvider.CreateDbProviderParameter();
                subdirExistsParam.ParameterName = "DIRECTORYEXISTS";
                subdirExistsParam.DbType = DbType.Int16;
                // The status is InputOutput and Int16 so the value read back can be cast to short
                // below. A value of 0 means fopen raised INVALID_OPERATION, which is reported as a
                // missing subdirectory.
                subdirExistsParam.Direction = ParameterDirection.InputOutput;
                cmd.Parameters.Add(subdirExistsParam);
                OracleUILHelper.ExecuteNonQuery(cmd);

                if ((short)subdirExistsParam.Value == 0)
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSubDirNotExists),
                        m_assemblySubdir));

                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgSubDirNotExists),
                        0U, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                    throw new OracleIntEx(OracleIntExType.SubdirNotExists);
                }
            }
            finally
            {
                if (blob != null)
                {
                    // The temporary BLOB is closed and then disposed on every path, including when
                    // the subdirectory is missing.
                    dbProvider.CloseBlob(blob);
                    dbProvider.DisposeBlob(blob);
                }
            }
        }

        /// <summary>
        /// Read Assembly
        /// </summary>
        public void ReadAssembly(DbConnection conn, string filename, object blob)
        {
            DbProvider dbProvider = DbProvider.GetInstance(conn);
            // 32767 matches the RAW(32767) buffer in the server-side loop. For example a
            // 70000-byte file is appended as 32767, 32767 and 4466 bytes.
            const int chunkSize = 32767;
            byte[] buffer = new byte[chunkSize];
            int amount = 0;
            FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read);
            // Read returns 0 only at end of file, so a zero-length file leaves the BLOB empty and
            // writes an empty file on the server.
            while ((amount = file.Read(buffer, 0, chunkSize)) != 0)
            {
                dbProvider.AppendToBlob(blob, buffer, 0, amount);
            }
            file.Close();
        }


        /// <summary>
		/// Get GRANT EXECUTE SQL statements
		/// </summary>
        /// <returns>string array that has GRANT SQL statements</returns>
        private string[] GetGrantExecuteSql(OracleUILCLRMethod[] clrMethods)
        {
			OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);
			ArrayList schemaList = new ArrayList();
			string quotedSchemaName;
			// Grantees are the distinct quoted schemas of the methods, with SYS excluded. For
			// example methods in SCOTT, SCOTT and HR give the grantees "SCOTT" and "HR".
			foreach (OracleUILCLRMethod clrMethod in clrMethods )
			{
				// Do not grant to SYS
				if (clrMethod.SchemaName != "SYS")
				{
					quotedSchemaName = OracleUIVHelper.FormatIdentifier(clrMethod.SchemaName);
					if (!schemaList.Contains(quotedSchemaName))
					{
						schemaList.Add(quotedSchemaName);
					}
				}
			}
			// If every method is in SYS, or there are no methods, no GRANT is produced and an
			// empty array is returned.
			if (schemaList.Count > 0)
			{
				// Format the names for grant
				string grantee = string.Empty;
				// The grantees are joined with ", ", for example "SCOTT", "HR", so each statement
				// grants to all of them at once.
				for (int i = 0; i < schemaList.Count; i++)
				{
					if (i > 0)
					{
						grantee += ", ";
					}
                                       grantee += (string)schemaList[i];
				}
				
				string assemblyName = OracleUIVHelper.FormatIdentifier(m_assemblyLibrary);
				// The library name is forced into double quotes so the statement always reads
				// "SYS"."NAME".
				if (! assemblyName.StartsWith("\""))
				{
					assemblyName = "\"" + assemblyName + "\"";
				}

                // The grants cover the library object and the three DBMS_CLR packages that the
                // generated wrappers call.
                return new string[] {
					"GRANT EXECUTE ON \"SYS\"." + assemblyName + " TO " + grantee,
					"GRANT EXECUTE ON \"SYS\".\"DBMS_CLR\" TO " + grantee,
					"GRANT EXECUTE ON \"SYS\".\"DBMS_CLRTYPE\" TO " + grantee,
					"GRANT EXECUTE ON \"SYS\".\"DBMS_CLRPARAMTABLE\" TO " + grantee };
            }

            return new string [0];

        }


        /// <summary>
		/// Generate methods with the specified information and Create each of stored procedures in database
		/// </summary>
		public void CreateStoredProceduresInDB(OracleUILCLRMethod[] clrMethods)
		{
			DbCommand cmd = null;

            // Issue GRANT EXECUTE 
			try
			{
				DbConnection conn = m_conn.MeltalinConn;
				DbProvider dbProvider = DbProvider.GetInstance(conn);
                // The grants run before any wrapper is created. A failed grant propagates and no
                // procedure is attempted.
                cmd = dbProvider.CreateDbProviderCommand(string.Empty, conn);
				
                // GRANT EXECUTE statements
                string[] grantSqls = this.GetGrantExecuteSql(clrMethods);
                if (grantSqls != null)
                {
                    for (int i = 0; i < grantSqls.Length; i++)
                    {
                        cmd.CommandText = grantSqls[i];
                        cmd.Parameters.Clear();
                        OracleUILHelper.ExecuteNonQuery(cmd);
                    }
                }
			}
			finally
			{
				if( cmd != null )
				{
					cmd.Dispose();
				}
			}
			
			// Create SQL statements
			
			foreach (OracleUILCLRMethod m in clrMethods)
			{
				try
				{
					// Each method is first created without overwrite, so an existing object
					// surfaces as error 955 and the user is asked about it.
					CreateStoredProcedureInDB(m, false);
				}
				catch (Exception ex)
				{
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUILCLRWizard.CreateStoredProceduresInDB",
                        string.Format("Exception when creating stored procedure {0}.{1} in database", m.SchemaName, m.OracleMethodName),
                        0, ex);
					if (ex is OmoException && 955 == ((OmoException)ex).ErrorCode)
					{
						// Yes replaces the object, No skips it and moves on to the next method,
						// and Cancel stops all remaining methods with UserCancel.
						OracleVSGMsgBoxBtn msgboxResult = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplaceCLRMethod), m.SchemaName + "." + m.OracleMethodName), 0U, OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.NoIcon);
						if(msgboxResult == OracleVSGMsgBoxBtn.Yes)
						{
							try
							{
								CreateStoredProcedureInDB(m, true);
							}
							catch (Exception ex2)
							{
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                    "OracleUILCLRWizard.CreateStoredProceduresInDB",
                                    string.Format("Exception when replacing stored procedure {0}.{1} in database", m.SchemaName, m.OracleMethodName),
                                    0, ex2);
								throw ex2;
							}
						}
						else if (msgboxResult == OracleVSGMsgBoxBtn.Cancel)
						{
							throw new OracleIntEx(OracleIntExType.UserCancel);
						}
					}
					else
					{
						// Any error other than 955 stops the loop. Methods created before it stay
						// in the database.
						throw ex;
					}
				}
			}
		}

        /// <summary>
        /// Generate methods with the specified information 
        /// and Create each of stored procedures in database 
        /// </summary>
        /// <param name="clrMethod"></param>
        /// <param name="bOverwrite"></param>
        public void CreateStoredProcedureInDB(OracleUILCLRMethod clrMethod, bool bOverwrite)
        {
            Function omoFunc = null;
            StoredProcedure omoProc = null;
            Exception exThrow = null;

            OracleRESStr methodType = OracleRESStr.NodeTypeProc;

            if (clrMethod.IsFunction)
            {
                methodType = OracleRESStr.NodeTypeFunc;
            }

            // Display message box heading in output window
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                OracleSVCRes.GetString(methodType),
                (clrMethod.SchemaName + "." + clrMethod.OracleMethodName)));

            OracleSVCDbg.ThrowIf(m_assemblyLibrary == null);

            DbCommand cmd = null;
            
			try
			{
				// Create
				DbConnection conn = m_conn.MeltalinConn;
                cmd = DbProvider.GetInstance(conn).CreateDbProviderCommand(string.Empty, conn);
                
				// Generate sql statement
				string sqlstmt = clrMethod.GenerateSQL(m_assemblyLibrary, bOverwrite);
				
				int startIndex = 0;

				OracleUILConnCtx connCtx = new OracleUILConnCtx(m_conn);
				Oracle.Management.Omo.Schema schema = connCtx.OmoSchema;
                // The schema must be initialized before OMO function and procedure objects are
                // built on it.
                if (!schema.IsInitialized)
                {
                    schema.Initialize();
                }

                if (clrMethod.IsFunction)
				{
					// Function
					startIndex = sqlstmt.IndexOf("FUNCTION", 0);
					omoFunc = new Oracle.Management.Omo.Function(schema);
					omoFunc.OwnerSchemaName = OracleUIVHelper.FormatIdentifier(clrMethod.SchemaName);
					omoFunc.Name = OracleUIVHelper.FormatIdentifier(clrMethod.OracleMethodName);
                    omoFunc.SourceText = sqlstmt.Substring(startIndex);
                    if (bOverwrite)
                    {
                        omoFunc.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
                    }
                    else
                    {
                        omoFunc.Create(false, OracleUILConn.AppendSchemaName);
                    }

                    // Update Global Explorer
					omoFunc.Refresh();
					AddStoredProcedureToOE(omoFunc);
				}
				else
				{
					// Procedure
					startIndex = sqlstmt.IndexOf("PROCEDURE", 0);
					omoProc = new Oracle.Management.Omo.StoredProcedure(schema);
					omoProc.OwnerSchemaName = OracleUIVHelper.FormatIdentifier(clrMethod.SchemaName);
					omoProc.Name = OracleUIVHelper.FormatIdentifier(clrMethod.OracleMethodName);
					omoProc.SourceText = sqlstmt.Substring(startIndex);
                    if (bOverwrite)
                    {
                        omoProc.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
                    }
                    else
                    {
                        omoProc.Create(false, OracleUILConn.AppendSchemaName);
                    }

					// Update Global Explorer
					omoProc.Refresh();
					AddStoredProcedureToOE(omoProc);
				}

				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
				    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), "0", "0"));

			}
			catch (Exception e)
			{
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
				    OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILCLRWizard.CreateStoredProcedureInDB",
                    string.Format("Exception when creating stored procedure {0}.{1} in database", clrMethod.SchemaName, clrMethod.OracleMethodName),
                    0, e);

                // If exception ex is ORA-955, return the exception and let the caller of this function to handle the exception
                if ((e is OmoException) && (955 == ((OmoException)e).ErrorCode))
                {
                    string msg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectAlreadyExists), (clrMethod.SchemaName + "." + clrMethod.OracleMethodName));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                    exThrow = e;
                }
                else
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                    exThrow = e;
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            // Release omo objects
            if (omoFunc != null)
            {
                omoFunc = null;
            }

            if (omoProc != null)
            {
                omoProc = null;
            }

            // Throw if something went wrong
            if (exThrow != null)
            {
                throw exThrow;
            }

            // Display message box footer in output window
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }

        
        /// <summary>
        /// Get SQL to be used to preview in the SQL Preview Window 
        /// which is embedded in "Preview" tab in the Project Property Page for this wizard
        /// </summary>
        /// <param name="copyAssemblySql"></param>
        /// <param name="generateProcSql"></param>
        /// <param name="clrMethods"></param>
        /// <param name="bOverwrite"></param>
        /// <returns></returns>
        public StringBuilder GetPreviewSql(bool copyAssemblySql, bool generateProcSql, OracleUILCLRMethod[] clrMethods, bool bOverwrite)
        {
            StringBuilder sb = new StringBuilder();

            if (copyAssemblySql)
            {
                // Get Create Library sql statement
                string createSql = this.GetCreateLibrarySql(bOverwrite);
                // An empty string means generation failed and was logged, so the preview leaves
                // the library step out.
                if (!createSql.Equals(string.Empty))
                {
                    sb.Append(createSql);
                    // Each block ends with ";" and "/" on its own line, so the preview can be run
                    // as a script.
                    sb.Append(";\n/\n");
                }
                createSql = null;
            }

            if (generateProcSql)
            {
                // Procedure & Function
                string sqlstmt = string.Empty;

                // GRANT EXECUTE statements
                string[] grantSqls = this.GetGrantExecuteSql(clrMethods);
                if (grantSqls != null)
                {
                    for (int i = 0; i < grantSqls.Length; i++)
                    {
                        sb.Append(grantSqls[i]);
                        sb.Append(";\n"); ;
                    }
                }

                foreach (OracleUILCLRMethod m in clrMethods)
                {
                    // Generate Create (or Replace) Procedure and
                    // Create (or Replace) Function sql statement
                    sqlstmt = m.GenerateSQL(m_assemblyLibrary, true, bOverwrite);
                    if (!sqlstmt.Equals(string.Empty))
                    {
                        sb.Append(sqlstmt);
                        sb.Append("\n/\n");
                    }

                    sqlstmt = null;
                }

            }

            return sb;
        }


        /// <summary>
        /// Get project names in the same solution as this assembly
        /// </summary>
        /// <returns></returns>
        public string[] EnumProjects()
        {
            return OracleUILGlobal.VSGPkg.EnumProjects();
        }
        
        /// <summary>
        /// Get assembly name (i.e. FullPath with file name) of project (i.e. project friendly name)
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        public string GetAssemblyNameOfProject(string projectName)
        {
            string assemblyPath = string.Empty;
            // The assembly path for each project is cached. The second lookup for the same name is
            // served from the dictionary, even if the project has been rebuilt elsewhere.
            if(m_projAssemblyPath != null && m_projAssemblyPath.ContainsKey(projectName))
            {
                assemblyPath = m_projAssemblyPath[projectName] as string;
            }
            else
            {
                assemblyPath = OracleUILGlobal.VSGPkg.GetAssemblyPathOfProject(projectName);
                m_projAssemblyPath[projectName] = assemblyPath;
            }
            return assemblyPath;
        }
        
        /// <summary>
        /// Get include directories of project (i.e. project friendly name)
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        public string[] GetIncludePathsOfProject(string projectName)
        {
            return OracleUILGlobal.VSGPkg.GetIncludePathsOfProject(projectName);
        }


        /// <summary>
        /// Resolve the path of each referenced assembly using the references of the current project
        /// </summary>
        /// <param name="refAssemblies"></param>
        /// <returns></returns>
        public bool GetReferencePathsOfProject(OracleUILCLRRefAssembly[] refAssemblies)
        {
            // Resolution needs a project. After an assembly path is set by hand, the project name
            // is null and this returns false.
            if (this.m_projectName == null)
            {
                return false;
            }

            // Get all references in the project
            try
            {
                string[] refNames = new string[0];
                string[] refPaths = new string[0];
                GetReferencesOfProject(m_projectName, out refNames, out refPaths);

                string[] resultPaths = new string[refAssemblies.Length];
                for (int i = 0; i < refAssemblies.Length; i++)
                {
                    // Check if this refAssembly can be resolved in the project references path
                    System.Reflection.AssemblyName refAssemblyName = refAssemblies[i].Name;
                    bool isResolved = false;
                    // A reference matches only if its simple name matches and the file's full name
                    // also matches, including version, culture and public key token.
                    for (int j = 0; j < refNames.Length && !isResolved; j++)
                    {
                        if (refAssemblyName.Name.Equals(refNames[j]))
                        {
                            if (refPaths[j] != null && refPaths[j].Length != 0)
                            {
                                System.Reflection.AssemblyName projRefAssemblyName = System.Reflection.AssemblyName.GetAssemblyName(refPaths[j]);
                                if (refAssemblyName.FullName.Equals(projRefAssemblyName.FullName))
                                {
                                    resultPaths[i] = refPaths[j];
                                    isResolved = true;
                                }
                            }
                        }
                    }

                    // No matching reference assembly in the project references
                    if (!isResolved)
                    {
                        // Resolution is all-or-nothing. If any reference is unresolved, false is
                        // returned and no Path is changed.
                        return false;
                    }
                }

                // All referenced assemblies resolved after checking with project references path
                // so set the path for each referenced assemblies
                for (int i = 0; i < refAssemblies.Length; i++)
                {
                    refAssemblies[i].Path = resultPaths[i];
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILCLRWizard.GetReferencePathsOfProject",
                    "Exception when getting path for the referenced assemblies using the project references path",
                    0, ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get each reference file name and file path from a project
        /// </summary>
        /// <param name="projectName">Project friendly name (not the full path)</param>
        /// <param name="refNames">Filled with reference name (no extensions) array</param>
        /// <param name="refPaths">Filled with reference full path array</param>
        public void GetReferencesOfProject(string projectName, out string[] refNames, out string[] refPaths)
        {
            OracleUILGlobal.VSGPkg.GetReferencesOfProject(projectName, out refNames, out refPaths);
        }

        /// <summary>
        /// get .Net ref libraries only
        /// </summary>
        /// <param name="ProjectName"></param>
        /// <returns></returns>
        public ArrayList GetReferencePathsOnlyOfProject(string ProjectName)
        {
            string[] newRefNames = null;
            string[] newRefPaths = null;
            OracleUILGlobal.VSGPkg.GetReferencesOfProject(ProjectName, out newRefNames, out newRefPaths);

            ArrayList uiNetRefPathsOnly = new ArrayList(10);
            if (newRefPaths != null)
            {
                int delimiterIndex;
                foreach (string fullpath in newRefPaths)
                {
                    // Only the folder part of each reference is kept, for example "C:\lib\Foo.dll"
                    // gives "C:\lib". A path with no backslash is skipped.
                    delimiterIndex = fullpath.LastIndexOf('\\');
                    if (delimiterIndex != -1)
                    {
                        uiNetRefPathsOnly.Add(fullpath.Substring(0, delimiterIndex));
                    }
                }
            }

            return uiNetRefPathsOnly;
        }


        /// <summary>
        /// Set default schema name for class methods
        /// </summary>
        /// <param name="assemblyClasses"></param>
        public void SetDefaultSchemaNameForClassMethods(OracleUILCLRClass[] assemblyClasses)
        {
            // Prefer the current selected user/schema of the connection
            string defaultSchemaName = ((OmoObject)m_conn.OmoConn).OwnerSchemaName;
            string matchedSchemaName = null;
            OracleUILConnCtx connCtx = new OracleUILConnCtx(m_conn);
            string[] schemaNames = connCtx.GetSchemasForDisplay();
            connCtx = null;
            // The connection's own schema is chosen if it appears in the list that is shown to the
            // user.
            foreach (string schemaName in schemaNames)
            {
                if (schemaName.Equals(defaultSchemaName))
                {
                    matchedSchemaName = defaultSchemaName;
                    break;
                }
            }

            // Use the first name, if no match
            if (matchedSchemaName == null)
            {
                // If there is no match, the first listed schema is used. This requires at least
                // one schema in the list.
                matchedSchemaName = schemaNames[0];
            }

            // Every method of every class gets the same schema. Any schema set earlier is
            // overwritten.
            foreach (OracleUILCLRClass clrClass in assemblyClasses)
            {
                int methodsLength = clrClass.MethodCount;
                OracleUILCLRMethod method = null;
                for (int i = 0; i < methodsLength; i++)
                {
                    method = clrClass.GetMethod(i);
                    method.SchemaName = matchedSchemaName;
                }
            }
        }

		#endregion

		#region Internal Methods

        /// <summary>
        /// Helper function for launching Oracle Deployment Wizard for .NET (Oracle Database CLR Wizard)
        /// </summary>
        internal static bool RunCLRWizard(bool isOracleProject, string projectName, string assemblyName, ref OracleVsProjConfigData configData)
        {
            bool retVal = false;
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleUILCLRWizard.RunCLRWizard",
                string.Format("Begin launching Oracle Deployment Wizard for .NET"),
                0, null);

            try
            {
                // Create OE if it does not exist
                OracleUILGlobal.CreateOE();

                // Create OracleUILCLRWizard instance
                OracleUILCLRWizard clrWizard = new OracleUILCLRWizard(isOracleProject, projectName, assemblyName, configData);

                // Run the wizard and show the UI for CLR wizard
                try
                {
                    // Completing Run returns true. A cancel through UserCancel is swallowed and
                    // returns false without logging.
                    clrWizard.Run();
                    retVal = true;
                }
                catch (OracleIntEx ex)
                {
                    if (ex.ExType != OracleIntExType.UserCancel)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUILCLRWizard.RunCLRWizard",
                            string.Format("Oracle Internal Exception when launching Oracle Deployment Wizard for .NET"),
                        0, ex);
                        // Other internal exceptions are logged here and then again by the outer
                        // catch, which swallows them, so the caller only sees false.
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILCLRWizard.RunCLRWizard",
                    string.Format("Exception when launching Oracle Deployment Wizard for .NET"),
                    0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleUILCLRWizard.RunCLRWizard",
                    string.Format("End launching Oracle Deployment Wizard for .NET"),
                    0, null);
            }
            return retVal;
        }

        /// <summary>
        /// Get deployed assembly path for clr wizard
        /// </summary>
        /// <returns></returns>
        internal string GetDeployAssemblyPath()
        {
            // The library object uses the literal $ORACLE_HOME\bin\clr base, while the file copy
            // uses the real ORACLECLRDIR path read from the database.
            return GetDeployAssemblyPath("$ORACLE_HOME\\bin\\clr");
        }

        /// <summary>
        /// Get deployed assembly path for clr wizard
        /// </summary>
        /// <param name="oraclrDirPath"></param>
        /// <returns></returns>
        internal string GetDeployAssemblyPath(string oraclrDirPath)
        {
            StringBuilder sb = new StringBuilder(1024);

            sb.Append(oraclrDirPath);

            // Determine if it's directory conscious string
            bool bNotEndWithDirDelimiter = false;
            // A separator is added only when the base does not already end with "\" or "/". For
            // example "clr" plus "sub" gives "clr\sub", and "clr/" plus "sub" gives "clr/sub".
            if (!oraclrDirPath.EndsWith("\\") && !oraclrDirPath.EndsWith("/"))
            {
                bNotEndWithDirDelimiter = true;
            }

            // With no subdirectory the base is returned unchanged.
            if (m_assemblySubdir != null && m_assemblySubdir.Length > 0)
            {
                if (bNotEndWithDirDelimiter)
                {
                    sb.Append("\\");
                }
                sb.Append(m_assemblySubdir);
            }

            return sb.ToString();
        }

        internal string GetPluggableDBName()
        {
            string pdbName = string.Empty;

            // For a non-pluggable database the result is an empty string, never null.
            if (m_conn.OmoConn.IsPluggableDB)
            {
                pdbName = m_conn.OmoConn.PluggableDBName;
            }

            return pdbName;
        }

		#endregion
        

	}
}

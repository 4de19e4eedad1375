using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Resources;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Describes one assembly referenced by the inspected assembly. Name comes from the reference
	/// metadata. Path and File stay null until a location is resolved.
	/// </summary>
	public sealed class OracleUILCLRRefAssembly
	{
		private AssemblyName m_name = null;
		private string m_path = null;
		private string m_file = null;
		private bool m_exists = false;

		public OracleUILCLRRefAssembly()
		{
		}

		public AssemblyName Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// Setting Path also refreshes File to the file name part, for example "C:\libs\Foo.dll"
		/// gives "Foo.dll". A null path clears File. A path that FileInfo rejects is still stored,
		/// but File becomes null and the exception is only logged.
		/// </summary>
		public string Path
		{
			get { return m_path; }
			set
			{
				m_path = value;
				if (m_path == null)
				{
					m_file = null;
					return;
				}

				try
				{
					FileInfo file = new FileInfo(m_path);
					m_file = file.Name;
				}
				catch (Exception e)
				{
					OracleSVCDbg.WriteLine(e);
					m_file = null;
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRRefAssembly.Path", "Exception when setting path for assembly", 0, e);
				}
			}
		}

		public string File
		{
			get { return m_file; }
		}

		public bool Exists
		{
			get { return m_exists; }
			set { m_exists = value; }
		}

		/// <summary>
		/// Returns an empty string when no Name has been set, so list displays never receive null.
		/// </summary>
		public override string ToString()
		{
			if (m_name == null)
				return String.Empty;

			return m_name.Name;
		}

	}

    // This class enables AppDomain based OracleUILWizard.GetAssemblyInfoHelper().
    // Taken from http://msdn.microsoft.com/library/en-us/dndotnet/html/manageddiscoverydom.asp
    // with fix to bug in their original code.
    public class OracleUILWizardLoader : MarshalByRefObject
    {
        /// <summary>
        /// Returns only classes that have at least one method whose return type and parameter types
        /// are all supported. moreIncludePaths is both input and output: include paths added during
        /// resolution come back through it. Throws OracleIntEx with UserCancel if the user cancels
        /// a file dialog.
        /// </summary>
        public static void GetAssemblyInfo(string sourceAssemblyName, ref ArrayList moreIncludePaths, 
            string odeVersion, out string dotnetFrameworkVersion, out OracleUILCLRClass[] classes , out OracleUILCLRRefAssembly[] refAssemblies)
        {
            dotnetFrameworkVersion = null;
            classes = null;
            refAssemblies = null;

            object[] workingClasses;
            AssemblyName[] refAssemblyNames;

            Cursor c = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            bool userCancelledFromOpenFileDialog = false;

            try
            {
                // Create new AppDomain for our inspection job
                AppDomain current = AppDomain.CurrentDomain;
                // A separate domain lets every assembly loaded for inspection be released by
                // unloading the domain. Loading into the IDE's own domain would keep those files
                // locked until the process exits.
                AppDomain ad = AppDomain.CreateDomain("OracleCLRWizard", null, current.BaseDirectory, current.RelativeSearchPath, false);
                try
                {
                    ad.SetData("callingMethod", "GetAssemblyInfo");
                    ad.SetData("sourceAssemblyName", sourceAssemblyName);
                    if (moreIncludePaths != null)
                    {
                        // Crosses the boundary as a plain object array of strings, so the other
                        // domain needs no ArrayList state from this one.
                        object[] moreIncludePathArray = new object[moreIncludePaths.Count];
                        moreIncludePaths.CopyTo(moreIncludePathArray, 0);
                        ad.SetData("moreIncludePaths", moreIncludePathArray);
                    }

                    // Create an instance of the class defined in this source file inside the AppDomain 
                    // We have created. Then, use this loaded object to do the inspection work.
                    // Remember to pass the sourceAssemblyName to the instance in the new AppDomain
                    System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    Type theTypeYouWant = typeof(OracleUILWizardLoader);

                    // The returned proxy is not used. Constructing the object runs the whole
                    // inspection, and the results are left in the domain data slots read below.
                    ad.CreateInstanceFromAndUnwrap(currentAssembly.CodeBase, theTypeYouWant.FullName);

                    // An empty version means the image runtime string did not match the expected
                    // "v<major>.<minor>" form. That case is treated as a failure before any class
                    // data is read.
                    dotnetFrameworkVersion = (string)ad.GetData(".NETFrameworkVersion");
                    if (dotnetFrameworkVersion == null || dotnetFrameworkVersion.Trim().Length == 0)
                    {
                        // Bypass the OracleUIExceptionDialog, which appends the stack trace which
                        // does not have references to user code since this psuedo exception
                        // has no original stack trace.
                        throw new OracleIntEx();
                    }
                    workingClasses = (object[])ad.GetData("classInfos");
                    refAssemblyNames = (AssemblyName[])ad.GetData("refAssemblyNames");
                    object[] includePaths = (object[])ad.GetData("moreIncludePaths");
                    // The slot is always written back by the constructor. It is replaced
                    // wholesale, so the caller's list ends up holding exactly the include paths
                    // the inner domain finished with, including folders picked in a file dialog.
                    if (includePaths != null)
                    {
                        if (moreIncludePaths == null)
                        {
                            moreIncludePaths = new ArrayList(30);
                        }
                        moreIncludePaths.Clear();
                        moreIncludePaths.AddRange(includePaths);
                    }
                }
                catch (System.Exception e)
                {
                    // The constructor sets this slot to false before doing anything else, so the
                    // cast holds whenever the constructor started. The flag tells a user cancel
                    // apart from a real failure.
                    userCancelledFromOpenFileDialog = (bool)ad.GetData("fileDialogCancel");
                    if (!userCancelledFromOpenFileDialog)
                    {
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.GetAssemblyInfo", string.Format( "Exception when getting info by reflection on assembly {0}", sourceAssemblyName), 0, e);

                        // Need to see the *original* stack trace.. so just rethrow
                        // the original exception.
                        if (e.InnerException != null)
                        {
                            throw e.InnerException;
                        }
                        throw e;
                    }
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.GetAssemblyInfo", "User Canceled the file dialog", 0, e);
                    throw new OracleIntEx(OracleIntExType.UserCancel);
                }
                finally
                {
                    // Unload the temporay AppDomain. Note that you need to wait until
                    // you are done processing the AppDomain information, such as finishing
                    // inspecting information for an Assembly, because once you unload the
                    // AppDomain, all Assemblies in the AppDomain will get unloaded.
                    AppDomain.Unload(ad);
                }
            }
            finally
            {
                // The wait cursor is restored on every path, including cancel and failure.
                Cursor.Current = c;
            }

            // Each class entry is an object array of { name, namespace, methods }. Each method
            // entry is { name, signature, params }. Each param entry is { name, type full name,
            // direction as int }. The indexes here must follow the order written in
            // GetAssemblyInfoHelper.
            int classCount = workingClasses.Length;
            ArrayList classArrayList = new ArrayList();

            for (int i = 0; i < classCount; ++i)
            {
                object[] workingClass = (object[])workingClasses[i];

                int indexOfData = 0;
                string className = (string)workingClass[indexOfData++];
                string namespaceName = (string)workingClass[indexOfData++];
                object[] workingMethods = (object[])workingClass[indexOfData++];

                OracleUILCLRClass clrClass = new OracleUILCLRClass();
                clrClass.Namespace = namespaceName;
                clrClass.Name = className;
                int methodCount = workingMethods.Length;
                for (int j = 0; j < methodCount; ++j)
                {
                    object[] workingMethod = (object[])workingMethods[j];

                    indexOfData = 0;
                    string methodName = (string)workingMethod[indexOfData++];
                    string methodSignature = (string)workingMethod[indexOfData++];
                    object[] workingParams = (object[])workingMethod[indexOfData++];

                    OracleUILCLRMethod clrMethod = new OracleUILCLRMethod();
                    clrMethod.DotnetNamespaceName = namespaceName;
                    clrMethod.DotnetClassName = className;
                    clrMethod.DotnetMethodName = methodName;
                    clrMethod.DotnetMethodSignature = methodSignature;
                    clrMethod.ODEVersion = odeVersion;
                    clrMethod.DotnetFrameworkVersion = dotnetFrameworkVersion;

                    string oracleMethodName;
                    try
                    {
                        // A name that cannot be parsed does not drop the method. The method is
                        // kept with an empty Oracle name, and the failure is only logged.
                        OracleUIVHelper.ParseIdentifier(methodName, out oracleMethodName, true);
                    }
                    catch (Exception e)
                    {
                        oracleMethodName = String.Empty;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.GetAssemblyInfo", string.Format("Exception when parsing method name {0}", methodName), 0, e);
                    }

                    clrMethod.OracleMethodName = oracleMethodName;

                    // The first param entry is always the return value, so an unsupported return
                    // type also excludes the method. One unsupported entry drops the whole method,
                    // and the params added before it are discarded along with clrMethod.
                    bool paramsSupported = true;
                    foreach (object[] workingParam in workingParams)
                    {
                        int indexOfParam = 0;
                        string paramName = (string)workingParam[indexOfParam++];
                        string paramType = (string)workingParam[indexOfParam++];
                        ParameterDirection paramDirection = (ParameterDirection)(int)workingParam[indexOfParam++];

                        if (!OracleUILCLRMethod.IsParamDotnetTypeSupported(paramType, paramDirection))
                        {
                            paramsSupported = false;
                            break;
                        }

                        clrMethod.AddParam(paramName, paramType, paramDirection);
                    }

                    if (paramsSupported)
                    {
                        clrClass.AddMethod(clrMethod);
                    }
                }

                // Classes with no deployable methods are left out, so callers never see an empty
                // class.
                if (clrClass.MethodCount != 0)
                {
                    classArrayList.Add(clrClass);
                }
            }

            classes = (OracleUILCLRClass[])classArrayList.ToArray(typeof(OracleUILCLRClass));
            // One entry per referenced assembly, in reference order. Path is not set here.
            // GetRefAssemblyPath fills it later using the same order.
            refAssemblies = new OracleUILCLRRefAssembly[refAssemblyNames.Length];
            for (int i = 0; i < refAssemblyNames.Length; ++i)
            {
                refAssemblies[i] = new OracleUILCLRRefAssembly();
                refAssemblies[i].Name = refAssemblyNames[i];
            }

            return;
        }

        // If specifying a refAssemblyPath rather than allow user to go through OpenFileDialog,
        // if using relative paths, specify from starting working directory which is same as
        // where your solution file resides
        public static void GetRefAssemblyPath(string sourceAssemblyName, ref ArrayList moreIncludePaths, ref OracleUILCLRRefAssembly[] refAssemblies)
        {
            Cursor c = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            string[] refAssemblyPaths;

            try
            {
                // Create new AppDomain for our inspection job
                AppDomain current = AppDomain.CurrentDomain;
                AppDomain ad = AppDomain.CreateDomain("OracleCLRWizard", null, current.BaseDirectory, current.RelativeSearchPath, false);
                try
                {
                    ad.SetData("callingMethod", "GetRefAssemblyPath");
                    ad.SetData("sourceAssemblyName", sourceAssemblyName);
                    if (moreIncludePaths != null)
                    {
                        object[] moreIncludePathArray = new object[moreIncludePaths.Count];
                        moreIncludePaths.CopyTo(moreIncludePathArray, 0);
                        ad.SetData("moreIncludePaths", moreIncludePathArray);
                    }

                    AssemblyName[] refAssemblyNames = new AssemblyName[refAssemblies.Length];
                    for (int i = 0; i < refAssemblies.Length; ++i)
                    {
                        refAssemblyNames[i] = refAssemblies[i].Name;
                    }
                    ad.SetData("refAssemblyNames", refAssemblyNames);

                    // Create an instance of the class defined in this source file inside the AppDomain 
                    // We have created. Then, use this loaded object to do the inspection work.
                    // Remember to pass the sourceAssemblyName to the instance in the new AppDomain
                    System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    Type theTypeYouWant = typeof(OracleUILWizardLoader);

                    ad.CreateInstanceFromAndUnwrap(currentAssembly.CodeBase, theTypeYouWant.FullName);

                    object[] includePaths = (object[])ad.GetData("moreIncludePaths");
                    if (includePaths != null)
                    {
                        if (moreIncludePaths == null)
                        {
                            moreIncludePaths = new ArrayList(30);
                        }
                        moreIncludePaths.Clear();
                        moreIncludePaths.AddRange(includePaths);
                    }

                    // Read before checking the cancel flag. Even when the flag is set, this throws
                    // UserCancel and assigns no paths.
                    refAssemblyPaths = (string[])ad.GetData("refAssemblyPaths");
                    if ((bool)ad.GetData("fileDialogCancel"))
                    {
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }
                }
                catch (System.Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoad.GetRefAssemblyPath", "Exception when getting path names of referenced assemblies", 0, e);

                    if (e.InnerException != null)
                    {
                        throw e.InnerException;
                    }
                    throw e;
                }
                finally
                {
                    // Unload the temporay AppDomain. Note that you need to wait until
                    // you are done processing the AppDomain information, such as finishing
                    // inspecting information for an Assembly, because once you unload the
                    // AppDomain, all Assemblies in the AppDomain will get unloaded.
                    AppDomain.Unload(ad);
                }
            }
            finally
            {
                Cursor.Current = c;
            }

            // refAssemblyPaths has one slot per refAssemblies entry, in the same order, because
            // the inner domain sizes it from the names sent above.
            for (int i = 0; i < refAssemblies.Length; ++i)
            {
                refAssemblies[i].Path = refAssemblyPaths[i];
            }
        }


        private ArrayList m_moreIncludePaths;
        private DirectoryInfo m_sourceAssemblyDirectoryInfo;

        /// <summary>
        /// Runs inside the temporary domain. Its inputs are the callingMethod, sourceAssemblyName
        /// and moreIncludePaths slots, and its outputs go back into slots as well.
        /// </summary>
        public OracleUILWizardLoader()
        {
            AppDomain domain = AppDomain.CurrentDomain;

            // Set first so the slot always holds a bool, even if a later step throws. The outer
            // catch casts this slot unconditionally.
            domain.SetData("fileDialogCancel", false);

            string callingMethod = (string)domain.GetData("callingMethod");
            string sourceAssemblyName = (string)domain.GetData("sourceAssemblyName");

            FileInfo sourceAssemblyFileInfo = new FileInfo(sourceAssemblyName);
            m_moreIncludePaths = new ArrayList();
            // The source assembly's own folder is searched first when resolving references.
            m_moreIncludePaths.Add(sourceAssemblyFileInfo.DirectoryName);
            object[] includePaths = (object[])domain.GetData("moreIncludePaths");
            if (includePaths != null)
            {
                m_moreIncludePaths.AddRange(includePaths);
            }
            m_sourceAssemblyDirectoryInfo = sourceAssemblyFileInfo.Directory;

            // Reflection-only loads do not resolve dependencies automatically. Without this
            // handler, GetTypes would fail on any type that touches an assembly outside the
            // default probing paths.
            domain.ReflectionOnlyAssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            if (callingMethod.Equals("GetAssemblyInfo"))
            {
                System.Reflection.Assembly sourceAssembly = System.Reflection.Assembly.ReflectionOnlyLoadFrom(sourceAssemblyName);
                GetAssemblyInfoHelper(sourceAssembly);
            }
            else if (callingMethod.Equals("GetRefAssemblyPath"))
            {
                GetRefAssemblyPathHelper();
            }

            // The source folder is taken out again so only user include paths, including folders
            // picked in a dialog, are returned to the caller. Remove deletes only the first match,
            // which is the entry added above.
            m_moreIncludePaths.Remove(sourceAssemblyFileInfo.DirectoryName);
            domain.SetData("moreIncludePaths", m_moreIncludePaths.ToArray());
        }

        /// <summary>
        /// Writes the .NETFrameworkVersion, classInfos and refAssemblyNames slots. Only strings,
        /// ints, object arrays and AssemblyName cross back, so no type from the inspected assembly
        /// has to load in the calling domain.
        /// </summary>
        private void GetAssemblyInfoHelper(Assembly assembly)
        {
            AppDomain domain = AppDomain.CurrentDomain;

            // The thinking here is that all referenced assemblies if using extended OLE DB Data Provider interfaces,
            // will use same minor version of .NET framework so overriden ToString() will get what is really
            // being used even though all references might not use the exact same .NET framework version.
            // If this doesn't prove to be stable, we can instead look at references
            string dotnetVersion = assembly.ImageRuntimeVersion;
            // Keeps only major.minor, for example "v4.0.30319" gives "4.0". Any other format gives
            // an empty string, which the caller rejects.
            Regex re = new Regex(@"^v(\d+\.\d+).*$");
            Match match = re.Match(dotnetVersion);
            if (match.Success)
            {
                dotnetVersion = match.Groups[1].ToString();
            }
            else
            {
                dotnetVersion = String.Empty;
            }
            domain.SetData(".NETFrameworkVersion", dotnetVersion);

            // Referenced types are resolved through OnAssemblyResolve during this call. That may
            // open a file dialog, and a cancel there surfaces as an exception from here.
            Type[] types = assembly.GetTypes();
            ArrayList workingClasses = new ArrayList();
            foreach (Type type in types)
            {
                if (type.IsClass && type.IsPublic)
                {
                    MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static);
                    ArrayList workingMethods = new ArrayList();
                    for (int j = 0, mlen = methods.Length; j < mlen; j++)
                    {
                        MethodInfo method = methods[j];
                        // IsSpecialName excludes property accessors and operator methods. Only
                        // plain public static methods remain.
                        if (MemberTypes.Method == method.MemberType && !method.IsSpecialName)
                        {
                            ParameterInfo[] reflectionParams = method.GetParameters();  

                            int paramCount = reflectionParams.Length;
                            object[] workingParams = new object[paramCount + 1];
                            // Slot 0 is reserved for the return value, so a method with n
                            // parameters yields n + 1 entries.
                            workingParams[0] = new object[] { "Return Value", method.ReturnType.FullName, (int)ParameterDirection.ReturnValue };
                            for (int k = 0; k < paramCount; k++)
                            {
                                ParameterInfo reflectionParam = reflectionParams[k];
                                string paramType = reflectionParam.ParameterType.FullName ?? reflectionParam.ParameterType.ToString();
                                ParameterDirection paramDirection;
                                // By-ref types end in "&", for example "System.Int32&". The
                                // direction is taken from IsOut, and the marker is stripped so the
                                // type becomes "System.Int32".
                                if (paramType.EndsWith("&")) // note "&" is equivalent to "ByRef" 
                                {
                                    if (reflectionParam.IsOut)
                                    {
                                        paramDirection = ParameterDirection.Output;
                                    }
                                    else
                                    {
                                        paramDirection = ParameterDirection.InputOutput;
                                    }
                                    paramType = paramType.Substring(0, paramType.Length - 1);
                                }
                                else
                                {
                                    paramDirection = ParameterDirection.Input;
                                }

                                workingParams[k + 1] = new object[] { reflectionParam.Name, paramType, (int)paramDirection };
                            }
                            workingMethods.Add(new object[] { method.Name, method.ToString(), workingParams });
                        } // MemberTypes.Method
                    } // for j

                    object[] methodArray = workingMethods.ToArray();
                    workingClasses.Add(new object[] { type.Name, type.Namespace, methodArray });
                } // type.IsClass()
            } // for type

            object[] classArray = workingClasses.ToArray();
            domain.SetData("classInfos", classArray);

            AssemblyName[] assemblyNames = assembly.GetReferencedAssemblies();
            domain.SetData("refAssemblyNames", assemblyNames);
        }

        // Given user provided assemblies for Data Provider CLR interfaces,
        // if those assemblies reference other assemblies which user try to inspect, the modified
        // assemblies must be specified via the OpenFileDialog unless those referenced assembly are found
        // in the same directory as the source assembly. This case happens because the result of the dependency
        // list of an assemblies list the original Data Provider CLR interface assemblies rather than the modified
        // ones which are to be used as referenced Data Provider CLR interface assemblies. As a result, the
        // source assembly can't find assemblies it wants to reference from the original referenced Data Provider
        // CLR interface assemblies. That is why we modify the OnAssemblyResolve handler to behave similiarly to 
        // how Visual Studio's code does when a reference is made. When the reference is not in the same directory,
        // it looks for the assembly in a list of include paths, which the user needs to maintain if needed (need
        // to be able to distinguish Add Reference paths from include paths). If still not found, a
        // FileOpenDialog appears specific to that assembly, and adds that location to the list of include 
        // paths.
        private void GetRefAssemblyPathHelper()
        {
            // Fills refAssemblyPaths by index from refAssemblyNames. A slot stays null when
            // loading failed for a reason other than a missing file, or when the dialog was
            // cancelled.
            string m = "OracleUILCLRWizard.GetRefAssemblyPathHelper";
            AppDomain domain = AppDomain.CurrentDomain;
            AssemblyName[] refAssemblyNames = (AssemblyName[])domain.GetData("refAssemblyNames");
            string[] refAssemblyPaths = new string[refAssemblyNames.Length];
            string refAssemblyFileName = String.Empty;

            for (int i = 0; i < refAssemblyNames.Length; ++i)
            {
                System.Reflection.Assembly refAssembly = null;
                try
                {
                    // Note we need to guarantee that this simple name is same one used in Add Reference and refered by user
                    refAssemblyFileName = refAssemblyNames[i].Name + ".dll";
                    refAssembly = System.Reflection.Assembly.ReflectionOnlyLoad(refAssemblyNames[i].FullName);
                    refAssemblyPaths[i] = refAssembly.Location;
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, m, string.Format( "Error:: When trying to load referenced Assembly from referenced location {0}", e.Message), 0, null);
                    // Only a missing file goes on to the include path search and the dialog. Other
                    // load errors leave the slot null.
                    if (e is FileNotFoundException)
                    {
                        System.Reflection.Assembly resolvedAssembly = ResolveAssemblyOrLaunchFileOpenDialog(refAssemblyFileName, refAssemblyNames[i].FullName);
                        if (resolvedAssembly != null)
                        {
                            refAssemblyPaths[i] = resolvedAssembly.Location;
                        }

                    }
                }
            }

            domain.SetData("refAssemblyPaths", refAssemblyPaths);
        }

        // AppDomain.ReflectionOnlyResolveEventHandler delegate
        private Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            try
            {
                string refAssemblySimpleName = args.Name;
                int indexOfCommaWhereCultureStartsInAssemblyFullName = refAssemblySimpleName.IndexOf(",");
                if (-1 != indexOfCommaWhereCultureStartsInAssemblyFullName)
                {
                    refAssemblySimpleName = refAssemblySimpleName.Substring(0, indexOfCommaWhereCultureStartsInAssemblyFullName).Trim();
                }
                refAssemblySimpleName += ".dll";

                return ResolveAssemblyOrLaunchFileOpenDialog(refAssemblySimpleName, args.Name);
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.OnAssemblyResolve", string.Format("Exception when trying to resolve the assembly: {0}", args.Name), 0, e);
                OracleSVCDbg.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Tries, in order: the normal reflection-only load by full name, then each include path,
        /// then a file dialog. Returns null if the user cancels, and stays null for every later
        /// call in this domain once the cancel flag is set.
        /// </summary>
        private Assembly ResolveAssemblyOrLaunchFileOpenDialog(string refAssemblySimpleName, string refAssemblyFullName)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.ReflectionOnlyLoad(refAssemblyFullName);
                if (assembly != null)
                {
                    return assembly;
                }
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.ResolveAssemblyOrLaunchFileOpenDialog", string.Format("Error:: When trying to load Assembly {0} {1}", refAssemblyFullName, e.Message), 0, null);
                // Don't do anything... need to try other methods to load the assembly
            }

            foreach (string includePath in m_moreIncludePaths)
            {
                string newIncludePath = includePath.Trim();
                // Joins folder and file with a backslash unless the path already ends in a
                // separator, for example "C:\libs" gives "C:\libs\Foo.dll".
                if (newIncludePath.EndsWith("\\") || newIncludePath.EndsWith("/"))
                {
                    newIncludePath += refAssemblySimpleName;
                }
                else
                {
                    newIncludePath += "\\" + refAssemblySimpleName;
                }

                try
                {
                    AssemblyName nameToFindInfo = AssemblyName.GetAssemblyName(newIncludePath);
                    // The full name must match exactly, including version, culture and public key
                    // token. A file with the right name but another version is skipped.
                    if (nameToFindInfo.FullName == refAssemblyFullName)
                    {
                        return Assembly.ReflectionOnlyLoadFrom(newIncludePath);
                    }
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.ResolveAssemblyOrLaunchFileOpenDialog", "Exception when trying to resolve dependencies using assembly path: " + newIncludePath, 0, e);
                }
            }

            AppDomain domain = AppDomain.CurrentDomain;

            // short circuit logic in case user hit cancel for referenced assembly
            bool userCancelledFromOpenFileDialog = (bool)domain.GetData("fileDialogCancel");
            // After one cancel, no further dialogs are shown for the remaining references.
            if (userCancelledFromOpenFileDialog)
            {
                return null;
            }

            // try to find via the OpenFileDialog the referenced assembly, which
            // user needs to specify.
            // DISCLAIMER: In windows, when middle of executing this code which uses OpenFileDialog,
            // a MDI parent window of the child window in this code, when the screen resolution is greater
            // than 1600x1200 something causes this form's minimize box to no longer disable as expected
            // when the file dialog is present.
            OpenFileDialog fileDialog = new OpenFileDialog();
            try
            {
                assembly = null;
                fileDialog.CheckFileExists = true;
                fileDialog.CheckPathExists = true;
                fileDialog.Filter = "Assembly Files (*.dll)|*.dll";
                fileDialog.InitialDirectory = m_sourceAssemblyDirectoryInfo.FullName;
                fileDialog.ValidateNames = true;
                fileDialog.Title = "Select File";
                fileDialog.FileName = refAssemblySimpleName;
                // Repeats until a file with the exact requested full name loads, or the user
                // cancels. Invalid files, mismatched names and load errors show a message and
                // reopen the dialog.
                while (true)
                {
                    DialogResult result = fileDialog.ShowDialog();
                    if (result == DialogResult.Cancel)
                    {
                        domain.SetData("fileDialogCancel", true);
                        break;
                    }

                    string refAssemblyFilePath = fileDialog.FileName;

                    AssemblyName givenAssemblyInfo;
                    try
                    {
                        givenAssemblyInfo = AssemblyName.GetAssemblyName(refAssemblyFilePath);
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.ResolveAssemblyOrLaunchFileOpenDialog", string.Format( "Exception when trying to get assembly name from filename.\"{0}\" is not a valid assembly.", refAssemblyFilePath), 0, e);

                        MessageBox.Show(string.Format("\"{0}\" is not a valid assembly.", refAssemblyFilePath));
                        continue;
                    }

                    if (givenAssemblyInfo.FullName != refAssemblyFullName)
                    {
                        MessageBox.Show(string.Format("\"{0}\" is not a reference to assembly \"{1}\".", refAssemblyFilePath, refAssemblyFullName));
                        continue;
                    }
                    else
                    {
                        try
                        {
                            assembly = System.Reflection.Assembly.ReflectionOnlyLoadFrom(refAssemblyFilePath);
                            // The chosen folder becomes an include path, so later references in
                            // the same folder resolve without another dialog, and the caller
                            // receives the folder afterwards.
                            m_moreIncludePaths.Add(new FileInfo(refAssemblyFilePath).DirectoryName);
                            break;
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILWizardLoader.ResolveAssemblyOrLaunchFileOpenDialog", string.Format( "Exception when trying to load assembly from filename.An error occurred while loading the assembly using filename {0}", refAssemblyFilePath), 0, e);

                            MessageBox.Show(string.Format("An error occurred while loading the assembly:\n{0}", e.Message));
                            continue;
                        }
                    }
                }
                // Null when the user cancelled, because assembly was reset before the loop.
                return assembly;
            }
            finally
            {
                if (fileDialog != null)
                    fileDialog.Dispose();
            }
        }
    }
}

/*
 * Design-time designer for a data adapter component on a form: it takes its designer host from the
 * component's site, loads the package, creates the wizard UI object and exposes its commands as
 * designer verbs. Initialization ends in one of two ways. For a component loaded with the form, it
 * waits for LoadComplete and resolves the saved associated-component names. For a newly added
 * component, it waits for that component's ComponentAdded. Both paths then raise Initialized. It
 * keeps a list of associated components and hides their designers. When its own component is
 * removed, unless the host is loading, it destroys those that no other designer still lists.
 * Project helpers add generated files to regular or web site projects and run their custom tool.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
    public sealed class OracleVSGDataAdapterWizardImpl : ComponentDesigner
    {
        /// <summary>
        /// Web site projects receive added files in the code folder with this exact name; see
        /// AddFileToProject.
        /// </summary>
        internal const string CodeFolderName = "App_Code";

        // ---------------------------------------------------------------------
        static internal void AddReference(System.Reflection.Assembly asm, IDesignerHost host)
        // ---------------------------------------------------------------------
        {
            ITypeResolutionService trs = (ITypeResolutionService)host.GetService(typeof(ITypeResolutionService));
            OracleSVCDbg.ThrowIf(trs == null);

            string codebase = asm.CodeBase;
            OracleSVCDbg.ThrowIf(!codebase.StartsWith("file:///"));
            System.Reflection.AssemblyName an =
                    System.Reflection.AssemblyName.GetAssemblyName(codebase.Substring("file:///".Length));

            trs.ReferenceAssembly(an);
        }

        /// <summary>
        /// Raised from FinishInitialize when initialization completes. While it runs, IsNewCom has
        /// not yet been cleared there, so it is false on the load path (cleared in Initialize) and
        /// keeps its earlier value otherwise.
        /// </summary>
        internal event EventHandler Initialized;

        //---------------------------------------------------------------------
        public OracleVSGDataAdapterWizardImpl()
        //---------------------------------------------------------------------
        {
            string methName = "OracleVSGDataAdapterWizard.OracleVSGDataAdapterWizard";
            OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.METHOD_ENTRY,
                methName,
                "Begin Launching Oracle DataAdapter Wizard", 0, null);

            // Commands is a read-only view over this same list, so commands added later through
            // AddCommand show up in it as well.
            m_commands = new ArrayList();
            Commands = ArrayList.ReadOnly(m_commands);
            m_assocComs = new ArrayList();
            // Starts true; the load path in Initialize and then FinishInitialize set it to false.
            m_isNewCom = true;
            m_componentTypeName = null;

            OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.METHOD_EXIT,
                methName,
                "End Launching Oracle DataAdapter Wizard", 0, null);
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            string methName = "OracleVSGDataAdapterWizard.Initialize";
            OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.METHOD_ENTRY,
                methName,
                "Begin initializing Oracle DataAdapter Wizard", 0, null);

            try
            {
                // The host is looked up and base.Initialize is called only when no host is set
                // yet. If SetDesignerHostAndComponent ran first, base.Initialize is skipped and
                // its host and form object are kept; the m_inited guard applies only in this
                // branch.
                if (m_designerHost == null)
                {
                    base.Initialize(component);
                    OracleSVCDbg.ThrowIf(m_inited);
                    // The site's container is cast to IDesignerHost, so the component must be
                    // sited in a container that is a designer host.
                    m_designerHost = (IDesignerHost)this.Component.Site.Container;
                }

                LoadPackage();

                // Created only when SetDesignerHostAndComponent or an earlier call has not already
                // supplied it.
                if (m_formDa == null)
                    m_formDa = new OracleVSGFormObject(Component, m_designerHost);

                // Resets the command list and the verb cache; a new m_uil is created right after,
                // on every call.
                ClearCommands();

                m_uil = new OracleUILDataAdapterWizard(this);

                m_comChgSvc = (IComponentChangeService)m_designerHost.GetService(typeof(IComponentChangeService));
                // This subscription stays until this designer's own component is removed;
                // OnComponentRemoved then drops it.
                m_comChgSvc.ComponentRemoved += new ComponentEventHandler(this.OnComponentRemoved);

                // While the host is loading, the component comes from the saved form, so it is
                // marked not new and finishing waits for LoadComplete, where the names stored
                // through AssocComNames are matched. Otherwise finishing waits for the component's
                // own ComponentAdded.
                if (DesignerHost.Loading)
                {
                    m_isNewCom = false;
                    DesignerHost.LoadComplete += new EventHandler(this.OnLoadComplete);
                }
                else
                {
                    m_comChgSvc.ComponentAdded += new ComponentEventHandler(this.OnComponentAdded);
                }

                m_inited = true;
            }
            catch (Exception ex)
            {
                // Failures are written to the debug output and the activity log and are not
                // rethrown; m_inited then stays false.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    methName,
                    "Exception when initializing Oracle DataAdapter Wizard", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.METHOD_EXIT,
                    methName,
                    "End initializing Oracle DataAdapter Wizard", 0, null);
            }
        }

        //---------------------------------------------------------------------
        private void OnLoadComplete(object sender, EventArgs e)
        //---------------------------------------------------------------------
        {
            try
            {
                // Removing a new delegate instance works because delegate removal compares target
                // and method, so LoadComplete is handled once.
                DesignerHost.LoadComplete -= new EventHandler(this.OnLoadComplete);

                if (m_assocComsToLoad != null)
                {
                    // Sorting makes BinarySearch valid, and both use the default string comparer.
                    // Example: saved names {"cmdB", "cmdA"} sort to {"cmdA", "cmdB"}, and a
                    // component sited as "cmdA" is found at index 0 and added.
                    Array.Sort(m_assocComsToLoad);

                    foreach (System.ComponentModel.IComponent iCom
                              in m_designerHost.Container.Components)
                    {
                        // Associates are added in container order, not in the order of the saved
                        // names; names with no matching component are ignored.
                        if (Array.BinarySearch(m_assocComsToLoad, iCom.Site.Name) >= 0)
                            m_assocComs.Add(iCom);
                    }
                }

                // Reached whether or not any names were saved.
                FinishInitialize();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGDataAdapterWizard.OnLoadComplete",
                    "Exception when loading Oracle DataAdapter component", 0, ex);
            }
        }

        //---------------------------------------------------------------------
        private void OnComponentAdded(object sender, ComponentEventArgs e)
        //---------------------------------------------------------------------
        {
            try
            {
                // The service reports every component added to the host. Any other component
                // triggers a debug assertion and is ignored, while the subscription stays, so only
                // this designer's own component finishes initialization.
                if (e.Component != m_formDa.Object)
                {
                    OracleSVCDbg.Assert(false);
                    return;
                }

                m_comChgSvc.ComponentAdded -= new ComponentEventHandler(this.OnComponentAdded);
                FinishInitialize();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGDataAdapterWizard.OnComponentAdded",
                    "Exception when adding Oracle DataAdapter component", 0, ex);
            }
        }

        /// <summary>
        /// Raises Initialized before clearing m_isNewCom, so handlers still see the earlier value;
        /// with no subscribers only the flag changes.
        /// </summary>
        private void FinishInitialize()
        {
            if (Initialized != null)
                Initialized(this, new EventArgs());
            m_isNewCom = false;
        }

        internal IDesignerHost DesignerHost
        {
            get
            {
                return m_designerHost;
            }
        }

        internal bool Loading
        {
            get
            {
                return m_designerHost.Loading;
            }
        }

        internal OracleVSGFormObject FormDataAdapter
        {
            get
            {
                return m_formDa;
            }
        }

        //---------------------------------------------------------------------
        public string ComponentName
        //---------------------------------------------------------------------
        {
            get
            {
                // Null until a form object exists; otherwise the name under which the component is
                // sited.
                if (m_formDa != null)
                {
                    return ((System.ComponentModel.IComponent)m_formDa.Object).Site.Name;
                }
                return null;
            }
        }

        //---------------------------------------------------------------------
        public void SetDesignerHostAndComponent(System.ComponentModel.Component component)
        //---------------------------------------------------------------------
        {
            // A null component leaves the host and form object as they were; a non-null one must
            // be sited, since its Site.Container is read.
            if (component != null)
            {
                m_designerHost = (IDesignerHost)component.Site.Container;
                if (m_designerHost != null)
                    m_formDa = new OracleVSGFormObject(component, m_designerHost);
            }
        }

        //---------------------------------------------------------------------
        internal void LoadPackage()
        //---------------------------------------------------------------------
        {
            // The package is loaded at most once per designer and then cached; the host must
            // provide SVsShell.
            if (m_vsgPkg == null)
            {
                IVsShell sh = (IVsShell)m_designerHost.GetService(typeof(SVsShell));
                OracleSVCDbg.ThrowIf(sh == null);
                m_vsgPkg = OracleVSGPkg.LoadPackage(sh);
            }
        }

        internal OracleVSGPkg VSGPkg
        {
            get
            {
                LoadPackage();
                return m_vsgPkg;
            }
        }

        internal void ClearCommands()
        {
            m_commands.Clear();
            // Every change to m_commands clears m_verbs, so the next read of Verbs rebuilds the
            // collection.
            m_verbs = null;
        }

        internal void AddCommand(OracleVSGDataAdapterWizardCommand command)
        {
            m_commands.Add(command);
            m_verbs = null;
        }

        internal void RemoveCommands(OracleVSGDataAdapterWizardCommand command)
        {
            m_commands.Remove(command);
            m_verbs = null;
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Builds the verbs in m_commands order from each command's DesignerVerb; an empty
                // list gives an empty collection, which is cached as well.
                if (m_verbs == null)
                {
                    DesignerVerb[] verbs = new DesignerVerb[m_commands.Count];
                    int i = 0;
                    foreach (OracleVSGDataAdapterWizardCommand command in m_commands)
                    {
                        verbs[i++] = command.DesignerVerb;
                    }

                    m_verbs = new DesignerVerbCollection(verbs);
                }
                return m_verbs;
            }
        }

        //---------------------------------------------------------------------
        [System.ComponentModel.Browsable(false)]
        //---------------------------------------------------------------------
        [System.ComponentModel.DesignOnly(true)]
        public string HintConnId
        {
            // The Hint properties are hidden from the property grid and design-only, and each
            // forwards to m_uil, which exists only once Initialize has run.
            get
            {
                return m_uil.HintConnId;
            }
            set
            {
                m_uil.HintConnId = value;
            }
        }

        //---------------------------------------------------------------------
        [System.ComponentModel.Browsable(false)]
        //---------------------------------------------------------------------
        [System.ComponentModel.DesignOnly(true)]
        public int HintSelCmdType
        {
            get
            {
                return m_uil.HintSelCmdType;
            }
            set
            {
                m_uil.HintSelCmdType = value;
            }
        }

        //---------------------------------------------------------------------
        [System.ComponentModel.Browsable(false)]
        //---------------------------------------------------------------------
        [System.ComponentModel.DesignOnly(true)]
        public int HintInsCmdType
        {
            get
            {
                return m_uil.HintInsCmdType;
            }
            set
            {
                m_uil.HintInsCmdType = value;
            }
        }

        //---------------------------------------------------------------------
        [System.ComponentModel.Browsable(false)]
        //---------------------------------------------------------------------
        [System.ComponentModel.DesignOnly(true)]
        public int HintUpdCmdType
        {
            get
            {
                return m_uil.HintUpdCmdType;
            }
            set
            {
                m_uil.HintUpdCmdType = value;
            }
        }

        //---------------------------------------------------------------------
        [System.ComponentModel.Browsable(false)]
        //---------------------------------------------------------------------
        [System.ComponentModel.DesignOnly(true)]
        public int HintDelCmdType
        {
            get
            {
                return m_uil.HintDelCmdType;
            }
            set
            {
                m_uil.HintDelCmdType = value;
            }
        }

        //---------------------------------------------------------------------
        [System.ComponentModel.Browsable(false)]
        //---------------------------------------------------------------------
        [System.ComponentModel.DesignOnly(true)]
        public string[] AssocComNames
        //---------------------------------------------------------------------
        {
            get
            {
                // Returns the current associates' site names in list order; every associate must
                // be a Component with a site.
                ArrayList coll = new ArrayList(m_assocComs.Count);

                foreach (System.ComponentModel.Component comp in m_assocComs)
                {
                    coll.Add(comp.Site.Name);
                }

                return (string[])coll.ToArray(typeof(string));
            }
            set
            {
                // Setting only stores the names; m_assocComs stays unchanged until OnLoadComplete
                // matches them against the container's components.
                m_assocComsToLoad = value;
            }
        }

        //---------------------------------------------------------------------
        [System.ComponentModel.Browsable(false)]
        //---------------------------------------------------------------------
        [System.ComponentModel.DesignOnly(true)]
        public bool IsNewCom
        //---------------------------------------------------------------------
        {
            get
            {
                return m_isNewCom;
            }
            set
            {
                m_isNewCom = value;
            }
        }

        public override System.Collections.ICollection AssociatedComponents
        {
            get
            {
                // Returns the live list rather than a copy, so callers see later additions and
                // removals; after this designer's own component is removed it is null.
                return m_assocComs;
            }
        }

        //---------------------------------------------------------------------
        internal void AddAssocCom(System.ComponentModel.Component com)
        //---------------------------------------------------------------------
        {
            // The component is listed before its designer is touched, so it stays listed even if
            // hiding fails. A component added twice is listed twice, and RemAssocCom removes one
            // entry per call.
            m_assocComs.Add(com);

            try
            {
                // disable DesignTimeVisible on the designer of the associated component.

                ComponentDesigner comMgr = m_designerHost.GetDesigner(com) as ComponentDesigner;
                if (comMgr != null)
                {
                    try
                    {
                        // DesignTimeVisible is looked up by reflection on the designer's runtime
                        // type; when that type has no such property, nothing is set.
                        System.Reflection.PropertyInfo propDtv =
                                   comMgr.GetType().GetProperty("DesignTimeVisible");
                        if (propDtv != null)
                            propDtv.SetValue(comMgr, false, null);
                    }
                    catch (System.Exception ex) // trap SecurityException and others.
                    {
                        // A failure while setting the property ends here without being logged; the
                        // outer handler logs failures from GetDesigner.
                        string msg = ex.Message;
                    }
                }
            }
            catch (System.Exception ex) // trap SecurityException and others.
            {
                OracleSVCDbg.WriteLine("Could not set OracleCommand.DesignTimeVisible.");
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGDataAdapterWizard.AddAssocCom",
                    "Exception when adding associated components for Oracle DataAdapter component", 0, ex);
            }
        }

        //---------------------------------------------------------------------
        internal void RemAssocCom(System.ComponentModel.Component com, bool destroyIfNotRefed)
        //---------------------------------------------------------------------
        {
            // A component not in the list is ignored; otherwise only its first entry is removed.
            int i = m_assocComs.IndexOf(com);
            if (i < 0)
                return;

            m_assocComs.RemoveAt(i);

            if (destroyIfNotRefed)
            {
                // check if the object is referenced somewhere else

                bool destroy = true;

                try
                {
                    // Keeps the component if any designer in the container, this one included,
                    // still lists it among its AssociatedComponents. This designer's list no
                    // longer holds the removed entry unless it held a duplicate.
                    foreach (System.ComponentModel.IComponent iCom in m_designerHost.Container.Components)
                    {
                        ComponentDesigner cmpDesigner = m_designerHost.GetDesigner(iCom) as ComponentDesigner;
                        if (cmpDesigner != null)
                        {
                            foreach (System.ComponentModel.IComponent assocCom in
                                     cmpDesigner.AssociatedComponents)
                            {
                                if (assocCom == com)
                                {
                                    destroy = false;
                                    break;
                                }
                            }
                            if (!destroy)
                                break;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION,
                        "OracleVSGDataAdapterWizard.RemAssocCom",
                        "Exception when removing associated components for Oracle DataAdapter component", 0, ex);
                    // If the scan fails, the component is kept rather than destroyed.
                    destroy = false;
                }

                if (destroy)
                {
                    m_designerHost.DestroyComponent(com);
                }
            }
        }

        //---------------------------------------------------------------------
        private void OnComponentRemoved(object sender, ComponentEventArgs e)
        //---------------------------------------------------------------------
        {
            try
            {
                // Iterates over a copy and stops at the first match, so only one entry of a
                // removed associate is dropped.
                foreach (System.ComponentModel.Component com in m_assocComs.ToArray())
                {
                    if (com == e.Component)
                    {
                        m_assocComs.Remove(com);
                        break;
                    }
                }

                if (e.Component == m_formDa.Object)
                {
                    // While the host is loading, the associates are left in place. Otherwise each
                    // remaining one is released with destroyIfNotRefed set, iterating over a copy
                    // because RemAssocCom changes m_assocComs.
                    if (!m_designerHost.Loading)
                    {
                        foreach (System.ComponentModel.Component assComp in
                                 m_assocComs.ToArray())
                        {
                            RemAssocCom(assComp, true);
                        }
                    }

                    m_comChgSvc.ComponentRemoved -= new ComponentEventHandler(this.OnComponentRemoved);

                    // Once its own component is gone, the designer drops its references; members
                    // that read these fields, such as Loading, AssociatedComponents or the project
                    // helpers, then find null.
                    m_assocComs = null;
                    m_comChgSvc = null;
                    m_designerHost = null;
                    m_commands = null;
                    m_formDa = null;
                    m_vsgPkg = null;
                    m_uil = null;
                }
            }
            catch (System.Exception ex)
            {
                OracleSVCDbg.Assert(false);
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGDataAdapterWizard.OnComponentRemoved",
                    "Exception when removing Oracle DataAdapter component from the Windows form", 0, ex);
            }
        }

        //---------------------------------------------------------------------
        ///<summary>Returns the path of the current form the OracleDataAdapter
        ///resides</summary>
        internal string GetFormPath()
        //---------------------------------------------------------------------
        {
            // The form's project item comes from the host's services, and its file name at index 0
            // is returned as the form's path.
            EnvDTE.ProjectItem prjItem = (EnvDTE.ProjectItem)m_designerHost.GetService(typeof(EnvDTE.ProjectItem));
            string fullFileName = prjItem.get_FileNames(0);

            return fullFileName;
        }

        //---------------------------------------------------------------------
        internal object AddFileToProject(string filePath)
        //---------------------------------------------------------------------
        {
            OracleSVCDbg.Assert(filePath != null, "filePath cannot be null");

            EnvDTE.ProjectItem prjItem = (EnvDTE.ProjectItem)m_designerHost.GetService(typeof(EnvDTE.ProjectItem));
            EnvDTE.Project project = prjItem.ContainingProject;
            VSLangProj.VSProject vsProject = project.Object as VSLangProj.VSProject;
            EnvDTE.ProjectItem fileCookie = null;

            // A web site project copies the file into the App_Code code folder. A VSLangProj
            // project adds the file where it is. For any other project kind the result is null.
            VsWebSite.VSWebSite vsWsProject = project.Object as VsWebSite.VSWebSite;
            if (vsWsProject != null)
            {
                EnvDTE.ProjectItem appCodeDir = null;
                foreach(VsWebSite.CodeFolder cf in vsWsProject.CodeFolders)
                {
                    // The comparison is case-sensitive under the invariant culture, and a new
                    // folder is added when no code folder matches.
                    if (String.Compare(cf.ProjectItem.Name, CodeFolderName, StringComparison.InvariantCulture) == 0)
                    {
                        appCodeDir = cf.ProjectItem;
                        break;
                    }
                }
                
                if (appCodeDir == null)
                    appCodeDir = vsWsProject.CodeFolders.Add(CodeFolderName);

                fileCookie = appCodeDir.ProjectItems.AddFromFileCopy(filePath);
                vsWsProject.WaitUntilReady();
            }

            if (vsProject != null)
            {
                // AddFromFile adds the file at its current path without copying it, and the
                // project is then refreshed.
                fileCookie = project.ProjectItems.AddFromFile(filePath);
                vsProject.Refresh();
            }

            // The returned ProjectItem, typed as object, is the cookie that InitXsdCustomTool and
            // RunCustomTool expect.
            return fileCookie;
        }

        internal void InitXsdCustomTool(object fileCookie)
        {
            // The cookie must be a non-null EnvDTE.ProjectItem. CustomTool is set to
            // MSDataSetGenerator, the Visual Studio typed DataSet generator, only when the item's
            // Object is a VSProjectItem; other items are left unchanged.
            EnvDTE.ProjectItem prjItem = (EnvDTE.ProjectItem)fileCookie;
            VSLangProj.VSProjectItem vsProjItem = prjItem.Object as VSLangProj.VSProjectItem;
            if (vsProjItem != null)
            {
                EnvDTE.Property property = prjItem.Properties.Item("CustomTool");
                property.Value = "MSDataSetGenerator";
            }
        }
        
        internal void RunCustomTool(object fileCookie)
        {
            // Runs the item's custom tool under the same VSProjectItem condition; other items are
            // skipped.
            VSLangProj.VSProjectItem vsProjItem = ((EnvDTE.ProjectItem)fileCookie).Object as VSLangProj.VSProjectItem;
            if (vsProjItem != null)
            {
                vsProjItem.RunCustomTool();
            }
        }

        internal string GetDefaultNamespace()
        {
            // Returns the RootNamespace property for VSLangProj projects, and an empty string for
            // any other project kind, such as a web site.
            EnvDTE.ProjectItem prjItem = (EnvDTE.ProjectItem)m_designerHost.GetService(typeof(EnvDTE.ProjectItem));
            EnvDTE.Project project = prjItem.ContainingProject;
            VSLangProj.VSProject vsProject = project.Object as VSLangProj.VSProject;

            if (vsProject != null)
            {
                EnvDTE.Property property = project.Properties.Item("RootNamespace");
                return (string)property.Value;
            }

            return string.Empty;
        }

        internal bool IsWebSiteProject()
        {
            EnvDTE.ProjectItem prjItem = (EnvDTE.ProjectItem)m_designerHost.GetService(typeof(EnvDTE.ProjectItem));

            return (prjItem.ContainingProject.Object as VsWebSite.VSWebSite) != null;
        }

        internal string ComponentTypeName
        {
            get
            {
                // Computed from the form object's runtime type on first read and then cached; it
                // is null while no form object exists.
                if (m_componentTypeName == null && m_formDa != null)
                {
                    m_componentTypeName = m_formDa.Object.GetType().FullName;
                }

                return m_componentTypeName;
            }
        }

        internal bool IsManagedDataAccessComponent
        {
            get
            {
                // Matches on the namespace prefix of the component's full type name; this needs a
                // form object, since a null ComponentTypeName makes StartsWith throw.
                if (ComponentTypeName.StartsWith("Oracle.ManagedDataAccess.Client"))
                    return true;
                else
                    return false;
            }
        }

        internal Oracle.Management.Omo.DbProvider DBProvider
        {
            get
            {
                // Only the Oracle.DataAccess.Client prefix selects OracleDataAccessDbProvider;
                // every other type name maps to OracleManagedDataAccessDbProvider.
                if (ComponentTypeName.StartsWith("Oracle.DataAccess.Client"))
                {
                    return Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider;
                }
                else
                {
                    return Oracle.Management.Omo.DbProvider.OracleManagedDataAccessDbProvider;
                }
            }
        }

        /// <summary>
        /// Wrapper around this designer's own component; set by Initialize or
        /// SetDesignerHostAndComponent and nulled when that component is removed.
        /// </summary>
        private OracleVSGFormObject m_formDa;
        private IDesignerHost m_designerHost;
        /// <summary>
        /// Package cached by LoadPackage and read through VSGPkg.
        /// </summary>
        private OracleVSGPkg m_vsgPkg;
        /// <summary>
        /// Commands shown as verbs; every change must clear m_verbs.
        /// </summary>
        private ArrayList m_commands;
        /// <summary>
        /// Cached verb collection; null when it must be rebuilt.
        /// </summary>
        private DesignerVerbCollection m_verbs;
        /// <summary>
        /// Wizard UI object, replaced on every Initialize; the Hint properties forward to it.
        /// </summary>
        private OracleUILDataAdapterWizard m_uil;
        /// <summary>
        /// Associated components; may hold duplicates, and is null after the own component's
        /// removal.
        /// </summary>
        private ArrayList m_assocComs;
        private bool m_isNewCom;
        /// <summary>
        /// Component change service, kept so ComponentAdded and ComponentRemoved can be
        /// unsubscribed.
        /// </summary>
        private IComponentChangeService m_comChgSvc;
        /// <summary>
        /// Site names from AssocComNames that wait to be resolved in OnLoadComplete, which sorts
        /// them in place.
        /// </summary>
        private string[] m_assocComsToLoad;
        private string m_componentTypeName;
        /// <summary>
        /// Read-only wrapper over the list object itself, so it keeps showing that list even after
        /// m_commands is set to null.
        /// </summary>
        internal readonly System.Collections.ArrayList Commands;
        /// <summary>
        /// Set only when Initialize finishes without an exception.
        /// </summary>
        private bool m_inited;
    }

    //=========================================================================
    ///<summary>Internal commands maintained by OracleVSGDataAdapter</summary>
    //=========================================================================
    class OracleVSGDataAdapterWizardCommand
    {
        internal event EventHandler Executed;

        /// <summary>
        /// The verb's text is the command name, and invoking the verb calls OnExecuted.
        /// </summary>
        internal OracleVSGDataAdapterWizardCommand(string name)
        {
            Name = name;
            DesignerVerb = new DesignerVerb(Name, new EventHandler(this.OnExecuted));
        }

        /// <summary>
        /// Re-raises the verb's invocation as Executed with the command, not the verb, as sender.
        /// Exceptions from subscribers are logged and not passed back to the verb's caller.
        /// </summary>
        private void OnExecuted(object sender, EventArgs args)
        {
            try
            {
                if (Executed != null)
                    Executed(this, new EventArgs());
            }
            catch (Exception ex)
            {
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGDataAdapterWizardCommand.OnExecuted",
                    "Exception when executing commands for Oracle DataAdapter component", 0, ex);
            }
        }

        internal readonly string Name;
        internal readonly DesignerVerb DesignerVerb;
    }
}

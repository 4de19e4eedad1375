/*
 * Adds a Server Explorer menu command that creates a PL/SQL package through a dialog. It then adds
 * or refreshes the matching package and package body nodes, and opens the PL/SQL editor.
 * Initialize maps the command ID to a delegate that wraps OnCreatePackage in an
 * OracleProviderViewMenuCommand, so OnCreatePackage is reached only through that command.
 * OnCreatePackage resolves the connection support and schema context from the clicked item and
 * runs the dialog. It places the package node under the clicked item and the body node under the
 * package node. It opens the editor on the body when the body exists in the database, otherwise on
 * the package spec, and attaches refresh, save and compile handlers to that document.
 */
using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Package = Oracle.Management.Omo.Package;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderPackagesCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Returns the object built by the static field initializer at the end of the class; the
        /// public constructor still allows other instances to be created.
        /// </summary>
        public static OracleProviderPackagesCommandHandler Instance { get { return m_vInstance; } }
        
        public OracleProviderPackagesCommandHandler() : base() { }

        /// <summary>
        /// Each call builds a new dictionary, so calling it again replaces the earlier mapping
        /// instead of failing on a duplicate CommandID in Add.
        /// </summary>
        public override void Initialize() 
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            // The key pairs OracleRESSat.guidCmdSet with cmdidCreatePkg. The delegate creates one
            // menu command per item id and hierarchy, each bound to OnCreatePackage.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int) OracleRESSat.cmdidCreatePkg),
                                                         delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                                                         {
                                                             return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreatePackage));
                                                         });
        }

        void OnCreatePackage(OracleProviderViewMenuCommand command)
        {
            // Tags every activity-log entry written by this method so its entry, exit and error
            // records can be matched.
            String function_name = "OracleProviderPackagesCommandHandler.OnCreatePackage";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, function_name, 
                                                     "Begin launching package designer to create a new PL/SQL package",
                                                     0, null);

                IVsDataExplorerConnection conn = command.ViewHierarchy.ExplorerConnection;
                // The connection is cast to IServiceProvider to fetch the connection support
                // service; the as-cast gives null if the service is another type, and the next
                // line would then throw into the catch block below.
                OracleProviderConnectionSupport connSupport
                    = ((IServiceProvider)conn.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The owner schema comes from the clicked item and selects the connection context
                // used by the dialog and by the later package lookups.
                String ownerSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(conn, command.ItemId);
                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(ownerSchemaName);

                OracleUILPackageDialog dlg = new OracleUILPackageDialog(connCtx);
                dlg.Run();
                // Nothing is added and no editor opens unless the dialog returns a package whose
                // state is InDatabase; in every other case only the exit log in finally follows.
                if (dlg.OmoPackage != null && dlg.OmoPackage.State == ObjectState.InDatabase)
                {
                    Package pkg = dlg.OmoPackage;
                    PackageBody pkgBody = dlg.OmoPackageBody;
                    // From here on, node ids and the editor lookup use the owner and name the
                    // dialog reports, not the schema taken from the clicked node.
                    ownerSchemaName = dlg.OwnerSchemaName;
                    String pkgName = dlg.PackageName;

                    // We want to launch the code editor for package body at the end, this variable is for us to decide what should be launched at the end.
                    bool openPkgBodyDoc = false;
                    // Body handling depends on this flag: the body node is added and the body
                    // editor opened only for a body already in the database; otherwise the package
                    // spec editor opens.
                    if (pkgBody != null && pkgBody.State == ObjectState.InDatabase)
                    {
                        openPkgBodyDoc = true;
                    }

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, function_name,
                                                         String.Format("Adding the package node {0}.{1} to Server Explorer", ownerSchemaName, pkgName),
                                                         0, null);
                    
                    // The package node id is {owner, name}. FindChild searches under the clicked
                    // item, and -1 is treated as the node not being present yet.
                    Object[] pkgId = new Object[] { ownerSchemaName, pkgName };
                    int index = OracleProviderDataExplorerConnectionUtilities.FindChild(conn, command.ItemId, pkgId);

                    Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode newPkgNode;
                    if (index == -1)
                    {
                        // This is a new package, not added to Server Explorer yet.
                        index = command.ViewHierarchy.CreateNewItem();
                        // A failed or throwing insert leaves newPkgNode null but does not stop the
                        // method, so the editor can still open with null node names.
                        try
                        {
                            if (command.ViewHierarchy.InsertItem(command.ItemId, "Package", index, pkgId))
                            {
                                newPkgNode = conn.FindNode(index);

                                // Select the newly added node.
                                newPkgNode.Select();
                            }
                            else
                            {
                                newPkgNode = null;
                            }
                        }
                        catch (Exception e)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, function_name, 
                                                                 "Exception occurred while inserting a PL/SQL package node to hierarchy", 
                                                                 0, e);
                            newPkgNode = null;
                        }
                    }
                    else
                    {
                        // This is an existing package, already added to Server Explorer.
                        newPkgNode = conn.FindNode(index);
                        // Refreshing the existing node makes it show the package as it now is
                        // after the dialog.
                        newPkgNode.Refresh();

                        // Select the newly added node.
                        newPkgNode.Select();
                    }

                    Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode newPkgBodyNode = null;
                    if (openPkgBodyDoc)
                    {
                        // The body id uses the body's own owner and name, not the values taken
                        // from the dialog.
                        Object[] pkgBodyId = new Object[] { pkgBody.OwnerSchemaName, pkgBody.Name };
                        int pkgBodyIndex = -1;
                        
                        // With no package node there is nothing to search, so pkgBodyIndex stays
                        // -1 and a new body node insert is tried.
                        if (newPkgNode != null)
                        {
                            pkgBodyIndex = OracleProviderDataExplorerConnectionUtilities.FindChild(conn, newPkgNode.ItemId, pkgBodyId);
                        }

                        if (pkgBodyIndex == -1)
                        {
                            // This is a new package body, not added to Server Explorer yet.
                            pkgBodyIndex = command.ViewHierarchy.CreateNewItem();
                            try
                            {
                                // The body node is inserted under index, the package item id found
                                // or created above. A false return leaves newPkgBodyNode at its
                                // initial null.
                                if (command.ViewHierarchy.InsertItem(index, "PackageBody", pkgBodyIndex, pkgBodyId))
                                {
                                    newPkgBodyNode = conn.FindNode(pkgBodyIndex);

                                    // Select the newly added node.
                                    newPkgBodyNode.Select();
                                }
                            }
                            catch (Exception e)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, function_name,
                                                                     "Exception occurred while inserting a PL/SQL package body node to hierarchy",
                                                                     0, e);
                                newPkgBodyNode = null;
                            }
                        }
                        else
                        {
                            // This is an existing package body, already added to Server Explorer.
                            newPkgBodyNode = conn.FindNode(pkgBodyIndex);
                            newPkgBodyNode.Refresh();

                            // Select the newly added node.
                            newPkgBodyNode.Select();
                        }
                    }

                    // Expanding happens after the body node is handled so the new child is
                    // visible.
                    if (newPkgNode != null)
                    {
                        // Expand it to show the PackageBody node under it.
                        newPkgNode.Expand();
                    }

                    if (openPkgBodyDoc)
                    {
                        // Fire up the PL/SQL editor for the package body.
                        // Error message will be sent to Visual Studio Activity Log for any error that occurs during PL/SQL editor initialization
                        String ownerNodeFullName;
                        String pkgBodyFullName;
                        // Without a node, the handlers are built with null full names; the editor
                        // still opens.
                        if (newPkgBodyNode != null)
                        {
                            ownerNodeFullName = newPkgBodyNode.Parent.FullName;
                            pkgBodyFullName = newPkgBodyNode.FullName;
                        }
                        else
                        {
                            ownerNodeFullName = null;
                            pkgBodyFullName = null;
                        }
                        OracleProviderRefreshObjectEventCommandHandler refreshHandler =
                            new OracleProviderRefreshObjectEventCommandHandler(conn, ownerNodeFullName, pkgBodyFullName);
                        // The body is fetched again from the connection context by name and owner.
                        // The refresh handler is passed at launch, while save and compile handlers
                        // are attached only when a document comes back.
                        OracleUILMethodDoc doc =
                            OracleUILMethodDoc.LaunchDocWindow(connCtx.GetPackageBody(pkgName, ownerSchemaName), connCtx, null, false,
                                                               false, refreshHandler);

                        // Add the save and compile event handlers.
                        if (doc != null)
                        {
                            OracleProviderSaveObjectEventCommandHandler saveHandler =
                                new OracleProviderSaveObjectEventCommandHandler(conn, ownerNodeFullName, pkgBodyFullName);
                            // The type code tells each handler which kind of object the document
                            // holds; the package branch below uses PackageType instead.
                            saveHandler.AttachEventHandler(doc, (int)OracleProviderObjectTypes.PackageBodyType);

                            OracleProviderCompileObjectEventCommandHandler compileDBObjHandler =
                                new OracleProviderCompileObjectEventCommandHandler(conn, ownerNodeFullName, pkgBodyFullName);
                            compileDBObjHandler.AttachEventHandler(doc, (int)OracleProviderObjectTypes.PackageBodyType);
                        }
                    }
                    else
                    {
                        // Fire up the PL/SQL editor for the package.
                        // Error message will be sent to Visual Studio Activity Log for any error that occurs during PL/SQL editor initialization
                        String ownerNodeFullName;
                        String pkgFullName;
                        if (newPkgNode != null)
                        {
                            // Same fallback as the body branch: null node names when the package
                            // node could not be found or inserted.
                            ownerNodeFullName = newPkgNode.Parent.FullName;
                            pkgFullName = newPkgNode.FullName;
                        }
                        else
                        {
                            ownerNodeFullName = null;
                            pkgFullName = null;
                        }
                        OracleProviderRefreshObjectEventCommandHandler refreshHandler =
                            new OracleProviderRefreshObjectEventCommandHandler(conn, ownerNodeFullName, pkgFullName);
                        OracleUILMethodDoc doc =
                            OracleUILMethodDoc.LaunchDocWindow(connCtx.GetPackage(pkgName, ownerSchemaName), connCtx, null, false, false,
                                                               refreshHandler);

                        // Add the save and compile event handlers.
                        if (doc != null)
                        {
                            OracleProviderSaveObjectEventCommandHandler saveHandler =
                                new OracleProviderSaveObjectEventCommandHandler(conn, ownerNodeFullName, pkgFullName);
                            saveHandler.AttachEventHandler(doc, (int)OracleProviderObjectTypes.PackageType);

                            OracleProviderCompileObjectEventCommandHandler compileDBObjHandler =
                                new OracleProviderCompileObjectEventCommandHandler(conn, ownerNodeFullName, pkgFullName);
                            compileDBObjHandler.AttachEventHandler(doc, (int)OracleProviderObjectTypes.PackageType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A user cancel is swallowed silently. Any other exception goes to the debug
                // output and the activity log, and is shown in a message box with its message.
                OracleIntEx intEx = ex as OracleIntEx;
                if (intEx == null || intEx.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, function_name, 
                                                         "Exception when launching package designer to create a new PL/SQL package",
                                                         0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                                  ex.Message,
                                                                  0,
                                                                  OracleVSGMsgBoxBtns.Ok,
                                                                  OracleVSGMsgBoxBtn.Ok,
                                                                  OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // Runs on every path, including a cancel or an early failure, so each entry record
                // has a matching exit record.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, function_name, 
                                                     "End launching package designer to create a new PL/SQL package",
                                                     0, null);
            }
        }
        
        /// <summary>
        /// Created once during static initialization of the class and exposed through Instance.
        /// </summary>
        static OracleProviderPackagesCommandHandler m_vInstance = new OracleProviderPackagesCommandHandler();
    }
}
